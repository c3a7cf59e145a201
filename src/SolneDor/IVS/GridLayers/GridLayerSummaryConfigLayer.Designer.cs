namespace SolneDor.IVS.GridLayers
{
    partial class GridLayerSummaryConfigLayer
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridLayerSummaryConfigLayer));
            this.pConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // _page
            // 
            resources.ApplyResources(this._page, "_page");
            // 
            // pConfig
            // 
            resources.ApplyResources(this.pConfig, "pConfig");
            // 
            // Caption
            // 
            resources.ApplyResources(this.Caption, "Caption");
            // 
            // GridLayerSummaryConfigLayer
            // 
            this.Name = "GridLayerSummaryConfigLayer";
            resources.ApplyResources(this, "$this");
            this.pConfig.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
