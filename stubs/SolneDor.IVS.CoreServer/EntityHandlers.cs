// Stand-in core server: entity manager requests (service 2 and the location of every service):
// connection setup, version, type tree, entity trees and look-ups, ID tickets, licence,
// and TriggerAction on the service that owns an action.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> An action triggered by a client (TriggerAction). </summary>
    public class TriggeredAction
    {
        public long ServiceID;
        public long ActionID;
        public long AlarmScenarioID;
        public long AlarmID;
        public long Duration;
        public long ClientID;
    }

    public partial class CoreServer
    {
        private long _nextTicket;
        private long _nextEventTicket;
        private readonly object _ticketLock = new object();
        private readonly List<TriggeredAction> _triggeredActions = new List<TriggeredAction>();

        /// <summary> Raised for every TriggerAction that reaches the server. </summary>
        public event Action<TriggeredAction> ActionTriggered;

        public IList<TriggeredAction> TriggeredActions
        {
            get
            {
                lock (_triggeredActions)
                    return new List<TriggeredAction>(_triggeredActions);
            }
        }

        /// <summary> Service type answered by Ping and LocateEntityByID for the manager services. </summary>
        private static readonly Dictionary<long, long> ServiceTypes = new Dictionary<long, long>
        {
            { 2, 201 }, { 3, 202 }, { 4, 203 }, { 5, 205 }
        };

        private void registerEntityHandlers()
        {
            _nextTicket = _inst.TicketStart;
            _nextEventTicket = _inst.EventTicketStart;

            Register("IsSSLEnabled", (s, req) =>
            {
                // No encryption: the client keeps plain SRPC and never asks for a key.
                GObject rsp = Reply(req);
                rsp.AddChild(new GObject("enabled", false));
                rsp.AddChild(new GObject("sslClientPort", -1));
                rsp.AddChild(new GObject("sslServerPort", -1));
                return rsp;
            });
            Register("GetVersion", (s, req) =>
            {
                GObject rsp = Reply(req);
                rsp.AddChild(new GObject("major", _inst.Version[0]));
                rsp.AddChild(new GObject("minor", _inst.Version[1]));
                rsp.AddChild(new GObject("patch", _inst.Version[2]));
                rsp.AddChild(new GObject("installationID", _inst.ID.ToString()));
                return rsp;
            });
            Register("Ping", (s, req) =>
            {
                GObject rsp = Reply(req);
                rsp.AddChild(new GObject("id", s.ServiceID));
                rsp.AddChild(new GObject("info", _inst.Name));
                rsp.AddChild(new GObject("type", serviceType(s.ServiceID)));
                rsp.AddChild(new GObject("time", NowMs));
                return rsp;
            });
            Register("GetTypeTree", (s, req) =>
            {
                // The reply is the root type node itself.
                return Reply(req).With(typeToGObject(_inst.TypeRoot).GetChildren());
            });
            Register("GetEntitiesAsTree", (s, req) =>
            {
                long rootID = Arg(req, 0).AsInt8;
                bool withCnf = Arg(req, 2) != null && Arg(req, 2).AsBoolean;
                TreeNode node;
                if (!_inst.UserNodes.TryGetValue(rootID, out node) || node != _inst.UserRoot)
                {
                    if (!_inst.AdminNodes.TryGetValue(rootID, out node))
                        throw new ServerError(ErrorCode.EntPUnknown);
                }
                HashSet<long> types = typeFilter(Arg(req, 1));
                return Reply(req).With(nodeToGObject(node, withCnf, types).GetChildren());
            });
            Register("GetEntityByID", (s, req) =>
            {
                InstEntity e;
                if (!_inst.Entities.TryGetValue(Arg(req, 0).AsInt8, out e))
                    throw new ServerError(ErrorCode.EntIDNotFound);
                bool withCnf = Arg(req, 1) == null || Arg(req, 1).AsBoolean;
                return Reply(req).With(entityToGObject(e, withCnf, "entity").GetChildren());
            });
            Register("GetEntitiesByIDList", (s, req) =>
            {
                GObject rsp = Reply(req);
                bool withCnf = Arg(req, 1) == null || Arg(req, 1).AsBoolean;
                foreach (GObject id in Arg(req, 0).GetChildren())
                {
                    InstEntity e;
                    if (!_inst.Entities.TryGetValue(id.AsInt8, out e))
                        throw new ServerError(ErrorCode.EntIDNotFound);
                    rsp.AddChild(entityToGObject(e, withCnf, "entity"));
                }
                return rsp;
            });
            Register("GetEntitiesAsList", (s, req) =>
            {
                HashSet<long> types = typeFilter(Arg(req, 0));
                bool withCnf = Arg(req, 1) == null || Arg(req, 1).AsBoolean;
                GObject rsp = Reply(req);
                foreach (InstEntity e in _inst.Entities.Values)
                {
                    if (types == null || types.Contains(e.Type))
                        rsp.AddChild(entityToGObject(e, withCnf, "entity"));
                }
                return rsp;
            });
            Register("GetTicket", (s, req) => ticket(req, ref _nextTicket));
            Register("GetEventTicket", (s, req) => ticket(req, ref _nextEventTicket));
            Register("LocateEntityByID", (s, req) =>
            {
                long id = Arg(req, 0).AsInt8;
                if (!_inst.Entities.ContainsKey(id) && !ServiceTypes.ContainsKey(id))
                    throw new ServerError(ErrorCode.EntPUnknown);
                // Every service and device of the installation is served here.
                GObject rsp = Reply(req);
                rsp.AddChild(new GObject("id", id));
                rsp.AddChild(new GObject("type", serviceType(id)));
                rsp.AddChild(new GObject("host", Host));
                rsp.AddChild(new GObject("port", Port));
                return rsp;
            });
            Register("GetLicense", (s, req) =>
            {
                // This installation has no licence, whoever asks.
                GObject rsp = Reply(req);
                rsp.AddChild(NullOf(GObject.TYPE.BYTEARRAY, "license"));
                return rsp;
            });
            Register("TriggerAction", (s, req) =>
            {
                TriggeredAction action = new TriggeredAction();
                action.ServiceID = s.ServiceID;
                action.ClientID = asLong(Arg(req, 0));
                action.ActionID = asLong(Arg(req, 2));
                action.AlarmScenarioID = asLong(Arg(req, 3));
                action.AlarmID = asLong(Arg(req, 4));
                action.Duration = asLong(Arg(req, 5));
                lock (_triggeredActions)
                    _triggeredActions.Add(action);
                _log.InfoFormat("[CoreServer] TriggerAction {0} on service {1}", action.ActionID, action.ServiceID);
                Action<TriggeredAction> handler = ActionTriggered;
                if (handler != null)
                    handler(action);
                // Sent fire-and-forget: no answer.
                return null;
            });
        }

        /// <summary> An INT8 or INT4 argument; -1 when it is missing or NULL. </summary>
        private static long asLong(GObject arg)
        {
            if (arg == null)
                return -1;
            return arg.IsInt8 ? arg.AsInt8 : arg.AsInt4;
        }

        private long serviceType(long id)
        {
            if (ServiceTypes.ContainsKey(id))
                return ServiceTypes[id];
            InstEntity e;
            return _inst.Entities.TryGetValue(id, out e) ? e.Type : -1;
        }

        private GObject ticket(GObject req, ref long next)
        {
            const long count = 10000;
            long start;
            lock (_ticketLock)
            {
                start = next;
                next += count;
            }
            GObject rsp = Reply(req);
            rsp.AddChild(new GObject("start", start));
            rsp.AddChild(new GObject("count", count));
            return rsp;
        }

        private HashSet<long> typeFilter(GObject types)
        {
            if (types == null || types.ChildCount == 0)
                return null;
            return new HashSet<long>(types.GetChildren().Select(t => t.AsInt8));
        }

        private static GObject typeToGObject(TypeNode type)
        {
            GObject node = Struct("type");
            node.AddChild(new GObject("id", type.ID));
            node.AddChild(new GObject("name", type.Name));
            GObject children = Struct("children");
            foreach (TypeNode c in type.Children)
                children.AddChild(typeToGObject(c));
            node.AddChild(children);
            return node;
        }

        /// <summary> id, name, type, mediaID, enabled, status, cnf: the 7 columns of an entity. </summary>
        internal static GObject entityToGObject(InstEntity e, bool withCnf, string name)
        {
            GObject g = Struct(name);
            g.AddChild(new GObject("id", e.ID));
            g.AddChild(new GObject("name", e.Name));
            g.AddChild(new GObject("type", e.Type));
            g.AddChild(e.MediaID < 0 ? NullOf(GObject.TYPE.INT8, "mediaID") : new GObject("mediaID", e.MediaID));
            g.AddChild(new GObject("enabled", e.Enabled));
            g.AddChild(new GObject("status", e.Status));
            g.AddChild(withCnf && e.Cnf != null ? new GObject("cnf", Encoding.UTF8.GetBytes(e.Cnf)) : NullOf(GObject.TYPE.BYTEARRAY, "cnf"));
            return g;
        }

        /// <summary> A tree node: the 7 entity columns and the children. </summary>
        private static GObject nodeToGObject(TreeNode node, bool withCnf, HashSet<long> types)
        {
            GObject g = entityToGObject(node.Entity, withCnf, "node");
            GObject children = Struct("children");
            foreach (TreeNode c in node.Children)
            {
                if (types == null || types.Contains(c.Entity.Type) || c.Children.Count > 0)
                    children.AddChild(nodeToGObject(c, withCnf, types));
            }
            g.AddChild(children);
            return g;
        }
    }

    public static class GObjectExtensions
    {
        /// <summary> Adds the children to the object and returns it. </summary>
        public static GObject With(this GObject g, IEnumerable<GObject> children)
        {
            foreach (GObject c in new List<GObject>(children))
                g.AddChild(c);
            return g;
        }
    }
}
