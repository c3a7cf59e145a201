/*
 * A Windows Forms control that shows the timeline of one archive media source. It displays
 * recorded normal and alarm ranges in a recordings panel with the current time at the centre, plus
 * labels for the source name and the visible span, an audio icon and a context menu. Init binds
 * the control to an archive proxy and subscribes to that proxy's time and range events. Those
 * events, mouse drags, the wheel, joystick buttons and menu commands all pass through setTime and
 * updateRanges. These push the time into the recordings panel, raise TimeChanged and refresh the
 * labels. Most members read the proxy, so Init has to run before them, and Dispose removes the
 * subscriptions again.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

using log4net;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Audios;

namespace SolneDor.IVS.Archive
{
	/// <summary>
	/// Display for the media of a media source that can be displayed within the MediaSourceControlsPanel.
	/// </summary>
	[ToolboxItem(false)]
	public class MediaSourceControl : UserControl
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "MediaSourceControl";

		/// <summary>
		/// Tags for the alarm filter menu. ID_SHOW_ALL means no alarm restriction at all, while
		/// ID_SHOW_ALARMS is passed to AlarmRecordingsRestriction like any other scenario ID.
		/// </summary>
		private const long ID_SHOW_ALL = -2;
		private const long ID_SHOW_ALARMS = -1;

		#region members
		private IArchiveProxyEx _archiveObject;
		/// <summary>
		/// Holds the ID of the bound proxy. Init compares against it only when a proxy is already
		/// bound, so -1 never matches on the first call.
		/// </summary>
		private long _archiveObjectID = -1;
		private AudioController _audioController;
		private Form _audioControllerForm;
		/// <summary>
		/// Both values are recalculated by updateRanges from the first and last cumulated range, or
		/// fall back to the last hour when there are none.
		/// </summary>
		private long _earliestMediaTime;
		private long _latestMediaTime;
		/// <summary>
		/// Kept in fields so that Init and Dispose remove exactly the delegate instances they
		/// added.
		/// </summary>
		private TimeChangedDelegate _timeChanged;
		private Action<IArchiveMediaInfoEx> _rangesUpdatedFromArchiveProxy;

		private MediaSourceControlsPanel _ctrlPanel;
		/// <summary>
		/// Drag state: Point.Empty means no previous mouse sample yet, and -1 means no Goto has
		/// been sent yet in the current drag.
		/// </summary>
		private Point _oldMousePosition = Point.Empty;
		private long _lastMouseMove = -1;

		#endregion

		#region Designer members
		private IContainer components;
		private RecordingsPanel recordingsPanel1;
		private Label lMediaSourceName;
		private Label lCurrentTime;
		private Label lLeftTime;
		private Label lLeftDate;
		private Label lRightDate;
		private Label lRightTime;
		private PictureBox pictureBox1;
		private ImageList imageList1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem miZoomIn;
		private ToolStripMenuItem miZoomOut;
		private ToolStripMenuItem miJumpToTime;
		private ToolStripMenuItem miUpdate;
		private ToolStripMenuItem miAlarmFilter;
		#endregion

		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="ctrlPanel"></param>
		public MediaSourceControl(MediaSourceControlsPanel ctrlPanel)
		{

			string methodName = "[" + getName() + ".ctor]";

			InitializeComponent();

			// Reading Handle creates the window handle if it does not exist yet; InvokeRequired
			// and Invoke on this control depend on it.
			_log.Debug(Handle);

			_ctrlPanel = ctrlPanel;

			setToolStripText();

			createAudioControllerForm();

			// One day in milliseconds (24 × 60 × 60 × 1000 = 86,400,000). It replaces the designer
			// value of 0.
			recordingsPanel1.VisibleDuration = 24L * 60 * 60 * 1000;

			recordingsPanel1.MouseMove += new MouseEventHandler(RecordingsPanel_MouseMove);
			recordingsPanel1.MouseDown += new MouseEventHandler(RecordingsPanel_MouseDown);
			recordingsPanel1.MouseUp += new MouseEventHandler(RecordingsPanel_MouseUp);
			recordingsPanel1.MouseWheel += new MouseEventHandler(RecordingsPanel_MouseWheel);

			// The same handler is attached to the control and to each child present now, so a
			// click anywhere selects the proxy. Children added later do not get these handlers,
			// the shared menu or the double-click jump.
			MouseEventHandler mouseDown = new MouseEventHandler(Controls_MouseDown);
			MouseDown += mouseDown;
			ContextMenuStrip = contextMenuStrip1;

			foreach (Control ctrl in Controls)
			{
				ctrl.MouseDown += mouseDown;
				ctrl.ContextMenuStrip = contextMenuStrip1;
				ctrl.DoubleClick += jumpToTime_Click;
			}

			_timeChanged = timeChanged;
			_rangesUpdatedFromArchiveProxy = updateFromArchiveProxy;

            // The joystick manager keeps this handler until Dispose removes it.
            JoystickManagerFactory.GetInstance().ButtonAction += onJoystickButton;
			
		}

		#region Public Properties

		internal bool UseColoredAlarmRecordings
		{
			get { return recordingsPanel1.UseColoredAlarmRecordings; }
			set { recordingsPanel1.UseColoredAlarmRecordings = value; }
		}

		private void setToolStripText()
		{
			miJumpToTime.Text = Constants.GetString("TimeControl.PopupTime");
			miZoomIn.Text = Constants.GetString("TimeControl.PopupZoomIn");
			miZoomOut.Text = Constants.GetString("TimeControl.PopupZoomOut");
			miUpdate.Text = Constants.GetString("TimeControl.PopupUpdate");
			miAlarmFilter.Text = Constants.GetString("TimeControl.PopupFilter");
		}


		/// <summary>
		/// Initialize this instance with an IArchiveProxyEx object.
		/// </summary>
		/// <param name="archiveObject"></param>
		public void Init(IArchiveProxyEx archiveObject)
		{
			string methodName = "[" + this.getName() + ".Init]";

			if (_log.IsDebugEnabled)
				_log.DebugFormat("{0} {1}", methodName, archiveObject);

			// On a re-bind, the old proxy's comments and event subscriptions are cleared before
			// the new proxy is attached.
			if (_archiveObject != null)
			{
				if (_log.IsDebugEnabled)
					_log.DebugFormat(methodName + " Old ID: " + _archiveObject.ID +
									 ", New ID: " + archiveObject.ID);

				// Identity is decided by ID, not by reference: a different proxy object with the
				// same ID is ignored and stays unsubscribed.
				if (_archiveObjectID == archiveObject.ID)
				{
					if (_log.IsDebugEnabled)
						_log.DebugFormat("{0} Same IArchiveProxyEx as before ({1} == {2})", methodName, archiveObject.ID, _archiveObject.ID);

					return;
				}

				recordingsPanel1.SetComments(null);
				// Unsubscribe from old archiveObject
				_archiveObject.TimeChanged -= _timeChanged;
                _archiveObject.RangesUpdated -= _rangesUpdatedFromArchiveProxy;
			}

			_archiveObject = archiveObject;
			// Subscribe to new archiveObject
			_archiveObject.TimeChanged += _timeChanged;
			_archiveObject.RangesUpdated += _rangesUpdatedFromArchiveProxy;

			_archiveObjectID = archiveObject.ID;

			// miAlarmFilter is the last item created by the designer, so this loop strips only the
			// separator and items appended for the previous proxy.
			while (contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1] != miAlarmFilter)
				contextMenuStrip1.Items.RemoveAt(contextMenuStrip1.Items.Count - 1);

			ToolStripItem[] lToolItems = _archiveObject.ContextMenuItems;

			// A separator is added only when the proxy supplies at least one item of its own.
			if (lToolItems != null && lToolItems.Length > 0)
			{
				contextMenuStrip1.Items.Add(new ToolStripSeparator());

                contextMenuStrip1.Items.AddRange(lToolItems); 
			}

			// Configure Audio support.
			switch (_archiveObject.AudioMode)
			{
				case AudioMode.Pure:
					pictureBox1.BackgroundImage = imageList1.Images[2];
					_audioController.Init(_archiveObject.EntityID);
					break;
				case AudioMode.Mixed:
					pictureBox1.BackgroundImage = imageList1.Images[1];
					_audioController.Init(_archiveObject.EntityID);
					break;
				default:
					pictureBox1.BackgroundImage = imageList1.Images[0];
					break;
			}

			recordingsPanel1.AudioMode = _archiveObject.AudioMode;
			// Get media source name.
			IEntity lMediaSourceEntity = CoreServiceHelper.GetIEntityMgrProxy(_archiveObject.InstallationID).GetLocalEntity(TreeType.Admin, _archiveObject.EntityID);
			// If the entity is not found, the label keeps whatever text it had before.
			if (lMediaSourceEntity != null)
			{
				lMediaSourceName.Text = lMediaSourceEntity.Name;
			}

			// Colours read Selected from the new proxy. The final setTime omits the bounds checks,
			// so the proxy's own time is shown even outside the panel's valid range.
			updateColors();
			updateRanges();
			setTime(_archiveObject.Time, true);
		}

		private void updateColors()
		{
			Color selectedBackColor = Color.Black;
			Color selectedForeColor = Color.FromArgb(48, 48, 48);
			Color notSelectedBackColor = Color.LightGray;
			Color notSelectedForeColor = Color.White;

			// Net effect: a selected control gets a dark grey background with white text, and an
			// unselected one gets a black background with light grey text.
			Color backColor = (Selected ? selectedForeColor : selectedBackColor);
			Color foreColor = (Selected ? notSelectedForeColor : notSelectedBackColor);

			BackColor = backColor;
			ForeColor = foreColor;

			// Only Label children take the text colour; the recordings panel and picture box keep
			// their own.
			foreach (Control control in Controls)
			{
				if (control is Label)
				{
					control.ForeColor = foreColor;
				}
			}
		}

		private void createAudioControllerForm()
		{
			string methodName = "[" + getName() + ".createAudioControllerForm]";
			
			// The audio controller lives in its own borderless, topmost form that stays out of the
			// taskbar, so it can float over other windows. The form stays hidden until the audio
			// icon is clicked.
			_audioController = new AudioController();
			_audioController.Visible = true;
			_audioController.Location = new Point(1, 1);
			_audioController.VisibleChanged += audioController_VisibleChanged;

			_audioControllerForm = new Form();
			_audioControllerForm.StartPosition = FormStartPosition.Manual;
			_audioControllerForm.FormBorderStyle = FormBorderStyle.None;
			_audioControllerForm.TopMost = true;
			_audioControllerForm.ShowInTaskbar = false;
			_audioControllerForm.Visible = false;
			_audioControllerForm.AutoSize = false;
			_audioControllerForm.AutoScaleMode = AutoScaleMode.None;
			_audioControllerForm.BackColor = Color.White;
			_audioControllerForm.Controls.Add(_audioController);
            _audioControllerForm.Size = new System.Drawing.Size(_audioController.Width, _audioController.Height);

			if (_log.IsDebugEnabled)
			{
				_log.DebugFormat("{0} _audioControllerForm {1}", methodName, _audioControllerForm.Size);
			}
		}

		private void showAudioControllerForm(object sender, MouseEventArgs e)
		{
			string methodName = "[" + getName() + ".showAudioControllerForm]";

			// The popup's top-left corner goes to the screen position of the audio icon's centre.
			_audioControllerForm.Location = this.PointToScreen(new Point(pictureBox1.Left + pictureBox1.Width / 2, pictureBox1.Top + pictureBox1.Height / 2));
			_audioController.ShowSlider();
			_audioControllerForm.Show();
            // The form is sized again after Show so that it matches the controller's current
            // dimensions.
            _audioControllerForm.Size = new Size(_audioController.Width, _audioController.Height);
            _log.WarnFormat("{0} _audioControllerForm {1}", methodName, _audioControllerForm.Size);
           
		}

		private void hideAudioControllerForm(object sender, EventArgs e)
		{
			_audioControllerForm.Hide();
		}


		#endregion

		#region Logic

		/// <summary>
		/// Handles the proxy's RangesUpdated event, which may arrive on another thread. Invoke
		/// blocks that thread until the UI thread has run the update.
		/// </summary>
		private void updateFromArchiveProxy(IArchiveMediaInfoEx proxy)
		{
			string methodName = "[" + getName() + ".updateFromMediaSourceProxy]";
			if (_log.IsInfoEnabled)
				_log.InfoFormat("{0}", methodName);

			if (InvokeRequired)
			{
				Invoke(new Action<IArchiveMediaInfoEx>(updateFromArchiveProxy), proxy);
				return;
			}

			// The ranges are reloaded first so that the panel notification and the time reset see
			// the new extents. The time is then taken from the proxy without clamping.
			updateRanges();
			_ctrlPanel.rangesUpdated(proxy);
			setTime(_archiveObject.Time, true);
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Delegate that is called when the timemarker is moved.
		/// </summary>
		public event TimeChangedDelegate TimeChanged;

		#endregion

		#region Public Properties
		/// <summary>
		/// Get the current IArchiveProxyEx object.
		/// </summary>
		public IArchiveProxyEx IArchiveProxyEx
		{
			get { return _archiveObject; }
		}
		public void SetExportRange(Range r)
		{
			recordingsPanel1.SetExportRange(r);
		}
		public void AddExportRange(Range r)
		{
			recordingsPanel1.AddExportRange(r);
		}
		public void ClearExportRanges()
		{
			recordingsPanel1.ClearExportRanges();
		}

		/// <summary>
		/// Runs synchronously on the UI thread. When the proxy has restrictions, all three range
		/// lists are queried with them, so the bar and the media extents reflect the active filter.
		/// </summary>
		private void updateRanges()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(updateRanges));
				return;
			}

			string methodName = "[" + getName() + ".UpdateRanges]";

			List<Range> lCumulatedRanges;
			List<Range> lAlarmRanges;
			List<Range> lNormalRanges;

			if (_archiveObject.HasRestrictions)
			{
				lCumulatedRanges = _archiveObject.GetCumulatedRanges(_archiveObject.Restrictions);
				lAlarmRanges = _archiveObject.GetAlarmRanges(_archiveObject.Restrictions);
				lNormalRanges = _archiveObject.GetNormalRanges(_archiveObject.Restrictions);
			}
			else
			{
				lCumulatedRanges = _archiveObject.GetCumulatedRanges();
				lAlarmRanges = _archiveObject.GetAlarmRanges();
				lNormalRanges = _archiveObject.GetNormalRanges();
			}

			// The first range's Start and the last range's Stop are taken as the extents, which
			// relies on the list being ordered by time.
			if (lCumulatedRanges != null && lCumulatedRanges.Count > 0)
			{
				_earliestMediaTime = lCumulatedRanges[0].Start;
				_latestMediaTime = lCumulatedRanges[lCumulatedRanges.Count - 1].Stop;
			}
			else
			{
				// With no ranges, the extents become the hour before now (3600 × 1000 = 3,600,000
				// ms).
				_latestMediaTime = TimeUtils.NowAsLong;
				_earliestMediaTime = TimeUtils.NowAsLong - 3600 * 1000;
			}
			
			recordingsPanel1.SetRanges(lNormalRanges, lAlarmRanges);
			// Setting the time again applies the valid-time bounds to the current time.
			setTime(CurrentTime);
		}

		/// <summary>
		/// Indicates whether this MediaSourceControl is synchronized with the others of this MediaSourceControlsPanel.
		/// </summary>
		public bool Synchronized
		{
			get { return _ctrlPanel.Synchronized; }
		}

		/// <summary>
		/// Indicates wheter this MediaSourceControl is selected.
		/// </summary>
		public bool Selected
		{
			// Selection state is stored on the proxy, not in this control. The setter then syncs
			// the panel, labels and colours inside one layout suspension.
			get { return _archiveObject.Selected; }
			set
			{
				_archiveObject.Selected = value;
				SuspendLayout();
				recordingsPanel1.Selected = value;
				updateText();
				updateColors();
				ResumeLayout();
				Invalidate();
			}
		}

		public void SetSelectedGridObject(IArchiveGridObjectEx selected)
		{
			// Selects this control when the given object equals its proxy and deselects it
			// otherwise, so calling this on each control of a panel leaves at most one selected
			// per matching proxy.
			Selected = _archiveObject.Equals(selected);
		}

		/// <summary>
		/// The visible time range in which the media source ranges are displayed. The time marker is always placed in the middle of the time range.
		/// </summary>
		public long VisibleDuration
		{
			get { return recordingsPanel1.VisibleDuration; }
			set
			{
				// The current time is clamped before the new duration is applied. Unlike ZoomIn
				// and ZoomOut, this setter does not notify the panel.
				setTime(CurrentTime);
				recordingsPanel1.VisibleDuration = value;
			}
		}

		/// <summary>
		/// The current moment. This moment is always placed in the middle of the media source ranges.
		/// </summary>
		public long CurrentTime
		{
			get { return recordingsPanel1.CurrentTime; }
			set { setTime(value); }
		}

		/// <summary>
		/// Earliest time where media data might be written (only valid for live archive objects).
		/// </summary>
		private long earliestValidTime
		{
			get { return _ctrlPanel.EarliestAbsolutTime; }
		}

		/// <summary>
		/// Latest time where media data might be written (only valid for live archive objects).
		/// </summary>
		private long latestValidTime
		{
			get { return _ctrlPanel.LatestAbsolutTime; }
		}

		/// <summary>
		/// The earliest time where media data is available.
		/// </summary>
		public long EarliestMediaTime
		{
			get { return _earliestMediaTime; }
		}

		/// <summary>
		/// The latest time where media data is available.
		/// </summary>
		public long LatestMediaTime
		{
			get { return _latestMediaTime; }
		}

		/// <summary>
		/// Set by the parent panel and used only by the size handler to place the right-hand
		/// labels.
		/// </summary>
		private bool _scrollbarVisible = false;

		/// <summary>
		/// The parent panel will set this accordingly to the displayed scrollbar (if any is).
		/// </summary>
		public bool ScrollbarVisible
		{
			get { return _scrollbarVisible; }
			set
			{
				// Layout is redone only on an actual change.
				if (_scrollbarVisible != value)
				{
					_scrollbarVisible = value;
					MediaSourceControl_SizeChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Private Logic 

		private void setTime(long time)
		{
			setTime(time, false);
		}

		/// <summary>
		/// Bounds of 0 or less count as absent. Example: with earliest 1000 and latest 5000, a time
		/// of 7000 becomes 5000 and 500 becomes 1000, while ommitChecks=true keeps the value
		/// unchanged.
		/// </summary>
		private void setTime(long time, bool ommitChecks)
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(new Globals.Action<long, bool>(setTime),time, ommitChecks);
				return;
			}
			if (!ommitChecks)
			{
				if (earliestValidTime > 0 && time < earliestValidTime) // CR cameras send time 0
				{
					time = earliestValidTime;
				}

				if (latestValidTime > 0 && time > latestValidTime) // CR cameras send time 0
				{
					time = latestValidTime;
				}
			}

			// TimeChanged is raised only when the panel's time actually changes, but the labels
			// are refreshed on every call.
			if (recordingsPanel1.CurrentTime != time)
			{
				recordingsPanel1.CurrentTime = time;
				Utilities.CallDelegate("[" + getName() + ".setTime]", TimeChanged, _archiveObject, time);
			}

			updateText();
		}


		private void updateText()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(updateText));
				return;
			}

			long time;
			DateTime dt = TimeUtils.LongToDateTime(CurrentTime);
			// The centre time label is shown for the selected control, and for every control when
			// the panel is not synchronized.
			if (Selected || !Synchronized)
			{
				lCurrentTime.Text = dt.ToLongTimeString() + "   " + dt.ToShortDateString();
				lCurrentTime.Visible = true;
			}
			else
			{
				lCurrentTime.Visible = false;
			}

			if (Selected)
			{
				// The edge labels show the bounds of the visible window. Example: at 12:00 with a
				// one-hour duration, they read 11:30 on the left and 12:30 on the right.
				time = recordingsPanel1.CurrentTime - recordingsPanel1.VisibleDuration / 2;
				dt = TimeUtils.LongToDateTime(time);
				lLeftTime.Text = dt.ToLongTimeString();
				lLeftDate.Text = dt.ToShortDateString();

				time = recordingsPanel1.CurrentTime + recordingsPanel1.VisibleDuration / 2;
				dt = TimeUtils.LongToDateTime(time);
				lRightTime.Text = dt.ToLongTimeString();
				lRightDate.Text = dt.ToShortDateString();

				lLeftTime.Visible = true;
				lLeftDate.Visible = true;
				lRightTime.Visible = true;
				lRightDate.Visible = true;
			}
			else
			{
				lLeftTime.Visible = false;
				lLeftDate.Visible = false;
				lRightTime.Visible = false;
				lRightDate.Visible = false;
			}
		}

		#endregion

		#region Event Handlers

		private void onJoystickButton(long joystickId, JoystickButtonAction jba)
		{
			// Only button presses of the two zoom actions are handled. Everything else is dropped
			// before any thread marshalling.
			if (jba.Type != JoystickButtonActionType.ArchiveTimelineZoomIn && jba.Type != JoystickButtonActionType.ArchiveTimelineZoomOut)
				return;
			if (!jba.ButtonDown)
				return;

			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(new Globals.Action<long, JoystickButtonAction>(onJoystickButton),joystickId, jba);
				return;
			}

			if (jba.Type == JoystickButtonActionType.ArchiveTimelineZoomIn)
			{
				ZoomIn();
			}
			else if (jba.Type == JoystickButtonActionType.ArchiveTimelineZoomOut)
			{
				ZoomOut();
			}
		}

		private void timeChanged(IArchiveGridObjectEx sender, long time)
		{
			string methodName = "[" + this.getName() + ".timeChanged]";
			
			// Control.MouseButtons reflects the global button state, so proxy time updates are
			// ignored while any mouse button is held and a drag in progress is not overwritten.
			if (MouseButtons == MouseButtons.None)
			{
				setTime(time, true);
			}
		}

		/// <summary>
		/// Handles any Mouseevents of the userinterface (dynamically applied to all userinterface elements).
		/// </summary>
		protected void Controls_MouseDown(object sender, MouseEventArgs e)
		{
			// This sets only the proxy's flag; the Selected property setter, which refreshes
			// colours and labels, is not run here.
			_archiveObject.Selected = true;
		}

		protected void RecordingsPanel_MouseDown(object sender, MouseEventArgs e)
		{
			Focus();
			// Each press starts a new drag, so the first move records a position and the first
			// Goto is sent at once.
			_lastMouseMove = -1;
			_oldMousePosition = Point.Empty;
		}

		protected void RecordingsPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point newMousePosition = new Point(e.X, e.Y);
				if (_oldMousePosition == Point.Empty)
				{
					_oldMousePosition = newMousePosition;
					return;
				}

				// Time moves opposite to the mouse. Example: dragging 10 px to the left with
				// OnePixelOfTime = 1000 advances the time by 10,000 ms.
				setTime(CurrentTime + (_oldMousePosition.X - newMousePosition.X) * recordingsPanel1.OnePixelOfTime);
				_ctrlPanel.TimeChanged(this);

				// The time display follows every move, but Goto is sent only when more than 50 ms
				// have passed. With _lastMouseMove at -1, the first qualifying move always sends.
				long lastMouseMove = TimeUtils.NowAsLong;
				// Send actions once every 50 ms
				if (lastMouseMove - _lastMouseMove > 50)
				{
					_archiveObject.Goto(GotoMode.Nearest, CurrentTime);
					_lastMouseMove = lastMouseMove;
				}

				_oldMousePosition = newMousePosition;
			}
			else
			{
				_lastMouseMove = -1;
				_oldMousePosition = Point.Empty;
			}
		}

		/// <summary>
		/// Returns a valid time. If the input is not valid, the lastest valid time will be returned.
		/// For live cameras the last valid time would be DateTime.Now.
		/// </summary>
		/// <remarks>This method is only useful for archive object with the type LiveCamera, LiveCameraRelay, LiveAudioDevice!!!</remarks>
		/// <param name="time">Time to valid</param>
		/// <returns>Valid time.</returns>
		protected long getValidTime(long time)
		{	// LAst valid time is only useful for live cameras.
			// Unlike setTime, the lower bound is applied even when it is 0 or less. Example: with
			// earliest 0, a time of -500 becomes 0.
			long resultTime = time;
			if(_archiveObject != null)
			{//lastValid time is only usefull for live cameras.
				resultTime = Math.Max(resultTime, earliestValidTime);
				// A latest time of 0 or less is no bound, as in setTime.
				if (latestValidTime > 0)
					resultTime = Math.Min(resultTime, latestValidTime);
			}
			return resultTime;
		}

		protected void RecordingsPanel_MouseUp(object sender, MouseEventArgs e)
		{
			string methodName = "[" + this.getName() + ".RecordingsPanel_MouseUp]";

			_log.DebugFormat("{0} {1}/{2} ", methodName, CurrentTime, TimeUtils.LongToDateTime(CurrentTime));

			// The time is clamped and the panel notified, and then the proxy is paused and moved
			// to the frame nearest the final time. This runs once per release, in addition to the
			// throttled Gotos sent during the drag.
			setTime(getValidTime(CurrentTime));

			_ctrlPanel.TimeChanged(this);

			_archiveObject.Pause();
			_archiveObject.Goto(GotoMode.Nearest, CurrentTime);
			_oldMousePosition = Point.Empty;
		}

		public void ZoomIn()
		{
			setTime(CurrentTime);

			// Halves the span, but never below 15 s. Example: 20 s becomes max(15,000, 10,000) =
			// 15 s; at 15 s nothing changes and the panel is not notified.
			long targetDuration = Math.Max(15 * 1000, VisibleDuration / 2);
			if (VisibleDuration != targetDuration)
			{
				recordingsPanel1.VisibleDuration = targetDuration;
				_ctrlPanel.ZoomedChanged(this);
			}
		}

		internal void ZoomOut()
		{
			setTime(CurrentTime);

			// Doubling is capped at half the span between the valid bounds. Example: with bounds
			// 48 h apart, 16 h becomes min(24 h, 32 h) = 24 h.
			long totalDuration = (latestValidTime - earliestValidTime) / 2;

			long targetDuration = Math.Min(totalDuration, VisibleDuration * 2);
			if (VisibleDuration != targetDuration)
			{
				recordingsPanel1.VisibleDuration = targetDuration;
				_ctrlPanel.ZoomedChanged(this);
			}
		}
		internal void StartUpdateRanges()
		{
			_archiveObject.BeginUpdateRanges();
		}

		protected void RecordingsPanel_MouseWheel(object sender, MouseEventArgs e)
		{
			// A positive wheel delta zooms in and any other value zooms out, including 0.
			if (e.Delta > 0)
			{
				ZoomIn();
			}
			else
			{
				ZoomOut();
			}

			setTime(CurrentTime);
		}

		/// <summary>
		/// Gets x value of the RecordingsPanel's left side.
		/// </summary>
		/// <param name="width"></param>
		/// <returns></returns>
		public static int GetRecordingsPanelLeft(int width)
		{
			// The left edge is a fixed 100 px whatever the width.
			return 100;
		}

		/// <summary>
		/// Gets x value of the RecordingsPanel's right side.
		/// </summary>
		/// <param name="width"></param>
		/// <returns></returns>
		public static int GetRecordingsPanelRight(int width)
		{
			return width - 92;
		}

		/// <summary>
		/// Gets x value of the TimeMarker's view position (top left corner).
		/// </summary>
		/// <param name="width"></param>
		/// <returns></returns>
		public static int GetTimeMarkerPosition(int width)
		{
			int left = GetRecordingsPanelLeft(width);
			int right = GetRecordingsPanelRight(width);

			// Example: at width 600, left is 100 and right is 508, so the marker sits at 100 + 408
			// / 2 = 304.
			return left + (right - left) / 2;
		}

		/// <summary>
		/// Gets x value of the TimeMarker's view position (top left corner).
		/// </summary>
		public int TimeMarkerPosition
		{
			get
			{
				// Unlike GetTimeMarkerPosition, this uses the panel's actual bounds after layout.
				return recordingsPanel1.Left + (recordingsPanel1.Right - recordingsPanel1.Left) / 2;
			}
		}
		/// <summary>
		/// Occurs if Size of UserControl is changed.
		/// </summary>
		private void MediaSourceControl_SizeChanged(object sender, System.EventArgs e)
		{
			string methodName = "[" + this.getName() + ".MediaSourceControl_SizeChanged]";

			if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1} {2}", methodName, _scrollbarVisible, Size);

			int x, y, width, height;

			// Position the right date/time labels.
			if (_scrollbarVisible)
			{
				x = Right - lRightTime.Width;
			}
			else
			{
				x = Right - lRightTime.Width - SystemInformation.VerticalScrollBarWidth;
			}
			y = lRightTime.Top;
			lRightTime.Location = new Point(x, y);

			y = lRightDate.Top;
			lRightDate.Location = new Point(x, y);

			// Resize the recording panel
			width = lRightTime.Left - recordingsPanel1.Left - 4;
			height = recordingsPanel1.Height;
			recordingsPanel1.Size = new Size(width, height);

			// Position the current date/time label in the middle of the recordings panel
			x = recordingsPanel1.Left + (recordingsPanel1.Right - recordingsPanel1.Left) / 2 - 16;
			y = lCurrentTime.Top;
			width = recordingsPanel1.Right - lCurrentTime.Left;
			height = lCurrentTime.Height;
			lCurrentTime.Location = new Point(x, y);
			lCurrentTime.Size = new Size(width, height);

			// Resize the media source name label
			width = lCurrentTime.Left - lMediaSourceName.Left;
			height = lMediaSourceName.Size.Height;
			lMediaSourceName.Size = new Size(width, height);
		}

		private void jumpToTime_Click(object sender, EventArgs e)
		{
			string methodName = "[" + this.getName() + ".jumpToTime_Click]";

			using (TimeDialog dialog = new TimeDialog())
			{
				dialog.Time = TimeUtils.LongToDateTime(CurrentTime);
				// The dialog is limited to the panel's valid bounds.
				dialog.MinDate = TimeUtils.LongToDateTime(earliestValidTime);
				dialog.MaxDate = TimeUtils.LongToDateTime(latestValidTime);

				Utilities.PrepareShowDialog();
				DialogResult res;
				// The finally block pairs ShowDialogEnded with PrepareShowDialog even if the
				// dialog throws.
				try
				{
					res = dialog.ShowDialog(this);
				}
				finally
				{
					Utilities.ShowDialogEnded();
				}

				if (res == DialogResult.OK)
				{
					// CurrentTime goes through setTime and may be clamped, while Goto receives the
					// unclamped dialog value.
					CurrentTime = TimeUtils.DateTimeToLong(dialog.Time);
					_archiveObject.Goto(GotoMode.Nearest, dialog.Time);
				}
			}
		}

		private void zoomIn_Click(object sender, EventArgs e)
		{
			ZoomIn();
		}

		private void zoomOut_Click(object sender, EventArgs e)
		{
			ZoomOut();
		}

		private void toolStripMenuItem1_Click(object sender, EventArgs e)
		{
			// Asks the owning panel to refresh the ranges of all its controls, not only this one.
			_ctrlPanel.startUpdateAllRanges();
		}

		protected void Filter(object sender, EventArgs args)
		{
			if (sender is ToolStripItem)
			{
				// The unboxing relies on contextMenuStrip1_Opening storing every Tag as a long.
				long scenID = (long)((ToolStripItem)sender).Tag;

				// Matches are collected first because the restriction collection cannot change
				// while it is being enumerated. Every alarm restriction is removed, so at most one
				// remains afterwards.
				List<IArchiveRestriction> restrictionsRemoveList = new List<IArchiveRestriction>();
				foreach (IArchiveRestriction restriction in _archiveObject.Restrictions)
				{
					if (restriction is AlarmRecordingsRestriction)
					{
						restrictionsRemoveList.Add(restriction);
					}
				}
				restrictionsRemoveList.ForEach(r => _archiveObject.RemoveRestriction(r));

				if (scenID != ID_SHOW_ALL)
				{
					_archiveObject.AddRestriction(new AlarmRecordingsRestriction(scenID));
				}
			}
		}

		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
			// The audio popup opens only for clicks in the icon's lower-right quadrant, and only
			// when the source has audio.
			if (_archiveObject.AudioMode != AudioMode.None && e.X > (pictureBox1.Width / 2) && e.Y > (pictureBox1.Height / 2))
			{
				showAudioControllerForm(sender, e);
			}
		}

		private void audioController_VisibleChanged(object sender, EventArgs e)
		{
			// When the controller hides itself, its host form is hidden too.
			if (!_audioController.Visible)
			{
				hideAudioControllerForm(sender, e);
			}
		}

		#endregion

		#region Other

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents to this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return getName() +
				   " for " + (_archiveObject == null ? "[null]" : _archiveObject.EntityName);
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// The filter submenu is rebuilt on every opening, so it reflects the current
			// restrictions and scenarios.
			miAlarmFilter.DropDown.Items.Clear();

			// Defaults to show-all; otherwise the first alarm restriction found decides which item
			// gets the check.
			long alarmScenID = ID_SHOW_ALL; 

			if (_archiveObject.HasRestrictions)
			{
				foreach (IArchiveRestriction restriction in _archiveObject.Restrictions)
				{
					if (restriction is AlarmRecordingsRestriction)
					{
						alarmScenID = ((AlarmRecordingsRestriction)restriction).AlarmScenarioID;
						break;
					}
				}
			}

			ToolStripMenuItem removeAlarmFilterItem = new ToolStripMenuItem(Constants.GetString("TimeControl.PopupFilterAll"));
			removeAlarmFilterItem.Click += Filter;
			removeAlarmFilterItem.Tag = ID_SHOW_ALL;
			removeAlarmFilterItem.Checked = (alarmScenID == ID_SHOW_ALL);
			miAlarmFilter.DropDown.Items.Add(removeAlarmFilterItem);

			ToolStripMenuItem showAllAlarmsItem = new ToolStripMenuItem(Constants.GetString("TimeControl.PopupFilterAlarms"));
			showAllAlarmsItem.Click += Filter;
			showAllAlarmsItem.Tag = ID_SHOW_ALARMS;
			showAllAlarmsItem.Checked = (alarmScenID == ID_SHOW_ALARMS);
			miAlarmFilter.DropDown.Items.Add(showAllAlarmsItem);

			List<long> scenarioIds = _archiveObject.GetAvailableScenarios();

			if (scenarioIds.Count > 0)
			{
				miAlarmFilter.DropDown.Items.Add(new ToolStripSeparator());

				IEntityMgrProxy entityProxy = CoreServiceHelper.GetIEntityMgrProxy(_archiveObject.InstallationID);

				List<KeyValuePair<string, long>> scenNamesAndIDs = new List<KeyValuePair<string, long>>();

				foreach (long scenID in scenarioIds)
				{
					// Scenarios without a local entity are left out. The rest are sorted by name
					// with string.CompareTo, which is culture-sensitive.
					IEntity entity = entityProxy.GetLocalEntity(scenID);
					if (entity != null)
					{
						scenNamesAndIDs.Add(new KeyValuePair<string, long>(entity.Name, scenID));
					}
				}

				scenNamesAndIDs.Sort((kvpA, kvpB) => kvpA.Key.CompareTo(kvpB.Key));

				foreach (KeyValuePair<string, long> pair in scenNamesAndIDs)
				{
					ToolStripMenuItem addAlarmFilterItem = new ToolStripMenuItem(pair.Key);
					addAlarmFilterItem.Click += Filter;
					addAlarmFilterItem.Tag = pair.Value;
					addAlarmFilterItem.Checked = (alarmScenID == pair.Value);
					miAlarmFilter.DropDown.Items.Add(addAlarmFilterItem);
				}
			}
			// Exceptions from the proxy's own opening hook are logged at Info level and swallowed,
			// so the menu still opens.
			try
			{
				_archiveObject.ContextMenuOpening();
			}
			catch (Exception exc)
			{
				_log.Info(string.Format("[{0}.contextMenuStrip1_Opening] Exception in _archiveObject.ContextMenuOpening: {1}", getName(), exc.Message));
			}
		}

		/// <summary>
		/// Dispose all used objects.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Event subscriptions are removed even when disposing is false.
			if (disposing && components != null)
				components.Dispose();

			// Unsubscribe from archiveObject
			if(_archiveObject != null)
			{
				_archiveObject.TimeChanged -= _timeChanged;
                _archiveObject.RangesUpdated -= _rangesUpdatedFromArchiveProxy;
			}
			// Without this line, the joystick manager would keep a reference to this control and
			// keep calling it.
			JoystickManagerFactory.GetInstance().ButtonAction -= onJoystickButton;

            base.Dispose(disposing);
		}

		protected virtual string getName()
		{
			// The entity name is appended only once a proxy is bound; the result is used as the
			// log prefix.
			return _class + (_archiveObject != null ? "<" + _archiveObject.EntityName + ">" : "");
		}
        #endregion

		#region Component Designer generated code

		/// <summary>
		/// The image list order sets the indexes used by Init's audio switch. The recordings
		/// panel's VisibleDuration of 0 set here is replaced by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaSourceControl));
			this.lMediaSourceName = new System.Windows.Forms.Label();
			this.lCurrentTime = new System.Windows.Forms.Label();
			this.lLeftTime = new System.Windows.Forms.Label();
			this.lLeftDate = new System.Windows.Forms.Label();
			this.lRightDate = new System.Windows.Forms.Label();
			this.lRightTime = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miJumpToTime = new System.Windows.Forms.ToolStripMenuItem();
			this.miZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.miZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.miUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.miAlarmFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.recordingsPanel1 = new RecordingsPanel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lMediaSourceName
			// 
			this.lMediaSourceName.AutoEllipsis = true;
			this.lMediaSourceName.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lMediaSourceName, "lMediaSourceName");
			this.lMediaSourceName.Name = "lMediaSourceName";
			// 
			// lCurrentTime
			// 
			resources.ApplyResources(this.lCurrentTime, "lCurrentTime");
			this.lCurrentTime.BackColor = System.Drawing.Color.Transparent;
			this.lCurrentTime.Name = "lCurrentTime";
			// 
			// lLeftTime
			// 
			this.lLeftTime.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lLeftTime, "lLeftTime");
			this.lLeftTime.Name = "lLeftTime";
			// 
			// lLeftDate
			// 
			this.lLeftDate.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.lLeftDate, "lLeftDate");
			this.lLeftDate.Name = "lLeftDate";
			// 
			// lRightDate
			// 
			resources.ApplyResources(this.lRightDate, "lRightDate");
			this.lRightDate.BackColor = System.Drawing.Color.Transparent;
			this.lRightDate.Name = "lRightDate";
			// 
			// lRightTime
			// 
			resources.ApplyResources(this.lRightTime, "lRightTime");
			this.lRightTime.BackColor = System.Drawing.Color.Transparent;
			this.lRightTime.Name = "lRightTime";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "but_camera.gif");
			this.imageList1.Images.SetKeyName(1, "but_camera_and_audio.gif");
			this.imageList1.Images.SetKeyName(2, "but_audio.gif");
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miJumpToTime,
			this.miZoomIn,
			this.miZoomOut,
			this.miUpdate,
			this.miAlarmFilter});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// miJumpToTime
			// 
			this.miJumpToTime.Image = Resource2.Time_16;
			this.miJumpToTime.Name = "miJumpToTime";
			resources.ApplyResources(this.miJumpToTime, "miJumpToTime");
			this.miJumpToTime.Click += new System.EventHandler(this.jumpToTime_Click);
			// 
			// miZoomIn
			// 
			this.miZoomIn.Image = Resource2.ZoomIn_16;
			this.miZoomIn.Name = "miZoomIn";
			resources.ApplyResources(this.miZoomIn, "miZoomIn");
			this.miZoomIn.Click += new System.EventHandler(this.zoomIn_Click);
			// 
			// miZoomOut
			// 
			this.miZoomOut.Image = Resource2.ZoomOut_16;
			this.miZoomOut.Name = "miZoomOut";
			resources.ApplyResources(this.miZoomOut, "miZoomOut");
			this.miZoomOut.Click += new System.EventHandler(this.zoomOut_Click);
			// 
			// miUpdate
			// 
			this.miUpdate.Image = Resource2.Zeitleiste_aktualisieren_transparent;
			this.miUpdate.Name = "miUpdate";
			resources.ApplyResources(this.miUpdate, "miUpdate");
			this.miUpdate.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
			// 
			// miAlarmFilter
			// 
			this.miAlarmFilter.Image = Resource2.Filter_16;
			this.miAlarmFilter.Name = "miAlarmFilter";
			resources.ApplyResources(this.miAlarmFilter, "miAlarmFilter");
			// 
			// recordingsPanel1
			// 
			this.recordingsPanel1.CurrentTime = 0;
			resources.ApplyResources(this.recordingsPanel1, "recordingsPanel1");
			this.recordingsPanel1.Name = "recordingsPanel1";
			this.recordingsPanel1.Selected = false;
			this.recordingsPanel1.VisibleDuration = 0;
			// 
			// MediaSourceControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.lRightTime);
			this.Controls.Add(this.lCurrentTime);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.recordingsPanel1);
			this.Controls.Add(this.lRightDate);
			this.Controls.Add(this.lLeftDate);
			this.Controls.Add(this.lLeftTime);
			this.Controls.Add(this.lMediaSourceName);
			this.Name = "MediaSourceControl";
			resources.ApplyResources(this, "$this");
			this.SizeChanged += new System.EventHandler(this.MediaSourceControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
