using System;
using System.Reflection;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PTZ;
using SolneDor.Tests.Core;
using Xunit;

namespace SolneDor.Tests.SDK
{
    /// <summary>
    /// The rules Init rests on: the log-on packed to bytes and back, the streaming protocol and
    /// port it chooses, and the feature set it checks; and how the PTZ control's hidden form ends.
    /// </summary>
    [Collection("CoreServer")]
    public class SdkRulesTests
    {
        private readonly LoggedOnClient client;

        public SdkRulesTests(LoggedOnClient client)
        {
            this.client = client;
        }

        private static void expect(StreamingProtocolType protocol, int port)
        {
            Assert.Equal(protocol, Configuration.Conf.StreamingProtocol);
            Assert.Equal(port, Configuration.Conf.StreamingPort);
        }

        [Fact]
        public void TheLogOnPackedToBytesLogsOnAgainWithItsStreamingChoice()
        {
            using (SdkSession s = new SdkSession(client))
            {
                try
                {
                    byte[] data;
                    Assert.Equal(ErrorCode.LicenseInvalid, s.Vm.Init("127.0.0.1", client.Server.Port, "operator", "secret", null, false, "", 0, 4711, true, out data).Code);
                    Configuration.Conf.StreamingPort = 1;
                    Configuration.Conf.StreamingProtocol = StreamingProtocolType.TCP;
                    // The same log-on from the bytes: the licence refuses it, not the password.
                    Assert.Equal(ErrorCode.LicenseInvalid, s.Vm.Init(data).Code);
                    expect(StreamingProtocolType.UDP, 4711);

                    // An older log-on without the streaming fields takes port 60017 and protocol 1.
                    GObject older = new GObject(GObject.TYPE.LIST, "data", false);
                    foreach (object field in new object[] { "127.0.0.1", client.Server.Port, "operator", "wrong", "", "" })
                        older.AddChild(field is int ? new GObject((int)field) : new GObject((string)field));
                    Assert.Equal(ErrorCode.AutWrongPassword, s.Vm.Init(older.Serialize()).Code);
                    expect(StreamingProtocolType.HTTP, 60017);
                }
                finally
                {
                    s.Relogon();
                }
            }
        }

        [Fact]
        public void InitChoosesTheProtocolAndPortFromItsArgumentsTheConfigFileOrItsDefaults()
        {
            Configuration before = Configuration.Conf;
            using (SdkSession s = new SdkSession(client))
            {
                try
                {
                    s.Init("wrong", 0, 5000);
                    expect(StreamingProtocolType.UDP, 5000);
                    s.Init("wrong", 1, 0);
                    expect(StreamingProtocolType.HTTP, 60017);
                    Configuration.Conf.StreamingProtocol = StreamingProtocolType.TCP;
                    s.Init("wrong", -1, -1);
                    expect(StreamingProtocolType.HTTP, 60017);

                    // Beside a config file, its values stand where no argument is given.
                    System.IO.File.WriteAllText("SolneDor.Embedded.conf.xml",
                        "<Configuration><StreamingProtocol>TCP</StreamingProtocol><UdpStreamingPort>6001</UdpStreamingPort></Configuration>");
                    s.Init("wrong", -1, 0);
                    expect(StreamingProtocolType.TCP, 6001);
                    s.Init("wrong", 0, 7001);
                    expect(StreamingProtocolType.UDP, 7001);
                }
                finally
                {
                    System.IO.File.Delete("SolneDor.Embedded.conf.xml");
                    Configuration.Conf = before;
                    s.Relogon();
                }
            }
        }

        [Fact]
        public void CustomResourcesLeaveTheGridLayersTheirOwnStrings()
        {
            using (SdkSession s = new SdkSession(client))
            {
                try
                {
                    s.Vm.UseCustomResources = true;
                    Assert.True(s.Vm.UseCustomResources);
                    Assert.Null(Utilities.CustomSDKResourceFinder("GridLayer.CloseLayer"));
                    Assert.Equal("GridLayer.CloseLayer", SolneDor.IVS.GridLayers.Constants.GetString("GridLayer.CloseLayer"));
                }
                finally
                {
                    s.Vm.UseCustomResources = false;
                }
            }
        }

        [Fact]
        public void ClosingThePTZControlsHiddenFormDisposesTheControlOnce()
        {
            using (SdkSession s = new SdkSession(client))
            {
                IPTZApi api = null;
                Assert.Equal(Error.OK, s.Ui.Run(() => s.Vm.GetPTZApi(out api)));
                Form hidden = (Form)s.Field("_ptzPanelForm");
                Control ptz = (Control)s.Field("_ptz");
                // Counted ahead of the SDK's own handler: a second disposal throws, ending what
                // would go on until the stack overflows.
                EventHandler sdk = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), s.Vm,
                    s.Vm.GetType().GetMethod("onPTZControlDisposed", BindingFlags.NonPublic | BindingFlags.Instance));
                int disposals = 0;
                s.Ui.Run(() =>
                {
                    ptz.Disposed -= sdk;
                    ptz.Disposed += (o, e) => { if (++disposals > 1) throw new InvalidOperationException("the PTZ control is disposed again"); };
                    ptz.Disposed += sdk;
                    hidden.Close();
                });
                Assert.Equal(1, disposals);
                Assert.True(hidden.IsDisposed);
                Assert.Null(s.Field("_ptz"));
                Assert.Null(s.Field("_ptzPanelForm"));
            }
        }

        [Fact]
        public void TheFeatureSetInitChecksIsTheProfilesWithTheFullClientsForNone()
        {
            // Init accepts 3 (the full client's set, which a profile without one gets) and 101
            // (the SDK's); the profile of a standard client gives 2, which it refuses.
            foreach (var profile in new[] { Tuple.Create((string)null, 3), Tuple.Create("101", 101), Tuple.Create("2", 2) })
            {
                Installation inst = Installation.Load(LoggedOnClient.DataFile);
                inst.ID = Guid.NewGuid();
                if (profile.Item1 != null)
                    inst.Entities[1001].Cnf = "<Profile><ClientFeatureSet>" + profile.Item1 + "</ClientFeatureSet></Profile>";
                using (CoreServer server = new CoreServer(inst))
                {
                    server.Start(0);
                    Guid id;
                    Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(server, "operator", "secret"), out id));
                    try
                    {
                        Assert.Equal(profile.Item2, CoreServiceHelper.GetIEventMgrProxy(id).ClientFeatureSet);
                    }
                    finally
                    {
                        CoreServiceHelper.RemoveInstallation(id);
                    }
                }
            }
        }
    }
}
