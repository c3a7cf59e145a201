/*
 * Keeps image frames in timestamp order. insertByTimeStamp places each frame by its timestamp,
 * Item reads by index with a range check, and consume takes frames from the front.
 */
using System.Collections;



namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// a search frame
	/// </summary>

	public class ISearchImageFrameCollection : CollectionBase
	{
		public ISearchImageFrameCollection()
		{}

		public void add(ISearchImageFrame ssif)
		{
			lock(List)
			{
				List.Add(new ISearchImageFrame(ssif.data, ssif.height, ssif.width,ssif.timestamp));
			}
		}
		public void insertByTimeStamp(ISearchImageFrame ssif)
		{
			if(ssif!=null)
			{
				// With zero entries the frame is appended without sorting, and that path
				// shares the caller's data array instead of cloning it.
				if(Count>0)
				{
					int index=Count;
					// Walks back from the end while the new frame is older, so it lands after
					// every frame with an equal or smaller timestamp. With [10,20,30], 25 goes to
					// index 2 and 5 goes to index 0.
					while(ssif.timestamp<Item(index-1).timestamp & index>0)
					{
						index--;
						if(index==0)break;
					}
					List.Insert(index, new ISearchImageFrame( ssif.data.Clone() as byte[], ssif.height, ssif.width,ssif.timestamp));
				}
				else add(ssif);
			}
		}



		public ISearchImageFrame Item(int index)
		{
			ISearchImageFrame isif = null;
			lock(List)
			{
				if(index>=0 & index<Count)isif = (ISearchImageFrame)List[index];
			}
			return isif;
		}

		/// <summary>
		/// The list must not be empty, because List[0] on an empty collection throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public ISearchImageFrame consume()
		{
			ISearchImageFrame isif = null;
			lock(List)
			{
				isif= (ISearchImageFrame)List[0];
				RemoveAt(0);
			}
			return isif;
		}
	}

	public class ISearchImageFrame
	{
		/// <summary>
		/// pixeldata
		/// </summary>
		public byte[] data;
		public int width;
		public int height;
        public long timestamp;

        public ISearchImageFrame()
        { }

        /// <summary>
        /// Height comes before width in this parameter list.
        /// </summary>
        public ISearchImageFrame(byte[] bild, int h, int w, long time)
        {
			data=bild;
			width=w;
			height=h;
			timestamp=time;
		}
  	}
}
