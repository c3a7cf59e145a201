namespace SolneDor.IVS.Utils
{
    partial class MmDBDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MmDBDialog));
            this.sbResult = new System.Windows.Forms.StatusBar();
            this.pZones = new System.Windows.Forms.Panel();
            this.cbRuntimeMDBs = new System.Windows.Forms.ComboBox();
            this.lbZones = new System.Windows.Forms.Label();
            this.lvZones = new System.Windows.Forms.ListView();
            this.chZonePath = new System.Windows.Forms.ColumnHeader();
            this.chIsStartup = new System.Windows.Forms.ColumnHeader();
            this.chWritable = new System.Windows.Forms.ColumnHeader();
            this.chQuota = new System.Windows.Forms.ColumnHeader();
            this.chUsedSpace = new System.Windows.Forms.ColumnHeader();
            this.lbRuntimeMDBs = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pCameras = new System.Windows.Forms.Panel();
            this.bExport = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.bUpdate = new System.Windows.Forms.Button();
            this.lvCameras = new System.Windows.Forms.ListView();
            this.chCamera = new System.Windows.Forms.ColumnHeader();
            this.chSequences = new System.Windows.Forms.ColumnHeader();
            this.chRecording = new System.Windows.Forms.ColumnHeader();
            this.chImageCount = new System.Windows.Forms.ColumnHeader();
            this.chAverageSize = new System.Windows.Forms.ColumnHeader();
            this.chMaxSize = new System.Windows.Forms.ColumnHeader();
            this.chUsedSize = new System.Windows.Forms.ColumnHeader();
            this.chStoragePercent = new System.Windows.Forms.ColumnHeader();
            this.chMaxTimeRange = new System.Windows.Forms.ColumnHeader();
            this.chFirstTimeStame = new System.Windows.Forms.ColumnHeader();
            this.chLanstTimeStamp = new System.Windows.Forms.ColumnHeader();
            this.chRange = new System.Windows.Forms.ColumnHeader();
            this.chTimerangePercent = new System.Windows.Forms.ColumnHeader();
            this.lbCameras = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.pZones.SuspendLayout();
            this.pCameras.SuspendLayout();
            this.SuspendLayout();
            // 
            // sbResult
            // 
            resources.ApplyResources(this.sbResult, "sbResult");
            this.sbResult.Name = "sbResult";
            // 
            // pZones
            // 
            this.pZones.Controls.Add(this.cbRuntimeMDBs);
            this.pZones.Controls.Add(this.lbZones);
            this.pZones.Controls.Add(this.lvZones);
            this.pZones.Controls.Add(this.lbRuntimeMDBs);
            resources.ApplyResources(this.pZones, "pZones");
            this.pZones.Name = "pZones";
            // 
            // cbRuntimeMDBs
            // 
            this.cbRuntimeMDBs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbRuntimeMDBs, "cbRuntimeMDBs");
            this.cbRuntimeMDBs.Name = "cbRuntimeMDBs";
            this.cbRuntimeMDBs.SelectedIndexChanged += new System.EventHandler(this.cbRuntimeMDBs_SelectedIndexChanged);
            // 
            // lbZones
            // 
            resources.ApplyResources(this.lbZones, "lbZones");
            this.lbZones.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lbZones.Name = "lbZones";
            // 
            // lvZones
            // 
            this.lvZones.AllowColumnReorder = true;
            resources.ApplyResources(this.lvZones, "lvZones");
            this.lvZones.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chZonePath,
            this.chIsStartup,
            this.chWritable,
            this.chQuota,
            this.chUsedSpace});
            this.lvZones.FullRowSelect = true;
            this.lvZones.GridLines = true;
            this.lvZones.Name = "lvZones";
            this.lvZones.UseCompatibleStateImageBehavior = false;
            this.lvZones.View = System.Windows.Forms.View.Details;
            // 
            // chZonePath
            // 
            resources.ApplyResources(this.chZonePath, "chZonePath");
            // 
            // chIsStartup
            // 
            resources.ApplyResources(this.chIsStartup, "chIsStartup");
            // 
            // chWritable
            // 
            resources.ApplyResources(this.chWritable, "chWritable");
            // 
            // chQuota
            // 
            resources.ApplyResources(this.chQuota, "chQuota");
            // 
            // chUsedSpace
            // 
            resources.ApplyResources(this.chUsedSpace, "chUsedSpace");
            // 
            // lbRuntimeMDBs
            // 
            resources.ApplyResources(this.lbRuntimeMDBs, "lbRuntimeMDBs");
            this.lbRuntimeMDBs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lbRuntimeMDBs.Name = "lbRuntimeMDBs";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pCameras
            // 
            resources.ApplyResources(this.pCameras, "pCameras");
            this.pCameras.Controls.Add(this.bExport);
            this.pCameras.Controls.Add(this.bOK);
            this.pCameras.Controls.Add(this.bUpdate);
            this.pCameras.Controls.Add(this.lvCameras);
            this.pCameras.Controls.Add(this.lbCameras);
            this.pCameras.Name = "pCameras";
            // 
            // bExport
            // 
            resources.ApplyResources(this.bExport, "bExport");
            this.bExport.Name = "bExport";
            this.bExport.Click += new System.EventHandler(this.bExport_Click);
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            // 
            // bUpdate
            // 
            resources.ApplyResources(this.bUpdate, "bUpdate");
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            // 
            // lvCameras
            // 
            this.lvCameras.AllowColumnReorder = true;
            resources.ApplyResources(this.lvCameras, "lvCameras");
            this.lvCameras.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCamera,
            this.chSequences,
            this.chRecording,
            this.chImageCount,
            this.chAverageSize,
            this.chMaxSize,
            this.chUsedSize,
            this.chStoragePercent,
            this.chMaxTimeRange,
            this.chFirstTimeStame,
            this.chLanstTimeStamp,
            this.chRange,
            this.chTimerangePercent});
            this.lvCameras.FullRowSelect = true;
            this.lvCameras.GridLines = true;
            this.lvCameras.Name = "lvCameras";
            this.lvCameras.UseCompatibleStateImageBehavior = false;
            this.lvCameras.View = System.Windows.Forms.View.Details;
            // 
            // chCamera
            // 
            resources.ApplyResources(this.chCamera, "chCamera");
            // 
            // chSequences
            // 
            resources.ApplyResources(this.chSequences, "chSequences");
            // 
            // chRecording
            // 
            resources.ApplyResources(this.chRecording, "chRecording");
            // 
            // chImageCount
            // 
            resources.ApplyResources(this.chImageCount, "chImageCount");
            // 
            // chAverageSize
            // 
            resources.ApplyResources(this.chAverageSize, "chAverageSize");
            // 
            // chMaxSize
            // 
            resources.ApplyResources(this.chMaxSize, "chMaxSize");
            // 
            // chUsedSize
            // 
            resources.ApplyResources(this.chUsedSize, "chUsedSize");
            // 
            // chStoragePercent
            // 
            resources.ApplyResources(this.chStoragePercent, "chStoragePercent");
            // 
            // chMaxTimeRange
            // 
            resources.ApplyResources(this.chMaxTimeRange, "chMaxTimeRange");
            // 
            // chFirstTimeStame
            // 
            resources.ApplyResources(this.chFirstTimeStame, "chFirstTimeStame");
            // 
            // chLanstTimeStamp
            // 
            resources.ApplyResources(this.chLanstTimeStamp, "chLanstTimeStamp");
            // 
            // chRange
            // 
            resources.ApplyResources(this.chRange, "chRange");
            // 
            // chTimerangePercent
            // 
            resources.ApplyResources(this.chTimerangePercent, "chTimerangePercent");
            // 
            // lbCameras
            // 
            resources.ApplyResources(this.lbCameras, "lbCameras");
            this.lbCameras.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lbCameras.Name = "lbCameras";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "txt";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // MmDBDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pCameras);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pZones);
            this.Controls.Add(this.sbResult);
            this.MinimizeBox = false;
            this.Name = "MmDBDialog";
            this.Load += new System.EventHandler(this.MmDBDialog_Load);
            this.pZones.ResumeLayout(false);
            this.pZones.PerformLayout();
            this.pCameras.ResumeLayout(false);
            this.pCameras.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.StatusBar sbResult;
        private System.Windows.Forms.Panel pZones;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Label lbZones;
        private System.Windows.Forms.ListView lvZones;
        private System.Windows.Forms.ColumnHeader chZonePath;
        private System.Windows.Forms.ColumnHeader chIsStartup;
        private System.Windows.Forms.ColumnHeader chWritable;
        private System.Windows.Forms.ColumnHeader chQuota;
        private System.Windows.Forms.Panel pCameras;
        private System.Windows.Forms.ListView lvCameras;
        private System.Windows.Forms.Label lbCameras;
        private System.Windows.Forms.ColumnHeader chUsedSpace;
        private System.Windows.Forms.ColumnHeader chCamera;
        private System.Windows.Forms.ColumnHeader chSequences;
        private System.Windows.Forms.ColumnHeader chRecording;
        private System.Windows.Forms.ColumnHeader chImageCount;
        private System.Windows.Forms.ColumnHeader chAverageSize;
        private System.Windows.Forms.ColumnHeader chMaxSize;
        private System.Windows.Forms.ColumnHeader chUsedSize;
        private System.Windows.Forms.ColumnHeader chMaxTimeRange;
        private System.Windows.Forms.ColumnHeader chFirstTimeStame;
        private System.Windows.Forms.ColumnHeader chLanstTimeStamp;
        private System.Windows.Forms.Button bUpdate;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.ComboBox cbRuntimeMDBs;
        private System.Windows.Forms.Label lbRuntimeMDBs;
        private System.Windows.Forms.ColumnHeader chStoragePercent;
        private System.Windows.Forms.ColumnHeader chTimerangePercent;
        private System.Windows.Forms.Button bExport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ColumnHeader chRange;

    }
}
