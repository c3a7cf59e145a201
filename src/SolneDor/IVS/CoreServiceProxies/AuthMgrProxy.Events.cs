/*
 * Keeps this proxy's local authorization model in step with incoming event notifications and with
 * its server connection. The notify method sorts each event by type. Config, user and group events
 * reload settings or patch the cached users, groups and entity tree, and user and group changes
 * are passed on to the EntityMgrProxy as synthesized entity events. In a non-service proxy,
 * status, password, right and membership events then recompute the current user's rights. Rights
 * rechecks report each changed id through checkRightsCallback before callers fire one completion
 * event, onTimerElapsed repeats the check at time-range boundaries, and an SRPC error starts
 * reconnect on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.DirectoryServices;
using System.Timers;
using System.Globalization;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CoreServiceProxies.RPC;

using log4net;
using System.Collections;
using System.Windows.Forms;

namespace SolneDor.IVS.CoreServiceProxies
{
    public partial class AuthMgrProxy : ICAuthMgrProxy
    {
        #region RPC

        /// <summary>
        /// Handles one event in two passes: an if/else-if chain for config, entity, user and group
        /// events, then, for non-service proxies, a second chain for status, password, right and
        /// membership events. The two chains test disjoint event types, so each event reaches at
        /// most one branch. Paths that change rights call a CheckRights variant with
        /// checkRightsCallback, which reports each changed id, and then fireAuthDataChangedComplete
        /// to close the batch.
        /// </summary>
        protected void notify(IVSEventArgs args)
        {
            // Prefix for every log line written by this method.
            string SMETH = "[" + getName() + ".notify]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(SMETH + " Event = " + args);
            }

            #region CONFIG
            // For config events, the source ids of the AuthorizationMgr (3) and the Calendar (1051)
            // and an entity type of TimeRange each trigger their own reload. A single event can
            // match more than one block, and then rights are checked again for each match.
            if (args.Type == EventType.EntityChanged)
            {
                #region Expert Mode, Calendar, Installation
                // Mode and the Active Directory flag are reloaded before CheckRights, so the
                // recheck runs against the freshly loaded settings.
                if (args.SourceID == (long)EntityID.AuthorizationMgr)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(SMETH + " Check Expert Mode ");
                    }
                    initMode();
                    initActiveDirectoryEnabled();
                    _root.CheckRights(checkRightsCallback);
                    fireAuthDataChangedComplete();
                    fireAuthEvent(args);
                }
                // Time ranges are reloaded and rights rechecked before calcTimerTick, so the timer
                // is recalculated from the new ranges.
                if (((EntityChangedArgs)args).EntityType == EntityType.TimeRange)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(SMETH + " Reload TimeRanges");
                    }
                    initTimeRanges();
                    _root.CheckRights(checkRightsCallback);
                    calcTimerTick();
                    fireAuthDataChangedComplete();
                    fireAuthEvent(args);
                }
                if (args.SourceID == (long)EntityID.Calendar)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(SMETH + " Reload Calendar");
                    }
                    initCalendar();
                    _root.CheckRights(checkRightsCallback);
                    fireAuthDataChangedComplete();
                    fireAuthEvent(args);
                }
                #endregion Expert Mode, Calendar, Installation
                #region DigitalInputs
                // A group is gated by a digital input when its DigitalInputID is zero or more;
                // negative means no gate. If the changed entity is a child of any such input in
                // the Admin tree, rights are rechecked once, because break stops at the first
                // match. This scan runs for every EntityChanged event, apart from the three blocks
                // above, so one event can trigger several rechecks.
                bool checkRights = false;
                foreach (GroupEntity eGrp in _groupsOfCurrentUser)
                {
                    if (eGrp.DigitalInputID >= 0)
                    {
                        if (CoreServiceHelper.GetIEntityMgrProxy(InstallationID).IsChild(TreeType.Admin, args.SourceID, eGrp.DigitalInputID, true))
                        {
                            checkRights = true;
                            break;
                        }
                    }
                }
                if (checkRights)
                {
                    _root.CheckRights(checkRightsCallback);
                    fireAuthDataChangedComplete();
                    fireAuthEvent(args);
                }
                #endregion DigitalInputs
            }
            #endregion CONFIG

            #region ENTITY_ADDED
            else if (args.Type == EventType.EntityAdded)
            {
                // The as-cast guards against an event whose class does not match its Type; such an
                // event is logged and dropped.
                EntityAddedArgs addedArgs = args as EntityAddedArgs;
                if (addedArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.EntityAdded);
                    return;
                }
                // Only additions to the User tree patch the local model; additions to other trees
                // are ignored here.
                if (addedArgs.TreeType == TreeType.User)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(SMETH + " Adding " + addedArgs.SourceID + " to " + addedArgs.ParentID + " at index " + addedArgs.Index);
                    }

                    // The child is built from the entity manager's local copy of the entity and
                    // the current _mode. It is created before the parent lookup, so it is
                    // discarded when the parent is not cached.
                    InternalAuthEntity child = new InternalAuthEntity(CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetLocalEntity(TreeType.User, addedArgs.SourceID), _mode);
                    child.InstallationID = InstallationID;
                    // Both the key check and the null check are needed, because the map can hold a
                    // null value under a known key.
                    if (!_idToEntity.ContainsKey(addedArgs.ParentID))
                    {
                        _log.Error(SMETH + " Parent not in local cache");
                        return;
                    }
                    InternalAuthEntity parent = _idToEntity[addedArgs.ParentID];
                    if (parent == null)
                    {
                        _log.Error(SMETH + " Parent not a InternalAuthEntity");
                        return;
                    }
                    // Note This just adds the new entity to proxie's entity model!
                    // This does not change the underlying CFG!
                    parent.AddChild(child);
                    // The child's rights are checked without a callback, so no per-id change or
                    // completion event is fired for an added entity. It is registered in
                    // _idToEntity only after it is attached to its parent.
                    child.CheckRights();
                    _idToEntity[child.ID] = child;
                }
            }
            #endregion ENTITY_ADDED

            #region ENTITY_MOVED
            else if (args.Type == EventType.EntityMoved)
            {
                // Same as-cast guard as for additions: a mismatched event class is logged and
                // dropped.
                EntityMovedArgs movedArgs = args as EntityMovedArgs;
                if (movedArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.EntityMoved);
                    return;
                }
                if (movedArgs.TreeType == TreeType.User)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(SMETH + " Moving " + movedArgs.SourceID + " to " + movedArgs.ParentID);
                    }
                    // The moving entity and its new parent must both be cached; if either is
                    // missing, nothing changes.
                    if (!_idToEntity.ContainsKey(movedArgs.SourceID))
                    {
                        _log.Error(SMETH + " Entity [ " + movedArgs.SourceID + " not in local cache");
                        return;
                    }
                    if (!_idToEntity.ContainsKey(movedArgs.ParentID))
                    {
                        _log.Error(SMETH + " Entity [ " + movedArgs.ParentID + " not in local cache");
                        return;
                    }
                    InternalAuthEntity moving = _idToEntity[movedArgs.SourceID];
                    InternalAuthEntity newParent = _idToEntity[movedArgs.ParentID];
                    if (moving == null || newParent == null)
                    {
                        _log.Error(SMETH + " NullPointer");
                        return;
                    }

                    // The entity is detached from its old parent before it is attached to the new
                    // one, so it never sits under two parents at once.
                    moving.Parent.RemoveChild(moving);
                    newParent.AddChild(moving);

                    // Rights are rechecked from the moved entity, since inherited rights may
                    // differ under the new parent. The completion event fires only when that check
                    // returns true, and a move fires no auth event.
                    if (moving.CheckRights(checkRightsCallback))
                    {
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug(SMETH + " Auth data changed, fire Auth Event");
                        }
                        fireAuthDataChangedComplete();
                    }
                    else
                    {
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug(SMETH + " Auth data did not change");
                        }
                    }
                }
            }
            #endregion ENTITY_MOVED

            #region USER
            #region USER_ADDED
            else if (args.Type == EventType.UserAdded)
            {
                // Same as-cast guard: an event whose class does not match UserAdded is logged and
                // dropped.
                UserAddedArgs uArgs = args as UserAddedArgs;
                if (uArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.UserAdded);
                    return;
                }
                // The cache is patched only when _idToUser exists; when it is null, the events
                // below are still fired.
                if (_idToUser != null)
                {
                    if (_idToUser.ContainsKey(args.SourceID))
                    {
                        _log.Warn("User already known: " + args.SourceID + ", Event : " + args);
                    }
                    else
                    {
                        // The cache is keyed by the event's SourceID, while the event's UserID
                        // goes into the entity and is used below as the forwarded source id.
                        UserEntity user = new UserEntity(uArgs.SourceID, uArgs.Name, uArgs.UserID, 17, true);
                        user.InstallationID = InstallationID;
                        _idToUser[uArgs.SourceID] = user;
                    }
                }
                // The auth event fires first. A synthesized EntityAddedArgs is then pushed into
                // EntityMgrProxy.notify, taking its id from the manager's NextEventID and the
                // user's UserID as source, so listeners on the Admin entity tree learn of the new
                // user.
                fireAuthEvent(args);
                EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                EntityAddedArgs eArgs = new EntityAddedArgs(eMgr.NextEventID, (long)uArgs.UserID, -1, DateTime.Now, TreeType.Admin, (long)EventType.EntityMoved, -1);
                eArgs.InstallationID = InstallationID;
                eMgr.notify(eArgs);
            }
            #endregion USER_ADDED

            #region USER_REMOVED
            else if (args.Type == EventType.UserRemoved)
            {
                // Same as-cast guard: an event whose class does not match UserRemoved is logged
                // and dropped.
                UserRemovedArgs uArgs = args as UserRemovedArgs;
                if (uArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.UserRemoved);
                    return;
                }
                // Removing the logged-in user only writes a warning, and processing continues as
                // for any other user.
                if (_userEntity != null && uArgs.UserID == _userEntity.UserID)
                {
                    _log.Warn(SMETH + " FIXME : Removed active user, what to do?");

                }
                if (_idToUser != null)
                {
                    if (_idToUser.ContainsKey(args.SourceID))
                    {
                        _idToUser.Remove(args.SourceID);
                    }
                    else
                    {
                        _log.Warn("User not known: " + args.SourceID + ", Event : " + args);
                    }
                }
                fireAuthEvent(args);
                // The removal is forwarded to the entity manager as an EntityDeletedArgs of
                // EntityType.User, keyed by UserID.
                EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                EntityDeletedArgs eArgs = new EntityDeletedArgs(eMgr.NextEventID, (long)uArgs.UserID, -1, DateTime.Now, EntityType.User);
                eArgs.InstallationID = InstallationID;
                eMgr.notify(eArgs);
            }
            #endregion USER_REMOVED

            #region USER_UPDATED
            else if (args.Type == EventType.UserUpdated)
            {
                // Same as-cast guard: an event whose class does not match UserUpdated is logged
                // and dropped.
                UserUpdatedArgs uArgs = args as UserUpdatedArgs;
                if (uArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.UserUpdated);
                    return;
                }
                UserEntity eToChange = null;
                if (_idToUser != null)
                {
                    if (_idToUser.ContainsKey(args.SourceID))
                    {
                        eToChange = _idToUser[args.SourceID];
                        // Name and Enabled are changed in place on the cached entity, so holders
                        // of that entity see the update.
                        eToChange.Name = uArgs.Name;
                        eToChange.Enabled = uArgs.Active;
                    }
                    else
                    {
                        _log.Warn("Unknown User : " + args.SourceID + ", Event : " + args);
                    }
                }
                // When the updated user is the logged-in one, the user info is fetched again; if
                // GetUserInfo fails, the old _userInfo stays in place.
                if (_userInfo != null && uArgs.UserID == _userInfo.ID)
                {
                    UserInfo ui;
                    Error err = GetUserInfo(uArgs.UserID, out ui);
                    if (err == Error.OK)
                    {
                        _userInfo = ui;
                    }
                }
                // Both events fire even for an unknown user, but the change is forwarded to the
                // entity manager only when a cached entry was updated.
                fireAuthEvent(args);
                fireAuthDataChangedComplete();
                if (eToChange != null)
                {
                    EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                    EntityChangedArgs eArgs = new EntityChangedArgs(eMgr.NextEventID, eToChange.UserID, -1, DateTime.Now, EntityType.User);
                    eArgs.InstallationID = InstallationID;
                    eMgr.notify(eArgs);
                }
            }
            #endregion USER_UPDATED
            #endregion USER

            #region GROUP
            #region GROUP_ADDED
            else if (args.Type == EventType.GroupAdded)
            {
                // Mirrors user addition: same as-cast guard, the cache is keyed by SourceID, the
                // entity carries GroupID, and the forwarded EntityAddedArgs uses GroupID as
                // source.
                GroupAddedArgs gArgs = args as GroupAddedArgs;
                if (gArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.GroupAdded);
                    return;
                }
                if (_idToGroup != null)
                {
                    if (_idToGroup.ContainsKey(args.SourceID))
                    {
                        _log.Warn("Group already known: " + args.SourceID + ", Event : " + args);
                    }
                    else
                    {
                        GroupEntity g = new GroupEntity(gArgs.SourceID, gArgs.Name, gArgs.GroupID, -1, 18, true);
                        g.InstallationID = InstallationID;
                        _idToGroup[args.SourceID] = g;
                    }
                }
                fireAuthEvent(args);
                EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                EntityAddedArgs eArgs = new EntityAddedArgs(eMgr.NextEventID, (long)gArgs.GroupID, -1, DateTime.Now, TreeType.Admin, (long)EventType.EntityMoved, -1);
                eArgs.InstallationID = InstallationID;
                eMgr.notify(eArgs);
            }
            #endregion GROUP_ADDED

            #region GROUP_REMOVED
            else if (args.Type == EventType.GroupRemoved)
            {
                // Same as-cast guard: an event whose class does not match GroupRemoved is logged
                // and dropped.
                GroupRemovedArgs gArgs = args as GroupRemovedArgs;
                if (gArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.GroupRemoved);
                    return;
                }
                if (_idToGroup != null)
                {
                    if (_idToGroup.ContainsKey(args.SourceID))
                    {
                        _idToGroup.Remove(args.SourceID);
                    }
                    else
                    {
                        _log.Warn("Unknown Group : " + args.SourceID + ", Event : " + args);
                    }
                }
                fireAuthEvent(args);
                EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                // Group removals are forwarded with EntityType.User, the same entity type used for
                // users.
                EntityDeletedArgs eArgs = new EntityDeletedArgs(eMgr.NextEventID, (long)gArgs.GroupID, -1, DateTime.Now, EntityType.User);
                eArgs.InstallationID = InstallationID;
                eMgr.notify(eArgs);
            }
            #endregion GROUP_REMOVED

            #region GROUP_UPDATED
            else if (args.Type == EventType.GroupUpdated)
            {
                // Same as-cast guard: an event whose class does not match GroupUpdated is logged
                // and dropped.
                GroupUpdatedArgs gArgs = args as GroupUpdatedArgs;
                if (gArgs == null)
                {
                    _log.Error(SMETH + " " + args + " is not of type " + EventType.GroupUpdated);
                    return;
                }
                GroupEntity eToChange = null;
                if (_idToGroup != null)
                {
                    if (_idToGroup.ContainsKey(args.SourceID))
                    {
                        eToChange = _idToGroup[args.SourceID];
                        eToChange.Name = gArgs.Name;
                        eToChange.Enabled = gArgs.Active;

                        // The group's time range is replaced in the root of the model with the
                        // event's TimeRangeID, and any rights that change are reported through the
                        // callback. The completion event can fire twice for one group update:
                        // here, and again below when the current user belongs to the group.
                        _root.UpdateTimeRange(eToChange.GroupID, gArgs.TimeRangeID, checkRightsCallback);
                        fireAuthDataChangedComplete();
                    }
                    else
                    {
                        _log.Warn("Unknown Group : " + args.SourceID + ", Event : " + args);
                    }
                }
                if (eToChange != null)
                {
                    EntityMgrProxy eMgr = (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                    EntityChangedArgs eArgs = new EntityChangedArgs(eMgr.NextEventID, eToChange.GroupID, -1, DateTime.Now, EntityType.User);
                    eArgs.InstallationID = InstallationID;
                    eMgr.notify(eArgs);
                }
                // Check Rights if necessary
                foreach (GroupEntity eGrp in _groupsOfCurrentUser)
                {
                    if (eGrp.GroupID == gArgs.GroupID)
                    {
                        updateRights(checkRightsCallback);
                        fireAuthDataChangedComplete();
                        break;
                    }
                }
                // For group updates the auth event fires last, after the model and forwarded
                // events, while additions and removals fire it before forwarding.
                fireAuthEvent(args);

            }
            #endregion GROUP_UPDATED
            #endregion GROUP

            // Per-user events run only in a non-service proxy, which tracks the current user's
            // groups and rights.
            if (!_isService)
            {
                #region Digital In changed
                // Same digital-input scan as for config changes: a status change of an entity
                // under any of the current user's gating inputs triggers one recheck.
                if (args.Type == EventType.EntityStatusChanged)
                {
                    bool checkRights = false;
                    foreach (GroupEntity eGrp in _groupsOfCurrentUser)
                    {
                        if (eGrp.DigitalInputID >= 0)
                        {
                            if (CoreServiceHelper.GetIEntityMgrProxy(InstallationID).IsChild(TreeType.Admin, args.SourceID, eGrp.DigitalInputID, true))
                            {
                                checkRights = true;
                                break;
                            }
                        }
                    }
                    if (checkRights)
                    {
                        _root.CheckRights(checkRightsCallback);
                        fireAuthDataChangedComplete();
                        fireAuthEvent(args);
                    }
                }
                #endregion Digital In changed
                #region user
                else if (args.Type == EventType.PasswordChanged)
                {
                    // Only the logged-in user's record is updated; TimeAsLong is stored as the
                    // last password change.
                    PasswordChangedArgs pc = args as PasswordChangedArgs;
                    if (pc.UserID == _userInfo.ID)
                    {
                        _userInfo.LastPassChange = pc.TimeAsLong;
                    }
                }
                #endregion
                #region RIGHTS_ADDED groups
                else if (args.Type == EventType.RightAdded)
                {
                    // Same as-cast guard: an event whose class does not match RightAdded is logged
                    // and dropped.
                    RightAddedArgs raa = args as RightAddedArgs;
                    if (raa == null)
                    {
                        _log.Error(SMETH + " " + args + " is not of type " + EventType.RightAdded);
                        return;
                    }
                    // Admins skip the model update, but the auth event below still fires for them.
                    if (!IsAdmin)
                    {
                        // Search for corresponding Right
                        long timeID = -1;
                        long digInputID = -1;
                        bool groupFound = false;
                        // A right is attached only if its group is one of the current user's
                        // groups. The group's time and digital-input gates are copied into the
                        // Right. Example: a right for group 7 whose cached group has TimeID 12 and
                        // DigitalInputID -1 becomes Right(..., 7, 12, -1).
                        foreach (GroupEntity gEntity in _groupsOfCurrentUser)
                        {
                            if (gEntity.GroupID == raa.GroupID)
                            {
                                timeID = gEntity.TimeID;
                                digInputID = gEntity.DigitalInputID;
                                groupFound = true;
                                break;
                            }
                        }
                        if (groupFound)
                        {
                            if (_log.IsDebugEnabled)
                            {
                                _log.Debug(SMETH + " Need to update internal structures");
                            }
                            // The Right is created with the event's SourceID as its own id, which
                            // is the id RightRemoved later passes to RemoveRight.
                            InternalAuthEntity entity = _idToEntity[raa.EntityID];
                            entity.AddRight(new Right(InstallationID, raa.SourceID, raa.EntityID, raa.RightType, raa.GroupID, timeID, digInputID));
                            if (entity.CheckRights(checkRightsCallback))
                            {
                                if (_log.IsDebugEnabled)
                                {
                                    _log.Debug(SMETH + " Auth data changed, fire Auth Event");
                                }
                                fireAuthDataChangedComplete();
                            }
                            else
                            {
                                if (_log.IsDebugEnabled)
                                {
                                    _log.Debug(SMETH + " Auth data did not change");
                                }
                            }
                        }
                    }
                    fireAuthEvent(args);
                }
                #endregion RIGHTS_ADDED groups
                #region RIGHTS_REMOVED
                else if (args.Type == EventType.RightRemoved)
                {
                    // Same as-cast guard: an event whose class does not match RightRemoved is
                    // logged and dropped.
                    RightRemovedArgs rra = args as RightRemovedArgs;
                    if (rra == null)
                    {
                        _log.Error(SMETH + " " + args + " is not of type " + EventType.RightRemoved);
                        return;
                    }

                    if (!IsAdmin)
                    {
                        // Unlike addition, removal does not check the group: the right with this
                        // id is taken off the entity whatever group it belongs to.
                        InternalAuthEntity entity = _idToEntity[rra.EntityID];
                        entity.RemoveRight(rra.SourceID);
                        if (entity.CheckRights(checkRightsCallback))
                        {
                            if (_log.IsDebugEnabled)
                            {
                                _log.Debug(SMETH + " Auth data changed, fire Auth Event");
                            }
                            fireAuthDataChangedComplete();
                        }
                        else
                        {
                            if (_log.IsDebugEnabled)
                            {
                                _log.Debug(SMETH + " Auth data did not change");
                            }
                        }
                    }
                    fireAuthEvent(args);
                }
                #endregion RIGHTS_REMOVED
                #region group
                #region ADDED
                else if (args.Type == EventType.UserAddedToGroup)
                {
                    // Same as-cast guard: an event whose class does not match UserAddedToGroup is
                    // logged and dropped.
                    UserAddedToGroupArgs uga = args as UserAddedToGroupArgs;
                    if (uga == null)
                    {
                        _log.Error(SMETH + " " + args + " is not of type " + EventType.UserAddedToGroup);
                        return;
                    }
                    // Only membership changes of the current user's entity matter. calcTimerTick
                    // follows updateRights because the current user's groups supply the time
                    // ranges the timer watches.
                    if ((uga.SourceID == _userEntity.EntityID))
                    {
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug(SMETH + " Reload User Data");
                        }
                        updateRights(checkRightsCallback);
                        calcTimerTick();
                        fireAuthDataChangedComplete();
                    }
                    fireAuthEvent(args);
                }
                #endregion ADDED
                #region REMOVED
                else if (args.Type == EventType.UserRemovedFromGroup)
                {
                    // Same as-cast guard: an event whose class does not match UserRemovedFromGroup
                    // is logged and dropped.
                    UserRemovedFromGroupArgs ugr = args as UserRemovedFromGroupArgs;
                    if (ugr == null)
                    {
                        _log.Error(SMETH + " " + args + " is not of type " + EventType.UserRemovedFromGroup);
                        return;
                    }
                    // Handled the same way as an addition: rights are rebuilt and the timer
                    // recalculated only when the current user's entity is affected.
                    if ((ugr.SourceID == _userEntity.EntityID))
                    {
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug(SMETH + " Reload User Data");
                        }
                        updateRights(checkRightsCallback);
                        calcTimerTick();
                        fireAuthDataChangedComplete();
                    }
                    fireAuthEvent(args);
                }
                #endregion REMOVED
                #endregion group
            }
        }

        #endregion RPC

        #region Timer

        /// <summary>
        /// Rechecks rights at a time-range boundary and then rearms itself. The timer is stopped
        /// first so no further tick can fire while this one runs. The recheck and the notification
        /// are wrapped separately, so a failure in either still lets the next tick be scheduled.
        /// </summary>
        protected void onTimerElapsed(object sender, ElapsedEventArgs args)
        {
            _timer.Stop();
            string SMETH = "[" + getName() + ".onTimerElapsed]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(SMETH);
            }
            try
            {
                _root.CheckRights(checkRightsCallback);
            }
            catch (Exception e)
            {
                _log.Warn(SMETH + " CheckRights failed", e);
            }
            try
            {
                fireAuthDataChangedComplete();
            }
            catch (Exception e)
            {
                _log.Warn(SMETH + " fireAuthDataChangedComplete failed", e);
            }
            // Finds the earliest NextChange among the current user's groups with a TimeID above
            // zero; groups with zero or a negative TimeID have no time gate. If nothing is found,
            // nextTick stays MaxValue and the timer stays stopped until some other code starts it.
            DateTime nextTick = DateTime.MaxValue;
            foreach (GroupEntity eGroup in _groupsOfCurrentUser)
            {
                if (eGroup.TimeID > 0)
                {
                    ITimeRange range = GetTimeRange(eGroup.TimeID);
                    if (range == null)
                    {
                        _log.Warn(SMETH + " timeRange [ " + eGroup.TimeID + " ] not found");
                    }
                    else
                    {
                        if (range.NextChange < nextTick)
                            nextTick = range.NextChange;
                    }
                }
            }
            if (nextTick < DateTime.MaxValue)
            {
                _log.Info(SMETH + " Next Tick is " + nextTick + ", starting Timer");
                // Wait until just after the next time-range change. Example: the next change is
                // 10:00:00 and it is now 09:59:30, so the interval is 30000 + 500 = 30500 ms,
                // which lands half a second past the boundary. The tick therefore sees the new
                // range state and does not fire just before it. The interval is computed from
                // DateTime.Now, so a change that already passed is waited for half a second.
                _timer.Interval = Math.Max(nextTick.Subtract(DateTime.Now).TotalMilliseconds + 500, 500);
                _timer.Start();
            }
            else
            {
                _log.Info(SMETH + " Next Tick is " + nextTick + ", do not start Timer");
            }
        }

        #endregion Timer

        #region Callbacks

        /// <summary>
        /// Per-id callback handed to the CheckRights and UpdateTimeRange calls: each id whose
        /// rights changed is passed on as fireAuthDataChanged. Callers signal the end of the batch
        /// with fireAuthDataChangedComplete.
        /// </summary>
        protected void checkRightsCallback(long id)
        {
            string SMETH = "[" + getName() + ".checkRightsCallback]";
            if (_log.IsDebugEnabled)
                _log.Debug(SMETH + " id = " + id);
            fireAuthDataChanged(id);
        }

        /// <summary>
        /// Logs the error and runs reconnect on a new foreground thread, so the error path returns
        /// at once. Because the thread is not a background thread, it keeps the process alive until
        /// reconnect ends, which with all attempts failing takes about 2 s plus 4 × 30 s.
        /// </summary>
        protected void onSrpcError(Error err)
        {
            string SMETH = "[" + getName() + ".Dispose]";
            _log.Error(SMETH + " " + err);
            Thread t = new Thread(reconnect);
            t.IsBackground = false;
            t.Start();
        }

        #endregion Callbacks

        #region Reconnect

        /// <summary>
        /// Rebuilds the SRPC connection and request queue unless the proxy is already disposed.
        /// State goes to Reconnecting, and another thread can set it to Disposed at any time; that
        /// is checked before each attempt. The old queue's capacity is kept, with 30 when there is
        /// no queue, and any exception while stopping and disposing the old queue is ignored.
        /// </summary>
        protected void reconnect()
        {
            string SMETH = "[" + getName() + ".reconnect]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(SMETH);
            }
            if (_state == ProxyState.Disposed)
            {
                _log.Info(SMETH + " Already disposed");
                return;
            }
            _state = ProxyState.Reconnecting;

            int queueCapacity = 30;
            if (_queue != null)
            {
                try
                {
                    queueCapacity = _queue.Capacity;
                    _queue.Stopped = true;
                    _queue.Dispose();
                    _queue = null;
                }
                catch (Exception)
                {
                }
            }
            try
            {
                _srpc.Dispose();
            }
            catch (Exception e)
            {
                _log.Warn(SMETH + " Cannot dispose SRPC : " + e.Message);
            }
            // Pause after tearing down the old connection, before the first attempt.
            Thread.Sleep(2000);

            const int maxRetries = 4;
            const int retrySleep = 30000;
            if (_log.IsDebugEnabled)
            {
                _log.Debug(SMETH + " Start Retry, max = " + maxRetries + ", sleep = " + retrySleep);
            }
            // Up to four attempts, each followed on failure by a 30 s sleep. A Dispose during a
            // sleep takes effect at the next loop check.
            for (int retry = 0; retry < maxRetries && _state != ProxyState.Disposed; retry++)
            {
                _log.Info(SMETH + " Reconnect No " + retry);
                GC.Collect();
                _srpc = SrpcConnection.GetClientSrpcConnection(InstallationID, _serviceID, _serviceHost, _servicePort, _timeout, true);
                // On success a new queue of the saved capacity is created and the state becomes
                // Ready, which ends the loop.
                if (_srpc != null && _srpc.Connected)
                {
                    _queue = new RPC.Queue(queueCapacity);
                    _state = ProxyState.Ready;
                    break;
                }
                try
                {
                    _srpc.Dispose();
                }
                catch (Exception e)
                {
                    _log.Warn(SMETH + " Cannot dispose SRPC : " + e.Message);
                }
                _log.Debug(SMETH + " Sleep for " + retrySleep + " ms");
                Thread.Sleep(retrySleep);
            }

            // After the loop, Disposed means another thread shut the proxy down, and Reconnecting
            // means all attempts failed, which is reported by fireDisconnected.
            if (_state == ProxyState.Disposed)
            {
                _log.Info(SMETH + " Disposed, some other service also lost connection");
                return;
            }
            if (_state == ProxyState.Reconnecting)
            {
                _log.Warn(SMETH + " Could not reconnect");
                fireDisconnected();
                return;
            }
            if (_srpc == null || _queue == null)
            {
                _log.Warn(SMETH + " state discrepancy [ " + _state + " ] [ " + _srpc + " ] [ " + _queue + " ]");
                fireDisconnected();
                return;
            }
            _log.Info(SMETH + " Reconnection successful");
            // The error handler and the queue's send delegate are wired to the new connection
            // before the queue is unstopped, so no queued request goes out before Send points at
            // the new connection.
            _srpc.OnError = onSrpcError;
            _queue.Send = _srpc.SendREQ;
            _queue.Stopped = false;
        }

        #endregion Reconnect

        #region Parse Tree

        /// <summary>
        /// Checks the shape of a GObject: it must be complex (LIST or MAP, per the log text), it
        /// must have exactly childCount children when childCount is above zero, and each child at
        /// indices[i] must have type types[i]. The two arrays are read in parallel, so types must
        /// be at least as long as indices. A childCount of 0 skips the count check.
        /// </summary>
        private bool checkGObject(GObject gObj, int childCount, int[] indices, GObject.TYPE[] types)
        {
            string SMETH = "[" + getName() + ".parseTreeForRights]";
            if (!gObj.IsComplex)
            {
                _log.Warn(SMETH + "Bad GObject Type, should be LIST or MAP " + gObj);
                return false;
            }
            if (childCount > 0 && gObj.ChildCount != childCount)
            {
                _log.Warn(SMETH + "Bad GObject ChildCount" + gObj);
                return false;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                if (gObj.GetChildAt(indices[i]).Type != types[i])
                {
                    _log.Error(SMETH + " Bad GObject : index [ " + indices[i] + " ] should bo of type [ " + types[i] + " ] : " + gObj.GetChildAt(indices[i]));
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Turns one group node into rights. The node needs five children: the logical id (INT8), a
        /// LIST not read here, the time id (INT8, NULL becomes -1), additional info (BYTEARRAY,
        /// NULL becomes empty), and the entity node at index 4. A node of the wrong shape yields an
        /// empty list, never null.
        /// </summary>
        private List<Right> parseTreeForRights(GObject gObj)
        {
            string SMETH = "[" + getName() + ".parseTreeForRights]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(SMETH + " " + gObj);
            }
            List<Right> rights = new List<Right>();

            GObject m = gObj;
            if (!checkGObject(m, 5, new int[5] { 0, 1, 2, 3, 4 }, new GObject.TYPE[5] { GObject.TYPE.INT8, GObject.TYPE.LIST, GObject.TYPE.INT8, GObject.TYPE.BYTEARRAY, default(GObject.TYPE) }))
            {
                return rights;
            }
            long logicalID = gObj.GetChildAt(0).AsInt8;
            long timeID = gObj.GetChildAt(2).Status[GObject.STATUS.NULL] ? -1 : gObj.GetChildAt(2).AsInt8;
            byte[] additionalInfo = gObj.GetChildAt(3).Status[GObject.STATUS.NULL] ? new byte[0] : gObj.GetChildAt(3).AsByteArray;
            // If the additional info cannot be parsed into an object, the digital input id is -1,
            // the same no-gate value the notify scans skip. parseEntityForRight appends to the
            // list through the ref parameter.
            GroupInfo.AdditionalInfo ai = GroupInfo.AdditionalInfo.FromByteArray(additionalInfo);
            parseEntityForRight(ref rights, gObj.GetChildAt(4), logicalID, timeID, ai == null ? -1 : ai.DigitalInputID);
            return rights;
        }
        #endregion Parse Tree
    }
}
