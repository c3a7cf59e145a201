using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using SolneDor.IVS.RegionSelection;
using Xunit;
using RegionType = SolneDor.IVS.Globals.UniversalRegionType.RegionType;

namespace SolneDor.Tests.ImageProcessing
{
    public class RegionSelectionTests
    {
        private const int W = 80, H = 60;

        private static UniversalRegionTypeCollection Regions(params UniversalRegionType[] regions)
        {
            var c = new UniversalRegionTypeCollection();
            foreach (var r in regions)
            {
                c.Add(r);
            }
            return c;
        }

        private static bool Set(byte[] mask, int x, int y)
        {
            return mask[(y * W + x) * 3] == 255;
        }

        private static void Mouse(Control c, string handler, int x, int y)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void EditorOverAnImageTakesRegionsAndHandsThemBack()
        {
            using (var form = new RegionSelectionForm())
            {
                form.setOriginalImage(new Bitmap(320, 240));
                // A polygon stored at 640x480, as a caller hands in a saved area of interest.
                form.AOI = Regions(new UniversalRegionType(RegionType.Polygon,
                    new[] { new Point(20, 20), new Point(200, 20), new Point(20, 200) }, 640, 480));
                UniversalRegionTypeCollection handedBack = null;
                form.showAsPseudoControl(r => handedBack = r);

                // The user drags a rectangle over the picture, in the box's own coordinates.
                var box = (PictureBox)form.Controls.Find("pictureBoxMain", true)[0];
                Mouse(box, "OnMouseDown", 300, 200);
                Mouse(box, "OnMouseUp", 400, 300);
                ((System.Windows.Forms.Button)form.Controls.Find("buttonDone", true)[0]).PerformClick();

                Assert.Equal(2, handedBack.Count);
                Assert.Equal(new[] { new Point(10, 10), new Point(100, 10), new Point(10, 100) }, handedBack[0].mypoints);
                double sx = 320.0 / box.Width, sy = 240.0 / box.Height;
                var drawn = handedBack[1];
                Assert.Equal(RegionType.Rectangle, drawn.Type);
                Assert.Equal(Rectangle.FromLTRB((int)(sx * 300), (int)(sy * 200), (int)(sx * 400), (int)(sy * 300)), drawn.myrect);
                Assert.Equal(320, drawn.ResolutionX);
            }
        }

        [Fact]
        public void MasksHaveTheShapesOfTheRegionsScaledToTheFrame()
        {
            // Stored at twice the frame size: the mask scales them down.
            var mask = RegionSelectionForm.CalculateMask(Regions(
                new UniversalRegionType(RegionType.Rectangle, new Rectangle(20, 20, 40, 20), 160, 120),
                new UniversalRegionType(RegionType.Ellipse, new Rectangle(80, 0, 80, 60), 160, 120),
                new UniversalRegionType(RegionType.Polygon, new[] { new Point(0, 80), new Point(60, 80), new Point(0, 118) }, 160, 120)),
                W, H);

            Assert.Equal(W * H * 3, mask.Length);
            // Rectangle (10,10,20,10): its outline is drawn too, so both edges are in.
            Assert.True(Set(mask, 10, 10) && Set(mask, 30, 20) && Set(mask, 20, 15));
            Assert.False(Set(mask, 9, 15) || Set(mask, 31, 15) || Set(mask, 20, 21));
            // Ellipse in (40,0,40,30): centre in, corners of its box out.
            Assert.True(Set(mask, 60, 15) && Set(mask, 41, 15));
            Assert.False(Set(mask, 41, 1) || Set(mask, 78, 28));
            // Triangle (0,40) (30,40) (0,59).
            Assert.True(Set(mask, 5, 45));
            Assert.False(Set(mask, 25, 55));
        }

        [Fact]
        public void MagicWandRegionMaskIsScaledToTheFrame()
        {
            // Stored at twice the frame size, like the polygon above: (40,40) (79,40) (79,59).
            var mask = RegionSelectionForm.CalculateMask(Regions(new UniversalRegionType(RegionType.Magic,
                new[] { new Point(80, 80), new Point(158, 80), new Point(158, 118) }, 160, 120)), W, H);

            Assert.True(Set(mask, 75, 45));
            Assert.False(Set(mask, 45, 55));
        }

        [Fact]
        public void PolygonModeWithoutAnImageIgnoresMouseMoves()
        {
            using (var form = new RegionSelectionForm())
            {
                form.AreaOfInterestMode = 1;
                var box = (PictureBox)form.Controls.Find("pictureBoxMain", true)[0];
                Mouse(box, "OnMouseMove", 10, 10);
                Assert.Null(box.Image);
            }
        }

        [Fact]
        public void MaskFlipsRowsAndDrawsOnlyOutlinesWithoutFill()
        {
            var rect = new UniversalRegionType(RegionType.Rectangle, new Rectangle(10, 5, 20, 10), W, H);

            var flipped = RegionSelectionForm.CalculateMask(Regions(rect), W, H, true, true);
            Assert.True(Set(flipped, 20, H - 1 - 5) && Set(flipped, 20, H - 1 - 10));
            Assert.False(Set(flipped, 20, 10));

            var outline = RegionSelectionForm.CalculateMask(Regions(rect), W, H, false, false);
            Assert.True(Set(outline, 10, 10) && Set(outline, 20, 5) && Set(outline, 30, 15));
            Assert.False(Set(outline, 20, 10));

            Assert.Single(RegionSelectionForm.CalculateMask(new UniversalRegionTypeCollection(), W, H));
        }

        [Fact]
        public void PolygonMaskFollowsTheEvenOddRule()
        {
            // A pentagram: its inner pentagon is crossed twice and stays out, its points are in.
            var star = new[] { new Point(40, 2), new Point(58, 57), new Point(11, 23), new Point(69, 23), new Point(22, 57) };
            var mask = RegionSelectionForm.CalculateMask(Regions(new UniversalRegionType(RegionType.Polygon, star, W, H)), W, H);

            Assert.False(Set(mask, 40, 35));
            Assert.True(Set(mask, 40, 12));
            Assert.True(Set(mask, 20, 24));
        }
    }
}
