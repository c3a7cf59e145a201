using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;

namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerAxisG726Audio : AudioHandler
    {
        public AudioHandlerAxisG726Audio(int MyGraphNumber)
        {
            // Synchronized wrapper around MyAudioBuffer. This handler keeps the base queue limits.
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
        }


        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see axsdk_autolipsync for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            // The subtype GUID carries format tag 0x2EF in its first field, matching wFormatTag
            // below.
            Guid subTypeAudioCodec = new Guid("{000002EF-0000-0010-8000-00AA00389B71}"); //AxisMEDIASUBTYPE_RAW_MEDS
            Guid majorTypeAudioCodec = new Guid("{73647561-0000-0010-8000-00AA00389B71}"); //MEDIATYPE_Audio
            Guid formatTypeAudioCodec = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");  //GUID_NULL   KSDATAFORMAT_SPECIFIER_AUDIOINFO

            mediaType.majorType = majorTypeAudioCodec;
            mediaType.subType = subTypeAudioCodec;
            mediaType.formatType = formatTypeAudioCodec;
            mediaType.fixedSizeSamples = true;
            mediaType.temporalCompression = false;
            mediaType.sampleSize = 240; //max size of Audio Buffer size in Axis Server

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)0x2EF;   //WAVE_FORMAT_AXQ-G726-16
            lFormatBlock.nChannels = (short)1;
            // Declared as 4000 samples per second, even though the existing comment mentions 8000.
            lFormatBlock.nSamplesPerSec = (int)4000; // 8000; (AudioChannel = 8kHz, nSamplesPerSecweird = bitrate * dataRateCorrection)
            lFormatBlock.nAvgBytesPerSec = (int)16000; //Hard coded in axis system
            // A bitrate of 16 gives 2 bits per sample, so the block align below is rounded up to
            // a whole byte.
            lFormatBlock.wBitsPerSample = (short)(bitrate / 8);
            lFormatBlock.nBlockAlign = (short)((lFormatBlock.wBitsPerSample * lFormatBlock.nChannels + 7) / 8); //not in Axis System, should be set though to nBlockSize 
            lFormatBlock.cbSize = (short)18;  //Extension size

            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx)) + lFormatBlock.cbSize;
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.Copy(new byte[mediaType.formatSize], 0, mediaType.formatPtr, mediaType.formatSize);
            // Allocated with AllocCoTaskMem, and freed by the caller through
            // DsUtils.FreeAMMediaType.
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, true);
            return mediaType;
        }
    }
}
