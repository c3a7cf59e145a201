// Stand-in core server, media-source side: the recording service of every video source, as
// 019's MediaSourceProxy reaches it (service ID = the camera's entity ID). It replaces a recorder's
// archive index: the recorded span is CameraRecording's (one normal recording from its start up
// to now); the alarm recordings that clients start or mark, the write-protected spans and the
// RTSP information they store are kept per camera, so what one request stores the next reads.
// Times are ms since 1970 UTC. Requests and replies (each reply a struct named after the request):
//   GetRecordingInfos [int8 camera, int8|NULL cumulation (not applied), int8|NULL alarm id, int8|NULL from, int8|NULL to]
//       -> [int8 reference time, bytes: per range a 5-byte start offset, a 4-byte length (-1: still
//          recording) and a track byte (0 alarm, 1 normal)]
//   GetAlarmTimerange [int8 camera, int8 time, (int8 cumulation)] -> [int8 start, int8 stop, NULL audio header]
//       the alarm recording at the time, else the next one after it; start -1 when there is none
//   GetAlarmScenarioOccurrencies [int8 from, int8 to] -> [int4 0, struct of bytes | NULL]: per alarm
//       recording in the span 8-byte id, 8-byte start, then 5-byte offset 0 and 4-byte duration
//   GetAlarmInstance [int8 alarm id] -> [int4 status, int8 start, int8 stop]
//   GetAlarmInstances [int8 from, int8 to] -> [int4 0, bytes: 8-byte reference time, then per alarm
//       recording 8-byte id, 5-byte start offset, 4-byte duration]
//   StartAlarmRecording [int8 alarm id (0 or less: a new one), int8 pre-alarm ms, int8 post-alarm ms] -> [int4 status, int8 alarm id]
//   MarkAsAlarmRecording [int8 alarm id (0 or less: a new one), int8 start, int8 stop] -> [int4 status, int8 alarm id, int8 start, int8 stop]
//   SetWriteProtection [int8 start, int8 stop] -> [int4 status, int8 start, int8 stop]
//   RemoveWriteProtection [int8 start, int8 stop] -> [int4 status]
//   GetWriteProtections [int8 from, int8 to] -> [int4 0, struct of [int8 start, int8 stop]]
//   StoreRTSPInformation [string id, string rtsp] -> [int4 0]
//   ReadRTSPInformation [string "id:classification"] -> [string rtsp]
//   RemoveRTSPInformation [string id] -> [int4 status]
//   GetContentFrameStatistic [int8 from, int8 to] -> [int4 0, int4 audio frames received, stored,
//       dropped, int4 video frames received, stored, dropped, int8 bytes received, int8 bytes missed,
//       int8 recorded time in ms], counted from the frames the stand-in draws for that span
// Spans are clipped to the recording; spans and ids that hold no recording are answered with the
// archive's error codes in the status.
using System;
using System.Collections.Generic;
using System.Linq;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> An alarm recording of one camera. </summary>
    public class AlarmRecording
    {
        public long AlarmID;
        public long Start;
        public long Stop;
    }

    /// <summary> What the clients stored at one camera's recording service. </summary>
    internal class MediaSourceState
    {
        public readonly List<AlarmRecording> Alarms = new List<AlarmRecording>();
        /// <summary> Write-protected spans, disjoint and ordered. </summary>
        public readonly List<long[]> Protections = new List<long[]>();
        public readonly Dictionary<string, string> Rtsp = new Dictionary<string, string>();
    }

    public partial class CoreServer
    {
        private static readonly string[] MediaSourceRequests =
        {
            "GetRecordingInfos", "GetAlarmTimerange", "GetAlarmScenarioOccurrencies", "GetAlarmInstance",
            "GetAlarmInstances", "StartAlarmRecording", "MarkAsAlarmRecording", "SetWriteProtection",
            "RemoveWriteProtection", "GetWriteProtections", "StoreRTSPInformation", "ReadRTSPInformation",
            "RemoveRTSPInformation", "GetContentFrameStatistic"
        };

        private readonly Dictionary<long, MediaSourceState> _mediaStates = new Dictionary<long, MediaSourceState>();
        private long _nextAlarmID = 1;

        private void registerMediaSourceHandlers()
        {
            List<long> cameraTypes = _inst.SubTypes(VideoSourceType);
            foreach (InstEntity ent in _inst.Entities.Values)
            {
                if (!cameraTypes.Contains(ent.Type))
                    continue;
                foreach (string name in MediaSourceRequests)
                    Register(ent.ID, name, onMediaSourceRequest);
            }
        }

        /// <summary> The alarm recordings of a camera, oldest first. </summary>
        public IList<AlarmRecording> AlarmRecordings(long cameraID)
        {
            MediaSourceState m = mediaState(cameraID);
            lock (m)
                return m.Alarms.OrderBy(a => a.Start).ToList();
        }

        private MediaSourceState mediaState(long cameraID)
        {
            lock (_mediaStates)
            {
                MediaSourceState m;
                if (!_mediaStates.TryGetValue(cameraID, out m))
                    _mediaStates[cameraID] = m = new MediaSourceState();
                return m;
            }
        }

        private GObject onMediaSourceRequest(Session session, GObject req)
        {
            MediaSourceState m = mediaState(session.ServiceID);
            lock (m)
            {
                switch (req.Name)
                {
                    case "GetRecordingInfos": return recordingInfos(req, m);
                    case "GetAlarmTimerange": return alarmTimerange(req, m);
                    case "GetAlarmScenarioOccurrencies": return alarmOccurrences(req, m);
                    case "GetAlarmInstance": return alarmInstance(req, m);
                    case "GetAlarmInstances": return alarmInstances(req, m);
                    case "StartAlarmRecording": return startAlarmRecording(req, m);
                    case "MarkAsAlarmRecording": return markAlarmRecording(req, m);
                    case "SetWriteProtection": return setWriteProtection(req, m);
                    case "RemoveWriteProtection": return removeWriteProtection(req, m);
                    case "GetWriteProtections": return writeProtections(req, m);
                    case "GetContentFrameStatistic": return contentFrameStatistic(req, session.ServiceID);
                    default: return rtsp(req, m);
                }
            }
        }

        private GObject recordingInfos(GObject req, MediaSourceState m)
        {
            GObject alarmArg = Arg(req, 2), fromArg = Arg(req, 3), toArg = Arg(req, 4);
            long from = fromArg == null ? long.MinValue : fromArg.AsInt8;
            long to = toArg == null ? long.MaxValue : toArg.AsInt8;
            long refTime = CameraRecording.Start;
            List<byte> ranges = new List<byte>();
            if (alarmArg == null && CameraRecording.End >= from && CameraRecording.Start <= to)
                putRange(ranges, 0, -1, 1);
            foreach (AlarmRecording a in m.Alarms)
            {
                if ((alarmArg == null || alarmArg.AsInt8 == a.AlarmID) && a.Stop >= from && a.Start <= to)
                    putRange(ranges, a.Start - refTime, a.Stop - a.Start, 0);
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("refTime", refTime));
            rsp.AddChild(new GObject("ranges", ranges.ToArray()));
            return rsp;
        }

        private static void putRange(List<byte> b, long offset, long length, byte track)
        {
            putInt(b, offset, 5);
            putInt(b, length, 4);
            b.Add(track);
        }

        /// <summary> The n low bytes of v, most significant first. </summary>
        private static void putInt(List<byte> b, long v, int n)
        {
            for (int i = n - 1; i >= 0; i--)
                b.Add((byte)(v >> (8 * i)));
        }

        private GObject alarmTimerange(GObject req, MediaSourceState m)
        {
            long time = Arg(req, 1).AsInt8;
            AlarmRecording a = m.Alarms.Where(r => r.Stop >= time).OrderBy(r => r.Start).FirstOrDefault();
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("start", a == null ? -1L : a.Start));
            rsp.AddChild(new GObject("stop", a == null ? -1L : a.Stop));
            rsp.AddChild(NullOf(GObject.TYPE.BYTEARRAY, "audioHeader"));
            return rsp;
        }

        private GObject alarmOccurrences(GObject req, MediaSourceState m)
        {
            long from = Arg(req, 0).AsInt8, to = Arg(req, 1).AsInt8;
            GObject list = Struct("occurrences");
            foreach (AlarmRecording a in m.Alarms.Where(r => r.Stop >= from && r.Start <= to).OrderBy(r => r.Start))
            {
                List<byte> b = new List<byte>();
                putInt(b, a.AlarmID, 8);
                putInt(b, a.Start, 8);
                putInt(b, 0, 5);
                putInt(b, a.Stop - a.Start, 4);
                list.AddChild(new GObject("occurrence", b.ToArray()));
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", 0));
            rsp.AddChild(list.ChildCount > 0 ? list : NullOf(GObject.TYPE.LIST, "occurrences"));
            return rsp;
        }

        private GObject alarmInstance(GObject req, MediaSourceState m)
        {
            long id = Arg(req, 0).AsInt8;
            AlarmRecording a = m.Alarms.FirstOrDefault(r => r.AlarmID == id);
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", a == null ? (int)ErrorCode.MDSSeqInfoNotAvailable : 0));
            rsp.AddChild(new GObject("start", a == null ? -1L : a.Start));
            rsp.AddChild(new GObject("stop", a == null ? -1L : a.Stop));
            return rsp;
        }

        private GObject alarmInstances(GObject req, MediaSourceState m)
        {
            long from = Arg(req, 0).AsInt8, to = Arg(req, 1).AsInt8;
            long refTime = CameraRecording.Start;
            List<byte> b = new List<byte>();
            putInt(b, refTime, 8);
            foreach (AlarmRecording a in m.Alarms.Where(r => r.Stop >= from && r.Start <= to).OrderBy(r => r.Start))
            {
                putInt(b, a.AlarmID, 8);
                putInt(b, a.Start - refTime, 5);
                putInt(b, a.Stop - a.Start, 4);
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", 0));
            rsp.AddChild(new GObject("instances", b.ToArray()));
            return rsp;
        }

        /// <summary> A new alarm id for 0 or less; an id in use is refused. </summary>
        private int takeAlarmID(MediaSourceState m, ref long id)
        {
            if (id <= 0)
            {
                lock (_mediaStates)
                    id = _nextAlarmID++;
                return 0;
            }
            long wanted = id;
            return m.Alarms.Any(a => a.AlarmID == wanted) ? (int)ErrorCode.CMAlarmRecordingStillActive : 0;
        }

        private GObject startAlarmRecording(GObject req, MediaSourceState m)
        {
            long id = Arg(req, 0).AsInt8;
            long now = CameraRecording.Now();
            int status = takeAlarmID(m, ref id);
            if (status == 0)
                m.Alarms.Add(new AlarmRecording { AlarmID = id, Start = Math.Max(CameraRecording.Start, now - Arg(req, 1).AsInt8), Stop = now + Arg(req, 2).AsInt8 });
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", status));
            rsp.AddChild(new GObject("alarmID", id));
            return rsp;
        }

        private GObject markAlarmRecording(GObject req, MediaSourceState m)
        {
            long id = Arg(req, 0).AsInt8;
            long start = Math.Max(Arg(req, 1).AsInt8, CameraRecording.Start);
            long stop = Math.Min(Arg(req, 2).AsInt8, CameraRecording.End);
            int status = start > stop ? (int)ErrorCode.MDSFrameNotAvailable : takeAlarmID(m, ref id);
            if (status == 0)
                m.Alarms.Add(new AlarmRecording { AlarmID = id, Start = start, Stop = stop });
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", status));
            rsp.AddChild(new GObject("alarmID", id));
            rsp.AddChild(new GObject("start", start));
            rsp.AddChild(new GObject("stop", stop));
            return rsp;
        }

        private GObject setWriteProtection(GObject req, MediaSourceState m)
        {
            long start = Math.Max(Arg(req, 0).AsInt8, CameraRecording.Start);
            long stop = Math.Min(Arg(req, 1).AsInt8, CameraRecording.End);
            int status = start > stop ? (int)ErrorCode.MDSWriteProtectionNoData : 0;
            if (status == 0)
            {
                // Joined with the protections it touches, so the list stays disjoint.
                long s = start, e = stop;
                foreach (long[] p in m.Protections.Where(p => p[1] >= s && p[0] <= e).ToList())
                {
                    s = Math.Min(s, p[0]);
                    e = Math.Max(e, p[1]);
                    m.Protections.Remove(p);
                }
                m.Protections.Add(new long[] { s, e });
                m.Protections.Sort((a, b) => a[0].CompareTo(b[0]));
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", status));
            rsp.AddChild(new GObject("start", start));
            rsp.AddChild(new GObject("stop", stop));
            return rsp;
        }

        private GObject removeWriteProtection(GObject req, MediaSourceState m)
        {
            long start = Arg(req, 0).AsInt8, stop = Arg(req, 1).AsInt8;
            List<long[]> hit = m.Protections.Where(p => p[1] >= start && p[0] <= stop).ToList();
            foreach (long[] p in hit)
            {
                // What lies outside the removed span stays protected.
                m.Protections.Remove(p);
                if (p[0] < start)
                    m.Protections.Add(new long[] { p[0], start - 1 });
                if (p[1] > stop)
                    m.Protections.Add(new long[] { stop + 1, p[1] });
            }
            m.Protections.Sort((a, b) => a[0].CompareTo(b[0]));
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", hit.Count == 0 ? (int)ErrorCode.MDSWriteProtectionNoData : 0));
            return rsp;
        }

        private GObject writeProtections(GObject req, MediaSourceState m)
        {
            long from = Arg(req, 0).AsInt8, to = Arg(req, 1).AsInt8;
            GObject list = Struct("protections");
            foreach (long[] p in m.Protections.Where(p => p[1] >= from && p[0] <= to))
            {
                GObject range = Struct("range");
                range.AddChild(new GObject("start", p[0]));
                range.AddChild(new GObject("stop", p[1]));
                list.AddChild(range);
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", 0));
            rsp.AddChild(list);
            return rsp;
        }

        private GObject rtsp(GObject req, MediaSourceState m)
        {
            GObject rsp = Reply(req);
            string id = Arg(req, 0).AsString;
            if (req.Name == "StoreRTSPInformation")
            {
                m.Rtsp[id] = Arg(req, 1).AsString;
                rsp.AddChild(new GObject("status", 0));
            }
            else if (req.Name == "RemoveRTSPInformation")
            {
                rsp.AddChild(new GObject("status", m.Rtsp.Remove(id) ? 0 : (int)ErrorCode.MDSSeqInfoNotAvailable));
            }
            else
            {
                // The id comes with the profile's video classification after a colon.
                string rtspInfo;
                if (!m.Rtsp.TryGetValue(id.Split(':')[0], out rtspInfo))
                    throw new ServerError(ErrorCode.MDSSeqInfoNotAvailable);
                rsp.AddChild(new GObject("rtsp", rtspInfo));
            }
            return rsp;
        }

        /// <summary> The recorded frames of a camera in the span, oldest first. </summary>
        internal static IEnumerable<long> RecordedFrames(long from, long to)
        {
            long last = Math.Min(to, CameraRecording.End);
            for (long t = CameraRecording.AtOrAfter(Math.Max(from, CameraRecording.Start)); t >= from && t <= last; t += CameraRecording.Step)
                yield return t;
        }

        private GObject contentFrameStatistic(GObject req, long cameraID)
        {
            long from = Arg(req, 0).AsInt8, to = Arg(req, 1).AsInt8;
            string name = _inst.Entities[cameraID].Name;
            int frames = 0;
            long bytes = 0, first = -1, last = -1;
            foreach (long t in RecordedFrames(from, to))
            {
                frames++;
                bytes += CameraPictures.Draw(name, t, 0, 0).Length;
                if (first < 0)
                    first = t;
                last = t;
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("status", 0));
            foreach (int count in new int[] { 0, 0, 0, frames, frames, 0 })
                rsp.AddChild(new GObject("frames", count));
            rsp.AddChild(new GObject("dataReceived", bytes));
            rsp.AddChild(new GObject("dataMissed", 0L));
            rsp.AddChild(new GObject("timerange", frames == 0 ? 0L : last - first + CameraRecording.Step));
            return rsp;
        }
    }
}
