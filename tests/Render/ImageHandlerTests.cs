using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DirectShowLib;
using DirectShowLib.StandIn;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using Xunit;

namespace SolneDor.Tests.Render
{
    /// <summary>
    /// The image handlers as GraphControl joins them: frames pushed to the graph, samples filled
    /// when the source filter asks (here asked by hand, the graph not running).
    /// </summary>
    // One collection: the stand-in's list of created graphs is shared.
    [Collection("Graphs")]
    public class ImageHandlerTests
    {
        private static GraphControl Graph(VideoSource source, int width, int height)
        {
            VideoGraphSetupData setup = new VideoGraphSetupData();
            setup.CamName = "test";
            setup.myVideoSource = source;
            setup.samplewidth = width;
            setup.sampleheight = height;
            setup.myVideoDestination = VideoDestination.NullRenderer;
            setup.MyPrivacyMask = new VsPrivacyMask();
            GraphControl gc = new GraphControl();
            Assert.Equal(ErrorCode.OK, gc.InitVideoGraphControl(setup));
            gc.StartHandler();
            return gc;
        }

        private static SolneDorFrameData Frame(byte[] data, int type, long ts, int width, int height, VideoSource source)
        {
            SolneDorFrameData f = new SolneDorFrameData();
            f.FrameData = data;
            f.FrameType = type;
            f.TimeStamp = ts;
            f.Imagewidth = width;
            f.Imageheight = height;
            f.VideoSource = source;
            f.Continue = true;
            return f;
        }

        /// <summary> Asks the handler for one sample, as the source filter does. </summary>
        private static byte[] Sample(ImageHandler handler, int size, out int hr)
        {
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                MediaSample sample = new MediaSample(buffer, size);
                hr = handler.SampleCallback(sample);
                return sample.ToArray();
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void MjpegFrameDecodesToBottomUpRgb24()
        {
            const int w = 64, h = 48;
            using (GraphControl gc = Graph(VideoSource.DefaultMJPEG, w, h))
            {
                byte[] jpeg = Pictures.Jpeg(Pictures.Quadrants(w, h));
                Assert.Equal(ErrorCode.OK, gc.PushNewSample(Frame(jpeg, FRAME_TYPE.JPEG, 1000, w, h, VideoSource.DefaultMJPEG), 0, 0, ImageEffectsFlags.None));
                byte[] rgb = new byte[0];
                int hr = 0;
                // The first call may only find that the WPF decoder is missing; the frame stays.
                for (int i = 0; i < 3 && rgb.Length == 0; i++)
                    rgb = Sample(gc.MyImageHandler, w * h * 3, out hr);
                Assert.Equal(0, hr);
                Assert.Equal(w * h * 3, rgb.Length);
                for (int q = 0; q < 4; q++)
                {
                    int x = (q % 2) * w / 2 + w / 4, y = (q / 2) * h / 2 + h / 4;
                    int at = ((h - 1 - y) * w + x) * 3;
                    Color c = Color.FromArgb(rgb[at + 2], rgb[at + 1], rgb[at]);
                    Assert.True(Pictures.Near(Pictures.QuadrantColors[q], c, 16), "quadrant " + q + " is " + c);
                }
                Assert.Equal(1000, gc.MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp);
            }
        }

        [Fact]
        public void MjpegFrameThatDoesNotDecodeSendsNoSample()
        {
            const int w = 64, h = 48;
            using (GraphControl gc = Graph(VideoSource.DefaultMJPEG, w, h))
            {
                Assert.Equal(ErrorCode.OK, gc.PushNewSample(Frame(new byte[] { 0xFF, 0xD8, 1, 2, 3 }, FRAME_TYPE.JPEG, 1000, w, h, VideoSource.DefaultMJPEG), 0, 0, ImageEffectsFlags.None));
                int hr;
                // The first call may only find that the WPF decoder is missing; the frame stays.
                for (int i = 0; i < 3 && gc.MyImageHandler.BufferedSamples > 0; i++)
                    Assert.Empty(Sample(gc.MyImageHandler, w * h * 3, out hr));
                Assert.Equal(0, gc.MyImageHandler.BufferedSamples);
                Assert.Equal(0, gc.MyImageHandler.framesDelivered);
            }
        }

        [Fact]
        public void FramesGoOutInPushOrderWithTheirTimestampsUntilTheEndMarker()
        {
            using (GraphControl gc = Graph(VideoSource.DefaultH264, 352, 288))
            {
                ImageHandler handler = gc.MyImageHandler;
                SolneDorFrameData first = Frame(new byte[] { 1, 1 }, FRAME_TYPE.MPEG4_IFRAME, 100, 352, 288, VideoSource.DefaultH264);
                first.Continue = false;
                gc.PushNewSample(first, 0, 0, ImageEffectsFlags.None);
                gc.PushNewSample(Frame(new byte[] { 2 }, FRAME_TYPE.MPEG4_PFRAME, 140, 352, 288, VideoSource.DefaultH264), 0, 0, ImageEffectsFlags.None);
                gc.PushNewSample(Frame(new byte[] { 3, 3, 3 }, FRAME_TYPE.MPEG4_PFRAME, 180, 352, 288, VideoSource.DefaultH264), 0, 0, ImageEffectsFlags.None);
                gc.PushLastVideoSample();
                Assert.Equal(4, handler.BufferedSamples);

                int hr;
                Assert.Equal(new byte[] { 1, 1 }, Sample(handler, 1000, out hr));
                Assert.Equal(100, handler.MyTimeStampTracker.LastDeliveredTimestamp);
                Assert.Equal(new byte[] { 2 }, Sample(handler, 1000, out hr));
                Assert.Equal(140, handler.LVSTS);
                Assert.Equal(new byte[] { 3, 3, 3 }, Sample(handler, 1000, out hr));
                Assert.Equal(180, handler.MyTimeStampTracker.LastDeliveredTimestamp);
                Assert.False(handler.LastFrameDelivered);
                // The end marker ends the stream (S_FALSE) with an empty sample.
                Assert.Empty(Sample(handler, 1000, out hr));
                Assert.Equal(1, hr);
                Assert.True(handler.LastFrameDelivered);
                Assert.Equal(3, handler.framesDelivered);
            }
        }

        [Fact]
        public void LiveFramesBeyondTheBufferAreDroppedAndWaitForAnIFrame()
        {
            using (GraphControl gc = Graph(VideoSource.DefaultH264, 352, 288))
            {
                // A P-frame before any I-frame is not taken.
                gc.PushNewSample(Frame(new byte[] { 9 }, FRAME_TYPE.MPEG4_PFRAME, 1, 352, 288, VideoSource.DefaultH264), 0, 0, ImageEffectsFlags.None);
                Assert.Equal(0, gc.MyImageHandler.BufferedSamples);
                for (int i = 0; i < 30; i++)
                    gc.PushNewSample(Frame(new byte[] { (byte)i }, i == 0 ? FRAME_TYPE.MPEG4_IFRAME : FRAME_TYPE.MPEG4_PFRAME, 10 + i, 352, 288, VideoSource.DefaultH264), 0, 0, ImageEffectsFlags.None);
                Assert.Equal(25, gc.MyImageHandler.BufferedSamples);
                int hr;
                Assert.Equal(new byte[] { 0 }, Sample(gc.MyImageHandler, 100, out hr));
            }
        }

        [Fact]
        public void FourCifBoschFramesHaveTheirHalfHeightStretchedToFullHeight()
        {
            const int w = 704, h = 576, stride = w * 3;
            using (GraphControl gc = Graph(VideoSource.BoschH263, w, h))
            {
                // One frame through the handler, so the grabber has a delivered timestamp.
                gc.PushNewSample(Frame(new byte[] { 1 }, FRAME_TYPE.MPEG4_IFRAME, 5, w, h, VideoSource.BoschH263), 0, 0, ImageEffectsFlags.None);
                int hr;
                Sample(gc.MyImageHandler, 100, out hr);

                // The decoder's frame: its first h/2 rows hold the field, row y in value y.
                byte[] frame = new byte[stride * h];
                for (int y = 0; y < h / 2; y++)
                    for (int x = 0; x < stride; x++)
                        frame[y * stride + x] = (byte)y;
                IntPtr buffer = Marshal.AllocHGlobal(frame.Length);
                try
                {
                    Marshal.Copy(frame, 0, buffer, frame.Length);
                    ((ISampleGrabberCB)gc).BufferCB(0, buffer, frame.Length);
                    Marshal.Copy(buffer, frame, 0, frame.Length);
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
                for (int y = 0; y < h; y++)
                {
                    Assert.True(frame[y * stride] == (byte)(y / 2) && frame[y * stride + stride - 1] == (byte)(y / 2), "row " + y + " holds " + frame[y * stride]);
                }
            }
        }
    }
}
