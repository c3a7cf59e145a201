/*
 * A modal dialog for choosing an export: a time range picked on the time control, a target folder,
 * password options, which recording kinds to include and an optional bandwidth limit. It also
 * serves as the archive panel for a single camera layer hosted in camPanel. Content and recording
 * ranges come from the caller through properties, and time changes go to whichever camera
 * registered first. The caller sets layer, InitialTime and the ranges, shows the dialog, and reads
 * the chosen values back through the properties once Export (OK) or Close (Cancel) ends it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SolneDor.IVS.Utils;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;
using SolneDor.IVS.Layers;

using log4net;
using System.Reflection;

namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public class ImageExportDialog : System.Windows.Forms.Form , IArchivePanel, IArchivePanel2
    {
        #region Variables
        /// <summary>
        /// Returned by getName as this dialog's name.
        /// </summary>
        private const string _class = "AviExportDialog";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Panel camPanel;
        private Panel buttonPanel;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button bClose;
        private Label label3;
        private Label label8;
        private Label lStart;
        private Label lStop;
        private Button bExport;
        private SolneDor.IVS.Utils.TimeControl timeControl1;
        private Label label1;
        private Label label2;
        private Label label4;
        private Button bSelectPath;
        private CheckBox cbExportStandard;
        private CheckBox cbExportAlarm;
        private TextBox tbPath;
        private TextBox tbPassRetyped;
        private TextBox tbPass;
        private FolderBrowserDialog folderBrowserDialog1;
        private CheckBox cbStandardPassword;
        private CheckBox cbBandwidthLimit;
        private Label label5;
        private Label label6;
        private NumericUpDown nudBandwidthLimit;
        private IArchiveCamera _cam;
        private UserLayer _layer;
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageExportDialog));
            this.camPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.timeControl1 = new SolneDor.IVS.Utils.TimeControl();
            this.lStop = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbPassRetyped = new System.Windows.Forms.TextBox();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudBandwidthLimit = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.cbBandwidthLimit = new System.Windows.Forms.CheckBox();
            this.cbStandardPassword = new System.Windows.Forms.CheckBox();
            this.cbExportAlarm = new System.Windows.Forms.CheckBox();
            this.cbExportStandard = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.bSelectPath = new System.Windows.Forms.Button();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.bExport = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBandwidthLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // camPanel
            // 
            resources.ApplyResources(this.camPanel, "camPanel");
            this.camPanel.Name = "camPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPanel.Name = "buttonPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.timeControl1);
            this.groupBox1.Controls.Add(this.lStop);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lStart);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.buttonPanel);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // timeControl1
            // 
            resources.ApplyResources(this.timeControl1, "timeControl1");
            this.timeControl1.ArchivePanel = null;
            this.timeControl1.DisplayRange = ((long)(0));
            this.timeControl1.ExportStart = ((long)(-1));
            this.timeControl1.ExportStop = ((long)(-1));
            this.timeControl1.Name = "timeControl1";
            this.timeControl1.Time = ((long)(0));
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
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbPassRetyped);
            this.groupBox2.Controls.Add(this.tbPass);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.nudBandwidthLimit);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cbBandwidthLimit);
            this.groupBox2.Controls.Add(this.cbStandardPassword);
            this.groupBox2.Controls.Add(this.cbExportAlarm);
            this.groupBox2.Controls.Add(this.cbExportStandard);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.bSelectPath);
            this.groupBox2.Controls.Add(this.tbPath);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbPassRetyped
            // 
            resources.ApplyResources(this.tbPassRetyped, "tbPassRetyped");
            this.tbPassRetyped.Name = "tbPassRetyped";
            // 
            // tbPass
            // 
            resources.ApplyResources(this.tbPass, "tbPass");
            this.tbPass.Name = "tbPass";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // nudBandwidthLimit
            // 
            resources.ApplyResources(this.nudBandwidthLimit, "nudBandwidthLimit");
            this.nudBandwidthLimit.Maximum = new decimal(new int[] {
            102400,
            0,
            0,
            0});
            this.nudBandwidthLimit.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudBandwidthLimit.Name = "nudBandwidthLimit";
            this.nudBandwidthLimit.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbBandwidthLimit
            // 
            resources.ApplyResources(this.cbBandwidthLimit, "cbBandwidthLimit");
            this.cbBandwidthLimit.Name = "cbBandwidthLimit";
            this.cbBandwidthLimit.CheckedChanged += new System.EventHandler(this.cbBandwidthLimit_CheckedChanged);
            // 
            // cbStandardPassword
            // 
            resources.ApplyResources(this.cbStandardPassword, "cbStandardPassword");
            this.cbStandardPassword.Name = "cbStandardPassword";
            this.cbStandardPassword.CheckedChanged += new System.EventHandler(this.cbStandardPassword_CheckedChanged);
            // 
            // cbExportAlarm
            // 
            resources.ApplyResources(this.cbExportAlarm, "cbExportAlarm");
            this.cbExportAlarm.Checked = true;
            this.cbExportAlarm.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbExportAlarm.Name = "cbExportAlarm";
            // 
            // cbExportStandard
            // 
            resources.ApplyResources(this.cbExportStandard, "cbExportStandard");
            this.cbExportStandard.Checked = true;
            this.cbExportStandard.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbExportStandard.Name = "cbExportStandard";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // bSelectPath
            // 
            resources.ApplyResources(this.bSelectPath, "bSelectPath");
            this.bSelectPath.Name = "bSelectPath";
            this.bSelectPath.Click += new System.EventHandler(this.button1_Click);
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.tbPath.Name = "tbPath";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bExport
            // 
            resources.ApplyResources(this.bExport, "bExport");
            this.bExport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bExport.Name = "bExport";
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Name = "bClose";
            // 
            // ImageExportDialog
            // 
            this.AcceptButton = this.bExport;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.bClose;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.camPanel);
            this.Name = "ImageExportDialog";
            this.Activated += new System.EventHandler(this.ImageExportDialog_Activated);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBandwidthLimit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructor

        
        /// <summary>
        /// Location saved when the dialog is hidden and restored on the next show; Point.Empty
        /// means nothing is saved.
        /// </summary>
        private Point _oldLocation = Point.Empty;
        
        public ImageExportDialog()
        {
            InitializeComponent();
            
            // Runs after InitializeComponent because it works on the controls created there.
            MyInitializeComponent();
            SolneDor.IVS.Utils.UIUtilities.ApplyStyleToGroupBox(groupBox2);
            label2.Text = CommonStrings.LocationLabel;
            
        }

        /// <summary>
        /// Sets this form as the time control's archive panel before Init. Fills buttonPanel with a
        /// range control whose first-image, last-image and recording buttons set the export range.
        /// Loads the path and standard-password choice from configuration. Setting
        /// cbStandardPassword.Checked to true fires its CheckedChanged handler, which disables the
        /// password boxes. Setting it to false changes nothing, so the boxes keep their default
        /// enabled state.
        /// </summary>
        private void MyInitializeComponent()
        {
            timeControl1.ArchivePanel = this;
            timeControl1.Init();
            ExportRangeControl range = new ExportRangeControl();
            range.Dock = System.Windows.Forms.DockStyle.Fill;
            range.OnFirstImageClick = new EventHandler(this.onFirstClick);
            range.OnLastImageClick = new EventHandler(this.onLastClick);
            range.OnRecordingClick = new EventHandler(this.onFrameClick);
            buttonPanel.Controls.Add(range);

            tbPath.Text = Configuration.Conf.ExportLocalPath;
            folderBrowserDialog1.SelectedPath = Configuration.Conf.ExportLocalPath;
            cbStandardPassword.Checked = Configuration.Conf.ExportUseStandardPassword;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The browse button appears only when this is true, and the path box is then made 40
        /// pixels narrower than the password box to leave room for it.
        /// </summary>
        internal bool isLocal
        {
            set
            {
                bSelectPath.Visible = value;
                tbPath.Width = value ? tbPass.Width - 40 : tbPass.Width;
            }
        } //isLocal

        /// <summary>
        /// Attaches the layer to this dialog as its archive panel and parents it in camPanel.
        /// Closing the layer clicks Close, which ends the dialog with Cancel. The layer is kept so
        /// OnVisibleChanged can show and hide it with the form.
        /// </summary>
        internal UserLayer layer
        {
            set
            {
                value.ArchivePanelEx = null;
                value.ArchivePanel = (IArchivePanel)this;
                value.ParentType = LayerParentType.Dialog;
                camPanel.Controls.Add(value);
                value.CloseLayer = new EntityDelegate(this.layerClose);
                ((ILayer)value).ContainerValid = true;
                ((ILayer)value).LayerShow();
				
                this._layer = value;
            }
        }

		public long InitialTime
		{
			set { initialTime = value; }
		}

		/// <summary>
		/// Moves the time control's cursor to the given time and sets its display range to a fixed
		/// 1200000.
		/// </summary>
		internal long initialTime
		{
			set
			{				
				timeControl1.Time = value;
				timeControl1.DisplayRange = 1200000;
			}
		}

        /// <summary>
        /// Backed by the time control's export start. Setting it also writes the date and long time
        /// into lStart.
        /// </summary>
        internal long startTime
        {
			get
			{
				return timeControl1.ExportStart;
			}
			set
			{
				timeControl1.ExportStart = value;
                DateTime t = TimeUtils.LongToDateTime(value);
                lStart.Text = t.ToShortDateString() + " " + t.ToLongTimeString();
			}
        }

		/// <summary>
		/// Same as startTime, for the export end and lStop.
		/// </summary>
		internal long stopTime
		{
			get
			{
				return timeControl1.ExportStop;
			}
			set
			{
				timeControl1.ExportStop = value;
                DateTime t = TimeUtils.LongToDateTime(value);
                lStop.Text = t.ToShortDateString() + " " + t.ToLongTimeString();
			}
		}

        internal bool UseStandardPassword
        {
            get
            {
                return cbStandardPassword.Checked;
            }
        }

		/// <summary>
		/// Empty when the standard password is chosen, otherwise the trimmed text. Checking that it
		/// matches PassRetyped is left to the caller.
		/// </summary>
		internal string Pass
		{
			get
			{
                return (UseStandardPassword ? "" : tbPass.Text.Trim());
			}
        }

        internal string PassRetyped
        {
            get
            {
                return (UseStandardPassword ? "" : tbPassRetyped.Text.Trim());
			}
        }

        internal string Path
        {
            get
            {
                return tbPath.Text.Trim();
            }
            set
            {
                tbPath.Text = value;
            }
        }

        internal bool ExportStandardRecordings
        {
            get { return cbExportStandard.Checked; }
            set { cbExportStandard.Checked = value; }
        }

        internal bool ExportAlarmRecordings
        {
            get { return cbExportAlarm.Checked; }
            set { cbExportAlarm.Checked = value; }
        }

        public bool UseBandwidthLimit { get { return cbBandwidthLimit.Checked; } set { cbBandwidthLimit.Checked = value; } }

        /// <summary>
        /// The control holds the limit divided by 1024, within 64 to 102400. For example, a shown
        /// 1024 reads as 1048576. Setting 1500000 stores 1464 because integer division truncates,
        /// and NumericUpDown throws for any quotient outside the control's range.
        /// </summary>
        public int BandwidthLimit
        { 
            get
            { 
                return (Int32)(nudBandwidthLimit.Value) * 1024;
            }
            set
            {
                nudBandwidthLimit.Value = value / 1024;
            }
        }

        public void AddImageControl(Control c)
        {
            camPanel.Controls.Add(c);
        }

        public ContentInfo ContentInfo { get { return _cInfo; } set { _cInfo = value; } }
        /// <summary>
        /// Both range setters refresh the time control so it redraws the new content.
        /// </summary>
        public IList<Range> NormalRanges { get { return _nRanges; } set { _nRanges = value; timeControl1.UpdateContent();} }
        public IList<Range> AlarmRanges { get { return _aRanges; } set { _aRanges = value; timeControl1.UpdateContent(); } }
        internal ContentInfo _cInfo;
        internal IList<Range> _nRanges;
        internal IList<Range> _aRanges;
        #endregion Properties

        #region Events
        /// <summary>
        /// Starts the export at the cursor; if the end is not after it, the end moves 1000 past it.
        /// For example, with a cursor at 5000 and the initial end of -1, the range becomes 5000 to
        /// 6000.
        /// </summary>
        protected void onFirstClick(object sender, System.EventArgs args)
        {
            startTime = timeControl1.Time;
            if (stopTime <= startTime)
            {
                stopTime = startTime + 1000;
            }
        }

        /// <summary>
        /// Ends the export at the cursor; if the start is not before it, the start moves 1000
        /// earlier.
        /// </summary>
        protected void onLastClick(object sender, System.EventArgs args)
        {
            stopTime = timeControl1.Time;
            if (startTime >= stopTime)
            {
                startTime = stopTime - 1000;
            }
        }

        /// <summary>
        /// Sets the export range to the recording under the cursor, checking alarm ranges before
        /// normal ones. Each loop stops at the first range that starts after the cursor, so the
        /// lists are taken as sorted by start. For example, with an alarm range of 100 to 200 and
        /// the cursor at 150, the range becomes 100 to 200. If no range holds the cursor, nothing
        /// changes.
        /// </summary>
        protected void onFrameClick(object sender, EventArgs args)
        {
            long ts = timeControl1.Time;
            Range r;
            if(_aRanges != null)
            for (int i = 0; i < _aRanges.Count; i++)
            {
                r = _aRanges[i];
                if (r.Start <= ts && r.Stop >= ts)
                {
                    startTime = r.Start;
                    stopTime = r.Stop;
                    return;
                }
                else if (r.Start > ts)
                    break;
            }
            if (_nRanges != null)
            for (int i = 0; i < _nRanges.Count; i++)
            {
                r = _nRanges[i];
                if (r.Start <= ts && r.Stop >= ts)
                {
                    startTime = r.Start;
                    stopTime = r.Stop;
                    return;
                }
                else if (r.Start > ts)
                    return;
            }
        }

        #endregion Events

        #region IArchivePanel Members

        public IArchiveCamera SelectedCamera
        {
            get { return _cam; }
        }

        public MediaSourceProxy SelectedProxy
        {
            get { return null; }
        }

        /// <summary>
        /// Moves the registered camera to the nearest image at the given time; with no camera it
        /// does nothing.
        /// </summary>
        public void SetTimeFromTimeCtrl(long time)
        {
            _cam?.Goto(GotoMode.Nearest, time);
        }

        /// <summary>
        /// The camera id is ignored: every camera gets the content and ranges the caller assigned.
        /// </summary>
        public ContentInfo GetContent(long camID)
        {
            return _cInfo;
        }

        public IList<Range> GetAlarmRanges(long camID)
        {
            return _aRanges;
        }

        public IList<Range> GetNormalRanges(long camID)
        {
            return _nRanges;
        }
        internal ArchivePanel _realPanel;
        public ArchivePanel ArchivePanel { get { return _realPanel; } set { _realPanel = value; } }
        public void UpdateTimeRange(Guid installationID, long cameraID) { }
        public void UpdateTimeRange() { }
        public void ShowImageExportDialog(Guid installationID, long camID, long mmdbID) { }
        public void ShowAviDialog(Guid installationID, long camID, int width, int height) { }
        public void FinishedAviExport(Error error)  { }
        /// <summary>
        /// Uses the real archive panel when one is set. Otherwise it reports an unbounded range (-1
        /// to long.MaxValue) with recording true and returns Error.Unknown.
        /// </summary>
        public Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording)
        {
            if (_realPanel != null)
            {
                return _realPanel.GetRange(cam, time, ref start, ref stop, ref recording);
            }
            else
            {
                start = -1;
                stop = long.MaxValue;
                recording = true;
                return Error.Unknown;
            }
        }

        /// <summary>
        /// Only the first camera is kept, and later ones are ignored though OK is still returned.
        /// On first registration it refreshes the time control and moves the camera to the current
        /// cursor time.
        /// </summary>
        public Error Register(IArchiveCamera cam)
        {
            if (_cam == null)
            {
                _cam = cam;
                timeControl1.UpdateContent();
                _cam.Goto(GotoMode.Nearest, Time);
            }
            return Error.OK;
        }

        /// <summary>
        /// Registers the camera only when none is held yet.
        /// </summary>
        public Error DeregisterSelected(IArchiveCamera cam)
        {
            if (_cam == null)
                Register(cam);
            return Error.OK;
        }

        /// <summary>
        /// Time always comes from the time control; assigned values are discarded.
        /// </summary>
        public long Time
        {
            get { return timeControl1.Time; }
            set { }
        }

        public Error CameraStopped(IArchiveCamera cam)
        {
            return Error.OK;
        }

        public System.Windows.Forms.Control Control
        {
            get { return this;}
        }

        public Error Deregister(IArchiveCamera cam)
        {
            return Error.OK;
        }

        public Error RegisterSelected(IArchiveCamera cam)
        {
            return Error.OK;
        }

        public Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo ci)
        {
            return Error.OK;
        }

        #endregion

        /// <summary>
        /// Cancelling the folder browser leaves the path unchanged.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog(this);
            if (result != DialogResult.OK)
                return;

            tbPath.Text = folderBrowserDialog1.SelectedPath;
        }

        protected virtual string getName()
        {
            return _class;
        }

        /// <summary>
        /// Closes through the Close button so the result is Cancel.
        /// </summary>
        private void layerClose(IEntity entity)
        {
            bClose.PerformClick();
        }

        /// <summary>
        /// Shows or hides the hosted layer along with the dialog. It remembers the position when
        /// hiding and restores it on the next show, then clears the saved value so it is applied
        /// once.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

			if (base.Visible)
			{
				if (_layer != null)
                    ((ILayer)_layer).LayerShow();
				if (!this._oldLocation.Equals(System.Drawing.Point.Empty))
				{
					base.Location = this._oldLocation;
					this._oldLocation = System.Drawing.Point.Empty;
				}
			}
			else
			{
				if (_layer != null)
                    ((ILayer)_layer).LayerHide();

				this._oldLocation = base.Location;			
			}

        }

        #region Members
        /// <summary>
        /// Set to false only after the first focus attempt, so the password box is focused on at
        /// most one activation.
        /// </summary>
        private bool _firstTimeActivated = true;
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Members


        #region Event Handler

        /// <summary>
        /// Focuses the password box on the first activation that finds individual passwords
        /// selected. If the standard password is checked, the flag stays set, so a later activation
        /// after unchecking it still focuses. A failed focus is logged, not retried.
        /// </summary>
        private void ImageExportDialog_Activated(object sender, EventArgs e)
        {
            if (_firstTimeActivated &&
                !cbStandardPassword.Checked)
            {
                if (!tbPass.Focus())
                {
                    _log.Warn("tbPass could not grab focus : " + tbPass.Focused);
                }
                _firstTimeActivated = false;
            }
        }

        /// <summary>
        /// Password boxes are editable only when no standard password is used.
        /// </summary>
        private void cbStandardPassword_CheckedChanged(object sender, EventArgs e)
        {
            tbPass.Enabled = !cbStandardPassword.Checked;
            tbPassRetyped.Enabled = !cbStandardPassword.Checked;
        }

        /// <summary>
        /// The limit field is editable only while the limit is switched on.
        /// </summary>
        private void cbBandwidthLimit_CheckedChanged(object sender, EventArgs e)
        {
            nudBandwidthLimit.Enabled = cbBandwidthLimit.Checked;
        }
        #endregion Event Handler
    } //class
} //namespace
