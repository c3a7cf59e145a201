// Stand-in core server, multimedia-database side: the media store service of every entity of
// type RuntimeMDB, as 019's MultiMediaDBProxy reaches it (service ID = the database's entity ID).
// It replaces a media database's export: a camera belongs to the database its configuration
// names (MultiMediaDBID); a manual export prepares that camera's recorded frames of the span (the
// JPEGs the camera side draws, as one MJPEG stream, split into files of at most the split size)
// in memory for the client to download, or writes them into a remote folder on this machine.
// Times are ms since 1970 UTC; every reply is a struct named after the request whose first child
// is the status (0 OK, else the error code):
//   ManualExportStart [int8 camera, bool standard, bool alarm, string password MD5, int8 start, int8 stop,
//       int8 split size, string remote path, string sub path, int8 export time, bytes additional data]
//       -> [int4 status, int8 sequence, string path]   (empty remote path: kept for the download)
//   ManualExportStatus [int8 sequence] -> [int4 status, bool preparing, int8 prepared up to, int8 prepared bytes]
//   ManualExportPreparationCancel [int8 sequence] -> [int4 status]
//   ManualExportGetFiles [int8 sequence] -> [int4 status, struct of [string name, int8 size]]
//   ManualExportReadFile [int8 sequence, string name, int8 offset, int4 count, int4 bytes per second
//       (0 or less: unlimited)] -> [int4 status, bytes]
//   ManualExportDownloadCancel [int8 sequence] -> [int4 status]
//   GetDatabaseInfo [] -> [int4 status, bytes DatabaseInfo XML]
//   GetAutomaticExportErrors [] -> [int4 status, struct of [int8 id, string camera, int8 backup day,
//       int8 start, int4 error, string path]]
//   RetryAutomaticExport [int8 id] / DiscardAutomaticExport [int8 id] -> [int4 status]
// A sequence's data is dropped once it is downloaded or cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> One camera's manual export at a media database. </summary>
    public class ExportSequence
    {
        public long ID;
        public long MdbID;
        public long CameraID;
        /// <summary> The folder a remote export is written to; null when kept for the download. </summary>
        public string Directory;
        public volatile bool Preparing = true;
        public volatile bool Cancelled;
        public long PreparedUpTo;
        public long PreparedBytes;
        public readonly List<string> FileNames = new List<string>();
        internal readonly Dictionary<string, byte[]> Data = new Dictionary<string, byte[]>();
        internal long BytesSent;
        internal DateTime DownloadStarted;
    }

    /// <summary> An automatic export that a media database could not finish. </summary>
    public class AutomaticExportFailure
    {
        public long ID;
        public long MdbID;
        public long CameraID;
        public DateTime BackupDay;
        public DateTime Start;
        public string Path;
        public int Error;
    }

    public partial class CoreServer
    {
        private const long RuntimeMDBType = 104;

        private static readonly string[] MultiMediaDBRequests =
        {
            "ManualExportStart", "ManualExportStatus", "ManualExportPreparationCancel", "ManualExportGetFiles",
            "ManualExportReadFile", "ManualExportDownloadCancel", "GetDatabaseInfo", "GetAutomaticExportErrors",
            "RetryAutomaticExport", "DiscardAutomaticExport"
        };

        private readonly Dictionary<long, ExportSequence> _exportSequences = new Dictionary<long, ExportSequence>();
        private readonly List<AutomaticExportFailure> _exportFailures = new List<AutomaticExportFailure>();
        private long _nextSequenceID = 1;

        private void registerMultiMediaDBHandlers()
        {
            List<long> types = _inst.SubTypes(RuntimeMDBType);
            foreach (InstEntity ent in _inst.Entities.Values.Where(e => types.Contains(e.Type)))
            {
                foreach (string name in MultiMediaDBRequests)
                    Register(ent.ID, name, onMultiMediaDBRequest);
            }
        }

        /// <summary> Every manual export the databases were asked for, oldest first. </summary>
        public IList<ExportSequence> ExportSequences
        {
            get
            {
                lock (_exportSequences)
                    return _exportSequences.Values.OrderBy(s => s.ID).ToList();
            }
        }

        /// <summary> Records an automatic export of a camera's backup day that failed. </summary>
        public AutomaticExportFailure AddAutomaticExportFailure(long mdbID, long cameraID, DateTime backupDay, string path, ErrorCode error)
        {
            AutomaticExportFailure f = new AutomaticExportFailure
            {
                MdbID = mdbID, CameraID = cameraID, BackupDay = backupDay.Date, Start = DateTime.Now, Path = path, Error = (int)error
            };
            lock (_exportSequences)
            {
                f.ID = _nextSequenceID++;
                _exportFailures.Add(f);
            }
            return f;
        }

        /// <summary> The database a camera's configuration names, -1 when none. </summary>
        private long mdbOf(long cameraID)
        {
            InstEntity e;
            if (!_inst.Entities.TryGetValue(cameraID, out e) || e.Cnf == null)
                return -1;
            XElement id = XElement.Parse(e.Cnf).Element("MultiMediaDBID");
            return id == null ? -1 : (long)id;
        }

        private static GObject status(GObject req, int status)
        {
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", status));
            return rsp;
        }

        private GObject onMultiMediaDBRequest(Session session, GObject req)
        {
            switch (req.Name)
            {
                case "ManualExportStart": return exportStart(req, session.ServiceID);
                case "GetDatabaseInfo": return databaseInfo(req, session.ServiceID);
                case "GetAutomaticExportErrors": return exportFailures(req, session.ServiceID);
                case "RetryAutomaticExport":
                case "DiscardAutomaticExport": return retryOrDiscard(req, session.ServiceID);
            }
            ExportSequence seq;
            lock (_exportSequences)
                _exportSequences.TryGetValue(Arg(req, 0).AsInt8, out seq);
            if (seq == null || seq.MdbID != session.ServiceID)
                return status(req, (int)ErrorCode.MDSSeqInfoNotAvailable);
            switch (req.Name)
            {
                case "ManualExportStatus":
                    GObject rsp = status(req, 0);
                    lock (seq)
                    {
                        rsp.AddChild(new GObject("preparing", seq.Preparing));
                        rsp.AddChild(new GObject("preparedUpTo", seq.PreparedUpTo));
                        rsp.AddChild(new GObject("preparedBytes", seq.PreparedBytes));
                    }
                    return rsp;
                case "ManualExportGetFiles":
                    return exportFiles(req, seq);
                case "ManualExportReadFile":
                    return exportRead(req, seq);
                default:
                    // Preparation or download cancelled: the sequence is dropped.
                    seq.Cancelled = true;
                    lock (seq)
                        seq.Data.Clear();
                    return status(req, 0);
            }
        }

        private GObject exportStart(GObject req, long mdbID)
        {
            long cameraID = Arg(req, 0).AsInt8;
            if (mdbOf(cameraID) != mdbID)
                return status(req, (int)ErrorCode.MDSArgsInvalid);
            long start = Arg(req, 4).AsInt8, stop = Arg(req, 5).AsInt8;
            List<long> frames;
            if (Arg(req, 1).AsBoolean)
                frames = RecordedFrames(start, stop).ToList();
            else if (Arg(req, 2).AsBoolean)
                frames = AlarmRecordings(cameraID).SelectMany(a => RecordedFrames(Math.Max(a.Start, start), Math.Min(a.Stop, stop))).Distinct().OrderBy(f => f).ToList();
            else
                frames = new List<long>();
            if (frames.Count == 0)
                return status(req, (int)ErrorCode.MDSExportNoContentData);

            ExportSequence seq = new ExportSequence { MdbID = mdbID, CameraID = cameraID };
            string remotePath = Arg(req, 7).AsString;
            if (remotePath.Length > 0)
            {
                if (!System.IO.Directory.Exists(remotePath))
                    return status(req, (int)ErrorCode.MDSExportDirDoesNotExist);
                seq.Directory = Path.Combine(remotePath, Arg(req, 8).AsString);
            }
            lock (_exportSequences)
            {
                seq.ID = _nextSequenceID++;
                _exportSequences[seq.ID] = seq;
            }
            long splitSize = Arg(req, 6).AsInt8;
            byte[] additional = Arg(req, 10) == null ? new byte[0] : Arg(req, 10).AsByteArray;
            Thread t = new Thread(() => prepareExport(seq, frames, splitSize, additional));
            t.IsBackground = true;
            t.Name = "CoreServer.export";
            t.Start();

            GObject rsp = status(req, 0);
            rsp.AddChild(new GObject("sequence", seq.ID));
            rsp.AddChild(new GObject("path", seq.Directory ?? ""));
            return rsp;
        }

        /// <summary>
        /// Draws the frames into files named after the camera and the first frame's time (UTC),
        /// numbered when a split size is set; the additional data goes into a .dat file beside them.
        /// </summary>
        private void prepareExport(ExportSequence seq, List<long> frames, long splitSize, byte[] additional)
        {
            string camera = _inst.Entities[seq.CameraID].Name;
            string baseName = FileUtils.SanitizePath(camera) + "_" + CameraRecording.ToDateTime(frames[0]).ToString("yyyyMMdd-HHmmss");
            MemoryStream file = null;
            List<MemoryStream> files = new List<MemoryStream>();
            foreach (long t in frames)
            {
                if (seq.Cancelled)
                    break;
                byte[] jpeg = CameraPictures.Draw(camera, t, 0, 0);
                if (file == null || (splitSize > 0 && file.Length > 0 && file.Length + jpeg.Length > splitSize))
                {
                    file = new MemoryStream();
                    files.Add(file);
                }
                file.Write(jpeg, 0, jpeg.Length);
                lock (seq)
                {
                    seq.PreparedUpTo = t;
                    seq.PreparedBytes += jpeg.Length;
                }
            }
            lock (seq)
            {
                for (int i = 0; i < files.Count; i++)
                    addExportFile(seq, baseName + (splitSize > 0 ? "_" + (i + 1).ToString("D3") : "") + ".mjpg", files[i].ToArray());
                if (additional.Length > 0)
                    addExportFile(seq, baseName + ".dat", additional);
                if (seq.Cancelled)
                    seq.Data.Clear();
                seq.Preparing = false;
            }
        }

        private static void addExportFile(ExportSequence seq, string name, byte[] data)
        {
            seq.FileNames.Add(name);
            if (seq.Directory == null)
            {
                seq.Data[name] = data;
                return;
            }
            System.IO.Directory.CreateDirectory(seq.Directory);
            File.WriteAllBytes(Path.Combine(seq.Directory, name), data);
        }

        private GObject exportFiles(GObject req, ExportSequence seq)
        {
            GObject list = Struct("files");
            lock (seq)
            {
                if (seq.Preparing || seq.Cancelled)
                    return status(req, (int)ErrorCode.MDSSeqInfoNotAvailable);
                foreach (KeyValuePair<string, byte[]> f in seq.Data)
                {
                    GObject file = Struct("file");
                    file.AddChild(new GObject("name", f.Key));
                    file.AddChild(new GObject("size", (long)f.Value.Length));
                    list.AddChild(file);
                }
            }
            GObject rsp = status(req, 0);
            rsp.AddChild(list);
            return rsp;
        }

        private GObject exportRead(GObject req, ExportSequence seq)
        {
            string name = Arg(req, 1).AsString;
            long offset = Arg(req, 2).AsInt8;
            int count = Arg(req, 3).AsInt4, limit = Arg(req, 4).AsInt4;
            byte[] data, chunk;
            long sent, total;
            lock (seq)
            {
                if (!seq.Data.TryGetValue(name, out data) || offset < 0 || offset > data.Length || count < 0)
                    return status(req, (int)ErrorCode.MDSFileAccess);
                if (seq.BytesSent == 0)
                    seq.DownloadStarted = DateTime.UtcNow;
                chunk = new byte[Math.Min(count, data.Length - offset)];
                Array.Copy(data, offset, chunk, 0, chunk.Length);
                sent = seq.BytesSent;
                seq.BytesSent += chunk.Length;
                total = seq.Data.Values.Sum(d => (long)d.Length);
                if (seq.BytesSent >= total)
                    seq.Data.Clear();
            }
            if (limit > 0)
            {
                // The bytes sent before this chunk must have taken at least bytes / limit seconds.
                double wait = sent * 1000.0 / limit - (DateTime.UtcNow - seq.DownloadStarted).TotalMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
            GObject rsp = status(req, 0);
            rsp.AddChild(new GObject("data", chunk));
            return rsp;
        }

        private GObject databaseInfo(GObject req, long mdbID)
        {
            DatabaseInfo info = new DatabaseInfo { Zones = new ZonesArray(), Contents = new ContentsArray(), ServerTimestamp = CameraRecording.Now() };
            long used = 0;
            foreach (InstEntity cam in _inst.Entities.Values.Where(e => mdbOf(e.ID) == mdbID).OrderBy(e => e.ID))
            {
                // Every recorded frame is counted at the size of the newest one.
                long frameSize = CameraPictures.Draw(cam.Name, CameraRecording.End, 0, 0).Length;
                IList<AlarmRecording> alarms = AlarmRecordings(cam.ID);
                long alarmFrames = alarms.Sum(a => (long)RecordedFrames(a.Start, a.Stop).Count());
                MdbContent content = new MdbContent { ID = cam.ID, AmountOfSequences = 1 + alarms.Count };
                content.StandardTrack = track(RecordedFrames(CameraRecording.Start, CameraRecording.End).Count(), frameSize, CameraRecording.Start, CameraRecording.End);
                content.AlarmTrack = alarms.Count == 0 ? track(0, 0, 0, 0) : track(alarmFrames, frameSize, alarms.Min(a => a.Start), Math.Min(CameraRecording.End, alarms.Max(a => a.Stop)));
                used += content.StandardTrack.Size + content.AlarmTrack.Size;
                info.Contents.Content.Add(content);
            }
            info.Zones.Zone.Add(new MdbZone { ZonePath = "memory", IsWritable = true, UsedSpace = used });
            MemoryStream xml = new MemoryStream();
            new XmlSerializer(typeof(DatabaseInfo)).Serialize(xml, info);
            GObject rsp = status(req, 0);
            rsp.AddChild(new GObject("info", xml.ToArray()));
            return rsp;
        }

        private static Track track(long frames, long frameSize, long first, long last)
        {
            return new Track { AmountOfFrames = frames, Size = frames * frameSize, FirstTimestamp = first, LastTimestamp = last };
        }

        private GObject exportFailures(GObject req, long mdbID)
        {
            GObject list = Struct("errors");
            lock (_exportSequences)
            {
                foreach (AutomaticExportFailure f in _exportFailures.Where(f => f.MdbID == mdbID))
                {
                    GObject e = Struct("error");
                    e.AddChild(new GObject("id", f.ID));
                    e.AddChild(new GObject("camera", _inst.Entities[f.CameraID].Name));
                    e.AddChild(new GObject("backupDay", TimeUtils.DateTimeToLong(f.BackupDay)));
                    e.AddChild(new GObject("start", TimeUtils.DateTimeToLong(f.Start)));
                    e.AddChild(new GObject("error", f.Error));
                    e.AddChild(new GObject("path", f.Path));
                    list.AddChild(e);
                }
            }
            GObject rsp = status(req, 0);
            rsp.AddChild(list);
            return rsp;
        }

        /// <summary>
        /// A discarded failure is dropped; a retried one runs the day's export into its folder
        /// again and is dropped when that folder exists, else it keeps the new error.
        /// </summary>
        private GObject retryOrDiscard(GObject req, long mdbID)
        {
            AutomaticExportFailure f;
            lock (_exportSequences)
            {
                f = _exportFailures.FirstOrDefault(e => e.ID == Arg(req, 0).AsInt8 && e.MdbID == mdbID);
                if (f == null)
                    return status(req, (int)ErrorCode.MDSSeqInfoNotAvailable);
                if (req.Name == "DiscardAutomaticExport" || System.IO.Directory.Exists(f.Path))
                    _exportFailures.Remove(f);
                f.Start = DateTime.Now;
                f.Error = (int)ErrorCode.MDSExportDirDoesNotExist;
            }
            if (req.Name == "RetryAutomaticExport" && System.IO.Directory.Exists(f.Path))
            {
                long day = TimeUtils.DateTimeToLong(f.BackupDay);
                List<long> frames = RecordedFrames(day, day + 24 * 3600 * 1000L - 1).ToList();
                ExportSequence seq = new ExportSequence { MdbID = mdbID, CameraID = f.CameraID, Directory = f.Path };
                lock (_exportSequences)
                {
                    seq.ID = _nextSequenceID++;
                    _exportSequences[seq.ID] = seq;
                }
                if (frames.Count > 0)
                    new Thread(() => prepareExport(seq, frames, 0, new byte[0])) { IsBackground = true }.Start();
                else
                    seq.Preparing = false;
            }
            return status(req, 0);
        }
    }
}
