/*
 * Holds shared constants for the core service proxies, plus a static ResourceManager that serves
 * localized strings. GetString first switches the calling thread's culture and UI culture to the
 * configured culture, if one is set. It then looks up the key in the shared manager, logging any
 * exception and returning an empty string in that case. CreateNewResourceManager swaps in a fresh
 * manager built from the current RES_NAME. The rest are blob type codes, retry timings, well-known
 * IDs and the names of requests.
 */
using log4net;
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using static SolneDor.IVS.Globals.Configuration;

namespace SolneDor.IVS.CoreServiceProxies
{
	/// <summary>
	/// Abstract, so it is never instantiated; members are used statically, and only derived classes
	/// can reach the protected logger.
	/// </summary>
	public abstract class Constants
	{
		private const string _class = "Constants";

		/// <summary>
		/// The logger is keyed to Constants, found by reflection when the type initializes.
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		//
		// the name of the resource file
		//
		public static string RES_NAME = typeof(Constants).Namespace + ".Resource1";
        
        /// <summary>
        /// Static initializers run in textual order, so this sees RES_NAME's initial value, e.g.
        /// "SolneDor.IVS.CoreServiceProxies.Resource1"; assigning RES_NAME later has no effect
        /// until CreateNewResourceManager runs.
        /// </summary>
        public static ResourceManager Resources = new ResourceManager(RES_NAME, typeof(Constants).Assembly);

        /// <summary>
        /// The old manager's cached resource sets are released before it is dropped, and the new
        /// manager reads RES_NAME at the time of the call.
        /// </summary>
        public static void CreateNewResourceManager() 
		{
			if (Resources != null) 
			{
				Resources.ReleaseAllResources();
				// Between this line and the next, Resources is null; a GetString running on
				// another thread then hits a NullReferenceException inside its try block, logs it
				// and returns an empty string.
				Resources = null;
			}
			Resources = new ResourceManager(RES_NAME, typeof(Constants).Assembly);
		}
		/// <summary>
		/// The culture change persists on the calling thread, so later formatting and lookups on
		/// that thread also use Conf.Culture. ResourceManager.GetString reads CurrentUICulture,
		/// which is why it is set before the lookup.
		/// </summary>
		public static string GetString(string key) 
		{
            if (Conf.Culture != null)
            {
                Thread.CurrentThread.CurrentCulture = Conf.Culture;
                Thread.CurrentThread.CurrentUICulture = Conf.Culture;
            }

			string result = "";

			try 
			{
				// A key missing from every culture makes ResourceManager.GetString return null
				// rather than throw, so callers can get null here. A null key throws
				// ArgumentNullException, which is caught and yields an empty string.
				result = Resources.GetString(key);
			}
			catch (Exception ex) 
			{
				_log.Error("[Constants.GetString] Could not get String for key [ " + key + " ]", ex);
			}
			return result;
		}

		/// <summary>
		/// Blob type codes fall in groups: image variants 100 to 102, sound 110, entity relation
		/// 120.
		/// </summary>
		public const long BLOB_TYPE_IMG = 100;
		public const long BLOB_TYPE_IMG_CACHED = 101;
		public const long BLOB_TYPE_IMG_USER_GENERATED = 102;
		public const long BLOB_TYPE_SOUND = 110;
		public const long BLOB_TYPE_ENT_RELATION = 120;
		public const long DEFAULT_IMG_BLOB_ID = 16;
        public const int DEFAULT_QUEUE_SIZE = 30;

        #region Connection handling

        internal const int MAX_RETRIES = 4;
		/// <summary>
		/// Both delays are in milliseconds: 2000 for the first wait, 30000 for the later ones.
		/// </summary>
		internal const int FIRST_RETRY = 2 * 1000;              // shorter first wait
		internal const int RETRY_INTERVAL = 30 * 1000;          // ms

        internal const int SLEEP = 15; // to avoid busy waiting
        #endregion

        #region Global IDs
        public const long ID_ADMIN_GROUP = 1020;
        public const long ID_ADMIN_USER = 1000;

        public const long EVENT_ID_BOUNDARY = 100000000000;
        #endregion

        #region Requests
        /// <summary>
        /// Each value is the request name itself; constant names and values do not always match,
        /// e.g. REQ_SETCONFIGMODE is "SetAdminMode" and REQ_IS_ACTIVE_DIRECTORY_ENABLED is
        /// "IsLDAPMode", so search by value when tracing a request.
        /// </summary>
        internal const string REQ_PING = "Ping";
        internal const string REQ_ANNOUNCE = "Announce";
        internal const string REQ_USEENCRYPTION = "IsSSLEnabled";
        internal const string REQ_BACKUP = "StartBackup";
        internal const string REQ_GETTICKET = "GetTicket";
        internal const string REQ_GETEVENTTICKET = "GetEventTicket";
        internal const string REQ_REGISTER = "Register";
        internal const string REQ_DEREGISTER = "Deregister";
        internal const string REQ_GETLICENSE = "GetLicense";
        internal const string REQ_GETINSTALLATIONINFO = "GetInstallationInfo";
        internal const string REQ_LOCATEENTITY = "LocateEntityByID";
        internal const string REQ_LOCATEENTITIESBYTYPE = "LocateEntitiesByType";
        internal const string REQ_TYPETREE = "GetTypeTree";
        internal const string REQ_SETCONFIGMODE = "SetAdminMode";
        internal const string REQ_SETENTITY = "SetEntity";
        internal const string REQ_SETSTATUS = "SetStatus";
        internal const string REQ_GETENTITY = "GetEntityByID";
        internal const string REQ_GETENTITIES = "GetEntitiesByIDList";
        internal const string REQ_GETENTITIESBYTYPE = "GetEntitiesAsList";
        internal const string REQ_GETENTITIESASTREE = "GetEntitiesAsTree";
        internal const string REQ_DELENTITY = "DeleteEntity";
        internal const string REQ_SETLOCATION = "SetTreeLocation";
        internal const string REQ_DELLOCATION = "DeleteTreeLocation";
        internal const string REQ_SETBLOB = "SetBlob";
        internal const string REQ_GETBLOB = "GetBlobByID";
        internal const string REQ_GETBLOBSBYTYPE = "GetBlobsByType";
        internal const string REQ_DELBLOB = "DeleteBlob";
        internal const string REQ_STARTDEVICE = "StartDevice";
        internal const string REQ_STOPDEVICE = "StopDevice";
        internal const string REQ_TESTMAIL = "SendTestMail";
        internal const string REQ_TESTSNMP = "SendTestTrap";
        internal const string REQ_GETVERSION = "GetVersion";
        internal const string REQ_GETCONTENT = "GetContentList";
        internal const string REQ_TRIGGERACTION = "TriggerAction";
        internal const string REQ_GETENCRYPTIONKEY = "GetEncryptionKey";
        internal const string REQ_GETMACHINEID = "GetMachineID";
        internal const string REQ_GETIMAGEVERSION = "GetImageVersion";
        internal const string REQ_GETDBESTIMATION = "GetDBEstimation";
        internal const string REQ_SETLICENSE = "SetLicense";
        internal const string REQ_IS_ENABLED = "IsEnabled";
        internal const string REQ_IS_EXPERT_MODE = "IsExpertMode";
        internal const string REQ_SET_EXPERT_MODE = "SetExpertMode";
        internal const string REQ_IS_ACTIVE_DIRECTORY_ENABLED = "IsLDAPMode";
        internal const string REQ_SET_ACTIVE_DIRECTORY_ENABLED = "SetLDAPMode";
        internal const string REQ_AUTH_USER = "IsAuthorized";
        /// <summary>
        /// REQ_GET_USER_RIGHTS below has the same value; editing one of them does not change the
        /// other.
        /// </summary>
        internal const string REQ_GET_RIGHT_TREES = "GetUserPermissionsAsTree";
        internal const string REQ_GET_USER_LIST = "GetUserList";
        internal const string REQ_GET_GROUP_LIST = "GetGroupList";
        internal const string REQ_DEL_USER = "DeleteUser";
        internal const string REQ_SET_USER = "SetUser";
        internal const string REQ_SET_PASS = "SetPassword";
        internal const string REQ_GET_USER = "GetUserInfo";
        internal const string REQ_GET_USER_RIGHTS = "GetUserPermissionsAsTree";
        internal const string REQ_DEL_GROUP = "DeleteGroup";
        internal const string REQ_SET_GROUP = "SetGroup";
        internal const string REQ_GET_GROUP = "GetGroupInfo";
        internal const string REQ_GET_GROUP_RIGHTS = "GetGroupPermissionsAsTree";
        internal const string REQ_ADD_USER_TO_GROUP = "SetUserToGroup";
        internal const string REQ_REMOVE_USER_FROM_GROUP = "DeleteUserFromGroup";
        internal const string REQ_ADD_RIGHT = "SetRightToGroupAndEntity";
        internal const string REQ_DEL_RIGHT = "DeleteRight";
        internal const string REQ_NOTIFY = "Notify";
        internal const string REQ_SUBSCRIBE = "Subscribe";
        internal const string REQ_DELETE = "DeleteEvents";
        internal const string REQ_QUERY = "GetEvents";
        internal const string REQ_QUERY_SINGLE = "GetEventSlices";
        internal const string REQ_COUNT = "GetCount";
        /// <summary>
        /// The value "DeliverTriggeredScenario" differs from the constant's name, as does
        /// REQ_TEST's "TestScenario".
        /// </summary>
        internal const string REQ_ALARMS = "DeliverTriggeredScenario";
        internal const string REQ_TEST = "TestScenario";
        #endregion
	}
}
