/*
 * Wraps a connected socket for the SRPC protocol. Outgoing messages are a 64-byte header built by
 * CreateHeader plus a body produced by Serialize, written together under a lock by Send. A
 * background thread running Listen reads headers and bodies from the same socket and passes each
 * decoded GObject to the OnReceiveReq or OnReceiveRsp delegate, or an Error to OnReceiveErr.
 * Header integers are big-endian, written by putInt4/putIntX and read by getInt4/getIntX. When
 * encryption is on for the installation, bodies are TripleDES-encrypted on the way out and
 * decrypted before decompression and deserialization on the way in. Instances come from
 * GetInstance, which starts the listener; Dispose sets a flag the listener checks and closes the
 * socket on a separate thread.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using log4net;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    public class NetworkLayer : IDisposable
    {
        #region Konstruktor
        public virtual void Dispose()
        {
            string tmp = "[" + getName() + ".Dispose]";
            if (_log.IsInfoEnabled)
                _log.Info(tmp);

            // The flag is set before anything is released, so the listener's catch blocks return
            // without raising onError when the socket is closed under a pending read, and onError
            // stays silent from now on.
            _disposed = true;

            if (_sendTransformation != null)
            {
                _sendTransformation.Dispose();
                _sendTransformation = null;
            }
            if (_receiveTransformation != null)
            {
                _receiveTransformation.Dispose();
                _receiveTransformation = null;
            }

            // Socket shutdown and the listener join, which can take up to 10 seconds, run off the
            // caller's thread so Dispose returns at once. A background thread does not keep the
            // process alive.
            Thread thread = new Thread(DisposeSocket);
            thread.IsBackground = true;
            thread.Start();
            if (_log.IsInfoEnabled)
                _log.Info(tmp + " Returning");
        }

        private string getName()
        {
            return "NetworkLayer<" + _dbgID + ">";
        }
        /// <summary>
        /// CreateHeaderStatic uses this to reach CreateHeader. It opens no socket and starts no
        /// listener, and its _dbgID stays -1.
        /// </summary>
        internal NetworkLayer()
        {
            //NOOP
        }
        
        private void DisposeSocket()
        {
            // Closing the socket makes a read blocked in Listen fail, which lets the listener
            // leave its loop. The method then waits up to 10 seconds for that thread and aborts it
            // if it is still alive.
            string tmp = "[" + getName() + ".DisposeSocket]";

            if( _log.IsInfoEnabled )
                _log.Info( tmp );

            if (_socket != null)
            {
                try
                {
                    _socket.Shutdown(SocketShutdown.Both);
                    _socket.Close();
                }
                catch (ObjectDisposedException exc)
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug(tmp + " Exception _socket.Close( )", exc);
                }
                catch (Exception exc)
                {
                    _log.Warn(tmp + " Exception _socket.Close( )", exc);
                }
                // The field is cleared whether or not closing threw, so Connected reports false
                // afterwards.
                _socket = null;
            }
            
            if (_listenerThread != null && _listenerThread.IsAlive)
            {
                _listenerThread.Join(10000);
                if( _listenerThread.IsAlive )
                {
                   _log.WarnFormat("{0} Listener Thread still running, calling Thread.Abort", tmp);
                   try
                   {
                      _listenerThread.Abort();
                   }
                   catch( Exception ex )
                   {
                      _log.WarnFormat("{0} Thread.Abort threw an excpetion: {1}, {2}", 
                         tmp, ex.GetType(), ex.Message);
                   }
                }
            }


            
        }

        private NetworkLayer(Socket socket, Guid installationID, bool watchServer)
        {
            // Interlocked.Increment on the static counter gives each instance a distinct debug id
            // for log prefixes, even when several are created at once. The first instance gets 1.
            _dbgID = Interlocked.Increment(ref _uid);
            string tmp = "[" + getName() + ".ctor]";
            if( _log.IsInfoEnabled )
                _log.Info( tmp + " " + watchServer );

            _logExt.Info(tmp + " High Debug Output. May be slow.");

            // GetInstance turns this exception into a null result.
            if (!socket.Connected)
                throw new Exception( "Socket is not Connected.");

            // installationID must be stored before encryptTraffic is set, because the setter reads
            // that installation's crypto settings. An empty Guid skips the lookup and leaves
            // encryption off.
            this.installationID = installationID;
            if (installationID != Guid.Empty)
            {
                InstallationSettings sc = Configuration.Conf.GetInstallationSettings( installationID );
                this.encryptTraffic = sc.EncryptTraffic;
            }

            _socket = socket;

            // The write stream owns the socket (third argument true), so closing it closes the
            // socket; the read stream does not. Both streams are buffered, which is why Send must
            // Flush.
            _outStream = new BufferedStream(new NetworkStream(_socket, System.IO.FileAccess.Write, true));
            _inStream = new BufferedStream(new NetworkStream(_socket, System.IO.FileAccess.Read, false));

            if (_listenerThread != null)
            {
                try
                {
                    _listenerThread.Abort();
                }
                catch (Exception e)
                {
                    _log.Error(e.Message + e.StackTrace);
                }
            }

            // The listener starts only after both streams exist, because Listen begins reading
            // _inStream right away.
            _listenerThread = new Thread(Listen);
            _listenerThread.IsBackground = true;
            _listenerThread.Start();
            this.watchServer = watchServer;

            _logExt.Info(tmp + " No Error, just extended output : started Listen Thread");

            // _id is the header counter that CreateHeader writes into bytes 22–23 and increments
            // for each header.
            _id = 0;
            _log.Info("Leave NetworkLayer Constructor");

        }

        private NetworkLayer(Socket socket)
            : this(socket, Guid.Empty, false)
        {
        }

        #endregion
        #region Member
        protected Socket _socket;

        private BufferedStream _inStream;
        protected BufferedStream _outStream;
        /// <summary>
        /// Serialize and Listen check this flag. It is set through the encryptTraffic property,
        /// which also builds the transforms.
        /// </summary>
        private bool _encryptTraffic = false;
        /// <summary>
        /// Encryptor for outgoing bodies and decryptor for incoming ones. Both stay null until
        /// encryption with a supported method is switched on, and Dispose nulls them again.
        /// </summary>
        private ICryptoTransform _sendTransformation = null;
        private ICryptoTransform _receiveTransformation = null;

        // log constants
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog _logExt = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "_extended");


        // log constants
        private const string _class = "NetworkLayer";

        /// <summary>
        /// Stays -1 for instances built with the parameterless constructor.
        /// </summary>
        private long _dbgID = -1;

        private static int _uid = 0;

        /// <summary>
        /// Selects the installation whose settings drive encryption and whose watchdog Send and
        /// Listen stop and restart. Guid.Empty means no settings were read.
        /// </summary>
        internal Guid installationID = Guid.Empty;

        // countervariable
        private int _id;

        /// <summary>
        /// The only thread that reads _inStream. Every receive callback runs on it, so while a
        /// handler runs, no further data is read.
        /// </summary>
        private Thread _listenerThread;

        private bool _disposed;
        private Action<GObject> _receiveReq = null;
        private Action<GObject> _receiveRsp = null;
        private Action<Error> _receiveErr = null;
        /// <summary>
        /// When true, Send pauses this installation's watchdog while it writes, and Listen restarts
        /// it after each header read.
        /// </summary>
        internal bool watchServer;

        // testbit to stop reading
        private bool _stopReading = false;
        #endregion

        #region static methods

        /// <summary>
        /// Any exception from the constructor, such as the not-connected check, yields null instead
        /// of propagating, so callers must check the result.
        /// </summary>
        public static NetworkLayer GetInstance(Socket socket, Guid installationID, bool watchServer)
        {
            NetworkLayer res = null;
            try
            {
                res = new NetworkLayer(socket, installationID, watchServer);
            }
            catch (Exception)
            {//Connection could not be established! 
            }
            return res;
        }

        public static NetworkLayer GetInstance(Socket socket)
        {
            return NetworkLayer.GetInstance(socket, Guid.Empty, false);
        }
        /// <summary>
        ///  Deprecated method, use NetworkLayer.CreateHeaderStatic( int length, byte type, Error err, byte compress, byte encrypt, out byte[] header )
        /// </summary>
        /// <param name="length"></param>
        /// <param name="type"></param>
        /// <param name="err"></param>
        /// <param name="header"></param>
        /// <returns></returns>
        public static Error CreateHeaderStatic(int length, byte type, Error err, out byte[] header)
        {
            // A throwaway instance writes the header. Its counter and encryption flag start at
            // their defaults, so the id field is always 0 and the encrypt byte always 0 on this
            // path.
            NetworkLayer nw = new NetworkLayer();
            return nw.CreateHeader(length, type, err, out header);
        }

        /// <summary>
        /// Creates a srpc header
        /// </summary>
        /// <param name="length">the length of payload data</param>
        /// <param name="type">0 for request, 1 for response</param>
        /// <param name="err">the error of the request</param>
        /// <param name="compress">1 for compressed data, else 0</param>
        /// <param name="encrypt">1 for encryted data, else 0</param>
        /// <param name="header"></param>
        /// <returns></returns>
        public static Error CreateHeaderStatic(int length, byte type, Error err, byte compress, byte encrypt, out byte[] header )
        {
            // Builds the base header. Only on success does it overwrite the compress byte (24) and
            // the encrypt byte (25); on failure header stays null.
            Error error = NetworkLayer.CreateHeaderStatic( length, type, err, out header );

            if( error == Error.OK )
            {
                header[ 24 ] = compress;
                header[ 25 ] = encrypt;
            }
            return error;
        }
        #endregion

        private byte[] encryptBytes(byte[] data)
        {
            // Initial capacity data.Length + 8 leaves room for PKCS7 padding of one 8-byte
            // TripleDES block. For example, 20 bytes in become 24 out, and 16 become 24.
            MemoryStream enc = new MemoryStream(data.Length + 8);
            CryptoStream cs = new CryptoStream(enc, _sendTransformation, CryptoStreamMode.Write);
            try
            {
                cs.Write(data, 0, data.Length);
                // FlushFinalBlock emits the last padded block; without it, the tail of the
                // ciphertext would be missing.
                cs.FlushFinalBlock();
                enc.Flush();
                data = enc.ToArray();
            }
            finally
            {
                cs.Close();
                enc.Close();
            }

            return data;
        }

        private byte[] decyptBytes(byte[] data)
        {
            MemoryStream dec = new MemoryStream(data.Length);
            CryptoStream cs = new CryptoStream(dec, _receiveTransformation, CryptoStreamMode.Write);
            try
            {
                cs.Write(data, 0, data.Length);
                // FlushFinalBlock removes the padding and throws if the input is not validly
                // padded ciphertext. Listen catches that and reports a protocol failure.
                cs.FlushFinalBlock();
                dec.Flush();
                data = dec.ToArray();
            }
            finally
            {
                cs.Close();
                dec.Close();
            }
            return data;
        }

        internal bool encryptTraffic
        {
            get { return _encryptTraffic; }
            set
            {
                string tmp = "[" + getName() + ".EncryptTraffic.set]";
                _encryptTraffic = value;
                // Setting true builds a fresh encryptor and decryptor. A crypto method other than
                // TripleDES is only logged, and no transforms are created.
                if (_encryptTraffic)
                {
                    // Reads the settings of this.installationID, so that field must be assigned
                    // before the setter runs, as the constructor does.
                    InstallationSettings sc = Configuration.Conf.GetInstallationSettingsCopy( this.installationID );

                    if (sc.CryptoMethod == CryptoMethod.TripleDES)
                    {
                        if( _log.IsInfoEnabled )
                            _log.Info(tmp + " Using TripleDES encryption");

                        TripleDesInfo tdi = (TripleDesInfo)sc.CryptoInfo;
                        byte[] key = tdi.Key;
                        byte[] iv = tdi.IV;

                        // Each direction gets its own CBC/PKCS7 provider with the same key and IV,
                        // so both ends of the connection must hold that key and IV.
                        TripleDESCryptoServiceProvider sendCryptoProvider = new TripleDESCryptoServiceProvider();
                        sendCryptoProvider.Mode = CipherMode.CBC;
                        sendCryptoProvider.Padding = PaddingMode.PKCS7;
                        _sendTransformation = sendCryptoProvider.CreateEncryptor(key, iv);

                        TripleDESCryptoServiceProvider receiveCryptoProvider = new TripleDESCryptoServiceProvider();
                        receiveCryptoProvider.Mode = CipherMode.CBC;
                        receiveCryptoProvider.Padding = PaddingMode.PKCS7;
                        _receiveTransformation = receiveCryptoProvider.CreateDecryptor(key, iv);
                        _log.Info(tmp + " TripleDES data structures initialized");
                    }
                    else
                        _log.Error(tmp + " Unknown encryption method : " + sc.CryptoMethod);
                }
            }
        }

        public bool Connected
        {
            get
            {
                // Null-safe: it reports false after DisposeSocket has cleared _socket.
                return _socket != null && _socket.Connected;
            }

        }


        /*
         * Sending STUFF
         */
        public Error Send( byte[] header, byte[] data )
        {
           string tmp = "[" + getName() + ".Send]";

           if (_log.IsDebugEnabled)
               _log.Debug(tmp);

            // Locks on the instance so the header and body of concurrent sends go out
            // contiguously, without interleaving. Returns SRPCNotConnected when the socket is down
            // or the write raises IOException, SRPCUnknown for any other exception, and OK
            // otherwise. The debug dump reads header bytes 0–25, so the header must be at least 26
            // bytes long.
            lock (this)
            {
                if (!Connected)
                {
                    _log.Warn(tmp + " " + new Error(ErrorCode.SRPCNotConnected));
                    return new Error(ErrorCode.SRPCNotConnected);
                }
                if (_log.IsDebugEnabled)
                {
                    string dbg = "header [";
                    for (int i = 0; i < 26; i++)
                    {
                        dbg += string.Format("{0:X2} ", header[i]);
                    }
                    dbg += " + " + 38 + " bytes ]";
                    if (_log.IsDebugEnabled)
                        _log.Debug(tmp + " " + dbg);

                    if (data != null)
                    {
                        dbg = "data [";
                        int c = 64;
                        for (int i = 0; i < Math.Min(c, data.Length); i++)
                        {
                            dbg += string.Format("{0:X2} ", data[i]);
                        }
                        if (data.Length > c)
                            dbg += " + " + (data.Length - c) + " bytes ]";
                        else
                            dbg += " ]";
                    }
                    else
                        dbg = "No data";
                    _log.Debug(tmp + " " + dbg);
                }

                if( watchServer )
                {
                   _logExt.Info(tmp + " stop Watchdog timer");
                   // The watchdog is stopped before writing and restarted in the finally block, so
                   // it runs again whatever the write's outcome, including the early returns from
                   // the catch blocks.
                   SrpcConnection.StopWatchdog( installationID );
                }

                try
                {
                    _outStream.Write(header, 0, header.Length);
                    if (data != null)
                    {
                        _outStream.Write(data, 0, data.Length);
                    }
                    _outStream.Flush();
                }
                catch( IOException ex )
                {
                    _log.Error( tmp, ex );
                    return new Error(ErrorCode.SRPCNotConnected);
                }
                catch (Exception ex)
                {
                    _log.Error(tmp, ex);
                    return new Error(ErrorCode.SRPCUnknown);
                }
                finally
                {
                   if( watchServer )
                   {
                      _logExt.Info(tmp + " start Watchdog timer");

                      SrpcConnection.StartWatchdog( installationID );
                   }
                }
                if( _log.IsDebugEnabled )
                    _log.Debug( tmp + " Send complete, return Error.OK" );
            }

            return Error.OK;
        }

        // This function creates an SRPC header from the given parameters
        public Error CreateHeader(int length, byte type, Error err, out byte[] header)
        {
            string tmp = "[" + getName() + ".CreateHeader]";
            header = null;

            // A negative length returns SRPCArgInvalid and leaves header null.
            if (length < 0)
            {
                _log.Error(tmp + " length is negativ [ " + length + " ]");
                return new Error(ErrorCode.SRPCArgInvalid);
            }

            // Header layout, in 64 bytes: BOH from byte 0, payload length at 4–7, three version
            // bytes at 8–10, type at 11, error number at 12–15, a 6-byte timestamp at 16–21, a
            // 2-byte counter at 22–23, the compress flag at 24, the encrypt flag at 25, and zeros
            // from 26 to 63. Listen compares the first four bytes against BOH.
            header = new byte[64];
            int i;
            for (i=0; i < SrpcConnection.BOH.Length; i++)
                header[i] = SrpcConnection.BOH[i];
            this.putInt4(length, ref header, 4);
            for (i=0; i < 3; i++)
                header[8+i] = SrpcConnection.VERSION[i];
            header[11] = type;
            this.putInt4(err.Number, ref header, 12);
            this.putIntX(6, TimeUtils.DateTimeToLong(System.DateTime.Now), ref header, 16);
            // The 2-byte field keeps only the low 16 bits of the value. For example, 0x12345 would
            // be written as 23 45.
            this.putIntX(2, _id++, ref header, 22);
            if (_id > 0xFFFF)
            {
                if( _log.IsInfoEnabled )
                    _log.Info( tmp + " resetting srpc header id" );

                _id <<= 16;
            }
            header[24] = 0;
            // The encrypt flag follows this instance's traffic setting. Compress stays 0 here;
            // only the CreateHeaderStatic overload with explicit flags sets it.
            header[25] = (_encryptTraffic) ? (byte)1 : (byte)0;
            for (i=26; i < 64; i++)
                header[i] = 0;

            return Error.OK;
        }

        // This function serializes the gObject
        public Error Serialize(GObject gObj, out byte[] data)
        {
            string tmp = "[" + getName() + ".Serialize]";
            data = null;

            if (gObj == null)
            {
                _log.Error(tmp + " gObject is null");
                return new Error(ErrorCode.SRPCArgInvalid);
            }
            if (_logExt.IsDebugEnabled)
                _logExt.Debug(tmp + " " + gObj.ToStringExtended());
            else if (_logExt.IsInfoEnabled)
                _logExt.Info(tmp + " " + gObj.ToString());

            // The body is serialized and then, if encryption is on, encrypted. A failure in either
            // step is logged and yields SRPCUnknown with data null; a null gObj yields
            // SRPCArgInvalid. No compression happens here.
            try
            {
                data = gObj.Serialize();
                if (_encryptTraffic)
                    data = encryptBytes(data);
            }
            catch (Exception exc)
            {
                _log.Error(tmp + " Cannot Serialize GObject", exc);
                data = null;
            }

            if (data == null)
                return new Error(ErrorCode.SRPCUnknown);
            else
                return Error.OK;
        }

        /*
         * Listening Stuff 
         */

        private void onRequest(GObject req)
        {
            string tmp = "[" + getName() + ".onRequest]";
            if (_log.IsDebugEnabled)
                _log.Debug(tmp + " " + req.Name);

            // A request that arrives before a handler is registered waits 50 ms, then polls up to
            // ten times at 250 ms, about 2.55 seconds in all. The listener reads nothing during
            // that time. If no handler appears, a body-less response header (type 1) carrying
            // SRPCUnknown is sent back.
            if (_receiveReq == null)
            {
                Thread.Sleep(50);

                if (_receiveReq == null)
                    _log.WarnFormat("{0} No delegate, this may block reading for several seconds", tmp);

                // wait max 2.5 seconds for someone who's listening to pick this request up
                for (int i = 0; ( _receiveReq == null ) && ( i < 10 ); ++i)
                    Thread.Sleep(250);

            }
            if (_receiveReq != null)
                _receiveReq(req);
            else
            {
                _log.ErrorFormat("{0} no _receiveReq delegate for request {1}", tmp, req.Name);
                byte[] header;
                CreateHeader(0, 1, new Error(ErrorCode.SRPCUnknown), out header);
                Send(header, null);
            }
        }

        public Action<GObject> OnReceiveRsp
        {
            get { return _receiveRsp; }
            set { _receiveRsp = value; }
        }

        public Action<GObject> OnReceiveReq
        {
            get { return _receiveReq; }
            set { _receiveReq = value; }
        }

        private void onResponse(GObject rsp)
        {
            string tmp = "[" + getName() + ".onResponse]";
            if (_log.IsDebugEnabled)
                _log.Debug(tmp + " " + rsp.Name);

            // A response that arrives with no handler set is dropped without any error.
            if (_receiveRsp != null)
                _receiveRsp(rsp);
        }

        public Action<Error> OnReceiveErr
        {
            get { return _receiveErr; }
            set { _receiveErr = value; }
        }

        private void onError(Error err)
        {
            string tmp = "[" + getName() + ".onError]";

            if (_log.IsDebugEnabled)
                _log.Debug(tmp + " " + err);

            // Errors are suppressed after Dispose and whenever no handler is set.
            if (!_disposed && _receiveErr != null)
                _receiveErr(err);
        }

        protected internal void stopReading()
        {
            string tmp = "[" + getName() + ".stopReading]";
            
            _log.Error(" ************************* ");        
            _log.Error(tmp + " Stop Reading from Network!");
            _log.Error(" ************************* ");

            // Only the flag is set. The read loop tests it before each read, so a read that is
            // already blocked completes first.
            _stopReading = true;
        }

        // this produces a string from the header which is suitable to log
        private string convertSRPCHeaderToString(byte[] header)
        {
            // Prints bytes 0–25 in hex. The 38 reserved bytes collapse to a note when all are zero
            // and are printed otherwise. A 64-byte header is expected.
            StringBuilder sb = new StringBuilder();
            sb.Append("SRPC Header [ ");
            for (int i = 0; i < 26; i++)
            {
                sb.AppendFormat("{0:X2} ", header[i]);
            }

            bool reservedAllNull = true;
            for (int i = 26; i < 64; ++i)
            {
                if (header[i] != 0x00)
                {
                    reservedAllNull = false;
                    break;
                }
            }

            if (reservedAllNull)
            {
                sb.AppendFormat(" + {0} reserved bytes, all 0x00 ]", 38);
            }
            else
            {
                sb.AppendFormat(" + {0} reserved bytes: ", 38);
                for (int i = 26; i < 64; ++i)
                    sb.AppendFormat("{0:X2} ", header[i]);

                sb.Append("]");
            }

            return sb.ToString();
        }

        private void onDataReceived()
        {
        }


        // SRPC-Listen-Thread
        private void Listen()
        {
            // Runs until the socket disconnects, stopReading or Dispose is called, or an error
            // breaks the loop. Each pass makes one Read: states 0 and 1 both read into header
            // until 64 bytes have accumulated, and state 2 reads into gObject until
            // expectedGObjectSize bytes have arrived. State 3 is entered in the same pass the body
            // completes; it decodes and dispatches the body, then resets every counter. Reads may
            // return partial data, for example a header arriving as 40 bytes and then 24.
            string tmp = "[" + getName() + ".Listen]";

            _logExt.Info(tmp + " No Error, just extended output : Begin of Listen");

            if( _log.IsInfoEnabled )
                _log.Info( tmp + " Listener thread started" );

            int readStatus = 0;                                       // 0: read new SRPC header // 1: Reading SRPC header // 2: Reading GObj // 3: Read complete
            MemoryStream msGObject = new MemoryStream();               // Buffer for GObject read from stream
            byte[] header = new byte[64];
            byte[] gObject = null;
            int readBytes = 0;
            int readSRPC_HeaderBytes = 0;
            int readGObjectBytes = 0;
            int expectedGObjectSize = 0;
            Error rpc_err = Error.OK;
            byte requestOrResponse = 0xFF;

            // additional srpc header data, such as counter and time
            long srpcTimestamp = 0;
            long srpcCounter = 0;
            byte contentEncoded = 0x00;

            // main loop
            while (_socket != null && _socket.Connected && !_stopReading && !_disposed)
            {
                // reading data
                if (readStatus == 2)
                {
                    try
                    {
                        // Each read asks only for the remaining bytes at offset readGObjectBytes,
                        // so a 1000-byte body arriving as 600 and then 400 bytes is assembled in
                        // place.
                        readBytes = _inStream.Read(gObject, readGObjectBytes, (expectedGObjectSize - readGObjectBytes));
                        readGObjectBytes += readBytes;
                    }
                    catch (System.IO.IOException ioExc)
                    {
                        // When Dispose has closed the socket, the pending read fails here, and
                        // returning without onError keeps shutdown quiet.
                        if (_disposed)
                            return;

                        _log.Warn(tmp + " IOException [ " + ioExc.Message + " ]");
                        if (msGObject != null)
                        {
                            msGObject.Close();
                            msGObject = null;
                        }
                        header = null;
                        gObject = null;
                        onError(new Error(ErrorCode.SRPCNotConnected));
                        break;
                    }
                    catch (Exception exc)
                    {
                        if (_disposed)
                            return;

                        _log.Error(tmp, exc);
                        if (msGObject != null)
                        {
                            msGObject.Close();
                            msGObject = null;
                        }
                        header = null;
                        gObject = null;
                        onError(new Error(ErrorCode.SRPCUnknown));
                        break;
                    }
                    // Zero bytes read while body bytes are still outstanding means end of stream.
                    // For a zero-length body, the read asks for 0 bytes and gets 0, but 0 < 0 is
                    // false, so the check below moves straight to state 3.
                    if (readBytes == 0 && readGObjectBytes < expectedGObjectSize)
                    {
                        // An indication of a close of underlying socket
                        onError(new Error(ErrorCode.SRPCConnectionClosed));
                        break;
                    }
                    if (readGObjectBytes == expectedGObjectSize)
                    {
                        readStatus = 3;
                    }
                }
                else // reading SRPC Header 
                {
                    try
                    {
                        if (_logExt.IsDebugEnabled)
                            _logExt.Debug(tmp + " Before read");

                        readBytes = _inStream.Read(header, readSRPC_HeaderBytes, (64 - readSRPC_HeaderBytes));

                        if (watchServer)
                        {
                           _logExt.Info(tmp + " restart Watchdog timer" );

                           // The watchdog restarts after every header read call that returns
                           // normally, including partial ones.
                           SrpcConnection.StartWatchdog( installationID );
                        }

                        if (_logExt.IsDebugEnabled)
                            _logExt.Debug(tmp + " Read " + readBytes + " bytes");
                    }
                    catch (System.IO.IOException ioExc)
                    {
                        if (_disposed)
                            return;

                        _log.Warn(tmp + " IOException [ " + ioExc.Message + " ]");
                        if (msGObject != null)
                        {
                            msGObject.Close();
                            msGObject = null;
                        }
                        header = null;
                        gObject = null;
                        onError(new Error(ErrorCode.SRPCNotConnected));
                        break;
                    }
                    catch (Exception exc)
                    {
                        if (_disposed)
                            return;

                        _log.Error(tmp, exc);
                        if (msGObject != null)
                        {
                            msGObject.Close();
                            msGObject = null;
                        }
                        header = null;
                        gObject = null;
                        onError(new Error(ErrorCode.SRPCUnknown));
                        break;
                    }
                    // Zero bytes on a header read ends the loop with SRPCConnectionClosed, even
                    // mid-header. The 100 ms sleep delays the thread's exit.
                    if (readBytes == 0)
                    {
                        // An indication of a close of underlying socket 
                        // (lets hope, we dont makes loops here
                        onError(new Error(ErrorCode.SRPCConnectionClosed));
                        System.Threading.Thread.Sleep(100);
                        break;
                    }
                    readStatus = 1; // reading srpc header

                    readSRPC_HeaderBytes += readBytes;
                    // Header fields are inspected only once all 64 bytes are present.
                    if (readSRPC_HeaderBytes == 64)
                    // the full SRPC Header was read
                    {
                        if (_logExt.IsInfoEnabled)
                            _logExt.Info(tmp + " " + this.convertSRPCHeaderToString(header));

                        // A BOH or version mismatch, an unknown type byte, a negative length and a
                        // failed allocation each raise an error, set _stopReading and leave the
                        // loop. Without a valid header, the rest of the stream cannot be split
                        // into messages.
                        bool invalidHeader = false;
                        // check BOH
                        for (int i = 0; i < 4; ++i)
                        {
                            if (header[i] != SrpcConnection.BOH[i])
                            {
                                _log.Error(tmp + " Bad Begin Of Header "
                                    + string.Format("[ {0:x2} {1:x2} {2:x2} {3:x2} ]", header[0], header[1], header[2], header[3]));
                                _log.Error(tmp + " " + this.convertSRPCHeaderToString(header));
                                invalidHeader = true;

                                onError(new Error(ErrorCode.Unknown));
                                _stopReading = true;
                                System.Threading.Thread.Sleep(100);
                                break;
                            }
                        }

                        if (invalidHeader)
                        {
                            _log.ErrorFormat("{0} Stop reading because of invalid srpc header", tmp);

                            break; // breaks out of the big loop
                        }

                        // check version
                        for (int i = 0; i < 3; ++i)
                        {
                            // Version bytes 8–10 must equal SrpcConnection.VERSION exactly.
                            if (header[8 + i] != SrpcConnection.VERSION[i])
                            {
                                _log.Error(tmp + "Wrong Version "
                                    + string.Format("[ {0:x2} {1:x2} {2:x2} ]", header[8], header[9], header[10]));
                                _log.Error(tmp + " " + this.convertSRPCHeaderToString(header));
                                invalidHeader = true;

                                onError(new Error(ErrorCode.Unknown));
                                _stopReading = true;
                                System.Threading.Thread.Sleep(100);
                                break;
                            }
                        }
                        if (invalidHeader)
                        {
                           _log.ErrorFormat("{0} Stop reading because of invalid srpc header", tmp);

                            break; // breaks out of the big loop
                        }


                        // set data
                        rpc_err = new Error(getInt4(header, 12)); // 12 = ERR
                        // Type 0 is a request and 1 a response; any other value is a protocol
                        // failure.
                        requestOrResponse = header[11];   // 11 = Type
                        if (requestOrResponse != 0x00 && requestOrResponse != 0x01)
                        {
                            _log.ErrorFormat("{0} Unknown type byte at index {1} : {2:x2}", tmp, 11, requestOrResponse);
                            _log.Error(tmp + " " + this.convertSRPCHeaderToString(header));

                            onError(new Error(ErrorCode.SRPCProtocolFailure));
                            _stopReading = true;
                            System.Threading.Thread.Sleep(100);
                            break;
                        }

                        // init the counter, date and content encoding
                        srpcTimestamp = 0;
                        // The timestamp and counter are used only for debug logging.
                        // contentEncoded 1 marks a compressed body.
                        srpcTimestamp = getIntX(6, header, 16);
                        srpcCounter = 0;
                        srpcCounter = getIntX(2, header, 22);
                        contentEncoded = 0x00;
                        contentEncoded = header[24];

                        // check for error
                        if (rpc_err.Code != 0)   // if error, call onError with Error and reset reader
                        {
                            // A header with a nonzero error code is reported and the reader
                            // returns to state 0 at once, without reading a body. Its length field
                            // is ignored, so a sender must not follow an error header with body
                            // bytes; they would be parsed as the next header.
                            onError(rpc_err);
                            readStatus = 0;
                            gObject = null;
                            readBytes = 0;
                            readSRPC_HeaderBytes = 0;
                            readGObjectBytes = 0;
                            expectedGObjectSize = 0;
                            rpc_err = Error.OK;
                        }

                        else // read GObj in the next run
                        {
                            // Bytes 4–7 are read as a signed big-endian int; for example, 00 00 01
                            // 00 gives 256. A first byte of 0x80 or more gives a negative value,
                            // which is rejected below.
                            expectedGObjectSize = getInt4(header, 4); // 4 = length

                            if (expectedGObjectSize < 0)
                            {
                                _log.ErrorFormat("{0} Invalid datasize at index {1} : {2}", tmp, 4, expectedGObjectSize);
                                _log.Error(tmp + " " + this.convertSRPCHeaderToString(header));

                                onError(new Error(ErrorCode.SRPCProtocolFailure));
                                _stopReading = true;
                                System.Threading.Thread.Sleep(100);
                                break;
                            }

                            // assert the packet size
                            if (expectedGObjectSize > 100 * 1024 * 1024) // 100 MB
                                _log.WarnFormat("{0} datasize = {1}, index = {2}, {3}", tmp, expectedGObjectSize, 4, this.convertSRPCHeaderToString(header));

                            try
                            {
                                // A size over 100 MB only triggers the warning above; the
                                // allocation is still attempted, and OutOfMemoryException ends
                                // reading.
                                gObject = new byte[expectedGObjectSize];
                            }
                            catch (OutOfMemoryException exc)
                            {
                                _log.Error(tmp + " Cannot allocate " + expectedGObjectSize + " bytes", exc);
                                gObject = null;
                                onError(new Error(ErrorCode.SRPCUnknown));
                                _stopReading = true;
                                break;
                            }
                            // The body counter starts from 0, and the next pass reads body bytes
                            // instead of header bytes.
                            readGObjectBytes = 0;
                            readStatus = 2;
                        }
                    } // if (readSRPC_HeaderBytes == 64)
                }
                // write data
                if (readStatus == 3)
                {
                    // sloppy header log, but gets part of the job done
                    if (_log.IsDebugEnabled)
                    {
                        // The REQ/RSP label treats any type other than 0 as a response; only 0 and
                        // 1 get this far.
                        string logString = tmp + " Read Header Complete [ " + ((requestOrResponse == 0x00) ? "REQ" : "RSP") + ", error = " + rpc_err + " ]";
                        string logString2 = null;

                        if (srpcTimestamp == 0 && srpcCounter == 0)
                        {
                            logString += ", no extended info";
                        }
                        else
                        {
                            logString2 = tmp + " Extended Header Info: Timestamp = "
                                + string.Format("{0:X12}",  srpcTimestamp) + " (" + srpcTimestamp + "/" + TimeUtils.LongToDateTime(srpcTimestamp)
                                +"), ID = " + string.Format("{0:X4}",  srpcCounter) + " (" + srpcCounter +")";
                        }

                        _log.Debug(logString);

                        if (logString2 != null)
                            _log.Debug(logString2);
                    }

                    if (rpc_err.Code != 0)   // if error, call onError with Error and reset reader
                    {
                        onError(rpc_err);
                    }
                    else // use the rest of the stream to build the message
                    {
                        if (_logExt.IsDebugEnabled)
                        {
                            string dbg = "GObject [ ";
                            int c = 128;
                            for (int i = 0; i < Math.Min(gObject.Length, c); i++)
                            {
                                dbg += string.Format("{0:X2} ", gObject[i]);
                            }
                            if (gObject.Length > c)
                                dbg += " ... ";
                            dbg += " ]";
                            _logExt.Debug(tmp + " " + dbg);
                        }

                        // decode and deserialize
                        GObject returnGObject = null;
                        try
                        {
                            // Decryption comes before expansion, so a sender must compress before
                            // encrypting. A failed Expand is only logged, and deserialization
                            // proceeds with whatever Expand left in gObject.
                            if (_encryptTraffic)
                                gObject = decyptBytes(gObject);
                            if ( ( contentEncoded == 0x01 ) && ( SolneDor.IVS.Globals.ZipUtils.Expand(gObject, out gObject) != 0 ) )
                                _log.Error(tmp + " Cannot expand zipped SRPC data");
                            
                            if (_logExt.IsDebugEnabled)
                            {
                                string dbg = "data [";
                                int c = 64;
                                for (int i = 0; i < Math.Min(c, gObject.Length); i++)
                                {
                                    dbg += string.Format("{0:X2} ", gObject[i]);
                                }
                                if (gObject.Length > c)
                                    dbg += " + " + (gObject.Length - c) + " bytes ]";
                                else
                                    dbg += " ]";
                                _logExt.Debug(tmp + " " + dbg);
                            }

                            // Any exception from decrypting, expanding or deserializing leaves
                            // returnGObject null. That is reported as SRPCProtocolFailure, and
                            // reading continues with the next header.
                            returnGObject = GObject.Deserialize(gObject);
                        }
                        catch (Exception exc)
                        {
                            _log.Warn(tmp + " Could not read or deserialize GObject", exc);
                        }

                        // logging
                        if (_logExt.IsDebugEnabled)
                            _logExt.Debug( tmp + " " + ( ( returnGObject == null ) ? "null" : returnGObject.ToStringExtended() ) );
                        else if (_logExt.IsInfoEnabled)
                            _logExt.Info(tmp + " " + gObject.Length + " bytes, " + ( ( returnGObject == null ) ? "null" : returnGObject.ToString() ) );

                        // send to listener
                        if (returnGObject == null)
                            onError(new Error(ErrorCode.SRPCProtocolFailure));
                        else if( requestOrResponse == 0x01 )
                            onResponse(returnGObject);
                        else
                            onRequest(returnGObject);
                    }
                    // Returning to state 0 with all counters cleared makes the next pass read a
                    // fresh header into offset 0.
                    readStatus = 0;
                    gObject = null;
                    readBytes = 0;
                    readSRPC_HeaderBytes = 0;
                    readGObjectBytes = 0;
                    expectedGObjectSize = 0;
                    rpc_err = Error.OK;
                } // if (readStatus == 3)

            } // while()

            if (msGObject != null)
            {
                msGObject.Close();
                msGObject = null;
            }
            header = null;
            gObject = null;

            _logExt.Info(tmp + " No Error, just extended output : End of Listen");
            
            _log.Debug(tmp + " Listener thread ended");

        } // method
        
        /*
         * Support Functions
         */
        private long getIntX(int bytes, byte[] buffer, int offset)
        {
            // Assembles bytes into a long, most significant first. It reads the 6-byte timestamp
            // and the 2-byte counter; for example, bytes 01 02 with bytes = 2 give 258.
            long val = 0;
            for (int i = 0; i < bytes;i++)
            {
                val = val | (((long)buffer[offset + i]) << ((bytes - (i + 1)) * 8));
            }
            return val;
        }

        private int getInt4(byte[] buffer, int offset)
        {
            // Fixed 4-byte big-endian read: 00 00 01 02 gives 258, and a first byte of 0x80 or
            // more makes the result negative.
            int val = 0;
            for (int i = 0; i < 4; i++)
            {
                val = val | (((int)buffer[offset + i]) << ((3 - i) * 8));
            }
            return val;
        }

        private void putIntX(int bytes, long val, ref byte[] buffer, int offset)
        {
            // Writes the low `bytes` bytes of val, most significant first, and drops any higher
            // bits. For example, bytes = 2 with 0x12345 writes 23 45.
            for (int i = 0; i < bytes; i++)
            {
                buffer[offset + i] =  (byte)((val >> ((bytes - (i + 1)) * 8)) & 0xFF);
            }
        }

        private void putInt4(int val, ref byte[] buffer, int offset)
        {
            // Writes val as four big-endian bytes: 258 becomes 00 00 01 02, and -1 becomes FF FF
            // FF FF.
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)((val >> ((3 - i) * 8)) & 0xFF);
            }
        }
    }
}
