/*
 * Paces the release of buffered video frames so their spacing follows the spacing of their
 * timestamps. Both normalizers look at the head and tail of the caller's buffer, keep a sliding
 * window of recent timestamps and a stopwatch, and derive a target interval from that window. The
 * base class tells the caller on each call whether to hold the head frame, pacing only type-35
 * frames timed from the last type-33 frame. The derived class sleeps itself on every call and
 * steers the buffered span toward a target size. Reset clears the shared window and stopwatch.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

using SolneDor.IVS.Globals;

using log4net;
using DirectShowLib;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Class is used for handling the AVIs time stamps.
    /// </summary>
    public class TimeStampTracker
    {
        /// <summary>
        /// Positions accumulate from zero and are compared with frame times minus
        /// AviFirstTimeStamp; AviMediaTimeTracker starts at 1 and rises by one per step.
        /// </summary>
        public long AviFirstTimeStamp = 0;
        public long AviMediaTimeTracker = 1;
        public long AviTimeStampTicksPosition = 0;
        public long AviTimeStampPosition = 0;
        public long LastDeliveredTimestamp = 0;


        /// <summary>
        /// Constructs a new TimeStampTracker instance.
        /// </summary>
        /// <param name="FirstTimeStamp"></param>
        public TimeStampTracker(long FirstTimeStamp)
        {
            AviFirstTimeStamp = FirstTimeStamp;
        }

        /// <summary>
        /// Advances the tracked position frame by frame until it reaches the given frame time.
        /// </summary>
        /// <param name="frametime"></param>
        /// <param name="AviFrameDurationTicks"></param>
        /// <param name="AviFrameDuration"></param>
        public void TrackFrame(long frametime, long AviFrameDurationTicks, long AviFrameDuration)
        {
            // Steps at least once even when the position already meets the target, then keeps
            // stepping until it is no longer below frametime minus AviFirstTimeStamp. With first
            // 1000, frametime 1100 and ImageHandler.AviFrameDuration at 40, positions 40, 80 and
            // 120 add three frames. Durations must be positive for the loop to end.
            do
            {
                AviTimeStampTicksPosition += ImageHandler.AviFrameDurationTicks;
                AviTimeStampPosition += ImageHandler.AviFrameDuration;
                AviMediaTimeTracker += 1;
            }
            while (AviTimeStampPosition < (frametime - AviFirstTimeStamp));
        }
    }
    
    /// <summary>
    /// Plain holder for three time-shift settings, false and zero by default.
    /// </summary>
    public class Timeshift
    {

        public bool UseTimeshift = false;
        public int NrOfFramesForStatistics = 0;
        public int TimeShiftBufferSize = 0;

        public Timeshift()
        {
        }

        public Timeshift(bool UseTimeshift, int NrOfFramesForStatistics, int TimeShiftBufferSize)
        {
            this.UseTimeshift = UseTimeshift;
            this.NrOfFramesForStatistics = NrOfFramesForStatistics;
            this.TimeShiftBufferSize = TimeShiftBufferSize;
        }
    }

    /// <summary>
    /// Summary description for TimestampNormalizer.
    /// </summary>
    public class DeltaTimeNormalizer
    {


        public int NumberOfFrameTimes = 0;
        /// <summary>
        /// Recent timestamps boxed as long; trimming after each add keeps at most
        /// NumberOfFrameTimes minus one entries.
        /// </summary>
        internal ArrayList MyLastTimes = new ArrayList();


        /// <summary>
        /// A stopped stopwatch means unsynchronized: the pacing code then computes a zero wait.
        /// </summary>
        internal Stopwatch NormalizerStopWatch = new Stopwatch();
        private int pframeCounter = 0;
        public string CamName = "";
        /// <summary>
        /// Makes the over-one-second resync and its log happen once; cleared only when the span is
        /// above 250 and at most 1000.
        /// </summary>
        private bool paused = false;

        internal static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public DeltaTimeNormalizer(int numberOfFrameTimes, string CamName)
        {
            NumberOfFrameTimes = numberOfFrameTimes;
            if (CamName != null)
            {
                this.CamName = CamName;
            }

        }

        /// <summary>
        /// Pacing stays off afterwards until the stopwatch restarts: by a type-33 frame in the base
        /// class, or by the next call in the derived class.
        /// </summary>
        public void Reset()
        {
            MyLastTimes.Clear();
            NormalizerStopWatch.Reset();
            NormalizerStopWatch.Stop();
            log.Debug("Resync TimeStampNormalizer because of Reset" + CamName);
            pframeCounter = 0;
        }

        /// <summary>
        /// Normalizes the framerate by delaying the images for some miliseconds.
        /// The framerate must be normalized BEFORE the datasource is fed.
        /// </summary>
        /// <param name="syncdImageBuffer"></param>
        /// <param name="MaximumSamplesInImageBuffer"></param>
        /// <returns></returns>
        public virtual bool NormalizeFrameTime(ArrayList syncdImageBuffer, int MaximumSamplesInImageBuffer)
        {

            // Only the head is paced and the tail gives the buffered span, so the buffer must hold
            // at least one ImageHandlerBufferData.
            int frameType = ((ImageHandlerBufferData)syncdImageBuffer[0]).FrameType;
            long timestamp = ((ImageHandlerBufferData)syncdImageBuffer[0]).TimeStamp;

            // A type-33 frame is never held; it enters the window and restarts the stopwatch so
            // the following type-35 frames are timed from its release.
            if (frameType == 33)
            {
                MyLastTimes.Add(timestamp);

                while (MyLastTimes.Count >= NumberOfFrameTimes)
                {
                    MyLastTimes.RemoveAt(0);
                }

                NormalizerStopWatch.Reset();
                NormalizerStopWatch.Start();
                pframeCounter = 0;
                return false;
            }
            if (frameType == 35)
            {
                // More than NumberOfFrameTimes type-35 frames in a row drop the window and
                // stopwatch, so this frame goes through without waiting.
                if (pframeCounter > NumberOfFrameTimes)
                {
                    log.Error("Resync TimeStampNormalizer, more P-Frames in a row than expected" + CamName);
                    NormalizerStopWatch.Reset();
                    NormalizerStopWatch.Stop();
                    MyLastTimes.Clear();
                    pframeCounter = 0;
                }

                long targetTimeElapsed = 0;
                long durationAccount = 0;

                // Averages gaps between neighbours from index 1 on, skipping zero gaps, so the
                // first pair is left out; the gap from the newest entry to this frame is always
                // counted. Window 0, 40, 80, 120 and timestamp 160 give (40 + 40 + 40) / 3 = 40.
                for (int i = 1; i < MyLastTimes.Count - 1; i++)
                {
                    long targetFrameTime = (long)MyLastTimes[i + 1] - (long)((long)MyLastTimes[i]);

                    if (targetFrameTime != 0)
                    {
                        targetTimeElapsed += targetFrameTime;
                        durationAccount++;
                    }
                }

                if (MyLastTimes.Count > 0)
                {
                    targetTimeElapsed += timestamp - (long)MyLastTimes[MyLastTimes.Count - 1];
                    durationAccount++;
                }

                if ((targetTimeElapsed != 0) && (durationAccount != 0))
                {
                    targetTimeElapsed /= durationAccount;
                }
                else
                {
                    targetTimeElapsed = 0;
                }



                // The stopwatch runs from the last type-33 frame, so the target is when this
                // frame's place in the run falls due: an average of 40 with two frames already
                // passed gives 120.
                long targetTimeMod = (pframeCounter + 1) * targetTimeElapsed;
                // The larger the buffered span, the more the target shrinks so the buffer drains:
                // 120 with a span of 600 loses a quarter of 40 and becomes 110. Above one second
                // pacing stops, and the resync runs only on entering that state.
                long bufferTimeRange = ((ImageHandlerBufferData)syncdImageBuffer[syncdImageBuffer.Count - 1]).TimeStamp - timestamp;

                if (bufferTimeRange > 1000)
                {
                    targetTimeMod = 0;
                    if (!paused)
                    {
                        log.Error("Resync TimeStampNormalizer, more than 1 second of buffered Video Data, Timestamp Normalizer is paused to catch up" + CamName);
                        NormalizerStopWatch.Reset();
                        NormalizerStopWatch.Stop();
                        MyLastTimes.Clear();
                        pframeCounter = 0;
                        paused = true;
                    }
                }
                else if (bufferTimeRange > 750)
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.5);
                    paused = false;
                }
                else if (bufferTimeRange > 500)
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.25);
                    paused = false;
                }
                else if (bufferTimeRange > 250)
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.1);
                    paused = false;
                }




                long sleeptime = targetTimeMod - NormalizerStopWatch.ElapsedMilliseconds;

                if (!NormalizerStopWatch.IsRunning)
                {
                    sleeptime = 0;
                }

                // Returning true means hold: the frame is neither added to the window nor counted,
                // so the next call with the same head recomputes the wait.
                if (sleeptime > 1)
                {

                    return true;//wait
                }
                else
                {
                    // Logs a late frame only when it is over half an interval late, the buffer
                    // holds under three frames and the window is full.
                    if ((sleeptime < (-1) * targetTimeElapsed / 2) && (syncdImageBuffer.Count < 3) && (MyLastTimes.Count == NumberOfFrameTimes - 1))
                    {
                        {
                            log.Debug(" Frame arrived too late.... : " + sleeptime + " Frametype: " + frameType + " PFramecounter : " + pframeCounter + CamName);
                        }
                    }
                }

                MyLastTimes.Add(timestamp);

                while (MyLastTimes.Count >= NumberOfFrameTimes)
                {
                    MyLastTimes.RemoveAt(0);
                }

                pframeCounter++;

                return false;
            }

            // Other frame types pass without touching the window, stopwatch or counter.
            return false;

        }
    }
    public class DeltaTimeNormalizerEx : DeltaTimeNormalizer
    {
        /// <summary>
        /// Target span between buffer head and tail that pacing steers toward, and also the cap on
        /// a single sleep; 300 unless given.
        /// </summary>
        private int TargetBufferSize = 0;

        public DeltaTimeNormalizerEx(int numberOfFrameTimes, int bufferSize, string CamName)
            : base(numberOfFrameTimes, CamName)
        {
            TargetBufferSize = bufferSize;
            NumberOfFrameTimes = numberOfFrameTimes;
        }

        public DeltaTimeNormalizerEx(int numberOfFrameTimes, string CamName)
            : base(numberOfFrameTimes, CamName)
        {
            TargetBufferSize = 300;
            NumberOfFrameTimes = numberOfFrameTimes;
        }



        /// <summary>
        /// Paces every frame type, sleeps on the calling thread, always returns false and restarts
        /// the stopwatch on each call, so the target is one average interval measured from the
        /// previous call.
        /// </summary>
        public override bool NormalizeFrameTime(ArrayList syncdImageBuffer, int MaximumSamplesInImageBuffer)
            {
                int frameType = ((ImageHandlerBufferData)syncdImageBuffer[0]).FrameType;
                long timestamp = ((ImageHandlerBufferData)syncdImageBuffer[0]).TimeStamp;


                long targetTimeElapsed = 0;
                long durationAccount = 0;

                for (int i = 1; i < MyLastTimes.Count - 1; i++)
                {
                    long targetFrameTime = (long)MyLastTimes[i + 1] - (long)((long)MyLastTimes[i]);

                    if (targetFrameTime != 0)
                    {
                        targetTimeElapsed += targetFrameTime;
                        durationAccount++;
                    }
                }

                if (MyLastTimes.Count > 0)
                {
                    targetTimeElapsed += timestamp - (long)MyLastTimes[MyLastTimes.Count - 1];
                    durationAccount++;
                }

                if ((targetTimeElapsed != 0) && (durationAccount != 0))
                {
                    targetTimeElapsed /= durationAccount;
                }
                else
                {
                    targetTimeElapsed = 0;
                }


                long targetTimeMod = targetTimeElapsed;
                long bufferTimeRange = ((ImageHandlerBufferData)syncdImageBuffer[syncdImageBuffer.Count - 1]).TimeStamp - timestamp;


                // A negative span resyncs; it also reaches the lowest band below and gains 70
                // percent, but the stopped stopwatch then forces a zero wait.
                if (bufferTimeRange < 0)
                {
                    targetTimeMod = 0;
                    log.Error("Resync TimeStampNormalizer, negative bufferTimeRange" + CamName);
                    NormalizerStopWatch.Reset();
                    NormalizerStopWatch.Stop();
                    MyLastTimes.Clear();

                }


                // With T = 300: above 600 resync with no wait; above 570, 540, 510, 450 and 340
                // shorten by 40, 30, 20, 20 and 10 percent; 261 to 340 unchanged; at or below 260,
                // spans above 150, 90, 60, 30 and 0 lengthen by 10, 20, 20, 30 and 40 percent, and
                // 0 or below by 70.
                if (bufferTimeRange > (TargetBufferSize+TargetBufferSize))
                {
                    targetTimeMod = 0;
                    NormalizerStopWatch.Reset();
                    NormalizerStopWatch.Stop();
                    MyLastTimes.Clear();
                }
                else if (bufferTimeRange > (TargetBufferSize + TargetBufferSize * 0.9))
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.4);
                }
                else if (bufferTimeRange > (TargetBufferSize + TargetBufferSize * 0.8))
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.3);
                }
                else if (bufferTimeRange > (TargetBufferSize + TargetBufferSize * 0.7))
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.2);
                }
                else if (bufferTimeRange > (TargetBufferSize + TargetBufferSize * 0.5))
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.2);
                }
                else if (bufferTimeRange > (TargetBufferSize + 40))
                {
                    targetTimeMod -= (long)(targetTimeElapsed * 0.1);
                }
                else if (bufferTimeRange <= (TargetBufferSize - 40))
                {
                    if (bufferTimeRange > (TargetBufferSize - TargetBufferSize * 0.5))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.1);
                    }
                    else if (bufferTimeRange > (TargetBufferSize - TargetBufferSize * 0.7))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.2);
                    }
                    else if (bufferTimeRange > (TargetBufferSize - TargetBufferSize * 0.8))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.2);
                    }
                    else if (bufferTimeRange > (TargetBufferSize - TargetBufferSize * 0.9))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.3);
                    }
                    else if (bufferTimeRange > (TargetBufferSize - TargetBufferSize))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.4);
                    }
                    else if (bufferTimeRange <= (TargetBufferSize - TargetBufferSize))
                    {
                        targetTimeMod += (long)(targetTimeElapsed * 0.7);
                    }
                }



                // Average 40 and span 400 with T = 300 give a target of 36; 20 ms after the
                // previous call the thread sleeps 16 ms, while waits of 10 ms or less are skipped
                // and longer ones are capped at T.
                long sleeptime = targetTimeMod - NormalizerStopWatch.ElapsedMilliseconds;

                if (!NormalizerStopWatch.IsRunning)
                {
                    sleeptime = 0;
                }
                if (sleeptime > 10 && targetTimeMod!=0)
                {
                    if (sleeptime > TargetBufferSize)
                    {
                        log.Warn("TimeStampNormalizer: Calculated Delay Time too high: " + sleeptime + " Limit to: " + TargetBufferSize + CamName);
                        sleeptime = TargetBufferSize;
                    }
                    Thread.Sleep((int)sleeptime);

                }
                // Restarted after the sleep, so the next call measures only the time since this
                // release.
                NormalizerStopWatch.Reset();


                NormalizerStopWatch.Start();

                // Same underrun test as the base class late-frame check.
                if ((sleeptime < (-1) * targetTimeElapsed / 2) && (syncdImageBuffer.Count < 3) && (MyLastTimes.Count == NumberOfFrameTimes - 1))
                {
                    {
                            log.Warn(" Image Buffer underrun.... : " + sleeptime+ "ms, if this happens too often please raise the Image Buffer Size " + CamName);
                    }
                }


                MyLastTimes.Add(timestamp);

                while (MyLastTimes.Count >= NumberOfFrameTimes)
                {
                    MyLastTimes.RemoveAt(0);
                }

                if (log.IsDebugEnabled)
                {
                    // Only for type-33 frames with a full window, the span maps onto a
                    // 20-character bar from 0 to twice T; with T = 300 a span of 300 puts the # at
                    // position 10, and clamping keeps the index within the string.
                    if (frameType == 33)
                    {
                        bufferTimeRange = ((ImageHandlerBufferData)syncdImageBuffer[syncdImageBuffer.Count - 1]).TimeStamp - timestamp;
                        String OutPut = "--------------------";
                        int interval = (int)((bufferTimeRange / (TargetBufferSize * 2.0)) * 20);
                        if (interval > 20)
                            interval = 20;
                        if (interval < 0)
                            interval = 0;
                        OutPut = OutPut.Insert(interval, "#");
                        if (MyLastTimes.Count == NumberOfFrameTimes - 1)
                        {
                            log.Debug("{" + OutPut + "}" + bufferTimeRange);
                        }

                    }
                }
                return false;
            }



        }
    }
