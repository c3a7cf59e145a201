using System;
using System.Runtime.InteropServices;
using DirectShowLib;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.RTSPServer
{
    /// <summary>
    /// The end of a transcoding graph (and of the pass-through path of ServiceVideo) that feeds
    /// one RTSP channel: it takes each grabbed or passed-through frame, stamped with the time of
    /// the frame the image handler delivered last, as the channel's newest frame. The RTSP
    /// session side, which serves the channel's port to clients, is not part of this repository.
    /// </summary>
    public class RTSPListener : ISampleGrabberCB
    {
        public delegate void MySetTextDelegate(string text);

        public TransCodingGatewayChannelSolneDorEntity TransCodingGatewayChannelData;
        public int videoWidth;
        public int videoHeight;
        public int videoStride;

        private readonly object frameLock = new object();
        private long timeStamp;
        private SolneDorFrameData newestFrame;

        /// <summary> The timestamp of the frame the image handler delivered last. </summary>
        public void UpdateTimeStamp(long timestamp)
        {
            timeStamp = timestamp;
        }

        /// <summary> A frame that needs no transcoding, passed on as it came. </summary>
        public void AddSampleForRTSPWithoutDirectShow(SolneDorFrameData frame)
        {
            lock (frameLock)
                newestFrame = frame;
        }

        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            if (Marshal.IsComObject(pSample))
                Marshal.ReleaseComObject(pSample);
            return 0;
        }

        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            SolneDorFrameData frame = new SolneDorFrameData();
            frame.FrameData = new byte[BufferLen];
            Marshal.Copy(pBuffer, frame.FrameData, 0, BufferLen);
            frame.TimeStamp = timeStamp;
            frame.Imagewidth = videoWidth;
            frame.Imageheight = videoHeight;
            frame.Continue = true;
            lock (frameLock)
                newestFrame = frame;
            return 0;
        }
    }
}
