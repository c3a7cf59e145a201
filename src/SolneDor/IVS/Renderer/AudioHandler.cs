/*
 * Queues incoming audio frames and feeds them to a DirectShow graph, pacing delivery against the
 * latest video timestamps. PushNewSample adds each frame and its timestamp to mySyncdAudioBuffer
 * and records the newest video timestamp with the real time it arrived. SampleCallback, the
 * IGenericSampleCB callback, waits while audio runs ahead of video, then GetSample copies the
 * front frame into the media sample, shortening it when the queue grows. During AVI export,
 * SampleCB re-stamps each grabbed sample through TimeStampTracker, using the timestamp
 * SampleCallback last delivered. Derived classes supply the codec format and must assign
 * mySyncdAudioBuffer, and StartHandler must run before pushed frames are accepted.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Serves two callback roles: SampleCallback fills samples for playback, and
    /// ISampleGrabberCB.SampleCB re-stamps samples when AviExport is set. Derived constructors must
    /// assign mySyncdAudioBuffer before any property or callback reads it.
    /// </summary>
    public abstract class AudioHandler : IDisposable, IGenericSampleCB, ISampleGrabberCB
    {
        public static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Milliseconds times UNIT / 1000 (10000) gives ticks, so 20 ms becomes 200000.
        /// </summary>
        protected const long UNIT = 10000000; // 100-Nanoseconds  (time scaling factor, DShow uses 100-nanosecond units (10e-7 sec)

        /// <summary>
        /// Milliseconds per AVI audio frame; 30 is only the start value, since SetTimeStampsForAvi
        /// recomputes it for each sample and GetSample uses it to stamp gap-filling frames.
        /// </summary>
        public long AviAudioFrameDuration = 30;
        public long AviAudioFrameDurationTicks;
        public int sampleCounter_delivered = 0, sampleCounter_received = 0;
        /// <summary>
        /// A value of 1 means the sample size is not known yet; the first SampleCallback replaces
        /// it with the media sample's size, and SetMediaType sets it back to 1.
        /// </summary>
        protected int CbData = 1;
        protected long PreviousDeliveredSampleStartTime = 0;
        public bool NewFrame;
        public bool Ready = false;
        public bool Stop = false;
        public bool IsArchiveAudio = false;
        public TimeStampTracker MyTimeStampTracker = null;
        public bool AviExport = false;
        public int ThreadSleepBaseTime = 2;
        protected int MyAudioNumber = 0;
        private IntPtr PData;
        /// <summary>
        /// Backing list only; derived constructors wrap it with ArrayList.Synchronized into
        /// mySyncdAudioBuffer, which is the queue every method here reads and writes.
        /// </summary>
        public ArrayList MyAudioBuffer = new ArrayList(35);
        private int Bitrate;
        protected ArrayList mySyncdAudioBuffer;
        protected int MyLastBufferLength = 0;
        /// <summary>
        /// PushNewSample drops a frame once Count reaches MaximumSamplesInBuffer, except during AVI
        /// export; SampleCallback sends an empty sample while Count is below
        /// MinimumSamplesInBuffer.
        /// </summary>
        protected int MaximumSamplesInBuffer = 40;
        protected int MinimumSamplesInBuffer = 1;
        /// <summary>
        /// GetSample shortens the delivered frame when the queue holds more than this many frames,
        /// and shortens it further above this value plus 5.
        /// </summary>
        public int BufferSpeedUpMargin = 1;


        //syncparameters:
        public long LVSRT = 0;
        /// <summary>
        /// LVSTS and LVSRT come from PushNewSample; AASTS is the timestamp of the front queued
        /// frame; LASTS and LASRT record that timestamp and the real time after each delivery
        /// attempt.
        /// </summary>
        public long LVSTS = 0;
        public long LASTS = 0;
        public long LASRT = 0;
        private long AASTS = 0;
        /// <summary>
        /// Last timestamp SampleCB saw, kept only so a repeated timestamp can be logged.
        /// </summary>
        private long TimeStampCheck = 0;

        #region properties
        public int samplesDelivered
        {
            get { return this.sampleCounter_delivered; }
        }
        public int samplesReceived
        {
            get { return this.sampleCounter_received; }
        }
        public int  BufferSizeMax
        {
            get { return this.MaximumSamplesInBuffer; }
        }
        public int BufferedSamples
        {
            get { return this.mySyncdAudioBuffer.Count; }
        }
        #endregion

        /// <summary>
        /// One queued frame: the payload plus its source timestamp, which SampleCallback compares
        /// with video and GetSample uses to find gaps in AVI export.
        /// </summary>
        public struct AudioHandlerBufferData
        {
            public byte[] MyBuffer;
            public long TimeStamp;

            public AudioHandlerBufferData(byte[] MyBuffer, long TimeStamp)
            {
                try
                {
                    this.MyBuffer = MyBuffer;
                    this.TimeStamp = TimeStamp;
                }
                catch (Exception e)
                {
                    log.Error("Error in AudioHandlerBufferData", e);
                    this.MyBuffer = null;
                    this.TimeStamp = 0;
                }
            }
        }

        //Must override this getMediaType so that the proper MediaType is provided based on the Audio Codec Type
        internal abstract AMMediaType GetAudioMediaType(short bitrate);

        /// <summary>
        /// Only clears the cached sample pointer; queued frames and the tracker stay as they are.
        /// </summary>
        public virtual void Dispose()
        {
            this.PData = IntPtr.Zero;
        }

        /// <summary>
        /// Returns the checked HRESULT when it is negative; otherwise it frees the media type and
        /// returns 0. Resetting CbData makes the next SampleCallback read the sample size again.
        /// </summary>
        public virtual int SetMediaType(IGenericSampleConfig psc, int AudioSourceFilterBufferSize, short bitrate)
        {
            AMMediaType mediaType = this.GetAudioMediaType(bitrate); //Provided by Child Class
            this.Bitrate = bitrate;

            this.CbData = 1;  // to early in the game
            int hr = psc.SetMediaTypeEx(mediaType, 2500);
            hr = GraphControl.CheckForError(hr, "SetMediaType,Error Setting Media Type");
            if (hr < 0)
            {
                return hr;
            }
            DsUtils.FreeAMMediaType(mediaType);
            return 0;
        }

        /// <summary>
        /// The base version stamps nothing and reports success, so SampleCallback goes on to
        /// GetSample.
        /// </summary>
        internal virtual int SetTimeStamps(IMediaSample pSample)
        {// This method is overriden by the derived class
            return 0;
        }

        /// <summary>
        /// Each call fills one media sample and always releases the COM reference to pSample before
        /// returning.
        /// </summary>
        public virtual int SampleCallback(IMediaSample pSample)
        {
            int hr = 0;

            // Because & is used and Stop is tested, this branch is skipped once stopped, so the
            // stop path below runs even with an empty queue. Otherwise the graph gets a
            // zero-length sample marked discontinuous and preroll, and the 1 ms sleep keeps
            // repeated calls from spinning.
            if (this.mySyncdAudioBuffer.Count < this.MinimumSamplesInBuffer & !this.Stop)
            { //no audio data to be delivered. Wait till more audio frames are received
                System.Threading.Thread.Sleep(1);

                pSample.SetDiscontinuity(true);
                pSample.SetPreroll(true);
                hr = pSample.SetSyncPoint(false);
                hr = pSample.SetActualDataLength(0);
                if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
                return 0;
            }

            //wait to sync with video:
            if (!AviExport)
            {
                if (this.mySyncdAudioBuffer.Count > 0)
                {
                    this.AASTS = ((AudioHandlerBufferData)this.mySyncdAudioBuffer[0]).TimeStamp;
                }
                // The wait needs all three values non-zero; PushNewSample zeroes LVSTS and LVSRT
                // when a frame comes without a video timestamp, which turns the wait off.
                if (this.AASTS != 0 & this.LVSTS != 0 & this.LVSRT != 0)
                {
                    int AV_Timestamp_Difference = (int)(this.AASTS - this.LVSTS);
                    long RealtimeNow = TimeUtils.DateTimeToLong(DateTime.Now);
                    long Realtime_Timestamp_Difference = RealtimeNow - this.LVSRT;
                    // Result is how far the audio timestamp leads the video timestamp, minus the
                    // real time passed since that video frame arrived, and Thread.Sleep uses it as
                    // milliseconds. Example: a lead of 500 with 100 elapsed gives 400; the first
                    // delivery sleeps 400 (capped at 1200), and later deliveries sleep 60. A
                    // Result of 60 or less causes no wait.
                    int Result = (int)(AV_Timestamp_Difference - Realtime_Timestamp_Difference);

                    if (Result > 60)
                    {
                        if (this.sampleCounter_delivered == 0) //first data get delivered
                        {
                            if (Result > 1200)
                            {
                                Result = 1200;
                            }
                        }
                        else
                        {
                            Result = 60;
                        }

                        if (log.IsDebugEnabled)
                        {
                            string temp = "";
                            // One '=' per 10 ms, counted from 0, so a Result of 60 prints six.
                            for (int i = 0; i < Result; i += 10)
                            {
                                temp = temp + "=";
                            }
                            log.Debug("[Renderer.Audiohandler]Bufferlength: " + this.mySyncdAudioBuffer.Count.ToString() + " Waiting in SourceFilter SampleCallback for Graph #" + this.MyAudioNumber.ToString() + " to Sync *Audio and Video WaitTime: " + temp + "> " + Result.ToString());
                        }

                        System.Threading.Thread.Sleep(Result);
                    }
                }
            }//end avi-export dont wait

            // After Stop the sample goes out empty and the method returns 1 instead of 0.
            if (this.Stop == true)
            {
                hr = pSample.SetActualDataLength(0);
                if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
                hr = 1;
                return hr;
            }

            

            try
            {
                // The pointer is kept in PData so GetSample can copy the frame bytes into it.
                hr = pSample.GetPointer(out this.PData);
                GraphControl.CheckForError(hr, "AudioHandler SampleCallback.GetPointer");
                if (hr >= 0)
                {
                    hr = pSample.SetSyncPoint(false);
                    GraphControl.CheckForError(hr, "AudioHandler SampleCallback.SetSyncPoint");
                    if (hr >= 0)
                    {
                        if (this.CbData == 1)   // to early in the game?
                            this.CbData = pSample.GetSize();  // Set CbData to the size of the media sample

                        hr = this.SetTimeStamps(pSample);  //This method is overriden. 
                        GraphControl.CheckForError(hr, "AudioHandler SampleCallback.SetTimeStamp");
                        if (hr >= 0)
                        {
                            int iRead = 0;
                            // GetSample also writes the delivered frame's timestamp, which becomes
                            // the tracker's LastDeliveredTimestamp below; the data length is set
                            // only when GetSample returns 0.
                            hr = this.GetSample(this.PData, this.CbData, out iRead, out this.PreviousDeliveredSampleStartTime); // Provided by child class
                            if (hr == 0)
                            {
                                hr = pSample.SetActualDataLength(iRead);
                                GraphControl.CheckForError(hr, "AudioHandler SampleCallback.SetActualDataLength");
                            }

                            // The tracker is created here with 0, or in SetTimeStampsForAvi with
                            // the first frame time; LastDeliveredTimestamp is how SampleCB learns
                            // which timestamp to re-stamp with.
                            if (MyTimeStampTracker == null)
                            {
                                this.MyTimeStampTracker = new TimeStampTracker(0);
                            }
                            this.MyTimeStampTracker.LastDeliveredTimestamp = this.PreviousDeliveredSampleStartTime;
                        }
                    }
                }
            }
            catch (Exception except)
            {
                log.Error("[Renderer.AudioHandler]SampleCallback" + this.MyAudioNumber.ToString(), except);
            }
            finally
            {
                // Done with the sample media interface
                if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);

                // Every call that gets past the stop check reaches this block, even after an
                // exception, so the counter counts attempts rather than successful copies.
                this.sampleCounter_delivered++;
                this.NewFrame = false;
                this.LASRT = TimeUtils.DateTimeToLong(DateTime.Now);
                this.LASTS = this.AASTS;
            }

            return hr;
        }

        /// <summary>
        /// Gives the ABViewer the Audio TimeStamps for saving in AviFile construction
        /// </summary>
        /// <param name="pSample">MediaSample with timestamp</param>
        /// <param name="frametime">Timestamp for calculating relative AviTimestamp</param>
        /// <param name="ActualDataLength">needed to calc frame duration together with codec type</param>
        /// <returns>True if timestamp mismatch</returns>
        public bool SetTimeStampsForAvi(IMediaSample pSample, long frametime, int ActualDataLength)  // frame duration is calculated from total sample time in SampleGrabberFilterClass
        {//! BIG PROBLEM: increasing avi-frame duration when two audio samples are arriving with the same timestamp
            // Example: an ActualDataLength of 320 gives 16000 / 320 = 50, so the duration is 1000
            // / 50 = 20 ms, and the next line gives 10000000 / 1000 * 20 = 200000 ticks.
            this.AviAudioFrameDuration = (long)(1000 / ((float)16000 / ActualDataLength));
            this.AviAudioFrameDurationTicks = (long)((double)UNIT / 1000 * this.AviAudioFrameDuration);
            bool _MismatchFound = false;
            if (MyTimeStampTracker == null)
            {
                this.MyTimeStampTracker = new TimeStampTracker(frametime);
            }
            this.MyTimeStampTracker.TrackFrame(frametime, this.AviAudioFrameDurationTicks, this.AviAudioFrameDuration);
            DateTime test = TimeUtils.LongToDateTime(frametime);
            log.Debug("Audio TimeStamp: " + test.ToString() + ":" + test.Millisecond.ToString() +
                " SolneDorTimeStampPosition: " + (frametime - this.MyTimeStampTracker.AviFirstTimeStamp).ToString()
                + " AviTimeStampPosition: " + this.MyTimeStampTracker.AviTimeStampPosition.ToString()
                + " AviMediaTimeTracker: " + this.MyTimeStampTracker.AviMediaTimeTracker.ToString());

            //! Setting the data into the SampleGrabber-Filter
            pSample.SetTime(this.MyTimeStampTracker.AviTimeStampTicksPosition, this.MyTimeStampTracker.AviTimeStampTicksPosition + this.AviAudioFrameDurationTicks - 1);

            return _MismatchFound;
        }

        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            int ActualDataLength = pSample.GetActualDataLength();
            // Zero-length samples, such as the empty ones SampleCallback sends, are released
            // without being re-stamped.
            if (ActualDataLength == 0)
            {
                log.Debug("ActualDataLength: " + ActualDataLength.ToString());
                if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
                return 0;
            }


            // A repeated timestamp is only logged; the sample is still stamped and passed on.
            if (this.TimeStampCheck == this.MyTimeStampTracker.LastDeliveredTimestamp)
            {
                log.Debug("Double Timestamp in Avi-Generation:" + TimeUtils.LongToDateTime(TimeStampCheck).ToString() + ":" + TimeUtils.LongToDateTime(TimeStampCheck).Millisecond.ToString());
            }
            if (MyTimeStampTracker != null)
            {

                this.SetTimeStampsForAvi(pSample, MyTimeStampTracker.LastDeliveredTimestamp, ActualDataLength);
            }
            
            this.TimeStampCheck =this.MyTimeStampTracker.LastDeliveredTimestamp;

            if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
            return 0;
        }

        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            return 0;
        }

        /// <summary>
        /// Frames are ignored until StartHandler sets Ready. A non-zero LVSTS replaces the stored
        /// video timestamp and real time, while zero clears both.
        /// </summary>
        internal virtual ErrorCode PushNewSample(byte[] myBuffer1, int FrameType, long TimeStamp, long LVSTS, long LVSRT)
        {

            if (this.Ready == true)
            {
                if (this.sampleCounter_delivered == 0)
                {
                    log.Debug("[Renderer.AudioHandler]First AudioSample recognized in Graph #" + this.MyAudioNumber.ToString());
                }

                if (this.sampleCounter_delivered < 10)
                {
                    log.Debug("[Renderer.AudioHandler]Buffer Length:" + myBuffer1.Length + " #" + this.MyAudioNumber.ToString() + " Time: " + DateTime.Now.Millisecond + " QueLength: " + this.mySyncdAudioBuffer.Count);
                }


                // Outside AVI export a full queue drops the new frame but still reports OK; AVI
                // export never drops.
                if (!AviExport && this.mySyncdAudioBuffer.Count >= this.MaximumSamplesInBuffer )
                {
                    log.Debug("[Renderer.AudioHandler]Discarding AudioFrame because of full buffer");
                    return ErrorCode.OK; //discard data if buffer is full/queue is full
                }
                else
                {
                    if (LVSTS != 0)
                    {
                        this.LVSTS = LVSTS;
                        this.LVSRT = LVSRT;
                    }
                    else
                    {                        
                        this.LVSTS = 0;
                        this.LVSRT = 0;
                    }
                }

                // Stop is checked after the sync values are updated, so a stopped handler keeps
                // tracking video but queues nothing.
                if (Stop == true)
                    return ErrorCode.OK;

                // Adds are locked on SyncRoot, the same lock GetSample uses to remove the front
                // frame.
                lock (mySyncdAudioBuffer.SyncRoot)
                {
                    this.mySyncdAudioBuffer.Add(new AudioHandlerBufferData(myBuffer1, TimeStamp));
                }
                this.sampleCounter_received++;
                this.MyLastBufferLength = myBuffer1.Length;
                myBuffer1 = null; //release for garbage collection?

                this.NewFrame = true;
            }
            
            return ErrorCode.OK;
        }

        /// <summary>
        /// Expects at least one queued frame, which SampleCallback's minimum check provides. Reads
        /// the front frame, copies up to iSize bytes into ip and removes it from the queue.
        /// </summary>
        internal virtual int GetSample(IntPtr ip, int iSize, out int iRead, out long Timestamp)
        {
            iRead = ((AudioHandlerBufferData)this.mySyncdAudioBuffer[0]).MyBuffer.Length;

            if (!AviExport)
            {
                // With a margin of 1, more than 6 queued frames cut a 320-byte frame to 240 bytes,
                // and 2 to 6 frames cut it to 304.
                if (this.mySyncdAudioBuffer.Count > this.BufferSpeedUpMargin + 5)
                {
                    iRead = (int)(iRead * 0.75);
                    log.Debug("[Renderer.Audiohandler]Buffer lenght set to 75% to speed up speed up playback and get back in sync ");
                }
                else if (this.mySyncdAudioBuffer.Count > this.BufferSpeedUpMargin)
                {
                    iRead = (int)(iRead * 0.95);
                    log.Debug("[Renderer.Audiohandler]Buffer lenght set to 95% to speed up speed up playback and get back in sync ");
                }
            }

            //this makes the audio continious or if cutting curr audio-samples
            if (this.AviExport && this.MyTimeStampTracker.LastDeliveredTimestamp != 0)  //After performing a jump or not the first audiopacket delivered to an avi
            {//Test if there is a teareffect of the audio
                long diff = ((AudioHandlerBufferData)this.mySyncdAudioBuffer[0]).TimeStamp - this.MyTimeStampTracker.LastDeliveredTimestamp;
                
                // Example: last delivered 1000, front frame 1400, so diff is 400 and a zero-filled
                // frame of iRead bytes stamped 1000 plus AviAudioFrameDuration is delivered first.
                // The real frame stays queued, and later calls keep filling until the gap is 300
                // or less.
                if (diff > 300)  //gap in data
                {
                    this.mySyncdAudioBuffer.Insert(0, new AudioHandlerBufferData(new byte[iRead], this.MyTimeStampTracker.LastDeliveredTimestamp + this.AviAudioFrameDuration));
                }
            }

            // Never copies more than the media sample holds; any extra bytes are cut.
            if (iRead > iSize)
            {
                log.Error("[Renderer.Audiohandler]Buffer lenght longer than expected");
                iRead = iSize; ;
            }

            Timestamp = ((AudioHandlerBufferData)this.mySyncdAudioBuffer[0]).TimeStamp;
            Marshal.Copy(((AudioHandlerBufferData)this.mySyncdAudioBuffer[0]).MyBuffer, 0, ip, iRead); //Copy Samples to MemoryBuffer

            lock (this.mySyncdAudioBuffer.SyncRoot)
            {
                // The whole entry is removed even when only part of it was copied, so the cut
                // bytes are dropped rather than sent in the next sample.
                this.mySyncdAudioBuffer.RemoveAt(0);
            }

            return 0;
        }

        internal virtual int StopHandler()
        {
            this.Stop = true;
            return 0;
        }

        internal virtual int StartHandler()
        {
            this.Ready = true;
            return 0;
        }

        /// <summary>
        /// With false, every frame but the front one is removed; with true, the queue is emptied.
        /// </summary>
        internal virtual void ClearBuffers(bool all)
        {
            if (all == false)
            {
                while (this.mySyncdAudioBuffer.Count > 1)
                    this.mySyncdAudioBuffer.RemoveAt(this.mySyncdAudioBuffer.Count - 1);
            }
            else
                this.mySyncdAudioBuffer.Clear();
        }
    }
}
