using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using SolneDor.IVS;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using SolneDor.Tests.Cameras;
using Xunit;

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

        /// <summary>
        /// Where the seconds digits stand: what changes from x.800 to the full second, left of
        /// what changes from the full second to x.200 (the milliseconds).
        /// </summary>
        public static Rectangle SecondsDigits(CameraFixture f, long fullSecond)
        {
            using (ISingleImageArchiveHandler h = ISingleImageHandlerFactory.CreateISingleImageArchiveHandler())
            {
                Assert.Equal(Error.OK, h.Init(f.InstallationID, CameraFixture.Entrance));
                Bitmap[] b = new Bitmap[3];
                for (int i = 0; i < 3; i++)
                {
                    IImageWithTimestamp img;
                    Assert.Equal(Error.OK, h.GetArchiveImage(TimeUtils.LongToDateTime(fullSecond + (i - 1) * 200), StepDirection.Nearest, out img));
                    b[i] = (Bitmap)img.Image;
                }
                Rectangle seconds = changed(b[0], b[1]), millis = changed(b[1], b[2]);
                return Rectangle.FromLTRB(seconds.Left, seconds.Top, millis.Left - 1, seconds.Bottom);
            }
        }

        private static Rectangle changed(Bitmap a, Bitmap b)
        {
            int left = a.Width, top = a.Height, right = 0, bottom = 0;
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                {
                    Color p = a.GetPixel(x, y), q = b.GetPixel(x, y);
                    if (Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B) > 100)
                    {
                        left = Math.Min(left, x); right = Math.Max(right, x + 1);
                        top = Math.Min(top, y); bottom = Math.Max(bottom, y + 1);
                    }
                }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
