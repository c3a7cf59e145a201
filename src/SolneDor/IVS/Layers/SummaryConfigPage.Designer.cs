using SolneDor.IVS.Globals;namespace SolneDor.IVS.Layers
{
    public class SummaryConfigPage : ConfigPage
    {
        #region protected internal Member

        protected internal System.Windows.Forms.Button bAdd;
        protected internal System.Windows.Forms.Button bCopy;
        protected internal System.Windows.Forms.Button bEdit;
        protected internal System.Windows.Forms.Button bDelete;

        #endregion

        #region public Member

        public Utils.EntityListBox lbEntities;

        #endregion

        public SummaryConfigPage()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            EntityComparer entityComparer1 = new EntityComparer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryConfigPage));
            this.bAdd = new System.Windows.Forms.Button();
            this.lbEntities = new Utils.EntityListBox();
            this.bCopy = new System.Windows.Forms.Button();
            this.bEdit = new System.Windows.Forms.Button();
            this.bDelete = new System.Windows.Forms.Button();
            this.pConfigPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pConfigPage
            // 
            this.pConfigPage.Controls.Add(this.bDelete);
            this.pConfigPage.Controls.Add(this.bEdit);
            this.pConfigPage.Controls.Add(this.bCopy);
            this.pConfigPage.Controls.Add(this.lbEntities);
            this.pConfigPage.Controls.Add(this.bAdd);
            resources.ApplyResources(this.pConfigPage, "pConfigPage");
            // 
            // PageCaption
            // 
            resources.ApplyResources(this.PageCaption, "PageCaption");
            // 
            // bAdd
            // 
            resources.ApplyResources(this.bAdd, "bAdd");
            this.bAdd.Name = "bAdd";
            // 
            // lbEntities
            // 
            resources.ApplyResources(this.lbEntities, "lbEntities");
            this.lbEntities.Comparer = entityComparer1;
            this.lbEntities.Name = "lbEntities";
            this.lbEntities.SelectedEntity = null;
            this.lbEntities.TextForEntity = null;
            this.lbEntities.UpdateEntities = true;
            // 
            // bCopy
            // 
            resources.ApplyResources(this.bCopy, "bCopy");
            this.bCopy.Name = "bCopy";
            // 
            // bEdit
            // 
            resources.ApplyResources(this.bEdit, "bEdit");
            this.bEdit.Name = "bEdit";
            // 
            // bDelete
            // 
            resources.ApplyResources(this.bDelete, "bDelete");
            this.bDelete.Name = "bDelete";
            // 
            // SummaryConfigPage
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SummaryConfigPage";
            this.pConfigPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
