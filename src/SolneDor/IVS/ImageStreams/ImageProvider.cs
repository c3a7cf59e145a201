using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// Frame-type codes of the stream frames (bytes 12..15 of a frame body) and of the frames
    /// handed on in NewImageEventArgs; the values are those of FRAME_TYPE, which the decoders read.
    /// </summary>
    public class ImageProvider
    {
        public const Int32 IMAGE_JPEG = FRAME_TYPE.JPEG;
        public const Int32 IMAGE_MxPEG = FRAME_TYPE.MXPEG;
        public const Int32 IMAGE_JPEG_BITMAP = FRAME_TYPE.BITMAP;
        public const Int32 IMAGE_JPEG2000_I = FRAME_TYPE.MPEG4_IFRAME;
        public const Int32 IMAGE_JPEG2000_P_26X = FRAME_TYPE.MPEG4_BFRAME;
        public const Int32 IMAGE_JPEG2000_P = FRAME_TYPE.MPEG4_PFRAME;
        public const Int32 IMAGE_MxPEG_DIGEST_JPEG = FRAME_TYPE.MOBOTIX_JPEG;
    }

    /// <summary>
    /// Frame types CameraEngine itself puts into NewImageEventArgs or tests for.
    /// </summary>
    public class MessageType
    {
        /// <summary>
        /// A decoded JPEG frame (a Bitmap), the only kind CameraEngine rotates.
        /// </summary>
        public const Int32 SRPC_IFRAME_JPG_SVR = FRAME_TYPE.BITMAP;
        /// <summary>
        /// The VCSOpenContentStream description sent when a VCS stream is opened.
        /// </summary>
        public const Int32 SRPC_VCS_OPEN_CONTENT_STREAM = FRAME_TYPE.VCS_DATA;
    }
}
