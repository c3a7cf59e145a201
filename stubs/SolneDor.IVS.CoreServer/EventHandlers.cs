// Stand-in core server: event manager requests (service 4): subscription, announcements, event
// queries, and the Notify pushes to subscribed clients (events and triggered alarms).
using System;
using System.Collections.Generic;
using System.Linq;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    public partial class CoreServer
    {
        private long _nextServerEventID = -1;

        private void registerEventHandlers()
        {
            Register("Subscribe", (s, req) =>
            {
                // [client or service ID, profile, feature set, types, ...]
                HashSet<long> types = new HashSet<long>();
                GObject t = Arg(req, 3);
                if (t != null)
                    foreach (GObject c in t.GetChildren())
                        types.Add(c.AsInt8);
                // No types, or the invalid type 0 alone, subscribes to every event.
                types.Remove(0);
                s.SubscribedTypes = types;
                return Reply(req).With(new[] { new GObject("result", 0) });
            });
            Register("Announce", (s, req) =>
            {
                StoredEvent ev = fromBytes(Arg(req, 0).AsByteArray);
                store(ev);
                notify(ev);
                return Reply(req).With(new[] { new GObject("result", 0) });
            });
            RequestHandler query = (s, req) =>
            {
                // [event IDs, types, sources, causes, start, stop, max count, (search text)]
                int max = Arg(req, 6) == null ? int.MaxValue : Arg(req, 6).AsInt4;
                string text = Arg(req, 7) == null ? null : Arg(req, 7).AsString;
                GObject rsp = Reply(req);
                foreach (StoredEvent ev in matching(req))
                {
                    if (rsp.ChildCount >= max)
                        break;
                    if (text == null || System.Text.Encoding.UTF8.GetString(ev.Cnf).Contains(text))
                        rsp.AddChild(new GObject("event", toBytes(ev)));
                }
                return rsp;
            };
            Register("GetEvents", query);
            Register("GetEventSlices", query);
            Register("GetCount", (s, req) => Reply(req).With(new[] { new GObject("count", matching(req).Count()) }));
        }

        /// <summary> The stored events matching [event IDs, types, sources, causes, start, stop]. </summary>
        private IEnumerable<StoredEvent> matching(GObject req)
        {
            HashSet<long> ids = longSet(Arg(req, 0));
            HashSet<long> types = longSet(Arg(req, 1));
            HashSet<long> sources = longSet(Arg(req, 2));
            HashSet<long> causes = longSet(Arg(req, 3));
            long start = Arg(req, 4) == null ? long.MinValue : Arg(req, 4).AsInt8;
            long stop = Arg(req, 5) == null ? long.MaxValue : Arg(req, 5).AsInt8;
            return Events.Where(ev => (ids == null || ids.Contains(ev.ID)) && (types == null || types.Contains(ev.Type))
                && (sources == null || sources.Contains(ev.SourceID)) && (causes == null || causes.Contains(ev.CauseID))
                && ev.TimeMs >= start && ev.TimeMs <= stop);
        }

        /// <summary> Every event the server knows, oldest first. </summary>
        public IList<StoredEvent> Events
        {
            get
            {
                lock (_inst.Events)
                    return new List<StoredEvent>(_inst.Events);
            }
        }

        /// <summary>
        /// Creates an event at the server and pushes it (Notify) to every subscribed client.
        /// </summary>
        public StoredEvent PushEvent(long type, long sourceID, long causeID, byte[] cnf)
        {
            StoredEvent ev = new StoredEvent();
            lock (_ticketLock)
            {
                // The server's own events are numbered apart from the ID ranges handed to clients.
                if (_nextServerEventID < 0)
                    _nextServerEventID = _inst.EventTicketStart + 900000000;
                ev.ID = _nextServerEventID++;
            }
            ev.Type = type;
            ev.SourceID = sourceID;
            ev.CauseID = causeID;
            ev.TimeMs = NowMs;
            ev.Cnf = cnf ?? new byte[0];
            store(ev);
            notify(ev);
            return ev;
        }

        private void store(StoredEvent ev)
        {
            lock (_inst.Events)
                _inst.Events.Add(ev);
        }

        private void notify(StoredEvent ev)
        {
            foreach (Session s in Sessions)
            {
                HashSet<long> types = s.SubscribedTypes;
                if (types == null || (types.Count > 0 && !types.Contains(ev.Type)))
                    continue;
                GObject notify = Struct("Notify");
                notify.AddChild(new GObject("event", toBytes(ev)));
                s.Push(notify);
            }
        }

        /// <summary> Event ID, type, source, cause and time as 8-byte values, then the Cnf. </summary>
        private static byte[] toBytes(StoredEvent ev)
        {
            byte[] b = new byte[40 + ev.Cnf.Length];
            int offset = 0;
            GObject.PutIntX(ev.ID, b, 8, ref offset);
            GObject.PutIntX(ev.Type, b, 8, ref offset);
            GObject.PutIntX(ev.SourceID, b, 8, ref offset);
            GObject.PutIntX(ev.CauseID, b, 8, ref offset);
            GObject.PutIntX(ev.TimeMs, b, 8, ref offset);
            Array.Copy(ev.Cnf, 0, b, offset, ev.Cnf.Length);
            return b;
        }

        private static StoredEvent fromBytes(byte[] b)
        {
            StoredEvent ev = new StoredEvent();
            int offset = 0;
            ev.ID = GObject.ReadIntX(b, 8, ref offset);
            ev.Type = GObject.ReadIntX(b, 8, ref offset);
            ev.SourceID = GObject.ReadIntX(b, 8, ref offset);
            ev.CauseID = GObject.ReadIntX(b, 8, ref offset);
            ev.TimeMs = GObject.ReadIntX(b, 8, ref offset);
            ev.Cnf = new byte[b.Length - offset];
            Array.Copy(b, offset, ev.Cnf, 0, ev.Cnf.Length);
            return ev;
        }

        /// <summary> The IDs of a filter list; null (no filter) for a missing or an empty list. </summary>
        private static HashSet<long> longSet(GObject list)
        {
            if (list == null || list.ChildCount == 0)
                return null;
            return new HashSet<long>(list.GetChildren().Select(c => c.AsInt8));
        }
    }
}
