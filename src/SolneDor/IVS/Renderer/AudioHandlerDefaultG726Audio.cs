/*
 * Describes G.726 audio: GetAudioMediaType takes bits per sample from the bitrate argument, rounds
 * block alignment up to whole bytes, and packs a WaveFormatEx with no extension into CoTaskMem.
 * AudioHandler.SetMediaType applies and frees it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;

// Samples per second = 8000
// Bits per sample = 4
namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerDefaultG726Audio : AudioHandler
    {

        /// <summary>
        /// Sets the same limits as the base class: the queue drops frames at 40, and samples go out
        /// empty while fewer than 1 frame is queued.
        /// </summary>
        public AudioHandlerDefaultG726Audio(int MyGraphNumber)
        {
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
            this.MaximumSamplesInBuffer = 40;
            this.MinimumSamplesInBuffer = 1;
        }

        /// <summary>
        /// bitrate must be at least 8, or bits per sample becomes 0 and (0 + 7) / 8 makes block
        /// align 0 as well. Example: a bitrate of 16 gives 2 bits and (2 + 7) / 8 = 1.
        /// </summary>
        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see axsdk_autolipsync for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            Guid subTypeAudioCodec = new Guid("{00000045-0000-0010-8000-00AA00389B71}"); //G.726
            Guid majorTypeAudioCodec = new Guid("{73647561-0000-0010-8000-00AA00389B71}"); //MEDIATYPE_Audio
            Guid formatTypeAudioCodec = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");  //FORMAT_WaveFormatEx

            mediaType.majorType = majorTypeAudioCodec;
            mediaType.subType = subTypeAudioCodec;
            mediaType.formatType = formatTypeAudioCodec;
            mediaType.fixedSizeSamples = true;
            mediaType.temporalCompression = false;
            mediaType.sampleSize = 240;

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)0x45;   //G.726
            lFormatBlock.nChannels = (short)1;
            lFormatBlock.nSamplesPerSec = (int)8000; // 8000; (AudioChannel = 8kHz?, nSamplesPerSecweird = bitrate * dataRateCorrection)
            lFormatBlock.nAvgBytesPerSec = (int)4000;
            // A bitrate of 32 gives 4 bits per sample. Block align is rounded up to whole bytes,
            // so 4 * 1 bits gives 1.
            lFormatBlock.wBitsPerSample = (short)(bitrate / 8); //4
            lFormatBlock.nBlockAlign = (short)((lFormatBlock.wBitsPerSample * lFormatBlock.nChannels + 7) / 8);
            lFormatBlock.cbSize = (short)0;

            // Since cbSize is 0, formatSize covers only the structure, and no zero-filled
            // extension area is needed.
            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx));
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, true);
            return mediaType;
        }
    }
}
