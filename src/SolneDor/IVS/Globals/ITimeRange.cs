using System;

using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Base for time ranges that answer whether a moment is active and when that state next
    /// changes.
    /// </summary>
    public abstract class ITimeRange : Entity
    {
        /// <summary>
        /// ITimeRange should have an always valid state.
        /// This is the ID for such a range
        /// </summary>
        internal const long ID_ALWAYS = -1111;
        /// <summary>
        /// ITimeRange should have an never valid state.
        /// This is the ID for such a range
        /// </summary>
        internal const long ID_NEVER = -2222;
        #region consts
        private const string _class = "ITimeRange";
        #endregion

        public bool IsInRange()
        {
            return IsInRange(DateTime.Now);
        }

        /// <summary>
        /// Evaluated on every read against the current clock, so two reads may differ.
        /// </summary>
        public bool Valid
        {
            get { return IsInRange(System.DateTime.Now); }
        }
        /// <summary>
        /// Checks if the ITimeRange is valid at a given time
        /// </summary>
        /// <param name="time">The time to check</param>
        /// <returns>true, if the range is valid</returns>
        public abstract bool IsInRange(DateTime time);

        /// <summary>
        /// Processes the next change for this ITimeRange
        /// </summary>
        /// <param name="time">The time to start the search</param>
        /// <returns>The next change. If there is no change (f.e. allways valid), DateTime.MaxValue is returned</returns>
        public abstract DateTime TimeToChangeState(DateTime time);
        /// <summary>
        /// Process the next change on this ITimeRange from now on.
        /// </summary>
        /// <returns>The time of the next change. DateTime.Max is returned, if no change is in range</returns>
        public DateTime TimeToChangeState()
        {
            return TimeToChangeState(DateTime.Now);
        }
        /// <summary>
        /// The next time in range, when a state change will occur
        /// </summary>
        public DateTime NextChange
        {
            get { return TimeToChangeState(DateTime.Now); }
        }

        protected override string getName()
        {
            return _class;
        }

        /// <summary>
        /// Get an allways valid ITimeRange.
        /// </summary>
        /// <param name="installationID">the installationID for generating the time range</param>
        /// <returns>an object</returns>
        public static ITimeRange GetAlways(Guid installationID)
        {
            // A fresh WeeklyTimeRange whose eight day lists are all empty.
            ITimeRange res = new WeeklyTimeRange();
            res.InstallationID = installationID;
            res.ID = ITimeRange.ID_ALWAYS;
            res.Name = Constants.GetString("TimeRange.Always");
            res.MediaID = 19;
            return res;
        }

        /// <summary>
        /// Get an never valid ITimeRange.
        /// </summary>
        /// <param name="installationID">the installationID for generating the time range</param>
        /// <returns>an object</returns>
        public static ITimeRange GetNever(Guid installationID)
        {
            ITimeRange res = new WeeklyTimeRange();
            res.InstallationID = installationID;
            res.ID = ITimeRange.ID_NEVER;
            res.Name = Constants.GetString("TimeRange.Never");
            res.MediaID = 19;
            return res;
        }

        #region Constructor and interface
        protected ITimeRange()
            : base()
        {
        }
        #endregion

        static readonly ILog _log = LogManager.GetLogger(
            System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }

}
