/*
 * Converts between the text of spreadsheet cells and the text written into generated code: blob
 * IDs, display modes and booleans. A set flag is exported as "x", and when read back anything but
 * empty or a false word counts as true.
 */
using System;

namespace SolneDor.IVS.Globals
{
    internal static class ExportHelper
    {
        internal static string GetBlobID( string str )
        {
            long val;
            // A numeric string is taken as a BlobID value and turned into its member name; any
            // other text is used as the member name itself.
            if ( long.TryParse( str, out val ) )
            {
                // it seems to be one of the standard type BlobIDs
                return "BlobID." + Enum.GetName( typeof( BlobID ), val );
            }

            return "BlobID." + str;
        }

        internal static string GetDisplayMode( string str )
        {
            if ( string.Equals( "Fill Container", str ) )
                return "DISPLAY_MODE.FILL_CONTAINER";

            if ( string.Equals( "Auto", str ) )
                return "DISPLAY_MODE.AUTO";

            // Matching is exact and case-sensitive, so "auto" also gives "unknown".
            return "unknown";
        }

        internal static string GetBoolForCode( string str )
        {
            // Wrong translations of "x" to "TRUE" 
            // makes it necessary to be consequent about 
            // "false" "falsch" in a string

            bool b = true;
            if( string.IsNullOrEmpty( str ) )
            {
                b = false;
            }
            else if ( string.Equals( "false", str, StringComparison.OrdinalIgnoreCase ) )
            {
                b = false;
            }
            else if ( string.Equals( "falsch", str, StringComparison.OrdinalIgnoreCase ) )
            {
                b = false;
            }

            // Lower-cased to form a C# literal, e.g. "x" gives "true" and "FALSCH" gives "false".
            return b.ToString().ToLowerInvariant();
        }

        internal static string GetBoolForExport( bool b )
        {
            return b ? "x" : ""; 
        }
    }
}
