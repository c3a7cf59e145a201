/*
 * Carries one frame's bytes through the renderer together with its timestamp and flags. Every
 * constructor but the single-flag one copies its flag arguments as given and sets LastFrame to
 * false. The overloads taking an SEIFrame allocate a new array holding the frame bytes followed by
 * the SEIFrame bytes, while the others keep the caller's array itself. The single-flag constructor
 * builds an empty-buffer marker carrying only LastFrame.
 */
using System;

namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Structure filled with image handling data
    /// </summary>
    public struct ImageHandlerBufferData
    {
        public byte[] MyBuffer;
        public Int64 TimeStamp;
        public Boolean Continue;
        public Boolean bDiscontinuitiy;
        public Boolean SyncFrame;
        public Boolean SetDiscontinuityExplicit;
        public Boolean LastFrame;
        public Int32 FrameType;

        /// <summary>
        /// Stores the caller's array reference without copying it.
        /// </summary>
        public ImageHandlerBufferData(byte[] MyBuffer, Int64 TimeStamp, bool Continue, bool bDiscontinuitiy, bool SyncFrame, bool SetDiscontinuityExplicit, int frameType)
        {
            this.MyBuffer = MyBuffer;
            this.TimeStamp = TimeStamp;
            this.Continue = Continue;
            this.bDiscontinuitiy = bDiscontinuitiy;
            this.SyncFrame = SyncFrame;
            this.SetDiscontinuityExplicit = SetDiscontinuityExplicit;
            this.LastFrame = false;
            FrameType = frameType;
        }

        /// <summary>
        /// Concatenates into a new array: a 1000-byte buffer and a 12-byte SEIFrame give 1012
        /// bytes, with the SEIFrame starting at offset 1000. A null buffer or SEIFrame throws
        /// before any field is set.
        /// </summary>
        public ImageHandlerBufferData(byte[] MyBuffer, byte[] SEIFrame, Int64 TimeStamp, bool Continue, bool bDiscontinuitiy, bool SyncFrame, bool SetDiscontinuityExplicit, int frameType)
        {
            this.MyBuffer = new byte[MyBuffer.Length + SEIFrame.Length];
            Buffer.BlockCopy(MyBuffer, 0, this.MyBuffer, 0, MyBuffer.Length);
            Buffer.BlockCopy(SEIFrame, 0, this.MyBuffer, MyBuffer.Length, SEIFrame.Length);

            this.TimeStamp = TimeStamp;
            this.Continue = Continue;
            this.bDiscontinuitiy = bDiscontinuitiy;
            this.SyncFrame = SyncFrame;
            this.SetDiscontinuityExplicit = SetDiscontinuityExplicit;
            this.LastFrame = false;
            FrameType = frameType;
        }

        /// <summary>
        /// Same concatenation as the byte-array overload, but TimeStamp, Continue and FrameType
        /// come from frameData instead of parameters.
        /// </summary>
        public ImageHandlerBufferData(SolneDor.IVS.Globals.SolneDorFrameData frameData, byte[] SEIFrame, bool bDiscontinuitiy, bool SyncFrame, bool SetDiscontinuityExplicit)
        {
            this.MyBuffer = new byte[frameData.FrameData.Length + SEIFrame.Length]; 
            Buffer.BlockCopy(frameData.FrameData, 0, this.MyBuffer, 0, frameData.FrameData.Length);
            Buffer.BlockCopy(SEIFrame, 0, this.MyBuffer, frameData.FrameData.Length, SEIFrame.Length);

            this.TimeStamp = frameData.TimeStamp;
            this.Continue = frameData.Continue;
            this.bDiscontinuitiy = bDiscontinuitiy;
            this.SyncFrame = SyncFrame;
            this.SetDiscontinuityExplicit = SetDiscontinuityExplicit;
            this.LastFrame = false;
            FrameType = frameData.FrameType;
        }

        public ImageHandlerBufferData(SolneDor.IVS.Globals.SolneDorFrameData frameData, bool bDiscontinuitiy, bool SyncFrame, bool SetDiscontinuityExplicit)
        {
            // Assigns the reference, so this struct and frameData share one array and changes
            // through either are visible in the other.
            this.MyBuffer = frameData.FrameData;

            this.TimeStamp = frameData.TimeStamp;
            this.Continue = frameData.Continue;
            this.bDiscontinuitiy = bDiscontinuitiy;
            this.SyncFrame = SyncFrame;
            this.SetDiscontinuityExplicit = SetDiscontinuityExplicit;
            this.LastFrame = false;
            FrameType = frameData.FrameType;
        }

        public ImageHandlerBufferData(bool Lastframe)
        {
            // An empty array rather than null, so MyBuffer.Length is 0 here.
            this.MyBuffer = new byte[0];
            this.TimeStamp = 0;
            this.Continue = false;
            this.bDiscontinuitiy = false;
            this.SyncFrame = false;
            this.SetDiscontinuityExplicit = false;
            // The only place LastFrame takes an argument's value.
            this.LastFrame = Lastframe;
            FrameType = 0;
        }
    }
}
