using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace SolneDor.IVS.Archive
{
  /// <summary>
  /// A dialog allowing for record export (enhanced version).
  /// </summary>
  /// <remarks>
  /// Compared to the original <see cref="ImageExportDialogEx"/> class, the changes are as
  /// follows:
  /// <list type="number">
  /// <item><description>Allow clients to tell the dialog whether it is local or remote (see <see
  /// cref="RemoteImageExportDialogEx.IsLocal"/>).</description></item>
  /// </list>
  /// </remarks>
  [ToolboxItem(false)]
  public class RemoteImageExportDialogEx : ImageExportDialogEx
  {
    private bool _alreadyLoaded;

    #region constructors
    /// <summary>
    /// Creates a new instance of RemoteImageExportDialog and connects itself to the <see cref="Form.Load"/> event.
    /// </summary>
    public RemoteImageExportDialogEx()
    {
      this.Load += new EventHandler(onLoadCallback);
    }
    #endregion

    private void onLoadCallback(object sender, EventArgs args)
    {
      // Load can fire more than once for the same form (for example after the handle is
      // recreated), so the layout shifts below must run only once or the controls would drift
      // further each time.
      if (_alreadyLoaded) { return; }
      _alreadyLoaded = true;

      this.label2.Text = Constants.GetString("ImageExport_ServerPath");

      // Height of the bandwidth block, taken before hiding, from the top of its checkbox to the
      // bottom of its numeric field.
      int diffY = this.nudBandwidthLimit.Bottom - this.cbBandwidthLimit.Top;
      
      this.cbBandwidthLimit.Visible = false;
      this.label5.Visible = false;
      this.nudBandwidthLimit.Visible = false;
      this.label6.Visible = false;

      // Close the gap left by the hidden bandwidth controls
      this.cbTimeOffset.Top -= diffY;
      this.label7.Top -= diffY;
      this.dtpDate.Top -= diffY;
      this.label9.Top -= diffY;
      this.dtpTime.Top -= diffY;
      this.cbSplit.Top -= diffY;
      this.label10.Top -= diffY;
      this.ddlSize.Top -= diffY;
      this.label11.Top -= diffY;
      this.nudSize.Top -= diffY;
      this.label12.Top -= diffY;
      this.groupBox2.Height -= diffY;
      this.groupBox2.Top += diffY;
      this.groupBox1.Top += diffY;
      this.camPanel.Height += diffY;

      // Measured after the first shift, so this is the height of the time-offset and date/time
      // block that is now shown in place of the bandwidth block.
      diffY = this.label9.Bottom - this.cbTimeOffset.Top;
      this.cbTimeOffset.Visible = true;
      this.label7.Visible = true;
      this.dtpDate.Visible = true;
      this.label9.Visible = true;
      this.dtpTime.Visible = true;
      // The group boxes move opposite to the controls and the camera panel absorbs the difference,
      // so the dialog's overall height stays the same.
      this.cbSplit.Top += diffY;
      this.label10.Top += diffY;
      this.ddlSize.Top += diffY;
      this.label11.Top += diffY;
      this.nudSize.Top += diffY;
      this.label12.Top += diffY;
      this.groupBox2.Height += diffY;
      this.groupBox2.Top -= diffY;
      this.groupBox1.Top -= diffY;
      this.camPanel.Height -= diffY;

      // Set on every first load, so dates earlier than the moment the dialog opens cannot be
      // picked.
      this.dtpDate.MinDate = System.DateTime.Now;
    }

    // *** PROPERTIES ***

    /// <summary>
    /// Tells the dialog whether it is local or remote; when remote, the path selection button is hidden.
    /// </summary>
    public bool IsLocal
    {
      set
      {
        // Setting true changes nothing; it does not restore a button hidden by an earlier false.
        if (!value)
        {
          this.bSelectPath.Visible = false;
          // The path box stretches to the hidden button's right edge, and both password boxes are
          // given the same width so they stay aligned with it.
          this.tbPath.Width = this.bSelectPath.Right - this.tbPath.Left;
          this.tbPass.Width = this.tbPath.Width;
          this.tbPassRetyped.Width = this.tbPath.Width;
          this.tbPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
        }
      }
    }
  }
}
