using System.Linq;
using GarneRia;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Xunit;

namespace SolneDor.Tests.Interop
{
    public class OVWrapperTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WithoutAnalyticsEngineEveryCallEndsInTheLibrarysRefusal(bool uncrypted)
        {
            var log = new MemoryAppender();
            var logger = (Logger)LogManager.GetLogger(typeof(OVWrapper)).Logger;
            logger.Level = Level.All;
            logger.AddAppender(log);
            logger.Repository.Configured = true;
            try
            {
                var wrapper = new OVWrapper();
                wrapper.setUncrypted(uncrypted);

                // The library refuses the instance (a zero handle), and InitMemory says so.
                Assert.False(wrapper.InitMemory(4, 2, new byte[16]));
                Assert.False(wrapper.isInitialized());
                // No view was added, so the first default id is still unset.
                Assert.Equal("Set ViewID OV_STATUS_FAIL\n", wrapper.SetDefaultID());
                wrapper.processFrameRGB(new byte[4 * 2 * 3], 4, 2);
                wrapper.getNextEvent();
                Assert.Null(wrapper.GetTargets());
                OV_Rule rule = wrapper.newOVRule();
                Assert.Equal(OV_EVENT_TYPE.TRIPWIRE_EVENT, rule.ruleDescription.type);
                wrapper.pushOVRule(rule);
                wrapper.dispose();

                string[] lines = log.GetEvents().Select(e => e.RenderedMessage).ToArray();
                Assert.Contains("Ov Handle is Nullpointer", lines);
                Assert.DoesNotContain("0.0.0.0", lines);
                Assert.Contains("AddRule: OV_STATUS_FAIL", lines);
                Assert.Contains("Dispose: OV_STATUS_FAIL", lines);
            }
            finally
            {
                logger.RemoveAppender(log);
            }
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
