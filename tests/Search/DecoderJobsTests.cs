using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using SolneDor.IVS;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Search
{
    /// <summary>
    /// 008's decoder objects against the core-server stand-in's cameras: the single-image archive
    /// handler 021 hands out, and the live and archive decoder objects.
    /// </summary>
    [Collection("CoreServer")]
    public class DecoderJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly StreamingProtocolType protocol = Configuration.Conf.StreamingProtocol;

        public DecoderJobsTests(CameraFixture fixture)
        {
            f = fixture;
            SearchSetup.UseStreamingPort();
        }

        public void Dispose()
        {
            Configuration.Conf.StreamingProtocol = protocol;
        }

        [Fact]
        public void SingleImageHandlerStepsThroughTheRecording()
        {
            using (ISingleImageArchiveHandler h = ISingleImageHandlerFactory.CreateISingleImageArchiveHandler())
            {
                Assert.Equal(Error.OK, h.Init(f.InstallationID, CameraFixture.CarPark));
                long at = SearchSetup.RecordedAt(-10 * 60 * 1000);
                IImageWithTimestamp img;
                Assert.Equal(Error.OK, h.GetArchiveImage(TimeUtils.LongToDateTime(at + 50), StepDirection.Nearest, out img));
                Assert.Equal(TimeUtils.LongToDateTime(at), img.Timestamp);
                Assert.Equal(new Size(320, 240), img.Image.Size);
                Assert.Equal(Error.OK, h.GetArchiveImage(img.Timestamp, StepDirection.Next, out img));
                Assert.Equal(TimeUtils.LongToDateTime(at + 200), img.Timestamp);
                Assert.Equal(Error.OK, h.GetArchiveImage(img.Timestamp, StepDirection.Previous, out img));
                Assert.Equal(TimeUtils.LongToDateTime(at), img.Timestamp);

                // An hour after now nothing is recorded: the handler gives up with its error.
                Assert.Equal(Error.Unknown, h.GetArchiveImage(DateTime.UtcNow.AddHours(1), StepDirection.Nearest, out img));
                Assert.Null(img);
            }
        }

        [Fact]
        public void LiveDecoderDeliversDecodedPictures()
        {
            var frames = new List<long>();
            byte[] first = null;
            var live = new LiveDecoder4ServiceObject(SearchSetup.Camera(f, CameraFixture.Entrance));
            try
            {
                Assert.Equal(Error.OK, live.Init());
                live.RegisterForLiveFrames((data, w, h, ts, flip, areas) =>
                {
                    lock (frames)
                    {
                        if (first == null) first = w == 320 && h == 240 ? data : new byte[0];
                        frames.Add(ts);
                    }
                });
                CameraFixture.WaitFor(() => { lock (frames) return frames.Count >= 3; }, 10000, "live pictures");
                lock (frames)
                {
                    Assert.Equal(320 * 240 * 3, first.Length);
                    Assert.True(frames[2] > frames[1] && frames[1] > frames[0]);
                    Assert.InRange(frames[2], SearchSetup.RecordedAt(-5000), SearchSetup.RecordedAt(1000));
                }

                // A decoder error of the camera shows its overlay: video errors wait, audio errors
                // are out of memory.
                System.Reflection.MethodInfo onError = typeof(Decoder4ServiceObject).GetMethod("OnErrorEx", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { typeof(Error) }, null);
                onError.Invoke(live, new object[] { new Error(ErrorCode.DSGetVideoSizeError) });
                Assert.Equal(Overlay.Waiting, live.ShowOverlay);
                onError.Invoke(live, new object[] { new Error(ErrorCode.DSRenderAudioError) });
                Assert.Equal(Overlay.OutOfMemory, live.ShowOverlay);
            }
            finally
            {
                live.Dispose();
            }
        }

        [Fact]
        public void ArchiveDecoderDeliversTheFramesOfASpan()
        {
            long from = SearchSetup.RecordedAt(-20 * 60 * 1000);
            var archive = new ArchiveDecoder4ServiceObject(SearchSetup.Camera(f, CameraFixture.CarPark));
            try
            {
                Assert.Equal(Error.OK, archive.Init());
                CameraFixture.WaitFor(() => archive.camera.Connected, 10000, "the camera");
                archive.RequestFrames(() => { }, new ArrayList { FRAME_TYPE.JPEG }, -1, from, from + 3000);
                var times = new List<long>();
                ImageCollectionData frame = null;
                CameraFixture.WaitFor(() =>
                {
                    // Drained, once the last (empty) packet has come: as ISearchModul reads it.
                    bool complete = archive.RequestedPacketsComplete;
                    while ((frame = archive.MyDecodedImageBuffer.ConsumeImage()) != null)
                    {
                        Assert.Equal(320 * 240 * 3, frame.ImageArray.Length);
                        times.Add(frame.timestamp);
                    }
                    return complete;
                }, 10000, "the span's frames");
                var expected = new List<long>();
                for (long t = from; t <= from + 3000; t += 200)
                    expected.Add(t);
                Assert.Equal(expected, times);
            }
            finally
            {
                archive.Dispose();
            }
        }
    }
}
