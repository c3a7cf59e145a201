using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Renderer
{
	/// <summary>
	/// MxPEG handler that only sets the codec and source type.
	/// </summary>
	public class ImageHandlerMXPGImage : ImageHandler
	{
		public ImageHandlerMXPGImage(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.MXPG; 
			MyVideoSource = VideoSource.MxPEG;
		}
		 
	}
}
