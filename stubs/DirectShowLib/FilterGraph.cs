// Stand-in for DirectShowLib's FilterGraph and SampleGrabber coclasses. The graph records the
// filters added and the pins connected, renders an open pin into a free input of a filter in the
// graph or else into a default renderer, runs and stops its source filters, and queues the events
// its filters raise. IVideoWindow, IBasicVideo and IBasicAudio are answered by its renderers
// (StandIn.cs); there is no window to draw in.
using System;
using System.Collections.Generic;
using System.Threading;
using DirectShowLib.StandIn;

namespace DirectShowLib
{
    public class FilterGraph : IFilterGraph2, IMediaControl, IMediaEvent, IMediaFilter, IVideoWindow, IBasicVideo, IBasicAudio
    {
        private static readonly List<WeakReference> created = new List<WeakReference>();
        private readonly List<Filter> filters = new List<Filter>();
        private readonly List<string> connections = new List<string>();
        private readonly Queue<EventCode> events = new Queue<EventCode>();
        private readonly HashSet<Filter> endedRenderers = new HashSet<Filter>();
        private bool running;

        public FilterGraph()
        {
            lock (created)
            {
                created.RemoveAll(w => !w.IsAlive);
                created.Add(new WeakReference(this));
            }
        }

        #region what a test reads

        /// <summary> Graphs made in this process and still in use, oldest first. </summary>
        public static FilterGraph[] Created
        {
            get
            {
                lock (created)
                    return created.ConvertAll(w => (FilterGraph)w.Target).FindAll(g => g != null).ToArray();
            }
        }

        /// <summary> The names the filters were added under, in the order added. </summary>
        public string[] FilterNames
        {
            get { lock (filters) return filters.ConvertAll(f => f.Name).ToArray(); }
        }

        /// <summary> "output filter -> input filter", one per connection made. </summary>
        public string[] Connections
        {
            get { lock (filters) return connections.ToArray(); }
        }

        public bool Running
        {
            get { return running; }
        }

        #endregion

        #region IFilterGraph2

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            Filter f = pFilter as Filter;
            if (f == null)
                return HResult.E_POINTER;
            lock (filters)
            {
                if (f.Graph != null)
                    return HResult.E_FAIL;
                f.Graph = this;
                f.Name = pName;
                filters.Add(f);
            }
            return HResult.S_OK;
        }

        public int FindFilterByName(string pName, out IBaseFilter ppFilter)
        {
            lock (filters)
                ppFilter = filters.Find(f => f.Name == pName);
            return ppFilter != null ? HResult.S_OK : HResult.VFW_E_NOT_FOUND;
        }

        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            Pin output = ppinOut as Pin, input = ppinIn as Pin;
            if (output == null || input == null)
                return HResult.E_POINTER;
            lock (filters)
            {
                if (output.Owner.Graph != this || input.Owner.Graph != this)
                    return HResult.VFW_E_NOT_IN_GRAPH;
                if (output.Direction != PinDirection.Output || input.Direction != PinDirection.Input)
                    return HResult.E_FAIL;
                if (output.Connected != null || input.Connected != null)
                    return HResult.VFW_E_ALREADY_CONNECTED;
                if (output.MediaType == null)
                    return HResult.VFW_E_NOT_CONNECTED;
                if (!input.Owner.Accepts(input, output.MediaType))
                    return HResult.VFW_E_TYPE_NOT_ACCEPTED;
                output.Connected = input;
                input.Connected = output;
                input.SetMediaType(output.MediaType);
                connections.Add(output.Owner.Name + " -> " + input.Owner.Name);
            }
            input.Owner.InputConnected(input);
            return HResult.S_OK;
        }

        /// <summary>
        /// Ends the chain at an open output pin. As DirectShow's intelligent connect does, a free
        /// input pin of a filter already in the graph that takes the pin's type comes first (the
        /// open outputs of that filter are rendered in turn); else the default renderer of its kind.
        /// </summary>
        public int Render(IPin ppinOut)
        {
            Pin output = ppinOut as Pin;
            if (output == null || output.MediaType == null)
                return HResult.E_POINTER;
            if (output.Connected != null)
                return HResult.VFW_E_ALREADY_CONNECTED;
            Filter[] all;
            lock (filters)
                all = filters.ToArray();
            foreach (Filter f in all)
            {
                Pin free = f == output.Owner ? null : f.Pins.Find(p => p.Direction == PinDirection.Input && p.Connected == null);
                if (free == null || Connect(output, free) != HResult.S_OK)
                    continue;
                foreach (Pin o in f.Pins.FindAll(p => p.Direction == PinDirection.Output && p.Connected == null))
                {
                    int rendered = Render(o);
                    if (rendered < 0)
                        return rendered;
                }
                return HResult.S_OK;
            }
            Filter renderer;
            string name;
            if (output.MediaType.majorType == MediaType.Video)
            {
                renderer = new VideoRendererFilter();
                name = "Video Renderer";
            }
            else if (output.MediaType.majorType == MediaType.Audio)
            {
                renderer = new AudioRendererFilter();
                name = "Audio Renderer";
            }
            else
            {
                return HResult.VFW_E_CANNOT_RENDER;
            }
            int hr = AddFilter(renderer, name);
            return hr < 0 ? hr : Connect(output, renderer.Pins[0]);
        }

        /// <summary> Source filters from files: no file source exists here. </summary>
        public int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter)
        {
            ppFilter = null;
            return HResult.VFW_E_NOT_FOUND;
        }

        public int Abort()
        {
            return Stop();
        }

        #endregion

        #region IMediaControl, IMediaFilter

        public int Run()
        {
            Filter[] all;
            lock (filters)
            {
                if (running)
                    return HResult.S_OK;
                running = true;
                endedRenderers.Clear();
                all = filters.ToArray();
            }
            foreach (Filter f in all)
                f.Run();
            return HResult.S_OK;
        }

        public int Stop()
        {
            Filter[] all;
            lock (filters)
            {
                running = false;
                all = filters.ToArray();
            }
            foreach (Filter f in all)
                f.Stop();
            return HResult.S_OK;
        }

        public int SetSyncSource(IReferenceClock pClock)
        {
            return HResult.S_OK;
        }

        #endregion

        #region IMediaEvent

        /// <summary> Raises an event to whoever waits in GetEvent. </summary>
        public void Notify(EventCode code)
        {
            lock (events)
            {
                events.Enqueue(code);
                Monitor.PulseAll(events);
            }
        }

        internal void RendererEnded(Filter renderer)
        {
            bool all = true;
            lock (filters)
            {
                endedRenderers.Add(renderer);
                foreach (Filter f in filters)
                    all &= !f.IsRenderer || endedRenderers.Contains(f);
            }
            if (all)
                Notify(EventCode.Complete);
        }

        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lParam1 = IntPtr.Zero;
            lParam2 = IntPtr.Zero;
            lEventCode = 0;
            lock (events)
            {
                if (events.Count == 0)
                    Monitor.Wait(events, msTimeout < 0 ? Timeout.Infinite : msTimeout);
                if (events.Count == 0)
                    return HResult.E_ABORT;
                lEventCode = events.Dequeue();
            }
            return HResult.S_OK;
        }

        public int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2)
        {
            return HResult.S_OK;
        }

        #endregion

        #region IVideoWindow, IBasicVideo, IBasicAudio (answered by the renderers)

        private T Renderer<T>() where T : Filter
        {
            lock (filters)
                return (T)filters.Find(f => f is T && f.Pins[0].Connected != null);
        }

        public int put_Owner(IntPtr Owner)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.Owner = Owner;
            return HResult.S_OK;
        }

        public int put_WindowStyle(WindowStyle WindowStyle)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.Style = WindowStyle;
            return HResult.S_OK;
        }

        public int put_Visible(OABool Visible)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.Visible = Visible;
            return HResult.S_OK;
        }

        public int SetWindowPosition(int Left, int Top, int Width, int Height)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.Left = Left;
            r.Top = Top;
            r.Width = Width;
            r.Height = Height;
            return HResult.S_OK;
        }

        public int GetWindowPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            pLeft = pTop = pWidth = pHeight = 0;
            if (r == null)
                return HResult.E_NOINTERFACE;
            pLeft = r.Left;
            pTop = r.Top;
            pWidth = r.Width;
            pHeight = r.Height;
            return HResult.S_OK;
        }

        public int GetVideoSize(out int pWidth, out int pHeight)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            pWidth = pHeight = 0;
            if (r == null)
                return HResult.E_NOINTERFACE;
            BitmapInfoHeader h = r.Header();
            pWidth = h.Width;
            pHeight = Math.Abs(h.Height);
            return HResult.S_OK;
        }

        public int GetSourcePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            pLeft = pTop = pWidth = pHeight = 0;
            if (r == null)
                return HResult.E_NOINTERFACE;
            BitmapInfoHeader h = r.Header();
            pLeft = r.SrcLeft;
            pTop = r.SrcTop;
            pWidth = r.SrcWidth < 0 ? h.Width : r.SrcWidth;
            pHeight = r.SrcHeight < 0 ? Math.Abs(h.Height) : r.SrcHeight;
            return HResult.S_OK;
        }

        public int SetSourcePosition(int Left, int Top, int Width, int Height)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.SrcLeft = Left;
            r.SrcTop = Top;
            r.SrcWidth = Width;
            r.SrcHeight = Height;
            return HResult.S_OK;
        }

        public int SetDefaultSourcePosition()
        {
            return SetSourcePosition(0, 0, -1, -1);
        }

        public int GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage)
        {
            VideoRendererFilter r = Renderer<VideoRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            byte[] dib = r.CurrentImage();
            if (dib == null)
                return HResult.E_FAIL;
            if (pDIBImage == IntPtr.Zero)
            {
                pBufferSize = dib.Length;
                return HResult.S_OK;
            }
            if (pBufferSize < dib.Length)
                return HResult.E_FAIL;
            System.Runtime.InteropServices.Marshal.Copy(dib, 0, pDIBImage, dib.Length);
            return HResult.S_OK;
        }

        public int put_Volume(int lVolume)
        {
            AudioRendererFilter r = Renderer<AudioRendererFilter>();
            if (r == null)
                return HResult.E_NOINTERFACE;
            r.Volume = lVolume;
            return HResult.S_OK;
        }

        public int get_Volume(out int plVolume)
        {
            AudioRendererFilter r = Renderer<AudioRendererFilter>();
            plVolume = 0;
            if (r == null)
                return HResult.E_NOINTERFACE;
            plVolume = r.Volume;
            return HResult.S_OK;
        }

        #endregion
    }

    /// <summary>
    /// The sample grabber: it takes samples of the media type it was set to and hands each to
    /// its callback, the sample itself (method 0) or its buffer (method 1), before passing it on.
    /// </summary>
    public class SampleGrabber : Filter, ISampleGrabber
    {
        private AMMediaType wanted;
        private ISampleGrabberCB callback;
        private int method;

        public SampleGrabber()
        {
            AddPin(new Pin(this, PinDirection.Input, "Input"));
            AddPin(new Pin(this, PinDirection.Output, "Output"));
        }

        public int SetMediaType(AMMediaType pmt)
        {
            wanted = new AMMediaType();
            MediaTypes.Copy(pmt, wanted);
            return HResult.S_OK;
        }

        public int SetBufferSamples(bool BufferThem)
        {
            return HResult.S_OK;
        }

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
        {
            callback = pCallback;
            method = WhichMethodToCallback;
            return HResult.S_OK;
        }

        public override bool Accepts(Pin input, AMMediaType mt)
        {
            return wanted == null
                || ((wanted.majorType == Guid.Empty || wanted.majorType == mt.majorType)
                    && (wanted.subType == Guid.Empty || wanted.subType == mt.subType));
        }

        protected override void Process(Pin input, MediaSample sample)
        {
            ISampleGrabberCB cb = callback;
            if (cb != null)
            {
                double time = sample.HasTime ? sample.TimeStart / 10000000.0 : 0;
                if (method == 0)
                {
                    cb.SampleCB(time, sample);
                }
                else
                {
                    IntPtr p;
                    sample.GetPointer(out p);
                    cb.BufferCB(time, p, sample.GetActualDataLength());
                }
            }
            base.Process(input, sample);
        }
    }
}
