using System;
using System.Collections;
using System.Reflection;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Cameras
{
    /// <summary>
    /// Control of single camera. How handle with camera instance see CameraManager in SolneDor.IVS.Cameras.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class Camera : CameraEngine
    {
        // Get a logger for this class, identified with name and enabled/disabled in log4net.config 
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "Camera";
        private long _instanceID = -1;
        private bool bInitialized;    // member for initialization

        //variables for access to the delegates
        private CameraAsync.ReadMultipleFramesCallback remoteReadMultipleFramesCallback;
        private CameraAsync.GetJpegSnapshotCallback remoteGetJpegSnapshotCallback;
        private CameraAsync.AddPresetPositionCallback remoteAddPresetPositionCallback;
        private CameraAsync.RemovePresetPositionCallback remoteRemovePresetPositionCallback;
        private CameraAsync.AddHomePositionCallback remoteAddHomePositionCallback;
        private CameraAsync.InvokeActionCallback remoteInvokeActionCallback;
        private CameraAsync.StartMotionDetectionConfigurationCallback remoteStartMotionDetectionConfigurationCallback;
        private CameraAsync.StopMotionDetectionConfigurationCallback remoteStopMotionDetectionConfigurationCallback;

        // should be overwritten to make logging simpler
        protected override string getName()
        {
            // The instance ID in the name tells camera objects apart in the log.
            return String.Format("{0}<{1}>", "Camera", _instanceID);
        }

        /// <summary>
        /// True if the camera was initialized and is running or stopped.
        /// </summary>
        private bool initialized
        {
            get
            {
                if (!bInitialized) return false;
                if (State != CameraEngine.States.ST_Running && State != CameraEngine.States.ST_Stopped) return false;
                return true;
            }
        }

        #region constructors
        /// <summary>
        /// Creates a camera without entity.
        /// </summary>
        public Camera() 
        {
            // With instance logging on, the ID comes from the per-class instance counter and the
            // count is written at Fatal level so it shows regardless of log level. Otherwise a
            // general ID is generated.
            if (Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                string strLogPrefix = "[" + getName() + ".ctor]";
                log.Fatal(strLogPrefix + String.Format(" instance count: {0}", Utilities.GetInstanceCount(_class)));
            }
            else
                _instanceID = Utilities.GenerateID();
        }

        /// <summary>
        /// Creates a camera for the given entity.
        /// </summary>
        /// <param name="ent"></param>
        public Camera(IEntity ent)
            : base(ent)
        {
            if (Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                string strLogPrefix = "[" + getName() + ".ctor]";
                log.Fatal(strLogPrefix + String.Format(" instance count: {0}", Utilities.GetInstanceCount(_class)));
            }
            else
                _instanceID = Utilities.GenerateID();
        }
        #endregion

        /// <summary>
        /// create an Camera instance.
        /// </summary>
        /// <param name="ent">entity of a camera</param>
        /// <returns></returns>
        public static Camera GetInstance(IEntity ent)
        {
            Camera res = null;
            // A null entity or an entity that is neither a camera nor an audio type yields null
            // rather than a camera.
            if (ent == null) return null;
            if (!CoreServiceHelper.IsSubType(EntityType.VideoSource, ent) && !CoreServiceHelper.IsSubType(EntityType.AudioSource, ent))
            {
                log.Error("Entity " + ent.Name + "[ID: " + ent.ID + "] is not a Camera or Audio");
                return null;
            }
            res = new Camera(ent);
            return res;
        }
        

        /// <summary>
        /// Camera resources Initialisation.
        /// This method should be called first before using camera.
        /// </summary>
        /// <returns>returns error code.</returns>
        public Error Init()
        {
            return Init(StreamType.Live);
        }
        /// <summary>
        /// Camera resources Initialisation.
        /// This method should be called first before using camera.
        /// </summary>
        /// <returns>returns error code.</returns>
        public override Error Init(StreamType streamType)
        {
            Error error = base.Init(streamType);
            // The initialized flag is set only when the base initialization returns OK, so a
            // failed Init leaves the PTZ and iris methods returning CAM_NOT_INIT.
            if (error == Error.OK) 
            {
                bInitialized = true;
            }
            return error;
        }

        public void MyDispose()
        {
            Dispose(true);
        } 
        protected override void Dispose(bool disposing)
        {
            string strLogPrefix = "[" + getName() + ".Dispose]";
            if (disposing)
            {
                // The instance counter is decreased only for an explicit dispose and only when
                // instance logging is on, which matches the constructors, which increase it only
                // in that case.
                if (Constants.EnableCameraInstanceLogging)
                {
                    Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                    log.Fatal(strLogPrefix + String.Format(" instance count: {0}", Utilities.GetInstanceCount(_class)));
                }
            }

            base.Dispose(disposing);
            // The flag is cleared after the base dispose, so later control calls on a disposed
            // camera return CAM_NOT_INIT.
            bInitialized = false;
        }

        #region Camera Functions

        /// <summary>
        /// Set the center of the ptz view for a ptz operation.
        /// </summary>
        /// <param name="nCenterX">x position to center</param>
        /// <param name="nCenterY">y position to center</param>
        /// <returns></returns>
        public Error SetCenterPTZ(int nCenterX, int nCenterY)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetCenterPTZ: " + nCenterX + ", " + nCenterY);
            // The requested center is reset to -1 so that it no longer equals the new required
            // center. A click on the same point as before is then still sent.
            requestedPTZState.nCenterX = -1;
            requestedPTZState.nCenterY = -1;
            requiredPTZState.nCenterX = nCenterX;
            requiredPTZState.nCenterY = nCenterY;

            doTimedPTZ();

            return Error.OK;
        }

        /// <summary>
        /// Used to adjust viewing direction of the camera. Absolute angle.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fPan">angle in degrees horizontal</param>
        /// <param name="fTilt">angle in degrees vertical </param>
        /// <returns></returns>
        public Error SetAbsolutePT(float fPan, float fTilt)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAbsolutePT: " + fPan + ", " + fTilt);

            requiredPTZState.nAbsPan = ftoi(fPan);
            requiredPTZState.nAbsTilt = ftoi(fTilt);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust focal length of the camera. Absolute focal length.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fZoom">focal length in mm</param>
        /// <returns></returns>
        public Error SetAbsoluteZ(float fZoom)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAbsoluteZ: " + fZoom);

            requiredPTZState.nAbsZoom = ftoi(fZoom);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust viewing direction of the camera. Relative angle.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fPan">angle in degrees</param>
        /// <param name="fTilt">angle in degrees</param>
        /// <returns></returns>
        public Error SetRelativePT(float fPan, float fTilt)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetRelativePT: " + fPan + ", " + fTilt);

            requiredPTZState.nRelPan = ftoi(fPan);
            requiredPTZState.nRelTilt = ftoi(fTilt);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust focal length of the camera. Relative focal length.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fZoom">focal length in mm</param>
        /// <returns></returns>
        public Error SetRelativeZ(float fZoom)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetRelativeZ: " + fZoom);
            requiredPTZState.nRelZoom = ftoi(fZoom);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust viewing direction of the camera. Continuous operation.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fPanSpeed">angle in degrees</param>
        /// <param name="fTiltSpeed">angle in degrees</param>
        /// <returns></returns>
        public Error SetContinuousPT(float fPanSpeed, float fTiltSpeed)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            requiredPTZState.nPanSpeed = ftoi(fPanSpeed);
            requiredPTZState.nTiltSpeed = ftoi(fTiltSpeed);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust focal length of the camera. Continuous operation.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fZoomSpeed">angle in degrees</param>
        /// <returns></returns>
        public Error SetContinuousZ(float fZoomSpeed)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);
            requiredPTZState.nZoomSpeed = ftoi(fZoomSpeed);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust aperture step of the camera. Absolute step count.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fStep">aperture step</param>
        /// <returns></returns>
        public Error SetAbsoluteIris(float fStep)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAbsoluteIris: " + fStep);

            requiredIrisFocusState.nAbsIris = ftoi(fStep);

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Used to adjust aperture step of the camera. Relative step count.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fStep">aperture step</param>
        /// <returns></returns>
        public Error SetRelativeIris(float fStep)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);
            log.Debug("SetRelativeIris: " + fStep);
            requiredIrisFocusState.nRelIris = ftoi(fStep);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust aperture step of the camera. Continuous operation.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fSpeed">aperture step in degrees</param>
        /// <returns></returns>
        public Error SetContinuousIris(float fSpeed)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetContinuousIris: " + fSpeed);
            requiredIrisFocusState.nIrisSpeed = ftoi(fSpeed);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Set AutoIris On or Off.
        /// </summary>
        /// <param name="bActive">true/false</param>
        /// <returns></returns>
        public Error SetAutoIris(bool bActive)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAutoIris: " + bActive);
            // The auto iris setting is sent as a value that differs from the last requested one,
            // one above it for on and one below it for off. Repeating the same call therefore
            // still yields a required value that differs from the requested value.
            if (bActive) requiredIrisFocusState.nAutoIris = requestedIrisFocusState.nAutoIris + 1;
            else requiredIrisFocusState.nAutoIris = requestedIrisFocusState.nAutoIris - 1;

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Used to adjust focal step of the camera. Absolute step count.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fStep">focal step</param>
        /// <returns></returns>
        public Error SetAbsoluteFocus(float fStep)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAbsoluteFocus: " + fStep);

            requiredIrisFocusState.nAbsFocus = ftoi(fStep);

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Used to adjust focal step of the camera. Relative step count.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fStep">focal step</param>
        /// <returns></returns>
        public Error SetRelativeFocus(float fStep)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetRelativeFocus: " + fStep);
                requiredIrisFocusState.nRelFocus = ftoi(fStep);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Used to adjust focal speed of the camera. Continuous operation.
        /// See the scripting guide for more information about this and other methods to control the camera.
        /// </summary>
        /// <param name="fSpeed">focal speed in degrees</param>
        /// <returns></returns>
        public Error SetContinuousFocus(float fSpeed)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetContinuousFocus: " + fSpeed);
            requiredIrisFocusState.nFocusSpeed = ftoi(fSpeed);

            doTimedPTZ();

            return Error.OK;
        }
        /// <summary>
        /// Set AutoFocus On or Off.
        /// </summary>
        /// <param name="bActive">true/false</param>
        /// <returns></returns>
        public Error SetAutoFocus(bool bActive)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAutoFocus: " + bActive);
            // The same offset scheme as auto iris: the required value is made to differ from the
            // requested value by one, up for on and down for off.
            if (bActive) requiredIrisFocusState.nAutoFocus = requestedIrisFocusState.nAutoFocus + 1;
            else requiredIrisFocusState.nAutoFocus = requestedIrisFocusState.nAutoFocus - 1;

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Set ZeroLux On or Off.
        /// </summary>
        /// <param name="bActive">True: Working in black and white mode. False: Working in full color mode.</param>
        /// <returns></returns>
        public Error SetZeroLux(bool bActive)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetZeroLux: " + bActive);

            //toggle
            requiredIrisFocusState.bZeroLux = bActive;
            // Setting the requested value to the opposite of the required one makes the two always
            // differ, so the zero lux command is issued even when the camera already reports this
            // mode.
            requestedIrisFocusState.bZeroLux = !bActive;

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Set AutoZeroLux On or Off.
        /// </summary>
        /// <param name="bActive">true/false</param>
        /// <returns></returns>
        public Error SetAutoZeroLux(bool bActive)
        {
            //check camera initialization
            if (!initialized) return new Error(ErrorCode.CmNotInitialized);

            log.Debug("SetAutoZeroLux: " + bActive);
            // The same offset scheme as auto iris and auto focus is used for auto zero lux.
            if (bActive) requiredIrisFocusState.nAutoZeroLux = requestedIrisFocusState.nAutoZeroLux + 1;
            else requiredIrisFocusState.nAutoZeroLux = requestedIrisFocusState.nAutoZeroLux - 1;

            doTimedPTZ();

            return Error.OK;

        }
        /// <summary>
        /// Stops all active control commands.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <returns></returns>
        public Error StopAllControlCommands(SolneDor.IVS.Cameras.CameraAsync.StopAllControlCommandsCallback camServiceCallback)
        {
            // Only a connection is needed here, not initialization, so control commands can be
            // stopped while the camera is in any state.
            if (!Connected) return new Error(ErrorCode.CmNotRunning);

            log.Debug("StopAllControlCommands: ");
            BeginStopAllControlCommands(camServiceCallback);

            return Error.OK;
        }

        /// <summary>
        /// Set the stream Parameter.
        /// </summary>
        /// <param name="fSpeed">mpegSpeed <0 and >0 with values up to 30 (forward direction) and -30 (backwards)</param>
        /// <returns></returns>
        public Error SetStreamParameter(float fSpeed)
        {
            log.Debug("SetStreamParameter(Speed): " + fSpeed);
            // The speed is stored in thousandths, so a speed of -2.5 becomes -2500.
            Int32 nMpegSpeed = ftoi(fSpeed);

            requiredState.jpegSpeed = nMpegSpeed;

            // These setters only change the required state and raise a user event on the state
            // machine. The engine compares the required and requested states and carries out the
            // change. They do not check initialization or connection.
            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// Set the alrm mode.
        /// </summary>
        /// <param name="bAlarm"></param>
        /// <returns></returns>
        public Error SetAlarmMode(bool bAlarm)
        {
            log.Debug("SetAlarmMode: " + bAlarm);

            requiredState.bAlarm = bAlarm;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// selected for playback
        /// </summary>
        /// <param name="bSelected"></param>
        /// <returns></returns>
        public Error SetSelectedMode(bool bSelected)
        {
            log.Debug("SetSelectedMode: " + bSelected);
            requiredState.bSelected = bSelected;
            
            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;

        }
        /// <summary>
        /// Jump in the current replay and start at new pos.
        /// </summary>
        /// <param name="tsPosition">timestamp to jump</param>
        /// <returns></returns>
        public Error JumpInStream(long tsPosition)
        {
            log.Debug("JumpInStream: " + tsPosition);

            // The jump flag and target position are set together, so the engine sees both in one
            // user event.
            requiredState.bJump = true;
            requiredState.lJumpPosition = tsPosition;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;

        }

        /// <summary>
        /// Starts live replay for the camera.
        /// </summary>
        /// <returns></returns>
        public Error Start()
        {   
            // Live and archive streaming are mutually exclusive, so starting one always clears the
            // other.
            requiredState.bLiveStreaming = true;
            requiredState.bArchiveStreaming = false;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// Starts archive replay for the camera.
        /// </summary>
        /// <param name="tsPosition"></param>
        /// <returns></returns>
        public Error Start(long tsPosition)
        {
            requiredState.bArchiveStreaming = true;
            requiredState.lPosition = tsPosition;
            requiredState.bLiveStreaming = false;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// Stops the live or archive replay for the camera.
        /// </summary>
        /// <returns></returns>
        public Error Stop()
        {
            requiredState.bLiveStreaming = false;
            requiredState.bArchiveStreaming = false;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            // After the required state is cleared, images already queued from the stopped stream
            // are dropped so they are not shown after the stop.
            ClearImageStreamQueue();

            return Error.OK;
        }

        /// <summary>
        /// Get a single picture (if possile in preview mode) from a selected time stamp
        /// </summary>
        /// <param name="gotoMode">gotoMode: refers to the timestamp. (exactly data, nearer data, only previously stored, only after)</param>
        /// <param name="tsPosition">tsPosition:Time stamp of the single picture</param>
        /// <returns></returns>
        public Error ReadFrame(GotoMode gotoMode, long tsPosition)
        {
            log.Debug("ReadFrame: " + gotoMode + " " + tsPosition);

            // Archive and live streaming are both switched off so that the single frame read is
            // not mixed with a running replay.
            requiredState.bArchiveStreaming = false;

            requiredState.readFramePosition = tsPosition;
            // The requested frame position is set one below the required position so the two never
            // match, and a read of the same timestamp as the last one is carried out again.
            requestedState.readFramePosition = tsPosition - 1;
            requiredState.gotoMode = gotoMode;

            requiredState.bLiveStreaming = false;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// Reads multiple frames for an requested camera asynchronously. The method call returns without waiting for a reply from the camera. 
        /// When the camera replies the delegate "CamReplyHandler(CameraReplyEvents CameraReplyEvent, Object objValue)" the result of the call is returned to the caller via the delegate.
        /// </summary>
        /// <param name="mediaTypes"></param>
        /// <param name="track"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public Error ReadMultipleFrames(SolneDor.IVS.Cameras.CameraAsync.ReadMultipleFramesCallback camServiceCallback, ArrayList mediaTypes, Int32 track, long from, long to)
        {
            // Uses a default maximum volume of 2000000 for the requested frame range.
            return ReadMultipleFrames(camServiceCallback, mediaTypes, track, from, to, 2000000);
        }
        public Error ReadMultipleFrames(SolneDor.IVS.Cameras.CameraAsync.ReadMultipleFramesCallback camServiceCallback, ArrayList mediaTypes, Int32 track, long from, long to, long maxVolume)
        {

            log.Info("ReadMultipleFrames: track: " + track + " from: " + from + " to: " + to + " maxVolume: " + maxVolume);
           
            if (!Connected) 
            {
                log.Error("ReadMultipleFrames error: NOT CONNECTED  track: " + track + " from: " + from + " to: " + to + " maxVolume: " + maxVolume);
                return new Error(ErrorCode.CmNotRunning);
            }
            // Only one multiple-frames request may be open at a time. The stored callback acts as
            // the busy flag and is cleared in localReadMultipleFramesCallback before the caller's
            // callback runs.
            if (remoteReadMultipleFramesCallback != null)
            {
                log.Error("ReadMultipleFrames error: still another request active");
                return new Error(ErrorCode.CmAnotherRequestPending);
            }   

            // The caller's callback is stored, and a local callback is passed down instead. The
            // reply then goes through the error logging and the busy flag reset first.
            remoteReadMultipleFramesCallback = camServiceCallback;

            CameraAsync.ReadMultipleFramesCallback cb = new CameraAsync.ReadMultipleFramesCallback(localReadMultipleFramesCallback);
            BeginReadMultipleFrames(cb, mediaTypes, track, from, to, maxVolume);

            return Error.OK;

        }


        /// <summary>
        /// Handles errors that are already known
        /// </summary>
        /// <param name="multipleFramesEventArgs"></param>
        private void localReadMultipleFramesCallback(MultipleFramesEventArgs multipleFramesEventArgs)
        {

            if (multipleFramesEventArgs.Result != Error.OK)
            {
                log.Error("ReadMultipleFrames returned with error: " + multipleFramesEventArgs.Result);
            }

            // The stored callback is copied and the field cleared before the call. The caller can
            // then start a new request from inside its own callback without being rejected as
            // still active.
            if (remoteReadMultipleFramesCallback != null)
            {
                CameraAsync.ReadMultipleFramesCallback localCallBack = remoteReadMultipleFramesCallback;
                remoteReadMultipleFramesCallback = null;
                localCallBack(multipleFramesEventArgs);
            }
        }

        /// <summary>
        /// Get a JpegSnapshot from the media service
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <returns></returns>
        public Error GetJpegSnapshot(SolneDor.IVS.Cameras.CameraAsync.GetJpegSnapshotCallback camServiceCallback)
        {
            // Width and height of -1 are passed when no size is given.
            return GetJpegSnapshot(camServiceCallback, -1, -1);
        }

        /// <summary>
        /// Get a JpegSnapshot from the media service.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        /// <returns></returns>
        public Error GetJpegSnapshot(SolneDor.IVS.Cameras.CameraAsync.GetJpegSnapshotCallback camServiceCallback, int nWidth, int nHeight)
        {
            log.Info("GetJpegSnapshot: " + "Width: " + nWidth + " Height: " + nHeight);
            
            if (!Connected) 
            {
                log.Error("GetJpegSnapshot error: NOT CONNECTED ");
                return new Error(ErrorCode.CmNotRunning);
            }
            // Only one snapshot request may be open at a time, and it is tracked by the stored
            // callback as with ReadMultipleFrames.
            if (remoteGetJpegSnapshotCallback != null)
            {
                log.Error("GetJpegSnapshot error: still another request active");
                return new Error(ErrorCode.CmAnotherRequestPending);
            }
            remoteGetJpegSnapshotCallback = camServiceCallback;

            CameraAsync.GetJpegSnapshotCallback cb = new CameraAsync.GetJpegSnapshotCallback(localGetJpegSnapshotCallback);
            BeginGetJpegSnapshot(cb, nWidth, nHeight);

            return Error.OK;
        }


        /// <summary>
        /// Handles errors that are already known
        /// </summary>
        /// <param name="jpegSnapshotEventArgs"></param>
        private void localGetJpegSnapshotCallback(JpegSnapshotEventArgs jpegSnapshotEventArgs)
        {

            if (jpegSnapshotEventArgs.Result != Error.OK)
            {
                log.Error("GetJpegSnapshot returned with error: " + jpegSnapshotEventArgs.Result);
            }
            
            // The field is cleared before the caller's callback runs, so a new snapshot can be
            // requested from within it.
            if (remoteGetJpegSnapshotCallback != null)
            {
                CameraAsync.GetJpegSnapshotCallback localCallBack = remoteGetJpegSnapshotCallback;
                remoteGetJpegSnapshotCallback = null;
                localCallBack(jpegSnapshotEventArgs);
            }
        }

        /// <summary>
        /// Adds a new preset position. This is called via the callback system.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <param name="Position"></param>
        /// <returns></returns>
        public Error AddPresetPosition(SolneDor.IVS.Cameras.CameraAsync.AddPresetPositionCallback camServiceCallback, long entityID, String position)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            // Each of these requests uses its own stored callback as a busy flag, so a second call
            // is rejected until the first reply arrives.
            if (remoteAddPresetPositionCallback != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("AddPresetPosition: " + position);

            remoteAddPresetPositionCallback = camServiceCallback;

            CameraAsync.AddPresetPositionCallback cb = new CameraAsync.AddPresetPositionCallback(localAddPresetPositionCallback);
            BeginAddPresetPosition(cb, entityID, position);

            return Error.OK;
        }

        // error handling
        private void localAddPresetPositionCallback(Error error, byte[] ptzData)
        {
            // Unlike the frame and snapshot replies, a failed preset, home, action or motion
            // detection reply is stored as the camera error and fed to the state machine as an
            // error event, before the caller is told.
            if (error != Error.OK)
            {
                log.Error("AddPresetPosition returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            // The field is cleared before the caller is called, which allows a new request from
            // within the callback.
            if (remoteAddPresetPositionCallback != null)
            {
                CameraAsync.AddPresetPositionCallback localCallBack = remoteAddPresetPositionCallback;
                remoteAddPresetPositionCallback = null;
                localCallBack(error, ptzData);
            }
        }

        /// <summary>
        /// Removes the preset position. This is called via the callback system.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <param name="Position"></param>
        /// <returns></returns>
        public Error RemovePresetPosition(SolneDor.IVS.Cameras.CameraAsync.RemovePresetPositionCallback camServiceCallback, String position)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            if (remoteRemovePresetPositionCallback != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("RemovePresetPosition: " + position);

            remoteRemovePresetPositionCallback = camServiceCallback;

            CameraAsync.RemovePresetPositionCallback cb = new CameraAsync.RemovePresetPositionCallback(localRemovePresetPositionCallback);
            BeginRemovePresetPosition(cb, position);

            return Error.OK;
        }

        // error handling
        private void localRemovePresetPositionCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Error("RemovePresetPosition returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            if (remoteRemovePresetPositionCallback != null)
            {
                CameraAsync.RemovePresetPositionCallback localCallBack = remoteRemovePresetPositionCallback;
                remoteRemovePresetPositionCallback = null;
                localCallBack(error);
            }
        }

        /// <summary>
        /// Adds a new home position. This is called via the callback system.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <returns></returns>
        public Error AddHomePosition(SolneDor.IVS.Cameras.CameraAsync.AddHomePositionCallback camServiceCallback)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            if (remoteAddHomePositionCallback != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("AddHomePosition: ");

            remoteAddHomePositionCallback = camServiceCallback;

            CameraAsync.AddHomePositionCallback cb = new CameraAsync.AddHomePositionCallback(localAddHomePositionCallback);
            BeginAddHomePosition(cb);

            return Error.OK;
        }

        // error handling
        private void localAddHomePositionCallback(Error error, byte[] ptzData)
        {
            if (error != Error.OK)
            {
                log.Error("AddHomePosition returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            if (remoteAddHomePositionCallback  != null)
            {
                CameraAsync.AddHomePositionCallback localCallBack = remoteAddHomePositionCallback;
                remoteAddHomePositionCallback = null;
                localCallBack(error, ptzData);
            }
        }

        /// <summary>
        /// Invokes an actions. This is called via the callback system. 
        /// </summary>
        /// <param name="camServiceCallback">This action is performed when a request for an invokeAction function is met.</param>
        /// <returns>Error handling</returns>
        public Error InvokeAction(SolneDor.IVS.Cameras.CameraAsync.InvokeActionCallback camServiceCallback, long nActionID)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            if (remoteInvokeActionCallback  != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("InvokeAction: " + nActionID);

            remoteInvokeActionCallback = camServiceCallback;

            CameraAsync.InvokeActionCallback cb = new CameraAsync.InvokeActionCallback(localInvokeActionCallback);
            BeginInvokeAction(cb, nActionID);

            return Error.OK;
        }

        // error handling
        private void localInvokeActionCallback(Error error)
        {
            if (error != Error.OK) 
            {
                log.Error("InvokeActionPosition returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            if (remoteInvokeActionCallback != null)
            {
                CameraAsync.InvokeActionCallback localCallBack = remoteInvokeActionCallback;
                remoteInvokeActionCallback = null;
                localCallBack(error);
            }
        }


        /// <summary>
        /// Start motion detection configuration. This is called via the callback system.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <param name="configData"></param>
        /// <returns></returns>
        public Error StartMotionDetectionConfiguration(SolneDor.IVS.Cameras.CameraAsync.StartMotionDetectionConfigurationCallback camServiceCallback, byte[] configData)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            // Start and stop configuration return the same busy error code but track their pending
            // requests in separate fields, so a start and a stop can be pending at the same time.
            if (remoteStartMotionDetectionConfigurationCallback != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("StartMotionDetectionConfiguration: ");

            remoteStartMotionDetectionConfigurationCallback = camServiceCallback;

            CameraAsync.StartMotionDetectionConfigurationCallback cb = new CameraAsync.StartMotionDetectionConfigurationCallback(localStartMotionDetectionConfigurationCallback);
            BeginStartMotionDetectionConfiguration(cb, configData);

            return Error.OK;
        }

        // error handling
        private void localStartMotionDetectionConfigurationCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Error("StartMotionDetectionConfiguration returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            if (remoteStartMotionDetectionConfigurationCallback != null)
            {
                CameraAsync.StartMotionDetectionConfigurationCallback localCallBack = remoteStartMotionDetectionConfigurationCallback;
                remoteStartMotionDetectionConfigurationCallback = null;
                localCallBack(error);
            }
        }

        /// <summary>
        /// Stop the motion detection configuration. This is called via the callback system.
        /// </summary>
        /// <param name="camServiceCallback"></param>
        /// <returns></returns>
        public Error StopMotionDetectionConfiguration(SolneDor.IVS.Cameras.CameraAsync.StopMotionDetectionConfigurationCallback camServiceCallback)
        {
            if (!Connected) return new Error(ErrorCode.CmNotRunning);
            if (remoteStopMotionDetectionConfigurationCallback != null)
                return new Error(ErrorCode.CmAnotherRequestPending);

            log.Debug("StopMotionDetectionConfiguration: ");

            remoteStopMotionDetectionConfigurationCallback = camServiceCallback;

            CameraAsync.StopMotionDetectionConfigurationCallback cb = new CameraAsync.StopMotionDetectionConfigurationCallback(localStopMotionDetectionConfigurationCallback);
            BeginStopMotionDetectionConfiguration(cb);

            return Error.OK;
        }

        // error handling
        private void localStopMotionDetectionConfigurationCallback(Error error)
        {
            if (error != Error.OK)
            {
                log.Error("StopMotionDetectionConfiguration returned with error: " + error);
                camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
            if (remoteStopMotionDetectionConfigurationCallback != null)
            {
                CameraAsync.StopMotionDetectionConfigurationCallback localCallBack = remoteStopMotionDetectionConfigurationCallback;
                remoteStopMotionDetectionConfigurationCallback = null;
                localCallBack(error);
            }
        }

        /// <summary>
        /// Locks the camera (audio) for sending. Blocks the sending for the time defined in timeout in ms.
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public Error Lock(long timeout)
        {
            // Lock and unlock are kept as opposite flags, so only one of them is pending at a
            // time. The timeout is in milliseconds.
            requiredLockState.sendLock = true;
            requiredLockState.lockTimeout = timeout;
            requiredLockState.sendUnlock = false;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }
        /// <summary>
        /// Unlocks the camera (audio) for sending.
        /// </summary>
        /// <returns></returns>
        public Error Unlock()
        {
            requiredLockState.sendLock = false;
            requiredLockState.sendUnlock = true;

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            return Error.OK;
        }

        #endregion


        /// <summary>
        /// Converts a user float to the integer thousandths held in the PTZ and stream state,
        /// rounding half away from zero. For example 1.2345 gives 1235 and -1.2345 gives -1235. The
        /// product is cast to int, so values beyond about 2.1 million in user units do not fit the
        /// int range.
        /// </summary>
        private int ftoi(float fValue)
        {
            // Adding 0.5 before truncation rounds positive values to the nearest thousandth, since
            // the cast to int drops the fraction toward zero.
            if (fValue >= 0) return (int)(fValue * 1000 + 0.5);
            // Negative values subtract 0.5 instead, so that truncation toward zero still rounds to
            // the nearest thousandth; -0.0004 becomes 0 and -0.0006 becomes -1.
            return (int)(fValue * 1000 - 0.5);
        }




        /// <summary>
        /// Get a string describing the current object.
        /// </summary>
        /// <returns>A string describing the current object.</returns>
        public override String ToString()
        {
            string strStr;
            if (Ent == null)
                strStr = "Camera: [null]";
            else
                strStr = string.Format("Camera [ {0} / {1} ]", Ent.ID, Ent.Name);

            return strStr;
        }
         
    }


    /// <summary>
    /// Settings for normal, selected and alarm mode.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CamSettings<T>
    {
        public T Normal;
        public T Selected;
        public T Alarm;

        public CamSettings(T normal, T selected, T alarm)
        {
            Normal = normal;
            Selected = selected;
            Alarm = alarm;
        }
    }

    /// <summary>
    /// Defines user rights
    /// </summary>
    public struct CamRights
    {
        public bool bLive;
        public bool bArchive;

        public bool bPTZ;
        public bool bPreset;
        public bool bConfigure;
        public bool bPrivacyZones;

        public bool bAudio;

        /// <summary>
        /// user right defintinition for an camera
        /// </summary>
        /// <param name="bLive"></param>
        /// <param name="bArchive"></param>
        /// <param name="bPTZ"></param>
        /// <param name="bPreset"></param>
        /// <param name="bConfige"></param>
        /// <param name="bAudio"></param>
        public CamRights(bool bLive, bool bArchive, bool bPTZ, bool bPreset, bool bConfige,  bool bAudio, bool bPrivacyZones)
        {
            this.bLive = bLive;
            this.bArchive = bArchive;
            this.bPTZ = bPTZ;
            this.bPreset = bPreset;
            this.bConfigure = bConfige;
            this.bAudio = bAudio;
            this.bPrivacyZones = bPrivacyZones;
        }
    }

    /// <summary>
    /// Defines state for the enigne controller.
    /// </summary>
    public struct ServiceState
    {
        /// <summary>
        /// Livedata requested
        /// </summary>
        public Boolean bLiveStreaming;

        /// <summary>
        /// Archivedata requested
        /// </summary>
        public Boolean bArchiveStreaming;


        /// <summary>
        /// start position for archive replay
        /// </summary>
        public long lPosition;

        /// <summary>
        /// jump new position
        /// </summary>
        public Boolean bJump;

        /// <summary>
        /// new timestamp to start with
        /// </summary>
        public long lJumpPosition;

        /// <summary>
        /// Request for a jpeg image
        /// </summary>
        public GotoMode gotoMode;

        /// <summary>
        /// timestamp needed for the jpeg image
        /// </summary>
        public long readFramePosition;

        /// <summary>
        /// jpeg streaming speed: how many jpegs will be streaming per second
        /// </summary>
        public Int32 jpegSpeed;

        /// <summary>
        /// mpeg streaming speed: how many mpegs will be streaming per second
        /// </summary>
        public StreamingMode mpegSpeed;
       
        /// <summary>
        /// selected for playback
        /// </summary>
        public bool bSelected;

        /// <summary>
        /// set the alrm mode, defines the high the bitrate
        /// </summary>
        public bool bAlarm;

        /// <summary>
        /// requested audio streaming
        /// </summary>
        public Boolean bSendAudio;

        /// <summary>
        /// bisrate limit
        /// </summary>
        public Int32 BandwidthLimit;

        /// <summary>
        /// VideoClassification for calculation bitrate limit
        /// </summary>
        public Int32 VideoClassification;

        /// <summary>
        /// contructor
        /// </summary>
        /// <param name="dummy"></param>
        public ServiceState(int dummy)
        {
            this.bLiveStreaming = false;
            this.bArchiveStreaming = false;
            this.bAlarm = false;
            this.bSelected = false;
            this.bJump = false;
            this.bSendAudio = false;
            this.gotoMode = GotoMode.None;
            this.lJumpPosition = 0;
            this.lPosition = 0;
            this.mpegSpeed = StreamingMode.Undefined;
            this.readFramePosition = 0;
            this.jpegSpeed = 0;
            // BandwidthLimit and VideoClassification start at -1.
            this.BandwidthLimit = -1;
            this.VideoClassification = -1;
        }
    }

    /// <summary>
    /// Defines state for sending audio data. Enables blocking the sending.
    /// </summary>
    public struct LockState
    {
        /// <summary>
        /// lock
        /// </summary>
        public bool sendLock;

        /// <summary>
        /// unlock
        /// </summary>
        public bool sendUnlock;

        /// <summary>
        /// used for blocking
        /// </summary>
        public long lockTimeout;

        /// <summary>
        /// contructor
        /// </summary>
        /// <param name="dummy"></param>
        public LockState(int dummy)
        {
            sendLock = false;
            sendUnlock = false;
            // The default lock timeout is 60000 ms.
            lockTimeout = 60000;
        }
    }


    /// <summary>
    /// Returns an error message to the requesting object.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        private Error error;

        public ErrorEventArgs(Error error)
        {
            this.error = error;
        }
        public ErrorEventArgs(ErrorCode code)
            : this(new Error(code))
        { }
        public Error Result
        {
            get
            {
                return error;
            }
        }
    }
    /// <summary>
    /// Class for ProcessAbsolutePTZ event
    /// </summary>
    public class AbsolutePTZEventArgs : EventArgs
    {
        private float pan;
        private float tilt;
        private float zoom;

        public AbsolutePTZEventArgs(float pan, float tilt, float zoom)
        {
            this.pan = pan;
            this.tilt = tilt;
            this.zoom = zoom;
        }
        public float Pan
        {
            get
            {
                return pan;
            }
        }
        public float Tilt
        {
            get
            {
                return tilt;
            }
        }
        public float Zoom
        {
            get
            {
                return zoom;
            }
        }
    }
    /// <summary>
    ///  Class for ProcessAutoIris event
    /// </summary>
    public class AutoIrisEventArgs : EventArgs
    {
        private bool active;

        public AutoIrisEventArgs(bool active)
        {
            this.active = active;
        }
        public bool Active
        {
            get
            {
                return active;
            }
        }
    }
    /// <summary>
    ///  Class for ProcessAutoFocus event
    /// </summary>
    public class AutoFocusEventArgs : EventArgs
    {
        private bool active;
        public AutoFocusEventArgs(bool active)
        {
            this.active = active;
        }
        public bool Active
        {
            get
            {
                return active;
            }
        }
    }
    /// <summary>
    ///  Class for ProcessZeroLux event
    /// </summary>
    public class ZeroLuxEventArgs : EventArgs
    {
        private bool active;

        public ZeroLuxEventArgs(bool active)
        {
            this.active = active;
        }
        public bool Active
        {
            get
            {
                return active;
            }
        }
    }
    /// <summary>
    ///  Class for ProcessMultipleFrames event
    /// </summary>
    public class MultipleFramesEventArgs : EventArgs
    {
        private Error result;
        private long firstTimeStamp;
        private long lastTimeStamp;
        private ArrayList contentFrames;

        public MultipleFramesEventArgs(Error result, long firstTimeStamp, long lastTimeStamp, ArrayList contentFrames)
        {
            this.result = result;
            this.firstTimeStamp = firstTimeStamp;
            this.lastTimeStamp = lastTimeStamp;
            this.contentFrames = contentFrames;
        }
        public Error Result
        {
            get
            {
                return result;
            }
        }

        public long FirstTimeStamp
        {
            get
            {
                return firstTimeStamp;
            }
        }

        public long LastTimeStamp
        {
            get
            {
                return lastTimeStamp;
            }
        }
        public ArrayList ContentFrames
        {
            get
            {
                return contentFrames;
            }
        }
    }
    /// <summary>
    /// Class for ProcessJpegSnapshot event
    /// </summary>
    public class JpegSnapshotEventArgs : EventArgs
    {
        private Error result;
        private Int32 mediaType;
        private long timeStamp;
        private byte[] jpegdata;
        
        public JpegSnapshotEventArgs(Error result, Int32 MediaType, long TimeStamp, byte[] jpegdata)
        {
            this.result = result;
            this.mediaType = MediaType;
            this.timeStamp = TimeStamp;
            this.jpegdata = jpegdata;
        }
        public Error Result
        {
            get
            {
                return result;
            }
        }
        public long TimeStamp
        {
            get
            {
                return timeStamp;
            }
        }
        public Int32 MediaType
        {
            get
            {
                return mediaType;
            }
        }
        public byte[] Jpegdata
        {
            get
            {
                return jpegdata;
            }
        }
    }
    /// <summary>
    /// Publishes the recording state for archive replay
    /// </summary>
    public class RecordingEventArgs : EventArgs
    {
        private RecordingState recording;

        public RecordingEventArgs(RecordingState recording)
        {
            this.recording = recording;
        }
        public RecordingState Recording
        {
            get
            {
                return recording;
            }
        }
    }
    /// <summary>
    /// Publishes the camera state for TCP connections.
    /// </summary>
    public class ServiceEventArgs : EventArgs
    {
        private Int32 state;

        public ServiceEventArgs(Int32 state)
        {
            this.state = state;
        }
        public Int32 State
        {
            get
            {
                return state;
            }
        }
    }
}
