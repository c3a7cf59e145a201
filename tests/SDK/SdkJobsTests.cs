using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.PTZ;
using SolneDor.IVS.Utils;
using SolneDor.SDK;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Core;
using SolneDor.Tests.Search;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.SDK
{
    /// <summary>
    /// The jobs of 021's IVideoManagement against the core-server stand-in, from behind Init's
    /// licence check (SdkSession).
    /// </summary>
    [Collection("CoreServer")]
    public class SdkJobsTests
    {
        private const long Entrance = 501, CarPark = 502, YardPTZ = 504, GateRelay = 510, OpenGate = 601, Intrusion = 701;
        private readonly LoggedOnClient client;

        public SdkJobsTests(LoggedOnClient client)
        {
            this.client = client;
        }

        /// <summary> GetLiveCamera's layer shown in the window, as the example shows it. </summary>
        private static GridLayer live(SdkSession s, long camera)
        {
            return s.Ui.Run(() =>
            {
                ILayer layer;
                Error err = s.Vm.GetLiveCamera(s.Installation, camera, out layer);
                Assert.Equal(Error.OK, err);
                layer.Dock = DockStyle.Fill;
                s.Ui.Form.Controls.Clear();
                s.Ui.Form.Controls.Add(layer);
                layer.ContainerValid = true;
                layer.LayerShow();
                return (GridLayer)layer;
            });
        }

        private static GridObject tile(SdkSession s, GridLayer layer)
        {
            return s.Ui.Run(() => layer.GridObjects.Single());
        }

        [Fact]
        public void InitIsRefusedByTheLicenceOrAWrongPasswordASecondInitIsRefusedAndDisposeLogsOff()
        {
            using (SdkSession s = new SdkSession(client))
            {
                try
                {
                    // The example's run: the stand-in grants no licence.
                    Assert.Equal(ErrorCode.LicenseInvalid, s.Init("secret").Code);
                    Assert.Empty(s.Vm.GetInstallationIDs());
                    Assert.Equal(ErrorCode.AutWrongPassword, s.Init("wrong").Code);
                    Assert.Empty(s.Vm.GetInstallationIDs());
                }
                finally
                {
                    s.Relogon();
                }

                s.LeaveAsInit();
                Assert.Equal(ErrorCode.SdkAlreadyInitialized, s.Init("secret").Code);

                var removed = new List<Guid>();
                int disconnected = 0;
                s.Vm.InstallationRemoved += id => removed.Add(id);
                s.Vm.Disconnected += (o, e) => disconnected++;
                try
                {
                    Factory.DisposeIVideoManagement();
                    Assert.Equal(new[] { s.Installation }, removed);
                    Assert.Equal(1, disconnected);
                    Assert.Empty(CoreServiceHelper.GetInstallationIDs());
                    IEntity root;
                    Assert.Equal(ErrorCode.SdkNotInitialized, s.Vm.GetEntities(TreeType.User, s.Installation, -1, out root).Code);
                }
                finally
                {
                    s.Relogon();
                }
            }
        }

        [Fact]
        public void InstallationsTreesEntitiesAndRightsComeFromTheServer()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                IVideoManagement vm = s.Vm;
                Assert.Equal(new[] { s.Installation }, vm.GetInstallationIDs());
                Assert.Equal("Operator view", vm.GetShortInstallationName(s.Installation));
                Assert.Equal("Operator view (127.0.0.1)", vm.GetLongInstallationName(s.Installation));
                Assert.Equal(0L, vm.GetUserTree().ID);
                IEntity admin = vm.GetAdminTree();
                Assert.Equal(1L, admin.ID);
                Assert.Contains(admin.Children, c => c.Name == "Devices");
                IEntity ptz;
                Assert.Equal(Error.OK, vm.GetEntities(TreeType.Admin, YardPTZ, out ptz));
                Assert.Equal("Yard PTZ", ptz.Name);
                Assert.Equal(new[] { "Entrance", "Yard PTZ" }, vm.GetEntityList(new[] { Entrance, 99999L, YardPTZ }).Select(e => e.Name));
                Assert.True(vm.IsSubType(EntityType.VideoSource, (EntityType)210018L));
                Assert.False(vm.IsSubType(EntityType.VideoSource, EntityType.DigitalOutputHigh));
                Assert.True(vm.HasRight(Entrance, RightType.CameraLive));
                Assert.False(vm.HasRight(GateRelay, RightType.CameraLive));

                bool canPTZ;
                Assert.Equal(Error.OK, vm.CheckPTZ(YardPTZ, out canPTZ));
                Assert.True(canPTZ);
                Assert.Equal(Error.OK, vm.CheckPTZ(Entrance, out canPTZ));
                Assert.False(canPTZ);
                Assert.Equal(ErrorCode.ClientInvalidEntity, vm.CheckPTZ(99999L, out canPTZ).Code);

                // The gate relay's other state, beside it under the video server.
                long low = CoreServiceHelper.NextID(s.Installation), found;
                client.Server.SetEntity(low, "Gate relay off", (long)EntityType.DigitalOutputLow, -1, true, null);
                client.Server.SetTreeLocation(low, 500, (int)TreeType.Admin, -1);
                try
                {
                    Assert.True(LoggedOnClient.WaitFor(() => CoreServiceHelper.GetIEntityMgrProxy(s.Installation).GetLocalEntity(TreeType.Admin, low) != null));
                    Assert.Equal(Error.OK, vm.GetCorrespondingEntity(GateRelay, out found));
                    Assert.Equal(low, found);
                    Assert.Equal(ErrorCode.ClientInvalidEntity, vm.GetCorrespondingEntity(Entrance, out found).Code);
                }
                finally
                {
                    client.Server.DeleteEntity(low);
                }
            }
        }

        [Fact]
        public void ThumbnailsCarryTheirOverlaysAndStatisticsCountTheRecordedFrames()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                long media = s.Vm.GetEntityList(new[] { Entrance })[0].MediaID;
                System.Func<Image, int> centre = img => ((Bitmap)img).GetPixel(img.Width / 2, img.Height / 2).ToArgb();
                Image plain = s.Vm.GetImage(media, 32, ImageOverlay.None);
                Assert.Equal(new Size(32, 32), plain.Size);
                Assert.Equal(Color.FromArgb(0x20, 0x60, 0xA0).ToArgb(), centre(plain));
                int error = centre(s.Vm.GetImage(media, 32, ImageOverlay.Error));
                int disabled = centre(s.Vm.GetImage(s.Installation, media, 32, ImageOverlay.Disabled));
                Assert.Equal(3, new[] { centre(plain), error, disabled }.Distinct().Count());

                long now = TimeUtils.NowAsLong / 200 * 200;
                ContentFrameStatistic stat;
                Assert.Equal(Error.OK, s.Vm.GetContentFrameStatistic(Entrance, TimeUtils.LongToDateTime(now - 20000), TimeUtils.LongToDateTime(now - 15000), out stat));
                // A frame every 200 ms, both ends included.
                Assert.Equal(26, stat.VideoFramesStored);
                Assert.Equal(ErrorCode.SdkNewArchiveInitError, s.Vm.GetContentFrameStatistic(99999L, DateTime.Now.AddMinutes(-1), DateTime.Now, out stat).Code);
            }
        }

        [Fact]
        public void AlarmRecordingsAreStartedMarkedAndFoundAndAlarmsQueried()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                long started = 0, marked = 0;
                Assert.Equal(Error.OK, s.Vm.StartAlarmRecording(s.Installation, CarPark, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(2), ref started));
                DateTime start = DateTime.Now.AddSeconds(-40);
                TimeSpan duration = TimeSpan.FromMilliseconds(10500);
                Assert.Equal(Error.OK, s.Vm.MarkAsAlarm(s.Installation, CarPark, ref start, ref duration, ref marked));
                Assert.Equal(TimeSpan.FromSeconds(10), duration);
                IEnumerable<IRecording> recordings;
                Assert.Equal(Error.OK, s.Vm.GetAlarmRecordings(s.Installation, CarPark, out recordings));
                Assert.Subset(new HashSet<long>(recordings.Select(r => r.RecordingID)), new HashSet<long> { started, marked });
                Assert.Equal(Error.OK, s.Vm.GetAlarmRecordings(s.Installation, CarPark, DateTime.Now.AddSeconds(-45), DateTime.Now.AddSeconds(-20), out recordings));
                Assert.Equal(new[] { marked }, recordings.Select(r => r.RecordingID));

                StoredEvent alarm = client.Server.PushEvent((long)EventType.AlarmTriggered, Intrusion, Entrance, null);
                IEnumerable<AlarmTriggeredArgs> alarms;
                Assert.Equal(Error.OK, s.Vm.QueryAlarms(new[] { Intrusion }, null, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1), 100, out alarms));
                Assert.Contains(alarms, a => a.ID == alarm.ID && a.SourceID == Intrusion);
                Assert.Equal(Error.OK, s.Vm.QueryAlarms(new[] { 99999L }, null, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1), 100, out alarms));
                Assert.Empty(alarms);
            }
        }

        [Fact]
        public void AlarmHandlingMarksTheLiveTileStopAlarmEndsItAndTriggersReachTheServer()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                // A scenario whose client action marks the entrance camera.
                long scenario = CoreServiceHelper.NextID(s.Installation);
                client.Server.SetEntity(scenario, "Entrance marked", (long)EntityType.Alarm, -1, true,
                    "<Alarm><ProfileIDs>1001</ProfileIDs><ClientActions><Cam>501</Cam><Mark>true</Mark></ClientActions></Alarm>");
                client.Server.SetTreeLocation(scenario, 5, (int)TreeType.Admin, -1);
                IAlarmMgrProxy alarms = IAlarmMgrProxy.GetInstance();
                GridLayer layer = null;
                try
                {
                    // Behind the licence check: the alarm proxy as a service runs it handles alarms.
                    Assert.Equal(Error.OK, alarms.InitService(5000));
                    layer = live(s, Entrance);
                    GridObject entrance = tile(s, layer);
                    s.Vm.StartAlarmHandling();
                    StoredEvent alarm = client.Server.PushEvent((long)EventType.AlarmTriggered, scenario, Entrance, null);
                    Assert.True(s.Seen(e => e.ID == alarm.ID && e.Type == EventType.AlarmTriggered), "the triggered alarm");
                    Assert.True(s.Seen(e => e.ID == alarm.ID && e.Type == EventType.AlarmActivated), "the activated alarm");
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() => entrance.AlarmMode)), "the mark");
                    // A live layer opened while the alarm lasts is marked as well.
                    GridLayer second = live(s, Entrance);
                    Assert.True(s.Ui.Run(() => tile(s, second).AlarmMode));

                    Assert.Equal(Error.OK, s.Vm.StopAlarm(alarm.ID, scenario));
                    Assert.False(s.Ui.Run(() => entrance.AlarmMode));
                    Assert.True(LoggedOnClient.WaitFor(() => client.Server.Events.Any(e => e.Type == (long)EventType.AlarmConfirmed && e.ID == alarm.ID)), "the confirmation");
                    lock (s.Events)
                        Assert.Equal(1, s.Events.Count(e => e.ID == alarm.ID && e.Type == EventType.AlarmActivated));
                    s.Ui.Run(() => second.Dispose());
                }
                finally
                {
                    alarms.StopAlarmHandling();
                    IAlarmMgrProxy.DisposeInstance();
                    IAlarmMgrProxy.GetInstance().InitClient(5000);
                    client.Server.DeleteEntity(scenario);
                    if (layer != null)
                        s.Ui.Run(() => layer.Dispose());
                }

                Assert.Equal(Error.OK, s.Vm.TriggerAction(GateRelay));
                Assert.True(LoggedOnClient.WaitFor(() => client.Server.TriggeredActions.Any(a => a.ActionID == GateRelay)), "the action");
                int before = client.Server.Events.Count;
                Assert.Equal(Error.OK, s.Vm.TriggerAlarm(Intrusion));
                Assert.Equal(Error.OK, s.Vm.TriggerEndAlarm(Intrusion));
                // Both are announced without waiting, each in its own time.
                Assert.True(LoggedOnClient.WaitFor(() => client.Server.Events.Skip(before).Count(e => e.Type == (long)EventType.ThirdParty || e.Type == (long)EventType.ThirdPartyStop) == 2), "third-party events");
            }
        }

        [Fact]
        public void LiveCameraShowsFramesAndPTZControlApiAndButtonsActOnTheInstallation()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                GridLayer layer = live(s, YardPTZ);
                try
                {
                    GridObject dome = tile(s, layer);
                    CyreRix picture = TileUi.Part<CyreRix>(dome, "cyreRix");
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() => picture.GetImage() != null && picture.GetImage().Width == 320), 10));

                    // Selected from outside, the dome's tile hands its camera to the PTZ API.
                    s.Vm.SelectedLiveCameraID = YardPTZ;
                    Assert.Equal(YardPTZ, s.Vm.SelectedLiveCameraID);
                    Control panel = null;
                    IPTZApi api;
                    Assert.Equal(Error.OK, s.Ui.Run(() => s.Vm.GetPTZControl(out panel)));
                    Assert.IsType<PTZControl>(s.Field("_ptz"));
                    Assert.Equal(Error.OK, s.Vm.GetPTZApi(out api));
                    Assert.True(LoggedOnClient.WaitFor(() => PTZManagerFactory.GetInstance().ActiveEntity != null && PTZManagerFactory.GetInstance().ActiveEntity.ID == YardPTZ));
                    CameraState server = client.Server.CameraState(YardPTZ);
                    int pan = server.Pan;
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() => api.PanTiltContinuous(20, 0)) == Error.OK));
                    Assert.True(LoggedOnClient.WaitFor(() => server.Pan > pan + 2000));
                    Assert.Equal(Error.OK, s.Ui.Run(() => api.PanTiltContinuous(0, 0)));
                    Assert.True(LoggedOnClient.WaitFor(() => server.PanSpeed == 0));

                    // The stand-in licenses no button: the panel lists none; behind that check it
                    // shows the installation's button.
                    Control buttons = null;
                    Assert.Equal(Error.OK, s.Ui.Run(() => s.Vm.GetButtonControl(out buttons)));
                    ButtonPanel btn = Assert.IsType<ButtonPanel>(s.Field("_btn"));
                    Assert.Equal(0, s.Ui.Run(() => btn.Controls.Count));
                    IEntity open;
                    Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(s.Installation).GetEntityByID(OpenGate, out open));
                    Control shown = s.Ui.Run(() => (Control)typeof(ButtonPanel).GetMethod("addActionButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(btn, new object[] { open }));
                    Assert.Equal("Open gate", s.Ui.Run(() => shown.Text));
                    s.Ui.Run(() => { btn.Dispose(); panel.Dispose(); });
                }
                finally
                {
                    PTZManagerFactory.GetInstance().DeregisterActiveCamera();
                    s.Ui.Run(() => layer.Dispose());
                }
            }
        }

        /// <summary> The archive tile's camera delivered the frame at the time, and the API's time is there. </summary>
        private static bool showsFrame(SdkSession s, IArchiveApi api, ILayer layer, long frame)
        {
            return s.Ui.Run(() => ((CameraGridObject)((GridLayer)layer).GridObjects.Single()).camera.LastImageTimeStamp == frame
                && api.CurrentArchiveTime == TimeUtils.LongToDateTime(frame));
        }

        [Fact]
        public void ArchiveCameraOpensAtTheApisTimeInItsControlAndPlaysPausesStepsAndSeeks()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                // Init streams over HTTP (at a free port here).
                Configuration.Conf.StreamingProtocol = StreamingProtocolType.HTTP;
                SearchSetup.UseStreamingPort();
                ILayer layer = null;
                Control panel = null;
                try
                {
                    // The player and its API first, at a time; the archive camera's layer above
                    // the player in the window then opens at that time.
                    IArchiveApi api = null;
                    long at = SearchSetup.RecordedAt(-60000);
                    s.Ui.Run(() =>
                    {
                        Assert.Equal(Error.OK, s.Vm.GetArchiveControl(out panel));
                        Assert.Equal(Error.OK, s.Vm.GetArchiveApi(out api));
                        api.CurrentArchiveTime = TimeUtils.LongToDateTime(at);
                        // One camera: play goes by its own recording as soon as the player knows it
                        // (the union of the synchronized cameras' recordings follows a second later).
                        api.CamerasSynchronized = false;
                    });
                    ArchiveControllerEx controller = s.Ui.Run(() => (ArchiveControllerEx)((ArchivePanelEx)panel).GetIArchiveControllerEx());
                    // The camera's recording is known to the player first, as after an earlier look-up:
                    // a tile that registers before it is sent to its time (a goto, which pauses)
                    // 150 ms after the recording arrives, and a play started meanwhile stops there.
                    Assert.Equal(Error.OK, ((MediaSourceProxy)controller.GetIArchiveMediaInfoEx(s.Installation, Entrance)).UpdateRanges());
                    s.Ui.Run(() =>
                    {
                        Assert.Equal(Error.OK, s.Vm.GetArchiveCamera(s.Installation, Entrance, out layer));
                        panel.Dock = DockStyle.Bottom;
                        panel.Height = 200;
                        layer.Dock = DockStyle.Fill;
                        s.Ui.Form.Controls.Clear();
                        s.Ui.Form.Controls.Add(layer);
                        s.Ui.Form.Controls.Add(panel);
                        layer.ContainerValid = true;
                        layer.LayerShow();
                    });
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() =>
                    {
                        IArchiveProxyEx tile = controller.GetSyncMaster();
                        return controller.SelectedCamID == Entrance && tile != null && tile.CumulatedRanges != null && tile.CumulatedRanges.Count > 0 && api.CurrentArchiveTime == TimeUtils.LongToDateTime(at);
                    }), 10), "the layer's tile at the time, its recording in the player");
                    s.Ui.Run(() => api.Play());
                    Assert.True(s.Ui.Run(() => api.IsPlaying));
                    // The API's time is the tile's: it runs on while playing and stands still once paused.
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() => api.CurrentArchiveTime) >= TimeUtils.LongToDateTime(at + 1000), 10), "the playback");
                    s.Ui.Run(() => api.Pause());
                    Assert.False(s.Ui.Run(() => api.IsPlaying));
                    long paused = CameraFixture.Standing(() => TimeUtils.DateTimeToLong(s.Ui.Run(() => api.CurrentArchiveTime)), "the time to stand");
                    System.Threading.Thread.Sleep(1000);
                    Assert.Equal(TimeUtils.LongToDateTime(paused), s.Ui.Run(() => api.CurrentArchiveTime));
                    Assert.True(showsFrame(s, api, layer, paused), "the frame paused at");

                    // Paused, a step shows the next recorded frame, a step back the one before.
                    s.Ui.Run(() => api.SingleStep());
                    Assert.True(LoggedOnClient.WaitFor(() => showsFrame(s, api, layer, paused + 200), 10), "the next frame");
                    s.Ui.Run(() => api.SingleStepBackwards());
                    Assert.True(LoggedOnClient.WaitFor(() => showsFrame(s, api, layer, paused), 10), "the frame before");

                    // Played at four times the speed and paused, a seek and a step show their frames.
                    s.Ui.Run(() => api.Play());
                    s.Ui.Run(() => api.CurrentPlaybackSpeed = 4);
                    Assert.True(LoggedOnClient.WaitFor(() => s.Ui.Run(() => api.CurrentArchiveTime) >= TimeUtils.LongToDateTime(paused + 1000), 10), "the faster playback");
                    s.Ui.Run(() => api.Pause());
                    CameraFixture.Standing(() => TimeUtils.DateTimeToLong(s.Ui.Run(() => api.CurrentArchiveTime)), "the time to stand again");
                    long sought = at - 30000;
                    s.Ui.Run(() => api.CurrentArchiveTime = TimeUtils.LongToDateTime(sought));
                    Assert.True(LoggedOnClient.WaitFor(() => showsFrame(s, api, layer, sought), 10), "the sought frame");
                    s.Ui.Run(() => api.SingleStep());
                    Assert.True(LoggedOnClient.WaitFor(() => showsFrame(s, api, layer, sought + 200), 10), "the frame after the sought one");
                }
                finally
                {
                    s.Ui.Run(() =>
                    {
                        if (layer != null)
                            layer.Dispose();
                        if (panel != null)
                            panel.Dispose();
                    });
                }
            }
        }

        [Fact]
        public void SingleImageArchiveHandlerGivesARecordedFrame()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                SearchSetup.UseStreamingPort();
                using (ISingleImageArchiveHandler h = s.Vm.CreateISingleImageArchiveHandler())
                {
                    Assert.Equal(Error.OK, h.Init(s.Installation, CarPark));
                    long at = SearchSetup.RecordedAt(-5 * 60 * 1000);
                    IImageWithTimestamp img;
                    Assert.Equal(Error.OK, h.GetArchiveImage(TimeUtils.LongToDateTime(at + 50), StepDirection.Nearest, out img));
                    Assert.Equal(TimeUtils.LongToDateTime(at), img.Timestamp);
                    Assert.Equal(new Size(320, 240), img.Image.Size);
                }
            }
        }

        [Fact]
        public void ConsoleEventsReachIVSEventAndAStoppedServerRemovesItsInstallation()
        {
            using (SdkSession s = new SdkSession(client))
            {
                s.LeaveAsInit();
                Installation second = Installation.Load(LoggedOnClient.DataFile);
                second.ID = Guid.NewGuid();
                var added = new List<Guid>();
                var removed = new List<Guid>();
                int disconnected = 0;
                s.Vm.InstallationAdded += id => added.Add(id);
                s.Vm.InstallationRemoved += id => removed.Add(id);
                s.Vm.Disconnected += (o, e) => disconnected++;
                using (CoreServer other = new CoreServer(second))
                {
                    other.Start(0);
                    // AddConnection: the first installation's licence refuses a second one.
                    Guid id;
                    Assert.Equal(ErrorCode.ClientMultiInstallationLoginNotLicensed, s.Vm.AddConnection("127.0.0.1", other.Port, "operator", "secret", null, false, "", out id).Code);
                    Assert.Equal(new[] { s.Installation }, s.Vm.GetInstallationIDs());
                    // (The refusal removes the installation ID not yet given, Guid.Empty, which
                    // raises InstallationRemoved and Disconnected for it.)
                    removed.Clear();
                    disconnected = 0;
                    // Logged on as AddConnection does behind that check.
                    Assert.Equal(Error.OK, CoreServiceHelper.AddSolneDorInstallation(LoggedOnClient.Login(other, "operator", "secret"), out id));
                    s.LeaveAsInit(id);
                    Assert.Equal(new[] { id }, added);
                    Assert.Equal(new[] { s.Installation, id }, s.Vm.GetInstallationIDs());

                    // What "event 701 502" at the stand-in's console pushes.
                    StoredEvent typed = other.PushEvent((long)EventType.RecordingStart, CarPark, -1, null);
                    Assert.True(s.Seen(e => e.ID == typed.ID && e.InstallationID == id && e.SourceID == CarPark));

                    IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(id);
                    other.Dispose();
                    Assert.True(LoggedOnClient.WaitFor(() => proxy.State != ProxyState.Ready));
                    // The proxy retries for two minutes before it reports the loss; the test ends
                    // the retries there.
                    proxy.GetType().GetMethod("fireDisconnected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(proxy, null);
                    Assert.True(LoggedOnClient.WaitFor(() => removed.Contains(id) && disconnected == 1));
                    Assert.Equal(new[] { s.Installation }, s.Vm.GetInstallationIDs());
                }
            }
        }
    }
}
