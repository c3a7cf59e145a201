/*
 * Stores System.Drawing points in order. AsArray copies them into a new array, which has length
 * zero rather than null when the collection is empty.
 */
using System.Collections;
using System.Drawing;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary for pox3array.
	/// </summary>

	public class pointcollection : CollectionBase
	{
		public pointcollection()
		{}

		public void Add(Point p)
		{
			List.Add(new System.Drawing.Point(p.X ,p.Y));
		}

		public Point Item(int index)
		{
			return (Point)List[index];
		}
		public Point[] AsArray()
		{
			Point[] p = new Point[Count];
			for(int i=0; i<Count; i++)
			{
				p[i]=this.Item(i);
			}
			return p;
		}
	}
}
