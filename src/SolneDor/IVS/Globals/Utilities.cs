/*
 * Static helper for a Windows Forms client. It covers version reporting from the assembly and the
 * registry, install and shell folder lookup, hex and UTF-8 conversion, AES/DES/TripleDES and MD5
 * wrappers, per-class instance counting, delegate dispatch onto the UI thread, dialog display, log
 * level control, byte-order helpers and a few Win32 calls. UI work goes through one registered
 * IDelegateWrapper whose Invoker control marshals calls. RegisterInvoker or RegisterDelegates must
 * run first; until then Invoke, BeginInvoke and MainHwnd return null or zero, and most dialog
 * helpers fall back to a plain MessageBox. Version data and the detected installed version are
 * computed once and kept in static fields. Most failures are logged through log4net and turned
 * into null, -1, false or empty results rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using System.Net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Sealed with a private constructor, so it is used only through its static members.
    /// </summary>
    public sealed class Utilities
    {
        #region Win32 Api calls
        /// <summary>
        /// With flags 0 (PM_NOREMOVE) this looks at the calling thread's queue without taking the
        /// message off it; IsMessageWaiting relies on that.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool PeekMessage(out NativeMessage msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags);
        /// <summary>
        /// Raises a native breakpoint in this process; used by SetBreakPoint.
        /// </summary>
        [DllImport("kernel32")]
        static extern void DebugBreak();
        /// <summary>
        /// Fills a MemoryStatusEx whose length field must already hold the structure's size, as
        /// GetTotalMemory sets it.
        /// </summary>
        [DllImport("Kernel32.dll")]
        static extern void GlobalMemoryStatusEx(ref MemoryStatusEx status);
        /// <summary>
        /// Used only with SPI_SETSCREENSAVEACTIVE by ScreenSaverOff and ScreenSaverOn.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(Int32 uiAction, Int32 uiParam, Int32 pvParam, Int32 fWinIni);
        #endregion

        #region Constants
        private const string _class = "Utilities";
        /// <summary>
        /// Both port bounds are exclusive: IsPortRangeValid accepts 1 through 65535, since 0x10000
        /// is 65536.
        /// </summary>
        private const int MIN_EXCLUSIVE_PORT = 0;
        private const int MAX_EXCLUSIVE_PORT = 0x10000;
        #endregion

        #region Member Variables
        /// <summary>
        /// Lazy cache for VersionAsString; stays empty until the property is first read.
        /// </summary>
        private static string _versionString = string.Empty;
        /// <summary>
        /// Lazy cache of {major, minor, build, patch}, filled by getVersionBytes on first access by
        /// either byte property.
        /// </summary>
        private static byte[] _versionBytes = null;
        /// <summary>
        /// Installed-product version found by GetVersion; once set, even to VERSION_UNKNOWN, the
        /// registry is not read again.
        /// </summary>
        private static VersionInfo _currentVersion = null;

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Separate logger named after the class plus ".Async", so the delegate-dispatch messages
        /// can be turned up or down without touching _log.
        /// </summary>
        private static readonly ILog _logAsync = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType + ".Async");

        public static Func<string, string> CustomSDKResourceFinder = null;
        #endregion

        #region Nested Types
        /// <summary>
        /// Resolves Windows shell folders through SHGetFolderPath. It returns null instead of
        /// throwing when the folder is unknown, the path is unusable or the directory is absent.
        /// </summary>
        internal class GetFolderPathHelper
        {
            #region Constants
            private const string _class = "Utilities.GetFolderPathHelper";
            #endregion

            #region Member Variables
            private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            #endregion

            #region Nested Types
            /// <summary>
            /// Shell folder identifiers passed as nFolder; FLAG_CREATE is a flag bit rather than a
            /// folder of its own.
            /// </summary>
            internal enum CSIDL
            {
                FLAG_CREATE = 0x8000,
                ADMINTOOLS = 0x0030,
                APPDATA = 0x001a,
                BITBUCKET = 0x000a,
                CDBURN_AREA = 0x003b,
                COMMON_ADMINTOOLS = 0x002f,
                COMMON_ALTSTARTUP = 0x001e,
                COMMON_APPDATA = 0x0023,
                COMMON_DESKTOPDIRECTORY = 0x0019,
                COMMON_DOCUMENTS = 0x002e,
                COMMON_FAVORITES = 0x001f,
                COMMON_MUSIC = 0x0035,
                COMMON_PICTURES = 0x0036,
                COMMON_PROGRAMS = 0x0017,
                COMMON_STARTMENU = 0x0016,
                COMMON_STARTUP = 0x0018,
                COMMON_TEMPLATES = 0x002d,
                COMMON_VIDEO = 0x0037,
                CONTROLS = 0x0003,
                COOKIES = 0x0021,
                DESKTOP = 0x0000,
                DESKTOPDIRECTORY = 0x0010,
                DRIVES = 0x0011,
                FAVORITES = 0x0006,
                FONTS = 0x0014,
                HISTORY = 0x0022,
                INTERNET = 0x0001,
                INTERNET_CACHE = 0x0020,
                LOCAL_APPDATA = 0x001c,
                MYDOCUMENTS = 0x000c,
                MYMUSIC = 0x000d,
                MYPICTURES = 0x0027,
                MYVIDEO = 0x000e,
                NETHOOD = 0x0013,
                NETWORK = 0x0012,
                PERSONAL = 0x0005,
                PRINTERS = 0x0004,
                PRINTHOOD = 0x001b,
                PROFILE = 0x0028,
                PROFILES = 0x003e,
                PROGRAM_FILES = 0x0026,
                PROGRAM_FILES_COMMON = 0x002b,
                PROGRAMS = 0x0002,
                RECENT = 0x0008,
                SENDTO = 0x0009,
                STARTMENU = 0x000b,
                STARTUP = 0x0007,
                SYSTEM = 0x0025,
                TEMPLATES = 0x0015,
                WINDOWS = 0x0024
            }
            #endregion

            #region P/Invoke
            /// <summary>
            /// pszPath is a caller-allocated buffer that the native call writes the path into;
            /// GetDirectoryInfo passes a 256-character string for it.
            /// </summary>
            [DllImport("SHFolder", CharSet=CharSet.Unicode, SetLastError=false, ThrowOnUnmappableChar=false)]
            public static extern int SHGetFolderPath(
                int hwndOwner,
                int nFolder,
                int hToken,
                int dwFlags,
                [MarshalAs(UnmanagedType.LPTStr)] string pszPath);
            #endregion

            #region Static Methods & Properties
            /// <summary>
            /// Returns null in three cases: a nonzero result from the native call, a path
            /// DirectoryInfo rejects, or a directory that does not exist.
            /// </summary>
            internal static DirectoryInfo GetDirectoryInfo(CSIDL id)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.DebugFormat("{0} id = {1}", "[" + _class + ".GetDirectoryInfo]", id);
                }

                // Pre-sized buffer of 256 spaces that receives the path; whatever follows the path
                // is padding or NUL characters.
                string userProfile = new string(' ', 256);
                int result = SHGetFolderPath(0, (int)id, 0, 0, userProfile);

                if (_log.IsDebugEnabled)
                {
                    _log.DebugFormat("{0} SHGetFolderPath [ {1} / {2} ]", "[" + _class + ".GetDirectoryInfo]", result, userProfile);
                }

                // Any nonzero return value is treated as failure and logged as a warning.
                if (result != 0)
                {
                    _log.WarnFormat("{0} SHGetFolderPath returned {1}", "[" + _class + ".GetDirectoryInfo]", result);
                    return null;
                }
                
                // System.IO.Directory.Exists might cause problems around removeable media?!
                DirectoryInfo diRes = null;
                try
                {
                    // NULs are turned into spaces so that one Trim removes both the terminator and
                    // the unused padding at the end.
                    diRes = new DirectoryInfo(userProfile.Replace('\0', ' ').Trim());
                }
                catch (Exception e)
                {
                    _log.WarnFormat("{0} new DirectoryInfo returned Exception: {1}", "[" + _class + ".GetDirectoryInfo]", e.Message);
                    return null;
                }

                // A folder that resolves but is missing on disk is reported as null, so callers
                // need only one check.
                if (!diRes.Exists)
                {
                    _log.WarnFormat("{0} Directory does not exists: {1}", "[" + _class + ".GetDirectoryInfo]", userProfile);
                    return null;
                }

                if (_log.IsDebugEnabled)
                {
                    _log.DebugFormat("{0} Returning {1}", "[" + _class + ".GetDirectoryInfo]", diRes);
                }

                return diRes;
            }

            /// <summary>
            /// Uses COMMON_PROGRAMS, the all-users Start Menu Programs folder.
            /// </summary>
            internal static DirectoryInfo AllUsersStartMenu
            {
                get
                {
                    return GetDirectoryInfo(CSIDL.COMMON_PROGRAMS);
                }
            }

            internal static DirectoryInfo UserMyVideo
            {
                get
                {
                    return GetDirectoryInfo(CSIDL.MYVIDEO);
                }
            }
            #endregion

        }

        /// <summary>
        /// Sequential layout mirrors the Win32 MEMORYSTATUSEX structure; length must hold
        /// Marshal.SizeOf of the struct before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		public struct MemoryStatusEx
		{
			public int length;
			public int memoryLoad;
			public long totalPhys;
			public long availPhys;
			public long totalPageFile;
			public long availPageFile;
			public long totalVirtual;
			public long availVirtual;
			public long ullAvailExtendedVirtual;
		}

        /// <summary>
        /// Sequential layout mirrors the Win32 MSG structure that PeekMessage fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NativeMessage
        {
            public IntPtr handle;
            public uint msg;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public Point p;
        }

        #region Delegate Call Structures
        /// <summary>
        /// Immutable bundle carried through the ThreadPool's single state argument to
        /// DisposeThread.
        /// </summary>
        internal class DisposeThreadState
        {
            #region Member Variables
            internal readonly string Name;
            internal readonly Thread T;
            internal readonly int WaitTime;
            #endregion

            #region Constructor
            internal DisposeThreadState(string name, Thread t, int waitTime)
            {
                Name = name;
                T = t;
                WaitTime = waitTime;
            }
            #endregion
        }
        #endregion

        
        #endregion

        #region IMessageFilter Members

        /// <summary>
        /// True when the calling thread's message queue holds any message; the message stays queued
        /// because no removal flag is passed.
        /// </summary>
        public static bool IsMessageWaiting
        {
            get
            {
                NativeMessage m;
                return PeekMessage(out m, IntPtr.Zero, 0, 0, 0);
            }
        }

        #endregion
        // ============================================================
        //			VersionInfo Functions
        // ============================================================
        #region VersionInfo Functions
        /// <summary>
        /// Creates a readable string from a byte array with three values
        /// </summary>
        /// <param name="version">Array with at least three values or null</param>
        /// <returns>String in format a.b.c</returns>
        public static string VersionByteArrayToString( byte[] version )
        {
            // A null array or one with fewer than three bytes yields the fixed fallback text
            // instead of throwing.
            if (version == null || version.Length < 3)
            {
                return "5.0.x";
            }

            // A fourth byte of 0 is dropped, so {1, 6, 17, 0} gives "1.6.17" while {1, 6, 17, 3}
            // gives "1.6.17_03" through the two-digit format.
            if (version.Length == 3 || version[3] == 0)
            {
                return string.Format( "{0}.{1}.{2}", version[0], version[1], version[2] );
            }

            return string.Format("{0}.{1}.{2}_{3:00}", version[0], version[1], version[2], version[3]);
        }

        /// <summary>
        /// Reads the assemblies version and returns it as an array of bytes.
        /// General representation is 
        /// byte major	(0..255)
        /// byte minor	(0..255)
        /// byte build	(0..100)
        /// 
        /// (e.g. 1.6.17)
        /// </summary>
        /// <returns></returns>
        private static byte[] getVersionBytes()
        {
            // Major, minor and build come from this class's assembly version; casting to byte
            // keeps only the low 8 bits, so a build number of 300 becomes 44.
            Version ver = MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().Version;
            byte patch = 0;
            try
            {
                // The patch byte is the private part of the executing assembly file's file
                // version; if that can't be read it stays 0 and the exception is swallowed.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                patch = (byte)info.FilePrivatePart;
            }
            catch (Exception)
            {
            }

            // Example: assembly version 1.6.17 with file private part 3 gives {1, 6, 17, 3}.
            return new byte[] { (byte)ver.Major, (byte)ver.Minor, (byte)ver.Build, patch };
        }

        private Utilities() { }
        
        /// <summary>
        /// Reads the assemblies version and returns it as an array of bytes
        /// </summary>
        /// <returns></returns>
        public static byte[] VersionAsBytes
        {
            get
            {
                // The cache is filled on first use, and also whenever it holds an empty array.
                if (_versionBytes == null || _versionBytes.Length == 0)
                {
                    _versionBytes = getVersionBytes();
                }

                // A fresh three-byte array each time, so callers can't alter the cached four-byte
                // array.
                return new byte[] { _versionBytes[0], _versionBytes[1], _versionBytes[2] };
            }
        }

        /// <summary>
        /// Reads the assemblies version and returns it as an array of bytes
        /// </summary>
        /// <returns></returns>
        public static byte[] VersionAsBytesWithPatch
        {
            get
            {
                if (_versionBytes == null || _versionBytes.Length == 0)
                {
                    _versionBytes = getVersionBytes();
                }

                // Same as VersionAsBytes but including the patch byte; also a fresh copy.
                return new byte[] { _versionBytes[0], _versionBytes[1], _versionBytes[2], _versionBytes[3] };
            }
        }

        /// <summary>
        /// Reads the assembly version and returns it as a string
        /// </summary>
        public static string VersionAsString
        {
            get
            {
                if (string.IsNullOrEmpty(_versionString))
                {
                    // Built from the four-byte form, so a nonzero patch appears as a "_NN" suffix.
                    _versionString = VersionByteArrayToString(VersionAsBytesWithPatch);
                }

                return _versionString;
            }
        }

        #endregion

        // ============================================================
        //			Install Location Functions
        // ============================================================
        #region Install Location Functions
        
        /// <summary>
        /// Gets the app directory for the software
        /// </summary>
        public static DirectoryInfo ApplicationDirectory
        {
            get
            {
                try
                {
                    // BaseDirectory is the folder the application domain loads from.
                    return new DirectoryInfo(ApplicationDirectoryName);
                }
                catch (System.ArgumentException)
                {
                    return new DirectoryInfo("");
                }
            }
        }

        public static string ApplicationDirectoryName
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Gets the "All Users\Start Menu\Programs" directory
        /// </summary>
        public static DirectoryInfo AllUsersStartmenu
        {
            get
            {
                return GetFolderPathHelper.AllUsersStartMenu;
            }
        }

        public static string AllUsersStartmenuName
        {
            get
            {
                // Empty string rather than null when the shell folder can't be resolved;
                // UserMyVideoName follows the same rule.
                DirectoryInfo di = GetFolderPathHelper.AllUsersStartMenu;
                if (di == null)
                {
                    return string.Empty;
                }

                return di.FullName;
            }
        }

        /// <summary>
        /// Gets the user's MyVideo directory
        /// </summary>
        public static DirectoryInfo UserMyVideo
        {
            get
            {
                return GetFolderPathHelper.UserMyVideo;
            }
        }

        public static string UserMyVideoName
        {
            get
            {
                DirectoryInfo di = GetFolderPathHelper.UserMyVideo;
                if (di == null)
                {
                    return string.Empty;
                }

                return di.FullName;
            }
        }

        public static string GetInstallationDirectory()
        {
            return GetInstallationDirectory(GetVersion());
        }

        /// <summary>
        /// The environment variable SolneDorINSTALL wins when it is set and non-empty. Otherwise
        /// the path comes from
        /// HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{RegistryKey1}, value
        /// InstallLocation.
        /// </summary>
        public static string GetInstallationDirectory(VersionInfo version)
        {
            string installDir = null;
            installDir = Environment.GetEnvironmentVariable("SolneDorINSTALL");

            if (installDir == null || string.Empty.Equals(installDir))
            {
                // Normal installation
                string[] keys = 
                { 
                    "SOFTWARE", "Microsoft", "Windows", "CurrentVersion",
                    "Uninstall", "{" + version.RegistryKey1 +"}", "InstallLocation"
                };

                _log.Info("");
                RegistryKey key = Registry.LocalMachine;
                // The last array element is the value name, not a subkey, so the walk stops one
                // short of the end.
                for (int i = 0; i < keys.Length - 1; i++)
                {
                    _log.Debug("Key [ " + key.Name +" ], Subkey [ " + keys[i] + " ]");
                    key = key.OpenSubKey(keys[i]);
                    // A missing key at any level ends the search and returns null, because
                    // installDir is still null at this point.
                    if (key == null)
                    {
                        return installDir;
                    }
                }
                
                // The value is cast to string; a missing value gives null.
                installDir = (string)key.GetValue(keys[keys.Length - 1]);
            }

            _log.Debug("InstallDir is [ " + installDir +" ]");
            return installDir;
        }

        public static string GetInstallationDirectoryX64()
        {
            // Only the environment variable is consulted; the result is null when it is unset.
            return Environment.GetEnvironmentVariable("SolneDorINSTALL64");
        }

        
        #endregion Install Location Functions

        /// <summary>
        /// Detects which product version is installed. It first checks the 5.0.x uninstall entry,
        /// then the Versions51 product codes in array order. The first hit is cached and returned,
        /// and VERSION_UNKNOWN is cached when nothing matches.
        /// </summary>
        public static VersionInfo GetVersion()
        {
            if (_currentVersion != null)
            {
                return _currentVersion;
            }

            try
            {
                string[] keysOld =
                {
                    "SOFTWARE", "Microsoft", "Windows", "CurrentVersion",
                    "Uninstall"
                };

                RegistryKey keyOld = Registry.LocalMachine;
                // If any level is missing, OpenSubKey returns null and the next step throws; the
                // catch below logs that and detection moves on to the second phase.
                for (int i = 0; i < keysOld.Length; i++)
                {
                    _log.Debug("Key [ " + keyOld.Name +" ], Subkey [ " + keysOld[i] + " ]");
                    keyOld = keyOld.OpenSubKey(keysOld[i]);
                }

                _log.Debug("Checking " + VersionInfo.VERSION_5_0_X.RegistryKey1);
                if (keyOld.OpenSubKey("{" + VersionInfo.VERSION_5_0_X.RegistryKey1 + "}") != null)
                {
                    _log.Info("Found");
                    _currentVersion = VersionInfo.VERSION_5_0_X;
                    return VersionInfo.VERSION_5_0_X;
                }
                
                _log.Debug("Not Found");
            }
            catch (Exception e)
            {
                _log.Warn("Exception checking for Version 5.0.x", e);
            }

            try
            {
                string[] keys =
                    {
                        "SOFTWARE", "Classes", "Installer", "Products"
                    };

                RegistryKey key = Registry.LocalMachine;
                // The same null-then-throw path applies here; the exception is caught and the
                // method ends with VERSION_UNKNOWN.
                for (int i = 0; i < keys.Length; i++)
                {
                    _log.Debug("Key [ " + key.Name + " ], Subkey [ " + keys[i] + " ]");
                    key = key.OpenSubKey(keys[i]);
                }

                // Array order decides the result when several product keys are present.
                for (int i = 0; i < VersionInfo.Versions51.Length; i++)
                {
                    _log.Debug("Checking " + VersionInfo.Versions51[i].RegistryKey2);
                    if (key.OpenSubKey(VersionInfo.Versions51[i].RegistryKey2) != null)
                    {
                        _log.Info("Found");
                        _currentVersion = VersionInfo.Versions51[i];
                        return VersionInfo.Versions51[i];
                    }
                    
                    _log.Debug("Not Found");
                }
            }
            catch (Exception e)
            {
                _log.Warn("Exception checking for Version >= 5.1.0", e);
            }

            // The unknown result is cached too, so later calls in this process won't query the
            // registry again.
            _currentVersion = VersionInfo.VERSION_UNKNOWN;
            return VersionInfo.VERSION_UNKNOWN;
        }

        // ============================================================
        //			Conversion Functions
        // ============================================================
        #region Conversion functions
        /// <summary>
        /// Converts a decimal value into another scale (value range).
        /// </summary>
        /// <param name="orgValue">Value to convert</param>
        /// <param name="orgMin">Minimum of the original scale</param>
        /// <param name="orgMax">Maximum of the original scale</param>
        /// <param name="newMin">Minimum of the new scale</param>
        /// <param name="newMax">Maximum of the new scale</param>
        /// <returns>value in new scale</returns>
        public static decimal ConvertDecimalRagnes(decimal orgValue, decimal orgMin, decimal orgMax, decimal newMin, decimal newMax)
        {
            // Values outside the original range clamp to the matching end of the new range.
            if (orgValue < orgMin)
            {
                return newMin;
            }
            else if (orgValue > orgMax)
            {
                return newMax;
            }

            if (orgMin == orgMax)
            {
                return (newMax - newMin) / 2;
            }
            else
            {
                // Linear mapping: 5 on 0..10 into 100..200 gives 100 + (100 × 5) / 10 = 150.
                return newMin + (((newMax - newMin) * (orgValue - orgMin)) / (orgMax - orgMin));
            }
        }

		/// <summary>
		/// Converts byte array into hex string
		/// </summary>
		/// <param name="arrInput">Input byte array</param>
        /// <returns>Hex string without prefix information e.g. "0x"</returns>
        public static string ByteArrayToStringHex(byte[] arrInput)
        {
            if (arrInput == null || arrInput.Length == 0)
            {
                return String.Empty;
            }

            int i;
            // Capacity is set to the input length although the output is twice as long; the
            // builder grows as needed.
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
            for(i=0; i < arrInput.Length; i++)
            {
                // "x2" always emits two lowercase digits, so {0x0F, 0xA0} becomes "0fa0"; the
                // ToLower that follows changes nothing for this format.
                sOutput.Append(arrInput[i].ToString("x2"));
            }
            return sOutput.ToString().ToLower();
        }

        public static string ByteArrayToStringUTF8(byte[] arrInput)
        {
            if (arrInput == null || arrInput.Length == 0)
            {
                return String.Empty;
            }

            return new System.Text.UTF8Encoding().GetString(arrInput);
        }

        /// <summary>
        /// Converts hex string in to byte array
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] StringToByteArrayHex(string hexString)
        {
            // Null or empty gives an empty array. An odd length throws ArgumentException, and any
            // non-hex pair throws from Convert.ToByte.
            if (String.IsNullOrEmpty(hexString))
            {
                return new byte[0];
            }

            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException();
            }

            byte[] arr = new byte[hexString.Length / 2];
            for (int i = 0; i < arr.Length; i++)
            {
                // Each pair of characters is parsed in base 16, so "0fa0" gives {0x0F, 0xA0};
                // letter case doesn't matter.
                arr[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return arr;
        }

        public static byte[] StringToByteArrayUTF8(string sInput)
        {
            // No null check here, unlike ByteArrayToStringUTF8.
            return new System.Text.UTF8Encoding().GetBytes(sInput);
        }
        #endregion

        #region AES Functions
        /// <summary>
        /// Encrypts a given byte array with the AES-128 algorithm with CBC mode, PKCS7 padding
        /// and a allways zeroed initialization vector.
        /// </summary>
        /// <param name="key">AES key, must have a length of 16 byte</param>
        /// <param name="plain">Clear buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptAES128(byte[] key, byte[] plain, out byte[] cipher)
        {
            // Uses an IV of sixteen zero bytes, so equal plaintexts under the same key give equal
            // ciphertexts; DecryptAES128 without an IV uses the same zero IV.
            cipher = new byte[0];
            byte[] iv = new byte[16];
            return EncryptAES128(key, iv, plain, out cipher);
        }

        /// <summary>
        /// Encrypts a given byte array with the AES-128 algorithm with CBC mode, PKCS7 padding
        /// and a custom defined initialization vector.
        /// </summary>
        /// <param name="key">AES key, must have a length of 16 byte</param>
        /// <param name="iv">Initialization vector, must have a length of 16 byte</param>
        /// <param name="plain">Clear buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptAES128(byte[] key, byte[] iv, byte[] plain, out byte[] cipher)
        {
            cipher = new byte[0];

            // RijndaelManaged with a 128-bit block size is AES; KeySize 128 means the key must be
            // 16 bytes.
            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.Key = key;
            aes.IV = iv;

            try
            {
                // TransformFinalBlock encrypts the whole buffer in one call and appends PKCS7
                // padding. The output is the input length rounded up to the next multiple of 16,
                // with a full extra block when already aligned, so a 16-byte input gives 32 bytes.
                cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            }
            catch (Exception)
            {
                // On failure the out buffer is null, not the empty array assigned at entry.
                cipher = null;
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Decrypts a given byte array with the AES-128 algorithm with CBC mode, PKCS7 padding
        /// and a allways zeroed initialization vector.
        /// </summary>
        /// <param name="key">AES key, must have a length of 16 byte</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptAES128(byte[] key, byte[] cipher, out byte[] plain)
        {
            plain = new byte[0];
            byte[] iv = new byte[16];
            // The zero IV matches the two-argument EncryptAES128, so the pair round-trips.
            return DecryptAES128(key, iv, cipher, out plain);
        }

        /// <summary>
        /// Decrypts a given byte array with the AES-128 algorithm with CBC mode, PKCS7 padding
        /// and a custom defined initialization vector.
        /// </summary>
        /// <param name="key">AES key, must have a length of 16 byte</param>
        /// <param name="iv">Initialization vector, must have a length of 16 byte</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptAES128(byte[] key, byte[] iv, byte[] cipher, out byte[] plain)
        {
            plain = new byte[0];

            RijndaelManaged aes = new RijndaelManaged();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.BlockSize = 128;
            aes.Key = key;
            aes.IV = iv;

            try
            {
                // A wrong key or IV usually shows up as a padding error here, which is reported as
                // -1 with plain set to null.
                plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
            }
            catch (Exception)
            {
                plain = null;
                return -1;
            }

            return 0;
        }
        #endregion

        #region Hash Calculation
        /// <summary>
        /// One shared hash object; HashAlgorithm instances are not safe for concurrent use, so
        /// CreateMD5AsByteArray locks it.
        /// </summary>
        private static MD5 _md5 = new MD5CryptoServiceProvider();

        /// <summary>
        /// Calcualtes MD5 hash of a given string.
        /// </summary>
        /// <param name="text">Input string</param>
        /// <returns>MD5 hash as byte array</returns>
        public static byte[] CreateMD5AsByteArray(string text)
        {
            // Text is hashed as its UTF-8 bytes, so the same string always gives the same hash.
            byte[] bytes = StringToByteArrayUTF8(text);

            return CreateMD5AsByteArray(bytes);
        }

        /// <summary>
        /// Calcualtes MD5 hash of a given byte array.
        /// </summary>
        /// <param name="data">Input data</param>
        /// <returns>MD5 hash as byte array</returns>
        public static byte[] CreateMD5AsByteArray(byte[] data)
        {
            byte[] hashValue = new byte[0];
            // Serialises use of the shared _md5 instance across threads.
            lock (_md5)
            {
                hashValue = _md5.ComputeHash(data);
            }

            return hashValue;
        }

        /// <summary>
        /// Calculates MD5 hash of a given string and returns it
        /// as hex string, e.g. "0f343b0931126a20f133d67c2b018a3b".
        /// </summary>
        /// <param name="text">typeof(string) Input string</param>
        /// <returns>dito</returns>
        public static string CreateMD5(string text)
        {
            byte[] hashValue = CreateMD5AsByteArray(text);

            // The sixteen hash bytes become 32 lowercase hex characters.
            return ByteArrayToStringHex(hashValue);
        }
        #endregion

        #region Padding
        /// <summary>
        /// Shared Random used for padding bytes; System.Random is not a cryptographic generator.
        /// </summary>
        public static readonly Random Rnd = new Random();
        
        /// <summary>
        /// Adds a padding to the given input buffer
        /// </summary>
        /// <param name="align">Alignment of the final buffer</param>
        /// <param name="original">Unpadded buffer</param>
        /// <returns>Buffer with padding</returns>
        public static byte[] AddPadding(int align, byte[] original)
        {
            // Always adds between 1 and align bytes, and an input that is already aligned gets a
            // full extra block. Example: align 8 with 13 bytes gives needed = 8 - 5 = 3, so the
            // result has 16 bytes.
            int needed = align - (original.Length % align);
            byte[] padding = new byte[needed];
            Rnd.NextBytes(padding);
            // The last byte records the padding length so RemovePadding can strip it; the others
            // are random. This only round-trips while align is at most 255.
            padding[padding.Length - 1] = (byte)needed;
            byte[] buffer = new byte[original.Length + padding.Length];
            Array.Copy(original, buffer, original.Length);
            Array.Copy(padding, 0, buffer, original.Length, padding.Length);

            return buffer;
        }

        /// <summary>
        /// Remove a padding from the given input buffer
        /// </summary>
        /// <param name="buffer">Padded buffer</param>
        /// <returns>Buffer without padding</returns>
        public static byte[] RemovePadding(byte[] buffer)
        {
            // Reads the length that AddPadding wrote into the last byte. The buffer must be
            // non-empty and that byte no larger than the buffer length; 16 bytes ending in 3 give
            // 13.
            int padding = buffer[buffer.Length - 1];
            byte[] result = new byte[buffer.Length - padding];
            Array.Copy(buffer, result, result.Length);

            return result;
        }
        #endregion
        
        /// <summary>
        /// Encrypt or decrypt data with a given cipher (instance of ICryptoTransform)
        /// </summary>
        /// <param name="transform">Cipher, e.g. an instance of Rinjdael.CreateEncryptor()</param>
        /// <param name="input">In- or output data</param>
        /// <param name="output">In- or output data</param>
        /// <returns>-1 on error, 0 on success</returns>
        public static int Crypt(ICryptoTransform transform, byte[] input, out byte[] output)
        {
            // A write-mode CryptoStream pushes the input through the transform into the in-memory
            // buffer.
            string _method = "[Utilities.decrypt]";
            output = new byte[0];
            MemoryStream memory = new MemoryStream(input.Length);
            CryptoStream crypto = null;

            try
            {
                crypto = new CryptoStream(memory, transform, CryptoStreamMode.Write);
                crypto.Write(input, 0, input.Length);
                // FlushFinalBlock processes the last block; without it the final bytes would be
                // missing. With PaddingMode.None the input length must be a multiple of the
                // cipher's block size, otherwise this throws and -1 is returned.
                crypto.FlushFinalBlock();
                memory.Flush();

                // The result is copied out inside the try, before the finally closes the streams.
                output = memory.ToArray();
            }
            catch (Exception e)
            {
                _log.Warn(_method, e);
                return -1;
            }
            finally
            {
                if (crypto != null)
                {
                    // Closing the CryptoStream also closes the MemoryStream beneath it.
                    crypto.Close();
                }
            }

            return 0;
        }

        /// <summary>
        /// Decrypts a given cipher with a triple e.g. multiple DES algorithm
        /// </summary>
        /// <param name="key">Triple DES key, must be 24 bytes long</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptTripleDES(byte[] key, byte[] cipher, out byte[] plain)
        {
            plain = new byte[0];
            byte[] iv = key;
            // An 8-byte zero IV matches the 64-bit block size of TripleDES.
            iv = new byte[8];

            return DecryptTripleDES(key, iv, cipher, out plain);
        }

        /// <summary>
        /// Decrypts a given cipher with a triple e.g. multiple DES algorithm
        /// </summary>
        /// <param name="key">Triple DES key, must be 24 bytes long</param>
        /// <param name="iv">Initialization vector, must have a length of 8 byte</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptTripleDES(byte[] key, byte[] iv, byte[] cipher, out byte[] plain)
        {
            string _method = "[Utilities.DecryptTripleDES]";
            plain = new byte[0];
            ICryptoTransform transform = null;
            try
            {
                // CBC with no padding: the caller must supply data that is already a multiple of 8
                // bytes, for example through AddPadding(8, ...).
                TripleDESCryptoServiceProvider provider = 
                    new TripleDESCryptoServiceProvider();
                provider.Mode = CipherMode.CBC;
                provider.Padding = PaddingMode.None;
                // An unacceptable key or IV throws here and is reported as -1.
                transform = provider.CreateDecryptor(key, iv);
            }
            catch (Exception e)
            {
                _log.Warn(_method, e);
                return -1;
            }

            // Crypt runs the transform and logs its own failures.
            return Crypt(transform, cipher, out plain);
        }

        /// <summary>
        /// Encrypts a given plaintext with a triple e.g. multiple DES algorithm
        /// </summary>
        /// <param name="key">Triple DES key, must be 24 bytes long</param>
        /// <param name="plain">Cleartext input buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptTripleDES(byte[] key, byte[] plain, out byte[] cipher)
        {
            cipher = new byte[0];
            byte[] iv = key;
            // Zero IV of the TripleDES block size, so this round-trips with the three-argument
            // DecryptTripleDES.
            iv = new byte[8];

            return EncryptTripleDES(key, iv, plain, out cipher);
        }

        /// <summary>
        /// Encrypts a given plaintext with a triple e.g. multiple DES algorithm
        /// </summary>
        /// <param name="key">Triple DES key, must be 24 bytes long</param>
        /// <param name="iv">Initialization vector, must have a length of 8 byte</param>
        /// <param name="plain">Cleartext input buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptTripleDES(byte[] key, byte[] iv, byte[] plain, out byte[] cipher)
        {
            string _method = "[Utilities.EncryptTripleDES]";
            cipher = new byte[0];
            ICryptoTransform transform = null;

            try
            {
                TripleDESCryptoServiceProvider provider =
                    new TripleDESCryptoServiceProvider();
                provider.Mode = CipherMode.CBC;

                provider.Padding = PaddingMode.None;
                // Same mode and padding as DecryptTripleDES, so the two round-trip with the same
                // key and IV.
                transform = provider.CreateEncryptor(key, iv);
            }
            catch (Exception e)
            {
                _log.Warn(_method, e);
                return -1;
            }

            return Crypt(transform, plain, out cipher);
        }

        /// <summary>
        /// Decrypts a given cipher with a single DES algorithm
        /// </summary>
        /// <param name="key">DES key, must be 8 bytes long</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptDES(byte[] key, byte[] cipher, out byte[] plain)
        {
            plain = new byte[0];
            byte[] iv = key;
            // DES also works on 8-byte blocks, hence the 8-byte zero IV.
            iv = new byte[8];

            return DecryptDES(key, iv, cipher, out plain);
        }

        /// <summary>
        /// Decrypts a given cipher with a single DES algorithm
        /// </summary>
        /// <param name="key">DES key, must be 8 bytes long</param>
        /// <param name="iv">Initialization vector, must have a length of 8 byte</param>
        /// <param name="cipher">Encryted input buffer</param>
        /// <param name="plain">Cleartext output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int DecryptDES(byte[] key, byte[] iv, byte[] cipher, out byte[] plain)
        {
            string _method = "[Utilities.DecryptDES]";
            plain = new byte[0];
            ICryptoTransform transform = null;

            try
            {
                DESCryptoServiceProvider provider =
                    new DESCryptoServiceProvider();
                // CBC without padding as for TripleDES; the key must be 8 bytes and the data a
                // multiple of 8 bytes.
                provider.Mode = CipherMode.CBC;

                provider.Padding = PaddingMode.None;
                transform = provider.CreateDecryptor(key, iv);
            }
            catch (Exception e)
            {
                _log.Warn(_method, e);
                return -1;
            }

            return Crypt(transform, cipher, out plain);
        }

        /// <summary>
        /// Encrypts a given plaintext with a single DES algorithm
        /// </summary>
        /// <param name="key">DES key, must be 8 bytes long</param>
        /// <param name="plain">Cleartext input buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptDES(byte[] key, byte[] plain, out byte[] cipher)
        {
            cipher = new byte[0];
            byte[] iv = key;
            iv = new byte[8];

            return EncryptDES(key, iv, plain, out cipher);
        }

        /// <summary>
        /// Encrypts a given plaintext with a single DES algorithm
        /// </summary>
        /// <param name="key">DES key, must be 8 bytes long</param>
        /// <param name="iv">Initialization vector, must have a length of 8 byte</param>
        /// <param name="plain">Cleartext input buffer</param>
        /// <param name="cipher">Encryted output buffer</param>
        /// <returns>0 on sucess, -1 on error</returns>
        public static int EncryptDES(byte[] key, byte[] iv, byte[] plain, out byte[] cipher)
        {
            string _method = "[Utilities.EncryptDES]";
            cipher = new byte[0];
            ICryptoTransform transform = null;

            try
            {
                DESCryptoServiceProvider provider =
                    new DESCryptoServiceProvider();
                provider.Mode = CipherMode.CBC;

                provider.Padding = PaddingMode.None;
                // Mirrors DecryptDES, so both directions use the same key, IV and mode.
                transform = provider.CreateEncryptor(key, iv);
            }
            catch (Exception e)
            {
                _log.Warn(_method, e);
                return -1;
            }

            return Crypt(transform, plain, out cipher);
        }
        

        /// <summary>
        /// Checks whether a password has at least 8 characters and contains
        /// lower case letters, upper case letters and digits
        /// </summary>
        /// <param name="pass"></param>
        /// <returns></returns>
        public static bool IsPasswordSecure(string pass)
        {
            string _method = "[Utilities.IsPasswordSecure]";
            // pass must not be null. Every character counts toward the length, but only letters
            // and digits are classified; other symbols are ignored.
            int length = pass.Length;
            int lower = 0;
            int upper = 0;
            int digit = 0;
            for (int i = 0; i < length; i++)
            {
                // The continue after each match counts a character in at most one class.
                if (Char.IsLower(pass, i))
                {
                    lower++;
                    continue;
                }

                if (Char.IsUpper(pass, i))
                {
                    upper++;
                    continue;
                }

                if (Char.IsDigit(pass, i))
                {
                    digit++;
                    continue;
                }
            }

            // Only the counts are logged, not the password itself.
            _log.InfoFormat("{0} Security Measure {1}/{2}/{3}/{4}", _method, length, lower, upper, digit);

            // Example: "Abcdefg1" gives 8/6/1/1 and passes; "abcdefg1" fails for lack of an
            // upper-case letter.
            return length >= 8 && lower > 0 && upper > 0 && digit > 0;
        }

        /// <summary>
        /// Returns the message "Password is NOT secure, must contain at least one lowercase letter,
        /// one uppser case letter, one digit and a length of at least 8 characters" in the current
        /// language.
        /// </summary>
        /// <returns></returns>
        public static string GetNoSecurePasswordMessage()
        {
            // Localized text looked up in Constants under a fixed key.
            return Constants.GetString("Pass.NotSecure");
        }

        /// <summary>
        /// Returns a string description what constitutes a secure password in the current language
        /// </summary>
        /// <returns></returns>
        public static string GetSecurePasswordDefinition()
        {
            return Constants.GetString("Pass.SecureDefinition");
        }


        /// <summary>
        /// Marked obsolete so callers get a compile-time warning pointing at TimeUtils; the
        /// behaviour is identical.
        /// </summary>
        [Obsolete("Please use Solnedor.IVS.TimeUtils.DateTimeToLong instead")]
        public static long DateTimeToLong(DateTime time)
        {
            return TimeUtils.DateTimeToLong(time);
        }

        [Obsolete("Please use Solnedor.IVS.TimeUtils.LongToDateTime instead")]
        public static DateTime LongToDateTime(long l)
        {
            return TimeUtils.LongToDateTime(l);
        }

        /// <summary>
        /// Logs an error naming the sender when the states differ, and returns false so the caller
        /// can stop.
        /// </summary>
        public static bool CheckState(ProxyState state, ProxyState expected, string sender)
        {
            if (state != expected)
            {
                _log.Error(sender + " Bad State [ " + state + " ], should be " + expected);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true on the first match. Otherwise the error lists every expected state, or says
        /// none were given for an empty array.
        /// </summary>
        public static bool CheckStates(ProxyState state, ProxyState[] expected, string sender)
        {
            for (int i = 0; i < expected.Length; i++)
            {
                if (state == expected[i])
                {
                    return true;
                }
            }

            string exp = expected.Length == 0 ? " no states given" : "";
            for (int i = 0; i < expected.Length; i++)
            {
                exp = exp + " " + expected[i];
            }
            _log.Error(sender + " Bad State [ " + state + " ], should be one of" + exp);
            return false;
        }


        /// <summary>
        /// Process-wide counter; Interlocked.Increment keeps IDs unique across threads, and the
        /// first ID is 1.
        /// </summary>
        private static long _idGenerator = 0;
        public static long GenerateID()
        {
            return Interlocked.Increment(ref _idGenerator);
        }

        /// <summary>
        /// IDs issued by IncreaseInstanceCounter that have not yet been passed to
        /// DecreaseInstanceCounter, so one instance can't be counted down twice.
        /// </summary>
        private static List<long> _idList = new List<long>();
        /// <summary>
        /// Live instance count per class name, guarded by locking the dictionary itself.
        /// </summary>
        private static Dictionary<string, int> _instanceCounters = new Dictionary<string, int>();
        /// <summary>
        /// Increments the count for className and reports the new value through printer if one is
        /// given. It returns a fresh ID, which must be handed to DecreaseInstanceCounter later.
        /// </summary>
        public static long IncreaseInstanceCounter(string className, Action<object> printer)
        {
            string _method = "[Utilities.IncreaseInstanceCounter]";
            int number = 0;
            lock (_instanceCounters)
            {
                if (_instanceCounters.ContainsKey(className))
                {
                    number = _instanceCounters[className];
                }

                number++;
                _instanceCounters[className] = number;
            }

            if (printer != null)
            {
                printer(_method + " instance count for " + className + ": " + number);
            }

            long id = GenerateID();
            lock (_idList)
            {
                _idList.Add(id);
            }
            return id;
        }

        /// <summary>
        /// Does nothing for an unknown or already-used instanceID, so repeated calls for the same
        /// instance change the count only once.
        /// </summary>
        public static void DecreaseInstanceCounter(long instanceID, string className, Action<object> printer)
        {
            string _method = "[Utilities.DecreaseInstanceCounter]";
            lock (_idList)
            {
                if (_idList.Contains(instanceID))
                {
                    _idList.Remove(instanceID);
                }
                else
                {
                    return;
                }
            }

            int number = 0;

            lock (_instanceCounters)
            {
                // A known ID under a class name that has no counter only logs a warning, and
                // printer then reports 0.
                if (!_instanceCounters.ContainsKey(className))
                {
                    _log.Warn(_method + " Try to decrease non-exisitant counter : " + className);
                }
                else
                {
                    if (_instanceCounters.ContainsKey(className))
                    {
                        number = _instanceCounters[className];
                    }

                    number--;
                    _instanceCounters[className] = number;
                }
            }

            if (printer != null)
            {
                printer(_method + " instance count for " + className + ": " + number);
            }
        }

        /// <summary>
        /// Returns -1 when there is no counter for the name; a counter decreased to zero returns 0,
        /// so the two cases stay distinct.
        /// </summary>
        public static int GetInstanceCount(string className)
        {
            int number;
            if (!_instanceCounters.TryGetValue(className, out number))
            {
                number = -1;
            }

            return number;
        }

        /// <summary>
        /// printer must not be null here, unlike in the increase and decrease methods.
        /// </summary>
        public static void PrintInstanceCounter(string className, Action<object> printer)
        {
            string _method = "[Utilities.PrintInstanceCounter]";

            int number = GetInstanceCount(className);
            if (number < 0)
            {
                printer(_method + " No instance count for " + className);
                return;
            }

            printer(_method + " Instance count for " + className + ": " + number);
        }

        public static void PrintAllInstanceCounters(Action<object> printer)
        {
            // The lock is held while each name is printed, so the dictionary can't change during
            // enumeration.
            lock (_instanceCounters)
            {
                foreach (string name in _instanceCounters.Keys)
                {
                    PrintInstanceCounter(name, printer);
                }
            }
        }

        private static int _threadID = -1;
        private static bool _threadIDStored = false;
        public static void StoreThreadID()
        {
            _threadIDStored = true;
            _threadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Returns at once. A pool thread waits for the thread to end and aborts it after waitTime
        /// milliseconds; null or finished threads are ignored.
        /// </summary>
        public static void EndThreadAsync(string name, Thread t, int waitTime)
        {
            if (t != null && t.IsAlive)
            {
                // DisposeThreadState packs the three values into the one object the pool passes to
                // DisposeThread.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DisposeThread), 
                    new DisposeThreadState(name, t, waitTime));
            }
        }

        private static void DisposeThread(object obj)
        {
            string _method = "[Utilities.DisposeThread]";

            DisposeThreadState state = obj as DisposeThreadState;

            if (state == null)
            {
                _log.Warn(_method + " Invalide state : " + obj);
                return;
            }

            // A wait time of zero or less is rejected with a warning; it means neither "wait
            // forever" nor "abort now".
            if (state.T == null || state.WaitTime <= 0)
            {
                _log.Warn(_method + "[" + state.Name + "] Invalide state : " + state.T +
                  " / " + state.WaitTime);
                return;
            }

            // Join with a timeout returns false if the thread is still running when the time is
            // up.
            bool joined = state.T.Join(state.WaitTime);

            if (!joined)
            {
                _log.Warn(_method + "[" + state.Name + "] Thread did not end after " +
                  state.WaitTime + "ms, calling Abort");
                // The thread is aborted only when the timed join did not see it finish.
                state.T.Abort();
            }
        }

        /// <summary>
        /// Per-name counts of calls made with a null delegate, used to thin out repeated warnings.
        /// </summary>
        private static Dictionary<string, int> _callDelegateNullDict = new Dictionary<string, int>();
        /// <summary>
        /// Per-control-name counts of targets without a window handle, used for the same
        /// throttling.
        /// </summary>
        private static Dictionary<string, int> _callDelegateNoHandle = new Dictionary<string, int>();

        /// <summary>
        /// Convenience method calling all instances of a specific AsyncEventHandler
        /// </summary>
        /// <param name="args"></param>
        public static object CallDelegateWithResult(string name, Delegate del, params object[] args)
        {
            // Synchronous dispatch that returns the last listener's result.
            return CallDelegateWithResult(name, del, args, true);
        }

        /// <summary>
        /// Synchronous dispatch that discards the result.
        /// </summary>
        public static void CallDelegate(string name, Delegate del, params object[] args)
        {
            CallDelegateWithResult(name, del, args, false);
        }

        /// <summary>
        /// Fire-and-forget dispatch. Listeners whose target is a Control are queued to the UI
        /// thread through BeginInvoke; all other listeners run synchronously on the calling thread.
        /// </summary>
        public static void BeginCallDelegate(string name, Delegate del, params object[] args)
        {
            string _method = "[Utilities.BeginCallDelegate][" + name + "]";
            int count = 0;
            if (del == null)
            {
                // The first null call stores 0 and logs a warning. Each later call increments the
                // count, and an info line is logged when it is a multiple of 100, so the 101st
                // null call (count 100) logs again.
                lock (_callDelegateNullDict)
                {
                    if (_callDelegateNullDict.ContainsKey(name))
                    {
                        count = _callDelegateNullDict[name];
                        count++;
                    }
                    _callDelegateNullDict[name] = count;
                }
                if (count == 0)
                {
                    _log.WarnFormat("{0} First call, delegate is null", _method);
                }
                else
                {
                    if (count % 100 == 0)
                    {
                        _log.InfoFormat("{0} {1} calls, delegate is still null", _method, count, name);
                    }
                }

                return;
            }

            try
            {
                if (_logAsync.IsInfoEnabled)
                {
                    try
                    {
                        // args must be non-null for the Length in this message; a failure while
                        // logging is only logged itself.
                        _logAsync.Info(_method + " Calling " + del.GetInvocationList().Length + " listeners with " + args.Length + " arguments");
                    }
                    catch (Exception e)
                    {
                        _logAsync.Warn(_method + " Exception in info log", e);
                    }
                }

                if (_logAsync.IsDebugEnabled)
                {
                    foreach (Delegate dbgDel in del.GetInvocationList())
                    {
                        try
                        {
                            _logAsync.Debug(_method + " " + dbgDel.Target + "." + dbgDel.Method.Name);
                        }
                        catch (Exception e)
                        {
                            _logAsync.Warn(_method + " Exception in debug log", e);
                        }
                    }
                }

                // Each listener is handled separately, so one failing target doesn't stop the
                // rest.
                foreach (Delegate d in del.GetInvocationList())
                {
                    // Only targets of a type derived from Control take the marshaled path;
                    // IsSubclassOf is false for a plain Control.
                    if (d.Target != null && d.Target.GetType().IsSubclassOf(typeof(Control)))
                    {
                        Control control = (Control)d.Target;

                        // A control without a window handle can't receive posted calls, so the
                        // call is skipped and counted under the control's name with the same
                        // first-then-every-100th logging.
                        if (!control.IsHandleCreated)
                        {
                            lock (_callDelegateNoHandle)
                            {
                                if (_callDelegateNoHandle.ContainsKey(control.Name))
                                {
                                    count = _callDelegateNoHandle[control.Name];
                                    count++;
                                }

                                _callDelegateNoHandle[control.Name] = count;
                            }
                            if (count == 0)
                            {
                                _log.ErrorFormat("{0} First call, delegate target is a control without handle: {1} {2}", 
                                    _method, d.Target, d.Method.Name);
                            }
                            else
                            {
                                if (count % 100 == 0)
                                {
                                    _log.WarnFormat("{0} {1} calls, target is still a control without handle: ", _method,
                                        count, d.Target);
                                }
                            }
                        }
                        else if (control.IsDisposed)
                        {
                            // Disposed controls are skipped with a warning, and no fallback call
                            // is made.
                            _log.WarnFormat("{0} target is a disposed control", _method);
                        }
                        else
                        {
                            try
                            {
                                // Marshals through the registered invoker control rather than the
                                // target control, and returns without waiting.
                                BeginInvoke(d, args);
                            }
                            catch (ThreadAbortException e)
                            {
                                _logAsync.Warn(name + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + control.GetType() +
                                               " ] result: " + e.Message);
                            }
                            catch (ObjectDisposedException e)
                            {
                                // Disposal while the call is posted is logged only at info level.
                                if (_logAsync.IsInfoEnabled)
                                {
                                    _logAsync.Info(name + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + control.GetType() +
                                                   " ] result: " + e.Message);
                                }
                            }
                            catch (Exception e)
                            {
                                // After any other failure the listener is called directly on the
                                // current thread as a fallback.
                                if (d == null || d.Target == null)
                                {
                                    _logAsync.Error(_method + " Call Target is null");
                                }
                                else
                                {
                                    _logAsync.Warn(_method + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + (control) + " ]");
                                    _logAsync.Info(_method + " Disposing: " + control.Disposing + ", IsDisposed: " + control.IsDisposed);

                                    try
                                    {
                                        _logAsync.Info(_method + " Try a direct call");
                                        d.DynamicInvoke(args);
                                    }
                                    catch (Exception ex)
                                    {
                                        _logAsync.Error(_method, ex);
                                    }
                                }
                                _logAsync.Error(_method, e);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            d.DynamicInvoke(args);
                        }
                        catch (ThreadAbortException e)
                        {
                            _logAsync.Warn(_method + " Error calling " + d.Method.Name + " : " + e.Message);
                        }
                        catch (Exception e)
                        {
                            _logAsync.Error(_method, e);
                        }
                    }
                }
            }

            catch (Exception e)
            {
                _log.Error(_method + " Exception at outer level", e);
            }
        }

        /// <summary>
        /// Shared worker for CallDelegate and CallDelegateWithResult. Listeners in the invocation
        /// list are called in order, and result holds the last successful return, so listeners
        /// returning 1 then 2 give 2. A listener that throws leaves the earlier value; withResult
        /// only changes log text.
        /// </summary>
        private static object CallDelegateWithResult(string name, Delegate del, object[] args, bool withResult)
        {
            string _method = "[Utilities.CallDelegateWithResult][" + name + "]";
            int count = 0;
            if (del == null)
            {
                lock (_callDelegateNullDict)
                {
                    if (_callDelegateNullDict.ContainsKey(name))
                    {
                        count = _callDelegateNullDict[name];
                        count++;
                    }
                    // Same null-delegate throttling as in BeginCallDelegate, keyed by the name
                    // argument.
                    _callDelegateNullDict[name] = count;
                }
                if (count == 0)
                {
                    _log.WarnFormat("{0} First call, delegate is null", _method );
                }
                else
                {
                    if (count % 100 == 0)
                    {
                        _log.InfoFormat("{0} {1} calls, delegate is still null", _method, count, name);
                    }
                }

                return null;
            }

            object result = null;

            try
            {
                if (_logAsync.IsInfoEnabled)
                {
                    try
                    {
                        _logAsync.Info( _method + " Calling " + del.GetInvocationList().Length + " listeners with " + args.Length + " arguments" );
                    }
                    catch (Exception e)
                    {
                        _logAsync.Warn( _method + " Exception in info log", e);
                    }
                }

                if (_logAsync.IsDebugEnabled)
                {
                    foreach (Delegate dbgDel in del.GetInvocationList())
                    {
                        try
                        {
                            _logAsync.Debug( _method + " " + dbgDel.Target + "." + dbgDel.Method.Name );
                        }
                        catch (Exception e)
                        {
                            _logAsync.Warn( _method + " Exception in debug log", e );
                        }
                    }
                }
                
                foreach (Delegate d in del.GetInvocationList())
                {
                    if (d.Target != null && d.Target.GetType().IsSubclassOf(typeof(Control)))
                    {
                        Control control = (Control)d.Target;

                        if (!control.IsHandleCreated)
                        {
                            lock (_callDelegateNoHandle)
                            {
                                if (_callDelegateNoHandle.ContainsKey(control.Name))
                                {
                                    count = _callDelegateNoHandle[control.Name];
                                    count++;
                                }

                                _callDelegateNoHandle[control.Name] = count;
                            }
                            if (count == 0)
                            {
                                _log.ErrorFormat("{0} First call, delegate target is a control without handle: {1}.{2}", _method,
                                                 d.Target, d.Method.Name);
                            }
                            else
                            {
                                if (count % 100 == 0)
                                {
                                    _log.WarnFormat("{0} {1} calls, target is still a control without handle: {2}.{3}", _method,
                                                    count, d.Target, d.Method.Name);
                                }
                            }
                        }
                        else if (control.IsDisposed)
                        {
                            _log.WarnFormat("{0} target is a disposed control", _method);
                        }
                        else
                        {
                            try
                            {
                                // InvokeRequired checks the registered invoker. Control listeners
                                // therefore run synchronously on that control's thread when called
                                // from elsewhere, and directly otherwise.
                                if (InvokeRequired)
                                {
                                    result = Invoke(d, args);
                                }
                                else
                                {
                                    result = d.DynamicInvoke(args);
                                }
                                
                            }
                            catch (ThreadAbortException e)
                            {
                                _logAsync.Warn(name + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + control.GetType() +
                                               " ] " + (withResult ? "with " : "without ") + "result: " + e.Message);
                            }
                            catch (ObjectDisposedException e)
                            {
                                if (_logAsync.IsInfoEnabled)
                                {
                                    _logAsync.Info(name + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + control.GetType() +
                                                   " ] " + (withResult ? "with " : "without ") + "result: " + e.Message);
                                }
                            }
                            catch (Exception e)
                            {
                                if (d == null || d.Target == null)
                                {
                                    _logAsync.Error( _method + " Call Target is null" );
                                }
                                else
                                {
                                    _logAsync.Warn( _method + " Error calling " + d.Method.Name + " on " + control.Name + " [ " + (control) + " ]" );
                                    _logAsync.Info( _method + " Disposing: " + control.Disposing + ", IsDisposed: " + control.IsDisposed );

                                    try
                                    {
                                        _logAsync.Info( _method + " Try a direct call" );
                                        // The fallback direct call can still set result when the
                                        // marshaled call failed.
                                        result = d.DynamicInvoke( args );
                                    }
                                    catch (Exception ex)
                                    {
                                        _logAsync.Error( _method, ex );
                                    }
                                }
                                _logAsync.Error( _method, e );
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            result = d.DynamicInvoke( args );
                        }
                        catch (ThreadAbortException e)
                        {
                            _logAsync.Warn( _method + " Error calling " + d.Method.Name + " : " + e.Message );
                        }
                        catch (Exception e)
                        {
                            _logAsync.Error( _method, e );
                        }
                    }
                }
            }

            catch (Exception e)
            {
                _log.Error( _method + " Exception at outer level", e );
            }
            // Null when the delegate was null, when every listener was skipped or failed, or when
            // the last value returned was null.
            return result;
        }

        #region Delegate Invoke Support
        /// <summary>
        /// The single registered bridge to the UI. It is null until RegisterInvoker or
        /// RegisterDelegates runs and again after DeregisterDelegates; a later registration
        /// replaces an earlier one.
        /// </summary>
        private static IDelegateWrapper _wrapper = null;

        /// <summary>
        /// Wraps one control in a DefaultDelegateWrapper so that it becomes the invoker for all
        /// marshaled calls.
        /// </summary>
        public static void RegisterInvoker(Control invoker)
        {
            RegisterDelegates( new DefaultDelegateWrapper
                               {
                                   Invoker = invoker
                               } );
        }

        public static void RegisterDelegates(IDelegateWrapper wrapper)
        {
            _wrapper = wrapper;
        }
        public static void DeregisterDelegates()
        {
            _wrapper = null;
        }

        /// <summary>
        /// IntPtr.Zero when nothing is registered; otherwise the invoker's window handle.
        /// </summary>
        public static IntPtr MainHwnd
        {
            get
            {
                if (_wrapper == null)
                {
                    return IntPtr.Zero;
                }
                return _wrapper.Invoker.Handle;
            }
        }

        /// <summary>
        /// Without a registered invoker this reports false, so callers run code directly on the
        /// current thread.
        /// </summary>
        public static bool InvokeRequired
        {
            get
            {
                if (_wrapper == null)
                {
                    _log.Warn("[Utilities.InvokeRequired] No control to check");
                    return false;
                }

                if (_wrapper.Invoker == null)
                {
                    _log.Warn("[Utilities.InvokeRequired] No control to check");
                    return false;
                }

                return _wrapper.Invoker.InvokeRequired;
            }
        }

        public static Object Invoke(Delegate del)
        {
            return Invoke(del, null);
        }

        /// <summary>
        /// Runs del synchronously on the invoker's thread. It returns null when no invoker is
        /// registered, when its handle isn't created, or when the call throws, so a null result
        /// can't be told apart from a delegate that returned null.
        /// </summary>
        public static Object Invoke(Delegate del, params object[] args)
        {
            string _method = "[Utilities.Invoke]";
            if (_wrapper == null || _wrapper.Invoker == null)
            {
                _log.WarnFormat("{0} _wrapper.Invoker is not valid, do not execute call to {1}.{2}",
                    _method, del.Target, del.Method);
                return null;
            }

            Control invoker = _wrapper.Invoker;
            if (!invoker.IsHandleCreated)
            {
                _log.WarnFormat("{0} _wrapper.Invoker has no valid handle, do not execute call to {1}.{2}",
                    _method, del.Target, del.Method);
                return null;
            }

            object result = null;
            try
            {
                result = invoker.Invoke(del, args);
            }
            catch (ThreadAbortException)
            {
                _log.WarnFormat("{0} ThreadAbortException calling {1}.{2}", _method, del.Target, del.Method);
                result = null;
            }
            catch (ObjectDisposedException)
            {
                _log.WarnFormat("{0} ObjectDisposedException calling {1}.{2}", _method, del.Target, del.Method);
                result = null;
            }
            catch (Exception e)
            {
                _log.Warn(_method + " Exception calling " + del.Target + "." + del.Method, e);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Queues del on the invoker's thread and returns the IAsyncResult, or null under the same
        /// conditions as Invoke.
        /// </summary>
        public static IAsyncResult BeginInvoke(Delegate del, params object[] args)
        {
            string _method = "[Utilities.BeginInvoke]";
            if (_wrapper == null || _wrapper.Invoker == null)
            {
                _log.WarnFormat("{0} _wrapper.Invoker is not valid, do not execute call to {1}.{2}",
                    _method, del.Target, del.Method);
                return null;
            }

            Control invoker = _wrapper.Invoker;
            if (!invoker.IsHandleCreated)
            {
                _log.WarnFormat("{0} _wrapper.Invoker has no valid handle, do not execute call to {1}.{2}",
                    _method, del.Target, del.Method);
                return null;
            }

            IAsyncResult result = null;
            try
            {
                result = invoker.BeginInvoke(del, args);
            }
            catch (ThreadAbortException)
            {
                _log.WarnFormat("{0} ThreadAbortException calling {1}.{2}", _method, del.Target, del.Method);
                result = null;
            }
            catch (ObjectDisposedException)
            {
                _log.WarnFormat("{0} ObjectDisposedException calling {1}.{2}", _method, del.Target, del.Method);
                result = null;
            }
            catch (Exception e)
            {
                _log.Warn(_method + " Exception calling " + del.Target + "." + del.Method, e);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Runs the wrapper's optional pre-dialog hook on the invoker's thread; nothing happens
        /// when there is no wrapper or no hook.
        /// </summary>
        public static void PrepareShowDialog()
        {
            if (_wrapper != null && _wrapper.PrepareShowDialog != null)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(_wrapper.PrepareShowDialog), _wrapper.Invoker );
                }
                else
                {
                    _wrapper.PrepareShowDialog();
                }
            }
        }

        /// <summary>
        /// Counterpart of PrepareShowDialog, run after a dialog closes, with the same marshaling.
        /// </summary>
        public static void ShowDialogEnded()
        {
            if (_wrapper != null && _wrapper.ShowDialogEnded != null)
            {
                if (InvokeRequired)
                {
                    Invoke( new MethodInvoker( _wrapper.ShowDialogEnded ), _wrapper.Invoker );
                }
                else
                {
                    _wrapper.ShowDialogEnded();
                }
            }
        }

        /// <summary>
        /// Calls ShowForm( f ) of _delegate
        /// </summary>
        /// <param name="f"></param>
        public static DialogResult ShowDialog(Form f)
        {
            // Chooses among three paths. With no wrapper it dispatches through
            // CallDelegateWithResult. With a wrapper but no ShowDialog hook it shows a modal form
            // owned by the invoker control. Otherwise it uses the wrapper's own ShowDialog.
            string _method = "[Utilities.ShowDialog]";
            if (_wrapper == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, using alternative version for {1}", _method, f.Text);
                // A null result from the dispatch becomes DialogResult.None.
                return (DialogResult) (CallDelegateWithResult(_method, new Func<DialogResult>(f.ShowDialog), new object[]{}) ?? DialogResult.None);
            }
            if (_wrapper.ShowDialog == null)
            {
                if (InvokeRequired)
                {
                    // The form is shown on the invoker's thread and owned by the invoker.
                    return (DialogResult)Invoke(new Func<IWin32Window, DialogResult>(f.ShowDialog), _wrapper.Invoker);
                }
                else
                {
                    return f.ShowDialog(_wrapper.Invoker);
                }
            }
            return _wrapper.ShowDialog(f);
        }

        /// <summary>
        /// Shows a yes/no or yes/no/cancel question with a "never show again" checkbox whose state
        /// comes back in neverShowAgain. It needs a registered wrapper with an invoker, which owns
        /// the box.
        /// </summary>
        public static DialogResult ShowQuestion(string msg, string desc, bool cancelOption, ref bool neverShowAgain)
        {
            MessageBoxButtons buttons = (cancelOption ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo);
            string message = CommonStrings.FormatStrings(msg, desc);
            return MessageBoxWithCheckbox.Show(
                _wrapper.Invoker, message,
                CommonStrings.DialogCaptionQuestion, buttons, MessageBoxIcon.Question, 
                CommonStrings.NeverShowAgain, ref neverShowAgain);
        }

        /// <summary>
        /// Calls ShowQuestion( msg, desc, cancelOption ) of _delegate
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="desc"></param>
        /// <param name="cancelOption"></param>
        public static DialogResult ShowQuestion(string msg, string desc, bool cancelOption)
        {
            // Without a usable wrapper it falls back to a plain MessageBox built from the same
            // strings.
            string _method = "[Utilities.ShowDialog]";
            if (_wrapper == null || _wrapper.ShowDialog == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, using alternative version", _method);
                MessageBoxButtons buttons = (cancelOption ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo);
                string message = CommonStrings.FormatStrings(msg, desc);
                return MessageBox.Show(message, 
                       CommonStrings.DialogCaptionQuestion, buttons, MessageBoxIcon.Question);
            }
            return _wrapper.ShowQuestion(msg, desc, cancelOption);
        }

        public static void ShowError(string msg)
        {
            ShowError(msg, null, string.Empty);
        }

        public static void ShowError(Error error)
        {
            ShowError("", error, "");
        }

        /// <summary>
        /// Same fallback pattern as ShowQuestion: a plain error MessageBox when no wrapper or
        /// ShowError hook is registered.
        /// </summary>
        public static void ShowError(string msg, Error error, string desc)
        {
            string _method = "[Utilities.ShowError]";
            if (_wrapper == null || _wrapper.ShowError == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, using alternative version", _method);
                string message = CommonStrings.FormatError(msg, error, desc);
                MessageBox.Show(message, 
                       CommonStrings.DialogCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _wrapper.ShowError(msg, error, desc);
        }

        /// <summary>
        /// Falls back to an information MessageBox; otherwise the wrapper displays the message.
        /// </summary>
        public static void ShowInfo(string msg, string desc)
        {
            string _method = "[Utilities.ShowInfo]";
            if (_wrapper == null || _wrapper.ShowError == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, using alternative version", _method);
                string message = CommonStrings.FormatStrings(msg, desc);
                MessageBox.Show(message,
                       CommonStrings.DialogCaptionInfo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _wrapper.ShowInfo(msg, desc);
        }

        /// <summary>
        /// Forwards to the wrapper, or logs a warning and returns when nothing usable is
        /// registered.
        /// </summary>
        public static void StartAsyncOperation()
        {
            string _method = "[Utilities.StartAsyncOperation]";
            if (_wrapper == null || _wrapper.ShowError == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, returning", _method);
                return;
            }
            _wrapper.StartAsyncOperation();
        }

        /// <summary>
        /// Counterpart of StartAsyncOperation with the same check and fallback.
        /// </summary>
        public static void EndAsyncOperation()
        {
            string _method = "[Utilities.EndAyncOperation]";
            if (_wrapper == null || _wrapper.ShowError == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, returning", _method);
                return;
            }
            _wrapper.EndAsyncOperation();
        }

        /// <summary>
        /// Forwards the installation ID and id to the wrapper's StartPatrol, marshaled onto the
        /// invoker's thread when needed.
        /// </summary>
        public static void StartPatrol(Guid installationID, long id)
        {
            string _method = "[Utilities.StartPatrol]";

            if (_wrapper == null || _wrapper.StartPatrol == null)
            {
                _log.WarnFormat("{0} _wrapper is not valid, returning", _method);
                return;
            }

            if (InvokeRequired)
            {
                Invoke(_wrapper.StartPatrol, installationID, id);
            }
            else
            {
                _wrapper.StartPatrol(installationID, id);
            }
        }
        
        #endregion

        /// <summary>
        /// Collects the frames whose index runs from minFrame up to, but not including, maxFrame,
        /// one per line as method [file:line]. File and line come from debug symbols and are empty
        /// or 0 without them.
        /// </summary>
        private static string getStackTrace(int minFrame, int maxFrame)
        {
            // Frame 0 is this method and frame 1 its caller.
            StackTrace st = new StackTrace( true );
            StringBuilder sb = new StringBuilder( );
            for (int i = minFrame; i < st.FrameCount && i < maxFrame; i++)
            {
                StackFrame sframe = st.GetFrame( i );
                sb.AppendFormat( " {0} [{1}:{2}]", sframe.GetMethod( ), sframe.GetFileName( ),
                                 sframe.GetFileLineNumber( ) );
                if (i != st.FrameCount - 1)
                {
                    sb.Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }

        public static void PrintStackTrace(Action<string> action, int minFrame, int maxFrame)
        {
            // The +1 skips getStackTrace's own frame, so minFrame counts from this method's frame.
            action(getStackTrace(minFrame + 1, maxFrame + 1));
        }

        public static void PrintStackTrace(Action<string> action)
        {
            // int.MaxValue - 1 leaves room for the +1 in the called overload without overflowing.
            PrintStackTrace(action, 1, int.MaxValue - 1);
        }

        public static void PrintStackTrace(Action<object> action, int minFrame, int maxFrame)
        {
            action(getStackTrace(minFrame + 1, maxFrame + 1));
        }

        public static void PrintStackTrace(Action<object> action)
        {
            PrintStackTrace(action, 1, int.MaxValue - 1);
        }

        /// <summary>
        /// Looks up the named logger in the log4net hierarchy, creating it if needed, then sets its
        /// level and returns the previous one; returns null if the lookup fails.
        /// </summary>
        public static Level SetLogLevel(string hierarchy, Level level)
        {
            string _method = "[Utilities.SetLogLevel]";
            Logger logger = null;

            try
            {
                // The repository is cast to Hierarchy; any other repository type ends up in the
                // catch.
                logger =
                      ((Hierarchy) LogManager.GetRepository()).GetLogger(hierarchy,
                                                                         ((Hierarchy) LogManager.GetRepository()).LoggerFactory);
            }
            catch (Exception ex)
            {
                _log.Warn(_method, ex);
            }

            if (logger != null)
            {
                return SetLogLevel(logger, level);
            }
            return null;
        }

        public static Level SetLogLevel(Logger hierarchy, Level level)
        {
            string _method = "[Utilities.SetLogLevel]";
            if (hierarchy == null || level == null)
            {
                _log.Warn(_method + " Nullpointer");
                return null;
            }

            // The previous level can be null when the logger only inherited its level.
            Level oldLevel = hierarchy.Level;
            hierarchy.Level = level;

            return oldLevel;
        }


        /// <summary>
        /// Sets the global Loglevel for the specified application
        /// </summary>
        /// <param name="i">value between 0 and 7 that translates to log4net.Level, see table below</param>
        /// <remarks>
        /// Valid values for Loglevel are as follows:
        /// <list type="table">
        ///   <listheader>
        ///      <term>Loglevel</term> <description>log4net.Level</description>
        ///   </listheader>    
        ///   <item>
        ///      <term>0</term> <description>off</description>
        ///   </item>    
        ///   <item>
        ///      <term>1</term> <description>error</description>
        ///   </item>    
        ///   <item>
        ///      <term>2</term> <description>warn</description>
        ///   </item>    
        ///   <item>
        ///      <term>3</term> <description>info</description>
        ///   </item>    
        ///   <item>
        ///      <term>4</term> <description>debug</description>
        ///   </item>    
        /// </list>
        /// </remarks>
        public static void SetLogLevel(int i)
        {
            // Maps a single verbosity from 0 to 7 onto per-namespace log4net levels. Out-of-range
            // input is logged as fatal on the root logger and then clamped, so -3 acts as 0 and 12
            // as 7.
            int l = i;

            if (i < 0 || i > 7)
            {
                string fatalMessage = string.Format("[SolneDor.IVS.Embedded.Managment.SetLogLevel] Bad LogLevel ( {0} ), valid is {1} ... {2}", i, 0, 7);
                LogManager.GetLogger("").Fatal(fatalMessage);
            }

            l = Math.Min(l, 7);
            l = Math.Max(l, 0);

            // Each row gives, for each verbosity index 0..7, a code: 0 Off, 1 Error, 2 Warn, 3
            // Info, 4 Debug. At i = 4 "SolneDor" gets 2 (Warn) and "SolneDor.IVS.Embedded" gets 3
            // (Info).
            Dictionary<string, int[]> ht = new Dictionary<string, int[]>();
            ht.Add("SolneDor", new [] { 0, 1, 2, 2, 2, 3, 3, 4 } );
            ht.Add("SolneDor.IVS.Embedded", new[] { 0, 1, 2, 2, 3, 3, 4, 4 });
            ht.Add("SolneDor.IVS.EntityProxy", new[] { 0, 1, 2, 2, 3, 3, 4, 4 });
            ht.Add("SolneDor.IVS.CoreServiceProxies", new[] { 0, 1, 2, 2, 2, 3, 3, 4 });
            // These two rows are all zeros, so those loggers are Off at every verbosity.
            ht.Add("SolneDor.IVS.CoreServiceProxies.RPC.NetworkLayer_extended", new[] { 0, 0, 0, 0, 0, 0, 0, 0 });
            ht.Add("SolneDor.IVS.Archive.ArchivePanel_extended", new[] { 0, 0, 0, 0, 0, 0, 0, 0 });


            foreach (String k in ht.Keys)
            {
                // Any code not listed in the cases falls to Off.
                switch (ht[k][l])
                {
                    case 4:
                        SetLogLevel(k, Level.Debug);
                        break;
                    case 3:
                        SetLogLevel(k, Level.Info);
                        break;
                    case 2:
                        SetLogLevel(k, Level.Warn);
                        break;
                    case 1:
                        SetLogLevel(k, Level.Error);
                        break;
                    default:
                        SetLogLevel(k, Level.Off);
                        break;
                }
            }
        }

        /// <summary>
        /// Default no-op, so callers can invoke it without a null check; it can be replaced with a
        /// real handler.
        /// </summary>
        public static Action<Error> DefaultErrorAction = new Action<Error>(defaultCallback);

        public static void defaultCallback(Error error)
        {
        }

        // checks if given string is an valid email address. returns boolean.
        public static bool ValidateAddress(string address)
        {
            // Null or empty returns false before the regex runs.
            if (address == null || address == "")
            {
                return false;
            }
            else
            {
                // The local part starts with a letter, digit, - or _ and may then contain dots.
                // Domain parts use letters, digits, - and dots. The ending must be one of the
                // listed names or any two letters, and the pattern is anchored at both ends.
                return Regex.IsMatch(address,
                    "^[-_a-zA-Z0-9][-_.a-zA-Z0-9]*@" +  // vordere Namensteile
                    "[-.a-zA-Z0-9]+(\\.[-.a-zA-Z0-9]+)*\\." +// Domain
                    @"(com|edu|info|gov|int|mil|net|org|biz|name|museum|coop" +
                    "|aero|pro|[a-zA-Z]{2})$",      // Endung
                    RegexOptions.IgnorePatternWhitespace);
            }
        }

        // tries to open the user's - or a default - email application, prefilled with the given values
        public static void OpenMailApplication(string to, string[] cc, string subject, string body, string attach)
        {
            string _method = "[Utilities.OpenMailApplication]";
            _log.Info(_method + " mailto:" + to + ", subject: " + subject + ", attachment: " + attach);
            // Builds a mailto URI such as mailto:to?bcc=a,b&subject=S&body=B&Attach="file". With
            // no cc entries the subject takes the ? separator. Values are inserted as given,
            // without URI escaping.
            StringBuilder sb = new StringBuilder();
            sb.Append("mailto:" + to);
            string seperator = "?";

            // add optional recipients in the "bcc" field, as "cc" does reveal the primary recipient ("to")
            if (cc != null && cc.Length > 0)
            {
                // All cc entries are joined by commas into one bcc field.
                sb.Append(seperator + "bcc=");
                for (int i = 0; i < cc.Length; i++)
                {
                    sb.Append(cc[i]);
                    if (i != cc.Length - 1)
                    {
                        sb.Append(",");
                    }
                }
                seperator = "&";
            }

            // add subject
            sb.Append(seperator + "subject=" + subject);
            seperator = "&";

            // add body
            sb.Append("&body=" + body);

            // add attachment
            if (attach != null && attach != string.Empty)
            {
                // The attachment path is wrapped in double quotes.
                sb.Append("&Attach=" + '"' + attach + '"');
            }

            _log.Debug(_method + " " + sb.ToString());
            Process proc = new Process();
            try
            {
                // With UseShellExecute the URI is opened by whatever handler is registered for
                // mailto; failures are only logged.
                proc.StartInfo.FileName = sb.ToString();
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.Start();
            }
            catch (Exception ex)
            {
                _log.Error(_method, ex);
            }
            finally
            {
                // Disposing the Process object releases its resources; the started mail
                // application keeps running.
                proc.Dispose();
            }
        }

        /// <summary>
        /// Adds a second beep delayed by delay milliseconds and 
        /// loops this count - 1 times
        /// </summary>
        public static void DoBeep(int count, int delay)
        {
            // Beeps count times in total with delay ms between them: count 3 with delay 200 gives
            // three beeps and 400 ms of sleep. A count of 1 or less gives one beep.
            DoBeep();
            for (int i = 1; i < count; i++)
            {
                Thread.Sleep(delay);
                // DoEvents between beeps lets pending window messages be processed while this loop
                // holds the thread.
                Application.DoEvents();
                DoBeep();
            }
        }

        /// <summary>
        /// Performs a single beep using VisualBasic beep routine
        /// </summary>
        public static void DoBeep()
        {
            // Plays the system default beep.
            Interaction.Beep();
        }

        /// <summary>
        /// Calls the VisualBasic audio librabry's play routine with "WaitToComplete" enabled
        /// </summary>
        /// <param name="wfname"></param>
        public static void Play(string wfname)
        {
            // Blocks the calling thread until the sound has finished.
            MyAudio.Play(wfname, AudioPlayMode.WaitToComplete);
        }

        /// <summary>
        /// Calls the VisualBasic audio librabry's play routine with "Background" enabled
        /// </summary>
        /// <param name="wfname"></param>
        public static void BeginPlay(string wfname)
        {
            // Returns at once while the sound plays; StopPlay ends it.
            MyAudio.Play(wfname, AudioPlayMode.Background);
        }

        /// <summary>
        /// Calls the VisualBasic audio librabry's stop routine
        /// </summary>
        public static void StopPlay()
        {
            // Stops a sound started by BeginPlay on the shared Audio instance.
            MyAudio.Stop();
        }

        /// <summary>
        /// A static variable holding a visual basic audio instance used to play sounds
        /// </summary>
        private static Audio MyAudio = new Audio();

        public static void SetBreakPoint()
        {
            SetBreakPoint(false);
        }

        /// <summary>
        /// Optionally runs a full collection of all generations before raising the native
        /// breakpoint.
        /// </summary>
        static public void SetBreakPoint(bool gc)
        {
            if (gc)
            {
                GC.Collect(GC.MaxGeneration);
            }
            DebugBreak();
        }


        static public long GetTotalMemory()
        {
            MemoryStatusEx mse = new MemoryStatusEx();
            // The size must be set before the call, as MEMORYSTATUSEX requires.
            mse.length = Marshal.SizeOf(mse);
            GlobalMemoryStatusEx(ref mse);

            // Total physical memory in bytes; the other fields are filled but not returned.
            return mse.totalPhys;
        }

        /// <summary>
        /// Get current the windows username and currentdomain (=selected domain or local computername)
        /// </summary>
        /// <returns></returns>
        static public string GetWindowsUsername()
        {
            try
            {
                return WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception ex)
            {
                _log.Warn("Utilies.GetWindowsUsername", ex);
            }
            // Localized "unknown" text when the identity can't be read.
            return Constants.GetString("String.Unknown");
        }
        /// <summary>
        /// Get machine name of the current computer
        /// </summary>
        /// <returns></returns>
        static public string GetIPAddress()
        {
            try
            {
                // Returns the machine name.
                return System.Environment.MachineName;
            }
            catch (Exception ex)
            {
                _log.Warn("Utilies.GetIPAddress", ex);
            }
            return Constants.GetString("String.Unknown");
        }

        /// <summary>
        /// Put short integer value into memory (means convert numerical value into two bytes)
        /// big endian mode
        /// </summary>
        /// <param name="val"></param>
        /// <param name="buffer"></param>
        public static void SetInt2(short val, byte[] buffer, int offset)
        {
            // Copies offset into a local so the ref parameter of PutIntX can't move the caller's
            // position; SetInt4, SetInt8 and the GetInt readers do the same.
            int off = offset;
            GObject.PutIntX(val, buffer, 2, ref off);
        }

        /// <summary>
        /// Put int integer value into memory (means convert numerical value into four bytes)
        /// big endian mode
        /// </summary>
        /// <param name="val"></param>
        /// <param name="buffer"></param>
        public static void SetInt4(int val, byte[] buffer, int offset)
        {
            int off = offset;
            GObject.PutIntX(val, buffer, 4, ref off);
        }

        /// <summary>
        /// Put long integer value into memory (means convert numerical value into eight bytes)
        /// big endian mode
        /// </summary>
        /// <param name="val"></param>
        /// <param name="buffer"></param>
        public static void SetInt8(long val, byte[] buffer, int offset)
        {
            int off = offset;
            GObject.PutIntX(val, buffer, 8, ref off);
        }
        public static void SetUInt4LE(UInt32 val, byte[] buffer, int offset)
        {
            // BitConverter uses host byte order, so the bytes are copied as they are on a
            // little-endian host and reversed on a big-endian one. Either way 0x01020304 lands as
            // 04 03 02 01; offset + 4 must fit in buffer.
            byte[] b = BitConverter.GetBytes(val);
            if (BitConverter.IsLittleEndian)
            {
                buffer[offset + 0] = b[0];
                buffer[offset + 1] = b[1];
                buffer[offset + 2] = b[2];
                buffer[offset + 3] = b[3];
            }
            else
            {
                buffer[offset + 0] = b[3];
                buffer[offset + 1] = b[2];
                buffer[offset + 2] = b[1];
                buffer[offset + 3] = b[0];
            }

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static short GetInt2(byte[] buffer, int offset)
        {
            int off = offset;
            long val = GObject.ReadIntX(buffer, 2, ref off);
            // The cast keeps the low 16 bits of the value that was read.
            return (short)val;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static int GetInt4(byte[] buffer, int offset)
        {
            int off = offset;
            long val = GObject.ReadIntX(buffer, 4, ref off);
            // The cast keeps the low 32 bits.
            return (int)val;
        }
        public static UInt32 GetUInt4LE(byte[] buffer, int offset)
        {
            // Byte order is reversed on big-endian hosts, so the buffer is always read as
            // little-endian: 04 03 02 01 gives 0x01020304.
            if (BitConverter.IsLittleEndian)
            {
                return BitConverter.ToUInt32(buffer, offset);
            }
            return BitConverter.ToUInt32(new byte[] { buffer[offset + 3], buffer[offset + 2], buffer[offset + 1], buffer[offset] }, 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static long GetInt8(byte[] buffer, int offset)
        {
            int off = offset;
            return GObject.ReadIntX(buffer, 8, ref off);
        }

        /// <summary>
        /// Transforms four consecutive bytes from a buffer at offset into a string,
        /// e.g. the "moov" packet tag 
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string GetFourCC(byte[] buffer, int offset)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();

            // Reads exactly four bytes, so offset + 4 must not exceed the buffer length; bytes
            // above 0x7F decode as '?'.
            Char[] array = ascii.GetChars(buffer, offset, 4);

            return new string(array);
        }

        #region Is Local Check

        public static bool IsLocal(IPEndPoint remoteEndpoint)
        {
            // Compares only the endpoint's address; the port is ignored.
            return IsLocal(remoteEndpoint.Address);
        }

        public static bool IsLocal(string remoteAddressString)
        {
            IPAddress remoteAddress = null;
            try
            {
                // Text that isn't an IP literal is resolved through DNS, and only the first
                // returned address is checked; a failed lookup throws out of this method.
                remoteAddress = IPAddress.Parse( remoteAddressString );
            }
            catch (Exception)
            {
                //Now its seems to be a hostname
                remoteAddress = Dns.GetHostEntry( remoteAddressString ).AddressList[0];
            }
            return IsLocal( remoteAddress );
        }

        public static bool IsLocal(IPAddress remoteAddress)
        {
            // Local addresses are those DNS returns for this machine's own name. IPAddress.Equals
            // also compares the address family, so an IPv4 address won't match its IPv6 form.
            IPHostEntry hostNameEntry = Dns.GetHostEntry(Environment.MachineName);

            foreach (IPAddress localAddress in hostNameEntry.AddressList)
            {
                if (localAddress.Equals(remoteAddress))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Validations

        public static string GetPortInavlidMessage(string fieldName, int fieldValue)
        {
            // Localized format filled with the field name and its value.
            return string.Format(Constants.GetString("Common.NotAValidPort"), fieldName, fieldValue);
        }


        public static string GetPortRangeInfoMessage()
        {
            // Fills the localized text with the exclusive bounds 0 and 65536.
            return string.Format(Constants.GetString("Info.PortRange"), MIN_EXCLUSIVE_PORT, MAX_EXCLUSIVE_PORT);
        }

        public static bool IsPortRangeValid(string str)
        {
            int i;
            // Non-numeric text, including null or empty, is invalid; "8080" passes while "0" and
            // "65536" don't.
            if (!Int32.TryParse(str, out i))
            {
                return false;
            }

            return IsPortRangeValid(i);
        }

        public static bool IsPortRangeValid(int i)
        {
            return (i > MIN_EXCLUSIVE_PORT && i < MAX_EXCLUSIVE_PORT);
        }

        public static string GetFieldEmptyMessage(string fieldName)
        {
            return string.Format(Constants.GetString("Common.Empty"), fieldName);
        }

        public static string GetFieldNaNMessage(string fieldName, string fieldValue)
        {
            return string.Format(Constants.GetString("Common.NotANumber"), fieldName, fieldValue);
        }

        #endregion

        #region Screen Saver Control

        public static void ScreenSaverOff()
        {
            try
            {
                // uiParam 0 turns the screen saver off. fWinIni 0 requests no profile update, so
                // the change is not saved to the user profile.
                SystemParametersInfo(0x11 /*SPI_SETSCREENSAVEACTIVE*/, 0, 0, 0);
            }
            catch (Exception ex)
            {
                _log.Error("[Globals]:  ScreenSaverDeactivationError", ex);
            }
        }

        public static void ScreenSaverOn()
        {
            try
            {
                // uiParam 1 turns the screen saver back on.
                SystemParametersInfo(0x11 /*SPI_SETSCREENSAVEACTIVE*/, 1, 0, 0);
            }
            catch (Exception ex)
            {
                _log.Error("[Globals]:  ScreenSaverActivationError", ex);
            }
        }

        #endregion

        #region Reflection Utilites
        /// <summary>
        /// Reads the linker timestamp from a PE image header and converts it to local time.
        /// </summary>
        private static bool TryGetBuildDateFromStream(Stream s, out DateTime date)
        {
            // date stays at 1970-01-01 whenever this returns false.
            date = new DateTime(1970, 1, 1, 0, 0, 0);
            
            if (s == null)
            {
                return false;
            }

            try
            {
                // Only the first 2048 bytes are examined, so the headers must lie within them.
                byte[] buffer = new byte[2048];
                s.Read(buffer, 0, buffer.Length);

                // Offset 0x3C of the DOS header holds the file offset of the PE signature.
                int pe_header = BitConverter.ToInt32(buffer, 0x3C);
                // The timestamp sits 8 bytes after the signature, past the 4-byte "PE\0\0", the
                // 2-byte machine field and the 2-byte section count. It counts seconds since 1970
                // UTC.
                int link_time = BitConverter.ToInt32(buffer, pe_header + 8);

                date = date.AddSeconds(link_time);
                // Only whole hours of the current UTC offset are added: a link_time of 86400 on a
                // UTC+1 machine gives 1970-01-02 01:00.
                date = date.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(date).Hours);
            }
            catch (Exception ex)
            {
                _log.Warn("[Utilities.TryGetBuildDateFromStream]", ex);
                return false;
            }
            return true;
        }
        public static bool TryGetBuildDate(Assembly asm, out DateTime date)
        {
            // Reads the file the assembly was loaded from.
            return TryGetBuildDate(asm.Location, out date);
        }
        public static bool TryGetBuildDate(String filename, out DateTime date)
        {
            date = new DateTime(1970, 1, 1, 0, 0, 0);

            try
            {
                // Any error opening the file, such as a missing path, returns false with the
                // default date.
                using (Stream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    return TryGetBuildDateFromStream(fs, out date);
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
