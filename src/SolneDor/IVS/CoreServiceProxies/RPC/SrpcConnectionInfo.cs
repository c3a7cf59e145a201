/*
 * Opens a TCP connection to a dispatcher, maps the host and port through NatMapping, and announces
 * the wanted service by sending a 64-byte header. GetConnectionInfo builds an instance that first
 * prefers IPv4 when resolving and then, if no socket survived, tries again preferring IPv6. The
 * constructor either connects synchronously or starts an asynchronous connect and polls until the
 * connect callback or thread sets _connectException or _connectTimeout, or until the socket
 * reports connected. Each failure path ends with the socket disposed and null, which is how
 * callers detect it. BeginGetConnectionInfo runs the same work through a delegate and hands the
 * result to a callback.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.Globals;
using Timer = System.Timers.Timer;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    /// <summary>
    /// Class to handle socket communication with dispatcher and service
    /// </summary>
    public class SrpcConnectionInfo : ConnectionInfo
    {

        #region members
        private const string _class = "SrpcConnectionInfo";

        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Matches the private GetConnectionInfo overload. The callback is a ref parameter so that
        /// EndInvoke can hand it back in EndGetConnectionInfo.
        /// </summary>
        private delegate SrpcConnectionInfo GetConnectionInfoDelegate(long serviceID, string host, int port, int timeout, ref GetConnectionInfoCallback cb);

        /// <summary>
        /// Set only after the header has been sent in full.
        /// </summary>
        protected long _serviceID;
        protected string _host;
        protected int _port;

        /// <summary>
        /// Filled in by createSocket and used by every connect path, so createSocket must run
        /// first.
        /// </summary>
        protected IPEndPoint _endpoint;
        protected Socket _socket;

        /// <summary>
        /// Written by the connect callback, the connect thread or the elapsed handler, and read by
        /// the constructor's polling loop to decide when to stop waiting.
        /// </summary>
        protected bool _connectTimeout;
        protected bool _connectException;
        #endregion //members
        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="host">Host to connect to</param>
        /// <param name="port">Port to connect to</param>
        /// <param name="preferredAddressFamily">Address family to prefer when resolving the host</param>
        /// <param name="timeout">Connect timeout in milliseconds, negative for a synchronous connect</param>
        protected SrpcConnectionInfo(string host, int port, AddressFamily preferredAddressFamily, int timeout)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.ctor] " + host + ":" + port); }

            // The NAT-mapped address replaces the arguments, so Host and Port report the mapped
            // values.
            ServerAddress sadr = NatMapping.Map(host, port);
            _host = sadr.Host;
            _port = sadr.Port;

            try
            {

                _socket = createSocket(_host, _port, preferredAddressFamily);

                _connectTimeout = false;

                // A negative timeout, as passed by the overloads without a timeout, connects on
                // the calling thread with no time limit.
                if (timeout < 0)
                {
                    connectSync();
                }
                else
                {
                    try
                    {
                        connectAsync1();
                    }
                    catch (SocketException ex)
                    {
                        // Only this error falls back to the thread-based connect; any other socket
                        // error goes on to the outer catch, which disposes the socket.
                        if (ex.NativeErrorCode == 10045)
                        { // native error WSAEOPNOTSUPP - the operation is not supported on this system
                            //pre XP system
                            connectAsync2();
                        }
                        else
                        {
                            throw ex;
                        }
                    }

                    // elapsedTime counts loop passes, not milliseconds. Each pass sleeps loopTime
                    // ms, so a timeout of 2000 gives loopCount 40 and about two seconds of
                    // waiting. A timeout below 50 gives loopCount 0, and the first pass that finds
                    // the socket unconnected sets the timeout flag.
                    int elapsedTime = 0;
                    int loopTime = 50;
                    int loopCount = timeout / loopTime;

                    while (!_connectException && !_connectTimeout && !_socket.Connected)
                    {
                        System.Threading.Thread.Sleep(loopTime);
                        // Pumps the Windows message queue between sleeps, so a calling UI thread
                        // keeps handling messages while it waits.
                        Application.DoEvents();
                        elapsedTime++;
                        if (elapsedTime >= loopCount)
                        {
                            _connectTimeout = true;
                        }
                    }
                }

                // Disposing here leaves Socket null, which is the signal GetConnectionInfo checks.
                if (_connectException || _connectTimeout)
                {
                    _log.Warn("[SrpcConnectionInfo.ctor] Connect timed out or generated exception");
                    disposeSocket();
                }
            }
            catch (SocketException ex)
            {
                _log.WarnFormat("{0} Exception opening connection to {1}:{2}, native error: {3}, socket error: {4}, help link: {5}, message: {6}",
                    "[SrpcConnectionInfo.ctor]",
                    _host, _port,
                    ex.NativeErrorCode,
                    ex.SocketErrorCode,
                    ex.HelpLink,
                    ex.Message);
                disposeSocket();
            }
            catch (Exception ex)
            {
                _log.WarnFormat("{0} Exception opening connection to {1}:{2}, message: {3}",
                    "[SrpcConnectionInfo.ctor]",
                    _host, _port,
                    ex.Message);
                disposeSocket();
            }

            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.ctor] End of ctor " + _host + ":" + _port); }
        }
        #endregion //constructors
        #region public methods
        /// <summary>
        /// gets connection info w/o waiting for connection to be created
        /// </summary>
        /// <param name="cb">Callback that receives the connection info</param>
        /// <param name="serviceID">ID of the service to connect to</param>
        /// <param name="host">Host to connect to</param>
        /// <param name="port">Port to connect to</param>
        /// <returns>The asynchronous result of the call</returns>
        public static IAsyncResult BeginGetConnectionInfo(GetConnectionInfoCallback cb, long serviceID, string host, int port)
        {
            return BeginGetConnectionInfo(cb, serviceID, host, port, -1);
        }

        /// <summary>
        /// timeout is passed on to the constructor. The overload without it uses -1, which means a
        /// synchronous connect on the worker thread.
        /// </summary>
        public static IAsyncResult BeginGetConnectionInfo(GetConnectionInfoCallback cb, long serviceID, string host, int port, int timeout)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.BeginGetConnectionInfo]"); }

            GetConnectionInfoDelegate del = new GetConnectionInfoDelegate(GetConnectionInfo);
            IAsyncResult iar = del.BeginInvoke(serviceID, host, port, timeout, ref cb, new AsyncCallback(EndGetConnectionInfo), del);
            return iar;
        }

        /// <summary>
        /// The ref callback is not used here; it is only carried along so that EndInvoke can return
        /// it.
        /// </summary>
        private static SrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port, int timeout, ref GetConnectionInfoCallback cb)
        {
            return GetConnectionInfo(serviceID, host, port, timeout);
        }

        /// <summary>
        /// Runs when the delegate finishes. The delegate comes back from AsyncState, and EndInvoke
        /// returns the connection info (null on failure) together with the original callback. That
        /// callback is then invoked with the result.
        /// </summary>
        private static void EndGetConnectionInfo(IAsyncResult iar)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.EndGetConnectionInfo]"); }

            GetConnectionInfoDelegate del = iar.AsyncState as GetConnectionInfoDelegate;
            if (del == null)
            {
                _log.Error("[SrpcConnectionInfo.EndGetConnectionInfo] Could not get function delegate, returning ...");
                return;
            }

            GetConnectionInfoCallback cb = null;
            ConnectionInfo retValue = del.EndInvoke(ref cb, iar);

            Utilities.CallDelegate("[SrpcConnectionInfo.EndGetConnectionInfo]", cb, new object[] { retValue });
        }

        /// <summary>
        /// gets a SrpcConnectionInfo waiting till connection is open, without timeout
        /// </summary>
        /// <param name="serviceID">ID of the service to connect to</param>
        /// <param name="host">Host to connect to</param>
        /// <param name="port">Port to connect to</param>
        /// <returns>SrpcConnectionInfo or null in case of an error</returns>
        public static SrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port)
        {
            return GetConnectionInfo(serviceID, host, port, -1);
        }

        public static SrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port, int timeout)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.GetConnectionInfo]"); }

            if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.GetConnectionInfo] " + serviceID + " ( " + host + " " + port + " ) " + timeout); }

            SrpcConnectionInfo ci;

            // The address family only steers DNS resolution in createSocket, so a literal IP
            // address gives the same endpoint on both attempts.
            ci = new SrpcConnectionInfo(host, port, AddressFamily.InterNetwork, timeout);

            if (ci.Socket == null)
            {
                // A fresh instance is built; the failed one has already disposed its socket.
                ci = new SrpcConnectionInfo(host, port, AddressFamily.InterNetworkV6, timeout);
            }

            if (ci.Socket == null)
            {
                if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.GetConnectionInfo] No valid Connection"); }
                return null;
            }
            else
            {
                if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.GetConnectionInfo] Valid Connection, sending serviceID [ " + serviceID + " ]"); }
                // A failed header send has already disposed the socket, so null is returned rather
                // than an unannounced connection.
                if (!ci.sendServiceID(serviceID))
                {
                    return null;
                }
                return ci;
            }
        }

        #region ConnectionInfo Member
        public virtual byte[] getDispatcherHeaderBytes(long serviceID)
        {
            // Uses protocol value 0 and zero session and client IDs.
            return getDispatcherHeaderBytes(serviceID, 0, 0, 0);
        }

        /// <summary>
        /// Fills a zeroed 64-byte buffer with four fixed marker bytes, the service ID at offset 4,
        /// the protocol as one byte at 12, the session ID at 13 and the client ID at 21. These
        /// offsets leave eight bytes for each long value.
        /// </summary>
        public virtual byte[] getDispatcherHeaderBytes(long serviceID, ConnectionProtcol MyConnectionProtcol, long sessionID, long clientID)
        {
            byte[] ba = new byte[64];

            ba[0] = 218; //[START]
            ba[1] = 218;
            ba[2] = 186;
            ba[3] = 186;

            Utilities.SetInt8(serviceID, ba, 4);
            ba[12] = (byte)MyConnectionProtcol;
            Utilities.SetInt8(sessionID, ba, 13);
            Utilities.SetInt8(clientID, ba, 21);

            return ba;
        }

        protected virtual bool sendServiceID(long serviceID)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.sendServiceID] " + serviceID); }
            
            byte[] ba = getDispatcherHeaderBytes(serviceID);
            int bytesSend = -1;
            try
            {
                // Anything other than the full 64 bytes counts as failure, including the -1 that
                // remains after an exception.
                bytesSend = _socket.Send(ba);
            }
            catch (Exception e)
            {
                _log.Warn("[SrpcConnectionInfo.sendServiceID] Could not send ServiceID [ " + serviceID + " ] to " + Host + ":" + Port, e);
            }

            if (bytesSend != ba.Length)
            {
                disposeSocket();
                return false;
            }

            _serviceID = serviceID;

            return true;
        }
        public long ServiceID
        {
            get { return _serviceID; }
        }
        public string Host
        {
            get { return _host; }
        }
        public int Port
        {
            get { return _port; }
        }
        public Socket Socket
        {
            get { return _socket; }
        }
        #endregion //ConnectionInfo Member
        #endregion //public methods
        #region private methods
        /// <summary>
        /// Shared cleanup for every failure path; setting the field to null is what marks the
        /// instance as unusable.
        /// </summary>
        protected void disposeSocket()
        {
            if (_socket != null)
            {
                // An unconnected socket is closed too, so a connect still pending on it cannot
                // complete later.
                _socket.Close();
                _socket = null;
            }
        }

        protected virtual Socket createSocket(string host, int port, AddressFamily preferredAddressFamily)
        {
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.createSocket] " + host + ":" + port); }

            IPAddress ip = null;

            // A host that parses as an address is used directly. Otherwise DNS is queried and the
            // first address of the preferred family is taken, falling back to the first address of
            // any family.
            if (!IPAddress.TryParse(host, out ip))
            {
                List<IPAddress> ipList = new List<IPAddress>(Dns.GetHostEntry(host).AddressList);
                ip = ipList.Find(address => address.AddressFamily == preferredAddressFamily);
                if ((ip == null) && (ipList.Count > 0))
                {
                    ip = ipList[0];
                }
            }

            // A null return leaves _socket null. The constructor's connect call then throws, the
            // exception is caught there, and the instance stays without a socket.
            if (ip == null)
            {
                _log.Error("[SrpcConnectionInfo.createSocket] Could not get IPAddress for " + host);
                return null;
            }

            if (_log.IsInfoEnabled) { _log.Info("Endpoint to " + ip.ToString()); }

            _endpoint = new IPEndPoint(ip, port);

            Socket socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.Blocking = true;
            // Linger is off, so Close returns at once and does not block on unsent data.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(false, /* seconds = */ 0));

            return socket;
        }
        private void connectSync()
        {
            if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.connectSync] Syncron _socket.Connect"); }
            _socket.Connect(_endpoint);
            // If Connect returns without connecting, the timeout flag records the failure for the
            // constructor's check.
            if (!_socket.Connected)
            {
                _connectTimeout = true;
            }
        }

        private void connectAsync1()
        {
            if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.connectAsync1] Asyncron _socket.Connect"); }
            // Completion arrives in connected. Meanwhile the constructor's polling loop waits for
            // its flags or for Socket.Connected.
            _socket.BeginConnect(_endpoint, new AsyncCallback(connected), null);
        }

        private void connectAsync2()
        {
            if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.connectAsync2] Asyncron _socket.Connect"); }
            // A background thread, so a hung connect does not keep the process alive.
            System.Threading.Thread th = new System.Threading.Thread(connect);
            th.IsBackground = true;
            th.Start();
        }

        private void connect()
        {
            if (_log.IsInfoEnabled) { _log.Info("[SrpcConnectionInfo.connect] new thread startet"); }

            try
            {
                _socket.Connect(_endpoint);
            }
            catch (Exception e)
            {
                _log.Warn("[SrpcConnectionInfo.connect] Exception during _socket.Connect", e);
            }

            // The constructor may have disposed the socket and set it to null after its own
            // timeout while this thread was still connecting.
            if (_socket == null)
            {
                _connectTimeout = true;
            }
            else if (!_socket.Connected)
            {
                _connectTimeout = true;
            }

        }

        private void connected(IAsyncResult result)
        {
            // The constructor may already have disposed the socket after a timeout, leaving
            // nothing to end.
            if (_socket != null)
            {
                try
                {
                    _socket.EndConnect(result);
                    _connectTimeout = false;
                }
                catch (Exception ex)
                {
                    _log.Warn("[SrpcConnectionInfo.connected]", ex);
                    _connectException = true;
                }
            }
            if (_log.IsDebugEnabled) { _log.Debug("[SrpcConnectionInfo.connected] " + _host + ":" + _port); }
        }

        private void elapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            // Sets the same flag the polling loop checks, so it ends the wait just as a timeout
            // would.
            _connectTimeout = true;
        }
        #endregion //private methods
    }
}
