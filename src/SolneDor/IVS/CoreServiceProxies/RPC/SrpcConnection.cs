/*
 * Implements the shared part of a framed RPC connection that concrete layers subclass, plus a
 * process-wide watchdog timer that periodically tells listeners which installations are due for a
 * liveness check. Client connections are built from host, port and service ID through SRPCLayer,
 * while service connections are built from an accepted socket after reading and checking a fixed
 * 64-byte header. Outgoing calls turn loose .NET values into a GObject tree through a recursive
 * converter. Incoming requests pass through onReceivedREQ to the ReceivedREQ handler, and its
 * SrpcResult decides whether SendRSP or SendError answers. The watchdog keeps a static map of due
 * times under one lock, and each connection schedules itself with StartWatchdog and unschedules
 * with StopWatchdog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using log4net;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    public abstract class SrpcConnection : IDisposable
    {
        private const string _class = "SRPC";

        /// <summary>
        /// Default timeout, likely milliseconds, as the watchdog's timer values are; callers pass
        /// timeouts explicitly or take Configuration.Conf.Timeout.
        /// </summary>
        public const int DEFAULT_TIMEOUT = 10000;
        /// <summary>
        /// Request name that onReceivedREQ drops without a reply.
        /// </summary>
        public const string SRPC_REQ_STILL_ALIVE = "StillAlive";
        /// <summary>
        /// Offsets into the 64-byte header, each built from the previous field's width: type at 11,
        /// error at 12, time at 16, ID at 22, compression at 24, encryption at 25, and the reserved
        /// area from 26 to the end.
        /// </summary>
        public const int HEADER_SIZE = 64;
        public const int INDEX_BOH = 0;
        public const int INDEX_DATALENGTH = 4;
        public const int INDEX_VERSION = 8;
        public const int INDEX_TYPE = INDEX_VERSION + 3;
        public const int INDEX_ERROR = INDEX_TYPE + 1;
        public const int INDEX_TIME = INDEX_ERROR + 4;
        public const int INDEX_ID = INDEX_TIME + 6;
        public const int INDEX_COMPRESSION = INDEX_ID + 2;
        public const int INDEX_ENCRYPTION = INDEX_COMPRESSION + 1;
        public const int INDEX_RESERVED = INDEX_ENCRYPTION + 1;

        public enum TYPE : byte
        {
            REQ = 0,
            RSP = 1
        }

        public const byte COMPRESSION_NONE = 0;
        public const byte COMPRESSION_ZIP = 1;

        public enum SRPCState
        {
            Idle = 0,
            Sending,
            WaitForRsp,
            TimedOut,
            Disconnected,
            Disposed
        }

        protected enum ConnectionRole
        {
            Client,
            Service
        }

        /// <summary>
        /// Every instance and every static member share this one logger.
        /// </summary>
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Service connections are switched to Service only after construction, in
        /// GetServiceSrpcConnection.
        /// </summary>
        protected ConnectionRole _role = ConnectionRole.Client;

        public static byte[] BOH = { 0xa0, 0xb0, 0xc0, 0xd0 };
        public static byte[] VERSION = { 0x02, 0x00, 0x00 };

        #region Watchdog

        /// <summary>
        /// Backing delegate for OnWatchdogTick; onWatchDogTick invokes it once for each
        /// installation that is due.
        /// </summary>
        private static Action<Guid> _onWatchdogTick;
        /// <summary>
        /// Called every x seconds for each installation. To check if the connection is still alive
        /// </summary>
        public static event Action<Guid> OnWatchdogTick
        {
            add { _onWatchdogTick += value; }
            remove { _onWatchdogTick -= value; }
        }

        /// <summary>
        /// Fires each installation whose due time lies within the next 500 ms, so times that fall a
        /// little after the tick are not postponed a whole round. Due entries are removed under the
        /// lock, so each StartWatchdog gives a single firing. The timer is restarted before the
        /// handlers run, outside the lock, so a handler that calls StartWatchdog or StopWatchdog
        /// cannot deadlock and can reschedule itself.
        /// </summary>
        internal static void onWatchDogTick(System.Object sender, ElapsedEventArgs args)
        {
            string _method = "[SRPC.onWatchDogTick]";

            if (_wdTimer == null)
            {
                _log.Warn(_method + " Timer is null");
                return;
            }

            // Stopped first because AutoReset is true; startTimer sets the next interval and
            // starts it again.
            _wdTimer.Stop();

            // See which external installations should be 'triggered'
            List<Guid> guids = new List<Guid>();
            DateTime dt = DateTime.Now + new TimeSpan(0, 0, 0, 0, 500);
            lock (_lock)
            {
                foreach (Guid guid in _nextTicks.Keys)
                {
                    if (_nextTicks[guid] < dt)
                        guids.Add(guid);
                }
                // Reset their timers to inactive
                guids.ForEach(delegate(Guid guid)
                              {
                                  _nextTicks.Remove(guid);
                              });
            }

            // Start timer again
            startTimer();

            // Now 'trigger' all required installations
            foreach (Guid guid in guids)
            {
                if (_onWatchdogTick != null)
                    _onWatchdogTick(guid);
            }
        }

        /// <summary>
        /// Runs from the static constructor. It sets the 10-second interval and builds the timer
        /// only if none exists, without starting it; startTimer starts it. If the timer was
        /// disposed and set to null, a later call builds a new one.
        /// </summary>
        internal static void createWatchDogTimer()
        {
            string _method = "[SRPC.createWatchDogTimer]";
            lock (_lock)
            {
                WatchdogInterval = new TimeSpan(0, 0, 0, 10, 0);
                if (_wdTimer == null)
                {
                    if (_log.IsInfoEnabled)
                        _log.Info(_method + " create new Timer");
                    _wdTimer = new System.Timers.Timer();
                    _wdTimer.AutoReset = true;
                    _wdTimer.Interval = WatchdogInterval.TotalMilliseconds;
                    // Timers.Timer raises Elapsed on a thread-pool thread, so the handler runs
                    // concurrently with connection code, and _lock guards the shared map.
                    _wdTimer.Elapsed += new ElapsedEventHandler(onWatchDogTick);
                }
            }
        }

        public static TimeSpan WatchdogInterval { get; private set; }

        /// <summary>
        /// After this, StartWatchdog, StopWatchdog and onWatchDogTick only log a warning and return
        /// until createWatchDogTimer runs again.
        /// </summary>
        public static void DisposeWatchdogTimer()
        {
            string _method = "[SRPC.DisposeWatchdogTimer]";
            lock (_lock)
            {
                if (_wdTimer != null)
                {
                    if (_log.IsInfoEnabled)
                        _log.Info(_method);
                    _wdTimer.Stop();
                    _wdTimer.Dispose();
                    _wdTimer = null;
                }
            }
        }

        /// <summary>
        /// Sets the timer to the earliest due time, capped at one minute ahead and never below one
        /// second. For example, a due time 3.2 s away gives 3200 ms, an empty map gives about 60000
        /// ms, and a time already past gives 1000 ms.
        /// </summary>
        private static void startTimer()
        {
            string _method = "[SRPC.startTimer]";
            if (_wdTimer == null)
            {
                _log.Warn(_method + " Timer is null");
                return;
            }

            // The timer runs only after startTimer, so the timer stays idle until it is first
            // called.
            _wdTimer.Stop();

            DateTime dt = DateTime.Now + new TimeSpan(0, 1, 0);
            lock (_lock)
            {
                foreach (DateTime dateTime in _nextTicks.Values)
                {
                    if (dateTime < dt)
                        dt = dateTime;
                }
            }

            // Restart timer
            {
                int interval = (int) (dt - DateTime.Now).TotalMilliseconds;
                if (interval < 1000)
                    interval = 1000;
                _wdTimer.Interval = interval;
                _wdTimer.Start();
            }
        }

        /// <summary>
        /// Schedules or reschedules the installation one WatchdogInterval from now, so calling it
        /// again pushes the due time back instead of adding a second entry. It does nothing but log
        /// when the timer has been disposed.
        /// </summary>
        public static void StartWatchdog(Guid installationID)
        {
            string _method = "[SRPC.startWatchdog]";
            if (_wdTimer == null)
            {
                _log.Warn(_method + " Timer is null");
                return;
            }

            lock (_lock)
            {
                if (_nextTicks.ContainsKey(installationID))
                    _nextTicks.Remove(installationID);

                _nextTicks[installationID] = DateTime.Now + WatchdogInterval;
            }
            startTimer();
        }

        /// <summary>
        /// Removes any pending due time, then recomputes the timer interval from what remains.
        /// </summary>
        public static void StopWatchdog(Guid installationID)
        {
            string _method = "[SRPC.stopWatchdog]";
            if (_wdTimer == null)
            {
                _log.Warn(_method + " Timer is null");
                return;
            }

            lock (_lock)
            {
                if (_nextTicks.ContainsKey(installationID))
                    _nextTicks.Remove(installationID);
            }
            startTimer();
        }

        #endregion Watchdog

        private static System.Timers.Timer _wdTimer = null;
        /// <summary>
        /// Next due time per installation ID, used only under _lock; an entry exists only between
        /// StartWatchdog and the tick that fires it or StopWatchdog.
        /// </summary>
        private static Dictionary<Guid, DateTime> _nextTicks = new Dictionary<Guid, DateTime>();
        /// <summary>
        /// Guards _nextTicks and the creation and disposal of _wdTimer, not every access to
        /// _wdTimer.
        /// </summary>
        private static object _lock = new Object();

        /// <summary>
        /// Makes the watchdog timer exist before any static or instance member is used.
        /// </summary>
        static SrpcConnection()
        {
            createWatchDogTimer();
        }

        private string _remoteIPAddress;
        private int _remoteIPPort;
        private long _serviceID;
        private int _timeout;
        private Action<GObject> _receivedRSP;
        private SrpcRequestHandler _receivedREQ;
        private Action<Error> _onError;

        public abstract bool EncryptTraffic { get; set; }
        public abstract Guid InstallationID { get; set; }
        public abstract bool UseWatchdog { get; set; }
        
        /// <summary>
        /// Passes false as the last argument to SRPCLayer.GetSRPC, whose meaning lies in that
        /// layer.
        /// </summary>
        public static SrpcConnection GetSRPC(SrpcConnectionInfo info, int timeout, Guid installationID)
        {
            SrpcConnection srpc = SRPCLayer.GetSRPC(info, timeout, installationID, false);
            return srpc;
        }

        /// <summary>
        /// Uses the configured default timeout and leaves the watchdog off.
        /// </summary>
        public static SrpcConnection GetClientSrpcConnection(Guid installationID, long serviceID, string serviceHost, int servicePort)
        {
            return GetClientSrpcConnection(installationID, serviceID, serviceHost, servicePort, Configuration.Conf.Timeout, false);
        }

        /// <summary>
        /// Returns null if the connection info cannot be built or the layer cannot be created. In
        /// the second case the info's socket is closed and any close error is dropped. On success
        /// the encryption flag comes from a copy of the installation's settings, and watchService
        /// only sets UseWatchdog.
        /// </summary>
        public static SrpcConnection GetClientSrpcConnection(Guid installationID, long serviceID, string serviceHost, int servicePort, int timeout, bool watchService)
        {
            SrpcConnectionInfo info = SrpcConnectionInfo.GetConnectionInfo(serviceID, serviceHost, servicePort);
            if (info == null)
                return null;

            SRPCLayer srpc = SRPCLayer.GetSRPC(info, timeout);
            if (srpc == null)
            {
                try
                {
                    info.Socket.Close();
                }
                catch (Exception)
                {
                }
                return null;
            }
            srpc.InstallationID = installationID;
            srpc.EncryptTraffic = Configuration.Conf.GetInstallationSettingsCopy(installationID).EncryptTraffic;
            srpc.UseWatchdog = watchService;
            return srpc;
        }

        /// <summary>
        /// Builds the service side of an accepted socket. It blocks until 64 header bytes arrive,
        /// the peer closes, or Receive throws, and returns null on a short read, a wrong magic
        /// value or any exception. The connection is bound to the first known installation, takes a
        /// timeout of -1, and takes the remote endpoint from the socket.
        /// </summary>
        public static SrpcConnection GetServiceSrpcConnection(Socket s)
        {
            string _method = "[SRPC.GetServiceSrpcConnection]";

            long serviceID = -1;

            try
            {
                var pos = 0;
                byte[] header = new byte[HEADER_SIZE];
                // Receive may return fewer bytes than asked, so the loop keeps reading from pos
                // until the header is full; a result of 0 means the peer closed, and the loop
                // stops.
                while (pos != header.Length)
                {
                    int p = s.Receive(header, pos, header.Length - pos, SocketFlags.None);
                    if (p <= 0)
                        break;
                    pos += p;
                }

                // Check if the header is valid
                if (pos != header.Length)
                {
                    _log.WarnFormat("{0} Could only read {1} bytes from socket, but needed {2}", _method, pos, header.Length);
                    return null;
                }
                // The magic checked here is DA DA BA BA, compared byte by byte, not the BOH array.
                if (header[INDEX_BOH] != 0xda || header[INDEX_BOH + 1] != 0xda || header[INDEX_BOH + 2] != 0xba || header[INDEX_BOH + 3] != 0xba)
                {
                    _log.WarnFormat("{0} Bad magic header: {1:x2} {2:x2} {3:x2} {4:x2}, should be DADABABA", _method, header[INDEX_BOH], header[INDEX_BOH + 1],
                                    header[INDEX_BOH + 2], header[INDEX_BOH + 3]);
                    return null;
                }
                // ReadIntX advances i as it reads, starting at the data-length offset; its result
                // is kept as the service ID.
                int i = INDEX_DATALENGTH;
                serviceID = GObject.ReadIntX(header, INDEX_VERSION, ref i);  // Read ServiceID
                _log.InfoFormat("{0} ServiceID is {1}", _method, serviceID);
            }
            catch (Exception ex)
            {
                _log.Warn(_method, ex);
                return null;
            }

            // Currently all connections are in the first installation
            if (CoreServiceHelper.GetInstallationIDs().Count == 0)
            {
                _log.WarnFormat("{0} Cannot create SrpcConnection, because no installation connected.", _method);
                return null;
            }
            Guid installationID = CoreServiceHelper.GetInstallationIDs()[0];

            InstallationSettings settings = Configuration.Conf.GetInstallationSettings(installationID);
            SrpcConnection srpc = new SRPCLayer(s, -1, installationID, settings.EncryptTraffic);
            srpc._remoteIPAddress = ((IPEndPoint)s.RemoteEndPoint).Address.ToString();
            srpc._remoteIPPort = ((IPEndPoint)s.RemoteEndPoint).Port;
            srpc._serviceID = serviceID;

            srpc._role = ConnectionRole.Service;

            return srpc;
        }

        public abstract SrpcResult SendREQ(GObject req, bool fireAndForget, int timeout);
        public abstract IAsyncResult BeginSendREQ(GObject req, bool fireAndForget, int timeout);
        #region Overloads
        /// <summary>
        /// Overloads fill in fireAndForget = false and the instance Timeout property where omitted.
        /// </summary>
        public SrpcResult SendREQ(GObject gObj)
        {
            return SendREQ(gObj, false, Timeout);
        }

        public SrpcResult SendREQ(GObject gObj, int timeout)
        {
            return SendREQ(gObj, false, timeout);
        }

        public SrpcResult SendREQ(GObject gObj, bool fireAndForget)
        {
            return SendREQ(gObj, fireAndForget, Timeout);
        }

        public IAsyncResult BeginSendREQ(GObject gObj)
        {
            return BeginSendREQ(gObj, false, Timeout);
        }

        public IAsyncResult BeginSendREQ(GObject gObj, int timeout)
        {
            return BeginSendREQ(gObj, false, timeout);
        }
        #endregion Overloads

        /// <summary>
        /// Wraps each parameter as a child of a LIST GObject named by name, in order; the third
        /// constructor argument is true only when params is null.
        /// </summary>
        public static GObject Object2GObject(string name, params object[] param)
        {
            GObject gObj = new GObject(GObject.TYPE.LIST, name, (param == null));
            if (param != null)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    Object2GObjectRec(ref gObj, param[i]);
                }
            }
            return gObj;
        }

        /// <summary>
        /// Converts one value and appends it to gObj. The order of the checks matters: byte[] is
        /// tested before Array, so it stays one binary value instead of a list of bytes, and arrays
        /// such as int[] go through the Array branch before the IEnumerable branches. Nested lists
        /// recurse to any depth. A null element reaches the last else, where o.GetType() throws
        /// NullReferenceException.
        /// </summary>
        private static void Object2GObjectRec(ref GObject gObj, Object o)
        {
            if (o is long)
            {
                gObj.AddChild(new GObject((long)o));
            }
            else if (o is bool)
            {
                gObj.AddChild(new GObject((bool)o));
            }
            else if (o is int)
            {
                gObj.AddChild(new GObject((int)o));
            }
            else if (o is string)
            {
                gObj.AddChild(new GObject((string)o));
            }
            else if (o is byte[])
            {
                gObj.AddChild(new GObject((byte[])o));
            }
            else if (o is Enum)
            {
                // Only enums backed by int or long are accepted; a byte or short enum throws.
                if (Enum.GetUnderlyingType(o.GetType()).Equals(typeof(int)))
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug("[SRPC.GetSRPC] " + o + " [ " + o.GetType().FullName + " ] is enum with base int");
                    gObj.AddChild(new GObject((int)o));
                }
                else if (Enum.GetUnderlyingType(o.GetType()).Equals(typeof(long)))
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug("[SRPC.GetSRPC] " + o + " [ " + o.GetType().FullName + " ] is enum with base long");
                    gObj.AddChild(new GObject((long)o));
                }
                else
                    throw new Exception("Unsupported Enum Type [ " + o.GetType() + " ]");
            }
            else if (o is DateTime)
            {
                // DateTime is sent as the long from TimeUtils.DateTimeToLong, so the receiver sees
                // a plain integer.
                gObj.AddChild(new GObject(TimeUtils.DateTimeToLong((DateTime) o)));
            }
            else if (o is ArrayList)
            {
                ArrayList l = (ArrayList)o;
                // Nested lists from ArrayList and Array get the name "name", while the typed
                // IEnumerable branches below use an empty name.
                GObject child = new GObject(GObject.TYPE.LIST, "name", false);
                for (int i = 0; i < l.Count; i++)
                {
                    Object2GObjectRec(ref child, l[i]);
                }
                gObj.AddChild(child);
            }
            else if (o is Array)
            {
                Array l = o as Array;
                GObject child = new GObject(GObject.TYPE.LIST, "name", false);
                foreach (var obj in l)
                {
                    Object2GObjectRec(ref child, obj);
                }
                gObj.AddChild(child);
            } 
            else if (o is IEnumerable<Int32>)
            {
                GObject child = new GObject(GObject.TYPE.LIST, "", false);
                foreach (var value in (IEnumerable<Int32>)o)
                {
                    child.AddChild(new GObject(value));
                }
                gObj.AddChild(child);
            }
            else if (o is IEnumerable<Int64>)
            {
                GObject child = new GObject(GObject.TYPE.LIST, "", false);
                foreach (var value in (IEnumerable<Int64>)o)
                {
                    child.AddChild(new GObject(value));
                }
                gObj.AddChild(child);
            }
            else if (o is IEnumerable<String>)
            {
                GObject child = new GObject(GObject.TYPE.LIST, "", false);
                foreach (var value in (IEnumerable<String>)o)
                {
                    child.AddChild(new GObject(value));
                }
                gObj.AddChild(child);
            }
            else if (o is float)
            {
                throw new NotImplementedException("Floating point values not yet implemented");
            }
            else if (o is double)
            {
                throw new NotImplementedException("Floating point values not yet implemented");
            }
            else
                throw new NotImplementedException("Unsupported Type [ " + o.GetType() + " ]");
        }

        #region getter/setter

        public string RemoteIPAddress
        {
            get
            {
                return _remoteIPAddress;
            }
        }

        public int RemoteIPPort
        {
            get
            {
                return _remoteIPPort;
            }
        }

        public long ServiceID
        {
            get
            {
                return _serviceID;
            }
        }

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public bool Connected
        {
            get { return isConnected(); }
        }

        public bool CanSend
        {
            get { return canSend(); }
        }

        /// <summary>
        /// By default a connection can send whenever it is connected; subclasses may narrow this.
        /// </summary>
        protected virtual bool canSend()
        {
            return Connected;
        }

        public SRPCState State
        {
            get { return getState(); }
        }

        public Action<GObject> ReceivedRSP
        {
            get { return _receivedRSP; }
            set { _receivedRSP = value; }
        }
 
        public SrpcRequestHandler ReceivedREQ
        {
            get { return _receivedREQ; }
            set { _receivedREQ = value; }
        }

        public Action<Error> OnError
        {
            get { return _onError; }
            set { _onError = value; }
        }

        #endregion

        /// <summary>
        /// Logs at debug level and forwards to OnError through Utilities.CallDelegate, which takes
        /// a method label for its own logging.
        /// </summary>
        protected void onError(Error err)
        {
            if (_log.IsDebugEnabled)
                _log.Debug("[SRPC.onError] " + err);

            Utilities.CallDelegate("[SRPC.onError]", _onError, err);
        }

        /// <summary>
        /// Handles an incoming request and always answers it, except for null input, StillAlive
        /// requests, and handlers that return null, which get no reply. A missing handler or a
        /// result that is not an SrpcResult is answered with error -20201. Because it may sleep, it
        /// blocks the calling thread.
        /// </summary>
        protected void onReceivedREQ(GObject gObj)
        {
            string _method = "[SRPC.onReceivedREQ]";

            if (_log.IsDebugEnabled)
                _log.Debug("[SRPC.onReceivedREQ] " + gObj);

            if (gObj == null)
            {
                _log.Error("[SRPC.onReceivedREQ] GObject is null");
                return;
            }

            // StillAlive requests from the client are ignored
            if (string.Compare(SRPC_REQ_STILL_ALIVE, gObj.Name, StringComparison.Ordinal) == 0)
            {
                if (_log.IsDebugEnabled)
                    _log.DebugFormat("{0} Ignoring Request [{1}]", _method, gObj.Name);
                return;
            }

            // Waits for a handler that may be assigned just after the connection starts: first 50
            // ms, then up to 10 more checks 250 ms apart, about 2.55 s at most.
            if (_receivedREQ == null)
            {
                // Sleep 50 msec, in case the _receivedREQ is set soon after the request is actually processed here
                Thread.Sleep(50);

                int retryCount = 0;
                // if still not present, log WARNING, then sleep 250 msec and check again on null
                if (_receivedREQ == null)
                    _log.WarnFormat("{0} No delegate, this may block reading for several seconds", _method);

                while (_receivedREQ == null && retryCount < 10)
                {
                    Thread.Sleep(250);
                    retryCount++;
                }
            }

            SrpcResult res;
            if (_receivedREQ == null)
            {
                _log.WarnFormat("{0} No _receivedREQ delegate, request is {1}", _method, gObj.Name);
                res = new SrpcResult(-20201);
            }
            else
            {
                // ServiceID is passed along with the request so one handler can serve connections
                // for several services.
                Object o = Utilities.CallDelegateWithResult(_method, _receivedREQ, gObj, ServiceID);
                if (o == null)
                {
                    // No response is sent. User will take care of this...
                    return;
                }
                res = o as SrpcResult;
                if (res == null)
                {
                    _log.WarnFormat("{0} Invalid SrpcResult: {1}", _method, o);
                    res = new SrpcResult(-20201);
                }
            }

            // Only Error.OK sends the payload; any other code sends just the error and drops
            // res.gObj.
            if (res.err == Error.OK)
            {
                // Send RSP
                SendRSP(res.gObj);
            }
            else
            {
                // Send error response
                SendError(res.err);
            }
        }

        /// <summary>
        /// Logs a null response and drops it; otherwise forwards it to ReceivedRSP.
        /// </summary>
        protected void onReceivedRSP(GObject gObj)
        {
            string _method = "[SRPC.onReceivedRSP]";

            if (_log.IsDebugEnabled)
                _log.Debug("[SRPC.onReceivedRSP] " + gObj);

            if (gObj == null)
            {
                _log.Error("[SRPC.onReceivedRSP] GObject is null");
                return;
            }

            Utilities.CallDelegate(_method, _receivedRSP, gObj);
        }

        public abstract Error SendRSP(GObject rsp);
        public abstract Error SendError(Error error);
        public abstract void Dispose();

        protected abstract bool   isConnected();
        protected abstract SRPCState getState();
    }
}
