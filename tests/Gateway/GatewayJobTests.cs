using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;
using Briberio.Clients.Gateway.Server;
using Xunit;

namespace SolneDor.Tests.Gateway
{
    /// <summary>
    /// One test per job of the gateway test program, through the SDK against the stand-in.
    /// </summary>
    public class GatewayJobTests
    {
        [Fact]
        public void LogOnGivesSessionAndLogOffEndsConnection()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn(null))
            {
                ProfileService lProfiles = lSession.Connection.ProfileService;
                Assert.Equal(UserStatus.LoggedIn, lProfiles.UserStatus);
                Assert.Equal(new[] { "Main", "Lobby" }, lProfiles.ProfileNames.ToArray());
                Assert.Equal("EN", lProfiles.Language);
                Assert.NotNull(lSession.Connection.RecorderService.VideoStreamingService.RealtimeGroup);

                EventWaiter<AuthenticationEventArgs> lStatus = new EventWaiter<AuthenticationEventArgs>(e => true);
                lProfiles.UserStatusChanged += lStatus.Handler;
                lProfiles.LogOff();
                Assert.Equal(AuthenticationStatus.LoggedOut, lStatus.Wait().Status);
                Assert.Equal(UserStatus.LoggedOut, lProfiles.UserStatus);
                Assert.Equal(ConnectionStatus.ConnectionEnded, lSession.Connection.ConnectionStatus);
                GatewayTestSession.WaitUntil(() => lSession.Server.Sessions().Count == 0, "the server to drop the session");
            }
        }

        [Fact]
        public void ProfileTreeHoldsSitesAndDevicesAndFollowsRecorderEvents()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                ProfileService lProfiles = lSession.Connection.ProfileService;
                SiteNode lRoot = lProfiles.CurrentProfile;
                Assert.Equal("Main", lRoot.Name);
                SiteNode lOffice = Assert.IsType<SiteNode>(Assert.Single(lRoot.Children));
                Assert.Equal(new[] { "Entrance", "Yard dome", "Door contact", "Gate lock", "Warehouse" }, lOffice.Children.Select(n => n.Name).ToArray());
                Assert.IsType<PtzCameraNode>(lProfiles.GetDeviceNode("cam-2"));
                Assert.Equal(NodeType.DigitalInput, lProfiles.GetDeviceNode("in-1").NodeType);
                Assert.Equal(2000, ((DigitalOutputNode)lProfiles.GetDeviceNode("out-1")).PulseDuration);
                CameraNode lBackDoor = (CameraNode)lProfiles.GetDeviceNode("cam-4");
                Assert.Equal(DeviceStatus.Disconnected, lBackDoor.State);
                Assert.False(lBackDoor.CanCreateRealtimeStream);

                DeviceNode lEntrance = lProfiles.GetDeviceNode("cam-1");
                EventWaiter<EventArgs> lChanged = new EventWaiter<EventArgs>(e => true);
                lEntrance.StateChanged += lChanged.Handler;
                EventWaiter<RecorderEventArgs> lEvent = new EventWaiter<RecorderEventArgs>(e => true);
                lSession.Connection.RecorderService.RecorderEventReceived += lEvent.Handler;
                lSession.Server.ExecuteCommand("recorder cam-1 CameraState NoSignal");
                lChanged.Wait();
                Assert.Equal(DeviceStatus.NoSignal, lEntrance.State);
                RecorderEventArgs lArgs = lEvent.Wait();
                Assert.Same(lEntrance, lArgs.DeviceNode);
                Assert.Equal(RecorderEventType.CameraState, lArgs.EventType);
            }
        }

        [Fact]
        public void LiveVideoStreamsJpegFramesAndFollowsProperties()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                CameraNode lCamera = (CameraNode)lSession.Connection.ProfileService.GetDeviceNode("cam-1");
                VideoRealtimeGroup lGroup = lSession.Connection.RecorderService.VideoStreamingService.RealtimeGroup;
                VideoStreamingChannel lChannel = lGroup.CreateVideoStreamingChannel(lCamera, new Size(320, 240));
                EventWaiter<VideoFrameEventArgs> lFrames = new EventWaiter<VideoFrameEventArgs>(e => true);
                lChannel.VideoFrame += lFrames.Handler;
                lChannel.Subscribe();

                VideoFrameEventArgs lFrame = lFrames.Wait();
                Assert.Equal(new Size(320, 240), lFrame.Size);
                Assert.Equal(new Size(704, 576), lFrame.OriginalSize);
                Assert.Equal("4CIF", lFrame.Resolution);
                Assert.Equal("MJPG", Encoding4(lFrame.Fourcc));
                Assert.True(Math.Abs(Helper.CurrentTimeMillis() - lFrame.UtcTime) < 5000);
                using (Image lImage = Image.FromStream(new MemoryStream(lFrame.FrameData)))
                {
                    Assert.Equal(new Size(320, 240), lImage.Size);
                }
                Assert.Equal(DeviceChannelStatus.OK, lChannel.ChannelStatus);

                lFrames.Clear();
                lChannel.PreferredSize = new Size(160, 120);
                GatewayTestSession.WaitUntil(() => lFrames.Wait().Size == new Size(160, 120), "a 160x120 frame");
                lChannel.VideoStreamingFormat = VideoStreamingFormat.Native;
                GatewayTestSession.WaitUntil(() => lFrames.Wait().Size == new Size(704, 576), "a native frame");

                lChannel.Unsubscribe();
                Assert.True(lChannel.Disposed);
                Assert.True(lGroup.IsEmpty);
                Thread.Sleep(300);
                lFrames.Clear();
                Thread.Sleep(500);
                Assert.False(lFrames.TryWait(TimeSpan.FromMilliseconds(500)), "a frame after unsubscribe");
            }
        }

        [Fact]
        public void PlaybackPlaysStopsStepsAndRewinds()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                CameraNode lCamera = (CameraNode)lSession.Connection.ProfileService.GetDeviceNode("cam-1");
                VideoPlaybackGroup lGroup = lSession.Connection.RecorderService.VideoStreamingService.CreatePlaybackGroup();
                VideoStreamingChannel lChannel = lGroup.CreateVideoStreamingChannel(lCamera, new Size(320, 240));
                EventWaiter<VideoFrameEventArgs> lFrames = new EventWaiter<VideoFrameEventArgs>(e => true);
                lChannel.VideoFrame += lFrames.Handler;
                EventWaiter<StreamingGroupEventArgs> lGroupStatus = new EventWaiter<StreamingGroupEventArgs>(e => true);
                lGroup.StreamingGroupStatus += lGroupStatus.Handler;
                lChannel.Subscribe();
                lFrames.Wait();

                long lStart = DateTime.Now.AddHours(-1).ToEpochTimeMillis();
                lGroup.Play(lStart);
                GatewayTestSession.WaitUntil(() => lFrames.Wait().UtcTime > lStart, "frames after the start time");
                Assert.InRange(lGroup.UtcTime, lStart, lStart + 5000);

                lGroup.Stop();
                Assert.Equal(StreamingGroupStatus.PlaybackStopped, lGroupStatus.Wait().Status);
                Thread.Sleep(300);
                lFrames.Clear();
                long lStopped = lGroup.UtcTime;
                lGroup.NextFrame();
                Assert.Equal(lStopped + 200, lFrames.Wait().UtcTime);
                lGroup.PreviousFrame();
                Assert.Equal(lStopped, lFrames.Wait().UtcTime);

                lGroup.Rewind(1);
                long lFirst = lFrames.Wait().UtcTime;
                long lSecond = lFrames.Wait().UtcTime;
                Assert.Equal(lFirst - 400, lSecond);
                lGroup.Forward(2);
                Thread.Sleep(300);
                lFrames.Clear();
                lFirst = lFrames.Wait().UtcTime;
                Assert.Equal(lFirst + 800, lFrames.Wait().UtcTime);
                lChannel.Unsubscribe();
            }
        }

        [Fact]
        public void PtzDomeOpensWithPropertiesAndReportsPresetsProgramsAndTakeover()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                PtzCameraNode lDome = (PtzCameraNode)lSession.Connection.ProfileService.GetDeviceNode("cam-2");
                PtzCameraChannel lChannel = lSession.Connection.RecorderService.CreatePtzCameraChannel(lDome);
                Assert.True(lChannel.CanControlDome && lChannel.CanTakeDomeOwnership);
                EventWaiter<EventArgs> lProperties = new EventWaiter<EventArgs>(e => true);
                lChannel.PtzPropertiesReceived += lProperties.Handler;
                EventWaiter<PtzCameraEventArgs> lEvents = new EventWaiter<PtzCameraEventArgs>(e => true);
                lChannel.PtzEventReceived += lEvents.Handler;

                lChannel.TakeOwnership();
                lChannel.Open();
                lProperties.Wait();
                Assert.Equal(new[] { "Gate", "Parking", "Loading bay" }, lChannel.Presets.ToArray());
                Assert.Equal(new[] { "Patrol", "Perimeter" }, lChannel.Programs.ToArray());
                Assert.True(lChannel.CanAreaZoom && lChannel.CanCenter && lChannel.CanZoom && lChannel.CanFocus && lChannel.CanIris && lChannel.CanUnzoom);
                GatewayTestSession.WaitUntil(() => lChannel.Countdown >= 29, "the countdown from the timeout");

                lChannel.Move(MotionDirection.Upright, MotionSpeed.Fast);
                lChannel.ZoomIn(MotionSpeed.Slow);
                lChannel.Center(176, 144);
                lChannel.AreaZoom(528, 432, 400);
                lChannel.Stop();
                lChannel.Preset("Gate");
                Assert.Equal(PtzEventType.PresetReceived, lEvents.Wait().EventType);
                Assert.Equal("Gate", lChannel.CurrentPreset);
                lChannel.StartProgram("Patrol");
                Assert.Equal(PtzEventType.ProgramReceived, lEvents.Wait().EventType);
                Assert.Equal("Patrol", lChannel.CurrentProgram);
                lChannel.StopProgram("Patrol");
                lEvents.Wait();
                Assert.Null(lChannel.CurrentProgram);

                // Another operator takes the dome over: this channel learns who holds it.
                GatewayConnection lOther = lSession.Connect("operator", "secret", AuthenticationStatus.LoggedIn);
                try
                {
                    EventWaiter<ProfileEventArgs> lProfile = new EventWaiter<ProfileEventArgs>(e => e.EventType == ProfileEventType.ProfileReceived);
                    lOther.ProfileService.ProfileEventReceived += lProfile.Handler;
                    lOther.ProfileService.GetProfile("Main");
                    lProfile.Wait();
                    lOther.RecorderService.CreatePtzCameraChannel((PtzCameraNode)lOther.ProfileService.GetDeviceNode("cam-2")).TakeOwnership();
                    PtzCameraEventArgs lTaken = lEvents.Wait();
                    Assert.Equal(PtzEventType.StatusChanged, lTaken.EventType);
                    Assert.Equal("operator", lTaken.OwnerName);
                    Assert.Equal(PtzStatus.DomeReserved, lChannel.PtzStatus);
                }
                finally
                {
                    lOther.Disconnect();
                }

                lChannel.Dispose();
                Assert.Null(lSession.Connection.RecorderService.GetPtzCameraChannel("cam-2"));
            }
        }

        [Fact]
        public void DigitalOutputTogglesAndPulses()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                DigitalOutputNode lGate = (DigitalOutputNode)lSession.Connection.ProfileService.GetDeviceNode("out-1");
                DigitalOutputChannel lChannel = lSession.Connection.RecorderService.CreateDigitalOutputChannel(lGate);
                Assert.Equal(DeviceStatus.Off, lGate.State);
                lChannel.Toggle();
                GatewayTestSession.WaitUntil(() => lGate.State == DeviceStatus.On, "the output on");
                lChannel.Toggle();
                GatewayTestSession.WaitUntil(() => lGate.State == DeviceStatus.Off, "the output off");

                lGate.PulseDuration = 300;
                EventWaiter<RecorderEventArgs> lEvents = new EventWaiter<RecorderEventArgs>(e => e.DeviceNode == lGate);
                lSession.Connection.RecorderService.RecorderEventReceived += lEvents.Handler;
                lChannel.Pulse();
                Assert.Equal("On", lEvents.Wait().Status);
                Assert.Equal("Off", lEvents.Wait().Status);
                Assert.Equal(DeviceStatus.Off, lGate.State);
            }
        }

        [Fact]
        public void ActivitySearchForCameraAndForStream()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                CameraActivityChannel lCamera = lSession.Connection.RecorderService.CreateCameraActivityChannel("cam-1");
                EventWaiter<ActivitySearchEventArgs> lResults = new EventWaiter<ActivitySearchEventArgs>(e => true);
                lCamera.ActivitySearchEventReceived += lResults.Handler;
                DateTime lYesterday = DateTime.Now.AddDays(-1);
                lCamera.SearchActivity(lYesterday, SearchType.Hour);
                ActivitySearchEventArgs lHour = lResults.Wait();
                Assert.Equal(ActivitySearchStatus.Success, lHour.StatusCode);
                Assert.Same(lCamera, lHour.ActivityProvider);
                Assert.Equal(60, lHour.RowCount);
                for (int lMinute = 0; lMinute < 60; lMinute++)
                {
                    Assert.Equal(GatewaySession.MotionSeconds(lYesterday.Hour, lMinute), lHour.GetRowSum(lMinute));
                }

                VideoStreamingChannel lStream = lSession.Connection.RecorderService.VideoStreamingService.RealtimeGroup
                    .CreateVideoStreamingChannel((CameraNode)lSession.Connection.ProfileService.GetDeviceNode("cam-1"), new Size(160, 120));
                lStream.ActivitySearchEventReceived += lResults.Handler;
                lStream.Subscribe();
                lStream.SearchActivity(lYesterday, SearchType.Day);
                ActivitySearchEventArgs lDay = lResults.Wait();
                Assert.Equal(ActivitySearchStatus.Success, lDay.StatusCode);
                Assert.Same(lStream, lDay.ActivityProvider);
                Assert.Equal(24, lDay.RowCount);
                Assert.Equal(GatewaySession.MotionSeconds(13, 7), lDay.GetValue(13, 7));
                lStream.Unsubscribe();
            }
        }

        [Fact]
        public void PasswordChangeIsAcceptedAndUsedAtNextLogOn()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn(null))
            {
                ProfileService lProfiles = lSession.Connection.ProfileService;
                EventWaiter<UserSettingsEventArgs> lReply = new EventWaiter<UserSettingsEventArgs>(e => true);
                lProfiles.UserSettingsResponse += lReply.Handler;
                lProfiles.UpdateSettings("secret", "n3w pass");
                Assert.Equal(UserSettingsStatus.UserSettingsUpdateOk, lReply.Wait().Status);
                lProfiles.SaveNewPassword("n3w pass");
                Assert.True(lProfiles.IsPasswordValid("n3w pass"));

                lSession.Connect("operator", "n3w pass", AuthenticationStatus.LoggedIn).Disconnect();
                lSession.Connect("operator", "secret", AuthenticationStatus.InvalidPassword).Disconnect();
            }
        }

        [Fact]
        public void PushedUserEventsForceLogOffAndChangeLanguageAndProfiles()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn(null))
            {
                ProfileService lProfiles = lSession.Connection.ProfileService;
                EventWaiter<ProfileEventArgs> lEvents = new EventWaiter<ProfileEventArgs>(e => true);
                lProfiles.ProfileEventReceived += lEvents.Handler;

                lSession.Server.ExecuteCommand("user operator LanguageHasChanged FI");
                Assert.Equal(ProfileEventType.LanguageHasChanged, lEvents.Wait().EventType);
                Assert.Equal("FI", lProfiles.Language);

                lSession.Server.ExecuteCommand("user operator ProfileHasChanged");
                ProfileEventArgs lNames = lEvents.Wait();
                Assert.Equal(ProfileEventType.ProfileNamesReceived, lNames.EventType);
                Assert.True(lNames.ProfileHasChanged);

                EventWaiter<AuthenticationEventArgs> lStatus = new EventWaiter<AuthenticationEventArgs>(e => true);
                lProfiles.UserStatusChanged += lStatus.Handler;
                lSession.Server.ExecuteCommand("user operator ForceLogOff");
                Assert.Equal(AuthenticationStatus.ForceLogOff, lStatus.Wait().Status);
                Assert.Equal(UserStatus.KickedOut, lProfiles.UserStatus);
                Assert.Equal(ConnectionStatus.ConnectionEnded, lSession.Connection.ConnectionStatus);
            }
        }

        [Fact]
        public void LatencyTestAndNetworkActivityFigures()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                EventWaiter<TestResponseEventArgs> lReply = new EventWaiter<TestResponseEventArgs>(e => true);
                lSession.Connection.TestResponse += lReply.Handler;
                lSession.Connection.SendTest();
                Assert.InRange(lReply.Wait().Delay, 0, 5000);

                VideoStreamingChannel lChannel = lSession.Connection.RecorderService.VideoStreamingService.RealtimeGroup
                    .CreateVideoStreamingChannel((CameraNode)lSession.Connection.ProfileService.GetDeviceNode("cam-1"), new Size(160, 120));
                using (NetworkActivity lActivity = new NetworkActivity(lChannel))
                {
                    EventWaiter<NetworkActivityEventArgs> lFigures = new EventWaiter<NetworkActivityEventArgs>(e => e.Fps > 0);
                    lActivity.NetworkActivityEvent += lFigures.Handler;
                    lChannel.Subscribe();
                    NetworkActivityEventArgs lArgs = lFigures.Wait();
                    Assert.InRange(lArgs.Fps, 1, 10);
                    Assert.True(lArgs.Bps > lArgs.Fps * 100);
                }
                lChannel.Unsubscribe();
            }
        }

        private static string Encoding4(uint aFourcc)
        {
            return new string(new[] { (char)(aFourcc & 0xFF), (char)((aFourcc >> 8) & 0xFF), (char)((aFourcc >> 16) & 0xFF), (char)(aFourcc >> 24) });
        }
    }
}
