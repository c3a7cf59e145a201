using System;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS.Archive;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary> The old player's speed control and the timeline's "jump to time" dialog. </summary>
    // In the UI tests' collection and on the program's UI thread (TileUi's window): libgdiplus
    // measures a new form's text, and measuring it on two threads at once crashed the test process.
    [Collection("CoreServer")]
    public class PlayerControlsTests
    {
        [Fact]
        public void SpeedIsKeptInTenthsAndOnlyTheUsersChangesAreRaised()
        {
            using (TileUi ui = new TileUi())
                ui.Run(speedIsKeptInTenthsAndOnlyTheUsersChangesAreRaised);
        }

        private static void speedIsKeptInTenthsAndOnlyTheUsersChangesAreRaised()
        {
            using (SpeedControl speed = new SpeedControl())
            {
                int speedChanged = 0, everyFrameChanged = 0;
                speed.SpeedChanged += () => speedChanged++;
                speed.ShowEveryFrameChanged += () => everyFrameChanged++;

                speed.Speed = 2.54f;
                Assert.Equal(2.5f, speed.Speed);
                speed.Speed = 15;
                Assert.Equal(10f, speed.Speed);
                speed.Speed = 0.04f;
                Assert.Equal(0.1f, speed.Speed);
                speed.ShowEveryFrame = true;
                Assert.True(speed.ShowEveryFrame);
                Assert.Equal(0, speedChanged + everyFrameChanged);

                // The user's slider and check box.
                speed.Controls.OfType<TrackBar>().Single().Value = 40;
                Assert.Equal(4f, speed.Speed);
                Assert.Equal(1, speedChanged);
                speed.Controls.OfType<CheckBox>().Single().Checked = false;
                Assert.Equal(1, everyFrameChanged);
            }
        }

        [Fact]
        public void JumpToTimeKeepsTheTimeWithinItsBounds()
        {
            using (TileUi ui = new TileUi())
                ui.Run(jumpToTimeKeepsTheTimeWithinItsBounds);
        }

        private static void jumpToTimeKeepsTheTimeWithinItsBounds()
        {
            using (TimeDialog dialog = new TimeDialog())
            {
                DateTime min = new DateTime(2026, 1, 1, 8, 0, 0), max = new DateTime(2026, 1, 1, 18, 0, 0);
                dialog.MinDate = min;
                dialog.MaxDate = max;
                dialog.Time = new DateTime(2026, 1, 1, 12, 30, 15);
                Assert.Equal(new DateTime(2026, 1, 1, 12, 30, 15), dialog.Time);
                dialog.Time = min.AddHours(-1);
                Assert.Equal(min, dialog.Time);
                dialog.Time = max.AddDays(1);
                Assert.Equal(max, dialog.Time);
            }
        }
    }
}
