using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS.Archive;
using Xunit;

namespace SolneDor.Tests.Archive
{
    public class AlarmControlsTests
    {
        [Fact]
        public void PriorityRangeTakesEitherSliderForEitherEnd()
        {
            using (AlarmPriorityRangeControl range = new AlarmPriorityRangeControl())
            {
                range.LowPriority = 8;
                range.HighPriority = 2;
                Assert.Equal(new[] { 8, 2 }, new[] { range.LowPriority, range.HighPriority });
                // The sliders crossed: the lower level is still the high priority.
                range.LowPriority = 1;
                Assert.Equal(new[] { 2, 1 }, new[] { range.LowPriority, range.HighPriority });
                range.LowPriority = 10;
                Assert.Equal(10, range.LowPriority);
            }
        }
    }
}
