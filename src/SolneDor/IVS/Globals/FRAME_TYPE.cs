/*
 * Holds the integer codes that tag a frame by its kind of content, from full and delta JPEG
 * through MPEG-4 frames and audio to analysis, statistics, preset and VCS data. IsVideoFrame tells
 * which of these codes count as video.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    public class FRAME_TYPE
    {
        /// <summary>
        /// jpeg Vollbild
        /// </summary>
        public const Int32 JPEG				= 0;
        /// <summary>
        /// jpeg Delta
        /// </summary>
	    public const Int32 MXPEG			= 1;
        public const Int32 GRANDEYE_JPEG    = 2;
        public const Int32 BITMAP			= 3;
        public const Int32 MPEG4_SEI        = 6;
        public const Int32 AUDIO			= 16;
        public const Int32 MPEG4_IFRAME     = 33;
        public const Int32 MPEG4_BFRAME     = 34;
        public const Int32 MPEG4_PFRAME     = 35;
        public const Int32 VA_TFRAME        = 49;
        public const Int32 VA_TFRAME_CALIBRATION = 50;
        public const Int32 VA_RFRAME        = 51;
        public const Int32 STATISTICALDATA  = 65;
        public const Int32 PRESETINFO       = 66;
        public const Int32 MESSAGEJPEG      = 100;
        /// <summary>
        /// VCS Daten
        /// </summary>
        public const Int32 VCS_DATA         = 256;
        public const Int32 MOBOTIX_JPEG     = 257;
        /// <summary>
        /// jpeg from the device with motion detection data
        /// </summary>
        public const Int32 JPEG_VIDEO_FRAME_DEVICE_VI_MD = 258;
        /// <summary>
        /// jpeg from the device with motion detection and event data
        /// </summary>
        public const Int32 JPEG_VIDEO_FRAME_DEVICE_VI_MD_EM = 259;

        /// <summary>
        /// Returns true only for the eight codes in VideoFrameTypes, so 33 gives true and 16 gives
        /// false. AUDIO, MPEG4_SEI, the VA codes, STATISTICALDATA, PRESETINFO, MESSAGEJPEG,
        /// VCS_DATA and both device motion-detection JPEG codes all give false.
        /// </summary>
        public static bool IsVideoFrame(Int32 FrameType)
        {
            if (VideoFrameTypes.Contains(FrameType))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lookup set for IsVideoFrame. It is static, so adding a code here changes the answer for
        /// every caller. Contains scans the list in order, which costs little for eight entries.
        /// </summary>
        private static List<Int32> VideoFrameTypes = new List<Int32>(new Int32[] { BITMAP, GRANDEYE_JPEG, JPEG, MOBOTIX_JPEG, MPEG4_BFRAME, MPEG4_IFRAME, MPEG4_PFRAME, MXPEG} );
    }
}
