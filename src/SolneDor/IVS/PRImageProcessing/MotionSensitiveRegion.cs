namespace SolneDor.IVS.PRImageProcessing
{
    using System.Drawing;

    /// <summary>
    /// Motion sensitive region type class
    /// </summary>
    public class MotionSensitiveRegion
    {
        #region properties
        /// <summary>
        /// Gets the points which define the motion sensitive region area
        /// </summary>
        public PointF[] Points
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the threshold value for the region
        /// </summary>
        public float Threshold
        {
            get;
            private set;
        }
        #endregion properties

        #region creation
        /// <summary>
        /// Passive constructor of the MotionSensitiveRegion class
        /// </summary>
        public MotionSensitiveRegion()
        {
            // The default is an empty area with threshold zero, never null points.
            this.Points = new PointF[0];
            this.Threshold = .0f;
        }

        /// <summary>
        /// Constructor of the MotionSensitiveRegion class
        /// </summary>
        /// <param name="points">Area the region should cover</param>
        /// <param name="threshold">Threshold value [0,1] for the region</param>
        public MotionSensitiveRegion(PointF[] points, float threshold)
        {
            // The array is stored as given, so later changes by the caller show up in the region.
            this.Points = points;
            this.Threshold = threshold;
        }
        #endregion creation
    }
}
