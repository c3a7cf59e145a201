/*
 * Holds region shapes as plain data. UniversalRegionType stores a rectangle or a point list
 * together with the resolution it was drawn at, and UniversalRegionTypeCollection is a typed list
 * of these regions that can be shallow-cloned. Equality and hashing on UniversalRegionType compare
 * every field, with points compared in order, so two regions built from the same values count as
 * equal.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace SolneDor.IVS.Globals
{
    class SpecialTypes
    {
    }

    [Serializable]
    public class UniversalRegionTypeCollection : System.Collections.CollectionBase, System.ICloneable
    {
        public UniversalRegionTypeCollection()
        { }
        public int Add(UniversalRegionType ut)
        {
            return base.List.Add(ut);
        }
        public UniversalRegionType this[int index]
        {
            get { return (UniversalRegionType)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Shallow copy: the new collection holds the same UniversalRegionType references, so
        /// changing a region through one collection shows in the other, while adding or removing
        /// items does not.
        /// </summary>
        public Object Clone()
        {
            UniversalRegionTypeCollection ret = new UniversalRegionTypeCollection();
            foreach (UniversalRegionType t in this.InnerList)
            {
                ret.InnerList.Add(t);
            }
            return ret;
        }
    }

    [Serializable]
    public class UniversalRegionType
    {
        public enum RegionType
        {
            /// <summary>
            /// undefined is 0, so a region made with the parameterless constructor has this type.
            /// </summary>
            undefined = 0,
            Rectangle,
            Polygon,
            Ellipse,
            Magic
        };

        /// <summary>
        /// Both start at -1 and keep that value when the parameterless constructor is used.
        /// </summary>
        public int ResolutionX = -1;
        public int ResolutionY = -1;
        public RegionType Type;
        public System.Drawing.Rectangle myrect;
        public System.Drawing.Point[] mypoints;

        public UniversalRegionType() { }
        /// <summary>
        /// The rectangle constructor leaves mypoints null, and the points constructor below leaves
        /// myrect as the empty Rectangle. The points array is kept by reference, not copied.
        /// </summary>
        public UniversalRegionType(RegionType typ, System.Drawing.Rectangle rec, int ResX, int ResY)
        {
            ResolutionX = ResX;
            ResolutionY = ResY;
            Type = typ;
            myrect = rec;
        }
        public UniversalRegionType(RegionType typ, System.Drawing.Point[] points, int ResX, int ResY)
        {
            ResolutionX = ResX;
            ResolutionY = ResY;
            Type = typ;
            mypoints = points;
        }

        public override int GetHashCode()
        {
            // Sums the field hashes; regions that Equals reports equal produce the same sum, since
            // each term comes from a field that Equals compares.
            return Type.GetHashCode() +
                ResolutionX.GetHashCode() +
                ResolutionY.GetHashCode() +
                myrect.GetHashCode() +
                (mypoints == null ? 0 : PointsHashCode(mypoints));
        }

        /// <summary>
        /// Order-sensitive: for points p1 and p2 the result is hash(p1) * 31 + hash(p2), so
        /// swapping them usually changes it. unchecked lets the product wrap instead of throwing in
        /// a checked context. An empty array gives 0, the same value GetHashCode uses for null.
        /// </summary>
        private static int PointsHashCode(System.Drawing.Point[] points)
        {
            int h = 0;
            foreach (System.Drawing.Point p in points)
                h = unchecked(h * 31 + p.GetHashCode());
            return h;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            UniversalRegionType objAsUniversalRegion = obj as UniversalRegionType;
            if (objAsUniversalRegion == null)
                return false;

            if (Type != objAsUniversalRegion.Type)
                return false;

            if (ResolutionX != objAsUniversalRegion.ResolutionX)
                return false;

            if (ResolutionY != objAsUniversalRegion.ResolutionY)
                return false;

            if (myrect != objAsUniversalRegion.myrect)
                return false;

            // A null point list and an empty one are not equal here, even though both add 0 to the
            // hash.
            if (mypoints != null && objAsUniversalRegion.mypoints == null)
                return false;

            if (mypoints == null && objAsUniversalRegion.mypoints != null)
                return false;

            if (mypoints != null && objAsUniversalRegion.mypoints != null)
            {
                if (mypoints.Length != objAsUniversalRegion.mypoints.Length)
                    return false;

                for (int i = 0; i < mypoints.Length; ++i)
                {
                    if (!mypoints[i].Equals(objAsUniversalRegion.mypoints[i]))
                        return false;
                }
            }
            return true;
        }
    }

    public class tribool
    {

    }

}
