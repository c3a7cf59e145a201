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
using SolneDor.Tests.Tiles;
using SolneDor.Tests.Utils;
using Timer = System.Windows.Forms.Timer;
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
        private readonly List<Control> made = new List<Control>();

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

        /// <summary>
        /// The host, on the program's UI thread (TileUi's window): the player's dialogs are handed
        /// to fill, other dialogs run.
        /// </summary>
        private TileUi host<T>(System.Func<T, DialogResult> fill) where T : Form
        {
            TileUi h = new TileUi();
            Utilities.RegisterDelegates(new DefaultDelegateWrapper
            {
                Invoker = h.Form,
                ShowDialog = form => form is T ? fill((T)form) : form.ShowDialog(),
                ShowError = (msg, err, desc) => messages.Add("error " + err),
                ShowInfo = (msg, desc) => messages.Add("info"),
                StartAsyncOperation = () => { },
                EndAsyncOperation = () => { }
            });
            return h;
        }

        /// <summary> The player and the tile the grid layer made for the camera on it (on the UI thread). </summary>
        private ArchiveControllerEx player(out IArchiveGridObjectEx tile)
        {
            ArchivePanelEx panel = new ArchivePanelEx();
            IEntity camera;
            Assert.Equal(Error.OK, CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetEntityByID(CameraFixture.Entrance, out camera));
            ArchiveCameraGridObjectEx archiveTile = (ArchiveCameraGridObjectEx)GridObject.GetInstance(camera, panel.GetIArchivePanelEx(), false, new GridPosition(0, 0));
            Assert.Equal(Error.OK, archiveTile.Init(now - 60000));
            tile = archiveTile;
            made.Add(archiveTile);
            made.Add(panel);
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
            using (TileUi ui = host<ImageExportDialogEx>(d =>
            {
                remoteDialog = d is RemoteImageExportDialogEx;
                d.ExportStartTime = now - 6000;
                d.ExportStopTime = now - 2000;
                d.ExportStandardRecordings = true;
                d.UseStandardPassword = true;
                return DialogResult.OK;
            }))
            {
                IArchiveGridObjectEx tile = null;
                ArchiveControllerEx controller = ui.Run(() => player(out tile));
                IArchiveMediaInfoEx media = controller.GetIArchiveMediaInfoEx(f.InstallationID, CameraFixture.Entrance);

                ui.Run(() => controller.ImageExport(true, tile, media, 800));
                Assert.False(remoteDialog);
                Assert.Single(Directory.GetFiles(Configuration.Conf.ExportLocalPath, "Entrance_*.mjpg"));

                ui.Run(() => controller.ImageExport(false, tile, media, 800));
                Assert.True(remoteDialog);
                Assert.Single(Directory.GetFiles(remote, "Entrance_*.mjpg", SearchOption.AllDirectories));
                Assert.Equal(new[] { "info", "info" }, messages);
                ui.Run(() => made.ForEach(c => c.Dispose()));
            }
        }

        [Fact]
        public void ProtectionDialogProtectsTheRecordingAroundTheTileAtTheStandIn()
        {
            long start = now - 9000, stop = now - 7000;
            using (TileUi ui = host<AlarmRecordOverrideProtectionSelectionDialog>(d =>
            {
                d.ExportStartTime = start;
                d.ExportStopTime = stop;
                return DialogResult.OK;
            }))
            {
                IArchiveGridObjectEx tile = null;
                ArchiveControllerEx controller = ui.Run(() => player(out tile));
                ui.Run(() => controller.ShowRecordingOverrideProtectionDialog(tile, 800));

                List<Range> protectedRanges;
                Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).ListWriteProtections(now - 60000, now, out protectedRanges));
                Assert.Contains(protectedRanges, r => r.Start <= start && r.Stop >= stop);
                Assert.Equal(new[] { "info" }, messages);
                ui.Run(() => made.ForEach(c => c.Dispose()));
            }
        }

        /// <summary>
        /// The AVI export the tile's menu opens (IArchivePanelEx.ShowAviDialog): the dialog's span
        /// and file go through StartAviExport to 011's AviExportHandler and the export graph, to
        /// its end; the end is announced in a message box, and the user closes the dialog.
        /// </summary>
        [Fact]
        public void AviExportRunsTheDialogsSpanThroughTheExportGraphToItsEnd()
        {
            string file = Path.Combine(dir, "export.avi");
            long start = now - 20 * 60 * 1000;
            start -= start % 200;
            List<string> boxes = new List<string>();
            using (TileUi ui = host<AviExportDialogEx>(d => UiHost.ShowDialog(d, () =>
            {
                d.ExportStartTime = start;
                d.ExportStopTime = start + 2000;
                d.Controls.Find("tbFilename", true).OfType<TextBox>().Single().Text = file;
                // The end's message box is closed, then the dialog.
                Timer user = new Timer { Interval = 100 };
                user.Tick += (o, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        boxes.Add(box.Text);
                        box.Close();
                    }
                    if (boxes.Count > 0 && !d.ExportInProgress)
                    {
                        user.Dispose();
                        d.DialogResult = DialogResult.OK;
                    }
                };
                user.Start();
                d.Controls.Find("bExport", true).OfType<System.Windows.Forms.Button>().Single().PerformClick();
            })))
            {
                IArchiveGridObjectEx tile = null;
                ArchiveControllerEx controller = ui.Run(() => player(out tile));
                ui.Run(() => ((IArchivePanelEx)controller.GetIArchivePanelEx()).ShowAviDialog(tile, 320, 240, false, false, false, null));
                ui.Run(() => made.ForEach(c => c.Dispose()));
            }
            Assert.Single(boxes);
            Assert.Empty(messages);
            // Without an encoder the frames pass untranscoded: the span's 11 JPEG pictures (one every 200 ms).
            byte[] written = File.ReadAllBytes(file);
            int pictures = 0;
            for (int i = 0; i + 2 < written.Length; i++)
                if (written[i] == 0xFF && written[i + 1] == 0xD8 && written[i + 2] == 0xFF)
                    pictures++;
            Assert.Equal(11, pictures);
        }
    }
}
