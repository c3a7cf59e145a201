using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Render
{
    /// <summary> The camera-side motion-detection mask: a grid of cells over the picture. </summary>
    public class MotionDetectionMaskTests
    {
        private static Point[] Armed(MotionDetectionMask mask)
        {
            ArrayList armed;
            mask.GetArmedAreas(out armed);
            return armed.Cast<Point>().ToArray();
        }

        [Fact]
        public void PictureArmsTheCellsDraggedOverAndPaintsTheFiredOnes()
        {
            using (DShowPicture picture = new DShowPicture(new VsPrivacyMask()))
            {
                picture.Size = new Size(200, 100);
                PictureBox box = picture.JPEGinterpolatedPictureBox;
                Assert.Equal(new Size(200, 100), box.ClientSize);
                Assert.True(picture.EnableMotionDetectionMask(2, 4, new ArrayList { new Point(3, 1) }));

                // A drag with the left button over the top-left cell arms it.
                picture.dShowPictureBox_MouseMove(box, new MouseEventArgs(MouseButtons.Left, 0, 10, 10, 0));
                Assert.True(picture.MotionDetectionMaskModified);
                ArrayList armed;
                Assert.True(picture.GetMotionDetectionArmedMask(out armed));
                Assert.Equal(new[] { new Point(0, 0), new Point(3, 1) }, armed.Cast<Point>().ToArray());

                Assert.True(picture.SetMotionDetectionFiredMask(new ArrayList { new Point(3, 1) }));
                using (Bitmap shown = new Bitmap(200, 100))
                {
                    box.DrawToBitmap(shown, new Rectangle(0, 0, 200, 100));
                    Color fired = shown.GetPixel(175, 75), armedOnly = shown.GetPixel(25, 25);
                    Assert.True(fired.R > fired.G + 60, "fired cell is " + fired);
                    Assert.False(armedOnly.R > armedOnly.G + 60, "armed cell is " + armedOnly);
                }
            }
        }

        [Fact]
        public void CellsAreHitByIntegerGridAndSetsReplaceTheArmedCells()
        {
            // 100 x 50 in 3 columns: cells 33 wide, the last one 34; the strip past 99 is no cell.
            MotionDetectionMask mask = new MotionDetectionMask(new Rectangle(0, 0, 100, 50), 2, 3);
            Assert.True(mask.DoMarking(new MouseEventArgs(MouseButtons.Left, 1, 98, 49, 0)));
            Assert.Equal(new[] { new Point(2, 1) }, Armed(mask));
            Assert.False(mask.DoMarking(new MouseEventArgs(MouseButtons.Left, 1, 99, 10, 0)));
            // Marking an armed cell again changes nothing; the right button disarms.
            Assert.False(mask.DoMarking(new MouseEventArgs(MouseButtons.Left, 1, 97, 30, 0)));
            Assert.True(mask.DoMarking(new MouseEventArgs(MouseButtons.Right, 1, 97, 30, 0)));
            Assert.Empty(Armed(mask));
            Assert.True(mask.Modified);

            // Loading a set replaces the armed cells, skips cells outside the grid and clears Modified.
            mask.SetArmedAreas(new ArrayList { new Point(0, 0), new Point(5, 0), new Point(1, 1) });
            Assert.Equal(new[] { new Point(0, 0), new Point(1, 1) }, Armed(mask));
            Assert.False(mask.Modified);
        }
    }
}
