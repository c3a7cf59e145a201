/*
 * Provides a row of five playback buttons: fast backward, backward, pause, forward and fast
 * forward. The constructor restyles the designer's buttons and lays them out again as one strip of
 * 20-pixel buttons with 2-pixel gaps. A click on a button is passed through Utilities.CallDelegate
 * to the matching public MethodInvoker field, which the owner assigns. The Set methods let the
 * owner highlight one button by setting its State to 1 and every other button's State to 0.
 * Clicking a button does not change any State by itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SolneDor.IVS.Utils;
using System.ComponentModel;

// SolneDor library
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public partial class ArchiveFlyoutButtonPanel : UserControl
    {
        private VistaButton2[] buttons;
        #region Local members

        public MethodInvoker PlayBackwardFastClicked;
        public MethodInvoker PlayBackwardClicked;
        public MethodInvoker PauseClicked;
        public MethodInvoker PlayForwardClicked;
        public MethodInvoker PlayForwardFastClicked;
        #endregion

        #region Constructors

        public ArchiveFlyoutButtonPanel()
        {
            InitializeComponent();
            // The array order sets the left-to-right order. The button at index i goes to x = i *
            // 22, so vbPlay at index 3 lands at x = 66. This replaces the locations set in the
            // designer.
            buttons = new VistaButton2[] { vbBackFast, vbBack, vbPause, vbPlay, vbPlayFast };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Size, image size and location are set after the style is applied, so these
                // values win over any the style sets.
                ArchivePanelEx.applyStyle(buttons[i]);
                ((Control)buttons[i]).Size = new Size(20, 20);
                ((VistaButton)buttons[i]).ImageSize = new Size(20, 20);
                ((Control)buttons[i]).Location = new Point( i * (buttons[i].Size.Width+2), 0);
            }
        }
        /// <summary>
        /// At most one button ends with State 1. If the given button is not in the array, every
        /// button gets 0.
        /// </summary>
        private void resetAllButtonsExcept(VistaButton2 button)
        {
            foreach (VistaButton2 b in buttons)
                b.State = (b == button ? 1 : 0);
        }
        #endregion
        #region private events
        public void SetPause()
        {
            resetAllButtonsExcept(vbPause);
        }
        public void SetPlayBackwardFast()
        {
            resetAllButtonsExcept(vbBackFast);
        }
        public void SetPlayBackward()
        {
            resetAllButtonsExcept(vbBack);
        }
        public void SetPlayForward()
        {
            resetAllButtonsExcept(vbPlay);
        }
        public void SetPlayForwardFast()
        {
            resetAllButtonsExcept(vbPlayFast);
        }

        private void vbBackFast_Click(object sender, EventArgs e)
        {
            Utilities.CallDelegate("[ArchiveFlyoutButtonPanel.vbBackFast_Click]", PlayBackwardFastClicked);
        }

        private void vbBack_Click(object sender, EventArgs e)
        {
            Utilities.CallDelegate("[ArchiveFlyoutButtonPanel.vbBack_Click]", PlayBackwardClicked);
        }

        private void vbPause_Click(object sender, EventArgs e)
        {
            Utilities.CallDelegate("[ArchiveFlyoutButtonPanel.vbPause_Click]", PauseClicked);
        }

        private void vbPlay_Click(object sender, EventArgs e)
        {
            Utilities.CallDelegate("[ArchiveFlyoutButtonPanel.vbPlay_Click]", PlayForwardClicked);
        }

        private void vbPlayFast_Click(object sender, EventArgs e)
        {
            Utilities.CallDelegate("[ArchiveFlyoutButtonPanel.vbPlayFast_Click]", PlayForwardFastClicked);
        }
        #endregion

    }
}
