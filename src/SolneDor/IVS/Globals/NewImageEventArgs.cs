/*
 * Hands one received image to event handlers together with its time stamp, its frame type code and
 * the error result from getting it. All four values are fixed in the constructor and exposed only
 * through read-only properties.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public class NewImageEventArgs : EventArgs
    {
        private object imageData;
        private Int64 timeStamp;
        private Error error;
        private Int32 frameType;

        public NewImageEventArgs(object imageData, Int64 timeStamp, Int32 frameType, Error error)
        {
            this.imageData = imageData;
            this.timeStamp = timeStamp;
            this.frameType = frameType;
            this.error = error;
        }

        public object ImageData
        {
            get { return imageData; }
        }

        public Int64 TimeStamp
        {
            get { return timeStamp; }
        }

        public Int32 FrameType
        {
            get { return frameType; }
        }

        public Error Result
        {
            get { return error; }
        }
    }
}
