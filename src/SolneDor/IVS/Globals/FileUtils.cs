/*
 * Static file-system helpers: reading files and images into memory, probing write access, turning
 * arbitrary text into usable path or file names, joining paths and finding a subdirectory by exact
 * name. Failures that callers are expected to survive, such as a missing file or no write
 * permission, are logged as warnings through log4net. They become an empty result or false instead
 * of an exception.
 */
using System;
using System.Linq;

using log4net;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    public static class FileUtils
    {
        private static readonly ILog _log = LogManager.GetLogger( MethodBase.GetCurrentMethod( ).DeclaringType );
        private const string _class = "FileUtils";

        public static byte[] ReadFile( string fullname )
        {
            string method = "[FileUtils.ReadFile]";
            byte[] buffer;

            try
            {
                // Only a missing directory or file is caught; other IO or permission errors reach
                // the caller. An existing empty file also yields an empty array, so callers cannot
                // tell the two cases apart.
                buffer = File.ReadAllBytes( fullname );
            }
            catch( DirectoryNotFoundException ex )
            {
                buffer = new byte[ 0 ];
                _log.Warn( method + " " + fullname, ex );
            }
            catch( FileNotFoundException ex )
            {
                buffer = new byte[ 0 ];
                _log.Warn( method + " " + fullname, ex );
            }

            return buffer;
        }

        public static bool HasWriteAccess( string fullname )
        {
            string method = "[Utilities.HasWriteAccess]";
            FileInfo fileInfo = null;
            Stream stream = null;

            try
            {
                fileInfo = new FileInfo( fullname );

                // Write access is probed by actually creating a missing file and deleting it
                // again. An existing file is instead opened for writing, which leaves its contents
                // unchanged because nothing is written.
                if ( !fileInfo.Exists )
                {
                    stream = fileInfo.Create( );
                    stream.Close( );
                    stream = null;
                    fileInfo.Delete( );
                }
                else
                {
                    stream = fileInfo.OpenWrite( );
                    stream.Close( );
                    stream = null;
                }
            }
            catch ( Exception ex )
            {
                // Any failure, including a malformed path, counts as no access.
                _log.Warn( method, ex );

                if ( stream != null )
                {
                    stream.Close( );
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the image from the file's bytes read into memory, so the file is not kept
        /// locked the way Image.FromFile would keep it.
        /// </summary>
        public static Image ImageFromFile( string fileName )
        {
            if( fileName == null )
            {
                throw new ArgumentNullException( "fileName" );
            }

            // File could be locked with fns not closed!
            byte[] data = File.ReadAllBytes( fileName );
            // The MemoryStream is not disposed because GDI+ reads from the stream for the whole
            // lifetime of the Image.
            return Image.FromStream( new MemoryStream( data ) );
        }

        public static string SanitizePath( string path )
        {
            // ignore exceptions from the helper function, because
            // IsPathRooted is not very sensitive to wrong parameters
            try { System.IO.Path.IsPathRooted( path ); } catch ( Exception ) {}

            // Listed characters get lookalikes first, and slashes become '-', so the result is one
            // name without separators. For example, a/b:c? becomes a-b_c_; a null path throws
            // here.
            string sanitized = path.Replace( '"', '\'' );

            sanitized = sanitized.Replace( '<', '(' );
            sanitized = sanitized.Replace( '>', ')' );
            sanitized = sanitized.Replace( '/', '-' );
            sanitized = sanitized.Replace( '\\', '-' );
            sanitized = sanitized.Replace( ':', '_' );
            sanitized = sanitized.Replace( '*', '_' );
            sanitized = sanitized.Replace( '?', '_' );
            sanitized = sanitized.Replace( '|', '_' );

            // Any remaining character that the platform reports as invalid in paths becomes '_'.
            foreach ( char c in System.IO.Path.GetInvalidPathChars( ) )
            {
                sanitized = sanitized.Replace( c, '_' );
            }

            return sanitized;
        }

        public static string SanitizeFile( string file )
        {
            string sanitized = file.Replace( '"', '\'' );

            sanitized = sanitized.Replace( '<', '(' );
            sanitized = sanitized.Replace( '>', ')' );
            sanitized = sanitized.Replace( '/', '-' );
            sanitized = sanitized.Replace( '\\', '-' );
            sanitized = sanitized.Replace( ':', '_' );
            sanitized = sanitized.Replace( '*', '_' );
            sanitized = sanitized.Replace( '?', '_' );
            sanitized = sanitized.Replace( '|', '_' );

            // Same mapping as SanitizePath, but checked against the platform's set of characters
            // invalid in file names.
            foreach ( char c in System.IO.Path.GetInvalidFileNameChars( ) )
            {
                sanitized = sanitized.Replace( c, '_' );
            }

            return sanitized;
        }

        public static string CombinePath( params string[] subPaths )
        {
            if ( subPaths == null || subPaths.Length == 0 )
            {
                return string.Empty;
            }

            // A single part is returned unchanged. Path.Combine drops everything before a later
            // part that is rooted, so CombinePath("a", @"C:\b") gives C:\b.
            string result = subPaths[0];

            for ( int i = 1; i < subPaths.Length; i++ )
            {
                result = Path.Combine( result, subPaths[i] );
            }

            return result;
        }

        public static DirectoryInfo GetSubDir( DirectoryInfo dir, string subDirName )
        {
            DirectoryInfo result = null;

            // The name is used as a search pattern, so wildcards could match several directories.
            // The loop keeps only an exact, case-insensitive name match and returns null when
            // there is none.
            DirectoryInfo[] subDirs = dir.GetDirectories( subDirName,
                                                SearchOption.TopDirectoryOnly );

            foreach ( DirectoryInfo subDir in subDirs )
            {
                if ( subDir.Name.Equals( subDirName, StringComparison.OrdinalIgnoreCase ) )
                {
                    result = subDir;
                    break;
                }
            }

            return result;
        }
    }
}
