using System;
using System.Drawing;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Render
{
    /// <summary>
    /// Image effects on JPEG frames: a static privacy mask on decoded frames, and the 180 degree
    /// rotation 011's tile sets for a camera that cannot rotate, which sends the JPEG frames
    /// through the DirectShow path (stand-in graph) to the sample grabber.
    /// </summary>
    [Collection("Graphs")]
    public class ImageEffectsTests
    {
        private const int W = 64, H = 48;

        private static void WaitFor(System.Func<bool> condition, string what)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                try
                {
                    if (condition())
                        return;
                }
                catch (ArgumentException)
                {
                    // The picture was being replaced while it was read.
                }
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        private static Color Quadrant(Bitmap b, int q)
        {
            return b.GetPixel((q % 2) * W / 2 + W / 4, (q / 2) * H / 2 + H / 4);
        }

        [Fact]
        public void StaticMaskBlacksOutItsRegionAndRotationTurnsThePicture()
        {
            VsPrivacyMask mask = new VsPrivacyMask();
            mask.Enabled = true;
            mask.Mode = PrivacyMaskMode.Static;
            mask.StaticAreas.Add(new UniversalRegionType(UniversalRegionType.RegionType.Rectangle, new Rectangle(0, 0, W / 2, H / 2), W, H));
            using (DShowPicture picture = new DShowPicture(mask))
            {
                picture.SetImageData(new NewImageEventArgs(Pictures.Quadrants(W, H), 1000, FRAME_TYPE.BITMAP, Error.OK));
                WaitFor(() => picture.JPEGinterpolatedPictureBox.Image.Size == new Size(W, H), "the masked frame");
                Bitmap shown = (Bitmap)picture.GetImage();
                Assert.True(Pictures.Near(Color.Black, Quadrant(shown, 0), 0), "masked quadrant is " + Quadrant(shown, 0));
                for (int q = 1; q < 4; q++)
                    Assert.True(Pictures.Near(Pictures.QuadrantColors[q], Quadrant(shown, q), 0), "quadrant " + q + " is " + Quadrant(shown, q));
            }

            using (DShowPicture picture = new DShowPicture(new VsPrivacyMask()))
            {
                picture.Rotate180 = true;
                picture.SetImageData(new NewImageEventArgs(Pictures.Jpeg(Pictures.Quadrants(W, H)), 1000, FRAME_TYPE.JPEG, Error.OK));
                WaitFor(() => picture.solneDorVideo1.myVideoGraph.MySampleNew, "the grabbed frame");
                Bitmap shown = (Bitmap)picture.GetImage();
                Assert.Equal(new Size(W, H), shown.Size);
                for (int q = 0; q < 4; q++)
                    Assert.True(Pictures.Near(Pictures.QuadrantColors[3 - q], Quadrant(shown, q), 16), "quadrant " + q + " is " + Quadrant(shown, q));
            }
        }
    }
}
