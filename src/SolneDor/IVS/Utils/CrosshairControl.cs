/*
 * Clips the control's window region to a plus shape, so only a vertical and a horizontal bar of
 * lineWidth pixels through the centre stay visible and receive mouse input. Resizing clears
 * SetOnce and invalidates. The next paint then rebuilds the region, and later paints skip the
 * rebuild until the size changes again.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using log4net;

namespace SolneDor.IVS.Utils
{
    /// <summary>Crosshair-Control</summary>
    public class CrosshairControl : UserControl
    {
        /// <summary>Contains the defined region</summary>
        private GraphicsPath gpath = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Bar thickness in pixels. Integer halving centres an even width exactly, while an odd
        /// width such as 3 leans one pixel right or down.
        /// </summary>
        private int lineWidth = 2;

        /// <summary>Constructor</summary>
        public CrosshairControl() : base()
        {
        }

        /// <summary>OnPaint event handler</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            if (!SetOnce)
            {
                SetOnce = true;
                // Rebuilt on the first paint after a resize so the region follows the current client size.
                SetClickableRegion(g);
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            // Cleared before Invalidate so the repaint it queues rebuilds the region at the new
            // size.
            SetOnce = false;
            base.OnResize(e);
            Invalidate();
        }


        bool SetOnce = false;


        protected virtual void SetClickableRegion(Graphics g)
        {
            gpath = new GraphicsPath();
            Rectangle r = ClientRectangle;
            // With a 40×30 client area and lineWidth 2, the vertical bar spans x 19–20 and the
            // horizontal bar spans y 14–15.
            int r2 = r.Width / 2;
            int s2 = r.Height / 2;

            Rectangle rect;
            // Winding keeps the square where the bars overlap filled; under Alternate that centre
            // would count twice and become a hole.
            this.gpath.FillMode = FillMode.Winding;

            rect = new Rectangle(r2 - this.lineWidth / 2, 0, this.lineWidth, r.Height);
            this.gpath.AddRectangle(rect);

            rect = new Rectangle(0, s2 - this.lineWidth / 2, r.Width, this.lineWidth);
            this.gpath.AddRectangle(rect);

            this.Region = new Region(gpath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrosshairControl));
            this.SuspendLayout();
            // 
            // CrosshairControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Red;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Red;
            this.MinimumSize = new System.Drawing.Size(15, 15);
            this.Name = "CrosshairControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
    }
}
