using System;
using System.Drawing;
using System.IO;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Cameras
{
    /// <summary>
    /// The camera jobs as 011's tiles drive them (Camera.GetInstance, Init, Start/Stop,
    /// ReadFrame, PTZ, snapshots), against the core-server stand-in.
    /// </summary>
    // In the core tests' collection: the client's installations are static, so the camera tests
    // log on and off one after the other with them.
    [Collection("CoreServer")]
    public class CameraJobsTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public CameraJobsTests(CameraFixture fixture)
        {
            f = fixture;
        }

        private static long nowMs()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        [Fact]
        public void LiveVideoArrivesStopsAndRestarts()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.Entrance))))
            {
                cam.Init();
                cam.Camera.Start();

                NewImageEventArgs first = cam.NextImage(i => i.Result == Error.OK);
                NewImageEventArgs second = cam.NextImage(i => i.Result == Error.OK);
                Bitmap bmp = Assert.IsType<Bitmap>(first.ImageData);
                Assert.Equal(320, bmp.Width);
                Assert.True(second.TimeStamp > first.TimeStamp);
                Assert.InRange(second.TimeStamp, nowMs() - 5000, nowMs() + 1000);

                cam.Camera.Stop();
                CameraFixture.WaitFor(() => cam.Camera.State == CameraEngine.States.ST_Stopped, 5000, "the stop");
                Thread.Sleep(600);
                int stopped = cam.ImageCount;
                Thread.Sleep(600);
                Assert.Equal(stopped, cam.ImageCount);

                cam.Camera.Start();
                cam.NextImage(i => i.Result == Error.OK && i.TimeStamp > second.TimeStamp);
            }
        }

        [Fact]
        public void ArchiveVideoPlaysJumpsAndSteps()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.CarPark))))
            {
                cam.Init();
                long from = nowMs() - 20 * 60 * 1000;
                from -= from % 200;
                cam.Camera.Start(from);
                NewImageEventArgs a = cam.NextImage(i => i.Result == Error.OK);
                NewImageEventArgs b = cam.NextImage(i => i.Result == Error.OK);
                Assert.Equal(from, a.TimeStamp);
                Assert.Equal(from + 200, b.TimeStamp);

                long jump = from - 10 * 60 * 1000;
                cam.Camera.JumpInStream(jump);
                cam.NextImage(i => i.TimeStamp >= jump && i.TimeStamp < jump + 2000);
                long back = from - 5 * 60 * 1000;
                cam.Camera.JumpInStream(back);
                cam.NextImage(i => i.TimeStamp >= back && i.TimeStamp < back + 2000);

                cam.Camera.ReadFrame(GotoMode.Next, from);
                cam.NextImage(i => i.TimeStamp == from + 200);
                cam.Camera.ReadFrame(GotoMode.Previous, from);
                cam.NextImage(i => i.TimeStamp == from - 200);
            }
        }

        /// <summary>
        /// Over HTTP, as 021's Init streams, the frames come in numbered UDP segments and the
        /// stream waits for frame 0 again after a stop, also when the stop came while a frame was
        /// still with a subscriber that takes its time (as a tile drawing it does): steps after
        /// the stop show their frames.
        /// </summary>
        [Fact]
        public void ArchiveStepsAfterAStopShowTheirFramesOverHttp()
        {
            StreamingProtocolType protocol = Configuration.Conf.StreamingProtocol;
            Configuration.Conf.StreamingProtocol = StreamingProtocolType.HTTP;
            SolneDor.Tests.Search.SearchSetup.UseStreamingPort();
            try
            {
                using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.CarPark))))
                {
                    cam.Camera.OnNewImage += (s, e) => Thread.Sleep(100);
                    cam.Init();
                    long from = nowMs() - 20 * 60 * 1000;
                    from -= from % 200;
                    cam.Camera.Start(from);
                    cam.NextImage(i => i.TimeStamp == from + 200);
                    cam.Camera.Stop();
                    CameraFixture.WaitFor(() => cam.Camera.State == CameraEngine.States.ST_Stopped, 5000, "the stop");

                    long step = from - 60000;
                    cam.Camera.ReadFrame(GotoMode.Next, step);
                    cam.NextImage(i => i.TimeStamp == step + 200);
                    cam.Camera.ReadFrame(GotoMode.Previous, step);
                    cam.NextImage(i => i.TimeStamp == step - 200);
                }
            }
            finally
            {
                Configuration.Conf.StreamingProtocol = protocol;
            }
        }

        [Fact]
        public void PTZCommandsReachTheServerAndStatusComesBack()
        {
            // Without a licence the tiles offer no PTZ; the test starts behind that check.
            Assert.False(CoreServiceHelper.GetILicenseManager(f.InstallationID).EnablePTZ);
            CameraState server = f.Server.CameraState(CameraFixture.YardPTZ);
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.YardPTZ))))
            {
                cam.Init();

                Assert.Equal(Error.OK, cam.Camera.SetAbsolutePT(12.5f, -3f));
                CameraFixture.WaitFor(() => server.Pan == 12500 && server.Tilt == -3000, 5000, "the absolute move");
                CameraFixture.WaitFor(() => { lock (cam.PTZ) return cam.PTZ.Exists(p => p.Pan == 12.5f && p.Tilt == -3f); }, 5000, "the PTZ status");

                Assert.Equal(Error.OK, cam.Camera.SetAbsoluteZ(2f));
                CameraFixture.WaitFor(() => server.Zoom == 2000, 5000, "the zoom");

                ManualResetEvent added = new ManualResetEvent(false);
                cam.Camera.AddPresetPosition((err, data) => { Assert.Equal(Error.OK, err); added.Set(); }, CameraFixture.YardPTZ, "Gate");
                Assert.True(added.WaitOne(5000));
                ManualResetEvent home = new ManualResetEvent(false);
                cam.Camera.AddHomePosition((err, data) => { Assert.Equal(Error.OK, err); home.Set(); });
                Assert.True(home.WaitOne(5000));

                Assert.Equal(Error.OK, cam.Camera.SetContinuousPT(1f, 0f));
                CameraFixture.WaitFor(() => server.Pan > 12500, 5000, "the continuous pan");
                Assert.Equal(Error.OK, cam.Camera.SetContinuousPT(0f, 0f));
                CameraFixture.WaitFor(() => server.PanSpeed == 0, 5000, "the stop");
                int moved = server.Pan;
                CameraFixture.WaitFor(() => { lock (cam.PTZ) return cam.PTZ.Exists(p => p.Pan == moved / 1000f); }, 5000, "the moved status");

                cam.Camera.BeginSetPresetPosition(err => { }, "Gate");
                CameraFixture.WaitFor(() => server.Pan == 12500 && server.Zoom == 2000, 5000, "the preset");
                cam.Camera.SetAbsolutePT(40f, 5f);
                CameraFixture.WaitFor(() => server.Pan == 40000, 5000, "the second move");
                cam.Camera.BeginSetHomePosition(err => { });
                CameraFixture.WaitFor(() => server.Pan == 12500 && server.Tilt == -3000, 5000, "the home position");
            }
        }

        [Fact]
        public void SnapshotIsTheServersJpeg()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.Entrance))))
            {
                cam.Init();
                JpegSnapshotEventArgs shot = null;
                ManualResetEvent done = new ManualResetEvent(false);
                Assert.Equal(Error.OK, cam.Camera.GetJpegSnapshot(a => { shot = a; done.Set(); }, 160, 120));
                Assert.True(done.WaitOne(5000));

                Assert.Equal(Error.OK, shot.Result);
                Assert.InRange(shot.TimeStamp, nowMs() - 5000, nowMs() + 1000);
                using (Bitmap bmp = new Bitmap(new MemoryStream(shot.Jpegdata)))
                {
                    Assert.Equal(160, bmp.Width);
                    Assert.Equal(120, bmp.Height);
                }
            }
        }

        [Fact]
        public void CameraWithoutRightsEndsInItsError()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.NoRights))))
            {
                cam.Init();
                cam.Camera.Start();
                CameraFixture.WaitFor(() => cam.HasError(ErrorCode.EntityAccessDenied), 5000, "the rights error");
                Thread.Sleep(500);
                Assert.Equal(0, cam.ImageCount);
            }
        }

        [Fact]
        public void CameraTheServerDoesNotKnowEndsInItsError()
        {
            IEntity ent = f.Entity(CameraFixture.CarPark);
            InstEntity known = f.Server.Installation.Entities[CameraFixture.CarPark];
            f.Server.Installation.Entities.Remove(CameraFixture.CarPark);
            try
            {
                using (Watched cam = new Watched(Camera.GetInstance(ent)))
                {
                    cam.Camera.Init();
                    // The server's answer to LocateEntityByID for an entity it does not hold.
                    CameraFixture.WaitFor(() => cam.HasError(ErrorCode.EntPUnknown), 5000, "the locate error");
                    Assert.NotEqual(CameraEngine.States.ST_Running, cam.Camera.State);
                }
            }
            finally
            {
                f.Server.Installation.Entities[CameraFixture.CarPark] = known;
            }
        }
    }
}
