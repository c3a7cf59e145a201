using System.Linq;
using BarcoCMS;
using EyevisSupervisor;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.Tests.Tiles;
using Xunit;
using Wall = SolneDor.IVS.VideoWallInterface.VideoWallInterface;

namespace SolneDor.Tests.VideoWall
{
    /// <summary>
    /// The rules the jobs rest on: how a tile finds its displet on controller A, how A's stored
    /// and shown perspectives are tagged, how B's window lists and the agent's layers are read, and
    /// how a grid layer on a module takes what the module shows when a report names another load.
    /// </summary>
    public partial class WallTests
    {
        [Fact]
        public void ATileFindsItsDispletWithinOnePerMilleOfItsGeometry()
        {
            GridLayerEntity layer = _wall.Layer2x2();
            Wall wall = _wall.Load(VideowallType.Barco, layer);
            VideowallScreenModuleEntity module = _wall.Modules[VideowallType.Barco];

            // 50.15 % is 501 per mille, next to the displet's 500; 50.3 % (503) is another tile.
            Assert.True(wall.changeDispletSource(module, layer, new GridElement(_wall.InstallationID, 504, 0, 0, 50.15f, 50)));
            Assert.Equal("504 0 0 50 50", _wall.Shown(VideowallType.Barco)[0]);
            Assert.False(wall.changeDispletSource(module, layer, new GridElement(_wall.InstallationID, 503, 0, 0, 50.3f, 50)));
            Assert.Equal("504 0 0 50 50", _wall.Shown(VideowallType.Barco)[0]);
        }

        [Fact]
        public void ALayerKeepsOneStoredPerspectiveFoundByItsTagAndItsShownCopyNamesTheLoad()
        {
            _wall.Load(VideowallType.Barco, _wall.Layer2x2());
            GridLayerEntity single = new GridLayerEntity();
            single.ID = 9001;
            single.Name = "Yard 2x2";
            single.InstallationID = _wall.InstallationID;
            single.GridElements.Add(new GridElement(_wall.InstallationID, 502, 0, 0, 100, 100));
            Wall wall = _wall.Load(VideowallType.Barco, single);

            // The stored perspective of the layer is found by its tag and takes the new layout.
            CmsObject stored = _wall.Barco.Model.Objects("perspective").Single(p => p["tags"] == "9001");
            Assert.Equal("true", stored["readOnly"]);
            Assert.Single(stored.Children);
            CmsObject shown = _wall.Barco.Model.Find(int.Parse(_wall.ShownDisplets()[0]["parentPerspectiveID"]));
            Assert.Equal("9001@" + _wall.Modules[VideowallType.Barco].ID + "@" + Configuration.Conf.GetClientID(_wall.InstallationID) + "@" + single.ID, shown["tags"]);

            int selected = -1;
            GridLayerEntity read = wall.getPerspective(_wall.Modules[VideowallType.Barco], ref selected);
            Assert.Equal(single.ID, read.ID);
            Assert.Equal("Yard 2x2", read.Name);
        }

        [Fact]
        public void OnlyThisModulesTileWindowsAreReadFromTheWallsWindowList()
        {
            Supervisor eyevis = _wall.Eyevis;
            // Windows the client did not make for this module come first: no alias of its form,
            // another module (with the selected colour), too few fields. Then the four tile
            // windows of a load ($module-layer-entity-x-y-w-h-object-original); the third is
            // selected.
            string[] aliases = { "foreign", "$9999-1-501-0-0-50-50-1-1", "$8721-1-501-0-0" };
            aliases = aliases.Concat(Tiles2x2.Select(t => "$8721-77-" + t.Replace(' ', '-') + "-5-9001")).ToArray();
            foreach (string alias in aliases)
                eyevis.Execute("createwindow(" + WallFixture.EyevisHost + ",Tile,0,0,1,1," + alias + ")");
            eyevis.Execute("setwindowparam(" + aliases[1] + ",border_type=1,border_c1=173.255.47)");
            eyevis.Execute("setwindowparam(" + aliases[5] + ",border_type=1,border_c1=173.255.47,border_stretch=1)");
            try
            {
                int selected = -1;
                Wall wall = Wall.GetInstance(_wall.Modules[VideowallType.Eyevis]);
                GridLayerEntity read = wall.getPerspective(_wall.Modules[VideowallType.Eyevis], ref selected);
                Assert.Equal(77L, read.ID);
                Assert.Equal(5, read.VideowallObjectID);
                Assert.Equal(Tiles2x2, read.GridElements.Select(g => g.ID + " " + g.X + " " + g.Y + " " + g.Width + " " + g.Height));
                Assert.Equal(2, selected);
            }
            finally
            {
                eyevis.Execute("cleanwindow(" + string.Join(")(", aliases) + ")");
            }
        }

        [Fact]
        public void AChangeReportedForAnotherLoadReloadsTheLayerFromItsModule()
        {
            VideowallType type = VideowallType.SolneDorDisplayAgent;
            using (TileUi ui = new TileUi())
            {
                GridLayer layer = _wall.ShowLoaded(ui, type);
                try
                {
                    Assert.True(ui.Run(() => layer.SetVideowallScreenModuleID(_wall.Modules[type].ID, _wall.InstallationID)));
                    // The module has since been given another load of the layer, with camera 503
                    // in the top right tile; a change is reported under that load's object.
                    GridLayerEntity again = (GridLayerEntity)_wall.Stored(WallFixture.WallLayerID).Copy;
                    again.GridElements[1] = new GridElement(_wall.InstallationID, 503, 50, 0, 50, 50);
                    _wall.Load(type, again);
                    ui.Run(() => layer.GridLayer_OnVideowallChanged(again.VideowallObjectID, again.GridElements[1]));

                    GridLayerEntity shown = ui.Run(() => (GridLayerEntity)layer.Entity);
                    Assert.Equal(again.VideowallObjectID, shown.VideowallObjectID);
                    Assert.Equal(again.GridElements, shown.GridElements);
                }
                finally
                {
                    _wall.Close(ui, layer);
                }
            }
        }

        [Fact]
        public void TheAgentShowsNamesAndThirdsOfAModuleExactly()
        {
            GridLayerEntity layer = new GridLayerEntity();
            layer.ID = 9003;
            layer.Name = "Gate, yard & bay #3";
            layer.InstallationID = _wall.InstallationID;
            for (int i = 0; i < 3; i++)
                layer.GridElements.Add(new GridElement(_wall.InstallationID, 501 + i, i * 33.333332f, 0, 33.333332f, 100));
            layer.GridElements[2].SelectedBorder = true;
            Wall wall = _wall.Load(VideowallType.SolneDorDisplayAgent, layer);

            int selected = -1;
            GridLayerEntity read = wall.getPerspective(_wall.Modules[VideowallType.SolneDorDisplayAgent], ref selected);
            Assert.Equal(layer.Name, read.Name);
            Assert.Equal(layer.GridElements, read.GridElements);
            Assert.Equal(2, selected);
        }
    }
}
