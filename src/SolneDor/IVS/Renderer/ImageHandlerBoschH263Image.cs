/*
 * Configures the base image handler for H.263 video from the BoschH263 source, changing nothing
 * else.
 */
using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Renderer
{
	public class ImageHandlerBoschH263Image : ImageHandler
	{
		public ImageHandlerBoschH263Image(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.H263;
			MyVideoSource = VideoSource.BoschH263;
		} 
	}
}
