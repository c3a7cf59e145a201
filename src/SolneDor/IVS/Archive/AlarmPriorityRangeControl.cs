/*
 * Lets the user pick a range of alarm priorities with two track bars on one track, and reads the
 * range back as a low and a high priority. Each bar's position maps inversely to a priority, as
 * Maximum + 1 - Value, so the getters take the larger and smaller of the two bars and do not care
 * which bar is which. Whenever either bar moves or the control resizes, valueChanged moves a
 * highlighted panel so it spans the stretch between the two thumbs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Archive
{
    public class AlarmPriorityRangeControl : UserControl
    {
        /// <summary>
        /// Inset in pixels from each track bar edge to its first and last tick; two of these make
        /// up the 26 subtracted in valueChanged.
        /// </summary>
        private const int BORDER_OFFSET = 13;
        /// <summary>
        /// Pixels the highlight panel extends past each thumb on both sides.
        /// </summary>
        private const int OVERLAP = 4;
        private IContainer components;
        private Label lPrioHigh;
        private Label lPrioLow;
        private Panel panel1;
        private TrackBar trackBar2;
        private TrackBar trackBar1;

        public AlarmPriorityRangeControl()
        {
            this.InitializeComponent();
            this.lPrioLow.Text = Alarm.GetLocalizedPriorityString(190);
            this.lPrioHigh.Text = Alarm.GetLocalizedPriorityString(10);
        }

        /// <summary>
        /// Aligns the low label to the left edge and the high label to the right edge, under the
        /// matching ends of the track.
        /// </summary>
        internal void applyStype()
        {
            this.lPrioLow.TextAlign = ContentAlignment.TopLeft;
            this.lPrioHigh.TextAlign = ContentAlignment.TopRight;
        }

        /// <summary>
        /// The setter moves only trackBar1, and HighPriority's setter moves only trackBar2; the
        /// getters then sort the two values. For example, with Maximum 10, setting LowPriority to 8
        /// gives Value 3.
        /// </summary>
        public int LowPriority
        {
            get
            {
                return Math.Max(this.trackBar1.Maximum + 1 - this.trackBar1.Value, 
                    this.trackBar2.Maximum + 1 - this.trackBar2.Value);
            }
            set
            {
                this.trackBar1.Value = this.trackBar1.Maximum + 1 - value;
            }
        }

        public int HighPriority
        {
            get
            {
                return Math.Min(
                    this.trackBar1.Maximum + 1 - this.trackBar1.Value,
                    this.trackBar2.Maximum + 1 - this.trackBar2.Value);
            }
            set
            {
                this.trackBar2.Value = this.trackBar2.Maximum + 1 - value;
            }
        }

        /// <summary>
        /// Turns the bars' 1-based Values into 0-based steps, each rangeWidth / 9 pixels wide, in
        /// integer math. Example: width 226 gives rangeWidth 200; Values 3 and 7 give steps 2 and
        /// 6, so left = offset + 44 and width = 88, which OVERLAP widens to left - 4 and width 96.
        /// </summary>
        private void valueChanged()
        {
            int min1 = this.trackBar1.Value - 1;
            int min2 = this.trackBar2.Value - 1;
            int min = min1 < min2 ? min1 : min2;
            int max = min1 > min2 ? min1 : min2;
            int rangeWidth = this.trackBar1.Width - 26;
            int offset = AlarmPriorityRangeControl.BORDER_OFFSET + this.trackBar1.Left;

            int left = offset + (rangeWidth * min / 9);
            int width = rangeWidth * (max - min) / 9;
            left -= OVERLAP;
            width += 2 * OVERLAP;

            this.panel1.Bounds = new Rectangle(left, this.panel1.Top, width, this.panel1.Height);
            this.panel1.Refresh();
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            this.valueChanged();
        }

        private void trackBar2_ValueChanged(object sender, EventArgs e)
        {
            this.valueChanged();
        }

        private void AlarmPriorityRangeControl_Resize(object sender, EventArgs e)
        {
            this.valueChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both bars start at Minimum 1 and Value 1, and their Maximum and layout come from the
        /// resources; their ValueChanged events and this control's Resize all route to
        /// valueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPriorityRangeControl));
            this.lPrioHigh = new System.Windows.Forms.Label();
            this.lPrioLow = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.trackBar2 = new System.Windows.Forms.TrackBar();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // lPrioHigh
            // 
            resources.ApplyResources(this.lPrioHigh, "lPrioHigh");
            this.lPrioHigh.Name = "lPrioHigh";
            // 
            // lPrioLow
            // 
            resources.ApplyResources(this.lPrioLow, "lPrioLow");
            this.lPrioLow.Name = "lPrioLow";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.panel1.Name = "panel1";
            // 
            // trackBar2
            // 
            resources.ApplyResources(this.trackBar2, "trackBar2");
            this.trackBar2.Minimum = 1;
            this.trackBar2.Name = "trackBar2";
            this.trackBar2.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBar2.Value = 1;
            this.trackBar2.ValueChanged += new System.EventHandler(this.trackBar2_ValueChanged);
            // 
            // trackBar1
            // 
            resources.ApplyResources(this.trackBar1, "trackBar1");
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Value = 1;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // AlarmPriorityRangeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lPrioHigh);
            this.Controls.Add(this.lPrioLow);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.trackBar2);
            this.Controls.Add(this.trackBar1);
            this.Name = "AlarmPriorityRangeControl";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.AlarmPriorityRangeControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
