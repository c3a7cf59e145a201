/*
 * Shows one video source in a grid cell: a renderer (cyreRix) fills the cell above a black
 * titlebar that carries a recording-state square, a PTZ lock icon and the lock holder's name. Init
 * builds these child controls. For camera entities it also obtains a Camera, subscribes to its
 * error, service, recording, lock and rights events, and starts it; interface outputs get the same
 * layout without a camera. Error and service events map error codes to an Overlay kind, whose
 * image is blended over the background image and handed to the renderer as an error image, while a
 * standby message is shown when no real error is pending. PTZ lock state is kept per instanceID in
 * Conf and mirrored in the titlebar from StatusControlLock events. Init must run before sizing,
 * overlays or selection touch the child controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.PTZ;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.GridObjects.Properties;

using log4net;
using Constants = SolneDor.IVS.Globals.Constants;
using Timer = System.Timers.Timer;
using Utilities = SolneDor.IVS.Globals.Utilities;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>Camera display, optionally with PTZ and audio support, a titlebar and offline invalid content image placeholder</summary>
    [ToolboxItem(false)]
    public class VideowallGridObject : GridObject
    {
        #region Logger
        /// <summary>
        /// One log4net logger shared by all instances, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Used both as the prefix of getName and as the key under which the instance counter is
        /// increased and decreased.
        /// </summary>
        private const string _class = "VideowallGridObject";
        /// <summary>
        /// Builds a log tag such as VideowallGridObject&lt;5,12&gt;, or VideowallGridObject&lt;5,no
        /// entity&gt; when no entity is set; in the constructor _instanceID is already assigned
        /// when this is called.
        /// </summary>
        protected virtual string getName() {
            return _class + "<" + _instanceID + "," + ((Entity != null) ? Entity.ID.ToString() : "no entity") + ">";
        }


        #region       Color Definitions
        /// <summary>
        /// OnRecording applies the recording colours to recordingPictureBox: Normal is green, Alarm
        /// red, PreAlarm yellow, and any other state white.
        /// </summary>
        protected const KnownColor
            ColorTitlebar = KnownColor.Black,
            ColorTitlebarText = KnownColor.White,
            ColorRecordingNormal = KnownColor.Green,
            ColorRecordingAlarm = KnownColor.Red,
            ColorRecordingPreAlarm = KnownColor.Yellow,
            ColorRecordingNone = KnownColor.White;

        /// <summary>
        /// Percentage weight of the source image when an overlay image is blended onto it; the
        /// overlay gets the remaining 35 percent (see ShowOverlayHelper).
        /// </summary>
        const int TransparencyLevel = 65;
        #endregion

        #region       Delegates
        /// <summary>
        /// Lets Init(StreamType) re-enter itself through Utilities.Invoke when marshalling is
        /// required.
        /// </summary>
        private delegate Error InitDelegate(StreamType streamType);
        private delegate Error InitGridObjectDelegate(StreamType streamtype);
        private delegate void DisposeDelegate(bool disposing);
        private delegate void InitMyArchiveCameraGridObjectDelegate();
        /// <summary>
        /// Used by ShowOverlayHelper to marshal OnNewErrorImage through Utilities.Invoke.
        /// </summary>
        private delegate void DefaultOnNewImageDelegate(object sender, NewImageEventArgs newImageEventArgs);
        #endregion

        #region       Variables
        private IContainer components;
        /// <summary>
        /// Black strip below the renderer; holds ptzUserLabel, ptzLockPanel and, for camera
        /// entities, recordingPictureBox, all docked to its right edge.
        /// </summary>
        protected Label titlebar;
        private PictureBox recordingPictureBox;
        /// <summary>
        /// Full-size transparent label placed inside the renderer and kept hidden at creation;
        /// OnErrorEx hides it again when an error clears.
        /// </summary>
        protected Label errorText;
        /// <summary>
        /// Overlay picture chosen by LoadOverlayImage; its size also fixes the size the blended
        /// error frame is scaled to.
        /// </summary>
        protected Bitmap MyOverlayImage;

        /// <summary>
        /// Horizontal shift of the titlebar relative to the renderer; the titlebar width shrinks by
        /// the same amount, with at least 1 pixel left.
        /// </summary>
        protected int titlebarOffset = 0;
        #endregion

        #region       Properties

        /// <summary>
        /// When true, the error and service handlers and SetOverlay ignore every call, so this
        /// object shows no error overlays.
        /// </summary>
        public bool ErrorMessageGridObjectSoPreventRekursiveErrorMessages
        {
            get { return errorMessageGridObjectSoPreventRekursiveErrorMessages; }
            set { errorMessageGridObjectSoPreventRekursiveErrorMessages = value; }
        }

        /// <summary>
        /// Returns lastPictureTime, which is set to the construction time.
        /// </summary>
        public override DateTime ActualTime
        {
            get { return lastPictureTime; }
        }

        /// <summary>
        /// This grid object does not supply single still images.
        /// </summary>
        public override bool CanDeliverSingleImages
        {
            get { return false; }
        }

        /// <summary>
        /// Copy of _instanceID fixed at construction; it is the per-instance key used with Conf for
        /// PTZ lock entries.
        /// </summary>
        protected readonly long instanceID;
        private long _instanceID = -1;
        /// <summary>
        /// Height in pixels of the titlebar, also used as the side of the square lock and recording
        /// icons; the renderer height is the content height minus this value.
        /// </summary>
        protected int TitlebarHeight = 17;
        private DateTime stopTime = DateTime.Now;
        private DateTime lastPictureTime = DateTime.Now;              // late time is an indication, that decoder seems to be blocked and went black

        /// <summary>
        /// Shows the name of a foreign lock holder; it is empty when unlocked or when this client
        /// holds the lock.
        /// </summary>
        private Label ptzUserLabel;
        private Panel ptzLockPanel;
        /// <summary>
        /// Two-icon strip loaded from PtzLock.bmp in Init; getPtzLockBitmap clones one half of it,
        /// and Dispose releases it.
        /// </summary>
        private Bitmap ptzLockBitmap;

       /// <summary>
       /// Holds the colon-split text of the last service error; it is cleared on recovery or when
       /// the overlay is set to None.
       /// </summary>
       private string toolTextString;

        /// <summary>
        /// Tracks whether the object was last treated as shown.
        /// CameraGridObject_EnabledVisibleChanged uses it so the stop path runs once, and error
        /// handlers apply overlays only while it is true.
        /// </summary>
        protected bool LastVisible = false;

        /// <summary>
        /// The camera bound to this object; null for interface outputs and after Dispose.
        /// </summary>
        public Camera camera;

        /// <summary>
        /// Last overlay kind passed to SetOverlay; together with the renderer's errorImageShowing,
        /// it lets SetOverlay skip redrawing an overlay that is already shown.
        /// </summary>
        protected Overlay RequestedOverlay;
        /// <summary>
        /// Set once an overlay frame has been handed to the renderer without an exception.
        /// </summary>
        protected bool OverlayActive = false;
        /// <summary>
        /// Set while an overlay frame is being built and cleared in ShowOverlayHelper's finally
        /// block; SetOverlay drops requests that arrive in the meantime.
        /// </summary>
        private bool InitOverlayRunning = false;
        /// <summary>
        /// True while a non-OK error or service state is pending. It blocks the standby message of
        /// OnErrorEx(String,String), and it makes the next OK state clear the error display.
        /// </summary>
        private bool RealError = false;

        //long-> int 64 bit value , datatest source MIN-Value
        //End of Archiv ! Concerning Archiv
        public long ArchiveDataAvailableFrom = long.MinValue;
        public long ArchiveDataAvailableTo = long.MinValue;

        /// <summary>
        /// Image helper that converts between Bitmaps and byte arrays and resizes images when
        /// overlays are blended.
        /// </summary>
        private PrMatrixRGB myImaging = new PrMatrixRGB();

        /// <summary>
        /// for error handling we want to prevent events from current client
        /// </summary>
        private bool errorMessageGridObjectSoPreventRekursiveErrorMessages = false;

        /// <summary>
        /// Standby text shown through OnErrorEx(String,String). Init sets line one to "Camera:
        /// name" or "Source: name", and SetScreenInfo can replace line two.
        /// </summary>
        private string StandardMessage= " ";
        private string StandardSubMessage = " ";

        private Object _ErrorMessageLock = new object();

        #endregion

        #region       Constructor
        /// <summary>
        /// Takes an instance ID from the instance counter when camera instance logging is on,
        /// logging the new count; otherwise it takes one from Utilities.GenerateID. It then copies
        /// the ID into the readonly instanceID.
        /// </summary>
        public VideowallGridObject(IEntity ent)
            : base(ent) {
            if (Cameras.Constants.EnableCameraInstanceLogging) {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                String _name = "[" + getName() + ".ctor]";
                if (log.IsFatalEnabled)
                    log.Fatal(_name + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else {
                _instanceID = Utilities.GenerateID();
                String _name = "[" + getName() + ".ctor]";
            }
            instanceID = _instanceID;
            InitializeComponent();
            // Reading Handle makes WinForms create the control's window handle if it does not
            // exist yet.
            log.Debug(this.Handle);
            InitializeComponent();
        }
        /// <summary>
        /// Teardown runs only when disposing is true. The PTZ lock is released first, while camera
        /// is still set, because removePTZLock returns early without a camera. Next the Conf lock
        /// entry for this instance is removed. Camera events are detached before the camera is
        /// disposed, so none reach this object during teardown. The renderer, lock bitmap and
        /// components follow.
        /// </summary>
        protected override void Dispose(bool disposing) {
            String _name = "[" + getName() + ".Dispose]";

            if (disposing) {
                removePTZLock();
                Conf.RemoveLock(Entity.InstallationID, Entity.ID, instanceID);
                if (null != camera) {
                    camera.OnEntityChanged -= OnEntityChanged;
                    camera.OnError -= OnErrorEx;
                    camera.OnRecording -= OnRecording;
                    camera.OnService -= OnServiceEx;
                    camera.OnContentStream -= OnContentStream;
                    camera.OnStatusControlLock -= OnStatusControlLock;

                    camera.OnAuthChanged -= OnAuthChanged;
                }
                if (null != cyreRix) {
                    cyreRix.Dispose();
                    this.Controls.Remove(cyreRix);
                    cyreRix = null;
                }
                if (null != camera) {
                    camera.MyDispose();
                    camera = null;
                }
                if (null != myImaging) {
                    myImaging = null;
                }
                if (null != ptzLockBitmap) {
                    ptzLockBitmap.Dispose();
                    ptzLockBitmap = null;
                }

                if (null != components) {
                    components.Dispose();
                }
                // Only counted instances are decremented, matching the branch taken in the
                // constructor.
                if (Cameras.Constants.EnableCameraInstanceLogging) {
                    Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                    if (log.IsFatalEnabled)
                        log.Fatal(_name + " instance count: " + Utilities.GetInstanceCount(_class));
                }
                base.Dispose(disposing);
                GC.Collect();
            }
        }
        #endregion

        #region       Required designer variable.
        /// <summary>
        /// Creates the components container that Dispose releases.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #region       Methods
        #region - Initialisierung -
        /// <summary>Initialize the GridObject using our own <see cref="Camera"/> object</summary>
        public override Error Init() {
            // The parameterless Init starts a live stream.
            return Init( StreamType.Live );
        }

        /// <summary>Initialize the GridObject using our own <see cref="Camera"/> object</summary>
        public Error Init(StreamType streamType) {
            // When marshalling is required, the method re-invokes itself through Utilities.Invoke
            // and returns that call's result, so the control creation below runs in the invoked
            // call.
            if (Utilities.InvokeRequired)
                return (Error)Utilities.Invoke(new InitDelegate(Init), new object[] { streamType });
            // Interface outputs get the same renderer and titlebar layout as cameras. Their
            // renderer, however, has no privacy mask and is not initialized with an entity, and no
            // Camera is created; the result is that of base.Init.
            if (this.Entity.Type == EntityType.InterfaceOutput) {   // Interface Ausgang
                // after this we have separate rights for PTZ and move. Move Rights are get from Core if frist request for entity occures
                Error retVal = base.Init();
                if (retVal != Error.OK) {
                    return retVal;
                }
                LastVisible = true;
                // A missing resource leaves a 1x1 bitmap instead of failing (see
                // loadBitmapFromAssembly).
                loadBitmapFromAssembly("PtzLock.bmp", out ptzLockBitmap);

                this.SuspendLayout();
                preserveAspectRatio = false;

                // Each re-Init replaces existing child controls: the old control is removed from
                // its parent and disposed before a new one is built.
                if (null != cyreRix) {
                    Contents.Controls.Remove(cyreRix);
                    cyreRix.Dispose();
                }

                cyreRix = new DShowPicture();

                cyreRix.SuspendLayout();

                cyreRix.Name = "pictureBox1";
                cyreRix.TabStop = false;
                cyreRix.BorderStyle = BorderStyle.None;
                cyreRix.Location = new Point(0, 0);
                cyreRix.Width = Contents.ClientSize.Width;
                // The renderer fills the content area except for the titlebar strip at the bottom.
                cyreRix.Height = Contents.ClientSize.Height - TitlebarHeight;
                cyreRix.Enabled = true;
                // Renderer mouse events go to the Child_ handlers, which re-raise them on this
                // control.
                cyreRix.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
                cyreRix.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
                cyreRix.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
                cyreRix.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
                cyreRix.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
                cyreRix.Click += new System.EventHandler(this.Child_Click);
                cyreRix.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
                Contents.Controls.Add(cyreRix);

                cyreRix.ResumeLayout();

                if (null != titlebar) {
                    Contents.Controls.Remove(titlebar);
                    titlebar.Dispose();
                }
                titlebar = new Label();

                titlebar.SuspendLayout();
                titlebar.TextAlign = ContentAlignment.MiddleCenter;
                titlebar.BackColor = Color.FromKnownColor(KnownColor.Black);
                titlebar.ForeColor = Color.FromKnownColor(KnownColor.White);
                titlebar.BorderStyle = BorderStyle.None;
                // The titlebar sits directly under the renderer. Its width is the renderer width
                // minus titlebarOffset, but at least 1: width 0 gives 1, and width 320 with offset
                // 20 gives 300.
                titlebar.Location = new Point(cyreRix.Location.X + titlebarOffset, cyreRix.Location.Y + cyreRix.Height);
                int temp2 = 1;
                if ((cyreRix.Width - titlebarOffset) > 1)
                    temp2 = (cyreRix.Width - titlebarOffset);

                titlebar.Size = new Size(temp2, TitlebarHeight);

                titlebar.Enabled = false;
                Contents.Controls.Add(titlebar);

                titlebar.ResumeLayout();

                if (null != errorText) {
                    cyreRix.Controls.Remove(errorText);
                    errorText.Dispose();
                }
                errorText = new Label();
                errorText.Text = "";
                errorText.Font = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Bold);
                errorText.Size = new Size(cyreRix.Width, cyreRix.Height);
                // Anchored on all sides, so the label follows the renderer's size after creation.
                errorText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                errorText.TextAlign = ContentAlignment.BottomCenter;
                errorText.BackColor = Color.FromKnownColor(KnownColor.Transparent);
                errorText.ForeColor = Color.FromKnownColor(KnownColor.White);
                errorText.BorderStyle = BorderStyle.None;
                errorText.Location = new Point(0, 0);
                errorText.Enabled = false;
                errorText.Visible = false;



                if (null != ptzUserLabel) {
                    this.titlebar.Controls.Remove(ptzUserLabel);
                    ptzUserLabel.Dispose();
                }
                ptzUserLabel = new Label();

                ptzUserLabel.SuspendLayout();

                ptzUserLabel.Text = "";
                ptzUserLabel.TextAlign = ContentAlignment.TopLeft;
                ptzUserLabel.BackColor = Color.FromKnownColor(KnownColor.Black);
                ptzUserLabel.ForeColor = Color.FromKnownColor(KnownColor.White);
                ptzUserLabel.BorderStyle = BorderStyle.Fixed3D;
                ptzUserLabel.Dock = DockStyle.Right;
                ptzUserLabel.AutoSize = true;
                ptzUserLabel.Height = TitlebarHeight;
                this.titlebar.Controls.Add(ptzUserLabel);

                ptzUserLabel.ResumeLayout();



                if (null != ptzLockPanel) {
                    this.titlebar.Controls.Remove(ptzLockPanel);
                    ptzLockPanel.Dispose();
                }
                ptzLockPanel = new Panel();
                ptzLockPanel.SuspendLayout();

                ptzLockPanel.TabStop = false;
                ptzLockPanel.BorderStyle = BorderStyle.None;
                ptzLockPanel.Size = new System.Drawing.Size(TitlebarHeight, TitlebarHeight);
                ptzLockPanel.Dock = DockStyle.Right;
                ptzLockPanel.Enabled = true;
                ptzLockPanel.BackColor = Color.FromKnownColor(KnownColor.Black);
                this.titlebar.Controls.Add(ptzLockPanel);

                ptzLockPanel.ResumeLayout();



                if (null != recordingPictureBox) {
                    this.titlebar.Controls.Remove(recordingPictureBox);
                    recordingPictureBox.Dispose();
                }
                recordingPictureBox = new PictureBox();
                recordingPictureBox.SuspendLayout();

                recordingPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                recordingPictureBox.Name = "recordingPictureBox1";
                recordingPictureBox.TabStop = false;
                recordingPictureBox.BorderStyle = BorderStyle.None;
                recordingPictureBox.Size = new System.Drawing.Size(TitlebarHeight, TitlebarHeight);
                recordingPictureBox.Enabled = false;
                recordingPictureBox.Dock = DockStyle.Right;
                recordingPictureBox.BackColor = Color.FromKnownColor(KnownColor.White);

                recordingPictureBox.ResumeLayout();



                this.ResumeLayout();


                this.SizeChanged += new System.EventHandler(CameraGridObject_SizeChanged);
                this.EnabledChanged += new EventHandler(CameraGridObject_EnabledVisibleChanged);
                this.VisibleChanged += new EventHandler(CameraGridObject_EnabledVisibleChanged);

                cyreRix.AddControl(errorText);
                // Interface outputs get a "Source:" standby title, whereas cameras get "Camera:".
                StandardMessage = "Source: " + Entity.Name;
                StandardSubMessage = "currently not displayed";
                if (cyreRix != null)
                    cyreRix.OnError += new CyreRix.OnErrorHandler(OnErrorEx);



                // now bring errorText to the top since titlebar might be moved above it by the z-des ignings
                errorText.BringToFront();

                if (log.IsDebugEnabled)
                    log.Debug(Entity.Name + ": started");


                return retVal;
            }

            // Camera path: base initialization must succeed before any layout is built.
            Error retvalGridObJectInit = base.Init();
            if ( retvalGridObJectInit != Error.OK ) {
                return retvalGridObJectInit;
            }
            LastVisible = true;
            loadBitmapFromAssembly("PtzLock.bmp", out ptzLockBitmap);

            this.SuspendLayout();
            getEntityMgrProxy();

            // From here on the entity is treated as a VideoSourceEntity; its device type and
            // newest privacy mask configure the renderer.
            VideoSourceEntity myent = Entity as VideoSourceEntity;
            // get type of IP cam if this is an IP cam, otherwise get Video Server type
            EntityType _DeviceType = EntityTypeHelper.GetVideoServerType(myent);
            DEFINITIONS.GetDeviceDefinition(_DeviceType);
            preserveAspectRatio = false;
            VsPrivacyMask myPrivacyMask = myent.GetNewestPrivacyMask();

            if (null != cyreRix) {
                Contents.Controls.Remove(cyreRix);
                cyreRix.Dispose();
            }
            // The newest privacy mask is handed to the renderer at construction.
            cyreRix = new DShowPicture(myPrivacyMask);
            cyreRix.SuspendLayout();

            cyreRix.Name = "pictureBox1";
            cyreRix.TabStop = false;
            cyreRix.BorderStyle = BorderStyle.None;
            cyreRix.Location = new Point(0, 0);
            cyreRix.Size = new Size(Contents.ClientSize.Width, Contents.ClientSize.Height - TitlebarHeight);
            cyreRix.Enabled = true;
            cyreRix.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
            cyreRix.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
            cyreRix.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
            cyreRix.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
            cyreRix.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
            cyreRix.Click += new System.EventHandler(this.Child_Click);
            cyreRix.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
            Contents.Controls.Add(cyreRix);

            cyreRix.ResumeLayout();

            if (null != titlebar) {
                Contents.Controls.Remove(titlebar);
                titlebar.Dispose();
            }
            titlebar = new Label();

            titlebar.SuspendLayout();
            titlebar.TextAlign = ContentAlignment.MiddleCenter;
            titlebar.BackColor = Color.FromKnownColor(KnownColor.Black);
            titlebar.ForeColor = Color.FromKnownColor(KnownColor.White);
            titlebar.BorderStyle = BorderStyle.None;
            titlebar.Location = new Point(cyreRix.Location.X + titlebarOffset, cyreRix.Location.Y + cyreRix.Height);
            int temp = 1;
            if ((cyreRix.Width - titlebarOffset) > 1)
                temp = (cyreRix.Width - titlebarOffset);

            titlebar.Size = new Size(temp , TitlebarHeight);

            titlebar.Enabled = false;
            Contents.Controls.Add(titlebar);

            titlebar.ResumeLayout();

            if (null != errorText) {
                // Removed through the renderer's RemoveControl because it was added with
                // AddControl.
                cyreRix.RemoveControl(errorText);
                errorText.Dispose();
            }
            errorText = new Label();
            errorText.Text = "";
            errorText.Font = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Bold);
            errorText.Size = new Size(cyreRix.Width, cyreRix.Height);
            errorText.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            errorText.TextAlign = ContentAlignment.BottomCenter;
            errorText.BackColor = Color.FromKnownColor(KnownColor.Transparent);
            errorText.ForeColor = Color.FromKnownColor(KnownColor.White);
            errorText.BorderStyle = BorderStyle.None;
            errorText.Location = new Point(0, 0);
            errorText.Enabled = false;
            errorText.Visible = false;



            if (null != ptzUserLabel) {
                this.titlebar.Controls.Remove(ptzUserLabel);
                ptzUserLabel.Dispose();
            }
            ptzUserLabel = new Label();

            ptzUserLabel.SuspendLayout();

            ptzUserLabel.Text = "";
            ptzUserLabel.TextAlign = ContentAlignment.TopLeft;
            ptzUserLabel.BackColor = Color.FromKnownColor(KnownColor.Black);
            ptzUserLabel.ForeColor = Color.FromKnownColor(KnownColor.White);
            ptzUserLabel.BorderStyle = BorderStyle.Fixed3D;
            ptzUserLabel.Dock = DockStyle.Right;
            ptzUserLabel.AutoSize = true;
            ptzUserLabel.Height = TitlebarHeight;
            this.titlebar.Controls.Add(ptzUserLabel);

            ptzUserLabel.ResumeLayout();



            if (null != ptzLockPanel) {
                this.titlebar.Controls.Remove(ptzLockPanel);
                ptzLockPanel.Dispose();
            }
            ptzLockPanel = new Panel();
            ptzLockPanel.SuspendLayout();

            ptzLockPanel.TabStop = false;
            ptzLockPanel.BorderStyle = BorderStyle.None;
            ptzLockPanel.Size = new System.Drawing.Size(TitlebarHeight, TitlebarHeight);
            ptzLockPanel.Dock = DockStyle.Right;
            ptzLockPanel.Enabled = true;
            ptzLockPanel.BackColor = Color.FromKnownColor(KnownColor.Black);
            this.titlebar.Controls.Add(ptzLockPanel);

            ptzLockPanel.ResumeLayout();



            if (null != recordingPictureBox) {
                this.titlebar.Controls.Remove(recordingPictureBox);
                recordingPictureBox.Dispose();
            }
            recordingPictureBox = new PictureBox();
            recordingPictureBox.SuspendLayout();

            recordingPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            recordingPictureBox.Name = "recordingPictureBox1";
            recordingPictureBox.TabStop = false;
            recordingPictureBox.BorderStyle = BorderStyle.None;
            recordingPictureBox.Size = new System.Drawing.Size(TitlebarHeight, TitlebarHeight);
            recordingPictureBox.Enabled = false;
            recordingPictureBox.Dock = DockStyle.Right;
            recordingPictureBox.BackColor = Color.FromKnownColor(KnownColor.White);
            this.titlebar.Controls.Add(recordingPictureBox);

            recordingPictureBox.ResumeLayout();



            this.ResumeLayout();


            // Size changes re-run ResizeCamImage; enabled and visibility changes run the
            // start/stop logic in CameraGridObject_EnabledVisibleChanged.
            this.SizeChanged += new System.EventHandler(CameraGridObject_SizeChanged);
            this.EnabledChanged += new EventHandler(CameraGridObject_EnabledVisibleChanged);
            this.VisibleChanged += new EventHandler(CameraGridObject_EnabledVisibleChanged);



            // The renderer is initialized with the entity, stream type and device type only after
            // all child controls exist.
            cyreRix.Init(myent, streamType, _DeviceType);

            cyreRix.AddControl(errorText);

            // On re-Init the previous camera's handlers are detached, with failures only logged,
            // and the camera is disposed before a new instance is fetched. Events from the old
            // camera therefore stop reaching this object.
            if (null != camera) {
                try {
                    camera.OnEntityChanged -= OnEntityChanged;
                    camera.OnError -= OnErrorEx;
                    camera.OnRecording -= OnRecording;
                    camera.OnService -= OnServiceEx;
                    camera.OnContentStream -= OnContentStream;
                    camera.OnAuthChanged -= OnAuthChanged;
                    camera.OnStatusControlLock -= OnStatusControlLock;
                }
                catch (Exception e) {
                    log.Error(" Error Deregistering Camera Events on Reinit: " + e.Message + e.StackTrace);
                }

                camera.SolneDorDispose();
                camera = null;
            }
            // A null camera aborts Init with Error.Unknown; the layout built above stays in place.
            camera = Camera.GetInstance(Entity);
            if (camera == null) {
                return Error.Unknown;
            }
            StandardMessage = "Camera: " + Entity.Name;
            StandardSubMessage = "currently not displayed";
            // The error and service handlers are attached before camera.Init, so a failure raised
            // during Init already reaches OnErrorEx or OnServiceEx; the remaining handlers are
            // attached after it.
            camera.OnError += new Camera.OnErrorHandler(OnErrorEx);
            camera.OnService += new Camera.OnServiceHandler(OnServiceEx);
            // From here on the method's result is the camera's Init result, not base.Init's.
            retvalGridObJectInit = camera.Init(streamType);
            camera.OnEntityChanged += new Camera.OnEntityChangedHandler(OnEntityChanged);
            camera.OnAuthChanged += new Camera.OnAuthChangedHandler(OnAuthChanged);
            if (cyreRix != null)
                cyreRix.OnError += new CyreRix.OnErrorHandler(OnErrorEx);
            camera.OnRecording += new Camera.OnRecordingHandler(OnRecording);
            camera.OnContentStream += new Camera.OnContentStreamHandler(OnContentStream);
            camera.OnStatusControlLock += new Camera.OnStatusControlLockHandler(OnStatusControlLock);

            // now bring errorText to the top since titlebar might be moved above it by the z-des ignings
            errorText.BringToFront();

            if (log.IsDebugEnabled)
                log.Debug(Entity.Name + ": started");


            // Closing sequence: show the standby message and overlay, run the enabled/visible
            // logic once as if an event had fired, then stop the renderer, which leaves the cell
            // in its standby state.
            OnErrorEx(StandardMessage, StandardSubMessage);
            CameraGridObject_EnabledVisibleChanged(this, new EventArgs());
            cyreRix.Stop();
            return retvalGridObJectInit;
        }

        /// <summary>
        /// Lets subclasses run only the GridObject initialization, without building the camera
        /// layout.
        /// </summary>
        protected Error InitBase(){
            Error retVal = base.Init();
            return retVal;
        }
        #endregion

        #region       Help functions
        
      

        /// <summary>
        /// The getter reports preserveAspectRatio. Setting a value that differs leaves the field
        /// false and raises SizeChanged, which re-runs ResizeCamImage so the renderer and titlebar
        /// are laid out again.
        /// </summary>
        public override bool PreserveAspectRatio
        {
            get
            {
                if (preserveAspectRatio == false)
                    return false;
                else
                    return true;
            }
            set
            {
                if (preserveAspectRatio != value) {
                    preserveAspectRatio = false;
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// After the base selection succeeds, the camera becomes the PTZ manager's active camera
        /// and the renderer is marked selected; if the base refuses, the method returns false with
        /// nothing changed.
        /// </summary>
        public override bool ObjSelect() {
            if (!base.ObjSelect())
                return false;
            if (camera != null)
                PTZManagerFactory.GetInstance().RegisterActiveCamera(camera);
            if (cyreRix != null)
                cyreRix.Selected = true;
            return true;
        }

        /// <summary>
        /// Called when the user deselects this GridObject
        /// </summary>
        public override bool ObjDeselect() {
            // Deregisters whatever camera the PTZ manager holds, then unmarks the renderer; a base
            // refusal returns false first.
            if (!base.ObjDeselect())
                return false;
            PTZManagerFactory.GetInstance().DeregisterActiveCamera();
            if (cyreRix != null)
                cyreRix.Selected = false;
            return true;
        }

#endregion
        
        #region == Event Handling ==
        #region - RemotePTZAccess -
        /// <summary>Entity changed</summary>
        private void OnEntityChanged(object sender, IVSEventArgs ivsEvent) {
            // Logoff events are ignored. For other entity changes, a selected object deregisters
            // and then registers its camera again with the PTZ manager.
            if (ivsEvent.Type == EventType.ClientLoggedOff)
                return;
            if (camera == null)
                return;
            if (ObjSelected) {
                PTZManagerFactory.GetInstance().DeregisterActiveCamera();
                PTZManagerFactory.GetInstance().RegisterActiveCamera(camera);
            }
        }
        #endregion

        #region - ChangeableMethods -

        #endregion
        /// <summary>Auth Rights changed e.g. PTZ-Access (used by derived classes)</summary>
        protected virtual void OnAuthChanged(object sender, AuthChangedEventArgs authChangedEventArgs) {
            // A selected object drops its PTZ registration and registers again only when
            // bIgnoreUserRights is false.
            if (camera == null)
                return;
            if (ObjSelected) {
                PTZManagerFactory.GetInstance().DeregisterActiveCamera();
                if (!bIgnoreUserRights)
                    PTZManagerFactory.GetInstance().RegisterActiveCamera(camera);
            }
        }
        #endregion  //       == Event Handling ==
        #region  == Event Handling ==
        /// <summary>Executed when an error occured</summary>
        protected void OnErrorEx(Error myError) {
            // The error-only overload wraps the error in camera ErrorEventArgs and passes it to
            // the main handler.
            OnErrorEx(this, new SolneDor.IVS.Cameras.ErrorEventArgs(myError));
        }


        /// <summary>Executed when an error occured</summary>
        protected void OnErrorEx(object sender, SolneDor.IVS.Renderer.ErrorEventArgs errorEventArgs) {
            // Converts renderer error events into camera ErrorEventArgs that carry the same
            // Result.
            OnErrorEx(sender, new SolneDor.IVS.Cameras.ErrorEventArgs(errorEventArgs.Result));
        }

        /// <summary>
        /// Shows a free-text message with the Error_Client overlay; unlike the two-string form,
        /// RealError does not hold it back.
        /// </summary>
        protected void OnErrorEx(String ErrorText) {
            Overlay OVLst = Overlay.Error_Client;
            ShowServiceMessage(ErrorText);
            ShowOverlay = OVLst;
        }

        /// <summary>
        /// Standby path: only while no real error is pending, it shows the two-line message and the
        /// Server_Unavailable overlay, setting the overlay only if a different one is currently
        /// requested.
        /// </summary>
        protected void OnErrorEx(String ErrorText, String SubText) {
            if (!RealError) {
                Overlay OVLst = Overlay.Server_Unavailable;
                ShowServiceMessage(ErrorText, SubText);
                if (ShowOverlay != OVLst)
                    ShowOverlay = OVLst;
            }
        }


        /// <summary>Executed when a new ErorMessage shows up. ErorMessage is empty when event is raised when recovered.</summary>
        protected void OnErrorEx(object sender, SolneDor.IVS.Cameras.ErrorEventArgs errorEventArgs) {
            // Main error handler. A non-OK result marks RealError, stops the renderer, chooses an
            // overlay from the code and shows the renderer's message for that code. An OK result
            // after a real error clears the flag and hides the error display.
            if (!this.ErrorMessageGridObjectSoPreventRekursiveErrorMessages) {

                if (log.IsInfoEnabled)
                    log.Info(Entity.Name + ": error status received: " + errorEventArgs.Result.ToString());

                if (errorEventArgs.Result != Error.OK) {
                    RealError = true;
                    if (null != cyreRix)
                        cyreRix.Stop();
                    Overlay OVLst = Overlay.NoImageAvailable;

                    // Code mapping: Unknown gives Lost_Connection, and the listed network codes
                    // give Error_Network. In the numeric range, -33710 gives Server_Unavailable
                    // and -33745 gives Error_Audio. Outside it, CameraAccessDenied gives
                    // AccesDenied, ClientArchiveNoImage gives NoImageAvailable, and any other code
                    // gives Error_Server.
                    int errnr = (int)errorEventArgs.Result.Code;
                    if (errnr == (int)ErrorCode.Unknown)
                        OVLst = Overlay.Lost_Connection;
                    else if (errnr == (int)ErrorCode.SslTcpNotReachable ||
                        errnr == (int)ErrorCode.CMNetwork ||
                        errnr == (int)ErrorCode.CMTcpNotReachable ||
                        errnr == (int)ErrorCode.MDNetwork ||
                        errnr == (int)ErrorCode.ClientCreateSRPC ||
                        errnr == (int)ErrorCode.ClientDisconnected ||
                        errnr == (int)ErrorCode.ClientContentStreamTCPConnectionBroken)
                        OVLst = Overlay.Error_Network;
                    else if (errnr <= -33701 && errnr >= -33750) {
                        if (errnr <= -33701 && errnr >= -33739)
                            OVLst = Overlay.Server_Unavailable;
                        else if (errnr < -33739 && errnr >= -33750)
                            OVLst = Overlay.Error_Audio;
                        else
                            OVLst = Overlay.Error_Client;
                    } else {
                        if (errnr == (int)ErrorCode.CameraAccessDenied)
                            OVLst = Overlay.AccesDenied;
                        else if (errnr == (int)ErrorCode.ClientArchiveNoImage)
                            OVLst = Overlay.NoImageAvailable;
                        else
                            OVLst = Overlay.Error_Server;
                    }
                    ShowErrorMessage(errorEventArgs.Result.Code);
                    // Low-resource errors show the message but keep the current overlay; otherwise
                    // the overlay is applied only while LastVisible is true.
                    if (errnr == (int)ErrorCode.ClientLowSystemResources) return;
                    if (LastVisible) ShowOverlay = OVLst;
                }
                else {
                    // RealError is cleared before HideErrorOrServiceMessage runs, because that
                    // method re-shows the standby message through OnErrorEx(String,String), which
                    // is skipped while RealError is set.
                    if (RealError) {
                        RealError = false;

                        HideErrorOrServiceMessage();
                        toolTextString = "";
                        errorText.Visible = false;
                    }
                }
            }
        }


        /// <summary>
        /// Service-state counterpart of the error handler. The state becomes an Error, and its
        /// text, split at the first colon, becomes toolTextString. There is no numeric range
        /// mapping: Unknown gives Lost_Connection, the network codes give Error_Network,
        /// CameraAccessDenied gives AccesDenied, and everything else gives Error_Server.
        /// </summary>
        protected virtual void OnServiceEx(object sender, ServiceEventArgs serviceArgs) {
            if (!this.ErrorMessageGridObjectSoPreventRekursiveErrorMessages) {


                Error err = new Error(serviceArgs.State);

                if (log.IsInfoEnabled)
                    log.Info(Entity.Name + ": service status received: " + err.ToString());

                if (err != Error.OK) {
                    RealError = true;
                    if (null != cyreRix)
                        cyreRix.Stop();
                    toolTextString = separatedErrorString(err.ToString());
                    separatedErrorString(err.ToString());
                    Overlay OVLst = Overlay.Waiting;

                    int errnr = (int)err.Code;
                    if (errnr == (int)ErrorCode.Unknown)
                        OVLst = Overlay.Lost_Connection;
                    else if (errnr == (int)ErrorCode.SslTcpNotReachable ||
                        errnr == (int)ErrorCode.CMNetwork ||
                        errnr == (int)ErrorCode.CMTcpNotReachable ||
                        errnr == (int)ErrorCode.MDNetwork ||
                        errnr == (int)ErrorCode.ClientCreateSRPC ||
                        errnr == (int)ErrorCode.ClientDisconnected ||
                        errnr == (int)ErrorCode.ClientContentStreamTCPConnectionBroken)
                        OVLst = Overlay.Error_Network;
                    else {
                        if (errnr == (int)ErrorCode.CameraAccessDenied)
                            OVLst = Overlay.AccesDenied;
                    else
                            OVLst = Overlay.Error_Server;
                    }
                    ShowServiceMessage(err.Code);
                    // As in the error handler, low system resources keep the current overlay, and
                    // LastVisible controls whether the overlay changes.
                    if (errnr == (int)ErrorCode.ClientLowSystemResources) return;
                    if (LastVisible) ShowOverlay = OVLst;
                }
                else {
                    // Recovery clears the flag before hiding, so the standby message can appear
                    // again; errorText is not touched on this path.
                    if (RealError) {
                        RealError = false;

                        HideErrorOrServiceMessage();
                        toolTextString = "";
                    }
                }
            }
        }


        /// <summary>
        /// Colours the titlebar's recording square from the reported state; unlisted states show
        /// white.
        /// </summary>
        private void OnRecording(object sender, RecordingEventArgs recordingArgs) {
            switch (recordingArgs.Recording) {
                case RecordingState.Normal:
                    recordingPictureBox.BackColor = Color.FromKnownColor(ColorRecordingNormal);
                    break;
                case RecordingState.Alarm:
                    recordingPictureBox.BackColor = Color.FromKnownColor(ColorRecordingAlarm);
                    break;
                case RecordingState.PreAlarm:
                    recordingPictureBox.BackColor = Color.FromKnownColor(ColorRecordingPreAlarm);
                    break;
                default:
                    recordingPictureBox.BackColor = Color.FromKnownColor(ColorRecordingNone);
                    break;
            }
        }

        /// <summary>
        /// Empty hook for content stream notifications that subclasses may override.
        /// </summary>
        protected virtual void OnContentStream(object sender, ContentInfo contentInfo){
        }

        /// <summary>Sets the provided image as new background image, using CameraGridObject.Init() before is required. 
        /// Does not test, if connection is still active: switch off event-listener for camera pictures, when doing this.</summary>
        protected virtual void OnNewErrorImage(object sender, NewImageEventArgs newImageEventArgs) {
            String _name = "[CameraGridObject.OnNewErrorImage]";
            
            if (log.IsDebugEnabled)
                log.DebugFormat("{0} Camera = {1}, NewImageEventArgs = {2}", _name, camera, newImageEventArgs);
            // Hands the composed overlay frame to the renderer as its error image.
            cyreRix.SetErrorImage(newImageEventArgs);
        }

        protected void CameraGridObject_SizeChanged(object sender, EventArgs e)
        {
            this.ResizeCamImage();
        }

        /// <summary>
        /// When enabled and visible, sets LastVisible and, if Conf asks for PTZ locks, requests a
        /// lock on every such event. When disabled but still visible after being shown, stops the
        /// camera and renderer, releases the PTZ lock if locks are requested, and clears
        /// LastVisible. Other combinations, such as becoming invisible, change nothing.
        /// </summary>
        protected virtual void CameraGridObject_EnabledVisibleChanged(object sender, EventArgs e) {
            if (this.Enabled & this.Visible) {
                if (LastVisible == false) {

                    LastVisible = true;
                    if (log.IsDebugEnabled)
                        log.Debug(Entity.Name + ": starting &&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&/");

                    if (Conf.PTZLockRequested == true) {
                        //Ptz-Lock;
                        setPTZLock();
                    }
                }
                else {
                    if (log.IsDebugEnabled)
                        log.Debug(Entity.Name + ": starting");
                    if (Conf.PTZLockRequested == true) {
                        //Ptz-Lock;
                        setPTZLock();
                    }
                }
            }
            else if (this.Enabled == false && this.Visible == true && LastVisible == true) {
                if (log.IsDebugEnabled)
                    log.Debug(Entity.Name + ": stopping");

                if (camera != null) {
                    camera.Stop();
                }
                if (cyreRix != null) {
                    cyreRix.Stop();
                }

                if (Conf.PTZLockRequested == true) {
                    //Ptz-(un)Lock;
                    removePTZLock();
                }
                LastVisible = false;
            }
        }
        #endregion //        == Event Handling ==


        #region == Control Mouse events==

        private void Child_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": mouse down");
            
            // Child coordinates are mapped through screen space into this control's client space:
            // a press at (10,5) in a renderer placed at x 50 arrives as (60,5) plus the position
            // of Contents within this control.
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);

            this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }


        private void Child_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": mouse up");

            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            this.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }

        private void Child_MouseEnter(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": mouse enter");
            
            // Enter, leave, click and double-click carry no coordinates, so they are re-raised
            // unchanged.
            this.OnMouseEnter(e);
        }


        private void Child_MouseLeave(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": mouse leave");

            this.OnMouseLeave(e);
        }


        private void Child_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            Point p = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }


        private void Child_Click(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": click");

            this.OnClick(e);
        }


        private void Child_DoubleClick(object sender, System.EventArgs e) {
            if (log.IsInfoEnabled)
                log.Info(Entity.Name + ": doubleClick");

            this.OnDoubleClick(e);
        }

        #endregion //> Control mouse events

        #region       = PTZLock =
        /// <summary>Request PTZ-Lock using checkbox in Views.cs-Workset Treeview</summary>
        public override void RequestPTZLock() {
            // Requests are ignored while the object is hidden or disabled.
            if (this.Visible == false || this.Enabled == false)
            {
                return;
            }
            setPTZLock();
        }

        /// <summary>
        /// Returns true only if the renderer, camera and camera entity exist, the installation
        /// licence enables PTZ, the entity has PTZ enabled, and the user has PTZ rights or rights
        /// are ignored. At least one continuous pan, tilt or zoom feature must also be present; the
        /// first failing check returns false.
        /// </summary>
        public bool checkPTZ()
        {
            if (cyreRix  == null)
                return false;
            if (camera == null)
                return false;
            if (camera.Ent == null)
                return false;

            if (CoreServiceHelper.GetILicenseManager(ent.InstallationID).EnablePTZ == false)
                return false;

            VideoSourceEntity csrcEnt = camera.Ent as VideoSourceEntity;

            if (csrcEnt.PTZEnabled == false)
                return false;

            IAuthMgrProxy authMgrProx = CoreServiceHelper.GetIAuthMgrProxy(csrcEnt.InstallationID);
            bool hasPTZAccess;
            if (bIgnoreUserRights)
                hasPTZAccess = true;
            else
                hasPTZAccess = camera.AccessRights.bPTZ;
            if (hasPTZAccess == false)
                return false;

            if ((csrcEnt.Features.CanContinuousPan == false) &&
                 (csrcEnt.Features.CanContinuousTilt == false) &&
                 (csrcEnt.Features.CanContinuousZoom == false))
                return false;

            return true;

        }

        /// <summary>
        /// Needs the CameraPTZPriority right and a camera; the lock is requested with the PTZ lock
        /// timeout taken from the event manager's profile.
        /// </summary>
        private void setPTZLock() {
            bool ptzl = CoreServiceHelper.HasRight(Entity, RightType.CameraPTZPriority);
            if (ptzl == false) {
                return;
            }
            if (camera == null) {
                return;
            }
            // turn on ptz locking
            log.Debug(Entity.Name + "InstanceID: " + instanceID + " send Lock command");
            camera.Lock(CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).Profile.PTZLockTimeout);
            joystickPT(-1, -1);
        }

        /// <summary>
        /// The public release path shares setPTZLock's CameraPTZPriority check; Dispose calls
        /// removePTZLock directly, without that check.
        /// </summary>
        public override void ReleasePTZLock() {
            bool ptzl = CoreServiceHelper.HasRight(Entity, RightType.CameraPTZPriority);
            if (ptzl == false) {
                return;
            }
            removePTZLock();
        }

        /// <summary>
        /// Unlocks only when Conf records a lock for this instance and its holder is this client's
        /// ID; a lock held by another client is left alone. For example, a lockerID of 0 returns at
        /// once, and a lockerID equal to GetClientID sends Unlock.
        /// </summary>
        private void removePTZLock() {
            long lockerID = Conf.GetLock(Entity.InstallationID, Entity.ID, instanceID);
            if (lockerID  <= 0) {    // no Lock On Server
                return;
            }
            if (camera == null) {
                return;
            }
            if (lockerID == Conf.GetClientID(Entity.InstallationID)) {
                // turn off ptz locking
                log.Debug(Entity.Name + "InstanceID: " + instanceID + " send Unlock command");
                camera.Unlock();
            }
        }

        /// <summary>
        /// Dispatches lock notifications: an ID of 0 or less means unlocked, this client's ID means
        /// locked by this client, and any other ID is a foreign holder whose user name is shown.
        /// </summary>
        protected virtual void OnStatusControlLock(object sender, StatusControlLockEventArgs statusControlLockEventArgs) {
            log.Debug("StatusControlLock received: " + Entity.Name + "InstanceID: " + instanceID + "ID: "+statusControlLockEventArgs.ID + "User: "+statusControlLockEventArgs.User);
            if (statusControlLockEventArgs.ID <= 0) {
                onPtzUnLock();
            }
            else {
                if (statusControlLockEventArgs.ID == Conf.GetClientID(Entity.InstallationID)) {
                    onPtzLockByMyself();
                }
                else {
                    onPtzLockByForeigner(statusControlLockEventArgs.ID, statusControlLockEventArgs.User);
                }
            }
        }

        private void onPtzUnLock() {
            // Each of these handlers removes the Conf entry for this instance before adding a new
            // one, so they replace the record rather than append to it.
            Conf.RemoveLock(Entity.InstallationID, Entity.ID, instanceID);
            showPTZLockState(false, false, "");
        }

        private void onPtzLockByMyself() {
            Conf.RemoveLock(Entity.InstallationID, Entity.ID, instanceID);
            Conf.AddCameraLock(Entity.InstallationID, Entity.ID, instanceID, Conf.GetClientID(Entity.InstallationID));
            showPTZLockState(true, true, "");
        }

        private void onPtzLockByForeigner(long lockerID, string lockerName) {
            Conf.RemoveLock(Entity.InstallationID, Entity.ID, instanceID);
            Conf.AddCameraLock(Entity.InstallationID, Entity.ID, instanceID, lockerID);
            showPTZLockState(true, false, lockerName);
        }

        /// <summary>
        /// Clears or replaces the lock icon. The old icon is disposed because each getPtzLockBitmap
        /// call returns a new clone that the panel holds. When unlocking, the user label is cleared
        /// only if an icon was present.
        /// </summary>
        private void showPTZLockState(bool locked, bool byMyself, string lockerName) {
            if (!locked) {    // no Lock on Client
                if (ptzLockPanel.BackgroundImage != null) {
                    ptzLockPanel.BackgroundImage.Dispose();
                    ptzLockPanel.BackgroundImage = null;
                    ptzUserLabel.Text = "";
                }
            }
            else {

                if (ptzLockPanel.BackgroundImage != null) {
                    ptzLockPanel.BackgroundImage.Dispose();
                    ptzLockPanel.BackgroundImage = null;
                }
                ptzLockPanel.BackgroundImage = getPtzLockBitmap(byMyself);

                ptzUserLabel.Text = lockerName;
            }
        }

        /// <summary>
        /// PtzLock.bmp is read as two stacked icons of equal height: the top half for this client's
        /// lock, the bottom half for a foreign one. With a 16x32 bitmap, the height is 16, and a
        /// foreign lock clones the rectangle from y 16 to 32.
        /// </summary>
        private Image getPtzLockBitmap(bool byMyself) {
            int index;
            if (byMyself)
                index = 0;
            else
                index = 1;

            int height = (ptzLockBitmap.Height / 2);

            RectangleF myRectangle = new RectangleF(0, index * height, ptzLockBitmap.Width, height);
            Image tempImage = ptzLockBitmap.Clone(myRectangle, ptzLockBitmap.PixelFormat);

            return tempImage;
        }

        /// <summary>
        /// Takes the first manifest resource of the calling assembly whose name ends with
        /// resourceName. If none matches or loading throws, a 1x1 bitmap is returned instead; the
        /// result is Error.OK in every case.
        /// </summary>
        protected Error loadBitmapFromAssembly(string resourceName, out Bitmap bitmap) {
            try {
                string[] names = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceNames();
                string filename = "";
                for (int i = 0; i < names.Length; i++)
                    if (names[i].EndsWith(resourceName)) {
                        filename = names[i];
                        break;
                    }
                if (filename == "") {
                    bitmap = new Bitmap(1, 1);
                    return Error.OK;
                }
                Stream candidate = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream(filename);
                bitmap = new Bitmap(candidate);
            } catch {
                bitmap = new Bitmap(1, 1);
            }
            return Error.OK;
        }
        #endregion


        /// <summary>
        /// Lays out the renderer according to the current aspect mode, then pins the titlebar under
        /// it using the same width rule as Init.
        /// </summary>
        private void ResizeCamImage() {
            if (preserveAspectRatio == false) {
                ResizeCamImageStretch();
            }
            else {
                ResizeCamImagePreserveRatio();
            }
            titlebar.SuspendLayout();
            titlebar.Location = new Point(cyreRix.Location.X + titlebarOffset, cyreRix.Location.Y + cyreRix.Height);
            int temp = 1;
            if ((cyreRix.Width - titlebarOffset ) > 1)
                temp =( cyreRix.Width - titlebarOffset);
            titlebar.Size = new Size(temp, TitlebarHeight);
            titlebar.ResumeLayout();
        }

        /// <summary>
        /// The renderer fills the content client area minus the titlebar, with each side at least 8
        /// pixels; a 5x20 client area gives 8x8.
        /// </summary>
        private void ResizeCamImageStretch() {
            int newImageHeight, newImageWidth;
            Size ourClientSIze = this.Contents.ClientSize; 
            newImageWidth = ourClientSIze.Width;
            if (newImageWidth < 8)
                newImageWidth = 8;

            newImageHeight = this.Contents.ClientSize.Height - TitlebarHeight;
            if (newImageHeight < 8)
                newImageHeight = 8;

            cyreRix.Location = new Point(0, 0);
            cyreRix.Size = new Size(newImageWidth, newImageHeight);
        }

        /// <summary>
        /// Fits the renderer's image ratio into the content area above the titlebar. For content
        /// 400x317 with a 17-pixel titlebar, formRatio is 400/300 = 1.33. A 16:9 image (1.78) is
        /// wider, so it gets width 400, height 225 and y = (317 - 242 - 1) / 2 = 37, leaving bands
        /// above and below.
        /// </summary>
        private void ResizeCamImagePreserveRatio() {
            double imageRatio, formRatio;
            // Without a renderer, a 4:3 image ratio is assumed; a content area no taller than the
            // titlebar also falls back to a 4:3 form ratio.
            if (cyreRix == null)
                imageRatio = 4.0 / 3.0;
            else
                imageRatio = cyreRix.ImageWidth  / (double)cyreRix.ImageHeight;

            if (Contents.Height - this.TitlebarHeight <= 0)
                formRatio = 4.0 / 3.0;
            else
                formRatio = Contents.Width / (double)(Contents.Height - TitlebarHeight);
            int newImageWidth, newImageHeight;

            if (imageRatio > formRatio) {  // upper and lower background
                if (imageRatio <= 0)
                    return;
 
                Size ourClientSIze = this.Contents.ClientSize;
                newImageWidth = ourClientSIze.Width;
                if (newImageWidth < 8)
                    newImageWidth = 8;

                ourClientSIze = this.Contents.ClientSize;
                newImageHeight = (int)(ourClientSIze.Width / imageRatio);
                if (newImageHeight < 8)
                    newImageHeight = 8;

                cyreRix.Size = new Size(newImageWidth, newImageHeight);
                cyreRix.Location = new Point(0, (Contents.ClientSize.Height - (TitlebarHeight + cyreRix.Height) -1 ) / 2);
            }
            else { // right hand or left hand background
                // Narrower image: the renderer takes the full available height, its width is
                // scaled by the ratio, and it is centred horizontally.
                Size ourClientSIze = this.Contents.ClientSize;
                newImageHeight = ourClientSIze.Height - TitlebarHeight;
                if (newImageHeight < 8)
                    newImageHeight = 8;

                ourClientSIze = this.Contents.ClientSize;
                newImageWidth = (int)((ourClientSIze.Height - TitlebarHeight) * imageRatio);
                if (newImageWidth < 8)
                    newImageWidth = 8;

                cyreRix.Size = new Size(newImageWidth, newImageHeight);
                cyreRix.Location = new Point((Contents.ClientSize.Width - cyreRix.Width -1 )/2, 0);
            }
        }

        /// <summary>
        /// Splits at the first colon only and puts each part on its own line after two leading
        /// newlines, so "Network: timeout" becomes two newlines, "Network", a newline, then "
        /// timeout". Text without a colon is returned unchanged.
        /// </summary>
        private String separatedErrorString(String errorString) {
            String divider = @":";
            char[] separators = divider.ToCharArray();
            String[] substringArray = errorString.Split(separators, 2);
            if (substringArray.Length == 2) {
                errorString = "\n\n" + substringArray[0]+"\n" + substringArray[1];
            }
            return errorString;
        }


        /// <summary>sets line 2 of overlay info</summary>
        public void SetScreenInfo(String ScreenInfo) {
            // Null restores the default second line. Either way the standby message is shown
            // again, which takes effect only while no real error is pending.
            if (ScreenInfo == null)
                StandardSubMessage = "currently not displayed";
            else
                StandardSubMessage = ScreenInfo;
            OnErrorEx(StandardMessage, StandardSubMessage);
        }

        private void joystickPT(int x, int y) {
        }

        #endregion     // methods

        #region     - Overlay-Methods

        /// <summary>
        /// The getter returns RequestedOverlay. Setting None hides the error display and clears the
        /// request. Any other value goes to SetOverlay directly when Utilities.InvokeRequired is
        /// true, and otherwise through a ThreadPool work item with the value passed as state.
        /// </summary>
        public Overlay ShowOverlay {
            get {
                if (RequestedOverlay == Overlay.None)
                    return Overlay.None;
                else
                    return RequestedOverlay;
            }
            set {
                if (value == Overlay.None) {
                    HideErrorOrServiceMessage();
                    toolTextString = "";
                    RequestedOverlay = Overlay.None;
                }
                else {
                    if (Utilities.InvokeRequired)
                        SetOverlay(value);
                    else
                        ThreadPool.QueueUserWorkItem(delegate(object obj) {
                            if (obj != null && obj is Overlay)
                                SetOverlay(((Overlay)obj));
                        }, value);
                }

            }
        }


        /// <summary>
        /// Ignores requests while a previous overlay is still being built or error overlays are
        /// suppressed, and skips an overlay the renderer already shows. Otherwise it records the
        /// request, sets InitOverlayRunning (which ShowOverlayHelper clears), loads the overlay
        /// image and blends it onto the background.
        /// </summary>
        private void SetOverlay(Overlay value) {
            if (value == Overlay.None) {
                HideErrorOrServiceMessage();
                toolTextString = "";
                RequestedOverlay = Overlay.None;
            }
            else {
                if (!InitOverlayRunning && errorMessageGridObjectSoPreventRekursiveErrorMessages == false) {
                    if (RequestedOverlay == value && cyreRix != null && cyreRix.errorImageShowing == true) {
                        return;
                    }
                    RequestedOverlay = value;
                    InitOverlayRunning = true;
                    LoadOverlayImage(value);
                    ShowDummyOverlay(value);
                }
            }
        }

        /// <summary>
        /// Passes a 1-byte buffer with width and height -1, so ShowOverlayHelper uses the shared
        /// background image as the base.
        /// </summary>
        private void ShowDummyOverlay(Overlay MyOverlay) {
            ShowOverlayHelper(new byte[1], -1, -1, false);
        }

        /// <summary>
        /// Maps each overlay kind to a resource image; Lost_Connection and unlisted kinds share the
        /// same fallback picture.
        /// </summary>
        private void LoadOverlayImage(Overlay MyOverlay) {
            switch (MyOverlay) {
                case Overlay.AccesDenied:
                    MyOverlayImage = Resources.AccesDenied;
                    break;
                case Overlay.NoImageAvailable:
                    MyOverlayImage = Resources.Fehlendes_Bild;
                    break;
                case Overlay.Error_Audio:
                    MyOverlayImage = Resources.Fehler_Audio;
                    break;
                case Overlay.Waiting:
                    MyOverlayImage = Resources.Fehler_Baustelle2;
                    break;
                case Overlay.Error_Client:
                    MyOverlayImage = Resources.Fehler_Client;
                    break;
                case Overlay.Error_Server:
                    MyOverlayImage = Resources.Fehler_Server2;
                    break;
                case Overlay.Lost_Connection:
                    MyOverlayImage = Resources.Fehler_Unknown;
                    break;
                case Overlay.Server_Unavailable:
                    MyOverlayImage = Resources.Fehler_Video;
                    break;
                case Overlay.Error_Network:
                    MyOverlayImage = Resources.Fehler_Netzwerk5;
                    break;
                default:
                    MyOverlayImage = Resources.Fehler_Unknown;
                    break;
            }
        }

        /// <summary>
        /// Builds the error frame. A base of 1 pixel or less in either dimension is replaced by
        /// GridObject.SolneDorBackgroundImage, the base is scaled to the overlay's size if the
        /// sizes differ, and every pixel is blended with the overlay. The frame goes to
        /// OnNewErrorImage, marshalled when Utilities.InvokeRequired is true; exceptions are only
        /// logged, and InitOverlayRunning is cleared in finally.
        /// </summary>
        private void ShowOverlayHelper(byte[] image, int videowidth, int videoheight, bool flip)
        {
            try
            {
                if (videowidth <= 1 || videoheight <= 1)
                {
                    if (GridObject.SolneDorBackgroundImage != null)
                    {
                        image = myImaging.ImageToArray(GridObject.SolneDorBackgroundImage);
                        videowidth = GridObject.SolneDorBackgroundImage.Width;
                        videoheight = GridObject.SolneDorBackgroundImage.Height;
                    }
                }
                lock (MyOverlayImage)
                {
                    if (MyOverlayImage != null)
                    {
                        // For example, a 1920x1080 background with a 640x480 overlay image is
                        // scaled to 640x480 before blending.
                        if (MyOverlayImage.Width != videowidth || MyOverlayImage.Height != videoheight)
                        {
                            Bitmap helpMap = myImaging.ResizeBitmap(myImaging.ArrayToImage(image, flip, videowidth, videoheight), MyOverlayImage.Width, MyOverlayImage.Height);
                            image = myImaging.ImageToArray(helpMap);
                            videowidth = MyOverlayImage.Width;
                            videoheight = MyOverlayImage.Height;
                        }
                    }
                    else
                    {
                        return;
                    }
                    // Both buffers are walked as width*3 bytes per row, three bytes per pixel.
                    // Each byte becomes (source*65 + overlay*35)/100, so 200 and 100 give 165.
                    int start = 0;
                    byte[] background = myImaging.ImageToArray(MyOverlayImage);
                    for (int i = 0; i < videoheight; i++)
                    {
                        start = i * videowidth * 3;
                        for (int j = 0; j < videowidth; j++)
                        {
                            image[start] = (byte)((image[start] * TransparencyLevel + background[start] * (100 - TransparencyLevel)) / 100);
                            image[start + 1] = (byte)((image[start + 1] * TransparencyLevel + background[start + 1] * (100 - TransparencyLevel)) / 100);
                            image[start + 2] = (byte)((image[start + 2] * TransparencyLevel + background[start + 2] * (100 - TransparencyLevel)) / 100);
                            start = start + 3;
                        }
                    }
                }
                // push it to our renderer
                if (Utilities.InvokeRequired)
                {
                    DefaultOnNewImageDelegate x =  new DefaultOnNewImageDelegate(OnNewErrorImage);
                    Utilities.Invoke(x, new object[] { this, new NewImageEventArgs(myImaging.ArrayToImage(image, false, videowidth, videoheight), TimeUtils.DateTimeToLong(DateTime.Now), FRAME_TYPE.BITMAP, Error.OK) });

                }
                else
                {
                    OnNewErrorImage(this, new NewImageEventArgs(myImaging.ArrayToImage(image, false, videowidth, videoheight), TimeUtils.DateTimeToLong(DateTime.Now), FRAME_TYPE.BITMAP, Error.OK));
                }
                OverlayActive = true;
            }
            catch (Exception e)
            {
                log.Error("Error During ShowOverlay", e);
            }
            finally
            {
                InitOverlayRunning = false;
            }
        }

        /// <summary>
        /// These message wrappers forward to the renderer and do nothing when no renderer exists.
        /// </summary>
        private void ShowErrorMessage(ErrorCode MyErrorCode) {
            if (cyreRix != null)
                cyreRix.ShowErrorMessage(MyErrorCode);
        }

        private void ShowServiceMessage(ErrorCode MyErrorCode) {
            if (cyreRix != null)
                cyreRix.ShowServiceMessage(MyErrorCode);
        }

        private void ShowServiceMessage(String message) {
            if (cyreRix != null)
                cyreRix.ShowServiceMessage(message);
        }

        private void ShowServiceMessage(String message,String submessage) {
            if (cyreRix != null)
                cyreRix.ShowServiceMessage(message, submessage);
        }

        /// <summary>
        /// Public entry to the standby display; it has no effect while a real error is pending.
        /// </summary>
        public void ShowStartupMessage() {
            OnErrorEx(StandardMessage, StandardSubMessage);
        }

        /// <summary>
        /// Acts only while the renderer shows an error image: it hides that image, ignoring a
        /// renderer that is already disposed, then puts up the standby message and overlay through
        /// OnErrorEx(String,String).
        /// </summary>
        private void HideErrorOrServiceMessage() {
            if (cyreRix != null && cyreRix.errorImageShowing) {
                try {
                    cyreRix.HideErrorImage();
                }
                catch (ObjectDisposedException) {
                }
                OnErrorEx(StandardMessage, StandardSubMessage);
            }
        }


        /// <summary>
        /// The timestamp and StaticAreas are not used; the call forwards to the four-argument
        /// version.
        /// </summary>
        void ShowOverlayHelper(byte[] image, int videowidth, int wideoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas) {
            ShowOverlayHelper(image, videowidth, wideoheight, flip);
        }
        #endregion

    }
}
