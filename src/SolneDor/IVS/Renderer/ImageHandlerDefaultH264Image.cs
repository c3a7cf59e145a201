/*
 * Configures the base image handler for H.264 video from the DefaultH264 source, keeping all other
 * base behavior.
 */
using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Renderer
{
	public class ImageHandlerDefaultH264Image : ImageHandler
	{
		public ImageHandlerDefaultH264Image(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.H264;
			MyVideoSource = VideoSource.DefaultH264;
		}
	}
}
