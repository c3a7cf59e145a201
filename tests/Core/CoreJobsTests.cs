using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Core
{
    /// <summary>
    /// Starts the core-server stand-in on a free loopback port and logs on through
    /// CoreServiceHelper.InitClient, the way 021's VideoManagement does.
    /// </summary>
    public class LoggedOnClient : IDisposable
    {
        public readonly CoreServer Server;
        public readonly Error LoginResult;
        public readonly Guid InstallationID;

        public static string DataFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "installation.xml"); }
        }

        public static LoginInfo Login(CoreServer server, string user, string pass)
        {
            LoginInfo info = new LoginInfo();
            info.Host = "127.0.0.1";
            info.Port = server.Port;
            info.User = user;
            info.Pass = pass;
            return info;
        }

        public LoggedOnClient()
        {
            Server = new CoreServer(Installation.Load(DataFile));
            Server.Start(0);
            LoginResult = CoreServiceHelper.InitClient(Login(Server, "operator", "secret"));
            InstallationID = Server.Installation.ID;
        }

        public void Dispose()
        {
            CoreServiceHelper.DisposeProxies();
            IAlarmMgrProxy.DisposeInstance();
            Server.Dispose();
        }

        /// <summary> Waits until the condition holds, at most the given seconds. </summary>
        public static bool WaitFor(System.Func<bool> condition, int seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }

    [CollectionDefinition("CoreServer")]
    public class CoreServerCollection : ICollectionFixture<LoggedOnClient>
    {
    }

    [Collection("CoreServer")]
    public class CoreJobsTests
    {
        private readonly LoggedOnClient _client;

        public CoreJobsTests(LoggedOnClient client)
        {
            _client = client;
        }

        [Fact]
        public void LogOnGetsUserProfileAndRefusesWrongPasswordAndAddsASecondInstallation()
        {
            Assert.Equal(Error.OK, _client.LoginResult);
            Assert.Equal(11L, CoreServiceHelper.GetIAuthMgrProxy(_client.InstallationID).UserEntity.UserID);
            Assert.Equal(1001L, CoreServiceHelper.GetProfile(_client.InstallationID).ID);

            Installation second = Installation.Load(LoggedOnClient.DataFile);
            second.ID = Guid.NewGuid();
            using (CoreServer other = new CoreServer(second))
            {
                other.Start(0);
                Guid id;
                Error wrong = CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "wrong"), out id);
                Assert.Equal((int)ErrorCode.AutWrongPassword, wrong.Number);
                CoreServiceHelper.RemoveInstallation(id);

                Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "secret"), out id));
                Assert.Equal(second.ID, id);
                Assert.Contains(second.ID, CoreServiceHelper.GetInstallationIDs());
                CoreServiceHelper.RemoveInstallation(id);
                Assert.DoesNotContain(second.ID, CoreServiceHelper.GetInstallationIDs());
                Assert.Contains(_client.InstallationID, CoreServiceHelper.GetInstallationIDs());
            }
        }

        [Fact]
        public void EntityLookUpsAnswerFromTheServersTreesAndRights()
        {
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(_client.InstallationID);
            IEntity ptz;
            Assert.Equal(Error.OK, proxy.GetEntityByID(504L, out ptz));
            Assert.Equal("Yard PTZ", ptz.Name);
            List<IEntity> list;
            Assert.Equal(Error.OK, proxy.GetEntitiesByIDs(new long[] { 501L, 502L }, 5000, out list));
            Assert.Equal(new long[] { 501L, 502L }, list.Select(e => e.ID).OrderBy(i => i).ToArray());
            Assert.True(proxy.IsSubType((EntityType)210L, (EntityType)210018L));
            Assert.False(proxy.IsSubType((EntityType)210L, (EntityType)9911L));
            // The operators' group has rights on the cameras, none on the gate relay.
            Assert.True(CoreServiceHelper.HasRight(proxy.GetLocalEntity(TreeType.Admin, 501L), RightType.CameraLive));
            Assert.False(CoreServiceHelper.HasRight(proxy.GetLocalEntity(TreeType.Admin, 510L), RightType.CameraLive));
        }

        [Fact]
        public void PushedEventReachesSubscribersAndQueriesReturnTheServersEvents()
        {
            List<IVSEventArgs> received = new List<IVSEventArgs>();
            Action<IVSEventArgs> handler = e => { lock (received) received.Add(e); };
            CoreServiceHelper.OnIVSEvent += handler;
            try
            {
                StoredEvent pushed = _client.Server.PushEvent((long)EventType.RecordingStart, 503L, -1L, null);
                Assert.True(LoggedOnClient.WaitFor(() => { lock (received) return received.Any(e => e.ID == pushed.ID); }));
                IVSEventArgs got;
                lock (received)
                    got = received.First(e => e.ID == pushed.ID);
                Assert.Equal(EventType.RecordingStart, got.Type);
                Assert.Equal(503L, got.SourceID);
            }
            finally
            {
                CoreServiceHelper.OnIVSEvent -= handler;
            }

            List<IVSEventArgs> events;
            Error err = CoreServiceHelper.GetIEventMgrProxy(_client.InstallationID).GetEvents(null, new EventType[] { EventType.RecordingStart },
                new long[] { 501L, 502L }, null, null, -1, -1, 10, 5000, out events);
            Assert.Equal(Error.OK, err);
            Assert.Equal(new long[] { 501L, 502L }, events.Select(e => e.SourceID).OrderBy(i => i).ToArray());
        }

        [Fact]
        public void AlarmProxyListsScenariosHandlesATriggeredAlarmAndTriggerActionReachesTheServer()
        {
            IAlarmMgrProxy alarms = IAlarmMgrProxy.GetInstance();
            Assert.NotNull(alarms.GetAlarm(_client.InstallationID, 701L));

            List<IVSEventArgs> received = new List<IVSEventArgs>();
            IVSEventHandler handler = e => { lock (received) received.Add(e); };
            alarms.OnAlarmEvent += handler;
            alarms.StartAlarmHandling();
            try
            {
                // The stand-in grants no licence, so the client leaves a triggered alarm alone.
                StoredEvent unlicensed = _client.Server.PushEvent((long)EventType.AlarmTriggered, 701L, 501L, null);
                Assert.False(LoggedOnClient.WaitFor(() => { lock (received) return received.Any(e => e.ID == unlicensed.ID); }, 1));

                // Behind the licence check: the proxy as a service runs it handles the alarm.
                Assert.Equal(Error.OK, alarms.InitService(5000));
                StoredEvent alarm = _client.Server.PushEvent((long)EventType.AlarmTriggered, 701L, 501L, null);
                Assert.True(LoggedOnClient.WaitFor(() => { lock (received) return received.Any(e => e.ID == alarm.ID && e.Type == EventType.AlarmTriggered); }));
            }
            finally
            {
                alarms.StopAlarmHandling();
                alarms.OnAlarmEvent -= handler;
                IAlarmMgrProxy.DisposeInstance();
                IAlarmMgrProxy.GetInstance().InitClient(5000);
            }

            List<IVSEventArgs> found;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEventMgrProxy(_client.InstallationID).GetAlarms(-1, -1, new List<long> { 701L }, null, 10, out found));
            Assert.Contains(found, e => e.Type == EventType.AlarmTriggered && e.SourceID == 701L);

            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(_client.InstallationID).TriggerAction(510L, -1L, -1L, 0, null));
            Assert.True(LoggedOnClient.WaitFor(() => _client.Server.TriggeredActions.Any(a => a.ActionID == 510L && a.ServiceID == 500L)));
        }

        [Fact]
        public void EntityProxyReconnectsAfterTheServerDropsItsSocket()
        {
            Installation second = Installation.Load(LoggedOnClient.DataFile);
            second.ID = Guid.NewGuid();
            using (CoreServer other = new CoreServer(second))
            {
                other.Start(0);
                Guid id;
                Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "secret"), out id));
                try
                {
                    IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(id);
                    other.DropConnections();
                    Assert.True(LoggedOnClient.WaitFor(() => proxy.State != ProxyState.Ready, 5));
                    Assert.True(LoggedOnClient.WaitFor(() => proxy.State == ProxyState.Ready && other.Sessions.Any(s => s.ServiceID == 2L), 15));
                    long delta;
                    Assert.Equal(Error.OK, proxy.Ping(5000, out delta));
                }
                finally
                {
                    CoreServiceHelper.RemoveInstallation(id);
                }
            }
        }

        [Fact]
        public void WithoutLicenceNothingIsLicensedAndTheClientSaysSo()
        {
            // The server has no licence: the client runs on the null licence, which licenses no
            // feature, no module and no SDK access.
            ILicenseManager lic = CoreServiceHelper.GetILicenseManager(_client.InstallationID);
            Assert.True(lic.License.IsNullLicense);
            Assert.False(lic.EnableSDK);
            Assert.False(lic.EnableMultiInstallationLogin);
            Assert.False(lic.EnableAccessControl);
            Assert.False(lic.EnablePTZ);
            Assert.False(lic.EnableAlarms);
            Assert.Equal(0, lic.NumberOfCameras);
            Assert.Equal(0, lic.NumberOfIOs);
            IEntity camera = CoreServiceHelper.GetIEntityMgrProxy(_client.InstallationID).GetLocalEntity(TreeType.Admin, 501L);
            Assert.False(CoreServiceHelper.IsLicensed(camera));
            Assert.Contains(CoreServiceHelper.LogInstallationInformation(), line => line.Contains("Trial period without license"));
        }
    }
}
