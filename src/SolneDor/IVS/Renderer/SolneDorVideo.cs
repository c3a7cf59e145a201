/*
 * Shows video, and optionally plays audio, in a PictureBox by building DirectShow graphs
 * (GraphControl) on demand from samples pushed in from outside. Init only records setup data. The
 * first MPEG4 or JPEG frame given to PushNewVideoSample builds, starts and sizes the video graph
 * through CheckVideoGraphInit and InternalVideoInit. Audio samples build the audio graph only
 * after the video handler has delivered more than ten frames and a non-negative volume has been
 * set. A static counter shared by all instances tracks open graphs for the resource check, and the
 * flags VideoInitRunning, AudioInitRunning and StopThreadRunning make pushed samples be dropped
 * while a build or a Stop is under way.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using DirectShowLib;

using SolneDor.IVS.Globals;
using System.Reflection;
using System.Linq;

namespace SolneDor.IVS.Renderer
{
    /// <summary>
    /// Class to Init the DSGraphControls and Video Audio Streaming
    /// </summary>
    public class SolneDorVideo : PictureBox
    {

        #region global things
        //just for extra safety:
        private static object _DSInitLock = new object();
        private object _DSStopLock = new object();


        /// <summary>
        /// Shared by every instance: InternalVideoInit and InternalAudioInit each add one per
        /// graph, and Stop, a negative SetVolume and a failed video init take one away. The value
        /// after the increment becomes that graph's number, so numbers can repeat once graphs have
        /// closed.
        /// </summary>
        public static int NumberOfFilterGraphs = 0;
        /// <summary>
        /// Only consulted when UseMaxNumberOfVideoWindows is true; with 100, a new graph is refused
        /// once 100 are already counted.
        /// </summary>
        public static int MaxNumberOfFilterGraphs = 100;
        private static object NumberOfGraphsLock = new object();

        internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null whenever no video graph exists. It is created only in InternalVideoInit and set
        /// back to null by StopGraph, StopThreadFunction or a failed init, so every use checks for
        /// null first.
        /// </summary>
        public GraphControl myVideoGraph;
        public GraphControl myAudioGraph;
        /// <summary>
        /// Filled by the Init overloads and by PushNewVideoSample (image effects, sample grabber
        /// choice), then handed to GraphControl.InitVideoGraphControl when the graph is built.
        /// </summary>
        private VideoGraphSetupData VideoGraphSetupData;
        private AudioGraphSetupData AudioGraphSetupData;
        private System.Threading.Timer myStopTimer;

        /// <summary>
        /// Set by Init. CheckVideoGraphInit refuses to build a graph without it, and
        /// InternalVideoInit counts the graph only when it is set.
        /// </summary>
        private bool SolneDorVideoInitDone = false;
        /// <summary>
        /// True only after InternalVideoInit has finished and false again once the graph is
        /// disposed; SolneDorVideo_SizeChanged resizes only while it is true.
        /// </summary>
        private bool AllowResize;
        /// <summary>
        /// Set by PushNewVideoSample just before CheckVideoGraphInit and cleared on each of that
        /// method's build paths. While it is set, video and tracking samples are dropped and
        /// StopThreadFunction waits.
        /// </summary>
        private bool VideoInitRunning;
        private bool AudioInitRunning;
        /// <summary>
        /// Set at the start of Stop and cleared by StopGraph or StopThreadFunction. While it is
        /// set, a further Stop does nothing and all pushed samples are dropped.
        /// </summary>
        private bool StopThreadRunning;

        /// <summary>
        /// Chooses the test in CheckSystemRecources: the graph count limit when true, the process
        /// memory size when false.
        /// </summary>
        private bool UseMaxNumberOfVideoWindows;
        /// <summary>
        /// Becomes true once the video handler reports more than ten delivered frames; until then
        /// audio samples are dropped. Stop resets it, so a rebuilt video graph has to pass the
        /// threshold again.
        /// </summary>
        private bool ReadyForAudio = false;
        public bool ThisIsTheOfflineViewer = false;
        /// <summary>
        /// When true, the network client Init overload forces a NullRenderer destination and no
        /// window resizing is done; the value is also copied into the video setup data.
        /// </summary>
        public bool InitAsService;

        /// <summary>
        /// A negative value means audio is off: PushNewAudioSample drops samples and SetVolume
        /// disposes the audio graph. It starts at -1, so no audio graph is built until SetVolume is
        /// called with 0 or more.
        /// </summary>
        private int MyVolume = -1;

        /// <summary>
        /// Handed to each new video graph in InternalVideoInit; its TimeShiftBufferSize is passed
        /// along with every audio sample.
        /// </summary>
        private Timeshift timeshift = new Timeshift();
        private System.Threading.Thread StopThread;

        private bool selected = false;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Forwards the value to a live graph. It also changes the sample grabber decision, but
        /// that decision is only re-evaluated on the next PushNewVideoSample.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                if (myVideoGraph != null)
                {
                    myVideoGraph.Selected = value;
                }
            }
        } 






        #endregion

        /// <summary>
        /// Captured by RemberHandle and given to the video graph as hWin, the window it renders
        /// into.
        /// </summary>
        private IntPtr WindowHandle;

        #region Global Vars

        private DateTime VideoInitDoneTime = DateTime.MinValue;
        /// <summary>
        /// The counter value taken when the video graph was counted; used in log lines, the stop
        /// thread name and as the graph number. Stays 0 until a graph is counted.
        /// </summary>
        internal int MyVideoNumber = 0;
        internal int MyAudioNumber = 0;
        private ErrorCode myVideoError;
        private ErrorCode myAudioError;
        private DateTime StartTimeAudio;
        #endregion

        #region Get/Set for globals

        /// <summary>
        /// The setter only stores the code; no event is raised on change. Callers raise OnError
        /// themselves.
        /// </summary>
        public ErrorCode MyAudioError
        {
            get { return myAudioError; }
            set
            {
                if (value != myAudioError)
                {
                    myAudioError = value;
                }
            }
        }


        public ErrorCode MyVideoError
        {
            get { return myVideoError; }
            set
            {
                if (value != myVideoError)
                {
                    myVideoError = value;
                }
            }
        }
        #endregion

        #region Delegates

        public delegate ErrorCode PushNewVideoSampleDelegate(SolneDorFrameData NewFrame, ImageEffectsFlags MyImageEffects);
        private delegate ErrorCode PushNewAudioSampleDelegate(byte[] NewSample, AudioSource myAudioSource, int FrameType, long TimeStamp, bool Continue, short Bitrate);
       
        public delegate ErrorCode PushNewTrackingDataSampleDelegate(SolneDorTrackingData NewFrame);
        #endregion

        // Starts with an empty handler, so an error reported before anyone subscribes (or after
        // all have left) throws nothing and leaves no init flag set.
        private OnErrorHandler errorHandler = delegate { };
        /// <summary>
        /// Subscribers get an ErrorEventArgs wrapping an Error built from the ErrorCode.
        /// </summary>
        public delegate void OnErrorHandler(ErrorEventArgs args);
        /// <summary>
        /// Add and remove are Synchronized, which for an instance member locks on this instance;
        /// raising the event reads errorHandler without taking that lock.
        /// </summary>
        public virtual event OnErrorHandler OnError
        {
            // authors of subscribing classes have to make sure it has the same parameters as ErrorEventArgs
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                errorHandler += value;

            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                errorHandler -= value;
            }
        }

        /// <summary>
        /// Stop runs whether or not disposing is set. With StopWithoutThread false the graphs are
        /// released on the background stop thread unless the source is ISearch, so Dispose can
        /// return before they are gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Stop(disposing, false);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (Image != null)
                {
                    Image.Dispose();
                    Image = null;
                }
                // Drops the setup data's reference to the privacy mask after the graphs have been
                // handed to Stop.
                if (this.VideoGraphSetupData.MyPrivacyMask != null)
                {
                    this.VideoGraphSetupData.MyPrivacyMask = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the resources stored under the "$this" key to the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolneDorVideo));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "SolneDorVideo";
            this.ResumeLayout(false);
        }
        
        #region Init

        /// <summary>
        /// The dark gray background is what shows while no video is drawn. The resize handler is
        /// hooked up now but does nothing until AllowResize is set by a graph build.
        /// </summary>
        public SolneDorVideo()
        {
            InitializeComponent();
            this.BackColor = System.Drawing.Color.DarkGray; 
            InitResizeHandlers();

            // InitAsService is a public field, so it can only be set after the constructor
            // returns; here it is still false and the handle is captured.
            if (!InitAsService)
            {
                RemberHandle();
            }
        }
        

        /// <summary>
        /// Passes a single space as the source path and a fresh VsDewarping. The video destination
        /// is left as it was set by any earlier Init.
        /// </summary>
        public ErrorCode Init(VideoSource mySource, int samplewidth, int sampleheight, bool Restart, bool IsISearch, bool IsArchiveVideo, Globals.VsPrivacyMask MyPrivacyMask, ImageEffectsFlags MyImageEffects, string CamName)
        {
            return Init(" ", mySource, samplewidth, sampleheight, Restart, IsISearch, IsArchiveVideo, MyPrivacyMask, MyImageEffects, new Globals.VsDewarping(), CamName);
        }

        //Archive Video (Old Signature with Dewarping
        public ErrorCode Init(VideoSource mySource, int samplewidth, int sampleheight, bool Restart, bool IsISearch, bool IsArchiveVideo, VsPrivacyMask MyPrivacyMask, ImageEffectsFlags MyImageEffects, Globals.VsDewarping MyDewarping, string CamName)
        {
            // Same as the overload above, but keeps the caller's dewarping options.
            return Init(" ", mySource, samplewidth, sampleheight, Restart, IsISearch, IsArchiveVideo, MyPrivacyMask, MyImageEffects, MyDewarping , CamName);
        }

        //NetworkClient (old Signature w/o Dewarping)
        public ErrorCode Init(VideoSource mySource, VideoDestination myDestination, int samplewidth, int sampleheight, bool Restart, bool IsISearch, bool IsArchiveVideo, VsPrivacyMask MyPrivacyMask, ImageEffectsFlags MyImageEffects, Globals.VsDewarping MyDewarping, string CamName)
        {

            // In service mode the caller's destination is ignored and frames go to a NullRenderer,
            // so nothing is drawn in the window.
            if (InitAsService)
            {
                VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
            }
            else
            {
                VideoGraphSetupData.myVideoDestination = myDestination;
            }

            return Init(" ", mySource, samplewidth, sampleheight, Restart, IsISearch, IsArchiveVideo, MyPrivacyMask, MyImageEffects, MyDewarping, CamName);
        }


        /// <summary>
        /// Stores the parameters only; no graph is built here. The next suitable frame in
        /// PushNewVideoSample builds the graph from this data. Returns 0 as the ErrorCode on every
        /// path.
        /// </summary>
        private ErrorCode Init(string VideoSourceFile, VideoSource myVideoSource, int samplewidth, int sampleheight, bool Restart, bool IsISearch, bool IsArchiveVideo, VsPrivacyMask MyPrivacyMask, ImageEffectsFlags MyImageEffects, Globals.VsDewarping MyDewarping, string CamName)
        {
            // A graph built from earlier data is stopped inline, so the next frame builds a fresh
            // one. If a stop is already running, Stop returns at once and the old graph is left to
            // that stop.
            if (SolneDorVideoInitDone && myVideoGraph != null)
            {
                Stop(true, true);
            }

            VideoGraphSetupData.myVideoSource = myVideoSource;

            VideoGraphSetupData.sampleheight = sampleheight;
            VideoGraphSetupData.samplewidth = samplewidth;
            VideoGraphSetupData.IsISearch = IsISearch;
            VideoGraphSetupData.MyImageEffects = MyImageEffects;
            VideoGraphSetupData.MyPrivacyMask = MyPrivacyMask;
            VideoGraphSetupData.sPath = VideoSourceFile;
            VideoGraphSetupData.MyDewarpingOptions = MyDewarping;
            VideoGraphSetupData.CamName = CamName;
            // ISearch playback is always treated as archive video, whatever IsArchiveVideo says.
            if (IsISearch)
            {
                VideoGraphSetupData.IsArchiveVideo = true;
            }
            else
            {
                VideoGraphSetupData.IsArchiveVideo = IsArchiveVideo;
            }
            // Run after all fields are stored, because its decision reads the source, resolution,
            // effects and dewarping just set.
            CheckIfSamplegrabberIsNeeded();
            SolneDorVideoInitDone = true;
            return 0;
        }
       
        /// <summary>
        /// True only when both sizes match the stored ones. For example, stored 704x576 and asked
        /// 704x480 gives false. The non-short-circuit | still evaluates both comparisons.
        /// </summary>
        public bool CheckResolution(int samplewidth, int sampleheight)
        {
          
            if (!(VideoGraphSetupData.sampleheight == sampleheight) | !(VideoGraphSetupData.samplewidth == samplewidth))
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Decides VideoGraphSetupData.UseSampleGrabber. Archive, ISearch, a set image callback or
        /// enabled dewarping always select it. Otherwise it depends on the source, resolution and
        /// image effects, and a change of decision throws away the live graph so the next frame
        /// rebuilds it.
        /// </summary>
        private void CheckIfSamplegrabberIsNeeded()
        {
            bool Oldvalue = VideoGraphSetupData.UseSampleGrabber;

            if(VideoGraphSetupData.IsArchiveVideo || VideoGraphSetupData.IsISearch || MyAddImageArrayCallback != null)
            {
                VideoGraphSetupData.UseSampleGrabber = true;
            }
            else if (VideoGraphSetupData.MyDewarpingOptions != null && VideoGraphSetupData.MyDewarpingOptions.Enabled)
            {
                VideoGraphSetupData.UseSampleGrabber = true;
            }
            else
            {
                // Bosch MJPEG at 704x484 or 704x576 needs the sample grabber unless the
                // configuration asks for the old 4CIF deinterlacing.
                if (!Configuration.Conf.UseOldBosch4CIFDeinterlacing &&  VideoGraphSetupData.myVideoSource == VideoSource.MJPEG_on_Bosch_Cam)
                {
                    if((VideoGraphSetupData.sampleheight == 484 || VideoGraphSetupData.sampleheight == 576) && VideoGraphSetupData.samplewidth == 704)
                    {
                        VideoGraphSetupData.UseSampleGrabber = true;
                    }
                    else 
                    {
                        if (VideoGraphSetupData.MyImageEffects != ImageEffectsFlags.None)
                        {
                            ImageEffectsFlags tmpImageEffects = VideoGraphSetupData.MyImageEffects;

                            // When the view is not selected, MouseCapture and TimeStampCapture do
                            // not count. For example, effects of MouseCapture alone give None
                            // after masking, so no grabber; the same effects on a selected view
                            // give a grabber.
                            if (!Selected)
                            {
                                tmpImageEffects &= ~ImageEffectsFlags.MouseCapture;
                                tmpImageEffects &= ~ImageEffectsFlags.TimeStampCapture;

                                if (tmpImageEffects != ImageEffectsFlags.None)
                                {
                                    VideoGraphSetupData.UseSampleGrabber = true;
                                }
                                else
                                {
                                    VideoGraphSetupData.UseSampleGrabber = false;
                                }
                            }
                            else
                            {
                                VideoGraphSetupData.UseSampleGrabber = true;
                            }
                        }
                        else
                        {
                            VideoGraphSetupData.UseSampleGrabber = false;
                        }
                    }
                }
                else
                {
                    // Same effects rule as in the Bosch branch, for every other source or
                    // resolution.
                    if (VideoGraphSetupData.MyImageEffects != ImageEffectsFlags.None)
                    {
                        ImageEffectsFlags tmpImageEffects = VideoGraphSetupData.MyImageEffects;

                        if (!Selected)
                        {
                            tmpImageEffects &= ~ImageEffectsFlags.MouseCapture;
                            tmpImageEffects &= ~ImageEffectsFlags.TimeStampCapture;

                            if (tmpImageEffects != ImageEffectsFlags.None)
                            {
                                VideoGraphSetupData.UseSampleGrabber = true;
                            }
                            else
                            {
                                VideoGraphSetupData.UseSampleGrabber = false;
                            }
                        }
                        else
                        {
                            VideoGraphSetupData.UseSampleGrabber = true;
                        }
                    }
                    else
                    {
                        VideoGraphSetupData.UseSampleGrabber = false;
                    }
                }
            }
            
            // The graph is built with the old choice baked in, so it is disposed inline. The next
            // PushNewVideoSample finds myVideoGraph null and rebuilds it with the new choice.
            if (Oldvalue != VideoGraphSetupData.UseSampleGrabber)
            {
                if (myVideoGraph != null)
                {
                    Stop(false, true);
                }
            }
            
        }

        /// <summary>
        /// True when the stored source equals the one given. PushNewVideoSample uses it to detect a
        /// source change on a running graph.
        /// </summary>
        public bool CheckVideoSource(VideoSource myVideoSource)
        {
            if (VideoGraphSetupData.myVideoSource != myVideoSource)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion




        /// <summary>
        /// To destroy the InteropServices of this class completly (stops the grabber graphs)
        /// </summary>
        public void Stop(bool disposing, bool StopWithoutThread)
        {
            // Guards against a second stop: while one is running, further calls return without
            // touching the graphs or the counter.
            if (!StopThreadRunning)
            {
                StopThreadRunning = true;
                // The counter is decremented once for each graph reference that is still non-null,
                // matching the increments made when the graphs were built.
                if (myVideoGraph != null)
                {
                    log.Info("[Renderer.SolneDorVideo]Stopping Video Filtergraph #" + MyVideoNumber.ToString());
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs--;
                    }
                }
                if (myAudioGraph != null)
                {
                    log.Info("[Renderer.SolneDorVideo]Stopping Audio Filtergraph #" + MyAudioNumber.ToString());
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs--;
                    }
                }
                // ISearch playback and callers that ask for it release the graphs inline on the
                // calling thread. ReadyForAudio is reset on this path too.
                if (this.VideoGraphSetupData.IsISearch || StopWithoutThread)
                {
                    StopGraph();
                    ReadyForAudio = false;
                    return;
                }

                try
                {
                    // A previous stop thread that is still in the Running state is aborted before
                    // a new one is started.
                    if(StopThread != null)
                    {
                        if (StopThread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            StopThread.Abort();
                            StopThread = null;   
                        }

                    }
                    StopThread = new System.Threading.Thread(new System.Threading.ThreadStart(StopThreadFunction));
                    // Highest priority lets the release run ahead of other work; as a background
                    // thread it does not keep the process alive.
                    StopThread.Priority = System.Threading.ThreadPriority.Highest;
                    StopThread.IsBackground = true;
                    StopThread.Name = "StopThread for Cam: " + MyVideoNumber.ToString();
                    StopThread.Start();
                }
                catch (Exception e)
                {
                    // If the thread cannot be created or started, the graphs are released inline
                    // instead, so the stop still happens.
                    log.Error("Stopping Graph with Thread failed, so we do it the without a Thread: " + e.Message + e.StackTrace);
                    StopGraph();
                }
                // Cleared so audio waits until the rebuilt video graph has delivered more than ten
                // frames.
                ReadyForAudio = false;
            }
           
        }
        /// <summary>
        /// Logs when the stop thread has not finished by the time the timer fires, then disposes
        /// the timer.
        /// </summary>
        public void myTimerCallback(object state)
        {
            if(StopThreadRunning)
            {
                log.Error("Stopping Graph with Background Thread did not work in time (30s)");
            }

            if (myStopTimer != null)
            {
                myStopTimer.Dispose();
                myStopTimer = null;
            }
            
        }

        /// <summary>
        /// The Function called by  the StopThread 
        /// </summary>
        private void StopThreadFunction()
        {
            // Waits for a graph build in progress to finish, polling every 100 ms. i reaches 5100
            // after 51 sleeps, so it gives up after about 5.1 seconds and disposes the graphs
            // anyway.
            int i = 0;
            while (VideoInitRunning | AudioInitRunning)
            {
                System.Threading.Thread.Sleep(100);
                i += 100;
                if (i > 5000)
                {
                    break;
                }
            }
            // Exceptions from disposing are logged and swallowed, so StopThreadRunning is still
            // cleared below.
            try
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.Dispose();
                    myVideoGraph = null;
                    // No resizing while there is no graph, so SolneDorVideo_SizeChanged does not
                    // reach a disposed graph.
                    this.AllowResize = false;

                }
                if (myAudioGraph != null)
                {
                    myAudioGraph.Dispose();
                    myAudioGraph = null;
                }
            }
            catch (System.Exception e)
            {
                log.Error("Error in StopThreadFunction.SolneDorVideo.cs" + e.Message + e.StackTrace);
            }
            // Cleared only after both graphs are released; from here pushed samples are accepted
            // again and may build new graphs.
            StopThreadRunning = false;
            if (myStopTimer != null)
            {
                myStopTimer.Dispose();
                myStopTimer = null;
            }
        }
        /// <summary>
        /// The inline form of StopThreadFunction: it does not wait for a running init before
        /// disposing.
        /// </summary>
        private void StopGraph()
        {
            if (myVideoGraph != null)
            {
                myVideoGraph.Dispose();
                myVideoGraph = null;
                this.AllowResize = false;
            }
            if (myAudioGraph != null)
            {

                myAudioGraph.Dispose();
                myAudioGraph = null;
            }

            StopThreadRunning = false;
        }

        #region Push Functions from outside
        /// <summary>
        /// Takes one video frame from outside. Frames are dropped while a build or stop runs. The
        /// first MPEG4 or JPEG frame builds the graph, then the frame is pushed with the audio
        /// handler's timestamps for sync. Errors are raised through OnError and returned.
        /// </summary>
        public ErrorCode PushNewVideoSample(SolneDor.IVS.Globals.SolneDorFrameData NewFrame, ImageEffectsFlags MyImageEffects)
        {
            // Returns OK so callers keep sending frames while the graph is built.
            if (VideoInitRunning)
            {
                log.Debug("Init Running, Frame " + NewFrame.FrameType.ToString() + " ignored " + NewFrame.FrameData.Length.ToString());
                return ErrorCode.OK;
            }
            if (StopThreadRunning)
            {
                log.Debug("SolneDorVideo is shutting down, Frame " + NewFrame.FrameType.ToString() + " ignored " + NewFrame.FrameData.Length.ToString());
                return ErrorCode.OK;
            }
            try
            {
                // Effects are stored on every frame and the sample grabber choice is re-evaluated.
                // If that choice changes, the graph is disposed inline and rebuilt later in this
                // same call.
                VideoGraphSetupData.MyImageEffects = MyImageEffects;
                CheckIfSamplegrabberIsNeeded();
                //init the Graph if it is not already initialated
                if (!VideoInitRunning && myVideoGraph == null)
                {
                    // Only these frame types can start a graph. Any other type arriving before a
                    // graph exists is dropped with OK.
                    if (NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME ||
                        NewFrame.FrameType == FRAME_TYPE.MPEG4_PFRAME ||
                        NewFrame.FrameType == FRAME_TYPE.MPEG4_BFRAME ||
                        NewFrame.FrameType == FRAME_TYPE.JPEG)
                    {
                        // Set before building so concurrent calls drop their frames;
                        // CheckVideoGraphInit clears it again.
                        VideoInitRunning = true;
                        MyVideoError = CheckVideoGraphInit();
                    }
                    else
                    {
                       return ErrorCode.OK;
                    }
                }
                // After a successful build the frame that triggered it is pushed too, so it is not
                // lost.
                if (!(myVideoGraph == null) && !VideoInitRunning)
                {
                    if (!myVideoGraph.ErrorAbort)
                    {
                        ErrorCode myError = ErrorCode.OK;
                        // A frame with Continue false starts a new sequence, so the last stored
                        // timestamps of both handlers are zeroed before it is pushed.
                        if (!NewFrame.Continue)
                        {
                            try
                            {
                                if (myAudioGraph != null && myAudioGraph.MyAudioHandler != null)
                                {
                                    myAudioGraph.MyAudioHandler.LASTS = 0;
                                    myAudioGraph.MyAudioHandler.LASRT = 0;
                                    myAudioGraph.MyAudioHandler.LVSRT = 0;
                                    myAudioGraph.MyAudioHandler.LVSTS = 0;
                                }
                                myVideoGraph.MyImageHandler.LASRT = 0;
                                myVideoGraph.MyImageHandler.LASTS = 0;
                                myVideoGraph.MyImageHandler.LVSRT = 0;
                                myVideoGraph.MyImageHandler.LVSTS = 0;
                            }
                            catch (System.Exception e)
                            {
                                log.Error("[Renderer.SolneDorVideo]Failed to reset Synchronisation in SolneDorVideo PushNewVideoSample", e);
                            }
                        }
                        //check for VideoSource changes
                        if (!CheckVideoSource(NewFrame.VideoSource))
                        {
                            log.Error( "VideoSource Format changed unexpected");
                            this.VideoGraphSetupData.myVideoSource = NewFrame.VideoSource;
                        }

                        // Passes the audio handler's LASTS and LASRT so the video graph can sync
                        // to audio; zeros when there is no audio graph.
                        if (myAudioGraph != null && myAudioGraph.MyAudioHandler != null)
                        {
                            myError = myVideoGraph.PushNewSample(NewFrame, myAudioGraph.MyAudioHandler.LASTS, myAudioGraph.MyAudioHandler.LASRT, MyImageEffects);
                        }
                        else
                        {
                            myError = myVideoGraph.PushNewSample(NewFrame, 0, 0, MyImageEffects);
                        }
                        // On a reconnect request the graphs are stopped on the background thread.
                        // The error is still raised and returned below.
                        if (myError == ErrorCode.ClientNetworkReconnect)
                        {
                         
                            this.Stop(true, false);
                        }
                        if (myError != ErrorCode.OK)
                        {
                            errorHandler(new ErrorEventArgs(new Error(myError)));
                            MyVideoError = myError;
                        }
                        if (!ReadyForAudio)
                        {
                            // The threshold: on the 11th delivered frame framesDelivered exceeds
                            // 10 and audio samples start to be accepted.
                            if (myVideoGraph != null && myVideoGraph.MyImageHandler != null && myVideoGraph.MyImageHandler.framesDelivered > 10)
                            {
                                ReadyForAudio = true;
                            }
                        }
                        // Returns here so the tail does not raise the error a second time.
                        return myError;
                    }
                    else
                    {
                        // A graph that flagged ErrorAbort is released inline; the frame is dropped
                        // and the tail reports MyVideoError.
                        this.Stop(true, true);
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewVideoSample", e);
                MyVideoError = ErrorCode.Unknown;
            }
            // Reached after a failed build, an aborted graph or an exception. It raises whatever
            // MyVideoError holds, which can be a code from an earlier call.
            if (MyVideoError != ErrorCode.OK && errorHandler != null)
            {
                errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;


        }

        /// <summary>
        /// Forwards tracking data to a live video graph. It never builds a graph: with no graph the
        /// data is dropped and MyVideoError is reported and returned.
        /// </summary>
        public ErrorCode PushNewTrackingDataSample(SolneDorTrackingData NewFrame)
        {
            if (VideoInitRunning)
            {
                log.Debug("Init Running, Frame " + NewFrame.FrameType.ToString() + " ignored ");
                return ErrorCode.OK;
            }
            if (StopThreadRunning)
            {
                log.Debug("SolneDorVideo is shutting down, Frame " + NewFrame.FrameType.ToString() + " ignored ");
                return ErrorCode.OK;
            }
            try
            {
                if (!(myVideoGraph == null) && !VideoInitRunning)
                {
                    ErrorCode myError;
                     myError = myVideoGraph.PushNewTrackingDataSample(NewFrame);
                     // Same reconnect and error handling as in PushNewVideoSample.
                     if (myError == ErrorCode.ClientNetworkReconnect)
                     {

                         this.Stop(true, false);
                     }
                    if (myError != ErrorCode.OK)
                    {
                        errorHandler(new ErrorEventArgs(new Error(myError)));
                        MyVideoError = myError;
                    }
                    return myError;
                }
            }
            catch (System.Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewTrackingDataSample", e);
                MyVideoError = ErrorCode.Unknown;
            }
            if (MyVideoError != ErrorCode.OK && errorHandler != null)
            {
                errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
            }
            return MyVideoError;


        }
        /// <summary>
        /// Takes one audio sample. It is dropped while a stop runs, while the volume is negative or
        /// until ReadyForAudio is set. The first accepted sample builds the audio graph, then
        /// samples are pushed with the video handler's timestamps and the time shift buffer size.
        /// </summary>
        public ErrorCode PushNewAudioSample(byte[] NewSample, AudioSource myAudioSource, int FrameType, long TimeStamp, bool Continue, short Bitrate)
        {
            // Only a rebuild of an existing graph drops samples here; a first build in another
            // call is guarded by the myAudioGraph check further down.
            if (!(myAudioGraph == null) && AudioInitRunning)
            {
                return ErrorCode.OK;
            }
            // Muted or stopping is not an error: MyAudioError is cleared and OK returned.
            if (StopThreadRunning || MyVolume < 0)
            {
                MyAudioError = ErrorCode.OK;
                return MyAudioError;
            }
            try
            {
                // Non-audio frame types skip everything below and return MyAudioError from the
                // tail.
                if (FrameType == FRAME_TYPE.AUDIO)
                {
                    if (!ReadyForAudio)
                    {
                        return ErrorCode.OK;
                    }
                    //init the Graph if it is not already initialated
                    if (!AudioInitRunning && myAudioGraph == null)
                    {
                        StartTimeAudio = System.DateTime.Now;
                        AudioInitRunning = true;
                        // The first sample's length sets the source buffer size. The cast to short
                        // wraps lengths above 32767; for example, 40000 becomes -25536.
                        this.AudioGraphSetupData.AudioSourceFilterBufferSize = (short)NewSample.Length;
                        this.AudioGraphSetupData.Bitrate = Bitrate;
                        // Audio follows the archive setting of the video it belongs to.
                        this.AudioGraphSetupData.IsArchiveAudio = this.VideoGraphSetupData.IsArchiveVideo;
                        this.AudioGraphSetupData.myAudioDestination = AudioDestination.Speaker;
                        this.AudioGraphSetupData.myAudioSource = myAudioSource;
                        this.AudioGraphSetupData.MyGraphNumber = this.MyAudioNumber;
                        this.AudioGraphSetupData.sPath = " ";
                        // CheckAudioGraphInit clears AudioInitRunning on every path taken from
                        // here, because myAudioGraph is still null at this point.
                        MyAudioError = CheckAudioGraphInit(myAudioSource);
                        string TimeString = (System.DateTime.Now - StartTimeAudio).TotalMilliseconds.ToString();
                        log.Debug("++++++++++++++++++++++++++++++++++++++++++++++++Time for AudioInit: " + TimeString);
                    }
                    if (!(myAudioGraph == null) && !AudioInitRunning)
                    {
                        ErrorCode myError = ErrorCode.OK;
                        // A new sequence zeroes the stored timestamps of both handlers, as
                        // PushNewVideoSample does.
                        if (!Continue)
                        {
                            //Reset Sync Time on new Start
                            try
                            {
                                if (myVideoGraph != null && myVideoGraph.MyImageHandler != null)
                                {
                                    myVideoGraph.MyImageHandler.LASRT = 0;
                                    myVideoGraph.MyImageHandler.LASTS = 0;
                                    myVideoGraph.MyImageHandler.LVSRT = 0;
                                    myVideoGraph.MyImageHandler.LVSTS = 0;
                                }
                                myAudioGraph.MyAudioHandler.LASTS = 0;
                                myAudioGraph.MyAudioHandler.LASRT = 0;
                                myAudioGraph.MyAudioHandler.LVSRT = 0;
                                myAudioGraph.MyAudioHandler.LVSTS = 0;
                            }
                            catch (System.Exception e)
                            {
                                log.Error("[Renderer.SolneDorVideo]Failed to reset Synchronisation in SolneDorVideo PushNewVideoSample", e);
                            }
                        }
                        // Passes the video handler's LVSTS and LVSRT so audio can sync to video;
                        // zeros when there is no video handler.
                        if (myVideoGraph != null && myVideoGraph.MyImageHandler != null)
                        {
                            myError = myAudioGraph.PushNewAudioSample(NewSample, FrameType, TimeStamp, myVideoGraph.MyImageHandler.LVSTS, myVideoGraph.MyImageHandler.LVSRT, timeshift.TimeShiftBufferSize);

                        }
                        else
                        {
                            myError = myAudioGraph.PushNewAudioSample(NewSample, FrameType, TimeStamp, 0, 0, timeshift.TimeShiftBufferSize);

                        }
                        if (myError == ErrorCode.ClientNetworkReconnect)
                        {
                           
                            this.Stop(true, false);
                        }
                        if (myError != ErrorCode.OK)
                        {
                            errorHandler(new ErrorEventArgs(new Error(myError)));
                            MyAudioError = myError;
                        }
                        return myError;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo PushNewAudioSample", e);
                MyAudioError = ErrorCode.DSRenderAudioError;
            }
            if (MyAudioError != ErrorCode.OK)
            {
                errorHandler(new ErrorEventArgs(new Error(MyAudioError)));
            }
            return MyAudioError;


        }
        #endregion       



        //returns a 24bit Bitmap of the actual full scale image of the video
        public System.Drawing.Bitmap GetActualSample()
        {
            if (myVideoGraph != null)
            {
                return myVideoGraph.ArrayToImage();

            }
            return null;
        }


        //Called to start all DSGraphs for this videodevice
        public ErrorCode Start()
        {
            try
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.Start();

                }
                return ErrorCode.OK;
            }
            catch (System.Exception e )
            {
                log.Error("Error while SolneDorVideo.Start", e);
                MyVideoError = ErrorCode.Unknown;
                return MyVideoError;
            }

        }

        //Called to start all DSGraphs for this videodevice
        public ErrorCode StartAudio()
        {
            try
            {

                if (myAudioGraph != null)
                {
                    myAudioGraph.Start();
                }
                return ErrorCode.OK;
            }
            catch (System.Exception e)
            {
                log.Error(" Error in StartAudio", e);
                MyAudioError = ErrorCode.DSRenderAudioError;
                return MyAudioError;
            }

        }

        //Called to pause all DSGraphs for this videodevice
        public ErrorCode Pause()
        {
            try
            {
                if (myVideoGraph != null)
                {
                    myVideoGraph.Pause();
                }
            }
            catch (System.Exception e)
            {
                log.Error("Error while SolneDorVideo.Pause", e);
                MyVideoError = ErrorCode.Unknown;
                return MyVideoError;
            }
            return ErrorCode.OK;
        }

        /// <summary>
        /// Clears the buffers of whichever graphs exist.
        /// </summary>
        public void ClearBuffers()
        {
            if (myVideoGraph != null)
            {
                myVideoGraph.ClearBuffers();
            }
            if (myAudioGraph != null)
            {
                myAudioGraph.ClearBuffers();
            }
        }

        /// <summary>
        /// The volume is stored first, so even with no audio graph it decides whether audio will be
        /// built later. A negative value disposes a live audio graph and gives its counter slot
        /// back, unless a stop is already running.
        /// </summary>
        public ErrorCode SetVolume(int Volume)
        {
            MyVolume = Volume;
            if (myAudioGraph != null)
            {
                if (Volume < 0)
                {
                    if (myAudioGraph != null && !StopThreadRunning)
                    {
                        myAudioGraph.Dispose();
                        myAudioGraph = null;
                        lock (NumberOfGraphsLock)
                        {
                            NumberOfFilterGraphs--;
                        }
                        MyAudioError = ErrorCode.OK;
                    }
                }
                else
                {
                    ErrorCode myError = myAudioGraph.SetVolume(Volume);
                    MyAudioError = myError;
                    if (myError != ErrorCode.OK)
                    {
                        errorHandler(new ErrorEventArgs(new Error(myError)));
                    }
                }
            }
            // With no audio graph this returns the last stored MyAudioError, not a fresh result.
            return MyAudioError;
        }


        #region Normal get/set for Globals

        /// <summary>
        /// Reads "none" when no graph exists. A value set while there is no graph is dropped,
        /// because InternalVideoInit does not copy it onto the new graph.
        /// </summary>
        public string privacySpecialFeature
        {
            get
            {
                if (myVideoGraph != null)
                {
                    return myVideoGraph.privacySpecialFeature;
                }
                
                return "none";
                
            }
            set
            {
                if(myVideoGraph != null)
                {
                    myVideoGraph.privacySpecialFeature = value;
                }
   
            }
        }

        #endregion



        #region IntVideoInit 
        /// <summary>
        /// Creates and sets up the video GraphControl from VideoGraphSetupData. The resource check
        /// and the counter increment run only when no graph exists yet.
        /// </summary>
        private ErrorCode InternalVideoInit()
        {

            if (myVideoGraph == null)
            {
                // True means too few resources: the graph is refused before it is counted.
                if (CheckSystemRecources())
                {
                    errorHandler(new ErrorEventArgs(new Error(ErrorCode.ClientLowSystemResources)));
                    MyVideoError = ErrorCode.ClientLowSystemResources;
                    return this.MyVideoError;
                }
                // Only a graph built after Init is counted, so Stop's later decrement has a
                // matching increment.
                if (SolneDorVideoInitDone)
                {
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs++;
                        MyVideoNumber = NumberOfFilterGraphs;
                        log.Debug("Start of Init for Video #" + MyVideoNumber.ToString());
                    }
                }
            }

            try
            {
                // Closes a graph that is still present before it is replaced; CheckVideoGraphInit
                // calls this only when myVideoGraph is null.
                if (myVideoGraph != null)
                {
                    myVideoGraph.CloseInterfaces();
                }
                myVideoGraph = new GraphControl();
                // The handle, graph number and service flag are copied in now, because they can
                // differ from what Init stored.
                this.VideoGraphSetupData.hWin = WindowHandle;
                this.VideoGraphSetupData.MyGraphNumber = MyVideoNumber;
                this.VideoGraphSetupData.InitAsService = InitAsService;
                MyVideoError = myVideoGraph.InitVideoGraphControl(this.VideoGraphSetupData);
                if (MyVideoError != ErrorCode.OK)
                {
                    log.Error("[Renderer.SolneDorVideo]New Filtergraph Initialisation failed for " + this.VideoGraphSetupData.myVideoSource.ToString() + " #" + MyVideoNumber.ToString());
                    // A failed init gives back the slot it just took, and its graph, so that
                    // neither Stop nor the next init counts it again. InternalAudioInit does not
                    // do the same on failure: its slot stays counted until Stop sees a non-null
                    // myAudioGraph.
                    lock (NumberOfGraphsLock)
                    {
                        NumberOfFilterGraphs--;
                    }
                    myVideoGraph.CloseInterfaces();
                    myVideoGraph = null;
                    errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
                    return this.MyVideoError;
                }
                else
                {
                    log.Info("[Renderer.SolneDorVideo]New Filtergraph Initialised for " + this.VideoGraphSetupData.myVideoSource.ToString() + " #" + MyVideoNumber.ToString() + " : " + this.VideoGraphSetupData.samplewidth.ToString() + "x" + this.VideoGraphSetupData.sampleheight.ToString());
                }

            }
            catch (System.Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo InternalInit", e);
                errorHandler(new ErrorEventArgs(new Error(ErrorCode.DSRenderVideoError)));
                MyVideoError = ErrorCode.DSRenderVideoError;
                return this.MyVideoError;
            }

            // The image handler is started only after a successful build, so no frames are handled
            // by a half-built graph.
            if (myVideoGraph != null && myVideoGraph.MyImageHandler != null)
            {
                myVideoGraph.StartHandler();
            }

            // Settings made before the graph existed (image callback, timeshift, selection) are
            // copied onto the new graph.
            if (myVideoGraph != null)
            {
                myVideoGraph.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
            }

            if (myVideoGraph != null)
            {
                myVideoGraph.Timeshift = this.timeshift;
            }
            if (myVideoGraph != null)
            {
                myVideoGraph.Selected = this.selected;
            }
            if (MyVideoError != ErrorCode.OK)
            {
                errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
            }
            // Set even when MyVideoError is not OK, so a later resize can reach the graph.
            AllowResize = true;
            return MyVideoError;
        }


        #endregion
        #region InternalAudioInit 
        /// <summary>
        /// Creates and sets up the audio GraphControl from AudioGraphSetupData, then applies the
        /// stored volume and starts the audio handler.
        /// </summary>
        private ErrorCode InternalAudioInit()
        {
            // DefaultAAC is refused with a decoder error before any graph is created or counted.
            if (AudioGraphSetupData.myAudioSource == AudioSource.DefaultAAC)
            {
                errorHandler(new ErrorEventArgs(new Error(ErrorCode.DSAddingAudioDecoderError)));
                MyAudioError = ErrorCode.DSAddingAudioDecoderError;
                return this.MyAudioError;
            }

            if (myAudioGraph == null)
            {

                if (CheckSystemRecources())
                {
                    errorHandler(new ErrorEventArgs(new Error(ErrorCode.ClientLowSystemResources)));
                    MyAudioError = ErrorCode.ClientLowSystemResources;
                    return this.MyAudioError;
                }

                // Counted without the SolneDorVideoInitDone check that the video path uses.
                lock (NumberOfGraphsLock)
                {
                    NumberOfFilterGraphs++;
                    MyAudioNumber = NumberOfFilterGraphs;
                }
            }

            try
            {
                if (myAudioGraph != null)
                {
                    myAudioGraph.CloseInterfaces();
                }

                myAudioGraph = new GraphControl();
                MyAudioError = myAudioGraph.InitAudioGraphControl(this.AudioGraphSetupData);
                if (MyAudioError != ErrorCode.OK)
                {
                    log.Error("[Renderer.SolneDorVideo]New AudioFiltergraph Initialisation failed for " + this.AudioGraphSetupData.myAudioSource.ToString() + " #" + MyAudioNumber.ToString());
                    errorHandler(new ErrorEventArgs(new Error(MyAudioError)));
                    return this.MyAudioError;
                }
                else
                {
                    log.Info("[Renderer.SolneDorVideo]New AudioFiltergraph Initialised for " + this.AudioGraphSetupData.myAudioSource.ToString() + " #" + MyAudioNumber.ToString());

                    // MyVolume is not negative here, because PushNewAudioSample drops samples
                    // while it is, so SetVolume applies the level to the new graph.
                    MyAudioError = SetVolume(MyVolume);
                    if (MyAudioError != ErrorCode.OK)
                    {
                        log.Error("[Renderer.SolneDorVideo]New AudioFiltergraph Initialisation failed for " + this.AudioGraphSetupData.myAudioSource.ToString() + " #" + MyAudioNumber.ToString());
                        errorHandler(new ErrorEventArgs(new Error(MyAudioError)));
                        return this.MyAudioError;
                    }

                }

            }
            catch (System.Exception e)
            {
                log.Error("[Renderer.SolneDorVideo]Error in SolneDorVideo InternalAudioInit", e);
                errorHandler(new ErrorEventArgs(new Error(ErrorCode.DSRenderAudioError)));
                MyAudioError = ErrorCode.DSRenderAudioError;
                return this.MyAudioError;
            }

            // The audio handler starts only after the graph is built and the volume applied.
            if (myAudioGraph != null && myAudioGraph.MyAudioHandler != null)
            {
                myAudioGraph.MyAudioHandler.StartHandler();
            }
            return MyAudioError;
        }




        #endregion
        #region Other Functions

        /// <summary>
        /// Returns true when no new graph should be opened. With the count limit, the shared
        /// counter is read without the lock. Otherwise a full garbage collection runs first, then
        /// private memory is read in KiB: at 1,300,000 KiB (about 1.24 GiB) or more, new graphs are
        /// refused.
        /// </summary>
        private bool CheckSystemRecources()
        {
            if (UseMaxNumberOfVideoWindows)
            {
                if (NumberOfFilterGraphs >= MaxNumberOfFilterGraphs)
                {
                    log.Warn("[Renderer.SolneDorVideo]More than " + MaxNumberOfFilterGraphs.ToString() + " DirectShow Windows Openend");
                    return true;

                }
            }
            else
            {
                System.GC.Collect();
                long i = Process.GetCurrentProcess().PrivateMemorySize64 / 1024;
                if (i >= 1300000)
                {
                    return true;
                }
            }
            return false;

        }

        private void InitResizeHandlers()
        {
            this.SizeChanged += new EventHandler(SolneDorVideo_SizeChanged);
        }
        /// <summary>
        /// A new delegate for the same method and target compares equal, so this removes the
        /// handler added in InitResizeHandlers.
        /// </summary>
        private void CloseResizeHandlers()
        {
            this.SizeChanged -= new EventHandler(SolneDorVideo_SizeChanged);
        }
        /// <summary>
        /// Runs CheckVideoGraphInit and discards its result.
        /// </summary>
        private void CheckVideoGraphInitThreadTest()
        {
            CheckVideoGraphInit();
        }
        /// <summary>
        /// Builds, starts and sizes the video graph when none exists, and clears VideoInitRunning
        /// on each of those paths. When a graph already exists it returns OK and leaves
        /// VideoInitRunning unchanged.
        /// </summary>
        private ErrorCode CheckVideoGraphInit()
        {
            if (myVideoGraph == null)
            {
          
                if (SolneDorVideoInitDone)
                {
                    MyVideoError = this.InternalVideoInit();
                    if (MyVideoError == ErrorCode.OK)
                    {
                        // The graph is started before it is sized to this control.
                        MyVideoError = this.Start();
                        if (MyVideoError != ErrorCode.OK)
                        {
                            errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
                            VideoInitRunning = false;
                            return MyVideoError;
                        }

                        // In service mode there is no window to fit, so the resize is skipped and
                        // the error from Start stands.
                        if (!InitAsService)
                        {
                            int width = this.Width;
                            int height = this.Height;
                            MyVideoError = myVideoGraph.ResizeVideoWindow(width, height);
                        }

                        if (MyVideoError != ErrorCode.OK)
                        {
                            if (errorHandler != null)
                            {
                                errorHandler(new ErrorEventArgs(new Error(MyVideoError)));
                            }
                            VideoInitRunning = false;
                            return MyVideoError;
                        }

                    }
                    log.Debug("End of Init for Video #" + MyVideoNumber.ToString());
                    VideoInitRunning = false;
                    return MyVideoError;
                }
                else
                {
                    // Init must have run first, because the setup data is empty without it.
                    log.Error("Videograph Setup Data not set. Init was not called before");
                    VideoInitRunning = false;
                    return ErrorCode.Unknown;
                }

            }
            return ErrorCode.OK;

        }
        /// <summary>
        /// Just to try to find the right Handle for Embedded DShow.
        /// Don't use Handle from Form.Active Sheet
        /// </summary>
        private void RemberHandle()
        {
            // If Utilities reports a call from another thread, the method re-runs itself through
            // Utilities.Invoke and returns.
            if (Utilities.InvokeRequired && !InitAsService)
            {
                Utilities.Invoke(new MethodInvoker(RemberHandle));
                return;
            }
            WindowHandle = this.Handle;

        }
        //INIT AUDIO 

        private ErrorCode CheckAudioGraphInit(AudioSource myAudioSource)
        {
            if (myAudioGraph != null && myAudioGraph.AudioGraphSetupData.myAudioSource == myAudioSource)
            {
                return ErrorCode.OK;
            }
            MyAudioError = InternalAudioInit();
            if (MyAudioError == ErrorCode.OK)
            {

                MyAudioError = this.StartAudio();
                if (MyAudioError != ErrorCode.OK)
                {
                    errorHandler(new ErrorEventArgs(new Error(MyAudioError)));
                    AudioInitRunning = false;
                    return MyAudioError;
                }
                AudioInitRunning = false;
                return MyAudioError;
            }
            AudioInitRunning = false;
            return MyAudioError;
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// hendles the OnSizeChanged event of the DSControl -> Resize the Win for it too
        /// </summary>
        private void SolneDorVideo_SizeChanged(object sender, EventArgs e)
        {
            if (!(myVideoGraph == null) && AllowResize && !VideoInitRunning)
            {
                if (myVideoGraph.MyVideoWindow != null)
                {
                    if (!InitAsService)
                    {
                        myVideoGraph.ResizeVideoWindow(this.Width, this.Height);
                    }   
                }
               
            }
        }
        #endregion
        /// <summary>
        /// A public field: setting it non-null makes the next CheckIfSamplegrabberIsNeeded choose
        /// the sample grabber. Only SetNewImageCallback also forwards it to a live graph.
        /// </summary>
        public ImageCollection.AddImageArrayCallback MyAddImageArrayCallback;

        /// <summary>
        /// Stores the callback for graphs built later and passes it to the current graph straight
        /// away.
        /// </summary>
        public void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack)
        {
            MyAddImageArrayCallback = MyCallBack;
            if (myVideoGraph != null)
            {
                myVideoGraph.MyAddImageArrayCallback = MyAddImageArrayCallback;
            }
        } 
        #region IntTimeShift


        /// <summary>
        /// Get returns the live graph's Timeshift, or a fresh instance when there is no graph, not
        /// the stored field. Set stores the value for future graphs and forwards it to a live one.
        /// </summary>
        public Timeshift Timeshift
        {
            get
            {
                if (myVideoGraph != null)
                {
                    return myVideoGraph.Timeshift;
                }
                return new Timeshift();
            }
            set
            {
                timeshift = value;
                if (myVideoGraph != null)
                {
                    myVideoGraph.Timeshift = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Exceptions from the base painting code are logged at debug level and not rethrown.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
            }
            catch (System.Exception ex)
            {
                log.Debug("Error in SolneDorVideo.OnPaint:" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Exceptions from the base handler are logged and not rethrown.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            try
            {
                base.OnEnabledChanged(e);
            }
            catch (System.Exception ex)
            {
                log.Error("Error in SolneDorVideo.OnEnabledChanged:" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Exceptions from the base handler are logged and not rethrown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            try
            {
                base.OnVisibleChanged(e);
            }
            catch (System.Exception ex)
            {
                log.Error("Error in SolneDorVideo.OnVisibleChanged:" + ex.Message + ex.StackTrace);
            }
        }
    }
}
