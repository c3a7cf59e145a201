/*
 * Holds an x, y, width, height and pixel size as private floats, which only the second constructor
 * sets.
 */
namespace SolneDor.IVS.PRImageProcessing
{
	public class Recon
	{
		private float x,y,w,h,pixelsize;

		public Recon()
		{ }

		public Recon(float x, float y, float w, float h, float pixelsize)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.pixelsize = pixelsize;
		}
	}
}
