/*
 * Receives multicast UDP datagrams on one port and hands them to image streams. The constructor
 * opens the socket and starts a background thread that blocks in Receive and passes each datagram
 * to receivedData. That method strips a fixed header, checks the payload and reads an entity id
 * from it. It then enqueues the payload into each stream in the shared
 * UdpMulticastDemuxEx.imageStreams with that entity id and this port, and signals the stream's
 * DataAvailable event. Dispose, which also runs at application exit, stops the loop and closes the
 * socket.
 */
using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Net;

using log4net;
using SolneDor.IVS.ImageStreams;

namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// Thread for receiving multicast UDP datagrams from network
    /// </summary>
    class MulticastUDPReader
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Attention: 
        /// This is an offset due to a header at the beginning of each stream UDP datagramm.
        /// This header is not "used" in the recording and should be removed for i.e. older AvcStorage, H264Storage ... nodes.
        /// </summary>
        private const int EVMENEX_OFFSET = 12;
        public MyUdpClient udpClient;
        private Thread t;
        /// <summary>
        /// Set by Dispose and read by the receive loop and ReceiveCallback, so the exception caused
        /// by closing the socket is treated as shutdown.
        /// </summary>
        private bool exiting = false;
        /// <summary>
        /// Reused by the receive thread on every Receive call to hold the sender's address.
        /// </summary>
        private IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
        /// <summary>
        /// Compared in receivedData with each stream's multicast port; streams bound to another
        /// port are skipped.
        /// </summary>
        private int Port;
        public MulticastUDPReader(int Port)
        {
            this.Port = Port;

            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            // If the socket cannot be opened, the constructor returns before starting the thread
            // and udpClient stays null, so this instance never receives anything.
            try
            {
                udpClient = new MyUdpClient(Port);
            }
            catch (Exception exp)
            {
                if (log.IsErrorEnabled) log.Error("Exception in UdpMulticastDemux.GetInstance with port " + Port + ": " + exp.Message);
                return;
            }
            if (log.IsWarnEnabled) log.Warn("[UdpMulticastDemux.GetInstance] Synchronous udp mode");
            t = new Thread(new ThreadStart(updDemuxThread));
            t.Priority = System.Threading.ThreadPriority.Highest;
            t.IsBackground = true;
            t.Start();
        }

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            Dispose();
        }

        public void Dispose()
        {
            // Set before Abort and Close, so the loop breaks on the resulting exception instead of
            // logging it.
            exiting = true;
            if (t != null)
            {
                try
                {
                    t.Abort();
                }
                catch (Exception) { }
            }

            if (udpClient != null)
            {
                try
                {
                    udpClient.Close();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Asynchronous receive path. It finishes the pending receive and processes the datagram,
        /// then starts the next BeginReceive unless exiting, so one failed datagram does not end
        /// the receive chain.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            if (udpClient != null)
            {
                IPEndPoint Receiver = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    Byte[] receiveBytes1 = udpClient.EndReceive(ar, ref Receiver);
                    receivedData(receiveBytes1, Receiver);
                }
                catch (Exception exp)
                {
                    if (log.IsWarnEnabled) log.Warn("UDPDemux exception: " + exp.Message);
                }
                if (!exiting) //Attention: we should not end the execution, if we get an exception
                {
                    udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), null);
                }
            }
        }

        private void updDemuxThread()
        {
            // Errors other than shutdown are logged and the loop keeps receiving.
            while (true)
            {
                try
                {
                    if (exiting) break;
                    Byte[] receiveBytes1 = udpClient.Receive(ref remoteIpEndPoint);
                    receivedData(receiveBytes1, remoteIpEndPoint);
                }
                catch (Exception exp)
                {
                    if (exiting) break;
                    if (log.IsErrorEnabled) log.Error("UDPDemux exception: " + exp.Message);
                }
            }
        }

        private void receivedData(Byte[] receiveBytes1, IPEndPoint remoteIpEndPoint)
        {
            int len = receiveBytes1.Length;
            // The datagram must be longer than the 12-byte header; for example, a 100-byte
            // datagram leaves an 88-byte payload copied into byRTP.
            if (len <= EVMENEX_OFFSET)
            {
                if (log.IsErrorEnabled) log.Error("UdpMulticastDemux: illegal data: datagram shorter than RTP-Header");
                return;
            }

            byte[] byRTP = new byte[(receiveBytes1.Length - (EVMENEX_OFFSET))];
            System.Array.Copy(receiveBytes1, EVMENEX_OFFSET, byRTP, 0, len - (EVMENEX_OFFSET));

            len -= EVMENEX_OFFSET;

            // The payload needs at least 24 bytes. Its first four bytes, read big-endian, must
            // equal the magic constant, and the next eight bytes, read big-endian, give the entity
            // id.
            if (byRTP.Length < 24)
            {
                if (log.IsErrorEnabled) log.Error("UdpMultiDemux: illegal data: datagram to short");
                return;
            }
            UInt32 Magic = Utils.ToUint(byRTP[0], byRTP[1], byRTP[2], byRTP[3]);
            if (Magic != 0xDABADABA)
            {
                if (log.IsErrorEnabled) log.Error("UdpMultiDemux: illegal data: no magic");
                return;
            }
            long entityId = (long)Utils.ToUlong(byRTP[4], byRTP[5], byRTP[6], byRTP[7], byRTP[8], byRTP[9], byRTP[10], byRTP[11]);

            // One datagram can go to several streams that share the entity id; each queue receives
            // the same byRTP array.
            foreach (UdpImageStream ims in UdpMulticastDemuxEx.imageStreams.Values)
            {
                UdpImageStream rtpReceiver = ims;
                if (rtpReceiver.EntityID != entityId)
                {
                    continue;
                }
                ulong sessionID = rtpReceiver.SessionID;
                if (rtpReceiver == null)
                {
                    log.Error("UdpMultiDemux: invalid sessionID " + sessionID + " from " + remoteIpEndPoint.Address.ToString());
                    return;
                }
                // A stream bound to a different multicast port is skipped; the remaining streams
                // still receive this datagram.
                if (rtpReceiver.Multicast.Port != Port)
                {
                    if (log.IsErrorEnabled) log.Error("UdpMultiDemux: invalid Port for sessionID " + sessionID + " Expected: " + rtpReceiver.Multicast.Port + " Actual: " + Port);
                    continue;
                }

                // The limit is 140 segments, or 173 once any audio frame has been received for the
                // stream.
                int maxQueueCount = 140;	//segments needed for one frame plus the data cached until the stream sender is marked as invalid

                if (rtpReceiver.AnyAudioFrameReceived)
                {
                    // audio has a greater framerate and we should buffer sufficent data
                    maxQueueCount += 33;
                }
                // At the limit the queue is emptied and the method returns. This datagram is then
                // queued neither for this stream nor for any stream later in the enumeration.
                if (rtpReceiver.InputQueue.Count >= maxQueueCount)
                {
                    //Clear and trim the, now empty, queue to release RAM memory
                    rtpReceiver.InputQueue.Clear();
                    rtpReceiver.InputQueue.TrimToSize();

                    if (log.IsWarnEnabled) log.Warn("UdpMultiDemux: too many segments in input queue.  Max Queue Length: " + maxQueueCount + " Session: " + sessionID + " Queue cleared.");
                    return;
                }
                // The segment is enqueued before Set, so the consumer woken by DataAvailable finds
                // it in the queue.
                rtpReceiver.InputQueue.Enqueue(byRTP);
                rtpReceiver.DataAvailable.Set();
            }
        }

    }
}
