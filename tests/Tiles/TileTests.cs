using System;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridObjects;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Tiles
{
    /// <summary>
    /// The tiles of a grid layer (011) as GridObject.GetInstance picks them for the stand-in's
    /// entities, shown in the test window.
    /// </summary>
    [Collection("CoreServer")]
    public class TileTests : IClassFixture<CameraFixture>, IDisposable
    {
        /// <summary> The stand-in's map with the entrance camera and the dome on it. </summary>
        private const long SiteMap = 1201;

        private readonly CameraFixture f;
        private readonly TileUi ui = new TileUi();
        private GridObject tile;

        public TileTests(CameraFixture fixture)
        {
            f = fixture;
        }

        private IEntity full(long id)
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(id, out ent));
            return ent;
        }

        /// <summary> The tile for the entity, shown alone in the window and initialised. </summary>
        private T open<T>(IEntity ent) where T : GridObject
        {
            tile = ui.Run(() => GridObject.GetInstance(ent, (IArchivePanel)null));
            T typed = Assert.IsType<T>(tile);
            ui.Show(tile);
            Assert.Equal(Error.OK, ui.Run(() => tile.Init()));
            ui.Run(() => tile.Enabled = true);
            return typed;
        }

        public void Dispose()
        {
            if (tile != null)
                ui.Run(() => tile.Dispose());
            ui.Dispose();
        }

        [Fact]
        public void LiveTileShowsTheCamerasFramesUnderItsName()
        {
            LiveCameraGridObject live = open<LiveCameraGridObject>(full(CameraFixture.Entrance));
            CyreRix picture = TileUi.Part<CyreRix>(live, "cyreRix");
            Bitmap first = null;
            // The stand-in draws 320x240 frames (before the first one the picture holds a placeholder).
            CameraFixture.WaitFor(() => (first = ui.Run(() => picture.GetImage() as Bitmap)) != null && first.Width == 320, 10000, "the first frame");
            // The title bar names the camera and the time of the frame shown.
            Assert.StartsWith("Entrance", ui.Run(() => TileUi.Part<Label>(live, "titlebar").Text));
            // The stand-in draws the frame time into each frame: the picture moves on.
            first = new Bitmap(first);
            CameraFixture.WaitFor(() => ui.Run(() => SolneDor.Tests.Render.Pictures.Difference(first, (Bitmap)picture.GetImage())) > 0, 10000, "the next frame");
        }

        [Fact]
        public void ALiveTileWithoutTheLiveRightStaysHiddenAndUnstarted()
        {
            LiveCameraGridObject live = open<LiveCameraGridObject>(full(CameraFixture.NoRights));
            Assert.False(ui.Run(() => live.Visible));
            Assert.False(ui.Run(() => live.Started));
        }

        /// <summary> The archive panel's side of the registration, as the archive controller keeps it. </summary>
        private class RegisteringPanel : IArchivePanelEx
        {
            public readonly System.Collections.Generic.List<IArchiveGridObjectEx> Registered = new System.Collections.Generic.List<IArchiveGridObjectEx>();
            public void Register(IArchiveGridObjectEx gridObject) { Registered.Add(gridObject); }
            public void RegisterSelected(IArchiveGridObjectEx gridObject) { }
            public void Deregister(IArchiveGridObjectEx gridObject) { Registered.Remove(gridObject); }
            public void DeregisterSelected(IArchiveGridObjectEx gridObject) { }
            public void PositionChanged(IArchiveGridObjectEx gridObject) { }
            public IArchiveGridObjectEx Selected { get { return null; } }
            public long CurrentArchiveTime { get { return 0; } }
            public void UpdateTimeRange() { }
            public void ShowAviDialog(IArchiveGridObjectEx gridObject, int width, int height, bool showTrackingData, bool showTrackingRules, bool showTrackingClassification, VsDewarping MyDewarpingOptions) { }
            public void FinishedAviExport(Error result) { }
            public void ShowImageExportDialog(bool localExport, IArchiveGridObjectEx gridObject, long mmdbID) { }
            public void ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx gridObject, long mmdbID) { }
        }

        [Fact]
        public void ArchiveTileRegisteredWithItsPanelPlaysStepsAndPauses()
        {
            RegisteringPanel panel = new RegisteringPanel();
            tile = ui.Run(() => GridObject.GetInstance(full(CameraFixture.CarPark), panel, false, new GridPosition()));
            ArchiveCameraGridObjectEx archive = Assert.IsType<ArchiveCameraGridObjectEx>(tile);
            ui.Show(tile);
            long from = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds - 20 * 60 * 1000;
            from -= from % 200;
            Assert.Equal(Error.OK, ui.Run(() => archive.Init(from)));
            ui.Run(() => tile.Enabled = true);
            Assert.Contains(archive, panel.Registered);
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) == from, 10000, "the frame at the start time");

            ui.Run(() => archive.Play(from));
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) >= from + 1000, 10000, "the playback");
            ui.Run(() => archive.Pause());
            long paused = ui.Run(() => archive.Time);
            ui.Run(() => archive.Goto(GotoMode.Next));
            // The frames are 200 ms apart: the step shows the next one.
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) == paused - (paused - from) % 200 + 200, 5000, "the step forward");
            long stepped = ui.Run(() => archive.Time);
            ui.Run(() => archive.Goto(GotoMode.Previous));
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) == stepped - 200, 5000, "the step back");
        }

        /// <summary> The old archive panel's side: the cameras registered with it. </summary>
        private class RegisteringOldPanel : IArchivePanel
        {
            public readonly System.Collections.Generic.List<IArchiveCamera> Registered = new System.Collections.Generic.List<IArchiveCamera>();
            public Error Register(IArchiveCamera cam) { Registered.Add(cam); return Error.OK; }
            public Error Deregister(IArchiveCamera cam) { Registered.Remove(cam); return Error.OK; }
            public Error RegisterSelected(IArchiveCamera cam) { return Error.OK; }
            public Error DeregisterSelected(IArchiveCamera cam) { return Error.OK; }
            public IArchiveCamera SelectedCamera { get { return null; } }
            public long Time { get; set; }
            public Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo content) { return Error.OK; }
            public Error CameraStopped(IArchiveCamera cam) { return Error.OK; }
            // The stand-in records from an hour before it started up to now.
            public Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording) { start = time - 3600000; stop = time + 3600000; recording = true; return Error.OK; }
            public void ShowAviDialog(Guid installationID, long cameraID, int width, int height) { }
            public void ShowImageExportDialog(Guid installationID, long cameraID, long mmdbID) { }
            public void UpdateTimeRange(Guid installationID, long cameraID) { }
            public void FinishedAviExport(Error error) { }
            public Control Control { get { return null; } }
        }

        [Fact]
        public void OldArchiveTilePlaysPausesAndSteps()
        {
            RegisteringOldPanel panel = new RegisteringOldPanel();
            tile = ui.Run(() => GridObject.GetInstance(full(CameraFixture.CarPark), panel));
            ArchiveCameraGridObject archive = Assert.IsType<ArchiveCameraGridObject>(tile);
            ui.Show(tile);
            Assert.Equal(Error.OK, ui.Run(() => archive.Init()));
            ui.Run(() => tile.Enabled = true);
            Assert.Contains(archive, panel.Registered);
            long from = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds - 20 * 60 * 1000;
            from -= from % 200;

            Assert.Equal(Error.OK, ui.Run(() => archive.Start(from)));
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) >= from + 1000, 10000, "the playback");
            Assert.Equal(Error.OK, ui.Run(() => archive.Pause()));
            long paused = ui.Run(() => archive.Time);
            Assert.Equal(Error.OK, ui.Run(() => archive.Goto(GotoMode.Next, paused)));
            CameraFixture.WaitFor(() => ui.Run(() => archive.Time) == paused + 200, 5000, "the step forward");
        }

        [Fact]
        public void AviExportFromAnArchiveTileRunsThroughTheExportGraphToItsEnd()
        {
            tile = ui.Run(() => GridObject.GetInstance(full(CameraFixture.CarPark), new RegisteringPanel(), false, new GridPosition()));
            ArchiveCameraGridObjectEx archive = Assert.IsType<ArchiveCameraGridObjectEx>(tile);
            ui.Show(tile);
            long from = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds - 20 * 60 * 1000;
            from -= from % 200;
            Assert.Equal(Error.OK, ui.Run(() => archive.Init(from)));
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".avi");
            System.Collections.Generic.List<AviExportHandler.ExportStatus> states = new System.Collections.Generic.List<AviExportHandler.ExportStatus>();
            // As 005's AviExportDialogEx.StartAviExport sets it up for the tile's camera: span, file,
            // container and no transcoding (the only codec choice where no encoder is registered).
            // Encoder is left unset (null), as a host driving the handler directly may: the handler
            // takes null like the dialog's "" for no transcoding.
            AviExportHandler export = ui.Run(() =>
            {
                AviExportHandler h = new AviExportHandler();
                h.cbHeartbeat = s => { lock (states) states.Add(s); };
                h.VideoSourceEntity = (VideoSourceEntity)full(archive.CameraID);
                h.startTime = from;
                h.stopTime = from + 2000;
                h.ContainerFormat = "avi";
                h.hwinConfigWindow = ui.Form.Handle;
                h.setFilename(file, true);
                return h;
            });
            try
            {
                Assert.True(export.CheckParameters());
                ui.Run(() => export.go());
                CameraFixture.WaitFor(() => export.status == AviExportHandler.ExportStatus.stopped || export.status == AviExportHandler.ExportStatus.error, 20000, "the end of the export");
                Assert.Equal(Error.OK, export.lastError);
                lock (states)
                    Assert.Equal(new[] { AviExportHandler.ExportStatus.finished, AviExportHandler.ExportStatus.stopped }, states.GetRange(states.Count - 2, 2).ToArray());
                Assert.Equal(from, export.Report.firstPos);
                Assert.Equal(100, export.Report.percent);
                // Without an encoder the frames pass the graph as they are: the stand-in's file
                // writer holds the span's 11 JPEG pictures (one every 200 ms).
                byte[] written = System.IO.File.ReadAllBytes(file);
                int pictures = 0;
                for (int i = 0; i + 2 < written.Length; i++)
                    if (written[i] == 0xFF && written[i + 1] == 0xD8 && written[i + 2] == 0xFF)
                        pictures++;
                Assert.Equal(11, pictures);
            }
            finally
            {
                export.StopCam();
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void TheTileFollowsTheEntityTypeAndTheMode()
        {
            System.Func<IEntity, bool, GridObject> pick = (ent, config) => ui.Run(() => GridObject.GetInstance(ent, (IArchivePanel)null, config));
            WebPage page = new WebPage(9001, "Page");
            page.InstallationID = f.InstallationID;
            LayoutEntity layout = new LayoutEntity();
            layout.InstallationID = f.InstallationID;
            GridObject[] tiles = { pick(null, false), pick(full(CameraFixture.Entrance), false), pick(full(CameraFixture.Entrance), true), pick(page, false), pick(layout, false) };
            Assert.IsType<EmptyGridObject>(tiles[0]);
            Assert.IsType<LiveCameraGridObject>(tiles[1]);
            Assert.IsType<ConfigCameraGridObject>(tiles[2]);
            Assert.IsType<WebPageGridObject>(tiles[3]);
            Assert.IsType<LayoutGridObject>(tiles[4]);
            // A button is no grid element.
            Assert.Null(pick(full(601), false));
            ui.Run(() => { foreach (GridObject t in tiles) t.Dispose(); });
        }

        [Fact]
        public void WebPageTileOpensItsPageAndTheEmptyTileItsPicture()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tile-page.html");
            System.IO.File.WriteAllText(file, "<html><body>Tile page</body></html>");
            WebPage page = new WebPage(9001, "Page");
            page.InstallationID = f.InstallationID;
            page.URL = new Uri(file).AbsoluteUri;
            WebPageGridObject web = open<WebPageGridObject>(page);
            SolneDor.SolneDorClasses.SolneDorWebBrowser browser = TileUi.Part<SolneDor.SolneDorClasses.SolneDorWebBrowser>(web, "solneDorWebBrowser");
            Assert.Equal(page.URL, ui.Run(() => browser.HomePage));
            Assert.Same(TileUi.Part<Panel>(web, "Contents"), ui.Run(() => browser.Parent));
        }

        [Fact]
        public void LayoutTileDrawsItsEntitiesIconsOnTheMap()
        {
            LayoutGridObject map = open<LayoutGridObject>(full(SiteMap));
            System.Collections.ArrayList icons = TileUi.Part<System.Collections.ArrayList>(map, "layoutObjects");
            Assert.Equal(2, ui.Run(() => icons.Count));
            LayoutObject entrance = (LayoutObject)icons[0];
            Assert.Equal(CameraFixture.Entrance, ui.Run(() => entrance.Ent.ID));
            Assert.NotNull(ui.Run(() => entrance.Image));
            Assert.NotNull(ui.Run(() => entrance.Parent));
            // Without the maps licence the map stays hidden.
            Assert.False(CoreServiceHelper.GetILicenseManager(f.InstallationID).EnableMaps);
            Assert.False(ui.Run(() => map.Visible));
        }

        [Fact]
        public void ConfigAndPreviewTilesShowTheCamera()
        {
            tile = ui.Run(() => GridObject.GetInstance(full(CameraFixture.Entrance), (IArchivePanel)null, true));
            ConfigCameraGridObject config = Assert.IsType<ConfigCameraGridObject>(tile);
            ui.Show(tile);
            Assert.Equal(Error.OK, ui.Run(() => config.Init()));
            CyreRix picture = TileUi.Part<CyreRix>(config, "cyreRix");
            CameraFixture.WaitFor(() => ui.Run(() => picture.GetImage()) != null, 10000, "the configuration tile's frame");

            // A map shows a camera's preview where its icon is.
            PreviewCameraGridObject preview = ui.Run(() => new PreviewCameraGridObject(full(CameraFixture.Entrance)));
            ui.Run(() => ui.Form.Controls.Add(preview));
            Assert.Equal(Error.OK, ui.Run(() => preview.Init(new Point(10, 10), new Size(64, 48))));
            ui.Run(() => preview.Enabled = true);
            CyreRix previewPicture = TileUi.Part<CyreRix>(preview, "cyreRix");
            CameraFixture.WaitFor(() => ui.Run(() => previewPicture.GetImage()) != null, 10000, "the preview's frame");
            ui.Run(() => preview.Dispose());
        }

        [Fact]
        public void ACameraErrorShowsItsOverlayAndAGoodFrameClearsIt()
        {
            LiveCameraGridObject live = open<LiveCameraGridObject>(full(CameraFixture.Entrance));
            CyreRix picture = TileUi.Part<CyreRix>(live, "cyreRix");
            // Before the first frame the picture holds a placeholder, and the camera reports OK once
            // its live stream runs (an OK clears the overlay): the errors come after both.
            Bitmap first = null;
            CameraFixture.WaitFor(() => live.camera.State == SolneDor.IVS.Cameras.CameraEngine.States.ST_Running
                && (first = ui.Run(() => picture.GetImage() as Bitmap)) != null && first.Width == 320, 10000, "the first frame");
            System.Reflection.MethodInfo onError = typeof(CameraGridObject).GetMethod("OnErrorEx", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { typeof(Error) }, null);
            foreach (var c in new[] { Tuple.Create(-33599, Overlay.AccesDenied), Tuple.Create(-20100, Overlay.Error_Network), Tuple.Create(-1, Overlay.Error_Unknown) })
            {
                ui.Run(() => onError.Invoke(live, new object[] { new Error(c.Item1) }));
                CameraFixture.WaitFor(() => ui.Run(() => live.ShowOverlay) == c.Item2, 5000, "the overlay for " + c.Item1);
            }
            ui.Run(() => onError.Invoke(live, new object[] { Error.OK }));
            Assert.Equal(Overlay.None, ui.Run(() => live.ShowOverlay));
        }
    }
}
