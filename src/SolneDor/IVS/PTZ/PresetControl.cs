using System.Windows.Forms;

namespace SolneDor.IVS.PTZ
{
	/// <summary>
	/// The preset list of the PTZ panel. PTZControl fills lbPresets with the names of the active
	/// camera's preset positions and moves the camera to the one the user picks.
	/// </summary>
	public class PresetControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.ListBox lbPresets;

		public PresetControl()
		{
			this.lbPresets = new System.Windows.Forms.ListBox();
			this.lbPresets.Dock = DockStyle.Fill;
			this.lbPresets.IntegralHeight = false;
			this.lbPresets.Name = "lbPresets";
			this.Controls.Add(this.lbPresets);
		}
	}
}
