namespace SolneDor.IVS.Utils
{
    partial class AlarmRecordOverrideProtectionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolneDor.IVS.Utils.AlarmRecordOverrideProtectionDialog));
            this.lbCameras = new SolneDor.IVS.Utils.EntityCheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cbSelectAll = new System.Windows.Forms.CheckBox();
            this.bRequest = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lvProtectedAlarmrecordings = new System.Windows.Forms.ListView();
            this.chCamera = new System.Windows.Forms.ColumnHeader();
            this.chstart = new System.Windows.Forms.ColumnHeader();
            this.chEnd = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbCameras
            // 
            resources.ApplyResources(this.lbCameras, "lbCameras");
            this.lbCameras.Name = "lbCameras";
            this.lbCameras.TextForEntity = null;
            this.lbCameras.UpdateEntities = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cbSelectAll);
            this.splitContainer1.Panel1.Controls.Add(this.bRequest);
            this.splitContainer1.Panel1.Controls.Add(this.lbCameras);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.bRemove);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.lvProtectedAlarmrecordings);
            // 
            // cbSelectAll
            // 
            resources.ApplyResources(this.cbSelectAll, "cbSelectAll");
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new System.EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // bRequest
            // 
            resources.ApplyResources(this.bRequest, "bRequest");
            this.bRequest.Name = "bRequest";
            this.bRequest.UseVisualStyleBackColor = true;
            this.bRequest.Click += new System.EventHandler(this.bRequest_Click);
            // 
            // bRemove
            // 
            resources.ApplyResources(this.bRemove, "bRemove");
            this.bRemove.Name = "bRemove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lvProtectedAlarmrecordings
            // 
            resources.ApplyResources(this.lvProtectedAlarmrecordings, "lvProtectedAlarmrecordings");
            this.lvProtectedAlarmrecordings.CheckBoxes = true;
            this.lvProtectedAlarmrecordings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCamera,
            this.chstart,
            this.chEnd});
            this.lvProtectedAlarmrecordings.FullRowSelect = true;
            this.lvProtectedAlarmrecordings.GridLines = true;
            this.lvProtectedAlarmrecordings.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProtectedAlarmrecordings.Name = "lvProtectedAlarmrecordings";
            this.lvProtectedAlarmrecordings.UseCompatibleStateImageBehavior = false;
            this.lvProtectedAlarmrecordings.View = System.Windows.Forms.View.Details;
            // 
            // chCamera
            // 
            resources.ApplyResources(this.chCamera, "chCamera");
            // 
            // chstart
            // 
            resources.ApplyResources(this.chstart, "chstart");
            // 
            // chEnd
            // 
            resources.ApplyResources(this.chEnd, "chEnd");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.bClose);
            this.panel1.Name = "panel1";
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bClose.Name = "bClose";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // AlarmRecordOverrideProtectionDialog
            // 
            this.AcceptButton = this.bClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitContainer1);
            this.Name = "AlarmRecordOverrideProtectionDialog";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SolneDor.IVS.Utils.EntityCheckedListBox lbCameras;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bRequest;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView lvProtectedAlarmrecordings;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.ColumnHeader chstart;
        private System.Windows.Forms.ColumnHeader chEnd;
        private System.Windows.Forms.ColumnHeader chCamera;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.CheckBox cbSelectAll;
    }
}
