using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Net.Sockets;
using System.Diagnostics;
using System.Reflection;

using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.Cameras
{
    /// <summary>
    /// Implements the <see cref="CameraAsync"/> class which provides an implementation of all asynchronous camera functions.
    /// </summary>
    [ToolboxItem(false)]
    public class CameraAsync : CameraService
    {
        // Max allowed time of single thread in ms
        private const int THREAD_TIMEOUT = 25;

        /// <summary>
        /// A single logger is shared by all instances. It is named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        # region Delegates

        /// <summary>
        /// Each operation pairs a public callback type with a private delegate type. The private
        /// delegate takes the callback by ref so that EndInvoke can hand the same callback back to
        /// the End method. That lets each call carry its own callback without any shared field, so
        /// overlapping calls never mix up their callbacks.
        /// </summary>
        public delegate void AddHomePositionCallback(Error error, byte[] ptzData);
        /// <summary>
        /// Out parameters on these private delegates become EndInvoke outputs. Values assigned by
        /// the worker are read only in the matching End method.
        /// </summary>
        private delegate Error AddHomePositionDelegate(ref AddHomePositionCallback cb, out byte[] ptzData);
        public delegate void AddPresetPositionCallback(Error error, byte[] ptzData);
        private delegate Error AddPresetPositionDelegate(long entityID, string position, ref AddPresetPositionCallback cb, out byte[] ptzData);
        public delegate void CloseContentStreamCallback(Error error);
        private delegate Error CloseContentStreamDelegate(ref CloseContentStreamCallback cb);
        public delegate void GetContentInfoCallback(Error error, string sMimeType, int nStreamType);
        private delegate Error GetContentInfoDelegate(ref GetContentInfoCallback cb, out string sMimeType, out int nStreamType);
        public delegate void GetJpegSnapshotCallback(JpegSnapshotEventArgs jpegSnapshotEventArgs);
        private delegate Error GetJpegSnapshotDelegate(int nWidth, int nHeight, ref GetJpegSnapshotCallback cb, out JpegSnapshotEventArgs jpegSnapshotEventArgs);
        public delegate void InvokeActionCallback(Error error);
        private delegate Error InvokeActionDelegate(long nActionID, ref InvokeActionCallback cb);
        public delegate void JumpInStreamCallback(Error error);
        private delegate Error JumpInStreamDelegate(long tsPosition, ref JumpInStreamCallback cb);
        public delegate void LockCallback(Error error);
        private delegate Error LockDelegate(long timeout, ref LockCallback cb);
        /// <summary>
        /// Login and bandwidth limit use Action&lt;Error&gt; instead of a dedicated callback type.
        /// They are dispatched the same way.
        /// </summary>
        private delegate Error LoginDelegate(string user, long clientId, long userId, ref Action<Error> cb);
        public delegate void OpenContentStreamCallback(Error error);
        private delegate Error OpenContentStreamDelegate(StreamType nType, int nTCPPort, long clientID, long nSessionID, string sProtocol, ref OpenContentStreamCallback cb);
        public delegate void OpenVCSStreamCallback(Error error, string sMulticastHost, int nVideoPort, string sMulticastHostIFrame, int nVideoPortIFrame);
        private delegate Error OpenVCSStreamDelegate(StreamType nType, int nTCPPort, long nSessionID, ref OpenVCSStreamCallback cb, out string sMulticastHost, out int nVideoPort, out string sMulticastHostIFrame, out int nVideoPortIFrame);
        public delegate void ReadFrameCallback(Error error);
        private delegate Error ReadFrameDelegate(GotoMode gotoMode, long tsPosition, ref ReadFrameCallback cb);
        public delegate void ReadMultipleFramesCallback(MultipleFramesEventArgs multipleFramesEventArgs);
        private delegate Error ReadMultipleFramesDelegate(ArrayList mediaTypes, int track, long from, long to, long maxVolume, ref ReadMultipleFramesCallback cb, out MultipleFramesEventArgs multipleFramesEventArgs);
        public delegate void RemovePresetPositionCallback(Error error);
        private delegate Error RemovePresetPositionDelegate(string position, ref RemovePresetPositionCallback cb);
        public delegate void SetAbsoluteFocusCallback(Error error);
        private delegate Error SetAbsoluteFocusDelegate(int nStep, ref SetAbsoluteFocusCallback cb);
        public delegate void SetAbsoluteIrisCallback(Error error);
        private delegate Error SetAbsoluteIrisDelegate(int nStep, ref SetAbsoluteIrisCallback cb);
        public delegate void SetAbsolutePTCallback(Error error);
        private delegate Error SetAbsolutePTDelegate(int nPan, int nTilt, ref SetAbsolutePTCallback cb);
        public delegate void SetAbsoluteZCallback(Error error);
        private delegate Error SetAbsoluteZDelegate(int nZoom, ref SetAbsoluteZCallback cb);
        public delegate void SetAutoFocusCallback(Error error);
        private delegate Error SetAutoFocusDelegate(bool bActive, ref SetAutoFocusCallback cb);
        public delegate void SetAutoIrisCallback(Error error);
        private delegate Error SetAutoIrisDelegate(bool bActive, ref SetAutoIrisCallback cb);
        public delegate void SetAutoZeroLuxCallback(Error error);
        private delegate Error SetAutoZeroLuxDelegate(bool bActive, ref SetAutoZeroLuxCallback cb);
        private delegate Error SetBandwidthLimitDelegate(int nBandwithLimit, ref Action<Error> cb);
        public delegate void SetCenterPTZCallback(Error error);
        private delegate Error SetCenterPTZDelegate(int nCenterX, int nCenterY, ref SetCenterPTZCallback cb);
        public delegate void SetContinuousFocusCallback(Error error);
        private delegate Error SetContinuousFocusDelegate(int nSpeed, ref SetContinuousFocusCallback cb);
        public delegate void SetContinuousIrisCallback(Error error);
        private delegate Error SetContinuousIrisDelegate(int nSpeed, ref SetContinuousIrisCallback cb);
        public delegate void SetContinuousPTZCallback(Error error);
        private delegate Error SetContinuousPTZDelegate(int nPanSpeed, int nTiltSpeed, int nZoomSpeed, ref SetContinuousPTZCallback cb);
        public delegate void SetHomePositionCallback(Error error);
        private delegate Error SetHomePositionDelegate(ref SetHomePositionCallback cb);
        public delegate void SetPresetPositionCallback(Error error);
        private delegate Error SetPresetPositionDelegate(string position, ref SetPresetPositionCallback cb);
        public delegate void SetRelativeFocusCallback(Error error);
        private delegate Error SetRelativeFocusDelegate(int nStep, ref SetRelativeFocusCallback cb);
        public delegate void SetRelativeIrisCallback(Error error);
        private delegate Error SetRelativeIrisDelegate(int nStep, ref SetRelativeIrisCallback cb);
        public delegate void SetRelativePTCallback(Error error);
        private delegate Error SetRelativePTDelegate(int nPan, int nTilt, ref SetRelativePTCallback cb);
        public delegate void SetRelativeZCallback(Error error);
        private delegate Error SetRelativeZDelegate(int nZoom, ref SetRelativeZCallback cb);
        public delegate void SetStreamParameterCallback(Error error);
        private delegate Error SetStreamParameterDelegate(int jpegSpeed, string mpegSpeed, bool bWithAudio, int videoClassification, ref SetStreamParameterCallback cb);
        public delegate void SetZeroLuxCallback(Error error);
        private delegate Error SetZeroLuxDelegate(bool bActive, ref SetZeroLuxCallback cb);
        public delegate void StartLiveStreamingCallback(Error error);
        private delegate Error StartLiveStreamingDelegate(ref StartLiveStreamingCallback cb);
        public delegate void StartMotionDetectionConfigurationCallback(Error error);
        private delegate Error StartMotionDetectionConfigurationDelegate(byte[] configData, ref StartMotionDetectionConfigurationCallback cb);
        public delegate void StartStreamingCallback(Error error);
        private delegate Error StartStreamingDelegate(long tsPosition, ref StartStreamingCallback cb);
        public delegate void StopAllControlCommandsCallback(Error error);
        private delegate Error StopAllControlCommandsDelegate(ref StopAllControlCommandsCallback cb);
        public delegate void StopMotionDetectionConfigurationCallback(Error error);
        private delegate Error StopMotionDetectionConfigurationDelegate(ref StopMotionDetectionConfigurationCallback cb);
        public delegate void StopStreamingCallback(Error error);
        private delegate Error StopStreamingDelegate(ref StopStreamingCallback cb);
        public delegate void UnlockCallback(Error error);
        private delegate Error UnlockDelegate(ref UnlockCallback cb);

        #endregion Delegates

        /// <summary>
        /// Constructor of the <code>CameraAsync</code> class.
        /// </summary>
        public CameraAsync()
        {
        }

        /// <see cref="CameraService"/>
        protected override void Dispose(bool disposing)
        {
            // Call base class
            base.Dispose(disposing);
        }

        /// <see cref="CameraService"/>
        public override Error Init(SrpcConnectionInfo info, IEntity ent)
        {
            // Call base class
            return base.Init(info, ent);
        }

        /// <see cref="CameraService"/>
        protected override void Reset()
        {
            // Call base class
            base.Reset();
        }

        # region GetContentInfo 

        /// <summary>
        /// Gets the content information about the current stream.
        /// </summary>
        protected IAsyncResult BeginGetContentInfo(GetContentInfoCallback cb)
        {
            // The out locals are required by the BeginInvoke signature but stay unused here. The
            // values reach the callback through EndInvoke.
            string strMimeType;
            int nStreamType;
            // The pattern below repeats for every operation. BeginInvoke queues the request on a
            // thread-pool thread and returns at once. The delegate instance is passed as the async
            // state, so the completion method can call EndInvoke on the same instance. Every
            // BeginInvoke must be matched by one EndInvoke, which the completion method always
            // performs once it has the delegate.
            GetContentInfoDelegate d = new GetContentInfoDelegate(this.reqGetContentInfo);
            IAsyncResult ar;

            // The callback is passed by ref so that EndInvoke returns it, untouched, to
            // EndGetContentInfo. The returned IAsyncResult lets a caller wait on or poll the
            // request. The user callback still fires from the completion path.
            ar = d.BeginInvoke(ref cb, out strMimeType, out nStreamType, new AsyncCallback(EndGetContentInfo), d);
            log.Debug("BeginGetContentInfo : Returning");
            return ar;
        }

        /// <summary>
        /// Gets the content information about the current stream and saves them into member variables.
        /// </summary>        
        /// <param name="sMimeType">The returned mime type of the current stream.</param>
        /// <param name="nStreamType">The returned stream type of the current stream.</param>
        /// <exception cref="CameraClientException">Thrown when a problem occured while getting sub streaming channels.</exception>
        private Error reqGetContentInfo(ref GetContentInfoCallback cb, out string sMimeType, out int nStreamType)
        {
            // This overload exists only to match the delegate signature. It ignores the callback
            // and forwards to the base class request of the same name, whose Error, or
            // Error.Unknown when it throws, is what EndInvoke returns.
            try { return this.reqGetContentInfo(out sMimeType, out nStreamType); }
            catch (Exception e) { log.Error("reqGetContentInfo Exception: " + e.Message); sMimeType = ""; nStreamType = 0; return Error.Unknown; }
        }

        /// <summary>
        /// Completion handler. It runs on the pool thread that executed the request, after that
        /// request returns or throws.
        /// </summary>
        private void EndGetContentInfo(IAsyncResult iar)
        {
            // The cast fails only if this method is wired to a result whose state is not this
            // delegate type. In that case EndInvoke cannot be called, and the callback is dropped
            // after logging.
            GetContentInfoDelegate delInstance = iar.AsyncState as GetContentInfoDelegate;
            // This starts as null and is overwritten by EndInvoke with the callback given to
            // BeginGetContentInfo.
            GetContentInfoCallback cb = null;
            Error error;

            string sMimeType;
            int nStreamType;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // If the base request threw, reqGetContentInfo logged it and returned Error.Unknown,
            // so the callback is still invoked.
            error = delInstance.EndInvoke(ref cb, out sMimeType, out nStreamType, iar);
            // CallDelegate is given a tag for its log messages, the callback, and the arguments,
            // in the callback's own parameter order.
            Globals.Utilities.CallDelegate("[CameraAsync.EndGetContentInfo]", cb, error, sMimeType, nStreamType);
        }

        #endregion GetContentInfo

        # region SetCenterPTZ

        /// <summary>
        /// Centers the camera on the given position.     
        /// </summary>        
        /// <param name="nCenterX">The center position x.</param>
        /// <param name="nCenterY">The center position y.</param>
        protected IAsyncResult BeginSetCenterPTZ(SetCenterPTZCallback cb, int nCenterX, int nCenterY)
        {
            // The coordinates are copied into the delegate call now. Later changes by the caller
            // have no effect on the queued request.
            SetCenterPTZDelegate d = new SetCenterPTZDelegate(this.reqSetCenterPTZ);
            IAsyncResult ar;
            // Nothing in this class orders separate Begin calls. Two requests started back to back
            // may reach the base class in either order on different pool threads.
            ar = d.BeginInvoke(nCenterX, nCenterY, ref cb, new AsyncCallback(EndSetCenterPTZ), d);
            log.Debug("BeginSetCenterPTZ : Returning");
            return ar;
        }

        /// <summary>
        /// Centers the camera on the given position.     
        /// </summary>        
        /// <param name="nCenterX">The center position x.</param>
        /// <param name="nCenterY">The center position y.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the movement.</exception>        
        private Error reqSetCenterPTZ(int nCenterX, int nCenterY, ref SetCenterPTZCallback cb)
        {
            // Forwards to the base class overload without the callback. That request does the real
            // work and any locking that applies.
            try { return this.reqSetCenterPTZ(nCenterX, nCenterY); }
            catch (Exception e) { log.Error("reqSetCenterPTZ Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// This runs on a pool thread. The callback's thread affinity is left to CallDelegate.
        /// </summary>
        private void EndSetCenterPTZ(IAsyncResult iar)
        {
            SetCenterPTZDelegate delInstance = iar.AsyncState as SetCenterPTZDelegate;
            SetCenterPTZCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // EndInvoke also hands back the callback that travelled by ref through the request.
            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetCenterPTZ]", cb, error);
        }

        #endregion

        # region SetAbsolutePT

        /// <summary>
        /// Sets a absolute camera position for a pan and tilt movement.     
        /// </summary>        
        /// <param name="nPan">The x position for panning.</param>
        /// <param name="nTilt">The y position for tilting.</param>
        protected IAsyncResult BeginSetAbsolutePT(SetAbsolutePTCallback cb, int nPan, int nTilt)
        {
            // Pan and tilt are passed through unchanged. Any range checks belong to the base class
            // request.
            SetAbsolutePTDelegate d = new SetAbsolutePTDelegate(this.reqSetAbsolutePT);
            IAsyncResult ar;
            ar = d.BeginInvoke(nPan, nTilt, ref cb, new AsyncCallback(EndSetAbsolutePT), d);
            log.Debug("BeginSetAbsolutePT : Returning");
            return ar;
        }

        /// <summary>
        /// Sets a absolute camera position for a pan and tilt movement.     
        /// </summary>        
        /// <param name="nPan">The x position for panning.</param>
        /// <param name="nTilt">The y position for tilting.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the movement.</exception>        
        private Error reqSetAbsolutePT(int nPan, int nTilt, ref SetAbsolutePTCallback cb)
        {
            // Only adapts the signature. The callback plays no part in the request.
            try { return this.reqSetAbsolutePT(nPan, nTilt); }
            catch (Exception e) { log.Error("reqSetAbsolutePT Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAbsolutePT. It follows the same order: recover the delegate, call
        /// EndInvoke, then dispatch.
        /// </summary>
        private void EndSetAbsolutePT(IAsyncResult iar)
        {
            SetAbsolutePTDelegate delInstance = iar.AsyncState as SetAbsolutePTDelegate;
            SetAbsolutePTCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAbsolutePT]", cb, error);
        }

        #endregion

        # region SetAbsoluteZ

        /// <summary>
        /// Sets a absolute camera position for a zoom movement.     
        /// </summary>        
        /// <param name="nZoom">The position for zooming.</param>
        protected IAsyncResult BeginSetAbsoluteZ(SetAbsoluteZCallback cb, int nZoom)
        {
            // The zoom value is forwarded unchanged.
            SetAbsoluteZDelegate d = new SetAbsoluteZDelegate(this.reqSetAbsoluteZ);
            IAsyncResult ar;
            ar = d.BeginInvoke(nZoom, ref cb, new AsyncCallback(EndSetAbsoluteZ), d);
            log.Debug("BeginSetAbsoluteZ : Returning");
            return ar;
        }

        /// <summary>
        /// Sets a absolute camera position for a zoom movement.     
        /// </summary>        
        /// <param name="nZoom">The position for zooming.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the movement.</exception>        
        private Error reqSetAbsoluteZ(int nZoom, ref SetAbsoluteZCallback cb)
        {
            // Adapts the delegate signature to the base class request.
            try { return this.reqSetAbsoluteZ(nZoom); }
            catch (Exception e) { log.Error("reqSetAbsoluteZ Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Unlike most handlers, this one dispatches the callback itself instead of going through
        /// CallDelegate.
        /// </summary>
        private void EndSetAbsoluteZ(IAsyncResult iar)
        {
            SetAbsoluteZDelegate delInstance = iar.AsyncState as SetAbsoluteZDelegate;
            SetAbsoluteZCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            // Logs the result and the callback before dispatching. This is the only trace of the
            // outcome when no callback was supplied.
            log.Debug("EndSetAbsoluteZ : " + error + " / " + cb);
            // A caller may start the operation with a null callback. The request still runs and
            // its result is logged above, but nothing is notified.
            if (cb == null)
            {
                log.Info("No Callback");
                return;
            }

            // Any exception thrown by the callback, or raised while marshalling it, is only
            // logged. It never reaches the thread pool, where an unhandled exception would end the
            // process.
            try
            {
                // The callback runs directly only when its target is not a Windows Forms control,
                // or when we are already on that control's thread. Otherwise Control.BeginInvoke
                // posts it to the control's message loop, so the UI code can touch its controls.
                // That queues the call without blocking this pool thread, and it needs the
                // control's window handle to exist.
                if (cb.Target != null && cb.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control))
                    && ((System.Windows.Forms.Control)cb.Target).InvokeRequired)
                    ((System.Windows.Forms.Control)cb.Target).BeginInvoke(cb, error);
                else
                    cb.Invoke(error);
            }
            catch (Exception e) { log.Error("EndSetAbsoluteZ Exception: " + e.Message); }
        }

        #endregion

        # region SetRelativePT

        /// <summary>
        /// Sets a relative camera movement for a pan and tilt movement.     
        /// </summary>        
        /// <param name="nPan">The x relative position for panning.</param>
        /// <param name="nTilt">The y relative position for tilting.</param>
        protected IAsyncResult BeginSetRelativePT(SetRelativePTCallback cb, int nPan, int nTilt)
        {
            // Relative pan and tilt offsets are queued just like the absolute ones.
            SetRelativePTDelegate d = new SetRelativePTDelegate(this.reqSetRelativePT);
            IAsyncResult ar;
            ar = d.BeginInvoke(nPan, nTilt, ref cb, new AsyncCallback(EndSetRelativePT), d);
            log.Debug("BeginSetRelativePT : Returning");
            return ar;
        }

        /// <summary>
        /// Sets a relative camera movement for a pan and tilt movement.     
        /// </summary>        
        /// <param name="nPan">The x relative position for panning.</param>
        /// <param name="nTilt">The y relative position for tilting.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the movement.</exception>        
        private Error reqSetRelativePT(int nPan, int nTilt, ref SetRelativePTCallback cb)
        {
            // The callback argument is ignored. The base overload returns the result.
            try { return this.reqSetRelativePT(nPan, nTilt); }
            catch (Exception e) { log.Error("reqSetRelativePT Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetRelativePT. Exceptions from the request are logged by reqSetRelativePT.
        /// </summary>
        private void EndSetRelativePT(IAsyncResult iar)
        {
            SetRelativePTDelegate delInstance = iar.AsyncState as SetRelativePTDelegate;
            SetRelativePTCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetRelativePT]", cb, error);
        }

        #endregion

        # region SetRelativeZ

        /// <summary>
        /// Sets a relative camera movement for a zoom movement.     
        /// </summary>        
        /// <param name="nZoom">The relative position for zooming.</param>
        protected IAsyncResult BeginSetRelativeZ(SetRelativeZCallback cb, int nZoom)
        {
            // Relative zoom is queued on the thread pool.
            SetRelativeZDelegate d = new SetRelativeZDelegate(this.reqSetRelativeZ);
            IAsyncResult ar;
            ar = d.BeginInvoke(nZoom, ref cb, new AsyncCallback(EndSetRelativeZ), d);
            log.Debug("BeginSetRelativeZ : Returning");
            return ar;
        }

        /// <summary>
        /// Sets a relative camera movement for a zoom movement.     
        /// </summary>        
        /// <param name="nZoom">The relative position for zooming.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the movement.</exception>        
        private Error reqSetRelativeZ(int nZoom, ref SetRelativeZCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetRelativeZ(nZoom); }
            catch (Exception e) { log.Error("reqSetRelativeZ Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// This handler dispatches manually, just like EndSetAbsoluteZ.
        /// </summary>
        private void EndSetRelativeZ(IAsyncResult iar)
        {
            SetRelativeZDelegate delInstance = iar.AsyncState as SetRelativeZDelegate;
            SetRelativeZCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            // The same manual dispatch as in EndSetAbsoluteZ: log the result, return when there is
            // no callback, and marshal to the UI thread when the callback's target is a control
            // that requires it.
            log.Debug("EndSetRelativeZ : " + error + " / " + cb);
            if (cb == null)
            {
                log.Info("No Callback");
                return;
            }

            try
            {
                if (cb.Target != null && cb.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control))
                    && ((System.Windows.Forms.Control)cb.Target).InvokeRequired)
                    ((System.Windows.Forms.Control)cb.Target).BeginInvoke(cb, error);
                else
                    cb.Invoke(error);
            }
            catch (Exception e) { log.Error("EndSetRelativeZ Exception: " + e.Message); }
        }

        #endregion

        # region SetContinuousPTZ

        /// <summary>
        /// Performs a continuous camera movement according to the given speed.     
        /// </summary>        
        /// <param name="nPanSpeed">The speed to be used during the panning movement.</param>
        /// <param name="nTiltSpeed">The speed to be used during the tilting movement.</param>
        /// <param name="nZoomSpeed">The speed to be used during the zooming movement.</param>
        protected IAsyncResult BeginSetContinuousPTZ(SetContinuousPTZCallback cb, int nPanSpeed, int nTiltSpeed, int nZoomSpeed)
        {
            // All three speeds travel together in one request, so pan, tilt and zoom are sent by a
            // single call to the base class.
            SetContinuousPTZDelegate d = new SetContinuousPTZDelegate(this.reqSetContinuousPTZ);
            IAsyncResult ar;
            ar = d.BeginInvoke(nPanSpeed, nTiltSpeed, nZoomSpeed, ref cb, new AsyncCallback(EndSetContinuousPTZ), d);
            log.Debug("BeginSetContinuousPTZ : Returning");
            return ar;
        }



        /// <summary>
        /// Performs a continuous camera movement according to the given speed.     
        /// </summary>        
        /// <param name="nPanSpeed">The speed to be used during the panning movement.</param>
        /// <param name="nTiltSpeed">The speed to be used during the tilting movement.</param>
        /// <param name="nZoomSpeed">The speed to be used during the zooming movement.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the continuous movement.</exception>        
        private Error reqSetContinuousPTZ(int nPanSpeed, int nTiltSpeed, int nZoomSpeed, ref SetContinuousPTZCallback cb)
        {
            // Forwards the three speeds unchanged.
            try { return this.reqSetContinuousPTZ(nPanSpeed, nTiltSpeed, nZoomSpeed); }
            catch (Exception e) { log.Error("reqSetContinuousPTZ Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetContinuousPTZ.
        /// </summary>
        private void EndSetContinuousPTZ(IAsyncResult iar)
        {
            SetContinuousPTZDelegate delInstance = iar.AsyncState as SetContinuousPTZDelegate;
            SetContinuousPTZCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetContinuousPTZ]", cb, error);
        }

        #endregion

        # region SetAbsoluteIris

        /// <summary>
        /// Sets the iris to an absolute position.     
        /// </summary>        
        /// <param name="nStep">The position where the the iris should be set to.</param>
        protected IAsyncResult BeginSetAbsoluteIris(SetAbsoluteIrisCallback cb, int nStep)
        {
            // The iris step is forwarded unchanged.
            SetAbsoluteIrisDelegate d = new SetAbsoluteIrisDelegate(this.reqSetAbsoluteIris);
            IAsyncResult ar;
            ar = d.BeginInvoke(nStep, ref cb, new AsyncCallback(EndSetAbsoluteIris), d);
            log.Debug("BeginSetAbsoluteIris : Returning");
            return ar;
        }



        /// <summary>
        /// Sets the iris to an absolute position.     
        /// </summary>        
        /// <param name="nStep">The position where the the iris should be set to.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris movement.</exception>        
        private Error reqSetAbsoluteIris(int nStep, ref SetAbsoluteIrisCallback cb)
        {
            // Adapts the signature. The callback is not used.
            try { return this.reqSetAbsoluteIris(nStep); }
            catch (Exception e) { log.Error("reqSetAbsoluteIris Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAbsoluteIris.
        /// </summary>
        private void EndSetAbsoluteIris(IAsyncResult iar)
        {
            SetAbsoluteIrisDelegate delInstance = iar.AsyncState as SetAbsoluteIrisDelegate;
            SetAbsoluteIrisCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAbsoluteIris]", cb, error);
        }

        #endregion

        # region SetRelativeIris

        /// <summary>
        /// Performs a relative iris movement according to the given step.     
        /// </summary>        
        /// <param name="nStep">The number of steps the iris shall be moved.</param>
        protected IAsyncResult BeginSetRelativeIris(SetRelativeIrisCallback cb, int nStep)
        {
            // The relative iris step is queued on the thread pool.
            SetRelativeIrisDelegate d = new SetRelativeIrisDelegate(this.reqSetRelativeIris);
            IAsyncResult ar;
            ar = d.BeginInvoke(nStep, ref cb, new AsyncCallback(EndSetRelativeIris), d);
            log.Debug("BeginSetRelativeIris : Returning");
            return ar;
        }



        /// <summary>
        /// Performs a relative iris movement according to the given step.     
        /// </summary>        
        /// <param name="nStep">The number of steps the iris shall be moved.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris movement.</exception>        
        private Error reqSetRelativeIris(int nStep, ref SetRelativeIrisCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetRelativeIris(nStep); }
            catch (Exception e) { log.Error("reqSetRelativeIris Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetRelativeIris.
        /// </summary>
        private void EndSetRelativeIris(IAsyncResult iar)
        {
            SetRelativeIrisDelegate delInstance = iar.AsyncState as SetRelativeIrisDelegate;
            SetRelativeIrisCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetRelativeIris]", cb, error);
        }

        #endregion

        # region SetContinuousIris

        /// <summary>
        /// Performs a continuous iris movement according to the given speed.     
        /// </summary>        
        /// <param name="nSpeed">The speed to be used during the iris movement.</param>
        protected IAsyncResult BeginSetContinuousIris(SetContinuousIrisCallback cb, int nSpeed)
        {
            // The continuous iris speed is queued.
            SetContinuousIrisDelegate d = new SetContinuousIrisDelegate(this.reqSetContinuousIris);
            IAsyncResult ar;
            ar = d.BeginInvoke(nSpeed, ref cb, new AsyncCallback(EndSetContinuousIris), d);
            log.Debug("BeginSetContinuousIris : Returning");
            return ar;
        }



        /// <summary>
        /// Performs a continuous iris movement according to the given speed.     
        /// </summary>        
        /// <param name="nSpeed">The speed to be used during the iris movement.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris movement.</exception>        
        private Error reqSetContinuousIris(int nSpeed, ref SetContinuousIrisCallback cb)
        {
            // Forwards the speed unchanged.
            try { return this.reqSetContinuousIris(nSpeed); }
            catch (Exception e) { log.Error("reqSetContinuousIris Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetContinuousIris.
        /// </summary>
        private void EndSetContinuousIris(IAsyncResult iar)
        {
            SetContinuousIrisDelegate delInstance = iar.AsyncState as SetContinuousIrisDelegate;
            SetContinuousIrisCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetContinuousIris]", cb, error);
        }

        #endregion

        # region SetAutoIris

        /// <summary>
        /// Enables or disables the automatic iris movement.    
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic iris or <code>false</code> to disable it.</param>
        protected IAsyncResult BeginSetAutoIris(SetAutoIrisCallback cb, bool bActive)
        {
            // The flag is copied into the queued call.
            SetAutoIrisDelegate d = new SetAutoIrisDelegate(this.reqSetAutoIris);
            IAsyncResult ar;
            ar = d.BeginInvoke(bActive, ref cb, new AsyncCallback(EndSetAutoIris), d);
            log.Debug("BeginSetAutoIris : Returning");
            return ar;
        }



        /// <summary>
        /// Enables or disables the automatic iris movement.    
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic iris or <code>false</code> to disable it.</param>
        private Error reqSetAutoIris(bool bActive, ref SetAutoIrisCallback cb)
        {
            // Adapts the signature. The base class sets the automatic iris.
            try { return this.reqSetAutoIris(bActive); }
            catch (Exception e) { log.Error("reqSetAutoIris Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAutoIris.
        /// </summary>
        private void EndSetAutoIris(IAsyncResult iar)
        {
            SetAutoIrisDelegate delInstance = iar.AsyncState as SetAutoIrisDelegate;
            SetAutoIrisCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAutoIris]", cb, error);
        }

        #endregion

        # region SetAbsoluteFocus

        /// <summary>
        /// Sets the focus to an absolute position.     
        /// </summary>        
        /// <param name="nStep">The position where the the iris focus should be set to.</param>
        protected IAsyncResult BeginSetAbsoluteFocus(SetAbsoluteFocusCallback cb, int nStep)
        {
            // The absolute focus step is queued.
            SetAbsoluteFocusDelegate d = new SetAbsoluteFocusDelegate(this.reqSetAbsoluteFocus);
            IAsyncResult ar;
            ar = d.BeginInvoke(nStep, ref cb, new AsyncCallback(EndSetAbsoluteFocus), d);
            log.Debug("BeginSetAbsoluteFocus : Returning");
            return ar;
        }



        /// <summary>
        /// Sets the focus to an absolute position.     
        /// </summary>        
        /// <param name="nStep">The position where the the iris focus should be set to.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris focus movement.</exception>        
        private Error reqSetAbsoluteFocus(int nStep, ref SetAbsoluteFocusCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetAbsoluteFocus(nStep); }
            catch (Exception e) { log.Error("reqSetAbsoluteFocus Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAbsoluteFocus.
        /// </summary>
        private void EndSetAbsoluteFocus(IAsyncResult iar)
        {
            SetAbsoluteFocusDelegate delInstance = iar.AsyncState as SetAbsoluteFocusDelegate;
            SetAbsoluteFocusCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAbsoluteFocus]", cb, error);
        }

        #endregion

        # region SetRelativeFocus

        /// <summary>
        /// Performs a relative focus movement according to the given step.     
        /// </summary>        
        /// <param name="nStep">The number of steps the focus shall be moved.</param>
        protected IAsyncResult BeginSetRelativeFocus(SetRelativeFocusCallback cb, int nStep)
        {
            // The relative focus step is queued.
            SetRelativeFocusDelegate d = new SetRelativeFocusDelegate(this.reqSetRelativeFocus);
            IAsyncResult ar;
            ar = d.BeginInvoke(nStep, ref cb, new AsyncCallback(EndSetRelativeFocus), d);
            log.Debug("BeginSetRelativeFocus : Returning");
            return ar;
        }



        /// <summary>
        /// Performs a relative focus movement according to the given step.     
        /// </summary>        
        /// <param name="nStep">The number of steps the focus shall be moved.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris focus movement.</exception>        
        private Error reqSetRelativeFocus(int nStep, ref SetRelativeFocusCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetRelativeFocus(nStep); }
            catch (Exception e) { log.Error("reqSetRelativeFocus Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetRelativeFocus.
        /// </summary>
        private void EndSetRelativeFocus(IAsyncResult iar)
        {
            SetRelativeFocusDelegate delInstance = iar.AsyncState as SetRelativeFocusDelegate;
            SetRelativeFocusCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetRelativeFocus]", cb, error);
        }

        #endregion

        # region SetContinuousFocus

        /// <summary>
        /// Performs a continuous focus movement according to the given speed.     
        /// </summary>        
        /// <param name="nSpeed">The speed to be used during the focus movement.</param>
        protected IAsyncResult BeginSetContinuousFocus(SetContinuousFocusCallback cb, int nSpeed)
        {
            // The continuous focus speed is queued.
            SetContinuousFocusDelegate d = new SetContinuousFocusDelegate(this.reqSetContinuousFocus);
            IAsyncResult ar;
            ar = d.BeginInvoke(nSpeed, ref cb, new AsyncCallback(EndSetContinuousFocus), d);
            log.Debug("BeginSetContinuousFocus : Returning");
            return ar;
        }



        /// <summary>
        /// Performs a continuous focus movement according to the given speed.     
        /// </summary>        
        /// <param name="nSpeed">The speed to be used during the focus movement.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the iris focus movement.</exception>        
        private Error reqSetContinuousFocus(int nSpeed, ref SetContinuousFocusCallback cb)
        {
            // Forwards the speed unchanged.
            try { return this.reqSetContinuousFocus(nSpeed); }
            catch (Exception e) { log.Error("reqSetContinuousFocus Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetContinuousFocus.
        /// </summary>
        private void EndSetContinuousFocus(IAsyncResult iar)
        {
            SetContinuousFocusDelegate delInstance = iar.AsyncState as SetContinuousFocusDelegate;
            SetContinuousFocusCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetContinuousFocus]", cb, error);
        }

        #endregion

        # region SetAutoFocus

        /// <summary>
        /// Enables or disables the automatic focus movement.    
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic focus or <code>false</code> to disable it.</param>
        protected IAsyncResult BeginSetAutoFocus(SetAutoFocusCallback cb, bool bActive)
        {
            // The automatic focus flag is queued.
            SetAutoFocusDelegate d = new SetAutoFocusDelegate(this.reqSetAutoFocus);
            IAsyncResult ar;
            ar = d.BeginInvoke(bActive, ref cb, new AsyncCallback(EndSetAutoFocus), d);
            log.Debug("BeginSetAutoFocus : Returning");
            return ar;
        }



        /// <summary>
        /// Enables or disables the automatic focus movement.    
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic focus or <code>false</code> to disable it.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the focus operation.</exception>        
        private Error reqSetAutoFocus(bool bActive, ref SetAutoFocusCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetAutoFocus(bActive); }
            catch (Exception e) { log.Error("reqSetAutoFocus Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAutoFocus.
        /// </summary>
        private void EndSetAutoFocus(IAsyncResult iar)
        {
            SetAutoFocusDelegate delInstance = iar.AsyncState as SetAutoFocusDelegate;
            SetAutoFocusCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAutoFocus]", cb, error);
        }

        #endregion

        # region SetZeroLux

        /// <summary>
        /// Enables or disables the night vision of the camera.     
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the night vision or <code>false</code> to disable it.</param>
        protected IAsyncResult BeginSetZeroLux(SetZeroLuxCallback cb, bool bActive)
        {
            // The zero lux flag is queued.
            SetZeroLuxDelegate d = new SetZeroLuxDelegate(this.reqSetZeroLux);
            IAsyncResult ar;
            ar = d.BeginInvoke(bActive, ref cb, new AsyncCallback(EndSetZeroLux), d);
            log.Debug("BeginSetZeroLux : Returning");
            return ar;
        }



        /// <summary>
        /// Enables or disables the night vision of the camera.     
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the night vision or <code>false</code> to disable it.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while enabling/disabling the night vision.</exception>        
        private Error reqSetZeroLux(bool bActive, ref SetZeroLuxCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetZeroLux(bActive); }
            catch (Exception e) { log.Error("reqSetZeroLux Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetZeroLux.
        /// </summary>
        private void EndSetZeroLux(IAsyncResult iar)
        {
            SetZeroLuxDelegate delInstance = iar.AsyncState as SetZeroLuxDelegate;
            SetZeroLuxCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetZeroLux]", cb, error);
        }

        #endregion

        # region SetAutoZeroLux

        /// <summary>
        /// Enables or disables the automatic night vision of the camera.     
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic night vision or <code>false</code> to disable it.</param>
        protected IAsyncResult BeginSetAutoZeroLux(SetAutoZeroLuxCallback cb, bool bActive)
        {
            // The automatic zero lux flag is queued.
            SetAutoZeroLuxDelegate d = new SetAutoZeroLuxDelegate(this.reqSetAutoZeroLux);
            IAsyncResult ar;
            ar = d.BeginInvoke(bActive, ref cb, new AsyncCallback(EndSetAutoZeroLux), d);
            log.Debug("BeginSetAutoZeroLux : Returning");
            return ar;
        }



        /// <summary>
        /// Enables or disables the automatic night vision of the camera.     
        /// </summary>        
        /// <param name="bActive">Set to <code>true</code> to enable the automatic night vision or <code>false</code> to disable it.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while enabling/disabling the automatic night vision.</exception>        
        private Error reqSetAutoZeroLux(bool bActive, ref SetAutoZeroLuxCallback cb)
        {
            // Forwards without the callback.
            try { return this.reqSetAutoZeroLux(bActive); }
            catch (Exception e) { log.Error("reqSetAutoZeroLux Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetAutoZeroLux.
        /// </summary>
        private void EndSetAutoZeroLux(IAsyncResult iar)
        {
            SetAutoZeroLuxDelegate delInstance = iar.AsyncState as SetAutoZeroLuxDelegate;
            SetAutoZeroLuxCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetAutoZeroLux]", cb, error);
        }

        #endregion

        # region SetHomePosition

        /// <summary>
        /// Goes to the home position of the camera.
        /// </summary>
        public IAsyncResult BeginSetHomePosition(SetHomePositionCallback cb)
        {
            // This one is public, unlike most Begin methods here, so outside callers can start it
            // directly.
            SetHomePositionDelegate d = new SetHomePositionDelegate(this.reqSetHomePosition);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndSetHomePosition), d);
            log.Debug("BeginSetHomePosition : Returning");
            return ar;
        }

        /// <summary>
        /// Goes to the home position of the camera.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the goto home operation.</exception>
        private Error reqSetHomePosition(ref SetHomePositionCallback cb)
        {
            // Forwards to the base class request.
            try { return this.reqSetHomePosition(); }
            catch (Exception e) { log.Error("reqSetHomePosition Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetHomePosition.
        /// </summary>
        private void EndSetHomePosition(IAsyncResult iar)
        {
            SetHomePositionDelegate delInstance = iar.AsyncState as SetHomePositionDelegate;
            SetHomePositionCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetHomePosition]", cb, error);
        }

        #endregion

        # region StopAllControlCommands

        /// <summary>
        /// Stop all control commands (PTZ, Preset).
        /// </summary>
        protected IAsyncResult BeginStopAllControlCommands(StopAllControlCommandsCallback cb)
        {
            // The stop request is queued like any other. It is not given priority over PTZ
            // requests already waiting on the thread pool.
            StopAllControlCommandsDelegate d = new StopAllControlCommandsDelegate(this.reqStopAllControlCommands);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndStopAllControlCommands), d);
            log.Debug("BeginSetHomePosition : Returning");
            return ar;
        }

        /// <summary>
        /// Stop all control commands (PTZ, Preset).
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while performing the control commands.</exception>
        private Error reqStopAllControlCommands(ref StopAllControlCommandsCallback cb)
        {
            // Forwards to the base class request.
            try { return this.reqStopAllControlCommands(); }
            catch (Exception e) { log.Error("reqStopAllControlCommands Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StopAllControlCommands.
        /// </summary>
        private void EndStopAllControlCommands(IAsyncResult iar)
        {
            StopAllControlCommandsDelegate delInstance = iar.AsyncState as StopAllControlCommandsDelegate;
            StopAllControlCommandsCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStopAllControlCommandsPosition]", cb, error);
        }

        #endregion

        # region SetPresetPosition

        /// <summary>
        /// Sets the current position of the camera to the preset position defined for the specified entity.    
        /// </summary>
        public IAsyncResult BeginSetPresetPosition(SetPresetPositionCallback cb, string position)
        {
            // Public entry point. The preset name is passed as given, including null or empty.
            SetPresetPositionDelegate d = new SetPresetPositionDelegate(this.reqSetPresetPosition);
            IAsyncResult ar;

            ar = d.BeginInvoke(position, ref cb, new AsyncCallback(EndSetPresetPosition), d);
            log.Debug("BeginSetPresetPosition : Returning");
            return ar;
        }

        /// <summary>
        /// Sets the current position of the camera to the preset position defined for the specified entity.    
        /// </summary>
        /// <param name="position">The preset position name to be used.</param>
        /// <exception cref="CameraClientException">Thrown when unable to get share lock or a problem occured while setting the preset position.</exception>
        private Error reqSetPresetPosition(string position, ref SetPresetPositionCallback cb)
        {
            // Forwards the name unchanged.
            try { return this.reqSetPresetPosition(position); }
            catch (Exception e) { log.Error("reqSetPresetPosition Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetPresetPosition.
        /// </summary>
        private void EndSetPresetPosition(IAsyncResult iar)
        {
            SetPresetPositionDelegate delInstance = iar.AsyncState as SetPresetPositionDelegate;
            SetPresetPositionCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetPresetPosition]", cb, error);
        }

        #endregion

        # region OpenContentStream

        /// <summary>
        /// Opens the camera/encoder.        
        /// </summary>
        /// <remarks>Command must be sent first after successful login before any other camera command.</remarks>
        /// <param name="nType">The stream type to be used during the streaming.</param>
        /// <param name="nTCPPort">The port to be used during the TCP streaming.</param>
        /// <param name="clientID">Specifies the client id (unique for each client).</param>
        /// <param name="nSessionID">Specifies the session ID of the client.</param>
        /// <param name="sProtocol">This parameter has been deprecated in V3 and is only be used for backward-compability. Use parameter -nType- instead.</param>
        protected IAsyncResult BeginOpenContentStream(OpenContentStreamCallback cb, StreamType nType, int nTCPPort, long clientID, long nSessionID, string sProtocol)
        {
            // All stream parameters are captured when the request is queued.
            OpenContentStreamDelegate d = new OpenContentStreamDelegate(this.reqOpenContentStream);
            IAsyncResult ar;

            ar = d.BeginInvoke(nType, nTCPPort, clientID, nSessionID, sProtocol, ref cb, new AsyncCallback(EndOpenContentStream), d);
            log.Debug("BeginOpenContentStream : Returning");
            return ar;
        }

        /// <summary>
        /// Opens the camera/encoder.        
        /// </summary>
        /// <remarks>Command must be sent first after successful login before any other camera command.</remarks>
        /// <param name="nType">The stream type to be used during the streaming.</param>
        /// <param name="nTCPPort">The port to be used during the TCP streaming.</param>
        /// <param name="clientID">Specifies the client id (unique for each client).</param>
        /// <param name="nSessionID">Specifies the session ID of the client.</param>
        /// <param name="sProtocol">This parameter has been deprecated in V3 and is only be used for backward-compability. Use parameter -nType- instead.</param>
        private Error reqOpenContentStream(StreamType nType, int nTCPPort, long clientID, long nSessionID, string sProtocol, ref OpenContentStreamCallback cb)
        {
            // Forwards every parameter unchanged, including the protocol string.
            try { return this.reqOpenContentStream(nType, nTCPPort, clientID, nSessionID, sProtocol); }
            catch (Exception e) { log.Error("reqOpenContentStream Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for OpenContentStream. Its Error tells the caller whether later commands can
        /// go ahead.
        /// </summary>
        private void EndOpenContentStream(IAsyncResult iar)
        {
            OpenContentStreamDelegate delInstance = iar.AsyncState as OpenContentStreamDelegate;
            OpenContentStreamCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndOpenContentStream]", cb, error);
        }

        #endregion

        #region OpenVCSStream

        /// <summary>
        /// Opens the vcs stream.    
        /// </summary>        
        /// <param name="nType">The stream type to be used during the streaming.</param>
        /// <param name="nTCPPort">The port to be used during the TCP streaming.</param>
        protected IAsyncResult BeginOpenVCSStream(OpenVCSStreamCallback cb, StreamType nType, int nTCPPort, long nSessionID)
        {
            // These initial values are discarded. The host names and ports reach the callback only
            // through EndInvoke in EndOpenVCSStream.
            int nVideoPort = 0;
            string sMulticastHost = "";
            int nVideoPortIFrame = 0;
            string sMulticastHostIFrame = "";
            // The request returns the multicast hosts and video ports as out values.
            OpenVCSStreamDelegate d = new OpenVCSStreamDelegate(this.reqOpenVCSStream);
            IAsyncResult ar;

            ar = d.BeginInvoke(nType, nTCPPort, nSessionID, ref cb, out sMulticastHost, out nVideoPort, out sMulticastHostIFrame, out nVideoPortIFrame, new AsyncCallback(EndOpenVCSStream), d);
            log.Debug("BeginOpenVCSStream : Returning");
            return ar;
        }

        /// <summary>
        /// Opens the vcs stream.    
        /// </summary>        
        /// <param name="nType">The stream type to be used during the streaming.</param>
        /// <param name="nTCPPort">The port to be used during the TCP streaming.</param>        
        private Error reqOpenVCSStream(StreamType nType, int nTCPPort, long nSessionID,
            ref OpenVCSStreamCallback cb, out string sMulticastHost, out int nVideoPort, out string sMulticastHostIFrame, out int nVideoPortIFrame)
        {
            // Forwards to the base class request, which assigns all four out values.
            try { return this.reqOpenVCSStream(nType, nTCPPort, nSessionID, out sMulticastHost, out nVideoPort, out sMulticastHostIFrame, out nVideoPortIFrame); }
            catch (Exception e)
            {
                log.Error("reqOpenVCSStream Exception: " + e.Message);
                sMulticastHost = ""; nVideoPort = 0; sMulticastHostIFrame = ""; nVideoPortIFrame = 0;
                return Error.Unknown;
            }
        }

        /// <summary>
        /// Completion for OpenVCSStream. The callback receives the error, then the host and port
        /// pairs in delegate order.
        /// </summary>
        private void EndOpenVCSStream(IAsyncResult iar)
        {
            OpenVCSStreamDelegate delInstance = iar.AsyncState as OpenVCSStreamDelegate;
            OpenVCSStreamCallback cb = null;
            int nVideoPort = 0;
            string sMulticastHost = "";
            int nVideoPortIFrame = 0;
            string sMulticastHostIFrame = "";
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }
            
            // EndInvoke must receive the same IAsyncResult that BeginInvoke returned. It fills the
            // out values with what reqOpenVCSStream produced on the worker thread, so the defaults
            // assigned above are always replaced before the callback sees them. If the base
            // request threw, the worker logged it and returned Error.Unknown with empty values.
            error = delInstance.EndInvoke(ref cb, out sMulticastHost, out nVideoPort, out sMulticastHostIFrame, out nVideoPortIFrame, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndAddPresetPosition]", cb, error, sMulticastHost, nVideoPort, sMulticastHostIFrame, nVideoPortIFrame);
        }

        #endregion OpenVCSStream

        # region CloseContentStream

        /// <summary>
        /// Closes the current video session and the connected camera/encoder.
        /// </summary>
        protected IAsyncResult BeginCloseContentStream(CloseContentStreamCallback cb)
        {
            // The close request is queued on the thread pool.
            CloseContentStreamDelegate d = new CloseContentStreamDelegate(this.reqCloseContentStream);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndCloseContentStream), d);
            log.Debug("BeginCloseContentStream : Returning");
            return ar;
        }

        private Error reqCloseContentStream(ref CloseContentStreamCallback cb)
        {
            // Forwards to the base class request.
            try { return reqCloseContentStream(); }
            catch (Exception e) { log.Error("reqCloseContentStream Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for CloseContentStream.
        /// </summary>
        private void EndCloseContentStream(IAsyncResult iar)
        {
            CloseContentStreamDelegate delInstance = iar.AsyncState as CloseContentStreamDelegate;
            CloseContentStreamCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndCloseContentStream]", cb, error);
        }

        #endregion

        # region SetStreamParameter

        /// <summary>
        /// Sets the image size and frame rate for current video/audio stream.
        /// </summary>
        /// <param name="jpegSpeed">The new speed for the jpeg stream (in fps).</param>
        /// <param name="mpegSpeed">This parameter has been deprecated in V3 and is only be used for backward-compability. Use parameter -bandwithLimit- from method <see cref="SetBandwidthLimit"/> instead.</param>
        /// <param name="bWithAudio">Specifies whether a audio stream should be sent as well (vcs only).</param>
        /// <param name="videoClassification">Reserved for future usages.</param>
        protected IAsyncResult BeginSetStreamParameter(SetStreamParameterCallback cb, int jpegSpeed, string mpegSpeed, bool bWithAudio, int videoClassification)
        {
            // The parameters are queued as given. The mpeg speed string is passed through
            // unchanged.
            SetStreamParameterDelegate d = new SetStreamParameterDelegate(this.reqSetStreamParameter);
            IAsyncResult ar;

            ar = d.BeginInvoke(jpegSpeed, mpegSpeed, bWithAudio, videoClassification, ref cb, new AsyncCallback(EndSetStreamParameter), d);
            log.Debug("BeginSetStreamParameter : Returning");
            return ar;
        }

        /// <summary>
        /// Sets the framerate for current video stream.
        /// </summary>
        /// <param name="jpegSpeed">The new speed for the jpeg stream (in fps).</param>
        /// <param name="mpegSpeed">This parameter has been deprecated in V3 and is only be used for backward-compability. Use parameter -bandwithLimit- from method <see cref="SetBandwidthLimit"/> instead.</param>
        /// <param name="bWithAudio">Specifies whether a audio stream should be sent as well (vcs only).</param>
        /// <param name="videoClassification">Reserved for future usages.</param>
        private Error reqSetStreamParameter(int jpegSpeed, string mpegSpeed, bool bWithAudio, int videoClassification, ref SetStreamParameterCallback cb)
        {
            // Forwards all four values.
            try { return this.reqSetStreamParameter(jpegSpeed, mpegSpeed, bWithAudio, videoClassification); }
            catch (Exception e) { log.Error("reqSetStreamParameter Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetStreamParameter.
        /// </summary>
        private void EndSetStreamParameter(IAsyncResult iar)
        {
            SetStreamParameterDelegate delInstance = iar.AsyncState as SetStreamParameterDelegate;
            SetStreamParameterCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndSetStreamParameter]", cb, error);
        }

        # endregion

        # region reqSetBandwidthLimit

        /// <summary>
        /// Sets the bandwith limit for current video/audio stream.
        /// </summary>
        protected IAsyncResult BeginSetBandwidthLimit(Action<Error> cb, int nBandwithLimit)
        {
            // The limit is queued for the base class request.
            SetBandwidthLimitDelegate d = new SetBandwidthLimitDelegate(this.reqSetBandwidthLimit);
            IAsyncResult ar;

            ar = d.BeginInvoke(nBandwithLimit, ref cb, new AsyncCallback(EndSetBandwidthLimit), d);
            log.Debug("BeginSetBandwidthLimit : Returning");
            return ar;
        }

        /// <summary>
        /// Sets the bandwith limit for current video/audio stream.
        /// </summary>
        /// <param name="nRatio">The bitrate in kbit/s.</param>
        private Error reqSetBandwidthLimit(int nRatio, ref Action<Error> cb)
        {
            // The delegate calls the limit nBandwithLimit, and here it arrives as nRatio. It is
            // the same value, forwarded.
            try { return reqSetBandwidthLimit(nRatio); }
            catch (Exception e) { log.Error("reqSetBandwidthLimit Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for SetBandwidthLimit. It uses Action&lt;Error&gt; as its callback type.
        /// </summary>
        private void EndSetBandwidthLimit(IAsyncResult iar)
        {
            SetBandwidthLimitDelegate delInstance = iar.AsyncState as SetBandwidthLimitDelegate;
            Action<Error> cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // EndInvoke returns the Action<Error> that travelled by ref.
            error = delInstance.EndInvoke(ref cb, iar);
            log.Debug("EndSetBandwidthLimit : " + error + " / " + cb);
            Utilities.CallDelegate("[CameraService.EndSetBandwidthLimit]", cb, error);
        }

        # endregion reqSetBandwidthLimit

        # region JumpInStream

        /// <summary>
        /// Jumps into the video/audio stream at the specified position.
        /// </summary>
        /// <param name="tsPosition">The start time in UTC to be used.</param>
        protected IAsyncResult BeginJumpInStream(JumpInStreamCallback cb, long tsPosition)
        {
            // The position is queued as a long timestamp.
            JumpInStreamDelegate d = new JumpInStreamDelegate(this.reqJumpInStream);
            IAsyncResult ar;

            ar = d.BeginInvoke(tsPosition, ref cb, new AsyncCallback(EndJumpInStream), d);
            log.Debug("BeginJumpInStream : Returning");
            return ar;
        }

        /// <summary>
        /// Jumps into the video/audio stream at the specified position.
        /// </summary>
        /// <param name="tsPosition">The start time in UTC to be used.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while jumping into the stream.</exception>
        private Error reqJumpInStream(long tsPosition, ref JumpInStreamCallback cb)
        {
            // Forwards the position unchanged.
            try { return this.reqJumpInStream(tsPosition); }
            catch (Exception e) { log.Error("reqJumpInStream Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for JumpInStream.
        /// </summary>
        private void EndJumpInStream(IAsyncResult iar)
        {
            JumpInStreamDelegate delInstance = iar.AsyncState as JumpInStreamDelegate;
            JumpInStreamCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndJumpInStream]", cb, error);
        }

        #endregion

        # region StartLiveStreaming

        /// <summary>
        /// Starts the live stream for the current video/audio stream.
        /// </summary>
        protected IAsyncResult BeginStartLiveStreaming(StartLiveStreamingCallback cb)
        {
            // The live streaming request is queued.
            StartLiveStreamingDelegate d = new StartLiveStreamingDelegate(this.reqStartLiveStreaming);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndStartLiveStreaming), d);
            log.Debug("BeginStartLiveStreaming : Returning");
            return ar;
        }

        /// <summary>
        /// Starts the live stream for the current video/audio stream.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while starting the streaming.</exception>
        private Error reqStartLiveStreaming(ref StartLiveStreamingCallback cb)
        {
            // Forwards to the base class request.
            try { return this.reqStartLiveStreaming(); }
            catch (Exception e) { log.Error("reqStartLiveStreaming Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StartLiveStreaming.
        /// </summary>
        private void EndStartLiveStreaming(IAsyncResult iar)
        {
            StartLiveStreamingDelegate delInstance = iar.AsyncState as StartLiveStreamingDelegate;
            StartLiveStreamingCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStartLiveStreaming]", cb, error);
        }

        #endregion

        # region StartStreaming

        /// <summary>
        /// Starts the stream for the current video/audio stream and sends data to the client.     
        /// </summary>
        /// <param name="tsPosition">The start time in UTC to be used.</param>
        protected IAsyncResult BeginStartStreaming(StartStreamingCallback cb, long tsPosition)
        {
            // The start position is queued.
            StartStreamingDelegate d = new StartStreamingDelegate(this.reqStartStreaming);
            IAsyncResult ar;

            ar = d.BeginInvoke(tsPosition, ref cb, new AsyncCallback(EndStartStreaming), d);
            log.Debug("BeginStartStreaming : Returning");
            return ar;
        }

        /// <summary>
        /// Starts the stream for the current video/audio stream and sends data to the client.     
        /// </summary>
        /// <param name="tsPosition">The start time in UTC to be used.</param>
        /// <exception cref="CameraClientException">Thrown when previous stream wasn't closed properly (use <see cref="StopStreaming"/> command first) or a problem occured while starting the streaming.</exception>
        private Error reqStartStreaming(long tsPosition, ref StartStreamingCallback cb)
        {
            // Forwards the position unchanged.
            try { return reqStartStreaming(tsPosition); }
            catch (Exception e) { log.Error("reqStartStreaming Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StartStreaming.
        /// </summary>
        private void EndStartStreaming(IAsyncResult iar)
        {
            StartStreamingDelegate delInstance = iar.AsyncState as StartStreamingDelegate;
            StartStreamingCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStartStreaming]", cb, error);
        }

        #endregion

        # region StopStreaming

        /// <summary>
        /// Stops the current video/audio streaming to the client.       
        /// </summary>
        protected IAsyncResult BeginStopStreaming(StopStreamingCallback cb)
        {
            // The stop request is queued.
            StopStreamingDelegate d = new StopStreamingDelegate(this.reqStopStreaming);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndStopStreaming), d);
            log.Debug("BeginStopStreaming : Returning");
            return ar;
        }

        /// <summary>
        /// Stops the current video/audio streaming to the client.       
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while stopping the streaming.</exception>
        private Error reqStopStreaming(ref StopStreamingCallback cb)
        {
            // Forwards to the base class request.
            try { return reqStopStreaming(); }
            catch (Exception e) { log.Error("reqStopStreaming Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StopStreaming. It checks the disposing state before dispatching anything.
        /// </summary>
        private void EndStopStreaming(IAsyncResult iar)
        {
            StopStreamingDelegate delInstance = iar.AsyncState as StopStreamingDelegate;
            StopStreamingCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // Do not fire events while we are being disposed
            if (disposing)
                return;

            // This is reached only when not disposing. It collects the result and the callback for
            // dispatch.
            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStopStreaming]", cb, error);
        }

        #endregion

        # region ReadFrame

        /// <summary>
        /// Reads the next stream frame (audio or video).
        /// </summary>
        /// <param name="gotoMode">The goto mode that should be used.</param>
        /// <param name="tsPosition">The goto position to be used.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while reading the next frame.</exception>
        protected IAsyncResult BeginReadFrame(ReadFrameCallback cb, GotoMode gotoMode, long tsPosition)
        {
            // The goto mode and position are queued together.
            ReadFrameDelegate d = new ReadFrameDelegate(this.reqReadFrame);
            IAsyncResult ar;

            ar = d.BeginInvoke(gotoMode, tsPosition, ref cb, new AsyncCallback(EndReadFrame), d);
            log.Debug("BeginReadFrame : Returning");
            return ar;
        }

        /// <summary>
        /// Reads the next stream frame (audio or video).
        /// </summary>
        /// <param name="gotoMode">The goto mode that should be used.</param>
        /// <param name="tsPosition">The goto position to be used.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while reading the next frame.</exception>
        private Error reqReadFrame(GotoMode gotoMode, long tsPosition, ref ReadFrameCallback cb)
        {
            // Forwards both values unchanged.
            try { return reqReadFrame(gotoMode, tsPosition); }
            catch (Exception e) { log.Error("reqReadFrame Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for ReadFrame. The callback receives only the error, so frame data must
        /// arrive by some other route.
        /// </summary>
        private void EndReadFrame(IAsyncResult iar)
        {
            ReadFrameDelegate delInstance = iar.AsyncState as ReadFrameDelegate;
            ReadFrameCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndReadFrame]", cb, error);
        }

        #endregion

        # region ReadMultipleFrames

        /// <summary>
        /// Gets all available media frames for the specified camera and volume.
        /// </summary>
        /// <param name="mediaTypes">The expected media types.</param>
        /// <param name="track">The track number/clip-id to get the the media frame for.</param>
        /// <param name="from">The start time of the volume - if track is given as zero. Otherwise not used.</param>
        /// <param name="to">The end time of the volume - if track is given as zero. Otherwise not used.</param>
        /// <param name="maxVolume">If track is negative indicating current recording = volume not yet finish), then a maximum amount of frames to be retrieved can be specified. If the maximum has been reached and the volume is still active (= not finish) - then event will be shot to inform about new recording data available. This remains to work only for servers prior to version 2.6.0.030. A new server extension from v2.6.0.030 uses a different technique using multiple TCP calls instead of only one- which means now the parameter maxVolume is without any meaning.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while reading the multiple stream frames.</exception>
        protected IAsyncResult BeginReadMultipleFrames(ReadMultipleFramesCallback cb, ArrayList mediaTypes, int track, long from, long to, long maxVolume)
        {
            // The out value given to BeginInvoke is never read by the caller. Asynchronous
            // delegates deliver out results only through EndInvoke. The instance built here just
            // satisfies definite assignment.
            MultipleFramesEventArgs multipleFramesEventArgs = new MultipleFramesEventArgs(Error.Unknown, 0, 0, new System.Collections.ArrayList());
            // The media type list is passed by reference. The worker reads the caller's ArrayList,
            // so changing it before the request runs changes what is requested.
            ReadMultipleFramesDelegate d = new ReadMultipleFramesDelegate(this.reqReadMultipleFrames);

            IAsyncResult ar;

            // The result comes back in event args, not as a separate Error.
            ar = d.BeginInvoke(mediaTypes, track, from, to, maxVolume, ref cb, out multipleFramesEventArgs, new AsyncCallback(EndReadMultipleFrames), d);
            log.Debug("BeginReadMultipleFrames : Returning");
            return ar;
        }

        /// <summary>
        /// Forwards every argument. The base class assigns the event args.
        /// </summary>
        private Error reqReadMultipleFrames(ArrayList mediaTypes, int track, long from, long to, long maxVolume, ref ReadMultipleFramesCallback cb, out MultipleFramesEventArgs multipleFramesEventArgs)
        {
            try { return reqReadMultipleFrames(mediaTypes, track, from, to, maxVolume, out multipleFramesEventArgs); }
            catch (Exception e)
            {
                log.Error("reqReadMultipleFrames Exception: " + e.Message);
                multipleFramesEventArgs = new MultipleFramesEventArgs(Error.Unknown, 0, 0, new System.Collections.ArrayList());
                return Error.Unknown;
            }
        }

        /// <summary>
        /// Completion for ReadMultipleFrames.
        /// </summary>
        private void EndReadMultipleFrames(IAsyncResult iar)
        {
            ReadMultipleFramesDelegate delInstance = iar.AsyncState as ReadMultipleFramesDelegate;
            ReadMultipleFramesCallback cb = null;
            // This default is overwritten by EndInvoke whenever the handler gets past the null
            // check.
            MultipleFramesEventArgs multipleFramesEventArgs = new MultipleFramesEventArgs(Error.Unknown, 0, 0, new System.Collections.ArrayList());

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // The Error return value is not used. The outcome travels inside the event args, which
            // the callback receives as its only argument. The placeholder built above is replaced
            // by the out value from EndInvoke.
            delInstance.EndInvoke(ref cb, out multipleFramesEventArgs, iar);

            Globals.Utilities.CallDelegate("[CameraAsync.EndReadMultipleFrames]", cb, multipleFramesEventArgs);
        }

        #endregion

        # region GetJpegSnapshot

        /// <summary>
        /// Gets a jpg (jpeg) snapshot for the current video stream.
        /// </summary>
        /// <param name="nWidth">The picture width of the image.</param>
        /// <param name="nHeight">The picture height of the image.</param>
        protected IAsyncResult BeginGetJpegSnapshot(GetJpegSnapshotCallback cb, int nWidth, int nHeight)
        {
            // The value passed out to BeginInvoke is discarded. The real snapshot args come back
            // only through EndInvoke in EndGetJpegSnapshot.
            JpegSnapshotEventArgs jpegSnapshotEventArgs = new JpegSnapshotEventArgs(Error.Unknown, 0, 0, new byte[0]);
            // The width and height are queued for the base class request.
            GetJpegSnapshotDelegate d = new GetJpegSnapshotDelegate(this.reqGetJpegSnapshot);

            IAsyncResult ar;

            ar = d.BeginInvoke(nWidth, nHeight, ref cb, out jpegSnapshotEventArgs, new AsyncCallback(EndGetJpegSnapshot), d);
            log.Debug("BeginGetJpegSnapshot : Returning");
            return ar;
        }

        /// <summary>
        /// Gets a jpg (jpeg) snapshot for the current video stream.
        /// </summary>
        /// <param name="nWidth">The picture width of the image.</param>
        /// <param name="nHeight">The picture height of the image.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while getting the jpeg snapshot or unable to convert the returned image to the required size.</exception>
        private Error reqGetJpegSnapshot(int nWidth, int nHeight, ref GetJpegSnapshotCallback cb, out JpegSnapshotEventArgs jpegSnapshotEventArgs)
        {
            // Forwards the size. The base class fills in the event args.
            try { return reqGetJpegSnapshot(nWidth, nHeight, out jpegSnapshotEventArgs); }
            catch (Exception e)
            {
                log.Error("reqGetJpegSnapshot Exception: " + e.Message);
                jpegSnapshotEventArgs = new JpegSnapshotEventArgs(Error.Unknown, 0, 0, new byte[0]);
                return Error.Unknown;
            }
        }

        /// <summary>
        /// Completion for GetJpegSnapshot.
        /// </summary>
        private void EndGetJpegSnapshot(IAsyncResult iar)
        {
            GetJpegSnapshotDelegate delInstance = iar.AsyncState as GetJpegSnapshotDelegate;
            GetJpegSnapshotCallback cb = null;
            // This default is replaced by EndInvoke.
            JpegSnapshotEventArgs jpegSnapshotEventArgs = new JpegSnapshotEventArgs(Error.Unknown, 0, 0, new byte[0]);

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            // The Error return value is not used. The callback gets only the event args, which
            // carry the result and the image data from the worker.
            delInstance.EndInvoke(ref cb, out jpegSnapshotEventArgs, iar);

            Globals.Utilities.CallDelegate("[CameraAsync.EndGetJpegSnapshot]", cb, jpegSnapshotEventArgs);
        }

        #endregion

        # region AddPresetPosition

        /// <summary>
        /// Adds a new preset position for the given camera with the current ptz position.
        /// </summary>
        /// <remarks>The preset changes must be saved manually by <see cref="AddEntities"/>.</remarks>
        /// <param name="position">The preset name to be used.</param>
        protected IAsyncResult BeginAddPresetPosition(AddPresetPositionCallback cb, long entityID, string position)
        {
            // The one-byte buffer only satisfies the out argument. The PTZ data produced by the
            // worker arrives in EndAddPresetPosition through EndInvoke.
            byte[] ptzData = new byte[1];
            // The entity id and preset name are queued.
            AddPresetPositionDelegate d = new AddPresetPositionDelegate(this.reqAddPresetPosition);
            IAsyncResult ar;

            // The PTZ data is returned through the out value collected in the End method.
            ar = d.BeginInvoke(entityID, position, ref cb, out ptzData, new AsyncCallback(EndAddPresetPosition), d);
            log.Debug("BeginAddPresetPosition : Returning");
            return ar;
        }

        /// <summary>
        /// Adds a new preset position for the given camera with the current ptz position.
        /// </summary>
        /// <remarks>The preset changes must be saved manually by <see cref="AddEntities"/>.</remarks>
        /// <param name="position">The preset name to be used.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while setting the preset position.</exception>
        private Error reqAddPresetPosition(long entityID, string position, ref AddPresetPositionCallback cb, out byte[] ptzData)
        {
            // Forwards the values. The base class assigns ptzData.
            try { return reqAddPresetPosition(entityID, position, out ptzData); }
            catch (Exception e) { log.Error("reqAddPresetPosition Exception: " + e.Message); ptzData = new byte[1]; return Error.Unknown; }
        }

        /// <summary>
        /// Completion for AddPresetPosition. The callback receives the error and the PTZ bytes.
        /// </summary>
        private void EndAddPresetPosition(IAsyncResult iar)
        {
            AddPresetPositionDelegate delInstance = iar.AsyncState as AddPresetPositionDelegate;
            AddPresetPositionCallback cb = null;
            // This is replaced by the worker's value in EndInvoke.
            byte[] ptzData = new byte[1];
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, out ptzData, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndAddPresetPosition]", cb, error, ptzData);
        }

        #endregion

        # region RemovePresetPosition

        /// <summary>
        /// Removes an existing preset position for the given camera.
        /// </summary>
        /// <remarks>The preset changes need to be saved manually by <see cref="AddEntities"/>.</remarks>
        /// <param name="position">The preset name to be used.</param>
        protected IAsyncResult BeginRemovePresetPosition(RemovePresetPositionCallback cb, string position)
        {
            // The preset name is queued unchanged.
            RemovePresetPositionDelegate d = new RemovePresetPositionDelegate(this.reqRemovePresetPosition);
            IAsyncResult ar;

            ar = d.BeginInvoke(position, ref cb, new AsyncCallback(EndRemovePresetPosition), d);
            log.Debug("BeginRemovePresetPosition : Returning");
            return ar;
        }

        /// <summary>
        /// Removes an existing preset position for the given camera.
        /// </summary>
        /// <remarks>The preset changes need to be saved manually by <see cref="AddEntities"/>.</remarks>
        /// <param name="position">The preset name to be used.</param>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while removing the preset position.</exception>
        private Error reqRemovePresetPosition(string position, ref RemovePresetPositionCallback cb)
        {
            // Forwards without the callback.
            try { return reqRemovePresetPosition(position); }
            catch (Exception e) { log.Error("reqRemovePresetPosition Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for RemovePresetPosition.
        /// </summary>
        private void EndRemovePresetPosition(IAsyncResult iar)
        {
            RemovePresetPositionDelegate delInstance = iar.AsyncState as RemovePresetPositionDelegate;
            RemovePresetPositionCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndRemovePresetPosition]", cb, error);
        }

        #endregion

        # region AddHomePosition

        /// <summary>
        /// Adds a new ptz home position to the given entity.
        /// </summary>
        protected IAsyncResult BeginAddHomePosition(AddHomePositionCallback cb)
        {
            // This placeholder is never seen by the caller. EndAddHomePosition gets the real PTZ
            // data from EndInvoke.
            byte[] ptzData = new byte[1];
            // The home position request returns its PTZ data as an out value.
            AddHomePositionDelegate d = new AddHomePositionDelegate(this.reqAddHomePosition);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, out ptzData, new AsyncCallback(EndAddHomePosition), d);
            log.Debug("BeginAddHomePosition : Returning");
            return ar;
        }

        /// <summary>
        /// Adds a new ptz home position to the given entity.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while setting the home position.</exception>
        private Error reqAddHomePosition(ref AddHomePositionCallback cb, out byte[] ptzData)
        {
            // Forwards. The base class assigns ptzData.
            try { return reqAddHomePosition(out ptzData); }
            catch (Exception e) { log.Error("reqAddHomePosition Exception: " + e.Message); ptzData = new byte[1]; return Error.Unknown; }
        }

        /// <summary>
        /// Completion for AddHomePosition.
        /// </summary>
        private void EndAddHomePosition(IAsyncResult iar)
        {
            AddHomePositionDelegate delInstance = iar.AsyncState as AddHomePositionDelegate;
            AddHomePositionCallback cb = null;
            // This is replaced by EndInvoke.
            byte[] ptzData = new byte[1];
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, out ptzData, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndAddHomePosition]", cb, error, ptzData);
        }

        #endregion

        # region InvokeAction

        /// <summary>
        /// Invokes the configured action.
        /// </summary>
        protected IAsyncResult BeginInvokeAction(InvokeActionCallback cb, long nActionID)
        {
            // The action id is queued.
            InvokeActionDelegate d = new InvokeActionDelegate(this.reqInvokeAction);
            IAsyncResult ar;

            ar = d.BeginInvoke(nActionID, ref cb, new AsyncCallback(EndInvokeAction), d);
            log.Debug("BeginInvokeAction : Returning");
            return ar;
        }

        /// <summary>
        /// Invokes the configured action.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while starting the output device.</exception>
        private Error reqInvokeAction(long nActionID, ref InvokeActionCallback cb)
        {
            // Forwards the id unchanged.
            try { return reqInvokeAction(nActionID); }
            catch (Exception e) { log.Error("reqInvokeAction Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for InvokeAction.
        /// </summary>
        private void EndInvokeAction(IAsyncResult iar)
        {
            InvokeActionDelegate delInstance = iar.AsyncState as InvokeActionDelegate;
            InvokeActionCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndInvokeAction]", cb, error);
        }

        #endregion

        # region StartMotionDetectionConfiguration

        /// <summary>
        /// Starts the live client motion detection configuration for the current video stream.
        /// </summary>
        protected IAsyncResult BeginStartMotionDetectionConfiguration(StartMotionDetectionConfigurationCallback cb, byte[] configData)
        {
            // The config byte array is passed by reference, not copied. The caller should leave it
            // unchanged until the request has run.
            StartMotionDetectionConfigurationDelegate d = new StartMotionDetectionConfigurationDelegate(this.reqStartMotionDetectionConfiguration);
            IAsyncResult ar;

            ar = d.BeginInvoke(configData, ref cb, new AsyncCallback(EndStartMotionDetectionConfiguration), d);
            log.Debug("BeginStartMotionDetectionConfiguration : Returning");
            return ar;
        }

        /// <summary>
        /// Starts the live client motion detection configuration for the current video stream.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while starting motion detection configuration.</exception>
        private Error reqStartMotionDetectionConfiguration(byte[] configData, ref StartMotionDetectionConfigurationCallback cb)
        {
            // Forwards the configuration bytes.
            try { return reqStartMotionDetectionConfiguration(configData); }
            catch (Exception e) { log.Error("reqStartMotionDetectionConfiguration Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StartMotionDetectionConfiguration.
        /// </summary>
        private void EndStartMotionDetectionConfiguration(IAsyncResult iar)
        {
            StartMotionDetectionConfigurationDelegate delInstance = iar.AsyncState as StartMotionDetectionConfigurationDelegate;
            StartMotionDetectionConfigurationCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStartMotionDetectionConfiguration]", cb, error);
        }

        #endregion StartMotionDetectionConfiguration

        # region StopMotionDetectionConfiguration

        /// <summary>
        /// Stops current motion detection configuration for the current video/audio stream.
        /// </summary>
        protected IAsyncResult BeginStopMotionDetectionConfiguration(StopMotionDetectionConfigurationCallback cb)
        {
            // The stop configuration request is queued.
            StopMotionDetectionConfigurationDelegate d = new StopMotionDetectionConfigurationDelegate(this.reqStopMotionDetectionConfiguration);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndStopMotionDetectionConfiguration), d);
            log.Debug("BeginStopMotionDetectionConfiguration : Returning");
            return ar;
        }

        /// <summary>
        /// Stops current motion detection configuration for the current video/audio stream.
        /// </summary>
        /// <exception cref="CameraClientException">Thrown when no client or recording entity was found or a problem occured while stopping the motion detection configuration.</exception>
        private Error reqStopMotionDetectionConfiguration(ref StopMotionDetectionConfigurationCallback cb)
        {
            // Forwards to the base class request.
            try { return reqStopMotionDetectionConfiguration(); }
            catch (Exception e) { log.Error("reqStopMotionDetectionConfiguration Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for StopMotionDetectionConfiguration.
        /// </summary>
        private void EndStopMotionDetectionConfiguration(IAsyncResult iar)
        {
            StopMotionDetectionConfigurationDelegate delInstance = iar.AsyncState as StopMotionDetectionConfigurationDelegate;
            StopMotionDetectionConfigurationCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndStopMotionDetectionConfiguration]", cb, error);
        }

        #endregion

        # region reqLogin

        /// <summary>
        /// Queues a login with the user name and ids. The result goes to an Action&lt;Error&gt;
        /// callback.
        /// </summary>
        protected IAsyncResult BeginLogin(Action<Error> cb, string user, long clientId, long userId)
        {
            // Binds the delegate to the ref-callback overload below.
            LoginDelegate d = new LoginDelegate(this.reqLogin);
            IAsyncResult ar;

            ar = d.BeginInvoke(user, clientId, userId, ref cb, new AsyncCallback(EndLogin), d);
            return ar;
        }

        /// <summary>
        /// Forwards to the base class login without the callback.
        /// </summary>
        private Error reqLogin(string user, long clientId, long userId, ref Action<Error> cb)
        {
            try { return reqLogin(user, clientId, userId); }
            catch (Exception e) { log.Error("reqLogin Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for Login. It dispatches through CallDelegate like the others.
        /// </summary>
        private void EndLogin(IAsyncResult iar)
        {
            LoginDelegate delInstance = iar.AsyncState as LoginDelegate;
            Action<Error> cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Utilities.CallDelegate("[CameraAsync.EndLogin]", cb, error);
        }

        # endregion reqLogin

        # region Lock 

        /// <summary>
        /// Locks a camera.
        /// </summary>
        protected IAsyncResult BeginLock(LockCallback cb, long timeout)
        {
            // The lock timeout is queued with the request. Its units are whatever the base class
            // expects.
            LockDelegate d = new LockDelegate(this.reqLock);
            IAsyncResult ar;

            ar = d.BeginInvoke(timeout, ref cb, new AsyncCallback(EndLock), d);
            log.Debug("BeginLock : Returning");
            return ar;
        }

        /// <summary>
        /// Forwards the timeout unchanged.
        /// </summary>
        private Error reqLock(long timeout, ref LockCallback cb)
        {
            try { return reqLock(timeout); }
            catch (Exception e) { log.Error("reqLock Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for Lock. The callback tells the caller whether the lock was granted.
        /// </summary>
        private void EndLock(IAsyncResult iar)
        {
            LockDelegate delInstance = iar.AsyncState as LockDelegate;
            LockCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndLock]", cb, error);
        }

        #endregion

        # region Unlock 

        /// <summary>
        /// Unlocks a camera.
        /// </summary>
        protected IAsyncResult BeginUnlock(UnlockCallback cb)
        {
            // The unlock request is queued.
            UnlockDelegate d = new UnlockDelegate(this.reqUnlock);
            IAsyncResult ar;

            ar = d.BeginInvoke(ref cb, new AsyncCallback(EndUnlock), d);
            log.Debug("BeginUnlock : Returning");
            return ar;
        }

        /// <summary>
        /// Forwards to the base class request.
        /// </summary>
        private Error reqUnlock(ref UnlockCallback cb)
        {
            try { return reqUnlock(); }
            catch (Exception e) { log.Error("reqUnlock Exception: " + e.Message); return Error.Unknown; }
        }

        /// <summary>
        /// Completion for Unlock.
        /// </summary>
        private void EndUnlock(IAsyncResult iar)
        {
            UnlockDelegate delInstance = iar.AsyncState as UnlockDelegate;
            UnlockCallback cb = null;
            Error error;

            if (delInstance == null)
            {
                log.Error("Could not get function delegate, returning");
                return;
            }

            error = delInstance.EndInvoke(ref cb, iar);
            Globals.Utilities.CallDelegate("[CameraAsync.EndUnlock]", cb, error);
        }

        #endregion
    } // class
} // namespace
