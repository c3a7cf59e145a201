using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;


namespace SolneDor.IVS.Renderer
{
    public class AudioHandlerIMA_ADPCMAudio : AudioHandler
    {
        public AudioHandlerIMA_ADPCMAudio(int MyGraphNumber)
        {
            // Synchronized wrapper around MyAudioBuffer. This handler keeps the base queue limits.
            this.mySyncdAudioBuffer = ArrayList.Synchronized(this.MyAudioBuffer);
            this.MyAudioNumber = MyGraphNumber;
        }


        internal override AMMediaType GetAudioMediaType(short bitrate)
        {//see http://msdn.microsoft.com/en-us/library/windows/desktop/dd390672(v=VS.85).aspx for complete extension of this

            AMMediaType mediaType = new AMMediaType();
            mediaType.majorType = MediaType.Audio;
            // This GUID is assigned to mediaType.subType.
            Guid subTypeAudioCodec = new Guid("{34616D69-0000-0010-8000-00AA00389B71}"); //FOURCCMAP MEDIASUBTYPE_IMA_ADPCM
            mediaType.subType = subTypeAudioCodec;
            mediaType.formatType = FormatType.WaveEx;
            mediaType.fixedSizeSamples = true;
            mediaType.temporalCompression = false;

            WaveFormatEx lFormatBlock = new WaveFormatEx();
            lFormatBlock.wFormatTag = (short)0x11;  //USED: WAVE_FORMAT_IMA_ADPCM
            lFormatBlock.nChannels = (short)1; 
            lFormatBlock.nSamplesPerSec = (int)8000; // 8000; (AudioChannel = 8kHz)
            lFormatBlock.nAvgBytesPerSec = (int)(2 * 8000);  //16000 with 16 bit
            lFormatBlock.wBitsPerSample = (short)(bitrate / 8); // 8 bit samples
            lFormatBlock.nBlockAlign = (short)(lFormatBlock.wBitsPerSample * lFormatBlock.nChannels / 8);
            // Declares 32 extension bytes. formatSize covers the WaveFormatEx plus these bytes,
            // which are zero-filled.
            lFormatBlock.cbSize = (short)32;  //extra size should be at least 32

            mediaType.formatSize = Marshal.SizeOf(typeof(WaveFormatEx)) + lFormatBlock.cbSize;
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.Copy(new byte[mediaType.formatSize], 0, mediaType.formatPtr, mediaType.formatSize);
            // fDeleteOld is false here because the block was freshly allocated and holds no
            // earlier structure.
            Marshal.StructureToPtr(lFormatBlock, mediaType.formatPtr, false);

            return mediaType;
        }
    }
}
