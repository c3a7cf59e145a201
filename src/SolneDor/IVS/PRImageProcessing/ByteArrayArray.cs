/*
 * A first-in first-out buffer that holds at most size byte arrays.
 */
using System.Collections;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary for array
	/// </summary>
	/// 
	public class ByteArrayArray : CollectionBase
	{

		private int size;
		public ByteArrayArray(int size)
		{
			this.size=size;
		}

		public void add(byte[] barray)
		{
			List.Add(barray);
				// With size 3, a fourth add drops the oldest array; with size 0, nothing is kept.
				if(Count>size) RemoveAt(0);
		}
		public byte[] item(int index)
		{
			return (byte[])List[index];
		}

	}
}
