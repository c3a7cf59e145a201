using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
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

        /// <summary>
        /// A 24 bit bitmap holding a copy of the rows of a frame buffer (rows in buffer order).
        /// The grabber draws on such copies and writes them back: a bitmap made over the buffer
        /// memory itself is read as 32 bit pixels by libgdiplus.
        /// </summary>
        private static Bitmap BufferToBitmap(IntPtr pBuffer, int width, int height, int stride)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] row = new byte[width * 3];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(new IntPtr(pBuffer.ToInt64() + (long)y * stride), row, 0, row.Length);
                    Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row.Length);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return bmp;
        }
    }
}
