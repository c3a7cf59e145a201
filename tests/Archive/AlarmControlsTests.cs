using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using SolneDor.IVS.Archive;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.Archive
{
    // In the UI tests' collection and on the program's UI thread (TileUi's window): libgdiplus
    // measures a new form's text, and measuring it on two threads at once crashed the test process.
    [Collection("CoreServer")]
    public class AlarmControlsTests
    {
        [Fact]
        public void PriorityRangeTakesEitherSliderForEitherEnd()
        {
            using (TileUi ui = new TileUi())
                ui.Run(priorityRange);
        }

        private static void priorityRange()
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
            using (TileUi ui = new TileUi())
                ui.Run(alarmTransport);
        }

        private static void alarmTransport()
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

        /// <summary>
        /// The flyout's transport buttons raise the delegate of their own action once; the player
        /// marks the action it runs (one button pushed at a time).
        /// </summary>
        [Fact]
        public void FlyoutTransportButtonsRaiseTheirActionAndShowTheOneRunning()
        {
            using (TileUi ui = new TileUi())
                ui.Run(() =>
                {
                    using (ArchiveFlyoutButtonPanel panel = new ArchiveFlyoutButtonPanel())
                    {
                        List<string> raised = new List<string>();
                        panel.PlayBackwardFastClicked = () => raised.Add("backward fast");
                        panel.PlayBackwardClicked = () => raised.Add("backward");
                        panel.PauseClicked = () => raised.Add("pause");
                        panel.PlayForwardClicked = () => raised.Add("forward");
                        panel.PlayForwardFastClicked = () => raised.Add("forward fast");
                        ui.Show(panel);
                        VistaButton2[] b = panel.Controls.OfType<VistaButton2>().OrderBy(c => c.Left).ToArray();
                        foreach (int i in new[] { 3, 2, 4, 0, 1 })
                            TileUi.Raise(b[i], "OnClick", System.EventArgs.Empty);
                        Assert.Equal(new[] { "forward", "pause", "forward fast", "backward fast", "backward" }, raised);

                        panel.SetPlayForwardFast();
                        panel.SetPause();
                        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, b.Select(x => x.State).ToArray());
                    }
                });
        }
    }
}