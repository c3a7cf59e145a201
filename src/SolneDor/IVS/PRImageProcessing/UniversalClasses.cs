using System.Drawing.Imaging;
namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// a class with universally used classes
	/// </summary>
	internal class UniversalClasses
	{
		/// <summary>
		/// Holds no members; the type only exists as a placeholder container.
		/// </summary>
		public UniversalClasses()
		{
		}
	}
}
