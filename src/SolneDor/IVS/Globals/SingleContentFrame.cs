/*
 * Holds one frame as fixed values: its type code, attributes, start and end time stamps and its
 * raw bytes. The constructor sets them all and the class offers no way to change them afterwards.
 */
namespace SolneDor.IVS.Globals
{
    public class SingleContentFrame
    {
        private int frameType;
        private int attributes;
        private long startTimeStamp;
        private long endTimeStamp;
        private byte[] data;

        public SingleContentFrame(int frameType, int attributes, long startTimeStamp, long endTimeStamp, byte[] data)
        {
            this.frameType = frameType;
            this.attributes = attributes;
            this.startTimeStamp = startTimeStamp;
            this.endTimeStamp = endTimeStamp;
            // The array reference is stored as given, so later changes made by the caller, or
            // through Data, show up in this frame.
            this.data = data;   
        }

        public int FrameType
        {
            get { return frameType; }
        }

        public int Attributes
        {
            get { return attributes; }
        }

        public long StartTimeStamp
        {
            get { return startTimeStamp; }
        }

        public long EndTimeStamp
        {
            get { return endTimeStamp; }
        }

        public byte[] Data
        {
            get { return data; }
        }
    }
}
