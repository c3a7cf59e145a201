using System;
using System.IO;
using System.Linq;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.Globals;
using SolneDor.Tests.Cameras;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// The archive audio panels' player (SoundPlayer): the recorded audio it is handed, its clock,
    /// and the WAV file it saves.
    /// </summary>
    public class SoundPlayerTests : IDisposable
    {
        private readonly SoundPlayer player = SoundPlayer.GetInstance();
        private readonly string file = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.Audio." + Guid.NewGuid().ToString("N") + ".wav");

        public void Dispose()
        {
            player.Close();
            File.Delete(file);
        }

        private short[] savedSamples()
        {
            player.SaveAs(file);
            byte[] wav = File.ReadAllBytes(file);
            Assert.Equal("RIFF", new string(wav.Take(4).Select(b => (char)b).ToArray()));
            Assert.Equal("WAVE", new string(wav.Skip(8).Take(4).Select(b => (char)b).ToArray()));
            Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
            Assert.Equal(1, BitConverter.ToInt16(wav, 20));      // PCM
            Assert.Equal(1, BitConverter.ToInt16(wav, 22));      // mono
            Assert.Equal(8000, BitConverter.ToInt32(wav, 24));
            Assert.Equal(16, BitConverter.ToInt16(wav, 34));
            int length = BitConverter.ToInt32(wav, 40);
            Assert.Equal(wav.Length - 44, length);
            return Enumerable.Range(0, length / 2).Select(i => BitConverter.ToInt16(wav, 44 + 2 * i)).ToArray();
        }

        [Fact]
        public void ALawMuLawAndPcmAreSavedAsOneWavFile()
        {
            // G.711: A-law 0xD5/0x55 are +8/-8, 0x2A is the loudest negative; u-law 0xFF is 0, 0x00 the loudest negative.
            player.LoadByteArray(new byte[] { 0xD5, 0x55, 0x2A }, AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW, 1000);
            player.LoadByteArray(new byte[] { 0xFF, 0x00 }, AUDIO_FRAME_SUB_TYPE.BYTES_ULAW_16, 2000, true);
            player.LoadByteArray(BitConverter.GetBytes((short)1234).Concat(new byte[] { 9 }).ToArray(), AUDIO_FRAME_SUB_TYPE.AVI_PCM_16, 3000, true);

            Assert.Equal(new short[] { 8, -8, -32256, 0, -32124, 1234 }, savedSamples());
            Assert.Equal(1000, player.StartTime);

            // A new buffer without "more" replaces what was loaded.
            player.LoadByteArray(new byte[] { 0xD5 }, AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW, 5000);
            Assert.Equal(new short[] { 8 }, savedSamples());
            Assert.Equal(5000, player.StartTime);
        }

        [Fact]
        public void TheClockRunsThroughTheLoadedAudioAndStopsAtItsEnd()
        {
            // 2400 samples at 8000 Hz: 300 ms of silence from time 10000.
            player.LoadByteArray(Enumerable.Repeat((byte)0xD5, 2400).ToArray(), AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW, 10000);
            Assert.Equal(10300, player.EndTime);
            Assert.Equal(10000, player.CurrentTime);
            long started = -1, ended = -1;
            AudioEventHandler onStart = (s, e) => started = e.Time;
            AudioEventHandler onEnd = (s, e) => ended = e.Time;
            player.OnAudioStart += onStart;
            player.OnAudioEnd += onEnd;
            try
            {
                player.RunAt(10100);
                Assert.True(player.Playing);
                Assert.Equal(10100, started);
                // The end is raised after the clock has stopped.
                CameraFixture.WaitFor(() => System.Threading.Interlocked.Read(ref ended) != -1, 5000, "the end of the audio");
                Assert.False(player.Playing);
                Assert.Equal(10300, ended);
                Assert.Equal(10300, player.CurrentTime);

                // Paused, the clock stays where it was.
                player.RunAt(10000);
                Assert.Equal(Error.OK, player.Pause());
                long at = player.CurrentTime;
                Assert.InRange(at, 10000, 10300);
                System.Threading.Thread.Sleep(150);
                Assert.Equal(at, player.CurrentTime);
                Assert.False(player.Playing);
            }
            finally
            {
                player.OnAudioStart -= onStart;
                player.OnAudioEnd -= onEnd;
            }
        }
    }
}
