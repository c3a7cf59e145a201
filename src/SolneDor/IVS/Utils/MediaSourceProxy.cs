/*
 * Client-side proxy for one recording entity's archive. It looks up the entity's media source host
 * and port through the entity manager, sends named requests to it over SRPC as GObject lists, and
 * caches the recording ranges it gets back. UpdateRanges is the central path: it unpacks a byte
 * array of time ranges into alarm and normal lists, trims them to the user's archive restriction
 * and builds cumulated ranges. It then pulls new user comment events and, on a background
 * delegate, alarm scenario occurrences, which are attached to the alarm ranges before
 * RangesUpdated fires. The range lists, the comment list and two upper-bound timestamps are state
 * shared by UpdateRanges, getAlarmTimeranges, the getters and Dispose; most other public methods
 * are one-shot request and reply wrappers.
 */
namespace SolneDor.IVS.Utils {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using log4net;
    using SolneDor.IVS.Events;
    using SolneDor.IVS.Globals;
    using SolneDor.IVS.CoreServiceProxies;
    using SolneDor.IVS.CoreServiceProxies.RPC;
    using System.Windows.Forms;
    using System.Diagnostics;

    /// <summary>
    /// Implements IArchiveMediaInfoEx for a single entity. Derived classes hook into range updates
    /// through the protected virtual members and the protected range lists.
    /// </summary>
    public class MediaSourceProxy : IArchiveMediaInfoEx, IDisposable {

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "MediaSourceProxy";

        /// <summary>
        /// The entity passed to the constructor. Every request and each Range built here uses its
        /// InstallationID and ID.
        /// </summary>
        private IEntity _entity;
        protected IEntity MyEntity {
            get { return _entity; }
        }

        /// <summary>
        /// Each of these properties returns a sentinel when there is no entity: the type cast from
        /// -1, Guid.Empty, ID -1 or an empty name.
        /// </summary>
        public EntityType EntityType { get { return _entity == null ? (EntityType) (-1) : _entity.Type; } }
        public Guid InstallationID  { get { return _entity == null ? Guid.Empty : _entity.InstallationID; } }
        public long EntityID        { get { return _entity == null ? -1 : _entity.ID;} }
        public string EntityName    { get { return _entity == null ? "" : _entity.Name; } }

        /// <summary>
        /// Address of the media source, written by locate through out parameters. A null or empty
        /// host, or a negative port, makes needLocate true, and the next connection attempt then
        /// runs a new lookup.
        /// </summary>
        private string _mediaSourceHost = string.Empty;
        private int _mediaSourcePort = -1;
        /// <summary>
        /// Kept as a field so that the same delegate instance is passed to both
        /// RegisterForEntityChanged and DeregisterForEntityChanged.
        /// </summary>
        private IVSEventHandler _entityEvent;

        /// <summary>
        /// Prefix of every log function name, so overriding it changes all log tags of a derived
        /// proxy. It tolerates a null entity.
        /// </summary>
        protected virtual string getName() {
            return "MediaSourceProxy<" + (_entity == null ? "null" : _entity.ID + "/" + _entity.Name) + ">";
        }

        /// <summary>
        /// The entity must not be null here, because its InstallationID and ID are read directly
        /// for the registration.
        /// </summary>
        public MediaSourceProxy(IEntity entity) {

            string fctName = "[" + getName() + ".ctor]";

            if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}", fctName, entity);


            // Created before registration so that the same instance is ready for deregistration
            // later.
            _entityEvent = new IVSEventHandler(onEntityChanged);

            _entity = entity;
            // With the field defaults (empty host, port -1), needLocate holds here, so
            // construction performs one lookup. Its result is not checked; createSRPCConnection
            // locates again whenever needLocate still holds.
            if(needLocate()) {
                locate();
            }
            // From here on, onEntityChanged runs for this entity's change events until one of the
            // Dispose methods deregisters it.
            CoreServiceHelper.GetIEntityMgrProxy(entity.InstallationID).RegisterForEntityChanged(entity.ID, _entityEvent);
        }

        /// <summary>
        /// Public form, called directly on the class. It deregisters only when
        /// TryGetIEntityMgrProxy returns a proxy. It then drops all RangesUpdated subscribers,
        /// clears the cached ranges and comments, and resets the update time and both upper bounds,
        /// so a later UpdateRanges fetches comments and alarm infos from the start again.
        /// </summary>
        public void Dispose() {
            IEntityMgrProxy entityMgrProxy = CoreServiceHelper.TryGetIEntityMgrProxy(_entity.InstallationID);
            if (entityMgrProxy != null) {
            entityMgrProxy.DeregisterForEntityChanged(_entity.ID, _entityEvent);
            }
            _rangesUpdatedImp = null;
            _rangesValid = false;
            lock (_alarmRanges) {
                _normalRanges.Clear();
            }
            _alarmRanges.Clear();

            _cumulatedRanges.Clear();
            _commentEvents.Clear();

            _lastUpdateRanges = DateTime.MinValue;
            _lastUserCommentUpperBound = -1;
            _lastAlarmRecordingsUpperBound = -1;
        }

        /// <summary>
        /// Explicit interface form, reached through an IDisposable reference such as a using
        /// statement. It only deregisters the entity event and leaves the caches and subscribers as
        /// they are.
        /// </summary>
        void IDisposable.Dispose() {
            if (_entity != null) {
                CoreServiceHelper.GetIEntityMgrProxy(_entity.InstallationID).DeregisterForEntityChanged(_entity.ID, _entityEvent);
            }
        }

        #region event RangesUpdated - delegate, event, fire

        /// <summary>
        /// Backing delegate for RangesUpdated. It is fired after an asynchronous UpdateRanges
        /// completes and after getAlarmTimeranges has attached alarm infos; the public Dispose sets
        /// it to null.
        /// </summary>
        private Action<IArchiveMediaInfoEx> _rangesUpdatedImp;

        /// <summary>
        /// The Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
        /// calls do not lose each other's delegate combinations.
        /// </summary>
        public event Action<IArchiveMediaInfoEx> RangesUpdated {
            [MethodImpl(MethodImplOptions.Synchronized)] add    { _rangesUpdatedImp += value; }
            [MethodImpl(MethodImplOptions.Synchronized)] remove { _rangesUpdatedImp -= value; }
        }

        /// <summary>
        /// Utilities.CallDelegate receives the log tag and this proxy, which is the argument each
        /// subscriber gets.
        /// </summary>
        private void fireRangesUpdated() {
            string fctName = "[" + getName() + ".fireRangesUpdated]";
            Utilities.CallDelegate(fctName, _rangesUpdatedImp, this);
        }

        #endregion

        #region BeginUpdateRanges / declarations

        /// <summary>
        /// Runs UpdateRanges on a thread-pool thread through the delegate's BeginInvoke and returns
        /// at once. endUpdateRanges is the completion callback.
        /// </summary>
        public void BeginUpdateRanges() {
            string fctName = "[" + getName() + ".BeginUpdateRanges]";
            if (_log.IsDebugEnabled) _log.DebugFormat("{0}", fctName);
            UpdateRangesDelegate invoker = UpdateRanges;
            AsyncCallback callback = endUpdateRanges;
            invoker.BeginInvoke(callback, null);
        }

        /// <summary>
        /// Matches the UpdateRanges signature; it exists because BeginInvoke is only available on a
        /// delegate type.
        /// </summary>
        private delegate Error UpdateRangesDelegate();

        /// <summary>
        /// The Error returned by UpdateRanges is not read here. Listeners are notified whenever the
        /// async result reports completion, otherwise only a warning is logged.
        /// </summary>
        private void endUpdateRanges(IAsyncResult result) {
            string fctName = "[" + getName() + ".endUpdateRanges]";
            if (_log.IsDebugEnabled) _log.DebugFormat("{0}", fctName);
            if (result.IsCompleted) {
                fireRangesUpdated();
                return;
            } else {
                _log.WarnFormat("{0}, but not completed", fctName);
            }
        }

        #endregion

        #region SRPC

        /// <summary>
        /// A host that is null or empty, or a negative port, counts as not located.
        /// </summary>
        private bool needLocate() { return _mediaSourceHost == null || _mediaSourceHost == string.Empty || _mediaSourcePort < 0; }

        /// <summary>
        /// An EntityChanged event re-reads host and port right away. An EntityDeleted event clears
        /// them, so the next createSRPCConnection triggers a lookup. Other event types are ignored.
        /// </summary>
        private void onEntityChanged(IVSEventArgs args) {

            string fctName = "[" + getName() + ".onEntityChanged]";
            if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}", fctName, args);
            if(args.Type == EventType.EntityChanged) {
                Error err = locate();
                if (err != Error.OK) {
                    _log.WarnFormat("{0} LocateEntityByID returned {1}", fctName, err);
                    return;
                }
            }
            else if (args.Type == EventType.EntityDeleted) {
                _mediaSourceHost = null;
                _mediaSourcePort = -1;
            }
            

        }

        /// <summary>
        /// Asks the entity manager of the entity's installation for this entity's service address
        /// and writes host and port straight into the fields. The Error is returned unchanged
        /// whether it is OK or not, and a failure is logged first.
        /// </summary>
        private Error locate() {

            string fctName = "[" + getName() + ".locate]";
            if (_log.IsDebugEnabled) _log.Debug(fctName);

            Error err = CoreServiceHelper.GetIEntityMgrProxy(_entity.InstallationID).LocateService(EntityID, out _mediaSourceHost, out _mediaSourcePort);
            if (err != Error.OK) {
                _log.InfoFormat("{0} LocateEntityByID returned {1}", fctName, err);
                return err;
            }

            return err;
        }

        /// <summary>
        /// On success, srpc is a connection to the located media source that the caller owns and
        /// must dispose. On every failure path srpc is null: a null entity gives MDUnknown, a
        /// failed locate returns its own Error, and a null connection gives MDNetwork.
        /// </summary>
        private Error createSRPCConnection(out SrpcConnection srpc) {

            string fctName = "[" + getName() + ".createSRPCConnection]";

            srpc = null;

            // The stopwatch exists only when debug logging is on, and the timing log below checks
            // both conditions.
            Stopwatch sw = null;
            if (_log.IsDebugEnabled) {
                sw = new Stopwatch();
                sw.Start();
            }

            if (_entity == null) {
                _log.WarnFormat("{0} _entity is null", fctName);
                return new Error(ErrorCode.MDUnknown);
            }

            // The lookup is lazy, so a proxy whose host was never found, or was cleared by
            // EntityDeleted, retries it on each connection attempt.
            if (needLocate()) {
                Error err = locate();
                if (err != Error.OK) {
                    _log.WarnFormat("{0} LocateEntityByID returned {1}", fctName, err);
                    return err;
                }
            }

            srpc = SolneDor.IVS.CoreServiceProxies.RPC.SrpcConnection.GetClientSrpcConnection(InstallationID, EntityID, _mediaSourceHost, _mediaSourcePort);
            if (srpc == null) {
                return new Error(ErrorCode.MDNetwork);
            }
            if (sw != null && _log.IsDebugEnabled) {
                sw.Stop();
                _log.DebugFormat("{0} Time for establishing SRPC connection: {1} ms", fctName, sw.ElapsedMilliseconds);
            }

            return Error.OK;
        }

        /// <summary>
        /// Sends one request on a connection owned by the caller and does not dispose it. A null
        /// connection gives a result with Error.Unknown instead of an exception.
        /// </summary>
        private SrpcResult send(GObject req, SrpcConnection srpc) {
            string fctName = "[" + getName() + ".send]";

            if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}, SRPC given", fctName, req.Name);

            SrpcResult res = new SrpcResult();

            if(srpc == null) {
                _log.WarnFormat("{0} SRPC object is null, cannot send request {1}", fctName, req.Name);
                res.err     = Error.Unknown;
                return res;
            }

            Stopwatch sw = null;
            // Timed only when info logging is enabled.
            if (_log.IsInfoEnabled) {
                sw = new Stopwatch();
                sw.Start();
            }


            res = srpc.SendREQ(req, false);

            if (sw != null && _log.IsInfoEnabled) {
                sw.Stop();
                _log.InfoFormat(fctName + "{0} Time for sending {1} : {2} ms", fctName, req.Name, sw.ElapsedMilliseconds);
            }

            return res;
        }

        
        /// <summary>
        /// Convenience form: SrpcConnection.Object2GObject turns the request name and parameters
        /// into a request GObject, which is then sent on a fresh connection.
        /// </summary>
        private SrpcResult send(string name, params object[] param) {
            GObject req = SrpcConnection.Object2GObject(name, param);
            return send(req);
        }

        /// <summary>
        /// Opens a connection for this single request, sends it and disposes the connection
        /// afterwards. A connection failure is returned in res.err, with the rest of the result
        /// left as new SrpcResult() set it.
        /// </summary>
        private SrpcResult send(GObject req) {

            string fctName = "[" + getName() + ".send]";

            if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}, No SRPC", fctName, req.Name);

            SrpcConnection srpc = null;
            SrpcResult res      = new SrpcResult();
            // create SRPC object
            Error err = createSRPCConnection(out srpc);
            // Both the Error and the handle are checked, so a null connection is never passed on
            // even if OK were reported.
            if (err != Error.OK || srpc == null) {
                _log.WarnFormat("{0} could not create SRPC object: {1}", fctName, err);
                res.err = err;
                return res;
            }

            res = send(req, srpc);
            srpc.Dispose();
            return res;
        }

        // onSrpc event handler
        private SrpcResult onReceiveSRPC(GObject req, long serviceID) {
            string fctName = "[" + getName() + ".onReceiveSRPC]";

            // Handler for requests the media source sends back on the UpdateRanges connection. It
            // only logs them and returns null as the reply.
            if (_log.IsDebugEnabled) _log.DebugFormat("{0} {1}, {2}", fctName, req.Name, req.ToStringExtended());

            return null;
        }

        #endregion

        #region BeginGetAlarmRecording / GetAlarmRecording / declarations

        /// <summary>
        /// Public callback type for BeginGetAlarmRecording. It receives the Error and the Range;
        /// the Range is null when no recording was found or the call failed.
        /// </summary>
        public delegate void GetAlarmRecordingCallback(Error error, Range range);
        /// <summary>
        /// The ref callback parameter lets the callback travel through BeginInvoke and come back
        /// out of EndInvoke, so EndGetAlarmRecording recovers it without any extra state.
        /// </summary>
        private delegate Error GetAlarmRecordingDelegate(DateTime time, ref GetAlarmRecordingCallback cb, out Range range);

        /// <summary>
        /// Target of the async delegate. It ignores cb and forwards to the public synchronous
        /// overload.
        /// </summary>
        private Error GetAlarmRecording(DateTime time, ref GetAlarmRecordingCallback cb, out Range range) {
            return GetAlarmRecording(time, out range);
        }

        /// <summary>
        /// Runs the lookup on a thread-pool thread. The invoker itself is passed as AsyncState so
        /// that EndGetAlarmRecording can call EndInvoke on the same delegate. The returned
        /// IAsyncResult can be waited on, but the results arrive only through cb.
        /// </summary>
        public IAsyncResult BeginGetAlarmRecording(GetAlarmRecordingCallback cb, DateTime time) {

            string fctName = "[" + getName() + ".BeginGetAlarmRecording]";

            if (_log.IsDebugEnabled) _log.Debug(fctName);

            GetAlarmRecordingDelegate invoker = GetAlarmRecording;
            Range r = null;

            IAsyncResult iar = invoker.BeginInvoke(time, ref cb, out r, EndGetAlarmRecording, invoker);

            if (_log.IsDebugEnabled) _log.Debug(fctName + " Returning");

            return iar;
        }

        /// <summary>
        /// Recovers the invoker from AsyncState, collects the Error, the Range and the original
        /// callback through EndInvoke, and then calls the callback. If EndInvoke throws, the
        /// exception is logged and err stays Error.Unknown, range null and cb null.
        /// </summary>
        private void EndGetAlarmRecording(IAsyncResult iar) {

            string fctName = "[" + getName() + ".EndGetAlarmRecording]";

            if (_log.IsDebugEnabled) _log.Debug(fctName);

            GetAlarmRecordingDelegate invoker = iar.AsyncState as GetAlarmRecordingDelegate;
            if (invoker == null) {
                _log.Error(fctName + " Could not get function delegate, returning ...");
                return;
            }

            GetAlarmRecordingCallback cb = null;
            Range range = null;
            Error err = Error.Unknown;

            try {
                err = invoker.EndInvoke(ref cb, out range, iar);
            } catch(Exception e) {
                _log. Error(fctName, e);
            }

            Utilities.CallDelegate(fctName, cb, err, range);
        }

        /// <summary>
        /// A negative value, such as the default -1, leaves the optional third child out of the
        /// GetAlarmTimerange request. Derived classes return a non-negative value to send it.
        /// </summary>
        protected virtual long CumulationDeltaGetAlarmRecording {
            get { return -1; }
        }

        /// <summary>
        /// Asks the media source for the recording around the given time. A return of Error.OK with
        /// range still null means no recording: the server reported either a negative start or a
        /// start more than 60 * 1000 timestamp units after the searched time.
        /// </summary>
        public Error GetAlarmRecording(DateTime time, out Range range) {

            string fctName = "[" + getName() + ".GetAlarmRecording]";

            if (_log.IsDebugEnabled) _log.Debug(fctName + " " + TimeUtils.DateTimeToLong(time) + " / " + time);

            DateTime start = DateTime.Now;

            range = null;
            // Timestamp in TimeUtils' long format. It is used both in the request and in the
            // plausibility check on the reply.
            long searchedTimeStamp = TimeUtils.DateTimeToLong(time);

            GObject req = new GObject(GObject.TYPE.LIST, "GetAlarmTimerange", false);
            req.AddChild(new GObject(_entity.ID));
            req.AddChild(new GObject(searchedTimeStamp));
            if (CumulationDeltaGetAlarmRecording >= 0) {
                if (_log.IsInfoEnabled) _log.Info(fctName + " Using CumulationDeltaGetAlarmRecording = " + CumulationDeltaGetAlarmRecording);
                req.AddChild(new GObject(CumulationDeltaGetAlarmRecording));
            }

            SrpcResult res = send(req);

            if (res.err != Error.OK) {
                _log.Warn(fctName + " GetAlarmTimerange returned " + res.err);
                return res.err;
            }

            GObject o = res.gObj;
            // Accepted replies have 2 or 3 children: start, stop and an optional byte array. Any
            // other count gives MDReqFailed with range still null.
            if (o.ChildCount < 2) {
                _log.Error(fctName + " Bad response, expecting at least 2 children : " + o.ToStringExtended());
                return new Error(ErrorCode.MDReqFailed);
            }
            if (o.ChildCount > 3) {
                _log.Error(fctName + " Bad response, expecting at most 3 children : " + o.ToStringExtended());
                return new Error(ErrorCode.MDReqFailed);
            }

            long start_actual = o.GetChildAt(0).AsInt8;
            long stop_actual = o.GetChildAt(1).AsInt8;
            // Starts empty so the length test below also works when the third child is absent or
            // carries the NULL status.
            byte[] audioHeader = new byte[0];
            if (o.ChildCount == 3 && !o.GetChildAt(2).Status[GObject.STATUS.NULL]) {
                audioHeader = o.GetChildAt(2).AsByteArray;
            }

            if (_log.IsInfoEnabled) {
                _log.Info(fctName + " Time for complete function : " + ((TimeSpan)(DateTime.Now - start)).TotalMilliseconds + " ms");
                _log.Info(fctName + string.Format(" [ {0}, {1} ] [ {2}, {3} ], {4} bytes in generic byte array",
                    start_actual, stop_actual, TimeUtils.LongToDateTime(start_actual), TimeUtils.LongToDateTime(stop_actual), audioHeader.Length));
            }

            // Example: a search for 1,000,000 that returns a start of 1,070,000 is past 1,060,000,
            // so no range is produced. A start of 1,050,000, or any earlier non-negative start,
            // gives a Range from the returned start to the returned stop.
            if (start_actual < 0) {
                _log.Info(fctName + " l1 = " + start_actual + ", assume no recording");
            } else if (start_actual > searchedTimeStamp + 60 * 1000) {
                _log.Warn(fctName + " Request for " + time + " returned a starting time of " + TimeUtils.LongToDateTime(start_actual) + ", assume no recording");
            } else {
                range = new Range(_entity.InstallationID, _entity.ID, true, start_actual, stop_actual);
                // An AudioHeader becomes Range.Tag only when the byte array was present and loads
                // as initialized; otherwise Tag is not set.
                if(audioHeader.Length > 0) {
                    AudioHeader ah = AudioHeader.LoadFromByteArray(audioHeader);
                    if(ah.Initialized) {
                        range.Tag = ah;
                    }
                }
                
            }

            return Error.OK;
        }

        #endregion

        #region Support for Range Update

        /// <summary>
        /// Hooks for derived classes. An error from beforeUpdateRanges stops UpdateRanges before
        /// any connection is opened. An error from afterUpdateRanges is only logged, and the
        /// cumulated ranges are still built.
        /// </summary>
        protected virtual Error beforeUpdateRanges() { return Error.OK; }
        protected virtual Error afterUpdateRanges() { return Error.OK; }

        /// <summary>
        /// Same convention as CumulationDeltaGetAlarmRecording: a negative value means no explicit
        /// cumulation distance goes into GetRecordingInfos.
        /// </summary>
        protected virtual long CumulationDeltaUpdateRanges {
            get { return -1; }
        }

        /// <summary>
        /// Time the last GetRecordingInfos request was sent. It is DateTime.MinValue before the
        /// first request and after the public Dispose.
        /// </summary>
        public DateTime LastUpdateRanges { get { return _lastUpdateRanges; } }

        /// <summary>
        /// Rebuilds the cached alarm, normal and cumulated ranges from a GetRecordingInfos reply.
        /// It then extends the comment list and starts the alarm info fetch for the covered span.
        /// It returns OK without sending anything when the installation is not in
        /// CoreServiceHelper.GetInstallationIDs().
        /// </summary>
        public Error UpdateRanges() {

            string fctName = "[" + getName() + ".UpdateRanges]";

            if((DateTime.Now-_lastUpdateRanges).TotalMilliseconds < 500) {
                if (_log.IsInfoEnabled) _log.InfoFormat("{0} Skip request, last UpdateRanges was at {1}", fctName, _lastUpdateRanges);
            }
           
            if (!CoreServiceHelper.GetInstallationIDs().Contains(InstallationID)) {
                return Error.OK;
            }

            Stopwatch sw = null;
            if (_log.IsInfoEnabled) {
                sw = new Stopwatch();
                sw.Start();
            }

            Error err = beforeUpdateRanges();
            if (err != Error.OK) {
                _log.WarnFormat("{0} Error in beforeUpdateRanges: {1}", fctName, err);
                return err;
            }
            
            SrpcConnection srpc;
            err = createSRPCConnection(out srpc);
            if (err != Error.OK) {
                if (srpc != null) {
                    srpc.Dispose();
                }
                _log.WarnFormat("{0} Cannot create SRPC connection: {1}", fctName, err);
                return err;
            }
            // The request handler and the error handler are attached to this first connection.
            // OnError disposes the connection when the SRPC layer reports a failure.
            srpc.ReceivedREQ = onReceiveSRPC;
            srpc.OnError = (Error srpcError) => {
                _log.WarnFormat("{0} error in srpclayer, dispose srpc instance. caused by {1}", fctName, srpcError);                
                srpc.Dispose();
            };

            // If the first connection is not connected or cannot send, it is disposed and a second
            // one is created in its place.
            if (!srpc.Connected || !srpc.CanSend) {
                srpc.Dispose();
                err = createSRPCConnection(out srpc);
                if (err != Error.OK) {
                    _log.WarnFormat("{0} Error in createSRPCConnection : {1}", fctName, err);
                    return err;
                }
                
            }

            // GetRecordingInfos takes five positional children: the entity ID, the cumulation
            // distance, then named INT8 children for the scenario ID, the start and the end
            // timestamp. Their order must stay fixed.
            GObject req = new GObject(GObject.TYPE.LIST, "GetRecordingInfos", false);
            req.AddChild(new GObject(_entity.ID));
            if (CumulationDeltaUpdateRanges >= 0) {
                if (_log.IsInfoEnabled) _log.InfoFormat("{0} Using CumulationDeltaUpdateRanges = {1}", fctName, CumulationDeltaUpdateRanges);
                req.AddChild(new GObject(CumulationDeltaUpdateRanges));
            } else {
                // Without a configured cumulation delta, a named INT8 child fills this slot so
                // that the following children keep their positions.
                req.AddChild(new GObject(GObject.TYPE.INT8, "nCumulationDistance", true)); // --l1--
            }
            req.AddChild(new GObject(GObject.TYPE.INT8, "nAlarmScenarioID", true)); // --l2--
            req.AddChild(new GObject(GObject.TYPE.INT8, "nStartTimestamp", true)); // --l3--
            req.AddChild(new GObject(GObject.TYPE.INT8, "nEndTimestamp", true)); // --l4--

            // Set before sending, so LastUpdateRanges reflects the attempt even when the request
            // fails.
            _lastUpdateRanges = DateTime.Now;
            SrpcResult res = send(req, srpc);
            err = res.err;

            if (err != Error.OK) {
                _log.WarnFormat("{0} Request {1} returned {2}", fctName, "GetRecordingInfos", err);
            } else {
                // The reply must have exactly two children: the reference time and the packed
                // records. Any other count gives MDReqFailed and leaves the caches as they were.
                GObject o = res.gObj;
                if (o.ChildCount != 2) {
                    _log.ErrorFormat(fctName + "{0} Bad response, expecting 2 children, received {1} ", fctName, o.ToStringExtended());
                    err = new Error(ErrorCode.MDReqFailed);
                } else {
                    // Marked invalid while the lists are rebuilt. It becomes true again only after
                    // the cumulated ranges have been replaced.
                    _rangesValid = false;
                    lock (_alarmRanges) {
                        // Alarm infos already attached to the old alarm ranges are saved before
                        // clearing and matched onto the rebuilt ranges below. This is needed
                        // because getAlarmTimeranges only fetches occurrences past
                        // _lastAlarmRecordingsUpperBound, so earlier ones would not arrive again.
                        List<AlarmRecordingInfo> storedAlarmRecordingInfos = new List<AlarmRecordingInfo>();
                        _alarmRanges.ForEach(ar => storedAlarmRecordingInfos.AddRange(ar.AlarmRecordingInfos));
                        _alarmRanges.Clear();
                        _normalRanges.Clear();


                        long refTime = o.GetChildAt(0).AsInt8;
                        byte[] timeranges = o.GetChildAt(1).AsByteArray;

                        int index = 0;

                        // Each record is 10 bytes, so the hex dump prints one record per line, and
                        // only when there are fewer than 100 records.
                        if (_log.IsDebugEnabled && timeranges.Length / 10 < 100) {
                            for (int i = 0; i < timeranges.Length / 10; i++) {
                                _log.DebugFormat("{0} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2} {9:X2} {10:X2} ", fctName,
                                    timeranges[i * 10], timeranges[i * 10 + 1], timeranges[i * 10 + 2], timeranges[i * 10 + 3], timeranges[i * 10 + 4],
                                    timeranges[i * 10 + 5], timeranges[i * 10 + 6], timeranges[i * 10 + 7], timeranges[i * 10 + 8], timeranges[i * 10 + 9]);
                            }
                        }

                        // Record layout: a 5-byte start offset from refTime, a 4-byte length and a
                        // 1-byte track; ReadIntX moves index past the bytes it reads. Example:
                        // refTime 1,000,000, offset 2,000, length 500 and track 1 give a normal
                        // range [1,002,000, 1,002,500].
                        while (index < timeranges.Length) {
                            long startTimeOffset =      GObject.ReadIntX(timeranges, 5, ref index);
                            long lengthOfTimerange =    GObject.ReadIntX(timeranges, 4, ref index);
                            byte track = timeranges[index];
                            ++index;
                            // A zero length becomes 1, so an instant still gives a non-empty range
                            // [start, start + 1].
                            if (lengthOfTimerange == 0) {
                                if (_log.IsDebugEnabled) {
                                    _log.Debug(fctName + " Special case, adjust timerange to 1");
                                }
                                lengthOfTimerange = 1;
                            }

                            Range r;
                            // Lengths below -1 are logged and clamped to one unit. Exactly -1
                            // means the range is open and ends at the current time. Any other
                            // length gives stop = start + length.
                            if (lengthOfTimerange < -1) {
                                _log.WarnFormat("{0} Invalid Timerange, start [{1}/{2}], duration {3}, track {4}, adjusting to duration 1", fctName, refTime + startTimeOffset, TimeUtils.LongToDateTime(refTime + startTimeOffset), lengthOfTimerange, track);
                                r = new Range(_entity.InstallationID, _entity.ID, true, refTime + startTimeOffset, refTime + startTimeOffset + 1);
                            }
                            else if (lengthOfTimerange < 0) { // stop < 0 is whole range from start -> until today
                                r = new Range(_entity.InstallationID, _entity.ID, true, refTime + startTimeOffset, TimeUtils.DateTimeToLong(DateTime.Now));      
                            } else {
                                r = new Range(_entity.InstallationID, _entity.ID, true, refTime + startTimeOffset, refTime + startTimeOffset + lengthOfTimerange);
                            }
                            // Track 0 goes to the alarm list; every other track value goes to the
                            // normal list.
                            if (track == 0) {
                                _alarmRanges.Add(r);
                            } else {
                                _normalRanges.Add(r);
                            }
                        }

                        // A negative RestrictArchiveTime, or no user info, leaves the ranges
                        // unrestricted.
                        long restrictArchiveTime = -1;
                        var userInfo = CoreServiceHelper.GetIAuthMgrProxy(_entity.InstallationID).UserInfo;
                        if (userInfo != null) {
                            restrictArchiveTime = userInfo.RestrictArchiveTime;
                        }
                        
                        // Example: now 10,000 and a restriction of 3,000 give absolutTime 7,000. A
                        // range ending at 6,000 is removed, a range whose stop is 0 or below is
                        // kept, and a first range [6,500, 8,000] becomes [7,000, 8,000]. Only
                        // index 0 of each list is clipped.
                        if (restrictArchiveTime >= 0) {
                            var absolutTime = TimeUtils.NowAsLong - restrictArchiveTime;
                            Predicate<Range> deleteCondition = r => {return (r.Stop > 0) && (r.Stop < absolutTime);}; // when absolut archive time is set, delete every range which is out if the range of restrict archive time

                            _normalRanges.RemoveAll(deleteCondition);
                            _alarmRanges.RemoveAll(deleteCondition);

                            if (_normalRanges.Count > 0 && _normalRanges[0].Start < absolutTime) {
                                Range oldFirstRange = _normalRanges[0];
                                Range newFirstRange = new Range(_entity.InstallationID, _entity.ID, true, absolutTime, oldFirstRange.Stop);
                                _normalRanges.RemoveAt(0);
                                _normalRanges.Insert(0, newFirstRange);
                            }
                            if (_alarmRanges.Count > 0 && _alarmRanges[0].Start < absolutTime) {
                                Range oldFirstRange = _alarmRanges[0];
                                Range newFirstRange = new Range(_entity.InstallationID, _entity.ID, true, absolutTime, oldFirstRange.Stop);
                                _alarmRanges.RemoveAt(0);
                                _alarmRanges.Insert(0, newFirstRange);
                            }

                        }                    


                        // The alarm list is replaced by its Range.Cumulate result before the saved
                        // alarm infos are matched onto it.
                        _alarmRanges = new List<Range>(Range.Cumulate(_alarmRanges));
                        matchRangesWithRecordingInfos(_alarmRanges,storedAlarmRecordingInfos);
                    }

                    err = afterUpdateRanges();
                    if (err != Error.OK) {
                        _log.Warn(fctName + " Error in afterUpdateRanges : " + err);
                    }

                    // Built after afterUpdateRanges has run, from both lists. The field is swapped
                    // for a new list rather than changed in place, so copies handed out earlier
                    // keep their contents.
                    List<Range> newCumulatedRanges = new List<Range>(Range.Cumulate(_alarmRanges, _normalRanges));
                    _cumulatedRanges = newCumulatedRanges;
                    _rangesValid = true;

                    if (_log.IsInfoEnabled) {
                        _log.InfoFormat("{0} {1} normal ranges, {2} alarm ranges, {3} cumulated ranges", fctName,
                            _normalRanges.Count, _alarmRanges.Count, _cumulatedRanges.Count);


                        if (_log.IsDebugEnabled) {
                            _log.DebugFormat("{0} Reference Time is {1} [{2}], {3} bytes in recordings", fctName, o.GetChildAt(0).AsInt8, TimeUtils.LongToDateTime(o.GetChildAt(0).AsInt8), o.GetChildAt(1).AsByteArray.Length);
                            // Per-range debug lines are written only when fewer than 250 ranges
                            // are involved.
                            if (_alarmRanges.Count + _normalRanges.Count < 250) {
                                foreach (Range r in _alarmRanges) {
                                    _log.DebugFormat("{0} AlarmRange:  {1}", fctName, r);
                                }
                                foreach (Range r in _normalRanges) {
                                    _log.DebugFormat("{0} NormalRange: {1}", fctName, r);
                                }
                            }
                            if (_cumulatedRanges.Count < 250) {
                                foreach (Range r in _cumulatedRanges) {
                                    _log.DebugFormat("{0} CumulatedRange:  {1}", fctName, r);
                                }
                            }
                        }
                    }
                }
            }

            {
                // release tracks who owns srpc. It stays true unless the connection is handed to
                // getAlarmTimeranges, which then disposes it itself.
                bool release = true;

                // This block also runs when the request failed, using whatever cumulated ranges
                // are cached. With none, neither comments nor alarm infos are fetched.
                if (_cumulatedRanges != null && _cumulatedRanges.Count > 0) {

                    // first is the start of the first cumulated range and last is the stop of the
                    // final one.
                    long first = _cumulatedRanges[0].Start;
                    long last = _cumulatedRanges[_cumulatedRanges.Count - 1].Stop;

                    #region Events

                    EventType[] eventTypes = new[] { EventType.UserComment };
                    long[] eventCameraIDs = new[] { EntityID };
                    // Comments are fetched incrementally, from the larger of first and the
                    // previous upper bound up to last. Example: first 100, bound 500 and last 900
                    // fetch 500 to 900 and move the bound to 900. A later call with the same last
                    // skips the fetch, because 900 is not below 900.
                    long from = Math.Max(first, _lastUserCommentUpperBound);
                    if (from < last) {
                        List<IVSEventArgs> commentEvents;
                        err = CoreServiceHelper.GetIEventMgrProxy(_entity.InstallationID).GetSingleEvents(null, eventTypes, eventCameraIDs, null, null, from, last, int.MaxValue, out commentEvents);
                        if (err != Error.OK) {
                            _log.Warn(fctName + " EventMgrProxy.GetEvents returned " + err);
                        } else {
                            // Each returned event is cast to UserCommentArgs and appended. The
                            // bound advances only on success, so a failed query covers the same
                            // span again next time.
                            _commentEvents.AddRange(commentEvents.ConvertAll<UserCommentArgs>(delegate(IVSEventArgs args) { return (UserCommentArgs)args; }));
                            _lastUserCommentUpperBound = last;
                        }
                    }
                    #endregion

                    #region Alarm Instances

                    // Same incremental scheme for alarm occurrences; getAlarmTimeranges advances
                    // _lastAlarmRecordingsUpperBound itself after a reply with data.
                    from = Math.Max(first, _lastAlarmRecordingsUpperBound);
                    if (from < last) {
                        release = false;

                        // Runs getAlarmTimeranges on a thread-pool thread with the still-open
                        // connection. The completion lambda is empty, so nothing waits for it, and
                        // RangesUpdated is fired from inside that method.
                        SolneDor.IVS.Globals.Action<long, long, SrpcConnection> getalarmTimeranges = getAlarmTimeranges;
                        getalarmTimeranges.BeginInvoke(from, last, srpc, ar => {
                        }, null);

                    }
                    #endregion
                }

                // Disposed here only when it was not handed to the background fetch.
                if (srpc != null) {
                    if (release) {
                        srpc.Dispose();
                    }
                }

                if (sw != null && _log.IsInfoEnabled) {
                    sw.Stop();
                    _log.InfoFormat("{0} Time for complete function : {1} ms", fctName, sw.ElapsedMilliseconds);
                }

                // The returned Error is the last status assigned, so it can come from the request,
                // from afterUpdateRanges or from the comment query.
                return err;
            }
        }

        /// <summary>
        /// Fetches alarm scenario occurrences for the span from startTimestamp to stopTimestamp. It
        /// disposes a given connection after sending, or opens its own one when srpc is null. It
        /// then attaches the occurrences to the alarm ranges and fires RangesUpdated; a failed or
        /// malformed reply returns early without firing.
        /// </summary>
        void getAlarmTimeranges(long startTimestamp, long stopTimestamp, SrpcConnection srpc) {

            string fctName = "[" + getName() + ".Test]";

            List<AlarmRecordingInfo> ranges = new List<AlarmRecordingInfo>();

            GObject req = new GObject(GObject.TYPE.LIST, "GetAlarmScenarioOccurrencies", false);
            req.AddChild(new GObject(startTimestamp));
            req.AddChild(new GObject(stopTimestamp));

            SrpcResult res = null;
            if (srpc == null) {
                res = send(req);
            } else {
                res = send(req, srpc);
                srpc.Dispose();
            }

            if (res.err != Error.OK) {
                _log.Warn(fctName + " GetAlarmScenarioOccurrencies returned " + res.err);
                return;
            }

            GObject o = res.gObj;

            // The reply must be a list of 2 or 3 children. Child 0 is an INT4 status that must
            // equal ErrorCode.OK, and child 1 holds the occurrence entries.
            if (o.Type != GObject.TYPE.LIST) {
                _log.Warn(fctName + " Bad response, expecting a list : " + o.ToStringExtended());
                return;
            }
            if (o.ChildCount < 2) {
                _log.Warn(fctName + " Bad response, expecting at least 2 children : " + o.ToStringExtended());
                return;
            }
            if (o.ChildCount > 3) {
                _log.Warn(fctName + " Bad response, expecting at most 3 children : " + o.ToStringExtended());
                return;
            }
            Int32 nRetval = o.GetChildAt(0).AsInt4;
            if (nRetval != (int)ErrorCode.OK) {
                _log.Error(fctName + " Response code is not ErrorCode.OK : " + nRetval);
                return;
            }
            GObject res1 = o.GetChildAt(1);
            if (!res1.IsNull) {
                // The bound advances only when child 1 is not null. With a null child 1 nothing is
                // added, but matching and RangesUpdated still run.
                _lastAlarmRecordingsUpperBound = stopTimestamp;

                // Each entry is a byte array: an 8-byte scenario ID, an 8-byte scenario start,
                // then repeated pairs of a 5-byte offset and a 4-byte duration. Example: start
                // 5,000 with the pair (100, 40) gives an info [5,100, 5,140] for that scenario.
                foreach (GObject r in res1.GetChildren()) {
                    int index = 0;
                    byte[] byteArray = r.AsByteArray;
                    long scenarioID = GObject.ReadIntX(byteArray, 8, ref index);
                    long scenarioStart = GObject.ReadIntX(byteArray, 8, ref index);
                    while (index < byteArray.Length) {
                        long relStart = GObject.ReadIntX(byteArray, 5, ref index);
                        long duration = GObject.ReadIntX(byteArray, 4, ref index);
                        ranges.Add(new AlarmRecordingInfo(scenarioID, scenarioStart + relStart, scenarioStart + relStart + duration));
                    }
                }
            }

            // Sorted with AlarmRecordingInfo's default comparison, because the matching pass walks
            // both lists with a single forward cursor.
            ranges.Sort();

            matchRangesWithRecordingInfos(_alarmRanges, ranges);

            fireRangesUpdated();
        }

        /// <summary>
        /// Attaches each info to the alarm range it overlaps, meaning the info starts before the
        /// range stops and stops after the range starts. It walks _alarmRanges and the info list
        /// with one forward cursor, so both are expected in ascending order. Example: ranges [0,10]
        /// and [20,30], infos [5,8], [12,15] and [25,40]: the first info goes to the first range,
        /// the second overlaps neither, the third goes to the second range. Each info is examined
        /// once, so it lands on at most one range.
        /// </summary>
        private void matchRangesWithRecordingInfos(List<Range> alarmRanges, List<AlarmRecordingInfo> recordingInfos) {
            lock (_alarmRangesLock) {
                int current = 0;
                for (int i = 0; i < _alarmRanges.Count; i++) {
                    var alarmRecording = _alarmRanges[i];
                    for (; current < recordingInfos.Count && recordingInfos[current].Start < alarmRecording.Stop; current++) {
                        if (recordingInfos[current].Stop > alarmRecording.Start) {
                            alarmRecording.AlarmRecordingInfos.Add(recordingInfos[current]);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Collects the distinct scenario IDs of all attached infos, in order of first appearance.
        /// The Contains check makes it quadratic in the number of distinct IDs.
        /// </summary>
        public List<long> GetAvailableScenarios() {

            string fctName = "[" + getName() + ".GetAvailableScenarios]";
            List<long> resultList = new List<long>();
            lock (_alarmRangesLock) {
                foreach (Range alarmRange in _alarmRanges) {
                    foreach (AlarmRecordingInfo scenarioInfo in alarmRange.AlarmRecordingInfos) {
                        if (!resultList.Contains(scenarioInfo.ID)) {
                            resultList.Add(scenarioInfo.ID);
                        }
                    }
                }
            }

            return resultList;
        }

        #endregion

        #region RTSP Info

        /// <summary>
        /// Reads the stored RTSP information for an ID. The single parameter string is the ID, a
        /// colon and the event profile's VideoClassificationNormal value; ID 42 gives "42:"
        /// followed by that value. The reply must be a list with exactly one child. If reading that
        /// child as a string throws, rtspString becomes "Error" and SRPCResponseNotValid is
        /// returned.
        /// </summary>
        public Error GetRTSPInfo(long id, out string rtspString) {

            string fctName = "[" + getName() + ".GetRtspInfo]";

            rtspString = null;

            string param = id.ToString() + ":"+ CoreServiceHelper.GetIEventMgrProxy(_entity.InstallationID).Profile.VideoClassificationNormal;

            SrpcResult res = send("ReadRTSPInformation", param);

            if (res.err.Code != ErrorCode.OK) {
                _log.Warn(fctName + " [ id = " + id + " ] " + res.err);
                return res.err;
            } else {
                GObject o = res.gObj;
                if (o.Type != GObject.TYPE.LIST || o.ChildCount != 1) {
                    _log.Warn(fctName + " Invalid GObject : " + o.ToString());
                    return new Error(ErrorCode.SRPCResponseNotValid);
                }
                try {
                    rtspString = o.GetChildAt(0).AsString;
                    return Error.OK;
                } catch {
                    _log.Error("Invalid GObject : " + ErrorCode.SRPCResponseNotValid);
                    rtspString = "Error";
                    return new Error(ErrorCode.SRPCResponseNotValid);

                }
            }

            return Error.OK;

        }

        /// <summary>
        /// Sends the ID as text together with rtspString. The reply is only checked for being a
        /// list with one child; its content is not read.
        /// </summary>
        public Error SetRTSPInfo(long id, string rtspString) {
            string fctName = "[" + getName() + ".SetRTSPInfo]";

            
            string param = id.ToString();

            SrpcResult res = send("StoreRTSPInformation", param, rtspString);

            if (res.err.Code != ErrorCode.OK) {
                _log.Warn(fctName + " [ id = " + id + " ] " + res.err);
                return res.err;
            } else {
                GObject o = res.gObj;
                if (o.Type != GObject.TYPE.LIST || o.ChildCount != 1) {
                    _log.Warn(fctName + " Invalid GObject : " + o.ToString());
                    return new Error(ErrorCode.SRPCResponseNotValid);
                }

            }
            return Error.OK;
        }

        /// <summary>
        /// Same request shape and reply check as SetRTSPInfo, with only the ID sent.
        /// </summary>
        public Error RemoveRTSPInfo(long id) {
            string fctName = "[" + getName() + ".RemoveRTSPInfo]";

            string param = id.ToString();

            SrpcResult res = send("RemoveRTSPInformation", param);

            if (res.err.Code != ErrorCode.OK) {
                _log.Warn(fctName + " [ id = " + id + " ] " + res.err);
                return res.err;
            } else {
                GObject o = res.gObj;
                if (o.Type != GObject.TYPE.LIST || o.ChildCount != 1) {
                    _log.Warn(fctName + " Invalid GObject : " + o.ToString());
                    return new Error(ErrorCode.SRPCResponseNotValid);
                }

            }

            return Error.OK;
        }

        #endregion

        #region frameinformation

        /// <summary>
        /// Reply children are read by position. Child 0 is an INT4 exit code that must be 0,
        /// otherwise it becomes the returned Error. Children 1 to 6 are INT4 values and 7 and 8 the
        /// oldest and newest timestamps. Child 9 is divided by 1000 before being used as seconds;
        /// 90,500 gives 90 seconds by integer division.
        /// </summary>
        public Error GetContentFrameStatistic(long startTimestamp, long stopTimestamp, out ContentFrameStatistic statistics) {

            string fctName = "[" + getName() + ".GetContentFrameStatistic]";

            statistics = null;

            SrpcResult res = send("GetContentFrameStatistic", startTimestamp, stopTimestamp);

            if (res.err.Code != ErrorCode.OK) {
                _log.Warn(fctName + " " + res.err);
                return res.err;
            } else {
                GObject o = res.gObj;
                int exitCode = o.GetChildAt(0).AsInt4;
                if (exitCode != 0) {
                    _log.Warn(fctName + " " + exitCode);
                    return new Error(exitCode);
                }
                int size = o.GetChildAt(1).AsInt4;
                int bitrate = o.GetChildAt(2).AsInt4;
                int remaindedTime = o.GetChildAt(3).AsInt4;
                int alarmCount = o.GetChildAt(4).AsInt4;
                int dayCount = o.GetChildAt(5).AsInt4;
                int snapshotCount = o.GetChildAt(6).AsInt4;
                long oldestTimestamp = o.GetChildAt(7).AsInt8;
                long newestTimestamp = o.GetChildAt(8).AsInt8;
                long totalSeconds = o.GetChildAt(9).AsInt8;

                statistics = new ContentFrameStatistic(size, bitrate, remaindedTime, alarmCount, dayCount, snapshotCount,
                    oldestTimestamp, newestTimestamp, new TimeSpan(0, 0, (int)(totalSeconds / 1000)));

                

            }
            return Error.OK;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the live comment list itself, which UpdateRanges appends to and the public
        /// Dispose clears.
        /// </summary>
        public List<UserCommentArgs> Comments { get { return _commentEvents; } }

        /// <summary>
        /// _alarmRangesLock guards matchRangesWithRecordingInfos and GetAvailableScenarios.
        /// UpdateRanges, Dispose and GetAlarmRanges lock on the _alarmRanges list object instead.
        /// </summary>
        protected object _alarmRangesLock = new object();
        protected List<Range> _alarmRanges = new List<Range>();
        protected List<Range> _normalRanges = new List<Range>();

        DateTime _lastUpdateRanges = DateTime.MinValue;
        /// <summary>
        /// Upper bounds of the spans already fetched for comments and alarm infos. -1 means nothing
        /// has been fetched yet, so the first fetch starts at the first cumulated range.
        /// </summary>
        long _lastUserCommentUpperBound = -1;
        long _lastAlarmRecordingsUpperBound = -1;

        List<UserCommentArgs> _commentEvents = new List<UserCommentArgs>();

        protected List<Range> _cumulatedRanges = new List<Range>();

        /// <summary>
        /// True only from the end of a completed rebuild in UpdateRanges until the next rebuild
        /// starts or the public Dispose runs.
        /// </summary>
        protected bool _rangesValid = false;
        public bool RangesValid {
            get { return _rangesValid; }
        }

        /// <summary>
        /// A copy taken under the list lock, so callers can change the returned list without
        /// touching the cache; the Range objects themselves are shared.
        /// </summary>
        public List<Range> GetAlarmRanges() {
            List<Range> alarmRanges = new List<Range>();
            lock (_alarmRanges) {
                alarmRanges.AddRange(_alarmRanges);
            }
            return alarmRanges;
        }

        /// <summary>
        /// Each restriction filters the output of the previous one. With no restrictions, the
        /// cached list itself is returned rather than a copy.
        /// </summary>
        public List<Range> GetAlarmRanges(IEnumerable<IArchiveRestriction> restrictions) {

            List<Range> filteredAlarmRange;
            lock (_alarmRanges) {
                filteredAlarmRange = _alarmRanges;
                foreach (IArchiveRestriction resti in restrictions) {
                    filteredAlarmRange = resti.FilterAlarmRanges(filteredAlarmRange);
                }
            }
            return filteredAlarmRange;

        }

        /// <summary>
        /// A copy of the normal list, taken without a lock.
        /// </summary>
        public List<Range> GetNormalRanges() {
            return new List<Range>(_normalRanges);
        }

        /// <summary>
        /// Same chaining as the alarm overload, but without a lock. With no restrictions, the
        /// cached normal list itself is returned.
        /// </summary>
        public List<Range> GetNormalRanges(IEnumerable<IArchiveRestriction> restrictions) {

            List<Range> filteredNormalRange = _normalRanges;
            foreach (IArchiveRestriction resti in restrictions) {
                filteredNormalRange = resti.FilterNormalRanges(filteredNormalRange);
            }
            return filteredNormalRange;

        }

        public List<Range> GetCumulatedRanges() {
            return new List<Range>(_cumulatedRanges);
        }

        public List<Range> GetCumulatedRanges(IEnumerable<IArchiveRestriction> restrictions) {

            // The is-object test rejects null, and MoveNext checks for at least one restriction.
            // Only then are cumulated ranges recomputed from the filtered lists; otherwise a copy
            // of the cached cumulated list is returned.
            if (restrictions is object && restrictions.GetEnumerator().MoveNext()) {
                return Range.Cumulate(GetNormalRanges(restrictions), GetAlarmRanges(restrictions));
            } else {
                return new List<Range>(_cumulatedRanges);
            }
        }

        /// <summary>
        /// range starts as Range.NoRecordingRange and keeps that value on every failure. The reply
        /// is a list of at least 3 children: an INT4 status, where negative values become the
        /// Error, then start and stop.
        /// </summary>
        public Error GetAlarmRecordingForAlarmID(long alarmID, out Range range) {

            string fctName = "[" + getName() + ".GetRangeForAlarmID]";

            range = Range.NoRecordingRange;

            GObject req = new GObject(GObject.TYPE.LIST, "GetAlarmInstance", false);
            req.AddChild(new GObject(alarmID));


            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 3) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            GObject res1 = o.GetChildAt(0);
            if (res1.Type != GObject.TYPE.INT4) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            int status = res1.AsInt4;
            if (status < 0) {
                Error err = new Error(status);
                _log.Error(fctName + " " + err);
                return err;
            }
            long start = o.GetChildAt(1).AsInt8;
            long stop = o.GetChildAt(2).AsInt8;
            range = new Range(_entity.InstallationID, _entity.ID, true, start, stop);

            return Error.OK;
        }
        #endregion

        #region GetAlarmRecordingIDs
        /// <summary>
        /// ranges is an empty list, never null, on failure. Reply child 1 is a byte array with an
        /// 8-byte reference time followed by 17-byte records of an 8-byte scenario ID, a 5-byte
        /// offset and a 4-byte duration. Example: refTime 1,000 with offset 50 and duration 30
        /// gives a recording [1,050, 1,080].
        /// </summary>
        public Error GetAlarmRecordingIDs(DateTime start, DateTime stop, out List<IRecording> ranges) {

            string fctName = "[" + getName() + ".GetAlarmRecordingIDs]";

            ranges = new List<IRecording>();

            GObject req = new GObject(GObject.TYPE.LIST, "GetAlarmInstances", false);

            // A start before timestamp 0 is clamped to 0; the stop is sent as given.
            long from = Math.Max(0, TimeUtils.DateTimeToLong(start));
            req.AddChild(new GObject(from));
            req.AddChild(new GObject(TimeUtils.DateTimeToLong(stop)));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 2) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            GObject res1 = o.GetChildAt(0);
            if (res1.Type != GObject.TYPE.INT4) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            int status = res1.AsInt4;
            if (status < 0) {
                Error err = new Error(status);
                _log.Error(fctName + " " + err);
                return err;
            }
            GObject res2 = o.GetChildAt(1);
            if (res2.Type != GObject.TYPE.BYTEARRAY) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            byte[] byteArray = res2.AsByteArray;
            int index = 0;

            long refTime = GObject.ReadIntX(byteArray, 8, ref index);
            while (index < byteArray.Length) {
                long scenarioID = GObject.ReadIntX(byteArray, 8, ref index);
                long startOffset = GObject.ReadIntX(byteArray, 5, ref index);
                long duration = GObject.ReadIntX(byteArray, 4, ref index);

                // alarmrecording and alarmid are the same
                ranges.Add(new MyRecording(_entity.InstallationID, _entity.ID, scenarioID, true, refTime + startOffset, refTime + startOffset + duration));
            }

            return Error.OK;
        }

        /// <summary>
        /// Plain IRecording that holds long timestamps; Start and Stop convert them with TimeUtils
        /// on every read.
        /// </summary>
        class MyRecording : IRecording {
            internal MyRecording() { }
            internal MyRecording(Guid installationID, long entityID, long recordingID, bool isAlarmRecording, long start, long stop) {
                InstallationID = installationID;
                EntityID = entityID;
                RecordingID = recordingID;
                IsAlarmRecording = isAlarmRecording;
                StartAsLong = start;
                StopAsLong = stop;
            }
            public long StartAsLong { get; internal set; }
            public long StopAsLong { get; internal set; }
            public Guid InstallationID { get; internal set; }
            public long EntityID { get; internal set; }
            public long RecordingID { get; internal set; }
            public bool IsAlarmRecording { get; internal set; }

            public DateTime Start { get { return TimeUtils.LongToDateTime(StartAsLong); } }
            public DateTime Stop { get { return TimeUtils.LongToDateTime(StopAsLong); } }
        }

        #endregion

        #region Alarm Recording/Alarm ID

        /// <summary>
        /// alarmID is sent as the first child and, on success, replaced by the ID in reply child 1.
        /// A non-zero INT4 status in child 0 is returned as an Error and leaves alarmID unchanged.
        /// </summary>
        public Error StartAlarmRecording(long preAlarm, long postAlarm, ref long alarmID) {

            string fctName = "[" + getName() + ".StartAlarmRecording]";

            GObject req = new GObject(GObject.TYPE.LIST, "StartAlarmRecording", false);

            req.AddChild(new GObject(alarmID));
            req.AddChild(new GObject(preAlarm));
            req.AddChild(new GObject(postAlarm));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 2) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            if (o.GetChildAt(0).AsInt4 != 0) {
                return new Error(o.GetChildAt(0).AsInt4);
            }

            alarmID = o.GetChildAt(1).AsInt8;
            
            return Error.OK;
        }

        /// <summary>
        /// All three ref values are sent, and on success each is overwritten from the reply, so the
        /// caller sees the alarm ID, start and stop the server reports. The reply needs at least
        /// four children.
        /// </summary>
        public Error MarkAlarmRecording(ref long startTimestamp, ref long stopTimestamp, ref long alarmID) {
            string fctName = "[" + getName() + ".StartAlarmRecording]";

            GObject req = new GObject(GObject.TYPE.LIST, "MarkAsAlarmRecording", false);

            req.AddChild(new GObject(alarmID));
            req.AddChild(new GObject(startTimestamp));
            req.AddChild(new GObject(stopTimestamp));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 4) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            if (o.GetChildAt(0).AsInt4 != 0) {
                return new Error(o.GetChildAt(0).AsInt4);
            }

            alarmID = o.GetChildAt(1).AsInt8;
            startTimestamp = o.GetChildAt(2).AsInt8;
            stopTimestamp = o.GetChildAt(3).AsInt8;

            return Error.OK;
        }

        #endregion

        #region WriteProtection

        /// <summary>
        /// On success, start and stop are overwritten with the span the server reports in reply
        /// children 1 and 2, which can differ from the values sent.
        /// </summary>
        public Error SetWriteProtection(ref long startTimestamp, ref long stopTimestamp) {
            string fctName = "[" + getName() + ".SetWriteProtection]";

            GObject req = new GObject(GObject.TYPE.LIST, "SetWriteProtection", false);

            req.AddChild(new GObject(startTimestamp));
            req.AddChild(new GObject(stopTimestamp));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 3) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            if (o.GetChildAt(0).AsInt4 != 0) {
                return new Error(o.GetChildAt(0).AsInt4);
            }
            startTimestamp = o.GetChildAt(1).AsInt8;
            stopTimestamp = o.GetChildAt(2).AsInt8;

            return Error.OK;
        }

        /// <summary>
        /// Only the INT4 status in reply child 0 is checked; there are no output values.
        /// </summary>
        public Error RemoveWriteProtection(long startTimestamp, long stopTimestamp) {
            string fctName = "[" + getName() + ".SetWriteProtection]";

            GObject req = new GObject(GObject.TYPE.LIST, "RemoveWriteProtection", false);

            req.AddChild(new GObject(startTimestamp));
            req.AddChild(new GObject(stopTimestamp));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 1) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            if (o.GetChildAt(0).AsInt4 != 0) {
                return new Error(o.GetChildAt(0).AsInt4);
            }

            return Error.OK;
        }

        /// <summary>
        /// Receives the Error and the protected ranges; the list is null when EndInvoke throws.
        /// </summary>
        public delegate void ListWriteProtectionsCallback(Error error, List<Range> protectedRanges);

        /// <summary>
        /// Same ref-callback scheme as GetAlarmRecordingDelegate, so the callback comes back out of
        /// EndInvoke.
        /// </summary>
        private delegate Error ListWriteProtectionsDelegate(long startTimestamp, long stopTimestamp, ref ListWriteProtectionsCallback cb, out List<Range> protectedRanges);

        private Error ListWriteProtections(long startTimestamp, long stopTimestamp, ref ListWriteProtectionsCallback cb, out List<Range> protectedRanges) {
            return ListWriteProtections(startTimestamp, stopTimestamp, out protectedRanges);
        }

        /// <summary>
        /// Runs ListWriteProtections on a thread-pool thread with the invoker as AsyncState;
        /// results arrive only through cb.
        /// </summary>
        public IAsyncResult BeginListWriteProtections(ListWriteProtectionsCallback cb, long startTimestamp, long stopTimestamp) {

            string fctName = "[" + getName() + ".BeginListWriteProtections]";

            if (_log.IsDebugEnabled) _log.Debug(fctName);

            ListWriteProtectionsDelegate invoker = ListWriteProtections;
            List<Range> r = null;

            IAsyncResult iar = invoker.BeginInvoke(startTimestamp, stopTimestamp, ref cb, out r, EndListWriteProtections, invoker);

            if (_log.IsDebugEnabled) _log.Debug(fctName + " Returning");

            return iar;
        }

        /// <summary>
        /// Mirrors EndGetAlarmRecording: it recovers the invoker, collects the Error, ranges and
        /// callback, logs any EndInvoke exception and then calls the callback.
        /// </summary>
        private void EndListWriteProtections(IAsyncResult iar) {

            string fctName = "[" + getName() + ".EndGetAlarmRecording]";

            if (_log.IsDebugEnabled) _log.Debug(fctName);

            ListWriteProtectionsDelegate invoker = iar.AsyncState as ListWriteProtectionsDelegate;
            if (invoker == null) {
                _log.Error(fctName + " Could not get function delegate, returning ...");
                return;
            }

            ListWriteProtectionsCallback cb = null;
            List<Range> protectedRanges = null;
            Error err = Error.Unknown;

            try {
                err = invoker.EndInvoke(ref cb, out protectedRanges, iar);
            } catch (Exception e) {
                _log.Error(fctName, e);
            }

            Utilities.CallDelegate(fctName, cb, err, protectedRanges);
        }

        /// <summary>
        /// protectedRanges is an empty list on every failure path. Child 1 of the reply holds one
        /// entry per protected span, whose first two children are its start and stop; each entry
        /// becomes a Range of this entity.
        /// </summary>
        public Error ListWriteProtections(long startTimestamp, long stopTimestamp, out List<Range> protectedRanges) {
            string fctName = "[" + getName() + ".SetWriteProtection]";

            protectedRanges = new List<Range>();

            GObject req = new GObject(GObject.TYPE.LIST, "GetWriteProtections", false);

            req.AddChild(new GObject(startTimestamp));
            req.AddChild(new GObject(stopTimestamp));

            SrpcResult res = send(req);

            if (res.err.Code != ErrorCode.OK) {
                _log.Error(fctName + " " + res.err);
                return res.err;
            }

            GObject o = res.gObj;

            if (o.Type != GObject.TYPE.LIST) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }
            if (o.ChildCount < 2) {
                _log.Error(fctName + " Invalid GObject : " + o.ToStringExtended());
                return new Error(ErrorCode.SRPCResponseNotValid);
            }

            if (o.GetChildAt(0).AsInt4 != 0) {
                return new Error(o.GetChildAt(0).AsInt4);
            }

            GObject res1 = o.GetChildAt(1);
            foreach(GObject r1 in res1.GetChildren()) {
                protectedRanges.Add(new Range(InstallationID, EntityID, true, r1.GetChildAt(0).AsInt8, r1.GetChildAt(1).AsInt8));
            }

            return Error.OK;
        }

        #endregion
    }

}
