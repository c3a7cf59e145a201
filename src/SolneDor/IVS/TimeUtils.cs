using System;

namespace SolneDor.IVS
{
    public class TimeUtils
    {
        /// <summary>
        /// DateTime(1970,1,1) has Kind Unspecified, so its raw ticks serve as the UTC epoch in both
        /// conversions.
        /// </summary>
        private static readonly long _timebase = new DateTime( 1970, 01, 01 ).Ticks;
        /// <summary>
        /// 10,000 ticks of 100 ns make one millisecond.
        /// </summary>
        private static readonly int _tickfactor = 10000;

        /// <summary>
        /// Creates the time representation for now in a relative millisecond count regarding UTC 1970-01-01.
        /// </summary>
        public static long NowAsLong
        {
            // Now is local time and is converted to UTC inside DateTimeToLong.
            get { return DateTimeToLong( DateTime.Now ); }
        }

        /// <summary>
        /// Example: DateTime.MaxValue gives about 253,402,300,800,000 ms; ToUniversalTime on it may
        /// clamp depending on the local offset.
        /// </summary>
        private static long _maxAsLong = DateTimeToLong(DateTime.MaxValue);

        /// <summary>
        /// Creates the time representation for a max value as in the sdk there is no convenient way to express a maximum value (0 is min time)
        /// </summary>
        public static long MaxAsLong
        {
            get { return _maxAsLong; }
        }

        /// <summary>
        /// Various convenient methods may restrict a time to starting point arbitrarily far in the past until :-).
        /// A good way to decide whether time value is max time.
        /// </summary>
        /// <param name="time">time as long</param>
        /// <returns>Returns true for maxtime, but hopefully not false for any other value.</returns>
        public static bool IsMaxTime(long time)
        {
            if (time > _maxAsLong)
                return true; //well max was supposed to be unreachable..
            // Anything within one day (86,400,000 ms) below the maximum counts as max time.
            if ((_maxAsLong - time) < 1000 * 60 * 60 * 24)
                return true; //as max is used by convenience methods as a start value any height between max and something earlier in the past is probably max.
            return false;
        }

        /// <summary>
        /// Creates the time representation for a DateTime value in a relative millisecond count regarding UTC 1970-01-01.
        /// </summary>
        /// <param name="time">DateTime whose time is to be represented.</param>
        /// <returns>Time representation for DateTime regarding UTC 1970-01-01.</returns>
        public static long DateTimeToLong( DateTime time )
        {
            // Integer division truncates sub-millisecond ticks; times before 1970 give negative
            // values.
            return ( time.ToUniversalTime().Ticks - _timebase ) / _tickfactor;
        }

        /// <summary>
        /// Creates a DateTime from the time representation in milliseconds
        /// </summary>
        /// <param name="time">time representation in milliseconds</param>
        /// <returns> A result of type DateTime</returns>
        public static DateTime LongToDateTime( long time )
        {
            // Example: 1000 gives 1970-01-01 00:00:01 UTC shown in local time; very large values
            // overflow the DateTime range and throw.
            return new DateTime( _timebase + ( time * _tickfactor ) ).ToLocalTime();
        }
    }
}
