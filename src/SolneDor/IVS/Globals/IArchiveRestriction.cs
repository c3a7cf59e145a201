using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// IArchive restriction is an interface that can be implemented to restriction instances of IArchiveGridObjectEx
    /// </summary>
    public interface IArchiveRestriction
    {
        /// <summary>
        /// Each filter takes a range list and returns the subset this restriction allows; several
        /// restrictions can be applied one after another.
        /// </summary>
        List<Range> FilterNormalRanges(List<Range> ranges);

        List<Range> FilterAlarmRanges(List<Range> ranges);
    }
}
