using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using DirectShowLib;
using DirectShowLib.StandIn;
using SolneDor.IVS;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using Xunit;

namespace SolneDor.Tests.Render
{
    /// <summary>
    /// The graph path on the DirectShow stand-in (no codec: the decoders hand on black frames and
    /// silence): compressed frames pushed to a DShowPicture build and run their graphs.
    /// </summary>
    // One collection: the stand-in's list of created graphs is shared.
    [Collection("Graphs")]
    public class GraphPathTests
    {
        private const int W = 352, H = 288;

        /// <summary> A compressed frame as 006 hands it on: size, format code, header and frame. </summary>
        private static NewImageEventArgs Compressed(int frameType, int format, long ts, byte[] payload)
        {
            byte[] data = new byte[16 + payload.Length];
            data[0] = W >> 8; data[1] = W & 0xFF;
            data[2] = H >> 8; data[3] = H & 0xFF;
            data[4] = (byte)format;
            // Length of the first part (here the whole payload), then of a second part (none).
            data[8] = (byte)(payload.Length >> 24); data[9] = (byte)(payload.Length >> 16);
            data[10] = (byte)(payload.Length >> 8); data[11] = (byte)payload.Length;
            Array.Copy(payload, 0, data, 12, payload.Length);
            return new NewImageEventArgs(data, ts, frameType, Error.OK);
        }

        /// <summary> An audio frame: format code, then the length of its data at offset 8. </summary>
        private static NewImageEventArgs Audio(long ts, byte[] payload)
        {
            byte[] data = new byte[12 + payload.Length];
            data[4] = (byte)AudioCodec.G711U;
            data[10] = (byte)(payload.Length >> 8); data[11] = (byte)payload.Length;
            Array.Copy(payload, 0, data, 12, payload.Length);
            return new NewImageEventArgs(data, ts, FRAME_TYPE.AUDIO, Error.OK);
        }

        private static void WaitFor(System.Func<bool> condition, string what)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        private static Filter Find(FilterGraph graph, string name)
        {
            IBaseFilter f;
            Assert.True(graph.FindFilterByName(name, out f) == 0, name + " is not in the graph: " + string.Join(", ", graph.FilterNames));
            return (Filter)f;
        }

        [Fact]
        public void H264AndG711BuildTheirGraphsRunAndStop()
        {
            FilterGraph[] before = FilterGraph.Created;
            using (DShowPicture picture = new DShowPicture(new VsPrivacyMask()))
            {
                picture.Selected = true;
                long ts = 1000000;
                picture.SetImageData(Compressed(FRAME_TYPE.MPEG4_IFRAME, (int)SolneDorMediaFormat.H264_HIGH_PROFILE, ts, new byte[] { 0, 0, 0, 1, 0x65, 1 }), false);
                FilterGraph video = FilterGraph.Created.Except(before).Single();
                const string source = "GenericSampleSourceFilter(@SolneDor GraphControl)", decoder = "MainConceptH264Decoder@SolneDor GraphControl)";
                Assert.Equal(new[] { source, decoder, "Video Renderer" }, video.FilterNames);
                Assert.Equal(new[] { source + " -> " + decoder, decoder + " -> Video Renderer" }, video.Connections);
                Assert.True(video.Running);
                for (int i = 1; i <= 12; i++)
                    picture.SetImageData(Compressed(FRAME_TYPE.MPEG4_PFRAME, (int)SolneDorMediaFormat.H264_HIGH_PROFILE, ts + 40 * i, new byte[] { 0, 0, 0, 1, 0x41, (byte)i }), true);
                ImageHandler handler = picture.solneDorVideo1.myVideoGraph.MyImageHandler;
                WaitFor(() => Find(video, "Video Renderer").ReceivedSamples == 13, "13 decoded frames");
                Assert.Equal(13, Find(video, decoder).ReceivedSamples);
                Assert.Equal(ts + 40 * 12, handler.MyTimeStampTracker.LastDeliveredTimestamp);

                // Audio waits until the video handler has delivered more than 10 frames.
                picture.SetImageData(Compressed(FRAME_TYPE.MPEG4_PFRAME, (int)SolneDorMediaFormat.H264_HIGH_PROFILE, ts + 40 * 13, new byte[] { 0, 0, 0, 1, 0x41, 13 }), true);
                picture.SetImageData(Audio(ts + 40 * 13, new byte[160]), true);
                FilterGraph audio = FilterGraph.Created.Except(before).Except(new[] { video }).Single();
                const string audioSource = "GenericAduioSampleSourceFilter(@SolneDor GraphControl)", g711 = "G711 Decoder(@SolneDor GraphControl)";
                Assert.Equal(new[] { audioSource + " -> " + g711, g711 + " -> Audio Renderer" }, audio.Connections);
                WaitFor(() => Find(audio, "Audio Renderer").ReceivedSamples == 1, "the decoded audio");

                picture.StopEx();
                Assert.Null(picture.solneDorVideo1.myVideoGraph);
                Assert.False(video.Running);
                Assert.False(audio.Running);
                Assert.True(handler.Stop);
            }
        }

        [Fact]
        public void JpegRefusedAtTheGraphLimitIsShownOnceTheLimitIsLifted()
        {
            const int w = 64, h = 48;
            SolneDorFrameData frame = new SolneDorFrameData { FrameData = Pictures.Jpeg(Pictures.Quadrants(w, h)), FrameType = FRAME_TYPE.JPEG, TimeStamp = 1000, Imagewidth = w, Imageheight = h, VideoSource = VideoSource.DefaultMJPEG, Continue = true };
            FilterGraph[] before = FilterGraph.Created;
            int max = SolneDorVideo.MaxNumberOfFilterGraphs;
            // No OnError subscriber; this video counts its graphs against the limit.
            using (SolneDorVideo video = new SolneDorVideo())
            {
                typeof(SolneDorVideo).GetField("UseMaxNumberOfVideoWindows", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(video, true);
                video.Init(VideoSource.DefaultMJPEG, w, h, false, false, false, new VsPrivacyMask(), ImageEffectsFlags.None, "test");
                try
                {
                    SolneDorVideo.MaxNumberOfFilterGraphs = 0;
                    video.PushNewVideoSample(frame, ImageEffectsFlags.None);
                    Assert.Null(video.myVideoGraph);
                }
                finally
                {
                    SolneDorVideo.MaxNumberOfFilterGraphs = max;
                }

                frame.TimeStamp += 40;
                Assert.Equal(ErrorCode.OK, video.PushNewVideoSample(frame, ImageEffectsFlags.None));
                Assert.NotNull(video.myVideoGraph);
                FilterGraph graph = FilterGraph.Created.Except(before).Single();
                Assert.True(graph.Running);
                WaitFor(() => Find(graph, "Video Renderer").ReceivedSamples == 1, "the frame on the renderer");
            }
        }

        [Fact]
        public void AGraphThatFailsToBuildIsNotCountedAgainstTheLimit()
        {
            const int w = 64, h = 48;
            // MxPEG, as DShowPicture hands it on for a Mobotix camera: GraphControl has no image
            // handler for it, so the graph cannot be built.
            SolneDorFrameData frame = new SolneDorFrameData { FrameData = Pictures.Jpeg(Pictures.Quadrants(w, h)), FrameType = FRAME_TYPE.JPEG, TimeStamp = 1000, Imagewidth = w, Imageheight = h, VideoSource = VideoSource.MxPEG, Continue = true };
            int graphs = SolneDorVideo.NumberOfFilterGraphs;
            using (SolneDorVideo video = new SolneDorVideo())
            {
                video.Init(VideoSource.MxPEG, w, h, false, false, false, new VsPrivacyMask(), ImageEffectsFlags.None, "test");
                Assert.NotEqual(ErrorCode.OK, video.PushNewVideoSample(frame, ImageEffectsFlags.None));
            }
            // Dispose stopped the video: the failed graph's slot is given back once only.
            Assert.Equal(graphs, SolneDorVideo.NumberOfFilterGraphs);
        }

        [Fact]
        public void AnAviExportWhoseSecondStreamHasNoImageHandlerFailsToBuild()
        {
            // A JPEG recording with a second stream that AviExportHandler's analyser reads as H261:
            // the AVI export has no image handler for it. The graph is set up as DefaultServicePicture
            // does for an AVI export; it reports the failure, and disposing it does not throw.
            ExportVideoSetupData export = new ExportVideoSetupData { ExportAviFile = true, Encoder = "", ContainerFormat = "avi", CamName = "test" };
            export.ExportFilename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".avi");
            export.VideoGraphSetupData = new VideoGraphSetupData { myVideoSource = VideoSource.DefaultMJPEG, myVideoDestination = VideoDestination.AVIFile, InitAsService = true, samplewidth = W, sampleheight = H };
            export.VideoGraphSetupData.AdditionalVideoGraphSetupData = new[] { new AdditionalVideoGraphSetupData { myVideoSource = VideoSource.H261, samplewidth = 640, sampleheight = 480 } };
            using (ExportGraphEx graph = new ExportGraphEx())
                Assert.Equal(ErrorCode.DSSetupGraphError, graph.InitExportGraphControl(export));
            System.IO.File.Delete(export.ExportFilename);
        }
    }
}
