/*
 * Drives one camera connection through an asynchronous state machine and turns desired camera
 * settings into service requests. Init builds a table that maps each (state, event) pair to a
 * handler; each handler starts an asynchronous call whose callback assigns the next event to
 * camSm, so the chain runs locate, connection info, parent lookup, stream open and then
 * doRequests. Callers change requiredState, the PTZ states or the profile values, and doRequests
 * or doPTZ send only what differs from the requested copies. Failures post EV_Disonnected, which
 * arms a one-shot reconnect timer that restarts the chain at locateEntity, and SolneDorDispose
 * tears down streams, subscriptions and timers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.ImageStreams;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.Cameras
{
    /// <summary>
    /// Hidden from the designer toolbox. An engine built with an entity must go through Init before
    /// events are posted, because camSm stays null until then; camState and setParameter skip their
    /// work while it is null.
    /// </summary>
    [ToolboxItem(false)]
    public class CameraEngine : CameraAsync
    {
        #region fields
        private static readonly ILog log =  LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Starts true and is set again by every locateEntity, so checkLogin sends exactly one
        /// login per connection attempt and clears the flag as it does so.
        /// </summary>
        private bool bSendLogin = true;
        /// <summary>
        /// Every right starts false. getCamAuthorization refills the fields in Init and whenever
        /// authorization data for this camera changes, and OnNewImageStream, checkImageStreaming
        /// and checkImageStepping read them on every pass.
        /// </summary>
        private CamRights accessRights = new CamRights(false, false, false, false, false, false, false);
        /// <summary>
        /// Per-mode video classification, filled from the event profile in
        /// cameraEngine_OnProfileChanged or by SetClassificationForService. checkSpeed copies the
        /// value for the current alarm/selected mode into requiredState.VideoClassification.
        /// </summary>
        private CamSettings<int> CamClassifications = new CamSettings<int>(-1, -1, -1);

        /// <summary>
        /// Per-mode JPEG speed values passed to BeginSetStreamParameter as jpegSpeed. When alarm
        /// and selected hold together, checkSpeed takes the larger of the Alarm and Selected
        /// values.
        /// </summary>
        private CamSettings<int> CamFps = new CamSettings<int>(1000, 1000, 1000);
        /// <summary>
        /// Per-mode MPEG streaming mode. In the combined alarm-and-selected case NoStreaming in
        /// either mode wins; otherwise Full is used. The mode is sent to the service as its enum
        /// name.
        /// </summary>
        public CamSettings<StreamingMode> CamMpegStreamingMode = new CamSettings<StreamingMode>(StreamingMode.NoStreaming, StreamingMode.NoStreaming, StreamingMode.NoStreaming);

        /// <summary>
        /// Decided in Init: true only if the parent's device definition can do audio, the base
        /// profile or at least one video profile has audio enabled, and the user holds the
        /// MpegAudio right. While true, checkSpeed makes bSendAudio follow bSelected.
        /// </summary>
        private bool bWithAudio;
        /// <summary>
        /// Stored by Init. It is passed to the image stream and the open-stream requests, and in
        /// the open-stream callbacks a closed connection on a SecondaryStream ends in ST_Invalid
        /// instead of a reconnect.
        /// </summary>
        StreamType streamType = StreamType.Live;

        /// <summary>
        /// Backing value of the camError property; reading camError returns it without raising
        /// anything.
        /// </summary>
        Error lastCamError = Error.OK;

        /// <summary>
        /// The three ServiceState copies work as a diff: callers edit requiredState, the check
        /// methods copy a field into requestedState just before sending it, and the streaming and
        /// frame callbacks record confirmed results in actState. A request goes out only when the
        /// required and requested values differ.
        /// </summary>
        protected ServiceState requiredState = new ServiceState(0);    // State of Service as required
        protected ServiceState requestedState = new ServiceState(0);   // States Service is set to
        protected ServiceState actState = new ServiceState(0);         // State of Service

        /// <summary>
        /// doPTZ compares requiredPTZState with requestedPTZState group by group and sends one
        /// command per changed group; locateEntity replaces both with fresh instances for each
        /// connection attempt.
        /// </summary>
        protected PTZState requiredPTZState;
        protected PTZState requestedPTZState;
        /// <summary>
        /// sendLock and sendUnlock are one-shot flags that checkLocking clears as it sends the
        /// matching request.
        /// </summary>
        protected LockState requiredLockState = new LockState(0);

        /// <summary>
        /// Handled like the PTZ pair: doPTZ sends each iris, focus and zero-lux field whose
        /// required value differs from the requested one, and locateEntity replaces both instances.
        /// </summary>
        protected IrisFocusState requiredIrisFocusState;
        protected IrisFocusState requestedIrisFocusState;

        IVSEventHandler entityChangedHandler;
        AuthDataChangedHandler authChangedHandler;
        /// <summary>
        /// One handler shared by every preset entity: gotPresetPositions registers it for each
        /// preset ID and deregisters it for the previous list before each rebuild.
        /// </summary>
        IVSEventHandler presetEntityChangedHandler;

        /// <summary>
        /// Turns any SRPC error from the base service into camError plus an EV_Disonnected event;
        /// it is kept in a field so SolneDorDispose can remove the same delegate.
        /// </summary>
        private CameraService.OnSrpcErrorHandler onSrpcErrorHandler;

        /// <summary>
        /// Looked up from the parent's entity type in Init, and only for VideoSourceEntity cameras.
        /// Init reads CanAudio from it and OnNewImageStream reads CanRotateJPEGImage.
        /// </summary>
        DEVICE_DEFINITION deviceDefinition;

        /// <summary>
        /// Receives the content stream. openStream replaces it on every connection attempt and
        /// removes both event handlers from the old instance before disposing it, so a superseded
        /// stream cannot raise images or broken-connection events here.
        /// </summary>
        IImageStream imageStream;
        /// <summary>
        /// Drawn from CoreServiceHelper.NextID in openStream and used both in the dispatcher header
        /// given to the image stream and in the open-stream request, so both refer to the same
        /// session.
        /// </summary>
        long sessionID = 0;
        /// <summary>
        /// Timestamp of the last image that passed the rights checks in OnNewImageStream, recorded
        /// even when that image carries an error result.
        /// </summary>
        long lastImageTimeStamp;

        #region timerReconnect
        /// <summary>
        /// Pattern shared by all three timers: the System.Threading.Timer calls its TimerCallback
        /// on a pool thread, which forwards to the MethodInvoker, through Utilities.BeginInvoke
        /// when Utilities.InvokeRequired says so. Each timer is created stopped with
        /// Timeout.Infinite and armed later with Change.
        /// </summary>
        TimerCallback reconnectTimerDelegate;
        MethodInvoker reconnectTimerTickInvoker;
        // Thread(s) running reconnect handling
        System.Threading.Timer reconnectTimer;
        #endregion

        #region presetTimer
        /// <summary>
        /// Armed one-shot for a random delay when the entity manager queue is crowded or a preset
        /// fetch failed; its tick calls getPresetPositions again.
        /// </summary>
        TimerCallback presetTimerDelegate;
        MethodInvoker presetTimerTickInvoker;
        // Thread running preset position fetching
        System.Threading.Timer presetTimer;
        /// <summary>
        /// Set while a preset tree request is outstanding so overlapping entity events do not start
        /// a second fetch; gotPresetPositions clears it first thing.
        /// </summary>
        bool bPresetFetchingStarted = false;
        /// <summary>
        /// Current PresetPositionEntity objects for this camera. SolneDorDispose sets it to null,
        /// which is why the PresetPositions property checks for null.
        /// </summary>
        ArrayList presetPositions = new ArrayList();
        #endregion

        #region tPTZTimer
        /// <summary>
        /// Periodic 100 ms timer started by doTimedPTZ; each tick runs doPTZ until a pass has
        /// nothing left to send.
        /// </summary>
        TimerCallback tPTZTimerDelegate;
        MethodInvoker tPTZTimerTickInvoker;
        // Thread running timed PTZ move
        System.Threading.Timer tPTZTimer;
        /// <summary>
        /// Guards doTimedPTZ so only one PTZ timer runs at a time; cleared when a tick finds
        /// nothing to send or when locateEntity stops the timer.
        /// </summary>
        bool bPTZTimerStarted;
        #endregion
        /// <summary>
        /// Cleared in Init; openStream uses it to choose between BeginOpenVCSStream and
        /// BeginOpenContentStream.
        /// </summary>
        bool bVCSStreaming = false;
        #endregion

        /// <summary>
        /// The camera entity. gotEntityCallback replaces it when the entity changes, so ID, name
        /// and type are read from it afresh on each use.
        /// </summary>
        IEntity ent = null;
        /// <summary>
        /// Filled from the locate result and handed to the connection-info lookup; a failed locate
        /// resets them to an empty host and port -1.
        /// </summary>
        string entHost;
        int entPort;

        /// <summary>
        /// When set, every streaming rights check passes, getCamAuthorization reports bArchive true
        /// and every other right false, and later profile changes are ignored.
        /// </summary>
        bool bIgnoreUserRights = false;

        #region getEntMgrProxy
        /// <summary>
        /// Cached entity manager proxy behind getEntMgrProxy.
        /// </summary>
        SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy _entProxy = null;
        /// <summary>
        /// Reuses the cached proxy only while it exists and its State is Ready; otherwise it
        /// fetches a new one for the camera's InstallationID, so a dropped proxy is replaced on the
        /// next call. ent must be set before the first call.
        /// </summary>
        protected SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy getEntMgrProxy()
        {
            if ((_entProxy == null) || (_entProxy.State != ProxyState.Ready))
            {
                _entProxy = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
            }
            return _entProxy;
        }
        #endregion
        
        /// <summary>
        /// Created in Init from the table built by createCamStateTable; null before Init.
        /// </summary>
        protected StateMachine camSm;

        #region constructor, destructor
        /// <summary>
        /// Builds an engine around an Entity with ID -1. Unlike the entity constructor it creates
        /// no timers, SRPC error handler or change subscriptions.
        /// </summary>
        public CameraEngine() : base()
        {
            this.Name = "CameraEnginge";
            this.ent = new Entity(-1, "[Dummy]");
        }
        
        /// <summary>
        /// Creates the three timers stopped, hooks SRPC errors, and subscribes to auth, entity and
        /// profile changes for the camera's installation. The profile handler is called once
        /// directly so CamFps, CamClassifications and CamMpegStreamingMode hold profile values
        /// before Init; camSm is still null then, so its setParameter call posts nothing.
        /// </summary>
        public CameraEngine(IEntity ent)
        {
            this.Name = "CameraEnginge";
            this.ent = ent;

            onSrpcErrorHandler = new CameraService.OnSrpcErrorHandler(CameraEngine_OnSrpcError);
            this.OnSrpcError += onSrpcErrorHandler;

            reconnectTimerTickInvoker = new MethodInvoker(reconnectTimerTick);
            reconnectTimerDelegate = new TimerCallback(invokeReconnectTimerTick);
            reconnectTimer = new System.Threading.Timer(reconnectTimerDelegate, null, Timeout.Infinite, Timeout.Infinite);

            presetTimerTickInvoker = new MethodInvoker(presetTimerTick);
            presetTimerDelegate = new TimerCallback(invokePresetTimerTick);
            presetTimer = new System.Threading.Timer(presetTimerDelegate, null, Timeout.Infinite, Timeout.Infinite);

            tPTZTimerTickInvoker = new MethodInvoker(tPTZTimerTick);
            tPTZTimerDelegate = new TimerCallback(invoketPTZTimerTick);
            tPTZTimer = new System.Threading.Timer(tPTZTimerDelegate, null, Timeout.Infinite, Timeout.Infinite);
            bPTZTimerStarted = false;

            authChangedHandler = onAuthDataChanged;
            // The handlers are stored in fields so that SolneDorDispose can deregister the same
            // instances.
            CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).RegisterForAuthDataChanged(ent.ID, authChangedHandler);

            entityChangedHandler = onEntityChanged;
            getEntMgrProxy().RegisterForEntityChanged(ent.ID, entityChangedHandler);
            CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).OnProfileChanged += new EventHandler(cameraEngine_OnProfileChanged);
            cameraEngine_OnProfileChanged(this, EventArgs.Empty);

            // Only created here; gotPresetPositions registers it for each preset once the preset
            // list has been fetched.
            presetEntityChangedHandler = onPresetEntityChanged;
            
        }

        /// <summary>
        /// Takes effect at the next getCamAuthorization and the next streaming checks. Profile
        /// values the constructor already loaded stay in place, because later profile changes
        /// return early while the flag is set.
        /// </summary>
        public void SetIgnorUserRightsFlag()
        {
            bIgnoreUserRights = true;
        }

        /// <summary>
        /// Only logs and marks the engine ST_Invalid so pending callbacks and timer ticks return
        /// early; streams, subscriptions and timers are released in SolneDorDispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                log.Debug("Disposing Camera " + this.ent.Name + "[ID: " + this.ent.ID + "]");
                this.camState = States.ST_Invalid;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases in order: image stream handlers and stream, the SRPC error handler, entity and
        /// auth subscriptions, preset subscriptions, the profile subscription, then the three
        /// timers. Proxies come from the Try variants and each step is skipped when its proxy is
        /// absent. Any exception is logged and base.SolneDorDispose still runs.
        /// </summary>
        public override void SolneDorDispose()
        {
            if (this.ent == null)
            { 
                log.Debug("Disposing Camera");
            }
            else
            {
                log.Debug("Disposing Camera " + this.ent.Name + "[ID: " + this.ent.ID + "]");
            }

            // Set before anything is released so callbacks arriving during teardown see ST_Invalid
            // and stop; the setter only writes when camSm exists.
            this.camState = States.ST_Invalid;

            try
            {
                if (this.imageStream != null)
                {
                    // Handlers come off before Dispose so the stream cannot call back into an
                    // engine that is being torn down.
                    this.imageStream.OnNewImageStream -= this.OnNewImageStream;
                    this.imageStream.OnConnectionBroken -= this.OnConnectionBroken;
                    this.imageStream.Dispose();
                    this.imageStream = null;
                }

                this.OnSrpcError -= onSrpcErrorHandler;

                IEntityMgrProxy entMgrProxy = SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.TryGetIEntityMgrProxy(ent.InstallationID);
                IAuthMgrProxy authMgrProxy = SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.TryGetIAuthMgrProxy(ent.InstallationID);
                IEventMgrProxy eventMgrProxy = SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.TryGetIEventMgrProxy(ent.InstallationID);

                if ((this.entityChangedHandler != null) && (entMgrProxy != null))
                {
                    entMgrProxy.DeregisterForEntityChanged(ent.ID, this.entityChangedHandler);
                    // Nulling the field makes a second SolneDorDispose call skip this
                    // deregistration.
                    this.entityChangedHandler = null;
                }

                if ((this.authChangedHandler != null) && (authMgrProxy != null))
                {
                    authMgrProxy.DeregisterForAuthDataChanged(ent.ID, this.authChangedHandler);
                    this.authChangedHandler = null;
                }

                //unregister presetentity
                if (presetPositions != null && entMgrProxy != null)
                {
                    for (int i = 0; i < presetPositions.Count; i++)
                    {
                        long id = ((IEntity)presetPositions[i]).ID;
                        entMgrProxy.DeregisterForEntityChanged(id, presetEntityChangedHandler);
                    }

                    // With the list nulled, later PresetPositions reads log a warning and return
                    // an empty list.
                    presetPositions = null;
                }

                if (eventMgrProxy != null)
                {
                    // A new delegate on the same instance method and target compares equal, so
                    // this removes the handler added in the constructor.
                    eventMgrProxy.OnProfileChanged -= new EventHandler(cameraEngine_OnProfileChanged);
                }

                if (reconnectTimer != null)
                {
                    // Change(-1, -1) stops the timer before it is disposed; nulling the field
                    // makes setupWait and setupRandomWait skip arming it.
                    reconnectTimer.Change(-1, -1);
                    reconnectTimer.Dispose();
                    reconnectTimer = null;
                }

                if (presetTimer != null)
                {
                    presetTimer.Change(-1, -1);
                    presetTimer.Dispose();
                    presetTimer = null;
                }

                if (tPTZTimer != null)
                {
                    tPTZTimer.Change(-1, -1);
                    tPTZTimer.Dispose();
                    tPTZTimer = null;
                }

            }
            catch (Exception e)
            {
                log.Error("Error while Disposing Camera " + e.Message);
            }


            base.SolneDorDispose();
        }
        #endregion

        #region methods

        /// <summary>
        /// Initializes the camera service object
        /// </summary>
        /// <returns>error code</returns>
        public virtual Error Init(StreamType streamType)
        {
            // Init resets the base service, builds a fresh state machine, works out audio, rights
            // and presets, seeds requiredState with the Normal profile values and then posts
            // EV_Init, which the table maps to locateEntity. The returned value is camError as it
            // stands right after posting.
            this.streamType = streamType;
            this.Reset();

            // init statemachine for camera service 
            camSm = StateMachine.GetInstance(createCamStateTable());

            //start sample stream state machine engine
            camSm.State = (int)States.ST_Uninitialized;
            // EV_None has no table column; the first real event is EV_Init at the end of this
            // method.
            camSm.SmEvent = (int)SmEvents.EV_None;

            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            bVCSStreaming = false;

            if (this.ent is VideoSourceEntity)
            {
                VideoSourceEntity entie = this.ent as VideoSourceEntity;

                // The device definition belongs to the camera's parent device in the local admin
                // tree, not to the camera itself.
                EntityType parentType = entMgrProxy.GetLocalEntity(TreeType.Admin, this.ent.ID).Parent.Type;
                deviceDefinition = DEFINITIONS.GetDeviceDefinition(parentType);

                bWithAudio = deviceDefinition.CanAudio;
                if (bWithAudio)
                {
                    bool bWithAudioTemp = false;
                    if (entie.BaseProfileAudioEnabled)
                    {
                        bWithAudioTemp = true;
                    }

                    for (int i = 0; i < entie.VideoProfiles.Count; i++)
                    {
                        if (entie.VideoProfiles[i].AudioEnabled)
                        {
                            bWithAudioTemp = true;
                            break;
                        }
                    }

                    // Example: CanAudio true, base profile audio off and the second video profile
                    // with audio on gives true; a missing MpegAudio right then turns it back to
                    // false.
                    bWithAudio = bWithAudioTemp;

                    if(!CoreServiceHelper.GetIAuthMgrProxy(this.ent.InstallationID).HasRight(this.ent.ID, RightType.MpegAudio))
                        bWithAudio = false;
                    
                }
            }

            // Rights are read before EV_Init so the first doRequests pass already checks live and
            // archive against current values.
            getCamAuthorization();

            getPresetPositions();

            // Seeded from the Normal values; checkSpeed replaces them once alarm or selected
            // differs from what was last requested.
            requiredState.jpegSpeed = CamFps.Normal;
            requiredState.mpegSpeed = CamMpegStreamingMode.Normal;
            requiredState.VideoClassification = CamClassifications.Normal;

            // ---load--
            camSm.SmEvent = (int)SmEvents.EV_Init;

            if (this.camError == Error.OK)
            {
                log.Debug("Camera " + this.ent.Name + "[ID: " + this.ent.ID + "] loaded");
            }
            else
            {
                log.Error("Camera " + this.ent.Name + "[ID: " + this.ent.ID + "] not loaded: " + this.camError);
            }

            return this.camError;
        }

        protected override void Reset()
        {
            base.Reset();
        }
        #endregion
        // ------------
        #region state table methods
        MethodInvoker[,] createCamStateTable()
        {

            // rows start at ST_Uninitialized, columns start at EV_Init
            MethodInvoker[,] tab = new MethodInvoker[(int)States.ST_Running, (int)SmEvents.EV_EntityChanged];

            // 1. Get Host and Port
            //
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            // With ST_Running = 8 and EV_EntityChanged = 10 the table is 8 by 10: rows 0 to 7
            // stand for ST_Uninitialized to ST_Running and columns 0 to 9 for EV_Init to
            // EV_EntityChanged, hence every index subtracts 1. ST_Invalid and EV_None have no
            // slot. In every row EV_Init and EV_ReconnectTimout restart at locateEntity and
            // EV_EntityChanged runs getEntity.
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(invalidFct);
            // EV_SetParameter is ignored until a stream is open; the values wait in requiredState
            // and go out when ST_OpenStream receives EV_GotOpenStream and doRequests runs.
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(nullFct);
            // While the engine is still locating, a disconnect waits a purely random delay through
            // setupRandomWait; from ST_GetConnectionInfo on, setupWait adds a fixed 10000 ms.
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupRandomWait);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_Uninitialized - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            // 2. Retrieve additional connection information
            //
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            // The forward path: ST_LocateEntity with EV_GotLocation runs getConnectionInfo,
            // ST_GetConnectionInfo with EV_GotConnectionInfo runs getParent, ST_GetParent with
            // EV_GotParent runs openStream, and ST_OpenStream with EV_GotOpenStream runs
            // doRequests.
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(getConnectionInfo);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(nullFct);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupRandomWait);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_LocateEntity - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            // 3. Connection to cam service
            //
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            // Connection info has arrived; the next step looks up the parent device.
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(getParent);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(nullFct);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_GetConnectionInfo - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            //query parent for multistreaming state
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            // Parent looked up; the image stream is created and the content stream opened.
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(openStream);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(nullFct);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_GetParent - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            //connect content stream
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            // Stream opened; the first doRequests pass sends login, lock, parameters and streaming
            // state.
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(nullFct);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_OpenStream - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            //set content stream parameter
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            // From ST_SetStreamParams on, open-stream, parameter-done and setter events all run
            // doRequests, so any change to required state is sent by diff.
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_SetStreamParams - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);

            // ST_Stopped and ST_Running share the same row layout as ST_SetStreamParams.
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_Stopped - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);


            // Running row: the same routing as ST_Stopped, so parameter and streaming changes keep
            // flowing through doRequests while images arrive.
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_Init - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_GotLocation - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_GotConnectionInfo - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_GotParent - 1] =
              new MethodInvoker(invalidFct);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_GotOpenStream - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_GotSetParams - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_SetParameter - 1] =
              new MethodInvoker(doRequests);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_Disonnected - 1] =
              new MethodInvoker(setupWait);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_ReconnectTimout - 1] =
              new MethodInvoker(locateEntity);
            tab[(int)States.ST_Running - 1, (int)SmEvents.EV_EntityChanged - 1] =
              new MethodInvoker(getEntity);



            return tab;
        }

        //Stm2
        void locateEntity()
        {
            // Starts or restarts a connection attempt. A missing proxy or local entity posts
            // EV_Disonnected for a later retry; a disabled camera or parent makes the engine
            // ST_Invalid and reports an error instead of retrying. Otherwise it resets base and
            // local request state, stops the reconnect and PTZ timers, and asks the entity manager
            // to locate the serving host.
            this.bSendLogin = true;

            requestedState.jpegSpeed = -1;  // force set camera frame interval

            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            if (entMgrProxy == null)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            IEntity localEnt = entMgrProxy.GetLocalEntity(TreeType.Admin, this.ent.ID);

            if (localEnt == null)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            IEntity parent = localEnt.Parent;

            // parent comes from the local admin tree, while ent is the engine's own copy of the
            // camera entity.
            if (!ent.Enabled || !parent.Enabled)
            {
                // Writes camSm.State directly, so no OnNewState event is raised for this
                // transition.
                camSm.State = (int)States.ST_Invalid;
                Utilities.CallDelegate("[CameraEngine.locateEntity]",
                    OnError,
                    new object[] { this, new ErrorEventArgs(ErrorCode.SRPCResponseNotValid) });

                return;
            }

            this.Reset();
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgr = getEntMgrProxy();
            this.reconnectTimer.Change(-1, -1);
            // A fresh requestedState makes the next doRequests compare requiredState against a new
            // requested copy, so parameters, streaming and bandwidth are sent again on the new
            // connection.
            this.requestedState = new ServiceState(0);
            this.tPTZTimer.Change(-1, -1);
            this.bPTZTimerStarted = false;
            log.Debug("Stop PTZ Timer");
            this.requestedPTZState = new PTZState();
            this.requiredPTZState = new PTZState();
            this.requestedIrisFocusState = new IrisFocusState();
            this.requiredIrisFocusState = new IrisFocusState();

            // Backs off when the entity manager queue is at least two thirds full; with integer
            // math and QueueSize 100 the limit is 200 / 3 = 66. The posted EV_Disonnected
            // schedules a retry.
            if (entMgr.QueueFill >= (2 * entMgr.QueueSize / 3))
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                this.camError = new Error(ErrorCode.ClientLowSystemResources);
                return;
            }

            // Set before the asynchronous call so its callback runs against the ST_LocateEntity
            // row.
            this.camState = States.ST_LocateEntity;

            LocateServiceCallback cb = new LocateServiceCallback(gotLocateEntityCallback);
            entMgr.BeginLocateService(cb, ent.ID);

        }

        /// <summary>
        /// Result of BeginLocateService; returns without action once the engine is invalid.
        /// Socket-not-available and any other error both clear host and port, store the error and
        /// post EV_Disonnected; only the second case is logged.
        /// </summary>
        void gotLocateEntityCallback(Error error, string host, int port)
        {
            if (this.camState == States.ST_Invalid)
            {
                return;
            }

            if (error.Code == ErrorCode.SRPCSocketNotAvailable)
            {
                this.entHost = string.Empty;
                this.entPort = -1;

                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                this.camError = error;
                return;
            }

            if (error.Code != ErrorCode.OK)
            {
                log.Error("Entity " + this.ent.Name + "[ID: " + ent.ID + "] returned with error: " + error);

                this.entHost = string.Empty;
                this.entPort = -1;
                this.camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }


            // An entity that is neither a video source nor a video server subtype ends the chain
            // in ST_Invalid without a retry.
            if (!this.getEntMgrProxy().IsSubType(EntityType.VideoSource, this.ent.Type) && !this.getEntMgrProxy().IsSubType(EntityType.VideoServer, this.ent.Type))
            {
                log.Error("Entity " + this.ent.Name + "[ID: " + this.ent.ID + "] is not a Camera");

                this.camError = new Error(ErrorCode.CmInvalidEntityType);
                this.camState = States.ST_Invalid;
                return;
            }

            this.entHost = host;
            this.entPort = port;

            camSm.SmEvent = (int)SmEvents.EV_GotLocation;
        }

        // no event posted
        void getConnectionInfo()
        {
            // Asks SrpcConnectionInfo for the connection details of the located host and port;
            // gotConnectionInfoCallback continues the chain.
            log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] get connection info");

            camState = States.ST_GetConnectionInfo;

            GetConnectionInfoCallback cb = new GetConnectionInfoCallback(gotConnectionInfoCallback);
            SrpcConnectionInfo.BeginGetConnectionInfo(cb, ent.ID, entHost, entPort);
        }

        /// <summary>
        /// On success base.Init receives the connection info and the entity; openStream later reads
        /// host, port and the dispatcher header from info. A null info counts as a disconnect.
        /// </summary>
        void gotConnectionInfoCallback(ConnectionInfo info)
        {
            if (camState == States.ST_Invalid)
            {
                return;
            }


            if (info == null)
            {
                log.Error("Entity " + ent.Name + "[ID: " + ent.ID + "] got connection info error: info == null");

                //Try it again, no harm ...
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                this.camError = new Error(ErrorCode.SRPCNoConnectionInfo);
                return;
            }

            log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] got connection info");

            base.Init(info as SrpcConnectionInfo, ent);

            camSm.SmEvent = (int)SmEvents.EV_GotConnectionInfo;
        }

        /// <summary>
        /// Fetches the parent entity from the entity manager by the parent ID found in the local
        /// admin tree; gotParentCallback continues the chain.
        /// </summary>
        void getParent()
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            EntityType parentType = entMgrProxy.GetLocalEntity(TreeType.Admin, this.ent.ID).Parent.Type;

            log.Debug("Entity " + ent.Name + "[ID: " + ent.ID + "] get parent");

            camState = States.ST_GetParent;
            SolneDor.IVS.Globals.Action<Error, IEntity> cb = new SolneDor.IVS.Globals.Action<Error, IEntity>(gotParentCallback);
            entMgrProxy.BeginGetEntityByID(cb, entMgrProxy.GetLocalEntity(TreeType.Admin, this.ent.ID).Parent.ID);
        }

        /// <summary>
        /// Only a VideoServerEntity parent changes the bandwidth: requiredState.BandwidthLimit
        /// becomes the Limit of the first configured entry whose EntityID equals the server's REID,
        /// or -1 when none matches. checkImageStreaming sends it when it differs from the requested
        /// value. Exceptions are only logged, and then no next event is posted.
        /// </summary>
        void gotParentCallback(Error err, IEntity parent)
        {
            try
            {
                if (err != Error.OK)
                {
                    log.Info("gotParentCallback returned with error: " + err);
                    this.camError = err;
                    camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                    return;
                }

                if (parent == null)
                {
                    log.Error("gotParentCallback returned no error, nut parent == null");
                    this.camError = err;
                    camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                    return;
                }


                //try to obtain REID
                if (parent is VideoServerEntity)
                {
                    VideoServerEntity server = parent as VideoServerEntity;
                    requiredState.BandwidthLimit = -1;
                    foreach (AbsolutBandwidthLimit lim in Configuration.Conf.REBandwidthLimits)
                    {
                        if (lim.EntityID == server.REID)
                        {
                            requiredState.BandwidthLimit = lim.Limit;
                            break;
                        }
                    }
                }

                camSm.SmEvent = (int)SmEvents.EV_GotParent;
            }
            catch (Exception e)
            {
                log.Warn("gotParentCallback", e);
            }
        }

        // 1. create TcpImageStream to receive image strem
        void openStream()
        {
            // Builds a new image stream and asks the service to open the content stream. For
            // archive entities the original server and camera types are used, secondary streams
            // never use multicast, and TCP is chosen only when configured and multicast is off;
            // every other case goes over UDP.
            if (this.imageStream != null)
            {
                this.imageStream.OnNewImageStream -= this.OnNewImageStream;
                this.imageStream.OnConnectionBroken -= this.OnConnectionBroken;
                this.imageStream.Dispose();
                this.imageStream = null;
            }

            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            // get parent
            EntityType parentType = entMgrProxy.GetLocalEntity(TreeType.Admin, this.ent.ID).Parent.Type;

            EntityType camType = this.ent.Type;

            bool bConfigMode = false;
            if (entMgrProxy.IsConfigMode)
            {
                bConfigMode = true;
            }


            //Geoptimierter Modus aktivieren wenn erlaubt
            bool optimized = false;
            optimized = Configuration.Conf.UseOptimizedJPEGMode;
            VsMulticast multicast = new VsMulticast();

            bool changeImageRotation = false;
            if (this.ent is VideoSourceEntity)
            {
                VideoSourceEntity entie = this.ent as VideoSourceEntity;
                multicast = entie.Multicast;
                if (entie.Archive.IsArchive)
                {
                    parentType = entie.Archive.OriginalVideoServerType;
                    camType = entie.Archive.OriginalType;
                }

                // DirtyFlagOverride is handed to the stream as its changeImageRotation argument.
                changeImageRotation = entie.DirtyFlagOverride;
                if (streamType == StreamType.SecondaryStream)
                {
                    multicast.Enabled = false;
                }
            }

            string streamingProtocolString = Configuration.Conf.StreamingProtocol.ToString();
            if (Configuration.Conf.StreamingProtocol == StreamingProtocolType.TCP &&
                                    !multicast.Enabled) // dont use tcp on multicast streams
            {


                this.imageStream = TcpImageStream.GetInstance(IsConfigMode: bConfigMode, UseOptimizedJPEGMode: optimized);
                streamingProtocolString = StreamingProtocolType.TCP.ToString();

                sessionID = CoreServiceHelper.NextID(Ent.InstallationID);
            }
            else
            {
                
                this.imageStream = UdpImageStream.GetInstance(IsConfigMode: bConfigMode, UseOptimizedJPEGMode: optimized);
                streamingProtocolString = StreamingProtocolType.UDP.ToString();

                UdpImageStream udpImageStream = (UdpImageStream) imageStream  ;

                // Draws IDs until the UDP stream accepts one for this multicast setting, so
                // several draws per connection are possible.
                do{
                    sessionID = CoreServiceHelper.NextID(Ent.InstallationID);
                }while (!udpImageStream.IsSessionIDValid ((ulong) sessionID, multicast));
            }


            // The dispatcher header is built from the connection info for this entity, the
            // content-stream protocol, the session and the client ID, then handed to the stream
            // together with host and port from info.
            bool succ = this.imageStream.Init(parentType, camType, this.streamType, (ulong)sessionID, info.getDispatcherHeaderBytes(ent.ID, ConnectionProtcol.ContentStream, sessionID, Configuration.Conf.GetClientID(this.ent.InstallationID)),  this.ent.InstallationID,this.ent.ID, this.info.Host, this.info.Port, multicast, changeImageRotation);

            
            // A failed stream setup is treated as a disconnect and retried through the reconnect
            // timer.
            if (!succ)
            {
                log.Error("imageStream.Init returned with error");

                this.camError = new Error(ErrorCode.ClientCreateSRPC);
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            // Handlers are attached only after Init succeeded, so a failed stream never raises
            // images here.
            if (this.imageStream != null)
            {
                this.imageStream.OnNewImageStream += this.OnNewImageStream;
                this.imageStream.OnConnectionBroken += this.OnConnectionBroken;
            }

            // Both branches move to ST_OpenStream before the request so the callback's event lands
            // in that row.
            if (!bVCSStreaming)
            {
                log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] do open content stream");

                camState = States.ST_OpenStream;
                OpenContentStreamCallback cb = new OpenContentStreamCallback(gotOpenContentStreamCallback);
                BeginOpenContentStream(cb, this.streamType, Configuration.Conf.StreamingPort, Configuration.Conf.GetClientID(ent.InstallationID), sessionID, streamingProtocolString);
            }
            else
            {
                log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] do open VCS stream");

                camState = States.ST_OpenStream;
                OpenVCSStreamCallback cb = new OpenVCSStreamCallback(gotOpenVCSStreamCallback);
                BeginOpenVCSStream(cb, this.streamType, Configuration.Conf.StreamingPort, sessionID);
            }
        }

  
        /// <summary>
        /// On success the engine goes to ST_Stopped and hands the multicast hosts and ports to
        /// OnNewImage as a VCSOpenContentStream payload, with the entity's streaming mode or
        /// image/jpeg for entities that are not video sources. A closed connection on a secondary
        /// stream ends in ST_Invalid with no retry; every other failure reconnects.
        /// </summary>
        void gotOpenVCSStreamCallback(Error error, string sMulticastHost, int nVideoPort, string sMulticastHostIFrame, int nVideoPortIFrame)
        {
            switch (error.Code)
            {
                case ErrorCode.OK:
                    {
                        log.Debug("Entity " + this.ent.Name + "[ID: " + this.ent.ID + "] VCS stream opened");

                        camState = States.ST_Stopped;
                        this.camError = Error.OK;

                        if (this.OnNewImage != null)
                        {
                            string StreamingMode;
                            if (this.ent is VideoSourceEntity)
                            {
                                VideoSourceEntity entie = this.ent as VideoSourceEntity;
                                StreamingMode = entie.StreamingMode;
                            }
                            else
                            {
                                StreamingMode = "image/jpeg";
                            }


                            VCSOpenContentStream vcsStream = new VCSOpenContentStream(this.entHost,
                                                                                        sMulticastHost,
                                                                                        nVideoPort,
                                                                                        StreamingMode,
                                                                                        sMulticastHostIFrame,
                                                                                        nVideoPortIFrame);

                            this.OnNewImage(this, new NewImageEventArgs(vcsStream, Constants.DateTime2UnixTime(DateTime.Now), MessageType.SRPC_VCS_OPEN_CONTENT_STREAM, Error.OK));
                        }

                        // ST_Stopped with EV_GotOpenStream runs doRequests.
                        camSm.SmEvent = (int)SmEvents.EV_GotOpenStream;
                        break;
                    }

                case ErrorCode.SRPCConnectionClosed:
                    {

                        if (streamType == StreamType.SecondaryStream)
                        {
                            log.Error("OpenVCSStream returned SRPCConnectionClosed because the are no data");
                            this.camState = States.ST_Invalid;
                        }
                        else
                        {
                            log.Error("OpenVCSStream returned with error: " + error);

                            this.camError = error;
                            camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                        }
                        break;

                    }

                default:
                    {

                        log.Error("OpenVCSStream returned with error: " + error);

                        this.camError = error;
                        camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                        break;
                    }
            }
        }

        /// <summary>
        /// On success the engine moves to ST_SetStreamParams before posting EV_GotOpenStream; that
        /// row runs doRequests, which sends login, locking, stream parameters and streaming state.
        /// </summary>
        void gotOpenContentStreamCallback(Error error)
        {
            switch (error.Code)
            {
                case ErrorCode.OK:
                    {
                        log.Debug("Entity " + this.ent.Name + "[ID: " + this.ent.ID + "] content stream opened");

                        this.camState = States.ST_SetStreamParams;
                        camSm.SmEvent = (int)SmEvents.EV_GotOpenStream;
                        break;
                    }

                case ErrorCode.SRPCConnectionClosed:
                    {
                        // A closed connection on a secondary stream is final: ST_Invalid, no
                        // camError and no reconnect. On other streams it reconnects.
                        if (streamType == StreamType.SecondaryStream)
                        {
                            log.Error("OpenContentStream returned SRPCConnectionClosed because there is no data");
                            this.camState = States.ST_Invalid;
                        }
                        else
                        {
                            log.Error("OpenContentStream returned with error: " + error);

                            this.camError = error;
                            camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                        }
                        break;
                    }
                default:
                    {
                        log.Error("OpenContentStream returned with error: " + error);

                        this.camError = error;
                        camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                        break;
                    }
            }
        }

        // 2. set stream parameter
        void setStreamParams()
        {
            // Sends requiredState's jpegSpeed, MPEG mode as its enum name, audio flag and
            // classification in one BeginSetStreamParameter request.
            log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] set stream parameter");

            camState = States.ST_SetStreamParams;
            SetStreamParameterCallback cb = new SetStreamParameterCallback(gotSetStreamParameterCallback);
            BeginSetStreamParameter(cb, requiredState.jpegSpeed, requiredState.mpegSpeed.ToString(), requiredState.bSendAudio, requiredState.VideoClassification);
        }

        /// <summary>
        /// Shared with checkSpeed. Success moves to ST_Stopped and posts EV_GotSetParams, which
        /// runs doRequests again; failure stores the error and reconnects.
        /// </summary>
        void gotSetStreamParameterCallback(Error error)
        {
            if (error.Code == ErrorCode.OK)
            {
                log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] set stream parameter done");

                this.camState = States.ST_Stopped;
                camSm.SmEvent = (int)SmEvents.EV_GotSetParams;
            }
            else
            {
                log.Error("SetStreamParams returned with error: " + error);

                this.camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
        }

        /// <summary>
        /// One pass of the diff loop, run from the table for open-stream, parameter-done and setter
        /// events. It does nothing while WeAreVeryBusy is set, and a later event reruns it. The
        /// order is login, lock, stream parameters, streaming, then frame stepping, which runs only
        /// while Connected.
        /// </summary>
        public void doRequests()
        {
            if (this.WeAreVeryBusy)
            {
                return;
            }

            checkLogin();

            checkLocking();

            checkSpeed();

            checkImageStreaming();

            if (this.Connected)
            {
                checkImageStepping();
            }
        }

        /// <summary>
        /// Sends one login per connection attempt. The user starts as the configured user with ID
        /// -1, is replaced by the auth proxy's UserInfo name and ID when present, and by the Active
        /// Directory user name with ID -1 when one is set. A failed login posts EV_Disonnected
        /// through gotDoRequestsResult.
        /// </summary>
        private void checkLogin()
        {
            if (this.bSendLogin)
            {
                this.bSendLogin = false;
                string user = Configuration.Conf.User;
                long clientId = Configuration.Conf.GetClientID(ent.InstallationID);
                long userId = -1;

                UserInfo userInfo = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).UserInfo;
                if (userInfo != null)
                {
                    user = userInfo.Name;
                    userId = userInfo.ID;

                }
                string Username = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).ActiveDirectoryUsername;
                if (!string.IsNullOrEmpty(Username))
                {
                    user = Username;
                    userId = -1;
                }

                BeginLogin(gotDoRequestsResult, user, clientId, userId);
            }
        }

        private void checkLocking()
        {
            // Lock wins when both flags are set; the unlock flag stays set and goes out on the
            // next pass.
            if (this.requiredLockState.sendLock)
            {
                log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] Lock");

                this.requiredLockState.sendLock = false;
                LockCallback cb = new LockCallback(localLockCallback);
                BeginLock(cb, requiredLockState.lockTimeout);

            }
            else if (this.requiredLockState.sendUnlock)
            {
                log.Debug("Entity " + this.ent.Name + "[ID: " + ent.ID + "] Unlock");

                this.requiredLockState.sendUnlock = false;
                UnlockCallback cb = new UnlockCallback(localUnlockCallback);
                BeginUnlock(cb);
            }
        }

        // 2. Set speed
        public void checkSpeed()
        {
            // Works in two steps: a change of alarm or selected recomputes classification, speed
            // and MPEG mode for the new mode, then any difference in those or the audio flag sends
            // one BeginSetStreamParameter. Example: alarm and selected with CamFps.Alarm 200 and
            // CamFps.Selected 500 gives jpegSpeed 500.
            if (bWithAudio)
            {
                // With audio available, audio is sent only while the camera is selected.
                if (this.requiredState.bSelected)
                {
                    this.requiredState.bSendAudio = true;
                }
                if (!this.requiredState.bSelected)
                {
                    requiredState.bSendAudio = false;
                }
            }

            // The mode recomputation runs only when alarm or selected changed, so values written
            // straight into requiredState by Init or SetCamFPSforService stay until the next mode
            // change.
            if ((this.requiredState.bAlarm != this.requestedState.bAlarm)
                        || (this.requiredState.bSelected != this.requestedState.bSelected))
            {

                requestedState.bAlarm = requiredState.bAlarm;
                requestedState.bSelected = requiredState.bSelected;


                // user ALARM overrides USER SELECTED, use max of both values
                if (requiredState.bAlarm && requiredState.bSelected)
                {
                    // In the combined case classification follows the Alarm value while speed
                    // takes the maximum.
                    requiredState.VideoClassification = CamClassifications.Alarm;
                    requiredState.jpegSpeed = System.Math.Max(this.CamFps.Alarm, this.CamFps.Selected);
                    if ((CamMpegStreamingMode.Alarm == StreamingMode.NoStreaming) || (CamMpegStreamingMode.Selected == StreamingMode.NoStreaming))
                    {
                        requiredState.mpegSpeed = StreamingMode.NoStreaming;
                    }
                    else
                    {
                        requiredState.mpegSpeed = StreamingMode.Full;
                    }
                }
                else if (requiredState.bAlarm)
                {
                    requiredState.VideoClassification = CamClassifications.Alarm;
                    requiredState.jpegSpeed = CamFps.Alarm;
                    requiredState.mpegSpeed = CamMpegStreamingMode.Alarm;
                }
                else if (requiredState.bSelected)
                {
                    requiredState.VideoClassification = CamClassifications.Selected;
                    requiredState.jpegSpeed = CamFps.Selected;
                    requiredState.mpegSpeed = CamMpegStreamingMode.Selected;
                }
                else
                {
                    requiredState.VideoClassification = CamClassifications.Normal;
                    requiredState.jpegSpeed = CamFps.Normal;
                    requiredState.mpegSpeed = CamMpegStreamingMode.Normal;
                }
            }

            if ((this.requiredState.VideoClassification != this.requestedState.VideoClassification)
                        || (this.requiredState.jpegSpeed != this.requestedState.jpegSpeed)
                        || (this.requiredState.mpegSpeed != this.requestedState.mpegSpeed)
                        || (requiredState.bSendAudio != requestedState.bSendAudio))
            {
                // Copied before sending so later passes do not resend the same values while the
                // request is in flight.
                this.requestedState.jpegSpeed = this.requiredState.jpegSpeed;
                this.requestedState.mpegSpeed = this.requiredState.mpegSpeed;
                this.requestedState.bSendAudio = requiredState.bSendAudio;
                this.requestedState.VideoClassification = this.requiredState.VideoClassification;

                SetStreamParameterCallback cb = new SetStreamParameterCallback(gotSetStreamParameterCallback);
                BeginSetStreamParameter(cb, requestedState.jpegSpeed, requestedState.mpegSpeed.ToString(), requestedState.bSendAudio, requestedState.VideoClassification);
            }
        }

        // 3. Set streaming type
        private void checkImageStreaming()
        {
            //Set Bandwidth   IVS_CAM_SetBandwidthLimit
            if (requiredState.BandwidthLimit != requestedState.BandwidthLimit)
            {
                // Bandwidth is sent whenever it differs from the requested value, before any
                // rights check; the -1 from gotParentCallback is sent like any other value. A
                // failure posts EV_Disonnected.
                log.Info("new Bandwidth for '" + this.ent.Name.ToString() + "': " + requiredState.BandwidthLimit.ToString());

                requestedState.BandwidthLimit = requiredState.BandwidthLimit;
                BeginSetBandwidthLimit(gotDoRequestsResult, requiredState.BandwidthLimit);
            }

            // Live and archive are handled separately. With the right or the ignore flag the
            // stream is started or stopped by diff; without it OnError reports EntityAccessDenied
            // and any live stream still requested is stopped.
            if (accessRights.bLive || bIgnoreUserRights)
            {


                // if required state equals LIVE but actual state is not LIVE
                // then try to switch to LIVE stream
                if (this.requiredState.bLiveStreaming && !this.requestedState.bLiveStreaming)
                {
                    // Returning here also skips the archive checks below; the next doRequests pass
                    // retries once the state is ST_Stopped or ST_Running.
                    if ((this.camState != States.ST_Stopped) && (this.camState != States.ST_Running))
                    {
                        return; // not yet ready
                    }

                    // throw out existing jpeg, to wait until first fullframe is decoded
                    // new sequence starts
                    this.requestedState.bLiveStreaming = true;
                    // Starting live cancels archive in the requested copy, so a later archive
                    // request is seen as new.
                    this.requestedState.bArchiveStreaming = false;
                    if (this.imageStream != null)
                    {
                        this.imageStream.WaitForNextFullFrame = true;
                    }

                    StartLiveStreamingCallback cb = new StartLiveStreamingCallback(gotStartLiveStreamingCallback);
                    BeginStartLiveStreaming(cb);
                    if (this.imageStream != null)
                    {
                        // Receiving is switched on right after the request goes out rather than in
                        // gotStartLiveStreamingCallback.
                        this.imageStream.Running = true;   // start receiving a new image stream
                    }
                }
                else if (!this.requiredState.bLiveStreaming && this.requestedState.bLiveStreaming)
                {
                    this.requestedState.bLiveStreaming = false;
                    StopStreamingCallback cb = new StopStreamingCallback(gotStopStreamingCallback);
                    BeginStopStreaming(cb);
                    imageStream.ClearQueue();
                    if (this.imageStream != null)
                    {
                        this.imageStream.Running = false;   // stop image receiving
                    }
                }

            }
            else
            {
                // requiredState.bLiveStreaming is left set here, so OnError fires again on every
                // pass while live stays required without the right.
                if (requiredState.bLiveStreaming && OnError != null)
                {
                    OnError(this, new ErrorEventArgs(new Error(ErrorCode.EntityAccessDenied)));
                }

                if (this.requestedState.bLiveStreaming)
                {
                    this.requestedState.bLiveStreaming = false;
                    StopStreamingCallback cb = new StopStreamingCallback(gotStopStreamingCallback);
                    BeginStopStreaming(cb);
                    imageStream.ClearQueue();
                }

            }


            if (accessRights.bArchive || bIgnoreUserRights)
            {

                // if required state equals ARCHIVE but actual state is not ARCHIVE
                // then try to switch to ARCHIVE stream
                if (this.requiredState.bArchiveStreaming && !this.requestedState.bArchiveStreaming)
                {
                    // Starting archive playback cancels live in the requested copy and records the
                    // position that was sent.
                    this.requestedState.bArchiveStreaming = true;
                    this.requestedState.bLiveStreaming = false;
                    this.requestedState.lPosition = this.requiredState.lPosition;

                    // throw out existing jpeg, to wait until first fullframe is decoded
                    // new sequence starts
                    if (this.imageStream != null)
                    {
                        this.imageStream.WaitForNextFullFrame = true;
                    }

                    StartStreamingCallback cb = new StartStreamingCallback(gotStartStreamingCallback);
                    BeginStartStreaming(cb, this.requiredState.lPosition);


                }
                else if (this.requiredState.bArchiveStreaming && this.requestedState.bArchiveStreaming &&
                         (this.requiredState.lPosition != this.requestedState.lPosition))
                {
                    // A new position while archive playback runs restarts streaming from that
                    // position without stopping first.
                    this.requestedState.lPosition = this.requiredState.lPosition;

                    // throw out existing jpeg, to wait until first fullframe is decoded
                    // new sequence starts
                    if (this.imageStream != null)
                    {
                        this.imageStream.WaitForNextFullFrame = true;
                    }

                    StartStreamingCallback cb = new StartStreamingCallback(gotStartStreamingCallback);
                    BeginStartStreaming(cb, this.requiredState.lPosition);
                }
                else if (!this.requiredState.bArchiveStreaming && this.requestedState.bArchiveStreaming)
                {
                    this.requestedState.bArchiveStreaming = false;
                    StopStreamingCallback cb = new StopStreamingCallback(gotStopStreamingCallback);
                    BeginStopStreaming(cb);
                    imageStream.ClearQueue();
                }
                else if (this.requiredState.bJump && !this.requestedState.bJump)
                {
                    // A jump is only considered when none of the start, reposition or stop cases
                    // applied in this pass; bJump stays set in the requested copy until
                    // gotJumpInStreamCallback clears both copies.
                    this.requestedState.lJumpPosition = this.requiredState.lJumpPosition;
                    this.requestedState.bJump = true;
                    JumpInStreamCallback cb = new JumpInStreamCallback(gotJumpInStreamCallback);
                    BeginJumpInStream(cb, this.requiredState.lJumpPosition);
                }
            }
            else
            {
                if (requiredState.bArchiveStreaming)
                {
                    // Unlike live, archive without the right clears the required flag, so the
                    // access error is raised once per request.
                    requiredState.bArchiveStreaming = false;
                    if (OnError != null)
                    {
                        OnError(this, new ErrorEventArgs(new Error(ErrorCode.EntityAccessDenied)));
                    }
                }

                if (this.requestedState.bArchiveStreaming)
                {
                    this.requestedState.bArchiveStreaming = false;

                    StopStreamingCallback cb = new StopStreamingCallback(gotStopStreamingCallback);
                    BeginStopStreaming(cb);
                    imageStream.ClearQueue();
                }

                if (this.requestedState.bJump)
                {
                    // Only the requested jump flag is dropped; a required jump stays pending until
                    // the right is granted.
                    this.requestedState.bJump = false;
                }
                
            }
        }

        private void checkImageStepping()
        {

            // Sends a read-frame request whenever position or goto mode differs. Without the
            // archive right the required values are rolled back to the requested ones and
            // EntityAccessDenied is reported once per attempted change.
            if (accessRights.bArchive || bIgnoreUserRights)
            {

                if ((this.requiredState.readFramePosition != this.requestedState.readFramePosition)
                       || (this.requiredState.gotoMode != this.requestedState.gotoMode))
                {
                    this.requestedState.gotoMode = this.requiredState.gotoMode;
                    this.requestedState.readFramePosition = this.requiredState.readFramePosition;

                    ReadFrameCallback cb = new ReadFrameCallback(gotReadFrameCallback);
                    BeginReadFrame(cb, this.requiredState.gotoMode, this.requiredState.readFramePosition);
                }

            }

            else
            {
                if (requestedState.readFramePosition != requiredState.readFramePosition)
                {
                    this.requiredState.readFramePosition = this.requestedState.readFramePosition;
                    this.requiredState.gotoMode = this.requestedState.gotoMode;

                    if (OnError != null)
                    {
                        OnError(this, new ErrorEventArgs(new Error(ErrorCode.EntityAccessDenied)));
                    }
                }
            }
        }

        /// <summary>
        /// Shared result handler for login and bandwidth requests; success needs no action, failure
        /// stores the error and reconnects.
        /// </summary>
        void gotDoRequestsResult(Error error)
        {
            if (error.Code != ErrorCode.OK)
            {
                log.Error("doRequests returned with error: " + error);


                this.camError = error;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
        }

        /// <summary>
        /// Assigning camError raises OnError even for OK. On success actState records live playback
        /// and the engine enters ST_Running.
        /// </summary>
        void gotStartLiveStreamingCallback(Error error)
        {
            this.camError = error;

            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            this.actState.bLiveStreaming = true;
            this.actState.bArchiveStreaming = false;

            this.camState = States.ST_Running;
        }

        void gotStartStreamingCallback(Error error)
        {
            // Does not assign camError, so archive starts raise no OnError here. On success
            // actState records archive playback and the engine enters ST_Running.
            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            this.actState.bLiveStreaming = false;
            this.actState.bArchiveStreaming = true;

            this.camState = States.ST_Running;
        }

        void gotStopStreamingCallback(Error error)
        {
            // Used for live and archive stops alike; success clears both actual flags and returns
            // to ST_Stopped.
            this.camError = error;

            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }


            this.actState.bLiveStreaming = false;
            this.actState.bArchiveStreaming = false;

            this.camState = States.ST_Stopped;

        }

        void gotJumpInStreamCallback(Error error)
        {
            // Success clears both bJump flags so a new jump can be required.
            this.camError = error;

            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            this.requiredState.bJump = false;
            this.requestedState.bJump = false;
        }

        void gotReadFrameCallback(Error error)
        {
            // On success actState records the goto mode and frame position that were requested.
            this.camError = error;

            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            this.actState.gotoMode = this.requestedState.gotoMode;
            this.actState.readFramePosition = this.requestedState.readFramePosition;
        }

        // ignore if error occurred, we are just a lockholder
        void localLockCallback(Error error)
        {
            // locking and unlocking are independend from each other: we are always requesting (un)locking

            if (error != Error.OK)
            {
                // A failed lock is logged and posts EV_Disonnected, which reconnects.
                log.Error("Lock returned with error: " + error);
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
        }

        void localUnlockCallback(Error error)
        {
            if (error != Error.OK)
            {
                // A failed unlock is handled the same way as a failed lock.
                log.Error("Unlock returned with error: " + error);
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
        }

        void setupWait()
        {
            // Drops the machine back to ST_Uninitialized and arms the reconnect timer once for
            // 10000 ms plus half of ReconnectRandom.RangeNumber; with RangeNumber 4000 the wait is
            // 12000 ms. The tick posts EV_ReconnectTimout, which runs locateEntity from the
            // ST_Uninitialized row. After disposal the state is still reset but no timer is armed.
            camSm.State = (int)States.ST_Uninitialized;

            if (disposing || IsDisposed || reconnectTimer == null)
            {
                return;
            }

            this.reconnectTimer.Change(10000 + ReconnectRandom.RangeNumber / 2, -1);
        }

        void setupRandomWait()
        {
            // Like setupWait without the fixed 10000 ms: the wait is RangeNumber ms alone. Used
            // while the engine is still locating the entity.
            camSm.State = (int)States.ST_Uninitialized;
            if (disposing || IsDisposed || reconnectTimer == null)
            {
                return;
            }

            this.reconnectTimer.Change(ReconnectRandom.RangeNumber, -1);
        }

        /// <summary>
        /// Empty handler for table slots where the event is accepted and ignored.
        /// </summary>
        void nullFct()
        {
        }

        /// <summary>
        /// Table slot for events that should not arrive in the current state; it only logs state
        /// and event.
        /// </summary>
        void invalidFct()
        {
            log.Error("invalid state machine function: state: " + this.camState + " Event: " + camSm.SmEvent);
        }

        /// <summary>
        /// Re-reads the camera entity; gotEntityCallback posts EV_Init so the whole connection
        /// chain runs again with the new data.
        /// </summary>
        void getEntity()
        {
            getEntMgrProxy().BeginGetEntityByID(new SolneDor.IVS.Globals.Action<Error, IEntity>(this.gotEntityCallback), this.ent.ID);
        }

        /// <summary>
        /// A failed read reconnects; a null entity with OK leaves the engine without a next event.
        /// </summary>
        void gotEntityCallback(Error err, IEntity ent)
        {
            if (err != Error.OK)
            {
                log.Error("Entity " + this.ent.Name + "[ID: " + this.ent.ID + "] returned with error: " + err);
                this.camError = err;
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
                return;
            }

            if (ent != null)
            {
                // The parameter ent shadows the field, and the field is replaced here before the
                // restart.
                this.ent = ent;
                this.camSm.SmEvent = (int)SmEvents.EV_Init;

                //notify user
                if (OnEntityChanged != null)
                {
                    OnEntityChanged(this, new IVSEventArgs(ent.ID, EventType.EntityChanged, 0, 0, DateTime.Now));
                }
            }
        }


        /// <summary>
        /// Copies the Normal, Selected and Alarm values for classification, speed and MPEG mode
        /// from the profile and posts EV_SetParameter. The new per-mode values reach requiredState
        /// only when checkSpeed next sees alarm or selected change.
        /// </summary>
        private void cameraEngine_OnProfileChanged(object sender, System.EventArgs eventArgs)
        {
            Profile profile = CoreServiceHelper.GetIEventMgrProxy(ent.InstallationID).Profile;

            if (profile == null)
            {
                return;
            }

            if (bIgnoreUserRights)
            {
                return;
            }

            CamClassifications.Normal = profile.VideoClassificationNormal;
            CamClassifications.Selected = profile.VideoClassificationSelected;
            CamClassifications.Alarm = profile.VideoClassificationAlarm;

            CamFps.Normal = profile.FpsNormal;
            CamFps.Selected = profile.FpsSelected;
            CamFps.Alarm = profile.FpsAlarm;

            CamMpegStreamingMode.Normal = profile.StreamingModeNormal;
            CamMpegStreamingMode.Selected = profile.StreamingModeSelected;
            CamMpegStreamingMode.Alarm = profile.StreamingModeAlarm;

            setParameter();
        }

        private void setParameter()
        {
            // Rows up to ST_GetParent ignore EV_SetParameter; later rows run doRequests.
            if (camSm != null)
            {
                camSm.SmEvent = (int)SmEvents.EV_SetParameter;
            }
        }
        private void CameraEngine_OnSrpcError(object sender, ErrorEventArgs errorEventArgs)
        {
            // Any SRPC error raised by the base service ends in a reconnect.
            log.Error(this.ent.Name + ": SRPC Error: " + errorEventArgs.Result);

            this.camError = errorEventArgs.Result;
            this.camSm.SmEvent = (int)SmEvents.EV_Disonnected;
        }

        /// <summary>
        /// Runs on a pool thread. After disposal or in ST_Invalid the tick is dropped; otherwise
        /// reconnectTimerTick runs, through Utilities.BeginInvoke when Utilities.InvokeRequired
        /// says so. Exceptions are logged.
        /// </summary>
        void invokeReconnectTimerTick(object state)
        {
            if (IsDisposed || disposing)
            {
                return;
            }


            if (this.camState == States.ST_Invalid)
            {
                return;
            }


            try
            {
                if (Utilities.InvokeRequired)
                {
                    Utilities.BeginInvoke(this.reconnectTimerTickInvoker);
                }
                else
                {
                    this.reconnectTimerTickInvoker();
                }
            }
            catch (Exception exc)
            {
                log.Error(this.ent.Name + ": invoke ReconnectTimerTick failed with exeption: " + exc.Message);
            }
        }


        /// <summary>
        /// Stops the one-shot timer explicitly before posting the event, so it cannot fire again
        /// until setupWait or setupRandomWait arms it.
        /// </summary>
        void reconnectTimerTick()
        {
            if (reconnectTimer != null)
            {
                reconnectTimer.Change(-1, -1);
            }

            if (camSm != null)
            {

                camSm.SmEvent = (int)SmEvents.EV_ReconnectTimout;
            }
        }

        /// <summary>
        /// Forwards images from imageStream to OnNewImage, dropping them while live or archive
        /// playback is required but the right is missing. Images are rotated here only when the
        /// device cannot rotate JPEG itself, the frame is a JPEG I-frame and the entity asks for
        /// rotation. Exceptions from rotation or subscribers are logged, not rethrown.
        /// </summary>
        private void OnNewImageStream(object sender, NewImageEventArgs newImageEventArgs)
        {
            /* Capbility */
            if (requiredState.bLiveStreaming && !accessRights.bLive && !bIgnoreUserRights)
            {
                return;
            }

            /* Capbility */
            if (requiredState.bArchiveStreaming && !accessRights.bArchive && !bIgnoreUserRights)
            {
                return;
            }

            if (this.OnNewImage != null)
            {
                try
                {
                    lastImageTimeStamp = newImageEventArgs.TimeStamp;
                    if (newImageEventArgs.Result == Error.OK)
                    {
                        if (this.ent is VideoSourceEntity)
                        {
                            VideoSourceEntity entie = (this.ent as VideoSourceEntity);
                            if (entie.ImageRotation != 0 && !deviceDefinition.CanRotateJPEGImage && newImageEventArgs.FrameType == MessageType.SRPC_IFRAME_JPG_SVR)
                            {
                                Bitmap image = newImageEventArgs.ImageData as Bitmap;
                                // The values 90000, 180000 and 270000 select 90, 180 and 270
                                // degree turns; any other non-zero value passes unrotated.
                                // RotateFlip changes the bitmap in place.
                                if (entie.ImageRotation == 90000)
                                {
                                    image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                }
                                else if (entie.ImageRotation == 180000)
                                {
                                    image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                }
                                else if (entie.ImageRotation == 270000)
                                {
                                    image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                }

                            }
                        }
                    }

                    this.OnNewImage(this, newImageEventArgs);
                }
                catch (Exception e)
                {
                    log.Warn("CameraEngine:OnNewImageStream exception: " + e.Message);
                    log.Warn(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Clears actState and posts EV_SetParameter. After a successful reconnect the requested
        /// live and archive flags are cleared so checkImageStreaming restarts whatever is still
        /// required; subscribers get ClientContentStreamTCPConnectionBroken when the link stays
        /// down and OK after a reconnect.
        /// </summary>
        private void OnConnectionBroken(object sender, ConnectionBrokenEventArgs connectionBrokenEventArgs)
        {
            this.actState.bLiveStreaming = false;
            this.actState.bArchiveStreaming = false;
            this.camSm.SmEvent = (int)SmEvents.EV_SetParameter;

            if (connectionBrokenEventArgs.ReconnectSuccessfull)
            {
                this.requestedState.bLiveStreaming = false;
                this.requestedState.bArchiveStreaming = false;
                log.Debug("Reconnect Successfull");
                checkImageStreaming();
            }
            else
            {
                log.Debug("Connection broken");
            }

            if (OnError != null && !connectionBrokenEventArgs.ReconnectSuccessfull)
            {
                OnError(sender, new ErrorEventArgs(new Error(ErrorCode.ClientContentStreamTCPConnectionBroken)));
            }
            else if (OnError != null && connectionBrokenEventArgs.ReconnectSuccessfull)
            {
                OnError(sender, new ErrorEventArgs(new Error(ErrorCode.OK)));
            }
        }

        /// <summary>
        /// Ignores changes for other entities. Refreshes the rights, passes them to OnAuthChanged
        /// subscribers and posts EV_SetParameter so the streaming checks apply them.
        /// </summary>
        void onAuthDataChanged(object sender, AuthDataChangedEventArgs authEvent)
        {
            if (authEvent.EntityID != ent.ID)
            {
                return;
            }

            getCamAuthorization();

            if (this.OnAuthChanged != null)
            {
                OnAuthChanged(this, new AuthChangedEventArgs(accessRights));
            }

            camSm.SmEvent = (int)SmEvents.EV_SetParameter;
        }

        /// <summary>
        /// Moves are ignored. Events for this camera lift an ST_Invalid machine back to
        /// ST_Uninitialized and post EV_EntityChanged, whose handler re-reads the entity and
        /// restarts the chain. Events for other IDs refresh preset positions.
        /// </summary>
        private void onEntityChanged(IVSEventArgs ivsEvent)
        {
            if (ivsEvent.Type == SolneDor.IVS.EventType.EntityMoved)
            {
                return;
            }


            if (ivsEvent.SourceID == ent.ID)
            {

                if (this.camSm.State == (int)States.ST_Invalid)
                {
                    this.camSm.State = (int)States.ST_Uninitialized;
                }

                switch (ivsEvent.Type)
                {
                    case EventType.EntityChanged:
                        {
                            camSm.SmEvent = (int)SmEvents.EV_EntityChanged;
                            break;
                        }
                    case EventType.EntityDeleted:
                        {
                            // Deletion first sets ST_Invalid through the camState setter, which
                            // raises OnNewState, then posts the same event as the other cases.
                            this.camState = States.ST_Invalid;
                            camSm.SmEvent = (int)SmEvents.EV_EntityChanged;
                            break;
                        }
                    case EventType.EntityStatusChanged:
                        {
                            camSm.SmEvent = (int)SmEvents.EV_EntityChanged;
                            break;
                        }
                    default:
                        {
                            camSm.SmEvent = (int)SmEvents.EV_EntityChanged;
                            break;
                        }


                }
                return;
            }

            //Not our event so the preset Positions probably changed
            this.getPresetPositions();

            return;
        }

        /// <summary>
        /// Moves are ignored; any other change to a preset entity refetches the preset list.
        /// </summary>
        private void onPresetEntityChanged(IVSEventArgs ivsEvent)
        {
            if (ivsEvent.Type == SolneDor.IVS.EventType.EntityMoved)
            {
                return;
            }

            //The preset Positions probably changed
            this.getPresetPositions();
        }

        /// <summary>
        /// Stores the result in camError, which raises OnError, and on failure logs it and posts
        /// EV_Disonnected.
        /// </summary>
        void camServiceCallback(Error error)
        {
            this.camError = error;

            if (error != Error.OK)
            {
                log.Warn("cam Result: " + error);
            }

            if (error != Error.OK)
            {
                camSm.SmEvent = (int)SmEvents.EV_Disonnected;
            }
        }

        /// <summary>
        /// Used for every PTZ, iris and focus command: failures are only logged and camError is set
        /// to OK, so these commands never trigger a reconnect.
        /// </summary>
        void camServiceCallbackIgnoreError(Error error)
        {
            this.camError = Error.OK;

            if (error != Error.OK)
            {
                log.Warn("cam Result ignored: " + error);
            }
        }

        /// <summary>
        /// Sends pending PTZ, iris and focus changes once and, if anything was sent or the service
        /// was busy, starts a 100 ms periodic timer whose ticks call doPTZ until a pass finds
        /// nothing to send. Calls while the timer runs do nothing; the timer picks their changes
        /// up.
        /// </summary>
        protected void doTimedPTZ()
        {
            if (this.bPTZTimerStarted == false)
            {
                bool startTimer = doPTZ();
                if (startTimer)
                {
                    log.Debug("Start PTZ Timer");
                    this.bPTZTimerStarted = true;
                    this.tPTZTimer.Change(100, 100);
                }
            }
        }

        private bool doPTZ()
        {
            // Compares each required PTZ, iris and focus group with its requested copy, copies and
            // sends the groups that differ, and returns true when the timer should keep running.
            bool restartTimer = false; // If true, the timer will be restartet.

            // don't switch if sending some commands to server concurrently
            if (this.WeAreVeryBusy)
            {
                return true; // Because the last requests were not sent to the server, try it again.
            }

            if ((requiredPTZState.nCenterX != requestedPTZState.nCenterX)
                   || (requiredPTZState.nCenterY != requestedPTZState.nCenterY))
            {
                this.requestedPTZState.nCenterX = this.requiredPTZState.nCenterX;
                this.requestedPTZState.nCenterY = this.requiredPTZState.nCenterY;
                BeginSetCenterPTZ((new CameraAsync.SetCenterPTZCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nCenterX, requiredPTZState.nCenterY);
                restartTimer = true;
            }

            if ((requiredPTZState.nAbsPan != requestedPTZState.nAbsPan) ||
                    (requiredPTZState.nAbsTilt != requestedPTZState.nAbsTilt))
            {
                this.requestedPTZState.nAbsPan = this.requiredPTZState.nAbsPan;
                this.requestedPTZState.nAbsTilt = this.requiredPTZState.nAbsTilt;
                BeginSetAbsolutePT((new CameraAsync.SetAbsolutePTCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nAbsPan, requiredPTZState.nAbsTilt);
                restartTimer = true;
            }

            if (this.requiredPTZState.nAbsZoom != this.requestedPTZState.nAbsZoom)
            {
                this.requestedPTZState.nAbsZoom = this.requiredPTZState.nAbsZoom;
                BeginSetAbsoluteZ((new CameraAsync.SetAbsoluteZCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nAbsZoom);
                restartTimer = true;
            }

            if ((requiredPTZState.nRelPan != requestedPTZState.nRelPan) ||
                   (requiredPTZState.nRelTilt != requestedPTZState.nRelTilt))
            {
                this.requestedPTZState.nRelPan = requiredPTZState.nRelPan;
                this.requestedPTZState.nRelTilt = requiredPTZState.nRelTilt;
                BeginSetRelativePT((new CameraAsync.SetRelativePTCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nRelPan, requiredPTZState.nRelTilt);
                restartTimer = true;
            }

            if (this.requiredPTZState.nRelZoom != this.requestedPTZState.nRelZoom)
            {
                this.requestedPTZState.nRelZoom = requiredPTZState.nRelZoom;
                BeginSetRelativeZ((new CameraAsync.SetRelativeZCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nRelZoom);
                restartTimer = true;
            }

            if ((this.requestedPTZState.nPanSpeed != this.requiredPTZState.nPanSpeed)
                   || (this.requestedPTZState.nTiltSpeed != this.requiredPTZState.nTiltSpeed)
                   || (this.requestedPTZState.nZoomSpeed != this.requiredPTZState.nZoomSpeed))
            {
                this.requestedPTZState.nPanSpeed = this.requiredPTZState.nPanSpeed;
                this.requestedPTZState.nTiltSpeed = this.requiredPTZState.nTiltSpeed;
                this.requestedPTZState.nZoomSpeed = this.requiredPTZState.nZoomSpeed;
                BeginSetContinuousPTZ((new CameraAsync.SetContinuousPTZCallback(this.camServiceCallbackIgnoreError)), requiredPTZState.nPanSpeed, requiredPTZState.nTiltSpeed, requiredPTZState.nZoomSpeed);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nAbsIris != this.requestedIrisFocusState.nAbsIris)
            {
                this.requestedIrisFocusState.nAbsIris = this.requiredIrisFocusState.nAbsIris;
                BeginSetAbsoluteIris((new CameraAsync.SetAbsoluteIrisCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nAbsIris);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nRelIris != this.requestedIrisFocusState.nRelIris)
            {
                this.requestedIrisFocusState.nRelIris = this.requiredIrisFocusState.nRelIris;
                BeginSetRelativeIris((new CameraAsync.SetRelativeIrisCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nRelIris);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nIrisSpeed != this.requestedIrisFocusState.nIrisSpeed)
            {
                this.requestedIrisFocusState.nIrisSpeed = this.requiredIrisFocusState.nIrisSpeed;
                BeginSetContinuousIris((new CameraAsync.SetContinuousIrisCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nIrisSpeed);
                restartTimer = false;
            }

            if (this.requiredIrisFocusState.nAutoIris != this.requestedIrisFocusState.nAutoIris)
            {
                bool enable = false;

                // Auto modes are sent as on/off: a rise in the counter enables and a fall
                // disables. Example: nAutoIris going from 0 to 1 sends true, from 1 to 0 sends
                // false.
                if (this.requiredIrisFocusState.nAutoIris > this.requestedIrisFocusState.nAutoIris)
                {
                    enable = true;
                }

                this.requestedIrisFocusState.nAutoIris = this.requiredIrisFocusState.nAutoIris;
                BeginSetAutoIris((new CameraAsync.SetAutoIrisCallback(this.camServiceCallbackIgnoreError)), enable);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nAbsFocus != this.requestedIrisFocusState.nAbsFocus)
            {
                this.requestedIrisFocusState.nAbsFocus = this.requiredIrisFocusState.nAbsFocus;
                BeginSetAbsoluteFocus((new CameraAsync.SetAbsoluteFocusCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nAbsFocus);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nRelFocus != this.requestedIrisFocusState.nRelFocus)
            {
                this.requestedIrisFocusState.nRelFocus = this.requiredIrisFocusState.nRelFocus;
                BeginSetRelativeFocus((new CameraAsync.SetRelativeFocusCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nRelFocus);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nFocusSpeed != this.requestedIrisFocusState.nFocusSpeed)
            {
                this.requestedIrisFocusState.nFocusSpeed = this.requiredIrisFocusState.nFocusSpeed;
                BeginSetContinuousFocus((new CameraAsync.SetContinuousFocusCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.nFocusSpeed);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nAutoFocus != this.requestedIrisFocusState.nAutoFocus)
            {
                bool enable = false;

                if (this.requiredIrisFocusState.nAutoFocus > this.requestedIrisFocusState.nAutoFocus)
                {
                    enable = true;
                }

                this.requestedIrisFocusState.nAutoFocus = this.requiredIrisFocusState.nAutoFocus;
                BeginSetAutoFocus((new CameraAsync.SetAutoFocusCallback(this.camServiceCallbackIgnoreError)), enable);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.bZeroLux != this.requestedIrisFocusState.bZeroLux)
            {
                this.requestedIrisFocusState.bZeroLux = this.requiredIrisFocusState.bZeroLux;
                // Zero lux is sent as the flag itself, unlike the auto modes, which send the
                // direction of change.
                BeginSetZeroLux((new CameraAsync.SetZeroLuxCallback(this.camServiceCallbackIgnoreError)), requiredIrisFocusState.bZeroLux);
                restartTimer = true;
            }

            if (this.requiredIrisFocusState.nAutoZeroLux != this.requestedIrisFocusState.nAutoZeroLux)
            {
                bool enable = false;

                if (this.requiredIrisFocusState.nAutoZeroLux > this.requestedIrisFocusState.nAutoZeroLux)
                {
                    enable = true;
                }

                this.requestedIrisFocusState.nAutoZeroLux = this.requiredIrisFocusState.nAutoZeroLux;
                BeginSetAutoZeroLux((new CameraAsync.SetAutoZeroLuxCallback(this.camServiceCallbackIgnoreError)), enable);
                restartTimer = true;
            }

            return restartTimer;
        }

        /// <summary>
        /// Same disposal and ST_Invalid guards and the same marshalling as the reconnect tick.
        /// </summary>
        void invoketPTZTimerTick(object state)
        {
            if (IsDisposed || disposing)
            {
                return;
            }
            if (this.camState == States.ST_Invalid)
            {
                return;
            }
            try
            {
                if (Utilities.InvokeRequired)
                {
                    Utilities.BeginInvoke(this.tPTZTimerTickInvoker);
                }
                else
                {
                    this.tPTZTimerTickInvoker();
                }
            }
            catch (Exception exc)
            {
                log.Error(this.ent.Name + ": invoke PTZTimerTick failed with exeption: " + exc.Message);
            }
        }

        /// <summary>
        /// Runs one doPTZ pass per tick and stops the periodic timer as soon as a pass reports
        /// nothing left to send.
        /// </summary>
        void tPTZTimerTick()
        {
            bool restartTimer;

            log.Debug("PTZ Timer invoked");

            restartTimer = doPTZ();
            if (restartTimer == false)
            {
                this.tPTZTimer.Change(-1, -1);  // Stop timer
                this.bPTZTimerStarted = false;
                log.Debug("Stop PTZ Timer");
            }
        }

        /// <summary>
        /// Only video sources with CanPreset fetch presets, and only one fetch at a time. When the
        /// entity manager queue is at least two thirds full the preset timer retries after a random
        /// delay; otherwise the camera's admin subtree, limited to Preset entities, is requested
        /// and gotPresetPositions handles the result.
        /// </summary>
        void getPresetPositions()
        {
            if (ent is VideoSourceEntity)
            {
                VideoSourceEntity vsEnt = ent as VideoSourceEntity;

                if (!vsEnt.Features.CanPreset)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (this.bPresetFetchingStarted)
            {
                return;
            }

            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            if (entMgrProxy.QueueFill >= (2 * entMgrProxy.QueueSize / 3))
            {
                this.presetTimer.Change(ReconnectRandom.RangeNumber, -1);
                return;
            }

            this.bPresetFetchingStarted = true;
            EntityType[] pPresetTypes = { EntityType.Preset };
            SolneDor.IVS.Globals.Action<Error, IEntity> getByIdCB = new SolneDor.IVS.Globals.Action<Error, IEntity>(gotPresetPositions);
            entMgrProxy.BeginGetEntitiesAsTree(getByIdCB, ent.ID, TreeType.Admin, pPresetTypes, true, true, 5000);
        }

        /// <summary>
        /// Same disposal and ST_Invalid guards and the same marshalling as the reconnect tick.
        /// </summary>
        void invokePresetTimerTick(object state)
        {
            if (IsDisposed || disposing)
            {
                return;
            }
            if (this.camState == States.ST_Invalid)
            {
                return;
            }


            try
            {
                if (Utilities.InvokeRequired)
                {
                    Utilities.BeginInvoke(this.presetTimerTickInvoker);
                }
                else
                {
                    this.presetTimerTickInvoker();
                }
            }
            catch (Exception exc)
            {
                log.Error(this.ent.Name + ": invoke PresetTimerTick failed with exeption: " + exc.Message);
            }
        }

        void presetTimerTick()
        {
            // Stops the one-shot timer and retries the fetch; the guards in getPresetPositions
            // still apply.
            this.presetTimer.Change(-1, -1);
            this.getPresetPositions();
        }

        /// <summary>
        /// Rebuilds the list: subscriptions on the previous list come off, a new empty list is
        /// made, and subscribers receive a list on each path. On error the list stays empty and a
        /// retry is scheduled; a null tree also yields an empty list and sets camError to
        /// SRPCArgInvalid without a retry. Otherwise each Preset child is added and subscribed.
        /// </summary>
        void gotPresetPositions(Error error, IEntity parentEnt)
        {
            this.bPresetFetchingStarted = false;

            //unregister old presetentities
            if (this.presetPositions != null)
            {
                SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

                foreach (IEntity entity in presetPositions)
                {
                    long id = entity.ID;
                    entMgrProxy.DeregisterForEntityChanged(id, presetEntityChangedHandler);
                }
            }

            //init new list with presetpositions
            this.presetPositions = new ArrayList();

            if (error != Error.OK)
            {
                if (OnNewPresetPositions != null)
                {
                    OnNewPresetPositions(this, new NewPresetPositionsEventArgs(this.presetPositions));
                }

                // After an error, the fetch is retried through presetTimer after a random delay,
                // and subscribers are given an empty list in the meantime.
                if (this.presetTimer != null)
                {
                    this.presetTimer.Change(ReconnectRandom.RangeNumber, -1);
                }

                return;
            }

            if (parentEnt == null)
            {
                if (OnNewPresetPositions != null)
                {
                    OnNewPresetPositions(this, new NewPresetPositionsEventArgs(this.presetPositions));
                }

                this.camError = new Error(ErrorCode.SRPCArgInvalid);

                return;
            }

            // Only direct children of the returned tree are examined.
            for (int i = 0; i < parentEnt.ChildCount; i++)
            {
                SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

                if (parentEnt.GetChildAt(i).Type == EntityType.Preset)
                {
                    PresetPositionEntity newEntity = parentEnt.GetChildAt(i) as PresetPositionEntity;
                    this.presetPositions.Add(newEntity);

                    long id = newEntity.ID;
                    entMgrProxy.RegisterForEntityChanged(id, presetEntityChangedHandler);
                }
            }

            if (OnNewPresetPositions != null)
            {
                OnNewPresetPositions(this, new NewPresetPositionsEventArgs(this.presetPositions));
            }
        }

        void getCamAuthorization()
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgrProxy = getEntMgrProxy();

            // bArchive is checked against CameraRecorded only in archive mode or an embedded
            // configuration and is granted otherwise. With the ignore flag bArchive is true and
            // the other rights false; the streaming checks test the flag itself.
            accessRights.bLive = !bIgnoreUserRights && CoreServiceHelper.HasRight(ent, RightType.CameraLive);

            if ((entMgrProxy.IsArchiveMode) || (Configuration.Conf.IsEmbedded))
            {
                accessRights.bArchive = bIgnoreUserRights || CoreServiceHelper.HasRight(ent, RightType.CameraRecorded);
            }
            else
            {
                accessRights.bArchive =  true;
            }

            accessRights.bPTZ = !bIgnoreUserRights && CoreServiceHelper.HasRight(ent, RightType.CameraPTZ);
            accessRights.bAudio = !bIgnoreUserRights && CoreServiceHelper.HasRight(ent, RightType.MpegAudio);
            accessRights.bPrivacyZones = !bIgnoreUserRights && CoreServiceHelper.HasRight(ent, RightType.PrivacyZones);
            accessRights.bPreset = !bIgnoreUserRights && CoreServiceHelper.HasRight(ent, RightType.CameraPreset);
            accessRights.bConfigure = !bIgnoreUserRights && CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).IsAdmin;
        }
        #endregion

        #region properties
        /// <summary>
        /// The setter raises OnError for every assignment, including OK, so callbacks that store a
        /// success also notify subscribers.
        /// </summary>
        protected Error camError
        {
            set
            {
                lastCamError = value;

                if (OnError != null)
                {
                    OnError(this, new ErrorEventArgs(lastCamError));
                }
            }
            get
            {
                return lastCamError;
            }
        }

        /// <summary>
        /// A view of camSm.State. While camSm is null writes are dropped without OnNewState and
        /// reads return ST_Uninitialized. Writing camSm.State directly, as Init, locateEntity and
        /// the wait handlers do, bypasses OnNewState.
        /// </summary>
        private States camState
        {
            set
            {
                if (this.camSm != null)
                {
                    this.camSm.State = (int)value;

                    if (this.OnNewState != null)
                    {
                        this.OnNewState(this, new NewStateEventArgs(value));
                    }
                }
            }
            get
            {
                if (this.camSm != null)
                {
                    return (States)this.camSm.State;
                }
                return States.ST_Uninitialized;
            }
        }

        public delegate void OnEntityChangedHandler(object sender, IVSEventArgs ivsEvent);

        /// <summary>
        /// Raised after an entity change has been re-read and the connection chain restarted.
        /// </summary>
        public event OnEntityChangedHandler OnEntityChanged;

        public delegate void OnErrorHandler(object sender, ErrorEventArgs args);
        /// <summary>
        /// Event which is raised when an error occurs
        /// </summary>
        public event OnErrorHandler OnError;

        public delegate void OnNewStateHandler(object sender, NewStateEventArgs args);
        /// <summary>
        /// Event which is raised when a new camera engine event occurs
        /// </summary>
        public event OnNewStateHandler OnNewState;

        public delegate void OnNewImageHandler(object sender, NewImageEventArgs newImageEventArgs);
        /// <summary>
        /// Event which is raised when a new image occurs
        /// </summary>
        public event OnNewImageHandler OnNewImage;

        public delegate void OnAuthChangedHandler(object sender, AuthChangedEventArgs authChangedEventArgs);
        /// <summary>
        /// Event which is raised when the athorization information changed
        /// </summary>
        public event OnAuthChangedHandler OnAuthChanged;

        public delegate void OnNewPresetPositionsHandler(object sender, NewPresetPositionsEventArgs newPresetPositionsEventArgs);
        /// <summary>
        /// Event which is raised when there are new preset positions
        /// </summary>
        public event OnNewPresetPositionsHandler OnNewPresetPositions;

        /// <summary>
        /// Exposes the rights last computed by getCamAuthorization.
        /// </summary>
        public CamRights AccessRights
        {
            get { return accessRights; }
        }

        /// <summary>
        /// Returns a copy so callers cannot change the engine's list; after SolneDorDispose it logs
        /// a warning and returns an empty list.
        /// </summary>
        public System.Collections.ArrayList PresetPositions
        {
            get
            {
                if (this.presetPositions == null)
                {
                    log.Warn("[CameraEngine.get_PresetPositions] presetPositions is null, State is " + this.State);
                    return new System.Collections.ArrayList();
                }
                return new System.Collections.ArrayList(this.presetPositions);
            }
        }

        public string CamName
        {
            get
            {
                // Null when no entity is set.
                if (ent == null)
                {
                    return null;
                }
                return ent.Name;
            }
        }
        #endregion

        #region SetCamFPSforService

        /// <summary>
        /// Set FPS for this camera service
        /// </summary>
        /// <param name="newFPS"></param>
        public void SetCamFPSforService(CamSettings<int> newFPS)
        {
            // Replaces the per-mode values and writes the Normal value straight into
            // requiredState, whatever the alarm or selected state; the next doRequests pass sends
            // it by diff.
            CamFps = newFPS;
            requiredState.jpegSpeed = CamFps.Normal;
            setParameter();
        }
        /// <summary>
        /// Get FPS for this camera service
        /// </summary>
        /// <returns></returns>
        public int GetCamFPSforService()
        {
            // Stays -1 only if reading CamFps.Normal throws.
            int fps = -1;

            try
            {
                fps = CamFps.Normal;
            }
            catch
            {
            }

            return fps;
        }
        /// <summary>
        /// Set FPS for this camera service
        /// </summary>
        /// <param name="newJPEGFPS"></param>
        /// <param name="mpeg"></param>
        public void SetCamFPSforService(CamSettings<int> newJPEGFPS, CamSettings<StreamingMode> mpeg)
        {
            // Same as the single-argument overload, plus the MPEG modes, with the Normal mode
            // written into requiredState.
            CamFps = newJPEGFPS;
            CamMpegStreamingMode = mpeg;
            requiredState.jpegSpeed = CamFps.Normal;
            requiredState.mpegSpeed = CamMpegStreamingMode.Normal;
            setParameter();
        }	// end SetCamFPSforService()

        /// <summary>
        /// set video classification
        /// </summary>
        /// <param name="videoClassification">Video classification. 1 - maximum quality ... 5 - minimum quality.</param>
        public void SetClassificationForService(int videoClassification)
        {
            // All three modes get the same classification; like profile values it reaches
            // requiredState only when checkSpeed next recomputes the mode.
            this.CamClassifications.Normal = videoClassification;
            this.CamClassifications.Selected = videoClassification;
            this.CamClassifications.Alarm = videoClassification;
            setParameter();
        }

        public int GetMaxIFrameDistance(bool Normal, bool Selected, bool Alarm)
        {
            // For each requested mode, uses the first video profile whose Classifications contain
            // that mode's classification, else the base standard profile, and returns the largest
            // of the three products; modes not requested count as -1. Example: Framerate 25000 and
            // IFrameDistance 2000 give 25000 * 2000 / 1000000 = 50. With no mode requested the
            // result is -1, and ent must be a VideoSourceEntity or the cast throws.
            int result = 0;
            int n = -1, s = -1, a = -1;

            VideoSourceEntity entie = (VideoSourceEntity)ent;
            if (Normal)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Normal))
                    {
                        //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                        n = entie.VideoProfiles[i].Framerate * entie.VideoProfiles[i].IFrameDistance / 1000000;
                        break;
                    }
                }
                if (n == -1)
                {
                    //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                    n = entie.BaseProfileStandard.Framerate * entie.BaseProfileStandard.IFrameDistance / 1000000;
                }
            }

            if (Selected)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Selected))
                    {
                        //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                        s = entie.VideoProfiles[i].Framerate * entie.VideoProfiles[i].IFrameDistance / 1000000;
                        break;
                    }
                }
                if (s == -1)
                {
                    //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                    s = entie.BaseProfileStandard.Framerate * entie.BaseProfileStandard.IFrameDistance / 1000000;
                }
            }

            if (Alarm)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Alarm))
                    {
                        //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                        a = entie.VideoProfiles[i].Framerate * entie.VideoProfiles[i].IFrameDistance / 1000000;
                        break;
                    }
                }
                if (a == -1)
                {
                    //IFrameDistance is written in [ms], so divide by 1 000 000 instead of 1000 here
                    a = entie.BaseProfileStandard.Framerate * entie.BaseProfileStandard.IFrameDistance / 1000000;
                }
            }

            result = System.Math.Max(n, System.Math.Max(s, a));

            return result;
        }

        public int GetMaxFPSRate(bool Normal, bool Selected, bool Alarm)
        {
            // Same profile choice as GetMaxIFrameDistance but returns the plain Framerate.
            // Example: Normal 25000 and Alarm 30000 with Selected not requested give 30000; with
            // no mode requested the result is -1.
            int result = -1;
            int n = -1, s = -1, a = -1;

            VideoSourceEntity entie = (VideoSourceEntity)ent;
            if (Normal)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Normal))
                    {
                        n = entie.VideoProfiles[i].Framerate;
                        break;
                    }
                }
                if (n == -1)
                {
                    n = entie.BaseProfileStandard.Framerate;
                }
            }

            if (Selected)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Selected))
                    {
                        s = entie.VideoProfiles[i].Framerate;
                        break;
                    }
                }
                if (s == -1)
                {
                    s = entie.BaseProfileStandard.Framerate;
                }
            }

            if (Alarm)
            {
                for (int i = 0; i < entie.VideoProfiles.Count; i++)
                {
                    if (entie.VideoProfiles[i].Classifications.Contains(CamClassifications.Alarm))
                    {
                        a = entie.VideoProfiles[i].Framerate;
                        break;
                    }
                }
                if (a == -1)
                {
                    a = entie.BaseProfileStandard.Framerate;
                }
            }

            result = System.Math.Max(n, System.Math.Max(s, a));

            return result;
        }

        /// <summary>
        /// Clear the image stream queue.
        /// </summary>
        public void ClearImageStreamQueue()
        {
            // Also waits for the next full frame so playback restarts on a complete image.
            if (this.imageStream != null)
            {
                this.imageStream.ClearQueue();
                this.imageStream.WaitForNextFullFrame = true;
            }
        }

        /// <summary>
        /// 0 when no image stream exists.
        /// </summary>
        public ulong VideoSessionID
        {
            get
            {
                if (this.imageStream != null)
                {
                    return this.imageStream.SessionID;
                }
                return 0;
            }
        }
        #endregion

        #region misc

        /// <summary>
        /// Each value minus one is a column in the state table; EV_None (0) has no column, and the
        /// names are used as they stand.
        /// </summary>
        public enum SmEvents
        {
            EV_None,
            EV_Init,
            EV_GotLocation,
            EV_GotConnectionInfo,
            EV_GotParent,
            EV_GotOpenStream,
            EV_GotSetParams,
            EV_SetParameter,
            EV_Disonnected,
            EV_ReconnectTimout,
            EV_EntityChanged
        };

        /// <summary>
        /// ST_Invalid (0) has no table row; the others index rows minus one. createCamStateTable
        /// sizes the table from ST_Running and EV_EntityChanged, so these must stay the last
        /// members of their enums.
        /// </summary>
        public enum States
        {
            ST_Invalid,
            ST_Uninitialized,     // Initial state - initialized with entity
            ST_LocateEntity,
            ST_GetConnectionInfo,
            ST_GetParent,
            ST_OpenStream,
            ST_SetStreamParams,
            ST_Stopped,
            ST_Running
        };

        public States State
        {
            get
            {
                return camState;
            }
        }

        /// <summary>
        /// True from ST_OpenStream on; ST_GetParent falls to the default and counts as not
        /// connected, so checkImageStepping is skipped there.
        /// </summary>
        public bool Connected
        {
            get
            {
                switch (camState)
                {
                    case CameraEngine.States.ST_Invalid:
                        return false;
                    case CameraEngine.States.ST_Uninitialized:
                        return false;
                    case CameraEngine.States.ST_LocateEntity:
                        return false;
                    case CameraEngine.States.ST_GetConnectionInfo:
                        return false;
                    case CameraEngine.States.ST_OpenStream:
                        return true;
                    case CameraEngine.States.ST_SetStreamParams:
                        return true;
                    case CameraEngine.States.ST_Running:
                        return true;
                    case CameraEngine.States.ST_Stopped:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public IEntity Ent { get { return ent; } }

        /// <summary>
        /// Timestamp of the last image handed through OnNewImageStream, or 0 before any arrived.
        /// </summary>
        public long LastImageTimeStamp { get { return lastImageTimeStamp; } }


        #endregion

    }

    /// <summary>
    /// Carries the state written through the camState setter; EngineEvent and Result return the
    /// same value.
    /// </summary>
    public class NewStateEventArgs : EventArgs
    {
        CameraEngine.States engineEvent;

        public NewStateEventArgs(CameraEngine.States engineEvent)
        {
            this.engineEvent = engineEvent;
        }

        /// <summary>
        /// containing the new engine state
        /// </summary>
        public CameraEngine.States EngineEvent
        {
            get
            {
                return this.engineEvent;
            }
        }

        public CameraEngine.States Result
        {
            get { return this.engineEvent; }
        }
    }

    /// <summary>
    /// Carries the rights computed by getCamAuthorization; CamRights and Result return the same
    /// value.
    /// </summary>
    public class AuthChangedEventArgs : EventArgs
    {
        CamRights camRights;

        public AuthChangedEventArgs(CamRights camRights)
        {
            this.camRights = camRights;
        }

        /// <summary>
        /// containing camera rights
        /// </summary>
        public CamRights CamRights
        {
            get
            {
                return this.camRights;
            }
        }

        public CamRights Result
        {
            get { return this.camRights; }
        }
    }

    /// <summary>
    /// Copies the list on construction and again on every read, so handlers cannot change the
    /// engine's list or each other's copy; the copies are shallow and share the entity objects.
    /// </summary>
    public class NewPresetPositionsEventArgs : EventArgs
    {
        ArrayList presetPositions;

        public NewPresetPositionsEventArgs(ArrayList presetPositions)
        {
            this.presetPositions = new ArrayList(presetPositions);
        }

        public ArrayList PresetPositions
        {
            get
            {
                return new ArrayList(presetPositions);
            }
        }

        public ArrayList Result
        {
            get { return PresetPositions; }
        }
    }
}
