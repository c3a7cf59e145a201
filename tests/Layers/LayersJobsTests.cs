using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Core;
using TreeNode = SolneDor.IVS.CoreServer.TreeNode;
using Xunit;

namespace SolneDor.Tests.Layers
{
    /// <summary> A page that writes the name typed into it into the entity. </summary>
    public class NamePage : ConfigPage
    {
        public string TypedName;

        public void Type(string name)
        {
            TypedName = name;
            modified(this, EventArgs.Empty);
        }

        public override void UpdateEntity()
        {
            Entity.Name = TypedName;
        }

        public DataValidResult NotNegativeLong(string input)
        {
            return checkForNotNegativeLong("Field", input);
        }
    }

    [Collection("CoreServer")]
    public class LayersJobsTests
    {
        private const long LayersFolder = 104;
        private readonly LoggedOnClient _client;

        public LayersJobsTests(LoggedOnClient client)
        {
            _client = client;
        }

        private IEntity local(TreeType tree, long id)
        {
            return CoreServiceHelper.GetIEntityMgrProxy(_client.InstallationID).GetLocalEntity(tree, id);
        }

        private IEntity full(long id)
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(_client.InstallationID).GetEntityByID(id, out ent));
            return ent;
        }

        /// <summary> Runs the form's messages until the condition holds, at most 10 seconds. </summary>
        private static void pump(System.Func<bool> condition, string what)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static void click(Control layer, string button)
        {
            ((System.Windows.Forms.Button)layer.Controls.Find(button, true).Single()).PerformClick();
        }

        /// <summary>
        /// Answers the modal dialogs of type T this thread shows next, one action each, as the
        /// user would; the dialog's loop runs the timer.
        /// </summary>
        private static System.Windows.Forms.Timer answer<T>(params System.Action<T>[] answers) where T : Form
        {
            Queue<System.Action<T>> left = new Queue<System.Action<T>>(answers);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(d => d.Visible);
                if (dialog != null && left.Count > 0)
                    left.Dequeue()(dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary> Types the name, picks the layout and confirms, in the new grid layer dialog. </summary>
        private static System.Action<NewGridLayerDialog> newLayer(string name, int layout)
        {
            return d =>
            {
                ((TextBox)d.Controls.Find("tbName", true).Single()).Text = name;
                ((ListBox)d.Controls.Find("lbLayouts", true).Single()).SelectedIndex = layout;
                ((IButtonControl)d.AcceptButton).PerformClick();
            };
        }

        private TreeNode serverNode(long id, bool admin = false)
        {
            TreeNode node;
            lock (_client.Server.Installation)
                return (admin ? _client.Server.Installation.AdminNodes : _client.Server.Installation.UserNodes).TryGetValue(id, out node) ? node : null;
        }

        [Fact]
        public void ListAddsCopiesEditsAndDeletesEntitiesAtTheServer()
        {
            Queue<string> answers = new Queue<string>(new string[] { null });
            List<string> infos = new List<string>();
            List<Error> errors = new List<Error>();
            List<IEntity> opened = new List<IEntity>();
            List<IEntity> closed = new List<IEntity>();
            bool askDelete = Configuration.Conf.AskDelete;
            Configuration.Conf.AskDelete = false;
            Guid config = CoreServiceHelper.ConfigInstallationID;
            CoreServiceHelper.ConfigInstallationID = _client.InstallationID;
            try
            {
                using (Form form = new Form())
                using (GridLayerSummaryConfigLayer layer = new GridLayerSummaryConfigLayer())
                {
                    // The host's input, info, error, open and close delegates.
                    layer.Input = (m1, m2, def) => new InputResult(DialogResult.OK, answers.Dequeue() ?? def);
                    layer.ShowInfo = (msg, desc) => infos.Add(msg);
                    layer.ShowError = (msg, err, desc) => errors.Add(err);
                    layer.OpenConfigLayer = e => opened.Add(e);
                    layer.CloseLayer = e => closed.Add(e);
                    layer.Dock = DockStyle.Fill;
                    form.Controls.Add(layer);
                    form.Show();
                    // The form is the program's main window, through which the layers marshal.
                    Utilities.RegisterInvoker(form);
                    Assert.Equal(Error.OK, layer.Init(local(TreeType.User, LayersFolder)));
                    EntityListBox list = (EntityListBox)layer.Controls.Find("lbEntities", true).Single();

                    // Add: a blank name is refused (NameValid), the next one is created as a 2x2
                    // layer (the fifth predefined layout) under the list's entity.
                    using (answer(newLayer(" ", 4), newLayer("Entrance wall", 4)))
                        click(layer, "bAdd");
                    Assert.Equal(new[] { "ConfigLayer.DataInvalidMsg" }, infos);
                    pump(() => list.Entities.Any(e => e.Name == "Entrance wall"), "the added layer in the list");
                    IEntity added = list.Entities.Single(e => e.Name == "Entrance wall");
                    // It goes under the layers folder of the admin tree and at the top of the user tree.
                    pump(() => serverNode(added.ID) != null, "the added layer in the user tree");
                    Assert.Equal(LayersFolder, serverNode(added.ID, true).Parent.Entity.ID);
                    Assert.Equal(0, serverNode(added.ID).Parent.Entity.ID);
                    Assert.Equal(4, ((GridLayerEntity)full(added.ID)).GridElements.Count);

                    // Copy: the proposed name is taken; the copy keeps the layout under a new ID.
                    // (Placing it beside the original can fail, see the README on the layers.)
                    // Mono's list box scrolls past its items when a selection is made before the
                    // window has given it room for one row.
                    pump(() => list.ClientSize.Height >= list.ItemHeight, "the list laid out");
                    list.SelectedEntity = added;
                    click(layer, "bCopy");
                    pump(() => list.Entities.Any(e => e.Name == "Entrance wall SummaryConfigLayer.Copy"), "the copy in the list");
                    IEntity copy = list.Entities.Single(e => e.Name == "Entrance wall SummaryConfigLayer.Copy");
                    Assert.NotEqual(added.ID, copy.ID);
                    InstEntity original = _client.Server.Installation.Entities[added.ID];
                    Assert.Equal(original.Cnf, _client.Server.Installation.Entities[copy.ID].Cnf);
                    Assert.Equal(65L, _client.Server.Installation.Entities[copy.ID].Type);

                    // Edit asks the host to open the selected entity's configuration.
                    list.SelectedEntity = copy;
                    click(layer, "bEdit");
                    Assert.Equal(copy.ID, Assert.Single(opened).ID);

                    // Delete removes it at the server and from the list.
                    click(layer, "bDelete");
                    pump(() => !list.Contains(_client.InstallationID, copy.ID), "the copy to leave the list");
                    Assert.False(_client.Server.Installation.Entities.ContainsKey(copy.ID));
                    Assert.Null(serverNode(copy.ID));

                    // A delete the server refuses (gone there already) reaches the host's error delegate.
                    _client.Server.DeleteEntity(added.ID);
                    list.SelectedEntity = list.Entities.Single(e => e.ID == added.ID);
                    click(layer, "bDelete");
                    pump(() => errors.Any(e => e.Code == ErrorCode.EntIDNotFound), "the error");
                    Assert.Empty(infos.Skip(1));

                    layer.LayerClose();
                    Assert.Equal(LayersFolder, Assert.Single(closed).ID);
                }
            }
            finally
            {
                Configuration.Conf.AskDelete = askDelete;
                CoreServiceHelper.ConfigInstallationID = config;
                Utilities.DeregisterDelegates();
            }
        }

        [Fact]
        public void ConfigLayerSavesWhatItsPagesChangedAtTheServer()
        {
            long id = CoreServiceHelper.NextID(_client.InstallationID);
            InstEntity layout = _client.Server.SetEntity(id, "Car park wall", 65, -1, true, null);
            List<IEntity> updated = new List<IEntity>();
            using (Form form = new Form())
            using (ConfigLayer layer = new ConfigLayer())
            using (NamePage page = new NamePage())
            {
                layer.AddConfigPage(page);
                layer.EntityUpdated = e => updated.Add(e);
                form.Controls.Add(layer);
                form.Show();
                // The layer edits a copy of the entity loaded from the server.
                IEntity stale = new Entity(id, "stale", (EntityType)65, -1) { InstallationID = _client.InstallationID };
                Assert.Equal(Error.OK, layer.Init(stale));
                Assert.Equal("Car park wall", layer.Entity.Name);
                Assert.False(layer.bOK.Enabled);

                page.Type("Car park wall, east");
                Assert.True(layer.DataModified);
                layer.bOK.PerformClick();
                pump(() => updated.Count == 1, "the save");
                Assert.Equal("Car park wall, east", layout.Name);
                Assert.False(layer.DataModified);
            }
        }

        [Fact]
        public void NamePortAndNumberChecksFollowTheirRules()
        {
            using (ConfigLayer layer = new ConfigLayer())
            using (NamePage page = new NamePage())
            {
                layer.AddConfigPage(page);
                // Cameras keep unique names: another camera's name is taken, the camera's own is not.
                Assert.Equal(Error.OK, layer.Init(local(TreeType.Admin, 501)));
                Assert.True(page.NameValid("Entrance").IsValid);
                Assert.True(page.NameValid("North gate").IsValid);
                DataValidResult taken = page.NameValid("Car park");
                Assert.False(taken.IsValid);
                Assert.Equal("ConfigLayer.NameNotUnique", taken.Message);
                Assert.Equal("ConfigLayer.NameNotEmpty", page.NameValid("").Message);
                Assert.False(page.NameValid("  ").IsValid);

                foreach (string port in new[] { "1", "60000", "65535" })
                    Assert.True(page.PortValid(port, "Port").IsValid, port);
                foreach (string port in new[] { "", "0", "65536", "-5", "80a" })
                    Assert.False(page.PortValid(port, "Port").IsValid, port);

                Assert.True(page.NotNegativeLong("0").IsValid);
                Assert.False(page.NotNegativeLong("-1").IsValid);
                Assert.False(page.NotNegativeLong("12x").IsValid);
            }
        }

        [Fact]
        public void ConfigRegistryAnswersNotLicensedLayerWhereTheLicenceRefuses()
        {
            // The stand-in grants no licence: a camera is refused. Grid layers need none, and the
            // grid layer part's configuration layers are found, the grid layer's by its type and
            // the layers folder's list by its ID.
            ConfigLayerRegistry.Init();
            IEntity gridLayer = new Entity(CoreServiceHelper.NextID(_client.InstallationID), "Grid", EntityType.GridLayer, -1) { InstallationID = _client.InstallationID };
            using (ConfigLayer layer = ConfigLayerRegistry.GetLayer(local(TreeType.Admin, 501)))
                Assert.IsType<NotLicensedLayer>(layer);
            using (ConfigLayer layer = ConfigLayerRegistry.GetLayer(gridLayer))
                Assert.IsType<GridLayerConfigLayer>(layer);
            using (ConfigLayer layer = ConfigLayerRegistry.GetLayer(local(TreeType.Admin, LayersFolder)))
                Assert.IsType<GridLayerSummaryConfigLayer>(layer);
        }

        [Fact]
        public void LayerHidesAndShowsBeforeInitHasSetItsEntity()
        {
            // A host hides and shows the layer while its asynchronous Init has not set the entity.
            using (Layer layer = new Layer())
            {
                layer.LayerHide();
                Assert.False(layer.Enabled);
                layer.LayerShow();
                Assert.True(layer.Enabled);
            }
        }

        [Fact]
        public void UserRegistryGivesAGridLayerForAGridLayerEntity()
        {
            GridLayerEntity gridLayer = GridLayerEntity.Create1x1Layer(local(TreeType.Admin, 501));
            gridLayer.ID = CoreServiceHelper.NextID(_client.InstallationID);
            using (UserLayer layer = UserLayerRegistry.GetLayer(gridLayer))
            {
                Assert.IsType<GridLayer>(layer);
                Assert.Equal(Error.OK, layer.Init(gridLayer));
            }
            Assert.Null(UserLayerRegistry.GetLayer(local(TreeType.Admin, 501)));
        }
    }
}
