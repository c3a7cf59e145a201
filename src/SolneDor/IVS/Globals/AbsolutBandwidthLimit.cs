/*
 * Holds a bandwidth limit for one entity, in kbit/s as ToString reports it. Equality compares both
 * the ID and the limit, while the hash uses only the ID, so objects that are equal always hash
 * alike.
 */
using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Absolute bandwidth limit in kbit/s for an entity
    /// </summary>
    public class AbsolutBandwidthLimit
    {
        public long EntityID;
        public int Limit;

        public AbsolutBandwidthLimit()
        {
            // A value of -1 in both fields marks an instance that has no entity and no limit set.
            EntityID = -1;
            Limit = -1;
        }

        public AbsolutBandwidthLimit(long id, int limit)
        {
            EntityID = id;
            Limit = limit;
        }

        public override bool Equals(object obj)
        {
            AbsolutBandwidthLimit other = obj as AbsolutBandwidthLimit;
            if (null == other)
                return false;

            return EntityID == other.EntityID && Limit == other.Limit;
        }

        public override int GetHashCode()
        {
            return (int)EntityID;
        }

        public override string ToString()
        {
            return String.Format("AbsolutBandwidthLimit for Entity {0} = {1} kbit/s", EntityID, Limit);
        }
    }
}
