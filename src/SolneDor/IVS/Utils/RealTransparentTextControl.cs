/*
 * Gives the control a window region: the full client rectangle normally, or, when built with
 * transparent set, only the outlines of its Label children's text. The region is rebuilt on every
 * paint. In transparent mode the control also resizes itself to the labels' combined extent.
 * ShrinkShape, FillShape and GetEdgeWidth are rectangle and outline helpers for subclasses.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Text;
using log4net;

namespace SolneDor.IVS.Utils
{
    public class RealTransparentTextControl : System.Windows.Forms.UserControl
    {
        /// <summary>Contains the defined region</summary>
        private GraphicsPath gpath = null;

        /// <summary>If the Control should be transparent with the exception of the given text</summary>
        private bool transparent;


        public RealTransparentTextControl() : base()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves transparent false, which gives a plain rectangular
        /// region.
        /// </summary>
        public RealTransparentTextControl(bool transparent)
            : base()
        {
            this.transparent = transparent;
        }


        /// <summary>OnPaint event handler</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            SetClickableRegion(g);
        }

        protected virtual void SetClickableRegion(Graphics g)
        {
            gpath = new GraphicsPath();
            Rectangle r = ClientRectangle;

            int rightMostEdge = 0;
            int lowestEdge = 0;

            if (this.transparent)
            {
                foreach (Control control in this.Controls)
                {
                    // Only Label children add glyphs and extent; any other child falls outside the
                    // region and is clipped away.
                    if (control is Label)
                    {
                        // The point size is converted to pixels for AddString, e.g. 12 pt at 96
                        // DPI gives a 16 px em. Each string is drawn at its label's Location in
                        // this control's coordinates.
                        gpath.AddString(control.Text, control.Font.FontFamily,
                            (int)control.Font.Style, control.Font.SizeInPoints * g.DpiY / 72f,
                            control.Location, StringFormat.GenericTypographic);

                        lowestEdge = Math.Max(control.Bottom, lowestEdge);
                        rightMostEdge = Math.Max(control.Right, rightMostEdge);
                    }
                }

                // Width and height become the largest Right and Bottom of the labels; with no
                // Label children both stay 0. Setting Size here during a paint can trigger a
                // resize and another paint.
                this.Size = new Size(rightMostEdge, lowestEdge);
            }
            else
            {
                gpath.AddRectangle(r);
            }

            this.Region = new Region(gpath);
        }

        /// <summary>Shrink shape</summary>
        protected virtual void ShrinkShape(ref Graphics g, ref Rectangle rect, int amount)
        {
            // Rect is passed by ref, so the caller's rectangle shrinks by amount on every side.
            // For example, 100×50 at amount 5 becomes 90×40, moved 5 px in.
            rect.Inflate(-amount, -amount);
        }
        /// <summary>Fill shape</summary>
        protected virtual void FillShape(Graphics g, Rectangle rect)
        {
            Brush brush = Brushes.Gray;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The parameter is a copy, so the caller's rectangle is unchanged. Growing it 2 px per
            // side draws the black outline just outside the given bounds.
            rect.Inflate(2, 2);
            g.DrawEllipse(new Pen(Color.Black, 1.5f), rect);
        }

        protected void FillBackground(Graphics g, Rectangle rect)
        {
        }

        /// <summary>Get maximum edge width</summary>
        /// <param name="rect">Bounderies</param>
        /// <returns>Max edge width (relative to size)</returns>
        protected int GetEdgeWidth(Rectangle rect)
        {
            // Returns 1 if either side is under 50, e.g. 40×200 gives 1 and 50×50 gives 2.
            if (rect.Width < 50 | rect.Height < 50)
                return 1;
            else
                return 2;
        }



        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealTransparentTextControl));
            this.SuspendLayout();
            // 
            // RealTransparentTextControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(15, 15);
            this.Name = "RealTransparentTextControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
