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
    }
}
