/*
 * Shows one archived camera in a grid cell and plays it in four ways. Start/Pause/Stop give
 * playback paced by the camera, with the nm timer only moving the archive panel's clock through
 * gaps between frames. ShowEveryFrame playback lets the sef timer release each stored frame once a
 * virtual clock reaches its timestamp, Goto seeks a single frame, and AVI export writes the
 * footage to a file. A private state enum decides how OnNewImage, after marshalling to the UI
 * thread, routes each frame: stored for the sef timer, displayed, or displayed and then fed to the
 * export. prepareRangeStuff asks the archive panel for the recorded range around a time, and
 * updateRangeStuff re-queries at range edges and pauses the panel's selected camera when a
 * recording ends. Export either lets the renderer save frames itself or writes them through
 * AviExport with optional fades and watermark, and reports its result to the panel through
 * finishAviExport.
 */
using System;
using System.Windows.Forms;

using SolneDor.IVS;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Kept out of the designer toolbox; the class builds on CameraGridObject's display path and
    /// adds archive playback, range tracking, panel registration and export on top of it.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ArchiveCameraGridObject : CameraGridObject, IArchiveCamera
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Class name used in log prefixes and as the key for the per-class instance counters.
        /// </summary>
        private const string _class = "ArchiveCameraGridObject";
        /// <summary>
        /// Builds the log prefix as _class&lt;instance id,entity id&gt;, for example
        /// ArchiveCameraGridObject&lt;7,42&gt;, or with "no entity" in place of the ID when Entity
        /// is null.
        /// </summary>
        protected override string getName()
        {
            return _class + "<" + _instanceID + "," + (null != Entity ? "" + Entity.ID : "no entity") + ">";
        }
        /// <summary>
        /// Stays -1 until the constructor assigns a counter value or a generated ID; Dispose hands
        /// it back to DecreaseInstanceCounter when instance logging is on.
        /// </summary>
        private long _instanceID = -1;

        /// <summary>
        /// Container for both streaming timers, which are created with it, so disposing it disposes
        /// them as well.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The mode the control is in. OnNewImage, updateRangeStuff, the pause and stop guards and
        /// the export end logic all branch on it. Started, Paused and Stopped belong to
        /// camera-paced playback, the ShowEveryFrame values to timer-paced playback, and
        /// AviExporting to export.
        /// </summary>
        private enum ArchiveCameraUserState
        {
            Started = 0,
            Paused = 1,
            Stopped = 2,
            ShowEveryFrameStarted = 3,
            ShowEveryFramePaused = 4,
            ShowEveryFrameStopped = 5,
            AviExporting = 6
        }

        //
        // *** NetMeeting-Item Begin ***
        //
        private long virtualStreamingTime = 0;
        /// <summary>
        /// Starts as Stopped. Every play, pause, stop, Goto and export method rewrites it, and
        /// several of them refuse to act unless it holds one specific value.
        /// </summary>
        private ArchiveCameraUserState archiveCameraUserState;
        /// <summary>
        /// Timestamp of the last frame shown on the selected camera; OnNmStreamingTimerTick moves
        /// the panel clock only once the virtual time has run 2000 × speed past it.
        /// </summary>
        private long nmTimeLastImage = 0;
        /// <summary>
        /// Speed last passed to SetStreamParameter. Its sign picks the forward or backward range
        /// checks in Started state, and it scales the nm timer's step.
        /// </summary>
        private float showNmSpeed = 1.0f;
        /// <summary>
        /// Ticks every 40 while ShowEveryFrame runs, advancing the virtual clock and releasing the
        /// stored frame when the clock reaches it.
        /// </summary>
        private System.Windows.Forms.Timer sefStreamingTimer;
        /// <summary>
        /// Ticks every 1000 during Started playback. DefaultOnNewImage restarts it on each shown
        /// frame, so a tick only comes after a full interval without a new image.
        /// </summary>
        private System.Windows.Forms.Timer nmStreamingTimer;
        /// <summary>
        /// Speed for ShowEveryFrame. SetStreamParameterForShowEveryFrame refuses values from -0.1
        /// inclusive to 0.1 exclusive, so a stored value is never zero.
        /// </summary>
        private float showEveryFrameSpeed = 1.0f;
        //
        // *** NetMeeting-Item End ***
        //



        //
        // *** Archive Panel-Item Begin ***
        //
        private NewImageEventArgs savedImageEventArgs = null;
        /// <summary>
        /// Recorded range around the last queried time, written by ArchivePanel.GetRange through
        /// ref parameters. The defaults 0 and long.MaxValue mean no edge is hit before the first
        /// query returns.
        /// </summary>
        private long rangeStartTime = 0;
        private long rangeStopTime = long.MaxValue;
        /// <summary>
        /// True when the queried time lies inside a recording. Goto reads a frame only when it is
        /// set, and crossing a range edge pauses the camera only when it was set.
        /// </summary>
        private bool rangeRecording = false;
        //
        // *** Archive Panel-Item End ***
        //



        //
        // *** Unavailable Blob Handling ***
        //
        private IImageBlob unavailableBlob = null;
        //
        // *** Unavailable Blob Handling ***
        //



        //
        // *** ArchivePanel Registration ***
        //
        bool archivePanelRegistered = false;
        /// <summary>
        /// Set when RegisterSelected has been called and cleared by DeregisterSelected, so each of
        /// those panel calls happens once per transition.
        /// </summary>
        bool archivePanelRegisterSelected = false;
        /// <summary>
        /// Remembers a selected-registration request made before plain registration existed;
        /// setArchivePanelRegister replays it right after Register.
        /// </summary>
        bool archivePanelNeedsToBeRegisterSelected = false;
        //
        // *** ArchivePanel Registration ***
        //



        //
        // *** AVI-Export-Item Begin ***
        //
        private bool defaultaviExportStarted = false;
        /// <summary>
        /// Writer for the default export path only. It exists from OpenAvi until defaultAviEnd or
        /// defaultAviError closes it and sets it back to null.
        /// </summary>
        private AviExport aviExport = null;

        /// <summary>
        /// aviStart and aviStop bound the export by timestamp. aviTime is the timestamp that the
        /// next written frame stands for, and it moves on by aviDeltaTime per written frame.
        /// </summary>
        private long aviStart = 0;
        private long aviStop = 0;
        private long aviTime = 0;
        private int aviFramerate = 0;
        /// <summary>
        /// Span of one output frame, 1000 / framerate truncated to a whole number, for example 100
        /// at framerate 10.
        /// </summary>
        private long aviDeltaTime = 0;

        /// <summary>
        /// Last frame written, repeated by defaultOnNewAviImage to fill gaps up to the next frame's
        /// timestamp. It is null at the start, so no filler is written before the first frame.
        /// </summary>
        private System.Drawing.Image latestAviImage = null;

        /// <summary>
        /// Watermark parts. defaultStartExportAvi sets the text to the entity name, and the date
        /// and time flags start out enabled.
        /// </summary>
        private string watermarkText = "";
        private bool watermarkDate = true;
        private bool watermarkTime = true;
        //
        // *** AVI-Export-Item End ***
        //


        //
        // *** Special VideoServer behaviour
        //
        private ShowErrorDelegate _err;

        // ArchiveCameraGridObject
        //-------------------------------------------------------------------------------------------------

        //
        // Constructor
        //
        public ArchiveCameraGridObject(IEntity ent)
            : base(ent)
        {
            // With instance logging on, the ID comes from a per-class counter and the live count
            // is logged at Fatal level so it passes most level filters. Otherwise a plain
            // generated ID is used.
            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                
                string log_head = "[" + getName() + ".ctor]";
                log.Fatal(log_head + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else
            {
                _instanceID = Utilities.GenerateID();
                
                string log_head = "[" + getName() + ".ctor]";
            }
            
            // Must exist before the timers below, which are created into it.
            components = new System.ComponentModel.Container();

            //
            // *** NetMeeting-Item Begin ***
            //




            sefStreamingTimer = new System.Windows.Forms.Timer(components);
            // Both timers start disabled. Start enables the 1000 timer and StartShowEveryFrame
            // enables the 40 timer.
            sefStreamingTimer.Interval = 40;
            sefStreamingTimer.Enabled = false;
            sefStreamingTimer.Tick += new EventHandler(OnSefStreamingTimerTick);

            nmStreamingTimer = new System.Windows.Forms.Timer(components);
            nmStreamingTimer.Interval = 1000;
            nmStreamingTimer.Enabled = false;
            nmStreamingTimer.Tick += new EventHandler(OnNmStreamingTimerTick);

            archiveCameraUserState = ArchiveCameraUserState.Stopped;
            //
            // *** NetMeeting-Item End ***
            //


            //
            // *** Unavailable Blob Handling ***
            //
            getEntityMgrProxy().GetImageBlobByID(11004, out unavailableBlob);
            //
            // *** Unavailable Blob Handling ***
            //
            
            

        }

        protected override void Dispose(bool disposing)
        {
            string log_head = "[" + getName() + ".Dispose]";
            
            
            // Managed cleanup runs only when disposing is true. The timers are stopped and dropped
            // so that no tick reaches a disposed control, and the instance counter goes down;
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.Enabled = false;

                if (nmStreamingTimer != null)
                {
                    nmStreamingTimer.Enabled = false;
                    nmStreamingTimer.Dispose();
                    nmStreamingTimer = null;
                }

                if (sefStreamingTimer != null)
                {
                    sefStreamingTimer.Enabled = false;
                    sefStreamingTimer.Dispose();
                    sefStreamingTimer = null;
                }

                if (disposing && Cameras.Constants.EnableCameraInstanceLogging)
                {
                    Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                    
                    log.Fatal(log_head + " instance count: " + Utilities.GetInstanceCount(_class));
                }


            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Public entry to the protected Dispose(bool).
        /// </summary>
        public void DoDispose(bool disposing)
        {
            Dispose(disposing);
        }

        //
        // *** NetMeeting-Items Begin ***
        //
        public override Error Init()
        {
            // Opens the camera as an archive stream and then resets its speed to 1.0; only the
            // result of Init is returned.
            Error err = Init(StreamType.Archive);

            camera.SetStreamParameter(1.0f);

            return err;
        }

        /// <summary>
        /// Stores the speed for the nm timer and the range checks before passing it to the camera.
        /// The InvokeRequired check only logs and does not marshal, so callers must already be on
        /// the UI thread.
        /// </summary>
        public Error SetStreamParameter(float Speed)
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'SetStreamParameter' called where InvokeRequired !!!");
            }
            showNmSpeed = Speed;
            return (camera.SetStreamParameter(Speed));
        }

        /// <summary>
        /// Looks up the current user of the entity's installation and hands over to the full Start
        /// overload.
        /// </summary>
        public Error Start(long time)
        {
            IAuthMgrProxy proxy = CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
            long userID = proxy.UserInfo.ID;
            string userName = proxy.UserInfo.Name;
            string activeDirectoryUser = proxy.ActiveDirectoryUsername;
            return Start(time, userName, userID, activeDirectoryUser);
        }


        public Error Start(long Time, string UserName, long UserID, string ActiveDirectoryUser)
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'Start' called where InvokeRequired !!!");
            }

            // The state is set before prepareRangeStuff and before the camera starts, so range
            // checks and incoming frames already see Started.
            archiveCameraUserState = ArchiveCameraUserState.Started;

            // Record or Not Record
            prepareRangeStuff(Time);


            // Both clocks start at the requested time. From here the nm timer advances
            // virtualStreamingTime, and DefaultOnNewImage resyncs both clocks to each shown frame.
            nmTimeLastImage = Time;
            virtualStreamingTime = Time;
            nmStreamingTimer.Enabled = true;
            
            //
            // EVENT Logging (Start Playing Event)
            //
            
            try {
                // MediaTime reads this.Time, the camera's last image timestamp, not the requested
                // start time. A failure while building or announcing the event is only logged, and
                // playback goes ahead.
                IVSEventArgs args = new VideoSourceArchiveStartArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = UserID,
                    SolneDorUser = UserName,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = this.Time,
                    ActiveDirectoryUser = ActiveDirectoryUser
                };
                CoreServiceHelper.BeginAnnounce(args);
            } catch (Exception ex) {
                log.Error("Event logging for Play failed: ", ex );
            }

            // continueFrame is cleared before fresh starts and reads, as in the ShowEveryFrame,
            // Goto and export start paths.
            continueFrame = false;
            return camera.Start(Time);
        }

        public Error Pause()
        {
            // Falls back to ID -1 and the name "Unknown" when no user info is available, and logs
            // an error.
            UserInfo userInfo = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).UserInfo;
            long id = -1;
            string name = "Unknown";
            if (userInfo != null)
            {
                id = userInfo.ID;
                name = userInfo.Name;
            }
            else
            {
                log.Error("No Valid UserInfo while trying to execute Pause command in ArchiveCameraGridobject");
            }
            return Pause(name, id, CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID).ActiveDirectoryUsername);
        }

        public Error Pause(string UserName, long UserID, string activeDirectoryUser)
        {
            // Without a camera, Pause does nothing and reports success.
            if (null == camera)
            {
                return Error.OK;
            }

            if (Utilities.InvokeRequired)
            {
                log.Error("'Pause' called where InvokeRequired !!!");
            }

            // The nm timer is stopped before the state check. A call made outside Started
            // therefore still leaves it off, even though it returns Error.Unknown.
            nmStreamingTimer.Enabled = false;

            if (archiveCameraUserState != ArchiveCameraUserState.Started)
            {
                return Error.Unknown;
            }

            //
            // EVENT Logging (Pause Event)
            //
            try
            {
                // A pause is announced with the same stop event type that Stop uses.
                IVSEventArgs args = new VideoSourceArchiveStopArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = UserID,
                    SolneDorUser = UserName,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = Time,
                    ActiveDirectoryUser = activeDirectoryUser
                };
                CoreServiceHelper.BeginAnnounce(args);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }




            // The state becomes Paused after camera.Stop whatever error that call returns.
            Error err = camera.Stop();
            archiveCameraUserState = ArchiveCameraUserState.Paused;

            return err;
        }

        /// <summary>
        /// Looks up the current user the same way Start() does and hands over to the full Stop
        /// overload.
        /// </summary>
        public Error Stop()
        {
            IAuthMgrProxy proxy = CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
            long userID = proxy.UserInfo.ID;
            string userName = proxy.UserInfo.Name;
            string activeDirectoryUser = proxy.ActiveDirectoryUsername;
            return Stop(userName, userID, activeDirectoryUser);
        }

        // Stop
        //-------------------------------------------------------------------------------------------------
        public Error Stop(string UserName, long UserID, string activeDirectoryUser)
        {


            Error err = Error.OK;
            if (Utilities.InvokeRequired)
            {
                log.Error("'Stop' called where InvokeRequired !!!");
            }


            nmStreamingTimer.Enabled = false;

            // Stop only works from Started. After Pause it returns Error.Unknown and the state
            // stays Paused.
            if (archiveCameraUserState != ArchiveCameraUserState.Started)
            {
                return Error.Unknown;
            }

            //
            // EVENT Logging (Stop Event)
            //
            try
            {

                IVSEventArgs args = new VideoSourceArchiveStopArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = UserID,
                    SolneDorUser = UserName,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = Time,
                    ActiveDirectoryUser = activeDirectoryUser
                };
                CoreServiceHelper.BeginAnnounce(args);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }

            err = camera.Stop();
            archiveCameraUserState = ArchiveCameraUserState.Stopped;

            //VideoSource is about to stop. If a Background Image is set, the last Frame has to be replaced
            if (GridObject.SolneDorBackgroundImage != null )
            {
                // The background image goes through DefaultOnNewImage as an OK frame with an
                // invalid frame type, stamped with the last image time. In Stopped state
                // updateRangeStuff lets it through, so it replaces the last frame on screen.
                this.DefaultOnNewImage(this, new NewImageEventArgs(GridObject.SolneDorBackgroundImage, ((CameraEngine)camera).LastImageTimeStamp, (byte)FileType.FileTypeInvalid, Error.OK));
            }

            return err;
        }


        public Error SetStreamParameterForShowEveryFrame(float Speed)
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'SetStreamParameterForShowEveryFrame' called where InvokeRequired !!!");
            }
            // Rejects speeds where -0.1 <= Speed < 0.1: for example 0.05 and -0.1 return
            // Error.Unknown, while 0.1 and -0.2 are stored. Nothing is sent to the camera; the
            // value only sets the pace of the sef timer.
            if ((Speed < 0.1 && Speed >= -0.1))
            {
                return Error.Unknown;
            }

            showEveryFrameSpeed = Speed;
            return Error.OK;
        }

        public Error StartShowEveryFrame(long Time)
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'StartShowEveryFrame' called where InvokeRequired !!!");
            }

            archiveCameraUserState = ArchiveCameraUserState.ShowEveryFrameStarted;

            // The sef timer and the virtual clock start at the requested time. Any frame stored by
            // an earlier run is dropped, so the timer waits for the read below.
            sefStreamingTimer.Interval = 40;
            sefStreamingTimer.Enabled = true;
            this.virtualStreamingTime = Time;
            savedImageEventArgs = null;

            GotoMode mode;
            // The direction comes from the sign of the stored ShowEveryFrame speed, which defaults
            // to 1.0 and so reads forward.
            if (this.showEveryFrameSpeed >= 0)
            {
                mode = GotoMode.Next;
            }
            else
            {
                mode = GotoMode.Previous;
            }
            // Record or Not Record
            prepareRangeStuff(Time);


            // EVENT Logging (Start Playing Event)
            try
            {
                IAuthMgrProxy proxy = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID);
                IVSEventArgs args = new VideoSourceArchiveStartArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = proxy.UserInfo.ID,
                    SolneDorUser = proxy.UserInfo.Name,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = this.Time,
                    ActiveDirectoryUser = proxy.ActiveDirectoryUsername
                };
                CoreServiceHelper.BeginAnnounce(args);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Play failed: ", ex);
            }



            continueFrame = false;
            // Only one frame is requested here. OnNewImage stores it, and the sef tick shows it
            // and requests the next, so reading is paced by the timer. The ReadFrame result is not
            // checked, and Error.OK is returned.
            camera.ReadFrame(mode, Time);



            return Error.OK;
        }

        public Error PauseShowEveryFrame()
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'PauseShowEveryFrame' called where InvokeRequired !!!");
            }

            // Only valid while ShowEveryFrameStarted. The event is announced and the sef timer
            // halted; the camera itself is not told to stop.
            if (archiveCameraUserState != ArchiveCameraUserState.ShowEveryFrameStarted)
            {
                return Error.Unknown;
            }


            // EVENT Logging (Stop Event)
            try
            {
                IAuthMgrProxy proxy = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID);
                IVSEventArgs args = new VideoSourceArchiveStopArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = proxy.UserInfo.ID,
                    SolneDorUser = proxy.UserInfo.Name,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = Time,
                    ActiveDirectoryUser = proxy.ActiveDirectoryUsername
                };
                CoreServiceHelper.BeginAnnounce(args);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }

            sefStreamingTimer.Enabled = false;
            archiveCameraUserState = ArchiveCameraUserState.ShowEveryFramePaused;

            return Error.OK;
        }

        public Error StopShowEveryFrame()
        {
            if (Utilities.InvokeRequired)
            {
                log.Error("'StopShowEveryFrame' called where InvokeRequired !!!");
            }

            // Same guard as PauseShowEveryFrame. The state becomes ShowEveryFrameStopped instead
            // of Paused, and a background image, if set, replaces the last frame as in Stop.
            if (archiveCameraUserState != ArchiveCameraUserState.ShowEveryFrameStarted)
            {
                return Error.Unknown;
            }

            sefStreamingTimer.Enabled = false;
            archiveCameraUserState = ArchiveCameraUserState.ShowEveryFrameStopped;


            // EVENT Logging (Stop Event)
            try
            {
                IAuthMgrProxy proxy = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID);
                IVSEventArgs args = new VideoSourceArchiveStopArgs
                {
                    InstallationID = ent.InstallationID,
                    ID = CoreServiceHelper.NextEventID(ent.InstallationID),
                    Time = DateTime.Now,
                    CauseID = proxy.UserInfo.ID,
                    SolneDorUser = proxy.UserInfo.Name,
                    SourceID = Entity.ID,
                    VideoSourceName = Entity.Name,
                    MediaTime = Time,
                    ActiveDirectoryUser = proxy.ActiveDirectoryUsername
                };
                CoreServiceHelper.BeginAnnounce(args);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }


            //VideoSource is about to stop. If a Background Image is set, the last Frame has to be replaced
            if (GridObject.SolneDorBackgroundImage != null)
            {
                this.DefaultOnNewImage(this, new NewImageEventArgs(GridObject.SolneDorBackgroundImage, ((CameraEngine)camera).LastImageTimeStamp, (byte)FileType.FileTypeInvalid, Error.OK));
            }

            return Error.OK;
        }
        //
        // *** NetMeeting-Items End.
        //





        //
        // *** Archive Panel-Interface Begin ***
        //
        public Error Goto(GotoMode Mode, long Time)
        {
            string log_head = "[ArchiveCameraGridObject.Goto]";

            if (Utilities.InvokeRequired)
            {
                log.Error("'Goto' called where InvokeRequired !!!");
            }

            // Negative times are rejected before any state changes.
            if (Time < 0)
            {
                log.Error(log_head + " invalid 'Time' parameter( < 0)");
                return new Error(ErrorCode.ClientIllegalArgument);
            }

            // A seek always leaves playback halted. From Started it becomes Paused with the nm
            // timer off; from any other state, Stopped included, it becomes ShowEveryFramePaused
            // with the sef timer off. After that, Pause, Stop, PauseShowEveryFrame and
            // StopShowEveryFrame all return Error.Unknown.
            if (archiveCameraUserState == ArchiveCameraUserState.Started)
            {
                nmStreamingTimer.Enabled = false;
                archiveCameraUserState = ArchiveCameraUserState.Paused;
            }
            else
            {
                archiveCameraUserState = ArchiveCameraUserState.ShowEveryFramePaused;
                sefStreamingTimer.Enabled = false;
            }

            // A DShowPicture renderer is signalled that a single step follows.
            if (cyreRix is DShowPicture)
            {
                (cyreRix as DShowPicture).SignalSingleStep();
            }

            //Record or Not Record
            prepareRangeStuff(Time);

            // When the target time lies outside a recording, no frame is read and Error.OK is
            // returned. In that case prepareRangeStuff has already written the time to the title
            // bar, and it has raised ClientArchiveNoImage if the constructor's blob lookup
            // returned a blob.
            if (this.rangeRecording)
            {
               
                // continueFrame is kept for Next steps and cleared for every other mode.
                if (Mode != GotoMode.Next)
                {
                    continueFrame = false;
                }
                return camera.ReadFrame(Mode, Time);

            }

            return Error.OK;
        }

        
        #region Avi-Export

        /// <summary>
        /// Returns true, if the Avi export is done by the renderer
        /// </summary>
        public bool CanAutoAviExport
        {
            get
            {
                // Without a renderer this reports false; otherwise the renderer's flag decides,
                // and the same flag picks the path in StartExportAvi and in every later export
                // dispatch.
                if (this.cyreRix == null)
                    return false;

                return this.cyreRix.CanAutoAviExport;
            }
        }

        /// <summary>
        /// Starts export menu, either default or autoexport
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="name"></param>
        /// <param name="framerate"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void StartExportAvi(IntPtr hwnd, long start, long stop, string name, int framerate, int width, int height)
        {
            // The window handle, frame rate and size are used only by the default path.
            if (this.cyreRix.CanAutoAviExport)
                this.autoStartExportAvi(start, stop, name);
            else
                this.defaultStartExportAvi(hwnd, start, stop, name, framerate, width, height);
        }

        /// <summary>
        /// Starts the renderer export
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="name"></param>
        private void autoStartExportAvi(long start, long stop, string name)
        {
            // The renderer writes frames itself while SaveImages is set. This method only starts
            // playback one unit before start, and autoOnNewAviImage ends the export at the first
            // frame past aviStop. A failed camera start goes through aviError, which reports it to
            // the panel.
            this.aviStart = start;
            this.aviStop = stop;
            this.cyreRix.ExportFileName = name;
            this.cyreRix.SaveImages = true;

            this.archiveCameraUserState = ArchiveCameraUserState.AviExporting;
            continueFrame = false;
            Error error = camera.Start(start - 1);
            if (error != Error.OK)
            {
                this.aviError(error);
                return;
            }
        }

        /// <summary>
        /// Starts the default CAM export
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="name"></param>
        /// <param name="framerate"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void defaultStartExportAvi(IntPtr hwnd, long start, long stop, string name, int framerate, int width, int height)
        {
            // The default path reads one frame at a time and writes each through AviExport from
            // defaultOnNewAviImage.
            this.cyreRix.SaveImages = true;

            this.defaultaviExportStarted = true;

            this.aviStart = start;
            this.aviTime = start;
            this.aviStop = stop;
            this.aviFramerate = framerate;
            // At framerate 10 this gives 100 per output frame.
            this.aviDeltaTime = (long)(1.0f / framerate * 1000.0f);
            // The entity name becomes the watermark text; the date and time flags add each frame's
            // date and time to it.
            this.watermarkText = Entity.Name;

            Error error;

            this.aviExport = new AviExport();
            // A fresh writer is made for each export. If opening fails, aviError clears the export
            // state and reports the error.
            error = this.aviExport.OpenAvi(hwnd, name, aviFramerate, width, height);
            if (error != Error.OK)
            {
                this.aviError(error);
                return;
            }

            if (GridObject.SolneDorBackgroundImage != null)
            {
                // With a background image, the file opens with framerate fading frames followed by
                // framerate still frames, for example 10 + 10 at framerate 10.
                error = this.fadeIn(aviFramerate, aviFramerate, GridObject.SolneDorBackgroundImage);
                if (error != Error.OK)
                {
                    this.aviError(error);
                    return;
                }
            }

            // AviExporting is set before the first read so that OnNewImage routes the frame into
            // the export. Each written frame then requests the next one.
            this.archiveCameraUserState = ArchiveCameraUserState.AviExporting;
            continueFrame = false;
            error = camera.ReadFrame(GotoMode.Next, start - 1);
            if (error != Error.OK)
            {
                this.aviError(error);
                return;
            }
        }

        /// <summary>
        /// Aborts export
        /// </summary>
        public void AbortExportAvi()
        {
            // Aborting takes the error path, so the writer is closed and the panel receives
            // ClientAviExportAborted through finishAviExport.
            this.aviError(new Error(ErrorCode.ClientAviExportAborted));
        }

        /// <summary>
        /// serviceEx handling
        /// ends the export on archive end states
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="serviceArgs"></param>
        protected override void OnServiceEx(object sender, ServiceEventArgs serviceArgs)
        {
            // End of recording, no image and video interruption end a running export, and aviEnd
            // ignores them when no export is running. In every state, these codes and EOF/BOF are
            // kept from the base handler; only the other codes reach it.
            Error error = new Error(serviceArgs.State);
            switch (error.Code)
            {
                case ErrorCode.MDSVideoEOR: // fall through
                case ErrorCode.ClientArchiveNoImage: // fall through
                case ErrorCode.ClientArchiveVideoInterruption:
                    this.aviEnd();
                    break;
                case ErrorCode.MDSVideoEOF: // fall through
                case ErrorCode.MDSVideoBOF:
                    break;

                default:
                    base.OnServiceEx(sender, serviceArgs);
                    break;
            }
        }

        /// <summary>
        /// Distinguishes between default and renderer export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newImageEventArgs"></param>
        private void OnNewAviImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            // The renderer's flag is read again for every frame to pick the handler.
            if (this.cyreRix.CanAutoAviExport)
                autoOnNewAviImage(sender, newImageEventArgs);
            else
                defaultOnNewAviImage(sender, newImageEventArgs);
        }

        /// <summary>
        /// Handling of new images during renderer export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newImageEventArgs"></param>
        private void autoOnNewAviImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            // An error result in a frame ends the export through aviError.
            if (newImageEventArgs.Result != Error.OK)
            {
                this.aviError(newImageEventArgs.Result);
                return;
            }

            if (newImageEventArgs.ImageData != null)
            {
                if (newImageEventArgs.ImageData is VCSData)
                {
                    // Don't save VCSData
                    return;
                }
            }

            // The renderer keeps saving while SaveImages is set, so this handler only decides when
            // to stop: at the first frame stamped past aviStop.
            if (newImageEventArgs.TimeStamp > this.aviStop)
            {
                this.aviEnd();
            }
        }

        /// <summary>
        /// Handling of new images during Default export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newImageEventArgs"></param>
        private void defaultOnNewAviImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            // Frames that arrive after the writer was closed are ignored.
            if (this.aviExport == null)
                return;

            if (newImageEventArgs.Result != Error.OK)
            {
                this.aviError(newImageEventArgs.Result);
                return;
            }

            Error error;

            // ADPCM frames are not written; the next frame after them is requested instead.
            switch (newImageEventArgs.FrameType)
            {
                case (byte)FileType.FileTypeAdpcm:
                    {
                        error = camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
                        if (error != Error.OK)
                        {
                            this.aviError(error);
                        }
                        return;
                    }
            }

            // Skip images arriving before the next wanted timestamp
            if (newImageEventArgs.TimeStamp < this.aviTime)
            {
                // Reading from TimeStamp + 1 moves past this frame; a frame at 950 with aviTime
                // 1000, for example, asks for the next frame from 951.
                error = camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
                if (error != Error.OK)
                {
                    this.aviError(error);
                }
                return;
            }

            // Copy latest image until wanted timestamp is reached
            while (this.aviTime < newImageEventArgs.TimeStamp)
            {
                // With aviDeltaTime 100 and aviTime 1000, a frame at 1250 first writes the
                // previous frame three times, for 1000, 1100 and 1200, which leaves aviTime at
                // 1300. The new frame is then written and aviTime moves to 1400. If aviTime passes
                // aviStop while filling, the export ends without writing the new frame.
                if (latestAviImage != null)
                {
                    error = this.aviExport.AddImage(latestAviImage);
                    if (error != Error.OK)
                    {
                        this.aviError(error);
                        return;
                    }
                }
                this.aviTime += this.aviDeltaTime;
                if (this.aviTime > this.aviStop)
                {
                    this.aviEnd();
                    return;
                }
            }

            System.Drawing.Image image;
            // The picture is taken from the renderer through cyreRix.GetImage, not from the event
            // args; OnNewImage hands the frame to DefaultOnNewImage before this handler runs.
            if (this.watermarkNeeded())
            {
                string txt = buildWatermarkText(this.watermarkText, newImageEventArgs.TimeStamp);
                image = ImageProcessing.Watermark(this.cyreRix.GetImage(), txt);
            }
            else
            {
                image = this.cyreRix.GetImage();
            }

            // Kept as the filler for later gaps, with the watermark already stamped on it when one
            // applies.
            latestAviImage = image;

            // An exception from the writer is logged as a warning and reported as Error.Unknown,
            // which ends the export.
            try
            {
                error = this.aviExport.AddImage(image);
                if (error != Error.OK)
                {
                    this.aviError(error);
                    return;
                }
            } 
            catch(Exception ex)
            {
                log.Warn(ex.Message);
                this.aviError(Error.Unknown);
                return;
            }


            // The next read is requested only while aviTime stays below aviStop. Reaching aviStop
            // ends the export through aviEnd, and error then still holds the OK returned by
            // AddImage.
            this.aviTime += this.aviDeltaTime;
            if (this.aviTime < this.aviStop)
            {
                error = camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
            }
            else
            {
                this.aviEnd();
            }
            if (error != Error.OK)
            {
                this.aviError(error);
                return;
            }
        }

        /// <summary>
        /// Distinguishes export ends (auto/default)
        /// </summary>
        /// <param name="error"></param>
        private void aviError(Error error)
        {
            // Error handling follows the same renderer-or-default split as the frame handlers.
            if (this.cyreRix.CanAutoAviExport)
                autoAviError(error);
            else
                defaultAviError(error);
        }

        /// <summary>
        /// aviError from renderer export
        /// </summary>
        /// <param name="error"></param>
        private void autoAviError(Error error)
        {
            // The renderer path only resets state and SaveImages before reporting the error.
            this.archiveCameraUserState = ArchiveCameraUserState.Stopped;
            this.cyreRix.SaveImages = false;

            this.finishAviExport(error);
        }

        /// <summary>
        /// aviError from default export
        /// </summary>
        /// <param name="error"></param>
        private void defaultAviError(Error error)
        {
            // The default flag is cleared first so that a later end signal from OnServiceEx does
            // nothing. Then the writer is closed if it is open, and the error is reported.
            this.archiveCameraUserState = ArchiveCameraUserState.Stopped;
            this.defaultaviExportStarted = false;

            latestAviImage = null;
            if (this.aviExport != null)
            {
                this.aviExport.CloseAvi();
                this.aviExport = null;
            }

            this.cyreRix.SaveImages = false;

            this.finishAviExport(error);
        }

        /// <summary>
        /// Distinguishes export ends (auto/default)
        /// </summary>
        private void aviEnd()
        {
            // Each path only ends an export that is running: the renderer path checks for
            // AviExporting, and the default path checks its started flag, which is cleared
            // afterwards. A late frame followed by an end-of-recording signal therefore finishes
            // the export once.
            if (this.cyreRix.CanAutoAviExport)
            {
                if (this.archiveCameraUserState == ArchiveCameraUserState.AviExporting)
                    autoAviEnd();
            }
            else
                if (this.defaultaviExportStarted)
                {
                    defaultAviEnd();
                    this.defaultaviExportStarted = false;
                }
        }

        /// <summary>
        /// end of renderer export
        /// </summary>
        private void autoAviEnd()
        {
            // The renderer path stops the camera and tells the panel that playback stopped before
            // it reports success.
            camera.Stop();
            this.ArchivePanel.CameraStopped(this);

            this.archiveCameraUserState = ArchiveCameraUserState.Stopped;
            this.cyreRix.SaveImages = false;

            this.finishAviExport(Error.OK);
        }

        /// <summary>
        /// end of default export
        /// </summary>
        private void defaultAviEnd()
        {
            this.archiveCameraUserState = ArchiveCameraUserState.Stopped;

            this.latestAviImage = null;

            // End export
            Error error;
            if (GridObject.SolneDorBackgroundImage != null)
            {
                // The background image fades out over twice the frame rate, for example 20 frames
                // at framerate 10, before the file is closed. A fade failure goes to aviError,
                // which closes the writer.
                error = this.fadeOut(aviFramerate * 2, GridObject.SolneDorBackgroundImage);
                if (error != Error.OK)
                {
                    this.aviError(error);
                    return;
                }
            }

            if (this.aviExport != null)
            {
                error = this.aviExport.CloseAvi();
                this.aviExport = null;
            }
            else
            {
                // If the writer is missing at this point, the panel receives a frame-add error
                // instead of success.
                error = new Error(ErrorCode.ClientAviExportAddFrameError);
            }

            this.cyreRix.SaveImages = false;

            this.finishAviExport(error);
        }

        /// <summary>
        /// Final processing of the end of an export (auto/default)
        /// </summary>
        /// <param name="error"></param>
        protected void finishAviExport(Error error)
        {
            // ArchivePanelEx takes precedence over ArchivePanel; with neither set, the result is
            // only logged.
            if(this.ArchivePanelEx != null)
                this.ArchivePanelEx.FinishedAviExport(error);
            else if (this.ArchivePanel != null) 
                this.ArchivePanel.FinishedAviExport(error);
            else
                log.Error("[ArchiveCameraGridObject.finishAviExport] ArchivePanel and ArchivePanelEx are null, cannot deliver " + error);
        }
        #endregion


        #region Watermark
        /// <summary>
        /// test if watermarking is needed
        /// </summary>
        /// <returns></returns>
        private bool watermarkNeeded()
        {
            // Any one of a non-empty text, the time flag or the date flag switches watermarking
            // on.
            if (this.watermarkText != null && this.watermarkText != "")
                return true;
            if (this.watermarkTime)
                return true;
            if (this.watermarkDate)
                return true;
            return false;
        }

        /// <summary>
        /// build final watermarkText
        /// </summary>
        /// <param name="name"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        private string buildWatermarkText(string name, long time)
        {
            string txt;

            if (name != null)
                txt = name;
            else
                txt = "";

            // Parts are joined with a single space, and only between non-empty parts. With the
            // name Cam and both flags set, the text is Cam, then the short date, then the long
            // time. The date and time formats follow the current culture.
            DateTime dt = TimeUtils.LongToDateTime(time);

            if (this.watermarkDate)
            {
                if (txt != "") txt += " ";
                txt += dt.ToShortDateString();
            }

            if (this.watermarkTime)
            {
                if (txt != "") txt += " ";
                txt += dt.ToLongTimeString();
            }

            return txt;
        }
        #endregion
        #region fading

        /// <summary>
        /// Does fading in of an image.
        /// </summary>
        /// <param name="fadeCount">Amount of images to be faded in (frames).</param>
        /// <param name="imageCount">Amount of rest frames of fade image.</param>
        /// <param name="fadeImage">Image to do fade onto</param>
        /// <returns></returns>
        private Error fadeIn(int fadeCount, int imageCount, System.Drawing.Image fadeImage)
        {
            Error error;
            for (int i = 0; i < fadeCount; i++)
            {
                // Alpha rises in equal steps to full opacity; fadeCount 10 gives 0.1, 0.2 … 1.0.
                // With no writer, the loop still runs but writes nothing, and a write error
                // returns at once.
                float alpha = ( 1.0f / fadeCount ) * ( i + 1 );
                if(this.aviExport != null)
                {
                    System.Drawing.Image image = ImageProcessing.AlphaImage(fadeImage, alpha);
                    error = this.aviExport.AddImage(image);
                    if(error != Error.OK)
                        return error;
                }
                // Lets the UI process pending messages between frames, so other handlers can run
                // while the loop is in progress.
                Application.DoEvents();
            }

            // Then imageCount frames of the image at full opacity follow.
            for (int i = 0; i < imageCount; i++)
            {
                if(this.aviExport != null)
                {
                    error = this.aviExport.AddImage(fadeImage);
                    if(error != Error.OK)
                        return error;
                }
                Application.DoEvents();
            }
            return Error.OK;
        }


        /// <summary>
        /// Does fading out of an image.
        /// </summary>
        /// <param name="fadeCount">Amount of images to be faded out (frames).</param>
        /// <param name="fadeImage">Image to do fade onto.</param>
        /// <returns></returns>
        private Error fadeOut(int fadeCount, System.Drawing.Image fadeImage)
        {
            Error error;
            for (int i = 0; i < fadeCount; i++)
            {
                // Alpha falls from 1 - 1/fadeCount to 0; fadeCount 20 gives 0.95, 0.9 … 0. As in
                // fadeIn, a write error returns at once.
                float alpha = 1.0f - ( 1.0f / fadeCount ) * ( i + 1 );
                if(this.aviExport != null)
                {
                    System.Drawing.Image image = ImageProcessing.AlphaImage(fadeImage, alpha);
                    error = this.aviExport.AddImage(image);
                    if(error != Error.OK)
                        return error;
                }
                Application.DoEvents();
            }
            return Error.OK;
        }
        #endregion



        private void OnSefStreamingTimerTick(object sender, EventArgs e)
        {
            // 40 / (1 / speed) equals 40 × speed, the timer interval scaled by speed: at speed 2
            // the clock moves 80 per tick, and at -0.5 it moves back 20.
            float addVirtualStreamingTime = 40f / (1f / this.showEveryFrameSpeed);
            this.virtualStreamingTime += (long)addVirtualStreamingTime;

            // Only the panel's selected camera drives the panel clock, and it does so on every
            // tick, even while no frame is waiting.
            if (this.ArchivePanel.SelectedCamera == this)
            {
                this.ArchivePanel.Time = this.virtualStreamingTime;
            }

            // There is nothing to release until OnNewImage has stored the requested frame.
            if (this.savedImageEventArgs == null)
            {
                return;
            }

            // Outside the recorded range nothing is shown, and the frame stays stored for a later
            // tick; updateRangeStuff may already have paused playback.
            bool range = updateRangeStuff(this.virtualStreamingTime);
            if (range == false)
            {
                return;
            }

            if (showEveryFrameSpeed >= 0)
            {
                // Forward at speed 0.5, with the clock at 900 and a frame stored at 1000, five
                // ticks of 20 pass before the frame is shown. The clock then snaps to 1000, and
                // the next frame from 1001 is requested.
                if (this.virtualStreamingTime >= this.savedImageEventArgs.TimeStamp)
                {
                    this.DefaultOnNewImage(this, this.savedImageEventArgs);

                    this.virtualStreamingTime = this.savedImageEventArgs.TimeStamp;
                    this.savedImageEventArgs = null;
                    this.camera.ReadFrame(GotoMode.Next, virtualStreamingTime + 1);
                }
            }
            else
            {
                // Backward mirrors this: the frame is shown once the clock falls to its time, and
                // then the previous frame before TimeStamp - 1 is requested.
                if (this.virtualStreamingTime <= this.savedImageEventArgs.TimeStamp)
                {
                    this.DefaultOnNewImage(this, this.savedImageEventArgs);

                    this.virtualStreamingTime = this.savedImageEventArgs.TimeStamp;
                    this.savedImageEventArgs = null;
                    this.camera.ReadFrame(GotoMode.Previous, virtualStreamingTime - 1);
                }
            }
        }

        private void OnNmStreamingTimerTick(object sender, EventArgs e)
        {
            // Advances the clock by 1000 × speed per tick, for example 2000 at speed 2.
            float addVirtualStreamingTime = 1000f / (1f / this.showNmSpeed);
            this.virtualStreamingTime += (long)addVirtualStreamingTime;

            // A camera that is not the panel's selected one only advances its own clock.
            if (this.ArchivePanel.SelectedCamera != this)
            {
                return;
            }

            // The range result is ignored here, but crossing an edge can still pause the camera
            // through checkToInitiateCameraStop.
            this.updateRangeStuff(this.virtualStreamingTime);
            // The panel clock follows only once the virtual time runs 2000 × speed past the last
            // shown image. At speed 1 with the last image at 10000, it is moved from 12000 on. For
            // negative speeds the interval is negative and the comparison flips, so at -1 it moves
            // from 8000 downwards.
            long virtualStreamingInterval = (long)(this.showNmSpeed * 2.0f * 1000.0f);
            if (this.showNmSpeed >= 0)
            {
                if (virtualStreamingTime >= (nmTimeLastImage + virtualStreamingInterval))
                {
                    ArchivePanel.Time = (virtualStreamingTime);
                }
            }
            else
            {
                if (this.virtualStreamingTime <= (nmTimeLastImage + virtualStreamingInterval))
                {
                    ArchivePanel.Time = (this.virtualStreamingTime);
                }
            }
        }

        protected override void CameraGridObject_EnabledVisibleChanged(object sender, EventArgs e)
        {
            if (this.Enabled && this.Visible)
            {
                // Make Control visible
                // ====================
                if (LastVisible == false)
                {
                    // Coming back into view restarts the renderer once; LastVisible keeps repeated
                    // events from restarting it again.
                    if (cyreRix != null)
                    {
                        cyreRix.Restart();
                    }

                    LastVisible = true;
                }

                // Registration with the panel follows visibility. A selected control also
                // registers as selected, and if it is the panel's selected camera with an image
                // already shown, it moves the panel clock to that image.
                setArchivePanelRegister(true);
                if (ObjSelected)
                {
                    this.setArchivePanelRegisterSelected(true);

                    // Update Archive Panel
                    // ====================
                    if ((null != ArchivePanel) && (ArchivePanel.SelectedCamera == this) && (((CameraEngine)camera).LastImageTimeStamp > 0))
                    {
                        ArchivePanel.Time = (((CameraEngine)camera).LastImageTimeStamp);
                    }
                }
            }
            else
            {
                // Leaving view removes the selected registration before the plain one, then pauses
                // any running playback and tells the panel it stopped.
                if (ObjSelected)
                {
                    this.setArchivePanelRegisterSelected(false);
                }
                setArchivePanelRegister(false);

                switch (archiveCameraUserState)
                {
                    case ArchiveCameraUserState.Started:
                        {
                            Pause();
                            ArchivePanel.CameraStopped(this);
                            break;
                        }
                    case ArchiveCameraUserState.ShowEveryFrameStarted:
                        {
                            PauseShowEveryFrame();
                            ArchivePanel.CameraStopped(this);
                            break;
                        }
                }

                // Display teardown runs only on the transition from visible to hidden.
                if (LastVisible == true)
                {

                    if (cyreRix != null)
                    {
                        cyreRix.StopDisplayingEx();
                    }

                    disposeArchiveGridObject();
                    ResetCameragridObjectOnStop();

                    LastVisible = false;
                }

            }
        }

        protected override void OnNewImage(
            object sender,
            NewImageEventArgs newImageEventArgs)
        {
            // Frames delivered off the UI thread are posted back to this method through
            // Utilities.Invoke and handled there.
            if (Utilities.InvokeRequired)
            {
                SolneDor.IVS.Globals.Action<object, NewImageEventArgs> d = OnNewImage;
                Utilities.Invoke(d, sender, newImageEventArgs);
                return;
            }

            // Outside Started and ShowEveryFrameStarted, ADPCM frames are skipped by reading the
            // next frame. A Goto or an export step therefore keeps reading until a non-ADPCM frame
            // arrives.
            if ((archiveCameraUserState != ArchiveCameraUserState.Started)
                && (archiveCameraUserState != ArchiveCameraUserState.ShowEveryFrameStarted))
            {
                if (newImageEventArgs.FrameType == (byte)FileType.FileTypeAdpcm)
                {
                    camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
                    return;
                }
            }

            switch (archiveCameraUserState)
            {
                // Here the frame is only stored, and the sef timer shows it when the clock reaches
                // it; a newer frame replaces one that has not been shown yet.
                case ArchiveCameraUserState.ShowEveryFrameStarted:
                    {
                        savedImageEventArgs = newImageEventArgs;
                        break;
                    }

                // During export the frame is displayed first and then handed to the export.
                case ArchiveCameraUserState.AviExporting:
                    {
                        DefaultOnNewImage(sender, newImageEventArgs);
                        OnNewAviImage(sender, newImageEventArgs);
                        break;
                    }
                default:
                    {
                        DefaultOnNewImage(sender, newImageEventArgs);
                        break;
                    }
            }
        }

        private void DefaultOnNewImage(
                object sender,
                NewImageEventArgs newImageEventArgs)
        {
            // VCSData goes straight to the base display, with no range check and no title or panel
            // update.
            if (newImageEventArgs.ImageData != null)
            {
                if (newImageEventArgs.ImageData is VCSData)
                {
                    base.OnNewImage(sender, newImageEventArgs);
                    return;
                }
            }

            bool range = false;

            // A failed read skips the range check, so the error result is still shown.
            if (newImageEventArgs.Result == Error.OK)
            {
                range = updateRangeStuff(newImageEventArgs.TimeStamp);
            }
            else
            {
                // in error case display image anyway
                range = true;
            }

            if (range == true)
            {
                base.OnNewImage(sender, newImageEventArgs);
                // The title shows the entity name, two spaces, the timestamp as a date-time, a dot
                // and its milliseconds.
                titlebar.Text = Entity.Name + "  " + TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp).ToString() + "." + TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp).ToString("fff");

                if ((ArchivePanel != null) && (ObjSelected))
                {
                    if (newImageEventArgs.Result == Error.OK)
                    {
                        if (ArchivePanel.SelectedCamera == this)
                        {
                            if (archiveCameraUserState == ArchiveCameraUserState.Started)
                            {
                                // Restarting the nm timer on every shown frame pushes its next
                                // tick a full interval away, so OnNmStreamingTimerTick only
                                // advances the clock through gaps between frames.
                                this.nmStreamingTimer.Stop();
                                this.nmStreamingTimer.Start();
                            }

                            // Both clocks resync to the frame just shown, which is the base the nm
                            // tick measures from.
                            this.virtualStreamingTime = newImageEventArgs.TimeStamp;
                            this.nmTimeLastImage = newImageEventArgs.TimeStamp;

                            ArchivePanel.Time = (newImageEventArgs.TimeStamp);
                        }
                    }
                    else
                    {
                        // A failed read pauses playback if this control is selected and is the
                        // panel's selected camera.
                        checkToInitiateCameraStop();
                    }
                }
            }
        }

        protected override void OnContentStream(object sender, ContentInfo contentInfo)
        {
            base.OnContentStream(sender, contentInfo);

            // Content information is passed on to the panel after the base has handled it.
            this.ArchivePanel.UpdateContentStreamStatus(this, contentInfo);
        }




        public override bool ObjSelect()
        {
            // The panel's selected registration follows only a successful base select; a rejected
            // select changes nothing.
            if (base.ObjSelect() == false)
            {
                return false;
            }

            this.setArchivePanelRegisterSelected(true);
            return true;
        }

        public override bool ObjDeselect()
        {
            // Likewise, the selected registration is removed only when the base deselect succeeds.
            if (base.ObjDeselect() == false)
            {
                return false;
            }

            this.setArchivePanelRegisterSelected(false);
            return true;
        }


        /// <summary>
        /// Holds the delegate given by the owner; within this class it is only stored and returned.
        /// </summary>
        public ShowErrorDelegate ShowError
        {
            get { return _err; }
            set { _err = value; }
        }



        // setArchivePanelRegister source code
        //-------------------------------------------------------------------------------------------------
        private void setArchivePanelRegister(bool mode)
        {
            // Without a panel nothing happens, and no flag changes.
            if (this.ArchivePanel == null)
            {
                return;
            }

            if (mode == true)
            {
                // The flag makes registration idempotent. A selected registration requested while
                // unregistered is carried out right after Register.
                if (this.archivePanelRegistered == false)
                {
                    this.archivePanelRegistered = true;
                    this.ArchivePanel.Register(this);

                    if (this.archivePanelNeedsToBeRegisterSelected == true)
                    {
                        this.archivePanelNeedsToBeRegisterSelected = false;
                        this.setArchivePanelRegisterSelected(true);
                    }
                }
            }
            else
            {
                // Deregister leaves the selected registration alone, so callers remove that first,
                // as the visibility handler does.
                if (this.archivePanelRegistered == true)
                {
                    this.archivePanelRegistered = false;
                    this.ArchivePanel.Deregister(this);
                }
            }
        }




        // setArchivePanelRegisterSelected  source code
        //-------------------------------------------------------------------------------------------------
        private void setArchivePanelRegisterSelected(bool mode)
        {
            if (this.ArchivePanel == null)
            {
                return;
            }

            if (mode == true)
            {
                if (this.archivePanelRegisterSelected == false)
                {
                    // A selected registration needs the plain one. If that is missing, the request
                    // is parked in archivePanelNeedsToBeRegisterSelected and replayed by
                    // setArchivePanelRegister.
                    if (this.archivePanelRegistered == true)
                    {
                        this.archivePanelRegisterSelected = true;
                        this.ArchivePanel.RegisterSelected(this);
                    }
                    else
                    {
                        this.archivePanelNeedsToBeRegisterSelected = true;
                    }
                }
            }
            else
            {
                if (this.archivePanelRegisterSelected == true)
                {
                    this.archivePanelRegisterSelected = false;
                    this.ArchivePanel.DeregisterSelected(this);
                }
            }
        }


        // prepareRangeStuff source code
        //-------------------------------------------------------------------------------------------------
        private void prepareRangeStuff(long time)
        {
            Error error_code;

            // Calls from other threads are posted back to the UI thread, because the method writes
            // the title bar and raises errors.
            if (Utilities.InvokeRequired)
            {
                System.Action<long> d = prepareRangeStuff;
                Utilities.Invoke(d, time);
                return;
            }

            //
            // Query Archive-Panel
            //
            if (this.ArchivePanel != null)
            {
                // GetRange writes the range start, stop and recording flag straight into the
                // fields; without a panel they keep their previous values.
                error_code = this.ArchivePanel.GetRange(this, time, ref this.rangeStartTime, ref this.rangeStopTime, ref this.rangeRecording);
                if (error_code == Error.OK)
                {
                    if (this.rangeRecording == false)
                    {
                        // Outside a recording, ClientArchiveNoImage is raised only when the
                        // constructor's blob lookup returned a blob. The title shows the requested
                        // time with a single space after the name, since no frame will set it.
                        if (this.unavailableBlob != null)
                        {
                            this.OnErrorEx(this, new ErrorEventArgs(new Error(ErrorCode.ClientArchiveNoImage)));
                            log.Debug(Entity.Name + ": no image available");
                        }

                        titlebar.Text = Entity.Name + " " + TimeUtils.LongToDateTime(time).ToString() + "." + TimeUtils.LongToDateTime(time).ToString("fff");
                    }
                }
                else
                {
                    // Out-of-range answers are silent; any other failure is raised through
                    // OnErrorEx.
                    if (error_code.Code != ErrorCode.ClientArchiveOutOfRange)
                    {
                        this.OnErrorEx(this, new ErrorEventArgs(error_code));
                    }
                }
            }
            //
            // Query Archive-Panel
            //
        }

        // updateRangeStuff source code
        //-------------------------------------------------------------------------------------------------
        private bool updateRangeStuff(long time)
        {

            // Returns whether a frame at time may be shown. Only the two playing states are
            // checked; every other state, paused, stopped and exporting included, returns true.
            switch (archiveCameraUserState)
            {
                case ArchiveCameraUserState.Started:
                    {
                        if (showNmSpeed >= 0)
                        {
                            // Started uses an inclusive edge: when time equals rangeStopTime the
                            // range is re-queried, and false is returned only if time still lies
                            // past the new stop.
                            if (time >= rangeStopTime)
                            {
                                // Leaving a recording pauses the panel's selected camera; leaving
                                // a gap does not.
                                if (this.rangeRecording == true)
                                {
                                    this.checkToInitiateCameraStop();
                                }
                                prepareRangeStuff(time);
                                if (time > rangeStopTime)
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // Backward playback mirrors the check against rangeStartTime, with
                            // false only if time still lies before the new start.
                            if (time <= rangeStartTime)
                            {
                                if (this.rangeRecording == true)
                                {
                                    this.checkToInitiateCameraStop();
                                }
                                prepareRangeStuff(time);
                                if (time < rangeStartTime)
                                {
                                    return false;
                                }
                            }
                        }
                        break;
                    }
                case ArchiveCameraUserState.ShowEveryFrameStarted:
                    {
                        if (showEveryFrameSpeed >= 0)
                        {
                            // ShowEveryFrame uses a strict edge and returns false after
                            // re-querying even when the new range covers the time. The sef tick
                            // then keeps the frame stored and checks it again on its next tick.
                            if (time > rangeStopTime)
                            {
                                if (this.rangeRecording == true)
                                {
                                    this.checkToInitiateCameraStop();
                                }
                                prepareRangeStuff(time);
                                return false;
                            }
                        }
                        else
                        {
                            if (time < rangeStartTime)
                            {
                                if (this.rangeRecording == true)
                                {
                                    this.checkToInitiateCameraStop();
                                }
                                prepareRangeStuff(time);
                                return false;
                            }
                        }
                        break;
                    }
            }


            return true;

        }

        // checkToInitiateCameraStop source code
        //-------------------------------------------------------------------------------------------------
        private void checkToInitiateCameraStop()
        {
            // Acts only for a selected control that is also the panel's selected camera, and only
            // in a playing state. In that case it pauses the matching mode and tells the panel
            // that the camera stopped.
            if ((this.ArchivePanel != null) && (this.ObjSelected == true) && (this.ArchivePanel.SelectedCamera == this))
            {
                // Stop Camera
                switch (archiveCameraUserState)
                {
                    case ArchiveCameraUserState.Started:
                        {
                            Pause();
                            ArchivePanel.CameraStopped(this);
                            break;
                        }
                    case ArchiveCameraUserState.ShowEveryFrameStarted:
                        {
                            PauseShowEveryFrame();
                            ArchivePanel.CameraStopped(this);
                            break;
                        }
                    default:
                        break;
                }

            }
        }

        protected override void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args)
        {
            // Gateway requests run under a fixed user name and ID with no directory user, and the
            // results are discarded. Pause is refused unless playback is Started.
            if (args.Pause)
            {
                Pause("TranscodingGateway", 1000, string.Empty);
            }
            else if (args.GoTo)
            {
                // A GoTo starts playback at the given time instead of seeking, and GoTo times of 0
                // or less are ignored.
                if (args.ArchiveTime > 0)
                {
                    Start(args.ArchiveTime, "TranscodingGateway", 1000, string.Empty);
                }
            }
        }

        #region IArchiveCamera Members

        public override long Time
        {
            // The camera engine's last image timestamp; Start, Pause and the stop events send it
            // as MediaTime.
            get { return ((CameraEngine)this.camera).LastImageTimeStamp; }
        }

        public Guid InstallationID
        {
            get
            {
                // Guid.Empty here and -1 in CameraID stand for a missing camera.
                return (null != camera ? ((CameraEngine)camera).Ent.InstallationID : Guid.Empty);
            }
        }
        public long CameraID
        {
            get
            {
                return (null != camera ? ((CameraEngine)camera).Ent.ID : -1);
            }
        }
        #endregion
    }
}
