/*
 * A queue of show flags. add appends at the end and consume returns and removes the first, so the
 * list must not be empty when consume is called.
 */
using System.Collections;

namespace SolneDor.IVS.PRImageProcessing
{
	public class ShowImageCollection : CollectionBase
	{
		public ShowImageCollection()
		{}

		public void add(bool show)
		{
			bool s=false;
			s= show;
			List.Add(s);
		}

		public bool Item(int index)
		{
			return (bool)List[index];
		}

		public bool consume()
		{
			bool s=false;
			s=(bool)List[0];
			RemoveAt(0);
			return s;
		}
	}
}
