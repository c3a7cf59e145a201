// Stand-in core server: authorization manager requests (service 3): modes, user and group lists,
// the password check, user info and the rights of a user's groups over the user tree.
using System;
using System.Linq;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    public partial class CoreServer
    {
        private void registerAuthHandlers()
        {
            Register("IsLDAPMode", (s, req) => Reply(req).With(new[] { new GObject("ldap", false) }));
            Register("IsExpertMode", (s, req) => Reply(req).With(new[] { new GObject("expert", _inst.ExpertMode) }));
            Register("GetUserList", (s, req) =>
            {
                GObject rsp = Reply(req);
                foreach (InstUser u in _inst.Users)
                {
                    GObject g = Struct("user");
                    g.AddChild(new GObject("id", u.ID));
                    g.AddChild(new GObject("name", u.Name));
                    g.AddChild(new GObject("canLogin", u.CanLogin));
                    rsp.AddChild(g);
                }
                return rsp;
            });
            Register("GetGroupList", (s, req) =>
            {
                GObject rsp = Reply(req);
                foreach (InstGroup gr in _inst.Groups)
                {
                    GObject g = Struct("group");
                    g.AddChild(new GObject("id", gr.ID));
                    g.AddChild(new GObject("name", gr.Name));
                    g.AddChild(new GObject("canLogin", gr.CanLogin));
                    rsp.AddChild(g);
                }
                return rsp;
            });
            Register("IsAuthorized", (s, req) =>
            {
                // The client sends the MD5 hex of the password.
                InstUser user = _inst.FindUser(Arg(req, 0).AsString);
                if (user == null)
                    throw new ServerError(ErrorCode.AutUserUnknown);
                if (!user.CanLogin)
                    throw new ServerError(ErrorCode.AutUserDeactivated);
                string md5 = Arg(req, 1) == null ? "" : Arg(req, 1).AsString;
                if (!string.Equals(Utilities.CreateMD5(user.Password), md5, StringComparison.OrdinalIgnoreCase))
                    throw new ServerError(ErrorCode.AutWrongPassword);
                return Reply(req).With(new[] { new GObject("userID", user.ID) });
            });
            Register("GetUserInfo", (s, req) =>
            {
                long id = Arg(req, 1).AsInt8;
                InstUser user = _inst.Users.FirstOrDefault(u => u.ID == id);
                if (user == null)
                    throw new ServerError(ErrorCode.AutUserUnknown);
                GObject rsp = Reply(req);
                rsp.AddChild(new GObject("id", user.ID));
                rsp.AddChild(new GObject("name", user.Name));
                rsp.AddChild(new GObject("description", user.Description));
                rsp.AddChild(new GObject("active", user.CanLogin));
                rsp.AddChild(NullOf(GObject.TYPE.INT8, "created"));
                rsp.AddChild(new GObject("lastPassChange", NowMs));
                rsp.AddChild(new GObject("passExpire", -1));
                rsp.AddChild(NullOf(GObject.TYPE.INT8, "reserved1"));
                rsp.AddChild(NullOf(GObject.TYPE.INT8, "reserved2"));
                rsp.AddChild(new GObject("passwordCount", 1));
                rsp.AddChild(new GObject("cnf", new byte[0]));
                GObject groups = Struct("groups");
                foreach (long g in user.Groups)
                    groups.AddChild(new GObject("group", g));
                rsp.AddChild(groups);
                return rsp;
            });
            Register("GetUserPermissionsAsTree", (s, req) =>
            {
                long id = Arg(req, 1).AsInt8;
                InstUser user = _inst.Users.FirstOrDefault(u => u.ID == id);
                if (user == null)
                    throw new ServerError(ErrorCode.AutUserUnknown);
                GObject rsp = Reply(req);
                foreach (long gid in user.Groups)
                {
                    InstGroup group = _inst.FindGroup(gid);
                    if (group == null)
                        continue;
                    GObject g = Struct("group");
                    g.AddChild(new GObject("id", group.ID));
                    g.AddChild(new GObject("name", group.Name));
                    g.AddChild(NullOf(GObject.TYPE.INT8, "timeID"));
                    g.AddChild(new GObject("additionalInfo", new byte[0]));
                    g.AddChild(rightsNode(_inst.UserRoot, group));
                    rsp.AddChild(g);
                }
                return rsp;
            });
        }

        /// <summary> The user tree with the group's rights: [entity ID, rights, children]. </summary>
        private static GObject rightsNode(TreeNode node, InstGroup group)
        {
            GObject g = Struct("entity");
            g.AddChild(new GObject("id", node.Entity.ID));
            GObject rights = Struct("rights");
            System.Collections.Generic.List<long> types;
            if (group.Rights.TryGetValue(node.Entity.ID, out types))
            {
                for (int i = 0; i < types.Count; i++)
                {
                    GObject r = Struct("right");
                    r.AddChild(new GObject("id", group.ID * 100000 + node.Entity.ID * 100 + i));
                    r.AddChild(new GObject("type", types[i]));
                    rights.AddChild(r);
                }
            }
            g.AddChild(rights);
            GObject children = Struct("children");
            foreach (TreeNode c in node.Children)
                children.AddChild(rightsNode(c, group));
            g.AddChild(children);
            return g;
        }
    }
}
