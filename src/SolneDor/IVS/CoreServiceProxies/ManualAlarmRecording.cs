using System;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.CoreServiceProxies
{	
	/// <summary>
	/// Triggered Alarm for manual recordings.
	/// </summary>
	public class ManualAlarmRecording : DefaultTriggeredAlarm
	{
		/// <summary>
		/// Stays null unless the event args are UserCommentArgs.
		/// </summary>
		private string _comment;
		/// <summary>
		/// Stays null unless the event args are UserCommentArgs.
		/// </summary>
		private string _adUser;

		/// <summary>
		/// Returns the comment, which the user has given to the recording.
		/// </summary>
		/// <see cref="UserComment"/>
		public string UserComment
		{
			get { return _comment; }
		}

		/// <summary>
		/// Returns the ID of the user, who has made the recording.
		/// </summary>
		/// <see cref="ActiveDirectoryUser"/>
		public long UserID
		{
			// Read from the event rather than stored, so it follows whatever Event currently
			// holds.
			get { return Event.CauseID; }
		}

		/// <summary>
		/// Returns the Active Directory User, who has made the recording.
		/// </summary>
		/// <see cref="UserID"/>
		public string ActiveDirectoryUser
		{
			get { return _adUser; }
		}

		/// <summary> Create a new triggered manual alarm recording. </summary>
		public ManualAlarmRecording(IVSEventArgs args)
		{
			// Event must be set before anything else reads it, since UserID and the base alarm
			// data come from it.
			Event = args;
			Alarm = Alarm.CreateManualRecordingAlarm(args.ID);
			Alarm.InstallationID = args.InstallationID;
			RecordingCameraIDsValid = true;

			// event source can be a camera or a distribution, allowed exactly for playback
			// valid source of event is EntityType.CameraType or SubTypes.PlaybackMThumb (subtype of distribution)
			IEntityMgrProxy im = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID);
			// A null result leaves the camera list empty and the alarm name unchanged.
			IEntity sourceEntity = im.GetLocalEntity(args.SourceID);
			if (sourceEntity != null)
			{
				if (im.IsSubType(EntityType.VideoSource, sourceEntity.Type))
				{
					this._recordingCamIds.Add(sourceEntity.ID);
				}
				else
				{									
					// A source that is not a camera is looked up one level up, so a playback
					// distribution resolves to its parent camera. Only one parent level is
					// checked.
					sourceEntity = sourceEntity.Parent;
					if (sourceEntity != null)
					{
						if (im.IsSubType(EntityType.VideoSource, sourceEntity.Type))
						{
							this._recordingCamIds.Add(sourceEntity.ID);
						}
					}
				}
			}

			// add name of source e.g. distribution group
			if (sourceEntity != null)
			{
				// If the parent was taken, the parent's name is used here even when it is not a
				// camera.
				Alarm.Name = sourceEntity.Name;
			}

			if (args is UserCommentArgs)
			{
				UserCommentArgs ucArgs = (UserCommentArgs)args;
				this._comment = ucArgs.Comment;

				this._adUser = ucArgs.ActiveDirectoryUser;

				if (ucArgs.Action == UserCommentArgs.ActionType.OralMessage)
				{
					// Only oral messages get this fixed media id; other actions keep the media id
					// of the created alarm.
					Alarm.MediaID = 11995;
				}
			}
		}
	}
}
