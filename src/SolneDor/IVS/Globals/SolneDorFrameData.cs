/*
 * Carries one frame's raw bytes together with its timestamp, frame type, video source, image size
 * and a Continue flag.
 */
namespace SolneDor.IVS.Globals
{
    public struct SolneDorFrameData
    {
        public byte[] FrameData;
        public long TimeStamp;
        public int FrameType;
        public VideoSource VideoSource;
        public int Imagewidth;
        public int Imageheight;
        public bool Continue;
    }
}
