/*
 * Stores ArrayLists of content frames in insertion order. item casts back to ArrayList without a
 * range check, so a bad index throws from the inner list.
 */
using System.Collections;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary description for framecollection.
	/// </summary>
	public class ContentFrameCollection:CollectionBase
	{
		public ContentFrameCollection()
		{
		}

		public void add(ArrayList ContentFrames)
		{
			List.Add(ContentFrames);
		}

		public ArrayList item(int index)
		{
			return (ArrayList)List[index];
		}
	}
}
