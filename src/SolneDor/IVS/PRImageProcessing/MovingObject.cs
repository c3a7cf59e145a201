namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// the class for a moving object
	/// </summary>
	public class MovingObject
	{
		/// <summary>
		/// the coordinates for the moving pixels
		/// </summary>
		public int maxx;
		public int maxy;
		public int minx;
		public int miny;
		public int label;
		/// <summary>
		/// the coordinates for the previous moving object
		/// </summary>
		public int oldx=-1;
		public int oldy=-1;
		public int oldw=-1;
		public int oldh=-1;
		/// <summary>
		/// Large starting distance so the first measured distance is always smaller.
		/// </summary>
		public double oldd=100000;
		/// <summary>
		/// the coordinates for the actual moving object
		/// </summary>
		public int x=-1;
		public int y=-1;
        /// <summary>
        /// counter how often old=-1
        /// </summary>
        public int old=-1;

		/// <summary>
		/// history of all object positions
		/// </summary>
		public PathPoints history = new PathPoints();

        public MovingObject()
        { }

		/// <summary>
		/// Only the minimums are seeded with the frame size so any smaller coordinate replaces
		/// them; the maximums start at zero.
		/// </summary>
		public MovingObject(int w, int h, int label)
		{
			miny = h;
			minx = w;
			this.label=label;
		}
	}
}
