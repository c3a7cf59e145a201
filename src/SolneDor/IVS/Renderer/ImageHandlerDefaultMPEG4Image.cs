using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Renderer
{
	/// <summary>
	/// MPEG-4 (DX50) handler that only sets the codec and source type.
	/// </summary>
	public class ImageHandlerDefaultMPEG4Image : ImageHandler
	{
		public ImageHandlerDefaultMPEG4Image(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.MPEG4_DX50;
			MyVideoSource = VideoSource.DefaultMPEG4;
		}

	}
}
