using System;
using System.Collections.Generic;
using System.Linq;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Cuts off normal and alarm recording ranges to a given time interval.
    /// </summary>
    public class ArchiveAbsoluteTimeRestriction : IArchiveRestriction
    {
        #region instance members

        public ArchiveAbsoluteTimeRestriction(long startTimestamp, long endTimestamp)
        {
            // No check is made that startTimestamp <= endTimestamp.
            _start = startTimestamp;
            _stop = endTimestamp;
        }

        // timestamps (milliseconds UTC) that limit the range.
        private long _start;
        private long _stop;

        public override bool Equals(object obj)
        {
            ArchiveAbsoluteTimeRestriction other = obj as ArchiveAbsoluteTimeRestriction;
            if (other == null)
            {
                return false;
            }
            return (this._start == other._start) && (this._stop == other._stop);
        }

        public override int GetHashCode()
        {
            // The hash depends on _start only. Restrictions that differ only in stop share a hash
            // code, which is still consistent with Equals.
            return (_start + _start).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(@"{0} Start:{1} ({2}), Stop: {3} ({4})", this.GetType().Name, TimeUtils.LongToDateTime(_start), this._start, TimeUtils.LongToDateTime(_stop), this._stop);
        }

        /// <summary>
        /// Common core for methods <see cref="IArchiveRestriction.FilterNormalRanges"/> and <see cref="IArchiveRestriction.FilterAlarmRanges"/>
        /// </summary>
        /// <param name="ranges">ranges to clip</param>
        /// <returns>ranges clipped to the time limits</returns>
        private List<Range> filterRanges(List<Range> ranges)
        {
            List<Range> retVal = new List<Range>();

            foreach (Range r in ranges)
            {
                // Touching counts as intersecting. A range ending exactly at _start is kept,
                // clipped to [_start,_start].
                if (r.Stop < _start || r.Start > _stop)
                {
                    // no intersection
                    continue;
                }
                // A range lying fully inside the limits is returned as the same instance, so its
                // Brush, Tag and alarm infos stay intact.
                if (r.Start >= _start && r.Stop <= _stop)
                {
                    // range lies within time limits -> return untouched range
                    retVal.Add(r);
                    continue;
                }
                // clip range and create a new one
                long start = Math.Max(r.Start, _start);
                long stop = Math.Min(r.Stop, _stop);
                Range newRange = new Range(r.InstallationID, r.ID, r.IsRecording, start, stop);
                newRange.Tag = r.Tag;
                retVal.Add(newRange);
            }
            return retVal;
        }

        /// <summary>
        /// Normal and alarm ranges are clipped identically.
        /// </summary>
        List<Range> IArchiveRestriction.FilterNormalRanges(List<Range> ranges)
        {
            return filterRanges(ranges);
        }

        List<Range> IArchiveRestriction.FilterAlarmRanges(List<Range> ranges)
        {
            return filterRanges(ranges);
        }


        #endregion


    }


    /// <summary>
    /// ATTENTION: Truncates normal recording to an empty list!
    /// 
    /// Constructs a list of ranges for all alarm recordings with a given alarm scenario.
    /// 
    /// Resulting ranges are clipped to the pre-alarm start time.
    /// </summary>
    public class AlarmRecordingsRestriction : IArchiveRestriction
    {
        public long AlarmScenarioID { get; private set; }

        public AlarmRecordingsRestriction(long id)
        {
            AlarmScenarioID = id;
        }

        public List<Range> FilterNormalRanges(List<Range> ranges)
        {
            // A new empty list is returned for any input, including null.
            return new List<Range>();   // no normal ranges
        }

        public List<Range> FilterAlarmRanges(List<Range> ranges)
        {
            // A negative ID returns the input list itself, unfiltered and unclipped.
            if (AlarmScenarioID < 0)    // no filter, take all
            {
                return ranges;
            }
            List<Range> retVal = new List<Range>();
            foreach (Range r in ranges)
            {
                // Each matching info yields its own range, bounded by the info and not by the
                // enclosing range. Ranges without a match contribute nothing.
                foreach (AlarmRecordingInfo info in r.AlarmRecordingInfos)
                {
                    // SERVER IS SENDING EVERYTHING!!
                    if (info.ID != AlarmScenarioID)
                        continue;

                    long start = info.Start;
                    long stop = info.Stop;
                    // IsRecording is forced to true. Tag and Brush are not carried over.
                    Range newRange = new Range(r.InstallationID, r.ID, true, start, stop);
                    newRange.AlarmRecordingInfos.Add(info);
                    retVal.Add(newRange);
                }
            }

            return retVal;
        }
    }
}
