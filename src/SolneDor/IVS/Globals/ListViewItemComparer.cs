/*
 * A list view comparer that handles nulls itself and hands the Tag values of two ListViewItems to
 * the replaceable TagComparer, so rows sort by the objects attached to them rather than by their
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
    public class ListViewItemComparer : IComparer, IComparer<ListViewItem>
    {
        /// <summary>
        /// This must be set before any comparison of two non-null items, because the typed Compare
        /// calls it without checking.
        /// </summary>
        public IComparer TagComparer { get; set; }

        public int Compare(object o1, object o2)
        {
            // Objects that are not ListViewItems become null and therefore sort before every real
            // item.
            ListViewItem lvi1 = o1 as ListViewItem;
            ListViewItem lvi2 = o2 as ListViewItem;
            
            if (lvi1 == null && lvi2 == null)
            {
                return 0;
            }
            if (lvi1 == null)
            {
                return -1;
            }
            if (lvi2 == null)
            {
                return 1;
            }
            return Compare(lvi1, lvi2);
        }

        public int Compare(ListViewItem lvi1, ListViewItem lvi2)
        {
            if (lvi1 == null && lvi2 == null)
                return 0;
            if (lvi1 == null)
                return -1;
            if (lvi2 == null)
                return 1;
            return TagComparer.Compare(lvi1.Tag, lvi2.Tag);
        }
    }
}
