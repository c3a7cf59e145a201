/*
 * Wraps access to three videowall backends (Eyevis, Barco and the display agent) for each screen
 * module, and picks the backend from the module's MyVideowallType. GetInstance builds one wrapper
 * per module ID and keeps it in a static table. It also hooks the backend's content-changed and
 * not-reachable notifications to instance handlers. Those handlers compare the wall's layout with
 * the GUI's current state and pass differences on through public delegate fields. The perspective
 * methods (load, unload, query, displet source, border decorators) look up the backend singleton
 * on every call, and some of them then also push the layer to the display agent. MyDispose tears
 * down all backends and empties the cache.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS;

namespace SolneDor.IVS.VideoWallInterface {
    using EyeVisInterface = global::SolneDor.IVS.EyeVisInterface.EyeVisInterface;
    using BarcoInterface = global::SolneDor.IVS.BarcoInterface.BarcoInterface;
    using SolneDorDisplayAgentInterface = global::SolneDor.IVS.SolneDorDisplayAgentInterface.SolneDorDisplayAgentInterface;

    /// <summary>
    /// Class encapsulating a manufacturer specific videowall interface and methods to control it.
    /// </summary>
    public class VideoWallInterface {
        /// <summary>
        /// Logger named after the declaring type, resolved once through reflection when the type is
        /// initialized.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "VideoWallInterface";
        /// <summary>
        /// Returns the constant class name rather than the runtime type name, so a subclass gets
        /// the same value.
        /// </summary>
        protected string getName() { return VideoWallInterface._class; }

        /// <summary>
        /// Cache of one wrapper per screen module, keyed by module ID; within this class only
        /// GetInstance fills it and only MyDispose empties it.
        /// </summary>
        private static Hashtable videoWallInterfaces = new Hashtable();

        /// <summary>
        /// Border color for selected, non-blinking displets in changeWindowBorderDecorator; only a
        /// getter is exposed, so only this class can change it.
        /// </summary>
        private static Color _currentZoneColor = Color.GreenYellow;
        public static Color CurrentZoneColor {
            get { return _currentZoneColor; }
        }
        /// <summary>
        /// Border color for alarm-zone displets and for blinking alarm borders in
        /// changeWindowBorderDecorator.
        /// </summary>
        private static Color _alarmZoneColor = Color.Red;
        public static Color AlarmZoneColor {
            get { return _alarmZoneColor; }
        }

        /// <summary>
        /// Port, which is used to identify if EyeVis is installed on this local computer
        /// </summary>
        public static int eyevisSupervisorPortLocal = 7001;

        /// <summary>
        /// Flag to ignore changes from the videowall
        /// </summary>
        public static bool IgnoreVideowallChanges = false;

        /// <summary>
        /// GetInstance sets at most one of these three backend references, matching the module's
        /// videowall type; the others stay null.
        /// </summary>
        private EyeVisInterface eyevis;
        private BarcoInterface barco;
        private SolneDorDisplayAgentInterface solnedorDisplayAgent;
        /// <summary>
        /// The module this wrapper was created for; onVideowallScreenContentChanged uses its ID and
        /// InstallationID to ignore layouts reported for other modules.
        /// </summary>
        private VideowallScreenModuleEntity MyScreenModuleEntity;

        /// <summary>
        /// Delegate to notify GUI about mouse clicks on a displet.
        /// </summary>
        public delegate void DispletPropertyChangedHandler(int sharedPerspectiveObjectID, GridElement gridElement);

        /// <summary>
        /// Event to notify GUI about mouse clicks on a displet.
        /// </summary>
        public DispletPropertyChangedHandler OnDispletChange = null;

        /// <summary>
        /// Delegate for sharing perspectives
        /// </summary>
        /// <param name="gridLayerEntity">the perspective shown on the videowall</param>
        public delegate void PerspectiveSharedHandler(GridLayerEntity gridLayerEntity);
        /// <summary>
        /// Signature of the backends' not-reachable notification; this class passes it on to its
        /// GUI subscriber through OnScreenModuleNotReachable.
        /// </summary>
        public delegate void ScreenModuleNotReachableHandler(VideowallScreenModuleEntity videoWallScreenModuleEntity);
        /// <summary>
        /// Event to notify GUI about perspective changes
        /// </summary>
        public PerspectiveSharedHandler OnPerspectiveShared = null;
        /// <summary>
        /// A public field rather than an event, so assigning it replaces any earlier subscriber;
        /// VideoWallInterface_OnScreenModuleNotReachable invokes it.
        /// </summary>
        public ScreenModuleNotReachableHandler OnScreenModuleNotReachable = null;

        /// <summary>
        /// delegate to get the current state entity
        /// </summary>
        /// <returns>the current state entity form SL_Main</returns>
        public delegate IEntity GetCurrentStateEntityHandler();
        /// <summary>
        /// event to get the current state entity
        /// </summary>
        public GetCurrentStateEntityHandler OnGetCurrentStateEntityHandler = null;

        /// <summary>
        /// Private Constructor
        /// </summary>
        private VideoWallInterface() {}

        /// <summary>
        /// Disposes the video wall interface and all containing data access object
        /// </summary>
        public static void MyDispose() {
            // Each backend's static teardown runs before the cache is cleared, so the next
            // GetInstance call builds a fresh wrapper and subscribes it to whatever backend
            // instance is returned then.
            EyeVisInterface.MyDispose();
            BarcoInterface.MyDispose();
            SolneDorDisplayAgentInterface.MyDispose();
            videoWallInterfaces.Clear();
        }


        /// <summary>
        /// Returns the cached wrapper for the module's ID, or creates one. Null input gives null.
        /// If the backend's GetInstance returns null, this method returns null and caches nothing,
        /// so the next call tries again. A type matching none of the three still gives a cached
        /// wrapper with no backend. Once a wrapper is cached, later calls with the same ID return
        /// it with its first entity, even if a different entity object is passed.
        /// </summary>
        public static VideoWallInterface GetInstance(VideowallScreenModuleEntity screenModuleEntity)
        {
            VideoWallInterface _this = null;
            if (screenModuleEntity != null)
            {
                if (videoWallInterfaces.ContainsKey(screenModuleEntity.ID))
                {
                    _this = videoWallInterfaces[screenModuleEntity.ID] as VideoWallInterface;
                }
                else
                {
                    _this = new VideoWallInterface();
                    // Kept for the lifetime of the cached wrapper; the content-changed handler
                    // filters incoming layouts by this entity's ID and InstallationID.
                    _this.MyScreenModuleEntity = screenModuleEntity;
                    if (screenModuleEntity.MyVideowallType == VideowallType.Eyevis)
                    {
                        _this.eyevis = EyeVisInterface.GetInstance(screenModuleEntity);
                        if (_this.eyevis != null)
                        {
                            // Both Eyevis notifications go to this wrapper's own handlers, which
                            // filter and pass them on to the GUI delegates.
                            _this.eyevis.OnVideowallScreenContentChanged += new PerspectiveSharedHandler(_this.onVideowallScreenContentChanged);
                            _this.eyevis.OnScreenModuleNotReachable += new ScreenModuleNotReachableHandler(_this.VideoWallInterface_OnScreenModuleNotReachable);
                        }
                        else
                        {
                            _this = null;
                        }
                    }
                    else if (screenModuleEntity.MyVideowallType == VideowallType.Barco)
                    {
                        _this.barco = BarcoInterface.GetInstance(screenModuleEntity);
                        if (_this.barco != null)
                        {
                            _this.barco.OnVideowallScreenContentChanged += new PerspectiveSharedHandler(_this.onVideowallScreenContentChanged);
                            _this.barco.OnScreenModuleNotReachable += new ScreenModuleNotReachableHandler(_this.VideoWallInterface_OnScreenModuleNotReachable);
                        }
                        else
                        {
                            _this = null;
                        }
                    }
                    else if (screenModuleEntity.MyVideowallType == VideowallType.SolneDorDisplayAgent)
                    {
                        _this.solnedorDisplayAgent = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntity);
                        if (_this.solnedorDisplayAgent != null)
                        {
                            // The display agent is given only the content-changed handler, so this
                            // wrapper never raises OnScreenModuleNotReachable for modules of this
                            // type.
                            _this.solnedorDisplayAgent.OnVideowallScreenContentChanged += new PerspectiveSharedHandler(_this.onVideowallScreenContentChanged);
                        }
                        else
                        {
                            _this = null;
                        }
                    }

                    // Only wrappers that were created successfully are cached, so a failed backend
                    // lookup is retried on the next call for that ID.
                    if (_this != null)
                    {
                        videoWallInterfaces.Add(screenModuleEntity.ID, _this);
                    }
                }
            }
            return _this;
        }

        /// <summary>
        /// register for display window shared events
        /// </summary>
        /// <param name="MyHandler"></param>
        public void RegisterForDisplayWindowSharedEvents(PerspectiveSharedHandler MyHandler)
        {
            // Plain assignment, not +=, so a second registration replaces the first handler;
            // passing null stops perspective-sharing notifications.
            OnPerspectiveShared = MyHandler;
        }

        /// <summary>
        /// Passes a backend's not-reachable notification unchanged to the single subscriber, and
        /// does nothing when no subscriber is set.
        /// </summary>
        public void VideoWallInterface_OnScreenModuleNotReachable(VideowallScreenModuleEntity videoWallScreenModuleEntity)
        {
            if(OnScreenModuleNotReachable != null)
            {
                OnScreenModuleNotReachable.Invoke(videoWallScreenModuleEntity);
            }
        }

        #region Handling of perspectives on the videowall

        /// <summary>
        /// Method to register at the videowall interfaces' event.
        /// Gets fired if someone changes the layout on the videowall.
        /// </summary>
        private void onVideowallScreenContentChanged(GridLayerEntity VideowallScreenGridLayerEntity)
        {
            // Layout changes from the wall are handled only in videowall dispatcher mode or on a
            // videowall client; in any other configuration the notification is dropped.
            if (!Configuration.Conf.VideowallDispatcherMode && !Configuration.Conf.IsVideowallClient)
                return;

            if (VideowallScreenGridLayerEntity == null)
                return;

            // Only layouts reported for this wrapper's own module are compared, matched on both
            // module ID and installation ID; all others are ignored.
            if (VideowallScreenGridLayerEntity.VideowallScreenModuleID == this.MyScreenModuleEntity.ID && VideowallScreenGridLayerEntity.VideowallScreenModuleInstallationID == this.MyScreenModuleEntity.InstallationID)
            {
                IEntity currentStateEntity;
                GridLayerEntity currentStateLayer = null;

                // The GUI's current state comes from the registered callback. If no callback is
                // set, or it returns something other than a GridLayerEntity, currentStateLayer
                // stays null and the wall layout is shared whole below.
                if (OnGetCurrentStateEntityHandler != null)
                {
                    currentStateEntity = (IEntity)OnGetCurrentStateEntityHandler.Invoke();
                    currentStateLayer = currentStateEntity as GridLayerEntity;
                }

                if (VideowallScreenGridLayerEntity == null)
                {
                    //the videowall has no perspective on it at the moment, nothing to share
                }
                else
                    //nothing in GUI 
                    if (VideowallScreenGridLayerEntity != null && currentStateLayer == null)
                    {
                        // The GUI holds no grid layer, so the wall's whole layout is offered to
                        // the GUI.
                        if (OnPerspectiveShared != null)
                        {
                            OnPerspectiveShared.Invoke(VideowallScreenGridLayerEntity);
                        }
                    }
                    else
                    {
                        //default layout changed
                        if (VideowallScreenGridLayerEntity.GridElements.Count != currentStateLayer.GridElements.Count)
                        {
                            // The element counts differ, so the layouts cannot be matched displet
                            // by displet and the whole wall layout is shared instead. Example: a
                            // wall layer with 4 elements against a GUI layer with 9 is shared
                            // whole.
                            if (OnPerspectiveShared != null)
                            {
                                OnPerspectiveShared.Invoke(VideowallScreenGridLayerEntity);
                            }
                        }
                        else
                            //different grid layer
                            if (VideowallScreenGridLayerEntity.ID != currentStateLayer.ID)
                            {
                                // The element count is equal but the layer ID differs, so this
                                // still counts as a different perspective and is shared whole.
                                if (OnPerspectiveShared != null)
                                {
                                    OnPerspectiveShared.Invoke(VideowallScreenGridLayerEntity);
                                }
                            }
                            else
                                //the same perspective
                                if (VideowallScreenGridLayerEntity.ID == currentStateLayer.ID)
                                {
                                    // Same layer ID and count: every wall element is compared with
                                    // every GUI element. Where a pair has the same dimension and
                                    // position but a different entity or installation ID, only
                                    // that displet is reported. Example: both layers have 4
                                    // elements and the top-left one shows entity 12 on the wall
                                    // but 7 in the GUI; this makes one OnDispletChange call with
                                    // the GUI layer's VideowallObjectID and the wall element.
                                    for (int i = 0; i < VideowallScreenGridLayerEntity.GridElements.Count; i++)
                                        for (int j = 0; j < currentStateLayer.GridElements.Count; j++)
                                            if (VideowallScreenGridLayerEntity.GridElements[i].EqualsDimensionAndPosition(currentStateLayer.GridElements[j]))
                                            {
                                                if (!VideowallScreenGridLayerEntity.GridElements[i].EqualsEntityIDandInstallationID(currentStateLayer.GridElements[j]))
                                                {
                                                    //an camera entity of a villageentity changed
                                                    if (OnDispletChange != null && IgnoreVideowallChanges == false)
                                                    {
                                                        // IgnoreVideowallChanges suppresses only these
                                                        // per-displet notifications; the whole-perspective
                                                        // sharing above does not check it.
                                                        OnDispletChange.Invoke(currentStateLayer.VideowallObjectID, VideowallScreenGridLayerEntity.GridElements[i]);
                                                    }
                                                }
                                            }
                                }
                    }
            }
        }

        /// <summary>
        /// register for grid layer changes
        /// </summary>
        /// <param name="onGetCurrentStateEntityHandler">a function to get the current state entity from SL_Main</param>
        /// <param name="onDispletChange">which displet changed</param>
        public void RegisterGridLayer(VideoWallInterface.GetCurrentStateEntityHandler onGetCurrentStateEntityHandler, DispletPropertyChangedHandler onDispletChange)
        {
            // Both callbacks are replaced together. The content-changed handler needs the state
            // callback to compare layouts and the displet callback to report differences.
            this.OnGetCurrentStateEntityHandler = onGetCurrentStateEntityHandler;
            this.OnDispletChange = onDispletChange;
        }

        /// <summary>
        /// deregister for grid layer changes
        /// </summary>
        public void DeregisterGridLayer()
        {
            // With the state callback cleared, any later wall layout for this module is treated as
            // nothing shown in the GUI, and it is shared whole through OnPerspectiveShared if that
            // is still set.
            OnGetCurrentStateEntityHandler = null;
            OnDispletChange = null;
        }

        /// <summary>
        /// loads and displays the selected perspective on the videowall
        /// </summary>
        /// <param name="layerEntity">the GridLayerEntity to show</param>
        /// <param name="screenModuleEntity">the VideowallScreenModuleEntity to load the perspective on</param>
        /// <returns>errorcode</returns>
        public ErrorCode loadPerspective(GridLayerEntity layerEntity, VideowallScreenModuleEntity screenModuleEntity, out int objectID)
        {
            const string methodScope = "[VideoWallInterface.loadPerspective]";

            ErrorCode errorCode = ErrorCode.OK;
            // objectID stays 0, and ErrorCode.OK is returned, when either argument is null or the
            // type matches no backend.
            objectID = 0;

            if (layerEntity != null && screenModuleEntity != null)
            {
                // OriginalEntityID is set only while it is still -1, so the first ID is kept even
                // though ID is replaced on every later load.
                if (layerEntity.OriginalEntityID == -1)
                {
                    layerEntity.OriginalEntityID = layerEntity.ID;
                }
                // Every load gives the caller's layer object a fresh ID taken from the first local
                // installation.
                layerEntity.ID = CoreServiceHelper.NextID(CoreServiceHelper.GetInstallationIDs()[0]);

                // Grid elements whose installation is the empty Guid take the layer's installation
                // ID before the layer is sent to a backend.
                foreach (GridElement gridElement in layerEntity.GridElements)
                {
                    if (Guid.Empty.Equals(gridElement.InstallationID))
                    {
                        gridElement.InstallationID = layerEntity.InstallationID;
                    }
                }


                // The backend singleton is looked up on each call instead of being taken from this
                // wrapper's fields; a null backend gives ErrorCode.Unknown and leaves objectID at
                // 0.
                if (screenModuleEntity.MyVideowallType == VideowallType.Eyevis)
                {
                    EyeVisInterface eyevisInstance = EyeVisInterface.GetInstance(screenModuleEntity);
                    errorCode = eyevisInstance == null ? ErrorCode.Unknown : eyevisInstance.loadPerspective(layerEntity, screenModuleEntity, out objectID);
                }
                else if (screenModuleEntity.MyVideowallType == VideowallType.Barco)
                {
                    BarcoInterface barcoInstance = BarcoInterface.GetInstance(screenModuleEntity);
                    errorCode = barcoInstance == null ? ErrorCode.Unknown : barcoInstance.loadPerspective(layerEntity, screenModuleEntity, out objectID);
                }
                else if (screenModuleEntity.MyVideowallType == VideowallType.SolneDorDisplayAgent)
                {
                    SolneDorDisplayAgentInterface agentInstance = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntity);
                    errorCode = agentInstance == null ? ErrorCode.Unknown : agentInstance.loadPerspective(layerEntity, screenModuleEntity, out objectID);
                }

                // The module's current layer is updated and saved even when the backend reported
                // an error; a failed save is only logged and does not change the returned code.
                screenModuleEntity.MyCurrentGridLayerEntity = layerEntity;

                Error error = CoreServiceHelper.GetIConfigEntityMgrProxy(screenModuleEntity.InstallationID).SetEntity(screenModuleEntity);

                if (error != Error.OK)
                    _log.Error(methodScope + error.ToStringWithCode());

            }
            return errorCode;
        }

        /// <summary>
        /// hides the currently loaded perspective on the videowall
        /// </summary>
        /// <param name="screenModuleEntity"></param>
        /// <returns></returns>
        public bool unloadPerspective(VideowallScreenModuleEntity screenModuleEntity)
        {
            const string methodScope = "[VideoWallInterface.unloadPerspective]";

            // Unloading is done by loading a 1x1 layer built around an entity with ID -10 named
            // "Empty" onto the module.
            GridLayerEntity layerEntity = GridLayerEntity.Create1x1Layer(new Entity(-10, "Empty"));
            layerEntity.VideowallScreenModuleID = screenModuleEntity.ID;
            // Uses the first local installation; loadPerspective then copies it onto any grid
            // element whose installation ID is empty.
            layerEntity.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];

            int objectId = 0;
            bool errorCode = false;

            if (screenModuleEntity != null)
            {
                // Returns true only when loadPerspective reports ErrorCode.OK and false otherwise.
                // The layer still gets a new ID, and the module's current layer is still saved, as
                // with any load.
                ErrorCode ret_val = loadPerspective(layerEntity, screenModuleEntity, out objectId);
                if (ret_val.Equals(ErrorCode.OK))
                {
                    _log.Error(methodScope + ret_val.ToString());
                    return true;
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Returns the current active perspective and the index of the perspective.
        /// </summary>
        /// <returns>Active perspective</returns>
        public GridLayerEntity getPerspective(VideowallScreenModuleEntity screenModuleEntity, ref int selectedIndex)
        {
            GridLayerEntity layer = null;

            IEntity entity;
            // The module is read again from configuration by ID, so the enabled flag and type used
            // below come from stored data and not from the object passed in; a missing or disabled
            // module gives null.
            CoreServiceHelper.GetIEntityMgrProxy(screenModuleEntity.InstallationID).GetEntityByID(screenModuleEntity.ID, out entity);

            VideowallScreenModuleEntity screenModuleEntityFromConfiguration = entity as VideowallScreenModuleEntity;
            if (screenModuleEntityFromConfiguration != null && screenModuleEntityFromConfiguration.Enabled)
            {
                if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.Eyevis)
                {
                    // selectedIndex is passed by reference straight to the backend; it stays as
                    // given when no backend is called.
                    layer = EyeVisInterface.GetInstance(screenModuleEntityFromConfiguration).getPerspective(screenModuleEntityFromConfiguration, ref selectedIndex);
                }
                else if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.Barco)
                {
                    layer = BarcoInterface.GetInstance(screenModuleEntityFromConfiguration).getPerspective(screenModuleEntityFromConfiguration, ref selectedIndex);
                    // A layer returned by Barco is stamped with the first local installation ID; a
                    // null result is passed through unchanged.
                    if(layer != null)
                        layer.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                }
                else if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.SolneDorDisplayAgent)
                {
                    layer = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntityFromConfiguration).getPerspective(screenModuleEntityFromConfiguration, ref selectedIndex);
                }
            }

            return layer;
        }

        /// <summary>
        /// Returns the object ID of the perspective currently displayed on the screen module.
        /// </summary>
        /// <returns>Object ID of the displayed perspective, -1 if none</returns>
        public int getDisplayedPerspectiveObjectID(VideowallScreenModuleEntity screenModuleEntity)
        {
            // Returns -1 when the module is missing from configuration or its type matches no
            // backend; unlike getPerspective, a disabled module is still queried.
            int objectId = -1;

            IEntity entity;
            CoreServiceHelper.GetIEntityMgrProxy(screenModuleEntity.InstallationID).GetEntityByID(screenModuleEntity.ID, out entity);

            VideowallScreenModuleEntity screenModuleEntityFromConfiguration = entity as VideowallScreenModuleEntity;
            if (screenModuleEntityFromConfiguration != null)
            {
                if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.Eyevis)
                {
                    objectId = EyeVisInterface.GetInstance(screenModuleEntityFromConfiguration).getDisplayedPerspectiveObjectID(screenModuleEntityFromConfiguration);
                }
                else if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.Barco)
                {
                    objectId = BarcoInterface.GetInstance(screenModuleEntityFromConfiguration).getDisplayedPerspectiveObjectID(screenModuleEntityFromConfiguration);
                }
                else if (screenModuleEntityFromConfiguration.MyVideowallType == VideowallType.SolneDorDisplayAgent)
                {
                    objectId = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntityFromConfiguration).getDisplayedPerspectiveObjectID(screenModuleEntityFromConfiguration);
                }
            }

            return objectId;
        }

        /// <summary>
        /// This method allows to change the source of a displet.
        /// </summary>
        /// <param name="screenModuleEntity">The videowall screen module the perspective is loaded on</param>
        /// <param name="layerEntity">The perspective the displet is loaded in</param>
        /// <param name="gridElement">the displet with its new source</param>
        /// <returns>errorcode</returns>
        public bool changeDispletSource(VideowallScreenModuleEntity screenModuleEntity, GridLayerEntity layerEntity, GridElement gridElement)
        {
            // Stays false, and is returned, when any argument is null.
            bool errorCode = false;
            if (screenModuleEntity != null && layerEntity != null && gridElement != null)
            {
                // Eyevis and Barco change the source on their own wall first and return false at
                // once if that fails. On success, and for any other type, the call falls through
                // to the display agent, and only the display agent's result is returned.
                if (screenModuleEntity.MyVideowallType == VideowallType.Eyevis)
                {
                    errorCode = EyeVisInterface.GetInstance(screenModuleEntity).changeDispletSource(screenModuleEntity, layerEntity, gridElement);
                    if (!errorCode)
                    {
                        return errorCode;
                    }
                }
                else
                if (screenModuleEntity.MyVideowallType == VideowallType.Barco)
                {
                    // Barco identifies the perspective by the layer's VideowallObjectID instead of
                    // by module and layer.
                    errorCode = BarcoInterface.GetInstance(screenModuleEntity).changeDispletSource(layerEntity.VideowallObjectID, gridElement);
                    if (!errorCode)
                    {
                        return errorCode;
                    }
                }
                // Sends the whole layer to the display agent, so its displayed grid layer follows
                // the displet change.
                errorCode = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntity).changeDisplayedGridLayer(screenModuleEntity, layerEntity);
            }
            return errorCode;
        }


        /// <summary>
        /// This method shows or hides the colored borders around the displets of the given perspective
        /// </summary>
        /// <param name="screenModuleEntity">The videowall screen module the perspective is loaded on</param>
        /// <param name="layerEntity">The perspective the displets are loaded in</param>
        /// <returns>errorcode</returns>
        public bool changeWindowBorderDecorator(VideowallScreenModuleEntity screenModuleEntity, GridLayerEntity layerEntity)
        {
            // overallErrorCode starts as true, so the method returns true when either argument is
            // null.
            bool errorCode = false;
            bool overallErrorCode = true;
            // Collects the grid elements already colored as alarm zones, so the later pass does
            // not remove their borders.
            ArrayList alarmZoneGridElements = new ArrayList();

            if (screenModuleEntity != null && layerEntity != null)
            {
                if (screenModuleEntity.MyVideowallType == VideowallType.Eyevis)
                {
                    // Each alarm-zone element gets a steady alarm-colored border tagged with its
                    // zone index.
                    foreach (AlarmZoneGridElement agridElement in layerEntity.AlarmZoneGridElements)
                    {
                        alarmZoneGridElements.Add(agridElement.GridElement);

                        errorCode = EyeVisInterface.GetInstance(screenModuleEntity).changeWindowBorderDecorator(screenModuleEntity, layerEntity, agridElement.GridElement, AlarmZoneColor, false, agridElement.AlarmZoneIndex);
                        if (!errorCode)
                        {
                            overallErrorCode = false;
                        }
                    }
                // For each element: selected and not blinking gets the current-zone color;
                // blinking gets a blinking alarm border, which takes precedence over selection;
                // otherwise the border is removed, unless the element was colored as an alarm zone
                // above. Contains compares with Equals. Example: an element that is both selected
                // and blinking gets the alarm color, not the current-zone color.
                foreach (GridElement gridElement in layerEntity.GridElements)
                    {
                        if (gridElement.SelectedBorder && !gridElement.AlarmBorderBlinking)
                        {
                            errorCode = EyeVisInterface.GetInstance(screenModuleEntity).changeWindowBorderDecorator(screenModuleEntity, layerEntity, gridElement, CurrentZoneColor, false, -1);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                        else if (gridElement.AlarmBorderBlinking)
                        {
                            errorCode = EyeVisInterface.GetInstance(screenModuleEntity).changeWindowBorderDecorator(screenModuleEntity, layerEntity, gridElement, AlarmZoneColor, gridElement.AlarmBorderBlinking, -1);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                        else if(!alarmZoneGridElements.Contains(gridElement))
                        {
                            errorCode = EyeVisInterface.GetInstance(screenModuleEntity).removeWindowBorderDecorator(screenModuleEntity, layerEntity, gridElement);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                    }
                }
                else if (screenModuleEntity.MyVideowallType == VideowallType.Barco)
                {
                    // The same two passes as for Eyevis, but the perspective is identified by the
                    // layer's VideowallObjectID instead of by module and layer.
                    foreach (AlarmZoneGridElement agridElement in layerEntity.AlarmZoneGridElements)
                    {
                        alarmZoneGridElements.Add(agridElement.GridElement);

                        errorCode = BarcoInterface.GetInstance(screenModuleEntity).changeDispletBorderDecorator(layerEntity.VideowallObjectID, agridElement.GridElement, AlarmZoneColor, false, agridElement.AlarmZoneIndex);
                        if (!errorCode)
                        {
                            overallErrorCode = false;
                        }
                    }
                    foreach (GridElement gridElement in layerEntity.GridElements)
                    {
                        if (gridElement.SelectedBorder && !gridElement.AlarmBorderBlinking)
                        {
                            errorCode = BarcoInterface.GetInstance(screenModuleEntity).changeDispletBorderDecorator(layerEntity.VideowallObjectID, gridElement, CurrentZoneColor, false, -1);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                        else if (gridElement.AlarmBorderBlinking)
                        {
                            errorCode = BarcoInterface.GetInstance(screenModuleEntity).changeDispletBorderDecorator(layerEntity.VideowallObjectID, gridElement, AlarmZoneColor, gridElement.AlarmBorderBlinking, -1);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                        else if (!alarmZoneGridElements.Contains(gridElement))
                        {
                            errorCode = BarcoInterface.GetInstance(screenModuleEntity).removeDispletBorderDecorator(layerEntity.VideowallObjectID, gridElement);
                            if (!errorCode)
                            {
                                overallErrorCode = false;
                            }
                        }
                    }

                }
                // Runs for every type; its result replaces overallErrorCode, so the returned value
                // reflects only this display agent call.
                overallErrorCode = SolneDorDisplayAgentInterface.GetInstance(screenModuleEntity).changeDisplayedGridLayer(screenModuleEntity, layerEntity);

            }
            return overallErrorCode;
        }

        #endregion

    }
}
