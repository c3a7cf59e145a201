using System.Collections;
using System.Windows.Forms;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// UI for a stopwatch
	/// </summary>
	public class Stopuhr:CollectionBase
	{
		/// <summary>
		/// a list with the generated values
		/// 
		/// </summary>
		public int counter=0;
		public int numbers=55;
		public Stopuhr()
		{
		}
		/// <summary>
		/// add method to add new time object
		/// </summary>
		/// <param name="ms">elapsed milliseconds</param>
		public void add(double ms)
		{
			double m=0;
			m=ms;
			List.Add(m);
			if(Count>numbers)RemoveAt(0);
			// Counter wraps to zero after passing numbers, independent of how many values are
			// held.
			if(counter>numbers)counter=0;
			else counter++;
		}
		/// <summary>
		/// Mean of the stored timings; zero when empty.
		/// </summary>
		public double getAverage()
		{
			double da=0;
			for(int i=0; i<Count; i++)
			{
				da+=(double)List[i];
			}
			if(Count>0)da=da/Count;

			return da;
		}
	}

	public enum ImageType {RGB, GRAYSCALE};
  public enum DistanceType { EUCLIDEAN, EUCLIDEAN_APPROX, MANHATTAN, OLDSCHOOL, ALTERED_SCHUMACHER, CHESSBOARD, QUASI_EUCLIDEAN };

  public interface Filter
  {
    FilterImage Apply(FilterImage filterImage);
    void Apply(FilterImage source, FilterImage destination);
    void Init(int width, int height, int numberOfChannels);
  }
}
