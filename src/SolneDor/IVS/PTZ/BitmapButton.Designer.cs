#pragma warning disable
namespace SolneDor.IVS.PTZ
{
    partial class BitmapButton
    {
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.pBBitmapButton.Image != null)
                {
                    this.pBBitmapButton.Image.Dispose();
                    this.pBBitmapButton.Image = null;
                }

                if (this.allBitmaps != null)
                {
                    this.allBitmaps.Dispose();
                    this.allBitmaps = null;
                }

                if (this.timer1 != null)
                {
                    this.timer1.Stop();
                    this.timer1.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BitmapButton));
            this.pBBitmapButton = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            this.SuspendLayout();
            // 
            // pBBitmapButton
            // 
            this.pBBitmapButton.AccessibleDescription = resources.GetString("pBBitmapButton.AccessibleDescription");
            this.pBBitmapButton.AccessibleName = resources.GetString("pBBitmapButton.AccessibleName");
            this.pBBitmapButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pBBitmapButton.Anchor")));
            this.pBBitmapButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pBBitmapButton.BackgroundImage")));
            this.pBBitmapButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pBBitmapButton.Dock")));
            this.pBBitmapButton.Enabled = ((bool)(resources.GetObject("pBBitmapButton.Enabled")));
            this.pBBitmapButton.Font = ((System.Drawing.Font)(resources.GetObject("pBBitmapButton.Font")));
            this.pBBitmapButton.Image = ((System.Drawing.Image)(resources.GetObject("pBBitmapButton.Image")));
            this.pBBitmapButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pBBitmapButton.ImeMode")));
            this.pBBitmapButton.Location = ((System.Drawing.Point)(resources.GetObject("pBBitmapButton.Location")));
            this.pBBitmapButton.Name = "pBBitmapButton";
            this.pBBitmapButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pBBitmapButton.RightToLeft")));
            this.pBBitmapButton.Size = ((System.Drawing.Size)(resources.GetObject("pBBitmapButton.Size")));
            this.pBBitmapButton.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pBBitmapButton.SizeMode")));
            this.pBBitmapButton.TabIndex = ((int)(resources.GetObject("pBBitmapButton.TabIndex")));
            this.pBBitmapButton.TabStop = false;
            this.pBBitmapButton.Text = resources.GetString("pBBitmapButton.Text");
            this.pBBitmapButton.Visible = ((bool)(resources.GetObject("pBBitmapButton.Visible")));
            this.pBBitmapButton.EnabledChanged += new System.EventHandler(this.pBBitmapButton_EnabledChanged);
            this.pBBitmapButton.MouseEnter += new System.EventHandler(this.pBBitmapButton_MouseEnter);
            this.pBBitmapButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBBitmapButton_MouseUp);
            this.pBBitmapButton.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pBBitmapButton_MouseMove);
            this.pBBitmapButton.MouseLeave += new System.EventHandler(this.pBBitmapButton_MouseLeave);
            this.pBBitmapButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBBitmapButton_MouseDown);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // BitmapButton
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.pBBitmapButton);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BitmapButton";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
#pragma warning restore
