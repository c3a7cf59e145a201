// Stand-in for DirectShowLib: the filter, pin and media sample machinery behind the stand-in graph
// (FilterGraph.cs). It is not part of DirectShowLib's API; the other filter stand-ins
// (GenericSampleSourceFilter, FilterImport) build their filters on it. Samples are pushed
// downstream synchronously on the thread of the source filter that made them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DirectShowLib.StandIn
{
    /// <summary> Media type helpers of the stand-in filters. </summary>
    public static class MediaTypes
    {
        /// <summary> Copies src into dst, the format block into a block of its own. </summary>
        public static void Copy(AMMediaType src, AMMediaType dst)
        {
            dst.majorType = src.majorType;
            dst.subType = src.subType;
            dst.fixedSizeSamples = src.fixedSizeSamples;
            dst.temporalCompression = src.temporalCompression;
            dst.sampleSize = src.sampleSize;
            dst.formatType = src.formatType;
            dst.unkPtr = IntPtr.Zero;
            dst.formatSize = src.formatSize;
            dst.formatPtr = IntPtr.Zero;
            if (src.formatSize > 0 && src.formatPtr != IntPtr.Zero)
            {
                byte[] block = new byte[src.formatSize];
                Marshal.Copy(src.formatPtr, block, 0, block.Length);
                dst.formatPtr = Marshal.AllocCoTaskMem(block.Length);
                Marshal.Copy(block, 0, dst.formatPtr, block.Length);
            }
        }

        /// <summary> The video header of a VideoInfo format block, or null. </summary>
        public static VideoInfoHeader VideoInfo(AMMediaType mt)
        {
            if (mt == null || mt.formatType != FormatType.VideoInfo || mt.formatPtr == IntPtr.Zero || mt.formatSize < Marshal.SizeOf(typeof(VideoInfoHeader)))
                return null;
            VideoInfoHeader vih = new VideoInfoHeader();
            Marshal.PtrToStructure(mt.formatPtr, vih);
            return vih;
        }
    }

    public class Pin : IPin
    {
        public readonly Filter Owner;
        public readonly PinDirection Direction;
        public readonly string Name;
        /// <summary> The pin at the other end of the connection, or null. </summary>
        public Pin Connected { get; internal set; }
        /// <summary> The media type on this pin (this pin's own copy), or null while unknown. </summary>
        public AMMediaType MediaType { get; protected internal set; }

        public Pin(Filter owner, PinDirection direction, string name)
        {
            Owner = owner;
            Direction = direction;
            Name = name;
        }

        public int QueryPinInfo(out PinInfo pInfo)
        {
            pInfo = new PinInfo();
            pInfo.filter = Owner;
            pInfo.dir = Direction;
            pInfo.name = Name;
            return HResult.S_OK;
        }

        public int ConnectionMediaType(AMMediaType pmt)
        {
            if (Connected == null || MediaType == null)
                return HResult.VFW_E_NOT_CONNECTED;
            MediaTypes.Copy(MediaType, pmt);
            return HResult.S_OK;
        }

        /// <summary> Sets this pin's media type to a copy of mt (null clears it). </summary>
        public void SetMediaType(AMMediaType mt)
        {
            if (MediaType != null)
                DsUtils.FreeAMMediaType(MediaType);
            MediaType = null;
            if (mt != null)
            {
                AMMediaType copy = new AMMediaType();
                MediaTypes.Copy(mt, copy);
                MediaType = copy;
            }
        }

        /// <summary> Hands a sample to the filter downstream of this output pin. </summary>
        public void Deliver(MediaSample sample)
        {
            Pin to = Connected;
            if (to != null)
                to.Owner.Receive(to, sample);
        }

        public void DeliverEndOfStream()
        {
            Pin to = Connected;
            if (to != null)
                to.Owner.EndOfStream(to);
        }
    }

    /// <summary> A filter of the stand-in graph. By default it passes samples on unchanged. </summary>
    public abstract class Filter : IBaseFilter
    {
        public readonly List<Pin> Pins = new List<Pin>();
        private int received;

        /// <summary> The graph this filter was added to, and its name there. </summary>
        public FilterGraph Graph { get; internal set; }
        public string Name { get; internal set; }

        /// <summary> Samples that reached this filter's input pins. </summary>
        public int ReceivedSamples
        {
            get { return received; }
        }

        protected Pin AddPin(Pin pin)
        {
            Pins.Add(pin);
            return pin;
        }

        public int SetSyncSource(IReferenceClock pClock)
        {
            return HResult.S_OK;
        }

        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo();
            pInfo.achName = Name;
            pInfo.pGraph = Graph;
            return HResult.S_OK;
        }

        protected IEnumerable<Pin> Outputs()
        {
            foreach (Pin p in Pins)
            {
                if (p.Direction == PinDirection.Output)
                    yield return p;
            }
        }

        internal bool IsRenderer
        {
            get
            {
                bool input = false;
                foreach (Pin p in Pins)
                {
                    if (p.Direction == PinDirection.Output)
                        return false;
                    input |= p.Connected != null;
                }
                return input;
            }
        }

        /// <summary> Whether the input pin takes a connection of this media type. </summary>
        public virtual bool Accepts(Pin input, AMMediaType mt)
        {
            return true;
        }

        /// <summary> Called once an input pin is connected; outputs take the input's type. </summary>
        public virtual void InputConnected(Pin input)
        {
            foreach (Pin o in Outputs())
                o.SetMediaType(input.MediaType);
        }

        internal void Receive(Pin input, MediaSample sample)
        {
            System.Threading.Interlocked.Increment(ref received);
            Process(input, sample);
        }

        /// <summary> Works on one sample that reached an input pin. </summary>
        protected virtual void Process(Pin input, MediaSample sample)
        {
            foreach (Pin o in Outputs())
                o.Deliver(sample);
        }

        public virtual void EndOfStream(Pin input)
        {
            bool any = false;
            foreach (Pin o in Outputs())
            {
                any = true;
                o.DeliverEndOfStream();
            }
            if (!any && Graph != null)
                Graph.RendererEnded(this);
        }

        public virtual void Run()
        {
        }

        public virtual void Stop()
        {
        }
    }

    /// <summary> A media sample over a buffer of native memory that its maker owns. </summary>
    public class MediaSample : IMediaSample
    {
        private readonly IntPtr buffer;
        private readonly int size;
        private int actual;

        public long TimeStart;
        public long TimeEnd;
        public bool HasTime;
        public bool SyncPoint;
        public bool Preroll;
        public bool Discontinuity;

        public MediaSample(IntPtr buffer, int size)
        {
            this.buffer = buffer;
            this.size = size;
        }

        public int GetPointer(out IntPtr ppBuffer)
        {
            ppBuffer = buffer;
            return HResult.S_OK;
        }

        public int GetSize()
        {
            return size;
        }

        public int GetActualDataLength()
        {
            return actual;
        }

        public int SetActualDataLength(int len)
        {
            if (len < 0 || len > size)
                return HResult.E_FAIL;
            actual = len;
            return HResult.S_OK;
        }

        public int SetTime(DsLong pTimeStart, DsLong pTimeEnd)
        {
            HasTime = pTimeStart != null;
            TimeStart = HasTime ? (long)pTimeStart : 0;
            TimeEnd = pTimeEnd != null ? (long)pTimeEnd : TimeStart;
            return HResult.S_OK;
        }

        public int SetMediaTime(DsLong pTimeStart, DsLong pTimeEnd)
        {
            return HResult.S_OK;
        }

        public int SetSyncPoint(bool bIsSyncPoint)
        {
            SyncPoint = bIsSyncPoint;
            return HResult.S_OK;
        }

        public int SetPreroll(bool bIsPreroll)
        {
            Preroll = bIsPreroll;
            return HResult.S_OK;
        }

        public int SetDiscontinuity(bool bDiscontinuity)
        {
            Discontinuity = bDiscontinuity;
            return HResult.S_OK;
        }

        /// <summary> The sample's data bytes. </summary>
        public byte[] ToArray()
        {
            byte[] data = new byte[actual];
            Marshal.Copy(buffer, data, 0, actual);
            return data;
        }

        /// <summary> Gives another sample this sample's times and flags. </summary>
        public void CopyPropertiesTo(MediaSample other)
        {
            other.TimeStart = TimeStart;
            other.TimeEnd = TimeEnd;
            other.HasTime = HasTime;
            other.SyncPoint = SyncPoint;
            other.Preroll = Preroll;
            other.Discontinuity = Discontinuity;
        }
    }

    /// <summary>
    /// A filter that makes a new output sample per input sample; the output buffer is kept and
    /// reused between samples.
    /// </summary>
    public abstract class TransformFilter : Filter
    {
        private IntPtr outBuffer = IntPtr.Zero;
        private int outSize;

        protected TransformFilter()
        {
            AddPin(new Pin(this, PinDirection.Input, "In"));
            AddPin(new Pin(this, PinDirection.Output, "Out"));
        }

        /// <summary> The output bytes for one input sample, or null to send nothing on. </summary>
        protected abstract byte[] Transform(byte[] input);

        protected override void Process(Pin input, MediaSample sample)
        {
            if (sample.GetActualDataLength() == 0)
                return;
            byte[] data = Transform(sample.ToArray());
            if (data == null)
                return;
            lock (this)
            {
                if (outSize < data.Length)
                {
                    if (outBuffer != IntPtr.Zero)
                        Marshal.FreeHGlobal(outBuffer);
                    outBuffer = Marshal.AllocHGlobal(data.Length);
                    outSize = data.Length;
                }
                Marshal.Copy(data, 0, outBuffer, data.Length);
                MediaSample o = new MediaSample(outBuffer, outSize);
                sample.CopyPropertiesTo(o);
                o.SetActualDataLength(data.Length);
                foreach (Pin p in Outputs())
                    p.Deliver(o);
            }
        }

        ~TransformFilter()
        {
            if (outBuffer != IntPtr.Zero)
                Marshal.FreeHGlobal(outBuffer);
        }
    }

    /// <summary> A renderer with one input that throws its samples away. </summary>
    public class NullRendererFilter : Filter
    {
        public NullRendererFilter()
        {
            AddPin(new Pin(this, PinDirection.Input, "In"));
        }
    }

    /// <summary>
    /// The video renderer: it keeps the last frame it got and the window settings it was given
    /// (there is no window to draw in), and answers the graph's IVideoWindow and IBasicVideo.
    /// </summary>
    public class VideoRendererFilter : Filter
    {
        private byte[] lastFrame;
        internal IntPtr Owner;
        internal WindowStyle Style;
        internal OABool Visible;
        internal int Left, Top, Width, Height;
        internal int SrcLeft, SrcTop, SrcWidth = -1, SrcHeight = -1;

        public VideoRendererFilter()
        {
            AddPin(new Pin(this, PinDirection.Input, "In"));
        }

        protected override void Process(Pin input, MediaSample sample)
        {
            lastFrame = sample.ToArray();
        }

        internal BitmapInfoHeader Header()
        {
            VideoInfoHeader vih = MediaTypes.VideoInfo(Pins[0].MediaType);
            return vih == null ? new BitmapInfoHeader() : vih.BmiHeader;
        }

        /// <summary> The last frame as a 32-bit bottom-up DIB (header and pixels). </summary>
        internal byte[] CurrentImage()
        {
            BitmapInfoHeader h = Header();
            int w = h.Width, ht = Math.Abs(h.Height), bpp = h.BitCount / 8;
            byte[] frame = lastFrame;
            if (frame == null || bpp < 3 || frame.Length < w * ht * bpp)
                return null;
            byte[] dib = new byte[40 + w * ht * 4];
            BitConverter.GetBytes(40).CopyTo(dib, 0);
            BitConverter.GetBytes(w).CopyTo(dib, 4);
            BitConverter.GetBytes(ht).CopyTo(dib, 8);
            BitConverter.GetBytes((short)1).CopyTo(dib, 12);
            BitConverter.GetBytes((short)32).CopyTo(dib, 14);
            for (int i = 0; i < w * ht; i++)
            {
                dib[40 + i * 4] = frame[i * bpp];
                dib[40 + i * 4 + 1] = frame[i * bpp + 1];
                dib[40 + i * 4 + 2] = frame[i * bpp + 2];
            }
            return dib;
        }
    }

    /// <summary> The audio renderer: it plays nothing and keeps the volume it was given. </summary>
    public class AudioRendererFilter : Filter
    {
        internal int Volume;

        public AudioRendererFilter()
        {
            AddPin(new Pin(this, PinDirection.Input, "In"));
        }
    }
}
