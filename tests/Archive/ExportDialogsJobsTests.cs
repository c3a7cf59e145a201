using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Utils;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// The new player's dialogs as its controller opens them for a tile of the archive grid layer
    /// (image export, recording protection, loop marks), against the core-server stand-in.
    /// </summary>
    [Collection("CoreServer")]
    public class ExportDialogsJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Archive." + Guid.NewGuid().ToString("N"));
        private readonly string installDir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Install." + Guid.NewGuid().ToString("N"));
        private readonly long now = TimeUtils.NowAsLong;
        private readonly List<string> messages = new List<string>();

        public ExportDialogsJobsTests(CameraFixture fixture)
        {
            f = fixture;
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.Combine(installDir, "tools", "OfflineViewer"));
            File.WriteAllText(Path.Combine(installDir, "tools", "OfflineViewer", "SolneDor-OfflineViewer.exe"), "viewer");
            Environment.SetEnvironmentVariable("SolneDorINSTALL", installDir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SolneDorINSTALL", null);
            Directory.Delete(dir, true);
            Directory.Delete(installDir, true);
        }

        /// <summary> The host: the player's dialogs are handed to fill, other dialogs run. </summary>
        private UiHost host<T>(System.Func<T, DialogResult> fill) where T : Form
        {
            UiHost h = new UiHost();
            Utilities.RegisterDelegates(new DefaultDelegateWrapper
            {
                Invoker = h.Main,
                ShowDialog = form => form is T ? fill((T)form) : form.ShowDialog(),
                ShowError = (msg, err, desc) => messages.Add("error " + err),
                ShowInfo = (msg, desc) => messages.Add("info"),
                StartAsyncOperation = () => { },
                EndAsyncOperation = () => { }
            });
            return h;
        }

        /// <summary> The player and the tile the grid layer made for the camera on it. </summary>
        private ArchiveControllerEx player(out IArchiveGridObjectEx tile)
        {
            ArchivePanelEx panel = new ArchivePanelEx();
            IEntity camera;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(CameraFixture.Entrance, out camera));
            ArchiveCameraGridObjectEx archiveTile = (ArchiveCameraGridObjectEx)GridObject.GetInstance(camera, panel.GetIArchivePanelEx(), false, new GridPosition(0, 0));
            Assert.Equal(Error.OK, archiveTile.Init(now - 60000));
            tile = archiveTile;
            return (ArchiveControllerEx)panel.GetIArchiveControllerEx();
        }

        [Fact]
        public void ImageExportWritesTheSpanLocallyOrAtTheMediaDatabase()
        {
            string remote = Path.Combine(dir, "server");
            Directory.CreateDirectory(remote);
            Configuration.Conf.ExportServerPath = remote;
            Configuration.Conf.ExportLocalPath = Path.Combine(dir, "local");
            Directory.CreateDirectory(Configuration.Conf.ExportLocalPath);
            bool? remoteDialog = null;
            using (host<ImageExportDialogEx>(d =>
            {
                remoteDialog = d is RemoteImageExportDialogEx;
                d.ExportStartTime = now - 6000;
                d.ExportStopTime = now - 2000;
                d.ExportStandardRecordings = true;
                d.UseStandardPassword = true;
                return DialogResult.OK;
            }))
            {
                IArchiveGridObjectEx tile;
                ArchiveControllerEx controller = player(out tile);
                IArchiveMediaInfoEx media = controller.GetIArchiveMediaInfoEx(f.InstallationID, CameraFixture.Entrance);

                controller.ImageExport(true, tile, media, 800);
                Assert.False(remoteDialog);
                Assert.Single(Directory.GetFiles(Configuration.Conf.ExportLocalPath, "Entrance_*.mjpg"));

                controller.ImageExport(false, tile, media, 800);
                Assert.True(remoteDialog);
                Assert.Single(Directory.GetFiles(remote, "Entrance_*.mjpg", SearchOption.AllDirectories));
                Assert.Equal(new[] { "info", "info" }, messages);
            }
        }

        [Fact]
        public void ProtectionDialogProtectsTheRecordingAroundTheTileAtTheStandIn()
        {
            long start = now - 9000, stop = now - 7000;
            using (host<AlarmRecordOverrideProtectionSelectionDialog>(d =>
            {
                d.ExportStartTime = start;
                d.ExportStopTime = stop;
                return DialogResult.OK;
            }))
            {
                IArchiveGridObjectEx tile;
                ArchiveControllerEx controller = player(out tile);
                controller.ShowRecordingOverrideProtectionDialog(tile, 800);

                List<Range> protectedRanges;
                Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).ListWriteProtections(now - 60000, now, out protectedRanges));
                Assert.Contains(protectedRanges, r => r.Start <= start && r.Stop >= stop);
                Assert.Equal(new[] { "info" }, messages);
            }
        }
    }
}
