/*
 * Accepts TCP connections on an IPv4 endpoint and, when possible, on any IPv6 address at the same
 * port, each with its own background accept thread. Each accepted socket becomes a SrpcConnection
 * whose error, response and request callbacks route back into this dispatcher. An incoming request
 * goes to a handler registered for its request name, otherwise to one registered for the sending
 * service ID, and otherwise is answered with SRPCRequestUnknown. StartListen must run before any
 * connection is accepted. Dispose stops both listeners, which ends the accept loops, and drops the
 * handler tables.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
  /// <summary>
  /// This class listens on a specified port for connections and accepts them.
  /// After accepting a connection it registers itself for requests and the puts
  /// it into the responsability of the platzhalter.
  /// The platzhalter then runs into one of the error or req callbacks, depending on
  /// what the server resonded.
  /// </summary>
  public class SrpcDispatcher: IDisposable
  {
    private const String _class = "SrpcDispatcher";
    private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    protected virtual String getName()
    {
      return String.Format("{0}<{1}>", _class, LocalEndPoint);
    }

    private TcpListener _tcpListener;
    private TcpListener _tcpListenerV6;
    private Thread _listenerThread;
    private Thread _listenerThreadV6;

    /// <summary>
    /// The name table is consulted before the service-ID table in onRequest, so a name handler
    /// takes precedence.
    /// </summary>
    private IDictionary<String, SrpcRequestHandler> _nameToHandler;
    private IDictionary<Int64, SrpcRequestHandler> _idToHandler;

    public SrpcDispatcher()
      : base()
    {
      _nameToHandler = new Dictionary<String, SrpcRequestHandler>();
      _idToHandler = new Dictionary<Int64, SrpcRequestHandler>();
    }

    /// <summary>
    /// Reports only the IPv4 listener's endpoint. It is null before StartListen succeeds and after
    /// Dispose, even if the IPv6 listener is running.
    /// </summary>
    public IPEndPoint LocalEndPoint
    {
      get
      {
        if (null != _tcpListener)
          return _tcpListener.LocalEndpoint as IPEndPoint;
        return null;
      }
    }

    public string LocalIPAddress
    {
      get
      {
        // An empty string and -1 (in LocalIPPort) are the "not listening" values, derived from a
        // null LocalEndPoint.
        if (null == LocalEndPoint)
          return String.Empty;
        return LocalEndPoint.Address.ToString();
      }
    }

    public int LocalIPPort
    {
      get
      {
        if (null == LocalEndPoint)
          return -1;
        return LocalEndPoint.Port;
      }
    }

    /// <summary>
    /// Resolves the machine name through DNS and binds to the first returned address. It falls back
    /// to IPAddress.Any when the lookup throws or yields no addresses. For example, with three
    /// addresses the first is used and the other two are only logged at info level.
    /// </summary>
    public Error StartListen(Int32 port)
    {
      String pre = "[" + getName() + ".StartListen]";
      _log.WarnFormat("{0} No explicit ip adress given, this can lead to problems. We choose one at random", pre);

      IPHostEntry thisHost = null;
      IPAddress[] iplist = null;
      IPAddress ip = IPAddress.Any;
      try
      {
        thisHost = Dns.GetHostEntry(Environment.MachineName);
        iplist = thisHost.AddressList;
      }
      catch (Exception)
      {
        _log.Warn(pre + " Cannot get local ip address");
      }
      if (null != iplist && iplist.Length > 0)
      {
        ip = iplist[0];
        _log.WarnFormat("{0} Use {1} as local address", pre, ip);
        for (int i = 1; i < iplist.Length; ++i)
          _log.InfoFormat("{0}  Other possible addresses: {1}", pre, iplist[i]);
      }

      return StartListen(ip, port);
    }

    public Error StartListen(IPAddress addr, Int32 port)
    {
      String pre = "[" + getName() + ".StartListen]";

      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} Requested local endpoint is {1}:{2}", pre, addr, port);

      // Only the IPv4 listener field marks the dispatcher as already listening, and Dispose sets
      // it back to null.
      if (_tcpListener != null)
      {
        _log.WarnFormat("{0} Dispatcher already connected.", pre);
        return new Error(SolneDor.IVS.ErrorCode.SRPCAlreadyListening);
      }

      try
      {
        // With port 0 the OS picks a free port, and LocalIPPort then shows the real one. The IPv6
        // listener, given the same 0, gets its own separately chosen port.
        _tcpListener = new TcpListener(addr, port);
        _tcpListener.Start();
      }
      catch (Exception e)
      {
        _tcpListener = null;
        _log.Warn(pre + " Cannot start listen on ip v4", e);
        return new Error(SolneDor.IVS.ErrorCode.SRPCAlreadyListening);
      }

      if (_listenerThread != null)
      {
        try
        {
          _listenerThread.Abort();
        }
        catch (Exception ex)
        {
          _log.Error(ex.Message + ex.StackTrace);
        }
      }
      _listenerThread = new Thread(new ThreadStart(acceptedSocket));
      // Background threads do not keep the process alive when the foreground threads end.
      _listenerThread.IsBackground = true;
      _listenerThread.Start();

      //ipv6
      try
      {
        // A failure here is only logged, so StartListen still returns OK with IPv4 alone.
        _tcpListenerV6 = new TcpListener(IPAddress.IPv6Any, port);
        _tcpListenerV6.Start();
        if (_listenerThreadV6 != null)
        {
          try
          {
            _listenerThreadV6.Abort();
          }
          catch (Exception ex)
          {
            _log.Error(ex.Message + ex.StackTrace);
          }
        }
        _listenerThreadV6 = new Thread(new ThreadStart(acceptedSocketV6));
        _listenerThreadV6.IsBackground = true;
        _listenerThreadV6.Start();
      }
      catch (Exception e)
      {
        _tcpListenerV6 = null;
        _log.Warn(pre + " Cannot start listen on ip v6: " + e.Message);
      }

      if (null == _tcpListener && null == _tcpListenerV6)
      {
        _log.ErrorFormat("{0} Could not start listen on port {1}, both ipv4 and ipv6 returned errors", pre, port);
        return new Error(ErrorCode.SRPCCannotListenOnPort);
      }

      _log.WarnFormat("{0} Listening on at least one of the protocolls on port {1}", pre, port);
      _log.WarnFormat("{0} ip v4 : {1}", pre, (null == _tcpListener) ? "Error" : "OK");
      _log.WarnFormat("{0} ip v6 : {1}", pre, (null == _tcpListenerV6) ? "Error" : "OK");

      return Error.OK;
    }

    // Listen for clients.
    private void acceptedSocket()
    {
      String pre = "[" + getName() + ".acceptedSocket]";
      if (_log.IsDebugEnabled)
        _log.DebugFormat("{0}", pre);

      // The field is read again on every pass. Dispose stops the listener, so the blocked
      // AcceptSocket throws, the exception is logged, and the loop ends once the field is null. An
      // accept failure while the listener is still set is logged and the loop simply accepts
      // again.
      while (null != _tcpListener)
      {
        Socket connection = null;
        try
        {
          _log.InfoFormat("{0} Waiting for new connection", pre);
          connection = _tcpListener.AcceptSocket();
          _log.InfoFormat("{0} Connection from {1}", pre, connection.RemoteEndPoint);
        }
        catch (Exception e)
        {
          _log.Warn(pre, e);
        }

        // The connection is set up on this accept thread, so the next client is not accepted until
        // handleConnection returns.
        if (null != connection)
          handleConnection(connection);
      }
    }

    // Listen for clients.
    private void acceptedSocketV6()
    {
      String pre = "[" + getName() + ".acceptedSocket]";
      if (_log.IsDebugEnabled)
        _log.DebugFormat("{0}", pre);

      // Loops until Dispose stops and clears the IPv6 listener, as for IPv4.
      while (null != _tcpListenerV6)
      {
        Socket connection = null;
        try
        {
          _log.InfoFormat("{0} Waiting for new connection", pre);
          connection = _tcpListenerV6.AcceptSocket();
          _log.InfoFormat("{0} Connection from {1}", pre, connection.RemoteEndPoint);
        }
        catch (Exception e)
        {
          _log.Warn(pre, e);
        }

        if (null != connection)
          handleConnection(connection);
      }
    }

    private void handleConnection(Socket s)
    {
      String pre = "[" + getName() + ".handleConnection]";
      if (_log.IsDebugEnabled)
        _log.DebugFormat("{0} {1}", pre, s.RemoteEndPoint);

      // A null result means no SrpcConnection could be built for this socket. The socket is
      // closed, errors from Close are ignored, and nothing is wired up.
      SrpcConnection connection = SrpcConnection.GetServiceSrpcConnection(s);
      if (null == connection)
      {
        try
        {
          _log.WarnFormat("{0} Could not create valid SrpcConnection for {1}", pre, s.RemoteEndPoint);
          s.Close();
        }
        catch (Exception) { }
        return;
      }

      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} Connection for {1} from {2}", pre, connection.ServiceID, s.RemoteEndPoint);

      // The dispatcher keeps no reference to the connection. From here on it is reached only
      // through these three delegates.
      connection.OnError = new Action<Error>(onError);
      connection.ReceivedRSP = new Action<GObject>(onResponse);
      connection.ReceivedREQ = new SrpcRequestHandler(onRequest);
    }

    private void onError(Error error)
    {
      String pre = "[" + getName() + ".onError]";
      // A peer closing its connection is an expected event and is logged at debug level. Every
      // other error is logged at error level.
      if (error.Code == SolneDor.IVS.ErrorCode.SRPCConnectionClosed)
        _log.DebugFormat("{0} Client closed connection", pre);
      else
        _log.ErrorFormat("{0} {1}", pre, error);
    }

    /// <summary>
    /// This side only serves requests, so any response that arrives is logged as an error and
    /// dropped.
    /// </summary>
    private void onResponse(GObject rsp)
    {
      String pre = "[" + getName() + ".onResponse]";
      _log.ErrorFormat("{0} {1}", pre, rsp);
    }

    /// <summary>
    /// Example: a request named Foo from service 7 goes to the Foo handler if one is registered,
    /// else to the handler for service 7, else it gets SRPCRequestUnknown. A null name table means
    /// Dispose has run, and every request then gets that code.
    /// </summary>
    private SrpcResult onRequest(GObject req, Int64 serviceID)
    {
      String pre = "[" + getName() + ".onRequest]";
      _log.DebugFormat("{0} {1} {2}", pre, serviceID, req);
      SrpcResult result;
      if (null == _nameToHandler)
      {
        return new SrpcResult((int)SolneDor.IVS.ErrorCode.SRPCRequestUnknown);
      }
      else if (_nameToHandler.ContainsKey(req.Name))
      {
        _log.InfoFormat("{0} Found name handler for req [{1}]", pre, req.Name);
        result = _nameToHandler[req.Name].Invoke(req, serviceID);
      }
      else if (_idToHandler.ContainsKey(serviceID))
      {
        _log.InfoFormat("{0} Found id handler for service [{1}]", pre, serviceID);
        result = _idToHandler[serviceID].Invoke(req, serviceID);
      }
      else
      {
        _log.ErrorFormat("{0} No handler for request [{1}] on service [{2}]", pre, req.Name, serviceID);
        result = new SrpcResult((int)SolneDor.IVS.ErrorCode.SRPCRequestUnknown);
      }
      return result;
    }

    public void DeregisterRequestName(String name)
    {
      String pre = "[" + getName() + ".DeregisterRequestName]";
      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} [{1}]", pre, name);
      // Removing a name or ID that was never registered only logs a warning, in this method and in
      // DeregisterServiceID.
      if (!_nameToHandler.ContainsKey(name))
      {
        _log.WarnFormat("{0} [{1}] not registered.", pre, name);
        return;
      }
      _nameToHandler.Remove(name);
    }

    public void DeregisterServiceID(Int64 serviceID)
    {
      String pre = "[" + getName() + ".DeregisterServiceID]";
      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} [{1}]", pre, serviceID);
      if (!_idToHandler.ContainsKey(serviceID))
      {
        _log.WarnFormat("{0} [{1}] not registered.", pre, serviceID);
        return;
      }
      _idToHandler.Remove(serviceID);
    }

    public void RegisterRequestName(String name, SrpcRequestHandler handler)
    {
      String pre = "[" + getName() + ".RegisterForRequestName]";
      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} Name Handler for [{1}]", pre, name);
      // Re-registering replaces the earlier handler for the same name or service ID, instead of
      // letting Dictionary.Add throw on a duplicate key.
      if (_nameToHandler.ContainsKey(name))
      {
        _log.WarnFormat("{0} [{1}] already registered. Remove old handler.", pre, name);
        _nameToHandler.Remove(name);
      }
      _nameToHandler.Add(name, handler);
    }

    public void RegisterServiceID(Int64 serviceID, SrpcRequestHandler handler)
    {
      String pre = "[" + getName() + ".RegisterForServiceID]";
      if (_log.IsInfoEnabled)
        _log.InfoFormat("{0} Id Handler for [{1}]", pre, serviceID);
      if (_idToHandler.ContainsKey(serviceID))
      {
        _log.WarnFormat("{0} [{1}] already registered. Remove old handler.", pre, serviceID);
        _idToHandler.Remove(serviceID);
      }
      _idToHandler.Add(serviceID, handler);
    }

    public void Dispose()
    {
      if (_tcpListener != null)
      {
        try
        {
          // Stopping a listener unblocks its accept thread so it can exit. Threads for
          // connections already accepted are not stopped.
          _tcpListener.Stop();
        }
        finally
        {
          _tcpListener = null;
        }
      }
      if (_tcpListenerV6 != null)
      {
        try
        {
          _tcpListenerV6.Stop();
        }
        finally
        {
          _tcpListenerV6 = null;
        }
      }
      // Once the tables are null, requests still arriving on open connections are answered with
      // SRPCRequestUnknown by onRequest.
      if (_nameToHandler != null)
      {
        _nameToHandler.Clear();
        _nameToHandler = null;
      }

      if (_idToHandler != null)
      {
        _idToHandler.Clear();
        _idToHandler = null;
      }
    }
  }
}
