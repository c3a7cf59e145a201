/*
 * A Windows Forms control that draws a horizontal strip of recorded time ranges around a current
 * time, with a black line at the center marking that time. Callers supply data through SetRanges,
 * SetComments and the export-range methods, and they move or zoom the view through CurrentTime and
 * VisibleDuration. Each of these calls update(), which works out the time per pixel and the
 * pixel-aligned left time and then invalidates the control. OnPaint draws into an off-screen
 * bitmap in a fixed order: background, normal ranges, alarm ranges, export ranges, center line and
 * comment markers. Later layers cover earlier ones. On mouse moves the cursor's x is turned back
 * into a time, and a tooltip shows when a comment lies within 5 pixels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using log4net;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// This panel draws all cached recordings within self defined limits. 
    /// 
    /// These limits are defined by _currentPixelRightTime and _currentPixelLeftTime.
    /// 
    /// Those variables are updated when CurrentTime is set (changes the actually shown part of the timeline)!
    /// 
    /// The cached recordings are given by SetRanges.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class RecordingsPanel : System.Windows.Forms.UserControl
    {
        // Colors normal & alarm recordings
        private Color _nColor, _nColorSelected, _aColor, _aColorSelected;

        // Background Color
        private Color _backColor       = Color.DarkGray,
                      _backColorSelected = Color.White;

        //Selected boolean
        private bool _selected = false;

        //Variables to store visible edges of timline (right+left)
        private long _currentTime, _currentPixelLeftTime = 0, _currentPixelRightTime = 0, _onePixelOfTime = 0, _visibleDuration = 0L;

        //Lists to store ranges/recordings
        private List<IVS.Globals.Range> _nRanges, _aRanges;

        //List of comments
        private List<UserCommentArgs> _comments;
        private Globals.AudioMode _audioMode;
        
        //Toolip for comments
        private ToolTip _tooltip;
        /// <summary>
        /// The last mouse x handled by OnMouseMove, used to skip repeated moves over the same
        /// column. OnMouseLeave resets it to -1 so the next move is always handled.
        /// </summary>
        int _lastX = -1;
        /// <summary>
        /// Created on first use by AddExportRange and replaced by SetExportRange. OnPaint draws
        /// these ranges as a translucent yellow layer over the recordings.
        /// </summary>
        List<Range> _exportRanges;
        /// <summary>
        /// When true, paintRanges asks the alarm manager for alarm background colors and paints
        /// alarm segments in those colors instead of the default color.
        /// </summary>
        internal bool UseColoredAlarmRecordings = false;

        private IContainer components;

        #region debug
        private const string _class = "RecordingsPanel";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Builds the prefix for debug log lines, so a caller can tell instances apart by setting
        /// DebugString.
        /// </summary>
        protected virtual string getName()
        {
            return _class + "<" + DebugString + ">";
        }
        public string DebugString = "";
        #endregion

        /// <summary>
        /// The AudioMode setter assigns the range colors. The update() it calls returns early here
        /// because _visibleDuration is still 0.
        /// </summary>
        public RecordingsPanel()
        {
            InitializeComponent();
            _backColor = Color.DarkGray;
            _backColorSelected = Color.White;
            this.AudioMode = Globals.AudioMode.None;
            _tooltip = new System.Windows.Forms.ToolTip();
        }

        #region properties

        /// <summary>
        /// Setting this does not repaint the control by itself. The selected or unselected colors
        /// take effect the next time OnPaint runs.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                }
            }
        }

        /// <summary>
        /// Length of the visible part of the timeline
        /// </summary>
        public long VisibleDuration
        {
            set
            {
                if (_visibleDuration != value)
                {
                    // Only a real change recomputes the scale, because update() also invalidates
                    // the control.
                    _visibleDuration = value;
                    update();
                }
            }
            get
            {
                return _visibleDuration;
            }
        }

        /// <summary>
        /// Time shown in the center of the timeline
        /// </summary>
        public long CurrentTime
        {
            set
            {
                // The time is always stored, but update() runs only when it leaves the one-pixel
                // window [_currentPixelLeftTime, _currentPixelRightTime]. Painting uses the
                // pixel-aligned left time, so a move inside that window would draw the same
                // picture.
                _currentTime = value;
                if (value < _currentPixelLeftTime || value > _currentPixelRightTime)
                    update();
            }
            get
            {
                return _currentTime;
            }
        }

        /// <summary>
        /// Time units per pixel, computed by update(). It stays 0 until the first update() that has
        /// a nonzero duration and a nonzero width.
        /// </summary>
        public long OnePixelOfTime
        {
            get
            {
                return _onePixelOfTime;
            }
        }

        private void update()
        {
            //Debug
            String mName = "[" + getName() + ".update]";
            if (_log.IsDebugEnabled)
                _log.DebugFormat("{0}", mName);

            // Both guards avoid a division by zero in the scale and keep the previous scale in
            // place.
            if (_visibleDuration == 0)
                return;

            if (this.Width == 0)
                return;
           
            // Example: a duration of 47000 over a width of 470 gives 100 per pixel. When the
            // duration is shorter than the width, integer division would give 0, so the result is
            // kept at least 1.
            _onePixelOfTime = Math.Max(1L, _visibleDuration / this.Width);                
            // Snaps the current time down to a pixel boundary. For example, 12345 with 100 per
            // pixel gives a left time of 12300 and a right time of 12400.
            _currentPixelLeftTime = _currentTime - (_currentTime % _onePixelOfTime);            
            _currentPixelRightTime = _currentPixelLeftTime + _onePixelOfTime;

            Invalidate(); 
        }
        #endregion

        #region set colours

        /// <summary>
        /// The setter assigns fixed dark and bright greens for normal ranges and dark and bright
        /// reds for alarm ranges. OnPaint chooses between them by selection state. The setter then
        /// calls update().
        /// </summary>
        internal AudioMode AudioMode
        {
            get { return _audioMode; }
            set
            {
                _nColor = Color.DarkGreen;
                _nColorSelected = Color.FromArgb(0, 200, 0);
                _aColor = Color.DarkRed;
                _aColorSelected = Color.Red;
                update();
            }
        }
        #endregion

        #region set comments
        /// <summary>
        /// Takes a copy so later changes to the caller's list don't affect drawing. Null clears the
        /// comments and hides any open tooltip. paintComments stops at the first comment past the
        /// visible end, so only a list in ascending time order draws every visible marker.
        /// </summary>
        internal void SetComments(IList<UserCommentArgs> comments)
        {
            if (comments == null)
            {
                _tooltip.Hide(this);
                _comments = new List<UserCommentArgs>();
            }
            else
                _comments = new List<UserCommentArgs>(comments);

            this.update();
        }
        #endregion

        #region export selection
        /// <summary>
        /// Appends to the export layer, creating the list on first use, and repaints.
        /// </summary>
        internal void AddExportRange(Range r)
        {
            if (_exportRanges == null)
            {
                _exportRanges = new List<Range>();
            }
            _exportRanges.Add(r);
            this.update();
        }
        /// <summary>
        /// Empties the export layer if it exists. The list object is kept for later AddExportRange
        /// calls.
        /// </summary>
        internal void ClearExportRanges()
        {
            if (_exportRanges != null)
                _exportRanges.Clear();
            this.update();
        }
        /// <summary>
        /// Replaces any existing export ranges with this single range.
        /// </summary>
        internal void SetExportRange(Range r)
        {
            _exportRanges = new List<Range>();
            _exportRanges.Add(r);
            this.update();
        }
        #endregion

        #region receive recordings
        /// <summary>
        /// Both lists are copied, and the List constructor throws on a null argument. paintRanges
        /// stops at the first range starting past the visible end, so each list is expected to be
        /// in ascending Start order.
        /// </summary>
        internal void SetRanges(IList<Range> nRanges, IList<Range> aRanges)
        {
            //Debug
            String mName = "[" + getName() + ".update]";
            if (_log.IsDebugEnabled)
                _log.DebugFormat("{0} Setting {1} normal, {2} alarm", mName, nRanges.Count, aRanges.Count);

            _nRanges = new List<Range>(nRanges);

            _aRanges = new List<Range>(aRanges);

            this.update();
        }
        #endregion

        #region events
        /// <summary>
        /// A width change alters the time per pixel, so the scale is recomputed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            update();
        }

        /// <summary>
        /// OnPaint covers the whole client area from its own bitmap, so the default erase is left
        /// out to avoid a visible clear before each paint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        #region paint
        #region paintcomments

        /// <summary>
        /// Draws a small downward triangle at each comment time inside the visible window.
        /// </summary>
        private void paintComments(Graphics g, List<UserCommentArgs> comments, Color c, Rectangle rect)
        {
            if (comments == null || comments.Count == 0)
                return;

            // The window spans half the width on each side of the pixel-aligned time. With width
            // 470, 100 per pixel and a left time of 12300, it runs from -11200 to 35800.
            long lowValue = _currentPixelLeftTime - (this.Width / 2) * _onePixelOfTime;
            long highValue = _currentPixelLeftTime + (this.Width / 2) * _onePixelOfTime;

            using (Brush b = new SolidBrush(c))
            using (Pen p = new Pen(b))
            {
                foreach (UserCommentArgs ucArgs in comments)
                {
                    // Comments before the window are skipped. The loop stops at the first comment
                    // after it, which relies on ascending order.
                    if (ucArgs.TimeAsLong >= lowValue)
                    {
                        if (ucArgs.TimeAsLong > highValue)
                            break;

                        // Continuing the example, a comment at 12345 maps to x = (12345 + 11200) /
                        // 100 = 235. The triangle spans x 233 to 238 at the top and meets at 235
                        // at the bottom.
                        int center = (int)((ucArgs.TimeAsLong - lowValue) / _onePixelOfTime);
                        Point[] points = new Point[] { new Point(center - 2, rect.Top), new Point(center + 3, rect.Top), new Point(center, rect.Bottom) };
                        g.FillPolygon(b, points);
                    }
                }
            }
        }
        #endregion

        #region paintrange
        /// <summary>
        /// Paints each visible range in one of three ways. A range that carries its own Brush uses
        /// it. Otherwise a range uses the default color, or with colored alarms on it is split into
        /// solid or hatched segments by the alarms it contains.
        /// </summary>
        private void paintRanges(Graphics g, List<IVS.Globals.Range> ranges, Color defaultColor, Rectangle rect)
        {            
            if (ranges == null || ranges.Count == 0)
                return;

            // Alarms are filtered by the installation of the first range only, so brushes are
            // looked up per installation of this list.
            Guid installationID = ranges[0].InstallationID;

            // Create all brushes that will be used
            Dictionary<long, Brush> edgeBrushes = new Dictionary<long, Brush>();
            if (UseColoredAlarmRecordings)
            {
                IList<Alarm> alarms = IAlarmMgrProxy.GetInstance().GetAlarms();
                foreach (Alarm alarm in alarms)
                {
                    if (alarm.InstallationID.Equals(installationID))
                    {
                        // Alarms with a white background get no brush, so their segments later
                        // fall back to the default color.
                        if (!Color.White.Equals(alarm.BackgroundColor))
                            edgeBrushes[alarm.ID] = new SolidBrush(alarm.BackgroundColor);
                    }
                }
            }

            long drawingStart;
            long drawingStop;

            // Uses the same visible window as paintComments.
            long earliestVisibleTime = _currentPixelLeftTime - (Width / 2) * _onePixelOfTime;
            long latestVisibleTime = _currentPixelLeftTime + (Width / 2) * _onePixelOfTime;
            using (Brush defaultBrush = new SolidBrush(defaultColor))
            {
                foreach (IVS.Globals.Range range in ranges)
                {
                    // Skips ranges that end before the window and stops at the first range that
                    // starts after it, which relies on ascending start times.
                    if (range.Stop >= earliestVisibleTime)
                    {
                        if (range.Start > latestVisibleTime)
                            break;

                        // Left end of last rectangle to paint.
                        drawingStart = Math.Max(range.Start, earliestVisibleTime);
                        // Right end of last rectangle to paint.
                        drawingStop = Math.Min(range.Stop, latestVisibleTime); // Cut of end.

                        // Check if precalculated brushes are existing
                        // e.g. export is declared definitely before calling
                        if (range.Brush != null)
                            paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, range.Brush);
                        else if (!UseColoredAlarmRecordings)
                            paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, defaultBrush);
                        else if (range.AlarmRecordingInfos.Count == 0)
                            paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, defaultBrush);
                        else if (range.AlarmRecordingInfos.Count == 1)
                        {
                            // get brush based on alarmID
                            Brush s;
                            // When an alarm has no colored brush, the range is painted in the
                            // default color.
                            if (!edgeBrushes.TryGetValue(range.AlarmRecordingInfos[0].ID, out s))
                                s = defaultBrush;
                            paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, s);
                        }
                        else
                        {
                            // There are multiple alarms in one range rectangle

                            List<long> alarms = new List<long>();
                            // Every alarm start and stop becomes a segment boundary. For example,
                            // alarms A at 100–300 and B at 200–400 give the boundaries 100, 200,
                            // 300, 400 and the segments 100–200, 200–300, 300–400.
                            alarms.AddRange(range.AlarmRecordingInfos.ConvertAll<long>(ari => ari.Start));
                            alarms.AddRange(range.AlarmRecordingInfos.ConvertAll<long>(ari => ari.Stop));
                            alarms.Sort();

                            for (int i = 0; i < alarms.Count - 1; i++)
                            {
                                long start = alarms[i];
                                long end = alarms[i + 1];

                                // The midpoint is taken before clamping, so it reflects the raw
                                // segment between two boundaries.
                                long rangeCenter = start + (end - start) / 2;
                                // A boundary earlier than the range itself is moved up to the
                                // range start before drawing.
                                if (start < range.Start)
                                    start = range.Start;

                                // Left end of last rectangle to paint.
                                drawingStart = Math.Max(start, earliestVisibleTime);
                                // Right end of last rectangle to paint.
                                drawingStop = Math.Min(end, latestVisibleTime);

                                // Finds the alarms covering the segment's midpoint. In the
                                // example, 150 is covered by A only, 250 by both and 350 by B
                                // only, which gives solid A, hatched A/B and solid B.
                                List<AlarmRecordingInfo> alarmInfos = range.AlarmRecordingInfos.FindAll(ari => ari.Start <= rangeCenter && ari.Stop >= rangeCenter);
                                if (alarmInfos.Count == 0)
                                {
                                    paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, defaultBrush);
                                }
                                else if (alarmInfos.Count == 1)
                                {
                                    // Single Alarm
                                    Brush s;
                                    if (!edgeBrushes.TryGetValue(alarmInfos[0].ID, out s))
                                        s = defaultBrush;
                                    paintSolidRectangle(g, rect, earliestVisibleTime, latestVisibleTime, drawingStart, drawingStop, s);
                                }
                                else
                                {
                                    // Brushes follow the order of alarmInfos. The first one fills
                                    // the segment and the others draw the hatch lines.
                                    List<Brush> brushes = new List<Brush>();
                                    foreach (AlarmRecordingInfo alarmInfo in alarmInfos)
                                    {
                                        Brush alarmBrush;
                                        if (!edgeBrushes.TryGetValue(alarmInfo.ID, out alarmBrush))
                                            alarmBrush = defaultBrush;
                                        brushes.Add(alarmBrush);
                                    }

                                    paintHatchedRectangle(g, rect, earliestVisibleTime, latestVisibleTime,
                                                                drawingStart, drawingStop, brushes.ToArray());
                                }
                            }
                        }
                    }
                }
            }
            // Only the alarm brushes created in this method are disposed here. The default brush
            // is disposed by its using block, and a range's own Brush is left to its owner.
            foreach (Brush b in edgeBrushes.Values)
            {
                b.Dispose();
            }
            edgeBrushes.Clear();
        }

        /// <summary>
        /// Converts times to pixel columns relative to the window start. The +1 makes the stop
        /// column part of the fill, so even a zero-length span is 1 pixel wide. For example, with
        /// the window starting at -11200, 100 per pixel, start 12300 and stop 12350, leftEnd is
        /// 235, rightEnd is 236 and the width is 1.
        /// </summary>
        private void paintSolidRectangle(Graphics g, Rectangle rect, long earliestVisibleTime, 
                                            long latestVisibleTime, long start, long stop, Brush brush)
        {
            // Left end of last rectangle to paint.
            long leftEnd = (start - earliestVisibleTime) / _onePixelOfTime;
            // Right end of last rectangle to paint.
            long rightEnd = ((stop - earliestVisibleTime) / _onePixelOfTime) + 1;
            long rectangleWidth = rightEnd - leftEnd;

            g.FillRectangle(brush, new Rectangle((int)leftEnd, rect.Top, (int)rectangleWidth, rect.Height));
        }

        /// <summary>
        /// Fills the span with brushes[0] and then draws 45-degree stripes in the colors of the
        /// remaining brushes. pens[0] is never created, and index 0 is skipped wherever the pens
        /// are used.
        /// </summary>
        internal void paintHatchedRectangle(Graphics g, Rectangle rect, long earliestVisibleTime,
                                            long latestVisibleTime, long start, long stop, Brush[] brushes)
        {
            // Left end of last rectangle to paint.
            long leftEnd = (start - earliestVisibleTime) / _onePixelOfTime;
            // Right end of last rectangle to paint.
            long rightEnd = ((stop - earliestVisibleTime) / _onePixelOfTime) + 1;
            long rectangleWidth = rightEnd - leftEnd;

            Pen[] pens = new Pen[brushes.Length];//box hatch pen creation
            for (int i = 1; i < pens.Length; i++)
                pens[i] = new Pen(brushes[i]);

            g.FillRectangle(brushes[0], (int)leftEnd, rect.Top, (int)rectangleWidth, rect.Height);

            int start1, end1, topy, topx, bottomy, bottomx, lineStartY, lineEndY;

            // Diagonals start up to one rectangle height to the left of the span, so lines that
            // cross its left edge are still drawn.
            long startOfPaint = leftEnd - rect.Height;
            // Each step covers two pixel columns, so the loop runs over half of the span width
            // plus the height.
            for (int a = 0; a < (rectangleWidth + rect.Height) / 2; a++)
            {
                // Stripe colors cycle through the pens, and steps with index 0 leave a background
                // gap. With 3 brushes, steps 0, 1, 2, 3, 4, 5 give gap, pen 1, pen 2, gap, pen 1,
                // pen 2, each stripe 2 pixels wide.
                int ci = a % pens.Length;
                if (ci != 0)
                {
                    // Each line runs from (start1, bottom) up to (end1, top). Where it crosses
                    // leftEnd or rightEnd, the endpoint moves along the diagonal by the same
                    // amount, which keeps the slope at 45 degrees.
                    start1 = (int)startOfPaint + 2 * a + 1;
                    bottomy = rect.Bottom - 1;
                    end1 = start1 + (rect.Height - 1);
                    topy = rect.Top;
                    topx = Math.Max(start1, (int)leftEnd);
                    lineStartY = bottomy - (topx - start1);
                    bottomx = Math.Min(end1, (int)rightEnd);
                    lineEndY = topy + (end1 - bottomx);
                    g.DrawLine(pens[ci], topx, lineStartY, bottomx, lineEndY);

                    // A second line one column to the left makes each stripe 2 pixels wide.
                    start1 = (int)startOfPaint + 2 * a;
                    bottomy = rect.Bottom - 1;
                    end1 = start1 + (rect.Height - 1);
                    topy = rect.Top;
                    topx = Math.Max(start1, (int)leftEnd);
                    lineStartY = bottomy - (topx - start1);
                    bottomx = Math.Min(end1, (int)rightEnd);
                    lineEndY = topy + (end1 - bottomx);
                    g.DrawLine(pens[ci], topx, lineStartY, bottomx, lineEndY);
                }
            }
            // Starts at 1 because pens[0] was never created.
            for (int i = 1; i < pens.Length; i++)
            {
                pens[i].Dispose();
            }
        }
        #endregion
        #region paint

        /// <summary>
        /// Drawing into a bitmap first lets the whole strip be copied to the screen in a single
        /// step.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Bitmap buf_bmp = new Bitmap(r.Width, ClientRectangle.Height);
            Graphics buf_g = Graphics.FromImage(buf_bmp);
            try
            {
                // The parent's color fills the 3-pixel band above the recordings area, where the
                // comment triangles stick out.
                Color c = Parent.BackColor;
                using (Brush background = new SolidBrush(c))
                    buf_g.FillRectangle(background, ClientRectangle);

                // The recordings area starts 3 pixels down, leaving that band free for comment
                // markers.
                Rectangle rectRecordings = new Rectangle(ClientRectangle.X, ClientRectangle.Y + 3, ClientRectangle.Width, ClientRectangle.Height - 3);

                // The comment band is 6 pixels high, so it overlaps the top 3 pixels of the
                // recordings area. Comments are drawn last, so their triangles stay visible over
                // the ranges.
                Rectangle rectComments = new Rectangle(ClientRectangle.X, 0, ClientRectangle.Width, 6);

                c = _selected ? _backColorSelected : _backColor;
                using (Brush backColor = new SolidBrush(c))
                    buf_g.FillRectangle(backColor, rectRecordings);

                c = _selected ? _nColorSelected : _nColor;
                paintRanges(buf_g, _nRanges, c, rectRecordings);

                c = _selected ? _aColorSelected : _aColor;
                paintRanges(buf_g, _aRanges, c, rectRecordings);

                // The export layer is semi-transparent yellow (alpha 200), so the recordings show
                // faintly through it.
                c = Color.FromArgb(200, Color.Yellow);
                paintRanges(buf_g, _exportRanges, c, rectRecordings);

                // The center line marks the current time, which sits at half the width.
                buf_g.DrawLine(Pens.Black, Width / 2, rectRecordings.Top, Width / 2, rectRecordings.Bottom);

                paintComments(buf_g, _comments, Color.Yellow, rectComments);
            }
            finally
            {
                buf_g.Dispose();
            }
            // The bitmap is drawn after base.OnPaint has raised the Paint event, so it covers
            // anything drawn by Paint handlers.
            base.OnPaint(e);

            Graphics g = e.Graphics;
            g.DrawImageUnscaled(buf_bmp, new Point(0, 0));
            buf_bmp.Dispose();
        }
        #endregion
        #endregion

        #region mouse
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only moves with no button pressed and a new x are handled.
            if (e.Button == System.Windows.Forms.MouseButtons.None && e.X != _lastX)
            {
                // Turns the cursor x into a time with the same window formula used for painting.
                long time = _currentPixelLeftTime - (this.Width / 2) * _onePixelOfTime + e.X * _onePixelOfTime;
                UserCommentArgs ucArgs;
                int diff = getNearestComment(time, out ucArgs);
                // The distance is in pixels, and -1 means there are no comments. A comment within
                // 5 pixels counts as hovered.
                if (diff >= 0 && diff < 5)
                {
                    // Places the tooltip 4 pixels right of the cursor and 18 pixels above the
                    // control's top edge.
                    Point p = new Point(e.X + 4, -18);
                    String user = ucArgs.ActiveDirectoryUser;
                    // When the comment has no directory user name, the name is looked up from the
                    // installation's auth manager by CauseID.
                    if (string.IsNullOrEmpty(user))
                        user = CoreServiceHelper.GetIAuthMgrProxy(ucArgs.InstallationID).GetUserName(ucArgs.CauseID);
                    string s = string.Format("[{0} {1}] {2}: {3}", ucArgs.Time.ToShortDateString(), ucArgs.Time.ToLongTimeString(), user, ucArgs.Comment);
                    // The tooltip stays up for at most 15000 ms or until the cursor moves away
                    // from the comment.
                    _tooltip.Show(s, this, p, 15000);
                }
                else
                    _tooltip.Hide(this);
                _lastX = e.X;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _lastX = -1;
            _tooltip.Hide(this);
            base.OnMouseLeave(e);
        }

        /// <param name="ucArgs">The user comment closest to the parameter time, null if there are no comments</param>
        protected int getNearestComment(long time, out UserCommentArgs ucArgs)
        {
            // Scans every comment for the smallest absolute time difference. On a tie the earlier
            // comment is kept. The result is converted to whole pixels, truncated.
            ucArgs = null;
            if (_comments == null || _comments.Count == 0)
                return -1;
            
            long difference = Int64.MaxValue;
            long currentDifference;
            foreach (UserCommentArgs args in _comments)
            {
                currentDifference = Math.Abs(time - args.TimeAsLong);
                if (currentDifference < difference)
                {
                    difference = currentDifference;
                    ucArgs = args;
                }
            }
            return (int)(difference / _onePixelOfTime);
        }
        #endregion

        #region CODE FROM THE DESIGNER
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 470 x 26 and uses the class constant as the control name.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = _class;
            this.Size = new System.Drawing.Size(470, 26);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
