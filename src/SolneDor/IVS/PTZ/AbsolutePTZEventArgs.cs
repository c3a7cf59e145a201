/*
 * Defines three EventArgs types that carry double values, set by their constructors and held in
 * public fields that stay writable: pan and tilt together, zoom alone, or one scroll value.
 */
using System;

namespace SolneDor.IVS.PTZ
{
	/// <summary>
	/// Summary description for AbsolutePTZEventArgs.
	/// </summary>
	public class PanTiltScrollEventArgs : EventArgs
	{
		public double panRelPos;
		public double tiltRelPos;
		
		public PanTiltScrollEventArgs(double panRelPos, double tiltRelPos)
		{
			this.panRelPos = panRelPos;
			this.tiltRelPos = tiltRelPos;
		}
	}

	public class ZoomScrollEventArgs : EventArgs
	{
		public double zoomRelPos;
		
		public ZoomScrollEventArgs(double zoomRelPos)
		{
			this.zoomRelPos = zoomRelPos;
		}
	}

	public class ButtonScrollEventArgs : EventArgs
	{
		public double scrollValue;

		/// <summary>
		/// No range check is made, so any double, including NaN, passes through unchanged.
		/// </summary>
		public ButtonScrollEventArgs(double scrollValue)
		{
			this.scrollValue = scrollValue;
		}
	}
}
