namespace SolneDor.IVS.CoreServiceProxies
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using SolneDor.IVS.Globals;

    /// <summary>
    /// represents an abstract Proxy to the authenication manager
    /// </summary>
    public abstract class ICAuthMgrProxy : IAuthMgrProxy
    {
        #region configuration of the authentication manager

        /// <summary>
        /// create a copy of current configuration to modify
        /// </summary>
        public abstract Error StartConfiguration(int timeout);

        /// <summary>
        /// create a copy of current configuration to modify
        /// </summary>
        public abstract IAsyncResult BeginStartConfiguration(Action<Error> cb, int timeout);

        /// <summary>
        /// update configuration on running engine
        /// </summary>
        public abstract Error EndConfiguration(int timeout);

        /// <summary>
        /// create a copy of current configuration to generate report
        /// </summary>
        public abstract Error StartReport(int timeout);

        /// <summary>
        /// create a copy of current configuration to generate report
        /// </summary>
        public abstract IAsyncResult BeginStartReport(Action<Error> cb, int timeout);

        /// <summary>
        /// discard changes
        /// </summary>
        public abstract Error EndReport(int timeout);

        /// <summary>
        /// toggles the expert mode
        /// </summary>
        /// <param name="mode">true =&gt; enabled, false =&gt; disabled</param>
        /// <returns>Error code</returns>
        public abstract Error SetExpertMode(bool mode, int timeout);

        /// <summary>
        /// toggles the expert mode
        /// </summary>
        /// <param name="mode">true =&gt; enabled, false =&gt; disabled</param>
        public abstract IAsyncResult BeginSetExpertMode(Action<Error> cb, bool mode, int timeout);

        /// <summary>
        /// toggles use of active directory
        /// </summary>
        /// <param name="enabled">true =&gt; enabled, false =&gt; disabled</param>
        /// <returns>Error code</returns>
        public abstract Error SetActiveDirectoryEnabled(bool enabled, int timeout);

        /// <summary>
        /// toggles use of active directory
        /// </summary>
        /// <param name="enabled">true =&gt; enabled, false =&gt; disabled</param>
        public abstract IAsyncResult BeginSetActiveDirectoryEnabled(Action<Error> cb, bool enabled, int timeout);

        #endregion

        /// <summary>
        /// create a copy of current configuration to modify
        /// </summary>
        public Error StartConfiguration()
        {
            // Short forms like this one fill in the Timeout property as it is at the moment of the
            // call, so changing Timeout later affects only calls made after the change.
            return StartConfiguration(Timeout);
        }
        /// <summary>
        /// create a copy of current configuration to modify
        /// </summary>
        public IAsyncResult BeginStartConfiguration(Action<Error> cb)
        {
            // The callback form hands back the subclass's IAsyncResult as it is, and this wrapper
            // adds no waiting or error handling of its own.
            return BeginStartConfiguration(cb, Timeout);
        }

        /// <summary>
        /// update configuration on running engine
        /// </summary>
        public Error EndConfiguration()
        {
            // This pairs with StartConfiguration and passes on the subclass's error code without
            // checking that a configuration was started.
            return EndConfiguration(Timeout);
        }

        /// <summary>
        /// create a copy of current configuration to generate report
        /// </summary>
        public Error StartReport()
        {
            // This pairs with EndReport, and each step simply forwards to its abstract overload
            // with the default timeout.
            return StartReport(Timeout);
        }

        /// <summary>
        /// create a copy of current configuration to generate report
        /// </summary>
        public IAsyncResult BeginStartReport(Action<Error> cb)
        {
            // This forwards with the default timeout and adds nothing of its own.
            return BeginStartReport(cb, Timeout);
        }

        /// <summary>
        /// discard changes
        /// </summary>
        public Error EndReport()
        {
            // EndReport has no callback form here, so ending a report always blocks the caller.
            return EndReport(Timeout);
        }

        /// <summary>
        /// toggles the expert mode
        /// </summary>
        /// <param name="mode">true =&gt; enabled, false =&gt; disabled</param>
        /// <returns>Error code</returns>
        public Error SetExpertMode(bool mode)
        {
            // This forwards with the default timeout. Whether the mode change needs
            // StartConfiguration first is left to the subclass.
            return SetExpertMode(mode, Timeout);
        }

        /// <summary>
        /// toggles the expert mode
        /// </summary>
        /// <param name="mode">true =&gt; enabled, false =&gt; disabled</param>
        public IAsyncResult BeginSetExpertMode(Action<Error> cb, bool mode)
        {
            // This forwards with the default timeout, and the callback gets the subclass's error
            // code.
            return BeginSetExpertMode(cb, mode, Timeout);
        }

        /// <summary>
        /// toggles use of active directory
        /// </summary>
        /// <param name="enabled">true =&gt; enabled, false =&gt; disabled</param>
        /// <returns>Error code</returns>
        public Error SetActiveDirectoryEnabled(bool enabled)
        {
            // This forwards with the default timeout and passes the flag through unchanged.
            return SetActiveDirectoryEnabled(enabled, Timeout);
        }

        /// <summary>
        /// toggles use of active directory
        /// </summary>
        /// <param name="enabled">true =&gt; enabled, false =&gt; disabled</param>
        public IAsyncResult BeginSetActiveDirectoryEnabled(Action<Error> cb, bool enabled)
        {
            // This forwards with the default timeout and passes the flag through unchanged.
            return BeginSetActiveDirectoryEnabled(cb, enabled, Timeout);
        }
        #region utility functions

        /// <summary>
        /// get a list of all groups known to the server.
        /// </summary>
        /// <returns>List of GroupEntities</returns>
        public abstract List<GroupEntity> GetGroupEntitiesGeneric();

        /// <summary>
        /// return all groups defined on the server
        /// </summary>
        /// <returns>returns a list of GroupEntities</returns>
        public ArrayList GetGroupEntities()
        {
            // This is a non-generic copy of the typed list for callers that still work with
            // ArrayList. The abstract generic method decides what the list holds, and this wrapper
            // adds and drops nothing.
            return new ArrayList(GetGroupEntitiesGeneric());
        }

        /// <summary>
        /// Searches for a group on the server by its internal ID
        /// </summary>
        /// <param name="id">internal ID of the group</param>
        /// <returns>GroupEntity or null if the group is not known</returns>
        public abstract GroupEntity GetGroupEntityByID(long id);

        /// <summary>
        /// Returns an group with the specified ID.
        /// If an group with this id is not already known, create it.
        /// </summary>
        /// <param name="id">ID of the group.</param>
        public abstract GroupEntity GetGroupEntity(long id);

        /// <summary>
        /// get a list of all useres known to the server.
        /// </summary>
        /// <returns>List of UserEntities</returns>
        public abstract List<UserEntity> GetUserEntitiesGeneric();

        /// <summary>
        /// return all users defined on the server
        /// </summary>
        /// <returns>returns a list of UserEntities</returns>
        public ArrayList GetUserEntities()
        {
            // This is a non-generic copy of the typed user list for older callers. It wraps
            // GetUserEntitiesGeneric in the same way GetGroupEntities wraps the group list.
            return new ArrayList(GetUserEntitiesGeneric());
        }

        /// <summary>
        /// Searches for a user on the server by its internal ID
        /// </summary>
        /// <param name="id">internal ID of the user</param>
        /// <returns>UserEntity or null if the user is not known</returns>
        public abstract UserEntity GetUserEntityByID(long id);

        /// <summary>
        /// Returns an user with the specified ID.
        /// If an user with this id is not already known, create it.
        /// </summary>
        /// <param name="id">ID of the user.</param>
        public abstract UserEntity GetUserEntity(long id);

        /// <summary>
        /// Returns a list of all users known to active directory
        /// </summary>
        /// <param name="samAccountNames">list of users known to active directory</param>
        /// <returns>Error code</returns>
        public abstract Error GetAllUsersAD(out List<String> samAccountNames);

        /// <summary>
        /// Calculates the virtual rights for user from active directory based on its AD groups
        /// </summary>
        /// <param name="samAccountName">name of user known to active directory</param>
        /// <param name="result">calculated result</param>
        /// <returns>Error code</returns>
        public abstract Error GetVirtualRightsAD(String samAccountName, out VirtualUserEntity result);

        /// <summary>
        /// Returns the virtual rights for a user based on its groups
        /// </summary>
        /// <param name="user">user entry</param>
        /// <param name="result">virtual rights for user</param>
        /// <returns>Error code</returns>
        public abstract Error GetVirtualRights(UserEntity user, out VirtualUserEntity result);
        /// <summary>
        /// Returns the virtual rights for a group
        /// </summary>
        /// <param name="group">the user group</param>
        /// <param name="result">virtua rights for the groups</param>
        /// <returns>Error code</returns>
        public abstract Error GetVirtualRights(GroupEntity group, out VirtualGroupEntity result);
        #endregion

        #region user management functions

        /// <summary>
        /// add a new user to the server.
        /// </summary>
        /// <param name="info">properties of the user</param>
        public Error AddUser(UserInfo info, string pass)
        {
            // The password is handed over as given, and this wrapper does no checking or changing
            // of it.
            return AddUser(info, pass, Timeout);
        }
        /// <summary>
        /// add a new user to the server.
        /// </summary>
        public abstract Error AddUser(UserInfo info, string pass, int timeout);

        /// <summary>
        /// add a new user to the server.
        /// </summary>
        /// <param name="info">properties of the user</param>
        public IAsyncResult BeginAddUser(Action<Error> cb, UserInfo info, string passwd)
        {
            // This forwards with the default timeout and passes the password through unchanged.
            return BeginAddUser(cb, info, passwd, Timeout);
        }
        /// <summary>
        /// add a new user to the server.
        /// </summary>
        /// <param name="info">properties of the user</param>
        public abstract IAsyncResult BeginAddUser(Action<Error> cb, UserInfo info, string passwd, int timeout);

        /// <summary>
        /// update a user on the server.
        /// </summary>
        /// <param name="user">Properties of the user</param>
        public Error UpdateUser(UserInfo user)
        {
            // This forwards with the default timeout.
            return UpdateUser(user, Timeout);
        }
        /// <summary>
        /// update a user on the server.
        /// </summary>
        /// <param name="user">Properties of the user</param>
        public abstract Error UpdateUser(UserInfo user, int timeout);

        /// <summary>
        /// update a user on the server.
        /// </summary>
        /// <param name="info">Properties of the user</param>
        public IAsyncResult BeginUpdateUser(Action<Error> cb, UserInfo info)
        {
            // This forwards with the default timeout.
            return BeginUpdateUser(cb, info, Timeout);
        }
        /// <summary>
        /// update a user on the server.
        /// </summary>
        /// <param name="info">Properties of the user</param>
        public abstract IAsyncResult BeginUpdateUser(Action<Error> cb, UserInfo info, int timeout);

        /// <summary>
        /// Retrieves informationen about a user from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="info">Information about the user</param>
        /// <returns>Returns an error code</returns>
        public Error GetUserInfo(long id, out UserInfo info)
        {
            // Note the parameter order: timeout comes before the out value in the long overload.
            return GetUserInfo(id, Timeout, out info);
        }

        /// <summary>
        /// Retrieves informationen about a user from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="info">Information about the user</param>
        /// <returns>Returns an error code</returns>
        public abstract Error GetUserInfo(long id, int timeout, out UserInfo info);

        /// <summary>
        /// Retrieves informationen about a user from the server.
        /// </summary>
        /// <param name="cb">Callback</param>
        /// <param name="id">ID of the user</param>
        /// <returns>Returns an async result which can be used to abort the call</returns>
        public IAsyncResult BeginGetUserInfo(GetUserInfoCallback cb, long id)
        {
            // This forwards with the default timeout, and the callback type is the one the long
            // overload uses.
            return BeginGetUserInfo(cb, id, Timeout);
        }

        /// <summary>
        /// Retrieves informationen about a user from the server.
        /// </summary>
        /// <param name="cb">Callback</param>
        /// <param name="id">ID of the user</param>
        /// <returns>Returns an async result which can be used to abort the call</returns>
        public abstract IAsyncResult BeginGetUserInfo(GetUserInfoCallback cb, long id, int timeout);

        /// <summary>
        /// Retrieves permissions of a useres from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="list">List of permissions</param>
        /// <returns>Returns an error code</returns>
        public Error GetUserPermissions(long id, out ArrayList list)
        {
            // This takes the ArrayList path, which goes through the conversion overload below.
            return GetUserPermissions(id, Timeout, out list);
        }

        /// <summary>
        /// Retrieves permissions of a useres from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="list">List of permissions</param>
        /// <returns>Returns an error code</returns>
        public Error GetUserPermissions(long id, int timeout, out ArrayList list)
        {
            // Pre-set to an empty list so callers always get a non-null ArrayList, even when the
            // typed call fails and leaves its own out value unusable.
            list = new ArrayList();
            List<Right> genlist;
            // The ArrayList form only wraps the typed List<Right> overload, so the server query
            // itself lives in one abstract method that subclasses implement once.
            Error errc = GetUserPermissions(id, timeout, out genlist);
            // The typed result is copied only on Error.OK. On any other code the caller gets the
            // empty list from above, never a partial one, and still sees the error code.
            if (errc == Error.OK)
            {
                // This builds a new ArrayList from the typed list, so later edits to one list do
                // not change the other. The Right elements are shared, not copied.
                list = new ArrayList(genlist);
            }
            // The error code is passed through unchanged, so callers can tell an empty result on
            // OK apart from a failed call, even though both come with an empty list.
            return errc;
        }

        /// <summary>
        /// Retrieves permissions of a useres from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="list">List of permissions</param>
        /// <returns>Returns an error code</returns>
        public Error GetUserPermissions(long id, out List<Right> list)
        {
            // This typed short form skips the ArrayList copy and calls the abstract method
            // directly.
            return GetUserPermissions(id, Timeout, out list);
        }
        /// <summary>
        /// Retrieves permissions of a useres from the server.
        /// </summary>
        /// <param name="id">ID of the user</param>
        /// <param name="list">List of permissions</param>
        /// <returns>Returns an error code</returns>
        public abstract Error GetUserPermissions(long id, int timeout, out List<Right> list);


        /// <summary>
        /// Deletes a user from the server.
        /// </summary>
        /// <param name="user">user to be deleted</param>
        public Error DeleteUser(UserEntity user)
        {
            // This forwards with the default timeout and passes the entity as given.
            return DeleteUser(user, Timeout);
        }

        /// <summary>
        /// Deletes a user from the server.
        /// </summary>
        /// <param name="user">user to be deleted</param>
        public abstract Error DeleteUser(UserEntity user, int timeout);

        /// <summary>
        /// Deletes a user from the server.
        /// </summary>
        /// <param name="user">user to be deleted</param>
        public IAsyncResult BeginDeleteUser(Action<Error> cb, UserEntity user)
        {
            // This forwards with the default timeout.
            return BeginDeleteUser(cb, user, Timeout);
        }

        /// <summary>
        /// Deletes a user from the server.
        /// </summary>
        /// <param name="user">user to be deleted</param>
        public abstract IAsyncResult BeginDeleteUser(Action<Error> cb, UserEntity user, int timeout);

        #endregion


        #region group management functions

        /// <summary>
        /// deletes a user group on the server
        /// </summary>
        /// <param name="group">group to be deleted</param>
        public Error DeleteGroup(GroupEntity group)
        {
            // This forwards with the default timeout.
            return DeleteGroup(group, Timeout);
        }

        /// <summary>
        /// deletes a user group on the server
        /// </summary>
        /// <param name="group">group to be deleted</param>
        public abstract Error DeleteGroup(GroupEntity group, int timeout);

        /// <summary>
        /// deletes a user group on the server
        /// </summary>
        /// <param name="group">group to be deleted</param>
        public IAsyncResult BeginDeleteGroup(Action<Error> cb, GroupEntity group)
        {
            // This forwards with the default timeout.
            return BeginDeleteGroup(cb, group, Timeout);
        }

        /// <summary>
        /// deletes a user group on the server
        /// </summary>
        /// <param name="group">group to be deleted</param>
        public abstract IAsyncResult BeginDeleteGroup(Action<Error> cb, GroupEntity group, int timeout);

        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="name">name of the group</param>
        public Error AddGroup(long id, string name)
        {
            // This goes through the overload that builds a GroupInfo from the ID and name.
            return AddGroup(id, name, Timeout);
        }
        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="name">name of the group</param>
        public Error AddGroup(long id, string name, int timeout)
        {
            // Only ID and Name are set. Every other GroupInfo member keeps whatever the GroupInfo
            // constructor gives it, so a group added through this overload has nothing else filled
            // in.
            GroupInfo info = new GroupInfo();
            info.ID = id;
            info.Name = name;

            // This goes through the GroupInfo overload, so the abstract AddGroup(GroupInfo, int)
            // is the one place that sends a new group to the server.
            return AddGroup(info, timeout);
        }

        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="info">properties of the group</param>
        public Error AddGroup(GroupInfo info)
        {
            // This forwards with the default timeout.
            return AddGroup(info, Timeout);
        }
        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="info">properties of the group</param>
        public abstract Error AddGroup(GroupInfo info, int timeout);

        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="name">name of the group</param>
        public IAsyncResult BeginAddGroup(Action<Error> cb, long id, string name)
        {
            // This goes through the callback overload that builds a GroupInfo.
            return BeginAddGroup(cb, id, name, Timeout);
        }

        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="name">name of the group</param>
        public IAsyncResult BeginAddGroup(Action<Error> cb, long id, string name, int timeout)
        {
            // This builds the same ID-and-name-only GroupInfo as the blocking AddGroup(long,
            // string, int), so a group gets the same fields whether it is added by the blocking or
            // the callback form.
            GroupInfo info = new GroupInfo();
            info.ID = id;
            info.Name = name;

            // The callback is passed along unchanged, so when and on which thread it runs depends
            // only on the abstract BeginAddGroup(cb, GroupInfo, int).
            return BeginAddGroup(cb, info, timeout);
        }

        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="info">properties of the group</param>
        public IAsyncResult BeginAddGroup(Action<Error> cb, GroupInfo info)
        {
            // This forwards with the default timeout.
            return BeginAddGroup(cb, info, Timeout);
        }
        /// <summary>
        /// add a ne user group to the server.
        /// </summary>
        /// <param name="info">properties of the group</param>
        public abstract IAsyncResult BeginAddGroup(Action<Error> cb, GroupInfo info, int timeout);

        /// <summary>
        /// update a user group on the server.
        /// </summary>
        /// <param name="info">Properties of the group</param>
        public Error UpdateGroup(GroupInfo info)
        {
            // There is no callback form of UpdateGroup here, so this call always blocks.
            return UpdateGroup(info, Timeout);
        }
        /// <summary>
        /// update a user group on the server.
        /// </summary>
        /// <param name="info">Properties of the group</param>
        public abstract Error UpdateGroup(GroupInfo info, int timeout);

        /// <summary>
        /// retrieves group properties from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="info">Properites of the group</param>
        public Error GetGroupInfo(long id, out GroupInfo info)
        {
            // This forwards with the default timeout, which comes before the out value in the long
            // overload.
            return GetGroupInfo(id, Timeout, out info);
        }

        /// <summary>
        /// retrieves group properties from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="info">Properites of the group</param>
        public abstract Error GetGroupInfo(long id, int timeout, out GroupInfo info);

        /// <summary>
        /// retrieves an group's full informations from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="cb">callback to be called when information was retrieved</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public IAsyncResult BeginGetGroupInfo(GetGroupInfoCallback cb, long id)
        {
            // This forwards with the default timeout.
            return BeginGetGroupInfo(cb, id, Timeout);
        }
        /// <summary>
        /// retrieves an group's full informations from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="cb">callback to be called when information was retrieved</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public abstract IAsyncResult BeginGetGroupInfo(GetGroupInfoCallback cb, long id, int timeout);

        /// <summary>
        /// retrieves permissions of an group from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="list">List of permissions of the group</param>
        public Error GetGroupPermissions(long id, out List<Right> list)
        {
            // Unlike users, groups have no ArrayList form; only the typed list is offered.
            return GetGroupPermissions(id, Timeout, out list);
        }
        /// <summary>
        /// retrieves permissions of an group from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="list">List of permissions of the group</param>
        public abstract Error GetGroupPermissions(long id, int timeout, out List<Right> list);

        /// <summary>
        /// retrieves permissions of a group from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="cb">callback to be called with all permissions</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public IAsyncResult BeginGetGroupPermissions(GetGroupPermissionsCallback cb, long id)
        {
            // This forwards with the default timeout.
            return BeginGetGroupPermissions(cb, id, Timeout);
        }
        /// <summary>
        /// retrieves permissions of an group from the server
        /// </summary>
        /// <param name="id">ID of the group</param>
        /// <param name="cb">callback to be called with all permissions</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public abstract IAsyncResult BeginGetGroupPermissions(GetGroupPermissionsCallback cb, long id, int timeout);

        /// <summary>
        /// adds a user to the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be added</param>
        /// <param name="groupID">ID of a group</param>
        /// <returns>Returns an Error code</returns>
        public Error AddUserToGroup(long userID, long groupID)
        {
            // The user ID comes first and the group ID second; swapping them still compiles
            // because both are long.
            return AddUserToGroup(userID, groupID, Timeout);
        }
        /// <summary>
        /// adds a user to the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be added</param>
        /// <param name="groupID">ID of a group</param>
        /// <returns>Returns an Error code</returns>
        public abstract Error AddUserToGroup(long userID, long groupID, int timeout);

        /// <summary>
        /// adds a user to the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be added</param>
        /// <param name="groupID">ID of a group</param>
        /// <param name="cb">callback called after completion</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public IAsyncResult BeginAddUserToGroup(Action<Error> cb, long userID, long groupID)
        {
            // The callback comes first, then the user ID, then the group ID.
            return BeginAddUserToGroup(cb, userID, groupID, Timeout);
        }
        /// <summary>
        /// adds a user to the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be added</param>
        /// <param name="groupID">ID of a group</param>
        /// <param name="cb">callback called after completion</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public abstract IAsyncResult BeginAddUserToGroup(Action<Error> cb, long userID, long groupID, int timeout);


        /// <summary>
        /// removes a user from the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be removed</param>
        /// <param name="groupID">ID of a group</param>
        /// <returns>Returns an Error code</returns>
        public Error RemoveUserFromGroup(long userID, long groupID)
        {
            // The user ID comes first and the group ID second; both are long, so a swap still
            // compiles.
            return RemoveUserFromGroup(userID, groupID, Timeout);
        }
        /// <summary>
        /// removes a user from the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be removed</param>
        /// <param name="groupID">ID of a group</param>
        /// <returns>Returns an Error code</returns>
        public abstract Error RemoveUserFromGroup(long userID, long groupID, int timeout);

        /// <summary>
        /// removes a user from the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be removed</param>
        /// <param name="groupID">ID of a group</param>
        /// <param name="cb">callback called after completion</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public IAsyncResult BeginRemoveUserFromGroup(Action<Error> cb, long userID, long groupID)
        {
            // This forwards with the default timeout.
            return BeginRemoveUserFromGroup(cb, userID, groupID, Timeout);
        }
        /// <summary>
        /// removes a user from the group on the server
        /// </summary>
        /// <param name="userID">ID of the user to be removed</param>
        /// <param name="groupID">ID of a group</param>
        /// <param name="cb">callback called after completion</param>
        /// <returns>Returns an AsyncResult which can be used to abort the call</returns>
        public abstract IAsyncResult BeginRemoveUserFromGroup(Action<Error> cb, long userID, long groupID, int timeout);

        /// <summary>
        /// add a new right entry
        /// </summary>
        /// <param name="right">right entry</param>
        public Error AddRight(Right right)
        {
            // This forwards with the default timeout.
            return AddRight(right, Timeout);
        }
        /// <summary>
        /// add a new right entry
        /// </summary>
        /// <param name="right">right entry</param>
        public abstract Error AddRight(Right right, int timeout);

        /// <summary>
        /// add a new right entry
        /// </summary>
        /// <param name="right">right entry</param>
        /// <param name="cb">callback called after completion</param>
        public IAsyncResult BeginAddRight(Action<Error> cb, Right right)
        {
            // This forwards with the default timeout.
            return BeginAddRight(cb, right, Timeout);
        }
        /// <summary>
        /// add a new right entry
        /// </summary>
        /// <param name="right">right entry</param>
        /// <param name="cb">callback called after completion</param>
        public abstract IAsyncResult BeginAddRight(Action<Error> cb, Right right, int timeout);

        /// <summary>
        /// removes a right
        /// </summary>
        /// <param name="right">right entry to be removed</param>
        public Error RemoveRight(Right right)
        {
            // This forwards with the default timeout.
            return RemoveRight(right, Timeout);
        }
        /// <summary>
        /// removes a right
        /// </summary>
        /// <param name="right">right entry to be removed</param>
        public abstract Error RemoveRight(Right right, int timeout);

        /// <summary>
        /// removes a right
        /// </summary>
        /// <param name="right">right entry to be removed</param>
        /// <param name="cb">callback called after completion</param>
        public IAsyncResult BeginRemoveRight(Action<Error> cb, Right right)
        {
            // This forwards with the default timeout.
            return BeginRemoveRight(cb, right, Timeout);
        }
        /// <summary>
        /// removes a right
        /// </summary>
        /// <param name="right">right entry to be removed</param>
        /// <param name="cb">callback called after completion</param>
        public abstract IAsyncResult BeginRemoveRight(Action<Error> cb, Right right, int timeout);

        #endregion
    }
}
