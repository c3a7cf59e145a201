namespace SolneDor.IVS.GridLayers
{
    partial class GridLayerEditor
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLayerEditor));
            this.panel = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.leftWizard = new SolneDor.IVS.CameraConfig.WizardTabControl(this.components);
            this.gridSettings = new System.Windows.Forms.TabPage();
            this.lWarningNumberOfGrids = new System.Windows.Forms.Label();
            this.lWarning = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lColumns = new System.Windows.Forms.Label();
            this.lRows = new System.Windows.Forms.Label();
            this.lQuestionGridSetting = new System.Windows.Forms.Label();
            this.nudColumns = new System.Windows.Forms.NumericUpDown();
            this.nudRows = new System.Windows.Forms.NumericUpDown();
            this.mergeSplitGridObjects = new System.Windows.Forms.TabPage();
            this.lSplitAndJoin = new System.Windows.Forms.Label();
            this.bSplit = new System.Windows.Forms.Button();
            this.bJoin = new System.Windows.Forms.Button();
            this.lPreview = new System.Windows.Forms.Label();
            this.pLayer = new System.Windows.Forms.Panel();
            this.bNext = new System.Windows.Forms.Button();
            this.bBackward = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.panel.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.leftWizard.SuspendLayout();
            this.gridSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRows)).BeginInit();
            this.mergeSplitGridObjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.splitContainer);
            this.panel.Name = "panel";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.leftWizard);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lPreview);
            this.splitContainer.Panel2.Controls.Add(this.pLayer);
            // 
            // leftWizard
            // 
            resources.ApplyResources(this.leftWizard, "leftWizard");
            this.leftWizard.Controls.Add(this.gridSettings);
            this.leftWizard.Controls.Add(this.mergeSplitGridObjects);
            this.leftWizard.Name = "leftWizard";
            this.leftWizard.SelectedIndex = 0;
            // 
            // gridSettings
            // 
            this.gridSettings.BackColor = System.Drawing.SystemColors.Control;
            this.gridSettings.Controls.Add(this.lWarningNumberOfGrids);
            this.gridSettings.Controls.Add(this.lWarning);
            this.gridSettings.Controls.Add(this.label1);
            this.gridSettings.Controls.Add(this.lColumns);
            this.gridSettings.Controls.Add(this.lRows);
            this.gridSettings.Controls.Add(this.lQuestionGridSetting);
            this.gridSettings.Controls.Add(this.nudColumns);
            this.gridSettings.Controls.Add(this.nudRows);
            resources.ApplyResources(this.gridSettings, "gridSettings");
            this.gridSettings.Name = "gridSettings";
            // 
            // lWarningNumberOfGrids
            // 
            this.lWarningNumberOfGrids.ForeColor = System.Drawing.Color.DarkRed;
            resources.ApplyResources(this.lWarningNumberOfGrids, "lWarningNumberOfGrids");
            this.lWarningNumberOfGrids.Name = "lWarningNumberOfGrids";
            // 
            // lWarning
            // 
            resources.ApplyResources(this.lWarning, "lWarning");
            this.lWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.lWarning.Name = "lWarning";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lColumns
            // 
            resources.ApplyResources(this.lColumns, "lColumns");
            this.lColumns.Name = "lColumns";
            // 
            // lRows
            // 
            resources.ApplyResources(this.lRows, "lRows");
            this.lRows.Name = "lRows";
            // 
            // lQuestionGridSetting
            // 
            resources.ApplyResources(this.lQuestionGridSetting, "lQuestionGridSetting");
            this.lQuestionGridSetting.Name = "lQuestionGridSetting";
            // 
            // nudColumns
            // 
            resources.ApplyResources(this.nudColumns, "nudColumns");
            this.nudColumns.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudColumns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudColumns.Name = "nudColumns";
            this.nudColumns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudColumns.ValueChanged += new System.EventHandler(this.nudColumns_ValueChanged);
            // 
            // nudRows
            // 
            resources.ApplyResources(this.nudRows, "nudRows");
            this.nudRows.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudRows.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRows.Name = "nudRows";
            this.nudRows.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRows.ValueChanged += new System.EventHandler(this.nudRows_ValueChanged);
            // 
            // mergeSplitGridObjects
            // 
            this.mergeSplitGridObjects.BackColor = System.Drawing.SystemColors.Control;
            this.mergeSplitGridObjects.Controls.Add(this.lSplitAndJoin);
            this.mergeSplitGridObjects.Controls.Add(this.bSplit);
            this.mergeSplitGridObjects.Controls.Add(this.bJoin);
            resources.ApplyResources(this.mergeSplitGridObjects, "mergeSplitGridObjects");
            this.mergeSplitGridObjects.Name = "mergeSplitGridObjects";
            // 
            // lSplitAndJoin
            // 
            resources.ApplyResources(this.lSplitAndJoin, "lSplitAndJoin");
            this.lSplitAndJoin.Name = "lSplitAndJoin";
            // 
            // bSplit
            // 
            resources.ApplyResources(this.bSplit, "bSplit");
            this.bSplit.Image = global::SolneDor.IVS.GridLayers.Resource1.BenutzDefAns_trennen_63x23;
            this.bSplit.Name = "bSplit";
            this.bSplit.UseVisualStyleBackColor = true;
            this.bSplit.Click += new System.EventHandler(this.bSplit_Click);
            // 
            // bJoin
            // 
            resources.ApplyResources(this.bJoin, "bJoin");
            this.bJoin.Image = global::SolneDor.IVS.GridLayers.Resource1.BenutzDefAns_verbinden_63x23;
            this.bJoin.Name = "bJoin";
            this.bJoin.UseVisualStyleBackColor = true;
            this.bJoin.Click += new System.EventHandler(this.bJoin_Click);
            // 
            // lPreview
            // 
            resources.ApplyResources(this.lPreview, "lPreview");
            this.lPreview.Name = "lPreview";
            // 
            // pLayer
            // 
            resources.ApplyResources(this.pLayer, "pLayer");
            this.pLayer.Name = "pLayer";
            // 
            // bNext
            // 
            resources.ApplyResources(this.bNext, "bNext");
            this.bNext.Name = "bNext";
            this.bNext.UseVisualStyleBackColor = true;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
            // 
            // bBackward
            // 
            resources.ApplyResources(this.bBackward, "bBackward");
            this.bBackward.Name = "bBackward";
            this.bBackward.UseVisualStyleBackColor = true;
            this.bBackward.Click += new System.EventHandler(this.bBackward_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // GridLayerEditor
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bBackward);
            this.Controls.Add(this.bNext);
            this.Controls.Add(this.panel);
            this.Name = "GridLayerEditor";
            this.ShowInTaskbar = false;
            this.panel.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.leftWizard.ResumeLayout(false);
            this.gridSettings.ResumeLayout(false);
            this.gridSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRows)).EndInit();
            this.mergeSplitGridObjects.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel;
        private SolneDor.IVS.CameraConfig.WizardTabControl leftWizard;
        private System.Windows.Forms.TabPage gridSettings;
        private System.Windows.Forms.TabPage mergeSplitGridObjects;
        private System.Windows.Forms.Label lQuestionGridSetting;
        private System.Windows.Forms.NumericUpDown nudColumns;
        private System.Windows.Forms.NumericUpDown nudRows;
        private System.Windows.Forms.Label lColumns;
        private System.Windows.Forms.Label lRows;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel pLayer;
        private System.Windows.Forms.Label lPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bNext;
        private System.Windows.Forms.Button bBackward;
        private System.Windows.Forms.Button bSplit;
        private System.Windows.Forms.Button bJoin;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Label lSplitAndJoin;
        private System.Windows.Forms.Label lWarning;
        private System.Windows.Forms.Label lWarningNumberOfGrids;
    }
}
