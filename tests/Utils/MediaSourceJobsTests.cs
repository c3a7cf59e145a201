using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Utils
{
    /// <summary>
    /// The archive jobs of a camera as 021's VideoManagement and 005's archive panels run them
    /// through MediaSourceProxy: alarm recordings, recording ranges, write protection and content
    /// statistics, against the core-server stand-in's recording service.
    /// </summary>
    [Collection("CoreServer")]
    public class MediaSourceJobsTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public MediaSourceJobsTests(CameraFixture fixture)
        {
            f = fixture;
        }

        private readonly long now = TimeUtils.NowAsLong / 200 * 200;

        /// <summary> A recorded time this many seconds before the test began, on the 200 ms frame grid. </summary>
        private long ago(int seconds)
        {
            return now - seconds * 1000L;
        }

        [Fact]
        public void StartedAndMarkedAlarmRecordingsAreFoundBySpanAndByAlarmID()
        {
            MediaSourceProxy msp = new MediaSourceProxy(f.Entity(CameraFixture.Entrance));
            long started = 0;
            Assert.Equal(Error.OK, msp.StartAlarmRecording(5000, 2000, ref started));
            long start = ago(40), stop = ago(30), marked = 4711;
            Assert.Equal(Error.OK, msp.MarkAlarmRecording(ref start, ref stop, ref marked));
            Assert.Equal(4711L, marked);

            List<IRecording> all;
            Assert.Equal(Error.OK, msp.GetAlarmRecordingIDs(DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1), out all));
            Assert.Equal(new[] { marked, started }, all.Select(r => r.RecordingID).ToArray());
            Assert.True(all.All(r => r.IsAlarmRecording && r.EntityID == CameraFixture.Entrance));
            Assert.Equal(new[] { ago(40), ago(30) }, new[] { TimeUtils.DateTimeToLong(all[0].Start), TimeUtils.DateTimeToLong(all[0].Stop) });
            List<IRecording> older;
            Assert.Equal(Error.OK, msp.GetAlarmRecordingIDs(DateTime.Now.AddSeconds(-45), DateTime.Now.AddSeconds(-20), out older));
            Assert.Equal(new[] { marked }, older.Select(r => r.RecordingID).ToArray());

            Range range;
            Assert.Equal(Error.OK, msp.GetAlarmRecordingForAlarmID(started, out range));
            Assert.True(range.IsRecording);
            Assert.InRange(range.Stop - range.Start, 6900, 7100);
            Error unknown = msp.GetAlarmRecordingForAlarmID(999999, out range);
            Assert.Equal(ErrorCode.MDSSeqInfoNotAvailable, unknown.Code);
            Assert.Same(Range.NoRecordingRange, range);
        }

        [Fact]
        public void UpdateRangesMergesTheAlarmRangesAndCumulatesThemWithTheNormalRecording()
        {
            MediaSourceProxy msp = new MediaSourceProxy(f.Entity(CameraFixture.CarPark));
            // Two overlapping spans and one 500 ms after them make one alarm range; one apart.
            long[][] spans = { new[] { ago(300), ago(295) }, new[] { ago(296), ago(291) }, new[] { ago(291) + 500, ago(288) }, new[] { ago(280), ago(275) } };
            List<long> ids = new List<long>();
            foreach (long[] s in spans)
            {
                long id = 0, a = s[0], b = s[1];
                Assert.Equal(Error.OK, msp.MarkAlarmRecording(ref a, ref b, ref id));
                ids.Add(id);
            }
            ManualResetEvent updated = new ManualResetEvent(false);
            msp.RangesUpdated += m => updated.Set();

            Assert.Equal(Error.OK, msp.UpdateRanges());

            Assert.True(msp.RangesValid);
            Range normal = Assert.Single(msp.GetNormalRanges());
            Assert.InRange(normal.Stop, TimeUtils.NowAsLong - 2000, TimeUtils.NowAsLong + 1000);
            Assert.True(normal.Start < ago(3000));
            Assert.Equal(new[] { ago(300), ago(288), ago(280), ago(275) },
                msp.GetAlarmRanges().SelectMany(r => new[] { r.Start, r.Stop }).ToArray());
            Range all = Assert.Single(msp.GetCumulatedRanges());
            Assert.Equal(normal.Start, all.Start);

            // The alarm instances arrive afterwards and are matched onto the merged ranges.
            Assert.True(updated.WaitOne(10000));
            Assert.Equal(ids, msp.GetAvailableScenarios());
            Assert.Equal(3, msp.GetAlarmRanges()[0].AlarmRecordingInfos.Count);
        }

        [Fact]
        public void WriteProtectionIsSetJoinedListedAndRemoved()
        {
            MediaSourceProxy msp = new MediaSourceProxy(f.Entity(CameraFixture.YardPTZ));
            long start = ago(600), stop = ago(590);
            Assert.Equal(Error.OK, msp.SetWriteProtection(ref start, ref stop));
            long start2 = ago(595), stop2 = ago(580);
            Assert.Equal(Error.OK, msp.SetWriteProtection(ref start2, ref stop2));
            long before = 0, beforeStop = 1000;
            Assert.Equal(ErrorCode.MDSWriteProtectionNoData, msp.SetWriteProtection(ref before, ref beforeStop).Code);

            List<Range> listed = null;
            Error listError = Error.Unknown;
            msp.BeginListWriteProtections((e, l) => { listError = e; listed = l; }, 0, TimeUtils.NowAsLong);
            CameraFixture.WaitFor(() => listed != null, 5000, "the protected spans");
            Assert.Equal(Error.OK, listError);
            Range joined = Assert.Single(listed);
            Assert.Equal(new[] { ago(600), ago(580) }, new[] { joined.Start, joined.Stop });

            Assert.Equal(Error.OK, msp.RemoveWriteProtection(joined.Start, joined.Stop));
            Assert.Equal(Error.OK, msp.ListWriteProtections(0, TimeUtils.NowAsLong, out listed));
            Assert.Empty(listed);
            Assert.Equal(ErrorCode.MDSWriteProtectionNoData, msp.RemoveWriteProtection(joined.Start, joined.Stop).Code);
        }

        [Fact]
        public void RtspInformationIsStoredReadAndRemoved()
        {
            MediaSourceProxy msp = new MediaSourceProxy(f.Entity(CameraFixture.CarPark));
            Assert.Equal(Error.OK, msp.SetRTSPInfo(42, "rtsp://127.0.0.1:554/car-park"));
            string rtsp;
            Assert.Equal(Error.OK, msp.GetRTSPInfo(42, out rtsp));
            Assert.Equal("rtsp://127.0.0.1:554/car-park", rtsp);
            Assert.Equal(Error.OK, msp.RemoveRTSPInfo(42));
            // A failed read answers the server's error, without a string.
            Assert.Equal(ErrorCode.MDSSeqInfoNotAvailable, msp.GetRTSPInfo(42, out rtsp).Code);
            Assert.Null(rtsp);
        }

        [Fact]
        public void ContentFrameStatisticCountsTheRecordedFramesOfTheSpan()
        {
            MediaSourceProxy msp = new MediaSourceProxy(f.Entity(CameraFixture.Entrance));
            ContentFrameStatistic stat;
            Assert.Equal(Error.OK, msp.GetContentFrameStatistic(ago(20), ago(15), out stat));
            // A frame every 200 ms, both ends included.
            Assert.Equal(26, stat.VideoFramesReceived);
            Assert.Equal(26, stat.VideoFramesStored);
            Assert.Equal(0, stat.AudioFramesReceived);
            Assert.Equal(TimeSpan.FromSeconds(5), stat.Timerange);
            Assert.InRange(stat.DataReceived, 26 * 1000L, 26 * 100000L);

            Assert.Equal(Error.OK, msp.GetContentFrameStatistic(ago(7300), ago(7200), out stat));
            Assert.Equal(0, stat.VideoFramesReceived);
            Assert.Equal(0L, stat.DataReceived);
        }
    }
}
