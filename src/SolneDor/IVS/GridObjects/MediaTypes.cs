using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// The media types the AVI export asks a camera's recording for and tells its frames apart by,
	/// as FRAME_TYPE codes (as CameraGridObject.FrameType names them: H.264 travels in MPEG-4
	/// I/P frames, MJPEG is the Mobotix JPEG, tracking the VA track frame). Commands and XML have
	/// no code; their numbers stay clear of the FRAME_TYPE codes.
	/// </summary>
	public static class MediaTypes
	{
		public const int VIDEO = FRAME_TYPE.JPEG;
		public const int VIDEO_JPEG = FRAME_TYPE.JPEG;
		public const int VIDEO_MJPEG = FRAME_TYPE.MOBOTIX_JPEG;
		public const int VIDEO_MPEG4_I_FRAME = FRAME_TYPE.MPEG4_IFRAME;
		public const int VIDEO_MPEG4_P_FRAME = FRAME_TYPE.MPEG4_PFRAME;
		public const int VIDEO_MPEG4_B_FRAME = FRAME_TYPE.MPEG4_BFRAME;
		public const int VIDEO_H264 = FRAME_TYPE.MPEG4_IFRAME;
		public const int VIDEO_H264_KEYFRAME = FRAME_TYPE.MPEG4_IFRAME;
		public const int AUDIO = FRAME_TYPE.AUDIO;
		public const int TRACKING = FRAME_TYPE.VA_TFRAME;
		public const int COMMAND = 1002;
		public const int XML = 1003;
	}
}
