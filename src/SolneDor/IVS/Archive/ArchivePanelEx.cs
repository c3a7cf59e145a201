/*
 * Hosts the archive playback toolbar: transport buttons, a speed slider and a media-source panel.
 * Transport clicks and speed changes go to an archive controller, which the control creates itself
 * through a virtual factory. The controller drives the display back through the public setters and
 * Set methods, which switch to the UI thread with Invoke before touching controls. Button State 1
 * means active and State 0 inactive. Positions are computed by hand from the media-source panel's
 * edges and time marker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using log4net;
using System.Reflection;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Archive
{
	[ToolboxItem(false)]
    public partial class ArchivePanelEx : UserControl, Globals.IArchivePlayerUIEx
    {
        #region Variables
		/// <summary>
		/// Created in the constructor and never replaced. It is null while InitializeComponent
		/// runs, so no handler that uses it may fire before it is assigned.
		/// </summary>
		protected Globals.IArchiveControllerEx _controller;
        /// <summary>
        /// Also used as the control's Name in InitializeComponent.
        /// </summary>
        const string _class = "ArchivePanelEx";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		protected virtual string getName()
		{
			return _class;
		}
        #endregion Variables

        //---------------------------------------------------------- 
        #region Init, Member Destructor
        public ArchivePanelEx()
        {
            InitializeComponent();

            createButtonToolTips();
            createToolTipText();
            applyButtonStyle();

            //hack for a better layout
            mediaSourceControlsPanel1_SizeChanged(this, EventArgs.Empty);

            // Runs after the manual layout call and before SetPause and setUIEnabled.
            // trackBar1_ValueChanged writes to _controller, so the slider value must not change
            // before this line.
            _controller = createIArchiveControllerEx();

            SetPause();
            setUIEnabled(false);
            // The sync button's state is set apart from this. A new panel starts with bSync at
            // whatever state the designer left, until the Synchronized setter runs.
            _controller.Synchronized = true;
			// UseColoredAlarmRecordings is virtual and is read here while the base constructor is
			// still running. An override therefore runs before the derived constructor body and
			// cannot rely on fields that body sets.
			mediaSourceControlsPanel1.UseColoredAlarmRecordings = UseColoredAlarmRecordings;

        }
		/// <summary>
		/// True unless the configuration marks the install as embedded.
		/// </summary>
		protected virtual bool UseColoredAlarmRecordings
		{
			get { return !Globals.Configuration.Conf.IsEmbedded; }
		}
		/// <summary>
		/// Subclasses can supply another controller. SetTimeFromExternal casts the result to
		/// ArchiveControllerEx, so any replacement must derive from it.
		/// </summary>
		protected virtual Globals.IArchiveControllerEx createIArchiveControllerEx()
		{
			return new ArchiveControllerEx(this);
		}

        /// <summary>
        /// converts a color to a hex String representation
        /// </summary>
        /// <param name="c">the color that should be converted</param>
        /// <returns>the hex string representation</returns>
        private string FromColor(Color c)
        {
            // A named color such as Color.White comes back as its name. A color built from
            // FromArgb(47, 244, 44) comes back as "#2FF42C".
            return System.Drawing.ColorTranslator.ToHtml(c);
        }

        /// <summary>
        /// converts a hex string to a color
        /// </summary>
        /// <param name="str">the input string with a hex color representation</param>
        /// <returns>the resulting color</returns>
        private Color FromString(String str)
        {
            return System.Drawing.ColorTranslator.FromHtml(str);
        }

        #endregion Init, Member Destructor

        #region Apply Button styles
        /// <summary>
        /// defines the styles for a vistabutton.
        /// </summary>
        /// <param name="vb">vistabutton</param>
        public static void applyStyle(Utils.VistaButton2 vb)
        {
            // The 0-suffixed properties hold the dark-green look and the 1-suffixed properties
            // hold the bright-green look. This class switches buttons between State 0 and State 1.
            vb.BaseColor0 = Color.DarkGreen;
            vb.ButtonColor0 = vb.BaseColor0;
            vb.GlowColor0 = Color.FromArgb(47, 244, 44);
            vb.HighlightColor0 = Color.White;
            vb.BaseColor1 = Color.FromArgb(0, 200, 0);
            vb.ButtonColor1 = vb.BaseColor1;
            vb.GlowColor1 = Color.FromArgb(0, 255, 0);
            vb.HighlightColor1 = Color.White;
            if (vb.Image != null)
            {
                vb.Image0 = vb.Image;
                // Mode -1 matches no case in createStateImage, so the image attributes stay empty
                // and Image1 is a plain copy of the image at the same size.
                vb.Image1 = createStateImage(vb.Image, -1);
            }
        }

		/// <summary>
		/// Draws orgImage into a new bitmap of the same size through ImageAttributes chosen by
		/// mode. Mode 0 uses an identity matrix, mode 1 inverts, and mode 2 remaps white. Any other
		/// mode draws without changes.
		/// </summary>
		private static Image createStateImage(Image orgImage, int mode)
        {
            Rectangle rect = new Rectangle(0, 0, orgImage.Width, orgImage.Height);
            Bitmap res = new Bitmap(rect.Width, rect.Height);
            Graphics gw = Graphics.FromImage(res);

            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

            switch (mode)
            {
                case 0: //nothing to do
                    float[][] nothing_array ={
												 new float[]{1, 0, 0, 0, 0},
												 new float[]{0, 1, 0, 0, 0},
												 new float[]{0, 0, 1, 0, 0},
												 new float[]{0, 0, 0, 1, 0},
												 new float[]{0, 0, 0, 0, 1}
											 };
                    System.Drawing.Imaging.ColorMatrix nothing_matrix = new System.Drawing.Imaging.ColorMatrix(nothing_array);
                    ia.SetColorMatrix(nothing_matrix);
                    break;
                case 1: // Inverting
                    // The -1 diagonal and the last row of ones give each channel 1 minus itself,
                    // so red 0.8 becomes 0.2. Alpha keeps its factor of 1 and is unchanged.
                    float[][] invert_array ={
												new float[]{-1,0,0,0,0},
												new float[]{0,-1,0,0,0},
												new float[]{0,0,-1,0,0},
												new float[]{0,0,0,1,0},
												new float[]{1,1,1,0,1}
											};
                    System.Drawing.Imaging.ColorMatrix invert_matrix = new System.Drawing.Imaging.ColorMatrix(invert_array);
                    ia.SetColorMatrix(invert_matrix);
                    break;
                case 2: // Replace Colors
                    System.Drawing.Imaging.ColorMap[] colorMap = new System.Drawing.Imaging.ColorMap[1];
                    colorMap[0] = new System.Drawing.Imaging.ColorMap();
                    // Only exact white pixels are replaced. Near-white anti-aliased edges keep
                    // their colors.
                    colorMap[0].OldColor = Color.White;
                    colorMap[0].NewColor = Color.DeepPink;
                    ia.SetRemapTable(colorMap);
                    break;
            }
            gw.DrawImage(orgImage, rect, rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel, ia);
            return res;
        }

        private void applyButtonStyle()
        {
            // Walks only the direct children, so nothing inside mediaSourceControlsPanel1 is
            // restyled.
            foreach (Control c in Controls)
            {
                Utils.VistaButton2 b = c as Utils.VistaButton2;
                if (b != null)
                {
                    applyStyle(b);
                    // This overrides the designer sizes. The layout in
                    // mediaSourceControlsPanel1_SizeChanged therefore works with 27-pixel buttons.
                    b.Size = new Size(27,27);
                    b.ImageSize = new Size(27, 27);
                }
            }
        }

        private void setUIEnabled(bool b)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has applied the change, so callers see the
                // buttons updated when it returns.
                Invoke(new Action<bool>(setUIEnabled), new object[] { b });
                return;
            }
            // Every VistaButton2 child is affected, including update, zoom and sync, but the
            // media-source panel is left enabled.
            foreach (Control c in Controls)
            {
                Utils.VistaButton2 vb = c as Utils.VistaButton2;
                if (vb != null)
                {
                    vb.Enabled = b;
                }
            }
            trackBar1.Enabled = b;
        }
        #endregion Apply Button styles

        #region ToolTips
        private void createButtonToolTips()
        {
            // bJumpGaps and bZoom keep the tooltips loaded from resources in InitializeComponent.
            // The sync tooltip depends on its current State and is built separately.
            toolTip1.SetToolTip(bUpdate, Constants.GetString("TimeControl.PopupUpdate"));
            toolTip1.SetToolTip(bPlayBackwards, Constants.GetString("Tooltip.ButtonPlayBackward"));
            toolTip1.SetToolTip(bStepBackwards, Constants.GetString("Tooltip.ButtonStepBackward"));
            toolTip1.SetToolTip(bPause, Constants.GetString("Tooltip.ButtonPause"));
            toolTip1.SetToolTip(bStepForward, Constants.GetString("Tooltip.ButtonStepForward"));
            toolTip1.SetToolTip(bAlarmForward, Constants.GetString("Tooltip.ButtonAlarmForward")); 
            toolTip1.SetToolTip(bPlayForward, Constants.GetString("Tooltip.ButtonPlayForward"));
            setBSyncToolTip();
            toolTip1.SetToolTip(bRealtime, Constants.GetString("Tooltip.SpeedTrackbarRealtime"));
        }

        private void createToolTipText()
        {
            string toolTip = Constants.GetString("Tooltip.SpeedTrackbar");
            // Value 10 is tested first, so 1x speed reads as realtime and not as the whole number
            // 1. For example, 30 shows as 3 and 25 shows as 2.5.
            if (trackBar1.Value == 10)
            {
                toolTip += Constants.GetString("Tooltip.SpeedTrackbarRealtime");
            }
            else if (((float)trackBar1.Value) % 10 == 0)
            {
                toolTip += String.Format(Constants.GetString("Tooltip.SpeedTrackbarWholeNumber"), trackBar1.Value / 10);
            }
            else
            {
                toolTip += String.Format(Constants.GetString("Tooltip.SpeedTrackbarFraction"), ((float)trackBar1.Value) / 10);
            }
            toolTip1.SetToolTip(trackBar1, toolTip);
        }

        #endregion ToolTips
       
		public Globals.IArchivePanelEx GetIArchivePanelEx()
		{
			return _controller.GetIArchivePanelEx();
		}

		public Globals.IArchiveControllerEx GetIArchiveControllerEx()
		{
			return _controller;
		}

       
        public virtual Globals.IArchiveMediaInfoEx GetMediaProxy(Guid installationID, long camID)
		{
			return _controller.GetIArchiveMediaInfoEx(installationID, camID);
		}



        public void SelectedChanged()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SelectedChanged));
                return;
            }
            mediaSourceControlsPanel1.SelectedChanged();
        }

        /// <summary>
        /// Count is read directly, so the list must not be null. An empty list disables the
        /// controls. Only setUIEnabled is marshalled here; UpdateMediaSources is called on the
        /// caller's thread.
        /// </summary>
        public void Update(IList<Globals.IArchiveProxyEx> archiveObjects)
        {
            setUIEnabled(archiveObjects.Count > 0);
            mediaSourceControlsPanel1.UpdateMediaSources(archiveObjects);
        }

        public bool Synchronized
        {
            get
            {
                // In this class bSync.State is written only by this setter. bSync_Click asks the
                // controller instead of flipping the button itself.
                return bSync.State == 1;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<bool>(v => Synchronized = v), value);
                    return;
                }
                bSync.State = value ? 1 : 0;
                mediaSourceControlsPanel1.Synchronized = value;
                setBSyncToolTip();
            }
        }

        private void setBSyncToolTip()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(setBSyncToolTip));
                return;
            }
            if (bSync.State == 1)
            {
                toolTip1.SetToolTip(bSync, String.Format(Constants.GetString("Tooltip.ButtonSync"),
                    Constants.GetString("Tooltip.ButtonSyncOn")));
            }
            else
            {
                toolTip1.SetToolTip(bSync, String.Format(Constants.GetString("Tooltip.ButtonSync"),
                    Constants.GetString("Tooltip.ButtonSyncOff")));
            }            
        }

        public float Speed
        {
            get
            {
                // The slider holds tenths of the speed, so values 1 to 100 map to 0.1 to 10.
                return trackBar1.Value / 10f;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<float>(v => Speed = v), value);
                    return;
                }
                // Rounds to tenths and clamps to the slider range. For example, 2.54 becomes 25
                // (2.5x), 15 becomes 150 and is capped at 100, and 0 is raised to 1. Math.Round
                // rounds halves to even, so 0.25 gives 2, not 3.
                int val = (int)Math.Round(value * 10);
                val = Math.Min(100, val);
                val = Math.Max(1, val);
                // A changed value raises trackBar1_ValueChanged, which pushes the speed back into
                // _controller.
                trackBar1.Value = val;
            }
        }

        public bool JumpGaps
        {
            get
            {
                return bJumpGaps.State == 1;
            }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<bool>(v => JumpGaps = v), value);
                    return;
                }
                bJumpGaps.State = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Exactly one of pause, play backward and play forward has State 1 after each of these
        /// methods. The controller calls them (and the other IArchivePlayerUIEx members) from its
        /// timer and tile threads too, so they run on the UI thread: buttons redrawn on another
        /// thread crashed Mono's GDI+.
        /// </summary>
        public void SetPause()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetPause));
                return;
            }
            bPause.State = 1;
            bPlayBackwards.State = 0;
            bPlayForward.State = 0;
        }

        public void SetPlayBackward()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetPlayBackward));
                return;
            }
            bPause.State = 0;
            bPlayBackwards.State = 1;
            bPlayForward.State = 0;
        }

        public void SetPlayForward()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetPlayForward));
                return;
            }
            bPause.State = 0;
            bPlayBackwards.State = 0;
            bPlayForward.State = 1;
        }

		public virtual void SetTimeFromExternal(long time)
		{
			// The cast requires the controller from createIArchiveControllerEx to be an
			// ArchiveControllerEx. With a sync master the archive seeks to the nearest position at
			// time; without one only the controller's current time is set.
			Globals.IArchiveProxyEx archive = ((ArchiveControllerEx)_controller).GetSyncMaster();
			if (archive != null)
				archive.Goto(Globals.GotoMode.Nearest, time);
			else
				_controller.CurrentArchiveTime = time;

		}

        public MediaSourceControlsPanel MediaSourceControlsPanel
        {
            get
            {
                return mediaSourceControlsPanel1;
            }
        }

        #region Action events
        /// <summary>
        /// Also called once from the constructor, because the event fires only when the panel's
        /// size changes. All buttons sit at y 6.
        /// </summary>
        private void mediaSourceControlsPanel1_SizeChanged(object sender, EventArgs e)
        {
            bUpdate.Location = new System.Drawing.Point(mediaSourceControlsPanel1.Left, 6);
            bZoom.Location = new System.Drawing.Point(bUpdate.Right + 8, 6);

            // Centers bSync on the panel's time marker. With a 27-pixel button, (27 + 1) / 2 = 14,
            // so its left edge lands 14 pixels before the marker.
            bSync.Location = new System.Drawing.Point(
                mediaSourceControlsPanel1.Left + mediaSourceControlsPanel1.TimeMarkerPosition 
                - (bSync.Width + 1) / 2, 6);

            // With 27-pixel buttons, w = 6 * 27 + 4 = 166.
            int w = (bPlayBackwards.Width + bStepBackwards.Width + bPause.Width + bStepForward.Width + bAlarmForward.Width + bPlayForward.Width + 4);
            // Centers the transport group between zoom and sync. For example, with the panel at
            // left 0, bZoom ends at 62; with bSync at 300, x = 62 + (300 - 62 - 166) / 2 = 98.
            int x = bZoom.Right + (bSync.Left - bZoom.Right - w)/2;

            bPlayBackwards.Location = new System.Drawing.Point(x, 6);

            bStepBackwards.Location = new System.Drawing.Point(bPlayBackwards.Right + 1, 6);
            bPause.Location = new System.Drawing.Point(bStepBackwards.Right + 1, 6);
            bStepForward.Location = new System.Drawing.Point(bPause.Right + 1, 6);
            bAlarmForward.Location = new Point(bStepForward.Right + 1, 6); 
            bPlayForward.Location = new System.Drawing.Point(bAlarmForward.Right + 1, 6);

            bJumpGaps.Location = new Point(mediaSourceControlsPanel1.Right - bJumpGaps.Width, 6);
            bRealtime.Location = new Point(bJumpGaps.Left - (bRealtime.Width + 8), 6);
            trackBar1.Location = new Point(bSync.Right + 8, 0);
            // Leaves 8 pixels on each side between bSync and bRealtime.
            trackBar1.Width = bRealtime.Left - bSync.Right - 16;
        }

        private void bRealtime_Click(object sender, EventArgs e)
        {
            // 10 means 1x speed. If the slider is already at 10, no ValueChanged fires and the
            // controller is not told again.
            trackBar1.Value = 10;
        }


        private void bSync_Click(object sender, EventArgs e)
        {
            // Requests the opposite of the button's current state. The button changes only when
            // the Synchronized setter is called.
            _controller.Synchronized = (bSync.State == 0);
        }

        private void bJumpGaps_Click(object sender, MouseEventArgs e)
        {
            // Registered on MouseClick rather than Click, so other mouse buttons are filtered out
            // here.
            if (e.Button != MouseButtons.Left)
                return;
            _controller.JumpGaps = bJumpGaps.State == 0;
        }

        private void bPause_Click(object sender, EventArgs e)
        {
            _controller.Pause();
        }

        private void bPlayForward_Click(object sender, EventArgs e)
        {
            _controller.StartPlayForward();
        }

        private void bPlayBackward_Click(object sender, EventArgs e)
        {
            _controller.StartPlayBackward();
        }

        private void bStepBackwards_Click(object sender, EventArgs e)
        {
            _controller.StepBackward();
        }

        private void bStepForward_Click(object sender, EventArgs e)
        {
            _controller.StepForward();
        }

        private void bAlarmForward_Click(object sender, EventArgs e)
        {
            _controller.AlarmForward();
        }


        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Assigning 1 raises ValueChanged again, so the nested call updates the tooltip and
            // controller first. The outer call then repeats both with the same value.
            if (trackBar1.Value == 0)
                trackBar1.Value = 1;
            createToolTipText();
            _controller.Speed = Speed;
        }

        private void bUpdate_Click(object sender, EventArgs e)
        {
            _controller.UpdateTimeranges();
        }

        private void bZoom_MouseClick(object sender, MouseEventArgs e)
        {
            // With a 27-pixel button, X from 0 to 13 zooms out and 14 to 26 zooms in. Any mouse
            // button triggers it.
            if (e.X <= bZoom.Width / 2)
                mediaSourceControlsPanel1.ZoomOut();
            else
                mediaSourceControlsPanel1.ZoomIn();
        }
        #endregion Action Events
    }
}
