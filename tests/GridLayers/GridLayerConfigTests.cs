using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.GridObjects;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.GridLayers
{
    /// <summary> The grid layer's configuration layer and page against the stand-in. </summary>
    [Collection("CoreServer")]
    public class GridLayerConfigTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly GridUi g;
        private GridLayerConfigLayer layer;

        public GridLayerConfigTests(CameraFixture fixture)
        {
            g = new GridUi(fixture);
        }

        public void Dispose()
        {
            if (layer != null)
                g.Ui.Run(() => layer.Dispose());
            g.Dispose();
        }

        [Fact]
        public void PageShowsTheLayoutAndRenamesTheLayerButRefusesAnEmptyName()
        {
            IEntity entity = g.FourCameras();
            List<string> refused = new List<string>();
            List<IEntity> saved = new List<IEntity>();
            layer = g.Ui.Run(() => new GridLayerConfigLayer());
            g.Ui.Run(() =>
            {
                layer.ShowInfo = (msg, desc) => refused.Add(desc);
                layer.EntityUpdated = e => saved.Add(e);
                layer.ContainerValid = true;
            });
            g.Ui.Show(layer);
            Assert.Equal(Error.OK, g.Ui.Run(() => layer.Init(entity)));
            TextBox name = TileUi.Part<TextBox>(TileUi.Part<GridLayerConfigPage>(layer, "gridLayerConfigPage"), "tbName");
            GridLayer grid = TileUi.Part<GridLayer>(TileUi.Part<GridLayerConfigPage>(layer, "gridLayerConfigPage"), "gLayer");
            Assert.Equal("Four cameras", g.Ui.Run(() => name.Text));
            // The page shows the layer's layout in configuration mode.
            Assert.Equal(new long[] { 501, 502, 503, 504 }, g.Ui.Run(() => grid.GridObjects.Select(t => t.Entity.ID).ToArray()));
            Assert.True(g.Ui.Run(() => grid.ConfigMode));

            g.Ui.Run(() => name.Text = "");
            g.Ui.Run(() => layer.bOK.PerformClick());
            Assert.Equal(new[] { "ConfigLayer.NameNotEmpty" }, refused);
            Assert.Equal("Four cameras", g.F.Server.Installation.Entities[entity.ID].Name);

            g.Ui.Run(() => name.Text = "Entrance and yard");
            g.Ui.Run(() => layer.bOK.PerformClick());
            CameraFixture.WaitFor(() => saved.Count == 1, 10000, "the save");
            Assert.Equal("Entrance and yard", g.F.Server.Installation.Entities[entity.ID].Name);
            Assert.Equal(4, ((GridLayerEntity)g.Full(entity.ID)).GridElements.Count);
        }
    }
}
