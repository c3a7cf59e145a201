/*
 * Declares an internal class whose only member is an empty constructor.
 */
using SolneDor.IVS.Utils;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SolneDor.IVS.ISearch
{
	internal class ISearchOnlyClasses
	{
		public ISearchOnlyClasses()
		{

		}
	}
}
