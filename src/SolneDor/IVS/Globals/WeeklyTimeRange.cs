/*
 * Models a weekly schedule as per-day lists of millisecond intervals, plus one list used on
 * holidays, and answers whether a moment lies inside an interval and when that state next flips.
 * AddRange keeps each list sorted as start/stop pairs, which IsInRange and TimeToChangeState rely
 * on when they scan for the first boundary past a time of day. TimeToChangeState caches its
 * answer, and AddRange drops that cache once its argument checks pass.
 */
using System;
using System.Xml.Serialization;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class WeeklyTimeRange : ITimeRange
    {
        /// <summary>
        /// lowest allowed value of a range border, the start of a day in milliseconds
        /// </summary>
        public const long MIN_VALUE = 0;
        /// <summary>
        /// highest allowed value of a range border, the end of a day in milliseconds
        /// </summary>
        public const long MAX_VALUE = 24 * 60 * 60 * 1000;

        private const string _class = "WeeklyTimeRange";
        /// <summary>
        /// Holds the last TimeToChangeState result, which is reused for earlier query times while
        /// _nextChangeValid is set.
        /// </summary>
        private DateTime _nextChange;
        private bool _nextChangeValid;

        /// <summary>
        /// Not serialized to XML and not copied by doCopy; it decides when the holiday list applies
        /// instead of the weekday list.
        /// </summary>
        [XmlIgnore]
        public Calendar Calendar;

        /// <summary>
        /// Index 0..6 is Monday..Sunday and 7 is holidays; each array holds ascending boundaries,
        /// with starts at even and stops at odd indices, e.g. {28800000, 61200000} for 08:00–17:00.
        /// </summary>
        public long[][] Ranges;

        protected override string getName()
        {
            return "WeeklyTimeRange<" + ID + ">";
        }
        public WeeklyTimeRange()
            : base()
        {
            Type = EntityType.TimeRange;
            MediaID = 19;
            //Monday .. Sunday, Holidays
            Ranges = new long[8][];
            for (int i = 0; i < Ranges.Length; i++)
                Ranges[i] = new long[0];
            _nextChangeValid = false;
        }
        protected override IEntity createCopy()
        {
            string _m = "[" + this.getName() + ".createCopy]";

            return new WeeklyTimeRange();
        }
        protected override void doCopy(ref IEntity copy)
        {
            string _m = "[" + this.getName() + ".doCopy]";
            if (copy is WeeklyTimeRange)
            {
                WeeklyTimeRange entity = (WeeklyTimeRange)copy;
                // Allocates fresh day arrays so that later writes into one object's arrays do not
                // reach the other.
                for (int i = 0; i < Ranges.Length; i++)
                {
                    entity.Ranges[i] = new long[Ranges[i].Length];
                    for (int j = 0; j < Ranges[i].Length; j++)
                        entity.Ranges[i][j] = Ranges[i][j];
                }
            }
            base.doCopy(ref copy);
        }
        /// <summary>
        /// Monday maps to 0 and Sunday to 6, unlike DayOfWeek's numbering where Sunday is 0.
        /// </summary>
        static public int dayToInt(DayOfWeek day)
        {
            int res = -1;

            switch (day)
            {
                case DayOfWeek.Monday: res = 0; break;
                case DayOfWeek.Tuesday: res = 1; break;
                case DayOfWeek.Wednesday: res = 2; break;
                case DayOfWeek.Thursday: res = 3; break;
                case DayOfWeek.Friday: res = 4; break;
                case DayOfWeek.Saturday: res = 5; break;
                case DayOfWeek.Sunday: res = 6; break;
            }

            return res;
        }

        override public bool IsInRange(DateTime time)
        {
            // Finds the first boundary strictly later than the time of day; an odd index is a
            // stop, so the time is inside that pair. With {28800000, 61200000}, 08:00 and 12:00
            // return true, while 07:00 and 17:00 return false, so intervals include their start
            // and exclude their stop.
            long timeInRange = (long)new TimeSpan(0, time.Hour, time.Minute, time.Second, time.Millisecond).TotalMilliseconds;
            int day = WeeklyTimeRange.dayToInt(time.DayOfWeek);
            long[] ranges = Calendar.IsHolidate(time) ? Ranges[Ranges.Length - 1] : Ranges[day];
            for (int i = 0; i < ranges.Length; i++)
                if (ranges[i] > timeInRange)
                    return (i % 2 != 0);
            return false;
        }
        /// <summary>
        /// Returns the distance from time to the first boundary at or after it, or -1 if no
        /// boundary is left that day; with time 0 it returns the boundary itself.
        /// </summary>
        protected long checkDay(long time, long[] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
                if (ranges[i] >= time)
                    return ranges[i] - time;
            return -1;
        }
        override public DateTime TimeToChangeState(DateTime time)
        {
            string _m = "[" + this.getName() + ".TimeToChangeState]";
            _log.Debug(_m + " time = " + time);
            if (_nextChangeValid && time < _nextChange)
                return _nextChange;

            int day = WeeklyTimeRange.dayToInt(time.DayOfWeek);
            long timeInMS = (long)new TimeSpan(0, time.Hour, time.Minute, time.Second, time.Millisecond).TotalMilliseconds;
            long ms = Calendar.IsHolidate(time)
                ? checkDay(timeInMS, Ranges[Ranges.Length - 1])
                : checkDay(timeInMS, Ranges[day]);
            int days = 0;
            DateTime next = time;
            // Nothing is left today, so this steps ahead day by day, up to 365 days, checking each
            // following day (or the holiday list) from midnight, so ms becomes that day's boundary
            // time.
            while (ms == -1 && days < 365)
            {
                days++;
                day = (day + 1) % 7;
                next += new TimeSpan(1, 0, 0, 0);
                ms = Calendar.IsHolidate(next) ? checkDay(0, Ranges[Ranges.Length - 1])
                : checkDay(0, Ranges[day]);
            }
            // No boundary was found within the search, e.g. when all lists are empty, so
            // DateTime.MaxValue is cached and returned.
            if (ms < 0)
            {
                _nextChangeValid = true;
                _nextChange = DateTime.MaxValue;
                return _nextChange;
            }
            // Turns a later day's boundary time into an offset from time. Example: from Monday
            // 20:00 (72000000) to a Tuesday start at 08:00 (28800000), ms < timeInMS, so ms =
            // 28800000 + 86400000 - 72000000 = 43200000 with days 0; from Monday 06:00, ms =
            // 7200000 with days 1.
            if (days > 0)
                if (ms < timeInMS)
                {
                    ms += WeeklyTimeRange.MAX_VALUE - timeInMS;
                    days--;
                }
                else
                    ms -= timeInMS;
            // The offset is at most one day here, so the int casts hold.
            int hour = (int)ms / (3600 * 1000);
            ms %= 3600 * 1000;
            int min = (int)ms / (60 * 1000);
            ms %= 60 * 1000;
            int sec = (int)ms / 1000;
            int msInt = (int)ms % 1000;

            _nextChangeValid = true;
            _nextChange = time + new TimeSpan(days, hour, min, sec, msInt);

            return _nextChange;
        }
        public void AddRange(DayOfWeek day, TimeSpan start, TimeSpan stop)
        {
            AddRange(WeeklyTimeRange.dayToInt(day),
                     (long)start.TotalMilliseconds,
                     (long)stop.TotalMilliseconds);
        }
        public void AddRange(int day, TimeSpan start, TimeSpan stop)
        {
            AddRange(day,
                     (long)start.TotalMilliseconds,
                     (long)stop.TotalMilliseconds);
        }
        public void AddRange(DayOfWeek day, long start, long stop)
        {
            AddRange(WeeklyTimeRange.dayToInt(day), start, stop);
        }
        /// <summary>
        /// An invalid day, a bound outside MIN_VALUE..MAX_VALUE, or a start not before stop is
        /// logged and ignored.
        /// </summary>
        public void AddRange(int day, long start, long stop)
        {
            _log.Debug("Add Range [ " + day + " / " + start + " - " + stop + " ]");
            if (day < 0 || day > 8)
            {
                _log.Error("Day must be in range 0 .. 8, but is [ " + day + " ]");
                return;
            }
            if (start < WeeklyTimeRange.MIN_VALUE || start > WeeklyTimeRange.MAX_VALUE)
            {
                _log.Error("start must be in range " + WeeklyTimeRange.MIN_VALUE + " .. " + WeeklyTimeRange.MAX_VALUE + ", but is [ " + start + " ]");
                return;
            }
            if (stop < WeeklyTimeRange.MIN_VALUE || stop > WeeklyTimeRange.MAX_VALUE)
            {
                _log.Error("stop must be in range " + WeeklyTimeRange.MIN_VALUE + " .. " + WeeklyTimeRange.MAX_VALUE + ", but is [ " + stop + " ]");
                return;
            }
            if (start >= stop)
            {
                _log.Error("start must be less than stop, but [ " + start + " >= " + stop + " ]");
                return;
            }
            _nextChangeValid = false;

            bool intersection = false;
            long[] ranges = Ranges[day];
            // A pair intersects when it ends at or after start and begins at or before stop, so
            // touching intervals count as well.
            for (int i = 0; i < ranges.Length; i += 2)
            {
                if (ranges[i + 1] >= start)
                    if (ranges[i] <= stop)
                        intersection = true;
            }

            //we do not have any intersection, so we can simply add the range
            if (!intersection)
            {
                _log.Debug("No intersection");

                // This block is reached only when there is no intersection; otherwise the day
                // stays unchanged. Inserting before the first pair that starts later keeps the
                // order: adding 10–11h to {8–9h, 12–13h} gives insertAt 2.
                int insertAt = ranges.Length;
                int i;
                for (i = 0; i < ranges.Length; i += 2)
                {
                    if (ranges[i] > start)
                    {
                        insertAt = i;
                        break;
                    }
                }
                _log.Debug("Insert at " + insertAt);

                long[] newRanges = new long[ranges.Length + 2];
                System.Array.Copy(ranges, 0, newRanges, 0, insertAt);
                newRanges[insertAt] = start;
                newRanges[insertAt + 1] = stop;
                System.Array.Copy(ranges, insertAt, newRanges, insertAt + 2, ranges.Length - insertAt);

                Ranges[day] = newRanges;
            }
        }
        public void ClearRange(int day, TimeSpan start, TimeSpan stop)
        {
            ClearRange(day,
                       (long)start.Milliseconds,
                       (long)stop.Milliseconds);
        }
        public void ClearRange(int day, long start, long stop)
        {
        }

        static readonly ILog _log = LogManager.GetLogger(
           System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
