using SolneDor.IVS.PRImageProcessing;
using Xunit;

namespace SolneDor.Tests.ImageProcessing
{
    public class FilterPipelineTests
    {
        [Fact]
        public void GrayFrameThroughPipelineBecomesRgb()
        {
            var pipeline = new FilterPipeline();
            pipeline.Add(new GrayscaleToRgbFilter());
            var gray = new FilterImage(new byte[] { 10, 120, 250, 0 }, 2, 2, 1);

            var rgb = pipeline.Apply(gray);

            Assert.Equal(3, rgb.NumberOfChannels);
            Assert.Equal(new byte[] { 10, 10, 10, 120, 120, 120, 250, 250, 250, 0, 0, 0 }, rgb.ImageData);
        }
    }
}
