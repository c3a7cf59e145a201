/*
 * Opens an IPv4 dispatcher connection, then tunnels it through SSL and sends the service ID as the
 * first bytes inside the tunnel. GetConnectionInfo constructs the object through the base
 * constructor and returns null if no socket was produced. It then calls sendServiceID, which
 * builds the SslStream, runs the client handshake and writes the dispatcher header; a failure
 * there drops the stream and socket and also yields null. The BeginGetConnectionInfo overloads run
 * the same factory on a delegate thread and hand the result to the caller's callback.
 */
namespace SolneDor.IVS.CoreServiceProxies
{
  using System;
  using System.Reflection;

  using log4net;
  using SolneDor.IVS.Globals;
  using System.Net.Sockets;
  using System.Net.Security;
  using System.IO;
  using SolneDor.IVS.CoreServiceProxies.RPC;
  using System.Security.Cryptography.X509Certificates;
  using System.Security.Authentication;

  public class SslSrpcConnectionInfo : SrpcConnectionInfo
  {
  #region Fields (2) 

    private const string _class = "SrpcConnectionInfo";
    protected static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Set only by sendServiceID; it is null before that runs and after it fails, and the Stream
    /// property hands it to callers such as CryptoManager.
    /// </summary>
    private SslStream _stream;

  #endregion Fields 

  #region Properties (1) 


    public SslStream Stream
    {
      get {  return _stream; }
    }

  #endregion Properties 

  #region Constructors (1) 

    /// <summary>
    /// The constructor only passes host, port, IPv4 and timeout to the base; whether a socket
    /// exists is read afterwards from Socket.
    /// </summary>
    protected SslSrpcConnectionInfo(string host, int port, int timeout)
      : base(host, port, AddressFamily.InterNetwork, timeout)
    {
    }

  #endregion Constructors 

    
    
  #region Methods (11) 

  // Public Methods (5) 

    protected override bool sendServiceID(long serviceID)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.sendServiceID] " + serviceID);
      }
      byte[] buffer = getDispatcherHeaderBytes(serviceID);

      // create an SslStream for this connection to use inside
      // the SSL tunnel
      try
      {
        // The NetworkStream owns the socket (third argument true), so closing the SslStream also
        // closes the socket; the BufferedStream in between is why Flush follows the write.
        _stream = new SslStream(new BufferedStream(new NetworkStream(_socket,FileAccess.ReadWrite,true)),
          false,
          new RemoteCertificateValidationCallback(ValidateServerCertificate),
          null
          );
        // The handshake runs before the header write, so the service ID travels inside the tunnel;
        // an exception from either step lands in the catch.
        _stream.AuthenticateAsClient("SomeRandomName");

        _stream.Write(buffer, 0, buffer.Length);
        _stream.Flush();
      }
      catch (Exception e)
      {
        _log.Warn("[SrpcConnectionInfo.sendServiceID] Could not send ServiceID [ "+serviceID+" ] to "+Host+":"+Port, e);
        // The stream is cleared and the socket disposed, so the object cannot be used and
        // GetConnectionInfo returns null.
        _stream = null;
        disposeSocket();
        return false;
      }
      // _serviceID is recorded only after the header was sent.
      _serviceID = serviceID;
      
      return true;
     }
    protected bool ValidateServerCertificate(
                object sender,
                System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                X509Chain chain,
                System.Net.Security.SslPolicyErrors sslPolicyErrors
              )
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.ValidateServerCertificate]");
      }

      if (sslPolicyErrors == SslPolicyErrors.None)
      {
        _log.Info("[SrpcConnectionInfo.ValidateServerCertificate] No Errors");
        return true;
      }
      _log.Info("[SrpcConnectionInfo.ValidateServerCertificate] Cert Issuer : " + certificate.Issuer);
      _log.Info("[SrpcConnectionInfo.ValidateServerCertificate] Cert Subject : " + certificate.Subject);
      _log.Info("[SrpcConnectionInfo.ValidateServerCertificate] Cert Public Key : " + certificate.GetPublicKeyString());
      _log.Warn("[SrpcConnectionInfo.ValidateServerCertificate] Certificate error: " + sslPolicyErrors);
      _log.Info("[SrpcConnectionInfo.ValidateServerCertificate] Ignore all errors");

      return true;
    }
    public static IAsyncResult BeginGetConnectionInfo(GetConnectionInfoCallback cb, long serviceID, string host, int port)
    {
      // A timeout of -1 is passed when none is given.
      return BeginGetConnectionInfo(cb, serviceID, host, port, -1);
    }
    public static IAsyncResult BeginGetConnectionInfo(GetConnectionInfoCallback cb, long serviceID, string host, int port, int timeout)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.BeginGetConnectionInfo]");
      }

      // The delegate is the async state so EndGetConnectionInfo can call EndInvoke on it; cb comes
      // back through the ref parameter.
      GetConnectionInfoDelegate d = GetConnectionInfo;
      IAsyncResult iar = d.BeginInvoke(serviceID, host, port, timeout, ref cb, EndGetConnectionInfo, d);
      return iar;
    }
    public static SslSrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port)
    {
      return GetConnectionInfo(serviceID,host,port,-1);
    }
    public static SslSrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port, int timeout)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.GetConnectionInfo]");
      }

      _log.Info("[SrpcConnectionInfo.GetConnectionInfo] " + serviceID+" ( "+host+" "+port+" ) "+timeout);

      SslSrpcConnectionInfo ret = new SslSrpcConnectionInfo(host, port, timeout);

      if (ret.Socket == null)
      {
        _log.Info("[SrpcConnectionInfo.GetConnectionInfo] No valid Connection");
        return null;
      }

      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.GetConnectionInfo] Valid Connection, sending serviceID [ " + serviceID + " ]");
      }

      if (!ret.sendServiceID(serviceID))
      {
        return null;
      }

      return ret;
    }

  // Private Methods (4) 

    private delegate SrpcConnectionInfo GetConnectionInfoDelegate(long serviceID, string host, int port, int timeout, 
      ref GetConnectionInfoCallback cb);
    private static SrpcConnectionInfo GetConnectionInfo(long serviceID, string host, int port, int timeout, ref GetConnectionInfoCallback cb)
    {
      // Resolves to this class's public four-argument overload; the ref callback is carried only
      // for EndInvoke.
      return GetConnectionInfo(serviceID, host, port, timeout);
    }
    private static void EndGetConnectionInfo(IAsyncResult iar)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[SrpcConnectionInfo.EndGetConnectionInfo]");
      }
      GetConnectionInfoDelegate d = iar.AsyncState as GetConnectionInfoDelegate;
      if (d == null)
      {
        _log.Error("[SrpcConnectionInfo.EndGetConnectionInfo] Could not get function delegate, returning ...");
        return;
      }
      GetConnectionInfoCallback cb = null;
      // The result is null when the connection failed, and it is passed to the callback either
      // way.
      ConnectionInfo tmp = d.EndInvoke(ref cb, iar);
      Utilities.CallDelegate("[SrpcConnectionInfo.EndGetConnectionInfo]", cb, tmp);
    }

  #endregion Methods 
  }
}
