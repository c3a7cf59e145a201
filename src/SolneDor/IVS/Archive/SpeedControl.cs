using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Playback speed of the old archive player: a slider holding the speed times ten (1 to 100,
    /// i.e. 0.1x to 10x, 10 being real time, as ArchivePanelEx's slider) and a check box for
    /// showing every frame instead of streaming. SpeedChanged and ShowEveryFrameChanged are raised
    /// by the user's changes only; setting the properties from code raises nothing.
    /// </summary>
    [ToolboxItem(false)]
    public class SpeedControl : UserControl
    {
        private TrackBar trackBar1;
        private CheckBox cbShowEveryFrame;
        private ToolTip toolTip1;
        private bool _setting;

        public event MethodInvoker SpeedChanged;
        public event MethodInvoker ShowEveryFrameChanged;

        public SpeedControl()
        {
            trackBar1 = new TrackBar();
            cbShowEveryFrame = new CheckBox();
            toolTip1 = new ToolTip();
            SuspendLayout();
            trackBar1.Minimum = 1;
            trackBar1.Maximum = 100;
            trackBar1.TickFrequency = 10;
            trackBar1.LargeChange = 10;
            trackBar1.Value = 10;
            trackBar1.Dock = DockStyle.Fill;
            trackBar1.ValueChanged += trackBar1_ValueChanged;
            cbShowEveryFrame.Text = "SpeedControl.ShowEveryFrame";
            cbShowEveryFrame.Dock = DockStyle.Right;
            cbShowEveryFrame.AutoSize = true;
            cbShowEveryFrame.CheckedChanged += cbShowEveryFrame_CheckedChanged;
            Controls.Add(trackBar1);
            Controls.Add(cbShowEveryFrame);
            Name = "SpeedControl";
            Size = new Size(200, 45);
            ResumeLayout(false);
            setToolTip();
        }

        /// <summary>
        /// Rounded to the nearest tenth and kept within 0.1 to 10; for example 15 gives 10 and 0.04
        /// gives 0.1.
        /// </summary>
        public float Speed
        {
            get { return trackBar1.Value / 10f; }
            set
            {
                int val = (int)Math.Round(value * 10);
                val = Math.Max(trackBar1.Minimum, Math.Min(trackBar1.Maximum, val));
                _setting = true;
                try
                {
                    trackBar1.Value = val;
                }
                finally
                {
                    _setting = false;
                }
                setToolTip();
            }
        }

        public bool ShowEveryFrame
        {
            get { return cbShowEveryFrame.Checked; }
            set
            {
                _setting = true;
                try
                {
                    cbShowEveryFrame.Checked = value;
                }
                finally
                {
                    _setting = false;
                }
            }
        }

        public void MyDispose()
        {
            SpeedChanged = null;
            ShowEveryFrameChanged = null;
        }

        private void setToolTip()
        {
            toolTip1.SetToolTip(trackBar1, Constants.GetString("Tooltip.SpeedTrackbar") + Speed.ToString("0.0"));
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            setToolTip();
            if (!_setting && SpeedChanged != null)
                SpeedChanged();
        }

        private void cbShowEveryFrame_CheckedChanged(object sender, EventArgs e)
        {
            if (!_setting && ShowEveryFrameChanged != null)
                ShowEveryFrameChanged();
        }
    }
}
