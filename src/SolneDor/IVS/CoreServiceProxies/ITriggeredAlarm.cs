using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Status of a triggered alarm
	/// </summary>
	/// <see cref="ITriggeredAlarm"/>
	public enum AlarmStatus
	{
		/// <summary> Active status, while clients handle an alarm </summary>
		Active = 1,
		/// <summary> Indicates a new alarm </summary>
		New = 2,
		/// <summary> Handled and set aside. </summary>
		Deferred = 3,
		/// <summary> Processing taken back: neither new nor processed. </summary>
		Open = 4,
		/// <summary> Processed and controled by operator </summary>
		Processed = 5,
	}

	/// <summary>
	/// Indirect alarm object which is used instead of the real alarms in the clients.
	/// </summary>
	public interface ITriggeredAlarm
	{
		/// <summary> Alarm attributes </summary>
		Alarm Alarm {get;}
		/// <summary> Terminating event. </summary>
		IVSEventArgs Event {get;}
		/// <summary> Alarm status </summary>
		AlarmStatus Status {get;}
		/// <summary> Is the alarm over? </summary>
		bool AlarmEnded {get;}
		/// <summary> End time of the alarm. </summary>
		DateTime EndTime {get;}

		//attributes from Alarm and Event

		/// <summary> Time of the first alarm event. </summary>
		DateTime Time {get;}
		/// <summary> Installation id of alarm source. </summary>
		Guid InstallationID {get;}
		/// <summary> Id of the alarm terminating event. </summary>
		long EventID {get;}
		/// <summary> Unique id of the alarm. </summary>
		long AlarmID {get;}
		/// <summary> List of camera ids, which are associated to the alarm. </summary>
		IList<long> RecordingCameraIDs {get;}

		/// <summary> List of resolved cameras is valid (For future use) </summary>
		bool RecordingCameraIDsValid {get;}

		/// <summary> Was the alarm processed and saved? </summary>
		bool Processed {get;}
	}
}
