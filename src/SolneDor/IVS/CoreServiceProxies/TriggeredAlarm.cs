using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;
using System.Collections.ObjectModel;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// This class contains a default implementation of a
    /// triggered alarm.
    /// </summary>
    public class DefaultTriggeredAlarm : ITriggeredAlarm
    {
        #region Variables
        /// <summary>
        /// Internal list of camera id that should be recorded
        /// </summary>
        protected List<long> _recordingCamIds = null;
        #endregion Variables

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public DefaultTriggeredAlarm()
        {
            // A new alarm starts as New, with an empty camera list that counts as valid and no end
            // reached.
            this.Status = AlarmStatus.New;
            this.RecordingCameraIDsValid = true;
            this._recordingCamIds = new List<long>();
            this.AlarmEnded = false;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Alarm, if available
        /// </summary>
        public Alarm Alarm
        {
            get;
            protected set;
        }

        /// <summary>
        /// Alarm event
        /// </summary>
        public IVSEventArgs Event
        {
            get;
            protected set;
        }
        /// <summary>
        /// Processing status of the alarm
        /// </summary>
        public AlarmStatus Status
        {
            get;
            set;
        }


        public bool RecordingCameraIDsValid
        {
            get;
            protected set;
        }

        /// <summary>
        /// Callers get a read-only view, so the list can only change through subclasses.
        /// </summary>
        public IList<long> RecordingCameraIDs
        {
            get
            {
                return new ReadOnlyCollection<long>(this._recordingCamIds);
            }
        }

        public bool AlarmEnded
        {
            get;
            set;
        }

        public DateTime EndTime
        {
            get;
            set;
        }

        #endregion

        #region ITriggeredAlarm implementation
        /// <summary>
        /// The alarm event time
        /// </summary>
        public DateTime Time
        {
            get
            {
                if (Event != null)
                    return this.Event.Time;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The installation id
        /// </summary>
        public Guid InstallationID
        {
            get
            {
                if (Event != null)
                    return this.Event.InstallationID;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// The event id
        /// </summary>
        public long EventID
        {
            get
            {
                if (Event != null)
                    return this.Event.ID;
                return -1;
            }
        }

        /// <summary>
        /// The alarm id
        /// </summary>
        public long AlarmID
        {
            get
            {
                if (Event != null)
                    return this.Event.SourceID;
                return -1;
            }
        }

        /// <summary>
        /// True if the alarm was already processed, else false
        /// </summary>
        public bool Processed
        {
            get
            {
                return Status == AlarmStatus.Processed;
            }
            set
            {
                // Setting this to false moves the status to Open, not back to New.
                Status = value ? AlarmStatus.Processed : AlarmStatus.Open;
            }
        }
        #endregion ITriggeredAlarm implementation

        #region Methods
        public override string ToString()
        {
            // Reads Event directly, so this throws for an alarm without an event, unlike the
            // guarded properties below.
            return "[DefaultTriggeredAlarm] Installation = " + this.Event.InstallationID +
                        ", AlarmID = " + this.AlarmID +
                        ", EventID = " + this.EventID +
                        ", Time = " + Time.ToShortTimeString() + ", " +
                        (this.Alarm == null ? "Alarm not loaded" : this.Alarm.ToString());
        }

        /// <summary>
        /// Alarms are equal when their event IDs match, so two alarms without an event (both -1)
        /// count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is ITriggeredAlarm))
            {
                return false;
            }

            ITriggeredAlarm other = obj as ITriggeredAlarm;
            bool equal = this.EventID == other.EventID;

            return equal;
        }

        public override int GetHashCode()
        {
            return (int)this.EventID;
        }
        #endregion Methods
    }

    /// <summary>
    /// This class represents an alarm triggered by an alarm event.
    /// </summary>
    public class TriggeredAlarm : DefaultTriggeredAlarm
    {

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggeredAlarm"/> class.
        /// </summary>
        public TriggeredAlarm(AlarmTriggeredArgs args)
        {
            this.Event = args;
            // Version 1 events carry no camera list, so the list is marked as not valid instead of
            // being taken as empty.
            if (args.Version == 1)
            {
                this.RecordingCameraIDsValid = false;
            }
            else
            {
                this.RecordingCameraIDsValid = true;
                this._recordingCamIds.AddRange(args.CameraIDs);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggeredAlarm"/> class.
        /// </summary>
        public TriggeredAlarm(AlarmTriggeredArgs args, Alarm alarm)
            : this(args)
        {
            this.Alarm = alarm;
            // Needs a non-null alarm, because CalculateEndTime reads its Duration.
            CalculateEndTime(args.Time);
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Calculates endtime from time and alarm duration
        /// </summary>
        /// <param name="time"></param>
        public void CalculateEndTime(DateTime time)
        {
            // For example, args.Time at 12:00:00 with a Duration of 1500 gives an EndTime of
            // 12:00:01.5. The cast to int overflows for durations longer than about 24.8 days.
            this.EndTime = time + new TimeSpan(0, 0, 0, 0, (int)this.Alarm.Duration); // alarm.Duration is in ms		
        }
        #endregion Methods
    }

}
