/*
 * Wraps one video-source entity's camera and turns its events into decoded pictures and overlay
 * states for a service. Init works out privacy rights and builds a DefaultServicePicture, except
 * for a transcoding gateway whose dirty flag is not overridden. It then obtains a Camera instance
 * and subscribes to its image, error, service, recording, content and auth events; a re-Init or
 * Dispose detaches these handlers and releases that camera. OnNewImage routes frames by type into
 * the picture, which passes decoded images to an ImageCollection set up by RequestFrames or
 * RegisterForLiveFrames. Archive reads go packet by packet: each received packet moves the start
 * time forward and requests the next until an empty packet ends the run. Entity or rights changes
 * re-read the entity asynchronously, then either rebuild everything or only refresh the privacy
 * mask.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.RTSPServer;
using log4net;

namespace SolneDor.IVS.Decoder4Service
{
    /// <summary>
    /// Time tells the archive and live subclasses apart by exact runtime type, so a further
    /// subclass of either falls into its last branch.
    /// </summary>
    public class Decoder4ServiceObject
    {
        #region Attributes

        /// <summary>
        /// Serves as the prefix of every log name built by getName and as the key of the per-class
        /// instance counter.
        /// </summary>
        private const string _class = "Decoder4Service";

        /// <summary>
        /// Replaced when updateContent or updatePrivacyMaksContent receives a re-read entity, so
        /// Entity can refer to a different object after an asynchronous update.
        /// </summary>
        private IEntity ent;

        // for access in ArchivePanel
        protected IArchivePanel archivePanel = new PseudoPanel();

        /// <summary>
        /// Left null for a transcoding gateway without dirty-flag override. BSuppressPrivacyMask,
        /// UpdatePrivacyMask and the RequestFrames and RegisterForLiveFrames methods use it without
        /// a null check, so they need an Init that built one.
        /// </summary>
        public ServicePicture servicePicture;

        /// <summary>
        /// Stays -1 until the constructor assigns either a counted instance number or a generated
        /// ID; getName shows it in every log prefix.
        /// </summary>
        private long _instanceID = -1;
        public Camera camera;

        private DateTime stopTime = DateTime.Now;

        /// <summary>
        /// Set by CancelRequest and checked by RequestNextFramePacket, which then sends no further
        /// packet requests. Every RequestFrames call clears it again.
        /// </summary>
        private bool CancelMultipleFramesRequest;

        /// <summary>
        /// Timestamp of the last video frame handed to the picture. ActualTime reports it, and
        /// OnNewImage compares each MPEG4 frame with it to detect a jump backwards.
        /// </summary>
        private DateTime lastPictureTime = DateTime.Now;
        /// <summary>
        /// Both bounds hold long.MinValue until a bounds request is answered; they are then the
        /// first and last timestamps of that reply.
        /// </summary>
        public long ArchiveDataAvailableFrom = long.MinValue;
        public long ArchiveDataAvailableTo = long.MinValue;

        /// <summary>
        /// While true, the next packet that arrives is read as the archive bounds reply rather than
        /// as frames to decode.
        /// </summary>
        private bool RequestBoundsForAchiveData;

        private PrMatrixRGB myImaging = new PrMatrixRGB();

        /// <summary>
        /// When true, an empty VsPrivacyMask is applied instead of the entity's newest mask.
        /// </summary>
        private bool bSuppressPrivacyMask;
        /// <summary>
        /// Records whether the last rights check granted PrivacyZones. OnAuthChanged compares it
        /// with the camera's current right to decide whether the mask must be recomputed.
        /// </summary>
        private bool bHasPrivacyRight;

        /// <summary>
        /// When true, the privacy mask is suppressed without consulting any user rights.
        /// </summary>
        protected bool bIgnoreUserRights;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Backing value of ShowOverlay. The error and service handlers set it from the result
        /// code, and an OK result resets it to None.
        /// </summary>
        protected Overlay RequestedOverlay;
        private StreamType MyStreamType;
        /// <summary>
        /// Only set by the Init overload that takes an RTSPListener. If its UserID is not -1, that
        /// user's rights decide privacy instead of the auth proxy or the camera's access rights.
        /// </summary>
        protected TransCodingGatewayChannelSolneDorEntity _transcodingChannel;

        public RTSPListener RTSPServer;
        protected bool bWithAudio;
        /// <summary>
        /// Passed with each MPEG4 frame to tell the picture whether the frame continues the
        /// previous one. It goes false after a backwards jump or a seek other than GotoMode.Next,
        /// and true after the next MPEG4 frame.
        /// </summary>
        protected bool continueFrame;

        /// <summary>
        /// Replaced by each RequestFrames or RegisterForLiveFrames call that builds a buffer, and
        /// disposed on re-Init and Dispose.
        /// </summary>
        public ImageCollection MyDecodedImageBuffer;

        private RequestBoundsForAvailableArchiveDataCompleted RequestBoundsForAvailableArchiveDataCompletedCallback;

        private VideoSourceEntity vsEntity;
        private DEVICE_DEFINITION deviceDefinition;

        /// <summary>
        /// State of the current multi-frame archive request. RequestedPacketFrom advances after
        /// each received packet, and LastRequestedPacketFrom keeps the start already sent so the
        /// same range is not requested twice.
        /// </summary>
        private ArrayList RequestedPacketMediaTypes;
        private int RequestedPacketTrack;
        private long RequestedPacketFrom;
        private long LastRequestedPacketFrom;
        private long RequestedPacketTo;
        /// <summary>
        /// Packet sizes are in megabytes. Next is the size sent on the following request, and
        /// Requested is the base that the next raise or halving works from.
        /// </summary>
        private float RequestedPacketMaxPacketSize;
        private float NextRequestedPacketMaxPacketSize;
        /// <summary>
        /// Only used to avoid logging the same size change twice.
        /// </summary>
        private float LastRequestedPacketMaxPacketSize;
        /// <summary>
        /// Makes packet handlers run one at a time: ReceiveFramePacketDelegateFunction waits while
        /// it is set and clears it in finally.
        /// </summary>
        private bool ReceivePacketBusy;
        /// <summary>
        /// Set once an empty packet ends a multi-frame read, or once a single-frame read returns.
        /// RequestNextFramePacket sends nothing while it is true.
        /// </summary>
        public bool RequestedPacketsComplete;

        /// <summary>
        /// When a subscriber is attached, VA_TFRAME timestamps are reported to it, and VA_RFRAME
        /// and STATISTICALDATA frames are no longer passed to the picture.
        /// </summary>
        public System.Action<long> TrackingDataReceived;
        /// <summary>
        /// Produces for example "Decoder4Service&lt;5,42&gt;" for instance 5 and entity 42, or
        /// "Decoder4Service&lt;5,no entity&gt;" before an entity is stored.
        /// </summary>
        protected virtual string getName()
        {
            return _class + "<" + _instanceID + "," + (Entity != null ? Entity.ID + "" : "no entity") + ">";
        }

        /// <summary>
        /// ent:IEntity
        /// </summary>
        public IEntity Entity
        {
            get
            {
                return ent;
            }
        }

        public IArchivePanel ArchivePanel
        {
            get
            {
                return archivePanel;
            }
            set
            {
                archivePanel = value;
            }
        }

        public DateTime ActualTime
        {
            get
            {
                return lastPictureTime;
            }
        }

        private int lastFrameType;
        private bool IsDisposing;
        private bool NoEntityChangedHandlerReg;

        public int LastFrameType
        {
            get
            {
                return lastFrameType;
            }
        }

        /// <summary>
        /// Reads camera.State directly, so it needs a camera, which exists only between a
        /// successful Init and Dispose.
        /// </summary>
        public bool Started
        {
            get
            {
                if (camera.State == SolneDor.IVS.Cameras.CameraEngine.States.ST_Running)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// An empty string, and -1 for the two size properties below, stand for "no service
        /// picture".
        /// </summary>
        public String StreamFormat
        {
            get
            {
                if (servicePicture == null) return "";
                return servicePicture.StreamFormat;
            }
        }

        public int ImageWidth
        {
            get
            {
                if (servicePicture == null) return -1;
                return (int)servicePicture.ImageWidth;
            }
        }

        public int ImageHeight
        {
            get
            {
                if (servicePicture == null) return -1;
                return (int)servicePicture.ImageHeight;
            }
        }


        /// <summary>
        /// The getter is true only when the picture is exactly a DefaultServicePicture that reports
        /// its mask suppressed. The setter swaps in an empty mask or the entity's newest mask and
        /// does nothing for other picture types.
        /// </summary>
        public bool BSuppressPrivacyMask
        {
            get
            {
                return (servicePicture.GetType() == typeof(DefaultServicePicture) && ((DefaultServicePicture)servicePicture).PrivacyMaskSuppressed);
            }
            set
            {
                if (servicePicture.GetType() == typeof(DefaultServicePicture))
                {
                    if (value)
                    {
                        ((DefaultServicePicture)servicePicture).SetPrivacyMask(new VsPrivacyMask());
                        ((DefaultServicePicture)servicePicture).bPrivacyMaskSuppressed = true;
                        this.bSuppressPrivacyMask = true;
                    }
                    else
                    {
                        VideoSourceEntity myVsEntity = Entity as VideoSourceEntity;
                        ((DefaultServicePicture)servicePicture).SetPrivacyMask(myVsEntity.GetNewestPrivacyMask());
                        ((DefaultServicePicture)servicePicture).bPrivacyMaskSuppressed = false;
                        this.bSuppressPrivacyMask = false;
                    }
                }
            }
        }

        /// <summary>
        /// The archive branch reads camera without a null check. The live branch returns 0 when
        /// there is no camera. Any other type returns the current time converted by TimeUtils.
        /// </summary>
        public virtual long Time
        {
            get
            {
                if (GetType() == typeof(ArchiveDecoder4ServiceObject))
                {
                    return ((ArchiveDecoder4ServiceObject)this).camera.LastImageTimeStamp;
                }
                else if (GetType() == typeof(LiveDecoder4ServiceObject))
                {
                    if (camera != null)
                        return camera.LastImageTimeStamp;
                    else
                        return 0;
                }
                else
                {
                    return TimeUtils.DateTimeToLong(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// The three display settings below forward to the picture. Without one, the getters return
        /// "none" or false, and the setters drop the value.
        /// </summary>
        public string privacySpecialFeature
        {
            get
            {
                if (servicePicture != null)
                    return servicePicture.privacySpecialFeature;
                return "none";
            }
            set
            {
                if (servicePicture != null)
                    servicePicture.privacySpecialFeature = value;
            }
        }

        public bool ShowTrackingData
        {
            get
            {
                if (servicePicture != null)
                    return servicePicture.ShowTrackingData;
                return false;
            }
            set
            {
                if (servicePicture != null)
                    servicePicture.ShowTrackingData = value;
            }
        }

        public bool ShowClassification
        {
            get
            {
                if (servicePicture != null)
                    return servicePicture.ShowClassification;
                return false;
            }
            set
            {
                if (servicePicture != null)
                    servicePicture.ShowClassification = value;
            }
        }

        /// <summary>
        /// Stays -1 unless an Init overload supplies a value; Init passes it to
        /// camera.SetClassificationForService.
        /// </summary>
        private int VideoClassification = -1;
        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ent">IEntity</param>
        public Decoder4ServiceObject(IEntity ent)
        {
            // With instance logging on, the instance number comes from the per-class counter and
            // the current count is logged. Otherwise only a unique ID is drawn.
            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                _instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                string methodName = "[" + getName() + ".ctor]";
                log.Fatal(methodName + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else
            {
                _instanceID = Utilities.GenerateID();
                string methodName = "[" + getName() + ".ctor]";
            }
            // The entity is stored after the log name is built, so the constructor's log line
            // shows "no entity".
            this.ent = ent;
        }

        #endregion Constructors

        #region Implement IDisposable

        /// <summary>
        /// IsDisposing is set first, so OnNewImage, OnEntityChanged and any Init still pending
        /// return early. Handlers are detached before the camera is disposed, so it can no longer
        /// call back into this object. Exceptions are logged and not rethrown, and the forced
        /// collection runs in either case.
        /// </summary>
        public virtual void Dispose()
        {
            IsDisposing = true;
            string methodName = "[" + getName() + ".Dispose]";
            {
                try
                {
                    if (camera != null)
                    {
                        camera.OnNewImage -= OnNewImage;
                        camera.OnEntityChanged -= OnEntityChanged;
                        camera.OnError -= OnErrorEx;
                        camera.OnRecording -= OnRecording;
                        camera.OnService -= OnServiceEx;
                        camera.OnContentStream -= OnContentStream;
                        camera.OnAuthChanged -= OnAuthChanged;
                        camera.SolneDorDispose();
                    }
                    if (servicePicture != null)
                        servicePicture.OnError -= OnErrorEx;

                    if (servicePicture != null)
                        servicePicture = null;
                    if (myImaging != null)
                        myImaging = null;
                    if (camera != null)
                    {
                        camera.MyDispose();
                        camera = null;
                    }
                    // Undoes the constructor's counter increment, but only when instance logging
                    // is enabled, as it was at construction.
                    if (Cameras.Constants.EnableCameraInstanceLogging)
                    {
                        Utilities.DecreaseInstanceCounter(_instanceID, _class, null);
                        log.Fatal(methodName + " instance count: " + Utilities.GetInstanceCount(_class));
                    }
                    if (MyDecodedImageBuffer != null)
                        MyDecodedImageBuffer.Dispose();
                }
                catch (Exception ex)
                {
                    log.Error("Error Disposing CameraGridObject", ex);
                }
                GC.Collect();
            }
        }

        public int GetVideoClassification()
        {
            return VideoClassification;
        }

        /// <summary>
        /// updateContent calls this overload, so unless a subclass overrides it, a rebuild after an
        /// entity change uses StreamType.Live.
        /// </summary>
        public virtual Error Init()
        {
            return Init(StreamType.Live);
        }

        public Error Init(StreamType streamType, bool bIgnoreUserRights, int videoClassification, bool IgnoreEntiyChanges)
        {
            return Init(streamType, bIgnoreUserRights, videoClassification);
        }

        public Error Init(StreamType streamType, bool bIgnoreUserRights, int videoClassification)
        {
            this.bIgnoreUserRights = bIgnoreUserRights;
            this.VideoClassification = videoClassification;
            return Init(streamType);
        }

        /// <summary>
        /// rtspServer must not be null, because its transcoding channel is read and subscribed to
        /// before the common Init runs.
        /// </summary>
        public Error Init(StreamType streamType, bool bIgnoreUserRights, RTSPListener rtspServer, int videoClassification)
        {
            this.bIgnoreUserRights = bIgnoreUserRights;
            this.VideoClassification = videoClassification;
            this.RTSPServer = rtspServer;
            this._transcodingChannel = RTSPServer.TransCodingGatewayChannelData;
            _transcodingChannel.OnRTSPEvent += _transcodingChannel_OnRTSPEvent;
            return Init(streamType);
        }

        private delegate Error InitDelegate(StreamType streamType);

        /// <summary>
        /// Sleeps 200 ms and then checks IsDisposing a second time; a Dispose that lands during the
        /// pause makes Init return OK without building anything.
        /// </summary>
        public virtual Error Init(StreamType streamType)
        {
            if (IsDisposing)
                return Error.OK;

            Thread.Sleep(200);

            if (IsDisposing)
            {
                log.Info("Decoder not re init because disposed.");
                return Error.OK;
            }
            Error error = new Error(ErrorCode.OK);
            if (error != Error.OK)
                return error;

            // The entity is expected to be a VideoSourceEntity; its InstallationID selects the
            // entity and auth proxies used below.
            vsEntity = Entity as VideoSourceEntity;
            IEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIEntityMgrProxy(vsEntity.InstallationID);
            IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(vsEntity.InstallationID);

            MyStreamType = streamType;

            EntityType iiEntityType = Utils.EntityTypeHelper.GetVideoServerType(vsEntity);
            deviceDefinition = DEFINITIONS.GetDeviceDefinition(iiEntityType);

            bWithAudio = false;

            // Privacy precedence: ignoring rights comes first, then the transcoding user's rights,
            // then the auth proxy's right for the entity. The first branch leaves bHasPrivacyRight
            // as it was.
            if (this.bIgnoreUserRights)
            {
                bSuppressPrivacyMask = true;
            }
            else if (_transcodingChannel != null && _transcodingChannel.UserID != -1)
            {
                if (checkUserRights(_transcodingChannel.UserID, this.Entity, RightType.PrivacyZones))
                {
                    bSuppressPrivacyMask = true;
                    bHasPrivacyRight = true;
                }
                else
                {
                    bHasPrivacyRight = false;
                }
            }
            else if (authMgrProxy.HasRight(this.Entity.ID, RightType.PrivacyZones))
            {
                bSuppressPrivacyMask = true;
                bHasPrivacyRight = true;
            }
            else
                bHasPrivacyRight = false;

            VsPrivacyMask pm;

            if (bSuppressPrivacyMask)
            {
                pm = new VsPrivacyMask();
            }
            else
            {
                pm = vsEntity.GetNewestPrivacyMask();
            }


            // The previous picture is dropped before a new one is chosen, so a gateway ends up
            // with none.
            if (servicePicture != null)
                servicePicture = null;

            // A gateway that is not dirty-flag overridden gets no service picture.
            // servicePicture.Init below is then skipped.
            if (entityMgrProxy.IsSubType(EntityType.TransCodingGatewayDevice, iiEntityType) && !vsEntity.DirtyFlagOverride)
            {
                servicePicture = null;
            }
            else if (entityMgrProxy.IsSubType(EntityType.VideoServer_MOBOTIX, iiEntityType))
            {
                servicePicture = new DefaultServicePicture(pm);
                if (bSuppressPrivacyMask)
                    ((DefaultServicePicture)servicePicture).bPrivacyMaskSuppressed = true;
                ((DefaultServicePicture)servicePicture).bConfigMode = entityMgrProxy.IsConfigMode;
            }
            else
            {
                servicePicture = new DefaultServicePicture(pm);
                if (bSuppressPrivacyMask)
                    ((DefaultServicePicture)servicePicture).bPrivacyMaskSuppressed = true;
                ((DefaultServicePicture)servicePicture).bConfigMode = entityMgrProxy.IsConfigMode;
            }

            // The RTSP server is handed to the picture before its Init, so Init can already use
            // it.
            if (servicePicture != null && RTSPServer != null)
                servicePicture.RTSPServer = RTSPServer;

            if (servicePicture != null)
                servicePicture.Init(vsEntity, streamType, iiEntityType);


            // On re-Init the previous camera's handlers are detached before it is disposed. A
            // failure while detaching is only logged, so disposal still runs.
            if (camera != null)
            {
                try
                {
                    camera.OnNewImage -= OnNewImage;
                    camera.OnEntityChanged -= OnEntityChanged;
                    camera.OnError -= OnErrorEx;
                    camera.OnRecording -= OnRecording;
                    camera.OnService -= OnServiceEx;
                    camera.OnContentStream -= OnContentStream;
                    camera.OnAuthChanged -= OnAuthChanged;
                }
                catch (Exception ex)
                {
                    log.Error(" Error Deregistering Camera Events on Reinit: " + ex.Message + ex.StackTrace);
                }
                camera.SolneDorDispose();
                camera.MyDispose();
                camera = null;
            }

            // A buffer from an earlier request is disposed here; a new one only exists after a
            // later RequestFrames or RegisterForLiveFrames call.
            if (MyDecodedImageBuffer != null)
            {
                MyDecodedImageBuffer.Dispose();
                MyDecodedImageBuffer = null;
            }

            // If no camera is returned, Init ends with Error.Unknown. The new picture stays
            // initialized, but no camera feeds it.
            camera = Camera.GetInstance(Entity);
            // Sets the shared configuration object, not a setting of this instance.
            Configuration.Conf.StreamingProtocol = StreamingProtocolType.Rtsp;

            if (camera == null)
                return Error.Unknown;

            // The image, error and service handlers are attached before camera.Init, so events
            // raised during camera start-up already reach this object. Entity-changed, auth,
            // recording and content handlers are attached only afterwards.
            camera.OnNewImage += OnNewImage;
            camera.SetIgnorUserRightsFlag();
            camera.OnError += OnErrorEx;
            camera.OnService += OnServiceEx;
            camera.SetClassificationForService(VideoClassification);

            // For a live transcoding stream, the channel's CameraFPS is used for all three values
            // of the camera's frame-rate setting.
            if (_transcodingChannel != null && streamType == StreamType.Live)
            {
                camera.SetCamFPSforService(new CamSettings<Int32>((int)_transcodingChannel.CameraFPS, (int)_transcodingChannel.CameraFPS, (int)_transcodingChannel.CameraFPS));
            }


            // If Dispose began while camera.Init was running, Dispose runs again here to release
            // the camera that was just created, and Init reports OK.
            error = camera.Init(streamType);
            if (IsDisposing)
            {
                Dispose();
                return Error.OK;
            }

            if (!NoEntityChangedHandlerReg)
                camera.OnEntityChanged += new CameraEngine.OnEntityChangedHandler(OnEntityChanged);

            camera.OnAuthChanged += OnAuthChanged;


            if (servicePicture != null)
                servicePicture.OnError += OnErrorEx;

            camera.OnRecording += new CameraService.OnRecordingHandler(OnRecording);
            camera.OnContentStream += OnContentStream;


            pm = null;

            log.Debug(Entity.Name + ": started");
            return error;
        }
        /// <summary>
        /// Events of type EntityChanged are ignored here; every other event type triggers a full
        /// rebuild through BeginUpdate.
        /// </summary>
        void OnEntityChanged(object sender, IVSEventArgs ivsEvent)
        {
            if (IsDisposing)
                return;

            if (ivsEvent.Type == EventType.EntityChanged)
            {
            }
            else
            {
                BeginUpdate();
            }
        }
        /// <summary>
        /// Asynchronously read the new current entity and then build the decoder again.
        /// </summary>
        public virtual void BeginUpdate()
        {
            IEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
            entityMgrProxy.BeginGetEntityByID(new SolneDor.IVS.Globals.Action<Error, IEntity>(updateCallback), Entity.ID);
        }

        protected virtual void updateCallback(Error error, IEntity entity)
        {
            if (error == Error.OK)
            {
                updateContent(entity);
            }
        }

        /// <summary>
        /// Re-enters itself through Utilities.Invoke when the current thread requires it, so the
        /// swap and the rebuild run on the invoking thread. A null entity is logged but still
        /// stored before Init runs.
        /// </summary>
        protected virtual void updateContent(IEntity entity)
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new System.Action<IEntity>(updateContent), entity);
                return;
            }

            if (entity == null)
                log.Fatal("new entity on updateContent is null, old Entity:" + ent.Name + " ID:" + ent.ID + " InstallationID:" + ent.InstallationID);

            ent = entity;

            Init();
        }

        /// <summary>
        /// The mask is only recomputed when the camera's current PrivacyZones right differs from
        /// the one recorded at the last check. A camera must exist when the event arrives.
        /// </summary>
        protected virtual void OnAuthChanged(object sender, AuthChangedEventArgs authChangedEventArgs)
        {
            if (camera.AccessRights.bPrivacyZones != bHasPrivacyRight)
                BeginPrivacyMaskUpdate();
        }

        /// <summary>
        /// Both overloads below wrap their result in a Cameras.ErrorEventArgs, so all error paths
        /// share the mapping in the third overload.
        /// </summary>
        protected void OnErrorEx(Error myError)
        {
            this.OnErrorEx(this, new SolneDor.IVS.Cameras.ErrorEventArgs(myError));
        }

        protected void OnErrorEx(object sender, SolneDor.IVS.Renderer.ErrorEventArgs errorEventArgs)
        {
            this.OnErrorEx(sender, new SolneDor.IVS.Cameras.ErrorEventArgs(errorEventArgs.Result));
        }

        protected void OnErrorEx(object sender, SolneDor.IVS.Cameras.ErrorEventArgs errorEventArgs)
        {
            log.Info(Entity.Name + ": error status received: " + errorEventArgs.Result);
            // Any non-OK result stops the picture and picks an overlay from the code. For example,
            // -1 gives Waiting, -20100 gives Lost_Connection, -33720 lies in -33701..-33739 and
            // gives Waiting, and -33745 lies in -33740..-33750 and gives OutOfMemory.
            if (errorEventArgs.Result != Error.OK)
            {
                if (servicePicture != null)
                    servicePicture.Stop();
                Overlay neuOverlay = Overlay.Error_Unknown;

                int err = (int)errorEventArgs.Result.Code;
                if (err == -1)
                {
                    neuOverlay = Overlay.Waiting;
                }
                else if (err == -20100 || err == -21603 || err == -21656 || err == -23030 || err == -33007 || err == -33003 || err == -33041)
                {
                    neuOverlay = Overlay.Lost_Connection;
                }
                else if (err <= -33701 && err >= -33750)
                {
                    if (err <= -33701 && err >= -33739)
                    {
                        neuOverlay = Overlay.Waiting;
                    }
                    else if (err < -33739 && err >= -33750)
                    {
                        neuOverlay = Overlay.OutOfMemory;
                    }
                    else
                    {
                        neuOverlay = Overlay.Error_Video;
                    }
                }
                else
                {
                    // Simple error messages should not be displayed, because they are useless.
                    if (err == -33599) neuOverlay = Overlay.LowBandwidth;                // No end tag available. Recording is Streaming !
                    else if (err == -33151) neuOverlay = Overlay.Error_Unknown;                  // No GOP-Tag in Archive. Recording must not be decoded, unless partly deleted.
                    else neuOverlay = Overlay.Error_Unknown;
                }

                // For -33042 the picture has already been stopped, but the overlay is left
                // unchanged.
                if (err == -33042)
                {
                    return;
                }
                else
                {
                    ShowOverlay = neuOverlay;
                    log.Info("SHowOverlay:" + neuOverlay);

                    return;
                }
            }
            // A non-failing result falls through to here and clears the requested overlay.
            switch (MyStreamType)
            {
                default:
                    RequestedOverlay = Overlay.None;
                    break;
            }
        }

        /// <summary>
        /// Uses the same code list as OnErrorEx, but without the -33701..-33750 range. Every branch
        /// overwrites the initial Service value, so the overlay ends as Waiting, Lost_Connection,
        /// LowBandwidth or Error_Unknown, and -33042 again leaves it unchanged.
        /// </summary>
        protected virtual void OnServiceEx(object sender, SolneDor.IVS.Cameras.ServiceEventArgs serviceArgs)
        {
            Error serviceError = new Error(serviceArgs.State);
            log.Info(Entity.Name + ": service status received: " + serviceError);

            if (serviceError != Error.OK)
            {
                if (servicePicture != null)
                    servicePicture.Stop();
                string errString = serviceError.ToString();
                separatedErrorString(errString);
                Overlay neuOverlay = Overlay.Service;

                int err = (int)serviceError.Code;
                if (err == -1)
                {
                    neuOverlay = Overlay.Waiting;
                }
                else if (err == -20100 || err == -21603 || err == -21656 || err == -23030 || err == -33007 || err == -33003 || err == -33041)
                {
                    neuOverlay = Overlay.Lost_Connection;
                }

                else if (err == -33599) neuOverlay = Overlay.LowBandwidth; // No end tag avaialable. Recording is Streaming !
                else neuOverlay = Overlay.Error_Unknown;

                if (err == -33042)
                {
                    return;
                }
                else
                {
                    ShowOverlay = neuOverlay;
                    log.Info("ShowOverlay:" + neuOverlay);

                    return;
                }
            }
            switch (MyStreamType)
            {
                default:
                    RequestedOverlay = Overlay.None;
                    break;
            }
        }

        private void OnRecording(object sender, RecordingEventArgs recordingArgs)
        {
            log.Info(Entity.Name + ": recording status received: " + recordingArgs.Recording);
        }

        protected virtual void OnContentStream(object sender, ContentInfo contentInfo)
        {
        }

        /// <summary>
        /// Frames are ignored when there is no picture. A failed result stops the picture and goes
        /// through the OnErrorEx overlay mapping. lastFrameType is recorded for every successful
        /// frame, including types that are then dropped.
        /// </summary>
        protected virtual void OnNewImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            if (IsDisposing)
                return;

            if (servicePicture != null)
            {
                if (newImageEventArgs.Result != Error.OK)
                {
                    servicePicture.Stop();
                    OnErrorEx(this, new SolneDor.IVS.Cameras.ErrorEventArgs(newImageEventArgs.Result));
                }
                else
                {
                    lastFrameType = newImageEventArgs.FrameType;
                    switch (newImageEventArgs.FrameType)
                    {
                        case FRAME_TYPE.JPEG_VIDEO_FRAME_DEVICE_VI_MD:
                        case FRAME_TYPE.JPEG_VIDEO_FRAME_DEVICE_VI_MD_EM:
                            // Rotation is applied in software only when the device cannot rotate
                            // JPEG itself. The values 90000, 180000 and 270000 set the matching
                            // flag; any other nonzero value sets no flag. SetImageData runs for
                            // every picture type.
                            if (servicePicture.GetType() == typeof(DefaultServicePicture))
                                if (vsEntity.ImageRotation != 0 && deviceDefinition.CanRotateJPEGImage == false)
                                {
                                    if (vsEntity.ImageRotation == 90000)
                                        ((DefaultServicePicture)servicePicture).Rotate90 = true;
                                    else if (vsEntity.ImageRotation == 180000)
                                        ((DefaultServicePicture)servicePicture).Rotate180 = true;
                                    else if (vsEntity.ImageRotation == 270000)
                                        ((DefaultServicePicture)servicePicture).Rotate270 = true;
                                }
                                else
                                {
                                    ((DefaultServicePicture)servicePicture).Rotate0 = true;
                                }

                            servicePicture.SetImageData(newImageEventArgs);
                            break;

                        case FRAME_TYPE.JPEG:
                            servicePicture.SetImageData(newImageEventArgs);
                            break;
                        case FRAME_TYPE.MPEG4_PFRAME:
                        case FRAME_TYPE.MPEG4_BFRAME:
                        case FRAME_TYPE.MPEG4_IFRAME:
                            // The same rotation choice as for JPEG, gated on the device's MPEG
                            // rotation capability.
                            if (servicePicture.GetType() == typeof(DefaultServicePicture))
                                if (vsEntity.ImageRotation != 0 && deviceDefinition.CanRotateMPEGImage == false)
                                {
                                    if (vsEntity.ImageRotation == 90000)
                                        ((DefaultServicePicture)servicePicture).Rotate90 = true;
                                    else if (vsEntity.ImageRotation == 180000)
                                        ((DefaultServicePicture)servicePicture).Rotate180 = true;
                                    else if (vsEntity.ImageRotation == 270000)
                                        ((DefaultServicePicture)servicePicture).Rotate270 = true;
                                }
                                else
                                {
                                    ((DefaultServicePicture)servicePicture).Rotate0 = true;
                                }
                            // A frame older than the last shown picture breaks continuity. For
                            // example, last 10:00:05 and new 10:00:02 sends this frame with false,
                            // after which later frames continue with true.
                            if (lastPictureTime > TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp))
                                continueFrame = false;
                            servicePicture.SetImageData(newImageEventArgs, continueFrame);
                            continueFrame = true;
                            break;

                        case FRAME_TYPE.VA_RFRAME:
                        case FRAME_TYPE.STATISTICALDATA:
                            // Without a tracking subscriber these data frames go to the picture;
                            // with one, they are dropped.
                            if (TrackingDataReceived == null)
                            {
                                servicePicture.SetImageData(newImageEventArgs);
                            }
                            break;
                        case FRAME_TYPE.VA_TFRAME:
                            if (TrackingDataReceived != null)
                                TrackingDataReceived(newImageEventArgs.TimeStamp);
                            servicePicture.SetImageData(newImageEventArgs);
                            break;
                        // Both frame types return here, so they are neither decoded nor allowed to
                        // advance lastPictureTime.
                        case FRAME_TYPE.MOBOTIX_JPEG:
                        case FRAME_TYPE.MXPEG:
                            return;
                        default:
                            servicePicture.SetImageData(newImageEventArgs);
                            break;
                    }
                    // Only video frames move lastPictureTime, so data frames never affect
                    // ActualTime or the MPEG4 continuity check.
                    if (FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType))
                    {
                        lastPictureTime = TimeUtils.LongToDateTime(newImageEventArgs.TimeStamp);
                    }
                }
            }

        }

        protected virtual void OnNewErrorImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            string methodName = "[CameraGridObject.OnNewErrorImage]";
            if (log.IsDebugEnabled) log.DebugFormat("{0} Camera = {1}, NewImageEventArgs = {2}", methodName, camera, newImageEventArgs);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The getter returns the requested overlay, with None mapping to None.
        /// </summary>
        public Overlay ShowOverlay
        {
            get
            {
                if (RequestedOverlay != Overlay.None)
                    return RequestedOverlay;
                return Overlay.None;
            }
            set
            {
                RequestedOverlay = value;
            }
        }
        //Stop the camera
        //WARNING: Take caution when using this without disposing the object, it is still possible
        //that some fucntions might wake up the camera back to life
        public virtual Error Stop()
        {
            Error err = Error.OK;
            if (camera != null)
            {
                err = camera.Stop();
            }
            return err;
        }

        public virtual Error Pause()
        {
            return Error.OK;
        }

        /// <summary>
        /// Splits at the first colon only. For example, "Code: lost link" becomes "\n\nCode\n lost
        /// link", while a string without a colon is returned as given.
        /// </summary>
        private string separatedErrorString(string errorString)
        {
            string separator = ":";
            char[] splitter = separator.ToCharArray();
            String[] errortxt = errorString.Split(splitter, 2);
            if (errortxt.Length == 2)
                return "\n\n" + errortxt[0] + "\n" + errortxt[1];
            else
                return errorString;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Fetches the entity the same way as BeginUpdate, but the callback only recomputes the
        /// privacy mask instead of rebuilding the camera.
        /// </summary>
        public virtual void BeginPrivacyMaskUpdate()
        {
            IEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
            entityMgrProxy.BeginGetEntityByID(new SolneDor.IVS.Globals.Action<Error, IEntity>(updatePrivacyMaskCallback), Entity.ID);
        }

        protected virtual void updatePrivacyMaskCallback(Error error, IEntity entity)
        {
            if (error == Error.OK)
            {
                updatePrivacyMaksContent(entity);
            }
        }

        /// <summary>
        /// Marshals through Utilities.Invoke like updateContent. A null entity is logged, stored,
        /// and then reaches UpdatePrivacyMask.
        /// </summary>
        protected virtual void updatePrivacyMaksContent(IEntity entity)
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new System.Action<IEntity>(updatePrivacyMaksContent), entity);
                return;
            }

            if (entity == null)
                log.Fatal("new entity on updatePrivacyMaksContent is null, old Entity:" + ent.Name + " ID:" + ent.ID + " InstallationID:" + ent.InstallationID);

            ent = entity;

            UpdatePrivacyMask();
        }

        /// <summary>
        /// Recomputes the suppression and the right from the transcoding user's rights, or else
        /// from the camera's current access rights. The
        /// mask is replaced only when it differs from the one already set. Pictures that are not
        /// DefaultServicePicture are left untouched.
        /// </summary>
        private void UpdatePrivacyMask()
        {
            // Calls GetType on servicePicture, so a picture must exist.
            if (servicePicture.GetType() == typeof(DefaultServicePicture))
            {
                VideoSourceEntity myVsEntity = Entity as VideoSourceEntity;

                // Starts from false here, so a right that has been withdrawn brings the entity's
                // mask back.
                bSuppressPrivacyMask = false;
                if (bIgnoreUserRights)
                {
                    bSuppressPrivacyMask = true;
                }
                else if (_transcodingChannel != null && _transcodingChannel.UserID != -1)
                {
                    if (checkUserRights(_transcodingChannel.UserID, this.Entity, RightType.PrivacyZones))
                    {
                        bSuppressPrivacyMask = true;
                        bHasPrivacyRight = true;
                    }
                    else
                        bHasPrivacyRight = false;
                }
                else if (camera.AccessRights.bPrivacyZones)
                {
                    bSuppressPrivacyMask = true;
                    bHasPrivacyRight = true;
                }
                else
                    bHasPrivacyRight = false;
                VsPrivacyMask pm;

                if (bSuppressPrivacyMask)
                {
                    pm = new VsPrivacyMask();
                }
                else
                {
                    pm = myVsEntity.GetNewestPrivacyMask();
                }
                // The mask is only set when it differs, so an unchanged right does not reapply the
                // same mask.
                if (servicePicture != null && !((DefaultServicePicture)servicePicture).PrivacyMask.Equals(pm))
                    ((DefaultServicePicture)servicePicture).SetPrivacyMask(pm);
                pm = null;
            }
        }
        #endregion Private methods


        protected virtual void _transcodingChannel_OnRTSPEvent(OnRTSPEventArgs args)
        {

        }


        /// <summary>
        /// Checks for a valid right of the given type on the entity and, failing that, on each
        /// ancestor in turn. For example, a right held on a camera's parent folder is not found at
        /// the camera level but matches one level up. User ID 1000 returns true at once, and each
        /// level reloads the entity from the admin tree and fetches the user's permissions again.
        /// </summary>
        private bool checkUserRights(long userID, IEntity myEntity, RightType type)
        {

            bool IsRightIncluded = false;

            if (userID == 1000)
                return true;

            myEntity = CoreServiceHelper.GetIEntityMgrProxy(myEntity.InstallationID).GetLocalEntity(TreeType.Admin, myEntity.ID);

            // An entity missing from the admin tree, or a type of -1, ends this branch of the
            // search with false.
            if (myEntity == null || (long)type == -1)
                return IsRightIncluded;

            ArrayList rights;
            Error iiError = CoreServiceHelper.GetIConfigAuthMgrProxy(myEntity.InstallationID).GetUserPermissions(userID, out rights);
            if (iiError != Error.OK)
            {
                log.Error("[checkUserRights] " + iiError);
                return IsRightIncluded;
            }
            foreach (Right right in rights)
            {
                if (right.EntityID == myEntity.ID && right.Type == type)
                {
                    // A matching right that is not valid stops the scan at this level, but the
                    // parent is still checked below.
                    if (!right.IsValid()) break;

                    IsRightIncluded = true;
                    break;
                }
            }
            if (!IsRightIncluded)
            {
                IEntity parent = myEntity.Parent;
                if (parent != null)
                    IsRightIncluded = checkUserRights(userID, parent, type);
            }

            return IsRightIncluded;
        }

        //Request the the availabe bounds of archive data for the given camera
        public virtual void RequestBoundsForAvailableArchiveData()
        {
            RequestBoundsForAvailableArchiveData(null);
        }

        public delegate void RequestBoundsForAvailableArchiveDataCompleted(long ArchiveDataAvailableFrom, long ArchiveDataAvailableTo);

        /// <summary>
        /// Sets the bounds flag and then issues a full-range read from 1 to long.MaxValue on track
        /// -1 with packet size 0. The reply's first and last timestamps become the bounds. With a
        /// null frame callback, no new buffer is made, but servicePicture must still exist.
        /// </summary>
        public virtual void RequestBoundsForAvailableArchiveData(RequestBoundsForAvailableArchiveDataCompleted cb)
        {
            RequestBoundsForAchiveData = true;
            RequestBoundsForAvailableArchiveDataCompletedCallback = cb;
            RequestFrames(null, new ArrayList(new int[] { (int)MEDIA_TYPE.MEDIA_TYPE_STREAM_PROPERTIES_PROGRESSIVE,
                                                         (int)MEDIA_TYPE.MEDIA_TYPE_INDEX_VIDEO,
                                                         (int)MEDIA_TYPE.MEDIA_TYPE_INDEX_PROGRESSIVE,
                                                         (int)MEDIA_TYPE.MEDIA_TYPE_INDEX_AUDIO}), -1, 1, long.MaxValue, 0);
        }

        //Request a certain number of frames from the camera
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, int track, long from, long to, long maxPacketSize)
        {
            // A new buffer is built only when a callback is given; otherwise the existing
            // MyDecodedImageBuffer, if any, is hooked to the picture again.
            if (cb != null)
                MyDecodedImageBuffer = new ImageCollection(RequestNextFramePacket, cb, OnErrorEx);

            RequestedPacketMediaTypes = mediaTypes;
            RequestedPacketTrack = track;
            RequestedPacketFrom = from;
            RequestedPacketTo = to;
            RequestedPacketMaxPacketSize = maxPacketSize;
            NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize;
            RequestedPacketsComplete = false;
            // Resetting to 0 lets the first RequestNextFramePacket pass its start-time check,
            // unless the request itself starts at 0, in which case nothing is sent.
            LastRequestedPacketFrom = 0;

            CancelMultipleFramesRequest = false;
            servicePicture.CancelMultipleFramesRequest = false;

            if (MyDecodedImageBuffer != null)
                servicePicture.SetNewImageCallback(MyDecodedImageBuffer.AddImageArray);

            RequestNextFramePacket(false, false);
            return Error.OK;
        }

        /// <summary>
        /// Uses the default maximum packet size of 8 MB.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.NextFrameReadyCallback cb, ArrayList mediaTypes, int track, long from, long to)
        {
            return RequestFrames(cb, mediaTypes, track, from, to, 8);
        }

        /// <summary>
        /// Sets up the same packet loop as RequestFrames, but with no image buffer and without
        /// touching servicePicture, so it also runs when no picture exists.
        /// </summary>
        public Error RequestFramesForTranscoding(ArrayList mediaTypes, int track, long from, long to)
        {
            RequestedPacketMediaTypes = mediaTypes;
            RequestedPacketTrack = track;
            RequestedPacketFrom = from;
            RequestedPacketTo = to;
            RequestedPacketMaxPacketSize = 8;
            NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize;
            RequestedPacketsComplete = false;
            LastRequestedPacketFrom = 0;

            CancelMultipleFramesRequest = false;

            RequestNextFramePacket(false, false);
            return Error.OK;
        }

        /// <summary>
        /// Sets up a single-frame read. Continuity is reset unless the mode is GotoMode.Next, the
        /// read is marked complete once camera.ReadFrame returns, and the method returns OK.
        /// </summary>
        public virtual Error RequestFrames(ImageCollection.SingleFrameReadyCallback cb, GotoMode gotoMode, long tsPosition)
        {
            MyDecodedImageBuffer = new ImageCollection(cb, null, true, OnErrorEx);

            RequestedPacketsComplete = false;

            CancelMultipleFramesRequest = false;
            servicePicture.CancelMultipleFramesRequest = false;

            servicePicture.SetNewImageCallback(MyDecodedImageBuffer.AddImageArray);

            if (gotoMode != GotoMode.Next)
                continueFrame = false;

            Error err = camera.ReadFrame(gotoMode, tsPosition);

            RequestedPacketsComplete = true;
            return Error.OK;
        }

        //Request live frames from the camera
        public virtual Error RequestLiveFrames(ImageCollection.SingleFrameReadyCallback cb)
        {
            return RegisterForLiveFrames(cb);
        }

        /// <summary>
        /// The picture pushes each decoded image into the new buffer, which hands it to cb.
        /// </summary>
        public virtual Error RegisterForLiveFrames(ImageCollection.SingleFrameReadyCallback cb)
        {
            MyDecodedImageBuffer = new ImageCollection(cb, OnErrorEx);
            servicePicture.SetNewImageCallback(MyDecodedImageBuffer.AddImageArray);

            return Error.OK;
        }

        //cancel the frames currenlty being requested
        public void CancelRequest()
        {
            if (servicePicture != null)
                servicePicture.CancelMultipleFramesRequest = true;
            CancelMultipleFramesRequest = true;
        }

        /// <summary>
        /// Adjusts the packet size and then requests the next packet. A raise sets Next to
        /// Requested+1, capped at 10 MB: for example 8 becomes 9, while 10 would become 11 and is
        /// capped to 10 with Requested set to 9. A cut halves it with a floor of 0.1 MB: 8 becomes
        /// 4, and 0.15 becomes 0.1 with Requested set to 0.2.
        /// </summary>
        protected virtual void RequestNextFramePacket(bool IncreasePacketSize, bool DecreasePacketSize)
        {
            if (IncreasePacketSize && NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize + 1)
            {
                NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize + 1;
                if (NextRequestedPacketMaxPacketSize > 10)
                {
                    NextRequestedPacketMaxPacketSize = 10;
                    RequestedPacketMaxPacketSize = 9;
                }

                if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize)
                {
                    log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                    log.Warn("Raising Max Packet Size to " + NextRequestedPacketMaxPacketSize.ToString() + " MB");
                }

            }
            if (DecreasePacketSize)
            {
                if (NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize / 2)
                {
                    NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize / 2;
                    if (NextRequestedPacketMaxPacketSize < 0.1)
                    {
                        NextRequestedPacketMaxPacketSize = 0.1f;
                        RequestedPacketMaxPacketSize = 0.2f;
                    }

                    if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize)
                    {
                        log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                        log.Warn("Lowering Max Packet Size to " + NextRequestedPacketMaxPacketSize.ToString() + " MB");
                    }
                }
                // A cut returns without sending, so the smaller size is only used by the next call
                // that does send.
                return;
            }


            if (CancelMultipleFramesRequest) return;

            // Sends only while the read is not complete and the start time has moved since the
            // last request, so duplicate calls for the same range are ignored.
            if (!RequestedPacketsComplete && LastRequestedPacketFrom != RequestedPacketFrom)
            {
                LastRequestedPacketFrom = RequestedPacketFrom; // To use this variable inside the packet receiver. The original RequestedPacketFrom is incremented by the packet receiver to request the next packet.
                // Megabytes are converted to bytes. For example, 4 MB becomes 4 * 1024 * 1024 =
                // 4194304.
                camera.ReadMultipleFrames(ReceiveFramePacket, RequestedPacketMediaTypes, RequestedPacketTrack, RequestedPacketFrom, RequestedPacketTo, (long)(NextRequestedPacketMaxPacketSize * 1024 * 1024));
                // The size just sent becomes the base for the next raise or cut.
                RequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                LastRequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                log.Warn("******************************************************************************************************");
                log.Warn("Thread ID: " + Thread.CurrentThread.ManagedThreadId + " ,Requesting Multiple Frames from " + TimeUtils.LongToDateTime(RequestedPacketFrom).ToString("yyyy'-'MM'-'dd HH.mm.ss.fff") + " to " + TimeUtils.LongToDateTime(RequestedPacketTo).ToString("yyyy'-'MM'-'dd HH.mm.ss.fff"));
                log.Warn("******************************************************************************************************");
                // The current memory use is logged, and a full collection is forced before each
                // packet request.
                long me = GC.GetTotalMemory(false);
                log.Warn(" Mem before GC.Collect: " + me);
                GC.Collect();
                log.Warn(" GC.Collect called in RequestNextFramePacket");
            }
        }

        private delegate void ReceiveFramePacketDelegate(MultipleFramesEventArgs multipleFramesEventArgs);

        //called if the camera received frames
        protected virtual void ReceiveFramePacket(MultipleFramesEventArgs multipleFramesEventArgs)
        {
            ReceiveFramePacketDelegate del = ReceiveFramePacketDelegateFunction;
            del.BeginInvoke(multipleFramesEventArgs, null, null);
        }

        private void ReceiveFramePacketDelegateFunction(MultipleFramesEventArgs multipleFramesEventArgs)
        {
            // Polls every 500 ms while another packet is being handled, so packets are processed
            // one at a time; the flag is cleared again in finally.
            while (ReceivePacketBusy)
            {
                System.Threading.Thread.Sleep(500);
            }
            ReceivePacketBusy = true;
            try
            {
                // A bounds reply fills the two public bounds, clears the flag and invokes the
                // stored callback. LastRequestedPacketFrom is then reset so the next frame request
                // is not blocked by the start time just used.
                if (RequestBoundsForAchiveData)
                {
                    ArchiveDataAvailableFrom = multipleFramesEventArgs.FirstTimeStamp;
                    ArchiveDataAvailableTo = multipleFramesEventArgs.LastTimeStamp;
                    RequestBoundsForAchiveData = false;
                    if (RequestBoundsForAvailableArchiveDataCompletedCallback != null)
                        RequestBoundsForAvailableArchiveDataCompletedCallback(ArchiveDataAvailableFrom, ArchiveDataAvailableTo);
                    LastRequestedPacketFrom = 0;
                }
                else
                {
                    // An empty packet ends the read. MyDecodedImageBuffer must exist here, because
                    // its LastFrameSendToDecoder flag is set.
                    if (multipleFramesEventArgs.ContentFrames.Count == 0)
                    {
                        RequestedPacketsComplete = true;
                        MyDecodedImageBuffer.LastFrameSendToDecoder = true;
                        log.Warn("******************************************************************************************************");
                        log.Warn("Thread ID: " + Thread.CurrentThread.ManagedThreadId + " ,Received last Packet of Multiple Frames"); 
                        log.Warn("******************************************************************************************************");
                    }
                    else
                    {
                        long FirstTimeStamp = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[0]).StartTimeStamp;
                        long LastTimeStamp = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[multipleFramesEventArgs.ContentFrames.Count - 1]).StartTimeStamp;
                        log.Warn("******************************************************************************************************");
                        log.Warn("Thread ID: " + Thread.CurrentThread.ManagedThreadId + " ,Received Multiple Frames from " + TimeUtils.LongToDateTime(FirstTimeStamp).ToString("yyyy'-'MM'-'dd HH.mm.ss.fff") + " to " + TimeUtils.LongToDateTime(LastTimeStamp).ToString("yyyy'-'MM'-'dd HH.mm.ss.fff"));
                        log.Warn("******************************************************************************************************");
                        // The next read starts one tick after the last frame's start, so that
                        // frame is not read again. For example, last at T means the next read is
                        // from T+1. It is requested before this packet is decoded, so reading and
                        // decoding overlap.
                        RequestedPacketFrom = LastTimeStamp + 1;
                        RequestNextFramePacket(false, false);

                        while (multipleFramesEventArgs.ContentFrames.Count > 0)
                        {
                            // Back-pressure: while the buffer is over its maximum size, the loop
                            // sleeps 50 ms instead of feeding more frames.
                            if (MyDecodedImageBuffer != null && MyDecodedImageBuffer.ActualBufferSize > MyDecodedImageBuffer.MaximumBufferSize)
                                System.Threading.Thread.Sleep(50);
                            else
                            {
                                // Frames are fed in batches of at most 50; for example, 120 frames
                                // go as 50, 50 and 20. Only a DefaultServicePicture is fed.
                                int Start = 0;
                                int Count = Math.Min(50, multipleFramesEventArgs.ContentFrames.Count);
                                if (servicePicture.GetType() == typeof(DefaultServicePicture))
                                {
                                    ((DefaultServicePicture)servicePicture).SetImageData(multipleFramesEventArgs.ContentFrames.GetRange(Start, Count), true);
                                    // Fed frames are removed and the list is trimmed, so the list
                                    // shrinks to zero and its memory is released as decoding
                                    // proceeds.
                                    multipleFramesEventArgs.ContentFrames.RemoveRange(Start, Count);
                                    multipleFramesEventArgs.ContentFrames.TrimToSize();
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the busy flag is still released in
                // finally and later packets can be processed.
                log.Error(ex.Message + " " + ex.StackTrace);
            }
            finally
            {
                log.Info("Packet Processed in CameraGridObject");
                ReceivePacketBusy = false;
            }
        }
    }
}
