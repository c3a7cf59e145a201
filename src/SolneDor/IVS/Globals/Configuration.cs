/*
 * Holds the client's settings as one object that XmlSerializer writes to and reads from a file.
 * Public fields and read-write properties form the XML, while [XmlIgnore], private and static
 * members live only in memory. LoadFromFile deserializes the file, which runs the constructor
 * first so its values are the defaults for absent elements, and then converts the older flat
 * server and SIP settings into per-installation entries; StoreToFile serializes the object back.
 * The static Conf property holds the shared instance. Installations, camera locks, flyout states
 * and the docking layout files are reached through helpers that find, create or replace entries in
 * collections owned by this object.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Configuration;
using System.Security;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Client configuration, serialized to and from XML
    /// </summary>
    [Serializable]
    public class Configuration
    {
        #region getter / setter
        /// <summary>
        /// Backing field of Conf. It is static, so XmlSerializer never writes it, and it stays null
        /// until Conf is read or assigned.
        /// </summary>
        [XmlIgnore]
        static private Configuration _instance = null;  //Singleton
        /// <summary>
        /// Serialized with the rest of the settings, so a value in the file replaces this
        /// initializer during loading.
        /// </summary>
        public int ZipLibDefaultCodePage = 850;
        /// <summary>
        /// Static members are not part of the XML, so this flag exists only for the running process
        /// and is shared by every instance.
        /// </summary>
        [XmlIgnore]
        public static bool LocalWriteAccess = true;

        /// <summary>
        /// Logger named after this class. The static file helpers below use it too, so it must not
        /// depend on an instance.
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Serialized list. During loading, XmlSerializer adds the stored entries to the empty list
        /// created here.
        /// </summary>
        public List<string> AlarmCommentHistory = new List<string>();

        /// <summary>
        /// Zero until something is assigned, which the getter treats as unset.
        /// </summary>
        private int _AlarmCommentHistoryMaxSize;
        /// <summary>
        /// Never yields a value below 1, because zero or negative values from either side become
        /// 10. For example, setting 0 or -3 stores 10 and setting 25 stores 25. A fresh instance
        /// reports 10 because its field starts at 0. Since the getter's value is what gets
        /// serialized, files always hold a positive number.
        /// </summary>
        public int AlarmCommentHistoryMaxSize
        {
            get
            {
                // Also repairs a field still at its default of 0, so the first read writes 10 back
                // into the field.
                if (_AlarmCommentHistoryMaxSize <= 0)
                {
                    _AlarmCommentHistoryMaxSize = 10;
                }
                return _AlarmCommentHistoryMaxSize;
            }
            set
            {
                _AlarmCommentHistoryMaxSize = value > 0 ? value : 10;
            }
        }

        /// <summary>
        /// Per-installation settings and the main store for server connections. XmlSerializer fills
        /// this list in place, and convertOldSettings rebuilds it from EntityManagers when the file
        /// left it empty.
        /// </summary>
        public List<InstallationSettings> Installations = new List<InstallationSettings>();

        /// <summary>
        /// This flag and the two below are runtime-only, so their initializers apply on every start
        /// and are never read from the file.
        /// </summary>
        [XmlIgnore]
        public bool UseColoredBorders = true;
        [XmlIgnore]
        public bool IsEmbedded = false;
        [XmlIgnore]
        public bool DisableAutomaticLayerSelection = false;

        /// <summary>
        /// Compatibility view over EntityManagers that is kept out of the XML. Reading returns the
        /// most recent address, and writing moves the address to the front of a most-recently-used
        /// history.
        /// </summary>
        [Obsolete("Use InstallationSettings instead")]
        [XmlIgnore]
        public ServerAddress EntityManager
        {
            get
            {
                ServerAddress result;
                // Falls back to a new ServerAddress rather than null, so callers can read its
                // members without a check. That object is not added to the history.
                if (EntityManagers != null && EntityManagers.Count > 0)
                {
                    result = (ServerAddress)EntityManagers[0];
                }
                else
                {
                    result = new ServerAddress();
                }
                return result;
            }
            set
            {
                // Guards against a null history, since the field is public and can be reassigned
                // from outside.
                if (EntityManagers == null)
                {
                    EntityManagers = new ArrayList();
                }
                // ArrayList.Contains and Remove compare with ServerAddress.Equals, so an equal but
                // distinct instance counts as present. The matching stored entry is removed and
                // the new value takes the front slot.
                if (EntityManagers.Contains(value))
                {
                    //move to top
                    EntityManagers.Remove(value);
                    EntityManagers.Insert(0, value);
                }
                else
                {
                    // Drops the oldest entries until there is room for one more. With
                    // MaxEntityManagerHistory 5 and five entries, the last is removed and the
                    // count drops to 4. The insert then brings it back to 5, with the new address
                    // first.
                    while (EntityManagers.Count >= MaxEntityManagerHistory)
                    {
                        EntityManagers.RemoveAt(EntityManagers.Count - 1);
                    }
                    EntityManagers.Insert(0, value);
                }
            }
        }

        /// <summary>
        /// Camera locks exist only in memory. Every method in the CamLocks region locks on this
        /// list before reading or changing it.
        /// </summary>
        [XmlIgnore]
        private List<CamLock> _camLocks = new List<CamLock>();

        public int PTZPanelHeight = -1;

        public bool ISearchSingelSearchBadLightMode = false;

        public bool ISearchEventFoundDialogShowAgain = true;
        public bool ISearchCloseAfterEventFound = true;

        public bool UserTreeSearchBoxShowMessage = true;
        public bool UserTreeSearchBoxLiveVisible = true;
        public bool UserTreeSearchBoxArchiveVisible = true;

        public bool ISearchShowMotion = false;

        /// <summary>
        /// Backing field for UseNewArchive. The property has both accessors, so XmlSerializer
        /// writes the property, and this initializer is the default when the element is absent.
        /// </summary>
        private bool _useNewArchive = true;

        /// <summary>
        /// Static, so it is not serialized. Each read recomputes the path and creates the folder if
        /// it is missing.
        /// </summary>
        [XmlIgnore]
        public static string LocalPath
        {
            get
            {
                // Takes the parent of the application directory. For an application directory
                // ending in \App\bin, the result ends in \App\conf.
                string path = Utilities.ApplicationDirectory.Parent.FullName;
                path = System.IO.Path.Combine(path, "conf");
                // Because the folder is created on read, callers can write into the returned path
                // at once. A failure to create it throws to the caller.
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                return path;
            }
        }

        [XmlIgnore]
        public static string CommonAppData
        {
            get
            {
                //("%PROGRAMDATA%\\SolneDor 5\\conf"
                string path;
                // Machine-wide data folder shared by all users. It follows the same
                // create-if-missing rule as LocalPath.
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                path = System.IO.Path.Combine(path, "SolneDor 5");
                path = System.IO.Path.Combine(path, "conf");
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                return path;
            }
        }

        [XmlIgnore]
        public static string LocalAppData
        {
            get
            {
                string path;
                // Per-user, non-roaming data folder. Path falls back to this folder when no other
                // one can be resolved.
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                path = System.IO.Path.Combine(path, "SolneDor 5");
                path = System.IO.Path.Combine(path, "conf");
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                return path;
            }
        }

        /// <summary>
        /// Cache for Path. Once it is non-null, the app setting is not read again; only the setter
        /// can change it.
        /// </summary>
        [XmlIgnore]
        private static String _path = null;
        [XmlIgnore]
        public static string Path
        {
            get
            {
                if (_path != null)
                {
                    return _path;
                }
                try
                {
                    // Environment variable references in the setting, such as %PROGRAMDATA%, are
                    // replaced with their values for the current process.
                    string sPath = ConfigurationManager.AppSettings["config"];
                    if (sPath != null)
                    {
                        _path = Environment.ExpandEnvironmentVariables(sPath);
                    }

                    // When the appSetting is absent, _path is still null here, so the
                    // DirectoryInfo constructor throws. The catch logs it and the null check below
                    // falls back to LocalAppData. If the setting exists but the folder cannot be
                    // created, _path keeps the expanded but unnormalised value.
                    DirectoryInfo info = new DirectoryInfo(_path);
                    if (!info.Exists)
                    {
                        info.Create();
                    }

                    // FullName turns a relative setting into an absolute path, resolved against
                    // the process's current directory.
                    _path = info.FullName;
                }
                catch (Exception e)
                {
                    _log.Info("configdir not set", e);
                }
                if (_path == null)
                {
                    _path = LocalAppData;
                }
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        /// <summary>
        /// Assigning a parsed command line pushes its valid values into the matching settings. The
        /// constructor assigns an empty CmdLineArgs, so the backing field is set before
        /// PasswordAsCmdArg is read.
        /// </summary>
        [XmlIgnore]
        public CmdLineArgs CmdLineArgs
        {
            get { return this._cmdLineArgs; }
            set
            {
                this._cmdLineArgs = value;
                // Each value is applied only when the parser marked it valid, so absent arguments
                // leave the current settings unchanged. AutoADLogin is the exception: it is copied
                // unconditionally and overwrites any earlier value.
                if (this._cmdLineArgs.IsUserValid)
                {
                    this.User = this._cmdLineArgs.User;
                }
                // A password given on the command line also turns off AskForAuthMgr.
                if (this._cmdLineArgs.IsPasswordValid)
                {
                    this.AskForAuthMgr = false;
                    this.Password = this._cmdLineArgs.Password;
                }
                if (this._cmdLineArgs.IsPassword2Valid)
                {
                    this.Password2 = this._cmdLineArgs.Password2;
                }
                // Goes through the Culture property, which keeps only the culture's LCID.
                if (this._cmdLineArgs.Culture != null)
                {
                    Culture = this._cmdLineArgs.Culture;
                }
                if (this._cmdLineArgs.IsNatMappingValid)
                {
                    this.UseNatMapping = this._cmdLineArgs.NatMapping;
                }
                this.AutoADLogin = this._cmdLineArgs.AutoADLogin;

                if (this._cmdLineArgs.IsProfileValid)
                {
                    // always set AskForProfile to false if Startup Parameter /t is used
                    this.AskForProfile = false;
                }
            }
        }

        /// <summary>
        /// Reads the stored CmdLineArgs, so it reflects the last assigned command line rather than
        /// the current Password value.
        /// </summary>
        [XmlIgnore]
        public bool PasswordAsCmdArg
        {
            get { return this._cmdLineArgs.IsPasswordValid; }
        }

        //We will be startet with this culture.  The Language id is never stored.
        [XmlIgnore]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                // The culture is rebuilt from LCID on every read, so each call returns a new
                // CultureInfo. A negative LCID means no culture was chosen and yields null.
                if (LCID >= 0)
                {
                    // note that the useUserOverride property of this constructor
                    // affects the value returned by Culture. We want to override
                    // any culture from the control panel.
                    return new System.Globalization.CultureInfo(LCID, false);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Null maps to -1. The constructor assigns null, so a new instance starts at -1,
                // and any LCID in the file replaces it during loading.
                LCID = (value == null) ? -1 : value.LCID;
            }
        }
        /// <summary>
        /// Serialized field that backs Culture.
        /// </summary>
        public int LCID;
        private static System.Predicate<InstallationSettings> eq = null;

        /// <summary>
        /// Chooses the installation to connect at start: the first entry flagged
        /// AutoConnectOnStart, otherwise the first entry, otherwise a new InstallationSettings. The
        /// caller receives what cloneSettings returns for the chosen entry, not the list element
        /// itself.
        /// </summary>
        public InstallationSettings GetStartupInstallationSettings()
        {
            InstallationSettings result = new InstallationSettings();
            if (Installations != null
                && Installations.Count > 0)
            {
                // List.Find returns the first match, so when several entries carry the flag, the
                // earliest one in the list wins.
                InstallationSettings settings = Installations.Find(i => i.AutoConnectOnStart);
                if (settings != null)
                {
                    result = settings;
                }
                else
                {
                    result = Installations[0];
                }
            }
            return result.cloneSettings();
        }

        /// <summary>
        /// Sets the flag on entries whose ID matches and clears it on all others. For IDs [A, B, C]
        /// and argument B, the flags become false, true, false. An ID that is not in the list
        /// clears every flag.
        /// </summary>
        public void SetStartupInstallationSettings(Guid installationID)
        {
            Installations.ForEach(setting => setting.AutoConnectOnStart = (setting.InstallationID == installationID));
        }

        /// <summary>
        /// Stores newSettings as the front entry after removing the entries it replaces.
        /// </summary>
        public void UpdateInstallationSettings(InstallationSettings newSettings)
        {
            //No Duplicates are allowed. So remove any entries with this id or entitymanager.
            Installations.RemoveAll(settings => settings.InstallationID != Guid.Empty ? settings.InstallationID == newSettings.InstallationID : settings.EntityMgr.Equals(newSettings.EntityMgr));

            // Inserting at index 0 puts the latest update first. That also makes it the fallback
            // of GetStartupInstallationSettings when no entry is flagged.
            Installations.Insert(0, newSettings);
        }
        /// <summary>
        /// Find-or-create lookup. An unknown ID adds a new entry to Installations and returns it,
        /// so any caller that looks up an unknown ID grows the serialized list, including
        /// GetClientID and GetSipSettings. It returns the stored object, so changes to it change
        /// the configuration.
        /// </summary>
        public InstallationSettings GetInstallationSettings(Guid installationID)
        {
            InstallationSettings setting = Installations.Find(i => installationID.Equals(i.InstallationID));
            if (setting == null)
            {
                setting = new InstallationSettings();
                setting.InstallationID = installationID;
                Installations.Add(setting);
            }
            return setting;
        }

        /// <summary>
        /// Uses the same lookup as GetInstallationSettings(Guid) but never adds to Installations.
        /// An unknown ID yields a new entry with only the ID set. In both cases the caller gets the
        /// output of cloneSettings.
        /// </summary>
        public InstallationSettings GetInstallationSettingsCopy(Guid installationID)
        {
            InstallationSettings setting = Installations.Find(i => i.InstallationID.Equals(installationID));
            if (setting == null)
            {
                setting = new InstallationSettings();
                setting.InstallationID = installationID;
            }
            return setting.cloneSettings();
        }

        public InstallationSettings GetInstallationSettings(ServerAddress address)
        {
            // Matches the host name ignoring case and the port exactly, so "server1" and "SERVER1"
            // on the same port are one installation.
            InstallationSettings setting = Installations.Find(i => string.Equals(i.EntityMgr.Host, address.Host, StringComparison.OrdinalIgnoreCase) && i.EntityMgr.Port == address.Port);
            if (setting == null)
            {
                setting = new InstallationSettings();
                // The new entry gets its own ServerAddress built from host and port, not the
                // caller's instance.
                setting.EntityMgr = new ServerAddress(address.Host, address.Port);
                Installations.Add(setting);
            }
            return setting;
        }

        #region ClientId & Sip

        public void SetClientID(Guid installationID, long clientID)
        {
            // Uses the find-or-create lookup, so setting a client ID for an unknown installation
            // ID also creates its entry.
            InstallationSettings settings = GetInstallationSettings(installationID);
            settings.ClientID = clientID;
        }

        public long GetClientID(Guid installationID)
        {
            // For an unknown ID, an entry is created first and that new entry's ClientID is
            // returned.
            return GetInstallationSettings(installationID).ClientID;
        }

        public SipSettings GetSipSettings(Guid installationID)
        {
            // Returns the stored SipSettings object, so any change made to it stays in the
            // configuration.
            return this.GetInstallationSettings(installationID).Sip;
        }

        public void SetSipSettings(Guid installationID, SipSettings sip)
        {
            InstallationSettings settings = GetInstallationSettings(installationID);
            settings.Sip = sip;
        }

        #endregion

        #region CamLocks
        /// <summary>
        /// Records clientID as the holder of the lock on one camera instance. An existing lock for
        /// the same installation, camera and instance is removed first, so at most one entry exists
        /// per triple.
        /// </summary>
        public void AddCameraLock(Guid installationID, long camID, long instanceID, long clientID)
        {
            lock (this._camLocks)
            {
                this._camLocks.RemoveAll(cl => cl.InstallationID == installationID && cl.CamID == camID && cl.InstanceID == instanceID);
                _camLocks.Add(new CamLock(installationID, camID, instanceID, clientID));
            }
        }

        /// <summary>
        /// Removes the lock on exactly this camera instance. Finding no match is not an error.
        /// </summary>
        public void RemoveLock(Guid installationID, long camID, long instanceID)
        {
            lock (this._camLocks)
            {

                this._camLocks.RemoveAll(cl => cl.InstallationID == installationID && cl.CamID == camID && cl.InstanceID == instanceID);
            }
        }


        /// <summary>
        /// Removes the locks on every instance of the camera in that installation.
        /// </summary>
        public void RemoveLock(Guid installationID, long camID)
        {
            lock (this._camLocks)
            {
                this._camLocks.RemoveAll(cl => cl.InstallationID == installationID && cl.CamID == camID);
            }
        }

        /// <summary>
        /// Returns the holding client's ID, or -1 when no lock exists for this camera instance.
        /// </summary>
        public long GetLock(Guid installationID, long camID, long instanceID)
        {
            lock (this._camLocks)
            {
                CamLock cam = _camLocks.Find(cl => cl.InstallationID == installationID && cl.CamID == camID && cl.InstanceID == instanceID);
                return (cam == null ? -1 : cam.ClientID);
            }
        }

        /// <summary>
        /// Ignores the instance and returns the client of the first lock found for this camera in
        /// insertion order, or -1 when there is none. With locks on instance 1 for client 7 and
        /// instance 2 for client 9, added in that order, the result is 7.
        /// </summary>
        public long GetLock(Guid installationID, long camID)
        {
            lock (this._camLocks)
            {
                CamLock cam = _camLocks.Find(cl => cl.InstallationID == installationID && cl.CamID == camID);
                return (cam == null ? -1 : cam.ClientID);
            }
        }
        #endregion


        public bool UseNewArchive
        {
            get
            {
                return this._useNewArchive;
            }
            set
            {
                this._useNewArchive = value;
            }
        }

        /// <summary>
        /// Runtime-only, so every start begins with the constructor's value of false.
        /// </summary>
        [XmlIgnore]
        public bool PTZLockRequested;
        /// <summary>
        /// Serialized, unlike Password and Password2, which are [XmlIgnore] and never written to
        /// the file.
        /// </summary>
        public string User;
        public bool RememberUser;
        /// <summary>
        /// Set by the constructor through the CmdLineArgs property, so PasswordAsCmdArg can read it
        /// on any new instance.
        /// </summary>
        private CmdLineArgs _cmdLineArgs;
        [XmlIgnore]
        public bool AutoADLogin;
        [XmlIgnore]
        public bool AskForProfile;
        [XmlIgnore]
        public bool AskForAuthMgr;
        [XmlIgnore]
        public bool AskForEntityMgr;
        [XmlIgnore]
        public bool IsAnywhereClient = false;
        [XmlIgnore]
        public bool IsVideowallClient = false;
        [XmlIgnore]
        public bool ADLogin;
        [XmlIgnore]
        public string Password;
        [XmlIgnore]
        public string Password2;
        public bool UseNatMapping = false;
        public bool AsyncUdpNetworking = true;
        public bool AsyncTcpNetworking = false;
        public bool AsyncSrpcNetworking = false;
        public StreamingProtocolType StreamingProtocol;
        /// <summary>
        /// The XML element is named UdpStreamingPort, not after the field. Changing the attribute
        /// name would stop existing files from loading their port value.
        /// </summary>
        [XmlElement("UdpStreamingPort")]
        public int StreamingPort;
        /// <summary>
        /// Most-recently-used server history, newest first. The EntityManager setter maintains it,
        /// and convertOldSettings turns it into Installations entries.
        /// </summary>
        public ArrayList EntityManagers;
        /// <summary>
        /// Cap used by the EntityManager setter when adding a new address. The constructor sets it
        /// to 5.
        /// </summary>
        public int MaxEntityManagerHistory;
        public ServerAddress EntityManagerBackup;
        public bool UseEntityManagerBackup;

        public bool TransferLiveLayerToArchive;
        /// <summary>
        /// XmlSerializer writes byte arrays as base64 text.
        /// </summary>
        public byte[] LastClientVersion;
        public byte[] LastUpdatedVersion;
        public bool ShowVersionConflict;
        [XmlIgnore]
        public bool UseLayerNames;
        public AlarmSuppressGroup[] AlarmSuppressGroups;
        public int Timeout;
        public int Queue;
        public int MaxAlarmsInArchive;
        public bool StartOlderAlarmsFirst;
        public bool EndLowPriorityAlarmsWhenNewAlarmIsStarted;
        public bool StartFullscreen;
        /// <summary>
        /// Obsolete alias kept out of the XML. Reads and writes go straight to
        /// UseOptimizedJPEGMode, so the file holds only that one value.
        /// </summary>
        [Obsolete("Use UseOptimizedJPEGMode instead")]
        [XmlIgnore]
        public bool UseFastJPGDecoding
        {
            get { return this.UseOptimizedJPEGMode; }
            set { this.UseOptimizedJPEGMode = value; }
        }
        public bool UseOptimizedJPEGMode = false;

        public bool DirectShowOSD;
        public bool ShowTrackingDataID;
        public int MaxFlyouts;
        public bool LimitFlyouts;
        public bool SuppressServerAsyncWarning;
        public bool AskDelete;
        public bool AskMultiple;
        public bool AskDifferentRecordingSettings;

        public bool AskMultiInstallationLogin;

        public int MaxEventsInReport;
        public bool ShowTimestampUnderLiveVideos = true;

        /// <summary>
        /// Serialized form of the grid background colour. The Color property below is only a view
        /// over this string.
        /// </summary>
        public string GridElementBackgroundColorHtml;
        [XmlIgnore]
        public Color GridElementBackgroundColor { get { return ColorTranslator.FromHtml(GridElementBackgroundColorHtml); } set { GridElementBackgroundColorHtml = ColorTranslator.ToHtml(value); } }
        public bool GridElementPreserveAspectRatio;
        public bool GridElementBorderlessDisplay;

        public bool GridElementAutoHideStatusLine;

        public bool ShowNetworkStatsForAllCams;
        [XmlIgnore]
        public bool ShowNetworkStatsForSelectedCam;

        /// <summary>
        /// Serialized list. Loading appends the stored entries to the empty list created here.
        /// </summary>
        public List<JoystickConfiguration> JoystickConfigurations = new List<JoystickConfiguration>();

        /// <summary>
        /// Size serializes as its Width and Height, so this initializer is the default when the
        /// file has no such element.
        /// </summary>
        public Size PreviewCameraGridObjectSize = new Size(225, 126);
        public bool EnablePreviewCameraGridObjectsInTree = true;
        public bool EnablePreviewCameraGridObjectsInMaps = true;

        public bool VideowallDisplayAgentMode = false;
        public bool VideowallDisplayAgentModeUseBiggerTitlebar = false;
        public bool VideowallDispatcherMode = false;

        public int VideowalleyevisCreateWindowWaitTime = 100;

        /// <summary>
        /// The constructor creates these three objects, so they are non-null unless a file or a
        /// caller sets them to null.
        /// </summary>
        public FullScreenSettings FullScreenSettings;
        public FtpDialogSettings FtpDialogSettings;
        public ICPADialogSettings ICPADialogSettings;

        /// <summary>
        /// Created by the initializer, so a file without this element still yields a settings
        /// object.
        /// </summary>
        public HttpRemoteControlSettings HttpRemoteControl = new HttpRemoteControlSettings();

        //Forms:
        public Point AlarmFormLocation;
        /// <summary>
        /// The constructor creates one FormState per screen. A loaded file replaces the array with
        /// whatever length it was saved with.
        /// </summary>
        public FormState[] Forms;

        //Flyouts
        public FlyoutState[] LiveFlyouts;
        /// <summary>
        /// Flyout states per display mode. addToArray replaces these arrays as a whole, and lookups
        /// go by installation and ID.
        /// </summary>
        public FlyoutState[] ArchiveFlyouts;
        public FlyoutState[] GenericFlyouts;
        public Rectangle DefaultFlyoutBounds;

        //Dialogs:
        public Rectangle ClientConfDialogBounds;
        public Rectangle LPRMasterDataDailogBounds;
        public Rectangle SelectRightsDialogBounds;
        public Rectangle ExportDialogBounds;
        public string ExportServerPath;
        public string ExportLocalPath;
        public bool ExportUseStandardPassword;
        public bool ExportCreateSubdirectories;
        public long ExportSplitSize;
        public Rectangle RecordingProtectionDialogBounds;
        public Rectangle AviDialogBounds;
        public string AviPathName;
        public string AviCodec;
        public bool UseDirectXJoystickControl;
        public bool UseDirectXJoystick3Axis;
        public bool UseDirectXJoystickMouseEmulation;
        public bool UseDirectXJoystickInAnywhereClient = false;
        public int ArchiveAudioVolume;

        //View.
        public int PatrolSplitterPosition;
        public int[] PatrolColumnWidth;
        public int[] AlarmListColumnWidth;
        public int[] AlarmSummaryColumnWidth;
        public int[] AlarmDetailsColumnWidth;
        public int[] UserCommentsColumnWidth;
        public Rectangle UserCommantsBounds;
        public int[] ReportColumnWidth;
        public int[] SystemEventListColumnWidth;
        public int[] ConfigModeSearchLeftColumnWidth;
        public int[] ConfigModeSearchRightColumnWidth;
        public int MaxEventsInVertical = 2000;

        public int ReportVerticalSplitterPosition;
        public Size ArchiveAlarmSelectionDialogSize;
        public ArchiveSelectionState ArchiveSelectionState;
        public ReportSelectionState ReportSelectionState;

        //Config modes:
        public FourPanelArchiveModeSettings citConfigurationDBCash;
        /// <summary>
        /// Like citConfigurationDBCash, these mode settings are only partly copied by
        /// CopyUISettings: dialog bounds and column widths.
        /// </summary>
        public POSModeSettings posConfiguration;
        public LPRModeSettings lprConfiguration;
        public FourPanelArchiveModeSettings atmConfiguration;

        //UDP Sip
        public bool CaseSensitiveBarcoCMSServer = false;
        /// <summary>
        /// Flat SIP fields. convertOldSettings fills them from OldSipConfiguration when an older
        /// file is migrated.
        /// </summary>
        public string SipInputDevice;
        public string SipOutputDevice;
        public int SipListenBasePort;
        public int SipRtpBasePort;
        public bool SipUseEchoNoiceCancellation;
        public bool SipUseMicBoost;
        /// <summary>
        /// Serialized under the element name SipConfiguration, so files that use that element load
        /// into this field.
        /// </summary>
        [XmlElement("SipConfiguration")]
        public OldSipSettings OldSipConfiguration;

        //Audio
        public AudioSettings AudioConfiguration;

        /// <summary>
        /// With XmlElement on a collection, XmlSerializer writes the items directly inside the
        /// parent without a wrapping element. The type argument lets it handle AudioSettings items
        /// in this untyped ArrayList.
        /// </summary>
        [XmlElement(typeof(AudioSettings))]
        public ArrayList CameraSpezificAudioSettings;

        //Archive Flyout:
        public bool FlyoutArchiveEnabled;
        public long FlyoutArchiveCameraID;
        public long FlyoutArchiveTime;
        public Keys FlyoutArchiveHotKey;
        public bool FlyoutArchiveHotKeyModifierAlt;
        public bool FlyoutArchiveHotKeyModifierControl;

        //ISearch Flyout
        public long FlyoutISearchTime;
        
        public bool FlyoutISearch1Enabled;
        public long FlyoutISearch1CameraID;

        public bool FlyoutISearch2Enabled;
        public long FlyoutISearch2CameraID;

        public bool FlyoutISearch3Enabled;
        public long FlyoutISearch3CameraID;

        public bool FlyoutISearch4Enabled;
        public long FlyoutISearch4CameraID;

        public bool FlyoutISearch5Enabled;
        public long FlyoutISearch5CameraID;

        public bool FlyoutISearch6Enabled;
        public long FlyoutISearch6CameraID;

        /// <summary>
        /// Both lists are created by the constructor, so loading appends to them.
        /// </summary>
        public List<AbsolutBandwidthLimit> REBandwidthLimits;
        public List<AbsolutBandwidthLimit> MdbExportBandwithLimits;

        public bool UseSpecificColorSpaceConverter;

        public bool UseOldBosch4CIFDeinterlacing;

        public bool EnableFtpViewer;
        /// <summary>
        /// Read-only property, so XmlSerializer skips it; only EnableFtpViewer is stored.
        /// </summary>
        public bool IsFtpViewerEnabled { get { return this.EnableFtpViewer; } }

        /// <summary>
        /// Loads a file into byte array
        /// </summary>
        /// <param name="name">full name of file incl path</param>
        /// <returns></returns>
        public static byte[] loadByteArrayFromFile(string name)
        {
            // Returns null rather than an empty array in several cases: an empty or null name, a
            // missing file, a zero-length file, or a read error. This lets the docking getters
            // treat all of these alike.
            const string methodName = "[Constants.loadByteArrayFromFile]";
            _log.Debug(methodName + " " + name);
            if (name == null || name.Length == 0)
            {
                _log.Info("Nothing to do, returning");
                return null;
            }
            FileInfo fi = new FileInfo(name);
            if (!fi.Exists)
            {
                _log.Info(methodName + " " + fi.FullName + " does not exist");
                return null;
            }
            if (fi.Length == 0)
            {
                _log.Info(methodName + " " + fi.FullName + " length is 0");
                return null;
            }

            BufferedStream br = null;
            MemoryStream ms = null;
            try
            {
                // Copies the file into memory in 1024-byte chunks until Read returns 0. The stream
                // is closed in finally whether or not reading succeeded.
                br = new BufferedStream(fi.OpenRead());
                ms = new MemoryStream();
                byte[] buffer = new byte[1024];
                int nRead;
                while ((nRead = br.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, nRead);
                }
            }
            catch (Exception e)
            {
                // Read errors are logged and reported as null instead of being thrown.
                _log.Error(methodName, e);
                return null;
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
            }

            byte[] result = ms.ToArray();
            result = (result.Length == 0 ? null : result);

            _log.Info(methodName + " Read " + result.Length + " bytes from " + fi.FullName);
            return result;
        }

        /// <summary>
        /// Save a byte array to a file
        /// </summary>
        /// <param name="name">full name of file incl path</param>
        /// <param name="data">byte array containing the data</param>
        public static void saveByteArrayToFile(string name, byte[] data)
        {
            const string methodName = "[Constants.saveByteArrayToFile]";
            _log.Debug(methodName + " " + name);
            // Null or empty data leaves any existing file untouched, so this method cannot be used
            // to clear a file.
            if (data == null || data.Length == 0)
            {
                _log.Info("Nothing to do, returning");
                return;
            }

            FileInfo fi = new FileInfo(name);
            _log.Info("Try to store " + data.Length + " bytes to " + fi.FullName);

            try
            {
                // OpenWrite does not truncate, so the old file is deleted first; otherwise writing
                // fewer bytes would leave old trailing bytes behind. FileInfo.Delete does not
                // throw for a missing file. Any other delete failure returns without writing.
                fi.Delete();
            }
            catch (Exception e)
            {
                _log.Warn(methodName + " Could not delete file", e);
                return;
            }

            BufferedStream bw = null;
            try
            {
                bw = new BufferedStream(fi.OpenWrite());
                bw.Write(data, 0, data.Length);
                bw.Flush();
            }
            catch (Exception e)
            {
                // A write failure is only logged, and by this point the old file has already been
                // deleted.
                _log.Warn(methodName + " Could not write to file", e);
            }
            if (bw != null)
            {
                bw.Close();
            }
            _log.Info(methodName + " Stored " + data.Length + " bytes to " + name);
        }

        /// <summary>
        /// read the docking files (live/archive/config) into the byte arrays
        /// </summary>
        public bool ReloadDockingData()
        {
            // Replaces all three cached layouts with fresh reads, in live, archive, config order.
            // A missing file caches null, so the getters retry the read on next access. Only
            // exceptions that escape loadByteArrayFromFile, such as one from an invalid file name,
            // return false. Layouts read before the failure stay replaced.
            const string methodName = "[Constants.ReloadDockingData]";
            _log.Debug(methodName);
            try
            {
                this._dockingUserLive = Configuration.loadByteArrayFromFile(DockingUserLiveName);
                this._dockingUserArchive = Configuration.loadByteArrayFromFile(DockingUserArchiveName);
                this._dockingConfig = Configuration.loadByteArrayFromFile(DockingConfigName);
            }
            catch (Exception e)
            {
                _log.Warn(methodName, e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three docking file names are runtime-only and start null. Loading with a null or
        /// empty name returns null, so the getters yield null until a name is set.
        /// </summary>
        [XmlIgnore]
        private string _dockingUserLiveName;
        [XmlIgnore]
        public string DockingUserLiveName
        {
            get { return _dockingUserLiveName; }
            set { _dockingUserLiveName = value; }
        }

        [XmlIgnore]
        private byte[] _dockingUserLive;
        [XmlIgnore]
        public byte[] DockingUserLive
        {
            get
            {
                // Only null triggers a read. A loaded array is cached for later reads, while a
                // missing or empty file is read again on every access.
                if (this._dockingUserLive == null)
                {
                    this._dockingUserLive = Configuration.loadByteArrayFromFile(DockingUserLiveName);
                }
                return this._dockingUserLive;
            }
            set
            {
                // Caches the value and writes it straight to disk. A null or empty value clears
                // the cache but leaves the existing file, which the next get reads back.
                this._dockingUserLive = value;
                Configuration.saveByteArrayToFile(DockingUserLiveName, this._dockingUserLive);
            }
        }

        [XmlIgnore]
        private string _dockingUserArchiveName;
        [XmlIgnore]
        public string DockingUserArchiveName
        {
            get { return _dockingUserArchiveName; }
            set { _dockingUserArchiveName = value; }
        }

        [XmlIgnore]
        private byte[] _dockingUserArchive;
        [XmlIgnore]
        public byte[] DockingUserArchive
        {
            get
            {
                // Follows the same lazy-load rule as DockingUserLive, for the archive layout file.
                if (this._dockingUserArchive == null)
                {
                    this._dockingUserArchive = Configuration.loadByteArrayFromFile(DockingUserArchiveName);
                }
                return this._dockingUserArchive;
            }
            set
            {
                // Same write-through rule: null or empty data leaves the archive file as it was.
                this._dockingUserArchive = value;
                Configuration.saveByteArrayToFile(DockingUserArchiveName, this._dockingUserArchive);
            }
        }

        [XmlIgnore]
        private string _dockingConfigName;
        [XmlIgnore]
        public string DockingConfigName
        {
            get { return _dockingConfigName; }
            set { _dockingConfigName = value; }
        }

        [XmlIgnore]
        private byte[] _dockingConfig;
        [XmlIgnore]
        public byte[] DockingConfig
        {
            get
            {
                // Follows the same lazy-load rule as DockingUserLive, for the config layout file.
                if (this._dockingConfig == null)
                {
                    this._dockingConfig = Configuration.loadByteArrayFromFile(DockingConfigName);
                }
                return this._dockingConfig;
            }
            set
            {
                // Same write-through rule: null or empty data leaves the config file as it was.
                this._dockingConfig = value;
                Configuration.saveByteArrayToFile(DockingConfigName, this._dockingConfig);
            }
        }

        /// <summary>
        /// XmlSerializer runs this constructor before reading a file, so every value set here is
        /// the default for elements the file lacks. It queries the attached screens and can show a
        /// MessageBox, including when it is called from LoadFromFile.
        /// </summary>
        public Configuration()
        {
            // Sets LCID to -1 through the Culture setter.
            Culture = null; //Default
            PTZLockRequested = false;

            User = "";
            RememberUser = true;
            Password = "";
            Password2 = "";
            // Assigned after User and Password, so any values the CmdLineArgs reports as valid
            // take precedence over those defaults.
            CmdLineArgs = new CmdLineArgs();
            AskForEntityMgr = false;
            MaxEntityManagerHistory = 5;
            EntityManagers = new ArrayList();
            UseEntityManagerBackup = false;
            EntityManagerBackup = new ServerAddress();
            IsAnywhereClient = false;
            UseNatMapping = false;
            AsyncUdpNetworking = true;
            AsyncSrpcNetworking = false;
            StreamingProtocol = StreamingProtocolType.TCP;
            StreamingPort = 60007;
            ShowVersionConflict = true;
            LastClientVersion = new byte[] { };
            ClientConfDialogBounds = Rectangle.Empty;
            LPRMasterDataDailogBounds = Rectangle.Empty;
            UseLayerNames = false;
            AlarmSuppressGroups = new AlarmSuppressGroup[] { };
            Timeout = 30000; //30s
            Queue = 10; //10 cameras
            MaxAlarmsInArchive = 100; //100 at max
            MaxEventsInReport = 2000;
            StartOlderAlarmsFirst = false;
            StartFullscreen = false;
            UseOptimizedJPEGMode = false;
            MaxFlyouts = 5;
            LimitFlyouts = false;
            SuppressServerAsyncWarning = false;
            AskDelete = true;
            AskMultiple = true;
            AskDifferentRecordingSettings = true;
            AskMultiInstallationLogin = true;

            GridElementPreserveAspectRatio = true;
            GridElementBorderlessDisplay = true;
            GridElementAutoHideStatusLine = false;
            GridElementBackgroundColorHtml = "#CCCCCC";

            FullScreenSettings = new FullScreenSettings();
            FtpDialogSettings = new FtpDialogSettings();
            ICPADialogSettings = new ICPADialogSettings();

            //Forms:
            Forms = new FormState[Screen.AllScreens.Length];
            // Creates one FormState per attached screen, each built with its screen index, for
            // example 0 and 1 on a two-monitor system.
            for (int i = 0; i < Forms.Length; i++)
            {
                Forms[i] = new FormState(i);
            }

            //Flyouts
            LiveFlyouts = new FlyoutState[] { };
            ArchiveFlyouts = new FlyoutState[] { };
            GenericFlyouts = new FlyoutState[] { };
            DefaultFlyoutBounds = Rectangle.Empty;

            // Places the alarm form near the centre of the first screen's working area, offset 200
            // to the left and 50 up. A 1920×1040 working area gives the point (760, 470).
            AlarmFormLocation = new Point(Screen.AllScreens[0].WorkingArea.Width / 2 - 200, Screen.AllScreens[0].WorkingArea.Height / 2 - 50);
            SelectRightsDialogBounds = Rectangle.Empty;

            // Fallback folder used when MyPictures cannot be resolved. The export and AVI defaults
            // below use whichever value results.
            string myPictures = @"c:\";
            try
            {
                myPictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            catch (Exception ex)
            {
                // The failure is shown to the user rather than logged, and construction continues
                // with the fallback.
                MessageBox.Show("Exception on Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)", ex.Message);
            }


            ExportDialogBounds = Rectangle.Empty;
            ExportServerPath = @"c:\";
            ExportLocalPath = myPictures;
            ExportUseStandardPassword = false;
            ExportCreateSubdirectories = false;
            ExportSplitSize = -1;
            RecordingProtectionDialogBounds = Rectangle.Empty;
            AviDialogBounds = Rectangle.Empty;
            AviPathName = myPictures + @"\SolneDor.avi";
            UseDirectXJoystickControl = false;
            UseDirectXJoystick3Axis = true;
            UseDirectXJoystickMouseEmulation = false;
            ArchiveAudioVolume = 0;

            // Splitter positions start at -1, and column widths start as empty arrays until the UI
            // stores real values.
            PatrolSplitterPosition = -1;
            PatrolColumnWidth = new int[] { };
            AlarmListColumnWidth = new int[] { };
            AlarmSummaryColumnWidth = new int[] { };
            AlarmDetailsColumnWidth = new int[] { };
            UserCommentsColumnWidth = new int[] { };
            UserCommantsBounds = Rectangle.Empty;
            ReportVerticalSplitterPosition = -1;
            ReportColumnWidth = new int[] { };
            ArchiveSelectionState = new ArchiveSelectionState();
            ArchiveAlarmSelectionDialogSize = Size.Empty;
            ReportSelectionState = new ReportSelectionState();

            UseSpecificColorSpaceConverter = false;

            citConfigurationDBCash = new FourPanelArchiveModeSettings();
            posConfiguration = new POSModeSettings();
            lprConfiguration = new LPRModeSettings();
            atmConfiguration = new FourPanelArchiveModeSettings();
            OldSipConfiguration = new OldSipSettings();
            AudioConfiguration = new AudioSettings();
            CameraSpezificAudioSettings = new ArrayList();
            REBandwidthLimits = new List<AbsolutBandwidthLimit>();
            MdbExportBandwithLimits = new List<AbsolutBandwidthLimit>();

            FlyoutArchiveEnabled = false;
            FlyoutArchiveCameraID = -1;
            FlyoutArchiveTime = 600000;
            FlyoutArchiveHotKey = Keys.None;
            FlyoutArchiveHotKeyModifierAlt = false;
            FlyoutArchiveHotKeyModifierControl = false;

            FlyoutISearchTime = 600000;
            FlyoutISearch1Enabled = false;
            FlyoutISearch1CameraID = -1;
            FlyoutISearch2Enabled = false;
            FlyoutISearch2CameraID = -1;
            FlyoutISearch3Enabled = false;
            FlyoutISearch3CameraID = -1;
            FlyoutISearch4Enabled = false;
            FlyoutISearch4CameraID = -1;
            FlyoutISearch5Enabled = false;
            FlyoutISearch5CameraID = -1;
            FlyoutISearch6Enabled = false;
            FlyoutISearch6CameraID = -1;
        }

        /// <summary>
        /// Copies window placement, layout and display preferences from master, leaving connection,
        /// user and installation settings alone. Arrays get new instances, but their elements are
        /// shared with master. Reference-type settings such as FullScreenSettings and
        /// ArchiveSelectionState are also shared, so later changes to those objects show in both
        /// configurations.
        /// </summary>
        public void CopyUISettings(Configuration master)
        {
            this.ClientConfDialogBounds = master.ClientConfDialogBounds;
            this.LPRMasterDataDailogBounds = master.LPRMasterDataDailogBounds;
            this.AlarmFormLocation = master.AlarmFormLocation;
            this.ExportDialogBounds = master.ExportDialogBounds;
            this.RecordingProtectionDialogBounds = master.RecordingProtectionDialogBounds;
            this.SelectRightsDialogBounds = master.SelectRightsDialogBounds;

            ////NOT: livewindow, archivewindow and mdbexportdialog
            this.AviDialogBounds = master.AviDialogBounds;
            this.ArchiveAlarmSelectionDialogSize = master.ArchiveAlarmSelectionDialogSize;
            this.UserCommantsBounds = master.UserCommantsBounds;
            this.ArchiveSelectionState = master.ArchiveSelectionState;
            this.ReportSelectionState = master.ReportSelectionState;

            this.StartFullscreen = master.StartFullscreen;
            this.GridElementPreserveAspectRatio = master.GridElementPreserveAspectRatio;
            this.GridElementAutoHideStatusLine = master.GridElementAutoHideStatusLine;
            this.GridElementBorderlessDisplay = master.GridElementBorderlessDisplay;
            this.GridElementBackgroundColorHtml = master.GridElementBackgroundColorHtml;

            this.MaxFlyouts = master.MaxFlyouts;
            this.LimitFlyouts = master.LimitFlyouts;

            this.FullScreenSettings = master.FullScreenSettings;
            this.FtpDialogSettings = master.FtpDialogSettings;
            this.ICPADialogSettings = master.ICPADialogSettings;

            this.PatrolSplitterPosition = master.PatrolSplitterPosition;
            this.ReportVerticalSplitterPosition = master.ReportVerticalSplitterPosition;

            this.UserTreeSearchBoxShowMessage = master.UserTreeSearchBoxShowMessage;
            this.UserTreeSearchBoxLiveVisible = master.UserTreeSearchBoxLiveVisible;
            this.UserTreeSearchBoxArchiveVisible = master.UserTreeSearchBoxArchiveVisible;

            // master's column-width, form and flyout arrays must be non-null, because their Length
            // is read without a check.
            this.PatrolColumnWidth = new int[master.PatrolColumnWidth.Length];
            Array.Copy(master.PatrolColumnWidth, this.PatrolColumnWidth, this.PatrolColumnWidth.Length);

            this.AlarmListColumnWidth = new int[master.AlarmListColumnWidth.Length];
            Array.Copy(master.AlarmListColumnWidth, this.AlarmListColumnWidth, this.AlarmListColumnWidth.Length);

            this.AlarmSummaryColumnWidth = new int[master.AlarmSummaryColumnWidth.Length];
            Array.Copy(master.AlarmSummaryColumnWidth, this.AlarmSummaryColumnWidth, this.AlarmSummaryColumnWidth.Length);

            this.AlarmDetailsColumnWidth = new int[master.AlarmDetailsColumnWidth.Length];
            Array.Copy(master.AlarmDetailsColumnWidth, this.AlarmDetailsColumnWidth, this.AlarmDetailsColumnWidth.Length);

            this.UserCommentsColumnWidth = new int[master.UserCommentsColumnWidth.Length];
            Array.Copy(master.UserCommentsColumnWidth, this.UserCommentsColumnWidth, this.UserCommentsColumnWidth.Length);

            this.ReportColumnWidth = new int[master.ReportColumnWidth.Length];
            Array.Copy(master.ReportColumnWidth, this.ReportColumnWidth, this.ReportColumnWidth.Length);

            // Array.Copy copies references, so the FormState and FlyoutState objects themselves
            // are shared. GenericFlyouts is not copied at all.
            this.Forms = new FormState[master.Forms.Length];
            Array.Copy(master.Forms, this.Forms, this.Forms.Length);

            this.LiveFlyouts = new FlyoutState[master.LiveFlyouts.Length];
            Array.Copy(master.LiveFlyouts, this.LiveFlyouts, this.LiveFlyouts.Length);

            this.ArchiveFlyouts = new FlyoutState[master.ArchiveFlyouts.Length];
            Array.Copy(master.ArchiveFlyouts, this.ArchiveFlyouts, this.ArchiveFlyouts.Length);

            this.DefaultFlyoutBounds = master.DefaultFlyoutBounds;

            // Each mode's settings are rebuilt as a new object that carries only QueryDialogBounds
            // and the three column-width arrays. Every other member of the new object keeps its
            // constructor default. A null mode in master leaves this instance's own settings in
            // place, and a null width array in master leaves that array at its default.
            if (master.citConfigurationDBCash != null)
            {
                this.citConfigurationDBCash = new FourPanelArchiveModeSettings();
                this.citConfigurationDBCash.QueryDialogBounds = master.citConfigurationDBCash.QueryDialogBounds;
                if (master.citConfigurationDBCash.DetailsColumnWidth1 != null)
                {
                    this.citConfigurationDBCash.DetailsColumnWidth1 = new int[master.citConfigurationDBCash.DetailsColumnWidth1.Length];
                    Array.Copy(master.citConfigurationDBCash.DetailsColumnWidth1, this.citConfigurationDBCash.DetailsColumnWidth1, this.citConfigurationDBCash.DetailsColumnWidth1.Length);
                }
                if (master.citConfigurationDBCash.DetailsColumnWidth2 != null)
                {
                    this.citConfigurationDBCash.DetailsColumnWidth2 = new int[master.citConfigurationDBCash.DetailsColumnWidth2.Length];
                    Array.Copy(master.citConfigurationDBCash.DetailsColumnWidth2, this.citConfigurationDBCash.DetailsColumnWidth2, this.citConfigurationDBCash.DetailsColumnWidth2.Length);
                }
                if (master.citConfigurationDBCash.SummaryColumnWidth != null)
                {
                    this.citConfigurationDBCash.SummaryColumnWidth = new int[master.citConfigurationDBCash.SummaryColumnWidth.Length];
                    Array.Copy(master.citConfigurationDBCash.SummaryColumnWidth, this.citConfigurationDBCash.SummaryColumnWidth, this.citConfigurationDBCash.SummaryColumnWidth.Length);
                }
            }
            if (master.posConfiguration != null)
            {
                this.posConfiguration = new POSModeSettings();
                this.posConfiguration.QueryDialogBounds = master.posConfiguration.QueryDialogBounds;
                if (master.posConfiguration.DetailsColumnWidth1 != null)
                {
                    this.posConfiguration.DetailsColumnWidth1 = new int[master.posConfiguration.DetailsColumnWidth1.Length];
                    Array.Copy(master.posConfiguration.DetailsColumnWidth1, this.posConfiguration.DetailsColumnWidth1, this.posConfiguration.DetailsColumnWidth1.Length);
                }
                if (master.posConfiguration.DetailsColumnWidth2 != null)
                {
                    this.posConfiguration.DetailsColumnWidth2 = new int[master.posConfiguration.DetailsColumnWidth2.Length];
                    Array.Copy(master.posConfiguration.DetailsColumnWidth2, this.posConfiguration.DetailsColumnWidth2, this.posConfiguration.DetailsColumnWidth2.Length);
                }
                if (master.posConfiguration.SummaryColumnWidth != null)
                {
                    this.posConfiguration.SummaryColumnWidth = new int[master.posConfiguration.SummaryColumnWidth.Length];
                    Array.Copy(master.posConfiguration.SummaryColumnWidth, this.posConfiguration.SummaryColumnWidth, this.posConfiguration.SummaryColumnWidth.Length);
                }
            }
            if (master.lprConfiguration != null)
            {
                this.lprConfiguration = new LPRModeSettings();
                this.lprConfiguration.QueryDialogBounds = master.lprConfiguration.QueryDialogBounds;
                if (master.lprConfiguration.DetailsColumnWidth1 != null)
                {
                    this.lprConfiguration.DetailsColumnWidth1 = new int[master.lprConfiguration.DetailsColumnWidth1.Length];
                    Array.Copy(master.lprConfiguration.DetailsColumnWidth1, this.lprConfiguration.DetailsColumnWidth1, this.lprConfiguration.DetailsColumnWidth1.Length);
                }
                if (master.lprConfiguration.DetailsColumnWidth2 != null)
                {
                    this.lprConfiguration.DetailsColumnWidth2 = new int[master.lprConfiguration.DetailsColumnWidth2.Length];
                    Array.Copy(master.lprConfiguration.DetailsColumnWidth2, this.lprConfiguration.DetailsColumnWidth2, this.lprConfiguration.DetailsColumnWidth2.Length);
                }
                if (master.lprConfiguration.SummaryColumnWidth != null)
                {
                    this.lprConfiguration.SummaryColumnWidth = new int[master.lprConfiguration.SummaryColumnWidth.Length];
                    Array.Copy(master.lprConfiguration.SummaryColumnWidth, this.lprConfiguration.SummaryColumnWidth, this.lprConfiguration.SummaryColumnWidth.Length);
                }
            }
        }
        //Map and convert old settings
        private void convertOldSettings()
        {
            // Runs only when the file produced no Installations entries. It first copies the old
            // SIP block into the flat Sip fields, then builds one InstallationSettings per
            // EntityManagers entry, in history order.
            if (Installations == null ||
                Installations.Count == 0)
            {
                if (this.OldSipConfiguration != null)
                {
                    this.SipInputDevice = this.OldSipConfiguration.AudioInputDevice;
                    this.SipOutputDevice = this.OldSipConfiguration.AudioOutputDevice;

                    this.SipListenBasePort = this.OldSipConfiguration.SipListenPort;
                    this.SipRtpBasePort = this.OldSipConfiguration.RtpListenPort;

                    this.SipUseEchoNoiceCancellation = this.OldSipConfiguration.UseEchoNoiceCancellation;
                    this.SipUseMicBoost = this.OldSipConfiguration.UseMicBoost;
                }
                Installations = new List<InstallationSettings>();
                // For EntityManagers [A, B], two entries are created: A flagged AutoConnectOnStart
                // and B not. An empty history leaves Installations empty. Each entry gets its own
                // copies of the archive selection lists, so editing one entry's list does not
                // change another's.
                for (int i = 0; i < EntityManagers.Count; i++)
                {
                    InstallationSettings s = new InstallationSettings();
                    s.EntityMgr = (ServerAddress)EntityManagers[i];
                    s.UseNatMapping = UseNatMapping;
                    s.AutoConnectOnStart = (i == 0);
                    s.AutoConnectOnMIL = false;
                    s.ArchiveSelectedAlarmIDs = new List<long>(ArchiveSelectionState.AlarmIDs);
                    s.ArchiveSelectedVideoSourceIDs = new List<long>(ArchiveSelectionState.VideoSourceIDs);
                    // Each entry gets its own convert() result, or a new SipSettings when no old
                    // block was loaded.
                    s.Sip = this.OldSipConfiguration != null ? this.OldSipConfiguration.convert() : new SipSettings();
                    s.Authentication.Username = User;
                    //Password should have been cleared at this point.
                    Installations.Add(s);
                }
            }
        }

        /// <summary>
        /// load from file
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Configuration LoadFromFile(string name)
        {
            // Never returns null. Any failure is logged and replaced by a fresh default instance,
            // whether it is a missing file, a parse error or an error during conversion. The
            // result is not assigned to Conf here.
            const string methodName = "[Constants.LoadFromFile]";
            _log.Info(methodName + " Deserialize from file " + name);

            FileInfo fi = new FileInfo(name);
            Stream fs = null;
            Configuration c = null;
            try
            {
                fs = fi.OpenRead();
                // Deserializing calls the constructor first, so its defaults apply to every
                // element the file lacks, and the collections it created are filled in place.
                XmlSerializer xs = new XmlSerializer(typeof(Configuration));
                c = (Configuration)xs.Deserialize(fs);
                // Conversion must follow deserializing, because it reads EntityManagers,
                // OldSipConfiguration, ArchiveSelectionState and User as loaded from the file.
                c.convertOldSettings(); //this will convert the old settings to installation settings.
                _log.Debug(methodName + " No Error");
            }
            catch (Exception e)
            {
                _log.Error(methodName + " Cannot deserialize Configuration", e);
                c = Configuration.CreateDefault();
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
            return c;
        }
        /// <summary>
        /// store to file
        /// </summary>
        /// <param name="name"></param>
        public void StoreToFile(string name)
        {
            // Writes only serialized members. [XmlIgnore] and static members, such as the
            // passwords, command-line state and docking data, are left out of the file.
            const string methodName = "[Constants.StoreToFile]";
            _log.Info(methodName + " Serialize to file " + name);
            FileInfo fi = null;
            byte[] data = null;
            try
            {
                fi = new FileInfo(name);
                // Serializing into memory first means a serialization error returns before the
                // file on disk is touched.
                MemoryStream ms = new MemoryStream();
                new XmlSerializer(typeof(Configuration)).Serialize(ms, this);
                data = ms.ToArray();
                // The file is deleted first for the same reason as in saveByteArrayToFile:
                // OpenWrite does not truncate. It is deleted only once serializing has worked.
                fi.Delete();
            }
            catch (Exception e)
            {
                _log.Error(methodName + " Cannot deserialize Configuration {1}", e);
                // If serializing or the delete fails, the file on disk is left untouched.
                return;
            }
            Stream fs = null;
            try
            {
                // A failure here is only logged, and the earlier delete has already removed the
                // old file.
                fs = fi.OpenWrite();
                fs.Write(data, 0, data.Length);
                _log.Debug(methodName + " No Error");
            }
            catch (Exception e)
            {
                _log.Error(methodName + " Cannot deserialize Configuration {2}", e);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// current active configuration
        /// </summary>
        public static Configuration Conf
        {
            get
            {
                // Reading before any assignment creates and caches a default configuration.
                // Assigning, for example, the result of LoadFromFile replaces the instance for all
                // later readers.
                if (_instance == null)
                {
                    _instance = CreateDefault();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// create a new default instance
        /// </summary>
        /// <returns></returns>
        public static Configuration CreateDefault()
        {
            // A plain constructor call, also used as the fallback of LoadFromFile and Conf.
            return new Configuration();
        }
        #endregion
        #region Flyouts
        private FlyoutState getFlyoutStateFromArray(Guid installationID, long id, FlyoutState[] states)
        {
            // Linear search that returns the first non-null state whose ID and installation both
            // match. It returns null when nothing matches or when the array itself is null.
            FlyoutState res = null;
            if (states != null)
            {
                for (int i = 0; i < states.Length; i++)
                {
                    if (states[i] != null && states[i].ID == id && states[i].InstallationID == installationID)
                    {
                        res = states[i];
                        break;
                    }
                }
            }
            return res;
        }

        public FlyoutState GetLiveFlyoutState(Guid installationID, long id)
        {
            return getFlyoutStateFromArray(installationID, id, this.LiveFlyouts);
        }

        public FlyoutState GetArchiveFlyoutState(Guid installationID, long id)
        {
            return getFlyoutStateFromArray(installationID, id, this.ArchiveFlyouts);
        }

        public FlyoutState GetGenericFlyoutState(Guid installationID, long id)
        {
            return getFlyoutStateFromArray(installationID, id, this.GenericFlyouts);
        }

        public FlyoutState GetFlyoutState(DisplayMode mode, Guid installationID, long id)
        {
            // Modes without a case in the switch return null.
            FlyoutState res = null;
            switch (mode)
            {
                case DisplayMode.Live:
                    res = GetLiveFlyoutState(installationID, id);
                    break;
                case DisplayMode.Archive:
                    res = GetArchiveFlyoutState(installationID, id);
                    break;
                case DisplayMode.Generic:
                    res = GetGenericFlyoutState(installationID, id);
                    break;
            }
            return res;
        }

        private FlyoutState[] cleanArray(FlyoutState[] states)
        {
            // Returns the same array when it has no null entries; otherwise it returns a new array
            // with the nulls removed, in original order. For example, [A, null, B] becomes [A, B].
            bool cleaup = false;
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] == null)
                {
                    cleaup = true;
                    break;
                }
            }
            if (!cleaup)
            {
                return states;
            }
            List<FlyoutState> list = new List<FlyoutState>();
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != null)
                {
                    list.Add(states[i]);
                }
            }
            return list.ToArray();
        }

        private FlyoutState[] addToArray(FlyoutState newState, FlyoutState[] oldStates)
        {
            // Replaces the state with the same ID and installation, or appends it. A replacement
            // is written into the array cleanArray returned, which can be the caller's own array.
            // An append copies everything into a new array one element longer, so states with IDs
            // 1 and 2 plus a new ID 3 become a three-element array ending in 3.
            oldStates = cleanArray(oldStates);
            FlyoutState[] states = oldStates;
            bool found = false;
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i].ID == newState.ID && states[i].InstallationID == newState.InstallationID)
                {
                    states[i] = newState;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                states = new FlyoutState[oldStates.Length + 1];
                Array.Copy(oldStates, states, oldStates.Length);
                states[oldStates.Length] = newState;
            }
            return states;
        }

        public void SetLiveFlyoutState(FlyoutState state)
        {
            // The result is assigned back because addToArray may return a new array. The Archive
            // and Generic setters below follow the same rule.
            this.LiveFlyouts = this.addToArray(state, this.LiveFlyouts);
        }

        public void SetArchiveFlyoutState(FlyoutState state)
        {
            this.ArchiveFlyouts = this.addToArray(state, this.ArchiveFlyouts);
        }

        public void SetGenericFlyoutState(FlyoutState state)
        {
            this.GenericFlyouts = this.addToArray(state, this.GenericFlyouts);
        }

        public void SetFlyoutState(DisplayMode mode, FlyoutState state)
        {
            // Modes without a case are ignored and nothing is stored.
            switch (mode)
            {
                case DisplayMode.Live:
                    SetLiveFlyoutState(state);
                    break;
                case DisplayMode.Archive:
                    SetArchiveFlyoutState(state);
                    break;
                case DisplayMode.Generic:
                    SetGenericFlyoutState(state);
                    break;
            }
        }
        #endregion
    }
}
