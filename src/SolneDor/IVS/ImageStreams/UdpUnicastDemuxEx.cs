/*
 * Receives camera video segments as UDP datagrams on one configured port, over both IPv4 and IPv6,
 * and hands each one to the image stream registered under the session ID in its header.
 * GetInstance builds the process-wide singleton, binds both sockets and starts one background
 * receive thread per address family. Both threads feed receivedData, which checks the length and
 * the magic value, reads the 64-bit session ID, enqueues the datagram on the matching receiver's
 * input queue and signals that receiver. Streams are added with Open and removed with Close in a
 * static table that both threads read. While running is set, datagrams with unknown session IDs go
 * to an invalid-session manager chosen by log level, and application exit disposes the singleton,
 * aborting the threads and closing the sockets.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using log4net;
using log4net.Repository;
using log4net.ObjectRenderer;
using System.Reflection;
using SolneDor.IVS.Cameras;
using static SolneDor.IVS.Globals.Configuration;

namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// Singleton demultiplexer. The sockets, threads, stream table and counters are static. The
    /// invalid-session manager, the running flag and the consecutive-ID tracking belong to the
    /// single instance, and both receive threads use them.
    /// </summary>
    public class UdpUnicastDemuxEx : IUdpDemux
    {
        #region private definitions
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the singleton. It is null until GetInstance succeeds and is reset to null by a
        /// bind failure or by Dispose, so the next GetInstance call builds a fresh instance.
        /// </summary>
        private static UdpUnicastDemuxEx me = null;
        /// <summary>
        /// Read from configuration when the instance is created; the IPv4 and IPv6 sockets both
        /// bind to this port number.
        /// </summary>
        private static int udpPort;

        private static Thread udpDemuxThreadIPv4;
        private static Thread udpDemuxThreadIPv6;

        static MyUdpClient udpClient;
        static MyUdpClientV6 udpClientV6;

        /// <summary>
        /// Chosen once in the constructor: per-session tracking when info logging is enabled,
        /// otherwise per-host counting only.
        /// </summary>
        private IInvalidSessionManager _invalidSessionMgr;
        
        
        // Hash table containing valid sessionIDs and linked ImageStreams
        private static Hashtable imageStreams = new Hashtable();
        
        /// <summary>
        /// Set before Dispose on application exit, so the exceptions raised when the sockets close
        /// or the threads abort end the receive loops instead of being logged. Nothing in this
        /// class sets it back to false.
        /// </summary>
        private static bool exiting = false;

        // Some debug parameters:
        private static long receivedSegments = 0;
        /// <summary>
        /// Both counters are incremented for every datagram before any validation, so rejected and
        /// dropped datagrams are included.
        /// </summary>
        private static long receivedBytes = 0;
        
        /// <summary>
        /// Session ID of the previous datagram and how many datagrams directly after it repeated
        /// that ID; used only for the run-length diagnostic in receivedData.
        /// </summary>
        private ulong tempSessionID;
        private long consecutiveSessionIDs;
        /// <summary>
        /// Set through SetRunning. While true, datagrams for unregistered session IDs are reported
        /// and logged; while false, they are dropped silently.
        /// </summary>
        private bool running;

        /// <summary>
        /// Used only by GetInstance to serialise creation of the singleton.
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// die Datenrate für die Bestimmung der Geschwindigkeit für eingehende VideoBilder
        /// </summary>
        public static long ReceivedSegments
        {
            get { return receivedSegments; }
        }

        /// <summary>
        /// Seit Programmstart bisher empfangene Datenmenge
        /// </summary>
        public static long ReceivedBytes
        {
            get { return receivedBytes; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        UdpUnicastDemuxEx()
        {
            if (log.IsInfoEnabled)
            {
                _invalidSessionMgr = new VerboseInvalidSessionManager();
            }
            else
            {
                _invalidSessionMgr = new SimpleInvalidSessionManager();
            }
        }

        /// <summary>
        /// Liefert das UDP Demuxer Singleton
        /// </summary>
        /// <returns></returns>
        public static UdpUnicastDemuxEx GetInstance()
        {

            // Creation runs under the lock, so concurrent first callers share one instance and one
            // pair of sockets.
            lock (lockObject)
            {
                if (me == null)
                {
                    // The port is read only here, so a later configuration change takes effect
                    // only once the singleton is disposed and built again.
                    udpPort = Conf.StreamingPort;
                    me = new UdpUnicastDemuxEx();

                    // Hooks application exit so that the threads and sockets are torn down through
                    // Dispose.
                    Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

              
                    try
                    {          
                           udpClient = new MyUdpClient(udpPort);
                           // alternativ direktes Resseten des Buffer in MyUdpClient ändern
                           udpClient.Client.ReceiveBufferSize = 20971520; // set Max
                        
                          udpClientV6 = new MyUdpClientV6(udpPort);
                          // This 20971520-byte receive buffer replaces the 524288 bytes set in the
                          // client constructors, because it is applied after them.
                          udpClientV6.Client.ReceiveBufferSize = 20971520; // set Max
                            
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception in UdpUnicastDemux.GetInstance with port " + udpPort.ToString() + ": " + ex.Message);
                        // If the IPv6 bind fails, the IPv4 client that is already bound is closed
                        // to free the port. The singleton is then reset so the caller gets null
                        // and a later call can retry.
                        if (udpClient != null)
                        {
                            udpClient.Close();
                            udpClient = null;
                        }
                        me = null;
                        return null;
                    }

                    log.Warn("[UdpUnicastDemux.GetInstance] Synchronous udp mode");
                    // A receive thread left from an earlier instance is aborted before its
                    // replacement is created.
                    if (udpDemuxThreadIPv4 != null)
                    {
                        try
                        {
                            udpDemuxThreadIPv4.Abort();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message + ex.StackTrace);
                        }
                    }
                    // Each thread runs a blocking receive loop on its own socket; both threads
                    // share receivedData and the instance state of me.
                    udpDemuxThreadIPv4 = new Thread(me.updDemuxThread);
                    udpDemuxThreadIPv4.Name = "udpDemuxThreadIPv4";
                    udpDemuxThreadIPv4.Priority = ThreadPriority.Highest;
                    // Background threads, so they do not keep the process alive at exit.
                    udpDemuxThreadIPv4.IsBackground = true;
                    udpDemuxThreadIPv4.Start();

                    if (udpDemuxThreadIPv6 != null)
                    {
                        try
                        {
                            udpDemuxThreadIPv6.Abort();
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message + ex.StackTrace);
                        }
                    }
                    udpDemuxThreadIPv6 = new Thread(me.updDemuxThreadV6);
                    udpDemuxThreadIPv6.Name = "udpDemuxThreadIPv6";
                    udpDemuxThreadIPv6.Priority = ThreadPriority.Highest;
                    udpDemuxThreadIPv6.IsBackground = true;
                    udpDemuxThreadIPv6.Start();
                }
                return me;
            }
        }

        /// <summary>
        /// Checks whether the streaming port can be bound. Returns OK at once if the singleton
        /// already holds the port; otherwise it binds a temporary UdpClient and closes it
        /// immediately, returning ClientUDPPortError if binding throws.
        /// </summary>
        public static Error CheckUDPPort()
        {
            if (me != null)
            {
                return Error.OK;
            }

            int port = Conf.StreamingPort;

            try
            {
                UdpClient test = new System.Net.Sockets.UdpClient(port);
                test.Close();
            }
            catch (Exception ex)
            {
                log.Error("Exception in UdpDemux.CheckUDPPort with port " + port.ToString() + ": " + ex.Message);
                return new Error(ErrorCode.ClientUDPPortError);
            }

            return Error.OK;

        }

        void Application_ThreadExit(object sender, EventArgs e)
        {
            exiting = true;
            this.Dispose();
        }

        /// <summary>
        /// Does nothing when no instance exists, for example after a failed GetInstance or an
        /// earlier Dispose.
        /// </summary>
        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (me != null)
            {
                exiting = true;
                me.Dispose();
            }
        }

        /// <summary>
        /// Aborts both receive threads and closes both sockets, ignoring any errors, then clears
        /// the singleton so GetInstance would rebuild it. The static stream table is left
        /// unchanged.
        /// </summary>
        void Dispose()
        {
            if (udpDemuxThreadIPv4 != null)
            {
                try
                {
                    udpDemuxThreadIPv4.Abort();
                }
                catch { }
            }
            if (udpDemuxThreadIPv6 != null)
            {
                try
                {
                    udpDemuxThreadIPv6.Abort();
                }
                catch { }
            }
            if (udpClient != null)
            {
                try
                {
                    udpClient.Close();
                }
                catch { }
            }
            if (udpClientV6 != null)
            {
                try
                {
                    udpClientV6.Close();
                }
                catch { }
            }
            me = null;
        }

        #region IUdpDemux Members

        /// <summary>
        /// Gibt an, ob kein GetContentInfoResponse mehr für diese Session gemacht wird.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="sessionId"></param>
        public void SetRunning(bool state, ulong sessionId)
        {
            // The sessionId argument is ignored. The flag applies to all sessions and only decides
            // whether unknown session IDs are reported in receivedData.
            running = state;
        }


        public bool IsSessionIDValid(ulong sessionId)
        {
            // Returns true when the ID is not yet registered, meaning it is free for a new stream;
            // registered IDs count as invalid here.
            return !imageStreams.ContainsKey(sessionId);
        }

        public bool Open(IStreamReceiver imageStream, ulong sessionId)
        {
            // An existing registration under the same ID is replaced, so the Add below cannot
            // throw for a duplicate key, and Open returns true in every case.
            if (imageStreams.ContainsKey(sessionId))
            {
                imageStreams.Remove(sessionId);
            }

            imageStreams.Add(sessionId, imageStream);
            return true;
        }

        public void Close(ulong sessionId)
        {
            try
            {
                // Removing an unknown ID leaves the table unchanged. Datagrams still arriving for
                // a removed ID are then handled as unknown sessions.
                imageStreams.Remove(sessionId);
            }
            catch (Exception ex)
            {
                log.Error("Exception closing imageStream: " + ex.Message);
            }
            log.Debug("remaining imageStreams: " + imageStreams.Count.ToString());
        }

        #endregion
        #endregion


        private void ReceiveCallback(IAsyncResult ar)
        {
            if (udpClient != null)
            {
                IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    byte[] receiveBytes = udpClient.EndReceive(ar, ref remoteIpEndPoint);
                    receivedData(receiveBytes, remoteIpEndPoint);
                }
                catch (Exception ex)
                {
                    log.Warn("UDPDemux exception: " + ex.Message);
                }

                if (!exiting)
                {
                    udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), null);
                }
            }
        }

        private void updDemuxThread()
        {
            // Receive overwrites this endpoint with each sender's address, which receivedData uses
            // when it reports unknown sessions.
            IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

            // Loops until exiting is set. Any exception raised while not exiting is logged and the
            // loop continues with the next receive, so one failed receive does not end the thread.
            while (!exiting)
            {
                try
                {
                    // Receive usual bytes, blocking call
                    byte[] receiveBytes = udpClient.Receive(ref remoteIpEndPoint);

                    receivedData(receiveBytes, remoteIpEndPoint);
                }
                catch (Exception ex)
                {
                    if (exiting) break;
                    log.Error("UDPDemux exception: " + ex.Message);
                }
            }
        }

        private void updDemuxThreadV6()
        {
            // Same loop as updDemuxThread but on the IPv6 socket; the endpoint starts as the IPv6
            // wildcard to match that address family.
            IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.IPv6Any, 0);

            while (!exiting)
            {
                try
                {
                    // Receive usual bytes, blocking call
                    byte[] receiveBytes = udpClientV6.Receive(ref remoteIpEndPoint);

                    receivedData(receiveBytes, remoteIpEndPoint);
                }
                catch (Exception ex)
                {
                    if (exiting) break;
                    log.Error("UDPDemux exception: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// wird auf Event hin ausgeführt
        /// </summary>
        /// <param name="receiveBytes"> Segment </param>
        /// <param name="remoteIpEndPoint"> IP Port des Kamerainterface</param>
        private void receivedData(byte[] receiveBytes, IPEndPoint remoteIpEndPoint)
        {

            // count received incoming Bytes
            receivedBytes += receiveBytes.Length;

            // count received Segments
            receivedSegments++;
            
            // Datagrams under 24 bytes are rejected before the header is read; this method itself
            // reads only bytes 0 to 11, which hold the magic value and the session ID.
            if (receiveBytes.Length < 24)
            {
                log.Error("UdpUnicastDemux: illegal data: datagram to short");
                return;
            }

            // Stream associated with session
            IStreamReceiver stream;
            
            //read the Header
            uint headerType = Utils.ToUint(receiveBytes[0],
                receiveBytes[1],
                receiveBytes[2],
                receiveBytes[3]);
            
            // The first four bytes, combined by Utils.ToUint, must equal this magic value, or the
            // datagram is dropped.
            if (headerType != 0xDABEEFBA)
            {
                log.Error("UdpUnicastDemux: illegal data: no magic");
                return;
            }

            // Aus Bytes[4] - Byte[11] wird die 64Bit Segment ID gelesen
            ulong sessionId = Utils.ToUlong(receiveBytes[4],
                receiveBytes[5],
                receiveBytes[6],
                receiveBytes[7],
                receiveBytes[8],
                receiveBytes[9],
                receiveBytes[10],
                receiveBytes[11]);

            // Test, warum so viele Pakete kommen ??
            if (tempSessionID == sessionId)
            {
                consecutiveSessionIDs++;
            }
            else
            {
                // Example: session A arrives 15 times in a row, then B. The first A packet resets
                // the counter to 0 and the next 14 raise it to 14. B then logs that A came for 14
                // consecutive packets, and the counter restarts for B.
                if (consecutiveSessionIDs > 10)
                {
                    log.Error("SessionID: " + tempSessionID + " received for " + consecutiveSessionIDs + " Consecutive UDP Pakets");
                }
                tempSessionID = sessionId;
                consecutiveSessionIDs = 0;
            }
            //////////////////////////////////////////

            // Schaue in der Hash Table, den Stream für die SessionId (sofern er existiert)
            stream = imageStreams[sessionId] as IStreamReceiver;

            // Wenn nicht Gefunden dann Error, falls "running" auch das noch mitloggen
            if ((stream == null) && (running))
            {
                // The table lookup above yields null for an ID that is not registered. With
                // running set, the sender address and the ID go to the invalid-session manager,
                // which aggregates them, and an error is also logged for each such datagram.
                _invalidSessionMgr.AddInvalidSession(remoteIpEndPoint.Address.ToString(), sessionId);

                log.Error("UdpUnicastDemux: invalid sessionID " + sessionId.ToString() + " from " + remoteIpEndPoint.Address.ToString());
                return;
            }

            // unterdrücken von Fehlermeldung wenn noch die Session ID geöffnet ist und ein neuer Start
            // der Übertragung im receiver angestoßen wird
            if (stream == null)
            {
                return;
            }

            // Index for visual streams with audio are much larger while seeking (audio are always
            // transmitted, so some images are skiped. The following only expands the limit for
            // the max. list size
            int queueSizeMax = Cameras.Constants.QUEUE_SIZE + 130;

            // The limit is QUEUE_SIZE + 130 = 140 segments, raised to 173 once the stream has
            // received any audio frame.
            if (stream.AnyAudioFrameReceived)
            {
                queueSizeMax += 33;
            }

            // when queue is full, clear queue and drop the segment, otherwise append it to the queue.
            if (stream.InputQueue.Count >= queueSizeMax)
            {
                // On overflow the whole backlog is discarded along with the current datagram, not
                // just the oldest entry. Example without audio: the arrival that finds 140
                // segments queued empties the queue, and the receiver starts again from the next
                // datagram.
                stream.InputQueue.Clear();
                // Also releases the storage the queue had grown to.
                stream.InputQueue.TrimToSize();

                log.Warn("UdpUniDemux: too many segments in input queue.  Max Queue Length: " + queueSizeMax.ToString() + " Session: " + sessionId.ToString() + " Queue cleared.");
                return;
            }


            // The whole datagram is queued, header included, so the receiver gets the same bytes
            // that were checked here.
            stream.InputQueue.Enqueue(receiveBytes);

            // Set Event DataAvailable  der Receiver wird geweckt im wait.
            stream.DataAvailable.Set();
        }
    }



    /// <summary>
    /// UdpClient bound to the given port for IPv6 traffic, with a 524288-byte socket receive buffer
    /// requested at construction.
    /// </summary>
    public class MyUdpClientV6 : UdpClient
    {
        public MyUdpClientV6(int port) : base(port, AddressFamily.InterNetworkV6)
        {
            Client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 4);
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 524288);
            Client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 4);
        }
    }


    /// <summary>
    /// IPv4 counterpart of MyUdpClientV6: bound to the port on the IPv4 wildcard address, with the
    /// same 524288-byte receive buffer.
    /// </summary>
    public class MyUdpClient : UdpClient
    {
        public MyUdpClient(int port) : base(port)
        {
            Client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 4);
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 524288);
            Client.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 4);
        }
    }


    /// <summary>
    /// Simple Version, invalid packets are just counted per host
    /// </summary>
    public class SimpleInvalidSessionManager : IInvalidSessionManager
    {
        #region private definitions
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Invalid-packet count per host address, set back to 0 each time that host reaches the
        /// threshold.
        /// </summary>
        private SortedList<string, int> _invalidSessions;
        /// <summary>
        /// Set only at construction, so the "since" time in every warning is when this manager was
        /// created, not the last reset.
        /// </summary>
        private DateTime _lastReset;
        private int _threshold;

        #endregion

        #region ctor
        public SimpleInvalidSessionManager()
        {
            _invalidSessions = new SortedList<string, int>();
            _lastReset = DateTime.Now;

            // The warning threshold depends on the log level of this class's logger: 50 with
            // debug, 250 with info, otherwise 1000.
            if (_log.IsDebugEnabled)
            {
                _threshold = 50;
            }
            else if (_log.IsInfoEnabled)
            {
                _threshold = 250;
            }
            else
            {
                _threshold = 1000;
            }
        }
        #endregion

        #region IInvalidSessionManager Members

        /// <summary>
        /// Example with threshold 250: the 250th invalid packet from a host logs "250 invalid
        /// packets from host" and sets that host's count back to 0, so the next warning comes after
        /// another 250. The session ID is not recorded.
        /// </summary>
        public void AddInvalidSession(string host, ulong sessionID)
        {
            if (_invalidSessions.ContainsKey(host))
            {
                _invalidSessions[host] += 1;
            }
            else
            {
                _invalidSessions[host] = 1;
            }

            if (_invalidSessions[host] >= _threshold)
            {
                _log.WarnFormat("[InvalidSessionManager(UdpDemox)] {0} invalid packets from {1} since {2} ", _invalidSessions[host], host, _lastReset.ToShortTimeString());
                _invalidSessions[host] = 0;
            }
        }

        #endregion
    }



    /// <summary>
    /// Enhanced Version, invalid packets are counted and sessinIDs logged 
    /// </summary>
    public class VerboseInvalidSessionManager : IInvalidSessionManager
    {
        #region private definitions

        /// <summary>
        /// Per-host record: the total number of invalid packets since the last reset, plus how
        /// often each session ID occurred.
        /// </summary>
        internal class HostSessions
        {
            #region private definitions
            private int _count;
            private DateTime _lastReset;
            /// <summary>
            /// Keyed by session ID, so ToString lists the IDs in ascending order.
            /// </summary>
            private SortedList<ulong, int> _sessions;
            #endregion

            #region public members

            internal readonly string Host;
            internal int Count
            {
                get { return _count; }
            }

            #endregion

            #region ctor
            internal HostSessions(string host)
            {
                Host = host;
                _count = 0;
                _lastReset = DateTime.Now;
                _sessions = new SortedList<ulong, int>();
            }

            /// <summary>
            /// Starts a record from its first invalid packet, so Count is 1 and that ID has one
            /// hit.
            /// </summary>
            internal HostSessions(string host, ulong sessionID)
                : this(host)
            {
                _sessions.Add(sessionID, 1);
                _count = 1;
            }

            #endregion

            #region methods
            /// <summary>
            /// Raises the per-ID hit count and the total together, so Count always equals the sum
            /// of the per-ID hits.
            /// </summary>
            internal void AddSessionID(ulong sessionID)
            {
                int value = 1;
                if (_sessions.ContainsKey(sessionID))
                {
                    value = _sessions[sessionID] + 1;
                }
                _sessions[sessionID] = value;
                _count++;
            }

            /// <summary>
            /// Clears the IDs and the count, and restarts the "since" time that ToString shows.
            /// </summary>
            internal void Reset()
            {
                _sessions.Clear();
                _count = 0;
                _lastReset = DateTime.Now;
            }

            /// <summary>
            /// Produces text such as "Host [h]: 3 invalid packets since &lt;time&gt;, sessionIDs 5(
            /// 2x ), 9( 1x )", walking the sorted ID list.
            /// </summary>
            public override string ToString()
            {
                string[] sessionCouter = new string[_sessions.Count];
                for (int i = 0; i < sessionCouter.Length; i++)
                {
                    ulong sessionID = _sessions.Keys[i];
                    sessionCouter[i] = sessionID + "( " + _sessions[sessionID] + "x )";

                }
                return string.Format("Host [{0}]: {1} invalid packets since {2}, sessionIDs {3}", Host, Count, _lastReset.ToShortTimeString(), string.Join(", ", sessionCouter));
            }
            #endregion
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One HostSessions per sender address, created on its first invalid packet. Reset empties
        /// a record, but the entry is never removed.
        /// </summary>
        private SortedList<string, HostSessions> _invalidSessions;
        private int _threshold;
        #endregion

        #region ctor
        public VerboseInvalidSessionManager()
        {
            _invalidSessions = new SortedList<string, HostSessions>();

            // The thresholds are lower than in SimpleInvalidSessionManager: 10 with debug, 50 with
            // info, otherwise 250.
            if (_log.IsDebugEnabled)
            {
                _threshold = 10;
            }
            else if (_log.IsInfoEnabled)
            {
                _threshold = 50;
            }
            else
            {
                _threshold = 250;
            }

        }
        #endregion

        #region IInvalidSessionManager Members
        /// <summary>
        /// Example with threshold 10: ten invalid packets from one host, say seven for ID 5 and
        /// three for ID 9, trigger one warning that lists both IDs with their counts. The record is
        /// then reset for the next ten.
        /// </summary>
        public void AddInvalidSession(string host, ulong sessionID)
        {

            if (_invalidSessions.ContainsKey(host))
            {
                _invalidSessions[host].AddSessionID(sessionID);
            }
            else
            {
                _invalidSessions[host] = new HostSessions(host, sessionID);
            }

            if (_invalidSessions[host].Count >= _threshold)
            {
                _log.Warn("[InvalidSessionManager(UdpDemox)] " + _invalidSessions[host]);
                _invalidSessions[host].Reset();
            }
        }
        #endregion
    }
}
