using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// AVI export of the old archive player (ArchivePanel.ShowAviDialog), the counterpart of
    /// ImageExportDialog: the camera's layer is shown in the dialog and registers its tile here as
    /// with an archive panel; the time bar shows the camera's ranges (_aRanges, _nRanges) and the
    /// export span, marked with the first, last and recording buttons. Export hands the span, file
    /// name, frame rate and layerSize to the registered camera (IArchiveCamera.StartExportAvi),
    /// which reports the end through FinishedAviExport; pressing it again aborts the export.
    /// </summary>
    [ToolboxItem(false)]
    public class AviExportDialog : Form, IArchivePanel, IArchivePanel2
    {
        private const string _class = "AviExportDialog";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Panel camPanel;
        private Panel buttonPanel;
        private TimeControl timeControl1;
        private Label lStart;
        private Label lStop;
        private TextBox tbFilename;
        private Button bSelectFile;
        private NumericUpDown nudFramerate;
        private Button bExport;
        private Button bClose;
        private SaveFileDialog saveFileDialog1;

        private IArchiveCamera _cam;
        private UserLayer _layer;
        private Point _oldLocation = Point.Empty;

        internal ArchivePanel _realPanel;
        internal IList<Range> _aRanges;
        internal IList<Range> _nRanges;
        /// <summary> The size of the exported pictures (the tile's picture size). </summary>
        internal Size layerSize;
        protected internal bool _exportInProgress;

        public AviExportDialog()
        {
            InitializeComponent();
            timeControl1.ArchivePanel = this;
            timeControl1.Init();
            ExportRangeControl range = new ExportRangeControl();
            range.Dock = DockStyle.Fill;
            range.OnFirstImageClick = new EventHandler(onFirstClick);
            range.OnLastImageClick = new EventHandler(onLastClick);
            range.OnRecordingClick = new EventHandler(onFrameClick);
            buttonPanel.Controls.Add(range);
            tbFilename.Text = Configuration.Conf.AviPathName;
        }

        private void InitializeComponent()
        {
            camPanel = new Panel();
            buttonPanel = new Panel();
            timeControl1 = new TimeControl();
            lStart = new Label();
            lStop = new Label();
            tbFilename = new TextBox();
            bSelectFile = new Button();
            nudFramerate = new NumericUpDown();
            bExport = new Button();
            bClose = new Button();
            saveFileDialog1 = new SaveFileDialog();
            SuspendLayout();

            camPanel.Location = new Point(8, 8);
            camPanel.Size = new Size(352, 288);
            buttonPanel.Location = new Point(368, 8);
            buttonPanel.Size = new Size(28, 80);
            timeControl1.Location = new Point(8, 304);
            timeControl1.Size = new Size(388, 48);
            timeControl1.Name = "timeControl1";
            lStart.Location = new Point(8, 358);
            lStart.Size = new Size(190, 16);
            lStop.Location = new Point(206, 358);
            lStop.Size = new Size(190, 16);
            tbFilename.Location = new Point(8, 380);
            tbFilename.Width = 352;
            bSelectFile.Text = "...";
            bSelectFile.Location = new Point(366, 378);
            bSelectFile.Size = new Size(30, 23);
            bSelectFile.Click += bSelectFile_Click;
            nudFramerate.Minimum = 1;
            nudFramerate.Maximum = 30;
            nudFramerate.Value = 5;
            nudFramerate.Location = new Point(8, 408);
            nudFramerate.Width = 60;
            bExport.Name = "bExport";
            bExport.Text = Constants.GetString("AviExport.Start");
            bExport.Location = new Point(240, 436);
            bExport.Click += bExport_Click;
            bClose.Name = "bClose";
            bClose.Text = "Cancel";
            bClose.DialogResult = DialogResult.Cancel;
            bClose.Location = new Point(321, 436);
            saveFileDialog1.DefaultExt = "avi";
            saveFileDialog1.Filter = "AVI|*.avi";

            Controls.AddRange(new Control[] { camPanel, buttonPanel, timeControl1, lStart, lStop, tbFilename, bSelectFile, nudFramerate, bExport, bClose });
            CancelButton = bClose;
            ClientSize = new Size(404, 468);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Name = _class;
            Text = "AviExportDialog.Text";
            ResumeLayout(false);
        }

        #region Properties

        /// <summary>
        /// Shows the camera's layer in the dialog, bound to this dialog as its archive panel.
        /// Closing the layer closes the dialog.
        /// </summary>
        internal UserLayer layer
        {
            set
            {
                value.ArchivePanelEx = null;
                value.ArchivePanel = (IArchivePanel)this;
                value.ParentType = LayerParentType.Dialog;
                camPanel.Controls.Add(value);
                value.CloseLayer = new EntityDelegate(layerClose);
                ((ILayer)value).ContainerValid = true;
                ((ILayer)value).LayerShow();
                _layer = value;
            }
        }

        /// <summary> Every new time also shows twenty minutes around it. </summary>
        internal long initialTime
        {
            set
            {
                timeControl1.Time = value;
                timeControl1.DisplayRange = 1200000;
            }
        }

        internal long startTime
        {
            get { return timeControl1.ExportStart; }
            set
            {
                timeControl1.ExportStart = value;
                DateTime t = TimeUtils.LongToDateTime(value);
                lStart.Text = t.ToShortDateString() + " " + t.ToLongTimeString();
            }
        }

        internal long stopTime
        {
            get { return timeControl1.ExportStop; }
            set
            {
                timeControl1.ExportStop = value;
                DateTime t = TimeUtils.LongToDateTime(value);
                lStop.Text = t.ToShortDateString() + " " + t.ToLongTimeString();
            }
        }

        internal string fileName
        {
            get { return tbFilename.Text.Trim(); }
            set { tbFilename.Text = value; }
        }

        internal int framerate
        {
            get { return (int)nudFramerate.Value; }
            set { nudFramerate.Value = Math.Max(nudFramerate.Minimum, Math.Min(nudFramerate.Maximum, value)); }
        }

        #endregion

        #region Export

        /// <summary> Starts the export at the registered camera, or aborts a running one. </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            if (_exportInProgress)
            {
                FinishedAviExport(new Error(ErrorCode.ClientAviExportAborted));
                return;
            }
            if (_cam == null)
            {
                Utilities.ShowInfo(Constants.GetString("Error.NoSelectionMsg"), Constants.GetString("Error.NoSelectionDesc"));
                return;
            }
            if (fileName.Length == 0 || startTime < 0 || stopTime <= startTime)
            {
                Utilities.ShowInfo(Constants.GetString("AviExport.ErrorMsg"), Constants.GetString("ImageExport.RangeEmpty"));
                return;
            }
            Configuration.Conf.AviPathName = fileName;
            _exportInProgress = true;
            enableControls(false);
            _cam.StartExportAvi(Handle, startTime, stopTime, fileName, framerate, layerSize.Width, layerSize.Height);
        }

        /// <summary>
        /// The end of the export: a running export that ends with an error (such as the user's
        /// cancel) is aborted at the camera. Success is reported; other errors than the cancel are
        /// shown.
        /// </summary>
        public void FinishedAviExport(Error error)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<Error>(FinishedAviExport), error);
                return;
            }
            _log.Info("[" + _class + ".FinishedAviExport] " + error);
            bool wasRunning = _exportInProgress;
            _exportInProgress = false;
            enableControls(true);
            if (wasRunning && error != Error.OK && _cam != null)
                _cam.AbortExportAvi();

            if (error == Error.OK)
                Utilities.ShowInfo(Constants.GetString("AviExport.ErrorOKMsg"), fileName);
            else if ((int)error.Code != (int)ErrorCode.ClientAviExportAborted)
                Utilities.ShowError(Constants.GetString("AviExport.ErrorMsg"), error, "");
        }

        private void enableControls(bool b)
        {
            bExport.Text = b ? Constants.GetString("AviExport.Start") : Constants.GetString("AviExport.Cancel");
            buttonPanel.Enabled = b;
            timeControl1.Enabled = b;
            tbFilename.Enabled = b;
            bSelectFile.Enabled = b;
            nudFramerate.Enabled = b;
        }

        /// <summary> Aborts a running export; the dialog is closed by its owner. </summary>
        public void MyDispose()
        {
            if (_exportInProgress)
            {
                _exportInProgress = false;
                if (_cam != null)
                    _cam.AbortExportAvi();
            }
        }

        private void bSelectFile_Click(object sender, EventArgs e)
        {
            saveFileDialog1.FileName = fileName;
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                fileName = saveFileDialog1.FileName;
        }

        #endregion

        #region Events

        /// <summary> The span starts at the bar's time; a stop not after it moves 1000 past it. </summary>
        protected void onFirstClick(object sender, EventArgs args)
        {
            startTime = timeControl1.Time;
            if (stopTime <= startTime)
                stopTime = startTime + 1000;
        }

        protected void onLastClick(object sender, EventArgs args)
        {
            stopTime = timeControl1.Time;
            if (startTime >= stopTime)
                startTime = stopTime - 1000;
        }

        /// <summary> The whole recording under the bar's time, alarm recordings first. </summary>
        protected void onFrameClick(object sender, EventArgs args)
        {
            long ts = timeControl1.Time;
            foreach (IList<Range> ranges in new[] { _aRanges, _nRanges })
            {
                if (ranges == null)
                    continue;
                foreach (Range r in ranges)
                {
                    if (r.Start <= ts && r.Stop >= ts)
                    {
                        startTime = r.Start;
                        stopTime = r.Stop;
                        return;
                    }
                }
            }
        }

        private void layerClose(IEntity entity)
        {
            bClose.PerformClick();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                if (_layer != null)
                    ((ILayer)_layer).LayerShow();
                if (_oldLocation != Point.Empty)
                {
                    Location = _oldLocation;
                    _oldLocation = Point.Empty;
                }
            }
            else
            {
                if (_layer != null)
                    ((ILayer)_layer).LayerHide();
                _oldLocation = Location;
            }
        }

        #endregion

        #region IArchivePanel, IArchivePanel2

        public IArchiveCamera SelectedCamera
        {
            get { return _cam; }
        }

        /// <summary> Only the first camera is kept; it is moved to the bar's time. </summary>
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

        public Error Deregister(IArchiveCamera cam)
        {
            return Error.OK;
        }

        public Error RegisterSelected(IArchiveCamera cam)
        {
            return Error.OK;
        }

        public Error DeregisterSelected(IArchiveCamera cam)
        {
            if (_cam == null)
                Register(cam);
            return Error.OK;
        }

        /// <summary> The time comes from the bar only; a camera's report is not taken. </summary>
        public long Time
        {
            get { return timeControl1.Time; }
            set { }
        }

        public void SetTimeFromTimeCtrl(long time)
        {
            if (_cam != null)
                _cam.Goto(GotoMode.Nearest, time);
        }

        public IList<Range> GetAlarmRanges(long id)
        {
            return _aRanges;
        }

        public IList<Range> GetNormalRanges(long id)
        {
            return _nRanges;
        }

        public Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo content)
        {
            return Error.OK;
        }

        public Error CameraStopped(IArchiveCamera cam)
        {
            return Error.OK;
        }

        /// <summary> The player's ranges decide; without the player the whole time counts as recorded. </summary>
        public Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording)
        {
            if (_realPanel != null)
                return _realPanel.GetRange(cam, time, ref start, ref stop, ref recording);
            start = -1;
            stop = long.MaxValue;
            recording = true;
            return Error.Unknown;
        }

        public void ShowAviDialog(Guid installationID, long cameraID, int width, int height)
        {
        }

        public void ShowImageExportDialog(Guid installationID, long cameraID, long mmdbID)
        {
        }

        public void UpdateTimeRange(Guid installationID, long cameraID)
        {
        }

        public Control Control
        {
            get { return this; }
        }

        #endregion
    }
}
