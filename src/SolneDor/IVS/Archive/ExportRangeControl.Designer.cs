#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolneDor.IVS.Utils;
using Crownwood.DotNetMagic.Controls;

using Size = System.Drawing.Size;

#endregion

namespace SolneDor.IVS.Archive
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ExportRangeControl : UserControl
    {
        private EventHandler _onFirst;
        private EventHandler _onLast;
        private EventHandler _onRecording;

        private IContainer components;
        private ToolTip toolTip1;
        private ButtonWithStyle buttonWithStyle1;
        private ButtonWithStyle buttonWithStyle2;
        private ButtonWithStyle buttonWithStyle3;
        private ImageList imageList1;

        public ExportRangeControl()
        {
            InitializeComponent();

            Size buttonSize = new Size(24, 24);
            int top = 0;
            int offset = 26;

            buttonWithStyle1.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
            buttonWithStyle1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            buttonWithStyle1.AlwaysDrawBorder = true;
            buttonWithStyle1.Size = buttonSize;
            buttonWithStyle1.Text = "";
            buttonWithStyle1.Image = SolneDor.IVS.Utils.ImageProcessing.FlipX((Image) imageList1 .Images[1].Clone());
            buttonWithStyle1.Pushed = false;
            buttonWithStyle1.Click += new System.EventHandler(this.onbuttonWithStyle1Click);
            toolTip1 .SetToolTip(buttonWithStyle1, string.Format(Constants.GetString("Tooltip.ButtonFirst")));

            buttonWithStyle1.Location = new Point(1, top);
            Controls.Add(buttonWithStyle1);
            top += offset;

            buttonWithStyle2.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
            buttonWithStyle2.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            buttonWithStyle2.AlwaysDrawBorder = true;
            buttonWithStyle2.Size = buttonSize;
            buttonWithStyle2.Text = "";
            buttonWithStyle2.Image = imageList1 .Images[1];
            buttonWithStyle2.Pushed = false;
            buttonWithStyle2.Click += new System.EventHandler(this.onbuttonWithStyle2Click);
            toolTip1 .SetToolTip(buttonWithStyle2, string.Format(Constants.GetString("Tooltip.ButtonLast")));

            buttonWithStyle2.Location = new Point(1, top);
            Controls.Add(buttonWithStyle2);
            top += offset;

            buttonWithStyle3.ButtonStyle = Crownwood.DotNetMagic.Common.ButtonStyle.Standalone;
            buttonWithStyle3.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            buttonWithStyle3.AlwaysDrawBorder = true;
            buttonWithStyle3.Size = buttonSize;
            buttonWithStyle3.Text = "";
            buttonWithStyle3.Image = imageList1 .Images[0];
            buttonWithStyle3.Pushed = false;
            buttonWithStyle3.Click += new System.EventHandler(this.onbuttonWithStyle3Click);
            toolTip1 .SetToolTip(buttonWithStyle3, string.Format(Constants.GetString("Tooltip.ButtonRange")));
            buttonWithStyle3.Location = new Point(1, top);
            Controls.Add(buttonWithStyle3);
            top += offset;
        }

        /// <summary>
        /// Event if image start is clicked
        /// </summary>
        public EventHandler OnFirstImageClick
        {
            get { return _onFirst; }
            set { _onFirst = value; }
        }

        /// <summary>
        /// Event if last start is clicked
        /// </summary>
        public EventHandler OnLastImageClick
        {
            get { return _onLast; }
            set { _onLast = value; }
        }

        /// <summary>
        /// Event if recording is clicked
        /// </summary>
        public EventHandler OnRecordingClick
        {
            get { return _onRecording; }
            set { _onRecording = value; }
        }

        /// <summary>
        /// Eventhandler for mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onbuttonWithStyle1Click(object sender, System.EventArgs args)
        {
            if (OnFirstImageClick != null)
                OnFirstImageClick(sender, args);
        }

        /// <summary>
        /// Eventhandler for mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onbuttonWithStyle2Click(object sender, System.EventArgs args)
        {
            if (OnLastImageClick != null)
                OnLastImageClick(sender, args);
        }

        /// <summary>
        /// Eventhandler for mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void onbuttonWithStyle3Click(object sender, System.EventArgs args)
        {
            if (OnRecordingClick != null)
                OnRecordingClick(sender, args);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportRangeControl));
            this.toolTip1 = new ToolTip(this.components);
            this.buttonWithStyle1 = new ButtonWithStyle();
            this.buttonWithStyle2 = new ButtonWithStyle();
            this.buttonWithStyle3 = new ButtonWithStyle();
            this.imageList1 = new ImageList(this.components);
            this.SuspendLayout();
            //
            // buttonWithStyle1
            //
            this.buttonWithStyle1.Location = new Point(3, 3);
            this.buttonWithStyle1.Name = "buttonWithStyle1";
            this.buttonWithStyle1.Size = new Size(75, 23);
            this.buttonWithStyle1.TabIndex = 0;
            this.buttonWithStyle1.Text = "buttonWithStyle1";
            //
            // buttonWithStyle2
            //
            this.buttonWithStyle2.Location = new Point(3, 32);
            this.buttonWithStyle2.Name = "buttonWithStyle2";
            this.buttonWithStyle2.Size = new Size(75, 23);
            this.buttonWithStyle2.TabIndex = 1;
            this.buttonWithStyle2.Text = "buttonWithStyle2";
            //
            // buttonWithStyle3
            //
            this.buttonWithStyle3.Location = new Point(3, 61);
            this.buttonWithStyle3.Name = "buttonWithStyle3";
            this.buttonWithStyle3.Size = new Size(75, 23);
            this.buttonWithStyle3.TabIndex = 2;
            this.buttonWithStyle3.Text = "buttonWithStyle3";
            //
            // imageList1
            //
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            //
            // ExportRangeControl
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonWithStyle3);
            this.Controls.Add(this.buttonWithStyle2);
            this.Controls.Add(this.buttonWithStyle1);
            this.Name = "ExportRangeControl";
            this.ResumeLayout(false);
        }
    }
}
