/*
 * A WinForms panel that stacks one MediaSourceControl per archive proxy inside a vertical scroll
 * panel, under one horizontal scrollbar and date/time labels that span the combined media range of
 * all rows. UpdateMediaSources matches the row list to the incoming proxies, then refreshes
 * selection, time range, scrollbar and layout. Rows report back through TimeChanged, ZoomedChanged
 * and rangesUpdated. While Synchronized is on, the current time and visible duration of one row
 * are copied to the others. updateTimeData must refresh the earliest/latest fields before
 * updateScrollbar and the scroll/time mappings read them, which is why callers run them in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;
namespace SolneDor.IVS.Archive
{
	[ToolboxItem(false)]
	public class MediaSourceControlsPanel : UserControl
	{

		private const string _class = "MediaSourceControlsPanel";

		/// <summary>
		/// Prefix used in every log message; subclasses can override it to tag their own log lines.
		/// </summary>
		protected virtual string getName()
		{
			return _class;
		}

		/// <summary>
		/// Backing delegate for MediaSourcesUpdated; the Synchronized accessors lock on the
		/// instance while handlers are added or removed.
		/// </summary>
		private EventHandler _MediaSourcesUpdatedEventHandler;
		public event EventHandler MediaSourcesUpdated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_MediaSourcesUpdatedEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_MediaSourcesUpdatedEventHandler -= value;
			}
		}

		#region logging
		private static readonly log4net.ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		#endregion

		/// <summary>
		/// Time of the last user scroll; -1 makes the first throttle check in timeChanged pass.
		/// </summary>
		private long _lastScroll = -1;
		private List<MediaSourceControl> _mediaControls;
		private MediaSourceControl _selectedCtrl;
		private bool _synchronized;
		/// <summary>
		/// Both range bounds stay -1 until updateTimeData has a selected row to compute them from,
		/// and UpdateMediaSources resets them to -1.
		/// </summary>
		private long _earliestAbsolutTime = -1;
		private long _latestAbsolutTime = -1;
		private TimeChangedDelegate _timeChanged;
		private VScrollPanel _vscrollPanel;

		private IContainer components;
		private Panel panel1;
		private HScrollBar hScrollBar1;
		private Label lTimeLeft;
		private Label lTimeRight;
		private PictureBox pbTimeTop;
		private PictureBox pbTimeBottom;
		private Label lDateRight;
		private Label lDateLeft;

		#region c'tor
		/// <summary>
		/// InitializeComponent must run first, because panel1 and the picture boxes it creates are
		/// used below.
		/// </summary>
		public MediaSourceControlsPanel()
		{
			InitializeComponent();
			_log.Debug(Handle);

			_timeChanged = new TimeChangedDelegate(timeChanged);
			_mediaControls = new List<MediaSourceControl>();

			_vscrollPanel = new VScrollPanel();
			_vscrollPanel.Dock = DockStyle.Fill;
			panel1.Controls.Add(_vscrollPanel);

			// Draws a small downward triangle on the control's background colour for the top time
			// marker; the bottom marker gets the same bitmap flipped vertically.
			Bitmap bmp = new Bitmap(pbTimeTop.Width, pbTimeTop.Height);
			Graphics g = Graphics.FromImage(bmp);
			using (Brush backGround = new SolidBrush(BackColor))
				g.FillRectangle(backGround, 0, 0, pbTimeTop.Width, pbTimeTop.Height);
			g.FillPolygon(Brushes.Black, new Point[] { new Point(2, 0), new Point(14, 0), new Point(8, 6) });          
			pbTimeTop.BackgroundImage = bmp;
			pbTimeTop.BackgroundImageLayout = ImageLayout.Center;

			pbTimeBottom.BackgroundImage = ImageProcessing.FlipY(pbTimeTop.BackgroundImage);
			pbTimeBottom.BackgroundImageLayout = pbTimeTop.BackgroundImageLayout;

			updateScrollbar();
			// Running an update with an empty list puts the panel in its empty state: dark gray
			// background and hidden scrollbar.
			UpdateMediaSources(new List<IArchiveProxyEx>());
		} 
		#endregion

		internal bool UseColoredAlarmRecordings { get; set; }

		public long EarliestAbsolutTime
		{
			get { return _earliestAbsolutTime; }
		}

		public long LatestAbsolutTime
		{
			get { return _latestAbsolutTime; }
		}

		public bool Synchronized
		{
			get
			{
				return _synchronized;
			}
			set
			{
				setSynchronized(value);
			}
		}

		/// <summary>
		/// Calls from other threads are re-run on the UI thread. Turning sync off only clears the
		/// flag; turning it on copies the visible duration of the selected row, or of the first row
		/// if none is selected, to every other row.
		/// </summary>
		private void setSynchronized(bool sync)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<bool>(setSynchronized), sync);
				return;
			}
			_synchronized = sync;
			if (_mediaControls == null || _mediaControls.Count == 0)
				return;
			if (_synchronized)
			{
				try
				{
					MediaSourceControl serialControl = _selectedCtrl == null ? _mediaControls[0] : _selectedCtrl;
					foreach (MediaSourceControl msc in _mediaControls)
						if ((object)msc != serialControl)
							msc.VisibleDuration = serialControl.VisibleDuration;
				}
				catch (Exception ex)
				{
					_log.Warn(string.Format("[{0}.{1}] {2} @ {3}", getName(), "setSynchronized", ex.Message, ex.Source));
				}
			}
		}

		private int compareGridObjects(IArchiveGridObjectEx x, IArchiveGridObjectEx y)
		{
			return x.Position.CompareTo(y.Position);
		}

		/// <summary>
		/// Handler wired to every row's TimeChanged event; only the selected row's changes refresh
		/// the range labels and scrollbar.
		/// </summary>
		private void timeChanged(IArchiveGridObjectEx gridObject, long time)
		{
			string _ = "[" + getName() + ".timeChanged]";
			if (_log.IsDebugEnabled)
			{
				_log.DebugFormat("{0} from {1}, {2} / {3}", _,
					gridObject, time, TimeUtils.LongToDateTime(time));
			}
			if (gridObject.Selected)
			{
				updateTimeData();
				// The scrollbar is repositioned only if more than 100 NowAsLong units have passed
				// since hScrollBar1_Scroll stamped _lastScroll, so the thumb is not moved back
				// while the user is still dragging it.
				if (TimeUtils.NowAsLong - _lastScroll > 100)
					updateScrollbar();
			}
		}

		internal void rangesUpdated(IArchiveMediaInfoEx proxy)
		{
			string _ = "[" + getName() + ".rangesUpdated]";
			if (_log.IsInfoEnabled)
				_log.InfoFormat("{0}", _);
			updateTimeData();
			updateScrollbar();
		}

		/// <summary>
		/// Returns the first selected row's time, otherwise the first row's time, and -1 when there
		/// are no rows.
		/// </summary>
		public long SelectedTime
		{
			get
			{
				foreach (MediaSourceControl msc in _mediaControls)
					if (msc.Selected)
						return msc.CurrentTime;
				return _mediaControls.Count > 0 ? _mediaControls[0].CurrentTime : -1;
			}
		}
		public void SetExportRange(Range r)
		{
			_mediaControls[0].SetExportRange(r);
		}

		/// <summary>
		/// Rows are reused by index. Extra rows are removed from the end, unhooked and disposed;
		/// missing rows are appended. Then each row is re-initialised with the proxy at the same
		/// index and takes that proxy's selection state.
		/// </summary>
		public void UpdateMediaSources(IList<IArchiveProxyEx> archiveObjects)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<IList<IArchiveProxyEx>>(UpdateMediaSources), archiveObjects);
				return;
			}
			string _ = "[" + getName() + ".UpdateMediaSources]";
			if (_log.IsDebugEnabled)
			{
				_log.DebugFormat("{0} {1} IArchiveProxyEx objects in list",
					_, archiveObjects.Count);
				foreach (IArchiveProxyEx ar in archiveObjects)
					_log.DebugFormat("{0}     {1}", _, ar);
			}
			panel1.BackColor = (archiveObjects.Count == 0) ? Color.DarkGray : Color.Black;
			_vscrollPanel.BackColor = panel1.BackColor;
			try
			{
				_earliestAbsolutTime = -1;
				_latestAbsolutTime = -1;

				// Unhooking _timeChanged before disposing keeps the removed row from calling back
				// into this panel.
				while (_mediaControls.Count > archiveObjects.Count)
				{
					MediaSourceControl control = _mediaControls[_mediaControls.Count - 1];
					control.TimeChanged -= _timeChanged;
					_mediaControls.Remove(control);
					_vscrollPanel.RemoveControl(control);
					control.Dispose();
				}

				int bottom = _mediaControls.Count == 0 ? 0 : _mediaControls[_mediaControls.Count - 1].Bottom;
				while (_mediaControls.Count < archiveObjects.Count)
				{
					MediaSourceControl control = null;
					try
					{
						control = new MediaSourceControl(this);
						control.TimeChanged += _timeChanged;
						control.UseColoredAlarmRecordings = UseColoredAlarmRecordings;
					}
					catch (Exception ex)
					{
						_log.Warn(_, ex);
					}
					_vscrollPanel.AddControl(control);
					_mediaControls.Add(control);
					bottom += control.Height;
				}
				for (int i = 0; i < _mediaControls.Count; i++)
				{
					MediaSourceControl ctrl = _mediaControls[i];
					IArchiveProxyEx archiveObj = archiveObjects[i];
					ctrl.Init(archiveObj);
					ctrl.Selected = ((IArchiveGridObjectEx)archiveObj).Selected;
				}
				// Selection must be resolved before time data and scrollbar refresh, because both
				// return early or hide when there is no selected row.
				SelectedChanged();
				updateTimeData();
				updateScrollbar();
				MediaSourceControlsPanel_SizeChanged(this, EventArgs.Empty);
				if (_MediaSourcesUpdatedEventHandler != null)
					_MediaSourcesUpdatedEventHandler(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				_log.Error(_, ex);
			}
		}

		internal void startUpdateAllRanges()
		{
			foreach (MediaSourceControl ctrl in _mediaControls)
				ctrl.StartUpdateRanges();
		}

		/// <summary>
		/// Called by a row when its time moves; with sync on, every other row is set to the same
		/// current time.
		/// </summary>
		internal void TimeChanged(MediaSourceControl msCtrl)
		{
			string _ = "[" + getName() + ".TimeChanged]";
			_log.DebugFormat("{0} from {1}", _, msCtrl);
			if (_synchronized)
				foreach (MediaSourceControl msc in _mediaControls)
					if ((object)msCtrl != msc)
						msc.CurrentTime = msCtrl.CurrentTime;
		}
		/// <summary>
		/// With sync on, every other row gets the caller's visible duration before the scrollbar is
		/// resized.
		/// </summary>
		internal void ZoomedChanged(MediaSourceControl msCtrl)
		{
			string _ = "[" + getName() + ".ZoomedChanged]";
			_log.DebugFormat("{0} ZoomChanged from {1}", _, msCtrl);

			if (_synchronized)
				foreach (MediaSourceControl msc in _mediaControls)
					if ((object)msCtrl != msc)
						msc.VisibleDuration = msCtrl.VisibleDuration;
			updateTimeData();
			updateScrollbar();
		}

		/// <summary>
		/// Zooms the selected row or, with sync on and nothing selected, the first row. When
		/// neither applies, nothing is zoomed.
		/// </summary>
		public void ZoomIn()
		{
			MediaSourceControl msc = _selectedCtrl;
			if (msc == null && _synchronized && _mediaControls.Count > 0)
				msc = _mediaControls[0];
			if (msc == null)
				return;
			msc.ZoomIn();
			updateTimeData();
			updateScrollbar();
		}

		public void ZoomOut()
		{
			MediaSourceControl msc = _selectedCtrl;
			if (msc == null && _synchronized && _mediaControls.Count > 0)
				msc = _mediaControls[0];
			if (msc == null)
				return;
			msc.ZoomOut();
			updateTimeData();
			updateScrollbar();
		}

		/// <summary>
		/// Reads selection from each row's proxy. If several rows are selected, the last one
		/// becomes _selectedCtrl, and each selected row is scrolled into view.
		/// </summary>
		public void SelectedChanged()
		{
			string _ = "[" + getName() + ".SelectedChanged]";
			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0}", _);

			_selectedCtrl = null;
			foreach (MediaSourceControl msc in _mediaControls)
			{
				msc.Selected = ((IArchiveGridObjectEx)msc.IArchiveProxyEx).Selected;
				if (msc.Selected)
				{
					_selectedCtrl = msc;
					_vscrollPanel.ScrollIntoView(msc);
				}
			}
			updateTimeData();
			updateScrollbar();
		}

		/// <summary>
		/// The range covers all rows, not just the selected one. For example, rows spanning
		/// 1000–1800 and 1200–2000 give 1000–2000. Without a selected row the previous values are
		/// left unchanged.
		/// </summary>
		private void updateTimeData()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(updateTimeData));
				return;
			}
			string _ = "[" + getName() + ".updateTimeData]";
			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0}", _);
			if (_selectedCtrl == null)
				return;

			_earliestAbsolutTime = long.MaxValue;
			_latestAbsolutTime = long.MinValue;
			foreach (MediaSourceControl msc in _mediaControls)
			{
				_earliestAbsolutTime = Math.Min(_earliestAbsolutTime, msc.EarliestMediaTime);
				_latestAbsolutTime = Math.Max(_latestAbsolutTime, msc.LatestMediaTime);
			}

			DateTime d = TimeUtils.LongToDateTime(_earliestAbsolutTime);
			lDateLeft.Text = d.ToShortDateString();
			lTimeLeft.Text = d.ToLongTimeString();

			d = TimeUtils.LongToDateTime(_latestAbsolutTime);
			lDateRight.Text = d.ToShortDateString();
			lTimeRight.Text = d.ToLongTimeString();
		}

		/// <summary>
		/// Hidden when there are no rows, or when sync is off and nothing is selected. With sync on
		/// and no selection, the first row is stored as _selectedCtrl, which ZoomIn and scrolling
		/// then use.
		/// </summary>
		private void updateScrollbar()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(updateScrollbar));
				return;
			}
			string _ = "[" + getName() + ".updateScrollbar]";
			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0}", _);

			if (_mediaControls.Count == 0)
			{
				setScrollbarVisible(false);
				return;
			}
			if (!Synchronized && _selectedCtrl == null)
			{
				setScrollbarVisible(false);
				return;
			}
			setScrollbarVisible(true);
			if (_selectedCtrl == null)
				_selectedCtrl = _mediaControls[0];

			// Despite its name, 'earliest' holds the length of the whole range. A zero length
			// hides the bar and also avoids dividing by zero below.
			long earliest = _latestAbsolutTime - _earliestAbsolutTime;
			long visible = _selectedCtrl.VisibleDuration;

			if (earliest == 0)
			{
				setScrollbarVisible(false);
				return;
			}

			hScrollBar1.Minimum = 0;
			// One scroll unit per pixel of width. The thumb size is the visible share of the
			// range: width 400, visible 250 of a 1000 span gives 100; a share under 5 units is
			// raised to 5.
			hScrollBar1.Maximum = hScrollBar1.ClientRectangle.Width;
			hScrollBar1.LargeChange = Math.Max(5, (int)((hScrollBar1.Maximum * visible) / earliest));

			int value = TimeToScrollPosition(_selectedCtrl.CurrentTime);
			if (value < hScrollBar1.Minimum || value > hScrollBar1.Maximum)
			{
				_log.WarnFormat("{0} Bad Scrollbar Value : {1} [ {2}, {3} ]",
					_, value, hScrollBar1.Minimum, hScrollBar1.Maximum);

				return;
			}
			hScrollBar1.Value = value;
		}

		private void setScrollbarVisible(bool visible)
		{
			string _ = "[" + getName() + ".setScrollbarVisible]";
			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0} {1}", _, visible);

			hScrollBar1.Visible = visible;
			lDateLeft.Visible = hScrollBar1.Visible;
			lTimeLeft.Visible = hScrollBar1.Visible;
			lDateRight.Visible = hScrollBar1.Visible;
			lTimeRight.Visible = hScrollBar1.Visible;
		}

		/// <summary>
		/// Maps a thumb position linearly onto the combined time range. With Maximum 400 and
		/// LargeChange 100, position 60 gives 1000 + round(60/301 × 1000) = 1199 for range
		/// 1000–2000. This does not exactly invert TimeToScrollPosition.
		/// </summary>
		private long ScrollPositionToTime(int pos)
		{
			string _ = "[" + getName() + ".ScrollPositionToTime]";
			int rangeMax = hScrollBar1.Maximum - hScrollBar1.LargeChange + 1;
			int rangeMin = hScrollBar1.Minimum;
			int range = rangeMax - rangeMin;
			float scrPos = (pos - rangeMin) / (float)range;
			long value = _earliestAbsolutTime + (long)Math.Round(scrPos * (_latestAbsolutTime - _earliestAbsolutTime));

			return value;
		}

		/// <summary>
		/// Inverse mapping: for range 1000–2000, time 1200 gives val 0.2 and position round(0.2 ×
		/// 301) = 60 when Maximum is 400 and LargeChange is 100.
		/// </summary>
		private int TimeToScrollPosition(long time)
		{
			string _ = "[" + getName() + ".TimeToScrollPosition]";
			// Range max depends on largeChange's value
			int rangeMax = hScrollBar1.Maximum - hScrollBar1.LargeChange + 1;
			int rangeMin = hScrollBar1.Minimum;
			int range = rangeMax - rangeMin;
			float val = ((float)(time - _earliestAbsolutTime)) / ((float)(_latestAbsolutTime - _earliestAbsolutTime));
			int pos = (int)Math.Round(rangeMin + val * range);
			// ensure in the bounds of the control
			if (pos < rangeMin)
				pos = rangeMin;
			if (pos > rangeMax)
				pos = rangeMax;
			return pos;
		}

		public int TimeMarkerPosition
		{
			get { return MediaSourceControl.GetTimeMarkerPosition(panel1.Width); }
		}

		/// <summary>
		/// Aligns the scrollbar with the rows' recordings area, places the time labels 72 pixels to
		/// its left and at its right edge, and centres both time markers on TimeMarkerPosition.
		/// </summary>
		private void MediaSourceControlsPanel_SizeChanged(object sender, EventArgs e)
		{
			foreach (MediaSourceControl msc in _mediaControls)
				msc.ScrollbarVisible = _vscrollPanel.ScrollbarVisible;

			hScrollBar1.Left = panel1.Left + MediaSourceControl.GetRecordingsPanelLeft(panel1.Width);
			hScrollBar1.Width = MediaSourceControl.GetRecordingsPanelRight(panel1.Width) - hScrollBar1.Left;
			lTimeLeft.Location = new Point(hScrollBar1.Left - 72, lTimeLeft.Top);
			lDateLeft.Location = new Point(lTimeLeft.Left, lDateLeft.Top);
			lTimeRight.Location = new Point(hScrollBar1.Right, lTimeRight.Top);
			lDateRight.Location = new Point(lTimeRight.Left, lDateRight.Top);

			if (_mediaControls.Count < 0)
			{
				pbTimeTop.Visible = false;
				pbTimeBottom.Visible = false;
			}
			else
			{
				int x = TimeMarkerPosition;
				pbTimeTop.Location = new Point(x - pbTimeTop.Width / 2, 0);

				pbTimeBottom.Location = new Point(pbTimeTop.Left, panel1.Bottom);

				pbTimeTop.Visible = true;
				pbTimeBottom.Visible = true;
			}
			if (_log.IsDebugEnabled)
			{
				string _ = "[" + getName() + ".MediaSourceControlsPanel_SizeChanged]";
				_log.DebugFormat("{0} Bounds of pbTimeTop: {1}",
					_, pbTimeTop.Bounds);
				_log.DebugFormat("{0} Bounds of pbTimeBottom: {1}",
					_, pbTimeBottom.Bounds);
			}
			updateTimeData();
			updateScrollbar();
		}

		/// <summary>
		/// Converts the thumb position to a time. It moves the selected row's proxy to the nearest
		/// media at that time and stamps _lastScroll. With sync on, every unselected row is set to
		/// that time as well.
		/// </summary>
		private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			string _ = "[" + getName() + ".hScrollBar1_Scroll]";

			long value = ScrollPositionToTime(hScrollBar1.Value);
			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0} Scrollbar time {1}, control time {2}", _,
					value, _selectedCtrl == null ? -1 : _selectedCtrl.CurrentTime);

			if (_selectedCtrl != null)
			{
				_lastScroll = TimeUtils.NowAsLong;
				((IArchiveGridObjectEx)_selectedCtrl.IArchiveProxyEx).Goto(GotoMode.Nearest, value);
				_selectedCtrl.CurrentTime = value;
			}

			if (_synchronized)
			{
				foreach (MediaSourceControl msc in _mediaControls)
					if (!msc.Selected)
						msc.CurrentTime = value;
			}
		}

		public List<MediaSourceControl> MediaControls
		{
			get { return _mediaControls; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaSourceControlsPanel));
			panel1 = new Panel();
			hScrollBar1 = new HScrollBar();
			lTimeLeft = new Label();
			lTimeRight = new Label();
			pbTimeTop = new PictureBox();
			pbTimeBottom = new PictureBox();
			lDateRight = new Label();
			lDateLeft = new Label();
			((ISupportInitialize)pbTimeTop).BeginInit();
			((ISupportInitialize)pbTimeBottom).BeginInit();
			SuspendLayout();
			resources.ApplyResources(panel1, "panel1");
			panel1.BackColor = Color.Black;
			panel1.Name = "panel1";
			resources.ApplyResources(hScrollBar1, "hScrollBar1");
			hScrollBar1.Name = "hScrollBar1";
			hScrollBar1.Scroll += new ScrollEventHandler(hScrollBar1_Scroll);
			resources.ApplyResources(lTimeLeft, "lTimeLeft");
			lTimeLeft.Name = "lTimeLeft";
			resources.ApplyResources(lTimeRight, "lTimeRight");
			lTimeRight.Name = "lTimeRight";
			resources.ApplyResources(pbTimeTop, "pbTimeTop");
			pbTimeTop.Name = "pbTimeTop";
			pbTimeTop.TabStop = false;
			resources.ApplyResources(pbTimeBottom, "pbTimeBottom");
			pbTimeBottom.Name = "pbTimeBottom";
			pbTimeBottom.TabStop = false;
			resources.ApplyResources(lDateRight, "lDateRight");
			lDateRight.Name = "lDateRight";
			resources.ApplyResources(lDateLeft, "lDateLeft");
			lDateLeft.Name = "lDateLeft";
			AutoScaleMode = AutoScaleMode.Inherit;
			Controls.Add(lDateLeft);
			Controls.Add(lDateRight);
			Controls.Add(hScrollBar1);
			Controls.Add(pbTimeBottom);
			Controls.Add(pbTimeTop);
			Controls.Add(lTimeRight);
			Controls.Add(lTimeLeft);
			Controls.Add(panel1);
			Name = "MediaSourceControlsPanel";
			resources.ApplyResources(this, "$this");
			SizeChanged += new EventHandler(MediaSourceControlsPanel_SizeChanged);
			((ISupportInitialize)pbTimeTop).EndInit();
			((ISupportInitialize)pbTimeBottom).EndInit();
			ResumeLayout(false);
		}
	}
}
