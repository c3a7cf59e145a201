/*
 * Wraps a decoder-service camera for archive playback. It tracks what the user last asked for
 * (play, pause, stop), announces archive start and stop events to the core service, and filters
 * incoming frames against the recorded time range that ArchivePanel reports. Start and Goto call
 * prepareRangeStuff to fetch the range around a time. Each arriving frame then passes through
 * OnNewImage and DefaultOnNewImage, where updateRangeStuff checks its timestamp against that range
 * and, at a range end, may pause the selected camera and notify the panel through
 * checkToInitiateCameraStop. The archiveCameraUserState field, written by Start, Pause, Stop, Goto
 * and the constructor, drives both the range check and the skipping of audio frames while not
 * playing.
 */
using System.Drawing;
using log4net;
using System.IO;
using System.Reflection;
using System;
using System.Collections;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Events;
using SolneDor.IVS.RegionSelection;

namespace SolneDor.IVS.Decoder4Service
{
    public class ArchiveDecoder4ServiceObject : Decoder4ServiceObject, IArchiveCamera
    {
        /// <summary>
        /// Stays -1 until the constructor assigns either a per-class counter value or a generated
        /// ID; it is read only by getName for log text.
        /// </summary>
        private long                                    _instanceID          = -1;
        /// <summary>
        /// Last speed given to SetStreamParameter; in the Started state its sign picks the
        /// direction of the range-end check in updateRangeStuff, with 0 or more checked against
        /// rangeStopTime and negative against rangeStartTime.
        /// </summary>
        private float                                   showNmSpeed          = 1;
        /// <summary>
        /// Sign picks the direction of the range-end check in updateRangeStuff while the state is
        /// ShowEveryFrameStarted.
        /// </summary>
        private float                                   showEveryFrameSpeed  = 1;
        /// <summary>
        /// Set to the start time by Start and then to each video frame's timestamp while this
        /// camera is the panel's selected camera.
        /// </summary>
        private long                                    virtualStreamingTime;
        public  enum ArchiveCameraUserState
        {
            Started,
            Paused,
            Stopped,
            ShowEveryFrameStarted,
            ShowEveryFramePaused,
            ShowEveryFrameStopped,
            AviExporting,
        }
        /// <summary>
        /// Starts as Stopped in the constructor; only Started and ShowEveryFrameStarted count as
        /// playing for audio skipping and range checks.
        /// </summary>
        private ArchiveCameraUserState                  archiveCameraUserState;
        private long                                    nmTimeLastImage;
        /// <summary>
        /// Together with rangeStopTime and rangeRecording, filled by reference from
        /// ArchivePanel.GetRange in prepareRangeStuff; before the first fetch the stop time is
        /// Int64.MaxValue, so the forward end check cannot fire for a real timestamp.
        /// </summary>
        private long                                    rangeStartTime;
        private long                                    rangeStopTime = Int64.MaxValue;
        /// <summary>
        /// True when GetRange reports recording at the requested time; Goto only reads a frame when
        /// it is set, and a range end pauses the camera only when it was set.
        /// </summary>
        private bool                                    rangeRecording;
        /// <summary>
        /// Set once Register has been called on the panel, so Register and Deregister run only once
        /// per change.
        /// </summary>
        private bool                                    archivePanelRegistered;
        /// <summary>
        /// Set once RegisterSelected has been called on the panel.
        /// </summary>
        private bool                                    archivePanelRegisterSelected;
        /// <summary>
        /// Remembers a select request made before registration; setArchivePanelRegister(true)
        /// replays it right after Register.
        /// </summary>
        private bool                                    archivePanelNeedsToBeRegisterSelected;
        ShowErrorDelegate                             _err;

        /// <summary>
        /// Serves as the key for the shared instance counter and as the prefix of every log name
        /// built by getName.
        /// </summary>
        private const string                                  _class  = "ArchiveCameraGridObject";

        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Builds the log prefix from the class key, the instance ID and the entity ID, for example
        /// "ArchiveCameraGridObject&lt;7,42&gt;" for instance 7 on entity 42, or "no entity" in
        /// place of the ID when Entity is null.
        /// </summary>
        protected override string getName()
        {
          return _class + "<" + _instanceID + "," + (Entity != null ? Entity.ID + "" : "no entity") + ">";
        }

        public ArchiveCameraUserState MyArchiveCameraUserState
        {
            get
            {
                return archiveCameraUserState;
            }
        }

        #region Constructor / Destructor

        public ArchiveDecoder4ServiceObject(IEntity ent)
            : base(ent)
        {
          string funcName;

          // With instance logging on, the ID comes from the per-class counter and the running
          // count is logged at Fatal level so it passes any level filter short of Off; otherwise a
          // generated ID is used and nothing is logged.
          if (Cameras.Constants.EnableCameraInstanceLogging)
          {
              _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
              funcName = "[" + getName() + ".ctor]";
              log.Fatal(funcName + " instance count: " + Utilities.GetInstanceCount(_class));
          }
          else
          {
              _instanceID = Utilities.GenerateID();
              funcName = "[" + getName() + ".ctor]";
          }
          archiveCameraUserState = ArchiveCameraUserState.Stopped;
        }

        /// <summary>
        /// Decrements the counter with the same ID and class key the constructor used. It then runs
        /// Stop, which announces a stop event and may push the stop picture, before stopping the
        /// service picture and calling base.Dispose last, so the camera still exists while Stop
        /// uses it.
        /// </summary>
        public override void Dispose()
        {
          string funcName = "[" + getName() + ".Dispose]";
          if (Cameras.Constants.EnableCameraInstanceLogging)
          {
              Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
              log.Fatal(funcName + " instance count: " + Utilities.GetInstanceCount(_class));
          }
          Stop();
          if (this.servicePicture != null)
            this.servicePicture.Stop();
          base.Dispose();
        }




        /// <summary>
        /// Opens the stream in archive mode and then sets speed 1 on the camera; showNmSpeed keeps
        /// its own value (1 from construction) until SetStreamParameter is called.
        /// </summary>
        public override Error Init()
        {
            Error err;
            err = Init(StreamType.Archive);
            camera.SetStreamParameter(1); // decoder streams in live mode
            return err;
        }

        #endregion


        #region Remote command interface
        #region Normal Mode
        /// <summary>
        /// Stores the speed before passing it on so that later frames are checked in the matching
        /// direction; for example, -2 makes updateRangeStuff treat a frame at or before
        /// rangeStartTime as the end of the range.
        /// </summary>
        public Error SetStreamParameter(float Speed)
        {
          this.showNmSpeed = Speed;
          return camera.SetStreamParameter(Speed);
        }

        /// <summary>
        /// Uses a fixed service user name and ID as the cause of the start event.
        /// </summary>
        public Error Start(long Time)
        {
            return this.Start(Time, "Decoder4Service", 1000);
        }

        public Error Start(long Time, string UserName, long UserID)
        {
            // The state is set before the camera starts so that the first frames arriving already
            // take the Started branch of updateRangeStuff and are not skipped as audio.
            archiveCameraUserState = ArchiveCameraUserState.Started;

            // jump to archive start/stopwhile stream has already stopped
            this.prepareRangeStuff(Time);

            // Both last-image times restart at the requested time, so they never carry a value
            // from an earlier playback position.
            nmTimeLastImage = Time;
            virtualStreamingTime = Time;

            // Log event
            try
            {
                VideoSourceArchiveStartArgs eventArgs = new VideoSourceArchiveStartArgs(); 
                eventArgs.InstallationID = Entity.InstallationID;
                eventArgs.ID = CoreServiceHelper.NextEventID(Entity.InstallationID);
                eventArgs.Time = System.DateTime.Now;
                eventArgs.CauseID = UserID;
                eventArgs.SolneDorUser = UserName;
                eventArgs.SourceID = Entity.ID;
                eventArgs.VideoSourceName = Entity.Name;
                eventArgs.MediaTime = Time;
                CoreServiceHelper.BeginAnnounce(eventArgs);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Play failed: ", ex);
            }

            // Cleared as Goto does for any jump other than Next, so a fresh start does not carry
            // on from the previous frame.
            this.continueFrame = false;
            return camera.Start(Time);
        }



        /// <summary>
        /// If a userName is required, use Pause(string UserName, long UserID) instead to call playevents etc correctly.
        /// </summary>
        public override Error Pause()
        {
            // Resolves who is pausing. The logged-in user comes first; without one, an enabled
            // transcoding channel with a user ID supplies the ID and, through its profile, the
            // name. If the profile lookup fails, the error is logged and the pause runs under
            // "Unknown" with that channel ID; with neither source, the error is logged and the
            // pause runs as "Unknown" with ID -1.
            Guid                instID = Entity.InstallationID;
            IAuthMgrProxy       authMgr = CoreServiceHelper.GetIAuthMgrProxy (instID);
            UserInfo            usrInfo = authMgr.UserInfo;
            long                userID  = -1;
            string              userName = "Unknown";
            // Log event
            if (usrInfo != null)
            {
                userID = usrInfo.ID;
                userName = usrInfo.Name;
            }
            else
            {
                if (this._transcodingChannel != null && this._transcodingChannel.Enabled && this._transcodingChannel.UserID != -1)
                {
                    userID = this._transcodingChannel.UserID;
                    string myUserName = authMgr.GetUserName(this._transcodingChannel.UserID);
                    Profile TheProfile = CoreServiceHelper.GetUserProfile(instID, myUserName);
                    if (TheProfile != null)
                        return this.Pause(TheProfile.Name, userID);
                }
                log.Error("No Valid UserInfo while trying to execute Pause command in ArchiveCameraGridobject");
            }
            return this.Pause(userName, userID);
        }

        /// <summary>
        /// Without a camera it returns OK at once, with no event and no state change. Otherwise it
        /// announces a stop event, stops the camera and sets Paused, even when camera.Stop reports
        /// an error.
        /// </summary>
        public Error Pause(string UserName, long UserID)
        {
            if (camera == null)
            {
                // Alternative, wenn m_camera==null: genauso machen wie in ArchiveViewer.GridObject.Stop.
                return Error.OK;
            }

            // Log event
            try
            {
                VideoSourceArchiveStopArgs eventArgs = new VideoSourceArchiveStopArgs(); 
                eventArgs.InstallationID = Entity.InstallationID;
                eventArgs.ID = CoreServiceHelper.NextEventID(Entity.InstallationID);
                eventArgs.Time = System.DateTime.Now;
                eventArgs.CauseID = UserID;
                eventArgs.SolneDorUser = UserName;
                eventArgs.SourceID = Entity.ID;
                eventArgs.VideoSourceName = Entity.Name;
                // Time is the camera's last image timestamp, so the event records where playback
                // was halted.
                eventArgs.MediaTime = Time;
                CoreServiceHelper.BeginAnnounce(eventArgs);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }

            // stop camera anyway!
            Error                         err;
            err = camera.Stop();

            // The state becomes Paused whatever camera.Stop returned, so checkToInitiateCameraStop
            // will not pause again for later frames.
            archiveCameraUserState = ArchiveCameraUserState.Paused;
            return err;
        }

        /// <summary>
        /// Same fixed service identity as Start(long).
        /// </summary>
        public override Error Stop()
        {
            return this.Stop("Decoder4Service", 1000);
        }
        /// <summary>
        /// Unlike Pause, this always announces the event and sets Stopped even without a camera,
        /// and the returned error stays OK in that case.
        /// </summary>
        public Error Stop(string UserName, long UserID)
        {
            Error                 err = Error.OK;
            // Log event
            try
            {
                VideoSourceArchiveStopArgs eventArgs = new VideoSourceArchiveStopArgs(); 
                eventArgs.InstallationID = Entity.InstallationID;
                eventArgs.ID = CoreServiceHelper.NextEventID(Entity.InstallationID);
                eventArgs.Time = System.DateTime.Now;
                eventArgs.CauseID = UserID;
                eventArgs.SolneDorUser = UserName;
                eventArgs.SourceID = Entity.ID;
                eventArgs.VideoSourceName = Entity.Name;
                // With no camera, Time yields -1, so the event is still sent with that media time.
                eventArgs.MediaTime = Time;
                CoreServiceHelper.BeginAnnounce(eventArgs);
            }
            catch (Exception ex)
            {
                log.Error("Event logging for Stop failed: ", ex);
            }

            if (camera != null)
            {
                err = camera.Stop();
            }

            archiveCameraUserState = ArchiveCameraUserState.Stopped;
            
            // The stop picture is fetched by a fixed image ID and is pushed only when both the
            // image and the camera exist. It goes through DefaultOnNewImage, so the audio check in
            // OnNewImage is bypassed, and in the Stopped state updateRangeStuff lets it through to
            // the display.
            Image stopPicture = SolneDor.IVS.CoreServiceProxies.ImageBlobHelper.GetStaticImage(11004, -1);
            if (stopPicture != null && camera != null)
            {
                this.DefaultOnNewImage( this, new NewImageEventArgs( stopPicture, this.camera.LastImageTimeStamp, 3, Error.OK) );
            }

            return err;
        }

        #endregion

        #region Show Every Frame
        public Error SetStreamParameterForShowEveryFrame(float Speed)
        { 
          return Error.Unknown;     
        }

        public Error StartShowEveryFrame(long Time)
        { 
          return Error.Unknown;     
        }

        public Error PauseShowEveryFrame()
        { return Error.Unknown;     }

        public Error StopShowEveryFrame()
        { return Error.Unknown;     }
        #endregion

        #region Goto functions for both modes
        /// <summary>
        /// jump to marked position in timebar
        /// </summary>
        /// <param name="mode"> what to show at marked positions</param>
        /// <param name="time"> marked position</param>
        public Error Goto(GotoMode Mode, long Time)
        {
            //Check for a valid 'Time' parameter
            if( Time < 0 )
            {
                // A negative time is logged and rejected with ClientIllegalArgument before any
                // state changes.
                const string funcName = "[ArchiveCameraGridObject.Goto]";
                log.Error( funcName + " invalid 'Time' parameter( < 0)" );
                return new Error(ErrorCode.ClientIllegalArgument);
            }

            // A jump during normal play drops the state to Paused, so the range-end handling in
            // updateRangeStuff, which acts only while Started, does not pause or refetch for the
            // stepped frame.
            if (archiveCameraUserState == ArchiveCameraUserState.Started)
            {
                archiveCameraUserState = ArchiveCameraUserState.Paused;
            }
            this.prepareRangeStuff(Time);

            // With no recording at Time, nothing is read and OK is returned; prepareRangeStuff has
            // already raised CmNotRunning when GetRange succeeded.
            if (this.rangeRecording)
            {
                if (Mode != GotoMode.Next)
                    continueFrame = false;

                // Only a DefaultServicePicture is told that a single step is coming, and it is
                // told before the frame is requested.
                if (this.servicePicture is DefaultServicePicture)
                    (this.servicePicture as DefaultServicePicture).SignalSingleStep();
                return camera.ReadFrame(Mode, Time);
            }
            else
            {
                return Error.OK;
            }
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// While not playing, an audio frame is not displayed; the camera is asked for the next
        /// frame after its timestamp, with +1 so the same frame is not read again. For example,
        /// paused with audio at 5000 leads to ReadFrame(Next, 5001). Every other frame goes to
        /// DefaultOnNewImage.
        /// </summary>
        protected override void OnNewImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            if (this.archiveCameraUserState != ArchiveCameraUserState.Started &&
                this.archiveCameraUserState != ArchiveCameraUserState.ShowEveryFrameStarted &&
                newImageEventArgs.FrameType == FRAME_TYPE.AUDIO)
            {
                //Openning and closing of the 'Archive Video' directly resulted in a black screen when one didn't use synchronization.
                //So jumping to next frame was the simplest code for that.
                camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
            }
            else
                DefaultOnNewImage(sender, newImageEventArgs);
        }

        //new image
        private void DefaultOnNewImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            // VCSData payloads skip the range check and panel updates and go straight to the base
            // handler.
            if (newImageEventArgs.ImageData != null && newImageEventArgs.ImageData is VCSData)
            {
                base.OnNewImage(sender, newImageEventArgs);
                return;
            }

            bool OKforLastPosition;
            // Only successful frames are range-checked; error results always pass through, so the
            // base handler still sees them.
            if (newImageEventArgs.Result == Error.OK)
            {
                OKforLastPosition = this.updateRangeStuff(newImageEventArgs.TimeStamp);
            }
            else
            {
                OKforLastPosition = true;
            }

            // A frame rejected by updateRangeStuff is dropped completely: neither the base handler
            // nor the panel sees it.
            if (OKforLastPosition)
            {
                base.OnNewImage(sender, newImageEventArgs);

                if (this.ArchivePanel != null)
                {
                    if (newImageEventArgs.Result == Error.OK)
                    {
                        // Only a video frame on the panel's selected camera moves the timebar and
                        // the stored times; audio frames and other cameras leave them alone.
                        if (this.ArchivePanel.SelectedCamera == this &&
                            FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType))
                        {
                            virtualStreamingTime = newImageEventArgs.TimeStamp;
                            nmTimeLastImage = newImageEventArgs.TimeStamp;
                            // if selected, update timebar
                            ArchivePanel.Time = newImageEventArgs.TimeStamp;
                        }
                    }
                    else
                    {
                        // An error result may pause this camera and tell the panel, but only while
                        // it is selected and Started.
                        this.checkToInitiateCameraStop();
                    }
                }
            }
        }

        protected override void OnContentStream(object sender, ContentInfo contentInfo)
        {
            // The base handler runs first, then the panel receives every content info for this
            // camera.
            base.OnContentStream(sender, contentInfo);
            //  pass all content infos to archive panel for later use
            if (this.ArchivePanel != null)
                ArchivePanel.UpdateContentStreamStatus(this, contentInfo);
        }
        #endregion

        #region get/set functions and small help functions
        public ShowErrorDelegate ShowError
        {
            get
            {
                return _err;
            }
            set
            {
                _err = value;
            }
        }
        #endregion
        #region small help functions
        /// <summary>
        /// show or hide camera panel
        /// </summary>
        /// <param name="mode">true for visible</param>
        private void setArchivePanelRegister(bool mode)
        {
          // With no panel it returns without touching the flags. Register and Deregister run only
          // on a real change, and registering replays any select request stored while
          // unregistered.
          if (this.ArchivePanel == null)
          {
            return;
          }

          if (mode)
          {
            if (!this.archivePanelRegistered)
            {
              this.archivePanelRegistered = true;
              ArchivePanel.Register(this);
              if (this.archivePanelNeedsToBeRegisterSelected)
              {
                this.archivePanelNeedsToBeRegisterSelected = false;
                this.setArchivePanelRegisterSelected(true);
              }
            }//else was already registered
          }
          else
          {
            if (this.archivePanelRegistered)
            {
              this.archivePanelRegistered = false;
              ArchivePanel.Deregister(this);
            }//else was not registered
          }
        }

        /// <summary>
        /// set current camera
        /// </summary>
        /// <param name="mode">true=current camera, false=not current camera</param>
        private void setArchivePanelRegisterSelected(bool mode)
        {
          // Selecting before registration only sets the pending flag. Deselecting clears the
          // selected flag but leaves a pending request in place.
          if (this.ArchivePanel == null)
          {
            return;
          }

          if (mode)
          {
            if (!this.archivePanelRegisterSelected)
            {
              if (this.archivePanelRegistered)
              {
                this.archivePanelRegisterSelected = true;
                ArchivePanel.RegisterSelected(this);
              }
              else
                this.archivePanelNeedsToBeRegisterSelected = true;
            }//else was already registered
          }
          else
          {
            if (this.archivePanelRegisterSelected)
            {
              this.archivePanelRegisterSelected = false;
              ArchivePanel.DeregisterSelected(this);
            }//else was not registered
          }
        }

        /// <summary>
        /// refresh last time stamp export for current camera
        /// </summary>
        private void prepareRangeStuff(long time)
        {
          // Without a panel the range fields keep their values. An OK result with no recording
          // raises CmNotRunning. Any error other than ClientArchiveRangesNotYetValid is raised
          // through OnErrorEx, while that one is ignored silently.
          if (this.ArchivePanel != null)
          { //ask timebar for allowed time range
            Error err = ArchivePanel.GetRange(this, time, ref this.rangeStartTime, ref this.rangeStopTime, ref this.rangeRecording);
            if (err == Error.OK)
            {
              if (this.rangeRecording == false)
              {
                OnErrorEx(this, new SolneDor.IVS.Cameras.ErrorEventArgs(new Error(ErrorCode.CmNotRunning)));
                log.Debug(Entity.Name + ": no image available");
              }
            }
            else if ((int)err.Code != (int)ErrorCode.ClientArchiveRangesNotYetValid)
            {
                OnErrorEx(this, new SolneDor.IVS.Cameras.ErrorEventArgs(err));
            }
          }
        }

        /// <summary>
        /// refresh cur pos bar and last time stamp export for current camera
        /// </summary>
        private bool updateRangeStuff(long time)
        {
            // Returns whether a frame may be shown. Range ends are checked only in Started and
            // ShowEveryFrameStarted; in every other state the result is true.
            bool result = true;

            switch (this.archiveCameraUserState)
            {
                case ArchiveCameraUserState.Started:
                    if (this.showNmSpeed >= 0)
                    {
                        // Forward end of range: the camera may be paused, the range is refetched
                        // for this time, and the frame is dropped only if it lies past the new
                        // stop. For example, with range 1000–2000, a frame at 2500 triggers a
                        // refetch; if GetRange returns 1000–2000 again, 2500 > 2000 and the frame
                        // is dropped.
                        if (time >= this.rangeStopTime)
                        { //finished range
                            if (this.rangeRecording)
                            {// finished block 
                                this.checkToInitiateCameraStop();
                            }
                            this.prepareRangeStuff(time);

                            //processing stuff
                            //Wenn man zum Ende des gesamten Zeitbereichs geht, wird die alte Zeit im Player angezeigt,
                            //Neue Zeit wird nicht geholt, weil das Ende erreicht wurde. Die Anzeige im Action deshalb auch neu.
                            if (time > this.rangeStopTime)
                            {
                                result = false;
                            }
                        }
                    }
                    else
                    {
                        // Backward play mirrors the forward case: reaching or passing the start
                        // refetches the range, and the frame is dropped only if it lies before the
                        // new start.
                        if (time <= this.rangeStartTime)
                        { //finished range
                            if (this.rangeRecording)
                            {// finished block 
                                this.checkToInitiateCameraStop();
                            }
                            this.prepareRangeStuff(time);

                            //processing stuff
                            //Wenn man vom Ende des gesamten Zeitbereichs startet, wird die alte Zeit im Player angezeigt,
                            //Neue Zeit wird nicht geholt, weil das Ende erreicht wurde. Die Anzeige im Action deshalb auch neu.
                            if (time < this.rangeStartTime)
                            {
                                result = false;
                            }
                            else
                                result = true;
                        }
                    }
                    break;

                // In frame-by-frame mode the comparisons are strict, and any frame beyond the
                // range is dropped even after the refetch.
                case ArchiveCameraUserState.ShowEveryFrameStarted:
                    if (this.showEveryFrameSpeed >= 0)
                    {
                        if (time > this.rangeStopTime)
                        {//finished range
                            if (this.rangeRecording)
                            {//finished block
                                this.checkToInitiateCameraStop();
                            }
                            this.prepareRangeStuff(time);

                            //processing stuff
                            return false;
                        }
                    }
                    else
                    {
                        if (time < this.rangeStartTime)
                        {//finished range
                            if (this.rangeRecording)
                            {// finished block 
                                this.checkToInitiateCameraStop();
                            }
                            this.prepareRangeStuff(time);

                            //processing stuff
                            return false;
                        }
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// initiate call to player who then gets all infos from action.
        /// </summary>
        private void checkToInitiateCameraStop()
        {
          // Acts only for the panel's selected camera while Started. Pause sets Paused, so later
          // calls for following frames return early instead of pausing and notifying the panel
          // again.
          if (this.ArchivePanel != null)
          {
            if (this.ArchivePanel.SelectedCamera == this)
            {
              if (this.archiveCameraUserState != ArchiveCameraUserState.Started)
              {
                return;
              }
              this.Pause();

              ArchivePanel.CameraStopped(this);
            }
          }
        }    
        /// <summary>
        /// The user profile is looked up before the branch, so both paths can use its name. In
        /// fast-as-possible transcoding, a pause cancels the pending request, and a goto with a
        /// positive time requests frames from that time to the channel's archive end with a fixed
        /// list. Otherwise a pause or goto maps to Pause or Start. A goto at time 0 or less is
        /// ignored on both paths.
        /// </summary>
        protected override void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args)
        {
            Guid instID = Entity.InstallationID;
            IAuthMgrProxy authMgr = CoreServiceHelper.GetIAuthMgrProxy(instID);
            string userName = authMgr.GetUserName(args.UserID);
            Profile TheProfile = CoreServiceHelper.GetUserProfile(instID, userName);
            if (this._transcodingChannel != null && this._transcodingChannel.FastAsPossible)
            {
                if (args.Pause)
                    this.CancelRequest();
                else if (args.GoTo && args.ArchiveTime > 0)
                    this.RequestFramesForTranscoding(new ArrayList(new int[] { 0, 2, 33, 35 }), -1, args.ArchiveTime, _transcodingChannel.ArchiveEndTimestamp);
            }
            else
            {
                // Without a profile the user name falls back to "Unknown", as in Pause().
                if (args.Pause)
                    Pause(TheProfile != null ? TheProfile.Name : "Unknown", args.UserID);
                else
                {
                    if (args.GoTo && args.ArchiveTime > 0)
                        Start(args.ArchiveTime, TheProfile != null ? TheProfile.Name : "Unknown", args.UserID);
                }
            }
        }
        #endregion

        #region IArchiveGridItem implementation

        /// <summary>
        /// Returns -1 with no camera; the start, pause and stop events use this value as their
        /// media time.
        /// </summary>
        public override long Time
        {
            get
            {
                if (camera == null)
                {
                    return -1;
                }
                return camera.LastImageTimeStamp;
            }
        }

        /// <summary>
        /// CameraID and InstallationID come from the camera's entity, with -1 and Guid.Empty when
        /// no camera exists.
        /// </summary>
        public long CameraID
        {
            get
            {
                if (camera != null)
                    return camera.Ent.ID;
                return -1;
            }
        }

        public Guid InstallationID
        {
            get
            {
                if (camera != null)
                    return camera.Ent.InstallationID;
                return Guid.Empty;
            }
        }

        #region IArchiveCamera Members

        public bool CanAutoAviExport
        {
            get
            {
                return false;
            }
        }

        public void AbortExportAvi()
        {
                
        }

        public void StartExportAvi(IntPtr hwnd, long start, long stop, string name, int framerate, int width, int height)
        {
                
        }

        #endregion
        #endregion
    }
}
