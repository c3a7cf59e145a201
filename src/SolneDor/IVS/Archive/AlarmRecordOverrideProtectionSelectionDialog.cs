/*
 * Modal dialog in which the user chooses an export start and stop time on one archive recording,
 * with a camera layer in camPanel and a MediaSourceControlsPanel for moving through time. The
 * caller supplies media info, a layer, an optional initial time and restrictions, and the host
 * hands over the grid object through RegisterSelected, after which the archive proxy is built and
 * moved to the initial time. The start and stop buttons copy the panel's selected time, and the
 * range button picks a whole alarm or normal recording around the grid object's time. Start and
 * stop live in the Tag of their labels and are kept at least 1000 units apart, and every change is
 * sent on to the panel as its export range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using System.Reflection;

using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Archive
{
    [System.ComponentModel.ToolboxItem(false)]
    public class AlarmRecordOverrideProtectionSelectionDialog : Form, SolneDor.IVS.Globals.IArchivePanelEx
    {

        #region initialization
        private const string _class = "AviExportDialogEx";

		/// <summary>
		/// Returns the _class constant; subclasses can override it to report a different name.
		/// </summary>
		protected virtual string getName(){
			return _class;
		}

        private static readonly ILog _log = LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The media info and grid object may arrive in either order; the proxy is built from both
        /// only once both are present.
        /// </summary>
        private IArchiveMediaInfoEx _mediaInfo;
        private IArchiveGridObjectEx _gridObject;
        private IArchiveProxyEx _archiveProxy;
        /// <summary>
        /// Restrictions are kept here so they can be applied to a grid object that is registered
        /// later.
        /// </summary>
        private List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();

        private bool _alreadyLoaded;
        /// <summary>
        /// -1 means no initial time has been given, and updateMediaSources then uses the current
        /// time instead.
        /// </summary>
        private long _initialTime = -1;
        private UserLayer _layer;
        /// <summary>
        /// Copies of the label Tags. setExportRange reads these fields, so they must be kept in
        /// step with the Tags.
        /// </summary>
        private long _exportStart = -1;
        private long _exportStop = -1;

        protected Panel camPanel;
        private System.ComponentModel.IContainer components;
        private Button bClose;
        private Label label3;
        protected GroupBox groupBox1;
        private Label label8;
        private Label lStart;
        private Label lStop;
        private Button bSelectTime;
        /// <summary>
        /// Point.Empty marks "no saved location", so a dialog hidden at exactly 0,0 is not moved
        /// back when shown again.
        /// </summary>
        private Point _oldLocation = Point.Empty;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private MediaSourceControlsPanel mediaSourceControlsPanel1;
        private VistaButton2 bSelectStart;
        private VistaButton2 bSelectStop;
        private VistaButton2 bSelectRecording;
        private ToolTip toolTip1;
        private bool _firstTimeActivated = true;
        /// <summary>
        /// MyInitializeComponent must run after InitializeComponent, because it styles and sizes
        /// buttons that InitializeComponent creates.
        /// </summary>
        public AlarmRecordOverrideProtectionSelectionDialog()
        {
            this.InitializeComponent();
            this.MyInitializeComponent();

            this.Load += new EventHandler(onLoadCallback);
        }

        private void onLoadCallback(object sender, EventArgs args)
        {
            if (_alreadyLoaded)
            {
                return;
            }
            _alreadyLoaded = true;
        }

        /// <summary>
        /// The stop button first gets 24x24 and is then set to the start button's 27x27, so both
        /// edge buttons end up the same size.
        /// </summary>
        private void MyInitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageExportDialog));

            ArchivePanelEx.applyStyle(bSelectStart);
            ArchivePanelEx.applyStyle(bSelectStop);
            ArchivePanelEx.applyStyle(bSelectRecording);


            this.bSelectStart.Size = new System.Drawing.Size(27, 27);
            bSelectStart.ImageSize = bSelectStart.Size;
            this.bSelectStop.Size = new System.Drawing.Size(24, 24);
            this.bSelectStop.Size = bSelectStart.Size;
            this.bSelectStop.ImageSize = this.bSelectStart.Size;

            this.toolTip1.SetToolTip(this.bSelectStart, Constants.GetString("Tooltip.ButtonFirst"));
            this.toolTip1.SetToolTip(this.bSelectStop, Constants.GetString("Tooltip.ButtonLast"));
            this.toolTip1.SetToolTip(this.bSelectRecording, Constants.GetString("Tooltip.ButtonRange"));

        }

        /// <summary>
        /// The proxy is created only once; a later MediaInfo assignment reuses it. The panel gets a
        /// one-element list, and the proxy jumps to the frame nearest _initialTime if that is
        /// positive, or to the current time otherwise.
        /// </summary>
        private void updateMediaSources()
        {
            if (_archiveProxy == null && _gridObject != null && _mediaInfo != null)
            {
                _archiveProxy = new ArchiveProxyEx(_mediaInfo, _gridObject);
            }
            if (_archiveProxy != null)
            {
                List<IArchiveProxyEx> proxyList = new List<IArchiveProxyEx>();
                proxyList.Add(_archiveProxy);
                mediaSourceControlsPanel1.UpdateMediaSources(proxyList);
                long time0 = _initialTime > 0 ? _initialTime : TimeUtils.NowAsLong;
                ((IArchiveGridObjectEx)_archiveProxy).Goto(GotoMode.Nearest, time0);
            }
        }

        /// <summary>
        /// Assigning this after RegisterSelected builds the proxy at once; assigning it before only
        /// stores the value.
        /// </summary>
        public IArchiveMediaInfoEx MediaInfo
        {
            set
            {
                _mediaInfo = value;
                this.updateMediaSources();
            }
        }

        /// <summary>
        /// Takes the old restrictions off the grid object before replacing the list, so none are
        /// left behind. If no grid object is registered yet, the new list waits for
        /// RegisterSelected.
        /// </summary>
        public void SetRestrictions(IEnumerable<IArchiveRestriction> restrictions) {
            if (_gridObject != null) {
                _restrictions.ForEach(r => _gridObject.RemoveRestriction(r)); 
            }
            _restrictions.Clear();
            _restrictions.AddRange(restrictions);
            if (_gridObject != null) {
                _restrictions.ForEach(r => _gridObject.AddRestriction(r)); 
            }
        }

        /// <summary>
        /// Hosts the layer inside camPanel as a dialog child, points its panel back-reference at
        /// this dialog, and routes its close request to the Cancel button.
        /// </summary>
        public UserLayer Layer
        {
            set
            {
                value.ArchivePanel = null;
                value.ArchivePanelEx = this;
                value.ParentType = LayerParentType.Dialog;
                this.camPanel.Controls.Add(value);
                value.CloseLayer = this.layerClose;
                value.ContainerValid = true;
                value.LayerShow();
                _layer = value;
            }
        }

        public long InitialTime
        {
            set { _initialTime = value; }
        }

        /// <summary>
        /// The Tag holds a boxed long, and null means unset, returned as -1. If the stop time would
        /// not end after the start, the setter pushes it to start + 1000. For example, setting
        /// start 5000 with no stop gives stop 6000. The nested stop setter then finds start &lt;
        /// stop and does not call back, so there is no recursion loop.
        /// </summary>
        public long ExportStartTime
        {
            get
            {
                if (lStart.Tag == null)
                {
                    return -1;
                }
                else
                {
                    return (long)lStart.Tag;
                }
            }
            set
            {
                _exportStart = value;
                lStart.Tag = value;
                if (this.ExportStopTime <= this.ExportStartTime)
                {
                    this.ExportStopTime = this.ExportStartTime + 1000;
                    _exportStop = ExportStartTime + 1000;
                }
                this.setExportRange();
                DateTime time = TimeUtils.LongToDateTime(this.ExportStartTime);
                lStart.Text = time.ToShortDateString() + " " + time.ToLongTimeString();
            }
        }

        /// <summary>
        /// Mirrors ExportStartTime: if the start would not come before the stop, it is pulled back
        /// to stop - 1000.
        /// </summary>
        public long ExportStopTime
        {
            get
            {
                if (lStop.Tag == null)
                {
                    return -1;
                }
                else
                {
                    return (long)lStop.Tag;
                }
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
                this.setExportRange();
                DateTime time = TimeUtils.LongToDateTime(this.ExportStopTime);
                lStop.Text = time.ToShortDateString() + " " + time.ToLongTimeString();
            }
        }

        /// <summary>
        /// Does nothing until a grid object is registered and both bounds are positive, so a bound
        /// that is still -1 never reaches the panel.
        /// </summary>
        private void setExportRange()
        {
            if (_gridObject != null && _exportStart > 0 && _exportStop > 0)
            {
                this.mediaSourceControlsPanel1.SetExportRange(
                    new Range(_exportStart, _exportStop));
            }
        }

        #endregion


        #region protected members

        protected void onFirstClick(object sender, EventArgs args)
        {
            this.ExportStartTime = this.mediaSourceControlsPanel1.SelectedTime;
        }

        protected void onLastClick(object sender, EventArgs args)
        {
            this.ExportStopTime = this.mediaSourceControlsPanel1.SelectedTime;
        }

        /// <summary>
        /// Needs a registered grid object and media info. It asks ArchiveControllerEx.GetRange for
        /// the alarm range at the grid object's current time, honouring any restrictions, and uses
        /// it if that range is a recording. Otherwise it tries the normal ranges the same way. If
        /// neither is a recording, start and stop stay unchanged.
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
            // Setting the start first can move the stop to start + 1000 for a moment; the next
            // line then overwrites it with the real stop.
            Range chosenRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
            if (chosenRange.IsRecording)
            {
                this.ExportStartTime = chosenRange.Start;
                this.ExportStopTime = chosenRange.Stop;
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
            chosenRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
            if (chosenRange.IsRecording)
            {
                this.ExportStartTime = chosenRange.Start;
                this.ExportStopTime = chosenRange.Stop;
                return;
            }
            
        }

        /// <summary>
        /// Closing the layer acts like the Cancel button, so the dialog ends with
        /// DialogResult.Cancel.
        /// </summary>
        private void layerClose(IEntity entity)
        {
            this.bClose.PerformClick();
        }

        /// <summary>
        /// Shows and hides the layer together with the dialog. It also keeps the dialog's position
        /// across a hide and show by saving the location on hide and restoring it once on show.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                if (_layer != null)
                {
                    _layer.LayerShow();
                }
                if (_oldLocation != Point.Empty)
                {
                    this.Location = _oldLocation;
                    _oldLocation = Point.Empty;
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
        /// Only clears the first-activation flag on the first activation; no other work depends on
        /// it here.
        /// </summary>
        private void ImageExportDialog_Activated(object sender, EventArgs e)
        {
            if (_firstTimeActivated)
            {
                _firstTimeActivated = false;

            }
        }

        #endregion

        #region implementing SolneDor.IVS.Globals.IArchivePanelEx

        long SolneDor.IVS.Globals.IArchivePanelEx.CurrentArchiveTime
        {
            // Returns -1 if no initial time was set.
            get { return _initialTime; }
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.Register(IArchiveGridObjectEx gridObject)
        {
            // does nothing. this is a modal dialog.
        }

        /// <summary>
        /// Stores the grid object, applies any restrictions set earlier, builds the proxy if media
        /// info is already present, then sends the current export range to the panel.
        /// </summary>
        void SolneDor.IVS.Globals.IArchivePanelEx.RegisterSelected(IArchiveGridObjectEx gridObject)
        {
            _gridObject = gridObject;
            if ( _restrictions != null && _restrictions.Count > 0) {
                _restrictions.ForEach(r => gridObject.AddRestriction(r));
            }
            this.updateMediaSources();
            this.setExportRange();
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.Deregister(IArchiveGridObjectEx mediaSource)
        {
            // does nothing. this is a modal dialog.
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.DeregisterSelected(IArchiveGridObjectEx mediaSource)
        {
            // does nothing. this is a modal dialog.
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.PositionChanged(IArchiveGridObjectEx mediaSource)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        IArchiveGridObjectEx SolneDor.IVS.Globals.IArchivePanelEx.Selected
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.UpdateTimeRange()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.ShowAviDialog(IArchiveGridObjectEx mediaSourc, 
            int width, int height, bool showTrackingData, bool showTrackingRules, 
            bool showTrackingClassification, VsDewarping MyDewarpingOptions)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx mediaSourc, long mmdbID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.FinishedAviExport(Error error)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void SolneDor.IVS.Globals.IArchivePanelEx.ShowImageExportDialog(bool localExport, IArchiveGridObjectEx mediaSourc, long mmdbID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// bSelectTime returns DialogResult.OK and bClose returns Cancel. Through AcceptButton and
        /// CancelButton, Enter and Escape trigger the same results. The three edge buttons call
        /// onFirstClick, onLastClick and onFrameClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmRecordOverrideProtectionSelectionDialog));
            this.camPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bSelectRecording = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStop = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStart = new SolneDor.IVS.Utils.VistaButton2();
            this.lStop = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.bSelectTime = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mediaSourceControlsPanel1 = new SolneDor.IVS.Archive.MediaSourceControlsPanel();
            this.groupBox1.SuspendLayout();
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
            this.bSelectRecording.Image = Resource2.solnedor_archiv_autodetect;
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
            this.bSelectStop.Image = Resource2.solnedor_archiv_stopbereich;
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
            this.bSelectStart.Image = Resource2.solnedor_archiv_startbereich;
            this.bSelectStart.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bSelectStart.ImageSize = new System.Drawing.Size(27, 27);
            this.bSelectStart.InnerStroke = false;
            resources.ApplyResources(this.bSelectStart, "bSelectStart");
            this.bSelectStart.Name = "bSelectStart";
            this.bSelectStart.OuterStroke = true;
            this.bSelectStart.Click += new System.EventHandler(this.onFirstClick);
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
            // bSelectTime
            // 
            resources.ApplyResources(this.bSelectTime, "bSelectTime");
			this.bSelectTime.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bSelectTime.Name = "bSelectTime";
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
			this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bClose.Name = "bClose";
            // 
            // mediaSourceControlsPanel1
            // 
            resources.ApplyResources(this.mediaSourceControlsPanel1, "mediaSourceControlsPanel1");
            this.mediaSourceControlsPanel1.Name = "mediaSourceControlsPanel1";
            this.mediaSourceControlsPanel1.Synchronized = false;
            // 
            // AlarmRecordOverrideProtectionSelectionDialog
            // 
            this.AcceptButton = this.bSelectTime;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.bClose;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bSelectTime);
            this.Controls.Add(this.camPanel);
            this.Name = "AlarmRecordOverrideProtectionSelectionDialog";
            this.Activated += new System.EventHandler(this.ImageExportDialog_Activated);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
    }
}
