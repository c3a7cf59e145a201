/*
 * Displays one camera stream in a Windows Forms control that switches between two surfaces: an
 * InterpolatedPictureBox for decoded still images, and a SolneDorVideo control that decodes
 * compressed video, audio and tracking data. SetImageData routes each incoming frame by its
 * FrameType to a handler. The handler first calls switchToJPEG or switchToDirectShow, which
 * refresh the privacy mask, re-initialise the decoder when needed and bring the matching surface
 * to front; the jpegStreaming, mpegStreaming and errorImageShowing flags track which surface is
 * active. Still images that need effects pass through shared fields to a background worker,
 * doJPEGImageEffects, which overlays tracking data, applies privacy masking and dewarping, and
 * forwards the result to the image callback and the picture box. A second background loop redraws
 * dewarped views after mouse pan, tilt and zoom input, and UI work is marshalled through
 * Utilities.Invoke unless the control was created as a service.
 */
namespace SolneDor.IVS.CyreRixs
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using GEISDKLib;
    using SolneDor.IVS.Globals;
    using SolneDor.IVS.PRImageProcessing;
    using SolneDor.IVS.Renderer;
    using SolneDor.IVS.RegionSelection;
    using SolneDor.IVS.Utils;
    using log4net;
    using static SolneDor.IVS.Globals.Configuration;
    using System.Collections.Generic;
    using SolneDor.IVS.CoreServiceProxies;
    using System.Drawing.Imaging;

    [ToolboxItem(false)]
    public partial class DShowPicture : CyreRix
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set by StopDisplayingEx and cleared by Restart. While it is true, SetImageData and
        /// jpegSetImageData drop every incoming frame before any decoding happens.
        /// </summary>
        private bool StopDisplaying = false;
        /// <summary>
        /// Timestamp of the last frame handed to the decoder by mpegSetImageData.
        /// </summary>
        private long LastImageTimestamp = 0;
        /// <summary>
        /// While true, SetImageData drops frames of type 34 and 35. A type 33 frame clears it.
        /// DirectShowInit, StopWithError and StopEx set it back to true, so after a stop or re-init
        /// the stream waits for the next type 33 frame.
        /// </summary>
        private bool ignoreLeadingPFrames = true;
        /// <summary>
        /// A value of -1 means no frame size is known yet. Stop and StopEx reset both fields to -1,
        /// and ImageWidth and ImageHeight then return placeholder values. A new size differing from
        /// these fields makes the mode switches rebuild the privacy mask.
        /// </summary>
        public int LastImageWidth = -1;
        public int LastImageHeight = -1;
        /// <summary>
        /// Background thread running doJPEGImageEffects. jpegSetImageData starts a new one when
        /// this is null or in the Stopped state, so at most one worker is started per stop.
        /// </summary>
        public Thread applyJPEGImageEffectThread = null;
        /// <summary>
        /// Latest still frame for the worker. jpegSetImageData writes it when no tracking sync is
        /// needed, and the worker writes it when it dequeues a frame from mySyncdImageBuffer.
        /// </summary>
        public NewImageEventArgs niea = null;
        /// <summary>
        /// Working bitmap of the worker. Each effect step can replace it with its output, which is
        /// why it is passed by ref to the overlay and dewarping steps.
        /// </summary>
        public Bitmap timg = null;
        /// <summary>
        /// Loop flag of doJPEGImageEffects. Clearing it lets the worker leave its loop after the
        /// pass it is in; Dispose and the direct-display path in jpegSetImageData clear it.
        /// </summary>
        public bool doJPEGImageEffectsActive = true;
        private bool motionDetectionEnabled = false;
        /// <summary>
        /// Grid overlay for marking motion-detection cells. It is non-null only between
        /// EnableMotionDetectionMask and DisableMotionDetectionMask, and while it is set the mouse
        /// and drag handlers stop forwarding events.
        /// </summary>
        private MotionDetectionMask motionDetectionMask = null;
        public InterpolatedPictureBox JPEGinterpolatedPictureBox;
        /// <summary>
        /// Clone of the displayed still image kept by BufferImage, so that RefreshPictureBox can
        /// put a clean copy back after selection drawings. Access is guarded by
        /// myBufferedJPEGImageLockObject.
        /// </summary>
        private Image myBufferedJPEGImage = null;
        private object myBufferedJPEGImageLockObject = new object();
        /// <summary>
        /// Shared by all instances. It is loaded on the first construction that is not in service
        /// mode and then reused.
        /// </summary>
        private static Image SolneDorBackgroundImage = null;
        private IContainer components;
        public SolneDorVideo solneDorVideo1;
        /// <summary>
        /// Label set from the decoded coding type in mpegSetImageData. It stays empty until a known
        /// coding type arrives, and an unknown code leaves the previous label in place.
        /// </summary>
        private string _streamFormat = "";
        private bool IsArchiveVideo = false;
        private bool IsISearch = false;
        public bool bConfigMode = false;
        /// <summary>
        /// When set, the next switchToJPEG or switchToDirectShow refetches the privacy mask even if
        /// the current one is still valid for the frame timestamp, and then clears the flag.
        /// </summary>
        public bool bInvalidatePrivacyMask = false;
        public bool bPrivacyMaskSuppressed = false;
        /// <summary>
        /// Set by SetPrivacyMask. It makes the next mode switch rebuild the mask copy and the
        /// effect flags even when nothing else changed.
        /// </summary>
        private bool bReCalculatePrivacyMask = false;
        /// <summary>
        /// Local failure code. Once it is not OK, most frame handlers fire an error event with it
        /// and drop the frame; jpegSetImageData reports it but still processes the frame.
        /// </summary>
        private ErrorCode MyLocalError = ErrorCode.OK;
        /// <summary>
        /// Becomes true after the first decoder init. Until then, switchToDirectShow runs
        /// DirectShowInit regardless of size or source.
        /// </summary>
        private bool DirectShowInitCalled = false;
        /// <summary>
        /// Last logged error text, used to log a repeated error only once. Every successful surface
        /// switch resets it to a single space, so the same error is logged again if it comes back
        /// later.
        /// </summary>
        private string LastErrorMessage = " ";
        
        /// <summary>
        /// Newest tracking data received while not in video mode. The still-image worker waits on
        /// its timestamp and draws its overlays from it.
        /// </summary>
        private SolneDor.IVS.Renderer.SolneDorTrackingData LastTrackingDataSample;
        /// <summary>
        /// Thread-safe wrapper over MyImageBuffer, created on first use. It queues still frames
        /// that wait for matching tracking data before the worker shows them.
        /// </summary>
        protected ArrayList mySyncdImageBuffer = null;

        /// <summary>
        /// Bit set of image effects. It is passed to the decoder with each sample and read by the
        /// worker. The Rotate setters keep the rotation bits mutually exclusive.
        /// </summary>
        private ImageEffectsFlags MyImageEffects = ImageEffectsFlags.None;
        private SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask = new VsPrivacyMask();
        /// <summary>
        /// Copy of the privacy mask whose static mask bytes are sized for the still-image
        /// resolution. The worker reads this copy instead of MyPrivacyMask, whose static bytes the
        /// decoder init sizes separately.
        /// </summary>
        private SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMaskCopyForJPEG = new VsPrivacyMask();

        /// <summary>
        /// Scratch buffers reused across calls: the raw payload of the current video frame, and the
        /// header-plus-frame bytes extracted from it for the decoder.
        /// </summary>
        private byte[] Videobuffer;
        private byte[] VideotempBuffer;
        /// <summary>
        /// Same pair for audio: the raw payload, and the frame bytes copied from offset 12.
        /// </summary>
        private byte[] Audiobuffer;
        private byte[] AudiotempBuffer;
        public VideoSource myVideoSource;
        public SolneDor.IVS.Renderer.VideoDestination _myVideoDestination;
        /// <summary>
        /// Set by RequestFrames. It receives frames through its AddImageArray method, which is
        /// installed as the image callback.
        /// </summary>
        public ImageCollection MyDecodedImageBuffer = null;

        protected ArrayList MyImageBuffer = new ArrayList(1);
        /// <summary>
        /// Queue limit for tracking sync. The producer checks Count &gt; 25 before adding, so the
        /// queue holds at most 26 frames. The worker also releases the oldest frame once Count
        /// exceeds 25 while it waits for tracking data.
        /// </summary>
        private int mySyncdImageBufferMax = 25;

        private bool _ShowTrackingData = false;
        private bool _ShowRules = false;
        private bool _ShowCounts = false;
        private bool _ShowShowClassification = false;
        private bool _ShowSymbolic = false;
        /// <summary>
        /// Map from rule ID to rule name, built once on first use by the worker and passed to the
        /// tracking overlay.
        /// </summary>
        System.Collections.Hashtable analyticsRuleHash = null;

        /// <summary>
        /// Dewarped output buffer. It is converted back to an image of DewarpingDestinationWidth by
        /// DewarpingDestinationHeight, with access guarded by MyDewarpedSampleLock.
        /// </summary>
        private byte[] MyDewarpedSample = new byte[1];
        private int DewarpingDestinationWidth;
        private int DewarpingDestinationHeight;
        private Thread DewarpingThread;
        /// <summary>
        /// Flags polled by ReDewarpingThreadLoop. TriggerNewDewarping asks for a redraw at control
        /// size, TriggerScreenShot asks for a render at source size, and AbortDewarpingThread ends
        /// the loop.
        /// </summary>
        private bool TriggerNewDewarping = false;
        private bool TriggerScreenShot = false;
        private bool AbortDewarpingThread = false;
        /// <summary>
        /// Latest source frame for dewarping as width*height*3 bytes, guarded by
        /// MyWarpedSampleLock. The one-byte initial array fails the size check in
        /// ReDewarpingThreadLoop until a real frame has been stored.
        /// </summary>
        private byte[] MyWarpedSample = new byte[1];
        private object MyWarpedSampleLock = new object();
        private object MyDewarpedSampleLock = new object();
        private DateTime LastDewarpingPTZ = DateTime.Now;

        /// <summary>
        /// Handles for the GE_* dewarping path. On dispose, RemoveView is called only when both are
        /// set.
        /// </summary>
        private IGEIAPI GE_Api_Interface = null;
        private IGEIView GE_View_Interface = null;
        private object GE_Lock = new object();

        /// <summary>
        /// Handles for the IV dewarping path: the camera interface, the native input and output
        /// buffers, and the mouse state collected between mouse events for the next redraw.
        /// </summary>
        private DotNetIMV1Wrapper.CameraInterface IVCameraInterface = null;
        private ImmerVisionVideo_Buffer IVInputBuffer;
        private ImmerVisionVideo_Buffer IVOutputBuffer;
        private IntPtr outPtr = new IntPtr();
        private IntPtr inPtr = new IntPtr();
        /// <summary>
        /// View index chosen by dewarping_MouseDown: 1 normally, 1 to 4 in quad layout.
        /// </summary>
        private int ViewNumber = 0;
        private int IVMouseDownX = 0;
        private int IVMouseDownY = 0;
        private int IVZoomDelta = 0;
        private int IVMouseMoveX = 0;
        private int IVMouseMoveY = 0;
        private bool IVStartPositionInitialised = false;
        private int IVBufferWidth = -1;
        private int IVBufferHeight = -1;
        private Bitmap symbolicBackground = null;

        /// <summary>
        /// Shared throttle timestamp for DewarpingGCCollect, common to every instance.
        /// </summary>
        private static DateTime LastGCCollect = DateTime.Now;

        /// <summary>
        /// Uses the given mask as the live privacy mask and gives the worker a separate copy. A
        /// null mask stays null; in that case switchToJPEG and switchToDirectShow set
        /// DSUnknownError and return.
        /// </summary>
        public DShowPicture(SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            if (MyPrivacyMask != null)
            {
                this.MyPrivacyMask = MyPrivacyMask;
                // The worker gets its own copy because switchToJPEG later overwrites that copy's
                // static mask bytes for the still-image size.
                this.MyPrivacyMaskCopyForJPEG = this.MyPrivacyMask.Copy;
            }
            else
                this.MyPrivacyMask = null;
            DShowPictureConstructorHelper(false);
        }
        /// <summary>
        /// Same as the constructor above, but sets InitAsService first, because the helper reads it
        /// to decide whether to load the background image or clear both surfaces.
        /// </summary>
        public DShowPicture(SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask,bool initAsService)
        {
            this.InitAsService = initAsService;
            if (MyPrivacyMask != null)
            {
                this.MyPrivacyMask = MyPrivacyMask;
                this.MyPrivacyMaskCopyForJPEG = this.MyPrivacyMask.Copy;
            }
            else
                this.MyPrivacyMask = null;
            DShowPictureConstructorHelper(false);
        }
        /// <summary>
        /// Keeps the empty masks created by the field initialisers, so the mode switches have a
        /// mask to work with.
        /// </summary>
        public DShowPicture()
        {
            DShowPictureConstructorHelper(false);
        }
        /// <summary>
        /// Unlike the first two constructors, replaces a null mask with a new empty one, and passes
        /// the ISearch flag on to the decoder init.
        /// </summary>
        public DShowPicture(bool ISearch, SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask)
        {
            if (MyPrivacyMask != null)
            {
                this.MyPrivacyMask = MyPrivacyMask;
                this.MyPrivacyMaskCopyForJPEG = this.MyPrivacyMask.Copy;
            }
            else
            {
                this.MyPrivacyMask = new SolneDor.IVS.Globals.VsPrivacyMask();
                this.MyPrivacyMaskCopyForJPEG = this.MyPrivacyMask.Copy;
            }
            DShowPictureConstructorHelper(ISearch);
        }
        /// <summary>
        /// Shared constructor body, rerouted to the UI thread through Utilities.Invoke when called
        /// from elsewhere. It builds the child controls, applies the grid colour, wires the hover,
        /// paint and decoder error events, and derives the effect flags from the mask. Exceptions
        /// are logged, so a failed build leaves a partly set up control instead of throwing to the
        /// caller.
        /// </summary>
        private void DShowPictureConstructorHelper(bool ISearch)
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired)
            {
                Action<bool> d = new Action<bool>(this.DShowPictureConstructorHelper);
                object[] args = new object[]{ISearch};
                SolneDor.IVS.Globals.Utilities.Invoke(d, args);
                return;
            }
            try
            {
                this.InitializeComponent();
                this.ErrorMessagePictureBox.BackColor = Conf.GridElementBackgroundColor;
                this.JPEGinterpolatedPictureBox.BackColor = Conf.GridElementBackgroundColor;
                this.JPEGinterpolatedPictureBox.MouseHover += JPEGinterpolatedPictureBox_MouseHover;
                this.ErrorMessagePictureBox.MouseHover += JPEGinterpolatedPictureBox_MouseHover;
                this.solneDorVideo1.BackColor = Conf.GridElementBackgroundColor;
                this.BackColor = Conf.GridElementBackgroundColor;
                if (!this.InitAsService)
                {
                    // Loaded once and kept in the static field for every later instance.
                    if (DShowPicture.SolneDorBackgroundImage == null)
                        DShowPicture.SolneDorBackgroundImage = ImageBlobHelper.GetStaticImage(11004, -1);
                    this.JPEGinterpolatedPictureBox.BackgroundImage = DShowPicture.SolneDorBackgroundImage;
                }
                else
                {
                    this.JPEGinterpolatedPictureBox.Image = null;
                    this.solneDorVideo1.Image = null;
                }
                // Decoder errors are funnelled through FireErrorEvent, which removes repeated log
                // lines.
                this.solneDorVideo1.OnError += new SolneDorVideo.OnErrorHandler(this.FireErrorEvent);
                // Reading Handle also creates the window handle if it does not exist yet.
                log.Debug(this.Handle);
                IsISearch = ISearch;
                if (this.MyPrivacyMask != null)
                    SetImageEffectsFlagsFromPrivacyMask();
                // The still-image box fills the control and starts on top of the video surface.
                this.JPEGinterpolatedPictureBox.Dock = DockStyle.Fill;
                this.JPEGinterpolatedPictureBox.RenderMode = this.RenderMode;
                this.JPEGinterpolatedPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.JPEGinterpolatedPictureBox_Paint);
                this.solneDorVideo1.Dock = DockStyle.Fill;
                this.JPEGinterpolatedPictureBox.BringToFront();
            }
            catch (Exception ex)
            {
                log.Error("Initialising DirecShowPicture failed with exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Forwards hover events from either child box to this control's own MouseHover.
        /// </summary>
        void JPEGinterpolatedPictureBox_MouseHover(object sender, EventArgs e)
        {
            this.OnMouseHover(e);
        }

        /// <summary>
        /// Adapts the decoder's Error callback to the ErrorEventArgs overload.
        /// </summary>
        protected void FireErrorEvent(Error myError)
        {
            this.FireErrorEvent(new ErrorEventArgs(myError));
        }

        /// <summary>
        /// Logs only when the text differs from the previous one, so a decoder that repeats the
        /// same code on every frame writes a single line. The error is still forwarded to the base
        /// class on each call.
        /// </summary>
        protected new void FireErrorEvent(SolneDor.IVS.Renderer.ErrorEventArgs args)
        {
            string errorMessage = "[Renderer.SolnedorVideo]ErrorMessage: " + args.Result.Code.ToString();
            if (!this.LastErrorMessage.Equals(errorMessage))
            {
                DShowPicture.log.Error(errorMessage);
                this.LastErrorMessage = errorMessage;
            }
            base.FireErrorEvent(args.Result.Code);
        }

        /// <summary>
        /// Assigning null is ignored. A non-null mask goes through SetPrivacyMask, so it is
        /// recomputed on the next mode switch rather than here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public SolneDor.IVS.Globals.VsPrivacyMask PrivacyMask
        {
            get
            {
                return this.MyPrivacyMask;
            }
            set
            {
                if (value != null)
                    SetPrivacyMask(value);
            }
        }

        /// <summary>
        /// Marks archive playback. HideErrorImage then skips the picture-box reset, and the worker
        /// does not wait for tracking data.
        /// </summary>
        public override void Init(IEntity entity, StreamType streamType)
        {
            base.Init(entity, streamType);
            if (this.streamType == StreamType.Archive)
            {
                IsArchiveVideo = true;
            }
            else
            {
                IsArchiveVideo = false;
            }
        }

        /// <summary>
        /// Tells RefreshPictureBox that a repaint finished, so it may restore the buffered image
        /// once.
        /// </summary>
        void JPEGinterpolatedPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            base.brePaintingDone = true;
        }

        /// <summary>
        /// Stops both background loops by flag first, then releases the images, detaches handlers
        /// and tears down the decoder. The masks are cleared only when the still-image worker is
        /// not running, since it reads MyPrivacyMaskCopyForJPEG. The GE_* view is removed only for
        /// the manufacturer and dewarping types checked below.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                AbortDewarpingThread = true;
                doJPEGImageEffectsActive = false;
                if (this.JPEGinterpolatedPictureBox.Image != null)
                {
                    // Disposing the current image before dropping the reference releases its GDI
                    // resources right away.
                    this.JPEGinterpolatedPictureBox.Image.Dispose();
                    this.JPEGinterpolatedPictureBox.Image = null;
                }
                this.JPEGinterpolatedPictureBox.Paint -= new System.Windows.Forms.PaintEventHandler(this.JPEGinterpolatedPictureBox_Paint);
                if (this.solneDorVideo1 != null)
                {
                    this.solneDorVideo1.OnError -= new SolneDorVideo.OnErrorHandler(this.FireErrorEvent);
                }
                if (this.ErrorMessagePictureBox.Image != null)
                {
                    this.ErrorMessagePictureBox.Image.Dispose();
                    this.ErrorMessagePictureBox.Image = null;
                    this.ErrorMessagePictureBox.BackgroundImage = null;
                }

                this.mpegDispose();

                if (this.applyJPEGImageEffectThread == null || !this.applyJPEGImageEffectThread.IsAlive)
                {
                    this.MyPrivacyMask = null;
                    this.MyPrivacyMaskCopyForJPEG = null;
                }

                if (this.MyDewarping != null && this.MyDewarping.Enabled && this.MyDewarping.Manufacturer == "Grandeye")
                {
                    if (this.MyDewarping.DewarpingType == DewarpingType.GrandEyeVCam || this.MyDewarping.DewarpingType == DewarpingType.GrandEyePanorama || this.MyDewarping.DewarpingType == DewarpingType.GrandEyeFisheye || this.MyDewarping.DewarpingType == DewarpingType.GrandEyePanoramaWide || this.MyDewarping.DewarpingType == DewarpingType.GrandEyePanoramaNarrow)
                    {
                        this.DisposeGrandEyeInterface();
                    }
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Detaches the view from the API; this needs both handles set.
        /// </summary>
        private void DisposeGrandEyeInterface()
        {
            if (this.GE_Api_Interface != null && this.GE_View_Interface != null)
                GE_Api_Interface.RemoveView(GE_View_Interface);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Creates and wires the two child surfaces. Both forward the same mouse and drag events to
        /// the dShowPictureBox_* handlers, so input behaves the same whichever surface is visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.JPEGinterpolatedPictureBox = new InterpolatedPictureBox();
            this.solneDorVideo1 = new SolneDor.IVS.Renderer.SolneDorVideo();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.JPEGinterpolatedPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.solneDorVideo1)).BeginInit();
            this.SuspendLayout();
            // 
            // ErrorMessagePictureBox
            // 
            this.ErrorMessagePictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ErrorMessagePictureBox.Size = new System.Drawing.Size(344, 232);
            // 
            // JPEGinterpolatedPictureBox
            // 
            this.JPEGinterpolatedPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.JPEGinterpolatedPictureBox.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
            this.JPEGinterpolatedPictureBox.Location = new System.Drawing.Point(168, 0);
            this.JPEGinterpolatedPictureBox.Name = "JPEGinterpolatedPictureBox";
            this.JPEGinterpolatedPictureBox.RenderMode = SolneDor.IVS.Globals.RenderModeType.SmoothInterpolated;
            this.JPEGinterpolatedPictureBox.Size = new System.Drawing.Size(144, 96);
            this.JPEGinterpolatedPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.JPEGinterpolatedPictureBox.TabIndex = 0;
            this.JPEGinterpolatedPictureBox.TabStop = false;
            this.JPEGinterpolatedPictureBox.DoubleClick += new System.EventHandler(this.dShowPictureBox_DoubleClick);
            this.JPEGinterpolatedPictureBox.MouseLeave += new System.EventHandler(this.dShowPictureBox_MouseLeave);
            this.JPEGinterpolatedPictureBox.DragOver += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragOver);
            this.JPEGinterpolatedPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseMove);
            this.JPEGinterpolatedPictureBox.Click += new System.EventHandler(this.dShowPictureBox_Click);
            this.JPEGinterpolatedPictureBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragDrop);
            this.JPEGinterpolatedPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseDown);
            this.JPEGinterpolatedPictureBox.DragLeave += new System.EventHandler(this.dShowPictureBox_DragLeave);
            this.JPEGinterpolatedPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseUp);
            this.JPEGinterpolatedPictureBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragEnter);
            this.JPEGinterpolatedPictureBox.MouseEnter += new System.EventHandler(this.dShowPictureBox_MouseEnter);
            // 
            // solneDorVideo1
            // 
            this.solneDorVideo1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.solneDorVideo1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.solneDorVideo1.Location = new System.Drawing.Point(0, 0);
            this.solneDorVideo1.MyAudioError = SolneDor.IVS.ErrorCode.OK;
            this.solneDorVideo1.MyVideoError = SolneDor.IVS.ErrorCode.OK;
            this.solneDorVideo1.Name = "solneDorVideo1";
            this.solneDorVideo1.privacySpecialFeature = "none";
            this.solneDorVideo1.Size = new System.Drawing.Size(152, 104);
            this.solneDorVideo1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.solneDorVideo1.TabIndex = 0;
            this.solneDorVideo1.TabStop = false;
            this.solneDorVideo1.Timeshift = new SolneDor.IVS.Renderer.Timeshift();
            this.solneDorVideo1.DoubleClick += new System.EventHandler(this.dShowPictureBox_DoubleClick);
            this.solneDorVideo1.MouseLeave += new System.EventHandler(this.dShowPictureBox_MouseLeave);
            this.solneDorVideo1.DragOver += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragOver);
            this.solneDorVideo1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseMove);
            this.solneDorVideo1.Click += new System.EventHandler(this.dShowPictureBox_Click);
            this.solneDorVideo1.DragDrop += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragDrop);
            this.solneDorVideo1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseDown);
            this.solneDorVideo1.DragLeave += new System.EventHandler(this.dShowPictureBox_DragLeave);
            this.solneDorVideo1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dShowPictureBox_MouseUp);
            this.solneDorVideo1.DragEnter += new System.Windows.Forms.DragEventHandler(this.dShowPictureBox_DragEnter);
            this.solneDorVideo1.MouseEnter += new System.EventHandler(this.dShowPictureBox_MouseEnter);
            // 
            // DShowPicture
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.solneDorVideo1);
            this.Controls.Add(this.JPEGinterpolatedPictureBox);
            this.Name = "DShowPicture";
            this.Size = new System.Drawing.Size(344, 232);
            this.Controls.SetChildIndex(this.ErrorMessagePictureBox, 0);
            this.Controls.SetChildIndex(this.JPEGinterpolatedPictureBox, 0);
            this.Controls.SetChildIndex(this.solneDorVideo1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.JPEGinterpolatedPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.solneDorVideo1)).EndInit();
            this.ResumeLayout(false);

        }
        #region Private Methods

        /// <summary>
        /// Signature used to re-enter DirectShowInit on the UI thread.
        /// </summary>
        private delegate void DirectShowInitDelegate(int width, int height, VideoSource myLocalVideoSource, long timestamp);

        /// <summary>
        /// Initialises the video decoder for a new resolution or source, re-entered on the UI
        /// thread unless running as a service. The offline-viewer path skips the static mask and
        /// uses the Init overload without a video destination. The normal path first computes the
        /// full-frame static mask when the mask is enabled, and passes the camera name to the
        /// decoder. Both paths record the size, re-arm ignoreLeadingPFrames and reapply the audio
        /// settings. Any exception becomes DSUnknownError, which callers check next.
        /// </summary>
        private void DirectShowInit(int width, int height, VideoSource myLocalVideoSource, long timestamp)
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
            {
                DirectShowInitDelegate d = this.DirectShowInit;
                object[] args = new object[] { width, height, myLocalVideoSource, timestamp };
                SolneDor.IVS.Globals.Utilities.Invoke(d, args);
                return;
            }
            try
            {

                if (base.ThisIsTheOfflineViewer)
                {
                    this.IsArchiveVideo = true;
                    this.myVideoSource = myLocalVideoSource;
                    this.solneDorVideo1.ThisIsTheOfflineViewer = true;
                    // Decoded frames and dewarping input are routed through this control's
                    // callbacks before the decoder starts.
                    this.solneDorVideo1.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
                    this.solneDorVideo1.SetNewImageCallback(this.MyAddImageArrayCallback);
                    if (this.MyDewarping != null && this.MyDewarping.Enabled)
                    {
                        MyDewarping.DewarpingCallback = this.dewarpingSetImageData;
                    }
                    this.solneDorVideo1.Init(this.myVideoSource, width, height, true, this.IsISearch, this.IsArchiveVideo, this.MyPrivacyMask, this.MyImageEffects, this.MyDewarping, "Offlineviewer");
                    this.solneDorVideo1.Enabled = false;
                    solneDorVideo1.Selected = this.Selected;
                    LastImageWidth = width;
                    LastImageHeight = height;
                    ignoreLeadingPFrames = true;
                    this.OnAudioChanged(this, new EventArgs());
                    return;
                }
                else
                {

                    this.myVideoSource = myLocalVideoSource;
                    if (MyPrivacyMask.Enabled)
                    {
                        MyPrivacyMask.StaticMaskByteArray = RegionSelectionForm.CalculateMask(this.MyPrivacyMask.StaticAreas, width, height, true, true);
                    }
                    this.solneDorVideo1.InitAsService = this.InitAsService;
                    this.solneDorVideo1.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
                    this.solneDorVideo1.SetNewImageCallback(this.MyAddImageArrayCallback);
                    if (this.MyDewarping != null && this.MyDewarping.Enabled)
                    {
                        MyDewarping.DewarpingCallback = this.dewarpingSetImageData;
                    }
                    // Name passed to the decoder; it is " unknown" when no video source entity is
                    // set.
                    string camName = " unknown";
                    if (this.TheVideoSource != null)
                    {
                        camName = this.TheVideoSource.Name;
                    }

                    this.solneDorVideo1.Init(this.myVideoSource, _myVideoDestination, width, height, true, this.IsISearch, this.IsArchiveVideo, this.MyPrivacyMask, this.MyImageEffects, this.MyDewarping, camName);
                    solneDorVideo1.Selected = this.Selected;
                    if (this.InitAsService == false)
                        this.solneDorVideo1.Enabled = false;
                    LastImageWidth = width;
                    LastImageHeight = height;
                    ignoreLeadingPFrames = true;
                    this.OnAudioChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                DShowPicture.log.Error("DirectShowInit Exception: " + ex.Message);
                this.MyLocalError = ErrorCode.DSUnknownError;
            }
        }

        private delegate void mpegDisposeDelegate();
        /// <summary>
        /// Stops and disposes the decoder on the UI thread, then nulls the field, so later handlers
        /// see null and return early. A failure during stop or dispose is logged, and the field is
        /// nulled anyway.
        /// </summary>
        private void mpegDispose()
        {
            // The null check avoids marshalling when there is nothing left to dispose.
            if (this.solneDorVideo1 != null && SolneDor.IVS.Globals.Utilities.InvokeRequired)
            {
                SolneDor.IVS.Globals.Utilities.Invoke(new mpegDisposeDelegate(this.mpegDispose));
                return;
            }
            if (this.solneDorVideo1 != null)
            {
                if (this.solneDorVideo1.Image != null)
                {
                    this.solneDorVideo1.Image.Dispose();
                    this.solneDorVideo1.Image = null;
                }
                try
                {
                    this.solneDorVideo1.Stop(false, false);
                    this.solneDorVideo1.Dispose();
                }
                catch (System.Exception ex)
                {
                    DShowPicture.log.Error("Exception while disposing: " + ex.Message);
                }
                this.solneDorVideo1 = null;
            }
        }

        private delegate void switchToJPEGDelegate(int width, int height, long timestamp);

        /// <summary>
        /// Prepares the still-image surface for a frame of this size and timestamp. The privacy
        /// mask is refetched when the timestamp lies outside ValidFrom..ValidTill or
        /// bInvalidatePrivacyMask is set. A refetch, a size change or a pending recalculation
        /// rebuilds the worker's mask copy and the effect flags. If still images are already
        /// showing without an error image, the method returns there. Otherwise it also builds the
        /// static mask, brings the still-image box to front and sets the mode flags.
        /// </summary>
        private void switchToJPEG(int width, int height, long timestamp)
        {
            if (this.MyDewarping != null && this.MyDewarping.Enabled)
            {
                MyDewarping.DewarpingCallback = this.dewarpingSetImageData;
            }
            bool privPassedMMChecked = false;
            if (this.MyPrivacyMask == null)
            {
                this.MyLocalError = ErrorCode.DSUnknownError;
                return;
            }
            // Example: with a mask valid from 1000 to 2000, a frame at 2500 triggers a refetch and
            // a frame at 1500 keeps the mask. Live video takes the newest mask, and archive video
            // takes the mask valid at the frame timestamp.
            if (this.MyPrivacyMask.ValidFrom > timestamp || timestamp > this.MyPrivacyMask.ValidTill || bInvalidatePrivacyMask)
            {
                if (streamType.Equals(StreamType.Live))
                {
                    this.MyPrivacyMask.StaticMaskByteArray = null;
                    this.MyPrivacyMask = this.TheVideoSource.GetNewestPrivacyMask();
                    bPrivacyMaskSuppressed = false;
                }
                else
                {
                    this.MyPrivacyMask.StaticMaskByteArray = null;
                    this.MyPrivacyMask = this.TheVideoSource.GetPrivacyMask(timestamp);
                    bPrivacyMaskSuppressed = false;
                }
                // A missing mask sets the error, but execution goes on to the null check inside
                // the try block, which returns.
                if (this.MyPrivacyMask == null)
                {
                    this.MyLocalError = ErrorCode.DSUnknownError;
                }
                privPassedMMChecked = true;
                bInvalidatePrivacyMask = false;
            }
            // A size change also forces a rebuild, because the static mask bytes depend on width
            // and height.
            if (width != LastImageWidth || height != LastImageHeight)
            {
                privPassedMMChecked = true;
                LastImageWidth = width;
                LastImageHeight = height;
            }
            try
            {
                if (this.MyPrivacyMask == null)
                {
                    this.MyLocalError = ErrorCode.DSUnknownError;
                    return;
                }
                // Runs after a refetch, a size change or SetPrivacyMask. Here the static mask is
                // computed only when the mask is enabled.
                if (privPassedMMChecked && this.MyPrivacyMask != null || this.bReCalculatePrivacyMask && this.MyPrivacyMask != null)
                {
                    this.MyPrivacyMaskCopyForJPEG = MyPrivacyMask.Copy;
                    SetImageEffectsFlagsFromPrivacyMask();
                    if (this.MyPrivacyMask.Enabled)
                    {
                        this.MyPrivacyMaskCopyForJPEG.StaticMaskByteArray = RegionSelectionForm.CalculateMask(this.MyPrivacyMask.StaticAreas, width, height, false, true);
                    }
                    bReCalculatePrivacyMask = false;
                }
                // Already in still-image mode with no error image, so nothing is left to switch.
                if (this.jpegStreaming && !this.mpegStreaming && !this.errorImageShowing)
                {
                    return;
                }
                // First switch into still-image mode without a rebuild above. The copy and the
                // static mask are computed here whether or not the mask is enabled.
                if (!privPassedMMChecked)
                {
                    this.MyPrivacyMaskCopyForJPEG = MyPrivacyMask.Copy;
                    SetImageEffectsFlagsFromPrivacyMask();
                    this.MyPrivacyMaskCopyForJPEG.StaticMaskByteArray = RegionSelectionForm.CalculateMask(this.MyPrivacyMask.StaticAreas, width, height, false, true);
                }
            }
            catch (System.Exception ex)
            {
                DShowPicture.log.Error("Error Calculating Privacy Mask", ex);
                this.MyLocalError = ErrorCode.DSUnknownError;
                return;
            }
            // The mode flags are set even in service mode, where no surface is brought forward.
            if (this.InitAsService == false)
                BringJPEGPictureboxToFront();
            LastErrorMessage = " ";
            this.jpegStreaming = true;
            this.mpegStreaming = false;
            this.errorImageShowing = false;
            LastImageWidth = width;
            LastImageHeight = height;
        }

        /// <summary>
        /// Shows the still-image box with the waiting animation, and pauses and hides the decoder
        /// surface.
        /// </summary>
        private void BringJPEGPictureboxToFront()
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
            {
                SolneDor.IVS.Globals.Utilities.Invoke(new MethodInvoker(BringJPEGPictureboxToFront));
                return;
            }
            this.JPEGinterpolatedPictureBox.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
            this.JPEGinterpolatedPictureBox.BackgroundImage = DShowPicture.SolneDorBackgroundImage;
            this.JPEGinterpolatedPictureBox.Visible = true;
            this.solneDorVideo1.Visible = false;
            this.solneDorVideo1.Pause();
            this.solneDorVideo1.Image = null;
            this.solneDorVideo1.BackgroundImage = null;
            base.HideErrorImage();
            this.JPEGinterpolatedPictureBox.BringToFront();
        }

        private delegate void switchToDirectShowDelegate(int width, int height, VideoSource myLocalVideoSource, long timestamp);

        /// <summary>
        /// Prepares the decoder surface for a frame. The privacy mask is refetched as in
        /// switchToJPEG. DirectShowInit runs after a refetch, a size change, on the first call, for
        /// a different video source or when a recalculation is pending. If MyLocalError is then not
        /// OK, the mode flags stay unchanged, and callers read jpegStreaming afterwards to see
        /// whether the switch took effect.
        /// </summary>
        private void switchToDirectShow(int width, int height, VideoSource myLocalVideoSource, long timestamp)
        {
            bool privPassedMMChecked = false;
            if (this.MyPrivacyMask == null)
            {
                this.MyLocalError = ErrorCode.DSUnknownError;
                return;
            }
            if (this.MyPrivacyMask.ValidFrom > timestamp || timestamp > this.MyPrivacyMask.ValidTill || bInvalidatePrivacyMask)
            {
                if (streamType.Equals(StreamType.Live))
                {
                    this.MyPrivacyMask.StaticMaskByteArray = null;
                    this.MyPrivacyMask = this.TheVideoSource.GetNewestPrivacyMask();
                    bPrivacyMaskSuppressed = false;
                }
                else
                {
                    this.MyPrivacyMask.StaticMaskByteArray = null;
                    this.MyPrivacyMask = this.TheVideoSource.GetPrivacyMask(timestamp);
                    bPrivacyMaskSuppressed = false;
                }
                if (this.MyPrivacyMask == null)
                {
                    this.MyLocalError = ErrorCode.DSUnknownError;
                    return;
                }
                privPassedMMChecked = true;
                bInvalidatePrivacyMask = false;
            }
            else if (width != LastImageWidth || height != LastImageHeight)
            {
                privPassedMMChecked = true;
            }

            // Example: MPEG-4 frames followed by an H.264 frame of the same size change the source
            // from DefaultMPEG4 to DefaultH264, which re-initialises the decoder.
            if (!DirectShowInitCalled)
            {
                privPassedMMChecked = true;
            }
            else if (this.myVideoSource != myLocalVideoSource)
            {
                privPassedMMChecked = true;
            }
            if ((privPassedMMChecked && this.MyPrivacyMask != null) ||
                (this.bReCalculatePrivacyMask && this.MyPrivacyMask != null))
            {

                // Effect flags are set before DirectShowInit because the init passes
                // MyImageEffects to the decoder.
                SetImageEffectsFlagsFromPrivacyMask();

                DirectShowInit(width, height, myLocalVideoSource, timestamp);
                bReCalculatePrivacyMask = false;
                DirectShowInitCalled = true;
            }

            if (MyLocalError != ErrorCode.OK)
            {
                return;
            }

            // Switches only when the control is not already in clean decoder mode.
            if (this.jpegStreaming || !this.mpegStreaming || this.errorImageShowing)
            {
                if (this.InitAsService == false)
                    BringMPEGStreamingToFront();
                LastErrorMessage = " ";
                this.jpegStreaming = false;
                this.mpegStreaming = true;
                this.errorImageShowing = false;
            }
        }

        /// <summary>
        /// Shows the decoder surface with the waiting animation and hides the still-image box.
        /// </summary>
        private void BringMPEGStreamingToFront()
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
            {
                SolneDor.IVS.Globals.Utilities.Invoke(new MethodInvoker(BringMPEGStreamingToFront));
                return;
            }
            this.solneDorVideo1.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
            this.solneDorVideo1.BackgroundImage = DShowPicture.SolneDorBackgroundImage;
            this.JPEGinterpolatedPictureBox.Image = null;
            this.JPEGinterpolatedPictureBox.BackgroundImage = null;
            base.HideErrorImage();
            this.solneDorVideo1.Visible = true;
            this.JPEGinterpolatedPictureBox.Visible = false;
            this.solneDorVideo1.BringToFront();
        }


        /// <summary>
        /// Returns the current decoded frame. When the decoder is gone or throws, it returns a 1x1
        /// bitmap, so callers such as mpegSave still get an image.
        /// </summary>
        private Image getDirectShowImage()
        {
            if (this.solneDorVideo1 != null)
            {
                try
                {
                    return this.solneDorVideo1.GetActualSample();
                }
                catch (System.Exception ex)
                {
                    DShowPicture.log.Error("Error getting DirectShowImage", ex);
                }
            }
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// Routes each frame reported through the image callback into a new ImageCollection, which
        /// calls cb per frame and reports errors through FireErrorEvent. Any earlier collection is
        /// replaced.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.SingleFrameReadyCallback cb)
        {
            MyDecodedImageBuffer = new ImageCollection(cb, new Action<Error>(this.FireErrorEvent));
            this.SetNewImageCallback(MyDecodedImageBuffer.AddImageArray);
            return Error.OK;
        }

        /// <summary>
        /// Resets the display to the waiting state after an error: the still-image box is visible
        /// with the tagged animation, and the decoder surface is hidden. A control disposed during
        /// marshalling is ignored. The mode flags are reset even in service mode.
        /// </summary>
        private void resetPictureBoxesAfterError()
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
            {
                try
                {
                    SolneDor.IVS.Globals.Utilities.Invoke(new MethodInvoker(resetPictureBoxesAfterError));
                }
                catch (System.ObjectDisposedException)
                {
                }
                catch (Exception ex)
                {
                    DShowPicture.log.Warn("[DShowPicture.resetPictureBoxesAfterError]", ex);
                }
                return;
            }
            if (this.InitAsService == false)
            {
                if (this.solneDorVideo1 != null)
                    this.solneDorVideo1.Visible = false;
                this.ShowBackgroundImages();
                this.JPEGinterpolatedPictureBox.Visible = true;
                // The tag marks the animation, so the image is reassigned only when something else
                // is shown. HideWaitAnimation and jpegGetImage test the same tag.
                if (this.JPEGinterpolatedPictureBox.Image == null || (string)this.JPEGinterpolatedPictureBox.Image.Tag != "Wartebildchen")
                {
                    this.JPEGinterpolatedPictureBox.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
                    this.JPEGinterpolatedPictureBox.Image.Tag = "Wartebildchen";
                }
                if (this.solneDorVideo1 != null)
                {
                    this.solneDorVideo1.Image = null;
                    this.solneDorVideo1.BackgroundImage = null;
                }
                this.JPEGinterpolatedPictureBox.BringToFront();
            }
            LastErrorMessage = " ";
            this.jpegStreaming = true;
            this.mpegStreaming = false;
            this.errorImageShowing = false;
        }

        private delegate void SetErrorImageDelegate(NewImageEventArgs newImageEventArgs);
        /// <summary>
        /// Clears the images on both surfaces before the base class shows the error image.
        /// </summary>
        public override void SetErrorImage(NewImageEventArgs newImageEventArgs)
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired)
            {
                SetErrorImageDelegate d = new SetErrorImageDelegate(this.SetErrorImage);
                object[] args = new object[] { newImageEventArgs };
                SolneDor.IVS.Globals.Utilities.Invoke(d, args);
                return;

            }
            this.JPEGinterpolatedPictureBox.Image = null;
            this.JPEGinterpolatedPictureBox.BackgroundImage = null;
            this.solneDorVideo1.Image = null;
            this.solneDorVideo1.BackgroundImage = null;

            base.SetErrorImage(newImageEventArgs);
        }
        /// <summary>
        /// Archive playback keeps the current surfaces, while live video is reset to the waiting
        /// state first.
        /// </summary>
        public override void HideErrorImage()
        {
            if (!IsArchiveVideo)
            {
                resetPictureBoxesAfterError();
            }
            base.HideErrorImage();
        }

        /// <summary>
        /// Removes the waiting animation once frames arrive. It is called for every frame, so the
        /// outer check avoids marshalling once both images are gone. The still-image box is cleared
        /// only if its image carries the animation tag. The decoder surface image is kept while
        /// dewarping runs through a callback, because dewarpingSetImageData draws dewarped frames
        /// into it.
        /// </summary>
        public void HideWaitAnimation()
        {
            if (this.JPEGinterpolatedPictureBox.Image != null || (this.solneDorVideo1 != null && this.solneDorVideo1.Image != null))
            {
                if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
                {
                    try
                    {
                        SolneDor.IVS.Globals.Utilities.Invoke(new MethodInvoker(this.HideWaitAnimation));
                    }
                    catch (System.ObjectDisposedException)
                    {
                    }
                    catch (Exception ex)
                    {
                        DShowPicture.log.Warn("[DShowPicture.HideWaitAnimation]", ex);
                    }
                }
                else
                    if (this.InitAsService == false)
                {
                    if (this.JPEGinterpolatedPictureBox.Image != null && this.JPEGinterpolatedPictureBox.Image.Tag != null && this.JPEGinterpolatedPictureBox.Image.Tag.ToString() == "Wartebildchen")
                    {
                        this.JPEGinterpolatedPictureBox.Image = null;
                    }
                    if (this.solneDorVideo1 != null && this.solneDorVideo1.Image != null)
                    {
                        if (this.MyDewarping != null && this.MyDewarping.Enabled && MyDewarping.DewarpingCallback != null)
                        {
                            return;
                        }
                        this.solneDorVideo1.Image = null;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the background image of both surfaces. Like HideWaitAnimation, it does nothing
        /// when neither is set, so per-frame calls stay cheap.
        /// </summary>
        public void HideBackgroundImages()
        {
            if (this.JPEGinterpolatedPictureBox.BackgroundImage != null || (this.solneDorVideo1 != null && this.solneDorVideo1.BackgroundImage != null))
            {
                if (SolneDor.IVS.Globals.Utilities.InvokeRequired && InitAsService == false)
                {
                    try
                    {
                        SolneDor.IVS.Globals.Utilities.Invoke(new MethodInvoker(this.HideBackgroundImages));
                    }
                    catch (System.ObjectDisposedException)
                    {
                    }
                    catch (Exception ex)
                    {
                        DShowPicture.log.Warn("[DShowPicture.HideBackgroundImages]", ex);
                    }
                }
                else
                    if (this.InitAsService == false)
                {
                    if (this.JPEGinterpolatedPictureBox.BackgroundImage != null)
                    {
                        this.JPEGinterpolatedPictureBox.BackgroundImage = null;
                    }
                    if (this.solneDorVideo1 != null && this.solneDorVideo1.BackgroundImage != null)
                    {
                        this.solneDorVideo1.BackgroundImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the shared background image back on the still-image box, skipping the assignment
        /// when it is already set.
        /// </summary>
        public void ShowBackgroundImages()
        {
            if (JPEGinterpolatedPictureBox.BackgroundImage != SolneDorBackgroundImage)
            {
                JPEGinterpolatedPictureBox.BackgroundImage = SolneDorBackgroundImage;
            }
        }

        #endregion

        #region Pubilc interface

        /// <summary>
        /// Label from the last decoded coding type, such as "MPEG4 " or "H.264 ".
        /// </summary>
        public override string StreamFormat
        {
            get { return this._streamFormat; }
        }
            

        public override bool CanDeliverSingleImages
        {
            get { 
                if (jpegStreaming)
                    return base.CanDeliverSingleImages;
                else
                    return base.CanDeliverSingleImages;
            }
        }

        /// <summary>
        /// Last known frame width. With no size recorded, it is -1 when the still-image box shows
        /// nothing, or 200 while it shows something.
        /// </summary>
        public override float ImageWidth
        {
            get
            {
                if (LastImageWidth == -1)
                {
                    if (JPEGinterpolatedPictureBox.Image == null)
                        return -1;
                    else
                        return 200;
                }
                else
                    return LastImageWidth;
            }
        }

        /// <summary>
        /// Same rule as ImageWidth, with 150 as the placeholder height.
        /// </summary>
        public override float ImageHeight
        {
            get
            {
                if (LastImageHeight == -1)
                {
                    if (JPEGinterpolatedPictureBox.Image == null)
                        return -1;
                    else
                        return 150;
                }
                else
                    return LastImageHeight;
            }
        }

        /// <summary>
        /// Width the active surface needs to show the image at its own size, including that
        /// surface's border.
        /// </summary>
        public override float PreferredWidth
        {
            get
            {
                if (jpegStreaming)
                    return jpegPreferredWidth;
                else
                    return mpegPreferredWidth;
            }
        }

        /// <summary>
        /// Adds the box border. For example, an image 640 wide with Size.Width 322 and
        /// ClientSize.Width 320 gives 642. An unknown width of -1 is passed through unchanged.
        /// </summary>
        private float jpegPreferredWidth
        {
            get
            {
                if (ImageWidth == -1)
                    return -1;
                return ImageWidth + (JPEGinterpolatedPictureBox.Size.Width - JPEGinterpolatedPictureBox.ClientSize.Width);
            }
        }

        /// <summary>
        /// Same sum for the decoder surface, without the -1 check.
        /// </summary>
        private float mpegPreferredWidth
        {
            get { return ImageWidth + (solneDorVideo1.Size.Width - solneDorVideo1.ClientSize.Width); }
        }

        public override float PreferredHeight
        {
            get
            {
                if (jpegStreaming)
                    return jpegPreferredHeight;
                else
                    return mpegPreferredHeight;
            }
        }

        private float jpegPreferredHeight
        {
            get
            {
                if (ImageHeight == -1)
                    return -1;
                return ImageHeight + (JPEGinterpolatedPictureBox.Size.Height - JPEGinterpolatedPictureBox.ClientSize.Height);
            }
        }

        private float mpegPreferredHeight
        {
            get { return ImageHeight + (solneDorVideo1.Size.Height - solneDorVideo1.ClientSize.Height); }
        }

        /// <summary>
        /// Setting applies to both surfaces, but the decoder side ignores the value and always
        /// reports None.
        /// </summary>
        public override BorderStyle BorderStyle
        {
            get
            {
                if (jpegStreaming)
                    return jpegBorderStyle;
                else
                    return mpegBorderStyle;
            }
            set
            {
                jpegBorderStyle = value;
                mpegBorderStyle = value;
            }
        }

        private BorderStyle jpegBorderStyle
        {
            get { if (JPEGinterpolatedPictureBox == null)
                return BorderStyle.None;
                else return JPEGinterpolatedPictureBox.BorderStyle; }
            set { if (JPEGinterpolatedPictureBox == null)
                return;
                JPEGinterpolatedPictureBox.BorderStyle = value; }
        }

        private BorderStyle mpegBorderStyle
        {
            get { return BorderStyle.None; }
            set { }
        }

        public override RenderModeType RenderMode
        {
            get
            {
                if (jpegStreaming)
                    return jpegRenderMode;
                else
                    return mpegRenderMode;
            }
            set
            {
                jpegRenderMode = value;
                mpegRenderMode = value;
            }
        }

        /// <summary>
        /// Stored in the base class and pushed to the still-image box; the decoder side only reads
        /// it back.
        /// </summary>
        private RenderModeType jpegRenderMode
        {
            get { return base.RenderMode; }
            set
            {
                base.RenderMode = value;
                JPEGinterpolatedPictureBox.RenderMode = base.RenderMode;
            }
        }

        private RenderModeType mpegRenderMode
        {
            get { return base.RenderMode; }
            set { }
        }

        public override bool MotionDetectionSupported
        {
            get
            {
                if (jpegStreaming)
                    return jpegMotionDetectionSupported;
                else
                    return mpegMotionDetectionSupported;
            }
        }

        private bool jpegMotionDetectionSupported
        {
            get { return true; }
        }

        private bool mpegMotionDetectionSupported
        {
            get { return myVideoSource == VideoSource.DefaultMJPEG && false; }
        }

        public override bool MotionDetectionMaskModified
        {
            get
            {
                if (jpegStreaming)
                    return jpegMotionDetectionMaskModified;
                else
                    return mpegMotionDetectionMaskModified;
            }
            set
            {
                jpegMotionDetectionMaskModified = value;
                mpegMotionDetectionMaskModified = value;
            }
        }

        /// <summary>
        /// Reports false, and ignores writes, when no motion-detection grid exists.
        /// </summary>
        private bool jpegMotionDetectionMaskModified
        {
            get { return motionDetectionMask != null && motionDetectionMask.Modified; }
            set
            {
                if (motionDetectionMask != null)
                    motionDetectionMask.Modified = value;
            }
        }

        private bool mpegMotionDetectionMaskModified
        {
            get { return false; }
            set {}
        }

        /// <summary>
        /// Each flag property tests its bit with &gt; 0, which holds exactly when that bit is set.
        /// </summary>
        public bool FlipHorizontal
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.FlipHorizontal) > 0); }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.FlipHorizontal;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.FlipHorizontal;
            }
        }

        public bool FlipVertical
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.FlipVertical) > 0); }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.FlipVertical;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.FlipVertical;
            }
        }

        /// <summary>
        /// True when none of the 90, 180 or 270 bits is set. Setting it true clears all three;
        /// setting it false changes nothing.
        /// </summary>
        public bool Rotate0
        {
            get
            {
                if (((this.MyImageEffects & ImageEffectsFlags.Rotate180) > 0) ||
                    ((this.MyImageEffects & ImageEffectsFlags.Rotate270) > 0) ||
                    ((this.MyImageEffects & ImageEffectsFlags.Rotate90) > 0))
                {
                    return false;
                }
                else
                    return true;
            }
            set
            {
                if (value)
                {
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
            }
        }

        /// <summary>
        /// Setting it true clears the other two rotation bits, so at most one rotation is active.
        /// Setting it false clears only this bit.
        /// </summary>
        public bool Rotate90
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.Rotate90) > 0); }
            set
            {
                if (value)
                {
                    this.MyImageEffects |= ImageEffectsFlags.Rotate90;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                }
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
            }
        }

        public bool Rotate180
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.Rotate180) > 0); }
            set
            {
                if (value)
                {
                    this.MyImageEffects |= ImageEffectsFlags.Rotate180;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
            }
        }

        public bool Rotate270
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.Rotate270) > 0); }
            set
            {
                if (value)
                {
                    this.MyImageEffects |= ImageEffectsFlags.Rotate270;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate180;
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate90;
                }
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.Rotate270;
            }
        }



        /// <summary>
        /// The getter reads the mask's Mode, while the setter writes the effect flag.
        /// SetImageEffectsFlagsFromPrivacyMask uses the setter to bring the flag in line with Mode
        /// and Enabled.
        /// </summary>
        public bool PrivacyMaskStaticMode
        {
            get
            {
                return ((this.MyPrivacyMask.Mode & PrivacyMaskMode.Static) > 0);
            }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.PrivacyMaskStaticMode;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.PrivacyMaskStaticMode;
            }
        }
        public bool PrivavyMaskOfficeMode
        {
            get
            {
                return ((this.MyPrivacyMask.Mode & PrivacyMaskMode.OfficeMode) > 0);
            }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.PrivavyMaskOfficeMode;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.PrivavyMaskOfficeMode;
            }
        }
        public bool PrivacyMaskMovingObjects
        {
            get
            {
                return ((this.MyPrivacyMask.Mode & PrivacyMaskMode.MovingObjects) > 0);
            }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.PrivacyMaskMovingObjects;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.PrivacyMaskMovingObjects;
            }
        }

        public bool PrivacyMaskSuppressed
        {
            get
            {
                if (this.MyPrivacyMask != null)
                {
                    if (this.MyPrivacyMask.Enabled)
                    {
                        return false;
                    }
                    else
                    {
                        return ((this.bPrivacyMaskSuppressed)) || true;
                    }
                }
                else
                    return false;
            }
        }
        public bool DeInterlace
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.DeInterlace) > 0); }
            set
            {
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.DeInterlace;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.DeInterlace;
            }
        }
        /// <summary>
        /// Also caches the value in _ShowTrackingData. jpegSetImageData and the worker test these
        /// private copies rather than the flag bits; the same holds for the other overlay
        /// properties below.
        /// </summary>
        public override bool ShowTrackingData
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.TrackinData) > 0); }
            set
            {
                _ShowTrackingData = value;
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.TrackinData;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.TrackinData;
            }
        }

        public override bool ShowRules
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.ShowRules) > 0); }
            set
            {
                _ShowRules = value;
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.ShowRules;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.ShowRules;
            }
        }

        public override bool ShowSymbolic
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.ShowSymbolic) > 0); }
            set
            {
                _ShowSymbolic = value;
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.ShowSymbolic;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.ShowSymbolic;
            }
        }

        public override bool ShowCounts
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.ShowCounts) > 0); }
            set
            {
                _ShowCounts = value;
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.ShowCounts;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.ShowCounts;
            }
        }

        public override bool ShowClassification
        {
            get { return ((this.MyImageEffects & ImageEffectsFlags.ShowClassification) > 0); }
            set
            {
                _ShowShowClassification = value;
                if (value)
                    this.MyImageEffects |= ImageEffectsFlags.ShowClassification;
                else
                    this.MyImageEffects &= ~ImageEffectsFlags.ShowClassification;
            }
        }
        /// <summary>
        /// Selecting a view gives it sound: muted settings send -1, otherwise the configured volume
        /// is used, or 50 when there are no settings. Deselecting mutes with -1 unless the settings
        /// say PermanentOn. The decoder is told the new selection last.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                // An unchanged value makes no volume call.
                if (base.Selected == value)
                    return;

                base.Selected = value;
                if (value)
                {
                    if (this.MyAudioSettings != null)
                    {
                        if (this.MyAudioSettings.Mute)
                            this.solneDorVideo1.SetVolume(-1);
                        else
                        this.solneDorVideo1.SetVolume(this.MyAudioSettings.Volume);
                    }
                    else
                        this.solneDorVideo1.SetVolume(50);
                }
                else
                {
                    if (this.MyAudioSettings != null && this.MyAudioSettings.PermanentOn)
                    {
                        this.solneDorVideo1.SetVolume(this.MyAudioSettings.Volume);
                    }
                    else
                        this.solneDorVideo1.SetVolume(-1);
                }
                if (this.solneDorVideo1 != null)
                    this.solneDorVideo1.Selected = value;
            }
        }
        /// <summary>
        /// Reads from the decoder in video mode and from the still-image processor otherwise.
        /// Writing updates both, creating the still-image processor when needed, so the worker
        /// finds it already set.
        /// </summary>
        public override string privacySpecialFeature
        {
            get
            {
                if (this.jpegStreaming == false)
                {
                    if (this.solneDorVideo1 != null)
                        return this.solneDorVideo1.privacySpecialFeature;
                    else
                        return "none";
                }
                else
                {
                    if (this.myImaging != null)
                        return this.myImaging.privacySpecialFeature;
                    else
                        return "none";
                }
            }
            set
            {
                if (this.solneDorVideo1 != null)
                    this.solneDorVideo1.privacySpecialFeature = value;
                if (this.myImaging != null)
                {
                    this.myImaging.privacySpecialFeature = value;
                }
                else
                {
                    this.myImaging = new PrMatrixRGB();
                    this.myImaging.privacySpecialFeature = value;
                }
            }
        }

        /// <summary>
        /// Default overload; the frame continues the current sequence.
        /// </summary>
        public override void SetImageData(NewImageEventArgs newImageEventArgs)
        {
            this.SetImageData(newImageEventArgs, true);
        }

        /// <summary>
        /// Entry point for each received frame. Background and waiting images are removed first.
        /// Frames are then dropped while StopDisplaying is set, or routed by FrameType; unknown
        /// types are ignored.
        /// </summary>
        public override void SetImageData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            this.HideBackgroundImages();
            this.HideWaitAnimation();
            if (StopDisplaying)
                return;

            // Type 0 feeds JPEG bytes to the decoder as DefaultMJPEG and 1 does the same as MxPEG.
            // Type 16 goes to audio, 33 to 35 to video, 49 to tracking data, and 3 to the
            // still-image path.
            switch (newImageEventArgs.FrameType)
            {
                case 0:
                    this.jpegSetImageDataDS(newImageEventArgs, continueFrame);
                    break;
                case 1:
                    this.MxPegSetImageDataDS(newImageEventArgs, continueFrame);
                    break;
                case 16:
                    this.mpegSetAudioData(newImageEventArgs, continueFrame);
                    break;
                // Type 33 opens the video stream. After it, types 34 and 35 are accepted until a
                // stop or a decoder init re-arms ignoreLeadingPFrames.
                case 33:
                    this.mpegSetImageData(newImageEventArgs, continueFrame);
                    this.ignoreLeadingPFrames = false;
                    break;
                case 34:
                case 35:
                    if (!this.ignoreLeadingPFrames)
                        this.mpegSetImageData(newImageEventArgs, continueFrame);
                    break;
                case 49:
                    this.SetTrackingData(newImageEventArgs);
                    break;
                case 3:
                    this.jpegSetImageData(newImageEventArgs);
                    break;
            }
        }

        /// <summary>
        /// Shows a still Image frame. In service mode, the pixels go straight to the image
        /// callback. Otherwise it switches to still-image mode and chooses a path. With no effects,
        /// or exactly Rotate180, and no dewarping, the image is shown directly and the worker is
        /// told to stop. Otherwise the frame is queued for tracking sync or stored as the latest
        /// frame, and the worker is started if it is not running.
        /// </summary>
        private void jpegSetImageData(NewImageEventArgs newImageEventArgs)
        {
            if (StopDisplaying)
                return;
            if (InitAsService == true)
            {
                if (this.MyAddImageArrayCallback != null)
                {
                    MyAddImageArrayCallback(ImageHelperClass.ImageToArray(newImageEventArgs.ImageData as Image), (newImageEventArgs.ImageData as Image).Width, (newImageEventArgs.ImageData as Image).Height, newImageEventArgs.TimeStamp, false, this.MyPrivacyMask.StaticAreas);
                }
                return;
            }

            // An earlier local error is reported but does not stop this frame.
            if (this.MyLocalError != ErrorCode.OK)
                FireErrorEvent(new ErrorEventArgs(new Error(MyLocalError)));
            switchToJPEG((newImageEventArgs.ImageData as Image).Width, (newImageEventArgs.ImageData as Image).Height, newImageEventArgs.TimeStamp);
            
            try
            {
                if ((MyImageEffects == ImageEffectsFlags.None || MyImageEffects == ImageEffectsFlags.Rotate180) && !this.MyDewarping.Enabled)
                {
                    this.doJPEGImageEffectsActive = false;

                    // A stopped worker is dropped so the effects branch can start a fresh one
                    // later.
                    if (this.applyJPEGImageEffectThread != null && applyJPEGImageEffectThread.ThreadState == ThreadState.Stopped)
                        this.applyJPEGImageEffectThread = null;

                    // Queued frames are discarded, since this path bypasses the worker.
                    if (this.mySyncdImageBuffer != null)
                        lock (this.mySyncdImageBuffer.SyncRoot)
                        {
                            this.mySyncdImageBuffer.Clear();
                            this.mySyncdImageBuffer.TrimToSize();
                        }

                    try
                    {
                        Image timg = newImageEventArgs.ImageData as Image;

                        if (this.MyAddImageArrayCallback != null)
                        {
                            MyAddImageArrayCallback(ImageHelperClass.ImageToArray(timg), timg.Width, timg.Height, newImageEventArgs.TimeStamp, false, this.MyPrivacyMask.StaticAreas);
                        }

                        // SetImageInvoke disposes the box's previous image when it assigns this
                        // one.
                        this.SetImageInvoke(timg, this.JPEGinterpolatedPictureBox);
                    }
                    catch (System.Exception ex)
                    {
                        DShowPicture.log.Error("Error showing JPEG Image in jpegSetImageData", ex);
                    }
                }
                else
                {
                    // Tracking overlays on a selected view need each frame matched to tracking
                    // data, so frames are queued and the oldest is dropped past the limit.
                    // Otherwise only the newest frame matters, and it overwrites niea.
                    if ((this._ShowTrackingData || this._ShowRules) && this.Selected)
                    {
                        if (this.mySyncdImageBuffer == null)
                        {
                            // The synchronized wrapper shares MyImageBuffer's storage. SyncRoot is
                            // locked as well, so that a remove followed by an add happens as one
                            // step.
                            this.mySyncdImageBuffer = ArrayList.Synchronized(MyImageBuffer);
                        }
                        lock (this.mySyncdImageBuffer.SyncRoot)
                        {
                            if (this.mySyncdImageBuffer.Count > this.mySyncdImageBufferMax)
                            {
                                log.Error("JPEG Frame dropped because of full ImageBuffer in DirectShowPicture, while waiting for Trackingdata");
                                this.mySyncdImageBuffer.RemoveAt(0);
                            }
                            this.mySyncdImageBuffer.Add(newImageEventArgs);
                        }
                    }
                    else
                    {
                        this.niea = newImageEventArgs;
                        if (this.mySyncdImageBuffer != null)
                            lock (this.mySyncdImageBuffer.SyncRoot)
                            {
                                this.mySyncdImageBuffer.Clear();
                                this.mySyncdImageBuffer.TrimToSize();
                            }
                    }

                    // A running worker picks up niea or the queue on its next pass, so a new
                    // thread is started only when none is alive.
                    if (this.applyJPEGImageEffectThread == null || this.applyJPEGImageEffectThread.ThreadState == ThreadState.Stopped)
                    {
                        this.doJPEGImageEffectsActive = true;
                        applyJPEGImageEffectThread = new Thread(new ThreadStart(doJPEGImageEffects));
                        applyJPEGImageEffectThread.Start();
                    }
                }
            }
            catch (System.Exception ex)
            {
                DShowPicture.log.Error("Privacy Mode failed!" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Decodes a compressed video frame payload. Width is read at byte 0, height at byte 2 and
        /// the coding type from byte 4. From offset 8 come a 4-byte header length and the header,
        /// then optionally a 4-byte frame length and the frame. Header and frame are joined into
        /// one buffer and pushed to the decoder when it accepts the resolution. Invalid sizes or
        /// lengths are logged, and the frame is dropped.
        /// </summary>
        private void mpegSetImageData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (this.solneDorVideo1 == null)
                return;

            if (this.IsDisposed || this.Disposing)
                return;
            try
            {
                if (this.MyLocalError != ErrorCode.OK)
                {
                    FireErrorEvent(new ErrorEventArgs(new Error(MyLocalError)));
                    return;
                }

                bool localErrorOccurred = false;

                // While the decoder reports an error, the mode switch is skipped and the frame is
                // pushed anyway. If the push succeeds after the errors clear, the switch is made
                // below.
                if (this.MyLocalError != ErrorCode.OK || this.solneDorVideo1.MyVideoError != ErrorCode.OK || this.solneDorVideo1.MyAudioError != ErrorCode.OK)
                {
                    localErrorOccurred = true;
                }

                Videobuffer = (byte[])newImageEventArgs.ImageData;
                int size = Videobuffer.Length;

                Int16 imagewidth = SolneDor.IVS.Globals.Utilities.GetInt2(Videobuffer, 0);
                Int16 imageheight = SolneDor.IVS.Globals.Utilities.GetInt2(Videobuffer, 2);

                // A reported height of 292 is treated as 288.
                if (imageheight == 292)
                    imageheight = 288;

                // Only byte 4 is copied and the high byte stays zero, so on a little-endian host
                // the code equals that byte, 0 to 255.
                byte[] twoBytes = new byte[2];
                twoBytes[0] = Videobuffer[4];
                Int16 codingType = BitConverter.ToInt16(twoBytes, 0);

                if (imagewidth <= 0 || imageheight <= 0)
                {
                    log.Error("mpegSetImageData: invalid image resolution: " + imagewidth.ToString() + ", " + imageheight.ToString() + "");
                    return;
                }
                // Unknown codes map to VideoSource.None and leave _streamFormat unchanged.
                VideoSource tmpSource;
                switch (codingType)
                {

                    case (Int16)SolneDorMediaFormat.MPEG4_SIMPLE_PROFILE:
                        {
                            tmpSource = VideoSource.DefaultMPEG4;
                            this._streamFormat = "MPEG4 ";
                            break;
                        }

                    case (Int16)SolneDorMediaFormat.MPEG4_ADVANCED_SIMPLE_PROFILE:
                        {
                            tmpSource = VideoSource.DefaultMPEG4;
                            this._streamFormat = "MPEG4 ";
                            break;
                        }

                    case (Int16)SolneDorMediaFormat.H264_HIGH_PROFILE:
                        {
                            tmpSource = VideoSource.DefaultH264;
                            this._streamFormat = "H.264 ";
                            break;
                        }

                    case (Int16)SolneDorMediaFormat.MPEG4_SEEIT_PROFILE:
                        {
                            tmpSource = VideoSource.DefaultMPEG4;
                            this._streamFormat = "MPEG4 ";
                            break;
                        }

                    case (Int16)SolneDorMediaFormat.MPEG4_SEEIT_BP_PROFILE:
                        {
                            tmpSource = VideoSource.DefaultMPEG4;
                            this._streamFormat = "MPEG4 ";
                            break;
                        }
                    default:
                        {
                            tmpSource = VideoSource.None;
                            break;
                        }
                }

                if (localErrorOccurred == false)
                {
                    switchToDirectShow(imagewidth, imageheight, tmpSource, newImageEventArgs.TimeStamp);
                    // switchToDirectShow leaves jpegStreaming true when it failed, so the frame is
                    // dropped.
                    if (jpegStreaming == true)
                    {
                        log.Error("mpegSetImageData: switching to mpeg didn't work -> forget the image");
                        return;
                    }
                }

                ErrorCode errorCode = ErrorCode.OK;

                // Bytes 5 to 7 are not read here; the header length starts at offset 8.
                int currentOffset = 8;

                size = Videobuffer.Length;
                int headerLength = 0;
                int frameLength = 0;
                int frameOffset = 0;

                // Each length is checked against the bytes that remain before anything is copied.
                // Example: with size 120 and header length 20, the header occupies bytes 12 to 31.
                // The frame length read at 32 may then be at most 84; a length of 84 ends exactly
                // at 120 and gives a 104-byte buffer for the decoder.
                headerLength = SolneDor.IVS.Globals.Utilities.GetInt4(Videobuffer, currentOffset);
                currentOffset += 4;
                if (headerLength < 0 || headerLength > size - currentOffset)
                {
                    log.Error("mpegSetImageData: invalid header length: " + headerLength.ToString() + ", buffer size: " + size.ToString());
                    return;
                }
                int headerOffset = currentOffset;
                currentOffset += headerLength;

                // When no bytes follow the header, the sample is header-only and frameLength stays
                // 0.
                if (currentOffset < size)
                {
                    frameLength = SolneDor.IVS.Globals.Utilities.GetInt4(Videobuffer, currentOffset);
                    currentOffset += 4;
                    if (frameLength < 0 || frameLength > size - currentOffset)
                    {
                        log.Error("mpegSetImageData: invalid frame length: " + frameLength.ToString() + ", buffer size: " + size.ToString());
                        return;
                    }
                    frameOffset = currentOffset;
                    currentOffset += frameLength;

                    // Trailing bytes are logged, but the frame is still used.
                    if (currentOffset != size)
                    {
                        log.Error("Error reconstructing Frame");
                    }
                }

                VideotempBuffer = new byte[headerLength + frameLength];
                Array.Copy(Videobuffer, headerOffset, VideotempBuffer, 0, headerLength);
                if (frameLength > 0)
                {
                    Array.Copy(Videobuffer, frameOffset, VideotempBuffer, headerLength, frameLength);
                }

                // The decoder can reject a size it was not set up for. In that case errorCode
                // stays OK and nothing is pushed.
                if (this.solneDorVideo1 != null && this.solneDorVideo1.CheckResolution(imagewidth, imageheight))
                {
                    SolneDor.IVS.Globals.SolneDorFrameData sfd = new SolneDor.IVS.Globals.SolneDorFrameData();
                    sfd.TimeStamp = newImageEventArgs.TimeStamp;
                    sfd.FrameData = VideotempBuffer;
                    sfd.FrameType = newImageEventArgs.FrameType;
                    sfd.Imagewidth = imagewidth;
                    sfd.Imageheight = imageheight;
                    sfd.Continue = continueFrame;
                    sfd.VideoSource = tmpSource;
                    this.LastImageTimestamp = newImageEventArgs.TimeStamp;
                    errorCode = this.solneDorVideo1.PushNewVideoSample(sfd, this.MyImageEffects);
                }

                if (errorCode == ErrorCode.OK)
                {
                    // Recovery path: the push succeeded and the decoder no longer reports errors,
                    // so the switch skipped above is made now.
                    if (localErrorOccurred && this.solneDorVideo1.MyVideoError == ErrorCode.OK && this.solneDorVideo1.MyAudioError == ErrorCode.OK)
                    {
                        switchToDirectShow(imagewidth, imageheight, tmpSource, newImageEventArgs.TimeStamp);
                        if (jpegStreaming == true)
                        {
                            log.Error("mpegSetImageData: switching to mpeg didn't work -> forget the image");
                            return;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                log.Error("DirectShow mpegSetImageData Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the audio coding byte at offset 4 to the renderer's audio source, using the same
        /// table as mpegSetAudioData; unknown codes give None.
        /// </summary>
        public static SolneDor.IVS.Renderer.AudioSource GetAudioCodec(NewImageEventArgs newImageEventArgs)
        {
            byte[] twoBytes = new byte[2];
            twoBytes[0] = ((byte[])newImageEventArgs.ImageData)[4];
            Int16 codingType = BitConverter.ToInt16(twoBytes, 0);
            SolneDor.IVS.Renderer.AudioSource tmpSource;
            switch (codingType)
            {

                case (Int16)SolneDor.IVS.Globals.AudioCodec.G711A:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711A_law;
                        break;
                    }
                case (Int16)SolneDor.IVS.Globals.AudioCodec.G711U:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711u_law;
                        break;
                    }
                case (Int16)SolneDor.IVS.Globals.AudioCodec.G722:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711A_law;
                        break;
                    }
                case (Int16)SolneDor.IVS.Globals.AudioCodec.AAC_LC:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultAAC;
                        break;
                    }
                case (Int16)SolneDor.IVS.Globals.AudioCodec.HE_AAC:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultAAC;
                        break;
                    }
                case (Int16)SolneDor.IVS.Globals.AudioCodec.G726:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG726;
                        break;
                    }
                default:
                    {
                        tmpSource = SolneDor.IVS.Renderer.AudioSource.None;
                        break;
                    }
            }
            return tmpSource;
        }

        /// <summary>
        /// Video counterpart, using the same table as mpegSetImageData without touching
        /// _streamFormat. It is static, so a codec can be read without a control instance.
        /// </summary>
        public static VideoSource GetVideoCodec(NewImageEventArgs newImageEventArgs)
        {
            byte[] twoBytes = new byte[2];
            twoBytes[0] = ((byte[])newImageEventArgs.ImageData)[4];
            Int16 codingType = BitConverter.ToInt16(twoBytes, 0);
            VideoSource tmpSource;
            switch (codingType)
            {

                case (Int16)SolneDorMediaFormat.MPEG4_SIMPLE_PROFILE:
                    {
                        tmpSource = VideoSource.DefaultMPEG4;
                        break;
                    }

                case (Int16)SolneDorMediaFormat.MPEG4_ADVANCED_SIMPLE_PROFILE:
                    {
                        tmpSource = VideoSource.DefaultMPEG4;
                        break;
                    }

                case (Int16)SolneDorMediaFormat.H264_HIGH_PROFILE:
                    {
                        tmpSource = VideoSource.DefaultH264;
                        break;
                    }

                case (Int16)SolneDorMediaFormat.MPEG4_SEEIT_PROFILE:
                    {
                        tmpSource = VideoSource.DefaultMPEG4;
                        break;
                    }

                case (Int16)SolneDorMediaFormat.MPEG4_SEEIT_BP_PROFILE:
                    {
                        tmpSource = VideoSource.DefaultMPEG4;
                        break;
                    }
                default:
                    {
                        tmpSource = VideoSource.None;
                        break;
                    }
            }

            return tmpSource;
        }

        /// <summary>
        /// Pushes one audio sample to the decoder. Byte 4 holds the coding type, and byte 5 a rate
        /// value multiplied by 8, so 8 becomes 64. A zero rate falls back to a per-codec default.
        /// The frame length sits at offset 8 and the frame bytes start at 12.
        /// </summary>
        private void mpegSetAudioData(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (this.solneDorVideo1 == null)
                return;

            if (this.IsDisposed || this.Disposing)
                return;
            int headerLength = 0;
            try
            {
                Audiobuffer = (byte[])newImageEventArgs.ImageData;
                int size = Audiobuffer.Length;

                int imagewidth = SolneDor.IVS.Globals.Utilities.GetInt2(Audiobuffer, 0);
                int imageheight = SolneDor.IVS.Globals.Utilities.GetInt2(Audiobuffer, 2);
                byte[] twoBytes = new byte[2];
                twoBytes[0] = Audiobuffer[4];
                Int16 codingType = BitConverter.ToInt16(twoBytes, 0);
                byte[] twoBytes2 = new byte[2];
                twoBytes2[0] = Audiobuffer[5];
                Int16 bitrate = (Int16)(BitConverter.ToInt16(twoBytes2, 0) * 8);

                int ulFrameID = SolneDor.IVS.Globals.Utilities.GetInt4(Audiobuffer, 4);

                headerLength = SolneDor.IVS.Globals.Utilities.GetInt4(Audiobuffer, 8);

                // Example: a 100-byte buffer allows a frame length of at most 88.
                if (headerLength < 0 || headerLength > size - 12)
                {
                    DShowPicture.log.Error("DirectShowPicture mpegSetAudioData: invalid frame length: " + headerLength.ToString() + ", buffer size: " + size.ToString());
                    return;
                }

                AudiotempBuffer = new byte[headerLength];
                Array.Copy(Audiobuffer, 12, AudiotempBuffer, 0, headerLength);
                SolneDor.IVS.Renderer.AudioSource tmpSource;
                switch (codingType)
                {


                    case (Int16)SolneDor.IVS.Globals.AudioCodec.G711A:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711A_law;
                            if (bitrate == 0)
                                bitrate = 32;
                            break;
                        }
                    case (Int16)SolneDor.IVS.Globals.AudioCodec.G711U:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711u_law;
                            if (bitrate == 0)
                                bitrate = 64;
                            break;
                        }
                    case (Int16)SolneDor.IVS.Globals.AudioCodec.G722:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG711A_law;
                            if (bitrate == 0)
                                bitrate = 32;
                            break;
                        }
                    case (Int16)SolneDor.IVS.Globals.AudioCodec.AAC_LC:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultAAC;
                            if (bitrate == 0)
                                bitrate = 128;
                            break;
                        }
                    case (Int16)SolneDor.IVS.Globals.AudioCodec.HE_AAC:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultAAC;
                            if (bitrate == 0)
                                bitrate = 128;
                            break;
                        }
                    case (Int16)SolneDor.IVS.Globals.AudioCodec.G726:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.DefaultG726;
                            if (bitrate == 0)
                                bitrate = 64;
                            break;
                        }
                    default:
                        {
                            tmpSource = SolneDor.IVS.Renderer.AudioSource.None;
                            break;
                        }
                }
                this.solneDorVideo1.PushNewAudioSample(AudiotempBuffer, tmpSource, newImageEventArgs.FrameType, newImageEventArgs.TimeStamp, continueFrame, bitrate);
            }
            catch (System.Exception ex)
            {
                DShowPicture.log.Error("DirectShowPicture mpegSetAudioData; BufferSize:" + Audiobuffer.Length.ToString() + " FrameSize:" + headerLength.ToString() +" Exception: " + ex.Message + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Stores a tracking sample. In video mode the decoder receives it; otherwise it replaces
        /// LastTrackingDataSample for the still-image worker, which keeps only the newest sample.
        /// </summary>
        private void SetTrackingData(NewImageEventArgs newImageEventArgs)
        {
            if (this.solneDorVideo1 == null)
                return;

            if (this.IsDisposed || this.Disposing)
                return;

            try
            {
                if (this.MyLocalError != ErrorCode.OK)
                {
                    FireErrorEvent(new ErrorEventArgs(new Error(MyLocalError)));
                    return;
                }

                SolneDor.IVS.Renderer.SolneDorTrackingData td = new SolneDor.IVS.Renderer.SolneDorTrackingData();
                td.TimeStamp = newImageEventArgs.TimeStamp;
                td.TrackingData = (byte[])newImageEventArgs.ImageData;
                td.FrameType = (int)(newImageEventArgs.FrameType);
                if (this.mpegStreaming == true)
                {
                    this.solneDorVideo1.PushNewTrackingDataSample(td);
                }
                else
                {
                    this.LastTrackingDataSample = td;
                }
            }
            catch (System.Exception ex)
            {
                log.Error("DirectShowPicture SetTrackingData Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the frame size from JPEG bytes by walking the marker segments. It returns -1
        /// without touching width and height when the data does not start with FF D8. It returns 0
        /// when an FF C0 segment is found, and -2 after zeroing both when the walk ends first.
        /// Height is read at segment offset +5 and width at +7, both big-endian.
        /// </summary>
        public static int GetSizeFromJPEG(byte[] jpg, ref Int16 width, ref Int16 height)
        {
            if (jpg[0] != 0xFF || jpg[1] != 0xD8)
                return -1;
            int offset = 2;
            int fragment_length = 0;
            width = 0;
            height = 0;
            while (offset < jpg.Length)
            {
                if (jpg[offset] != 0xFF)
                    break;
                if (jpg[offset + 1] == 0xC0)
                {
                    height = (Int16)getInt2(jpg, offset + 5);
                    width = (Int16)getInt2(jpg, offset + 7);
                    return 0;
                }
                fragment_length = getInt2(jpg, offset + 2);
                // The segment length counts its own two bytes but not the marker, hence +2.
                // Example: FF E0 at offset 2 with length 16 moves the walk to offset 20.
                offset += fragment_length + 2;
            }
            return -2;
        }
        /// <summary>
        /// Big-endian 16-bit read: bytes 01 E0 give 1*256 + 224 = 480.
        /// </summary>
        public static int getInt2(byte[] b, int offset)
        {
            byte b1 = b[offset];
            byte b2 = b[offset + 1];
            int i = b1 * 256 + b2;

            return i;
        }

        /// <summary>
        /// Feeds a JPEG frame to the decoder as DefaultMJPEG. The 640x480 defaults survive only
        /// when the data lacks the JPEG start marker; a JPEG whose size segment is not found ends
        /// at 0 and is rejected. Error recovery follows mpegSetImageData: skip the switch while the
        /// decoder reports errors, and switch once a push succeeds and the errors clear.
        /// </summary>
        private void jpegSetImageDataDS(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (this.solneDorVideo1 == null)
                return;

            if (this.IsDisposed || this.Disposing)
                return;

            try
            {
                if (this.MyLocalError != ErrorCode.OK)
                {
                    FireErrorEvent(new ErrorEventArgs(new Error(MyLocalError)));
                    return;
                }

                bool localErrorOccurred = this.solneDorVideo1.MyVideoError != ErrorCode.OK || this.solneDorVideo1.MyAudioError != ErrorCode.OK;

                Videobuffer = newImageEventArgs.ImageData as byte[];
                Int16 imagewidth = 640;
                Int16 imageheight = 480;
                // The return value is not needed, because a size of 0 is caught by the resolution
                // check below.
                GetSizeFromJPEG(Videobuffer, ref imagewidth, ref imageheight);

                if (imagewidth <= 0 || imageheight <= 0)
                {
                    log.Error("jpegSetImageDataDS: invalid image resolution: " + imagewidth.ToString() + ", " + imageheight.ToString());
                    return;
                }

                if (!localErrorOccurred)
                {
                    switchToDirectShow(imagewidth, imageheight, VideoSource.DefaultMJPEG, newImageEventArgs.TimeStamp);
                    if (jpegStreaming)
                    {
                        log.Error("jpegSetImageDataDS: switching to mjpeg(directShow) didn't work -> forget the image");
                        return;
                    }
                }

                SolneDor.IVS.Globals.SolneDorFrameData frame = new SolneDor.IVS.Globals.SolneDorFrameData();
                frame.TimeStamp = newImageEventArgs.TimeStamp;
                frame.FrameData = Videobuffer;
                frame.FrameType = newImageEventArgs.FrameType;
                frame.Imagewidth = imagewidth;
                frame.Imageheight = imageheight;
                frame.Continue = continueFrame;
                frame.VideoSource = VideoSource.DefaultMJPEG;

                ErrorCode pushResult = this.solneDorVideo1.PushNewVideoSample(frame, this.MyImageEffects);
                if (pushResult == ErrorCode.OK && localErrorOccurred &&
                    this.solneDorVideo1.MyAudioError == ErrorCode.OK && this.solneDorVideo1.MyVideoError == ErrorCode.OK)
                {
                    switchToDirectShow(imagewidth, imageheight, VideoSource.DefaultMJPEG, newImageEventArgs.TimeStamp);
                    if (jpegStreaming)
                    {
                        log.Error("jpegSetImageDataDS: switching to mjpeg(directShow) didn't work -> forget the image");
                        return;
                    }
                }
                this.RefreshSelection();
            }
            catch (System.Exception ex)
            {
                log.Error("DirectShow jpegSetImageDataDS Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same as jpegSetImageDataDS but tags frames as VideoSource.MxPEG. A change between the
        /// two formats therefore counts as a new source, and switchToDirectShow re-initialises the
        /// decoder.
        /// </summary>
        private void MxPegSetImageDataDS(NewImageEventArgs newImageEventArgs, bool continueFrame)
        {
            if (this.solneDorVideo1 == null)
                return;

            if (this.IsDisposed || this.Disposing)
                return;

            try
            {
                if (this.MyLocalError != ErrorCode.OK)
                {
                    FireErrorEvent(new ErrorEventArgs(new Error(MyLocalError)));
                    return;
                }

                bool localErrorOccurred = this.solneDorVideo1.MyVideoError != ErrorCode.OK || this.solneDorVideo1.MyAudioError != ErrorCode.OK;

                Videobuffer = newImageEventArgs.ImageData as byte[];
                Int16 imagewidth = 640;
                Int16 imageheight = 480;
                GetSizeFromJPEG(Videobuffer, ref imagewidth, ref imageheight);

                if (imagewidth <= 0 || imageheight <= 0)
                {
                    log.Error("jpegSetImageDataDS: invalid image resolution: " + imagewidth.ToString() + ", " + imageheight.ToString());
                    return;
                }

                if (!localErrorOccurred)
                {
                    switchToDirectShow(imagewidth, imageheight, VideoSource.MxPEG, newImageEventArgs.TimeStamp);
                    if (jpegStreaming)
                    {
                        log.Error("jpegSetImageDataDS: switching to mjpeg(directShow) didn't work -> forget the image");
                        return;
                    }
                }

                SolneDor.IVS.Globals.SolneDorFrameData frame = new SolneDor.IVS.Globals.SolneDorFrameData();
                frame.TimeStamp = newImageEventArgs.TimeStamp;
                frame.FrameData = Videobuffer;
                frame.FrameType = newImageEventArgs.FrameType;
                frame.Imagewidth = imagewidth;
                frame.Imageheight = imageheight;
                frame.Continue = continueFrame;
                frame.VideoSource = VideoSource.MxPEG;

                ErrorCode pushResult = this.solneDorVideo1.PushNewVideoSample(frame, this.MyImageEffects);
                if (pushResult == ErrorCode.OK && localErrorOccurred &&
                    this.solneDorVideo1.MyAudioError == ErrorCode.OK && this.solneDorVideo1.MyVideoError == ErrorCode.OK)
                {
                    switchToDirectShow(imagewidth, imageheight, VideoSource.MxPEG, newImageEventArgs.TimeStamp);
                    if (jpegStreaming)
                    {
                        log.Error("jpegSetImageDataDS: switching to mjpeg(directShow) didn't work -> forget the image");
                        return;
                    }
                }
                this.RefreshSelection();
            }
            catch (System.Exception ex)
            {
                log.Error("DirectShow jpegSetImageDataDS Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Still-image effects worker, running on its own thread until doJPEGImageEffectsActive is
        /// cleared. With tracking overlays on a selected view, it dequeues frames from
        /// mySyncdImageBuffer, waiting until LastTrackingDataSample is not older than the oldest
        /// frame or the queue passes its limit. Otherwise it picks up niea whenever its timestamp
        /// changes. Each chosen frame gets overlays, privacy blurring, the static mask and
        /// dewarping in that order, then goes to the image callback and the picture box.
        /// </summary>
        public void doJPEGImageEffects()
        {
            // Timestamp of the last frame taken from niea, so the same frame is not processed
            // twice.
            long lastTimestamp = 0;
            while (this.doJPEGImageEffectsActive)
            {
                if ((this._ShowRules || this._ShowTrackingData) && this.Selected)
                {
                    if (this.mySyncdImageBuffer == null || this.mySyncdImageBuffer.Count == 0)
                    {
                        Thread.Sleep(20);
                        continue;
                    }

                    // Live video with no tracking data yet: poll every 10 ms. If the queue passes
                    // its limit, its oldest frame is shown without overlays.
                    if (!this.IsArchiveVideo && this.LastTrackingDataSample.TrackingData == null)
                    {
                        while (this.LastTrackingDataSample.TrackingData == null && (this._ShowRules || this._ShowTrackingData) && this.Selected)
                        {
                            Thread.Sleep(10);
                            if (this.mySyncdImageBuffer.Count > this.mySyncdImageBufferMax)
                            {
                                log.Error("No Trackingdata in Samplehandler, but Imagebuffer full, display anyway");
                                this.niea = (NewImageEventArgs)this.mySyncdImageBuffer[0];
                                lock (this.mySyncdImageBuffer.SyncRoot)
                                {
                                    this.mySyncdImageBuffer.RemoveAt(0);
                                }
                                break;
                            }
                        }
                    }
                    else if (((NewImageEventArgs)this.mySyncdImageBuffer[0]).TimeStamp > this.LastTrackingDataSample.TimeStamp)
                    {
                        bool bufferOverflow = false;
                        while (!this.IsArchiveVideo && this.mySyncdImageBuffer.Count > 0 &&
                               ((NewImageEventArgs)this.mySyncdImageBuffer[0]).TimeStamp > this.LastTrackingDataSample.TimeStamp &&
                               (this._ShowRules || this._ShowTrackingData) && this.Selected)
                        {
                            Thread.Sleep(20);
                            log.Debug("Trackingdata in Samplehandler does not match Video Timestamp, waiting for new Trackingdata");
                            if (this.mySyncdImageBuffer.Count > this.mySyncdImageBufferMax)
                            {
                                log.Warn("Trackingdata in Samplehandler does not match Video Timestamp, but Imagebuffer full, display Videodata anyway");
                                this.niea = (NewImageEventArgs)this.mySyncdImageBuffer[0];
                                lock (this.mySyncdImageBuffer.SyncRoot)
                                {
                                    this.mySyncdImageBuffer.RemoveAt(0);
                                }
                                bufferOverflow = true;
                                break;
                            }
                        }
                        if (!bufferOverflow)
                        {
                            if (this.mySyncdImageBuffer.Count <= 0)
                                continue;
                            this.niea = (NewImageEventArgs)this.mySyncdImageBuffer[0];
                            lock (this.mySyncdImageBuffer.SyncRoot)
                            {
                                this.mySyncdImageBuffer.RemoveAt(0);
                            }
                        }
                    }
                    else
                    {
                        // The tracking sample is at least as new as the frame, so the frame is
                        // taken at once.
                        this.niea = (NewImageEventArgs)this.mySyncdImageBuffer[0];
                        lock (this.mySyncdImageBuffer.SyncRoot)
                        {
                            this.mySyncdImageBuffer.RemoveAt(0);
                        }
                    }
                }
                else if (this.niea == null || this.niea.TimeStamp == lastTimestamp)
                {
                    // Without tracking sync, the worker waits 20 ms when there is no frame or the
                    // frame was already shown.
                    Thread.Sleep(20);
                    continue;
                }

                // Reached after a tracking wait that ended without setting a frame.
                if (this.niea == null)
                {
                    Thread.Sleep(20);
                    continue;
                }

                lastTimestamp = this.niea.TimeStamp;
                // The effect steps below may replace timg with new bitmaps.
                this.timg = this.niea.ImageData as Bitmap;

                if ((this._ShowTrackingData || this._ShowRules || this._ShowCounts) && this.Selected && this.LastTrackingDataSample.TrackingData != null)
                {
                    if (this.LastTrackingDataSample.TrackingData.Length > 0)
                    {
                        // Built once per control from all VideoAnalysis entities. Only rules with
                        // a UniqueID above 0 are added, and those IDs must be distinct, because
                        // Hashtable.Add rejects a key it already holds.
                        if (this.analyticsRuleHash == null)
                        {
                            this.analyticsRuleHash = new Hashtable();
                            List<IEntity> analyses = null;
                            CoreServiceHelper.GetEntitiesByType(EntityType.VideoAnalysis, out analyses);
                            if (analyses != null)
                            {
                                foreach (IEntity entity in analyses)
                                {
                                    VideoAnalysis analysis = (VideoAnalysis)entity;
                                    foreach (VideoAnalysisRule rule in analysis.Rules)
                                    {
                                        if (rule.UniqueID > 0)
                                            this.analyticsRuleHash.Add(rule.UniqueID, rule.ruleName);
                                    }
                                }
                            }
                        }
                        // Draws the overlays into timg in place, using the newest tracking sample
                        // and the rule names.
                        SolneDor.IVS.Globals.TrackingData.ApplyTrackingDataMoreInPlace(ref this.timg, this.LastTrackingDataSample.TrackingData, this._ShowRules, this._ShowShowClassification, this._ShowTrackingData, this._ShowCounts, this._ShowSymbolic, this.analyticsRuleHash);
                        log.Debug("Trackingdata Applied to Videodata, Image Timestamp: " + TimeUtils.LongToDateTime(this.niea.TimeStamp).ToString() + ":" + TimeUtils.LongToDateTime(this.niea.TimeStamp).Millisecond.ToString()
                            + " TrackinData Timestamp: " + TimeUtils.LongToDateTime(this.LastTrackingDataSample.TimeStamp).ToString() + ":" + TimeUtils.LongToDateTime(this.LastTrackingDataSample.TimeStamp).Millisecond.ToString());
                    }
                    else
                    {
                        log.Debug("Trackingdata Size = 0 bytes, no trackingdata applied");
                    }
                }

                // The three privacy modes can stack. Each reads MyPrivacyMaskCopyForJPEG, whose
                // static bytes match the still-image size.
                if ((this.MyImageEffects & ImageEffectsFlags.PrivacyMaskMovingObjects) > 0)
                {
                    if (this.myImaging == null)
                        this.myImaging = new PrMatrixRGB();
                    this.timg = this.myImaging.BlurMotionOptimized(this.timg, this.niea.TimeStamp, this.MyPrivacyMaskCopyForJPEG);
                }

                if ((this.MyImageEffects & ImageEffectsFlags.PrivavyMaskOfficeMode) > 0)
                {
                    if (this.myImaging == null)
                        this.myImaging = new PrMatrixRGB();
                    if (this.timg != null)
                        this.timg = this.myImaging.BlurMotionOptimizedOffice(this.timg, this.niea.TimeStamp, this.MyPrivacyMaskCopyForJPEG);
                }

                if ((this.MyImageEffects & ImageEffectsFlags.PrivacyMaskStaticMode) > 0 && this.MyPrivacyMaskCopyForJPEG != null)
                {
                    // Static mask bytes come three per pixel, so a 640x480 frame needs 921600. Any
                    // other length recomputes the mask from MyPrivacyMask for this frame's size.
                    if (this.MyPrivacyMaskCopyForJPEG.StaticMaskByteArray.Length != this.timg.Width * (this.timg.Height * 3))
                        this.MyPrivacyMaskCopyForJPEG.StaticMaskByteArray = RegionSelectionForm.CalculateMask(this.MyPrivacyMask.StaticAreas, this.timg.Width, this.timg.Height, false, true);
                    if (this.timg != null)
                        this.timg = PrMatrixRGB.ApplyStaticMask(this.timg, this.MyPrivacyMaskCopyForJPEG);
                }

                // Dewarping replaces timg with the dewarped view.
                if (this.MyDewarping.Enabled)
                    this.DoDewarpingForJPEG(ref this.timg);

                // Frames are delivered only while no local error is set. The callback receives the
                // processed pixels together with the static areas of MyPrivacyMask.
                if (this.MyLocalError == ErrorCode.OK)
                {
                    if (this.MyAddImageArrayCallback != null)
                    {
                        MyAddImageArrayCallback(ImageHelperClass.ImageToArray(this.timg), this.timg.Width, this.timg.Height, this.niea.TimeStamp, false, this.MyPrivacyMask.StaticAreas);
                    }
                    if (!this.InitAsService && this.timg != null)
                        this.SetImageInvoke(this.timg, this.JPEGinterpolatedPictureBox);
                }
            }
        }

        /// <summary>
        /// Turns each privacy-mask mode bit into the matching effect flag, set only while the mask
        /// is enabled, so a disabled mask clears all three.
        /// </summary>
        private void SetImageEffectsFlagsFromPrivacyMask()
        {
            if ((this.MyPrivacyMask.Mode & PrivacyMaskMode.MovingObjects) == PrivacyMaskMode.MovingObjects && this.MyPrivacyMask.Enabled)
                this.PrivacyMaskMovingObjects = true;
            else
                this.PrivacyMaskMovingObjects = false;

            if ((this.MyPrivacyMask.Mode & PrivacyMaskMode.OfficeMode) == PrivacyMaskMode.OfficeMode && this.MyPrivacyMask.Enabled)
                this.PrivavyMaskOfficeMode = true;
            else
                this.PrivavyMaskOfficeMode = false;

            if ((this.MyPrivacyMask.Mode & PrivacyMaskMode.Static) == PrivacyMaskMode.Static && this.MyPrivacyMask.Enabled)
                this.PrivacyMaskStaticMode = true;
            else
                this.PrivacyMaskStaticMode = false;
        }

        /// <summary>
        /// Pixel format codes for the native IV dewarping interface, numbered from 0 in this order.
        /// </summary>
        public enum IVColorFormat
        {
            E_RGB_16 = 0,
            E_RGB_24,
            E_RGB_32,
            E_RGB_16_STD,
            E_RGB_24_STD,
            E_RGB_32_STD,
            E_YUV_YV12,
            E_YUV_IYUV,
            E_YUV_I420,
            E_YUV_YV12_STD,
            E_YUV_IYUV_STD,
            E_YUV_I420_STD,
            E_YUV_UYVY,
            E_YUV_YUYV,
            E_YUV_YVYU,
            E_YUV_YUY2,
            E_YUV_UYVY_STD,
            E_YUV_YUYV_STD,
            E_YUV_YVYU_STD,
            E_YUV_YUY2_STD
        };
        public enum IVCoordinates
        {
            E_COOR_ABSOLUTE = 0,
            E_COOR_RELATIVE
        };
        public enum IVErrorCode
        {
            E_ERR_OK = 0,                   // No error
            E_ERR_OUTOFMEMORY,              // Internal failure while allocating working memory
            E_ERR_NOBUFFER,                 // Input buffer or output buffer not allocated (zero size)
            E_ERR_VTYPEINVALID,             // Valid video type values are restricted to 0..7
            E_ERR_CPOSINVALID,              // Valid coordinates system are restricted to 0..1
            E_ERR_COLORINVALID,             // Valid color format are restricted to 0..19
            E_ERR_IBUFINVALID,              // Input buffer pointer is zero
            E_ERR_OBUFINVALID,              // Output buffer pointer is zero
            E_ERR_INDEXINVALID,             // Valid view numbers are restricted to 0..3
            E_ERR_NOTINITALIZED,            // DeWarper uninitialized!
            E_ERR_NOTPANOMORPH,             // Attempted to get Panomorph view but no view was running!
        }

        /// <summary>
        /// Native buffer descriptor for the IV interface. It is byte-packed: six 32-bit fields
        /// followed by a pointer to the pixel data, so the field order and types must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct ImmerVisionVideo_Buffer
        {
            public uint width;
            public uint height;
            public uint frameX;
            public uint frameY;
            public uint frameWidth;
            public uint frameHeight;

            public unsafe void* data;
        }

        #endregion

        #region GE Methods

        /// <summary>
        /// Starts the dewarping loop thread on first use and asks it for a redraw. Repeated
        /// triggers before the loop runs collapse into one redraw.
        /// </summary>
        private void TriggerReDewarping()
        {
            if (this.DewarpingThread == null)
            {
                DewarpingThread = new Thread(new ThreadStart(this.ReDewarpingThreadLoop));
                DewarpingThread.Start();
            }
            TriggerNewDewarping = true;
        }

        /// <summary>
        /// Same as TriggerReDewarping, but requests the source-size render that GetImage waits for.
        /// </summary>
        private void TriggerScreenshot()
        {
            if (this.DewarpingThread == null)
            {
                DewarpingThread = new Thread(new ThreadStart(this.ReDewarpingThreadLoop));
                DewarpingThread.Start();
            }
            TriggerScreenShot = true;
        }

        /// <summary>
        /// Polls every 50 ms until AbortDewarpingThread is set. A redraw uses the control size as
        /// its destination and pushes the result to whichever surface is active. It is skipped when
        /// MyWarpedSample does not hold a full width*height*3 frame, for example 921600 bytes for
        /// 640x480. A screenshot renders at source size, then clears TriggerScreenShot to release
        /// GetImage.
        /// </summary>
        private void ReDewarpingThreadLoop()
        {
            while (this.AbortDewarpingThread == false)
            {
                if (this.TriggerNewDewarping)
                {
                    TriggerNewDewarping = false;
                    if (MyWarpedSample.Length != LastImageWidth * LastImageHeight * 3)
                        continue;

                    this.DoDewarping(LastImageWidth, LastImageHeight);
                    // Holding the dewarped-sample lock keeps dewarpingSetImageData and
                    // DoDewarpingForJPEG from converting the buffer at the same time.
                    lock (this.MyDewarpedSampleLock)
                    {
                        if (this.jpegStreaming)
                            SetImageInvoke(ImageHelperClass.ArrayToImage(ref MyDewarpedSample, DewarpingDestinationWidth, DewarpingDestinationHeight), this.JPEGinterpolatedPictureBox);
                        if (this.mpegStreaming)
                            SetImageInvoke(ImageHelperClass.ArrayToImage(ref MyDewarpedSample, DewarpingDestinationWidth, DewarpingDestinationHeight), this.solneDorVideo1);
                    }
                }
                else if (this.TriggerScreenShot == true)
                {
                    // Rendering at source size lets GetImage read the result at LastImageWidth by
                    // LastImageHeight.
                    this.DoDewarping(LastImageWidth, LastImageHeight, LastImageWidth, LastImageHeight);
                    this.TriggerScreenShot = false;
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The destination size is the control's current Width and Height.
        /// </summary>
        private void DoDewarping(int videowidth, int videoheight)
        {
            this.DoDewarping(videowidth, videoheight, this.Width, this.Height);
        }

        /// <summary>
        /// Wheel zoom. Without a dewarping callback, the decoder's graph zooms natively. Otherwise
        /// the GE_* view scrolls or the IV zoom delta is stored, and a redraw is triggered.
        /// </summary>
        public void dewarping_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.MyDewarping.Enabled)
            {
                if (MyDewarping.DewarpingCallback == null)
                {
                    if (this.solneDorVideo1 != null)
                        if (this.solneDorVideo1.myVideoGraph != null)
                        {
                            this.solneDorVideo1.myVideoGraph.RelativeZoom(e.Delta);
                        }
                }

                else
                {
                    if (this.GE_View_Interface != null)
                    {
                        this.GE_View_Interface.MouseWheelScroll(e.Delta);
                        this.TriggerReDewarping();
                    }
                    if (this.IVCameraInterface != null)
                    {
                        this.IVZoomDelta = e.Delta;
                        this.TriggerReDewarping();
                    }
                }
            }
        }

        /// <summary>
        /// Mouse-move pan and tilt. Coordinates are mapped from the dewarped view to source pixels
        /// by dividing by destination/source: a 1280-wide view of a 640-wide source gives ratioX 2,
        /// so x 400 becomes 200. The IV path records the point only while the left button is held.
        /// </summary>
        public void dewarping_RelativePT(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.MyDewarping.Enabled)
            {
                float ratioY = (float)DewarpingDestinationHeight / (float)LastImageHeight;
                float ratioX = (float)DewarpingDestinationWidth / (float)LastImageWidth;
                int xreal = (int)((e.X / ratioX));
                int yreal = (int)((e.Y / ratioY));
                if (MyDewarping.DewarpingCallback == null)
                {
                    if (this.solneDorVideo1 != null)
                        if (this.solneDorVideo1.myVideoGraph != null)
                        {
                            this.solneDorVideo1.myVideoGraph.RelativePT(e.X, e.Y);
                        }
                }
                else
                {
                    if (this.GE_View_Interface != null)
                    {
                        this.GE_View_Interface.MouseMoved(e.X, e.Y);
                        this.TriggerReDewarping();
                    }
                    else if (this.IVCameraInterface != null)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            this.IVMouseMoveX = xreal;
                            this.IVMouseMoveY = yreal;
                            this.TriggerReDewarping();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag. For the IV path, it records the start point and picks the view: 1
        /// normally, and in quad layout 1 to 4 by quadrant of the output buffer (top-left 1,
        /// top-right 2, bottom-left 3, bottom-right 4).
        /// </summary>
        public void dewarping_MouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.MyDewarping.Enabled)
            {
                float ratioY = (float)DewarpingDestinationHeight / (float)LastImageHeight;
                float ratioX = (float)DewarpingDestinationWidth / (float)LastImageWidth;
                int xreal = (int)((e.X / ratioX));
                int yreal = (int)((e.Y / ratioY));
                if (MyDewarping.DewarpingCallback == null)
                {
                    if (this.solneDorVideo1 != null)
                        if (this.solneDorVideo1.myVideoGraph != null)
                        {
                            this.solneDorVideo1.myVideoGraph.MouseDown(e.X, e.Y, e.Button == MouseButtons.Left);
                        }
                }
                else
                {
                    if (this.GE_View_Interface != null && e.Button == MouseButtons.Left)
                    {
                        this.GE_View_Interface.LMBChanged((byte)1, e.X, e.Y);
                    }
                    else if (this.IVCameraInterface != null)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            this.IVMouseDownX = xreal;
                            this.IVMouseDownY = yreal;
                            this.IVMouseMoveX = xreal;
                            this.IVMouseMoveY = yreal;
                            ViewNumber = 1;
                            if (MyDewarping.DewarpingType == DewarpingType.ImmerVisionQuad)
                            {
                                if (this.IVMouseDownY >= (this.IVOutputBuffer.height / 2))
                                    ViewNumber += 2;
                                if (this.IVMouseDownX >= this.IVOutputBuffer.width / 2)
                                    ViewNumber += 1;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a drag on the native graph or the GE_* view; the IV path has no release step.
        /// </summary>
        public void dewarping_MouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.MyDewarping.Enabled)
            {
                if (MyDewarping.DewarpingCallback == null)
                {
                    if (this.solneDorVideo1 != null)
                        if (this.solneDorVideo1.myVideoGraph != null)
                        {
                            this.solneDorVideo1.myVideoGraph.MouseUp(e.X, e.Y);
                        }
                }
                else
                {
                    if (this.GE_View_Interface != null)
                    {
                        this.GE_View_Interface.LMBChanged((byte)0, e.X, e.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the configured options and adds the current pan, tilt and zoom from whichever
        /// dewarping interface exists; the IV path reads view 1. Errors are logged, and the options
        /// are returned without a position.
        /// </summary>
        public override VsDewarping GetDewarpingOptions()
        {
            VsDewarping dewarping = new VsDewarping(this.MyDewarping.Enabled, this.MyDewarping.DewarpingType, this.MyDewarping.DewarpingOrientation);
            dewarping.Manufacturer = this.MyDewarping.Manufacturer;

            try
            {
                if (this.GE_View_Interface != null)
                {
                    float pan = 0.0f;
                    float tilt = 0.0f;
                    float zoom = 0.0f;
                    this.GE_View_Interface.GetPTZ(ref pan, ref tilt, ref zoom);
                    dewarping.DewarpingPosition = new DewarpingPosition(pan, tilt, zoom);
                }
                else if (this.IVCameraInterface != null)
                {
                    float pan = 0.0f;
                    float tilt = 0.0f;
                    float zoom = 0.0f;

                    unsafe
                    {
                        this.IVCameraInterface.GetPosition(&pan, &tilt, &zoom, 1u);
                    }

                    dewarping.DewarpingPosition = new DewarpingPosition(pan, tilt, zoom);
                }

            }
            catch (System.Exception ex)
            {
                DShowPicture.log.Error("Exception in GetDewarpingOptions:" + ex.Message + ex.StackTrace);
            }


            return dewarping;
        }

        /// <summary>
        /// Copies orientation, position and type into the current settings. Enabled and
        /// Manufacturer are left unchanged, and nothing happens when there are no settings.
        /// </summary>
        public override void SetDewarpingOptions(VsDewarping MyDewarpingOptions)
        {
            if (this.MyDewarping != null)
            {
                this.MyDewarping.DewarpingOrientation = MyDewarpingOptions.DewarpingOrientation;
                this.MyDewarping.DewarpingPosition = MyDewarpingOptions.DewarpingPosition;
                this.MyDewarping.DewarpingType = MyDewarpingOptions.DewarpingType;
            }
        }

        /// <summary>
        /// Forces a collection at most once per second across all controls. A call 800 ms after the
        /// last collection does nothing, while one after 1200 ms collects and moves the mark.
        /// </summary>
        private static void DewarpingGCCollect()
        {
            DateTime now = DateTime.Now;
            if (now - LastGCCollect > new TimeSpan(0, 0, 0, 0, 1000))
            {
                LastGCCollect = now;
                GC.Collect();
            }
        }

        #endregion

        #region Public Methods
        private delegate Image GetImageDelegate();

        /// <summary>
        /// Returns a snapshot of the displayed image. With callback dewarping, it requests a
        /// screenshot and polls every 100 ms until the loop clears the flag or about 3.1 s pass (31
        /// sleeps push timeout past 3000). It then converts MyDewarpedSample at the last source
        /// size. Otherwise the active surface supplies the image, and with neither mode active it
        /// returns null.
        /// </summary>
        public override Image GetImage()
        {

            if (this.MyDewarping != null && this.MyDewarping.Enabled && this.MyDewarping.DewarpingCallback != null && MyDewarpedSample.Length > 0)
            {
                this.TriggerScreenshot();
                int timeout = 0;
                while (this.TriggerScreenShot == true)
                {
                    Thread.Sleep(100);
                    timeout += 100;
                    if (timeout > 3000)
                        break;
                }
                return ImageHelperClass.ArrayToImage(ref MyDewarpedSample, LastImageWidth, LastImageHeight);
            }

            if (jpegStreaming)
            {
                return jpegGetImage();
            }
            else if (mpegStreaming)
            {
                return mpegGetImage();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when there is no image and a 1x1 bitmap while the waiting animation is
        /// shown. Otherwise it returns a clone, so the caller owns its copy while the box keeps
        /// replacing its own.
        /// </summary>
        private Image jpegGetImage()
        {
            if (this.JPEGinterpolatedPictureBox.Image == null)
                return null;

            if (SolneDor.IVS.Globals.Utilities.InvokeRequired)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("[DirectShowPictureBox.jpegGetImage] InvokeRequired");
                }
                return (Image)SolneDor.IVS.Globals.Utilities.Invoke(new GetImageDelegate(this.jpegGetImage), new object[0]);
            }
            else
            {
                if ((string)this.JPEGinterpolatedPictureBox.Image.Tag == "Wartebildchen")
                    return new Bitmap(1, 1);
                Image tmpImage = (Image)this.JPEGinterpolatedPictureBox.Image.Clone();
                return tmpImage;
            }
        }

        private Image mpegGetImage()
        {
            return this.getDirectShowImage();

        }

        /// <summary>
        /// Clears StopDisplaying and shows the waiting animation again on whichever surface was
        /// active; in still-image mode the decoder is paused.
        /// </summary>
        public override void Restart()
        {
            this.StopDisplaying = false;
            if (this.mpegStreaming == true)
            {
                if (this.InitAsService == false)
                {
                    this.solneDorVideo1.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
                    this.solneDorVideo1.BackgroundImage = DShowPicture.SolneDorBackgroundImage;
                    this.JPEGinterpolatedPictureBox.Image = null;
                    this.JPEGinterpolatedPictureBox.BackgroundImage = null;
                    base.HideErrorImage();
                    this.solneDorVideo1.Visible = true;
                    this.JPEGinterpolatedPictureBox.Visible = false;
                    this.solneDorVideo1.BringToFront();
                }
            }
            if (this.jpegStreaming == true)
            {
                if (this.InitAsService == false)
                {
                    this.JPEGinterpolatedPictureBox.Image = global::SolneDor.IVS.CyreRixs.Properties.Resources.Streifen_Ani2;
                    this.JPEGinterpolatedPictureBox.BackgroundImage = DShowPicture.SolneDorBackgroundImage;
                    this.solneDorVideo1.Image = null;
                    this.solneDorVideo1.BackgroundImage = null;
                    base.HideErrorImage();
                    this.solneDorVideo1.Pause();
                    this.solneDorVideo1.Visible = false;
                    this.JPEGinterpolatedPictureBox.Visible = true;
                    this.JPEGinterpolatedPictureBox.BringToFront();
                }
            }
        }

        /// <summary>
        /// Full stop: clears both surfaces, hides the error image and forgets the frame size, so
        /// the next frame counts as a size change.
        /// </summary>
        public override void Stop()
        {
            this.StopWithError();
            base.HideErrorImage();
            LastImageWidth = -1;
            LastImageHeight = -1;
        }

        /// <summary>
        /// Stops the decoder and disposes both surfaces' images. It leaves any error image visible
        /// and keeps the last size.
        /// </summary>
        public override void StopWithError()
        {
            ignoreLeadingPFrames = true;

            if (this.JPEGinterpolatedPictureBox.Image != null)
            {
                this.JPEGinterpolatedPictureBox.Image.Dispose();
            }
            this.JPEGinterpolatedPictureBox.Image = null;
            this.JPEGinterpolatedPictureBox.BackgroundImage = null;

            if (this.solneDorVideo1 != null)
            {
                this.solneDorVideo1.Stop(false, false);
                if (this.solneDorVideo1.Image != null)
                {
                    this.solneDorVideo1.Image.Dispose();
                }
                this.solneDorVideo1.Image = null;
                this.solneDorVideo1.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Stops displaying unless the mask is enabled with Mode exactly MovingObjects, in which
        /// case frames keep flowing.
        /// </summary>
        public override void StopDisplayingEx()
        {
            if ((this.PrivacyMask.Enabled == false) ||
                (((this.PrivacyMask.Mode != PrivacyMaskMode.MovingObjects))))
            {
                StopDisplaying = true;
                this.Stop();
            }
        }

        /// <summary>
        /// Stops the decoder with its second flag set and forgets the frame size, but leaves the
        /// displayed images in place.
        /// </summary>
        public override void StopEx()
        {
            if (this.solneDorVideo1 == null)
                return;

            ignoreLeadingPFrames = true;

            this.solneDorVideo1.Stop(false, true);

            LastImageWidth = -1;
            LastImageHeight = -1;
        }

        /// <summary>
        /// Clears the decoder buffers in video mode, and drops the stored tracking data so that the
        /// worker waits for fresh data.
        /// </summary>
        public override void ClearBuffers()
        {
            if (this.mpegStreaming && this.solneDorVideo1 != null)
                this.solneDorVideo1.ClearBuffers();
            LastTrackingDataSample.TrackingData = null;
        }

        /// <summary>
        /// Writes the current image of the active surface. Any mode other than still-image saves
        /// the decoder frame as JPEG.
        /// </summary>
        public override void Save(System.IO.Stream stream)
        {
            if (this.jpegStreaming)
            {
                jpegSave(stream);
            }
            else
            {
                mpegSave(stream);
            }
        }

        private void jpegSave(System.IO.Stream stream)
        {
            if (this.JPEGinterpolatedPictureBox == null)
                return;

            // The image keeps its original format.
            this.JPEGinterpolatedPictureBox.Image.Save(stream, this.JPEGinterpolatedPictureBox.Image.RawFormat);
        }

        private void mpegSave(System.IO.Stream stream)
        {
            Image myImage = getDirectShowImage();
            // When no decoded frame is available, a 1x1 bitmap is saved.
            myImage.Save(stream, ImageFormat.Jpeg);
        }

        /// <summary>
        /// Overlay controls are hosted by the still-image box.
        /// </summary>
        public override void AddControl(Control ctrl)
        {
            JPEGinterpolatedPictureBox.Controls.Add(ctrl);
        }

        public override void RemoveControl(Control ctrl)
        {
            JPEGinterpolatedPictureBox.Controls.Remove(ctrl);
        }

        /// <summary>
        /// Resets the decoder's frame timing for single stepping, then clears buffers.
        /// </summary>
        public void SignalSingleStep()
        {
            if (this.solneDorVideo1 != null)
                if (this.solneDorVideo1.myVideoGraph != null)
                    if (this.solneDorVideo1.myVideoGraph.MyImageHandler != null)
                        if (this.solneDorVideo1.myVideoGraph.MyImageHandler.MyDeltaTimeNormalizer != null)
                            solneDorVideo1.myVideoGraph.MyImageHandler.MyDeltaTimeNormalizer.Reset();
            this.ClearBuffers();

        }

        /// <summary>
        /// Replaces the mask. The recomputation happens on the next switchToJPEG or
        /// switchToDirectShow.
        /// </summary>
        public void SetPrivacyMask(SolneDor.IVS.Globals.VsPrivacyMask MyMask)
        {
            this.MyPrivacyMask = MyMask;
            this.bReCalculatePrivacyMask = true;
        }

        /// <summary>
        /// Stores the callback and hands it to the decoder, so decoded frames and still frames both
        /// reach it.
        /// </summary>
        public override void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack)
        {
            this.MyAddImageArrayCallback = MyCallBack;
            if (this.solneDorVideo1 != null)
            {
                this.solneDorVideo1.MyAddImageArrayCallback = this.MyAddImageArrayCallback;
                this.solneDorVideo1.SetNewImageCallback(this.MyAddImageArrayCallback);
            }
        }

        #endregion


        /// <summary>
        /// Passes through to the decoder; a new Timeshift is returned when there is no decoder.
        /// </summary>
        public Timeshift Timeshift
        {
            get
            {
                if (this.solneDorVideo1 != null)
                {
                    return this.solneDorVideo1.Timeshift;
                }
                else
                    return new Timeshift();
            }

            set
            {
                if (this.solneDorVideo1 != null)
                    this.solneDorVideo1.Timeshift = value;
            }
        }

        /// <summary>
        /// Applies mute or volume from the audio settings; -1 is the muted value here.
        /// </summary>
        public override void OnAudioChanged(object sender, EventArgs e)
        {
            if (this.MyAudioSettings != null)
            {
                if (this.MyAudioSettings.Mute)
                    this.solneDorVideo1.SetVolume(-1);
                else
                    this.solneDorVideo1.SetVolume(this.MyAudioSettings.Volume);
            }
        }
        /// <summary>
        /// Turning audio off mutes it. Turning it on restores the volume only when the settings are
        /// not muted.
        /// </summary>
        public override void ToggleAudio(bool OnOff)
        {
            if (this.MyAudioSettings != null)
            {
                if (OnOff == false)
                {
                    this.solneDorVideo1.SetVolume(-1);
                }
                else
                {
                    if (this.MyAudioSettings.Mute == false)
                        this.solneDorVideo1.SetVolume(this.MyAudioSettings.Volume);
                }
            }
        }

        #region Handle Motion Detection
        /// <summary>
        /// While the motion-detection grid is active, presses mark cells instead of reaching the
        /// base control. Otherwise the point is converted from the child box's coordinates to this
        /// control's, so listeners see positions relative to this control.
        /// </summary>
        void dShowPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
            {
                bool redraw = this.motionDetectionMask.DoMarking(e);
                if (redraw)
                    this.JPEGinterpolatedPictureBox.Invalidate();
                return;
            }
            Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            myPoint = this.PointToClient(myPoint);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
        }

        /// <summary>
        /// This handler and the ones below suppress their events while the grid is active, and
        /// otherwise forward them to the base control.
        /// </summary>
        void dShowPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            myPoint = this.PointToClient(myPoint);
            base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
        }

        void dShowPictureBox_MouseEnter(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnMouseEnter(e);
        }

        void dShowPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Dragging with the grid active keeps marking cells and repaints only when a cell changed.
        /// </summary>
        public void dShowPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
            {
                bool redraw = this.motionDetectionMask.DoMarking(e);
                if (redraw)
                    this.JPEGinterpolatedPictureBox.Invalidate();
                return;
            }
            Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            myPoint = this.PointToClient(myPoint);
            base.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
        }

        void dShowPictureBox_Click(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnClick(e);
        }

        void dShowPictureBox_DoubleClick(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnDoubleClick(e);
        }

        void dShowPictureBox_DragEnter(object sender, DragEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnDragEnter(e);
        }

        void dShowPictureBox_DragLeave(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnDragLeave(e);
        }

        void dShowPictureBox_DragOver(object sender, DragEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnDragOver(e);
        }

        void dShowPictureBox_DragDrop(object sender, DragEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                return;
            base.OnDragDrop(e);
        }

        /// <summary>
        /// Replaces any existing grid with one covering the box's client area, and hooks paint and
        /// resize so the grid stays drawn and scaled. It also clears the modified flag.
        /// </summary>
        public override bool EnableMotionDetectionMask(int lines, int columns, ArrayList armedAreas)
        {
            if (this.motionDetectionMask != null)
                DisableMotionDetectionMask();

            this.motionDetectionMask = new MotionDetectionMask(JPEGinterpolatedPictureBox.ClientRectangle, lines, columns, armedAreas);
            MotionDetectionMaskModified = false;
            this.JPEGinterpolatedPictureBox.Paint += new PaintEventHandler(defaultPictureBox_Paint);
            this.JPEGinterpolatedPictureBox.Resize += new EventHandler(defaultPictureBox_Resize);
            this.JPEGinterpolatedPictureBox.Invalidate();
            this.motionDetectionEnabled = true;
            return true;
        }

        public override void DisableMotionDetectionMask()
        {
            this.JPEGinterpolatedPictureBox.Paint -= new PaintEventHandler(defaultPictureBox_Paint);
            this.JPEGinterpolatedPictureBox.Resize -= new EventHandler(defaultPictureBox_Resize);
            this.motionDetectionMask = null;
            this.motionDetectionEnabled = false;
        }

        public override bool GetMotionDetectionArmedMask(out ArrayList armedAreas)
        {
            if (this.motionDetectionMask == null)
            {
                armedAreas = new ArrayList();
                return false;
            }

            this.motionDetectionMask.GetArmedAreas(out armedAreas);
            return true;
        }

        /// <summary>
        /// Returns false and does nothing when no grid exists.
        /// </summary>
        public override bool SetMotionDetectionFiredMask(ArrayList firedAreas)
        {
            if (this.motionDetectionMask == null)
            {
                firedAreas = new ArrayList();
                return false;
            }

            this.motionDetectionMask.SetFiredAreas(firedAreas);
            return true;
        }

        void defaultPictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
                this.motionDetectionMask.Paint(e);
        }

        /// <summary>
        /// Keeps the grid aligned with the box's client area after a resize.
        /// </summary>
        void defaultPictureBox_Resize(object sender, EventArgs e)
        {
            if (this.motionDetectionMask != null && motionDetectionEnabled)
            {
                this.motionDetectionMask.ImageArea = JPEGinterpolatedPictureBox.ClientRectangle;
                this.motionDetectionMask.Resize();
                this.JPEGinterpolatedPictureBox.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Runs once per finished repaint. It puts the image buffered by BufferImage back into the
        /// box so old selection drawings disappear, and asks for the selection to be drawn again.
        /// </summary>
        protected override void RefreshPictureBox()
        {
            if (this.brePaintingDone)
            {
                bdrawSelection = true;
                this.brePaintingDone = false;
                lock (this.myBufferedJPEGImageLockObject)
                {
                    if (this.myBufferedJPEGImage != null && this.JPEGinterpolatedPictureBox.Image != null)
                    {
                        this.JPEGinterpolatedPictureBox.Image.Dispose();
                        this.JPEGinterpolatedPictureBox.Image = (Image)this.myBufferedJPEGImage.Clone();
                    }
                }
                DShowPicture.log.Info("Refreshing PictureBox to Delete old Selections");
            }
        }

        /// <summary>
        /// Keeps a clone of the shown image as the clean base for RefreshPictureBox, then redraws
        /// the selection.
        /// </summary>
        protected override void BufferImage()
        {
            lock (this.myBufferedJPEGImageLockObject)
            {
                if (this.JPEGinterpolatedPictureBox.Image != null)
                {
                    this.myBufferedJPEGImage = this.JPEGinterpolatedPictureBox.Image.Clone() as Image;
                    bdeleteOldSelection = false;
                }
            }
            this.RefreshSelection();
        }

        private delegate void SetImageCallback(Image myImage, PictureBox mypb);

        /// <summary>
        /// Sets an image on a picture box on the UI thread and disposes the previous one, so
        /// callers must hand over an image they no longer use. When zoom is enabled without
        /// dewarping, or configuration drawing is active, a clean copy is buffered for selection
        /// redraws.
        /// </summary>
        private void SetImageInvoke(Image myImage, PictureBox mypb)
        {
            if (SolneDor.IVS.Globals.Utilities.InvokeRequired)
            {
                try
                {
                    SetImageCallback d = new SetImageCallback(this.SetImageInvoke);
                    object[] args = new object[] { myImage, mypb };
                    SolneDor.IVS.Globals.Utilities.Invoke(d, args);
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message + ex.StackTrace);
                }
                return;
            }
            else
            {
                bdrawSelection = true;
                if (mypb.Image != null)
                    mypb.Image.Dispose();

                mypb.Image = myImage;
                if ((enabledZoom && !this.MyDewarping.Enabled) || enableKonfigurationDrawing)
                    BufferImage();
            }
        }

        /// <summary>
        /// Dewarping callback for decoded frames. It stores the source frame and renders it under
        /// the warped-sample lock, then shows the result on the decoder surface in video mode.
        /// </summary>
        public void dewarpingSetImageData(byte[] image, int videowidth, int videoheight, long timestamp)
        {
            lock (MyWarpedSampleLock)
            {
                // Only the reference is stored; later redraws from ReDewarpingThreadLoop read this
                // array again.
                this.MyWarpedSample = image;
                this.DoDewarping(videowidth, videoheight);
            }

            lock (this.MyDewarpedSampleLock)
            {
                if (this.mpegStreaming)
                    SetImageInvoke(ImageHelperClass.ArrayToImage(ref MyDewarpedSample, DewarpingDestinationWidth, DewarpingDestinationHeight), this.solneDorVideo1);
            }
        }

        /// <summary>
        /// Dewarps a still image in place. It copies the pixels into MyWarpedSample, reallocating
        /// when the size differs (3 bytes per pixel), renders at control size, and replaces the
        /// bitmap with the dewarped result.
        /// </summary>
        private void DoDewarpingForJPEG(ref Bitmap image)
        {
            lock (MyWarpedSampleLock)
            {
                if (MyWarpedSample.Length != image.Width * image.Height * 3)
                    MyWarpedSample = new byte[image.Width * image.Height * 3];
                ImageHelperClass.ImageToArrayRef(ref image, ref MyWarpedSample);
                this.DoDewarping(image.Width, image.Height);
            }

            lock (this.MyDewarpedSampleLock)
            {
                image = ImageHelperClass.ArrayToImage(ref MyDewarpedSample, DewarpingDestinationWidth, DewarpingDestinationHeight);
            }
        }
    }
}
