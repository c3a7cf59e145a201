// Stand-in core server: listener, connections and the request table. Every TCP connection
// starts with the 64-byte dispatcher header naming the target service; after it the SDK's own
// NetworkLayer reads and writes the SRPC frames. Requests are answered from a table of handlers
// by request name (optionally per service ID), which other files add to.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using log4net;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    /// <summary>
    /// Answers one request. Return the reply object, or null for no reply (fire-and-forget
    /// requests); throw ServerError to answer with an error frame.
    /// </summary>
    public delegate GObject RequestHandler(Session session, GObject request);

    /// <summary> Answers a request with an SRPC error frame carrying the code. </summary>
    public class ServerError : Exception
    {
        public readonly int Code;

        public ServerError(ErrorCode code)
            : base(code.ToString())
        {
            Code = (int)code;
        }
    }

    /// <summary> One client connection for one service. </summary>
    public class Session
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Session));

        public readonly CoreServer Server;
        public readonly long ServiceID;
        public readonly byte Protocol;
        public readonly long SessionID;
        public readonly long ClientID;
        public readonly Socket Socket;
        internal NetworkLayer Net;

        /// <summary> Event types this session subscribed to; empty means all. </summary>
        public HashSet<long> SubscribedTypes;

        internal Session(CoreServer server, Socket socket, long serviceID, byte protocol, long sessionID, long clientID)
        {
            Server = server;
            Socket = socket;
            ServiceID = serviceID;
            Protocol = protocol;
            SessionID = sessionID;
            ClientID = clientID;
        }

        public bool Connected
        {
            get { return Net != null && Net.Connected; }
        }

        /// <summary> Sends a request to the client (a push); the client does not answer. </summary>
        public void Push(GObject request)
        {
            send(request, (byte)SrpcConnection.TYPE.REQ);
        }

        internal void Reply(GObject rsp)
        {
            send(rsp, (byte)SrpcConnection.TYPE.RSP);
        }

        internal void ReplyError(int code)
        {
            byte[] header;
            Net.CreateHeader(0, (byte)SrpcConnection.TYPE.RSP, new Error(code), out header);
            Net.Send(header, null);
        }

        private void send(GObject obj, byte type)
        {
            NetworkLayer net = Net;
            if (net == null)
                return;
            byte[] data;
            byte[] header;
            if (net.Serialize(obj, out data) != Error.OK)
            {
                _log.Warn("[Session.send] cannot serialize " + obj.Name);
                return;
            }
            net.CreateHeader(data.Length, type, Error.OK, out header);
            net.Send(header, data);
        }

        public void Close()
        {
            NetworkLayer net = Net;
            Net = null;
            if (net != null)
                net.Dispose();
        }
    }

    public partial class CoreServer : IDisposable
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(CoreServer));

        public const int DefaultPort = 60000;
        public const int DispatcherHeaderSize = 64;

        private readonly Installation _inst;
        private readonly Dictionary<string, RequestHandler> _handlers = new Dictionary<string, RequestHandler>();
        private readonly Dictionary<long, Dictionary<string, RequestHandler>> _serviceHandlers = new Dictionary<long, Dictionary<string, RequestHandler>>();
        private readonly List<Session> _sessions = new List<Session>();
        private TcpListener _listener;
        private Thread _acceptThread;
        private volatile bool _stopped;

        public CoreServer(Installation installation)
        {
            _inst = installation;
            registerEntityHandlers();
            registerAuthHandlers();
            registerEventHandlers();
            registerBlobHandlers();
            registerAlarmHandlers();
            registerConfigHandlers();
            registerMediaSourceHandlers();
            registerMultiMediaDBHandlers();
            registerMoreHandlers();
        }

        /// <summary> Hook for further handler files (e.g. the camera services). </summary>
        partial void registerMoreHandlers();

        public Installation Installation
        {
            get { return _inst; }
        }

        /// <summary> The address clients are sent to by LocateEntityByID. </summary>
        public string Host
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Address.ToString(); }
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary> Adds a handler for a request name on every service. </summary>
        public void Register(string name, RequestHandler handler)
        {
            lock (_handlers)
                _handlers[name] = handler;
        }

        /// <summary> Adds a handler for a request name on one service; it wins over the general one. </summary>
        public void Register(long serviceID, string name, RequestHandler handler)
        {
            lock (_handlers)
            {
                if (!_serviceHandlers.ContainsKey(serviceID))
                    _serviceHandlers[serviceID] = new Dictionary<string, RequestHandler>();
                _serviceHandlers[serviceID][name] = handler;
            }
        }

        /// <summary> Listens on 127.0.0.1; port 0 takes a free port. </summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _acceptThread = new Thread(acceptLoop);
            _acceptThread.IsBackground = true;
            _acceptThread.Name = "CoreServer.accept";
            _acceptThread.Start();
            _log.InfoFormat("[CoreServer.Start] {0} ({1}) listening on {2}:{3}", _inst.Name, _inst.ID, Host, Port);
        }

        public IList<Session> Sessions
        {
            get
            {
                lock (_sessions)
                    return _sessions.FindAll(s => s.Connected);
            }
        }

        /// <summary> Closes every client connection; the listener stays open. </summary>
        public void DropConnections()
        {
            List<Session> sessions;
            lock (_sessions)
            {
                sessions = new List<Session>(_sessions);
                _sessions.Clear();
            }
            foreach (Session s in sessions)
            {
                try
                {
                    s.Socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                s.Close();
            }
        }

        public void Dispose()
        {
            _stopped = true;
            if (_listener != null)
                _listener.Stop();
            DropConnections();
        }

        private void acceptLoop()
        {
            while (!_stopped)
            {
                Socket socket;
                try
                {
                    socket = _listener.AcceptSocket();
                }
                catch (Exception)
                {
                    if (_stopped)
                        return;
                    continue;
                }
                ThreadPool.QueueUserWorkItem(o => openSession(socket));
            }
        }

        private void openSession(Socket socket)
        {
            try
            {
                byte[] header = new byte[DispatcherHeaderSize];
                int pos = 0;
                socket.ReceiveTimeout = 10000;
                while (pos < header.Length)
                {
                    int n = socket.Receive(header, pos, header.Length - pos, SocketFlags.None);
                    if (n <= 0)
                        break;
                    pos += n;
                }
                socket.ReceiveTimeout = 0;
                if (pos != header.Length || header[0] != 0xda || header[1] != 0xda || header[2] != 0xba || header[3] != 0xba)
                {
                    _log.Warn("[CoreServer.openSession] bad dispatcher header");
                    socket.Close();
                    return;
                }
                int offset = 4;
                long serviceID = GObject.ReadIntX(header, 8, ref offset);
                byte protocol = header[12];
                offset = 13;
                long sessionID = GObject.ReadIntX(header, 8, ref offset);
                long clientID = GObject.ReadIntX(header, 8, ref offset);

                Session session = new Session(this, socket, serviceID, protocol, sessionID, clientID);
                if (protocol != (byte)ConnectionProtcol.SRPC)
                {
                    openStream(session);
                    return;
                }
                NetworkLayer net = NetworkLayer.GetInstance(socket);
                if (net == null)
                {
                    socket.Close();
                    return;
                }
                net.OnReceiveReq = req => onRequest(session, req);
                net.OnReceiveRsp = rsp => _log.Warn("[CoreServer] unexpected response " + rsp.Name);
                net.OnReceiveErr = err => onConnectionError(session, err);
                session.Net = net;
                lock (_sessions)
                    _sessions.Add(session);
            }
            catch (Exception e)
            {
                _log.Warn("[CoreServer.openSession]", e);
                try
                {
                    socket.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Content and export streams (protocols other than SRPC) are for the camera side; without
        /// a stream handler the connection is closed.
        /// </summary>
        private void openStream(Session session)
        {
            Action<Session> handler = StreamOpened;
            if (handler != null)
                handler(session);
            else
                session.Socket.Close();
        }

        /// <summary> Takes over content/export stream connections (camera side). </summary>
        public Action<Session> StreamOpened;

        private void onConnectionError(Session session, Error err)
        {
            lock (_sessions)
                _sessions.Remove(session);
            session.Close();
        }

        private RequestHandler findHandler(long serviceID, string name)
        {
            lock (_handlers)
            {
                Dictionary<string, RequestHandler> table;
                if (_serviceHandlers.TryGetValue(serviceID, out table) && table.ContainsKey(name))
                    return table[name];
                RequestHandler handler;
                _handlers.TryGetValue(name, out handler);
                return handler;
            }
        }

        private void onRequest(Session session, GObject req)
        {
            if (req.Name == SrpcConnection.SRPC_REQ_STILL_ALIVE)
                return;
            RequestHandler handler = findHandler(session.ServiceID, req.Name);
            if (handler == null)
            {
                _log.Warn("[CoreServer] unknown request " + req.Name + " on service " + session.ServiceID);
                session.ReplyError((int)ErrorCode.SRPCRequestUnknown);
                return;
            }
            GObject rsp;
            try
            {
                rsp = handler(session, req);
            }
            catch (ServerError e)
            {
                session.ReplyError(e.Code);
                return;
            }
            catch (Exception e)
            {
                _log.Error("[CoreServer] " + req.Name, e);
                session.ReplyError((int)ErrorCode.ClientInternal);
                return;
            }
            if (rsp != null)
                session.Reply(rsp);
        }

        #region GObject helpers

        /// <summary> A reply struct named after the request. </summary>
        public static GObject Reply(GObject req)
        {
            return new GObject(GObject.TYPE.LIST, req.Name, false);
        }

        public static GObject Struct(string name)
        {
            return new GObject(GObject.TYPE.LIST, name, false);
        }

        public static GObject NullOf(GObject.TYPE type, string name)
        {
            return new GObject(type, name, true);
        }

        /// <summary> The i-th argument of a request, or null when it is missing or NULL. </summary>
        public static GObject Arg(GObject req, int i)
        {
            if (req.Status[GObject.STATUS.NULL] || req.ChildCount <= i)
                return null;
            GObject a = req.GetChildAt(i);
            return a.Status[GObject.STATUS.NULL] ? null : a;
        }

        public static long NowMs
        {
            get { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds; }
        }

        #endregion
    }
}
