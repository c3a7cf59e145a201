/*
 * A WinForms user control that clips itself to a rectangle with one rounded corner. On each paint,
 * OnPaint turns on anti-aliasing, calls FillBackground, then SetClickableRegion. That method
 * rebuilds a path from two overlapping rectangles and one circle and assigns it as the control's
 * Region, so painting and mouse input outside the shape are dropped. roundCornerIndex picks the
 * rounded corner and roundCornerRadius sets its size.
 */
using SolneDor.IVS.Globals;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    public class RoundCornerControl : UserControl
    {
        /// <summary>
        /// Overwritten with BackColor at the start of every paint.
        /// </summary>
        private Color buttonColor;
        /// <summary>
        /// Replaced by a new path on every SetClickableRegion call.
        /// </summary>
        private GraphicsPath gpath;
        private IContainer components;
        /// <summary>
        /// Radius in pixels; each corner circle has twice this as its diameter.
        /// </summary>
        private int roundCornerRadius = 5;
        /// <summary>
        /// Compared against casts of RoundCornerIndex; any value matching none of the listed cases
        /// takes the default branch.
        /// </summary>
        private int roundCornerIndex = 1;

        public RoundCornerControl()
        {
        }

        /// <summary> This constructor is used by the RoundCornerButtonCreator (at the designer-view) 
        /// for creating the last button of a panel (left-, right- or south-east round button)
        /// </ summary >
        public RoundCornerControl(int RoundCornerIndex)
        {
            // Must be set before the first paint, because the index is only read when the region
            // is rebuilt.
            roundCornerIndex = RoundCornerIndex;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            buttonColor = BackColor;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = ClientRectangle;
            int roundcorneredgewidth = GetEdgeWidth(r);
            FillBackground(g, r);
            // Runs on every paint, so a resize is picked up at the next repaint.
            SetClickableRegion(g);
        }

        /// <summary> Creates the clickable (mouse-sensible) area of the button shape (= not the whole rectangle)
        /// </ summary >
        protected virtual void SetClickableRegion(Graphics g)
        {
            gpath = new GraphicsPath();
            Rectangle r = ClientRectangle;
            // Winding fills the overlap of the figures instead of cancelling it, so the union of
            // all three shapes forms the region.
            gpath.FillMode = FillMode.Winding;

            switch (roundCornerIndex)
            {
                    
                case (int)RoundCornerIndex.EAST:
                    // The two rectangles leave only the top-left radius-by-radius square
                    // uncovered, and the circle at the origin rounds it.
                    Rectangle right = new Rectangle(roundCornerRadius, 0, r.Width - roundCornerRadius, r.Height);
                    gpath.AddRectangle(right);
                    Rectangle center = new Rectangle(0, roundCornerRadius, r.Width, r.Height - roundCornerRadius);
                    gpath.AddRectangle(center);
                    Rectangle tl = new Rectangle(0, 0, roundCornerRadius * 2, roundCornerRadius * 2);
                    gpath.AddEllipse(tl);
                    break;
                     
                case (int)RoundCornerIndex.SOUTHEAST: 
                    // Here only the bottom-right square is left uncovered.
                    Rectangle left = new Rectangle(0, 0, r.Width - roundCornerRadius, r.Height);
                    gpath.AddRectangle(left);
                    Rectangle upper = new Rectangle(0, 0, r.Width , r.Height - roundCornerRadius);
                    gpath.AddRectangle(upper);
                    Rectangle br = new Rectangle(r.Width - 2 * roundCornerRadius, r.Height - roundCornerRadius * 2, roundCornerRadius * 2, roundCornerRadius * 2);
                    gpath.AddEllipse(br);
                    break;

                case (int)RoundCornerIndex.NORTHWEST:
                    // Here only the bottom-left square is left uncovered.
                    Rectangle rightSide = new Rectangle(roundCornerRadius, 0, r.Width - roundCornerRadius, r.Height);
                    gpath.AddRectangle(rightSide);
                    Rectangle upperSide = new Rectangle(0, 0, r.Width, r.Height - roundCornerRadius);
                    gpath.AddRectangle(upperSide);
                    Rectangle bl = new Rectangle(0, r.Height - roundCornerRadius * 2, roundCornerRadius * 2, roundCornerRadius * 2);
                    gpath.AddEllipse(bl);
                    break;

                default:
                    Rectangle leftSide = new Rectangle(0, 0, r.Width - roundCornerRadius, r.Height );
                    gpath.AddRectangle(leftSide);
                    Rectangle lowerSide = new Rectangle(0, roundCornerRadius, r.Width, r.Height - roundCornerRadius);
                    gpath.AddRectangle(lowerSide);
                    // Example for width 100, height 30 and radius 5: the rectangles span
                    // (0,0,95,30) and (0,5,100,25), and the circle spans x 89 to 99, rounding the
                    // top-right corner.
                    Rectangle tr = new Rectangle(r.Width - 2*roundCornerRadius -1, 0, roundCornerRadius * 2, roundCornerRadius * 2);
                    gpath.AddEllipse(tr);
                    break;
            }
            Region = new Region(gpath);
        }

        protected virtual void ShrinkShape(ref Graphics g, ref Rectangle rect, int amount)
        {
            // A negative inflate moves every edge inward, so width and height each shrink by twice
            // the amount.
            rect.Inflate(-amount, -amount);
        }

        protected int GetEdgeWidth(Rectangle rect)
        {
            // Example: a 40 by 100 rectangle gives 1, and any size of at least 50 by 50 gives 2.
            if (rect.Width < 50 | rect.Height < 50) return 1; else return 2;
        }

        protected virtual void FillShape(Graphics g, Rectangle rect)
        {
            Brush brush = Brushes.Gray;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Grows the ellipse by 2 on each side before drawing a black 1.5-pixel outline.
            rect.Inflate(2, 2);
            g.DrawEllipse(new Pen(Color.Black, 1.5f), rect);
        }

        protected void FillBackground(Graphics g, Rectangle rect)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when called from Dispose(), not from a finalizer.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoundCornerControl));
            this.SuspendLayout();
            // 
            // RoundCornerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(15, 15);
            this.Name = "RoundCornerControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            
        }
        #endregion
    }
}
