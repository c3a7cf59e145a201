using System;

namespace SolneDor.IVS.Cameras
{
    public class MotionDetectionInfoEventArgs : EventArgs
    {
        private byte[] motionDetectionInfo;

        public MotionDetectionInfoEventArgs(byte[] motionDetectionInfo)
        {
            this.motionDetectionInfo = motionDetectionInfo;
        }

        public byte[] MotionDetectionInfo
        {
            get { return motionDetectionInfo; }
        }


    }

    /// <summary>
    /// Globale Konstanten
    /// </summary>
    public class Constants
    {
        private static readonly long D1970 = new DateTime(1970, 1, 1).Ticks;

        // Timeout to reconnect
        public const int RECONNECT_TIMEOUT = 10000; // msec

        // Timeout to do bandwidth calculation
        public const int BANDWIDTH_TIMER = 10000; // msec

        // Timeout to before streaming will be start after
        // protocolhandler can't connect to server
        public const int RANDOM_TIMEOUT_MIN = 3000; // msec
        public const int RANDOM_TIMEOUT_MAX = 5000; // msec

        // SRPC: Synchronous Request + Payload
        public const int SRPC_TIMEOUT = 10000;
        /// <summary>
        /// The PTZ timeout value is used without any unit conversion here.
        /// </summary>
        public const int PTZ_TIMEOUT = 100;

        // Size of image streah input queue
        public const int QUEUE_SIZE = 10;

        // Count camera instances and log the count on every create and dispose
        public static bool EnableCameraInstanceLogging = false;

        // Ticks per millisecond
        private const long MSEC_FACTOR = 10000L;


        // Messagename                                  //  Returns
        // *All names with leading "Request" ommitted*  //

        // Literals
        public const string REQ_GET_CONTENT_INFO = "GetContentInfo";          // GetContentInfoResponse,

        // PTZ
        public const string REQ_SET_CENTER_PTZ = "SetCenterPT";                    // SetCenterPTResponse

        public const string REQ_SET_ABSOLUT_PTZ = "SetAbsolutePTZ";              // SetAbsolutePTZResponse
        public const string REQ_SET_RELATIVE_PTZ = "SetRelativePTZ";              // SetRelativePTZResponse
        public const string REQ_SET_CONTINUES_PTZ = "SetContinuousPTZ";           // SetContinuousPTZResponse


        // Iris
        public const string REQ_SET_ABSOLUTE_IRIS = "SetAbsoluteIris";            // SetAbsoluteIrisResponse
        public const string REQ_SET_RELATIVE_IRIS = "SetRelativeIris";            // SetRelativeIrisResponse
        public const string REQ_SET_CONTINUES_IRIS = "SetContinuousIris";          // SetContinuousIrisResponse
        public const string REQ_SET_AUTO_IRIS = "SetAutoIris";              // SetAutoIrisResponse

        // Focus
        public const string REQ_SET_ABSOLUTE_FOCUS = "SetAbsoluteFocus";           // SetAbsoluteFocusResponse
        public const string REQ_SET_RELATIVE_FOCUS = "SetRelativeFocus";           // SetRelativeFocusResponse
        public const string REQ_SET_CONTINUES_FOCUS = "SetContinuousFocus";         // SetContinuousFocusResponse
        public const string REQ_SET_AUTO_FOCUS = "SetAutoFocus";             // SetAutoFocusResponse

        // Auto
        public const string REQ_SET_ZERO_LUX = "SetZeroLux";                    // SetZeroLuxResponse
        public const string REQ_SET_AUTO_ZERO_LUX = "SetAutoZeroLux";               // SetAutoZeroLuxResponse

        public const string REQ_SET_HOME_POSITION = "SetHomePosition";              // SetHomePositionResponse

        public const string REQ_STOP_ALL_CONTROL_COMMANDS = "StopAllControlCommands";     // StopAllControlCommandsResponse

        public const string REQ_SET_PRESET_POSITION = "SetPresetPosition";            // SetPresetPositionResponse

        public const string REQ_OPEN_CONTENT_STREAM = "OpenContentStream";            // OpenContentStreamResponse
        public const string REQ_OPEN_VCS_STREAM = "OpenVCSStream";                      // OpenVCSStreamResponse
        public const string REQ_CLOSE_CONTENT_STREAM = "CloseContentStream";           // CloseContentStreamResponse

        public const string REQ_SET_STREAM_PARAMETER = "SetStreamParameter";           // SetStreamParameterResponse

        [Obsolete("Use new request REQ_SET_BANDWIDTH_LIMIT, see Bug 1679")]
        public const string REQ_SET_BANDWIDTH_RATIO = "SetDatarateRatio";
        /// <summary>
        /// Requests are sent with these names, so the strings must match the server exactly even
        /// where the constant name is spelled differently.
        /// </summary>
        public const string REQ_SET_BANDWIDTH_LIMIT = "SetBandwidthLimitation";

        public const string REQ_JUMP_IN_STREAM = "JumpInStream";                 // JumpInStreamResponse
        public const string REQ_START_LIVE_STREAMING = "StartLiveStreaming";          // StartLiveStreamingResponse
        public const string REQ_START_STREAMING = "StartStreaming";               // StartStreamingResponse
        public const string REQ_STOP_STREAMING = "StopStreaming";                // StopStreamingResponse
        public const string REQ_READ_NEAREST_FRAME = "ReadNearestFrame";             // ReadNearestFrameResponse
        public const string REQ_READ_NEXT_FRAME = "ReadNextFrame";                // ReadNextFrameResponse
        public const string REQ_READ_PREVIOUS_FRAME = "ReadPreviousFrame";            // ReadPreviousFrameResponse
        public const string REQ_READ_MULTIPLE_FRAMES = "ReadMultipleFrames";          // ReadMultipleFramesResponse
        public const string REQ_GET_JPEG_SNAPSHOT = "GetJpegSnapshot";              // GetJpegSnapshotResponse

        public const string REQ_ADD_PRESET_POSITION = "AddPresetPosition";            // AddPresetPositionResponse
        public const string REQ_REMOVE_PRESET_POSITION = "RemovePresetPosition";         // RemovePresetPositionResponse

        public const string REQ_ADD_HOME_POSITION = "AddHomePosition";              // AddHomePositionResponse

        public const string REQ_INVOKE_ACTION = "InvokeAction";                   // InvokeActionResponse
    
        public const string REQ_START_MOTION_DETECTION_CONFIGURATION = "StartMotionDetectionCnf"; // StartMotionDetectionCnfResponse
        public const string REQ_STOP_MOTION_DETECTION_CONFIGURATION = "StopMotionDetectionCnf";   // StopMotionDetectionCnfResponse

        public const string REQ_LOGIN = "Login";                            // LoginResponse
        public const string REQ_LOCK = "LockControl";                         // LockControlResponse
        public const string REQ_UNLOCK = "UnlockControl";                       // UnlockControlResponse

        // Statusmeldungen
        public const string REQ_STATUS_ABSOLUTE_PTZ = "StatusAbsolutePTZ";          // StatusAbsolutePTZ
        public const string REQ_STATUS_AUTO_IRIS = "StatusAutoIris";             // StatusAutoIris
        public const string REQ_STATUS_AUTO_FOCUS = "StatusAutoFocus";            // StatusAutoFocus
        public const string REQ_STATUS_ZERO_LUX = "StatusZeroLux";               // StatusZeroLux

        public const string REQ_STATUS_CONTENT_STREAM = "StatusContent";            // StatusContent
        public const string REQ_STATUS_RECORDING = "StatusRecording";             // StatusRecording

        public const string REQ_STATUS_SERVICE = "StatusService";               // StatusService

        public const string REQ_STATUS_CONTROL_LOCK = "StatusControlLock";          // StatusControlLock

        /// <summary>
        /// Unlike the other status names, this one has no "Status" prefix.
        /// </summary>
        public const string REQ_STATUS_MOTION_DETECTION = "MotionDetectionInfo";    // MotionDetectionInfo

        public static DateTime UnixTime2DateTime(long lTime)
        {
            // Takes milliseconds since 1970 and converts them to 10,000 ticks each, so 1000 gives
            // 1970-01-01 00:00:01. The epoch has unspecified kind, which ToLocalTime treats as
            // UTC.
            return new DateTime(D1970 + (lTime * Constants.MSEC_FACTOR)).ToLocalTime();
        }

        public static long DateTime2UnixTime(DateTime dTime)
        {
            // The reverse of UnixTime2DateTime. It truncates below one millisecond, so 1.5 ms
            // becomes 1.
            return (((dTime.ToUniversalTime().Ticks) - D1970) / Constants.MSEC_FACTOR);
        }

    }

    /// <summary>
    /// Generates some random Value e.g. For a ReconnectTimeout in a specific Range
    /// </summary>
    public class ReconnectRandom
    {
        #region private definitions
        /// <summary>
        /// Seeded from the current millisecond, 0 to 999. Instances created in the same millisecond
        /// would produce the same sequence, but there is only one, shared statically.
        /// </summary>
        private static Random random = new Random(DateTime.Now.Millisecond);
        #endregion

        #region public definitions

        /// <summary>
        /// The minimum Timeout
        /// </summary>
        public static int RangeMin = Constants.RANDOM_TIMEOUT_MIN;

        /// <summary>
        /// The maximum Timeout
        /// </summary>
        public static int RangeMax = Constants.RANDOM_TIMEOUT_MAX;

        /// <summary>
        /// Get a random Number in the range between RandomRage.Min and RandomRange.Max
        /// </summary>
        public static int RangeNumber { get { return random.Next(RangeMin, RangeMax); } }
        /// <summary>
        /// Get a random Number between 0 and 1
        /// </summary>
        public static double DoubleNumber { get { return random.NextDouble(); } }
        /// <summary>
        /// Get a random Number between 0 and Int32.MaxNumber
        /// </summary>
        public static int  IntNumber { get { return random.Next(); } }
        #endregion
    }

}
