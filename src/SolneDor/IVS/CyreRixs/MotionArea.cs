namespace SolneDor.IVS.CyreRixs
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One cell of the motion-detection mask: armed when motion in it shall raise an alarm,
    /// fired while the camera reports motion in it. The left mouse button arms the cell, the
    /// right one disarms it.
    /// </summary>
    public class MotionArea
    {
        private bool armed;
        private bool fired;
        private Point location;
        private Size size;

        public bool Armed
        {
            get { return this.armed; }
            set { this.armed = value; }
        }

        public bool Fired
        {
            get { return this.fired; }
            set { this.fired = value; }
        }

        public Point Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public Size Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Arms (left button) or disarms (right button) the cell; true when that changed it.
        /// </summary>
        public bool DoMarking(MouseEventArgs e)
        {
            bool armIt;
            if (e.Button == MouseButtons.Left)
                armIt = true;
            else if (e.Button == MouseButtons.Right)
                armIt = false;
            else
                return false;
            if (this.armed == armIt)
                return false;
            this.armed = armIt;
            return true;
        }

        /// <summary>
        /// Fired cells are filled red, armed ones shaded green; every cell gets its outline.
        /// </summary>
        public void Paint(PaintEventArgs e)
        {
            Rectangle cell = new Rectangle(this.location, this.size);
            if (this.fired)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(128, Color.Red)))
                    e.Graphics.FillRectangle(b, cell);
            }
            else if (this.armed)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(64, Color.Lime)))
                    e.Graphics.FillRectangle(b, cell);
            }
            using (Pen p = new Pen(Color.FromArgb(128, Color.White)))
                e.Graphics.DrawRectangle(p, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
        }
    }
}
