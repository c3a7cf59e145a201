using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.RegionSelection;
using Xunit;

namespace SolneDor.Tests.ImageProcessing
{
    public class PrivacyMaskTests
    {
        /// <summary>A grey frame with a person-sized block at (30..59, 30..59) whose texture gets through frame by frame.</summary>
        private static byte[] Frame(int w, int h, bool withPerson)
        {
            var f = new byte[w * h * 3];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    bool person = withPerson && x >= 30 && x < 60 && y >= 30 && y < 60;
                    for (int c = 0; c < 3; c++)
                    {
                        f[(y * w + x) * 3 + c] = person ? (byte)((x * 37 + y * 11 + c * 50) % 100) : (byte)128;
                    }
                }
            }
            return f;
        }

        private static bool InPerson(int x, int y)
        {
            return x >= 30 && x < 60 && y >= 30 && y < 60;
        }

        [Fact]
        public void MotionBlurPixelatesExactlyTheMovingBlocks()
        {
            const int w = 160, h = 120;
            var frame = Frame(w, h, true);
            var mask = new VsPrivacyMask { PrivacySensibility = 1, PrivacySize = 1, PrivacyDuration = 1 };

            var blurred = new PrMatrixRGB().BlurMotionOptimized((byte[])frame.Clone(), 1000, w, h, mask);

            // 120 rows at size 1 give blocks of 3x3 pixels; a moving block takes its centre's colour.
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 3;
                    int source = InPerson(x, y) ? ((y / 3 * 3 + 1) * w + x / 3 * 3 + 1) * 3 : i;
                    Assert.Equal(frame[source + 2], blurred[i + 2]);
                }
            }
            Assert.NotEqual(frame, blurred);
        }

        [Fact]
        public void BlueBoxModeGoesOnShowingNewFramesOnASteadyStream()
        {
            const int w = 160, h = 120;
            var imaging = new PrMatrixRGB { privacySpecialFeature = "bluebox" };
            var mask = new VsPrivacyMask();
            var still = Frame(w, h, false);

            // Two still frames fill the history; from the third on, frames arrive every 40 time
            // units and the person appears after the first shown one.
            imaging.BlurMotionOptimized((byte[])still.Clone(), 0, w, h, mask);
            imaging.BlurMotionOptimized((byte[])still.Clone(), 40, w, h, mask);
            var first = imaging.BlurMotionOptimized((byte[])still.Clone(), 80, w, h, mask);
            byte[] last = null;
            for (long t = 120; t <= 1200; t += 40)
            {
                last = imaging.BlurMotionOptimized(Frame(w, h, true), t, w, h, mask);
            }

            Assert.NotNull(first);
            Assert.NotEqual(first, last);
        }

        [Fact]
        public void OfficeMaskGreysWhatDiffersFromTheReferenceImage()
        {
            const int w = 120, h = 90;
            var mask = new VsPrivacyMask { ReferenceImage = Png(Frame(w, h, false), w, h) };
            var frame = Frame(w, h, true);
            var office = new PrMatrixRGB();

            byte[] result = null;
            for (int t = 0; result == null && t < 3; t++)
            {
                result = office.BlurMotionOptimizedOffice((byte[])frame.Clone(), t * 40, w, h, mask, false);
            }

            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 3;
                    if (InPerson(x, y))
                    {
                        Assert.True(result[i] == result[i + 1] && result[i + 1] == result[i + 2]);
                    }
                    else
                    {
                        Assert.Equal(frame[i + 1], result[i + 1]);
                    }
                }
            }
            Assert.NotEqual(frame, result);
        }

        [Fact]
        public void StaticMaskPaintsTheRegionsOfTheMaskAndNothingWithoutOne()
        {
            const int w = 40, h = 30;
            var mask = new VsPrivacyMask { MaskColor = Color.FromArgb(255, 0, 0, 255), TransparencyLevel = 0 };
            mask.StaticAreas.Add(new UniversalRegionType(UniversalRegionType.RegionType.Rectangle, new Rectangle(5, 5, 10, 10), w, h));
            mask.StaticMaskByteArray = RegionSelectionForm.CalculateMask(mask.StaticAreas, w, h, false, true);

            var image = PrMatrixRGB.ApplyStaticMask(Filled(w, h), mask);
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), image.GetPixel(5, 15));
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), image.GetPixel(16, 10));
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), image.GetPixel(10, 4));

            // No static area gives a one-byte mask: the frame stays as it is.
            mask.StaticMaskByteArray = RegionSelectionForm.CalculateMask(new UniversalRegionTypeCollection(), w, h, false, true);
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), PrMatrixRGB.ApplyStaticMask(Filled(w, h), mask).GetPixel(10, 10));
        }

        private static Bitmap Filled(int w, int h)
        {
            var b = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(10, 20, 30));
            }
            return b;
        }

        private static byte[] Png(byte[] frame, int w, int h)
        {
            using (var image = PrMatrixRGB.ArrayToImageEx(frame, false, w, h))
            using (var png = new MemoryStream())
            {
                image.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }
    }
}
