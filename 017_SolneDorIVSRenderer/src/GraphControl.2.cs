using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Renderer
{
    public partial class GraphControl
    {
        /// <summary>
        /// Stops the graph: the image handler stops delivering, which ends the source's stream,
        /// then the graph itself is stopped. Returns the HRESULT of the stop (0 without a graph).
        /// </summary>
        public virtual int Stop()
        {
            log.Info("GraphControl: Stop called" + CamNameString);
            if (MyImageHandler != null)
            {
                MyImageHandler.StopHandler();
            }
            int hr = 0;
            if (MyMediaControl != null)
            {
                hr = MyMediaControl.Stop();
                CheckForError(hr, "Stop,Stopping FilterGraph");
            }
            return hr;
        }

        /// <summary>
        /// Hands the frame to the dewarping callback, which shows the dewarped view in place of
        /// the video window. MyTempSample already holds the frame top-down; pBuffer is not
        /// changed, so DataalreadyCopied stays as it is.
        /// </summary>
        private void ApplyDewarping(int width, int height, int stride, IntPtr pBuffer, ref bool DataalreadyCopied)
        {
            DewarpingCallback callback = VideoGraphSetupData.MyDewarpingOptions.DewarpingCallback;
            if (callback != null && MyTempSample != null)
            {
                callback(MyTempSample, width, height, MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp);
            }
        }
    }
}
