/*
 * Administrative operations of the auth manager proxy: user, group, password, membership and right
 * changes, plus views of a user's, Active Directory user's or group's effective rights. Each write
 * checks that the proxy is Ready and refuses to run in service mode. It then sends a named list to
 * the service with _currentUserID as the first argument, and only after a successful reply builds
 * a change event (event ID from the installation's entity manager proxy) and passes it to notify.
 * The cached _idToUser and _idToGroup maps are keyed by entity ID, so lookups by service-side user
 * or group ID scan their values. The virtual-rights methods collect rights, set the special-right
 * flags, build a tree rooted at _root and convert it into VirtualRights through
 * buildRootRightEntry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;
using System.DirectoryServices;
using SolneDor.IVS.CoreServiceProxies.RPC;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// Implementation of the AuthMgr.
    /// </summary>
    public partial class AuthMgrProxy : ICAuthMgrProxy
    {
        #region Proxy API members
        #region methods

        /// <summary>
        /// Updates a specific user.
        /// </summary>
        /// <param name="info"> Information for the user to update.</param>
        /// <param name="timeout"> Maximum time for the operation.</param>
        public override Error UpdateUser(UserInfo info, int timeout)
        {
            string signature = "[" + getName() + ".UpdateUser]";
            _log.Info(signature + " " + info);
            // The state gate comes first, so a proxy that is not Ready returns AutPInternal
            // without contacting the service, even in service mode; only the log line tells the
            // two refusals apart.
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }

            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }

            // The order of the children is the argument order the service reads for SetUser:
            // caller ID, target user ID, name, description, active flag, password expiry, Cnf.
            // Reordering, adding or dropping a child changes what the service receives.
            GObject gObj = new GObject(GObject.TYPE.LIST, "SetUser", false);
            gObj.AddChild(new GObject(_currentUserID));
            gObj.AddChild(new GObject(info.ID));
            gObj.AddChild(new GObject(info.Name));
            gObj.AddChild(new GObject(info.Description));
            gObj.AddChild(new GObject(info.Active));
            gObj.AddChild(new GObject(info.PassExpireTime));
            gObj.AddChild(new GObject(info.Cnf));

            SrpcResult res = send(gObj, timeout);

            // A failed send returns the service's error unchanged and raises no event, so
            // listeners only hear about updates the service accepted.
            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }

            _log.Info(signature + " Updated user [ " + info.Name + " ]");

            // inform idlelisteners
            if (_log.IsDebugEnabled)
            {
                _log.Debug(signature + " Inform listeners");
            }
            // _idToUser is keyed by entity ID while info.ID is the service user ID, so the cache
            // is scanned for the entity whose UserID matches rather than indexed.
            UserEntity user = null;
            foreach(UserEntity ue in _idToUser.Values)
            {
                if (ue.UserID == info.ID)
                {
                    user = ue;
                    break;
                }
            }
            // By now the service has already applied the update; when the cache has no matching
            // entity, the caller still gets AutEntityIDNotFound and no event is raised.
            if (user == null)
            {
                _log.Warn(signature + " No matching userEntity found");
                return new Error(ErrorCode.AutEntityIDNotFound);
            }
            // The event subject is the cached entity's ID, and the name, active flag, expiry and
            // password-change flag come from info, so listeners see the values just sent rather
            // than the cached ones.
            UserUpdatedArgs ea = new UserUpdatedArgs(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextEventID, user.ID, -1,
                DateTime.Now, user.UserID, info.Name, info.Active, info.PassExpireTime, info.AllowPasswordChange);
            // The event is tagged with this proxy's installation before notify passes it on.
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;

        }

        /// <summary>
        /// Passes the stored _userEntry and the new password to ActiveDirectory.UpdatePass and
        /// returns its result directly. It consults neither the proxy state nor _isService, and the
        /// timeout is not used.
        /// </summary>
        public override Error UpdateActiveDirectoryPassword(string pass, int timeout)
        {
            string signature = "[" + getName() + ".UpdateActiveDirectoryPassword]";
            _log.Info(signature);
            return ActiveDirectory.UpdatePass(_userEntry, pass);
        }

        /// <summary>
        /// Updates the password(s) of a specific user.
        /// </summary>
        /// <param name="userID">User id for which the password has to be updated.</param>
        /// <param name="pass">New password, if pass2 is null only one password is updated.</param>
        /// <param name="pass2">Optional second new password. If null, the width is to a single password systems
        /// and the single password parameter is the input for the password functionality.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error UpdatePassword(long userID, string pass, string pass2, int timeout)
        {
            // A second password made only of whitespace counts as absent. For example, "  "
            // becomes null, so the log reports one password and a single-password request is sent.
            // This must run before the log line and the hashing below.
            if (pass2 != null && pass2.Trim() == string.Empty)
            {
                pass2 = null;
            }
            string signature = "[" + getName() + ".UpdatePassword]";

            _log.Info(signature + " for " + userID + " with " + (pass2 == null ? "one password" : "two passwords"));
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // Only the results of Utilities.CreateMD5 are sent to the service, never the plain
            // passwords. The second value is hashed only when a second password remains after the
            // trim check.
            string md5Pass = Utilities.CreateMD5(pass);
            string md5Pass2 = (pass2 == null ? null : Utilities.CreateMD5(pass2));

            GObject gObj = new GObject(GObject.TYPE.LIST, "SetPassword", false);
            gObj.AddChild(new GObject(_currentUserID));
            gObj.AddChild(new GObject(userID));
            gObj.AddChild(new GObject(md5Pass));
            // Without a second password, the fourth slot still gets a child: a list-typed GObject
            // named "pass2" built with the flag true. The argument positions therefore stay
            // caller, user, first hash, second slot in both cases.
            if (md5Pass2 == null)
            {
                gObj.AddChild(new GObject(GObject.TYPE.LIST, "pass2", true));
            }
            else
            {
                gObj.AddChild(new GObject(md5Pass2));
            }
            SrpcResult res = send(gObj, timeout);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }

            // Password changes raise no listener event, unlike the user and group updates.
            _log.Info(signature + " Updated Passwords for [ " + userID + " ]");
            return Error.OK;
        }

        /// <summary>
        /// Request an user info.
        /// </summary>
        /// <param name="id">Id of the user.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        /// <param name="info">Output for the user information.</param>
        public override Error GetUserInfo(long id, int timeout, out UserInfo info)
        {
            // GetUserInfo is not a write, so it has no service-mode check.
            string signature = "[" + getName() + ".GetUserInfo]";
            _log.Info(signature + " id = " + id);
            // info is cleared before any return, so every failure path leaves the out parameter
            // null.
            info = null;
            // This method accepts ReconnectConfigChange as well as Ready, so user information can
            // still be fetched while the proxy is in that state; the other methods here require
            // Ready only.
            if (false == checkStates(new ProxyState[] { ProxyState.Ready, ProxyState.ReconnectConfigChange}, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            SrpcResult res = send("GetUserInfo", timeout, _currentUserID, id);
            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // The reply is converted by gObjToUserInfo; a null conversion is reported as
            // AutPAnswerInvalid, and info stays null in that case.
            info = gObjToUserInfo(res.gObj);
            if (info == null)
            {
                return new Error(ErrorCode.AutPAnswerInvalid);
            }
            return Error.OK;
        }

        /// <summary>
        /// Request an users rights.
        /// </summary>
        /// <param name="id">Id of the user.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        /// <param name="list">List of returned rights, if something goes wrong this parameter will be null.</param>
        public override Error GetUserPermissions(long id, int timeout, out List<Right> list)
        {
            string signature = "[" + getName() + ".GetUserPermissions]";
            _log.Info(signature + " id = " + id);
            // list stays null on every failure path, which callers can use to tell an error apart
            // from an empty permission set.
            list = null;
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            // The service returns the permissions as a tree. The third argument is a zero
            // EntityID, passed as the service expects it.
            SrpcResult res = send("GetUserPermissionsAsTree", timeout, _currentUserID, id, (EntityID)0);
            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // Each top-level child of the reply is its own subtree; parseTreeForRights flattens
            // each one and the results are concatenated. A reply with no children gives an empty
            // list with Error.OK, not null.
            list = new List<Right>();
            foreach (GObject go in res.gObj.GetChildren())
            {
                list.AddRange(parseTreeForRights(go));
            }
            return Error.OK;
        }

        /// <summary>
        /// Starts the deletion of a group.
        /// </summary>
        /// <param name="group">Group to delete.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error DeleteGroup(GroupEntity group, int timeout)
        {
            string signature = "[" + getName() + ".DeleteGroup]";
            _log.Info(signature + " " + group);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // The service is addressed by the service-side GroupID, while the event below carries
            // the group's EntityID; the two identifiers are not interchangeable.
            SrpcResult res = send("DeleteGroup", timeout, _currentUserID, group.GroupID);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // The group is not removed from _idToGroup here; the event carries the removal to
            // listeners.
            _log.Info(signature + " Deleted " + group);

            // inform idlelisteners
            GroupRemovedArgs ea = new GroupRemovedArgs(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextEventID, group.EntityID, -1,
                DateTime.Now, group.GroupID);
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;
        }

        /// <summary>
        /// Adds a new group.
        /// </summary>
        /// <param name="info">Group information.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error AddGroup(GroupInfo info, int timeout)
        {
            string signature = "[" + getName() + ".AddGroup]";
            _log.Info(signature + " " + info);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }

            // Same SetGroup command and argument order as UpdateGroup: caller, group ID, name,
            // description, status, TimeID, Cnf. Both methods must keep this order in step with the
            // service.
            GObject gObj = new GObject(GObject.TYPE.LIST, "SetGroup", false);
            gObj.AddChild(new GObject(_currentUserID));
            gObj.AddChild(new GObject(info.ID));
            gObj.AddChild(new GObject(info.Name));
            gObj.AddChild(new GObject(info.Description));
            gObj.AddChild(new GObject(info.Status));
            gObj.AddChild(new GObject(info.TimeID));
            gObj.AddChild(new GObject(info.Cnf));

            SrpcResult res = send(gObj, timeout);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // On success the reply is not inspected further; the event below is built from info
            // and the entity manager alone.
            _log.Info(signature + " Added group [ " + info + " ]");

            // inform idlelisteners
            if (_log.IsDebugEnabled)
            {
                _log.Debug(signature + " Inform listeners");
            }
            // NOTE: This is simply faked!
            IEntityMgrProxy em = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            // NextID from the entity manager proxy supplies the event's entity ID, since the
            // SetGroup reply is not read for one. The name and ID come straight from info.
            GroupAddedArgs ea = new GroupAddedArgs(em.NextEventID, em.NextID, 18, 
                DateTime.Now, info.ID, info.Name);
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;
        }

        /// <summary>
        /// Updates a group.
        /// </summary>
        /// <param name="info">Group information.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error UpdateGroup(GroupInfo info, int timeout)
        {
            string signature = "[" + getName() + ".UpdateGroup]";
            _log.Info(signature + " " + info);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // Uses the send overload that takes the command name and positional arguments instead
            // of a prebuilt list; the values travel in the same order as in AddGroup.
            SrpcResult res = send("SetGroup", timeout, _currentUserID, info.ID, info.Name, info.Description, info.Status, info.TimeID, info.Cnf);
            
            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            _log.Info(signature + " Updated group [ " + info.Name + " ]");

            // inform idlelisteners
            if (_log.IsDebugEnabled)
            {
                _log.Debug(signature + " Inform listeners");
            }
            GroupEntity group = null;
            // As in UpdateUser, the cache is keyed by entity ID, so the entity is found by
            // comparing GroupID with info.ID.
            foreach (GroupEntity ge in _idToGroup.Values)
            {
                if (ge.GroupID == info.ID)
                {
                    group = ge;
                    break;
                }
            }
            // The service update has already succeeded at this point; a group missing from the
            // cache yields AutEntityIDNotFound and no event.
            if (group == null)
            {
                _log.Warn(signature + " No  amtching groupEntity found");
                return new Error(ErrorCode.AutEntityIDNotFound);
            }
            // The subject is the cached entity's ID; the name, active flag and TimeID come from
            // info.
            GroupUpdatedArgs ea = new GroupUpdatedArgs(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextEventID, group.ID, -1,
                DateTime.Now, group.GroupID, info.Name, info.Active, info.TimeID);
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;
        }

        /// <summary>
        /// Requests a group info.
        /// </summary>
        /// <param name="id">GroupID.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        /// <param name="info">Output for the group information.</param>
        public override Error GetGroupInfo(long id, int timeout, out GroupInfo info)
        {
            string signature = "[" + getName() + ".GetGroupInfo]";
            _log.Info(signature + " id = " + id);
            // info is null on every failure path.
            info = null;
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            SrpcResult res = send("GetGroupInfo", timeout, _currentUserID, id);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // No null check follows, so whatever gObjToGroupInfo returns is passed out with
            // Error.OK.
            info = gObjToGroupInfo(res.gObj);
            return Error.OK;
        }

        /// <summary>
        /// Requests the group permissions.
        /// </summary>
        /// <param name="id">ID of the group.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        /// <param name="list">Contains all the permissions, or null if error occured</param>
        public override Error GetGroupPermissions(long id, int timeout, out List<Right> list)
        {
            string signature = "[" + getName() + ".GetGroupPermissions]";
            _log.Info(signature + " id = " + id);
            list = null;
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            // Same tree request as GetUserPermissions, with a zero EntityID as the third argument.
            SrpcResult res = send("GetGroupPermissionsAsTree", timeout, _currentUserID, id, (EntityID)0);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            // The whole reply goes to parseTreeForRights as one tree, whereas GetUserPermissions
            // walks the reply's top-level children and parses each one separately.
            list = parseTreeForRights(res.gObj);
            return Error.OK;
        }
        /// <summary>
        /// Adds an user to a group.
        /// </summary>
        /// <param name="userID">The ID of the user to add.</param>
        /// <param name="groupID">The ID of the group where the use should be added.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error AddUserToGroup(long userID, long groupID, int timeout)
        {
            string signature = "[" + getName() + ".AddUserToGroup]";
            _log.Info(signature + " userid = " + userID + ", groupid =  " + groupID);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // Arguments are caller, user ID, group ID, all service-side IDs, not entity IDs.
            SrpcResult res = send("SetUserToGroup", timeout, _currentUserID, userID, groupID);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            _log.Info(signature + " OK");

            // inform idlelisteners
            IEntityMgrProxy em = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            // Both caches are scanned by service-side ID, because the events below need each
            // side's EntityID.
            UserEntity user = null;
            foreach (UserEntity ue in _idToUser.Values)
            {
                if (ue.UserID == userID)
                {
                    user = ue;
                    break;
                }
            }
            GroupEntity group = null;
            foreach(GroupEntity ge in _idToGroup.Values)
            {
                if (ge.GroupID == groupID)
                {
                    group = ge;
                    break;
                }
            }
            if (_log.IsDebugEnabled)
            {
                _log.Debug(signature + " Adding " + user + " to " + group);
            }
            // Up to two events are raised: one addressed to the user's entity and one to the
            // group's, each with its own NextEventID. If neither side is cached, no event is
            // raised but Error.OK is still returned. InstallationID is not assigned on these args.
            UserAddedToGroupArgs ea;
            if (user != null)
            {
                ea = new UserAddedToGroupArgs(em.NextEventID, user.EntityID, -1,
                    DateTime.Now, userID, groupID);
                notify(ea);
            }
            if (group != null)
            {
                ea = new UserAddedToGroupArgs(em.NextEventID, group.EntityID, -1,
                    DateTime.Now, userID, groupID);
                notify(ea);
            }
            return Error.OK;
        }

        /// <summary>
        /// Removes an user from a group.
        /// </summary>
        /// <param name="userID">The ID of the user to remove.</param>
        /// <param name="groupID">The ID of the group from which the user should be removed.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error RemoveUserFromGroup(long userID, long groupID, int timeout)
        {
            string signature = "[" + getName() + ".RemoveUserFromGroup]";
            _log.Info(signature + " userid = " + userID + ", groupid =  " + groupID);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // Mirror of AddUserToGroup with the DeleteUserFromGroup command and the same argument
            // order.
            SrpcResult res = send("DeleteUserFromGroup", timeout, _currentUserID, userID, groupID);
            
            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            _log.Info(signature + " OK");

            // inform idlelisteners
            IEntityMgrProxy em = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);

            UserEntity user = null;
            foreach (UserEntity ue in _idToUser.Values)
            {
                if (ue.UserID == userID)
                {
                    user = ue;
                    break;
                }
            }
            GroupEntity group = null;
            foreach (GroupEntity ge in _idToGroup.Values)
            {
                if (ge.GroupID == groupID)
                {
                    group = ge;
                    break;
                }
            }
            // As in AddUserToGroup, one event per cached side is raised, none if neither side is
            // found, and the method returns Error.OK either way.
            UserRemovedFromGroupArgs ea;
            if (user != null)
            {
                ea = new UserRemovedFromGroupArgs(em.NextEventID, user.EntityID, -1,
                    DateTime.Now, userID, groupID);
                notify(ea);
            }
            if (group != null)
            {
                ea = new UserRemovedFromGroupArgs(em.NextEventID, group.EntityID, -1,
                    DateTime.Now, userID, groupID);
                notify(ea);
            }
            return Error.OK;
        }

        /// <summary>
        /// Adds a right for a group or an entiy.
        /// </summary>
        /// <param name="right">Right to add.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error AddRight(Right right, int timeout)
        {
            string signature = "[" + getName() + ".AddRight]";
            _log.Info(signature + " right = " + right);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // Arguments are caller, right.GroupID, right.ID, right.Type, right.EntityID. In
            // buildRootRightEntry a right whose GroupID equals a user's UserID counts as that
            // user's own right, so GroupID can hold either a group ID or a user ID.
            SrpcResult res = send("SetRightToGroupAndEntity", timeout, _currentUserID, right.GroupID, right.ID, right.Type, right.EntityID);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            _log.Info(signature + " OK");

            // inform idlelisteners
            IEntityMgrProxy em = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
            // The event subject is the right's own ID, with the group, entity and type passed
            // along for listeners.
            RightAddedArgs ea = new RightAddedArgs(em.NextEventID, right.ID, -1,
                DateTime.Now, right.GroupID, right.EntityID, right.Type);
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;
        }

        /// <summary>
        /// Removes a right for a group or an entity.
        /// </summary>
        /// <param name="right">Right to remove.</param>
        /// <param name="timeout">Maximum time for the operation.</param>
        public override Error RemoveRight(Right right, int timeout)
        {
            string signature = "[" + getName() + ".RemoveRight]";
            _log.Info(signature + " right = " + right);
            if (false == checkState(ProxyState.Ready, signature))
            {
                return new Error(ErrorCode.AutPInternal);
            }
            if (_isService)
            {
                _log.Error(signature + " Operation not supported in service mode");
                return new Error(ErrorCode.AutPInternal);
            }
            // The service needs only the right's ID to delete it; right.EntityID is used only for
            // the event below.
            SrpcResult res = send("DeleteRight", timeout, _currentUserID, right.ID);

            if (res.err != Error.OK)
            {
                _log.Warn(signature + " " + res.err);
                return res.err;
            }
            _log.Info(signature + " OK");

            // inform idlelisteners
            RightRemovedArgs ea = new RightRemovedArgs(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextEventID, right.ID, -1,
                DateTime.Now, right.EntityID);
            ea.InstallationID = InstallationID;
            notify(ea);
            return Error.OK;
        }

        /// <summary>
        /// Gets a list of active directory users.
        /// </summary>
        /// <param name="samAccountNames">Result list.</param>
        public override Error GetAllUsersAD(out List<string> samAccountNames)
        {
            // A direct pass-through to ActiveDirectory.GetAllUsers, with no state check or
            // logging.
            return ActiveDirectory.GetAllUsers(out samAccountNames);
        }

        /// <summary>
        /// Gets the virtual rights for an ad user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="result">Output param.</param>
        public override Error GetVirtualRightsAD(string userName, out VirtualUserEntity result)
        {
            string signature = "[" + getName() + ".GetVirtualRightsAD]";
            _log.Info(signature + " user = " + userName);
            result = null;
            Error res;

            UserEntity user = null;
            // The local user is found by exact name; String.Equals is ordinal and case-sensitive,
            // so "Admin" does not match "admin".
            foreach (UserEntity ue in GetUserEntities())
            {
                if (ue.Name.Equals(userName))
                {
                    user = ue;
                    break;
                }
            }

            // When no local user has this name, a placeholder entity is made from the negated
            // NextID. For example, NextID 42 gives -42 as its first and third constructor
            // arguments.
            if (user == null)
            {
                long newID = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextID;
                user = new UserEntity(-newID, userName, -newID, -1, true);
                user.InstallationID = InstallationID;
            }
            // result is assigned before any later step can fail, so failures after this point
            // return an error with a partly filled result rather than null.
            result = new VirtualUserEntity(user);
            List<Right> groupRights;
            List<Right> rights = new List<Right>();
            UserInfo info = null;
            // Local information is fetched only for a positive UserID; any other user gets a fresh
            // UserInfo with a fixed description.
            if (user.UserID > 0)
            {
                res = GetUserInfo(user.UserID, out info);
                if (res != Error.OK)
                {
                    _log.Warn(signature + " GetUserInfo( " + result.UserID + " ) returned " + res);
                    return res;
                }
            }
            else
            {
                info = new UserInfo();
                info.Description = "No local user, only ActiveDirectory access";
            }
            result.Rights.Description = info.Description;
            result.Rights.UseActiveDirectory = _adEnabled;
            DirectoryEntry userEntry;
            // The Active Directory entry is looked up by the given name, not by the local entity.
            // Its group names then decide which local groups contribute rights.
            res = ActiveDirectory.GetUser(userName, out userEntry);
            if (res != Error.OK)
            {
                _log.Warn(signature + " ActiveDirectory.GetUser( " + result.UserID + " ) returned " + res);
                return res;
            }
            string[] groupNames;
            res = ActiveDirectory.GetUserGroups(userEntry, out groupNames);
            if (res != Error.OK)
            {
                _log.Warn(signature + " ActiveDirectory.GetUserGroups( " + result.UserID + " ) returned " + res);
                return res;
            }
            List<GroupEntity> catchedGroups = new List<GroupEntity>();
            // A local group is kept when its name exactly equals one of the user's directory group
            // names. The inner break stops at the first match, so each local group is added once.
            // For example, directory groups ["Ops", "Admins"] with only "Ops" cached keep just
            // "Ops".
            foreach (GroupEntity ge in _idToGroup.Values)
            {
                foreach (string gName in groupNames)
                {
                    if (ge.Name.Equals(gName))
                    {
                        catchedGroups.Add(ge);
                        result.Groups.Add(ge.Name);
                        break;
                    }
                }
            }
            // The rights of all matched groups are concatenated without removing duplicates; the
            // first failing group aborts the whole call.
            foreach (GroupEntity ge in catchedGroups)
            {
                res = GetGroupPermissions(ge.GroupID, out groupRights);
                if (res != Error.OK)
                {
                    _log.Warn(signature + " GetGroupPermissions( " + ge.GroupID + " ) returned " + res);
                    return res;
                }
                rights.AddRange(groupRights);
            }
            _log.Info(signature + " " + rights.Count + "  rights");

            VirtualRightElement vre = null;
            // Check for special rights
            foreach (Right r in rights)
            {
                // The flags are only ever set, never cleared, so a single right of either type
                // anywhere in the list enables the feature.
                if (r.Type == RightType.EventEvaluation)
                {
                    result.Rights.UseEventEvaluation = true;
                }

                if (r.Type == RightType.CITMode)
                {
                    result.Rights.UseCITMode = true;
                }
            }

            // Build tree
            IAuthMgrProxy.InternalAuthEntity root = new IAuthMgrProxy.InternalAuthEntity(_root, true);
            // The tree starts as an entity wrapped around _root. The rights are passed by ref, so
            // addRightsRec can change the caller's list, and CheckRights runs only after every
            // right has been inserted.
            addRightsRec(root, ref rights);
            root.CheckRights();

            // Convert tree to VirtualUserEntity
            vre = new VirtualRightElement();
            // The user is passed so that rights whose GroupID equals the user's UserID are marked
            // as the user's own and all others as group rights.
            buildRootRightEntry(root, user, result.Rights);
            return Error.OK;
        }

        /// <summary>
        /// Requires the user to be in _idToUser under its entity ID; otherwise it returns
        /// AutPUnknown with result null. It then gathers the password settings, group names and
        /// rights, and converts the rights tree as the Active Directory variant does.
        /// </summary>
        public override Error GetVirtualRights(UserEntity user, out VirtualUserEntity result)
        {
            string signature = "[" + getName() + ".GetVirtualRights]";
            _log.Info(signature + " user = " + user);
            result = null;
            Error res;
            if (false == _idToUser.ContainsKey(user.ID))
            {
                _log.Warn(signature + " Unknown user [ " + user + " ]");
                res = new Error(ErrorCode.AutPUnknown);
                return res;
            }
            result = new VirtualUserEntity(user);
            List<Right> rights;
            List<Right> preparedRights = new List<Right>();
            UserInfo info = null;
            res = GetUserInfo(user.UserID, out info);
            if (res != Error.OK)
            {
                _log.Warn(signature + " GetUserInfo( " + result.UserID + " ) returned " + res);
                return res;
            }
            // Exactly two configured passwords turn on the second-password requirement; any other
            // count leaves it off.
            result.UseSecondPassword = info.PasswordCount == 2;
            result.PasswordExpireInterval = info.PassExpireTime;
            // A LastPassChange of zero or less means no recorded change, and DateTime.MinValue
            // stands in for it.
            if (info.LastPassChange > 0)
            {
                result.LastPasswordChange = info.LastChangeTime;
            }
            else
            {
                result.LastPasswordChange = DateTime.MinValue; // Treat it as empty
            }
            result.Rights.Description = info.Description;
            result.Rights.UseActiveDirectory = _adEnabled;
            // Only groups present in the local cache contribute their names; unknown group IDs
            // from the service are skipped silently.
            foreach (GroupEntity group in info.Groups)
            {
                if (_idToGroup.ContainsKey(group.ID))
                {
                    result.Groups.Add(_idToGroup[group.ID].Name);
                }
            }
            // Error paths from here on return with result already assigned.
            res = GetUserPermissions(result.UserID, out rights);
            if (res != Error.OK)
            {
                _log.Warn(signature + " GetUserPermissions( " + result.UserID + " ) returned " + res);
                return res;
            }
            // The rights are copied into preparedRights, and that copy is what addRightsRec
            // receives by ref.
            preparedRights.AddRange(rights);
            _log.Info(signature + " " + preparedRights.Count + "  rights");

            VirtualRightElement vre = null;
            // Check for special rights
            foreach (Right r in preparedRights)
            {
                if (r.Type == RightType.EventEvaluation)
                {
                    result.Rights.UseEventEvaluation = true;
                }

                if (r.Type == RightType.CITMode)
                {
                    result.Rights.UseCITMode = true;
                }
            }

            // Build tree
            IAuthMgrProxy.InternalAuthEntity root = new IAuthMgrProxy.InternalAuthEntity(_root, true);
            addRightsRec(root, ref preparedRights);
            root.CheckRights();

            // Covert tree to VirtualUserEntity

            vre = new VirtualRightElement();
            // Passing the user lets buildRootRightEntry separate the user's own rights from
            // inherited group rights.
            buildRootRightEntry(root, user, result.Rights);
            return Error.OK;
        }

        /// <summary>
        /// Builds the same rights view for a group. The group must be in _idToGroup under its
        /// entity ID, or AutPUnknown is returned. The group's TimeID is also copied into the
        /// result.
        /// </summary>
        public override Error GetVirtualRights(GroupEntity group, out VirtualGroupEntity result)
        {
            string signature = "[" + getName() + ".GetVirtualRights]";
            _log.Info(signature + " group = " + group);
            result = null;
            Error res;
            if (false == _idToGroup.ContainsKey(group.ID))
            {
                _log.Warn(signature + " Unknown group [ " + group + " ]");
                res = new Error(ErrorCode.AutPUnknown);
                return res;
            }
            result = new VirtualGroupEntity(group);
            List<Right> rights;
            GroupInfo info = null;
            res = GetGroupInfo(group.GroupID, out info);
            if (res != Error.OK)
            {
                _log.Warn(signature + " GetGroupInfo( " + group.GroupID + " ) returned " + res);
                return res;
            }

            // result is non-null from here on, so later failures return a partly filled group
            // entity.
            result.TimeID = info.TimeID;
            result.Rights.Description = info.Description;
            result.Rights.UseActiveDirectory = _adEnabled;
            res = GetGroupPermissions(result.GroupID, out rights);
            if (res != Error.OK)
            {
                _log.Warn(signature + " GetGroupPermissions( " + result.GroupID + " ) returned " + res);
                return res;
            }
            _log.Info(signature + " " + rights.Count + "  rights");

            VirtualRightElement vre = null;
            // Check for special rights
            foreach (Right r in rights)
            {
                if (r.Type == RightType.EventEvaluation)
                {
                    result.Rights.UseEventEvaluation = true;
                }

                if (r.Type == RightType.CITMode)
                {
                    result.Rights.UseCITMode = true;
                }
            }

            // Build tree
            IAuthMgrProxy.InternalAuthEntity root = new IAuthMgrProxy.InternalAuthEntity(_root, true);
            addRightsRec(root, ref rights);
            root.CheckRights();

            // Covert tree to VirtualUserEntity

            vre = new VirtualRightElement();
            // With no user, every right with a valid index is recorded as a group right.
            buildRootRightEntry(root, null, result.Rights);
            return Error.OK;
        }
        #endregion

        /// <summary>
        /// Builds the root level (path "") of the virtual rights. A first pass marks each
        /// right-type slot as User or Group in one entry, and a second pass fills separate user and
        /// group tables that, with the root, go to buildVirtualRightEntry, which writes into the
        /// same vr.
        /// </summary>
        private void buildRootRightEntry(IAuthMgrProxy.InternalAuthEntity root, UserEntity user, VirtualRights vr)
        {
            string signature = "[" + getName() + ".buildRootRightEntry]";
            _log.Debug(signature + " root = " + root);
            VirtualRightElement vre = new VirtualRightElement();
            vre.Path = "";
            bool modified = false;
            VirtualRightEntry vrEntry = new VirtualRightEntry();
            vrEntry.ID = root.ID;
            int ind;
            foreach (Right r in root.Rights)
            {
                // rightTypeToIndex gives the slot for a right type; a negative index means an
                // unmapped type, which is logged and skipped in both passes.
                ind = rightTypeToIndex(r.Type);
                if (ind < 0)
                {
                    _log.Warn(signature + " " + r.Type);
                }
                else if (user != null && user.UserID == r.GroupID)
                {
                    // A right whose GroupID equals the user's UserID is the user's own, and marks
                    // its slot User regardless of what the slot held before.
                    vrEntry.VirtualRightTypes[ind] = VirtualRightType.User;
                    modified = true;
                }
                else if ((VirtualRightType)vrEntry.VirtualRightTypes[ind] != VirtualRightType.User)
                {
                    // Group is written only when the slot is not already User, so User wins
                    // whatever the order. For example, a group right and then a user right of the
                    // same type ends as User, and a user right and then a group right stays User.
                    vrEntry.VirtualRightTypes[ind] = VirtualRightType.Group;
                    modified = true;
                }
            }
            // The entry is added only when at least one slot was set, and the element only when it
            // has an entry, so a root with no usable rights adds nothing at this level.
            if (modified)
            {
                vre.VirtualRightEntries.Add(vrEntry);
            }
            if (vre.VirtualRightEntries.Count > 0)
            {
                vr.VirtualRightElements.Add(vre);
            }
            // Each table has eight slots, so rightTypeToIndex's non-negative results must lie in
            // 0..7. Unlike the first pass, both tables can be true at the same index when the user
            // and a group grant the same type.
            bool[] groupRightsTable = new bool[8];
            bool[] userRightsTable = new bool[8];
            foreach (Right r in root.Rights)
            {
                ind = rightTypeToIndex(r.Type);
                if (ind < 0)
                {
                    _log.Warn(signature + " " + r.Type);
                }
                else if (user != null && user.UserID == r.GroupID)
                {
                    userRightsTable[ind] = true;
                }
                else
                {
                    groupRightsTable[ind] = true;
                }
            }
            // The root, the user, both tables and the same vr go to buildVirtualRightEntry, so the
            // elements it adds follow the root element added above.
            buildVirtualRightEntry(root, user, userRightsTable, groupRightsTable, vr);
        }
        #endregion
    }
}
