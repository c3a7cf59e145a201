/*
 * Holds a patrol wait step as a time value and a use-default flag; every constructor chains into
 * the two-argument one, which sets both.
 */
using System;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class PatrolWaitEntry : PatrolEntry
    {
        public long Time;
        public bool useDefaultTime;

        /// <summary>
        /// Chains through the bool overload, so Time becomes 10000 and useDefaultTime is true.
        /// </summary>
        public PatrolWaitEntry() : this(true) { }
        /// <summary>
        /// Giving an explicit time sets useDefaultTime to false.
        /// </summary>
        public PatrolWaitEntry(long time) : this(time, false) { }
        public PatrolWaitEntry(bool useDefault) : this(10000, useDefault) { }
        public PatrolWaitEntry(long time, bool useDefault)
        {
            this.Time = time;
            this.useDefaultTime = useDefault;
        }
    }
}
