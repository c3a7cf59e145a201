/*
 * Groups the settings of an image search with their defaults: single-event requirement, partial
 * method, dead time 1, pixel threshold and object size 50, and 1.0 search frames per second.
 */
namespace SolneDor.IVS.PRImageProcessing
{
	public enum ISearchMode { Accurate, Fast, Sloopy };

	public enum ISearchApplications { AnyMotion, SingleEvent };

	public enum ISearchMethod { Full, Partial }

	public class ISearchPreferences{

		public int Mode;
		public ISearchApplications Requirement = 
			ISearchApplications.SingleEvent;
		/// <summary>
		/// Method holds an ISearchMethod value cast to int.
		/// </summary>
		public int Method = (int)ISearchMethod.Partial;
		public int DeadTime=1;
		public int PixelThreshold=50;
		public int ObjectSize=50;
		public double SearchFPS=1.0;

	}
}
