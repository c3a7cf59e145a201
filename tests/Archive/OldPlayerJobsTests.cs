using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using SolneDor.Tests.Utils;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// The old archive player (ArchivePanel) as a host program places it, against the core-server
    /// stand-in's recordings and media database.
    /// </summary>
    [Collection("CoreServer")]
    public class OldPlayerJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Archive." + Guid.NewGuid().ToString("N"));
        private readonly string installDir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Install." + Guid.NewGuid().ToString("N"));
        private readonly long now = TimeUtils.NowAsLong;
        private readonly StreamingProtocolType protocol = Configuration.Conf.StreamingProtocol;

        public OldPlayerJobsTests(CameraFixture fixture)
        {
            f = fixture;
            // The client streams over HTTP, as 021's Init sets it (at a free port here).
            Configuration.Conf.StreamingProtocol = StreamingProtocolType.HTTP;
            SolneDor.Tests.Search.SearchSetup.UseStreamingPort();
            Directory.CreateDirectory(dir);
            // Every export takes the offline viewer from the installation folder.
            Directory.CreateDirectory(Path.Combine(installDir, "tools", "OfflineViewer"));
            File.WriteAllText(Path.Combine(installDir, "tools", "OfflineViewer", "SolneDor-OfflineViewer.exe"), "viewer");
            Environment.SetEnvironmentVariable("SolneDorINSTALL", installDir);
        }

        public void Dispose()
        {
            Configuration.Conf.StreamingProtocol = protocol;
            Environment.SetEnvironmentVariable("SolneDorINSTALL", null);
            Directory.Delete(dir, true);
            Directory.Delete(installDir, true);
        }

        private static T find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The host's dialogs: the export dialog is filled in as the user would (span marked on its
        /// time bar, standard recordings, standard password) and confirmed; other dialogs run.
        /// </summary>
        private void registerHost(UiHost host, long start, long stop, List<string> messages)
        {
            Utilities.RegisterDelegates(new DefaultDelegateWrapper
            {
                Invoker = host.Main,
                ShowDialog = form =>
                {
                    if (!(form is ImageExportDialog))
                        return form.ShowDialog();
                    return UiHost.ShowDialog(form, () =>
                    {
                        TimeControl bar = find<TimeControl>(form, "timeControl1");
                        bar.Time = start;
                        find<ButtonWithStyle>(form, "buttonWithStyle1").PerformClick();
                        bar.Time = stop;
                        find<ButtonWithStyle>(form, "buttonWithStyle2").PerformClick();
                        find<CheckBox>(form, "cbExportStandard").Checked = true;
                        form.DialogResult = DialogResult.OK;
                    });
                },
                ShowError = (msg, err, desc) => messages.Add("error " + err),
                ShowInfo = (msg, desc) => messages.Add("info"),
                StartAsyncOperation = () => { },
                EndAsyncOperation = () => { }
            });
        }

        [Fact]
        public void ImageExportWritesTheSpanMarkedInTheDialogToTheLocalFolder()
        {
            Configuration.Conf.ExportLocalPath = dir;
            Configuration.Conf.ExportUseStandardPassword = true;
            List<string> messages = new List<string>();
            int before = f.Server.ExportSequences.Count;
            using (UiHost host = new UiHost())
            using (ArchivePanel panel = new ArchivePanel())
            {
                registerHost(host, now - 6000, now - 2000, messages);
                panel.CreateLayer = entity =>
                {
                    UserLayer layer = new UserLayer();
                    layer.Init(entity);
                    return layer;
                };
                panel.Init();

                panel.ShowImageExportDialog(f.InstallationID, CameraFixture.Entrance, 800);

                Assert.Equal(new[] { "info" }, messages);
                Assert.Single(Directory.GetFiles(dir, "Entrance_*.mjpg"));
                Assert.Equal(CameraFixture.Entrance, f.Server.ExportSequences.Skip(before).Single().CameraID);
            }
        }

        /// <summary>
        /// The old player with an archive tile of the program (011's ArchiveCameraGridObject), as a
        /// grid layer places them in the window: the selected tile follows the player's time bar,
        /// plays, pauses and steps, and seeks after playing faster; the time bar follows the tile.
        /// </summary>
        [Fact]
        public void PlayerDrivesTheSelectedArchiveTile()
        {
            using (TileUi ui = new TileUi())
            {
                ArchivePanel panel = ui.Run(() => new ArchivePanel { Dock = DockStyle.Bottom, Height = 160 });
                IEntity ent;
                Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(CameraFixture.CarPark, out ent));
                ArchiveCameraGridObject tile = ui.Run(() => (ArchiveCameraGridObject)GridObject.GetInstance(ent, panel));
                try
                {
                    ui.Run(() =>
                    {
                        panel.Init();
                        tile.Dock = DockStyle.Fill;
                        ui.Form.Controls.Clear();
                        ui.Form.Controls.Add(tile);
                        ui.Form.Controls.Add(panel);
                    });
                    Assert.Equal(Error.OK, ui.Run(() => tile.Init()));
                    ui.Run(() => tile.Enabled = true);
                    ui.Run(() => tile.ObjSelect());
                    CameraFixture.WaitFor(() => ui.Run(() => panel.SelectedCamera == tile && panel.SelectedProxy != null), 10000, "the selected tile in the player");

                    long from = now - 20 * 60 * 1000;
                    from -= from % 200;
                    ui.Run(() => panel.SetTimeFromExternal(from));
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) == from && ui.Run(() => panel.Time) == from, 10000, "the tile and the time bar at the time");

                    ui.Run(() => panel.SetPlayFromExternal());
                    Assert.True(ui.Run(() => panel.IsPlaying));
                    CameraFixture.WaitFor(() => ui.Run(() => panel.Time) >= from + 1000, 10000, "the time bar following the playing tile");
                    ui.Run(() => panel.SetPauseFromExternal());
                    Assert.False(ui.Run(() => panel.IsPlaying));
                    // Once the camera has stopped, a step shows the next recorded frame (the tile's
                    // time is its last frame's), a step back the one before.
                    CameraFixture.WaitFor(() => ui.Run(() => tile.camera.State) == CameraEngine.States.ST_Stopped, 5000, "the camera stopped");
                    long paused = CameraFixture.Standing(() => ui.Run(() => tile.Time), "the last frame");
                    ui.Run(() => panel.SingleStepForwardFromExternal());
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) == paused - (paused - from) % 200 + 200, 5000, "the step forward");
                    ui.Run(() => panel.SingleStepBackwardFromExternal());
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) == paused - (paused - from) % 200, 5000, "the step back");

                    // Played at four times the speed and paused, a seek and a step show their frames.
                    ui.Run(() => panel.SetSpeedFromExternal(4));
                    ui.Run(() => panel.SetPlayFromExternal());
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) >= paused + 1000, 10000, "the faster playback");
                    ui.Run(() => panel.SetPauseFromExternal());
                    CameraFixture.WaitFor(() => ui.Run(() => tile.camera.State) == CameraEngine.States.ST_Stopped, 5000, "the camera stopped again");
                    long sought = from - 60000;
                    ui.Run(() => panel.SetTimeFromExternal(sought));
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) == sought, 5000, "the sought frame");
                    ui.Run(() => panel.SingleStepForwardFromExternal());
                    CameraFixture.WaitFor(() => ui.Run(() => tile.Time) == sought + 200, 5000, "the step after the seek");
                }
                finally
                {
                    ui.Run(() =>
                    {
                        tile.Dispose();
                        panel.MyDispose();
                        panel.Dispose();
                    });
                }
            }
        }

        /// <summary> A camera's recorder that holds nothing for it: the look-up finds no recording. </summary>
        private class NothingRecorded : MediaSourceProxy
        {
            public NothingRecorded(IEntity entity) : base(entity) { }

            protected override Error afterUpdateRanges()
            {
                lock (_alarmRanges)
                {
                    _normalRanges.Clear();
                    _alarmRanges.Clear();
                }
                return Error.OK;
            }
        }

        /// <summary> The old player over recorders that hold nothing. </summary>
        private class PlayerWithoutRecordings : ArchivePanel
        {
            public override MediaSourceProxy GetMediaProxy(Guid installationID, long camID)
            {
                lock (this)
                {
                    if (!_mediaProxies.ContainsKey(camID))
                        _mediaProxies[camID] = new NothingRecorded(CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, camID));
                    return _mediaProxies[camID];
                }
            }
        }

        /// <summary> A camera in the player that writes down what it is asked to do. </summary>
        private class AskedCamera : IArchiveCamera
        {
            private readonly List<string> calls = new List<string>();

            public AskedCamera(Guid installation, long camera)
            {
                InstallationID = installation;
                CameraID = camera;
            }

            private Error call(string what)
            {
                lock (calls) calls.Add(what);
                return Error.OK;
            }

            public string[] Seen
            {
                get { lock (calls) return calls.ToArray(); }
            }

            public Guid InstallationID { get; private set; }
            public long CameraID { get; private set; }
            public long Time { get { return 0; } }
            public bool CanAutoAviExport { get { return false; } }
            public Error SetStreamParameter(float speed) { return call("speed " + speed); }
            public Error Start(long time) { return call("start " + time); }
            public Error Pause() { return call("pause"); }
            public Error Stop() { return call("stop"); }
            public Error SetStreamParameterForShowEveryFrame(float speed) { return call("every frame speed " + speed); }
            public Error StartShowEveryFrame(long time) { return call("every frame start " + time); }
            public Error PauseShowEveryFrame() { return call("every frame pause"); }
            public Error StopShowEveryFrame() { return call("every frame stop"); }
            public Error Goto(GotoMode mode, long time) { return call(mode + " " + time); }
            public void StartExportAvi(IntPtr hwnd, long start, long stop, string name, int framerate, int width, int height) { }
            public void AbortExportAvi() { }
        }

        /// <summary>
        /// A camera with nothing recorded, selected in the old player: play and the steps find
        /// nothing to show and are ignored, the camera is not moved.
        /// </summary>
        [Fact]
        public void PlayAndStepsAreIgnoredForACameraWithNothingRecorded()
        {
            using (TileUi ui = new TileUi())
            {
                ArchivePanel panel = ui.Run(() => new PlayerWithoutRecordings { Dock = DockStyle.Bottom, Height = 160 });
                AskedCamera camera = new AskedCamera(f.InstallationID, CameraFixture.CarPark);
                try
                {
                    ui.Run(() =>
                    {
                        panel.Init();
                        ui.Form.Controls.Clear();
                        ui.Form.Controls.Add(panel);
                        panel.Register(camera);
                    });
                    CameraFixture.WaitFor(() => camera.Seen.Any(c => c.StartsWith("Nearest ")), 10000, "the camera registered");
                    ui.Run(() => panel.RegisterSelected(camera));
                    int asked = camera.Seen.Length;

                    ui.Run(() => panel.SetPlayFromExternal());
                    Assert.False(ui.Run(() => panel.IsPlaying));
                    ui.Run(() => panel.SingleStepForwardFromExternal());
                    ui.Run(() => panel.SingleStepBackwardFromExternal());
                    Assert.DoesNotContain(camera.Seen.Skip(asked), c => c.StartsWith("start") || c.StartsWith("Next") || c.StartsWith("Previous") || c.StartsWith("Nearest"));
                }
                finally
                {
                    ui.Run(() =>
                    {
                        panel.MyDispose();
                        panel.Dispose();
                    });
                }
            }
        }

        /// <summary>
        /// A camera unknown to the client's copy of the installation, registered in the old player:
        /// its ranges cannot be loaded, but the host's busy state begun for them ends, and the
        /// camera is still positioned.
        /// </summary>
        [Fact]
        public void RegisteringAnUnknownCameraEndsTheHostsBusyState()
        {
            int started = 0, ended = 0;
            using (UiHost host = new UiHost())
            using (ArchivePanel panel = new ArchivePanel())
            {
                Utilities.RegisterDelegates(new DefaultDelegateWrapper
                {
                    Invoker = host.Main,
                    ShowError = (msg, err, desc) => host.Messages.Add("error " + err),
                    StartAsyncOperation = () => System.Threading.Interlocked.Increment(ref started),
                    EndAsyncOperation = () => System.Threading.Interlocked.Increment(ref ended)
                });
                panel.Init();
                AskedCamera camera = new AskedCamera(f.InstallationID, 599);

                panel.Register(camera);
                CameraFixture.WaitFor(() => camera.Seen.Any(c => c.StartsWith("Nearest ")), 10000, "the camera registered");

                Assert.Equal(1, started);
                Assert.Equal(started, ended);
            }
        }

        /// <summary>
        /// The camera's layer as the host's grid layer opens it for the AVI dialog: it shows the
        /// camera's archive tile (011's ArchiveCameraGridObject) bound to the dialog as its panel.
        /// </summary>
        private class TileLayer : UserLayer
        {
            public ArchiveCameraGridObject Tile;

            public override void LayerShow()
            {
                if (Tile == null)
                {
                    IEntity ent;
                    Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(Entity.InstallationID).GetEntityByID(Entity.ID, out ent));
                    Tile = (ArchiveCameraGridObject)GridObject.GetInstance(ent, ArchivePanel);
                    Tile.Dock = DockStyle.Fill;
                    Controls.Add(Tile);
                    Assert.Equal(Error.OK, Tile.Init());
                    Tile.Enabled = true;
                }
                base.LayerShow();
            }
        }

        /// <summary>
        /// The old player's AVI export: the span marked on the dialog's time bar is read frame by
        /// frame from the camera's tile into a Motion-JPEG AVI at the frame rate chosen.
        /// </summary>
        [Fact]
        public void AviExportWritesTheMarkedSpanOfTheTileInTheDialog()
        {
            string file = Path.Combine(dir, "export.avi");
            long start = now - 10 * 60 * 1000;
            start -= start % 1000;
            long stop = start + 4000;
            List<string> messages = new List<string>();
            using (TileUi ui = new TileUi())
            {
                ArchivePanel panel = ui.Run(() => new ArchivePanel());
                TileLayer layer = null;
                Utilities.RegisterDelegates(new DefaultDelegateWrapper
                {
                    Invoker = ui.Form,
                    ShowDialog = form =>
                    {
                        System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 30000 };
                        guard.Tick += (o, e) => { guard.Stop(); form.DialogResult = DialogResult.Cancel; };
                        guard.Start();
                        try
                        {
                            return UiHost.ShowDialog(form, () =>
                            {
                                TimeControl bar = find<TimeControl>(form, "timeControl1");
                                bar.Time = start;
                                find<ButtonWithStyle>(form, "buttonWithStyle1").PerformClick();
                                bar.Time = stop;
                                find<ButtonWithStyle>(form, "buttonWithStyle2").PerformClick();
                                form.Controls.OfType<TextBox>().Single().Text = file;
                                form.Controls.OfType<NumericUpDown>().Single().Value = 5;
                                form.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Name == "bExport").PerformClick();
                            });
                        }
                        finally
                        {
                            guard.Dispose();
                        }
                    },
                    // The export's end is reported; the user closes the dialog then.
                    ShowInfo = (msg, desc) =>
                    {
                        lock (messages) messages.Add("info " + desc);
                        foreach (Form open in Application.OpenForms.OfType<AviExportDialog>().ToList())
                            open.DialogResult = DialogResult.OK;
                    },
                    ShowError = (msg, err, desc) => { lock (messages) messages.Add("error " + err); },
                    StartAsyncOperation = () => { },
                    EndAsyncOperation = () => { }
                });
                try
                {
                    ui.Run(() =>
                    {
                        panel.CreateLayer = entity =>
                        {
                            layer = new TileLayer();
                            layer.Init(entity);
                            return layer;
                        };
                        panel.Init();
                        panel.SetTimeFromExternal(start);
                        panel.ShowAviDialog(f.InstallationID, CameraFixture.CarPark, 160, 120);
                    });
                }
                finally
                {
                    ui.Run(() =>
                    {
                        if (layer != null)
                            layer.Dispose();
                        panel.MyDispose();
                        panel.Dispose();
                    });
                }
            }

            Assert.Equal(new[] { "info " + file }, messages);
            byte[] avi = File.ReadAllBytes(file);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(avi, 0, 4));
            Assert.Equal("AVI ", System.Text.Encoding.ASCII.GetString(avi, 8, 4));
            // Motion-JPEG at five frames a second, the tile's picture size; the four seconds give
            // a frame every 200 ms (the background picture's fades come before and after them).
            Assert.Equal(200000, BitConverter.ToInt32(avi, 32));
            Assert.Equal(160, BitConverter.ToInt32(avi, 64));
            Assert.Equal(120, BitConverter.ToInt32(avi, 68));
            int frames = BitConverter.ToInt32(avi, 48);
            int index = Enumerable.Range(0, avi.Length - 4).Last(i => System.Text.Encoding.ASCII.GetString(avi, i, 4) == "idx1");
            Assert.Equal(frames * 16, BitConverter.ToInt32(avi, index + 4));
            bool background = typeof(GridObject).GetProperty("SolneDorBackgroundImage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) != null;
            int fades = background ? 5 + 5 + 10 : 0;
            Assert.InRange(frames - fades, 19, 21);
        }
    }
}
