using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Information about alarm recordings (alarm scenario ID, start time, stop time)
    /// </summary>
    public class AlarmRecordingInfo: IComparable, IComparable<AlarmRecordingInfo>
    {
        /// <summary>
        /// Empty constructor for serialization
        /// </summary>
        public AlarmRecordingInfo()
        {
        }

        /// <summary>
        /// Initializes an alarm-recording-info.
        /// </summary>
        /// <param name="id">Alarm scenario ID</param>
        /// <param name="start">Storage position (time stamp) right before the trigger</param>
        /// <param name="stop">Storage position (time stamp) right after the end of the event</param>
        public AlarmRecordingInfo(long id, long start, long stop)
        {
            // Start and Stop are stored as given, with no ordering check.
            ID = id;
            Start = start;
            Stop = stop;
        }

        /// <summary>
        /// Alarm scenario ID
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Storage position (time stamp) right before the trigger
        /// </summary>
        public long Start { get; internal set; }

        /// <summary>
        /// Storage position (time stamp) right after the end of the event
        /// </summary>
        public long Stop { get; internal set; }

        /// <summary>
        /// Human readable representation
        /// </summary>
        /// <returns>ID, start, duration</returns>
        public override string ToString()
        {
            // Duration uses integer division, so 2500 ms prints as 2s.
            return string.Format("{0} ID: {4}, Start: {1} / {2}, Duration {3}s", this.GetType().Name, this.Start, TimeUtils.LongToDateTime(this.Start), (this.Stop - this.Start) / 1000, ID);
        }

        public int CompareTo(object obj)
        {
            // Null or any other type becomes null, and this instance then sorts before it.
            return CompareTo(obj as AlarmRecordingInfo);
        }

        public int CompareTo(AlarmRecordingInfo other)
        {
            // Null sorts after every instance. Only Start is compared, so infos with equal Start
            // but different IDs compare as equal.
            if (other == null)
                return -1;

            // arrange alarms in ascending order of their start time (oldest alarm first)
            if (other.Start > Start)
                return -1;
            else if (other.Start < Start)
                return 1;
            else
                return 0;
        }
    }
}
