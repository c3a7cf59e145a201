/*
 * Builds the proxy's in-memory permission model from tree-shaped answers of the authorization
 * service and keeps a timer aligned with time-pattern boundaries. updateRights picks one of two
 * paths: a single per-user request, or, when Active Directory is used, one request per group
 * currently held in _groupsOfCurrentUser. Both paths clear _groupsOfCurrentUser and the rights of
 * every node under _root, record a GroupEntity per group, and hand each group's subtree to
 * parseTree, which attaches Right objects tagged with that group's ID, time pattern and digital
 * input to entities found in _idToEntity. After the rebuild, _root.CheckRights receives the
 * optional change delegate and calcTimerTick restarts _timer for the earliest upcoming time-range
 * change, while gObjToUserInfo and gObjToGroupInfo convert single records into UserInfo and
 * GroupInfo linked to cached groups or users.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies.RPC;
using System.Threading;
using System.Timers;

namespace SolneDor.IVS.CoreServiceProxies
{
    public partial class AuthMgrProxy : ICAuthMgrProxy
    {
        /// <summary>
        /// One static logger shared by all instances and named after the declaring type; the many
        /// IsDebugEnabled guards below keep the ToStringExtended calls and string concatenation
        /// from running when debug output is off.
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Walks one entity node shaped as [INT8 entity ID, LIST of rights, LIST of child nodes]
        /// and appends a Right for each well-formed right to the caller's list, then recurses into
        /// the children with the same group, time and digital-input values. Every Right in a
        /// subtree therefore carries the values passed at the top. If the node itself fails the
        /// shape check, the method returns without a log entry and its whole subtree is skipped.
        /// </summary>
        public void parseEntityForRight(ref List<Right> list, GObject gObj, long groupID, long timeID, long digitalInputID)
        {
            string prefix = "[" + getName() + ".parseEntityForRight]";
            if (_log.IsDebugEnabled) _log.Debug(prefix + " " + gObj);
            if (!checkGObject(gObj, 3, new int[] { 0, 1, 2 }, new GObject.TYPE[] {
                    GObject.TYPE.INT8, 
                    GObject.TYPE.LIST, 
                    GObject.TYPE.LIST })) return;
            // ID
            long entityID = gObj.GetChildAt(0).AsInt8;

            foreach (GObject rightGObj in gObj.GetChildAt(1).GetChildren())
            {
                // Each right must be exactly [INT8 right ID, INT8 right type]. A malformed right
                // is logged and skipped, while the remaining rights and children of this node are
                // still processed.
                if (!checkGObject(rightGObj, 2, new int[] { 0, 1 }, new GObject.TYPE[] {
                    GObject.TYPE.INT8,
                    GObject.TYPE.INT8}))
                {
                    _log.Warn(prefix + " Could not parse right " + rightGObj);
                    continue;
                }
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(prefix + " " + rightGObj.ToStringExtended());
                    _log.Debug(prefix + " " + rightGObj.GetChildAt(0).AsInt8);
                    _log.Debug(prefix + " " + rightGObj.GetChildAt(1).AsInt8);
                    _log.Debug(prefix + " " + (RightType)(rightGObj.GetChildAt(1).AsInt8));
                }
                long rightID = rightGObj.GetChildAt(0).AsInt8;
                // The numeric type is cast to RightType as is, so values outside the enum's named
                // members are still stored here.
                RightType rt = (RightType)(rightGObj.GetChildAt(1).AsInt8);
                list.Add(new Right(this.InstallationID, rightID, entityID, rt, groupID, timeID, digitalInputID));
            }
            foreach (GObject child in gObj.GetChildAt(2).GetChildren())
            {
                parseEntityForRight(ref list, child, groupID, timeID, digitalInputID);
            }
        }

        /// <summary>
        /// Converts one user record into a UserInfo, or returns null if the record fails the shape
        /// check or its ID list contains a non-INT8 item. The record's child positions are fixed: 0
        /// ID, 1 name, 2 description, 3 active flag, 5 last password change, 6 password expiry, 9
        /// password count, 10 configuration bytes, 11 list of IDs.
        /// </summary>
        private UserInfo gObjToUserInfo(GObject gObj)
        {
            string prefix = "[" + getName() + ".gObjToUserInfo]";

            int c_status = -1;
            int c_pw_cnt = -1;
            int c_cnf = -1;
            int c_usr = -1;
            int i;
            UserInfo info;

            // 12 is passed to checkGObject as the count argument, next to the positions and types
            // it must check. Positions 4, 7 and 8 are not given a type and are not read below.
            c_status = 12;
            c_pw_cnt = 9;
            c_cnf = 10;
            c_usr = 11;


            int[] intArgPos = new int[] { 
                0, 
                1, 
                2, 
                3, 
                5, 
                6,
                c_pw_cnt,
                c_usr,
                c_cnf, };
            GObject.TYPE[] intArgTypeArray = new GObject.TYPE[] { 
                GObject.TYPE.INT8, 
                GObject.TYPE.STRING, 
                GObject.TYPE.STRING, 
                GObject.TYPE.BOOLEAN, 
                GObject.TYPE.INT8, 
                GObject.TYPE.INT4, 
                GObject.TYPE.INT4,
                GObject.TYPE.LIST,
                GObject.TYPE.BYTEARRAY,
                };
            if (!checkGObject(gObj, c_status, intArgPos, intArgTypeArray))
            {
                _log.Warn(prefix + " Bad GObject : " + gObj.ToStringExtended());
                return null;
            }

            List<long> userids = new List<long>();
            // Every item of the list at position 11 must be INT8. A single bad item rejects the
            // whole record instead of skipping that item.
            for (i = 0; i < gObj.GetChildAt(c_usr).ChildCount; i++)
            {
                GObject child = gObj.GetChildAt(c_usr).GetChildAt(i);
                if (child.Type != GObject.TYPE.INT8)
                {
                    _log.Warn(prefix + " UserID Bad GObject " + child);
                    return null;
                }
                userids.Add(child.AsInt8);
            }

            info = new UserInfo();
            info.ID = gObj.GetChildAt(0).AsInt8;
            info.Name = gObj.GetChildAt(1).AsString;
            // A NULL child is mapped to a fallback instead of being read. Description becomes "",
            // Active becomes false, and PassExpireTime and LastPassChange become -1, so -1 marks a
            // missing timestamp.
            info.Description = gObj.GetChildAt(2).Status[GObject.STATUS.NULL] ? "" : gObj.GetChildAt(2).AsString;
            info.PasswordCount = gObj.GetChildAt(c_pw_cnt).AsInt4;
            info.Active = (gObj.GetChildAt(3).Status[GObject.STATUS.NULL] ? false : gObj.GetChildAt(3).AsBoolean);
            info.PassExpireTime = gObj.GetChildAt(6).Status[GObject.STATUS.NULL] ? -1 : gObj.GetChildAt(6).AsInt4;
            info.LastPassChange = gObj.GetChildAt(5).Status[GObject.STATUS.NULL] ? -1 : gObj.GetChildAt(5).AsInt8;
            if(c_cnf > 0)
                info.Cnf = gObj.GetChildAt(c_cnf).AsByteArray;

            // Groups are attached by scanning every cached group and testing whether its GroupID
            // is among the IDs read from position 11. For example, IDs [5, 7] attach exactly the
            // cached groups whose GroupID is 5 or 7; IDs without a cached group are ignored. When
            // _idToGroup is null, the user comes back with no groups.
            if (_idToGroup != null)
            {
                foreach (GroupEntity g in _idToGroup.Values)
                {
                    if (userids.Contains(g.GroupID))
                    {
                        info.Groups.Add(g);
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Converts one group record into a GroupInfo using the same 12-child layout as user
        /// records, with position 9 holding the time pattern, 10 the configuration bytes and 11 the
        /// member IDs. Returns null on a failed shape check or a non-INT8 member ID.
        /// </summary>
        private GroupInfo gObjToGroupInfo(GObject gObj)
        {
            string prefix = "[" + getName() + ".gObjToGroupInfo]";
            int c_status = -1;
            int c_tpat = -1;
            int c_cnf = -1;
            int c_usr = -1;
            int i;
            GroupInfo info;

            c_status = 12;
            c_tpat = 9;
            c_cnf = 10;
            c_usr = 11;

            int[] intArgPos = new int[] { 
                0, 
                1, 
                2, 
                3, 
                c_tpat,
                c_cnf,
                c_usr };
            GObject.TYPE[] intArgTypeArray = new GObject.TYPE[] { 
                GObject.TYPE.INT8, 
                GObject.TYPE.STRING, 
                GObject.TYPE.STRING, 
                GObject.TYPE.BOOLEAN, 
                GObject.TYPE.INT8,
                GObject.TYPE.BYTEARRAY,
                GObject.TYPE.LIST};
            if (!checkGObject(gObj, c_status, intArgPos, intArgTypeArray))
            {
                _log.Warn(prefix + " Bad GObject : " + gObj.ToStringExtended());
                return null;
            }

            List<long> userids = new List<long>();
            for (i = 0; i < gObj.GetChildAt(c_usr).ChildCount; i++)
            {
                GObject child = gObj.GetChildAt(c_usr).GetChildAt(i);
                if (child.Type != GObject.TYPE.INT8)
                {
                    _log.Warn(prefix + " UserID Bad GObject " + child);
                    return null;
                }
                userids.Add(child.AsInt8);
            }

            info = new GroupInfo();
            info.ID = gObj.GetChildAt(0).AsInt8;
            info.Name = gObj.GetChildAt(1).AsString;
            info.Description = gObj.GetChildAt(2).Status[GObject.STATUS.NULL] ? "" : gObj.GetChildAt(2).AsString;
            // A NULL time pattern becomes -1, the same "no time restriction" marker that the
            // rights update uses.
            info.TimeID = gObj.GetChildAt(c_tpat).Status[GObject.STATUS.NULL] ? -1 : gObj.GetChildAt(c_tpat).AsInt8;
            // Cnf is only assigned when the bytes are present; otherwise GroupInfo keeps whatever
            // its constructor set, and a warning is logged.
            if (!gObj.GetChildAt(c_cnf).Status[GObject.STATUS.NULL])
                info.Cnf = gObj.GetChildAt(c_cnf).AsByteArray;
            else
                _log.Warn(prefix + " status of AdditionalInfo GObject ist null??");
            
            // Members are resolved against the local user cache by UserID, so IDs with no cached
            // user are left out of info.Users.
            foreach (UserEntity u in _idToUser.Values)
            {
                if (userids.Contains(u.UserID))
                {
                    info.Users.Add(u);
                }
            }

            return info;
        }

        private Error updateRights()
        {
            return updateRights(null);
        }

        /// <summary>
        /// Chooses how rights are rebuilt: without Active Directory the current user's own
        /// permission tree is requested; with it, rights are requested per group. The optional
        /// delegate is only forwarded to _root.CheckRights.
        /// </summary>
        private Error updateRights(IAuthMgrProxy.InternalAuthEntity.AuthDataChangedDelegate del)
        {
            string prefix = "[" + getName() + ".updateRights]";
            if (_log.IsInfoEnabled) _log.Info(prefix + " UseActiveDirectory = " + this._adUsed);

            if (!this._adUsed)
            {
                return updateUserRights(del);
            }

            // The group IDs are copied into an array before the call because updateADGroupRights
            // clears _groupsOfCurrentUser at its start; iterating the live list there would see it
            // empty.
            long[] userGroups = new long[this._groupsOfCurrentUser.Count];
            for (int i = 0; i < userGroups.Length; i++)
            {
                userGroups[i] = this._groupsOfCurrentUser[i].GroupID;
            }

            return updateADGroupRights(userGroups, del);
        }

        private Error updateADGroupRights(long[] groupIDs)
        {
            return updateADGroupRights(groupIDs, null);
        }

        /// <summary>
        /// Rebuilds all rights from one GetGroupPermissionsAsTree answer per group ID, on a
        /// connection opened here and disposed on every return path. Each answer is read in order
        /// as [INT8 group ID, STRING name, INT8 time pattern, BYTEARRAY additional info, entity
        /// tree]. If a group fails partway, the groups and rights gathered before it stay in place,
        /// and CheckRights and the timer update are not run.
        /// </summary>
        private Error updateADGroupRights(long[] groupIDs, IAuthMgrProxy.InternalAuthEntity.AuthDataChangedDelegate del)
        {
            string prefix = "[" + getName() + ".updateADGroupRights]";
            if (_log.IsInfoEnabled)
            {
                string ids = prefix;
                foreach (long groupId in groupIDs)
                {
                    ids += " " + groupId;
                }
                _log.Info(ids);
            }

            // Clearing happens before any request, so from here on the old groups and rights are
            // gone even if the first request fails.
            _groupsOfCurrentUser.Clear();

            clearTree(_root);

            DateTime tick = DateTime.MaxValue;
            if (_log.IsDebugEnabled) _log.Debug(prefix + " Resetting tick to " + tick);

            IEntityMgrProxy entityMgr = CoreServiceHelper.GetIEntityMgrProxy(this.InstallationID);
            Error err;

            err = SetupConnection();

            foreach (long currGroupId in groupIDs)
            {
                int gPos;

                _log.Info(prefix + " Updating rights for " + currGroupId);
                SrpcResult result = send("GetGroupPermissionsAsTree", _timeout, new object[] { _currentUserID, currGroupId, 0L });
                // Every early return below calls DisposeConnection first, which keeps the
                // connection opened by SetupConnection from outliving the method.
                if (result.err.Code != ErrorCode.OK)
                {
                    DisposeConnection();

                    _log.Warn(prefix + " " + currGroupId + " " + result.err);
                    return result.err;
                }

                GObject gObjGroup = result.gObj;
                if (_log.IsDebugEnabled && _log.IsDebugEnabled) _log.Debug(gObjGroup.ToStringExtended());

                gPos = 0;
                if (gObjGroup.GetChildAt(gPos).Type != GObject.TYPE.INT8)
                {
                    DisposeConnection();

                    _log.Warn("Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                long id = gObjGroup.GetChildAt(gPos).AsInt8;
                ++gPos;
                if (gObjGroup.GetChildAt(1).Type != GObject.TYPE.STRING)
                {
                    DisposeConnection();

                    _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                string name = gObjGroup.GetChildAt(gPos).AsString;
                ++gPos;

                if (gObjGroup.GetChildAt(gPos).Type != GObject.TYPE.INT8)
                {
                    DisposeConnection();

                    _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                // A NULL time pattern becomes -1. A positive ID is looked up below, while 0 is
                // kept as 0 without a lookup.
                long timeId = gObjGroup.GetChildAt(gPos).Status[GObject.STATUS.NULL] ? -1 : gObjGroup.GetChildAt(2).AsInt8;
                ++gPos;

                ITimeRange timeRange = null;
                // An ID that cannot be resolved to a time range is downgraded to -1, so the
                // group's rights are stored as unrestricted in time rather than being dropped.
                if (timeId > 0)
                {
                    timeRange = GetTimeRange(timeId);
                    if (timeRange == null)
                    {
                        _log.Warn(prefix + " Invalid TimeRange, using no time restriction");
                        timeId = -1;
                    }
                }

                long digInputId = -1;
                byte[] bAdditionalInfo = gObjGroup.GetChildAt(gPos).AsByteArray;
                // The digital input stays -1, meaning no input restriction, unless the
                // additional-info bytes decode to an object.
                GroupInfo.AdditionalInfo adInfo = GroupInfo.AdditionalInfo.FromByteArray(bAdditionalInfo);

                if (adInfo != null)
                    digInputId = adInfo.DigitalInputID;

                ++gPos;

                // Add Group to local CurrentUserGroups
                GroupEntity group = new GroupEntity();
                // Each GroupEntity gets a fresh local entity ID from the entity manager, separate
                // from the service's GroupID, so repeated updates create new entities.
                group.EntityID = entityMgr.NextID;
                group.Name = name;
                group.GroupID = id;
                group.TimeID = timeId;
                group.DigitalInputID = digInputId;

                _groupsOfCurrentUser.Add(group);

                // Only a timeId with a looked-up time range is logged here with timeRange.NextChange. For
                // timeId == 0 no lookup was made, so timeRange is still null at this point.
                if (timeId >= 0 && timeRange != null)
                {
                    _log.WarnFormat(
                        "{0} Group [{1}/{2}] restricted by Timepattern {3}, next tick is {4} ",
                        prefix,
                        group.GroupID,
                        group.Name,
                        group.TimeID,
                        timeRange.NextChange);
                }

                if (digInputId >= 0)
                {
                    _log.WarnFormat(
                        "{0} Group [{1}/{2}] restricted by DigitalInput {3}",
                        prefix,
                        group.GroupID,
                        group.Name,
                        group.DigitalInputID);
                }

                if (_log.IsDebugEnabled)
                {
                    if (timeId < 0)
                    {
                        _log.DebugFormat(
                            "{0} Group [{1}/{2}] not restricted by Timepattern",
                            prefix,
                            group.GroupID,
                            group.Name);
                    }

                    if (digInputId < 0)
                    {
                        _log.DebugFormat(
                            "{0} Group [{1}/{2}] not restricted by DigitalInput",
                            prefix,
                            group.GroupID,
                            group.Name);
                    }
                }

                // Every right in this group's tree is tagged with the group's ID and its possibly
                // downgraded timeId and digInputId. A failure here stops the loop and leaves later
                // groups unprocessed.
                err = parseTree(gObjGroup.GetChildAt(gPos), id, timeId, digInputId);
                if (err != Error.OK)
                {
                    DisposeConnection();
                    return err;
                }
                ++gPos;
            }

            // The connection is closed before CheckRights runs, so the delegate is never invoked
            // while the connection is open.
            DisposeConnection();

            _log.Info(prefix + " Init internal InternalAuthEntity structures");
            try
            {
                // An exception from CheckRights or the delegate is logged and swallowed, so the
                // method still recalculates the timer and reports OK.
                _root.CheckRights(del);
            }
            catch (Exception ex)
            {
                _log.Warn(prefix + " Exception while checkRights", ex);
            }

            // Calculate Tick
            calcTimerTick();

            return Error.OK;
        }

        private Error updateUserRights()
        {
            return updateRights(null);
        }

        /// <summary>
        /// Rebuilds rights from a single GetUserPermissionsAsTree answer for _userEntity, a LIST
        /// with one entry per group in the same layout as the per-group answers. The request and
        /// the top-level type check come before any clearing, so a failed call or a non-list answer
        /// leaves the previous groups and rights untouched. No connection is opened or closed here.
        /// </summary>
        private Error updateUserRights(IAuthMgrProxy.InternalAuthEntity.AuthDataChangedDelegate del)
        {
            string prefix = "[" + getName() + ".updateUserRights]";
            _log.Info(prefix + " " + this._userEntity);

            SrpcResult result = send("GetUserPermissionsAsTree", _timeout, new object[] { _currentUserID, this._userEntity.UserID, 0L });
            if (result.err.Code != ErrorCode.OK)
            {
                _log.Warn(prefix + " " + result.err);
                return result.err;
            }

            GObject gObjGroup = result.gObj;
            if (gObjGroup.Type != GObject.TYPE.LIST)
            {
                _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                return new Error(ErrorCode.AutPAnswerInvalid);
            }

            _groupsOfCurrentUser.Clear();
            clearTree(_root);

            DateTime tick = DateTime.MaxValue;
            if (_log.IsDebugEnabled) _log.Debug(prefix + " Resetting tick to " + tick);

            if (_log.IsDebugEnabled && _log.IsDebugEnabled) _log.Debug(gObjGroup.ToStringExtended());
            IEntityMgrProxy entityMgr = CoreServiceHelper.GetIEntityMgrProxy(this.InstallationID);
            foreach (GObject child in gObjGroup.GetChildren())
            {
                int gPos = 0;
                // Each entry is read by position with the same rules as the per-group answer: a
                // NULL time pattern becomes -1, a positive one that cannot be resolved becomes -1,
                // and the digital input comes from the additional-info bytes or defaults to -1.
                if (child.GetChildAt(gPos).Type != GObject.TYPE.INT8)
                {
                    _log.Warn("Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                long id = child.GetChildAt(gPos).AsInt8;
                ++gPos;
                if (child.GetChildAt(1).Type != GObject.TYPE.STRING)
                {
                    _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                string name = child.GetChildAt(gPos).AsString;
                ++gPos;

                if (child.GetChildAt(gPos).Type != GObject.TYPE.INT8)
                {
                    _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                long timeId = child.GetChildAt(gPos).Status[GObject.STATUS.NULL] ? -1 : child.GetChildAt(2).AsInt8;
                ++gPos;

                ITimeRange timeRange = null;
                if (timeId > 0)
                {
                    timeRange = GetTimeRange(timeId);
                    if (timeRange == null)
                    {
                        _log.Warn(prefix + " Invalid TimeRange, using no time restriction");
                        timeId = -1;
                    }
                }

                long digInputId = -1;
                byte[] bAdditionalInfo = child.GetChildAt(gPos).AsByteArray;
                GroupInfo.AdditionalInfo adInfo = GroupInfo.AdditionalInfo.FromByteArray(bAdditionalInfo);

                if (adInfo != null)
                    digInputId = adInfo.DigitalInputID;

                ++gPos;
                
                // Add Group to local CurrentUserGroups
                GroupEntity group = new GroupEntity();
                group.EntityID = entityMgr.NextID;
                group.Name = name;
                group.GroupID = id;
                group.TimeID = timeId;
                group.DigitalInputID = digInputId;

                _groupsOfCurrentUser.Add(group);

                if (_log.IsInfoEnabled)
                {
                    _log.Info(prefix + " User is in Group : " + group);
                }

                if (timeId >= 0 && timeRange != null)
                {
                    _log.WarnFormat(
                        "{0} Group [{1}/{2}] restricted by Timepattern {3}, next tick is {4} ",
                        prefix,
                        group.GroupID,
                        group.Name,
                        group.TimeID,
                        timeRange.NextChange);
                }

                if (digInputId >= 0)
                {
                    _log.WarnFormat(
                        "{0} Group [{1}/{2}] restricted by DigitalInput {3}",
                        prefix,
                        group.GroupID,
                        group.Name,
                        group.DigitalInputID);
                }

                if (_log.IsDebugEnabled)
                {
                    if (timeId < 0)
                    {
                        _log.DebugFormat(
                            "{0} Group [{1}/{2}] not restricted by Timepattern",
                            prefix,
                            group.GroupID,
                            group.Name);
                    }

                    if (digInputId < 0)
                    {
                        _log.DebugFormat(
                            "{0} Group [{1}/{2}] not restricted by DigitalInput",
                            prefix,
                            group.GroupID,
                            group.Name);
                    }
                }

                // This path requires the tree at the last position to be a LIST before handing it
                // to parseTree; an error returned from parseTree stops processing of the remaining
                // entries.
                if (child.GetChildAt(gPos).Type != GObject.TYPE.LIST)
                {
                    _log.Warn(prefix + " Invalid GObject : " + child);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                if (child.GetChildAt(gPos).Type != GObject.TYPE.LIST)
                {
                    _log.Warn(prefix + " Invalid GObject : " + gObjGroup);
                    return new Error(ErrorCode.AutPAnswerInvalid);
                }
                Error err = parseTree(child.GetChildAt(gPos), id, timeId, digInputId);
                if (err != Error.OK)
                {
                    return err;
                }
                ++gPos;
            }

            _log.Info(prefix + " Init internal InternalAuthEntity structures");
            try
            {
                // As in the per-group path, an exception from CheckRights is logged and the method
                // still goes on to the timer calculation and returns OK.
                _root.CheckRights(del);
            }
            catch (Exception e)
            {
                _log.Warn(prefix + " Exception while checkRights", e);
            }

            // Calculate Tick
            calcTimerTick();

            return Error.OK;
        }

        /// <summary>
        /// Stops _timer and restarts it only if some current group has a resolvable time range. The
        /// due time is the earliest NextChange across those groups. Groups with TimeID 0 or below,
        /// or whose range lookup returns null, do not affect the tick.
        /// </summary>
        protected void calcTimerTick()
        {
            string prefix = "[" + getName() + ".updateUserRights]";
            _log.Info(prefix + " " + this._userEntity);
            // Calculate Tick
            _timer.Stop();
            // DateTime.MaxValue is the "nothing scheduled" marker; if no group lowers it, the
            // timer stays stopped.
            DateTime tick = DateTime.MaxValue;

            ITimeRange timeRange = null;
            foreach (GroupEntity group in _groupsOfCurrentUser)
            {
                timeRange = null;
                if (group.TimeID > 0)
                {
                    timeRange = GetTimeRange(group.TimeID);
                    if (timeRange == null)
                    {
                        _log.Warn(prefix + " Invalid TimeRange, using no time restriction");
                    }
                }
                if (timeRange != null && timeRange.NextChange < tick)
                {
                    tick = timeRange.NextChange;
                    if (_log.IsDebugEnabled) _log.Debug(prefix + " Setting next Tick to " + tick);
                }
            }
            if (tick < DateTime.MaxValue)
            {
                _log.Info(prefix + " Next Tick is " + tick + ", starting Timer");
                // The interval is the time until the next change plus 500 ms, so the timer fires
                // just after the boundary rather than just before it. Example: a change 10 s from
                // now gives 10,500 ms. A change already in the past is waited for half a second.
                _timer.Interval = Math.Max(tick.Subtract(DateTime.Now).TotalMilliseconds + 500, 500);
                // System.Timers.Timer accepts intervals only up to int.MaxValue milliseconds,
                // about 24.8 days. A change 30 days away, about 2,592,000,000 ms, is therefore
                // clamped, and the timer fires before the change is reached.
                if (_timer.Interval > int.MaxValue)
                {
                    _timer.Interval = int.MaxValue;
                }
                _timer.Start();
            }
            else
            {
                _log.Info(prefix + " Next Tick is " + tick + ", do not start Timer");
            }
        }

        /// <summary>
        /// Clears the rights of a node and, depth first, of all its descendants, but keeps the tree
        /// structure itself, so entities stay in place for the next parseTree run.
        /// </summary>
        protected void clearTree(IAuthMgrProxy.InternalAuthEntity node)
        {
            node.ClearRights();

            foreach (IAuthMgrProxy.InternalAuthEntity child in node.Children)
            {
                clearTree(child);
            }
        }

        /// <summary>
        /// Resolves the node's entity ID through _idToEntity, adds the node's rights to that entity
        /// and recurses into the children. Only the node passed in decides the return value: an
        /// unknown ID returns AutGroupUnknown, while an unknown ID deeper down is logged, skips
        /// that subtree and still yields OK.
        /// </summary>
        protected Error parseTree(GObject gObj, long groupID, long timeID, long digitalInputID)
        {
            string prefix = "[" + getName() + ".parseTree]";
            long id = gObj.GetChildAt(0).AsInt8;
            if (!this._idToEntity.ContainsKey(id))
            {
                _log.Error(prefix + " ID [ " + id + " ] not in local cache");
                return new Error(ErrorCode.AutGroupUnknown);
            }
            IAuthMgrProxy.InternalAuthEntity entity = this._idToEntity[id];

            int arSize = gObj.GetChildAt(1).ChildCount;
            if (_log.IsDebugEnabled) _log.Debug(prefix + " [ " + entity.ID + " / " + entity.Name + " ], " + arSize + " rights on this Entity");

            foreach (GObject right in gObj.GetChildAt(1).GetChildren())
            {
                addRightToEntity(entity, right, groupID, timeID, digitalInputID);
            }
            foreach (GObject gObjChild in gObj.GetChildAt(2).GetChildren())
            {
                parseTree(gObjChild, groupID, timeID, digitalInputID);
            }
            return Error.OK;
        }

        protected Error addRightToEntity(IAuthMgrProxy.InternalAuthEntity entity, GObject right, long groupID, long timeID, long digitalInputID)
        {
            string prefix = "[" + getName() + ".addRightToEntity]";
            long id = right.GetChildAt(0).AsInt8;
            long rt = right.GetChildAt(1).AsInt8;
            // Right types that are not defined in RightType are logged and dropped, and the method
            // returns OK either way, so one bad right never aborts tree parsing.
            if(Enum.IsDefined(typeof(RightType),rt))
                entity.AddRight(new Right(this.InstallationID, id, entity.ID, (RightType)rt, groupID, timeID, digitalInputID));
            else
                _log.ErrorFormat("{0} Unknown right type {1} at id {2}", prefix,rt, id);
            return Error.OK;
        }

        public override string ToString()
        {
            // With no RPC client only the type name and installation ID are shown; otherwise the
            // host, port and connection state are included as well.
            if (_srpc == null)
            {
                return string.Format("{0}, server: {1}, not connected", this.GetType().Name, InstallationID);
            }
            return string.Format("{0}, srver: {1} @ {2}:{3}, state {4}", this.GetType().Name, InstallationID, _serviceHost, _servicePort, _state);
        }

        /// <summary>
        /// Delegate types that mirror the proxy's operations. Each takes a timeout and a callback
        /// passed by ref, and the info getters also return the record through an out parameter.
        /// </summary>
        private delegate Error AddGroupDelegate(GroupInfo info, int timeout, ref Action<Error> cb);
        private delegate Error AddUserDelegate(UserInfo info, string passwd, int timeout, ref Action<Error> cb);
        private delegate Error DeleteGroupDelegate(GroupEntity group, int timeout, ref Action<Error> cb);
        private delegate Error DeleteUserDelegate(UserEntity user, int timeout, ref Action<Error> cb);
        private delegate Error GetGroupInfoDelegate(long id, int timeout, ref GetGroupInfoCallback cb, out GroupInfo info);
        private delegate Error GetUserInfoDelegate(long id, int timeout, ref GetUserInfoCallback cb, out UserInfo info);
        private delegate Error InitDelegate(int timeout, ref Action<Error> cb);
        private delegate Error IsAdministratorDelegate(string user, string pass, string pass2, int timeout, ref Action<Error> cb);
        private delegate Error IsAuthorizedDelegate(string user, string pass, string pass2, int timeout, ref Action<Error> cb);
        private delegate Error SetActiveDirectoryEnabledDelegate(bool enabled, int timeout, ref Action<Error> cb);
        private delegate Error SetActiveDirectoryUserDelegate(int timeout, ref Action<Error> cb);
        private delegate Error SetExpertModeDelegate(bool mode, int timeout, ref Action<Error> cb);
        private delegate Error SetUserDelegate(string user, string pass, string pass2, int timeout, ref Action<Error> cb);
        private delegate Error StartConfigurationDelegate(int timeout, ref Action<Error> cb);
        private delegate Error StartReportDelegate(int timeout, ref Action<Error> cb);
        private delegate Error UpdateActiveDirectoryPasswordDelegate(string pass, int timeout, ref Action<Error> cb);
        private delegate Error UpdatePasswordDelegate(long userID, string pass, string pass2, int timeout, ref Action<Error> cb);
        private delegate Error UpdateUserDelegate(UserInfo info, int timeout, ref Action<Error> cb);

    }
}
