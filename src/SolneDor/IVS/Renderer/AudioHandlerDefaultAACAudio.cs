/*
 * Describes raw AAC audio for the graph: GetAudioMediaType fills an AMMediaType with a
 * WaveFormatEx block for one channel at 8000 samples per second, which AudioHandler.SetMediaType
 * applies and then frees. All queuing, pacing and timing is inherited.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;

namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerDefaultAACAudio : AudioHandler
    {
        /// <summary>
        /// Makes the synchronized wrapper the shared queue and keeps the base buffer limits of 40
        /// and 1.
        /// </summary>
        public AudioHandlerDefaultAACAudio(int MyGraphNumber)
        {
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
        }

        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see axsdk_autolipsync for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            Guid subTypeAudioCodec = new Guid("{000000FF-0000-0010-8000-00AA00389B71}"); //MEDIASUBTYPE_RAW_AAC1
            Guid majorTypeAudioCodec = new Guid("{73647561-0000-0010-8000-00AA00389B71}"); //MEDIATYPE_Audio
            Guid formatTypeAudioCodec = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");  //FORMAT_WaveFormatEx

            mediaType.majorType = majorTypeAudioCodec;
            mediaType.subType = subTypeAudioCodec;
            mediaType.formatType = formatTypeAudioCodec;
            mediaType.fixedSizeSamples = true;
            // The only handler here that marks its samples as temporally compressed.
            mediaType.temporalCompression = true;
            mediaType.sampleSize = 926; //(926 if mono, 1852 if stereo,  96005 in m_aviHeader and 16000 in m_audioHeader
            mediaType.unkPtr = IntPtr.Zero;

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)0xFF;   //RAW AAC
            lFormatBlock.nChannels = (short)1;
            lFormatBlock.nSamplesPerSec = (int)8000; // 8000; (AudioChannel = 8kHz, nSamplesPerSecweird = bitrate * dataRateCorrection)
            lFormatBlock.nAvgBytesPerSec = (int)32000; 
            lFormatBlock.wBitsPerSample = (short)16; //(m_aviHeader16 bit sample, 16 bit block align
            // 16 bits times 1 channel / 8 gives a block align of 2 bytes.
            lFormatBlock.nBlockAlign = (short)(lFormatBlock.wBitsPerSample * lFormatBlock.nChannels / 8);
            lFormatBlock.cbSize = (short)0;  //Extension size

            // With cbSize 0 no extension bytes follow, so the block is just the WaveFormatEx
            // structure written straight into CoTaskMem, which FreeAMMediaType releases.
            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx));
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, true);
            return mediaType;
        }
    }
}
