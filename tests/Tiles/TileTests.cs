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
            CameraFixture.WaitFor(() => (first = ui.Run(() => picture.GetImage() as Bitmap)) != null, 10000, "the first frame");
            Assert.Equal("Entrance", ui.Run(() => TileUi.Part<Label>(live, "titlebar").Text));
        }

        [Fact]
        public void ALiveTileWithoutTheLiveRightStaysHiddenAndUnstarted()
        {
            LiveCameraGridObject live = open<LiveCameraGridObject>(full(CameraFixture.NoRights));
            Assert.False(ui.Run(() => live.Visible));
            Assert.False(ui.Run(() => live.Started));
        }
    }
}
