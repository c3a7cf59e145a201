// Stand-in core server, camera side: the recorded span the stand-in plays archive requests from.
// It replaces a recorder's archive: every camera has a frame every Step ms from Start on, up to
// the present.
using System;

namespace SolneDor.IVS.CoreServer
{
    internal static class CameraRecording
    {
        private static readonly DateTime D1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary> Distance of two recorded frames, in ms (5 frames per second). </summary>
        public const long Step = 200;

        /// <summary> The recording starts one hour before the stand-in started. </summary>
        public static readonly long Start = Align(Now() - 3600 * 1000L);

        /// <summary> The last recorded frame: the recording goes on up to now. </summary>
        public static long End
        {
            get { return Align(Now()); }
        }

        public static long Now()
        {
            return (long)(DateTime.UtcNow - D1970).TotalMilliseconds;
        }

        public static DateTime ToDateTime(long ms)
        {
            return D1970.AddMilliseconds(ms);
        }

        private static long Align(long ms)
        {
            return ms - (ms % Step);
        }

        /// <summary> The first frame after ms, or -1 past the end. </summary>
        public static long Next(long ms)
        {
            long t = Align(ms) + Step;
            if (t < Start) t = Start;
            return t > End ? -1 : t;
        }

        /// <summary> The last frame before ms, or -1 before the start. </summary>
        public static long Previous(long ms)
        {
            long t = Align(ms);
            if (t == ms) t -= Step;
            if (t > End) t = End;
            return t < Start ? -1 : t;
        }

        /// <summary> The frame closest to ms, or -1 when ms lies outside the recording. </summary>
        public static long Nearest(long ms)
        {
            if (ms < Start - Step / 2 || ms > End + Step / 2) return -1;
            long t = Align(ms + Step / 2);
            if (t < Start) t = Start;
            if (t > End) t = End;
            return t;
        }

        /// <summary> The frame at or after ms, clamped to the recording. </summary>
        public static long AtOrAfter(long ms)
        {
            long t = Align(ms);
            if (t < ms) t += Step;
            if (t < Start) t = Start;
            if (t > End) t = End;
            return t;
        }
    }
}
