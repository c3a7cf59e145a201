/*
 * Describes uncompressed PCM audio for one channel at 8000 samples per second, using
 * DirectShowLib's predefined audio, PCM and WaveEx identifiers. Samples are variable in size, and
 * the bit depth follows the bitrate argument.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;


namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerDefaultPCMAudio : AudioHandler
    {
        public AudioHandlerDefaultPCMAudio(int MyGraphNumber)
        {
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
        }


        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see axsdk_autolipsync for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            mediaType.majorType = MediaType.Audio;
            mediaType.subType = MediaSubType.PCM;
            mediaType.formatType = FormatType.WaveEx;
            mediaType.fixedSizeSamples = false;
            mediaType.temporalCompression = false;
            mediaType.sampleSize = 200; //max size of Audio Buffer size in Axis Server

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)1;   //WAVE_FORMAT_PCM
            lFormatBlock.nChannels = (short)1;
            lFormatBlock.nSamplesPerSec = (int)8000; // 8000; (AudioChannel = 8kHz, nSamplesPerSecweird = bitrate * dataRateCorrection)
            lFormatBlock.nAvgBytesPerSec = (int)(2 * 8000);  //16000 with 16 bit
            // Example: a bitrate of 128 gives 16 bits and a block align of 2, and 64 gives 8 bits
            // and 1; nAvgBytesPerSec stays at 16000 either way.
            lFormatBlock.wBitsPerSample = (short)(bitrate/8);
            lFormatBlock.nBlockAlign = (short)(lFormatBlock.wBitsPerSample * lFormatBlock.nChannels / 8);
            lFormatBlock.cbSize = (short)0;  

            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx));
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            // false is passed because the newly allocated block holds no earlier structure to
            // release.
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, false);
            return mediaType;
        }
    }
}
