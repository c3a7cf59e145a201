/*
 * Drives one ExportGraphEx video filter graph for live, playback or export video. Init only stores
 * setup data and picks the SampleGrabber option; the graph is built on the first supported start
 * frame PushNewVideoSample receives, through CheckVideoGraphInit, InternalVideoInit and Start, and
 * later video, tracking and audio samples are forwarded to it. Streaming-only transcoding sends
 * frames straight to the RTSP server instead. The VideoInitRunning and StopThreadRunning flags
 * make pushes drop frames while a graph is built or torn down, and a static counter shared by all
 * instances numbers the graphs. Failures land in MyVideoError and OnError.
 */
using System;
using System.Drawing;
using System.Diagnostics;

using SolneDor.IVS.Renderer;
using SolneDor.IVS.Globals;

using log4net;

namespace SolneDor.IVS.Decoder4Service
{
    public class ServiceVideo
    {
        /// <summary>
        /// Count of graphs that currently exist across all instances; InternalVideoInit increments
        /// it and uses the new value as the graph number, while a failed build and Stop decrement
        /// it, each under NumberOfGraphsLock. CheckSystemRecources compares it with
        /// MaxNumberOfFilterGraphs only when UseMaxNumberOfVideoWindows is true.
        /// </summary>
        public static int NumberOfFilterGraphs = 0;
        public static int MaxNumberOfFilterGraphs = 100;

        private static object NumberOfGraphsLock = new object();
        private static object _DSInitLock = new object();

        internal static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null until the first supported frame builds it; Stop disposes and nulls it, after which
        /// the next supported frame builds a new graph from the current setup data.
        /// </summary>
        public ExportGraphEx myVideoGraph;

        private VideoGraphSetupData VideoGraphSetupData;
        private AudioGraphSetupData AudioGraphSetupData;
        private ExportVideoSetupData ExportVideoSetupData;
        /// <summary>
        /// Set by Init; CheckVideoGraphInit refuses to build a graph without it, and a repeated
        /// Init uses it to stop an existing graph first.
        /// </summary>
        private bool ServiceVideoInitDone;

        /// <summary>
        /// True while PushNewVideoSample is building the graph; video and tracking pushes drop
        /// their samples and Stop waits while it is set.
        /// </summary>
        private bool VideoInitRunning;
        private bool AudioInitRunning;

        /// <summary>
        /// Guards Stop against re-entry and makes video and tracking pushes drop samples while a
        /// stop is in progress.
        /// </summary>
        private bool StopThreadRunning;

        /// <summary>
        /// Selects the resource check in CheckSystemRecources: a graph count limit when true, a
        /// process memory limit when false.
        /// </summary>
        private bool UseMaxNumberOfVideoWindows;

        /// <summary>
        /// Kept on this object so it survives graph rebuilds: InternalVideoInit hands it to each
        /// new graph and PushNewAudioSample passes its TimeShiftBufferSize.
        /// </summary>
        private SolneDor.IVS.Renderer.Timeshift timeshift = new SolneDor.IVS.Renderer.Timeshift();

        /// <summary>
        /// Last error recorded; the push methods return it when they have no direct result from the
        /// graph.
        /// </summary>
        private ErrorCode myVideoError;

        private bool selected;

        private DateTime StartTimeVideo;
        private DateTime VideoInitDoneTime = DateTime.MinValue;

        public delegate void OnErrorHandler(ErrorEventArgs args);

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // The flag is kept even without a graph, but InternalVideoInit sets a new graph's
                // Selected to true regardless of this value.
                selected = value;
                if (myVideoGraph != null)
                {
                    myVideoGraph.Selected = value;
                }
            }
        }

        public ErrorCode MyVideoError
        {
            get
            {
                return myVideoError;
            }
            set
            {
                if (value != myVideoError)
                {
                    myVideoError = value;
                }
            }
        }


        public virtual event OnErrorHandler OnError;

        public ServiceVideo()
        {
        }

        /// <summary>
        /// Initialisation for Export
        /// </summary>
        /// <param name="myExportVideoSetupData">VideoGraph and AudioGraph setup data</param>
        public ErrorCode Init(ExportVideoSetupData myExportVideoSetupData)
        {
            // Export data must be stored before the video Init, because PushNewVideoSample,
            // PushNewAudioSample and InternalVideoInit read ExportVideoSetupData, and this
            // overload is where it is set.
            ExportVideoSetupData = myExportVideoSetupData;
            AudioGraphSetupData = ExportVideoSetupData.AudioGraphSetupData;
            return Init(myExportVideoSetupData.VideoGraphSetupData);
        }

        /// <summary>
        /// Filtergraph Initialisation for Video
        /// </summary>
        /// <param name="myVideoGraphSetupData">VideoGraph setup data</param>
        public ErrorCode Init(VideoGraphSetupData myVideoGraphSetupData)
        {
            // SampleGrabber use is only switched on here, never off. Without a transcoding config
            // it is forced on; with one it is switched on for any image effect or a streaming
            // codec other than "image/jpeg", e.g. "video/H.264" with no effects gives true, while
            // "image/jpeg" with no effects leaves the incoming value.
            VideoGraphSetupData = myVideoGraphSetupData;

            // Use SampleGrabber as processing filter when image effects or a non-JPEG streaming codec are used
            if (VideoGraphSetupData.TransCodingConfig != null)
            {
                if (myVideoGraphSetupData.MyImageEffects != ImageEffectsFlags.None || (VideoGraphSetupData.TransCodingConfig != null && VideoGraphSetupData.TransCodingConfig.StreamingCodec != "image/jpeg"))
                {
                    VideoGraphSetupData.UseSampleGrabber = true;
                }
            }
            else
            {
                VideoGraphSetupData.UseSampleGrabber = true;
            }
            // Re-initialising with a live graph disposes it, so the next supported frame builds a
            // graph from the new setup data.
            if (ServiceVideoInitDone == true && myVideoGraph != null)
            {
                Stop(true, false);
            }
            ServiceVideoInitDone = true;

            // A setup with IsISearch set is treated as archive video.
            if (VideoGraphSetupData.IsISearch)
            {
                VideoGraphSetupData.IsArchiveVideo = true;
            }

            return ErrorCode.OK;
        }

        /// <summary>
        /// returns true if the given resolution equals to one of the available resolutions
        /// </summary>
        public bool CheckResolution(int samplewidth, int sampleheight)
        {
            // Checks the primary sample size first, then each additional setup. E.g. primary
            // 1920x1080 with one additional 640x480: (640, 480) matches in the loop and returns
            // true, (800, 600) returns false; a null additional list means only the primary size
            // counts.
            if (VideoGraphSetupData.sampleheight == sampleheight &&
                VideoGraphSetupData.samplewidth == samplewidth)
            {
                return true;
            }
            else
            {
                if (VideoGraphSetupData.AdditionalVideoGraphSetupData != null)
                {
                    foreach (AdditionalVideoGraphSetupData additionalVideoGraphSetupData in VideoGraphSetupData.AdditionalVideoGraphSetupData)
                    {
                        if (additionalVideoGraphSetupData.sampleheight == sampleheight &&
                               additionalVideoGraphSetupData.samplewidth == samplewidth)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the VideoGraph. Either for Live or Playback/Export video
        /// </summary>
        public void Stop(bool disposing, bool StopWithoutThread)
        {
            // A second call while a stop is running returns at once, before the graph is disposed.
            if (StopThreadRunning == true)
            {
                return;
            }
            StopThreadRunning = true;
            // The counter drops as soon as a stop begins, before the graph is actually disposed
            // below.
            if (myVideoGraph != null)
            {
                log.Info("[Renderer.SolneDorVideo]Stopping Video Filtergraph #" + VideoGraphSetupData.MyGraphNumber);
                lock (NumberOfGraphsLock)
                {
                    NumberOfFilterGraphs--;
                }
            }

            // Polls every 100 ms until a running build finishes, so the graph is not disposed
            // while InternalVideoInit is still setting it up.
            while (VideoInitRunning == true)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (myVideoGraph != null)
            {
                myVideoGraph.Dispose();
                myVideoGraph = null;
            }
            // Clearing the flag lets pushes through again; the next supported video frame then
            // builds a new graph.
            StopThreadRunning = false;
        }

        /// <summary>
        /// Adds another sample to the videograph
        /// </summary>
        /// <param name="NewSample">Sample image</param>
        public ErrorCode PushNewVideoSample(byte[] NewSample, int FrameType, long TimeStamp, int imageWidth, int imageHeight, ImageEffectsFlags MyImageEffects)
        {
            // Wraps the raw bytes in a frame marked Continue with the configured video source and
            // forwards it to the overload that does the work.
            SolneDorFrameData NewFrame = new SolneDorFrameData();
            NewFrame.FrameData = NewSample;
            NewFrame.Continue = true;
            NewFrame.FrameType = FrameType;
            NewFrame.Imageheight = imageHeight;
            NewFrame.Imagewidth = imageWidth;
            NewFrame.TimeStamp = TimeStamp;
            NewFrame.VideoSource = VideoGraphSetupData.myVideoSource;
            return PushNewVideoSample(NewFrame, MyImageEffects);
        }

        /// <summary>
        /// Adds another sample to the videograph
        /// </summary>
        public ErrorCode PushNewVideoSample(SolneDorFrameData NewFrame, ImageEffectsFlags MyImageEffects)
        {
            // Samples arriving during a build or a stop are dropped and still reported as OK, not
            // queued.
            if (VideoInitRunning == true)
            {
                log.Debug("Init Running, Frame " + NewFrame.FrameType + " ignored " + NewFrame.FrameData.Length);
                return ErrorCode.OK;
            }

            if (StopThreadRunning == true)
            {
                log.Debug("SolneDorVideo is shutting down, Frame " + NewFrame.FrameType + " ignored " + NewFrame.FrameData.Length);
                return ErrorCode.OK;
            }

            try
            {
                // Streaming without transcoding bypasses the graph: the codec name is derived from
                // the video source (other sources keep the configured codec), the maximum size is
                // set to the sample size, and the frame goes straight to the RTSP server with OK
                // returned. These settings are rewritten on every frame.
                if (VideoGraphSetupData.TransCodingConfig != null && VideoGraphSetupData.TransCodingConfig.StreamingOnlyNoTranscoding == true)
                {
                    if (VideoGraphSetupData.myVideoSource == VideoSource.DefaultH264)
                    {
                        VideoGraphSetupData.TransCodingConfig.StreamingCodec = "video/H.264";
                    }
                    else if (VideoGraphSetupData.myVideoSource == VideoSource.DefaultMPEG4)
                    {
                        VideoGraphSetupData.TransCodingConfig.StreamingCodec = "video/mpeg-4";
                    }
                    else if (VideoGraphSetupData.myVideoSource == VideoSource.DefaultMJPEG)
                    {
                        VideoGraphSetupData.TransCodingConfig.StreamingCodec = "image/jpeg";
                    }

                    VideoGraphSetupData.TransCodingConfig.maxHeight = VideoGraphSetupData.sampleheight;
                    VideoGraphSetupData.TransCodingConfig.maxWidth = VideoGraphSetupData.samplewidth;

                    ErrorCode Result = ErrorCode.OK;

                    VideoGraphSetupData.RTSPServer.AddSampleForRTSPWithoutDirectShow(NewFrame);
                    return Result;
                }

                // Effects are stored per frame so a graph built from this setup data uses the
                // latest flags.
                VideoGraphSetupData.MyImageEffects = MyImageEffects;
                // The graph is built lazily, and only from a frame type it can start with; e.g. an
                // MPEG4 frame that is not an I-frame is dropped with OK until an I-frame, JPEG,
                // GRANDEYE_JPEG or BITMAP frame arrives.
                if (VideoInitRunning == false && myVideoGraph == null)
                {
                    // only start video for supported video frame types
                    if (NewFrame.FrameType != FRAME_TYPE.MPEG4_IFRAME && NewFrame.FrameType != FRAME_TYPE.JPEG &&
                        NewFrame.FrameType != FRAME_TYPE.GRANDEYE_JPEG && NewFrame.FrameType != FRAME_TYPE.BITMAP)
                    {
                        return ErrorCode.OK;
                    }
                    // Setting the flag before the build makes concurrent pushes drop their frames;
                    // CheckVideoGraphInit clears it when the build ends.
                    VideoInitRunning = true;
                    StartTimeVideo = DateTime.Now;
                    // The triggering frame's timestamp is recorded as the first frame time, which
                    // needs ExportVideoSetupData set by the export Init overload.
                    ExportVideoSetupData.FirstFrameTimeStamp = NewFrame.TimeStamp;
                    MyVideoError = CheckVideoGraphInit();
                }

                // After a successful build the flag is clear again, so the frame that triggered
                // the build is also pushed here.
                if (myVideoGraph != null && VideoInitRunning == false)
                {
                    // A push error is raised through OnError, or logged when nobody subscribes,
                    // stored in MyVideoError and returned directly.
                    if (myVideoGraph.ErrorAbort == false)
                    {
                        ErrorCode Result = myVideoGraph.PushNewSample(NewFrame, 0, 0, MyImageEffects);
                        if (Result != ErrorCode.OK)
                        {
                            if (OnError != null)
                            {
                                OnError(new ErrorEventArgs(new Error(Result)));
                            }
                            else
                            {
                                log.Warn("[Decoder4Servce.ServiceVideo.cs PushNewVideoSample] " + new Error(Result).ToString());
                            }
                            MyVideoError = Result;
                        }
                        return Result;
                    }
                    else if (myVideoGraph.ErrorAbort == true)
                    {
                        // A graph that aborted is stopped and disposed without pushing this frame;
                        // the next supported frame rebuilds it, and the stored MyVideoError is
                        // reported below.
                        Stop(true, true);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewVideoSample", e);
                MyVideoError = ErrorCode.DSUnknownVideoError;
            }
            // Reached when no graph exists after a build attempt, after an abort or after an
            // exception; the stored error, which may date from an earlier call, is raised and
            // returned.
            if (MyVideoError != ErrorCode.OK && OnError != null)
            {
                OnError(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;
        }

        /// <summary>
        /// Adds another tracking data sample to the videograph
        /// </summary>
        public ErrorCode PushNewTrackingDataSample(SolneDorTrackingData NewFrame)
        {
            // Tracking samples never build a graph; they are only forwarded to an existing one,
            // with the same dropping during a build or stop as video.
            if (VideoInitRunning == true)
            {
                log.Debug("Init Running, Frame " + NewFrame.FrameType + " ignored ");
                return ErrorCode.OK;
            }

            if (StopThreadRunning == true)
            {
                log.Debug("SolneDorVideo is shutting down, Frame " + NewFrame.FrameType + " ignored ");
                return ErrorCode.OK;
            }
            try
            {
                if (myVideoGraph != null && VideoInitRunning == false)
                {
                    ErrorCode Result = myVideoGraph.PushNewTrackingDataSample(NewFrame);
                    // A push timeout stops and disposes the graph; the next supported video frame
                    // rebuilds it.
                    if (Result == ErrorCode.DSPushNewSampleTimeout)
                    {
                        Stop(true, false);
                    }
                    if (Result != ErrorCode.OK)
                    {
                        if (OnError != null)
                        {
                            OnError(new ErrorEventArgs(new Error(Result)));
                        }
                        MyVideoError = Result;
                    }
                    return Result;
                }
            }
            catch (Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewTrackingDataSample", e);
                MyVideoError = ErrorCode.DSUnknownVideoError;
            }
            if (MyVideoError != ErrorCode.OK && OnError != null)
            {
                OnError(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;
        }

        /// <summary>
        /// Adds another audio sample to the videograph
        /// </summary>
        /// <param name="NewSample">Sample audio data</param>
        public ErrorCode PushNewAudioSample(byte[] NewSample, AudioSource myAudioSource, int FrameType, long TimeStamp,
                                            bool Continue, short Bitrate)
        {
            // Audio is only handled when the export setup enables it, so ExportVideoSetupData must
            // be set; otherwise samples are dropped with OK.
            if (ExportVideoSetupData.WithAudio == false)
            {
                return ErrorCode.OK;
            }

            try
            {
                // Only AUDIO frames reach the graph, and only once video has built one; other
                // cases fall through and return the stored MyVideoError.
                if (FrameType == FRAME_TYPE.AUDIO && myVideoGraph != null && AudioInitRunning == false)
                {
                    ErrorCode Result = ErrorCode.OK;

                    //Workaround zum zurücksetzen der Synchronisation bei export auf Zahlen warten
                    if (Continue == false)
                    {
                        // Continue == false marks a break in the audio; the LASRT, LASTS, LVSRT
                        // and LVSTS values on the image and audio handlers are zeroed, and any
                        // exception is logged while the sample is still pushed.
                        try
                        {
                            if (myVideoGraph != null && myVideoGraph.MyImageHandler != null)
                            {
                                myVideoGraph.MyImageHandler.LASRT = 0;
                                myVideoGraph.MyImageHandler.LASTS = 0;
                                myVideoGraph.MyImageHandler.LVSRT = 0;
                                myVideoGraph.MyImageHandler.LVSTS = 0;
                            }
                            myVideoGraph.MyAudioHandler.LASTS = 0;
                            myVideoGraph.MyAudioHandler.LASRT = 0;
                            myVideoGraph.MyAudioHandler.LVSRT = 0;
                            myVideoGraph.MyAudioHandler.LVSTS = 0;
                        }
                        catch (Exception e)
                        {
                            log.Error("[Renderer.SolneDorVideo]Failed to reset Synchronisation in SolneDorVideo PushNewVideoSample", e);
                        }
                    }
                    // The buffer size comes from the local timeshift field, which the Timeshift
                    // setter keeps up to date.
                    Result = myVideoGraph.PushNewAudioSample(NewSample, FrameType, TimeStamp, 0, 0, timeshift.TimeShiftBufferSize);

                    if (Result == ErrorCode.DSPushNewSampleTimeout)
                    {
                        Stop(true, false);
                    }

                    // Unlike video, an audio push error is raised but not stored in MyVideoError.
                    if (Result != ErrorCode.OK && OnError != null)
                    {
                        OnError(new ErrorEventArgs(new Error(Result)));
                    }
                    return Result;
                }
            }
            catch (Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewAudioSample", e);
                MyVideoError = ErrorCode.DSUnknownAudioError;
            }
            if (MyVideoError != ErrorCode.OK && OnError != null)
            {
                OnError(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;
        }

        public void PushLastVideoSample()
        {
            if (myVideoGraph != null)
            {
                myVideoGraph.PushLastVideoSample();
            }
        }

        /// <summary>
        /// Get the actual image from the Source
        /// </summary>
        /// <returns>Image</returns>
        public Bitmap GetActualSample()
        {
            // Returns null until a graph exists; otherwise the graph converts its current frame to
            // a Bitmap.
            if (myVideoGraph != null)
            {
                return myVideoGraph.ArrayToImage();
            }
            return null;
        }

        /// <summary>
        /// Starts the VideoGraph, for LIVE only
        /// </summary>
        public ErrorCode Start()
        {
            // Does nothing and returns OK without a graph; CheckVideoGraphInit calls it right
            // after a successful build.
            try
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.Start();
                }
                return ErrorCode.OK;
            }
            catch (Exception e)
            {
                log.Error("Error while SolneDorVideo.Start", e);
                MyVideoError = ErrorCode.DSUnknownVideoError;
                return MyVideoError;
            }
        }

        /// <summary>
        /// Pauses the VideoGraph, for LIVE only
        /// </summary>
        public ErrorCode Pause()
        {
            try
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.Pause();
                }
            }
            catch (Exception e)
            {
                log.Error("Error while SolneDorVideo.Pause", e);
                MyVideoError = ErrorCode.DSUnknownVideoError;
                return MyVideoError;
            }
            return ErrorCode.OK;
        }

        /// <summary>
        /// Clears all allocated image buffers e.g. for playback
        /// </summary>
        public void ClearBuffers()
        {
            if (myVideoGraph != null)
            {
                myVideoGraph.ClearBuffers();
            }
        }

        /// <summary>
        /// Get and Set privacySpecialFeature. MosaicNotRecorded or MosaicRecordedAsFaceBlur
        /// </summary>
        public string privacySpecialFeature
        {
            get
            {
                // Without a graph the getter reports "none" and the setter ignores the value, so
                // it is not carried over to a graph built later.
                if (myVideoGraph != null)
                {
                    return myVideoGraph.privacySpecialFeature;
                }
                else
                {
                    return "none";
                }
            }
            set
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.privacySpecialFeature = value;
                }
            }
        }


        /// <summary>
        /// Initialisation for Video
        /// </summary>
        private ErrorCode InternalVideoInit()
        {
            // Resource checks and graph numbering happen only when no graph exists yet.
            if (myVideoGraph == null)
            {
                // CheckSystemRecources returns true when resources are short, which aborts the
                // build before the counter is touched.
                if (CheckSystemRecources() == true)
                {
                    if (OnError != null)
                    {
                        OnError(new ErrorEventArgs(new Error(ErrorCode.ClientLowSystemResources)));
                    }
                    MyVideoError = ErrorCode.ClientLowSystemResources;
                    return MyVideoError;
                }
                // The new count becomes this graph's number; e.g. with graphs #1 and #2 alive this
                // one is #3, but if #1 has stopped the count is 1 and the new graph is again #2.
                if (ServiceVideoInitDone == true)
                {
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs++;
                        VideoGraphSetupData.MyGraphNumber = NumberOfFilterGraphs;
                        log.Debug("Start of Init for Video #" + VideoGraphSetupData.MyGraphNumber);
                    }
                }
            }
            try
            {
                // An existing graph's interfaces are closed before a new graph replaces it in the
                // field.
                if (myVideoGraph != null)
                {
                    myVideoGraph.CloseInterfaces();
                }

                myVideoGraph = new ExportGraphEx();
                // Export to AVI builds the graph from the export data, after copying in the
                // current video setup so it sees the SampleGrabber and effect choices made in
                // Init.
                if (ExportVideoSetupData.ExportAviFile)
                {
                    ExportVideoSetupData.VideoGraphSetupData = VideoGraphSetupData;
                    MyVideoError = myVideoGraph.InitExportGraphControl(ExportVideoSetupData);
                }
                else
                {
                    MyVideoError = myVideoGraph.InitVideoGraphControl(VideoGraphSetupData);
                }

                // A failed build undoes the counter and clears the field before disposing, so
                // myVideoGraph does not refer to the disposed graph.
                if (MyVideoError != ErrorCode.OK)
                {
                    log.Error("[Renderer.SolneDorVideo]New Filtergraph Initialisation failed for " + VideoGraphSetupData.myVideoSource + " #" + VideoGraphSetupData.MyGraphNumber);
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs--;
                    }
                    ExportGraphEx failedGraph = myVideoGraph;
                    myVideoGraph = null;
                    failedGraph.Dispose();
                    if (OnError != null)
                    {
                        OnError(new ErrorEventArgs(new Error(MyVideoError)));
                    }
                    return MyVideoError;
                }
                log.Info("[Renderer.SolneDorVideo]New Filtergraph Initialised for " + VideoGraphSetupData.myVideoSource + " #" + VideoGraphSetupData.MyGraphNumber + " : " + VideoGraphSetupData.samplewidth + "x" + VideoGraphSetupData.sampleheight);
            }
            catch (Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo InternalInit", e);
                if (OnError != null)
                {
                    OnError(new ErrorEventArgs(new Error(ErrorCode.DSSetupGraphError)));
                }
                MyVideoError = ErrorCode.DSSetupGraphError;
                return MyVideoError;
            }

            // The image handler is started only when the graph created one.
            if (myVideoGraph != null && myVideoGraph.MyImageHandler != null)
            {
                myVideoGraph.StartHandler();
            }

            if (myVideoGraph != null)
            {
                // The callback, timeshift and selection live on this object and are copied into
                // each new graph, so they survive rebuilds.
                myVideoGraph.MyAddImageArrayCallback = MyAddImageArrayCallback;
            }

            if (myVideoGraph != null)
            {
                myVideoGraph.Timeshift = timeshift;
            }

            if (myVideoGraph != null)
            {
                myVideoGraph.Selected = true;
            }

            if (MyVideoError != ErrorCode.OK && OnError != null)
            {
                OnError(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;
        }

        /// <summary>
        /// Returns true when resources are too low for another graph. In count mode the limit is
        /// MaxNumberOfFilterGraphs; otherwise a collection is forced and private memory is read in
        /// KB, e.g. 1,500,000,000 bytes / 1024 = 1,464,843 KB, which is at least 1,300,000 and
        /// returns true.
        /// </summary>
        private bool CheckSystemRecources()
        {
            if (UseMaxNumberOfVideoWindows == true)
            {
                if (NumberOfFilterGraphs >= MaxNumberOfFilterGraphs)
                {
                    log.Warn("[Renderer.SolneDorVideo]More than " + MaxNumberOfFilterGraphs + " DirectShow Windows Openend");
                    return true;
                }
                return false;
            }
            else
            {
                System.GC.Collect();
                long Memory = System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64 / 1024;
                if (Memory < 1300000) //1,3 GigaByte
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Builds and starts the graph when none exists. With an existing graph it returns OK at
        /// once; without a prior Init it returns DSUnknownVideoError.
        /// </summary>
        private ErrorCode CheckVideoGraphInit()
        {
            if (myVideoGraph != null)
            {
                return ErrorCode.OK;
            }

            if (ServiceVideoInitDone == true)
            {
                MyVideoError = InternalVideoInit();
                if (MyVideoError == ErrorCode.OK)
                {
                    // A failed Start is raised and returned, but the built graph stays assigned.
                    MyVideoError = Start();
                    if (MyVideoError != ErrorCode.OK)
                    {
                        if (OnError != null)
                        {
                            OnError(new ErrorEventArgs(new Error(MyVideoError)));
                        }
                        VideoInitRunning = false;
                        return MyVideoError;
                    }
                }
                log.Debug("End of Init for Video #" + VideoGraphSetupData.MyGraphNumber);
                VideoInitRunning = false;
                return MyVideoError;
            }
            else
            {
                log.Error("ServiceVideoInitDone not set. Init was not called before");
                return ErrorCode.DSUnknownVideoError;
            }
        }

        /// <summary>
        /// Sets new image callback for playback relay
        /// </summary>
        /// <param name="MyCallBack">new image callback</param>
        public void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack)
        {
            // The callback is stored as well, so graphs built later receive it in
            // InternalVideoInit.
            MyAddImageArrayCallback = MyCallBack;
            if (myVideoGraph != null)
            {
                myVideoGraph.MyAddImageArrayCallback = MyAddImageArrayCallback;
            }
        }

        public ImageCollection.AddImageArrayCallback MyAddImageArrayCallback;

        public Timeshift Timeshift
        {
            get
            {
                // Without a graph the getter returns a new Timeshift, not the stored field.
                if (myVideoGraph != null)
                {
                    return myVideoGraph.Timeshift;
                }
                return new Timeshift();
            }
            set
            {
                // Storing the value makes the next graph and each audio push use it.
                timeshift = value;
                if (myVideoGraph != null)
                {
                    myVideoGraph.Timeshift = value;
                }
            }
        }

        /// <summary>
        /// Stops the graph, then drops the privacy mask reference when disposing; it reads
        /// VideoGraphSetupData, so Init must have run.
        /// </summary>
        public void Dispose(bool disposing)
        {
            Stop(disposing, false);
            if (disposing && VideoGraphSetupData.MyPrivacyMask != null)
            {
                VideoGraphSetupData.MyPrivacyMask = null;
            }
        }
    }
}
