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
		/// <summary>
		/// Catches paint exceptions and shows them in a box so a bad image does not end the
		/// process; the button choice is ignored.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		
			try
			{
				base.OnPaint(e);		

			}
			catch(Exception ex)
			{
				
				DialogResult result=MessageBox.Show(ex.Message,"Paint Error",MessageBoxButtons.AbortRetryIgnore,MessageBoxIcon.Error);
			}
		}
	}
}
