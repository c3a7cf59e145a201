/*
 * Serializable record of one flyout's visibility and bounds, keyed by an installation GUID and an
 * ID.
 */
using System;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Store the flyout state in files
    /// </summary>
	[Serializable]
	public class FlyoutState
	{
        public Guid InstallationID;
		public long ID;
		public bool Showing;
		public bool UseDefaultBounds;
		public Rectangle Bounds;

		/// <summary>
		/// The defaults are an empty GUID, ID -1, not showing, default bounds off and an empty
		/// rectangle.
		/// </summary>
		public FlyoutState() :
            this(Guid.Empty, -1, false, false, Rectangle.Empty)
        {
		}

		public FlyoutState(Guid installationID, long id, bool showing, bool useDefaultBounds, Rectangle bounds)
		{
            InstallationID = installationID;
			ID = id;
			Showing = showing;
			UseDefaultBounds = useDefaultBounds;
			Bounds = bounds;
		}

        #region public methods

        public override string ToString()
        {
            // For ID 3, not showing and no default bounds, this yields "[ FlyoutState ] ID = 3 ,
            // not showing, do not use default bounds,Bounds = ...".
            return "[ FlyoutState ] ID = " + ID + " ," + (Showing ? "" : " not") +
                " showing," + (UseDefaultBounds ? "" : " do not") +
                " use default bounds,Bounds = " + Bounds;
        }

        #endregion public methods
    }
}
