using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using BarcoCMS;
using EyevisSupervisor;
using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Core;
using SolneDor.Tests.Tiles;
using Xunit;
using Barco = SolneDor.IVS.BarcoInterface.BarcoInterface;
using Wall = SolneDor.IVS.VideoWallInterface.VideoWallInterface;

namespace SolneDor.Tests.VideoWall
{
    /// <summary>
    /// The video-wall jobs as 010's GridLayer calls VideoWallInterface, for each controller
    /// stand-in: controller A (Barco), controller B (Eyevis) and the display agent.
    /// </summary>
    [Collection("CoreServer")]
    public partial class WallTests : IClassFixture<WallFixture>
    {
        private static readonly string[] Tiles2x2 = { "501 0 0 50 50", "502 50 0 50 50", "503 0 50 50 50", "504 50 50 50 50" };
        private readonly WallFixture _wall;

        public WallTests(LoggedOnClient client, WallFixture wall)
        {
            _wall = wall;
            _wall.Init(client);
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void LoadShowsTheLayersCamerasAndUnloadClearsTheModule(VideowallType type)
        {
            Wall wall = _wall.Load(type, _wall.Layer2x2());
            Assert.Equal(Tiles2x2, _wall.Shown(type));

            Assert.True(wall.unloadPerspective(_wall.Modules[type]));
            WallFixture.WaitUntil(() => !_wall.Shown(type).Intersect(Tiles2x2).Any(), "the cameras to leave the wall");
        }

        [Fact]
        public void ControllerBFromVersion141ShowsTheLayersCamerasByTheirRtspUrls()
        {
            // Controller B's instances go by host, so the module of this controller names the
            // loopback address in another way.
            using (Supervisor eyevis = new Supervisor(141))
            {
                VideowallScreenModuleEntity module = WallFixture.Module(8722, VideowallType.Eyevis, "127.1", eyevis.Start(0, 0), "wall-b141");
                module.InstallationID = _wall.InstallationID;
                // The cameras' recorders have stored their RTSP URLs.
                for (long camera = 501; camera <= 504; camera++)
                {
                    IEntity ent = CoreServiceHelper.GetIEntityMgrProxy(_wall.InstallationID).GetLocalEntity(TreeType.Admin, camera);
                    Assert.Equal(Error.OK, new MediaSourceProxy(ent).SetRTSPInfo(camera, "rtsp://127.0.0.1:554/" + camera));
                }

                int objectID;
                Assert.Equal(ErrorCode.OK, Wall.GetInstance(module).loadPerspective(_wall.Layer2x2(), module, out objectID));
                WallFixture.WaitUntil(() => eyevis.WindowsOf("wall-b141").Count(w => w.Osd != null) == 4, "the windows");
                Assert.Equal(Tiles2x2, eyevis.WindowsOf("wall-b141").Select(w => string.Join(" ", w.Alias.Split('-').Skip(2).Take(5))));
                Assert.Equal(new[] { "url=rtsp://127.0.0.1:554/501", "url=rtsp://127.0.0.1:554/502", "url=rtsp://127.0.0.1:554/503", "url=rtsp://127.0.0.1:554/504" },
                    eyevis.WindowsOf("wall-b141").Select(w => w.Source));
            }
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void ReadBackGivesTheLayerItsTilesAndTheShownObject(VideowallType type)
        {
            GridLayerEntity layer = _wall.Layer2x2();
            Wall wall = _wall.Load(type, layer);

            int selected = -1;
            GridLayerEntity shown = wall.getPerspective(_wall.Modules[type], ref selected);
            Assert.Equal(layer.ID, shown.ID);
            Assert.Equal(9001L, shown.OriginalEntityID);
            Assert.Equal(_wall.Modules[type].ID, shown.VideowallScreenModuleID);
            Assert.Equal(Tiles2x2, shown.GridElements.Select(g => g.ID + " " + g.X + " " + g.Y + " " + g.Width + " " + g.Height));
            Assert.Equal(-1, selected);
            Assert.Equal(layer.VideowallObjectID, wall.getDisplayedPerspectiveObjectID(_wall.Modules[type]));
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void ChangingATilesSourceChangesOnlyThatTile(VideowallType type)
        {
            GridLayerEntity layer = _wall.Layer2x2();
            Wall wall = _wall.Load(type, layer);

            // As GridLayer does it: the layer already holds the new tile.
            layer.GridElements[0] = new GridElement(_wall.InstallationID, 504, 0, 0, 50, 50);
            Assert.True(wall.changeDispletSource(_wall.Modules[type], layer, layer.GridElements[0]));
            string[] expected = { "504 0 0 50 50", "502 50 0 50 50", "503 0 50 50 50", "504 50 50 50 50" };
            WallFixture.WaitUntil(() => _wall.Shown(type).OrderBy(t => t).SequenceEqual(expected.OrderBy(t => t)), "the changed tile");
        }

        [Fact]
        public void AlarmZoneSourcesChangeInOneBatchAndAZoneWithoutADispletIsLeftOut()
        {
            GridLayerEntity layer = _wall.Layer2x2();
            _wall.Load(VideowallType.Barco, layer);

            // Camera 504 into the top left tile; the second zone fits no displet of the layer.
            AlarmZoneGridElement[] zones = { new AlarmZoneGridElement(0, new GridElement(_wall.InstallationID, 504, 0, 0, 50, 50)),
                new AlarmZoneGridElement(1, new GridElement(_wall.InstallationID, 503, 25, 25, 50, 50)) };
            Assert.True(Barco.GetInstance(_wall.Modules[VideowallType.Barco]).changeAlarmDispletsSources(layer.VideowallObjectID, zones));
            Assert.Equal(new[] { "504 0 0 50 50", "502 50 0 50 50", "503 0 50 50 50", "504 50 50 50 50" }, _wall.Shown(VideowallType.Barco));
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void TileBordersMarkTheSelectedTileAndAlarmZonesAndComeOff(VideowallType type)
        {
            GridLayerEntity layer = _wall.Layer2x2();
            Wall wall = _wall.Load(type, layer);
            VideowallScreenModuleEntity module = _wall.Modules[type];

            layer.GridElements[1].SelectedBorder = true;
            layer.AlarmZoneGridElements.Add(new AlarmZoneGridElement(1, layer.GridElements[2]));
            Assert.True(wall.changeWindowBorderDecorator(module, layer));
            int selected = -1;
            GridLayerEntity shown = wall.getPerspective(module, ref selected);
            Assert.Equal(1, selected);
            Assert.Equal(new[] { 503L }, shown.AlarmZoneGridElements.Cast<AlarmZoneGridElement>().Select(z => z.GridElement.ID));

            layer.GridElements[1].SelectedBorder = false;
            layer.AlarmZoneGridElements.Clear();
            Assert.True(wall.changeWindowBorderDecorator(module, layer));
            WallFixture.WaitUntil(() =>
            {
                int none = -1;
                return wall.getPerspective(module, ref none).AlarmZoneGridElements.Count == 0 && none == -1;
            }, "the borders to come off");
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void AChangeMadeAtTheWallReachesTheRegisteredLayer(VideowallType type)
        {
            GridLayerEntity layer = _wall.Layer2x2();
            Wall wall = _wall.Load(type, layer);
            BlockingCollection<GridElement> changes = new BlockingCollection<GridElement>();
            wall.RegisterGridLayer(() => layer, (objectID, tile) => changes.Add(tile));
            try
            {
                // The operator at the wall puts camera 503 into the top right tile.
                _wall.TypeAtTheWall(type, 50, 0, 503);

                GridElement changed;
                Stopwatch waited = Stopwatch.StartNew();
                do
                    Assert.True(changes.TryTake(out changed, TimeSpan.FromSeconds(15) - waited.Elapsed), "no change came back");
                while (changed.ID != 503);
                Assert.Equal(new float[] { 50, 0, 50, 50 }, new[] { changed.X, changed.Y, changed.Width, changed.Height });
            }
            finally
            {
                wall.DeregisterGridLayer();
            }
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        [InlineData(VideowallType.SolneDorDisplayAgent)]
        public void AGridLayerPutOnAModuleSendsItsTilesThereAndTakesTheWallsChanges(VideowallType type)
        {
            using (TileUi ui = new TileUi())
            {
                GridLayer layer = _wall.ShowLoaded(ui, type);
                try
                {
                    // The host puts the layer on the module.
                    Assert.True(ui.Run(() => layer.SetVideowallScreenModuleID(_wall.Modules[type].ID, _wall.InstallationID)));

                    // Camera 501 replaces the bottom right tile's camera.
                    ui.Run(() => layer.ReplaceGridElementSource(new GridElement(_wall.InstallationID, 501, 50, 50, 50, 50), false));
                    WallFixture.WaitUntil(() => _wall.Shown(type).Contains("501 50 50 50 50"), "the tile's camera on the wall");

                    // The operator at the wall puts camera 503 into the top right tile.
                    _wall.TypeAtTheWall(type, 50, 0, 503);
                    WallFixture.WaitUntil(() => ui.Run(() => ((GridLayerEntity)layer.Entity).GridElements.Any(g => g.ID == 503 && g.X == 50 && g.Y == 0)),
                        "the wall's camera in the layer", 15);
                }
                finally
                {
                    _wall.Close(ui, layer);
                }
            }
        }

        [Theory]
        [InlineData(VideowallType.Barco, "127.0.0.1")]
        [InlineData(VideowallType.Eyevis, "::1")]
        [InlineData(VideowallType.SolneDorDisplayAgent, "127.0.0.1")]
        public void AModuleWhoseControllerDoesNotAnswerGetsNoInterface(VideowallType type, string host)
        {
            // Controller B's instances go by host alone, so its unreachable module has a host of
            // its own.
            int port = WallFixture.ClosedPort();
            VideowallScreenModuleEntity module = WallFixture.Module(8790 + (int)type, type,
                type == VideowallType.Barco ? host + ":" + port : host, port, "wall-x");
            Stopwatch took = Stopwatch.StartNew();
            Assert.Null(Wall.GetInstance(module));
            Assert.True(took.Elapsed < TimeSpan.FromSeconds(5), "GetInstance took " + took.Elapsed);
        }

        [Theory]
        [InlineData(VideowallType.Barco)]
        [InlineData(VideowallType.Eyevis)]
        public void AControllerThatGoesAwayIsReportedNotReachable(VideowallType type)
        {
            BarcoCMS.CmsServer lost = new BarcoCMS.CmsServer();
            VideowallScreenModuleEntity module = _wall.Modules[type];
            if (type == VideowallType.Barco)
                module = WallFixture.Module(8719, type, "127.0.0.1:" + lost.Start(0), 0, "wall-lost");
            Wall wall = Wall.GetInstance(module);
            BlockingCollection<long> reported = new BlockingCollection<long>();
            wall.OnScreenModuleNotReachable = m => reported.Add(m.ID);
            try
            {
                // Controller A is checked every 10 seconds; B is polled where the client looks
                // for its events, which now has no one listening.
                lost.Dispose();
                Wall.eyevisSupervisorPortLocal = type == VideowallType.Eyevis ? WallFixture.ClosedPort() : _wall.Eyevis.EventPort;
                long id;
                Assert.True(reported.TryTake(out id, TimeSpan.FromSeconds(15)), "no report");
                Assert.Equal(module.ID, id);
            }
            finally
            {
                wall.OnScreenModuleNotReachable = null;
                Wall.eyevisSupervisorPortLocal = _wall.Eyevis.EventPort;
            }
        }
    }
}
