using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using SolneDor.IVS.ISearch;
using SolneDor.Tests.Cameras;
using Xunit;
using RegionType = SolneDor.IVS.Globals.UniversalRegionType.RegionType;

namespace SolneDor.Tests.Search
{
    /// <summary>
    /// The headless archive motion search (ISearchDispatcher with its ISearchModul workers on
    /// 008's archive decoder objects) over the stand-in's recording, whose pictures show the
    /// frame time: the seconds digits change once a second, the lower half never.
    /// </summary>
    [Collection("CoreServer")]
    public class SearchJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly StreamingProtocolType protocol = Configuration.Conf.StreamingProtocol;

        public SearchJobsTests(CameraFixture fixture)
        {
            f = fixture;
            SearchSetup.UseStreamingPort();
        }

        public void Dispose()
        {
            Configuration.Conf.StreamingProtocol = protocol;
        }

        private long[] search(int threads, long from, long to, Rectangle region)
        {
            var aoi = new UniversalRegionTypeCollection();
            aoi.Add(new UniversalRegionType(RegionType.Rectangle, region, 320, 240));
            var dispatcher = new ISearchDispatcher();
            long[] found = null;
            var done = new ManualResetEvent(false);
            dispatcher.InitSearch(threads, from, to, f.InstallationID, CameraFixture.Entrance, null, (r, i, t) => { found = r; done.Set(); });
            dispatcher.StartSearch(aoi);
            Assert.True(done.WaitOne(60000), "the search did not end");
            dispatcher.KillDispatcher();
            return found ?? new long[0];
        }

        /// <summary>
        /// Where the seconds digits stand: what changes from x.800 to the full second, left of
        /// what changes from the full second to x.200 (the milliseconds).
        /// </summary>
        private Rectangle secondsDigits(long fullSecond)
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

        [Fact]
        public void SearchFindsTheChangesInTheRegionWithOneToFourThreads()
        {
            // A minute from x.300 on: with one to four workers, every slice starts at x.300, so
            // the frames each worker cannot test (the three of a slice's start and its last one)
            // are never a full second's.
            long from = SearchSetup.RecordedAt(-30 * 60 * 1000);
            from = from - from % 1000 + 300;
            Rectangle digits = secondsDigits(from + 1700);

            long[] one = search(1, from, from + 60000, digits);
            Assert.NotEmpty(one);
            Assert.All(one, t => Assert.Equal(0, t % 1000));
            for (int threads = 2; threads <= 4; threads++)
                Assert.Equal(one, search(threads, from, from + 60000, digits));

            Assert.Empty(search(3, from, from + 60000, new Rectangle(0, 120, 320, 120)));
        }
    }
}
