using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BarcoCMS;
using EyevisSupervisor;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.DisplayAgent;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.Tests.Core;
using SolneDor.Tests.Tiles;
using Xunit;
using Wall = SolneDor.IVS.VideoWallInterface.VideoWallInterface;

namespace SolneDor.Tests.VideoWall
{
    /// <summary>
    /// The three controller stand-ins on loopback ports and one screen module entity for each in
    /// the installation the client logged on to first (the controllers' wall-side reports name
    /// that installation), as a dispatcher client sees them, and a video-wall layer to put on them.
    /// </summary>
    public class WallFixture : IDisposable
    {
        public const string BarcoHost = "wall-a", EyevisHost = "wall-b";
        /// <summary> The installation's video-wall layer of the four cameras, tiled as Layer2x2. </summary>
        public const long WallLayerID = 9002;

        public readonly CmsServer Barco = new CmsServer();
        public readonly Supervisor Eyevis = new Supervisor(140);
        public readonly DisplayAgent Agent = new DisplayAgent();
        public readonly Dictionary<VideowallType, VideowallScreenModuleEntity> Modules = new Dictionary<VideowallType, VideowallScreenModuleEntity>();
        public Guid InstallationID;
        private LoggedOnClient _client;
        private readonly int _eventPort = Wall.eyevisSupervisorPortLocal;
        private readonly bool _dispatcher = Configuration.Conf.VideowallDispatcherMode;

        public WallFixture()
        {
            Configuration.Conf.VideowallDispatcherMode = true;
            int barcoPort = Barco.Start(0);
            int eyevisPort = Eyevis.Start(0, 0);
            Wall.eyevisSupervisorPortLocal = Eyevis.EventPort;
            int agentPort = Agent.Start(0);
            Modules[VideowallType.Barco] = Module(8711, VideowallType.Barco, "127.0.0.1:" + barcoPort, 0, BarcoHost);
            Modules[VideowallType.Eyevis] = Module(8721, VideowallType.Eyevis, "127.0.0.1", eyevisPort, EyevisHost);
            Modules[VideowallType.SolneDorDisplayAgent] = Module(8731, VideowallType.SolneDorDisplayAgent, "127.0.0.1", agentPort, "wall-c");
        }

        /// <summary>
        /// Puts the modules and the video-wall layer into the first installation's stand-in (once).
        /// </summary>
        public void Init(LoggedOnClient client)
        {
            if (InstallationID != Guid.Empty)
                return;
            _client = client;
            InstallationID = client.InstallationID;
            foreach (VideowallScreenModuleEntity module in Modules.Values)
            {
                module.InstallationID = InstallationID;
                client.Server.Installation.Entities[module.ID] = new InstEntity
                {
                    ID = module.ID, Name = module.Name, Type = (long)EntityType.VideowallScreenModule, Cnf = Encoding.UTF8.GetString(module.Cnf)
                };
                // Among the devices, where a layer on the module finds its name.
                client.Server.SetTreeLocation(module.ID, 101, (int)TreeType.Admin, -1);
            }
            WaitUntil(() => Modules.Values.All(m => CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetLocalEntity(m.ID) != null), "the modules in the client's tree");
            client.Server.Installation.Entities[WallLayerID] = new InstEntity
            {
                ID = WallLayerID, Name = "Yard wall", Type = (long)EntityType.VideowallLayer,
                Cnf = "<VideowallLayerEntity>" + string.Concat(Layer2x2().GridElements.Select(g => "<GridElements><ID>" + g.ID + "</ID><X>" + g.X
                    + "</X><Y>" + g.Y + "</Y><Width>" + g.Width + "</Width><Height>" + g.Height + "</Height></GridElements>")) + "</VideowallLayerEntity>"
            };
        }

        /// <summary> A module of a two-module wall; it is the right one (index 1). </summary>
        public static VideowallScreenModuleEntity Module(long id, VideowallType type, string host, int port, string displayHost)
        {
            VideowallScreenModuleEntity module = new VideowallScreenModuleEntity("Module " + id, id, host, false, displayHost, 2, 1, 1, 0, 1920, 1080, 8700);
            module.MyVideowallType = type;
            module.Port = port;
            return module;
        }

        /// <summary> A port nothing listens on. </summary>
        public static int ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary> A 2x2 layer of the four cameras (501-504), left to right, top to bottom. </summary>
        public GridLayerEntity Layer2x2()
        {
            GridLayerEntity layer = new GridLayerEntity();
            layer.ID = 9001;
            layer.Name = "Yard 2x2";
            layer.InstallationID = InstallationID;
            for (int i = 0; i < 4; i++)
                layer.GridElements.Add(new GridElement(InstallationID, 501 + i, i % 2 * 50, i / 2 * 50, 50, 50));
            return layer;
        }

        /// <summary> Loads the layer as 010 does and waits until the controller shows it. </summary>
        public Wall Load(VideowallType type, GridLayerEntity layer)
        {
            Wall wall = Wall.GetInstance(Modules[type]);
            int objectID;
            Assert.Equal(ErrorCode.OK, wall.loadPerspective(layer, Modules[type], out objectID));
            layer.VideowallObjectID = objectID;
            WaitUntil(() => Shown(type).Count == layer.GridElements.Count, "the layer on the wall");
            return wall;
        }

        /// <summary> The entity as the stand-in holds it. </summary>
        public IEntity Stored(long id)
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetEntityByID(id, out ent));
            return ent;
        }

        /// <summary>
        /// The installation's video-wall layer, as the entity manager gives it, loaded onto the
        /// module (which keeps its configuration at the server), in a grid layer shown in the
        /// window as a host opens one.
        /// </summary>
        public GridLayer ShowLoaded(TileUi ui, VideowallType type)
        {
            VideowallLayerEntity ent = (VideowallLayerEntity)Stored(WallLayerID);
            Load(type, ent);
            InstEntity stored = _client.Server.Installation.Entities[Modules[type].ID];
            VideowallScreenModuleEntity module = (VideowallScreenModuleEntity)Entity.Deserialize(stored.ID, stored.Name,
                EntityType.VideowallScreenModule, -1, true, 0, stored.Cnf == null ? null : Encoding.UTF8.GetBytes(stored.Cnf), true);
            Assert.Equal(new object[] { type, Modules[type].HostIP, Modules[type].Port }, new object[] { module.MyVideowallType, module.HostIP, module.Port });
            GridLayer layer = ui.Run(() => new GridLayer());
            ui.Show(layer);
            Assert.Equal(Error.OK, ui.Run(() => layer.Init(ent)));
            ui.Run(() =>
            {
                layer.ContainerValid = true;
                layer.LayerShow();
            });
            return layer;
        }

        /// <summary> Takes the layer off its module and closes it. </summary>
        public void Close(TileUi ui, GridLayer layer)
        {
            ui.Run(() =>
            {
                layer.SetVideowallScreenModuleID(-1, InstallationID);
                layer.Dispose();
            });
        }

        /// <summary> The operator at the wall puts the camera into the module's tile at x, y (percent). </summary>
        public void TypeAtTheWall(VideowallType type, int x, int y, long camera)
        {
            string[] at = { x.ToString(), y.ToString() };
            if (type == VideowallType.Barco)
            {
                // The client fetches and handles the events before the change first (two fetches
                // later they are handled), so only the change can report the new camera.
                int fetches = Barco.Model.EventFetches;
                WaitUntil(() => Barco.Model.EventFetches >= fetches + 2, "the earlier events to be handled");
                CmsObject source = Barco.Model.Objects("source").First(s => s["tags"] == camera.ToString());
                CmsObject displet = ShownDisplets().First(d => new[] { percent(d["x"]), percent(d["y"]) }.SequenceEqual(at));
                Barco.ExecuteCommand("source " + displet.Id + " " + source.Id);
            }
            else if (type == VideowallType.Eyevis)
            {
                // The console counts every window of the display host, those of earlier loads too.
                int n = Eyevis.WindowsOf(EyevisHost).Select(w => w.Alias.Split('-')).ToList()
                    .FindIndex(a => a.Length == 9 && a[0] == "$" + Modules[type].ID && a.Skip(3).Take(2).SequenceEqual(at)) + 1;
                Eyevis.ExecuteCommand("tile " + EyevisHost + " " + n + " " + camera);
            }
            else
            {
                int n = Agent.Tiles(Modules[type].ID).ToList().FindIndex(t => t.Split(',').Skip(2).Take(2).SequenceEqual(at)) + 1;
                Agent.ExecuteCommand("tile " + Modules[type].ID + " " + n + " " + camera);
            }
        }

        /// <summary>
        /// What the controller shows on the module, one "entity x y width height" per tile, in
        /// percent of the module.
        /// </summary>
        public List<string> Shown(VideowallType type)
        {
            if (type == VideowallType.Barco)
            {
                return ShownDisplets().Select(d => Barco.Model.Find(int.Parse(d["sourceId"]))["tags"] + " " + percent(d["x"])
                    + " " + percent(d["y"]) + " " + percent(d["width"]) + " " + percent(d["height"])).ToList();
            }
            if (type == VideowallType.Eyevis)
            {
                // The alias holds the tile ($module-layer-entity-x-y-w-h-object-original); a
                // window counts once its on-screen text is set.
                return Eyevis.WindowsOf(EyevisHost).Where(w => w.Osd != null).Select(w => w.Alias.Split('-'))
                    .Where(a => a.Length == 9 && a[0] == "$" + Modules[type].ID).Select(a => string.Join(" ", a.Skip(2).Take(5))).ToList();
            }
            return Agent.Tiles(Modules[type].ID).Select(t => string.Join(" ", t.Split(',').Where((f, i) => i != 1).Take(5))).ToList();
        }

        /// <summary> Controller A: the displets of the perspective in the module's window. </summary>
        public List<CmsObject> ShownDisplets()
        {
            CmsObject window = Barco.Model.Objects("window").FirstOrDefault(w => w["x"] == "1920");
            if (window == null)
                return new List<CmsObject>();
            return Barco.Model.Find(int.Parse(window.Detail["perspective"])).Children.Select(d => Barco.Model.Find(d)).ToList();
        }

        private static string percent(string perMille)
        {
            return (int.Parse(perMille) / 10).ToString();
        }

        public static void WaitUntil(System.Func<bool> condition, string what, int seconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            Wall.MyDispose();
            Wall.eyevisSupervisorPortLocal = _eventPort;
            Configuration.Conf.VideowallDispatcherMode = _dispatcher;
            Barco.Dispose();
            Eyevis.Dispose();
            Agent.Dispose();
            if (_client != null)
            {
                // The layers' tiles streamed from the core stand-in. Logging off closes their
                // content stream (left open, it was still reconnecting when the test host unloaded
                // and crashed it now and then); the collection is logged on again.
                foreach (Guid id in CoreServiceHelper.GetInstallationIDs().ToArray())
                    CoreServiceHelper.RemoveInstallation(id);
                CoreServiceHelper.DisposeProxies();
                Assert.Equal(Error.OK, CoreServiceHelper.InitClient(LoggedOnClient.Login(_client.Server, "operator", "secret")));
            }
        }
    }
}
