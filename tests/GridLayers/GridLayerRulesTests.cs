using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.GridLayers
{
    /// <summary> The rules the grid layer's jobs rest on: the menu by rights and licence, drops on tiles. </summary>
    [Collection("CoreServer")]
    public class GridLayerRulesTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly GridUi g;

        public GridLayerRulesTests(CameraFixture fixture)
        {
            g = new GridUi(fixture);
        }

        public void Dispose()
        {
            g.Dispose();
        }

        private static readonly ILayerContextMenuItemID[] archiveTimes =
        {
            ILayerContextMenuItemID.ArchiveFlyout_05min, ILayerContextMenuItemID.ArchiveFlyout_10min, ILayerContextMenuItemID.ArchiveFlyout_15min,
            ILayerContextMenuItemID.ArchiveFlyout_30min, ILayerContextMenuItemID.ArchiveFlyout_60min
        };

        private bool[] enabled(params ILayerContextMenuItemID[] ids)
        {
            var menu = g.Menu();
            return ids.Select(id => GridUi.Entry(menu, id).Enabled).ToArray();
        }

        [Fact]
        public void MenuFollowsTheRightsAndTheLicence()
        {
            // The user has rights to the entrance camera (and so, outside expert mode, the export
            // right): the archive flyouts and the picture exports are offered.
            g.Open(g.OneCamera(CameraFixture.Entrance));
            Assert.All(enabled(archiveTimes.Concat(new[] { ILayerContextMenuItemID.Print, ILayerContextMenuItemID.ExportJpeg }).ToArray()), Assert.True);
            // Live: no sequence exports, no search; the layer is not temporary, so it cannot be closed.
            Assert.Null(GridUi.Entry(g.Menu(), ILayerContextMenuItemID.ExportSolneDorSequenceClient));
            Assert.Null(GridUi.Entry(g.Menu(), ILayerContextMenuItemID.ISearch));
            Assert.False(GridUi.Entry(g.Menu(), ILayerContextMenuItemID.Close).Enabled);
            g.Ui.Run(() => g.Layer.Dispose());

            // None to the loading bay: all of them are off.
            g.Open(g.OneCamera(CameraFixture.NoRights));
            Assert.All(enabled(archiveTimes.Concat(new[] { ILayerContextMenuItemID.Print, ILayerContextMenuItemID.ExportJpeg }).ToArray()), Assert.False);
            g.Ui.Run(() => g.Layer.Dispose());

            // In the archive the sequence exports are listed, but off while the licence grants no
            // export, even with the right.
            g.OpenArchive(CameraFixture.Entrance, TimeUtils.NowAsLong - 60000);
            Assert.IsType<ArchiveCameraGridObjectEx>(Assert.Single(g.Tiles));
            var menu = g.Menu();
            Assert.NotNull(GridUi.Entry(menu, ILayerContextMenuItemID.ISearch));
            Assert.NotNull(GridUi.Entry(menu, ILayerContextMenuItemID.ExportAvi));
            Assert.False(GridUi.Entry(menu, ILayerContextMenuItemID.ExportSolneDorSequenceClient).Enabled);
            Assert.False(GridUi.Entry(menu, ILayerContextMenuItemID.ExportSolneDorSequenceServer).Enabled);
        }

        private void drop(GridObject on, DragDropObject what)
        {
            g.Ui.Run(() =>
            {
                Point at = on.PointToScreen(new Point(on.Width / 2, on.Height / 2));
                DataObject data = new DataObject(typeof(DragDropObject).FullName, what);
                TileUi.Raise(g.Layer, "OnDragDrop", new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.Move));
            });
        }

        [Fact]
        public void DropsOnTilesSwapOrReplaceThem()
        {
            g.Open(g.FourCameras());
            int changed = 0;
            g.Ui.Run(() => g.Layer.OnGridLayerChanged += (s, e) => changed++);
            GridObject[] tiles = g.Tiles.ToArray();
            Rectangle[] places = g.Ui.Run(() => tiles.Select(t => t.Bounds).ToArray());

            // A camera from the tree dropped on the dome's tile takes its place.
            drop(tiles[3], new DragDropObject(g.Full(CameraFixture.Entrance)));
            Assert.Equal(new long[] { 501, 502, 503, 501 }, g.Tiles.Select(t => t.Entity.ID));
            Assert.Equal(places[3], g.Ui.Run(() => g.Tiles[3].Bounds));
            Assert.Equal(1, changed);

            // A tile of the layer dropped on another one swaps places with it (as a drag from the
            // car park's tile leaves it: the layer knows where the drag started).
            tiles = g.Tiles.ToArray();
            typeof(GridLayer).GetField("gridObjectDragSource", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, g.Layer);
            typeof(GridLayer).GetField("dragObjectIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(g.Layer, 1);
            drop(tiles[2], new DragDropObject(tiles[1].Entity) { DraggedObject = tiles[1] });
            Assert.Equal(places[2], g.Ui.Run(() => tiles[1].Bounds));
            Assert.Equal(places[1], g.Ui.Run(() => tiles[2].Bounds));
            GridElement[] cells = ((GridLayerEntity)g.Layer.CurrentStateEntity).GridElements.ToArray();
            Assert.Equal(new[] { 50f, 0f }, new[] { cells[2].X, cells[2].Y });
            Assert.Equal(2, changed);

            // Onto the focus tile the dragged camera is copied instead; its own tile stays.
            drop(tiles[0], new DragDropObject(tiles[1].Entity) { DraggedObject = tiles[1] });
            Assert.Equal(new long[] { 502, 503, 501, 502 }, g.Tiles.Select(t => t.Entity.ID));
            Assert.True(g.Ui.Run(() => g.Tiles.Last().IsFocusTile));
        }
    }
}
