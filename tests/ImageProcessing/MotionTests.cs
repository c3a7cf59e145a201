using System.Drawing;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.RegionSelection;
using Xunit;

namespace SolneDor.Tests.ImageProcessing
{
    public class MotionTests
    {
        private const int W = 40, H = 30;

        private static byte[] Frame(byte grey)
        {
            var f = new byte[W * H * 3];
            for (int i = 0; i < f.Length; i++)
            {
                f[i] = grey;
            }
            return f;
        }

        /// <summary>A copy of the frame with the square of side s at (x, y) painted in a colour.</summary>
        private static byte[] WithSquare(byte[] frame, int x, int y, int s)
        {
            var f = (byte[])frame.Clone();
            for (int row = y; row < y + s; row++)
            {
                for (int col = x; col < x + s; col++)
                {
                    int i = (row * W + col) * 3;
                    f[i] = 200; f[i + 1] = 50; f[i + 2] = 20;
                }
            }
            return f;
        }

        private static VideoAnalysisMotionDetectionRegion Region(string name, float threshold, float sensitivity, params PointF[] points)
        {
            return new VideoAnalysisMotionDetectionRegion { Name = name, Threshold = threshold, Sensitivity = sensitivity, Points = points };
        }

        private static MotionDetection Detector(params VideoAnalysisMotionDetectionRegion[] regions)
        {
            var md = new MotionDetection(W, H);
            foreach (var r in regions)
            {
                md.AddRegion(r);
            }
            md.Init(new FilterImage(Frame(100), W, H, 3));
            return md;
        }

        private static readonly VideoAnalysisMotionDetectionRegion Left = Region("left", 0.1f, 0f,
            new PointF(0, 0), new PointF(0.5f, 0), new PointF(0.5f, 1), new PointF(0, 1));
        private static readonly VideoAnalysisMotionDetectionRegion Right = Region("right", 0.1f, 0f,
            new PointF(0.5f, 0), new PointF(1, 0), new PointF(1, 1), new PointF(0.5f, 1));

        [Fact]
        public void Motion4FindsABlockThatMovedUnderTheMask()
        {
            var searcher = new PrMatrixRGB();
            searcher.initThis(W, H);
            // The area of interest is the left half, as the search takes it from the region editor.
            searcher.detectionMask = RegionSelectionForm.CalculateMask(RegionsOf(new Rectangle(0, 0, 19, 29)), W, H);
            var still = Frame(100);
            var moved = WithSquare(still, 5, 5, 6);

            Assert.True(searcher.Motion4(moved, still, still, still, 30, out byte[] marks, out int meanDifference));
            Assert.Equal(255, marks[(7 * W + 7) * 3 + 2]);
            Assert.Equal(0, marks[(3 * W + 7) * 3 + 2]);
            Assert.True(meanDifference > 0);

            Assert.False(searcher.Motion4(still, still, still, still, 30, out marks, out meanDifference));
            Assert.False(searcher.Motion4(WithSquare(still, 25, 5, 6), still, still, still, 30, out marks, out meanDifference));
        }

        [Fact]
        public void MotionDetectionFiresTheRegionOfTheChangeOnlyAndAdaptsItsBackground()
        {
            var md = Detector(Left, Right);
            var changed = WithSquare(Frame(100), 5, 5, 10);

            var first = md.Apply(new FilterImage(changed, W, H, 3));
            Assert.True(first[0].OverThreshold);
            Assert.False(first[1].OverThreshold);
            Assert.Equal(0f, first[1].Value);

            // The background moves 2 per channel and frame towards the frames, so a change that
            // stays becomes background.
            SolneDor.IVS.PRImageProcessing.MotionDetectionResult[] last = null;
            for (int i = 0; i < 60; i++)
            {
                last = md.Apply(new FilterImage(changed, W, H, 3));
            }
            Assert.False(last[0].OverThreshold);
        }

        [Fact]
        public void RegionThresholdAndSensitivityDecide()
        {
            var changed = WithSquare(Frame(100), 5, 5, 10);
            // 100 changed pixels of the 580 in the left half.
            var share = Detector(Region("half", 0.5f, 0f, Left.Points)).Apply(new FilterImage(changed, W, H, 3))[0];
            Assert.False(share.OverThreshold);
            Assert.InRange(share.Value, 0.15f, 0.2f);

            // Sensitivity 1 asks for a difference above 150; this change gives 300 / 4 = 75.
            var dull = Detector(Region("dull", 0.1f, 1f, Left.Points)).Apply(new FilterImage(changed, W, H, 3))[0];
            Assert.False(dull.OverThreshold);
        }

        [Fact]
        public void RegionPolygonFollowsTheEvenOddRule()
        {
            var star = Region("star", 0.1f, 0f, new PointF(0.5f, 0.02f), new PointF(0.8f, 0.95f),
                new PointF(0.05f, 0.35f), new PointF(0.95f, 0.35f), new PointF(0.2f, 0.95f));

            // The inner pentagon is crossed twice: a change there is outside the region.
            Assert.Equal(0f, Detector(star).Apply(new FilterImage(WithSquare(Frame(100), 18, 12, 5), W, H, 3))[0].Value);
            Assert.True(Detector(star).Apply(new FilterImage(WithSquare(Frame(100), 15, 0, 10), W, H, 3))[0].OverThreshold);
        }

        [Fact]
        public void AFrameOfAnotherSizeAfterInitIsAnalysedAtItsOwnSize()
        {
            var md = Detector(Left, Right);
            var big = new byte[2 * W * 2 * H * 3];
            for (int i = 0; i < big.Length; i++)
            {
                big[i] = 100;
            }

            // The first frame of the new size becomes the background; a change in the left half
            // of the next one fires the left region only.
            Assert.False(md.Apply(new FilterImage((byte[])big.Clone(), 2 * W, 2 * H, 3))[0].OverThreshold);
            for (int row = 10; row < 30; row++)
            {
                for (int col = 10; col < 30; col++)
                {
                    int i = (row * 2 * W + col) * 3;
                    big[i] = 200; big[i + 1] = 50; big[i + 2] = 20;
                }
            }
            var result = md.Apply(new FilterImage(big, 2 * W, 2 * H, 3));
            Assert.True(result[0].OverThreshold);
            Assert.False(result[1].OverThreshold);
        }

        internal static UniversalRegionTypeCollection RegionsOf(Rectangle r)
        {
            var c = new UniversalRegionTypeCollection();
            c.Add(new UniversalRegionType(UniversalRegionType.RegionType.Rectangle, r, W, H));
            return c;
        }
    }
}
