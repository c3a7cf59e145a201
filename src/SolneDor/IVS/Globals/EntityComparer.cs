/*
 * Sort comparers for entities, buttons and strings. EntityComparer and ButtonComparer first order
 * by the default name of each item's installation, and only compare within an installation after
 * that. EntityComparer then forces entities with ID -1111 first and -2222 last, orders two video
 * sources by MediaID, and otherwise falls back to the localized name. ButtonComparer uses SortKey
 * and then the localized name. Both end in NatCompare, a natural string comparison that compares
 * digit runs by numeric value instead of character by character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class EntityComparer : IComparer, IComparer<IEntity>
    {
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
		/// Classname for logging
		/// </summary>
		private const string _class = "EntityComparer";

        /// <summary>
        /// If either object is not an IEntity, the result is 0, so such objects count as equal to
        /// everything.
        /// </summary>
        public int Compare(object o1, object o2)
        {
            if (!(o1 is IEntity))
                return (0);
            if (!(o2 is IEntity))
                return (0);
            return (Compare(o1 as IEntity, o2 as IEntity));
        }

        public int Compare(IEntity e1, IEntity e2)
        {
            // ignore casing and use natural sort
            if (e1.InstallationID != e2.InstallationID)
            {
                // Installation settings are fetched only when the IDs differ. Two installations
                // with the same DefaultName fall through to the per-entity rules below.
                InstallationSettings is1 = Configuration.Conf.GetInstallationSettingsCopy(e1.InstallationID);
                InstallationSettings is2 = Configuration.Conf.GetInstallationSettingsCopy(e2.InstallationID);

                if ( ! String .Equals(is1.DefaultName, is2.DefaultName) )
                    return NatCompare.Compare(is1.DefaultName, is2.DefaultName);
            }

            // These ID checks run before the type and name rules. An entity with ID -1111
            // precedes, and one with -2222 follows, any other entity of the same installation.
            if (e1.ID == -1111L)
            {
                return (-1);
            }
            if (e2.ID == -1111L)
            {
                return (1);
            }

            if (e1.ID == -2222L)
            {
                return (1);
            }
            if (e2.ID == -2222L)
            {
                return (-1);
            }

            // MediaID decides only when both entities are video sources and their MediaIDs differ.
            // Otherwise the localized names are compared.
            if ( e1.Type == EntityType.VideoSource && e2.Type == EntityType.VideoSource && e1.MediaID != e2.MediaID )
            {
                return (e1.MediaID < e2.MediaID) ? (-1) : (1);
            }
            return (NatCompare.Compare(e1.LocalizedName, e2.LocalizedName));
        }

    }

    /// <summary>
    /// Both the object and IEntity overloads return 0 unless both arguments are Button instances,
    /// and then forward to the Button overload.
    /// </summary>
    public class ButtonComparer : IComparer, IComparer<IEntity>
    {
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
		/// Classname for logging
		/// </summary>
		private const string _class = "ButtonComparer";

        public int Compare(object o1, object o2)
        {
            if (!(o1 is Button))
                return (0);
            if (!(o2 is Button))
                return (0);
            return (Compare(o1 as Button, o2 as Button));
        }
        public int Compare(IEntity entity1, IEntity entity2)
        {
            if (!(entity1 is Button))
                return (0);
            if (!(entity2 is Button))
                return (0);
            return (Compare(entity1 as Button, entity2 as Button));
        }
        public int Compare(Button b1, Button b2)
        {
            // Whenever the installations differ, their default names alone decide the order, and
            // SortKey is not consulted.
            if (b1.InstallationID != b2.InstallationID)
            {
                InstallationSettings is1 = Configuration.Conf.GetInstallationSettingsCopy(b1.InstallationID);
                InstallationSettings is2 = Configuration.Conf.GetInstallationSettingsCopy(b2.InstallationID);
              
                return NatCompare.Compare(is1.DefaultName, is2.DefaultName);
            }
            // A lower SortKey sorts first. Equal keys fall back to natural comparison of the
            // localized names.
            if (b1.SortKey != b2.SortKey)
            {
                return ((b1.SortKey <= b2.SortKey) ? (-1) : (1));
            }
            return (NatCompare.Compare(b1.LocalizedName, b2.LocalizedName));
        }

    }

    public class NatCompare
    {
   
        /// <summary>
        /// A null string sorts before any non-null string, and an empty string before any non-empty
        /// one.
        /// </summary>
        public static int Compare(string s1, string s2)
        {
            if (s1 == null && s2 == null)
                return 0;
            if (s1 == null)
                return -1;
            if (s2 == null)
                return 1;

            const string delimiters = " '\"";
              

            int x = 0;
            int y = 0;
            int result = 0;
            int len1 = s1.Length;
            int len2 = s2.Length;

            if (len1 == 0 && len2 == 0)
                return 0;
            if (len1 == 0)
                return -1;
            if (len2 == 0)
                return 1;

            // A string counts as starting with a negative number only if '-' is directly followed
            // by a digit, as in "-5" but not "-a".
            bool highlight_neg = (len1 > 1 && s1[0] == '-' && char.IsDigit(s1[1]));
            bool lowlight_neg = (len2 > 1 && s2[0] == '-' && char.IsDigit(s2[1]));
    
            do
            {
                // skip delimiters in both strings
                int count64 = 0;
                // Runs of space, apostrophe and double quote are skipped on both sides. The bound
                // stops one before the end, so at least one character is left to compare.
                while (delimiters.IndexOf(s1[x + count64]) != -1 && x + count64 < len1 - 1)
                    count64++;
                int count74 = 0;
                while (delimiters.IndexOf(s2[y + count74]) != -1 && y + count74 < len2 - 1)
                    count74++;
 
                // A difference in skipped delimiters is kept only as a tie-breaker. For example,
                // "ab" against "a b" matches everywhere else, the extra space sets result to 1,
                // and so "ab" sorts before "a b".
                if( result == 0 )
                    result = count64 - count74;

                if (result == 0 && count64 == count74)
                    for (int i = 0; i < count64; i++)
                    {
                        int cmpResult = s1[x + i].CompareTo(s2[y + i]);
                        if (cmpResult != 0)
                        {
                            result = cmpResult;
                            break;
                        }
                    }

                x += count64;
                y += count74;

                // compare single byte
                char ch64 = s1[x];
                char ch74 = s2[y];

                bool isDigit1 = char.IsDigit(ch64) || (x == 0 && highlight_neg);
                bool isDigit2 = char.IsDigit(ch74) || (y == 0 && lowlight_neg);
      
                // When either side is not a digit, the characters are compared case-insensitively
                // and any difference returns at once. A leading minus counts as '0' here. The
                // ordinal difference, for example 'A' before 'a', is kept only as a tie-breaker.
                if (!isDigit1 || !isDigit2)
                {
                    if (x == 0)
                        if (highlight_neg)
                            ch64 = '0';
                    if (y == 0)
                        if (lowlight_neg)
                            ch74 = '0';

                    int cnt = string.Compare(ch64.ToString(), ch74.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (cnt != 0)
                        return cnt;
                    if (result == 0 && ch64 < ch74)
                        result = -1;
                    if (result == 0 && ch64 > ch74)
                        result = 1;
                }

                else
                {	/* digit(s) */
                    // The digit runs are compared from their last digit backwards, aligned on the
                    // right, with missing positions read as '0'. The last difference found is the
                    // most significant one. For "item2" against "item10", the pairs are 2 against
                    // 0 (giving 1) and then 0 against 1 (giving -1), so the result is -1.
                    int lastNextIndex64 = x + 1;
                    while (lastNextIndex64 < len1 && char.IsDigit(s1[lastNextIndex64]))
                        lastNextIndex64++;
                    lastNextIndex64--;
                    int lastNextIndex74 = y + 1;
                    while (lastNextIndex74 < len2 && char.IsDigit(s2[lastNextIndex74]))
                        lastNextIndex74++;
                    lastNextIndex74--;
                    int indexOffset64 = lastNextIndex64;
                    int indexOffset74 = lastNextIndex74;
                    int passes = 0;
                    int nulls64 = 0;
                    int nulls74 = 0;
                    int direction = ((x == 0 && (highlight_neg || lowlight_neg))) ? (-1) : (1);

                    int lastCmp = 0;
                    do
                    {
                        char c64 = (indexOffset64 >= 0 ? s1[indexOffset64] : '0');
                        char c74 = (indexOffset74 >= 0 ? s2[indexOffset74] : '0');

                        if (indexOffset64 < x || c64 == '-')
                            c64 = '0';
                        if (indexOffset74 < y || c74 == '-')
                            c74 = '0';
                        
                        int difference = c64.CompareTo(c74);
                        
                        if (difference != 0) 
                            lastCmp = difference;

                        lastCmp *= direction;

                        if (c64 == '0')
                            nulls64++;
                        else
                            nulls64 = 0;

                        if (c74 == '0')
                            nulls74++;
                        else
                            nulls74 = 0;
                        indexOffset64--;
                        indexOffset74--;

                    } while (indexOffset64 >= x || indexOffset74 >= y);
                    

                    // When both strings start with a number and exactly one of them is negative,
                    // the negative one sorts first: "-5" against "3" returns -1.
                    if (direction == -1 && (highlight_neg ^ lowlight_neg))
                    {
                        if (highlight_neg)
                            return -1;
                        else
                            return 1;
                    }

                    if (lastCmp != 0)
                        return lastCmp;

                    if (result == 0 && nulls64 > nulls74)
                        result = -1;
                    if (result == 0 && nulls64 < nulls74)
                        result = 1;

                    x = lastNextIndex64;
                    y = lastNextIndex74;
                }

                x++;
                y++;
            } while (x < len1 && y < len2);

            // If every compared position ties, the string with characters left over is greater, so
            // "ab" sorts before "abc".
            if (x < len1)
                return 1; /* string 2 is less than 1 */
            if (y < len2)
                return -1; /* string 1 is less than 2 */

            return result;
        }
   
    }
}
