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

        private long[] search(int threads, long from, long to, Rectangle region, ISearchDispatcher dispatcher = null)
        {
            var aoi = new UniversalRegionTypeCollection();
            aoi.Add(new UniversalRegionType(RegionType.Rectangle, region, 320, 240));
            dispatcher = dispatcher ?? new ISearchDispatcher();
            long[] found = null;
            var done = new ManualResetEvent(false);
            dispatcher.InitSearch(threads, from, to, f.InstallationID, CameraFixture.Entrance, null, (r, i, t) => { found = r; done.Set(); });
            dispatcher.StartSearch(aoi);
            Assert.True(done.WaitOne(60000), "the search did not end");
            dispatcher.KillDispatcher();
            return found ?? new long[0];
        }

        [Fact]
        public void SearchFindsTheChangesInTheRegionWithOneToFourThreads()
        {
            // A minute from x.800 on: with two to four workers, every later slice starts at x.800,
            // so its first frames (x.800, the full second, x.200) are tested with the frames before
            // it, as one worker tests them.
            long from = SearchSetup.RecordedAt(-30 * 60 * 1000);
            from = from - from % 1000 + 800;
            Rectangle digits = SearchSetup.SecondsDigits(f, from + 1200);

            long[] one = search(1, from, from + 60000, digits);
            Assert.NotEmpty(one);
            Assert.All(one, t => Assert.Equal(0, t % 1000));
            for (int threads = 2; threads <= 4; threads++)
                Assert.Equal(one, search(threads, from, from + 60000, digits));

            Assert.Empty(search(3, from, from + 60000, new Rectangle(0, 120, 320, 120)));
        }

        [Fact]
        public void ASecondSearchOfTheSameDispatcherReportsOnlyItsOwnFinds()
        {
            long from = SearchSetup.RecordedAt(-30 * 60 * 1000);
            from = from - from % 1000 + 800;
            Rectangle digits = SearchSetup.SecondsDigits(f, from + 1200);
            var dispatcher = new ISearchDispatcher();

            Assert.NotEmpty(search(1, from, from + 10000, digits, dispatcher));
            Assert.Empty(search(1, from, from + 10000, new Rectangle(0, 120, 320, 120), dispatcher));
        }
    }
}
