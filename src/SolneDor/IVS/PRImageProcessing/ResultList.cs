/*
 * Collects search results as ISearchResultObject entries that hold a copy of each frame, scaled to
 * 160 pixels wide. After more than 500 entries it drops all stored pixels and from then on keeps
 * only timestamps, with lastImage holding the newest frame.
 */
using System;
using System.Collections;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// stores all search results
	/// </summary>
	public class ResultList : CollectionBase
	{
		/// <summary>
		/// new results are available - show them in gui
		/// </summary>
		public bool isnew;
		public bool noimages;
		public byte[] lastImage;


		public ResultList()
		{}
				

		public void add(byte[] data, long time, int ResX, int ResY)
		{
			
			
			int i;
			if(noimages)
			{
				lock(List)
				{
					List.Add(new ISearchResultObject(null, time,ResX,ResY));
					isnew=true;
					lastImage=data;
				}
			}
			else
			{
				// Wider frames are scaled to width 160 with the same aspect ratio. For 640x480,
				// ResY = 480/(640/160.0) = 120.
				if(ResX>160)
				{
					data=PrMatrixRGB.ResizeByteArrayRaw(data, ResX, ResY, 160, (int)(ResY/(ResX/(double)160)));
					ResY = (int)(ResY/(ResX/(double)160));
					ResX=160;
				}
				lock(List)
				{
					List.Add(new ISearchResultObject(data, time,ResX,ResY));
					isnew=true;
				}

				// Once the count passes 500, all stored image data is released, and noimages
				// switches later adds to timestamp-only entries.
				if(List.Count>500)
				{
					for(i=0; i<List.Count; i++)
					{
						((ISearchResultObject)List[i]).data=null;
					}
					lastImage=data;
					noimages=true;
					GC.Collect();
				}
			}
		}

		public new void Clear()
		{
			lock(List)
			{
				base.Clear();
			}
		}

		public ISearchResultObject item(int index)
		{
			ISearchResultObject isro=null;
			lock(List)
			{
				if(index<List.Count & index >=0 )
					isro =(ISearchResultObject) List[index];
			}
			return isro;
		}

		/// <summary>
		/// Returns the first entry with an equal timestamp, or null. item takes the same lock
		/// again, which the monitor allows on one thread.
		/// </summary>
		public ISearchResultObject itemByTimeStamp(long timestamp)
		{
			ISearchResultObject isro=null;

			lock(List)
			{
				for(int i=0; i<Count; i++)
				{
					if(item(i).timestamp == timestamp)
					{
						isro=item(i);
						break;
					}
				}
			}
			

			return isro;
		}
	}

	public class ISearchResultObject
	{
		public long timestamp;
		public byte[] data;
		public int ResX=640;
		public int ResY=480;
		public ISearchResultObject(long time)
		{
			timestamp = time;
		}
		public ISearchResultObject(byte[] data, long time, int ResX, int ResY)
		{
			// The pixel array is cloned, so later changes to the caller's buffer do not affect the
			// stored result.
			if(data!=null)this.data = data.Clone() as byte[];
			else this.data = null;
			timestamp = time;
			this.ResX=ResX;
			this.ResY=ResY;
		}
	}

	
}
