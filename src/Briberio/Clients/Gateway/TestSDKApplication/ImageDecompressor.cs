using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
    /// <summary>
    /// Decodes received frames (JPEG) with System.Drawing into images for display.
    /// </summary>
    public class ImageDecompressor : IDisposable
    {
        /// <summary>
        /// A copy of the frame holding the decoded image, or null when the frame can't be
        /// decoded (the caller then skips it).
        /// </summary>
        public VideoFrameEventArgs GetDisplayImage(VideoFrameEventArgs aFrameArgs)
        {
            if (aFrameArgs.FrameData == null || aFrameArgs.FrameData.Length == 0)
            {
                return null;
            }
            try
            {
                using (MemoryStream lStream = new MemoryStream(aFrameArgs.FrameData))
                using (Image lImage = Image.FromStream(lStream))
                {
                    // The copy no longer needs the stream.
                    return new VideoFrameEventArgs(aFrameArgs, new Bitmap(lImage));
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (ExternalException)
            {
                return null;
            }
        }

        public void Dispose()
        {
        }
    }
}
