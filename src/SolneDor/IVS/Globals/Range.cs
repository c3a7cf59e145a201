using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    #region Range
    /// <summary>
    /// A simple range class.
    /// </summary>
    public class Range
    {
        #region constructors
        /// <summary>
        /// Initializes a range.
        /// </summary>
        /// <param name="start">Start time</param>
        /// <param name="stop">Stop time</param>
        public Range(long start, long stop)
            : this(Guid.Empty, -1, true, start, stop)
        {
        }

        /// <summary>
        /// Initializes a range.
        /// </summary>
        /// <param name="id">ID of the recording to which this range belongs.</param>
        /// <param name="start">Start time</param>
        /// <param name="stop">Stop time</param>
        public Range(long id, long start, long stop)
            : this(Guid.Empty, id, true, start, stop)
        {
        }

        /// <summary>
        /// Initializes a range.
        /// </summary>
        /// <param name="installationID">ID of the installation to which this range belongs.</param>
        /// <param name="id">ID of the recording to which this range belongs.</param>
        /// <param name="isRecording">True if recording was active, false otherwise</param>
        /// <param name="start">Start time</param>
        /// <param name="stop">Stop time</param>
        public Range(Guid installationID, long id, bool isRecording, long start, long stop)
        {
            // Start and Stop are stored as given. Nothing enforces Start <= Stop, and all fields
            // except Brush, Tag and the alarm list are fixed after construction.
            InstallationID = installationID;
            ID = id;
            IsRecording = isRecording;
            Start = start;
            Stop = stop;
        }
        #endregion
        #region fields
        private const string _class = "Range";
        /// <summary>
        /// The logger is keyed to the declaring type, so all Range instances share one logger.
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>Start time</summary>
        public readonly long Start = -1;

        /// <summary>Stop time</summary>
        public readonly long Stop = -1;

        /// <summary>ID of the installation to which this range belongs</summary>
        public readonly Guid InstallationID = Guid.Empty;

        /// <summary>ID of the recording to which this range belongs or -1</summary>
        public readonly long ID = -1;

        /// <summary>True if recording was active, false otherwise</summary>
        public readonly bool IsRecording = true;

        /// <summary>special color (null: use default color scheme coded in paintbox)</summary>
        public Brush Brush;

        /// <summary>
        /// Tag is copied when ArchiveAbsoluteTimeRestriction clips a range. Combine and Cumulate
        /// build new ranges without it.
        /// </summary>
        public object Tag;

        /// <summary>Information about alarm-recordings associated with this range</summary>
        public List<AlarmRecordingInfo> AlarmRecordingInfos = new List<AlarmRecordingInfo>();

        /// <summary>
        /// Helper function to construct debugging info
        /// </summary>
        /// <returns>Human readable name.</returns>
        protected virtual string getName()
        {
            return "Range<" + Start + "," + Stop + ">";
        }

        /// <summary>an empty Range that stands for "not recording"</summary>
        public static readonly Range NoRecordingRange = new Range(Guid.Empty, -1, false, 0,
            TimeUtils.DateTimeToLong(DateTime.MaxValue));
        #endregion

        #region instance member functions
        /// <summary>
        /// Checks if this range overlaps the interval [start, stop].
        /// </summary>
        /// <param name="start">Start of the interval</param>
        /// <param name="stop">Stop of the interval</param>
        /// <returns>True if the range overlaps the interval [start, stop] or has no stop time</returns>
        public bool Visible(long start, long stop)
        {
            // A Stop of -1 marks an open-ended range, which is visible from its Start onward. Both
            // ends are inclusive. For example, [100,200] is visible in [200,300] but not in
            // [201,300].
            bool retVal = (Stop >= start || Stop == -1) && Start <= stop;
            return retVal;
        }

        /// <summary>
        /// Performs a containment check on a timestamp without tolerance.
        /// </summary>
        /// <param name="time">Timestamp to test.</param>
        /// <returns>True if the timestamp lies in the interval [Start; Stop]</returns>
        public bool Contains(long time)
        {
            // With zero tolerance both ends are inclusive, so Contains(Start) and Contains(Stop)
            // are true.
            return this.Contains(time, 0);
        }

        /// <summary>
        /// Performs a loose containment check using a tolerance.
        /// </summary>
        /// <param name="time">Timestamp to test</param>
        /// <param name="tolerance">Tolerance in milliseconds.</param>
        /// <returns>True if the timestamp lies in the interval [Start - tolerance; Stop + tolerance], inclusive.</returns>
        public bool Contains(long time, long tolerance)
        {
            string _method = "[" + getName() + ".Contains]";
            // Tolerance widens both ends. For example, Start 1000, Stop 2000 and tolerance 500
            // accept 500 through 2500.
            bool retVal = (time >= Start - tolerance) && (time <= Stop + tolerance);
            return retVal;
        }

        /// <summary>
        /// Performs a intersection test on another range without tolerance.
        /// </summary>
        /// <param name="r">Range to test for intersection.</param>
        /// <returns>True if the ranges intersect.</returns>
        public bool Intersects(Range r)
        {
            return this.Intersects(r, 0);
        }

        /// <summary>
        /// Performs a loose intersection test on another range using a tolerance.
        /// </summary>
        /// <param name="r">Range to test for intersection.</param>
        /// <param name="tolerance">Tolerance in milliseconds.</param>
        /// <returns>True if the ranges intersect.</returns>
        public bool Intersects(Range r, long tolerance)
        {
            // The method tag is built on every call, though it is only used in the warning below.
            string _method = "[" + getName() + ".Intersects]";
            if (r == null)
            {
                // This should not happen.
                _log.WarnFormat("{0} Argument is null", _method);
                // A null argument is logged and treated as "no intersection" instead of throwing.
                return false;
            }
            bool retVal = false;
            // The first two tests catch r starting or ending inside this range. The third catches
            // this range lying inside r. Together they cover every overlap of ranges with Start <=
            // Stop. Tolerance also bridges gaps: with 1000, [0,1000] and [2000,3000] intersect.
            if (Contains(r.Start, tolerance))
            {
                retVal = true;
            }
            else if (Contains(r.Stop, tolerance))
            {
                retVal = true;
            }
            else if (r.Contains(this.Start, tolerance) || r.Contains(this.Stop, tolerance))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the smallest <see cref="Range"/> containing the union of the given ranges.
        /// </summary>
        /// <param name="r">Range that the result should be combined with.</param>
        /// <returns>The smallest range containing the given range and itself.</returns>
        public Range Combine(Range r)
        {
            string _method = "[" + getName() + ".Combine]";
            if (r == null)
            {
                // A null argument returns this same instance, not a copy.
                return this;
            }
            long min = Math.Min(this.Start, r.Start);
            // The result spans any gap between the two ranges. For example, [0,10] combined with
            // [20,30] gives [0,30].
            long max = Math.Max(this.Stop, r.Stop);
            // Installation, ID and IsRecording come from this range only. Brush and Tag are not
            // carried over.
            Range retVal = new Range(InstallationID, this.ID, this.IsRecording, min, max);
            // The alarm lists of both ranges are concatenated. Duplicates are kept and the order
            // is not re-sorted.
            retVal.AlarmRecordingInfos.AddRange(this.AlarmRecordingInfos);
            retVal.AlarmRecordingInfos.AddRange(r.AlarmRecordingInfos);
            return retVal;
        }

        /// <summary>
        /// Checks whether time lies before or after this range.
        /// Returns +/-1 if t less than Start, Stop less than t.
        /// Returns 0 if between and inclusive.
        /// </summary>
        /// <param name="time">Timestamp to check</param>
        /// <returns>1 if 'time' is greater than stop, -1 if less than start, 0 if in between.</returns>
        public int CompareTime(long time)
        {
            // Both boundaries count as inside, so time == Start and time == Stop return 0.
            if (time < this.Start)
            {
                // time is less than the start.
                return -1;
            }
            if (time > this.Stop)
            {
                // time is greater than the end.
                return 1;
            }
            return 0;
        }
        #endregion
        public override string ToString()
        {
            return string.Format("Range [{0} / {1}] [{2} / {3}] {4} recording, {5} special brush", Start, Stop, TimeUtils.LongToDateTime(Start), TimeUtils.LongToDateTime(Stop), IsRecording ? "" : "no", (Brush == null) ? "no" : "");
        }
        #region utility functions

        /// <summary>
        /// Calls <see cref="Cumulate(ICollection&lt;Range&gt;,ICollection&lt;Range&gt;,int)"/>.
        /// </summary>
        /// <param name="collection1">first collection of range objects</param>
        /// <param name="collection2">second collection of range objects</param>
        /// <returns>see <see cref="Cumulate(ICollection&lt;Range&gt;,ICollection&lt;Range&gt;,int)"/>.</returns>
        public static List<Range> Cumulate(ICollection<Range> collection1, ICollection<Range> collection2)
        {
            // The default merge tolerance is 1000 ms.
            return Cumulate(collection1, collection2, 1000);
        }

        /// <summary>
        /// Calls <see cref="Cumulate(ICollection&lt;Range&gt;,int)"/>.
        /// </summary>
        /// <param name="collection">collection of range objects</param>
        /// <returns>see <see cref="Cumulate(ICollection&lt;Range&gt;,int)"/>.</returns>
        public static List<Range> Cumulate(ICollection<Range> collection)
        {
            return Cumulate(collection, 1000);
        }

        /// <summary>
        /// Cumulates given collections to a List&lt;Range&gt; <see cref="Cumulate(ICollection&lt;Range&gt;,int)"/>
        /// </summary>
        /// <param name="collection1">first collection of range objects</param>
        /// <param name="collection2">second collection of range objects</param>
        /// <param name="tolerance">Tolerance in milliseconds to combine ranges.</param>
        /// <returns>see <see cref="Cumulate(ICollection&lt;Range&gt;,int)"/></returns>
        public static List<Range> Cumulate(ICollection<Range> collection1, ICollection<Range> collection2, int tolerance)
        {
            List<Range> temp = new List<Range>();
            // Both inputs are copied into a new list, so the in-place sort below never reorders
            // the caller's collections.
            temp.AddRange(collection1);
            temp.AddRange(collection2);
            return Cumulate(temp, tolerance);
        }

        /// <summary>
        /// Cumulates given collection to a minimum size List&lt;Range&gt;
        /// </summary>
        /// <param name="collection">collection of range objects</param>
        /// <param name="tolerance">Tolerance in milliseconds to combine ranges.</param>
        /// <returns>
        /// List&lt;Range&gt; in ascending sorted order, continuous ranges cumulated, lying adjacent
        /// </returns>
        public static List<Range> Cumulate(ICollection<Range> collection, int tolerance)
        {
            List<Range> ranges;
            // Speed optimization: Only list arrays (provides indexed access).
            // This avoids thousands indexed accesses on list to array conversions.
            if (collection is List<Range>)
            {
                // A List<Range> passed in is sorted in place, so the caller's list order changes
                // after this call.
                ranges = (List<Range>)collection;
            }
            else
            {
                ranges = new List<Range>();
                ranges.AddRange(collection);
            }
            // Ranges are ordered by Start only. List.Sort is not stable, so ranges with equal
            // Start may end up in any order.
            ranges.Sort((a, b) => { return (a.Start >= b.Start) ? ((a.Start > b.Start) ? 1 : 0) : -1; });
            List<Range> retVal = new List<Range>();
            // Empty input yields an empty list.
            if (ranges.Count == 0)
            {
                return retVal;
            }
            Range rangeA = null;
            Range rangeB = null;
            for (int i = 0; i < ranges.Count; i++)
            {
                rangeA = ranges[i];
                if (rangeB == null)
                {
                    // Each group starts as a fresh Range with IsRecording set to true, so the
                    // input objects are never modified.
                    rangeB = new Range(rangeA.InstallationID, rangeA.ID, true, rangeA.Start, rangeA.Stop);
                    rangeB.AlarmRecordingInfos.AddRange(rangeA.AlarmRecordingInfos);
                }
                else if (rangeB.Intersects(rangeA, tolerance))
                {
                    // The group keeps the installation and ID of its first range.
                    rangeB = rangeB.Combine(rangeA);
                }
                else
                {
                    retVal.Add(rangeB);
                    rangeB = new Range(rangeA.InstallationID, rangeA.ID, true, rangeA.Start, rangeA.Stop);
                    rangeB.AlarmRecordingInfos.AddRange(rangeA.AlarmRecordingInfos);
                }
            }
            // The last open group is added here. It is never null, because Count > 0 was checked
            // above.
            retVal.Add(rangeB);
            return retVal;
        }
        #endregion
    }
    #endregion
}
