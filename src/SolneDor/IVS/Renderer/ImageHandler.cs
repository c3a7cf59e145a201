using System;
using System.Collections;
using System.Runtime.InteropServices;
using DirectShowLib;
using GenericSampleSourceFilterClasses;
using SolneDor.IVS.Globals;
using log4net;

namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Base of the per-codec image handlers: it queues the frames pushed from outside and fills the
    /// samples the generic sample source filter asks for, one frame per sample, in the order
    /// pushed. It is the video sibling of AudioHandler (same buffer, sync and timestamp design).
    /// The parameterless constructor builds no synchronized buffer wrapper; handlers made with it
    /// build their own or deliver without one.
    /// </summary>
    public class ImageHandler : IGenericSampleCB, IDisposable
    {
        /// <summary>
        /// A handler's state as 005's AVI export dialog takes it in its (empty) handler-status
        /// callbacks; no caller names a state.
        /// </summary>
        public enum ImagehandlerStatus
        {
        }

        internal static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary> One second in DirectShow reference time (100 ns units). </summary>
        protected const long UNIT = 10000000;

        /// <summary>
        /// Frame spacing of exported AVI files: 40 ms, i.e. 400000 reference-time ticks, 25 fps.
        /// </summary>
        public static long AviFrameDuration = 40;
        public static long AviFrameDurationTicks = UNIT / 1000 * AviFrameDuration;

        /// <summary>
        /// Whether the WPF JPEG decoder can be loaded. A handler that fails to load it clears the
        /// flag, so all later frames take the GDI+ path.
        /// </summary>
        protected static bool Net35Available = true;

        public Guid MyMediaSubType;
        public VideoSource MyVideoSource = VideoSource.None;
        public int Width;
        public int Height;
        public string CamName = "";
        protected int MyVideoNumber = 0;
        /// <summary> Size of the source filter's samples; 1 until the first sample is seen. </summary>
        protected int CbData = 1;

        /// <summary>
        /// The backing list of ImageHandlerBufferData; all other code goes through the wrapper
        /// mySyncdImageBuffer.
        /// </summary>
        public ArrayList MyImageBuffer = new ArrayList(25);
        protected ArrayList mySyncdImageBuffer;
        public ArrayList MyTrackingDataBuffer = new ArrayList(25);
        /// <summary> Tracking data (SolneDorTrackingData), the head matching the frame last delivered. </summary>
        public ArrayList MySyncdTrackingDataBuffer;
        /// <summary>
        /// Live video drops incoming frames once this many are queued; archive video waits for
        /// room instead.
        /// </summary>
        protected int MaximumSamplesInBuffer = 25;
        protected int MinimumSamplesInBuffer = 1;

        public bool Ready = false;
        public bool Stop = false;
        public bool IsArchiveVideo = false;
        public bool ShowTrackingData = false;
        /// <summary> Set to keep the next grabbed frame from the image callback; the grabber clears it. </summary>
        public bool SkipOneFrame = false;
        /// <summary> Set once the end-of-stream marker (PushLastVideoSample) has been delivered. </summary>
        public bool LastFrameDelivered = false;
        public int framesDelivered = 0;
        public int framesReceived = 0;

        //syncparameters:
        /// <summary> Timestamp of the frame last delivered to the graph. </summary>
        public long AVSTS = 0;
        /// <summary>
        /// Last video sample timestamp and the wall-clock time it was delivered; the audio handler
        /// waits on them. Zero means no video reference.
        /// </summary>
        public long LVSTS = 0;
        public long LVSRT = 0;
        /// <summary> Last audio sample timestamp and wall-clock time, as pushed with each frame. </summary>
        public long LASTS = 0;
        public long LASRT = 0;

        public TimeStampTracker MyTimeStampTracker = null;
        /// <summary> Told the timestamp of every frame delivered (the RTSP listener stamps with it). </summary>
        public Action<long> MyTimeStampUpdate = null;
        /// <summary> Paces delivery when set (timeshift); null delivers frames as they come. </summary>
        public DeltaTimeNormalizer MyDeltaTimeNormalizer = null;
        private Timeshift timeshift = new Timeshift();

        public ImageHandler()
        {
            MySyncdTrackingDataBuffer = ArrayList.Synchronized(MyTrackingDataBuffer);
        }

        public ImageHandler(int MyVideoNumber, string CamName)
            : this()
        {
            this.MyVideoNumber = MyVideoNumber;
            if (CamName != null)
                this.CamName = CamName;
            mySyncdImageBuffer = ArrayList.Synchronized(MyImageBuffer);
        }

        #region properties
        public Guid MediaSubType
        {
            get { return MyMediaSubType; }
        }

        public int BufferedSamples
        {
            get { return mySyncdImageBuffer == null ? 0 : mySyncdImageBuffer.Count; }
        }

        /// <summary>
        /// With UseTimeshift, frames are held back to keep TimeShiftBufferSize ms buffered and
        /// delivered at the pace of their timestamps; without it they go out as they come.
        /// </summary>
        public virtual Timeshift Timeshift
        {
            get { return timeshift; }
            set
            {
                timeshift = value ?? new Timeshift();
                if (timeshift.UseTimeshift)
                    MyDeltaTimeNormalizer = new DeltaTimeNormalizerEx(timeshift.NrOfFramesForStatistics, timeshift.TimeShiftBufferSize, CamName);
                else
                    MyDeltaTimeNormalizer = null;
            }
        }
        #endregion

        public virtual void Dispose()
        {
            Stop = true;
            ClearBuffers(true);
        }

        public virtual Guid GetMediaSubType()
        {
            return MyMediaSubType;
        }

        #region --SetMediaType--
        /// <summary>
        /// Gives the source filter its output format (24 bits per pixel) and sample size. On
        /// failure the checked HRESULT comes back and the media type is not freed.
        /// </summary>
        public virtual int SetMediaType(IGenericSampleConfig psc, int width, int height, int BufferSize)
        {
            Width = width; Height = height;
            AMMediaType imt = GetVideoMediaType(MyMediaSubType, 24, Width, Height);
            CbData = BufferSize;
            int hr = psc.SetMediaTypeEx(imt, BufferSize);
            hr = GraphControl.CheckForError(hr, "SetMediaType,Error Setting Media Type");
            if (hr < 0)
                return hr;
            DsUtils.FreeAMMediaType(imt);
            return 0;
        }

        /// <summary>
        /// A video media type of the given subtype and size with a VideoInfo format block (in
        /// CoTaskMem, freed with DsUtils.FreeAMMediaType). Frames are spaced AviFrameDurationTicks.
        /// </summary>
        protected virtual AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
        {
            int imageSize = Width * Height * BitCount / 8;
            VideoInfoHeader vih = new VideoInfoHeader();
            vih.SrcRect.right = Width;
            vih.SrcRect.bottom = Height;
            vih.TargetRect.right = Width;
            vih.TargetRect.bottom = Height;
            vih.AvgTimePerFrame = AviFrameDurationTicks;
            vih.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
            vih.BmiHeader.Width = Width;
            vih.BmiHeader.Height = Height;
            vih.BmiHeader.Planes = 1;
            vih.BmiHeader.BitCount = BitCount;
            // Uncompressed RGB has compression 0 (BI_RGB); any other subtype carries its FOURCC in
            // the first field of the GUID.
            vih.BmiHeader.Compression = mediaSubType == DirectShowLib.MediaSubType.RGB24 ? 0 : BitConverter.ToInt32(mediaSubType.ToByteArray(), 0);
            vih.BmiHeader.ImageSize = imageSize;

            AMMediaType mediaType = new AMMediaType();
            mediaType.majorType = DirectShowLib.MediaType.Video;
            mediaType.subType = mediaSubType;
            mediaType.formatType = FormatType.VideoInfo;
            mediaType.fixedSizeSamples = false;
            mediaType.temporalCompression = mediaSubType != DirectShowLib.MediaSubType.RGB24;
            mediaType.sampleSize = imageSize;
            mediaType.formatSize = Marshal.SizeOf(vih);
            mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
            Marshal.StructureToPtr(vih, mediaType.formatPtr, false);
            return mediaType;
        }
        #endregion

        #region --callback--
        /// <summary>
        /// Called by the source filter for each output sample; fills it with the oldest queued
        /// frame. With nothing queued it returns an empty sample after a short wait. It answers
        /// S_FALSE (1) once stopped or when the end-of-stream marker is reached, which ends the
        /// stream. The sample is released on every path.
        /// </summary>
        public virtual int SampleCallback(IMediaSample pSample)
        {
            return DeliverSample(pSample, false);
        }

        /// <summary>
        /// The same for AVI export: no pacing, and each sample is stamped on the continuous AVI
        /// timeline (SetTimeStampsForAvi).
        /// </summary>
        public int SampleCallbackForAvi(IMediaSample pSample)
        {
            return DeliverSample(pSample, true);
        }

        private int DeliverSample(IMediaSample pSample, bool ForAvi)
        {
            int hr = 0;
            try
            {
                if (Stop)
                {
                    pSample.SetActualDataLength(0);
                    return 1;
                }
                if (mySyncdImageBuffer != null && mySyncdImageBuffer.Count < MinimumSamplesInBuffer)
                {
                    // No frame to deliver: an empty sample keeps the source filter asking.
                    System.Threading.Thread.Sleep(5);
                    pSample.SetActualDataLength(0);
                    return 0;
                }
                if (!ForAvi && MyDeltaTimeNormalizer != null)
                {
                    while (!Stop && MyDeltaTimeNormalizer.NormalizeFrameTime(mySyncdImageBuffer, MaximumSamplesInBuffer))
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                }
                ImageHandlerBufferData head = mySyncdImageBuffer != null ? (ImageHandlerBufferData)mySyncdImageBuffer[0] : new ImageHandlerBufferData(false);

                IntPtr PData;
                hr = pSample.GetPointer(out PData);
                GraphControl.CheckForError(hr, "ImageHandler SampleCallback.GetPointer");
                if (hr < 0)
                    return hr;
                // Reads the allocator sample size once; GetImage uses it as the maximum copy length.
                if (CbData == 1)
                    CbData = pSample.GetSize();

                int iRead;
                bool Continue;
                bool SEIEndMessage;
                bool SetDiscontinuityExplicit;
                long Timestamp;
                hr = GetImage(PData, CbData, out iRead, out Continue, out SEIEndMessage, out SetDiscontinuityExplicit, out Timestamp);
                if (SEIEndMessage)
                {
                    // The end-of-stream marker: nothing follows it.
                    LastFrameDelivered = true;
                    pSample.SetActualDataLength(0);
                    return 1;
                }
                if (hr != 0)
                    return hr;
                pSample.SetActualDataLength(iRead);
                pSample.SetSyncPoint(head.SyncFrame);
                pSample.SetDiscontinuity(head.bDiscontinuitiy || SetDiscontinuityExplicit);
                if (iRead == 0)
                    return 0;

                if (MyTimeStampTracker == null)
                    MyTimeStampTracker = new TimeStampTracker(Timestamp);
                MyTimeStampTracker.LastDeliveredTimestamp = Timestamp;
                if (ForAvi)
                    SetTimeStampsForAvi(pSample, Timestamp);
                AVSTS = Timestamp;
                LVSTS = Timestamp;
                LVSRT = TimeUtils.DateTimeToLong(DateTime.Now);
                framesDelivered++;
                // Tracking data older than this frame is dropped, so the head matches the frame.
                lock (MySyncdTrackingDataBuffer.SyncRoot)
                {
                    while (MySyncdTrackingDataBuffer.Count > 1 && ((SolneDorTrackingData)MySyncdTrackingDataBuffer[1]).TimeStamp <= Timestamp)
                        MySyncdTrackingDataBuffer.RemoveAt(0);
                }
                if (MyTimeStampUpdate != null)
                    MyTimeStampUpdate(Timestamp);
            }
            catch (Exception except)
            {
                log.Error("[Renderer.ImageHandler]SampleCallback" + MyVideoNumber.ToString() + CamName, except);
            }
            finally
            {
                // Done with the sample; it is a COM object only when a native filter made it.
                if (Marshal.IsComObject(pSample))
                    Marshal.ReleaseComObject(pSample);
            }
            return hr;
        }

        /// <summary>
        /// Copies the oldest queued frame to ip (at most iSize bytes) and removes it from the
        /// queue; the caller makes sure one is queued. SEIEndMessage is true for the end-of-stream
        /// marker, which carries no data.
        /// </summary>
        internal virtual int GetImage(IntPtr ip, int iSize, out int iRead, out bool Continue, out bool SEIEndMessage, out bool SetDiscontinuityExplicit, out long Timestamp)
        {
            ImageHandlerBufferData head = (ImageHandlerBufferData)mySyncdImageBuffer[0];
            Continue = head.Continue;
            SEIEndMessage = head.LastFrame;
            SetDiscontinuityExplicit = head.SetDiscontinuityExplicit;
            Timestamp = head.TimeStamp;
            iRead = head.MyBuffer.Length;
            if (iRead > iSize)
            {
                log.Error("[Renderer.Imagehandler]Buffer lenght longer than expected" + CamName);
                iRead = iSize;
            }
            Marshal.Copy(head.MyBuffer, 0, ip, iRead);
            lock (mySyncdImageBuffer.SyncRoot)
            {
                mySyncdImageBuffer.RemoveAt(0);
            }
            return 0;
        }

        /// <summary>
        /// Stamps an AVI sample on the continuous timeline of MyTimeStampTracker (made on the first
        /// frame): AviFrameDuration steps from the first frame up to frametime.
        /// </summary>
        /// <returns>True if timestamp mismatch</returns>
        public bool SetTimeStampsForAvi(IMediaSample pSample, long frametime)
        {
            bool _MismatchFound = false;
            if (MyTimeStampTracker == null)
            {
                MyTimeStampTracker = new TimeStampTracker(frametime);
            }
            MyTimeStampTracker.TrackFrame(frametime, AviFrameDurationTicks, AviFrameDuration);
            pSample.SetTime(MyTimeStampTracker.AviTimeStampTicksPosition, MyTimeStampTracker.AviTimeStampTicksPosition + AviFrameDurationTicks - 1);
            return _MismatchFound;
        }

        /// <summary>
        /// Length in ms of the AVI timeline stamped so far (SetTimeStampsForAvi), up to the end of
        /// the last frame; 0 before the first.
        /// </summary>
        public long AviDuration
        {
            get { return MyTimeStampTracker == null ? 0 : MyTimeStampTracker.AviTimeStampPosition + AviFrameDuration; }
        }
        #endregion

        #region --push--
        /// <summary>
        /// Queues one frame. Frames are ignored until StartHandler sets Ready and after Stop. A
        /// frame that starts a new group (not Continue) is marked as a discontinuity. Any exception
        /// comes back as DSUnknownError, after which the graph waits for the next I-frame.
        /// </summary>
        internal virtual ErrorCode PushNewSample(SolneDorFrameData NewFrame, long LASTS, long LASRT, bool SetDiscontinuityExplicit)
        {
            try
            {
                if (!Ready || Stop)
                    return ErrorCode.OK;
                if (framesReceived == 0)
                {
                    log.Debug("[Renderer.ImageHandler]First VideoSample recognized in Graph #" + MyVideoNumber.ToString() + CamName);
                }
                // Archive frames wait for room, live frames are dropped when the queue is full.
                while (IsArchiveVideo && !Stop && mySyncdImageBuffer.Count >= MaximumSamplesInBuffer)
                {
                    System.Threading.Thread.Sleep(5);
                }
                if (mySyncdImageBuffer.Count >= MaximumSamplesInBuffer)
                {
                    log.Debug("[Renderer.ImageHandler]Discarding VideoFrame because of full buffer" + CamName);
                    return ErrorCode.OK;
                }
                this.LASTS = LASTS;
                this.LASRT = LASRT;
                bool SyncFrame = NewFrame.FrameType != FRAME_TYPE.MPEG4_PFRAME && NewFrame.FrameType != FRAME_TYPE.MPEG4_BFRAME;
                lock (mySyncdImageBuffer.SyncRoot)
                {
                    mySyncdImageBuffer.Add(new ImageHandlerBufferData(NewFrame, !NewFrame.Continue, SyncFrame, SetDiscontinuityExplicit));
                }
                framesReceived++;
                return ErrorCode.OK;
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.ImageHandler]PushNewSample" + CamName, ex);
                return ErrorCode.DSUnknownError;
            }
        }

        /// <summary> Queues the end-of-stream marker after the frames already queued. </summary>
        internal virtual void PushLastVideoSample()
        {
            if (mySyncdImageBuffer == null)
                return;
            lock (mySyncdImageBuffer.SyncRoot)
            {
                mySyncdImageBuffer.Add(new ImageHandlerBufferData(true));
            }
        }

        /// <summary> Queues tracking data; the oldest is dropped once the queue is full. </summary>
        internal virtual void PushNewTrackingDataSample(SolneDorTrackingData NewFrame)
        {
            lock (MySyncdTrackingDataBuffer.SyncRoot)
            {
                if (MySyncdTrackingDataBuffer.Count >= MaximumSamplesInBuffer)
                    MySyncdTrackingDataBuffer.RemoveAt(0);
                MySyncdTrackingDataBuffer.Add(NewFrame);
            }
        }
        #endregion

        internal virtual int StopHandler()
        {
            Stop = true;
            return 0;
        }

        internal virtual int StartHandler()
        {
            Ready = true;
            return 0;
        }

        /// <summary>
        /// With all false, the head frame is kept and every later frame is dropped. With all true,
        /// the queues are emptied.
        /// </summary>
        internal virtual void ClearBuffers(bool all)
        {
            if (mySyncdImageBuffer != null)
            {
                lock (mySyncdImageBuffer.SyncRoot)
                {
                    if (all == false)
                    {
                        while (mySyncdImageBuffer.Count > 1)
                            mySyncdImageBuffer.RemoveAt(mySyncdImageBuffer.Count - 1);
                    }
                    else
                        mySyncdImageBuffer.Clear();
                }
            }
            MySyncdTrackingDataBuffer.Clear();
        }
    }
}
