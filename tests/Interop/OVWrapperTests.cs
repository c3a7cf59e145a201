using GarneRia;
using Xunit;

namespace SolneDor.Tests.Interop
{
    public class OVWrapperTests
    {
        [Fact]
        public void InitMemoryWithoutAnalyticsEngineLeavesWrapperUninitialized()
        {
            var wrapper = new OVWrapper();
            wrapper.setUncrypted(false);

            wrapper.InitMemory(640, 480, new byte[16]);

            Assert.False(wrapper.isInitialized());
            Assert.Equal("0.0.0.0", wrapper.GetOVLibraryVersion());
            wrapper.dispose();
        }

        [Fact]
        public void ChromaOfAFramePixelIsTakenAgainstItsLuma()
        {
            byte[,] rows = new OVWrapper().RGBArray2All(new byte[] { 200, 0, 200 });

            // B, G, R, then Y = 0.299 R + 0.587 G + 0.114 B, U = 0.493 (B - Y), V = 0.877 (R - Y).
            Assert.Equal(new byte[] { 200, 0, 200, 82, 58, 103 }, new[] { rows[0, 0], rows[0, 1], rows[0, 2], rows[0, 3], rows[0, 4], rows[0, 5] });
        }
    }
}
