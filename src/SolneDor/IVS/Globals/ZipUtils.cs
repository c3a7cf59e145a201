/*
 * Wraps SharpZipLib to turn a byte array into a single-entry zip archive and back, to unpack a zip
 * file into a folder, and to zip a directory tree. The library's code page lives in the
 * process-wide ZipConstants.DefaultCodePage, which the static constructor sets from configuration.
 * When a zip call fails, SetupZiplib, Compress and Expand probe code pages with the testZip round
 * trip and write the first working one back to Conf.ZipLibDefaultCodePage. That search changes the
 * code page for every zip operation in the process, not only the failing one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using ICSharpCode.SharpZipLib.Core;
using static SolneDor.IVS.Globals.Configuration;
using Path = System.IO.Path;

namespace SolneDor.IVS.Globals
{
    public static class ZipUtils
    {
        private const String _class = "ZipUtils";
        private static readonly ILog _log;
        /// <summary>
        /// Runs once before the first use of ZipUtils, so the configured page is in effect before
        /// any method here zips or unzips.
        /// </summary>
        static ZipUtils()
        {
            _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
            try
            {
                ZipConstants.DefaultCodePage = Conf.ZipLibDefaultCodePage;
            }
            catch (ArgumentOutOfRangeException)
            {
                // The zip library refuses some pages (1, 2, 3, 42) when set, 1 being the page
                // older configuration files hold; SetupZiplib then judges the library's own page.
                _log.WarnFormat("[ZipUtils] {0} is no valid defaultcodepage", Conf.ZipLibDefaultCodePage);
            }
        }


        /// <summary>
        /// Returns Error.OK without touching the configuration when the current page already passes
        /// testZip. Otherwise the search leaves ZipConstants.DefaultCodePage on the page it found
        /// and records that page in Conf. If no page passes, ErrorCode.ClientZiplib is returned and
        /// the library stays on the last page the search set.
        /// </summary>
        public static Error SetupZiplib()
        {
            if (testZip())
                return Error.OK;


            _log.WarnFormat("{0} {1} is no valid defaultcodepage, try to find a new one", "[ZipUtils.SetupZiplib]", Conf.ZipLibDefaultCodePage);
            int newDefaultCodePage = findValidDefaultCodePage();
            if (newDefaultCodePage < 0)
            {
                _log.WarnFormat("{0} No valid defaultcodepage found", "[ZipUtils.SetupZiplib]");
                return new Error(ErrorCode.ClientZiplib);
            }
            _log.WarnFormat("{0} New defaultcodepage: {1}", "[ZipUtils.SetupZiplib]", newDefaultCodePage);
            Conf.ZipLibDefaultCodePage = newDefaultCodePage;
            return Error.OK;
        }

        /// <summary>
        /// Tries 850 first, then pages 0 to 1999 in ascending order, returning the first that
        /// passes testZip; 850 is tried again inside the loop if it failed the first time. Each
        /// attempt sets the global page, so a return of -1 leaves it at 1999.
        /// </summary>
        private static int findValidDefaultCodePage()
        {
            ZipConstants.DefaultCodePage = 850;
            if (testZip())
                return 850;

            for (int i = 0; i < 2000; i++)
            {
                ZipConstants.DefaultCodePage = i;
                if (testZip())
                    return i;
            }

            return -1;

        }


        /// <summary>
        /// Zips the four bytes 1, 2, 3, 4 under an entry named "data", unzips the result and
        /// compares it byte by byte. Any exception in either half, or any length or content
        /// mismatch, returns false.
        /// </summary>
        private static bool testZip()
        {
            var testData = new byte[4] { 1, 2, 3, 4 };
            var zipData = new byte[] { };
            var testDataUnzip = new byte[] { };
            ZipOutputStream zipOut = null;
            ZipInputStream zipIn = null;

            var stream = new MemoryStream();

            try
            {
                zipOut = new ZipOutputStream(stream);
                zipOut.PutNextEntry(new ZipEntry("data"));
                zipOut.Write(testData, 0, testData.Length);
                zipOut.Flush();
                // Close writes the archive's closing records and also closes the MemoryStream,
                // whose ToArray still returns the bytes after that.
                zipOut.Close();
                zipData = stream.ToArray();
            }
            catch (Exception)
            {
                return false;
            }

            stream = new MemoryStream();
            try
            {
                zipIn = new ZipInputStream(new MemoryStream(zipData));
                while (zipIn.GetNextEntry() != null)
                {
                    int size = 0;
                    byte[] buffer = new byte[2048];
                    do
                    {
                        // Read returns 0 at the end of an entry, which ends the loop; writing
                        // those 0 bytes leaves the output unchanged.
                        size = zipIn.Read(buffer, 0, buffer.Length);
                        stream.Write(buffer, 0, size);
                    }
                    while (size > 0);
                }
                testDataUnzip = stream.ToArray();
            }
            catch (Exception)
            {
                return false;
            }

            if (testData.Length != testDataUnzip.Length)
                return false;
            for (int i = 0; i < testData.Length; i++)
            {
                if (testData[i] != testDataUnzip[i])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Compress the array of data
        /// </summary>
        /// <param name="data">Input</param>
        /// <param name="result">Result</param>
        /// <returns>-1 -> compression failed, 0 -> compression succeded, 1 -> result array is bigger than input array </returns>
        public static int Compress(byte[] data, out byte[] result)
        {
            const string MethodGroup = "[ZipUtils.Compress] ";
            if (_log.IsDebugEnabled)
                _log.Debug(MethodGroup + data.Length);

            // Only a failed zip call (-1) triggers the code-page search, after which the data is
            // compressed a second time. A result of 1, meaning the output grew, is returned as is.
            int rc = compress(data, out result);
            if (rc < 0)
            {
                int newDefaultCodePage = findValidDefaultCodePage();
                if (newDefaultCodePage < 0)
                {
                    _log.WarnFormat("{0} No valid defaultcodepage found", "[ZipUtils.Compress]");
                    return -1;
                }
                _log.WarnFormat("{0} New defaultcodepage: {1}", "[ZipUtils.Compress]", newDefaultCodePage);
                Conf.ZipLibDefaultCodePage = newDefaultCodePage;
                rc = compress(data, out result);
            }
            return rc;
        }


        private static int compress(byte[] data, out byte[] result)
        {
            const string MethodGroup = "[ZipUtils.Compress] ";
            if (_log.IsDebugEnabled)
                _log.Debug(MethodGroup + data.Length);

            DateTime begin = DateTime.Now;
            // result starts as an empty array so the out parameter is set even on the -1 path.
            // When the archive is larger than the input, as it is for a few bytes of data because
            // the zip headers alone outweigh them, 1 is returned and result still holds the larger
            // archive.
            result = new byte[0];

            MemoryStream stream = new MemoryStream();
            ZipOutputStream zipOut;
            try
            {
                zipOut = new ZipOutputStream(stream);
                zipOut.PutNextEntry(new ZipEntry("data"));
                zipOut.Write(data, 0, data.Length);
                zipOut.Flush();
                zipOut.Close();
            }
            catch (Exception ex)
            {
                _log.Error("[ZipUtils.Compress]", ex);
                return -1;
            }
            result = stream.ToArray();
            DateTime end = DateTime.Now;

            if (data.Length < result.Length)
            {
                _log.Info(MethodGroup + "Original data is smaller than zipped ( " + data.Length + " < " + result.Length + ")");
                return 1;
            }

            if (_log.IsDebugEnabled)
            {
                // Below 100 KB, sizes are logged in bytes; above that, in whole kilobytes by
                // integer division, so 150000 bytes logs as 146 kbytes.
                if (data.Length < 1024 * 100)
                    _log.Debug(MethodGroup + data.Length + " bytes to " + result.Length + " bytes");
                else
                    _log.Debug(MethodGroup + data.Length / 1024 + " kbytes to " + result.Length / 1024 + " kbytes");

                _log.Debug(MethodGroup + "Duration : " + (end - begin).TotalMilliseconds + " ms");
            }

            return 0;
        }


        /// <summary>
        /// Writes the contents of every entry, one after another, into one array, so an archive
        /// with several entries comes back concatenated. The read buffer is 2 KB when the
        /// compressed input is under 32 KB and 16 KB otherwise: 10000 input bytes use 2048, 40000
        /// use 16384. Exceptions are left to the caller.
        /// </summary>
        private static byte[] rawExpand(byte[] data)
        {
            var stream = new MemoryStream();
            var zipIn = new ZipInputStream(new MemoryStream(data));
            while (zipIn.GetNextEntry() != null)
            {
                int size = 0;
                byte[] buffer = new byte[data.Length < 1024 * 32 ? 1024 * 2 : 1024 * 16];
                do
                {
                    size = zipIn.Read(buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, size);
                }
                while (size > 0);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Returns 0 with the expanded bytes, or -1 with result still empty. Any exception from the
        /// first attempt starts the code-page search, which changes the global page before the
        /// single retry.
        /// </summary>
        public static int Expand(byte[] data, out byte[] result)
        {
            const string MethodGroup = "[ZipUtils.Expand] ";
            if (_log.IsDebugEnabled)
                _log.Debug(MethodGroup + data.Length);

            result = new byte[0];
            try
            {
                result = rawExpand(data);
            }
            catch (Exception e)
            {
                _log.Warn(MethodGroup + "Exception during decompression, call Setup and try again. " + e.Message);

                int newDefaultCodePage = findValidDefaultCodePage();
                if (newDefaultCodePage < 0)
                {
                    _log.WarnFormat("{0} No valid defaultcodepage found", "[ZipUtils.Expand]");
                    return -1;
                }
                _log.WarnFormat("{0} New defaultcodepage: {1}", "[ZipUtils.Expand]", newDefaultCodePage);
                Conf.ZipLibDefaultCodePage = newDefaultCodePage;

                try
                {
                    result = rawExpand(data);
                }
                catch (Exception ex)
                {
                    _log.Error("[ZipUtils.Expand]", ex);
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Opens the archive from a file, applies the password only when one is given, and writes
        /// each file entry under outFolder, creating its folders as needed. Directory entries, and
        /// entries whose resolved path falls outside outFolder, are skipped without notice.
        /// File.Create overwrites any existing file of the same name.
        /// </summary>
        public static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    if (!IsInsideFolder(outFolder, fullZipToPath))
                        continue;
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                // Runs even when an entry fails, so the archive is closed on every path that got
                // as far as creating the ZipFile.
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }

        }

        /// <summary>
        /// Both paths are made absolute, with an empty or null folder meaning the current
        /// directory. A trailing separator is added so that a folder "out" doesn't accept a sibling
        /// such as "outside", and the prefix test ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath = basePath + Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes every file below sourceDirectory, subfolders included, into a new archive at
        /// destinationFile, naming each entry by its path relative to that folder. Each file is
        /// read into memory whole before it is written, and folders without files produce no entry.
        /// Finish completes the archive and Close then closes the file stream.
        /// </summary>
        public static void ZipDirectory_Beta(String destinationFile, String sourceDirectory)
        {
            FileStream fsOut = File.Create(destinationFile);
            ZipOutputStream zipStream = new ZipOutputStream(fsOut);

            DirectoryInfo baseDirectory = new DirectoryInfo(sourceDirectory);

            foreach (FileInfo fi in GetFileList(baseDirectory))
            {
                var entry = new ZipEntry(StripBaseDirectory(baseDirectory, fi));
                zipStream.PutNextEntry(entry);
                var bytes = File.ReadAllBytes(fi.FullName);
                zipStream.Write(bytes, 0, bytes.Length);
            }
            zipStream.Finish();
            zipStream.Close();
        }

        private static IEnumerable<FileInfo> GetFileList(DirectoryInfo directory)
        {
            return directory.GetFiles("*", SearchOption.AllDirectories);
        }

        /// <summary>
        /// Cuts the base folder plus one separator from the file's full path, so base C:\data and
        /// file C:\data\sub\a.txt give sub\a.txt, and the entry name keeps the platform's
        /// separator. The file must lie under the base folder, as every file from GetFileList does.
        /// </summary>
        private static string StripBaseDirectory(DirectoryInfo baseDirectory, FileInfo file)
        {
            var fullPath = file.FullName;
            var basePath = baseDirectory.FullName;

            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath = basePath + Path.DirectorySeparatorChar;
            }

            return fullPath.Substring(basePath.Length);
        }
    }
}
