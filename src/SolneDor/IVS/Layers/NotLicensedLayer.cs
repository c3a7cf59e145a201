/*
 * Turns the base configuration layer into a placeholder that shows only a caption marking the
 * feature as unlicensed, with its configuration and control panels hidden.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolneDor.IVS.Layers
{
  public class NotLicensedLayer : ConfigLayer
  {
    #region Member

    private System.ComponentModel.IContainer components;

    #endregion

    #region Construction 

    public NotLicensedLayer()
    {
      InitializeComponent();
    }

    #endregion

    #region Methods

    #region Overrides

    protected override void Dispose(bool disposing)
    {
      // The null check lets disposal proceed when no component container was created.
      if (disposing && ( components != null ))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended while sizes and flags change, then resumed once at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // pConfig
      // 
      this.pConfig.Size = new System.Drawing.Size(0, 10);
      // 
      // Caption
      // 
      this.Caption.Size = new System.Drawing.Size(717, 22);
      this.Caption.Text = "Nicht lizensiertes Feature";
      // 
      // NotLicensedLayer
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Name = "NotLicensedLayer";
      this.ShowConfigPanel = false;
      this.ShowControlPanel = false;
      this.Size = new System.Drawing.Size(751, 587);
      this.ResumeLayout(false);

    }

    #endregion

    #endregion
  }
}
