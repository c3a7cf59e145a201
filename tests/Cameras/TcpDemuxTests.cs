using System;
using System.Collections;
using Queue = System.Collections.Queue;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;
using SolneDor.IVS.ImageStreams;
using Xunit;

namespace SolneDor.Tests.Cameras
{
    /// <summary>
    /// TcpDemux against a loopback socket written by the test: one socket per server, frames
    /// routed by the session id of their 24-byte header, pings skipped, garbage resynced.
    /// </summary>
    [Collection("CoreServer")]
    public class TcpDemuxTests : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Guid installationID = Guid.NewGuid();
        private Socket server;

        public TcpDemuxTests()
        {
            listener.Start();
        }

        public void Dispose()
        {
            // Removing the installation drops its demuxers, as a log-off does.
            CoreServiceHelper.RemoveInstallation(installationID);
            if (server != null) server.Close();
            listener.Stop();
        }

        private int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary> The 64-byte header a content stream sends first: protocol 1, its session id. </summary>
        private static byte[] dispatcherHeader(long sessionID)
        {
            byte[] h = new byte[64];
            h[0] = 0xDA; h[1] = 0xDA; h[2] = 0xBA; h[3] = 0xBA;
            Utilities.SetInt8(1001, h, 4);
            h[12] = (byte)ConnectionProtcol.ContentStream;
            Utilities.SetInt8(sessionID, h, 13);
            return h;
        }

        private TcpDemux open(long sessionID, Receiver receiver)
        {
            TcpDemux demux = TcpDemux.GetInstance(dispatcherHeader(sessionID), "127.0.0.1", Port, installationID);
            demux.Open(receiver, (ulong)sessionID);
            return demux;
        }

        private byte[] readHeader()
        {
            byte[] header = new byte[64];
            int pos = 0;
            server.ReceiveTimeout = 5000;
            while (pos < header.Length)
            {
                int n = server.Receive(header, pos, header.Length - pos, SocketFlags.None);
                Assert.True(n > 0, "stream socket closed");
                pos += n;
            }
            return header;
        }

        private static byte[] frame(ulong sessionID, int medium, byte[] body)
        {
            byte[] f = new byte[24 + body.Length];
            f[0] = 0xDA; f[1] = 0xBA; f[2] = 0xDA; f[3] = 0xBA;
            Utilities.SetInt8((long)sessionID, f, 4);
            Utilities.SetInt4(medium, f, 12);
            Utilities.SetInt4(body.Length, f, 16);
            Array.Copy(body, 0, f, 24, body.Length);
            return f;
        }

        [Fact]
        public void TwoSessionsShareOneSocketAndAPingIsSkipped()
        {
            Receiver a = new Receiver(), b = new Receiver();
            TcpDemux first = open(7001, a);
            server = listener.AcceptSocket();
            Assert.Equal(7001, Utilities.GetInt8(readHeader(), 13));

            TcpDemux second = open(7002, b);
            Assert.Same(first, second);
            // The second stream registers with a further header on the same socket.
            Assert.Equal(7002, Utilities.GetInt8(readHeader(), 13));
            Assert.False(listener.Pending());

            server.Send(frame(7002, 0, new byte[] { 2, 2 }));
            server.Send(frame(0, -1, new byte[0]));
            server.Send(frame(7001, 0, new byte[] { 1, 1, 1 }));

            Assert.Equal(new byte[] { 1, 1, 1 }, a.Next());
            Assert.Equal(new byte[] { 2, 2 }, b.Next());
            Assert.Equal(0, a.Count + b.Count);
        }

        [Fact]
        public void BadMagicIsResyncedToTheNextFrame()
        {
            Receiver a = new Receiver();
            open(7101, a);
            server = listener.AcceptSocket();
            readHeader();

            server.Send(frame(7101, 0, new byte[] { 1 }));
            // 30 bytes of garbage: the reader drops a whole header's worth and then searches for
            // the magic byte by byte.
            byte[] garbage = new byte[30];
            for (int i = 0; i < garbage.Length; i++) garbage[i] = (byte)(i + 1);
            server.Send(garbage);
            server.Send(frame(7101, 0, new byte[] { 2, 2 }));
            server.Send(frame(7101, 0, new byte[] { 3, 3, 3 }));

            Assert.Equal(new byte[] { 1 }, a.Next());
            Assert.Equal(new byte[] { 2, 2 }, a.Next());
            Assert.Equal(new byte[] { 3, 3, 3 }, a.Next());
        }

        /// <summary>
        /// A UDP content frame in two segments, its first one sent twice, with debug logging off:
        /// the repeat adds nothing, and the frame is whole once the second segment has come.
        /// </summary>
        [Fact]
        public void ARepeatedUdpSegmentIsCountedOnce()
        {
            var logger = (log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger(typeof(ContentFrame)).Logger;
            log4net.Core.Level level = logger.Level;
            logger.Level = log4net.Core.Level.Info;
            try
            {
                ContentFrame cf = new ContentFrame(1);
                cf.AddContentFrameSegment(segment(8, 0, new byte[] { 1, 2, 3, 4 }));
                cf.AddContentFrameSegment(segment(8, 0, new byte[] { 1, 2, 3, 4 }));
                Assert.False(cf.IsReady);
                cf.AddContentFrameSegment(segment(8, 4, new byte[] { 5, 6, 7, 8 }));
                Assert.True(cf.IsReady);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, cf.GetContentFrame());
            }
            finally
            {
                logger.Level = level;
            }
        }

        /// <summary> A UDP segment: its 24-byte header holds the frame size and the offset. </summary>
        private static byte[] segment(int frameSize, int offset, byte[] body)
        {
            byte[] s = new byte[24 + body.Length];
            Utilities.SetInt4(frameSize, s, 16);
            Utilities.SetInt4(offset, s, 20);
            Array.Copy(body, 0, s, 24, body.Length);
            return s;
        }

        /// <summary> Collects the frames TcpDemux hands to a session. </summary>
        private class Receiver : IStreamReceiver
        {
            private readonly Queue queue = Queue.Synchronized(new Queue());
            private readonly AutoResetEvent available = new AutoResetEvent(false);

            public Queue InputQueue { get { return queue; } }
            public AutoResetEvent DataAvailable { get { return available; } }
            public bool AnyAudioFrameReceived { get { return false; } }
            public bool WaitForNextFullFrame { get; set; }
            public int MaximumSegmentsPerContentFrame { get { return 1; } }
            public ulong SessionID { get { return 0; } }
            public long EntityID { get { return 0; } }
            public VsMulticast Multicast { get { return new VsMulticast(); } }
            public bool Running { get { return true; } }
            public int Count { get { return queue.Count; } }

            public byte[] Next()
            {
                DateTime until = DateTime.UtcNow.AddSeconds(5);
                while (queue.Count == 0)
                {
                    Assert.True(DateTime.UtcNow < until, "no frame within 5 s");
                    available.WaitOne(100);
                }
                return (byte[])queue.Dequeue();
            }
        }
    }
}
