using System;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Cameras
{
    /// <summary> The camera state machine's error paths against the stand-in. </summary>
    // In the core tests' collection: the client's installations are static, so the camera tests
    // log on and off one after the other with them.
    [Collection("CoreServer")]
    public class CameraErrorPathTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public CameraErrorPathTests(CameraFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LostStreamSocketIsReportedReconnectedAndStreamingResumes()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.Entrance))))
            {
                cam.Init();
                cam.Camera.Start();
                NewImageEventArgs before = cam.NextImage(i => i.Result == Error.OK);

                f.Server.DropCameraStreams();

                CameraFixture.WaitFor(() => cam.HasError(ErrorCode.ClientContentStreamTCPConnectionBroken), 10000, "the broken stream");
                cam.NextImage(i => i.Result == Error.OK && i.TimeStamp > before.TimeStamp + 1000);
            }
        }

        [Fact]
        public void DisabledCameraStopsInTheInvalidStateWithItsErrorAndNeverConnects()
        {
            IEntity disabled = CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetLocalEntityCopy(TreeType.Admin, CameraFixture.CarPark);
            disabled.Enabled = false;
            CameraState server = f.Server.CameraState(CameraFixture.CarPark);
            int before;
            lock (server.Sync) before = server.Requests.Count;

            using (Watched cam = new Watched(Camera.GetInstance(disabled)))
            {
                cam.Camera.Init();
                CameraFixture.WaitFor(() => cam.HasError(ErrorCode.SRPCResponseNotValid), 5000, "the disabled error");
                Thread.Sleep(500);
                Assert.Equal(CameraEngine.States.ST_Invalid, cam.Camera.State);
                lock (server.Sync) Assert.Equal(before, server.Requests.Count);
            }
        }

        [Fact]
        public void SteppingPastTheRecordingIsAServiceNoticeNotAnError()
        {
            using (Watched cam = new Watched(Camera.GetInstance(f.Entity(CameraFixture.CarPark))))
            {
                cam.Init();
                long future = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + 3600 * 1000;
                cam.Camera.ReadFrame(GotoMode.Next, future);

                CameraFixture.WaitFor(() => { lock (cam.Service) return cam.Service.Contains((int)ErrorCode.MDSVideoEOF); }, 5000, "the end notice");
                Thread.Sleep(300);
                Assert.False(cam.HasError(ErrorCode.MDSVideoEOF));
                Assert.True(cam.Camera.State == CameraEngine.States.ST_Stopped || cam.Camera.State == CameraEngine.States.ST_Running);
                Assert.Equal(0, cam.ImageCount);
            }
        }
    }
}
