/*
 * Keeps a local cache of alarm scenarios and of triggered alarms for each installation, and
 * decides which triggered alarm is the single active one. Notify is the main entry point: entity
 * notifications keep the scenario cache current, while alarm, end-trigger and confirmation events
 * create, end, activate and remove triggered alarms and fire local events. Operator calls such as
 * AlarmActivated, AlarmConfirmed, AlarmDeferred, AlarmRejected and AllAlarmsConfirmed change the
 * alarm status and announce alarms that are not low priority to the server. After such a change, a
 * successor may be chosen by priority and age. A single-shot timer armed by startTimer ends alarms
 * whose end time has passed, and both stores and the timer are guarded by lock(this).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Timers;
using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using log4net;
using Timer=System.Timers.Timer;

// Interner IVS-Namensraum
namespace SolneDor.IVS.CoreServiceProxies
{
    public partial class AlarmMgrProxy : IAlarmMgrProxy
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private const string _class = "AlarmMgrProxy";
        /// <summary>
        /// Per-call timeout stored by init and returned by getTimeout.
        /// </summary>
        private int _timeout;
        /// <summary>
        /// User ID of the logged-in client, set only in InitClient. Every event built by
        /// createEvent carries it, so in service mode it stays at its default of 0.
        /// </summary>
        private long _userID;
        /// <summary>
        /// Alarm scenarios keyed by installation ID and alarm entity ID. They are filled by init,
        /// by installation events and by entity notifications, and are read through GetAlarm.
        /// </summary>
        private EntityDataStorage<Alarm> _idToAlarmScenario;
        /// <summary>
        /// Triggered alarm instances keyed by installation ID and event ID. An entry is removed
        /// once it is both ended and processed, by the timer, by Notify or by the confirm and
        /// reject paths.
        /// </summary>
        private EntityDataStorage<TriggeredAlarm> _idToTriggeredAlarm;
        /// <summary>
        /// Signature for running AllAlarmsConfirmed through BeginInvoke. The ref callback travels
        /// with the call so that EndAllAlarmsConfirmed can get it back from EndInvoke.
        /// </summary>
        private delegate Error AllAlarmsConfirmedDelegate(ref Action<Error> cb);

        /// <summary>
        /// Handler kept in a field so that Dispose can detach the same instance it attached.
        /// </summary>
        private readonly ElapsedEventHandler _onTimerElapsed;
        private Timer _timer;
        /// <summary>
        /// True after InitService. In that mode Notify skips the license check.
        /// </summary>
        private bool _isService;
        /// <summary>
        /// Gate for all alarm handling in Notify. It starts false and is changed only by
        /// StartAlarmHandling and StopAlarmHandling.
        /// </summary>
        private bool _handleAlarms;
        /// <summary>
        /// A newly triggered alarm is activated only in live mode. StartArchive, StartReport,
        /// StartConfiguration and AllAlarmsConfirmed switch it off.
        /// </summary>
        private bool _liveMode;

        protected override string getName()
        {
            return "AlarmMgrProxy(" + HostInfo + ")";
        }

        public AlarmMgrProxy()
        {
            _liveMode = true;
            _handleAlarms = false;
            _idToAlarmScenario      = new EntityDataStorage<Alarm>();
            _idToTriggeredAlarm     = new EntityDataStorage<TriggeredAlarm>();

            // AutoReset is false, so the timer fires once per Start. startTimer re-arms it for the
            // next end time after each change.
            _onTimerElapsed = new ElapsedEventHandler(onTimerElapsed);
            _timer = new Timer();
            _timer.AutoReset=false;
            _timer.Elapsed += _onTimerElapsed;
        }

        private Error init(int timeout)
        {
            string myName = "[" + getName() + ".Init]";
            if (_log.IsInfoEnabled)
                _log.Info(myName + " Timeout = " + timeout);

            // The scenario cache is rebuilt from scratch. It is cleared under the lock and then
            // filled from the first installation only; further installations arrive through
            // onInstallationAdded in client mode.
            _timeout = timeout;
            _state = ProxyState.Initializing;

            lock(this)
                _idToAlarmScenario.Clear();

            // On failure the state drops back to Uninitialized, so calls that check for Ready are
            // refused.
            Error err = getAlarmsForInstallation(CoreServiceHelper.GetInstallationIDs()[0]);
            if (err != Error.OK)
            {
                _log.Error(myName + " Error getAlarms [ " + err + " ] ");
                _state = ProxyState.Uninitialized;
                return err;
            }
            if (_log.IsInfoEnabled)
                _log.Info(myName + " GetAlarms OK");

            _state = ProxyState.Ready;
            return Error.OK;
        }

		public override Error InitClient(int timeout)
		{
			_isService = false;
            // The user ID is read once here, and every later event created by this proxy carries
            // it.
            _userID = CoreServiceHelper.GetIAuthMgrProxy().UserEntity.UserID;

			// Reconnects reuse the add handler, so the scenarios are reloaded. Disconnects reuse
			// the remove handler, so the installation's scenarios are dropped and its active alarm
			// is deferred.
			CoreServiceHelper.OnInstallationAdded += onInstallationAdded;
			CoreServiceHelper.OnInstallationReconnected += onInstallationAdded;
            CoreServiceHelper.OnInstallationRemoved += onInstallationRemoved;
            CoreServiceHelper.OnInstallationDisconnected += onInstallationRemoved;

            return init(timeout);
		}

		public override Error InitService(int timeout)
		{
			// The service registers no installation handlers and leaves _userID at 0.
			_isService = true;

            return init(timeout);
		}

		public override void Dispose()
		{
			string myName = "[" + getName() + ".Dispose]";
			if (_log.IsInfoEnabled)
				_log.Info(myName);

            // Alarm handling is switched off first, so Notify ignores alarm events during
            // teardown.
            StopAlarmHandling();

			CoreServiceHelper.OnInstallationAdded -= onInstallationAdded;
			CoreServiceHelper.OnInstallationReconnected -= onInstallationAdded;
			CoreServiceHelper.OnInstallationRemoved -= onInstallationRemoved;
			CoreServiceHelper.OnInstallationDisconnected -= onInstallationRemoved;

			lock(this)
			{
                if(ActiveAlarm!=null)
                {
                    _log.Warn(myName + " ActiveAlarm = " + ActiveAlarm);
                }

                // The timer and the stores are set to null under the lock. startTimer checks for
                // null and returns, so a late call after Dispose does nothing.
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Elapsed -= _onTimerElapsed;
                    _timer.Dispose();
                    _timer = null;
                }

                if (_idToAlarmScenario != null)
                {
                    _idToAlarmScenario.Clear();
                    _idToAlarmScenario = null;
                }

                if (_idToTriggeredAlarm != null)
                {
                    _idToTriggeredAlarm.Clear();
                    _idToTriggeredAlarm = null;
                }
			}
		}

        private Error getAlarmsForInstallation(Guid installationID)
        {
			string myName = "[" + getName() + ".getAlarms]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName);

            IList<IEntity> list;
            Error err = Error.Unknown;
            try
            {
                err =
                    CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntitiesByType(
                        EntityType.Alarm, this.Timeout, out list);
            }
            catch(Exception ex)
            {
                // An exception from the entity manager is logged and reported as OK, so init can
                // still reach Ready. An error returned by the call is passed back instead.
                _log.Warn(myName + " AlarmMgr could not load alarms", ex);
                return Error.OK;
            }
            if (err != Error.OK)
            {
                _log.Warn(myName + " " + err);
                return err;
            }
            // Each loaded alarm is stored under its own installation ID and alarm ID.
            lock (this)
                if (list != null)
                    foreach (Alarm alarm in list)
                        _idToAlarmScenario.SetValue(alarm.InstallationID, alarm.ID, alarm);
            return Error.OK;
        }

        private Error loadAlarm(Guid installationID, long entityID)
        {
			string myName = "[" + getName() + ".loadAlarm]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + entityID);

            IEntity entity;
            // Fetches a single entity by ID. Anything that is not an Alarm yields
            // AlarmNoAlarmMatchingProfile and leaves the cache unchanged.
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(entityID, out entity);
            if (err != Error.OK)
            {
                _log.Warn(myName + " " + err);
                return err;
            }

            if (!(entity is Alarm))
            {
                _log.Warn(myName + " Entity not an alarm : " + entity);
                return new Error(ErrorCode.AlarmNoAlarmMatchingProfile);
            }

            // Indexer assignment replaces a cached scenario, which is how EntityChanged updates
            // take effect.
            lock (this)
                _idToAlarmScenario[installationID, entityID] = entity as Alarm;

            return Error.OK;
        }

        protected void printAllAlarms(string fctName, Action<object> del)
        {
            // Writes each triggered alarm with its ended and processed flags to the given sink.
            // The lock is held so the store does not change during the scan.
            lock (this)
                foreach (TriggeredAlarm myAlarm in _idToTriggeredAlarm.Values)
                    del(fctName + " [ " + myAlarm.AlarmEnded + " / " + myAlarm.Processed + " ] " + myAlarm);
        }

        protected IVSEventArgs createEvent(EventType type, ITriggeredAlarm alarm)
        {
			string myName = "[" + getName() + ".createEvent]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + type);

            IVSEventArgs e;
            // Each alarm event type maps to its own args class, built from the alarm's event and
            // alarm IDs, this proxy's user ID and the current time. Callers cast the result back
            // with as, so the requested type must match the case.
            switch (type)
            {
                case EventType.AlarmConfirmed:
                    e = new AlarmConfirmedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime .Now);
                    break;
                case EventType.AlarmRejected:
                    e = new AlarmRejectedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;
                case EventType.AlarmDeferred:
                    e = new AlarmDeferredArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;

                case EventType.AlarmLocalConfirmed:
                    e = new AlarmLocalConfirmedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;
                case EventType.AlarmLocalRejected:
                    e = new AlarmLocalRejectedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;
                case EventType.AlarmLocalDeferred:
                    e = new AlarmLocalDeferredArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;

                case EventType.AlarmTriggered:
                    e = new AlarmTriggeredArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;

                case EventType.AlarmEnded:
                    e = new AlarmEndedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;

                case EventType.AlarmActivated:
                    e = new AlarmActivatedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now); 
                    break;
                case EventType.AlarmDeactivated:
                    e = new AlarmDeactivatedArgs(alarm.EventID, alarm.AlarmID, _userID, DateTime.Now);
                    break;

                // An unknown type still yields a plain IVSEventArgs, so callers always get an
                // object to fire.
                default:
                    _log.Warn(myName + " Unknown type : " + type);
					e = new IVSEventArgs();
                    break;
            }
            // The installation ID is set after the switch, so every branch carries it, the default
            // included.
            e.InstallationID = alarm.InstallationID;
			return e;
        }

        protected ITriggeredAlarm getNextAlarmToStart()
        {
			string myName = "[" + getName() + ".getNextAlarmToStart]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName);

            ITriggeredAlarm nextAlarm	= null;
            // The setting is read once, so the whole scan uses one value.
            bool startOlderAlarmsFirst	= Configuration.Conf.StartOlderAlarmsFirst;

            lock (this)
            {
                foreach (ITriggeredAlarm myAlarm in _idToTriggeredAlarm.Values)
                {
                    // Only unprocessed alarms whose scenario starts on trigger are candidates, and
                    // the lower Priority number wins: with priorities 3 and 1, the alarm with 1 is
                    // chosen. On equal priority the configuration picks either the earliest or the
                    // latest Time. Null is returned when there is no candidate.
                    if (!myAlarm.Processed && myAlarm.Alarm.StartOnTrigger)
                    {
                        if (nextAlarm == null)
                        {
                            // nextAlarm is the first processable alarm, it might be the best!
                            nextAlarm = myAlarm;
                        }
                        else if (nextAlarm.Alarm.Priority > myAlarm.Alarm.Priority)
                        {
                            // nextAlarm has a higher priority, accept myAlarm
                            nextAlarm	= myAlarm;
                        }
                        // check if nextAlarm is older or newer than myAlarm
                        else if (nextAlarm.Alarm.Priority == myAlarm.Alarm.Priority)
                        {
                            // same priority
                            // check which of the TriggeredAlarms is older
                            if (startOlderAlarmsFirst)
                            {
                                if (myAlarm.Time < nextAlarm.Time)
                                    nextAlarm = myAlarm;
                            }
                            else
                            {
                                if (myAlarm.Time > nextAlarm.Time)
                                    nextAlarm = myAlarm;
                            }
                        } // same priority
                    }
                }
            }
			if (_log.IsInfoEnabled) 
                _log.Info(myName + " Next Alarm should be : " + nextAlarm);

            return nextAlarm;
        }

        private bool startNewAlarm(ITriggeredAlarm oldAlarm, ITriggeredAlarm newAlarm)
        {
            // A new alarm can displace the active one only if its scenario starts on trigger.
            if (!newAlarm.Alarm.StartOnTrigger)
                return false;
            // Priorities compare as numbers where smaller is more urgent. An old priority of 3 and
            // a new one of 1 give 3 - 1 = 2 > 0, so the new alarm starts; equal priorities give 0
            // and fall through.
            if (oldAlarm.Alarm.Priority - newAlarm.Alarm.Priority > 0)
                // new alarm has highter priority
                return true;
            // Between two low priority alarms, the new one also starts when its scenario sets
            // StartIfEqual, whatever the priority numbers.
            if ((oldAlarm.Alarm.IsLowPriorityAlarm && newAlarm.Alarm.IsLowPriorityAlarm
                && newAlarm.Alarm.StartIfEqual))
                return true;
            return false;
        }

        private void announce_Callback(Error error)
        {
            string myName	= "[" + getName() + ".announce_Callback]";
            if (_log.IsDebugEnabled) 
                _log.Debug(myName + " " + error);

            // This callback only logs the result; no state changes follow.
            if (error != Error.OK) 
                _log.Warn(myName + " " + error);
        }

        protected override int getTimeout()
        {
            return _timeout;
        }

        private void onInstallationAdded(Guid installationID)
        {
            // The returned error is dropped. GetAlarm still loads single scenarios on demand when
            // one is missing.
            getAlarmsForInstallation(installationID);
        }

        private void onInstallationRemoved(Guid installationID)
        {
            lock (this)
            {
                // Only the scenarios are dropped; the installation's triggered alarms stay in
                // their store. The active alarm is deferred while the lock is still held.
                _idToAlarmScenario.RemoveAll(installationID);
                if (ActiveAlarm != null && installationID.Equals(ActiveAlarm.InstallationID))
                    AlarmDeferred(ActiveAlarm);
            }
        }

        private Error getSrpcConnection(Guid installationID, int timeout, out SrpcConnection srpc)
        {
            string myName = "[" + getName() + ".getSrpcConnection]";
            srpc = null;

            // try to get Alarm manager address
            const long serviceID = 5;
            string hostIP;
            int port;
            // The service's host and port are looked up through the installation's entity manager
            // by a fixed service ID.
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).LocateService(serviceID, out hostIP, out port);
            if (err != Error.OK)
            {
                _log.Warn(myName + " LocateEntityByID returned " + err);
                return err;
            }

            // A null connection is reported as ProxyInitializationFailed.
            srpc = RPC.SrpcConnection.GetClientSrpcConnection(installationID, serviceID, hostIP, port, timeout, false);
            if (srpc == null)
                return new Error(ErrorCode.ProxyInitializationFailed);

            return Error.OK;
        }

        private SrpcResult send(Guid installationID, string name, int timeout, params object[] param)
        {
            // Wraps the RPC name and parameters into one request object before sending.
            GObject req = RPC.SrpcConnection.Object2GObject(name, param);
            return send(installationID, req, timeout);
        }

        private SrpcResult send(Guid installationID, GObject req, int timeout)
        {
			string myName = "[" + getName() + ".send]";
            SrpcResult res = new SrpcResult();

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            SrpcConnection srpc;
            // Each request opens its own connection and disposes of it right after the reply, so
            // no connection is kept between calls. When locating the service fails, the result
            // carries that error and no request is sent.
            Error err = getSrpcConnection(installationID, timeout, out srpc);
            if (err != Error.OK)
            {
                res.err = err;
            }
            else
            {
                res = srpc.SendREQ(req, false);
                srpc.Dispose();
            }
            sw.Stop();

            // The measured time covers locating the service, connecting and the request itself.
            if (_log.IsInfoEnabled)
                _log.InfoFormat("{0} Time for sending [{1}] : {2} ms", myName, req.Name, sw.ElapsedMilliseconds);

            return res;
        }

        private TriggeredAlarm getTriggeredAlarm(Guid installationID, long eventID)
        {
            TriggeredAlarm myAlarm;
            // A missing entry yields null, which callers treat as no local alarm.
            if (!_idToTriggeredAlarm.TryGetValue(installationID, eventID, out myAlarm))
                myAlarm = null;
            return myAlarm;
        }

        public override ITriggeredAlarm GetTriggeredAlarm(Guid installationID, long eventID)
        {
            return getTriggeredAlarm(installationID, eventID);
        }

        public override List<Alarm> GetAlarms()
        {
            // Returns a new list, so callers can iterate it while the cache changes.
            return new List<Alarm>(_idToAlarmScenario.Values);
        }

        public override List<Alarm> GetAlarms(Guid installationID)
        {
            // Filters a copy of all scenarios by installation.
            return new List<Alarm>(_idToAlarmScenario.Values).FindAll(a => installationID.Equals(a.InstallationID));
        }

        public override Alarm GetAlarm(Guid installationID, long entityID)
        {
            string myName = "[" + getName() + ".GetAlarm]";
            Alarm alarm = null;
            // On a cache miss the scenario is loaded from the entity manager and looked up again.
            // Null is returned only when both attempts fail.
            if (!_idToAlarmScenario.TryGetValue(installationID, entityID, out alarm))
            {
				_log.Warn(myName + " Try to reload unknown alarm : " + entityID);
                loadAlarm(installationID, entityID);
                if (!_idToAlarmScenario.TryGetValue(installationID, entityID, out alarm))
                {
                    _log.Error(myName + " Returning null, unknown alarm : " + entityID);
                    alarm = null;
                }
            }

            return alarm;
        }

        /// <summary>
        /// Some horrible method for loading an alarm that has been triggered by an input 
        /// event before MobileClient started. But even this isn't the best thing since even
        /// more events of this type have been triggered and stay unhandled!
        /// </summary>
        public override Error LoadAndStartAlarm(Guid installationID, long alarmID, int timeout)
        {
            // Fetches the events for this alarm ID within the given timeout. Only the first
            // AlarmTriggered event among them is used.
            IEventMgrProxy eMgr = CoreServiceHelper.GetIEventMgrProxy(installationID);
            if (eMgr == null) return Error.Unknown;

            List<IVSEventArgs> events;
            Error err = eMgr.GetEvents(new long[] { alarmID }, null, null, null, null, -1, -1, -1, timeout, out events);
            if (err != Error.OK)
                return err;

            foreach (IVSEventArgs e in events)
                CoreServiceHelper.Trace("LoadAndStartAlarm has received " + e);

            // try to get AlarmTriggeredArgs
            IVSEventArgs eAlarmTriggered = events.Find(e => (long)e.Type == (long)EventType.AlarmTriggered);
            if (eAlarmTriggered == null)
                return Error.Unknown;

            Alarm alarmScenario = GetAlarm(eAlarmTriggered.InstallationID, eAlarmTriggered.SourceID);
            if (alarmScenario == null)
                return Error.Unknown;
            TriggeredAlarm myAlarm = new TriggeredAlarm((AlarmTriggeredArgs)eAlarmTriggered, alarmScenario);
            
            // Low priority alarms get an end time 15 minutes ahead. An alarm loaded at time T ends
            // at T + 15 minutes unless an end trigger comes first.
            if (alarmScenario.IsLowPriorityAlarm)
                myAlarm.EndTime = (DateTime.Now + TimeSpan.FromMinutes(15));

            // The alarm is stored before AlarmActivated, which looks it up in this store and fails
            // when it is missing; AlarmActivated also defers any current active alarm.
            lock (this)
                _idToTriggeredAlarm[eAlarmTriggered.InstallationID, myAlarm.EventID] = myAlarm;

            fireAlarmEvent(eAlarmTriggered);
            AlarmActivated(myAlarm);
            return Error.OK;
        }

        public override Error GetTriggeredAlarms(out List<ITriggeredAlarm> list)
        {
            Error err = Error.OK;
            list = new List<ITriggeredAlarm>();

            // Collects alarms across all installations. A failing installation does not stop the
            // loop: its alarms are left out, and the error of the last failing installation is
            // returned with the partial list.
            List<Guid> installationIDs = CoreServiceHelper.GetInstallationIDs();
            foreach (Guid installationID in installationIDs)
            {
                List<ITriggeredAlarm> temp;
                Error myErr = GetTriggeredAlarmsForInstallation(installationID, out temp);
                if(myErr==Error.OK)
                {
                    list.AddRange(temp);
                }
                else
                {
                    err = myErr;
                }
            }
            return err;
        }

        public override Error GetTriggeredAlarmsForInstallation(Guid installationID, long profileID, int timeout, out List<ITriggeredAlarm> list)
        {
			string myName = "[" + getName() + ".GetTriggeredAlarms]";
            list = null;
            // Requires the Ready state set by init.
            if (!Utilities.CheckState(_state, ProxyState.Ready, myName))
                return new Error(ErrorCode.ProxyInitializationFailed);

            // Asks the server for the triggered scenarios of the given profile.
            SrpcResult result = send(installationID, "DeliverTriggeredScenario", timeout, profileID);
            if (result.err.Code != (ErrorCode)0)
            {
                _log.Error(myName + " " + result.err);
                return result.err;
            }

            GObject gObj = result.gObj;
            // The reply must be a list, and each child a three-element list of INT8 values holding
            // alarm ID, event ID and time, in that order. Malformed children are logged and
            // skipped.
            if (gObj.Type != GObject.TYPE.LIST)
            {
                _log.Error(myName + " Invalid GObject : " + gObj.ToStringExtended());
                return new Error (ErrorCode.ProxyInternal);
            }

            list = new List<ITriggeredAlarm>();
            lock(this)
            {
                foreach (GObject o in gObj.GetChildren())
                {
                    if (o.Type != GObject.TYPE.LIST || o.ChildCount != 3
                        || o.GetChildAt(0).Type != GObject.TYPE.INT8 || o.GetChildAt(1).Type != GObject.TYPE.INT8
                        || o.GetChildAt(2).Type != GObject.TYPE.INT8)
                    {
                        _log.Warn(myName + " Invalid GObject : " + o.ToStringExtended());
                        continue;
                    }

                    long alarmID = o.GetChildAt(0).AsInt8;
                    long eventID = o.GetChildAt(1).AsInt8;
                    long time = o.GetChildAt(2).AsInt8;
                    // The event is rebuilt with user ID -1, the reply's time converted by
                    // TimeUtils, and the requested installation.
                    AlarmTriggeredArgs myEvent = new AlarmTriggeredArgs(eventID, alarmID, -1, TimeUtils.LongToDateTime(time)) { InstallationID = installationID };

                    // Alarms whose scenario stays unknown even after a reload are skipped.
                    Alarm alarmScenario = GetAlarm(installationID, alarmID);
                    if (alarmScenario == null)
                        continue;
                    var temp = new TriggeredAlarm(myEvent, alarmScenario);
                    // Server-delivered alarms are marked ended with an end time of now, so
                    // startTimer never waits on them.
                    temp.AlarmEnded = true;
                    temp.EndTime = DateTime.Now;
                    list.Add(temp);
                    // An alarm already known locally keeps its stored entry and state, and only
                    // new event IDs are added. The returned list still holds the rebuilt object.
                    if (!_idToTriggeredAlarm.ContainsKey(installationID, eventID))
                        _idToTriggeredAlarm.SetValue(installationID, eventID, temp);
                }
            }

            if (_log.IsInfoEnabled)
                _log.Info(myName + " Having " + list.Count + " Alarms for " + installationID);
            return Error.OK;
        }

        public override Error TestAlarm(Guid installationID, long alarmID, int timeout)
        {
			string myName = "[" + getName() + ".TestAlarm]";
            if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + alarmID);

            if (!Utilities.CheckState(_state, ProxyState.Ready, myName))
                return new Error(ErrorCode.ProxyInitializationFailed);

            // Sends TestScenario for the alarm and returns the server's error unchanged.
            SrpcResult result = send(installationID, "TestScenario", timeout, alarmID);
            if (result.err.Code != (ErrorCode)0)
                _log.Error(myName + " " + result.err);
            return result.err;
        }

        protected override string hostInfo()
        {
            return "not connected";
        }

        public override void StopAlarmHandling()
        {
			string myName = "[" + getName() + ".StopAlarmHandling]";
            if (_log.IsInfoEnabled) 
                _log.Info(myName + " alarmhandling deactivated");

            // Only the flag changes; stored alarms and the timer are left as they are.
            _handleAlarms = false;
        }

        public override void StartAlarmHandling()
        {
			string myName = "[" + getName() + ".StartAlarmHandling]";
            if (_log.IsInfoEnabled)
                _log.Info(myName + " alarmhandling activated");

            _handleAlarms = true;
        }

        public override Error StartLive()
        {
            // Returning to live mode does not reactivate a deferred alarm.
            _liveMode = true;

            return Error.OK;
        }

        public override Error StartArchive()
        {
            _liveMode = false;

            // Leaving live mode defers the active alarm. StartReport and StartConfiguration follow
            // the same steps.
            if (ActiveAlarm != null)
                AlarmDeferred(ActiveAlarm);

            return Error.OK;
        }

        public override Error StartReport()
        {
            _liveMode = false;

            if (ActiveAlarm != null)
                AlarmDeferred(ActiveAlarm);

            return Error.OK;
        }

        public override Error StartConfiguration()
        {
            _liveMode = false;

            if (ActiveAlarm != null)
                AlarmDeferred(ActiveAlarm);

            return Error.OK;
        }

        public override void Notify(IVSEventArgs args)
        {
			// Scenario cache upkeep runs for every notification, before the license and handling
			// gates below.
			string myName = "[" + getName() + ".Notify]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + args);

            // if an alarm has been changed update it
            if (args.Type == EventType.EntityChanged)
            {
                // Changed alarm entities are reloaded into the cache.
                EntityChangedArgs myArgs = (args as EntityChangedArgs);
                if (myArgs.EntityType == EntityType.Alarm)
                    loadAlarm(args.InstallationID, args.SourceID);
            }
            // if an alarm has been deleted remove it
            else if (args.Type == EventType.EntityDeleted)
            {
                // A deleted entity is removed only if it is a cached alarm.
                if (_idToAlarmScenario.ContainsKey(args.InstallationID, args.SourceID))
                    lock (this)
                        _idToAlarmScenario.Remove(args.InstallationID, args.SourceID);
            }
            // if an alarm has been added maybe we don't know it yet ...
            else if (args.Type == EventType.EntityAdded)
            {
                // An added entity is checked against the local admin tree first, so only alarms
                // cause a load.
                IEntity entity = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).GetLocalEntity(TreeType.Admin, args.SourceID);
                if (entity != null && entity.Type == EntityType.Alarm)
                    loadAlarm(args.InstallationID, args.SourceID);
            }

            // Clients without the alarm license, and proxies with handling switched off, stop
            // here. The service skips the license check.
            if (!_isService && !CoreServiceHelper.GetILicenseManager(args.InstallationID).EnableAlarms)
                return;

            if (!_handleAlarms)
                return;

            if ((long)args.Type == (long)EventType.AlarmTriggered)
            {
                #region alarm triggered

                // A suppressed alarm is dropped before it is stored, so it never appears among the
                // triggered alarms.
                if (doAlarmSuppression(args.SourceID))
                {
                    if (_log.IsInfoEnabled) 
                        _log.Info(myName + " Suppres this alarm : " + args.SourceID);
                    return;
                }

                Alarm alarmScenario = GetAlarm(args.InstallationID, args.SourceID);
                if (alarmScenario == null)
                    return;
                // The alarm is stored, fired locally and the timer re-armed before any activation.
                // An alarm that is not started therefore stays pending for getNextAlarmToStart.
                TriggeredAlarm myAlarm = new TriggeredAlarm((AlarmTriggeredArgs)args, alarmScenario);
                lock (this)
                    _idToTriggeredAlarm[args.InstallationID, myAlarm.EventID] = myAlarm;

                fireAlarmEvent(args);
                startTimer();

                // Outside live mode the alarm only stays pending. With an active alarm, the new
                // one takes over only when startNewAlarm allows it and otherwise waits; with none,
                // it is activated if its scenario starts on trigger.
                if (_liveMode)
                {
                    if (_activeAlarm != null)
                    {
                        #region already an active alarm
                        if (startNewAlarm(_activeAlarm, myAlarm))
                        {
                            // start new alarm
                            if (_activeAlarm.Alarm.IsLowPriorityAlarm && Configuration.Conf.EndLowPriorityAlarmsWhenNewAlarmIsStarted)
                            {
                                // end low priority alarms when a higher priority alarm occurs
                                args = createEvent(EventType.AlarmDeactivated, _activeAlarm);
                                fireAlarmEvent(args);
                                ((TriggeredAlarm)_activeAlarm).Status = AlarmStatus.Processed;
                                // The old alarm is marked processed before the local confirmation.
                                // It is removed only if it has also ended, so one still running
                                // stays in the store until it ends.
                                args = createEvent(EventType.AlarmLocalConfirmed, _activeAlarm);
                                fireAlarmEvent(args);
                                if (_activeAlarm.Processed && _activeAlarm.AlarmEnded)
                                    lock (this)
                                        _idToTriggeredAlarm.Remove(_activeAlarm.InstallationID, _activeAlarm.EventID);
                                // Cleared here so that AlarmActivated below finds no active alarm
                                // to defer.
                                _activeAlarm = null;
                            }
                            else
                            {
                                AlarmDeferred(_activeAlarm.InstallationID, _activeAlarm.EventID);
                            }

                            AlarmActivated(myAlarm.InstallationID, myAlarm.EventID);
                            return;
                        }
                        #endregion
                    }
                    else
                    {
                        #region no active alarm
                        if (myAlarm.Alarm.StartOnTrigger)
                        {
                            AlarmActivated(myAlarm.InstallationID, myAlarm.EventID);
                            return;
                        }
                        #endregion // no active alarm
                    }
                }
                #endregion
            }
            else if ((long)args.Type == (long)EventType.AlarmEnded)
            {
                // For AlarmEnded the event ID is args.ID. The stored alarm's end time is
                // recalculated from the event time and the timer re-armed, so the alarm ends when
                // that time passes.
                TriggeredAlarm myAlarm = getTriggeredAlarm(args.InstallationID, args.ID);
                if (myAlarm != null)
                {
                    myAlarm.CalculateEndTime(args.Time);
                    startTimer();
                    return;
                }
            }
            else if (args.Type == EventType.Trigger || args.Type == EventType.ClientButtonPressed ||
                     args.Type == EventType.ActivityDetected)
            {
                if (_log.IsDebugEnabled)
                    _log.Debug(myName + " some kind of trigger : " + args);

                bool started = false;
                lock (this)
                {
                    List<ITriggeredAlarm> lstRemove = new List<ITriggeredAlarm>();

                    // Each stored alarm that has not ended, and whose scenario treats this event
                    // as an end trigger, is marked ended and announced locally.
                    foreach (var tAlarm in _idToTriggeredAlarm.Values)
                    {
                        if (tAlarm.Alarm.IsEndTrigger(args) && !tAlarm.AlarmEnded)
                        {
                            started = true;
                            tAlarm.AlarmEnded = true;
                            fireAlarmEvent(createEvent(EventType.AlarmEnded, tAlarm));

                            // Low priority alarms that end with the server are confirmed with
                            // conclusion false, so nothing is sent to the server. Direct is also
                            // false, so alarmConfirmed neither changes the store during this
                            // enumeration nor starts a successor.
                            if (tAlarm.Alarm.IsLowPriorityAlarm && tAlarm.Alarm.EndWithServer)
                            {
                                alarmConfirmed(tAlarm, "", false, false);
                            }

                            // Ended and processed alarms are collected here and removed after the
                            // scan.
                            if (tAlarm.AlarmEnded && tAlarm.Status == AlarmStatus.Processed)
                                lstRemove.Add(tAlarm);
                        }
                    }

                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " removing " + lstRemove.Count + " alarms");
                    foreach (ITriggeredAlarm tAlarm in lstRemove)
                        _idToTriggeredAlarm.Remove(tAlarm.InstallationID, tAlarm.EventID);
                }

                // The timer is re-armed only when something ended, since ended alarms no longer
                // count for it.
                if (started)
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " restart timer");

                    // set timing
                    startTimer();
                }
            }
            else if ((long)args.Type == (long)EventType.AlarmConfirmed 
                || (long)args.Type == (long)EventType.AlarmLocalConfirmed)
            {
                bool setNewActiveAlarm = false;
                // Server and local confirmations look the alarm up by args.ID. Alarms unknown here
                // are ignored.
                TriggeredAlarm myAlarm = getTriggeredAlarm(args.InstallationID, args.ID);
                if (myAlarm == null)
                {
                    // no local alarm
                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " No local alarm, could be normal...");
                    return;
                }

                // When the confirmed alarm was the active one, it is deactivated and a successor
                // is chosen by getNextAlarmToStart after the removal below.
                if (myAlarm == _activeAlarm)
                {
                    args		= createEvent(EventType.AlarmDeactivated, myAlarm);
                    fireAlarmEvent(args);
                    _activeAlarm	= null;
                    setNewActiveAlarm = true;
                }
                myAlarm.Status	= AlarmStatus.Processed;
                args			= createEvent(EventType.AlarmLocalConfirmed, myAlarm);
                fireAlarmEvent(args);
                // The alarm is removed only once it has also ended. A processed alarm that is
                // still running stays, so the timer or an end trigger can end it.
                if (myAlarm.Processed && myAlarm.AlarmEnded)
                    lock (this)
                        _idToTriggeredAlarm.Remove(myAlarm.InstallationID, myAlarm.EventID);

                // wenn irgendein alarm bestätigt wurde müsste ein neuer gestart werden können
                if (setNewActiveAlarm)
                {
                    ITriggeredAlarm nextAlarm = getNextAlarmToStart();
                    if (nextAlarm != null)
                        AlarmActivated(nextAlarm);
                }
                // The timer is re-armed because the set of pending end times may have changed.
                startTimer();
            }
        }

        protected bool doAlarmSuppression(long alarmID)
		{
			string myName = "[" + getName() + ".doAlarmSuppression]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + alarmID);

            // Groups are checked in order, and the first group that lists this alarm ID and whose
            // conditions hold suppresses it. Groups that do not list the ID are skipped, and no
            // groups at all means no suppression.
            if (Configuration.Conf.AlarmSuppressGroups != null && Configuration.Conf.AlarmSuppressGroups.Length > 0)
            {
                for (int i = 0; i < Configuration.Conf.AlarmSuppressGroups.Length; i++)
                {
                    AlarmSuppressGroup group = Configuration.Conf.AlarmSuppressGroups[i];
                    if (!group.AlarmIDs.Contains(alarmID))
                    {
                        if (_log.IsDebugEnabled)
                            _log.Debug(myName + " Group " + group + " does not match alarm [ " + alarmID + " ]");
                        continue;
                    }

                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " check group " + group);

                    bool suppress;
                    // And needs both conditions and Or needs either one. Any other operation
                    // checks Condition1 alone.
                    switch (group.Operation)
                    {
                        case BoolOp.And:
                            suppress = checkAND(group.Condition1, group.Condition2);
                            break;
                        case BoolOp.Or:
                            suppress = checkOR(group.Condition1, group.Condition2);
                            break;
                        default:
                            suppress = check(group.Condition1);
                            break;
                    }
                    if (_log.IsInfoEnabled) 
                        _log.Info(myName + " check alarm [ " + alarmID + " ], result is " + suppress);

                    if (suppress)
                    {
                        if (_log.IsInfoEnabled) 
                            _log.Info(myName + " suppress alarm");
                        return suppress;
                    }
                }
            }
            if (_log.IsDebugEnabled) 
                _log.Debug(myName + " do not suppress alarm");
            return false;
        }

        protected bool check(AlarmSuppressInfo asi)
		{
			string myName = "[" + getName() + ".check]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + asi);
            // A missing condition or a negative entity ID counts as not met, and so does any
            // multi-installation login.
            if (asi == null || asi.EntityID < 0) return false;

            if (CoreServiceHelper.IsMultiInstallationLogin)
                return false;

            // Otherwise the condition holds when the entity manager reports the two-state input as
            // triggered.
            return CoreServiceHelper.GetIEntityMgrProxy().IsTwoStateInputTriggered(asi.EntityID, true, false);
		}

        protected bool checkAND(AlarmSuppressInfo asi1, AlarmSuppressInfo asi2)
		{
			string myName = "[" + getName() + ".checkAND]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + asi1 + " && " + asi2);
            // Short-circuits: the second condition is not checked once the first fails.
            return check(asi1) && check(asi2);
		}

        protected bool checkOR(AlarmSuppressInfo asi1, AlarmSuppressInfo asi2)
		{
			string myName = "[" + getName() + ".checkOR]";
			if (_log.IsDebugEnabled)
                _log.Debug(myName + " " + asi1 + " || " + asi2);
            // Short-circuits: the second condition is not checked once the first holds.
            return check(asi1) || check(asi2);
		}

        public override Error AlarmActivated(ITriggeredAlarm tAlarm)
        {
            string myName = "[" + getName() + ".AlarmActivated]";

            // The current active alarm is deferred first, even when the requested alarm turns out
            // to be unknown.
            if (_activeAlarm != null)
                AlarmDeferred(_activeAlarm);

            TriggeredAlarm myAlarm = getTriggeredAlarm(tAlarm.InstallationID, tAlarm.EventID);
            if (myAlarm == null)
            {
                _log.Warn(myName + " myAlarm == null");
                return new Error(ErrorCode.AlarmNoAlarmsToBeConfirmed);
            }

            // Marks the stored instance rather than the one passed in, so the status change lands
            // on the object the other paths find in the store.
            myAlarm.Status = AlarmStatus.Active;
            _activeAlarm = myAlarm;
            IVSEventArgs e = createEvent(EventType.AlarmActivated, myAlarm);
            fireAlarmEvent(e);

            return Error.OK;
        }

        public override IAsyncResult BeginAllAlarmsConfirmed(Action<Error> cb)
        {
			string myName = "[" + getName() + ".BeginAllAlarmsConfirmed]";
            if (_log.IsDebugEnabled) _log.Debug(myName);

            AllAlarmsConfirmedDelegate D = AllAlarmsConfirmed;
            // Runs AllAlarmsConfirmed asynchronously through the delegate's BeginInvoke. The
            // delegate itself is passed as state so the completion callback can call EndInvoke on
            // it.
            IAsyncResult ar = D.BeginInvoke(ref cb, EndAllAlarmsConfirmed, D);

            if (_log.IsDebugEnabled) _log.Debug(myName + " Returning");
            return ar;
        }

        private Error AllAlarmsConfirmed(ref Action<Error> cb)
        {
            // The callback is not touched here; it is passed through so that EndInvoke can return
            // it.
            return AllAlarmsConfirmed();
        }

        private void EndAllAlarmsConfirmed(IAsyncResult iar)
        {
			string myName = "[" + getName() + ".EndAllAlarmsConfirmed]";
            if (_log.IsDebugEnabled) _log.Debug(myName);

            // Without the delegate in the state, the caller's callback is never called.
            AllAlarmsConfirmedDelegate del = iar.AsyncState as AllAlarmsConfirmedDelegate;
            if (del == null)
            {
                _log.Error (myName + " Could not get function delegate, returning ...");
                return;
            }

            Action<Error> cb = null;
            Error err = Error.Unknown;
            try
            {
                // EndInvoke returns the result and writes back the ref callback. If it throws, err
                // stays Unknown and cb stays null.
                err = del.EndInvoke(ref cb, iar);
            }
            catch (Exception ex)
            {
                _log.Error(myName, ex );
            }

            if (_log.IsDebugEnabled) 
                _log.Debug("EndAllAlarmsConfirmed : " + err + " / " + cb);
            SolneDor.IVS.Globals.Utilities.CallDelegate(myName, cb, err);
        }

        public override Error AllAlarmsConfirmed()
        {
            // The timer is halted and live mode switched off during the run, so an alarm triggered
            // meanwhile is stored but not activated. Both are restored at the end.
            _timer.Stop();
            _liveMode = false;

            List<TriggeredAlarm> temp;
            IVSEventArgs e;
            lock(this)
            {
                // The active alarm is deferred first and the list copied under the lock. The loop
                // below then works on a snapshot and announces without holding the lock.
                if (ActiveAlarm != null) AlarmDeferred(ActiveAlarm);
                temp = new List<TriggeredAlarm>(_idToTriggeredAlarm.Values);
            }
            foreach (var pendingAlarm in temp)
            {
                // Processed alarms are skipped, and every other alarm is announced, low priority
                // ones as a local confirmation and the rest as a confirmation. The local status is
                // not changed in this loop.
                if (pendingAlarm.Processed) continue;

                if (pendingAlarm == _activeAlarm)
                {
                    e = createEvent(EventType.AlarmDeactivated, pendingAlarm);
                    fireAlarmEvent(e);
                    _activeAlarm = null;
                }
                e = createEvent(pendingAlarm.Alarm.IsLowPriorityAlarm ? EventType.AlarmLocalConfirmed : EventType.AlarmConfirmed, pendingAlarm);
                CoreServiceHelper.Announce(e);
            }

            _liveMode = true;
            startTimer();

            return Error.OK;
        }

        public override Error AlarmConfirmed(ITriggeredAlarm tAlarm, string comment)
        {
			// Always reports OK; an unknown alarm is only logged inside alarmConfirmed. Direct
			// mode removes an ended alarm and may start the next one.
			alarmConfirmed(tAlarm, comment, true, true);
			return Error.OK;
		}

        public override Error AlarmDeferred(ITriggeredAlarm tAlarm, string comment)
        {
			string myName = "[" + getName() + ".AlarmDeferred]";

            IVSEventArgs args;
            // Works on the stored instance. Unknown alarms yield AlarmNoAlarmsToBeConfirmed.
            TriggeredAlarm myAlarm = getTriggeredAlarm(tAlarm.InstallationID, tAlarm.EventID);
            if (myAlarm == null)
            {
                // no local alarm
                _log.Warn(myName + " myAlarm == null");
                return new Error (ErrorCode.AlarmNoAlarmsToBeConfirmed);
            }

            if (myAlarm == _activeAlarm)
            {
                // stop the active alarm
                args = createEvent(EventType.AlarmDeactivated, myAlarm);
                fireAlarmEvent(args);
                _activeAlarm	= null;
            }

            myAlarm.Status	= AlarmStatus.Deferred;
            // Only alarms that are not low priority are announced to the server, with the comment
            // and the directory user name. The local deferred event is fired in every case, and
            // the alarm stays in the store.
            if (!myAlarm.Alarm.IsLowPriorityAlarm)
            {
                AlarmDeferredArgs e = createEvent(EventType.AlarmDeferred, myAlarm) as AlarmDeferredArgs;
                e.UserComment = comment;
                e.ActiveDirectoryUser = CoreServiceHelper.GetIAuthMgrProxy(e.InstallationID).ActiveDirectoryUsername;
                CoreServiceHelper.BeginAnnounce(e);
            }
            args			= createEvent(EventType.AlarmLocalDeferred,	myAlarm);
            fireAlarmEvent(args);

            return Error.OK;
        }

        public override Error AlarmRejected(ITriggeredAlarm tAlarm, string comment)
        {
			string myName = "[" + getName() + ".AlarmRejected]";

            IVSEventArgs args;
            bool setNewActiveAlarm = false;
            TriggeredAlarm myAlarm = getTriggeredAlarm(tAlarm.InstallationID, tAlarm.EventID);
            if (myAlarm == null)
            {
                // no local alarm
                _log.Warn(myName + " myAlarm == null");
                return new Error(ErrorCode.AlarmNoAlarmsToBeConfirmed);
            }

            if (myAlarm == _activeAlarm)
            {
                // stop the active alarm
                args = createEvent(EventType.AlarmDeactivated, myAlarm);
                fireAlarmEvent(args);
                _activeAlarm	= null;
                // A successor is chosen only when the rejected alarm was the active one and
                // handling runs in live mode.
                setNewActiveAlarm = _handleAlarms && _liveMode;
            }

            // Rejected alarms count as processed, like confirmed ones, so an ended alarm is
            // removed below.
            myAlarm.Status	= AlarmStatus.Processed;
            if (!myAlarm.Alarm.IsLowPriorityAlarm)
            {
                AlarmRejectedArgs e = createEvent(EventType.AlarmRejected, myAlarm) as AlarmRejectedArgs;
                e.UserComment = comment;
                e.ActiveDirectoryUser = CoreServiceHelper.GetIAuthMgrProxy(e.InstallationID).ActiveDirectoryUsername;
                CoreServiceHelper.BeginAnnounce(e);
            }
            if (myAlarm.Processed && myAlarm.AlarmEnded)
                lock (this)
                    _idToTriggeredAlarm.Remove(myAlarm.InstallationID, myAlarm.EventID);
            args			= createEvent(EventType.AlarmLocalRejected,	myAlarm);
            fireAlarmEvent(args);

            // wenn irgendein alarm bestätigt wurde müsste ein neuer gestart werden können
            if (setNewActiveAlarm)
            {
                ITriggeredAlarm nextAlarm = getNextAlarmToStart();
                if (nextAlarm != null)
                    AlarmActivated(nextAlarm);
            }
            return Error.OK;
        }

        /// <summary>
        /// Confirms a triggered alarm. conclusion: the operator's confirmation, announced to the
        /// server for alarms that are not low priority. direct: called outside a scan of the
        /// triggered alarms, so an ended alarm is removed here and the next alarm may start.
        /// </summary>
        private void alarmConfirmed(ITriggeredAlarm tAlarm, string comment, bool conclusion, bool direct)
        {
            string myName = "[" + getName() + ".alarmConfirmed]";

            IVSEventArgs args;
            bool setNewActiveAlarm = false;
            TriggeredAlarm myAlarm = getTriggeredAlarm(tAlarm.InstallationID, tAlarm.EventID);
            if (myAlarm == null)
            {
                // no local alarm
                _log.Warn(myName + " myAlarm == null");
                return;
            }

            if (myAlarm == _activeAlarm)
            {
                // stop the active alarm
                args = createEvent(EventType.AlarmDeactivated, myAlarm);
                fireAlarmEvent(args);
                _activeAlarm = null;
                // Only direct calls may start a successor. Calls from the timer or the end-trigger
                // scan pass false.
                setNewActiveAlarm = direct && _handleAlarms && _liveMode;
            }

            myAlarm.Status = AlarmStatus.Processed;
            // The server is told only about a concluded confirmation of an alarm that is not low
            // priority.
            if (conclusion && !myAlarm.Alarm.IsLowPriorityAlarm)
            {
                AlarmConfirmedArgs e = createEvent(EventType.AlarmConfirmed, myAlarm) as AlarmConfirmedArgs;
                e.UserComment = comment;
                e.ActiveDirectoryUser = CoreServiceHelper.GetIAuthMgrProxy(e.InstallationID).ActiveDirectoryUsername;
                CoreServiceHelper.BeginAnnounce(e);
            }
            // Removal is skipped for calls that are not direct, because those run while the caller
            // enumerates the store. Those callers remove ended, processed alarms themselves
            // afterwards.
            if (direct && myAlarm.Processed && myAlarm.AlarmEnded)
                lock (this)
                    _idToTriggeredAlarm.Remove(myAlarm.InstallationID, myAlarm.EventID);
            args = createEvent(EventType.AlarmLocalConfirmed, myAlarm);
            fireAlarmEvent(args);

            if (setNewActiveAlarm)
            {
                ITriggeredAlarm nextAlarm = getNextAlarmToStart();
                if (nextAlarm != null)
                    AlarmActivated(nextAlarm);
            }
        }

        /// <summary>
        /// Arms the single-shot timer for the earliest end time of the triggered alarms that have
        /// not ended yet; with none it stays stopped.
        /// </summary>
        private void startTimer()
        {
            // MaxValue stands for no pending end time, in which case the timer stays stopped.
            DateTime next = DateTime.MaxValue;
            lock (this)
            {
                // After Dispose both are null, so a late call does nothing.
                if (_timer == null || _idToTriggeredAlarm == null)
                    return;
                foreach (var tAlarm in _idToTriggeredAlarm.Values)
                {
                    if (!tAlarm.AlarmEnded && tAlarm.EndTime < next)
                        next = tAlarm.EndTime;
                }
                _timer.Stop();
                if (next == DateTime.MaxValue)
                    return;
                // The interval is clamped to at least 100 ms and at most int.MaxValue. An end time
                // 30 s ahead gives 30000 ms, while one already past gives a negative value and
                // fires after 100 ms.
                double interval = (next - DateTime.Now).TotalMilliseconds;
                _timer.Interval = Math.Min(Math.Max(interval, 100), int.MaxValue);
                _timer.Start();
            }
        }

        private void onTimerElapsed(object sender, ElapsedEventArgs e)
        {
            onTimerElapsed();
        }

        private void onTimerElapsed()
        {
            // Stopped first; startTimer re-arms it at the end if alarms remain.
            _timer.Stop();
            string myName = "[" + getName() + ".onTimerElapsed]";

            List<ITriggeredAlarm> lstRemove = new List<ITriggeredAlarm>();

            lock (this)
            {
                foreach(var tAlarm in _idToTriggeredAlarm.Values)
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " checking " + tAlarm);

                    // An alarm counts as ended when its end time falls within the next second. An
                    // end time 0.7 s ahead qualifies now, while one 1.2 s ahead waits for the next
                    // round.
                    if (!tAlarm.AlarmEnded && tAlarm.EndTime < DateTime.Now + new TimeSpan(0, 0, 1))
                    {
                        // Alarm has ended
                        if (_log.IsDebugEnabled)
                            _log.Debug(myName + " Alarm ended : " + tAlarm);

                        tAlarm.AlarmEnded = true;
                        var args = createEvent(EventType.AlarmEnded, tAlarm);
                        fireAlarmEvent(args);

                        // Low priority alarms that end with the server and are not marked
                        // OnlyRemoveWhenEndedAndConfirmed are processed and confirmed locally
                        // here. Conclusion and direct are false, so nothing is announced and the
                        // store is not changed during the scan.
                        if (tAlarm.Alarm.IsLowPriorityAlarm && tAlarm.Alarm.EndWithServer
                            && !tAlarm.Alarm.OnlyRemoveWhenEndedAndConfirmed)
                        {
                            tAlarm.Status = AlarmStatus.Processed;
                            if (_log.IsDebugEnabled)
                                _log.Debug(myName + " Confirm alarm : " + tAlarm);
                            alarmConfirmed(tAlarm, "", false, false);
                        }

                        // Collected for removal after the scan; alarms still awaiting confirmation
                        // stay.
                        if (tAlarm.AlarmEnded && tAlarm.Status == AlarmStatus.Processed)
                        {
                            if (_log.IsDebugEnabled)
                                _log.Debug(myName + " Adding alarm to remove list: " + tAlarm);
                            lstRemove.Add(tAlarm);
                        }
                    }
                }

                if (_log.IsDebugEnabled)
                    _log.Debug(myName + " removing " + lstRemove.Count + " alarms");

                foreach (ITriggeredAlarm tAlarm in lstRemove)
                {
                    if (_log.IsDebugEnabled)
                        _log.Debug(myName + " Removing: " + tAlarm);

                    _idToTriggeredAlarm.Remove(tAlarm.InstallationID, tAlarm.EventID);
                }
            }

            // The timer is re-armed only while alarms remain, so an empty store leaves it stopped.
            if (_idToTriggeredAlarm.Count > 0)
                startTimer();
        }
    }
}
