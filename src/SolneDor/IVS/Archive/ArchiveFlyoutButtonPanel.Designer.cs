namespace SolneDor.IVS.Archive
{
    partial class ArchiveFlyoutButtonPanel
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.vbBackFast = new SolneDor.IVS.Utils.VistaButton2();
            this.vbPlayFast = new SolneDor.IVS.Utils.VistaButton2();
            this.vbPlay = new SolneDor.IVS.Utils.VistaButton2();
            this.vbBack = new SolneDor.IVS.Utils.VistaButton2();
            this.vbPause = new SolneDor.IVS.Utils.VistaButton2();
            this.SuspendLayout();
            // 
            // vbBackFast
            // 
            this.vbBackFast.BackColor = System.Drawing.Color.Transparent;
            this.vbBackFast.BaseColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbBackFast.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbBackFast.ButtonText = null;
            this.vbBackFast.CornerRadius = 9;
            this.vbBackFast.CornerRadiusLowerRight = 0;
            this.vbBackFast.CornerRadiusUpperRight = 0;
            this.vbBackFast.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.vbBackFast.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archivflyout_fastbackwards;
            this.vbBackFast.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vbBackFast.ImageSize = new System.Drawing.Size(18, 18);
            this.vbBackFast.InnerStroke = false;
            this.vbBackFast.Location = new System.Drawing.Point(3, 0);
            this.vbBackFast.Name = "vbBackFast";
            this.vbBackFast.OuterStroke = true;
            this.vbBackFast.Size = new System.Drawing.Size(18, 18);
            this.vbBackFast.TabIndex = 3;
            this.vbBackFast.Click += new System.EventHandler(this.vbBackFast_Click);
            // 
            // vbPlayFast
            // 
            this.vbPlayFast.BackColor = System.Drawing.Color.Transparent;
            this.vbPlayFast.BaseColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPlayFast.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPlayFast.ButtonText = null;
            this.vbPlayFast.CornerRadius = 9;
            this.vbPlayFast.CornerRadiusLowerLeft = 0;
            this.vbPlayFast.CornerRadiusUpperLeft = 0;
            this.vbPlayFast.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.vbPlayFast.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archivflyout_fastforward;
            this.vbPlayFast.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vbPlayFast.ImageSize = new System.Drawing.Size(18, 18);
            this.vbPlayFast.InnerStroke = false;
            this.vbPlayFast.Location = new System.Drawing.Point(99, 0);
            this.vbPlayFast.Name = "vbPlayFast";
            this.vbPlayFast.OuterStroke = true;
            this.vbPlayFast.Size = new System.Drawing.Size(18, 18);
            this.vbPlayFast.TabIndex = 2;
            this.vbPlayFast.Click += new System.EventHandler(this.vbPlayFast_Click);
            // 
            // vbPlay
            // 
            this.vbPlay.BackColor = System.Drawing.Color.Transparent;
            this.vbPlay.BaseColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPlay.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPlay.ButtonText = null;
            this.vbPlay.CornerRadius = 0;
            this.vbPlay.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.vbPlay.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archivflyout_play;
            this.vbPlay.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vbPlay.ImageSize = new System.Drawing.Size(18, 18);
            this.vbPlay.InnerStroke = false;
            this.vbPlay.Location = new System.Drawing.Point(75, 1);
            this.vbPlay.Name = "vbPlay";
            this.vbPlay.OuterStroke = true;
            this.vbPlay.Size = new System.Drawing.Size(18, 18);
            this.vbPlay.TabIndex = 1;
            this.vbPlay.Click += new System.EventHandler(this.vbPlay_Click);
            // 
            // vbBack
            // 
            this.vbBack.BackColor = System.Drawing.Color.Transparent;
            this.vbBack.BaseColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbBack.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbBack.ButtonText = null;
            this.vbBack.CornerRadius = 0;
            this.vbBack.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.vbBack.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archivflyout_playback;
            this.vbBack.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vbBack.ImageSize = new System.Drawing.Size(18, 18);
            this.vbBack.InnerStroke = false;
            this.vbBack.Location = new System.Drawing.Point(27, 1);
            this.vbBack.Name = "vbBack";
            this.vbBack.OuterStroke = true;
            this.vbBack.Size = new System.Drawing.Size(18, 18);
            this.vbBack.TabIndex = 4;
            this.vbBack.Click += new System.EventHandler(this.vbBack_Click);
            // 
            // vbPause
            // 
            this.vbPause.BackColor = System.Drawing.Color.Transparent;
            this.vbPause.BaseColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPause.ButtonColor1 = System.Drawing.Color.DarkGoldenrod;
            this.vbPause.ButtonText = null;
            this.vbPause.CornerRadius = 0;
            this.vbPause.GlowColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.vbPause.Image = global::SolneDor.IVS.Archive.Resource2.solnedor_archivflyout_pause;
            this.vbPause.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vbPause.ImageSize = new System.Drawing.Size(18, 18);
            this.vbPause.InnerStroke = false;
            this.vbPause.Location = new System.Drawing.Point(51, 1);
            this.vbPause.Name = "vbPause";
            this.vbPause.OuterStroke = true;
            this.vbPause.Size = new System.Drawing.Size(18, 18);
            this.vbPause.TabIndex = 0;
            this.vbPause.Click += new System.EventHandler(this.vbPause_Click);
            // 
            // ArchiveFlyoutButtonPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.vbPause);
            this.Controls.Add(this.vbBack);
            this.Controls.Add(this.vbPlay);
            this.Controls.Add(this.vbPlayFast);
            this.Controls.Add(this.vbBackFast);
            this.Name = "ArchiveFlyoutButtonPanel";
            this.Size = new System.Drawing.Size(131, 20);
            this.ResumeLayout(false);

        }

        #endregion

        private SolneDor.IVS.Utils.VistaButton2 vbBackFast;
        private SolneDor.IVS.Utils.VistaButton2 vbPlayFast;
        private SolneDor.IVS.Utils.VistaButton2 vbPlay;
        private SolneDor.IVS.Utils.VistaButton2 vbBack;
        private SolneDor.IVS.Utils.VistaButton2 vbPause;
    }
}
