/*
 * Holds a read-only snapshot of the audio and video frames received, stored and dropped, the data
 * received and missed, and the time range covered. All values are fixed by the constructor, and
 * ToString prints them on one line.
 */
using System;

namespace SolneDor.IVS {

	public class ContentFrameStatistic {
		public readonly int AudioFramesReceived;
		public readonly int AudioFramesStored;
		public readonly int AudioFramesDroppped;
		
		public readonly int VideoFramesReceived;
		public readonly int VideoFramesStored;
		public readonly int VideoFramesDroppped;
		
		public readonly long DataReceived;
		public readonly long DataMissed;
		public readonly TimeSpan Timerange;
		/// <summary>
		/// Arguments are stored as given: nothing checks for negative counts, or for stored plus
		/// dropped exceeding received.
		/// </summary>
		public ContentFrameStatistic(	int	audioFramesReceived, 
										int audioFramesStored,
										int audioFramesDroppped, 
										int videoFramesReceived, 
										int videoFramesStored,
										int videoFramesDroppped,
										long dataReceived,
										long dataMissed,
										TimeSpan timerange) {
			AudioFramesReceived = audioFramesReceived;
			AudioFramesStored = audioFramesStored;
			AudioFramesDroppped = audioFramesDroppped;
			VideoFramesReceived = videoFramesReceived;
			VideoFramesStored = videoFramesStored;
			VideoFramesDroppped = videoFramesDroppped;
			DataReceived = dataReceived;
			DataMissed = dataMissed;
			Timerange = timerange;
		}

		/// <summary>
		/// Starts with the runtime type name, so a subclass shows its own name; for example, 10
		/// audio frames received, 8 stored and 2 dropped print as "Audio(R,S,D): 10,8,2".
		/// </summary>
		public override String ToString() {
			return String.Format("{0} "+
								"Audio(R,S,D): {1},{2},{3} " +
								"Video(R,S,D): {4},{5},{6} " +
								"Data(R,M): {7},{8} " +
								"Timerange: {9}" 
								,GetType().Name
								,AudioFramesReceived
								,AudioFramesStored
								,AudioFramesDroppped
								,VideoFramesReceived
								,VideoFramesStored
								,VideoFramesDroppped
								,DataReceived
								,DataMissed
								,Timerange);
		}
	}

}
