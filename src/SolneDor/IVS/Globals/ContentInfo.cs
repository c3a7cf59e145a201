using System;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// What a camera service streams, as its "StatusContent" notice tells: the MIME type, the
	/// stream type and, when sent, the recording state.
	/// </summary>
	public class ContentInfo
	{
		public string MimeType = "";
		public int StreamType;
		public RecordingState RecordingState = RecordingState.None;

		/// <summary>
		/// Children: MIME type (string), stream type (int), optional recording state (int).
		/// </summary>
		public static ContentInfo FromGObject(GObject gObj)
		{
			ContentInfo info = new ContentInfo();
			info.MimeType = gObj.GetChildAt(0).AsString;
			info.StreamType = gObj.GetChildAt(1).AsInt4;
			if (gObj.ChildCount > 2)
			{
				info.RecordingState = (RecordingState)gObj.GetChildAt(2).AsInt4;
			}
			return info;
		}
	}
}
