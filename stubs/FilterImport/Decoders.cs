// Stand-in for FilterImport, the imported coclasses of the native DirectShow filters the renderer
// (017) creates (decoders, converters, renderers, multiplexers, file writer, scaler), which can't
// be had here. Built on the DirectShowLib stand-in's filter machinery. No codec is present: a video
// decoder hands on one black RGB24 frame of the stream's size per compressed frame, an audio
// decoder 16-bit PCM silence (two bytes per input byte); their settings are kept, not applied.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DirectShowLib;
using DirectShowLib.StandIn;

namespace FilterImport
{
    /// <summary> The decoders' settings interface (values by setting id). </summary>
    public interface IModuleConfig
    {
        int SetValue(ref Guid pParamID, ref object pValue);
        int CommitChanges(out object pReason);
    }

    public abstract class VideoDecoder : TransformFilter, IModuleConfig
    {
        private readonly Dictionary<Guid, object> values = new Dictionary<Guid, object>();
        private int frameSize;

        public int SetValue(ref Guid pParamID, ref object pValue)
        {
            lock (values)
                values[pParamID] = pValue;
            return 0;
        }

        public int CommitChanges(out object pReason)
        {
            pReason = null;
            return 0;
        }

        /// <summary> Output: uncompressed RGB24 frames of the input's width and height. </summary>
        public override void InputConnected(Pin input)
        {
            VideoInfoHeader vih = MediaTypes.VideoInfo(input.MediaType) ?? new VideoInfoHeader();
            int w = vih.BmiHeader.Width, h = Math.Abs(vih.BmiHeader.Height);
            frameSize = w * h * 3;
            vih.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
            vih.BmiHeader.Height = h;
            vih.BmiHeader.Planes = 1;
            vih.BmiHeader.BitCount = 24;
            vih.BmiHeader.Compression = 0;
            vih.BmiHeader.ImageSize = frameSize;
            AMMediaType mt = new AMMediaType();
            mt.majorType = MediaType.Video;
            mt.subType = MediaSubType.RGB24;
            mt.formatType = FormatType.VideoInfo;
            mt.fixedSizeSamples = true;
            mt.sampleSize = frameSize;
            mt.formatSize = Marshal.SizeOf(vih);
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(vih, mt.formatPtr, false);
            foreach (Pin o in Outputs())
                o.SetMediaType(mt);
            DsUtils.FreeAMMediaType(mt);
        }

        protected override byte[] Transform(byte[] input)
        {
            return new byte[frameSize];
        }
    }

    public class MainConceptMPEG4Decoder : VideoDecoder { }
    public class MainConceptH264Decoder : VideoDecoder { }
    public class MainConceptH264DecoderEx : VideoDecoder { }
    public class ffdShowDecoder : VideoDecoder { }
    public class DivXDecoder : VideoDecoder { }

    /// <summary> Filters that hand their samples on as they are. </summary>
    public class PassThroughFilter : TransformFilter
    {
        protected override byte[] Transform(byte[] input)
        {
            return input;
        }
    }

    public class MainConceptFieldConverter : PassThroughFilter { }
    public class DSColorSpaceConverter : PassThroughFilter { }

    public abstract class AudioDecoder : TransformFilter
    {
        /// <summary> Output: 8 kHz mono 16-bit PCM. </summary>
        public override void InputConnected(Pin input)
        {
            WaveFormatEx wf = new WaveFormatEx();
            wf.wFormatTag = 1;
            wf.nChannels = 1;
            wf.nSamplesPerSec = 8000;
            wf.wBitsPerSample = 16;
            wf.nBlockAlign = 2;
            wf.nAvgBytesPerSec = 16000;
            AMMediaType mt = new AMMediaType();
            mt.majorType = MediaType.Audio;
            mt.subType = MediaSubType.PCM;
            mt.formatType = FormatType.WaveEx;
            mt.fixedSizeSamples = true;
            mt.sampleSize = 2;
            mt.formatSize = Marshal.SizeOf(wf);
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(wf, mt.formatPtr, false);
            foreach (Pin o in Outputs())
                o.SetMediaType(mt);
            DsUtils.FreeAMMediaType(mt);
        }

        protected override byte[] Transform(byte[] input)
        {
            return new byte[input.Length * 2];
        }
    }

    public class G711AudioDecoder : AudioDecoder { }
    public class SharpG726AudioDecoder : AudioDecoder { }
    public class MainConceptAACAudioDecoder : AudioDecoder { }

    public class NullRenderer : NullRendererFilter { }
    public class VideoRendererOld : VideoRendererFilter { }
    public class VideoRenderer7 : VideoRendererFilter { }
    public class VideoRenderer9 : VideoRendererFilter { }
    public class EnhancedVideoRenderer : VideoRendererFilter { }
}
