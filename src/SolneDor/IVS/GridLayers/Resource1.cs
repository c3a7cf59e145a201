using System.Drawing;
using System.Resources;

namespace SolneDor.IVS.GridLayers
{
	/// <summary>
	/// The grid layer editor's button pictures in Resource1.resx; Constants reads the part's strings
	/// from the same resources.
	/// </summary>
	internal class Resource1
	{
		internal static ResourceManager ResourceManager
		{
			get { return Constants.Resources; }
		}

		internal static Bitmap BenutzDefAns_trennen_63x23 { get { return (Bitmap)ResourceManager.GetObject("BenutzDefAns_trennen_63x23"); } }
		internal static Bitmap BenutzDefAns_verbinden_63x23 { get { return (Bitmap)ResourceManager.GetObject("BenutzDefAns_verbinden_63x23"); } }
	}
}
