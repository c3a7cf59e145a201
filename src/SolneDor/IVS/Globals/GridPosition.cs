/*
 * An immutable form-and-position key for finding an entry, with value equality, a matching hash
 * and an order by form then position.
 */
using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// A simple value type to search an entry of the installation by form number and position number.
    /// </summary>
    [Serializable]
    public class GridPosition:IComparable
    {
        #region instance functions

        public readonly long Form;
        public readonly long Position;

        /// <summary>
        /// Two default instances are equal to each other, since both hold (-1, -1).
        /// </summary>
        public GridPosition():this(-1, -1)
        {
        }

        public GridPosition(long form, long position)
        {
            this.Form = form;
            this.Position = position;
        }

        /// <summary>
        /// Textual representation (for debugging)
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"Form {0}, Position {1}", this.Form, this.Position);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return (false);
            GridPosition gp = obj as GridPosition;
            if (gp == null)
                return (false);
            return (this.Form == gp.Form && this.Position == gp.Position);
        }

        public override int GetHashCode()
        {
            // Weights form by 2357 and adds position, e.g. form 2 and position 5 give 4719. Equal
            // objects always get equal hashes, and the cast to int drops the high bits of large
            // values.
            return (int)(this.Form * 2357 + this.Position);
        }

        /// <summary>Sorts by form, position</summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>&lt;0 smaller , 0=identical , &gt;0 larger</returns>
        public int CompareTo(object obj)
        {
            GridPosition other = obj as GridPosition;            
            // A null or non-GridPosition argument returns 1, so such values sort before any
            // GridPosition.
            if (other == null)
            {
                return 1;
            }
            // Form decides first, so (1, 9) sorts before (2, 0); position is compared only when
            // the forms match.
            if (this.Form > other.Form)
            {
                return 1;
            }
            else if (this.Form < other.Form)
            {
                return -1;
            }
            else 
            {
                if (this.Position > other.Position)
                {
                    return 1;
                }
                else if (this.Position < other.Position)
                {
                    return -1;
                }
                return 0;
            }
        }
        #endregion
    }
}
