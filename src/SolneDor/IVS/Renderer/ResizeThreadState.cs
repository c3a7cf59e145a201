/*
 * Holds a width and height that are fixed once the instance is constructed.
 */
namespace SolneDor.IVS.Renderer
{
	internal class ResizeThreadState
	{
		internal readonly int Width;
		internal readonly int Height;

		internal ResizeThreadState(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
