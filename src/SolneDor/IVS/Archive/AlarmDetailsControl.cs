/*
 * Shows the details of one triggered alarm in a WinForms control: its name, an optional user
 * comment, the layers it acts on, and the cameras or audio sources that recorded it, each with
 * start and stop times. ShowDetails clears the list, records the alarm in _currentAlarm, adds
 * layer rows, then asks for recordings either per media proxy on background threads or as one
 * event query. Every asynchronous answer is compared with _currentAlarm before it adds rows, so
 * answers for an alarm that is no longer shown are dropped. Clicking a row seeks the archive
 * player to the chosen time, and dragging a row starts a drag-and-drop of its entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;
using ds = SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Archive
{
   /// <summary>
   /// Hidden from the designer toolbox. Host code must call Init before the first ShowDetails, and
   /// may call MyDispose to blank the control without destroying it.
   /// </summary>
   [ToolboxItem(false)]
public class AlarmDetailsControl : UserControl
{
        #region constants

        private const string _class = "AlarmDetailsControl";
        /// <summary>
        /// The logger is keyed by the runtime declaring type; the _class constant is only used as
        /// the control name and as the prefix in log lines.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region events

        /// <summary>
        /// Plain delegate fields, not events, so any holder of the control can assign or replace
        /// them. MouseClick is raised when the name column of a row is clicked.
        /// </summary>
        public EntityMouseEventHandler MouseClick, MouseDoubleClick;

        #endregion

        #region fields

        private GroupBox gbSIP;
        private Label lCallee;
        private Label lCaller;
        private Label label1;
        private Label label2;
        private Label lComment;
        private Container components = null;
        private Button bComments;
        private UserCommentForm _ucForm;
        /// <summary>
        /// The alarm whose details are shown. Asynchronous callbacks compare their alarm with this
        /// reference and discard results that do not match.
        /// </summary>
        private ds.ITriggeredAlarm _currentAlarm;
        private Label lName;
        private ListView lvCams;
        //Dragging
        protected Rectangle _dragBox = Rectangle.Empty;
        /// <summary>
        /// Entity under the last left mouse press; together with _dragBox it decides whether a
        /// later mouse move starts a drag.
        /// </summary>
        protected IEntity _dragEntity;
        /// <summary>
        /// Last mouse-down arguments. The list's Click event carries no mouse data, so the click
        /// handler reuses these when it raises MouseClick.
        /// </summary>
        protected MouseEventArgs _mouseArgs;

        /// <summary>
        /// Maps a media ID to the index of its normal 16-pixel image in the list's image list. The
        /// disabled variant, when loaded, sits at the next index.
        /// </summary>
        private IDictionary _idToImageIndex;
        private ArchiveCameraCache _archiveCamCache;

        /// <summary>
        /// Player is asked first for media proxies in showRecordings, while clicks seek PlayerEx
        /// first and fall back to Player.
        /// </summary>
        public ArchivePanel Player;
        public ArchivePanelEx PlayerEx;

        #endregion

        #region methods

        #region constructor

        /// <summary>
        /// Designer layout comes first so the custom setup can configure the controls it creates;
        /// the shared style is applied last.
        /// </summary>
        public AlarmDetailsControl()
        {
            InitializeComponent();
            MyInitializeComponent();
            UIUtilities.ApplyStyle(this);
        }

        /// <summary>
        /// Initializes the camera cache that showRecordings reads when export is licensed, and
        /// hides the SIP group so the list sits directly under the comment button.
        /// </summary>
        public void Init()
        {
            _archiveCamCache.Init();
            makeSIPInfosVisible(false);
        }

        #endregion

        #region deconstructor

        /// <summary>
        /// Only the designer container is disposed here; the comment form and camera cache are left
        /// as they are.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Puts the control back into its empty state: no rows, SIP group hidden, comment button
        /// visible but disabled, and the camera cache cleared.
        /// </summary>
        public void MyDispose()
        {
            makeSIPInfosVisible(false);
            lvCams.Items.Clear();
            lComment.Visible = false;
            bComments.Visible = true;
            bComments.Enabled = false;
            _archiveCamCache.Clear();
        }

        #endregion

        #region initialization

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (AlarmDetailsControl));
            this.lName = new Label();
            this.lvCams = new ListView();
            this.bComments = new Button();
            this.gbSIP = new GroupBox();
            this.lCallee = new Label();
            this.lCaller = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.lComment = new Label();
            this.gbSIP.SuspendLayout();
            this.SuspendLayout();
            // 
            // lName
            // 
            resources.ApplyResources(this.lName, "lName");
            this.lName.Name = "lName";
            // 
            // lvCams
            // 
            resources.ApplyResources(this.lvCams, "lvCams");
            this.lvCams.Name = "lvCams";
            this.lvCams.UseCompatibleStateImageBehavior = false;
            // 
            // bComments
            // 
            resources.ApplyResources(this.bComments, "bComments");
            this.bComments.Name = "bComments";
            this.bComments.Click += new EventHandler(this.bComments_Click);
            // 
            // gbSIP
            // 
            resources.ApplyResources(this.gbSIP, "gbSIP");
            this.gbSIP.Controls.Add(this.lCallee);
            this.gbSIP.Controls.Add(this.lCaller);
            this.gbSIP.Controls.Add(this.label1);
            this.gbSIP.Controls.Add(this.label2);
            this.gbSIP.Name = "gbSIP";
            this.gbSIP.TabStop = false;
            // 
            // lCallee
            // 
            resources.ApplyResources(this.lCallee, "lCallee");
            this.lCallee.Name = "lCallee";
            // 
            // lCaller
            // 
            resources.ApplyResources(this.lCaller, "lCaller");
            this.lCaller.Name = "lCaller";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lComment
            // 
            resources.ApplyResources(this.lComment, "lComment");
            this.lComment.Name = "lComment";
            // 
            // AlarmDetailsControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lComment);
            this.Controls.Add(this.gbSIP);
            this.Controls.Add(this.bComments);
            this.Controls.Add(this.lvCams);
            this.Controls.Add(this.lName);
            this.MinimumSize = new System.Drawing.Size(200, 150);
            this.Name = _class;
            this.gbSIP.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        //custom

        private void MyInitializeComponent()
        {
            _ucForm = new UserCommentForm();
            _idToImageIndex = new SortedList();
            _archiveCamCache = new ArchiveCameraCache();

            this.Dock = DockStyle.Fill;

            lvCams.View = View.Details;
            lvCams.LabelEdit = false;
            lvCams.MultiSelect = false;
            lvCams.FullRowSelect = true;
            lvCams.GridLines = true;
            lvCams.SmallImageList = new ImageList();
            lvCams.ListViewItemSorter = new AlarmDetailsCamSort();
            lvCams.Columns.Add(Constants.GetString("List.Name"), lvCams.ClientRectangle.Width - 200, HorizontalAlignment.Center);
            lvCams.Columns.Add(Constants.GetString("List.Start"), 75, HorizontalAlignment.Center);
            lvCams.Columns.Add(Constants.GetString("List.Stop"), 75, HorizontalAlignment.Center);
                                    
            lvCams.Click += new EventHandler(onListViewClick);
            lvCams.MouseDown += new MouseEventHandler(onListViewMouseDown);
            lvCams.MouseMove += new MouseEventHandler(onListViewMouseMove);         
            this.Resize += new EventHandler(onResize);

            this.AutoScrollMinSize = new Size(this.AutoScrollMinSize.Width, (this.AutoScrollMinSize.Height - gbSIP.Height));
        }

        #endregion

        #region properties

        /// <summary>
        /// Called with the dragged entity and its list icon (or null) just before DoDragDrop;
        /// startDragDrop only logs a warning if it is unset.
        /// </summary>
        public Globals.Action<IEntity, Image> CreateDragDropCursor { get; set; }
        public MethodInvoker DisposeDragDropCursor { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Restores saved column widths. The saved array is used only when its length equals the
        /// column count, three here, so a stale or missing entry leaves the current widths
        /// untouched.
        /// </summary>
        public void applyConfig()
        {
            string f = "[" + getName() + ".applyConfig]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(f);
            }
            if (_ucForm != null)
            {
                _ucForm.applyConfig();
            }
            Configuration conf = Configuration.Conf;
            // For example, a saved array of two widths against three columns is rejected and
            // logged instead of partly applied.
            if (conf.AlarmDetailsColumnWidth == null || conf.AlarmDetailsColumnWidth.Length != lvCams.Columns.Count)
            {
                _log.Info(f + " No valid entry for Configuration.Conf.AlarmDetailsColumnWidth");
                return;
            }
            for (int i = 0; i < conf.AlarmDetailsColumnWidth.Length; i++)
            {
                lvCams.Columns[i].Width = conf.AlarmDetailsColumnWidth[i];
            }
        }

        /// <summary>
        /// Saves the current column widths into the shared configuration, replacing any earlier
        /// array, so that applyConfig can restore them later.
        /// </summary>
        public void updateConfig()
        {
            string f = "[" + getName() + ".applyConfig]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(f);
            }
            if (_ucForm != null)
            {
                _ucForm.updateConfig();
            }
            Configuration conf = Configuration.Conf;
            conf.AlarmDetailsColumnWidth = new int[lvCams.Columns.Count];
            for (int i = 0; i < conf.AlarmDetailsColumnWidth.Length; i++)
            {
                conf.AlarmDetailsColumnWidth[i] = lvCams.Columns[i].Width;
            }
        }

        /// <summary>
        /// Clearing the list and hiding the SIP group first makes sure rows from a previous alarm
        /// never mix with this one. _currentAlarm is set before any request starts, so every
        /// callback can tell whether its alarm is still on display.
        /// </summary>
        public void ShowDetails(ds.ITriggeredAlarm alarm)
        {
            lvCams.Items.Clear();
            makeSIPInfosVisible(false);

            _currentAlarm = alarm;
            // A null alarm leaves an empty list and a blank name; comment controls keep their
            // previous state.
            if (alarm == null)
            {
                lName.Text = string.Empty;
                return;
            }

            lName.Text = ds.CoreServiceHelper.FormatName(alarm.Alarm.InstallationID, alarm.Alarm.Name);


            // Manual recordings carry their own user and comment, so the comment label takes the
            // place of the button, stretched over the client width minus a 16-pixel margin.
            if (alarm is ds.ManualAlarmRecording)
            {
                bComments.Visible = false;
                lComment.Visible = true;
                lComment.Bounds = new Rectangle(bComments.Location, new Size(this.ClientRectangle.Width - 16, bComments.Height));
                ds.ManualAlarmRecording m = (ds.ManualAlarmRecording)alarm;

                string user = m.ActiveDirectoryUser;
                // When no directory user is stored, the name is looked up from the user ID through
                // the installation's authorization service.
                if (string.IsNullOrEmpty(user))
                {
                    user = ds.CoreServiceHelper.GetIAuthMgrProxy(m.InstallationID).GetUserName(m.UserID);
                }

                if (string.IsNullOrEmpty(m.UserComment))
                {
                    lComment.Text = string.Format(Constants.GetString("AlarmDetals.ManualRecordingWithoutComment"), user);
                }
                else
                {
                    lComment.Text = string.Format(Constants.GetString("AlarmDetals.ManualRecordingWithComment"), user, m.UserComment);
                }
            }
            else
            {
                lComment.Visible = false;
                bComments.Visible = true;
                // Low-priority alarms show the button but keep it disabled.
                bComments.Enabled = !alarm.Alarm.IsLowPriorityAlarm;
            }
            ListViewItem item = null;
            // One row per layer action; createListViewItem returns null for negative IDs, unknown
            // layers or layers without use rights, and those are skipped.
            foreach (ClientLayerAction action in alarm.Alarm.ClientLayerActions)
            {
                item = createListViewItem(alarm.InstallationID, action.LayerID);
                if (item == null)
                {
                    continue;
                }
                lvCams.Items.Add(item);
            }

            // The alarm tells which path applies: a valid camera ID list allows per-camera
            // requests, otherwise recordings are rebuilt from the alarm's events.
            if (alarm.RecordingCameraIDsValid)
            {
                showRecordings(alarm);
            }
            else
            {
                showRecordingsOld(alarm);
            }
        }

        /// <summary>
        /// Builds the list of media source IDs to ask: the alarm's recording cameras, the cached
        /// archive cameras for them when export is licensed, and, when VOIP is licensed and the
        /// alarm's cause is an audio source, that source's parent. Each ID that yields a media
        /// proxy gets its own background request at the alarm's time.
        /// </summary>
        private void showRecordings(ds.ITriggeredAlarm alarm)
        {
            string f = "[" + getName() + ".showRecordingsV2]";
            _log.Debug(f + " " + alarm);
            IList<long> cams = new List<long>();
            foreach (long l in alarm.RecordingCameraIDs)
            {
                cams.Add(l);
            }
            if (ds.CoreServiceHelper.GetILicenseManager(alarm.InstallationID).EnableExport)
            {
                foreach (long l in _archiveCamCache.GetCameraIDs(alarm.RecordingCameraIDs))
                {
                    cams.Add(l);
                }
            }
            if (ds.CoreServiceHelper.GetILicenseManager(alarm.InstallationID).EnableVOIP)
            {
                IEntity e;
                e = ds.CoreServiceHelper.GetIEntityMgrProxy(alarm.InstallationID).GetLocalEntity(TreeType.User, alarm.Event.CauseID);
                // The audio source itself is not added; its parent entity is, so the request goes
                // to the device that holds the recording.
                if (e != null && (long)e.Type == (long)EntityType.AudioSource)
                {
                    cams.Add(e.Parent.ID);
                }
            }
            MediaSourceProxy proxy = null;
            foreach (long l in cams)
            {
                // IDs for which neither player returns a proxy are skipped without a request.
                proxy = Player != null ? Player.GetMediaProxy(alarm.InstallationID, l)
                    : PlayerEx.GetMediaProxy(alarm.InstallationID, l) as MediaSourceProxy;
                if (proxy == null)
                {
                    continue;
                }
                beginGetAlarmRecording(getAlarmRecording_Callback2, proxy, _currentAlarm.Time);
            }
        }

        /// <summary>
        /// Matches the GetAlarmRecordingDelegate signature so the callback can travel through the
        /// asynchronous call as a ref argument; the callback is not used here and the work is
        /// forwarded to the proxy overload.
        /// </summary>
        private Error getAlarmRecording(MediaSourceProxy proxy, DateTime time, ref GetAlarmRecordingCallback cb, out Globals.Range range)
        {
            return getAlarmRecording(proxy, time, out range);
        }

        /// <summary>
        /// Callback that receives the result of one recording request together with the alarm that
        /// was current when the request started.
        /// </summary>
        public delegate void GetAlarmRecordingCallback(Error error, Range range, ds.ITriggeredAlarm alarm);
        /// <summary>
        /// The ref callback and out range let EndInvoke hand both back to endGetAlarmRecording,
        /// which is how the completion step finds out whom to notify.
        /// </summary>
        private delegate Error GetAlarmRecordingDelegate(MediaSourceProxy proxy, DateTime time, ref GetAlarmRecordingCallback cb, out Globals.Range range);

        /// <summary>
        /// Starts the proxy query on a thread-pool thread through the delegate's BeginInvoke and
        /// returns at once. The state object captures the delegate, needed later for EndInvoke, and
        /// _currentAlarm at this moment, which the callback compares against the alarm shown by
        /// then.
        /// </summary>
        public IAsyncResult beginGetAlarmRecording(GetAlarmRecordingCallback cb, MediaSourceProxy camProxy, DateTime time)
        {
            string f = "[" + getName() + ".beginGetAlarmRecording]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(f);
            }
            
            GetAlarmRecordingDelegate getAlarmRecordingDel = getAlarmRecording;
            AsyncStateInfo state = new AsyncStateInfo(getAlarmRecordingDel, _currentAlarm);
            Range r = null;
            
            // r is only a placeholder for the out parameter; the real range is read in
            // endGetAlarmRecording.
            IAsyncResult result = getAlarmRecordingDel.BeginInvoke(camProxy, time, ref cb, out r, endGetAlarmRecording, state);
            if (_log.IsDebugEnabled)
            {
                _log.Debug(f + " Returning");
            }
            return result;
        }

        /// <summary>
        /// Completion routine, run on a worker thread. It recovers the delegate from the state,
        /// calls EndInvoke to get the error code, the callback and the range, and passes them on
        /// with the alarm captured at start.
        /// </summary>
        private void endGetAlarmRecording(IAsyncResult iar)
        {
            string f = "[" + getName() + ".endGetAlarmRecording]";

            if (_log.IsDebugEnabled)
            {
                _log.Debug(f);
            }

            AsyncStateInfo state = iar.AsyncState as AsyncStateInfo;
            if (state == null)
            {
                _log.Error(f + " Could not get AsyncStateInfo, returning ...");
                return;
            }

            GetAlarmRecordingDelegate del = state.Asynchronizer;
            if (del == null)
            {
                _log.Error(f + " Could not get function delegate, returning ...");
                return;
            }

            GetAlarmRecordingCallback cb = null;
            Range r = null;
            // If EndInvoke throws, the exception is logged, the error stays Unknown and the
            // callback and range stay null when CallDelegate is reached.
            Error error = Error.Unknown;

            try
            {
                error = del.EndInvoke(ref cb, out r, iar);
            }
            catch (Exception ex)
            {
                _log.Error(f, ex);
            }

            Utilities.CallDelegate(f, cb, new object[] { error, r, state.Alarm });
        }

        /// <summary>
        /// The actual blocking request to the media source for the recording around the given time.
        /// </summary>
        private Error getAlarmRecording(MediaSourceProxy proxy, DateTime time, out Globals.Range range)
        {
            return proxy.GetAlarmRecording(time, out range);
        }

        /// <summary>
        /// Filters one recording answer: errors, a null range and answers for an alarm that is no
        /// longer current are logged and dropped. Only then is it moved to the UI thread, where a
        /// row is added unless createListViewItem rejects it.
        /// </summary>
        private void getAlarmRecording_Callback2(Error error, Range r, ds.ITriggeredAlarm alarm)
        {
            string f = "[" + getName() + ".getAlarmRecording_Callback2]";
            _log.Debug(f + " " + error + " " + r);
            if (error != Error.OK)
            {
                _log.Warn(f + " " + error);
                return;
            }
            if (r == null)
            {
                _log.Info(f + " Range is null");
                return;
            }
            if (alarm != _currentAlarm)
            {
                _log.Info(f + " _currentAlarm changed, ignore range");
                return;
            }

            if (this.InvokeRequired)
            {
                // The alarm is checked again on the UI thread, where ShowDetails changes it.
                Invoke(new GetAlarmRecordingCallback(getAlarmRecording_Callback2), new object[] { error, r, alarm });
                return;
            }

            ListViewItem item = createListViewItem(r);
            if (item == null)
            {
                return;
            }
            lvCams.Items.Add(item);
        }

        /// <summary>
        /// Same flow as getAlarmRecording_Callback2 but without the alarm check, so it adds a row
        /// whatever alarm is shown when the answer arrives.
        /// </summary>
        private void getAlarmRecording_Callback(Error error, Range r)
        {
            string f = "[" + getName() + ".getAlarmRecording_Callback]";
            _log.Debug(f + " " + error + " " + r);
            if (error != Error.OK)
            {
                _log.Warn(f + " " + error);
                return;
            }
            if (r == null)
            {
                _log.Info(f + " Range is null");
                return;
            }
            if (this.InvokeRequired)
            {
                Invoke(new MediaSourceProxy.GetAlarmRecordingCallback(getAlarmRecording_Callback), new object[] { error, r });
                return;
            }
            ListViewItem item = createListViewItem(r);
            if (item == null)
            {
                return;
            }
            lvCams.Items.Add(item);
        }

        /// <summary>
        /// Asks the event service for every event tied to the alarm's event ID; the anonymous
        /// callback keeps the alarm so that showDetailsForAlarm can check it is still current.
        /// </summary>
        private void showRecordingsOld(ds.ITriggeredAlarm alarm)
        {
            string f = "[" + getName() + ".showRecordingsV1]";
            _log.Debug(f + " " + alarm);

            //here the archive is requesting from the grabserver
            Utilities.StartAsyncOperation();
            ds.CoreServiceHelper.GetIEventMgrProxy(alarm.InstallationID).BeginGetEvents(delegate(Error err, List<IVSEventArgs> evs) { showDetailsForAlarm(alarm, err, evs); }, null, null, null, new long[] { alarm.EventID }, null, -1, -1, -1);
        }

        /// <summary>
        /// Marshals to the UI thread, then either drops a stale answer or builds rows. Both
        /// branches end the asynchronous operation that showRecordingsOld started, so the start and
        /// end calls stay paired.
        /// </summary>
        private void showDetailsForAlarm(ds.ITriggeredAlarm alarm, Error error, List<IVSEventArgs> events)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate { showDetailsForAlarm(alarm, error, events); });
                return;
            }
            if (alarm != _currentAlarm)
            {
                Utilities.EndAsyncOperation();
                return;
            }
            showDetails_Callback(error, events);
        }

        /// <summary>
        /// Rebuilds one Range per source from the recording start and stop events. For example,
        /// source 7 with a start at 100 and a stop at 250 yields one range from 100 to 250; a
        /// source with only a stop event keeps start -1 and shows as unknown.
        /// </summary>
        protected void showDetails_Callback(Error error, List<IVSEventArgs> events)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Globals.Action<Error, List<IVSEventArgs>>(showDetails_Callback), new object[] { error, events });
                return;
            }
            string f = "[" + getName() + ".showDetails_Callback]";

            //here the archive is requesting from the grabserver
            Utilities.EndAsyncOperation();

            // On error the operation was already ended above, so returning here keeps the start
            // and end calls paired.
            if (error != Error.OK)
            {
                _log.Warn(f + " " + error);
                return;
            }
            _log.Debug(f + " Having " + events.Count + " single events");
            Dictionary<long, Range> rs = new Dictionary<long, Range>();
            Range r = null;
            IVSEventArgs e = null;
            for (int i = 0; i < events.Count; i++)
            {
                e = events[i];
                if ((long)e.Type != (long)EventType.AlarmRecordingStart && (long)e.Type != (long)EventType.AlarmRecordingStop)
                {
                    continue;
                }
                // A new entry begins with both times at -1, meaning not yet known.
                if (!rs.ContainsKey(e.SourceID))
                {
                    rs[e.SourceID] = new Range(e.InstallationID, e.SourceID, true, -1, -1);
                }
                r = rs[e.SourceID];
                // Ranges are rebuilt rather than changed; if a source has several start events,
                // the last one in list order wins, and likewise for stops.
                if ((long)e.Type == (long)EventType.AlarmRecordingStart)
                {
                    r = new Range(r.InstallationID, r.ID, true, e.TimeAsLong, r.Stop);
                }
                else
                {
                    r = new Range(r.InstallationID, r.ID, true, r.Start, e.TimeAsLong);
                }
                rs[e.SourceID] = r;
            }
            _log.Debug(f + " Having " + rs.Count + " recordings");
            ListViewItem item;
            foreach (Range range in rs.Values)
            {
                item = createListViewItem(range);
                if (item == null)
                {
                    continue;
                }
                lvCams.Items.Add(item);
            }
        }

        #endregion

        #region private helper methods

        /// <summary>
        /// Builds a name-only row for a layer taken from the user tree, on condition that the user
        /// has the layer-use right. Its tag pairs the entity with a null range, so clicks on such a
        /// row seek nothing and only raise MouseClick.
        /// </summary>
        private ListViewItem createListViewItem(Guid installationID, long layerID)
        {
            string f = "[" + getName() + ".createListViewItem]";
            _log.Debug(f + " Working with " + layerID);

            ListViewItem item = null;

            if (layerID < 0)
            {
                _log.Warn(f + " layerID < 0");
                return item;
            }

            ds.IEntityMgrProxy iEmp = ds.CoreServiceHelper.GetIEntityMgrProxy(installationID);
            IEntity entity = iEmp.GetLocalEntity(TreeType.User, layerID);
            if (entity == null)
            {
                return item;
            }

            if (!ds.CoreServiceHelper.GetIAuthMgrProxy(installationID).HasRight(layerID, RightType.LayerUse))
            {
                _log.Info(f + " User has insufficent rights on " + entity);
                return item;
            }

            // Loading the image first makes sure the index lookup below can find it.
            loadImage(entity.InstallationID, entity.MediaID);
            string displayName = entity.LocalizedName;

            if (_idToImageIndex.Contains(entity.MediaID))
            {
                int i = (int)_idToImageIndex[entity.MediaID];
                // A disabled entity uses the image right after the normal one, where loadImage put
                // the disabled variant.
                item = new ListViewItem(displayName, entity.Enabled ? i : i + 1);
            }
            else
            {
                item = new ListViewItem(displayName);
            }
            item.Tag = new object[] { entity, null };
            
            return item;
        }

        /// <summary>
        /// Builds a row for one recording: entity from the admin tree, start and stop as long time
        /// strings or as unknown when negative. Returns null for a null range, a range with both
        /// times negative, an unknown, disabled or not-viewable entity, or an entity already
        /// listed.
        /// </summary>
        private ListViewItem createListViewItem(Range r)
        {
            string f = "[" + getName() + ".createListViewItem]";
            _log.Debug(f + " Working with " + r);

            ListViewItem item = null;

            if (r == null)
            {
                _log.Warn(f + " Range is null");
                return item;
            }

            if (r.Start < 0 && r.Stop < 0)
            {
                _log.Info(f + " both timestamps < 0, ignore this range");
                return item;
            }

            ds.IEntityMgrProxy iEmp = ds.CoreServiceHelper.GetIEntityMgrProxy(r.InstallationID);
            IEntity entity = iEmp.GetLocalEntity(TreeType.Admin, r.ID);
            if (entity == null)
            {
                return item;
            }

            if (!ds.CoreServiceHelper.HasRight(entity, RightType.CameraLive))
            {
                _log.Info(f + " User has insufficent rights on " + entity);
                return item;
            }

            if (!entity.Enabled)
            {
                _log.Info(f + " " + entity.Name + " is not enabled");
                return item;
            }

            // Only one row per entity: a second range for the same entity, such as from a
            // duplicate answer, is dropped.
            foreach (ListViewItem x in lvCams.Items)
            {
                object[] tmp = x.Tag as object[];
                if (tmp != null && tmp.Length == 2 && entity.Equals(tmp[0]))
                {
                    return null;
                }
            }

            loadImage(entity.InstallationID, entity.MediaID);

            string displayName = entity.LocalizedName;

            // A recording from an audio server also fills the caller and callee labels from its
            // audio header and shows the SIP group; without a header both labels show the unknown
            // text.
            if (iEmp.IsSubType(EntityType.AudioServer, entity.Type))
            {
                if (r.Tag != null && r.Tag is AudioHeader)
                {
                    AudioHeader ah = r.Tag as AudioHeader;
                    lCaller.Text = ah.CallerDisplayName + " ( " + ah.CallerID + " )";
                    lCallee.Text = ah.CalleeDisplayName + " ( " + ah.CalleeID + " )";
                }
                else
                {
                    lCaller.Text = Constants.GetString("Alarm.DetailsUnknownCallee");
                    lCallee.Text = Constants.GetString("Alarm.DetailsUnknownCallee");
                }
                makeSIPInfosVisible(true);
            }


            if (_idToImageIndex.Contains(entity.MediaID))
            {
                int i = (int)_idToImageIndex[entity.MediaID];
                // Because disabled entities were rejected above, this always picks the normal
                // image.
                item = new ListViewItem(displayName, entity.Enabled ? i : i + 1);
            }
            else
            {
                item = new ListViewItem(displayName);
            }
            if (r.Start < 0)
            {
                item.SubItems.Add(Constants.GetString("String.Unknown"));
            }
            else
            {
                item.SubItems.Add(TimeUtils.LongToDateTime(r.Start).ToLongTimeString());
            }
            if (r.Stop < 0)
            {
                item.SubItems.Add(Constants.GetString("String.Unknown"));
            }
            else
            {
                item.SubItems.Add(TimeUtils.LongToDateTime(r.Stop).ToLongTimeString());
            }

            // The tag is a two-element array of entity and range; getEntityAndRange and the
            // duplicate check both rely on that shape.
            item.Tag = new object[] { entity, r };
            _log.Debug(f + " Having " + lvCams.Items.Count + " ListViewItems");

            return item;
        }

        /// <summary>
        /// Adds the normal and disabled 16-pixel images for a media ID once; IDs of zero or below
        /// and IDs already mapped are skipped. Only the normal image is mapped, so a missing normal
        /// image leaves the ID unmapped and its rows show no icon.
        /// </summary>
        protected void loadImage(System.Guid installationID, long id)
        {
            if (id <= 0 || _idToImageIndex.Contains(id))
            {
                return;
            }

            Image img = ds.ImageBlobHelper.GetImage(installationID, id, 16);
            if (img != null)
            {
                lvCams.SmallImageList.Images.Add(img);
                _idToImageIndex[id] = lvCams.SmallImageList.Images.Count - 1;
            }
            //add disabled image
            img = ds.ImageBlobHelper.GetDisabledImage(installationID, id, 16);
            if (img != null)
            {
                lvCams.SmallImageList.Images.Add(img);
            }
        }

        /// <summary>
        /// Moves the list below the SIP group when shown, or below the comment button when hidden,
        /// filling down to 8 pixels above the bottom. With height 300 and a button bottom of 40,
        /// the list starts at 45 and is 247 tall.
        /// </summary>
        private void makeSIPInfosVisible(bool b)
        {
            this.SuspendLayout();
            if (b)
            {
                int top = gbSIP.Bottom + 5;
                int height = this.Height - 8;
                lvCams.Bounds = new Rectangle(lvCams.Left, top, lvCams.Width, height - top);
                gbSIP.Visible = true;
            }
            else
            {
                int top = bComments.Bottom + 5;
                int height = this.Height - 8;
                lvCams.Bounds = new Rectangle(lvCams.Left, top, lvCams.Width, height - top);
                gbSIP.Visible = false;
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Takes a screen point, finds the row under it and returns its entity-and-range tag, or
        /// null when there is no row or the tag lacks an entity.
        /// </summary>
        private object[] getEntityAndRange(Point screenPoint)
        {
            Point p = lvCams.PointToClient(screenPoint);
            ListViewItem lvi = lvCams.GetItemAt(p.X, p.Y);
            if (lvi == null || lvi.Tag == null)
            {
                return null;
            }
            object[] tag = lvi.Tag as object[];
            if (tag == null || tag.Length != 2)
            {
                return null;
            }
            IEntity entity = tag[0] as IEntity;
            if (entity == null)
            {
                return null;
            }
            return tag;
        }

        /// <summary>
        /// Adds column widths from the left until the point falls inside one. With widths 200, 75
        /// and 75, x 230 gives column 1; x 360 is past all three and gives -1.
        /// </summary>
        private int getColumn(Point screenPoint)
        {
            Point p = lvCams.PointToClient(screenPoint);

            int col = -1;
            int curX = 0;
            for (int i = 0; i < lvCams.Columns.Count; i++)
            {
                curX += lvCams.Columns[i].Width;
                if (p.X < curX)
                {
                    col = i;
                    break;
                }
            }
            return col;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Gives the first column whatever width the other columns leave. With a client width of
        /// 400 and two columns of 75, it becomes 248.
        /// </summary>
        private void onResize(object sender, EventArgs e)
        {
            if (lvCams == null || lvCams.Columns == null || lvCams.Columns.Count == 0)
                return;
            int width = lvCams.ClientRectangle.Width;
            for (int x = 1; x < lvCams.Columns.Count; x++)
            {
                width -= lvCams.Columns[x].Width;
            }
            //Set two pixels smaller than necessary, otherwise we'll get scrollbars
            lvCams.Columns[0].Width = (width - 2);
        }

        /// <summary>
        /// MousePosition is in screen coordinates, which is what the two helpers expect. The name
        /// column seeks the player to the range start when there is one and then raises MouseClick;
        /// the start and stop columns only seek.
        /// </summary>
        private void onListViewClick(object sender, EventArgs e)
        {
            string f = "[" + getName() + ".onListViewClick]";

            object[] tag = getEntityAndRange(MousePosition);
            if (tag == null)
            {
                _log.Info(f + " No click on item");
                return;
            }
            int col = getColumn(MousePosition);
            if (col < 0)
            {
                _log.Info(f + " No Column");
                return;
            }

            if (col == 0)
            {
                Range r = tag[1] as Range;
                if (r != null)
                {
                    // A start before zero means unknown; a start later than now is also refused,
                    // so the player is never sent into the future.
                    if (r.Start < 0 || r.Start > TimeUtils.DateTimeToLong(DateTime.Now))
                    {
                        _log.Info(f + " No Start");
                    }
                    else
                    {
                        if (PlayerEx != null)
                        {
                            PlayerEx.SetTimeFromExternal(r.Start);
                        }
                        else if (Player != null)
                        {
                            Player.setTimeFromAlarmCtrl(r.Start);
                        }
                    }
                }
                IEntity entity = tag[0] as IEntity;
                // The mouse data comes from the last mouse-down, because the Click event carries
                // none.
                EntityMouseEventArgs args = new EntityMouseEventArgs(entity, _mouseArgs);
                fireMouseClick(args);
                return;
            }

            Range rx = tag[1] as Range;
            if (rx == null)
            {
                _log.Info(f + " No range");
                return;
            }
            // Start and stop columns need a range, so layer rows that carry none end at the check
            // above.
            if (col == 1)
            {
                if (rx.Start < 0 || rx.Start > TimeUtils.DateTimeToLong(DateTime.Now))
                {
                    _log.Info(f + " No Start");
                }
                else
                {
                    if (PlayerEx != null)
                    {
                        PlayerEx.SetTimeFromExternal(rx.Start);
                    }
                    else if (Player != null)
                    {
                        Player.setTimeFromAlarmCtrl(rx.Start);
                    }
                }
            }
            if (col == 2)
            {
                // Unlike the start column, an invalid stop returns at once; the effect is the same
                // since nothing follows.
                if (rx.Stop < 0 || rx.Stop > TimeUtils.DateTimeToLong(DateTime.Now))
                {
                    _log.Info(f + " No Stop");
                    return;
                }

                if (PlayerEx != null)
                {
                    PlayerEx.SetTimeFromExternal(rx.Stop);
                }
                else if (Player != null)
                {
                    Player.setTimeFromAlarmCtrl(rx.Stop);
                }
            }
        }

        //Handles selecting Objects on item mouse down for dragging
        protected virtual void onListViewMouseDown(object sender, MouseEventArgs args)
        {
            // Stores the press for the click handler and, for a left press on a row with an
            // entity, sets up the drag threshold box; any other press clears the drag state.
            string f = "[" + getName() + ".onListViewMouseDown]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(f + " " + args);
            }
            _mouseArgs = args;

            // Converted to screen coordinates because getEntityAndRange works on screen points.
            Point p = lvCams.PointToScreen(new Point(args.X, args.Y));

            object[] tag = getEntityAndRange(p);

            if (args.Button == MouseButtons.Left && tag != null)
            {
                _log.Debug(f + " Mouse At ( " + args.X + " / " + args.Y + " )");
                _dragEntity = tag[0] as IEntity;
                if (_dragEntity == null)
                {
                    _log.Debug(f + " Not Clicked On Node");
                    _dragBox = Rectangle.Empty;
                    return;
                }
                Size dragSize = SystemInformation.DragSize;
                // The box spans the system drag size, centred on the press point. Moving out of
                // it starts the drag.
                _dragBox = new Rectangle(
                    new Point(args.X - (dragSize.Width / 2),
                              args.Y - (dragSize.Height / 2)),
                    dragSize);
            }
            else
            {
                _dragBox = Rectangle.Empty;
                _dragEntity = null;
            }
        }

        //Checks the mouse moving when we're clicking on an item.
        protected void onListViewMouseMove(object sender, MouseEventArgs args)
        {
            // A drag starts only while the left button is held, an entity was pressed and the
            // pointer has left the threshold box. DoDragDrop blocks until the drop ends, so the
            // custom cursor is created before it and disposed right after.
            string f = "[" + getName() + ".onListViewMouseMove]";
            if (args.Button == MouseButtons.Left
                && _dragEntity != null
                && _dragBox != Rectangle.Empty
                && !_dragBox.Contains(args.X, args.Y))
            {
                //Create a new instance of the DataObject class.
                DataObject dataObject = new DataObject(new DragDropObject(_dragEntity));

                _log.Debug(f + " Start DragDrop with [ " + _dragEntity.ID + " / " + _dragEntity.Name + " ]");
                Image img = null;
                // The drag cursor uses the entity's normal list icon when one was loaded;
                // otherwise null is passed.
                if (_dragEntity.MediaID >= 0 && _idToImageIndex.Contains(_dragEntity.MediaID))
                {
                    img = lvCams.SmallImageList.Images[(int)_idToImageIndex[_dragEntity.MediaID]];
                }
                startDragDrop(_dragEntity, img);
                DoDragDrop(dataObject, DragDropEffects.All);
                endDragDrop();
            }
        }

        /// <summary>
        /// Fetches the camera, alarm and local confirmation events of the current alarm
        /// synchronously on the UI thread, then shows them in the comment dialog with the alarm's
        /// ID. An error is shown to the user and the dialog is not opened.
        /// </summary>
        private void bComments_Click(object sender, EventArgs e)
        {
            string f = "[" + getName() + ".bComments_Click]";
            if (_currentAlarm == null)
            {
                _log.Warn(f + " _currentAlarm == null");
                return;
            }
            Utilities.StartAsyncOperation();
            List<IVSEventArgs> events;
            Error error = ds.CoreServiceHelper.GetIEventMgrProxy(_currentAlarm.InstallationID).
                GetEvents(
                    new long[] { _currentAlarm.EventID }, 
                    new EventType[] { EventType.ConfirmedByCamera, EventType.AlarmConfirmed, EventType.AlarmLocalConfirmed },
                    new long[0],
                    new long[0],
                    null,
                    -1, -1, -1,
                    out events);
            // Ended before the error check, so the operation is closed whether or not the query
            // succeeded.
            Utilities.EndAsyncOperation();
            if (error != Error.OK)
            {
                _log.Warn(f + " " + error);
                Utilities.ShowError(error);
                return;
            }

            _ucForm.setAlarmID(_currentAlarm.InstallationID, _currentAlarm.AlarmID);
            _ucForm.setEvents(events);
            _ucForm.ShowDialog(this);
        }

        /// <summary>
        /// Defers cursor creation to the host-supplied delegate; without one the drag still runs
        /// with the default cursor.
        /// </summary>
        protected void startDragDrop(IEntity entity, Image img)
        {
            string f = "[" + getName() + ".startDragDrop]";
            if (CreateDragDropCursor != null)
            {
                CreateDragDropCursor(entity, img);
                return;
            }
            _log.Warn(f + " No Delegate");
        }

        /// <summary>
        /// Counterpart of startDragDrop, called once DoDragDrop has returned.
        /// </summary>
        protected void endDragDrop()
        {
            string f = "[" + getName() + ".endDragDrop]";
            if (DisposeDragDropCursor != null)
            {
                DisposeDragDropCursor();
                return;
            }
            _log.Warn(f + " No Delegate");
        }

        /// <summary>
        /// Raises MouseClick with this control as sender. args.Entity is read for logging before
        /// the check, so the entity must not be null.
        /// </summary>
        protected virtual void fireMouseClick(EntityMouseEventArgs args)
        {
            string f = "[" + getName() + ".fireMouseClick]";
            _log.Debug(f + " " + args.Entity.Name + " " + args);
            if (MouseClick != null)
            {
                MouseClick(this, args);
            }
        }

        /// <summary>
        /// Same pattern as fireMouseClick, for the MouseDoubleClick delegate.
        /// </summary>
        protected virtual void fireMouseDoubleClick(EntityMouseEventArgs args)
        {
            string f = "[" + getName() + ".fireMouseDoubleClick]";
            _log.Debug(f + " " + args.Entity.Name + " " + args);
            if (MouseDoubleClick != null)
            {
                MouseDoubleClick(this, args);
            }
        }

        #endregion

        /// <summary>
        /// Prefix for all log lines of this control; derived controls can override it to tag their
        /// own output.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        #endregion

        #region internal classes

        /// <summary>
        /// State passed through BeginInvoke: the delegate that EndInvoke must be called on, and the
        /// alarm that was current when the request began.
        /// </summary>
        private class AsyncStateInfo
        {
            public GetAlarmRecordingDelegate Asynchronizer;
            public ds.ITriggeredAlarm Alarm;
            public AsyncStateInfo(GetAlarmRecordingDelegate asynchronizer, ds.ITriggeredAlarm alarm)
            {
                this.Asynchronizer = asynchronizer;
                this.Alarm = alarm;
            }
        }
        #endregion
    }
}
