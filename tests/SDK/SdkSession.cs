using System;
using System.Collections.Generic;
using System.Reflection;
using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.SDK;
using SolneDor.Tests.Core;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.SDK
{
    /// <summary>
    /// The SDK's VideoManagement from the factory, its main form the window of tests/Tiles, on the
    /// log-on of the core collection (CoreServiceHelper.InitClient, as Init logs on). The stand-in
    /// grants no licence, so Init stops at its licence check: LeaveAsInit sets what Init sets once
    /// its checks have passed, in the test only.
    /// </summary>
    public sealed class SdkSession : IDisposable
    {
        public readonly LoggedOnClient Client;
        public readonly TileUi Ui = new TileUi();
        public readonly IVideoManagement Vm;
        public readonly List<IVSEventArgs> Events = new List<IVSEventArgs>();
        private readonly bool _embedded = Configuration.Conf.IsEmbedded;
        private readonly StreamingProtocolType _protocol = Configuration.Conf.StreamingProtocol;
        private readonly int _port = Configuration.Conf.StreamingPort;

        public SdkSession(LoggedOnClient client)
        {
            Client = client;
            Vm = Factory.GetIVideoManagement();
            Vm.SetMainForm(Ui.Form);
            Vm.IVSEvent += e => { lock (Events) Events.Add(e); };
        }

        public Guid Installation
        {
            get { return Client.InstallationID; }
        }

        /// <summary> The example's Init against the stand-in of the core collection. </summary>
        public Error Init(string pass, int protocol = SolneDor.SDK.Constants.DEFAULT_STREAMING_PROTOCOL, int port = SolneDor.SDK.Constants.DEFAULT_STREAMING_PORT)
        {
            return Vm.Init("127.0.0.1", Client.Server.Port, "operator", pass, null, false, "", protocol, port, true);
        }

        public object Field(string name)
        {
            return Vm.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Vm);
        }

        private void set(string name, object value)
        {
            Vm.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Vm, value);
        }

        /// <summary> What Init does after its licence and feature-set checks, for an installation. </summary>
        public void LeaveAsInit(Guid installationID)
        {
            CoreServiceHelper.GetIEventMgrProxy(installationID).OnIVSEvent += (IVSEventHandler)Field("_ivsEvent");
            CoreServiceHelper.GetIAuthMgrProxy(installationID).OnAuthDataChanged += (AuthDataChangedHandler)Field("_authorization");
            set("_useArchiveEx", true);
            CoreServiceHelper.FireInstallationAdded(installationID);
            set("_initialized", true);
        }

        public void LeaveAsInit()
        {
            LeaveAsInit(Installation);
        }

        public bool Seen(System.Func<IVSEventArgs, bool> match)
        {
            return LoggedOnClient.WaitFor(() => { lock (Events) return Events.Exists(e => match(e)); });
        }

        /// <summary> Logs the core collection on again after an Init or Dispose logged it off. </summary>
        public void Relogon()
        {
            foreach (Guid id in CoreServiceHelper.GetInstallationIDs().ToArray())
                CoreServiceHelper.RemoveInstallation(id);
            CoreServiceHelper.DisposeProxies();
            Assert.Equal(Error.OK, CoreServiceHelper.InitClient(LoggedOnClient.Login(Client.Server, "operator", "secret")));
        }

        public void Dispose()
        {
            foreach (Guid id in CoreServiceHelper.GetInstallationIDs())
            {
                CoreServiceHelper.GetIEventMgrProxy(id).OnIVSEvent -= (IVSEventHandler)Field("_ivsEvent");
                CoreServiceHelper.GetIAuthMgrProxy(id).OnAuthDataChanged -= (AuthDataChangedHandler)Field("_authorization");
            }
            set("_initialized", false);
            // Dispose leaves the controls it made and their hidden forms (the PTZ control takes its
            // hidden form along).
            foreach (string name in new[] { "_ptz", "_ptzPanelForm", "_btn" })
            {
                System.Windows.Forms.Control c = (System.Windows.Forms.Control)Field(name);
                if (c != null)
                    Ui.Run(() => c.Dispose());
            }
            Factory.DisposeIVideoManagement();
            // The constructor's hooks on the installations stay; a later test's disconnect must not
            // reach this instance.
            foreach (string name in new[] { "OnInstallationAdded", "OnInstallationDisconnected", "OnInstallationRemoved" })
            {
                FieldInfo f = typeof(CoreServiceHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
                Delegate all = (Delegate)f.GetValue(null);
                foreach (Delegate d in all == null ? new Delegate[0] : all.GetInvocationList())
                {
                    if (d.Target == Vm || d.Method.DeclaringType.DeclaringType == Vm.GetType())
                        all = Delegate.Remove(all, d);
                }
                f.SetValue(null, all);
            }
            Configuration.Conf.IsEmbedded = _embedded;
            Configuration.Conf.StreamingProtocol = _protocol;
            Configuration.Conf.StreamingPort = _port;
            Ui.Dispose();
        }
    }
}
