/*
 * Rebuilds one content frame from its UDP segments. Each segment's header gives the total frame
 * size in bytes 16–19 and the segment's offset in bytes 20–23. The payload is copied into a buffer
 * whose size comes from the first segment, and the frame becomes ready once the accepted byte
 * count equals that size. Static counters, shared by every instance, tally valid and invalid
 * frames per period of RatioFactor frames and derive a per-mille invalid ratio. Delete, which the
 * finalizer also calls, counts a frame that was never counted.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.ImageStreams
{
    public class ContentFrame
    {
        private const int RATIO_FACTOR = 1000;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Totals folded in from finished periods; ValidFrames and InvalidFrames add the current
        /// period's counts to them.
        /// </summary>
        private static long totalValidFrames = 0;
        private static long totalInvalidFrames = 0;

        /// <summary>
        /// Counts for the current statistics period, reset to zero whenever the period is folded
        /// into the totals.
        /// </summary>
        private static long validFrames = 0;
        private static long invalidFrames = 0;
        /// <summary>
        /// Period length in frames: statistics are computed when the period's valid plus invalid
        /// count is a multiple of this.
        /// </summary>
        private static long ratioFactor = 1000;
        /// <summary>
        /// Invalid frames per thousand valid frames, taken from the last completed period.
        /// </summary>
        private static int invalidFramesRatio = 0;

        private byte[] frameData;
        /// <summary>
        /// Received segments kept in ascending offset order; used to drop duplicate offsets and for
        /// the debug contiguity check.
        /// </summary>
        private ArrayList segmentInfos;

        private uint nr;

        private int segmentCount;
        private uint frameSize;
        /// <summary>
        /// Payload bytes accepted so far; the frame is complete when this equals frameSize.
        /// </summary>
        private uint sum;

        private bool isReady;
        private bool isIllegal;

        /// <summary>
        /// Set by either increment method so that Delete does not count the frame again.
        /// </summary>
        private bool framesIsCounted;

        public ContentFrame(uint nr)
        {
            this.nr = nr;
        }
        ~ContentFrame()
        {
            Delete();
        }

        public uint Nr
        {
            get
            {
                return nr;
            }
        }
        public int SegmentCount
        {
            get
            {
                return segmentCount;
            }
        }
        public uint FrameSize
        {
            get
            {
                return frameSize;
            }
        }
        public uint Sum
        {
            get
            {
                return sum;
            }
        }
        public bool IsReady
        {
            get
            {
                return isReady;
            }
        }
        public bool IsIllegal
        {
            get
            {
                return isIllegal;
            }
        }
        /// <summary>
        /// A frame not yet counted is counted as invalid if illegal, otherwise as valid, even if it
        /// never completed. The buffer and segment list are then released.
        /// </summary>
        public void Delete()
        {
            if (!framesIsCounted)
            {
                if (isIllegal)
                    incInvalidFrames();
                else
                    incValidFrames();
            }

            frameData = null;
            if (segmentInfos != null)
            {
                segmentInfos.Clear();
            }
            segmentInfos = null;
        }

        public void AddContentFrameSegment(byte[] data)
        {
            // Any segment arriving after completion or after the frame was marked illegal counts
            // as one more invalid frame.
            if (isReady)
            {
                incInvalidFrames();
                return;
            }

            if (isIllegal)
            {
                incInvalidFrames();
                return;
            }

            // data must be at least UDP_HEADER_LEN bytes long, or this indexing throws.
            uint totalFrameSize = Utils.ToUint(data[16], data[17], data[18], data[19]);
            uint offset = Utils.ToUint(data[20], data[21], data[22], data[23]);
            uint segmentSize = (uint)(data.Length - Constants.UDP_HEADER_LEN);

            // Checking the size first keeps the subtraction below from wrapping, so together the
            // checks ensure offset + segmentSize <= totalFrameSize. Example: total 1000 and size
            // 400 allow offsets up to 600, so offset 700 is rejected.
            if (segmentSize > totalFrameSize)
            {
                isIllegal = true;
                incInvalidFrames();
                return;
            }
            if (offset > totalFrameSize - segmentSize)
            {
                isIllegal = true;
                incInvalidFrames();
                return;
            }

            SegmentInfo info = new SegmentInfo(segmentSize, offset);

            // The first segment, whatever its offset, fixes the frame size and allocates the whole
            // buffer.
            if (SegmentCount == 0)
            {
                frameSize = totalFrameSize;
                frameData = new byte[totalFrameSize];
                segmentCount++;
                segmentInfos = new ArrayList();

                if (log.IsDebugEnabled)
                {
                    // Preallocates capacity for the expected segment count, for example 1000 / 400
                    // + 1 = 3.
                    int numSegments = (int)(totalFrameSize / segmentSize) + 1; ;
                    segmentInfos = new ArrayList(numSegments);
                }
                segmentInfos.Add(info);
            }
            else
            {
                // Due to a potentially corrupt content frame an error could occur. 
                // If this happens, the frame must be ignored and the next frame on has to be parsed.
                // Therefore all following packets of the same frame shouldn't processed as well. => isIllegal
                if (frameSize != totalFrameSize)
                {
                    incInvalidFrames();
                    isIllegal = true;
                    return;
                }
                // This is incremented before the duplicate check, so a repeated offset still
                // raises SegmentCount without adding bytes.
                segmentCount++;

                {
                    int i;
                    // Walks down from the highest offset and inserts after the first entry with a
                    // smaller offset, keeping the list sorted. Example: with offsets [0, 400,
                    // 800], a new offset of 600 passes 800 and is inserted at index 2. An equal
                    // offset returns at once, so the duplicate is neither summed nor copied.
                    for (i = segmentInfos.Count - 1; i >= 0; i--)
                    {
                        SegmentInfo currentInfo = segmentInfos[i] as SegmentInfo;
                        if (info.Offset == currentInfo.Offset)
                            return;

                        if (info.Offset < currentInfo.Offset)
                        {
                            if (i == 0)
                            {
                                segmentInfos.Insert(0, info);
                                break;
                            }
                            continue;
                        }

                        segmentInfos.Insert(i + 1, info);
                        break;
                    }
                }
            }
            sum += segmentSize;
            // Copies the payload that follows the header into its place in the frame buffer.
            Array.Copy(data, Constants.UDP_HEADER_LEN, frameData, offset, segmentSize);

            if (sum == frameSize)
            {
                // In debug mode, every sorted offset must equal the running total of the sizes
                // before it. On a mismatch the frame is counted invalid but still marked ready.
                if (log.IsDebugEnabled)
                {
                    uint currentSum = 0;
                    for (int i = 0; i < segmentInfos.Count; i++)
                    {
                        SegmentInfo currentInfo = segmentInfos[i] as SegmentInfo;
                        if (currentInfo.Offset != currentSum)
                        {
                            log.Error("UDP ContentFrame-Check failed. Offsets an Sizes inconsistent");
                            incInvalidFrames();
                            isReady = true;
                            return;
                        }
                        currentSum += currentInfo.Size;
                    }
                }
                incValidFrames();
                isReady = true;
            }
        }

        /// <summary>
        /// Returns null until the frame is ready.
        /// </summary>
        public byte[] GetContentFrame()
        {
            if (!isReady)
                return null;
            return frameData;
        }

        /// <summary>
        /// A value of zero is ignored, since the modulo in updateStatistics needs a non-zero
        /// divisor. Any other value starts a new period by folding the current counts into the
        /// totals.
        /// </summary>
        public static long RatioFactor
        {
            get
            {
                return ratioFactor;
            }
            set
            {
                lock (typeof(ContentFrame))
                {
                    if (value != 0)
                    {
                        ratioFactor = value;
                        totalValidFrames += validFrames;
                        validFrames = 0;
                        totalInvalidFrames += invalidFrames;
                        invalidFrames = 0;
                    }
                }
            }
        }

        public static long ValidFrames
        {
            get
            {
                return totalValidFrames + validFrames;
            }
        }
        public static long InvalidFrames
        {
            get
            {
                return totalInvalidFrames + invalidFrames;
            }
        }
        public static long Frames
        {
            get
            {
                return ValidFrames + InvalidFrames;
            }
        }
        public static int InvalidFramesRatio
        {
            get
            {
                return invalidFramesRatio;
            }
        }

        /// <summary>
        /// Both increment methods count the frame, possibly close a statistics period, and mark the
        /// frame as counted.
        /// </summary>
        private void incValidFrames()
        {
            lock (this)
            {
                validFrames++;
                updateStatistics();
                framesIsCounted = true;
            }
        }
        private void incInvalidFrames()
        {
            lock (this)
            {
                invalidFrames++;
                updateStatistics();
                framesIsCounted = true;
            }
        }

        /// <summary>
        /// Example: a period of 1000 frames with 20 invalid and 980 valid gives 20 * 1000 / 980 =
        /// 20 per mille. With no valid frames the ratio is set to 1000.
        /// </summary>
        private static void updateStatistics()
        {
            if ((validFrames + invalidFrames) % ratioFactor == 0)
            {
                if (validFrames != 0)
                    invalidFramesRatio = (int)((invalidFrames * 1000) / validFrames);
                else
                    invalidFramesRatio = 1000;

                log.Info("UDP-Frames Statistic: valid frames: " + ValidFrames + " invalid frames: " + InvalidFrames);
                log.Info("UDP-Frames Statistic: invalid frames ratio in promille last periode: " + invalidFramesRatio);
                totalValidFrames += validFrames;
                validFrames = 0;
                totalInvalidFrames += invalidFrames;
                invalidFrames = 0;
            }
        }
    }

    /// <summary>
    /// Immutable size and offset of one received segment's payload within the frame.
    /// </summary>
    public class SegmentInfo
    {
        private uint size;
        private uint offset;

        public uint Size
        {
            get
            {
                return size;
            }
        }
        public uint Offset
        {
            get
            {
                return offset;
            }
        }

        public SegmentInfo(uint size, uint offset)
        {
            this.size = size;
            this.offset = offset;
        }
    }
}
