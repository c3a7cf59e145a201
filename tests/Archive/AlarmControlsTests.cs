using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using SolneDor.IVS.Archive;
using Xunit;

namespace SolneDor.Tests.Archive
{
    // In the UI tests' collection: libgdiplus measures a new form's text, and measuring it on two
    // threads at once crashed the test process.
    [Collection("CoreServer")]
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
    
        [Fact]
        public void AlarmTransportButtonsRaiseTheirEventOnceAndShowTheLastPushed()
        {
            using (Form form = new Form())
            using (ButtonAlarmControl buttons = new ButtonAlarmControl())
            {
                List<string> raised = new List<string>();
                buttons.FastBackwards += (s, e) => raised.Add("fast backwards");
                buttons.Pause += (s, e) => raised.Add("pause");
                buttons.Play += (s, e) => raised.Add("play");
                buttons.FastForwards += (s, e) => raised.Add("fast forwards");
                form.Controls.Add(buttons);
                form.Show();
                ButtonWithStyle[] b = buttons.Controls.OfType<ButtonWithStyle>().OrderBy(c => c.Left).ToArray();
                Assert.Equal(4, b.Length);

                b[2].PerformClick();
                b[2].PerformClick();
                b[1].PerformClick();
                b[3].PerformClick();
                b[0].PerformClick();

                Assert.Equal(new[] { "play", "pause", "fast forwards", "fast backwards" }, raised);
                Assert.Equal(new[] { true, false, false, false }, b.Select(x => x.Pushed).ToArray());
            }
        }
    }
}
