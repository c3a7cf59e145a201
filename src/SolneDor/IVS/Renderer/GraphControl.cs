using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using log4net;
using System.Collections;
using DirectShowLib;
using System.Drawing.Imaging;
using System.Drawing;
using SolneDor.IVS.Globals;
using SolneDor.IVS.RTSPServer;
using SolneDor.IVS.CoreServiceProxies;
using FilterImport;
using SolneDor.IVS.PRImageProcessing;
using Microsoft.Win32;
using static SolneDor.IVS.Globals.Configuration;

namespace SolneDor.IVS.Renderer
{
    public partial class GraphControl : IDisposable, DirectShowLib.ISampleGrabberCB
    {
        internal static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public enum AbortReasons
        {
            UserAbort = 0,
            AudioframesTooLate = 1,
            NachHandleCompressedFrameError = 2,
            DSError = 3,
            DSTimeout = 4,
            NochmalsNachFehlermedlung = 5
        }
        private delegate ErrorCode ConfigureVideoWindowDelegate(IntPtr hWin);
        private delegate ErrorCode ResizeVideoWindowDelegate(Int32 width, Int32 height);
        /// <summary>
        /// Invoked by EventWait when its loop ends. The constructor points it at
        /// VideoGraphCompleted, which sets GraphExitCompleted, and CloseInterfaces clears it only
        /// after its wait for that flag.
        /// </summary>
        public System.EventHandler Completed = null;
        /// <summary>
        /// ArrayToImage holds this lock while it builds a bitmap from MyTempSample.
        /// </summary>
        private object MyTempSampleLock = new object();
        /// <summary>
        /// Last frame as a top-down RGB24 copy, filled by InternalBufferCB, or a 32-bit snapshot
        /// from GetCurrentImage when there is no grabber. A length of 1 means no frame yet: readers
        /// test Length &gt; 1, and GetImageWithoutSampleGrabber sets it back to one byte after use.
        /// CloseInterfaces sets it to null.
        /// </summary>
        private byte[] MyTempSample = new byte[1];
        private byte[] MyDewarpedSample = new byte[1];
        /// <summary>
        /// Appended to every log line; InitVideoGraphControl replaces it with the camera name when
        /// the setup data has one.
        /// </summary>
        protected string CamNameString = " CamName: unknown; ";
        /// <summary>
        /// Stays true unless SetupAudioGraph finds a video graph already in place; RenderAudioGraph
        /// then keeps the video graph's control and event interfaces instead of taking new ones.
        /// </summary>
        private bool AudioOnlyGraph = true;
        /// <summary>
        /// While true, PushNewSample drops P-frames until an I-frame arrives. It is set again by
        /// Pause, by any frame without Continue, and when the handler answers with DSUnknownError.
        /// </summary>
        private bool CheckForFirstIFrame = true;
        /// <summary>
        /// Lets PushNewSample log the first P-frame of the graph only once.
        /// </summary>
        private bool FirstPFrame = true;
        /// <summary>
        /// FRAME_TYPE of the last frame that passed the I-frame gate, -1 before the first one. Two
        /// I-frames in a row clear Continue and decide ContinueSamegroup in PushNewSample.
        /// </summary>
        private int LastFrameType = -1;
        /// <summary>
        /// When targetHeight is above zero, InternalBufferCB uses targetWidth and targetHeight
        /// instead of the decoded size for every copy and bitmap; -1 keeps the decoded size.
        /// </summary>
        protected int targetWidth = -1;
        protected int targetHeight = -1;
        /// <summary>
        /// Tracker timestamp of the last frame InternalBufferCB accepted. 0 means none yet, which
        /// turns off both frame-rate throttles for the first frame.
        /// </summary>
        private long LastGrabberTimestamp = 0;
        /// <summary>
        /// Frame source of the graph: PushNewSample feeds it, and it is registered as the callback
        /// of the generic source filter's pin. Created by AddImageHandler or InitVideoGraphControl2
        /// and disposed in ReleaseFilters.
        /// </summary>
        public ImageHandler MyImageHandler = null;
        /// <summary>
        /// These interfaces all come from the graph object in RenderVideoGraph or RenderAudioGraph;
        /// the window and basic video interfaces exist only for screen output.
        /// </summary>
        internal IVideoWindow MyVideoWindow = null;
        internal NullRenderer MyNullRenderer = null;
        internal IMediaControl MyMediaControl = null;
        private IMediaEvent MyMediaEvent = null;
        private IBasicVideo MyBasicVideo = null;
        /// <summary>
        /// Graph manager that every add and connect helper works on, so SetupVideoGraph or
        /// SetupAudioGraph must run before any of them.
        /// </summary>
        protected IFilterGraph2 MyFilterGraph = null;
        protected IMediaFilter MyMediaFilter = null;
        protected IBaseFilter MyVideoDecoder = null;
        private IBaseFilter MyVideoEncoder = null;
        private IBaseFilter MyColorSpaceConverter = null;
        private IBaseFilter MyFieldConverter = null;
        protected IBaseFilter MyGenericImageSourceFilter = null;
        /// <summary>
        /// Up to two grabbers can sit in one chain: MySampleGrabber calls back into this class,
        /// MyRTSPSampleGrabber into the RTSP server.
        /// </summary>
        protected ISampleGrabber MySampleGrabber = null;
        private ISampleGrabber MyRTSPSampleGrabber = null;
        private IModuleConfig MyModuleConfig = null;
        private CSIR_RTVC_ScaleFilter MyScalingFilter = null;
        private IBaseFilter MyVideoRenderer = null;
        protected IBaseFilter MyAviScaler = null;
        /// <summary>
        /// Current end of the video chain. A successful ConnectFilters call with a non-null ref
        /// moves it to the new filter's first output, and the renderer step attaches here.
        /// </summary>
        protected IPin VideoOutputPinToBeRendered = null;
        protected IPin InputPinOfVideoDecoder = null;
        /// <summary>
        /// Audio counterpart of VideoOutputPinToBeRendered, starting at the generic audio source
        /// pin and moved to the decoder output when a decoder is connected.
        /// </summary>
        protected IPin AudioOutputPinToBeRendered = null;
        public AudioHandler MyAudioHandler = null;
        private IBaseFilter MyAudioDecoder = null;
        private IBaseFilter MyGenericAudioSourceFilter = null;
        private IBasicAudio MyBasicAudio = null;
        /// <summary>
        /// Runs EventWait. Start creates it; it ends when Closing is set, when an end event
        /// arrives, or through EndThreadAsync in ReleaseFilters.
        /// </summary>
        private System.Threading.Thread MediaEventThread = null;
        private System.Threading.Thread GetImageThread = null;
        private Bitmap bmp = null;
        private Guid SampleGrabberSubtype;
        /// <summary>
        /// Set by InternalBufferCB each time MyTempSample receives a new accepted frame; it is not
        /// cleared in this class.
        /// </summary>
        public bool MySampleNew = false;
        /// <summary>
        /// Shared error state. Setup steps, the static privacy mask and the tracking overlay in
        /// InternalBufferCB store into it, and most setup methods return it at their end, so one
        /// earlier failure is also reported by later steps that succeed.
        /// </summary>
        public ErrorCode MyErrorCode = 0;
        /// <summary>
        /// Kept from InitAudioGraphInternal; PushNewAudioSample compares it with its default value
        /// before choosing the buffer margin.
        /// </summary>
        public AudioGraphSetupData AudioGraphSetupData;
        /// <summary>
        /// After InitVideoGraphInternal this refers to the caller's own object, so the destination
        /// and hWin rewrites made during setup are visible to the caller.
        /// </summary>
        public VideoGraphSetupData VideoGraphSetupData;
        /// <summary>
        /// Maps rule UniqueID to rule name for the tracking overlay; InternalBufferCB builds it
        /// once, on first use, from all VideoAnalysis entities.
        /// </summary>
        private Hashtable analyticsRuleHash = null;
        /// <summary>
        /// Set first thing in CloseInterfaces. InternalBufferCB, EventWait, the window methods and
        /// the push methods return early once it is true.
        /// </summary>
        private bool Closing = false;
        /// <summary>
        /// Handshake with the snapshot worker thread: Running blocks a second snapshot while one is
        /// under way, and the worker sets Completed when its copy is done.
        /// </summary>
        private bool GetImageThreadCompleted = false;
        private bool GetImageThreadRunning = false;
        /// <summary>
        /// Set by VideoGraphCompleted once EventWait finishes; CloseInterfaces polls it for about 5
        /// seconds before giving up.
        /// </summary>
        public bool GraphExitCompleted = false;
        /// <summary>
        /// Set when EventWait receives EventCode.ErrorAbort.
        /// </summary>
        public bool ErrorAbort = false;
        private bool selected;
        /// <summary>
        /// Decoded frame size, first taken from the setup data and overwritten by RenderVideoGraph
        /// with the renderer's size when drawing to the screen. Snapshots and zoom clamping use
        /// these values.
        /// </summary>
        private int videoWidth;
        private int videoHeight;
        /// <summary>
        /// Row length in bytes, recomputed for each accepted frame as width * 3, e.g. 1920 for 640
        /// pixels. Throttled frames reuse the value from the last accepted frame.
        /// </summary>
        private int videoStride;
        protected int MyVideoNumber = 0;
        /// <summary>
        /// Last size passed to ResizeVideoWindow, used to skip calls with an unchanged size.
        /// </summary>
        private int videowindowwidth = 0;
        private int videowindowheight = 0;
        /// <summary>
        /// Tracker timestamp seen by the previous SampleCB call, used to log frames that repeat a
        /// timestamp.
        /// </summary>
        private long TimeStampCheck = 0;
        /// <summary>
        /// When not 0, InternalBufferCB ignores frames that come less than 1000000 /
        /// JPEGSequenceFPS tracker units after the last accepted one.
        /// </summary>
        protected int JPEGSequenceFPS = 0;
        /// <summary>
        /// Prefix for the JPEG files InternalBufferCB writes for each frame; empty turns saving
        /// off.
        /// </summary>
        protected string JPEGFilenamePart1 = string.Empty;
        /// <summary>
        /// Font and brushes for the time code. InternalBufferCB uses them without a null check, so
        /// they must be set before ShowTimeCode is turned on.
        /// </summary>
        protected System.Drawing.Font TimeStampFont = null;
        protected System.Drawing.Color tcColor = System.Drawing.Color.Black;
        protected System.Drawing.Brush tcBrush = null;
        protected readonly System.Drawing.Color tcColorShadow = System.Drawing.Color.White;
        protected System.Drawing.Brush tcBrushShadow = null;
        protected bool ShowTimeCode = false;
        protected Rectangle TimeStampPosition;
        protected int TimeStampLinesize = 24;
        protected int TimeStampFontsize = 20;
        protected const double TimeStampFontSizeFactor = 0.03;
        protected int TimeStampBorder = 30;
        protected const double TimeStampLinespaceFactor = 1.4;
        /// <summary>
        /// Offset in pixels of the eight shadow copies drawn around each time code line.
        /// </summary>
        protected const int TimeStampShadowSize = 1;
        protected const int TimeStampLines = 2;
        /// <summary>
        /// Optional second time code line; null or empty draws only the date and time.
        /// </summary>
        protected string TimeStampLine2 = "";

        /// <summary>
        /// View that the mouse forwarding methods near the end call; they do nothing while it is
        /// null.
        /// </summary>
        private GEISDKLib.IGEIAPI GE_Api_Interface = null;
        private GEISDKLib.IGEIView GE_View_Interface = null;
        private DotNetIMV1Wrapper.CameraInterface IVCameraInterface = null;
        private ImmerVisionVideo_Buffer IVInputBuffer = null;
        private ImmerVisionVideo_Buffer IVOutputBuffer = null;
        private int IVBufferWidth = -1;
        private int IVBufferHeight = -1;
        IntPtr outPtr = IntPtr.Zero;
        IntPtr inPtr = IntPtr.Zero;
        /// <summary>
        /// Privacy blur engine, created on first use by InternalBufferCB or by the
        /// privacySpecialFeature setter.
        /// </summary>
        public PrMatrixRGB myImaging = null;
        /// <summary>
        /// Optional receiver of each accepted frame as a top-down array with its decoded size,
        /// timestamp and static mask areas.
        /// </summary>
        public ImageCollection.AddImageArrayCallback MyAddImageArrayCallback = null;
        private Bitmap symbolicBackground = null;
        /// <summary>
        /// Only hooks Completed to VideoGraphCompleted; the graph is built later by one of the Init
        /// methods.
        /// </summary>
        public GraphControl()
        {
            log.Info("GraphControl: GraphControl() called");
            Completed = VideoGraphCompleted;
        }
        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }
        /// <summary>
        /// Tears everything down through CloseInterfaces; the finalizer below only logs.
        /// </summary>
        public void Dispose()
        {
            log.Info("GraphControl: Dispose called" + CamNameString);
            CloseInterfaces();
        }
        ~GraphControl()
        {
            log.Info("GraphControl: ~VideoGraphControl called" + CamNameString);
        }
        /// <summary>
        /// Teardown in a fixed order: Closing first, so callbacks and the event loop stop working;
        /// then the graph is stopped and the handler halted; then it waits for the event thread to
        /// report completion before releasing COM objects. It returns 0 in every case.
        /// </summary>
        public int CloseInterfaces()
        {
            log.Info("GraphControl: CloseInterfaces called" + CamNameString);
            // Must come before Stop, so InternalBufferCB and EventWait already return early while
            // the graph stops.
            Closing = true;
            Stop();
            if (MyImageHandler != null)
            {
                MyImageHandler.StopHandler();
            }
            // From here ArrayToImage and InternalBufferCB see null; both test for it before use.
            MyTempSample = null;
            if (MediaEventThread != null)
            {
                // The loop counts 10 ms sleeps, so it gives up after 501 of them, about 5 seconds.
                // The stopwatch measures the real wait only for the warning, which appears above
                // 100 ms.
                System.Diagnostics.Stopwatch MyStopWatch = new System.Diagnostics.Stopwatch();
                MyStopWatch.Start();
                int wait = 0;
                while (!GraphExitCompleted)
                {
                    System.Threading.Thread.Sleep(10);
                    wait += 10;
                    if (wait > 5000)
                    {
                        log.Error("[GraphControl.CloseInterfaces] Timeout while waiting for Filtergraph Completed" + CamNameString);
                        break;
                    }
                }
                MyStopWatch.Stop();
                if (MyStopWatch.ElapsedMilliseconds > 100)
                {
                    log.Warn("[GraphControl.CloseInterfaces] Thread terminated after " + MyStopWatch.Elapsed + " ms" + CamNameString);
                }
                // After a timeout the thread reference is kept, so ReleaseFilters can end it with
                // EndThreadAsync.
                if (GraphExitCompleted)
                {
                    MediaEventThread = null;
                }
            }
            // Cleared only after the wait, because EventWait calls Completed to set
            // GraphExitCompleted.
            Completed = null;
            // The pin, grabber and source filters are released here, and ReleaseFilters checks
            // some of them again; each is set to null after release so the second check skips it.
            if (VideoOutputPinToBeRendered != null)
            {
                if (Marshal.IsComObject(VideoOutputPinToBeRendered)) Marshal.FinalReleaseComObject(VideoOutputPinToBeRendered);
                VideoOutputPinToBeRendered = null;
            }
            if (MySampleGrabber != null)
            {
                if (Marshal.IsComObject(MySampleGrabber)) Marshal.FinalReleaseComObject(MySampleGrabber);
                MySampleGrabber = null;
            }
            if (MyGenericImageSourceFilter != null)
            {
                if (Marshal.IsComObject(MyGenericImageSourceFilter)) Marshal.FinalReleaseComObject(MyGenericImageSourceFilter);
                MyGenericImageSourceFilter = null;
            }
            if (MyGenericAudioSourceFilter != null)
            {
                if (Marshal.IsComObject(MyGenericAudioSourceFilter)) Marshal.FinalReleaseComObject(MyGenericAudioSourceFilter);
                MyGenericAudioSourceFilter = null;
            }
            // ReleaseFilters dereferences MyFilterGraph at once, so it is only called while a
            // graph exists.
            if (MyFilterGraph != null)
            {
                ReleaseFilters();
                MyFilterGraph = null;
            }
            myImaging = null;
            // Forces collection and finalization now, so the wrappers dropped above release their
            // COM objects before this method returns.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return 0;
        }
        /// <summary>
        /// Aborts and releases the graph, then every interface obtained from it, the decoders, the
        /// module config, the image handler, the output pin and the event thread. All steps share
        /// one try, so an exception in any of them skips all later releases and is only logged.
        /// </summary>
        internal virtual void ReleaseFilters()
        {
            try
            {
                Int32 hr = 0;
                // Abort asks the graph manager to leave its current task as soon as possible
                // before the graph is released.
                hr = MyFilterGraph.Abort();
                hr = CheckForError(hr, "CloseInterfaces,Abort FilterGraph");
                if (Marshal.IsComObject(MyFilterGraph)) Marshal.FinalReleaseComObject(MyFilterGraph);
                MyFilterGraph = null;
                // Reads VideoGraphSetupData, which keeps its default values in an audio-only graph.
                log.Debug("[Renderer.VideoGraphControl]CloseInterfaces done for " + VideoGraphSetupData.myVideoSource.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                if (MyBasicVideo != null)
                {
                    if (Marshal.IsComObject(MyBasicVideo)) Marshal.FinalReleaseComObject(MyBasicVideo);
                    MyBasicVideo = null;
                }
                if (MyBasicAudio != null)
                {
                    if (Marshal.IsComObject(MyBasicAudio)) Marshal.FinalReleaseComObject(MyBasicAudio);
                    MyBasicAudio = null;
                }
                if (MyVideoWindow != null)
                {
                    if (Marshal.IsComObject(MyVideoWindow)) Marshal.FinalReleaseComObject(MyVideoWindow);
                    MyVideoWindow = null;
                }
                if (MyMediaControl != null)
                {
                    if (Marshal.IsComObject(MyMediaControl)) Marshal.FinalReleaseComObject(MyMediaControl);
                    MyMediaControl = null;
                }
                if (MyMediaFilter != null)
                {
                    if (Marshal.IsComObject(MyMediaFilter)) Marshal.FinalReleaseComObject(MyMediaFilter);
                    MyMediaFilter = null;
                }
                if (MyVideoDecoder != null)
                {
                    if (Marshal.IsComObject(MyVideoDecoder)) Marshal.FinalReleaseComObject(MyVideoDecoder);
                    MyVideoDecoder = null;
                }
                if (MyAudioDecoder != null)
                {
                    if (Marshal.IsComObject(MyAudioDecoder)) Marshal.FinalReleaseComObject(MyAudioDecoder);
                    MyAudioDecoder = null;
                }
                if (MyModuleConfig != null)
                {
                    if (Marshal.IsComObject(MyModuleConfig)) Marshal.FinalReleaseComObject(MyModuleConfig);
                    MyModuleConfig = null;
                }
                if (MyImageHandler != null)
                {
                    MyImageHandler.Dispose();
                    MyImageHandler = null;
                }
                if (VideoOutputPinToBeRendered != null)
                {
                    if (Marshal.IsComObject(VideoOutputPinToBeRendered)) Marshal.FinalReleaseComObject(VideoOutputPinToBeRendered);
                    VideoOutputPinToBeRendered = null;
                }
                // Only reached when CloseInterfaces timed out waiting, because a finished thread's
                // reference is already cleared there; EndThreadAsync gets 5000 ms to end it.
                if (MediaEventThread != null)
                {
                    Utilities.EndThreadAsync("VideoGraphControl.CloseInterface", MediaEventThread, 5000);
                    MediaEventThread = null;
                }
                if (MyMediaEvent != null)
                {
                    if (Marshal.IsComObject(MyMediaEvent)) Marshal.FinalReleaseComObject(MyMediaEvent);
                    MyMediaEvent = null;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]CloseInterfaces,Error while ReleaseComObject myFilterGraph:" + CamNameString, ex);
            }
        }
        /// <summary>
        /// Public entry for the normal video path: InitVideoGraphInternal builds the chain, then
        /// RenderVideoGraph finishes it toward the window handle stored in the setup data. A
        /// negative build result or a non-zero render result is stored in MyErrorCode and returned;
        /// an exception is logged and MyErrorCode is returned.
        /// </summary>
        public virtual ErrorCode InitVideoGraphControl(VideoGraphSetupData myGraphSetupData)
        {
            // Every later log line carries CamNameString, so it is set before any other step.
            if (myGraphSetupData.CamName != null)
            {
                CamNameString = " CamName :" + myGraphSetupData.CamName + "; ";
            }
            log.Info("GraphControl: InitVideoGraphControl called" + CamNameString);
            try
            {
                ErrorCode ecOverallReturn = 0;
                ecOverallReturn = InitVideoGraphInternal(myGraphSetupData);
                if (ecOverallReturn < 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
                // Uses the stored hWin, which InitVideoGraphInternal has set to zero when a
                // dewarping callback is present.
                ecOverallReturn = RenderVideoGraph(VideoGraphSetupData.hWin);
                if (ecOverallReturn != 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]Error in InitGraphControl" + CamNameString, ex);
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Adds filters in this order, each connected to the current end of the chain: the source
        /// filter fed by the image handler, the decoder, the scaler and stream-combine hooks, an
        /// optional RGB24 sample grabber, the transcoding branch and an optional color space
        /// converter. It stops at the first step that returns non-zero and returns that code;
        /// rendering is left to RenderVideoGraph.
        /// </summary>
        protected ErrorCode InitVideoGraphInternal(VideoGraphSetupData myGraphSetupData)
        {
            ErrorCode ecOverallReturn;
            try
            {
                if (myGraphSetupData.samplewidth <= 0 | myGraphSetupData.sampleheight <= 0) //no videodata available
                {
                    log.Error("[Renderer.VideoGraphControl]" + ErrorCode.DSInvalidResolution.ToString() + "Invalid Resolution for GraphInit " + myGraphSetupData.samplewidth.ToString() + "," + myGraphSetupData.sampleheight.ToString() + CamNameString);
                    return ErrorCode.DSInvalidResolution;
                }
                ecOverallReturn = 0;
                // Stores the reference itself, so the destination and hWin changes below also
                // change the caller's object.
                VideoGraphSetupData = myGraphSetupData;
                MyVideoNumber = myGraphSetupData.MyGraphNumber;
                videoHeight = myGraphSetupData.sampleheight;
                videoWidth = myGraphSetupData.samplewidth;
                // Three overrides below force a null renderer: instant search, service mode unless
                // the destination is an AVI file, and a dewarping callback, which also clears hWin
                // so nothing draws into a window.
                if (VideoGraphSetupData.IsISearch)
                {
                    VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
                }
                if (myGraphSetupData.InitAsService) //es wird für nichts gerendert, dient nur als Sammler von Frames oder als avi-file Generator
                {
                    if (VideoGraphSetupData.myVideoDestination != VideoDestination.AVIFile)
                    {
                        VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
                    }
                }
                if (VideoGraphSetupData.MyDewarpingOptions != null)
                {
                    if (VideoGraphSetupData.MyDewarpingOptions.DewarpingCallback != null)
                    {
                        VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
                        VideoGraphSetupData.hWin = IntPtr.Zero;
                    }
                }
                // SetupVideoGraph only creates the empty graph. It returns MyErrorCode, so an
                // error stored earlier on this instance also ends setup here.
                if (myGraphSetupData.myVideoSource != VideoSource.None)
                {
                    ecOverallReturn = SetupVideoGraph();
                    if (ecOverallReturn < 0)
                    {
                        MyErrorCode = ecOverallReturn;
                        return ecOverallReturn;
                    }
                }
                else
                {
                    log.Error("[Renderer.VideoGraphControl]" + ErrorCode.DSNoVideoSourceTypeSelected.ToString() + CamNameString);
                    return ErrorCode.DSNoVideoSourceTypeSelected;
                }

                // The handler must exist before the source filter, which takes it as its callback.
                // A source with no case in AddImageHandler leaves the field as it was; if that is
                // null, the source filter step ends in its catch with
                // DSAddingGenericSourceFilterError.
                AddImageHandler(myGraphSetupData.myVideoSource, ref MyImageHandler);
                ecOverallReturn = AddGenericImageSourceFilterToGraph(ref MyGenericImageSourceFilter, ref VideoOutputPinToBeRendered, ref MyImageHandler, myGraphSetupData.samplewidth, myGraphSetupData.sampleheight);
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                ecOverallReturn = AddVideoDecoder(myGraphSetupData.myVideoSource, ref MyVideoDecoder, ref MyGenericImageSourceFilter, ref VideoOutputPinToBeRendered);
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                ecOverallReturn = AddScaler(MyVideoDecoder, ref MyScalingFilter, ref VideoOutputPinToBeRendered);
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                ecOverallReturn = AddStreamCombineFilter();
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                // This instance becomes the BufferCB target, so every decoded frame passes through
                // InternalBufferCB. Asking for RGB24 lets Connect insert whatever conversion the
                // decoder output needs to reach 24-bit RGB.
                if (VideoGraphSetupData.UseSampleGrabber)
                {
                    ecOverallReturn = AddSampleGrabberToGraph(DirectShowLib.MediaSubType.RGB24, this, false);
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                    ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, (IBaseFilter)MySampleGrabber, ref VideoOutputPinToBeRendered, "Samplegrabber");
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                }
                // Runs after the grabber, so the RTSP grabber further down receives frames already
                // edited in place by InternalBufferCB.
                ecOverallReturn = InitTranscoding();
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                if (MyImageHandler != null)
                    MyImageHandler.IsArchiveVideo = VideoGraphSetupData.IsArchiveVideo;

                // Adds the converter to the graph without connecting it here.
                if (Conf.UseSpecificColorSpaceConverter)
                {
                    AddColorSpaceConverterToGraph(ref MyColorSpaceConverter);
                }

                if (ecOverallReturn != 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]Error in InitGraphControlInternal" + CamNameString, ex);
            }
            // Returns MyErrorCode rather than OK, so success also depends on no step having stored
            // an error on this instance.
            return MyErrorCode;
        }
        /// <summary>
        /// Adds only the transcoding branch to a graph that is already built, after storing the new
        /// setup data and sizes. InitTranscoding uses MyImageHandler and the current
        /// VideoOutputPinToBeRendered, so both must already be in place.
        /// </summary>
        public ErrorCode InitTranscodingOnly(VideoGraphSetupData myGraphSetupData)
        {
            VideoGraphSetupData = myGraphSetupData;
            MyVideoNumber = myGraphSetupData.MyGraphNumber;
            videoHeight = myGraphSetupData.sampleheight;
            videoWidth = myGraphSetupData.samplewidth;
            return InitTranscoding();
        }
        /// <summary>
        /// Does nothing without TransCodingConfig. Otherwise it picks the subtype for the RTSP
        /// grabber, may insert a color space converter and an encoder behind the current output
        /// pin, then ends the chain with a second sample grabber whose BufferCB is the RTSP server,
        /// and switches the destination to the null renderer.
        /// </summary>
        private ErrorCode InitTranscoding()
        {
            ErrorCode ecOverallReturn = 0;
            if (VideoGraphSetupData.TransCodingConfig != null)
            {
                // Starting subtype: H264, or the handler's own subtype when a handler exists. With
                // StreamingOnlyNoTranscoding no encoder is added, so the grabber receives the
                // camera's compressed stream; an MJPEG handler reports MJPG here.
                Guid MyNewSubType = VideoCodec.H264;
                if (MyImageHandler != null)
                {
                    MyNewSubType = MyImageHandler.GetMediaSubType();
                }
                if (!VideoGraphSetupData.TransCodingConfig.StreamingOnlyNoTranscoding)
                {
                    bool AddMp4Encoder = false;
                    bool AddXvidEncoder = false;
                    // Codec names without a case keep the starting subtype and add no encoder.
                    // H.264 and MPEG-4 both take the Xvid branch, which sets the subtype to
                    // MPEG4_XVID and rewrites StreamingCodec to video/mpeg-4, so an H.264 request
                    // ends up streaming MPEG-4.
                    switch (VideoGraphSetupData.TransCodingConfig.StreamingCodec)
                    {
                        case "video/H.264":
                            MyNewSubType = VideoCodec.H264;

                            AddMp4Encoder = false;
                            AddXvidEncoder = true;
                            break;
                        case "image/jpeg":
                            MyNewSubType = VideoCodec.BITMAP; //Let RTSP Server Handle Jpegs
                            break;
                        case "video/mpeg-4":
                            MyNewSubType = VideoCodec.MPEG4_MP4V;
                            AddMp4Encoder = false;
                            AddXvidEncoder = true;
                            break;
                    }

                    // -1 in either limit means no limit, and both are replaced with the sample
                    // size, e.g. a 704x576 stream gets maxWidth 704 and maxHeight 576.
                    if ((VideoGraphSetupData.TransCodingConfig.maxHeight == -1) || (VideoGraphSetupData.TransCodingConfig.maxWidth == -1))
                    {
                        VideoGraphSetupData.TransCodingConfig.maxHeight = VideoGraphSetupData.sampleheight;
                        VideoGraphSetupData.TransCodingConfig.maxWidth = VideoGraphSetupData.samplewidth;
                    }

                    // Encoder branch through ConfigureEncoder: the registry settings are written
                    // before the encoder is created, then converter and encoder are connected in
                    // that order behind the current output pin.
                    if (AddMp4Encoder)
                    {
                        ConfigureEncoder(((AnalyticsDevice)VideoGraphSetupData.TransCodingConfig).CameraFPS, VideoGraphSetupData.TransCodingConfig.maxWidth);
                        AddffdshowEncoderToGraph();
                        VideoGraphSetupData.TransCodingConfig.StreamingCodec = "video/mpeg-4";
                        AddColorSpaceConverterToGraph(ref MyColorSpaceConverter);
                        ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, MyColorSpaceConverter, ref VideoOutputPinToBeRendered, "ColorspaceConverter");
                        if (ecOverallReturn != 0)
                        {
                            return ecOverallReturn;
                        }
                        ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, MyVideoEncoder, ref VideoOutputPinToBeRendered, "VideoEncoder");
                        if (ecOverallReturn != 0)
                        {
                            return ecOverallReturn;
                        }
                    }
                    // Xvid branch: the converter is connected first, then AddXVidEncoderToGraph
                    // attaches the encoder to the converter's output and moves the output pin to
                    // the encoder.
                    if (AddXvidEncoder)
                    {
                        MyNewSubType = VideoCodec.MPEG4_XVID;
                        AddColorSpaceConverterToGraph(ref MyColorSpaceConverter);
                        ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, MyColorSpaceConverter, ref VideoOutputPinToBeRendered, "ColorspaceConverter");
                        if (ecOverallReturn != 0)
                        {
                            return ecOverallReturn;
                        }
                        AddXVidEncoderToGraph(out MyVideoEncoder);
                        VideoGraphSetupData.TransCodingConfig.StreamingCodec = "video/mpeg-4";
                    }
                }
                // Hands the RTSP server's timestamp update to the handler; this needs
                // MyImageHandler to exist.
                MyImageHandler.MyTimeStampUpdate = this.VideoGraphSetupData.RTSPServer.UpdateTimeStamp;
                // The RTSP grabber gets the chosen subtype, the server as its BufferCB target, and
                // is stored in MyRTSPSampleGrabber.
                ecOverallReturn = AddSampleGrabberToGraph(MyNewSubType, this.VideoGraphSetupData.RTSPServer, false, "RTSPListener", true);
                VideoGraphSetupData.RTSPServer.videoWidth = VideoGraphSetupData.samplewidth;
                VideoGraphSetupData.RTSPServer.videoHeight = VideoGraphSetupData.sampleheight;
                // The server is told 3 bytes per pixel, so a 640-wide stream gets a stride of
                // 1920.
                VideoGraphSetupData.RTSPServer.videoStride = VideoGraphSetupData.samplewidth * 3;
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, (IBaseFilter)MyRTSPSampleGrabber, ref VideoOutputPinToBeRendered, "RTSPSamplegrabber");
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                // Makes RenderVideoGraph end the chain with a null renderer behind the RTSP
                // grabber.
                VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Creates the ImageHandler that matches the source and assigns it through the ref
        /// argument. DIVX uses the BoschH263 handler class with its source marked as DIVX. Sources
        /// without a case leave the argument unchanged.
        /// </summary>
        protected virtual void AddImageHandler(VideoSource VideoSource, ref ImageHandler MyImageHandler)
        {
            switch (VideoSource)
            {
                case VideoSource.DefaultH264:
                    MyImageHandler = new ImageHandlerDefaultH264Image(MyVideoNumber, CamNameString);
                    break;
                case VideoSource.DefaultMJPEG:
                    MyImageHandler = new ImageHandlerDefaultMJPEGImageBitmap(MyVideoNumber, CamNameString);
                    break;
                case VideoSource.DefaultMPEG4:
                    MyImageHandler = new ImageHandlerDefaultMPEG4Image(MyVideoNumber, CamNameString);
                    break;
                case VideoSource.BoschH263:
                    MyImageHandler = new ImageHandlerBoschH263Image(MyVideoNumber, CamNameString);
                    break;
                case VideoSource.DIVX:
                    MyImageHandler = new ImageHandlerBoschH263Image(MyVideoNumber, CamNameString);
                    MyImageHandler.MyVideoSource = VideoSource.DIVX;
                    break;
                case VideoSource.MPEG2:
                    MyImageHandler = new ImageHandlerMXPGImage(MyVideoNumber, CamNameString);
                    break;
                case VideoSource.None:
                    MyImageHandler = new ImageHandlerNone();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds the decoder for the source and connects the source filter's first output to it,
        /// moving VideoOutputPin to the decoder's output. Sources without a case, such as
        /// DefaultMJPEG, add nothing and return OK, so the source pin stays the end of the chain
        /// for the next Connect or Render, which can insert filters on their own.
        /// </summary>
        protected virtual ErrorCode AddVideoDecoder(VideoSource myVideoSource, ref IBaseFilter MyVideoDecoder, ref IBaseFilter SourceFilter, ref IPin VideoOutputPin)
        {
            ErrorCode ecOverallReturn = ErrorCode.OK;
            switch (myVideoSource)
            {
                case VideoSource.DefaultH264:
                    {
                        ecOverallReturn = AddMainConceptH264DecoderToGraph(ref MyVideoDecoder);
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(SourceFilter, MyVideoDecoder, ref VideoOutputPin);
                        }
                        break;
                    }
                case VideoSource.MPEG2:
                    {
                        ecOverallReturn = AddffdshowDecoderToGraph(ref MyVideoDecoder);
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(SourceFilter, MyVideoDecoder, ref VideoOutputPin);
                        }
                        break;
                    }
                case VideoSource.DefaultMPEG4:
                    {
                        ecOverallReturn = AddMainConceptMPEG4DecoderToGraph(ref MyVideoDecoder);
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(SourceFilter, MyVideoDecoder, ref VideoOutputPin);
                        }
                        break;
                    }
                case VideoSource.BoschH263:
                    {
                        ecOverallReturn = AddMainConceptMPEG4DecoderToGraph(ref MyVideoDecoder);
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(SourceFilter, MyVideoDecoder, ref VideoOutputPin);
                        }
                        // Older field converter path, only for 704x484 and 704x576 frames. Its
                        // result replaces the decoder connect result, so a failed decoder connect
                        // is not returned when the converter succeeds.
                        if(Conf.UseOldBosch4CIFDeinterlacing) //old methode, not removed just for security but should not be used because of slower display/recordingfps
                        {
                            if (this.VideoGraphSetupData.sampleheight == (484) || this.VideoGraphSetupData.sampleheight == (576))    // if the video dimensions are at CIF resolution
                            {
                                if (this.VideoGraphSetupData.samplewidth == (704))       // if the video dimensions are at CIF resolution
                                {
                                    ecOverallReturn = AddFieldConverterToGraph(MyVideoDecoder, ref MyFieldConverter, ref VideoOutputPin);
                                }
                            }
                        }
                        
                        break;
                    }
                case VideoSource.DIVX:
                    {
                        ecOverallReturn = AddMainConceptMPEG4DecoderToGraph(ref MyVideoDecoder);
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(SourceFilter, MyVideoDecoder, ref VideoOutputPin);
                        }
                        break;
                    }
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Hook for derived classes to insert a scaler after the decoder; here the chain is left
        /// unchanged.
        /// </summary>
        protected virtual ErrorCode AddScaler(IBaseFilter MyVideoDecoder, ref CSIR_RTVC_ScaleFilter ScalerFilter, ref IPin VideoOutputPin)
        {
            return ErrorCode.OK;
        }
        /// <summary>
        /// Hook for derived classes to insert a filter that combines streams; here the chain is
        /// left unchanged.
        /// </summary>
        protected virtual ErrorCode AddStreamCombineFilter()
        {
            return ErrorCode.OK;
        }
        /// <summary>
        /// Creates the empty filter graph manager. On an exception it stores DSSetupGraphError; it
        /// returns MyErrorCode, so an error stored earlier also comes back.
        /// </summary>
        private ErrorCode SetupVideoGraph()
        {
            try
            {
                log.Info("GraphControl: SetupVideoGraph called" + CamNameString);
                MyFilterGraph = (IFilterGraph2)new DirectShowLib.FilterGraph();
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]Error in SetupGraph" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSSetupGraphError;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Finishes the chain after the last added filter: a null renderer for NullRenderer and
        /// RTSPFilter destinations, otherwise Render, which adds the filters needed to show the
        /// stream. For screen output it then attaches the window to hWin and reads the renderer's
        /// video size. At the end it takes the control, filter and event interfaces and removes the
        /// reference clock from the decoder and source.
        /// </summary>
        protected ErrorCode RenderVideoGraph(IntPtr hWin)
        {
            int hr;
            ErrorCode ec = ErrorCode.OK;
            try
            {
                log.Info("GraphControl: RenderVideoGraph called" + CamNameString);

                try
                {
                    // RTSPFilter destinations also end in a null renderer; InitTranscoding has
                    // already switched transcoding graphs to NullRenderer.
                    if (VideoGraphSetupData.myVideoDestination == VideoDestination.NullRenderer || VideoGraphSetupData.myVideoDestination == VideoDestination.RTSPFilter)
                    {
                        // A failed connect inside AddNullRendererToGraph stores
                        // DSGeneralRenderGraphError in MyErrorCode, which this method returns at
                        // its end.
                        AddNullRendererToGraph();
                        hr = 0;
                    }
                    else
                    {
                        // A Render failure is logged by CheckForError, but hr is then set to 0, so
                        // only an exception leads to DSGeneralRenderGraphError.
                        hr = MyFilterGraph.Render(VideoOutputPinToBeRendered);
                        hr = CheckForError(hr, "RenderVideoGraph,Starting to Render Video");
                        hr = 0;
                    }
                    if (hr < 0)
                    {
                        MyErrorCode = ErrorCode.DSGeneralRenderGraphError;
                        return MyErrorCode;
                    }
                    if (VideoGraphSetupData.myVideoDestination == VideoDestination.Screen) //VideoWindow only Exist if you render to Screen
                    {
                        // The window interface is the graph itself, which passes the calls on to
                        // the renderer that Render inserted.
                        MyVideoWindow = MyFilterGraph as IVideoWindow;
                        ec = ConfigureVideoWindow(hWin);
                        if (ec != ErrorCode.OK)
                        {
                            return ec;
                        }
                        MyBasicVideo = MyVideoWindow as IBasicVideo;
                        // From here videoWidth and videoHeight hold the renderer's size, which
                        // snapshots and zoom clamping use.
                        hr = MyBasicVideo.GetVideoSize(out videoWidth, out videoHeight);
                        hr = CheckForError(hr, "RenderGraph,Getting VideoSize");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSGetVideoSizeError;
                            return MyErrorCode;
                        }
                        // A mismatch only logs a warning. When a transcoding config is present,
                        // the warning appears only in streaming-only mode.
                        if (videoWidth != VideoGraphSetupData.samplewidth || videoHeight != VideoGraphSetupData.sampleheight)
                        {
                            if (this.VideoGraphSetupData.TransCodingConfig != null)
                            {
                                if (this.VideoGraphSetupData.TransCodingConfig.StreamingOnlyNoTranscoding)
                                {
                                    log.Warn("Video Size is not the one it is supposed to be. Should be Width: " + VideoGraphSetupData.samplewidth.ToString() + " Height: " + VideoGraphSetupData.sampleheight.ToString() + " and is Width: " + videoWidth.ToString() + " Height: " + videoHeight.ToString() + CamNameString);
                                }
                            }
                            else
                            {
                                log.Warn("Video Size is not the one it is supposed to be. Should be Width: " + VideoGraphSetupData.samplewidth.ToString() + " Height: " + VideoGraphSetupData.sampleheight.ToString() + " and is Width: " + videoWidth.ToString() + " Height: " + videoHeight.ToString() + CamNameString);
                            }
                        }
                    }
                    // All three are the graph object seen through other interfaces; Start uses
                    // MyMediaControl and MyMediaFilter, EventWait uses MyMediaEvent.
                    MyMediaControl = MyFilterGraph as IMediaControl;
                    MyMediaFilter = MyFilterGraph as IMediaFilter;
                    MyMediaEvent = (IMediaEvent)MyFilterGraph;
                    // SetSyncSource(null) leaves these filters without a reference clock, so they
                    // pass samples on without waiting for stream time.
                    if (MyVideoDecoder != null)
                    {
                        MyVideoDecoder.SetSyncSource(null);
                    }
                    if (MyGenericImageSourceFilter != null)
                    {
                        MyGenericImageSourceFilter.SetSyncSource(null);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]RenderGraph,Error while trying to render Video" + CamNameString, ex);
                    MyErrorCode = ErrorCode.DSGeneralRenderGraphError;
                }
                finally
                {
                    // Only the managed references are dropped here; the graph holds its own
                    // reference to each added filter, so the filters stay in the graph.
                    if (MyGenericImageSourceFilter != null)
                    {
                        if (Marshal.IsComObject(MyGenericImageSourceFilter)) Marshal.FinalReleaseComObject(MyGenericImageSourceFilter);
                        MyGenericImageSourceFilter = null;
                    }
                    if (MyVideoDecoder != null)
                    {
                        if (Marshal.IsComObject(MyVideoDecoder)) Marshal.FinalReleaseComObject(MyVideoDecoder);
                        MyVideoDecoder = null;
                    }
                    if (MyNullRenderer != null)
                    {
                        if (Marshal.IsComObject(MyNullRenderer)) Marshal.FinalReleaseComObject(MyNullRenderer);
                        MyNullRenderer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]RenderGraph,Error while adding or configuring GenericSampleSourceFilter:" + CamNameString, ex);

                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Audio counterpart of InitVideoGraphControl: builds with InitAudioGraphInternal, renders
        /// with RenderAudioGraph, and returns the first non-zero code. Called after the video init,
        /// it puts the audio into the same graph.
        /// </summary>
        public ErrorCode InitAudioGraphControl(AudioGraphSetupData myAudioGraphSetupData)
        {
            try
            {
                ErrorCode ecOverallReturn = InitAudioGraphInternal(myAudioGraphSetupData);
                if (ecOverallReturn != 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
                ecOverallReturn = RenderAudioGraph();
                if (ecOverallReturn != 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.AudioGraphControl]Error in InitGraphControl" + CamNameString, ex);
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Gets or creates the graph, creates the AudioHandler for the source, adds the generic
        /// audio source filter fed by that handler, and connects a decoder for the formats that
        /// need one. PCM and the ADPCM formats get no decoder, so AudioOutputPinToBeRendered stays
        /// on the source pin and RenderAudioGraph lets Render build the path.
        /// </summary>
        protected ErrorCode InitAudioGraphInternal(AudioGraphSetupData myAudioGraphSetupData)
        {
            ErrorCode ecOverallReturn = ErrorCode.OK;
            AudioGraphSetupData = myAudioGraphSetupData;
            if (AudioGraphSetupData.myAudioSource != AudioSource.None) //normal graph setup
            {
                ecOverallReturn = SetupAudioGraph();
                if (ecOverallReturn < 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
            }
            else
            {
                log.Error("[Renderer.AudioGraphControl]" + ErrorCode.DSNoAudioSourceTypeSelected.ToString() + CamNameString);
                return ErrorCode.DSNoAudioSourceTypeSelected;
            }
            // The handler must exist before AddGenericAudioSourceFilterToGraph, which configures
            // the source pin through it. A source without a case here, such as DebugAxisLife,
            // leaves MyAudioHandler null, and that step then ends in its catch with
            // DSAddingGenericSourceFilterError.
            switch (AudioGraphSetupData.myAudioSource)
            {
                case AudioSource.DefaultG711u_law:
                    MyAudioHandler = new AudioHandlerDefaultG711U_LawAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.DefaultG711A_law:
                    MyAudioHandler = new AudioHandlerDefaultG711A_LawAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.DefaultG726:
                    MyAudioHandler = new AudioHandlerDefaultG726Audio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.DefaultAAC:
                    MyAudioHandler = new AudioHandlerDefaultAACAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.DefaultPCM:
                    MyAudioHandler = new AudioHandlerDefaultPCMAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.MS_ADPCM:
                    MyAudioHandler = new AudioHandlerMS_ADPCMAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                case AudioSource.IMA_ADPCM:
                    MyAudioHandler = new AudioHandlerIMA_ADPCMAudio(AudioGraphSetupData.MyGraphNumber);
                    break;
                default:
                    break;
            }
            ecOverallReturn = AddGenericAudioSourceFilterToGraph();
            if (ecOverallReturn != 0)
            {
                return ecOverallReturn;
            }
            switch (AudioGraphSetupData.myAudioSource)
            {
                case AudioSource.DefaultG711u_law:
                    {
                        ecOverallReturn = AddG711DecoderToGraph();
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(MyGenericAudioSourceFilter, MyAudioDecoder, ref AudioOutputPinToBeRendered);
                        }
                        break;
                    }
                case AudioSource.DefaultG711A_law:
                    {
                        ecOverallReturn = AddG711DecoderToGraph();
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(MyGenericAudioSourceFilter, MyAudioDecoder, ref AudioOutputPinToBeRendered);
                        }
                        break;
                    }
                case AudioSource.DefaultG726:
                    {
                        ecOverallReturn = AddSharpG726DecoderToGraph();
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(MyGenericAudioSourceFilter, MyAudioDecoder, ref AudioOutputPinToBeRendered);
                        }
                        break;
                    }
                case AudioSource.DefaultAAC:
                    {
                        ecOverallReturn = AddMainConceptAACDecoderToGraph();
                        if (ecOverallReturn == 0)
                        {
                            ecOverallReturn = ConnectFilters(MyGenericAudioSourceFilter, MyAudioDecoder, ref AudioOutputPinToBeRendered);
                        }
                        break;
                    }
                // No decoder is added for these sources; the source pin itself is rendered.
                case AudioSource.DebugAxisLife:
                    break;
                case AudioSource.MS_ADPCM:
                    break;
                case AudioSource.IMA_ADPCM:
                    break;
                default:
                    break;
            }
            if (ecOverallReturn != 0)
            {
                return ecOverallReturn;
            }
            if (MyAudioHandler != null)
                MyAudioHandler.IsArchiveAudio = AudioGraphSetupData.IsArchiveAudio;
            return ecOverallReturn;
        }
        /// <summary>
        /// Reuses the graph when a video graph with a real source already exists, so audio and
        /// video run in one graph under one control interface; otherwise it creates a new graph for
        /// audio alone.
        /// </summary>
        private ErrorCode SetupAudioGraph()
        {
            try
            {
                // Reads VideoGraphSetupData whenever a graph exists; an audio-only graph has its
                // default values there.
                if ((MyFilterGraph != null) && (VideoGraphSetupData.myVideoSource != VideoSource.None)) //already a video graph only add audio stuff
                {
                    AudioOnlyGraph = false;
                }
                else
                {
                    MyFilterGraph = (IFilterGraph2)new DirectShowLib.FilterGraph();
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.AudioGraphControl]Error in SetupGraph" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSSetupGraphError;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Renders the audio output pin, letting Render build the path to an audio renderer, and
        /// keeps IBasicAudio for the volume methods. In an audio-only graph it also takes the
        /// control, filter and event interfaces. The finally block drops the managed references to
        /// the source and decoder, which stay in the graph.
        /// </summary>
        private ErrorCode RenderAudioGraph()
        {
            try
            {
                {
                    try
                    {
                        int hr = MyFilterGraph.Render(AudioOutputPinToBeRendered);
                        hr = CheckForError(hr, "RenderAudioGraph,Starting to Render Audio");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSRenderAudioError;
                            return MyErrorCode;
                        }
                        if (AudioOnlyGraph)
                        {
                            MyMediaControl = MyFilterGraph as IMediaControl;
                            MyMediaFilter = MyFilterGraph as IMediaFilter;
                            MyMediaEvent = (IMediaEvent)MyFilterGraph;
                        }
                        // IBasicAudio is taken in both cases; SetVolume and GetVolume depend on
                        // it.
                        MyBasicAudio = (IBasicAudio)MyFilterGraph;

                    }
                    catch (Exception ex)
                    {
                        log.Error("[Renderer.AudioGraphControl]RenderGraph,Error while trying to render Audio" + CamNameString, ex);
                        MyErrorCode = ErrorCode.DSRenderAudioError;
                    }
                    finally
                    {
                        if (MyGenericAudioSourceFilter != null)
                        {
                            if (Marshal.IsComObject(MyGenericAudioSourceFilter)) Marshal.FinalReleaseComObject(MyGenericAudioSourceFilter);
                            MyGenericAudioSourceFilter = null;
                        }
                        if (MyAudioDecoder != null)
                        {
                            if (Marshal.IsComObject(MyAudioDecoder)) Marshal.FinalReleaseComObject(MyAudioDecoder);
                            MyAudioDecoder = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.AudioGraphControl]RenderGraph,Error while adding or configuring GenericSampleSourceFilter:" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Looks up a filter by name and reads the format of its first output pin's connection into
        /// a VideoInfoHeader that stays local. It also sets VideoOutputPinToBeRendered to that pin.
        /// </summary>
        private void TestMediaType()
        {
            IBaseFilter foundFilter;
            int hr;
            hr = MyFilterGraph.FindFilterByName("SolneDorFrame0.jpg", out foundFilter);
            hr = CheckForError(hr, "TestMediaType, FindFilterByName");
            VideoOutputPinToBeRendered = DsFindPin.ByDirection(foundFilter, PinDirection.Output, 0);
            PinInfo pInfo;
            hr = VideoOutputPinToBeRendered.QueryPinInfo(out pInfo);
            hr = CheckForError(hr, "TestMediaType, QueryPinInfo");
            AMMediaType myType = new AMMediaType();
            hr = VideoOutputPinToBeRendered.ConnectionMediaType(myType);
            hr = CheckForError(hr, "TestMediaType, ConnectionMediaType");
            VideoInfoHeader myStruct = new VideoInfoHeader();
            Marshal.PtrToStructure(myType.formatPtr, myStruct);
        }
        /// <summary>
        /// Same check for the generic source filter's output, read as WaveFormatEx; any exception
        /// is swallowed.
        /// </summary>
        private void TestMediaType2()
        {
            try
            {
                IBaseFilter foundFilter;
                int hr;
                hr = MyFilterGraph.FindFilterByName("GenericSampleSourceFilter(@SolneDor GraphControl)", out foundFilter);
                hr = CheckForError(hr, "TestMediaType, FindFilterByName");
                IPin MyAudioOutputPin = DsFindPin.ByDirection(foundFilter, PinDirection.Output, 0);
                PinInfo pInfo;
                hr = MyAudioOutputPin.QueryPinInfo(out pInfo);
                hr = CheckForError(hr, "TestMediaType, QueryPinInfo");
                AMMediaType myType = new AMMediaType();
                hr = MyAudioOutputPin.ConnectionMediaType(myType);
                hr = CheckForError(hr, "TestMediaType, ConnectionMediaType");
                WaveFormatEx myStruct = new WaveFormatEx();
                Marshal.PtrToStructure(myType.formatPtr, myStruct);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same check for the first input pin of the filter named Audio Renderer.
        /// </summary>
        private void TestMediaType3()
        {
            IBaseFilter foundFilter;
            int hr;
            hr = MyFilterGraph.FindFilterByName("Audio Renderer", out foundFilter);
            hr = CheckForError(hr, "TestMediaType, FindFilterByName");
            IPin MyAudioOutputPin = DsFindPin.ByDirection(foundFilter, PinDirection.Input, 0);
            PinInfo pInfo;
            hr = MyAudioOutputPin.QueryPinInfo(out pInfo);
            hr = CheckForError(hr, "TestMediaType, QueryPinInfo");
            AMMediaType myType = new AMMediaType();
            hr = MyAudioOutputPin.ConnectionMediaType(myType);
            hr = CheckForError(hr, "TestMediaType, ConnectionMediaType");
            WaveFormatEx myStruct = new WaveFormatEx();
            Marshal.PtrToStructure(myType.formatPtr, myStruct);
        }
        /// <summary>
        /// Builds a screen graph from a caller-given media type and decoder name, without a full
        /// setup object. It writes into the fields of VideoGraphSetupData.
        /// </summary>
        public ErrorCode InitVideoGraphControl2(TransCodingGatewayChannelSolneDorEntity myTranscodingChannel, AMMediaType amt, IntPtr hWin, string DecoderName, string DecoderGuid, Int32 samplewidth, Int32 sampleheight, Int32 MyVideoNumber, ImageEffectsFlags MyImageEffects, RTSPListener.MySetTextDelegate ShowTextCallback, bool UseSampleGrabber)
        {
            ErrorCode ecOverallReturn;
            try
            {
                if (samplewidth <= 0 | sampleheight <= 0) //no videodata available
                {
                    log.Error("[Renderer.VideoGraphControl]" + ErrorCode.DSInvalidResolution.ToString() + "Invalid Resolution for GraphInit " + samplewidth.ToString() + "," + sampleheight.ToString());
                    return ErrorCode.DSInvalidResolution;
                }
                ecOverallReturn = 0;
                VideoGraphSetupData.MyImageEffects = MyImageEffects;
                // The NoMoreCampraxis effect forces the sample grabber on; otherwise the argument
                // decides.
                VideoGraphSetupData.UseSampleGrabber = ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.NoMoreCampraxis) > 0) ? true : UseSampleGrabber;
                VideoGraphSetupData.MyPrivacyMask = new VsPrivacyMask();
                VideoGraphSetupData.sampleheight = sampleheight;
                VideoGraphSetupData.samplewidth = samplewidth;
                videoHeight = sampleheight;
                videoWidth = samplewidth;
                this.MyVideoNumber = MyVideoNumber;
                VideoGraphSetupData.myVideoDestination = VideoDestination.Screen;
                VideoGraphSetupData.IsArchiveVideo = false;
                VideoGraphSetupData.hWin = hWin;
                //no Clientinstances needed for this
                VideoGraphSetupData.MyPrivacyMask = new VsPrivacyMask();
                VideoGraphSetupData.myVideoDestination = VideoDestination.Screen;
                // This path does not go through InitVideoGraphInternal, so its destination
                // overrides and the transcoding branch do not apply here.
                ecOverallReturn = SetupVideoGraph();
                if (ecOverallReturn < 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
                // The handler is built from the caller's AMMediaType instead of from a source
                // type.
                MyImageHandler = new DefaultImageForDirectShowTestStudio(amt);
                ecOverallReturn = AddGenericImageSourceFilterToGraph(ref MyGenericImageSourceFilter, ref VideoOutputPinToBeRendered, ref MyImageHandler, samplewidth, sampleheight);
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                // An unknown decoder name adds no decoder; the source pin is then connected
                // straight to the grabber or handed to Render.
                switch (DecoderName)
                {
                    case "MainConceptMPEG4":
                        {
                            // AddMainConceptMPEG4DecoderToGraph reads myVideoSource for its
                            // whole-frame option while adding, so it sees the value from before
                            // the next line.
                            ecOverallReturn = AddMainConceptMPEG4DecoderToGraph(ref MyVideoDecoder);
                            VideoGraphSetupData.myVideoSource = VideoSource.DefaultMPEG4;// bugfix.. needed for proper buffering in imagehandler
                            if (ecOverallReturn == 0)
                            {
                                ecOverallReturn = ConnectFilters(MyGenericImageSourceFilter, MyVideoDecoder, ref VideoOutputPinToBeRendered);
                            }
                            break;
                        }
                    case "MainConceptH264":
                        {
                            ecOverallReturn = AddMainConceptH264DecoderToGraph(ref MyVideoDecoder);
                            VideoGraphSetupData.myVideoSource = VideoSource.DefaultH264; // bugfix.. needed for proper buffering in imagehandler    
                            if (ecOverallReturn == 0)
                            {
                                ecOverallReturn = ConnectFilters(MyGenericImageSourceFilter, MyVideoDecoder, ref VideoOutputPinToBeRendered);
                            }
                            break;
                        }
                    // Creates the decoder from the COM class ID in DecoderGuid.
                    case "FindDecoderByGuid":
                        {
                            ecOverallReturn = AddDecoderByGuidToGraph(DecoderGuid);
                            if (ecOverallReturn == 0)
                            {
                                ecOverallReturn = ConnectFilters(MyGenericImageSourceFilter, MyVideoDecoder, ref VideoOutputPinToBeRendered);
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // Same grabber step as in InitVideoGraphInternal, with this instance as the
                // BufferCB target.
                if (VideoGraphSetupData.UseSampleGrabber)
                {
                    ecOverallReturn = AddSampleGrabberToGraph(DirectShowLib.MediaSubType.RGB24, this, false);
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                    ecOverallReturn = ConnectFilters(VideoOutputPinToBeRendered, (IBaseFilter)MySampleGrabber, ref VideoOutputPinToBeRendered, "Samplegrabber");
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                }
                if (ecOverallReturn != 0)
                {
                    return ecOverallReturn;
                }
                if (MyImageHandler != null)
                    MyImageHandler.IsArchiveVideo = VideoGraphSetupData.IsArchiveVideo;

                // Renders to the screen through hWin, since the destination was fixed to Screen
                // above.
                ecOverallReturn = RenderVideoGraph(hWin);
                if (ecOverallReturn != 0)
                {
                    MyErrorCode = ecOverallReturn;
                    return ecOverallReturn;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]Error in InitGraphControl" + CamNameString, ex);
            }
            // The handler starts whenever a graph exists, also after a caught exception; the early
            // returns above skip this.
            if (MyFilterGraph != null)
            {
                if (MyImageHandler != null)
                    MyImageHandler.StartHandler();
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Returns a snapshot of the latest frame. With a sample grabber it converts the top-down
        /// 24-bit copy in MyTempSample; otherwise it asks the renderer for its current image. A 1x1
        /// bitmap means no frame yet or a conversion error.
        /// </summary>
        public Bitmap ArrayToImage() //works only for rgb24 and directshow renderer
        {
            Bitmap img;
            if (VideoGraphSetupData.UseSampleGrabber)
            {
                if ((MyTempSample != null) && (MyTempSample.Length > 1))
                {
                    try
                    {
                        lock (MyTempSampleLock)
                        {
                            // No flip here, because InternalBufferCB already stores the rows
                            // top-down.
                            img = GetBMPImageFromSample(MyTempSample, 3, false);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error(" Error in GetBMPImageFromSample" + CamNameString, e);
                        img = new Bitmap(1, 1);
                    }
                }
                else
                {
                    return new Bitmap(1, 1);
                }
            }
            else
            {
                img = GetImageWithoutSampleGrabber(); //workaround, because sample grabber does not work here
            }
            return img;
        }
        /// <summary>
        /// Wraps a raw pixel array of videoWidth x videoHeight into a new Bitmap of 24 or 32 bits
        /// per pixel. With flip, row i goes to row height-1-i while the pixels and byte order
        /// within a row stay the same: in a 2x2 image with 4 bytes per pixel, source bytes 0..7
        /// land at 8..15 and bytes 8..15 at 0..7.
        /// </summary>
        private Bitmap GetBMPImageFromSample(byte[] ImageBuffer, int BytePerPixel, bool flip)
        {
            byte[] ImageBuffer2;
            int height = videoHeight;
            int width = videoWidth;
            if (flip)
            {
                ImageBuffer2 = new Byte[ImageBuffer.Length];
                {
                    for (int i = 0; i < height; i++)
                    {
                        for (int j = 0; j < width; j++)
                        {
                            for (int k = 0; k < BytePerPixel; k++)
                            {
                                ImageBuffer2[(height * width * BytePerPixel - i * (width * BytePerPixel) - 1) - (width - j - 1) * BytePerPixel - k] = ImageBuffer[i * (width * BytePerPixel) + j * BytePerPixel + (BytePerPixel - 1 - k)];
                            }
                        }
                    }
                }
            }
            else
            {
                ImageBuffer2 = ImageBuffer;
            }
            Bitmap MyImg = new Bitmap(width, height);
            // LockBits with a requested pixel format gives a buffer in that format; for 4-byte
            // pixels the first lock is undone and redone as 32 bits per pixel.
            BitmapData bitmapData1 = MyImg.LockBits(new Rectangle(0, 0, MyImg.Width, MyImg.Height),
    ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            if (BytePerPixel == 4)
            {
                MyImg.UnlockBits(bitmapData1);
                bitmapData1 = MyImg.LockBits(new Rectangle(0, 0, MyImg.Width, MyImg.Height),
                    ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
            }
            IntPtr imagePointer1 = bitmapData1.Scan0;
            try
            {
                // Copies width * height * bytes per pixel as one block, e.g. 640 * 480 * 3 =
                // 921600 bytes. This matches the bitmap only when width * bytes per pixel is a
                // multiple of 4, since bitmap rows are padded to 4 bytes. A copy error is shown in
                // a message box.
                System.Runtime.InteropServices.Marshal.Copy(ImageBuffer2, 0, imagePointer1, MyImg.Width * MyImg.Height * byte.Parse(BytePerPixel.ToString()));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            MyImg.UnlockBits(bitmapData1);
            return MyImg;
        }
        /// <summary>
        /// Runs GetCurrentImage on a worker thread while the calling thread waits, then converts
        /// the result as 4 bytes per pixel with a vertical flip, since the renderer returns rows
        /// bottom-up. A call made while another snapshot is running returns a 1x1 bitmap at once.
        /// </summary>
        private Bitmap GetImageWithoutSampleGrabber()
        {
            Bitmap Myimg = new Bitmap(1, 1);

            if (!GetImageThreadRunning)
            {
                GetImageThreadRunning = true;
                GetImageThreadCompleted = false;
                GetImageThread = new System.Threading.Thread(new System.Threading.ThreadStart(GetImageWithoutSampleGrabberThreadFunction));
                GetImageThread.Start();
                // Each 100 ms pause also runs DoEvents, so the calling thread keeps handling
                // window messages while it waits for the worker.
                while (!GetImageThreadCompleted)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                if ((MyTempSample != null) && (MyTempSample.Length > 1))
                {
                    try
                    {
                        Myimg = GetBMPImageFromSample(MyTempSample, 4, true);
                    }
                    catch (Exception e)
                    {
                        log.Error(" Error in GetBMPImageFromSample" + CamNameString, e);
                    }
                }
                // Back to the one-byte marker, so a later length check does not take this snapshot
                // for a grabbed frame.
                MyTempSample = new byte[1];
                GetImageThreadRunning = false;
            }
            return Myimg;
        }
        /// <summary>
        /// The first GetCurrentImage call with a null buffer only reports the size; the second
        /// fills a buffer of that size. The image starts with a 40-byte BITMAPINFOHEADER, which is
        /// skipped, so only pixel bytes land in MyTempSample. Without MyBasicVideo, that is without
        /// screen output, nothing is copied.
        /// </summary>
        private void GetImageWithoutSampleGrabberThreadFunction()
        {
            Int32 hr;
            IntPtr myPointer = IntPtr.Zero;
            int bufferlen = 0;
            if (MyBasicVideo != null)
            {
                hr = MyBasicVideo.GetCurrentImage(ref bufferlen, myPointer);
                hr = CheckForError(hr, "GetImage");
                myPointer = Marshal.AllocCoTaskMem(bufferlen);
                hr = MyBasicVideo.GetCurrentImage(ref bufferlen, myPointer);
                hr = CheckForError(hr, "GetImage");
                try
                {
                    if (hr < 0)
                    {
                        MyTempSample = new Byte[1];
                    }
                    else
                    {
                        MyTempSample = new byte[bufferlen - 40];
                        Marshal.Copy(new IntPtr(myPointer.ToInt64() + 40), MyTempSample, 0, bufferlen - 40);

                    }
                }
                finally
                {
                    Marshal.FreeCoTaskMem(myPointer);
                }
            }
            // Must be reached on every path, or the waiting loop in GetImageWithoutSampleGrabber
            // never ends.
            GetImageThreadCompleted = true;
        }

        /// <summary>
        /// Reads and writes the setting on the shared PrMatrixRGB: reads give none while it does
        /// not exist, and writes create it first.
        /// </summary>
        public string privacySpecialFeature
        {
            get
            {
                if (myImaging != null)
                    return myImaging.privacySpecialFeature;
                return "none";
            }
            set
            {
                if (myImaging != null)
                    myImaging.privacySpecialFeature = value;
                else
                {
                    if (myImaging == null)
                        myImaging = new PrMatrixRGB();
                    myImaging.privacySpecialFeature = value;
                }
            }
        }

        /// <summary>
        /// Copies an unmanaged frame into dest. With flip, source row i becomes row height-1-i,
        /// turning DirectShow's bottom-up RGB into top-down order; each row is videoStride bytes.
        /// Without flip it copies dest.Length bytes as one block.
        /// </summary>
        private void CopyPointerToArray(IntPtr source, ref byte[] dest, int videoHeight, int videoWidth, int stride, bool flip)
        {
            if (flip)
            {
                for (int i = 0; i < videoHeight; i++)
                {
                    int flippedI = videoHeight - i - 1;
                    Marshal.Copy(new IntPtr(source.ToInt64() + (i * videoStride)), dest, flippedI * videoStride, videoStride);
                }
            }
            else
            {
                Marshal.Copy(source, dest, 0, dest.Length);
            }
        }

        /// <summary>
        /// Takes a vertically flipped copy first, then writes each 3-byte pixel back into its row
        /// at offset stride - x, so rows are mirrored as well.
        /// </summary>
        private void RotateImage(IntPtr source, byte[] dest, int videoHeight, int videoWidth, int stride)
        {
            CopyPointerToArray(source, ref dest, videoHeight, videoWidth, stride, true);
            try
            {
                for (int y = 0; y < videoHeight; y++)
                {
                    for (int x = 0; x < stride; x = x + 3)
                    {
                        Marshal.Copy(dest, x + y * stride, new IntPtr(source.ToInt64() + (y * videoStride) + (stride - x)), 3);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception while rotating Image", ex);
            }
        }
        /// <summary>
        /// Inverse of CopyPointerToArray: with flip, array row height-1-i goes to buffer row i, so
        /// a top-down array is written back bottom-up.
        /// </summary>
        private void CopyArrayToPointer(ref byte[] source, IntPtr dest, int videoHeight, int videoWidth, int stride, bool flip)
        {
            if (flip)
            {
                for (int i = 0; i < videoHeight; i++)
                {
                    int flippedI = videoHeight - i - 1;
                    Marshal.Copy(source, flippedI * videoStride, new IntPtr(dest.ToInt64() + (i * videoStride)), videoStride);
                }
            }
            else
            {
                Marshal.Copy(source, 0, dest, source.Length);
            }
        }

        /// <summary>
        /// Completion callback for a BeginInvoke of AddImageArrayCallback: it takes the delegate
        /// back out of the AsyncResult and calls EndInvoke, which rethrows any exception raised by
        /// the call.
        /// </summary>
        private void EndAddImageArray(IAsyncResult iar)
        {
            ImageCollection.AddImageArrayCallback caller = (ImageCollection.AddImageArrayCallback)((System.Runtime.Remoting.Messaging.AsyncResult)iar).AsyncDelegate;
            caller.EndInvoke(iar);
        }

        // ISampleGrabberCB Members
        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            // Used by grabbers configured with GrabMediaSample true, callback mode 0. Empty
            // samples get media time 0 and return at once; other samples get AVI timestamps from
            // the handler's last delivered timestamp, and a timestamp equal to the previous call's
            // is logged.
            int sampleDataLength = pSample.GetActualDataLength();
            if (sampleDataLength == 0)
            {
                pSample.SetMediaTime((DsLong)0L, (DsLong)0L);
                if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
                return 0;
            }

            if (TimeStampCheck == MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp)
            {
                log.Debug("Double Timestamp in Avi-Generation:" + TimeUtils.LongToDateTime(TimeStampCheck).ToString() + ":" + TimeUtils.LongToDateTime(TimeStampCheck).Millisecond.ToString() + CamNameString);
            }
            if (MyImageHandler.MyTimeStampTracker != null)
            {
                MyImageHandler.SetTimeStampsForAvi(pSample, MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp);
            }
            TimeStampCheck = MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp;
            if (Marshal.IsComObject(pSample)) Marshal.ReleaseComObject(pSample);
            return 0;
        }

        /// <summary>
        /// Grabber callback for mode 1: any exception from InternalBufferCB is logged, and 0 is
        /// returned in every case.
        /// </summary>
        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            try
            {
                InternalBufferCB(SampleTime, pBuffer, BufferLen);
            }
            catch (Exception ex)
            {
                log.Error("Error in BufferCB: " + CamNameString + ex.Message + ex.StackTrace);
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Processes one decoded RGB24 frame in place in pBuffer, whose rows are bottom-up.
        /// DataalreadyCopied tells whether MyTempSample holds this frame in top-down order; each
        /// step that edits pBuffer either refreshes that copy or clears the flag so the next step
        /// copies again. Order: throttles, BoschH263 stretch, rotation, privacy masks, tracking
        /// overlay, dewarping, time code, then the final copy, JPEG save and image-array callback.
        /// </summary>
        private unsafe int InternalBufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            try
            {
                // After CloseInterfaces starts, frames pass through untouched; MyTempSample may
                // already be null at this point.
                if (Closing)
                {
                    return 0;
                }
                if (BufferLen == 0)
                {
                    return 0;
                }
                // Starts false: MyTempSample still holds the previous frame until some step copies
                // this one.
                bool DataalreadyCopied = false;

                // Reallocated whenever the buffer length changes, e.g. a 640x480 RGB24 buffer
                // needs 921600 bytes; a new array starts as zero bytes.
                if ((MyTempSample == null) || (MyTempSample.Length != BufferLen))
                {
                    MyTempSample = new byte[BufferLen];
                }
                int tempheight = videoHeight;
                int tempwidth = videoWidth;
                if (targetHeight > 0)
                {
                    tempheight = targetHeight;
                    tempwidth = targetWidth;
                }

                // delta is the time since the last accepted frame, in tracker units. Example:
                // JPEGSequenceFPS 5 gives a limit of 1000000 / 5 = 200000, so a frame 150000 after
                // the last one returns at once, with the buffer left as decoded and no copy, save
                // or callback.
                long delta = MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp - LastGrabberTimestamp;
                if (JPEGSequenceFPS != 0 && LastGrabberTimestamp > 0 && delta < (1000000 / JPEGSequenceFPS))
                {
                    return 0;
                }
                bool FrameThrottled = false;
                // Transcoding throttle, skipped for JPEG streaming and for FastAsPossible. A frame
                // arriving sooner than 1000000 / CameraFPS after the last accepted one is
                // overwritten with the array in MyTempSample, normally the last accepted frame, so
                // the stream repeats it. With CameraFPS 25 the limit is 40000.
                if (VideoGraphSetupData.TransCodingConfig != null)
                {
                    if (VideoGraphSetupData.TransCodingConfig.FastAsPossible == false)
                    {
                        if ((VideoGraphSetupData.TransCodingConfig.StreamingCodec != "image/jpeg") && (LastGrabberTimestamp > 0) && (delta < (1000000 / ((AnalyticsDevice)VideoGraphSetupData.TransCodingConfig).CameraFPS)))
                        {
                            // Uses videoStride from the last accepted frame, because the stride is
                            // only recomputed below for frames that are not throttled.
                            CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);
                            FrameThrottled = true;
                        }
                    }
                }
                if (!FrameThrottled)
                {
                    videoStride = tempwidth * 3;
                    // For BoschH263 frames of 704x484 or 704x576 when the older field converter is
                    // off: only the first half of the rows is read and stretched to full height,
                    // e.g. 288 rows become 576, and the result is written back over pBuffer as one
                    // block.
                    if (Conf.UseOldBosch4CIFDeinterlacing == false)
                    {
                        if (this.VideoGraphSetupData.myVideoSource == VideoSource.BoschH263)
                        {
                            if (this.VideoGraphSetupData.sampleheight == (484) || this.VideoGraphSetupData.sampleheight == (576))    // if the video dimensions are at CIF resolution
                            {
                                if (this.VideoGraphSetupData.samplewidth == (704))       // if the video dimensions are at CIF resolution
                                {
                                    bmp = BufferToBitmap(pBuffer, tempwidth, tempheight / 2, videoStride);
                                    Bitmap bitmap2 = ImageHelperClass.ResizeBitmap(bmp, tempwidth, tempheight, false);
                                    ImageHelperClass.ImageToArrayRef(ref bitmap2, ref MyTempSample);
                                    Marshal.Copy(MyTempSample, 0, pBuffer, MyTempSample.Length);
                                    bmp.Dispose();
                                    bitmap2.Dispose();
                                    // MyTempSample holds the rows in buffer order, not the top-down copy.
                                    DataalreadyCopied = false;
                                }
                            }
                        }
                    }
                    // Rotation through a Bitmap: the buffer is wrapped, turned by 180 degrees,
                    // converted back to an array and written over pBuffer as one block.
                    if ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.Rotate180) > 0)
                    {
                        try
                        {
                            bmp = BufferToBitmap(pBuffer, tempwidth, tempheight, videoStride);
                            bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            ImageHelperClass.ImageToArrayRef(ref bmp, ref MyTempSample);
                            Marshal.Copy(MyTempSample, 0, pBuffer, MyTempSample.Length);
                            bmp.Dispose();
                            // MyTempSample holds the rows in buffer order, not the top-down copy.
                            DataalreadyCopied = false;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in Samplegrabber:" + CamNameString, ex);
                        }
                    }
                    // Moving-object blur works on the top-down copy and writes the blurred array
                    // back with a flip. A null result from BlurMotionOptimized replaces
                    // MyTempSample with zero bytes and writes those into the frame, so it turns
                    // black.
                    if ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.PrivacyMaskMovingObjects) > 0)
                    {
                        if (myImaging == null)
                            myImaging = new PrMatrixRGB();
                        if (!DataalreadyCopied)
                        {
                            // Refreshes the top-down copy only when no earlier step has left one.
                            CopyPointerToArray(pBuffer, ref MyTempSample, tempheight, tempwidth, videoStride, true);
                        }
                        byte[] Buffer = myImaging.BlurMotionOptimized(MyTempSample, MyImageHandler.AVSTS, tempwidth, tempheight, VideoGraphSetupData.MyPrivacyMask);
                        if (Buffer != null)
                        {
                            CopyArrayToPointer(ref Buffer, pBuffer, tempheight, tempwidth, videoStride, true);
                            DataalreadyCopied = true;
                        }
                        else
                        {
                            MyTempSample = new byte[BufferLen];
                            CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);

                            DataalreadyCopied = false;
                        }
                    }
                    // Office-mode blur works like the moving-object blur, but its result replaces
                    // MyTempSample itself, and a null result blacks out the frame the same way.
                    if ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.PrivavyMaskOfficeMode) > 0)
                    {
                        if (myImaging == null)
                            myImaging = new PrMatrixRGB();
                        if ((MyTempSample == null) || (MyTempSample.Length != BufferLen))
                        {
                            MyTempSample = new byte[BufferLen];
                        }
                        if (!DataalreadyCopied)
                        {
                            CopyPointerToArray(pBuffer, ref MyTempSample, tempheight, tempwidth, videoStride, true);
                        }

                        MyTempSample = myImaging.BlurMotionOptimizedOffice(MyTempSample, MyImageHandler.AVSTS, tempwidth, tempheight, VideoGraphSetupData.MyPrivacyMask, false);
                        if (MyTempSample != null)
                        {
                            CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);
                            DataalreadyCopied = true;
                        }
                        else
                        {
                            MyTempSample = new byte[BufferLen];
                            CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);

                            DataalreadyCopied = false;
                        }
                    }
                    // The static mask is applied directly to pBuffer, so the copy is marked stale.
                    // Its return value lands in MyErrorCode, and any value other than OK makes the
                    // push methods stop accepting samples.
                    if ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.PrivacyMaskStaticMode) > 0)
                    {
                        MyErrorCode = PrMatrixRGB.ApplyStaticMask(pBuffer, tempwidth, tempheight, VideoGraphSetupData.MyPrivacyMask);
                        DataalreadyCopied = false;
                    }
                    // The overlay needs all of: ShowTrackingData, which PushNewSample sets only
                    // for the selected view; a ShowRules or TrackinData flag; and a first entry
                    // with data in the synced tracking buffer.
                    if (MyImageHandler.ShowTrackingData) //Trackingdata should be shown
                    {
                        if (((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowRules) > 0) || ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.TrackinData) > 0))
                        {
                            // Display switches for ApplyTrackingDataMoreInPlace: ShowTrack comes
                            // from the ShowClassification flag and ShowObj from ShowRules.
                            bool ShowTrack = (VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowClassification) > 0;
                            bool ShowObj = (VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowRules) > 0;
                            bool ShowENR = (VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowCounts) > 0;
                            bool ShowLot = (VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowSymbolic) > 0;
                            bool ShowIncidents = (VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.TrackinData) > 0;

                            if (MyImageHandler.MySyncdTrackingDataBuffer.Count > 0)
                            {
                                if (((SolneDorTrackingData)MyImageHandler.MySyncdTrackingDataBuffer[0]).TrackingData.Length > 0)
                                {
                                    Bitmap bmp = BufferToBitmap(pBuffer, tempwidth, tempheight, videoStride);
                                    // Rotate180FlipX amounts to a vertical flip, giving a top-down
                                    // image to draw on; the array is flipped back when copied into
                                    // the buffer.
                                    bmp.RotateFlip(RotateFlipType.Rotate180FlipX);

                                    // Built once and not refreshed afterwards. Rules with UniqueID
                                    // 0 or below are left out, and a UniqueID repeated across
                                    // analyses makes Hashtable.Add throw into the outer catch.
                                    if (analyticsRuleHash == null)
                                    {
                                        analyticsRuleHash = new Hashtable();
                                        var Analytics = new List<IEntity>();
                                        CoreServiceHelper.GetEntitiesByType((EntityType.VideoAnalysis), out Analytics);

                                        if (Analytics != null)
                                        {
                                            foreach (var e in Analytics)
                                            {
                                                VideoAnalysis currANA = (VideoAnalysis)e;
                                                foreach (var r in currANA.Rules)
                                                {
                                                    if (r.UniqueID > 0)
                                                        analyticsRuleHash.Add(r.UniqueID, r.ruleName);
                                                }
                                                                                    
                                            }
                                        }
                                    }

                                    // Draws onto the top-down bitmap using the rule names; the
                                    // result lands in MyErrorCode like the static mask's, with the
                                    // same effect on later pushes.
                                    MyErrorCode = TrackingData.ApplyTrackingDataMoreInPlace(ref bmp, ((SolneDorTrackingData)MyImageHandler.MySyncdTrackingDataBuffer[0]).TrackingData, ShowObj, ShowTrack, ShowIncidents, ShowENR, ShowLot, analyticsRuleHash);
                                    log.Debug("Trackingdata Applied to Videodata, Image Timestamp: " + TimeUtils.LongToDateTime(MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp).ToString() + ":" + TimeUtils.LongToDateTime(MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp).Millisecond.ToString() + " TrackinData Timestamp: " + TimeUtils.LongToDateTime(((SolneDorTrackingData)MyImageHandler.MySyncdTrackingDataBuffer[0]).TimeStamp).ToString() + ":" + TimeUtils.LongToDateTime(((SolneDorTrackingData)MyImageHandler.MySyncdTrackingDataBuffer[0]).TimeStamp).Millisecond.ToString() + CamNameString);
                                    ImageHelperClass.ImageToArrayRef(ref bmp, ref MyTempSample);
                                    // A null array from ImageToArrayRef is replaced by zero bytes,
                                    // so the frame turns black.
                                    if (MyTempSample == null)
                                        MyTempSample = new byte[BufferLen];
                                    CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);
                                    DataalreadyCopied = true;
                                }
                                else
                                {
                                    log.Debug("Trackingdata Size = 0 bytes, no trackingdata applied" + CamNameString);
                                }
                            }
                        }
                    }
                    // Dewarping needs the top-down copy in MyTempSample first; ApplyDewarping then
                    // updates DataalreadyCopied through its ref argument.
                    if (VideoGraphSetupData.MyDewarpingOptions != null)
                    {
                        if (VideoGraphSetupData.MyDewarpingOptions.Enabled)
                        {
                            if (!DataalreadyCopied)
                            {
                                CopyPointerToArray(pBuffer, ref MyTempSample, tempheight, tempwidth, videoStride, true);
                                DataalreadyCopied = true;
                            }
                            ApplyDewarping(tempwidth, tempheight, videoStride, pBuffer, ref DataalreadyCopied);
                        }
                    }

                    // Time code: the date and time of the last delivered timestamp are drawn eight
                    // times in the shadow color at one-pixel offsets and once on top in the main
                    // color, giving outlined text. The optional second line is drawn the same way,
                    // TimeStampLinesize pixels lower.
                    if (ShowTimeCode)
                    {
                        // Uses the current culture's short date and long time formats.
                        string TimeString = TimeUtils.LongToDateTime(MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp).ToShortDateString() + " " + TimeUtils.LongToDateTime(MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp).ToLongTimeString();
                        Bitmap bmp = BufferToBitmap(pBuffer, tempwidth, tempheight, videoStride);
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                        var g = Graphics.FromImage(bmp);

                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle(TimeStampPosition.X, (TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle(TimeStampPosition.X, (-TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, (TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, (-TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, (-TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, (TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        g.DrawString(TimeString, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        // Drawn last, in the main color, so the text sits above its shadow.
                        g.DrawString(TimeString, this.TimeStampFont, tcBrush, new Rectangle(TimeStampPosition.X, TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));

                        if (TimeStampLine2 != null && TimeStampLine2.Length > 0)
                        {
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize + TimeStampShadowSize) + TimeStampPosition.Y,
                                TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize - TimeStampShadowSize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle(TimeStampPosition.X, (TimeStampLinesize - TimeStampShadowSize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize - TimeStampShadowSize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle((-TimeStampShadowSize) + TimeStampPosition.X, (TimeStampLinesize + TimeStampShadowSize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrushShadow, new Rectangle(TimeStampPosition.X, (TimeStampLinesize + TimeStampShadowSize) + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                            g.DrawString(TimeStampLine2, this.TimeStampFont, tcBrush, new Rectangle(TimeStampPosition.X, TimeStampLinesize + TimeStampPosition.Y,
                                    TimeStampPosition.Width, TimeStampPosition.Height / 2));
                        }

                        g.Dispose();
                        // The bitmap here is a fresh wrap of pBuffer, so it includes every edit
                        // made above; the array is written back with a flip.
                        if ((MyTempSample == null) || (MyTempSample.Length != BufferLen))
                        {
                            MyTempSample = new Byte[BufferLen];
                        }
                        ImageHelperClass.ImageToArrayRef(ref bmp, ref MyTempSample);
                        CopyArrayToPointer(ref MyTempSample, pBuffer, tempheight, tempwidth, videoStride, true);
                        DataalreadyCopied = true;
                    }
                    // A frame the handler marked to skip keeps its edits in pBuffer, but does not
                    // move the throttle base, refresh the copy or set MySampleNew.
                    if (!MyImageHandler.SkipOneFrame)
                    {
                        // Only frames that reach here move the throttle base, so throttled and
                        // skipped frames do not restart the interval.
                        LastGrabberTimestamp = MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp;

                        if (!DataalreadyCopied)
                        {
                            CopyPointerToArray(pBuffer, ref MyTempSample, tempheight, tempwidth, videoStride, true);
                        }
                        MySampleNew = true;
                    }
                }
                {
                    // This block also runs for throttled frames, which save and send the previous
                    // frame held in MyTempSample.
                    bool JpgSaveDecision = (JPEGFilenamePart1 != "") ? true : false;
                    if (JpgSaveDecision)
                    {
                        string filename = "";
                        try
                        {
                            Bitmap bmp = BufferToBitmap(pBuffer, tempwidth, tempheight, videoStride);
                            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                            // File name: the prefix, an underscore, then year-month-day and
                            // hours.minutes.seconds.milliseconds of the tracker timestamp, with a
                            // .jpg extension.
                            filename = JPEGFilenamePart1 + "_" + TimeUtils.LongToDateTime(MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp).ToString("yyyy'-'MM'-'dd HH.mm.ss.fff") + ".jpg";
                            bmp.Save(filename, ImageFormat.Jpeg);
                        }
                        catch (Exception e)
                        {
                            log.Error("Error Saving JPEG Image" + filename + " : " + e.Message + e.StackTrace);
                        }

                    }
                    if ((MyAddImageArrayCallback != null) && (!MyImageHandler.SkipOneFrame))
                    {
                        // Passes the top-down copy with the decoded size, not the target size.
                        // The receiver keeps the array (ImageCollection buffers it), and
                        // MyTempSample is overwritten by the next frame, so it gets its own copy.
                        MyAddImageArrayCallback((byte[])MyTempSample.Clone(), videoWidth, videoHeight, MyImageHandler.MyTimeStampTracker.LastDeliveredTimestamp, false, VideoGraphSetupData.MyPrivacyMask.StaticAreas);
                    }
                }
                // Cleared at the end of each processed call; the early returns above leave it set.
                MyImageHandler.SkipOneFrame = false;
                return 0;
            }
            catch (Exception ex)
            {
                log.Error("Error in BufferCB: " + CamNameString + ex.Message + ex.StackTrace);
                return 0;
            }
        }

        /// <summary>
        /// Replaces any event thread with a new background EventWait thread, then removes the
        /// graph's reference clock and runs the graph. Without a clock, samples go downstream as
        /// soon as they arrive.
        /// </summary>
        public void Start()
        {
            if (MediaEventThread != null)
            {
                try
                {
                    // Abort only asks the thread to stop; the reference is dropped below, so a new
                    // event thread is started.
                    MediaEventThread.Abort();
                }
                catch (Exception e)
                {
                    log.Error(e.Message + e.StackTrace);
                }
                MediaEventThread = null;
            }
            if (MediaEventThread == null)
            {
                // Background thread, so it does not keep the process alive, at below-normal
                // priority.
                MediaEventThread = new System.Threading.Thread(EventWait);
                MediaEventThread.Name = "Media Event Thread" + MyVideoNumber.ToString();
                MediaEventThread.Priority = System.Threading.ThreadPriority.BelowNormal;
                MediaEventThread.IsBackground = true;
                MediaEventThread.Start();
            }
            if (MyMediaControl != null)
            {
                // MyMediaFilter is taken together with MyMediaControl in both render methods, so
                // it is set whenever this branch runs.
                MyMediaFilter.SetSyncSource(null);
                int hr = MyMediaControl.Run();
                if (hr < 0)
                {
                    CheckForError(hr, " ");
                }
            }
            else
            {
                log.Error("this should not happen" + CamNameString);
            }
        }
        /// <summary>
        /// Does not pause the graph: it empties the handler buffers and makes PushNewSample wait
        /// for the next I-frame, so decoding restarts at an I-frame.
        /// </summary>
        public void Pause()
        {
            CheckForFirstIFrame = true;
            if (MyImageHandler != null)
            {
                MyImageHandler.ClearBuffers(true);
            }
            if (MyAudioHandler != null)
            {
                MyAudioHandler.ClearBuffers(true);
            }
        }
        public virtual void StartHandler()
        {
            MyImageHandler.StartHandler();
        }
        /// <summary>
        /// Same buffer clear as Pause, but with false and without resetting the I-frame wait.
        /// </summary>
        public void ClearBuffers()
        {
            if (MyImageHandler != null)
            {
                MyImageHandler.ClearBuffers(false);
            }
            if (MyAudioHandler != null)
            {
                MyAudioHandler.ClearBuffers(false);
            }
        }
        /// <summary>
        /// Maps a 0..100 volume to IBasicAudio attenuation in hundredths of a decibel as -(100 -
        /// Volume)^2: 100 gives 0 (full), 50 gives -2500, 0 gives -10000 (silent). The curve is
        /// symmetric around 100, so 110 gives -100.
        /// </summary>
        internal ErrorCode SetVolume(Int32 Volume)
        {
            if (MyBasicAudio != null)
            {
                Int32 hr = MyBasicAudio.put_Volume((Volume - 100) * -(Volume - 100));
                hr = CheckForError(hr, "RenderAudioGraph,Setting Volume to" + Volume.ToString());
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSRenderAudioError;
                    return MyErrorCode;
                }
                return ErrorCode.OK;
            }
            else
            {
                return ErrorCode.DSRenderAudioError;
            }
        }
        /// <summary>
        /// Returns the raw attenuation value, not the 0..100 scale that SetVolume takes. Without
        /// IBasicAudio it reports 50 with DSRenderAudioError.
        /// </summary>
        internal ErrorCode GetVolume(out Int32 Volume)
        {
            if (MyBasicAudio != null)
            {
                Int32 hr = MyBasicAudio.get_Volume(out Volume);
                hr = CheckForError(hr, "RenderAudioGraph,Getting Volume");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSRenderAudioError;
                    return MyErrorCode;
                }
                return ErrorCode.OK;
            }
            else
            {
                Volume = 50;
                return ErrorCode.DSRenderAudioError;
            }
        }
        /// <summary>
        /// Reads MyPrivacyMask.Enabled only to see whether it throws. A failure is stored in
        /// MyErrorCode, which blocks all later pushes.
        /// </summary>
        private bool CheckPrivacyMask()
        {
            //bugfix : offendes privacy mask object  if camera timeout happens
            try
            {
                bool t = this.VideoGraphSetupData.MyPrivacyMask.Enabled;
                return true;
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingBitmapScramblerDMOError;
                log.Error("[Renderer.VideoGraphControl]" + ErrorCode.DSAddingBitmapScramblerDMOError.ToString() + ex.ToString() + CamNameString);
            }
            return false;
        }

        public void EnableDisablePrivacyMask(bool Enable)
        {
            this.VideoGraphSetupData.MyPrivacyMask.Enabled = Enable;
        }
        /// <summary>
        /// Entry for each compressed video frame. It refreshes the effect flags and overlay switch,
        /// makes decoding start at an I-frame, turns repeated I-frames into new groups, and sends
        /// the frame to the archive path or to the live ImageHandler. Example, archive MPEG-4: an
        /// I-frame with Continue that follows another I-frame has Continue cleared and goes to
        /// PushNewArchiveSample with true as explicit discontinuity.
        /// </summary>
        public ErrorCode PushNewSample(SolneDorFrameData NewFrame, long LastAudioSampleTimeStamp, long LastAudioSampleRealTime, ImageEffectsFlags MyImageEffects)
        {
            
            this.VideoGraphSetupData.MyImageEffects = MyImageEffects;

            // Overlays are turned on only for the selected view, and only when tracking data,
            // rules or the life timeline is requested.
            if (Selected)
            {
                if (((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.TrackinData) > 0) || ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.ShowRules) > 0) || ((VideoGraphSetupData.MyImageEffects & ImageEffectsFlags.LifeTimeLineEnable) > 0))
                {
                    MyImageHandler.ShowTrackingData = true;
                }
                else
                {
                    MyImageHandler.ShowTrackingData = false;
                }
            }
            else
            {
                MyImageHandler.ShowTrackingData = false;
            }
            if (Closing)
            {
                return ErrorCode.OK;
            }
            if (!NewFrame.Continue)
            {
                CheckForFirstIFrame = true;
            }
            if (this.VideoGraphSetupData.IsArchiveVideo)
            {
                if (!NewFrame.Continue && (NewFrame.FrameType == FRAME_TYPE.MPEG4_PFRAME))
                {
                    log.Warn("******************************************************************************************************");
                    log.Warn("Frame received from CM after Discontinuity is P-Frame but should be I-Frame " + TimeUtils.LongToDateTime(NewFrame.TimeStamp).ToString() + CamNameString);
                    log.Warn("******************************************************************************************************");
                }
            }
            // Two I-frames in a row: Continue is cleared for any source when it was set, and for
            // H.264 in every case, so the second I-frame starts a new group.
            if (NewFrame.Continue && (LastFrameType == FRAME_TYPE.MPEG4_IFRAME) && NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME)
            {
                NewFrame.Continue = false;
            }
            if (LastFrameType == FRAME_TYPE.MPEG4_IFRAME && NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME && (this.VideoGraphSetupData.myVideoSource.Equals(VideoSource.DefaultH264)))
            {
                NewFrame.Continue = false;
            }
            if (MyErrorCode != ErrorCode.OK)
            {
                return MyErrorCode;
            }
            if (log.IsInfoEnabled && FirstPFrame && NewFrame.FrameType == FRAME_TYPE.MPEG4_PFRAME)
            {
                FirstPFrame = false;
                log.Info("[Renderer.GraphControl] First P Frame in Graph #" + MyVideoNumber.ToString() + CamNameString);
            }
            // I-frame gate: P-frames are dropped until an I-frame comes. Other frame types pass
            // through without opening the gate.
            if (CheckForFirstIFrame)
            {
                if (NewFrame.FrameType == FRAME_TYPE.MPEG4_PFRAME)
                {
                    log.Info("[Renderer.GraphControl] First Frame was P-Frame, waiting for I-Frame in Graph #" + MyVideoNumber.ToString() + CamNameString);
                    return ErrorCode.OK;
                }
                else if (NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME)
                {
                    CheckForFirstIFrame = false;
                    log.Info("[Renderer.GraphControl] First I Frame in Graph #" + MyVideoNumber.ToString() + CamNameString);
                }
            }
            ErrorCode ec = ErrorCode.OK;
            bool ContinueSamegroup = false;
            // ContinueSamegroup becomes the handler's last argument; it is true only for the
            // second of two consecutive I-frames from DefaultMPEG4, BoschH263 or DIVX sources.
            if ((LastFrameType == FRAME_TYPE.MPEG4_IFRAME && NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME))
            {
                if ((this.VideoGraphSetupData.myVideoSource.Equals(VideoSource.DefaultMPEG4) || (this.VideoGraphSetupData.myVideoSource.Equals(VideoSource.BoschH263))) || (this.VideoGraphSetupData.myVideoSource.Equals(VideoSource.DIVX)))
                {
                    ContinueSamegroup = true;
                }
            }
            // Updated only for frames that passed the gate above.
            LastFrameType = NewFrame.FrameType;
            if (this.VideoGraphSetupData.IsArchiveVideo) //nur für Archivdaten
            {
                // Archive I-frame after a break: H.264 passes false as explicit discontinuity,
                // other sources pass true, and this path returns at once without the
                // DSUnknownError check below.
                if (!NewFrame.Continue && (NewFrame.FrameType == FRAME_TYPE.MPEG4_IFRAME))
                {
                    if (this.VideoGraphSetupData.myVideoSource.Equals(VideoSource.DefaultH264))
                    {
                        ec = PushNewArchiveSample(NewFrame, LastAudioSampleTimeStamp, LastAudioSampleRealTime, false);
                        return ec;
                    }
                    else
                    {
                        ec = PushNewArchiveSample(NewFrame, LastAudioSampleTimeStamp, LastAudioSampleRealTime, true);
                        return ec;
                    }
                }
                else
                {
                    ec = PushNewArchiveSample(NewFrame, LastAudioSampleTimeStamp, LastAudioSampleRealTime, ContinueSamegroup);
                }
            }
            if (!this.VideoGraphSetupData.IsArchiveVideo)//nur für Livedaten
            {
                ec = MyImageHandler.PushNewSample(NewFrame, LastAudioSampleTimeStamp, LastAudioSampleRealTime, ContinueSamegroup);
            }

            // DSUnknownError from the handler makes the next frames wait for an I-frame again.
            if (ec == ErrorCode.DSUnknownError)
            {
                CheckForFirstIFrame = true;
            }

            return ec;
        }
        public virtual void PushLastVideoSample()
        {
            MyImageHandler.PushLastVideoSample();
        }
        /// <summary>
        /// Forwards tracking data to the handler unless the graph is closing or MyErrorCode blocks
        /// it.
        /// </summary>
        public ErrorCode PushNewTrackingDataSample(SolneDorTrackingData NewFrame)
        {
            if (Closing)
            {
                return ErrorCode.OK;
            }
            if (MyErrorCode != ErrorCode.OK)
            {
                return MyErrorCode;
            }
            MyImageHandler.PushNewTrackingDataSample(NewFrame);
            return ErrorCode.OK;
        }
        /// <summary>
        /// Archive hook for derived classes; here it makes the same handler call as live video,
        /// with SetDiscontinuityExplicit as the last argument.
        /// </summary>
        protected virtual ErrorCode PushNewArchiveSample(SolneDorFrameData NewFrame, long LASTS, long LASRT, bool SetDiscontinuityExplicit)
        {
            return MyImageHandler.PushNewSample(NewFrame, LASTS, LASRT, SetDiscontinuityExplicit);
        }
        /// <summary>
        /// Wraps a raw image as an I-frame with timestamp 0 and pushes it to the handler. The last
        /// handler argument is firstframe for H.264 sources and false for all others.
        /// </summary>
        public ErrorCode PushNewSample(byte[] NewSample, Int32 Imagewidth, Int32 Imageheight, bool Continue, bool firstframe)
        {
            if (MyErrorCode != ErrorCode.OK)
            {
                return MyErrorCode;
            }
            if (Closing)
            {
                return ErrorCode.OK;
            }
            SolneDorFrameData MyFrame;
            MyFrame = new SolneDorFrameData();
            MyFrame.FrameData = NewSample;
            MyFrame.Continue = Continue;
            MyFrame.Imageheight = Imageheight;
            MyFrame.Imagewidth = Imagewidth;
            MyFrame.FrameType = FRAME_TYPE.MPEG4_IFRAME;
            MyFrame.TimeStamp = 0;
            ErrorCode ec = ErrorCode.OK;
            if (VideoGraphSetupData.myVideoSource != VideoSource.DefaultH264)
            {
                ec = MyImageHandler.PushNewSample(MyFrame, 0, 0, false);
            }
            else //wegen IP-Frames bzw. schlechter Implementation irgendwo
            {
                ec = MyImageHandler.PushNewSample(MyFrame, 0, 0, firstframe);
            }
            return ec;
        }
        /// <summary>
        /// Sets the AudioHandler's BufferSpeedUpMargin to 10 + TimeShiftBufferSize / 30, the same
        /// value on every branch, e.g. 300 gives 20. A sample of exactly 1000 bytes is split into
        /// five 200-byte pushes stamped TimeStamp, +50, +100, +150 and +200, and only the last
        /// push's result is returned; any other length is pushed whole.
        /// </summary>
        public ErrorCode PushNewAudioSample(Byte[] NewSample, int FrameType, long TimeStamp, long LastVideoSampleTimeStamp, long LastVideoSampleRealTime, int TimeShiftBufferSize)
        {
            if (MyErrorCode != ErrorCode.OK)
            {
                return MyErrorCode;
            }
            int margin = 0;
            margin = TimeShiftBufferSize / 30;
            if (NewSample.Length == 1000)
            {
                Byte[] SMPL;
                SMPL = new Byte[200];

                MyAudioHandler.BufferSpeedUpMargin = 10+(margin); //für Force24

                Array.Copy(NewSample, 0, SMPL, 0, 200);

                MyAudioHandler.PushNewSample(SMPL, FrameType, TimeStamp, LastVideoSampleTimeStamp, LastVideoSampleRealTime);

                Array.Copy(NewSample, 200, SMPL, 0, 200);

                MyAudioHandler.PushNewSample(SMPL, FrameType, TimeStamp + 50, LastVideoSampleTimeStamp, LastVideoSampleRealTime);

                Array.Copy(NewSample, 400, SMPL, 0, 200);

                MyAudioHandler.PushNewSample(SMPL, FrameType, TimeStamp + 100, LastVideoSampleTimeStamp, LastVideoSampleRealTime);

                Array.Copy(NewSample, 600, SMPL, 0, 200);

                MyAudioHandler.PushNewSample(SMPL, FrameType, TimeStamp + 150, LastVideoSampleTimeStamp, LastVideoSampleRealTime);

                Array.Copy(NewSample, 800, SMPL, 0, 200);

                return MyAudioHandler.PushNewSample(SMPL, FrameType, TimeStamp + 200, LastVideoSampleTimeStamp, LastVideoSampleRealTime);

            }
            else
            {
                if (!this.AudioGraphSetupData.Equals(default(AudioGraphSetupData)))
                {
                    if (this.AudioGraphSetupData.myAudioSource == AudioSource.DefaultPCM)
                    {
                        MyAudioHandler.BufferSpeedUpMargin = 10+(margin);
                    }
                    else if (this.AudioGraphSetupData.MyGraphNumber < 2)
                        MyAudioHandler.BufferSpeedUpMargin = 10+(margin);
                    else
                        MyAudioHandler.BufferSpeedUpMargin = 10+(margin);
                }
                else
                    MyAudioHandler.BufferSpeedUpMargin = 10+(margin);
                return MyAudioHandler.PushNewSample(NewSample, FrameType, TimeStamp, LastVideoSampleTimeStamp, LastVideoSampleRealTime);
            }
        }
        /// <summary>
        /// Logs a DirectShow HRESULT with its text: negative values as errors, positive success
        /// codes as warnings, 0 not at all. It returns hr unchanged, so callers still test it.
        /// </summary>
        internal static int CheckForError(int hr, string AdditionalText)
        {
            string errorDescription;
            if (hr < 0)
            {
                errorDescription = DirectShowLib.DES.DESError.GetErrorText(hr);
                log.Error("[Renderer.DirectShowError]" + AdditionalText + ":" + errorDescription);
            }
            else if (hr > 0)
            {
                string Warning = DirectShowLib.DES.DESError.GetErrorText(hr);
                log.Warn("[Renderer.DirectShowWarning]" + AdditionalText + ":" + Warning);
            }
            return hr;
        }

        /// <summary>
        /// Short form for the main grabber: no description and not the RTSP grabber.
        /// </summary>
        protected ErrorCode AddSampleGrabberToGraph(Guid GrabberSubtype, DirectShowLib.ISampleGrabberCB callback, bool GrabMediaSample)
        {
            return this.AddSampleGrabberToGraph(GrabberSubtype, callback, GrabMediaSample, "", false);
        }

        /// <summary>
        /// Creates a sample grabber, adds it to the graph and configures it; the caller connects
        /// it. UseRTSPSamplegrabber decides whether it goes into MyRTSPSampleGrabber or
        /// MySampleGrabber, so both can exist in one graph. The subtype is also kept in
        /// SampleGrabberSubtype.
        /// </summary>
        protected ErrorCode AddSampleGrabberToGraph(Guid GrabberSubtype, DirectShowLib.ISampleGrabberCB callback, bool GrabMediaSample, string DescriptionString,bool UseRTSPSamplegrabber)
        {
            int hr = -1;
            ErrorCode ecOverallReturn = ErrorCode.OK;
            try
            {
                SampleGrabberSubtype = GrabberSubtype;
                log.Info("GraphControl: AddSampleGrabberToGraph called" + CamNameString);
                if (!UseRTSPSamplegrabber)
                {
                    MySampleGrabber = (ISampleGrabber)new SampleGrabber();
                    hr = MyFilterGraph.AddFilter((IBaseFilter)MySampleGrabber, "SampleGrabber(@SolneDor GraphControl) " + DescriptionString);
                    CheckForError(hr, "SetupGraph,Adding Samplgrabber to FilterGraph" + CamNameString);
                    if (hr < 0)
                    {
                        MyErrorCode = ErrorCode.DSSamplegrabberError;
                        return MyErrorCode;
                    }
                    ecOverallReturn = ConfigSampleGrabber(GrabberSubtype, callback, MySampleGrabber, GrabMediaSample);
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                }
                else
                {
                    MyRTSPSampleGrabber = (ISampleGrabber)new SampleGrabber();
                    hr = MyFilterGraph.AddFilter((IBaseFilter)MyRTSPSampleGrabber, "SampleGrabber(@SolneDor GraphControl) " + DescriptionString);
                    CheckForError(hr, "SetupGraph,Adding Samplgrabber to FilterGraph" + CamNameString);
                    if (hr < 0)
                    {
                        MyErrorCode = ErrorCode.DSSamplegrabberError;
                        return MyErrorCode;
                    }
                    ecOverallReturn = ConfigSampleGrabber(GrabberSubtype, callback, MyRTSPSampleGrabber, GrabMediaSample);
                    if (ecOverallReturn != 0)
                    {
                        return ecOverallReturn;
                    }
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSSamplegrabberError;
                log.Error("[Renderer.VideoGraphControl]Error Adding SampleGrabber ,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Sets the media type the grabber accepts, PCM as audio with WaveEx and anything else as
        /// video with VideoInfo. No format block is given, so any frame size of that subtype is
        /// accepted. Then it sets the callback and its mode and turns off sample buffering.
        /// </summary>
        protected ErrorCode ConfigSampleGrabber(Guid GrabberSubtype, DirectShowLib.ISampleGrabberCB callback, ISampleGrabber myGrabber, bool GrabMediaSample)
        {
            int hr;
            AMMediaType media;
            if (GrabberSubtype == MediaSubType.PCM)
            {
                media = new AMMediaType();
                media.majorType = MediaType.Audio;
                media.subType = GrabberSubtype;
                media.formatType = FormatType.WaveEx;
            }
            else
            {
                media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = GrabberSubtype;
                media.formatType = FormatType.VideoInfo;
            }
            log.Info("GraphControl: ConfigSampleGrabber called" + CamNameString);
            hr = myGrabber.SetMediaType(media);
            CheckForError(hr, "Setting MediaType for SampleGrabber");
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSSamplegrabberError;
                return MyErrorCode;
            }
            DsUtils.FreeAMMediaType(media);
            media = null;
            // Configure the samplegrabber
            int GrabBy = 1;
            if (GrabMediaSample)
                GrabBy = 0;
            // Callback mode 1 calls BufferCB with a pointer to the data, mode 0 calls SampleCB
            // with the IMediaSample.
            hr = myGrabber.SetCallback(callback, GrabBy);
            CheckForError(hr, "Setting Callback for SampleGrabber");
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSSamplegrabberError;
                return MyErrorCode;
            }
            // No copy of each sample is kept inside the grabber; frames reach this class only
            // through the callback.
            hr = myGrabber.SetBufferSamples(false);
            CheckForError(hr, "Configuring SampleGrabber");
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSSamplegrabberError;
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Adds a null renderer and connects the current output pin to it. A failed connect stores
        /// DSGeneralRenderGraphError in MyErrorCode as well as returning it; the AddFilter result
        /// is only logged.
        /// </summary>
        protected ErrorCode AddNullRendererToGraph()
        {
            MyNullRenderer = new NullRenderer();
            int hr = MyFilterGraph.AddFilter(MyNullRenderer, "NullRenderer(@SolneDor GraphControl)");
            hr = CheckForError(hr, "RenderGraph,Adding NullRenderer to FilterGraph");
            // VideoOutputPinToBeRendered is non-null here, so on success it becomes the null
            // renderer's first output pin; a renderer has no output pin, so the search gives null.
            ErrorCode connectResult = ConnectFilters(VideoOutputPinToBeRendered, MyNullRenderer, ref VideoOutputPinToBeRendered, "NullRenderer");
            if (connectResult != 0)
            {
                log.Error("Error Connecting  Nullrenderer" + CamNameString);
                MyErrorCode = ErrorCode.DSGeneralRenderGraphError;
                return MyErrorCode;
            }
            return ErrorCode.OK;
        }
        /// <summary>
        /// Adds the old video renderer and connects the current output pin to it; this
        /// ConnectFilters overload leaves VideoOutputPinToBeRendered unchanged.
        /// </summary>
        protected ErrorCode AddVideoRendererOldToGraph()
        {

            MyVideoRenderer = (IBaseFilter)Activator.CreateInstance(typeof(VideoRendererOld));
            int hr = MyFilterGraph.AddFilter(MyVideoRenderer, "VideoRenderer(@SolneDor GraphControl)");
            hr = CheckForError(hr, "RenderGraph,Adding VideoRenderer to FilterGraph");
            ErrorCode connectResult = ConnectFilters(VideoOutputPinToBeRendered, MyVideoRenderer, "VideoRenderer(@SolneDor GraphControl)");
            if (connectResult != 0)
            {
                log.Error("Error Connecting  VideoRenderer" + CamNameString);
                MyErrorCode = ErrorCode.DSGeneralRenderGraphError;
                return MyErrorCode;
            }
            return ErrorCode.OK;
        }
        /// <summary>
        /// Only adds the filter named Video Renderer 7, without connecting it; the AddFilter result
        /// is logged and OK is returned.
        /// </summary>
        protected ErrorCode AddVideoRenderer7ToGraph()
        {

            MyVideoRenderer = (IBaseFilter)Activator.CreateInstance(typeof(VideoRenderer7));
            int hr = MyFilterGraph.AddFilter(MyVideoRenderer, "Video Renderer 7");
            hr = CheckForError(hr, "RenderGraph,Adding VideoRenderer7 to FilterGraph");
            return ErrorCode.OK;
        }
        /// <summary>
        /// Adds the filter named Video Renderer 9 and connects the current output pin to it,
        /// leaving VideoOutputPinToBeRendered unchanged.
        /// </summary>
        protected ErrorCode AddVideoRenderer9ToGraph()
        {

            MyVideoRenderer = (IBaseFilter)Activator.CreateInstance(typeof(VideoRenderer9));
            int hr = MyFilterGraph.AddFilter(MyVideoRenderer, "Video Renderer 9");
            hr = CheckForError(hr, "RenderGraph,Adding VideoRenderer9 to FilterGraph");
            ErrorCode connectResult = ConnectFilters(VideoOutputPinToBeRendered, MyVideoRenderer, "Video Renderer 9");
            if (connectResult != 0)
            {
                log.Error("Error Connecting  VideoRenderer" + CamNameString);
                MyErrorCode = ErrorCode.DSGeneralRenderGraphError;
                return MyErrorCode;
            }
            return ErrorCode.OK;
        }
        /// <summary>
        /// Creates the MPEG-4 decoder, adds it to the graph and sets its options through
        /// IModuleConfig before CommitChanges. Option errors do not stop setup: a configuration
        /// exception is logged and the method returns MyErrorCode. Only a failed creation or
        /// AddFilter returns DSAddingMPEG4DecoderError.
        /// </summary>
        private ErrorCode AddMainConceptMPEG4DecoderToGraph(ref IBaseFilter MyVideoDecoder)
        {
            log.Info("GraphControl: AddMainConceptMPEG4DecoderToGraph called" + CamNameString);
            try
            {
                MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(typeof(MainConceptMPEG4Decoder));
                int hr;
                // !! In case, you write your own Wrapper-Filter, keep case correct, e.g. the filters
                // name MUST NOT be mpeg4vd.ax anymore
                string FILTER_FRIENDLY_VIDEO_CODEC_NAME = "MainConceptMPEG4Decoder @ SolneDor GraphControl";
                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FRIENDLY_VIDEO_CODEC_NAME);
                //myVideoDecoder filter needs the MPEG4 decoder dll installed.
                hr = CheckForError(hr, "AddMainConceptMPEG4DecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
                // IModuleConfig allows you to apply special properties to this filter, e.g. activate/disable OSD plugins, 
                // resizers et cetera.
                try
                {
                    MyModuleConfig = MyVideoDecoder as IModuleConfig;
                    object dummy;
                    // The param must be an unmanaged code real BOOL value. This means, that 1 means TRUE, 0 means FALSE, 
                    // other values don't have a meaning
                    Object val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EM4VD_IDCTPrecision, ref val);
                    val = 4;
                    //Indicates that the module should deinterlace vertically. Cannot be set together with EMC_DI_ADAPTIVE
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_Deinterlace, ref val);
                    val = 1;
                    // Currently the decoder scans the input stream and applies error concealment in case erroneous data 
                    // gets detected.
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_ErrorConcealment, ref val);
                    if (Conf.DirectShowOSD)
                        val = 1;
                    else
                        val = 0;
                    //Indicates that the module shows an OSD display that shows its internal properties (e.g. debug info).
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_OSD, ref val);
                    val = 0;
                    //Indicates that the module shall apply post processing such as noise reduction.
                    hr =
                        MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_PostProcess, ref val);

                    val = 1;
                    //Sets the picture quality that shall be achieved during decoding. 1 means highest quality.
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_Quality, ref val);
                    //due to some buffering issues we cannot use full frame sample delivery in some cases - especially when we are forced to
                    // insert data into samplegrabber immediately as m4v data comes in
                    if (VideoGraphSetupData.myVideoSource.Equals(VideoSource.DIVX) || VideoGraphSetupData.myVideoSource.Equals(VideoSource.BoschH263))
                    {
                        val = 0;
                    }
                    else
                    {
                        val = 1;
                        //Indicates that the module shall return an entire frame rather than a fixed size chunk or 
                        //row.Note: It is recommended to use this flag since specialized filter modules can take
                        //advantage of the meta data included with this option

                    }
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_WholeFramePerSample, ref val);
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptMPEG4ModuleConfig.EMC_StreamOrder, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_StreamOrder setting returned " + hr.ToString());
                    }
                    hr = MyModuleConfig.CommitChanges(out dummy);
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]Error Configuring MPEG4 Decoder" + CamNameString, ex);
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding MainConceptMPEG4Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Creates the H.264 decoder and sets its options one by one, logging each option that
        /// fails. Every call overwrites hr, so only the last value, normally from CommitChanges,
        /// decides whether DSAddingMPEG4DecoderError is returned; after a configuration exception
        /// the last hr set before it counts.
        /// </summary>
        private ErrorCode AddMainConceptH264DecoderToGraph(ref IBaseFilter MyVideoDecoder)
        {
            try
            {
                log.Info("GraphControl: AddMainConceptH264DecoderToGraph called" + CamNameString);
                MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(typeof(MainConceptH264Decoder));
                int hr;
                // !! In case, you write your own Wrapper-Filter, keep case correct, e.g. the filters
                // name MUST NOT be mpeg4vd.ax anymore
                string FILTER_FRIENDLY_VIDEO_CODEC_NAME = "MainConceptH264Decoder@SolneDor GraphControl)";
                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FRIENDLY_VIDEO_CODEC_NAME);
                hr = CheckForError(hr, "AddMainConceptH264DecoderToGraph,Error Adding Filter to FilterGraph");
                // IModuleConfig allows you to apply special properties to this filter, e.g. activate/disable OSD plugins, 
                // resizers et cetera.
                try
                {
                    MyModuleConfig = (IModuleConfig)MyVideoDecoder;
                    object dummy;
                    // The param must be an unmanaged code real BOOL value. This means, that 1 means TRUE, 0 means FALSE, 
                    // other values don't have a meaning
                    // set picture quality to highest level
                    Object val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_Qualitiy, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_Qualitiy setting returned " + hr.ToString());
                    }

                    // set error concealment to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_ErrorConcealment, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_ErrorConcealment setting returned " + hr.ToString());
                    }

                    // set h.264-deblocking to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_Deblock, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_Deblock setting returned " + hr.ToString());
                    }

                    // set h.264-highquality-upsampling to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_HQUpsample, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_HQUpsample setting returned " + hr.ToString());
                    }

                    // set h.264-highquality-upsampling to vertical interlacing
                    val = 4;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_Deinterlace, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_Deinterlace setting returned " + hr.ToString());
                    }

                    // set h.264-double-buffering off
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_DoubleRate, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_DoubleRate setting returned " + hr.ToString());
                    }

                    //this param manually configure the type of reordering to be used
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_FieldsReordering, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_FieldsReordering setting returned " + hr.ToString());
                    }

                    //this param fast leaves slice decoding, only applicable in reorderconditions
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_FieldsReorderingCondition, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_FieldsReorderingCondition setting returned " + hr.ToString());
                    }

                    // configure multithreading for h.264 decoder
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_MultiThread, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_MultiThread setting returned " + hr.ToString());
                    }

                    // configure number of threads for multithreaded h.264 decoder
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_NumThreads, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_NumThreads setting returned " + hr.ToString());
                    }


                    // configure synchrinizing method of h.264 decoder
                    val = 2;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_SYNCHRONIZING, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_SYNCHRONIZING setting returned " + hr.ToString());
                    }

                    // configure rate mode of h.264 decoder
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_RateMode, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_RateMode setting returned " + hr.ToString());
                    }


                    // set type of output media type
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_FormatVideoInfo, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_FormatVideoInfo setting returned " + hr.ToString());
                    }

                    // configure low latency mode
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_LowLatency, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_LowLatency setting returned " + hr.ToString());
                    }

                    // configure streaming h.264 decoding
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_StreamOrder, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_StreamOrder setting returned " + hr.ToString());
                    }

                    if (Conf.DirectShowOSD)
                        val = 1;
                    else
                        val = 0;
                    //Indicates that the module shows an OSD display that shows its internal properties (e.g. debug info).
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_OSD, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_OSD setting returned " + hr.ToString() + CamNameString);
                    }
                    hr = MyModuleConfig.CommitChanges(out dummy);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.CommitChanges " + hr.ToString() + CamNameString);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]Error Configuring H.264 Decoder" + CamNameString, ex);
                }
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding MainConcept H.264 Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Variant with the Ex decoder class. It differs from AddMainConceptH264DecoderToGraph in
        /// quality 3, error resilience 2, rate mode 1, hardware acceleration on, output queue,
        /// media time mode and buffer reallocation at 0, no reordering condition, and the on-screen
        /// display always off. The same last-hr rule decides the result.
        /// </summary>
        private ErrorCode AddMainConceptH264DecoderExToGraph(ref IBaseFilter MyVideoDecoder)
        {
            try
            {
                log.Info("GraphControl: AddMainConceptH264DecoderToGraph called" + CamNameString);
                MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(typeof(MainConceptH264DecoderEx));
                int hr;
                // !! In case, you write your own Wrapper-Filter, keep case correct, e.g. the filters
                // name MUST NOT be mpeg4vd.ax anymore
                string FILTER_FRIENDLY_VIDEO_CODEC_NAME = "MainConceptH264Decoder@SolneDor GraphControl)";
                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FRIENDLY_VIDEO_CODEC_NAME);
                hr = CheckForError(hr, "AddMainConceptH264DecoderToGraph,Error Adding Filter to FilterGraph " + CamNameString);
                // IModuleConfig allows you to apply special properties to this filter, e.g. activate/disable OSD plugins, 
                // resizers et cetera.
                try
                {
                    MyModuleConfig = (IModuleConfig)MyVideoDecoder;
                    object dummy;
                    // The param must be an unmanaged code real BOOL value. This means, that 1 means TRUE, 0 means FALSE, 
                    // other values don't have a meaning
                    // set picture quality to highest level
                    Object val = 3;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_Qualitiy, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_Qualitiy setting returned " + hr.ToString());
                    }

                    // set error concealment to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_ErrorConcealment, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_ErrorConcealment setting returned " + hr.ToString());
                    }

                    // Set h.264-Quality from PerSlice to PerMB
                    val = 2;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_ErrorResilience, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_ErrorResilienceEx setting returned " + hr.ToString());
                    }


                    // set h.264-deblocking to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_Deblock, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_Deblock setting returned " + hr.ToString());
                    }

                    // set h.264-highquality-upsampling to lowest level
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_HQUpsample, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_HQUpsample setting returned " + hr.ToString());
                    }

                    // set h.264-highquality-upsampling to vertical interlacing
                    val = 4;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_Deinterlace, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_Deinterlace setting returned " + hr.ToString());
                    }

                    // set h.264-double-buffering off
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_DoubleRate, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_DoubleRate setting returned " + hr.ToString());
                    }

                    //this param manually configure the type of reordering to be used
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_FieldsReordering, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_FieldsReordering setting returned " + hr.ToString());
                    }

                    // configure multithreading for h.264 decoder
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_MultiThread, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_MultiThread setting returned " + hr.ToString());
                    }

                    // configure number of threads for multithreaded h.264 decoder
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EMC_NumThreads, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EMC_NumThreads setting returned " + hr.ToString());
                    }


                    // configure synchrinizing method of h.264 decoder
                    val = 2; //0 inactive,1 enabled,2 auto,
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_SYNCHRONIZING, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_SYNCHRONIZING setting returned " + hr.ToString());
                    }

                    // configure rate mode of h.264 decoder
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_RateMode, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_RateMode setting returned " + hr.ToString());
                    }


                    // set type of output media type
                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_FormatVideoInfo, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_FormatVideoInfo setting returned " + hr.ToString());
                    }

                    // configure low latency mode 1
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_LowLatency, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_LowLatency setting returned " + hr.ToString());
                    }

                    // configure streaming h.264 decoding
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_StreamOrder, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_StreamOrder setting returned " + hr.ToString());
                    }

                    //and for X64 systems
                    val = 1;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.MC_HardwareAcceleration, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.MC_HardwareAcceleration setting returned " + hr.ToString());
                    }

                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.MC_OutputQueue, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.MC_OutputQueue setting returned " + hr.ToString());
                    }

                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_MediaTimeMode, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.MC_OutputQueue setting returned " + hr.ToString());
                    }

                    val = 0;
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_ReallocationOfOutputBuffer, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_ReallocationOfOutputBuffer setting returned " + hr.ToString());
                    }


                    val = 0;
                    //Indicates that the module shows an OSD display that shows its internal properties (e.g. debug info).
                    hr = MyModuleConfig.SetValue(ref MainConceptH264ModuleConfig.EH264VD_OSD, ref val);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.EH264VD_OSD setting returned " + hr.ToString() + CamNameString);
                    }
                    hr = MyModuleConfig.CommitChanges(out dummy);
                    if (hr < 0)
                    {
                        log.Error(" MainConceptH264ModuleConfig.CommitChanges " + hr.ToString() + CamNameString);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]Error Configuring H.264 Decoder", ex);
                }
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding MainConcept H.264 Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Creates a color space converter and adds it without connecting it; callers connect it.
        /// Failures report DSAddingMPEG4DecoderError.
        /// </summary>
        private ErrorCode AddColorSpaceConverterToGraph(ref IBaseFilter MyColorSpaceConverter)
        {
            try
            {
                log.Info("GraphControl: AddColorSpaceConverterToGraph called" + CamNameString);
                MyColorSpaceConverter = (IBaseFilter)Activator.CreateInstance(typeof(DSColorSpaceConverter));
                int hr;
                string FILTER_FORECC_NAME = "Color Space Converter(@SolneDor GraphControl)";
                hr = MyFilterGraph.AddFilter(MyColorSpaceConverter, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddColorSpaceConverterToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding Color Space Converter,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Creates the decoder used for MPEG2 sources and adds it under a fixed name;
        /// AddVideoDecoder connects it.
        /// </summary>
        private ErrorCode AddffdshowDecoderToGraph(ref IBaseFilter MyVideoDecoder)
        {
            try
            {
                log.Info("GraphControl: AddffdshowDecoderToGraph called" + CamNameString);
                int hr;
                string FILTER_FORECC_NAME = " ";

                {
                    MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(typeof(ffdShowDecoder));
                    FILTER_FORECC_NAME = "Video Decoder(@SolneDor GraphControl)";
                }
                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddffdshowDecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding selected Video Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Same steps as AddffdshowDecoderToGraph with the DivXDecoder class and the same filter
        /// name.
        /// </summary>
        private ErrorCode AddDivXDecoderToGraph(ref IBaseFilter MyVideoDecoder)
        {
            try
            {
                log.Info("GraphControl: AddDivXDecoderToGraph called" + CamNameString);
                int hr;
                string FILTER_FORECC_NAME = " ";

                {
                    MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(typeof(DivXDecoder));
                    FILTER_FORECC_NAME = "Video Decoder(@SolneDor GraphControl)";
                }
                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddDivXDecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding selected Video Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }

        /// <summary>
        /// Adds the field converter and connects the decoder's first output to it, moving
        /// VideoOutputPin to the converter's output.
        /// </summary>
        private ErrorCode AddFieldConverterToGraph(IBaseFilter MyVideoDecoder, ref IBaseFilter MyFieldConverter, ref IPin VideoOutputPin)
        {
            try
            {
                log.Info("GraphControl: AddFieldConverterToGraph called" + CamNameString);
                MyFieldConverter = (IBaseFilter)Activator.CreateInstance(typeof(MainConceptFieldConverter));
                int hr;
                // !! In case, you write your own Wrapper-Filter, keep case correct, e.g. the filters
                // name MUST NOT be mpeg4vd.ax anymore
                string FILTER_FORECC_NAME = "FieldConverter(@SolneDor GraphControl)";
                hr = MyFilterGraph.AddFilter(MyFieldConverter, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddFieldConverterToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingFilterError;
                    log.Error("[Renderer.VideoGraphControl]Error Adding FieldConverter,make sure it is installed on your system" + CamNameString);
                    return MyErrorCode;
                }
                return ConnectFilters(MyVideoDecoder, MyFieldConverter, ref VideoOutputPin);
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;
                log.Error("[Renderer.VideoGraphControl]Error Adding FieldConverter,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
        }
        /// <summary>
        /// Connects the first output pin of OutputFilter to the first input pin of IntputFilter
        /// with Connect, which may insert intermediate filters. Only an hr of exactly 0 counts as
        /// success. On success the ref pin moves to IntputFilter's first output, but only if it was
        /// non-null on entry. The temporary pins are released in every case.
        /// </summary>
        protected ErrorCode ConnectFilters(IBaseFilter OutputFilter, IBaseFilter IntputFilter, ref IPin NewVideoOutputPinToBeRendered)
        {
            IPin MyInputPin = DsFindPin.ByDirection(IntputFilter, PinDirection.Input, 0);
            IPin MyOutputPin = DsFindPin.ByDirection(OutputFilter, PinDirection.Output, 0);
            ErrorCode ecOverallReturn = ErrorCode.DSFilterConnectError;
            try
            {
                int hr = MyFilterGraph.Connect(MyOutputPin, MyInputPin);
                if (hr == 0)
                {
                    if (NewVideoOutputPinToBeRendered != null)
                    {
                        NewVideoOutputPinToBeRendered = DsFindPin.ByDirection(IntputFilter, PinDirection.Output, 0); //neuer Rendererpin
                    }
                    ecOverallReturn = ErrorCode.OK;
                }
                CheckForError(hr, "Error Connecting Filters : "); // Video ist entweder auf Eingang oder Ausgang nicht mit den Filtern kompatibel bzw. es gibt für diese einen anderen/falschen PIN.(irgendwas am Datenformat)//alternativ: graph.Render(OutputPinFromVideoFilter); Sollte nur in sonst nicht empfohlenen Notfällen benutzt werden...
            }
            catch (Exception ex)
            {
                log.Error("Error Connecting Filters : " + CamNameString + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (MyInputPin != null)
                {
                    if (Marshal.IsComObject(MyInputPin)) Marshal.FinalReleaseComObject(MyInputPin);
                    MyInputPin = null;
                }
                if (MyOutputPin != null)
                {
                    if (Marshal.IsComObject(MyOutputPin)) Marshal.FinalReleaseComObject(MyOutputPin);
                    MyOutputPin = null;
                }
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Like the filter overload, but starts from a given output pin and puts Name into the log
        /// messages.
        /// </summary>
        protected ErrorCode ConnectFilters(IPin OutputPin, IBaseFilter IntputFilter, ref IPin NewVideoOutputPinToBeRendered, string Name)
        {
            IPin MyInputPin = DsFindPin.ByDirection(IntputFilter, PinDirection.Input, 0);
            ErrorCode ecOverallReturn = ErrorCode.DSFilterConnectError;
            try
            {
                int hr = MyFilterGraph.Connect(OutputPin, MyInputPin);
                if (hr == 0)
                {
                    if (NewVideoOutputPinToBeRendered != null)
                    {
                        NewVideoOutputPinToBeRendered = DsFindPin.ByDirection(IntputFilter, PinDirection.Output, 0); //neuer Rendererpin
                    }
                    ecOverallReturn = ErrorCode.OK;
                }
                CheckForError(hr, "Error Connecting Filters: " + Name); // Video ist entweder auf Eingang oder Ausgang nicht mit den Filtern kompatibel bzw. es gibt für diese einen anderen/falschen PIN.(irgendwas am Datenformat)//alternativ: graph.Render(OutputPinFromVideoFilter); Sollte nur in sonst nicht empfohlenen Notfällen benutzt werden...
            }
            catch (Exception ex)
            {
                log.Error("Error Connecting Filters: " + Name + " ; " + CamNameString + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (MyInputPin != null)
                {
                    if (Marshal.IsComObject(MyInputPin)) Marshal.FinalReleaseComObject(MyInputPin);
                    MyInputPin = null;
                }
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Variant that connects to the input pin at IntputIndex, for filters with more than one
        /// input.
        /// </summary>
        protected ErrorCode ConnectFilters(IPin OutputPin, IBaseFilter IntputFilter, ref IPin NewVideoOutputPinToBeRendered, int IntputIndex)
        {
            IPin MyInputPin = DsFindPin.ByDirection(IntputFilter, PinDirection.Input, IntputIndex);
            ErrorCode ecOverallReturn = ErrorCode.DSFilterConnectError;
            try
            {
                int hr = MyFilterGraph.Connect(OutputPin, MyInputPin);
                if (hr == 0)
                {
                    if (NewVideoOutputPinToBeRendered != null)
                    {
                        NewVideoOutputPinToBeRendered = DsFindPin.ByDirection(IntputFilter, PinDirection.Output, 0); //neuer Rendererpin
                    }
                    ecOverallReturn = ErrorCode.OK;
                }
                CheckForError(hr, "Error Connecting Filters: "); // Video ist entweder auf Eingang oder Ausgang nicht mit den Filtern kompatibel bzw. es gibt für diese einen anderen/falschen PIN.(irgendwas am Datenformat)//alternativ: graph.Render(OutputPinFromVideoFilter); Sollte nur in sonst nicht empfohlenen Notfällen benutzt werden...
            }
            catch (Exception ex)
            {
                log.Error("Error Connecting Filters: " + CamNameString + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (MyInputPin != null)
                {
                    if (Marshal.IsComObject(MyInputPin)) Marshal.FinalReleaseComObject(MyInputPin);
                    MyInputPin = null;
                }
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Variant that never moves an output pin, for renderers at the end of the chain.
        /// </summary>
        protected ErrorCode ConnectFilters(IPin OutputPin, IBaseFilter IntputFilter, string Name)
        {
            IPin MyInputPin = DsFindPin.ByDirection(IntputFilter, PinDirection.Input, 0);
            ErrorCode ecOverallReturn = ErrorCode.DSFilterConnectError;
            try
            {
                int hr = MyFilterGraph.Connect(OutputPin, MyInputPin);
                if (hr == 0)
                {
                    ecOverallReturn = ErrorCode.OK;
                }
                CheckForError(hr, "Error Connecting Filters: " + Name); // Video ist entweder auf Eingang oder Ausgang nicht mit den Filtern kompatibel bzw. es gibt für diese einen anderen/falschen PIN.(irgendwas am Datenformat)//alternativ: graph.Render(OutputPinFromVideoFilter); Sollte nur in sonst nicht empfohlenen Notfällen benutzt werden...
            }
            catch (Exception ex)
            {
                log.Error("Error Connecting Filters: " + Name + " ; " + CamNameString + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (MyInputPin != null)
                {
                    if (Marshal.IsComObject(MyInputPin)) Marshal.FinalReleaseComObject(MyInputPin);
                    MyInputPin = null;
                }
            }
            return ecOverallReturn;
        }
        /// <summary>
        /// Finds the encoder by friendly name among video compressors and adds it under a fixed
        /// name. CreateFilter returns null when no compressor has that name. An exception is only
        /// logged, so the method returns MyErrorCode.
        /// </summary>
        private ErrorCode AddffdshowEncoderToGraph()
        {
            try
            {
                log.Info("GraphControl: AddffdshowEncoderToGraph called" + CamNameString);
                int hr;
                string FILTER_FORECC_NAME = " ";

                {
                    MyVideoEncoder = CreateFilter(FilterCategory.VideoCompressorCategory, "ffdshow video encoder");
                    FILTER_FORECC_NAME = "Video Encoder(@SolneDor GraphControl)";
                }
                hr = MyFilterGraph.AddFilter(MyVideoEncoder, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddffdshowEncoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]Error Adding ffdshow Video Encoder,make sure it is installed on your system" + CamNameString, ex);
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Writes the encoder settings into both HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE. The
        /// first write that throws ends the method after logging, leaving the later values
        /// unchanged.
        /// </summary>
        private void ConfigureEncoder(long fps, int SizeX)
        {
            try
            {
                // Resizing is off when the source is narrower than maxWidth or no limit is set;
                // resizeDx gets SizeX in both cases.
                int tmpResizeMe = 1;
                if (this.VideoGraphSetupData.samplewidth < this.VideoGraphSetupData.TransCodingConfig.maxWidth || this.VideoGraphSetupData.TransCodingConfig.maxWidth == -1)
                    tmpResizeMe = 0;
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow\ffdshowenc", "isResize", tmpResizeMe, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow\ffdshowenc", "resizeDx", SizeX, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow\ffdshowenc", "isResize", tmpResizeMe, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow\ffdshowenc", "resizeDx", SizeX, RegistryValueKind.DWord);

                // Integer division by 1000, e.g. 25000 becomes 25; a quotient of exactly 666 is
                // written as 100, any other as is.
                fps = fps / 1000;

                if (fps == 666)
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "isFPSoverride", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "fpsOverride1000", 100, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "fpsOverrideDen", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "isFPSoverride", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "fpsOverride1000", 100, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "fpsOverrideDen", 1, RegistryValueKind.DWord);
                }
                else
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "isFPSoverride", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "fpsOverride1000", (int)fps, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "fpsOverrideDen", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "isFPSoverride", 1, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "fpsOverride1000", (int)fps, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "fpsOverrideDen", 1, RegistryValueKind.DWord);
                }
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\GNU\ffdshow_enc", "fourcc", 1446269005, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\GNU\ffdshow_enc", "fourcc", 1446269005, RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                log.Error("Exception Configuring Encoder " + CamNameString + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Returns the first device in the category whose friendly name equals friendlyname, bound
        /// as IBaseFilter, or null when none matches.
        /// </summary>
        private IBaseFilter CreateFilter(Guid category, string friendlyname)
        {
            object source = null;
            Guid iid = typeof(IBaseFilter).GUID;
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                if (device.Name != null && device.Name.CompareTo(friendlyname) == 0)
                {
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    break;
                }
            }
            return (IBaseFilter)source;
        }

        /// <summary>
        /// Finds the Xvid encoder by name among video compressors, then among legacy filters, and
        /// adds it to the graph and connects it to the current output pin.
        /// </summary>
        public ErrorCode AddXVidEncoderToGraph(out IBaseFilter filterhandle)
        {
            int hr; //  retrun value from filter graph manager
            string VideoCompressorName = "Xvid MPEG-4 Codec";  // filter "friendly" name in graph
            string DisplayName = "Xvid MPEG-4 Codec";
            filterhandle = null;

            // enumerate all Video Compressors
            DsDevice TheDevice = null;
            // Video compressors are searched first; the legacy filter category is the fallback.
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
            {
                if (device.Name != null && device.Name == DisplayName)
                {
                    TheDevice = device;
                    break;
                }
            }
            if (TheDevice == null)
            {
                foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory))
                {
                    if (device.Name != null && device.Name == DisplayName)
                    {
                        TheDevice = device;
                        break;
                    }
                }
            }
            // Not found in either category: DSSetupGraphError is stored and returned, and
            // filterhandle stays null.
            if (TheDevice == null)
            {
                MyErrorCode = ErrorCode.DSSetupGraphError;
                return MyErrorCode;
            }

            object objVideoCompressor; // filter object
            Guid iid = typeof(IBaseFilter).GUID; // need to say the interface we want.

            try
            {
                TheDevice.Mon.BindToObject(null, null, ref iid, out objVideoCompressor);

                filterhandle = objVideoCompressor as IBaseFilter;

                // add filter with source object
                hr = MyFilterGraph.AddFilter(filterhandle, VideoCompressorName);
                hr = CheckForError(hr, "AddFilterToVideoPipeline,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSSetupGraphError;
                    return MyErrorCode;
                }

                // connect it to the last output pin in the graph
                IPin TempInPin = DsFindPin.ByDirection(filterhandle, PinDirection.Input, 0);
                // The encoder is always connected to the current output pin, whether or not a
                // decoder reference is still held.
                {
                    // A negative hr stops here; a positive success code leaves the output pin
                    // where it was.
                    hr = MyFilterGraph.Connect(VideoOutputPinToBeRendered, TempInPin);
                    if (hr < 0)
                    {
                        // if we failed to connect on the very first try, 
                        // no need to try alternate pins -- so exit out
                        MyErrorCode = ErrorCode.DSSetupGraphError;
                        return MyErrorCode;
                    }

                    else if (hr == 0)
                    {
                        // since the above connection succeeded, look for the new output pin created
                        // by adding a filter to the graph (otherwise we'll wind up using the wrong 
                        // pin later in the graph, ie. downline)
                        IPin TempOutPin = DsFindPin.ByDirection(filterhandle, PinDirection.Output, 0);
                        // The encoder's output becomes the new end of the chain, so the RTSP
                        // grabber connected next in InitTranscoding attaches behind it.
                        if (TempOutPin != null)
                            VideoOutputPinToBeRendered = TempOutPin;

                        // Release temporary object
                        if (TempInPin != null)
                            if (Marshal.IsComObject(TempInPin)) Marshal.ReleaseComObject(TempInPin);
                    }
                }

                // Removes the reference clock from the encoder, as RenderVideoGraph does for the
                // decoder and source.
                hr = filterhandle.SetSyncSource(null);
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;
                log.Error("[Renderer.VideoGraphControl]Error Adding Filter to Pipeline, make sure it is installed on your system" + CamNameString, ex);
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Adds the G.726 decoder without connecting it; InitAudioGraphInternal connects it.
        /// Failures report DSAddingAudioDecoderError.
        /// </summary>
        private ErrorCode AddSharpG726DecoderToGraph()
        {
            int hr = -1;
            try
            {
                MyAudioDecoder = (IBaseFilter)Activator.CreateInstance(typeof(SharpG726AudioDecoder));
                hr = MyFilterGraph.AddFilter(MyAudioDecoder, "Sharp G726 Decoder(@SolneDor GraphControl)");
                hr = CheckForError(hr, "AddSharpG726DecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                log.Error("[Renderer.AudioGraphControl]Error Adding Sharp G726 Audio Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Adds the G.711 decoder used for both u-law and A-law sources; InitAudioGraphInternal
        /// connects it.
        /// </summary>
        private ErrorCode AddG711DecoderToGraph()
        {
            int hr = -1;
            try
            {
                MyAudioDecoder = (IBaseFilter)Activator.CreateInstance(typeof(G711AudioDecoder));
                hr = MyFilterGraph.AddFilter(MyAudioDecoder, "G711 Decoder(@SolneDor GraphControl)");
                hr = CheckForError(hr, "AddG711DecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                log.Error("[Renderer.AudioGraphControl]Error Adding G711 Audio Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Adds the AAC decoder; InitAudioGraphInternal connects it.
        /// </summary>
        private ErrorCode AddMainConceptAACDecoderToGraph()
        {
            int hr = -1;
            try
            {
                MyAudioDecoder = (IBaseFilter)Activator.CreateInstance(typeof(MainConceptAACAudioDecoder));
                hr = MyFilterGraph.AddFilter(MyAudioDecoder, "MainConcept AAC Decoder(@SolneDor GraphControl)");
                hr = CheckForError(hr, "AddMainConceptAACDecoderToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingAudioDecoderError;
                log.Error("[Renderer.AudioGraphControl]Error Adding MainConcept AAC Audio Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;
        }

        /// <summary>
        /// Adds the enhanced video renderer without connecting it and without keeping a reference;
        /// the AddFilter result is only logged and OK is returned.
        /// </summary>
        protected ErrorCode AddAvancedVideoRenderer()
        {
            int hr;
            IBaseFilter myRenderer;

            myRenderer = (IBaseFilter)Activator.CreateInstance(typeof(EnhancedVideoRenderer));
            hr = MyFilterGraph.AddFilter(myRenderer, "EnhancedVideoRenderer(@SolneDor GraphControl)");
            hr = CheckForError(hr, "RenderGraph,Adding EnhancedVideoRenderer to FilterGraph");

            return ErrorCode.OK;
        }

        /// <summary>
        /// Creates the decoder from a CLSID string. An invalid string or an unregistered class
        /// throws, which is caught and reported as DSAddingMPEG4DecoderError.
        /// </summary>
        private ErrorCode AddDecoderByGuidToGraph(string DecoderGuid)
        {
            try
            {
                log.Info("GraphControl: AddDecoderByGuidToGraph called");
                int hr;
                string FILTER_FORECC_NAME = " ";

                Type type = Type.GetTypeFromCLSID(new Guid(DecoderGuid));
                MyVideoDecoder = (IBaseFilter)Activator.CreateInstance(type);
                FILTER_FORECC_NAME = "Video Decoder by Guid(@SolneDor GraphControl)";

                hr = MyFilterGraph.AddFilter(MyVideoDecoder, FILTER_FORECC_NAME);
                hr = CheckForError(hr, "AddDecoderByGuidToGraph,Error Adding Filter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingMPEG4DecoderError;
                log.Error("[Renderer.VideoGraphControl]Error Adding selected Video Decoder,make sure it is installed on your system" + CamNameString, ex);
                return MyErrorCode;
            }
            return MyErrorCode;

        }

        /// <summary>
        /// Creates the generic sample source filter and configures its output pin through
        /// IGenericSampleConfig before adding the filter to the graph. That pin becomes
        /// VideoOutputPinToBeRendered, the start of the chain. On success it returns the result of
        /// ConfigureVideoPusher.
        /// </summary>
        protected ErrorCode AddGenericImageSourceFilterToGraph(ref IBaseFilter MyGenericImageSourceFilter, ref IPin VideoOutputPinToBeRendered, ref ImageHandler MyImageHandler, Int32 samplewidth, Int32 sampleheight)
        {
            ErrorCode MyReturn = ErrorCode.OK;
            try
            {
                log.Info("GraphControl: AddGenericSampleSourceFilterToGraph called" + CamNameString);
                MyGenericImageSourceFilter = (IBaseFilter)new GenericSampleSourceFilterClasses.GenericSampleSourceFilter();
                VideoOutputPinToBeRendered = DsFindPin.ByDirection(MyGenericImageSourceFilter, PinDirection.Output, 0);
                MyReturn = ConfigureVideoPusher((GenericSampleSourceFilterClasses.IGenericSampleConfig)VideoOutputPinToBeRendered, samplewidth, sampleheight, ref MyImageHandler);
                if (MyReturn != ErrorCode.OK)
                {
                    return MyReturn;
                }
                Int32 hr = MyFilterGraph.AddFilter(MyGenericImageSourceFilter, "GenericSampleSourceFilter(@SolneDor GraphControl)");
                hr = CheckForError(hr, "RenderGraph,Adding GenericSampleSourceFilter to FilterGraph");
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingGenericSourceFilterError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]RenderGraph,Error while adding or configuring GenericSampleSourceFilter(GSSF.dll), make sure it is installed in your System" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSAddingGenericSourceFilterError;
                return MyErrorCode;
            }
            return MyReturn;
        }
        /// <summary>
        /// Lets the handler set the pin's media type with a sample size of width * height * 3, e.g.
        /// 704 * 576 * 3 = 1216512 bytes, then registers the handler as the pin's callback. Returns
        /// MyErrorCode.
        /// </summary>
        private ErrorCode ConfigureVideoPusher(GenericSampleSourceFilterClasses.IGenericSampleConfig ips, Int32 width, Int32 height, ref ImageHandler MyImageHandler)
        {
            log.Info("GraphControl: ConfigurePusher called" + CamNameString);
            Int32 hr;
            hr = MyImageHandler.SetMediaType(ips, width, height, width * height * 3);
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
                return MyErrorCode;
            }
            hr = ips.SetBitmapCB(MyImageHandler);
            hr = CheckForError(hr, "ConfigurePusher,Error Setting Callback Routine");
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
            }
            return MyErrorCode;
        }

        /// <summary>
        /// Audio counterpart of AddGenericImageSourceFilterToGraph: the source pin becomes
        /// AudioOutputPinToBeRendered and is configured with the setup's buffer size and bitrate
        /// through MyAudioHandler, which must already exist.
        /// </summary>
        private ErrorCode AddGenericAudioSourceFilterToGraph()
        {
            ErrorCode MyReturn = ErrorCode.OK;
            try
            {
                log.Info("GraphControl: AddGenericSampleSourceFilterToGraph called" + CamNameString);
                MyGenericAudioSourceFilter = (IBaseFilter)new GenericSampleSourceFilterClasses.GenericSampleSourceFilter();
                AudioOutputPinToBeRendered = DsFindPin.ByDirection(MyGenericAudioSourceFilter, PinDirection.Output, 0);
                MyReturn = ConfigureAudioPusher((GenericSampleSourceFilterClasses.IGenericSampleConfig)AudioOutputPinToBeRendered, this.AudioGraphSetupData.AudioSourceFilterBufferSize, this.AudioGraphSetupData.Bitrate);
                if (MyReturn != ErrorCode.OK)
                {
                    return MyReturn;
                }
                Int32 hr = MyFilterGraph.AddFilter(MyGenericAudioSourceFilter, "GenericAduioSampleSourceFilter(@SolneDor GraphControl)");
                hr = CheckForError(hr, "RenderGraph,Adding GenericAduioSampleSourceFilter to FilterGraph" + CamNameString);
                if (hr < 0)
                {
                    MyErrorCode = ErrorCode.DSAddingGenericSourceFilterError;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]RenderGraph,Error while adding or configuring GenericAduioSampleSourceFilter(GSSF.dll), make sure it is installed in your System" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSAddingGenericSourceFilterError;
                return MyErrorCode;
            }
            return MyReturn;
        }
        /// <summary>
        /// Same two steps as ConfigureVideoPusher, with the audio handler and its buffer size and
        /// bitrate.
        /// </summary>
        private ErrorCode ConfigureAudioPusher(GenericSampleSourceFilterClasses.IGenericSampleConfig ips, Int32 AudioSourceFilterBufferSize, Int16 Bitrate)
        {
            Int32 hr;
            hr = MyAudioHandler.SetMediaType(ips, AudioSourceFilterBufferSize, Bitrate);
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
                return MyErrorCode;
            }

            hr = ips.SetBitmapCB(MyAudioHandler);
            hr = CheckForError(hr, "ConfigurePusher,Error Setting Callback Routine");
            if (hr < 0)
            {
                MyErrorCode = ErrorCode.DSConfigureGenericSourceFilterError;
            }
            return MyErrorCode;
        }

        /// <summary>
        /// Attaches the renderer window to hWin as a visible child window. It first places it as a
        /// 1x1 window at -200,-200, out of view until ResizeVideoWindow sets the real size.
        /// </summary>
        internal ErrorCode ConfigureVideoWindow(IntPtr hWin)
        {
            if (Closing) { return ErrorCode.OK; }
            log.Info("GraphControl ConfigureVideoWindow Called" + CamNameString);
            Int32 hr = -1;
            if (Closing) { return ErrorCode.OK; }
            try
            {
                if (MyVideoWindow != null)
                {
                    hr = MyVideoWindow.put_Owner(hWin);
                    hr = CheckForError(hr, "ConfigureVideoWindow,Error Configuring Video Window");
                    if (hr < 0)
                    {
                        MyErrorCode = ErrorCode.DSSetupGraphError;
                        return MyErrorCode;
                    }
                    hr = MyVideoWindow.SetWindowPosition(-200, -200, 1, 1);
                    hr = CheckForError(hr, "ConfigureVideoWindow,Error Setting Window Position");
                    if (hr < 0)
                    {
                        MyErrorCode = ErrorCode.DSSetupGraphError;
                        return MyErrorCode;
                    }
                    if (hr >= 0)
                    {
                        hr = MyVideoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren);
                        hr = CheckForError(hr, "ConfigureVideoWindow,Error Setting WindowStyle");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSSetupGraphError;
                            return MyErrorCode;
                        }
                        hr = MyVideoWindow.put_Visible(OABool.True);
                        hr = CheckForError(hr, "ConfigureVideoWindow,Error Setting Visibility");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSSetupGraphError;
                            return MyErrorCode;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("[Renderer.VideoGraphControl]ConfigureVideoWindow,Error :" + CamNameString + ex.StackTrace, ex);
            }
            return MyErrorCode;
        }
        /// <summary>
        /// For screen output only: moves the window to 0,0 with the new size, and only when the
        /// renderer's current size differs.
        /// </summary>
        private ErrorCode ResizeVideoWindow2(Int32 width, Int32 height)
        {
            if (VideoGraphSetupData.myVideoDestination == VideoDestination.Screen) //ok may it is stupid not to set a video window when rendering to null, but funny enough
            {
                if (Closing) { return ErrorCode.OK; }
                log.Info("GraphControl ResizeVideoWindow Called" + CamNameString);
                if (Closing) { return ErrorCode.OK; }
                try
                {
                    int hr = 0;
                    if (MyVideoWindow != null)
                    {
                        int Left, Top, oldWidth, oldHeight;
                        MyVideoWindow.GetWindowPosition(out Left, out Top, out oldWidth, out oldHeight);
                        if (oldWidth!=width||oldHeight!=height)
                        {
                            hr = MyVideoWindow.SetWindowPosition(0, 0, width, height);
                            hr = CheckForError(hr, "ResizeVideoWindow,Error Setting Window Position to " + width.ToString() + "x" + height.ToString());
                            if (hr < 0)
                            {
                                MyErrorCode = ErrorCode.DSSetupGraphError;
                                return MyErrorCode;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]ResizeVideoWindow,Error while setting Window Position:" + CamNameString + ex.StackTrace, ex);
                }
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Skips calls with the same size as the last one. The stored size is updated before
        /// resizing, so a resize that fails or is skipped while closing is not repeated for the
        /// same size. Always returns OK.
        /// </summary>
        public ErrorCode ResizeVideoWindow(Int32 width, Int32 height)
        {
            if (videowindowheight != height || videowindowwidth != width)
            {
                videowindowheight = height;
                videowindowwidth = width;
                ResizeVideoWindow2(width, height);
            }
            return ErrorCode.OK;
        }
        /// <summary>
        /// rc is in the coordinates of the source rectangle now shown; factor scales it to video
        /// pixels and the current offset is added, so zooms nest. Example: video 640 wide showing a
        /// 320-wide source at left 100 gives factor 0.5, and rc left 100 width 200 becomes left 150
        /// width 100. A zero-width rc resets to the full picture.
        /// </summary>
        public ErrorCode ZoomVideoWindow(Rectangle rc)
        {
            if (VideoGraphSetupData.myVideoDestination == VideoDestination.Screen) //ok may it is stupid not to set a video window when rendering to null, but funny enough
            {
                if (Closing) { return ErrorCode.OK; }
                try
                {
                    int hr = 0;
                    if (MyBasicVideo != null)
                    {
                        if (rc.Width == 0)
                        {
                            hr = MyBasicVideo.SetDefaultSourcePosition();
                        }
                        else
                        {
                            //das ist noch nicht ganz intuitiv
                            int left;
                            int top;
                            int width;
                            int height;
                            MyBasicVideo.GetSourcePosition(out left, out top, out width, out height);

                            double factor = (((double)width) / ((double)videoWidth));
                            left = left + (int)(rc.Left * factor);
                            top = top + (int)(rc.Top * factor);
                            width = (int)(rc.Width * factor);
                            height = (int)(rc.Height * factor);

                            // Clamping shifts the rectangle back inside first, then moves it to at
                            // least 0, then caps the size; e.g. left 600 with width 100 in a
                            // 640-wide video becomes left 540.
                            if (left + width > videoWidth) left = videoWidth - width;
                            if (left < 0) left = 0;
                            if (top + height > videoHeight) top = videoHeight - height;
                            if (top < 0) top = 0;

                            if (width > videoWidth) width = videoWidth;
                            if (height > videoHeight) height = videoHeight;

                            hr = MyBasicVideo.SetSourcePosition(left, top, width, height);
                        }
                        hr = CheckForError(hr, "ZoomVideoWindow,Error Setting Zoom");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSSetupGraphError;
                            return MyErrorCode;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]ZoomVideoWindow,Error while setting Zoom in DirectShow:" + CamNameString, ex);
                }
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Same as ZoomVideoWindow, but rc is taken directly as source pixels, without the current
        /// zoom.
        /// </summary>
        public ErrorCode ZoomVideoWindow2(Rectangle rc)
        {
            if (VideoGraphSetupData.myVideoDestination == VideoDestination.Screen) //ok may it is stupid not to set a video window when rendering to null, but funny enough
            {
                if (Closing) { return ErrorCode.OK; }
                try
                {
                    int hr = 0;
                    if (MyBasicVideo != null)
                    {
                        if (rc.Width == 0)
                        {
                            hr = MyBasicVideo.SetDefaultSourcePosition();
                        }
                        else
                        {
                            //das ist noch nicht ganz intuitiv
                            int left = rc.Left;
                            int top = rc.Top;
                            int width = rc.Width;
                            int height = rc.Height;

                            if (left + width > videoWidth) left = videoWidth - width;
                            if (left < 0) left = 0;
                            if (top + height > videoHeight) top = videoHeight - height;
                            if (top < 0) top = 0;

                            if (width > videoWidth) width = videoWidth;
                            if (height > videoHeight) height = videoHeight;

                            hr = MyBasicVideo.SetSourcePosition(left, top, width, height);
                        }
                        hr = CheckForError(hr, "ZoomVideoWindow,Error Setting Zoom");
                        if (hr < 0)
                        {
                            MyErrorCode = ErrorCode.DSSetupGraphError;
                            return MyErrorCode;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[Renderer.VideoGraphControl]ZoomVideoWindow,Error while setting Zoom in DirectShow:" + CamNameString, ex);
                }
            }
            return MyErrorCode;
        }
        /// <summary>
        /// Returns the current source rectangle, or an empty one for non-screen output, while
        /// closing, or without IBasicVideo.
        /// </summary>
        public Rectangle GetZoomRectangle()
        {
            Rectangle rc = new Rectangle();
            if (VideoGraphSetupData.myVideoDestination == VideoDestination.Screen) //ok may it is stupid not to set a video window when rendering to null, but funny enough
            {
                if (Closing) { return rc; }
                if (this.MyBasicVideo != null)
                {
                    int left, top, width, height;
                    this.MyBasicVideo.GetSourcePosition(out left, out top, out width, out height);
                    rc.Height = height;
                    rc.Width = width;
                    rc.X = left;
                    rc.Y = top;
                }
            }
            return rc;
        }

        /// <summary>
        /// Default Completed handler: marks the graph as finished so CloseInterfaces can stop
        /// waiting.
        /// </summary>
        public void VideoGraphCompleted(object sender, EventArgs e)
        {
            log.Info("GraphControl VideoGraphCompleted Called" + CamNameString);
            GraphExitCompleted = true;
        }

        /// <summary>
        /// Event thread body: every pass sleeps 10 ms, waits up to 100 ms for a graph event and
        /// frees its parameters. It stops after Complete, UserAbort or ErrorAbort, or as soon as
        /// Closing is set or MyMediaEvent is null. On exit it invokes Completed with the end event,
        /// which is 0 when the loop was left through Closing or a missing event interface.
        /// </summary>
        private void EventWait()
        {
            int hr = 0;
            int hr2;
            IntPtr p1;
            IntPtr p2;
            p1 = default(IntPtr);
            p2 = default(IntPtr);
            EventCode evCode = 0;
            EventCode endEvent = 0;
            do
            {
                System.Threading.Thread.Sleep(10);
                if (Closing) { break; }
                if (MyMediaEvent == null) { break; }
                {
                    // Every event received must be handed back through FreeEventParams, which each
                    // case below does.
                    hr = MyMediaEvent.GetEvent(out evCode, out p1, out p2, 100);
                    // If the event handle is valid 
                    if (evCode != 0)
                    {
                        log.Debug("*************************************************************************");
                        log.Debug("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                    }
                    if (hr >= 0)
                    {
                        switch (evCode)
                        {
                            // Complete has no body and falls through to UserAbort, so both end the
                            // loop the same way.
                            case EventCode.Complete:

                            case EventCode.UserAbort:
                                {
                                    endEvent = evCode;
                                    log.Info("*************************************************************************");
                                    log.Info("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                                    hr2 = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr2, "EventWait");
                                    break;
                                }
                            case EventCode.ErrorAbort:
                                {
                                    // ErrorAbort also sets the public ErrorAbort flag before
                                    // ending the loop.
                                    ErrorAbort = true;
                                    endEvent = evCode;
                                    log.Info("*************************************************************************");
                                    log.Info("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                                    hr2 = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr2, "EventWait");
                                    break;
                                }
                            case EventCode.VideoSizeChanged:
                                {
                                    log.Info("*************************************************************************");
                                    log.Info("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                                    hr2 = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr2, "EventWait");
                                    break;
                                }
                            case EventCode.ClockChanged:
                                {
                                    hr = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr, "EventWait");
                                    break;
                                }
                            case EventCode.VMRRenderDeviceSet:
                                {
                                    log.Info("*************************************************************************");
                                    log.Info("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                                    hr2 = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr2, "EventWait");
                                    break;
                                }
                            default:
                                {
                                    log.Info("*************************************************************************");
                                    log.Info("[Renderer.VideoGraphControl]Event: " + evCode.ToString() + " in Graph #" + MyVideoNumber.ToString() + CamNameString);
                                    hr2 = MyMediaEvent.FreeEventParams(evCode, p1, p2);
                                    CheckForError(hr2, "EventWait");
                                    break;
                                }

                        }
                    }
                }
                // GetEvent returns E_ABORT when the 100 ms wait ends without an event, so that
                // code is not logged.
                if (hr != -2147467260) //e_abort is ok!
                {

                    CheckForError(hr, "EventWait");
                }

            } while (endEvent == 0);
            // CloseInterfaces clears Completed only after its wait, so a thread that ends later
            // calls nothing.
            if (this.Completed != null)
            {
                Utilities.CallDelegate("Renderer.VideoGraphControl", this.Completed, this, new CompletedArgs(endEvent));
            }
        }

        /// <summary>
        /// Forwards mouse moves to the view while GE_View_Interface is set; the next three methods
        /// forward button and wheel input the same way.
        /// </summary>
        public void RelativePT(int x, int y)
        {
            if (GE_View_Interface != null)
            {
                GE_View_Interface.MouseMoved(x, y);
            }
        }

        /// <summary>
        /// Only left-button presses are forwarded, as state 1; MouseUp sends state 0 for any
        /// release.
        /// </summary>
        public void MouseDown(int x, int y, bool LeftButton)
        {
            if (GE_View_Interface != null)
            {
                if (LeftButton) GE_View_Interface.LMBChanged(1, x, y);
            }
        }

        public void MouseUp(int x, int y)
        {
            if (GE_View_Interface != null)
            {
                GE_View_Interface.LMBChanged(0, x, y);

            }
        }

        public void RelativeZoom(int scrollDelta)
        {
            if (GE_View_Interface != null)
            {
                GE_View_Interface.MouseWheelScroll(scrollDelta);
            }
        }

        /// <summary>
        /// Reads and writes the handler's Timeshift; without a handler, reads give a new Timeshift
        /// and writes are dropped.
        /// </summary>
        public Timeshift Timeshift
        {
            get
            {
                if (MyImageHandler != null)
                {
                    return MyImageHandler.Timeshift;
                }
                else
                {
                    return new Timeshift();
                }
            }
            set
            {
                if (MyImageHandler != null)
                    MyImageHandler.Timeshift = value;
            }
        }
    }
}
