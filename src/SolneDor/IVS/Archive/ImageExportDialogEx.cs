/*
 * Shows a dialog where the user picks a start and stop time on one camera's archive timeline and
 * sets export options: destination folder, password, bandwidth limit, file split size and which
 * recording kinds to include. The caller supplies media info, restrictions, an initial time and a
 * layer. The archive grid object arrives through RegisterSelected. Once both media info and grid
 * object are known, an ArchiveProxyEx is built, handed to the embedded media source panel and
 * moved to the initial time. The chosen start and stop are kept both in the Tags of lStart and
 * lStop, which the public properties read, and in private fields, which drive the highlighted
 * range.
 */
#region --- Using directives ---
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Utils;
#endregion

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Keeps the dialog out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ImageExportDialogEx : Form, IArchivePanelEx
    {
        #region --- Constants ---
        /// <summary>
        /// Returned by getName, which derived classes can override to report another name.
        /// </summary>
        private const string _class = "AviExportDialogEx";
        #endregion

        #region --- Members ---
        private System.ComponentModel.IContainer components;
        private Button bClose;
        private Label label3;
        private Label label8;
        private Label lStart;
        private Label lStop;
        private Button bExport;
        private Label label1;
        private Label label4;
        private CheckBox cbExportStandard;
        private CheckBox cbExportAlarm;
        private FolderBrowserDialog folderBrowserDialog1;
        private CheckBox cbStandardPassword;
        private MediaSourceControlsPanel mediaSourceControlsPanel1;
        private VistaButton2 bSelectStart;
        private VistaButton2 bSelectStop;
        private VistaButton2 bSelectRecording;
        private ToolTip toolTip1;
        protected Label label2;
        protected Button bSelectPath;
        protected TextBox tbPath;
        protected TextBox tbPassRetyped;
        protected TextBox tbPass;
        protected Label label6;
        protected NumericUpDown nudBandwidthLimit;
        protected Label label5;
        protected CheckBox cbBandwidthLimit;
        protected Panel camPanel;
        protected GroupBox groupBox1;
        protected GroupBox groupBox2;
        internal DateTimePicker dtpTime;
        internal DateTimePicker dtpDate;
        internal CheckBox cbTimeOffset;
        internal Label label9;
        internal Label label7;
        protected ComboBox ddlSize;
        protected Label label12;
        protected Label label11;
        protected Label label10;
        protected CheckBox cbSplit;
        protected NumericUpDown nudSize;
        /// <summary>
        /// Read once in onLoadCallback; when false, the split-size controls are hidden and their
        /// space is removed from the layout.
        /// </summary>
        private bool _enableSplit = true;
        private CheckBox cbCreateSubdirs;

        private IArchiveMediaInfoEx _mediaInfo;
        private IArchiveGridObjectEx _gridObject;
        private IArchiveProxyEx _archiveProxy;
        private List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();
        /// <summary>
        /// -1 means unset; updateMediaSources falls back to the current time for any value not
        /// above zero, and CurrentArchiveTime reports this value.
        /// </summary>
        private long _initialTime = -1;
        /// <summary>
        /// These mirror lStart.Tag and lStop.Tag; they stay -1 until set, and setExportRange pushes
        /// a range only once both are above zero.
        /// </summary>
        private long _exportStart = -1;
        private long _exportStop = -1;
        /// <summary>
        /// Ensures the layout shift in onLoadCallback runs only once, even if Load is raised again.
        /// </summary>
        private bool _alreadyLoaded = false;
        private UserLayer _layer;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageExportDialogEx));
            this.camPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bSelectRecording = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStop = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStart = new SolneDor.IVS.Utils.VistaButton2();
            this.mediaSourceControlsPanel1 = new MediaSourceControlsPanel();
            this.lStop = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.ddlSize = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbSplit = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.cbTimeOffset = new System.Windows.Forms.CheckBox();
            this.tbPassRetyped = new System.Windows.Forms.TextBox();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudBandwidthLimit = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.cbBandwidthLimit = new System.Windows.Forms.CheckBox();
            this.cbCreateSubdirs = new System.Windows.Forms.CheckBox();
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBandwidthLimit)).BeginInit();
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
            this.groupBox1.Controls.Add(this.bSelectRecording);
            this.groupBox1.Controls.Add(this.bSelectStop);
            this.groupBox1.Controls.Add(this.bSelectStart);
            this.groupBox1.Controls.Add(this.mediaSourceControlsPanel1);
            this.groupBox1.Controls.Add(this.lStop);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lStart);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            this.bSelectRecording.Click += new System.EventHandler(this.onFrameClick);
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
            this.bSelectStop.Click += new System.EventHandler(this.onLastClick);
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
            this.bSelectStart.Click += new System.EventHandler(this.onFirstClick);
            // 
            // mediaSourceControlsPanel1
            // 
            resources.ApplyResources(this.mediaSourceControlsPanel1, "mediaSourceControlsPanel1");
            this.mediaSourceControlsPanel1.Name = "mediaSourceControlsPanel1";
            this.mediaSourceControlsPanel1.Synchronized = false;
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
            this.groupBox2.Controls.Add(this.nudSize);
            this.groupBox2.Controls.Add(this.ddlSize);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.cbSplit);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.dtpTime);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.dtpDate);
            this.groupBox2.Controls.Add(this.cbTimeOffset);
            this.groupBox2.Controls.Add(this.tbPassRetyped);
            this.groupBox2.Controls.Add(this.tbPass);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.nudBandwidthLimit);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cbBandwidthLimit);
            this.groupBox2.Controls.Add(this.cbCreateSubdirs);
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
            // nudSize
            // 
            resources.ApplyResources(this.nudSize, "nudSize");
            this.nudSize.Maximum = new decimal(new int[] {
            1048576,
            0,
            0,
            0});
            this.nudSize.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudSize.Name = "nudSize";
            this.nudSize.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // ddlSize
            // 
            this.ddlSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlSize, "ddlSize");
            this.ddlSize.FormattingEnabled = true;
            this.ddlSize.Items.AddRange(new object[] {
            resources.GetString("ddlSize.Items"),
            resources.GetString("ddlSize.Items1"),
            resources.GetString("ddlSize.Items2"),
            resources.GetString("ddlSize.Items3"),
            resources.GetString("ddlSize.Items4"),
            resources.GetString("ddlSize.Items5")});
            this.ddlSize.Name = "ddlSize";
            this.ddlSize.SelectedIndexChanged += new System.EventHandler(this.ddlSize_SelectedIndexChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cbSplit
            // 
            resources.ApplyResources(this.cbSplit, "cbSplit");
            this.cbSplit.Name = "cbSplit";
            this.cbSplit.UseVisualStyleBackColor = true;
            this.cbSplit.CheckedChanged += new System.EventHandler(this.cbSplit_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // dtpTime
            // 
            resources.ApplyResources(this.dtpTime, "dtpTime");
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // dtpDate
            // 
            resources.ApplyResources(this.dtpDate, "dtpDate");
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Name = "dtpDate";
            // 
            // cbTimeOffset
            // 
            resources.ApplyResources(this.cbTimeOffset, "cbTimeOffset");
            this.cbTimeOffset.Name = "cbTimeOffset";
            this.cbTimeOffset.UseVisualStyleBackColor = true;
            this.cbTimeOffset.CheckedChanged += new System.EventHandler(this.cbTimeOffset_CheckedChanged);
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
            // cbCreateSubdirs
            // 
            resources.ApplyResources(this.cbCreateSubdirs, "cbCreateSubdirs");
            this.cbCreateSubdirs.Name = "cbCreateSubdirs";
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
            // ImageExportDialogEx
            // 
            this.AcceptButton = this.bExport;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.bClose;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.camPanel);
            this.Name = "ImageExportDialogEx";
            this.Activated += new System.EventHandler(this.ImageExportDialog_Activated);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBandwidthLimit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        protected virtual string getName()
        {
            return _class;
        }
        #endregion

        #region --- Construction ---
        public ImageExportDialogEx()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
            // Runs after InitializeComponent so that its texts and sizes replace the designer
            // values.
            MyInitializeComponent();
            UIUtilities.ApplyStyleToGroupBox(groupBox2);
            label2.Text = CommonStrings.LocationLabel;
            this.Load += onLoadCallback;
        }

        /// <summary>
        /// Hides the time-offset row and pulls everything below it up by diff, the row's height.
        /// For example, with cbTimeOffset.Top 200 and label9.Bottom 260, diff is 60: groupBox2
        /// shrinks by 60 and moves down by 60, groupBox1 moves down 60 and camPanel grows 60, so
        /// the dialog's outer size is unchanged and the freed space goes to the camera view.
        /// </summary>
        private void onLoadCallback(object sender, EventArgs args)
        {
            if (_alreadyLoaded)
            {
                return;
            }

            _alreadyLoaded = true;

            cbSplit.Visible = _enableSplit;
            label10.Visible = _enableSplit; 
            ddlSize.Visible = _enableSplit; 
            label11.Visible = _enableSplit; 
            nudSize.Visible = _enableSplit; 
            label12.Visible = _enableSplit; 
            // Moving from no selection to index 0 raises ddlSize_SelectedIndexChanged, which fills
            // nudSize with the custom default of 100 and sets its enabled state.
            ddlSize.SelectedIndex = 0;
            
            int diff = label9.Bottom - cbTimeOffset.Top;
            cbTimeOffset.Visible = false;
            label7.Visible = false;
            dtpDate.Visible = false;
            label9.Visible = false;
            dtpTime.Visible = false;

            cbSplit.Top   -= diff;
            label10.Top   -= diff;
            ddlSize.Top   -= diff;
            label11.Top   -= diff;
            nudSize.Top   -= diff;
            label12.Top   -= diff;

            // With the split controls hidden, their whole span, from cbSplit's top to nudSize's
            // bottom, is also removed. Both were shifted by the same amount, so the difference is
            // unaffected.
            if (cbSplit.Visible == false)
            {
                diff += nudSize.Bottom - cbSplit.Top;
            }

            groupBox2.Height = groupBox2.Height - diff;
            groupBox2.Top    = groupBox2.Top + diff;
            groupBox1.Top    = groupBox1.Top + diff;
            camPanel.Height  = camPanel.Height + diff;
        }

        /// <summary>
        /// Loads three texts from the resources of ImageExportDialog rather than this type, styles
        /// the range buttons and adds their tooltips. After the second assignment, bSelectStop ends
        /// up 27 by 27, the same size as bSelectStart.
        /// </summary>
        private void MyInitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageExportDialog));

            cbBandwidthLimit.Text = resources.GetString("cbBandwidthLimit.Text");
            label5.Text = resources.GetString("label5.Text");
            label6.Text = resources.GetString("label6.Text");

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
        }

        /// <summary>
        /// Builds the proxy only once, as soon as both the grid object and the media info are
        /// known. Because both the MediaInfo setter and RegisterSelected call this method, either
        /// order works. An existing proxy is kept; a later MediaInfo does not rebuild it.
        /// </summary>
        private void updateMediaSources()
        {
            if ((_archiveProxy == null) && (_gridObject != null) && (_mediaInfo != null))
            {
                _archiveProxy = new ArchiveProxyEx(_mediaInfo, _gridObject);
            }            

            if (_archiveProxy != null)
            {
                List<IArchiveProxyEx> list = new List<IArchiveProxyEx>();
                list.Add(_archiveProxy);
                mediaSourceControlsPanel1.UpdateMediaSources(list);

                // Positions the timeline at the nearest recording to the caller's initial time, or
                // to now when none was given.
                long time = _initialTime > 0 ? _initialTime : TimeUtils.NowAsLong;
                _archiveProxy.Goto(GotoMode.Nearest, time);
            }
        }
        #endregion

        #region members
        public IArchiveMediaInfoEx MediaInfo
        {
            set
            {
                _mediaInfo = value;
                updateMediaSources();
            }
        }
        
        /// <summary>
        /// Removes the previous restrictions from the grid object before replacing them, so they do
        /// not accumulate. Without a grid object, they are only stored, and RegisterSelected
        /// applies them later. An empty sequence clears all restrictions; a null one makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public void SetRestrictions(IEnumerable<IArchiveRestriction> restrictions)
        {
            if (_gridObject != null)
            {
                _restrictions.ForEach(r => _gridObject.RemoveRestriction(r));
            }
            _restrictions.Clear();
            _restrictions.AddRange(restrictions);
            if (_gridObject != null)
            {
                _restrictions.ForEach(r => _gridObject.AddRestriction(r));
            }
        }

        /// <summary>
        /// Makes this dialog the layer's archive panel and hosts the layer in camPanel. Closing the
        /// layer clicks Close, so the dialog ends with DialogResult.Cancel.
        /// </summary>
        public UserLayer Layer
        {
            set
            {
                value.ArchivePanel = null;
                value.ArchivePanelEx = this;
                value.ParentType = LayerParentType.Other;
                camPanel.Controls.Add(value);
                value.CloseLayer = new EntityDelegate(layerClose);
                value.ContainerValid = true;
                value.LayerShow();
                _layer = value;
            }
        }

        public long InitialTime
        {
            set
            {
                _initialTime = value;
            }
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns -1 until a start has been set. The setter keeps stop at least 1000 after start.
        /// For example, with stop unset (-1), setting start 5000 sets stop to 6000. The nested stop
        /// setter then sees 5000 &lt; 6000 and does not call back.
        /// </summary>
        public long ExportStartTime
        {
            get
            {
                if (lStart.Tag == null)
                    return -1;
                else
                    return (long) lStart.Tag;
            }
            set
            {
                _exportStart = value;
                lStart.Tag = value;
                if (this.ExportStopTime <= this.ExportStartTime)
                {
                    this.ExportStopTime = this.ExportStartTime + 1000;
                    _exportStop = this.ExportStartTime + 1000;
                }
                setExportRange();
                DateTime dt = TimeUtils.LongToDateTime(ExportStartTime);
                lStart.Text = dt.ToShortDateString() + " " + dt.ToLongTimeString();
            }
        }

        /// <summary>
        /// Mirrors ExportStartTime: keeps start at least 1000 before stop. For example, with start
        /// 5000, setting stop 4000 moves start to 3000. The start setter then sees stop 4000 &gt;
        /// 3000 and leaves stop alone.
        /// </summary>
        public long ExportStopTime
        {
            get
            {
                if (lStop.Tag == null)
                    return -1;
                else
                    return (long)lStop.Tag;
            }
            set
            {
                _exportStop = value;
                lStop.Tag = value;
                if (this.ExportStartTime >= this.ExportStopTime)
                {
                    this.ExportStartTime = this.ExportStopTime - 1000;
                    _exportStart = this.ExportStopTime - 1000;
                }
                setExportRange();
                DateTime dt = TimeUtils.LongToDateTime(ExportStopTime);
                lStop.Text = dt.ToShortDateString() + " " + dt.ToLongTimeString();
            }
        }

        /// <summary>
        /// Runs again from RegisterSelected, so a range set before the grid object arrived is shown
        /// once it does.
        /// </summary>
        private void setExportRange()
        {
            if (_gridObject != null && _exportStart > 0 && _exportStop > 0)
            {
                mediaSourceControlsPanel1.SetExportRange(new Range(_exportStart, _exportStop));
            }
        }

        public bool UseStandardPassword
        {
            get
            { 
                return cbStandardPassword.Checked;
            }
            set
            {
                cbStandardPassword.Checked = value;
            }
        }

        /// <summary>
        /// Trimmed text, or empty when the standard password is used; PassRetyped follows the same
        /// rule.
        /// </summary>
        public string Pass
        {
            get { return UseStandardPassword ? "" : tbPass.Text.Trim(); }
        }

        public string PassRetyped
        {
            get { return UseStandardPassword ? "" : tbPassRetyped.Text.Trim(); }
        }

        public string Path
        {
            get { return tbPath.Text.Trim(); }
            set { tbPath.Text = value; }
        }

        public bool CreateSubDirs
        {
            get { return cbCreateSubdirs.Checked; }
            set { cbCreateSubdirs.Checked = value; }
        }

        /// <summary>
        /// Returns bytes, with 0 meaning no split. nudSize holds MiB, so 700 gives 734,003,200. The
        /// setter selects the custom entry, whose handler writes 100, then overwrites it with value
        /// divided by 1024 twice. The result must lie in nudSize's 100 to 1048576 range, because
        /// NumericUpDown.Value throws outside Minimum and Maximum.
        /// </summary>
        public long SplitSize
        {
            get 
            {
                if (cbSplit.Checked == false)
                {
                    return 0;
                }
                else
                {
                    return (long) nudSize.Value * 1024 * 1024;
                }
            }
            set
            {
                if(value <= 0)
                {
                    cbSplit.Checked = false;
                }
                else
                {
                    cbSplit.Checked = true;
                    ddlSize.SelectedIndex = 0;
                    nudSize.Value = value / 1024 / 1024;
                }
            }
        }

        public bool ExportStandardRecordings
        {
            get { return cbExportStandard.Checked; }
            set { cbExportStandard.Checked = value; }
        }

        public bool ExportAlarmRecordings
        {
            get { return cbExportAlarm.Checked; }
            set { cbExportAlarm.Checked = value; }
        }

        public bool UseBandwidthLimit
        {
            get { return cbBandwidthLimit.Checked; }
            set { cbBandwidthLimit.Checked = value; }
        }

        /// <summary>
        /// nudBandwidthLimit holds multiples of 1024; the default of 1024 yields 1,048,576. The
        /// setter divides back, and the result must lie between 64 and 102400.
        /// </summary>
        public int BandwidthLimit
        {
            get { return (int) nudBandwidthLimit.Value * 1024; }
            set { nudBandwidthLimit.Value = value / 1024; }
        }

        /// <summary>
        /// Combines the date part of dtpDate with the time of day of dtpTime. These controls are
        /// hidden on load.
        /// </summary>
        public long TimeOffset
        {
            get
            {
                DateTime dt =
                    dtpDate.Value.Date +
                    dtpTime.Value.TimeOfDay;

                long timeOffset = TimeUtils.DateTimeToLong(dt);
                return timeOffset;
            }
        }

        public bool UseTimeOffset
        {
            get { return cbTimeOffset.Checked; }
        }
        #endregion

        #region control events
        /// <summary>
        /// Sets the current position of the media panel as start; onLastClick does the same for
        /// stop.
        /// </summary>
        protected void onFirstClick(object sender, EventArgs args)
        {
            ExportStartTime = mediaSourceControlsPanel1.SelectedTime;
        }

        protected void onLastClick(object sender, EventArgs args)
        {
            ExportStopTime = mediaSourceControlsPanel1.SelectedTime;
        }

        /// <summary>
        /// Chooses the recording that contains the grid object's current time, preferring alarm
        /// ranges and falling back to normal ranges, filtered by restrictions when present. If
        /// neither contains that time, the range is left unchanged. RegisterSelected and MediaInfo
        /// must have been supplied first.
        /// </summary>
        protected void onFrameClick(object sender, EventArgs args)
        {
            List<Range> ranges;

            if (_gridObject.HasRestrictions)
            {
                ranges = _mediaInfo.GetAlarmRanges(_gridObject.Restrictions);
            }
            else
            {
                ranges = _mediaInfo.GetAlarmRanges();
            }

            // Start is assigned before stop, so each setter's 1000 gap check compares against the
            // new range, not a stale one.
            Range selectedRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
            if (selectedRange.IsRecording) 
            {
                ExportStartTime = selectedRange.Start;
                ExportStopTime = selectedRange.Stop;
                return;
            }

            if (_gridObject.HasRestrictions)
            {
                ranges = _mediaInfo.GetNormalRanges(_gridObject.Restrictions);
            }
            else
            {
                ranges = _mediaInfo.GetNormalRanges();
            }

            selectedRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
            if (selectedRange.IsRecording)
            {
                ExportStartTime = selectedRange.Start;
                ExportStopTime = selectedRange.Stop;
            }
        }
        #endregion

        /// <summary>
        /// Changes the path only when the folder browser returns OK.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return;
            }

            tbPath.Text = folderBrowserDialog1.SelectedPath;
        }

        private void layerClose(IEntity entity)
        {
            bClose.PerformClick();
        }

        /// <summary>
        /// Remembers where the dialog was when it was hidden and moves it back there when it is
        /// shown again. Point.Empty means nothing is saved, so a dialog hidden at exactly (0,0) is
        /// not moved. The layer is shown and hidden together with the dialog.
        /// </summary>
        private System.Drawing.Point _oldLocation = System.Drawing.Point.Empty;
        // sonst blinkts beim öffnen
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                if (_layer != null)
                {
                    _layer.LayerShow();
                }
                if (_oldLocation != System.Drawing.Point.Empty)
                {
                        this.Location = _oldLocation;
                    _oldLocation = System.Drawing.Point.Empty;
                }
            }
            else
            {
                if (_layer != null)
                {
                    _layer.LayerHide();
                }
                _oldLocation = this.Location;
            }
        }

        /// <summary>
        /// Focuses the personal password box on the first activation that needs a password. The
        /// flag is cleared even if Focus fails; the failure is only logged.
        /// </summary>
        private bool _firstTimeActivated = true;
        private void ImageExportDialog_Activated(object sender, EventArgs e)
        {
            if(_firstTimeActivated && !cbStandardPassword.Checked) 
            {
                if (!tbPass.Focus())
                    _log.Warn("tbPass could not grab focus : " + tbPass.Focused);
                _firstTimeActivated = false;
            }
        }

        /// <summary>
        /// Password boxes are editable only while no standard password is chosen.
        /// </summary>
        private void cbStandardPassword_CheckedChanged(object sender, EventArgs e)
        {
            tbPass.Enabled = !cbStandardPassword.Checked;
            tbPassRetyped.Enabled = !cbStandardPassword.Checked;
        }

        private void cbBandwidthLimit_CheckedChanged(object sender, EventArgs e)
        {
            nudBandwidthLimit.Enabled = cbBandwidthLimit.Checked;
        }

        #region IArchivePanel Members

        /// <summary>
        /// Reports the initial time, not the media panel's current position.
        /// </summary>
        long IArchivePanelEx.CurrentArchiveTime
        {
            get { return _initialTime; }
        }

        /// <summary>
        /// Ignored; only RegisterSelected takes effect.
        /// </summary>
        void IArchivePanelEx.Register(IArchiveGridObjectEx gridObject)
        {
        }

        /// <summary>
        /// Stores the grid object, applies restrictions stored earlier, builds the proxy if media
        /// info is known, and shows any range set beforehand.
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

        void IArchivePanelEx.Deregister(IArchiveGridObjectEx mediaSource)
        {
        }

        void IArchivePanelEx.DeregisterSelected(IArchiveGridObjectEx mediaSource)
        {
        }

        /// <summary>
        /// This and the following interface members throw when called.
        /// </summary>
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

        void IArchivePanelEx.FinishedAviExport(Error error)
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

        private void cbTimeOffset_CheckedChanged(object sender, EventArgs e)
        {
            dtpDate.Enabled = cbTimeOffset.Checked;
            dtpTime.Enabled = cbTimeOffset.Checked;
        }

        /// <summary>
        /// nudSize is editable only for the custom entry at index 0; the other entries are fixed
        /// presets.
        /// </summary>
        private void cbSplit_CheckedChanged(object sender, EventArgs e)
        {
            ddlSize.Enabled = cbSplit.Checked;
            nudSize.Enabled = cbSplit.Checked && ddlSize.SelectedIndex == 0;
        }

        /// <summary>
        /// Writes the preset size in MiB through Text; NumericUpDown parses that text the next time
        /// Value is read. For example, index 1 yields 700, which SplitSize returns as 734,003,200
        /// bytes. Index 0 resets to 100 and makes the field editable.
        /// </summary>
        private void ddlSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            nudSize.Enabled = cbSplit.Checked && ddlSize.SelectedIndex == 0;

            switch (ddlSize.SelectedIndex)
            {
                case 0:
                    nudSize.Text = "100";
                    break;
                case 1:
                    nudSize.Text = "700";
                    break;
                case 2:
                    nudSize.Text = "4812";
                    break;
                case 3:
                    nudSize.Text = "8704";
                    break;
                case 4:
                    nudSize.Text = "25600";
                    break;
                case 5:
                    nudSize.Text = "51200";
                    break;
                default:
                    break;
            }
        }
    }
}
