/*
 * Lets the user pick a span of archived video from one camera and export it to a file through an
 * AviExportHandler, reporting progress and results in the dialog. The host sets MediaInfo, Layer
 * and the times, then calls RegisterSelected. Once both the media info and the grid object are
 * known, updateMediaSources builds the archive proxy and feeds the timeline panel. The start and
 * stop setters keep the span ordered and push it to the timeline through setExportRange. bExport
 * either runs StartAviExport, whose handler heartbeat drives ShowProgress on the UI thread, or
 * cancels. Every ending path goes through FinishedAviExport, which resets the controls and tears
 * down the handler, with _exportInProgress, _ignoreError and aviExportHandler shared between these
 * steps.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using log4net;
using System.Reflection;

using System.Drawing;
using System.IO;
using System.Linq;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Renderer;

namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public partial class AviExportDialogEx : Form, IArchivePanelEx
    {
        #region Constants
        /// <summary>
        /// Used as the form's Name in InitializeComponent and returned by getName.
        /// </summary>
        private const string _class = "AviExportDialogEx";
        private const int ciUIUpdateInterval = 6;               // Videoprogress update interval in seconds
        /// <summary>
        /// Number of RUNNING heartbeats that make up one spinner frame, counted in
        /// iSpinnerImgDelay.
        /// </summary>
        private const int ciSpinnerImgDelay = 5;
        #endregion

        #region Fields

        private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set through the MediaInfo setter. updateMediaSources reads its InstallationID and
        /// EntityID without a null check, so it must be set before RegisterSelected runs.
        /// onFrameClick takes its alarm and normal ranges from it.
        /// </summary>
        private IArchiveMediaInfoEx _mediaInfo;
        /// <summary>
        /// Assigned only by RegisterSelected. While it is null, setExportRange pushes nothing to
        /// the timeline. onFrameClick reads its Time and Restrictions without a null check.
        /// </summary>
        private IArchiveGridObjectEx _gridObject;
        /// <summary>
        /// Created once by updateMediaSources, when both _gridObject and _mediaInfo are set, and
        /// reused after that.
        /// </summary>
        private IArchiveProxyEx _archiveProxy;
        /// <summary>
        /// Restrictions waiting for the grid object. RegisterSelected copies them into it, and
        /// SetRestrictions removes them from it before replacing the list.
        /// </summary>
        private List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();
        /// <summary>
        /// These three flags are copied unchanged into the handler by StartAviExport.
        /// </summary>
        public bool showTrackingData;
        public bool showTrackingRules;
        public bool showTrackingClassification;
        /// <summary>
        /// Passed to the handler only when it is non-null.
        /// </summary>
        private VsDewarping _MyDewarpingOptions;
        /// <summary>
        /// -1 means no initial time. updateMediaSources uses it only when it is greater than 0, and
        /// falls back to the current time otherwise.
        /// </summary>
        private long _initialTime = -1;
        /// <summary>
        /// _exportStart and _exportStop mirror the Tag values of lStart and lStop. setExportRange
        /// needs both to be greater than 0.
        /// </summary>
        private long _exportStart = -1;
        private long _exportStop = -1;

        /// <summary>
        /// Index of the "no compression" entry, which is added after all encoders so that it is the
        /// last item. StartAviExport turns this selection into an empty encoder name.
        /// </summary>
        private int m_iRememberNoTranscodingOption = -1;
        private DateTime m_tsVideoLastUpdated = DateTime.Now;

        /// <summary>
        /// Non-null only from StartAviExport until the export ends. It is cleared by
        /// FinishedAviExport, by the error branch of ShowProgress, by FormClosing and when
        /// CheckParameters rejects the settings.
        /// </summary>
        private AviExportHandler aviExportHandler = null;
        /// <summary>
        /// Set by a waiting heartbeat and cleared by the first later status that is not idle,
        /// initialized or waiting.
        /// </summary>
        private bool bWaitingForCamera = false;
        /// <summary>
        /// Point.Empty means no position is stored. See OnVisibleChanged.
        /// </summary>
        private Point _oldLocation = Point.Empty;
        /// <summary>
        /// The spinner index and the heartbeat counter are not reset between exports, so the
        /// animation continues where it stopped.
        /// </summary>
        private int iSpinnerImgIndex = 0;
        private int iSpinnerImgDelay = 0;
        /// <summary>
        /// Cleared only when an export actually starts. That way only a running export can turn a
        /// later IArchivePanelEx.FinishedAviExport callback into a message box.
        /// </summary>
        private bool _ignoreError = false;

        /// <summary>
        /// Owns toolTip1 and ilSpinnerImages, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Host for the image control from AddImageControl and for the user layer.
        /// </summary>
        private System.Windows.Forms.Panel camPanel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button bExport;
        private System.Windows.Forms.ComboBox cbCodec;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// The timeline. It supplies SelectedTime for the start and stop buttons and receives the
        /// export range.
        /// </summary>
        private MediaSourceControlsPanel mediaSourceControlsPanel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private SolneDor.IVS.Utils.VistaButton2 bSelectRecording;
        private SolneDor.IVS.Utils.VistaButton2 bSelectStop;
        private SolneDor.IVS.Utils.VistaButton2 bSelectStart;
        private System.Windows.Forms.Label lStop;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lStart;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Maximum is 1000, so one step is a tenth of a percent.
        /// </summary>
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.CheckBox cbExpertMode;
        private System.Windows.Forms.PictureBox pbSpinner;
        private System.Windows.Forms.ImageList ilSpinnerImages;
        private System.Windows.Forms.CheckBox cbExportAudio;
        private System.Windows.Forms.CheckBox checkBoxIFrames;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbFormat;
        /// <summary>
        /// Unlocks tbFramerate. Both can only be enabled while the JPEG format is selected.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1;
        protected System.Windows.Forms.TextBox tbFramerate;
        internal System.Windows.Forms.Label lFramerate;
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the same flag that bExport_Click uses to choose between start and cancel.
        /// </summary>
        public bool ExportInProgress
        {
            get { return _exportInProgress; }
            set { _exportInProgress = value; }
        }

        /// <summary>
        /// Returns the initial time, or -1 when none was set.
        /// </summary>
        long IArchivePanelEx.CurrentArchiveTime
        {
            get { return _initialTime; }
        }
        

        #endregion

        #region IArchivePanelEx
        /// <summary>
        /// Callback from the export side; it can arrive on a worker thread, so it re-enters itself
        /// on the UI thread before touching any control.
        /// </summary>
        void IArchivePanelEx.FinishedAviExport(Error error)
        {
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the calling thread waits until the UI-thread run,
                // including any message box, has finished.
                this.Invoke(new Action<Error>(((IArchivePanelEx)this).FinishedAviExport), error);
                return;
            }
            _log.Info("[AviExportDialogEx.FinishedAviExport] " + error);

            // The error is shown only if _ignoreError was false on entry. _ignoreError stays true
            // afterwards, so every later call skips the message box. Even Error.OK is shown, as a
            // success message, when not suppressed.
            bool ignoreErrorState = _ignoreError;
            _ignoreError = true;
            // An error during a running export is handled as a user abort (stopCam true). Any
            // other case only resets the dialog.
            if (this._exportInProgress && error != Error.OK)
            {
                _ignoreError = true;
                FinishedAviExport(true, "", 0, false);
            }
            else
            {
                FinishedAviExport(false, "", 0, false);
            }

            if (!ignoreErrorState)
            {
                showError(error);
            }
        }

        /// <summary>
        /// Only the selected grid object is used, so plain registration has no effect.
        /// </summary>
        void IArchivePanelEx.Register(IArchiveGridObjectEx gridObject)
        {
        }

        /// <summary>
        /// Stores the grid object, applies the pending restrictions to it, then rebuilds the media
        /// sources and pushes any span that was already set, which could not reach the timeline
        /// before.
        /// </summary>
        void IArchivePanelEx.RegisterSelected(IArchiveGridObjectEx gridObject)
        {
            _gridObject = gridObject;
            if (_restrictions != null && _restrictions.Count > 0)
            {
                _restrictions.ForEach(r => gridObject.AddRestriction(r));
            }
            updateMediaSources();
            setExportRange();
        }

        void IArchivePanelEx.Deregister(IArchiveGridObjectEx gridObject)
        {
        }

        void IArchivePanelEx.DeregisterSelected(IArchiveGridObjectEx gridObject)
        {
        }

        void IArchivePanelEx.PositionChanged(IArchiveGridObjectEx mediaSource)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        IArchiveGridObjectEx IArchivePanelEx.Selected
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        void IArchivePanelEx.UpdateTimeRange()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IArchivePanelEx.ShowAviDialog(IArchiveGridObjectEx mediaSourc, int width, int height, bool showTrackingData, bool showTrackingRules, bool showTrackingClassification, VsDewarping MyDewarpingOptions)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IArchivePanelEx.ShowImageExportDialog(bool localExport, IArchiveGridObjectEx mediaSourc, long mmdbID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IArchivePanelEx.ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx mediaSourc, long mmdbID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns _class unless a subclass overrides it.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        /// <summary>
        /// InitializeComponent must run first, because MyInitializeComponent reads the created
        /// controls and the form Text loaded from resources.
        /// </summary>
        public AviExportDialogEx()
        {
            InitializeComponent();
            MyInitializeComponent();
            SolneDor.IVS.Utils.UIUtilities.ApplyStyleToGroupBox(groupBox2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region MyDispose

        /// <summary>
        /// Sets _ignoreError before aborting, so the abort that follows produces no error box while
        /// the dialog is being closed.
        /// </summary>
        public void MyDispose()
        {
            if (_exportInProgress)
            {
                _ignoreError = true;
                FinishedAviExport(true, "", 0, false);
            }
            // Goes through the same click path as the Close button, so bClose_Click runs and the
            // button's DialogResult is applied.
            bClose.PerformClick();
        }
        #endregion
        #region InitializeComponents
        /// <summary>
        /// Creates the controls and wires their events. The resource file supplies layout, texts
        /// and the form title that MyInitializeComponent inspects.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AviExportDialogEx));
            this.camPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbSpinner = new System.Windows.Forms.PictureBox();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.bSelectRecording = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStop = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStart = new SolneDor.IVS.Utils.VistaButton2();
            this.lStop = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.mediaSourceControlsPanel1 = new MediaSourceControlsPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tbFramerate = new System.Windows.Forms.TextBox();
            this.lFramerate = new System.Windows.Forms.Label();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxIFrames = new System.Windows.Forms.CheckBox();
            this.cbExportAudio = new System.Windows.Forms.CheckBox();
            this.cbCodec = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbExpertMode = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tbFilename = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bExport = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ilSpinnerImages = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSpinner)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // camPanel
            // 
            resources.ApplyResources(this.camPanel, "camPanel");
            this.camPanel.Name = "camPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pbSpinner);
            this.groupBox1.Controls.Add(this.pbProgress);
            this.groupBox1.Controls.Add(this.bSelectRecording);
            this.groupBox1.Controls.Add(this.bSelectStop);
            this.groupBox1.Controls.Add(this.bSelectStart);
            this.groupBox1.Controls.Add(this.lStop);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lStart);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.mediaSourceControlsPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pbSpinner
            // 
            resources.ApplyResources(this.pbSpinner, "pbSpinner");
            this.pbSpinner.Name = "pbSpinner";
            this.pbSpinner.TabStop = false;
            // 
            // pbProgress
            // 
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Maximum = 1000;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Step = 1;
            // 
            // bSelectRecording
            // 
            resources.ApplyResources(this.bSelectRecording, "bSelectRecording");
            this.bSelectRecording.BackColor = System.Drawing.Color.Transparent;
            this.bSelectRecording.ButtonText = null;
            this.bSelectRecording.CornerRadius = 13;
            this.bSelectRecording.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_autodetect;
            this.bSelectRecording.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bSelectRecording.ImageSize = new System.Drawing.Size(57, 27);
            this.bSelectRecording.InnerStroke = false;
            this.bSelectRecording.Name = "bSelectRecording";
            this.bSelectRecording.OuterStroke = true;
            this.bSelectRecording.Click+=  new System.EventHandler(this.onFrameClick);
            // 
            // bSelectStop
            // 
            resources.ApplyResources(this.bSelectStop, "bSelectStop");
            this.bSelectStop.BackColor = System.Drawing.Color.Transparent;
            this.bSelectStop.ButtonText = null;
            this.bSelectStop.CornerRadius = 0;
            this.bSelectStop.CornerRadiusLowerRight = 13;
            this.bSelectStop.CornerRadiusUpperRight = 13;
            this.bSelectStop.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_stopbereich;
            this.bSelectStop.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bSelectStop.ImageSize = new System.Drawing.Size(27, 27);
            this.bSelectStop.InnerStroke = false;
            this.bSelectStop.Name = "bSelectStop";
            this.bSelectStop.OuterStroke = true;
            this.bSelectStop.Click+=  new System.EventHandler(this.onLastClick);
            // 
            // bSelectStart
            // 
            this.bSelectStart.BackColor = System.Drawing.Color.Transparent;
            this.bSelectStart.ButtonText = null;
            this.bSelectStart.CornerRadius = 0;
            this.bSelectStart.CornerRadiusLowerLeft = 13;
            this.bSelectStart.CornerRadiusUpperLeft = 13;
            this.bSelectStart.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archiv_startbereich;
            this.bSelectStart.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bSelectStart.ImageSize = new System.Drawing.Size(27, 27);
            this.bSelectStart.InnerStroke = false;
            resources.ApplyResources(this.bSelectStart, "bSelectStart");
            this.bSelectStart.Name = "bSelectStart";
            this.bSelectStart.OuterStroke = true;
            this.bSelectStart.Click+=  new System.EventHandler(this.onFirstClick);
            // 
            // lStop
            // 
            resources.ApplyResources(this.lStop, "lStop");
            this.lStop.Name = "lStop";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lStart
            // 
            resources.ApplyResources(this.lStart, "lStart");
            this.lStart.Name = "lStart";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // mediaSourceControlsPanel1
            // 
            resources.ApplyResources(this.mediaSourceControlsPanel1, "mediaSourceControlsPanel1");
            this.mediaSourceControlsPanel1.Name = "mediaSourceControlsPanel1";
            this.mediaSourceControlsPanel1.Synchronized = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBox1);
            this.groupBox2.Controls.Add(this.tbFramerate);
            this.groupBox2.Controls.Add(this.lFramerate);
            this.groupBox2.Controls.Add(this.cbFormat);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.checkBoxIFrames);
            this.groupBox2.Controls.Add(this.cbExportAudio);
            this.groupBox2.Controls.Add(this.cbCodec);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cbExpertMode);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.tbFilename);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // tbFramerate
            // 
            resources.ApplyResources(this.tbFramerate, "tbFramerate");
            this.tbFramerate.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.tbFramerate.Name = "tbFramerate";
            // 
            // lFramerate
            // 
            resources.ApplyResources(this.lFramerate, "lFramerate");
            this.lFramerate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lFramerate.Name = "lFramerate";
            // 
            // cbFormat
            // 
            resources.ApplyResources(this.cbFormat, "cbFormat");
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxIFrames
            // 
            resources.ApplyResources(this.checkBoxIFrames, "checkBoxIFrames");
            this.checkBoxIFrames.Name = "checkBoxIFrames";
            this.checkBoxIFrames.UseVisualStyleBackColor = true;
            // 
            // cbExportAudio
            // 
            resources.ApplyResources(this.cbExportAudio, "cbExportAudio");
            this.cbExportAudio.Name = "cbExportAudio";
            this.cbExportAudio.UseVisualStyleBackColor = true;
            // 
            // cbCodec
            // 
            resources.ApplyResources(this.cbCodec, "cbCodec");
            this.cbCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCodec.FormattingEnabled = true;
            this.cbCodec.Name = "cbCodec";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbExpertMode
            // 
            resources.ApplyResources(this.cbExpertMode, "cbExpertMode");
            this.cbExpertMode.Name = "cbExpertMode";
            this.cbExpertMode.CheckedChanged += new System.EventHandler(this.cbExpertMode_CheckedChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tbFilename
            // 
            resources.ApplyResources(this.tbFilename, "tbFilename");
            this.tbFilename.Name = "tbFilename";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bExport
            // 
            resources.ApplyResources(this.bExport, "bExport");
            this.bExport.Name = "bExport";
            this.bExport.Click += new System.EventHandler(this.bExport_Click);
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Name = "bClose";
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "avi";
            this.saveFileDialog.FileName = "video.avi";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // ilSpinnerImages
            // 
            this.ilSpinnerImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSpinnerImages.ImageStream")));
            this.ilSpinnerImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSpinnerImages.Images.SetKeyName(0, "Archiv_Export_Ani_Bild1.png");
            this.ilSpinnerImages.Images.SetKeyName(1, "Archiv_Export_Ani_Bild2.png");
            this.ilSpinnerImages.Images.SetKeyName(2, "Archiv_Export_Ani_Bild3.png");
            // 
            // AviExportDialogEx
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.camPanel);
            this.Name = _class;
            this.Activated += new System.EventHandler(this.AviExportDialog_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AviExportDialogEx_FormClosing);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSpinner)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Restores the last path and codec from Configuration and fills the format and codec
        /// lists. A title containing "MXG" offers only MXG, otherwise AVI and JPEG are offered.
        /// Setting SelectedIndex to 0 already fires cbFormat_SelectedIndexChanged, which adjusts
        /// the extension for AVI. After that, the last three characters are swapped if the name
        /// does not end in the format's letters, for example "video.avi" becomes "video.mxg". A
        /// saved codec that is no longer in the list falls back to index 0. The frame-rate inputs
        /// start disabled until JPEG is picked.
        /// </summary>
        private void MyInitializeComponent()
        {

            ArchivePanelEx.applyStyle(bSelectStart);
            ArchivePanelEx.applyStyle(bSelectStop);
            ArchivePanelEx.applyStyle(bSelectRecording);

            bSelectStart.Size = new System.Drawing.Size(27, 27);
            bSelectStart.ImageSize = bSelectStart.Size;

            bSelectStop.Size = new System.Drawing.Size(24, 24);
            bSelectStop.Size = bSelectStart.Size;
            bSelectStop.ImageSize = bSelectStart.Size;

            toolTip1.SetToolTip(bSelectStart, Constants.GetString("Tooltip.ButtonFirst"));
            toolTip1.SetToolTip(bSelectStop, Constants.GetString("Tooltip.ButtonLast"));
            toolTip1.SetToolTip(bSelectRecording, Constants.GetString("Tooltip.ButtonRange"));

            saveFileDialog.FileName = Configuration.Conf.AviPathName;
            tbFilename.Text = Configuration.Conf.AviPathName;

            if (Text.IndexOf("MXG") > -1)
            {
                cbFormat.Items.Add(Constants.GetString("AviExport.FormatMXG"));
                cbFormat.SelectedIndex = 0;
                if (!tbFilename.Text.EndsWith("mxg", true, null))
                {
                    tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 3) + "mxg";
                }

            }
            else
            {
                cbFormat.Items.Add(Constants.GetString("AviExport.FormatAVI"));
                cbFormat.Items.Add(Constants.GetString("AviExport.FormatJPEG"));
                cbFormat.SelectedIndex = 0;

                if (!tbFilename.Text.EndsWith("avi", true, null))
                {
                    tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 3) + "avi";
                }
            }

            cbCodec.Visible = true;

            List<string> encoderlist = ExportGraphEx.getEncoderlist(true, true);
            foreach (string s in encoderlist)
            {
                cbCodec.Items.Add(s);
            }
            m_iRememberNoTranscodingOption = cbCodec.Items.Add(Constants.GetString("AviExport.CompressionNone"));

            if (String.IsNullOrEmpty(Configuration.Conf.AviCodec))
            {
                cbCodec.SelectedIndex = 0;
            }
            else
            {
                if (cbCodec.Items.Contains(Configuration.Conf.AviCodec))
                {
                    cbCodec.SelectedItem = Configuration.Conf.AviCodec;
                }
                else
                {
                    cbCodec.SelectedIndex = 0;
                }
            }

            pbProgress.Visible = true;
            cbExpertMode.Visible = true;
            label6.Visible = true;

            checkBox1.Visible = true;
            tbFramerate.Visible = true;

            checkBox1.Enabled = false;
            tbFramerate.Enabled = false;
        }
        #endregion


        #region enableControls

        /// <summary>
        /// false means export running: all input is locked, but bExport stays enabled and is
        /// relabelled so it acts as the cancel button.
        /// </summary>
        private void enableControls(bool b)
        {
            // The wait cursor marks a running export, and enableControls(true) turns it back off.
            this.Cursor = b ? Cursors.Default : Cursors.WaitCursor;

            // Both buttons keep the normal cursor, because they remain usable during an export.
            bClose.Cursor = Cursors.Default;
            bExport.Cursor = Cursors.Default;
            bExport.Text = b ? Constants.GetString("AviExport.Start") : Constants.GetString("AviExport.Cancel");
            bSelectStart.Enabled = b;
            bSelectStop.Enabled = b;
            bSelectRecording.Enabled = b;

            mediaSourceControlsPanel1.Enabled = b;
            // Disabling the group box disables every option control inside it, including the file
            // name and codec.
            groupBox2.Enabled = b;
        }
        #endregion
        #region updateMediaSources
        /// <summary>
        /// Called from the MediaInfo setter and from RegisterSelected, so the entity lookup and the
        /// Mobotix check run on each of those calls.
        /// </summary>
        private void updateMediaSources()
        {
            // The proxy is built once, when both the grid object and the media info are known.
            // Later calls reuse it.
            if (_archiveProxy == null && _gridObject != null && _mediaInfo != null)
            {
                _archiveProxy = new ArchiveProxyEx(_mediaInfo, _gridObject);
            }

            if (_archiveProxy != null)
            {
                List<IArchiveProxyEx> list = new List<IArchiveProxyEx>();
                list.Add(_archiveProxy);
                // The timeline gets a list with this single proxy.
                mediaSourceControlsPanel1.UpdateMediaSources(list);

                // Jumps to the initial time when one was set (> 0), else to now.
                _archiveProxy.Goto(GotoMode.Nearest, _initialTime > 0 ? _initialTime : TimeUtils.NowAsLong);
            }

            IEntity entity;
            // GetEntityByID returns the entity through the out parameter, and the type check below
            // reads it straight away.
            CoreServiceHelper.GetIEntityMgrProxy(_mediaInfo.InstallationID).GetEntityByID(_mediaInfo.EntityID, out entity);

            // The entity type name is lowercased and searched for "mobotix" as a substring, so any
            // type whose name contains it qualifies.
            string s = entity.Type.ToString().ToLower();
            // A Mobotix source forces MXG: the codec is set to the no-transcoding entry, and
            // format and expert mode are locked. This is skipped when the entity has
            // DirtyFlagOverride set.
            if (s.IndexOf("mobotix") > -1 && !(entity as VideoSourceEntity).DirtyFlagOverride)
            {
                // Mobotix check - force MXG Export
                cbCodec.SelectedIndex = m_iRememberNoTranscodingOption;
                cbExpertMode.Enabled = false;
                cbFormat.Enabled = false;

                // Only a trailing avi or jpg (any case) is swapped for mxg. Example: "clip.avi"
                // becomes "clip.mxg". Other names are kept as typed.
                String filename = tbFilename.Text;
                if (filename.EndsWith("avi", true, null))
                {
                    filename = filename.Remove(filename.Length - 3) + "mxg";
                }

                if (filename.EndsWith("jpg", true, null))
                {
                    filename = filename.Remove(filename.Length - 3) + "mxg";
                }

                // FilterIndex counts from 1, so this selects the second entry of the filter string
                // loaded from resources.
                saveFileDialog.FilterIndex   = 2;
                saveFileDialog.DefaultExt = "mxg";
                tbFilename.Text = filename;

                this.Text = "Mobotix MXG Export";
            }
        }
        #endregion


        #region AddImageControl
        /// <summary>
        /// Adds the control to camPanel, next to any user layer.
        /// </summary>
        public void AddImageControl(System.Windows.Forms.Control c)
        {
            camPanel.Controls.Add(c);
        }
        #endregion

        #region MediaSource
        /// <summary>
        /// Write-only. Each assignment immediately runs updateMediaSources.
        /// </summary>
        public IArchiveMediaInfoEx MediaInfo
        {
            set
            {
                _mediaInfo = value;
                updateMediaSources();
            }
        }
        #endregion

        #region SetRestrictions
        /// <summary>
        /// Restrictions previously stored here are removed from the grid object before the list is
        /// replaced. The new ones are only stored here.
        /// </summary>
        public void SetRestrictions(IEnumerable<IArchiveRestriction> restrictions)
        {
            if (_gridObject != null)
            {
                _restrictions.ForEach(r => _gridObject.RemoveRestriction(r));
            }
            _restrictions.Clear();
            // AddRange throws ArgumentNullException when restrictions is null, and by then the old
            // list has already been cleared.
            _restrictions.AddRange(restrictions);
        }
        #endregion

        #region LayerService

        /// <summary>
        /// The layer is bound to this panel before it is shown. Closing the layer closes the whole
        /// dialog through layerClose.
        /// </summary>
        public UserLayer Layer
        {
            set
            {
                // Clears the older panel link so that the layer refers only to this panel, then
                // adds it to camPanel before showing it.
                value.ArchivePanel = null;
                value.ArchivePanelEx = this;
                value.ParentType = LayerParentType.ArchivePanelEx;
                this.camPanel.Controls.Add(value);
                value.CloseLayer = layerClose;
                value.ContainerValid = true;
                value.LayerShow();
            }
        }
        #endregion

        #region ExportStartTime
        /// <summary>
        /// Only stored. It takes effect the next time updateMediaSources runs, through the
        /// MediaInfo setter or RegisterSelected.
        /// </summary>
        public long InitialTime
        {
            set
            {
                _initialTime = value;
            }
        }
        /// <summary>
        /// The start time is held in lStart.Tag, and -1 means unset. _exportStart mirrors it for
        /// setExportRange.
        /// </summary>
        public long ExportStartTime
        {
            // Tag holds a boxed long written by the setter, so it is unboxed with a direct cast.
            get { return lStart.Tag == null ? -1 : (long)lStart.Tag; }
            set
            {
                _exportStart = value;

                // Tag must be written before the check below, because the getter reads it back.
                lStart.Tag = value;
                // Keeps stop at least 1000 after start. Example: start 5000 with stop unset (-1)
                // moves stop to 6000. The nested ExportStopTime setter does not call back into
                // this one, because 5000 < 6000.
                if (ExportStopTime <= ExportStartTime)
                {
                    ExportStopTime = ExportStartTime + 1000;
                    _exportStop = ExportStartTime + 1000;
                }
                setExportRange();
                DateTime start = TimeUtils.LongToDateTime(ExportStartTime);
                // The label shows local short date plus long time, for example "05.03.2021
                // 14:02:07" on a German system.
                lStart.Text = start.ToShortDateString() + " " + start.ToLongTimeString();
            }
        }
        #endregion
        #region ExporStopTime
        public long ExportStopTime
        {
            // Same Tag convention as ExportStartTime, with -1 when nothing has been set.
            get { return lStop.Tag == null ? -1 : (long)lStop.Tag; }
            set
            {
                _exportStop = value;

                lStop.Tag = value;
                // Mirror of the start rule: start is pulled to 1000 before stop. Example: stop
                // 3000 with start 4000 gives start 2000.
                if (ExportStartTime >= ExportStopTime)
                {
                    ExportStartTime = ExportStopTime - 1000;
                    _exportStart = ExportStopTime - 1000;
                }
                setExportRange();
                DateTime start = TimeUtils.LongToDateTime(ExportStopTime);
                lStop.Text = start.ToShortDateString() + " " + start.ToLongTimeString();
            }
        }
        #endregion
        #region setExportRange()
        /// <summary>
        /// Pushes the range to the timeline only once a grid object exists and both ends are
        /// positive. Before that, the range is kept only in the fields and labels.
        /// </summary>
        private void setExportRange()
        {
            if (_gridObject != null && _exportStart > 0 && _exportStop > 0)
            {
                mediaSourceControlsPanel1.SetExportRange(new Range(_exportStart, _exportStop));
            }
        }
        #endregion

        #region AviFilename
        /// <summary>
        /// Empty text gives "". Otherwise the extension for the selected format is appended when
        /// missing. Examples: "clip." becomes "clip.avi", "clip" becomes "clip.avi", and "clip.mp4"
        /// becomes "clip.mp4.avi".
        /// </summary>
        public string AviFilename
        {
            get
            {
                // An empty name is returned as is. StartAviExport rejects it by its length.
                if (tbFilename.Text == null || tbFilename.Text == "")
                {
                    return "";
                }

                // The checks run in the order mxg, avi, jpg against the lowercased display text of
                // the format. The first one that matches with a missing extension decides the
                // result. If no format text contains these letters, the name is returned
                // unchanged.
                if (cbFormat.Text.ToLower().Contains("mxg"))
                {
                    if (!tbFilename.Text.ToLower().EndsWith(".mxg"))
                    {
                        if (tbFilename.Text.EndsWith("."))
                        {
                            return tbFilename.Text + "mxg";
                        }
                        return tbFilename.Text + ".mxg";

                    }
                }
                if (cbFormat.Text.ToLower().Contains("avi"))
                {
                    if (!tbFilename.Text.ToLower().EndsWith(".avi"))
                    {
                        if (tbFilename.Text.EndsWith("."))
                        {
                            return tbFilename.Text + "avi";
                        }
                        return tbFilename.Text + ".avi";
                    }
                }
                if (cbFormat.Text.ToLower().Contains("jpg"))
                {
                    if (!tbFilename.Text.ToLower().EndsWith(".jpg"))
                    {
                        if (tbFilename.Text.EndsWith("."))
                        {
                            return tbFilename.Text + "jpg";
                        }
                        return tbFilename.Text + ".jpg";
                    }

                }

                return tbFilename.Text;
            }
        }
        #endregion

        #region MyDewarpingOptions
        public VsDewarping MyDewarpingOptions
        {
            set
            {
                _MyDewarpingOptions = value;
            }
        }
        #endregion

        #region number handling
        /// <summary>
        /// Empty or null gives 0, and unparsable text gives -1. A literal "-1" is therefore not
        /// distinguishable from an error.
        /// </summary>
        private int toNumber(string str)
        {
            // toNumber is used for the frame rate, where only results greater than 0 are used.
            if (str == null || str == String.Empty)
                return 0;

            int num = 0;
            try
            {
                num = int.Parse(str);
            }
            catch (Exception)
            { return -1; }

            return num;
        }

        /// <summary>
        /// Empty counts as valid. Negative values and unparsable text do not.
        /// </summary>
        private bool isNumber(string str)
        {
            // isNumber uses the same parsing as toNumber but returns a yes or no answer.
            if (str == null || str == String.Empty)
                return true;

            int num = 0;
            try
            {
                num = int.Parse(str);
            }
            catch (Exception)
            { return false; }

            return num >= 0;
        }
        #endregion
        #endregion
        #region showError
        /// <summary>
        /// msg becomes the message box caption and desc its body. Both start from the generic texts
        /// and are replaced per error code.
        /// </summary>
        private void showError(Error error)
        {
            _log.Debug("[AviExportDialogEx.showError] " + error);
            string msg = Constants.GetString("AviExport.ErrorMsg");
            string desc = Constants.GetString("AviExport.ErrorDesc");
            // FileAccess names the target from tbFilename. Unlisted codes append the error's own
            // text to the generic description.
            switch (error.Code)
            {
                case ErrorCode.ClientAviExportAborted:
                    msg = Constants.GetString("AviExport.ErrorAbortedMsg");
                    desc = Constants.GetString("AviExport.ErrorAbortedDesc");
                    break;
                case ErrorCode.ClientAviExportFileAccess:
                    desc = string.Format(Constants.GetString("AviExport.ErrorFileAccessDesc"), tbFilename.Text);
                    break;
                case ErrorCode.OK:
                    msg = Constants.GetString("AviExport.ErrorOKMsg");
                    desc = Constants.GetString("AviExport.ErrorOKDesc");
                    break;
                default:
                    desc = desc + Environment.NewLine + error.ToString();
                    break;
            }
            _log.Warn("AviExport: Display result to user: " + desc);
            // Passing this makes the message box modal to the dialog.
            MessageBox.Show(this,
                desc,
                msg);

        }
        #endregion
        #region layerClose
        /// <summary>
        /// The entity argument is not used. Any layer close ends the dialog.
        /// </summary>
        private void layerClose(IEntity entity)
        {
            bClose.PerformClick();
        }
        #endregion

        #region onFirstClick
        protected void onFirstClick(object sender, EventArgs args)
        {
            // Takes the timeline's selected time. The setter then moves stop if it is not at least
            // 1000 after this time.
            ExportStartTime = mediaSourceControlsPanel1.SelectedTime;
        }
        #endregion
        #region onLastClick
        protected void onLastClick(object sender, EventArgs args)
        {
            ExportStopTime = mediaSourceControlsPanel1.SelectedTime;
        }
        #endregion
        #region onFrameClick
        /// <summary>
        /// Alarm recordings take precedence. Normal recordings are tried only when no alarm range
        /// covers the current time. If neither is recording, the span is left unchanged.
        /// </summary>
        protected void onFrameClick(object sender, EventArgs args)
        {
            List<Range> alarmRanges;
            // The grid object's restrictions, when present, limit which ranges are considered.
            if (_gridObject.HasRestrictions)
            {
                alarmRanges = _mediaInfo.GetAlarmRanges(_gridObject.Restrictions);
            }
            else
            {
                alarmRanges = _mediaInfo.GetAlarmRanges();
            }

            // range.IsRecording tells whether an alarm range covers the grid object's current
            // time.
            Range range = ArchiveControllerEx.GetRange(alarmRanges, _gridObject.Time);
            DateTime curTick = TimeUtils.LongToDateTime(_gridObject.Time);
            string curTime = curTick.ToString("hh:mm:ss:fff");
            DateTime tick2 = TimeUtils.LongToDateTime(range.Stop);
            string time2 = tick2.ToString("hh:mm:ss:fff");
            if (range.IsRecording)
            {
                // Start is set before stop. Example: with the span 1000..2000, setting start 5000
                // first moves stop to 6000, and stop 8000 then gives 5000..8000 without touching
                // start again.
                ExportStartTime = range.Start;
                ExportStopTime = range.Stop;
                return;
            }

            if (_gridObject.HasRestrictions)
            {
                // The list variable is reused for normal ranges, with the same restriction rule as
                // for alarms.
                alarmRanges = _mediaInfo.GetNormalRanges(_gridObject.Restrictions);
            }
            else
            {
                alarmRanges = _mediaInfo.GetNormalRanges();
            }
            range = ArchiveControllerEx.GetRange(alarmRanges, _gridObject.Time);
            if (range.IsRecording)
            {
                ExportStartTime = range.Start;
                ExportStopTime = range.Stop;
            }

        }

        #endregion
        #region button1_Click
        private void button1_Click(object sender, EventArgs e)
        {
            // If the user cancels, the typed name stays as it was.
            DialogResult result = saveFileDialog.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return;
            }
            tbFilename.Text = saveFileDialog.FileName;

        }
        #endregion
        #region cbExpertMode_CheckedChanged
        private void cbExpertMode_CheckedChanged(object sender, EventArgs e)
        {
            // Expert mode gates both codec choice and audio. The Mobotix check and the JPEG format
            // also lock it.
            cbCodec.Enabled = cbExpertMode.Checked;
            cbExportAudio.Enabled = cbExpertMode.Checked;
        }
        #endregion
        #region DisplayWaitingForCamera
        /// <summary>
        /// false only clears the flag. The wait cursor is reset by enableControls(true).
        /// </summary>
        private void DisplayWaitingForCamera(bool waiting)
        {
            if (waiting)
            {
                bWaitingForCamera = true;
                this.Cursor = Cursors.WaitCursor;

            }
            else
            {
                bWaitingForCamera = false;
            }
        }
        #endregion
        #region ShowProgress
        /// <summary>
        /// Shows the export progress for the given export status
        /// </summary>
        /// <param name="status"></param>
        private void ShowProgress(AviExportHandler.ExportStatus status)
        {
            // The handler's thread blocks in Invoke while the UI thread runs the else branch with
            // the same status.
            if (this.InvokeRequired)
            {
                this.Invoke(new AviExportHandler.Heartbeat(ShowProgress), status);
            }
            else
            {

                try
                {

                    // Idle and initialized heartbeats change nothing in the dialog.
                    if (status == AviExportHandler.ExportStatus.idle)
                    {
                    }
                    else if (status == AviExportHandler.ExportStatus.initialized)
                    {
                    }

                    else if (status ==  AviExportHandler.ExportStatus.waiting)
                    {
                        DisplayWaitingForCamera(true);
                        _log.Debug("AviExport: Waiting for camera initialization");

                    }
                    else 
                    {
                        // The first status after waiting clears the flag, and enableControls(true)
                        // restores the cursor later.
                        if (bWaitingForCamera)
                        {
                            DisplayWaitingForCamera(false);
                        }

                        if (status == AviExportHandler.ExportStatus.running && aviExportHandler != null)
                        {
                            // The report is read fresh on each RUNNING heartbeat.
                            AviExportHandler.AviExportReport report = aviExportHandler.Report;
                            // pbProgress.Maximum is 1000, so percent is scaled by 10 and clamped.
                            // Example: 37.56 gives 375, and 104 gives 1000.
                            pbProgress.Value = Math.Min(1000, Math.Max(0, (int)Math.Truncate(report.percent * 10)));
                            if (m_tsVideoLastUpdated.Add(new TimeSpan(0, 0, ciUIUpdateInterval)) > DateTime.Now)
                            {
                                m_tsVideoLastUpdated = DateTime.Now;
                            }

                            // Advances the spinner one frame every ciSpinnerImgDelay (5) RUNNING
                            // heartbeats. It wraps to 0 after the last image in ilSpinnerImages.
                            iSpinnerImgDelay++;
                            // Example: with 3 images, the frame changes on heartbeats 5, 10 and
                            // 15, and on heartbeat 15 the index wraps back to 0.
                            if (iSpinnerImgDelay >= ciSpinnerImgDelay)
                            {
                                iSpinnerImgDelay = 0;
                                iSpinnerImgIndex++;
                                if (iSpinnerImgIndex >= ilSpinnerImages.Images.Count)
                                {
                                    iSpinnerImgIndex = 0;
                                }
                                pbSpinner.Image = ilSpinnerImages.Images[iSpinnerImgIndex];
                                pbSpinner.Invalidate();
                            }
                        }

                        if (status == AviExportHandler.ExportStatus.stopped)
                        {
                            _log.Warn("AviExport Export stopped");
                            // This runs while aviExportHandler is still set, because
                            // FinishedAviExport reads nothing from it after clearing it. Filename,
                            // runtime and audio flag are passed in here first.
                            FinishedAviExport(false, aviExportHandler.getFilename(), aviExportHandler.secondsRuntime, aviExportHandler.HadAudio);
                        }
                        else if (status == AviExportHandler.ExportStatus.finished)
                        {
                            // The bar is reset before the result box appears. The text starts from
                            // the OK message, and each detected warning adds a paragraph.
                            pbProgress.Value = 0;

                            string resultMessage;
                            MessageBoxIcon messageIcon=MessageBoxIcon.Information;

                            resultMessage = Constants.GetString("AviExport.ErrorOKMsg");

                            // Any warning switches the icon to Warning. Resolution and frame-rate
                            // warnings can both appear together.
                            if(aviExportHandler.Exportwarnings.ContainsKey(AviExportHandler.AviExportWarning.ResolutionChangeDetected))
                            {
                                resultMessage +=Environment.NewLine+Environment.NewLine+ Constants.GetString("AviExport.ResolutionChanged");
                                messageIcon = MessageBoxIcon.Warning;
                            }
                            if(aviExportHandler.Exportwarnings.ContainsKey(AviExportHandler.AviExportWarning.FramerateChangeDetected))
                            {
                                resultMessage += Environment.NewLine + Environment.NewLine + Constants.GetString("AviExport.FramerateChanged");
                                messageIcon = MessageBoxIcon.Warning;
                            }

                            MessageBox.Show(resultMessage, this.Text, MessageBoxButtons.OK, messageIcon);
                            _log.Warn("AviExport: Avi Export finished");
                            _log.Info(aviExportHandler.Report.ToString());
                        }
                        else if (status == AviExportHandler.ExportStatus.error)
                        {
                            // The same description and code text goes to the log and to the
                            // message box.
                            _log.Error("AviExport error" + aviExportHandler.lastError.ToDescriptionString() + ": " + aviExportHandler.lastError.ToStringWithCode());
                            MessageBox.Show(aviExportHandler.lastError.ToDescriptionString() + ": " + aviExportHandler.lastError.ToStringWithCode());

                            // The handler is stopped and cleared before FinishedAviExport, so that
                            // call sees null and sends no UserAbort to a handler that already
                            // failed.
                            aviExportHandler.stop();
                            aviExportHandler = null;

                            pbProgress.Value = 0;

                            FinishedAviExport(true, "",0.0, false);
                        }
                    }
                }
                catch (Exception eX)
                {
                    // ignore
                    string strExceptionMsg = eX.Message;
                }
            }
        }

        private void ShowVideoHandlerStatus(ImageHandler.ImagehandlerStatus status)
        {
            ShowHandlerStatus("Video", status);
        }

        private void ShowAudioHandlerStatus(ImageHandler.ImagehandlerStatus status)
        {
            ShowHandlerStatus("Audio", status);
        }

        private void ShowHandlerStatus(string type, ImageHandler.ImagehandlerStatus status)
        {
        }
        #endregion


        #region EndOfExport
        /// <summary>
        /// Resets the UI first, then tears down the handler. UserAbort is sent only for an abort
        /// (stopCam) and always before stop().
        /// </summary>
        internal void FinishedAviExport(bool stopCam,string exportedavifile, double secondsexported,bool hadAudio)
        {
            // The flag is cleared before teardown, so the next bExport click starts a new export
            // instead of cancelling.
            _exportInProgress = false;
            enableControls(true);
            if (stopCam && aviExportHandler != null)
            {
                aviExportHandler.UserAbort();
            }

            if (aviExportHandler != null)
            {
                aviExportHandler.stop();
                aviExportHandler = null;
            }

            // The runtime fix-up is offered only after a normal finish of an .avi file, with a
            // positive runtime, that contained audio, and only when the user confirms.
            if (!stopCam)
            {
                // The extension check is case-insensitive. Cancel and error paths pass an empty
                // name and 0 seconds, and stopCam true skips this block anyway.
                if ((exportedavifile.EndsWith("avi", true, null)) && (secondsexported > 0))
                {
                    if (hadAudio)
                    {
                        if (MessageBox.Show(Constants.GetString("AviExport.SetAviRuntime"),
                            Constants.GetString("AviExport.SetAviRuntimeTitle"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            _log.Warn("AviExport: User confirmed avi-Framerate adjustment");
                            // The file is rewritten with the measured runtime in seconds, for
                            // example 93.5 for a clip of a minute and a half.
                            AviExportHandler.SetAviRuntime(exportedavifile, secondsexported);

                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Closing stops a running handler with stop() only, without the UserAbort that the cancel
        /// path sends first.
        /// </summary>
        private void AviExportDialogEx_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (aviExportHandler != null)
            {
                aviExportHandler.stop();
                aviExportHandler = null;
            }
        }

        #region StartAviExport
        /// <summary>
        /// Hands the dialog's camera, span, file, format, codec and options to a new
        /// AviExportHandler and starts it; its heartbeat drives ShowProgress until the export ends.
        /// A span or file the handler does not accept is reported and nothing starts.
        /// </summary>
        private void StartAviExport()
        {
            // entity stays null when no media info is set, which makes videoSource null and fails
            // the check below.
            IEntity entity = null;
            if (_mediaInfo != null)
            {
                CoreServiceHelper.GetIEntityMgrProxy(_mediaInfo.InstallationID).GetEntityByID(_mediaInfo.EntityID, out entity);
            }
            VideoSourceEntity videoSource = entity as VideoSourceEntity;
            string fileName = AviFilename;
            // Rejects a missing camera, an empty name, an unset start (-1) and a stop that is not
            // after start. Example: start 5000 with stop 5000 is refused.
            if (videoSource == null || fileName.Length == 0 || ExportStartTime < 0 || ExportStopTime <= ExportStartTime)
            {
                showError(new Error(ErrorCode.ClientAviExportError));
                return;
            }

            aviExportHandler = new AviExportHandler();
            aviExportHandler.cbHeartbeat = new AviExportHandler.Heartbeat(ShowProgress);
            aviExportHandler.VideoSourceEntity = videoSource;
            aviExportHandler.startTime = ExportStartTime;
            aviExportHandler.stopTime = ExportStopTime;
            // The container comes from the final extension. "clip.avi" gives "avi", and
            // "clip.mp4.jpg" gives "jpg".
            aviExportHandler.ContainerFormat = Path.GetExtension(fileName).TrimStart('.').ToLower();
            // The "no compression" entry and an empty selection both give an empty encoder name.
            aviExportHandler.Encoder = (cbCodec.SelectedIndex < 0 || cbCodec.SelectedIndex == m_iRememberNoTranscodingOption)
                ? "" : cbCodec.SelectedItem.ToString();
            aviExportHandler.IncludeAudio = cbExportAudio.Checked;
            aviExportHandler.OnlyIFrames = checkBoxIFrames.Checked;
            // The frame rate is used only when the box is ticked and the text parses above 0. "12"
            // gives 12, while "0", "" and "abc" leave the handler's default.
            if (checkBox1.Checked && toNumber(tbFramerate.Text) > 0)
            {
                aviExportHandler.ExportFps = toNumber(tbFramerate.Text);
            }
            aviExportHandler.showTrackingData = showTrackingData;
            aviExportHandler.showTrackingRules = showTrackingRules;
            aviExportHandler.showTrackingClassification = showTrackingClassification;
            if (_MyDewarpingOptions != null)
            {
                aviExportHandler.MyDewarpingOptions = _MyDewarpingOptions;
            }
            // Reading Handle creates the window handle if the form has none yet.
            aviExportHandler.hwinConfigWindow = Handle;
            // The save dialog has already asked before an existing file is replaced.
            aviExportHandler.setFilename(fileName, true);
            // When the handler refuses the settings, it is stopped with StopCam and dropped before
            // the export flag is ever set, so the dialog stays idle.
            if (!aviExportHandler.CheckParameters())
            {
                aviExportHandler.StopCam();
                aviExportHandler = null;
                showError(new Error(ErrorCode.ClientAviExportError));
                return;
            }

            // Path and codec are saved only once the parameters are accepted, so a refused attempt
            // leaves the stored defaults untouched.
            Configuration.Conf.AviPathName = fileName;
            if (cbCodec.SelectedItem != null)
            {
                Configuration.Conf.AviCodec = cbCodec.SelectedItem.ToString();
            }
            // All state is set before go(), so the first heartbeat already sees a running export
            // with errors allowed to show.
            _ignoreError = false;
            _exportInProgress = true;
            pbProgress.Value = 0;
            enableControls(false);
            aviExportHandler.go();
        }
        #endregion

        #region bExport_Click
        /// <summary>
        /// The same button starts an export or, while one runs, cancels it as a user abort.
        /// </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            // While an export runs, the button is labelled Cancel by enableControls, and the click
            // takes the abort path.
            if (!_exportInProgress)
            {
                _log.Info("[AviExportDialogEx.bExport_Click] Start");
                StartAviExport();
            }
            else
            {
                _log.Info("[AviExportDialogEx.bExport_Click] Cancel");
                FinishedAviExport(true, "", 0.0, false);
            }
        }
        #endregion
        #region bClose_Click
        /// <summary>
        /// Only clears the flag. bClose has DialogResult.Cancel, so the form closes and FormClosing
        /// stops the handler.
        /// </summary>
        private void bClose_Click(object sender, EventArgs e)
        {
            if (_exportInProgress)
            {
                _exportInProgress = false;
            }
        }
        #endregion
        #region OnVisibleChanged
        /// <summary>
        /// Remembers the position while hidden and restores it on the next show. Point.Empty marks
        /// "nothing stored", so a window exactly at 0,0 is not restored.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call runs first, so VisibleChanged subscribers see the location before it
            // is restored.
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                if (_oldLocation != Point.Empty)
                {
                    Location = _oldLocation;
                    _oldLocation = Point.Empty;
                }
            }
            else
            {
                _oldLocation = Location;
            }
        }
        #endregion
        #region AviExportDialog_Activated
        /// <summary>
        /// Cleared after the first Activated event.
        /// </summary>
        bool _firstTimeActivated = true;

        private void AviExportDialog_Activated(object sender, EventArgs e)
        {
            // Focus is taken only on the first activation, so switching back to the dialog does
            // not move focus.
            if (_firstTimeActivated)
            {
                // Focus() returns false when the control cannot take focus, and the warning logs
                // its Focused state.
                if (!tbFilename.Focus())
                {
                    _log.Warn("tbFilename could not grab focus : " + tbFilename.Focused);
                }
                _firstTimeActivated = false;
            }
        }
        #endregion

        private void label4_Click(object sender, EventArgs e)
        {
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The box only controls whether the frame-rate field is editable. StartAviExport reads
            // the same box before using the value.
            tbFramerate.Enabled = this.checkBox1.Checked;

        }

        /// <summary>
        /// Formats are matched by their localized display strings, so the item texts must equal the
        /// Constants entries.
        /// </summary>
        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cbFormat.SelectedItem.ToString().Equals(Constants.GetString("AviExport.FormatJPEG")))
            {
                tbFramerate.Enabled = true;
                checkBox1.Enabled = true;

                cbCodec.Visible = false;
                label6.Visible = false;

                // JPEG has no codec or audio, so expert mode and audio are forced off and the
                // frame-rate inputs are unlocked.
                cbExpertMode.Checked = false;
                cbExpertMode.Enabled = false;
                cbExportAudio.Checked = false;

                // Replaces a 4-character ".avi" or ".mxg" ending. Example: "video.avi" becomes
                // "video.jpg", and "video.mp4" becomes "video.mp4.jpg".
                if (!tbFilename.Text.EndsWith(".jpg", true, null))
                {
                    if (tbFilename.Text.EndsWith(".avi", true, null))
                    {
                        tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 4) + ".jpg";
                    }
                    else if (tbFilename.Text.EndsWith(".mxg", true, null))
                    {
                        tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 4) + ".jpg";
                    }
                    else
                    {
                        tbFilename.Text = tbFilename.Text + ".jpg";
                    }
                }

            }
            // The MXG item matches neither display string, so selecting it changes nothing here.
            if (cbFormat.SelectedItem.ToString().Equals(Constants.GetString("AviExport.FormatAVI")))
            {
                tbFramerate.Enabled = false;
                checkBox1.Enabled = false;

                cbCodec.Visible = true;
                label6.Visible = true;
                cbExpertMode.Enabled = true;

                // Same rule toward AVI. Example: "video.jpg" becomes "video.avi".
                if (!tbFilename.Text.EndsWith(".avi", true, null))
                {
                    if (tbFilename.Text.EndsWith(".jpg", true, null))
                    {
                        tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 4) + ".avi";
                    }
                    else if (tbFilename.Text.EndsWith(".mxg", true, null))
                    {
                        tbFilename.Text = tbFilename.Text.Remove(tbFilename.Text.Length - 4) + ".avi";
                    }
                    else
                    {
                        tbFilename.Text = tbFilename.Text + ".avi";
                    }
                }

            }


        }

        /// <summary>
        /// Backing field for ExportInProgress. It is cleared by FinishedAviExport and by
        /// bClose_Click.
        /// </summary>
        protected internal bool _exportInProgress = false;

    }
}
