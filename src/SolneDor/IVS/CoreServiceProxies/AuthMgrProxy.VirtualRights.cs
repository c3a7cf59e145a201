/*
 * Builds a per-user view of rights over a tree of auth entities and rewrites the source IDs of
 * auth events. addRightsRec takes a flat list of Right objects and attaches each one to the tree
 * node whose ID matches, using up the list as it goes. buildVirtualRightEntry then walks the tree
 * depth-first and adds to a shared VirtualRights one element per entity whose children carry
 * direct or inherited rights. rightTypeToIndex gives every right type a fixed slot, used by both
 * the inheritance arrays and VirtualRightTypes. Notify turns user and group IDs in incoming events
 * into entity IDs before passing the events on through notify.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using SolneDor.IVS.Globals;
using SolneDor.IVS;
using log4net;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.CoreServiceProxies
{
    public partial class AuthMgrProxy : ICAuthMgrProxy
    {
        /// <summary>
        /// Adds one VirtualRightElement for entity, holding one entry per child that ends up with
        /// at least one right, then recurses into Device children only. inheritedUserRights and
        /// inheritedGroupRights are indexed by rightTypeToIndex and must be at least as long as
        /// VirtualRightTypes.Count, because they are read for every slot.
        /// </summary>
        private void buildVirtualRightEntry(IAuthMgrProxy.InternalAuthEntity entity, UserEntity user, bool[] inheritedUserRights, bool[] inheritedGroupRights, VirtualRights vr)
        {
            string methodName = "[" + getName() + ".buildVirtualRightEntry]";
            _log.Debug(methodName + " entity = " + entity);

            VirtualRightElement vre = new VirtualRightElement();
            // A root entity's path is just its own name.
            if(entity.Parent == null)
                vre.Path = entity.Name;
            else
            {
                StringBuilder sb = new StringBuilder(entity.Name);
                IEntity parent = entity.Parent;
                // Each pass inserts the separator and then the ancestor's name at the front. For
                // example, Cam1 under Site under Root gives "Root -> Site -> Cam1".
                do
                {
                    sb.Insert(0, " -> ");
                    sb.Insert(0, parent.Name);
                    parent = parent.Parent;
                } while (parent != null);

                vre.Path = sb.ToString();
            } 

            _log.Debug(methodName + " vre.Path = " + vre.Path);

            bool any;
            foreach (IAuthMgrProxy.InternalAuthEntity child in entity.Children)
            {
                _log.Debug(methodName + " Working with child [ " + child.Name + " ] of parent  [ " + entity.Name + " ]");
                if (child.Rights == null)
                {
                    _log.Debug(methodName + "\tChild has no rights, ArrayList is null!");
                }
                else
                {
                    _log.Debug(methodName + "\tChild has " + child.Rights.Count + " rights");
                }
                VirtualRightEntry vre2 = new VirtualRightEntry();
                vre2.ID = child.ID;
                // Records whether this child's entry got any slot other than None; only such
                // entries are kept.
                any = false;
                foreach (Right right in child.Rights)
                {
                    // A negative index means a right type outside the eight known slots, so the
                    // right is skipped.
                    int index = rightTypeToIndex(right.Type);
                    if (index < 0)
                    {
                        _log.Warn(methodName + " " + right.Type);
                        continue;
                    }
                    _log.Debug(methodName + " " + right.Type);
                    // A right whose GroupID equals the user's UserID counts as the user's own
                    // right. When user is null, every right counts as a group right.
                    if (user != null && user.UserID == right.GroupID) //USER RIGHT
                    {
                        _log.Debug(methodName + " user right");
                        vre2.VirtualRightTypes[index] =  VirtualRightType.User;
                        any = true;
                        continue;
                    }
                    // A group right fills the slot only if it does not already hold User. A user
                    // right always overwrites, so User wins whatever order the rights arrive in.
                    if ((VirtualRightType)vre2.VirtualRightTypes[index] != VirtualRightType.User)
                    {
                        _log.Debug(methodName + " group right");
                        vre2.VirtualRightTypes[index] = VirtualRightType.Group;
                        any = true;
                        continue;
                    }
                    _log.Warn(methodName + " nothing");
                    //Else user right overrides group right
                }

                // Slots with no direct right are set to None and then filled from what the
                // ancestors grant, with user inheritance taking priority. Example: Read (slot 5)
                // with no direct right, inheritedUserRights[5] false and inheritedGroupRights[5]
                // true becomes GroupInherited.
                for (int i = 0; i < vre2.VirtualRightTypes.Count; i++)
                {
                    if (vre2.VirtualRightTypes[i] == null)
                    {
                        vre2.VirtualRightTypes[i] = VirtualRightType.None;
                    }

                    if ((VirtualRightType)vre2.VirtualRightTypes[i] == VirtualRightType.None)
                    {
                        if (inheritedUserRights[i])
                        {
                            vre2.VirtualRightTypes[i] = VirtualRightType.UserInherited;
                            any = true;
                        }
                        else if (inheritedGroupRights[i])
                        {
                            vre2.VirtualRightTypes[i] = VirtualRightType.GroupInherited;
                            any = true;
                        }
                    }
                }

                if (any)
                {
                    vre.VirtualRightEntries.Add(vre2);
                }
            }

            // Entities whose children carry no rights add nothing to vr, but the recursion below
            // still runs for them.
            if (vre.VirtualRightEntries.Count > 0)
            {
                _log.Debug(methodName + " vre.VirtualRightEntries.Count = " + vre.VirtualRightEntries.Count);
                vr.VirtualRightElements.Add(vre);
            }

            //Then recurse until all IVSDevices are reached
            bool[] childInheritedUserRight = new bool[inheritedUserRights.Length];
            // These arrays are shared by all Device children. Each child's copy is reset from the
            // parent's arrays before its own rights are added, and the recursive call only reads
            // them, so values never leak between siblings.
            bool[] childInheritedGroupRight = new bool[inheritedGroupRights.Length];
            int index2;
            // Non-device children still get entries above, but their subtrees are not walked.
            foreach (IAuthMgrProxy.InternalAuthEntity child in entity.Children)
            {
                if (child.Type == EntityType.Device)
                {
                    Array.Copy(inheritedUserRights, 0, childInheritedUserRight, 0, inheritedUserRights.Length);
                    Array.Copy(inheritedGroupRights, 0, childInheritedGroupRight, 0, inheritedGroupRights.Length);

                    // The child's direct rights become inherited rights for its own children. User
                    // rights go into the user array and every other right goes into the group
                    // array, the same split used above.
                    foreach (Right right in child.Rights)
                    {
                        index2 = rightTypeToIndex(right.Type);
                        if (index2 < 0)
                        {
                            _log.Warn(methodName + " " + right.Type);
                            continue;
                        }
                        if (user != null && user.UserID == right.GroupID)
                        {
                            childInheritedUserRight[index2] = true;
                        }
                        else
                        {
                            childInheritedGroupRight[index2] = true;
                        }
                    }

                    //Recurse
                    buildVirtualRightEntry(child, user, childInheritedUserRight, childInheritedGroupRight, vr);
                }
            }
          
        }

        /// <summary>
        /// Attaches each right whose EntityID matches entity.ID and removes it from the list, so
        /// deeper nodes never see it again. The walk is depth-first and stops descending once the
        /// list is empty. Rights matching no node stay in the caller's list. Example: three rights,
        /// two for the root and one for a grandchild; the root takes two, and the grandchild's call
        /// takes the last one.
        /// </summary>
        private void addRightsRec(IAuthMgrProxy.InternalAuthEntity entity, ref List<Right> rights)
        {
            string methodName = "[" + getName() + ".addRightsRec]";
            _log.Debug(methodName + " entity = " + entity + ", " + rights.Count + " rights");

            // Matches are removed only after the loop, because removing items from a List while
            // enumerating it with foreach throws.
            List<Right> toRemove = new List<Right>();
            foreach (Right right in rights)
            {
                if(right.EntityID == entity.ID)
                {
                    _log.Debug(methodName + " Adding " + right);
                    entity.AddRight(right);
                    toRemove.Add(right);
                }
            }

            foreach (Right right in toRemove)
            {
                rights.Remove(right);
            }

            // Nothing is left to place, so this subtree's children are not visited.
            if (rights.Count == 0)
            {   
                return;
            }

            foreach (IAuthMgrProxy.InternalAuthEntity childEntity in entity.Children)
            {
                addRightsRec(childEntity, ref rights);
            }
        }

        /// <summary>
        /// Gives the eight right types the fixed slots 0 to 7, the same order used by the
        /// inheritance arrays and VirtualRightTypes. Any other type returns -1, and callers skip it
        /// with a warning.
        /// </summary>
        private int rightTypeToIndex(RightType rt)
        {
            switch (rt)
            {
                case RightType.Connect:
                    return 0; //"Connect";

                case RightType.Control:
                    return 1; //"Control";

                case RightType.Delete:
                    return 2; //"Delete";

                case RightType.Grant:
                    return 3; //"Grant";

                case RightType.Manager:
                    return 4; //"Manager";

                case RightType.Read:
                    return 5; //"Read";

                case RightType.Setup:
                    return 6; //"Setup";

                case RightType.Write:
                    return 7; //"Write";
            }
            
            return -1;
        }



        /// <summary>
        /// Replaces args.SourceID with the entity ID of the affected user or group and then
        /// forwards the event through notify. Events whose user or group cannot be found are logged
        /// and dropped. Added events take NextID from this installation's entity manager proxy.
        /// </summary>
        public override void Notify(IVSEventArgs args)
        {
            string methodName = "[" + getName() + ".Notify]";
            if (_log.IsDebugEnabled)
                _log.Debug(methodName + " Event = " + args);

            // Config mode is checked on the event's installation. In that mode only AuthEventArgs
            // are dropped; other events go through the mapping below.
            if (CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).IsConfigMode)
            {
                if (args is AuthEventArgs)
                {//In ConfigMode auth events are handled locally
                    if (_log.IsDebugEnabled)
                        _log.Debug(methodName + " Ignore Events in Config Mode, this is handled local");
                    return;//dont need to handle any auth events in this case
                }
            }


            if ((long)args.Type == (long)EventType.UserAdded)
            {
                args.SourceID = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextID;
            }
            else if ((long)args.Type == (long)EventType.UserRemoved)
            {
                UserEntity user = getUserEntityByUserID(((UserRemovedArgs)args).UserID);
                // If the lookup fails and SourceID still equals the current user's UserID, the
                // event is about the current user, so _userEntity is used.
                if (user == null && args.SourceID == _userEntity.UserID)
                {//Check Self Removed Case! 
                    user = _userEntity;
                }
                if (user == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }
                args.SourceID = user.EntityID;
            }
            else if ((long)args.Type == (long)EventType.UserUpdated)
            {
                UserEntity user = getUserEntityByUserID(((UserUpdatedArgs)args).UserID);
                if (user == null && args.SourceID == _userEntity.UserID)
                {//Check Self Updated Case! 
                    user = _userEntity;
                }
                if (user == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }
                args.SourceID = user.EntityID;
            }
            else if ((long)args.Type == (long)EventType.GroupAdded)
            {
                args.SourceID = CoreServiceHelper.GetIEntityMgrProxy(InstallationID).NextID;
            }
            else if ((long)args.Type == (long)EventType.GroupRemoved)
            {
                GroupEntity group = getGroupEntityByGroupID(((GroupRemovedArgs)args).GroupID);
                // If the normal lookup misses, the group is searched for by GroupID among the
                // current user's own groups.
                if (group == null && _groupsOfCurrentUser != null)
                {
                    foreach (GroupEntity g in _groupsOfCurrentUser)
                    {
                        if (g.GroupID == ((GroupRemovedArgs)args).GroupID)
                        {
                            group = g;
                            break;
                        }
                    }
                }
                if (group == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }
                args.SourceID = group.EntityID;
            }
            else if ((long)args.Type == (long)EventType.GroupUpdated)
            {
                // The same lookup and fallback as GroupRemoved, this time keyed by
                // GroupUpdatedArgs.GroupID.
                GroupEntity group = getGroupEntityByGroupID(((GroupUpdatedArgs)args).GroupID);
                if (group == null && _groupsOfCurrentUser != null)
                {
                    foreach (GroupEntity g in _groupsOfCurrentUser)
                    {
                        if (g.GroupID == ((GroupUpdatedArgs)args).GroupID)
                        {
                            group = g;
                            break;
                        }
                    }
                }
                if (group == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }

                args.SourceID = group.EntityID;
            }
            else if ((long)args.Type == (long)EventType.UserAddedToGroup)
            {
                // The same user lookup and self fallback as UserRemoved, keyed by
                // UserAddedToGroupArgs.UserID.
                UserEntity user = getUserEntityByUserID(((UserAddedToGroupArgs)args).UserID);
                if (user == null && args.SourceID == _userEntity.UserID)
                {//Check Self AddedToGroup Case! 
                    user = _userEntity;
                }
                if (user == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }
                args.SourceID = user.EntityID;
            }
            else if ((long)args.Type == (long)EventType.UserRemovedFromGroup)
            {
                UserEntity user = getUserEntityByUserID(((UserRemovedFromGroupArgs)args).UserID);
                if (user == null && args.SourceID == _userEntity.UserID)
                {//Check Self RemovedFromGroup Case! 
                    user = _userEntity;
                }

                if (user == null)
                {
                    _log.Warn(methodName + " did not find data for " + args);
                    return;
                }

                args.SourceID = user.EntityID;
            }
            // Event types not handled above are forwarded with SourceID unchanged.
            notify(args);
        }
    }
}
