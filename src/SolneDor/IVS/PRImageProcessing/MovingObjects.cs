/*
 * Holds MovingObject entries, which can be looked up by index or by label.
 */
using System.Collections;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// collections of objects
	/// </summary>
	public class MovingObjects:CollectionBase
	{
		public MovingObjects()
		{}
	
		/// <summary>
		/// Returns null instead of throwing when index is at or past Count.
		/// </summary>
		public MovingObject Item(int index)
		{
			if(Count>0 & index<Count) return (MovingObject)List[index];
			else return null;
		}

		/// <summary>
		/// A linear scan that returns the first object with that label, or null.
		/// </summary>
		public MovingObject ItemWith(int label)
		{
			
			for(int i=0; i<Count; i++)
				if(Item(i).label==label) return (MovingObject)List[i];
			return null;
		}

		/// <summary>
		/// add new moving object
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="label"></param>
		public void add(int w, int h, int label)
		{
			MovingObject mo = new MovingObject(w,h,label);
			List.Add(mo);
		}
		/// <summary>
		/// Copies the label and bounds of mo into a new object whose tracking fields stay at their
		/// defaults. history is the same PathPoints instance, so points added through either object
		/// show in both. A null mo adds nothing.
		/// </summary>
		public void add(MovingObject mo, int w, int h)
		{
			if(mo!=null)
			{
				MovingObject mobj = new MovingObject(w,h,mo.label);
				mobj.maxx=mo.maxx;
				mobj.minx=mo.minx;
				mobj.maxy=mo.maxy;
				mobj.miny=mo.miny;
				mobj.history=mo.history;
				List.Add(mobj);
			}
				
		}


	
	
	
		}
}
