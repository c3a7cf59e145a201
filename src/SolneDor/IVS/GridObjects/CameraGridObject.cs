/*
 * Shows one camera as a grid tile: Init builds the picture control cyreRix, a titlebar panel with
 * zoom, PTZ, audio, recording and watermark icons, and the flyout tab, then gets a Camera and
 * attaches its event handlers. OnNewImage routes each incoming frame by type to the picture
 * control and resizes the layout when the resolution changes. Error and service events turn error
 * codes into overlay images, which are blended over a background and shown as an error image.
 * Joystick PTZ, digital zoom and PTZ locks share the joystickMode and digitalZoom flags and
 * tabOpenController.PTZState. Archive playback runs RequestFrames, which pulls packets in a loop
 * between RequestNextFramePacket and ReceiveFramePacket into an ImageCollection. Many members use
 * cyreRix, titlebar, tabOpenController or camera without a null check, so Init must have run
 * first.
 */
namespace SolneDor.IVS.GridObjects {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.ComponentModel;
    using System.Collections;
    using System.Reflection;

    using SolneDor.IVS.Cameras;
    using SolneDor.IVS.CoreServiceProxies;
    using SolneDor.IVS.Globals;
    using SolneDor.IVS.Renderer;
    using SolneDor.IVS.CyreRixs;
    using SolneDor.IVS.PTZ;
    using SolneDor.IVS.Utils;
    using System.Threading;    
    using System.Diagnostics;
    using SolneDor.IVS.Decoder4Service;
    using log4net;
    using static SolneDor.IVS.Cameras.CameraAsync;
    
    using Timer = System.Windows.Forms.Timer;
    using ErrorEventArgs = SolneDor.IVS.Cameras.ErrorEventArgs;

    #region COMMENT: ClientIntegration
    /// <summary>
    /// <para>Class to represent the gridobject of a SolneDor camera.</para>
    /// </summary>
    #endregion
    [ToolboxItem(false)]
    public class CameraGridObject : GridObject {
        #region Properties

        /// <summary>
        /// One logger is shared by all instances and named after the declaring type, found through
        /// reflection on the current method.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Key for the instance counter in Utilities and the prefix that getName puts on every log
        /// line.
        /// </summary>
        private const string _class = "CameraGridObject";
        /// <summary>
        /// Stays -1 until the constructor sets it. It also identifies this tile as owner in
        /// Configuration.Conf lock records: GetLock, RemoveLock and AddCameraLock all take it.
        /// </summary>
        private long _instanceID = -1;

        /// <summary>
        /// user32 LoadCursorFromFile takes only a file path, so LoadColorCursor first writes the
        /// embedded cursor resource to a temporary file.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "LoadCursorFromFile")]
        private static extern IntPtr LoadCursorFromFile(string lpFileName);

        #region Colors of the Tittlebar and its elements

        /// <summary>
        /// Background of the titlebar panel when the tile is not selected; Init and ObjDeselect
        /// apply it, and ObjSelect replaces it with GridObject.ColorSelected.
        /// </summary>
        private const KnownColor ColorTitlebar = KnownColor.Black;
        private const KnownColor ColorTitlebarText = KnownColor.Red;
        private const KnownColor ColorRecordingNormal = KnownColor.Green;
        private const KnownColor ColorRecordingAlarm = KnownColor.Red;
        private const KnownColor ColorRecordingPreAlarm = KnownColor.Yellow;
        private const KnownColor ColorRecordingNone = KnownColor.White;

        #endregion

        /// <summary>
        /// Weight in percent of the underlying image when ShowOverlayHelper blends an overlay over
        /// it. Each channel becomes (under*20 + overlay*80)/100, so under 200 and overlay 50 give
        /// (4000 + 4000)/100 = 80.
        /// </summary>
        private const int TransparencyLevel = 20;
        /// <summary>
        /// Pixel height of the titlebar. Init raises this and SpaceForTitlebarHeight to 25 when
        /// VideowallDisplayAgentModeUseBiggerTitlebar is set, and ResizeCamImage centers icons
        /// vertically within it.
        /// </summary>
        internal int TitlebarHeight = 17;
        /// <summary>
        /// Edge length of each square icon panel in the titlebar, and the step used to lay the
        /// icons out from the left and right edges.
        /// </summary>
        internal int TitlebarObjectSize = 16;
        /// <summary>
        /// Height kept free below the picture for the titlebar. ToggleAutoHideTitleBar sets it to 0
        /// in auto-hide mode, so the picture gets the full height and the bar lies over it.
        /// </summary>
        internal int SpaceForTitlebarHeight = 17;

        /// <summary>
        /// Distance the titlebar panel's top is moved up from the picture's bottom edge. A value of
        /// 0 puts the bar just below the picture; TitlebarHeight, set in auto-hide mode, puts it
        /// over the picture's bottom strip.
        /// </summary>
        private int TitleBarYOffset;

        #region from designer.cs
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label titlebar;
        private System.Windows.Forms.Panel recordingPictureBox;
        private System.Windows.Forms.Panel shadowbox;
        private System.Windows.Forms.Panel watermarkPictureBox;
        /// <summary>
        /// Last watermark code applied to the watermark icon. SetWatermarking compares new frames
        /// against it, so the icon is only rebuilt when the code changes.
        /// </summary>
        private short WatermarkingState = 0;
        /// <summary>
        /// digitalZoom and joystickMode exclude each other: digitalZoomOn turns joystick mode off
        /// and joystickModeOn turns zoom off. While either is set, click, enter and leave events
        /// are not passed to the base grid object.
        /// </summary>
        private bool digitalZoom;
        private bool joystickMode;
        /// <summary>
        /// Set by CancelRequest and cleared by each RequestFrames overload. While it is true,
        /// RequestNextFramePacket still adjusts packet sizes but issues no further reads.
        /// </summary>
        private bool CancelMultipleFramesRequest = false;
        private System.Windows.Forms.Panel digitalZoomButtonEx;
        private System.Windows.Forms.Panel joystickModeButtonEx;
        private System.Windows.Forms.Panel audioMuteButtonEx;
        protected System.Windows.Forms.Panel titlebarPanel;
        /// <summary>
        /// The constructor replaces this instance with one owned by components, so it is disposed
        /// together with that container.
        /// </summary>
        private ToolTip myRecordingToolTip = new ToolTip();
        /// <summary>
        /// Mirrors titlebarPanel.Visible, so MakeTitleBarVisible can return early when nothing
        /// would change.
        /// </summary>
        private bool titlebarPanelVisible = true;
        /// <summary>
        /// X position in the titlebar where the name label starts, after the left icons. Init
        /// computes it, and ResizeCamImage also uses it to place the audio icon just left of the
        /// label.
        /// </summary>
        private int titlebarOffset;


        private Bitmap digitalZoomBitmap;
        private Bitmap joystickModeBitmap;
        private Bitmap audioMuteBitmap;
        /// <summary>
        /// Guards MyOverlayImage between LoadOverlayImage and the blending in ShowOverlayHelper.
        /// ShowOverlay can run these on a thread-pool thread.
        /// </summary>
        protected object MyOverlayImageLock = new object();
        protected Bitmap MyOverlayImage;

        /// <summary>
        /// bSuppressPrivacyMask is true when video is shown without a privacy mask: config tiles,
        /// ignored user rights, or a user holding the PrivacyZones right. bHasPrivacyRight keeps
        /// that right, so OnAuthChanged can refetch the mask when camera rights disagree with it.
        /// </summary>
        private bool bSuppressPrivacyMask;
        private bool bHasPrivacyRight;
        /// <summary>
        /// Set when a tracking-data or tracking-rules frame arrives; nothing in this class resets
        /// it.
        /// </summary>
        public bool AnyTrackingDataReceived = false;

        /// <summary>
        /// Decided in Init from tile type and camera features. When false, no joystick button,
        /// crosshair or preset display is created.
        /// </summary>
        private bool showJoystickModeButton = true;

        private Bitmap ptzLockBitmap;

        #endregion from designer.cs
        #region State Variables

        /// <summary>
        /// Last known image resolution. The 4/3 by 1 pair is a placeholder used before the first
        /// frame and after a stop; no real frame size matches it, so the first frame always
        /// triggers ResizeCamImage2.
        /// </summary>
        protected float bmpWidth = 4.0F / 3.0F;
        protected float bmpHeight = 1;
        private DateTime stopTime = DateTime.Now;
        /// <summary>
        /// Service error text, split at its first colon by separatedErrorString; OnErrorEx,
        /// OnServiceEx and SetOverlay reset it to empty.
        /// </summary>
        private string toolTextString;
        /// <summary>
        /// Archive bounds filled in when a RequestBoundsForAvailableArchiveData reply arrives.
        /// long.MinValue means no reply has come yet.
        /// </summary>
        public long ArchiveDataAvailableFrom = long.MinValue;
        public long ArchiveDataAvailableTo = long.MinValue;
        /// <summary>
        /// In auto-hide mode, hides the titlebar 2 s after the mouse leaves it. Init disposes and
        /// recreates it on every call.
        /// </summary>
        private Timer AutoHideTimer;
        /// <summary>
        /// Ends a wheel zoom: joystickZ starts it on each wheel step, and its Tick sends zoom speed
        /// 0.
        /// </summary>
        private Timer joystickZoomTimer;
        /// <summary>
        /// Timestamp of the last frame passed to the picture control. ActualTime returns it, and
        /// the MPEG path compares against it to spot frames that arrive out of order.
        /// </summary>
        private DateTime lastPictureTime = DateTime.Now;
        private int lastFrameType;

        #endregion State Variables
        #region State Objects

        /// <summary>
        /// True while the tile counts as running. Init sets it, Stop and the disabled branch of
        /// CameraGridObject_EnabledVisibleChanged clear it, and OnNewImage draws nothing while it
        /// is false.
        /// </summary>
        protected bool LastVisible = false;
        /// <summary>
        /// Init resets this to false, so the next enabled-and-visible event starts the new camera
        /// through the !Startup branch. That branch then sets it to true.
        /// </summary>
        protected bool Startup = false;
        public Camera camera;
        private bool RequestBoundsForAchiveData;

        /// <summary>
        /// Overlay last requested through SetOverlay; the ShowOverlay getter returns it, and
        /// ShowDummyOverlay compares against it to skip redrawing the same overlay.
        /// </summary>
        protected Overlay RequestedOverlay = Overlay.None;
        private bool InitDone = false;
        protected bool OverlayActive = false;
        /// <summary>
        /// Guards SetOverlay against starting a second overlay while one is being built;
        /// ShowOverlayHelper clears it in its finally block.
        /// </summary>
        private bool InitOverlayRunning = false;
        /// <summary>
        /// Picks the error behavior: Live ignores a set of network and read errors, and only
        /// SecondaryStream hides the message again when an OK status arrives.
        /// </summary>
        private StreamType MyStreamType;//main =0, sub = 1

        /// <summary>
        /// Headless mode set by the service Init overload. Resizing and error text are skipped, and
        /// SetOverlay only records the requested overlay.
        /// </summary>
        protected bool InitAsService = false;

        protected ArchiveCameraGridObject MyArchiveCameraGridObject;
        protected bool bWithAudio;
        /// <summary>
        /// True once an MPEG frame has been handed to the decoder; it is passed as
        /// previousFrameAvailable so decoding can continue from that frame. It is cleared on
        /// restart, on a size change, on an out-of-order timestamp and before single-frame reads.
        /// </summary>
        protected bool continueFrame;
        protected TabOpenController tabOpenController;
        protected ShowPresetPosition2 showPresetPosition2;
        protected ShowNetworkStats showNetworkStats;
        private EventHandler audioChangedEventHandler2;
        private CrosshairControl myCrossHair;
        private bool CrosshairControlVisible;
        /// <summary>
        /// Target buffer for decoded frames. Each RequestFrames or RegisterForLiveFrames call
        /// replaces it and points the picture control's output at its AddImageArray.
        /// </summary>
        public ImageCollection MyDecodedImageBuffer;
        /// <summary>
        /// Caller's callback for the archive bounds request; it may be null, and the receiver
        /// invokes it with the null-conditional operator.
        /// </summary>
        private RequestBoundsForAvailableArchiveDataCompleted RequestBoundsForAvailableArchiveDataCompletedCallback;
        private VideoSourceEntity vsEntity;
        private DEVICE_DEFINITION deviceDefinition;
        private object _CyreRixLock = new object();

        /// <summary>
        /// RequestFrames stores the archive read parameters in the fields down to
        /// LastPacketStartTime. RequestNextFramePacket and ReceiveFramePacketDelegateFunction then
        /// use them: range, media types, track, packet size in MB, and the From of the last read
        /// issued, so the same packet is not requested twice.
        /// </summary>
        private ArrayList RequestedPacketMediaTypes;
        private int RequestedPacketTrack;
        private long RequestedPacketFrom;
        private long LastRequestedPacketFrom;
        private long RequestedPacketTo;
        private float RequestedPacketMaxPacketSize;
        private float NextRequestedPacketMaxPacketSize;
        private float LastRequestedPacketMaxPacketSize;
        /// <summary>
        /// Makes packet handlers run one at a time. A handler that finds it set polls every 500 ms
        /// until the running one clears it in its finally block.
        /// </summary>
        private bool ReceivePacketBusy;
        public bool RequestedPacketsComplete;
        private int LastPacketContentFrameNumber;
        private DateTime LastPacketStartTime = DateTime.Now;

        #endregion State Objects
        #endregion Properties
        #region Constructors

        /// <summary>
        /// When EnableCameraInstanceLogging is on, the ID comes from the shared instance counter
        /// and the count is logged at Fatal level, so it shows at any log threshold; otherwise a
        /// plain generated ID is used. Building of the camera and its controls waits for Init.
        /// </summary>
        public CameraGridObject(IEntity ent)
            : base(ent) {

            if (SolneDor.IVS.Cameras.Constants.EnableCameraInstanceLogging) {
                _instanceID = SolneDor.IVS.Globals.Utilities.IncreaseInstanceCounter(_class, null);
                var name = "[" + getName() + ".ctor]";
                log.Fatal(name + " instance count: " + Utilities.GetInstanceCount(_class));
            } else {
                _instanceID = SolneDor.IVS.Globals.Utilities.GenerateID();
                string name = "[" + getName() + ".ctor]";
            }

            InitializeComponent();
            // Reading Control.Handle forces the window handle to be created at this point.
            log.Debug(this.Handle);
            // Recreated with the components container, so Dispose releases it through
            // components.Dispose.
            this.myRecordingToolTip = new ToolTip(this.components);

            // 200 ms is the base delay that joystickZoomTimer_Tick restores after each wheel zoom.
            joystickZoomTimer = new System.Windows.Forms.Timer(this.components);
            joystickZoomTimer.Interval = 200;
            this.joystickZoomTimer.Tick += new System.EventHandler(this.joystickZoomTimer_Tick);
        }
        /// <summary>
        /// Log prefix such as "CameraGridObject&lt;5,1234&gt;", or "CameraGridObject&lt;5,no
        /// entity&gt;" when there is no entity. Subclasses may override it, and
        /// disposeArchiveGridObject calls it on the archive tile.
        /// </summary>
        protected virtual String getName() {
            return _class + "<" + _instanceID + "," + (Entity != null ? "" + Entity.ID : "no entity") + ">";
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// When true, OnErrorEx, OnServiceEx and SetOverlay ignore incoming errors entirely, so a
        /// tile used to show an error message does not raise errors of its own.
        /// </summary>
        public bool ErrorMessageGridObjectSoPreventRekursiveErrorMessages { get; set; } = false;


        /// <summary>
        /// Time of the last displayed frame, not the wall clock.
        /// </summary>
        public override DateTime ActualTime {
            get {
                return this.lastPictureTime;
            }
        }

        /// <summary>
        /// Raw FRAME_TYPE code of the last frame whose Result was OK; it is recorded even when the
        /// tile is not drawing.
        /// </summary>
        public int LastFrameType => lastFrameType;

        /// <summary>
        /// The tile shows its camera alone (the grid layer's one-camera view).
        /// </summary>
        public bool SingleCameraMode { get; set; }

        /// <summary>
        /// Frame types of a camera stream, as NewImageEventArgs.FrameType carries them (the
        /// FRAME_TYPE codes), and the stream formats the grid layer names by LastFrameType.
        /// </summary>
        public enum FrameType
        {
            /// <summary>
            /// The FrameType enum has the doc comment above it. H264 has the same value as I, so
            /// OnNewImage can only use one of the two as a switch case label; it uses I.
            /// </summary>
            JPEG = FRAME_TYPE.JPEG,
            Mpeg = FRAME_TYPE.MXPEG,
            Fisheye = FRAME_TYPE.GRANDEYE_JPEG,
            PCM = FRAME_TYPE.AUDIO,
            I = FRAME_TYPE.MPEG4_IFRAME,
            B = FRAME_TYPE.MPEG4_BFRAME,
            P = FRAME_TYPE.MPEG4_PFRAME,
            H264 = FRAME_TYPE.MPEG4_IFRAME,
            TrackingData = FRAME_TYPE.VA_TFRAME,
            TrackingRules = FRAME_TYPE.VA_RFRAME,
            NetStatistic = FRAME_TYPE.STATISTICALDATA,
            PresetPosition = FRAME_TYPE.PRESETINFO,
            ErrorImage = FRAME_TYPE.MESSAGEJPEG,
            Mjpeg = FRAME_TYPE.MOBOTIX_JPEG,
            IaImgEngine = FRAME_TYPE.JPEG_VIDEO_FRAME_DEVICE_VI_MD,
            IaDecoder = FRAME_TYPE.JPEG_VIDEO_FRAME_DEVICE_VI_MD_EM,
            /// <summary>
            /// These two members have fixed values that are not taken from FRAME_TYPE.
            /// </summary>
            Mxpeg = 1000,
            H264IFramesOnly = 1001
        }

        /// <summary>
        /// Dereferences camera, so it needs Init to have succeeded and Dispose not to have run yet.
        /// </summary>
        public bool Started {
            get {
                if (camera.State == SolneDor.IVS.Cameras.CameraEngine.States.ST_Running) 
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Empty string when there is no picture control.
        /// </summary>
        public string StreamFormat {
            get {
                if (cyreRix == null)
                    return "";
                return cyreRix.StreamFormat;
            }
        }

        /// <summary>
        /// ImageWidth and ImageHeight return -1 when there is no picture control; otherwise they
        /// truncate the picture control's size to int.
        /// </summary>
        public override int ImageWidth {
            get {
                return cyreRix == null ? -1 : (int)cyreRix.ImageWidth;
            }
        }

        public override int ImageHeight {
            get {
                return cyreRix == null ? -1 : (int)cyreRix.ImageHeight;
            }
        }

        /// <summary>
        /// Sum of the base preferred width, the picture control's border (Width minus
        /// ClientSize.Width) and its own preferred width. For example, base 10, border 2 and
        /// preferred 640 give 652. Without a picture control the result is -1.
        /// </summary>
        public override int PreferredWidth
        {
            get
            {
                var width = base.PreferredWidth;
                // add the width of the picture box, in case 
                // the user has manually resized it
                if (cyreRix == null) return -1;
                width += cyreRix.Width - cyreRix.ClientSize.Width;
                width += (int)cyreRix.PreferredWidth;
                return width;
            }
        }

        public override int PreferredHeight {
            get {
                var height = base.PreferredHeight;
                // titlebar is read before the cyreRix check, so this getter needs Init to have run
                // even when it goes on to return -1.
                height += titlebar.Height;

                // add the height of the picture box, in case 
                // the user has manually resized it
                if (cyreRix == null) return -1;
                height += cyreRix.Height - cyreRix.ClientSize.Height;
                height += (int)cyreRix.PreferredHeight;

                return height;
            }
        }

        /// <summary>
        /// Only a DShowPicture control is affected: for other picture types the getter returns
        /// false and the setter does nothing. cyreRix must not be null.
        /// </summary>
        public bool BSuppressPrivacyMask {
            get {
                return cyreRix.GetType() == typeof(DShowPicture) ? ((DShowPicture)cyreRix).PrivacyMaskSuppressed : false;
            }
            set {
                if (cyreRix.GetType() == typeof(DShowPicture)) {
                    // true installs an empty VsPrivacyMask, which shows the video unmasked. false
                    // reloads the entity's newest mask, and that path needs Entity to be a
                    // VideoSourceEntity.
                    if (value) {
                        ((DShowPicture)cyreRix).SetPrivacyMask(new VsPrivacyMask());
                        ((DShowPicture)cyreRix).bPrivacyMaskSuppressed = true;
                        bSuppressPrivacyMask = true;
                    } else {
                        VideoSourceEntity vse = Entity as VideoSourceEntity;
                        ((DShowPicture)cyreRix).SetPrivacyMask(vse.GetNewestPrivacyMask());
                        ((DShowPicture)cyreRix).bPrivacyMaskSuppressed = false;
                        bSuppressPrivacyMask = false;
                    }
                }
            }
        }
        /// <summary>
        /// Archive tile types return the camera's last image timestamp. A LiveCameraGridObject
        /// returns it, or 0 without a camera. Any other type gets the current time as a long.
        /// </summary>
        public virtual long Time {
            get {
                // These are exact type comparisons, so a further subclass of these types falls
                // through to the current time.
                if (this.GetType() == typeof(ArchiveCameraGridObject) || this.GetType() == typeof(ArchiveCameraGridObjectEx)) {
                    return ((ArchiveCameraGridObject)this).camera.LastImageTimeStamp;
                } else if (this.GetType() == typeof(LiveCameraGridObject)) {
                    if (camera != null)
                        return camera.LastImageTimeStamp;
                    else return 0;
                } else return TimeUtils.DateTimeToLong(DateTime.Now);
            }
        }

        /// <summary>
        /// "none" is reported when there is no picture control; writes are dropped in that case.
        /// </summary>
        public string privacySpecialFeature {
            get {
                if (cyreRix != null)
                    return cyreRix.privacySpecialFeature;
                else return "none";
            }
            set {
                if (cyreRix != null)
                    cyreRix.privacySpecialFeature = value;
            }
        }

        /// <summary>
        /// ShowTrackingData and the four properties below it pass through to the picture control.
        /// They read false and ignore writes while there is no picture control.
        /// </summary>
        public bool ShowTrackingData {
            get {
                return cyreRix != null ? cyreRix.ShowTrackingData : false;
            }

            set {
                if (cyreRix != null)
                    cyreRix.ShowTrackingData = value;
            }
        }
        

        public bool ShowRules {
            get {
                return cyreRix != null ? cyreRix.ShowRules : false;
            }
            set {
                if (cyreRix != null)
                    cyreRix.ShowRules = value;
            }
        }

        public bool ShowSymbolic {
            get {
                return cyreRix != null ? cyreRix.ShowSymbolic : false;
            }
            set {
                if (cyreRix != null)
                    cyreRix.ShowSymbolic = value;
            }
        }

        public bool ShowCounts {
            get {
                return cyreRix != null ? cyreRix.ShowCounts : false;
            }

            set {
                if (cyreRix != null)
                    cyreRix.ShowCounts = value;
            }
        }

        public bool ShowClassification {
            get
            {
                return cyreRix != null ? cyreRix.ShowClassification : false;
            }
            set
            {
                if (cyreRix != null)
                    cyreRix.ShowClassification = value;
            }
        }
        /// <summary>
        /// Overridable. By default it is the factory's shared manager, which OnEntityChanged and
        /// mousePanTilt use for camera registration and pan/tilt.
        /// </summary>
        protected virtual IPTZManager PTZManager => PTZManagerFactory.GetInstance();

        #endregion Properties
        #region Initialization and Dispose

        #region Initialization

        /// <summary>
        /// Disposal order matters. Camera handlers are detached first, then the picture, timers,
        /// PTZ lock, icons, archive tile and tab are released, and the camera itself last:
        /// removePTZLock may still call camera.Unlock. Exceptions are logged, so base.Dispose still
        /// runs. GC.Collect runs on every call, including disposing == false.
        /// </summary>
        protected override void Dispose(bool disposing) {
            var name = "[" + getName() + ".Dispose]";
            try {
                if (disposing) {
                    if (camera != null) {
                        // A freshly created delegate removes the attached one, because delegate
                        // equality compares target and method.
                        camera.OnNewImage -= new CameraEngine.OnNewImageHandler(this.OnNewImage);
                        camera.OnEntityChanged -= new CameraEngine.OnEntityChangedHandler(this.OnEntityChanged);
                        camera.OnError -= new CameraEngine.OnErrorHandler(this.OnErrorEx);
                        camera.OnRecording -= new CameraService.OnRecordingHandler(this.OnRecording);
                        camera.OnService -= new CameraService.OnServiceHandler(this.OnServiceEx);
                        camera.OnContentStream -= new CameraService.OnContentStreamHandler(OnContentStream);
                        camera.OnStatusControlLock -= new CameraService.OnStatusControlLockHandler(this.OnStatusControlLock);
                        camera.OnAuthChanged -= new CameraEngine.OnAuthChangedHandler(this.OnAuthChanged);
                        // Once the handlers are detached, SolneDorDispose releases the camera's
                        // events.
                        camera.SolneDorDispose();//Alle Events freigeben usw.
                    }

                    // The buffer is disposed here but the field keeps the reference.
                    if (MyDecodedImageBuffer != null) MyDecodedImageBuffer.Dispose();

                    if (cyreRix != null) {
                        cyreRix.OnError -= new CyreRix.OnErrorHandler(this.OnErrorEx);
                    }

                    if (AutoHideTimer != null) AutoHideTimer.Dispose();

                    // The timer is stopped and unhooked before disposal, so a pending Tick cannot
                    // reach a disposed camera.
                    joystickZoomTimer.Stop();
                    joystickZoomTimer.Tick -= new System.EventHandler(this.joystickZoomTimer_Tick);
                    joystickZoomTimer.Dispose();

                    // Runs while camera is still set, because it may send Unlock through it.
                    removePTZLock();

                    // Deletes this instance's own lock record, keyed by _instanceID.
                    if (Entity != null)
                        Configuration.Conf.RemoveLock(Entity.InstallationID, Entity.ID, _instanceID);

                    if (digitalZoomButtonEx != null)
                        digitalZoomButtonEx.Click -= new System.EventHandler(this.digitalZoomButtonEx_Click);
                    if (joystickModeButtonEx != null)
                        joystickModeButtonEx.Click -= new System.EventHandler(this.joystickModeButton_Click);

                    if (cyreRix != null) {
                        cyreRix.Dispose();
                        // The control is removed from Controls only if it is there, then the field
                        // is cleared, so later null checks on cyreRix skip it.
                        if (this.Controls.Contains(cyreRix))
                            this.Controls.Remove(cyreRix);
                        cyreRix = null;
                    }

                    // Disposes any archive tile this live tile holds, going through
                    // Utilities.Invoke when required.
                    disposeArchiveGridObject();

                    if (digitalZoomBitmap != null) {
                        digitalZoomBitmap.Dispose();
                        digitalZoomBitmap = null;
                    }

                    if (joystickModeBitmap != null) {
                        joystickModeBitmap.Dispose();
                        joystickModeBitmap = null;
                    }

                    if (audioMuteBitmap != null) {
                        audioMuteBitmap.Dispose();
                        audioMuteBitmap = null;
                    }

                    if (tabOpenController != null) {
                        tabOpenController.settings.AudioChangedEvent -= audioChangedEventHandler2;
                        tabOpenController.Dispose();
                    }

                    if (ptzLockBitmap != null) {
                        ptzLockBitmap.Dispose();
                        ptzLockBitmap = null;
                    }

                    // The camera is released last; the handlers were already detached above, so it
                    // raises nothing into this tile during MyDispose.
                    if (camera != null) {
                        camera.MyDispose();
                        camera = null;
                    }

                    if (components != null) components.Dispose();
                    // Matches the counter increase in the constructor, so the logged instance
                    // count stays balanced.
                    if (SolneDor.IVS.Cameras.Constants.EnableCameraInstanceLogging) {
                        Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                        log.Fatal(name + " instance count: " + Utilities.GetInstanceCount(_class));
                    }
                }
            } catch (Exception exc) {
                log.Error("Error Disposing CameraGridObject", exc);
            }
            // Base disposal runs outside the try, so it happens even if the cleanup above threw.
            base.Dispose(disposing);
            // Force garbage collection.
            GC.Collect();
        }

        /// <summary>
        /// Does nothing when no archive tile is held. Otherwise it disposes the tile, through
        /// Utilities.Invoke when InvokeRequired, logs any failure as a warning, and clears the
        /// field in both cases.
        /// </summary>
        protected void disposeArchiveGridObject() {
            var name = "[" + getName() + ".disposeArchiveGridObject]";
            if (MyArchiveCameraGridObject != null) {
                log.Fatal(name + " Will call dispose on " + MyArchiveCameraGridObject.getName());
                try {
                    if (Utilities.InvokeRequired) {
                        Utilities.Invoke(new Action<bool>(MyArchiveCameraGridObject.Dispose), new Object[] { true });
                    } else {
                        MyArchiveCameraGridObject.Dispose(true);
                    }
                } catch (Exception Exc) { log.Warn(name, Exc); }
                MyArchiveCameraGridObject = null;
            }
        }

        /// <summary>
        /// Only creates the container; all child controls are built in Init.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Delegate used to re-issue Init through Utilities.Invoke.
        /// </summary>
        private delegate Error InitDelegate(StreamType streamType);
        private delegate Error InitGridObjectDelegate(StreamType streamtype);
        private delegate void InitMyArchiveCameraGridObjectDelegate();
        /// <summary>
        /// The parameterless Init uses the secondary stream.
        /// </summary>
        public override Error Init() {
            return Init(StreamType.SecondaryStream);
        }
        /// <summary>
        /// Service entry point. It ignores user rights, records the video classification to pass to
        /// the camera, and switches on InitAsService, which makes the resize and message paths
        /// return early.
        /// </summary>
        public Error Init(StreamType streamType, bool initAsService, int videoClassification){
            this.bIgnoreUserRights = initAsService;
            this.InitAsService = initAsService;
            this.VideoClassification = videoClassification;
            this.UseAlternateVideoClassification = true;

            return this.Init(streamType);
        }

        private bool UseAlternateVideoClassification = false;
        private int VideoClassification = -1;
        /// <summary>
        /// Builds or rebuilds the tile. Calling it again disposes and replaces every child control
        /// and the camera, and the final call to CameraGridObject_EnabledVisibleChanged starts the
        /// stream if the tile is enabled and visible. It returns the base or camera Init error;
        /// when Camera.GetInstance yields nothing it returns Error.Unknown.
        /// </summary>
        public Error Init(StreamType streamType) {
            // When InvokeRequired, the whole Init re-runs through Utilities.Invoke and its Error
            // is passed back.
            if (Utilities.InvokeRequired) {
                InitDelegate Del = new InitDelegate(this.Init);
                return (Error)Utilities.Invoke(Del, new Object[] { streamType });
            }
            if (Configuration.Conf.VideowallDisplayAgentModeUseBiggerTitlebar) {
                TitlebarHeight = 25;
                SpaceForTitlebarHeight = 25;
            }

            // Selection is remembered so ObjSelect can recolor the new titlebar controls at the
            // end. timerWasInit becomes true on a rebuild, meaning an old timer or picture control
            // existed, and that later triggers ResizeCamImage and restores joystick mode.
            bool wasSelected = false;
            bool timerWasInit = false;
            if (this.ObjSelected) wasSelected = true;
            // If base.Init fails, nothing has been built yet and the error is returned as is.
            Error error = base.Init();

            if (error != Error.OK) return error;

            LastVisible = true;
            Startup = false;
            bmpWidth = 4.0F / 3.0F;
            bmpHeight = 1;
            // loadBitmapFromAssembly falls back to a 1x1 bitmap when a resource is not found, so
            // these fields are never left null here.
            loadBitmapFromAssembly("DigitalZoom.gif", out digitalZoomBitmap);
            loadBitmapFromAssembly("JoystickMode.gif", out joystickModeBitmap);
            loadBitmapFromAssembly("MuteIcon1.gif", out audioMuteBitmap);
            loadBitmapFromAssembly("PtzLock.bmp", out ptzLockBitmap);

            // Paired with ResumeLayout after the watermark icon, so the child controls are added
            // without intermediate layouts.
            SuspendLayout();

            var entMgr = getEntityMgrProxy();

            vsEntity = Entity as VideoSourceEntity;

            MyStreamType = streamType;

            // The timer is recreated on each Init; an existing one marks this call as a rebuild.
            if (AutoHideTimer != null) {
                AutoHideTimer.Dispose();
                timerWasInit = true;
            }
            AutoHideTimer = new System.Windows.Forms.Timer(this.components);
            AutoHideTimer.Interval = 2000;
            AutoHideTimer.Tick += new System.EventHandler(this.AutoHideTimer_Tick);

            // The device definition decides audio capability and, in OnNewImage, whether the
            // device rotates JPEG and MPEG images itself.
            var deviceType = SolneDor.IVS.Utils.EntityTypeHelper.GetVideoServerType(this.Entity as VideoSourceEntity);
            deviceDefinition = DEFINITIONS.GetDeviceDefinition(deviceType);
            bWithAudio = deviceDefinition.CanAudio;
            if ((long)deviceType == 209900)  //force Audio for SVX, since CanAudio is still missing
                bWithAudio = true;

           // Detect, whether camera (any stream ) supports audio
           if (bWithAudio) {
                    // For non-archive tiles, audio also needs the base profile or at least one
                    // video profile with audio enabled; archive tiles keep the device capability.
                    // Every tile further needs the MpegAudio right.
                    if (GetType() != typeof(ArchiveCameraGridObject) && (GetType() != typeof(ArchiveCameraGridObjectEx))) {
                    bool hasAudio = false;
                    if (vsEntity.BaseProfileAudioEnabled) {
                        hasAudio = true;
                    }
                    for (int i = 0; i < vsEntity.VideoProfiles.Count; i++) {
                        if (vsEntity.VideoProfiles[i].AudioEnabled) {
                            hasAudio = true;
                            break;
                        }
                    }
                    bWithAudio = hasAudio;
                }

                if (!CoreServiceHelper.HasRight(Entity, RightType.MpegAudio)) {
                    bWithAudio = false;
                }
            }

            // Config tiles and tiles ignoring user rights show video unmasked. Other tiles do so
            // only when the user holds the PrivacyZones right, which is also remembered in
            // bHasPrivacyRight.
            if (this is ConfigCameraGridObject || bIgnoreUserRights) {
                bSuppressPrivacyMask = true;
            } else {
                if (CoreServiceHelper.HasRight(Entity, RightType.PrivacyZones)) {
                    bSuppressPrivacyMask = true;
                    bHasPrivacyRight = true;
                } else {
                    bHasPrivacyRight = false;
                }
            }

            // An empty VsPrivacyMask means no masking; otherwise the entity's newest mask is
            // applied.
            VsPrivacyMask MyPrivacyMask;
            if (bSuppressPrivacyMask) MyPrivacyMask = new VsPrivacyMask();
            else
                MyPrivacyMask = vsEntity.GetNewestPrivacyMask();

            // On a rebuild the old picture control is removed and disposed before a new one is
            // created.
            if (cyreRix != null) {
                Contents.Controls.Remove(cyreRix);
                cyreRix.Dispose();
                timerWasInit = true;
            }

            // The picture class depends on the device subtype. The VideoServer_MOBOTIX subtype,
            // unless DirtyFlagOverride is set, gets its own picture class. SolneDorCamBase
            // subtypes and all remaining devices get DShowPicture. Only the last branch passes
            // InitAsService to the picture.
            if (entMgr.IsSubType(EntityType.VideoServer_MOBOTIX, deviceType) && !vsEntity.DirtyFlagOverride) {
                cyreRix = new MobotixPicture2();
            } else if (entMgr.IsSubType(EntityType.SolneDorCamBase, deviceType)) {
                cyreRix = new DShowPicture(MyPrivacyMask);
                if (bSuppressPrivacyMask) { ((DShowPicture)cyreRix).bPrivacyMaskSuppressed = true; }
                ((DShowPicture)cyreRix).bConfigMode = entMgr.IsConfigMode;                

            } else {
                //For All RTSP-Cams:
                if (this.InitAsService) {
                    // The two-argument DShowPicture constructor is used only in service mode.
                    cyreRix = new DShowPicture(MyPrivacyMask, true);
                } else {
                    cyreRix = new DShowPicture(MyPrivacyMask);
                }
                cyreRix.InitAsService = this.InitAsService;

                if (bSuppressPrivacyMask) { ((DShowPicture)cyreRix).bPrivacyMaskSuppressed = true; }
                ((DShowPicture)cyreRix).bConfigMode = entMgr.IsConfigMode;
            }

            
            cyreRix.SuspendLayout();
            cyreRix.Name = "cyreRix";
            cyreRix.TabStop = false;
            cyreRix.BorderStyle = BorderStyle.None;
            cyreRix.Location = new System.Drawing.Point(0, 0);
            // Starts at full content width, with the height reduced by the titlebar reserve;
            // ResizeCamImage later applies stretch or aspect ratio.
            cyreRix.Size = new System.Drawing.Size(this.Contents.ClientSize.Width, this.Contents.ClientSize.Height - SpaceForTitlebarHeight);

            cyreRix.Enabled = true;
            // Picture mouse events go to the Child_* handlers, which apply zoom, joystick and
            // dewarping logic before re-raising them on the tile.
            cyreRix.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            cyreRix.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
            cyreRix.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
            cyreRix.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
            cyreRix.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
            cyreRix.Click += new System.EventHandler(this.Child_Click);
            cyreRix.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            cyreRix.MouseWheel += new MouseEventHandler(this.Child_MouseWheel);

            this.Contents.Controls.Add(cyreRix);
            cyreRix.ResumeLayout();

            if (titlebarPanel != null) {
                Contents.Controls.Remove(titlebarPanel);
                titlebarPanel.Dispose();
            }
            // The panel starts above the visible area (y = -TitlebarHeight) and stays there until
            // ResizeCamImage moves it to the picture's bottom edge.
            titlebarPanel = new Panel();
            titlebarPanel.SuspendLayout();
            titlebarPanel.TabStop = false;
            titlebarPanel.BorderStyle = BorderStyle.None;
            titlebarPanel.Size = new System.Drawing.Size((this.Contents.ClientSize.Width), TitlebarHeight);
            titlebarPanel.Dock = DockStyle.None;
            titlebarPanel.BackColor = System.Drawing.Color.FromKnownColor(ColorTitlebar);
            titlebarPanel.Location = new System.Drawing.Point(0, -TitlebarHeight);
            titlebarPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            titlebarPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
            titlebarPanel.Click += new System.EventHandler(this.Child_Click);
            titlebarPanel.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            Contents.Controls.Add(titlebarPanel);
            titlebarPanel.ResumeLayout();

            if (digitalZoomButtonEx != null) {
                Contents.Controls.Remove(digitalZoomButtonEx);
                digitalZoomButtonEx.Dispose();
            }
            // Zoom button at the far left of the titlebar. Its MouseDown and MouseUp are re-raised
            // on the tile; zoom is toggled through tabOpenController.ZoomChangedEvent.
            digitalZoomButtonEx = new Panel();
            digitalZoomButtonEx.SuspendLayout();
            digitalZoomButtonEx.Name = "digitalZoomButtonEx1";
            digitalZoomButtonEx.TabStop = false;
            digitalZoomButtonEx.Size = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
            digitalZoomButtonEx.Location = new System.Drawing.Point(0, 1);
            digitalZoomButtonEx.Enabled = true;
            digitalZoomButtonEx.BackgroundImage = Resource1.zoom_nicht_aktiviert;
            digitalZoomButtonEx.BackgroundImageLayout = ImageLayout.None;
            digitalZoomButtonEx.MouseDown += new System.Windows.Forms.MouseEventHandler(this.digitalZoomButton_MouseDown);
            digitalZoomButtonEx.MouseUp += new System.Windows.Forms.MouseEventHandler(this.digitalZoomButton_MouseUp);
            digitalZoomButtonEx.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);
            titlebarPanel.Controls.Add(digitalZoomButtonEx);
            digitalZoomButtonEx.ResumeLayout();

            if (shadowbox != null) {
                Contents.Controls.Remove(shadowbox);
                shadowbox.Dispose();
            }
            // Hidden highlight behind the tab area; cyreRix_MouseMove shows it when the mouse
            // nears the tab, and tabOpenController_VisibleChanged hides it again.
            shadowbox = new Panel();
            shadowbox.SuspendLayout();
            shadowbox.Name = "shadowbox";
            shadowbox.TabStop = false;
            shadowbox.Size = new System.Drawing.Size(TitlebarHeight, TitlebarHeight);
            shadowbox.Location = new Point(0, -TitlebarHeight);
            shadowbox.Enabled = true;
            shadowbox.Visible = false;
            shadowbox.BackgroundImage = Resource1.gruen_schatten;
            shadowbox.BackgroundImageLayout = ImageLayout.Stretch;
            titlebarPanel.Controls.Add(shadowbox);
            shadowbox.ResumeLayout();

            // The joystick button appears only on non-archive tiles whose camera has at least one
            // continuous pan, tilt or zoom feature and no external PTZ back reference.
            showJoystickModeButton = true;
            if (this is ArchiveCameraGridObject || this is ArchiveCameraGridObjectEx)
                showJoystickModeButton = false;
            if (!vsEntity.Features.CanContinuousPan && !vsEntity.Features.CanContinuousTilt && !vsEntity.Features.CanContinuousZoom)
                showJoystickModeButton = false;
            if (vsEntity.ExternalPTZBackReference!=0)
                showJoystickModeButton = false;
            if (showJoystickModeButton)
            {
                if (joystickModeButtonEx != null)
                {
                    Contents.Controls.Remove(joystickModeButtonEx);
                    joystickModeButtonEx.Dispose();
                }
                joystickModeButtonEx = new Panel();
                joystickModeButtonEx.SuspendLayout();
                joystickModeButtonEx.Name = "joystickModeButtonEx1";
                joystickModeButtonEx.TabStop = false;
                joystickModeButtonEx.Size = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
                joystickModeButtonEx.Location = new System.Drawing.Point(TitlebarObjectSize, 1);
                joystickModeButtonEx.Enabled = true;
                joystickModeButtonEx.BackgroundImageLayout = ImageLayout.None;
                joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert;
                joystickModeButtonEx.Click += new System.EventHandler(this.joystickModeButton_Click);
                joystickModeButtonEx.MouseDown += new System.Windows.Forms.MouseEventHandler(this.joystickModeButton_MouseDown);
                joystickModeButtonEx.MouseUp += new System.Windows.Forms.MouseEventHandler(this.joystickModeButton_MouseUp);
                joystickModeButtonEx.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);
                titlebarPanel.Controls.Add(joystickModeButtonEx);
                joystickModeButtonEx.ResumeLayout();

                // The crosshair starts at the picture's center, and its visibility is restored
                // from CrosshairControlVisible, so a rebuild keeps the joystick-mode state.
                if (myCrossHair != null)
                {
                    Contents.Controls.Remove(myCrossHair);
                    myCrossHair.Dispose();
                }
                myCrossHair = new CrosshairControl();
                myCrossHair.BackColor = Color.Red;
                myCrossHair.ForeColor = Color.Red;
                myCrossHair.Size = new System.Drawing.Size(16, 16);
                myCrossHair.Visible = CrosshairControlVisible;
                myCrossHair.Location = new System.Drawing.Point(cyreRix.Location.X + cyreRix.Width / 2 - 0, cyreRix.Location.Y + cyreRix.Height / 2 - 0);
                Contents.Controls.Add(myCrossHair);
                myCrossHair.BringToFront();
            }

            // The label's start depends on the icons before it. With the joystick button it is
            // 2*16 + 3 = 35, without it 16 + 1 = 17; audio adds 16 + 2, giving 53 or 35 at the
            // default icon size.
            if (showJoystickModeButton)
                titlebarOffset = 2 * TitlebarObjectSize + 3;
            else
                titlebarOffset = TitlebarObjectSize + 1;

            if (bWithAudio)
                titlebarOffset += TitlebarObjectSize + 2;

            if (titlebar != null)
            {
                titlebarPanel.Controls.Remove(titlebar);
                titlebar.Dispose();
            }
            // The label shows the entity name, and setTitlebarTime later appends a frame time to
            // it.
            titlebar = new Label();
            titlebar.Name = "titlebar";
            titlebar.Text = Entity.Name;
            titlebar.TextAlign = ContentAlignment.MiddleLeft;
            titlebar.BackColor = Color.Black;
            titlebar.ForeColor = System.Drawing.Color.White;
            titlebar.BorderStyle = BorderStyle.None;
            titlebar.Location = new System.Drawing.Point(titlebarOffset, 0);

            if (SolneDor.IVS.Globals.Configuration.Conf.VideowallDisplayAgentModeUseBiggerTitlebar)
            {
                titlebar.Font = new System.Drawing.Font(titlebar.Font.Name, 16);
                titlebar.ForeColor = GridObject.ColorSelected;
            }
        
            titlebar.Click += new System.EventHandler(this.Child_Click);
            titlebar.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            titlebar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            titlebar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);

            // The width is clamped to at least 1, so the label has a positive size even when the
            // picture is narrower than the left icons.
            int width = 1;
            if (cyreRix.Width - titlebarOffset > 1)
                width = cyreRix.Width - titlebarOffset;
            titlebar.Enabled = true;
            titlebar.Size = new System.Drawing.Size(width, TitlebarHeight);

            titlebarPanel.Controls.Add(titlebar);

            if (tabOpenController != null) {
                Contents.Controls.Remove(tabOpenController);
                tabOpenController.Dispose();
            }
            // The tab holds zoom, PTZ and audio settings. Its ZoomChangedEvent and PTZChangedEvent
            // drive digitalZoomOn/Off and joystickModeOn/Off, and its settings object is passed to
            // the picture control.
            tabOpenController = new TabOpenController();
            tabOpenController.Init(Entity.ID, bWithAudio, showJoystickModeButton);
            tabOpenController.Visible = false;
            tabOpenController.Location = new System.Drawing.Point(cyreRix.Location.X, this.Height - tabOpenController.Height - 1);
            Contents.Controls.Add(tabOpenController);
            tabOpenController.ZoomChangedEvent += new System.EventHandler(this.tabOpenController_ZoomChangedEvent);
            tabOpenController.PTZChangedEvent += new System.EventHandler(this.tabOpenController_PTZChangedEvent);
            tabOpenController.VisibleChanged += new System.EventHandler(this.tabOpenController_VisibleChanged);
            // cyreRix_MouseMove, which shows the hidden titlebar and the tab, listens on the
            // picture, the panel, the label and each icon, so hovering anywhere near the bar
            // reaches it.
            cyreRix.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);
            titlebarPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);
            titlebar.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);

            // The preset position display exists only when the joystick button is shown, and
            // OnNewImage sends preset frames to it.
            if (showJoystickModeButton) {
                if (showPresetPosition2 != null) {
                    Contents.Controls.Remove(showPresetPosition2);
                    showPresetPosition2.Dispose();
                }
                showPresetPosition2 = new ShowPresetPosition2();
                showPresetPosition2.Visible = false;
                showPresetPosition2.Location = new System.Drawing.Point(cyreRix.Location.X, cyreRix.Location.Y);
                Contents.Controls.Add(showPresetPosition2);
                showPresetPosition2.BringToFront();
            }

            if(showNetworkStats != null) {
                Contents.Controls.Remove(showNetworkStats);
                showNetworkStats.Dispose();
            }
            // Network statistics sit at the picture's top-right corner; OnNewImage updates them
            // only while they are showing.
            showNetworkStats = new ShowNetworkStats();
            showNetworkStats.Location = new System.Drawing.Point(cyreRix.Right - showNetworkStats.Width, cyreRix.Location.Y);
            Contents.Controls.Add(showNetworkStats);

            // The audio icon sits just left of the name label. Mute shows the muted icon, and
            // PermanentOn, checked second, overrides it.
            if (bWithAudio) {
                if (audioMuteButtonEx != null) {
                    Contents.Controls.Remove(audioMuteButtonEx);
                    audioMuteButtonEx.Dispose();
                }
                audioMuteButtonEx = new Panel();
                audioMuteButtonEx.SuspendLayout();
                audioMuteButtonEx.Name = "joystickModeButtonEx1";
                audioMuteButtonEx.TabStop = false;
                audioMuteButtonEx.Size = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
                audioMuteButtonEx.Location = new System.Drawing.Point(0, 1);
                audioMuteButtonEx.Enabled = true;
                audioMuteButtonEx.BackgroundImageLayout = ImageLayout.None;
                audioMuteButtonEx.BackgroundImage = Resource1.audio_aktiviert;
                audioMuteButtonEx.MouseMove += new System.Windows.Forms.MouseEventHandler(cyreRix_MouseMove);

                if (tabOpenController.Mute) audioMuteButtonEx.BackgroundImage = Resource1.audio_deaktiviert;
                if (tabOpenController.PermanentOn) audioMuteButtonEx.BackgroundImage = Resource1.audio_immer_aktiviert_16x16;

                titlebarPanel.Controls.Add(audioMuteButtonEx);
                audioMuteButtonEx.ResumeLayout();

                // The handler is kept in a field so Dispose can detach the same delegate from
                // tabOpenController.settings.
                audioChangedEventHandler2 = new EventHandler(OnAudioChanged2);
                tabOpenController.settings.AudioChangedEvent += audioChangedEventHandler2;
            }

            if (recordingPictureBox != null) {
                titlebarPanel.Controls.Remove(recordingPictureBox);
                recordingPictureBox.Dispose();
            }
            // Recording icon at the right edge, x = picture width - 16 - 1. It starts in the
            // no-recording state until OnRecording reports otherwise.
            recordingPictureBox = new Panel();
            recordingPictureBox.SuspendLayout();
            recordingPictureBox.Name = "recordingPictureBox1";
            recordingPictureBox.TabStop = false;
            recordingPictureBox.Size = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
            recordingPictureBox.Enabled = true;
            recordingPictureBox.Location = new System.Drawing.Point(cyreRix.Width - TitlebarObjectSize - 1, 1);
            recordingPictureBox.MaximumSize = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
            recordingPictureBox.BackgroundImageLayout = ImageLayout.None;
            recordingPictureBox.BackgroundImage = Resource1.aufzeichnung_aus;
            recordingPictureBox.Click += new System.EventHandler(this.Child_Click);
            recordingPictureBox.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            recordingPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            recordingPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);

            titlebarPanel.Controls.Add(recordingPictureBox);
            recordingPictureBox.ResumeLayout();
            myRecordingToolTip.SetToolTip(this.recordingPictureBox, Constants.GetString("Tooltip.NoRecording"));


            if (watermarkPictureBox != null) {
                titlebarPanel.Controls.Remove(watermarkPictureBox);
                watermarkPictureBox.Dispose();
            }
            // Watermark icon just left of the recording icon, x = picture width - 2*16 - 2. It
            // stays hidden until SetNewWatermarkingState gets a nonzero code.
            watermarkPictureBox = new Panel();
            watermarkPictureBox.SuspendLayout();
            watermarkPictureBox.Name = "watermarkPictureBox";
            watermarkPictureBox.TabStop = false;
            watermarkPictureBox.Size = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
            watermarkPictureBox.Enabled = true;
            watermarkPictureBox.Location = new System.Drawing.Point(cyreRix.Width - 2 * TitlebarObjectSize - 2, 1);
            watermarkPictureBox.MaximumSize = new System.Drawing.Size(TitlebarObjectSize, TitlebarObjectSize);
            watermarkPictureBox.BackgroundImageLayout = ImageLayout.None;
            watermarkPictureBox.BackgroundImage = Resource1.watermarkingOff;
            watermarkPictureBox.Visible = false;
            watermarkPictureBox.Click += new System.EventHandler(this.Child_Click);
            watermarkPictureBox.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            watermarkPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            watermarkPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);

            titlebarPanel.Controls.Add(watermarkPictureBox);
            watermarkPictureBox.ResumeLayout();
            watermarkPictureBox.BringToFront();


            this.ResumeLayout();
            this.SizeChanged += new System.EventHandler(this.CameraGridObject_SizeChanged);
            this.EnabledChanged += new System.EventHandler(this.CameraGridObject_EnabledVisibleChanged);
            this.VisibleChanged += new System.EventHandler(this.CameraGridObject_EnabledVisibleChanged);
            // The picture control receives the entity, stream, device type and tab settings only
            // after all overlays have been added to Contents.
            cyreRix.Init(vsEntity, streamType, deviceType, tabOpenController.settings);

            if(cyreRix is DShowPicture) {
                (cyreRix as DShowPicture).MyDewarping = vsEntity.Dewarping;
            }
            // On a rebuild the old camera's handlers are detached before it is released, so late
            // events from it cannot reach the new controls.
            if (camera != null) {
                try {
                    camera.OnNewImage -= new CameraEngine.OnNewImageHandler(this.OnNewImage);
                    camera.OnEntityChanged -= new CameraEngine.OnEntityChangedHandler(this.OnEntityChanged);
                    camera.OnError -= new CameraEngine.OnErrorHandler(this.OnErrorEx);
                    camera.OnRecording -= new CameraService.OnRecordingHandler(this.OnRecording);
                    camera.OnService -= new CameraService.OnServiceHandler(this.OnServiceEx);
                    camera.OnContentStream -= new CameraService.OnContentStreamHandler(OnContentStream);
                    camera.OnAuthChanged -= new CameraEngine.OnAuthChangedHandler(this.OnAuthChanged);
                    camera.OnStatusControlLock -= new CameraService.OnStatusControlLockHandler(this.OnStatusControlLock);
                } catch (Exception exc) {
                    log.Error(" Error Deregistering Camera Events on Reinit: " + exc.Message + exc.StackTrace);
                }
                camera.SolneDorDispose();//Alle Kommandos und Events freigeben usw.
                camera.MyDispose();
                camera = null;
            }

            if (MyDecodedImageBuffer != null) {
                MyDecodedImageBuffer.Dispose();
                MyDecodedImageBuffer = null;
            }
            // If no Camera instance is returned, Init stops here with Error.Unknown after the
            // controls are built, leaving camera null.
            camera = Camera.GetInstance(Entity);

            if (camera == null) return Error.Unknown;

            // The image handler is attached before camera.Init is called.
            camera.OnNewImage += new CameraEngine.OnNewImageHandler(this.OnNewImage);
            if (bIgnoreUserRights) camera.SetIgnorUserRightsFlag();

            // A negative entity status is shown as an error right away, before the camera has
            // started.
            if (vsEntity.Status < 0) {
                Error vsError = new Error(vsEntity.Status);
                log.Warn("Camera is in Error Status at time of Gridobject.Init. " + Entity.Name + ": error status : " + vsError.ToString());
                OnErrorEx(this, new ErrorEventArgs(vsError));

            }
            camera.OnError += new CameraEngine.OnErrorHandler(this.OnErrorEx);
            camera.OnService += new CameraService.OnServiceHandler(this.OnServiceEx);
            if (UseAlternateVideoClassification) {
                camera.SetClassificationForService(VideoClassification);
            }
            // The camera's Init result is returned at the end, but setup continues even when it is
            // not OK.
            error = camera.Init(streamType);

            if (!camera.AccessRights.bPTZ) {
                joystickModeForbidden();
            }

            // A timeshift buffer is attached only for interactive DShowPicture tiles whose entity
            // enables it, sized by the camera's largest I-frame distance and the entity's buffer
            // size.
            if (!InitAsService && vsEntity != null && vsEntity.UseTimeShiftBuffer) {
                if (cyreRix.GetType() == typeof(DShowPicture)) {
                    Timeshift MyTs = new Timeshift(true, camera.GetMaxIFrameDistance(true, true, true), vsEntity.TimeshiftVideoBufferSize);
                    ((DShowPicture)cyreRix).Timeshift = MyTs;
                }
            }

            camera.OnEntityChanged += new CameraEngine.OnEntityChangedHandler(this.OnEntityChanged);
            camera.OnAuthChanged += new CameraEngine.OnAuthChangedHandler(this.OnAuthChanged);
            if (cyreRix != null)
                cyreRix.OnError += new CyreRix.OnErrorHandler(this.OnErrorEx);

            camera.OnRecording += new CameraService.OnRecordingHandler(this.OnRecording);
            camera.OnContentStream += new CameraService.OnContentStreamHandler(OnContentStream);
            camera.OnStatusControlLock += new CameraService.OnStatusControlLockHandler(this.OnStatusControlLock);

            MyPrivacyMask = null;

            log.Debug(Entity.Name + ": started");
            // On a rebuild the layout is recomputed and joystick mode is restored for the new
            // controls.
            if (timerWasInit) {
                ResizeCamImage();
                if (joystickMode) joystickModeOn();
            }
            if (wasSelected) {
                this.ObjSelect();
            }

            // LastVisible was set and Startup cleared above, so when the tile is enabled and
            // visible this takes the !Startup branch and starts the camera.
            CameraGridObject_EnabledVisibleChanged(this, new EventArgs());

            return error;
        }

        /// <summary>
        /// Titlebar colors change before base.ObjSelect is asked; the picture control's Selected
        /// flag is set only when the base accepts.
        /// </summary>
        public override bool ObjSelect() {
            titlebarPanel.BackColor = GridObject.ColorSelected;
            titlebar.BackColor = GridObject.ColorSelected;
            titlebar.ForeColor = Color.Black;
            titlebar.Refresh();

            if (!base.ObjSelect()) return false;
            if (cyreRix != null) cyreRix.Selected = true;
            return true;
        }

        /// <summary>
        /// Deselecting hides the tab. Network statistics stay visible when
        /// ShowNetworkStatsForAllCams is set.
        /// </summary>
        public override bool ObjDeselect() {
            tabOpenController.HideTab();
            if (!Configuration.Conf.ShowNetworkStatsForAllCams) {
                showNetworkStats.HideTab();
            }
            shadowbox.Visible = false;
            titlebarPanel.BackColor = System.Drawing.Color.FromKnownColor(ColorTitlebar);
            titlebar.BackColor = System.Drawing.Color.Black;
            titlebar.ForeColor = System.Drawing.Color.White;
            if (SolneDor.IVS.Globals.Configuration.Conf.VideowallDisplayAgentModeUseBiggerTitlebar)
            {
                titlebar.ForeColor = GridObject.ColorSelected;
            }
            titlebar.Refresh();

            if (!base.ObjDeselect()) return false;
            if (cyreRix != null) cyreRix.Selected = false;
            return true;
        }

        /// <summary>
        /// Empty here; subclasses can override it to refresh the statistics display.
        /// </summary>
        public virtual void UpdateNetworkStatsStatus() {

        }

        /// <summary>
        /// Statistics events are ignored. For other entity changes on a selected tile, the camera
        /// is re-registered with the PTZ manager.
        /// </summary>
        private void OnEntityChanged(object sender, IVSEventArgs ivsEvent) {
            if (ivsEvent.Type == EventType.CameraStatistic)
                return;
            if (ObjSelected) {
                PTZManager.DeregisterActiveCamera();
                PTZManager.RegisterActiveCamera(camera);
            }
            if (Entity == null) log.Error("Entity is null after EntityChanged");
        }
        /// <summary>
        /// Re-applies rights after a change. Without PTZ, an active joystick move is stopped,
        /// control commands are stopped on a selected tile, and the forbidden icon is shown; with
        /// PTZ, joystickModeOff resets the icon to its lock state. Audio without the right is
        /// forced to muted with state 2. A privacy right that differs from bHasPrivacyRight
        /// triggers a fresh mask fetch.
        /// </summary>
        protected virtual void OnAuthChanged(object sender, AuthChangedEventArgs authChangedEventArgs) {
            if (camera != null) {
                if (!camera.AccessRights.bPTZ && joystickMode) {
                    joystickModeOff();
                    mousePanTilt(-1, -1);
                }
                

                if (!camera.AccessRights.bPTZ && this.ObjSelected) {
                    camera.StopAllControlCommands(new CameraAsync.StopAllControlCommandsCallback(StopAllControlCommandsCallback));
                }

                if (!camera.AccessRights.bPTZ) {
                    joystickModeForbidden();
                }
                if (camera.AccessRights.bPTZ) {
                    joystickModeOff();
                }
                if (!camera.AccessRights.bAudio) {
                    tabOpenController.AudioState = 2;
                    tabOpenController.Mute = true;
                    MuteIconForbidden();

                } else {
                    if (tabOpenController.AudioState == 3)
                        MuteIconPermanent();
                    else
                        MuteIconOff();
                }

                if (camera.AccessRights.bPrivacyZones != bHasPrivacyRight)
                    BeginPrivacyMaskUpdate();
            }
        }

        /// <summary>
        /// Callback for StopAllControlCommands; the result is ignored.
        /// </summary>
        private void StopAllControlCommandsCallback(Error error) {
        }

        #endregion Initialization

        /// <summary>
        /// OnErrorEx shows the error message in overlay of the camera gridobject in csae of an error
        /// </summary>
        /// <param name="ErrorText">e.g. maintenance</param>
        protected void OnErrorEx(Error myError) {
            // Wraps the Error so the common OnErrorEx(object, ErrorEventArgs) path handles it;
            // RequestFrames passes this overload to ImageCollection as its error callback.
            OnErrorEx(this, new ErrorEventArgs(myError));
        }
        /// <summary>
        /// Shows free text as a service message under the Error_Client overlay, without the
        /// error-code mapping.
        /// </summary>
        protected void OnErrorEx(string ErrorText) {
            Overlay MyOverlay = Overlay.Error_Client;
            ShowServiceMessage(ErrorText);
            ShowOverlay = MyOverlay;
        }

        /// <summary>
        /// Converts the renderer's error args so picture-control errors take the same path as
        /// camera errors.
        /// </summary>
        protected void OnErrorEx(Object sender, SolneDor.IVS.Renderer.ErrorEventArgs errorEventArgs) {
            OnErrorEx(sender, new ErrorEventArgs(errorEventArgs.Result));
        }

        /// <summary>
        /// Central error handler. A failing result stops the picture, maps the code to an overlay,
        /// shows the error text, and shows the overlay only while the tile is running. An OK result
        /// clears the overlay and disposes any archive tile.
        /// </summary>
        protected void OnErrorEx(Object sender, ErrorEventArgs errorEventArgs) {
            if (!ErrorMessageGridObjectSoPreventRekursiveErrorMessages) {

                log.Info(Entity.Name + ": error status received: " + errorEventArgs.Result.ToString());

                if (errorEventArgs.Result != Error.OK) {
                    int errorCode = (int)errorEventArgs.Result.Code;

                    // Live streams ignore these network and frame-read codes completely: the
                    // picture keeps running and no overlay is shown.
                    if (MyStreamType == StreamType.Live) {
                        if (errorCode == (int)ErrorCode.CMTcpNotReachable ||
                            errorCode == (int)ErrorCode.MDSReadNextFrameFailed ||
                            errorCode == (int)ErrorCode.MDSReadPrevFrameFailed ||
                            errorCode == (int)ErrorCode.MDSReadNearFrameFailed ||
                            errorCode == (int)ErrorCode.CMNetwork)
                            return;
                    }

                    // Stops the picture control before the overlay replaces its content.
                    cyreRix.StopWithError();

                    Overlay MyOverlay = Overlay.NoImageAvailable;

                    // Mapping by code. For example, -33720 lies in -33739..-33701 and gives
                    // Error_Video, and -33745 lies in -33750..-33740 and gives Error_Audio; codes
                    // not matched gives Error_Server.
                    if (errorCode == (int)ErrorCode.Unknown) MyOverlay = Overlay.Error_Unknown;
                    else if (errorCode == (int)ErrorCode.SslTcpNotReachable ||
                        errorCode == (int)ErrorCode.CMNetwork ||
                        errorCode == (int)ErrorCode.CMTcpNotReachable ||
                        errorCode == (int)ErrorCode.MDNetwork ||
                        errorCode == (int)ErrorCode.ClientCreateSRPC ||
                        errorCode == (int)ErrorCode.ClientDisconnected ||
                        errorCode == (int)ErrorCode.ClientContentStreamTCPConnectionBroken) MyOverlay = Overlay.Error_Network;
                    else if (errorCode <= -33701 && errorCode >= -33750) {
                        if (errorCode <= -33701 && errorCode >= -33739)
                            MyOverlay = Overlay.Error_Video;
                        else if (errorCode < -33739 && errorCode >= -33750)
                            MyOverlay = Overlay.Error_Audio;
                        else
                            MyOverlay = Overlay.Error_Client;
                    } else if (errorCode == (int)ErrorCode.CameraAccessDenied)
                        MyOverlay = Overlay.AccesDenied;
                    else if (errorCode == (int)ErrorCode.ClientArchiveNoImage)
                        MyOverlay = Overlay.NoImageAvailable;
                    else
                        MyOverlay = Overlay.Error_Server;
                    
                    // The text message is shown even for ClientLowSystemResources, but for that
                    // code the overlay step below is skipped.
                    ShowErrorMessage(errorEventArgs.Result.Code);

                    if(errorCode == (int)ErrorCode.ClientLowSystemResources)
                        return;

                    // Overlays are shown only while the tile is running.
                    if (LastVisible) {
                        ShowOverlay = MyOverlay;
                        log.Info("SHowOverlay:" + MyOverlay);
                    }
                } else {
                    // Only the secondary stream hides the message here; other stream types just
                    // reset the recorded overlay and text.
                    if (MyStreamType == StreamType.SecondaryStream) HideErrorOrServiceMessage();
                    toolTextString = "";
                    RequestedOverlay = Overlay.None;
                    disposeArchiveGridObject();
                }
            }
        }

        /// <summary>
        /// Same flow as OnErrorEx, applied to camera service states. The error text is kept in
        /// toolTextString, and the mapping lacks the audio/video range and the no-image case.
        /// </summary>
        protected virtual void OnServiceEx(Object sender, ServiceEventArgs serviceArgs) {
            if (!ErrorMessageGridObjectSoPreventRekursiveErrorMessages) {
                Error serviceError = new Error(serviceArgs.State);
                log.Info(Entity.Name + ": service status received: " + serviceError.ToString());

                if (serviceError != Error.OK) {
                    int errorCode = (int)serviceError.Code;

                    if (MyStreamType == StreamType.Live) {
                        if (errorCode == (int)ErrorCode.CMTcpNotReachable ||
                            errorCode == (int)ErrorCode.MDSReadNextFrameFailed ||
                            errorCode == (int)ErrorCode.MDSReadPrevFrameFailed ||
                            errorCode == (int)ErrorCode.MDSReadNearFrameFailed ||
                            errorCode == (int)ErrorCode.CMNetwork)
                            return;
                    }

                    cyreRix.StopWithError();

                    // Service text is split at its first colon for display.
                    toolTextString = separatedErrorString(serviceError.ToString());

                    string errorString = separatedErrorString(serviceError.ToString());

                    Overlay MyOverlay = Overlay.Server_Unavailable;

                    if (errorCode == (int)ErrorCode.Unknown) MyOverlay = Overlay.Error_Unknown;
                    else if (errorCode == (int)ErrorCode.SslTcpNotReachable ||
                        errorCode == (int)ErrorCode.CMNetwork ||
                        errorCode == (int)ErrorCode.CMTcpNotReachable ||
                        errorCode == (int)ErrorCode.MDNetwork ||
                        errorCode == (int)ErrorCode.ClientCreateSRPC ||
                        errorCode == (int)ErrorCode.ClientDisconnected ||
                        errorCode == (int)ErrorCode.ClientContentStreamTCPConnectionBroken) MyOverlay = Overlay.Error_Network;
                    else if (errorCode == (int)ErrorCode.CameraAccessDenied) MyOverlay = Overlay.AccesDenied;
                    else
                        MyOverlay = Overlay.Error_Server;
                    ShowServiceMessage(serviceError.Code);

                    if (errorCode == (int)ErrorCode.ClientLowSystemResources)
                        return;

                    if (LastVisible) {
                        ShowOverlay = MyOverlay;
                        log.Info("ShowOverlay:" + MyOverlay);
                    }
                } else {
                    if (MyStreamType == StreamType.SecondaryStream) HideErrorOrServiceMessage();
                    toolTextString = "";
                    RequestedOverlay = Overlay.None;
                    disposeArchiveGridObject();
                }
            }
        }

        /// <summary>
        /// Sets the recording icon and tooltip. PreAlarm uses the same icon and text as Alarm. The
        /// tooltip text serves as the state key, so the icon is only replaced when the text
        /// changes.
        /// </summary>
        private void OnRecording(Object sender, RecordingEventArgs recordingArgs) {
            Image recordingPicture = null;
            string recordingToolTip = null;

            switch (recordingArgs.Recording) {
                case RecordingState.Normal:
                    recordingPicture = Resource1.aufzeichnung_standard;
                    recordingToolTip = Constants.GetString("Tooltip.StandardRecording");
                    break;
                case RecordingState.Alarm:
                    recordingPicture = Resource1.aufzeichnung_alarm;
                    recordingToolTip = Constants.GetString("Tooltip.AlarmRecording");
                    break;
                case RecordingState.PreAlarm:
                    recordingPicture = Resource1.aufzeichnung_alarm;
                    recordingToolTip = Constants.GetString("Tooltip.AlarmRecording");
                    break;
                default:
                    recordingPicture = Resource1.aufzeichnung_aus;
                    recordingToolTip = Constants.GetString("Tooltip.NoRecording");
                    break;
            }
            // The icon is only replaced when the state's tooltip text differs from the current
            // one.
            if (myRecordingToolTip.GetToolTip(this.recordingPictureBox) != recordingToolTip) {
                recordingPictureBox.BackgroundImage = recordingPicture;
                myRecordingToolTip.SetToolTip(this.recordingPictureBox, recordingToolTip);
            }
        }

        protected virtual void OnContentStream(Object sender, ContentInfo contentInfo) {
        }
        
        /// <summary>
        /// Dispatches each camera frame by type. Videowall clients ignore frames, and a failed
        /// frame stops the picture and goes to OnErrorEx. Drawing happens only while LastVisible is
        /// set. Afterwards the tile resyncs its size with what the picture control reports.
        /// </summary>
        protected virtual void OnNewImage(Object sender, NewImageEventArgs newImageEventArgs) {

            if (Configuration.Conf.IsVideowallClient) {
                return;
            }
            if (cyreRix != null) {
                if (newImageEventArgs.Result != Error.OK) {
                    cyreRix.Stop();
                    OnErrorEx(this, new ErrorEventArgs(newImageEventArgs.Result));
                    return;
                }

                // Recorded for every OK frame, drawn or not.
                lastFrameType = newImageEventArgs.FrameType;

                if (LastVisible) {
                    switch (newImageEventArgs.FrameType) {
                        
                        // JPEG images are rotated by the picture control only when the device
                        // cannot rotate JPEG itself. ImageRotation 90000, 180000 and 270000 select
                        // Rotate90, Rotate180 and Rotate270; any other nonzero value sets no flag.
                        case (int)FrameType.JPEG:
                            if ((cyreRix).GetType() == typeof(DShowPicture)) {
                                if (vsEntity.ImageRotation != 0 && !deviceDefinition.CanRotateJPEGImage) {
                                    if (vsEntity.ImageRotation == 90000)
                                        ((DShowPicture)cyreRix).Rotate90 = true;
                                    else if (vsEntity.ImageRotation == 180000)
                                        ((DShowPicture)cyreRix).Rotate180 = true;
                                    else if (vsEntity.ImageRotation == 270000)
                                        ((DShowPicture)cyreRix).Rotate270 = true;
                                } else
                                    ((DShowPicture)cyreRix).Rotate0 = true;

                            }
                            // These are the starting values passed by ref to GetSizeFromJPEG; a
                            // non-positive result drops the frame with a log entry.
                            short width = 640;
                            short height = 480;

                            DShowPicture.GetSizeFromJPEG(newImageEventArgs.ImageData as byte[], ref width, ref height);
                            if (width <= 0 || height <= 0) {
                                log.Error("CameraGridObject: OnNewImage: invalid image resolution: " + width.ToString() + ", " + height.ToString());
                                return;
                            }
                            // Resizes only on a resolution change, for example from 640x480 to
                            // 1280x720. The first frame after Init or a stop always resizes,
                            // because the placeholder 4/3 by 1 never matches.
                            if (bmpWidth != width || bmpHeight != height) {
                                bmpWidth = width;
                                bmpHeight = height;
                                ResizeCamImage2(width, height);
                            }

                            cyreRix.SetImageData(newImageEventArgs);
                            lastPictureTime = TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp);
                            break;

                        // Audio samples are played only on a selected, unmuted tile, or on any
                        // tile whose audio is permanently on.
                        case (int)FrameType.PCM:
                            if ((ObjSelected && tabOpenController != null && !tabOpenController.Mute)
                                || (tabOpenController != null && tabOpenController.PermanentOn)) //aka ObjSelected for always on audio
                                cyreRix.SetImageData(newImageEventArgs);
                            break;

                        // MPEG I, P and B frames share one path. Rotation is applied only when the
                        // device cannot rotate MPEG images itself.
                        case (int)FrameType.I:
                        case (int)FrameType.P:
                        case (int)FrameType.B:
                            if ((cyreRix).GetType() == typeof(DShowPicture)) {
                                if (vsEntity.ImageRotation != 0 && !deviceDefinition.CanRotateMPEGImage) {
                                    if (vsEntity.ImageRotation == 90000)
                                        ((DShowPicture)cyreRix).Rotate90 = true;
                                    else if (vsEntity.ImageRotation == 180000)
                                        ((DShowPicture)cyreRix).Rotate180 = true;
                                    else if (vsEntity.ImageRotation == 270000)
                                        ((DShowPicture)cyreRix).Rotate270 = true;
                                }
                                else
                                    ((DShowPicture)cyreRix).Rotate0 = true;

                            }

                            // Width and height are read as 2-byte values at offsets 0 and 2 of the
                            // frame data; non-positive values drop the frame.
                            short imageWidth = SolneDor.IVS.Globals.Utilities.GetInt2(newImageEventArgs.ImageData as byte[], 0);
                            short imageHeight = SolneDor.IVS.Globals.Utilities.GetInt2(newImageEventArgs.ImageData as byte[], 2);
                            if (imageWidth <= 0 || imageHeight <= 0) {
                                log.Error("CameraGridObject: OnNewImage: invalid image resolution: " + imageWidth.ToString() + ", " + imageHeight.ToString());
                                return;
                            }

                            // A size change breaks decoder continuity, so the next frame is
                            // decoded without the previous one.
                            bool previousFrameAvailable = continueFrame;
                            if (bmpWidth != imageWidth || bmpHeight != imageHeight) {
                                bmpWidth = imageWidth;
                                bmpHeight = imageHeight;
                                ResizeCamImage2(imageWidth, imageHeight);
                                continueFrame = false;
                                previousFrameAvailable = false;
                            }

                            // Suppress out of order frames
                            if (lastPictureTime > TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp)) {
                                continueFrame = false;
                                previousFrameAvailable = false;
                            }

                            // Out-of-order frames are still decoded, but without continuation from
                            // the previous frame.
                            cyreRix.SetImageData(newImageEventArgs, previousFrameAvailable);
                            continueFrame = true;
                            lastPictureTime = TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp);

                            // Byte 6 becomes the low byte of a 16-bit value with high byte 0, so
                            // the watermark code is 0 to 255; SetNewWatermarkingState handles 0 to
                            // 4.
                            byte[] watermarkingByteArray = new byte[2];
                            watermarkingByteArray[0] = (newImageEventArgs.ImageData as byte[])[6];
                            short watermarking = BitConverter.ToInt16(watermarkingByteArray, 0);
                            SetWatermarking(watermarking);
                            
                            break;
                        // Error images bypass the size and timestamp bookkeeping.
                        case (int)FrameType.ErrorImage:
                            cyreRix.SetErrorImage(newImageEventArgs);
                            break;
                        // Tracking data and rules both go to the picture control and mark
                        // AnyTrackingDataReceived.
                        case (int)FrameType.TrackingData:
                        case (int)FrameType.TrackingRules:
                            cyreRix.SetImageData(newImageEventArgs);
                            AnyTrackingDataReceived = true;
                            break;
                        // Statistics frames are dropped unless the statistics display exists and
                        // is showing.
                        case (int)FrameType.NetStatistic:
                            if (showNetworkStats == null || !showNetworkStats.Showing)
                            {
                                break;
                            }
                            showNetworkStats.UpdateStats(newImageEventArgs);
                            break;

                        // Preset frames are dropped on tiles without the preset display, which
                        // exist only when the joystick button is shown.
                        case (int)FrameType.PresetPosition://PresetPositionData received from the CameraService for ModernCams commands like PtzPreset, PtzTour
                            if (showPresetPosition2 == null)
                                break;
                            showPresetPosition2.UpdatePresetPosition(newImageEventArgs);
                            break;


                        // All other types, including JPEG-variant frames, go to the picture
                        // control, and their timestamp is recorded.
                        default:
                            cyreRix.SetImageData(newImageEventArgs);
                            lastPictureTime = TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp);
                            break;
                    }
                }

                // Resyncs with the size the picture control reports, which covers frame types
                // whose size was not parsed above. Exceptions here are logged, not passed on.
                try {
                    if (cyreRix != null && LastVisible) {
                        if ((bmpWidth != cyreRix.ImageWidth || bmpHeight != cyreRix.ImageHeight)) {
                            bmpWidth = cyreRix.ImageWidth;
                            bmpHeight = cyreRix.ImageHeight;
                            ResizeCamImage2((short)bmpWidth, (short)bmpHeight);
                        }
                    }
                } catch (Exception e) {
                    log.Error(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Shows an already built image as the picture control's error image; ShowOverlayHelper
        /// delivers blended overlays here.
        /// </summary>
        protected virtual void OnNewErrorImage(Object sender, NewImageEventArgs newImageEventArgs) {
            string name = "[CameraGridObject.OnNewErrorImage]";
            if (log.IsDebugEnabled)
                log.DebugFormat("{0} Camera = {1}, NewImageEventArgs = {2}", name, camera, newImageEventArgs);

            if (cyreRix != null) {
                cyreRix.SetErrorImage(newImageEventArgs);
            }
        }


        /// <summary>
        /// Empty handler.
        /// </summary>
        private void CameraGridObject_ContentsMouseHover(object sender, System.EventArgs e) {
        }
        #region Control Events

        /// <summary>
        /// Both setter branches store the value and apply it through ToggleAutoHideTitleBar, which
        /// also triggers a resize.
        /// </summary>
        public override bool AutoHideStatusLine {
            get {
                return autoHideStatusLine;
            }
            set {
                if (value) {
                    autoHideStatusLine = true;
                    ToggleAutoHideTitleBar(autoHideStatusLine);
                } else {
                    autoHideStatusLine = false;
                    ToggleAutoHideTitleBar(autoHideStatusLine);
                }
            }
        }

        #endregion Control Events
        #region Base Class Overrides

        /// <summary>
        /// Every size change re-runs the full layout.
        /// </summary>
        private void CameraGridObject_SizeChanged(object sender, System.EventArgs e) {
            ResizeCamImage();
        }
        #endregion Base Class Overrides

        /// <summary>
        /// Starts or stops the stream as the tile's enabled and visible state changes. Enabled and
        /// visible after a stop restarts both the picture and the camera. Enabled and visible after
        /// Init, when Startup is false, starts only the camera. Visible but disabled stops both. A
        /// hidden tile takes no branch.
        /// </summary>
        protected virtual void CameraGridObject_EnabledVisibleChanged(object sender, System.EventArgs e) {
            // A service tile without a camera leaves here, since the branches below use camera.
            if (InitAsService == true && camera == null) {
                log.Info("Change Enable/Visible Failsafe");
                return;
            }
            // The non-short-circuit & evaluates both properties; the result is the same as with
            // &&.
            if (this.Enabled & this.Visible) {
                // After a stop the picture is restarted before the camera, and a requested PTZ
                // lock is taken again.
                if (!LastVisible) {
                    log.Info(Entity.Name + ": starting /");
                    continueFrame = false;
                    if (cyreRix != null) {
                        cyreRix.Restart();
                    }

                    if (!(SolneDor.IVS.Globals.Configuration.Conf.IsVideowallClient)) {
                        camera.Start();
                    }

                    if (Configuration.Conf.PTZLockRequested) {
                        setPTZLock();
                    }
                    LastVisible = true;
                    Startup = true;
                    // Check if camera or any parent has error.
                    int status = CoreServiceHelper.AreAllParentsWithoutError(ent);
                    if (status < 0) {
                        Error statusError = new Error(status);
                        log.Warn("Camera is in Error Status at time of Visible Changed. " + Entity.Name + ": error status : " + statusError.ToString());
                        OnErrorEx(this, new ErrorEventArgs(statusError));
                    }
                } else if (!Startup) {
                    // First start after Init. The picture control is fresh from Init and needs no
                    // restart.
                    log.Info(Entity.Name + ": starting ");
                    continueFrame = false;
                    if (camera != null) {
                        if (!(SolneDor.IVS.Globals.Configuration.Conf.IsVideowallClient))
                            camera.Start();
                    } else {
                        log.Error("Camera was null !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    }

                    if (Configuration.Conf.PTZLockRequested) {
                        setPTZLock();
                    }
                    Startup = true;
                    LastVisible = true;

                    // Check if camera or any parent has error.
                    int status = CoreServiceHelper.AreAllParentsWithoutError(ent);
                    if (status < 0) {
                        Error statusError = new Error(status);
                        log.Warn("Camera is in Error Status at time of Visible Changed. " + Entity.Name + ": error status : " + statusError.ToString());
                        OnErrorEx(this, new ErrorEventArgs(statusError));
                    }

                }
            } else if (!this.Enabled & this.Visible) {
                // A running tile that is disabled but visible stops the camera and display, drops
                // the archive tile and placeholder size, and gives up a requested PTZ lock.
                if (LastVisible) {
                    LastVisible = false;
                    log.Info(Entity.Name + ": stopping ");
                    if (camera != null) {
                        camera.Stop();
                    }

                    if (cyreRix != null) {
                        cyreRix.StopDisplayingEx();
                    }

                    disposeArchiveGridObject();
                    ResetCameragridObjectOnStop();
                    if (Configuration.Conf.PTZLockRequested) {
                        removePTZLock();
                    }
                }
            }
           
        }

        /// <summary>
        /// Like the disabled branch of CameraGridObject_EnabledVisibleChanged, but it calls
        /// cyreRix.Stop instead of StopDisplayingEx. It does nothing when the tile is already
        /// stopped.
        /// </summary>
        public void Stop() {
            if (LastVisible) {
                LastVisible = false;
                log.Info(Entity.Name + ": stopping ");
                if (camera != null) {
                    camera.Stop();
                }
                if (cyreRix != null) {
                    cyreRix.Stop();
                }

                disposeArchiveGridObject();
                ResetCameragridObjectOnStop();
                if (Configuration.Conf.PTZLockRequested) {
                    removePTZLock();
                }

            }
        }

        /// <summary>
        /// Restores the placeholder size, so the first frame after a restart triggers a resize, and
        /// forgets the overlay.
        /// </summary>
        protected void ResetCameragridObjectOnStop() {
            bmpWidth = 4.0F / 3.0F;
            bmpHeight = 1;
            RequestedOverlay = Overlay.None;
        }

        #endregion Base Class Overrides
        #region digitalZoom Methods

        #region digitalZoom Events

        /// <summary>
        /// Toggles zoom, then gives focus back to the picture and raises Click on the tile.
        /// </summary>
        private void digitalZoomButtonEx_Click(object sender, EventArgs e) {
            if (digitalZoom) {
                digitalZoomOff();
            } else {
                digitalZoomOn();
            }
            cyreRix.Focus();
            this.OnClick(e);
        }


        /// <summary>
        /// Converts the button-relative position to tile coordinates through screen coordinates
        /// before re-raising it on the base class, so handlers of the tile see positions in the
        /// tile's own space.
        /// </summary>
        private void digitalZoomButton_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + " digital Zoom: mouse down");
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        private void digitalZoomButton_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + " digital Zoom: mouse up");
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        /// <summary>
        /// Toggles joystick mode, then gives focus back to the picture and raises Click on the
        /// tile.
        /// </summary>
        private void joystickModeButton_Click(object sender, EventArgs e) {
            if (joystickMode) {
                joystickModeOff();
            } else {
                joystickModeOn();
            }
            cyreRix.Focus();
            this.OnClick(e);
        }


        private void joystickModeButton_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + " joystick mode: mouse down");
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        private void joystickModeButton_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + " joystick mode: mouse up");
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }


        /// <summary>
        /// In digital zoom only the left button continues. In joystick mode, a left press on a
        /// selected tile whose camera can pan and tilt continuously starts a move toward the
        /// pressed point. With dewarping, the left press also goes to the dewarping logic.
        /// </summary>
        private void Child_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + ": mouse down");
            if (digitalZoom && e.Button != MouseButtons.Left) return;

            if (joystickMode && ObjSelected) {
                VideoSourceEntity vse = Entity as VideoSourceEntity;
                if (vse.Features.CanContinuousPan && vse.Features.CanContinuousTilt && e.Button == MouseButtons.Left) {
                    mousePanTilt(e.X, e.Y);
                }
            }
            if (e.Button == MouseButtons.Left && cyreRix != null && cyreRix is DShowPicture
                && vsEntity.Dewarping.Enabled) {
                ((cyreRix as DShowPicture)).dewarping_MouseDown(e);
            }
            // The press is re-raised on the tile in tile coordinates.
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        /// <summary>
        /// Dewarping gets the release first. Digital zoom swallows it; joystick mode stops the move
        /// by passing -1, -1.
        /// </summary>
        private void Child_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            log.Info(Entity.Name + ": mouse up");
            if (cyreRix != null && cyreRix is DShowPicture && vsEntity.Dewarping.Enabled) {
                ((cyreRix as DShowPicture)).dewarping_MouseUp(e);
            }
            if (digitalZoom) return;
            if (joystickMode) mousePanTilt(-1, -1);
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        /// <summary>
        /// Enter and leave are not passed on while zoom or joystick mode owns the mouse.
        /// </summary>
        private void Child_MouseEnter(System.Object sender, System.EventArgs e) {
            log.Info(Entity.Name + ": mouse enter");
            if (digitalZoom || joystickMode) return;
            base.OnMouseEnter(e);

        }

        private void Child_MouseLeave(System.Object sender, System.EventArgs e) {
            log.Info(Entity.Name + ": mouse leave");
            if (digitalZoom || joystickMode) return;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// A left drag with dewarping enabled pans the dewarped view. Otherwise digital zoom
        /// swallows the move, and a left drag in joystick mode updates pan/tilt speed without
        /// re-raising it. All other moves reach the tile in tile coordinates.
        /// </summary>
        private void Child_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && cyreRix != null && cyreRix is DShowPicture
                && vsEntity.Dewarping.Enabled) {
                ((cyreRix as DShowPicture)).dewarping_RelativePT(e);
            } else {
                if (digitalZoom) return;

                if (joystickMode && e.Button == MouseButtons.Left) {
                    VideoSourceEntity vse = Entity as VideoSourceEntity;
                    if (vse.Features.CanContinuousPan && vse.Features.CanContinuousTilt) {
                        mousePanTilt(e.X, e.Y);
                    }
                    return;
                } else {
                    Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
                    p = this.PointToClient(p);
                    base.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                }
            }
        }

        /// <summary>
        /// The wheel only affects dewarping here; joystick zoom uses cyreRix_MouseWheel.
        /// </summary>
        private void Child_MouseWheel(object sender, MouseEventArgs e) {
            if (cyreRix != null && cyreRix is DShowPicture
                && vsEntity.Dewarping.Enabled) {
                ((cyreRix as DShowPicture)).dewarping_MouseWheel(sender, e);
            }
        }

        /// <summary>
        /// Clicks are not passed on while zoom or joystick mode is active, so a click does not
        /// change grid selection then.
        /// </summary>
        private void Child_Click(System.Object sender, System.EventArgs e) {
            log.Info(Entity.Name + ": click");
            if (digitalZoom || joystickMode) return;
            base.OnClick(e);
        }

        /// <summary>
        /// True while zoom or joystick mode owns the mouse.
        /// </summary>
        public bool SuppressFlyoutRequest {
            get {
                return digitalZoom || joystickMode;
            }
        }

        /// <summary>
        /// In joystick mode a double click stops all camera control commands before the double
        /// click is passed on.
        /// </summary>
        private void Child_DoubleClick(System.Object sender, System.EventArgs e) {
            log.Info(Entity.Name + ": doubleClick");
            if (joystickMode) {
                camera.StopAllControlCommands(new CameraAsync.StopAllControlCommandsCallback(StopAllControlCommandsCallback));
            }
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Attached only while joystick mode is on: joystickModeOn adds it, and joystickModeOff and
        /// joystickModeForbidden remove it.
        /// </summary>
        private void cyreRix_MouseWheel(object sender, MouseEventArgs e) {

            if (joystickMode) {
                joystickZ(e);
            }
        }

        #endregion digitalZoom Events

        /// <summary>
        /// Turns joystick mode off first, since both modes use the same mouse input.
        /// </summary>
        private void digitalZoomOn() {
            if (joystickMode) {
                joystickModeOff();
            }
            if (cyreRix != null) {
                cyreRix.EnabledZoom = true;
                cyreRix.Focus();
            }
            if (digitalZoomButtonEx != null) {
                // The old background image is disposed before the new one is assigned.
                if (digitalZoomButtonEx.BackgroundImage != null) {
                    digitalZoomButtonEx.BackgroundImage.Dispose();
                    digitalZoomButtonEx.BackgroundImage = null;
                }
                digitalZoomButtonEx.BackgroundImage = Resource1.zoom_aktiviert;
            }
            digitalZoom = true;
        }

        private void digitalZoomOff() {
            if (cyreRix != null)
                cyreRix.EnabledZoom = false;
            if (digitalZoomButtonEx != null) {
                if (digitalZoomButtonEx.BackgroundImage != null) {
                    digitalZoomButtonEx.BackgroundImage.Dispose();
                    digitalZoomButtonEx.BackgroundImage = null;
                }
                digitalZoomButtonEx.BackgroundImage = Resource1.zoom_nicht_aktiviert;
            }
            digitalZoom = false;
        }

        /// <summary>
        /// The bitmap holds two icons stacked vertically, enabled on top. For a 16x32 bitmap, index
        /// 0 crops (0, 0, 16, 16) and index 1 crops (0, 16, 16, 16).
        /// </summary>
        private Image getDigitalZoomBitmap(bool enabled) {
            int digitalZoomImageIndex;
            if (enabled) {
                digitalZoomImageIndex = 0;
            } else {
                digitalZoomImageIndex = 1;
            }
            int height = digitalZoomBitmap.Height / 2;
            System.Drawing.RectangleF cropRectangle = new System.Drawing.RectangleF(
               0, digitalZoomImageIndex * height,
               digitalZoomBitmap.Width, height);

            return digitalZoomBitmap.Clone(cropRectangle, digitalZoomBitmap.PixelFormat);
        }

        #endregion digitalZoom Methods

        #region joystickMode Methods

        /// <summary>
        /// DigitalZoomState 0 turns zoom on; any other value turns it off.
        /// </summary>
        private void tabOpenController_ZoomChangedEvent(object sender, EventArgs e) {
            if (tabOpenController.DigitalZoomState == 0) {
                digitalZoomOn();
            } else {
                digitalZoomOff();
            }

        }

        /// <summary>
        /// Enters joystick mode only if every check below passes, and returns without notice
        /// otherwise. On success it attaches the wheel handler, shows the crosshair and sets
        /// PTZState 4 when a lock exists (it can only be this client's, since others returned
        /// earlier) or 3 when there is none.
        /// </summary>
        private void joystickModeOn() {
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new MethodInvoker(joystickModeOn));
                return;
            }
            if (digitalZoom) {
                digitalZoomOff();
            }
            // Checks run in order: button present, not an archive tile, picture and camera
            // present, PTZ licensed, PTZ enabled on the entity, no lock held by another client,
            // PTZ right (unless rights are ignored), and at least one continuous feature.
            if (joystickModeButtonEx == null) return;
            if (this is ArchiveCameraGridObject) return;

            if (cyreRix == null) return;

            if (camera == null) return;
            if (camera.Ent == null) return;
            if (!CoreServiceHelper.GetILicenseManager(ent.InstallationID).EnablePTZ) return;
            var vse = camera.Ent as VideoSourceEntity;
            if (!vse.PTZEnabled)
                return;
            // A lock ID above 0 that differs from this client's ID means another client holds PTZ,
            // so joystick mode is refused.
            long lockID = Configuration.Conf.GetLock(Entity.InstallationID, Entity.ID);
            if (lockID > 0 && lockID != Configuration.Conf.GetClientID(Entity.InstallationID))
                return;
            IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
            if (!(bIgnoreUserRights ? true : camera.AccessRights.bPTZ)) return;
            if (!vse.Features.CanContinuousPan && !vse.Features.CanContinuousTilt && !vse.Features.CanContinuousZoom)
                return;

            if (cyreRix != null) {
                cyreRix.MouseWheel += new MouseEventHandler(this.cyreRix_MouseWheel);
            }
            if (myCrossHair != null) {
                myCrossHair.Visible = true;
                this.CrosshairControlVisible = true;
                myCrossHair.BringToFront();
                myCrossHair.Refresh();
            }
            if (joystickModeButtonEx.BackgroundImage != null) {
                joystickModeButtonEx.BackgroundImage.Dispose();
                joystickModeButtonEx.BackgroundImage = null;
            }
            if (lockID > 0) {
                joystickModeButtonEx.BackgroundImage = Resource1.ptz_aktiviert_von_mir_gesperrt;
                tabOpenController.PTZState = 4;
            } else {
                joystickModeButtonEx.BackgroundImage = Resource1.ptz_aktiviert;
                tabOpenController.PTZState = 3;
            }
            joystickMode = true;

        }

        /// <summary>
        /// Runs the same checks as joystickModeOn except the lock check, and changes no state.
        /// </summary>
        public bool checkPTZ() {
            if (joystickModeButtonEx == null) return false;
            if (this is ArchiveCameraGridObject) return false;

            if (cyreRix == null) return false;
            if (camera == null) return false;
            if (camera.Ent == null) return false;
            if (!CoreServiceHelper.GetILicenseManager(ent.InstallationID).EnablePTZ) return false;
            var vse = camera.Ent as VideoSourceEntity;
            if (!vse.PTZEnabled)
                return false;
            SolneDor.IVS.CoreServiceProxies.IAuthMgrProxy authMgrProxy = SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
            if (!(bIgnoreUserRights ? true : camera.AccessRights.bPTZ)) return false;
            if (!vse.Features.CanContinuousPan && !vse.Features.CanContinuousTilt && !vse.Features.CanContinuousZoom)
                return false;
            return true;
        }

        /// <summary>
        /// Leaves joystick mode and picks the icon from the lock state: PTZState 1 when this client
        /// holds the lock, 2 when another does, 0 when unlocked.
        /// </summary>
        private void joystickModeOff() {
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new MethodInvoker(joystickModeOff));
                return;
            }
            if (joystickModeButtonEx == null) return;
            if (cyreRix != null) {
                cyreRix.MouseWheel -= new MouseEventHandler(this.cyreRix_MouseWheel);
            }
            if (myCrossHair != null) {
                myCrossHair.Visible = false;
                this.CrosshairControlVisible = false;
            }
            if (joystickModeButtonEx != null) {
                if (joystickModeButtonEx.BackgroundImage != null) {
                    joystickModeButtonEx.BackgroundImage.Dispose();
                    joystickModeButtonEx.BackgroundImage = null;
                }
                long lockID = Configuration.Conf.GetLock(Entity.InstallationID, Entity.ID);
                bool lockedByMyself = false;
                if (lockID > 0 && lockID == Configuration.Conf.GetClientID(Entity.InstallationID))
                    lockedByMyself = true;
                if (lockedByMyself) {
                    joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert_von_mir_gesperrt;
                    tabOpenController.PTZState = 1;
                } else if (lockID > 0) {
                    joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert_gesperrt;
                    tabOpenController.PTZState = 2;
                } else {
                    joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert;
                    tabOpenController.PTZState = 0;
                }
            }
            joystickMode = false;

        }

        /// <summary>
        /// Like joystickModeOff, but shows the no-permission icon with PTZState 5, which
        /// tabOpenController_PTZChangedEvent and showPTZLockState treat as locked out.
        /// </summary>
        private void joystickModeForbidden() {
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new MethodInvoker(joystickModeForbidden));
                return;
            }
            if (cyreRix != null) {
                cyreRix.MouseWheel -= new MouseEventHandler(this.cyreRix_MouseWheel);
            }
            if (myCrossHair != null) {
                myCrossHair.Visible = false;
                this.CrosshairControlVisible = false;
            }
            if (joystickModeButtonEx != null) {
                if (joystickModeButtonEx.BackgroundImage != null) {
                    joystickModeButtonEx.BackgroundImage.Dispose();
                    joystickModeButtonEx.BackgroundImage = null;
                }
                joystickModeButtonEx.BackgroundImage = Resource1.ptz_keine_Berechtigung;
                tabOpenController.PTZState = 5;
            }
            joystickMode = false;

        }



        /// <summary>
        /// Square icons are stacked vertically, with height equal to width, so index n crops at y =
        /// n * width; for a 16-pixel-wide strip, index 2 starts at y 32.
        /// </summary>
        private Image getJoystickModeBitmap(int index) {
            int iconHeight = joystickModeBitmap.Width;
            System.Drawing.RectangleF cropRectangle = new System.Drawing.RectangleF(
               0, index * iconHeight,
               joystickModeBitmap.Width, iconHeight);

            return joystickModeBitmap.Clone(cropRectangle, joystickModeBitmap.PixelFormat);
        }

        /// <summary>
        /// States 3 and 4 request joystick mode. State 5, no permission, is ignored, and every
        /// other state turns it off.
        /// </summary>
        private void tabOpenController_PTZChangedEvent(object sender, EventArgs e) {
            if (tabOpenController.PTZState == 3 || tabOpenController.PTZState == 4) {
                joystickModeOn();
            } else if (tabOpenController.PTZState != 5) {
                joystickModeOff();
            }
        }

        #endregion joystickMode Methods

        #region audio

        /// <summary>
        /// Shows the muted icon; mute on means audio off.
        /// </summary>
        private void MuteIconOn() {
            if (audioMuteButtonEx != null) {
                if (audioMuteButtonEx.BackgroundImage != null) {
                    audioMuteButtonEx.BackgroundImage.Dispose();
                    audioMuteButtonEx.BackgroundImage = null;
                }
                audioMuteButtonEx.BackgroundImage = Resource1.audio_deaktiviert;
            }
        }

        private void MuteIconOff() {
            if (audioMuteButtonEx != null) {
                if (audioMuteButtonEx.BackgroundImage != null) {
                    audioMuteButtonEx.BackgroundImage.Dispose();
                    audioMuteButtonEx.BackgroundImage = null;
                }
                audioMuteButtonEx.BackgroundImage = Resource1.audio_aktiviert;
            }
        }

        private void MuteIconPermanent() {
            if (audioMuteButtonEx != null) {
                if (audioMuteButtonEx.BackgroundImage != null) {
                    audioMuteButtonEx.BackgroundImage.Dispose();
                    audioMuteButtonEx.BackgroundImage = null;
                }
                audioMuteButtonEx.BackgroundImage = Resource1.audio_immer_aktiviert_16x16;
            }
        }

        /// <summary>
        /// Tag "forbidden" marks that the no-permission icon is already set, so repeated auth
        /// events do not replace it again.
        /// </summary>
        private void MuteIconForbidden() {
            if (audioMuteButtonEx != null) {
                if (audioMuteButtonEx.Tag != null && audioMuteButtonEx.Tag.ToString() == "forbidden")
                    return;
                if (audioMuteButtonEx.BackgroundImage != null) {
                    audioMuteButtonEx.BackgroundImage.Dispose();
                    audioMuteButtonEx.BackgroundImage = null;
                }
                audioMuteButtonEx.BackgroundImage = Resource1.audio_keine_Berechtigung;
                audioMuteButtonEx.Tag = "forbidden";
            }
        }

        /// <summary>
        /// Loads the strip on first use, then crops a square icon the same way as
        /// getJoystickModeBitmap.
        /// </summary>
        private Image getMuteIconBitmap(int index) {
            if (audioMuteBitmap == null)
                loadBitmapFromAssembly("MuteIcon1.gif", out audioMuteBitmap);
            int iconHeight = audioMuteBitmap.Width;
            System.Drawing.RectangleF cropRectangle = new System.Drawing.RectangleF(
               0, index * iconHeight,
               audioMuteBitmap.Width, iconHeight);

            return audioMuteBitmap.Clone(cropRectangle, audioMuteBitmap.PixelFormat);
        }

        /// <summary>
        /// Mute wins over PermanentOn, which wins over plain on.
        /// </summary>
        protected void OnAudioChanged2(object sender, EventArgs e) {
            if (tabOpenController.Mute) {
                MuteIconOn();
            } else if (tabOpenController.PermanentOn) {
                MuteIconPermanent();
            } else {
                MuteIconOff();
            }
        }

        #endregion audio

        #region PTZ
        /// <summary>
        /// Only a visible, enabled tile requests the lock.
        /// </summary>
        public override void RequestPTZLock() {
            
            if (!this.Visible || !this.Enabled) {
                return;
            }
            setPTZLock();
        }

        /// <summary>
        /// Needs the CameraPTZPriority right. It sends Lock with the event profile's PTZ lock
        /// timeout and stops any pan/tilt; the lock state comes back later through
        /// OnStatusControlLock.
        /// </summary>
        private void setPTZLock() {
            bool hasRight = CoreServiceHelper.HasRight(Entity, RightType.CameraPTZPriority);
            if (!hasRight)
                return;
            log.Debug(Entity.Name + "InstanceID: " + _instanceID + " send Lock command");
            camera.Lock(CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).Profile.PTZLockTimeout);
            mousePanTilt(-1, -1);
        }

        /// <summary>
        /// Releasing also needs the CameraPTZPriority right.
        /// </summary>
        public override void ReleasePTZLock() {
            bool hasRight = CoreServiceHelper.HasRight(Entity, RightType.CameraPTZPriority);
            if (!hasRight)
                return;
            removePTZLock();
        }
        /// <summary>
        /// Sends Unlock only when the lock recorded for this instance belongs to this client's ID;
        /// no record (ID 0 or less) means nothing to release.
        /// </summary>
        private void removePTZLock() {
            long lockID;
            if (Entity != null) {
                lockID = Configuration.Conf.GetLock(Entity.InstallationID, Entity.ID, _instanceID);
                if (lockID <= 0)
                    return;
                if (lockID == Configuration.Conf.GetClientID(Entity.InstallationID)) {
                    log.Debug(Entity.Name + "InstanceID: " + _instanceID + " send Unlock command");
                    camera.Unlock();
                }
            }
        }

        /// <summary>
        /// Lock ID 0 or less means unlocked; this client's ID means locked by this client; any
        /// other ID belongs to a foreign locker.
        /// </summary>
        protected virtual void OnStatusControlLock(Object sender, StatusControlLockEventArgs statusControlLockEventArgs) {
            log.Debug("StatusControlLock received: " + Entity.Name + "InstanceID: " + _instanceID + "ID: " + statusControlLockEventArgs.ID + "User: " + statusControlLockEventArgs.User);
            if (statusControlLockEventArgs.ID <= 0)
                onPtzUnLock();
            else if (statusControlLockEventArgs.ID == Configuration.Conf.GetClientID(Entity.InstallationID))
                onPtzLockByMyself();
            else
                onPtzLockByForeigner(statusControlLockEventArgs.ID, statusControlLockEventArgs.User);
        }

        /// <summary>
        /// Drops this instance's lock record and shows the unlocked state.
        /// </summary>
        private void onPtzUnLock() {
            Configuration.Conf.RemoveLock(Entity.InstallationID, Entity.ID, _instanceID);
            showPTZLockState(false, false, "");
        }
        /// <summary>
        /// The record is replaced rather than added, so each instance keeps at most one record.
        /// </summary>
        private void onPtzLockByMyself() {
            Configuration.Conf.RemoveLock(Entity.InstallationID, Entity.ID, _instanceID);
            Configuration.Conf.AddCameraLock(Entity.InstallationID, Entity.ID, _instanceID, Configuration.Conf.GetClientID(Entity.InstallationID));
            showPTZLockState(true, true, "");
        }
        /// <summary>
        /// A foreign lock ends joystick mode, stops pan/tilt and all control commands, then records
        /// the foreign locker's ID for this instance.
        /// </summary>
        private void onPtzLockByForeigner(long lockerID, string lockerName) {
            Configuration.Conf.RemoveLock(Entity.InstallationID, Entity.ID, _instanceID);
            if (joystickMode) {
                joystickModeOff();
                mousePanTilt(-1, -1);
            }
            camera.StopAllControlCommands(new CameraAsync.StopAllControlCommandsCallback(StopAllControlCommandsCallback));
            Configuration.Conf.AddCameraLock(Entity.InstallationID, Entity.ID, _instanceID, lockerID);
            showPTZLockState(true, false, lockerName);
        }
        /// <summary>
        /// Maps the lock state to the icon and PTZState codes. Unlocked gives 3 in joystick mode,
        /// keeps 5, or else 0. Locked by this client gives 4 in joystick mode with the right, 5
        /// without the right, or else 1. A foreign lock gives 2 with the locker's name, or 5
        /// without the right.
        /// </summary>
        private void showPTZLockState(bool locked, bool byMyself, string lockerName) {
            if (!locked) {
                if (joystickModeButtonEx != null) {
                    if (joystickModeButtonEx.BackgroundImage != null) {
                        joystickModeButtonEx.BackgroundImage.Dispose();
                        joystickModeButtonEx.BackgroundImage = null;
                    }
                    // State 5 is kept on unlock, so a tile without permission does not show an
                    // available icon.
                    if (joystickMode && tabOpenController.PTZState != 5) {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_aktiviert;
                        tabOpenController.PTZState = 3;
                    } else if (tabOpenController.PTZState == 5) {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_keine_Berechtigung;
                    } else {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert;
                        tabOpenController.PTZState = 0;
                    }
                }
                tabOpenController.SetLockerName("");
            } else {
                if (joystickModeButtonEx == null) return;
                if (joystickModeButtonEx.BackgroundImage != null) {
                    joystickModeButtonEx.BackgroundImage.Dispose();
                    joystickModeButtonEx.BackgroundImage = null;
                }
                if (byMyself) {
                    if (joystickMode && camera.AccessRights.bPTZ) {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_aktiviert_von_mir_gesperrt;
                        tabOpenController.PTZState = 4;
                    } else if (!camera.AccessRights.bPTZ) {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_keine_Berechtigung;
                        tabOpenController.PTZState = 5;
                    } else {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert_von_mir_gesperrt;
                        tabOpenController.PTZState = 1;
                    }
                } else {
                    if (camera.AccessRights.bPTZ) {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_nicht_aktiviert_gesperrt;
                        tabOpenController.PTZState = 2;
                        tabOpenController.SetLockerName(lockerName);
                    } else {
                        joystickModeButtonEx.BackgroundImage = Resource1.ptz_keine_Berechtigung;
                        tabOpenController.PTZState = 5;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Two stacked lock icons split at half height: index 0 for a lock held by this client, 1
        /// for a foreign lock.
        /// </summary>
        private Image getPtzLockBitmap(bool byMyself) {
            int ptzLockImageIndex;
            if (byMyself) {
                ptzLockImageIndex = 0;
            } else {
                ptzLockImageIndex = 1;
            }
            int height = ptzLockBitmap.Height / 2;
            System.Drawing.RectangleF cropRectangle = new System.Drawing.RectangleF(
               0, ptzLockImageIndex * height,
               ptzLockBitmap.Width, height);

            return ptzLockBitmap.Clone(cropRectangle, ptzLockBitmap.PixelFormat);
        }

        #endregion PTZ
        #region autohidetitlebar

        /// <summary>
        /// On: hides the bar, gives the picture the full height and moves the bar over the
        /// picture's bottom strip. Off: reserves the strip below the picture again and shows the
        /// bar. The bar is shown only after the offsets are reset, then the layout is recomputed.
        /// </summary>
        private void ToggleAutoHideTitleBar(bool OnOff) {
            if (OnOff) {
                MakeTitleBarVisible(false);
                SpaceForTitlebarHeight = 0;
                TitleBarYOffset = TitlebarHeight;
            } else {
                SpaceForTitlebarHeight = TitlebarHeight;
                TitleBarYOffset = 0;
            }
            if (!OnOff) MakeTitleBarVisible(true);
            ResizeCamImage();
        }

        /// <summary>
        /// Works only on the selected tile. While the bar is hidden, the mouse must be in a band
        /// that starts 34 px above the panel's top and is 50 px tall; for a panel at y 200 that is
        /// y 166 to 215. Then the bar is shown and the hide timer started. A second band, as wide
        /// as the tab plus 10 px, opens the tab and shows the shadow highlight.
        /// </summary>
        protected virtual void cyreRix_MouseMove(Object sender, MouseEventArgs e) {
            if (!this.ObjSelected) return;
            Point mousePos = System.Windows.Forms.Cursor.Position;
            if (!titlebarPanelVisible) {
                Rectangle titlebarHitareaRectangle1 = new Rectangle(PointToScreen(new Point(titlebarPanel.Location.X, titlebarPanel.Location.Y - 34)), new Size(titlebarPanel.Width, 50));

                if (!titlebarHitareaRectangle1.Contains(mousePos))
                    return;

                MakeTitleBarVisible(true);
                AutoHideTimer.Interval = 2000;
                AutoHideTimer.Start();
            }
            Point tabLocationPoint = PointToScreen(new Point(titlebarPanel.Location.X, titlebarPanel.Location.Y - 34));
            Rectangle shadowHitareaRectangle = new Rectangle(tabLocationPoint.X, tabLocationPoint.Y, tabOpenController.Width + 10, 50);
            if (!shadowHitareaRectangle.Contains(mousePos))
                return;

            tabOpenController.ShowTab();
            // The shadow's current background image is disposed before a fresh one is set; Init
            // gives it one, so it is not null here.
            shadowbox.BackgroundImage.Dispose();
            shadowbox.BackgroundImage = Resource1.gruen_schatten;
            shadowbox.Visible = true;
        }
        /// <summary>
        /// Any change of the tab's visibility hides the shadow highlight.
        /// </summary>
        private void tabOpenController_VisibleChanged(Object sender, EventArgs e) {
            shadowbox.Visible = false;
        }

        /// <summary>
        /// Hiding is postponed while the tab is open: the hide timer is restarted instead. The
        /// panel and tab are brought to front, so they lie over the picture.
        /// </summary>
        protected virtual void MakeTitleBarVisible(bool OnOff) {
            if (titlebarPanel != null) {
                if (titlebarPanelVisible == OnOff) return;
                if (!OnOff && tabOpenController.Visible) {
                    AutoHideTimer.Start();
                    return;
                }
                titlebarPanel.SuspendLayout();
                titlebarPanel.BringToFront();
                tabOpenController.BringToFront();
                titlebarPanel.Visible = OnOff;
                titlebarPanelVisible = OnOff;
                titlebarPanel.ResumeLayout();
            }
        }

        /// <summary>
        /// Shows the bar when the mouse is over the picture's bottom strip, as tall as the zoom
        /// button, and starts the hide timer.
        /// </summary>
        private void CameraGridObject_TitleMouseHover(object sender, EventArgs e) {
            if (!this.ObjSelected) return;
            Point mousePos = System.Windows.Forms.Cursor.Position;
            Rectangle titlebarHitareaRectangle = new Rectangle(PointToScreen(new Point(cyreRix.Location.X, cyreRix.Location.Y + cyreRix.Height - digitalZoomButtonEx.Height)),
                                                                                                           new Size(cyreRix.Width, digitalZoomButtonEx.Height));
            if (!titlebarHitareaRectangle.Contains(mousePos))
                return;
            MakeTitleBarVisible(true);
            AutoHideTimer.Start();
        }

        /// <summary>
        /// Hides the bar and stops the timer once the mouse is outside the bar's area; while the
        /// mouse stays on it, the timer keeps ticking every 2 s.
        /// </summary>
        private void AutoHideTimer_Tick(object sender, EventArgs e) {
            Point mousePos = System.Windows.Forms.Cursor.Position;
            Rectangle titlebarHitareaRectangle = new Rectangle(PointToScreen(titlebarPanel.Location),
                                                                     new Size(cyreRix.Width, titlebarPanel.Height));
            //hide the titlebar when the mouse is not on it
            if (!titlebarHitareaRectangle.Contains(mousePos)) {
                AutoHideTimer.Stop();
                MakeTitleBarVisible(false);
                return;
            }
            AutoHideTimer.Interval = 2000;

        }

        #endregion autohidetitlebar

        #region watermarking

        /// <summary>
        /// Only a changed code reaches SetNewWatermarkingState.
        /// </summary>
        private void SetWatermarking(short watermarking) {
            if (WatermarkingState != watermarking)
                SetNewWatermarkingState(watermarking);
        }

        /// <summary>
        /// Code 0 hides the icon. Code 1 shows the off icon, 2 and 4 the error icon, 3 the OK icon.
        /// Any other value also hides the icon and clears its image. The new code is stored, so
        /// SetWatermarking skips it until it changes again.
        /// </summary>
        private void SetNewWatermarkingState(short watermarking) {
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new Action<short>(SetNewWatermarkingState), new Object[] { watermarking });
                return;
            }
            Image watermarkingImage = null;
            bool watermarkingImageVisible = false;
            switch (watermarking) {
                case 0:
                    //watermarking is disabled
                    watermarkingImageVisible = false;
                    break;
                case 1:
                    watermarkingImageVisible = true;
                    watermarkingImage = Resource1.watermarkingOff;
                    break;
                case 2:
                    watermarkingImageVisible = true;
                    watermarkingImage = Resource1.watermarkingError;
                    break;
                case 3:
                    watermarkingImageVisible = true;
                    watermarkingImage = Resource1.watermarkingOK;
                    break;
                case 4:
                    watermarkingImageVisible = true;
                    watermarkingImage = Resource1.watermarkingError;
                    break;
            }
            if (watermarkingImageVisible != watermarkPictureBox.Visible)
                watermarkPictureBox.Visible = watermarkingImageVisible;
            watermarkPictureBox.BackgroundImage = watermarkingImage;
            WatermarkingState = watermarking;
        }

        #endregion watermarking

        /// <summary>
        /// Takes the first manifest resource of the calling assembly whose name ends with
        /// resourceName. No match, or any exception, yields a 1x1 bitmap. The result is Error.OK on
        /// every path.
        /// </summary>
        protected Error loadBitmapFromAssembly(String resourceName, out Bitmap bitmap) {
            String[] resources;
            try {
                resources = Assembly.GetCallingAssembly().GetManifestResourceNames();
                String bmpName = "";
                for (int i = 0; i < resources.Length; i++) {
                    if (resources[i].EndsWith(resourceName)) {
                        bmpName = resources[i];
                        break;
                    }
                }
                if (bmpName == "") {
                    bitmap = new Bitmap(1, 1);
                    return Error.OK;
                }
                Stream stream;
                stream = Assembly.GetCallingAssembly().GetManifestResourceStream(bmpName);
                bitmap = new Bitmap(stream);
            } catch {
                bitmap = new Bitmap(1, 1);
            }
            return Error.OK;
        }

        #region resize

        /// <summary>
        /// Sizes the picture by stretch or aspect ratio, then places the titlebar, icons,
        /// crosshair, tab, preset display and statistics relative to the picture's new bounds.
        /// Service tiles skip this, and the work is re-issued through Utilities.Invoke when
        /// required.
        /// </summary>
        internal virtual void ResizeCamImage() {
            if (InitAsService) {
                return;
            }


            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new MethodInvoker(ResizeCamImage));
                return;
            }

            if (!preserveAspectRatio) {
                ResizeCamImageStretch();
            } else {
                ResizeCamImagePreserveRatio();
                
            }

            // Centers the icons vertically: (17 - 16)/2 = 0 at the default height, (25 - 16)/2 = 4
            // with the bigger titlebar.
            int yOffset = (TitlebarHeight - TitlebarObjectSize) / 2;

            if (digitalZoomButtonEx != null)
                digitalZoomButtonEx.Location = new System.Drawing.Point(1, 1 + yOffset);
            if (showJoystickModeButton && joystickModeButtonEx != null)
                joystickModeButtonEx.Location = new System.Drawing.Point(TitlebarObjectSize + 3, 1 + yOffset);

            // The audio icon sits just left of the label's start at titlebarOffset.
            if (bWithAudio)
                audioMuteButtonEx.Location = new System.Drawing.Point(titlebarOffset - TitlebarObjectSize, 1 + yOffset);

            // The shadow highlight sits right after the tab's width.
            shadowbox.Location = new Point(tabOpenController.Width, 0);

            if (cyreRix != null) {
                if (myCrossHair != null) {
                    myCrossHair.Location = new System.Drawing.Point(cyreRix.Location.X + cyreRix.Width / 2, cyreRix.Location.Y + cyreRix.Height / 2);
                    myCrossHair.Refresh();
                }

                titlebar.Location = new System.Drawing.Point(titlebarOffset, 0);
                // The label fills the space between the left icons and the recording icon; for a
                // 320-pixel picture with offset 53 that is 320 - 53 - 16 - 2 = 249.
                titlebar.Size = new System.Drawing.Size(cyreRix.Width - titlebarOffset - TitlebarObjectSize - 2, TitlebarHeight);
                titlebarPanel.SuspendLayout();

                // The bar's top is the picture's bottom minus TitleBarYOffset: just below the
                // picture normally, over its bottom strip in auto-hide mode.
                titlebarPanel.Location = new System.Drawing.Point(cyreRix.Location.X, cyreRix.Location.Y + cyreRix.Height - TitleBarYOffset);
                titlebarPanel.Size = new System.Drawing.Size(cyreRix.Width, TitlebarHeight);
                recordingPictureBox.Location = new System.Drawing.Point(cyreRix.Width - TitlebarObjectSize - 1, 1 + yOffset);
                watermarkPictureBox.Location = new System.Drawing.Point(cyreRix.Width - 2 * TitlebarObjectSize - 2, 1 + yOffset);
                titlebarPanel.ResumeLayout();

                // The tab's bottom is aligned with the bar's bottom, so it opens upward from the
                // bar.
                tabOpenController.Location = new System.Drawing.Point(cyreRix.Location.X,
                                                                                  titlebarPanel.Location.Y + titlebarPanel.Height - tabOpenController.Height
                                                                                  );
                if (showPresetPosition2 != null) {
                    showPresetPosition2.Location = new System.Drawing.Point(cyreRix.Location.X, cyreRix.Location.Y);
                    showPresetPosition2.BringToFront();
                }
                
                showNetworkStats.Location = new System.Drawing.Point(cyreRix.Right-showNetworkStats.Width, cyreRix.Location.Y);

            }
        }

        /// <summary>
        /// Fills the content area minus the titlebar reserve, with both sides clamped to at least 8
        /// pixels.
        /// </summary>
        internal void ResizeCamImageStretch() {
            Size ctrlSize;
            ctrlSize = this.Contents.ClientSize;
            int width = ctrlSize.Width;
            if (width < 8) width = 8;

            int height = this.Contents.ClientSize.Height - SpaceForTitlebarHeight;
            if (height < 8) height = 8;

            if (cyreRix != null) {
                cyreRix.Location = new System.Drawing.Point(0, 0);
                cyreRix.Size = new System.Drawing.Size(width, height);
            }

        }

        /// <summary>
        /// Letterboxes the picture using the size the picture control reports. A wider image fills
        /// the width and is centered vertically; otherwise it fills the height and is centered
        /// horizontally. For example, contents 400x317 with reserve 17 give ratio 400/300 = 1.33; a
        /// 1920x1080 image (1.78) becomes 400x225 at y = (317 - (17 + 225) - 1)/2 = 37.
        /// </summary>
        internal virtual void ResizeCamImagePreserveRatio() {
            double ratioImage, ratioCtrl;
            int newHeight, newWidth;
            Size ctrlSize;
            float lastPositionWidth, lastPositionHeight;

            #region image size (omitted)

            if (cyreRix == null) {
                ratioImage = (double)4 / (double)3;
            } else {
                lastPositionWidth = cyreRix.ImageWidth;
                lastPositionHeight = cyreRix.ImageHeight;
                // An unknown size of -1 by -1 falls back to 4:3 and resets the placeholder, so the
                // next real frame still triggers a resize.
                if (lastPositionWidth == -1 && lastPositionHeight == -1) {
                    bmpWidth = 4.0F / 3.0F;
                    bmpHeight = 1;
                    ratioImage = (double)4 / (double)3;
                } else {
                    ratioImage = (double)lastPositionWidth / (double)lastPositionHeight;
                }
            }

            #endregion

            #region control size (omitted)

            // A content area no taller than the reserve falls back to 4:3.
            if (Contents.Height - SpaceForTitlebarHeight <= 0) {
                ratioCtrl = (double)4 / (double)3;
            } else {
                ratioCtrl = (double)Contents.Width / (double)(Contents.Height - SpaceForTitlebarHeight);
            }

            #endregion

            Point newLoc;
            Size newSize;

            // A non-positive ratio returns without changing the layout.
            if (ratioImage > ratioCtrl) {
                if (ratioImage <= 0) return;
                newWidth = this.Contents.ClientSize.Width;
                if (newWidth < 8)
                    newWidth = 8;
                newHeight = (int)(Contents.ClientSize.Width / ratioImage);
                if (newHeight < 8)
                    newHeight = 8;

                if (cyreRix != null) {
                    newSize = new Size(newWidth, newHeight);
                    if (cyreRix.Size != newSize) {
                        cyreRix.Size = newSize;
                    }
                    // The vertical offset centers the picture plus the titlebar reserve in the
                    // content height.
                    newLoc = new Point(0, (Contents.ClientSize.Height - (SpaceForTitlebarHeight + cyreRix.Height) - 1) / 2);
                    if (cyreRix.Location != newLoc) {
                        cyreRix.Location = newLoc;
                    }
                }
            } else {
                // The other branch fills the height and scales the width by the image ratio,
                // clamped to at least 8.
                newHeight = this.Contents.ClientSize.Height - SpaceForTitlebarHeight;
                if (newHeight < 8)
                    newHeight = 8;
                newWidth = (int)((this.Contents.ClientSize.Height - SpaceForTitlebarHeight) * ratioImage);
                if (newWidth < 8)
                    newWidth = 8;

                if (cyreRix != null) {
                    newSize = new Size(newWidth, newHeight);
                    if (cyreRix.Size != newSize) {
                        cyreRix.Size = newSize;
                    }

                    // For an exact fit the offset is (width - width - 1)/2 = 0, since integer
                    // division truncates -1/2 toward zero.
                    newLoc = new Point((Contents.ClientSize.Width - cyreRix.Width - 1) / 2, 0);
                    if (cyreRix.Location != newLoc) {
                        cyreRix.Location = newLoc;
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as ResizeCamImage, but with the frame size just parsed instead of the size
        /// the picture control reports. OnNewImage calls it when the resolution changes.
        /// </summary>
        internal virtual void ResizeCamImage2(short imageWidth, short imageHeight) {
            if (InitAsService) {
                return;
            }

            // Marshals through Utilities.Invoke with both sizes boxed as arguments.
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new SolneDor.IVS.Globals.Action<short, short>(ResizeCamImage2), new Object[] { imageWidth, imageHeight });
                return;
            }
            if (!preserveAspectRatio) {
                ResizeCamImageStretch();
            } else {
                // Uses the explicit frame size, so the layout does not wait for the picture
                // control to report the new size.
                ResizeCamImagePreserveRatio2(imageWidth, imageHeight);
            }

            int yOffset = (TitlebarHeight - TitlebarObjectSize) / 2;

            if (digitalZoomButtonEx != null)
                digitalZoomButtonEx.Location = new System.Drawing.Point(1, 1 + yOffset );
            if (showJoystickModeButton)
                joystickModeButtonEx.Location = new System.Drawing.Point(TitlebarObjectSize + 3, 1 + yOffset);
            if (bWithAudio)
                audioMuteButtonEx.Location = new System.Drawing.Point(titlebarOffset - TitlebarObjectSize, 1 + yOffset);

            shadowbox.Location = new Point(tabOpenController.Width, 0);

            if (cyreRix != null) {
                titlebar.Location = new System.Drawing.Point(titlebarOffset, 0);
                titlebar.Size = new System.Drawing.Size(cyreRix.Width - titlebarOffset - TitlebarObjectSize - 2, TitlebarHeight);
                if (myCrossHair != null) {
                    myCrossHair.Location = new System.Drawing.Point(cyreRix.Location.X + cyreRix.Width / 2, cyreRix.Location.Y + cyreRix.Height / 2);
                    myCrossHair.Refresh();
                }

                titlebarPanel.SuspendLayout();
                titlebarPanel.Location = new System.Drawing.Point(cyreRix.Location.X, cyreRix.Location.Y + cyreRix.Height - TitleBarYOffset);
                titlebarPanel.Size = new System.Drawing.Size(cyreRix.Width, TitlebarHeight);
                recordingPictureBox.Location = new System.Drawing.Point(cyreRix.Width - TitlebarObjectSize - 1, 1 + yOffset);
                watermarkPictureBox.Location = new System.Drawing.Point(cyreRix.Width - 2 * TitlebarObjectSize - 2, 1 + yOffset);
                titlebarPanel.ResumeLayout();

                tabOpenController.Location = new System.Drawing.Point(cyreRix.Location.X,
                                                                                  titlebarPanel.Location.Y + titlebarPanel.Height - tabOpenController.Height
                                                                                  );
                if (showPresetPosition2 != null) {
                    showPresetPosition2.Location = new System.Drawing.Point(cyreRix.Location.X, cyreRix.Location.Y);
                    showPresetPosition2.BringToFront();
                }

                showNetworkStats.Location = new System.Drawing.Point(cyreRix.Right - showNetworkStats.Width, cyreRix.Location.Y);
            }
        }

        /// <summary>
        /// Same letterbox calculation as ResizeCamImagePreserveRatio, with the given size. For a
        /// 640x480 frame in contents 400x317 with reserve 17 both ratios are 1.33, so the height
        /// branch gives 400x300 at x = 0.
        /// </summary>
        internal virtual void ResizeCamImagePreserveRatio2(short imageWidth, short imageHeight) {
            double ratioImage, ratioCtrl;
            int newHeight, newWidth;

            #region image size

            if (cyreRix == null) {
                ratioImage = (double)4 / (double)3;
            } else if (imageWidth == -1 && imageHeight == -1) {
                // -1 by -1 means unknown and falls back to 4:3 with the placeholder reset.
                bmpWidth = 4.0F / 3.0F;
                bmpHeight = 1;
                ratioImage = (double)4 / (double)3;
            } else {
                ratioImage = (double)imageWidth / (double)imageHeight;
            }

            #endregion

            #region control size

            if (Contents.Height - SpaceForTitlebarHeight <= 0) {
                ratioCtrl = (double)4 / (double)3;
            } else {
                ratioCtrl = (double)Contents.Width / (double)(Contents.Height - SpaceForTitlebarHeight);
            }

            #endregion

            Point newLoc;
            Size newSize;

            // A wider image is scaled to the control's width.
            if (ratioImage > ratioCtrl) {
                if (ratioImage <= 0) return;
                // Scale bitmap to width of control
                newWidth = this.Contents.ClientSize.Width;
                if (newWidth < 8)
                    newWidth = 8;
                newHeight = (int)(Contents.ClientSize.Width / ratioImage);
                if (newHeight < 8)
                    newHeight = 8;

                if (cyreRix != null) {
                    newSize = new Size(newWidth, newHeight);
                    if (cyreRix.Size != newSize)
                        cyreRix.Size = newSize;
                    newLoc = new Point(0, (Contents.ClientSize.Height - (SpaceForTitlebarHeight + cyreRix.Height) - 1) / 2);
                    if (cyreRix.Location != newLoc)
                        cyreRix.Location = newLoc;
                }
            } else {
                // A taller or equal-ratio image is scaled to the available height.
                newHeight = this.Contents.ClientSize.Height - SpaceForTitlebarHeight;
                if (newHeight < 8)
                    newHeight = 8;
                newWidth = (int)((this.Contents.ClientSize.Height - SpaceForTitlebarHeight) * ratioImage);
                if (newWidth < 8)
                    newWidth = 8;

                if (cyreRix != null) {
                    newSize = new Size(newWidth, newHeight);
                    if (cyreRix.Size != newSize)
                        cyreRix.Size = newSize;

                    // The picture is centered horizontally.
                    newLoc = new Point((Contents.ClientSize.Width - cyreRix.Width - 1) / 2, 0);
                    if (cyreRix.Location != newLoc)
                        cyreRix.Location = newLoc;
                }
            }
        }

        #endregion
        #region helper

        /// <summary>
        /// Splits only at the first colon: "Net: timeout: 5" becomes two blank lines, "Net", a line
        /// break and " timeout: 5". Text without a colon is returned unchanged.
        /// </summary>
        private string separatedErrorString(string errorString) {
            string separator = ":";
            char[] delimiterCharacters = separator.ToCharArray();
            string[] errorStrings = errorString.Split(delimiterCharacters, 2);

            if (errorStrings.Length == 2) {
                return "\n\n" + errorStrings[0] + "\n" + errorStrings[1];
            } else {
                return errorString;
            }
        }

        /// <summary>
        /// Centers the camera on a Ctrl-click in the picture, for cameras with at least one
        /// absolute or continuous pan or tilt feature. Archive tiles and tiles without picture or
        /// camera ignore it.
        /// </summary>
        private void checkClickInImage(MouseEventArgs e) {
            if (this is ArchiveCameraGridObject) return;
            if (cyreRix == null) return;
            if (camera == null) return;
            if (camera.Ent == null) return;
            var vse = camera.Ent as VideoSourceEntity;
            if (!vse.Features.CanAbsolutePan && !vse.Features.CanAbsoluteTilt &&
                !vse.Features.CanContinuousPan && !vse.Features.CanContinuousTilt)
                return;

            // The comparison is exact, so Ctrl combined with Shift or Alt does not trigger
            // centering.
            if (ModifierKeys != Keys.Control) return;
            centerPT(e);
        }

        /// <summary>
        /// Normalizes the click to 0..1 per axis, clamping to 0 below or on the edge and 1 beyond
        /// the far edge, then scales to image pixels. A click at x 160 in a 320-wide picture
        /// showing a 1280-wide image gives 0.5 * 1280 = 640.
        /// </summary>
        private void centerPT(MouseEventArgs e) {
            float CenterX, CenterY;
            if (e.X > 0) {
                if (cyreRix.ClientSize.Width > 0) {
                    if (e.X < cyreRix.ClientSize.Width) {
                        CenterX = ((float)e.X / (float)cyreRix.ClientSize.Width);
                    } else {
                        CenterX = 1;
                    }
                } else {
                    CenterX = 0;
                }
            } else {
                CenterX = 0;
            }
            if (e.Y > 0) {
                if (cyreRix.ClientSize.Height > 0) {
                    if (e.Y < cyreRix.ClientSize.Height) {
                        CenterY = ((float)e.Y / (float)cyreRix.ClientSize.Height);
                    } else {
                        CenterY = 1;
                    }
                } else {
                    CenterY = 0;
                }
            } else {
                CenterY = 0;
            }

            //convert to camera size
            CenterX *= ImageWidth;
            // ImageHeight is -1 without a picture control, which would give a negative center;
            // here the picture control is known to exist.
            CenterY *= ImageHeight;
            log.Debug("ClickInImage: e.X: " + e.X + "  ClientSize.Width: " + cyreRix.ClientSize.Width + "  CenterX: " + CenterX);
            log.Debug("ClickInImage: e.Y: " + e.Y + "  ClientSize.Height: " + cyreRix.ClientSize.Height + "  CenterY: " + CenterY);
            camera.SetCenterPTZ((int)CenterX, (int)CenterY);
        }
        /// <summary>
        /// Any failure, such as a missing resource, yields the default cursor instead of an
        /// exception.
        /// </summary>
        private static Cursor LoadColorCursor(string resourceName) {
            Cursor cursor;
            try {
                var assemblyNamespace = typeof(CameraGridObject).Namespace;
                var executingAssembly = Assembly.GetExecutingAssembly();
                var tempFilename = Path.GetTempFileName();
                // The resource name is this class's namespace plus "." plus the file name.
                var assemblyStream = executingAssembly.GetManifestResourceStream(assemblyNamespace + "." + resourceName);
                var assemblyArray = new byte[assemblyStream.Length];
                assemblyStream.Read(assemblyArray, 0, (int)assemblyStream.Length);
                assemblyStream.Close();
                // The temporary file is only needed for loading and is deleted right after the
                // cursor is created.
                File.WriteAllBytes(tempFilename, assemblyArray);
                cursor = new Cursor(LoadCursorFromFile(tempFilename));
                File.Delete(tempFilename);
            } catch {
                cursor = Cursors.Default;
            }
            return cursor;
        }
        /// <summary>
        /// Negative coordinates, which callers pass as -1, -1, or an empty picture stop the camera
        /// with pan/tilt 0 and restore the default cursor. Otherwise the position is mapped to
        /// -100..100 on each axis and sent as continuous speed.
        /// </summary>
        private void mousePanTilt(int mouseX, int mouseY) {
            if (mouseX < 0 || mouseY < 0
                || cyreRix.ClientSize.Width <= 0
                || cyreRix.ClientSize.Height <= 0) {

                PTZManager.PTZCameraProxy.ContinuousPanTilt(0, 0);
                this.Cursor = Cursors.Default;
                return;
            }

            // JoystickHelper.Transform maps the position within 0..width, and 0..height for tilt,
            // onto -100..100.
            float pan = JoystickHelper.Transform(mouseX, 0, cyreRix.ClientSize.Width, -100, 100);
            float tilt = JoystickHelper.Transform(mouseY, 0, cyreRix.ClientSize.Height, -100, 100);

            // Tilt is negated because screen y grows downward, while the cursor choice below
            // treats positive tilt as north.
            tilt = (-1) * tilt;
            PTZManager.PTZCameraProxy.ContinuousPanTilt(pan, tilt);

            // Values within ±5 count as no movement on that axis. For example, pan 40 with tilt -3
            // shows PanEast, and pan 2 with tilt 2 the default cursor.
            float deadZone = 5;
            if (pan > deadZone) {
                if (tilt > deadZone) {
                    this.Cursor = Cursors.PanNE;
                } else if (tilt < -1 * deadZone) {
                    this.Cursor = Cursors.PanSE;
                } else {
                    this.Cursor = Cursors.PanEast;
                }
            } else if (pan < -1 * deadZone) {
                if (tilt > deadZone) {
                    this.Cursor = Cursors.PanNW;
                } else if (tilt < -1 * deadZone) {
                    this.Cursor = Cursors.PanSW;
                } else {
                    this.Cursor = Cursors.PanWest;
                }
            } else {
                if (tilt > deadZone) {
                    this.Cursor = Cursors.PanNorth;
                } else if (tilt < -1 * deadZone) {
                    this.Cursor = Cursors.PanSouth;
                } else {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// A wheel step up zooms in at speed 80; down, or a delta of 0, zooms out at -80. Each step
        /// stretches the stop timer by 100 ms up to 1000 ms, so fast wheeling zooms longer: 200,
        /// 300, up to 1000 after eight steps.
        /// </summary>
        private void joystickZ(MouseEventArgs e) {
            if (camera == null) return;
            float z;

            if (e.Delta > 0) {
                z = 80;
            } else {
                z = -80;
            }

            log.Debug("joystickZ: " + z);
            camera.SetContinuousZ(z);

            if (z > 0) {
                this.Cursor = CameraGridObject.ZoomInCursor;
            } else if (z < 0) {
                this.Cursor = CameraGridObject.ZoomOutCursor;
            } else {
                this.Cursor = Cursors.Default;
            }
            // The interval stops growing once it reaches 1000.
            if (joystickZoomTimer.Interval < 1000) {
                this.joystickZoomTimer.Interval += 100;
            }
            joystickZoomTimer.Start();
        }

        /// <summary>
        /// Ends a wheel zoom. It sends zoom speed 0, restores the cursor and resets the delay to
        /// 200 ms for the next wheel sequence.
        /// </summary>
        private void joystickZoomTimer_Tick(Object myObject, EventArgs myEventArgs) {
            float z = 0;

            log.Debug("joystickZ: " + z);
            camera.SetContinuousZ(z);
            this.Cursor = Cursors.Default;

            joystickZoomTimer.Stop();
            joystickZoomTimer.Interval = 200;
        }


        #region PrivacyMask

        /// <summary>
        /// Redownloads the entity from corebase, to make sure, the newest privacymask of all streams is used.
        /// </summary>
        public virtual void BeginPrivacyMaskUpdate() {
            // The fetch is asynchronous; updatePrivacyMaskCallback receives the entity.
            CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID).BeginGetEntityByID(new SolneDor.IVS.Globals.Action<Error, IEntity>(updatePrivacyMaskCallback), Entity.ID);
        }

        /// <summary>
        /// Receives the new master entity
        /// </summary>
        /// <param name="error"></param>
        /// <param name="entity"></param>
        protected virtual void updatePrivacyMaskCallback(Error error, IEntity entity) {
            // On an error the current entity and mask are kept.
            if (error == Error.OK)
                updatePrivacyMaksContent(entity);
        }

        /// <summary>
        /// Updates the entity of the streams, to contain the newes privacyentity
        /// </summary>
        /// <param name="entity"></param>
        protected virtual void updatePrivacyMaksContent(IEntity entity) {
            // Re-issues itself through Utilities.Invoke when required, so the entity swap and mask
            // change happen in one place.
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new Action<IEntity>(updatePrivacyMaksContent), new Object[] { entity });
                return;
            }

            // A null entity is logged, but the assignment below still takes place.
            if(entity == null) {
                log.Fatal("new entity on updatePrivacyMaksContent is null, old Entity:" + ent.Name + " ID:"+ent.ID+" InstallationID:"+ent.InstallationID);
            }

            // Replaces the tile's entity, so later lookups such as GetNewestPrivacyMask use the
            // refetched data.
            ent = entity;
      
            UpdatePrivacyMask();
        }


        /// <summary>
        /// Sets the newest privacymask to the picture and to the base stream. ( as an entity)
        /// </summary>
        private void UpdatePrivacyMask() {
            // Only a DShowPicture control is updated. The right is read from camera.AccessRights
            // here, where Init uses CoreServiceHelper.HasRight.
            if (cyreRix.GetType() == typeof(DShowPicture)) {
                VideoSourceEntity vse = Entity as VideoSourceEntity;
                bSuppressPrivacyMask = false;
                // Config tiles and tiles ignoring user rights show the video unmasked, as in Init.
                if (this is ConfigCameraGridObject || bIgnoreUserRights) {
                    bSuppressPrivacyMask = true;
                } else {
                    if (camera.AccessRights.bPrivacyZones) {
                        bSuppressPrivacyMask = true;
                        bHasPrivacyRight = true;
                    } else {
                        bHasPrivacyRight = false;
                    }
                }

                VsPrivacyMask MyPrivacyMask;
                if (bSuppressPrivacyMask) MyPrivacyMask = new VsPrivacyMask();
                else
                    MyPrivacyMask = vse.GetNewestPrivacyMask();

                // The mask is applied only when it differs from the current one, so the picture is
                // not reset needlessly.
                if (cyreRix != null && !((DShowPicture)cyreRix).PrivacyMask.Equals(MyPrivacyMask))
                    ((DShowPicture)cyreRix).SetPrivacyMask(MyPrivacyMask);

                MyPrivacyMask = null;
            }
        }

        #endregion




        /// <summary>
        /// Empty hook for subclasses that handle transcoding channel events.
        /// </summary>
        protected virtual void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args) { }

        /// <summary>
        /// Converts the stored long timestamp first.
        /// </summary>
        protected void setTitlebarTime(long time) {
            setTitlebarTime(TimeUtils.LongToDateTime(time));
        }
        /// <summary>
        /// Uses BeginInvoke, so a caller on another thread does not wait for the label update. The
        /// text is the entity name, the DateTime's default string, a dot and the three-digit
        /// millisecond part.
        /// </summary>
        protected void setTitlebarTime(DateTime time) {
            if (Utilities.InvokeRequired) {
                Utilities.BeginInvoke(new Action<DateTime>(setTitlebarTime), new Object[] { time });
                return;
            }
            titlebar.Text = Entity.Name + " " + time.ToString() + "." + time.ToString("fff");
        }

        #region archive Data

        /// <summary>
        /// Receives the first and last timestamp of available archive data.
        /// </summary>
        public delegate void RequestBoundsForAvailableArchiveDataCompleted(long ArchiveDataAvailableFrom, long ArchiveDataAvailableTo);
        public virtual void RequestBoundsForAvailableArchiveData() {
            RequestBoundsForAvailableArchiveData(null);
        }
        public virtual void RequestBoundsForAvailableArchiveData(RequestBoundsForAvailableArchiveDataCompleted cb) {
            RequestBoundsForAchiveData = true;
            RequestBoundsForAvailableArchiveDataCompletedCallback = cb;
            this.RequestFrames(null, new ArrayList() { (int)FrameType.JPEG, (int)FrameType.I, (int)FrameType.B }, -1, 1L, long.MaxValue, (long)0);
        }

        /// <summary>
        /// Converts a packet size in whole MB to the float overload.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, int track, long from, long to, long maxPacketSize) {
            return RequestFrames(cb, mediaTypes, track, from, to, (float)maxPacketSize);
        }
        /// <summary>
        /// Starts a paged archive read. It stores the range and packet size in MB, points the
        /// picture control's output at a new ImageCollection, and sends the first read. Later
        /// packets are chained by ReceiveFramePacketDelegateFunction and the ImageCollection's
        /// next-frames callback. from must not be 0: LastRequestedPacketFrom starts at 0, and equal
        /// values suppress the read.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, int track, long from, long to, float maxPacketSize) {
            // RequestNextFramePacket is passed as the collection's GetNextFramesCallback, through
            // which it can ask for larger or smaller packets.
            MyDecodedImageBuffer = new ImageCollection(new ImageCollection.GetNextFramesCallback(RequestNextFramePacket), cb, new Action<Error>(OnErrorEx));
            RequestedPacketMediaTypes = mediaTypes;
            RequestedPacketTrack = track;
            RequestedPacketFrom = from;
            RequestedPacketTo = to;
            RequestedPacketMaxPacketSize = maxPacketSize;
            NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize;
            RequestedPacketsComplete = false;
            // Reset to 0 so the first RequestNextFramePacket call sees a new From and issues the
            // read.
            LastRequestedPacketFrom = 0;
            CancelMultipleFramesRequest = false;
            cyreRix.CancelMultipleFramesRequest = false;
            // Decoded images from the picture control now go into the collection.
            cyreRix.SetNewImageCallback(new ImageCollection.AddImageArrayCallback(MyDecodedImageBuffer.AddImageArray));
            RequestNextFramePacket(false, false);
            return Error.OK;
        }
        /// <summary>
        /// Default packet size is 8 MB.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, int track, long from, long to) {
            return RequestFrames(cb, mediaTypes, track, from, to, 8L);
        }

        /// <summary>
        /// Reads one frame at tsPosition by goto mode. The completion flag is set right after the
        /// request is sent, not when the frame arrives.
        /// </summary>
        [Obsolete("Use RequestFrames with SingeFrameReadyCallback instead")]
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, GotoMode gotoMode, long tsPosition) {
            MyDecodedImageBuffer = new ImageCollection((ImageCollection.SingleFrameReadyCallback)null, cb, true, new Action<Error>(OnErrorEx));
            log.Warn("******************************************************************************************************");
            log.Warn("Requesting Single Frame from " + TimeUtils.LongToDateTime(tsPosition).ToString());
            log.Warn("******************************************************************************************************");
            RequestedPacketsComplete = false;
            CancelMultipleFramesRequest = false;
            cyreRix.CancelMultipleFramesRequest = false;
            cyreRix.SetNewImageCallback(new ImageCollection.AddImageArrayCallback(MyDecodedImageBuffer.AddImageArray));
            continueFrame = false;
            camera.ReadFrame(gotoMode, tsPosition);
            RequestedPacketsComplete = true;
            return Error.OK;
        }

        /// <summary>
        /// Single-frame read that reports through SingleFrameReadyCallback; decoder continuity is
        /// cleared first, since the frame is not adjacent to the last one.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.SingleFrameReadyCallback cb, ArrayList mediaTypes, GotoMode gotoMode, long tsPosition) {
            MyDecodedImageBuffer = new ImageCollection(cb, (ImageCollection.NextFrameReadyCallback)null, true, new Action<Error>(OnErrorEx));
            RequestedPacketsComplete = false;
            CancelMultipleFramesRequest = false;
            cyreRix.CancelMultipleFramesRequest = false;
            cyreRix.SetNewImageCallback(new ImageCollection.AddImageArrayCallback(MyDecodedImageBuffer.AddImageArray));
            continueFrame = false;
            camera.ReadFrame(gotoMode, tsPosition);
            RequestedPacketsComplete = true;
            return Error.OK;
        }

        /// <summary>
        /// Alias of RegisterForLiveFrames.
        /// </summary>
        public virtual Error RequestLiveFrames(ImageCollection.SingleFrameReadyCallback cb) {
            return RegisterForLiveFrames(cb);
        }

        /// <summary>
        /// Routes live decoded images into a new collection that calls cb; the camera stream itself
        /// is not changed.
        /// </summary>
        public virtual Error RegisterForLiveFrames(ImageCollection.SingleFrameReadyCallback cb) {
            MyDecodedImageBuffer = new ImageCollection(cb, new Action<Error>(OnErrorEx));
            cyreRix.SetNewImageCallback(new ImageCollection.AddImageArrayCallback(MyDecodedImageBuffer.AddImageArray));
            return Error.OK;
        }

        /// <summary>
        /// Stops further packet reads and tells the picture control to stop handling the current
        /// multi-frame request.
        /// </summary>
        public void CancelRequest() {
            if (cyreRix != null)
                cyreRix.CancelMultipleFramesRequest = true;
            CancelMultipleFramesRequest = true;
        }

        /// <summary>
        /// Adjusts the packet size, then sends the next archive read if the request is incomplete
        /// and From has moved. Raising adds 1 MB up to 10: at 10 the next size becomes 10 again,
        /// and the current size is set to 9. Halving stops at 0.1 MB: 0.15 halves to 0.075, which
        /// becomes 0.1. The size in bytes is MB * 1024 * 1024; 8 MB gives 8388608.
        /// </summary>
        protected virtual void RequestNextFramePacket(bool IncreasePacketSize, bool DecreasePacketSize) {
            // The check against current+1 avoids repeating the same raise and log when the request
            // comes twice before a read.
            if (IncreasePacketSize) {
                if (NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize + 1) {
                    NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize + 1;
                    if (NextRequestedPacketMaxPacketSize > 10) {
                        NextRequestedPacketMaxPacketSize = 10;
                        RequestedPacketMaxPacketSize = 9;
                    }
                    if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize) {
                        log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                        log.Warn("Raising Max Packet Size to " + NextRequestedPacketMaxPacketSize + " MB");
                    }
                }
            }
            // Halving works the same way; the floor also sets the current size to 0.2, so a later
            // halving keeps 0.1.
            if (DecreasePacketSize) {
                if (NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize / 2) {
                    NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize / 2;
                    if (NextRequestedPacketMaxPacketSize < 0.1) {
                        NextRequestedPacketMaxPacketSize = (float)0.1;
                        RequestedPacketMaxPacketSize = (float)0.2;
                    }
                    if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize) {
                        log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                        log.Warn("Lowering Max Packet Size to " + NextRequestedPacketMaxPacketSize + " MB");
                    }
                }
            }
            // A cancelled request still records the adjusted size but issues no read.
            if (CancelMultipleFramesRequest) return;
            // Comparing against the last issued From keeps a second call for the same position
            // from sending a duplicate read.
            if (!RequestedPacketsComplete && LastRequestedPacketFrom != RequestedPacketFrom) {
                LastRequestedPacketFrom = RequestedPacketFrom;
                // ReceiveFramePacket gets the reply; the size just used becomes the current and
                // last size.
                camera.ReadMultipleFrames(ReceiveFramePacket, RequestedPacketMediaTypes, RequestedPacketTrack, RequestedPacketFrom, RequestedPacketTo, (long)(NextRequestedPacketMaxPacketSize * 1024 * 1024));
                RequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                LastRequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                log.Warn("******************************************************************************************************");
                log.Warn("Reading Multiple Frames from " + TimeUtils.LongToDateTime(RequestedPacketFrom).ToString() + " to " + TimeUtils.LongToDateTime(RequestedPacketTo).ToString());
                log.Warn("******************************************************************************************************");
                // Memory is logged and a full collection forced after each issued read.
                long memory = GC.GetTotalMemory(false);
                log.Warn(" Mem before GC.Collect: " + memory);
                GC.Collect();
                log.Warn(" GC.Collect called in RequestNextFramePacket");
            }
        }




        /// <summary>
        /// Hands the packet to another thread through the delegate's BeginInvoke, so the camera
        /// callback returns at once.
        /// </summary>
        protected virtual void ReceiveFramePacket(MultipleFramesEventArgs multipleFramesEventArgs) {
            ReceiveFramePacketDelegate Del = new ReceiveFramePacketDelegate(ReceiveFramePacketDelegateFunction);
            // Neither a completion callback nor state is passed, so the handler's exceptions are
            // only logged inside it.
            Del.BeginInvoke(multipleFramesEventArgs, null, null);
        }

        private delegate void ReceiveFramePacketDelegate(MultipleFramesEventArgs multipleFramesEventArgs);
        /// <summary>
        /// Handles one archive packet at a time. A bounds request takes the packet's first and last
        /// timestamps. An empty packet ends the read. Otherwise it logs the decode rate of the
        /// previous packet, requests the next packet starting one tick after this packet's last
        /// frame, and feeds this packet to the picture control in chunks of up to 50 frames while
        /// the buffer has room.
        /// </summary>
        private void ReceiveFramePacketDelegateFunction(MultipleFramesEventArgs multipleFramesEventArgs) {
            // Waits in 500 ms steps while another packet is being handled.
            while (ReceivePacketBusy) {
                Thread.Sleep(500);
            }
            ReceivePacketBusy = true;
            try {
                try {
                    // A bounds reply sets the archive bounds, notifies the caller, and resets
                    // LastRequestedPacketFrom, so a later RequestFrames from the same position is
                    // not suppressed.
                    if (RequestBoundsForAchiveData) {
                        ArchiveDataAvailableFrom = multipleFramesEventArgs.FirstTimeStamp;
                        ArchiveDataAvailableTo = multipleFramesEventArgs.LastTimeStamp;
                        RequestBoundsForAchiveData = false;
                        RequestBoundsForAvailableArchiveDataCompletedCallback?.Invoke(ArchiveDataAvailableFrom, ArchiveDataAvailableTo);
                        LastRequestedPacketFrom = 0;
                    } else {
                        // An empty packet marks the request complete and tells the buffer that no
                        // further frames will reach the decoder.
                        if (multipleFramesEventArgs.ContentFrames.Count == 0) {
                            RequestedPacketsComplete = true;
                            MyDecodedImageBuffer.LastFrameSendToDecoder = true;
                            log.Warn("******************************************************************************************************");
                            log.Warn("Received last Packet of Multiple Frames");
                            log.Warn("******************************************************************************************************");
                        } else {
                            //Measure time spent for decoding last packet:
                            if (LastPacketContentFrameNumber != 0) {
                                // Rate of the previous packet, for example 500 frames in 20 s
                                // gives 25 fps.
                                double time = (DateTime.Now - LastPacketStartTime).TotalSeconds;
                                float fps = (float)LastPacketContentFrameNumber / (float)time;
                                log.Warn("Time for Decoding last " + LastPacketContentFrameNumber + " Frames: " + time + "[s], that is " + fps + "fps");
                            }
                            //Reset
                            LastPacketStartTime = DateTime.Now;
                            // The frame count is kept for the rate log of the next packet.
                            LastPacketContentFrameNumber = multipleFramesEventArgs.ContentFrames.Count;

                            long StartRead = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[0]).StartTimeStamp;
                            long EndRead = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[(multipleFramesEventArgs.ContentFrames.Count - 1)]).StartTimeStamp;
                            log.Warn("******************************************************************************************************");
                            log.Warn("Received Multiple Frames from " + TimeUtils.LongToDateTime(StartRead) + " to " + TimeUtils.LongToDateTime(EndRead));
                            log.Warn("******************************************************************************************************");
                            // The next packet is requested before this one is decoded, so reading
                            // overlaps with decoding.
                            RequestedPacketFrom = (EndRead + 1);
                            RequestNextFramePacket(false, false);
                            // Frames leave the list as they are handed over; when the buffer is
                            // above its maximum size the loop waits 50 ms and checks again.
                            while (multipleFramesEventArgs.ContentFrames.Count > 0) {
                                if (MyDecodedImageBuffer.ActualBufferSize > MyDecodedImageBuffer.MaximumBufferSize) {
                                    Thread.Sleep(50);
                                } else {
                                    int index = 0;
                                    // At most 50 frames go to the picture control per step; a
                                    // packet of 120 frames is sent as 50, 50 and 20.
                                    int count = Math.Min(50, multipleFramesEventArgs.ContentFrames.Count);
                                    if (cyreRix.GetType() == typeof(DShowPicture)) {
                                        ((DShowPicture)cyreRix).SetImageData(multipleFramesEventArgs.ContentFrames.GetRange(index, count), true);
                                        multipleFramesEventArgs.ContentFrames.RemoveRange(index, count);
                                        multipleFramesEventArgs.ContentFrames.TrimToSize();
                                    } else if (cyreRix.GetType() == typeof(MobotixPicture2)) {
                                        ((MobotixPicture2)cyreRix).SetImageData(multipleFramesEventArgs.ContentFrames.GetRange(index, count), true);
                                        multipleFramesEventArgs.ContentFrames.RemoveRange(index, count);
                                        multipleFramesEventArgs.ContentFrames.TrimToSize();
                                    }
                                }
                            }
                        }
                    }
                } catch (Exception exc) {
                    log.Error(exc.Message + " " + exc.StackTrace);
                } finally {
                    log.Info("Packet Processed in CameraGridObject");
                }
            } finally {
                ReceivePacketBusy = false;
            }
        }

        /// <summary>
        /// Only an enabled, visible tile takes a new overlay. When Utilities.InvokeRequired is
        /// true, SetOverlay runs on the calling thread; otherwise it is queued to the thread pool.
        /// </summary>
        public Overlay ShowOverlay {
            get { return RequestedOverlay; }
            set {
                // Overlay requests for hidden or disabled tiles are dropped, not queued.
                if (Visible && Enabled) {
                    // The queued callback re-checks that the boxed state is an Overlay before
                    // using it.
                    if (Utilities.InvokeRequired) {
                        SetOverlay(value);
                    } else {
                        WaitCallback onHandleWaitCallbackShowNextOverlay = (obj) => {
                            if (obj != null && obj is Overlay) SetOverlay((Overlay)obj);
                        };
                        ThreadPool.QueueUserWorkItem(onHandleWaitCallbackShowNextOverlay, value);
                    }
                }
            }
        }
        /// <summary>
        /// None hides the message and clears the recorded overlay. Any other value builds and shows
        /// the overlay image, unless one is already being built or the tile suppresses error
        /// messages.
        /// </summary>
        private void SetOverlay(Overlay value) {
            // As in the error handlers, only the secondary stream hides the message.
            if (value == Overlay.None) {
                if (MyStreamType == StreamType.SecondaryStream) HideErrorOrServiceMessage();
                toolTextString = "";
                RequestedOverlay = Overlay.None;
            } else {
                // InitOverlayRunning lets only one overlay build at a time; a request arriving
                // meanwhile is dropped.
                if (!InitOverlayRunning && !ErrorMessageGridObjectSoPreventRekursiveErrorMessages)
                {
                    InitOverlayRunning = true;
                    // Service tiles only record the overlay, without building any image.
                    if (InitAsService) {
                        InitOverlayRunning = false;
                        RequestedOverlay = value;
                        return;
                    }

                    LoadOverlayImage(value);
                    ShowDummyOverlay(value);
                    RequestedOverlay = value;
                    Error error = Error.OK;
                    InitOverlayRunning = false;
                }
            }
        }

        /// <summary>
        /// Skips redrawing when the same overlay is already showing as an error image. Otherwise it
        /// passes a 1-byte placeholder with size -1, so ShowOverlayHelper blends over the shared
        /// background image instead.
        /// </summary>
        private void ShowDummyOverlay(Overlay MyOverlay) {
            // The check uses RequestedOverlay before SetOverlay updates it, so only a repeat of
            // the current overlay is skipped.
            if (RequestedOverlay == MyOverlay && cyreRix != null && (cyreRix.ErrorMessagePictureBox as PictureBox).Image != null && cyreRix.errorImageShowing) return;
            // The -1 sizes trigger the background substitution in ShowOverlayHelper.
            ShowOverlayHelper(new byte[1], -1, -1, false);
        }

        /// <summary>
        /// Picks the bitmap for each overlay; unknown values use the unknown-error image.
        /// </summary>
        private void LoadOverlayImage(Overlay MyOverlay) {
            lock (MyOverlayImageLock) {
                switch (MyOverlay) {
                    case Overlay.AccesDenied:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.AccesDenied; break;
                    case Overlay.NoImageAvailable:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehlendes_Bild; break;
                    case Overlay.Error_Audio:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Audio; break;
                    case Overlay.Server_Unavailable:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Baustelle2; break;
                    case Overlay.Error_Client:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Client; break;
                    case Overlay.Error_Server:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Server2; break;
                    case Overlay.Error_Unknown:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Unknown; break;
                    case Overlay.Error_Video:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Video; break;
                    case Overlay.Error_Network:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Netzwerk5; break;
                    default:
                        MyOverlayImage = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Unknown; break;
                }
            }
        }

        /// <summary>
        /// Uses the same code-to-overlay mapping as OnErrorEx and returns the matching resource
        /// bitmap.
        /// </summary>
        public Bitmap getOverlayImage(int errorCode) {
            Overlay MyOverlay;

            // -33701 to -33739 gives the video image, -33740 to -33750 the audio image.
            if (errorCode == (int)ErrorCode.Unknown) MyOverlay = Overlay.Error_Unknown;
            else if (errorCode == (int)ErrorCode.SslTcpNotReachable || errorCode == (int)ErrorCode.CMNetwork || errorCode == (int)ErrorCode.CMTcpNotReachable || errorCode == (int)ErrorCode.MDNetwork || errorCode == (int)ErrorCode.ClientCreateSRPC || errorCode == (int)ErrorCode.ClientDisconnected || errorCode == (int)ErrorCode.ClientContentStreamTCPConnectionBroken) MyOverlay = Overlay.Error_Network;
            else if (errorCode <= -33701 && errorCode >= -33750) {
                if (errorCode <= -33701 && errorCode >= -33739) {
                    MyOverlay = Overlay.Error_Video;
                } else if (errorCode < -33739 && errorCode >= -33750) {
                    MyOverlay = Overlay.Error_Audio;
                } else {
                    MyOverlay = Overlay.Error_Client;
                }
            } else {
                if (errorCode == (int)ErrorCode.CameraAccessDenied) MyOverlay = Overlay.AccesDenied;
                else if (errorCode == (int)ErrorCode.ClientArchiveNoImage) MyOverlay = Overlay.NoImageAvailable;
                else
                    MyOverlay = Overlay.Error_Server;
            }

            Bitmap ret =  null;
            switch (MyOverlay) {
                case Overlay.AccesDenied:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.AccesDenied; return ret;
                case Overlay.NoImageAvailable:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehlendes_Bild; return ret;
                case Overlay.Error_Audio:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Audio; return ret;
                case Overlay.Server_Unavailable:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Baustelle2; return ret;
                case Overlay.Error_Client:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Client; return ret;
                case Overlay.Error_Server:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Server2; return ret;
                case Overlay.Error_Unknown:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Unknown; return ret;
                case Overlay.Error_Video:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Video; return ret;
                case Overlay.Error_Network:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Netzwerk5; return ret;
                default:
                    ret = SolneDor.IVS.GridObjects.Properties.Resources.Fehler_Unknown; return ret;
            }
        }

        private delegate void DefaultOnNewImageDelegate(Object sender, NewImageEventArgs newImageEventArgs);
        /// <summary>
        /// Blends MyOverlayImage over image at 80% overlay weight and sends the result as an error
        /// image. With a size of 1 or less, the shared background is used as the image when it
        /// exists. An image of another size is resized to the overlay's size first. Without an
        /// overlay image nothing is shown.
        /// </summary>
        private void ShowOverlayHelper(byte[] image, int videowidth, int videoheight, bool flip) {
            try {
                // The placeholder from ShowDummyOverlay arrives here with size -1.
                if (videowidth <= 1 || videoheight <= 1) {
                    if (GridObject.SolneDorBackgroundImage != null) {
                        Image backgroundImage = GridObject.SolneDorBackgroundImage;
                        image = ImageHelperClass.ImageToArray(backgroundImage);
                        videowidth = backgroundImage.Width;
                        videoheight = backgroundImage.Height;
                    }
                }
                byte[] imageArray;
                int k = 0;
                lock (MyOverlayImageLock) {
                    if (MyOverlayImage != null) {
                        // The underlying image is scaled to the overlay's size, so both arrays
                        // cover the same pixels.
                        if (MyOverlayImage.Width != videowidth || MyOverlayImage.Height != videoheight) {
                            Bitmap resizedImage = ImageHelperClass.ResizeBitmap((Bitmap)ImageHelperClass.ArrayToImage(image, flip, videowidth, videoheight), MyOverlayImage.Width, MyOverlayImage.Height, false);
                            image = ImageHelperClass.ImageToArray(resizedImage);
                            videowidth = MyOverlayImage.Width;
                            videoheight = MyOverlayImage.Height;
                        }
                    } else {
                        return;
                    }
                    // Both arrays are read as 3 bytes per pixel with rows packed back to back:
                    // pixel (x, y) starts at (y * width + x) * 3.
                    k = 0;
                    imageArray = ImageHelperClass.ImageToArray(MyOverlayImage);
                    for (int i2 = 0; i2 < videoheight; i2++) {
                        // Row start offset; for a width of 100, row 2 starts at byte 600.
                        k = i2 * videowidth * 3;
                        for (int j = 0; j < videowidth; j++) {
                            // Each of the three channels is mixed 20% image and 80% overlay.
                            image[k + 0] = (byte)((image[k + 0] * TransparencyLevel + imageArray[k + 0] * (100 - TransparencyLevel)) / 100);
                            image[k + 1] = (byte)((image[k + 1] * TransparencyLevel + imageArray[k + 1] * (100 - TransparencyLevel)) / 100);
                            image[k + 2] = (byte)((image[k + 2] * TransparencyLevel + imageArray[k + 2] * (100 - TransparencyLevel)) / 100);
                            k += 3;
                        }
                    }
                }
                // The error image is delivered through Utilities.Invoke when required, so the
                // picture control is updated there.
                if (Utilities.InvokeRequired) {
                    DefaultOnNewImageDelegate Del = new DefaultOnNewImageDelegate(OnNewErrorImage);
                    Utilities.Invoke(Del, new Object[] { this, new NewImageEventArgs(ImageHelperClass.ArrayToImage(ref image, videowidth, videoheight), Time, 100, Error.OK) });
                } else {
                    OnNewErrorImage(this, new NewImageEventArgs(ImageHelperClass.ArrayToImage(ref image, videowidth, videoheight), Time, 100, Error.OK));
                }
                // Marks that an overlay is being shown.
                OverlayActive = true;
            }
            catch (ObjectDisposedException ode) {
                log.Info("[CameraGridObject.ShowOverlayHelper] ObjectDisposedException at " + ode.Source);
            }
            catch (Exception exc) {
                log.Error("Error During ShowOverlay", exc);
            }
            finally {
                // Cleared here on every path, including the early return and exceptions, so
                // SetOverlay can start the next overlay.
                InitOverlayRunning = false;
            }
        }

        /// <summary>
        /// Service tiles show no error text.
        /// </summary>
        private void ShowErrorMessage(ErrorCode MyErrorCode) {
            if (InitAsService) return;
            if (cyreRix != null)
                cyreRix.ShowErrorMessage(MyErrorCode);
        }

        private void ShowServiceMessage(ErrorCode MyErrorCode) {

            if (InitAsService) return;
            if (cyreRix != null) {
                cyreRix.ShowServiceMessage(MyErrorCode);
            }
        }
        /// <summary>
        /// The text overload is used by OnErrorEx(string) and has no service-mode check.
        /// </summary>
        private void ShowServiceMessage(string message) {
            if (cyreRix != null) {
                cyreRix.ShowServiceMessage(message);
            }
        }


        private delegate void DisposeDelegate(bool disposing);
        /// <summary>
        /// Hides the error image and disposes the overlay bitmap only while an error image is
        /// showing; disposed-object errors during this are ignored. Any archive tile is disposed in
        /// every case.
        /// </summary>
        private void HideErrorOrServiceMessage() {
            if (cyreRix != null && cyreRix.errorImageShowing) {
                try {
                    cyreRix.HideErrorImage();
                }
                catch (ObjectDisposedException) {
                }
                try {
                    if (MyOverlayImage != null) {
                        MyOverlayImage.Dispose();
                        MyOverlayImage = null;
                    }
                }
                catch (ObjectDisposedException) {
                }
            }
            // Runs even when no error image was showing.
            disposeArchiveGridObject();
        }

        /// <summary>
        /// Ignores the timestamp and static areas; after blending it also stops the archive tile's
        /// picture, if there is one.
        /// </summary>
        private void ShowOverlayHelper(byte[] image, int videowidth, int wideoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas) {
            ShowOverlayHelper(image, videowidth, wideoheight, flip);
            if (MyArchiveCameraGridObject != null && MyArchiveCameraGridObject.cyreRix != null) MyArchiveCameraGridObject.cyreRix.Stop();
        }

        /// <summary>
        /// Loaded once when the type is initialized. A failed load leaves the default cursor, so
        /// joystickZ can still assign them.
        /// </summary>
        private static Cursor ZoomInCursor = LoadColorCursor("im_zoomin.cur");
        private static Cursor ZoomOutCursor = LoadColorCursor("im_zoomout.cur");

        #endregion
        #endregion helper

    }
}
