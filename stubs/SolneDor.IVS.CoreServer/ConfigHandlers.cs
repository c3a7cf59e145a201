// Stand-in core server: the entity manager's configuration requests (SetEntity, SetTreeLocation,
// DeleteEntity) that the configuration layers send. Each changes the installation and pushes
// its entity event (changed, added or moved, deleted) to the subscribed clients.
using System;
using System.Collections.Generic;
using System.Text;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    public partial class CoreServer
    {
        private void registerConfigHandlers()
        {
            Register("SetEntity", (s, req) =>
            {
                // [id, name, type, mediaID, enabled, cnf]
                string cnf = Arg(req, 5) == null ? null : Encoding.UTF8.GetString(Arg(req, 5).AsByteArray);
                SetEntity(Arg(req, 0).AsInt8, Arg(req, 1).AsString, Arg(req, 2).AsInt8, Arg(req, 3).AsInt8,
                    Arg(req, 4).AsBoolean, cnf);
                return result(req);
            });
            Register("SetTreeLocation", (s, req) =>
            {
                // [entity, new parent, tree (1 user, 2 admin), index (-1 appends)]
                SetTreeLocation(Arg(req, 0).AsInt8, Arg(req, 1).AsInt8, Arg(req, 2).AsInt4, Arg(req, 3).AsInt4);
                return result(req);
            });
            Register("DeleteEntity", (s, req) =>
            {
                DeleteEntity(Arg(req, 0).AsInt8);
                return result(req);
            });
        }

        private static GObject result(GObject req)
        {
            return Reply(req).With(new[] { new GObject("result", 0) });
        }

        /// <summary> Creates or changes an entity; pushes EntityChanged. </summary>
        public InstEntity SetEntity(long id, string name, long type, long mediaID, bool enabled, string cnf)
        {
            InstEntity e;
            lock (_inst)
            {
                if (!_inst.Entities.TryGetValue(id, out e))
                {
                    e = new InstEntity();
                    e.ID = id;
                    _inst.Entities.Add(id, e);
                }
                e.Name = name;
                e.Type = type;
                e.MediaID = mediaID;
                e.Enabled = enabled;
                e.Cnf = cnf;
            }
            pushEntityEvent(new EntityChangedArgs(0, id, -1, DateTime.Now, (EntityType)type));
            return e;
        }

        /// <summary>
        /// Places an entity under a parent of the user (1) or admin (2) tree: a move when it is in
        /// that tree already (EntityMoved), else an add (EntityAdded).
        /// </summary>
        public void SetTreeLocation(long id, long parentID, int tree, int index)
        {
            TreeNode parent;
            bool moved;
            lock (_inst)
            {
                Dictionary<long, TreeNode> nodes = tree == (int)TreeType.User ? _inst.UserNodes : _inst.AdminNodes;
                if (!_inst.Entities.ContainsKey(id))
                    throw new ServerError(ErrorCode.EntIDNotFound);
                if (!nodes.TryGetValue(parentID, out parent))
                    throw new ServerError(ErrorCode.EntPArgInvalid);
                TreeNode node;
                moved = nodes.TryGetValue(id, out node);
                if (moved)
                {
                    node.Parent.Children.Remove(node);
                }
                else
                {
                    node = new TreeNode();
                    node.Entity = _inst.Entities[id];
                    nodes[id] = node;
                }
                node.Parent = parent;
                int at = index < 0 || index > parent.Children.Count ? parent.Children.Count : index;
                parent.Children.Insert(at, node);
            }
            if (moved)
                pushEntityEvent(new EntityMovedArgs(0, id, -1, DateTime.Now, (TreeType)tree, parentID, index));
            else
                pushEntityEvent(new EntityAddedArgs(0, id, -1, DateTime.Now, (TreeType)tree, parentID, index));
        }

        /// <summary> Deletes an entity with what lies below it in both trees; pushes EntityDeleted. </summary>
        public void DeleteEntity(long id)
        {
            InstEntity e;
            lock (_inst)
            {
                if (!_inst.Entities.TryGetValue(id, out e))
                    throw new ServerError(ErrorCode.EntIDNotFound);
                _inst.Entities.Remove(id);
                removeNode(_inst.UserNodes, id);
                removeNode(_inst.AdminNodes, id);
            }
            pushEntityEvent(new EntityDeletedArgs(0, id, -1, DateTime.Now, (EntityType)e.Type));
        }

        private void removeNode(Dictionary<long, TreeNode> nodes, long id)
        {
            TreeNode node;
            if (!nodes.TryGetValue(id, out node))
                return;
            if (node.Parent != null)
                node.Parent.Children.Remove(node);
            foreach (TreeNode c in new List<TreeNode>(node.Children))
            {
                _inst.Entities.Remove(c.Entity.ID);
                removeNode(_inst.UserNodes, c.Entity.ID);
                removeNode(_inst.AdminNodes, c.Entity.ID);
            }
            nodes.Remove(id);
        }

        private void pushEntityEvent(IVSEventArgs args)
        {
            PushEvent((long)args.Type, args.SourceID, -1, args.Cnf);
        }
    }
}
