/*
 * Shows a modal progress dialog while ManualExporter runs an export on a background thread. The
 * worker passes ManualExportState snapshots to SetExportState, which moves to the UI thread and
 * picks one of three renderers by phase. Each renderer fills the labels and maps its progress onto
 * the bar, whose range is 0 to 1000. When data goes to the client, preparation fills the first
 * quarter of the bar and download fills the rest; a server-side export uses the whole bar. Stop
 * and Cancel stop the exporter and close the dialog with Cancel, while closeDialog closes it with
 * OK.
 */
using SolneDor.IVS.Globals;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    internal class ManualExportDialog : DefaultForm
    {
        /// <summary>
        /// Percentage of the bar given to the preparation phase when data is transferred to the
        /// client; the transfer phase fills the remaining 75 percent.
        /// </summary>
        private const float PROGRESS = 25f;
        private ManualExporter _exporter;
        /// <summary>
        /// Signature for a callback that returns an Error and outputs extra bytes for one video
        /// source and a from/to range.
        /// </summary>
        public delegate Error GetAdditionalDataHandler(long videoSourceID, long from, long to, out byte[] additionalData);
        private GetAdditionalDataHandler getAdditionalData;
        
        public ManualExportDialog(ManualExporter exporter)
        {
            InitializeComponent();
            _exporter = exporter;
        }

        /// <summary>
        /// Called from the export thread, so it re-posts itself to the UI thread first; setting
        /// DialogResult on the modal form closes it, which lets Utilities.ShowDialog return in
        /// ManualExporter.StartExport.
        /// </summary>
        internal void closeDialog()
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new MethodInvoker(closeDialog));
                return;
            }

            this.Cursor = Cursors.Default;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only PREPARING and TRANSFERING are drawn for client transfers; any other state value
        /// only sets the wait cursor. Server-side exports always use the server renderer, whatever
        /// the state.
        /// </summary>
        internal void SetExportState(ManualExportState state)
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new Action<ManualExportState>(SetExportState), new object[] { state });
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            if (state.TransferToClient)
            {
                if (state.State == ManualExportState.PREPARING)
                {
                    setExportStatePreparing(state);
                }
                else if (state.State == ManualExportState.TRANSFERING)
                {
                    setExportStateTransfering(state);
                }
            }
            else
            {
                setExportStateServerExport(state);
            }
        }

        /// <summary>
        /// Example: 2 GiB of 8 GiB transferred gives 0.25, then 25 + 75 * 0.25 = 43.75 percent,
        /// then 0.4375 of the 0..1000 bar, which rounds to 438.
        /// </summary>
        private void setExportStateTransfering(ManualExportState state)
        {
            string message = Constants.GetString("Export.TransmittingData");
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lMessage.Text = message;
            if (state.CameraCount == 1)
                message = state.CurrentCameraName;
            else
                message = state.CurrentCameraName + " " + string.Format(Constants.GetString("Export.CameraMulti"), state.CurrentCameraIndex + 1, state.CameraCount);
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lCamera.Text = message;
            message = Constants.GetString("Export.TransmittedData");
            if (!string.Equals(lData.Text, message, StringComparison.Ordinal))
                lDataLabel.Text = message;
            // Byte counts are divided by 2^30 so both values are shown in gigabytes.
            message = string.Format(Constants.GetString("Export.TransmittedDataFormat"), 
                (float)state.DataTransferred / 1073741824f, 
                (float)state.DataTransferTotalSize / 1073741824f,
                CommonStrings.GigaByteAbbr);
            if (!string.Equals(lData.Text, message, StringComparison.Ordinal))
                lData.Text = message;
            // Runs only after some bytes have arrived, so the speed used as a divisor below is
            // never zero.
            if (state.DataTransferred > 0)
            {
                message = Constants.GetString("Export.Remainder");
                if (!string.Equals(lData.Text, message, StringComparison.Ordinal))
                    lDurationLabel.Text = message;
                // Speed is the average since DataTransferStarted; example: 2 GiB in 100 s with 6
                // GiB left gives 300 s, shown as 0 hours and 5 minutes. Minutes show at least 1,
                // so the last minute never reads 0.
                double passedSeconds = (DateTime.Now - state.DataTransferStarted).TotalSeconds;
                double speed = state.DataTransferred / passedSeconds;
                long remaining = state.DataTransferTotalSize - state.DataTransferred;
                double secondsRemaining = remaining / speed;
                TimeSpan rem = new TimeSpan(0, 0, (int)secondsRemaining);
                message = string.Format(Constants.GetString("Export.RemainderFormat"), (int)rem.TotalHours, Math.Max(1, rem.Minutes));
                if (!string.Equals(lDuration.Text, message, StringComparison.Ordinal))
                    lDuration.Text = message;
            }
            int min = waitProgressBar.Minimum;
            int max = waitProgressBar.Maximum;
            float newProgress = (float)state.DataTransferred / (float)state.DataTransferTotalSize;
            newProgress = PROGRESS + (100 - PROGRESS) * newProgress;
            newProgress = (newProgress / 100);
            // The result is clamped to the bar range because ProgressBar.Value throws outside
            // Minimum..Maximum.
            int safeCopyValue = min + (int)Math.Round(newProgress * (max - min));
            if (safeCopyValue < min)
                safeCopyValue = min;
            if (safeCopyValue > max)
                safeCopyValue = max;
            waitProgressBar.Value = safeCopyValue;
        }

        /// <summary>
        /// CameraProgress is 0..100 for the current camera. Example with 4 cameras at index 1 and
        /// 50 percent: (100 + 50) / 4 = 37.5 overall, times 25 / 10000 gives 0.09375, which is 94
        /// of 1000.
        /// </summary>
        private void setExportStatePreparing(ManualExportState state)
        {
            string message = Constants.GetString("Export.PreparingData");
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lMessage.Text = message;
            if (state.CameraCount == 1)
                message = state.CurrentCameraName;
            else
                message = state.CurrentCameraName + " " + string.Format(Constants.GetString("Export.CameraMulti"), state.CurrentCameraIndex + 1, state.CameraCount);
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lCamera.Text = message;
            message = string.Format("{0:N2} {1}", (float)state.DataProcessed / 1073741824f, CommonStrings.GigaByteAbbr);
            if (!string.Equals(lData.Text, message, StringComparison.Ordinal))
                lData.Text = message;
            int min = waitProgressBar.Minimum;
            int max = waitProgressBar.Maximum;
            float newProgress = state.CameraProgress;
            if (state.CameraCount > 1)
                newProgress = (100 * state.CurrentCameraIndex + state.CameraProgress) / state.CameraCount;
            newProgress = newProgress * PROGRESS / 10000f;
            int safeCopyValue = min + (int)Math.Round(newProgress * (max - min));
            if (safeCopyValue < min)
                safeCopyValue = min;
            if (safeCopyValue > max)
                safeCopyValue = max;
            // Keeps the bar at no less than 0.5 percent of its range (5 of 1000), so it is visibly
            // non-empty from the start.
            if (safeCopyValue < min + (max - min) * 0.005)
                safeCopyValue = (int)(min + (max - min) * 0.005);
            waitProgressBar.Value = safeCopyValue;
        }

        /// <summary>
        /// Same camera math as the preparing renderer, but spread over the full bar: 37.5 overall
        /// percent becomes 375 of 1000.
        /// </summary>
        private void setExportStateServerExport(ManualExportState state)
        {
            string message = Constants.GetString("Export_ServerExport");
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lMessage.Text = message;
            if (state.CameraCount == 1)
                message = state.CurrentCameraName;
            else
                message = state.CurrentCameraName + " " + string.Format(Constants.GetString("Export.CameraMulti"), state.CurrentCameraIndex + 1, state.CameraCount);
            if (!string.Equals(lCamera.Text, message, StringComparison.Ordinal))
                lCamera.Text = message;
            message = string.Format("{0:N2} {1}", (float)state.DataProcessed / 1073741824f, CommonStrings.GigaByteAbbr);
            if (!string.Equals(lData.Text, message, StringComparison.Ordinal))
                lData.Text = message;
            int min = waitProgressBar.Minimum;
            int max = waitProgressBar.Maximum;
            float newProgress = state.CameraProgress;
            if (state.CameraCount > 1)
                newProgress = (100 * state.CurrentCameraIndex + state.CameraProgress) / state.CameraCount;
            newProgress = newProgress / 100f;
            int safeCopyValue = min + (int)Math.Round(newProgress * (max - min));
            if (safeCopyValue < min)
                safeCopyValue = min;
            if (safeCopyValue > max)
                safeCopyValue = max;
            if (safeCopyValue < min + (max - min) * 0.005)
                safeCopyValue = (int)(min + (max - min) * 0.005);
            waitProgressBar.Value = safeCopyValue;
        }

        /// <summary>
        /// Passes false so StopExport does not call OnFinished itself; the dialog closes with
        /// Cancel, and StartExport then returns the cancellation error that StopExport stores.
        /// </summary>
        private void bStop_Click(object sender, EventArgs e)
        {
            _exporter.StopExport(false);
            this.Cursor = Cursors.Default;
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Same as Stop; this button is also the form's CancelButton, so Escape triggers it.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            _exporter.StopExport(false);
            this.Cursor = Cursors.Default;
            this.DialogResult = DialogResult.Cancel;
        }

        public GetAdditionalDataHandler GetAdditionalData
        {
            get { return getAdditionalData; }
            set { getAdditionalData = value; }
        }

        /// <summary>
        /// Sets the starting texts before the first state arrives; the duration row stays empty
        /// until a transfer reports bytes.
        /// </summary>
        private void ManualExportDialog_Load(object sender, EventArgs e)
        {
            lMessage.Text = Constants.GetString("Export.PreparingData");
            lCameraLabel.Text = Constants.GetString("Export.Camera");
            lCamera.Text = string.Empty;
            lDataLabel.Text = Constants.GetString("Export.PreparedData");
            lData.Text = string.Format("{0:N2} {1}", 0, CommonStrings.GigaByteAbbr);
            lDurationLabel.Text = string.Empty;
            lDuration.Text = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        ///<summary>
        ///Required method for Designer support - do not modify 
        /// the contents of this method with the code editor
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualExportDialog));
            this.waitProgressBar = new System.Windows.Forms.ProgressBar();
            this.bStop = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.lMessage = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lCameraLabel = new System.Windows.Forms.Label();
            this.lDataLabel = new System.Windows.Forms.Label();
            this.lDurationLabel = new System.Windows.Forms.Label();
            this.lCamera = new System.Windows.Forms.Label();
            this.lData = new System.Windows.Forms.Label();
            this.lDuration = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // waitProgressBar
            // 
            resources.ApplyResources(this.waitProgressBar, "waitProgressBar");
            this.waitProgressBar.Maximum = 1000;
            this.waitProgressBar.Name = "waitProgressBar";
            // 
            // bStop
            // 
            resources.ApplyResources(this.bStop, "bStop");
            this.bStop.Name = "bStop";
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // lMessage
            // 
            resources.ApplyResources(this.lMessage, "lMessage");
            this.lMessage.Name = "lMessage";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lCameraLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lDataLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDurationLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lCamera, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lData, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lDuration, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lCameraLabel
            // 
            resources.ApplyResources(this.lCameraLabel, "lCameraLabel");
            this.lCameraLabel.Name = "lCameraLabel";
            // 
            // lDataLabel
            // 
            resources.ApplyResources(this.lDataLabel, "lDataLabel");
            this.lDataLabel.Name = "lDataLabel";
            // 
            // lDurationLabel
            // 
            resources.ApplyResources(this.lDurationLabel, "lDurationLabel");
            this.lDurationLabel.Name = "lDurationLabel";
            // 
            // lCamera
            // 
            resources.ApplyResources(this.lCamera, "lCamera");
            this.lCamera.Name = "lCamera";
            // 
            // lData
            // 
            resources.ApplyResources(this.lData, "lData");
            this.lData.Name = "lData";
            // 
            // lDuration
            // 
            resources.ApplyResources(this.lDuration, "lDuration");
            this.lDuration.Name = "lDuration";
            // 
            // ManualExportDialog
            // 
            this.CancelButton = this.bCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bStop);
            this.Controls.Add(this.waitProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ManualExportDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ManualExportDialog_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.ProgressBar waitProgressBar;
        private System.Windows.Forms.Button bStop;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lCameraLabel;
        private System.Windows.Forms.Label lDataLabel;
        private System.Windows.Forms.Label lDurationLabel;
        private System.Windows.Forms.Label lCamera;
        private System.Windows.Forms.Label lData;
        private System.Windows.Forms.Label lDuration;
        #endregion
    }
}
