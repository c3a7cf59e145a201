/*
 * Stores a tracked object's path as PathPoint entries and turns them into System.Drawing points
 * for drawing.
 */
using System.Collections;
using System.Drawing;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary for array
	/// </summary>
	/// 
	public class PathPoints:CollectionBase
	{
		public PathPoints()
		{}

		public void add(PathPoint p)
		{
			List.Add(p);
		}

		/// <summary>
		/// An index outside the list gives null.
		/// </summary>
		public PathPoint Item(int index)
		{
			PathPoint p=null;
			if(index>=0 & index<Count)p=(PathPoint)List[index];
			return p;
		}

		/// <summary>
		/// Returns null for an empty path. Otherwise it returns one Point per entry, in list order,
		/// built from each entry's x and y.
		/// </summary>
		public System.Drawing.Point[] getPointArray()
		{
			System.Drawing.Point[] p=null;
			if(Count>0)p = new System.Drawing.Point[Count];
			if(p==null) return p;
			
			p[0]=new System.Drawing.Point(Item(0).x , Item(0).y);
			for(int i=1; i<Count; i++)
			{
				p[i-1]=new System.Drawing.Point(Item(i-1).x , Item(i-1).y);
				p[i]=new System.Drawing.Point(Item(i).x , Item(i).y);
			}
			

			return p;
		}
	}
}
