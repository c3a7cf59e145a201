using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Core
{
    /// <summary>
    /// The SRPC rules the log-on rests on, against a stand-in with its own test handlers.
    /// </summary>
    public class SrpcRulesTests : IDisposable
    {
        private readonly CoreServer _server;

        public SrpcRulesTests()
        {
            _server = new CoreServer(Installation.Load(LoggedOnClient.DataFile));
            _server.Register("Echo", (s, req) => CoreServer.Reply(req).With(req.GetChildren()));
            _server.Register("Misnamed", (s, req) => CoreServer.Struct("SomethingElse"));
            _server.Register("Refused", (s, req) => { throw new ServerError(ErrorCode.AutWrongPassword); });
            _server.Register("Silent", (s, req) => null);
            _server.Start(0);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private SRPCLayer connect(int timeout)
        {
            SrpcConnectionInfo info = SrpcConnectionInfo.GetConnectionInfo(2L, "127.0.0.1", _server.Port, 5000);
            Assert.NotNull(info);
            return SRPCLayer.GetSRPC(info, timeout);
        }

        [Fact]
        public void FrameHeaderCarriesMarkerLengthVersionTypeAndError()
        {
            byte[] header;
            Assert.Equal(Error.OK, NetworkLayer.CreateHeaderStatic(300, (byte)SrpcConnection.TYPE.RSP, new Error(ErrorCode.AutWrongPassword), out header));
            Assert.Equal(SrpcConnection.HEADER_SIZE, header.Length);
            Assert.Equal(new byte[] { 0xa0, 0xb0, 0xc0, 0xd0 }, new[] { header[0], header[1], header[2], header[3] });
            int offset = SrpcConnection.INDEX_DATALENGTH;
            Assert.Equal(300L, GObject.ReadIntX(header, 4, ref offset));
            Assert.Equal(new byte[] { 2, 0, 0 }, new[] { header[8], header[9], header[10] });
            Assert.Equal((byte)SrpcConnection.TYPE.RSP, header[SrpcConnection.INDEX_TYPE]);
            offset = SrpcConnection.INDEX_ERROR;
            Assert.Equal((long)(int)ErrorCode.AutWrongPassword, (long)(int)GObject.ReadIntX(header, 4, ref offset));
            Assert.Equal(0, header[SrpcConnection.INDEX_COMPRESSION]);
        }

        [Fact]
        public void ErrorFrameBecomesTheResultError()
        {
            SRPCLayer srpc = connect(5000);
            try
            {
                SrpcResult res = srpc.SendREQ(SrpcConnection.Object2GObject("Refused", "x"));
                Assert.Equal((int)ErrorCode.AutWrongPassword, res.err.Number);
                // The connection stays usable after an error frame.
                res = srpc.SendREQ(SrpcConnection.Object2GObject("Echo", 1L));
                Assert.Equal(Error.OK, res.err);
            }
            finally
            {
                srpc.Dispose();
            }
        }

        [Fact]
        public void RequestEncodingMapsArgumentsToTypedChildrenAndSurvivesTheWire()
        {
            DateTime when = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            GObject req = SrpcConnection.Object2GObject("Echo", 7L, 3, true, "text", new byte[] { 1, 2 }, new ArrayList { 5L, "a" }, when);
            Assert.False(req.Status[GObject.STATUS.NULL]);
            Assert.Equal(7, req.ChildCount);
            Assert.Equal(7L, req.GetChildAt(0).AsInt8);
            Assert.Equal(3, req.GetChildAt(1).AsInt4);
            Assert.True(req.GetChildAt(2).AsBoolean);
            Assert.Equal("text", req.GetChildAt(3).AsString);
            Assert.Equal(new byte[] { 1, 2 }, req.GetChildAt(4).AsByteArray);
            Assert.Equal(2, req.GetChildAt(5).ChildCount);
            Assert.Equal(TimeUtils.DateTimeToLong(when), req.GetChildAt(6).AsInt8);
            Assert.True(SrpcConnection.Object2GObject("Ping", null).Status[GObject.STATUS.NULL]);

            SRPCLayer srpc = connect(5000);
            try
            {
                SrpcResult res = srpc.SendREQ(req);
                Assert.Equal(Error.OK, res.err);
                Assert.Equal("Echo", res.gObj.Name);
                Assert.Equal(req.Serialize(), res.gObj.Serialize());
            }
            finally
            {
                srpc.Dispose();
            }
        }

        [Fact]
        public void TriggerActionRequestCarriesItsDataAcrossTheWire()
        {
            TriggerActionReq sent = new TriggerActionReq { ClientID = 3, ActionID = 42, Duration = 5, Data = new byte[] { 7, 8 } };

            TriggerActionReq read = (TriggerActionReq)SrpcRequestObject.CreateFromGObject(GObject.Deserialize(sent.ToGObject().Serialize()));

            Assert.Equal(42L, read.ActionID);
            Assert.Equal(new byte[] { 7, 8 }, read.Data);
            sent.Data = null;
            Assert.Null(((TriggerActionReq)SrpcRequestObject.CreateFromGObject(sent.ToGObject())).Data);
        }

        [Fact]
        public void ReplyIsAcceptedOnlyUnderTheRequestName()
        {
            SRPCLayer srpc = connect(5000);
            try
            {
                Assert.Equal(Error.OK, srpc.SendREQ(SrpcConnection.Object2GObject("Echo", 1L)).err);
                Assert.Equal(ErrorCode.SRPCResponseNotValid, srpc.SendREQ(SrpcConnection.Object2GObject("Misnamed", 1L)).err.Code);
                Assert.Equal(Error.OK, srpc.SendREQ(SrpcConnection.Object2GObject("Echo", 2L)).err);
            }
            finally
            {
                srpc.Dispose();
            }
        }

        [Fact]
        public void LostSocketEndsTheWaitingRequestAndIsReportedAsDisconnect()
        {
            // A request waiting for its answer ends with the socket, not with its 20 s timeout.
            SRPCLayer waiting = connect(20000);
            try
            {
                SrpcResult res = null;
                Thread t = new Thread(() => res = waiting.SendREQ(SrpcConnection.Object2GObject("Silent", 1L)));
                t.Start();
                Assert.True(LoggedOnClient.WaitFor(() => _server.Sessions.Count == 1));
                Thread.Sleep(200);
                _server.DropConnections();
                Assert.True(t.Join(5000));
                Assert.Equal(ErrorCode.SRPCConnectionClosed, res.err.Code);
            }
            finally
            {
                waiting.Dispose();
            }

            // An idle connection reports the lost socket to its owner as a disconnect (which
            // makes the proxies reconnect), not as a protocol failure.
            SRPCLayer idle = connect(5000);
            Error reported = null;
            ManualResetEvent onError = new ManualResetEvent(false);
            idle.OnError = err => { reported = err; onError.Set(); };
            try
            {
                Assert.Equal(Error.OK, idle.SendREQ(SrpcConnection.Object2GObject("Echo", 1L)).err);
                _server.DropConnections();
                Assert.True(onError.WaitOne(5000));
                Assert.Equal(ErrorCode.SRPCConnectionClosed, reported.Code);
            }
            finally
            {
                idle.Dispose();
            }
        }

        [Fact]
        public void DisconnectWhileARequestWaitsKeepsTheLayerDisconnected()
        {
            SRPCLayer srpc = connect(20000);
            try
            {
                SrpcResult res = null;
                Thread t = new Thread(() => res = srpc.SendREQ(SrpcConnection.Object2GObject("Silent", 1L)));
                t.Start();
                Assert.True(LoggedOnClient.WaitFor(() => _server.Sessions.Count == 1));
                Thread.Sleep(200);
                srpc.Disconnect();
                Assert.True(t.Join(5000));
                Assert.Equal(ErrorCode.SRPCNotConnected, res.err.Code);
                // The next request is refused as not connected, not sent on the closed layer.
                Assert.Equal(ErrorCode.SRPCNotConnected, srpc.SendREQ(SrpcConnection.Object2GObject("Echo", 1L)).err.Code);
            }
            finally
            {
                srpc.Dispose();
            }
        }

        [Fact]
        public void ReplyCutOffByTheServerEndsTheWaitingRequest()
        {
            // A server that sends the header of a 100-byte reply, 10 bytes of it, and closes.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread server = new Thread(() =>
            {
                using (Socket s = listener.AcceptSocket())
                {
                    byte[] buffer = new byte[4096];
                    Thread.Sleep(500);
                    while (s.Available > 0)
                        s.Receive(buffer);
                    byte[] header;
                    NetworkLayer.CreateHeaderStatic(100, (byte)SrpcConnection.TYPE.RSP, Error.OK, out header);
                    s.Send(header);
                    s.Send(new byte[10]);
                    s.Shutdown(SocketShutdown.Both);
                }
            });
            server.Start();
            SrpcConnectionInfo info = SrpcConnectionInfo.GetConnectionInfo(2L, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 5000);
            Assert.NotNull(info);
            SRPCLayer srpc = SRPCLayer.GetSRPC(info, 10000);
            try
            {
                // The request ends with the closed connection, not with its 10 s timeout.
                Assert.Equal(ErrorCode.SRPCConnectionClosed, srpc.SendREQ(SrpcConnection.Object2GObject("Echo", 1L)).err.Code);
            }
            finally
            {
                srpc.Dispose();
                server.Join(5000);
                listener.Stop();
            }
        }
    }
}
