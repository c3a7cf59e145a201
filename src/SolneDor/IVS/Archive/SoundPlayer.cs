using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Archive
{
    /// <summary> A point in the played audio (ms since 1970, as TimeUtils). </summary>
    public class AudioEventArgs : EventArgs
    {
        public readonly long Time;

        public AudioEventArgs(long time)
        {
            Time = time;
        }
    }

    public delegate void AudioEventHandler(object sender, AudioEventArgs e);

    /// <summary>
    /// The archive audio panels' player: it holds the recorded audio of one source as 16 bit
    /// samples at 8000 Hz mono (raw 16 bit PCM, or A-law and u-law decoded as G.711 defines them;
    /// MP3 and GSM are not decoded and load nothing), starting at the time it was loaded for, and
    /// plays it from RunAt's time on a clock: OnAudioStart, OnAudioTick every 100 ms with the
    /// current time, OnAudioEnd at the end of the loaded audio. SaveAs writes the audio as a WAV
    /// file. There is no sound device here, so Volume (MinVolume to MaxVolume) and Mute are kept
    /// but nothing is heard.
    /// </summary>
    public class SoundPlayer
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public const int SampleRate = 8000;
        public const int MinVolume = -10000;
        public const int MaxVolume = 0;
        private const int TickInterval = 100;

        private static SoundPlayer _instance;

        private readonly object _lock = new object();
        private MemoryStream _samples = new MemoryStream();
        private long _startTime;
        private long _position;
        private long _clockStarted;
        private long _positionAtStart;
        private bool _playing;
        private System.Threading.Timer _timer;
        private Control _owner;

        public event AudioEventHandler OnAudioStart;
        public event AudioEventHandler OnAudioEnd;
        public event AudioEventHandler OnAudioTick;

        public static SoundPlayer GetInstance()
        {
            if (_instance == null)
                _instance = new SoundPlayer();
            return _instance;
        }

        /// <summary> The control the player plays for. </summary>
        public void Init(Control owner)
        {
            _owner = owner;
        }

        public int Volume { get; set; }

        public bool Mute { get; set; }

        public bool Playing
        {
            get { lock (_lock) return _playing; }
        }

        public long StartTime
        {
            get { lock (_lock) return _startTime; }
        }

        /// <summary> The time after the last loaded sample. </summary>
        public long EndTime
        {
            get { lock (_lock) return _startTime + _samples.Length / 2 * 1000 / SampleRate; }
        }

        public long CurrentTime
        {
            get { lock (_lock) return currentTime(); }
        }

        private long currentTime()
        {
            if (!_playing)
                return _position;
            return _positionAtStart + (TimeUtils.NowAsLong - _clockStarted);
        }

        public void LoadByteArray(byte[] data, AUDIO_FRAME_SUB_TYPE type, long time)
        {
            LoadByteArray(data, type, time, false);
        }

        /// <summary>
        /// Replaces the loaded audio with this buffer recorded at time, or with more set appends
        /// it to the audio loaded so far.
        /// </summary>
        public void LoadByteArray(byte[] data, AUDIO_FRAME_SUB_TYPE type, long time, bool more)
        {
            byte[] pcm = decode(data, type);
            lock (_lock)
            {
                if (!more)
                {
                    _samples = new MemoryStream();
                    _startTime = time;
                    if (!_playing)
                        _position = time;
                }
                if (pcm != null)
                    _samples.Write(pcm, 0, pcm.Length);
            }
        }

        private static byte[] decode(byte[] data, AUDIO_FRAME_SUB_TYPE type)
        {
            if (data == null)
                return null;
            switch (type)
            {
                case AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW:
                case AUDIO_FRAME_SUB_TYPE.BYTES_ULAW_16:
                    byte[] pcm = new byte[data.Length * 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        short s = type == AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW ? alaw(data[i]) : ulaw(data[i]);
                        pcm[2 * i] = (byte)s;
                        pcm[2 * i + 1] = (byte)(s >> 8);
                    }
                    return pcm;
                case AUDIO_FRAME_SUB_TYPE.SUB_TYPE_MP3:
                case AUDIO_FRAME_SUB_TYPE.AVI_GSM_610:
                case AUDIO_FRAME_SUB_TYPE.BYTES_ULAW_16_ZIP:
                    _log.Info("[SoundPlayer.LoadByteArray] " + type + " is not decoded");
                    return null;
                default:
                    // 16 bit little-endian samples; an odd last byte is dropped.
                    byte[] raw = new byte[data.Length & ~1];
                    Array.Copy(data, raw, raw.Length);
                    return raw;
            }
        }

        /// <summary> G.711 A-law expansion. </summary>
        private static short alaw(byte b)
        {
            int a = b ^ 0x55;
            int t = (a & 0x0F) << 4;
            int seg = (a & 0x70) >> 4;
            if (seg == 0)
                t += 8;
            else
                t = (t + 0x108) << (seg - 1);
            return (short)((a & 0x80) != 0 ? t : -t);
        }

        /// <summary> G.711 u-law expansion. </summary>
        private static short ulaw(byte b)
        {
            int u = ~b;
            int t = (((u & 0x0F) << 3) + 0x84) << ((u & 0x70) >> 4);
            return (short)((u & 0x80) != 0 ? 0x84 - t : t - 0x84);
        }

        /// <summary> Plays from time (kept within the loaded audio). </summary>
        public void RunAt(long time)
        {
            lock (_lock)
            {
                long end = _startTime + _samples.Length / 2 * 1000 / SampleRate;
                _positionAtStart = Math.Max(_startTime, Math.Min(end, time));
                _clockStarted = TimeUtils.NowAsLong;
                _playing = true;
                if (_timer == null)
                    _timer = new System.Threading.Timer(tick);
                _timer.Change(TickInterval, TickInterval);
            }
            fire(OnAudioStart, time);
        }

        public Error Pause()
        {
            lock (_lock)
            {
                _position = currentTime();
                _playing = false;
                if (_timer != null)
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            return Error.OK;
        }

        /// <summary> Stops and forgets the loaded audio. </summary>
        public void Close()
        {
            Pause();
            lock (_lock)
            {
                _samples = new MemoryStream();
                _startTime = 0;
                _position = 0;
            }
        }

        private void tick(object state)
        {
            long now;
            bool ended = false;
            lock (_lock)
            {
                if (!_playing)
                    return;
                now = currentTime();
                long end = _startTime + _samples.Length / 2 * 1000 / SampleRate;
                if (now >= end)
                {
                    now = end;
                    _position = end;
                    _playing = false;
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    ended = true;
                }
            }
            fire(OnAudioTick, now);
            if (ended)
                fire(OnAudioEnd, now);
        }

        private void fire(AudioEventHandler handler, long time)
        {
            if (handler != null)
                Utilities.CallDelegate("[SoundPlayer.fire]", handler, this, new AudioEventArgs(time));
        }

        /// <summary> Writes the loaded audio as a WAV file (16 bit PCM, 8000 Hz, mono). </summary>
        public void SaveAs(string fileName)
        {
            byte[] pcm;
            lock (_lock)
                pcm = _samples.ToArray();
            using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
            {
                w.Write(new[] { 'R', 'I', 'F', 'F' });
                w.Write(36 + pcm.Length);
                w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(SampleRate);
                w.Write(SampleRate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(new[] { 'd', 'a', 't', 'a' });
                w.Write(pcm.Length);
                w.Write(pcm);
            }
        }
    }
}
