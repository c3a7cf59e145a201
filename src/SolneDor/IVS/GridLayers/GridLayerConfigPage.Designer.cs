namespace SolneDor.IVS.GridLayers
{
    partial class GridLayerConfigPage
    {
        
        private System.ComponentModel.IContainer components = null;

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        
        
        private void InitializeComponent()
        {
            SolneDor.IVS.Globals.EntityComparer entityComparer1 = new SolneDor.IVS.Globals.EntityComparer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLayerConfigPage));
            this.pName = new System.Windows.Forms.Panel();
            this.cbIcon = new SolneDor.IVS.Utils.EntityComboBox();
            this.lbIcon = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lName = new System.Windows.Forms.Label();
            this.pGridLayer = new System.Windows.Forms.Panel();
            this.pConfigPage.SuspendLayout();
            this.pName.SuspendLayout();
            this.SuspendLayout();
            // 
            // pConfigPage
            // 
            this.pConfigPage.Controls.Add(this.pGridLayer);
            this.pConfigPage.Controls.Add(this.pName);
            resources.ApplyResources(this.pConfigPage, "pConfigPage");
            // 
            // PageCaption
            // 
            resources.ApplyResources(this.PageCaption, "PageCaption");
            //
            // pName
            //
            this.pName.Controls.Add(this.cbIcon);
            this.pName.Controls.Add(this.lbIcon);
            this.pName.Controls.Add(this.tbName);
            this.pName.Controls.Add(this.lName);
            resources.ApplyResources(this.pName, "pName");
            this.pName.Name = "pName";

            //
            // cbIcon
            // 
            this.cbIcon.Comparer = entityComparer1;
            this.cbIcon.ImageResolution = 16;
            resources.ApplyResources(this.cbIcon, "cbIcon");
            this.cbIcon.Name = "cbIcon";
            this.cbIcon.SelectedEntityID = ((long)(-1));
            this.cbIcon.SelectedIndex = -1;
            this.cbIcon.SelectedItem = null;
            this.cbIcon.ShowOnlyEnabled = false;
            this.cbIcon.Sorted = true;
            this.cbIcon.SelectionChanged += new System.EventHandler(this.dataModified);
            // 
            // lbIcon
            // 
            resources.ApplyResources(this.lbIcon, "lbIcon");
            this.lbIcon.Name = "lbIcon";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.dataModified);
            // 
            // lName
            // 
            resources.ApplyResources(this.lName, "lName");
            this.lName.Name = "lName";

            //
            // pGridLayer
            //
            resources.ApplyResources(this.pGridLayer, "pGridLayer");
            this.pGridLayer.Name = "pGridLayer";

            // 
            // GridLayerConfigPage
            // 
            this.Name = "GridLayerConfigPage";
            resources.ApplyResources(this, "$this");
            this.EnabledChanged += new System.EventHandler(this.GridLayerConfigPage_EnabledChanged);
            this.VisibleChanged += new System.EventHandler(this.GridLayerConfigPage_VisibleChanged);
            this.pConfigPage.ResumeLayout(false);
            this.pName.ResumeLayout(false);
            this.pName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pName;
        private System.Windows.Forms.Panel pGridLayer;
        private System.Windows.Forms.Label lName;
        internal System.Windows.Forms.TextBox tbName;

        private SolneDor.IVS.Utils.EntityComboBox cbIcon;
        private System.Windows.Forms.Label lbIcon;
        internal GridLayer gLayer;

        
    }
}
