using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// One object that is both a grid object and its media info, so the controller can read ranges
    /// and drive playback through a single reference.
    /// </summary>
    public interface IArchiveProxyEx : IArchiveGridObjectEx, IArchiveMediaInfoEx
    {
        /// <summary>
        /// Sets the stream time
        /// </summary>
        /// <param name="mode">Go mode</param>
        /// <param name="time">Time</param>
        void Goto(GotoMode mode, DateTime time);

        /// <summary>
        /// The installation of the grid object and of its media info (the same one)
        /// </summary>
        new Guid InstallationID { get; }

        /// <summary>
        /// Cumulated ranges within all times
        /// </summary>
        List<Range> CumulatedRanges { get; }
        /// <summary>
        /// Ranges with at least some alarm recordings within all times
        /// </summary>
        List<Range> AlarmRanges { get; }
        /// <summary>
        /// Ranges with at least some normal recordings within all times
        /// </summary>
        List<Range> NormalRanges { get; }
    }
}
