/*
 * Presents a dialog in which the user marks a loop range, a start and a stop time, on one archive
 * recording, and passes that range to the embedded media controls panel as its export range. The
 * host supplies media info, restrictions, an initial time and optionally a user layer, and
 * registers the selected grid object through IArchivePanelEx. Once both media info and grid object
 * are known, a single proxy is built and the panel jumps to the initial time. Start and stop live
 * both in the label Tags, which the properties read, and in private fields, which setExportRange
 * checks. The two setters keep start below stop by moving the other end by 1000. Three buttons set
 * the start, set the stop, or snap both to the recording around the grid object's time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using log4net;

using global::SolneDor.IVS;
using global::SolneDor.IVS.Globals;
using global::SolneDor.IVS.Utils;
using global::SolneDor.IVS.Layers;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Keeps the form out of the designer toolbox. The form is both the dialog and the archive
    /// panel that a grid object registers with, so the host drives it through IArchivePanelEx.
    /// </summary>
    [ToolboxItem(false)]
    public class LoopDialog : System.Windows.Forms.Form, SolneDor.IVS.Globals.IArchivePanelEx
    {
        /// <summary>
        /// Log4net Logger
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Returned by getName and used as the form's Name in InitializeComponent.
        /// </summary>
        private const string _class = "LoopDialog";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel camPanel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bClose;

        /// <summary>
        /// Holds the single proxy, supplies SelectedTime to the start and stop buttons, and
        /// receives the export range.
        /// </summary>
        private MediaSourceControlsPanel mediaSourceControlsPanel1;
        private ToolTip toolTip1;
        private VistaButton2 bSelectRecording;
        private VistaButton2 bSelectStop;
        private VistaButton2 bSelectStart;
        private Label lStop;
        private Label label8;
        private Label lStart;
        private Label label3;

        /// <summary>
        /// Set by the MediaInfo setter. It is needed, together with _gridObject, before the proxy
        /// is built, and onFrameClick reads its ranges.
        /// </summary>
        private IArchiveMediaInfoEx _mediaInfo;
        /// <summary>
        /// Set only by RegisterSelected. setExportRange and SetRestrictions skip their grid work
        /// while it is null.
        /// </summary>
        private IArchiveGridObjectEx _gridObject;
        /// <summary>
        /// Built lazily by updateMediaSources and then kept for the life of the dialog.
        /// </summary>
        private IArchiveProxyEx _archiveProxy = null;

        public bool showTrackingData;
        public bool showTrackingRules;
        public bool showTrackingClassification;
        private VsDewarping _MyDewarpingOptions;
        private bool bWaitingForCamera = false;

        /// <summary>
        /// Virtual, so a derived form can report another name. The base returns the class constant.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        /// <summary>
        /// Outlives grid changes. SetRestrictions swaps it on the current grid, and
        /// RegisterSelected applies it to a newly selected grid.
        /// </summary>
        private List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();

        /// <summary>
        /// For all three times -1 means unset. _loopStart and _loopStop track the label Tags and
        /// are the values setExportRange tests.
        /// </summary>
        private long _initialTime = -1;
        private long _loopStart = -1;
        private long _loopStop = -1;
        /// <summary>
        /// Point.Empty here means no saved position.
        /// </summary>
        private Point _oldLocation = Point.Empty;

        public LoopDialog()
        {
            // The designer controls must exist first, because MyInitializeComponent restyles and
            // resizes the buttons it creates.
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// Only the designer container is disposed here. The base Form disposes the child controls
        /// it holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoopDialog));
            this.camPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bSelectRecording = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStop = new SolneDor.IVS.Utils.VistaButton2();
            this.bSelectStart = new SolneDor.IVS.Utils.VistaButton2();
            this.lStop = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lStart = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.bClose = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mediaSourceControlsPanel1 = new MediaSourceControlsPanel();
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
            this.groupBox1.Controls.Add(this.lStop);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lStart);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.mediaSourceControlsPanel1);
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
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Name = "bClose";
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // mediaSourceControlsPanel1
            // 
            resources.ApplyResources(this.mediaSourceControlsPanel1, "mediaSourceControlsPanel1");
            this.mediaSourceControlsPanel1.Name = "mediaSourceControlsPanel1";
            this.mediaSourceControlsPanel1.Synchronized = false;
            // 
            // LoopDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.camPanel);
            this.Name = LoopDialog._class;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Initialize

        /// <summary>
        /// Applies the shared archive button style over the designer values, then sizes the start
        /// and stop buttons to 27x27 with matching image size. The tooltips come from the localized
        /// string table.
        /// </summary>
        private void MyInitializeComponent()
        {
            ArchivePanelEx.applyStyle(bSelectStart);
            ArchivePanelEx.applyStyle(bSelectStop);
            ArchivePanelEx.applyStyle(bSelectRecording);

            bSelectStart.Size = new Size(27, 27);
            bSelectStart.ImageSize = bSelectStart.Size;

            bSelectStop.Size = new Size(24, 24);
            bSelectStop.Size = bSelectStart.Size;
            bSelectStop.ImageSize = bSelectStart.Size;

            this.toolTip1.SetToolTip(this.bSelectStart, Constants.GetString("Tooltip.ButtonFirst"));
            this.toolTip1.SetToolTip(this.bSelectStop, Constants.GetString("Tooltip.ButtonLast"));
            this.toolTip1.SetToolTip(this.bSelectRecording, Constants.GetString("Tooltip.ButtonRange"));
        }
        #endregion

        /// <summary>
        /// Called from the MediaInfo setter and from RegisterSelected, so whichever of the two
        /// arrives last creates the proxy. Every later call rebuilds the one-element source list
        /// and repeats the jump.
        /// </summary>
        private void updateMediaSources()
        {
            // The proxy is created once and only after both the media info and the grid object are
            // known. Later calls just refresh the panel with the same proxy.
            if (_archiveProxy == null && _gridObject != null && _mediaInfo != null)
            {
                _archiveProxy = new ArchiveProxyEx(_mediaInfo, _gridObject);
            }

            if (_archiveProxy != null)
            {
                List<IArchiveProxyEx> mediaSources = new List<IArchiveProxyEx>();
                mediaSources.Add(_archiveProxy);
                mediaSourceControlsPanel1.UpdateMediaSources(mediaSources);
                // Without a positive initial time, playback opens at the current time. InitialTime
                // must be set before MediaInfo, because that setter triggers this jump.
                _archiveProxy.Goto(GotoMode.Nearest, _initialTime > 0 ? _initialTime : TimeUtils.NowAsLong);
            }
        }

        #region IArchivePanel Members

        /// <summary>
        /// Puts the control in camPanel, the same container the Layer setter uses.
        /// </summary>
        public void AddImageControl(Control c)
        {
            camPanel.Controls.Add(c);
        }

        /// <summary>
        /// Write-only. Assigning it runs updateMediaSources, and so triggers the Goto once a grid
        /// object is registered.
        /// </summary>
        public IArchiveMediaInfoEx MediaInfo
        {
            set
            {
                _mediaInfo = value;
                updateMediaSources();
            }
        }

        /// <summary>
        /// Can be called before or after RegisterSelected, because restrictions stored earlier are
        /// applied there.
        /// </summary>
        public void SetRestrictions(IEnumerable<IArchiveRestriction> restrictions)
        {
            // The previous restrictions are removed from the grid object before the list is
            // replaced, so repeated calls do not stack them.
            if (_gridObject != null)
            {
                _restrictions.ForEach(r => _gridObject.RemoveRestriction(r));
            }
            _restrictions.Clear();
            // A null argument throws here from AddRange.
            _restrictions.AddRange(restrictions);

            if (_gridObject != null)
            {
                _restrictions.ForEach(r => _gridObject.AddRestriction(r));
            }
        }

        /// <summary>
        /// Binds the layer to this dialog as its extended archive panel and clears the plain panel,
        /// then hosts and shows it inside camPanel. A null value throws on the first assignment.
        /// </summary>
        public UserLayer Layer
        {
            set
            {
                value.ArchivePanel = null;
                value.ArchivePanelEx = this;
                value.ParentType = LayerParentType.User;

                camPanel.Controls.Add(value);
                // Closing the layer clicks the close button, so it ends the dialog the same way
                // the user would.
                value.CloseLayer = new EntityDelegate(layerClose);
                value.ContainerValid = true;
                value.LayerShow();
            }
        }

        /// <summary>
        /// Only stored. It takes effect on the next updateMediaSources call and is also what
        /// CurrentArchiveTime reports.
        /// </summary>
        public long InitialTime
        {
            set { _initialTime = value; }
        }

        /// <summary>
        /// The getter reads the label Tag rather than _loopStart, while the setter writes both.
        /// </summary>
        public long LoopStartTime
        {
            get
            {
                // A null Tag means "not set" and reads as -1. Both setters compare against this
                // value.
                if (lStart.Tag == null)
                    return -1;
                else
                    return (long)lStart.Tag;
            }
            set
            {
                _loopStart = value;
                lStart.Tag = value;

                // The first start set always lands here, because an unset stop reads as -1. The
                // stop is pushed to 1000 after the start, e.g. start 5000 gives stop 6000. Setting
                // the stop property re-enters its setter, but its start >= stop check is then
                // false, so the two setters never recurse further.
                if (LoopStopTime <= LoopStartTime)
                {
                    LoopStopTime = LoopStartTime + 1000;
                    _loopStop = LoopStartTime + 1000;
                }

                setExportRange();

                // Formatted with the current culture's short date and long time, after any
                // adjustment of the stop.
                DateTime _time = TimeUtils.LongToDateTime(LoopStartTime);
                lStart.Text = _time.ToShortDateString() + " " + _time.ToLongTimeString();
            }
        }
        /// <summary>
        /// Reads the stop from the label Tag, and -1 when none is set.
        /// </summary>
        public long LoopStopTime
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
                _loopStop = value;
                lStop.Tag = value;

                // This mirrors the start setter. If no start is set yet it reads -1, so a positive
                // stop leaves it unset. With start 5000, setting stop 4000 moves the start to
                // 3000.
                if (LoopStartTime >= LoopStopTime)
                {
                    LoopStartTime = LoopStopTime - 1000;
                    _loopStart = LoopStopTime - 1000;
                }

                setExportRange();

                DateTime _time = TimeUtils.LongToDateTime(LoopStopTime);
                lStop.Text = _time.ToShortDateString() + " " + _time.ToLongTimeString();
            }
        }

        /// <summary>
        /// Called by both time setters and by RegisterSelected, so a range chosen before a grid
        /// object arrives is pushed on registration.
        /// </summary>
        private void setExportRange()
        {
            // The range is pushed only once a grid object exists and both ends are positive, so -1
            // (unset) never reaches the export panel.
            if (_gridObject != null && _loopStart > 0 && _loopStop > 0)
            {
                // The range runs from the start to the stop, which the setters keep with start
                // below stop.
                mediaSourceControlsPanel1.SetExportRange(new Range(_loopStart, _loopStop));
            }
        }
        public VsDewarping MyDewarpingOptions
        {
            set { _MyDewarpingOptions = value; }
        }

        private int toNumber(String str)
        {
            // Null or empty text gives 0, and unparsable text gives -1. A real "-1" input cannot
            // be told apart from a failure.
            if ((str == (String)null) || (str == string.Empty))
            {
                return 0;
            }
            int i = 0;
            try
            {
                i = Int32.Parse(str);
            }
            catch (Exception)
            {
                return -1;
            }
            return i;
        }

        private bool isNumber(String str)
        {
            // Empty text counts as a valid number here, and negative values do not.
            if ((str == (String)null) || (str == string.Empty))
            {
                return true;
            }
            int i = 0;
            try
            {
                i = Int32.Parse(str);
            }
            catch (Exception)
            {
                return false;
            }
            return i >= 0;
        }

        /// <summary>
        /// Given to the layer as CloseLayer. PerformClick runs bClose_Click, which sets
        /// DialogResult to OK and closes the form.
        /// </summary>
        private void layerClose(IEntity entity)
        {
            this.bClose.PerformClick();
        }

        /// <summary>
        /// Takes the panel's selected time as the new start. A start at or past the stop pushes the
        /// stop 1000 later.
        /// </summary>
        protected void onFirstClick(object sender, EventArgs args)
        {
            this.LoopStartTime = mediaSourceControlsPanel1.SelectedTime;
        }

        /// <summary>
        /// Takes the panel's selected time as the new stop. A stop at or before the start pulls the
        /// start 1000 earlier.
        /// </summary>
        protected void onLastClick(object sender, EventArgs args)
        {
            this.LoopStopTime = mediaSourceControlsPanel1.SelectedTime;
        }

        /// <summary>
        /// Requires a registered grid object and media info, because both are dereferenced without
        /// a null check. Restrictions on the grid narrow the ranges that are queried.
        /// </summary>
        protected void onFrameClick(object sender, EventArgs args)
        {
            List<Range> ranges;
            // Alarm ranges are tried first. Normal ranges are used only when no alarm recording
            // covers the current time. If neither covers it, the start and stop stay unchanged.
            if (_gridObject.HasRestrictions)
            {
                ranges = _mediaInfo.GetAlarmRanges(_gridObject.Restrictions);
            }
            else
            {
                ranges = _mediaInfo.GetAlarmRanges();
            }
            // The IsRecording flag on the returned range decides which branch applies.
            Range currentRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
            DateTime current = TimeUtils.LongToDateTime(_gridObject.Time);
            current.ToString("hh:mm:ss:fff");
            DateTime currentRangeStop = TimeUtils.LongToDateTime(currentRange.Stop);
            currentRangeStop.ToString("hh:mm:ss:fff");
            if (currentRange.IsRecording)
            {
                // The start is set before the stop. A new start at or past the old stop first
                // drags the stop along, and the next line then overwrites it with the range end.
                this.LoopStartTime = currentRange.Start;
                this.LoopStopTime = currentRange.Stop;
            }
            else
            {
                if (_gridObject.HasRestrictions)
                {
                    ranges = _mediaInfo.GetNormalRanges(_gridObject.Restrictions);
                }
                else
                {
                    ranges = _mediaInfo.GetNormalRanges();
                }
                currentRange = ArchiveControllerEx.GetRange(ranges, _gridObject.Time);
                if (currentRange.IsRecording)
                {
                    this.LoopStartTime = currentRange.Start;
                    this.LoopStopTime = currentRange.Stop;
                }
            }
        }

        private void DisplayWaitingForCamera(bool waiting)
        {
            if (waiting == true)
            {
                this.bWaitingForCamera = true;
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.bWaitingForCamera = false;
            }
        }

        /// <summary>
        /// The base call runs first, so VisibleChanged subscribers are notified before the position
        /// is restored.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                // Point.Empty marks "no saved position", so a dialog hidden at exactly (0,0) is
                // not moved back when it is shown again.
                if (_oldLocation != Point.Empty)
                {
                    this.Location = _oldLocation;
                    _oldLocation = Point.Empty;
                }
            }
            else
            {
                // The location is remembered while hidden so the next show restores where the user
                // left it.
                _oldLocation = this.Location;
            }
        }

        #endregion

        #region IArchivePanelEx Members

        /// <summary>
        /// Reports the stored initial time, not the live playback position.
        /// </summary>
        long IArchivePanelEx.CurrentArchiveTime
        {
            // Returns -1 until InitialTime has been set.
            get { return _initialTime; }
        }

        void IArchivePanelEx.FinishedAviExport(Error error)
        {

        }

        void IArchivePanelEx.Register(IArchiveGridObjectEx gridObject)
        {

        }

        /// <summary>
        /// Stores the grid object, applies restrictions set earlier, builds the proxy if media info
        /// is present, and pushes any loop range already chosen.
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

        private void bClose_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult is Cancel, but this handler sets OK, so closing
            // through it reports OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
