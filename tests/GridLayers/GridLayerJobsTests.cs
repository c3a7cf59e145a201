using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.GridLayers
{
    /// <summary>
    /// 010's grid layer as 021 opens it against the stand-in: its tiles, selection, focus tile,
    /// menu, snapshot, print and alarm marks.
    /// </summary>
    [Collection("CoreServer")]
    public class GridLayerJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly GridUi g;

        public GridLayerJobsTests(CameraFixture fixture)
        {
            g = new GridUi(fixture);
        }

        public void Dispose()
        {
            g.Dispose();
        }

        [Fact]
        public void LiveLayerShowsTheCamerasFrames()
        {
            g.Open(g.OneCamera(CameraFixture.Entrance));
            LiveCameraGridObject tile = Assert.IsType<LiveCameraGridObject>(Assert.Single(g.Tiles));
            Assert.Equal(CameraFixture.Entrance, tile.Entity.ID);
            g.WaitForFrame(tile);
        }

        [Fact]
        public void FourCameraLayoutSelectsOnClickAndSendsToItsFocusTile()
        {
            g.Open(g.FourCameras());
            // Row by row: entrance and car park above, loading bay and the dome below.
            Assert.Equal(new long[] { 501, 502, 503, 504 }, g.Tiles.Select(t => t.Entity.ID));
            Assert.All(g.Tiles, t => Assert.IsAssignableFrom<LiveCameraGridObject>(t));
            Assert.True(g.Ui.Run(() => g.Tiles[0].IsFocusTile));
            Rectangle[] places = g.Ui.Run(() => g.Tiles.Select(t => t.Bounds).ToArray());
            Assert.True(places[0].Right <= places[1].Left && places[0].Bottom <= places[2].Top, string.Join(" ", places));

            // A press on the car park's tile selects it: the layer reports its camera.
            GridObject carPark = g.Tiles[1];
            g.Ui.Run(() => TileUi.Mouse(carPark, "OnMouseDown", 5, 5));
            Assert.Equal(CameraFixture.CarPark, Assert.Single(g.Selected).ID);
            Assert.Equal(1, g.Ui.Run(() => g.Layer.SelectedIndex));

            // A double click sends the selected camera to the focus tile, which keeps its place.
            g.Ui.Run(() => TileUi.Raise(carPark, "OnDoubleClick", EventArgs.Empty));
            GridObject focus = g.Tiles.Single(t => g.Ui.Run(() => t.IsFocusTile));
            Assert.Equal(CameraFixture.CarPark, focus.Entity.ID);
            Assert.Equal(places[0], g.Ui.Run(() => focus.Bounds));
            Assert.Equal(new long[] { 502, 503, 504, 502 }, g.Tiles.Select(t => t.Entity.ID));
        }

        /// <summary> The time the archive tile's title bar shows (the frame it shows). </summary>
        private string shown(GridObject tile)
        {
            return g.Ui.Run(() => TileUi.Part<Label>(tile, "titlebar").Text);
        }

        private static string title(long time)
        {
            DateTime t = TimeUtils.LongToDateTime(time);
            return "Entrance " + t + "." + t.ToString("fff");
        }

        [Fact]
        public void ArchiveLayerPlaysFromThePlayersTime()
        {
            // The stand-in records a frame every 200 ms; the player is set to one before the layer opens.
            long start = TimeUtils.NowAsLong - 20 * 60000;
            start -= start % 200;
            g.OpenArchive(CameraFixture.Entrance, start);
            ArchiveCameraGridObjectEx tile = Assert.IsType<ArchiveCameraGridObjectEx>(Assert.Single(g.Tiles));
            CameraFixture.WaitFor(() => shown(tile) == title(start), 10000, "the frame at the player's time");

            // A seek on the player moves the tile; play runs it on from there until paused.
            long sought = start + 60000;
            g.Ui.Run(() => g.Player.SetTimeFromExternal(sought));
            CameraFixture.WaitFor(() => shown(tile) == title(sought) && g.Ui.Run(() => tile.Time) == sought, 10000, "the frame at the sought time");
            IArchiveControllerEx controller = g.Ui.Run(() => g.Player.GetIArchiveControllerEx());
            // Play is offered once the player has taken the tile in (its row on the timeline).
            CameraFixture.WaitFor(() => g.Ui.Run(() => g.Player.MediaSourceControlsPanel.MediaControls.Count) == 1, 10000, "the tile in the player");
            g.Ui.Run(() => controller.StartPlayForward());
            Assert.True(g.Ui.Run(() => tile.IsPlaying));
            // Each second while it plays, a tick puts the tile's clock a second on until the next
            // frame comes; the pause comes just after one, with the clock at a frame before it.
            System.Windows.Forms.Timer clock = TileUi.Part<System.Windows.Forms.Timer>(tile, "nmStreamingTimer");
            CameraFixture.WaitFor(() => g.Ui.Run(() =>
            {
                if (tile.Time < sought + 1000 || tile.Time != tile.camera.LastImageTimeStamp) return false;
                typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clock, new object[] { EventArgs.Empty });
                controller.Pause();
                return true;
            }), 10000, "the playback");
            Assert.False(g.Ui.Run(() => tile.IsPlaying));

            // Paused, a step shows the next recorded frame, a step back the one before.
            long paused = CameraFixture.Standing(() => g.Ui.Run(() => tile.camera.LastImageTimeStamp), "the last frame");
            g.Ui.Run(() => controller.StepForward());
            CameraFixture.WaitFor(() => shown(tile) == title(paused + 200) && g.Ui.Run(() => tile.Time) == paused + 200, 10000, "the next frame");
            g.Ui.Run(() => controller.StepBackward());
            CameraFixture.WaitFor(() => shown(tile) == title(paused) && g.Ui.Run(() => tile.Time) == paused, 10000, "the frame before");
        }

        [Fact]
        public void MenuEntriesReachTheirEvents()
        {
            g.Open(g.OneCamera(CameraFixture.Entrance));
            g.Ui.Run(() => g.Layer.Temporary = true);
            Assert.True(GridUi.Entry(g.Menu(), ILayerContextMenuItemID.Close).Enabled);

            g.Perform(ILayerContextMenuItemID.ArchiveFlyout_15min);
            g.Perform(ILayerContextMenuItemID.ISearchFlyout_05min);
            g.Perform(ILayerContextMenuItemID.ArchiveFlyout_Alarm);
            g.Perform(ILayerContextMenuItemID.ShowFlyout);
            Assert.All(g.Flyouts, f => Assert.Equal(CameraFixture.Entrance, f.Entity.ID));
            Assert.Equal(new long[] { 15 * 60000, 5 * 60000, -1, -1 }, g.Flyouts.Select(f => f.ArchiveTimeFrame));
            Assert.Equal(new[] { false, true, false, false }, g.Flyouts.Select(f => f.ISearchMode));
            Assert.Equal(new[] { false, false, true, false }, g.Flyouts.Select(f => f.AlarmArchiveMode));

            g.Perform(ILayerContextMenuItemID.Close);
            Assert.Equal(g.Layer.Entity.ID, Assert.Single(g.Closed).ID);

            // Original size fits the window around the tile's picture.
            g.WaitForFrame(g.Tiles[0]);
            Size before = g.Ui.Run(() => g.Ui.Form.ClientSize);
            try
            {
                g.Perform(ILayerContextMenuItemID.OriginalSize);
                Assert.Equal(g.Ui.Run(() => new Size(g.Tiles[0].PreferredWidth, g.Tiles[0].PreferredHeight)), g.Ui.Run(() => g.Ui.Form.ClientSize));
            }
            finally
            {
                g.Ui.Run(() => g.Ui.Form.ClientSize = before);
                // The window system confirms each resize later, and the window takes the size it
                // confirms: the next tests' tiles are laid out once it keeps its size again.
                int kept = 0;
                CameraFixture.WaitFor(() => { Thread.Sleep(100); kept = g.Ui.Run(() => g.Ui.Form.ClientSize) == before ? kept + 1 : 0; return kept == 5; }, 10000, "the window's size back");
            }

            // Remove leaves an empty tile in its place.
            g.Perform(ILayerContextMenuItemID.Remove);
            Assert.IsType<EmptyGridObject>(Assert.Single(g.Tiles));
        }

        [Fact]
        public void JpegSnapshotOfATileIsWrittenToTheChosenFile()
        {
            g.Open(g.OneCamera(CameraFixture.Entrance));
            g.WaitForFrame(g.Tiles[0]);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "grid-" + Guid.NewGuid().ToString("N") + ".jpg");
            g.WithDialogs(() => g.Perform(ILayerContextMenuItemID.ExportJpeg), GridUi.Dialog(GridUi.Common, d =>
            {
                ComboBox name = d.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = file;
                ((IButtonControl)d.AcceptButton).PerformClick();
            }));
            try
            {
                using (Bitmap saved = new Bitmap(file))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
                    Assert.Equal(320, saved.Width);
                    // The camera name and time are written below the picture.
                    Assert.True(saved.Height > 240);
                }
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void SnapshotCaptionKeepsThePictureRowsOfAnyWidth()
        {
            // A 5-pixel row is 15 bytes, padded to 16 in the bitmap.
            using (Bitmap picture = new Bitmap(5, 4, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (Graphics gr = Graphics.FromImage(picture))
                    gr.Clear(Color.Red);
                using (Bitmap captioned = (Bitmap)SolneDor.IVS.Utils.ImageProcessing.PutTextBelowImage(picture, "Entrance"))
                {
                    Assert.Equal(5, captioned.Width);
                    for (int y = 0; y < 4; y++)
                        for (int x = 0; x < 5; x++)
                            Assert.Equal(Color.Red.ToArgb(), captioned.GetPixel(x, y).ToArgb());
                }
            }
        }

        [Fact]
        public void PrintShowsThePictureForACommentThenThePrinterDialog()
        {
            g.Open(g.OneCamera(CameraFixture.Entrance));
            g.WaitForFrame(g.Tiles[0]);
            string camera = null;
            Size picture = Size.Empty;
            // This machine has no printer: the printer dialog, the last step before the page is
            // printed, is cancelled.
            g.WithDialogs(() => g.Perform(ILayerContextMenuItemID.Print),
                GridUi.Dialog(d => d is PrintCommentForm, d =>
                {
                    PrintCommentForm comment = (PrintCommentForm)d;
                    camera = comment.CamName;
                    picture = comment.Image.Size;
                    ((IButtonControl)d.AcceptButton).PerformClick();
                }),
                GridUi.Dialog(d => GridUi.Common(d) && d.Text == "Print", d => ((IButtonControl)d.CancelButton).PerformClick()));
            Assert.Equal("Entrance", camera);
            Assert.Equal(new Size(320, 240), picture);
        }

        [Fact]
        public void InitAgainReplacesTheLayersTiles()
        {
            IEntity layout = g.FourCameras();
            g.Open(layout);
            Assert.Equal(Error.OK, g.Ui.Run(() => g.Layer.Init(layout)));
            Assert.Equal(4, g.Tiles.Count);
            Assert.Equal(4, g.Ui.Run(() => g.Layer.Controls.OfType<GridObject>().Count()));
        }

        [Fact]
        public void AlarmMarksAndBlinksTheCamerasTileUntilItEnds()
        {
            g.Open(g.FourCameras());
            GridObject carPark = g.Tiles[1];
            g.Ui.Run(() => g.Layer.SetAlarm(g.F.InstallationID, new long[] { CameraFixture.CarPark }, new long[0]));
            Assert.Equal(new[] { false, true, false, false }, g.Ui.Run(() => g.Tiles.Select(t => t.AlarmMode).ToArray()));
            // The border blinks: red, then its other colour, every 250 ms.
            bool red = false, other = false;
            CameraFixture.WaitFor(() =>
            {
                Color c = g.Ui.Run(() => carPark.BackColor);
                red |= c == GridObject.ColorAlarm;
                other |= c != GridObject.ColorAlarm;
                return red && other;
            }, 5000, "the border to blink");

            g.Ui.Run(() => g.Layer.EndAlarm());
            Assert.False(g.Ui.Run(() => carPark.AlarmMode));
            System.Threading.Thread.Sleep(600);
            Assert.NotEqual(GridObject.ColorAlarm, g.Ui.Run(() => carPark.BackColor));
        }

        [Fact]
        public void AlarmZoneIsSelectedAndDeselected()
        {
            g.Open(g.FourCameras());
            var zones = new System.Collections.Generic.List<int>();
            g.Ui.Run(() => g.Layer.OnGridObjectDeselectAsAlarmZone += (s, zone) => zones.Add(zone));
            g.Ui.Run(() => g.Layer.selectAlarmZone(2, 3, false));
            Assert.Equal(3, g.Ui.Run(() => g.Tiles[2].MyAlarmZoneIndex));
            Assert.Equal(3, ((AlarmZoneGridElement)Assert.Single(((GridLayerEntity)g.Layer.Entity).AlarmZoneGridElements)).AlarmZoneIndex);

            g.Ui.Run(() => g.Layer.selectAlarmZone(2, 3, true));
            Assert.Equal(-1, g.Ui.Run(() => g.Tiles[2].MyAlarmZoneIndex));
            Assert.Empty(((GridLayerEntity)g.Layer.Entity).AlarmZoneGridElements);
            Assert.Equal(new[] { 3, 3 }, zones);
        }

        [Fact]
        public void AlarmZoneSourceReplacedFromAnotherThreadShowsTheNewCamera()
        {
            g.Open(g.FourCameras());
            g.Ui.Run(() => g.Layer.selectAlarmZone(2, 3, false));
            Rectangle place = g.Ui.Run(() => g.Tiles[2].Bounds);
            AlarmZoneGridElement zone = (AlarmZoneGridElement)Assert.Single(((GridLayerEntity)g.Layer.Entity).AlarmZoneGridElements);

            // Called from the test's thread, not the window's: the layer hands the call over.
            g.Layer.ReplaceAlarmGridElementSource(zone, g.F.InstallationID, CameraFixture.Entrance, 0);
            // The new tile is added at the end, in the zone's place.
            Assert.Equal(new long[] { 501, 502, 504, 501 }, g.Tiles.Select(t => t.Entity.ID));
            CameraFixture.WaitFor(() => g.Ui.Run(() => g.Tiles[3].Bounds) == place, 5000, "the new tile in the zone's place");
            Assert.Equal(3, g.Ui.Run(() => g.Tiles[3].MyAlarmZoneIndex));
        }
    }
}
