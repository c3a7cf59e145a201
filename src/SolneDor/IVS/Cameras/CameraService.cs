/*
 * Wraps one connection to a remote camera service so callers can send PTZ, iris, focus, streaming,
 * playback, preset and lock commands and receive status pushes as .NET events. Init must run
 * first: it gets an SRPC connection and a bounded queue whose Send delegate is that connection.
 * Each req* method builds a named request, sends it through fire (no reply is parsed) or request
 * (the reply is checked) and then send, which wraps it in a QueueEntry on the queue. Most reply
 * checks need a LIST whose first child is a server status code, which is turned into an Error.
 * Server-initiated messages come in through srpcReceiveCallback, which updates the cached PTZ and
 * zero-lux fields and raises events, marshalled onto a WinForms control's thread when needed. Once
 * disposing or IsDisposed is set, or srpc or queue is null, every send path returns Error.Unknown
 * without touching the network.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;
using System.Collections;
using System.ComponentModel;
using log4net;
using Queue = SolneDor.IVS.CoreServiceProxies.RPC.Queue;


namespace SolneDor.IVS.Cameras
{
	/// <summary>
	/// The standard ToolboxItem(false) attribute keeps this class out of the Windows Forms designer
	/// toolbox.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)] 
	public class CameraService
	{
        /// <summary>
        /// GetCurrentMethod().DeclaringType is evaluated in this class, so derived classes also log
        /// under the CameraService logger unless they declare their own.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);   
		private const string _class = "CameraService";
		/// <summary>
		/// Set by Init and cleared by cleanupSrpc. getName reads it, so log prefixes carry the
		/// ServiceID only while a connection is set up.
		/// </summary>
		protected SrpcConnectionInfo info = null;

		/// <summary>
		/// The connection and the queue are created together in Init and torn down together in
		/// cleanupSrpc. The send guards treat a null value here as not connected and return
		/// Error.Unknown.
		/// </summary>
		private SrpcConnection srpc = null;
		private Queue queue = null;

        /// <summary>
        /// Created signalled (true), so the first wait on it would pass at once.
        /// </summary>
        AutoResetEvent syncSRPCEvent = new AutoResetEvent(true);

        /// <summary>
        /// The constructor sets this to the class name and Init replaces it with the entity's name.
        /// The receive callback's debug and warning lines use it to tell cameras apart.
        /// </summary>
        public string Name = "";

	    public CameraService()
		{
		    Name = _class;
            // Records the managed thread id of the thread that built the object.
            startThreadID = Thread.CurrentThread.ManagedThreadId;
		}

        /// <summary>
        /// Builds the log prefix for each method. With a ServiceID of 7 it returns
        /// "CameraService&lt;7&gt;". Before Init, or after cleanupSrpc has cleared info, it returns
        /// just "CameraService". It is virtual, so an override changes every log prefix in this
        /// class.
        /// </summary>
        protected virtual string getName()
        {
            if (info != null)
                return _class + "<" + info.ServiceID + ">";
            return _class;
        }

        /// <summary>
        /// Takes over the resolved connection to the camera service: the SRPC connection on it,
        /// with the error and server-request callbacks, and the request queue that sends through
        /// it. Name becomes the entity's name.
        /// </summary>
        public virtual Error Init(SrpcConnectionInfo info, IEntity ent)
        {
            // The prefix is built before cleanupSrpc runs, so on a second Init it still names the
            // previous ServiceID.
            string _req = "[" + getName() + ".Init]";

            // Any earlier queue and connection are released first. A failed Init therefore leaves
            // the object disconnected rather than still tied to the old connection.
            cleanupSrpc();
            if (info == null || ent == null)
            {
                log.Error(_req + " no connection info or entity");
                return new Error(ErrorCode.CmInitSRPC);
            }

            // info is stored before the connection is requested. If GetSRPC then returns null,
            // info stays set while srpc is null, so later log prefixes still show this ServiceID.
            this.info = info;
            Name = ent.Name;

            // A null return from GetSRPC is the only failure signal checked here. Both failure
            // paths return CmInitSRPC, so a caller cannot tell bad arguments from a failed
            // connection by the code alone.
            srpc = SrpcConnection.GetSRPC(info, Constants.SRPC_TIMEOUT, ent.InstallationID);
            if (srpc == null)
            {
                log.Error(_req + " Error initializing SRPC");
                return new Error(ErrorCode.CmInitSRPC);
            }
            // Connection errors go to srpcErrorCallback and requests pushed by the server go to
            // srpcReceiveCallback. cleanupSrpc detaches both before disposing the connection.
            srpc.OnError = srpcErrorCallback;
            srpc.ReceivedREQ = srpcReceiveCallback;

            // Every outgoing request goes through this queue, whose Send delegate is the
            // connection's SendREQ. The two Error objects are the queue's own timeout and overflow
            // results, so they are what a request returns in those cases.
            queue = new Queue(Constants.QUEUE_SIZE);
            queue.Send = srpc.SendREQ;
            queue.ErrorTimeout = new Error(ErrorCode.CmTimeout);
            queue.ErrorOverflow = new Error(ErrorCode.CmQueueOverflow);
            return Error.OK;
        }
		
		#region properties/fields

        /// <summary>
        /// These cached positions are the wire integers divided by 1000. A successful absolute or
        /// centre set command updates them optimistically, and each StatusAbsolutePTZ push from the
        /// server overwrites them.
        /// </summary>
        public float AbsolutePanValue = 0;
        public float AbsoluteTiltValue = 0;
        public float AbsoluteZoomValue = 0;
        /// <summary>
        /// Only the StatusZeroLux push changes this; reqSetZeroLux leaves it alone, so it always
        /// reflects the server's last report.
        /// </summary>
        public bool ZeroLuxValue = false;
		
		#endregion

		#region event management

		/// <summary>
		/// Protected, so only derived classes can subscribe to connection errors.
		/// </summary>
		protected delegate void OnSrpcErrorHandler(object sender, ErrorEventArgs args);
        /// <summary>
        /// The public events below are raised through the matching Invoke* helpers. Those helpers
        /// may run the handlers on a control's UI thread instead of the connection's thread.
        /// </summary>
        public delegate void OnAbsolutePTZHandler(object sender, AbsolutePTZEventArgs absolutePTZEventArgs);
        public delegate void OnAutoIrisHandler(object sender, AutoIrisEventArgs autoIrisEventArgs);
        public delegate void OnAutoFocusHandler(object sender, AutoFocusEventArgs autoFocusEventArgs);
        public delegate void OnZeroLuxHandler(object sender, ZeroLuxEventArgs zeroLuxEventArgs);
        public delegate void OnContentStreamHandler(object sender, ContentInfo contentInfo);
        public delegate void OnRecordingHandler(object sender, RecordingEventArgs recordingEventArgs);
        public delegate void OnServiceHandler(object sender, ServiceEventArgs serviceEventArgs);
        public delegate void OnStatusControlLockHandler(object sender, StatusControlLockEventArgs statusControlLockEventArgs);
        public delegate void OnMotionDetectionInfoHandler(object sender, MotionDetectionInfoEventArgs motionDetectionInfoEventArgs);
        public delegate void OnMultipleFramesHandler(object sender, MultipleFramesEventArgs multipleFramesEventArgs);

        /// <summary>
        /// Raised from srpcErrorCallback on whatever thread the connection reports the error on,
        /// with no marshalling.
        /// </summary>
        protected event OnSrpcErrorHandler OnSrpcError;
        public event OnAbsolutePTZHandler OnAbsolutePTZ;
        public event OnAutoIrisHandler OnAutoIris;
        public event OnAutoFocusHandler OnAutoFocus;
        public event OnZeroLuxHandler OnZeroLux;
        public event OnContentStreamHandler OnContentStream;
        public event OnRecordingHandler OnRecording;
        public event OnServiceHandler OnService;
        public event OnStatusControlLockHandler OnStatusControlLock;
        public event OnMotionDetectionInfoHandler OnMotionDetectionInfo;
        public event OnMultipleFramesHandler OnMultipleFrames;

        #endregion

        #region request building blocks
        /// <summary>
        /// Unlike most replies here, this one carries no status code: it must be a LIST of exactly
        /// two children, a MIME string then an int stream type. The out values are set to "" and 0
        /// first, so every return path leaves them defined.
        /// </summary>
        protected Error reqGetContentInfo(out string sMimeType, out int nStreamType)
        {
            string _req = "[" + getName() + ".reqGetContentInfo]";

            sMimeType = "";
            nStreamType = 0;

            // Passing a lone null to a params object[] parameter hands request a null array, not
            // an array holding one null.
            SrpcResult result = request("GetContentInfo", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            
            // A reply with one or three children is rejected here as SRPCProtocolFailure, before
            // either child is read.
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 2)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            // If a child has the wrong type, the conversion throws. The catch resets both outs and
            // returns SRPCResponseNotValid, while the other shape errors return
            // SRPCProtocolFailure.
            try
            {
                sMimeType = statusObj.GetChildAt(0).AsString;
                nStreamType = statusObj.GetChildAt(1).AsInt4;
                return Error.OK;
            }
            catch
            {
                log.Error("Invalid GObject : " + ErrorCode.SRPCResponseNotValid);
                sMimeType = "";
                nStreamType = 0;
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
        }

        /// <summary>
        /// Sent with fire, so no reply payload is examined; only the Error that send hands back is
        /// checked.
        /// </summary>
        protected Error reqSetCenterPTZ(int nCenterX, int nCenterY)
        {
            string _req = "[" + getName() + ".reqSetCenterPTZ]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetCenterPT", false);
            obj.AddChild(new GObject(nCenterX));
            obj.AddChild(new GObject(nCenterY));
        
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            else
            {
                // On success the cache takes the requested centre: nCenterX 2500 and nCenterY
                // -1200 become pan 2.5 and tilt -1.2. Zoom is untouched, and a later
                // StatusAbsolutePTZ push overwrites all three.
                AbsolutePanValue = (float)(nCenterX) / 1000;
                AbsoluteTiltValue = (float)(nCenterY) / 1000;
            }
            return result.err;
        }

        /// <summary>
        /// Sends pan and tilt with fire. Zoom travels as the named NULL placeholder described
        /// below, so the shared SetAbsolutePTZ command gets its three children.
        /// </summary>
        protected Error reqSetAbsolutePT(int nPan, int nTilt)
        {
            string _req = "[" + getName() + ".reqSetAbsolutePT]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetAbsolutePTZ", false);
            obj.AddChild(new GObject(nPan));
            obj.AddChild(new GObject(nTilt));
            // SetAbsolutePTZ always takes three children; the axis not being set goes as a
            // NULL placeholder named after that axis.
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nZoom", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            else
            {
                // Only pan and tilt are cached, for example nPan 45000 gives 45.0. The zoom cache
                // keeps its previous value.
                AbsolutePanValue = (float)(nPan) / 1000;
                AbsoluteTiltValue = (float)(nTilt) / 1000;
            }
            return result.err;
        }

        /// <summary>
        /// Mirror of reqSetAbsolutePT for the zoom axis: pan and tilt go as named NULL placeholders
        /// and only the zoom value is real.
        /// </summary>
        protected Error reqSetAbsoluteZ(int nZoom)
        {
            string _req = "[" + getName() + ".reqSetAbsoluteZ]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetAbsolutePTZ", false);
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nPan", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nTilt", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            obj.AddChild(new GObject(nZoom));
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            else
            {
                // For example, nZoom 3000 is cached as 3.0. Pan and tilt keep their cached values.
                AbsoluteZoomValue = (float)(nZoom) / 1000;
            }
            return result.err;
		}

        /// <summary>
        /// A relative move updates no cache, because the new absolute position is not known here.
        /// It arrives later in a StatusAbsolutePTZ push.
        /// </summary>
        protected Error reqSetRelativePT(int nPan, int nTilt)
        {
            string _req = "[" + getName() + ".reqSetRelativePT]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetRelativePTZ", false);
            obj.AddChild(new GObject(nPan));
            obj.AddChild(new GObject(nTilt));
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nZoom", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// The same placeholder layout as reqSetAbsoluteZ, applied to SetRelativePTZ.
        /// </summary>
        protected Error reqSetRelativeZ(int nZoom)
        {
            string _req = "[" + getName() + ".reqSetRelativeZ]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetRelativePTZ", false);
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nPan", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            obj.AddChild(new GObject(GObject.TYPE.INT4, "nTilt", true)); /* this is send only for compatibility with server older as this version that have not yet implemented compound commands */
            obj.AddChild(new GObject(nZoom));
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// All three speeds travel in one command. A call with all three at zero is treated as a
        /// stop and sent twice.
        /// </summary>
        protected Error reqSetContinuousPTZ(int nPanSpeed, int nTiltSpeed, int nZoomSpeed)
        {
            // The log prefix reads reqSetContinuousPT, so log searches must use that name.
            string _req = "[" + getName() + ".reqSetContinuousPT]";

            GObject obj = new GObject(GObject.TYPE.LIST, "SetContinuousPTZ", false);
            obj.AddChild(new GObject(nPanSpeed));
            obj.AddChild(new GObject(nTiltSpeed));
            obj.AddChild(new GObject(nZoomSpeed));
            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }

            //On stopping of Ptz-Movements, there may be some packets lost this can lead to incorrect speed values.
            //So in case of stop, the command will be repeated after 100ms.
            if (nPanSpeed == 0 && nTiltSpeed == 0 && nZoomSpeed == 0)
            {
                // This sleep blocks the calling thread for 100 ms on every stop. Called on a UI
                // thread, it freezes the UI for that long.
                Thread.Sleep(100);
                // The same request object is sent again and its result is not kept. The method
                // returns the outcome of the first send only.
                fire(obj);
            }

            return result.err;
        }

        /// <summary>
        /// This and the single-value iris, focus and zero-lux wrappers below use the string form of
        /// fire. Object2GObject turns the name and the one argument into the request, and a failure
        /// is only logged, then returned.
        /// </summary>
        protected Error reqSetAbsoluteIris(int nStep)
        {
            string _req = "[" + getName() + ".reqSetAbsoluteIris]";

            SrpcResult result = fire("SetAbsoluteIris", nStep);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetRelativeIris(int nStep)
        {
            string _req = "[" + getName() + ".reqSetRelativeIris]";

            SrpcResult result = fire("SetRelativeIris", nStep);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetContinuousIris(int nSpeed)
        {
            string _req = "[" + getName() + ".reqSetContinuousIris]";

            SrpcResult result = fire("SetContinuousIris", nSpeed);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// How the bool is encoded on the wire is up to Object2GObject. The server's later
        /// StatusAutoIris push reports the resulting state through OnAutoIris.
        /// </summary>
        protected Error reqSetAutoIris(bool bActive)
        {
            string _req = "[" + getName() + ".reqSetAutoIris]";

            SrpcResult result = fire("SetAutoIris", bActive);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetAbsoluteFocus(int nStep)
        {
            string _req = "[" + getName() + ".reqSetAbsoluteFocus]";

            SrpcResult result = fire("SetAbsoluteFocus", nStep);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetRelativeFocus(int nSpeed)
        {
            string _req = "[" + getName() + ".reqSetRelativeFocus]";

            SrpcResult result = fire("SetRelativeFocus", nSpeed);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetContinuousFocus(int nSpeed)
        {
            string _req = "[" + getName() + ".reqSetContinuousFocus]";

            SrpcResult result = fire("SetContinuousFocus", nSpeed);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// The resulting state comes back through StatusAutoFocus and OnAutoFocus, not through this
        /// return value.
        /// </summary>
        protected Error reqSetAutoFocus(bool bActive)
        {
            string _req = "[" + getName() + ".reqSetAutoFocus]";

            SrpcResult result = fire("SetAutoFocus", bActive);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// The cached ZeroLuxValue is not changed here. It follows only the server's StatusZeroLux
        /// push.
        /// </summary>
        protected Error reqSetZeroLux(bool bActive)
        {
            string _req = "[" + getName() + ".reqSetZeroLux]";

            SrpcResult result = fire("SetZeroLux", bActive);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqSetAutoZeroLux(bool bActive)
        {
            string _req = "[" + getName() + ".reqSetAutoZeroLux]";

            SrpcResult result = fire("SetAutoZeroLux", bActive);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// A lone null argument reaches fire as a null params array, so the request has a name and
        /// no arguments.
        /// </summary>
        protected Error reqSetHomePosition()
        {
            string _req = "[" + getName() + ".reqSetHomePosition]";

            SrpcResult result = fire("SetHomePosition", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        protected Error reqStopAllControlCommands()
        {
            string _req = "[" + getName() + ".reqStopAllControlCommands]";

            SrpcResult result = fire("StopAllControlCommands", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// Moves to a stored preset by name. Presets are created with reqAddPresetPosition and
        /// removed with reqRemovePresetPosition.
        /// </summary>
        protected Error reqSetPresetPosition(string position)
        {
            string _req = "[" + getName() + ".reqSetPresetPosition]";

            SrpcResult result = fire("SetPresetPosition", position);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// sProtocol is compared with the HTTP enum name after ToLower on both sides, so "Http" and
        /// "HTTP" both match. HTTP sends three arguments; any other protocol adds the protocol
        /// string and clientID. A null sProtocol throws at ToLower, outside send's exception
        /// handling.
        /// </summary>
        protected Error reqOpenContentStream(StreamType nType, int nTCPPort, Int64 clientID, Int64 nSessionID, string sProtocol)
        {
            string _req = "[" + getName() + ".reqOpenContentStream]";

            SrpcResult result;
            if (sProtocol.ToLower() == StreamingProtocolType.HTTP.ToString().ToLower())
                result = request("OpenContentStream", nType, nTCPPort, nSessionID);
            else
                result = request("OpenContentStream", nType, nTCPPort, nSessionID, sProtocol, clientID);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }
            // The single child is the server's status, so this Error may itself be a failure code
            // even though the transport worked.
            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// The reply must be a LIST of five children: status, multicast host, video port, I-frame
        /// host and I-frame port. The outs are preset to empty values for the early returns.
        /// </summary>
        protected Error reqOpenVCSStream(StreamType nType, int nTCPPort, Int64 nSessionID, out string sMulticastHost, out int nVideoPort, out string sMulticastHostIFrame, out int nVideoPortIFrame)
        {
            string _req = "[" + getName() + ".reqOpenVCSStream]";

            sMulticastHost = "";
            nVideoPort = 0;
            sMulticastHostIFrame = "";
            nVideoPortIFrame = 0;

            SrpcResult result = request("OpenVCSStream", nType, nTCPPort, nSessionID);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 5)
            {
                log.Warn(_req + "Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            // The outs are filled before the status child is turned into the return value, so they
            // hold the server's values even when that status is a failure. These conversions are
            // not in a try block, so a child of the wrong type throws to the caller.
            sMulticastHost = statusObj.GetChildAt(1).AsString;
            nVideoPort = statusObj.GetChildAt(2).AsInt4;
            sMulticastHostIFrame = statusObj.GetChildAt(3).AsString;
            nVideoPortIFrame = statusObj.GetChildAt(4).AsInt4;

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        protected Error reqCloseContentStream()
        {
            string _req = "[" + getName() + ".reqCloseContentStream]";

            SrpcResult result = request("CloseContentStream", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// A transport failure is returned as it is with no log line. Only a malformed reply is
        /// logged here.
        /// </summary>
        protected Error reqSetStreamParameter(Int32 jpegSpeed, String mpegSpeed, bool bWithAudio, Int32 videoClassification)
        {
            string _req = "[" + getName() + ".reqSetStreamParameter]";

            SrpcResult result = request("SetStreamParameter", jpegSpeed, mpegSpeed, bWithAudio, videoClassification);
            if (result.err != Error.OK)
            {
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        protected Error reqSetBandwidthLimit(int bandwidthLimit)
        {
            string _req = "[" + getName() + ".reqSetBandwidthLimit]";

            // Built as an explicit GObject rather than through Object2GObject, and sent with fire,
            // so only the send outcome is checked.
            GObject obj = new GObject(GObject.TYPE.LIST, "SetBandwidthLimitation", false);
            obj.AddChild(new GObject(bandwidthLimit));

            SrpcResult result = fire(obj);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
            }
            return result.err;
        }

        /// <summary>
        /// Seeks the open stream to tsPosition and returns the server's status from a single-child
        /// LIST reply.
        /// </summary>
        protected Error reqJumpInStream(long tsPosition)
        {
            string _req = "[" + getName() + ".reqJumpInStream]";

            SrpcResult result = request("JumpInStream", tsPosition);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + "Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        protected Error reqStartLiveStreaming()
        {
            string _req = "[" + getName() + ".reqStartLiveStreaming]";

            // With no extra arguments the params array is empty, unlike the lone null passed in
            // reqStopStreaming and similar calls.
            SrpcResult result = request("StartLiveStreaming");
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + "Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Starts streaming from tsPosition. The reply shape is the same single-status LIST as
        /// reqStartLiveStreaming.
        /// </summary>
        protected Error reqStartStreaming(long tsPosition)
        {
            string _req = "[" + getName() + ".reqStartStreaming]";

            SrpcResult result = request("StartStreaming", tsPosition);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Like reqSetStreamParameter, a transport error is returned without a log line.
        /// </summary>
        protected Error reqStopStreaming()
        {
            string _req = "[" + getName() + ".reqStopStreaming]";

            SrpcResult result = request("StopStreaming", null);
            if (result.err != Error.OK)
            {
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Nearest maps to ReadNearestFrame and Previous to ReadPreviousFrame. Next and any other
        /// enum value map to ReadNextFrame.
        /// </summary>
        protected Error reqReadFrame(GotoMode gotoMode, long tsPosition)
        {
            string _req = "[" + getName() + ".reqReadFrame]";
            SrpcResult result ;

            switch (gotoMode)
            {
                case GotoMode.Nearest:
                    result = request("ReadNearestFrame", tsPosition);
                    break;

                case GotoMode.Previous:
                    result = request("ReadPreviousFrame", tsPosition);
                    break;

                case GotoMode.Next:
                default:
                    result = request("ReadNextFrame", tsPosition);
                    break;
            }

            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            Error readFrameError = new Error(statusObj.GetChildAt(0).AsInt4);
            // The three stream-boundary codes raise OnService with the error number and are then
            // returned as OK. A caller stepping frames learns of a boundary through OnService, not
            // through the return value.
            switch (readFrameError.Code)
            {
                case ErrorCode.MDSVideoEOR:   // trickmode oldest/lastest
                case ErrorCode.MDSVideoEOF:   // endposition reached
                case ErrorCode.MDSVideoBOF:   // startposition reached
                    log.Warn("readFrame returned error " + readFrameError.ToString() + ": set to Error.OK");
                    // This raises OnService directly, not through InvokeOnService, so handlers run
                    // on the calling thread even when the subscriber is a control.
                    if (OnService != null)
                        OnService(this, new ServiceEventArgs(readFrameError.Number));
                    readFrameError = Error.OK;   // don't generate error, if endposition reached
                    break;
            }

            return readFrameError;
        }

        /// <summary>
        /// Results come back on two channels. The return value reports transport or protocol
        /// failures, and the out args carry the server's status, range and frames. The out args are
        /// assigned on every path, always with an empty list on failure.
        /// </summary>
        protected Error reqReadMultipleFrames(ArrayList mediaTypes, Int32 track, long from, long to, long maxVolume, out MultipleFramesEventArgs multipleFramesEventArgs)
        {
            string _req = "[" + getName() + ".reqReadMultipleFrames]";

            SrpcResult result = request("ReadMultipleFrames", mediaTypes, track, from, to, maxVolume);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                multipleFramesEventArgs = new MultipleFramesEventArgs(result.err, 0, 0, new ArrayList());
                return result.err;
            }

            GObject statusObj = result.gObj;
            try
            {
              //first element is always the error
                Error error;
                // A one-child reply carries only the server's status, for example "no data", and
                // returns OK with empty frames. The type check comes after this, so a one-child
                // reply is accepted whatever its type.
                if (statusObj.ChildCount == 1) 
                {
                    error = new Error(statusObj.GetChildAt(0).AsInt4);
                    multipleFramesEventArgs = new MultipleFramesEventArgs(error, 0, 0, new ArrayList());
                    return Error.OK;
                }
                if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 4)
                {
                    multipleFramesEventArgs = new MultipleFramesEventArgs(new Error(ErrorCode.SRPCProtocolFailure), 0 , 0, new ArrayList());
                    log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                    return new Error(ErrorCode.SRPCProtocolFailure);
                }
                //the REQ returns: error [int32], actualFrom [int64], actualTo [int64], array [ mType [int32], track [int32], ts [int64], len [int64], buffer [array], ....]

                error = new Error(statusObj.GetChildAt(0).AsInt4);
                // actualFrom and actualTo are the range the server actually delivered, which may
                // differ from the requested from and to.
                long actualFrom = statusObj.GetChildAt(1).AsInt8;
                long actualTo = statusObj.GetChildAt(2).AsInt8;
                GObject frameArray = statusObj.GetChildAt(3);
                if (frameArray.Type != GObject.TYPE.LIST)
                {
                    multipleFramesEventArgs = new MultipleFramesEventArgs(new Error(ErrorCode.SRPCProtocolFailure), 0 , 0, new ArrayList());
                    log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                    return new Error(ErrorCode.SRPCProtocolFailure);
                }

                ArrayList ret = new ArrayList();
                // Each item must have at least five children in the order mType, track, ts, len,
                // buffer. A reply with two items yields two SingleContentFrame entries in server
                // order. A short or mistyped item throws, and the catch below discards any frames
                // already collected.
                for (int i=0; i< frameArray.ChildCount; i++)
                {
                    GObject arrayObject = frameArray.GetChildAt(i);
                    int frameType = arrayObject.GetChildAt(0).AsInt4;
                    int frameTrack = arrayObject.GetChildAt(1).AsInt4;
                    Int64 ts = arrayObject.GetChildAt(2).AsInt8;
                    Int64 len = arrayObject.GetChildAt(3).AsInt8;
                    byte[] buffer = arrayObject.GetChildAt(4).AsByteArray;

                    SingleContentFrame singleFrame = new SingleContentFrame(frameType, frameTrack, ts, len, buffer);
                    ret.Add(singleFrame);
                }

                multipleFramesEventArgs = new MultipleFramesEventArgs(error, actualFrom, actualTo, ret);
            }
            catch (Exception e)
            {
                // Any conversion failure inside the try becomes SRPCProtocolFailure, on both the
                // return value and the out args, with a zero range.
                multipleFramesEventArgs = new MultipleFramesEventArgs(new Error(ErrorCode.SRPCProtocolFailure), 0, 0, new ArrayList());
                log.Warn("Invalid GObject : " + statusObj.ToString() + "  Exception: " + e.Message );
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return Error.OK;
        }

        /// <summary>
        /// Uses the same two-channel pattern as reqReadMultipleFrames. The out args carry the
        /// server's status, video classification, timestamp and JPEG bytes, and never a null
        /// buffer.
        /// </summary>
        protected Error reqGetJpegSnapshot(int nWidth, int nHeight, out JpegSnapshotEventArgs jpegSnapshotEventArgs)
        {
            string _req = "[" + getName() + ".reqGetJpegSnapshot]";

            SrpcResult result = request("GetJpegSnapshot", nWidth, nHeight);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                jpegSnapshotEventArgs = new JpegSnapshotEventArgs(result.err, 0, 0, new byte[0]);
                return result.err;
            }

            GObject statusObj = result.gObj;
            try
            {
                //first element is always the error
                Error error;
                // A status-only reply returns OK with an empty byte array, so callers must check
                // the Error inside the out args as well.
                if (statusObj.ChildCount == 1) 
                {
                    error = new Error(statusObj.GetChildAt(0).AsInt4);
                    jpegSnapshotEventArgs = new JpegSnapshotEventArgs(error, 0, 0, new byte[0]);
                    return Error.OK;
                }
                if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 4)
                {
                    jpegSnapshotEventArgs = new JpegSnapshotEventArgs(new Error(ErrorCode.SRPCProtocolFailure), 0 , 0, new byte[0]);
                    log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                    return new Error(ErrorCode.SRPCProtocolFailure);
                }
                //the REQ returns: error [int], videoClassification [int], ts [int64], snapshotJpegdata [array]

                error = new Error(statusObj.GetChildAt(0).AsInt4);
                int videoClassification = statusObj.GetChildAt(1).AsInt4;    
                Int64 ts = statusObj.GetChildAt(2).AsInt8;
                byte[] jpegBuffer = statusObj.GetChildAt(3).AsByteArray;
                    
                jpegSnapshotEventArgs = new JpegSnapshotEventArgs(error, videoClassification, ts, jpegBuffer);
            }
            catch (Exception e)
            {
                jpegSnapshotEventArgs = new JpegSnapshotEventArgs(new Error(ErrorCode.SRPCProtocolFailure), 0, 0, new byte[0]);
                log.Warn("Invalid GObject : " + statusObj.ToString() + "  Exception: " + e.Message );
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return Error.OK;

        }

        protected Error reqAddPresetPosition(long entityID, string sPresetName, out byte[] ptzData)
        {
            string _req = "[" + getName() + ".reqAddPresetPosition]";

            // ptzData starts as a one-byte array, so it is never null on any return path, failures
            // included.
            byte[] data = new byte[1];
            ptzData = data;

            SrpcResult result = request("AddPresetPosition", entityID, sPresetName);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            // A success reply is a LIST of status then PTZ bytes.
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 2)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                byte[] data1 = new byte[1];
                ptzData = data1;
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            try
            {
                // ptzData is assigned before the status child is read. If that read throws, the
                // catch replaces ptzData with a fresh one-byte array.
                ptzData = statusObj.GetChildAt(1).AsByteArray;
                return new Error(statusObj.GetChildAt(0).AsInt4);
            }
            catch
            {
                log.Error("Invalid GObject : " + ErrorCode.SRPCResponseNotValid);
                byte[] data1 = new byte[1];
                ptzData = data1;
                return  new Error(ErrorCode.SRPCProtocolFailure);
            }
        }

        protected Error reqRemovePresetPosition(string sPresetName)
        {
            string _req = "[" + getName() + ".reqRemovePresetPosition]";

            SrpcResult result = request("RemovePresetPosition", sPresetName);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Same pattern as reqAddPresetPosition without a name: a status plus PTZ bytes, and a
        /// one-byte placeholder on every failure.
        /// </summary>
        protected Error reqAddHomePosition(out byte[] ptzData)
        {
            string _req = "[" + getName() + ".reqAddHomePosition]";

            byte[] data = new byte[1];
            ptzData = data;

            SrpcResult result = request("AddHomePosition", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 2)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                byte[] data1 = new byte[1];
                ptzData = data1;
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            try
            {
                ptzData = statusObj.GetChildAt(1).AsByteArray;
                return new Error(statusObj.GetChildAt(0).AsInt4);
            }
            catch
            {
                log.Error(_req + " Invalid GObject : " + ErrorCode.SRPCResponseNotValid);
                byte[] data1 = new byte[1];
                ptzData = data1;
                return new Error(ErrorCode.SRPCProtocolFailure);
            }
        }

        /// <summary>
        /// Asks the server to run the action with this ID and returns the server's status.
        /// </summary>
        protected Error reqInvokeAction(long nActionID)
        {
            string _req = "[" + getName() + ".reqInvokeAction]";

            SrpcResult result = request("InvokeAction", nActionID);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Sends the configuration bytes as the only argument. The server's answer is its status;
        /// motion data arrives later through MotionDetectionInfo pushes.
        /// </summary>
        protected Error reqStartMotionDetectionConfiguration(byte[] configData)
        {
            string _req = "[" + getName() + ".reqStartMotionDetectionConfiguration]";

            SrpcResult result = request("StartMotionDetectionCnf", configData);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        protected Error reqStopMotionDetectionConfiguration()
        {
            string _req = "[" + getName() + ".reqStopMotionDetectionConfiguration]";

            SrpcResult result = request("StopMotionDetectionCnf", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Reports a user name and two IDs to the service. Only the single status child of the
        /// reply is used.
        /// </summary>
        protected Error reqLogin(string user, Int64 clientId, Int64 userId)
        {
            string _req = "[" + getName() + ".reqLogin]";

            SrpcResult result = request("Login", user, clientId, userId);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Requests control with the given timeout. Lock state changes come back from the server as
        /// StatusControlLock pushes.
        /// </summary>
        protected Error reqLock(long timeout)
        {
            string _req = "[" + getName() + ".reqLock]";

            SrpcResult result = request("LockControl", timeout);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }

        /// <summary>
        /// Releases the control lock and returns the server's status.
        /// </summary>
        protected Error reqUnlock()
        {
            string _req = "[" + getName() + ".reqUnlock]";

            SrpcResult result = request("UnlockControl", null);
            if (result.err != Error.OK)
            {
                log.Warn(_req + " returned [ " + result.err + " ]");
                return result.err;
            }

            GObject statusObj = result.gObj;
            if (statusObj.Type != GObject.TYPE.LIST || statusObj.ChildCount != 1)
            {
                log.Warn(_req + " Invalid GObject : " + statusObj.ToString());
                return new Error(ErrorCode.SRPCProtocolFailure);
            }

            return new Error(statusObj.GetChildAt(0).AsInt4);
        }
		#endregion

		#region callback functions

		/// <summary>
		/// Runs on whatever thread the connection reports errors on. OnSrpcError is raised
		/// directly, with no UI marshalling.
		/// </summary>
		private void srpcErrorCallback(Error err)
		{
		    log.Error("SRPC Error: " + err);
		    if (OnSrpcError != null)
		        OnSrpcError(this,new ErrorEventArgs(err));
		}

        /// <summary>
        /// Dispatches pushes from the server by request name. Every path returns null, so no reply
        /// object is handed back to the connection, and serviceID is not used. Once teardown has
        /// begun the push is dropped before it is read.
        /// </summary>
        private SrpcResult srpcReceiveCallback(GObject req, Int64 serviceID)
        {
            if (IsDisposed || disposing)
                return null;

            try
            {
                switch (req.Name)
                {
                    case "StatusAbsolutePTZ":
                        // Each axis is read in its own try block. A missing or mistyped child only
                        // leaves that axis at its previous cached value. A push with only pan and
                        // tilt still raises OnAbsolutePTZ, carrying the old zoom.
                        try
                        {
                            AbsolutePanValue = (float)(req.GetChildAt(0).AsInt4) / 1000;
                        }
                        catch (Exception e)
                        {
                            log.Error("Exception REQ_STATUS_ABSOLUTE_PTZ: " + e.Message);
                        }
                        try
                        {
                            AbsoluteTiltValue = (float)(req.GetChildAt(1).AsInt4) / 1000;
                        }
                        catch (Exception e)
                        {
                            log.Error("Exception REQ_STATUS_ABSOLUTE_PTZ: " + e.Message);
                        }
                        try
                        {
                            AbsoluteZoomValue = (float)(req.GetChildAt(2).AsInt4) / 1000;
                        }
                        catch (Exception e)
                        {
                            log.Error("Exception REQ_STATUS_ABSOLUTE_PTZ: " + e.Message);
                        }

                        InvokeOnAbsolutePTZ(this, new AbsolutePTZEventArgs(AbsolutePanValue, AbsoluteTiltValue, AbsoluteZoomValue));
                        log.Debug(Name + ": new PTZ: pan=" + AbsolutePanValue + "  tilt: " + AbsoluteTiltValue + " zoom: " + AbsoluteZoomValue);
                        break;

                    case "StatusAutoIris":
                        {
                            // Any nonzero integer counts as active: 2 gives true and 0 gives
                            // false.
                            bool bAutoIris = !(req.GetChildAt(0).AsInt4 == 0) ? true : false;
                            InvokeOnAutoIris(this, new AutoIrisEventArgs(bAutoIris));
                            break;
                        }

                    case "StatusAutoFocus":
                        {
                            bool bAutoFocus = !(req.GetChildAt(0).AsInt4 == 0) ? true : false;
                            InvokeOnAutoFocus(this, new AutoFocusEventArgs(bAutoFocus));
                            break;
                        }

                    case "StatusZeroLux":
                        {
                            ZeroLuxValue = !(req.GetChildAt(0).AsInt4 == 0) ? true : false;
                            InvokeOnZeroLux(this, new ZeroLuxEventArgs(ZeroLuxValue));
                            break;
                        }

                    case "StatusContent":
                        {
                            // One StatusContent push raises two events: OnContentStream with the
                            // parsed info, then OnRecording with the recording state that info
                            // carries.
                            ContentInfo contentStatusInfo = ContentInfo.FromGObject(req);
                            InvokeOnContentStream(this, contentStatusInfo);
                            InvokeOnRecording(this, new RecordingEventArgs(contentStatusInfo.RecordingState));
                            break;
                        }

                    case "StatusRecording":
                        {
                            int iRecordingState = req.GetChildAt(0).AsInt4;
                            RecordingState recordingState;
                            // The wire values map as -1 to None, 0 to Alarm, 1 to Normal and 255
                            // to PreAlarm. Any other value, such as 2, returns at once without
                            // raising OnRecording.
                            switch (iRecordingState)
                            {
                                case -1:
                                    recordingState = SolneDor.IVS.Globals.RecordingState.None;
                                    break;

                                case 0:
                                    recordingState = SolneDor.IVS.Globals.RecordingState.Alarm;
                                    break;

                                case 1:
                                    recordingState = SolneDor.IVS.Globals.RecordingState.Normal;
                                    break;

                                case 255:
                                    recordingState = SolneDor.IVS.Globals.RecordingState.PreAlarm;
                                    break;
                                default:
                                    return null;
                            }
                            InvokeOnRecording(this, new RecordingEventArgs(recordingState));
                            break;
                        }
                    case "StatusService":
                        {
                            // The integer is passed through unchanged. reqReadFrame also raises
                            // OnService, with its boundary error numbers, so handlers receive both
                            // kinds of value.
                            int iServiceState = req.GetChildAt(0).AsInt4;   // server or system state as passed from server
                            InvokeOnService(this, new ServiceEventArgs(iServiceState));
                        }
                        break;

                    case "StatusControlLock":
                        {
                            // The children are read in order as user name, int64 id and int64
                            // timeout. A shorter push throws and is caught by the outer handler.
                            String userName = req.GetChildAt(0).AsString;
                            long id = req.GetChildAt(1).AsInt8;
                            long timeout = req.GetChildAt(2).AsInt8;
                            log.Debug(Name + ": new StatusControlLock: user: " + userName + " id: " + id + " timeout: " + timeout);
                            InvokeOnStatusControlLock(this, new StatusControlLockEventArgs(userName, id, timeout));
                        }
                        break;

                    case "MotionDetectionInfo":
                        {
                            byte[] info = req.GetChildAt(0).AsByteArray;
                            InvokeOnMotionDetectionInfo(this, new MotionDetectionInfoEventArgs(info));
                            log.Debug(Name + ": new motion detection info");
                        }
                        break;

                    default:
                        // Unknown names are only logged, so new server messages need a new case
                        // here before anything reacts to them.
                        log.Warn(Name + ": unknown Receive callback: " + req.Name);
                        break;
                }
            }
            catch (ObjectDisposedException)
            {
                // An ObjectDisposedException, such as one thrown by Control.Invoke after the
                // control is gone, is logged at info level only. Every other exception is logged
                // as a warning, so no exception reaches the connection.
                if (log.IsInfoEnabled)
                    log.InfoFormat("[{0}.srpcReceiveCallback] Camera {1}, ObjectDisposedException for {2}", getName(), Name, req.Name);
            }
            catch (Exception exc)
            {
                log.WarnFormat("[{0}.srpcReceiveCallback]  Camera {1}, Exception for {2}: {3}", getName(), Name, req.Name, exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// The target of the event's last subscriber, as Delegate.Target gives it on .NET; Mono
        /// gives null for a delegate with more than one subscriber.
        /// </summary>
        private static object target(Delegate d)
        {
            // GetInvocationList is called on a non-null delegate here, because each caller checks
            // its event for null first.
            Delegate[] all = d.GetInvocationList();
            return all[all.Length - 1].Target;
        }

        /// <summary>
        /// Only the last subscriber's target decides the path. If it is a Control subclass that
        /// needs Invoke, the whole multicast delegate runs synchronously on that control's UI
        /// thread, so every subscriber runs there. Otherwise all subscribers run on the current
        /// thread.
        /// </summary>
        protected void InvokeOnAbsolutePTZ(object sender, AbsolutePTZEventArgs absolutePTZEventArgs)
        {
            if (OnAbsolutePTZ != null)
            {
                // IsSubclassOf excludes System.Windows.Forms.Control itself, so a bare Control
                // target takes the direct path.
                if (target(OnAbsolutePTZ).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnAbsolutePTZ)).InvokeRequired)
                {
                    ((Control)target(OnAbsolutePTZ)).Invoke(OnAbsolutePTZ, new object[] { sender, absolutePTZEventArgs });
                }
                else
                {
                    OnAbsolutePTZ(sender, absolutePTZEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ. Control.Invoke blocks the receive thread
        /// until the UI thread has run the handlers.
        /// </summary>
        protected void InvokeOnAutoIris(object sender, AutoIrisEventArgs autoIrisEventArgs)
        {
            if (OnAutoIris != null)
            {
                if (target(OnAutoIris).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnAutoIris)).InvokeRequired)
                {
                    ((Control)target(OnAutoIris)).Invoke(OnAutoIris, new object[] { sender, autoIrisEventArgs });
                }
                else
                {
                    OnAutoIris(sender, autoIrisEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ.
        /// </summary>
        protected void InvokeOnAutoFocus(object sender, AutoFocusEventArgs autoFocusEventArgs)
        {
            if (OnAutoFocus != null)
            {
                if (target(OnAutoFocus).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnAutoFocus)).InvokeRequired)
                {
                    ((Control)target(OnAutoFocus)).Invoke(OnAutoFocus, new object[] { sender, autoFocusEventArgs });
                }
                else
                {
                    OnAutoFocus(sender, autoFocusEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ.
        /// </summary>
        protected void InvokeOnZeroLux(object sender, ZeroLuxEventArgs zeroLuxEventArgs)
        {
            if (OnZeroLux != null)
            {
                if (target(OnZeroLux).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnZeroLux)).InvokeRequired)
                {
                    ((Control)target(OnZeroLux)).Invoke(OnZeroLux, new object[] { sender, zeroLuxEventArgs });
                }
                else
                {
                    OnZeroLux(sender, zeroLuxEventArgs);
                }
            }
        }

        /// <summary>
        /// This is the only helper that also checks disposing on both paths and catches
        /// ObjectDisposedException. A control disposed after the InvokeRequired check is logged at
        /// info level instead of throwing.
        /// </summary>
        protected void InvokeOnContentStream(object sender, ContentInfo contentInfo)
        {
            if (OnContentStream != null)
            {
                try
                {
                if (target(OnContentStream).GetType().IsSubclassOf(typeof(Control)) &&
            ((Control)target(OnContentStream)).InvokeRequired)
            {
                if (disposing)
                    return;
                ((Control)target(OnContentStream)).Invoke(OnContentStream, new object[] { sender, contentInfo });
            }
                else
                {
                if (disposing)
                    return;
                OnContentStream(sender, contentInfo);
                }
            }
                catch  (ObjectDisposedException  e)
                {
                    log.Info("InvokeOnContentStream caused Exception",e);   
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ. Called from both the StatusContent and the
        /// StatusRecording cases.
        /// </summary>
        protected void InvokeOnRecording(object sender, RecordingEventArgs recordingEventArgs)
        {
            if (OnRecording != null)
            {
                if (target(OnRecording).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnRecording)).InvokeRequired)
                {
                    ((Control)target(OnRecording)).Invoke(OnRecording, new object[] { sender, recordingEventArgs });
                }
                else
                {
                    OnRecording(sender, recordingEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule. reqReadFrame bypasses this helper and raises OnService directly.
        /// </summary>
        protected void InvokeOnService(object sender, ServiceEventArgs serviceEventArgs)
        {
            if (OnService != null)
            {
                if (target(OnService).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnService)).InvokeRequired)
                {
                    ((Control)target(OnService)).Invoke(OnService, new object[] { sender, serviceEventArgs });
                }
                else
                {
                    OnService(sender, serviceEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ.
        /// </summary>
        protected void InvokeOnStatusControlLock(object sender, StatusControlLockEventArgs statusControlLockEventArgs)
        {
            if (OnStatusControlLock != null)
            {
                if (target(OnStatusControlLock).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnStatusControlLock)).InvokeRequired)
                {
                    ((Control)target(OnStatusControlLock)).Invoke(OnStatusControlLock, new object[] { sender, statusControlLockEventArgs });
                }
                else
                {
                    OnStatusControlLock(sender, statusControlLockEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ.
        /// </summary>
        protected void InvokeOnMotionDetectionInfo(object sender, MotionDetectionInfoEventArgs motionDetectionInfoEventArgs)
        {
            if (OnMotionDetectionInfo != null)
            {
                if (target(OnMotionDetectionInfo).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnMotionDetectionInfo)).InvokeRequired)
                {
                    ((Control)target(OnMotionDetectionInfo)).Invoke(OnMotionDetectionInfo, new object[] { sender, motionDetectionInfoEventArgs });
                }
                else
                {
                    OnMotionDetectionInfo(sender, motionDetectionInfoEventArgs);
                }
            }
        }

        /// <summary>
        /// Same marshalling rule as InvokeOnAbsolutePTZ.
        /// </summary>
        protected void InvokeOnMultipleFrames(object sender, MultipleFramesEventArgs multipleFramesEventArgs)
        {
            if (OnMultipleFrames != null)
            {
                if (target(OnMultipleFrames).GetType().IsSubclassOf(typeof(Control)) &&
                    ((Control)target(OnMultipleFrames)).InvokeRequired)
                {
                    ((Control)target(OnMultipleFrames)).Invoke(OnMultipleFrames, new object[] { sender, multipleFramesEventArgs });
                }
                else
                {
                    OnMultipleFrames(sender, multipleFramesEventArgs);
                }
            }
        }

        #endregion

        #region communication stuff

		/// <summary>
		/// Converts the name and arguments into a GObject and sends it for a reply. The guard
		/// returns Error.Unknown with a null gObj, so callers must check err before reading gObj.
		/// </summary>
		private SrpcResult request(string name, params object[] param)
		{

            if (IsDisposed || disposing || srpc == null)
                return new SrpcResult() { err = Error.Unknown, gObj = null }; 

            GObject req = SrpcConnection.Object2GObject(name, param);
            return request(req);
		}

        /// <summary>
        /// The fire-and-forget twin of request(string, ...). It makes the same conversion and
        /// guard, then sends with the fire flag set.
        /// </summary>
        private SrpcResult fire(string name, params object[] param)
		{
            if (IsDisposed || disposing || srpc == null)
                return new SrpcResult() { err = Error.Unknown, gObj = null }; 

            GObject req = SrpcConnection.Object2GObject(name, param);
            return fire(req);
		}

        /// <summary>
        /// Shares its guard with request(GObject). The only difference is the true flag passed to
        /// send.
        /// </summary>
        private SrpcResult fire(GObject req)
		{
            if (IsDisposed || disposing || srpc == null)
                return new SrpcResult() { err = Error.Unknown, gObj = null }; 

            return send(req, true);
		}

        private SrpcResult request(GObject req)
		{
            if (IsDisposed || disposing || srpc == null)
                return new SrpcResult() { err = Error.Unknown, gObj = null }; 

            return send(req, false);
		}

        /// <summary>
        /// The single path every request takes to the queue. This check tests queue, which the
        /// outer guards do not, and any exception from building or queuing the entry becomes
        /// Error.Unknown with a logged message.
        /// </summary>
        private SrpcResult send(GObject req, bool fireAndForget)
		{
			SrpcResult result;
			try
			{
                if (IsDisposed || disposing || queue == null)
                {
                    result = new SrpcResult();
                    result.err = Error.Unknown;
                    result.gObj = null;
                }
                else
                {
                    QueueEntry qEntry = new QueueEntry();
                    // The timeout comes from Configuration.Conf.Timeout for each entry, not from
                    // the SRPC_TIMEOUT given to the connection in Init.
                    qEntry.Timeout = Configuration.Conf.Timeout;
                    qEntry.Request = req;
                    qEntry.FireAndForget = fireAndForget;
                    queue.Put(qEntry);
                    // The result is read from the entry right after Put. The queue sets this
                    // entry's Result, including the timeout and overflow Errors given to it in
                    // Init.
                    result = qEntry.Result;
                }
			}
			catch (Exception e)
			{
				result = new SrpcResult();
				result.err = Error.Unknown;
				result.gObj = null;
				log.Error("Exception during 'send': " + e.Message);
			}
			return result;
		}

		#endregion

        #region members

        /// <summary>
        /// disposing is set at the start of teardown and IsDisposed after it. Every send path and
        /// the receive callback check both, so late calls return early instead of touching a
        /// released queue or connection.
        /// </summary>
        protected bool disposing = false;
        protected bool IsDisposed = false;

        int startThreadID;
        #endregion

        #region IDisposable Member
        /// <summary>
        /// SolneDorDispose runs first, so disposing is already true during cleanup; IsDisposed is
        /// set only after cleanup has finished.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            SolneDorDispose();
            IsDisposed = true;
        }

        /// <summary>
        /// Public teardown entry. disposing is never cleared in this class, so after this call a
        /// later Init still connects, but every request and fire returns Error.Unknown.
        /// </summary>
        public virtual void SolneDorDispose()
        {
            disposing = true;
            localReset();
        }


        #endregion

        #region Utility 
        /// <summary>
        /// Releases the connection without setting disposing, so a later Init can reconnect and
        /// send normally.
        /// </summary>
        protected virtual void Reset()
        {
            localReset();
        }

        private void localReset()
        {
            //release SRPC and Stream
            cleanupSrpc();
        }

        /// <summary>
        /// The queue goes first, so nothing new reaches the connection, and its delegates and
        /// errors are detached before Dispose. Each part has its own try block, so a failing queue
        /// disposal still lets the connection be released. info is cleared in every case.
        /// </summary>
        private void cleanupSrpc()
        {
            string _req = "[" + getName() + ".cleanupSrpc]";
            try
            {
                if (queue != null)
                {
                    queue.Send = null;
                    queue.ErrorTimeout = null;
                    queue.ErrorOverflow = null;
                    queue.Dispose();
                    queue = null;
                }
            }
            catch (Exception e)
            {
                log.Error(_req + " Exception during queue cleanup", e);
            }

            try
            {
                if (srpc != null)
                {
                    srpc.OnError = null;
                    srpc.ReceivedREQ = null;
                    srpc.Dispose();
                    srpc = null;
                }
            }
            catch (Exception e)
            {
                log.Error(_req + " Exception during srpc cleanup'", e);
            }
            info = null;
        }
        #endregion

        /// <summary>
        /// Returns true when there is no queue, before Init or after cleanup, or when more than
        /// five entries are waiting. Six entries give true and five give false.
        /// </summary>
        public bool WeAreVeryBusy
        {
            get
            {
                if (queue == null)
                {
                    log.Info("WeAreVeryBusy: queue == null");
                    return true;
                }

                if (queue.Count > 5)
                {
                    log.Debug("WeAreVeryBusy: queue.Count > Constants.QUEUE_SIZE / 2");
                    return true;
                }
                return false;
            }
        }
	}

}
