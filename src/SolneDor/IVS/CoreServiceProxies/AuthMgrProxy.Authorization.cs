/*
 * Implements the authorization side of the auth-manager proxy. It switches expert and Active
 * Directory modes on the remote service through send, then raises an EntityMgr change event
 * through the entity manager proxy. It sets the current user either from a name and password
 * (SetUser → IsAuthorized → GetUserInfo → updateRights) or from the logged-on Active Directory
 * account (SetActiveDirectoryUser → setADGroups → updateADGroupRights). It answers group, user,
 * time-range and rights queries from the local caches _idToGroup, _idToUser, _idToTimeRange and
 * _idToEntity, and adds or deletes users remotely and notifies listeners. The login paths share
 * _userEntity, _userInfo and _adUsed, and most calls first require the proxy to be in
 * ProxyState.Ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies {
    public partial class AuthMgrProxy : ICAuthMgrProxy {
        //-------------------------------------------------
        // Methods
        //-------------------------------------------------

        //-------------------------------------------------
        // ICAuthMgrProxy
        //-------------------------------------------------
        #region ICAuthMgrProxy

        public override Error SetExpertMode(bool mode, int timeout)
        {
            // cn is the "[name.Method]" prefix put in front of every log message of the method;
            // the other methods build theirs the same way.
            string cn = "[" + getName() + ".SetExpertMode]";
            _log.Info(cn + " Mode " + (mode ? "Expert" : "Simplified"));
            // In service mode the change is refused with AutPBadState before anything is sent.
            if (_isService) {
                _log.Error(cn + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPBadState);
            }
            // If the requested mode is already set, nothing is sent and no change event is raised.
            if (mode == ExpertMode)
                return Error.OK;

            // The server receives the current user id and the flag; a server error is logged and
            // returned as is, and no event is raised.
            SrpcResult res = send("SetExpertMode", timeout, _currentUserID, mode);
            if (res.err != Error.OK) {
                _log.Warn(cn + " " + res.err);
                return res.err;
            }
            // Only after the server accepted the change is an EntityChangedArgs of type
            // ModificationChange for EntityType.EntityMgr published. The manager is cast to the
            // concrete EntityMgrProxy, whose notify call sends it.
            EntityMgrProxy entityMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            // The event id comes from the entity manager's NextID, the time from the local clock,
            // and the third argument is -1.
            EntityChangedArgs args = new EntityChangedArgs(entityMgr.NextID, (long)EntityChangedArgs.EChangeType.ModificationChange, (long)-1, System.DateTime.Now, EntityType.EntityMgr);
            args.InstallationID = InstallationID;
            entityMgr.notify(args);
            return Error.OK;
        }

        /// <summary>
        /// Follows the same steps as SetExpertMode (service-mode refusal, no-op when unchanged,
        /// change event on success), but sends the remote command "SetLDAPMode".
        /// </summary>
        public override Error SetActiveDirectoryEnabled(bool enabled, int timeout)
        {
            string cn = "[" + getName() + ".SetActiveDirectoryEnabled]";
            _log.Info(cn + " ActiveDirectory " + (enabled ? "enabled" : "disabled"));
            if (_isService) {
                _log.Error(cn + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPBadState);
            }
            if (enabled == ActiveDirectoryEnabled)
                return Error.OK;

            SrpcResult res = send("SetLDAPMode", timeout, _currentUserID, enabled);
            if (res.err != Error.OK) {
                _log.Warn(cn + " " + res.err);
                return res.err;
            }
            EntityMgrProxy entityMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            EntityChangedArgs args = new EntityChangedArgs(entityMgr.NextID, (long)EntityChangedArgs.EChangeType.ModificationChange, (long)-1, System.DateTime.Now, EntityType.EntityMgr);
            args.InstallationID = InstallationID;
            entityMgr.notify(args);
            return Error.OK;
        }

        /// <summary>
        /// SetActiveDirectoryUser sets this to the AD account name, and SetUser clears it to an
        /// empty string.
        /// </summary>
        public override string ActiveDirectoryUsername { get; protected set; }

        /// <summary>
        /// Makes the account currently logged on to Active Directory the proxy's user. It builds a
        /// new _userEntity and _userInfo, fills in the AD name, reads the user's AD groups and maps
        /// them onto enabled local groups through setADGroups. It returns the first error met.
        /// </summary>
        public override Error SetActiveDirectoryUser(int timeout)
        {
            string cn = "[" + getName() + ".SetActiveDirectoryUser]";
            _log.Info(cn);
            var err = Error.OK;
            // The error returned by IsActiveDirectoryAvailable is only tested; the caller always
            // gets AutPADUnavailable instead.
            if ((err = ActiveDirectory.IsActiveDirectoryAvailable()) != Error.OK) {
                _log.Warn(cn + " Active Directory not enabled");
                return new Error(ErrorCode.AutPADUnavailable);
            }

            // _userEntity and _userInfo are replaced before any AD lookup. If a later step fails,
            // they keep the name "[ActiveDirectoryUser]" and UserID 1000.
            _userEntity = new UserEntity();
            // The entity ID is a fresh id from the entity manager, not the ID of a cached user.
            _userEntity.ID = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextID;
            _userEntity.InstallationID = InstallationID;
            _userEntity.Name = "[ActiveDirectoryUser]";
            _userEntity.UserID = 1000;

            _userInfo = new UserInfo();
            _userInfo.ID = _userEntity.UserID;
            _userInfo.Name = _userEntity.Name;
            _userInfo.AllowPasswordChange = true;

            // GetCurrentUser fills the _userEntry field, which GetUserGroups below needs.
            if ((err = ActiveDirectory.GetCurrentUser(out _userEntry)) != Error.OK) {
                _log.Warn(cn + " GetCurrentUser : " + err);
                return err;
            }
            _log.Info(cn + " GetCurrentUser : " + _userEntry.Name);

            // The real AD name replaces the placeholder in the entity, in the info and in
            // ActiveDirectoryUsername, so all three match.
            _userEntity.Name = _userEntry.Name;
            _userInfo.Name = _userEntity.Name;
            ActiveDirectoryUsername = _userEntity.Name;

            string[] groups;
            if ((err = ActiveDirectory.GetUserGroups(_userEntry, out groups)) != Error.OK) {
                _log.Warn(cn + " GetUserGroups : " + err);
                return err;
            }
            _log.Info(cn + " GetUserGroups : " + groups.Length + " groups");
            // An empty group list stops here with AutPADNoGroups, because no local group could
            // match it.
            if (groups.Length == 0) {
                _log.Warn(cn + " User is in no groups");
                return new Error(ErrorCode.AutPADNoGroups);
            }

            // When mapping fails, the AD groups and every local group with its enabled state are
            // logged so the mismatch can be seen. The error is still returned through err below.
            if ((err = setADGroups(groups)) != Error.OK) {
                _log.Warn(cn + " User Name : " + _userEntity.Name);
                foreach (string group in groups)
                    _log.Warn(cn + " Member Of AD Group     : " + group);
                foreach (GroupEntity entity in _idToGroup.Values)
                    _log.Warn(cn + " Available SolneDor Group : " + entity.Name + (entity.Enabled ? "" : "[disabled]"));
            }
            // err is OK here only if setADGroups succeeded.
            return err;
        }

        /// <summary>Adopt the active directory groups in the IVS groups and receive the intersection of IVS and active directory groups</summary>
        /// <param name="names">The available groups in the active directory group</param>
        /// <returns>The error state</returns>
        private Error setADGroups(string[] names)
        {
            // Keeps the enabled local groups whose names appear in the AD list, adds them to
            // _userInfo.Groups and applies their rights. _adUsed is set only when all of this
            // succeeds.
            string cn = "[" + getName() + ".setADGroups]";
            _log.Info(cn);
            Error err = Error.OK;
            List<long> list = new List<long>();
            // The multi-line dump of both group lists is only built when info logging is on, so
            // the string work is skipped otherwise.
            if (_log.IsInfoEnabled) {
                StringBuilder builder = new StringBuilder();
                builder.Append("AD Groups : ");
                builder.Append(Environment.NewLine);
                foreach (string name in names) {
                    builder.Append("   " + name);
                    builder.Append(Environment.NewLine);
                }
                builder.Append("SolneDor Groups : ");
                builder.Append(Environment.NewLine);
                foreach (GroupEntity entity in _idToGroup.Values) {
                    builder.Append("   " + entity.Name + " [ " + entity.GroupID + " ] " + (entity.Enabled ? "enabled" : "disabled"));
                    builder.Append(Environment.NewLine);
                }
                _log.Info(cn + Environment.NewLine + builder.ToString());
            }
            // Each local group is compared with each AD name by exact, case-sensitive string
            // equality, and disabled groups never match. The break adds a local group at most once
            // even if the AD list repeats its name. Example: AD names {"Operators","Guests"} and
            // local groups Operators (enabled, GroupID 3) and Guests (disabled) give list [3].
            foreach (GroupEntity  entity in _idToGroup.Values) { // For each local group
                for (int i = 0; i < names.Length; ++i) { // For each active directory group
                    if (names[i].Equals(entity.Name) && entity.Enabled) { // If the group exists and is enabled then add the group to the list
                        _userInfo.Groups.Add(entity);
                        // The list collects GroupID values, not the dictionary keys of _idToGroup.
                        list.Add(entity.GroupID);
                        break;
                    }
                }
            }
            // If no group matches, the result is AutPADNoLocalGroups, and _adUsed and the rights
            // are not updated. _userInfo.Groups may still hold nothing new.
            if (list.Count == 0) { // If the list is empty
                _log.Warn(cn + " No matching local group");
                return new Error(ErrorCode.AutPADNoLocalGroups);
            }
            // Rights are derived from the matched GroupIDs, and an error from that step is
            // returned unchanged.
            if ((err = updateADGroupRights(list.ToArray())) != Error.OK) { // Update the rights of the new users
                _log.Info(cn + " " + err);
                return err;
            }
            // _adUsed is set only after updateADGroupRights succeeds.
            _adUsed = true;
            _log.Info(cn + " Updated rights");
            return Error.OK;
        }

        /// <summary>
        /// This function tets a user and if it is ok, the user will be used for further requests
        /// </summary>
        /// <param name="user">The user's name</param>
        /// <param name="pass">The user's password or the user's pass1 if it is the user pass1 and pass2</param>
        /// <param name="pass2">The user's pass2, null if not used</param>
        /// <param name="timeout"></param>
        /// <returns>The error state</returns>
        public override Error SetUser(string user, string pass, string pass2, int timeout)
        {
            // An empty pass2 is turned into null, so it counts as a one-password login. Example:
            // pass2 "" gives the log "one password" and sends no second hash.
            if (pass2 != null && pass2 == string.Empty) {
                pass2 = null;
            }

            string cn = "[" + getName() + ".SetUser]";
            _log.Info(cn + " User [ " + user + " ] with " + (pass2 == null ? "one password" : "two passwords"));
            // The proxy must be in ProxyState.Ready or the call ends with AutPBadState before any
            // connection is opened.
            if (!checkStates(new ProxyState[] { ProxyState.Ready, ProxyState.Ready }, cn))
                return new Error(ErrorCode.AutPBadState);

            // SetupConnection opens the connection that the following calls use. Every exit after
            // this point, success included, calls DisposeConnection.
            Error err = SetupConnection();
            if (err != Error.OK) {
                DisposeConnection();
                _log.Info(cn + " Error creating connection " + err);
                return err;
            }

            // The AD name is cleared so that a password login does not keep the name of an earlier
            // AD login.
            ActiveDirectoryUsername = string.Empty;

            UserEntity userEntity = null;
            // Authentication goes through the IAuthMgrProxy interface view of this object. On
            // failure _userEntity and _userInfo keep their previous values.
            if ((err = ((IAuthMgrProxy)this).IsAuthorized(user, pass, pass2, timeout, out userEntity)) != Error.OK) {
                DisposeConnection();
                _log.Info(cn + " IsAuthorized " + err);
                return err;
            }
            // _userEntity is replaced only after the server accepted the credentials. _userInfo is
            // written by GetUserInfo through its out parameter.
            _userEntity = userEntity;
            _log.Info(cn + " Authorized user [ " + _userEntity + " ]");

            if ((err = GetUserInfo(_userEntity.UserID, out _userInfo)) != Error.OK) {
                DisposeConnection();
                _log.Info(cn + " GetUserInfo " + err);
                return err;
            }
            _log.Info(cn + " got UserInfo user [ " + _userInfo + " ]");

            // _adUsed is cleared before the rights are recomputed, so those rights belong to the
            // password path and not to the AD groups.
            _adUsed = false;
            if ((err = updateRights()) != Error.OK) { // Update the rights of the new users
                DisposeConnection();
                _log.Info(cn + " " + err);
                return err;
            }
            _log.Info(cn + " Updated rights");
            DisposeConnection();
            return Error.OK;
        }

        /// <summary>
        /// Checks credentials with the server without changing the current user. Both passwords are
        /// hashed with Utilities.CreateMD5 and sent in an "IsAuthorized" list together with the
        /// user name. On success the out parameter is a new UserEntity built from the returned user
        /// id.
        /// </summary>
        public override Error IsAuthorized(string user, string pass, string pass2, int timeout, out UserEntity userEntity) {
            // userEntity is set to null first, so every failure path returns null through it.
            userEntity = null;

            if (pass2 != null && pass2 == string.Empty) {
                pass2 = null;
            }

            string cn = "[" + getName() + ".IsAuthorized]";

            if (_log.IsDebugEnabled)
                _log.Debug(cn + " User [ " + user + " ] with " + (pass2 == null ? "one password" : "two passwords"));
            if (!checkStates(new ProxyState[] { ProxyState.Ready, ProxyState.Ready }, cn))
                return new Error(ErrorCode.AutPBadState);

            // A null or empty password is rejected locally with AutWrongPassword, without
            // contacting the server.
            if (pass == null || pass == string.Empty) {
                _log.Warn(cn + " Empty Password");
                return new Error(ErrorCode.AutWrongPassword);
            }

            string md5pass = Utilities.CreateMD5(pass);
            string md5pass2 = pass2 == null ? null : Utilities.CreateMD5(pass2);

            GObject c = new GObject(GObject.TYPE.LIST, "IsAuthorized", false);
            c.AddChild(new GObject(user));
            c.AddChild(new GObject(md5pass));
            // A missing second password is sent as a GObject list named "pass2" instead of a
            // string, so the request always has three children.
            c.AddChild(md5pass2 == null ? new GObject(GObject.TYPE.LIST, "pass2", true) : new GObject(md5pass2));

            SrpcResult res = send(c, timeout);
            // The check compares the error code, not the Error object, and a server error is
            // returned unchanged.
            if (res.err.Code != ErrorCode.OK) {
                if (_log.IsDebugEnabled)
                    _log.Debug(cn + " " + res.err);
                return res.err;
            }
            GObject o = res.gObj;
            // The reply must be a list with exactly one child, which holds the user id. Example: a
            // list with child 42 gives UserID 42, while a list with zero or two children gives
            // AutPAnswerInvalid.
            if (o.Type != GObject.TYPE.LIST || o.ChildCount != 1) {
                _log.Warn(cn + " Invalid GObject : " + o.ToString());
                return new Error(ErrorCode.AutPAnswerInvalid);
            }
            userEntity = new UserEntity();
            userEntity.Name = user;
            userEntity.UserID = o.GetChildAt(0).AsInt8;
            userEntity.InstallationID = InstallationID;
            // When a cached user has the same UserID, its entity ID is reused so the result
            // matches cache entries. When none is found, or the proxy is not Ready, a fresh ID is
            // assigned instead.
            UserEntity entity = getUserEntityByUserID(userEntity.UserID);
            if (entity != null)
                userEntity.ID = entity.ID;
            else {
                _log.Warn(cn + " No UserEntity in local cache for " + userEntity);
                userEntity.ID = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextID;
            }
            _log.Debug(cn + " Authorized user [ " + userEntity + " ]");
            return Error.OK;
        }

        /// <summary>
        /// Same flow as IsAuthorized, but pass and pass2 are sent unchanged, without the CreateMD5
        /// step.
        /// </summary>
        public override Error IsAuthorizedWithMD5Pass(string user, string pass, string pass2, int timeout, out UserEntity userEntity)
        {
            userEntity = null;

            if (pass2 != null && pass2 == string.Empty) {
                pass2 = null;
            }

            string cn = "[" + getName() + ".IsAuthorized]";

            if (_log.IsDebugEnabled)
                _log.Debug(cn + " User [ " + user + " ] with " + (pass2 == null ? "one password" : "two passwords"));
            if (!checkStates(new ProxyState[] { ProxyState.Ready, ProxyState.Ready }, cn))
                return new Error(ErrorCode.AutPBadState);

            if (pass == null || pass == string.Empty) {
                _log.Warn(cn + " Empty Password");
                return new Error(ErrorCode.AutWrongPassword);
            }

            GObject c = new GObject(GObject.TYPE.LIST, "IsAuthorized", false);
            c.AddChild(new GObject(user));
            c.AddChild(new GObject(pass));
            c.AddChild(pass2 == null ? new GObject(GObject.TYPE.LIST, "pass2", true) : new GObject(pass2));

            SrpcResult res = send(c, timeout);
            if (res.err.Code != ErrorCode.OK) {
                if (_log.IsDebugEnabled)
                    _log.Debug(cn + " " + res.err);
                return res.err;
            }
            GObject o = res.gObj;
            if (o.Type != GObject.TYPE.LIST || o.ChildCount != 1) {
                _log.Warn(cn + " Invalid GObject : " + o.ToString());
                return new Error(ErrorCode.AutPAnswerInvalid);
            }
            userEntity = new UserEntity();
            userEntity.Name = user;
            userEntity.UserID = o.GetChildAt(0).AsInt8;
            userEntity.InstallationID = InstallationID;
            UserEntity entity = getUserEntityByUserID(userEntity.UserID);
            if (entity != null)
                userEntity.ID = entity.ID;
            else {
                _log.Warn(cn + " No UserEntity in local cache for " + userEntity);
                // In this variant the fresh ID comes from CoreServiceHelper.NextID instead of the
                // entity manager proxy's NextID.
                userEntity.ID = CoreServiceHelper.NextID(InstallationID);
            }
            _log.Debug(cn + " Authorized user [ " + userEntity + " ]");
            return Error.OK;
        }

        /// <summary>
        /// Authenticates the given credentials, loads that user's info and succeeds only if one of
        /// the user's groups has the ADMINISTRATORS GroupID. The proxy's current user is not
        /// changed.
        /// </summary>
        public override Error IsAdministrator(string user, string pass, string pass2, int timeout) {
            if (pass2 != null && pass2 == string.Empty) {
                pass2 = null;
            }

            string cn = "[" + getName() + ".IsAdministrator]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn + " User [ " + user + " ] with " + (pass2 == null ? "one password" : "two passwords"));
            // Unlike SetUser, this method does not open its own connection before IsAuthorized and
            // GetUserInfo.
            if (!checkState(ProxyState.Ready, cn))
                return new Error(ErrorCode.AutPBadState);

            if (pass == null || pass == string.Empty) {
                _log.Warn(cn + " Empty Password");
                return new Error(ErrorCode.AutWrongPassword);
            }

            Error err = Error.OK;
            UserEntity userEntity = null;
            // Authentication and lookup errors are passed back unchanged, so the caller can tell a
            // wrong password apart from missing rights.
            if ((err = ((IAuthMgrProxy)this).IsAuthorized(user, pass, pass2, timeout, out userEntity)) != Error.OK) {
                if (_log.IsDebugEnabled)
                    _log.Debug(cn + " " + err);
                return err;
            }

            UserInfo info = null;
            if ((err = GetUserInfo(userEntity.UserID, out info)) != Error.OK) {
                if (_log.IsDebugEnabled)
                    _log.Debug(cn + " " + err);
                return err;
            }
            // Admin status comes only from group membership. A user authenticated without the
            // ADMINISTRATORS group gets ClientInsufficientRights.
            foreach (GroupEntity entity in info.Groups) {
                if (entity.GroupID == (long)GroupEntity.IntStatus.ADMINISTRATORS) {
                    if (_log.IsDebugEnabled)
                        _log.Debug(cn + " User is Admin");
                    return Error.OK;
                }
            }
            if (_log.IsDebugEnabled)
                _log.Debug(cn + " User is not Admin");
            return new Error(ErrorCode.ClientInsufficientRights);
        }

        /// <summary>
        /// Only logs and returns OK. Nothing is opened here, although EndReport releases the
        /// connection.
        /// </summary>
        public override Error StartReport(int timeout) {
            string cn = "[" + getName() + ".StartReport]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            return Error.OK;
        }

        /// <summary>
        /// Ends a report by calling EndConfiguration, which disposes the connection.
        /// </summary>
        public override Error EndReport(int timeout) {
            string cn = "[" + getName() + ".EndReport]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            return EndConfiguration();
        }

        /// <summary>
        /// Opens the connection with SetupConnection, but only when the proxy is Ready.
        /// EndConfiguration releases it.
        /// </summary>
        public override Error StartConfiguration(int timeout) {
            string cn = "[" + getName() + ".StartConfiguration]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return new Error(ErrorCode.AutPBadState);
            return SetupConnection();
        }

        public override Error EndConfiguration(int timeout) {
            string cn = "[" + getName() + ".StartConfiguration]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            // The connection is disposed before the state check, so it is released even when the
            // proxy is not Ready and AutPBadState is returned.
            DisposeConnection();
            if (!checkState(ProxyState.Ready, cn))
                return new Error(ErrorCode.AutPBadState);
            return Error.OK;
        }

        // Group
        public override GroupEntity GetGroupEntity(long id) {
            // Returns null when the proxy is not Ready, otherwise the cached group stored under
            // this entity ID.
            string cn = "[" + getName() + ".GetGroupEntity]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            return GetGroupEntityByID(id);
        }

        // Group
        public override List<GroupEntity> GetGroupEntitiesGeneric() {
            string cn = "[" + getName() + ".GetGroupEntities]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            // When the proxy is not Ready the result is null, but when the cache is missing it is
            // an empty list. On success the list is a new copy, so changing it leaves _idToGroup
            // untouched.
            if (_idToGroup == null) {
                _log.Warn(cn + " Group list is null");
                return new List<GroupEntity>();
            }
            return new List<GroupEntity>(_idToGroup.Values);
        }

        /// <summary>
        /// Unlike GetGroupEntity, this lookup has no state check. The key is the entity ID, and a
        /// missing cache or key gives null with a warning.
        /// </summary>
        public override GroupEntity GetGroupEntityByID(long id) {
            string cn = "[" + getName() + ".GetGroupEntityByID]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn + " [ " + id + " ]");
            if (_idToGroup == null) {
                _log.Warn(cn + " _idToGroup is null");
                return null;
            }
            if (!_idToGroup.ContainsKey(id)) {
                _log.Warn(cn + " [ " + id + " ] not found in local cache");
                return null;
            }
            return _idToGroup[id];
        }

        /// <summary>
        /// Looks up a group by GroupID rather than by the dictionary key, using a linear scan that
        /// returns the first match. It returns null when the proxy is not Ready or the cache is
        /// missing.
        /// </summary>
        private GroupEntity getGroupEntityByGroupID(long groupID) {
            string cn = "[" + getName() + ".getGroupEntityByUserID]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn + " " + groupID);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            if (_idToGroup == null) {
                _log.Warn(cn + " _idToGroup == null");
                return null;
            }
            foreach (GroupEntity entity in _idToGroup.Values) {
                if (entity.GroupID == groupID) {
                    return entity;
                }
            }
            return null;
        }

        // User
        public override UserEntity GetUserEntity(long id) {
            // Returns null when the proxy is not Ready, otherwise the result of GetUserEntityByID.
            string cn = "[" + getName() + ".GetUserEntity]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            return GetUserEntityByID(id);
        }

        // User
        public override List<UserEntity> GetUserEntitiesGeneric() {
            string cn = "[" + getName() + ".GetUserEntities]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            // A missing user cache gives an empty list without a warning, while a non-Ready proxy
            // gives null. On success the result is a copy of the cached users.
            if (_idToUser == null)
                return new List<UserEntity>();
            return new List<UserEntity>(_idToUser.Values);
        }

        public override UserEntity GetUserEntityByID(long id)
        {
            // The lookup is by entity ID with no state check, and null is returned with a warning
            // when the cache or the key is missing.
            string cn = "[" + getName() + ".GetUserEntityByID]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn + " [ " + id + " ]");
            if (_idToUser == null) {
                _log.Warn(cn + " _idToUser is null");
                return null;
            }
            if (!_idToUser.ContainsKey(id)) {
                _log.Warn(cn + " [ " + id + " ] not found in local cache");
                return null;
            }
            return _idToUser[id];
        }

        /// <summary>
        /// Scans by UserID and returns the first match. IsAuthorized uses it to reuse a cached
        /// entity ID for the user.
        /// </summary>
        private UserEntity getUserEntityByUserID(long userID) {
            string cn = "[" + getName() + ".getUserEntityByUserID]";
            if (_log.IsDebugEnabled)
                _log.Debug(cn);
            if (!checkState(ProxyState.Ready, cn))
                return null;
            if (_idToUser == null) {
                _log.Warn(cn + " _idToUser == null");
                return null;
            }
            foreach (UserEntity entity in _idToUser.Values) {
                if (entity.UserID == userID) {
                    return entity;
                }
            }
            return null;
        }

        // TimeRange
        public override ArrayList GetAllTimeRanges() {
            string cn = "[" + getName() + ".GetAllTimeRanges]";
            // Returns a new ArrayList filled from the cached time ranges.
            return new ArrayList(_idToTimeRange.Values);
        }

        public override ITimeRange GetTimeRange(long id) {
            string cn = "[" + getName() + ".GetTimeRange]";
            ITimeRange range = null;

            // On a miss the whole time-range cache is reloaded once with initTimeRanges and the
            // key is checked again. If it is still missing, the result is null.
            if (!_idToTimeRange.ContainsKey(id)) {
                _log.Warn(cn + " TimeRange id [ " + id + " ] not in local data structure, reloading");
                initTimeRanges();
                if (!_idToTimeRange.ContainsKey(id)) {
                    _log.Error(cn + " TimeRange id [ " + id + " ] after reload still not in local data structure");
                    return range;
                }
            }
            range = _idToTimeRange[id];
            // A key may map to a null range, which is returned as null after a warning.
            if (range == null) {
                _log.Warn(cn + " [ " + _idToTimeRange[id] + " ] is null");
            }
            return range;
        }

        /// <summary>
        /// An admin always has the archive right. Otherwise a single cached entity with the
        /// CameraRecorded right is enough.
        /// </summary>
        public override bool HasRightForArchive() {
            if (IsAdmin)
                return true;
            foreach (InternalAuthEntity entity in _idToEntity.Values) {
                if (entity.HasRight(RightType.CameraRecorded))
                    return true;
            }
            return false;
        }

        public override bool HasRight(long id, RightType type) {
            string cn = "[" + getName() + ".HasRight]";
            // Admins pass before the cache is checked, so HasRight returns true for an admin even
            // when _idToEntity is null.
            if (IsAdmin)
                return true;

            if (_idToEntity == null) {
                _log.Info(cn + " No local cache, perhaps not initialized?");
                return false;
            }

            // On a cache miss, a video source in the User tree is checked through its parent's
            // rights. Example: source 57 under entity 12, with 12 cached, returns 12's right.
            // Other misses return false.
            if (!_idToEntity.ContainsKey(id)) {
                IEntityMgrProxy em = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                IEntity entity = em.GetLocalEntity(TreeType.User, id);
                if (entity != null && em.IsSubType(EntityType.VideoSource, entity.Type)) {
                    id = entity.Parent.ID;
                }
                if (!_idToEntity.ContainsKey(id)) {
                    _log.Warn(cn + " Entity with id [ " + id + " ] not in local cache");
                    return false;
                }
            }
            return _idToEntity[id].HasRight(type);
        }

        public override bool HasPTZPriority()
        {
            // The search starts at entity 0 of the Admin tree.
            IEntityMgrProxy mgr = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            return hasPTZPriorityRec(mgr.GetLocalEntity(TreeType.Admin, 0));
        }

        /// <summary>
        /// A depth-first search that returns true at the first entity, in child order, for which
        /// HasRight reports CameraPTZPriority. For an admin the root already succeeds.
        /// </summary>
        private bool hasPTZPriorityRec(IEntity entity)
        {
            if (HasRight(entity.ID, RightType.CameraPTZPriority)) {
                return true;
            }
            foreach (IEntity child in entity.Children) {
                if (hasPTZPriorityRec(child))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Requires the Ready state and no service mode. It sends "DeleteUser" with the current
        /// user id and the target's UserID, and raises UserRemovedArgs only after the server
        /// confirms.
        /// </summary>
        public override Error DeleteUser(UserEntity user, int timeout)
        {
            string cn = "[" + getName() + ".DeleteUser]";
            _log.Info(cn + " " + user);
            if (!checkState(ProxyState.Ready, cn))
                return new Error(ErrorCode.AutPBadState);
            if (_isService) {
                _log.Error(cn + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPBadState);
            }

            SrpcResult res = send("DeleteUser", timeout, _currentUserID, user.UserID);
            if (res.err != Error.OK) {
                _log.Warn(cn + " " + res.err);
                return res.err;
            }
            _log.Info(cn + " Deleted " + user);

            // The event takes its id from NextEventID and carries the user's EntityID and UserID,
            // plus -1 and the local time.
            UserRemovedArgs args = new UserRemovedArgs(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextEventID, user.EntityID, (long)-1, DateTime.Now, user.UserID);
            args.InstallationID = InstallationID;
            notify(args);

            return Error.OK;
        }

        /// <summary>
        /// Adds a user in two remote steps: a "SetUser" request with the user data, then
        /// UpdatePassword with the plain password. Listeners are notified between the two steps.
        /// </summary>
        public override Error AddUser(UserInfo info, string passwd, int timeout) {
            string cn = "[" + getName() + ".AddUser]";
            _log.Info(cn + " " + info);
            if (!checkState(ProxyState.Ready, cn))
                return new Error(ErrorCode.AutPBadState);
            if (_isService) {
                _log.Error(cn + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPBadState);
            }
            // Password strength is checked only when info.ForceSecurePassword is set. A weak
            // password then fails with AutPPasswordNotSecure before anything is sent.
            if (info.ForceSecurePassword && !Utilities.IsPasswordSecure(passwd)) {
                return new Error(ErrorCode.AutPPasswordNotSecure);
            }

            // The request children follow this order: current user id, ID, Name, Description,
            // Active, an empty INT8 named "expire", then Cnf.
            GObject res = new GObject(GObject.TYPE.LIST, "SetUser", false);
            res.AddChild(new GObject(_currentUserID));
            res.AddChild(new GObject(info.ID));
            res.AddChild(new GObject(info.Name));
            res.AddChild(new GObject(info.Description));
            res.AddChild(new GObject(info.Active));
            res.AddChild(new GObject(GObject.TYPE.INT8, "expire", true));
            res.AddChild(new GObject(info.Cnf));

            SrpcResult sres = send(res, timeout);
            if (sres.err != Error.OK) {
                _log.Warn(cn + " " + sres.err);
                return sres.err;
            }

            _log.Info(cn + " Added user [ " + info + " ], setting passwd");

            if (_log.IsDebugEnabled)
                _log.Debug(cn + " Inform listeners");
            IEntityMgrProxy mgr = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            // UserAddedArgs takes an event id from NextEventID and a new entity id from NextID,
            // and is sent before the password is stored. If UpdatePassword then fails, the event
            // has already gone out.
            UserAddedArgs args = new UserAddedArgs(mgr.NextEventID, mgr.NextID, (long)EntityType.User, DateTime.Now, info.ID, info.Name);
            args.InstallationID = InstallationID;
            notify(args);

            // The result of AddUser is the result of UpdatePassword, so a password failure is
            // reported even though the user was already created.
            return UpdatePassword(info.ID, passwd);
        }

        #endregion //ICAuthProxy
    }
}
