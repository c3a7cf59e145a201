/*
 * Fetches a Triple-DES key and IV from a remote service over an SSL stream and stores them, with
 * the crypto method, in the configuration settings of one installation. Each static entry point
 * creates a short-lived instance in a using block and opens the connection: Init for the
 * user-credential path, InitServer for the certificate path. It then sets the installation ID and
 * runs the request/response exchange, retrying while the server answers AutUserMustBeSpecified.
 * The exchange writes a NetworkLayer header plus a serialized GObject list, reads a 64-byte
 * response header, then reads a body of the length that header gives. BeginGetEncryptionKey runs
 * the credential path on a delegate thread and reports the Error through the caller's callback.
 */
namespace SolneDor.IVS.CoreServiceProxies
{
  using System;
  using System.Reflection;
  using log4net;
  using System.Net.Sockets;
  using SolneDor.IVS.CoreServiceProxies.RPC;
  using SolneDor.IVS.Globals;
  using static SolneDor.IVS.Globals.Configuration;
  using System.IO;
  using System.Net.Security;

  /// <summary>
  /// Instances are created only inside this class through the private constructor, and each one
  /// owns one SslStream, which Dispose releases.
  /// </summary>
  public class CryptoManager : IDisposable
  {
  #region Fields (4) 

    private const string _class = "CryptoManager";
    private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Selects which installation's settings receive the key; the static methods set it after the
    /// connection opens and before the request runs.
    /// </summary>
    private Guid _installationID;
    /// <summary>
    /// Taken from the connection info in Init or InitServer; every read and write of the exchange
    /// goes through it, so it must be set before the instance GetEncryptionKey runs.
    /// </summary>
    private SslStream _stream;

  #endregion Fields 

  #region Properties (0) 

  #endregion Properties 

  #region Constructors (1) 

    private CryptoManager()
    {
    }

  #endregion Constructors 

  #region Methods (12)

  // Public Methods (4) 

    public static IAsyncResult BeginGetEncryptionKey(Action<Error> cb, Guid installationID, string host, int port, string user, string pass, string pass2)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[CryptoManager.BeginGetEncryptionKey]");
      }

      // The delegate itself is passed as the async state so EndGetEncryptionKey can recover it and
      // call EndInvoke; cb travels as a ref argument and comes back out of EndInvoke.
      GetEncryptionKeyDelegate d = GetEncryptionKey;
      IAsyncResult iar = d.BeginInvoke(installationID, host, port, user, pass, pass2, ref cb, EndGetEncryptionKey, d);
      return iar;
    }
    
    public static Error GetEncryptionKey(Guid installationID, string host, int port, string user, string pass, string pass2)
    {
      Error ret = Error.OK;

      // The using block makes Dispose close the stream on every return path, including the early
      // return after a failed Init.
      using (CryptoManager cm = new CryptoManager())
      {
        ret = cm.Init(host, port);
        if (ret != Error.OK)
        {
          return ret;
        }

        cm._installationID = installationID;

        ret = cm.GetEncryptionKey(user, pass, pass2);
        // The first request is followed by up to three retries, each after a 20-second wait, and
        // only while the result is AutUserMustBeSpecified; any other result stops further
        // requests. If all four answers carry that code, 60 seconds pass and that code is
        // returned.
        for (int i = 0; i < 3; i++)
        {
          if (ret.Code == ErrorCode.AutUserMustBeSpecified)
          {
            System.Threading.Thread.Sleep(20 * 1000);
            ret = cm.GetEncryptionKey(user, pass, pass2);
          }
        }
      }
      return ret;
    }
    public static Error GetServerEncryptionKey(Guid installationID, string host, int port,string certificateFile)
    {
      Error ret = Error.OK;

      using (CryptoManager cm = new CryptoManager())
      {
        ret = cm.InitServer(host, port, certificateFile);
        if (ret != Error.OK)
        {
          return ret;
        }

        cm._installationID = installationID;

        // The parameterless overload sends a request without credentials; the connection opened by
        // InitServer with the certificate file is used instead.
        ret = cm.GetEncryptionKey();
        for (int i = 0; i < 3; i++)
        {
          if (ret.Code == ErrorCode.AutUserMustBeSpecified)
          {
            System.Threading.Thread.Sleep(20 * 1000);
            ret = cm.GetEncryptionKey();
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Close errors are swallowed and the field is cleared, so a second Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
      if (_stream != null)
      {
        try
        {
          _stream.Close();
        }
        catch (Exception)
        {
        }
        _stream = null;
      }

    }

    protected virtual string getName()
    {
      return _class;
    }


  // Private Methods (8) 

    private static Error GetEncryptionKey(Guid installationID, string host, int port, string user, string pass, string pass2, ref Action<Error> cb)
    {
      // Matches GetEncryptionKeyDelegate so it can run through BeginInvoke; cb is only carried for
      // EndInvoke, and the work is done by the public overload.
      return GetEncryptionKey(installationID,host,port,user,pass, pass2);
    }
    private static void EndGetEncryptionKey(IAsyncResult iar)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[CryptoManager.EndGetEncryptionKey]");
      }
      // AsyncState is the delegate stored by BeginGetEncryptionKey; if it is anything else, the
      // call cannot be completed and the callback is not run.
      GetEncryptionKeyDelegate d = iar.AsyncState as GetEncryptionKeyDelegate;
      if (d == null)
      {
        _log.Error("[CryptoManager.EndGetEncryptionKey] Could not get function delegate, returning ...");
        return;
      }
      Action<Error> cb = null;
      // EndInvoke returns the Error and writes back the callback given to BeginInvoke;
      // Utilities.CallDelegate then invokes that callback with the Error.
      Error err = d.EndInvoke(ref cb, iar);
      Utilities.CallDelegate("[CryptoManager.EndGetEncryptionKey]", cb, err);
    }
    /// <summary>
    /// The ref callback parameter lets the callback ride along with the async call and be read back
    /// in EndInvoke.
    /// </summary>
    private delegate Error GetEncryptionKeyDelegate(Guid installationID, string host, int port, string user, string pass, string pass2, ref Action<Error> cb);


    private Error Init(string host, int port)
    {
      // A null result means either no socket was connected or the SSL handshake and service ID
      // send failed; both cases map to SslCreatingSrpcConnection.
      SslSrpcConnectionInfo ci = SslSrpcConnectionInfo.GetConnectionInfo(2, host, port);
      if (ci == null)
      {
        return new Error(ErrorCode.SslCreatingSrpcConnection);
      }

      _stream = ci.Stream;

      return Error.OK;
    }
    private Error InitServer(string host, int port, string certificateFile)
    {
      // Timeout -1 is the same value the shorter SslSrpcConnectionInfo overloads pass when no
      // timeout is given.
      SslSrpcConnectionInfo2 ci = SslSrpcConnectionInfo2.GetConnectionInfo(2, host, port,-1,certificateFile);
      if (ci == null)
      {
        return new Error(ErrorCode.SslCreatingSrpcConnection);
      }

      _stream = ci.Stream;

      return Error.OK;
    }
    private Error GetEncryptionKey(string user, string pass, string pass2)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[CryptoManager.GetEncryptionKey] " + user);
      }
      // create GetEncryptionKey request
      GObject tOut = new GObject(GObject.TYPE.LIST, "GetEncryptionKey", false);
      tOut.AddChild(new GObject(user));
      // The password is sent as its MD5 value from Utilities.CreateMD5, not as plain text.
      tOut.AddChild(new GObject(Utilities.CreateMD5(pass)));
      // A null or empty second password becomes an empty byte-array child, so the list has three
      // children on both branches.
      if (pass2 == null || pass2 == "")
      {
        tOut.AddChild(new GObject(GObject.TYPE.BYTEARRAY, "pass", true));
      }
      else
      {
        tOut.AddChild(new GObject(Utilities.CreateMD5(pass2)));
      }

      Error ret;
      byte[] data;
      byte[] tmp = tOut.Serialize();
      // The header is built from the body length; a failure here returns before anything is
      // written.
      ret = NetworkLayer.CreateHeaderStatic(tmp.Length, 0, Error.OK, 0, 0, out data);
      if (ret != Error.OK)
      {
        return ret;
      }

      try
      {
        // The header goes first, then the body, then Flush, so that buffered bytes reach the
        // socket before the read below blocks.
        _stream.Write(data);
        _stream.Write(tmp);
        _stream.Flush();
      }
      catch (Exception e)
      {
        _log.Error("[CryptoManager.GetEncryptionKey] Could not write request", e);
        return new Error(ErrorCode.SRPCConnectionClosed);
      }
      data = null;

      _log.Debug("[CryptoManager.GetEncryptionKey] Read Response Header");

      // The response header has a fixed size of 64 bytes; readBytes loops until all of them
      // arrive.
      ret = readBytes(64, _stream, out data);
      _log.Debug("[CryptoManager.GetEncryptionKey] readBytes : " + ret); 
      if (ret != Error.OK)
      {
        return ret;
      }
      // The int at offset 12 of the header carries the server's error code. A non-OK code is
      // returned unchanged, which is how AutUserMustBeSpecified reaches the retry loop in the
      // static method.
      ret = new Error(Utilities.GetInt4(data, 12));
      if (ret != Error.OK)
      {
        _log.Debug("[CryptoManager.GetEncryptionKey] Response : " + ret);
        return ret;
      }
      byte serviceID = data[11];
      Int16 status = Utilities.GetInt2(data, 22);
      byte compressFlag = data[24];
      // Offset 4 holds the body length used for the second read.
      int bufferLength = Utilities.GetInt4(data, 4);

      _log.Debug("[CryptoManager.GetEncryptionKey] Response : "+serviceID+", "+status+", "+compressFlag+", "+tmp); 

      // Only uncompressed bodies are handled; any non-zero flag yields SslNotImplemented.
      if (compressFlag != 0)
      {
        _log.Error("[CryptoManager.GetEncryptionKey] we do not support compression");
        return new Error(ErrorCode.SslNotImplemented);
      }

      tmp = null;

      _log.Debug("[CryptoManager.GetEncryptionKey] Read Response Data");

      ret = readBytes(bufferLength, _stream, out tmp);
      if (ret != Error.OK)
      {
        return ret;
      }

      GObject tIn = GObject.Deserialize(tmp);
      // The response must be a GetEncryptionKey list with exactly two children: the method string
      // and the key material.
      if (tIn.Name != "GetEncryptionKey")
      {
        _log.Error("[CryptoManager.GetEncryptionKey] Bad Rsp Name : " + tIn.Name); 
        return new Error(ErrorCode.SRPCProtocolFailure);
      }
      if (tIn.ChildCount != 2)
      {
        _log.Error("[CryptoManager.GetEncryptionKey] Bad Rsp child count : " + tIn.ChildCount); 
        return new Error(ErrorCode.SRPCProtocolFailure);
      }

      _log.Info("[CryptoManager.GetEncryptionKey] Encryption Method : " + tIn.GetChildAt(0).AsString); 

      string encryptionMethod = tIn.GetChildAt(0).AsString;

      // The first 8 bytes are the IV and the rest are the key; for example, 32 bytes give an
      // 8-byte IV and a 24-byte key. Fewer than 8 bytes make Array.Copy throw.
      byte[] info = tIn.GetChildAt(1).AsByteArray;
      byte[] iv = new byte[8];
      Array.Copy(info, iv, 8);
      byte[] key = new byte[info.Length - 8];
      Array.Copy(info, 8, key, 0, key.Length);
      TripleDesInfo key2Use = new TripleDesInfo();
      key2Use.Key = key;
      key2Use.IV = iv;

      // The key is delivered only through the installation settings; the returned Error tells just
      // whether that happened.
      Conf.GetInstallationSettings(_installationID).CryptoInfo = key2Use;
      Conf.GetInstallationSettings(_installationID).CryptoMethod = CryptoMethod.TripleDES;

      return Error.OK;
    }
    private Error GetEncryptionKey()
    {
     
      // create GetEncryptionKey request
      GObject tOut = new GObject(GObject.TYPE.LIST, "GetEncryptionKey", false);
      // Three empty byte-array children keep the same three-field shape as the credential request.
      tOut.AddChild(new GObject(GObject.TYPE.BYTEARRAY, "", true));   
      tOut.AddChild(new GObject(GObject.TYPE.BYTEARRAY, "", true));
      tOut.AddChild(new GObject(GObject.TYPE.BYTEARRAY, "", true));

      Error ret;
      byte[] data;
      byte[] tmp = tOut.Serialize();
      ret = NetworkLayer.CreateHeaderStatic(tmp.Length, 0, Error.OK, 0, 0, out data);
      if (ret != Error.OK)
      {
        return ret;
      }

      try
      {
        _stream.Write(data);
        _stream.Write(tmp);
        _stream.Flush();
      }
      catch (Exception)
      {
        return new Error(ErrorCode.SRPCConnectionClosed);
      }
      data = null;


      ret = readBytes(64, _stream, out data);
      if (ret != Error.OK)
      {
        return ret;
      }
      ret = new Error(Utilities.GetInt4(data, 12));
      if (ret != Error.OK)
      {
        return ret;
      }
      byte serviceID = data[11];
      Int16 status = Utilities.GetInt2(data, 22);
      byte compressFlag = data[24];
      int bufferLength = Utilities.GetInt4(data, 4);

      if (compressFlag != 0)
      {
        return new Error(ErrorCode.SslNotImplemented);
      }

      tmp = null;

      ret =readBytes(bufferLength, _stream, out tmp);
      if (ret != Error.OK)
      {
        return ret;
      }

      GObject tIn = GObject.Deserialize(tmp);
      if (tIn.Name != "GetEncryptionKey")
      {
        return new Error(ErrorCode.SRPCProtocolFailure);
      }
      if (tIn.ChildCount != 2)
      {
        return new Error(ErrorCode.SRPCProtocolFailure);
      }

      string encryptionMethod = tIn.GetChildAt(0).AsString;

      byte[] info = tIn.GetChildAt(1).AsByteArray;
      byte[] iv = new byte[8];
      Array.Copy(info, iv, 8);
      byte[] key = new byte[info.Length - 8];
      Array.Copy(info, 8, key, 0, key.Length);
      TripleDesInfo key2Use = new TripleDesInfo();
      key2Use.Key = key;
      key2Use.IV = iv;

      Conf.GetInstallationSettings(_installationID).CryptoInfo = key2Use;
      Conf.GetInstallationSettings(_installationID).CryptoMethod = CryptoMethod.TripleDES;

      return Error.OK;
    } 
    /// <summary>
    /// Stream.Read may return fewer bytes than asked, so reading continues from the offset reached
    /// until count bytes are in data. A return of 0 means the peer closed the stream and, like an
    /// exception, yields SRPCConnectionClosed. A count of 0 returns an empty array without reading.
    /// </summary>
    private static Error readBytes(int count, Stream inStream, out byte[] data)
    {
      if (_log.IsDebugEnabled)
      {
        _log.Debug("[CryptoManager.readBytes] " + count);
      }

      int read = 0;
      int newRead = 0;
      data = new byte[count];

      while (read < count)
      {
        try
        {
          newRead = inStream.Read(data, read, count - read);           
        }
        catch (Exception e) 
        {
          _log.Error("[CryptoManager.readBytes] Could not read response", e);
          return new Error(ErrorCode.SRPCConnectionClosed);
        } 
        if (newRead <= 0)
        {
          _log.Error("[CryptoManager.readBytes] Connection closed while reading response");
          return new Error(ErrorCode.SRPCConnectionClosed);
        }
        read += newRead;
      }

      return Error.OK;
    } 

  #endregion Methods 
  }
}
