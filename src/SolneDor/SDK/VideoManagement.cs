using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security;
using log4net;

using SolneDor.IVS;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.ImageStreams;
using SolneDor.IVS.Utils;
using SolneDor.IVS.PTZ;
using SolneDor.IVS.Events;
using SolneDor.IVS.Layers;
using GridLayers = SolneDor.IVS.GridLayers;
using Archive = SolneDor.IVS.Archive;
using SolneDor.SDK.Resources;

namespace SolneDor.SDK
{
	// Main class (singleton) of the embedded library. contains Init, Dispose, video retrieval functions and access to gui controls
	internal class VideoManagement : IVideoManagement
	{
		static private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		const string _class = "VideoManagement";
		bool _initialized;
		// "global" video objects
		// catch the current selection in one of the layers (either live or archive), to offer API to get these setting and enable "manual" PTZ and archive functionalities
		long _selectedLiveCamID;
		Guid _selectedLiveCamInstallationID;
		List<UserLayer> _liveLayer;					// keep track of the live videos
		PTZControl _ptz;							// ptz control (ui element) to allow PTZ from external
		ButtonPanel _btn;							// button panel (ui element) to retrieves button events from external
		IPTZApi _ptzApi;							// internal PTZ api, to let the PTZ operations act on layers that are not input selected
		Form _ptzPanelForm;

		long _selectedArchiveCamID;
		Guid _selectedArchiveCamInstallationID;
		List<UserLayer> _archiveLayer;				// keep track of the archive videos
		Archive.ArchivePanel _archive;				// archive gui element to allow get archive play/export events and functionalities from external
		Archive.ArchivePanelEx _archiveEx;			// archive gui element to allow get archive play/export events and functionalities from external
		bool _useArchiveEx = true;
		Form _archivePanelForm;
		IArchiveApi _archiveApi;					// internal archive api, to allow master/slave mode if playback from external and embedded is combined
		
		IVSEventHandler _ivsEvent;
		AuthDataChangedHandler _authorization;
		Alarm _lastAlarm;
		long _lastAlarmEventID;
		bool _mainFormValid;
		Form _internalMainForm;
		
		#region logging configuration
		string _defaultLogFile = @".\SolneDor_EmbeddedAPI.log";
		string _defaultLogLayout = "%d{HH:mm:ss} %-5p %m%n";
		int _defaultLogLevel = 3;
		int _defaultLogFileCount = 5;
		int _defaultLogFileSize = 5 * 1024 * 1024;

		string _regKeyEnabled = "Enabled";
		string _regKeyLevel = "Level";
		string _regKeyFile = "File";
		string _regKeyLayout = "Layout";
		string _regKeyFileCount = "RollingFileCount";
		string _regKeyFileSize = "RollingFileSize";
		string[] _logSubKeys = { "SOFTWARE", "SolneDor", "EmbeddedAPI", "Logging" };
		#endregion

		internal VideoManagement()
		{
			ExceptionHandling.AddExceptionHandlers();

			// The default level is set before the registry is read, so logging has a level even
			// when the registry does not enable it.
			SetLogLevel(_defaultLogLevel);
			initLog4Net();
			_initialized = false;

			_selectedLiveCamID = -1;
			_selectedLiveCamInstallationID = Guid.Empty;
			_liveLayer = new List<UserLayer>();

			_selectedArchiveCamID = -1;
			_selectedArchiveCamInstallationID = Guid.Empty;
			_archiveLayer = new List<UserLayer>();

			CoreServiceHelper.OnInstallationAdded += fireInstallationAdded;
			// A disconnected installation is removed at once. The removal raises
			// OnInstallationRemoved, which unhooks the handlers and fires InstallationRemoved and
			// then Disconnected.
			CoreServiceHelper.OnInstallationDisconnected += guid =>
			{
				CoreServiceHelper.RemoveInstallation(guid);
			};
			CoreServiceHelper.OnInstallationRemoved += onInstallationRemoved;
			_ivsEvent = onIVSEvent;
			_authorization = onAuthorizationChanged;

			// Marks the shared configuration as embedded before any Init call reads it.
			Configuration.Conf.IsEmbedded = true;
		}

		/// <summary>
		/// init log4net system via registry values or defaults
		/// </summary>
		private void initLog4Net()
		{
			// check if logging is enabled in registry
			bool loggingActiveInRegistry = false;

			//tree is at: HKLM -> SOFTWARE -> SolneDor -> EmbeddedAPI -> Logging
			RegistryKey regKeyLogging = Registry.LocalMachine;
			// The path is opened one key at a time. A missing key leaves null, and logging stays
			// off.
			foreach (string subKey in _logSubKeys)
			{
				regKeyLogging = regKeyLogging.OpenSubKey(subKey);
				if (regKeyLogging == null) { break; }
			}

			if (regKeyLogging != null)
			{
				object regObjValue = regKeyLogging.GetValue(_regKeyEnabled);
				// Only DWORD (Int32) values are read. Values stored with another registry type
				// count as missing.
				if ((regObjValue != null) && (regObjValue is Int32))
				{
					loggingActiveInRegistry = ((int)regObjValue != 0);
				}

				if (loggingActiveInRegistry)
				{
					string logfile = "";
					string loglayout = "";

					int loglevel = -1;
					int logfilesize = -1;
					int logfilecount = -1;

					// get registry values or use defaults
					regObjValue = regKeyLogging.GetValue(_regKeyLevel);
					if ((regObjValue != null) && (regObjValue is Int32))
					{
						loglevel = (Int32)regObjValue;
					}
					// Levels outside 0 to 7 fall back to the default level 3.
					if ((loglevel < 0) || (loglevel > 7)) { loglevel = _defaultLogLevel; }

					regObjValue = regKeyLogging.GetValue(_regKeyFile);
					if ((regObjValue != null) && (regObjValue is string))
					{
						logfile = (string)regObjValue;
					}
					// An empty or missing file name falls back to the default file in the working
					// directory.
					if ((logfile == null) || string.Empty.Equals(logfile)) { logfile = _defaultLogFile; }

					regObjValue = regKeyLogging.GetValue(_regKeyLayout);
					if ((regObjValue != null) && (regObjValue is string))
					{
						loglayout = (string)regObjValue;
					}
					if ((loglayout == null) || string.Empty.Equals(loglayout)) { loglayout = _defaultLogLayout; }

					regObjValue = regKeyLogging.GetValue(_regKeyFileCount);
					if ((regObjValue != null) && (regObjValue is Int32))
					{
						logfilecount = (Int32)regObjValue;
					}
					// Zero is kept as a valid count. Only negative or missing values use the
					// default of 5.
					if (logfilecount < 0) { logfilecount = _defaultLogFileCount; }

					regObjValue = regKeyLogging.GetValue(_regKeyFileSize);
					if ((regObjValue != null) && (regObjValue is Int32))
					{
						logfilesize = (Int32)regObjValue;
					}
					// Negative or missing sizes use the default of 5 * 1024 * 1024 = 5242880
					// bytes.
					if (logfilesize < 0) { logfilesize = _defaultLogFileSize; }

					// create layout
					log4net.Layout.PatternLayout layout = new log4net.Layout.PatternLayout(loglayout);
					layout.Header = "================== Start ==================\n";
					layout.Footer = "==================  End  ==================\n";
					layout.ActivateOptions();

					// create appender
					log4net.Appender.RollingFileAppender appender = new log4net.Appender.RollingFileAppender();

					appender.File = logfile;
					appender.Layout = layout;
					appender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
					appender.MaxFileSize = logfilesize;
					appender.MaxSizeRollBackups = logfilecount;
					appender.ActivateOptions();

					// configure logging and level
					log4net.Config.BasicConfigurator.Configure(appender);
					SetLogLevel(loglevel);

					_log.Warn("[VideoManagement.initLog4Net] Logging enabled from registry. This is not the supported method, please init the log4net framework in the main application");
				}
			}
		}

		/// <summary>
		/// This only removes the first installation, which Init registers. Additional connections
		/// are not touched.
		/// </summary>
		private void disposeProxiesAfterInitFailed()
		{
			CoreServiceHelper.TryDisposeIEntityMgrProxy();
			CoreServiceHelper.TryDisposeIAuthMgrProxy();
			CoreServiceHelper.TryDisposeIEventMgrProxy();

			// This is skipped when InitClient failed before registering any installation.
			if (CoreServiceHelper.GetInstallationIDs().Count > 0)
			{
				CoreServiceHelper.RemoveInstallation(CoreServiceHelper.GetInstallationIDs()[0]);
			}
		}
		
		public Error Init(string host, int port, string user, string pass, string pass2, bool useActiveDirectory, string profile, int streamingProtocol, int streamingPort, bool useNewArchive)
		{
			return Init(host, port, user, pass, pass2, useActiveDirectory, profile, streamingProtocol, streamingPort, useNewArchive, false);
		}

		/// <summary>
		/// connect to VMS host, check if init successful and needed UI elements available
		/// </summary>
		/// <returns></returns>
		public Error Init(string host, int port, string user, string pass, string pass2, bool useActiveDirectory, string profile, int streamingProtocol, int streamingPort, bool useNewArchive, bool useNatMapping)
		{
			Error err;
			try
			{
				_log.InfoFormat("{0} host:{1}, port:{2}, user:{3}, profile:{4}, streamingProtocol:{5}, streamingPort:{6}",
					"[VideoManagement.Init]",
					host,
					port,
					user,
					profile,
					streamingProtocol,
					streamingPort);
				
				if (_initialized)
				{
					_log.Warn("[VideoManagement.Init] Already initialized");
					return new Error(ErrorCode.SdkAlreadyInitialized);
				}

				// check if  config-file is there for further initialization
				bool configFile = false;
				// The config file is looked up relative to the working directory. Explicit
				// streaming arguments below override its values.
				if (File.Exists("SolneDor.Embedded.conf.xml"))
				{
					_log.Info("[VideoManagement.Init] Using default values from config file [ SolneDor.Embedded.conf.xml ]");
					Configuration.Conf = Configuration.LoadFromFile("SolneDor.Embedded.conf.xml");
					configFile = true;
				}
				else { _log.Info("[VideoManagement.Init] Config file [ SolneDor.Embedded.conf.xml ] not found"); }


				// check explicit values and override current configuration with default settings
				if (streamingProtocol == 0)
				{
					Configuration.Conf.StreamingProtocol = StreamingProtocolType.UDP;
				}
				else if (streamingProtocol == 1)
				{
					Configuration.Conf.StreamingProtocol = StreamingProtocolType.HTTP;
				}
				else
				{
					if (!configFile)
					{
						_log.Info(
							"[VideoManagement.Init] No explicit parameter for streaming protocol and no config file, use hard coded default [ " +
							"1" + " ]");
						Configuration.Conf.StreamingProtocol = StreamingProtocolType.HTTP;
					}
				}
				
				// Only a positive port overrides. Zero or a negative value keeps the config file's
				// port, or 60017 when there is no config file.
				if (streamingPort > 0)
				{
					Configuration.Conf.StreamingPort = streamingPort;
				}
				else
				{
					if (!configFile)
					{
						_log.Info("[VideoManagement.Init] " +
										"No explicit paramter for streaming port and no config file, use hard coded default [ " +
						                "60017" + " ]");
						Configuration.Conf.StreamingPort = 60017;
					}
				}

				// A main form must be registered before the core services start, because their
				// callbacks are marshalled through it.
				if (!_mainFormValid)
				{
					findAndSetMainForm();
				}

				LoginInfo loginInfo = new LoginInfo();
				loginInfo.Host = host;
				loginInfo.Port = port;
				loginInfo.User = user;
				loginInfo.Pass = pass;
				loginInfo.Pass2 = pass2;
				loginInfo.UseAdLogin = useActiveDirectory;
				loginInfo.Profile = profile;
				loginInfo.UseNat = useNatMapping;

				_log.Info("[VideoManagement.Init] Calling SolneDor.IVS.Utils.CoreServiceHelper.Init");
				err = CoreServiceHelper.InitClient(loginInfo);
				if (err != Error.OK)
				{
					_log.Warn("[VideoManagement.Init] CoreServiceHelper.Init returned " + err);
					disposeProxiesAfterInitFailed();
					this.Dispose();
					return err;
				}
				
				if (!CoreServiceHelper.GetILicenseManager().EnableSDK)
				{
					_log.Warn("[VideoManagement.Init] License does not allow SDK access");
					
					disposeProxiesAfterInitFailed();
					this.Dispose();
					return new Error(ErrorCode.LicenseInvalid);
				}
				
				_log.Info("[VideoManagement.Init] Checking FeatureSet");
				int featureSet = CoreServiceHelper.GetIEventMgrProxy().ClientFeatureSet;
				const int expected_featureSet_HeadlessClient = 3;
				const int expected_featureSet_HeadlessClientCloud = 101;
				// Only client feature sets 3 and 101 are accepted. Any other value closes the
				// connection and fails Init.
				if (featureSet != expected_featureSet_HeadlessClient && featureSet != expected_featureSet_HeadlessClientCloud)
				{
					_log.WarnFormat(
						"{0} Bad ClientVariant, must be {1} or {2}, but is {3}",
						"[VideoManagement.Init]", expected_featureSet_HeadlessClient, expected_featureSet_HeadlessClientCloud, featureSet);
					disposeProxiesAfterInitFailed();
					this.Dispose();
					return new Error(ErrorCode.SdkInvalidClientVariant);
				}

				_log.Info("[VideoManagement.Init] Checking imageStream port");
				err = SolneDor.IVS.ImageStreams.Utils.CheckPort();
				if (err != Error.OK)
				{
					_log.Warn("[VideoManagement.Init] ImageStreams.Utils.CheckPort returned " + err);
					disposeProxiesAfterInitFailed();
					this.Dispose();
					return err;
				}
				

				IEntityMgrProxy entityProxy = CoreServiceHelper.GetIEntityMgrProxy();
				IAuthMgrProxy authProxy = CoreServiceHelper.GetIAuthMgrProxy();
				IEventMgrProxy eventProxy = CoreServiceHelper.GetIEventMgrProxy();
				IAlarmMgrProxy alarmMgrProxy = IAlarmMgrProxy.GetInstance();

				_log.Info("[VideoManagement.Init] Setting core service delegates");
				// The same delegate instances are stored in fields, so that -= in Dispose and
				// onInstallationRemoved removes exactly these subscriptions.
				eventProxy.OnIVSEvent += _ivsEvent;
				// set handler as soon as the core services are there
				authProxy.OnAuthDataChanged += _authorization;
				var config = Configuration.Conf;

				// check given params and configuration to decide about the archive panel
				_useArchiveEx = useNewArchive;


				// InstallationAdded is raised only after all license and feature checks have
				// passed.
				CoreServiceHelper.FireInstallationAdded(entityProxy.InstallationID);

				_log.Info("[VideoManagement.Init] Everything done");
				// _initialized is set last. Any earlier exit leaves it false, so GetEntities keeps
				// answering SDK_NOT_INITIALIZED.
				_initialized = true;
				err = Error.OK;
			}
			catch (Exception ex)
			{
				_log.Error("[VideoManagement.Init]", ex);
				disposeProxiesAfterInitFailed();
				// Dispose returns at once here while _initialized is still false. The proxies are
				// released only by disposeProxiesAfterInitFailed.
				this.Dispose();
				err = new ExceptionError(ex);
			}
			
			return err;
		}
		
		/// <summary>
		/// like Init() but additionally return binary data that can be used as parameter to Init(byte[] data)
		/// </summary>
		/// <remarks>
		/// This method probably should no more be used by today! It can be used to reopen a subsequent SDK connection to the same host without knowing of the user's credentials
		/// To get an instance to a live service proxy (instead of a client mock) the user must have been logged in with ad login == false.
		/// </remarks>
		public Error Init(string host, int port, string user, string pass, string pass2, bool useActiveDirectory, string profile, int streamingProtocol, int streamingPort, bool useNewArchive, out byte[] data)
		{
			Error err = Error.Unknown;
			data = new byte[0];
			
			try
			{
				_log.Info("[VideoManagement.Init] Parameters: string host, int port, string user, string pass, string pass2, string profile, int streamingProtocol, int udpStreamingPort, out byte[] data");
				
				// store login data in byte array, before calling init. 
				// after successfull init client side and server had to create proxies, that can't be created again
				// thus after login we create a client only byte array in a method that has nothing to do with the management
				data = loginToByteArray(host, port, user, pass, pass2, useActiveDirectory, profile, streamingProtocol, streamingPort, useNewArchive);
				
				err = Init(host, port, user, pass, pass2, useActiveDirectory, profile, streamingProtocol, streamingPort, useNewArchive);
			}
			catch (Exception ex)
			{
				_log.Error("[VideoManagement.Init]", ex);
				
				err = new ExceptionError(ex);
			}
			
			return err;
		}
		
		/// <summary>
		/// overloaded version of Init. It's parameter type is an array of data as generated by the IVSEmbeddedContext.Management.Init function with the additional out parameter byte[] data.
		/// </summary>
		/// <remarks>
		/// This is used for Java integration, because Java allows to create array proxies from class methods, but not to get them from static methods
		/// It MIGHT be also used for csharp. The method probably should no more be used by today! It can be used to reopen a subsequent SDK connection to the same host without knowing of the user's credentials
		/// To get an instance to a live service proxy (instead of a client mock) the user must have been logged in with ad login == false
		/// </remarks>
		/// 
		/// <param name="data"></param>
		public Error Init(byte[] data)
		{
			Error err = Error.Unknown;
			
			try
			{
				_log.Info("[VideoManagement.Init] Parameters: byte[]");
				
				string host;
				int port;
				string user;
				string pass;
				string pass2;
				bool adLogin;
				string profile;
				int streamingProtocol;
				int udpStreamingPort;
				bool useNewArchive;

				byteArrayToLogin(data, out host, out port, out user, out pass, out pass2, out adLogin, out profile, out streamingProtocol, out udpStreamingPort, out useNewArchive);
				
				err = Init(host, port, user, pass, pass2, adLogin, profile, streamingProtocol, udpStreamingPort, useNewArchive);
			}
			catch (Exception ex)
			{
				_log.Error("[VideoManagement.Init]", ex);
				
				err = new ExceptionError(ex);
			}
			
			return err;
		}
		
		/// <summary>
		/// close connection to vms host, dispose gui elements
		/// </summary>
		/// <returns></returns>
		public void	Dispose()
		{
			// The flag is cleared before any teardown. This makes nested or repeated Dispose
			// calls, such as those from the Init failure paths, return at once.
			if (!_initialized)
			{
				return;
			}
			_initialized = false;

			// The factory is told first, so it does not hand out this instance again while
			// teardown is still running.
			Factory.DisposeIVideoManagement();

			try
			{
				_log.Info("[VideoManagement.Dispose]");
				
				// Handlers are unhooked from every installation's proxies before the installation
				// is removed, so no event arrives on a half-disposed instance.
				foreach (Guid instID in CoreServiceHelper.GetInstallationIDs())
				{
					IEventMgrProxy _eProxy = CoreServiceHelper.TryGetIEventMgrProxy(instID);
					if (_eProxy != null)
					{
						_eProxy.OnIVSEvent -= _ivsEvent;
					}

					IAuthMgrProxy _aProxy = CoreServiceHelper.TryGetIAuthMgrProxy(instID);
					if (_aProxy != null)
					{
						_aProxy.OnAuthDataChanged -= _authorization;
					}

					CoreServiceHelper.RemoveInstallation(instID);
				}
				
				IAlarmMgrProxy.DisposeInstance();
				
				if (_internalMainForm != null)
				{
					_internalMainForm.Dispose();
				}
				_internalMainForm = null;
				
				_log.Info("[VideoManagement.Dispose] End Of Method");
			}
			catch (Exception ex)
			{
				_log.Error("[VideoManagement.Dispose]", ex);
			}
		}

		/// <summary>
		/// Adds another connection to a SolneDor VMS.
		/// </summary>
		/// <param name="host">the host name</param>
		/// <param name="port">the host port</param>
		/// <param name="user">the user name</param>
		/// <param name="pass">the password</param>
		/// <param name="pass2">second factor pass or null</param>
		/// <param name="useActiveDirectory">indicates if active directory is used</param>
		/// <param name="profile">the profile</param>
		/// <param name="installationID">the installation ID</param>
		/// <returns>Error, NONE if the connection was added.</returns>
		public Error AddConnection(string host, int port, string user, string pass, string pass2, bool useActiveDirectory, string profile, out Guid installationID)
		{
			installationID = Guid.Empty;
			Error err;
		
			try
			{
				// A second connection is refused unless the first installation's license allows
				// multi-installation login. At this point installationID is still Guid.Empty,
				// because nothing has been added yet.
				if (CoreServiceHelper.GetInstallationIDs().Count == 1 && !CoreServiceHelper.GetILicenseManager(CoreServiceHelper.GetInstallationIDs()[0]).EnableMultiInstallationLogin)
				{
					_log.Warn("[VideoManagement.AddConnection] License of first installation does not allow Multi installation login");
					CoreServiceHelper.RemoveInstallation(installationID);
					return new Error(ErrorCode.ClientMultiInstallationLoginNotLicensed);
				}

				_log.InfoFormat("{0} host:{1}, port:{2}, user:{3}, profile:{4}",
					"[VideoManagement.AddConnection]",
					host,
					port,
					user,
					profile);

				LoginInfo loginInfo = new LoginInfo();
				loginInfo.Host = host;
				loginInfo.Port = port;
				loginInfo.User = user;
				loginInfo.Pass = pass;
				loginInfo.Pass2 = pass2;
				loginInfo.UseAdLogin = useActiveDirectory;
				loginInfo.Profile = profile;
					
				_log.Info("[VideoManagement.AddConnection] Calling SolneDor.IVS.Utils.CoreServiceHelper.Init");
				err = CoreServiceHelper.AddSolneDorInstallation(loginInfo, out installationID);
				if (err != Error.OK)
				{
					_log.Warn("[VideoManagement.AddConnection] CoreServiceHelper.Init returned " + err);
					return err;
				}
				
				// Both installations must allow multi-installation login: the first is checked
				// above and the new one here.
				if (!CoreServiceHelper.GetILicenseManager(installationID).EnableMultiInstallationLogin)
				{
					_log.Warn("[VideoManagement.AddConnection] License of additional installation does not allow Multi installation login");
					CoreServiceHelper.RemoveInstallation(installationID);
					return new Error(ErrorCode.ClientMultiInstallationLoginNotLicensed);
				}

				if (!CoreServiceHelper.GetILicenseManager(installationID).EnableSDK)
				{
					_log.Warn("[VideoManagement.AddConnection] License does not allow SDK access");
					CoreServiceHelper.RemoveInstallation(installationID);
					return new Error(ErrorCode.LicenseInvalid);
				}
				
				_log.Info("[VideoManagement.AddConnection] Checking FeatureSet");
				int featureSet = CoreServiceHelper.GetIEventMgrProxy(installationID).ClientFeatureSet;
				const int expected_featureSet_HeadlessClient = 3;
				const int expected_featureSet_HeadlessClientCloud = 101;
				if (featureSet != expected_featureSet_HeadlessClient && featureSet != expected_featureSet_HeadlessClientCloud)
				{
					_log.WarnFormat(
						"{0} Bad ClientVariant, must be {1} or {2}, but is {3}",
						"[VideoManagement.AddConnection]", expected_featureSet_HeadlessClient, expected_featureSet_HeadlessClientCloud, featureSet);
					CoreServiceHelper.RemoveInstallation(installationID);
					return new Error(ErrorCode.SdkInvalidClientVariant);
				}
				
				IAuthMgrProxy authProxy = CoreServiceHelper.GetIAuthMgrProxy(installationID);
				IEventMgrProxy eventProxy = CoreServiceHelper.GetIEventMgrProxy(installationID);
				
				authProxy.OnAuthDataChanged += _authorization;
				eventProxy.OnIVSEvent += _ivsEvent;
				
				CoreServiceHelper.FireInstallationAdded(installationID);

				_log.Info("[VideoManagement.AddConnection] Everything done");
				err = Error.OK;
			}
			catch (Exception ex)
			{
				_log.Error("[VideoManagement.AddConnection]", ex);
				err = new ExceptionError(ex);
			}
				
			// On any failure after AddSolneDorInstallation, including an exception, the new
			// installation is removed again. No partial connection stays registered.
			if (err != Error.OK)
			{
				CoreServiceHelper.RemoveInstallation(installationID);
			}
			
			return err;
		}

		/// <summary>
		/// Closes a connection with the given installationID. This can be an installation added with AddConnection or an installation added with the Init() method
		/// </summary>
		/// <param name="installationID"></param>
		public void CloseConnection(Guid installationID)
		{
			CoreServiceHelper.RemoveInstallation(installationID);
		}

		/// <summary>
		/// This runs for every removal, whether it came from CloseConnection, Dispose or a
		/// disconnect. TryGet is used because the proxies may already be gone.
		/// </summary>
		private void onInstallationRemoved(Guid installationID)
		{
			IEventMgrProxy _eProxy = CoreServiceHelper.TryGetIEventMgrProxy(installationID);

			IAuthMgrProxy _aProxy = CoreServiceHelper.TryGetIAuthMgrProxy(installationID);
			if (_aProxy != null)
			{
				_aProxy.OnAuthDataChanged -= _authorization;
			}

			if (_eProxy != null)
			{
				_eProxy.OnIVSEvent -= _ivsEvent;
			}

			// InstallationRemoved always fires before Disconnected; see fireInstallationRemoved.
			fireInstallationRemoved(installationID);
		}

		/// <summary>
		/// Gets a list of all installation IDs.
		/// </summary>
		public List<Guid> GetInstallationIDs()
		{
			return new List<Guid>(CoreServiceHelper.GetInstallationIDs());
		}

		/// <summary>
		/// Gets the short installation name
		/// </summary>
		public string GetShortInstallationName(Guid installationID)
		{
			return CoreServiceHelper.GetShortInstallationName(installationID);
		}

		/// <summary>
		/// Gets the long installation name
		/// </summary>
		public string GetLongInstallationName(Guid installationID)
		{
			return CoreServiceHelper.GetLongInstallationName(installationID);
		}
		
		/// <summary>
		/// set log4net logging level from definition members, named according to LoggingLevel enum
		/// </summary>
		public void SetLogLevel(int	i)
		{
			Utilities.SetLogLevel(i);
		}
		
		/// <summary>
		/// headless embedded API uses custom resources to use SolneDor internal language files instead of then from the language dll
		/// </summary>
		public bool UseCustomResources
		{
			get
			{
				return Utilities.CustomSDKResourceFinder != null;
			}
			set
			{
				if (value)
				{
					// When no manager can be created, custom resources are switched off rather
					// than left in a previous state.
					SDKResourceManager smgr = SDKResourceManager.GetManager();
					if (smgr != null)
					{
						Utilities.CustomSDKResourceFinder = smgr.GetString;
					}
					else
					{
						_log.Warn("[Management.UseCustomResources] Could not create SDKResourceManager, no custom resources will be available");
						Utilities.CustomSDKResourceFinder = null;
					}
				}
				else
				{
					Utilities.CustomSDKResourceFinder = null;
				}
			}
		}

		/// <summary>
		/// enable or disable colored camera borders indicating selection state, default is false
		/// </summary>
		public bool UseColoredBorders
		{
			get
			{
				return Configuration.Conf.UseColoredBorders;
			}
			set
			{
				Configuration.Conf.UseColoredBorders = value;
			}
		}

		/// <summary>
		/// enable or disable the automatic selection of layers
		/// </summary>
		public bool DisableAutomaticLayerSelection
		{
			get
			{
				return Configuration.Conf.DisableAutomaticLayerSelection;
			}
			set
			{
				Configuration.Conf.DisableAutomaticLayerSelection = value;
			}
		}

		private Guid firstInstallationID
		{
			// This throws when no installation is connected. Every overload without an
			// installation ID depends on it.
			get { return CoreServiceHelper.GetInstallationIDs()[0]; }
		}

		/// <summary>
		/// load user tree, identified via global root id
		/// </summary>
		/// <returns>user tree, or null if error occurred</returns>
		public IEntity GetUserTree(Guid installationID)
		{
			IEntity user = null;
			// The user tree root is id 0.
			if (Error.OK != GetEntities(TreeType.User, installationID, 0, out user))
			{
				return null;
			}
			return user;
		}

		/// <summary>
		/// load user tree, identified via global root id
		/// </summary>
		/// <returns>user tree on first installation, or null if error occurred</returns>
		public IEntity GetUserTree()
		{
			return GetUserTree(firstInstallationID);
		}
		
		/// <summary>
		/// load admintree, identified via admin root id
		/// </summary>
		/// <returns>admin tree of specific installation, or null if error occurred</returns>
		public IEntity GetAdminTree(Guid installationID)
		{
			IEntity admin = null;
			// The admin tree root is id 1.
			if (Error.OK != GetEntities(TreeType.Admin, installationID, 1, out admin))
			{
				return null;
			}
			return admin;
		}

		/// <summary>
		/// load admintree, identified via admin root id
		/// </summary>
		/// <returns>admin tree of first installation, or null if error occurred</returns>
		public IEntity GetAdminTree()
		{
			return GetAdminTree(firstInstallationID);
		}

		/// <summary>
		/// returns a list of all entities that correspond to the given ids
		/// </summary>
		/// <returns>array of entities that correspond to to given ids</returns>
		public IEntity[] GetEntityList(long[] entityIDs)
		{
			return GetEntityList(firstInstallationID, entityIDs);
		}

		/// <summary>
		/// returns a list of all entities that correspond to the given ids
		/// </summary>
		/// <returns>array of entities that correspond to to given ids</returns>
		public IEntity[] GetEntityList(Guid installationId, long[] entityIDs)
		{
			List<IEntity> result = new List<IEntity>();

			foreach (long id in entityIDs)
			{
				// Ids without an admin entity are skipped, so the result can be shorter than
				// entityIDs and loses the index alignment with it.
				IEntity ent = CoreServiceHelper.GetIEntityMgrProxy(installationId).GetLocalEntityCopy(TreeType.Admin, id);
				if (ent != null)
				{
					result.Add(ent);
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// load entities of given tree, subtree is determined by id. if id is -1, starts with corresponding root id
		/// </summary>
		/// <returns>OK if the entity was found, error value otherwise</returns>
		public Error GetEntities(TreeType tree, Guid installationID, long id, out IEntity result)
		{
			result = null;
			
			if (!_initialized)
			{
				return new Error(ErrorCode.SdkNotInitialized);
			}
			
			// A negative id means the tree root: 0 for USER and 1 for ADMIN. Zero and positive ids
			// are used as they are.
			if (id < 0)
				if (tree == TreeType.User)
					id = 0;
				else
					id = 1;
			
			result = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(tree, id);
			if(result != null)
				return Error.OK;
			else
			{

				return Error.Unknown;
			}
		}

		/// <summary>
		/// load entities of given tree, subtree is determined by id. if id is -1, starts with corresponding root id, works on first installation
		/// </summary>
		/// <returns>OK if the entity was found, error value otherwise</returns>
		public Error GetEntities(TreeType tree, long id, out IEntity result)
		{
			return GetEntities(tree, firstInstallationID, id, out result);
		}
		
		/// <summary>
		/// returns true, if second type is sub-type of first type. correctly resolves ADMIN hierarchy
		/// </summary>
		/// <returns>true, if second type is sub-type of first type. correctly resolves ADMIN hierarchy</returns>
		public bool IsSubType(EntityType super, EntityType sub)
		{
			return CoreServiceHelper.GetIEntityMgrProxy(firstInstallationID).IsSubType(super, sub);
		}

		/// <summary>
		/// returns true, if client has specified right for specified entity on the first installation
		/// </summary>
		public bool HasRight(long entityID, RightType type)
		{
			return HasRight(firstInstallationID, entityID, type);
		}

		/// <summary>
		/// returns true, if client has specified right for specified entity
		/// </summary>
		public bool HasRight(Guid installationID, long entityID, RightType type)
		{
			return CoreServiceHelper.GetIAuthMgrProxy(installationID).HasRight(entityID, type);
		}

		/// <summary>
		/// returns the corresponding entity id on the first installation, useful when user and admin ids have to be matched
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetCorrespondingEntity(long inputID, out long outputID)
		{
			return GetCorrespondingEntity(firstInstallationID, inputID, out outputID);
		}

		/// <summary>
		/// returns the corresponding entity id, useful when user and admin ids have to be matched
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetCorrespondingEntity(Guid installationID, long inputID, out long outputID)
		{
			return SolneDorIO.GetCorrespondingEntity(installationID, inputID, out outputID);
		}

		/// <summary>
		/// checks if ptzControl functions are available 
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error CheckPTZ(long inputID, out bool canPTZ)
		{
			return CheckPTZ(firstInstallationID, inputID, out canPTZ);
		}

		/// <summary>
		/// checks if ptzControl functions are available 
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error CheckPTZ(Guid installationID, long inputID, out bool canPTZ)
		{
			return SolneDorIO.CheckPTZ(installationID, inputID, out canPTZ);
		}

		/// <summary>
		/// load static image from image blob services
		/// </summary>
		/// <returns>bitmap, or null if error occurred</returns>
		public Image GetImage(long mediaID, int size, ImageOverlay overlay)
		{
			return GetImage(firstInstallationID, mediaID, size, overlay);
		}

		/// <summary>
		/// load static image from image blob services
		/// </summary>
		/// <returns>bitmap, or null if error occurred</returns>
		public Image GetImage(Guid installationID, long mediaID, int size, ImageOverlay overlay)
		{
			Image img = null;
			switch (overlay)
			{
				case ImageOverlay.Error:
					img = ImageBlobHelper.GetUnavailableImage(installationID, mediaID, size);
					break;
				case ImageOverlay.Disabled:
					img = ImageBlobHelper.GetDisabledImage(installationID, mediaID, size);
					break;
				default:
					img = ImageBlobHelper.GetImage(installationID, mediaID, size);
					break;
			}

			return img;
		}

		/// <summary>
		/// create a media source proxy for the given video source
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		private Error getMediaSourceProxy(Guid installationID, long videoSourceID, out MediaSourceProxy msp)
		{
			msp = null;

			IEntityMgrProxy entityproxy = CoreServiceHelper.TryGetIEntityMgrProxy(installationID);

			if (entityproxy == null)
			{
				return new Error(ErrorCode.SdkNewArchiveInitError);
			}

			IEntity videoSource = entityproxy.GetLocalEntityCopy(TreeType.Admin, videoSourceID);

			if (videoSource == null)
			{
				return new Error(ErrorCode.SdkNewArchiveInitError);
			}

			msp = new MediaSourceProxy(videoSource);
			return Error.OK;
		}

		/// <summary>
		/// retrieve list of alarm recordings
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetAlarmRecordings(Guid installationID, long videoSourceID, out IEnumerable<IRecording> recordings)
		{
			return GetAlarmRecordings(installationID, videoSourceID, DateTime.MinValue, DateTime.MaxValue, out recordings);
		}

		/// <summary>
		/// retrieve list of alarm recordings
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetAlarmRecordings(Guid installationID, long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out IEnumerable<IRecording> recordings)
		{
			recordings = null;

			Error err;

			MediaSourceProxy msp;
			err = getMediaSourceProxy(installationID, videoSourceID, out msp);

			if (err != Error.OK)
			{
				return err;
			}

			List<IRecording> res = new List<IRecording>();


			err = msp.GetAlarmRecordingIDs(minTimestamp, maxTimestamp, out res);
			if (err == Error.OK)
			{
				recordings = res;
			}

			return err;
		}

		/// <summary>
		/// put a marker to recording
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error MarkAsAlarm(Guid installationID, long videoSourceID, ref DateTime startTime, ref System.TimeSpan duration, ref long externalID)
		{
			Error err;

			MediaSourceProxy msp;
			err = getMediaSourceProxy(installationID, videoSourceID, out msp);

			if (err != Error.OK)
			{
				return err;
			}

			long intStartTime = TimeUtils.DateTimeToLong(startTime);
			// Stop time is the start in the server's long time format plus the duration in
			// milliseconds. For example, a 90 s duration adds 90000.
			long intStopTime = intStartTime + (long)duration.TotalMilliseconds;

			// Start, stop and externalID are passed by ref, so the server may adjust them. The
			// caller's startTime and duration are only updated when the call returns OK.
			err = msp.MarkAlarmRecording(ref intStartTime, ref intStopTime, ref externalID);
			if (err == Error.OK)
			{
				startTime = TimeUtils.LongToDateTime(intStartTime);
				// Duration is rebuilt from the start and stop the server returns, in whole
				// seconds, so fractions are cut off. For example, 2500 ms between start and stop
				// gives 2 s.
				duration = new System.TimeSpan(0, 0, 0, (int)((intStopTime - intStartTime) / 1000));
			}

			return err;
		}

		/// <summary>
		/// trigger an alarm recording
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error StartAlarmRecording(Guid installationID, long videoSourceID, System.TimeSpan preAlarmRange, System.TimeSpan postAlarmRange, ref long externalID)
		{
			Error err;

			MediaSourceProxy msp;
			err = getMediaSourceProxy(installationID, videoSourceID, out msp);

			if (err != Error.OK)
			{
				return err;
			}

			return msp.StartAlarmRecording((long)preAlarmRange.TotalMilliseconds, (long)postAlarmRange.TotalMilliseconds, ref externalID);
		}

		/// <summary>
		/// open archive player (for alarm recording)
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetArchiveCamera(Guid installationID, long videoSourceID, long externalID, out ILayer layer)
		{
			layer = null;

			Error err;

			MediaSourceProxy msp;
			err = getMediaSourceProxy(installationID, videoSourceID, out msp);

			if (err != Error.OK)
			{
				return err;
			}

			Range alarmRec;
			err = msp.GetAlarmRecordingForAlarmID(externalID, out alarmRec);

			if (err != Error.OK)
			{
				return err;
			}

			// A range that is not a recording fails with the same error code as a missing video
			// source.
			if (!alarmRec.IsRecording)
			{
				return new Error(ErrorCode.SdkNewArchiveInitError);
			}

			err = GetArchiveCamera(installationID, videoSourceID, out layer);

			if (err != Error.OK)
			{
				return err;
			}

			// Playback of the returned layer is limited to the alarm recording's start and stop.
			layer.SetArchiveRestriction(TimeUtils.LongToDateTime(alarmRec.Start), TimeUtils.LongToDateTime(alarmRec.Stop));

			return Error.OK;
		}


		/// <summary>
		/// do a query to retrieve alarms in given search criteria
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error QueryAlarms(IEnumerable<long> alarmScenarioIDs, string searchString, DateTime minTimestamp, DateTime maxTimestamp, int maxResultCount, out IEnumerable<AlarmTriggeredArgs> events)
		{
			return QueryAlarms(firstInstallationID, alarmScenarioIDs, searchString, minTimestamp, maxTimestamp, maxResultCount, out events);
		}

		/// <summary>
		/// do a query to retrieve alarms in given search criteria
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error QueryAlarms(Guid installationID, IEnumerable<long> alarmScenarioIDs, string searchString, DateTime minTimestamp, DateTime maxTimestamp, int maxResultCount, out IEnumerable<AlarmTriggeredArgs> events)
		{
			Error err = Error.OK;

			// A null scenario list becomes an empty array, which is passed on to the event query
			// as an empty scenario filter.
			long[] alarmScenarioIDsArray = new long[0];
			if (alarmScenarioIDs != null)
			{
				alarmScenarioIDsArray = new List<long>(alarmScenarioIDs).ToArray();
			}
			EventType[] types = { EventType.AlarmTriggered };
			List<IVSEventArgs> outEvents;

			IEventMgrProxy _eProxy = CoreServiceHelper.GetIEventMgrProxy(installationID);

			err = _eProxy.GetSingleEvents(new long[0], types, alarmScenarioIDsArray, new long[0], searchString, TimeUtils.DateTimeToLong(minTimestamp), TimeUtils.DateTimeToLong(maxTimestamp), maxResultCount, out outEvents);

			// convert to special args
			if (err == Error.OK && outEvents != null)
			{
				// Only IVS_ALARM_TRIGGERED events are requested, so each result is cast to
				// AlarmTriggeredArgs.
				events = outEvents.ConvertAll<AlarmTriggeredArgs>(evt => (AlarmTriggeredArgs)evt);
			}
			else
			{
				// On error, events is still an empty list, never null.
				events = new List<AlarmTriggeredArgs>();
			}

			return err;
		}

		/// <summary>
		/// retrieve a report for content ( mainly people couting ) for the first installation
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetContentFrameStatistic(long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out ContentFrameStatistic statistic)
		{
			return GetContentFrameStatistic(firstInstallationID, videoSourceID, minTimestamp, maxTimestamp, out statistic);
		}

		/// <summary>
		/// retrieve a report for content ( mainly people couting )
		/// </summary>
		/// <returns>NONE, if successful. error value otherwise</returns>
		public Error GetContentFrameStatistic(Guid installationID, long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out ContentFrameStatistic statistic)
		{
			statistic = null;

			MediaSourceProxy msp;
			Error err = getMediaSourceProxy(installationID, videoSourceID, out msp);

			if (err != Error.OK)
			{
				return err;
			}

			err = msp.GetContentFrameStatistic(TimeUtils.DateTimeToLong(minTimestamp), TimeUtils.DateTimeToLong(maxTimestamp), out statistic);

			return err;
		}

		/// <summary>
		/// Start listening for alarms, invokes AlarmHandling method.
		/// </summary>
		public void StartAlarmHandling()
		{
			// Each call adds onAlarmHandling once more. Calling this twice delivers every alarm
			// event twice.
			IAlarmMgrProxy.GetInstance().OnAlarmEvent += onAlarmHandling;
			IAlarmMgrProxy.GetInstance().StartAlarmHandling();
		}

		/// <summary>
		/// trigger third party action
		/// </summary>
		/// <returns>NONE on success, error value otherwise</returns>
		public Error TriggerAction(long id)
		{
			return TriggerAction(firstInstallationID, id);
		}

		/// <summary>
		/// trigger third party action
		/// </summary>
		/// <returns>NONE on success, error value otherwise</returns>
		public Error TriggerAction(Guid installationID, long id)
		{
			return CoreServiceHelper.GetIEntityMgrProxy(installationID).TriggerAction(id);
		}

		public Error TriggerAlarm(long id)
		{
			return TriggerAlarm(firstInstallationID, id);
		}

		public Error TriggerAlarm(Guid installationID, long id)
		{
			// The third-party event is given a fresh event ID and the scenario ID. The announce is
			// asynchronous, so OK only means it was sent; failures are logged in triggerCallback.
			ThirdPartyEventArgs args = new ThirdPartyEventArgs(CoreServiceHelper.GetIEntityMgrProxy(installationID).NextEventID, id, -1, System.DateTime.Now);
			args.AlarmScenarioID = id;
			CoreServiceHelper.GetIEventMgrProxy(installationID).BeginAnnounce(triggerCallback, args);

			return Error.OK;
		}

		public Error TriggerEndAlarm(long id)
		{
			return TriggerEndAlarm(firstInstallationID, id);
		}

		public Error TriggerEndAlarm(Guid installationID, long id)
		{
			ThirdPartyStopEventArgs args = new ThirdPartyStopEventArgs(CoreServiceHelper.GetIEntityMgrProxy(installationID).NextEventID, id, -1, System.DateTime.Now);
			args.AlarmScenarioID = id;
			CoreServiceHelper.GetIEventMgrProxy(installationID).BeginAnnounce(triggerCallback, args);

			return Error.OK;
		}

		private void triggerCallback(Error error)
		{
			if (error != null)
			{
				log4net.LogManager.GetLogger(GetType()).Warn("[SolneDor.IVS.Embedded.Management].triggerCallback: Received " + error);
			}
		}

		/// <summary>
		/// stop alarm manually, after having finished local alarm actions on video panels etc. 
		/// </summary>
		/// <returns>NONE on success, error value otherwise</returns>
		public Error StopAlarm(long eventID, long alarmID)
		{
			return StopAlarm(firstInstallationID, eventID, alarmID);
		}

		/// <summary>
		/// stop alarm manually
		/// </summary>
		/// <returns>NONE on success, error value otherwise</returns>
		public Error StopAlarm(Guid installationID, long eventID, long alarmID)
		{
			// Local alarm marks are cleared only when the confirmed event is the last propagated
			// alarm. The confirmation is sent to the server in either case.
			if (eventID == _lastAlarmEventID)
			{
				foreach (UserLayer layer in _liveLayer)
				{
					layer.EndAlarm();
				}
				_lastAlarm = null;
				_lastAlarmEventID = -1;
			}
			
			//confirm to server wich alarm is accepted - actions then are sent to peer
			CoreServiceHelper.GetIEventMgrProxy(installationID).BeginAnnounce(alarmConfirmedCallback, new AlarmConfirmedArgs(eventID, alarmID, CoreServiceHelper.GetIAuthMgrProxy(installationID).UserEntity.UserID, System.DateTime.Now), 5*1000);
			
			return Error.OK;
		}

		/// <summary>
		/// called when alarm is confirmed, asynchronously, does nothing yet 
		/// </summary>
		void alarmConfirmedCallback(Error error)
		{
		}

		#region LIVE CONTROLS

		/// <summary>
		/// set / get external selected input
		/// </summary>
		public long SelectedLiveCameraID
		{
			get
			{
				 return _selectedLiveCamID;
			}
			set
			{
				SetSelectedLiveCamera(firstInstallationID, value);
			}
		}

		public void SetSelectedLiveCamera(Guid installationID, long entityId)
		{
			selectLiveCamera(installationID, entityId);
		}

		public void GetSelectedLiveCamera(out Guid installationID, out long entityId)
		{
			installationID = _selectedLiveCamInstallationID;
			entityId = _selectedLiveCamID;
		}
		
		private void selectLiveCamera(Guid installationID, long id)
		{
			// The selection is reset first. It stays at -1 and Guid.Empty unless a live layer
			// shows the requested camera.
			_selectedLiveCamID = -1;
			_selectedLiveCamInstallationID = Guid.Empty;

			foreach (GridLayers.GridLayer layer in _liveLayer)
			{
				GridLayerEntity ent = layer.Entity as GridLayerEntity;
				// Layers created here are always 1x1, so element 0 is the only camera in the
				// layer.
				GridElement el = ent.GridElements[0];

				if (el.InstallationID.Equals(installationID) && el.ID == id)
				{
					// The caller may be on any thread, so selection is marshalled to the layer's
					// UI thread.
					if (layer.InvokeRequired)
					{
						layer.Invoke(new System.Action<long>(layer.LayerSelect), new object[] { id });
					}
					else
					{
						layer.LayerSelect(id);
					}

					_selectedLiveCamInstallationID = installationID;
					_selectedLiveCamID = id;
				}
				else
				{
					if (layer.InvokeRequired) { layer.Invoke(new MethodInvoker(layer.LayerDeselect)); }
					else { layer.LayerDeselect(); }
				}
			}
		}
		
		/// <summary>
		/// create video layer of specified entity in the first installation
		/// </summary>
		/// <returns>UserLayer on success, null otherwise</returns>
		public Error GetLiveCamera(long id, out ILayer layer)
		{
			return GetLiveCamera(firstInstallationID, id, out layer);
		}

		/// <summary>
		/// create video layer of specified entity
		/// </summary>
		/// <returns>UserLayer on success, null otherwise</returns>
		public Error GetLiveCamera(Guid installationID, long id, out ILayer layer)
		{
			layer = null;
			
			if(!_mainFormValid)
			{
				//this is for legacy application without SetMainForm function
				_log.Warn("[Management.GetLiveCamera] MainForm not set, try to find it");
				findAndSetMainForm();
			}
			
			Error err;
			if (_ptz == null)
			{
				// Live layers need the PTZ control. It is created with a forced window handle so
				// that it works even if the host never shows it.
				err = createPTZControl(true);
				if (err != Error.OK)
				{
					_ptz = null;
					return err;
				}
			}
			
			// The layer entity is given a fresh ID from the installation. The camera entity keeps
			// its own ID inside the grid element.
			GridLayerEntity ent = GridLayerEntity.Create1x1Layer(CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, id));
			ent.ID = CoreServiceHelper.GetIEntityMgrProxy(installationID).NextID;
			ent.Name = ent.Name;
			
			UserLayer l = new GridLayers.GridLayer();
			if (l == null)
			{
				return Error.Unknown;
			}
			l.PreserveAspectRatio = true;
			l.Temporary = false;
			l.OnLayerSelect = onLayerSelect;
			l.OnGridObjectSelect = onGridObjectSelected;
			l.OnGridObjectDeselect = onGridObjectDeselected;
			l.Disposed += onLayerDisposed;

			// The layer is added before Init so that selection and dispose callbacks raised during
			// Init can find it. It is removed again if Init fails.
			_liveLayer.Add(l);
			err = l.Init(ent);
			if (err == Error.OK)
			{
				// A newly opened live layer picks up the marks of an alarm that is still active.
				if (_lastAlarm != null)
				{
					List<long> marked = new List<long>();
					foreach (ClientAction act in _lastAlarm.ClientActions)
					{
						if (act.Mark)
						{
							marked.Add(act.Cam);
						}
					}
					l.SetAlarm(_lastAlarm.InstallationID, marked, new List<long>());
				}
				
				layer = l;
			}
			else
			{
				_liveLayer.Remove(l);
			}
			return err;
		}

		/// <summary>
		/// create control panel overlay for pan-tilt-zoom functions
		/// </summary>
		/// <returns>PTZ Control on success, or null if error occurred</returns>
		public Error GetPTZControl(out Control c)
		{
			c = null;

			if (_ptz == null)
			{
				Error err = createPTZControl(false);
				if (err != Error.OK)
				{
					_ptz = null;
					return err;
				}
			}

			// remove from panel form, if it was a forced container
			if (_ptzPanelForm != null && _ptz.ParentForm == _ptzPanelForm)
			{
				_ptzPanelForm.Controls.Remove(_ptz);
				_ptzPanelForm.Dispose();
				_ptzPanelForm = null;
			}

			c = _ptz;
			return Error.OK;
		}

		/// <summary>
		/// get the internal pan-tilt-zoom API to have control over cameras that might not be live in external, or to have direct access to lower level operations (e.g. presets)
		/// </summary>
		/// <returns>PTZ API on success, or null if error occurred</returns>
		public Error GetPTZApi(out IPTZApi ptzApi)
		{
			ptzApi = null;

			if (_ptz == null)
			{
				Error err = createPTZControl(true);
				if (err != Error.OK)
				{
					_ptz = null;
					return err;
				}
			}

			if (_ptzApi == null)
			{
				// The PTZ API is a process-wide instance from the factory. DisposePTZApi only
				// drops this reference.
				_ptzApi = PTZManagerFactory.GetInstance().PtzApi;
			}

			ptzApi = _ptzApi;
			return Error.OK;
		}

		/// <summary>
		/// dispose the PTZ Api
		/// </summary>
		public void DisposePTZApi()
		{
			if (_ptzApi != null)
			{
				_ptzApi = null;
			}
		}

		/// <summary>
		/// create control panel overlay for button functions (received via GridLayerObjectEvent)
		/// </summary>
		/// <returns>Buttontable Control on success, or null if error occurred</returns>
		public Error GetButtonControl(out Control c)
		{
			c = null;

			if (_btn == null)
			{
				_btn = new ButtonPanel();
				_btn.Init();
				_btn.Disposed += onButtonControlDisposed;
			}

			c = _btn;
			return Error.OK;
		}
		#endregion
		
		#region ARCHIVE CONTROLS

		/// <summary>
		/// set / get external selected input
		/// </summary>
		public long SelectedArchiveCameraID
		{
			get
			{
				return _selectedArchiveCamID;
			}
			set
			{
				SetSelectedArchiveCamera(firstInstallationID, value);
			}
		}

		public void SetSelectedArchiveCamera(Guid installationID, long entityId)
		{
			selectArchiveCamera(installationID, entityId);
		}

		public void GetSelectedArchiveCamera(out Guid installationID, out long entityId)
		{
			installationID = _selectedArchiveCamInstallationID;
			entityId = _selectedArchiveCamID;
		}
		
		private void selectArchiveCamera(Guid installationID, long id)
		{
			_selectedArchiveCamID = -1;
			_selectedArchiveCamInstallationID = Guid.Empty;

			foreach (GridLayers.GridLayer layer in _archiveLayer)
			{
				GridLayerEntity ent = layer.Entity as GridLayerEntity;
				GridElement el = ent.GridElements[0];

				if (el.InstallationID.Equals(installationID) && el.ID == id)
				{
					if (layer.InvokeRequired)
					{
						layer.Invoke(new System.Action<long>(layer.LayerSelect), new object[] { id });
					}
					else
					{
						layer.LayerSelect(id);
					}

					_selectedArchiveCamInstallationID = installationID;
					_selectedArchiveCamID = id;
				}
				else
				{
					if (layer.InvokeRequired) { layer.Invoke(new MethodInvoker(layer.LayerDeselect)); }
					else { layer.LayerDeselect(); }
				}
			}
		}
		
		/// <summary>
		/// create video layer of specified entity
		/// </summary>
		/// <returns>UserLayer on success, null otherwise</returns>
		public Error GetArchiveCamera(long id, out ILayer layer)
		{
			return GetArchiveCamera(firstInstallationID, id, out layer);
		}

		/// <summary>
		/// create video layer of specified entity
		/// </summary>
		/// <returns>UserLayer on success, null otherwise</returns>
		public Error GetArchiveCamera(Guid installationID, long id, out ILayer layer)
		{
			layer = null;
			
			if(!_mainFormValid)
			{
				//this is for legacy application without SetMainForm function
				_log.Warn("[Management.GetArchiveCamera] MainForm not set, try to find it");
				findAndSetMainForm();
			}

			Error err;
			if (_useArchiveEx)
			{
				if (_archiveEx == null)
				{
					err = createArchiveExControl(true);
					if (err != Error.OK)
					{
						_archiveEx = null;
						return err;
					}
				}
			}
			else
			{
				if (_archive == null)
				{
					err = createArchiveControl(true);
					if (err != Error.OK)
					{
						_archive = null;
						return err;
					}
				}
			}

			GridLayerEntity ent = GridLayerEntity.Create1x1Layer(CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, id));
			ent.ID = CoreServiceHelper.GetIEntityMgrProxy(installationID).NextID;
			ent.Name = ent.Name;
			
			UserLayer l = new GridLayers.GridLayer();
			if (l == null)
			{
				return Error.Unknown;
			}
			l.PreserveAspectRatio = true;
			l.Temporary = false;
			if (_useArchiveEx)
			{
				l.ArchivePanelEx = _archiveEx.GetIArchivePanelEx();
			}
			else
			{
				l.ArchivePanel = _archive;
			}
			l.OnLayerSelect = onLayerSelect;
			l.Disposed += onLayerDisposed;
			
			_archiveLayer.Add(l);
			err = l.Init(ent);
			if (err == Error.OK)
			{
				layer = l;
			}
			else
			{
				_archiveLayer.Remove(l);
			}

			return err;
		}

		/// <summary>
		/// create control panel overlay for player and export functions
		/// </summary>
		/// <returns>Archive Control on success, or null if error occurred</returns>
		public Error GetArchiveControl(out Control c)
		{
			c = null;

			if (_useArchiveEx)
			{
				if (_archiveEx == null)
				{
					Error err = createArchiveExControl(true);
					if (err != Error.OK)
					{
						_archiveEx = null;
						return err;
					}
				}
				c = _archiveEx;
			}
			else
			{
				if (_archive == null)
				{
					Error err = createArchiveControl(false);
					if (err != Error.OK)
					{
						_archive = null;
						return err;
					}
				}
				c = _archive;
			}

			// remove from panel form, if it was a forced container
			if (_archivePanelForm != null && _archivePanelForm.Controls.Contains(c))
			{
				_archivePanelForm.Controls.Remove(c);
				_archivePanelForm.Dispose();
				_archivePanelForm = null;
			}

			return Error.OK;
		}

		/// <summary>
		/// get the internal archive API to have control over cameras that might not be centered in external, or to have direct access to action operations (e.g. export and search actions)
		/// </summary>
		/// <returns>Archive API on success, or null if error occurred</returns>
		public Error GetArchiveApi(out IArchiveApi api)
		{
			api = null;

			if (_useArchiveEx)
			{
				if (_archiveEx == null)
				{
					Error err = createArchiveExControl(true);
					if (err != Error.OK)
					{
						_archiveEx = null;
						return err;
					}
				}
			}
			else
			{
				if (_archive == null)
				{
					Error err = createArchiveControl(true);
					if (err != Error.OK)
					{
						_archive = null;
						return err;
					}
				}
			}

			// The API wraps whichever panel kind _useArchiveEx selects. It is created once and
			// reused until DisposeArchiveApi.
			if (_archiveApi == null)
			{
				if (_useArchiveEx)
				{
					_archiveApi = new ArchiveApiEx(_archiveEx.GetIArchiveControllerEx());
				}
				else
				{
					_archiveApi = new ArchiveApi(_archive);
				}
			}

			api = _archiveApi;
			return Error.OK;
		}

		/// <summary>
		/// dispose the archive API
		/// </summary>
		public void DisposeArchiveApi()
		{
			if (_archiveApi != null)
			{
				(_archiveApi as IDisposable)?.Dispose();

				_archiveApi = null;
			}
		}
		#endregion
		
		#region events
		/// <summary>
		/// implementation of IVideoManagement event, to fire event in SolneDor.SDK namespace
		/// </summary>
		public event System.Action<Guid> InstallationAdded
		{
			add { installationAdded += value; }
			remove{ installationAdded -= value; }
		}
		
		private event System.Action<Guid> installationAdded;
		private void fireInstallationAdded(Guid installationID)
		{
			// Delegates are called through Utilities.CallDelegate; a null event is handled there.
			Utilities.CallDelegate("Management.fireInstallationAdded", this.installationAdded, new object[] {installationID});
		}
		
		/// <summary>
		/// implementation of IVideoManagement event, to fire event in SolneDor.SDK namespace
		/// </summary>
		public event System.Action<Guid> InstallationRemoved
		{
			add { installationRemoved += value; }
			remove{ installationRemoved -= value; }
		}
		
		private event System.Action<Guid> installationRemoved;
		private void fireInstallationRemoved(Guid installationID)
		{
			Utilities.CallDelegate("Management.fireInstallationRemoved", this.installationRemoved, new object[] {installationID});
			
			// Every removal also raises Disconnected, so hosts see it once per removed
			// installation.
			fireDisconnected();
		}
		
		/// <summary>
		/// implementation of IVideoManagement event, to fire event in SolneDor.SDK namespace
		/// </summary>
		public event EventHandler Disconnected
		{
			add { disconnected += value; }
			remove{ disconnected -= value; }
		}
		
		private event EventHandler disconnected;
		private void fireDisconnected()
		{
			Utilities.CallDelegate("Management.fireDisconnected", this.disconnected, new object[] {this, System.EventArgs.Empty});
		}
		
		/// <summary>
		/// implementation of IVideoManagement event, to fire event in SolneDor.SDK namespace
		/// </summary>
		public event IVSEventHandler IVSEvent
		{
			add { ivsEvent += value; }
			remove{ ivsEvent -= value; }
		}
		
		private event IVSEventHandler ivsEvent;
		private void fireIVSEvent(IVSEventArgs args)
		{
			Utilities.CallDelegate("Management.fireIVSEvent", this.ivsEvent, new object[] {args});
		}

		#endregion

		#region event handlers

		private void onIVSEvent(IVSEventArgs args)
		{
			fireIVSEvent(args);
		}

		private void onAuthorizationChanged(object sender, AuthDataChangedEventArgs args)
		{
			// An authorization change is forwarded as an IVS event of type AUTHORIZATION_CHANGED.
			// The changed entity becomes the SourceID and the local time is used.
			IVSEventArgs vsevargs = new IVSEventArgs();
			vsevargs.Type = EventType.AuthorizationChanged;
			vsevargs.SourceID = args.EntityID;
			vsevargs.Time = System.DateTime.Now;
			fireIVSEvent(vsevargs);
		}

		private void setAlarmForLayer(UserLayer layer, Guid installationID, IEnumerable<long> camIDs)
		{
			// Layers without a window handle are skipped, because Invoke needs a handle.
			if (!layer.IsHandleCreated)
			{
				return;
			}
			
			if (layer.InvokeRequired)
			{
				// This re-enters on the UI thread, then ends any previous alarm before setting the
				// new marks.
				layer.Invoke(new SolneDor.IVS.Globals.Action<UserLayer, Guid, IEnumerable<long>>(setAlarmForLayer), new object[] {layer, installationID, camIDs});
				return;
			}
			
			layer.EndAlarm();
			layer.SetAlarm(installationID, camIDs, new List<long>());
		}

		private void onAlarmHandling(IVSEventArgs args)
		{
			// Triggered alarms are not forwarded from here.
			if (args.Type == EventType.AlarmTriggered)
			{
				return;
			}

			// check live layer for matching camera ids
			if (args.Type == EventType.AlarmActivated)
			{
				// The alarm is looked up by installation and source ID. Only cameras whose client
				// action has Mark set are highlighted.
				Alarm alarm = IAlarmMgrProxy.GetInstance().GetAlarm(args.InstallationID, args.SourceID);
				if (alarm != null)
				{
					List<long> marked = new List<long>();
					foreach (ClientAction act in alarm.ClientActions)
					{
						if (act.Mark)
						{
							marked.Add(act.Cam);
						}
					}

					foreach (UserLayer layer in _liveLayer)
					{
						setAlarmForLayer(layer, alarm.InstallationID, marked);
					}

					// The alarm is remembered so that StopAlarm and newly opened live layers can
					// use it.
					_lastAlarm = alarm;
					_lastAlarmEventID = args.ID;
				}
			}

			// alarm confirmed event
			if (args.Type == EventType.AlarmConfirmed)
			{
				foreach (UserLayer layer in _liveLayer)
				{
					layer.EndAlarm();
				}
				_lastAlarm = null;
				_lastAlarmEventID = -1;
			}

			fireIVSEvent(args);
		}

		private void findAndSetMainForm()
		{
			// MainWindowHandle is zero when the process has no visible main window. Then
			// FromHandle returns null and a hidden form is created instead.
			IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
			_log.Info("[VideoManagement.findAndSetMainForm] MainWindowHandle = " + mainWindowHandle);

			Control ctrl = Control.FromHandle(mainWindowHandle);
			if (ctrl != null)
			{
				SetMainForm(ctrl);
			}
			else
			{
				_log.Warn("[VideoManagement.findAndSetMainForm] create the dummy mainform");
				var form = new Form();
				// make it invisible
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.Manual;
				// The form is placed off screen, then shown and hidden once. Showing it creates
				// its window handle, which Invoke needs.
				form.Location = new Point(-32000, -32000);
				// start and make really invisible
				form.Show();
				form.Hide();
				// The hidden form is kept so that Dispose can release it.
				_internalMainForm = form;

				SetMainForm(_internalMainForm);
			}
		}

		private byte[] loginToByteArray(string host, int port, string user, string pass, string pass2, bool adLogin, string profile, int streamingProtocol, int streamingPort, bool newArchive)
		{
			GObject data = new GObject(GObject.TYPE.LIST, "data", false);
			data.AddChild(new GObject(host));
			data.AddChild(new GObject(port));
			data.AddChild(new GObject(user));
			data.AddChild(new GObject(pass));
			// A null pass2 is written as a NULL-typed child so that every later child keeps its
			// index; byteArrayToLogin reads by position.
			if (pass2 == null) { data.AddChild(new GObject(GObject.TYPE.LIST, "emptypass2", true)); }
			else { data.AddChild(new GObject(pass2)); }
			// The write order here (port, then protocol, adLogin, newArchive) must match the read
			// order in byteArrayToLogin exactly.
			data.AddChild(new GObject(profile));
			data.AddChild(new GObject(streamingPort));
			data.AddChild(new GObject(streamingProtocol));
			data.AddChild(new GObject(adLogin));
			data.AddChild(new GObject(newArchive));
			return data.Serialize();
		}

		private void byteArrayToLogin(byte[] data, out string host, out int port, out string user, out string pass, out string pass2, out bool adLogin, out string profile, out int streamingProtocol, out int streamingPort, out bool newArchive)
		{
			GObject gdata = GObject.Deserialize(data);
			int i = 0;

			// The first six children must always be present. Only the fields after profile are
			// optional.
			host = gdata.GetChildAt(i++).AsString;
			port = gdata.GetChildAt(i++).AsInt4;
			user = gdata.GetChildAt(i++).AsString;
			pass = gdata.GetChildAt(i++).AsString;
			pass2 = gdata.GetChildAt(i++).AsString;
			profile = gdata.GetChildAt(i++).AsString;

			// Arrays written with fewer children still load. Each missing trailing field falls
			// back to a default: port 60017, protocol 1 (HTTP), no AD login, old archive panel.
			if (gdata.ChildCount > i)
			{
				streamingPort = gdata.GetChildAt(i++).AsInt4;
			}
			else
			{
				streamingPort = 60017;
			}
			if (gdata.ChildCount > i)
			{
				streamingProtocol = gdata.GetChildAt(i++).AsInt4;
			}
			else
			{
				streamingProtocol = 1;
			}
			if (gdata.ChildCount > i)
			{
				adLogin = gdata.GetChildAt(i++).AsBoolean;
			}
			else
			{
				adLogin = false;
			}

			if (gdata.ChildCount > i)
			{
				newArchive = gdata.GetChildAt(i++).AsBoolean;
			}
			else
			{
				newArchive = false;
			}
		}
		#endregion

		#region video layer - event handling
		private void updateSelectedIDs()
		{
			_selectedLiveCamID = -1;
			_selectedLiveCamInstallationID = Guid.Empty;
			// If several layers report a selection, the last one in the list wins. Only entity IDs
			// above 0 count as a selection.
			foreach (GridLayers.GridLayer layer in _liveLayer)
			{
				EntityIdentifier liveId = layer.GetSelectedIdentifier();
				if (liveId.EntityID > 0)
				{
					_selectedLiveCamInstallationID = liveId.InstallationID;
					_selectedLiveCamID = liveId.EntityID;
				}
			}

			_selectedArchiveCamID = -1;
			_selectedArchiveCamInstallationID = Guid.Empty;
			foreach (GridLayers.GridLayer layer in _archiveLayer)
			{
				EntityIdentifier archiveId = layer.GetSelectedIdentifier();
				if (archiveId.EntityID > 0)
				{
					_selectedArchiveCamInstallationID = archiveId.InstallationID;
					_selectedArchiveCamID = archiveId.EntityID;
				}
			}
		}

		private void onLayerSelect(object sender, System.EventArgs args)
		{
			UserLayer sl = (UserLayer)sender;
			// Selection is exclusive within the live list and within the archive list, but not
			// across them.
			if (_liveLayer != null && _liveLayer.Contains(sl))
			{
				foreach (UserLayer l in _liveLayer)
				{
					if (l != sl)
					{
						l.LayerDeselect();
					}
				}
			}
			if (_archiveLayer != null && _archiveLayer.Contains(sl))
			{
				foreach (UserLayer l in _archiveLayer)
				{
					if (l != sl)
					{
						l.LayerDeselect();
					}
				}
			}

			updateSelectedIDs();
		}

		private void onGridObjectSelected(object sender, GridObjectSelectionEventArgs args)
		{
			updateSelectedIDs();

			if (_btn != null)
			{
				_btn.OnGridObjectSelect(sender, args);
			}
		}

		private void onGridObjectDeselected(object sender, GridObjectSelectionEventArgs args)
		{
			updateSelectedIDs();

			if (_btn != null)
			{
				_btn.OnGridObjectDeselect(sender, args);
			}
		}

		/// <summary>
		/// A layer disposed by the host is dropped from the lists, so no stale layer is selected or
		/// marked.
		/// </summary>
		private void onLayerDisposed(object sender, System.EventArgs args)
		{
			UserLayer layer = (UserLayer)sender;
			if (_liveLayer != null && _liveLayer.Contains(layer))
			{
				_liveLayer.Remove(layer);
			}
			if (_archiveLayer != null && _archiveLayer.Contains(layer))
			{
				_archiveLayer.Remove(layer);
			}

			updateSelectedIDs();
		}
		#endregion
		
		#region ptz / button / archive controls
		private Error createPTZControl(bool forceWindowHandle)
		{
			_ptz = new PTZControl();
			_ptz.SetPTZManager(PTZManagerFactory.GetInstance());
			_ptz.Disposed += onPTZControlDisposed;
			Error err = _ptz.Init();
			if (err == Error.OK)
			{
				// in case of standalone usage, or the control is not used as GUI element
				// the native handle of the ptz control is not created ( only when visualized -> shown )
				if (forceWindowHandle)
				{
					// create invisible form
					Form PTZControlPanelTestForm = new Form();
					// make it invisible
					PTZControlPanelTestForm.ShowInTaskbar = false;
					PTZControlPanelTestForm.StartPosition = FormStartPosition.Manual;
					PTZControlPanelTestForm.Location = new Point(-32000, -32000);
					// add to container
					PTZControlPanelTestForm.Controls.Add(_ptz);
					// start and make really invisible
					PTZControlPanelTestForm.Show();
					PTZControlPanelTestForm.Hide();
					this._ptzPanelForm = PTZControlPanelTestForm;
				}
			}

			return err;
		}
		
		private void onPTZControlDisposed(object sender, System.EventArgs args)
		{
			// Disposing the container form also disposes _ptz; a form that is already disposing
			// (closed by the host) is what disposes _ptz here and is not disposed again.
			// Both fields are nulled afterwards.
			if (_ptzPanelForm != null && !_ptzPanelForm.Disposing)
			{
				// this is disposing the _ptz object too
				if (Utilities.InvokeRequired)
				{ Utilities.Invoke(new MethodInvoker(_ptzPanelForm.Dispose)); }
				else
				{ _ptzPanelForm.Dispose(); }
			}

			_ptz = null;
			_ptzPanelForm = null;
		}

		private void onButtonControlDisposed(object sender, System.EventArgs args)
		{
			_btn = null;
		}

		private void onArchiveControlDisposed(object sender, System.EventArgs args)
		{
			// This handler is marshalled to the UI thread before any form is disposed.
			if (Utilities.InvokeRequired)
			{ Utilities.Invoke(new EventHandler(onArchiveControlDisposed), new object[] {sender, args}); return; }

			if (_archive != null)
			{
				_archive.MyDispose();
			}
			if (_archivePanelForm != null)
			{
				_archivePanelForm.Dispose();
			}
			_archivePanelForm = null;
			_archive = null;
			// Both panel references are cleared, whichever kind was disposed.
			_archiveEx = null;
		}

		private Error createArchiveExControl(bool forceWindowHandle)
		{
			_archiveEx = new SolneDor.IVS.Archive.ArchivePanelEx();
			_archiveEx.Disposed += onArchiveControlDisposed;

			if (forceWindowHandle)
			{
				// create invisible form
				Form archivePanelForm = new Form();
				// make it invisible
				archivePanelForm.ShowInTaskbar = false;
				archivePanelForm.StartPosition = FormStartPosition.Manual;
				archivePanelForm.Location = new Point(-32000, -32000);
				// add to container
				archivePanelForm.Controls.Add(_archiveEx);
				// start and make really invisible
				archivePanelForm.Show();
				archivePanelForm.Hide();
				this._archivePanelForm = archivePanelForm;
			}

			return Error.OK;
		}

		private Error createArchiveControl(bool forceWindowHandle)
		{
			_archive = new Archive.ArchivePanel();
			_archive.Disposed += onArchiveControlDisposed;
			_archive.Init();
			_archive.CreateLayer = createArchiveLayerForAviExport;

			// in case of standalone usage, or the control is not used as GUI element
			// the native handle of the archive control is not created ( only when visualized -> shown )
			if (forceWindowHandle)
			{
				// create invisible form
				Form archivePanelForm = new Form();
				// make it invisible
				archivePanelForm.ShowInTaskbar = false;
				archivePanelForm.StartPosition = FormStartPosition.Manual;
				archivePanelForm.Location = new Point(-32000, -32000);
				// add to container
				archivePanelForm.Controls.Add(_archive);
				// start and make really invisible
				archivePanelForm.Show();
				archivePanelForm.Hide();
				this._archivePanelForm = archivePanelForm;
			}

			return Error.OK;
		}
		#endregion

		#region archive player stuff
		/// <summary>
		/// ArchivePanel needs a player, so we have to deliver a video window and return it
		/// </summary>
		private UserLayer createArchiveLayerForAviExport(IEntity entity)
		{
			// This may be called from a player thread, so layer creation runs on the panel's UI
			// thread.
			if (_archive.InvokeRequired)
			{ return (UserLayer) _archive.Invoke(new CreateUserLayerDelegate(createArchiveLayerForAviExport), new object[] {entity}); }

			GridLayerEntity ent = GridLayerEntity.Create1x1Layer(entity);
			// This uses the default entity proxy, not a specific installation.
			ent.ID = CoreServiceHelper.GetIEntityMgrProxy().NextID;
			ent.Name = entity.Name;

			UserLayer l = new GridLayers.GridLayer();
			if (l == null)
			{
				return null;
			}
			l.PreserveAspectRatio = true;
			l.Temporary = false;
			l.ArchivePanel = _archive;
			l.OnLayerSelect = onLayerSelect;		// carefull!!
			
			_archiveLayer.Add(l);
			Error err = l.Init(ent);
			if (err != Error.OK)
			{
				_archiveLayer.Remove(l);
				// Returns null when Init fails, and the layer is not kept in the list.
				l = null;
			}
			
			return l;
		}

		private delegate UserLayer CreateUserLayerDelegate(IEntity entity);
		#endregion

		#region internal archive api
		private class ArchiveApiEx : IArchiveApi, IDisposable
		{
			private IArchiveControllerEx _controller;
			internal bool disposed;

			internal ArchiveApiEx(IArchiveControllerEx controller)
			{
				_controller = controller;
				// The subscription made here is removed in Dispose.
				_controller.CurrentArchiveTimeChanged += onCurrentArchiveTimeChanged;
			}

			public void Dispose()
			{
				if (_controller != null)
				{
					_controller.CurrentArchiveTimeChanged -= onCurrentArchiveTimeChanged;
				}
			}

			public event System.Action<DateTime> CurrentArchiveTimeChanged;
			private void onCurrentArchiveTimeChanged(long currentArchiveTime)
			{
				if (CurrentArchiveTimeChanged != null)
				{
					DateTime currentTime = TimeUtils.LongToDateTime(currentArchiveTime);
					CurrentArchiveTimeChanged(currentTime);
				}
			}

			public DateTime CurrentArchiveTime
			{
				get
				{
					var time = _controller.CurrentArchiveTime;
					// A negative controller time means there is no current time and is reported as
					// DateTime.MinValue.
					return time < 0 ? DateTime.MinValue : TimeUtils.LongToDateTime(time);
				}
				set { _controller.CurrentArchiveTime = TimeUtils.DateTimeToLong(value); }
			}

			public float CurrentPlaybackSpeed
			{
				// The disposed flag is never set by the code shown, so these guards depend on the
				// callers setting it.
				get { return disposed ? Single.MinValue : _controller.Speed; }
				set { if (!disposed) _controller.Speed = value; }
			}

			public bool CamerasSynchronized
			{
				get { return !disposed && _controller.Synchronized; }
				set { if (!disposed) _controller.Synchronized = value; }
			}

			public bool IsPlaying
			{
				get { return _controller.IsPlaying; }
			}

			public void Play()
			{
				if (disposed)
					return;
				_controller.StartPlayForward();
			}

			public void PlayBackwards()
			{
				if (disposed)
					return;
				_controller.StartPlayBackward();
			}

			public void SingleStep()
			{
				if (disposed)
					return;
				_controller.StepForward();
			}

			public void SingleStepBackwards()
			{
				if (disposed)
					return;
				_controller.StepBackward();
			}

			public void Pause()
			{
				if (disposed)
					return;
				_controller.Pause();
			}
		}

		/// <summary>
		/// interface implementation that encapsulates archive panel actions
		/// </summary>
		private class ArchiveApi : IArchiveApi
		{
			private Archive.ArchivePanel _panel;
			internal bool disposed;

			internal ArchiveApi(Archive.ArchivePanel panel)
			{
				_panel = panel;
			}

			public event System.Action<DateTime> CurrentArchiveTimeChanged;

			public DateTime CurrentArchiveTime
			{
				// This type never raises CurrentArchiveTimeChanged; the event is only there to
				// satisfy the interface.
				get { return disposed ? DateTime.MinValue : TimeUtils.LongToDateTime(_panel.Time); }
				set { if (!disposed) _panel.SetTimeFromExternal(TimeUtils.DateTimeToLong(value)); }
			}

			public float CurrentPlaybackSpeed
			{
				get { return disposed ? Single.MinValue : _panel.Speed; }
				set { if (!disposed) _panel.SetSpeedFromExternal(value); }
			}

			public bool CamerasSynchronized
			{
				get { return !disposed && _panel.Synchronized; }
				set { if (!disposed) _panel.SetSynchronizedFromExternal(value); }
			}

			public bool IsPlaying
			{
				get { return _panel.IsPlaying; }
			}

			public void Play()
			{
				if (disposed)
					return;
				_panel.SetPlayFromExternal();
			}

			public void PlayBackwards()
			{
				if (disposed)
					return;
				_panel.SetPlayBackwardsFromExternal();
			}

			public void SingleStep()
			{
				if (disposed)
					return;
				_panel.SingleStepForwardFromExternal();
			}

			public void SingleStepBackwards()
			{
				if (disposed)
					return;
				_panel.SingleStepBackwardFromExternal();
			}

			public void Pause()
			{
				if (disposed)
					return;
				_panel.SetPauseFromExternal();
			}
		}
		#endregion

		#region set form and video control to do callback to
		/// <summary>
		/// define the main form where synchronisation thread is switched to
		/// necessary for asynchronous video architecture, that uses windows handle and a synchronisation context to free memory in another thread
		/// </summary>
		public void SetMainForm(Control ctrl)
		{
			// All later marshalling uses this control. It must have a window handle on the UI
			// thread.
			Utilities.RegisterDelegates(new DefaultDelegateWrapper{Invoker = ctrl});
			_mainFormValid = true;
		}
		#endregion

		#region factory methods
		/// <summary>
		/// create a handler to retrieve single images from the archive
		/// </summary>
		/// <returns>single image archive handler</returns>
		public ISingleImageArchiveHandler CreateISingleImageArchiveHandler()
		{
			return ISingleImageHandlerFactory.CreateISingleImageArchiveHandler();
		}
		#endregion
	}
}
