using System.Net;
using System.Net.Sockets;
using SolneDor.IVS.Globals;

namespace SolneDor.Tests.Search
{
    /// <summary>
    /// The decoder objects switch the client to RTSP streaming, so their cameras receive frames
    /// over UDP at the configured streaming port: a free one, chosen once per test run.
    /// </summary>
    internal static class SearchSetup
    {
        private static readonly object sync = new object();
        private static int port;

        public static void UseStreamingPort()
        {
            lock (sync)
            {
                if (port == 0)
                {
                    using (UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                        port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
                }
                Configuration.Conf.StreamingPort = port;
            }
        }

        /// <summary> A camera's entity as the decoder objects' callers fetch it. </summary>
        public static SolneDor.IVS.IEntity Camera(SolneDor.Tests.Cameras.CameraFixture f, long id)
        {
            SolneDor.IVS.IEntity e;
            Xunit.Assert.Equal(SolneDor.IVS.Error.OK, SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(id, out e));
            return e;
        }

        /// <summary> A frame time of the stand-in's recording (a multiple of 200 ms), this far from now. </summary>
        public static long RecordedAt(long fromNowMs)
        {
            long t = SolneDor.IVS.TimeUtils.DateTimeToLong(System.DateTime.Now) + fromNowMs;
            return t - t % 200;
        }
    }
}
