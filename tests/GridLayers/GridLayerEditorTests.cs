using System;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.GridObjects;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;
using Button = System.Windows.Forms.Button;

namespace SolneDor.Tests.GridLayers
{
    /// <summary> 010's grid editor, driven through its own controls in the test window's thread. </summary>
    [Collection("CoreServer")]
    public class GridLayerEditorTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly TileUi ui = new TileUi();
        private readonly GridLayerEditor editor;
        private readonly EditorGridLayer layer;

        public GridLayerEditorTests(CameraFixture fixture)
        {
            editor = ui.Run(() => new GridLayerEditor(false));
            ui.Run(() => editor.Show());
            layer = TileUi.Part<EditorGridLayer>(editor, "layer");
        }

        public void Dispose()
        {
            // Hidden before it is disposed: Mono's tab control may paint a page being disposed.
            ui.Run(() =>
            {
                editor.MyDispose();
                editor.Hide();
            });
            ui.Run(() => editor.Dispose());
            ui.Dispose();
        }

        private T part<T>(string name)
        {
            return TileUi.Part<T>(editor, name);
        }

        private GridElement[] cells
        {
            get { return ui.Run(() => ((GridLayerEntity)layer.CurrentStateEntity).GridElements.ToArray()); }
        }

        private void size(int rows, int columns)
        {
            ui.Run(() =>
            {
                part<NumericUpDown>("nudRows").Value = rows;
                part<NumericUpDown>("nudColumns").Value = columns;
            });
            CameraFixture.WaitFor(() => cells.Length == rows * columns && ui.Run(() => layer.GridObjects.Count()) == rows * columns, 5000, rows + "x" + columns + " cells");
        }

        /// <summary> A press on the first tile, a drag to the point of the last and a release, as a rubber band. </summary>
        private void drag(GridObject from, GridObject to)
        {
            ui.Run(() =>
            {
                System.Drawing.Point end = from.PointToClient(to.PointToScreen(new System.Drawing.Point(to.Width / 2, to.Height / 2)));
                TileUi.Mouse(from, "OnMouseDown", 5, 5);
                TileUi.Mouse(from, "OnMouseMove", end.X, end.Y);
                TileUi.Mouse(from, "OnMouseUp", end.X, end.Y);
            });
        }

        [Fact]
        public void RowsAndColumnsJoinAndSplit()
        {
            size(2, 3);
            Assert.Equal(new float[] { 0, 100f / 3, 200f / 3 }, cells.Take(3).Select(c => c.X));
            size(2, 2);

            ui.Run(() => part<Button>("bNext").PerformClick());
            GridObject[] tiles = ui.Run(() => layer.GridObjects.ToArray());
            // The top row, pulled over both its tiles, joins into one cell as wide as both.
            drag(tiles[0], tiles[1]);
            Assert.True(ui.Run(() => part<Button>("bJoin").Enabled));
            Assert.False(ui.Run(() => part<Button>("bSplit").Enabled));
            ui.Run(() => part<Button>("bJoin").PerformClick());
            Assert.Equal(3, cells.Length);
            GridElement joined = cells.Last();
            Assert.Equal(new float[] { 0, 0, 100, 50 }, new[] { joined.X, joined.Y, joined.Width, joined.Height });

            // The joined cell alone can be split back into the cells it covers.
            GridObject joinedTile = ui.Run(() => layer.GridObjects.Last());
            drag(joinedTile, joinedTile);
            Assert.True(ui.Run(() => part<Button>("bSplit").Enabled));
            ui.Run(() => part<Button>("bSplit").PerformClick());
            Assert.Equal(4, cells.Length);
            Assert.Equal(new[] { "0,50", "50,50", "0,0", "50,0" }, cells.Select(c => c.X + "," + c.Y));
        }

        [Fact]
        public void MoreThan64CellsAreRefused()
        {
            size(8, 8);
            Assert.False(ui.Run(() => part<Label>("lWarningNumberOfGrids").Visible));
            // A ninth row would make 72 cells: it is taken back and the warning names the limit.
            ui.Run(() => part<NumericUpDown>("nudRows").Value = 9);
            Assert.Equal(8, ui.Run(() => part<NumericUpDown>("nudRows").Value));
            Assert.True(ui.Run(() => part<Label>("lWarningNumberOfGrids").Visible));
            Assert.Contains("64", ui.Run(() => part<Label>("lWarningNumberOfGrids").Text));
            System.Threading.Thread.Sleep(400);
            Assert.Equal(64, cells.Length);
        }
    }
}
