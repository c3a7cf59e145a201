using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Utils
{
    /// <summary>
    /// Manual export as 005's archive panels and 010's grid layer start it: ManualExporter
    /// prepares the cameras' span at the stand-in's media database and downloads it to a folder.
    /// </summary>
    [Collection("CoreServer")]
    public class ManualExportTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Export." + Guid.NewGuid().ToString("N"));
        private readonly string installDir = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Install." + Guid.NewGuid().ToString("N"));
        private readonly long now = TimeUtils.NowAsLong;
        private readonly ManualResetEvent finished = new ManualResetEvent(false);
        private readonly List<float> progress = new List<float>();
        private Error result;

        public ManualExportTests(CameraFixture fixture)
        {
            f = fixture;
            Directory.CreateDirectory(dir);
            // The installation folder (its setting) holds the offline viewer that goes with every export.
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

        private string[] exported(string folder)
        {
            return Directory.GetFiles(folder, "*.mjpg").OrderBy(p => p).ToArray();
        }

        private ManualExportInfo export(long start, long stop, params long[] cameras)
        {
            ManualExportInfo info = new ManualExportInfo();
            foreach (long id in cameras)
                info.Cameras.Add(new EntityIdentifier(f.InstallationID, id));
            info.StartTimestamp = start;
            info.StopTimestamp = stop;
            info.ExportStandardRecordung = true;
            info.Password = Utilities.CreateMD5("secret");
            info.TransferDataToClient = true;
            info.LocalExportPath = dir;
            info.SilentExport = true;
            info.OnFinished = e => { result = e; finished.Set(); };
            info.OnProgressFeedback = p => { lock (progress) progress.Add(p); };
            return info;
        }

        private IList<ExportSequence> sequencesSince(int count)
        {
            return f.Server.ExportSequences.Skip(count).ToList();
        }

        [Fact]
        public void SilentExportOfTwoCamerasDownloadsTheirSequencesAndReportsProgress()
        {
            int before = f.Server.ExportSequences.Count;
            ManualExporter exporter = new ManualExporter(export(now - 6000, now - 2000, CameraFixture.Entrance, CameraFixture.CarPark));
            Assert.Equal(Error.OK, exporter.StartExport());
            Assert.True(finished.WaitOne(30000));
            Assert.Equal(Error.OK, result);

            Assert.Equal("viewer", File.ReadAllText(Path.Combine(dir, "SolneDor-OfflineViewer.exe")));
            string[] files = exported(dir);
            Assert.Equal(2, files.Length);
            Assert.StartsWith("Car park_", Path.GetFileName(files[0]));
            Assert.StartsWith("Entrance_", Path.GetFileName(files[1]));
            Assert.All(files, p => Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(p).Take(2).ToArray()));
            IList<ExportSequence> prepared = sequencesSince(before);
            Assert.Equal(new[] { CameraFixture.Entrance, CameraFixture.CarPark }, prepared.Select(s => s.CameraID).OrderBy(i => i).ToArray());
            Assert.Equal(prepared.Sum(s => s.PreparedBytes), files.Sum(p => new FileInfo(p).Length));
            Assert.Equal(files.Sum(p => new FileInfo(p).Length), exporter.ExportedSize);
            lock (progress)
            {
                Assert.Contains(progress, p => p > 25 && p < 100);
                Assert.Equal(100f, progress.Last());
            }
        }

        [Fact]
        public void ExportWithItsDialogReturnsWhenTheDownloadIsDone()
        {
            using (UiHost host = new UiHost())
            {
                ManualExportInfo info = export(now - 3000, now - 1000, CameraFixture.Entrance);
                info.SilentExport = false;
                Assert.Equal(Error.OK, new ManualExporter(info).StartExport());
                Assert.Single(exported(dir));
                // The export thread reports OnFinished after it has closed the dialog.
                Assert.True(finished.WaitOne(30000));
                Assert.Equal(Error.OK, result);
            }
        }

        [Fact]
        public void SubdirectoriesNameUserCameraAndStartAndFilesKeepToTheSplitSize()
        {
            ManualExportInfo info = export(now - 5000, now - 1000, CameraFixture.Entrance);
            info.CreateSubdirectories = true;
            info.SplizSize = 30000;
            new ManualExporter(info).StartExport();
            Assert.True(finished.WaitOne(30000));
            Assert.Equal(Error.OK, result);

            string sub = Path.Combine(dir, "operator", "Entrance", TimeUtils.LongToDateTime(now - 5000).ToString("yyyy-MM-dd HHmm"));
            string[] files = exported(sub);
            Assert.True(files.Length > 1);
            Assert.All(files, p => Assert.InRange(new FileInfo(p).Length, 1, 30000));
            Assert.EndsWith("_001.mjpg", files[0]);
        }

        [Fact]
        public void StopExportCancelsThePreparationAtTheMediaDatabase()
        {
            int before = f.Server.ExportSequences.Count;
            ManualExporter exporter = new ManualExporter(export(now - 1200000, now, CameraFixture.YardPTZ));
            exporter.StartExport();
            CameraFixture.WaitFor(() => sequencesSince(before).Count == 1, 10000, "the preparation to start");

            exporter.StopExport(true);
            Assert.True(finished.WaitOne(0));
            Assert.Equal(ErrorCode.ClientExportCancelled, result.Code);
            CameraFixture.WaitFor(() => sequencesSince(before)[0].Cancelled, 10000, "the cancel at the stand-in");
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Fact]
        public void ExportOfASpanWithoutRecordingEndsInItsError()
        {
            ManualExporter exporter = new ManualExporter(export(now - 3 * 3600000, now - 2 * 3600000, CameraFixture.CarPark));
            exporter.StartExport();
            Assert.True(finished.WaitOne(30000));
            Assert.Equal(ErrorCode.MDSExportNoContentData, result.Code);
            Assert.Equal(result.ToString(), exporter.LastErrorMsg);
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
