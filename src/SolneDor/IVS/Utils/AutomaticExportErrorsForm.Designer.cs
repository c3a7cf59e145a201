using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
  partial class AutomaticExportErrorsForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomaticExportErrorsForm));
      this.panel1 = new System.Windows.Forms.Panel();
      this.bClose = new System.Windows.Forms.Button();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.bQueryForErrors = new System.Windows.Forms.Button();
      this.eclbMDBs = new EntityCheckedListBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.cbAction = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.bDoAction = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.listView1 = new System.Windows.Forms.ListView();
      this.chCheckbox = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.chDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.cbVideosource = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.chPath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.cbMediaDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.chDetails = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.panel1.SuspendLayout();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.bClose);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // bClose
      // 
      resources.ApplyResources(this.bClose, "bClose");
      this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bClose.Name = "bClose";
      this.bClose.UseVisualStyleBackColor = true;
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.bQueryForErrors);
      this.groupBox1.Controls.Add(this.eclbMDBs);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // bQueryForErrors
      // 
      resources.ApplyResources(this.bQueryForErrors, "bQueryForErrors");
      this.bQueryForErrors.Name = "bQueryForErrors";
      this.bQueryForErrors.UseVisualStyleBackColor = true;
      this.bQueryForErrors.Click += new System.EventHandler(this.button1_Click);
      // 
      // eclbMDBs
      // 
      resources.ApplyResources(this.eclbMDBs, "eclbMDBs");
      this.eclbMDBs.Name = "eclbMDBs";
      this.eclbMDBs.TextForEntity = null;
      this.eclbMDBs.UpdateEntities = false;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.cbAction);
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Controls.Add(this.bDoAction);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.listView1);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // cbAction
      // 
      resources.ApplyResources(this.cbAction, "cbAction");
      this.cbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAction.FormattingEnabled = true;
      this.cbAction.Items.AddRange(new object[] {
            resources.GetString("cbAction.Items"),
            resources.GetString("cbAction.Items1")});
      this.cbAction.Name = "cbAction";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // bDoAction
      // 
      resources.ApplyResources(this.bDoAction, "bDoAction");
      this.bDoAction.Name = "bDoAction";
      this.bDoAction.UseVisualStyleBackColor = true;
      this.bDoAction.Click += new System.EventHandler(this.button2_Click);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // listView1
      // 
      resources.ApplyResources(this.listView1, "listView1");
      this.listView1.CheckBoxes = true;
      this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCheckbox,
            this.chDate,
            this.cbVideosource,
            this.chPath,
            this.cbMediaDate,
            this.chDetails});
      this.listView1.Name = "listView1";
      this.listView1.UseCompatibleStateImageBehavior = false;
      this.listView1.View = System.Windows.Forms.View.Details;
      // 
      // chCheckbox
      // 
      resources.ApplyResources(this.chCheckbox, "chCheckbox");
      // 
      // chDate
      // 
      resources.ApplyResources(this.chDate, "chDate");
      // 
      // cbVideosource
      // 
      resources.ApplyResources(this.cbVideosource, "cbVideosource");
      // 
      // chPath
      // 
      resources.ApplyResources(this.chPath, "chPath");
      // 
      // cbMediaDate
      // 
      resources.ApplyResources(this.cbMediaDate, "cbMediaDate");
      // 
      // chDetails
      // 
      resources.ApplyResources(this.chDetails, "chDetails");
      // 
      // AutomaticExportErrorsForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.bClose;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.panel1);
      this.Name = "AutomaticExportErrorsForm";
      this.Load += new System.EventHandler(this.AutomaticExportErrorsForm_Load);
      this.panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button bClose;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Button bQueryForErrors;
    private EntityCheckedListBox eclbMDBs;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ListView listView1;
    private System.Windows.Forms.ColumnHeader chDate;
    private System.Windows.Forms.ColumnHeader cbVideosource;
    private System.Windows.Forms.ColumnHeader chDetails;
    private System.Windows.Forms.Button bDoAction;
    private System.Windows.Forms.ColumnHeader chCheckbox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.ComboBox cbAction;
    private System.Windows.Forms.ColumnHeader chPath;
    private System.Windows.Forms.ColumnHeader cbMediaDate;
  }
}
