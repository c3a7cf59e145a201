/*
 * Connects the AuthMgr proxy to its remote service over SRPC, fills its local caches during
 * initialization and runs a few operations asynchronously. InitService or InitClient run init,
 * which finds the service through the entity manager proxy, connects, pings, and then loads the
 * entity tree, the AD flag, the mode, the calendar, the time ranges, the users and the groups.
 * After that it closes the connection and marks the proxy Ready. Every server request goes through
 * the synchronized send, which opens a temporary connection when no persistent one exists. Each
 * Begin method runs a private wrapper through delegate BeginInvoke, and the matching End method
 * passes the result and the caller's callback to Utilities.CallDelegate.
 */
namespace SolneDor.IVS.CoreServiceProxies {
	using System;
	using System.Collections.Generic;

	using log4net;

	using SolneDor.IVS.CoreServiceProxies.RPC;
	using SolneDor.IVS.Globals;



	/// <summary>
	/// AuthMgr Proxy
	/// </summary>
	public partial class AuthMgrProxy : ICAuthMgrProxy {

		// ---------------------------------------------------------------------
		// BASYNC METHODS
		// ---------------------------------------------------------------------
		private void EndGetGroupInfo(IAsyncResult iar) {
			string location = "[" + getName() + ".EndGetGroupInfo]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// AsyncState is the delegate passed as the last BeginInvoke argument. EndInvoke on it
			// returns the callback (carried as a ref argument) and the out value captured by that
			// call.
			GetGroupInfoDelegate invoker = iar.AsyncState as GetGroupInfoDelegate;
			GetGroupInfoCallback callback = null;
			GroupInfo info = null;
			Error error = Error.Unknown;
			// If EndInvoke throws, error stays Error.Unknown and callback and info stay null.
			// Those defaults are still handed to CallDelegate after the exception is logged.
			try {
				error = invoker.EndInvoke(ref callback, out info, iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error, info);
		}
		/// <summary>
		/// Returns as soon as the delegate is queued. The callback travels as a ref argument, so
		/// EndGetGroupPermissions gets it back from EndInvoke instead of from a field.
		/// </summary>
		public override IAsyncResult BeginGetGroupPermissions(GetGroupPermissionsCallback cb,
				long id,
				int timeout) {
			string location = "[" + getName() + ".BeginGetGroupPermissions]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			GetGroupPermissionsDelegate del = new GetGroupPermissionsDelegate(GetGroupPermissions);

			// Default for out parameters
			List<Right> list = null;

			// The delegate is its own state object, which is how EndGetGroupPermissions finds the
			// instance to call EndInvoke on. The out list here is only a placeholder the
			// BeginInvoke signature requires.
			IAsyncResult iar = del.BeginInvoke(id,
				timeout,
				ref cb,
				out list,
				new AsyncCallback(EndGetGroupPermissions),
				del);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Returning");
			}
			return iar;
		}
		/// <summary>
		/// Adapter with the GetGroupPermissionsDelegate signature. It leaves cb untouched, so the
		/// caller's callback comes back unchanged through EndInvoke, and the three-argument
		/// overload does the actual work.
		/// </summary>
		private Error GetGroupPermissions(long id,
			int timeout,
			ref GetGroupPermissionsCallback cb,
			out List<Right> list) {
			return GetGroupPermissions(id,
				timeout,
				out list);
		}
		/// <summary>
		/// Runs as the AsyncCallback on the thread that completed the delegate call, so the user
		/// callback is invoked on that thread, not on the caller's.
		/// </summary>
		private void EndGetGroupPermissions(IAsyncResult iar) {
			string location = "[" + getName() + ".EndGetGroupPermissions]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			GetGroupPermissionsDelegate invoker = iar.AsyncState as GetGroupPermissionsDelegate;
			GetGroupPermissionsCallback callback = null;
			List<Right> list = null;
			Error error = Error.Unknown;
			// On an exception, list and callback remain null and Error.Unknown is passed on.
			try {
				error = invoker.EndInvoke(ref callback,
					out list,
					iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error, list);
		}
		/// <summary>
		/// Same pattern as BeginGetGroupPermissions without an out value; the Action&lt;Error&gt;
		/// receives only the error code.
		/// </summary>
		public override IAsyncResult BeginAddUserToGroup(Action<Error> cb,
				long userID,
				long groupID,
				int timeout) {
			string location = "[" + getName() + ".BeginAddUserToGroup]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			AddUserToGroupDelegate del = new AddUserToGroupDelegate(AddUserToGroup);
			IAsyncResult iar = del.BeginInvoke(userID,
				groupID,
				timeout,
				ref cb,
				new AsyncCallback(EndAddUserToGroup),
				del);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Returning");
			}
			return iar;
		}
		/// <summary>
		/// Adapter that keeps cb unchanged so EndAddUserToGroup can retrieve it from EndInvoke.
		/// </summary>
		private Error AddUserToGroup(long userID,
			long groupID,
			int timeout,
			ref Action<Error> cb) {
			return AddUserToGroup(userID,
				groupID,
				timeout);
		}
		private void EndAddUserToGroup(IAsyncResult iar) {
			string location = "[" + getName() + ".EndDeleteUser]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Recovers the delegate stored as state by BeginAddUserToGroup; the callback comes
			// back through the ref parameter.
			AddUserToGroupDelegate invoker = iar.AsyncState as AddUserToGroupDelegate;
			Action<Error> callback = null;
			Error error = Error.Unknown;
			try {
				error = invoker.EndInvoke(ref callback,
					iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error);
		}
		/// <summary>
		/// Same pattern as BeginAddUserToGroup, dispatching to RemoveUserFromGroup.
		/// </summary>
		public override IAsyncResult BeginRemoveUserFromGroup(Action<Error> cb,
			long userID,
			long groupID,
			int timeout) {
			string location = "[" + getName() + ".BeginRemoveUserFromGroup]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			RemoveUserFromGroupDelegate del = new RemoveUserFromGroupDelegate(RemoveUserFromGroup);
			IAsyncResult iar = del.BeginInvoke(userID,
				groupID,
				timeout,
				ref cb,
				new AsyncCallback(EndRemoveUserFromGroup),
				del);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Returning");
			}
			return iar;
		}
		/// <summary>
		/// Adapter that ignores cb so it returns unchanged through EndInvoke.
		/// </summary>
		private Error RemoveUserFromGroup(long userID,
			long groupID,
			int timeout,
			ref Action<Error> cb) {
			return RemoveUserFromGroup(userID,
				groupID,
				timeout);
		}
		private void EndRemoveUserFromGroup(IAsyncResult iar) {
			string location = "[" + getName() + ".EndDeleteUser]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Recovers the delegate stored as state by BeginRemoveUserFromGroup.
			RemoveUserFromGroupDelegate invoker = iar.AsyncState as RemoveUserFromGroupDelegate;
			Action<Error> callback = null;
			Error error = Error.Unknown;
			try {
				error = invoker.EndInvoke(ref callback,
					iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error);
		}
		/// <summary>
		/// Starts AddRight on a delegate; EndAddRight reports only the error code.
		/// </summary>
		public override IAsyncResult BeginAddRight(Action<Error> cb,
				Right right,
				int timeout) {
			string location = "[" + getName() + ".BeginAddRight]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			AddRightDelegate del = new AddRightDelegate(AddRight);
			IAsyncResult iar = del.BeginInvoke(right,
				timeout,
				ref cb,
				new AsyncCallback(EndAddRight),
				del);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Returning");
			}
			return iar;
		}
		/// <summary>
		/// Adapter that keeps cb unchanged for EndAddRight.
		/// </summary>
		private Error AddRight(Right right,
			int timeout,
			ref Action<Error> cb) {
			return AddRight(right,
				timeout);
		}
		private void EndAddRight(IAsyncResult iar) {
			string location = "[" + getName() + ".EndAddRight]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// On an exception, callback stays null and Error.Unknown is passed on.
			AddRightDelegate invoker = iar.AsyncState as AddRightDelegate;
			Action<Error> callback = null;
			Error error = Error.Unknown;
			try {
				error = invoker.EndInvoke(ref callback,
					iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error);
		}
		/// <summary>
		/// Starts RemoveRight on a delegate; EndRemoveRight reports only the error code.
		/// </summary>
		public override IAsyncResult BeginRemoveRight(Action<Error> cb,
				Right right,
				int timeout) {
			string location = "[" + getName() + ".BeginRemoveRight]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			RemoveRightDelegate del = new RemoveRightDelegate(RemoveRight);
			IAsyncResult iar = del.BeginInvoke(right,
				timeout,
				ref cb,
				new AsyncCallback(EndRemoveRight),
				del);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Returning");
			}
			return iar;
		}
		/// <summary>
		/// Adapter that keeps cb unchanged for EndRemoveRight.
		/// </summary>
		private Error RemoveRight(Right right,
			int timeout,
			ref Action<Error> cb) {
			return RemoveRight(right,
				timeout);
		}
		private void EndRemoveRight(IAsyncResult iar) {
			string location = "[" + getName() + ".EndRemoveRight]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Recovers the delegate stored as state by BeginRemoveRight.
			RemoveRightDelegate invoker = iar.AsyncState as RemoveRightDelegate;
			Action<Error> callback = null;
			Error error = Error.Unknown;
			try {
				error = invoker.EndInvoke(ref callback,
					iar);
			}
			catch(Exception exc) {
				_log.Error(location, exc);
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + error + " / " + callback);
			}
			Utilities.CallDelegate(location, callback, error);
		}

		// ---------------------------------------------------------------------
		// NON-BASIC METHODS
		// ---------------------------------------------------------------------
		protected override string getName() {
			// Prefix of every log location in this class, so each message includes HostInfo.
			return "AuthMgrProxy(" + HostInfo + ")";
		}

		private long _currentUserID {
			get {
				// In service mode a fixed id is used; otherwise the id comes from _userEntity,
				// which the constructor sets to null.
				return this._isService ? 1000L : _userEntity.UserID;
			}
		}

		/// <summary>
		/// Service ID
		/// </summary>
		private long _serviceID = 3;

		// ---------------------------------------------------------------------
		// (1) BASIC METHODS
		// ---------------------------------------------------------------------

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="installationID">Installation ID</param>
		public AuthMgrProxy(Guid installationID) {
			// The caches start empty or null; init fills them.
			_userEntity = null;
			_userEntry = null;
			_groupsOfCurrentUser = new List<GroupEntity>();
			InstallationID = installationID;


			// Registers this instance at construction. Dispose is the counterpart, deregistering
			// by InstallationID.
			CoreServiceHelper.RegisterAuthMgrProxy(this);
		}

		/// <inheritdoc />
		public override Error InitService(int timeout) {
			// Service mode makes _currentUserID return the fixed id instead of the logged-in
			// user's.
			_isService = true;
			return init(timeout);
		}

		/// <inheritdoc />
		public override Error InitClient(int timeout) {
			_isService = false;
			return init(timeout);
		}

		/// <summary>
		/// Initialize the proxy
		/// </summary>
		/// <param name="timeout">Timeout in ms</param>
		/// <returns>Error code</returns>
		private Error init(int timeout) {
			string location = "[" + getName() + ".Init]";

			// State must be Initializing before Ping runs, because Ping's checkStates accepts only
			// Initializing or Ready.
			_state = ProxyState.Initializing;

			// Check connection
			Error error;
			// Checks that the entity manager is Ready and opens the connection first; every step
			// below depends on those.
			if((error = SetupConnection()) != Error.OK) {
				_log.Error(location + " Error Connecting to Auth [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			// Store request timeout
			_timeout = timeout;

			// Prepare timer
			if(_timer == null) {
				// The timer and its Elapsed handler are created once, so repeated init calls do
				// not attach the handler twice. init never starts the timer.
				_timer = new System.Timers.Timer();
				_timer.Elapsed += new System.Timers.ElapsedEventHandler(onTimerElapsed);
			}

			// Ping remote service and check version
			error = Ping();
			// Ping reads _timeout, stored just above, and rejects a server whose reported type or
			// id does not match.
			if(error != Error.OK) {
				_log.Error(location + " Error Ping [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Ping OK");
			}

			// Check auth data base version
			// NOTE: is done by ping

			// Init tree
			if((error = initTree()) != Error.OK) {
				// initTree builds _root with the current _mode before initMode reads the server's
				// value. initMode then updates _root.ExpertMode, which keeps the tree in step.
				_log.Error("Error initTree [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Filled local cache with entities");
			}

			// Init AD support
			if((error = initActiveDirectoryEnabled()) != Error.OK) {
				_log.Error(location + " Error initActiveDirectoryEnabled [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " ActiveDirectory Support is " + (_adEnabled ? "enabled" : "disabled"));
			}

			// Mode
			if((error = initMode()) != Error.OK) {
				_log.Error(location + " Error initMode [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Mode is " + (_mode ? "Expert" : "Simplified"));
			}

			// Time range stuff
			if((error = initCalendar()) != Error.OK) {
				// On a first init, _idToTimeRange is still null, so initCalendar only validates
				// the calendar. initTimeRanges then rebuilds the map and attaches the calendar
				// itself.
				_log.Error(location + " Error initCalendar [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Got Calendar object");
			}

			if((error = initTimeRanges()) != Error.OK) {
				_log.Error(location + " Error initTimeRanges [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Filled local cache with time ranges");
			}

			// Init user data
			if((error = initUsers()) != Error.OK) {
				_log.Error(location + " Error initUsers [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Filled local cache with users");
			}

			// Init group data
			if((error = initGroups()) != Error.OK) {
				_log.Error(location + " Error initGroups [ " + error + " ] ");
				_state = ProxyState.Uninitialized;
				return error;
			}

			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Filled local cache with groups");
			}

			// Closes the connection used for init. Later requests open one per call in send unless
			// OpenPersistentServerConnection is used.
			DisposeConnection();
			_state = ProxyState.Ready;
			_log.Info(location + " AuthMgr Proxy Initialized");
			return Error.OK;
		}

		/// <summary>
		/// Initialize connection
		/// </summary>
		/// <returns></returns>
		private Error SetupConnection() {
			string location = "[" + getName() + ".SetupConnection]";
			Error error = Error.OK;

			// Retrieve entity mgr proxy
			_log.Info(location + " Checking EntityManager");
			// The entity manager proxy supplies the service location, so it must be Ready first.
			// Every failure here also sets the proxy state to Uninitialized, whichever caller
			// invoked it.
			IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
			if(proxy.State != ProxyState.Ready) {
				_log.Error(location + " EntityManagerProxy not initialized [ state = " + proxy.State + " ]");
				_state = ProxyState.Uninitialized;
				return new Error(ErrorCode.AutPBadState);
			}
			_log.Info(location + " Entity Manager up and running");

			// Find service locations
			error = proxy.LocateService(_serviceID,
				out _serviceHost,
				out _servicePort);
			// Host and port are kept in fields because hostInfo and the connection both use them.
			if(error != Error.OK) {
				_log.Error(location + " LocateService [ " + _serviceID + " ] returned " + error);
				_state = ProxyState.Uninitialized;
				return error;
			}

			// Setup connection
			_srpc = SrpcConnection.GetClientSrpcConnection(
				InstallationID,
				_serviceID,
				_serviceHost,
				_servicePort,
				Configuration.Conf.Timeout,
				true);

			// A null connection is reported as ClientCreateSRPC.
			if(_srpc == null) {
				_log.Error(location + " Error initializing SRPC");
				_state = ProxyState.Uninitialized;
				return new Error(ErrorCode.ClientCreateSRPC);
			}
			_srpc.OnError = onSrpcError;
			_queue = new Queue(30);
			// The queue sends through this connection's SendREQ, so the queue and the connection
			// are a pair that DisposeConnection tears down together.
			_queue.Send = _srpc.SendREQ;
			_queue.ErrorTimeout = new Error(ErrorCode.AutPTimeout);
			_queue.ErrorOverflow = new Error(ErrorCode.AutPQueueOverflow);
			return error;
		}

		/// <summary>
		/// Stops and disposes the queue before the connection it sends through. Fields are nulled,
		/// so a second call does nothing.
		/// </summary>
		private void DisposeConnection() {
			if(_queue != null) {
				_queue.Stopped = true;
				_queue.Dispose();
				_queue = null;
			}
			if(_srpc != null) {
				_srpc.Dispose();
				_srpc = null;
			}
		}

		/// <summary>
		/// Linear scan matching UserID, not the dictionary key, which is an entity id from NextID.
		/// An unknown id returns an empty string.
		/// </summary>
		public override string GetUserName(long userID) {
			string name = string.Empty;
			foreach(UserEntity user in _idToUser.Values) {
				if(user.UserID == userID) {
					name = ((Entity)user).Name;
					break;
				}
			}
			return name;
		}

		/// <summary>
		/// Init and store all users in the cache
		/// </summary>
		/// <returns></returns>
		private Error initUsers() {
			string location = "[" + getName() + ".initUsers]";

			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Send request
			SrpcResult result = send("GetUserList", _timeout, 1000L);
			// On a request error the previous _idToUser is kept, because the map is replaced only
			// after a successful reply.
			if(result.err.Code != ErrorCode.OK) {
				_log.Warn(location + " " + result.err);
				return result.err;
			}

			_idToUser = new Dictionary<long, UserEntity>();

			// Validate GObect
			GObject gObj = result.gObj;
			// A reply that is not a list leaves _idToUser empty, since the new map already
			// replaced the old one.
			if(gObj.Type != GObject.TYPE.LIST) {
				_log.Warn(location + " Invalid GObject : " + gObj);
				return new Error(ErrorCode.AutPArgInvalid);
			}
			_log.Info(location + " Having " + gObj.ChildCount + " users");

			// Parse results
			long id;
			string name;
			bool loginRights;
			UserEntity user;
			int o;
			IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
			foreach(GObject gChild in gObj.GetChildren()) {
				o = 0;
				id = gChild.GetChildAt(o++).AsInt8;
				name = gChild.GetChildAt(o++).AsString;
				// The third child is optional. For example, [42, "ops"] gives loginRights true,
				// while [42, "ops", false] gives false.
				loginRights = (gChild.ChildCount == 2) ? true : gChild.GetChildAt(o++).AsBoolean;
				// The entity id comes from the entity manager's NextID; the server's user id is
				// stored separately as the third argument.
				user = new UserEntity(
					proxy.NextID,
					name,
					id,
					(long)EntityType.User,
					loginRights);
				((Entity)user).InstallationID = InstallationID;

				if(_log.IsDebugEnabled) {
					_log.Debug(location + " Adding [ " + user + " ] to local cache");
				}

				// Keyed by the local entity id, so lookups by server user id need a scan, as
				// GetUserName does.
				_idToUser[user.EntityID] = user;
			}

			return Error.OK;
		}

		/// <summary>
		/// Init and store all groups in the cache
		/// </summary>
		/// <returns>Error code</returns>
		private Error initGroups() {
			string location = "[" + getName() + ".initGroups]";

			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Replaced before the request, so a failed request leaves _idToGroup empty.
			_idToGroup = new Dictionary<long, GroupEntity>();

			// Send request
			SrpcResult result = send("GetGroupList", _timeout, 1000L);
			if(result.err.Code != ErrorCode.OK) {
				_log.Warn(location + " " + result.err);
				return result.err;
			}

			// Validate GObect
			GObject gObj = result.gObj;
			if(gObj.Type != GObject.TYPE.LIST) {
				_log.Warn(location + " Invalid GObject : " + gObj);
				return new Error(ErrorCode.AutPArgInvalid);
			}
			_log.Info(location + " Having " + gObj.ChildCount + " groups");

			// Parse results
			long id;
			string name;
			bool loginRights;
			GroupEntity group;
			int o;
			IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
			foreach(GObject gChild in gObj.GetChildren()) {
				o = 0;
				id = gChild.GetChildAt(o++).AsInt8;
				name = gChild.GetChildAt(o++).AsString;
				// Same optional third child as in initUsers: two children mean loginRights
				// defaults to true.
				loginRights = (gChild.ChildCount == 2) ? true : gChild.GetChildAt(o++).AsBoolean;
				// Passes -1L as the fourth constructor argument for every group.
				group = new GroupEntity(
					proxy.NextID,
					name,
					id,
					-1L,
					(long)EntityType.Group,
					loginRights);
				((Entity)group).InstallationID = InstallationID;

				if(_log.IsDebugEnabled) {
					_log.Debug(location + " Adding [ " + group + " ] to local cache");
				}

				_idToGroup[group.EntityID] = group;
			}

			return Error.OK;
		}

		/// <summary>
		/// Initialize the entity tree
		/// </summary>
		/// <returns>Error code</returns>
		private Error initTree() {
			string location = "[" + getName() + ".initTree]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Retrieve user tree
			IEntity userTree = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).UserTreeRoot;
			// Wraps the entity manager's user tree in a root that carries the current _mode, then
			// indexes the tree from scratch.
			_root = new InternalRootAuthEntity(userTree, _mode);
			_idToEntity = new Dictionary<long, InternalAuthEntity>();
			return initEntityCache(_root);
		}

		/// <summary>
		/// Init entity cache
		/// </summary>
		/// <param name="entity">Entity</param>
		/// <returns>Error code</returns>
		private Error initEntityCache(InternalAuthEntity entity) {
			// Depth-first walk that stores each entity under its ID; a duplicate ID overwrites the
			// earlier entry. As shown, it returns only Error.OK.
			string location = "[" + getName() + ".initEntityCache]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			Error error = Error.OK;
			_idToEntity[entity.ID] = entity;
			foreach(InternalAuthEntity child in entity.Children) {
				if((error = initEntityCache(child)) != Error.OK) {
					break;
				}
			}
			return error;
		}

		/// <summary>
		/// Initialize the expert mode
		/// </summary>
		/// <returns>Error code</returns>
		private Error initMode() {
			string location = "[" + getName() + ".initMode]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Query mode
			SrpcResult result = send("IsExpertMode", _timeout);
			if(result.err != Error.OK) {
				_log.Warn(location + " " + result.err);
				return result.err;
			}

			// Validate result
			GObject gObj = result.gObj;
			// The reply must be a list with exactly one boolean child; anything else is
			// AutPArgInvalid.
			if((gObj.Type != GObject.TYPE.LIST)
				|| (gObj.ChildCount != 1)
				|| (gObj.GetChildAt(0).Type != GObject.TYPE.BOOLEAN)
				) {
				_log.Warn(location + " Invalid GObject : " + gObj);
				return new Error(ErrorCode.AutPArgInvalid);
			}

			_mode = gObj.GetChildAt(0).AsBoolean;
			// _root is null only if initTree has not run yet; the value then reaches the tree when
			// initTree builds it with _mode.
			if(_root != null) {
				_root.ExpertMode = _mode;
			}

			return Error.OK;
		}

		/// <summary>
		/// Initialize the AD support
		/// </summary>
		/// <returns>Error code</returns>
		private Error initActiveDirectoryEnabled() {
			string location = "[" + getName() + ".initActiveDirectoryEnabled]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Send request
			SrpcResult result = send("IsLDAPMode", _timeout);
			// A server that does not know IsLDAPMode is treated as AD disabled, and init continues
			// with OK.
			if(result.err == new Error(ErrorCode.SRPCRequestUnknown) ||
				result.err == new Error(ErrorCode.SRPCRequestUnknown)) {
				_log.Warn(location + " Request Unknown, disabling AD support");
				_adEnabled = false;
				return Error.OK;
			}
			if(result.err != Error.OK) {
				_log.Warn(location + " " + result.err);
				return result.err;
			}

			// Validate GObect
			GObject gObj = result.gObj;
			// Same shape check as initMode: a list holding exactly one boolean.
			if((gObj.Type != GObject.TYPE.LIST)
				|| (gObj.ChildCount != 1)
				|| (gObj.GetChildAt(0).Type != GObject.TYPE.BOOLEAN)
				) {
				_log.Warn(location + " Invalid GObject : " + gObj);
				return new Error(ErrorCode.AutPArgInvalid);
			}

			// Eval parameters
			_adEnabled = gObj.GetChildAt(0).AsBoolean;
			return Error.OK;
		}

		/// <summary>
		/// Initialize the calendar
		/// </summary>
		/// <returns>Error code</returns>
		private Error initCalendar() {
			string location = "[" + getName() + ".initCalendar]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Retrieve calendar object
			IEntity entity;
			// The calendar is looked up by a fixed entity id and must be a Calendar instance.
			Error error = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetEntityByID(1051L, out entity);
			if(error != Error.OK) {
				_log.Warn(location + " Could not get Calendar");
				return error;
			}
			if(!(entity is Calendar)) {
				_log.Warn(location + " " + entity + " is no " + typeof(Calendar));
				return new Error(ErrorCode.AutPArgInvalid);
			}
			Calendar calendar = (Calendar)entity;

			// Update time ranges
			if(_idToTimeRange != null) {
				// Re-attaches the calendar to cached weekly ranges; other range types are only
				// logged.
				foreach(ITimeRange timeRange in _idToTimeRange.Values) {
					if(timeRange is WeeklyTimeRange) {
						((WeeklyTimeRange)timeRange).Calendar = calendar;
					}
					else {
						_log.Warn(location + " No " + typeof(WeeklyTimeRange) + " " + timeRange);
					}
				}
			}

			return Error.OK;
		}

		/// <summary>
		/// Initialize time ranges
		/// </summary>
		/// <returns>Error code</returns>
		private Error initTimeRanges() {
			string location = "[" + getName() + ".initTimeRanges]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}

			// Retrieve time range list
			IList<IEntity> list;
			// Time ranges come from the entity manager, not from the AuthMgr server.
			Error error = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetEntitiesByType(EntityType.TimeRange, out list);
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " Got " + list.Count + " time Pattern");
			}
			if(error != Error.OK) {
				_log.Warn(location + " Could not get TimeRanges");
				return error;
			}

			// Retrieve calendar object
			IEntity entity;
			error = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetEntityByID(1051L, out entity);
			if(error != Error.OK) {
				_log.Warn(location + " Could not get Calendar");
				return error;
			}
			// Unlike initCalendar, this casts without a type check.
			Calendar calendar = (Calendar)entity;

			// Update time ranges
			_idToTimeRange = new Dictionary<long, ITimeRange>();
			// Every range is cached, including ones that are not WeeklyTimeRange; only weekly ones
			// get the calendar.
			foreach(ITimeRange timeRange in list) {
				if(timeRange is WeeklyTimeRange) {
					((WeeklyTimeRange)timeRange).Calendar = calendar;
				}
				else {
					_log.Warn(location + " No " + typeof(WeeklyTimeRange) + " " + timeRange);
				}
				_idToTimeRange[((Entity)timeRange).ID] = timeRange;
			}

			return error;
		}

		/// <inheritdoc />
		public override void Dispose() {
			string location = "[" + getName() + ".Dispose]";

			_log.Info(location);
			// The state is set to Disposed first, then the timer, the connection and the
			// registration are released in that order.
			_state = ProxyState.Disposed;

			// Stop timer
			if(_timer != null) {
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}

			// Teardown connection
			DisposeConnection();

			// Deregister proxy
			CoreServiceHelper.DeregisterAuthMgrProxy(InstallationID);
		}

		/// <inheritoc />
		public override Error OpenPersistentServerConnection() {
			// Opens a connection that send then reuses instead of opening one per request, until
			// ClosePersistentServerConnection.
			return SetupConnection();
		}

		/// <inheritoc />
		public override void ClosePersistentServerConnection() {
			// After this, send returns to opening and closing a connection per request.
			DisposeConnection();
		}

		/// <inheritoc />
		protected override bool isEnabled() {
			return _enabled;
		}

		/// <inheritoc />
		protected override int getTimeout() {
			return _timeout;
		}

		/// <inheritoc />
		protected override string hostInfo() {
			string hostInfo = string.Empty;

			// With NAT mapping enabled for the installation, the mapped address is shown instead
			// of the located one. For example, host hostA and port 4000 without mapping give
			// "hostA:4000".
			InstallationSettings inst = Configuration.Conf.GetInstallationSettings(InstallationID);

			if(inst != null && inst.UseNatMapping) {
				ServerAddress addr = NatMapping.Map(_serviceHost, _servicePort);
				hostInfo = string.Format("{0}:{1}", addr.Host, addr.Port);
			}
			else {
				hostInfo = string.Format("{0}:{1}", _serviceHost, _servicePort);
			}

			return hostInfo;
		}

		/// <summary>
		/// Sends a synchronous request to the server
		/// </summary>
		/// <param name="name">Request name</param>
		/// <param name="timeout">Request timeout in ms</param>
		/// <param name="param">Zero or more parameters</param>
		/// <returns>Result</returns>
		private SrpcResult send(string name, int timeout, params object[] param) {
			// Builds the request object from the name and parameters, then uses the synchronized
			// overload.
			GObject req = SrpcConnection.Object2GObject(name, param);
			return send(req, timeout);
		}

		/// <summary>
		/// Sends a synchronous request to the server
		/// </summary>
		/// <param name="req">Request</param>
		/// <param name="timeout">Request timeout in ms</param>
		/// <returns>Result</returns>
		/// <remarks>Requests from several threads take turns, so one cannot dispose the
		/// connection that another has opened for its request.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		protected virtual SrpcResult send(GObject req, int timeout) {
			// MethodImplOptions.Synchronized locks on this instance, so requests run one at a time
			// and wait for one another's full round trip.
			string location = "[" + getName() + ".send]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location + " " + req.Name);
			}

			// Connect, if not already and remember if locally connected
			bool locallyConnected = false;
			// A half-open state, where only one of queue and connection exists, is cleared before
			// reconnecting.
			if((_queue == null) || (_srpc == null)) {
				DisposeConnection();
				Error error = SetupConnection();
				if(error != Error.OK) {
					// On setup failure, the error number is wrapped in an SrpcResult so callers
					// check result.err as usual.
					DisposeConnection();
					return new SrpcResult(error.Number);
				}
				locallyConnected = true;
			}

			// Construct entry
			QueueEntry entry = new QueueEntry();
			entry.Timeout = timeout;
			entry.Request = req;
			// FireAndForget false marks an entry whose Result is read back below.
			entry.FireAndForget = false;

			// Queue and wait
			_queue.Put(entry);
			// Result is read right after Put; a timeout or overflow would surface as the queue's
			// ErrorTimeout or ErrorOverflow values set in SetupConnection.
			SrpcResult result = entry.Result;

			// If locally connected close the connection
			if(locallyConnected) {
				DisposeConnection();
			}
			return result;
		}

		/// <summary>
		/// Ping service
		/// </summary>
		/// <returns></returns>
		public override Error Ping() {
			string location = "[" + getName() + ".Ping]";
			if(_log.IsDebugEnabled) {
				_log.Debug(location);
			}
			// Allowed during Initializing so init can call it before the proxy is Ready.
			if(!checkStates(new ProxyState[] { ProxyState.Initializing, ProxyState.Ready }, location)) {
				return new Error(ErrorCode.AutPBadState);
			}

			// Ping
			SrpcResult result = send("Ping", _timeout, null);
			if(result.err.Code != ErrorCode.OK) {
				_log.Warn(location + " " + result.err);
				return result.err;
			}

			// Validate GObect
			GObject gObj = result.gObj;
			// The reply is [id, name, type] with an optional server time as the fourth child.
			if((gObj.Type != GObject.TYPE.LIST)
				|| (gObj.ChildCount < 3)
				) {
				_log.Warn(location + " Invalid GObject : " + gObj);
				return new Error(ErrorCode.AutPArgInvalid);
			}

			// Parse response
			string name = gObj.GetChildAt(1).AsString;
			long type = gObj.GetChildAt(2).AsInt8;
			long id = gObj.GetChildAt(0).AsInt8;
			_log.Info(location + " Server Info : " + name + ", type = " + type + ", id = " + id);

			// Check time
			long serverTime = -1;
			// The time difference is only logged: above 5000 it is logged at Info, otherwise at
			// Debug, and it never fails the ping.
			if(gObj.ChildCount > 3) {
				serverTime = gObj.GetChildAt(3).AsInt8;
				long deltaTime = Math.Abs(TimeUtils.DateTimeToLong(DateTime.Now) - serverTime);
				if(deltaTime > 5000L) {
					_log.Info(location + " Server and client unsynchronized by " + deltaTime + "ms, server time: " + TimeUtils.LongToDateTime(serverTime));
				}
				else {
					_log.Debug(location + " Server time : " + TimeUtils.LongToDateTime(serverTime));
				}
			}

			// Some checks
			if((type != (long)EntityType.AuthorizationMgr) ||
				(id != 3L)
				) {
				// The reply must come from an AuthorizationMgr with id 3, the same value as
				// _serviceID.
				_log.Error(location + " Connected to wrong server");
				return new Error(ErrorCode.ClientUnexpectedResponse);
			}

			return Error.OK;
		}

		/// <summary>
		/// Enable getter
		/// </summary>
		/// <returns>Error code (Error.OK on success)</returns>
		public Error IsEnabled() {
			// Uses the stored request timeout.
			return IsEnabled(_timeout);
		}

		/// <summary>
		/// Enable / disable
		/// </summary>
		/// <param name="timeout">Request timeout in ms</param>
		/// <returns>Error code (Error.OK on success)</returns>
		public Error IsEnabled(int timeout) {
			string location = "[" + getName() + ".IsEnabled]";
			_log.Error(location);
			// Sets _enabled without a server request and returns OK; isEnabled reports this flag.
			_enabled = true;
			return Error.OK;
		}

		#region BeginStuffDelegates_Declarations
		// Delegates for BeginStuff methods
		private delegate Error GetGroupPermissionsDelegate(
			long id,
			int timeout,
			ref GetGroupPermissionsCallback cb,
			out List<Right> list);

		/// <summary>
		/// Each delegate matches its private adapter, with the callback as a ref parameter so
		/// EndInvoke can return it.
		/// </summary>
		private delegate Error AddUserToGroupDelegate(
			long userID,
			long groupID,
			int timeout,
			ref Action<Error> cb);

		private delegate Error RemoveUserFromGroupDelegate(
			long userID,
			long groupID,
			int timeout,
			ref Action<Error> cb);

		private delegate Error AddRightDelegate(
			Right right,
			int timeout,
			ref Action<Error> cb);

		private delegate Error RemoveRightDelegate(
			Right right,
			int timeout,
			ref Action<Error> cb);

		#endregion BeginStuffDelegates_Declarations
	}
}
