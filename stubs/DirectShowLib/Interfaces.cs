// Stand-in for DirectShowLib: the DirectShow interfaces, with only the methods the renderer (017)
// calls. The stand-in graph, its filters and pins implement them (FilterGraph.cs, StandIn.cs).
using System;

namespace DirectShowLib
{
    public interface IReferenceClock
    {
    }

    public interface IMediaFilter
    {
        int SetSyncSource(IReferenceClock pClock);
    }

    public interface IBaseFilter : IMediaFilter
    {
        int QueryFilterInfo(out FilterInfo pInfo);
    }

    public interface IPin
    {
        int QueryPinInfo(out PinInfo pInfo);
        int ConnectionMediaType(AMMediaType pmt);
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int FindFilterByName(string pName, out IBaseFilter ppFilter);
        int Connect(IPin ppinOut, IPin ppinIn);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Render(IPin ppinOut);
        int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter);
        int Abort();
    }

    public interface IFilterGraph2 : IGraphBuilder
    {
    }

    public interface IMediaControl
    {
        int Run();
        int Stop();
    }

    public interface IMediaEvent
    {
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr Owner);
        int put_WindowStyle(WindowStyle WindowStyle);
        int put_Visible(OABool Visible);
        int SetWindowPosition(int Left, int Top, int Width, int Height);
        int GetWindowPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
    }

    public interface IBasicVideo
    {
        int GetVideoSize(out int pWidth, out int pHeight);
        int GetSourcePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
        int SetSourcePosition(int Left, int Top, int Width, int Height);
        int SetDefaultSourcePosition();
        int GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage);
    }

    public interface IBasicAudio
    {
        int put_Volume(int lVolume);
        int get_Volume(out int plVolume);
    }

    public interface IMediaSample
    {
        int GetPointer(out IntPtr ppBuffer);
        int GetSize();
        int GetActualDataLength();
        int SetActualDataLength(int len);
        int SetTime(DsLong pTimeStart, DsLong pTimeEnd);
        int SetMediaTime(DsLong pTimeStart, DsLong pTimeEnd);
        int SetSyncPoint(bool bIsSyncPoint);
        int SetPreroll(bool bIsPreroll);
        int SetDiscontinuity(bool bDiscontinuity);
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType pmt);
        int SetBufferSamples(bool BufferThem);
        int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
    }

    public interface ISpecifyPropertyPages
    {
        int GetPages(out DsCAUUID pPages);
    }

    public interface IAMVfwCompressDialogs
    {
        int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd);
    }

    public interface IFileSinkFilter
    {
        int SetFileName(string pszFileName, AMMediaType pmt);
        int GetCurFile(out string pszFileName, AMMediaType pmt);
    }

    public interface IConfigAviMux
    {
        int SetMasterStream(int iStream);
        int SetOutputCompatibilityIndex(bool fOldIndex);
    }

    public interface IConfigInterleaving
    {
        int put_Mode(InterleavingMode mode);
    }
}
