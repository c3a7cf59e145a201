namespace SolneDor.IVS.Archive {
  partial class VScrollPanel {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing ) {
      if ( disposing && ( components != null ) ) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent() {
      this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
      this.panel1 = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // vScrollBar1
      // 
      this.vScrollBar1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.vScrollBar1.Location = new System.Drawing.Point( 325, 0 );
      this.vScrollBar1.Name = "vScrollBar1";
      this.vScrollBar1.Size = new System.Drawing.Size( 18, 150 );
      this.vScrollBar1.TabIndex = 0;
      this.vScrollBar1.ValueChanged += new System.EventHandler( this.vScrollBar1_ValueChanged );
      // 
      // panel1
      // 
      this.panel1.Location = new System.Drawing.Point( 3, 3 );
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size( 319, 144 );
      this.panel1.TabIndex = 1;
      this.panel1.SizeChanged += new System.EventHandler( this.panel1_SizeChanged );
      // 
      // VScrollPanel
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add( this.panel1 );
      this.Controls.Add( this.vScrollBar1 );
      this.Name = "VScrollPanel";
      this.Size = new System.Drawing.Size( 343, 150 );
      this.ResumeLayout( false );
    }

    private System.Windows.Forms.VScrollBar vScrollBar1;
    private System.Windows.Forms.Panel panel1;
  }
}
