/*
 * Abstract client proxy for an event manager service. Subclasses provide the transport for init,
 * ping, announce, query, count and delete. This base adds overloads that fill in default timeouts
 * and queue sizes. Received events are decoded from GObject trees into IVSEventArgs. Each decoded
 * event goes first to the entity manager proxy of the same installation, then to OnIVSEvent
 * subscribers. Outgoing announcements use either one packed byte buffer or six named children,
 * chosen by _useNewEventSerialization. The shared _state field is checked by
 * checkState/checkStates before work proceeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using log4net;

using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    public abstract class IEventMgrProxy
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const String _class = "IEventMgrProxy";

        /// <summary>
        /// Multiplier used only by the DeleteEvents/BeginDeleteEvents overloads; with a Timeout of
        /// 5000 they pass 20000.
        /// </summary>
        private const int TIMEOUT_TIMES_X = 4;
        /// <summary>
        /// Stays -1 until the ClientFeatureSet setter is first called.
        /// </summary>
        private int _clientFeatureSet = -1;

        protected ProxyState _state;
        /// <summary>
        /// Picks the announce encoding in EventToGObjectAnnounce. In this class it is only ever set
        /// to true: initially, and again whenever a 40-byte-header buffer is decoded.
        /// </summary>
        protected bool _useNewEventSerialization = true;

        public abstract Error InitService(SrpcDispatcher dispatcher, long serviceID, int timeout, int queue);

        public abstract Error InitClient(LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue);

        public abstract IAsyncResult BeginInit(InitCallback cb, LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue);

        public abstract void Dispose();

        public event Action<Guid> OnDisconnected;

        public event IVSEventHandler OnIVSEvent;

        public event EventHandler OnProfileChanged;

        
        /// <summary>
        /// Default queue sizes differ by overload: InitService and both BeginInit overloads pass
        /// 30, InitClient without event types 150, with event types 60.
        /// </summary>
        public Error InitService(SrpcDispatcher dispatcher, long serviceID)
        {
            return InitService(dispatcher, serviceID, Conf.Timeout, 30);
        }

        public Error InitClient(LoginProfileComment profilecomment)
        {
            return InitClient(profilecomment, null, Conf.Timeout, 150);
        }

        public Error InitClient(LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes)
        {
            return InitClient(profilecomment, eventTypes, Conf.Timeout, 60);
        }
        
        /// <summary>
        /// Passes null for eventTypes, as InitClient(profilecomment) does.
        /// </summary>
        public IAsyncResult BeginInit(InitCallback cb, LoginProfileComment profilecomment)
        {
            return BeginInit(cb, profilecomment, null, Conf.Timeout, 30);
        }

        public IAsyncResult BeginInit(InitCallback cb, LoginProfileComment profilecomment, int timeout)
        {
            return BeginInit(cb, profilecomment, null, timeout, 30);
        }
        
        public Guid InstallationID { get; protected set; }

        /// <summary>
        /// Calls getTimeout on each read, so every overload that defaults to Timeout gets the
        /// subclass's value at call time, not a cached one.
        /// </summary>
        public int Timeout {
            get
            {
                return getTimeout();
            }
        }

        public string HostInfo {
            get
            {
                return hostInfo();
            }
        }

        public ProxyState State {
            get
            {
                return _state;
            }
        }

        public Profile Profile
        {
            get
            {
                return getProfile();
            }
            set
            {
                // The subclass stores the value before OnProfileChanged is raised. With no
                // subscribers the set only stores the value.
                setProfile(value);
                if (OnProfileChanged != null)
                    OnProfileChanged(this, EventArgs.Empty);
            }
        }

        public int ClientFeatureSet
        {
            get
            {
                return _clientFeatureSet;
            }
            set
            {
                // The field is assigned before forwarding to the license manager of the same
                // InstallationID. If that forward throws, the getter still returns the new value.
                _clientFeatureSet = value;
                CoreServiceHelper.GetILicenseManager(InstallationID).SetClientFeatureSet(value);
            }
        }

        protected abstract int getTimeout();
        protected abstract string hostInfo();
        protected abstract Profile getProfile();
        protected abstract void setProfile(Profile p);


        public abstract Error Ping();


        public abstract Error Announce(IVSEventArgs evt, int timout);

        public Error Announce(IVSEventArgs evt)
        {
            return Announce(evt, Timeout);
        }
        public void BeginAnnounce(IVSEventArgs evt)
        {
            // Fire-and-forget: errors go to Utilities.DefaultErrorAction and the IAsyncResult is
            // discarded.
            BeginAnnounce(Utilities.DefaultErrorAction, evt, Timeout);
        }

        public abstract IAsyncResult BeginAnnounce(Action<Error> cb, IVSEventArgs evt, int timeout);

        public IAsyncResult BeginAnnounce(Action<Error> cb, IVSEventArgs evt)
        {
            return BeginAnnounce(cb, evt, Timeout);
        }

        /// <summary>
        /// Always queries AlarmTriggered. A non-empty comment adds AlarmConfirmed, AlarmAssigned
        /// and UserComment, so comment "x" sends four types while null or "" sends one. szenarioIDs
        /// is passed as the entity filter and is dereferenced with ToArray. Event and cause filters
        /// are null.
        /// </summary>
        public Error GetAlarms(long start, long stop, List<long> szenarioIDs, string comment, int maxAlarmCount, out List<IVSEventArgs> events)
        {
            List<EventType> evt = new List<EventType>();
            evt.Add(EventType.AlarmTriggered);
            if (!string.IsNullOrEmpty(comment))
            {
                evt.Add(EventType.AlarmConfirmed);
                evt.Add(EventType.AlarmAssigned);
                evt.Add(EventType.UserComment);
            }
            return GetEvents(null, evt.ToArray(), szenarioIDs.ToArray(), null, comment, start, stop, maxAlarmCount, Timeout, out events);
        }


        /// <summary>
        /// Builds the same type list as GetAlarms; maxEventCount becomes the result limit and the
        /// callback receives the list.
        /// </summary>
        public IAsyncResult BeginGetAlarms(SolneDor.IVS.Globals.Action<Error, List<IVSEventArgs>> cb, long start, long stop, List<long> szenarioIDs, string comment, int maxEventCount)
        {
            List<EventType> evt = new List<EventType>();
            evt.Add(EventType.AlarmTriggered);
            if (!string.IsNullOrEmpty(comment))
            {
                evt.Add(EventType.AlarmConfirmed);
                evt.Add(EventType.AlarmAssigned);
                evt.Add(EventType.UserComment);
            }
            return BeginGetEvents(cb, null, evt.ToArray(), szenarioIDs.ToArray(), null, comment, start, stop, maxEventCount, Timeout);
        }
 


        public Error GetSingleEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, out List<IVSEventArgs> list)
        {
            return GetSingleEvents(eventIDs, eventTypes, entityIDs, causeIDs, searchString, start, stop, maxEventCount, Timeout, out list);
        }

        public Error GetEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, out List<IVSEventArgs> list)
        {
            return GetEvents(eventIDs, eventTypes, entityIDs, causeIDs, searchString, start, stop, maxEventCount, Timeout, out list);
        }
        public IAsyncResult BeginGetEvents(SolneDor.IVS.Globals.Action<Error, List<IVSEventArgs>> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount)
        {
            return BeginGetEvents(cb, eventIDs, eventTypes, entityIDs, causeIDs, searchString, start, stop, maxEventCount, Timeout);
        }

        public abstract Error GetSingleEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout, out List<IVSEventArgs> list);

        public abstract Error GetEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout, out List<IVSEventArgs> list);

        public abstract IAsyncResult BeginGetEvents(SolneDor.IVS.Globals.Action<Error, List<IVSEventArgs>> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout);


        public Error CountEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, out int count)
        {
            return CountEvents(eventIDs, eventTypes, entityIDs, causeIDs, start, stop, Timeout, out count);
        }

        public IAsyncResult BeginCountEvents(SolneDor.IVS.Globals.Action<Error, int> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop)
        {
            return BeginCountEvents(cb, eventIDs, eventTypes, entityIDs, causeIDs, start, stop, Timeout);
        }

        public abstract Error CountEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout, out int count);

        public abstract IAsyncResult BeginCountEvents(SolneDor.IVS.Globals.Action<Error, int> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout);

        
        /// <summary>
        /// Passes null types and delta 0. Every delete overload here uses TIMEOUT_TIMES_X times
        /// Timeout instead of the plain timeout.
        /// </summary>
        public Error DeleteEvents()
        {
            return DeleteEvents(null, 0, TIMEOUT_TIMES_X * Timeout);
        }

        public Error DeleteEvents(IList<EventType> types, long delta)
        {
            return DeleteEvents(types, delta, TIMEOUT_TIMES_X * Timeout);
        }

        public IAsyncResult BeginDeleteEvents(Action<Error> cb)
        {
            return BeginDeleteEvents(cb, null, 0, TIMEOUT_TIMES_X * Timeout);
        }

        public IAsyncResult BeginDeleteEvents(Action<Error> cb, IList<EventType> types, long delta)
        {
            return BeginDeleteEvents(cb, types, delta, TIMEOUT_TIMES_X * Timeout);
        }

        public abstract Error DeleteEvents(IList<EventType> types, long delta, int timeout);

        public abstract IAsyncResult BeginDeleteEvents(Action<Error> cb, IList<EventType> types, long delta, int timeout);

        /// <summary>
        /// Raised for each decoded incoming event. A null args is logged and dropped, so neither
        /// the entity manager nor subscribers see it.
        /// </summary>
        internal void fireIVSEvent(IVSEventArgs args)
        {
            if (args == null)
            {
                _log.Warn("[IEventMgrProxy.fireIVSEvent] IVSEventArgs = null");
                return;
            }

            _log.Debug("[IEventMgrProxy.fireIVSEvent] " + args.GetType().FullName);
            _log.Debug("[IEventMgrProxy.fireIVSEvent] " + args);
           
            try
            {
                // The entity manager is notified before OnIVSEvent subscribers. Any exception
                // there is logged and swallowed so subscribers are still called.
                IEntityMgrProxy emp = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                if (emp != null)
                    emp.Notify(args);
            }
            catch (Exception err)
            {
                _log.Error("[IEventMgrProxy.fireIVSEvent] Exception in EntityMgrProxy " + InstallationID, err);
            }

            Utilities.CallDelegate("[IEventMgrProxy.fireIVSEvent]", OnIVSEvent, args);
        }


        protected virtual String getName()
        {
            return _class;
        }

        /// <summary>
        /// Passes this proxy's InstallationID to handlers. When nothing is subscribed, it only logs
        /// a warning.
        /// </summary>
        protected void fireDisconnected()
        {
            _log.Info("[IEventMgrProxy.fireDisconnected]");

            if (OnDisconnected == null)
                _log.Warn("[IEventMgrProxy.fireDisconnected] No Handler registered");
            else
                Utilities.CallDelegate("[IEventMgrProxy.fireDisconnected]", OnDisconnected, this.InstallationID);
        }

        /// <summary>
        /// Returns false and logs sender, current and expected state on a mismatch; callers decide
        /// whether to abort.
        /// </summary>
        protected bool checkState(ProxyState state, String sender)
        {
            if (_state != state)
            {
                _log.Error(sender + " Bad State [ " + _state + " ], should be " + state);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true on the first match. Otherwise it logs the expected list: states {A, B} with
        /// _state C logs "should be one of A B". An empty array always returns false and logs "no
        /// states given".
        /// </summary>
        protected bool checkStates(ProxyState[] states, String sender)
        {
            for (int i = 0; i < states.Length; i++)
                if (_state == states[i])
                    return true;

            string s = states.Length == 0 ? " no states given" : "";
            for (int i = 0; i < states.Length; i++)
                s += " " + states[i];

            _log.Error(sender + " Bad State [ " + _state + " ], should be one of" + s);

            return false;
        }

        /// <summary>
        /// Appends one event to announceGObject. The packed form is a 40-byte header (ID, Type,
        /// SourceID, CauseID, Time, 8 bytes each) followed by the raw Cnf bytes. That field order
        /// must match the reads in GObjecToEventNotify.
        /// </summary>
        protected void EventToGObjectAnnounce(IVSEventArgs evt, ref GObject announceGObject)
        {
            if (_useNewEventSerialization)
            {
                // A null Cnf becomes an empty array, so the buffer is exactly 40 bytes; the
                // receiver then gets an empty, not null, Cnf.
                byte[] cnf = (evt.Cnf == null) ? new byte[0] : evt.Cnf;
                byte[] bytes = new byte[40 + cnf.Length];
                int offset = 0;
                GObject.PutIntX(evt.ID, bytes, 8, ref offset);
                GObject.PutIntX((long)evt.Type, bytes, 8, ref offset);
                GObject.PutIntX(evt.SourceID, bytes, 8, ref offset);
                GObject.PutIntX(evt.CauseID, bytes, 8, ref offset);
                GObject.PutIntX(evt.TimeAsLong, bytes, 8, ref offset);
                Array.Copy(cnf, 0, bytes, offset, cnf.Length);
                announceGObject.AddChild(new GObject(bytes));
            }
            else
            {
                // Legacy form: six named children in fixed order. Negative SourceID/CauseID and a
                // null Cnf are sent as NULL-flagged children rather than values.
                announceGObject.AddChild(new GObject("EventID", evt.ID));
                announceGObject.AddChild(new GObject("EventType", (long)evt.Type));
                announceGObject.AddChild((evt.SourceID < 0) ? new GObject(GObject.TYPE.INT8, "SourceID", true) : new GObject("SourceID", evt.SourceID));
                announceGObject.AddChild((evt.CauseID < 0) ? new GObject(GObject.TYPE.INT8, "CauseID", true) : new GObject("CauseID", evt.CauseID));
                announceGObject.AddChild(new GObject("Time", evt.TimeAsLong));
                announceGObject.AddChild((evt.Cnf == null) ? new GObject(GObject.TYPE.BYTEARRAY, "Cnf", true) : new GObject("Cnf", evt.Cnf));
            }
        }

        /// <summary>
        /// Decodes a pushed event. One child means the packed buffer; any other count is read
        /// positionally as the six legacy children (ID, Type, SourceID, CauseID, Time, Cnf).
        /// </summary>
        protected IVSEventArgs GObjecToEventNotify(GObject gobj)
        {
            IVSEventArgs evt = null;

            long eventID = -1;
            EventType eventType = 0;
            long sourceID = -1;
            long causeID = -1;
            long time = -1;
            byte[] cnf = null;

            int num = 0;
            if (gobj.ChildCount == 1)
            {

                byte[] buffer = gobj.GetChildAt(0).AsByteArray;
                // A buffer under 40 bytes cannot hold the five 8-byte fields, so the event is
                // dropped with null.
                if (buffer == null || buffer.Length < 40)
                {
                    _log.Warn("[IEventMgrProxy.GObjecToEventNotify] event buffer too short");
                    return null;
                }
                eventID = GObject.ReadIntX(buffer, 8, ref num);
                eventType = (EventType)Enum.ToObject(typeof(EventType), GObject.ReadIntX(buffer, 8, ref num));
                sourceID = GObject.ReadIntX(buffer, 8, ref num);
                causeID = GObject.ReadIntX(buffer, 8, ref num);
                time = GObject.ReadIntX(buffer, 8, ref num);
                // After five reads num is 40; the rest is Cnf. A 48-byte buffer yields an 8-byte
                // Cnf, and a 40-byte buffer an empty one.
                cnf = new byte[buffer.Length - num];
                Array.Copy(buffer, num, cnf, 0, cnf.Length);
                // Receiving the packed form switches later announces to the packed encoding.
                _useNewEventSerialization = true;
            }
            else
            {
                eventID = gobj.GetChildAt(num++).AsInt8;
                eventType = (EventType)Enum.ToObject(typeof(EventType), gobj.GetChildAt(num++).AsInt8);
                sourceID = (gobj.GetChildAt(num).Status[GObject.STATUS.NULL]) ? -1 : gobj.GetChildAt(num).AsInt8;
                num++;
                // SourceID and CauseID may arrive NULL-flagged and map back to -1.
                causeID = (gobj.GetChildAt(num).Status[GObject.STATUS.NULL]) ? -1 : gobj.GetChildAt(num).AsInt8;
                num++;
                time = gobj.GetChildAt(num++).AsInt8;
                // Unlike the packed path, a NULL-flagged Cnf gives null here rather than an empty
                // array.
                cnf = (gobj.GetChildAt(num).Status[GObject.STATUS.NULL]) ? null : gobj.GetChildAt(num).AsByteArray;
            }

            // Deserialize may return null; InstallationID is stamped only on a non-null result.
            evt = IVSEventArgs.Deserialize(eventID, eventType, sourceID, causeID, time, cnf);

            if (evt != null)
                evt.InstallationID = this.InstallationID;

            return evt;
        }


        /// <summary>
        /// Decodes one query result. Only a byte-array GObject is parsed. Any other GObject reaches
        /// Deserialize with the defaults: ID -1, type 0, source/cause -1, time -1, null Cnf.
        /// </summary>
        protected IVSEventArgs GObjecToEventQuery(GObject gobj)
        {
            IVSEventArgs evt = null;

            long eventID = -1;
            EventType eventType = 0;
            long sourceID = -1;
            long causeID = -1;
            long time = -1;
            byte[] cnf = null;

            if (gobj.IsByteArray)
            {
                byte[] b = gobj.AsByteArray;
                int offset = 0;
                // Rejects buffers under 26 bytes. It also rejects buffers longer than 26 whose
                // byte 26 is not the GOBJ_OBJECT tag and that are under 40. A 30-byte buffer with
                // another byte at index 26 is rejected; with the tag there it is accepted as
                // compact.
                if (b == null || b.Length < 26 || (b.Length != 26 && b[26] != (byte)DefGObjType.GOBJ_OBJECT && b.Length < 40))
                {
                    _log.Warn("[IEventMgrProxy.GObjecToEventQuery] event buffer too short");
                    return null;
                }
                // Compact layout: exactly 26 bytes, or byte 26 equals the GOBJ_OBJECT tag. Four
                // 5-byte fields plus a 6-byte time fill 26 bytes, and the remainder becomes Cnf.
                if (b.Length == 26 || b[26] == (byte)DefGObjType.GOBJ_OBJECT)
                {
                    eventID = GObject.ReadIntX(b, 5, ref offset);
                    eventType = (EventType)Enum.ToObject(typeof(EventType), GObject.ReadIntX(b, 5, ref offset));
                    sourceID = GObject.ReadIntX(b, 5, ref offset);
                    causeID = GObject.ReadIntX(b, 5, ref offset);
                    time = GObject.ReadIntX(b, 6, ref offset);
                    cnf = new byte[b.Length - offset];
                    Array.Copy(b, offset, cnf, 0, cnf.Length);
                }
                else
                {
                    // Wide layout, matching the 40-byte header written by EventToGObjectAnnounce.
                    eventID = GObject.ReadIntX(b, 8, ref offset);
                    eventType = (EventType)Enum.ToObject(typeof(EventType), GObject.ReadIntX(b, 8, ref offset));
                    sourceID = GObject.ReadIntX(b, 8, ref offset);
                    causeID = GObject.ReadIntX(b, 8, ref offset);
                    time = GObject.ReadIntX(b, 8, ref offset);
                    cnf = new byte[b.Length - offset];
                    Array.Copy(b, offset, cnf, 0, cnf.Length);
                    // Only the wide layout switches announces to the packed encoding; the compact
                    // layout leaves the flag unchanged.
                    _useNewEventSerialization = true;
                }
            }

            evt = IVSEventArgs.Deserialize(eventID, eventType, sourceID, causeID, time, cnf);
            if (evt != null)
                evt.InstallationID = InstallationID;
            return evt;
        }

    }
}
