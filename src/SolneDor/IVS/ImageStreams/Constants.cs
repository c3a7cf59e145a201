/*
 * Holds the shared buffer sizes, header length and queue limits for the image-stream code. Of
 * these, ContentFrame reads only UDP_HEADER_LEN.
 */
namespace SolneDor.IVS.ImageStreams
{
    public class Constants
    {
        public const int UPD_BUFFER_SIZE = 0x80000;
        /// <summary>
        /// Every UDP segment starts with a header of this many bytes, and its payload follows right
        /// after it.
        /// </summary>
        public const int UDP_HEADER_LEN = 24;
        public const uint MAGIC = 0xDABADABA;
        public const int MAX_OLD_FRAMES = 20;

        public const int MAX_INCOMPLETE_CONTENT_FRAMES = 5;

        public const int MAX_QUEUE_LEN_JPEG_FACTOR = 30;
        public const int MAX_QUEUE_LEN_P_FRAME_FACTOR = 50;
        public const int MAX_QUEUE_LEN_I_FRAME_FACTOR = 65;
        public const int MAX_TCP_QUEUE_LEN = 65;
        public const int MAX_UPD_QUEUE_LEN = 140;
        public const int MAX_AUDIO_QUEUE_LEN = 33;

        public const int TCP_QUEUE_TRIM_SIZE = 35;
        public const int UDP_QUEUE_TRIM_SIZE = 70;

    }
}
