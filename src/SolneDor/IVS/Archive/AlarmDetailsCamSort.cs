/*
 * Sorts list view rows whose Tag is an object array with an entity first: quad-mux entities go
 * ahead of all others, and rows within each group are ordered by localized name, ignoring case, in
 * the current culture.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Archive
{
    internal class AlarmDetailsCamSort : IComparer
    {
        #region IComparer Member

        int IComparer.Compare(Object x, Object y)
        {
            // Any item that cannot be read as an entity row compares equal to the other, so the
            // sort goes on instead of throwing.
            if ((x == null) || (y == null)) return 0;
            var listViewItemX = x as ListViewItem;
            var listViewItemY = y as ListViewItem;
            if ((listViewItemX == null) || (listViewItemY == null)) return 0;
            var objectsX = listViewItemX.Tag as object[];
            var objectsY = listViewItemY.Tag as object[];
            if ((objectsX == null) || (objectsY == null)) return 0;

            var entityX = objectsX[0] as IEntity;
            var entityY = objectsY[0] as IEntity;
            if ((entityX == null) || (entityY == null)) return 0;
            // Only the quad-mux flag decides here; two quad-mux rows, like two other rows, fall
            // through to the name comparison.
            if ((entityX.Type == EntityType.QuadMux) && (entityY.Type != EntityType.QuadMux)) return -1;
            if ((entityX.Type != EntityType.QuadMux) && (entityY.Type == EntityType.QuadMux)) return 1;
            return String.Compare(entityX.LocalizedName, entityY.LocalizedName, StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion
    }
}
