using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// The new archive player (ArchivePanelEx with its ArchiveControllerEx) and the archive tiles
    /// that register with it, as an archive grid layer places them, against the recordings of the
    /// core-server stand-in (a frame every 200 ms from an hour before it started up to now).
    /// </summary>
    [Collection("CoreServer")]
    public class NewPlayerJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private const long Frame = 200;
        private readonly CameraFixture f;
        private readonly TileUi ui = new TileUi();
        private readonly ArchivePanelEx panel;
        private readonly List<GridObject> tiles = new List<GridObject>();
        private readonly FlowLayoutPanel grid;
        private readonly long now = TimeUtils.NowAsLong;

        /// <summary> The player below the tiles in the program's window, on its thread. </summary>
        public NewPlayerJobsTests(CameraFixture fixture)
        {
            f = fixture;
            panel = ui.Run(() => new ArchivePanelEx { Dock = DockStyle.Bottom, Height = 200 });
            grid = ui.Run(() => new FlowLayoutPanel { Dock = DockStyle.Fill });
            ui.Run(() =>
            {
                ui.Form.Controls.Clear();
                ui.Form.Controls.Add(grid);
                ui.Form.Controls.Add(panel);
            });
        }

        public void Dispose()
        {
            ui.Run(() =>
            {
                foreach (GridObject tile in tiles)
                    tile.Dispose();
                panel.Dispose();
            });
            ui.Dispose();
        }

        private IArchiveControllerEx controller
        {
            get { return ui.Run(() => panel.GetIArchiveControllerEx()); }
        }

        private static void waitFor(System.Func<bool> condition, string what)
        {
            CameraFixture.WaitFor(condition, 10000, what);
        }

        private Range[] drawn(MediaSourceControl row, string field)
        {
            return ui.Run(() =>
            {
                RecordingsPanel recordings = (RecordingsPanel)typeof(MediaSourceControl).GetField("recordingsPanel1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(row);
                return ((List<Range>)typeof(RecordingsPanel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(recordings)).ToArray();
            });
        }

        private MediaSourceControl[] rows
        {
            get { return ui.Run(() => panel.MediaSourceControlsPanel.MediaControls.ToArray()); }
        }

        /// <summary>
        /// A tile as the player sees it (IArchiveGridObjectEx) over a stand-in camera whose frames
        /// are 200 ms apart: a goto shows the frame it finds and reports that frame's time from
        /// another thread, as a tile reports the frame its camera delivered. What the player asks
        /// of it is written down. (With 011's tiles the frames come at the stand-in cameras' pace, and
        /// quick successive gotos were seen to end on an earlier frame now and then; the player's
        /// rules are shown here without that timing.)
        /// </summary>
        private class FakeTile : IArchiveGridObjectEx
        {
            public readonly List<string> Calls = new List<string>();
            private readonly long camera;
            private readonly int position;
            private readonly Guid installation;
            private Overlay overlay = Overlay.None;
            private long time;
            private bool playing;
            private float speed = 1;
            private readonly List<IArchiveRestriction> restrictions = new List<IArchiveRestriction>();

            public FakeTile(Guid installation, long camera, int position, long time)
            {
                this.installation = installation;
                this.camera = camera;
                this.position = position;
                this.time = time;
            }

            private void call(string what)
            {
                lock (Calls) Calls.Add(what);
            }

            public string[] Seen
            {
                get { lock (Calls) return Calls.ToArray(); }
            }

            public long ID { get { return camera; } }
            public Guid InstallationID { get { return installation; } }
            public long CameraID { get { return camera; } }
            public GridPosition Position { get { return new GridPosition(0, position); } }
            public AudioMode AudioMode { get { return AudioMode.None; } }
            public float Speed { get { return speed; } set { speed = value; } }
            public int Volume { get; set; }
            public bool Mute { get; set; }
            public Overlay ShowOverlay { get { return overlay; } set { overlay = value; call("overlay " + value); } }
            public long Time { get { return Interlocked.Read(ref time); } }
            public event TimeChangedDelegate TimeChanged;
            public bool IsPlaying { get { return playing; } }
            public bool Selected { get; set; }
            public ToolStripItem[] ContextMenuItems { get { return new ToolStripItem[0]; } }
            public void ContextMenuOpening() { }
            public System.Drawing.Image GetImage() { return null; }
            public bool HasRestrictions { get { return restrictions.Count > 0; } }
            public IEnumerable<IArchiveRestriction> Restrictions { get { return restrictions.ToArray(); } }
            /// <summary> Given before the tile registers, so no change is announced. </summary>
            public void AddRestriction(IArchiveRestriction restriction) { restrictions.Add(restriction); }
            public void RemoveRestriction(IArchiveRestriction restriction) { }
            public void RemoveAllRestrictions() { }
            public event Action<IArchiveGridObjectEx> RestrictionsChanged { add { } remove { } }

            public void Goto(GotoMode mode)
            {
                Goto(mode, mode == GotoMode.Next ? Time + 1 : mode == GotoMode.Previous ? Time - 1 : Time);
            }

            public void Goto(GotoMode mode, long at)
            {
                call(mode + " " + at);
                long shown;
                // The player sends None where it wants the tile at exactly that time (in a gap).
                if (mode == GotoMode.None)
                    shown = at;
                else if (mode == GotoMode.Next)
                    shown = at + (Frame - at % Frame) % Frame;
                else if (mode == GotoMode.Previous)
                    shown = at - at % Frame;
                else
                    shown = (at + Frame / 2) / Frame * Frame;
                Report(shown);
            }

            /// <summary> The frame at the time is shown, and its time reported. </summary>
            public void Report(long shown)
            {
                Interlocked.Exchange(ref time, shown);
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    TimeChangedDelegate changed = TimeChanged;
                    if (changed != null)
                        changed(this, shown);
                });
            }

            public void Play(long at)
            {
                call("play " + at + " at " + speed);
                Interlocked.Exchange(ref time, at);
                playing = true;
            }

            public void Pause()
            {
                if (playing)
                    call("pause");
                playing = false;
            }
        }

        /// <summary> Waits until no tile has been asked anything for a while (the player's throttled gotos have run). </summary>
        private static void settle(params FakeTile[] fakes)
        {
            int seen = -1;
            DateTime quietSince = DateTime.UtcNow;
            CameraFixture.WaitFor(() =>
            {
                int count = fakes.Sum(t => t.Seen.Length);
                if (count != seen)
                {
                    seen = count;
                    quietSince = DateTime.UtcNow;
                }
                return DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(500);
            }, 10000, "the player to settle");
        }

        /// <summary>
        /// The two cameras' tiles registered with the player at the time, the entrance selected;
        /// their recordings are known to the player first, as after a tile's first look-up. The
        /// restrictions are those a layer puts on all its tiles (GridLayer.AddIArchiveRestriction).
        /// </summary>
        private FakeTile[] fakeTiles(long at, params IArchiveRestriction[] restrictions)
        {
            foreach (long camera in new[] { CameraFixture.Entrance, CameraFixture.CarPark })
                Assert.Equal(Error.OK, ((MediaSourceProxy)controller.GetIArchiveMediaInfoEx(f.InstallationID, camera)).UpdateRanges());
            FakeTile entrance = new FakeTile(f.InstallationID, CameraFixture.Entrance, 0, at);
            FakeTile carPark = new FakeTile(f.InstallationID, CameraFixture.CarPark, 1, at);
            foreach (IArchiveRestriction restriction in restrictions)
            {
                entrance.AddRestriction(restriction);
                carPark.AddRestriction(restriction);
            }
            IArchivePanelEx player = ui.Run(() => panel.GetIArchivePanelEx());
            ui.Run(() =>
            {
                player.Register(entrance);
                player.Register(carPark);
                entrance.Selected = true;
                player.RegisterSelected(entrance);
            });
            waitFor(() => rows.Length == 2 && entrance.Seen.Contains("Nearest " + at), "both tiles in the player");
            settle(entrance, carPark);
            Assert.Equal(CameraFixture.Entrance, controller.SelectedCamID);
            return new[] { entrance, carPark };
        }

        [Fact]
        public void PlayerShowsTheRecordingsAndSeeksStepsAndPlaysTheSynchronizedTiles()
        {
            long alarmStart = now - 50000, alarmStop = now - 45000, marked = 0;
            Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).MarkAlarmRecording(ref alarmStart, ref alarmStop, ref marked));
            long at = now - 60000;
            at -= at % Frame;
            FakeTile[] both = fakeTiles(at);
            FakeTile entrance = both[0], carPark = both[1];
            Assert.True(ui.Run(() => controller.Synchronized));

            // The timeline shows each camera's recording and the entrance's alarm recording.
            MediaSourceControl row = rows.Single(r => ui.Run(() => r.IArchiveProxyEx.CameraID) == CameraFixture.Entrance);
            waitFor(() => drawn(row, "_aRanges").Length == 1, "the alarm recording on the timeline");
            Range normal = drawn(row, "_nRanges").Single();
            Assert.True(normal.Start <= now - 3500000 && normal.Stop >= now - 1000, normal.ToString());
            Range alarm = drawn(row, "_aRanges").Single();
            Assert.InRange(alarm.Start, now - 50200, now - 49800);
            Assert.InRange(alarm.Stop, now - 45200, now - 44800);

            // A seek on the timeline moves the selected tile, and the other follows its frame.
            long sought = now - 40000;
            long frame = (sought + Frame / 2) / Frame * Frame;
            ui.Run(() => panel.SetTimeFromExternal(sought));
            waitFor(() => entrance.Time == frame && carPark.Time == frame, "both tiles at the sought frame");

            // A step shows the next frame, in both tiles.
            ui.Run(() => controller.StepForward());
            waitFor(() => entrance.Time == frame + Frame && carPark.Time == frame + Frame, "both tiles one frame on");
            ui.Run(() => controller.StepBackward());
            waitFor(() => entrance.Time == frame && carPark.Time == frame, "both tiles one frame back");
            settle(entrance, carPark);

            // A time before every recording is a gap: the tiles are marked with the overlay, which
            // goes again at a recorded time.
            ui.Run(() => panel.SetTimeFromExternal(now - 3 * 3600000));
            waitFor(() => entrance.ShowOverlay == Overlay.Always && carPark.ShowOverlay == Overlay.Always, "the gap's overlay on both tiles");
            settle(entrance, carPark);
            ui.Run(() => panel.SetTimeFromExternal(sought));
            waitFor(() => entrance.ShowOverlay == Overlay.None && carPark.ShowOverlay == Overlay.None && entrance.Time == frame && carPark.Time == frame, "the overlay gone at the recording");
            settle(entrance, carPark);

            // The speed goes to every tile; play starts both at the selected tile's time, pause stops both.
            ui.Run(() => controller.Speed = 2);
            Assert.Equal(2f, entrance.Speed);
            Assert.Equal(2f, carPark.Speed);
            ui.Run(() => controller.StartPlayForward());
            Assert.True(entrance.IsPlaying && carPark.IsPlaying);
            Assert.True(ui.Run(() => controller.IsPlaying));
            Assert.Equal("play " + frame + " at 2", entrance.Seen.Last());
            Assert.Equal("play " + frame + " at 2", carPark.Seen.Last());
            ui.Run(() => controller.Pause());
            Assert.False(entrance.IsPlaying || carPark.IsPlaying);
            Assert.False(ui.Run(() => controller.IsPlaying));
        }

        [Fact]
        public void PlayingIntoAGapJumpsToTheNextRecordingOrPausesAndAlarmForwardGoesToTheNextAlarm()
        {
            long alarmStart = now - 30000, alarmStop = now - 25000, marked = 0;
            Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).MarkAlarmRecording(ref alarmStart, ref alarmStop, ref marked));
            long at = now - 60000;
            at -= at % Frame;
            FakeTile[] both = fakeTiles(at);
            FakeTile entrance = both[0], carPark = both[1];
            IArchiveProxyEx[] proxies = rows.Select(r => ui.Run(() => r.IArchiveProxyEx)).ToArray();
            // Synchronized, the gap is where neither camera recorded.
            long first = proxies.Min(p => p.CumulatedRanges.First().Start);
            long nextAlarm = proxies.SelectMany(p => p.AlarmRanges).Where(r => r.Start > at).Min(r => r.Start);
            Assert.InRange(nextAlarm, at, now - 30000);

            // The next alarm recording after the tile's time.
            ui.Run(() => ((ArchiveControllerEx)controller).AlarmForward());
            waitFor(() => Math.Abs(entrance.Time - nextAlarm) <= Frame / 2, "the tile at the next alarm");
            settle(entrance, carPark);

            // Without gap jumping, play reaching a gap pauses every tile.
            ui.Run(() => controller.StartPlayForward());
            Assert.True(entrance.IsPlaying && carPark.IsPlaying);
            entrance.Report(first - 10 * Frame);
            waitFor(() => !entrance.IsPlaying && !carPark.IsPlaying, "the tiles paused at the gap");

            // With it, they play on from the first recorded time after the gap.
            ui.Run(() => controller.JumpGaps = true);
            ui.Run(() => panel.SetTimeFromExternal(at));
            waitFor(() => entrance.Time == at && carPark.Time == at, "both tiles back at the recording");
            settle(entrance, carPark);
            ui.Run(() => controller.StartPlayForward());
            entrance.Report(first - 10 * Frame);
            waitFor(() => entrance.Seen.Last().StartsWith("play " + first + " ") && carPark.Seen.Last().StartsWith("play " + first + " "), "both tiles playing after the gap");
            Assert.True(entrance.IsPlaying && carPark.IsPlaying);
            ui.Run(() => controller.Pause());
        }

        /// <summary>
        /// Play pressed at the last time of a recording that a gap follows starts at the first time
        /// of the next one. The layer shows only alarm recordings: two, ten seconds apart.
        /// </summary>
        [Fact]
        public void PlayAtTheEndOfARecordingStartsAtTheNextRecording()
        {
            MediaSourceProxy entranceRecordings = new MediaSourceProxy(f.Entity(CameraFixture.Entrance));
            long firstStart = now - 20 * 60000;
            firstStart -= firstStart % Frame;
            long firstStop = firstStart + 10000, nextStart = firstStop + 10000, nextStop = nextStart + 10000, marked = 0;
            Assert.Equal(Error.OK, entranceRecordings.MarkAlarmRecording(ref firstStart, ref firstStop, ref marked));
            marked = 0;
            Assert.Equal(Error.OK, entranceRecordings.MarkAlarmRecording(ref nextStart, ref nextStop, ref marked));
            FakeTile[] both = fakeTiles(firstStop, new AlarmRecordingsRestriction(-1));

            ui.Run(() => controller.StartPlayForward());
            Assert.StartsWith("play " + nextStart + " ", both[0].Seen.Last());
            Assert.StartsWith("play " + nextStart + " ", both[1].Seen.Last());
            ui.Run(() => controller.Pause());
        }

        /// <summary>
        /// Dragging the timeline with the left button seeks the selected tile again and again as the
        /// drag goes on (at most every 50 ms), not only at its first move.
        /// </summary>
        [Fact]
        public void DraggingTheTimelineKeepsSeekingTheSelectedTile()
        {
            long at = now - 60000;
            at -= at % Frame;
            FakeTile[] both = fakeTiles(at);
            FakeTile entrance = both[0];
            MediaSourceControl row = rows.Single(r => ui.Run(() => r.IArchiveProxyEx.CameraID) == CameraFixture.Entrance);
            RecordingsPanel recordings = ui.Run(() => TileUi.Part<RecordingsPanel>(row, "recordingsPanel1"));
            int asked = entrance.Seen.Length;

            // The user scrubs a pixel back and forth, a move every 10 ms for 300 ms.
            ui.Run(() => TileUi.Mouse(recordings, "OnMouseDown", 100, 5));
            for (int i = 0; i < 30; i++)
            {
                int x = 100 + i % 2;
                ui.Run(() => TileUi.Mouse(recordings, "OnMouseMove", x, 5));
                Thread.Sleep(10);
            }
            settle(both);
            string[] seeks = entrance.Seen.Skip(asked).Where(c => c.StartsWith("Nearest ")).ToArray();
            Assert.True(seeks.Length > 1, "seeks during the drag: " + string.Join(", ", seeks));
        }

        [Fact]
        public void UnsynchronizedOnlyTheSelectedTileMoves()
        {
            long at = now - 60000;
            at -= at % Frame;
            FakeTile[] both = fakeTiles(at);
            FakeTile entrance = both[0], carPark = both[1];
            ui.Run(() => controller.Synchronized = false);
            int asked = carPark.Seen.Length;
            long sought = now - 10000;
            ui.Run(() => panel.SetTimeFromExternal(sought));
            waitFor(() => entrance.Time == (sought + Frame / 2) / Frame * Frame, "the selected tile at the time");
            ui.Run(() => controller.StartPlayForward());
            Assert.True(entrance.IsPlaying);
            Assert.False(carPark.IsPlaying);
            settle(entrance, carPark);
            Assert.Equal(at, carPark.Time);
            Assert.DoesNotContain(carPark.Seen.Skip(asked), c => c.StartsWith("Nearest") || c.StartsWith("play"));
        }

        /// <summary>
        /// A pane without a camera and one whose camera the installation does not have come and go:
        /// the player leaves them out and goes on placing the tiles, and after these rebuilds a frame
        /// the selected tile shows is passed on to the other tile once.
        /// </summary>
        [Fact]
        public void PanesWithoutACameraAreLeftOutAndEachTileTimeIsPassedOnOnce()
        {
            long at = now - 60000;
            at -= at % Frame;
            FakeTile[] both = fakeTiles(at);
            FakeTile entrance = both[0], carPark = both[1];
            FakeTile[] strays = { new FakeTile(f.InstallationID, -1, 2, at), new FakeTile(f.InstallationID, 599, 3, at) };
            IArchivePanelEx player = ui.Run(() => panel.GetIArchivePanelEx());
            System.Func<int> placed = () => entrance.Seen.Count(c => c == "Nearest " + at);

            // Each rebuild of the visible set places the tiles at the selected tile's time again.
            int before = placed();
            ui.Run(() => { foreach (FakeTile stray in strays) player.Register(stray); });
            waitFor(() => placed() > before, "the tiles placed again beside the panes without a camera");
            settle(both);
            Assert.Equal(2, rows.Length);
            before = placed();
            ui.Run(() => { foreach (FakeTile stray in strays) player.Deregister(stray); });
            waitFor(() => placed() > before, "the tiles placed again without them");
            settle(both);

            int asked = carPark.Seen.Length;
            long shown = at + 5 * Frame;
            entrance.Report(shown);
            settle(both);
            Assert.Equal(new[] { "Nearest " + shown }, carPark.Seen.Skip(asked).ToArray());
        }

        /// <summary>
        /// A tile of the program (011's ArchiveCameraGridObjectEx), as the grid layer makes it,
        /// registers with the player: its row appears, and selecting it makes it the player's.
        /// </summary>
        [Fact]
        public void ArchiveTileRegistersAndIsSelectedInThePlayer()
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(CameraFixture.Entrance, out ent));
            long at = now - 60000;
            at -= at % Frame;
            ArchiveCameraGridObjectEx tile = ui.Run(() =>
            {
                ArchiveCameraGridObjectEx made = (ArchiveCameraGridObjectEx)GridObject.GetInstance(ent, panel.GetIArchivePanelEx(), false, new GridPosition(0, 0));
                made.Size = new System.Drawing.Size(320, 240);
                grid.Controls.Add(made);
                return made;
            });
            tiles.Add(tile);
            Assert.Equal(Error.OK, ui.Run(() => tile.Init(at)));
            ui.Run(() => tile.Enabled = true);
            waitFor(() => rows.Length == 1 && ui.Run(() => rows[0].IArchiveProxyEx.CameraID) == CameraFixture.Entrance, "the tile's row in the player");
            ui.Run(() => tile.ObjSelect());
            waitFor(() => controller.SelectedCamID == CameraFixture.Entrance, "the selected tile");
            waitFor(() => drawn(rows[0], "_nRanges").Length == 1, "the tile's recording on the timeline");
            ui.Run(() => tile.Enabled = false);
            waitFor(() => rows.Length == 0, "the row gone with the tile");
        }

        [Fact]
        public void GapsAroundAndBetweenRecordings()
        {
            // The controller's rule for the range around a time (ArchiveControllerEx.GetRange).
            MethodInfo getRange = typeof(ArchiveControllerEx).GetMethod("GetRange", BindingFlags.NonPublic | BindingFlags.Static);
            List<Range> ranges = new List<Range> { new Range(100, 200), new Range(300, 400) };
            System.Func<IList<Range>, long, Range> range = (list, t) => (Range)getRange.Invoke(null, new object[] { list, t });
            System.Func<long, long[]> at = t =>
            {
                Range r = range(ranges, t);
                return new[] { r.IsRecording ? 1 : 0, r.Start, r.Stop };
            };
            Assert.Equal(new long[] { 0, 0, 99 }, at(50));
            Assert.Equal(new long[] { 1, 100, 200 }, at(150));
            Assert.Equal(new long[] { 0, 201, 299 }, at(250));
            Assert.Equal(new long[] { 0, 401, TimeUtils.MaxAsLong }, at(500));
            Assert.Same(Range.NoRecordingRange, range(new List<Range>(), 150));
        }

        [Fact]
        public void SpeedIsKeptInTenthsFromATenthToTenTimes()
        {
            System.Func<float, float> set = v => ui.Run(() => { panel.Speed = v; return panel.Speed; });
            Assert.Equal(2.5f, set(2.54f));
            Assert.Equal(10f, set(15));
            Assert.Equal(0.1f, set(0.04f));
        }
    }
}
