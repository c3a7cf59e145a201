using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// The network-statistics tab at the top right of a camera tile: it shows the last statistics
	/// frame of the camera's stream while it is open.
	/// </summary>
	public class ShowNetworkStats : Label
	{
		public ShowNetworkStats()
		{
			this.AutoSize = false;
			this.Size = new Size(160, 48);
			this.BackColor = Color.Black;
			this.ForeColor = Color.White;
			this.Visible = false;
		}

		public bool Showing
		{
			get { return this.Visible; }
		}

		public void ShowTab()
		{
			this.Visible = true;
			this.BringToFront();
		}

		public void HideTab()
		{
			this.Visible = false;
		}

		/// <summary> The statistics frame's text (or its bytes as text). </summary>
		public void UpdateStats(NewImageEventArgs args)
		{
			byte[] data = args.ImageData as byte[];
			this.Text = data != null ? Encoding.UTF8.GetString(data).TrimEnd('\0') : Convert.ToString(args.ImageData);
		}
	}
}
