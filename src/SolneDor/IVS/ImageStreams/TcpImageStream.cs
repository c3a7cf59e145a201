/*
 * Receives framed image and audio data for one demux session and passes each frame on to
 * OnNewImageStream subscribers from its own background thread. Init opens a TcpDemux session with
 * this object as receiver and exposes a synchronized queue and an auto-reset event through
 * InputQueue and DataAvailable. It then starts a thread that waits on the event and drains the
 * queue through sendFrame. sendFrame reads a 20-byte header, drops frames when the queue backs up,
 * and forwards the payload as raw bytes or a decoded Bitmap. Dispose stops the loop, closes the
 * demux session and releases the queue and event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS;
using System.Security.Cryptography;

namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// Instances come only from GetInstance because the constructor is private; Init must be called
    /// before any frame can be processed.
    /// </summary>
    internal class TcpImageStream : IImageStream, IDisposable, IStreamReceiver
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set by Dispose even when called from the finalizer; the thread checks it before and
        /// after each wait so it stops without touching the closed event.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Latches true on the first audio frame of a non-VoIP entity and is never reset; while
        /// true the I-frame and P-frame drop thresholds are each raised by 33.
        /// </summary>
        private bool anyAudioFrameReceived;
        public bool AnyAudioFrameReceived
        {
            get { return anyAudioFrameReceived; }
        }
        /// <summary>
        /// When true, non-Mobotix JPEG frames are always decoded to a Bitmap, even if
        /// UseOptimizedJPEGMode is set.
        /// </summary>
        private bool bConfigMode;
        private TcpDemux tcpDemux;
        private Thread t;
        private EntityType entityType;
        private ulong sessionID;
        private Guid instID;
        private long entID;
        private StreamType streamType;
        private bool bMobotix;
        /// <summary>
        /// Latches true once a Mobotix frame is handled as MxPEG; from then on every Mobotix frame
        /// is forwarded as raw bytes.
        /// </summary>
        private bool bUseMxPEG;
        /// <summary>
        /// Set only in Init and never cleared there, so a reused instance keeps an earlier true
        /// value.
        /// </summary>
        private bool isVOIP; // optimize for VoIP if true
        public int MaximumSegmentsPerContentFrame { get { return 1; } }
        public ulong SessionID { get { return sessionID; } }
        public long EntityID { get { return entID; } }
        public VsMulticast Multicast { get { return multicast; } }
        private VsMulticast multicast;
        /// <summary>
        /// When true, Mobotix frames skip the MxPEG/Bitmap conversion branch and take the generic
        /// path.
        /// </summary>
        private bool DirtyFlagOverride;
        // data queue
        private Queue unsyncInputQueue;
        /// <summary>
        /// Synchronized wrapper around unsyncInputQueue; all reads, clears and trims in this class
        /// go through it.
        /// </summary>
        private Queue inputQueue;
        public Queue InputQueue { get { return inputQueue; } }

        /// <summary>
        /// The thread waits on this with a 1000 ms timeout, so the queue is still polled about once
        /// a second if no one signals it.
        /// </summary>
        private AutoResetEvent dataAvailable;
        public AutoResetEvent DataAvailable { get { return dataAvailable; } }
        private bool UseOptimizedJPEGMode;

        // input-data
        private int PFrameCounter; // local
        private int IFrameCounter; // local
        private int AudioFrameCounter;
        private int FrameCounter;
        private DateTime lastStatistic = DateTime.Now;
        private DateTime lastStatistic2 = DateTime.Now;

        /// <summary>
        /// Starts true, so P-frames and non-VoIP audio are discarded until the first I-frame gets
        /// past its queue-length check.
        /// </summary>
        private bool waitForNextIFrame = true;
        public bool WaitForNextFullFrame { get { return waitForNextIFrame; } set { waitForNextIFrame = value; } }

        public bool Running { get { return running; } set { running = value; } }

        /// <summary>
        /// Backing delegate for OnNewImageStream; add and remove are synchronized on the instance,
        /// but sendFrame reads it without that lock.
        /// </summary>
        private OnNewImageStreamHandler x;
        public event OnNewImageStreamHandler OnNewImageStream
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                x += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                x -= value;
            }
        }

        private OnConnectionBrokenHandler y;
        public event OnConnectionBrokenHandler OnConnectionBroken
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                y += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                y -= value;
            }
        }


        private TcpImageStream()
        {
        }

        /// <summary>
        /// Returns null, after logging, if construction throws.
        /// </summary>
        public static IImageStream GetInstance()
        {
            TcpImageStream imageStream = null;
            try { imageStream = new TcpImageStream(); }
            catch (Exception e) { log.Error("TcpImageStream GetInstance: Exception: " + e.Message); }
            return imageStream;
        }

        /// <summary>
        /// Stores the JPEG and config-mode flags that sendFrame consults when choosing between raw
        /// JPEG bytes and a decoded Bitmap.
        /// </summary>
        public static IImageStream GetInstance(bool IsConfigMode, bool UseOptimizedJPEGMode)
        {
            TcpImageStream imageStream = null;
            try { imageStream = new TcpImageStream(); }
            catch (Exception e) { log.Error("TcpImageStream GetInstance: Exception: " + e.Message); }

            imageStream.UseOptimizedJPEGMode = UseOptimizedJPEGMode;
            imageStream.bConfigMode = IsConfigMode;
            return imageStream;
        }

        #region Init/Clean
        /// <summary>
        /// Stores the identifiers, works out Mobotix and VoIP flags from the entity manager, and
        /// creates the queue and event. It then opens the demux session and starts the worker
        /// thread. Returns false when TcpDemux.GetInstance yields null; in that case no session is
        /// opened, no handler is subscribed and no thread is started.
        /// </summary>
        public bool Init(EntityType parentEntityType, EntityType entityType, 
            StreamType streamType, ulong sessionID, byte[] DispatcherHeader, 
            Guid installationID, long entID, string host, int port, VsMulticast multicast, bool DirtyFlagOverride)
        {
            this.entityType = entityType;
            this.sessionID = sessionID;
            this.instID = installationID;
            this.entID = entID;
            this.streamType = streamType;
            this.multicast = multicast;
            this.DirtyFlagOverride = DirtyFlagOverride;

            if (CoreServiceHelper.GetIEntityMgrProxy(this.instID).IsSubType(EntityType.VideoServer_MOBOTIX, parentEntityType)) bMobotix = true;
            else bMobotix = false;
            // voip can use its own optimization
            if (CoreServiceHelper.GetIEntityMgrProxy(this.instID).IsSubType(EntityType.CameraVoip, entityType))
                isVOIP = true;
            // Initial capacity 16 with growth factor 1.2; the worker trims it back when it grows.
            unsyncInputQueue = new Queue(16, 1.2f);
            inputQueue = Queue.Synchronized(unsyncInputQueue);
            dataAvailable = new AutoResetEvent(false);
            // The queue and event already exist here, so they are available when the demux is
            // handed this object as receiver.
            tcpDemux = TcpDemux.GetInstance(DispatcherHeader, host, port, installationID);
            if (tcpDemux == null) return false;
            tcpDemux.Open(this, sessionID);
            tcpDemux.OnConnectionBroken += new OnConnectionBrokenHandler(tcpDemuxConncetionBroken);
            // Both the per-demux and the static broken-connection events are routed to the same
            // handler; Dispose unsubscribes from both.
            TcpDemux.StaticOnConnectionBroken += new OnConnectionBrokenHandler(tcpDemuxConncetionBroken);

            // create thread
            if (t != null) { try { t.Abort(); } catch(Exception e) { log.Error(e.Message + e.StackTrace); } }
            t = new Thread(new ThreadStart(imageStreamThread));
            t.IsBackground = true;
            t.Priority = ThreadPriority.AboveNormal;
            t.Start();

            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// runThread is cleared on both paths so the worker loop ends at its next check; managed
        /// resources are released only when called from Dispose().
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                runThread = false;
                if (disposing)
                {
                    try
                    {
                        if (tcpDemux != null)
                        {
                            // Removing a freshly created delegate works because delegate equality
                            // compares target and method, not instance.
                            tcpDemux.OnConnectionBroken -= new OnConnectionBrokenHandler(tcpDemuxConncetionBroken);
                            tcpDemux.Close(sessionID);
                            tcpDemux = null;
                        }
                        TcpDemux.StaticOnConnectionBroken -= new OnConnectionBrokenHandler(tcpDemuxConncetionBroken);
                        inputQueue.Clear();
                        inputQueue.TrimToSize();
                    }
                    catch (Exception e) { log.Error("Disposing ImageStream tcpDemux.Close exception: " + e.Message); }

                    try
                    {
                        if (dataAvailable != null)
                        {
                            dataAvailable.Close();
                            dataAvailable = null;
                        }
                    }
                    catch (Exception e) { log.Error("Disposing ImageStream AutoResetEvent Close exception: " + e.Message); }
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Reaching the finalizer means Dispose() was never called; only the thread flag and
        /// disposed are updated here.
        /// </summary>
        ~TcpImageStream()
        {
            log.Error("Destructor of image stream called: this should not happen!");
            Dispose(false);
        }
        #endregion

        #region Thread Conncetion Broken

        /// <summary>
        /// Forwards the demux's broken-connection notice to OnConnectionBroken subscribers, but
        /// suppresses it while the last frame ended in OutOfMemoryException.
        /// </summary>
        private void tcpDemuxConncetionBroken(object sender, ConnectionBrokenEventArgs myArgs)
        {
            if (y != null && !OutOfMemory)
            {
                y(sender, myArgs);
            }
        }
        #endregion

        #region Thread
        private bool runThread = true;
        /// <summary>
        /// Worker loop: waits for a signal or timeout, then drains the queue one frame at a time
        /// through sendFrame until it is empty or the stream is stopped.
        /// </summary>
        private void imageStreamThread()
        {
            while (runThread) // thread
            {
                try
                {
                    if (disposed) { log.Debug("ImageStream thread finished before WaitOne"); break; }
                    dataAvailable.WaitOne(1000, false);
                    if (disposed) { log.Debug("ImageStream thread finished after WaitOne"); break; }
                    while (inputQueue.Count > 0) // copy
                    {
                        // Stopping in the middle of a drain discards whatever is still queued.
                        if (!runThread) { inputQueue.Clear(); inputQueue.TrimToSize(); break; } // clean
                        byte[] data = (byte[])inputQueue.Dequeue();

                        // Once more than 35 frames remain, spare capacity is released on every
                        // dequeue.
                        if (inputQueue.Count > 35) { inputQueue.TrimToSize(); log.Debug("ImageStream: Queue Trimmed to Size"); }
                        sendFrame(data);

                        // Yields between frames so the worker thread does not hog the CPU while
                        // draining a long queue.
                        Thread.Sleep(1);
                    }
                }
                catch (ThreadAbortException ex) { log.Debug("ThreadabortException received: " + ex.Message); }
                catch (Exception ex) { log.Error("Exception received: " + ex.Message); }
            }
        }

        /// <summary>
        /// Rate-limits the warning to one every 10 seconds; calls in between only count. Example:
        /// the first call logs "0 Frames" because the initial date is long past; then five drops
        /// within 10 s are counted, and the next call after that logs "5 Frames".
        /// </summary>
        public DateTime LastJPEGImageIgnored = new DateTime(2000, 1, 1);
        public int JPEGImagesIgnoredCounter = 0;
        private void LogIgnoreJPEGImage(String text)
        {
            if (DateTime.Now - new TimeSpan(0, 0, 10) > LastJPEGImageIgnored)
            {
                log.Warn(JPEGImagesIgnoredCounter + " Frames; " + text);
                LastJPEGImageIgnored = DateTime.Now;
                JPEGImagesIgnoredCounter = 0;
            }
            else
            {
                JPEGImagesIgnoredCounter++;
            }
        }


        /// <summary>
        /// Same 10-second rate-limited warning as for JPEG, for dropped P-frames.
        /// </summary>
        public DateTime LastPFRAMEImageIgnored = new DateTime(2000, 1, 1);
        public int PFRAMEImagesIgnoredCounter = 0;
        private void LogIgnorePFRAMEImage(String text)
        {
            if (DateTime.Now - new TimeSpan(0, 0, 10) > LastPFRAMEImageIgnored)
            {
                log.Warn(PFRAMEImagesIgnoredCounter + " Frames; " + text);
                LastPFRAMEImageIgnored = DateTime.Now;
                PFRAMEImagesIgnoredCounter = 0;
            }
            else
            {
                PFRAMEImagesIgnoredCounter++;
            }
        }


        /// <summary>
        /// Same 10-second rate-limited warning as for JPEG, for dropped I-frames.
        /// </summary>
        public DateTime LastIFRAMEImageIgnored = new DateTime(2000, 1, 1);
        public int IFRAMEImagesIgnoredCounter = 0;
        private void LogIgnoreIFRAMEImage(String text)
        {
            if (DateTime.Now - new TimeSpan(0, 0, 10) > LastIFRAMEImageIgnored)
            {
                log.Warn(IFRAMEImagesIgnoredCounter + " Frames; " + text);
                LastIFRAMEImageIgnored = DateTime.Now;
                IFRAMEImagesIgnoredCounter = 0;
            }
            else
            {
                IFRAMEImagesIgnoredCounter++;
            }
        }

        public void ClearQueue()
        {
            inputQueue.Clear();
            inputQueue.TrimToSize();
        }

        private bool running = false;
        private bool OutOfMemory = false;
        /// <summary>
        /// data needs a 20-byte header: bytes 4–11 hold the timestamp, bytes 12–15 the frame type,
        /// and the payload starts at offset 20. Frames dropped by the switch return early and do
        /// not count as processed.
        /// </summary>
        private void sendFrame(byte[] data)
        {
            NewImageEventArgs imageArgs;
            long timeStamp = (long)Utils.ToUlong(data[4], data[5], data[6], data[7], data[8], data[9], data[10], data[11]);
            int frameType = (int)Utils.ToUint(data[12], data[13], data[14], data[15]);

            // Counts every dequeued frame, including the ones dropped below.
            completeFramesCounter++;
            if (log.IsInfoEnabled) FrameCounter++;

            switch (frameType)
            {
                case ImageProvider.IMAGE_JPEG:
                    // The count is what is still queued after this frame was dequeued; with 31 or
                    // more waiting, the JPEG is dropped.
                    if (inputQueue.Count > 30)
                    {
                        LogIgnoreJPEGImage("TCP imageStreamThread: max input queue length exceeded -> JPEG frame ignored");
                        unprocessedSegmentCounter++;
                        return;
                    }
                    break;

                case ImageProvider.IMAGE_JPEG2000_I:
                    if (log.IsInfoEnabled) IFrameCounter++;
                    // Limit 65, or 98 once audio has been seen. Example: with audio and 99 frames
                    // still queued, this I-frame is dropped and waitForNextIFrame is set, so later
                    // P-frames are discarded until an I-frame is accepted.
                    int MaximumQueuelengthIFrame = 65;

                    if (anyAudioFrameReceived) MaximumQueuelengthIFrame += 33;

                    if (inputQueue.Count > MaximumQueuelengthIFrame)
                    {
                        LogIgnoreIFRAMEImage("TCP imageStreamThread: max input queue length exceeded -> I-frame ignored");
                        unprocessedSegmentCounter++;
                        waitForNextIFrame = true; return; // ignore P-Frames if I-frame is ignored
                    }
                    waitForNextIFrame = false;

                    break;
                case ImageProvider.IMAGE_JPEG2000_P_26X:
                case ImageProvider.IMAGE_JPEG2000_P:
                    if (log.IsInfoEnabled) PFrameCounter++;
                    // P-frames that arrive while waiting for an I-frame are discarded silently,
                    // without touching unprocessedSegmentCounter.
                    if (waitForNextIFrame) return;

                    // Limit 50, or 83 once audio has been seen; a drop here also forces a wait for
                    // the next I-frame, because later P-frames would be missing the frame they
                    // depend on.
                    int MaximumQueuelengthPFrame = 50;

                    if (anyAudioFrameReceived) MaximumQueuelengthPFrame += 33;

                    if (inputQueue.Count > MaximumQueuelengthPFrame)
                    {
                        LogIgnorePFRAMEImage("TCP imageStreamThread: max input queue lenght exceeded -> P-frame ignored");
                        unprocessedSegmentCounter++;
                        waitForNextIFrame = true; return; // ignore P-Frames if I-frame is ignored
                    }
                    break;

                case FRAME_TYPE.AUDIO:
                    // These Audio frames are only received if the device has no voip so object them 
                    // and do not try to display them.
                    if (!isVOIP)
                    {
                        if (log.IsInfoEnabled) AudioFrameCounter++;
                        anyAudioFrameReceived = true;

                        if (waitForNextIFrame) {
                            log.Debug("Audio frame ignored because of waiting for I-frame");
                            return;
                        }
                    }
                    break;
            }

            if (log.IsInfoEnabled)
            {
                // Runs only when Info logging is enabled, at most once per minute. Example: 1500
                // frames in 60000 ms gives 1500 / 60000 × 1000 = 25 fps.
                double MSSinceLastStatistic = (DateTime.Now - lastStatistic).TotalMilliseconds;
                if (MSSinceLastStatistic >= 60000)
                {
                    double FpSwithAudio = ((double)FrameCounter / MSSinceLastStatistic) * ((double)1000);

                    log.Info("####################TCPImageStream Frame Statistic:################################");
                    log.Info("Frames received: " + FrameCounter + " in " + ((int)MSSinceLastStatistic) + "ms => " + (FpSwithAudio) + "fps");
                    log.Info("IFrames received: " + IFrameCounter + " in " + (int)MSSinceLastStatistic + "ms");
                    log.Info("PFrames received: " + PFrameCounter + " in " + (int)MSSinceLastStatistic + "ms");
                    log.Info("AudioFrames received: " + AudioFrameCounter + " in " + ((int)MSSinceLastStatistic) + "ms");
                    log.Info("");
                    lastStatistic = DateTime.Now;
                    FrameCounter = 0;
                    IFrameCounter = 0;
                    PFrameCounter = 0;
                    AudioFrameCounter = 0;
                }
            }

            try
            {
                if (bMobotix && !DirtyFlagOverride) // images need conversion for Mobotix
                {
                    // Frames whose payload at offset 20 passes the MxPEG check are retyped as
                    // MxPEG, unless they are VA_RFRAME or VA_TFRAME.
                    if (frameType != FRAME_TYPE.VA_RFRAME && frameType != FRAME_TYPE.VA_TFRAME && Utils.CheckForMxPEG(data, 20)) frameType = ImageProvider.IMAGE_MxPEG;

                    // Once bUseMxPEG has latched, every later frame is copied raw. A JPEG that
                    // reaches this branch without passing the MxPEG check is relabelled
                    // IMAGE_MxPEG_DIGEST_JPEG.
                    if (frameType == ImageProvider.IMAGE_MxPEG || bUseMxPEG)
                    {
                        byte[] ImageData = new byte[data.Length - 20];
                        Array.Copy(data, 20, ImageData, 0, data.Length - 20);
                        if (frameType == ImageProvider.IMAGE_JPEG)
                            frameType = ImageProvider.IMAGE_MxPEG_DIGEST_JPEG;
                        imageArgs = new NewImageEventArgs(ImageData, timeStamp, frameType, Error.OK);
                        bUseMxPEG = true;
                    }
                    else if (frameType == ImageProvider.IMAGE_JPEG)
                    {
                        // Before any MxPEG frame has been seen, Mobotix JPEGs are decoded into a
                        // Bitmap from the payload, without copying it first.
                        frameType = ImageProvider.IMAGE_JPEG_BITMAP;
                        MemoryStream memStream = new MemoryStream(data, 20, data.Length - 20); // put the data in a memory stream of the appropriate start point and length
                        Bitmap TestBitmap = new Bitmap(memStream);
                        imageArgs = new NewImageEventArgs(TestBitmap, timeStamp, frameType, Error.OK);
                    }
                    else
                    {
                        byte[] ImageData = new byte[data.Length - 20]; // use raw data for H264 and H265
                        Array.Copy(data, 20, ImageData, 0, data.Length - 20);
                        imageArgs = new NewImageEventArgs(ImageData, timeStamp, frameType, Error.OK);
                    }
                }
                else {
                    switch(frameType) { 
                        case ImageProvider.IMAGE_JPEG:
                            // Raw JPEG bytes are forwarded only outside config mode and with the
                            // optimized mode on; otherwise the payload is decoded into a Bitmap.
                            if (!bConfigMode && UseOptimizedJPEGMode){
                                byte[] ImageData = new byte[data.Length - 20];
                                Array.Copy(data, 20, ImageData, 0, data.Length - 20); // for JPG the raw data will be forwarded
                                imageArgs = new NewImageEventArgs(ImageData, timeStamp, frameType, Error.OK);
                            }
                            else{
                                frameType = ImageProvider.IMAGE_JPEG_BITMAP;
                                imageArgs = new NewImageEventArgs(new Bitmap(new MemoryStream(data, 20, data.Length - 20)), timeStamp, frameType, Error.OK);
                            }
                            break;
                        case ImageProvider.IMAGE_JPEG2000_I:
                        case ImageProvider.IMAGE_JPEG2000_P:
                        case ImageProvider.IMAGE_JPEG2000_P_26X:
                            {
                                byte[] ImageData = new byte[data.Length - 20];
                                Array.Copy(data, 20, ImageData, 0, data.Length - 20);
                                imageArgs = new NewImageEventArgs(ImageData, timeStamp, frameType, Error.OK);
                            }
                            break;
                        default:
                            {
                                byte[] ImageData = new byte[data.Length - 20];
                                Array.Copy(data, 20, ImageData, 0, data.Length - 20);
                                imageArgs = new NewImageEventArgs(ImageData, timeStamp, frameType, Error.OK);
                            }
                            break;
                    }
                }

                // eventhandler for new image available
                if (disposed || x == null) return;
                // When the handler's target is a WinForms Control, the call goes through
                // Utilities.Invoke. Otherwise it is started asynchronously, and the worker waits
                // up to 1 s for it to finish before moving on.
                if (x.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control)))
                {
                    Globals.Utilities.Invoke(x, new Object[2] { this, imageArgs });
                }
                else
                {
                    // When runThread is false no new call starts, and the wait below applies to
                    // the previous call's result still held in the field.
                    if (runThread) result = x.BeginInvoke(this, imageArgs, null, null);
                    if (result != null) result.AsyncWaitHandle.WaitOne(1000, false);
                }
                // A successful delivery clears the flag, so broken-connection notices are
                // forwarded again.
                OutOfMemory = false;
            }
            catch (ThreadAbortException ex) { log.Debug("readImage ThreadAbortException: " + ex.Message); throw ex; }
            catch (OutOfMemoryException) { log.Error("[TcpImageStream.sendFrame] OutOfMemoryException while reading image."); OutOfMemory = true; inputQueue.Clear(); inputQueue.TrimToSize();
                Globals.Utilities.Invoke(x, new Object[2] { this, new NewImageEventArgs(null, timeStamp, frameType, new Error(ErrorCode.ClientLowSystemResources)) });
            }
            catch (Exception ex)
            {
                log.Warn("readImage exception: " + ex.Message + ex.StackTrace);
                // Any other failure, including a failed Bitmap decode, is reported as a 1×1 Bitmap
                // with Error.Unknown. The handler is called synchronously here, even for
                // non-control targets.
                imageArgs = new NewImageEventArgs(new Bitmap(1, 1), timeStamp, ImageProvider.IMAGE_JPEG_BITMAP, Error.Unknown); // send back error here
                if (x.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control)))
                {
                    Globals.Utilities.Invoke(x, new Object[2] { this, imageArgs });
                }
                else
                {
                    x(this, imageArgs);
                }
            }
            // Reached after delivery or after the OutOfMemory or error branches, but not after the
            // early returns for dropped frames or a missing handler.
            processedSegmentCounter++;
        }
        #endregion

        #region Statistics
        /// <summary>
        /// Reports queue length as 0 before Init; incompleteFrames and invalidSegments are always 0
        /// for this stream.
        /// </summary>
        public void GetStatistics(out int queueLength, out long completeFrames, out long incompleteFrames, 
            out long processedSegments, out long unprocessedSegments, out long invalidSegments)
        {
            if (inputQueue != null) queueLength = inputQueue.Count; else queueLength = 0;
            completeFrames = completeFramesCounter;
            incompleteFrames = 0;
            processedSegments = processedSegmentCounter;
            unprocessedSegments = unprocessedSegmentCounter;
            invalidSegments = 0;
        }

        /// <summary>
        /// Leaves the per-minute log counters and lastStatistic untouched.
        /// </summary>
        public void ResetStatistics()
        {
            completeFramesCounter = 0;
            processedSegmentCounter = 0;
            unprocessedSegmentCounter = 0;
        }
        #endregion

        #region Statistic Variables
        /// <summary>
        /// Holds the most recent asynchronous handler call so sendFrame can wait on it.
        /// </summary>
        private IAsyncResult result;
        private long completeFramesCounter;
        private long processedSegmentCounter;
        private long unprocessedSegmentCounter;
        #endregion
    }
}
