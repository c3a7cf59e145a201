using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.PRImageProcessing;
using log4net;
using SolneDor.IVS.Utils;
using RubberbandDrawing;

namespace SolneDor.IVS.CyreRixs {

	/// <summary>
	/// Summary description for CyreRix.
	/// </summary>
	public class CyreRix : System.Windows.Forms.UserControl {
		/// <summary>
		/// Upper limit in pixels for the zoomed child's width; both zoom paths clamp to it.
		/// </summary>
		private const int MAX_PICTURE_WIDTH = 10000;
		private const int MIN_PICTURE_WIDTH = 60;
		/// <summary>
		/// Pixels the picture child is moved per arrow key press while zoom is enabled.
		/// </summary>
		private const int DIGITAL_PAN_TILT_DIST = 20;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Mouse state flags shared by the MouseDown, MouseMove and MouseUp handlers; in polygon
		/// mode MouseUp leaves bmouseDown true, so later moves keep stretching the last vertex
		/// without a button held.
		/// </summary>
		protected bool bmouseDown = false;
		protected bool bmouseMoving = false;
		protected bool bhaveSelection = false;
		protected bool bdeleteOldSelection = true;
		/// <summary>
		/// brePaintingDone and bdrawSelection are read and cleared by RefreshPictureBox;
		/// RubberSelection draws onto the image only while bdrawSelection is true.
		/// </summary>
		protected bool brePaintingDone = true;
		protected bool bdrawSelection = true;
		protected RubberbandDrawing.SelectionDrawMode MySelectionMode = SelectionDrawMode.Rectangle;
		/// <summary>
		/// Holds the selection that is being drawn right now; it is rebuilt from selectionPoints on
		/// every mouse move and is drawn in addition to the stored MySelectionCollection entries.
		/// </summary>
		protected SelectionData MySelectionData = new SelectionData();
		public SelectionCollection MySelectionCollection = new SelectionCollection();
		public PointF startPointMouseDown = new Point(0, 0);
		public PointF endPointMouseDown = new Point(0, 0);
		/// <summary>
		/// Normalized PointF vertices of the selection being drawn; the last entry is always the
		/// one that follows the mouse.
		/// </summary>
		public ArrayList selectionPoints = new ArrayList();
		/// <summary>
		/// Pixel position of the last middle-button event, used to compute the pan delta for the
		/// next move.
		/// </summary>
		public Point startPointMouseDownAbs = new Point(0, 0);
		protected bool bHaveMouse = false;
		/// <summary>
		/// Width/height of the picture child captured when zoom is switched on; every zoom step
		/// derives the new height from it so the picture keeps its proportions.
		/// </summary>
		private double aspectRatio = 1.0;
		protected StreamType streamType;
		protected EntityType parentEntityType;
		private EventHandler audioChangedEventHandler;

		/// <summary>
		/// Stellt die Audio Einstellungen zur Verfügung
		/// </summary>
		public AudioSettings MyAudioSettings;

		/// <summary>
		/// Die ErrorImage-PictureBox
		/// </summary>
		public InterpolatedPictureBox ErrorMessagePictureBox;
		private System.Windows.Forms.Label ErrorMessageLabel;
		private System.Windows.Forms.Label ErrorMessageLabel2;

		public bool ThisIsTheOfflineViewer = false;
		private bool _streamToRTSP = false;
		public bool errorImageShowing = false;
		protected bool mpegStreaming = false;

		protected bool jpegStreaming = true;
		public bool itsme = false;
		public bool CancelMultipleFramesRequest = false;

		public SolneDor.IVS.PRImageProcessing.PrMatrixRGB myImaging;
		public ImageCollection MyImages;

		public ImageCollection.AddImageArrayCallback MyAddImageArrayCallback = null;

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private bool saveImages = false;
	    private bool canAutoAviExport = false;
	    public string ExportFileName = "Video.avi";
	    
	    protected bool enabledZoom = false;
		protected bool enableKonfigurationDrawing = false;
		protected bool editKonfigurationDrawing = false;
		private RenderModeType renderMode;
		private bool selected = false;
		/// <summary>
		/// Initialize Picture object as service (not connecting to video server)
		/// </summary>
		public bool InitAsService = false;
		public VideoSourceEntity TheVideoSource = null;
		protected DEVICE_DEFINITION deviceDefinition = null;

		/// <summary>
		/// Dewarping starts disabled; while it is enabled, zoom, pan and mouse selection all return
		/// early.
		/// </summary>
		public VsDewarping MyDewarping = new VsDewarping(false, (DewarpingType)(-1), (DewarpingOrientation)(-1));

		private string ActiveSelectionName = "";
		private Color ActiveSelectionColor = Color.Red;

		/// <summary>
		/// Starts with the overlay hidden (1x1, undocked, at the back) and both message labels
		/// empty, so the picture child is what the user sees.
		/// </summary>
		public CyreRix() {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			BackColor = Configuration.Conf.GridElementBackgroundColor;
			ErrorMessagePictureBox.BackColor = Configuration.Conf.GridElementBackgroundColor;
            
			// The wheel is wired here rather than in InitializeComponent; every wheel step goes to
			// the point-anchored zoom.
			this.MouseWheel += new MouseEventHandler(CyreRix_MouseWheel);

			ErrorMessagePictureBox.RenderMode = RenderModeType.Jpeg;
			ErrorMessagePictureBox.Dock = DockStyle.None;
			ErrorMessagePictureBox.Size = new System.Drawing.Size(1,1);
			errorImageShowing = false;
			ErrorMessagePictureBox.SendToBack();

			// ShowErrorMessage and the service-message methods recolor this label themselves, so
			// this color only holds until one of them runs.
			Color errorColor = Color.FromArgb(220, 13, 13);
			ErrorMessageLabel2.ForeColor = errorColor;
			
			ErrorMessageLabel.Text = "";
			ErrorMessageLabel2.Text = "";
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Managed clean-up runs only when called from Dispose(), not from a finalizer.
			if (disposing) {
				//Release handler reference
				if (audioChangedEventHandler != null) {
					// Detaching the handler means the audio settings object no longer keeps a
					// reference to this control after disposal.
					MyAudioSettings.AudioChangedEvent -= audioChangedEventHandler;
					audioChangedEventHandler = null;
				}

				if (this.IsHandleCreated && components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
            this.ErrorMessagePictureBox = new InterpolatedPictureBox();
            this.ErrorMessageLabel = new System.Windows.Forms.Label();
            this.ErrorMessageLabel2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessagePictureBox)).BeginInit();
            this.ErrorMessagePictureBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ErrorMessagePictureBox
            // 
            this.ErrorMessagePictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ErrorMessagePictureBox.Controls.Add(this.ErrorMessageLabel);
            this.ErrorMessagePictureBox.Controls.Add(this.ErrorMessageLabel2);
            this.ErrorMessagePictureBox.ErrorImage = null;
            this.ErrorMessagePictureBox.InitialImage = null;
            this.ErrorMessagePictureBox.Location = new System.Drawing.Point(115, 24);
            this.ErrorMessagePictureBox.Name = "ErrorMessagePictureBox";
            this.ErrorMessagePictureBox.RenderMode = SolneDor.IVS.Globals.RenderModeType.Jpeg;
            this.ErrorMessagePictureBox.Size = new System.Drawing.Size(144, 84);
            this.ErrorMessagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ErrorMessagePictureBox.TabIndex = 1;
            this.ErrorMessagePictureBox.TabStop = false;
            this.ErrorMessagePictureBox.DoubleClick += new System.EventHandler(this.ErrorMessagePictureBox_DoubleClick);
            this.ErrorMessagePictureBox.MouseLeave += new System.EventHandler(this.ErrorMessagePictureBox_MouseLeave);
            this.ErrorMessagePictureBox.DragOver += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragOver);
            this.ErrorMessagePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseMove);
            this.ErrorMessagePictureBox.Click += new System.EventHandler(this.ErrorMessagePictureBox_Click);
            this.ErrorMessagePictureBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragDrop);
            this.ErrorMessagePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseDown);
            this.ErrorMessagePictureBox.DragLeave += new System.EventHandler(this.ErrorMessagePictureBox_DragLeave);
            this.ErrorMessagePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseUp);
            this.ErrorMessagePictureBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragEnter);
            this.ErrorMessagePictureBox.SizeChanged += new System.EventHandler(this.ErrorMessagePictureBox_SizeChanged);
            this.ErrorMessagePictureBox.MouseEnter += new System.EventHandler(this.ErrorMessagePictureBox_MouseEnter);
            // 
            // ErrorMessageLabel
            // 
            this.ErrorMessageLabel.AutoEllipsis = true;
            this.ErrorMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.ErrorMessageLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ErrorMessageLabel.ForeColor = System.Drawing.Color.Black;
            this.ErrorMessageLabel.Location = new System.Drawing.Point(0, 44);
            this.ErrorMessageLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ErrorMessageLabel.Name = "ErrorMessageLabel";
            this.ErrorMessageLabel.Size = new System.Drawing.Size(144, 40);
            this.ErrorMessageLabel.TabIndex = 2;
            this.ErrorMessageLabel.Text = "ErrorMessage";
            this.ErrorMessageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ErrorMessageLabel.MouseLeave += new System.EventHandler(this.ErrorMessagePictureBox_MouseLeave);
            this.ErrorMessageLabel.DragOver += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragOver);
            this.ErrorMessageLabel.DoubleClick += new System.EventHandler(this.ErrorMessagePictureBox_DoubleClick);
            this.ErrorMessageLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseMove);
            this.ErrorMessageLabel.Click += new System.EventHandler(this.ErrorMessagePictureBox_Click);
            this.ErrorMessageLabel.DragDrop += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragDrop);
            this.ErrorMessageLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseDown);
            this.ErrorMessageLabel.DragLeave += new System.EventHandler(this.ErrorMessagePictureBox_DragLeave);
            this.ErrorMessageLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseUp);
            this.ErrorMessageLabel.DragEnter += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragEnter);
            this.ErrorMessageLabel.MouseEnter += new System.EventHandler(this.ErrorMessagePictureBox_MouseEnter);
            // 
            // ErrorMessageLabel2
            // 
            this.ErrorMessageLabel2.AutoEllipsis = true;
            this.ErrorMessageLabel2.BackColor = System.Drawing.Color.Transparent;
            this.ErrorMessageLabel2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ErrorMessageLabel2.ForeColor = System.Drawing.Color.DarkRed;
            this.ErrorMessageLabel2.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ErrorMessageLabel2.Location = new System.Drawing.Point(0, 0);
            this.ErrorMessageLabel2.Margin = new System.Windows.Forms.Padding(0);
            this.ErrorMessageLabel2.Name = "ErrorMessageLabel2";
            this.ErrorMessageLabel2.Size = new System.Drawing.Size(144, 41);
            this.ErrorMessageLabel2.TabIndex = 3;
            this.ErrorMessageLabel2.Text = "ErrorMessage";
            this.ErrorMessageLabel2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ErrorMessageLabel2.MouseLeave += new System.EventHandler(this.ErrorMessagePictureBox_MouseLeave);
            this.ErrorMessageLabel2.DragOver += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragOver);
            this.ErrorMessageLabel2.DoubleClick += new System.EventHandler(this.ErrorMessagePictureBox_DoubleClick);
            this.ErrorMessageLabel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseMove);
            this.ErrorMessageLabel2.Click += new System.EventHandler(this.ErrorMessagePictureBox_Click);
            this.ErrorMessageLabel2.DragDrop += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragDrop);
            this.ErrorMessageLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseDown);
            this.ErrorMessageLabel2.DragLeave += new System.EventHandler(this.ErrorMessagePictureBox_DragLeave);
            this.ErrorMessageLabel2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ErrorMessagePictureBox_MouseUp);
            this.ErrorMessageLabel2.DragEnter += new System.Windows.Forms.DragEventHandler(this.ErrorMessagePictureBox_DragEnter);
            this.ErrorMessageLabel2.MouseEnter += new System.EventHandler(this.ErrorMessagePictureBox_MouseEnter);
            // 
            // CyreRix
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.ErrorMessagePictureBox);
            this.Name = "CyreRix";
            this.Size = new System.Drawing.Size(352, 232);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CyreRix_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CyreRix_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CyreRix_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CyreRix_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorMessagePictureBox)).EndInit();
            this.ErrorMessagePictureBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Public Methods and Properties

		/// <summary>
		/// Sets a value indicating whether to saves images internally.
		/// </summary>
		/// <value><c>true</c> if [save images]; otherwise, <c>false</c>.</value>
        public virtual bool SaveImages {
			get { return saveImages; }
			set { saveImages = value; }
		}

		/// <summary>
		/// Can the Component automatically create a AVI file of the buffered images
		/// </summary>
		/// <value><c>true</c> if [can automatic AVI export]; otherwise, <c>false</c>.</value>
        public virtual bool CanAutoAviExport
        {
            get { return canAutoAviExport; }
            set { canAutoAviExport = value; }
        }

		/// <summary>
		/// Image size, preferred size and format are unknown in this base class; the -1 and empty
		/// defaults are what callers get unless a subclass overrides them.
		/// </summary>
		public virtual float ImageWidth {
			get { return -1; }
		}
		public virtual float ImageHeight {
			get { return -1; }
		}

		/// <summary>
		/// Gets the width of the stream before processing for rendering on this control.
		/// </summary>
		/// <value>The width of the preferred.</value>
		public virtual float PreferredWidth {
			get { return -1; }
		}

		/// <summary>
		/// Gets the height of the stream before processing for rendering on this control.
		/// </summary>
		/// <value>The height of the preferred.</value>
		public virtual float PreferredHeight {
			get { return -1; }
		}

		public virtual String StreamFormat {
			get { return ""; }
		}
		public virtual Boolean CanDeliverSingleImages {
			get {return true;}
		}

		/// <summary>
		/// The border style is fixed at None here and the setter discards the value.
		/// </summary>
		public virtual BorderStyle BorderStyle {
			get { return BorderStyle.None; }
			set {}
		}

		public virtual bool EnabledZoom {
			get {
				return enabledZoom;
			}
			// Switching zoom on undocks the front child and sizes it to the control, so zooming
			// can later grow and shift it; switching off re-docks it Fill, which returns it to the
			// unzoomed view.
			set {
				// unveraendert
				if (enabledZoom == value) {
					return;
				}
				enabledZoom = value;
				// With no child there is nothing to zoom, but the flag has already changed, so a
				// later child sees the new state only on the next toggle.
				if (this.Controls.Count == 0) {
					return;
				}
				// Controls[0] is the front-most child in the z-order; BringToFront puts a child at
				// index 0.
				Control firstControl = this.Controls[0];
				if (enabledZoom) {
					firstControl.Dock = DockStyle.None;
					firstControl.Location = new Point(0, 0);
					firstControl.Size = new Size(this.Width, this.Height);
					this.Cursor = Cursors.Hand;
					// Example: a 352x232 control gives aspectRatio 1.517, and the zoom methods
					// compute height as width / 1.517.
					aspectRatio = (double)firstControl.Width / firstControl.Height;
				}
				else {
					firstControl.Dock = DockStyle.Fill;
					this.Cursor = Cursors.Default;
					// Only the DShowPicture mpeg path has zoom state outside the child's bounds,
					// which this resets.
					CyreRixZoomOff();
				}
			}
		}

		/// <summary>
		/// Changes the draw mode and resets the mouse flags, so a half-finished drag from the old
		/// mode is dropped.
		/// </summary>
		public void EnableKonfigurationDrawing(SelectionDrawMode MyDrawMode, bool Enable) {
			MySelectionMode = MyDrawMode;
			enableKonfigurationDrawing = Enable;
			bmouseDown = false;
			bmouseMoving = false;
			bhaveSelection = false;
		}

		/// <summary>
		/// Starts with a fresh point list, so a new shape is drawn from scratch; the active
		/// selection color goes back to red unless the overload below sets one.
		/// </summary>
		public void EditKonfigurationDrawing(SelectionDrawMode MyDrawMode, bool Enable, string ActiveSelectionName) {
			selectionPoints = new ArrayList();
			MySelectionMode = MyDrawMode;
			editKonfigurationDrawing = Enable;
			bmouseDown = false;
			bmouseMoving = false;
			bhaveSelection = false;
			this.ActiveSelectionName = ActiveSelectionName;
			this.ActiveSelectionColor = Color.Red;
		}

		/// <summary>
		/// Calls the three-argument form first because that one resets the color to red; the color
		/// is set afterwards so it sticks.
		/// </summary>
		public void EditKonfigurationDrawing(SelectionDrawMode MyDrawMode, bool Enable, string ActiveSelectionName, Color ActiveSelectionColor) {
			EditKonfigurationDrawing(MyDrawMode, Enable, ActiveSelectionName);
			this.ActiveSelectionColor = ActiveSelectionColor;
		}

		public bool EditKonfigurationDrawingReadOnly {
			get { return editKonfigurationDrawing; }
		}

		/// <summary>
		/// Replaces a selection by name: the first entry with the same SelectionName is removed and
		/// the new data is appended at the end, so the collection's order can change; without a
		/// match it is simply added.
		/// </summary>
		public void SetKonfigurationDrawingData(SelectionData Mydata) {
			for (int i = 0; i < MySelectionCollection.Count; i++) {
				if (MySelectionCollection[i].SelectionName.Equals(Mydata.SelectionName)) {
					MySelectionCollection.RemoveAt(i);
					break;
				}
			}
			// Requests a repaint and then a redraw, so the old shape can be cleared before the new
			// set is drawn.
			MySelectionCollection.Add(Mydata);
			RefreshPictureBox();
			RefreshSelection();
		}

		/// <summary>
		/// Clears the stored selections but requests no redraw; shapes already drawn stay until the
		/// next repaint.
		/// </summary>
		public void RemoveSelections() {
			MySelectionCollection.Clear();
		}

		public virtual RenderModeType RenderMode {
			get {
				return renderMode;
			}
			set {
				renderMode = value;
			}
		}

		public virtual Boolean MotionDetectionSupported {
			get {return false;}
		}

		public virtual Boolean MotionDetectionMaskModified {
			get {return false;}
			set {}
		}

		public virtual bool Selected {
			get { return selected; }
			set {
				selected = value;
			}
		}

		public virtual string privacySpecialFeature {
			get { return "none"; }
			set { }
		}

		public virtual bool ShowTrackingData {
			get { return false; }
			set { }
		}

		public virtual bool ShowRules {
			get { return false; }
			set { }
		}

		public virtual bool ShowSymbolic {
			get { return false; }
			set { }
		}

		public virtual bool ShowCounts {
			get { return false; }
			set { }
		}

		public virtual bool ShowClassification {
			get { return false; }
			set { }
		}

		/// <summary>
		/// Resolves the device definition from the video server type of the entity; a null entity
		/// keeps the previous TheVideoSource and definition but still updates streamType.
		/// </summary>
		public virtual void Init(IEntity entity, StreamType streamType) {
			this.streamType = streamType;
			try {
				if (entity != null) {
					// Assigned before the lookup, so TheVideoSource stays set even if the lookup
					// below throws.
					TheVideoSource = (VideoSourceEntity)entity;
					EntityType videoServerType = EntityTypeHelper.GetVideoServerType(entity as VideoSourceEntity);
					deviceDefinition = DEFINITIONS.GetDeviceDefinition(videoServerType);
				}
			}
			catch (Exception ex) {
				// Any failure, including an entity that is not a VideoSourceEntity, is logged and
				// swallowed, so callers cannot tell from a return value whether Init succeeded.
				log.Error("Error in CyreRix.Init: " + ex.Message + ex.StackTrace);
			}
		}


		/// <summary>
		/// The Init overloads form a chain: five arguments set the RTSP flag, four swap the audio
		/// handler, three store the parent type, and two do the entity work.
		/// </summary>
		public virtual void Init(IEntity entity, StreamType streamType, EntityType parentEntityType) {
			this.parentEntityType = parentEntityType;
			Init(entity, streamType);
		}

		public virtual void Init(IEntity entity, StreamType streamType, EntityType parentEntityType, AudioSettings audioSettings, bool StreamToRTSP) {
			_streamToRTSP = StreamToRTSP;
			Init(entity, streamType, parentEntityType, audioSettings);
		}
		
		/// <summary>
		/// Unsubscribes from the previous audio settings before replacing them, so a re-initialized
		/// control does not get events from both objects.
		/// </summary>
		public virtual void Init(IEntity entity, StreamType streamType, EntityType parentEntityType, AudioSettings audioSettings) {
			//Remove old handler
			if (MyAudioSettings != null) {
				if (MyAudioSettings.AudioChangedEvent != null) {
					MyAudioSettings.AudioChangedEvent -= audioChangedEventHandler;
				}
			}

			// audioSettings is dereferenced right after, so this overload needs a non-null
			// settings object.
			MyAudioSettings = audioSettings;
			//Save handler reference
			audioChangedEventHandler = new EventHandler(OnAudioChanged);
			MyAudioSettings.AudioChangedEvent += audioChangedEventHandler;
			Init(entity, streamType, parentEntityType);
		}

		/// <summary>
		/// Subscribes to the audio settings and marks the offline viewer, but stores no entity or
		/// stream type.
		/// </summary>
		public virtual void OfflineViewerInit(AudioSettings audioSettings) {
			MyAudioSettings = audioSettings;
			//Save handler reference
			audioChangedEventHandler = new EventHandler(OnAudioChanged);
			MyAudioSettings.AudioChangedEvent += audioChangedEventHandler;
			ThisIsTheOfflineViewer = true;
		}

		public virtual void OfflineViewerInit() {
			ThisIsTheOfflineViewer = true;
		}

		public virtual void ShowErrorMessage(ErrorCode MyErrorCode) {
			//invoke to main thread
			if (Utilities.InvokeRequired) {
				// Re-posts this same call through Utilities and returns, so the label and docking
				// work below only runs on the UI thread.
				ShowErrorMessageDelegate MyShowErrorMessageDelegate = new ShowErrorMessageDelegate(ShowErrorMessage);
				Utilities.Invoke(MyShowErrorMessageDelegate, new object[] {MyErrorCode});
				return;
			}

			//Obtains description of the "new error handling" error enumerations
			string ErrorDescription = new Error(MyErrorCode).ToDescriptionString();
			
			// Errors are always shown in red; the service messages that take strings switch the
			// same label to green.
			ErrorMessageLabel2.ForeColor = Color.Red;
			// Example: when the code has a description, the upper label shows it and the lower one
			// shows the message without the code; when the description is empty, the upper label
			// shows the message with the code and the lower one is cleared.
			if (ErrorDescription != "") {
				ErrorMessageLabel2.Text = ErrorDescription;
				ErrorMessageLabel.Text = new Error(MyErrorCode).ToStringWithoutCode();
			} else {
				ErrorMessageLabel2.Text = new Error(MyErrorCode).ToStringWithCode();
				ErrorMessageLabel.Text = "";
			}
			ErrorMessageLabel.Show();
			ErrorMessageLabel2.Show();

			// Docking Fill and bringing the overlay to the front covers the video child;
			// HideErrorImage reverses both.
			ErrorMessagePictureBox.Dock = DockStyle.Fill;
			ErrorMessagePictureBox.BringToFront();
			errorImageShowing = true;
			// Clearing both streaming flags shows no picture stream is active while the overlay is
			// up; the DShowPicture zoom paths test mpegStreaming.
			jpegStreaming = false;
			mpegStreaming = false;
		}

		/// <summary>
		/// Shows the same labels and colors as ShowErrorMessage; only the delegate used for
		/// re-posting differs.
		/// </summary>
		public virtual void ShowServiceMessage(ErrorCode MyErrorCode) {
			//invoke to main thread
			if (Utilities.InvokeRequired) {
				ShowErrorMessageDelegate MyShowServiceMessageDelegate = new ShowErrorMessageDelegate(ShowServiceMessage);
				Utilities.Invoke(MyShowServiceMessageDelegate, new object[] { MyErrorCode });
				return;
			}

			//Obtains description of the "new error handling" error enumerations
			string ErrorDescription = new Error(MyErrorCode).ToDescriptionString();
			
			ErrorMessageLabel2.ForeColor = Color.Red;
			if (ErrorDescription != "") {
				ErrorMessageLabel2.Text = ErrorDescription;
				ErrorMessageLabel.Text = new Error(MyErrorCode).ToStringWithoutCode();
			} else {
				ErrorMessageLabel2.Text = new Error(MyErrorCode).ToStringWithCode();
				ErrorMessageLabel.Text = "";
			}
			ErrorMessageLabel.Show();
			ErrorMessageLabel2.Show();

			ErrorMessagePictureBox.Dock = DockStyle.Fill;
			ErrorMessagePictureBox.BringToFront();
			errorImageShowing = true;
			jpegStreaming = false;
			mpegStreaming = false;
		}

		/// <summary>
		/// Green text marks a status message; the lower label gets a single space rather than being
		/// cleared.
		/// </summary>
		public virtual void ShowServiceMessage(string message) {
			//invoke to main thread
			if (Utilities.InvokeRequired) {
				ShowServiceMessageDelegate MyShowServiceMessageDelegate = new ShowServiceMessageDelegate(ShowServiceMessage);
				Utilities.Invoke(MyShowServiceMessageDelegate, new object[] { message });
				return;
			}
			
			ErrorMessageLabel2.Text = message;
			ErrorMessageLabel.Text = " ";
			ErrorMessageLabel2.ForeColor = Color.Green;
			ErrorMessageLabel.Show();
			ErrorMessageLabel2.Show();

			ErrorMessagePictureBox.Dock = DockStyle.Fill;
			ErrorMessagePictureBox.BringToFront();
			errorImageShowing = true;
			jpegStreaming = false;
			mpegStreaming = false;
		}

		/// <summary>
		/// Like the one-string form, but the lower label shows the given submessage.
		/// </summary>
		public virtual void ShowServiceMessage(string message, string submessage) {
			//invoke to main thread
			if (Utilities.InvokeRequired) {
				ShowServiceMessageDelegate2 MyShowServiceMessageDelegate = new ShowServiceMessageDelegate2(ShowServiceMessage);
				Utilities.Invoke(MyShowServiceMessageDelegate, new object[] { message, submessage });
				return;
			}
			
			ErrorMessageLabel2.Text = message;
			ErrorMessageLabel.Text = submessage;
			ErrorMessageLabel2.ForeColor = Color.Green;
			ErrorMessageLabel.Show();
			ErrorMessageLabel2.Show();

			ErrorMessagePictureBox.Dock = DockStyle.Fill;
			ErrorMessagePictureBox.BringToFront();
			errorImageShowing = true;
			jpegStreaming = false;
			mpegStreaming = false;
		}
		/// <summary>
		/// should be called when the VideoSourceEntity is not used anymore
		/// </summary>
		public virtual void Stop() {
		}

        public virtual void StopWithError()
        {
        }

        public virtual void StopDisplayingEx()
        {
        }

        public virtual void Restart()
        {
        }

        public virtual void StopEx()
        {
        }

        /// <summary>
        /// Clears the buffers (playback after connection status message)
        /// </summary>
        public virtual void ClearBuffers()
        {
        }

		/// <summary>
		/// Does nothing in the base class; a subclass that can display frames overrides it.
		/// </summary>
		public virtual void SetImageData(NewImageEventArgs newImageEventArgs) {
		}

		/// <summary>
		/// The base ignores continueFrame and forwards to the one-argument form.
		/// </summary>
		public virtual void SetImageData(NewImageEventArgs newImageEventArgs, Boolean continueFrame) {
			SetImageData(newImageEventArgs);
		}

		/// <summary>
		/// Frames read in one go (SingleContentFrame, as MultipleFramesEventArgs carries them), each
		/// set as its own image in their order.
		/// </summary>
		public virtual void SetImageData(System.Collections.ArrayList frames, Boolean continueFrame) {
			// Each frame is wrapped with Error.OK and passed on in list order with the same
			// continueFrame; the loop throws if an element is not a SingleContentFrame.
			foreach (SingleContentFrame frame in frames)
				SetImageData(new NewImageEventArgs(frame.Data, frame.StartTimeStamp, frame.FrameType, Error.OK), continueFrame);
		}

		/// <summary>
		/// sets the newImageEventArgs as new index key frame 
		/// </summary>
		/// <param name="newImageEventArgs">the new image</param>
		public virtual void SetErrorImage(NewImageEventArgs newImageEventArgs) {
			//work around in case the function is called from a wrong thread
			if (Utilities.InvokeRequired) {
				// From a worker thread the call is re-posted and this invocation returns; the
				// image is swapped only on the UI thread.
				SetErrorImageDelegate MySetErrorImageDelegate = new SetErrorImageDelegate(SetErrorImage);
				Utilities.Invoke(MySetErrorImageDelegate, new object[] {newImageEventArgs});
			} else {
				// The previous image is disposed before it is replaced, so the overlay owns any
				// image given to it; callers must not use that image afterwards.
				if (ErrorMessagePictureBox.Image != null) {
					ErrorMessagePictureBox.Image.Dispose();
				}
				// The as-cast gives null for data that is not an Image, leaving the overlay empty
				// but still shown.
				ErrorMessagePictureBox.Image = newImageEventArgs.ImageData as Image;
				ErrorMessagePictureBox.Dock = DockStyle.Fill;
				ErrorMessagePictureBox.BringToFront();
				errorImageShowing = true;
				jpegStreaming = false;
				mpegStreaming = false;

				log.Info("SetErrorImage");
			}
		}

		/// <summary>
		/// Hides the old image which was set by <see cref="CyreRix.SetErrorImage(NewImageEventArgs)">SetErrorImage</see>
		/// </summary>
		public virtual void HideErrorImage() {
			//work around in case the function is called from a wrong thread
			if (Utilities.InvokeRequired) {
				// Uses the parameterless Invoke form, unlike the other marshaled methods, because
				// the delegate takes no arguments.
				Utilities.Invoke(new HideErrorImageDelegate(HideErrorImage));
			} else {
				// Does nothing unless the overlay is marked as showing, so repeated calls are
				// harmless.
				if (errorImageShowing) {
					if (ErrorMessagePictureBox.Image != null) {
						ErrorMessagePictureBox.Image.Dispose();
					}
					ErrorMessagePictureBox.Image = null;
					ErrorMessagePictureBox.BackgroundImage = null;
					ErrorMessagePictureBox.Dock = DockStyle.None;
					// The overlay is shrunk to 1x1 and sent to the back instead of being removed,
					// so its mouse and drag wiring stays in place.
					ErrorMessagePictureBox.Size = new System.Drawing.Size(1,1);
					ErrorMessagePictureBox.SendToBack();
					errorImageShowing = false;

					log.Info("HideErrorImage");
				}
			}
		}


		/// <summary>
		/// Only stores the callback; any use of it is up to a subclass.
		/// </summary>
		public virtual void SetNewImageCallback(ImageCollection.AddImageArrayCallback MyCallBack) {
			MyAddImageArrayCallback = MyCallBack;
		}
		public virtual Image GetImage() {
			return null;
		}//end function

		public virtual void Save(Stream stream) {
		}//end function

		/// <summary>
		/// Added controls join the Controls collection, so one that ends up at index 0 becomes the
		/// control that zoom and pan move.
		/// </summary>
		public virtual void AddControl(System.Windows.Forms.Control ctrl) {
			this.Controls.Add(ctrl);
		}//end function

		public virtual void RemoveControl(System.Windows.Forms.Control ctrl) {
			this.Controls.Remove(ctrl);
		}//end function

		/// <summary>
		/// Enables the motion detection mask and sets the maximum size of the mask...this value will overwritten in Init()!
		/// </summary>
		/// <param name="lines">rows</param>
		/// <param name="columns">cols</param>
		/// <param name="armedAreas">null if there is no mask set from code</param>
		/// <returns>success</returns>
		public virtual bool EnableMotionDetectionMask(int lines, int columns, ArrayList armedAreas) {
			return false;
		}

		/// <summary>
		/// Disables the motion detection mask.
		/// </summary>
		public virtual void DisableMotionDetectionMask() {

		}
		/// <summary>
		/// Gets the motion detection armed mask.
		/// </summary>
		/// <param name="armedAreas">The armed areas.</param>
		/// <returns></returns>
		public virtual bool GetMotionDetectionArmedMask(out ArrayList armedAreas) {
			// The out list is always a new empty list, so callers never get null even though this
			// base reports false.
			armedAreas = new ArrayList();
			return false;
		}

		/// <summary>
		/// Sets the fired fields of the motion detection masks.
		/// </summary>
		/// <param name="firedAreas">The fired areas.</param>
		/// <returns></returns>
		public virtual bool SetMotionDetectionFiredMask(ArrayList firedAreas) {
			return false;
		}

		/// <summary>
		/// The event uses explicit add/remove accessors over a private delegate so that subclasses
		/// can override the accessors.
		/// </summary>
		public delegate void OnErrorHandler(object sender, SolneDor.IVS.Renderer.ErrorEventArgs args);
		private OnErrorHandler onError;
		
		public virtual event OnErrorHandler OnError {
            add { onError += value; }
            remove { onError -= value; }
		}

		/// <summary>
		/// Raises OnError with an Error built from the code; without subscribers nothing happens.
		/// </summary>
		public void FireErrorEvent(ErrorCode MyErrorCode) {
			if (onError != null) {
				onError(this, new SolneDor.IVS.Renderer.ErrorEventArgs(new Error(MyErrorCode)));
			}
		}

		#endregion

		//*****************************************************************************
		protected virtual void CyreRix_MouseWheel(object sender, MouseEventArgs e) {
			// The wheel delta only sets the direction; CyreRixZoom ignores its size, so one notch
			// and a fast spin zoom by the same step.
			CyreRixZoom(e.Delta, e.Location);
		}
		//*****************************************************************************

		public virtual void OnAudioChanged(object sender, EventArgs e) {
		}
		public virtual void ToggleAudio(bool OnOff) {
		}

		//*****************************************************************************
		private void CyreRixZoom(int delta, Point Mousepoint) {
			// Zooms by one step around a point: it grows or shrinks the picture child's width by
			// 10 percent, keeps the point under the cursor fixed, and clamps the child so it still
			// covers the control.
			if (!enabledZoom) return;
			if (MyDewarping.Enabled) return;
			if (this.Controls.Count == 0) return;
			int TheWidth;
			int TheHeight;

			Control firstControl;
			// In DShowPicture mpeg mode the picture is the second child, so index 1 is used there.
			if (this.GetType() == typeof(DShowPicture) && ((DShowPicture)this).mpegStreaming) {
				firstControl = this.Controls[1];
			} else {
				firstControl = this.Controls[0];
			}

			Point ToPoint;
			// (-1,-1) comes from the keyboard path and means zoom around the control's center.
			if (Mousepoint.X != -1 && Mousepoint.Y != -1) {
				ToPoint = firstControl.PointToClient(this.PointToScreen(Mousepoint));
			}
			else {
				ToPoint = firstControl.PointToClient(this.PointToScreen(new Point(this.Width / 2, this.Height / 2)));
			}
			// Example: a 400-pixel-wide child grows to 440, capped at 10000; zooming out
			// multiplies by 0.909 (about 1/1.1) but never below the control's width, so zooming
			// out stops at the fitted view.
			if (delta > 0) {
				TheWidth = (int)(firstControl.Width * 1.1);
				if (TheWidth > MAX_PICTURE_WIDTH) {
					TheWidth = MAX_PICTURE_WIDTH;
				}
			}
			else {
				TheWidth = (int)(firstControl.Width * 0.909090909);
				if (TheWidth < this.Width) {
					TheWidth = this.Width;
				}
			}
			TheHeight = (int)(TheWidth / aspectRatio);
			log.Debug("Digital-Width: " + TheWidth);
			// d is the anchor scaled to the new size; moving the child by d minus the anchor keeps
			// that pixel under the cursor. Example: anchor X 100 and width 400 to 440 gives d.X
			// 110, so Left moves 10 left.
			Point d = new Point((int) (TheWidth / (float) firstControl.Width * ToPoint.X), (int) (TheHeight / (float)firstControl.Height * ToPoint.Y));

			firstControl.SuspendLayout();
			firstControl.Left -= d.X - ToPoint.X;
			firstControl.Top -= d.Y - ToPoint.Y;
			firstControl.Size = new Size(TheWidth, TheHeight);
			adjustPosition(firstControl);

			// In mpeg mode the visible window is also converted to image pixels and handed to the
			// video graph. Example: child 800 wide for a 1600-pixel image gives scale 0.5, so a
			// 400-wide view at offset 200 becomes 800 wide at 400.
			if (this.GetType() == typeof(DShowPicture) && ((DShowPicture)this).mpegStreaming) {
				int markL = Math.Abs(firstControl.Left);
				int markR = Math.Abs(firstControl.Top);
				Rectangle rectangle = new Rectangle(markL, markR, this.ClientRectangle.Width, this.ClientRectangle.Height);
				float scale = firstControl.Width / (float)ImageWidth;
				Rectangle zoomRectangle = new Rectangle((int)(rectangle.X / scale), (int)(rectangle.Y / scale), (int)(rectangle.Width / scale), (int)(rectangle.Height / scale));
				log.Info("Zoom Rectangle Left: " + zoomRectangle.Left.ToString() + " Top: " + zoomRectangle.Top.ToString() + " Width: " + zoomRectangle.Width.ToString() + " Height: " + zoomRectangle.Height.ToString());
				((DShowPicture)this).solneDorVideo1.myVideoGraph.ZoomVideoWindow2(zoomRectangle);
			}
			firstControl.ResumeLayout();
		}
		//*****************************************************************************
		private void CyreRixZoom(Rectangle myrect) {
			// Zooms so the dragged rectangle, given in picture-child pixels, fills the control;
			// the rectangle is widened or heightened to the stored aspect ratio and its top-left
			// becomes the child's negative offset.
			int TheWidth = this.Width;
			if (!enabledZoom) return;
			if (MyDewarping.Enabled) return;
			if (this.Controls.Count == 0) return;

			int TheHeight;
			log.Error("Zoom 1 Rectangle Left: " + myrect.Left.ToString() + " Top: " + myrect.Top.ToString() + " Width: " + myrect.Width.ToString() + " Height: " + myrect.Height.ToString());

			int zoomType = 0;
			if (this.GetType() == typeof(DShowPicture) && ((DShowPicture)this).mpegStreaming) {
				zoomType = 1;
			}
			Control firstControl = this.Controls[zoomType];

			// The smaller of the two ratios is used so the whole rectangle fits. Example: a
			// 400x300 control and a 100x100 drag give scaleX 4 and scaleY 3, so scale is 3.
			float scaleX = (float)this.Width / myrect.Width;
			float scaleY = (float)this.Height / myrect.Height;
			float scale = Math.Min(scaleY, scaleX);
			float realScale = scale;
			// Verhindert eine 0 oder 0-hnlichen Zoom
			if (scale > 0) {
				TheWidth = (int)(firstControl.Width * scale);

				// A result narrower than the control is raised to the control width, so the
				// picture never ends up smaller than the tile.
				if (TheWidth < this.ClientRectangle.Width) {
					TheWidth = this.ClientRectangle.Width;
				}
				// When the 10000 cap is hit, scale is recomputed from the capped width and the
				// rectangle is enlarged around its center by realScale/scale, so the chosen spot
				// stays centered at the lower zoom.
				if (TheWidth > MAX_PICTURE_WIDTH) {
					TheWidth = MAX_PICTURE_WIDTH;
					scale = TheWidth / (float)firstControl.Width;
					float neuerscale = realScale / scale;
					myrect.Y = (int)(myrect.Y - (((myrect.Height * neuerscale) - myrect.Height) / 2));
					myrect.X = (int)(myrect.X - (((myrect.Width * neuerscale) - myrect.Width) / 2));
					myrect.Width = (int)(myrect.Width * neuerscale);
					myrect.Height = (int)(myrect.Height * neuerscale);
				}
			}

			TheHeight = (int)(TheWidth / aspectRatio);

			log.Debug("Digital-Zoom-Width: " + TheWidth);
			// realScale below scaleY means width limited the fit, so the height is recomputed from
			// the width and the aspect ratio and centered; otherwise the width is recomputed from
			// the height. Example: height 100 and aspect 4/3 give width 133, moved left by 16.
			if (realScale < scaleY) {
				int YOne = (int)((((float)myrect.Width / aspectRatio) - myrect.Height) / 2);
				myrect.Y -= YOne;
				myrect.Height = (int)(myrect.Width / aspectRatio);
			}
			else {
				int XOne = (int)((((float)myrect.Height * aspectRatio) - myrect.Width) / 2);
				myrect.X -= XOne;
				myrect.Width = (int)(myrect.Height * aspectRatio);
			}
			// Negative corners can come from this re-centering; they are clamped to 0 here, and
			// adjustPosition clamps the far edges.
			if (myrect.Y < 0) {
				myrect.Y = 0;
			}
			if (myrect.X < 0) {
				myrect.X = 0;
			}

			firstControl.SuspendLayout();
			// The rectangle's origin scaled by the zoom factor becomes the child's negative
			// offset, moving that area to the control's top-left.
			firstControl.Left = -(int)(myrect.Left * scale);
			firstControl.Top = -(int)(myrect.Top * scale);
			firstControl.Size = new Size(TheWidth, TheHeight);
			adjustPosition(firstControl);
			firstControl.ResumeLayout();
			if (zoomType == 1) {
				//Achtung: bei Gops die nicht durch Schlüsselbilder eingeleitet werden, funktioniert
				//das folgende Scaling nicht korrekt, da ExtendedImageData.Width nicht gesetzt wird
				double Scale = (double)((DShowPicture)this).LastImageWidth / this.Width;
				log.Info("Zoom Rectangle Left: " + myrect.Left.ToString() + " Top: " + myrect.Top.ToString() + " Width: " + myrect.Width.ToString() + " Height: " + myrect.Height.ToString() + "Scale: " + Scale);
				Rectangle zoomRectangle = new Rectangle((int)(myrect.Left * Scale), (int)(myrect.Top * Scale), (int)(myrect.Width * Scale), (int)(myrect.Height * Scale));
				((DShowPicture)this).solneDorVideo1.myVideoGraph.ZoomVideoWindow(zoomRectangle);
			}
		}

		/// <summary>
		/// Returns the visible part of the picture in image pixels: the child's offsets and the
		/// client size divided by child width / ImageWidth; if zoom is off, dewarping is on or
		/// there are no children, an empty rectangle is returned.
		/// </summary>
		public Rectangle GetCyreRixZoom(int ImageWidth) {
			Rectangle myrect = new Rectangle();
			if (!enabledZoom) return myrect;
			if (MyDewarping.Enabled) return myrect;
			if (this.Controls.Count == 0) return myrect;

			if (this.GetType() == typeof(DShowPicture) && ((DShowPicture)this).mpegStreaming) {
				// In mpeg mode the video graph's own zoom rectangle is returned instead of one
				// computed from the child.
				return ((DShowPicture)this).solneDorVideo1.myVideoGraph.GetZoomRectangle();
			}

			Control firstControl = this.Controls[0];

			// Example: a child 800 wide at (-200,-100), client 400x300 and ImageWidth 1600 give
			// scale 0.5 and the result (400,200,800,600).
			Rectangle current = new Rectangle(Math.Abs(firstControl.Left), Math.Abs(firstControl.Top), this.ClientRectangle.Width, this.ClientRectangle.Height);
			float scale = firstControl.Width / (float)ImageWidth;
			myrect = new Rectangle((int)(current.X / scale), (int)(current.Y / scale), (int)(current.Width / scale), (int)(current.Height / scale));

			return myrect;
		}

		//*****************************************************************************
		private void CyreRixZoomOff() {
			// Zooming off only needs work in DShowPicture mpeg mode, where an all-zero rectangle
			// is passed to the video graph.
			if (this.GetType() == typeof(DShowPicture) && ((DShowPicture)this).mpegStreaming) {
				((DShowPicture)this).solneDorVideo1.myVideoGraph.ZoomVideoWindow(new Rectangle(0, 0, 0, 0));
			}
		}
		//*****************************************************************************
		protected override bool IsInputKey ( System.Windows.Forms.Keys keyData ) {
			switch ( keyData ) {
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
				default:
					return false;
			}
		}
		//*****************************************************************************
		private void CyreRix_KeyDown(object sender, KeyEventArgs e) {
			// Keypad plus and minus zoom around the center; arrows move the child 20 pixels and
			// are then clamped by adjustPosition; other keys do nothing.
			if (!enabledZoom) return;
			if (MyDewarping.Enabled) return;
			if (this.Controls.Count == 0) return;
			Control firstControl = this.Controls[0];
			switch (e.KeyCode) {
				case Keys.Add:
					CyreRixZoom(1, new Point(-1, -1));
					return;
				case Keys.Subtract:
					CyreRixZoom(-1, new Point(-1, -1));
					return;
				case Keys.Up:
					// Up moves the picture down, showing more of its upper part; the other arrows
					// likewise move the view in the key's direction.
					firstControl.Location = new Point(firstControl.Left, firstControl.Top + DIGITAL_PAN_TILT_DIST);
					break;
				case Keys.Down:
					firstControl.Location = new Point(firstControl.Left, firstControl.Top - DIGITAL_PAN_TILT_DIST);
					break;
				case Keys.Right:
					firstControl.Location = new Point(firstControl.Left - DIGITAL_PAN_TILT_DIST, firstControl.Top);
					break;
				case Keys.Left:
					firstControl.Location = new Point(firstControl.Left + DIGITAL_PAN_TILT_DIST, firstControl.Top);
					break;
				case Keys.Separator:
					return;
				default:
					return;
			}
			adjustPosition(firstControl);
		}
		//*****************************************************************************
		protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
		}
		//*****************************************************************************
		private void CyreRix_MouseDown(object sender, MouseEventArgs e) {
			// Mouse handling is active only while zoom or configuration editing is on, and not
			// while zoom and dewarping are both on.
			if (!(enabledZoom || editKonfigurationDrawing)) return;
			if (enabledZoom && MyDewarping.Enabled) return;
			bHaveMouse = true;
			bmouseMoving = false;
			bmouseDown = true;
			// Coordinates are normalized to the control size and then clamped to 0..1. Example: a
			// click at (200,150) in a 400x300 control gives (0.5,0.5).
			PointF NewPoint = new PointF((float)e.X/(float)this.Width, (float)e.Y/(float)this.Height);
			LimitCoordinatesToPictureArea(ref NewPoint);
			if (e.Button == MouseButtons.Left) {
				endPointMouseDown.X = NewPoint.X;
				endPointMouseDown.Y = NewPoint.Y;
				startPointMouseDown.X = NewPoint.X;
				startPointMouseDown.Y = NewPoint.Y;
				// The first click seeds the start vertex; every mode except Circle and Cross then
				// adds a second point that mouse moves will drag. In polygon mode each later click
				// adds one more vertex.
				if (selectionPoints.Count == 0) {
					selectionPoints.Add(NewPoint);
				}
				if (MySelectionMode != SelectionDrawMode.Circle && MySelectionMode != SelectionDrawMode.Cross) {
					selectionPoints.Add(NewPoint);
				}
				RefreshPictureBox();
				// BufferImage is an empty hook here that runs after the left-button setup.
				BufferImage();
			} else if (e.Button == MouseButtons.Right)	{
				if (bhaveSelection) {
					bhaveSelection = false;
					RefreshPictureBox();
				}
			} else if (e.Button == MouseButtons.Middle) {
				// Middle-button down only records the pixel position; MouseMove pans from it.
				startPointMouseDownAbs.X = e.X;
				startPointMouseDownAbs.Y = e.Y;
			}
			// Clearing this on every press means a shape counts as drawn only after a later
			// left-button move.
			bhaveSelection = false;
		}

		//*****************************************************************************
		private void CyreRix_MouseMove(object sender, MouseEventArgs e) {
			// Right-button drags are ignored here; they are only used in MouseDown to drop the
			// current selection.
			if (!(enabledZoom || editKonfigurationDrawing)) return;
			if (enabledZoom && MyDewarping.Enabled) return;
			if (e.Button == MouseButtons.Right) {
				return;
			}
			if (this.Controls.Count == 0) {
				return;
			}
			// Polygon mode enters this branch even without a button, because MouseUp keeps
			// bmouseDown set so the rubber line follows the pointer to the next vertex.
			if (e.Button == MouseButtons.Left || MySelectionMode == RubberbandDrawing.SelectionDrawMode.Polygon) {
				if (bmouseDown) {
					if (bmouseMoving) {
						if (bdeleteOldSelection) {
							// After the first move the previous shape is removed: in DShowPicture
							// mpeg mode by redrawing it under a DeleteSelection name, otherwise by
							// requesting a repaint.
							if (this.GetType() == typeof(DShowPicture)) {
								if (((DShowPicture)this).mpegStreaming) {
									MySelectionData.SelectionColor = ActiveSelectionColor;
									MySelectionData.SelectionName = ActiveSelectionName + "DeleteSelection";
									MySelectionData.SelectionPoints = (PointF[])selectionPoints.ToArray(typeof(PointF));
									MySelectionData.SelectionType = MySelectionMode;

									RefreshSelection();
								}
								else {
									RefreshPictureBox();
								}
							}
							else {
								RefreshPictureBox();
							}
						}
					}
					PointF NewPoint = new PointF((float)e.X/(float)this.Width, (float)e.Y/(float)this.Height);
					LimitCoordinatesToPictureArea(ref NewPoint);
					// The moving vertex replaces the last point, so the list stays the same length
					// during a drag.
					selectionPoints[selectionPoints.Count - 1] = NewPoint;
					MySelectionData.SelectionColor = this.ActiveSelectionColor;
					MySelectionData.SelectionName = ActiveSelectionName+"ActiveSelection";
					MySelectionData.SelectionPoints = (PointF[]) selectionPoints.ToArray(typeof(PointF));
					MySelectionData.SelectionType = MySelectionMode;
					RefreshSelection();
					bdeleteOldSelection = true;
					bmouseMoving = true;
					endPointMouseDown.X = NewPoint.X;
					endPointMouseDown.Y = NewPoint.Y;
					// Only a left-button drag marks a finished selection; a buttonless polygon
					// move does not.
					if (e.Button == MouseButtons.Left) {
						bhaveSelection = true;
					}
				}
			} else if (e.Button == MouseButtons.Middle) {
				Control firstControl = this.Controls[0];
				// Middle drag moves the child by the pointer delta since the last event, then
				// stores the new position so the next delta is relative.
				firstControl.Location = new Point(firstControl.Left + (e.X - startPointMouseDownAbs.X), firstControl.Top + (e.Y - startPointMouseDownAbs.Y));
				startPointMouseDownAbs.X = e.X;
				startPointMouseDownAbs.Y = e.Y;
				adjustPosition(firstControl);
			}
		}

		//*****************************************************************************
		private void CyreRix_MouseUp(object sender, MouseEventArgs e) {
			// On left release, polygon mode keeps drawing active for the next vertex; other modes
			// end the drag.
			if (!(enabledZoom || editKonfigurationDrawing)) return;
			if (enabledZoom && MyDewarping.Enabled) return;
			bHaveMouse = false;
			if ( e.Button == MouseButtons.Left) {
				if (MySelectionMode == RubberbandDrawing.SelectionDrawMode.Polygon) {
					bhaveSelection = true;
					bmouseMoving = true;
					bmouseDown = true;
				} else {
					bmouseDown = false;
					bhaveSelection = false;
					bmouseMoving = false;
				}
				RefreshPictureBox();
				// With zoom enabled a rectangle drag is a zoom request, so the points are cleared
				// and the drag is turned into a rectangle in picture-child pixels.
				if (enabledZoom) {
					selectionPoints.Clear();
					Rectangle myrect = new Rectangle();
					// Start and end are ordered so X and Width come out non-negative, and
					// subtracting the child's location turns control pixels into child pixels.
					// Example: normalized 0.25 to 0.5 in a 400-wide control with the child at -100
					// gives X 200 and Width 100.
					if (startPointMouseDown.X < endPointMouseDown.X) { 
						myrect.X = (int)(startPointMouseDown.X * this.Width) - this.Controls[0].Location.X;
						myrect.Width = (int)(endPointMouseDown.X * this.Width) - (int)(startPointMouseDown.X * this.Width) ;
					} else {
						myrect.X = (int)(endPointMouseDown.X*this.Width) - this.Controls[0].Location.X;
						myrect.Width = (int)(startPointMouseDown.X * this.Width) - (int)(endPointMouseDown.X * this.Width) ;
					}
					if (startPointMouseDown.Y < endPointMouseDown.Y) { 
						myrect.Y = (int)(startPointMouseDown.Y * this.Height) - this.Controls[0].Location.Y;
						myrect.Height = (int)(endPointMouseDown.Y * this.Height) - (int)(startPointMouseDown.Y * this.Height) ;
					} else {
						myrect.Y = (int)(endPointMouseDown.Y * this.Height) - this.Controls[0].Location.Y;
						myrect.Height = (int)(startPointMouseDown.Y * this.Height) - (int)(endPointMouseDown.Y * this.Height);
					}
					CyreRixZoom(myrect);
					bmouseMoving = false;
					bhaveSelection = false;
				}
			} 
		}

		/// <summary>
		/// Draws all visible stored selections plus the active one. The dummy argument exists only
		/// so the method can be re-posted as an Action&lt;bool&gt; from other threads.
		/// </summary>
		protected void RubberSelection(bool dummy) {
			if (Utilities.InvokeRequired) {
				//Delegate Function(s)
				Action<bool> del_RubberSelection = new Action<bool>(RubberSelection);
				Utilities.Invoke(del_RubberSelection, new object[] { dummy });
				return;
			}

			// DShowPicture in mpeg mode draws reversible frames on screen; otherwise shapes are
			// XOR-drawn onto the JPEG picture box image, and only while bdrawSelection is set and
			// an image exists.
			if (this.GetType() == typeof(DShowPicture)) {
				if (((DShowPicture)this).mpegStreaming) {
					foreach (SelectionData itsData in MySelectionCollection) {
						if (!itsData.Hide) {
							// CheckBorders clamps points through a ref copy; Copy() then passes
							// drawing code its own instance of the data.
							SelectionData data = itsData;
							CheckBorders(ref data);
							MyDrawReversibleSelection(data.Copy(), this.PointToScreen(new Point(0, 0)));
						}
					}
					if (bhaveSelection) {
						CheckBorders(ref MySelectionData);
						MyDrawReversibleSelection(MySelectionData.Copy(), this.PointToScreen(new Point(0, 0)));
					}
				}
				else {
					if (bdrawSelection) {
						if (((DShowPicture)this).JPEGinterpolatedPictureBox != null && ((DShowPicture)this).JPEGinterpolatedPictureBox.Image != null) {
							Graphics g = Graphics.FromImage(((DShowPicture)this).JPEGinterpolatedPictureBox.Image);
							int ImageWidth = ((DShowPicture)this).JPEGinterpolatedPictureBox.Image.Width;
							int ImageHeight = ((DShowPicture)this).JPEGinterpolatedPictureBox.Image.Height;

							RubberbandDrawing.RubberbandDrawing MyNewRubberbandDrawing = new RubberbandDrawing.RubberbandDrawing();

							foreach (SelectionData data in MySelectionCollection) {
								if (!data.Hide) {
									SelectionData itsData = data;
									CheckBorders(ref itsData);
									// This try only guards the debug log line, so logging problems
									// cannot stop the drawing below.
									try {
										if (itsData.SelectionPoints.Length > 1) {
											log.Debug(
												"Drawing Rect/Line :" +
												itsData.SelectionPoints[0].X.ToString() + ";" +
												itsData.SelectionPoints[0].Y.ToString() + ";" +
												itsData.SelectionPoints[1].X.ToString() + ";" +
												itsData.SelectionPoints[1].Y.ToString() + ";ImageWidth " +
												ImageWidth.ToString() + "ImageHeight " +
												ImageHeight.ToString() +
												" Name: " + itsData.SelectionName
											);
										}
									}
									catch {}

									MyNewRubberbandDrawing.DrawXORSelection(g, itsData, ImageWidth, ImageHeight);
								}
							}
							if (bhaveSelection) {
								CheckBorders(ref MySelectionData);
								if (MySelectionData.SelectionPoints.Length > 1) {
									log.Debug(
										"Drawing Rect/Line :" +
										MySelectionData.SelectionPoints[0].X.ToString() + ";" +
										MySelectionData.SelectionPoints[0].Y.ToString() + ";" +
										MySelectionData.SelectionPoints[1].X.ToString() + ";" +
										MySelectionData.SelectionPoints[1].Y.ToString() + ";ImageWidth " +
										ImageWidth.ToString() + "ImageHeight " +
										ImageHeight.ToString() +
										" Name: " + MySelectionData.SelectionName
									);
								}
								MyNewRubberbandDrawing.DrawXORSelection(g, MySelectionData.Copy(), ImageWidth, ImageHeight);
							}
							// The drawing changes the image itself, so the control is refreshed to
							// show it before the Graphics is disposed.
							this.Refresh();
	

							g.Dispose();
						}
					}
				}
			}
			else if (this.GetType() == typeof(MobotixPicture2)) {
				MyDrawReversibleSelection(MySelectionData, this.PointToScreen(new Point(0, 0)));
			}
		}

		private void CheckBorders(ref SelectionData MySelectionData) {
			// Clamps each point in place: X into 0..Width and Y into 0..Height of this control.
			for (int pointIndex = 0; pointIndex < MySelectionData.SelectionPoints.Length; pointIndex++) {
				if (MySelectionData.SelectionPoints[pointIndex].X < 0f) {
					MySelectionData.SelectionPoints[pointIndex].X = 0f;
				}
				else
					if (MySelectionData.SelectionPoints[pointIndex].X > this.Width) {
						MySelectionData.SelectionPoints[pointIndex].X = this.Width;
					}

				if (MySelectionData.SelectionPoints[pointIndex].Y < 0f) {
					MySelectionData.SelectionPoints[pointIndex].Y = 0f;
				}
				else
					if (MySelectionData.SelectionPoints[pointIndex].Y > this.Height) {
						MySelectionData.SelectionPoints[pointIndex].Y = this.Height;
					}
			}
		}

		/// <summary>
		/// Converts normalized points to screen pixels by multiplying with the control size and
		/// adding its screen origin, then draws with ControlPaint's reversible calls, where a
		/// second identical draw erases the first. Data with fewer than two points is logged and
		/// skipped.
		/// </summary>
		protected virtual void MyDrawReversibleSelection(SelectionData MySelectionData, Point ScreenLocation) {
			try {
				if (MySelectionData.SelectionPoints.Length < 2) {
					log.Error("not enough points supplied to draw ReversibleSelection");
					return;
				}
				if (MySelectionData.SelectionType == SelectionDrawMode.Rectangle) {
					Rectangle tmp = new Rectangle();
					PointF mStart = MySelectionData.SelectionPoints[0];
					PointF mEnd = MySelectionData.SelectionPoints[1];
					// Corners are ordered so the frame has positive width and height whatever
					// direction the drag went.
					if (mStart.X < mEnd.X) {
						tmp.X = ScreenLocation.X + (int)(mStart.X * this.Width);
						tmp.Width = (int)((mEnd.X - mStart.X) * this.Width);
					} else {
						tmp.X = ScreenLocation.X + (int)(mEnd.X * this.Width);
						tmp.Width = (int)((mStart.X - mEnd.X) * this.Width);
					}
					if (mStart.Y < mEnd.Y) {
						tmp.Y = ScreenLocation.Y + (int)(mStart.Y * this.Height);
						tmp.Height = (int)((mEnd.Y - mStart.Y) * this.Height);
					} else {
						tmp.Y = ScreenLocation.Y + (int)(mEnd.Y * this.Height);
						tmp.Height = (int)((mStart.Y - mEnd.Y) * this.Height);
					}

					ControlPaint.DrawReversibleFrame(tmp, MySelectionData.SelectionColor, FrameStyle.Thick);
					log.Debug("Drawing Rectangle Selection");
				} else if (MySelectionData.SelectionType == SelectionDrawMode.Line) {
					PointF mStart = MySelectionData.SelectionPoints[0];
					PointF mEnd = MySelectionData.SelectionPoints[1];
					Point start = new Point();
					Point end = new Point();
					start.X = ScreenLocation.X + (int) (mStart.X * this.Width);
					start.Y = ScreenLocation.Y + (int)(mStart.Y * this.Height);
					end.X = ScreenLocation.X + (int) (mEnd.X * this.Width);
					end.Y = ScreenLocation.Y + (int) (mEnd.Y * this.Height);
					ControlPaint.DrawReversibleLine(start, end, MySelectionData.SelectionColor);
					log.Debug("Drawing Line Selection");
				} else if (MySelectionData.SelectionType == SelectionDrawMode.Polygon) {
					log.Debug("Drawing Polygon Selection");
					// Polygons draw one segment per neighboring point pair; the closing edge back
					// to the first point is drawn only when the selection name contains "AOI".
					for (int pointIndex = 1; pointIndex < MySelectionData.SelectionPoints.Length; pointIndex++) {
						PointF mStart = MySelectionData.SelectionPoints[pointIndex - 1];
						PointF mEnd = MySelectionData.SelectionPoints[pointIndex];
						Point start = new Point();
						Point end = new Point();
						start.X = ScreenLocation.X + (int)(mStart.X * this.Width);
						start.Y = ScreenLocation.Y + (int)(mStart.Y * this.Height);
						end.X = ScreenLocation.X + (int)(mEnd.X * this.Width);
						end.Y = ScreenLocation.Y + (int)(mEnd.Y * this.Height);
						ControlPaint.DrawReversibleLine(start, end, MySelectionData.SelectionColor);
					}
					if (MySelectionData.SelectionName.Contains("AOI")) {
						PointF mStart = MySelectionData.SelectionPoints[0];
						PointF mEnd = MySelectionData.SelectionPoints[MySelectionData.SelectionPoints.Length -1];
						Point start = new Point();
						Point end = new Point();
						start.X = ScreenLocation.X + (int)(mStart.X * this.Width);
						start.Y = ScreenLocation.Y + (int)(mStart.Y * this.Height);
						end.X = ScreenLocation.X + (int)(mEnd.X * this.Width);
						end.Y = ScreenLocation.Y + (int)(mEnd.Y * this.Height);
						ControlPaint.DrawReversibleLine(start, end, MySelectionData.SelectionColor);
					}
				}

			}
			catch(Exception e) {
				log.Error("Error while drawing Rectangle", e);
			}
		}
		/// <summary>
		/// Bei MouseDown die Koordinaten an das CyreRix Objekt weiterreichen
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">MouseEvent</param>
		private void ErrorMessagePictureBox_MouseDown(object sender, MouseEventArgs e) {
			// Clicks on the overlay or its labels are turned into this control's coordinates
			// through screen space and raised as this control's MouseDown, so subscribers,
			// including the zoom and selection handlers, see them as clicks on the tile.
			Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
			myPoint = this.PointToClient(myPoint);
			base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
		}
		/// <summary>
		/// Bei MouseUp die Koordinaten an das CyreRix Objekt weiterreichen
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">MouseEvent</param>
		private void ErrorMessagePictureBox_MouseUp(object sender, MouseEventArgs e) {
			Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
			myPoint = this.PointToClient(myPoint);
			base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
		}
		/// <summary>
		/// Bei MouseEnter verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">MouseMove</param>
		private void ErrorMessagePictureBox_MouseEnter(object sender, EventArgs e) {
			// Enter, leave, click, double-click and drag events from the overlay are raised on
			// this control unchanged; only the mouse position events need translated coordinates.
			base.OnMouseEnter(e);
		}
		/// <summary>
		/// Bei MouseLeave verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">MouseLeave</param>
		private void ErrorMessagePictureBox_MouseLeave(object sender, EventArgs e) {
			base.OnMouseLeave(e);
		}
		/// <summary>
		/// Bei MouseMoe die Koordinaten an das CyreRix Objekt weiterreichen
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">MouseMove</param>
		private void ErrorMessagePictureBox_MouseMove(object sender, MouseEventArgs e) {
			Point myPoint = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
			myPoint = this.PointToClient(myPoint);
			base.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, myPoint.X, myPoint.Y, e.Delta));
		}
		/// <summary>
		/// Bei MouseClick verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">Click</param>
		private void ErrorMessagePictureBox_Click(object sender, EventArgs e) {
			base.OnClick(e);
		}
		/// <summary>
		/// Bei DoubleClick verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">DoubleClick</param>
		private void ErrorMessagePictureBox_DoubleClick(object sender, EventArgs e) {
			base.OnDoubleClick(e);
		}
		/// <summary>
		/// Bei DragEnter verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">DragEnter</param>
		private void ErrorMessagePictureBox_DragEnter(object sender, DragEventArgs e) {
			base.OnDragEnter(e);
		}
		/// <summary>
		/// Bei DragLeave verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">DragLeave</param>
		private void ErrorMessagePictureBox_DragLeave(object sender, EventArgs e) {
			base.OnDragLeave(e);
		}
		/// <summary>
		/// Bei DragOver verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">DragOver</param>
		private void ErrorMessagePictureBox_DragOver(object sender, DragEventArgs e) {
			base.OnDragOver(e);
		}
		/// <summary>
		/// Bei DragDrop verhalten wie CyreRix
		/// </summary>
		/// <param name="sender">CyreRixPanel</param>
		/// <param name="e">DragDrop</param>
		private void ErrorMessagePictureBox_DragDrop(object sender, DragEventArgs e) {
			base.OnDragDrop(e);
		}

		//*****************************************************************************
		private void adjustPosition(Control myControl) {
			// The first four checks keep at least one pixel of the child overlapping the control;
			// the second group then pushes the child so its edges lie outside or on the control's
			// edges, so no gap shows beside a zoomed picture.
			if (myControl.Left >= this.Width) {
				myControl.Left = this.Width - 1;
			}
			if (myControl.Left <= -myControl.Width) {
				myControl.Left = -myControl.Width + 1;
			}
			if (myControl.Top >= this.Height) {
				myControl.Top = this.Height-1; 
			}
			if (myControl.Top <= -myControl.Height) {
				myControl.Top = -myControl.Height+1; 
			}

			//Exakt
			if (myControl.Left > 0) {
				myControl.Left = 0; 
			}
			// Example: a 600-wide child at Left -300 in a 400-wide control has Right 300, so Left
			// becomes -200 and the right edge meets the control's edge.
			if (myControl.Right < this.Width) {
				myControl.Left = this.Width - myControl.Width; 
			}
			if (myControl.Top > 0) {
				myControl.Top = 0; 
			}
			if (myControl.Bottom < this.Height) {
				myControl.Top = this.Height - myControl.Height; 
			}
		}
		//*****************************************************************************
		protected virtual void RefreshPictureBox() {
			// Only arms bdrawSelection when no refresh is pending; a second call before the flag
			// is reset does nothing.
			if (brePaintingDone) {
				bdrawSelection = true;
				brePaintingDone = false;
				log.Info("Refreshing PictureBox to Delete old Selections");
			}
		}
		//*****************************************************************************
		private void LimitCoordinatesToPictureArea(ref PointF PointToLimit) {
			// Keeps normalized coordinates inside 0..1, so dragging outside the control pins the
			// shape to its edge.
			if (PointToLimit.X < 0) {
				PointToLimit.X = 0;
			}
			if (PointToLimit.X > 1) {
				PointToLimit.X = 1;
			}
			if (PointToLimit.Y < 0) {
				PointToLimit.Y = 0;
			}
			if (PointToLimit.Y > 1) {
				PointToLimit.Y = 1;
			}
		}
		//*****************************************************************************
		virtual protected void RefreshSelection() {
			// Redraws from the UI thread through RubberSelection, which re-posts itself when
			// needed.
			log.Info("RefreshSelection");
			RubberSelection(false);
		}
		
		//*****************************************************************************
		virtual protected void BufferImage() {}

		/// <summary>
		/// Returns currently used mode of dewarping in udp and preferred dewarping
		/// </summary>
		/// <returns></returns>
		public virtual VsDewarping GetDewarpingOptions() {
			// The base reports dewarping as off with no type or orientation; the -1 values are the
			// same ones used to initialize MyDewarping.
			return new VsDewarping(false, (DewarpingType)(-1), (DewarpingOrientation)(-1));
		}

		/// <summary>
		/// used to activate the dewarpers
		/// </summary>
		public virtual void SetDewarpingOptions(VsDewarping MyDewarpingOptions) {
		}

		private void ErrorMessageLabel_Click(object sender, EventArgs e) {
		}

		private void ErrorMessagePictureBox_SizeChanged(object sender, EventArgs e) {
			// Label fonts follow the control width in three steps: above 200 pixels, above 120,
			// and anything smaller. New Font objects are created on every size change.
			if (this.Width > 200) {
				ErrorMessageLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				ErrorMessageLabel2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			}
			else if (this.Width > 120) {
				ErrorMessageLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				ErrorMessageLabel2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			}
			else {
				ErrorMessageLabel.Font = new System.Drawing.Font("Arial", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				ErrorMessageLabel2.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			}
			// Each label takes half the height, and the lower label starts one pixel below the
			// upper label's bottom.
			ErrorMessageLabel2.Size = new Size(this.Width, this.Height/2);
			ErrorMessageLabel.Size = new Size(this.Width, this.Height / 2);
			ErrorMessageLabel.Location = new Point(ErrorMessageLabel.Left, ErrorMessageLabel2.Height + 1);
		}

		/// <summary>
		/// These delegates let the message and error-image methods re-post themselves through
		/// Utilities.Invoke with matching signatures.
		/// </summary>
		private delegate void HideErrorImageDelegate();
		private delegate void SetErrorImageDelegate(NewImageEventArgs newImageEventArgs);
		private delegate void ShowErrorMessageDelegate(ErrorCode MyErrorCode);
		private delegate void ShowServiceMessageDelegate(String message);
		private delegate void ShowServiceMessageDelegate2(String message, String submessage);
	}
}
