/*
 * Takes encoded or decoded video, audio and tracking frames of one stream and routes each by frame
 * type either to a ServiceVideo decoding graph or to a JPEG path. On that path a worker thread
 * draws tracking overlays and privacy masks onto bitmaps. Before each frame, switchToJPEG or
 * switchToDirectShow updates the streaming mode flags, the sample size and the privacy mask, and
 * refetches the mask when the frame time leaves its validity window. Rotation, flip and privacy
 * options are bit flags in shared graph setup data that travel with every pushed sample. Results
 * leave through the image callback, which both paths share.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;

using log4net;
using System.Reflection;
using SolneDor.IVS.Renderer;

using SolneDor;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.RegionSelection;

namespace SolneDor.IVS.Decoder4Service
{
    /// <summary>
    /// Uses the inherited streamType, TheVideoSource, myImaging, jpegStreaming, mpegStreaming and
    /// MyAddImageArrayCallback together with the fields below as the state of one stream.
    /// </summary>
    public class DefaultServicePicture : ServicePicture
    {
        /// <summary>
        /// Worker running doJPEGImageEffects; jpegSetImageData starts a new one only when this is
        /// null or the previous worker is no longer alive.
        /// </summary>
        public Thread applyJPEGImageEffectThread;
        /// <summary>
        /// Loop condition of the worker. Dispose and the no-effects branch of jpegSetImageData
        /// clear it, so the loop ends after its current pass; it is set again just before a new
        /// worker starts.
        /// </summary>
        public bool doJPEGImageEffectsActive = true;
        /// <summary>
        /// Newest decoded frame handed to the worker when tracking sync is off; when sync is on,
        /// the worker itself sets it to the frame it takes from the queue.
        /// </summary>
        public NewImageEventArgs niea;
        /// <summary>
        /// Bitmap the worker is processing; each effect stage may return a new bitmap that replaces
        /// it.
        /// </summary>
        public Bitmap timg;
        public bool bConfigMode;
        /// <summary>
        /// When set, switchToJPEG or switchToDirectShow refetches the privacy mask on the next
        /// frame even if the timestamp still lies inside the mask's validity window; both clear it
        /// after the refetch.
        /// </summary>
        public bool bInvalidatePrivacyMask = false;
        /// <summary>
        /// Cleared whenever a mask is refetched from the video source.
        /// </summary>
        public bool bPrivacyMaskSuppressed = false;
        /// <summary>
        /// Set by SetPrivacyMask so the next frame rebuilds the JPEG mask copy or reinitialises the
        /// graph with the new mask; cleared once that has been done.
        /// </summary>
        private bool bReCalculatePrivacyMask = false;
  
        /// <summary>
        /// Set after a DirectShowInit that completes without exception; in AVI export mode
        /// switchToDirectShow uses it to build the graph only once.
        /// </summary>
        private bool DirectShowInitDone = false;
        /// <summary>
        /// Decoding graph used by the MPEG, MJPEG, audio and tracking paths; mpegDispose sets it to
        /// null, after which those paths return at once.
        /// </summary>
        public ServiceVideo solneDorVideo1 = new ServiceVideo();
        /// <summary>
        /// Sticky error from mask or graph setup. While it is not OK, the MPEG, MJPEG and tracking
        /// paths fire it as an error event and drop their frame. No code in this class sets it back
        /// to OK.
        /// </summary>
        ErrorCode MyLocalError;
        /// <summary>
        /// Value returned by StreamFormat, set by the last handled frame to "JPEG " or to a codec
        /// label.
        /// </summary>
        string _streamFormat = "";
        /// <summary>
        /// Latest tracking sample received while not in graph mode; the worker overlays it and
        /// compares its timestamp with the timestamps of queued frames.
        /// </summary>
        SolneDorTrackingData LastTrackingDataSample = new SolneDorTrackingData();
        /// <summary>
        /// Synchronized wrapper around MyImageBuffer, created on first need, holding decoded frames
        /// that wait for matching tracking data; removals and clears go through its SyncRoot.
        /// </summary>
        protected System.Collections.ArrayList mySyncdImageBuffer;
        protected System.Collections.ArrayList MyImageBuffer = new System.Collections.ArrayList(1);
        /// <summary>
        /// Queue cap: once more than this many frames are held, the oldest is dropped on arrival or
        /// shown by the worker without matching tracking data.
        /// </summary>
        private int mySyncdImageBufferMax = 25;
        /// <summary>
        /// While true, P and B frames are dropped because no I-frame has reached the current graph
        /// yet; it is set on graph init, Stop and SoftStop, and cleared by the first I-frame.
        /// </summary>
        private bool ignoreLeadingPFrames = true;
        
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Last incoming encoded payload, and the video-plus-audio buffer rebuilt from it for the
        /// graph; both are overwritten per frame.
        /// </summary>
        byte[] Videobuffer;
        byte[] VideotempBuffer;
        /// <summary>
        /// Last incoming audio payload, also read by the error log in mpegSetAudioData, and the
        /// audio bytes extracted from it.
        /// </summary>
        byte[] Audiobuffer;
        byte[] AudiotempBuffer;
        /// <summary>
        /// Private mirrors of the Show* setters. _ShowTrackingData decides whether tracking frames
        /// are handled at all, and _ShowShowClassification is passed to the overlay drawing.
        /// </summary>
        bool _ShowTrackingData = false;
        bool _ShowRules = false;
        bool _ShowShowClassification = false;
        bool _ShowSymbolic = false;
        /// <summary>
        /// Set by the first tracking frame and not cleared in this class; together with
        /// _ShowTrackingData it moves the JPEG path from newest-frame-only to the timestamp sync
        /// queue.
        /// </summary>
        bool _anyTrackingDataReceived = false;
        public ImageCollection MyDecodedImageBuffer;
        /// <summary>
        /// Export options, assigned only by the Init overload that takes them and by
        /// OfflineViewerInit; DirectShowInit and CalculatePrivacyMask read ExportAviFile and the
        /// export size from them.
        /// </summary>
        private ExportVideoSetupData myExportVideoSetupData;

        /// <summary>
        /// Setup shared with ServiceVideo: privacy mask, image effect flags, sample size and output
        /// options. It is given to the graph at init, and its effect flags accompany every pushed
        /// video sample.
        /// </summary>
        VideoGraphSetupData myVideoGraphSetupData;
        AudioGraphSetupData myAudioGraphSetupData;
        /// <summary>
        /// Text of the last logged error; FireErrorEvent logs only when the text changes. Mode
        /// switches reset it to " ", so a repeat of the same error is logged again.
        /// </summary>
        string LastErrorMessage = " ";
        /// <summary>
        /// Size of the last bitmap on the JPEG path, reported by ImageWidth and ImageHeight in JPEG
        /// mode; -1 until the first such bitmap.
        /// </summary>
        public int LastImageWidth = -1;
        public int LastImageHeight = -1;
        /// <summary>
        /// Privacy mask copy whose pixel mask is sized for the current decoded frames. The worker
        /// reads only this copy; switchToJPEG builds a complete new copy and swaps it in with one
        /// assignment.
        /// </summary>
        VsPrivacyMask MyPrivacyMaskCopyForJPEG = new VsPrivacyMask();
        /// <summary>
        /// Map from rule UniqueID to rule name for the tracking overlay, built on first use and
        /// then reused.
        /// </summary>
        Hashtable analyticsRuleHash = null;


        /// <summary>
        /// Uses the given mask and a Copy of it for the JPEG path. With null, no mask is set, and
        /// the helper's flag derivation then fails on the missing mask; that exception is caught
        /// and logged there.
        /// </summary>
        public DefaultServicePicture(VsPrivacyMask MyPrivacyMask) : base()
        {
            if (MyPrivacyMask != null)
            {
                myVideoGraphSetupData.MyPrivacyMask = MyPrivacyMask;
                MyPrivacyMaskCopyForJPEG = myVideoGraphSetupData.MyPrivacyMask.Copy;
            }
            else
                myVideoGraphSetupData.MyPrivacyMask = null;
            DefaultServicePictureConstructorHelper(false);
        }
        public DefaultServicePicture() : base()
        {
            DefaultServicePictureConstructorHelper(false);
        }

        /// <summary>
        /// Unlike the other constructors, a null mask is replaced by a new VsPrivacyMask, so a mask
        /// is always present after construction; ISearch is stored in the setup data by the helper.
        /// </summary>
        public DefaultServicePicture(bool ISearch, VsPrivacyMask MyPrivacyMask)
            : base()
        {
            if (MyPrivacyMask != null)
            {
                myVideoGraphSetupData.MyPrivacyMask = MyPrivacyMask;
                MyPrivacyMaskCopyForJPEG = myVideoGraphSetupData.MyPrivacyMask.Copy;
            }
            else
            {
                myVideoGraphSetupData.MyPrivacyMask = new VsPrivacyMask();
                MyPrivacyMaskCopyForJPEG = myVideoGraphSetupData.MyPrivacyMask.Copy;
            }
            DefaultServicePictureConstructorHelper(ISearch);
        }
  
        /// <summary>
        /// Stores the search flag and derives the privacy effect flags from the mask; any exception
        /// is logged, so construction always completes.
        /// </summary>
        private void DefaultServicePictureConstructorHelper(bool ISearch)
        {
            try
            {
                this.myVideoGraphSetupData.IsISearch = ISearch;
                SetImageEffectsFlagsFromPrivacyMask();
            }
            catch (Exception ex)
            {
                log.Error("Initialising DefaultServicePicture failed with exception: " + ex.Message);
            }
        }

        protected void FireErrorEvent(Error myError)
        {
            this.FireErrorEvent(new SolneDor.IVS.Renderer.ErrorEventArgs(myError));
        }

        /// <summary>
        /// Logs only when the error text differs from the previous one, so a run of identical
        /// errors yields one log line, but every call still forwards the code to the base event.
        /// </summary>
        protected void FireErrorEvent(SolneDor.IVS.Renderer.ErrorEventArgs args)
        {
            string str = "[Renderer.SolnedorVideo]ErrorMessage: " + args.Result.Code.ToString();

            if (!LastErrorMessage.Equals(str))
            {
                log.Error(str);
                LastErrorMessage = str;
            }
            base.FireErrorEvent(args.Result.Code);
        }

        /// <summary>
        /// The setter ignores null; a new mask takes effect on the next frame through
        /// SetPrivacyMask.
        /// </summary>
        public VsPrivacyMask PrivacyMask
        {
            get
            {
                return myVideoGraphSetupData.MyPrivacyMask;
            }
            set
            {
                if(value!=null)
                    SetPrivacyMask(value);
            }
        }

        /// <summary>
        /// Archive streams are flagged as archive video in the setup data; every other stream type
        /// clears the flag.
        /// </summary>
        public override void Init(IEntity entity, StreamType streamType)
        {
            base.Init(entity, streamType);
            if (this.streamType.Equals(StreamType.Archive))
                myVideoGraphSetupData.IsArchiveVideo = true;
            else
                myVideoGraphSetupData.IsArchiveVideo = false;
        }
        /// <summary>
        /// If reading the export setup throws, the error is logged and the stream is left without
        /// base initialisation.
        /// </summary>
        public void Init(IEntity entity, StreamType streamType, ExportVideoSetupData exportVideoSetupData)
        {
            try{
                myExportVideoSetupData = exportVideoSetupData; 
                myVideoGraphSetupData = myExportVideoSetupData.VideoGraphSetupData;
                myAudioGraphSetupData = myExportVideoSetupData.AudioGraphSetupData;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message + ex.StackTrace);
                return;
            }
            Init(entity, streamType);
        }

        /// <summary>
        /// Works like the export Init for offline viewing; the archive flag is always set, after
        /// the base initialisation.
        /// </summary>
        public void OfflineViewerInit(ExportVideoSetupData exportVideoSetupData)
        {
            try
            {
                myExportVideoSetupData = exportVideoSetupData;
                myVideoGraphSetupData = myExportVideoSetupData.VideoGraphSetupData;
                myAudioGraphSetupData = myExportVideoSetupData.AudioGraphSetupData;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message + ex.StackTrace);
                return;
            }
            base.OfflineViewerInit();
            myVideoGraphSetupData.IsArchiveVideo = true;
        }
        
        /// <summary>
        /// Clearing doJPEGImageEffectsActive lets the worker loop exit after its current pass. The
        /// graph is then unhooked, stopped and disposed, and both mask references are dropped.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                doJPEGImageEffectsActive = false;
                if (solneDorVideo1 != null)
                    solneDorVideo1.OnError -= new ServiceVideo.OnErrorHandler(this.FireErrorEvent);
                mpegDispose();
                myVideoGraphSetupData.MyPrivacyMask = null; 
                MyPrivacyMaskCopyForJPEG = null;
            }
        }
    
        /// <summary>
        /// Builds the graph for the current sample size and source. It computes the static pixel
        /// mask, fills the setup data with camera name, source, size, RTSP server and a null
        /// renderer, and hooks the image callback. It then initialises either an AVI export graph
        /// or a plain one. An exception leaves MyLocalError at DSUnknownError, which blocks later
        /// graph frames.
        /// </summary>
        private void DirectShowInit(int width, int height, VideoSource myLocalVideoSource, long timestamp)
        {
            try
            {
                CalculatePrivacyMask(width, height);
                String s = "";
                if(TheVideoSource!=null)
                    s = TheVideoSource.Name;
                // The camera name stays empty when no video source is set.
                myVideoGraphSetupData.CamName = s;

                myVideoGraphSetupData.myVideoSource = myLocalVideoSource;
                myVideoGraphSetupData.InitAsService = true;
                myVideoGraphSetupData.samplewidth = width;
                myVideoGraphSetupData.sampleheight = height;
                myVideoGraphSetupData.RTSPServer = RTSPServer;
                myVideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;

                #region handle Options
                // Hands the current image callback to the graph in both forms; SetNewImageCallback
                // forwards later changes to the same graph.
                solneDorVideo1.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
                // this one will be used with shared memory mode
                this.solneDorVideo1.SetNewImageCallback(this.MyAddImageArrayCallback);
                #endregion
                // changes for multiple frames in Export MPEG File
                if (myExportVideoSetupData.ExportAviFile)
                {
                    // In export mode the destination becomes an AVI file, and the updated video
                    // and audio setup are stored back into the export setup before it is passed to
                    // Init whole.
                    myVideoGraphSetupData.myVideoDestination = VideoDestination.AVIFile;
                    myExportVideoSetupData.VideoGraphSetupData = myVideoGraphSetupData;
                    myExportVideoSetupData.AudioGraphSetupData = myAudioGraphSetupData;
                    solneDorVideo1.Init(myExportVideoSetupData);
                }
                else
                    solneDorVideo1.Init(myVideoGraphSetupData);
                DirectShowInitDone = true;
                // A freshly built graph needs an I-frame first, so leading P and B frames are
                // dropped again.
                ignoreLeadingPFrames = true;
            }
            catch (Exception ex)
            {
                
                log.Error("DirectShowInit Exception: " + ex.Message);
                this.MyLocalError = ErrorCode.DSUnknownError;
            }
        }

        /// <summary>
        /// Computes the graph's static pixel mask at the export size when NewWidth is nonzero, else
        /// at the sample size. Example: NewWidth 320 and NewHeight 240 give a 320x240 mask even for
        /// a 704x576 source.
        /// </summary>
        private void CalculatePrivacyMask(int width, int height)
        {
            if (myExportVideoSetupData.NewWidth != 0)
                myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = RegionSelectionForm.CalculateMask(myVideoGraphSetupData.MyPrivacyMask.StaticAreas, myExportVideoSetupData.NewWidth, myExportVideoSetupData.NewHeight, true, true);
            else
                myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = RegionSelectionForm.CalculateMask(myVideoGraphSetupData.MyPrivacyMask.StaticAreas, width, height, true, true);            
        }

        /// <summary>
        /// Stops and disposes the graph; a failure is only logged, and the field ends up null
        /// either way.
        /// </summary>
        private void mpegDispose()
        {    

            if (solneDorVideo1 != null)
            {
                try
                {
                    solneDorVideo1.Stop(false, false);
                    solneDorVideo1.Dispose(true);
                    solneDorVideo1 = null;
                }

                catch (Exception ex)
                {
                    log.Error("Exception while disposing: " + ex.Message);
                }
                solneDorVideo1 = null;
            }
        }
        /// <summary>
        /// Prepares the JPEG path for a frame of the given size and time. It refetches the mask
        /// when the time lies outside ValidFrom..ValidTill or a refetch was requested, rebuilds the
        /// JPEG mask copy when the mask or the size changed, and sets the mode flags to JPEG. It
        /// returns without switching when no mask can be had or the mask computation throws.
        /// </summary>
        private void switchToJPEG(int width, int height, long timestamp)
        {
            bool calculatePMask = false;

            if (myVideoGraphSetupData.MyPrivacyMask == null)
            {
                MyLocalError = ErrorCode.DSUnknownError;
                return;
            }

            // Example: with a mask valid from 1000 to 2000, a frame at 2500 lies outside. Live
            // streams then take the newest mask, other streams the mask valid at 2500.
            if (myVideoGraphSetupData.MyPrivacyMask.ValidFrom > timestamp
            || timestamp > myVideoGraphSetupData.MyPrivacyMask.ValidTill  || bInvalidatePrivacyMask)
            {

                if (streamType.Equals(StreamType.Live))
                {
                    // The old pixel mask array is released before the mask object is replaced.
                    myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = null;
                    myVideoGraphSetupData.MyPrivacyMask = TheVideoSource.GetNewestPrivacyMask();
                    bPrivacyMaskSuppressed = false;
                }
                else
                {
                    myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = null;
                    myVideoGraphSetupData.MyPrivacyMask = TheVideoSource.GetPrivacyMask(timestamp);
                    bPrivacyMaskSuppressed = false;
                }

                // A null result sets the error here; the null check inside the try block below
                // then returns before any mode change.
                if (myVideoGraphSetupData.MyPrivacyMask == null)
                {
                    MyLocalError = ErrorCode.DSUnknownError;
                }
                calculatePMask = true;
                bInvalidatePrivacyMask = false;
            }

            // A size change forces a new pixel mask and records the new size in the setup data.
            if (width != myVideoGraphSetupData.samplewidth ||
                height != myVideoGraphSetupData.sampleheight)
            {
                calculatePMask = true;
                myVideoGraphSetupData.samplewidth = width;
                myVideoGraphSetupData.sampleheight = height;

            }
            try
            {
                if (myVideoGraphSetupData.MyPrivacyMask == null)
                {
                    MyLocalError = ErrorCode.DSUnknownError;
                    return;
                }

              // The new copy is completed first, including a pixel mask for this size when the
              // mask is enabled, and only then published to the worker. A disabled mask is
              // published without recomputing its pixel mask.
              if ((calculatePMask && myVideoGraphSetupData.MyPrivacyMask != null) || (bReCalculatePrivacyMask && myVideoGraphSetupData.MyPrivacyMask != null))
                {
                    VsPrivacyMask newMaskCopy = myVideoGraphSetupData.MyPrivacyMask.Copy;
                    if (myVideoGraphSetupData.MyPrivacyMask.Enabled)
                    {
                        SetImageEffectsFlagsFromPrivacyMask();
                        newMaskCopy.StaticMaskByteArray = RegionSelectionForm.CalculateMask(myVideoGraphSetupData.MyPrivacyMask.StaticAreas, width, height, false, true);
                    }
                    MyPrivacyMaskCopyForJPEG = newMaskCopy;
                    bReCalculatePrivacyMask = false;
                }

                // Already in pure JPEG mode: only the mask upkeep above was needed, so the mode
                // switch below is skipped.
                if (jpegStreaming && !mpegStreaming)
                    return;

                // When coming from graph mode without a mask or size change, the JPEG copy is
                // still rebuilt for this frame size, because DirectShowInit may have sized the
                // graph's mask for the export size.
                if (!calculatePMask)
                {
                    MyPrivacyMaskCopyForJPEG = myVideoGraphSetupData.MyPrivacyMask.Copy;
                    SetImageEffectsFlagsFromPrivacyMask();
                    MyPrivacyMaskCopyForJPEG.StaticMaskByteArray = RegionSelectionForm.CalculateMask(myVideoGraphSetupData.MyPrivacyMask.StaticAreas, width, height, false, true);
                }
            }
            catch(Exception ex)
            {
                log.Error("Error Calculating Privacy Mask",ex);
                MyLocalError = ErrorCode.DSUnknownError;
                return;
            }
            // Resetting the last error text lets the next error be logged even if it matches the
            // previous one.
            LastErrorMessage = " ";
            jpegStreaming = true;
            mpegStreaming = false;
            myVideoGraphSetupData.samplewidth = width;
            myVideoGraphSetupData.sampleheight = height;
        }

        /// <summary>
        /// Prepares the graph path. It refetches the mask under the same window rule as
        /// switchToJPEG, and reinitialises the graph when the mask was refetched, a recalculation
        /// was requested, or the size changed. In AVI export mode a size change does not count, and
        /// the graph is built only until the first init completes. Afterwards the mode flags are
        /// switched to MPEG unless MyLocalError is set.
        /// </summary>
        private void switchToDirectShow(int width, int height, VideoSource myLocalVideoSource, long timestamp)
        {

            bool needCalculatePMask = false;

            if (myVideoGraphSetupData.MyPrivacyMask == null)
            {
                MyLocalError = ErrorCode.DSUnknownError;
                return;
            }         

            if (myVideoGraphSetupData.MyPrivacyMask.ValidFrom > timestamp
                || timestamp > myVideoGraphSetupData.MyPrivacyMask.ValidTill || bInvalidatePrivacyMask)
            {
                    if (streamType.Equals(StreamType.Live))
                    {
                        myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = null;
                        myVideoGraphSetupData.MyPrivacyMask = TheVideoSource.GetNewestPrivacyMask();
                        bPrivacyMaskSuppressed = false;
                    }
                    else
                    {
                        myVideoGraphSetupData.MyPrivacyMask.StaticMaskByteArray = null;
                        myVideoGraphSetupData.MyPrivacyMask = TheVideoSource.GetPrivacyMask(timestamp);
                        bPrivacyMaskSuppressed = false;
                    }
                    
                    if(myVideoGraphSetupData.MyPrivacyMask == null)
                    {
                        MyLocalError=ErrorCode.DSUnknownError;
                        return;
                    }
                    needCalculatePMask = true;
                    bInvalidatePrivacyMask = false;
            }
            else if (myExportVideoSetupData.ExportAviFile)
            {
                // In AVI export the graph is built once, and later size changes do not rebuild it.
                if (!DirectShowInitDone) needCalculatePMask = true;
            }
            else if (width != myVideoGraphSetupData.samplewidth ||
                height != myVideoGraphSetupData.sampleheight)
            {
                // Stop and SoftStop set the sample size to -1, so the first frame after a stop
                // always differs here and rebuilds the graph.
                needCalculatePMask = true;
            }
            if((needCalculatePMask && myVideoGraphSetupData.MyPrivacyMask != null) || (bReCalculatePrivacyMask && myVideoGraphSetupData.MyPrivacyMask != null))
            {
                // The flags are derived first so DirectShowInit hands the current privacy effects
                // to the new graph.
                SetImageEffectsFlagsFromPrivacyMask();
                DirectShowInit(width, height, myLocalVideoSource, timestamp);
                bReCalculatePrivacyMask = false;
            }

            // With an error set, the mode stays unchanged; callers coming from JPEG mode notice
            // this because jpegStreaming is still true.
            if (MyLocalError != ErrorCode.OK)
                return;

            if (jpegStreaming || !mpegStreaming)
            {
                LastErrorMessage = " ";
                jpegStreaming = false;
                mpegStreaming = true;
            }
        }

        /// <summary>
        /// Creates a new image collection around the given frame callback and makes its
        /// AddImageArray the image sink, replacing any earlier sink; it always returns OK.
        /// </summary>
        public virtual SolneDor.IVS.Error RequestFrames(SolneDor.IVS.Renderer.ImageCollection.SingleFrameReadyCallback cb)
        {
            MyDecodedImageBuffer = new SolneDor.IVS.Renderer.ImageCollection(cb, this.FireErrorEvent);
            SetNewImageCallback(new SolneDor.IVS.Renderer.ImageCollection.AddImageArrayCallback(MyDecodedImageBuffer.AddImageArray));
            return Error.OK;
        }


        public override string StreamFormat
        {
            get { return _streamFormat; }   
        }

        /// <summary>
        /// Both modes return the base value.
        /// </summary>
        public override bool CanDeliverSingleImages
        {
            get
            {
                if (jpegStreaming)
                    return base.CanDeliverSingleImages;
                else
                    return base.CanDeliverSingleImages;
            }
        }

        /// <summary>
        /// JPEG mode reports the width of the last processed bitmap; graph mode reports the sample
        /// width, which is -1 after Stop or SoftStop.
        /// </summary>
        public override float ImageWidth
        {
            get
            {
                if (jpegStreaming)
                    return jpegImageWidth;
                else
                    return mpegImageWidth;
            }
        }

        private float jpegImageWidth
        {
            get
            {
                return LastImageWidth;
            }
        }

        private float mpegImageWidth
        {
            get
            {
                return myVideoGraphSetupData.samplewidth;
            }
        }

        public override float ImageHeight
        {
            get
            {
                if (jpegStreaming)
                    return jpegImageHeight;
                else
                    return mpegImageHeight;                
            }
        }

        private float jpegImageHeight
        {
            get
            {
                return LastImageHeight;
            }
        }

        private float mpegImageHeight
        {
            get
            {
                return myVideoGraphSetupData.sampleheight;
            }
        }             

        /// <summary>
        /// Flip and rotation options are bits in the shared effect flags that are passed to the
        /// graph with each sample; getters test a bit, and setters set or clear it.
        /// </summary>
        public bool FlipHorizontal
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.FlipHorizontal) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.FlipHorizontal;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.FlipHorizontal;
                }
            }
        }

        public bool FlipVertical
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.FlipVertical) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.FlipVertical;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.FlipVertical;
                }
            }
        }

        /// <summary>
        /// True when none of the three rotation bits is set. Setting true clears all three; setting
        /// false changes nothing.
        /// </summary>
        public bool Rotate0
        {
            get
            {
                if (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate180) > 0)
                    || ((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate270) > 0)
                    || ((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate90) > 0))
                    return false;
                else
                    return true;
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate180;                
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate270;                                    
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate90;                                    
                }
            }
        }

        /// <summary>
        /// Setting one rotation clears the other two, so at most one rotation bit is set; clearing
        /// it leaves the other bits alone.
        /// </summary>
        public bool Rotate90
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate90) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.Rotate90;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
            }
        }

        public bool Rotate180
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate180) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.Rotate180;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate180;                
                }
            }
        }

        public bool Rotate270
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate270) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.Rotate270 ;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                }
            }
        }

        /// <summary>
        /// The getter reports the Static bit of the mask's own mode, while the setter changes the
        /// effect flag that the worker and graph act on; SetImageEffectsFlagsFromPrivacyMask keeps
        /// the two in step.
        /// </summary>
        public bool PrivacyMaskStaticMode
        {
            get
            {
                return (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.Static) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.PrivacyMaskStaticMode;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.PrivacyMaskStaticMode;
                }
            }
        }

        /// <summary>
        /// Same split as PrivacyMaskStaticMode, for the office mode bit and its effect flag.
        /// </summary>
        public bool PrivavyMaskOfficeMode
        {
            get
            {
                return (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.OfficeMode) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.PrivavyMaskOfficeMode;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.PrivavyMaskOfficeMode;
                }
            }
        }

        /// <summary>
        /// Same split as PrivacyMaskStaticMode, for the moving objects bit and its effect flag.
        /// </summary>
        public bool PrivacyMaskMovingObjects
        {
            get
            {
                return (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.MovingObjects) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.PrivacyMaskMovingObjects;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.PrivacyMaskMovingObjects;
                }
            }
        }

        /// <summary>
        /// True when a mask exists and is disabled; false when it is enabled or absent.
        /// </summary>
        public bool PrivacyMaskSuppressed
        {
            get
            {
                if(myVideoGraphSetupData.MyPrivacyMask!=null)
                    return ((myVideoGraphSetupData.MyPrivacyMask.Enabled == false) ? (bPrivacyMaskSuppressed==false||true) : false);
                return false;
            }

        }

        public bool DeInterlace
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.DeInterlace) > 0) ? true : false);
            }
            set
            {
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.DeInterlace;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.DeInterlace;
                }
            }
        }

        /// <summary>
        /// The setter also stores the value in _ShowTrackingData, which decides whether tracking
        /// frames are handled at all and whether the JPEG path waits for tracking data.
        /// </summary>
        public override bool ShowTrackingData
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.TrackinData) > 0) ? true : false);
            }
            set
            {
                _ShowTrackingData = value;
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.TrackinData;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.TrackinData;
                }
            }
        }

        public override bool ShowRules
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowRules) > 0) ? true : false);
            }
            set
            {
                _ShowRules = value;
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.ShowRules;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.ShowRules;
                }
            }
        }
        public override bool ShowSymbolic
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowSymbolic) > 0) ? true : false);
            }
            set
            {
                _ShowSymbolic = value;
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.ShowSymbolic;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.ShowSymbolic;
                }
            }
        }

        /// <summary>
        /// The mirrored value is passed as the classification switch to the tracking overlay on the
        /// JPEG path.
        /// </summary>
        public override bool ShowClassification
        {
            get
            {
                return (((myVideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowClassification) > 0) ? true : false);
            }
            set
            {
                _ShowShowClassification = value;
                if (value == true)
                {
                    myVideoGraphSetupData.MyImageEffects |= ImageEffectsFlags.ShowClassification;
                }
                else
                {
                    myVideoGraphSetupData.MyImageEffects &= ~ImageEffectsFlags.ShowClassification;
                }
            }
        }

        /// <summary>
        /// The getter reads from the helper of the active mode and returns "none" when that helper
        /// is missing. The setter writes to both, creating the JPEG imaging helper first so later
        /// JPEG frames keep the value.
        /// </summary>
        public override string privacySpecialFeature
        {
            get
            {
                if (jpegStreaming)
                {
                    if (myImaging != null)
                        return myImaging.privacySpecialFeature;
                    else
                        return "none";
                }

                if (solneDorVideo1 != null)
                    return solneDorVideo1.privacySpecialFeature;
                else
                    return "none";
            }
            set
            {
                if (solneDorVideo1 != null)
                    solneDorVideo1.privacySpecialFeature = value;
                if (myImaging == null)
                    myImaging = new PrMatrixRGB();
                if (myImaging != null)
                    myImaging.privacySpecialFeature = value;
            }
        }
        /// <summary>
        /// Feeds a batch of frames in order, turning each into event args for the mode-specific
        /// paths, and stops early when the base cancel flag is set. Only the first frame uses the
        /// caller's ContinueFrame; the rest are sent as continuations. Returns MyLocalError after
        /// the batch.
        /// </summary>
        public ErrorCode SetImageData(ArrayList ImagesData, bool ContinueFrame)
        {
            for (int step = 0; step < ImagesData.Count; ++step)
            {
                if (CancelMultipleFramesRequest)
                    break;
                // JPEG frames stay encoded and go to the graph in AVI export or transcoding;
                // otherwise they are decoded to a bitmap here for the JPEG path.
                int local = ((SingleContentFrame)ImagesData[step]).FrameType;
                NewImageEventArgs imgEventArgs;
                if (local.Equals(FRAME_TYPE.JPEG) || ((SingleContentFrame)ImagesData[step]).FrameType.Equals(FRAME_TYPE.GRANDEYE_JPEG))
                {
                    //JPEG 
                    if (myExportVideoSetupData.ExportAviFile)//if in export mode we will have to 
                    {
                        // ImageRotation values 90000, 180000 and 270000 select the three rotation
                        // flags when CanRotateJPEGImage is false; other nonzero values leave the
                        // flags as they were, and otherwise Rotate0 clears them.
                        if (TheVideoSource.ImageRotation != 0 && !deviceDefinition.CanRotateJPEGImage)//rotate the image right now.
                        {
                            if (TheVideoSource.ImageRotation == 90000)
                                Rotate90 = true;
                            else if (TheVideoSource.ImageRotation == 180000)
                                Rotate180 = true;
                            else if (TheVideoSource.ImageRotation == 270000)
                                Rotate270 = true;
                        }
                        else
                            Rotate0 = true;

                        imgEventArgs = new NewImageEventArgs(((SolneDor.IVS.Globals.SingleContentFrame)ImagesData[step]).Data, ((SolneDor.IVS.Globals.SingleContentFrame)ImagesData[step]).StartTimeStamp, ((SolneDor.IVS.Globals.SingleContentFrame)ImagesData[step]).FrameType, Error.OK);
                    }
                    else if (myVideoGraphSetupData.TransCodingConfig != null && myVideoGraphSetupData.TransCodingConfig.ChannelEnabled)//transcoding
                    {
                        imgEventArgs = new NewImageEventArgs(((SingleContentFrame)ImagesData[step]).Data, ((SingleContentFrame)ImagesData[step]).StartTimeStamp, ((SingleContentFrame)ImagesData[step]).FrameType, Error.OK);
                    }
                    else if (TheVideoSource.ImageRotation != 0 && !deviceDefinition.CanRotateJPEGImage)
                    {
                        // Decodes and rotates the bitmap here, because the bitmap path does not
                        // pass through the graph's rotation flags.
                        System.Drawing.Bitmap rotImg = new System.Drawing.Bitmap(new System.IO.MemoryStream(((SingleContentFrame)ImagesData[step]).Data));
                        if (TheVideoSource.ImageRotation == 90000)
                            rotImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        else if (TheVideoSource.ImageRotation == 180000)
                            rotImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        else if (TheVideoSource.ImageRotation == 270000)
                            rotImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        imgEventArgs = new NewImageEventArgs(rotImg, ((SingleContentFrame)ImagesData[step]).StartTimeStamp, FRAME_TYPE.BITMAP, Error.OK);

                    }
                    else
                        imgEventArgs = new NewImageEventArgs(new Bitmap(new MemoryStream(((SingleContentFrame)ImagesData[step]).Data)), ((SingleContentFrame)ImagesData[step]).StartTimeStamp, FRAME_TYPE.BITMAP, Error.OK);
                }
                else
                {
                    // Encoded video and all other frames keep their payload; rotation is left to
                    // the graph through the flags, chosen as in the export case but checked
                    // against CanRotateMPEGImage.
                    if (TheVideoSource.ImageRotation != 0 && !deviceDefinition.CanRotateMPEGImage)
                    {
                        if (TheVideoSource.ImageRotation == 90000)
                            Rotate90 = true;
                        else if (TheVideoSource.ImageRotation == 180000)
                            Rotate180 = true;
                        else if (TheVideoSource.ImageRotation == 270000)
                            Rotate270 = true;
                    }
                    else
                        Rotate0 = true;
                    imgEventArgs = new NewImageEventArgs(((SingleContentFrame)ImagesData[step]).Data, ((SingleContentFrame)ImagesData[step]).StartTimeStamp, ((SingleContentFrame)ImagesData[step]).FrameType, Error.OK);
                }
                SetImageData(imgEventArgs, ContinueFrame);
                // Every frame after the first continues the sequence.
                ContinueFrame = true; //WICHTIG
            }

            return MyLocalError;
        }

        /// <summary>
        /// A single frame is always treated as continuing the sequence.
        /// </summary>
        public override void SetImageData(NewImageEventArgs newImageEventArgs)
        {
            this.SetImageData(newImageEventArgs, true);
        }

        /// <summary>
        /// Dispatches by frame type; types not listed are ignored.
        /// </summary>
        public override void SetImageData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {   
            switch (newImageEventArgs.FrameType)
            {              
                // MPEG/H264 I-P-Frames Delta-Update-Frame
                case FRAME_TYPE.MPEG4_IFRAME:
                    // Once an I-frame has been pushed, later P and B frames can be decoded and are
                    // accepted from here on.
                    this.mpegSetImageData(newImageEventArgs, continueFrame);
                    ignoreLeadingPFrames = false;
                    break;

                // MPEG/H264 I-Frame, P-Frames dependent on Last Frame
                case FRAME_TYPE.MPEG4_BFRAME:
                case FRAME_TYPE.MPEG4_PFRAME:
                    // P and B frames that arrive before the first I-frame after a graph start or
                    // stop are dropped.
                    if (!ignoreLeadingPFrames)
                        this.mpegSetImageData(newImageEventArgs, continueFrame);
                    break;

                // Decoded bitmaps go to the JPEG effects path; encoded JPEGs go to the graph as
                // MJPEG.
                case FRAME_TYPE.BITMAP:
                    this.jpegSetImageData(newImageEventArgs);
                    break;

                // DirectShowPicture JPG
                case FRAME_TYPE.JPEG:
                case FRAME_TYPE.GRANDEYE_JPEG:
                    this.jpegSetImageDataDS(newImageEventArgs, continueFrame);
                    break;

                case FRAME_TYPE.AUDIO:
                    this.mpegSetAudioData(newImageEventArgs, continueFrame);
                    break;

                // TRACKINGDATA
                case FRAME_TYPE.VA_TFRAME:
                case FRAME_TYPE.VA_RFRAME:
                {
                    if (this._ShowTrackingData == true)//tracking data can be turned on or OFF by docking as well
                    {
                        this.SetTrackingData(newImageEventArgs);
                    }
                    break;
                }
            }
        }
   
        /// <summary>
        /// Handles a decoded bitmap. After switchToJPEG, the frame goes through the effects worker
        /// when any effect other than a bare Rotate180 is active, and straight to the callback
        /// otherwise. An error set earlier is reported, but the frame is still processed.
        /// </summary>
        private void jpegSetImageData(NewImageEventArgs newImageEventArgs)
        {
            if (MyLocalError != ErrorCode.OK)
            {
                this.FireErrorEvent(new SolneDor.IVS.Renderer.ErrorEventArgs(new Error(this.MyLocalError)));
            }

            switchToJPEG(((Image)newImageEventArgs.ImageData).Width, ((Image)newImageEventArgs.ImageData).Height, newImageEventArgs.TimeStamp);

            try
            {
                _streamFormat = "JPEG ";

                // The test compares whole flag values: exactly None or exactly Rotate180 counts as
                // no effects, while any other value, including Rotate180 combined with another
                // bit, uses the worker.
                if (myVideoGraphSetupData.MyImageEffects != ImageEffectsFlags.None && myVideoGraphSetupData.MyImageEffects != ImageEffectsFlags.Rotate180)
                {
                    // With tracking display on and tracking data seen, frames are queued so the
                    // worker can pair them with tracking samples by timestamp. The oldest frame is
                    // dropped when more than 25 are held, so the queue holds at most 26 after this
                    // step.
                    if (_ShowTrackingData && _anyTrackingDataReceived)
                    {
                        if (mySyncdImageBuffer == null)
                            mySyncdImageBuffer = ArrayList.Synchronized(MyImageBuffer);
                        lock (mySyncdImageBuffer.SyncRoot)
                        {
                            if (mySyncdImageBuffer.Count > mySyncdImageBufferMax)
                            {
                                log.Error("JPEG Frame dropped because of full ImageBuffer in DirectShowPicture, while waiting for Trackingdata");
                                mySyncdImageBuffer.RemoveAt(0);
                            }
                            mySyncdImageBuffer.Add(newImageEventArgs);
                        }
                    }
                    else
                    {
                        // Without sync the worker sees only the newest frame, and a frame it has
                        // not picked up yet is replaced. Any queue left from sync mode is emptied.
                        niea = newImageEventArgs;

                        if (mySyncdImageBuffer != null)
                            lock (mySyncdImageBuffer.SyncRoot)
                            {
                                mySyncdImageBuffer.Clear();
                                mySyncdImageBuffer.TrimToSize();
                            }
                    }

                    // Starts the worker on demand; a worker that has ended, for example after
                    // effects were switched off, is replaced by a new thread.
                    if (applyJPEGImageEffectThread == null || !applyJPEGImageEffectThread.IsAlive)
                    {
                        doJPEGImageEffectsActive = true;
                        applyJPEGImageEffectThread = new Thread(
                                new ThreadStart(doJPEGImageEffects));
                        applyJPEGImageEffectThread.Start();
                    }
                }
                else
                {
                    // No effects: the worker is told to stop, the queue is emptied, and the frame
                    // is sent directly without any privacy processing.
                    doJPEGImageEffectsActive = false;
                    if(applyJPEGImageEffectThread!=null && applyJPEGImageEffectThread.ThreadState == ThreadState.Stopped)
                        applyJPEGImageEffectThread = null;
                    if (mySyncdImageBuffer != null)
                        lock (mySyncdImageBuffer.SyncRoot)
                        {
                            mySyncdImageBuffer.Clear();
                            mySyncdImageBuffer.TrimToSize();
                        }
                    try
                    {
                        Image tmpImage = newImageEventArgs.ImageData as System.Drawing.Image;
                        LastImageWidth = tmpImage.Width;
                        LastImageHeight = tmpImage.Height;
                        if (MyAddImageArrayCallback != null)
                        {
                            //HANDLE SHARED MEMORY //no need for privacy masks over SHM
                            MyAddImageArrayCallback(ImageHelperClass.ImageToArray(tmpImage), tmpImage.Width, tmpImage.Height, newImageEventArgs.TimeStamp, false, this.myVideoGraphSetupData.MyPrivacyMask.StaticAreas);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error processing JPEG Image in jpegSetImageData", ex);
                    }
                }  
            }

            catch (Exception ex)
            {
                log.Error("Privacy Mode failed!" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Decodes the header of an encoded video frame, picks the codec and lets
        /// switchToDirectShow match the graph to it. It then repacks the video bytes and optional
        /// audio bytes into one buffer and pushes it with the current effect flags. Invalid sizes
        /// or a failed switch drop the frame with a log entry.
        /// </summary>
        private void mpegSetImageData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (solneDorVideo1 == null)
                return;

            try
            {   
                if (MyLocalError != ErrorCode.OK)
                {
                    this.FireErrorEvent(new SolneDor.IVS.Renderer.ErrorEventArgs(new Error(this.MyLocalError)));
                    return;
                }

                Videobuffer = newImageEventArgs.ImageData as byte[];
                int fullbytes = Videobuffer.Length;
                // Width and height come from the first four bytes; a height of 292 is passed on as
                // 288.
                short w = Utilities.GetInt2(Videobuffer, 0);
                short h = Utilities.GetInt2(Videobuffer, 2);
                if (h == 292)
                    h = 288;
                // The encoding code is the single byte at offset 4, placed in the low byte of a
                // zeroed two-byte array; on little-endian machines this yields its value from 0 to
                // 255.
                byte[] temp = new byte[2];
                temp[0] = Videobuffer[4];
                Int16 VideoEncoding = BitConverter.ToInt16(temp, 0);

                if ((w <= 0) || (h <= 0))
                {
                    log.Error("mpegSetImageData: invalid image resolution: " + w + ", " + h);
                    return;
                }

                VideoSource videoSource;
                // Codes 0 and 5 map to MPEG4, 6 to H.264, 7 to MPEG2 and 8 to MPEG1; any other
                // code uses NATIVE and keeps the previous format label.
                switch (VideoEncoding)
                {
                    case 0:
                        videoSource = VideoSource.DefaultMPEG4;
                        _streamFormat = "MPEG4 ";
                        break;
                    case 5:
                        videoSource = VideoSource.DefaultMPEG4;
                        _streamFormat = "MPEG4 ";
                        break;
                    case 6:
                        videoSource = VideoSource.DefaultH264;
                        _streamFormat = "H.264 ";
                        break;
                    case 7:
                        videoSource = VideoSource.MPEG2;
                        _streamFormat = "MPEG4 ";
                        break;
                    case 8:
                        videoSource = VideoSource.MPEG1;
                        _streamFormat = "MPEG4 ";
                        break;
                    default:
                        videoSource = VideoSource.NATIVE;
                        break;
                }

                switchToDirectShow(w, h, videoSource, newImageEventArgs.TimeStamp);
                // After a failed switch from JPEG mode the graph cannot take the frame, so it is
                // dropped.
                if (jpegStreaming)
                {
                    log.Error("mpegSetImageData: switching to mpeg didn't work -> forget the image");
                    return;
                }
                ErrorCode temporaryErrorCode = ErrorCode.OK;
                // Layout from offset 8: a 4-byte video length, the video bytes, then optionally a
                // 4-byte audio length and the audio bytes. Example: a 120-byte buffer with video
                // length 100 has video at 12..111, audio length 4 at 112..115 and audio at
                // 116..119, ending exactly at 120.
                int pointer = 8;
                int Videoframesize = 0;
                int Audioframesize = 0;

                fullbytes = Videobuffer.Length;
                
 
                int Videoframepointer;
                int Audioframepointer = 0;
                Videoframesize = Utilities.GetInt4(Videobuffer, pointer);
                pointer = pointer + 4;
                Videoframepointer = pointer;
                // These bounds checks keep the array copies below inside the buffer.
                if (Videoframesize < 0 || Videoframesize > fullbytes - Videoframepointer)
                {
                    log.Error("mpegSetImageData: invalid video frame size: " + Videoframesize + ", buffer size: " + fullbytes);
                    return;
                }
                pointer = pointer + Videoframesize;
                if (pointer < fullbytes)
                {
                    // Fewer than four trailing bytes cannot hold an audio length, so the frame is
                    // dropped.
                    if (fullbytes - pointer < 4)
                    {
                        log.Error("Error reconstructing Frame");
                        return;
                    }
                    Audioframesize = Utilities.GetInt4(Videobuffer, pointer);
                    pointer = pointer + 4;
                    Audioframepointer = pointer;
                    if (Audioframesize < 0 || Audioframesize > fullbytes - Audioframepointer)
                    {
                        log.Error("mpegSetImageData: invalid audio frame size: " + Audioframesize + ", buffer size: " + fullbytes);
                        return;
                    }
                    pointer = pointer + Audioframesize;
                    // Leftover bytes after the audio part are logged, but the frame is still used.
                    if (pointer != fullbytes)
                        log.Error("Error reconstructing Frame");
                }

                // Video followed by audio in one buffer; in the example above that is 100 + 4 =
                // 104 bytes.
                VideotempBuffer = new byte[Videoframesize + Audioframesize];

                System.Array.Copy(Videobuffer, Videoframepointer, VideotempBuffer, 0, Videoframesize);

                if (Audioframesize > 0)
                {
                    System.Array.Copy(Videobuffer, Audioframepointer, VideotempBuffer, Videoframesize, Audioframesize);
                }


                // The frame is pushed only when the graph accepts this resolution; otherwise it is
                // dropped and temporaryErrorCode stays OK, so nothing is logged.
                if (solneDorVideo1 != null && solneDorVideo1.CheckResolution(w, h))
                {
                    SolneDorFrameData myFrameData = new SolneDorFrameData();

                    myFrameData.TimeStamp    = newImageEventArgs.TimeStamp;
                    myFrameData.FrameData    = VideotempBuffer;
                    myFrameData.FrameType    = newImageEventArgs.FrameType;
                    myFrameData.Imagewidth   = w;
                    myFrameData.Imageheight  = h;                   
                    myFrameData.Continue     = continueFrame;
                    myFrameData.VideoSource  = videoSource;
                    temporaryErrorCode = solneDorVideo1.PushNewVideoSample(myFrameData, myVideoGraphSetupData.MyImageEffects);
                }
                if (temporaryErrorCode != ErrorCode.OK)
                {
                    log.Error("Error in jpegSetImageDataDS: " + new Error(temporaryErrorCode).ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("DirectShow mpegSetImageData Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an audio frame: codec from byte 4, bitrate as byte 5 times 8, length at offset 8
        /// and data from offset 12, then pushes it to the graph. Example: byte 5 equal to 8 gives
        /// 64; a zero byte falls back to the codec default below.
        /// </summary>
        private void mpegSetAudioData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (solneDorVideo1 == null)
                return;
            int Audioframesize = 0;
            
            try
            {
 
                Audiobuffer = newImageEventArgs.ImageData as byte[];
                int fullbytes = Audiobuffer.Length;
                short w = Utilities.GetInt2(Audiobuffer, 0);
                short h = Utilities.GetInt2(Audiobuffer, 2);
 
                byte[] temp = new byte[2];
                temp[0] = Audiobuffer[4];
                Int16 Audiocodingtype = BitConverter.ToInt16(temp, 0);
                byte[] t2 = new byte[2];
                t2[0] = Audiobuffer[5];
                Int16 Audiobitrate = (Int16)(BitConverter.ToInt16(t2, 0) * 8);


                int Audioframetype = Utilities.GetInt4(Audiobuffer, 4);

                Audioframesize = Utilities.GetInt4(Audiobuffer, 8);
                // Rejects negative or overlong lengths so the copy stays inside the buffer; a
                // 100-byte buffer allows at most 88 bytes of audio.
                if (Audioframesize < 0 || Audioframesize > fullbytes - 12)
                {
                    log.Error("mpegSetAudioData: invalid audio frame size: " + Audioframesize + ", buffer size: " + fullbytes);
                    return;
                }
                AudiotempBuffer = new byte[Audioframesize];
                System.Array.Copy(Audiobuffer, 12, AudiotempBuffer, 0, Audioframesize);

                AudioSource MyAudiosource;
                // Codes 0 and 2 give G.711 u-law with default 32, 1 gives IMA ADPCM with 64, 9
                // gives AAC with 64, and 3 and 4 give no source with 128; any other code gives no
                // source and keeps the header bitrate.
                switch (Audiocodingtype)
                {
                    case 0:
                        MyAudiosource = AudioSource.DefaultG711u_law;
                        if (Audiobitrate == 0)
                            Audiobitrate = 32;
                        break;
                    case 1:
                        MyAudiosource = AudioSource.IMA_ADPCM;
                        if (Audiobitrate == 0)
                            Audiobitrate = 64;
                        break;
                    case 2:
                        MyAudiosource = AudioSource.DefaultG711u_law;
                        if (Audiobitrate == 0)
                            Audiobitrate = 32;
                        break;                    
                    case 3:
                        MyAudiosource = AudioSource.None;
                        if (Audiobitrate == 0)
                            Audiobitrate = 128;
                        break;
                    case 4:
                        MyAudiosource = AudioSource.None;
                        if (Audiobitrate == 0)
                            Audiobitrate = 128;
                        break;
                    case 9:
                        MyAudiosource = AudioSource.DefaultAAC;
                        if (Audiobitrate == 0)
                            Audiobitrate = 64;
                        break;
                    default:
                        MyAudiosource = AudioSource.None;
                        break;
                }
                
                solneDorVideo1.PushNewAudioSample(AudiotempBuffer, MyAudiosource, newImageEventArgs.FrameType, newImageEventArgs.TimeStamp, continueFrame, Audiobitrate);
 
            }
            catch (Exception ex)
            {
                log.Error("DirectShowPicture mpegSetAudioData; BufferSize:" + Audiobuffer.Length + " FrameSize:" + Audioframesize + " Exception: " + ex.Message +  ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// In graph mode the tracking frame is pushed to the graph; otherwise it becomes the sample
        /// the JPEG worker overlays and syncs against. Marking that tracking data has arrived
        /// switches the JPEG path into queued sync mode.
        /// </summary>
        private void SetTrackingData(NewImageEventArgs newImageEventArgs)
        {
            if (solneDorVideo1 == null)
                return;
            try
            {
                if (MyLocalError != ErrorCode.OK)
                {
                    this.FireErrorEvent(new SolneDor.IVS.Renderer.ErrorEventArgs(new Error(this.MyLocalError)));
                    return;
                }

                SolneDorTrackingData myTrackingFrameData;
                myTrackingFrameData = new SolneDorTrackingData();

                myTrackingFrameData.TimeStamp = newImageEventArgs.TimeStamp;
                myTrackingFrameData.TrackingData = newImageEventArgs.ImageData as byte[];
                myTrackingFrameData.FrameType = newImageEventArgs.FrameType;
                _anyTrackingDataReceived = true;
                if (mpegStreaming)
                    solneDorVideo1.PushNewTrackingDataSample(myTrackingFrameData);
                else
                    LastTrackingDataSample = myTrackingFrameData;
            }
            catch (Exception ex)
            {
                log.Error("DirectShowPicture SetTrackingData Exception: " + ex.Message + ex.StackTrace);
            }

            return;
        }

        /// <summary>
        /// Pushes the graph's final sample for offline playback; nothing happens without a graph.
        /// </summary>
        public override void SetLastImageData()//For offline
        {
            if (solneDorVideo1 != null)
                solneDorVideo1.PushLastVideoSample();
        }
       
        /// <summary>
        /// Finds the size of a baseline JPEG by walking marker segments from after the FF D8 start
        /// marker to the first FF C0 frame header, which stores height and width big-endian at
        /// offsets 5 and 7. Returns 0 when found and -1 without the start marker, leaving width and
        /// height untouched. Returns -2 when the markers run out, with width and height then 0.
        /// </summary>
        public static int GetSizeFromJPEG(byte[] jpg, ref short width, ref short height)
        {
            if (jpg[0] != 0xFF || jpg[1] != 0xD8)
                return -1;// not a jpeg at all!        
            int offset = 2;
            int blocklengh = 0;
            width = 0;
            height = 0;

            while (offset < jpg.Length)
            {
                if (jpg[offset] != 0xFF)
                    break;// including end of file

                if (jpg[offset + 1] == 0xC0)
                {
                    height = (short)getInt2(jpg, offset + 5);
                    width = (short)getInt2(jpg, offset + 7);
                    return 0;
                }
                else
                    blocklengh = getInt2(jpg, offset + 2);
                // The length field counts itself but not the two marker bytes. Example: an FF E0
                // segment of length 16 at offset 2 moves the scan to 2 + 16 + 2 = 20.
                offset += blocklengh + 2;
            }
            return -2;// end of file

        }

        /// <summary>
        /// Big-endian 16-bit read: bytes 0x01 and 0xE0 give 1 * 256 + 224 = 480.
        /// </summary>
        public static int getInt2(Byte[] b, int offset)
        {
            byte b1 = b[offset];
            byte b2 = b[offset + 1];
            int ret = b1 * 256 + b2;
            return ret;
        }
        /// <summary>
        /// Sends an encoded JPEG to the graph as MJPEG after reading its size from the header and
        /// letting switchToDirectShow match the graph to that size.
        /// </summary>
        private void jpegSetImageDataDS(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (solneDorVideo1 == null)
                return;

            try
            {
                if (MyLocalError != ErrorCode.OK)
                {
                    this.FireErrorEvent(new SolneDor.IVS.Renderer.ErrorEventArgs(new Error(this.MyLocalError)));
                    return;
                }
                Videobuffer = newImageEventArgs.ImageData as byte[];



                // These defaults survive only when GetSizeFromJPEG finds no start marker; when no
                // frame header is found both become 0, and the check below drops the frame.
                short width = 640;
                short height = 480;

                GetSizeFromJPEG(Videobuffer, ref width, ref height);

                if ((width <= 0) || (height <= 0))
                {
                    log.Error("jpegSetImageDataDS: invalid image resolution: " + width + ", " + height);
                    return;
                }

                switchToDirectShow(width, height, VideoSource.DefaultMJPEG, newImageEventArgs.TimeStamp);
                if (jpegStreaming)
                {
                    log.Error("jpegSetImageDataDS: switching to mjpeg(directShow) didn't work -> forget the image");
                    return;
                }
                SolneDorFrameData myFrameData;
                myFrameData = new SolneDorFrameData();
       
                myFrameData.TimeStamp = newImageEventArgs.TimeStamp;
                myFrameData.FrameData = Videobuffer;
                myFrameData.FrameType = newImageEventArgs.FrameType;
                myFrameData.Imagewidth = width;
                myFrameData.Imageheight = height;
                myFrameData.Continue = continueFrame;
                myFrameData.VideoSource = VideoSource.DefaultMJPEG;

                ErrorCode temporaryErrorCode = solneDorVideo1.PushNewVideoSample(myFrameData, myVideoGraphSetupData.MyImageEffects);

                if (temporaryErrorCode != ErrorCode.OK)
                {
                    log.Error("Error in jpegSetImageDataDS: " + new Error(temporaryErrorCode).ToString());
                }
            }


            catch (Exception ex)
            {

                log.Error("DirectShow jpegSetImageDataDS Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Worker loop of the JPEG effects path, running until doJPEGImageEffectsActive is cleared.
        /// Each pass picks one frame, paired with tracking data when sync is on or else the newest
        /// niea, and skips a frame already processed, by timestamp. It draws the tracking overlay
        /// and applies the enabled privacy effects in the order moving objects, office mode, static
        /// mask. It then records the size and sends the result to the callback. Idle checks sleep
        /// 20 ms.
        /// </summary>
        public void doJPEGImageEffects()
        {
            long currentNiTimestamp = 0;

            while (doJPEGImageEffectsActive)
            {            
                if (_ShowTrackingData && _anyTrackingDataReceived)
                {
                    if (mySyncdImageBuffer == null)
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                    if (mySyncdImageBuffer.Count == 0)
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                    // A head frame with the timestamp just processed is not taken again.
                    if ((mySyncdImageBuffer.Count > 0) &&
                        ((NewImageEventArgs)mySyncdImageBuffer[0]).TimeStamp == currentNiTimestamp)
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                    // No tracking sample yet: the worker waits until one arrives or the queue
                    // exceeds its cap, and in the latter case shows the oldest frame anyway.
                    if (LastTrackingDataSample.TrackingData == null)
                    {
                        // wait for Trackingdata as long there is space in Imagebuffer
                        // to assure that Jpeg-Video-Data will not be discarded in sample-Handler while Jpeg-Trackingdata not arrived in sample-Handler
                        while ((LastTrackingDataSample.TrackingData == null) && _ShowTrackingData)
                        {
                            if (mySyncdImageBuffer.Count > mySyncdImageBufferMax)
                            {
                                log.Error("No Trackingdata in Samplehandler, but Imagebuffer full, display anyway");
                                niea = (NewImageEventArgs)mySyncdImageBuffer[0];
                                lock (mySyncdImageBuffer.SyncRoot)
                                    mySyncdImageBuffer.RemoveAt(0);
                                break;
                            }
                        }
                    }
                    else if (((NewImageEventArgs)mySyncdImageBuffer[0]).TimeStamp > LastTrackingDataSample.TimeStamp)
                    {
                        bool forcedJump = false;
                        // wait until Timestamps Match
                        while ((mySyncdImageBuffer.Count > 0) &&
                            (((NewImageEventArgs)mySyncdImageBuffer[0]).TimeStamp > LastTrackingDataSample.TimeStamp) && _ShowTrackingData)
                        {
                            Thread.Sleep(20);
                            log.Debug("Trackingdata in Samplehandler does not match Video Timestamp, waiting for new Trackingdata");
                            if (mySyncdImageBuffer.Count > mySyncdImageBufferMax)
                            {
                                log.Warn("Trackingdata in Samplehandler does not match Video Timestamp, but Imagebuffer full, display Videodata anyway");
                                niea = (NewImageEventArgs)mySyncdImageBuffer[0];
                                lock (mySyncdImageBuffer.SyncRoot)
                                    mySyncdImageBuffer.RemoveAt(0);
                                forcedJump = true;
                                break;
                            }
                        }
                        if (forcedJump == false)
                        {
                            if (mySyncdImageBuffer.Count <= 0)
                                continue;
                            niea = (NewImageEventArgs)mySyncdImageBuffer[0];
                            lock (mySyncdImageBuffer.SyncRoot)
                                mySyncdImageBuffer.RemoveAt(0);
                        }
                    }
                    else
                    {
                        // A head frame not newer than the tracking sample is taken at once and
                        // overlaid with the latest sample.
                        niea = (NewImageEventArgs)mySyncdImageBuffer[0];
                        lock (mySyncdImageBuffer.SyncRoot)
                            mySyncdImageBuffer.RemoveAt(0);
                    }
                }
                else
                {
                    if (niea == null)
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                    if (niea.TimeStamp == currentNiTimestamp)
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                }

                if (niea == null)
                {
                    Thread.Sleep(20);
                    continue;
                }
                // Remembered so the same frame is not processed twice.
                currentNiTimestamp = niea.TimeStamp;
                    
                // remember the time before the processing of the current image
                DateTime timeWhileApplyJpegImageEffect = System.DateTime.Now;
 
                timg = niea.ImageData as System.Drawing.Bitmap; 

                //************************************************************
                // if Tracking is on, get Tracking data and apply it to Image
                //************************************************************
                if (_ShowTrackingData && _anyTrackingDataReceived && LastTrackingDataSample.TrackingData != null)
                {
                    if (LastTrackingDataSample.TrackingData.Length > 0)
                    {
                        // The rule table is built once from all video analysis modules, mapping
                        // each positive rule UniqueID to its name; Hashtable.Add throws if an ID
                        // repeats.
                        if (analyticsRuleHash == null)
                        {
                            analyticsRuleHash = new Hashtable();
                            List<IEntity> analyticsModules=null;
                            //rules and modules dont go well therefor we have to do this
                            Error res = CoreServiceHelper.GetEntitiesByType(EntityType.VideoAnalysis, out analyticsModules);
                            if (analyticsModules != null)
                            {
                                foreach (VideoAnalysis analyticsModule in analyticsModules)
                                {
                                    foreach (VideoAnalysisRule rule in analyticsModule.Rules)
                                    {
                                        if (rule.UniqueID > 0)
                                            analyticsRuleHash.Add(rule.UniqueID, rule.ruleName);
                                    }
                                }
                            }                        
                        }
                        // Draws the tracking data onto timg with the rule names; passed by ref
                        // because the call may replace the bitmap.
                        TrackingData.ApplyTrackingDataMoreInPlace(ref timg, LastTrackingDataSample.TrackingData, false, _ShowShowClassification, _ShowTrackingData, false, false, analyticsRuleHash);
                        log.Debug("Trackingdata Applied to Videodata, Image Timestamp: " + TimeUtils.LongToDateTime(niea.TimeStamp).ToString()
                            + ":" + TimeUtils.LongToDateTime(niea.TimeStamp).Millisecond
                            + " TrackinData Timestamp: " + TimeUtils.LongToDateTime(LastTrackingDataSample.TimeStamp).ToString()
                            + ":" + TimeUtils.LongToDateTime(LastTrackingDataSample.TimeStamp).Millisecond);
                    }
                    else
                    {
                        log.Debug("Trackingdata Size = 0 bytes, no trackingdata applied");
                    }
                }
                #region Focus of Attention
                // Both blur modes use the same imaging helper, created on first use and shared
                // with privacySpecialFeature.
                if (((myVideoGraphSetupData.MyImageEffects) & ImageEffectsFlags.PrivacyMaskMovingObjects) > 0)
                {
                    if (myImaging == null)
                        myImaging = new PrMatrixRGB();
                    timg = myImaging.BlurMotionOptimized(timg, niea.TimeStamp, MyPrivacyMaskCopyForJPEG);
                }
                
                if (((myVideoGraphSetupData.MyImageEffects) & ImageEffectsFlags.PrivavyMaskOfficeMode) > 0)
                {
                    if (myImaging == null)
                        myImaging = new PrMatrixRGB();
                    if (timg != null)
                        timg = myImaging.BlurMotionOptimizedOffice(timg, niea.TimeStamp, MyPrivacyMaskCopyForJPEG);
                }
                if (((myVideoGraphSetupData.MyImageEffects) & ImageEffectsFlags.PrivacyMaskStaticMode) > 0)
                {
                    // The pixel mask needs three bytes per pixel. When its length does not match
                    // this frame, for example 640x480 needs 921600 bytes, it is rebuilt for this
                    // frame's size.
                    if(MyPrivacyMaskCopyForJPEG.StaticMaskByteArray.Length!= (niea.ImageData as System.Drawing.Image).Width * (niea.ImageData as System.Drawing.Image).Height *3)
                        MyPrivacyMaskCopyForJPEG.StaticMaskByteArray = RegionSelectionForm.CalculateMask(myVideoGraphSetupData.MyPrivacyMask.StaticAreas, (niea.ImageData as System.Drawing.Image).Width, (niea.ImageData as System.Drawing.Image).Height, false, true);
                    if (timg != null)
                        timg = PrMatrixRGB.ApplyStaticMask(timg, MyPrivacyMaskCopyForJPEG);

                }
                #endregion Focus of Attention
                
                // These values feed ImageWidth and ImageHeight in JPEG mode.
                LastImageHeight = timg.Height;
                LastImageWidth = timg.Width;

                // With an error set, the frame is still processed but not delivered.
                if (MyLocalError == ErrorCode.OK)
                {
 
                    TimeSpan tss = DateTime.Now - timeWhileApplyJpegImageEffect;
                    // ===============================================================================
                    // send the generated full bitmap to PictureProvider
                    // ===============================================================================
                    if (MyAddImageArrayCallback != null)
                    {
                        //HANDLE SHARED MEMORY
                        MyAddImageArrayCallback(ImageHelperClass.ImageToArray(timg), timg.Width, timg.Height, niea.TimeStamp, false, myVideoGraphSetupData.MyPrivacyMask.StaticAreas);
                    }  
                }
            }
        }
        /// <summary>
        /// Each privacy effect flag is set only when the mask is enabled and its mode has the
        /// matching bit, so a disabled mask clears all three; a mask must be present.
        /// </summary>
        private void SetImageEffectsFlagsFromPrivacyMask()
        {
            if (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.MovingObjects) == PrivacyMaskMode.MovingObjects) && myVideoGraphSetupData.MyPrivacyMask.Enabled)
                PrivacyMaskMovingObjects = true;
            else
                PrivacyMaskMovingObjects = false;
            if (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.OfficeMode) == PrivacyMaskMode.OfficeMode) && myVideoGraphSetupData.MyPrivacyMask.Enabled)
                PrivavyMaskOfficeMode = true;
            else
                PrivavyMaskOfficeMode = false;
            if (((myVideoGraphSetupData.MyPrivacyMask.Mode & PrivacyMaskMode.Static) == PrivacyMaskMode.Static) && myVideoGraphSetupData.MyPrivacyMask.Enabled)
                PrivacyMaskStaticMode = true;
            else
                PrivacyMaskStaticMode = false;                
        }

        /// <summary>
        /// Necessary for Matrix, stops the Renderer 
        /// </summary>
        public override void Stop() //called from ServiceVideo (ds) only
        {
            if (solneDorVideo1 != null)
            {
                // Dropping leading P and B frames again and setting the size to -1 makes the next
                // frame rebuild the graph in switchToDirectShow.
                ignoreLeadingPFrames = true;
                solneDorVideo1.Stop(false, false);
                myVideoGraphSetupData.samplewidth = -1;
                myVideoGraphSetupData.sampleheight = -1;
            }
        }
        /// <summary>
        /// closes rendering with to signal determined normal stream end 
        /// </summary>
        public override void SoftStop() // called from ServerBin4(Client)
        {
            if (solneDorVideo1 != null)
            {
                ignoreLeadingPFrames = true;
                try
                {
                    // Signals the end of the stream, waits up to about 30 s in 100 ms steps for
                    // the graph to finish, then stops it; errors are logged, and the size is reset
                    // either way.
                    solneDorVideo1.PushLastVideoSample();
                    int i = 0;
                    // wait max. 30s for graph completion
                    if (solneDorVideo1.myVideoGraph != null)
                    {
                        while (!solneDorVideo1.myVideoGraph.GraphExitCompletedEx)
                        {
                            Thread.Sleep(100);
                            i += 100;
                            // The loop breaks once i exceeds 30000, that is after 301 sleeps,
                            // about 30.1 s.
                            if (i > 30000)
                                break;
                        }
                    }
                    solneDorVideo1.Stop(false, false);
                }
                catch (Exception ex)
                {
                    log.Error("Error in DefaultServicePicture.SoftStop " + ex.Message + ex.StackTrace);
                }
                myVideoGraphSetupData.samplewidth = -1;
                myVideoGraphSetupData.sampleheight = -1;
            }
        }

        /// <summary>
        /// necessary to be able to change channel or window in Matrix 
        /// </summary>
        public override void ClearBuffers()
        {
            // Only graph mode has buffers to clear; in JPEG mode nothing happens.
            if (mpegStreaming && solneDorVideo1 != null)
            {
                solneDorVideo1.ClearBuffers();
            }
        }
        /// <summary>
        /// necessary for Matrix, will force TrackingData-processing/OverlayDrawRenderers 
        /// to process last trackingdata-sample received previously pushed to overwrite rule overlays left on screen 
        /// in case video was displayed only and TrackingData had to be cleared after losing video-docking-area
        /// os trackingdata is not overwritten with empty rule-free data and will remain visible in current frame
        /// </summary>
        public void SignalSingleStep() // called by ServerBin4(NewMatrix) 
        {
            // Each link of the chain is checked, so a missing graph, handler or normalizer skips
            // the reset; buffers are cleared either way.
            if (solneDorVideo1 != null
                && solneDorVideo1.myVideoGraph != null
                && solneDorVideo1.myVideoGraph.MyImageHandler != null
                && solneDorVideo1.myVideoGraph.MyImageHandler.MyDeltaTimeNormalizer != null)
                solneDorVideo1.myVideoGraph.MyImageHandler.MyDeltaTimeNormalizer.Reset();
            ClearBuffers();
        }
        /// <summary>
        /// Takes effect on the next frame: the recalculation flag makes switchToJPEG rebuild the
        /// JPEG copy or switchToDirectShow reinitialise the graph.
        /// </summary>
        public void SetPrivacyMask(VsPrivacyMask MyMask)
        {
            myVideoGraphSetupData.MyPrivacyMask = MyMask;
            bReCalculatePrivacyMask = true;
        }
        /// <summary>
        /// Stored here for the JPEG path and forwarded to the graph when one exists; DirectShowInit
        /// hands the stored callback to each new graph.
        /// </summary>
        public override void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack)
        {
            this.MyAddImageArrayCallback = MyCallBack;
            if (solneDorVideo1 != null)
            {
                this.solneDorVideo1.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
                this.solneDorVideo1.SetNewImageCallback(this.MyAddImageArrayCallback);
            }
        }

        #region Timeshift management
        /// <summary>
        /// Without a graph the getter returns a new Timeshift and the setter does nothing.
        /// </summary>
        public Timeshift Timeshift
        {
            get
            {
                if (solneDorVideo1 != null)
                {
                    return solneDorVideo1.Timeshift;
                }
                else
                {
                    return new Timeshift();
                }
            }
            set
            {
                if (solneDorVideo1 != null)
                {
                    solneDorVideo1.Timeshift = value;
                }
            }
        }
        #endregion
    }
}
