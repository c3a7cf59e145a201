// Stand-in core server, camera side: the pictures of the stand-in's cameras. It replaces the
// images a real camera delivers with a JPEG it draws itself: the camera's name and the frame's
// time on a plain background.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SolneDor.IVS.CoreServer
{
    internal static class CameraPictures
    {
        public const int DefaultWidth = 320;
        public const int DefaultHeight = 240;

        private static readonly object drawLock = new object();

        /// <summary>
        /// A JPEG of the given size (the default size for 0 or less) showing the camera name and
        /// the frame time (ms since 1970 UTC).
        /// </summary>
        public static byte[] Draw(string cameraName, long timeMs, int width, int height)
        {
            if (width <= 0) width = DefaultWidth;
            if (height <= 0) height = DefaultHeight;
            DateTime time = CameraRecording.ToDateTime(timeMs);

            // GDI+ under Mono is not safe to drive from several threads at once.
            lock (drawLock)
            {
                using (Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, height / 12), GraphicsUnit.Pixel))
                    {
                        g.Clear(Color.FromArgb(32, 48, 64));
                        g.DrawString(cameraName ?? "", font, Brushes.White, 8, 8);
                        g.DrawString(time.ToString("yyyy-MM-dd HH:mm:ss.fff") + " UTC", font, Brushes.Yellow, 8, 8 + font.Height + 4);
                    }
                    using (MemoryStream ms = new MemoryStream())
                    {
                        bmp.Save(ms, ImageFormat.Jpeg);
                        return ms.ToArray();
                    }
                }
            }
        }
    }
}
