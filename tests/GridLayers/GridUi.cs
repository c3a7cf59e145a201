using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServiceProxies;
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
    /// A grid layer as 021's GetLiveCamera opens one (Init, ContainerValid, LayerShow) in the test
    /// window of tests/Tiles, on the stand-in of the camera fixture, with the events it raises.
    /// </summary>
    public class GridUi : IDisposable
    {
        public readonly TileUi Ui = new TileUi();
        public readonly CameraFixture F;
        public GridLayer Layer;
        public readonly List<IEntity> Selected = new List<IEntity>();
        public readonly List<IEntity> Deselected = new List<IEntity>();
        public readonly List<FlyoutEventArgs> Flyouts = new List<FlyoutEventArgs>();
        public readonly List<IEntity> Closed = new List<IEntity>();

        public GridUi(CameraFixture fixture)
        {
            F = fixture;
        }

        /// <summary> The entity as the server holds it (a grid layer entity for a grid layer). </summary>
        public IEntity Full(long id)
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(F.InstallationID).GetEntityByID(id, out ent));
            return ent;
        }

        /// <summary> GetLiveCamera's layer: the camera alone, under a new layer ID. </summary>
        public GridLayerEntity OneCamera(long camera)
        {
            GridLayerEntity ent = GridLayerEntity.Create1x1Layer(CoreServiceHelper.GetIEntityMgrProxy(F.InstallationID).GetLocalEntityCopy(TreeType.Admin, camera));
            ent.ID = CoreServiceHelper.GetIEntityMgrProxy(F.InstallationID).NextID;
            return ent;
        }

        /// <summary>
        /// A 2x2 grid layer at the stand-in with the four cameras, row by row, and its first tile
        /// as the focus tile.
        /// </summary>
        public IEntity FourCameras()
        {
            long id = CoreServiceHelper.NextID(F.InstallationID);
            string cnf = "<GridLayerEntity>";
            long[] cameras = { CameraFixture.Entrance, CameraFixture.CarPark, CameraFixture.NoRights, CameraFixture.YardPTZ };
            for (int i = 0; i < 4; i++)
                cnf += "<GridElements><ID>" + cameras[i] + "</ID><X>" + (i % 2) * 50 + "</X><Y>" + (i / 2) * 50 + "</Y><Width>50</Width><Height>50</Height></GridElements>";
            cnf += "<FocusTileGridElements><X>0</X><Y>0</Y><Width>50</Width><Height>50</Height></FocusTileGridElements></GridLayerEntity>";
            // The stand-in announces the layer (EntityChanged), and a layer open by then reloads
            // itself from the server on it: the announcement is awaited first.
            System.Threading.ManualResetEvent announced = new System.Threading.ManualResetEvent(false);
            IVSEventHandler seen = e => { if (e.SourceID == id) announced.Set(); };
            CoreServiceHelper.OnEntityChanged += seen;
            try
            {
                F.Server.SetEntity(id, "Four cameras", 65, -1, true, cnf);
                Assert.True(announced.WaitOne(10000), "the layer's announcement");
            }
            finally
            {
                CoreServiceHelper.OnEntityChanged -= seen;
            }
            return Full(id);
        }

        /// <summary> The new archive player below an archive layer, as 021's GetArchiveCamera joins them. </summary>
        public ArchivePanelEx Player;

        /// <summary> The player set to the time, then GetArchiveCamera's layer of the camera, its tile registered with the player. </summary>
        public GridLayer OpenArchive(long camera, long time)
        {
            Player = Ui.Run(() => new ArchivePanelEx { Dock = DockStyle.Bottom, Height = 200 });
            Ui.Run(() => Player.SetTimeFromExternal(time));
            // The camera's recording is known to the player first, as after a tile's first look-up
            // (while it is fetched, the player keeps a tile where it is when the ranges arrive).
            Assert.Equal(Error.OK, ((MediaSourceProxy)Ui.Run(() => Player.GetIArchiveControllerEx()).GetIArchiveMediaInfoEx(F.InstallationID, camera)).UpdateRanges());
            return Open(OneCamera(camera), Ui.Run(() => new GridLayer { PreserveAspectRatio = true, ArchivePanelEx = Player.GetIArchivePanelEx() }));
        }

        public GridLayer Open(IEntity ent, GridLayer layer = null)
        {
            Layer = layer ?? Ui.Run(() => new GridLayer());
            Ui.Run(() =>
            {
                Layer.OnGridObjectSelect = (s, e) => Selected.Add(e.Entity);
                Layer.OnGridObjectDeselect = (s, e) => Deselected.Add(e.Entity);
                Layer.OnFlyOutReq = (s, e) => Flyouts.Add(e);
                Layer.CloseLayer = e => Closed.Add(e);
            });
            Ui.Show(Layer);
            if (Player != null)
                Ui.Run(() => Ui.Form.Controls.Add(Player));
            Assert.Equal(Error.OK, Ui.Run(() => Layer.Init(ent)));
            Ui.Run(() =>
            {
                Layer.ContainerValid = true;
                Layer.LayerShow();
            });
            return Layer;
        }

        /// <summary>
        /// Starts what opens a modal dialog on the window's thread, acts on the dialog once it is
        /// shown and waits until what was started has returned.
        /// </summary>
        public void WithDialogs(System.Action open, params Tuple<System.Func<Form, bool>, System.Action<Form>>[] dialogs)
        {
            IAsyncResult started = Ui.Form.BeginInvoke(open);
            foreach (var step in dialogs)
            {
                Form dialog = null;
                CameraFixture.WaitFor(() => started.IsCompleted || (dialog = Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.Visible && step.Item1(d)))) != null, 10000, "the dialog");
                Assert.NotNull(dialog);
                Ui.Run(() => step.Item2(dialog));
            }
            Ui.Form.EndInvoke(started);
        }

        public static Tuple<System.Func<Form, bool>, System.Action<Form>> Dialog(System.Func<Form, bool> which, System.Action<Form> act)
        {
            return Tuple.Create(which, act);
        }

        /// <summary> Mono's file and print dialogs. </summary>
        public static bool Common(Form dialog)
        {
            return dialog.GetType().Name == "DialogForm";
        }

        /// <summary> The frame size the stand-in's cameras draw, once the tile shows a frame. </summary>
        public void WaitForFrame(GridObject tile)
        {
            CyreRix picture = TileUi.Part<CyreRix>(tile, "cyreRix");
            CameraFixture.WaitFor(() => Ui.Run(() => picture.GetImage() != null && picture.GetImage().Width == 320), 10000, "the first frame");
        }

        /// <summary> The layer's menu for the tile under the pointer (the only one of a 1x1 layer). </summary>
        public List<ILayerContextMenuItem> Menu()
        {
            return Ui.Run(() => Layer.GetContextMenuEntries().ToList());
        }

        /// <summary> The entry with the ID, in the menu or one of its submenus. </summary>
        public static ILayerContextMenuItem Entry(IEnumerable<ILayerContextMenuItem> menu, ILayerContextMenuItemID id)
        {
            foreach (ILayerContextMenuItem item in menu)
            {
                if (item.ID == id)
                    return item;
                ILayerContextMenuItem sub = Entry(item.Entries, id);
                if (sub != null)
                    return sub;
            }
            return null;
        }

        /// <summary> Picks the entry as the host does: the menu is built, then its action performed. </summary>
        public void Perform(ILayerContextMenuItemID id)
        {
            Ui.Run(() =>
            {
                Layer.GetContextMenuEntries();
                Layer.PerformContextMenuAction(id);
            });
        }

        public List<GridObject> Tiles
        {
            get { return Ui.Run(() => Layer.GridObjects.ToList()); }
        }

        public void Dispose()
        {
            if (Layer != null)
                Ui.Run(() => Layer.Dispose());
            if (Player != null)
                Ui.Run(() => Player.Dispose());
            Ui.Dispose();
        }
    }
}
