/*
 * Orders installations, given as settings objects or as bare Guids, by natural comparison of the
 * long installation name that CoreServiceHelper looks up for each ID. Both overloads use the same
 * lookup and comparison, so settings and Guids sort identically.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    public class InstallationComparer : IComparer<InstallationSettings>, IComparer<Guid>
    {
        public Int32 Compare(InstallationSettings x, InstallationSettings y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            // Null settings sort after any non-null ones, and two nulls compare equal.
            if (x == null)
            {
                return 1;
            }
            if (y == null)
            {
                return -1;
            }
            String xString = CoreServiceHelper.GetLongInstallationName(x.InstallationID);
            String yString = CoreServiceHelper.GetLongInstallationName(y.InstallationID);
            return NatCompare.Compare(xString, yString);
        }

        public Int32 Compare(Guid x, Guid y)
        {
            String xString = CoreServiceHelper.GetLongInstallationName(x);
            String yString = CoreServiceHelper.GetLongInstallationName(y);
            return NatCompare.Compare(xString, yString);
        }
    }
}
