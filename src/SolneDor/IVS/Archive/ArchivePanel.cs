/*
 * Drives archive playback for a group of registered cameras from one button bar, speed slider and
 * time bar, with one selected camera (_cam) leading the rest. Each camera's recorded spans are
 * loaded into a MediaSourceProxy cached in _mediaProxies; that cache is filled by prepareCamera
 * through GetMediaProxy on a pool thread and read by the range getters, all under lock(this).
 * GetRange runs a binary search (findRange, checkAdjacentRanges) over the cumulated ranges to say
 * whether a time lies in a recording and where that span or gap begins and ends. Playback,
 * stepping, seeking and the selected camera's time reports (setTimeFromCam) use those spans to
 * choose start points and to stop when the recording runs out; when synchronized, the other
 * cameras follow by Goto, Start or Pause. The constructor wires events and leaves _disposed true,
 * Init clears it, and MyDispose pauses everything and closes open AVI dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public class ArchivePanel : UserControl, IArchivePanel, IArchivePanel2
    {
        #region Logging

        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Separate logger names let the detailed findRange and Time-setter traces (_logExt) and
        /// the seek and step traces (_logTime) be switched on independently of the general _log.
        /// </summary>
        private static readonly ILog _logExt = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "_extended");
        private static readonly ILog _logProfile = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "_profiling");
        private static readonly ILog _logTime = LogManager.GetLogger("SolneDor.IVS.Archive_timeinfo");

        #endregion

        #region Constants

        /// <summary>
        /// Used as the control's Name and as the base result of getName, which prefixes the log
        /// tags in prepareCamera, GetMediaProxy and createLayer.
        /// </summary>
        private const string _class = "ArchivePanel";
        /// <summary>
        /// Serves three purposes: the deselect timer interval in milliseconds, the default snap
        /// distance in findStartPosition, and the shortest span that start() will stream rather
        /// than park on.
        /// </summary>
        private const int DESELECT = 250;

        /// <summary>
        /// Overridable so a derived panel's log tags carry its own name; the fixed
        /// "[ArchivePanel.x]" tags elsewhere do not use it.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        #endregion

        #region Controls

        protected SpeedControl speedControl1;
        protected ButtonControl buttonControl1;
        protected TimeControl timeControl1;

        private System.ComponentModel.IContainer components;

        #endregion

        #region IArchivePanel

        /// <summary>
        /// Every registered camera, in registration order; Register refuses to add a camera a
        /// second time, so each appears once.
        /// </summary>
        private IList<IArchiveCamera> _cams = new List<IArchiveCamera>();
        /// <summary>
        /// Captured once in MyInitializeComponent from the virtual hook and attached to every image
        /// export's ManualExportInfo; the base hook yields null.
        /// </summary>
        protected ManualExportInfo.GetAdditionalDataHandler _additionalData;

        /// <summary>
        /// The selected camera, or null. Only RegisterSelected sets it and only DeregisterSelected
        /// clears it; its time reports drive the time bar.
        /// </summary>
        protected IArchiveCamera _cam;
        /// <summary>
        /// Holds only AVI dialogs whose modal ShowDialog call is still running, so MyDispose can
        /// close them from under that call.
        /// </summary>
        private IList<AviExportDialog> _dialogs = new List<AviExportDialog>();

        // maps CameraID => MediaSourceProxy
        protected Dictionary<long, MediaSourceProxy> _mediaProxies;

        /// <summary>
        /// Created in MyInitializeComponent with the DESELECT interval; its tick handler only stops
        /// it again, so one Start yields at most one tick.
        /// </summary>
        private Timer _deselectTimer;
        /// <summary>
        /// Bounds of the selected camera's current span, written by reference through GetRange in
        /// startShowEveryFrame and setTimeFromCam. The initial -1 fails the "&gt; 0" tests in
        /// setTimeFromCam, which turns those range checks off until a span is cached.
        /// </summary>
        private long _rangeStart = -1;
        private long _rangeStop = -1;
        /// <summary>
        /// Overwritten by every range getter with the RangesValid of the proxy it read, so GetRange
        /// reads it directly after its own GetCumulatedRanges call.
        /// </summary>
        private bool _rangesValid;
        /// <summary>
        /// Time at which the ignore window opened (-1 when cleared); ignoreCamTime compares the
        /// current time against it.
        /// </summary>
        private long _ignoreCamTimeSet = -1;
        private bool _ignoreCamTime;
        /// <summary>
        /// True from construction until Init and again after MyDispose; while it is set, GetRange
        /// returns a fixed "no recording up to now" answer without touching the cache.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Time read by MyDispose before the subcontrols are torn down.
        /// </summary>
        private long _timeOnDispose = -1;

        #endregion

        #region Initialization

        /// <summary>
        /// The layout has to exist before MyInitializeComponent, because that step subscribes to
        /// events on the controls the layout creates.
        /// </summary>
        public ArchivePanel()
        {
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// The timer is stopped before it is disposed, and the field is nulled so that a later
        /// startDeselectTimer runs the tick handler directly instead of using a disposed timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (_deselectTimer != null)
                {
                    _deselectTimer.Stop();
                    _deselectTimer.Dispose();
                    _deselectTimer = null;
                }
            }

            base.Dispose(disposing);
        }


        #endregion

        #region Cleanup / Resource arbitration

        /// <summary>
        /// Teardown for reuse, separate from Dispose. The order matters: _disposed is set first so
        /// GetRange answers its fixed fallback while things are taken apart, and Time is read
        /// before the time control is disposed.
        /// </summary>
        public void MyDispose()
        {
            _log.Debug("[ArchivePanel.MyDispose]");
            _disposed = true;

            // Setting the button to Pause and calling playStateChanged pauses every registered
            // camera when synchronized, or otherwise only the selected one.
            buttonControl.PlayState = PlayState.Pause;
            playStateChanged();
            _timeOnDispose = Time;
            timeControl1.MyDispose();
            buttonControl1.MyDispose();
            speedControl1.MyDispose();

            // With the cache empty, the range getters return empty lists and GetMediaProxy would
            // rebuild proxies on demand.
            _mediaProxies.Clear();

            _deselectTimer.Stop();

            // Each dialog is disposed here while ShowAviDialog may still be waiting in its
            // showDialog call; that call then continues with the dialog removed from the list, and
            // the list is cleared below.
            foreach (AviExportDialog aed in _dialogs)
            {
                aed.MyDispose();
                aed.Hide();
                aed.Dispose();
            }
            _dialogs.Clear();
        }

        #endregion

        #region GUI-Events bzw. Control Event-Handling



        #endregion

        # region initialview

        /// <summary>
        /// Designer-style layout: resources supply positions and sizes, play state starts at Pause,
        /// speed at 1, and export start and stop at -1. The time control's ArchivePanel stays null
        /// until MyInitializeComponent sets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchivePanel));
            this.buttonControl1 = new SolneDor.IVS.Archive.ButtonControl();
            this.speedControl1 = new SolneDor.IVS.Archive.SpeedControl();
            this.timeControl1 = new SolneDor.IVS.Utils.TimeControl();
            this.SuspendLayout();
            // 
            // buttonControl1
            // 
            resources.ApplyResources(this.buttonControl1, "buttonControl1");
            this.buttonControl1.Name = "buttonControl1";

            this.buttonControl1.PlayState = SolneDor.IVS.Utils.PlayState.Pause;

            this.buttonControl1.Synchronized = false;
            // 
            // speedControl1
            // 
            resources.ApplyResources(this.speedControl1, "speedControl1");
            this.speedControl1.Name = "speedControl1";
            this.speedControl1.Speed = 1F;
            // 
            // timeControl1
            // 
            resources.ApplyResources(this.timeControl1, "timeControl1");
            this.timeControl1.ArchivePanel = null;
            this.timeControl1.DisplayRange = 0;
            this.timeControl1.ExportStart = -1;
            this.timeControl1.ExportStop = -1;
            this.timeControl1.Name = "timeControl1";
            this.timeControl1.Time = 0;
            // 
            // ArchivePanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonControl1);
            this.Controls.Add(this.timeControl1);
            this.Controls.Add(this.speedControl1);
            this.Name = _class;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Leaves _disposed true so GetRange returns only its fallback until Init is called. It
        /// creates the buttons in display order, subscribes the panel's handlers to the child
        /// controls, gives the time bar a back reference to the panel, and creates the proxy cache
        /// and the deselect timer. getAdditionalDataHandler is virtual and is called from the base
        /// constructor, so an override runs before the body of its own class's constructor.
        /// </summary>
        void MyInitializeComponent()
        {
            _disposed = true;
            buttonControl.CreateButtons(
                Buttons.Synchronize,
                Buttons.Separator,
                Buttons.PlayBackward,
                Buttons.StepBackward,
                Buttons.Pause,
                Buttons.StepForward,
                Buttons.PlayForward);

            buttonControl1.PlayStateChanged += playStateChanged;
            buttonControl1.SynchronizedChanged += synchronizedChanged;
            buttonControl1.StepForwardClicked += stepForwardClicked;
            buttonControl1.StepBackwardClicked += stepBackwardClicked;

            timeControl1.ArchivePanel = this;

            speedControl1.SpeedChanged += speedChanged;
            speedControl1.ShowEveryFrameChanged += showEveryFrameChanged;
            
            _mediaProxies = new Dictionary<long, MediaSourceProxy>();



            _deselectTimer = new Timer();
            _deselectTimer.Tick += new EventHandler(onDeselectTick);
            _deselectTimer.Interval = DESELECT;

            _additionalData = getAdditionalDataHandler();
        }

        /// <summary>
        /// Makes the panel live: range queries use real data from here on, and synchronized
        /// playback becomes the starting mode.
        /// </summary>
        public void Init() 
        {
            _disposed = false;
            timeControl1.Init();
            buttonControl1.Synchronized = true;            
        }

        #endregion

        #region Register & DeRegister

        /// <summary>
        /// Lets Register run Register_Asynchronizer through delegate BeginInvoke on a pool thread,
        /// so registration does not wait for ranges to load.
        /// </summary>
        private delegate void CameraDelegate(IArchiveCamera cam);

        /// <summary>
        /// A Windows Forms timer has to be started on the UI thread, so calls from other threads
        /// are sent there with Invoke, which blocks until the call completes. If the timer is
        /// already gone, the tick handler runs at once instead, and that handler only stops the
        /// timer.
        /// </summary>
        protected void startDeselectTimer()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(startDeselectTimer), new Object[] { });
                return;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.startDeselectTimer] Starting " + _deselectTimer + " with interval " + _deselectTimer.Interval);
            }

            if (_deselectTimer != null)
            {
                _deselectTimer.Start();
            }
            else
            {
                onDeselectTick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marshals to the UI thread for the same reason as startDeselectTimer; with no timer there
        /// is nothing to stop.
        /// </summary>
        protected void stopDeselectTimer()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(stopDeselectTimer), new Object[] { });
                return;
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.stopDeselectTimer] Stopping " + _deselectTimer);
            }

            if (_deselectTimer != null)
            {
                _deselectTimer.Stop();
            }
        }

        /// <summary>
        /// Always returns OK: a duplicate registration is only logged, while a new camera is added
        /// at once and its ranges are prepared and its position set on a pool thread, after this
        /// method has returned.
        /// </summary>
        public Error Register(IArchiveCamera cam)
        {
            _log.Debug("[ArchivePanel.Register] " + cam);

            if (_cams.Contains(cam))
            {
                _log.Warn("[ArchivePanel.Register] Try to Register an registered cam : " + cam);
            }
            else
            {
                _cams.Add(cam);

                CameraDelegate cameraDelegate = Register_Asynchronizer;
                cameraDelegate.BeginInvoke(cam, null, null);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.Register] Registered Cams : " + _cams.Count);
            }

            return Error.OK;
        }

        /// <summary>
        /// Refreshes every registered camera's proxy ranges in turn, and the time bar is redrawn
        /// after each one; this runs on the caller's thread and waits for all of them.
        /// </summary>
        private void UpdateAllTimeRanges()
        {
            foreach (IArchiveCamera cam in _cams)
            {
                UpdateTimeRange(cam.InstallationID, cam.CameraID);
            }
        }

        /// <summary>
        /// Does nothing when no camera is selected.
        /// </summary>
        public void UpdateTimeRange()
        {
            if (_cam != null)
            {
                UpdateTimeRange(_cam.InstallationID, _cam.CameraID);
            }            
        }

        /// <summary>
        /// Runs synchronously: the proxy's ranges are reloaded, and then the time bar redraws from
        /// them.
        /// </summary>
        public void UpdateTimeRange(Guid installationID, long cameraID)
        {
            prepareCamera(installationID, cameraID); 
         
            timeControl1.UpdateContent();
        }

        /// <summary>
        /// Called from Register_Asynchronizer on a pool thread, so it re-enters itself on the UI
        /// thread through Invoke. Exceptions from the camera are logged and swallowed, so one
        /// failing camera does not abort registration.
        /// </summary>
        private void invokeGoto(IArchiveCamera cam, GotoMode mode, long time)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new GotoDelegate(invokeGoto), new Object[] { cam, mode, time });
                return;
            }

            try
            {
                cam.Goto(mode, time);
            }
            catch (Exception e)
            {
                _log.Warn("[ArchivePanel.invokeGoto]", e);
            }
        }

        private delegate void GotoDelegate(IArchiveCamera cam, GotoMode mode, long time);

        /// <summary>
        /// Marshals to the UI thread like invokeGoto. The camera is started at the panel's current
        /// Time as read on the UI thread at that moment, after its signed speed has been applied.
        /// </summary>
        private void invokeStart(IArchiveCamera cam, float speed, long time)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new StartDelegate(invokeStart), new Object[] { cam, speed, time });
                return;
            }

            try
            {
                cam.SetStreamParameter(speed);
                cam.Start(Time);
            }
            catch (Exception e)
            {
                _log.Warn("[ArchivePanel.invokeStart]", e);
            }
        }

        private delegate void StartDelegate(IArchiveCamera cam, float speed, long time);

        /// <summary>
        /// Runs on a pool thread after Register. A failure to prepare the ranges is logged and the
        /// camera is still positioned. The selected camera redraws the time bar, clears the ignore
        /// window and jumps to Time. When synchronized and playing, a follower streams at the
        /// panel's speed, except in show-every-frame mode, where it is only moved, because
        /// setTimeFromCam moves followers frame by frame. In every other case the camera jumps to
        /// the nearest image at Time.
        /// </summary>
        public void Register_Asynchronizer(IArchiveCamera cam)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.Register_Asynchronizer] " + cam + " / " + cam.CameraID);
            }

            try
            {
                prepareCamera(cam.InstallationID, cam.CameraID); 
            }
            catch (Exception e)
            {
                _log.Error("[ArchivePanel.Register_Asynchronizer]", e);
            }
            if (_cam != null && cam == _cam)
            {
                timeControl1.UpdateContent();
                clearIgnoreCamTime();
                if (_log.IsDebugEnabled)
                {
                    _log.Debug("[ArchivePanel.Register_Asynchronizer] Set Cam time to " + Time + " / " + TimeUtils.LongToDateTime(Time));
                }
                invokeGoto(cam, GotoMode.Nearest, Time);
            }
            else if (this.synchronized)
            {
                if (this.isPlaying)
                {
                    if (showEveryFrame)
                    {
                        invokeGoto(cam, GotoMode.Nearest, Time);
                    }
                    else
                    {
                        invokeStart(cam, speed, Time);
                    }
                }
                else
                {
                    invokeGoto(cam, GotoMode.Nearest, Time);
                }
            }
            else
            {
                invokeGoto(cam, GotoMode.Nearest, Time);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.Register_Asynchronizer] End of Method for " + cam + " / " + cam.CameraID);
            }
        }

        /// <summary>
        /// Unknown cameras are only logged. Removing the selected camera also runs
        /// DeregisterSelected, which pauses all cameras and clears the selection.
        /// </summary>
        public Error Deregister(IArchiveCamera cam)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.Deregister] " + cam);
            }

            if (!_cams.Contains(cam))
            {
                _log.Warn("[ArchivePanel.Deregister] Try to Deregister an unregistered cam : " + cam);
            }
            else
            {
                _cams.Remove(cam);
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.Deregister] Registered Cams : " + _cams.Count);
            }

            if (cam == _cam)
            {
                DeregisterSelected(cam);
            }

            return Error.OK;
        }

        /// <summary>
        /// The camera becomes selected even if it was never registered, with only a warning. Any
        /// previous selection is deselected first, which pauses every registered camera, and then
        /// the pending deselect timer is stopped.
        /// </summary>
        public Error RegisterSelected(IArchiveCamera cam)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.RegisterSelected] " + cam);
            }

            if (!_cams.Contains(cam))
            {
                _log.Warn("[ArchivePanel.RegisterSelected] Try to set an unregistered cam : " + cam);
            }

            if (_cam != null && _cam != cam)
            {
                DeregisterSelected(_cam);
            }

            stopDeselectTimer();

            _cam = cam;

            RegisterSelected_Asynchronizer();

            return Error.OK;
        }

        /// <summary>
        /// Runs synchronously despite its name. If Register_Asynchronizer has not yet cached this
        /// camera's proxy, nothing happens here, and that method later takes its "cam == _cam"
        /// branch to position the camera. The cache is read under lock(this) because the pool
        /// thread may be adding to it.
        /// </summary>
        public void RegisterSelected_Asynchronizer()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.RegisterSelected_Asynchronizer] " + SelectedCamera.CameraID);
            }

            bool containsKey = false;
            lock (this)
            {
                containsKey = _mediaProxies.ContainsKey(_cam.CameraID);
            }

            if (containsKey)
            {
                // In an embedded configuration without synchronization, the time bar takes the
                // camera's own time, so the Goto below keeps the camera where it is; otherwise the
                // camera jumps to the panel's time.
                if (Configuration.Conf.IsEmbedded && !this.synchronized)
                {
                    timeControl.Time = _cam.Time;
                }
                timeControl1.UpdateContent();
                SelectedCamera.Goto(GotoMode.Nearest, Time);
            }
        }

        /// <summary>
        /// Ignored unless the camera is the current selection. Every registered camera is paused,
        /// not only this one. CameraStopped has to run before _cam is cleared, because it returns
        /// early for any camera other than _cam.
        /// </summary>
        public virtual Error DeregisterSelected(IArchiveCamera cam)
        {
            _log.Debug("[ArchivePanel.DeregisterSelected] " + cam);

            if (cam != _cam)
            {
                _log.Info("[ArchivePanel.DeregisterSelected] Ignore Request : " + cam + " != " + _cam);
                return Error.OK;
            }

            foreach (IArchiveCamera c in _cams)
            {
                c.Pause();
                c.PauseShowEveryFrame();
            }

            CameraStopped(_cam);

            _cam = null;

            timeControl1.OldCamDeselected();

            return Error.OK;
        }

        /// <summary>
        /// The only work on a tick is to stop the timer again.
        /// </summary>
        private void onDeselectTick(Object sender, EventArgs args)
        {
            _log.Debug("[ArchivePanel.onDeselectTick]");

            stopDeselectTimer();
        }

        /// <summary>
        /// Looks up the camera entity and builds its overlay layer through the CreateLayer
        /// delegate, returning early if either is missing. It then shows the image export dialog
        /// until the input is valid or the user cancels, runs the export synchronously behind the
        /// busy indicator, and reports the result.
        /// </summary>
        public void ShowImageExportDialog(Guid installationID, long camID, long mmdbID)
        {
            Error err;
            _log.Info("[ArchivePanel.ShowImageExportdialog] " + camID + " " + mmdbID);
            
            IEntity entity = CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, camID);
            if (entity == null)
            {
                _log.Warn("[ArchivePanel.ShowImageExportdialog] entity null");
                return;
            }

            UserLayer layer = createLayer(entity);
            if (layer == null)
            {
                _log.Warn("[ArchivePanel.ShowImageExportdialog] layer null");
                return;
            }

            ImageExportDialog ied = new ImageExportDialog();

            ied.isLocal = MultiMediaDBProxy.IsLocal(installationID, mmdbID);
            ied.Path = Configuration.Conf.ExportLocalPath;
            ied._realPanel = this;
            // Ranges come from the cache; for a camera not cached yet, the getters return empty
            // lists.
            ied._aRanges = GetAlarmRanges(camID);
            ied._nRanges = GetNormalRanges(camID);
            ied.layer = layer;
            ied.initialTime = Time;

            // A stored limit above zero switches the limit on with that value; zero or a negative
            // value leaves it off.
            int bandwidthLimit = ManualExporter.GetBandwidthLimit(mmdbID);
            if (bandwidthLimit > 0)
            {
                ied.UseBandwidthLimit = true;
                ied.BandwidthLimit = bandwidthLimit;
            }
            else
            {
                ied.UseBandwidthLimit = false;
            }

            // Saved bounds are reused only when UIUtilities says they are a valid position, for
            // example still on a connected screen.
            if (UIUtilities.IsPositionValid(Configuration.Conf.ExportDialogBounds))
            {
                ied.StartPosition = FormStartPosition.Manual;
                ied.Bounds = Configuration.Conf.ExportDialogBounds;
            }

            DialogResult dr;
            ManualExportInfo mei = new ManualExportInfo();
            bool ok = false;
            string desc = "";
            // Checks run in order (password, then tracks, path and range) and only the first
            // failing one is reported, after which the dialog is shown again. Cancel leaves the
            // loop with ok still false.
            do
            {
                dr = showDialog(ied);

                if (dr == DialogResult.OK)
                {
                    // A custom password has to be non-empty and typed the same way twice; with the
                    // standard password, both checks are skipped.
                    if (!ied.UseStandardPassword && (ied.Pass == null || ied.Pass == ""))
                    {
                        desc = Constants.GetString("ImageExport.PassEmpty");
                        ok = false;
                    }
                    else if (!ied.UseStandardPassword && ied.Pass != ied.PassRetyped)
                    {
                        desc = Constants.GetString("ImageExport.PassNotEqual");
                        ok = false;
                    }
                    else
                    {
                        if (!ied.ExportAlarmRecordings && !ied.ExportStandardRecordings)
                        {
                            desc = Constants.GetString("ImageExport.TrackNoSelection");
                            ok = false;
                        }
                        else
                        {
                            if (ied.Path == null || ied.Path == "")
                            {
                                desc = Constants.GetString("ImageExport.PathEmpty");
                                ok = false;
                            }
                            else
                            {
                                // A negative start or stop means the dialog has no export range
                                // selected.
                                if (ied.startTime < 0 || ied.stopTime < 0)
                                {
                                    desc = Constants.GetString("ImageExport.RangeEmpty");
                                    ok = false;
                                }
                                else
                                {
                                    ok = true;
                                }
                            }
                        }
                    }

                    if (!ok)
                    {
                        showInfo(Constants.GetString("ImageExport.InvalidMsg"), desc);
                    }
                    else
                    {
                        mei.TransferDataToClient = true;
                        mei.Cameras.Add(new EntityIdentifier(installationID, camID));
                        mei.UseStandardPassword = ied.UseStandardPassword;

                        if (!mei.UseStandardPassword)
                        {
                            // The password is hashed with Utilities.CreateMD5 before it is stored
                            // in the export info.
                            mei.Password = Utilities.CreateMD5(ied.Pass);
                        }

                        mei.StartTimestamp = ied.startTime;
                        mei.StopTimestamp = ied.stopTime;
                        mei.ExportStandardRecordung = ied.ExportStandardRecordings;
                        mei.ExportAlarmRecording = ied.ExportAlarmRecordings;

                        mei.CreateSubdirectories = false;

                        mei.LocalExportPath = ied.Path;
                        // When the limit is switched off, -1 is stored, and that is also the value
                        // written back as the stored limit just after the loop.
                        mei.BandwidthLimit = ied.UseBandwidthLimit ? ied.BandwidthLimit : -1;
                    }
                }
            }
            while (dr == DialogResult.OK && !ok);
            // Runs whether or not the dialog was confirmed; on Cancel it writes whatever limit the
            // untouched ManualExportInfo holds.
            ManualExporter.SetBandwidthLimit(mmdbID, mei.BandwidthLimit);

            // Bounds are saved even on Cancel, so the next dialog opens where this one was closed.
            Configuration.Conf.ExportDialogBounds = ied.Bounds;

            ied.Dispose();

            if (dr == DialogResult.OK)
            {
                // StartExport runs on this thread and waits for the export, so the busy indicator
                // covers the whole export.
                startAsyncOperation();

                Configuration.Conf.ExportLocalPath = mei.LocalExportPath;
                Configuration.Conf.ExportUseStandardPassword = mei.UseStandardPassword;
                // Attaches the handler captured at construction, which is null unless a derived
                // panel supplies one.
                mei.GetAdditionalData = _additionalData;

                ManualExporter manualExporter = new ManualExporter(mei);
                err = manualExporter.StartExport();
                if (err != Error.OK)
                {
                    // A camera with no archive (ClientArchiveNoContent) produces no error box here.
                    if ((int)err.Code != (int)ErrorCode.ClientArchiveNoContent)
                    {
                        Utilities.ShowError(manualExporter.LastErrorMsg, null, manualExporter.LastErrorDesc);
                    }
                }
                else
                {
                    desc = "";
                    double size = manualExporter.ExportedSize;

                    if (size > 0)
                    {
                        // Bytes are converted to GiB with three decimals, for example 1610612736 /
                        // 1073741824 gives "1.500" (the separator depends on the current culture).
                        string sizeInGB = String.Format("{0:N3}", (size / (double)(1024 * 1024 * 1024)));

                        try
                        {
                            // A resource string that does not fit String.Format throws
                            // FormatException, which is logged here, and the success box then
                            // shows an empty description.
                            desc = String.Format(Constants.GetString("ImageExport.SuccessDesc"), sizeInGB);
                        }
                        catch (Exception e)
                        {
                            _log.Warn("[ArchivePanel.ShowImageExportdialog]", e);
                        }
                    }
                    else
                    {
                        // A size of zero or less still ends in the success box below, with an
                        // empty description.
                        _log.Warn("[ArchivePanel.ShowImageExportdialog] ManualExportDialog.ExportedSize = " + manualExporter.ExportedSize);
                    }

                    showInfo(Constants.GetString("ImageExport.SuccessMsg"), desc);
                }

                endAsyncOperation();
            }
        }

        /// <summary>
        /// Fills the AVI export dialog with the camera's cached ranges, its layer and the requested
        /// frame size, and shows it modally. It is listed in _dialogs only while shown, so
        /// MyDispose can close it.
        /// </summary>
        public void ShowAviDialog(Guid installationID, long camID, int width, int height)
        {
            _log.Info("[ArchivePanel.ShowAviDialog] " + camID + " ( " + width + "x" + height + " )");

            IEntity entity = CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, camID); 
            if (entity == null)
            {
                _log.Warn("[ArchivePanel.ShowAviDialog] entity null");
                return;
            }

            UserLayer layer = createLayer(entity);
            if (layer == null)
            {
                _log.Warn("[ArchivePanel.ShowAviDialog] layer null");
                return;
            }

            AviExportDialog aed = new AviExportDialog();
            aed._realPanel = this;
            aed._aRanges = GetAlarmRanges(camID);
            aed._nRanges = GetNormalRanges(camID);
            aed.layerSize = new Size(width, height);
            aed.layer = layer;
            aed.initialTime = Time;

            if (UIUtilities.IsPositionValid(Configuration.Conf.AviDialogBounds))
            {
                aed.StartPosition = FormStartPosition.Manual;
                aed.Bounds = Configuration.Conf.AviDialogBounds;
            }

            _dialogs.Add(aed);
            DialogResult dr = showDialog(aed);

            Configuration.Conf.AviDialogBounds = aed.Bounds;

            // Removed from the list before the result is handled, so MyDispose will not dispose it
            // a second time.
            _dialogs.Remove(aed);

            if (dr == DialogResult.Cancel)
            {
                // If the user cancelled during an export, the dialog is briefly made visible so
                // FinishedAviExport can report the abort, and then hidden again before disposal.
                if (aed._exportInProgress)
                {
                    aed.Visible = true;
                    aed.FinishedAviExport(new Error(ErrorCode.ClientAviExportAborted));
                    aed.Visible = false;
                }
            }

            aed.MyDispose();
            aed.Dispose();
        }

        /// <summary>
        /// The panel takes no action of its own when an AVI export finishes.
        /// </summary>
        public void FinishedAviExport(Error error)
        {
        }
        #endregion

        #region IO

        /// <summary>
        /// Gets or creates the camera's proxy and reloads its ranges behind the busy indicator. The
        /// finally block keeps the indicator balanced when UpdateRanges throws, including when
        /// GetMediaProxy returns null for an unknown camera, and the exception then reaches the
        /// caller.
        /// </summary>
        private void prepareCamera(Guid installationID, long id)
        {
            String tag = "[" + getName() + ".prepareCamera]";

            _log.Debug(tag + " prepareCamera " + id);

            MediaSourceProxy msp = GetMediaProxy(installationID, id);

            startAsyncOperation();
            try
            {
                msp.UpdateRanges();
            }
            finally
            {
                endAsyncOperation();
            }
        }

        /// <summary>
        /// Accepts stream status reports from cameras and always returns OK without acting on them.
        /// </summary>
        public Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo ci)
        {
            return Error.OK;
        }

        /// <summary>
        /// Creates proxies on first use and caches them, keyed by camera ID alone; installationID
        /// is used only for the entity lookup. An unknown camera returns null and is not cached, so
        /// the next call repeats the lookup.
        /// </summary>
        public virtual MediaSourceProxy GetMediaProxy(Guid installationID, long camID)
        {
            String tag = "[" + getName() + ".GetMediaProxy]";
            MediaSourceProxy ret = null;

            // Tiles ask from their own threads while the selection reads the cache: both under
            // the lock RegisterSelected_Asynchronizer takes.
            lock (this)
            {
                if (_mediaProxies.ContainsKey(camID))
                {
                    ret = _mediaProxies[camID];
                }
                else
                {
                    IEntity entity = CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, camID);
                    if (entity != null)
                    {
                        ret = new MediaSourceProxy(entity);

                        _mediaProxies[camID] = ret;
                    }
                    else
                    {
                        _log.Info(tag + " Cannot create MediaSourceProxy, unknown camera : " + camID);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// This always returns a list, possibly empty, and never null. Each of these getters also
        /// overwrites _rangesValid with the validity of the proxy it read from. They read the cache
        /// under the lock GetMediaProxy fills it under, since the UI thread reads while a tile's
        /// registration adds.
        /// </summary>
        public IList<Range> GetCumulatedRanges(long id)
        {
            List<Range> ret = null;
            // The lock covers only the if/else statement that follows; the null-to-empty fallback
            // runs after the lock has been released.
            lock (this)
            if (!_mediaProxies.ContainsKey(id))
            {
                _log.Warn("[ArchivePanel.GetCumulatedRanges] ID " + id + " not in cache, should not happen");
            }
            else
            {
                MediaSourceProxy msp = _mediaProxies[id];
                _rangesValid = msp.RangesValid;
                ret = msp.GetCumulatedRanges();
            }

            if (ret != null)
            {
                return ret;
            }

            return new List<Range>();
        }

        /// <summary>
        /// Same pattern as GetCumulatedRanges, but for the normal recording ranges, which the
        /// export dialogs use.
        /// </summary>
        public IList<Range> GetNormalRanges(long id)
        {
            List<Range> ret = null;
            lock (this)
            if (!_mediaProxies.ContainsKey(id))
            {
                _log.Warn("[ArchivePanel.GetNormalRanges] ID " + id + " not in cache, should not happen");
            }
            else
            {
                MediaSourceProxy msp = _mediaProxies[id];
                _rangesValid = msp.RangesValid;
                ret = msp.GetNormalRanges();
            }

            if (ret != null)
            {
                return ret;
            }

            return new List<Range>();
        }

        /// <summary>
        /// Same pattern again, for the alarm ranges handed to the export dialogs.
        /// </summary>
        public IList<Range> GetAlarmRanges(long id)
        {
            List<Range> ret = null;
            lock (this)
            if (!_mediaProxies.ContainsKey(id))
            {
                _log.Warn("[ArchivePanel.GetAlarmRanges] ID " + id + " not in cache, should not happen");
            }
            else
            {
                MediaSourceProxy msp = _mediaProxies[id];
                _rangesValid = msp.RangesValid;
                ret = msp.GetAlarmRanges();
            }

            if (ret != null)
            {
                return ret;
            }

            return new List<Range>();
        }

        /// <summary>
        /// Fills start, stop and recording with the recorded span or the gap that holds time. The
        /// callers in this class ignore the returned Error, so on the error paths they keep the
        /// values they passed in, usually 0, 0 and false.
        /// </summary>
        public Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording)
        {
            // While disposed, the answer is always a gap from 0 to now, with no cache access.
            if (_disposed) 
            {
                _log.Info("[ArchivePanel.GetRange] disposed");

                start = 0;
                stop = TimeUtils.DateTimeToLong(System.DateTime.Now);
                recording = false;
                return Error.OK;
            }
            

            // An unregistered camera is still answered, as long as its proxy is cached.
            if (!_cams.Contains(cam))
            {
                _log.Warn("[ArchivePanel.GetRange] Try get Range for unregistered cam : " + cam);
            }

            lock (this)
            if (!_mediaProxies.ContainsKey(cam.CameraID))
            {
                _log.Error("[ArchivePanel.GetRange] No Data for cam : " + cam);
                return new Error(ErrorCode.MDSSeqInfoNotAvailable);
            }
            
            // _rangesValid is read after this call because the getter sets it from the proxy it
            // just read.
            IList<Range> rs = GetCumulatedRanges(cam.CameraID);
            if (!_rangesValid)
            {
                return new Error(ErrorCode.ClientArchiveRangesNotYetValid);
            }

            // The search covers the whole list; for an empty list stopIndex is -1, and the
            // first-call checks in findRange catch that case before any indexing.
            MyRange range = findRange(time, rs, 0, rs.Count - 1, true);
            recording = range.recording;
            start = range.start;
            stop = range.stop;

            _log.Debug("[ArchivePanel.GetRange] [ " + time + " ] " + recording + " [ " + start + " , " + stop + " ] [ " + TimeUtils.LongToDateTime(start) + " , " + TimeUtils.LongToDateTime(stop) + " ]");
            return Error.OK;
        }

        /// <summary>
        /// Result of a range lookup: recording tells whether the bounds belong to recorded material
        /// or to a gap; -1 means not yet set.
        /// </summary>
        private class MyRange
        {
            internal bool recording;

            internal MyRange() : this(false, -1, -1)
            {
            }

            internal long start = -1;
            internal long stop = -1;
            internal MyRange(bool b, long l1, long l2)
            {
                this.recording = b;
                this.start = l1;
                this.stop = l2;
            }

            public override string ToString()
            {
                return "MyRange " + (recording ? "Recording" : "No Recording") + " [ " + start + ", " + stop + " ] "
                    + "[ " + TimeUtils.LongToDateTime(start) + ", " + TimeUtils.LongToDateTime(stop) + " ]";
            }
        }

        /// <summary>
        /// Returns null for a null or empty list, which findRange treats as "no recording at all".
        /// </summary>
        private Range GetRange(IList<Range> ranges, int index)
        {
            if (ranges == null || ranges.Count == 0)
            {
                _log.Warn("[ArchivePanel.GetRange] Emtpy ranges Array");
                return null;
            }

            if (index < 0 && index > ranges.Count - 1)
            {
                _log.Warn("[ArchivePanel.GetRange] Bad index : " + index + " [ array length = " + ranges.Count + " ]");
                return null;
            }

            return ranges[index];
        }

        /// <summary>
        /// Widens the range at index into the whole run of ranges that touch end to end, walking
        /// backward while the neighbour's Stop equals the current Start and forward while the
        /// neighbour's Start equals the current Stop. For example, with [100,200], [200,300],
        /// [400,500] and index 1: walking back reaches index 0 and takes start 100; walking forward
        /// finds 300 != 400 and keeps stop 300, so the result is recording [100,300].
        /// </summary>
        private MyRange checkAdjacentRanges(IList<Range> ranges, int index)
        {
            Range r = GetRange(ranges, index);
            MyRange ret = new MyRange(true, r.Start, r.Stop);

            _log.Debug("[ArchivePanel.checkAdjacentRanges] " + ranges.Count + " / " + index);
            // Short cut for an interior range where neither neighbour touches it; a range with a
            // touching neighbour falls through to the walks.
            if (index > 0 && index < ranges.Count - 1)
            {
                if (GetRange(ranges, index - 1).Stop != r.Start
                    && GetRange(ranges, index + 1).Start != r.Stop)
                {
                    _log.Debug("[ArchivePanel.checkAdjacentRanges] Trivial : " + ret);
                    return ret;
                }
            }
            
            int lowerIndex = 0;
            int lowerBound = 0;
            int upperBound = ranges.Count - 1;

            Range cur, next;

            // The backward walk is skipped for the first range, which keeps its own Start.
            if (index != lowerBound)
            {
                lowerIndex = index - 1;
                cur = r;
                next = GetRange(ranges, lowerIndex);

                while (true)
                {
                    if (cur.Start != next.Stop)
                    {
                        ret.start = cur.Start;
                        break;
                    }
                    lowerIndex--;
                    if (lowerIndex <= lowerBound)
                    {
                        ret.start = next.Start;
                        break;
                    }
                    cur = next;
                    next = GetRange(ranges, lowerIndex);
                }
            }

            // The forward walk is skipped for the last range, which keeps its own Stop; lowerIndex
            // is reused here as the forward cursor.
            if (index != upperBound)
            {
                lowerIndex = index + 1;
                cur = r;
                next = GetRange(ranges, lowerIndex);

                while (true)
                {
                    if (cur.Stop != next.Start)
                    {
                        ret.stop = cur.Stop;
                        break;
                    }
                    lowerIndex++;
                    if (lowerIndex >= upperBound)
                    {
                        ret.stop = next.Stop;
                        break;
                    }
                    cur = next;
                    next = GetRange(ranges, lowerIndex);
                }
            }

            _log.Debug("[ArchivePanel.checkAdjacentRanges] " + ret);
            return ret;
        }

        /// <summary>
        /// Recursive binary search over ranges[startIndex..stopIndex]. It returns a recording span,
        /// merged with touching ranges, or a gap whose open ends are shown as 0 and long.MaxValue.
        /// firstCall turns on the boundary checks, which only the top-level call needs.
        /// </summary>
        private MyRange findRange(long time, IList<Range> ranges,
            int startIndex, int stopIndex, bool firstCall)
        {
            if (_logExt.IsDebugEnabled)
            {
                _logExt.Debug(String.Format("[ArchivePanel.findRange] {0} / {1}", time, TimeUtils.LongToDateTime(time)));
                _logExt.Debug(String.Format("[ArchivePanel.findRange] {0} [ {1} , {2} ]", firstCall, startIndex, stopIndex));
            }

            // Live edge: when time is within 5000 of now and no more than 5000 past the last
            // range's Stop, the last range is treated as still recording up to time + 1. For
            // example, with last = [a, now-3000] and time = now-1000, the answer is recording [a,
            // now-999].
            if (Math.Abs(TimeUtils.NowAsLong - time) < 5000 && ranges.Count > 0)
            {
                Range last = ranges[ranges.Count - 1];
                if (time - last.Stop < 5000)
                {
                    return new MyRange(true, last.Start, time + 1);
                }
            }
            
            if (firstCall)
            {
                // check lower bounds

                Range first = GetRange(ranges, 0);
                if (first == null)
                {
                    // No recording at all: a gap with nothing before and nothing after it.
                    return new MyRange(false, 0, long.MaxValue);
                }
                else if (time < first.Start)
                {
                    return new MyRange(false, 0, first.Start);
                }
                else if (time == first.Start)
                {
                    return new MyRange(true, first.Start, first.Stop);
                }

                // check upper bounds

                Range last = GetRange(ranges, ranges.Count - 1);
                // After the last range the gap is open-ended up to long.MaxValue; anywhere inside
                // the last range the answer is merged with any touching predecessors.
                if (time > last.Stop)
                {
                    return new MyRange(false, last.Stop, long.MaxValue);
                }
                else if (time == last.Stop)
                {
                    return new MyRange(true, last.Start, last.Stop);
                }
                else if (time >= last.Start)
                {
                    MyRange mr = checkAdjacentRanges(ranges, ranges.Count - 1);
                    return mr;
                }
            }

            // Two neighbouring indices remain. For example, with [100,200] and [300,400] and time
            // 250: 200 >= 250 fails and 300 <= 250 fails, so the answer is the gap [200,300].
            if ((stopIndex - startIndex) <= 1)
            {
                Range start = GetRange(ranges, startIndex);
                Range stop = GetRange(ranges, stopIndex);

                if (_logExt.IsDebugEnabled)
                {
                    _logExt.Debug("[ArchivePanel.findRange] " + startIndex + " " + start);
                    _logExt.Debug("[ArchivePanel.findRange] " + stopIndex + " " + stop);
                }

                if (start.Stop >= time)
                {
                    if (_logExt.IsDebugEnabled)
                    {
                        _logExt.Debug("[ArchivePanel.findRange] 1.1");
                    }

                    return checkAdjacentRanges(ranges, startIndex);
                }
                else if (stop.Start <= time)
                {
                    if (_logExt.IsDebugEnabled)
                    {
                        _logExt.Debug("[ArchivePanel.findRange] 1.2");
                    }

                    return checkAdjacentRanges(ranges, stopIndex);
                }
                else
                {
                    if (_logExt.IsDebugEnabled)
                    {
                        _logExt.Debug("[ArchivePanel.findRange] 1.3");
                    }

                    return new MyRange(false, start.Stop, stop.Start);
                }
            }
            else
            {
                // The midpoint stays inside both halves, for example 0..5 gives idx 2 and recurses
                // into 0..2 or 2..5, so the window shrinks until the base case above.
                int idx = (int)(stopIndex - startIndex) / 2 + startIndex;
                Range r = GetRange(ranges, idx);

                if (_logExt.IsDebugEnabled)
                {
                    _logExt.Debug("[ArchivePanel.findRange] [ " + idx + " ] " + r);
                }

                if (r.Start > time)
                {
                    return findRange(time, ranges, startIndex, idx, false);
                }
                else if (r.Stop < time)
                {
                    return findRange(time, ranges, idx, stopIndex, false);
                }
                else
                {
                    if (_logExt.IsDebugEnabled)
                    {
                        _logExt.Debug("[ArchivePanel.findRange] 2");
                    }

                    return checkAdjacentRanges(ranges, idx);
                }
            }
        }

        #endregion

        #region GUI Helper

        #region Async

        /// <summary>
        /// Starts the application-wide busy indicator; every call has to be matched by
        /// endAsyncOperation, which is why prepareCamera pairs them in try/finally.
        /// </summary>
        protected internal void startAsyncOperation()
        {
            Utilities.StartAsyncOperation();
        }

        protected internal void endAsyncOperation()
        {
            Utilities.EndAsyncOperation();
        }

        #endregion

        #region Message Box

        /// <summary>
        /// The message helpers below all pass their arguments through unchanged to Utilities;
        /// derived panels can call them because they are protected internal.
        /// </summary>
        protected internal void showError(Error err)
        {
            Utilities.ShowError(err);
        }

        protected internal void showError(string msg, Error error, string desc)
        {
            Utilities.ShowError(msg, error, desc);
        }

        protected internal void showInfo(string msg, string desc)
        {
            Utilities.ShowInfo(msg, desc);
        }

        protected internal DialogResult showQuestion(string msg, string desc, bool cancelOption)
        {
            return Utilities.ShowQuestion(msg, desc, cancelOption);
        }

        #endregion

        #region ShowDialog

        /// <summary>
        /// Modal display goes through Utilities.ShowDialog, which both export dialogs use.
        /// </summary>
        protected internal DialogResult showDialog(Form f)
        {
            return Utilities.ShowDialog(f);
        }

        #endregion

        #endregion

        #region UserLayer

        /// <summary>
        /// Supplied by the host; while it is unset, createLayer returns null and both export
        /// dialogs return before they are shown.
        /// </summary>
        public UserLayerDelegate CreateLayer { get; set; }

        internal UserLayer createLayer(IEntity entity)
        {
            string tag = "[" + getName() + ".createLayer]";

            if (CreateLayer == null)
            {
                _log.Warn(tag + " No Delegate");
                return null;
            }

            // The delegate is invoked through Utilities with the tag for logging, and its result
            // is cast to UserLayer.
            return (UserLayer)Utilities.CallDelegateWithResult(tag, CreateLayer, new object[] { entity });
        }

        #endregion

        #region ManualExportInfo Add Data
        /// <summary>
        /// Hook for derived panels to add extra data to image exports; the base panel adds none.
        /// </summary>
        protected virtual ManualExportInfo.GetAdditionalDataHandler getAdditionalDataHandler()
        {
            return null;
        }
        #endregion

        #region Public Methods & Properties

        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public bool Synchronized
        {
            get { return synchronized; }
        }

        /// <summary>
        /// Magnitude only; the sign for the playback direction comes from the internal speed
        /// property.
        /// </summary>
        public float Speed
        {
            get { return absSpeed; }
        }

        public IArchiveCamera SelectedCamera
        {
            get { return _cam; }
        }

        /// <summary>
        /// Null when nothing is selected or when the selected camera's proxy is not cached yet. The
        /// lock covers only the if, but the lookup happens inside it.
        /// </summary>
        public MediaSourceProxy SelectedProxy
        {
            get 
            {
                lock (this)
                if (_cam != null && _mediaProxies.ContainsKey(_cam.CameraID))
                {
                    return _mediaProxies[_cam.CameraID];    
                }
                
                return null;
            }
        }

        /// <summary>
        /// Reads the time bar. The setter is how the selected camera reports its time, and it goes
        /// through setTimeFromCam, which may ignore the value or stop playback instead of moving
        /// the bar.
        /// </summary>
        public long Time
        {
            get { return timeControl1.Time; }
            set
            {
                _logExt.Debug("[ArchivePanel.Time.set] Time From Camera : " + value + " / " + TimeUtils.LongToDateTime(value));
                setTimeFromCam(value);
            }
        }

        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Formats an ID as "[id] [name]", or as "[id] [Null]" when the local entity lookup finds
        /// nothing; for example 42 with name Gate gives "[42] [Gate]".
        /// </summary>
        private string FormatID(long id)
        {
            IEntity entity = CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy().GetLocalEntity(id);

            if (entity == null)
            {
                return String.Format("[{0}] [Null]", id);
            }

            return String.Format("[{0}] [{1}]", id, entity.Name);
        }

        /// <summary>
        /// Outside callers seek the same way the alarm control does, refreshing ranges first when
        /// the time lies beyond the last known time.
        /// </summary>
        public virtual void SetTimeFromExternal(long l)
        {
            setTimeFromAlarmCtrl(l);
        }

        /// <summary>
        /// Applies the new speed to the cameras through speedChanged, which does nothing unless
        /// playing with a selection.
        /// </summary>
        public void SetSpeedFromExternal(float f)
        {
            speedControl1.Speed = f;
            speedChanged();
        }
        
        /// <summary>
        /// Each external play-state setter changes the button state and then calls
        /// playStateChanged, which drives the cameras.
        /// </summary>
        public void SetPlayFromExternal()
        {
            buttonControl.PlayState = PlayState.PlayForward;
            playStateChanged();
        }

        public void SetPlayBackwardsFromExternal()
        {
            buttonControl.PlayState = PlayState.PlayBackward;
            playStateChanged();
        }

        public void SetPauseFromExternal()
        {
            buttonControl.PlayState = PlayState.Pause;
            playStateChanged();
        }

        /// <summary>
        /// Acts only on a real change, so repeated calls do not restart or pause the followers
        /// again.
        /// </summary>
        public void SetSynchronizedFromExternal(bool isSynchronized)
        {
            if (synchronized != isSynchronized)
            {
                buttonControl1.Synchronized = isSynchronized;
                synchronizedChanged();
            }
        }

        /// <summary>
        /// External single steps share the button handlers, including their pause-first behaviour.
        /// </summary>
        public void SingleStepForwardFromExternal()
        {
            stepForwardClicked(); 
        }

        public void SingleStepBackwardFromExternal()
        {
            stepBackwardClicked();
        }

        #endregion

        #region Properties

        internal SpeedControl speedControl
        {
            get { return speedControl1; }
        }

        internal ButtonControl buttonControl
        {
            get { return buttonControl1; }
        }

        internal TimeControl timeControl
        {
            get { return timeControl1; }
        }

        /// <summary>
        /// FastForward, which playStateChanged ignores, counts as not playing.
        /// </summary>
        internal bool isPlaying
        {
            get { return playState == PlayState.PlayForward || playState == PlayState.PlayBackward; }
        }

        internal bool synchronized
        {
            get { return buttonControl1.Synchronized; }
        }

        internal PlayState playState
        {
            get { return buttonControl1.PlayState; }
        }

        /// <summary>
        /// The signed speed is positive only for PlayForward; backward and every other state give
        /// the negative value, for example 2 becomes -2.
        /// </summary>
        internal float speed
        {
            get { return playState == PlayState.PlayForward ? absSpeed : -absSpeed; }
        }

        internal float absSpeed
        {
            get { return speedControl1.Speed; }
        }

        internal bool showEveryFrame
        {
            get { return speedControl.ShowEveryFrame; }
        }

        #endregion

        #region View Identity

        /// <summary>
        /// Opens a 1000-long window in which setTimeFromCam drops the times the camera reports; the
        /// step handlers open it when a click finds no image.
        /// </summary>
        private void setIgnoreCamTime()
        {
            this._ignoreCamTime = true;
            this._ignoreCamTimeSet = TimeUtils.NowAsLong;
        }

        private void clearIgnoreCamTime()
        {
            this._ignoreCamTime = false;
            this._ignoreCamTimeSet = -1;
        }

        /// <summary>
        /// The window has expired once 1000 has passed since it opened. For example, opened at T, a
        /// report at T+400 is ignored and one at T+1200 is accepted; the flag stays set until
        /// cleared.
        /// </summary>
        private bool ignoreCamTime()
        {
            if (!this._ignoreCamTime)
            {
                return false;
            }

            return TimeUtils.NowAsLong - this._ignoreCamTimeSet < 1000;
        }

        /// <summary>
        /// A jump past the time bar's LastTime may point to recordings that are not loaded yet, so
        /// all ranges are reloaded before the bar and the cameras move.
        /// </summary>
        internal void setTimeFromAlarmCtrl(long l)
        {
            if (l > timeControl1.LastTime)
            {
                startAsyncOperation();
                UpdateAllTimeRanges();
                endAsyncOperation();
            }

            timeControl1.Time = l;

            SetTimeFromTimeCtrl(l);
        }

        /// <summary>
        /// Sets the button to Pause directly, without playStateChanged, so the cameras are paused
        /// here explicitly: the selected one always, and the others only when synchronized.
        /// </summary>
        public void SetTimeFromTimeCtrl(long l)
        {
            buttonControl.PlayState = PlayState.Pause;
            
            if (_cam != null)
            {
                _cam.Pause();
                _cam.Goto(GotoMode.Nearest, l);

                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.SetTimeFromTimeCtrl Camera " + _cam.CameraID + " Goto " + l + " / " + TimeUtils.LongToDateTime(l));
                }
            }

            if (synchronized && _cams != null)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        cam.Pause();
                        cam.Goto(GotoMode.Nearest, l);
                    }
                }
            }
        }

        /// <summary>
        /// Handles each time the selected camera reports. The span query is repeated only when l
        /// leaves the cached [_rangeStart, _rangeStop], and that query refreshes the cache through
        /// ref. For example, with span [1000,2000] and l = 2100, the query runs; a gap stops
        /// playback, while a recording replaces the cached span. A time past the time bar's
        /// LastTime also stops playback.
        /// </summary>
        protected internal virtual void setTimeFromCam(long l)
        {
            if (ignoreCamTime())
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.setTimeFromCam] Ignore " + l + " / " + TimeUtils.LongToDateTime(l));
                }

                return;
            }

            bool stop = false;
            bool recording = false;

            if (SelectedCamera != null
                && _rangeStart > 0
                && l < _rangeStart)
            {
                GetRange(this.SelectedCamera, l, ref _rangeStart, ref _rangeStop, ref recording);
                if (!recording)
                {
                    stop = true;
                }
            }

            if (SelectedCamera != null
                && _rangeStop > 0
                && l > _rangeStop)
            {
                GetRange(this.SelectedCamera, l, ref _rangeStart, ref _rangeStop, ref recording);
                if (!recording)
                {
                    stop = true;
                }
            }
            
            if (SelectedCamera != null)
            {
                if (l > timeControl.LastTime)
                {
                    stop = true;
                }
            }
            
            // When stopping, the time bar keeps its last value. The selected camera is paused
            // here, and CameraStopped pauses the button and the followers.
            if (stop)
            {
                _log.Info("[ArchivePanel.setTimeFromCam] Stopping Cam, out of range : " + l + " / " + TimeUtils.LongToDateTime(l));

                this.SelectedCamera.Pause();
                this.SelectedCamera.PauseShowEveryFrame();

                this.CameraStopped(SelectedCamera);

                return;
            }

            if (_logTime.IsDebugEnabled)
            {
                _logTime.Debug("[ArchivePanel.setTimeFromCam] Set TimeControl Time " + l + " / " + TimeUtils.LongToDateTime(l));
            }

            timeControl.Time = l;
            
            // Followers are moved frame by frame only while paused or in show-every-frame mode; a
            // streaming follower runs on its own clock.
            if (synchronized && playState == PlayState.Pause && _cams != null)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        cam.Goto(GotoMode.Nearest, l);
                    }
                }
            }

            if (synchronized && isPlaying && showEveryFrame && _cams != null)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        cam.Goto(GotoMode.Nearest, l);
                    }
                }
            }
        }

        /// <summary>
        /// Only the selected camera's stop counts. The button is set to Pause without
        /// playStateChanged, and when synchronized the followers are paused; pausing the selected
        /// camera itself is left to the caller.
        /// </summary>
        public Error CameraStopped(IArchiveCamera camera)
        {
            if (camera != _cam)
            {
                return Error.OK;
            }

            buttonControl.PlayState = PlayState.Pause;

            _log.Info("[ArchivePanel.CameraStopped]  " + camera.CameraID + " [ " + Time + " / " + TimeUtils.LongToDateTime(Time) + " ]");

            if (synchronized)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != camera)
                    {
                        cam.PauseShowEveryFrame();
                        cam.Pause();
                    }
                }
            }

            return Error.OK;
        }

        /// <summary>
        /// Applies the signed speed only while playing with a selection. If the selected camera
        /// refuses, only the button goes back to Pause. In show-every-frame mode the followers get
        /// no speed, because setTimeFromCam moves them.
        /// </summary>
        internal void speedChanged()
        {
            if (!isPlaying)
            {
                return;
            }

            _log.Debug("[ArchivePanel.speedChanged] " + speed);

            if (SelectedCamera == null)
            {
                return;
            }

            Error err;

            if (showEveryFrame)
            {
                err = SelectedCamera.SetStreamParameterForShowEveryFrame(speed);
            }
            else
            {
                err = SelectedCamera.SetStreamParameter(speed);
            }

            if (err != Error.OK)
            {
                buttonControl.PlayState = PlayState.Pause;
                return;
            }

            if (synchronized && _cams != null && !showEveryFrame)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        cam.SetStreamParameter(speed);
                    }
                }
            }
        }

        /// <summary>
        /// Turning synchronization on starts the followers streaming at Time if playing, or moves
        /// them to Time if paused; both are skipped in show-every-frame mode. Turning it off pauses
        /// every follower.
        /// </summary>
        internal void synchronizedChanged()
        {
            if (SelectedCamera == null)
            {
                return;
            }

            if (synchronized)
            {
                if (isPlaying)
                {
                    foreach (IArchiveCamera cam in _cams)
                    {
                        if (cam != SelectedCamera && !showEveryFrame)
                        {
                            cam.SetStreamParameter(speed);
                            cam.Start(Time);
                        }
                    }
                }
                else
                {
                    foreach (IArchiveCamera cam in _cams)
                    {
                        if (cam != SelectedCamera && !showEveryFrame)
                        {
                            cam.Goto(GotoMode.Nearest, Time);
                        }
                    }
                }
            }
            else
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        cam.Pause();
                        cam.PauseShowEveryFrame();
                    }
                }
            }
        }

        /// <summary>
        /// Switches mode during playback. Turning it on stops streaming on all cameras (or only the
        /// selected one when unsynchronized) and starts frame mode on the selected camera. Turning
        /// it off stops frame mode and restarts streaming at Time with the signed speed.
        /// </summary>
        internal void showEveryFrameChanged()
        {
            if (isPlaying && SelectedCamera != null)
            {
                if (showEveryFrame)
                {
                    if (synchronized)
                    {
                        foreach (IArchiveCamera cam in _cams)
                        {
                            cam.Stop();
                        }
                    }
                    else
                    {
                        SelectedCamera.Stop();
                    }

                    startShowEveryFrame();
                }
                else
                {
                    if (synchronized)
                    {
                        foreach (IArchiveCamera cam in _cams)
                        {
                            cam.StopShowEveryFrame();
                            cam.SetStreamParameter(speed);
                            cam.Start(Time);
                        }
                    }
                    else
                    {
                        SelectedCamera.StopShowEveryFrame();
                        SelectedCamera.SetStreamParameter(speed);
                        SelectedCamera.Start(Time);
                    }
                }
            }
        }

        internal void playStateChanged()
        {
            _log.Debug("[ArchivePanel.playStateChanged] " + playState);

            // With no selection the deselect timer is started, and the switch still runs; start
            // and startShowEveryFrame then report the missing selection themselves.
            if (SelectedCamera == null)
            {
                _log.Info("[ArchivePanel.playStateChanged] No Cam Registered");

                startDeselectTimer();
            }

            switch (playState)
            {
                case PlayState.PlayBackward:
                case PlayState.PlayForward:
                    if (showEveryFrame)
                    {
                        startShowEveryFrame();
                    }
                    else
                    {
                        start();
                    }
                    break;

                case PlayState.Pause:

                    if (synchronized && _cams != null)
                    {
                        foreach (IArchiveCamera cam in _cams)
                        {
                            cam.PauseShowEveryFrame();
                            cam.Pause();
                        }
                    }
                    else if (SelectedCamera != null)
                    {
                        SelectedCamera.PauseShowEveryFrame();
                        SelectedCamera.Pause();
                    }

                    break;

                // FastForward is accepted without changing any camera.
                case PlayState.FastForward:
                    break;
            }
        }

        /// <summary>
        /// Returns where playback should start, or -1 when there is nothing to play. The snap
        /// distance grows with speed: 250, above 2 it is 500, above 5 it is 1000. When time is
        /// inside a recording and that close to its end in the play direction, the next span is
        /// used. If the result is a gap, the time jumps to the gap's edge in the play direction.
        /// For example, going forward at speed 1 from 1990 in [1000,2000], the query at 2001 finds
        /// the gap [2000,3000], so the result is 3000.
        /// </summary>
        internal long findStartPosition(IArchiveCamera cam, long time, bool next)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.findStartPosition] [ " + time + " / " + TimeUtils.LongToDateTime(time) + " ]");
            }
            long t = time;

            long t1 = 0;
            long t2 = 0;

            bool b = false;

            GetRange(cam, t, ref t1, ref t2, ref b);

            int rs = DESELECT;
            if (this.absSpeed > 2)
            {
                rs = 500;
            }

            if (this.absSpeed > 5)
            {
                rs = 1000;
            }

            if (next)
            {
                if (b && Math.Abs(t - t2) < rs)
                {
                    GetRange(cam, t2 + 1, ref t1, ref t2, ref b);
                }
            }
            else
            {
                if (b && Math.Abs(t - t1) < rs)
                {
                    GetRange(cam, t1 - 1, ref t1, ref t2, ref b);
                }
            }

            if (!b)
            {
                // Going backward uses the gap's start (the end of the earlier recording) when it
                // exists; going forward uses the gap's end unless it is open-ended. Otherwise no
                // image lies in that direction.
                if (speed < 0 && t1 > 0)
                {
                    t = t1;
                }
                else if (speed > 0 && t2 < long.MaxValue)
                {
                    t = t2;
                }
                else
                {
                    t = -1;
                    _log.Info("[ArchivePanel.findStartPosition] Ignore Click, no valid image");
                }
            }

            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.findStartPosition] return [ " + t + " / " + TimeUtils.LongToDateTime(t) + " ]");
            }
            return t;
        }

        /// <summary>
        /// Starts streaming playback from findStartPosition, or puts the button back to Pause when
        /// there is no selection, no start point, or an error from the selected camera. A span
        /// shorter than DESELECT is not streamed: everything is paused and the selected camera is
        /// parked on that span's edge, its start when going forward and its end when going
        /// backward, for example t1 for [5000,5100].
        /// </summary>
        internal void start()
        {
            if (SelectedCamera == null)
            {
                buttonControl.PlayState = PlayState.Pause;
                showInfo(Constants.GetString("Error.NoSelectionMsg"),
                    Constants.GetString("Error.NoSelectionDesc"));
                return;
            }

            long t = findStartPosition(SelectedCamera, Time, speed > 0);

            _log.Info("[ArchivePanel.start] Current Time: " + TimeUtils.LongToDateTime(Time) + " / " + Time);
            _log.Info("[ArchivePanel.start] Start At    : " + TimeUtils.LongToDateTime(t) + " / " + t);

            if (t < 0)
            {
                buttonControl.PlayState = PlayState.Pause;
                return;
            }

            clearIgnoreCamTime();

            Error err;

            long t1 = 0;
            long t2 = 0;

            bool b1 = false;

            GetRange(SelectedCamera, t, ref t1, ref t2, ref b1);
            if (t2 - t1 < DESELECT)
            {
                buttonControl1.PlayState = PlayState.Pause;
                if (synchronized)
                {
                    foreach (IArchiveCamera cam in _cams)
                    {
                        cam.PauseShowEveryFrame();
                        cam.Pause();
                    }
                }
                else
                {
                    SelectedCamera.Pause();
                    SelectedCamera.PauseShowEveryFrame();
                }

                t = speed > 0 ? t1 : t2;

                SelectedCamera.Goto(GotoMode.Nearest, t);

                return;
            }

            err = SelectedCamera.SetStreamParameter(speed);
            if (err != Error.OK)
            {
                buttonControl.PlayState = PlayState.Pause;
                return;
            }

            err = SelectedCamera.Start(t);
            if (err != Error.OK)
            {
                buttonControl.PlayState = PlayState.Pause;
                return;
            }

            // Followers start at the same position and speed; errors from followers do not
            // interrupt the loop or change the button.
            if (synchronized)
            {
                foreach (IArchiveCamera cam in _cams)
                {
                    if (cam != SelectedCamera)
                    {
                        err = cam.SetStreamParameter(speed);
                        if (err != Error.OK && cam == SelectedCamera)
                        {
                            buttonControl.PlayState = PlayState.Pause;
                            return;
                        }

                        err = cam.Start(t);
                        if (err != Error.OK && cam == SelectedCamera)
                        {
                            buttonControl.PlayState = PlayState.Pause;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike start(), a missing start point leaves the button state unchanged. The span at the
        /// start point is cached so setTimeFromCam can detect leaving it, and only the selected
        /// camera enters frame mode, because followers are moved through setTimeFromCam.
        /// </summary>
        internal void startShowEveryFrame()
        {
            if (SelectedCamera == null)
            {
                buttonControl.PlayState = PlayState.Pause;
                showInfo(Constants.GetString("Error.NoSelectionMsg"),
                    Constants.GetString("Error.NoSelectionDesc"));
                return;
            }

            long t = findStartPosition(SelectedCamera, Time, speed > 0);
            if (t < 0)
            {
                return;
            }

            bool b = false;

            GetRange(SelectedCamera, t, ref _rangeStart, ref _rangeStop, ref b);

            clearIgnoreCamTime();
            
            SelectedCamera.SetStreamParameterForShowEveryFrame(speed);
            SelectedCamera.StartShowEveryFrame(t);
        }

        /// <summary>
        /// Pauses playback first, then steps to the next image. At the exact end of a recording,
        /// for example Time 2000 in [1000,2000], the range at 2001 is used instead. Inside a
        /// recording it goes Next from Time + 1; in a gap with an end it goes Next from that end.
        /// With no image ahead, it opens the ignore window so late camera reports do not move the
        /// bar.
        /// </summary>
        internal void stepForwardClicked()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.stepForwardClicked] " + GotoMode.Next + " " + (Time + 1) + " " + TimeUtils.LongToDateTime((Time + 1)));
            }
            
            if (SelectedCamera == null)
            {
                showInfo(Constants.GetString("Error.NoSelectionMsg"),
                    Constants.GetString("Error.NoSelectionDesc"));
                return;
            }

            if (isPlaying)
            {
                buttonControl1.PlayState = PlayState.Pause;

                if (synchronized)
                {
                    foreach (IArchiveCamera cam in _cams)
                    {
                        cam.PauseShowEveryFrame();
                        cam.Pause();
                    }
                }
                else
                {
                    SelectedCamera.Pause();
                    SelectedCamera.PauseShowEveryFrame();
                }
            }

            long t1 = 0;
            long t2 = 0;

            bool b = false;

            if (_logTime.IsDebugEnabled)
            {
                _logTime.Debug("[ArchivePanel.stepForwardClicked] " + Time + " / " + TimeUtils.LongToDateTime(Time));
            }

            GetRange(SelectedCamera, Time, ref t1, ref t2, ref b);
            if (b && Time == t2)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepForwardClicked] b && this.Time == t2, get new range");
                }
                GetRange(SelectedCamera, Time + 1, ref t1, ref t2, ref b);
            }

            clearIgnoreCamTime();

            if (b)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepForwardClicked] b, Goto Next " + (Time + 1) + " / " + TimeUtils.LongToDateTime(Time + 1));
                }
                SelectedCamera.Goto(GotoMode.Next, Time + 1);
            }
            else if (t2 < long.MaxValue)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepForwardClicked] (! b) && t2 < max, Goto Nearest " + t2 + " / " + TimeUtils.LongToDateTime(t2));
                }
                SelectedCamera.Goto(GotoMode.Next, t2);
            }
            else
            {
                setIgnoreCamTime();
                _log.Info("[ArchivePanel.stepForwardClicked] Ignore Click, no valid image");
            }
        }

        /// <summary>
        /// Mirror of stepForwardClicked: at the exact start of a recording the range at Time - 1 is
        /// used. Inside a recording it goes Previous from Time - 1; in a gap with a start above
        /// zero it goes to the nearest image at that start, which is the end of the earlier
        /// recording. Otherwise it opens the ignore window.
        /// </summary>
        internal void stepBackwardClicked()
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("[ArchivePanel.stepBackwardClicked] " + GotoMode.Previous + " " + (Time - 1) + " " + TimeUtils.LongToDateTime((Time - 1)));
            }

            if (SelectedCamera == null)
            {
                showInfo(Constants.GetString("Error.NoSelectionMsg"),
                    Constants.GetString("Error.NoSelectionDesc"));
                return;
            }

            if (isPlaying)
            {
                buttonControl1.PlayState = PlayState.Pause;

                if (synchronized)
                {
                    foreach (IArchiveCamera cam in _cams)
                    {
                        cam.PauseShowEveryFrame();
                        cam.Pause();
                    }
                }
                else
                {
                    SelectedCamera.Pause();
                    SelectedCamera.PauseShowEveryFrame();
                }
            }

            long t1 = 0;
            long t2 = 0;

            bool b = false;

            if (_logTime.IsDebugEnabled)
            {
                _logTime.Debug("[ArchivePanel.stepBackwardClicked] " + Time + " / " + TimeUtils.LongToDateTime(Time));
            }

            GetRange(SelectedCamera, Time, ref t1, ref t2, ref b);
            if (b && Time == t1)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepBackwardClicked] b && this.Time == t2, get new range");
                }
                GetRange(SelectedCamera, Time - 1, ref t1, ref t2, ref b);
            }

            clearIgnoreCamTime();

            if (b)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepBackwardClicked] b, Goto Previous " + (Time - 1) + " / " + TimeUtils.LongToDateTime(Time - 1));
                }
                SelectedCamera.Goto(GotoMode.Previous, Time - 1);
            }
            else if (t1 > 0)
            {
                if (_logTime.IsDebugEnabled)
                {
                    _logTime.Debug("[ArchivePanel.stepBackwardClicked] (! b) && t1 > 0, Goto Nearest " + t1 + " / " + TimeUtils.LongToDateTime(t1));
                }
                SelectedCamera.Goto(GotoMode.Nearest, t1);
            }
            else
            {
                setIgnoreCamTime();
                _log.Info("[ArchivePanel.stepBackwardClicked] Ignore Click, no valid image");
            }
        }

        #endregion
    }
}
