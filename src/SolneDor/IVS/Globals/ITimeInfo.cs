/*
 * Describes a comparable point in time, exposed both as a long and as a DateTime.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public interface ITimeInfo : IComparable<ITimeInfo>, IComparable
    {
        long TimeAsLong { get; }
        DateTime Time { get; }
    }
}
