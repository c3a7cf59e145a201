using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Archive time bar: shows the recorded ranges of the panel's selected camera (normal ranges
    /// light, alarm ranges red, or a range's own Brush), the export span between ExportStart and
    /// ExportStop and a cursor at Time. A left click moves the cursor and hands the time to the
    /// panel (IArchivePanel2.SetTimeFromTimeCtrl). Times are ms since 1970 (TimeUtils).
    /// DisplayRange is the shown span in ms, centred on Time; 0 shows all recorded ranges.
    /// </summary>
    public class TimeControl : UserControl
    {
        /// <summary>The span shown when DisplayRange is 0 and there is no range: one hour.</summary>
        private const long DefaultSpan = 3600000;

        private IArchivePanel2 _archivePanel;
        private long _time;
        private long _displayRange;
        private long _exportStart = -1;
        private long _exportStop = -1;
        private IList<Range> _normalRanges = new List<Range>();
        private IList<Range> _alarmRanges = new List<Range>();

        public TimeControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public IArchivePanel2 ArchivePanel
        {
            get { return _archivePanel; }
            set { _archivePanel = value; }
        }

        public long Time
        {
            get { return _time; }
            set { _time = value; Invalidate(); }
        }

        public long DisplayRange
        {
            get { return _displayRange; }
            set { _displayRange = value; Invalidate(); }
        }

        public long ExportStart
        {
            get { return _exportStart; }
            set { _exportStart = value; Invalidate(); }
        }

        public long ExportStop
        {
            get { return _exportStop; }
            set { _exportStop = value; Invalidate(); }
        }

        /// <summary>The end of the latest recorded range, or -1 when none is known.</summary>
        public long LastTime
        {
            get
            {
                long last = -1;
                foreach (Range r in allRanges())
                    last = Math.Max(last, r.Stop);
                return last;
            }
        }

        public void Init()
        {
            UpdateContent();
        }

        /// <summary>Reads the selected camera's ranges from the panel again and repaints.</summary>
        public void UpdateContent()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateContent));
                return;
            }
            IArchiveCamera cam = _archivePanel != null ? _archivePanel.SelectedCamera : null;
            if (cam == null)
            {
                OldCamDeselected();
                return;
            }
            _normalRanges = _archivePanel.GetNormalRanges(cam.CameraID) ?? new List<Range>();
            _alarmRanges = _archivePanel.GetAlarmRanges(cam.CameraID) ?? new List<Range>();
            Invalidate();
        }

        /// <summary>The camera whose ranges are shown was deselected: the bar shows none.</summary>
        public void OldCamDeselected()
        {
            _normalRanges = new List<Range>();
            _alarmRanges = new List<Range>();
            Invalidate();
        }

        public void MyDispose()
        {
            _archivePanel = null;
            OldCamDeselected();
            Dispose();
        }

        private IEnumerable<Range> allRanges()
        {
            foreach (Range r in _normalRanges)
                yield return r;
            foreach (Range r in _alarmRanges)
                yield return r;
        }

        /// <summary>The first and last time the bar shows.</summary>
        private void span(out long from, out long to)
        {
            from = long.MaxValue;
            to = long.MinValue;
            if (_displayRange <= 0)
            {
                foreach (Range r in allRanges())
                {
                    from = Math.Min(from, r.Start);
                    to = Math.Max(to, r.Stop);
                }
            }
            if (from >= to)
            {
                long width = _displayRange > 0 ? _displayRange : DefaultSpan;
                from = _time - width / 2;
                to = from + width;
            }
        }

        private int timeToX(long t, long from, long to)
        {
            double x = (double)(t - from) * (ClientSize.Width - 1) / (to - from);
            return (int)Math.Max(-1, Math.Min(ClientSize.Width, x));
        }

        private long xToTime(int x, long from, long to)
        {
            return from + (long)((double)x * (to - from) / Math.Max(1, ClientSize.Width - 1));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            long from, to;
            span(out from, out to);
            Graphics g = e.Graphics;
            int h = ClientSize.Height;
            int barTop = h / 3, barHeight = Math.Max(1, h / 3);
            fillRanges(g, _normalRanges, Brushes.LightSteelBlue, from, to, barTop, barHeight);
            fillRanges(g, _alarmRanges, Brushes.IndianRed, from, to, barTop, barHeight);
            if (_exportStart >= 0 && _exportStop >= _exportStart)
            {
                int x1 = timeToX(_exportStart, from, to), x2 = timeToX(_exportStop, from, to);
                using (Pen p = new Pen(Color.DarkGreen, 2))
                    g.DrawRectangle(p, x1, barTop - 2, Math.Max(1, x2 - x1), barHeight + 4);
            }
            g.DrawRectangle(Pens.Gray, 0, barTop, ClientSize.Width - 1, barHeight);
            int xt = timeToX(_time, from, to);
            g.DrawLine(Pens.Black, xt, 0, xt, h);
            g.DrawString(TimeUtils.LongToDateTime(from).ToString("g"), Font, Brushes.Black, 0, 0);
            string end = TimeUtils.LongToDateTime(to).ToString("g");
            g.DrawString(end, Font, Brushes.Black, ClientSize.Width - g.MeasureString(end, Font).Width, 0);
        }

        private void fillRanges(Graphics g, IList<Range> ranges, Brush brush, long from, long to, int top, int height)
        {
            foreach (Range r in ranges)
            {
                if (r.Stop < from || r.Start > to)
                    continue;
                int x1 = timeToX(r.Start, from, to), x2 = timeToX(r.Stop, from, to);
                g.FillRectangle(r.Brush ?? brush, x1, top, Math.Max(1, x2 - x1), height);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            long from, to;
            span(out from, out to);
            long t = xToTime(e.X, from, to);
            Time = t;
            if (_archivePanel != null)
                _archivePanel.SetTimeFromTimeCtrl(t);
        }
    }
}
