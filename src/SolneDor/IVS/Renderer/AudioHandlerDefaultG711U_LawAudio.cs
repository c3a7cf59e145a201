using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;

namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerDefaultG711U_LawAudio : AudioHandler
    {

        public AudioHandlerDefaultG711U_LawAudio(int MyGraphNumber)
        {
            // Synchronized wrapper around MyAudioBuffer. This wrapper is the list that the base
            // class reads and writes.
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
            // Caps the live queue at 40 packets. Further packets are discarded in PushNewSample.
            this.MaximumSamplesInBuffer = 40; //Max 2 seconds old data
            this.MinimumSamplesInBuffer = 1;
        }


        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see axsdk_autolipsync for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            Guid subTypeAudioCodec = new Guid("{827FA280-CDFC-11CF-9A9D-00AA00B7DAD1}"); //AxisMEDIASUBTYPE_RAW_MEDS
            Guid majorTypeAudioCodec = new Guid("{73647561-0000-0010-8000-00AA00389B71}"); //MEDIATYPE_Audio
            Guid formatTypeAudioCodec = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");  //GUID_NULL   KSDATAFORMAT_SPECIFIER_AUDIOINFO

            mediaType.majorType = majorTypeAudioCodec;
            mediaType.subType = subTypeAudioCodec;
            mediaType.formatType = formatTypeAudioCodec;
            mediaType.fixedSizeSamples = true;
            mediaType.temporalCompression = false;
            mediaType.sampleSize = 240; //max size of Audio Buffer size in Axis Server

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)0x1EF;   //Same All types ULAW, WAVE, DAVT and AAC
            lFormatBlock.nChannels = (short)1;
            lFormatBlock.nSamplesPerSec = (int)8000; // 8000; (AudioChannel = 8kHz, nSamplesPerSecweird = bitrate * dataRateCorrection)
            // Derived from bitrate. For example, a bitrate of 64 gives (64 / 8) * 1024 = 8192.
            // Integer division applies, so a bitrate below 8 gives 0.
            lFormatBlock.nAvgBytesPerSec = (int)((bitrate / 8) * 1024);
            // A bitrate of 64 gives 8 bits per sample, and the block align that follows is then 8
            // * 1 / 8 = 1 byte.
            lFormatBlock.wBitsPerSample = (short)(bitrate / 8);
            lFormatBlock.nBlockAlign = (short)(lFormatBlock.wBitsPerSample * lFormatBlock.nChannels / 8); //not in Axis System, should be set though to nBlockSize 
            lFormatBlock.cbSize = (short)18;  //Extension size

            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx)) + lFormatBlock.cbSize;
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.Copy(new byte[mediaType.formatSize], 0, mediaType.formatPtr, mediaType.formatSize);
            // The format block is allocated with AllocCoTaskMem, so the caller must free it
            // through DsUtils.FreeAMMediaType.
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, true);
            return mediaType;
        }
    }
}
