/*
 * Divides an image rectangle into a grid of MotionArea cells, then routes mouse marking, painting
 * and armed or fired state to those cells. The constructor creates every cell, applies the armed
 * list, and lays the cells out with Resize. Setting ImageArea does not move the cells, so Resize
 * must be called again afterwards. Cells are addressed in the area lists as Point(X = column, Y =
 * line). The modified flag is set when a click changes a cell and cleared by SetArmedAreas.
 */
namespace SolneDor.IVS.CyreRixs
{
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    public class MotionDetectionMask
    {
        /// <summary>
        /// Defaults give a single cell covering the whole image area.
        /// </summary>
        private const int LINES = 1;
        private const int COLUMNS = 1;
        private MotionArea[,] grid;
        private bool modified;
        private int lines;
        private int columns;
        private Rectangle imageArea;

        public bool Modified
        {
            get
            {
                return this.modified;
            }

            set
            {
                this.modified = value;
            }
        }

        public int Lines
        {
            get
            {
                return this.lines;
            }
        }

        public int Columns
        {
            get
            {
                return this.columns;
            }
        }

        public Rectangle ImageArea
        {
            get
            {
                return this.imageArea;
            }

            set
            {
                this.imageArea = value;
            }
        }

        public MotionDetectionMask(Rectangle imageArea)
            : this(imageArea, LINES, COLUMNS)
        {
        }

        public MotionDetectionMask(Rectangle imageArea, int lines, int columns)
            : this(imageArea, lines, columns, new ArrayList())
        {
        }

        /// <summary>
        /// lines and columns must be positive, because Resize divides by them. armedAreas must be
        /// non-null and hold only Point values, or the foreach cast throws.
        /// </summary>
        public MotionDetectionMask(Rectangle imageArea, int lines, int columns, ArrayList armedAreas)
        {
            this.imageArea = imageArea;
            this.lines = lines;
            this.columns = columns;

            this.grid = new MotionArea[lines, columns];
            for (int line2 = 0; line2 < lines; line2++)
            {
                for (int column2 = 0; column2 < columns; column2++)
                {
                    this.grid[line2, column2] = new MotionArea();
                }
            }

            SetArmedAreas(armedAreas);
            Resize();
        }

        public void Resize()
        {
            // Integer division sends leftover pixels to the last column and last row. A width of
            // 100 with 3 columns gives widths 33, 33 and 34 at x offsets 0, 33 and 66.
            int width = this.imageArea.Width / this.columns;
            int height = this.imageArea.Height / this.lines;

            for (int line = 0; line < this.lines; line++)
            {
                for (int column = 0; column < this.columns; column++)
                {
                    int blockWidth = width;
                    int blockHeight = height;

                    // The constructor fills every cell, so this check passes for every grid
                    // position.
                    if (this.grid[line, column] != null)
                    {
                        if (column == this.columns - 1)
                        {
                            blockWidth = this.imageArea.Width - (column * width);
                        }

                        if (line == this.lines - 1)
                        {
                            blockHeight = this.imageArea.Height - (line * height);
                        }

                        this.grid[line, column].Size = new Size(blockWidth, blockHeight);
                        this.grid[line, column].Location = new Point(this.imageArea.Left + (column * width), this.imageArea.Top + (line * height));
                    } 
                }
            }
        }

        public bool DoMarking(MouseEventArgs e)
        {
           int line2;
            int column2;
            bool ret2;

            int width = this.imageArea.Width / this.columns;
            int height = this.imageArea.Height / this.lines;

            // Uses the same base cell size as Resize: a width of 100, 3 columns and a click at x
            // offset 70 give column 70/33 = 2.
            column2 = (e.X - this.imageArea.Left) / width;
            line2 = (e.Y - this.imageArea.Top) / height;

            if ((column2 >= this.columns) || (line2 >= this.lines) || (column2 < 0) || (line2 < 0))
                return false;

            // The cell decides whether the click changed it; only a true result marks the whole
            // mask modified.
            ret2 =  this.grid[line2, column2].DoMarking(e);
            if(ret2)
        {
                this.modified = true;
            }

            return ret2;
        }

        public void Paint(PaintEventArgs e)
        {
            for (int line = 0; line < this.lines; line++)
            {
                for (int column = 0; column < this.columns; column++)
                {
                    this.grid[line, column].Paint(e);
                }
            }
        }

        /// <summary>
        /// Cells are visited row by row, so the list comes out ordered by line, then by column.
        /// </summary>
        public void GetArmedAreas(out ArrayList armedAreas)
        {
            armedAreas = new ArrayList();

            for (int line = 0; line < this.lines; line++)
            {
                for (int column = 0; column < this.columns; column++)
                {
                    if (this.grid[line, column].Armed)
                    {
                        armedAreas.Add(new Point(column, line));                      
                    }
                }
            }
        }

        /// <summary>
        /// Clears every cell before arming, so cells missing from the list end up disarmed. Entries
        /// with a line or column at or past the grid size are ignored. modified is reset because
        /// the loaded state becomes the new baseline.
        /// </summary>
        public void SetArmedAreas(ArrayList armedAreas)
        {
            for (int line = 0; line < this.lines; line++)
            {
                for (int column = 0; column < this.columns; column++)
                {
                    this.grid[line, column].Armed = false;
                }
            }

            foreach (Point areaPoint in armedAreas)
            {
                if ((areaPoint.Y < this.lines) && (areaPoint.X < this.columns))
                {
                    this.grid[areaPoint.Y, areaPoint.X].Armed = true;
                }
            }

            this.modified = false;
        }

        /// <summary>
        /// Same clear-then-set pattern as SetArmedAreas, but for fired state; it leaves modified
        /// unchanged.
        /// </summary>
        public void SetFiredAreas(ArrayList firedAreas)
        {
            for (int line = 0; line < this.lines; line++)
            {
                for (int column = 0; column < this.columns; column++)
                {
                    this.grid[line, column].Fired = false;
                }
            }

            foreach (Point areaPoint in firedAreas)
            {
                if ((areaPoint.Y < this.lines) && (areaPoint.X < this.columns))
                {
                    this.grid[areaPoint.Y, areaPoint.X].Fired = true;
                }
            }
        }
    }
}
