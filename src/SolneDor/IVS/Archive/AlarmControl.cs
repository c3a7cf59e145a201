/*
 * Lets the user choose an alarm filter in a dialog, fetches matching alarm and recording events
 * from the core service, folds them into triggered-alarm entries and shows them in the embedded
 * summary list. A click on the button validates the dialog and starts an async operation. The
 * first callback handles manual recordings and the second handles alarm scenarios, and the results
 * are collected in _queriedEvents until the second callback hands them to the list and ends the
 * operation. Init instead loads the last hour synchronously. applyConfig and updateConfig copy
 * column widths and the dialog size between the controls and the shared Configuration.Conf.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Utils;

using System.Drawing;

namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public class AlarmControl : UserControl
    {
        #region Member
        private const string _class = "AlarmControl";
        /// <summary>
        /// Supplies the prefix used in every log message of this class; being virtual, a subclass
        /// can change that prefix.
        /// </summary>
        protected virtual string getName() { return _class; }
        private static readonly ILog _log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Separate logger for the parse and fetch timings written by the two callbacks, so timing
        /// output can be switched on without the rest of the debug log.
        /// </summary>
        private static readonly ILog _logProfiling =
         LogManager.GetLogger("SolneDor.IVS.Archive.Profiling");

        // private members:

        private delegate Error GetAlarmsDelegate(long start, long stop, List<Int64> szenarioIDs, string comment, int maxAlarmCount, out List<IVSEventArgs> events);
        /// <summary>
        /// Used by Init to re-run itself on the UI thread through Invoke.
        /// </summary>
        private delegate Error InitDelegate();

        /// <summary>
        /// Holds all filter state; every Filter* property reads it at call time, so a query
        /// reflects whatever the dialog contains when that property is read.
        /// </summary>
        private AlarmFilterDialog dialog;

        /// <summary>
        /// Timing fields shared by both callbacks. dtStart is set in the first callback just before
        /// BeginGetAlarms and read in the second to time the fetch; the parse timings reuse the
        /// same fields in between.
        /// </summary>
        private DateTime dtStart;
        private DateTime dtStop;

        private System.Windows.Forms.Button button1;
        private AlarmSummaryControl alarmSummaryControl1;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Designer setup must run first, because MyInitializeComponent reads button1.Text and
        /// calls into alarmSummaryControl1. Reading Handle in the log call makes WinForms create
        /// the window handle if it does not yet exist.
        /// </summary>
        public AlarmControl()
        {
            InitializeComponent();
            MyInitializeComponent();
            _log.Debug(this.Handle);
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cleanup of the summary control, separate from Dispose; it has to be called explicitly.
        /// </summary>
        public void MyDispose()
        {
            alarmSummaryControl1.MyDispose();
        }
        #endregion
        #endregion

        #region Initialization

        #region Designer Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmControl));
            this.alarmSummaryControl1 = new AlarmSummaryControl();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // alarmSummaryControl1
            // 
            resources.ApplyResources(this.alarmSummaryControl1, "alarmSummaryControl1");
            this.alarmSummaryControl1.FullRowSelect = true;
            this.alarmSummaryControl1.GridLines = true;
            this.alarmSummaryControl1.MultiSelect = false;
            this.alarmSummaryControl1.Name = "alarmSummaryControl1";
            this.alarmSummaryControl1.UseCompatibleStateImageBehavior = false;
            this.alarmSummaryControl1.View = System.Windows.Forms.View.Details;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // AlarmControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.button1);
            this.Controls.Add(this.alarmSummaryControl1);
            this.Name = AlarmControl._class;
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Initialize next components as components get initialized
        /// </summary>
        private void MyInitializeComponent()
        {
            dialog = new AlarmFilterDialog();
            dialog.Text = button1.Text;
            alarmSummaryControl1.MyInitializeComponent();
            SolneDor.IVS.Utils.UIUtilities.ApplyStyle(this);
        }

        /// <summary>
        /// Loads alarms synchronously for the last hour. For example, a call at 14:30 filters from
        /// 13:30 to 14:30. When called from another thread, it marshals itself to the UI thread and
        /// returns that call's Error. It stops at the first non-OK result from the summary control
        /// or getAlarms.
        /// </summary>
        public Error Init()
        {
            if (InvokeRequired)
            {
                return (Error)Invoke(new InitDelegate(Init));
            }

            dialog.FilterFromDate = DateTime.Now - new TimeSpan(1, 0, 0);
            dialog.FilterTillDate = DateTime.Now;

            Error error = alarmSummaryControl1.Init();
            if (error != Error.OK)
                return (error);

            List<ITriggeredAlarm> list;
            error = getAlarms(out list);
            if (error != Error.OK)
            {
                return (error);
            }
            setAlarms(list);
            return Error.OK;
        }

        /// <summary>
        /// Copies stored column widths only when the stored array has exactly one entry per column;
        /// five stored widths for six columns leave every column unchanged. A stored dialog size
        /// equal to Size.Empty counts as none and is skipped.
        /// </summary>
        public void applyConfig()
        {
            string _method = String.Concat("[", this.getName(), ".applyConfig]");
            if (_log.IsDebugEnabled) { _log.Debug(_method); }

            Configuration conf = Configuration.Conf;

            // Alarms Control
            if (conf.AlarmSummaryColumnWidth != null && conf.AlarmSummaryColumnWidth.Length == alarmSummaryControl1.Columns.Count)
            {
                for (int i = 0; i < conf.AlarmSummaryColumnWidth.Length; i++)
                {
                    alarmSummaryControl1.Columns[i].Width = conf.AlarmSummaryColumnWidth[i];
                }
            }
            if (conf.ArchiveAlarmSelectionDialogSize != Size.Empty)
            {
                dialog.Size = conf.ArchiveAlarmSelectionDialogSize;
            }
            dialog.updateUI();
        }

        /// <summary>
        /// Inverse of applyConfig: it replaces the stored width array with one sized to the current
        /// column count, so a later applyConfig always matches. It also records the dialog's
        /// current size.
        /// </summary>
        public void updateConfig()
        {
            string _method = String.Concat("[", this.getName(), ".applyConfig]");
            if (_log.IsDebugEnabled) { _log.Debug(_method); }

            Configuration conf = Configuration.Conf;

            // Alarms Control
            conf.AlarmSummaryColumnWidth = new int[alarmSummaryControl1.Columns.Count];
            for (int i = 0; i < conf.AlarmSummaryColumnWidth.Length; i++)
            {
                conf.AlarmSummaryColumnWidth[i] = alarmSummaryControl1.Columns[i].Width;
            }
            conf.ArchiveAlarmSelectionDialogSize = dialog.Size;
            dialog.updateConfiguration();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Synchronous query used by Init. With no alarm IDs selected, the service is not called
        /// and an empty list results. The comment filter is null and the count limit is -1. The
        /// method returns Error.OK on every path.
        /// </summary>
        internal Error getAlarms(out List<ITriggeredAlarm> list)
        {
            List<IVSEventArgs> events = new List<IVSEventArgs>();

            if (this.FilterAlarmIDs.Count > 0)
            {
                CoreServiceHelper.GetAlarms(this.FilterFrom,
                                        this.FilterTill,
                                        this.FilterAlarmIDs,
                                        null,
                                        -1,
                                        out events);
            }

            list = this.parseAlarms(events);
            return Error.OK;
        }

        /// <summary>
        /// Builds one entry per event ID in three passes over the same events. Triggers whose alarm
        /// the alarm manager knows become TriggeredAlarm entries; unknown ones are dropped.
        /// Confirmations then mark an existing entry as Processed and are ignored otherwise.
        /// Recording events come last, so they can override. For example, [triggered 7, confirmed
        /// 7, client recording 7 started] yields one processed TriggeredAlarm 7, whereas an
        /// AlarmRecordingStart with ID 7 would replace it.
        /// </summary>
        internal List<ITriggeredAlarm> parseAlarms(List<IVSEventArgs> events)
        {
            Dictionary<Int64, DefaultTriggeredAlarm> dictTriggeredAlarms = new Dictionary<long, DefaultTriggeredAlarm>();

            Predicate<IVSEventArgs> filterTriggeredAlarms = delegate(IVSEventArgs args) {
                return (long)args.Type == (long)EventType.AlarmTriggered;
            };
            Predicate<IVSEventArgs> filterConfirmedAlarms = delegate(IVSEventArgs args) {
                return (long)args.Type == (long)EventType.AlarmConfirmed;
            };
            Predicate<IVSEventArgs> filterManualRecording = delegate(IVSEventArgs args) {
                return (long)args.Type == (long)EventType.AlarmRecordingStart || (long)args.Type == (long)EventType.ClientAlarmRecording;
            };

            TriggeredAlarm newTriggeredAlarm;
            // The foreach casts every matching element to AlarmTriggeredArgs. A repeated trigger
            // ID overwrites the earlier entry.
            foreach (AlarmTriggeredArgs args in events.FindAll(filterTriggeredAlarms))
            {
                Alarm alarm = IAlarmMgrProxy.GetInstance().GetAlarm(args.InstallationID, args.SourceID);
                if (alarm == null)
                    continue;
                newTriggeredAlarm = new TriggeredAlarm(args, alarm);
                dictTriggeredAlarms[args.ID] = newTriggeredAlarm;
            }

            foreach (AlarmConfirmedArgs args in events.FindAll(filterConfirmedAlarms))
            {
                if (dictTriggeredAlarms.ContainsKey(args.ID))
                {
                    dictTriggeredAlarms[args.ID].Processed = true;
                }
            }

            foreach (IVSEventArgs args in events.FindAll(filterManualRecording))
            {
                // AlarmRecordingStart always takes the ID's slot. A ClientAlarmRecording is used
                // only when it marks a recording start and no entry with that ID exists yet.
                if ((long)args.Type == (long)EventType.AlarmRecordingStart)
                {
                    dictTriggeredAlarms[args.ID] = new ManualAlarmRecording(args);
                }
                else if ((long)args.Type == (long)EventType.ClientAlarmRecording && (((ClientAlarmRecordingArgs)args).StartedRecording) &&
                        !dictTriggeredAlarms.ContainsKey(args.ID))
                {
                    dictTriggeredAlarms[args.ID] = new ManualAlarmRecording(args);
                }
            }
            // Copies the dictionary values into a new list typed by the interface; the order
            // follows the dictionary's enumeration.
            return (new List<DefaultTriggeredAlarm>(dictTriggeredAlarms.Values).ConvertAll<ITriggeredAlarm>(delegate(DefaultTriggeredAlarm dta) { return dta; }));
        }

        public AlarmDetailsControl Details
        {
            get
            {
                return alarmSummaryControl1.Details;
            }
            set
            {
                alarmSummaryControl1.Details = value;
            }
        }

        public ArchivePanel Player
        {
            get
            {
                return alarmSummaryControl1.Player;
            }
            set
            {
                alarmSummaryControl1.Player = value;
            }
        }

        public ArchivePanelEx PlayerEx
        {
            get
            {
                return alarmSummaryControl1.PlayerEx;
            }
            set
            {
                alarmSummaryControl1.PlayerEx = value;
            }
        }

        /// <summary>
        /// Both bounds are converted with TimeUtils.DateTimeToLong, the time format the core
        /// service queries take.
        /// </summary>
        internal long FilterFrom
        {
            get
            {
                return (TimeUtils.DateTimeToLong(dialog.FilterFromDate));
            }
        }

        internal long FilterTill
        {
            get
            {
                return (TimeUtils.DateTimeToLong(dialog.FilterTillDate));
            }
        }

        internal bool FilterByName
        {
            get
            {
                return (dialog.AlarmFilterMode == dialog.ALARM_FILTER_BY_NAME);
            }
        }

        /// <summary>
        /// Chooses between the dialog's explicit scenario list and the priority range. In priority
        /// mode, each read queries the alarm manager again, and the click flow reads this property
        /// several times.
        /// </summary>
        internal List<EntityIdentifier> FilterAlarmIDs
        {
            get
            {
                if (FilterByName)
                {
                    return FilterByNameAlarmIDs;
                }
                else
                {
                    return FilterByPriorityAlarmIDs;
                }
            }
        }

        internal List<EntityIdentifier> FilterByNameAlarmIDs
        {
            get
            {
                return (dialog.FilterListAlarmIDs);
            }
        }

        internal List<EntityIdentifier> FilterByPriorityAlarmIDs
        {
            get
            {
                // Maps the dialog's priority levels to internal values, e.g. level 1 to 10 and
                // level 3 to 50. Matching keeps alarms from the highest setting's value up to the
                // lowest setting's value inclusive, so it matches only when the highest level maps
                // to the smaller number.
                int internalLowestPriority = -10 + 20 * dialog.LowestAlarmPriority;
                int internalHighestPriority = -10 + 20 * dialog.HighestAlarmPriority;

                List<Alarm> collAllAlarms = IAlarmMgrProxy.GetInstance().GetAlarms();

                List<Alarm> collMatchingAlarms = collAllAlarms.FindAll(delegate(Alarm alarm)
                {
                    return (alarm.Priority >= internalHighestPriority &&
                            alarm.Priority <= internalLowestPriority);
                });

                return collMatchingAlarms.ConvertAll(delegate(Alarm alarm)
                {
                    return new EntityIdentifier(alarm);
                });
            }
        }

        internal List<EntityIdentifier> FilterVideoSourceIDs
        {
            get
            {
                return (dialog.FilterListVideoSourceIDs);
            }
        }

        internal string FilterComment
        {
            get
            {
                return (dialog.FilterUserComment);
            }
        }

        /// <summary>
        /// Alarms collected over the running query
        /// </summary>
        private List<ITriggeredAlarm> _queriedEvents;

        private void setAlarms(List<ITriggeredAlarm> list)
        {
            alarmSummaryControl1.SetAlarms(list);
        }

        /// <summary>
        /// Shows the filter dialog and saves its settings even when the user cancels. The checks
        /// run in order, and a later failing check replaces the message of an earlier one. On any
        /// failure the user is informed and the dialog reopens through a recursive call. This
        /// repeats until the input is valid or cancelled.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string _method = String.Concat("[", this.getName(), ".button1_Click]");

            dialog.updateUI();
            DialogResult res = Utilities.ShowDialog(dialog);
            dialog.updateConfiguration();

            if (res != DialogResult.OK)
            {
                _log.Debug(_method + " User Canceled");
                return;
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(_method + " " + TimeUtils.LongToDateTime(this.FilterFrom));
                _log.Debug(_method + " " + TimeUtils.LongToDateTime(this.FilterTill));
                _log.Debug(_method + " " + (this.FilterByNameAlarmIDs == null ? "null" : this.FilterByNameAlarmIDs.Count.ToString()));
            }

            string message = null;
            string detail = null;
            // A start after the end and a start in the future share one message. If both hold, the
            // second check's detail text is the one shown.
            if (dialog.FilterFromDate > dialog.FilterTillDate)
            {
                _log.Warn(_method + " Bad Filter Dates : " + dialog.FilterFromDate + " > " + dialog.FilterTillDate);
                message = Constants.GetString("Error.FilterTimeMsg");
                detail = Constants.GetString("Error.FilterTime1Desc");
            }
            if (dialog.FilterFromDate > DateTime.Now)
            {
               _log.Warn(_method + " Bad Filter Dates : " + dialog.FilterFromDate + " > " + dialog.FilterTillDate);
                message = Constants.GetString("Error.FilterTimeMsg");
                detail = Constants.GetString("Error.FilterTime2Desc");
            }
            // Name mode needs at least one selected scenario unless manual recordings are
            // requested; manual recordings in turn need at least one video source.
            if (dialog.AlarmFilterMode == dialog.ALARM_FILTER_BY_NAME && dialog.FilterListCount == 0 && !dialog.FilterManualAlarmRecordings)
            {
                _log.Warn(_method + " No Alarmszenarios selected");
                message = Constants.GetString("Error.FilterAlarmCountMsg");
                detail = Constants.GetString("Error.FilterAlarmCountDesc");
            }
            if (dialog.FilterManualAlarmRecordings && dialog.FilterListVideoSourceIDs.Count == 0)
            {
                _log.Warn(_method + " No VideoSources selected");
                message = Constants.GetString("Error.FilterVideoSourcesCountMsg");
                detail = Constants.GetString("Error.FilterVideoSourcesCountDesc");
            }
            if (message != null)
            {
                Utilities.ShowInfo(message, detail);
                button1_Click(this, EventArgs.Empty);
                return;
            }
            // Paired with EndAsyncOperation in button1_Callback_2, which ends the chain, whether
            // it is called directly or as the BeginGetAlarms callback.
            Utilities.StartAsyncOperation();

            // Fresh accumulator that both callbacks append to before the second callback displays
            // it.
            this._queriedEvents = new List<ITriggeredAlarm>();

            if (dialog.FilterManualAlarmRecordings)
            {
                List<EventType> eventTypes = new List<EventType>();
                eventTypes.Add(EventType.AlarmRecordingStart);
                // ClientAlarmRecording events are requested only when no comment filter is set;
                // with a comment, only AlarmRecordingStart is asked for.
                if (string.IsNullOrEmpty(this.FilterComment))
                {
                    eventTypes.Add(EventType.ClientAlarmRecording);
                }

                CoreServiceHelper.BeginGetEvents(
                    button1_Callback_1,
                    this.FilterFrom,
                    this.FilterTill,
                    eventTypes,
                    this.FilterVideoSourceIDs,
                    this.FilterComment,
                    Configuration.Conf.MaxAlarmsInArchive);
            }
            else
            {
                // Called directly with empty lists so that the non-recording path goes through the
                // same chain as an async reply.
                button1_Callback_1(new List<KeyValuePair<Guid, Error>>(), new List<IVSEventArgs>());
            }
        }

        /// <summary>
        /// Read only for the too-many-alarms message, so it shows the same limit that was passed to
        /// the queries.
        /// </summary>
        private int MAX_ALARM_COUNT
        {
            get
            {
                return Configuration.Conf.MaxAlarmsInArchive;
            }
        }

        /// <summary>
        /// First stage of the click chain. Each result is reported: a result-limit error is shown
        /// as information with the configured maximum, and any other non-OK value as an error.
        /// Parsing then continues with whatever events arrived.
        /// </summary>
        private void button1_Callback_1(List<KeyValuePair<Guid, Error>> results, List<IVSEventArgs> alarms)
        {
            string _method = String.Concat("[", this.getName(), ".button1_Callback_1]");

            foreach (KeyValuePair<Guid, Error> result in results)
            {
                if (result.Value.Code == ErrorCode.EvtResultLimitExceeded)
                {
                    _log.Info(_method + " " + result.Value);
                    Utilities.ShowInfo(
                        Constants.GetString("Error.TooManyAlarmsMsg"),
                        string.Format(Constants.GetString("Error.TooManyAlarmsDesc"), MAX_ALARM_COUNT));
                }
                else if (result.Value != Error.OK)
                {
                    _log.Warn(_method + " " + result.Value);
                    Utilities.ShowError(result.Value);
                }
            }

            List<ITriggeredAlarm> events = null;
            dtStart = DateTime.Now;
            events = this.parseAlarms(alarms);
            dtStop = DateTime.Now;
            if (_logProfiling.IsDebugEnabled)
                _logProfiling.Debug(_method + " Time for parsing events : " + (dtStop - dtStart).TotalMilliseconds + " ms");

            _log.Info(_method + " Got " + events.Count + " different Alarms");
            this._queriedEvents.AddRange(events);
            // Re-evaluates the filter; in priority mode this is empty when no alarm falls in the
            // range, and the chain then skips to the second stage.
            if (this.FilterAlarmIDs.Count > 0)
            {
                dtStart = DateTime.Now;
                CoreServiceHelper.BeginGetAlarms(button1_Callback_2,
                                        this.FilterFrom,
                                        this.FilterTill,
                                        this.FilterAlarmIDs,
                                        this.FilterComment,
                                        Configuration.Conf.MaxAlarmsInArchive);
            }
            else
            { // There is nothing left to download. Return
                button1_Callback_2(new List<KeyValuePair<Guid, Error>>(), new List<IVSEventArgs>());
            }
        }

        /// <summary>
        /// Final stage: ends the async operation, reports per-result errors like the first stage
        /// and parses this batch on its own. Confirmations therefore only match triggers from the
        /// same batch. The combined results of both stages are then shown.
        /// </summary>
        private void button1_Callback_2(List<KeyValuePair<Guid, Error>> results, List<IVSEventArgs> events)
        {
            dtStop = DateTime.Now;

            string _method = String.Concat("[", this.getName(), ".button1_Callback_2]");
            if (_logProfiling.IsDebugEnabled)
                _logProfiling.Debug(_method + " Time for getting events : " + (dtStop - dtStart).TotalMilliseconds + " ms");

            Utilities.EndAsyncOperation();

            foreach (KeyValuePair<Guid, Error> result in results)
            {
                if (result.Value.Code == ErrorCode.EvtResultLimitExceeded)
                {
                    _log.Info(_method + " " + result.Value);
                    Utilities.ShowInfo(
                        Constants.GetString("Error.TooManyAlarmsMsg"),
                        string.Format(Constants.GetString("Error.TooManyAlarmsDesc"), MAX_ALARM_COUNT));
                }
                else if (result.Value != Error.OK)
                {
                    _log.Warn(_method + " " + result.Value);
                    Utilities.ShowError(result.Value);
                }
            }

            List<ITriggeredAlarm> list = null;
            dtStart = DateTime.Now;
            list = this.parseAlarms(events);
            dtStop = DateTime.Now;
            if (_logProfiling.IsDebugEnabled)
                _logProfiling.Debug(_method + " Time for parsing events : " + (dtStop - dtStart).TotalMilliseconds + " ms");

            _log.Info(_method + " Got " + list.Count + " different Alarms");
            this._queriedEvents.AddRange(list);

            // The whole accumulated list from both stages goes to the summary control in one call.
            setAlarms(this._queriedEvents);

            // The accumulator is emptied and released after handing over; the next click creates a
            // new one.
            this._queriedEvents.Clear();
            this._queriedEvents = null;

        }
        #endregion
    }
}
