// Stand-in for FilterImport: the export filters (multiplexers, file writer, scaler, stream
// combiner). The multiplexers and the combiner hand every sample of every input on to their one
// output; the file writer appends the bytes it gets to its file (no container is written); the
// scaler resizes RGB24 frames (nearest pixel) to the target size it was given.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using DirectShowLib;
using DirectShowLib.StandIn;

namespace FilterImport
{
    public interface ISettingsInterface
    {
        int SetParameter(string type, string value);
    }

    /// <summary> A filter with several inputs whose samples all go to its one output. </summary>
    public abstract class MultiplexingFilter : Filter
    {
        protected MultiplexingFilter(int inputs)
        {
            for (int i = 0; i < inputs; i++)
                AddPin(new Pin(this, PinDirection.Input, "Input " + i));
            AddPin(new Pin(this, PinDirection.Output, "Output"));
        }

        public override void InputConnected(Pin input)
        {
            if (input == Pins[0])
                base.InputConnected(input);
        }
    }

    public class AviMux : MultiplexingFilter, IConfigAviMux, IConfigInterleaving
    {
        internal int MasterStream = -1;
        internal bool OldIndex;
        internal InterleavingMode Mode;

        public AviMux() : base(2) { }

        public int SetMasterStream(int iStream)
        {
            MasterStream = iStream;
            return 0;
        }

        public int SetOutputCompatibilityIndex(bool fOldIndex)
        {
            OldIndex = fOldIndex;
            return 0;
        }

        public int put_Mode(InterleavingMode mode)
        {
            Mode = mode;
            return 0;
        }
    }

    public class VP8Mux : MultiplexingFilter
    {
        public VP8Mux() : base(2) { }
    }

    public class SolneDorStreamCombineFilter : MultiplexingFilter
    {
        public SolneDorStreamCombineFilter() : base(8) { }
    }

    public class FileWriter : Filter, IFileSinkFilter
    {
        private string fileName;

        public FileWriter()
        {
            AddPin(new Pin(this, PinDirection.Input, "in"));
        }

        public int SetFileName(string pszFileName, AMMediaType pmt)
        {
            fileName = pszFileName;
            return 0;
        }

        public int GetCurFile(out string pszFileName, AMMediaType pmt)
        {
            pszFileName = fileName;
            return fileName == null ? unchecked((int)0x80004005) : 0;
        }

        public override void Run()
        {
            if (fileName != null)
                File.WriteAllBytes(fileName, new byte[0]);
        }

        protected override void Process(Pin input, MediaSample sample)
        {
            if (fileName == null)
                return;
            byte[] data = sample.ToArray();
            using (FileStream fs = new FileStream(fileName, FileMode.Append, FileAccess.Write))
                fs.Write(data, 0, data.Length);
        }
    }

    public class CSIR_RTVC_ScaleFilter : TransformFilter, ISettingsInterface
    {
        private int targetWidth, targetHeight, width, height;

        public int SetParameter(string type, string value)
        {
            int v;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) || v < 0)
                return unchecked((int)0x80070057);
            if (type == "targetwidth")
                targetWidth = v;
            else if (type == "targetheight")
                targetHeight = v;
            else
                return unchecked((int)0x80070057);
            return 0;
        }

        /// <summary> Takes RGB24 frames; hands on RGB24 frames of the target size. </summary>
        public override bool Accepts(Pin input, AMMediaType mt)
        {
            return mt.subType == MediaSubType.RGB24 && MediaTypes.VideoInfo(mt) != null;
        }

        public override void InputConnected(Pin input)
        {
            VideoInfoHeader vih = MediaTypes.VideoInfo(input.MediaType);
            width = vih.BmiHeader.Width;
            height = Math.Abs(vih.BmiHeader.Height);
            if (targetWidth > 0)
                vih.BmiHeader.Width = targetWidth;
            if (targetHeight > 0)
                vih.BmiHeader.Height = targetHeight;
            vih.BmiHeader.ImageSize = vih.BmiHeader.Width * Math.Abs(vih.BmiHeader.Height) * 3;
            AMMediaType mt = new AMMediaType();
            MediaTypes.Copy(input.MediaType, mt);
            mt.sampleSize = vih.BmiHeader.ImageSize;
            Marshal.StructureToPtr(vih, mt.formatPtr, false);
            foreach (Pin o in Outputs())
                o.SetMediaType(mt);
            DsUtils.FreeAMMediaType(mt);
        }

        protected override byte[] Transform(byte[] input)
        {
            int tw = targetWidth > 0 ? targetWidth : width, th = targetHeight > 0 ? targetHeight : height;
            if (input.Length < width * height * 3)
                return null;
            byte[] output = new byte[tw * th * 3];
            for (int y = 0; y < th; y++)
            {
                int sy = y * height / th;
                for (int x = 0; x < tw; x++)
                    Buffer.BlockCopy(input, (sy * width + x * width / tw) * 3, output, (y * tw + x) * 3, 3);
            }
            return output;
        }
    }
}
