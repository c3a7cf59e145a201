using System;
using System.Collections;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Keeps transaction events split into time ranges so the playback overlay can look up the
    /// events nearest a given play time.
    /// </summary>
    public class CITEventCache
    {
        #region [ Logger ]

        private const string _class = "CITEventCache";

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion [ Logger ]

        #region [ members ]

        /// <summary>
        /// Ranges are in time order, built by CreateFromEvents; the last entry is always an empty
        /// tail range running up to the max passed to SetEvents.
        /// </summary>
        private List<CITEventRange> _ranges;

        #endregion [ members ]

        #region [ Construction ]

        public CITEventCache() {
            _ranges = new List<CITEventRange>();
        }

        protected virtual string getName() {
            return "CITEventCache<" + ((_ranges == null) ? -1 : _ranges.Count) + ">";
        }

        #endregion [ Construction ]

        #region [ internal classes ]

        /// <summary>
        /// Helper class to store events in a time range
        /// All events inside the range, start (and end) events with all events
        /// inbetween are part of the range
        /// </summary>
        protected class CITEventRange
        {
            #region [ Logger ]

            private const string _class = "CITEventRange";

            private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            protected virtual string getName() {
                return "CITEventRange<" + ((Events == null) ? -1 : Events.Count) + ">";
            }

            #endregion [ Logger ]


            #region [ Internal member ]

            /// <summary>
            /// Start time of the range
            /// </summary>
            internal long Start;

            /// <summary>
            /// Stop time of the range
            /// </summary>
            internal long Stop;

            /// <summary>
            /// contained events
            /// </summary>
            internal List<CITEvent> Events;

            #endregion [ Internal member ]

            #region [ Construction ]

            /// <summary>
            /// Parameterless constructor
            /// </summary>
            internal CITEventRange() {
                Start = -1;
                Stop = -1;
                Events = new List<CITEvent>();
            }

            /// <summary>
            /// Factory methode, creating a list of event ranges out of a large event list
            /// Events are sorted by time
            /// </summary>
            /// <param name="list">Event list</param>
            /// <returns>List of event ranges</returns>
            internal static List<CITEventRange> CreateFromEvents(IList<CITEvent> list, long min, long max) {
                if (list is List<CITEvent>) {
                    return CreateFromEvents((List<CITEvent>)list, min, max);
                }

                return CreateFromEvents(new List<CITEvent>(list), min, max);
            }

            /// <summary>
            /// Factory methode, creating a list of event ranges out of a large event list
            /// Events are sorted by time
            /// </summary>
            /// <param name="list">Event list</param>
            /// <returns>List of event ranges</returns>
            internal static List<CITEventRange> CreateFromEvents(List<CITEvent> list, long min, long max) {
                string _method = "[CITEventRange.CreateFromEvents]";

                if (_log.IsDebugEnabled) {
                    _log.Debug(_method + " " + list.Count + " events");
                }

                List<CITEventRange> rval = new List<CITEventRange>();
                // Sorting is in place, so when the caller passed a List the caller's own list is
                // reordered.
                list.Sort(CITEvent.CompareByTime);

                CITEventRange range = new CITEventRange();
                range.Start = min;

                for (int i = 0; i < list.Count; i++) {
                    if (_log.IsDebugEnabled) {
                        _log.Debug(_method + " Working with " + list[i]);
                    }

                    // A connect event closes the current range at its own time and opens a new
                    // range that starts with it; a closed range holding no events is dropped.
                    if (list[i].EventType == (int)IVSmartClient.EIVSmartClient_CustomizingEventType.IeConnected)
                    {
                        if (range != null)
                        {
                            range.Stop = list[i].TimeAsLong;
                            if (!range.IsEmpty) {
                                rval.Add(range);
                            }
                        }

                        range = new CITEventRange();
                        range.Start = list[i].TimeAsLong;
                        range.Events.Add(list[i]);
                    }
                    else if (list[i].EventType == (int)IVSmartClient.EIVSmartClient_CustomizingEventType.TransactionFinished ||
                             list[i].EventType == (int)IVSmartClient.EIVSmartClient_CustomizingEventType.TransactionAborted )
                    {
                        range.Stop = list[i].TimeAsLong;
                        range.Events.Add(list[i]);
                        rval.Add(range);
                        range = new CITEventRange();
                        range.Start = list[i].TimeAsLong;
                    }
                    else {
                        if (range != null) {
                            range.Events.Add(list[i]);
                        }
                    }
                }

                // fill in not yet existing piece of last range
                if (range != null && !range.IsEmpty) {
                    range.Stop = list[list.Count - 1].TimeAsLong;
                    rval.Add(range);
                }

                // The following frame will decide whether the Player overlay will display CIT events at all
                //
                // Try to avoid settling period while playing:
                // Set this range's end to the max value, so any other play time will match this CIT event
                range = new CITEventRange();
                // With no usable ranges the tail covers the whole span from min, so any play time
                // matches an empty range and the overlay shows nothing.
                if (rval.Count == 0) {
                    range.Start = min;
                }
                else {
                    // Try to avoid conflintcs with start time of this range:
                    // We are clearly behind the last detected event, so we need to be outside the last range.
                    // This effectively disables CIT overlay in the player.
                    // Wors because overlay will check with empty ranges and bail out if player view time is
                    // outside cache range, realising that
                    range.Start = list[list.Count - 1].TimeAsLong + 1;
                }
                range.Stop = max;
                rval.Add(range);

                if (_log.IsDebugEnabled) {
                    _log.Debug(_method + " Created " + rval.Count + " ranges");
                    foreach (CITEventRange r in rval) {
                        _log.Debug(_method + "    " + r);
                    }
                }

                return rval;
            }

            #endregion [ Construction ]

            #region [ public methods ]

            /// <summary>
            /// Distance from time to the closed interval Start..Stop, zero inside it; with Start
            /// 100 and Stop 200, time 50 gives 50 and time 250 gives 50.
            /// </summary>
            public long GetDelta(long time) {
                if (time < Start) {
                    return Start - time;
                }
                if (time > Stop) {
                    return time - Stop;
                }

                return 0;
            }

            /// <summary>
            /// Check ,of the range has events in the settlement state
            /// </summary>
            public bool IsSettlement
            {
                get
                {
                    foreach (CITEvent e in this.Events)
                    {
                        if (e.EventType == (int)IVSmartClient.EIVSmartClient_CustomizingEventType.IeOpen)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Empty, if there are no events
            /// </summary>
            public bool IsEmpty {
                get {
                    return (Events == null) || (Events.Count == 0);
                }
            }

            /// <summary>
            /// String representation
            /// </summary>
            /// <returns>string repr</returns>
            public override string ToString() {
                return "[CITEventCache+CITEventRange] start : " + TimeUtils.LongToDateTime(Start) + ", Stop : " + TimeUtils.LongToDateTime(Stop) + ", " + Events.Count + " events";
            }

            #endregion [ public methods ]
        }

        #endregion [ internal classes ]

        #region [ Public methods ]

        /// <summary>
        /// Clear cache, delete all stored ranges
        /// </summary>
        public void Clear() {
            _ranges.Clear();
        }

        /// <summary>
        /// Store events in internal list of time ranges
        /// </summary>
        /// <param name="list">Events to sort</param>
        public void SetEvents(IList<CITEvent> list) {
            SetEvents(list, long.MinValue, long.MaxValue);
        }

        /// <summary>
        /// Store events in internal list of time ranges
        /// </summary>
        /// <param name="list">Events to sort</param>
        public void SetEvents(IList<CITEvent> list, long min, long max) {
            string _method = "[" + getName() + ".GetEvents]";

            if (_log.IsDebugEnabled) {
                _log.DebugFormat("{0}: {1} events, <{2},{3}>", _method, list.Count, min, max);
            }

            // The new list replaces the old one; a failure while building leaves the cache
            // cleared.
            _ranges.Clear();
            _ranges = CITEventRange.CreateFromEvents(list, min, max);
        }

        /// <summary>
        /// Get all events, that match the given time
        /// </summary>
        /// <param name="time">The working time</param>
        /// <returns>All events, clossest to the given time</returns>
        public IList<CITEvent> GetEvents(long time) {
            return GetEvents(time, 0);
        }

        /// <summary>
        /// Get all events, that match the given time
        /// </summary>
        /// <param name="time">The working time</param>
        /// <returns>All events, within as delta around the given time</returns>
        public IList<CITEvent> GetEvents(long time, long delta) {
            string _method = "[" + getName() + ".GetEvents]";

            if (_log.IsDebugEnabled) {
                _log.DebugFormat("{0} ({1},{2})", _method, time, delta);
            }

            List<CITEvent> ret = new List<CITEvent>();

            if (_ranges == null) {
                _log.Warn(_method + " _ranges == null ");
                return ret;
            }

            if (_ranges.Count == 0) {
                _log.Info(_method + " _ranges.Count == null ");
                return ret;
            }

            if (_log.IsDebugEnabled) {
                _log.DebugFormat("{0} {1}, {2} ranges in cache", _method, TimeUtils.LongToDateTime(time).ToString(),  _ranges.Count);
            }

            // get the closest range
            int index = findClosestIndex(time);
            CITEventRange curRange = _ranges[index];

            if (curRange.GetDelta(time) <= delta) {
                ret.AddRange(curRange.Events);

                if (_ranges.Count > 1) {
                    // A range is a settlement when it holds an IeOpen event; its neighbours are
                    // added only if they are not settlements themselves and lie within delta.
                    if (curRange.IsSettlement) {
                        // This is a "settlement" range: Take the previous and the next range
                        // if they are no "settlements"

                        // Check range "before"
                        if (index != 0) {
                            CITEventRange beforeRange = _ranges[index - 1];
                            if (beforeRange.GetDelta(time) <= delta && !beforeRange.IsSettlement) {
                                ret.AddRange(beforeRange.Events);
                            }
                        }

                        // check range "after"
                        if (index != (_ranges.Count - 1)) {
                            CITEventRange afterRange = _ranges[index + 1];
                            if (afterRange.GetDelta(time) <= delta && !afterRange.IsSettlement) {
                                ret.AddRange(afterRange.Events);
                            }
                        }
                    }
                    else {
                        // "normal" range, add the closer range
                        CITEventRange otherRange;
                        if (index == 0) {
                            otherRange = _ranges[index + 1];
                        }
                        else if (index == (_ranges.Count - 1)) {
                            otherRange = _ranges[index - 1];
                        }
                        else {
                            otherRange = ((_ranges[index - 1].GetDelta(time) < _ranges[index + 1].GetDelta(time)) ? _ranges[index - 1] : _ranges[index + 1]);
                        }

                        if (otherRange.GetDelta(time) <= delta) {
                            ret.AddRange(otherRange.Events);
                        }
                    }
                }
            }

            if (_log.IsDebugEnabled) {
                foreach (CITEvent e in ret) {
                    _log.Debug(_method + " " + e);
                }
            }

            // Events gathered from two ranges are combined and re-sorted so callers always get
            // them in time order.
            ret.Sort(CITEvent.CompareByTime);

            _log.Debug(_method + " Returning " + ret.Count + " ranges");
            return ret;
        }

        #endregion [ Public methods ]

        #region [ Proerties ]

        public int Count {
            get {
                if (_ranges != null) {
                    return _ranges.Count;
                }
                else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Without ranges the cache reports an unbounded span, so no time can fall outside it.
        /// </summary>
        public long Start {
            get {
                if ((_ranges == null) || (_ranges.Count == 0)) {
                    return long.MinValue;
                }
                return _ranges[0].Start;
            }
        }

        public long Stop {
            get {
                if ((_ranges == null) || (_ranges.Count == 0)) {
                    return long.MaxValue;
                }

                return _ranges[_ranges.Count - 1].Stop;
            }
        }

        #endregion [ Proerties ]

        #region [ privat methods ]

        /// <summary>
        /// Find the index, that matches the time best
        /// This is the last range before the given time.
        /// If between two ranges, return the nearst one
        /// </summary>
        /// <param name="time">search time</param>
        /// <returns>The range index</returns>
        private int findClosestIndex(long time) {
            if (_ranges.Count <= 0) {
                return -1;
            }

            // first is closest
            if (time <= _ranges[0].Stop) {
                return 0;
            }

            // last is closest
            if (time >= _ranges[_ranges.Count - 1].Start) {
                return _ranges.Count - 1;
            }

            for (int i = 1; i < _ranges.Count; i++) {
                if (_ranges[i].Start > time) {
                    // has it´s start after the given time, this is the nearst one
                    return (_ranges[i - 1].GetDelta(time) < _ranges[i].GetDelta(time) ? (i - 1) : i);
                }

                // check if the time matches the range
                if (_ranges[i].Start <= time && _ranges[i].Stop >= time) {
                    return i;
                }
            }

            return -1;
        }

        #endregion [ privat methods ]

    }
}
