using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// The preset label at the top left of a camera tile in joystick mode: it shows the preset
	/// position (or tour) that the camera's stream last reported.
	/// </summary>
	public class ShowPresetPosition2 : Label
	{
		public ShowPresetPosition2()
		{
			this.AutoSize = true;
			this.BackColor = Color.Black;
			this.ForeColor = Color.White;
		}

		public void UpdatePresetPosition(NewImageEventArgs args)
		{
			byte[] data = args.ImageData as byte[];
			this.Text = data != null ? Encoding.UTF8.GetString(data).TrimEnd('\0') : Convert.ToString(args.ImageData);
			this.Visible = this.Text.Length > 0;
			this.BringToFront();
		}
	}
}
