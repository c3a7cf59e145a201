// Stand-in for the generic sample source filter (the native push source "GSSF.dll") and its
// configuration interface, which can't be had here. The filter has one output pin, which takes
// the media type, sample size and callback. While the graph runs, a thread of the filter asks the
// callback to fill one sample after another and pushes each sample with data downstream. The
// callback answers S_FALSE (1) to end the stream (end of stream goes downstream) and a failure
// code to abort it (the graph raises ErrorAbort).
//
// The callback interface (IGenericSampleCB, 33B9EE57-1067-45fa-B12D-C37517F09FC0) is declared in
// the renderer's own code, which this library cannot see; like the native filter, the stand-in
// finds it on the object it is handed by that interface id.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowLib;
using DirectShowLib.StandIn;

namespace GenericSampleSourceFilterClasses
{
    public interface IGenericSampleConfig
    {
        int SetMediaTypeEx(AMMediaType amt, int lBufferSize);
        int SetBitmapCB([MarshalAs(UnmanagedType.Interface)] object pfn);
    }

    public class GenericSampleSourceFilter : Filter
    {
        private static readonly Guid IID_IGenericSampleCB = new Guid("33B9EE57-1067-45fa-B12D-C37517F09FC0");
        private const int S_FALSE = 1;
        private readonly SourcePin output;
        private Thread thread;
        private volatile bool running;

        public GenericSampleSourceFilter()
        {
            output = (SourcePin)AddPin(new SourcePin(this));
        }

        private class SourcePin : Pin, IGenericSampleConfig
        {
            internal int BufferSize;
            internal object Callback;
            internal MethodInfo SampleCallback;

            public SourcePin(Filter owner)
                : base(owner, PinDirection.Output, "Output")
            {
            }

            public int SetMediaTypeEx(AMMediaType amt, int lBufferSize)
            {
                if (amt == null || lBufferSize <= 0)
                    return unchecked((int)0x80070057);
                SetMediaType(amt);
                BufferSize = lBufferSize;
                return 0;
            }

            public int SetBitmapCB(object pfn)
            {
                MethodInfo m = null;
                if (pfn != null)
                {
                    foreach (Type t in pfn.GetType().GetInterfaces())
                    {
                        if (t.GUID == IID_IGenericSampleCB)
                            m = t.GetMethod("SampleCallback");
                    }
                    if (m == null)
                        return unchecked((int)0x80004002);
                }
                Callback = pfn;
                SampleCallback = m;
                return 0;
            }
        }

        public override void Run()
        {
            if (running || output.Callback == null || output.BufferSize <= 0)
                return;
            running = true;
            thread = new Thread(Push);
            thread.IsBackground = true;
            thread.Name = "Sample source " + Name;
            thread.Start();
        }

        public override void Stop()
        {
            running = false;
            Thread t = thread;
            if (t != null && t != Thread.CurrentThread)
                t.Join(5000);
            thread = null;
        }

        private void Push()
        {
            IntPtr buffer = Marshal.AllocHGlobal(output.BufferSize);
            try
            {
                while (running)
                {
                    MediaSample sample = new MediaSample(buffer, output.BufferSize);
                    int hr;
                    try
                    {
                        hr = (int)output.SampleCallback.Invoke(output.Callback, new object[] { sample });
                    }
                    catch (TargetInvocationException ex)
                    {
                        hr = Marshal.GetHRForException(ex.InnerException);
                    }
                    if (!running)
                        break;
                    if (hr == S_FALSE)
                    {
                        output.DeliverEndOfStream();
                        break;
                    }
                    if (hr < 0)
                    {
                        if (Graph != null)
                            Graph.Notify(EventCode.ErrorAbort);
                        break;
                    }
                    if (sample.GetActualDataLength() > 0)
                    {
                        try
                        {
                            output.Deliver(sample);
                        }
                        catch (Exception)
                        {
                            // A filter downstream failed on this sample; like a dropped sample,
                            // the stream goes on with the next one.
                        }
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                running = false;
            }
        }
    }
}
