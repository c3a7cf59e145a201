// Stand-in core server: the installation it serves (types, entity trees, users, groups, rights,
// stored events), read from an XML data file such as installation.xml beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> A node of the entity type hierarchy. </summary>
    public class TypeNode
    {
        public long ID;
        public string Name;
        public List<TypeNode> Children = new List<TypeNode>();
    }

    /// <summary> An entity with the columns the entity manager hands out. </summary>
    public class InstEntity
    {
        public long ID;
        public string Name;
        public long Type;
        public long MediaID = -1;
        public bool Enabled = true;
        public int Status;
        /// <summary> XML configuration, null when the entity has none. </summary>
        public string Cnf;
    }

    /// <summary> Place of an entity in one of the two trees. </summary>
    public class TreeNode
    {
        public InstEntity Entity;
        public TreeNode Parent;
        public List<TreeNode> Children = new List<TreeNode>();
    }

    public class InstUser
    {
        public long ID;
        public string Name;
        public string Password;
        public string Description = "";
        public bool CanLogin = true;
        public List<long> Groups = new List<long>();
    }

    public class InstGroup
    {
        public long ID;
        public string Name;
        public bool CanLogin = true;
        /// <summary> Rights per entity: entity ID to right types. </summary>
        public Dictionary<long, List<long>> Rights = new Dictionary<long, List<long>>();
    }

    public class StoredEvent
    {
        public long ID;
        public long Type;
        public long SourceID;
        public long CauseID = -1;
        public long TimeMs;
        public byte[] Cnf = new byte[0];
    }

    public partial class Installation
    {
        public Guid ID;
        public string Name;
        public int[] Version = new int[] { 5, 4, 0 };
        /// <summary> Expert mode: rights count per right type, not per entity. </summary>
        public bool ExpertMode;
        public long TicketStart = 1000000;
        public long EventTicketStart = 100000000000L;
        public TypeNode TypeRoot;
        public Dictionary<long, InstEntity> Entities = new Dictionary<long, InstEntity>();
        public TreeNode AdminRoot;
        public TreeNode UserRoot;
        public Dictionary<long, TreeNode> AdminNodes = new Dictionary<long, TreeNode>();
        public Dictionary<long, TreeNode> UserNodes = new Dictionary<long, TreeNode>();
        public List<InstUser> Users = new List<InstUser>();
        public List<InstGroup> Groups = new List<InstGroup>();
        public List<StoredEvent> Events = new List<StoredEvent>();

        public static Installation Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            Installation inst = new Installation();
            inst.ID = new Guid((string)root.Attribute("guid"));
            inst.Name = (string)root.Attribute("name") ?? "";
            if (root.Attribute("version") != null)
                inst.Version = ((string)root.Attribute("version")).Split('.').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (root.Attribute("expertMode") != null)
                inst.ExpertMode = (bool)root.Attribute("expertMode");
            if (root.Attribute("ticketStart") != null)
                inst.TicketStart = (long)root.Attribute("ticketStart");
            if (root.Attribute("eventTicketStart") != null)
                inst.EventTicketStart = (long)root.Attribute("eventTicketStart");

            inst.TypeRoot = readType(root.Element("types").Element("type"));

            foreach (XElement e in root.Element("entities").Elements("entity"))
            {
                InstEntity ent = new InstEntity();
                ent.ID = (long)e.Attribute("id");
                ent.Name = (string)e.Attribute("name");
                ent.Type = (long)e.Attribute("type");
                if (e.Attribute("media") != null)
                    ent.MediaID = (long)e.Attribute("media");
                if (e.Attribute("enabled") != null)
                    ent.Enabled = (bool)e.Attribute("enabled");
                if (e.Attribute("status") != null)
                    ent.Status = (int)e.Attribute("status");
                XElement cnf = e.Elements().FirstOrDefault();
                if (cnf != null)
                    ent.Cnf = cnf.ToString(SaveOptions.DisableFormatting);
                inst.Entities.Add(ent.ID, ent);
            }

            inst.AdminRoot = inst.readNode(root.Element("admintree").Element("node"), null, inst.AdminNodes);
            inst.UserRoot = inst.readNode(root.Element("usertree").Element("node"), null, inst.UserNodes);

            foreach (XElement g in root.Element("groups").Elements("group"))
            {
                InstGroup group = new InstGroup();
                group.ID = (long)g.Attribute("id");
                group.Name = (string)g.Attribute("name");
                foreach (XElement r in g.Elements("right"))
                {
                    long entity = (long)r.Attribute("entity");
                    if (!group.Rights.ContainsKey(entity))
                        group.Rights[entity] = new List<long>();
                    group.Rights[entity].Add((long)r.Attribute("type"));
                }
                inst.Groups.Add(group);
            }

            foreach (XElement u in root.Element("users").Elements("user"))
            {
                InstUser user = new InstUser();
                user.ID = (long)u.Attribute("id");
                user.Name = (string)u.Attribute("name");
                user.Password = (string)u.Attribute("password");
                user.Description = (string)u.Attribute("description") ?? "";
                if (u.Attribute("canLogin") != null)
                    user.CanLogin = (bool)u.Attribute("canLogin");
                user.Groups = ((string)u.Attribute("groups") ?? "").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => long.Parse(s, CultureInfo.InvariantCulture)).ToList();
                inst.Users.Add(user);
            }

            XElement events = root.Element("events");
            if (events != null)
            {
                long id = inst.EventTicketStart + 800000000;
                long time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds - 3600000;
                foreach (XElement ev in events.Elements("event"))
                {
                    StoredEvent se = new StoredEvent();
                    se.ID = id++;
                    se.Type = (long)ev.Attribute("type");
                    se.SourceID = (long)ev.Attribute("source");
                    if (ev.Attribute("cause") != null)
                        se.CauseID = (long)ev.Attribute("cause");
                    se.TimeMs = time;
                    time += 60000;
                    inst.Events.Add(se);
                }
            }
            inst.readBlobs(root.Element("blobs"));
            return inst;
        }

        private static TypeNode readType(XElement e)
        {
            TypeNode node = new TypeNode();
            node.ID = (long)e.Attribute("id");
            node.Name = (string)e.Attribute("name");
            foreach (XElement c in e.Elements("type"))
                node.Children.Add(readType(c));
            return node;
        }

        private TreeNode readNode(XElement e, TreeNode parent, Dictionary<long, TreeNode> map)
        {
            TreeNode node = new TreeNode();
            node.Entity = Entities[(long)e.Attribute("id")];
            node.Parent = parent;
            map[node.Entity.ID] = node;
            foreach (XElement c in e.Elements("node"))
                node.Children.Add(readNode(c, node, map));
            return node;
        }

        /// <summary> The type and all its subtypes. </summary>
        public List<long> SubTypes(long type)
        {
            List<long> result = new List<long>();
            TypeNode start = findType(TypeRoot, type);
            if (start != null)
                collect(start, result);
            return result;
        }

        private static TypeNode findType(TypeNode node, long type)
        {
            if (node.ID == type)
                return node;
            foreach (TypeNode c in node.Children)
            {
                TypeNode found = findType(c, type);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static void collect(TypeNode node, List<long> result)
        {
            result.Add(node.ID);
            foreach (TypeNode c in node.Children)
                collect(c, result);
        }

        public InstUser FindUser(string name)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.Ordinal));
        }

        public InstGroup FindGroup(long id)
        {
            return Groups.FirstOrDefault(g => g.ID == id);
        }
    }
}
