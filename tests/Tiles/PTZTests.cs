using System;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PTZ;
using SolneDor.Tests.Cameras;
using Xunit;
using PTZState = SolneDor.IVS.PTZState;

namespace SolneDor.Tests.Tiles
{
    /// <summary>
    /// The PTZ panel (015) and the PTZ API on the stand-in's dome (504, PTZ mode Relative): the
    /// camera registered with the shared PTZ manager as a selected tile registers it.
    /// </summary>
    [Collection("CoreServer")]
    public class PTZTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly TileUi ui = new TileUi();
        private readonly IPTZManager mgr = PTZManagerFactory.GetInstance();
        private Watched cam;
        private PTZControl ptz;

        public PTZTests(CameraFixture fixture)
        {
            f = fixture;
        }

        private CameraState server
        {
            get { return f.Server.CameraState(CameraFixture.YardPTZ); }
        }

        /// <summary> The panel on the camera, as the program's PTZ window shows it. </summary>
        private void open(long id)
        {
            cam = new Watched(Camera.GetInstance(full(id)));
            cam.Init();
            ui.Run(() =>
            {
                ptz = new PTZControl();
                ptz.SetPTZManager(PTZManagerFactory.GetInstance());
                ptz.Init();
            });
            ui.Show(ptz);
            mgr.RegisterActiveCamera(cam.Camera);
        }

        /// <summary> The entity with its configuration, as a grid layer fetches it for a tile. </summary>
        private IEntity full(long id)
        {
            IEntity ent;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(id, out ent));
            return ent;
        }

        private ListBox presets
        {
            get { return TileUi.Part<PresetControl>(ptz, "myPresetControl").lbPresets; }
        }

        public void Dispose()
        {
            mgr.DeregisterActiveCamera();
            ui.Dispose();
            if (cam != null)
                cam.Dispose();
        }

        [Fact]
        public void PadPresetListAndHomeMoveTheDomeAndItsStatusComesBack()
        {
            open(CameraFixture.YardPTZ);
            // Without a licence the panel goes disabled; the test runs behind that check.
            Assert.False(mgr.PTZEnabled);
            CameraFixture.WaitFor(() => !ui.Run(() => TileUi.Part<Panel>(ptz, "panelPTZ").Enabled), 5000, "the unlicensed panel");
            CameraFixture.WaitFor(() => ui.Run(() => presets.Items.Contains("Gate")), 5000, "the preset list");
            Assert.DoesNotContain("SetPresetPosition", server.Requests);

            PictureBox pad = TileUi.Part<RelativePTZControl>(ptz, "myRelativePTZControl").pbPT;
            Assert.True(ui.Run(() => pad.Visible));
            int pan = server.Pan;
            ui.Run(() =>
            {
                TileUi.Mouse(pad, "OnMouseDown", pad.Width / 2, pad.Height / 2);
                TileUi.Mouse(pad, "OnMouseMove", pad.Width * 3 / 4, pad.Height / 2);
            });
            CameraFixture.WaitFor(() => server.PanSpeed > 0 && server.Pan > pan + 5000, 5000, "the pan to the right");
            ui.Run(() => TileUi.Mouse(pad, "OnMouseUp", pad.Width * 3 / 4, pad.Height / 2));
            CameraFixture.WaitFor(() => server.PanSpeed == 0, 5000, "the stop");
            int stopped = server.Pan, tilt = server.Tilt;
            CameraFixture.WaitFor(() => ui.Run(() => (float)ptz.myAbsolutePTZControl.PanValue) == stopped / 1000f, 5000, "the status on the sliders");

            // Set on the camera (the configuration's side), recalled from the list.
            ManualResetEvent added = new ManualResetEvent(false);
            cam.Camera.AddPresetPosition((err, data) => added.Set(), CameraFixture.YardPTZ, "Gate");
            Assert.True(added.WaitOne(5000));
            ui.Run(() => cam.Camera.SetAbsolutePT(-40f, 10f));
            CameraFixture.WaitFor(() => server.Pan == -40000, 5000, "the move away");
            ui.Run(() => presets.SelectedItem = "Gate");
            CameraFixture.WaitFor(() => server.Pan == stopped && server.Tilt == tilt, 5000, "the preset");

            ui.Run(() => cam.Camera.SetAbsolutePT(-30f, 5f));
            CameraFixture.WaitFor(() => server.Pan == -30000, 5000, "the second move away");
            FunctionButtonControl buttons = TileUi.Part<FunctionButtonControl>(ptz, "myFunctionButtonControl");
            ui.Run(() => TileUi.Raise(buttons.bHome, "OnClick", EventArgs.Empty));
            CameraFixture.WaitFor(() => server.Pan == server.HomePan && server.Tilt == server.HomeTilt, 5000, "the home position");
        }
        [Fact]
        public void InAbsoluteModeTheSlidersMoveTheDomeAndThePadIsRefused()
        {
            open(CameraFixture.YardPTZ);
            ((VideoSourceEntity)cam.Camera.Ent).PTZMode = PTZModeType.Absolute;
            mgr.RegisterActiveCamera(cam.Camera);
            AbsolutePTZControl sliders = ptz.myAbsolutePTZControl;
            Assert.True(ui.Run(() => sliders.Visible && !TileUi.Part<RelativePTZControl>(ptz, "myRelativePTZControl").Visible));

            PictureBox pt = TileUi.Part<PictureBox>(sliders, "pbPTPanel");
            PictureBox z = TileUi.Part<PictureBox>(sliders, "pbZPanel");
            // The dome's range: pan -180..180, tilt 0..90, zoom 0..100.
            ui.Run(() =>
            {
                TileUi.Mouse(pt, "OnMouseDown", pt.Width * 3 / 4, pt.Height / 4);
                TileUi.Mouse(z, "OnMouseDown", z.Width / 2, 1);
            });
            CameraFixture.WaitFor(() => server.Pan == 90000 && server.Tilt == 67500 && server.Zoom == 50000, 5000, "the absolute move");

            int sent = server.Requests.Count;
            Assert.Equal(Error.Unknown, ui.Run(() => mgr.PTZCameraProxy.ContinuousPanTilt(50, 0)));
            Assert.Equal(Error.Unknown, ui.Run(() => mgr.PTZCameraProxy.ContinuousZoom(50)));
            Thread.Sleep(300);
            Assert.Equal(sent, server.Requests.Count);
        }

        [Fact]
        public void PTZApiMovesTheRegisteredDomeReportsItAndRefusesWithoutIt()
        {
            IPTZApi api = mgr.PtzApi;
            open(CameraFixture.YardPTZ);
            PTZState state;
            Assert.Equal(Error.OK, api.GetPTZState(out state));
            Assert.True(state.Registered && state.Authorized);
            Assert.Equal(CameraFixture.YardPTZ, state.CameraId);

            PTZPosition last = null;
            api.PTZPositionChanged += (s, e) => last = e.PTZPosition;
            int pan = server.Pan;
            Assert.Equal(Error.OK, ui.Run(() => api.PanTiltContinuous(20, 0)));
            CameraFixture.WaitFor(() => server.Pan > pan + 2000, 5000, "the pan");
            Assert.Equal(Error.OK, ui.Run(() => api.PanTiltContinuous(0, 0)));
            CameraFixture.WaitFor(() => server.PanSpeed == 0, 5000, "the stop");
            int stopped = server.Pan;
            CameraFixture.WaitFor(() => last != null && last.AbsolutePanValue == stopped / 1000f, 5000, "the position");
            int zoom = server.Zoom;
            Assert.Equal(Error.OK, ui.Run(() => api.ZoomContinuous(10)));
            CameraFixture.WaitFor(() => server.Zoom > zoom, 5000, "the zoom");
            Assert.Equal(Error.OK, ui.Run(() => api.ZoomContinuous(0)));
            // In the dome's continuous mode absolute positions are refused, as are speeds out of range.
            Assert.Equal(Error.Unknown, ui.Run(() => api.PanTiltAbsolute(10, 10)));
            Assert.Equal(Error.Unknown, ui.Run(() => api.PanTiltContinuous(500, 0)));

            mgr.DeregisterActiveCamera();
            Assert.Equal(Error.OK, api.GetPTZState(out state));
            Assert.False(state.Registered);
            Assert.Equal(ErrorCode.AutWrongPassword, ui.Run(() => api.PanTiltContinuous(20, 0)).Code);
        }

        [Fact]
        public void ACameraWithoutPTZLeavesThePanelWithoutPadsButtonsAndPresets()
        {
            bool sentBack = false;
            open(CameraFixture.Entrance);
            ui.Run(() => ptz.PTZSendToBack += (s, e) => sentBack = true);
            mgr.RegisterActiveCamera(cam.Camera);
            FunctionButtonControl buttons = TileUi.Part<FunctionButtonControl>(ptz, "myFunctionButtonControl");
            Assert.True(sentBack);
            Assert.False(ui.Run(() => ptz.myAbsolutePTZControl.Visible || TileUi.Part<RelativePTZControl>(ptz, "myRelativePTZControl").Visible));
            Assert.False(ui.Run(() => buttons.bHome.Enabled || buttons.bFocusPlus.Enabled || buttons.bAutoIris.Enabled));
            Assert.Equal(0, ui.Run(() => presets.Items.Count));
        }

        [Fact]
        public void SelectingTheDomesTileGivesThePanelItsCameraAndThePadMovesIt()
        {
            SolneDor.IVS.GridObjects.GridObject tile = ui.Run(() => SolneDor.IVS.GridObjects.GridObject.GetInstance(full(CameraFixture.YardPTZ), (IArchivePanel)null));
            try
            {
                ui.Show(tile);
                Assert.Equal(Error.OK, ui.Run(() => tile.Init()));
                ui.Run(() => tile.Enabled = true);
                SolneDor.IVS.CyreRixs.CyreRix picture = TileUi.Part<SolneDor.IVS.CyreRixs.CyreRix>(tile, "cyreRix");
                CameraFixture.WaitFor(() => ui.Run(() => picture.GetImage()) != null, 10000, "the dome's picture");
                ui.Run(() =>
                {
                    ptz = new PTZControl();
                    ptz.SetPTZManager(PTZManagerFactory.GetInstance());
                    ptz.Init();
                });
                Assert.True(ui.Run(() => tile.ObjSelect()));
                Assert.Equal(CameraFixture.YardPTZ, mgr.ActiveEntity.ID);
                // Selecting sets the camera's stream parameters again; PTZ waits until it streams.
                Camera camera = TileUi.Part<Camera>(tile, "camera");
                CameraFixture.WaitFor(() => camera.State == CameraEngine.States.ST_Running || camera.State == CameraEngine.States.ST_Stopped, 5000, "the selected camera");

                PictureBox pad = TileUi.Part<RelativePTZControl>(ptz, "myRelativePTZControl").pbPT;
                int pan = server.Pan;
                ui.Run(() =>
                {
                    TileUi.Mouse(pad, "OnMouseDown", pad.Width / 2, pad.Height / 2);
                    TileUi.Mouse(pad, "OnMouseMove", pad.Width / 4, pad.Height / 2);
                });
                CameraFixture.WaitFor(() => server.Pan < pan - 2000, 5000, "the pan to the left");
                ui.Run(() => TileUi.Mouse(pad, "OnMouseUp", pad.Width / 4, pad.Height / 2));
                CameraFixture.WaitFor(() => server.PanSpeed == 0, 5000, "the stop");
            }
            finally
            {
                ui.Run(() => { tile.Dispose(); ptz.Dispose(); });
            }
        }
    }
}
