/*
 * Client-side proxy for the event-manager service, reached over an SRPC connection. init asks the
 * entity-manager proxy where the service lives, opens the connection, hooks its error and request
 * callbacks, builds the send queue, pings, registers the proxy and starts a background thread.
 * That thread drains incoming "Notify" requests, turns them into event arguments, links alarms to
 * cached triggers and fires them. InitClient or InitService then subscribe. Each Begin* method
 * runs its synchronous counterpart through a delegate's BeginInvoke, and the End* method recovers
 * the callback and result from EndInvoke. A connection error starts reconnect, which retries and
 * subscribes again. The shared _state field gates which requests may go out.
 */
using System;
using System.Collections.Generic;

using System.Threading;

using SolneDor.IVS.CoreServiceProxies;
using _globals = SolneDor.IVS.Globals;
using _rpcpacket = SolneDor.IVS.CoreServiceProxies.RPC;
using _events = SolneDor.IVS.Events;
using _collections = System.Collections.Generic;

namespace SolneDor.IVS.CoreServiceProxies {
	using log4net;
	using System.Reflection;

	public class EventMgrProxy : IEventMgrProxy {
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region async BeginInit/EndInit
		/// <summary>
		/// Returns at once while InitClient runs on a pool thread. The callback travels as a ref
		/// argument and the delegate travels as the async state, so EndInit can recover both. The
		/// caller learns the result only through cb, not through the returned IAsyncResult.
		/// </summary>
		public override IAsyncResult BeginInit(InitCallback cb, LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue) {
			string method = "[" + getName() + ".BeginInit]";
			_log.Debug(method);
			InitDelegate initDelegate = new InitDelegate(InitClient);
			IAsyncResult iar = initDelegate.BeginInvoke(profilecomment, eventTypes, timeout, queue, ref cb, EndInit, initDelegate);
			_log.Debug(method +  " Returning");
			return iar;
		}

		/// <summary>
		/// The ref callback parameter exists only so EndInvoke can return the callback to EndInit.
		/// The wrappers never read or change it.
		/// </summary>
		private delegate Error InitDelegate(LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue, ref InitCallback cb);

		// An exception becomes Error.Unknown here, since EndInvoke would rethrow it before copying
		// cb back.
		private Error InitClient(LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue, ref InitCallback cb) {
			try { return InitClient(profilecomment, eventTypes, timeout, queue); }
			catch (Exception e) { _log.Error("[" + getName() + ".InitClient]", e); return Error.Unknown; }
		}

		/// <summary>
		/// Runs as the BeginInvoke completion callback, on the pool thread that ran InitClient. If
		/// EndInvoke throws, cb stays null and err stays Error.Unknown, and both are still passed
		/// to CallDelegate.
		/// </summary>
		private void EndInit(IAsyncResult iar) {
			string method = "[" + getName() + ".EndInit]";
			_log.Debug(method);
			InitDelegate initDelegate = iar.AsyncState as InitDelegate;
			if (initDelegate == null) {
				_log.Error(method + " Could not get function delegate, returning ...");
				return;
			}
			// These locals are overwritten by EndInvoke. The values set here only survive if
			// EndInvoke throws.
			InitCallback cb = null;
			Error err = Error.Unknown;
			try {
				err = initDelegate.EndInvoke(ref cb, iar);
			} catch (Exception e) {
				_log.Error(method, e);
			}
			_log.Debug("EndInit : " + err + " / " + cb);
			_globals.Utilities.CallDelegate(method, cb, err);
		}
		#endregion

		#region async BeginAnnounce/EndAnnounce
		/// <summary>
		/// Same pattern as InitDelegate: the ref Action carries the caller's callback through to
		/// EndAnnounce.
		/// </summary>
		private delegate Error AnnounceDelegate(IVSEventArgs evt, int timeout, ref Action<Error>cb);

		/// <summary>
		/// Fire-and-callback form of Announce. The timeout goes to the synchronous Announce and
		/// from there to send.
		/// </summary>
		public override IAsyncResult BeginAnnounce(Action<Error>cb, IVSEventArgs evt, int timeout) {
			string method = "[" + getName() + ".BeginAnnounce]";
			_log.Debug(method);
			AnnounceDelegate announceDelegate = new AnnounceDelegate(Announce);
			IAsyncResult iar = announceDelegate.BeginInvoke(evt, timeout, ref cb, EndAnnounce, announceDelegate);
			_log.Debug(method +  " Returning");
			return iar;
		}


		/// <summary>
		/// Drops the callback argument. The synchronous overload does the work, and EndAnnounce
		/// reads cb back from EndInvoke.
		/// </summary>
		private Error Announce(IVSEventArgs evt, int timeout, ref Action<Error>cb) {
			return Announce(evt, timeout);
		}

		/// <summary>
		/// Delivers the announce result to the caller's callback. If EndInvoke throws, the callback
		/// gets Error.Unknown.
		/// </summary>
		private void EndAnnounce(IAsyncResult iar) {
			string method = "[" + getName() + ".EndAnnounce]";
			_log.Debug(method);
			AnnounceDelegate announceDelegate = iar.AsyncState as AnnounceDelegate;
			if (announceDelegate == null) {
				_log.Error(method + " Could not get function delegate, returning ...");
				return;
			}
			Action<Error>cb = null;
			Error err = Error.Unknown;
			try {
				err = announceDelegate.EndInvoke(ref cb, iar);
			} catch (Exception e) {
				_log.Error(method, e);
			}
			_log.Debug("EndAnnounce : " + err + " / " + cb);
			_globals.Utilities.CallDelegate(method, cb, err);
		}
		#endregion

		#region async BeginGetEvents/EndGetEvents
		/// <summary>
		/// Besides the ref callback, the list is an out parameter, so EndInvoke also returns the
		/// query result.
		/// </summary>
		private delegate Error GetEventsDelegate(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string comment, long start, long stop, int maxEventCount, int timeout, ref _globals.Action<Error, List<IVSEventArgs>> cb, out List<IVSEventArgs> list);

		public override IAsyncResult BeginGetEvents(_globals.Action<Error, List<IVSEventArgs>> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string comment, long start, long stop, int maxEventCount, int timeout) {
			string method = "[" + getName() + ".BeginGetEvents]";
			_log.Debug(method);
			GetEventsDelegate getDelegate = new GetEventsDelegate(GetEvents);
			// BeginInvoke needs an argument for the out parameter. This local is never read, and
			// the real list is collected in EndGetEvents.
			List<IVSEventArgs> list_tmp = null;
			IAsyncResult iar = getDelegate.BeginInvoke(eventIDs, eventTypes, entityIDs, causeIDs, comment, start, stop, maxEventCount, timeout, ref cb, out list_tmp, EndGetEvents, getDelegate);
			_log.Debug(method +  " Returning");
			return iar;
		}

		private Error GetEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string comment, long start, long stop, int maxEventCount, int timeout, ref _globals.Action<Error, List<IVSEventArgs>> cb, out List<IVSEventArgs> list) {
			return GetEvents(eventIDs, eventTypes, entityIDs, causeIDs, comment, start, stop, maxEventCount, timeout, out list);
		}


		/// <summary>
		/// The list stays null when EndInvoke throws or the query fails, so the callback gets null
		/// together with the error.
		/// </summary>
		private void EndGetEvents(IAsyncResult iar) {
			string method = "[" + getName() + ".EndAnnounce]";
			_log.Debug(method);
			GetEventsDelegate getDelegate = iar.AsyncState as GetEventsDelegate;
			if (getDelegate == null) {
				_log.Error(method + " Could not get function delegate, returning ...");
				return;
			}
			List<IVSEventArgs> list = null;
			_globals.Action<Error, List<IVSEventArgs>> cb = null;
			Error err = Error.Unknown;
			try {
				err = getDelegate.EndInvoke(ref cb, out list, iar);
			} catch (Exception e) {
				_log.Error(method, e);
			}
			_globals.Utilities.CallDelegate(method, cb, err, list);
		}
		#endregion

		#region async BeginCountEvents/EndCountEvents
		/// <summary>
		/// The count is an out parameter, returned through EndInvoke together with the callback.
		/// </summary>
		private delegate Error CountEventsDelegate(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout, ref _globals.Action<Error,int> cb, out int count);

		public override IAsyncResult BeginCountEvents(_globals.Action<Error, int> cb, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout) {
			string method = "[" + getName() + ".BeginCountEvents]";
			_log.Debug(method);
			CountEventsDelegate countDelegate = new CountEventsDelegate(CountEvents);
			// Placeholder for the out argument of BeginInvoke. The real count is read in
			// EndCountEvents.
			int count_tmp = -1;
			IAsyncResult iar = countDelegate.BeginInvoke(eventIDs, eventTypes, entityIDs, causeIDs, start, stop, timeout, ref cb, out count_tmp, EndCountEvents, countDelegate);
			_log.Debug(method +  " Returning");
			return iar;
		}

		private Error CountEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout, ref _globals.Action<Error, int> cb, out int count) {
			return CountEvents(eventIDs, eventTypes, entityIDs, causeIDs, start, stop, timeout, out count);
		}


		/// <summary>
		/// Delivers the count to the caller's callback on the pool thread.
		/// </summary>
		private void EndCountEvents(IAsyncResult iar) {
			string method = "[" + getName() + ".EndAnnounce]";
			_log.Debug(method);
			CountEventsDelegate countDelegate = iar.AsyncState as CountEventsDelegate;
			if (countDelegate == null) {
				_log.Error(method + " Could not get function delegate, returning ...");
				return;
			}
			// Stays -1 if EndInvoke throws, so the callback then sees -1 together with
			// Error.Unknown.
			int count = -1;
			_globals.Action<Error, int> cb = null;
			Error err = Error.Unknown;
			try {
				err = countDelegate.EndInvoke(ref cb, out count, iar);
			} catch (Exception e) {
				_log.Error(method, e);
			}
			_globals.Utilities.CallDelegate(method, cb, err, count);
		}
		#endregion

		#region async BeginDeleteEvents/EndDeleteEvents
		private delegate Error DeleteEventsDelegate(IList<EventType> types, long delta, int timeout, ref Action<Error> cb);

		/// <summary>
		/// Asynchronous form of DeleteEvents. The callback receives only the Error.
		/// </summary>
		public override IAsyncResult BeginDeleteEvents(Action<Error> cb, IList<EventType> types, long delta, int timeout) {
			string method = "[" + getName() + ".BeginDeleteEvents]";
			_log.Debug(method);
			DeleteEventsDelegate deleteDelegate = new DeleteEventsDelegate(DeleteEvents);
			IAsyncResult iar = deleteDelegate.BeginInvoke(types, delta, timeout, ref cb, EndDeleteEvents, deleteDelegate);
			_log.Debug(method +  " Returning");
			return iar;
		}


		/// <summary>
		/// Ignores the callback argument and calls the synchronous DeleteEvents.
		/// </summary>
		private Error DeleteEvents(IList<EventType> types, long delta, int timeout, ref Action<Error> cb) {
			return DeleteEvents(types, delta, timeout);
		}

		/// <summary>
		/// Passes the delete result to the callback, or Error.Unknown if EndInvoke throws.
		/// </summary>
		private void EndDeleteEvents(IAsyncResult iar) {
			string method = "[" + getName() + ".EndAnnounce]";
			_log.Debug(method);
			DeleteEventsDelegate deleteDelegate = iar.AsyncState as DeleteEventsDelegate;
			if (deleteDelegate == null) {
				_log.Error(method + " Could not get function delegate, returning ...");
				return;
			}
			Action<Error> cb = null;
			Error err = Error.Unknown;
			try {
				err = deleteDelegate.EndInvoke(ref cb, iar);
			} catch (Exception e) {
				_log.Error(method, e);
			}
			_globals.Utilities.CallDelegate(method, cb, err);
		}
		#endregion

		/// <summary>
		/// Every log prefix in this class includes HostInfo, so log lines after LocateService show
		/// the service address.
		/// </summary>
		protected override string getName() {
			return "EventMgrProxy(" + HostInfo + ")";
		}

		//-----------------------------------------------------------------

		private const string _class = "EventMgrProxy";
		/// <summary>
		/// Passed to LocateService, to both GetClientSrpcConnection calls and to logging. No code
		/// in this class changes it.
		/// </summary>
		private long _serviceID = 4L;	// default
		private _rpcpacket.SrpcConnection _srpc;
		private _rpcpacket.Queue _queue;
		/// <summary>
		/// Five minutes in milliseconds. It is used as both the first delay and the period of the
		/// client ping timer.
		/// </summary>
		private const int pingInterval = 300000;
		private int _timeout;
		private _globals.Profile _profile;
		private string _serviceHost;
		private int _servicePort;
		private bool _isService;
		/// <summary>
		/// Created only by InitClient, so a proxy set up by InitService never pings periodically.
		/// </summary>
		private Timer _pingTimer;
		/// <summary>
		/// Read by addEventTypes. When null, subscriptions ask with a single Unknown entry.
		/// </summary>
		private IEnumerable<EventType> _subscribedEvents;
		/// <summary>
		/// Filled by requestCallback on the SRPC side and drained by handleEvents, so notification
		/// handling runs off the connection's thread.
		/// </summary>
		private _globals.BlockingQueue<_globals.GObject> _eventNotificationQueue = null;
		/// <summary>
		/// Polled by handleEvents between dequeues. Dispose sets it, and init clears it before
		/// starting a new thread.
		/// </summary>
		private bool _eventNotificationThreadStopped = false;
		/// <summary>
		/// Triggers kept so processIVSEvent can attach the matching trigger to a later
		/// AlarmTriggeredArgs. Only the notification thread reads and writes it.
		/// </summary>
		private List<_events.TriggerArgs> _triggerCache = null;

		public EventMgrProxy(Guid installationID)
		{
			this.InstallationID = installationID;
		}

		/// <summary>
		/// Shared setup for InitService and InitClient. Every failure sets the state to
		/// Uninitialized and returns the error. The Initializing state set midway is what lets
		/// Ping, the subscribe methods and Announce pass checkStates before the proxy is Ready. The
		/// send queue exists only after the connection is made, so the steps must run in this
		/// order.
		/// </summary>
		private Error init(int timeout, int queue)
		{
			string method = "[" + getName() + ".Init]";
			_log.InfoFormat("{0} Timeout={1}, Queue={2}", method, timeout, queue);

			// Fresh cache and queue on every init, replacing any from an earlier init.
			this._triggerCache = new List<_events.TriggerArgs>();
			this._eventNotificationQueue = new _globals.BlockingQueue<_globals.GObject>();

			if (timeout <= 100)
			{
				// A timeout of 100 or less is only logged; it is still stored and used for later
				// requests.
				_log.WarnFormat("{0} Very small timout [{1}], perhaps argument mismatch", method, timeout);
			}
			_timeout = timeout;

			_log.Info(string.Concat(new object[]{method, " Checking EntityManager"}));

			Error err;
			// The entity manager must already be Ready, because it supplies the service location
			// here and the server version bytes at the end.
			IEntityMgrProxy emProxy = CoreServiceHelper.GetIEntityMgrProxy(this.InstallationID);
			if (emProxy.State != _globals.ProxyState.Ready)
			{
				_log.Error(method + " EntityManagerProxy not initialized [ state = " + emProxy.State + " ]");
				_state = _globals.ProxyState.Uninitialized;
				return new Error(ErrorCode.EvtPInternal);
			}
			_log.Info(method + " Entity Manager up and running");
			_state = _globals.ProxyState.Initializing;

			// Fills _serviceHost and _servicePort, which hostInfo, ToString and reconnect use
			// later.
			if ((err = emProxy.LocateService(_serviceID, out _serviceHost, out _servicePort)) != Error.OK) {
				_log.Error(method + " LocateService [ " + this._serviceID + " ] returned " + err);
				_state = _globals.ProxyState.Uninitialized;
				return err;
			}

			GC.Collect();

			// This first connection uses the configured timeout, while reconnect passes _timeout.
			_srpc = _rpcpacket.SrpcConnection.GetClientSrpcConnection(this.InstallationID, this._serviceID, _serviceHost, _servicePort, Globals.Configuration.Conf.Timeout, true);
			if (_srpc == null) {
				_log.Error(method + " Error initializing SRPC");
				_state = _globals.ProxyState.Uninitialized;
				return new Error(ErrorCode.SRPCIOException);
			}

			// Both callbacks are attached before any request is sent, so an error during the ping
			// already triggers reconnect and a notification is already queued.
			_srpc.OnError = new Action<Error>(errorCallback);
			_srpc.ReceivedREQ = new _rpcpacket.SrpcRequestHandler(requestCallback);

			// The capacity comes from the queue argument. Entries put by send go out through
			// _srpc.SendREQ, and timeout and overflow are reported with the event-proxy error
			// codes set below.
			_queue = new _rpcpacket.Queue(queue);
			_queue.Send = new _rpcpacket.SendDelegate(_srpc.SendREQ);
			_queue.ErrorTimeout = new Error(ErrorCode.EvtPTimeout);
			_queue.ErrorOverflow = new Error(ErrorCode.EvtPQueueOverflow);

			// Ping
			if ((err = Ping()) != Error.OK) {
				_log.Error(method + " Ping [ " + err + " ] ");
				_state = _globals.ProxyState.Uninitialized;
				return err;
			}
			_log.Debug(method + " Ping OK");

			// Registration happens only after a successful ping, so a proxy that cannot reach the
			// event manager is never registered.
			CoreServiceHelper.RegisterEventMgrProxy(this);

			this._eventNotificationThreadStopped = false;
			// One notification thread per init. As a background thread, it does not keep the
			// process alive.
			Thread t = new Thread(new ThreadStart(handleEvents));
			t.IsBackground = true;
			t.Name = "eventNotificationThread";
			t.Start();

			// try to detect server version for background compatibility with old rpc serialization behavior
			byte[] version = emProxy.VersionAsBytes;
			// Old serialization is chosen for servers before 5.4. For example, 5.3, 4.2 and 4.5
			// select it, but 5.4 and 6.0 do not. Any other version keeps the current setting of
			// _useNewEventSerialization.
			if (version[0] < 5 || (version[0] == 5 && version[1] <= 3))
			{
				this._useNewEventSerialization = false;
			}

			return Error.OK;
		}

		/// <summary>
		/// Registers the "Notify" handler with the dispatcher before init, so notifications
		/// arriving through that dispatcher also reach requestCallback. Then it subscribes with the
		/// service ID instead of a profile. It creates no ping timer and always sets the MASTER
		/// feature set.
		/// </summary>
		public override Error InitService(_rpcpacket.SrpcDispatcher dispatcher, long serviceID, int timeout, int queue) {
			string method = "[" + getName() + ".InitService]";
			_log.InfoFormat("{0} local Endpoint={1}, Service={2}, Timeout={3}, Queue={4}", method, dispatcher, serviceID, timeout, queue);
			_isService = true;

			dispatcher.RegisterRequestName("Notify", new _rpcpacket.SrpcRequestHandler(requestCallback));
			Error err;

			if ((err = init(timeout, queue)) != Error.OK) {
				return err;
			}

			_log.Debug(method + " Subscribe at Server");
			if ((err = subscribeService(serviceID)) != Error.OK) {
				_log.Error(method + " Subscribe [ " + err + " ] ");
				_state = _globals.ProxyState.Uninitialized;
				return err;
			}
			_log.Debug(method + " Subscription OK");

			_state = _globals.ProxyState.Ready;
			_log.Info(method + " EvtMgr Proxy Initialized");

			//We are a service, so we always play with the highest featureset
			this.ClientFeatureSet = global::SolneDor.IVS.CoreServiceProxies.ClientFeatureSet.MASTER;

			return Error.OK;
		}


		/// <summary>
		/// Runs init and then subscribes with the profile. After that it starts a ping timer at
		/// pingInterval for both first delay and period, and marks the proxy Ready. The profile is
		/// stored only after success, which matters because reconnect only retries when Profile is
		/// non-null.
		/// </summary>
		public override Error InitClient(LoginProfileComment profilecomment, IEnumerable<EventType> eventTypes, int timeout, int queue)
		{
			string method = "[" + getName() + ".InitClient]";
			_log.InfoFormat("{0} Profile={1}, Timeout={2}, Queue={3}", method, profilecomment.Profile, timeout, queue);
			this._isService = false;

			Error err;

			if ((err = init(timeout, queue)) != Error.OK) {
				return err;
			}

			// Must be set before subscribeClient, because addEventTypes reads this field while
			// building the request.
			this._subscribedEvents = eventTypes;

			_log.Debug(method + " Subscribe at Server");
			if ((err = subscribeClient(profilecomment)) != Error.OK)
			{
				_log.Error(method + " Subscribe [ " + err + " ] ");
				_state = _globals.ProxyState.Uninitialized;
				return err;
			}
			_log.Debug(method + " Subscription OK");

			// create ping timer
			_pingTimer = new Timer(onPingtimerTick, null, pingInterval, pingInterval);
			_log.Info(method + " Created ping timer with interval: " + pingInterval + " ms");

			_state = _globals.ProxyState.Ready;
			_log.Info(method + " EvtMgr Proxy Initialized");

			// For Administrator and Developer profiles, the two profile flags below are cleared in
			// place on the profile object.
			this.ClientFeatureSet = profilecomment.Profile.ClientFeatureSet;
			this.Profile = profilecomment.Profile;

			if (this.Profile.ID == (long)ProfileType.Administrator || this.Profile.ID == (long)ProfileType.Developer)
			{
				this.Profile.BlockUIChanges = false;
				this.Profile.NeedPasswordForLogoff = false;
			}

			return Error.OK;
		}


		/// <summary>
		/// The state becomes Disposed first, which stops the reconnect loop at its next check and
		/// makes onPingtimerTick skip pings. Timer, connection and queue are released and nulled.
		/// The caches are cleared, and the notification thread ends within about one dequeue
		/// timeout after the flag is set.
		/// </summary>
		public override void Dispose() {
			string method = "[" + getName() + ".Dispose]";

			_state = _globals.ProxyState.Disposed;

			if (_pingTimer != null) {
				_pingTimer.Dispose();
				_pingTimer = null;
			}

			if (_srpc != null) {
				_srpc.Dispose();
				_srpc = null;
			}

			if (_queue != null) {
				_queue.Dispose();
				_queue = null;
			}
			if (this._triggerCache != null)
			{
				this._triggerCache.Clear();
			}
			if (this._eventNotificationQueue != null)
			{
				this._eventNotificationQueue.Clear();
			}
			this._eventNotificationThreadStopped = true;
			CoreServiceHelper.DeregisterEventMgrProxy(this.InstallationID);
		}
		 
		protected override int getTimeout()
		{
			return _timeout;
		}

		protected override _globals.Profile getProfile() {
			return _profile;
		}
		
		protected override void setProfile(_globals.Profile p) {
			_profile = p;
		}

		/// <summary>
		/// The loop wakes at least every 1000 ms, so it notices the stop flag within about a
		/// second. processIVSEvent runs before fireIVSEvent, so an alarm already carries its
		/// Trigger when listeners see it. Any exception is logged and the loop continues with the
		/// next notification.
		/// </summary>
		private void handleEvents()
		{
			string method = "[" + getName() + ".handleEvents]";
			_log.Info(method + " EventNotificationThread started");

			const int NOTIFICATION_DEQUEUE_TIMEOUT = 1000; // ms
			while (!this._eventNotificationThreadStopped)
			{
				try
				{
					// Returns false when nothing arrived within the timeout, and the loop then
					// checks the stop flag again.
					bool haveNewNotification = this._eventNotificationQueue.Dequeue(NOTIFICATION_DEQUEUE_TIMEOUT, out _globals.GObject notification);
					if (haveNewNotification)
					{
						if (notification != null)
						{
							IVSEventArgs evt = GObjecToEventNotify(notification);
							if (evt != null)
							{
								if (_log.IsInfoEnabled) _log.Info(method + " " + evt);
								this.processIVSEvent(evt);
								this.fireIVSEvent(evt);
							}
							else
							{
								_log.Warn(method + " IVSEventArgs from Gobject is null");
							}
						}
						else
						{
							_log.Warn(method + " Gobject from queue is null");
						}
					}
				}
				catch (Exception ex)
				{
					_log.Error(method + " EventNotificationThread failed", ex);
				}
			}
			_log.Warn(method + " EventNotificationThread stopped");
		}

		/// <summary>
		/// Runs when the connection or dispatcher delivers a request. It only queues the request,
		/// so the caller's thread is not held by event processing. Null means no response is sent
		/// back. Any name other than "Notify" gets an error result instead.
		/// </summary>
		protected virtual _rpcpacket.SrpcResult requestCallback(_globals.GObject req, long serviceID) {
			string method = "[" + getName() + ".requestCallback]";
			if (_log.IsDebugEnabled) _log.Debug(method + " " + req);

			if (req.Name != "Notify") {
				_log.Error(method + " Bad Request Name [ " + req.Name + " ]");
				return new _rpcpacket.SrpcResult((int)ErrorCode.SRPCResponseNotValid);
			}

			if (this._eventNotificationQueue != null)
			{
				this._eventNotificationQueue.Enqueue(req);
			}
			else
			{
				_log.Warn(method + " No event queue, notification request will be lost");
			}

			return null;// no response
		}

		/// <summary>
		/// For a trigger, it first drops cached triggers older than 30000 in TimeAsLong units, then
		/// adds the new one, even when it is already that old. For an alarm, it picks among cached
		/// triggers whose SourceID equals the alarm's CauseID the one with the smallest alarm time
		/// minus trigger time.
		/// </summary>
		protected virtual void processIVSEvent(IVSEventArgs args)
		{

			if (args is _events.TriggerArgs)
			{
				long now = TimeUtils.NowAsLong;
				this._triggerCache.RemoveAll((entry) => { return now - entry.TimeAsLong > 30000L; });
				
				_events.TriggerArgs newtrigger = (_events.TriggerArgs)args;
				if (TimeUtils.NowAsLong - newtrigger.TimeAsLong > 30000L)
				{
					_log.Warn("[EventMgrProxy.processIVSEvent] Trigger " + args + " older than max cache age. Please check the time synchronity between server and client");
				}
				this._triggerCache.Add(newtrigger);
				if (_log.IsDebugEnabled)
				{
					_log.Debug("[EventMgrProxy.processIVSEvent] " + newtrigger);
					if (newtrigger is _events.TriggerLPRArgs) _log.Debug("[EventMgrProxy.processIVSEvent] " + ((_events.TriggerLPRArgs)newtrigger).GroupID + " " + ((_events.TriggerLPRArgs)newtrigger).LicensePlate);
					else _log.Debug("[EventMgrProxy.processIVSEvent] Not a TriggerLPRArgs");
				}
			}
			else if (args is _events.AlarmTriggeredArgs)
			{
				// Example: alarm at 10000 with matching triggers at 9000 and 9500 gives deltas
				// 1000 and 500, so 9500 wins. A trigger later than the alarm gives a negative
				// delta and so wins over earlier ones. With no match, Trigger is set to null.
				List<_events.TriggerArgs> possibleTriggers = this._triggerCache.FindAll(entry => { return entry.SourceID == args.CauseID; });
				long eventDelta;
				long minDelta = long.MaxValue;
				_events.TriggerArgs trigger = null;
				foreach (_events.TriggerArgs t in possibleTriggers)
				{
					eventDelta = args.TimeAsLong - t.TimeAsLong;
					if (eventDelta < minDelta)
					{
						trigger = t;
						minDelta = eventDelta;
					}
				}
				((SolneDor.IVS.Events.AlarmTriggeredArgs)args).Trigger = trigger;
			}
		}

		/// <summary>
		/// The reconnect thread is a foreground thread, so a reconnect in progress keeps the
		/// process alive until it ends.
		/// </summary>
		protected virtual void errorCallback(Error err) {
			string method = "[" + getName() + ".Action<Error>]";
			_log.Error(method + " " + err);
			// do not block underlying thread, otherwise SrpcConnection is blocked during ConnectionWatch.Stop()
			Thread thread = new Thread(new ThreadStart(reconnect));
			thread.IsBackground = false;
			thread.Start();
		}

		/// <summary>
		/// Sets Disposing so checkStates callers are turned away. It keeps the old queue capacity
		/// (30 if there was no queue) and tears down queue and connection. Without a profile
		/// (service mode, or a client not yet initialized), it fires disconnected at once.
		/// Otherwise it waits 2 s, then tries up to 4 times with 30 s sleeps after each failure.
		/// Example: attempts at about 2, 32, 62 and 92 s, and disconnected fires at about 122 s.
		/// </summary>
		protected void reconnect() {

			string method = "[" + getName() + ".reconnect]";
			_log.Warn(method);
			if (_state == _globals.ProxyState.Disposed) {
				_log.Info(method + " Already disposed");
				return;
			}
			_state = _globals.ProxyState.Disposing;			// block requests

			// Default capacity for the new queue when no queue existed before the failure.
			int queue = 30;
			if (_queue != null) {
				try {
					queue = _queue.Capacity;
					_queue.Stopped = true;
					_queue.Dispose();
					_queue = null;
				}
				catch (Exception) {
				}
			}

			try {
				_srpc.Dispose();
			} catch (Exception e) {
				_log.Warn(method + " Cannot dispose SRPC : " + e.Message);
			}

			if (this.Profile == null) {
				_log.Info(method + " No Profile, do not try to reconnect");
				fireDisconnected();
				return;
			} else {
				System.Threading.Thread.Sleep(2000);				// wait to reestablish
				_log.Debug(method + " Start Retry, max = " + 4 + ", sleep = " + 30000);
				int iRetry = 0;
				// Dispose sets Disposed from another thread, and that ends the loop before the
				// next attempt.
				while (iRetry < 4 && _state != _globals.ProxyState.Disposed) {
					_log.Info(method + " Reconnect No " + iRetry);
					GC.Collect();
					_srpc = _rpcpacket.SrpcConnection.GetClientSrpcConnection(this.InstallationID, _serviceID, _serviceHost, _servicePort, _timeout, true);
					// On success the state goes straight to Ready, so the Disposing branch below
					// is taken only when every attempt failed.
					if (_srpc != null && _srpc.Connected) {
						_queue = new _rpcpacket.Queue(queue);
						_state = _globals.ProxyState.Ready;
						break;
					}
					else {
						try {
							_srpc.Dispose();
						} catch (Exception e) {
							_log.Warn(method + " Cannot dispose SRPC : " + e.Message);
						}
					}
					_log.Debug(method + " Sleep for " + 30000 + " ms");
					System.Threading.Thread.Sleep(30000);
					iRetry++;
				}

				// The state is checked in this order: disposed meanwhile, never connected, then
				// missing connection or queue. Each of these ends with a return.
				if (_state == _globals.ProxyState.Disposed)		// some other service's proxy detected lost connection
				{
					_log.Info(method + " Disposed, some other service also lost connection");
					return;
				}
				else if (_state == _globals.ProxyState.Disposing)			// did not connect
				{
					_log.Warn(method + " Could not reconnect");
					 fireDisconnected();
					return;
				} else if (this._srpc == null || this._queue == null) {
					_log.Warn(method + " state discrepancy [ " + _state + " ] [ " + _srpc + " ] [ " + _queue + " ]");
					fireDisconnected();
					return;
				}

				_log.Info(method + " Reconnection successful");
				// The new connection and queue are wired like in init before resubscribing,
				// because subscribeClient sends through the queue.
				_srpc.OnError = new Action<Error>(errorCallback);
				_srpc.ReceivedREQ = new _rpcpacket.SrpcRequestHandler(requestCallback);
				_queue.Send = new _rpcpacket.SendDelegate(_srpc.SendREQ);
				_queue.Stopped = false;

				_log.Info(method + " Reconnection successful");

				// The profile is resubscribed without a comment. If the server answers
				// EvtProfileDuplicateRegister, it waits 30 s and tries exactly once more; any
				// other failure fires disconnected.
				Error err = subscribeClient(new LoginProfileComment(this.Profile, (string)null));
				if (err.Code == ErrorCode.EvtProfileDuplicateRegister)
				{
					System.Threading.Thread.Sleep(30000);
					err = subscribeClient(new LoginProfileComment(this.Profile, (string)null));
				}
				if (err != Error.OK) {
					_log.Warn(method + " Cannot re-subscribe to EventMgr : " + err);
					fireDisconnected();
					return;
				}
			}
		}


		/// <summary>
		/// Runs on a timer thread. It pings only while Ready, so it skips during init, reconnect
		/// and after Dispose, and it ignores the ping result.
		/// </summary>
		protected void onPingtimerTick(object state) {
			if (_state == _globals.ProxyState.Ready) {
				Ping();
			}
		}


		/// <summary>
		/// Turns the name and arguments into a request object and sends it like any other request.
		/// </summary>
		private _rpcpacket.SrpcResult send(string name, int timeout, params object[] param) {
			_globals.GObject request = _rpcpacket.SrpcConnection.Object2GObject(name, param);
			return send(request, timeout);
		}

		/// <summary>
		/// Without a queue, such as during reconnect, this returns an EvtPInternal result instead
		/// of throwing. The result is read from the entry right after Put, so callers get whatever
		/// Put left in the entry.
		/// </summary>
		private _rpcpacket.SrpcResult send(_globals.GObject req, int timeout) {
			string method = "[" + getName() + ".send]";
			if (_queue == null) {
				_log.Error(method + " cannot send [ " + req.Name + " ], no queue");
				return new _rpcpacket.SrpcResult() { err = new Error(ErrorCode.EvtPInternal) };
			}

			_rpcpacket.QueueEntry entry = new _rpcpacket.QueueEntry();
			entry.Timeout = timeout;
			entry.Request = req;
			_queue.Put(entry);			// enqueue and deliver
			return entry.Result;
		}

		private _rpcpacket.SrpcResult sendFnF(string name, int timeout, params object[] param)
		{
			_globals.GObject request = _rpcpacket.SrpcConnection.Object2GObject(name, param);
			return sendFnF(request, timeout);
		}

		/// <summary>
		/// Same as send but sets FireAndForget on the entry. Unlike send, it has no check for a
		/// missing queue.
		/// </summary>
		private _rpcpacket.SrpcResult sendFnF(_globals.GObject req, int timeout)
		{
			_rpcpacket.QueueEntry entry = new _rpcpacket.QueueEntry();
			entry.Timeout = timeout;
			entry.Request = req;
			entry.FireAndForget = true;
			this._queue.Put(entry);			// enqueue and deliver
			return entry.Result;
		}


		/// <summary>
		/// Does nothing while there is no connection.
		/// </summary>
		private void sendRsp(_globals.GObject rsp) {
			if (_srpc != null) {
				_srpc.SendRSP(rsp);
			}
		}

	

		/// <summary>
		/// Empty host and port parts until LocateService has filled the fields in init.
		/// </summary>
		protected override string hostInfo() {
			return string.Format("{0}:{1}", _serviceHost, _servicePort);
		}


		/// <summary>
		/// A null subscription adds one Unknown entry. Otherwise every Unknown entry is skipped:
		/// [Unknown, Logging] adds only Logging, and an empty collection adds no children.
		/// </summary>
		private void addEventTypes(_globals.GObject parent)
		{
			if (this._subscribedEvents == null)
			{
				parent.AddChild(new _globals.GObject((long)EventType.Unknown));
			}
			else
			{
				foreach (EventType type in this._subscribedEvents)
				{
					if (type == EventType.Unknown)
					{
						continue;
					}
					else
					{
						parent.AddChild(new _globals.GObject((long)type));
					}
				}
			}
		}

		/// <summary>
		/// Older subscribe layout, used after the server answers ClientVersionConflict. It is the
		/// same as subscribeClient without the anywhere-client flag and user name fields, and it
		/// also ends by announcing ClientLoggedOnArgs.
		/// </summary>
		private Error backCompatSubscribeClient(LoginProfileComment profilecomment)
		{
			string method = "[" + getName() + ".subscribeClient]";
			_log.Debug(method + " profile = " + profilecomment.Profile);
			if (! checkStates( new _globals.ProxyState[] {_globals.ProxyState.Initializing, _globals.ProxyState.Ready}, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject request;
			request = new _globals.GObject(_globals.GObject.TYPE.LIST, "Subscribe", false);

			request.AddChild(new _globals.GObject(-1L));									// client
			request.AddChild(new _globals.GObject(profilecomment.Profile.ID));			// Profile ID
			request.AddChild(new _globals.GObject(profilecomment.Profile.ClientFeatureSet));			// ClientFeatureSet

			_globals.GObject types = new _globals.GObject(_globals.GObject.TYPE.LIST, "types", false);
			this.addEventTypes(types);
			request.AddChild(types);

			_rpcpacket.SrpcResult result = send(request, _timeout);
			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}

			_globals.GObject gobj = result.gObj;

			// The reply must be a list with exactly one child, holding the server's result code.
			// Any non-OK code is returned as an Error built from that code.
			if (gobj.Type != _globals.GObject.TYPE.LIST || gobj.ChildCount != 1) {
				_log.Error(method + " Invalid GObject : " + gobj);
				return new Error(ErrorCode.EvtPAnswerInvalid);
			}

			if (gobj.GetChildAt(0).AsInt4 != (int)Error.OK.Code) {
				return new Error((ErrorCode)gobj.GetChildAt(0).AsInt4);
			}


			string clientIP = _globals.Utilities.GetIPAddress();
			string windowsUsername = _globals.Utilities.GetWindowsUsername();
			String clientName = CoreServiceHelper.GetIAuthMgrProxy(this.InstallationID).ActiveDirectoryUsername;
			// The method's result is the result of this log-on announcement. Announce accepts it
			// because the proxy is still Initializing or already Ready.
			return Announce(new _events.ClientLoggedOnArgs(CoreServiceHelper.GetIEntityMgrProxy(this.InstallationID).NextEventID,
				(long)ObjectType.EventManager, CoreServiceHelper.GetIAuthMgrProxy(this.InstallationID).UserEntity.UserID, DateTime.Now,
				profilecomment.Profile.ID, clientIP, windowsUsername, clientName, profilecomment.Comment));
		}

		/// <summary>
		/// The request fields, in order, are -1 as the client marker, profile ID, feature set,
		/// event types, the anywhere-client flag and the user name. A negative feature set is
		/// replaced with MASTER on the caller's profile object. The user name falls back to the
		/// user entity's name when the directory name is empty. Success ends with a
		/// ClientLoggedOnArgs announcement, whose result is returned.
		/// </summary>
		private Error subscribeClient(LoginProfileComment profilecomment)
		{
			string method = "[" + getName() + ".subscribeClient]";
			_log.Debug(method + " profile = " + profilecomment.Profile);
			if (! checkStates( new _globals.ProxyState[] {_globals.ProxyState.Initializing, _globals.ProxyState.Ready}, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			if (profilecomment.Profile == null)
			{
				_log.WarnFormat("{0} No profile given", method);
				return new Error(ErrorCode.EvtPInternal);
			}

			if (profilecomment.Profile.ClientFeatureSet < 0)
			{
				//Use the default featureset
				profilecomment.Profile.ClientFeatureSet = global::SolneDor.IVS.CoreServiceProxies.ClientFeatureSet.MASTER;
			}

			_globals.GObject request;
			request = new _globals.GObject(_globals.GObject.TYPE.LIST, "Subscribe", false);

			request.AddChild(new _globals.GObject(-1L));									// client
			request.AddChild(new _globals.GObject(profilecomment.Profile.ID));			// ProfileID
			request.AddChild(new _globals.GObject(profilecomment.Profile.ClientFeatureSet)); // ClientFeatureSet

			_globals.GObject types = new _globals.GObject(_globals.GObject.TYPE.LIST, "types", false);
			this.addEventTypes(types);
			request.AddChild(types);

			request.AddChild(new _globals.GObject(_globals.Configuration.Conf.IsAnywhereClient));

			IAuthMgrProxy authProxy = CoreServiceHelper.GetIAuthMgrProxy(this.InstallationID);
			string adUser = authProxy.ActiveDirectoryUsername;
			if (string.IsNullOrEmpty(adUser))
			{
				adUser = authProxy.UserEntity.Name;
			}
			request.AddChild(new _globals.GObject(adUser));

			_rpcpacket.SrpcResult result = send(request, _timeout);

			// This error code makes it retry once with the older layout instead of failing.
			if ((int)result.err.Code == (int)ErrorCode.ClientVersionConflict)
			{
				//ErrEvmWrongClientVersion is actually a sign for old server versions (<5.0)
				//So if we got this, retry with the old protocol
				_log.WarnFormat("{0} Old Server version, using backcompat subscribe", method);
				return this.backCompatSubscribeClient(profilecomment);
			}
			else if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}

			_globals.GObject gobj = result.gObj;

			// Same reply check as in backCompatSubscribeClient: one child holding the server's
			// code.
			if (gobj.Type != _globals.GObject.TYPE.LIST || gobj.ChildCount != 1) {
				_log.Error(method + " Invalid GObject : " + gobj);
				return new Error(ErrorCode.EvtPAnswerInvalid);
			}

			if (gobj.GetChildAt(0).AsInt4 != (int)Error.OK.Code) {
				return new Error((ErrorCode)gobj.GetChildAt(0).AsInt4);
			}

			IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(this.InstallationID);

			string clientIP = _globals.Utilities.GetIPAddress();
			string windowsUsername = _globals.Utilities.GetWindowsUsername();
			string clientName = authProxy == null ? string.Empty : authProxy.ActiveDirectoryUsername;
			return Announce(new _events.ClientLoggedOnArgs(proxy.NextEventID,
				(long)ObjectType.EventManager, authProxy.UserEntity.UserID, DateTime.Now,
				profilecomment.Profile.ID, clientIP, windowsUsername, clientName, profilecomment.Comment));
		}


		/// <summary>
		/// Same as subscribeClient but the first field is the service ID. Profile and feature set
		/// are sent in the placeholder form queryEvents uses for absent values. No announcement
		/// follows.
		/// </summary>
		private Error subscribeService(long serviceID) {
			string method = "[" + getName() + ".subscribeService]";
			_log.Debug(method + " serviceID = " + serviceID);
			if (! checkStates( new _globals.ProxyState[] {_globals.ProxyState.Initializing, _globals.ProxyState.Ready}, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject request;
			request = new _globals.GObject(_globals.GObject.TYPE.LIST, "Subscribe", false);

			request.AddChild(new _globals.GObject(serviceID));							// serviceID
			request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT8, "profile", true));			// ProfileID
			request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT4, "featureset", true));			// ClientFeatureSet

			_globals.GObject types = new _globals.GObject(_globals.GObject.TYPE.LIST, "types", false);
			this.addEventTypes(types);
			request.AddChild(types);

			_rpcpacket.SrpcResult result = send(request, _timeout);

			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}

			_globals.GObject gobj = result.gObj;

			if (gobj.Type != _globals.GObject.TYPE.LIST || gobj.ChildCount != 1) {
				_log.Error(method + " Invalid GObject : " + gobj);
				return new Error(ErrorCode.EvtPAnswerInvalid);
			}

			if (gobj.GetChildAt(0).AsInt4 != (int)Error.OK.Code) {
				return new Error((ErrorCode)gobj.GetChildAt(0).AsInt4);
			}

			return Error.OK;
		}

		/// <summary>
		/// The reply must hold at least three children: id, name and type. An optional fourth child
		/// is the server time, and a gap of more than 5000 ms is logged at Info level. For example,
		/// 6000 ms apart logs at Info, while 1000 ms logs at Debug. A type other than
		/// EVENTMGR_SERVICE_TYPE, or an id other than the event manager's, returns EvtPInternal.
		/// </summary>
		public override Error Ping() {
			string method = "[" + getName() + ".Ping]";
			_log.Debug(method);

			if (! checkStates( new _globals.ProxyState[] {_globals.ProxyState.Initializing, _globals.ProxyState.Ready}, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}


			_rpcpacket.SrpcResult result = send("Ping", _timeout, null);

			if (result.err == null) {
				_log.Error(method + " Null result from request Ping");
				return new Error(ErrorCode.EvtPAnswerInvalid);
			}

			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}

			_globals.GObject gobj = result.gObj;

			if (gobj.Type != _globals.GObject.TYPE.LIST || gobj.ChildCount < 3) {
				_log.Error(method + " Invalid GObject : " + gobj);
				return new Error(ErrorCode.EvtPAnswerInvalid);
			}
			string name = gobj.GetChildAt(1).AsString;
			long type = gobj.GetChildAt(2).AsInt8;
			long id = gobj.GetChildAt(0).AsInt8;
			_log.Info(method + " Server Info : " + name + ", type = " + type + ", id = " + id);
			long serverTimeMs = -1;
			if (gobj.ChildCount > 3)
			{
				serverTimeMs = gobj.GetChildAt(3).AsInt8;
				long deltaMs = Math.Abs(TimeUtils.DateTimeToLong(DateTime.Now) - serverTimeMs);
				if (deltaMs > 5000L)
				{
					_log.Info(method + " Server and client unsynchronized by " + deltaMs + "ms, server time: " + TimeUtils.LongToDateTime(serverTimeMs));
				}
				else
				{
					_log.Debug(method + " Server time : " + TimeUtils.LongToDateTime(serverTimeMs));
				}
			}
			// test if correct service type (EvM) and ID (EvM)
			const long EVENTMGR_SERVICE_TYPE = 203L;
			// This identity check runs after the time check, so the clock difference is logged
			// even when the server is then rejected.
			if (type != EVENTMGR_SERVICE_TYPE || id != (long)ObjectType.EventManager) {
				_log.Error(method + " Connected to wrong server");
				return new Error(ErrorCode.EvtPInternal);
			}
			return Error.OK;
		}


		/// <summary>
		/// The request waits for a reply, hence the warning when a client calls it on the UI
		/// thread. IDs below 100000000000 are only logged. Debug logging dumps Cnf both as UTF-8
		/// text and as hex bytes. A null error is replaced by Error.Unknown.
		/// </summary>
		public override Error Announce(IVSEventArgs evt, int timeout) {
			string method = "[" + getName() + ".Announce]";
			_log.Debug(method + " event = " + evt);
			if(!_isService && !_globals.Utilities.InvokeRequired)
			{
				_log.Warn(method + " Method called in the ui thread. This can block the client. evt = " + evt);
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug(method + " " + evt.ID + " < " + 100000000000L + " : " + (evt.ID < 100000000000L));
			}
			if (evt.ID < 100000000000L) {
				_log.Warn("Probably bad EventID [ " + evt.ID + " ] : " + evt);
			}


			// Log events skip the state check, so they can be announced during init or reconnect.
			// Others need the proxy initializing or initialized: the log-on announcement goes out
			// while the subscription is still initializing.
			if ((EventType)evt.Type != EventType.Logging && ! checkStates(new _globals.ProxyState[] {_globals.ProxyState.Initializing, _globals.ProxyState.Ready}, method)) {
				// Returned before any request object is built, so nothing is queued in that state.
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject announce = new _globals.GObject(_globals.GObject.TYPE.LIST, "Announce", false);			// Announce
			EventToGObjectAnnounce(evt, ref announce);
			if (_log.IsDebugEnabled) {
				_log.Debug(method + " " + announce.ToStringExtended());

				byte[] cnf = evt.Cnf;
				if (cnf == null) {
					_log.Debug(method + " No Cnf Data");
				}
				else {
					_log.Debug(method + " Cnf : " + (new System.Text.UTF8Encoding()).GetString(cnf));
					string str = "";
					for (int i = 0; i < cnf.Length; i++)str += string.Format("{0:X2} ", cnf[i]);
					_log.Debug(method + " Bytes : " + str);
				}
			}

			_rpcpacket.SrpcResult result = send(announce, timeout);
			if (result.err == null) {
				_log.Warn(method + "  result.err == null");
				return result.err = Error.Unknown;
			}

			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}
			return result.err;
		}

		/// <summary>
		/// GetSingleEvents and GetEvents differ only in the request name passed to queryEvents.
		/// </summary>
		public override Error GetSingleEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout, out List<IVSEventArgs> list) {
			return queryEvents("GetEventSlices", eventIDs, eventTypes, entityIDs, causeIDs, searchString, start, stop, maxEventCount, timeout, out list);
		}
		
		public override Error GetEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout, out List<IVSEventArgs> list) {
			return queryEvents("GetEvents", eventIDs, eventTypes, entityIDs, causeIDs, searchString, start, stop, maxEventCount, timeout, out list);
		}

		/// <summary>
		/// Needs Ready; Initializing is not enough. The request holds four ID lists (EventIDs,
		/// EventTypes, EntityIDs, CauseIDs), then Start, Stop, MaxResultCount and an optional
		/// search string. A null list, or a negative Start, Stop or count, is sent as a
		/// placeholder. An empty array is sent as an empty list. On failure, list stays null.
		/// </summary>
		private Error queryEvents(string queryName, long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, int timeout, out List<IVSEventArgs> list) {
			string method = "[" + getName() + ".queryEvents]";			
			list = null;

			if (! checkState(_globals.ProxyState.Ready, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject request = new _globals.GObject(_globals.GObject.TYPE.LIST, queryName, false);

			long[] al = null;
			string alName = "";
			// The loop index selects each list in fixed order: case 1, the event types, sits
			// second even though it is written last.
			for (int i = 0; i < 4; i++) {
				switch (i) {
					case (0)	: al = eventIDs; alName = "EventIDs"; break;
					case (2)	: al = entityIDs; alName = "EntityIDs"; break;
					case (3)	: al = causeIDs; alName = "CauseIDs"; break;
					// Event types are sent as longs. For example, one type becomes a single INT8
					// child in "EventTypes".
					case (1)    : if (eventTypes != null) {
									  al = new long[eventTypes.Length];
									  for (int i2 = 0; i2 < al.Length; i2++) {
										al[i2] = (long)eventTypes[i2];
									  }
								  }
								  else {
									  al = null;
								  }
								  alName = "EventTypes"; break;
				}
				_globals.GObject lo;
				if (al == null) {
					lo = new _globals.GObject(_globals.GObject.TYPE.LIST, alName, true);
				}
				else {
					lo = new _globals.GObject(_globals.GObject.TYPE.LIST, alName, false);
					for (int j = 0; j < al.Length; j++) {
						lo.AddChild(new _globals.GObject(al[j]));
					}
				}
				request.AddChild(lo);
			}

			// Zero counts as a real bound; only negative values become placeholders.
			if (start < 0) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT8, "Start", true));
			}
			else {
				request.AddChild(new _globals.GObject(start));
			}
			if (stop < 0) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT8, "Stop", true));
			}
			else {
				request.AddChild(new _globals.GObject(stop));
			}
			if (maxEventCount < 0) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT4, "MaxResultCount", true));
			}
			else {
				request.AddChild(new _globals.GObject(maxEventCount));
			}
			// The search string is added only when it is non-empty, so it is an optional last
			// field. The & is replaced first so the entities added afterwards are not escaped
			// twice. For example, "a<b&c" becomes "a&lt;b&amp;c".
			if (!String.IsNullOrEmpty(searchString)) {
				searchString = searchString.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
				request.AddChild(new _globals.GObject(searchString));
			}

			_rpcpacket.SrpcResult result = send(request, timeout);
			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + queryName + " " + result.err);
				return result.err;
			}

			// Each child of the reply becomes one event, in reply order.
			list = new List<IVSEventArgs>();
			foreach (_globals.GObject a in result.gObj.GetChildren())
			{
				list.Add(GObjecToEventQuery(a));
			}
			return result.err;
		}
			

		/// <summary>
		/// Builds the same four ID lists and bounds as queryEvents under "GetCount", without
		/// MaxResultCount or a search string. Here an empty array is also sent as a placeholder.
		/// The count comes from the first reply child as a 32-bit value and stays -1 on any
		/// failure.
		/// </summary>
		public override Error CountEvents(long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, long start, long stop, int timeout, out int count) {
			count = -1;
			string method = "[" + getName() + ".CountEvents]";
			_log.Debug(method);
			if (! checkState(_globals.ProxyState.Ready, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject request = new _globals.GObject(_globals.GObject.TYPE.LIST, "GetCount", false);

			long[] al = null;
			string alName = "";
			for (int i = 0; i < 4; i++) {
				switch (i) {
					case (0)	: al = eventIDs; alName = "EventIDs"; break;
					case (2)	: al = entityIDs; alName = "EntityIDs"; break;
					case (3)	: al = causeIDs; alName = "CauseIDs"; break;
					case (1)    : 
						if (eventTypes != null) {
							al = new long[eventTypes.Length];
							for (int i2 = 0; i2 < al.Length; i2++) {
								al[i2] = (long)eventTypes[i2];
							}
						}
						else {
						al = null;
						}
						alName = "EventTypes";
					break;
				}
				_globals.GObject lo;
				if (al == null || al.Length == 0) {
					lo = new _globals.GObject(_globals.GObject.TYPE.LIST, alName, true);
				}
				else {
					lo = new _globals.GObject(_globals.GObject.TYPE.LIST, alName, false);
					for (int j = 0; j < al.Length; j++) {
						lo.AddChild(new _globals.GObject(al[j]));
					}
				}
				request.AddChild(lo);
			}

			if (start < 0) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT8, "Start", true));
			}
			else {
				request.AddChild(new _globals.GObject(start));
			}
			if (stop < 0) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.INT8, "Stop", true));
			}
			else {
				request.AddChild(new _globals.GObject(stop));
			}

			_rpcpacket.SrpcResult result = send(request, timeout);
			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
				return result.err;
			}

			count = result.gObj.GetChildAt(0).AsInt4;
			_log.Debug(method + " Having " + count + " Events in DB");
			return Error.OK;
		}

		/// <summary>
		/// A null type list is sent as a placeholder, and any other list is sent as INT8 children.
		/// Delta follows as a long. The request is logged at Info level before sending, and a
		/// failure is logged but returned just like success.
		/// </summary>
		public override Error DeleteEvents(IList<EventType> types, long delta, int timeout) {
			string method = "[" + getName() + ".DeleteEvents]";
			_log.Debug(method);
			if (! checkState(_globals.ProxyState.Ready, method)) {
				return new Error(ErrorCode.EvtPBadState);
			}

			_globals.GObject request = new _globals.GObject(_globals.GObject.TYPE.LIST, "DeleteEvents", false);

			if (types == null) {
				request.AddChild(new _globals.GObject(_globals.GObject.TYPE.LIST, "EventTypes", true));
			}
			else {
				_globals.GObject lo = new _globals.GObject(_globals.GObject.TYPE.LIST, "EventTypes", false);
				request.AddChild(lo);
				foreach (EventType type in types) {
					lo.AddChild(new _globals.GObject((long)type));
				}
			}

			request.AddChild(new _globals.GObject(delta));

			_log.Info(method + " Delete Events from DB : " + request.ToStringExtended());

			_rpcpacket.SrpcResult result = send(request, timeout);
			if (result.err.Code != ErrorCode.OK) {
				_log.Error(method + " " + result.err);
			}
			return result.err;
		}

		/// <summary>
		/// The connected form is used whenever a connection object exists, whether or not it is
		/// currently up.
		/// </summary>
		public override string ToString() {
			return (_srpc != null) ? String.Format("{0}, srver: {1} @ {2}:{3}, state {4}", GetType().Name, this.InstallationID, _serviceHost, _servicePort, _state) : String.Format("{0}, server: {1}, not connected", GetType().Name, this.InstallationID);
		}
	}
}
