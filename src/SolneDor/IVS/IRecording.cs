using System;

namespace SolneDor.IVS
{
	/// <summary>
	/// A recording is identified by installation, video source entity and recording id together.
	/// </summary>
	public interface IRecording
	{
		/// <summary>
		/// The installation id.
		/// </summary>
		System.Guid InstallationID { get; }
		/// <summary>
		/// The entity id of the video source.
		/// </summary>
		long EntityID { get; }
		/// <summary>
		/// The id of the recording.
		/// </summary>
		long RecordingID { get; }
		/// <summary>
		/// False if the recording is a normal alarm recording.
		/// If the recording is a manual alarm recording this is true.
		/// </summary>
		bool IsAlarmRecording { get; }
		/// <summary>
		/// The begin of the recording.
		/// </summary>
		System.DateTime Start { get; }
		/// <summary>
		/// The end of the recording.
		/// </summary>
		System.DateTime Stop { get; }

	}
}
