using System;
using System.Drawing;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// One video frame as received: the encoded bytes with their fourcc, the source resolution
    /// ("type WxH") and the frame size. Image is set only on a decoded copy.
    /// </summary>
    public class VideoFrameEventArgs : EventArgs, IDisposable
    {
        private const string Resolution2CIF = "2CIF";

        private byte[] _frameData;
        private uint _fourcc;
        private string _resolution;
        private long _utcTime;
        private bool _motion;
        private Size _originalSize;
        private Size _size;
        private Image _image;

        public VideoFrameEventArgs(byte[] aFrameData, uint aFourcc, string aResolution, long aUtcTime, bool aMotion,
            Size aOriginalSize, Size aSize)
        {
            _frameData = aFrameData;
            _fourcc = aFourcc;
            _resolution = aResolution;
            _utcTime = aUtcTime;
            _motion = aMotion;
            _originalSize = aOriginalSize;
            _size = aSize;
        }

        /// <summary>
        /// A copy of the frame holding its decoded image; Size becomes the image's size.
        /// </summary>
        public VideoFrameEventArgs(VideoFrameEventArgs aFrame, Image aImage)
            : this(aFrame._frameData, aFrame._fourcc, aFrame._resolution, aFrame._utcTime, aFrame._motion,
                   aFrame._originalSize, aImage.Size)
        {
            _image = aImage;
        }

        public byte[] FrameData
        {
            get { return _frameData; }
        }

        public int RawFrameLength
        {
            get { return _frameData == null ? 0 : _frameData.Length; }
        }

        public uint Fourcc
        {
            get { return _fourcc; }
        }

        /// <summary>
        /// The resolution type of the source, e.g. "CIF", "2CIF" or "4CIF".
        /// </summary>
        public string Resolution
        {
            get { return _resolution; }
        }

        public bool Is2CIF
        {
            get { return Resolution2CIF.Equals(_resolution); }
        }

        /// <summary>
        /// Frame time in milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long UtcTime
        {
            get { return _utcTime; }
        }

        public bool Motion
        {
            get { return _motion; }
        }

        /// <summary>
        /// The source resolution in pixels; PTZ coordinates are given in it.
        /// </summary>
        public Size OriginalSize
        {
            get { return _originalSize; }
        }

        public Size Size
        {
            get { return _size; }
        }

        public Image Image
        {
            get { return _image; }
        }

        public void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }
}
