using System;
using System.Windows.Forms;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary for fpictureBox.
	/// </summary>
	/// 

	public class fpictureBox : PictureBox
	{
		private bool paintErrorShown;
		/// <summary>
		/// Catches paint exceptions and shows them in a box so a bad image does not end the
		/// process; Abort clears the image, Retry repaints, Ignore hides further paint errors.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		
			try
			{
				base.OnPaint(e);		

			}
			catch(Exception ex)
			{
				
				if(paintErrorShown)
					return;
				paintErrorShown=true;
				DialogResult result=MessageBox.Show(ex.Message,"Paint Error",MessageBoxButtons.AbortRetryIgnore,MessageBoxIcon.Error);
				if(result==DialogResult.Abort)
				{
					this.Image=null;
					paintErrorShown=false;
				}
				else if(result==DialogResult.Retry)
				{
					paintErrorShown=false;
					this.Invalidate();
				}
			}
		}
	}
}
