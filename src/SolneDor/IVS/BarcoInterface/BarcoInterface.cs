/*
 * Mirrors layers, grid elements, screen modules and media sources onto a video-wall controller
 * through its SOAP management API, and reads back what the wall currently shows. GetInstance keeps
 * one instance per controller host in a static registry, each with its own session and event
 * subscriptions, and starts two shared background threads that walk that registry under
 * HashTableLock. One thread probes every session every 10 seconds and reconnects after timeouts;
 * the other polls events every second and raises OnVideowallScreenContentChanged. The main write
 * path is loadPerspective, which calls addDisplay, then addPerspective (which mirrors sources
 * through addSource), and then shares a tagged read-only copy on the module's window. Controller
 * objects are linked back to entities through tags that hold entity IDs, and DisposeConnections
 * ends all sessions and tells the threads to stop.
 */
using System;
using System.Collections;
using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.VideoWallInterface;
using log4net;
using Configuration = SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.VideoWallInterface.BarcoCMSManagement;
using System.Threading;
using System.Drawing;
using SolneDor.IVS.Utils;
using System.Collections.Generic;

namespace SolneDor.IVS.BarcoInterface
{
    /// <summary>
    /// Keeps one instance per controller host, with a single SOAP session to that host. Static
    /// members hold the shared registry and the two polling threads that serve all instances.
    /// </summary>
    public class BarcoInterface
    {
        /// <summary>
        /// Returned by getName. The log messages in this class write the class name out themselves
        /// rather than reading this constant.
        /// </summary>
        private const string _class = "BarcoInterface";
        /// <summary>
        /// A single static logger serves every instance and both polling threads. It is named after
        /// the declaring type through reflection, so the logger name follows the class name.
        /// </summary>
        static readonly ILog _log = LogManager.GetLogger(
           System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Returns the constant class name held in _class.
        /// </summary>
        protected string getName() { return _class; }
        /// <summary>
        /// SOAP proxy for the controller. It is created in GetInstance, and every remote call in
        /// this class goes through it.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.PerspectiveMgtAPI barcoCmsServer;
        /// <summary>
        /// Session handle that every SOAP call carries. The monitor thread replaces it after a
        /// timeout.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sessionId sessionId;
        /// <summary>
        /// Set only by close(). Once set, both polling threads skip this instance.
        /// </summary>
        private bool sessionClosed;
        /// <summary>
        /// Maps a controller host IP to its BarcoInterface. Access is guarded by HashTableLock.
        /// </summary>
        private static Hashtable barcoInterfaces = new Hashtable();
        /// <summary>
        /// Both polling threads hold this lock for a whole pass, including any remote calls they
        /// make, so a slow controller delays GetInstance and DisposeConnections.
        /// </summary>
        private static object HashTableLock = new object();
        /// <summary>
        /// Handle of the thread that runs cmsMonitorThreadFunction. GetInstance creates it the
        /// first time it runs, and again after DisposeConnections has cleared FirstCMSInitialized.
        /// </summary>
        private static Thread cmsMonitorThread;
        /// <summary>
        /// Handle of the thread that runs cmsEventThreadFunction. It is created and replaced
        /// together with cmsMonitorThread.
        /// </summary>
        private static Thread cmsEventThread;
        /// <summary>
        /// Becomes true only after the session is started and the event subscriptions are made. The
        /// polling threads skip the instance until then.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Read from configuration for the first installation ID in GetInstance. It is part of the
        /// session name, and loadPerspective writes it as the third part of a copied perspective's
        /// tag.
        /// </summary>
        private long ClientID;
        /// <summary>
        /// Lets the event thread report the current wall content once before it begins handling
        /// events for this instance.
        /// </summary>
        private bool firstStart = true;
        /// <summary>
        /// Chooses which spelling of the property key names is sent in set* calls. The value is
        /// read from configuration in GetInstance.
        /// </summary>
        public bool caseSensitiveCMS = true;
        /// <summary>
        /// Shutdown flag for the polling threads. DisposeConnections sets it and GetInstance clears
        /// it.
        /// </summary>
        private static bool exiting = false;
        /// <summary>
        /// Makes sure the monitor and event threads are started only once. DisposeConnections
        /// resets it so the next GetInstance starts them again.
        /// </summary>
        private static bool FirstCMSInitialized = false;
        #region SolneDor Colors
        /// <summary>
        /// Border colour that marks the selected zone. Border decorators store colours as RGB
        /// without alpha, so it is compared through the low 24 bits of ToArgb.
        /// </summary>
        static Color CurrentZoneColor
        {
            // Read on each access, so every zone check uses the current value of the shared colour
            // setting.
            get
            {
                return SolneDor.IVS.VideoWallInterface.VideoWallInterface.CurrentZoneColor;
            }
        }
        /// <summary>
        /// Border colour that marks an alarm zone. It is matched against both the steady and the
        /// blinking colour of a border.
        /// </summary>
        static Color AlarmZoneColor
        {
            // Forwarded on each access in the same way as CurrentZoneColor.
            get
            {
                return SolneDor.IVS.VideoWallInterface.VideoWallInterface.AlarmZoneColor;
            }
        }
        #endregion
        /// <summary>
        /// Raised on the event thread with a layer rebuilt from controller state, both during the
        /// first pass for every module and after relevant events. Handlers run while that thread
        /// holds HashTableLock, so a slow handler also delays the monitor thread's next pass.
        /// </summary>
        public event VideoWallInterface.VideoWallInterface.PerspectiveSharedHandler OnVideowallScreenContentChanged;
        /// <summary>
        /// Raised on the monitor thread once for each module in wallNames whenever the version
        /// probe fails with a WebException. Because the probe repeats, the event fires again every
        /// pass for as long as the host stays unreachable.
        /// </summary>
        public event VideoWallInterface.VideoWallInterface.ScreenModuleNotReachableHandler OnScreenModuleNotReachable;

        /// <summary>
        /// Every screen module served by this controller. Outage notices and the first content
        /// report cover all of these modules.
        /// </summary>
        public List<SolneDor.IVS.Globals.VideowallScreenModuleEntity> wallNames = new List<SolneDor.IVS.Globals.VideowallScreenModuleEntity>();

        /// <summary>
        /// Fetched again on every access instead of being cached.
        /// </summary>
        private ICEntityMgrProxy entMgrProxy { get { return CoreServiceHelper.GetIConfigEntityMgrProxy(); } }

        #region Constructor/Destructor/Dispose
        /// <summary>
        /// Private constructor; instances are obtained only through GetInstance.
        /// </summary>
        private BarcoInterface()
        {
        }

        /// <summary>
        /// Ends the remote session. Any failure is logged and reported as ErrorCode.Unknown; nothing is
        /// thrown.
        /// </summary>
        private ErrorCode close()
        {
            // Starts as Unknown and becomes OK only when endSession returns normally.
            ErrorCode errorCode = ErrorCode.Unknown;
            try
            {
                // The handle logged and ended is whichever was stored last, by GetInstance or by
                // the monitor thread's reconnect.
                _log.Info("[BarcoInterface.close] Trying to close session connection to CMS (Session ID): " + this.sessionId);
                // Ends the remote session on the controller. If this throws, sessionClosed stays
                // false and the catch below only logs.
                this.barcoCmsServer.endSession(this.sessionId);
                // Set only when endSession succeeds. After a failure the polling threads still
                // treat the session as open.
                this.sessionClosed = true;
                // Only reached after a successful endSession.
                errorCode = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception and its stack trace are not passed to
                // the logger.
                _log.Error("[BarcoInterface.close] Exception occured at closing connection to Barco CMS: " + ex.Message);
            }
            // OK after a successful close, Unknown otherwise.
            return errorCode;
        }

        /// <summary>
        /// Closes every session, then detaches all event handlers so that subscribers no longer
        /// hold on to instances that are about to be discarded.
        /// </summary>
        public static void MyDispose()
        {
            // Sets the exiting flag, ends each session and clears the registry, all under
            // HashTableLock.
            DisposeConnections();
            foreach (BarcoInterface bi in barcoInterfaces.Values)
            {
                bi.OnScreenModuleNotReachable = null;
                bi.OnVideowallScreenContentChanged = null;
            }
            // Clears the registry a second time. The first clear already happened inside
            // DisposeConnections.
            barcoInterfaces.Clear();
        }
        #endregion

        /// <summary>
        /// Returns the shared instance for the module's HostIP and creates a session on first use.
        /// It returns null when no module is given, when startSession returns null, or when any
        /// setup call throws. A later call for the same host only adds the module to wallNames.
        /// </summary>
        public static BarcoInterface GetInstance(SolneDor.IVS.Globals.VideowallScreenModuleEntity MyBarcoScreenModule)
        {
            // Clears any earlier shutdown flag so that polling threads started below do not exit
            // at once.
            exiting = false;
            // Stays null on the path without a module, which then logs a warning and returns null.
            BarcoInterface myInterface = null;
            // A null module skips every remote call and every thread start.
            if (MyBarcoScreenModule != null)
            {
                try
                {
                    // The module's HostIP is both the registry key and the host part of the SOAP
                    // URL, so all modules with the same HostIP share one instance and one session.
                    string hostIP = MyBarcoScreenModule.HostIP;

                    // The lookup happens outside HashTableLock. Two first calls for the same host
                    // could both get here and try to create an instance, in which case
                    // Hashtable.Add throws and that caller receives null.
                    if (barcoInterfaces.ContainsKey(hostIP))
                    {
                        // Reuses the existing instance. No new session is started and its settings
                        // are not refreshed.
                        myInterface = barcoInterfaces[hostIP] as BarcoInterface;
                        // Contains relies on the entity's equality, so a module object that is not
                        // equal to an earlier one is added as a separate entry.
                        if (!myInterface.wallNames.Contains(MyBarcoScreenModule))
                        {
                            myInterface.wallNames.Add(MyBarcoScreenModule);
                        }
                    }
                    else
                    {
                        // The new instance is fully configured and its session started before it
                        // enters the registry, so the polling threads cannot pick it up early.
                        myInterface = new BarcoInterface();
                        // Read only once per instance. A later configuration change does not
                        // affect a session that already exists.
                        myInterface.caseSensitiveCMS = Configuration.Conf.CaseSensitiveBarcoCMSServer;
                        // Each host gets its own SOAP proxy object, and that proxy is used only
                        // through this instance.
                        myInterface.barcoCmsServer = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.PerspectiveMgtAPI();
                        // The SOAP timeout is in milliseconds, so this is 5 seconds. The monitor
                        // thread recognises a timeout by the word "timeout" in the exception
                        // message.
                        myInterface.barcoCmsServer.Timeout = 5000;
                        // The URL is plain HTTP to a fixed path, with HostIP inserted exactly as
                        // stored, so any port in HostIP is kept.
                        myInterface.barcoCmsServer.Url = "http://" + hostIP + "/cms/PerspectiveMgtAPIImpl";
                        // Assigns a new WebProxy that has no address.
                        myInterface.barcoCmsServer.Proxy = new System.Net.WebProxy();
                        // Uses the first installation ID only. The same first ID is later used as
                        // the InstallationID of grid elements read back from the wall.
                        myInterface.ClientID = Configuration.Conf.GetClientID(CoreServiceHelper.GetInstallationIDs()[0]);
                        // The session name contains the client ID, for example
                        // "SolneDor5Session12" for client 12. The monitor thread reuses the same
                        // name when it reconnects.
                        myInterface.sessionId = myInterface.barcoCmsServer.startSession("SolneDor5Session" + myInterface.ClientID.ToString(), "");
                        // When no session is returned, the proxy is released and null is returned.
                        // The host is not added to the registry, so the next call tries again.
                        if(myInterface.sessionId == null)
                        {
                            // Releases the proxy so the half-built instance holds no connection
                            // settings before it is discarded.
                            myInterface.barcoCmsServer.Proxy = null;
                            myInterface.barcoCmsServer = null;
                            myInterface = null;
                            // Returns null directly. This also skips the thread start below, so
                            // the threads are not started for a failed first session.
                            return myInterface;
                        }

                        // Logs the numeric session ID and the endpoint. A failure here is caught
                        // by the outer catch like any other setup error.
                        _log.Info("[BarcoInterface.GetInstance] Barco CMS session started with session ID: " + myInterface.sessionId.id + ". Connected to: " + myInterface.barcoCmsServer.Url);

                        // These subscriptions decide which events getEvents delivers. The event
                        // thread acts only on DispletPropertyChanged and DisplayWindowShared.
                        myInterface.barcoCmsServer.subscribeAllDisplets(myInterface.sessionId, new string[] { "DispletPropertyChanged", "DecoratorAdded", "DecoratorRemoved" });
                        // Display events are subscribed separately from displet events. The event
                        // thread acts on the window-sharing event received here.
                        myInterface.barcoCmsServer.subscribeAllDisplays(myInterface.sessionId, new string[] { "DisplayWindowShared" });


                        // Events are queued only after this call. Anything that happened before it
                        // is picked up by the first-start pass of the event thread.
                        myInterface.barcoCmsServer.startPublishingEvent(myInterface.sessionId);

                        // Set only after the subscriptions, so the polling threads never see a
                        // half-built session.
                        myInterface.initialized = true;

                        // The lock protects only the registry write, not the remote setup above,
                        // so a polling pass never has to wait for session start.
                        lock (HashTableLock)
                        {
                            // Adds the instance under its host key while both polling threads are
                            // locked out.
                            barcoInterfaces.Add(hostIP, myInterface);
                            // The first module for a new host is added here, inside the lock.
                            if (!myInterface.wallNames.Contains(MyBarcoScreenModule))
                            {
                                myInterface.wallNames.Add(MyBarcoScreenModule);
                            }
                        }
                    }
                    // Both threads are static and loop over every registered instance, so they are
                    // started once across all hosts.
                    if (!FirstCMSInitialized)
                    {
                        //Start CMS monitor thread
                        cmsMonitorThread = new Thread(new ThreadStart(cmsMonitorThreadFunction));
                        // Background threads do not keep the process alive at exit.
                        cmsMonitorThread.Priority = ThreadPriority.Highest;
                        // A background thread does not keep the process alive when the application
                        // exits.
                        cmsMonitorThread.IsBackground = true;
                        // Starts the monitor loop. Its first pass waits for HashTableLock if
                        // another pass holds it.
                        cmsMonitorThread.Start();

                        //Start CMS event thread
                        cmsEventThread = new Thread(new ThreadStart(cmsEventThreadFunction));
                        // Both polling threads run at the highest priority. Most of each pass is
                        // spent waiting on SOAP calls, followed by a sleep.
                        cmsEventThread.Priority = ThreadPriority.Highest;
                        cmsEventThread.IsBackground = true;
                        // Starts the event loop. Its first pass for each instance runs the
                        // one-time content report.
                        cmsEventThread.Start();


                        // Set only after both threads have started. If a start throws, the catch
                        // below returns null and the flag stays false, so the next call tries
                        // again.
                        FirstCMSInitialized = true;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the message only. Failures from startSession, from the subscriptions
                    // and from the thread start all arrive here.
                    _log.Error("[BarcoInterface.GetInstance] Exception occured at connection to Barco CMS: " + ex.Message);
                    // Any failure during setup yields null. If the failure happens after
                    // startSession, that session is not ended here.
                    return null;
                }
            }
            else
            {
                // Logged as a warning; the method then returns null.
                _log.Warn("[BarcoInterface.GetInstance] No BarcoScreenEntity provided.");
            }
            // Either the shared instance for the host or null.
            return myInterface;
        }

        /// <summary>
        /// Ends every session and empties the registry. The polling threads see the exiting flag
        /// and stop on their next check.
        /// </summary>
        public static void DisposeConnections()
        {
            // Set before taking HashTableLock. A thread that is in the middle of a pass sees the
            // flag as soon as that pass ends and returns instead of sleeping.
            exiting = true;
            // Waiting for this lock also waits out any polling pass that is running, including its
            // remote calls.
            lock (HashTableLock)
            {
                _log.Info("[BarcoInterface.DisposeConnections] Trying to close all connections ");
                // Enumerates the registry while holding the lock, so no instance can be added
                // during shutdown.
                foreach (Object o in barcoInterfaces.Values)
                {
                    // Registry values are stored as object in the Hashtable and cast back here.
                    BarcoInterface myInterface = o as BarcoInterface;
                    try
                    {
                        // close() catches its own errors, so this catch only protects the logging
                        // around it.
                        myInterface.close();
                        // This message is logged even when close() failed, because close() reports
                        // failure through its return value, which is ignored here.
                        _log.Info("[BarcoInterface.DisposeConnections] Successfully closed connection with session ID: " + myInterface.sessionId);
                    }
                    catch (Exception)
                    {}
                }
                // Lets the next GetInstance start fresh polling threads.
                FirstCMSInitialized = false;
                // Emptying the registry means a later GetInstance for any host starts a new
                // session.
                barcoInterfaces.Clear();
            }
        }

        /// <summary>
        /// Returns the controller build string, or "" if the call fails.
        /// </summary>
        private string getBarcoCMSVersion()
        {
            // Starts empty. An empty result therefore means either a failed call or an empty build
            // string.
            string version = "";

            try
            {
                // Uses the same getVersion call that the monitor thread treats as a liveness
                // probe, and keeps only the build string.
                version = this.barcoCmsServer.getVersion(this.sessionId).buildInfo;
            }
            catch (Exception ex)
            {
                _log.Error("[BarcoInterface.getBarcoCMSVersion] Exception occured: " + ex.Message);
                // Failure is logged and reported as an empty string; nothing is thrown.
                return "";
            }
            return version;
        }

        /// <summary>
        /// Looks up the entity behind a grid element and mirrors it to the controller as a
        /// screen-capture, video or web source. It returns the controller's source, or null when
        /// the element is null, either lookup fails, the type is not one of the three, or any
        /// exception occurs.
        /// </summary>
        private sourceInfo addSource(SolneDor.IVS.Globals.GridElement gridElement)
        {
            // Stays null unless one of the three entity types is found and its add method returns
            // a source.
            sourceInfo sourceOfGridElement = null;
            // A null element only logs a warning and returns null.
            if (gridElement != null)
            {
                try
                {
                    // The local entity supplies the Parent ID that is used for screen-capture and
                    // video sources.
                    IEntity localEntity = this.entMgrProxy.GetLocalEntity(gridElement.ID);
                    // Filled by GetEntityByID. The primary entity supplies the type and the
                    // settings that are mirrored.
                    IEntity primaryEntity = null;
                    // Both the local entity and the primary entity must resolve with OK. Otherwise
                    // nothing is mirrored and null is returned.
                    Error err = this.entMgrProxy.GetEntityByID(gridElement.ID, out primaryEntity);
                    // All three conditions must hold. Any other outcome returns null, and callers
                    // then show the placeholder source.
                    if (localEntity != null && primaryEntity != null && err == Error.OK)
                    {
                        // The three flags are exclusive: the later checks run only while the
                        // earlier ones are false, so at most one is true.
                        bool isMediaSource = false;
                        bool isWebPage = false;
                        bool isScreenScrapingSource = false;
                        VideoSourceEntity videoSource = null;
                        WebPage webPage = null;
                        BarcoScreenScrapingEntity screenScrapingSource = null;
                        // Screen capture is checked before the general video type because a
                        // screen-capture entity may also count as a VIDEO_SOURCE subtype. With the
                        // order reversed, it would be mirrored as an RTSP video.
                        isScreenScrapingSource = this.entMgrProxy.IsSubType(EntityType.Device_BARCO_ScreenScraping, primaryEntity.Type); 
                        if (!isScreenScrapingSource)
                        {
                            // Checked only when the entity is not a screen-capture source.
                            isMediaSource = this.entMgrProxy.IsSubType(EntityType.VideoSource, primaryEntity.Type);
                            if (!isMediaSource)
                            {
                                // Checked only when neither of the two earlier types matched.
                                isWebPage = this.entMgrProxy.IsSubType(EntityType.WebPage, primaryEntity.Type);
                            }
                        }
                        // Exactly one branch runs, chosen in the order screen capture, video, web
                        // page.
                        if (isScreenScrapingSource)
                        {
                            // The as-cast gives the typed view that addScreenScrapingSource needs.
                            screenScrapingSource = primaryEntity as BarcoScreenScrapingEntity;
                            _log.Info("[BarcoInterface.addSource] GridElement contains barco screen scraping source. Entity ID of screen scraping source: " + screenScrapingSource.ID);
                            // Replaces localEntity with its parent, which then becomes the
                            // source's Parent before the source is mirrored.
                            this.entMgrProxy.GetEntityByID(localEntity.Parent.ID, out localEntity);
                            // The parent found above is attached to the source entity before it is
                            // mirrored.
                            screenScrapingSource.Parent = localEntity;
                            // Its exceptions are rethrown and then caught by the catch below,
                            // which turns them into a null result.
                            sourceOfGridElement = this.addScreenScrapingSource(screenScrapingSource);
                        }
                        else if (isMediaSource)
                        {
                            // Typed view of the video entity, used for the RTSP lookup and for the
                            // source name and tag.
                            videoSource = primaryEntity as VideoSourceEntity;
                            _log.Info("[BarcoInterface.addSource] GridElement contains video source. Entity ID of video source: " + videoSource.ID);
                            // Same parent replacement as in the screen-capture branch. getRTSPUrl
                            // later builds its media proxy from this entity with the new Parent
                            // set.
                            this.entMgrProxy.GetEntityByID(localEntity.Parent.ID, out localEntity);
                            // Sets the parent before getRTSPUrl is reached inside addVideoSource.
                            videoSource.Parent = localEntity;
                            sourceOfGridElement = this.addVideoSource(videoSource);
                        }
                        else if (isWebPage)
                        {
                            // Web pages keep their own Parent. Only name, ID and URL are mirrored.
                            webPage = primaryEntity as WebPage;
                            _log.Info("[BarcoInterface.addSource] GridElement contains web page source. Entity ID of web page source: " + webPage.ID);
                            // No parent lookup is needed because addWebSource reads only the
                            // page's own fields.
                            sourceOfGridElement = this.addWebSource(webPage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs and absorbs every failure, including those rethrown by the add methods,
                    // so the caller receives null.
                    _log.Error("[BarcoInterface.addSource] Exception occured in addSource: " + ex.Message);
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.addSource] No SolneDor.IVS.Globals.GridElement provided.");
            }
            // Null or the controller's record for the mirrored source.
            return sourceOfGridElement;
        }

        /// <summary>
        /// Finds or creates the controller source for a screen-capture entity. Exceptions are
        /// logged and rethrown to the caller.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo addScreenScrapingSource(SolneDor.IVS.Globals.BarcoScreenScrapingEntity screenScrapingSource)
        {
            // Stays null when creation fails and no existing source can be taken over.
            sourceInfo sourceInfoOfScreenScrapingSource = null;
            // A null entity logs a warning and returns null without any remote call.
            if (screenScrapingSource != null)
            {
                try
                {
                    // Each call reads the complete source list from the controller, which costs
                    // two round trips before any match is tried.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    // Details for every listed source, fetched in one batch call.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    // Decides below whether a new source must be created.
                    bool foundSource = false;
                    // An empty list skips the search and goes straight to creation.
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Screen-capture sources use the controller type codes "PRO", "VNC"
                            // and "SCN", so all three are searched whatever the entity's own type.
                            if (sourceInfo.type.Equals("PRO") || sourceInfo.type.Equals("VNC") || sourceInfo.type.Equals("SCN"))
                            {
                                // A match on either the tag (the entity ID) or the name is
                                // accepted. When only the name matches, the tag is overwritten
                                // with this entity's ID, so a name shared by two entities ends up
                                // belonging to whichever was synced last.
                                if ((sourceInfo.tags != null && sourceInfo.tags.Equals(screenScrapingSource.ID.ToString())) ||
                                    sourceInfo.name.Equals(screenScrapingSource.Name))
                                {
                                    // Only logs a warning. The retagging itself happens in
                                    // updateScreenScrapingParameters, which compares the tag with
                                    // the entity ID.
                                    if (sourceInfo.tags == null || !sourceInfo.tags.Equals(screenScrapingSource.ID.ToString()))
                                    {
                                        _log.Warn(" ScreenScrapingSource (" + sourceInfo.name + ") exists but has different EntityID. Changing existing ScreenScrapingSource to new ID amd Parameters. Please do not use identical Names for different IDs!");
                                    }
                                    // Logged for both tag matches and name matches.
                                    _log.Info("[BarcoInterface.addScreenScrapingSource] Screen scraping source (" + sourceInfo.name + ") already added. Checking parameter.");
                                    // Compares and rewrites both the general info and the detail
                                    // record. True means at least one write was sent.
                                    bool forceUpdateDisplets = this.updateScreenScrapingParameters(screenScrapingSource, sourceInfo);

                                    // When parameters were written, the source info is read again
                                    // so that the caller sees the stored state.
                                    if (forceUpdateDisplets)
                                    {
                                        sourceInfoOfScreenScrapingSource = this.barcoCmsServer.getSourceInfo(this.sessionId, sourceInfo.sourceId);
                                    }
                                    else
                                    {
                                        // Without writes, the record is returned as listed, which
                                        // still matches the controller.
                                        sourceInfoOfScreenScrapingSource = sourceInfo;
                                    }
                                    foundSource = true;
                                    // Stops at the first matching source. Later sources with the
                                    // same name or tag are left as they are.
                                    break;
                                }
                            }
                        }
                    }
                    // Reached when no source matched by tag or by name.
                    if (!foundSource)
                    {
                        // screen scraping source wasn't found, create a new one
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo screenSourceInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo();
                        // The detail record carries the connection and capture settings sent
                        // together with the info on creation.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.screenScrapeSourceDetail screenSourceDetail = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.screenScrapeSourceDetail();
                        // The name must match the entity's name, because the fallback after a name
                        // clash searches by this name.
                        screenSourceInfo.name = screenScrapingSource.Name;
                        // The entity ID stored as the tag is what later lookups, removals and the
                        // ID mapping in getPerspective rely on.
                        screenSourceInfo.tags = screenScrapingSource.ID.ToString();
                        // targetType is set only for the proactive type. The order of the flags
                        // decides which one wins if several are set: complete desktop, then
                        // desktop number, then window, then area.
                        if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.PRO)
                        {
                            // PRO is one of the three type codes that lookups and removals accept
                            // as a screen-capture source.
                            screenSourceInfo.type = "PRO";
                            // Example: with UseCompleteDesktop and UseWindow both set, targetType
                            // becomes Desktop.
                            if (screenScrapingSource.UseCompleteDesktop)
                            {
                                screenSourceDetail.targetType = "Desktop";
                            }
                            else if (screenScrapingSource.UseDesktopNumber)
                            {
                                screenSourceDetail.targetType = "DesktopIdent";
                            }
                            else if (screenScrapingSource.UseWindow)
                            {
                                screenSourceDetail.targetType = "Window";
                            }
                            else if (screenScrapingSource.UseArea)
                            {
                                // With none of the four flags set, a proactive source is created
                                // without a targetType.
                                screenSourceDetail.targetType = "Area";
                            }
                        }
                        // SCN sources are created without a targetType.
                        if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.SCN)
                        {
                            screenSourceInfo.type = "SCN";
                        }
                        // These three type checks are separate ifs, but only one can match a given
                        // ScrapingTyp value.
                        if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.VNC)
                        {
                            screenSourceInfo.type = "VNC";
                            // A VNC source always gets targetType VNC, whatever the Use* flags
                            // say.
                            screenSourceDetail.targetType = "VNC";
                        }
                        // Marked online and acknowledged, the same values the update method later
                        // enforces on existing sources.
                        screenSourceInfo.online = true;
                        // An empty timezone, set the same way for video and web sources.
                        screenSourceInfo.timezone = "";
                        screenSourceInfo.acknowledged = true;
                        // Sources are created at a fixed size of 200 by 200. The update methods
                        // use the same values to decide whether an existing source has drifted.
                        screenSourceInfo.height = 200;
                        // Width pairs with the height of 200 on the line above.
                        screenSourceInfo.width = 200;
                        // Connection settings go into the detail record, not the general info.
                        screenSourceDetail.host = screenScrapingSource.Hostname;
                        // The password is stored in the detail record on the controller, and the
                        // update method compares it with the entity's password.
                        screenSourceDetail.password = screenScrapingSource.Password;
                        // Port is cast to int before it is sent, because the SOAP field is an int.
                        screenSourceDetail.port = (int)screenScrapingSource.Port;
                        // Window title, desktop number and area are copied for every type,
                        // whichever targetType was chosen.
                        screenSourceDetail.windowTitle = screenScrapingSource.WindowName;
                        screenSourceDetail.desktopIdent = screenScrapingSource.DesktopNumber;
                        // RefreshPeriod maps to updateInterval, the same pairing that the update
                        // method compares.
                        screenSourceDetail.updateInterval = screenScrapingSource.RefreshPeriod;
                        // PeriodicRefresh maps to manualUpdateMode, again the pairing the update
                        // method uses.
                        screenSourceDetail.manualUpdateMode = screenScrapingSource.PeriodicRefresh;
                        // The capture area is sent in the entity's own units, without the ×10
                        // scaling used for displets.
                        screenSourceDetail.x = screenScrapingSource.Left;
                        screenSourceDetail.y = screenScrapingSource.Top;
                        screenSourceDetail.width = screenScrapingSource.Width;
                        // Height completes the area of Left, Top, Width and Height.
                        screenSourceDetail.height = screenScrapingSource.Height;
                        // The log names the source before the create call so that a failure can be
                        // traced to it.
                        _log.Info("[BarcoInterface.addScreenScrapingSource] Trying to create new screen scraping source with name: " + screenSourceInfo.name);
                        // Stays null unless creation succeeds or an existing source is taken over.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newSourceID = null;
                        try
                        {
                            // Creates the source from both records in one call. Only a
                            // SoapHeaderException is handled locally; any other exception goes to
                            // the outer catch.
                            newSourceID = this.barcoCmsServer.createScreenScrapeSource(this.sessionId, screenSourceInfo, screenSourceDetail);
                        }
                        catch (System.Web.Services.Protocols.SoapHeaderException ex)
                        {
                            // A name clash reported by the controller is detected from the message
                            // text. The existing source with that name is taken over and its
                            // parameters are updated. If the update reports no change, newSourceID
                            // stays null and the method returns null.
                            if (ex.Message.Contains("Source already exist"))
                            {
                                // Lists the sources again, because the clash means one with this
                                // name now exists.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourceIDs = this.barcoCmsServer.listSources(this.sessionId);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourcesInfo = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourceIDs);
                                // An empty list leaves newSourceID null.
                                if (sourcesInfo.Length > 0)
                                {
                                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo fittingSourceInfo in sourcesInfo)
                                    {
                                        // Matches by type code and exact name only, ignoring the
                                        // tag, because the clash was reported for the name.
                                        if ((fittingSourceInfo.type.Equals("VNC") || fittingSourceInfo.type.Equals("PRO") || fittingSourceInfo.type.Equals("SCN")) && fittingSourceInfo.name.Equals(screenSourceInfo.name))
                                        {
                                            try
                                            {
                                                // An exception here ends the search without logging,
                                                // and newSourceID stays null.
                                                bool forceUpdateDisplets = this.updateScreenScrapingParameters(screenScrapingSource, fittingSourceInfo);
                                                if (forceUpdateDisplets)
                                                {
                                                    // The taken-over source is used only when the update
                                                    // sent at least one write.
                                                    newSourceID = fittingSourceInfo.sourceId;
                                                }
                                                // Stops after the first source with a matching name,
                                                // whatever the update returned.
                                                break;
                                            }
                                            catch (Exception)
                                            {
                                                // A failing update is given up silently; the method
                                                // then returns null.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Left null when creation failed and no existing source could be taken
                        // over.
                        if (newSourceID != null)
                        {
                            // Reads the record back so the caller sees the controller's stored
                            // state, including the new ID.
                            sourceInfoOfScreenScrapingSource = this.barcoCmsServer.getSourceInfo(this.sessionId, newSourceID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged before rethrowing.
                    _log.Error("[BarcoInterface.addScreenScrapingSource] Exception occured in addScreenScrapingSource: " + ex.Message);
                    // Rethrown, so addSource's catch turns the failure into a null source.
                    throw;
                }
            }
            else
            {
                // Logged as a warning; the method then returns null.
                _log.Warn("[BarcoInterface.addScreenScrapingSource] No BarcoScreenScrapingEntity provided.");
            }
            // Null when nothing was found, created or taken over.
            return sourceInfoOfScreenScrapingSource;
        }

        /// <summary>
        /// Pushes the entity's settings onto an existing screen-capture source. Despite its name,
        /// the returned flag is true when something was written. For the proactive type it is
        /// always true, because targetType is always re-sent.
        /// </summary>
        private bool updateScreenScrapingParameters(SolneDor.IVS.Globals.BarcoScreenScrapingEntity screenScrapingSource, SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo screenScrapingSourceInfo)
        {
            // Starts false. Each block below that sends or prepares a write sets it to true.
            bool hasSameScreenScrapingParameters = false;
            // With a null argument no call is made and false is returned.
            if (screenScrapingSource != null && screenScrapingSourceInfo != null)
            {
                try
                {
                    // Stays "" for an unknown scraping type. The type check below then always
                    // differs and writes "" to the controller.
                    string screenScrapingType = "";
                    // Maps the entity's enum to the controller's type code. The three ifs are
                    // independent, and only one can match.
                    if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.PRO)
                    {
                        screenScrapingType = "PRO";
                    }
                    if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.SCN)
                    {
                        screenScrapingType = "SCN";
                    }
                    if (screenScrapingSource.ScrapingTyp == BarcoScreenScrapingType.VNC)
                    {
                        screenScrapingType = "VNC";
                    }
                    // Resets the general info to the fixed defaults when any field differs. The
                    // dimension key covers both width and height.
                    if (screenScrapingSourceInfo.name != screenScrapingSource.Name ||
                           screenScrapingSourceInfo.width != 200 ||
                           screenScrapingSourceInfo.height != 200 ||
                           screenScrapingSourceInfo.acknowledged != true ||
                           screenScrapingSourceInfo.online != true ||
                           screenScrapingSourceInfo.type != screenScrapingType ||
                           screenScrapingSourceInfo.tags != screenScrapingSource.ID.ToString())
                    {
                        // The local record is brought in line before it is written, so the
                        // returned object reflects the new values.
                        screenScrapingSourceInfo.name = screenScrapingSource.Name;
                        screenScrapingSourceInfo.width = 200;
                        screenScrapingSourceInfo.height = 200;
                        screenScrapingSourceInfo.acknowledged = true;
                        screenScrapingSourceInfo.online = true;
                        screenScrapingSourceInfo.type = screenScrapingType;
                        // Writes the entity ID as the tag. This is the retagging that takes over a
                        // source first found by name.
                        screenScrapingSourceInfo.tags = screenScrapingSource.ID.ToString();
                        _log.Info("[BarcoInterface.hasSameScreenScrapingParameters] Some default parameters of the screen scraping source " + screenScrapingSourceInfo.name + " was different, now updated to the standard");
                        // Only the listed keys are sent. timezone and description keep their
                        // stored values.
                        this.barcoCmsServer.setSourceInfo(this.sessionId, screenScrapingSourceInfo.sourceId, screenScrapingSourceInfo, new string[] { "name", "dimension", "online", "acknowledged", "type", "tags" });
                        // Marks that a write happened, which makes the caller read the record
                        // back.
                        hasSameScreenScrapingParameters = true;
                    }
                    // The detail record is fetched even when the info was just rewritten, because
                    // it is a separate record on the controller.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.screenScrapeSourceDetail screenScrapingSourceDetail = this.barcoCmsServer.getScreenScrapeSourceDetail(this.sessionId, screenScrapingSourceInfo.sourceId);
                    // A null window title on the controller does not count as a difference, so in
                    // that case a differing window name alone does not trigger a write.
                    if (screenScrapingSourceDetail.host != screenScrapingSource.Hostname || 
                        screenScrapingSourceDetail.password != screenScrapingSource.Password ||
                        screenScrapingSourceDetail.port != (int)screenScrapingSource.Port ||
                        screenScrapingSourceDetail.desktopIdent != screenScrapingSource.DesktopNumber ||
                        screenScrapingSourceDetail.updateInterval != screenScrapingSource.RefreshPeriod ||
                        screenScrapingSourceDetail.manualUpdateMode != screenScrapingSource.PeriodicRefresh ||
                        screenScrapingSourceDetail.x != screenScrapingSource.Left ||
                        screenScrapingSourceDetail.y != screenScrapingSource.Top ||
                        screenScrapingSourceDetail.width != screenScrapingSource.Width ||
                        screenScrapingSourceDetail.height != screenScrapingSource.Height ||
                       (screenScrapingSourceDetail.windowTitle != null && screenScrapingSourceDetail.windowTitle != screenScrapingSource.WindowName))
                    {
                        // All detail fields are overwritten together once any one of them differs.
                        screenScrapingSourceDetail.host = screenScrapingSource.Hostname;
                        screenScrapingSourceDetail.password = screenScrapingSource.Password;
                        screenScrapingSourceDetail.port = (int)screenScrapingSource.Port;
                        // Window name is copied even when the controller held a null title.
                        screenScrapingSourceDetail.windowTitle = screenScrapingSource.WindowName;
                        screenScrapingSourceDetail.desktopIdent = screenScrapingSource.DesktopNumber;
                        screenScrapingSourceDetail.updateInterval = screenScrapingSource.RefreshPeriod;
                        screenScrapingSourceDetail.manualUpdateMode = screenScrapingSource.PeriodicRefresh;
                        screenScrapingSourceDetail.x = screenScrapingSource.Left;
                        screenScrapingSourceDetail.y = screenScrapingSource.Top;
                        screenScrapingSourceDetail.width = screenScrapingSource.Width;
                        screenScrapingSourceDetail.height = screenScrapingSource.Height;
                        // Sets the flag, so the detail write below is sent.
                        hasSameScreenScrapingParameters = true;
                    }
                    // Any proactive source with one of the flags set always triggers a write of
                    // the detail record.
                    if (screenScrapingType.Equals("PRO"))
                    {
                        // Same precedence as on creation: complete desktop, then desktop number,
                        // then window, then area.
                        if (screenScrapingSource.UseCompleteDesktop)
                        {
                            screenScrapingSourceDetail.targetType = "Desktop";
                            hasSameScreenScrapingParameters = true;
                        }
                        else if (screenScrapingSource.UseDesktopNumber)
                        {
                            screenScrapingSourceDetail.targetType = "DesktopIdent";
                            hasSameScreenScrapingParameters = true;     
                        }
                        else if (screenScrapingSource.UseWindow)
                        {
                            screenScrapingSourceDetail.targetType = "Window";
                            hasSameScreenScrapingParameters = true;
                        }
                        else if (screenScrapingSource.UseArea)
                        {
                            screenScrapingSourceDetail.targetType = "Area";
                            hasSameScreenScrapingParameters = true;     
                        }
                    }
                    // One write covers the changes found in the detail and, for proactive sources,
                    // the targetType.
                    if (hasSameScreenScrapingParameters)
                    {
                        // Names the detail fields that setScreenScrapeSourceDetail applies. Fields
                        // not listed keep their stored values.
                        string[] keys = new string[] { 
                            "host", 
                            "password", 
                            "port", 
                            "targetType", 
                            "scrapingArea", 
                            "windowTitle", 
                            "manualUpdateMode", 
                            "updateInterval", 
                            "desktopIdent", 
                            "dimension" };
                        // Both branches send identical key names.
                        if (this.caseSensitiveCMS)
                        {
                            // Chosen when caseSensitiveCMS is true, with the same names as the
                            // default array.
                            keys = new string[] { 
                            "host", 
                            "password", 
                            "port", 
                            "targetType", 
                            "scrapingArea", 
                            "windowTitle", 
                            "manualUpdateMode", 
                            "updateInterval", 
                            "desktopIdent", 
                            "dimension" };
                        }
                        // Sends the whole detail object with the fixed key list. Fields that were
                        // not changed are written back with the values just read.
                        this.barcoCmsServer.setScreenScrapeSourceDetail(this.sessionId, screenScrapingSourceInfo.sourceId, screenScrapingSourceDetail, keys);
                    }
                    
                }
                catch (Exception ex)
                {
                    // The log tag uses an older method name; the message names this method.
                    _log.Error("[BarcoInterface.hasSameScreenScrapingParameters] Exception occured in updateScreenScrapingParameters: " + ex.Message);
                    // Rethrown to addScreenScrapingSource, which logs it and rethrows it again.
                    throw;
                }
            }
            // True when any write was sent or prepared, false otherwise.
            return hasSameScreenScrapingParameters;
        }

        /// <summary>
        /// Deletes the screen-capture source whose tag equals the entity ID. It returns false when
        /// the entity is null, nothing matches, or the call fails. Only the first match is removed.
        /// </summary>
        public bool removeScreenScrapingSource(SolneDor.IVS.Globals.BarcoScreenScrapingEntity screenScrapingSource)
        {
            // A null entity logs a warning and returns false.
            if (screenScrapingSource != null)
            {
                try
                {
                    // Reads all sources and their info on every removal.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    // An empty list falls through to the final false.
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Untagged sources are skipped, so a source that matches only by name
                            // is not removed until it has been retagged.
                            if (sourceInfo.tags != null)
                            {
                                // Requires one of the three screen-capture type codes and an exact
                                // tag match with the entity ID.
                                if ((sourceInfo.type.Equals("PRO") || sourceInfo.type.Equals("VNC") || sourceInfo.type.Equals("SCN")) && sourceInfo.tags.Equals(screenScrapingSource.ID.ToString()))
                                {
                                    // screen scraping source was found, delete it
                                    _log.Info("[BarcoInterface.removeScreenScrapingSource] Trying to remove the video source: " + sourceInfo.name);
                                    // forceRemoveSource is used, and its boolean result becomes
                                    // the method's result.
                                    return this.barcoCmsServer.forceRemoveSource(this.sessionId, sourceInfo.sourceId);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.removeScreenScrapingSource] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                // Logged as a warning for a null entity.
                _log.Warn("[BarcoInterface.removeScreenScrapingSource] No BarcoScreenScrapingEntity provided.");
            }
            // Reached when no source matched.
            return false;
        }

        /// <summary>
        /// Finds or creates the controller video source for a camera entity and keeps its URL in
        /// line with the current RTSP URL. Exceptions are rethrown.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo addVideoSource(SolneDor.IVS.Globals.VideoSourceEntity videoSource)
        {
            // Stays null when creation fails and no existing source can be taken over.
            sourceInfo sourceInfoOfVideoSource = null;
            // A null entity logs a warning and returns null.
            if (videoSource != null)
            {
                try
                {
                    // Every call reads the complete source list first, as the screen-capture path
                    // does.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    // Decides below whether a new video source must be created.
                    bool foundSource = false;
                    // An empty list skips the search and goes straight to creation.
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Only sources of type "VIDEO" are considered, matched by tag or by
                            // name as for screen-capture sources.
                            if (sourceInfo.type.Equals("VIDEO"))
                            {
                                // Matches by tag or by exact name. The type filter has already
                                // limited the candidates to video sources.
                                if ((sourceInfo.tags != null &&
                                    sourceInfo.tags.Equals(videoSource.ID.ToString())) ||
                                    sourceInfo.name.Equals(videoSource.Name))
                                {
                                    // Only logs a warning. The retagging happens in the default
                                    // check just below.
                                    if (sourceInfo.tags == null || !sourceInfo.tags.Equals(videoSource.ID.ToString()))
                                    {
                                        _log.Warn(" VideoSource (" + sourceInfo.name + ") exists but has different EntityID. Changing existing VideoSource to new ID amd Parameters. Please do not use identical Names for different IDs!");
                                    }
                                    Entity pageParent = videoSource.Parent as Entity;
                                    _log.Info("[BarcoInterface.addVideoSource] Video source (" + sourceInfo.name + ") already added. Checking parameter.");
                                    // Any difference in name, the 200 by 200 size, the flags or
                                    // the tag resets all of them in one write.
                                    if (sourceInfo.name != videoSource.Name ||
                                           sourceInfo.width != 200 ||
                                           sourceInfo.height != 200 ||
                                           sourceInfo.acknowledged != true ||
                                           sourceInfo.online != true ||
                                           sourceInfo.tags == null ||
                                           !sourceInfo.tags.Equals(videoSource.ID.ToString()))
                                    {
                                        // The local record is changed first, so it is the record
                                        // that this method returns.
                                        sourceInfo.name = videoSource.Name;
                                        sourceInfo.tags = videoSource.ID.ToString();
                                        sourceInfo.width = 200;
                                        sourceInfo.height = 200;
                                        sourceInfo.acknowledged = true;
                                        sourceInfo.online = true;
                                        _log.Info("[BarcoInterface.addVideoSource] Some default parameters of the video source " + sourceInfo.name + " was different, now updated to the standard");
                                        // Type and timezone are not in the key list, so they keep
                                        // their stored values.
                                        this.barcoCmsServer.setSourceInfo(this.sessionId, sourceInfo.sourceId, sourceInfo, new string[] { "name", "dimension", "online", "acknowledged", "tags" });
                                    }
                                    // The video detail holds the stream URL and is compared
                                    // separately from the general info.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.videoSourceDetail videoSourceDetail = this.barcoCmsServer.getVideoSourceDetail(this.sessionId, sourceInfo.sourceId);
                                    // The URL is rebuilt on every sync, so a change of stream mode
                                    // between multicast and unicast is pushed to an existing
                                    // source.
                                    string url = this.getRTSPUrl(videoSource);
                                    // A plain string comparison, so any difference in scheme or
                                    // path rewrites the URL.
                                    if (videoSourceDetail.url != url)
                                    {
                                        // The new URL is set on the fetched detail and written
                                        // back below.
                                        videoSourceDetail.url = url;
                                        _log.Info("[BarcoInterface.addVideoSource] Video source URL of " + sourceInfo.name + " is different to SolneDor, updating it to: " + url);
                                        // Only the url key is written; the other detail fields
                                        // stay as stored.
                                        this.barcoCmsServer.setVideoSourceDetail(this.sessionId, sourceInfo.sourceId, videoSourceDetail, new string[] { "url" });
                                    }
                                    // Returns the local record, adjusted if defaults were reset,
                                    // without reading it back.
                                    sourceInfoOfVideoSource = sourceInfo;
                                    foundSource = true;
                                    // Stops at the first match. Later video sources with the same
                                    // name or tag are left as they are.
                                    break;
                                }
                            }
                        }
                    }
                    // Reached when no video source matched by tag or by name.
                    if (!foundSource)
                    {
                        Entity pageParent = videoSource.Parent as Entity;
                        // video source wasn't found, create a new one
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo newSourceInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo();
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.videoSourceDetail videoSourceDetail = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.videoSourceDetail();
                        // The name must match the entity's name, because the clash fallback
                        // searches by this name.
                        newSourceInfo.name = videoSource.Name;
                        // The entity ID stored as the tag is what later lookups and removals
                        // match.
                        newSourceInfo.tags = videoSource.ID.ToString();
                        // VIDEO is the type code that lookups, removals and the clash fallback
                        // filter on.
                        newSourceInfo.type = "VIDEO";
                        newSourceInfo.online = true;
                        newSourceInfo.timezone = "";
                        // Online and acknowledged match the values enforced on existing sources.
                        newSourceInfo.acknowledged = true;
                        // The 200 by 200 size is the same default that the existing-source check
                        // compares against.
                        newSourceInfo.width = 200;
                        newSourceInfo.height = 200;
                        // The URL is resolved once here. getRTSPUrl returns a text notice instead
                        // of a URL when none is available.
                        videoSourceDetail.url = this.getRTSPUrl(videoSource);
                        _log.Info("[BarcoInterface.addVideoSource] Trying to create new video source with name: " + newSourceInfo.name);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newSourceID = null;
                        try
                        {
                            // Creates the source with its info and URL. Only a SoapHeaderException
                            // is handled here.
                            newSourceID = this.barcoCmsServer.createVideoSource(this.sessionId, newSourceInfo, videoSourceDetail);
                        }
                        catch (System.Web.Services.Protocols.SoapHeaderException ex)
                        {
                            // On a name clash, the existing video source is retagged and reused.
                            // The detail URL is not sent on this path.
                            if (ex.Message.Contains("Source already exist"))
                            {
                                // Lists the sources again to find the one whose name clashed.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourceIDs = this.barcoCmsServer.listSources(this.sessionId);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourcesInfo = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourceIDs);
                                if (sourcesInfo.Length > 0)
                                {
                                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo fittingSourceInfo in sourcesInfo)
                                    {
                                        // Matches by type and exact name only, ignoring the tag.
                                        if (fittingSourceInfo.type.Equals("VIDEO") && fittingSourceInfo.name.Equals(newSourceInfo.name))
                                        {
                                            try
                                            {
                                                // Writes the new record onto the existing source,
                                                // which retags it with this entity's ID.
                                                this.barcoCmsServer.setSourceInfo(this.sessionId, fittingSourceInfo.sourceId, newSourceInfo, new string[] { "name", "dimension", "online", "acknowledged", "tags", "url" });
                                                // The existing source is used even though its URL
                                                // was not updated on this path.
                                                newSourceID = fittingSourceInfo.sourceId;
                                                break;
                                            }
                                            catch (Exception)
                                            {
                                                // A failing write is given up silently, and
                                                // newSourceID stays null.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (newSourceID != null)
                        {
                            // Reads the record back so the caller sees the stored state.
                            sourceInfoOfVideoSource = this.barcoCmsServer.getSourceInfo(this.sessionId, newSourceID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged before rethrowing.
                    _log.Error("[BarcoInterface.addVideoSource] Exception occured in addVideoSource: " + ex.Message);
                    // Rethrown, so addSource's catch turns the failure into a null source.
                    throw;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.addVideoSource] No VideoSourceEntity provided.");
            }
            // Null when nothing was found, created or taken over.
            return sourceInfoOfVideoSource;
        }

        /// <summary>
        /// Turns the media server's RTSP URL into the controller's stream URL. The scheme is
        /// replaced with axrtpm for multicast or axrtpu for unicast, and the rest of the URL is
        /// kept.
        /// </summary>
        private string getRTSPUrl(SolneDor.IVS.Globals.VideoSourceEntity videoSource)
        {
            // Stays null when the media proxy reports no RTSP path.
            string RTSPPath = null;
            // A new media proxy is built for each call, based on the entity.
            SolneDor.IVS.Utils.MediaSourceProxy mediaProxy = new MediaSourceProxy(videoSource);
            // A non-OK result is only logged. Any path that came back is still used.
            Error proxyError = mediaProxy.GetRTSPInfo(videoSource.ID, out RTSPPath);
            if(proxyError != Error.OK)
            {
                // Logs the error with its code.
                _log.Error("[BarcoInterface.getRTSPUrl] " + proxyError.ToStringWithCode());
            }
            // A null path leads to the notice text at the end instead of a URL.
            if (RTSPPath != null)
            {
                _log.Info("[BarcoInterface.getRTSPUrl] Received RTSP URL for " + videoSource.Name + ". URL: " + RTSPPath);
                // Keeps the text from the first "//" onward, dropping only the scheme and its
                // colon. A path without "//" makes IndexOf return -1, Substring throws, and
                // addSource then returns null.
                string path = RTSPPath.Substring(RTSPPath.IndexOf("//"));
                bool isMulticast = false;
                // The profile comes from the event manager of the video source's own installation.
                SolneDor.IVS.Globals.Profile profile = CoreServiceHelper.GetIEventMgrProxy(videoSource.InstallationID).Profile;
                // Without a profile the stream stays unicast.
                if (profile != null)
                {
                
                    // Multicast is chosen only when the profile carrying the event manager's
                    // normal classification transmits as RTP multicast. Without a profile the
                    // stream stays unicast.
                    int videoClassificationNormal = profile.VideoClassificationNormal;
                    // The base profile is checked first. Example: with a normal classification of
                    // 2 and base classifications containing 2, only the base transmission type
                    // decides.
                    if (videoSource.BaseProfileClassifications.Contains(videoClassificationNormal))
                    {
                        // Only RTP over UDP multicast counts as multicast; any other transmission
                        // gives unicast.
                        if (videoSource.BaseProfileTransmission.TransmissionType == TransmissionType.RTP_Over_UDP_Multicast)
                        {
                            isMulticast = true;
                        }
                    }
                    else
                    {
                        // When the base profile lacks the classification, the first video profile
                        // that has it decides. Later profiles are not looked at.
                        for (int i = 0; i < videoSource.VideoProfiles.Count; i++)
                        {
                            // Profiles are checked in list order for the normal classification.
                            if (videoSource.VideoProfiles[i].Classifications.Contains(videoClassificationNormal))
                            {
                                if (videoSource.VideoProfiles[i].Transmission.TransmissionType != TransmissionType.RTP_Over_UDP_Multicast)
                                {
                                    // The first matching profile is not multicast, so the search
                                    // ends and the stream stays unicast.
                                    break;
                                }
                                // The first matching profile transmits as multicast.
                                isMulticast = true;
                                break;
                            }
                        }
                    }
                }
                // For example, a multicast stream gives "axrtpm:" followed by the kept "//" path,
                // so only the scheme differs from the media server's URL.
                if (isMulticast)
                {
                    return "axrtpm:" + path;
                }
                // Unicast is the default whenever multicast was not confirmed.
                return "axrtpu:" + path;
            }
            // Logged at Info level. The missing URL is not treated as an error here.
            _log.Info("[BarcoInterface.getRTSPUrl] No RTSP URL for " + videoSource.Name + " received.");
            // With no RTSP URL, this text is returned and stored as the source URL, so the wall
            // shows no stream.
            string rtspUrl = " No RTSP URL for " + videoSource.Name + " available";
            // A text value instead of a URL. addVideoSource stores it as the source URL and
            // compares it on later syncs.
            return rtspUrl;
        }

        /// <summary>
        /// Deletes the "VIDEO" source tagged with the entity ID. It returns false when nothing
        /// matches or the call fails.
        /// </summary>
        public bool removeVideoSource(SolneDor.IVS.Globals.VideoSourceEntity videoSource)
        {
            // A null entity logs a warning and returns false.
            if (videoSource != null)
            {
                try
                {
                    // Reads all sources and their info on every removal.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Untagged sources and sources of other types are skipped.
                            if (sourceInfo.tags != null && sourceInfo.type.Equals("VIDEO"))
                            {
                                // An exact tag match with the entity ID is required; a name match
                                // is not enough for removal.
                                if (sourceInfo.tags.Equals(videoSource.ID.ToString()))
                                {
                                    // video source was found, delete it
                                    _log.Info("[BarcoInterface.removeVideoSource] Trying to remove the video source: " + sourceInfo.name);
                                    // forceRemoveSource is used, and its result is returned after
                                    // the first match.
                                    return this.barcoCmsServer.forceRemoveSource(this.sessionId, sourceInfo.sourceId);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.removeVideoSource] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.removeVideoSource] No VideoSourceEntity provided.");
            }
            // Reached when no tagged video source matched.
            return false;
        }

        /// <summary>
        /// Finds or creates the controller web source for a web page entity and keeps its URL in
        /// line. Exceptions are rethrown.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo addWebSource(WebPage pageSource)
        {
            // Stays null when creation fails and no existing source can be taken over.
            sourceInfo sourceInfoOfWebPageSource = null;
            // A null page logs a warning and returns null.
            if (pageSource != null)
            {
                try
                {
                    // Every call reads the complete source list first, as the other add methods
                    // do.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    // Decides below whether a new web source must be created.
                    bool foundSource = false;
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Only sources of type WEB are candidates.
                            if (sourceInfo.type.Equals("WEB"))
                            {
                                // Matches by tag or by exact name, as the other source types do.
                                if ((sourceInfo.tags != null &&
                                    sourceInfo.tags.Equals(pageSource.ID.ToString())) ||
                                    sourceInfo.name.Equals(pageSource.Name))
                                {
                                    // Only logs a warning. The retagging happens in the default
                                    // check just below.
                                    if (sourceInfo.tags == null || !sourceInfo.tags.Equals(pageSource.ID.ToString()))
                                    {
                                        _log.Warn(" Web page source (" + sourceInfo.name + ") exists but has different EntityID. Changing existing Web page source to new ID amd Parameters. Please do not use identical Names for different IDs!");
                                    }
                                    _log.Info("[BarcoInterface.addWebSource] Web page source (" + sourceInfo.name + ") already added. Checking parameter.");
                                    // Unlike video sources, web sources have no fixed dimension to
                                    // check or reset.
                                    if (sourceInfo.name != pageSource.Name ||
                                           sourceInfo.online != true ||
                                           sourceInfo.acknowledged != true ||
                                           sourceInfo.tags == null ||
                                           !sourceInfo.tags.Equals(pageSource.ID.ToString()))
                                    {
                                        // The local record is changed first, so it is the record
                                        // that this method returns.
                                        sourceInfo.name = pageSource.Name;
                                        sourceInfo.tags = pageSource.ID.ToString();
                                        // Type, timezone and description are set locally, but the
                                        // key list below sends only name, online, acknowledged and
                                        // tags.
                                        sourceInfo.type = "WEB";
                                        sourceInfo.online = true;
                                        sourceInfo.timezone = "";
                                        sourceInfo.description = "";
                                        sourceInfo.acknowledged = true;
                                        _log.Info("[BarcoInterface.addWebSource] Some default parameters of the Web Page" + sourceInfo.name + " was different, now updated to " + pageSource.Name);
                                        // The general info is written with the listed keys only.
                                        this.barcoCmsServer.setSourceInfo(this.sessionId, sourceInfo.sourceId, sourceInfo, new string[] { "name", "online", "acknowledged", "tags" });
                                    }
                                    // The web detail holds the page URL and is compared
                                    // separately.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.webSourceDetail webSourceDetail = this.barcoCmsServer.getWebSourceDetail(this.sessionId, sourceInfo.sourceId);
                                    // The entity's URL is compared as stored, without any
                                    // normalisation.
                                    if (webSourceDetail.url != pageSource.URL)
                                    {
                                        webSourceDetail.url = pageSource.URL;
                                        _log.Info("[BarcoInterface.addWebSource] Web page source URL of " + sourceInfo.name + " is different to SolneDor, updating it to: " + pageSource.URL);
                                        // Only the url key is written.
                                        this.barcoCmsServer.setWebSourceDetail(this.sessionId, sourceInfo.sourceId, webSourceDetail, new string[] { "url" });
                                    }
                                    // Returns the local record without reading it back.
                                    sourceInfoOfWebPageSource = sourceInfo;
                                    foundSource = true;
                                    // Stops at the first matching web source.
                                    break;
                                }
                            }
                        }
                    }
                    if (!foundSource)
                    {
                        // web page source wasn't found, create a new one
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo newSourceInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo();
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.webSourceDetail webSourceDetail = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.webSourceDetail();
                        // The name must match the entity's name, because the clash fallback
                        // searches by this name.
                        newSourceInfo.name = pageSource.Name;
                        // The page ID stored as the tag is what later lookups and removals match.
                        newSourceInfo.tags = pageSource.ID.ToString();
                        // WEB is the type code that lookups and removals filter on.
                        newSourceInfo.type = "WEB";
                        newSourceInfo.online = true;
                        newSourceInfo.timezone = "";
                        // Description is left empty on creation.
                        newSourceInfo.description = "";
                        newSourceInfo.acknowledged = true;
                        // The page URL is sent as stored. Unlike video sources, it is not rebuilt.
                        webSourceDetail.url = pageSource.URL;
                        _log.Info("[BarcoInterface.addWebSource] Trying to create a new webpage source: " + newSourceInfo.name);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newSourceID = null;
                        try
                        {
                            // Creates the source with its info and URL. Only a SoapHeaderException
                            // is handled here.
                            newSourceID = this.barcoCmsServer.createWebSource(this.sessionId, newSourceInfo, webSourceDetail);
                        }
                        catch (System.Web.Services.Protocols.SoapHeaderException ex)
                        {
                            // On a name clash, the existing web source is retagged and gets the
                            // new URL before it is reused.
                            if (ex.Message.Contains("Source already exist"))
                            {
                                // Lists the sources again to find the one whose name clashed.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourceIDs = this.barcoCmsServer.listSources(this.sessionId);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourcesInfo = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourceIDs);
                                if (sourcesInfo.Length > 0)
                                {
                                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo fittingSourceInfo in sourcesInfo)
                                    {
                                        // Matches by type and exact name only, ignoring the tag.
                                        if (fittingSourceInfo.type.Equals("WEB") && fittingSourceInfo.name.Equals(newSourceInfo.name))
                                        {
                                            try
                                            {
                                                // Retags and resets the existing source with the new
                                                // record.
                                                this.barcoCmsServer.setSourceInfo(this.sessionId, fittingSourceInfo.sourceId, newSourceInfo, new string[] { "name", "online", "acknowledged", "tags" });
                                                // The URL is written separately through the web
                                                // detail.
                                                this.barcoCmsServer.setWebSourceDetail(this.sessionId, fittingSourceInfo.sourceId, webSourceDetail, new string[] { "url" });
                                                newSourceID = fittingSourceInfo.sourceId;
                                                break;
                                            }
                                            catch (Exception)
                                            {
                                                // A failing write is given up silently, and
                                                // newSourceID stays null.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (newSourceID != null)
                        {
                            // Reads the record back so the caller sees the stored state.
                            sourceInfoOfWebPageSource = this.barcoCmsServer.getSourceInfo(this.sessionId, newSourceID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.addWebSource] Exception occured in addWebSource: " + ex.Message);
                    // Rethrown, so addSource's catch turns the failure into a null source.
                    throw;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.addWebSource] No WebPage provided.");
            }
            // Null when nothing was found, created or taken over.
            return sourceInfoOfWebPageSource;
        }

        /// <summary>
        /// Deletes the "WEB" source tagged with the page ID. It returns false when nothing matches
        /// or the call fails.
        /// </summary>
        public bool removeWebSource(WebPage pageSource)
        {
            // A null page logs a warning and returns false.
            if (pageSource != null)
            {
                try
                {
                    // Reads all sources and their info on every removal.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourcesIDs = this.barcoCmsServer.listSources(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sources = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourcesIDs);
                    if (sources.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sources)
                        {
                            // Untagged sources and sources of other types are skipped.
                            if (sourceInfo.tags != null && sourceInfo.type.Equals("WEB"))
                            {
                                // An exact tag match with the page ID is required.
                                if (sourceInfo.tags.Equals(pageSource.ID.ToString()))
                                {
                                    // web page source was found, delete it
                                    _log.Info("[BarcoInterface.removeWebSource] Trying to remove the webpage source: " + sourceInfo.name);
                                    // forceRemoveSource is used, and its result is returned after
                                    // the first match.
                                    return this.barcoCmsServer.forceRemoveSource(this.sessionId, sourceInfo.sourceId);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.removeWebSource] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.removeWebSource] No WebPage provided.");
            }
            // Reached when no tagged web source matched.
            return false;
        }

        /// <summary>
        /// Mirrors a layer as a controller perspective of 1000 by 1000 units. A matching
        /// perspective is brought in line with the layer, and a missing one is created. Exceptions
        /// are rethrown.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo addPerspective(SolneDor.IVS.Globals.GridLayerEntity layerEntity)
        {
            // Stays null for a null layer. Otherwise it holds the matched or the newly created
            // perspective.
            perspectiveInfo perspectiveInfoOfLayerEntity = null;
            if (layerEntity != null)
            {
                try
                {
                    // Decides below whether a new perspective must be created.
                    bool foundPerspective = false;
                    // Lists every perspective on the controller, including copies shared by
                    // loadPerspective.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] perspectiveIDs = this.barcoCmsServer.listPerspectives(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo[] perspectives = this.barcoCmsServer.getPerspectivesInfo(this.sessionId, perspectiveIDs);
                    // An empty list skips the search and creates a new perspective.
                    if (perspectives.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspecinfo in perspectives)
                        {
                            // Matches by the tag holding OriginalEntityID. A case-insensitive name
                            // match is used only when the controller is configured as not
                            // case-sensitive.
                            if ((perspecinfo.tags != null && perspecinfo.tags.Equals(layerEntity.OriginalEntityID.ToString())) || (!this.caseSensitiveCMS && perspecinfo.name.ToLower().Equals(layerEntity.Name.ToLower())))
                            {
                                // Only logs a warning. The retagging is written by
                                // setPerspectiveInfo at the end of this branch.
                                if (perspecinfo.tags == null || !perspecinfo.tags.Equals(layerEntity.OriginalEntityID.ToString()))
                                {
                                    _log.Warn(" Perspective (" + perspecinfo.name + ") exists but has different EntityID. Changing existing perspective to new ID amd Parameters. Please do not use identical Names for different IDs!");
                                }
                                // The listed info object is modified and written back at the end
                                // of this branch.
                                perspectiveInfoOfLayerEntity = perspecinfo;
                                // The name is set from the layer even when the perspective was
                                // matched by its tag.
                                perspectiveInfoOfLayerEntity.name = layerEntity.Name;
                                perspectiveInfoOfLayerEntity.tags = layerEntity.OriginalEntityID.ToString();
                                // Stored perspectives are marked read-only. loadPerspective shows
                                // a copy of them, never the perspective itself.
                                perspectiveInfoOfLayerEntity.readOnly = true;
                                _log.Info("[BarcoInterface.addPerspective] Perspective (" + perspectiveInfoOfLayerEntity.name + ") was already added. Checking parameters.");

                                // Current displets, all sources and their info are fetched once
                                // and used for the layout comparison below.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDsOfGridLayer = this.barcoCmsServer.getDisplets(this.sessionId, perspectiveInfoOfLayerEntity.perspectiveId);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] displetInfoOfGridLayer = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetIDsOfGridLayer);
                                // The source list is read before the background thread starts, so
                                // sources that thread creates are not in it.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourceIDsArray = this.barcoCmsServer.listSources(this.sessionId);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourceInfoArray = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourceIDsArray);
                                // A layer without elements takes the placeholder branch further
                                // below.
                                if (layerEntity.GridElements.Count > 0)
                                {
                                    // Syncs every element's source on a low-priority background
                                    // thread while the layout is compared here. The thread and the
                                    // code below may both create the same source, and a create
                                    // that clashes falls back to the "Source already exist" path.
                                    ParameterizedThreadStart gridStart = new ParameterizedThreadStart(checkSources);
                                    // Runs checkSources on this instance with the layer's own
                                    // list, which checkSources only reads.
                                    Thread gridThread = new Thread(gridStart);
                                    // Lowest priority, because this comparison does not wait for
                                    // the sync.
                                    gridThread.Priority = ThreadPriority.Lowest;
                                    gridThread.IsBackground = true;
                                    _log.Info("[BarcoInterface.addPerspective] Starting thread to check sources of GridElements from " + perspectiveInfoOfLayerEntity.name);
                                    // The thread is not joined; this method continues without
                                    // waiting for it.
                                    gridThread.Start(layerEntity.GridElements);
                                    

                                    // One flag per grid element, in the order of GridElements. It
                                    // is true once a displet of matching geometry was found.
                                    bool[] gridElementFits = new bool[layerEntity.GridElements.Count];
                                    // Becomes true when any element has no displet of matching
                                    // geometry.
                                    bool cmsDifferent = false;
                                    // Index into gridElementFits, advanced once per element.
                                    int index = 0;
                                    // Copy of the displet list, from which matched displets are
                                    // removed.
                                    ArrayList dispcopy = new ArrayList();
                                    // Works on a copy so that each displet can be claimed by only
                                    // one element. Removing from the list being iterated is
                                    // allowed here only because the loop breaks right after.
                                    dispcopy.AddRange(displetInfoOfGridLayer);
                                    // Elements are matched in list order, so an earlier element
                                    // claims a displet before a later one with the same geometry.
                                    foreach (SolneDor.IVS.Globals.GridElement gridElement in layerEntity.GridElements)
                                    {
                                        // Each remaining displet is tried until one matches.
                                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo fittingIndexDisplets in dispcopy)
                                        {
                                            // Geometry is compared in perspective units with a
                                            // tolerance of ±1.
                                            if (this.checkDispletsGridElementDimensions(gridElement, fittingIndexDisplets))
                                            {
                                                // Marks this element as having a displet of matching
                                                // geometry.
                                                gridElementFits[index] = true;                                                
                                                bool sourceFitsFittingDisplet = false;
                                                // Searches the sources listed earlier for one that
                                                // is both on this displet and tagged with the
                                                // element ID.
                                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sourceInfoArray)
                                                {
                                                    // Example: a displet showing source 55 fits element
                                                    // 1001 only if source 55's tag is "1001".
                                                    if (fittingIndexDisplets.sourceId.id == sourceInfo.sourceId.id && sourceInfo.tags != null && sourceInfo.tags.Equals(gridElement.ID.ToString()))
                                                    {
                                                        sourceFitsFittingDisplet = true;
                                                        break;
                                                    }
                                                }
                                                // When the geometry matches but the displet shows
                                                // another source, only the source is swapped and the
                                                // layout is kept.
                                                if (!sourceFitsFittingDisplet)
                                                {
                                                    // The result is ignored. A failed swap leaves the
                                                    // old source and does not force a rebuild.
                                                    this.changeDispletSource(fittingIndexDisplets, gridElement);
                                                }
                                                // The matched displet leaves the copy so no later
                                                // element can claim it.
                                                dispcopy.Remove(fittingIndexDisplets);
                                                break;
                                            }
                                            else
                                            {
                                                // Set false on each non-matching displet tried
                                                // before a match. Without any match it stays false,
                                                // which was also its initial value.
                                                gridElementFits[index] = false;
                                            }
                                        }
                                        // Advances after each element, whether or not a displet
                                        // matched.
                                        index++;
                                    }
                                    // Example: with three elements where only the second found no
                                    // displet, the flags are true, false, true and the layout is
                                    // rebuilt.
                                    foreach (bool gridElementHasSameDisplet in gridElementFits)
                                    {
                                        if (!gridElementHasSameDisplet)
                                        {
                                            // One unmatched element is enough to rebuild the whole
                                            // layout.
                                            cmsDifferent = true;
                                            break;
                                        }
                                    }
                                    // If any element has no displet of matching geometry, every
                                    // displet is removed and the layout is rebuilt from the grid
                                    // elements.
                                    if (cmsDifferent)
                                    {
                                        // The rebuild happens after any source swaps above, which
                                        // the removal undoes.
                                        _log.Info("[BarcoInterface.addPerspective] Layout of " + perspectiveInfoOfLayerEntity.name + " is different to SolneDor, delete existing layout and create new one.");
                                        // All displets read before the comparison are removed,
                                        // including those that matched or had their sources
                                        // swapped.
                                        this.barcoCmsServer.removeDisplets(this.sessionId, perspecinfo.perspectiveId, displetIDsOfGridLayer);
                                        //Add displets for each grid element
                                        foreach (SolneDor.IVS.Globals.GridElement gridElement in layerEntity.GridElements)
                                        {
                                            // A null result, for example for an element whose
                                            // entity no longer resolves, gets the placeholder
                                            // source below.
                                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceOfGridElement = this.addSource(gridElement);

                                            // A new displet record for each element in the rebuilt
                                            // layout.
                                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo dispInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo();
                                            // Caption text, filled from the source name or from
                                            // the placeholder.
                                            String decoratorText = "";
                                            // Layer coordinates are scaled by 10 onto the
                                            // 1000-unit perspective. For example, X = 25.3 becomes
                                            // 253; the cast to int truncates.
                                            float dispX = gridElement.X * 10;
                                            // Width is scaled by 10 like the position. Example: an
                                            // element 33.35 wide gives about 333.5, which the cast
                                            // truncates to 333.
                                            float dispWidth = gridElement.Width * 10;
                                            float dispY = gridElement.Y * 10;
                                            float dispHeight = gridElement.Height * 10;

                                            // Truncation matches what
                                            // checkDispletsGridElementDimensions computes, so a
                                            // rebuilt displet is found again on the next sync.
                                            dispInfo.height = (int)dispHeight;
                                            dispInfo.width = (int)dispWidth;
                                            dispInfo.x = (int)dispX;
                                            dispInfo.y = (int)dispY;
                                            // The parent perspective ID is set both in the record
                                            // and as the createDisplet argument.
                                            dispInfo.parentPerspectiveID = perspectiveInfoOfLayerEntity.perspectiveId.id;

                                            //if the GridElement or media source is missing (probably deleted), fall back to the video with text
                                            if (gridElement.ID == 0 || sourceOfGridElement == null)
                                            {
                                                // ID 0 or a missing source uses the placeholder, and
                                                // its name becomes the caption.
                                                dispInfo.sourceId = this.generateDummyVideo(out decoratorText);
                                            }
                                            else
                                            {
                                                // Shows the mirrored source.
                                                dispInfo.sourceId = sourceOfGridElement.sourceId;
                                                // The caption is the source name as stored on the
                                                // controller.
                                                decoratorText = sourceOfGridElement.name;
                                            }
                                            _log.Info("[BarcoInterface.addPerspective] Create new displet for new layout of: " + perspectiveInfoOfLayerEntity.name);
                                            // The last argument is false for every displet created
                                            // in this method.
                                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newDisplet = this.barcoCmsServer.createDisplet(this.sessionId, perspectiveInfoOfLayerEntity.perspectiveId, dispInfo, false);
                                            // The caption is added after creation, because
                                            // decorators attach to an existing displet ID.
                                            this.addTextDecorator(newDisplet, decoratorText);
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty layer gets one placeholder displet covering the
                                    // whole 1000 by 1000 perspective.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo dispInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo();
                                    // Placeholder caption, filled by generateDummyVideo.
                                    String decoratorText = "";
                                    // The placeholder displet covers the full 1000 by 1000
                                    // perspective.
                                    dispInfo.height = 1000;
                                    dispInfo.width = 1000;
                                    dispInfo.x = 0;
                                    dispInfo.y = 0;
                                    // Exceptions from generateDummyVideo reach the outer catch and
                                    // are rethrown.
                                    dispInfo.sourceId = this.generateDummyVideo(out decoratorText);
                                    dispInfo.parentPerspectiveID = perspectiveInfoOfLayerEntity.perspectiveId.id;
                                    _log.Info("[BarcoInterface.addPerspective] Trying to create new displet for perspective: " + perspectiveInfoOfLayerEntity.name);
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newDisplet = this.barcoCmsServer.createDisplet(this.sessionId, perspectiveInfoOfLayerEntity.perspectiveId, dispInfo, false);
                                    // Caption for the placeholder displet.
                                    this.addTextDecorator(newDisplet, decoratorText);
                                }
                                // Prevents the creation branch below from running for this layer.
                                foundPerspective = true;
                                // Key spelling depends on the controller setting. Both sets name
                                // the same three fields.
                                string[] keys = new string[] { "name", "tags", "readOnly" };
                                // When caseSensitiveCMS is true, the keys are sent with
                                // capitalised first letters.
                                if (this.caseSensitiveCMS)
                                {
                                    keys = new string[] { "Name", "Tags", "ReadOnly" };
                                }
                                // Writes the name, tag and read-only flag that were changed at the
                                // start of this branch.
                                this.barcoCmsServer.setPerspectiveInfo(this.sessionId, perspectiveInfoOfLayerEntity.perspectiveId, perspectiveInfoOfLayerEntity, keys);
                                // Only the first matching perspective is synced.
                                break;
                            }
                        }
                    }
                    // Reached when no perspective matched by tag or, for a case-insensitive
                    // controller, by name.
                    if (!foundPerspective)
                    {
                        // perspective wasn't found, create a new one
                        _log.Info("[BarcoInterface.addPerspective] Perspective wasn't found, trying to create a new perspective: " + layerEntity.Name);
                        // A new perspective has the same 1000 by 1000 size that the ×10 scaling of
                        // layer coordinates assumes.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId perspectiveId = this.barcoCmsServer.createPerspective(this.sessionId, layerEntity.Name, 1000, 1000);
                        // Reads the new perspective back. The displets below are created in it.
                        perspectiveInfoOfLayerEntity = this.barcoCmsServer.getPerspectiveInfo(this.sessionId, perspectiveId);
                        //Add displets for each grid element
                        if (layerEntity.GridElements.Count > 0)
                        {
                            // Each element gets a displet in list order, with no layout
                            // comparison, because the perspective is new.
                            foreach (SolneDor.IVS.Globals.GridElement gridElement in layerEntity.GridElements)
                            {
                                // Mirrors the element's source synchronously. No background thread
                                // is started on this path.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceOfGridElement = this.addSource(gridElement);

                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo dispInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo();
                                String decoratorText = "";
                                // Same ×10 scaling as in the rebuild above. Example: Y = 12.5
                                // gives 125.
                                float dispX = gridElement.X * 10;
                                float dispWidth = gridElement.Width * 10;
                                float dispY = gridElement.Y * 10;
                                float dispHeight = gridElement.Height * 10;

                                dispInfo.height = (int)dispHeight;
                                dispInfo.width = (int)dispWidth;
                                dispInfo.x = (int)dispX;
                                dispInfo.y = (int)dispY;
                                // The ID returned by createPerspective.
                                dispInfo.parentPerspectiveID = perspectiveId.id;

                                //if the GridElement or media source is missing (probably deleted), fall back to the video with text
                                if (gridElement.ID == 0 || sourceOfGridElement == null)
                                {
                                    // ID 0 or a missing source uses the placeholder.
                                    dispInfo.sourceId = this.generateDummyVideo(out decoratorText);
                                    
                                }
                                else
                                {
                                    // Shows the mirrored source.
                                    dispInfo.sourceId = sourceOfGridElement.sourceId;
                                    // The caption is the source name as stored on the controller.
                                    decoratorText = sourceOfGridElement.name;
                                }
                                _log.Info("[BarcoInterface.addPerspective] Create new displet for newly created perspective.");
                                // Creates the displet in the new perspective with the same false
                                // argument used elsewhere.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newDisplet = this.barcoCmsServer.createDisplet(this.sessionId, perspectiveId, dispInfo, false);
                                // Caption added after creation.
                                this.addTextDecorator(newDisplet, decoratorText);
                            }
                        }
                        else
                        {
                            //Add border Displet
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo dispInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo();
                            // Placeholder caption, filled by generateDummyVideo.
                            String decoratorText = "";
                            // The placeholder covers the full 1000 by 1000 perspective.
                            dispInfo.height = 1000;
                            dispInfo.width = 1000;
                            dispInfo.x = 0;
                            dispInfo.y = 0;
                            // Same placeholder source as the rebuild path uses.
                            dispInfo.sourceId = generateDummyVideo(out decoratorText);
                            dispInfo.parentPerspectiveID = perspectiveId.id;
                            _log.Info("[BarcoInterface.addPerspective] Trying to create new dummy displet for newly created perspective.");
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newDisplet = this.barcoCmsServer.createDisplet(this.sessionId, perspectiveId, dispInfo, false);
                            // Caption for the placeholder displet.
                            this.addTextDecorator(newDisplet, decoratorText);
                        }
                        //Set OriginalEntityID as tag to find the same Perspective after a restart of the application.
                        perspectiveInfoOfLayerEntity.tags = layerEntity.OriginalEntityID.ToString();
                        // Stored perspectives are kept read-only, as in the update branch.
                        perspectiveInfoOfLayerEntity.readOnly = true;
                        // The name is not written here because createPerspective already received
                        // it.
                        string[] keys = new string[] { "tags", "readOnly" };
                        // When caseSensitiveCMS is true, the keys are sent with capitalised first
                        // letters.
                        if (this.caseSensitiveCMS)
                        {
                            keys = new string[] { "Tags", "ReadOnly" };
                        }
                        // Tags are written after the displets have been created. If displet
                        // creation fails, the untagged perspective is not found by tag on the next
                        // run.
                        this.barcoCmsServer.setPerspectiveInfo(this.sessionId, perspectiveId, perspectiveInfoOfLayerEntity, keys);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.addPerspective] Exception occured in addPerspective: " + ex.Message);
                    // Rethrown, so loadPerspective's catch turns the failure into
                    // CMSExceptionError.
                    throw;
                }
            }
            else
            {
                // Logged as a warning for a null layer; the method then returns null.
                _log.Warn("[BarcoInterface.addPerspective] No BarcoLayerEntity provided.");
            }
            // For a new perspective this is the record read after creation, with tag and readOnly
            // set locally.
            return perspectiveInfoOfLayerEntity;
        }

        /// <summary>
        /// Deletes the stored perspective tagged with OriginalEntityID, removing its displets
        /// first. Copies made by loadPerspective carry longer tags and are not matched.
        /// </summary>
        public bool removePerspective(SolneDor.IVS.Globals.GridLayerEntity layerEntity)
        {
            // A null layer logs a warning and returns false.
            if (layerEntity != null)
            {
                try
                {
                    // Lists every perspective, including shown copies.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] perspectiveIDs = this.barcoCmsServer.listPerspectives(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo[] perspectives = this.barcoCmsServer.getPerspectivesInfo(this.sessionId, perspectiveIDs);
                    if (perspectives.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspecinfo in perspectives)
                        {
                            // The tag must equal OriginalEntityID exactly.
                            if (perspecinfo.tags != null && perspecinfo.tags.Equals(layerEntity.OriginalEntityID.ToString()))
                            {
                                // Displets are listed so they can be removed before the
                                // perspective itself.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = this.barcoCmsServer.getDisplets(this.sessionId, perspecinfo.perspectiveId);
                                // A null displet list skips the displet removal.
                                if (displetIDs != null)
                                {
                                    _log.Info("[BarcoInterface.removePerspective] Trying to remove all displets of the provided perspective.");
                                    // Removes all displets in one call.
                                    this.barcoCmsServer.removeDisplets(this.sessionId, perspecinfo.perspectiveId, displetIDs);
                                }
                                _log.Info("[BarcoInterface.removePerspective] Trying to remove the provided perspective.");
                                // forceRemovePerspective is used, and its result is returned for
                                // the first match.
                                return this.barcoCmsServer.forceRemovePerspective(this.sessionId, perspecinfo.perspectiveId);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and reported as false.
                    _log.Error("[BarcoInterface.removePerspective] Exception occured: " + ex.Message);

                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.removePerspective] No BarcoLayerEntity provided.");
            }
            // Reached when no stored perspective matched.
            return false;
        }

        /// <summary>
        /// Shows a layer on one screen module. The display and the perspective are synced first. A
        /// read-only copy of the perspective is then shared in the module's window. On success,
        /// objectIDOfPerspective is the copy's ID; otherwise it is -1. Exceptions are turned into
        /// CMSExceptionError.
        /// </summary>
        public ErrorCode loadPerspective(SolneDor.IVS.Globals.GridLayerEntity layerEntity, SolneDor.IVS.Globals.VideowallScreenModuleEntity screenModuleEntity, out int objectIDOfPerspective)
        {
            // Stays Unknown when either argument is null.
            ErrorCode eCode = ErrorCode.Unknown;
            // -1 means no copy was created.
            objectIDOfPerspective = -1;
            // Both the layer and the module are required; otherwise a warning is logged.
            if (layerEntity != null && screenModuleEntity != null)
            {
                try
                {
                    _log.Info("[BarcoInterface.loadPerspective] Preparing layer " + layerEntity.Name + " to display on " + screenModuleEntity.Name);
                    // The display is synced first, because the window search below needs the
                    // display's ID and module resolution.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo displayInfo = this.addDisplay(screenModuleEntity);
                    // A null display gives CMSDisplayAddError without touching the perspective.
                    if (displayInfo != null)
                    {
                        // May rebuild displets and mirror sources. Any exception there ends in
                        // CMSExceptionError.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspectiveInfo = this.addPerspective(layerEntity);
                        // A null perspective gives CMSPerspectiveAddError.
                        if (perspectiveInfo != null)
                        {
                            // The display's windows are listed before the copy is made, so the new
                            // copy is not among them.
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDisplayWindows = this.barcoCmsServer.getDisplayWindows(this.sessionId, displayInfo.displayId, false);
                            // Window geometry and type are read for the matching below.
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo[] windowsInfo = this.barcoCmsServer.getWindowsInfo(this.sessionId, oldDisplayWindows);

                            //Copy the read only perspective without the displets to prevent locking real displets.
                            _log.Info("[BarcoInterface.loadPerspective] Trying to copy read only perspective: " + perspectiveInfo.name);
                            // Each load creates a new copy of the stored perspective.
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId copyPerspectiveObjectID = this.barcoCmsServer.copyReadOnlyPerspective(this.sessionId, perspectiveInfo.perspectiveId);
                            // Reads the copy's info, including the tag copied from the stored
                            // perspective.
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo copiedPerspectiveInfo1 = this.barcoCmsServer.getPerspectiveInfo(this.sessionId, copyPerspectiveObjectID);
                            // Both variables refer to the same object, so tags set through one are
                            // seen through the other.
                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo copiedPerspectiveInfo = copiedPerspectiveInfo1;
                            // The copy's tag becomes "original@screenModuleID@clientID@layerID",
                            // for example "42@7@12@99". getPerspective and
                            // VideowallScreenContentChanged depend on exactly this order.
                            copiedPerspectiveInfo.tags = copiedPerspectiveInfo1.tags + "@" + screenModuleEntity.ID.ToString() + "@" + this.ClientID.ToString() + "@" + layerEntity.ID.ToString();
                            // Only the tags key is written on the copy.
                            this.barcoCmsServer.setPerspectiveInfo(this.sessionId, copyPerspectiveObjectID, copiedPerspectiveInfo, new string[] { "tags" });
                            // Every window on the display is checked; each window that matches the
                            // module's rectangle is unshared.
                            foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo windowInfo in windowsInfo)
                            {
                                // A module's window sits at module index × module resolution. For
                                // example, index 2 with 1920-pixel modules gives x = 3840. Only a
                                // perspective window of exactly that size and position is
                                // unshared.
                                if (windowInfo.height == displayInfo.yModuleResolution && windowInfo.width == displayInfo.xModuleResolution && windowInfo.x == screenModuleEntity.ModuleIndexX * displayInfo.xModuleResolution && windowInfo.y == screenModuleEntity.ModuleIndexY * displayInfo.yModuleResolution && windowInfo.type.Equals("PerspectiveWindow"))
                                {
                                    // The window detail gives the ID of the perspective the window
                                    // shows.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveWindowDetail perspectiveWindowDetail1 = this.barcoCmsServer.getPerspectiveWindowDetail(this.sessionId, windowInfo.windowId);
                                    _log.Info("[BarcoInterface.loadPerspective] Trying to unshare the displayed perspective on display: " + displayInfo.name + " " + perspectiveWindowDetail1.displayPerspectiveId.id.ToString());
                                    // Unshares the shown perspective from the display before the
                                    // new copy is shared.
                                    this.barcoCmsServer.unsharePerspectiveFromDisplay(this.sessionId, displayInfo.displayId, perspectiveWindowDetail1.displayPerspectiveId);

                                }
                            }
                            // Set before sharing. If sharing throws, the catch returns
                            // CMSExceptionError while this out value still holds the copy's ID.
                            objectIDOfPerspective = copyPerspectiveObjectID.id;
                            // The log names the copy and the display it is shared on.
                            _log.Info("[BarcoInterface.loadPerspective] Trying to share the copied read only perspective: " + copiedPerspectiveInfo1.name + " on display: " + displayInfo.name);

                            // The copy is shared in the same rectangle the old window occupied, so
                            // it replaces that module's content.
                            this.barcoCmsServer.sharePerspectiveOnDisplay(this.sessionId,
                                                          displayInfo.displayId,
                                                          copyPerspectiveObjectID,
                                                          (int)(screenModuleEntity.ModuleIndexX * displayInfo.xModuleResolution),
                                                          (int)(screenModuleEntity.ModuleIndexY * displayInfo.yModuleResolution),
                                                          displayInfo.xModuleResolution,
                                                          displayInfo.yModuleResolution);

                            // OK only after the share call has returned.
                            eCode = ErrorCode.OK;
                        }
                        else
                        {
                            // The perspective sync returned null.
                            eCode = ErrorCode.CMSPerspectiveAddError;
                        }
                    }
                    else
                    {
                        // The display sync returned null.
                        eCode = ErrorCode.CMSDisplayAddError;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.loadPerspective] Exception occured in loadPerspective: " + ex.Message);
                    // Any exception from the syncs or from the window calls ends here.
                    eCode = ErrorCode.CMSExceptionError;
                }
            }
            else
            {
                // Logged as a warning; the result stays Unknown.
                _log.Warn("[BarcoInterface.loadPerspective] No BarcoLayerEntity or BarcoScreenModuleEntity provided.");
            }
            // OK, a specific add error, CMSExceptionError or Unknown.
            return eCode;
        }

        /// <summary>
        /// Unshares the perspective shown on this module's window. Unlike the other lookups, it
        /// matches the display by host name only and takes the resolution from the entity rather
        /// than the display. It returns true once one window was unshared.
        /// </summary>
        public bool unloadPerspectives(SolneDor.IVS.Globals.VideowallScreenModuleEntity screen)
        {
            // True only after a window was unshared.
            bool found = false;
            // A null screen logs a warning and returns false.
            if (screen != null)
            {
                try
                {
                    // Every display on the controller is listed and checked.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displayIDs = this.barcoCmsServer.listDisplays(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo[] displayInfos = this.barcoCmsServer.getDisplaysInfo(this.sessionId, displayIDs);
                    if (displayInfos.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo displayInfo in displayInfos)
                        {
                            if (displayInfo.computerName != null && displayInfo.computerName.Equals(screen.DisplayHostName))
                            {
                                // The display's windows, passing the same false argument used in
                                // loadPerspective.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDisplayWindows = this.barcoCmsServer.getDisplayWindows(this.sessionId, displayInfo.displayId, false);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo[] windowsInfo = this.barcoCmsServer.getWindowsInfo(this.sessionId, oldDisplayWindows);
                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo windowInfo in windowsInfo)
                                {
                                    // Example: with 1920 by 1080 modules, module index (1, 0)
                                    // matches a 1920 by 1080 window at x 1920, y 0.
                                    if (windowInfo.height == screen.ModuleResolutionY && windowInfo.width == screen.ModuleResolutionX && windowInfo.x == screen.ModuleIndexX * screen.ModuleResolutionX && windowInfo.y == screen.ModuleIndexY * screen.ModuleResolutionY && windowInfo.type.Equals("PerspectiveWindow"))
                                    {

                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveWindowDetail perspectiveWindowDetail1 = this.barcoCmsServer.getPerspectiveWindowDetail(this.sessionId, windowInfo.windowId);
                                        _log.Info("[BarcoInterface.unloadPerspective] Trying to unshare the displayed perspective on display: " + displayInfo.name + " " + perspectiveWindowDetail1.displayPerspectiveId.id.ToString());
                                        // Only unshares the perspective; the copy itself stays on
                                        // the controller.
                                        this.barcoCmsServer.unsharePerspectiveFromDisplay(this.sessionId, displayInfo.displayId, perspectiveWindowDetail1.displayPerspectiveId);
                                        found = true;
                                        // Stops at the first matching window on this display.
                                        break;
                                    }
                                }
                            }
                            // Also stops the display loop once a window was unshared.
                            if (found)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.unloadPerspective] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.unloadPerspective] No BarcoScreenModuleEntity provided.");
            }
            // False when no window matched.
            return found;
        }

        /// <summary>
        /// Rebuilds the layer currently shown on a module from controller state. It returns null
        /// when nothing is shown or a call fails. selectedIndex is set to the element whose border
        /// has the current-zone colour, and is left unchanged if there is none.
        /// </summary>
        public SolneDor.IVS.Globals.GridLayerEntity getPerspective(SolneDor.IVS.Globals.VideowallScreenModuleEntity screenEntity, ref int selectedIndex)
        {
            // Stays null unless a matching window is found on a matching display.
            SolneDor.IVS.Globals.GridLayerEntity gridLayer = null;
            List<SolneDor.IVS.Globals.GridElement> gridElements = null;
            // Collects alarm-zone elements of the shown layer.
            ArrayList alarmZoneElements = null;
            // A null screen logs a warning and returns null.
            if (screenEntity != null)
            {
                try
                {
                    // Every display on the controller is listed and checked.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displayIDs = this.barcoCmsServer.listDisplays(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo[] displayInfos = this.barcoCmsServer.getDisplaysInfo(this.sessionId, displayIDs);
                    if (displayInfos.Length > 0)
                    {
                        // Displays are checked in the controller's order.
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo myDisplay in displayInfos)
                        {
                            // The display must carry the parent screen ID as its tag and match the
                            // host name, as set by addDisplay.
                            if (myDisplay.tags != null && myDisplay.tags.Equals(screenEntity.ParentScreenID.ToString()) && myDisplay.computerName.Equals(screenEntity.DisplayHostName))
                            {
                                // Windows of the matched display, with the same false argument
                                // used elsewhere.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDisplayWindows = this.barcoCmsServer.getDisplayWindows(this.sessionId, myDisplay.displayId, false);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo[] windowsInfo = this.barcoCmsServer.getWindowsInfo(this.sessionId, oldDisplayWindows);
                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo windowInfo in windowsInfo)
                                {
                                    // Same window rectangle test as loadPerspective, based on the
                                    // display's module resolution.
                                    if (windowInfo.height == myDisplay.yModuleResolution && windowInfo.width == myDisplay.xModuleResolution && windowInfo.x == screenEntity.ModuleIndexX * myDisplay.xModuleResolution && windowInfo.y == screenEntity.ModuleIndexY * myDisplay.yModuleResolution && windowInfo.type.Equals("PerspectiveWindow"))
                                    {
                                        _log.Info("[BarcoInterface.getPerspective] Found a perspective on display " + myDisplay.name);
                                        //Get PerspectiveWindowDetail of this window to find the ObjectID of the perspective
                                        gridElements = new List<SolneDor.IVS.Globals.GridElement>();
                                        // The lists are created only once a window matches, so no
                                        // match leaves gridLayer null.
                                        alarmZoneElements = new ArrayList();
                                        // The window detail gives the ID of the shown perspective,
                                        // normally a copy made by loadPerspective.
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveWindowDetail perspectiveWindowDetail1 = this.barcoCmsServer.getPerspectiveWindowDetail(this.sessionId, windowInfo.windowId);
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspectiveInfo = this.barcoCmsServer.getPerspectiveInfo(this.sessionId, perspectiveWindowDetail1.displayPerspectiveId);
                                        // Displets of the shown perspective.
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetsIDs = this.barcoCmsServer.getDisplets(this.sessionId, perspectiveInfo.perspectiveId);
                                        // Geometry and source of each displet in one batch call.
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] displetsOfPerspektive = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetsIDs);
                                        _log.Info("[BarcoInterface.getPerspective] Get all displets from perspective " + perspectiveInfo.name + " on " + myDisplay.name);
                                        // One grid element per displet, in the controller's
                                        // displet order.
                                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in displetsOfPerspektive)
                                        {
                                            SolneDor.IVS.Globals.GridElement gridElement = new SolneDor.IVS.Globals.GridElement();
                                            // Set when a matching border carries a zone number
                                            // other than -1.
                                            bool isAlarmZone = false;
                                            // Set when a border's steady colour equals the
                                            // current-zone colour.
                                            bool isCurrentZone = false;
                                            // -1 until a border tag supplies a number.
                                            int alarmZoneNumber = -1;
                                            // The displet's source record supplies the entity ID
                                            // through its tag.
                                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo displetSourceInfo = this.barcoCmsServer.getSourceInfo(this.sessionId, displet.sourceId);

                                            //get all decorators from displet
                                            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] decoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displet.displetId);
                                            // A null decorator list skips the zone detection for
                                            // this displet.
                                            if (decoratorIDs != null)
                                            {
                                                // Details of all decorators on the displet.
                                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] decoratorInfos = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, decoratorIDs);

                                                // Every decorator is checked, so a later matching
                                                // border overrides the values set by an earlier one.
                                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo decoratorInfo in decoratorInfos)
                                                {
                                                    // Only this program's own borders count. Other
                                                    // colours are skipped, so a border that was reset
                                                    // does not mark a zone.
                                                    if (decoratorInfo.name.Contains("SolneDorBorder"))
                                                    {
                                                        // Border colours and blinking state.
                                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.borderDecoratorDetail borderDecoratorDetail = this.barcoCmsServer.getBorderDecoratorDetail(this.sessionId, decoratorInfo.decoratorId);
                                                        // A null detail leaves the zone flags as they are.
                                                        if (borderDecoratorDetail != null)
                                                        {
                                                            // A border counts when its steady or blinking colour
                                                            // is the alarm colour, or its steady colour is the
                                                            // current-zone colour. Colours are compared as
                                                            // 24-bit RGB; pure red, for example, is 0xFF0000.
                                                            if (borderDecoratorDetail.color != (AlarmZoneColor.ToArgb() & 0xFFFFFF) && borderDecoratorDetail.blinkingColor != (AlarmZoneColor.ToArgb() & 0xFFFFFF) && borderDecoratorDetail.color != (CurrentZoneColor.ToArgb() & 0xFFFFFF))
                                                            {
                                                                // Skips borders in any other colour.
                                                                continue;
                                                            }
                                                            // An untagged border is ignored for zone numbers and
                                                            // current-zone detection.
                                                            if (decoratorInfo.tags != null)
                                                            {
                                                                // The border tag reads "zoneIndex@displetID", so the
                                                                // number before the first '@' is the alarm zone
                                                                // number. For example, "3@881" gives zone 3. -1
                                                                // means no zone.
                                                                alarmZoneNumber = Convert.ToInt32(decoratorInfo.tags.Substring(0, decoratorInfo.tags.IndexOf("@")));
                                                                // Zone numbers other than -1 mark an alarm zone; a
                                                                // tag of "-1@..." does not.
                                                                if (alarmZoneNumber != -1)
                                                                {
                                                                    isAlarmZone = true;
                                                                }
                                                                // A blinking border stores 0 as its steady colour,
                                                                // so only a steady border marks the current zone.
                                                                if (borderDecoratorDetail.color == (CurrentZoneColor.ToArgb() & 0xFFFFFF))
                                                                {
                                                                    isCurrentZone = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The source tag holds the entity ID written when the
                                            // source was mirrored. A source without a tag leaves
                                            // the element's ID at its default.
                                            if (displetSourceInfo != null && displetSourceInfo.tags != null && displetSourceInfo.sourceId.id == displet.sourceId.id)
                                            {
                                                // The tag is parsed as a long; a non-numeric tag
                                                // throws, and the whole method then returns null.
                                                gridElement.ID = Convert.ToInt64(displetSourceInfo.tags);
                                                // The element's installation is taken as this
                                                // process's first installation ID.
                                                gridElement.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                                            }
                                            // Reverses the ×10 scaling of addPerspective. For
                                            // example, a displet at x = 253 gives X = 25.3.
                                            gridElement.X = displet.x / 10f;
                                            // Y, height and width are divided by 10 in the same
                                            // way as X.
                                            gridElement.Y = displet.y / 10f;
                                            gridElement.Height = displet.height / 10f;
                                            gridElement.Width = displet.width / 10f;
                                            // Added to the list before zone handling, so IndexOf
                                            // below finds it.
                                            gridElements.Add(gridElement);
                                            _log.Error("[BarcoInterface.getPerspective]" + "SolneDor GridElement X:" + gridElement.X.ToString() + " Y:" + gridElement.Y.ToString() + " Width:" + gridElement.Width.ToString() + " Height:" + gridElement.Height.ToString());
                                            _log.Error("[BarcoInterface.getPerspective]" + "Barco Displet X:" + displet.x.ToString() + " Y:" + displet.y.ToString() + " Width:" + displet.width.ToString() + " Height:" + displet.height.ToString());
                                            // Alarm zones are also listed separately, each paired
                                            // with its element.
                                            if (isAlarmZone)
                                            {
                                                // Pairs the zone number with the element just built.
                                                SolneDor.IVS.Globals.AlarmZoneGridElement alarmZoneElement = new SolneDor.IVS.Globals.AlarmZoneGridElement(alarmZoneNumber, gridElement);
                                                _log.Info("[BarcoInterface.getPerspective] GridElement " + gridElement.ID + " is alarm zone #" + alarmZoneNumber);
                                                //add alarmzone grid element if needed
                                                alarmZoneElements.Add(alarmZoneElement);
                                            }
                                            // When several displets carry a current-zone border,
                                            // the last one found wins.
                                            if (isCurrentZone)
                                            {
                                                //set selected element
                                                selectedIndex = gridElements.IndexOf(gridElement);
                                            }
                                        }
                                        // Built only after every displet has been read.
                                        gridLayer = new SolneDor.IVS.Globals.GridLayerEntity();
                                        // Reads the copy tag written by loadPerspective: index 0
                                        // is OriginalEntityID and index 3 is the layer ID. A tag
                                        // with fewer than four parts throws, and the method then
                                        // returns null.
                                        string[] tags = perspectiveInfo.tags.Split(new char[] { '@' });
                                        // Parts 0 and 3 are read; parts 1 and 2 are not used here.
                                        if (tags.Length > 0)
                                        {
                                            // Part 3 of the copy tag is the layer ID.
                                            gridLayer.ID = Convert.ToInt64(tags[3]);
                                            // Part 0 is the stored perspective's OriginalEntityID.
                                            gridLayer.OriginalEntityID = Convert.ToInt64(tags[0]);
                                        }
                                        // Elements in displet order, with geometry divided by 10.
                                        gridLayer.GridElements = gridElements;
                                        // Takes the part of the perspective name before the last
                                        // '#'. A name without '#' makes Substring throw, so null
                                        // is returned.
                                        gridLayer.Name = perspectiveInfo.name.Substring(0, perspectiveInfo.name.LastIndexOf("#")); ;
                                        // The shown copy's ID, the same value loadPerspective
                                        // returns.
                                        gridLayer.VideowallObjectID = perspectiveWindowDetail1.displayPerspectiveId.id;
                                        // The module fields come from the screen entity that was
                                        // passed in.
                                        gridLayer.VideowallScreenModuleID = screenEntity.ID;
                                        gridLayer.VideowallScreenModuleInstallationID = screenEntity.InstallationID;
                                        gridLayer.InstallationID = screenEntity.InstallationID;
                                        // Empty when no displet carries a zone border.
                                        gridLayer.AlarmZoneGridElements = alarmZoneElements;
                                        // Ends the window search on this display. The display loop
                                        // continues, so a later matching display would replace
                                        // this result.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.getPerspective] Exception occured: " + ex.Message);
                    // Any failure, including malformed tags or names, gives null.
                    return null;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.getPerspective] No BarcoScreenModuleEntity provided.");
            }
            // Null when nothing is shown or no display matched.
            return gridLayer;
        }

        /// <summary>
        /// Returns the ID of the perspective shown in this module's window, or -1 when there is
        /// none, the entity is null, or a call fails.
        /// </summary>
        public int getDisplayedPerspectiveObjectID(SolneDor.IVS.Globals.VideowallScreenModuleEntity screenEntity)
        {
            // A null screen logs a warning and returns -1.
            if (screenEntity != null)
            {
                try
                {
                    // Every display on the controller is listed and checked.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displayIDs = this.barcoCmsServer.listDisplays(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo[] displayInfos = this.barcoCmsServer.getDisplaysInfo(this.sessionId, displayIDs);
                    if (displayInfos.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo displayInfo in displayInfos)
                        {
                            // The same display test as getPerspective: parent screen tag and host
                            // name.
                            if (displayInfo.tags != null && displayInfo.tags.Equals(screenEntity.ParentScreenID.ToString()) && displayInfo.computerName.Equals(screenEntity.DisplayHostName))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDisplayWindows = this.barcoCmsServer.getDisplayWindows(this.sessionId, displayInfo.displayId, false);
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo[] windowsInfo = this.barcoCmsServer.getWindowsInfo(this.sessionId, oldDisplayWindows);
                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo windowInfo in windowsInfo)
                                {
                                    // Same window rectangle test as loadPerspective.
                                    if (windowInfo.height == displayInfo.yModuleResolution && windowInfo.width == displayInfo.xModuleResolution && windowInfo.x == screenEntity.ModuleIndexX * displayInfo.xModuleResolution && windowInfo.y == screenEntity.ModuleIndexY * displayInfo.yModuleResolution && windowInfo.type.Equals("PerspectiveWindow"))
                                    {
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveWindowDetail perspectiveWindowDetail1 = this.barcoCmsServer.getPerspectiveWindowDetail(this.sessionId, windowInfo.windowId);
                                        // Returns at the first matching window.
                                        return perspectiveWindowDetail1.displayPerspectiveId.id;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.getDisplayedPerspectiveObjectID] Exception occured: " + ex.Message);
                    // Failures are logged and reported as -1.
                    return -1;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.getDisplayedPerspectiveObjectID] No BarcoScreenModuleEntity provided.");
                // Reported as -1 for a null entity.
                return -1;
            }
            // Reached when no display or window matched.
            return -1;
        }

        /// <summary>
        /// Gives an existing displet the grid element's source, or the placeholder for ID 0 or an
        /// unresolved source, and then recaptions it.
        /// </summary>
        private bool changeDispletSource(SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet, SolneDor.IVS.Globals.GridElement gridElement)
        {
            // True only after the source write and the caption were sent.
            bool dispSwitched = false;
            // Both arguments are required; otherwise a warning is logged and false returned.
            if (gridElement != null && displet != null)
            {
                try
                {
                    _log.Info("[BarcoInterface.changeDispletSource] Update the source of displet " + displet.displetId.id);
                    // Caption, filled from the placeholder or from the source name.
                    String decoratorText = "";
                    // ID 0 skips the entity lookup and uses the placeholder at once.
                    if (gridElement.ID == 0)
                    {
                        displet.sourceId = generateDummyVideo(out decoratorText);
                    }
                    else
                    {
                        // Mirrors the element's source, creating it on the controller if needed.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo source = this.addSource(gridElement);
                        if (source != null)
                        {
                            displet.sourceId = source.sourceId;
                            // The caption is the source name as stored on the controller.
                            decoratorText = source.name;
                        }
                        else
                        {
                            _log.Info("[BarcoInterface.changeDispletSource] Can't find the source at SolneDor, falling back to dummy source");
                            // An element whose entity does not resolve falls back to the
                            // placeholder.
                            displet.sourceId = generateDummyVideo(out decoratorText);
                        }
                    }
                    // Only the source key is written, so geometry and name stay as they are.
                    this.barcoCmsServer.setDispletInfo(this.sessionId, displet.displetId, displet, new string[] { "source" });
                    // The caption is replaced to match the new source.
                    this.addTextDecorator(displet.displetId, decoratorText);
                    dispSwitched = true;
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.changeDispletSource] Exception occured: " + ex.Message);
                    // Failures, including rethrown decorator errors, are logged and reported as
                    // false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.changeDispletSource] No GridElement provided.");
            }
            // False for null arguments or failure.
            return dispSwitched;
        }

        /// <summary>
        /// Finds the displet of the given perspective that matches the element's geometry and swaps
        /// its source. Only the first match is changed. It returns false when no displet matches.
        /// </summary>
        public bool changeDispletSource(int perspectiveObjectID, SolneDor.IVS.Globals.GridElement gridElement)
        {
            // True once a matching displet got its new source.
            bool dispSwitched = false;
            // An ID of 0 is treated as no perspective.
            if (gridElement != null && perspectiveObjectID != 0)
            {
                try
                {
                    // Builds an object ID from the plain integer that loadPerspective returns.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId hiddenPerspective = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
                    hiddenPerspective.id = perspectiveObjectID;
                    // Displets of that perspective, normally a shown copy.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = this.barcoCmsServer.getDisplets(this.sessionId, hiddenPerspective);
                    // Geometry and current source of each displet.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] existingDisplets = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetIDs);
                    // An empty perspective returns false.
                    if (existingDisplets.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in existingDisplets)
                        {
                            // Geometry is compared with ±1 tolerance, as in addPerspective.
                            if (this.checkDispletsGridElementDimensions(gridElement, displet))
                            {
                                //displet fits grid element
                                //set new source
                                //change source id
                                _log.Info("[BarcoInterface.changeDispletSource] Update the source of displet " + displet.displetId.id);
                                string decoratorText = "";
                                // ID 0 uses the placeholder without an entity lookup.
                                if (gridElement.ID == 0)
                                {
                                    displet.sourceId = generateDummyVideo(out decoratorText);
                                }
                                else
                                {
                                    // Mirrors the source, creating it on the controller if needed.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo source = this.addSource(gridElement);
                                    if (source != null)
                                    {
                                        displet.sourceId = source.sourceId;
                                        // The caption is the source name as stored on the
                                        // controller.
                                        decoratorText = source.name;
                                    }
                                    else
                                    {
                                        _log.Info("[BarcoInterface.changeDispletSource] Can't find the source at SolneDor, falling back to dummy source");
                                        // An element that does not resolve falls back to the
                                        // placeholder.
                                        displet.sourceId = generateDummyVideo(out decoratorText);
                                    }
                                }
                                // Only the source key is written.
                                this.barcoCmsServer.setDispletInfo(this.sessionId, displet.displetId, displet, new string[] { "source" });
                                // The caption is replaced to match the new source.
                                this.addTextDecorator(displet.displetId, decoratorText);
                                dispSwitched = true;
                                // Stops after the first displet that matches.
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.changeDispletSource] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.changeDispletSource] No GridElement provided.");
            }
            // False when no displet matched.
            return dispSwitched;
        }

        /// <summary>
        /// Swaps the sources of several alarm-zone displets and writes them in one batch call. Each
        /// displet is claimed by at most one element, in the order of the array.
        /// </summary>
        public bool changeAlarmDispletsSources(int perspectiveObjectID, SolneDor.IVS.Globals.AlarmZoneGridElement[] alarmGridElements)
        {
            // True when at least one displet got a new source.
            bool alarmDispSwitched = false;
            // Requires a non-empty array and a non-zero perspective ID.
            if (alarmGridElements != null && alarmGridElements.Length > 0 && perspectiveObjectID != 0)
            {
                try
                {
                    // Plain grid elements extracted for the background source sync.
                    List<SolneDor.IVS.Globals.GridElement> gridElements = new List<SolneDor.IVS.Globals.GridElement>();
                    foreach (SolneDor.IVS.Globals.AlarmZoneGridElement alarmGridElement in alarmGridElements)
                    {
                        // Array order is kept.
                        gridElements.Add(alarmGridElement.GridElement);
                    }
                    // Source sync runs on a high-priority thread here, because alarm zones need
                    // their sources promptly.
                    ParameterizedThreadStart gridStart = new ParameterizedThreadStart(checkSources);
                    // Starts checkSources on this instance with the extracted list.
                    Thread gridThread = new Thread(gridStart);
                    gridThread.Priority = ThreadPriority.Highest;
                    gridThread.IsBackground = true;
                    // Not joined, so the matching below runs while the sync may still be in
                    // progress.
                    gridThread.Start(gridElements);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId hiddenPerspective = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
                    // Builds an object ID from the plain integer perspective ID.
                    hiddenPerspective.id = perspectiveObjectID;
                    // Displets of that perspective.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = this.barcoCmsServer.getDisplets(this.sessionId, hiddenPerspective);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] existingDisplets = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetIDs);
                    // An empty perspective returns false.
                    if (existingDisplets.Length > 0)
                    {
                        // The arrays are sized by the number of alarm elements. Slots are filled
                        // in match order, and are cut to the matched ones before the batch call.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDArray = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[alarmGridElements.Length];
                        // One slot per alarm element, matching displetIDArray.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] displetInfoArray = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[alarmGridElements.Length];
                        // Captions, filled at the same index as the displet they belong to.
                        string[] decorators = new string[alarmGridElements.Length];
                        // Counts matched elements and is also the next free slot.
                        int index = 0;
                        ArrayList displatscopy = new ArrayList();
                        // Matched displets are removed from this copy so that each is used once.
                        displatscopy.AddRange(existingDisplets);
                        // Elements are matched in array order.
                        foreach (SolneDor.IVS.Globals.AlarmZoneGridElement gridElement in alarmGridElements)
                        {
                            foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in displatscopy)
                            {
                                // Same ±1 geometry test as the other displet lookups.
                                if (this.checkDispletsGridElementDimensions(gridElement.GridElement, displet))
                                {
                                    //displet fits grid element
                                    //set new source
                                    //change source id
                                    // Add for set multiple displets
                                    if (gridElement.GridElement.ID == 0)
                                    {
                                        // The placeholder caption is written directly into the
                                        // slot through the out parameter.
                                        displet.sourceId = generateDummyVideo(out decorators[index]);
                                    }
                                    else
                                    {
                                        // The background thread may be mirroring this same source
                                        // at the same time.
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo source = this.addSource(gridElement.GridElement);
                                        if (source != null)
                                        {
                                            displet.sourceId = source.sourceId;
                                            // The caption is the source name as stored on the
                                            // controller.
                                            decorators[index] = source.name;
                                        }
                                        else
                                        {
                                            _log.Info("[BarcoInterface.changeAlarmDispletsSources] Can't find the source at SolneDor, falling back to dummy source");
                                            // An element that does not resolve gets the
                                            // placeholder.
                                            displet.sourceId = generateDummyVideo(out decorators[index]);
                                        }
                                    }
                                    // The ID and the info go into the same slot.
                                    displetIDArray[index] = displet.displetId;
                                    displetInfoArray[index] = displet;
                                    _log.Info("[BarcoInterface.changeAlarmDispletsSources] Update the source of alarm displet " + displet.name);
                                    // Removing from the copy during foreach is followed at once by
                                    // break, so enumeration does not continue.
                                    displatscopy.Remove(displet);
                                    // The slot index advances only for matched elements.
                                    index++;
                                    break;
                                }
                            }
                        }
                        // set multiple displets: only the slots that a matched element filled
                        Array.Resize(ref displetIDArray, index);
                        // Example: 3 alarm elements with 2 matches leave arrays of length 2.
                        Array.Resize(ref displetInfoArray, index);
                        // One batch write of the source key for all matched displets. With no
                        // match the arrays are empty.
                        this.barcoCmsServer.setDispletsInfo(this.sessionId, displetIDArray, displetInfoArray, new string[] { "source" });
                        //add decorators
                        for (int i = 0; i < displetIDArray.Length; i++)
                        {
                            // Captions are applied one at a time after the batch write.
                            this.addTextDecorator(displetIDArray[i], decorators[i]);
                        }
                        // Example: 0 matches gives false even though the batch call was made.
                        alarmDispSwitched = index > 0;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.changeAlarmDispletsSources] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                // Logged as a warning for missing elements or a zero perspective ID.
                _log.Warn("[BarcoInterface.changeAlarmDispletsSources] No AlarmZoneGridElements provided.");
            }
            return alarmDispSwitched;
        }

        /// <summary>
        /// Builds a grid element from one displet, converting geometry by ÷10 and reading the ID
        /// from the source tag. perspectiveObjectID receives the displet's parent. ID 0 returns
        /// Unkown without any call.
        /// </summary>
        public ErrorCode getGridElement(int displetID, out SolneDor.IVS.Globals.GridElement gridElement , out int perspectiveObjectID)
        {
            // Stays Unknown when the ID is 0 or the controller returns no displet.
            ErrorCode eCode = ErrorCode.Unknown;
            // Null unless the displet is read successfully.
            gridElement = null;
            // 0 unless the displet is read successfully.
            perspectiveObjectID = 0;
            // ID 0 makes no remote call.
            if (displetID != 0)
            {
                try
                {
                    _log.Info("[BarcoInterface.getGridElement] Trying to create GridElement from Displet " + displetID);
                    // Builds an object ID from the plain integer displet ID.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId displet = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
                    displet.id = displetID;
                    // Reads the displet's geometry, source and parent perspective.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo dispInfo = this.barcoCmsServer.getDispletInfo(this.sessionId, displet);
                    // A null result leaves the outputs at null and 0.
                    if (dispInfo != null)
                    {
                        gridElement = new SolneDor.IVS.Globals.GridElement();
                        // Example: x = 253 becomes 25.3.
                        gridElement.X = dispInfo.x / 10f;
                        gridElement.Y = dispInfo.y / 10f;
                        gridElement.Height = dispInfo.height / 10f;
                        gridElement.Width = dispInfo.width / 10f;
                        // The source record supplies the element ID through its tag.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo source = this.barcoCmsServer.getSourceInfo(this.sessionId, dispInfo.sourceId);
                        // The returned record must carry the same ID as the displet's source
                        // before its tag is used.
                        if (source != null && source.tags != null && source.sourceId.id == dispInfo.sourceId.id)
                        {
                            // A non-numeric tag throws, and the catch below resets the outputs.
                            gridElement.ID = Convert.ToInt64(source.tags);
                            // Uses this process's first installation ID.
                            gridElement.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                        }
                        // The parent perspective is reported even when the source has no tag.
                        perspectiveObjectID = dispInfo.parentPerspectiveID;
                        eCode = ErrorCode.OK;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.getGridElement] Exception occured: " + ex.Message);
                    // Outputs are reset so that a caller does not see a half-built element.
                    gridElement = null;
                    perspectiveObjectID = 0;
                    return ErrorCode.Unknown;
                }
            }
            // OK after a successful read; Unknown otherwise.
            return eCode;
        }

        /// <summary>
        /// Compares geometry in perspective units with a tolerance of ±1 on each value, which
        /// absorbs truncation when scaling by 10. For example, X = 25.29 gives 252, which still
        /// matches a displet at 253.
        /// </summary>
        private bool checkDispletsGridElementDimensions(SolneDor.IVS.Globals.GridElement gridElement, SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet)
        {
            // False for null arguments.
            bool result = false;
            // A missing element or displet never matches.
            if (gridElement == null || displet == null)
            {
                return result;
            }
            try
            {
                // Truncates in the same way as displet creation, so the same element always gives
                // the same integers.
                int gridElementX = (int)(gridElement.X * 10);
                int gridElementY = (int)(gridElement.Y * 10);
                int gridElementWidth = (int)(gridElement.Width * 10);
                int gridElementHeight = (int)(gridElement.Height * 10);

                // Example: element X 25.3 gives 253, so displets at 252, 253 or 254 match.
                if (displet.x == gridElementX || displet.x == gridElementX + 1 || displet.x == gridElementX - 1)
                {
                    // The same ±1 test for y.
                    if (displet.y == gridElementY || displet.y == gridElementY + 1 || displet.y == gridElementY - 1)
                    {
                        // The same ±1 test for width.
                        if (displet.width == gridElementWidth || displet.width == gridElementWidth + 1 || displet.width == gridElementWidth - 1)
                        {
                            // The same ±1 test for height; all four must pass.
                            if (displet.height == gridElementHeight || displet.height == gridElementHeight + 1 || displet.height == gridElementHeight - 1)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("[BarcoInterface.checkDispletsGridElementDimensions] Exception occured: " + ex.Message);
                // Errors count as no match.
                return false;
            }
            // True only when all four values are within tolerance.
            return result;
        }

        /// <summary>
        /// Finds the display by computer name and makes its tag and module grid match the screen,
        /// creating the display if none exists. Exceptions are rethrown.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo addDisplay(SolneDor.IVS.Globals.VideowallScreenModuleEntity screen)
        {
            // Stays null for a null screen.
            displayInfo dispInfoOfLayerEntity = null;
            // A null screen logs a warning and returns null.
            if (screen != null)
            {
                try
                {
                    // Every display on the controller is listed.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displayIDs = this.barcoCmsServer.listDisplays(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo[] displayInfos = this.barcoCmsServer.getDisplaysInfo(this.sessionId, displayIDs);
                    // Decides below whether a new display must be created.
                    bool foundDisplay = false;
                    // An empty list skips the search and creates a display.
                    if (displayInfos.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo displayInfo in displayInfos)
                        {
                            // The host name is the key that this branch and the one below both
                            // use.
                            if (displayInfo.computerName != null && displayInfo.computerName.Equals(screen.DisplayHostName))
                            {
                                // A display on the host that is untagged or carries another
                                // screen's tag is taken over and retagged with this screen's
                                // parent ID.
                                if (displayInfo.tags == null || (displayInfo.tags != null && !displayInfo.tags.Equals(screen.ParentScreenID.ToString())))
                                {
                                    // Logged before the display is taken over and written.
                                    _log.Info("[BarcoInterface.addDisplay] Display " + displayInfo.name + " was already added, setting the given parameter.");
                                    // Always false, so the branch without the online key is the
                                    // one that runs.
                                    bool updateDisplay = false;
                                    // Name, tag and module grid are all overwritten from the
                                    // screen entity.
                                    displayInfo.name = screen.Name;
                                    displayInfo.computerName = screen.DisplayHostName;
                                    displayInfo.tags = screen.ParentScreenID.ToString();
                                    displayInfo.acknowledged = true;
                                    // Module counts and resolutions are cast to int before they
                                    // are sent.
                                    displayInfo.moduleX = (int)screen.ModuleNumberX;
                                    displayInfo.moduleY = (int)screen.ModuleNumberY;
                                    displayInfo.xModuleResolution = (int)screen.ModuleResolutionX;
                                    displayInfo.yModuleResolution = (int)screen.ModuleResolutionY;
                                    // Total size is modules × module resolution. For example, 4
                                    // modules of 1920 give a width of 7680.
                                    displayInfo.width = (int)screen.ModuleNumberX * (int)screen.ModuleResolutionX;
                                    // Height is the number of modules in Y multiplied by the
                                    // module height.
                                    displayInfo.height = (int)screen.ModuleNumberY * (int)screen.ModuleResolutionY;
                                    _log.Info("[BarcoInterface.addDisplay] Trying to update the display: " + displayInfo.name);
                                    // The key list without online is the one used on this path.
                                    if (updateDisplay == true)
                                    {
                                        displayInfo.online = true;
                                        string[] dispChangedKeys = new string[] { "name", "computerName", "tags", "acknowledged", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "dimension", "online" };
                                        if (this.caseSensitiveCMS)
                                        {
                                            dispChangedKeys = new string[] { "name", "computerName", "tags", "acknowledged", "modulex", "moduley", "xmoduleresolution", "ymoduleresolution", "dimension", "online" };
                                        }
                                        this.barcoCmsServer.setDisplayInfo(this.sessionId, displayInfo.displayId, displayInfo, dispChangedKeys);
                                    }
                                    else
                                    {
                                        // Keys without online, so the display's online state stays
                                        // as it was.
                                        string[] dispChangedKeys = new string[] { "name", "computerName", "tags", "acknowledged", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "dimension" };
                                        // When caseSensitiveCMS is true, the module keys are sent
                                        // in all lower case; otherwise in mixed case.
                                        if (this.caseSensitiveCMS)
                                        {
                                             dispChangedKeys = new string[] { "name", "computerName", "tags", "acknowledged", "modulex", "moduley", "xmoduleresolution", "ymoduleresolution", "dimension" };
                                        }
                                        // Only the listed keys are written.
                                        this.barcoCmsServer.setDisplayInfo(this.sessionId, displayInfo.displayId, displayInfo, dispChangedKeys);
                                    }
                                    dispInfoOfLayerEntity = displayInfo;
                                    foundDisplay = true;
                                    // Stops at the first display that is taken over.
                                    break;
                                }
                            }
                            // Reached for a display on the host that is already tagged with this
                            // parent screen ID.
                            if (displayInfo.computerName != null && displayInfo.computerName.Equals(screen.DisplayHostName) &&
                                displayInfo.tags != null && displayInfo.tags.Equals(screen.ParentScreenID.ToString()))
                            {
                                // A display already tagged for this screen is written only when
                                // its module grid or size differs. Otherwise it is returned
                                // unchanged.
                                if (displayInfo.width != (int)screen.ModuleNumberX * (int)screen.ModuleResolutionX ||
                                    displayInfo.height != (int)screen.ModuleNumberY * (int)screen.ModuleResolutionY ||
                                    displayInfo.moduleX != (int)screen.ModuleNumberX ||
                                    displayInfo.moduleY != (int)screen.ModuleNumberY ||
                                    displayInfo.xModuleResolution != (int)screen.ModuleResolutionX ||
                                    displayInfo.yModuleResolution != (int)screen.ModuleResolutionY)
                                {
                                    // Logged before the differing display is rewritten.
                                    _log.Info("[BarcoInterface.addDisplay] Display " + displayInfo.name + " was already added, setting the given parameter.");
                                    displayInfo.name = screen.Name;
                                    displayInfo.tags = screen.ParentScreenID.ToString();
                                    displayInfo.computerName = screen.DisplayHostName;
                                    // displayWall is set only on this path, not when a display is
                                    // taken over or created.
                                    displayInfo.displayWall = true;
                                    displayInfo.acknowledged = true;
                                    // Example: 4 modules of 1920 give a width of 7680.
                                    displayInfo.width = (int)screen.ModuleNumberX * (int)screen.ModuleResolutionX;
                                    displayInfo.height = (int)screen.ModuleNumberY * (int)screen.ModuleResolutionY;
                                    displayInfo.moduleX = (int)screen.ModuleNumberX;
                                    displayInfo.moduleY = (int)screen.ModuleNumberY;
                                    displayInfo.xModuleResolution = (int)screen.ModuleResolutionX;
                                    displayInfo.yModuleResolution = (int)screen.ModuleResolutionY;
                                    _log.Info("[BarcoInterface.addDisplay] Trying to update the display: " + displayInfo.name);
                                    // online is sent back only when it is already true, so a
                                    // display that is offline is not switched on from here.
                                    if (displayInfo.online == true)
                                    {
                                        // online is written back with the value it already had.
                                        displayInfo.online = true;
                                        // Key list including online, used only when the display is
                                        // online.
                                        string[] dispChangedKeys = new string[] { "name", "tags", "computerName", "displayWall", "acknowledged", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "dimension", "online" };
                                        if (this.caseSensitiveCMS)
                                        {
                                            dispChangedKeys = new string[] { "name", "tags", "computerName", "displayWall", "acknowledged", "modulex", "moduley", "xmoduleresolution", "ymoduleresolution", "dimension", "online" };
                                        }
                                        // Only the listed keys are written.
                                        this.barcoCmsServer.setDisplayInfo(this.sessionId, displayInfo.displayId, displayInfo, dispChangedKeys);
                                    }
                                    else
                                    {
                                        // Key list without online, used when the display is
                                        // offline.
                                        string[] dispChangedKeys = new string[] { "name", "tags", "computerName", "displayWall", "acknowledged", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "dimension" };
                                        if (this.caseSensitiveCMS)
                                        {
                                            dispChangedKeys = new string[] { "name", "tags", "computerName", "displayWall", "acknowledged", "modulex", "moduley", "xmoduleresolution", "ymoduleresolution", "dimension" };
                                        }
                                        this.barcoCmsServer.setDisplayInfo(this.sessionId, displayInfo.displayId, displayInfo, dispChangedKeys);
                                    }
                                    // Returns the locally updated record.
                                    dispInfoOfLayerEntity = displayInfo;
                                    foundDisplay = true;
                                    break;
                                }
                                // Nothing differs, so no write is sent.
                                _log.Info("[BarcoInterface.addDisplay] Display " + displayInfo.name + " was already added and all parameters are the same.");
                                foundDisplay = true;
                                // Returns the listed record unchanged.
                                dispInfoOfLayerEntity = displayInfo;
                                // Stops at the first display already tagged for this screen.
                                break;
                            }
                        }
                    }
                    // Reached when no display on this host was found.
                    if (!foundDisplay)
                    {
                        // display wasn't found, create a new one
                        _log.Info("[BarcoInterface.addDisplay] Trying to create a new display: " + screen.Name);
                        // The last argument to createDisplay is true, and the follow-up write sets
                        // the module grid and tag.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId newDisplayID = this.barcoCmsServer.createDisplay(this.sessionId, screen.Name, screen.DisplayHostName, true);
                        // The new display is read back, so the follow-up write starts from the
                        // controller's record.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo follow = this.barcoCmsServer.getDisplayInfo(this.sessionId, newDisplayID);
                        follow.computerName = screen.DisplayHostName;
                        // The parent screen ID becomes the tag that later display lookups compare.
                        follow.tags = screen.ParentScreenID.ToString();
                        follow.acknowledged = true;
                        follow.moduleX = (int)screen.ModuleNumberX;
                        follow.moduleY = (int)screen.ModuleNumberY;
                        follow.xModuleResolution = (int)screen.ModuleResolutionX;
                        follow.yModuleResolution = (int)screen.ModuleResolutionY;
                        // Width is the number of modules in X multiplied by the module width.
                        follow.width = (int)screen.ModuleNumberX * (int)screen.ModuleResolutionX;
                        follow.height = (int)screen.ModuleNumberY * (int)screen.ModuleResolutionY;
                        _log.Info("[BarcoInterface.addDisplay] Trying to update information of newly created display: " + screen.Name);
                        // name is not in the key list, because createDisplay already received it.
                        string[] dispChangedKeys = new string[] { "computerName", "tags", "acknowledged", "moduleX", "moduleY", "xModuleResolution", "yModuleResolution", "dimension" };
                        if (this.caseSensitiveCMS)
                        {
                            dispChangedKeys = new string[] { "computerName", "tags", "acknowledged", "modulex", "moduley", "xmoduleresolution", "ymoduleresolution", "dimension" };
                        }
                        // Writes the host, tag and module grid onto the new display.
                        this.barcoCmsServer.setDisplayInfo(this.sessionId, newDisplayID, follow, dispChangedKeys);
                        // Returns the locally updated record.
                        dispInfoOfLayerEntity = follow;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.addDisplay] Exception occured in addDisplay: " + ex.Message);
                    // Rethrown, so loadPerspective's catch turns the failure into
                    // CMSExceptionError.
                    throw;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.addDisplay] No BarcoScreenModuleEntity provided.");
            }
            // Null for a null screen; otherwise the matched, updated or new display.
            return dispInfoOfLayerEntity;
        }

        /// <summary>
        /// Takes a display offline and deletes it. The display must be tagged with the screen's own
        /// ID; modules are tagged with the parent screen ID by addDisplay.
        /// </summary>
        public void removeDisplay(SolneDor.IVS.Globals.VideowallScreenEntity screen)
        {
            // A null screen logs a warning and returns without any call.
            if (screen != null)
            {
                try
                {
                    // Every display on the controller is listed.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displayIDs = this.barcoCmsServer.listDisplays(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo[] displayInfos = this.barcoCmsServer.getDisplaysInfo(this.sessionId, displayIDs);
                    if (displayInfos.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo displayInfo in displayInfos)
                        {
                            // Untagged displays are skipped.
                            if (displayInfo.tags != null)
                            {
                                // Requires the screen's own ID as tag and the screen's host name.
                                if (displayInfo.tags.Equals(screen.ID.ToString()) && displayInfo.computerName.Equals(screen.DisplayHostName))
                                {
                                    // Reads the display again instead of writing the listed copy.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displayInfo follow = this.barcoCmsServer.getDisplayInfo(this.sessionId, displayInfo.displayId);
                                    // The display is taken offline before it is removed.
                                    follow.online = false;
                                    _log.Info("[BarcoInterface.removeDisplay] Trying to set display offline for removing it : " + displayInfo.name);
                                    // Only the online key is written.
                                    this.barcoCmsServer.setDisplayInfo(this.sessionId, displayInfo.displayId, follow, new string[] { "online" });
                                    _log.Info("[BarcoInterface.removeDisplay] Trying remove display: " + displayInfo.name);
                                    // Removes the display after it went offline.
                                    this.barcoCmsServer.removeDisplay(this.sessionId, displayInfo.displayId);
                                    // Stops after the first matching display.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.removeDisplay] Exception occured: " + ex.Message);
                    // Failures are logged only; nothing is thrown or returned.
                    return;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.removeDisplay] No BarcoScreenEntity provided.");
            }
        }

        #region Decorators
        /// <summary>
        /// Places the shared "SolneDorBorder" decorator on a displet in place of its existing
        /// borders. The tag "index@displetID" carries the zone index, and getPerspective reads it
        /// back from there.
        /// </summary>
        private void addBorderDecorator(SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId displetObjectID, int color, bool blinking, int index)
        {
            // A null displet ID logs a warning and does nothing.
            if (displetObjectID != null)
            {
                try
                {
                    // Looks through all decorator templates for the shared border by its exact
                    // name.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] decoratorIDs = this.barcoCmsServer.listDecoratorTemplates(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] borderDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, decoratorIDs);
                    // Stays null when this controller has no such template yet.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo borderDecorator = null;
                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo borderItem in borderDecorators)
                    {
                        if (borderItem.name == "SolneDorBorder")
                        {
                            borderDecorator = borderItem;
                            break;
                        }
                    }
                    // On first use the template is created from the standard Border template.
                    if (borderDecorator == null)
                    {
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId templateID = null;

                        borderDecorator = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo();
                        // The standard template supplies the starting info and border detail.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId standardBorder = this.barcoCmsServer.findDecoratorTemplate(this.sessionId, "Border");
                        borderDecorator = this.barcoCmsServer.getDecoratorInfo(this.sessionId, standardBorder);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.borderDecoratorDetail borderDecoratorDetail = this.barcoCmsServer.getBorderDecoratorDetail(this.sessionId, standardBorder);

                        // The exact name by which later calls and clearBarcoCMS find the template.
                        borderDecorator.name = "SolneDorBorder";
                        // Example: zone index 3 on displet 881 gives the tag "3@881".
                        borderDecorator.tags = index.ToString() + "@" + displetObjectID.id.ToString();
                        borderDecoratorDetail.blinking = blinking;
                        borderDecoratorDetail.color = color;
                        // A blinking border uses 0 as its steady colour and the requested colour
                        // as its blinking colour. Zone detection therefore also compares the
                        // blinking colour.
                        if (blinking)
                        {
                            borderDecoratorDetail.color = 0;
                        }
                        borderDecoratorDetail.blinkingColor = color;
                        // Blink period and separator width are set only when the template is
                        // created.
                        borderDecoratorDetail.blinkingPeriod = 1;
                        borderDecoratorDetail.separatorWidth = 0;
                        // These settings are used only when the template is first created. Later
                        // calls change only blinking and the colours.
                        borderDecoratorDetail.width = 5;

                        _log.Info("[BarcoInterface.addBorderDecorator] Trying to create border decorator: " + borderDecorator.name);
                        // Creates the shared template with the colours requested by this first
                        // call.
                        templateID = this.barcoCmsServer.createBorderDecoratorTemplate(this.sessionId, borderDecorator, borderDecoratorDetail);

                        // Decorators currently on the displet, listed before the new one is
                        // applied.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDecoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displetObjectID);
                        _log.Info("[BarcoInterface.addBorderDecorator] Trying to remove old border decorators from the provided displet " + displetObjectID.id);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] oldDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, oldDecoratorIDs);
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo oldDecorator in oldDecorators)
                        {
                            // Only border decorators are removed; captions stay.
                            if (oldDecorator.type.Equals("BorderDecorator"))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] removeOldDecoratorID = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[1];
                                removeOldDecoratorID[0] = oldDecorator.decoratorId;
                                // Removed one at a time, each with its own call.
                                this.barcoCmsServer.removeDecorators(this.sessionId, displetObjectID, removeOldDecoratorID);
                            }
                        }

                        _log.Info("[BarcoInterface.addBorderDecorator] Trying to set new border decorators to the provided displet " + displetObjectID.id);
                        // Applied synchronously, unlike the caption, which is applied
                        // asynchronously.
                        this.barcoCmsServer.applyDecoratorToDisplet(this.sessionId, templateID, displetObjectID);
                    }
                    else
                    {
                        // Decorators on the displet before the shared border is reapplied.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDecoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displetObjectID);
                        _log.Info("[BarcoInterface.addBorderDecorator] Trying to remove old border decorators from the provided displet " + displetObjectID.id);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] oldDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, oldDecoratorIDs);

                        // The shared template's current border settings, changed below.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.borderDecoratorDetail borderDecoratorDetail = this.barcoCmsServer.getBorderDecoratorDetail(this.sessionId, borderDecorator.decoratorId);
                        // Example: zone index 2 on displet 881 gives "2@881".
                        borderDecorator.tags = index.ToString() + "@" + displetObjectID.id.ToString();
                        // -1 means no index was found on an existing border.
                        int foundIndex = -1;
                        //set border settings
                        borderDecoratorDetail.blinking = blinking;
                        // The requested colour, replaced by 0 for a blinking border.
                        borderDecoratorDetail.color = color;
                        if (blinking)
                        {
                            borderDecoratorDetail.color = 0;
                        }
                        borderDecoratorDetail.blinkingColor = color;
                        // The template is shared, so changing its tag and colours affects every
                        // displet that uses it.
                        this.barcoCmsServer.setDecoratorInfo(this.sessionId, borderDecorator.decoratorId, borderDecorator, new string[] { "tags" });
                        // Only blinking and the two colours are written.
                        string[] keys = new string[] { "blinking", "blinkingColor", "color" };
                        if (this.caseSensitiveCMS)
                        {
                            keys = new string[] { "blinking", "blinkingColor", "color" };
                        }
                        // Changes the shared template's colours and blinking state.
                        this.barcoCmsServer.setBorderDecoratorDetail(this.sessionId, borderDecorator.decoratorId, borderDecoratorDetail, keys);
                        //shared border decorator, just change parameter
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo oldDecorator in oldDecorators)
                        {
                            // Only border decorators are removed; captions stay.
                            if (oldDecorator.type.Equals("BorderDecorator"))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] removeOldDecoratorID = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[1];
                                removeOldDecoratorID[0] = oldDecorator.decoratorId;
                                // Untagged borders are removed without supplying an index.
                                if (oldDecorator.tags != null)
                                {
                                    // An index found on a border already on the displet replaces
                                    // the new one in the tag. The tag was written to the
                                    // controller earlier, so this changes only the local copy.
                                    foundIndex = Convert.ToInt32(oldDecorator.tags.Substring(0, oldDecorator.tags.IndexOf("@")));
                                }
                                // Each old border is removed with its own call.
                                this.barcoCmsServer.removeDecorators(this.sessionId, displetObjectID, removeOldDecoratorID);
                            }
                        }
                        // Only changes the local record after an old border supplied an index.
                        if (foundIndex != -1)
                        {
                            borderDecorator.tags = foundIndex.ToString() + "@" + displetObjectID.id.ToString();
                        }

                        _log.Info("[BarcoInterface.addBorderDecorator] Trying to set new border decorators to the provided displet " + displetObjectID.id);
                        // Reapplies the shared template to the displet, which now has no other
                        // border.
                        this.barcoCmsServer.applyDecoratorToDisplet(this.sessionId, borderDecorator.decoratorId, displetObjectID);
                        
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.addBorderDecorator] Exception occured in addBorderDecorator: " + ex.Message);
                    // Rethrown to the public caller, which logs it and returns false.
                    throw;
                }
            }
            else
            {
                // Logged as a warning for a null displet ID.
                _log.Warn("[BarcoInterface.addBorderDecorator] No displetObjectID provided.");
            }
        }

        /// <summary>
        /// Puts the shared "SolneDorText" caption on a displet in place of its existing static
        /// texts. The text is padded with one space on each side.
        /// </summary>
        private void addTextDecorator(SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId displetObjectID, string decoratorText)
        {
            // A null displet ID logs a warning and does nothing.
            if (displetObjectID != null)
            {
                try
                {
                    // Looks through all decorator templates for the shared caption by its exact
                    // name.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] decoratorIDs = this.barcoCmsServer.listDecoratorTemplates(this.sessionId);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] textDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, decoratorIDs);
                    // Stays null when this controller has no caption template yet.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo textDecorator = null;
                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo textItem in textDecorators)
                    {
                        if (textItem.name == "SolneDorText")
                        {
                            textDecorator = textItem;
                            break;
                        }
                    }
                    // On first use the template is created from the standard Text template.
                    if (textDecorator == null)
                    {
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId templateID = null;

                        textDecorator = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo();
                        // The standard template supplies label and text settings.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId standardTextDecorator = this.barcoCmsServer.findDecoratorTemplate(this.sessionId, "Text");
                        textDecorator = this.barcoCmsServer.getDecoratorInfo(this.sessionId, standardTextDecorator);
                        // Label detail carries the colour and font size.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.labelDecoratorDetail labelDecoratorDetail = this.barcoCmsServer.getLabelDecoratorDetail(this.sessionId, standardTextDecorator);
                        // Static text detail carries the caption.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.staticTextDecoratorDetail staticTextDecoratorDetail = this.barcoCmsServer.getStaticTextDecoratorDetail(this.sessionId, standardTextDecorator);

                        // The exact name by which later calls and clearBarcoCMS find the template.
                        textDecorator.name = "SolneDorText";
                        // 65280 is 0x00FF00, green in RGB. It takes effect only when the template
                        // is created.
                        labelDecoratorDetail.textColor = 65280;//green
                        // Font size 16 applies only when the template is created.
                        labelDecoratorDetail.fontSize = 16;
                        // Example: the caption Gate becomes " Gate ".
                        staticTextDecoratorDetail.text = " " + decoratorText + " ";


                        _log.Info("[BarcoInterface.addTextDecorator] Trying to create static text decorator: " + textDecorator.name);
                        // Creates the shared template with this first caption.
                        templateID = this.barcoCmsServer.createStaticTextDecoratorTemplate(this.sessionId, textDecorator, labelDecoratorDetail, staticTextDecoratorDetail);

                        // Decorators on the displet, listed before the new caption is applied.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDecoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displetObjectID);
                        _log.Info("[BarcoInterface.addTextDecorator] Trying to remove old text decorators from the provided displet " + displetObjectID.id);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] oldDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, oldDecoratorIDs);
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo oldDecorator in oldDecorators)
                        {
                            // Only static text decorators are removed; borders stay.
                            if (oldDecorator.type.Equals("StaticTextDecorator"))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] removeOldDecoratorID = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[1];
                                removeOldDecoratorID[0] = oldDecorator.decoratorId;
                                // Each old caption is removed with its own call.
                                this.barcoCmsServer.removeDecorators(this.sessionId, displetObjectID, removeOldDecoratorID);
                            }
                        }

                        _log.Info("[BarcoInterface.addTextDecorator] Trying to set new text decorators (" + decoratorText + ") to the provided displet " + displetObjectID.id);
                        // Applied asynchronously, so the caption may appear after the method
                        // returns.
                        this.barcoCmsServer.applyDecoratorToDispletAsync(this.sessionId, templateID, displetObjectID);
                    }
                    else
                    {
                        // Decorators on the displet before the shared caption is reapplied.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDecoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displetObjectID);
                        _log.Info("[BarcoInterface.addTextDecorator] Trying to remove old text decorators from the provided displet " + displetObjectID.id);
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] oldDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, oldDecoratorIDs);
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo oldDecorator in oldDecorators)
                        {
                            // Only static text decorators are removed; borders stay.
                            if (oldDecorator.type.Equals("StaticTextDecorator"))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] removeOldDecoratorID = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[1];
                                removeOldDecoratorID[0] = oldDecorator.decoratorId;
                                // Each old caption is removed with its own call.
                                this.barcoCmsServer.removeDecorators(this.sessionId, displetObjectID, removeOldDecoratorID);
                            }
                        }

                        _log.Info("[BarcoInterface.addTextDecorator] Trying to set new text decorators (" + decoratorText + ") to the provided displet " + displetObjectID.id);
                        // Reads the shared template's current text detail.
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.staticTextDecoratorDetail staticTextDecoratorDetail = this.barcoCmsServer.getStaticTextDecoratorDetail(this.sessionId, textDecorator.decoratorId);
                        // The same single-space padding as on creation.
                        staticTextDecoratorDetail.text = " " + decoratorText + " ";
                        // The text is stored on the shared template, so the last caption written
                        // applies wherever that template is used.
                        this.barcoCmsServer.setStaticTextDecoratorDetail(this.sessionId, textDecorator.decoratorId, staticTextDecoratorDetail, new string[] { "text" });
                        // Applied asynchronously, so the caption may appear after the method
                        // returns.
                        this.barcoCmsServer.applyDecoratorToDispletAsync(this.sessionId, textDecorator.decoratorId, displetObjectID);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.addTextDecorator] Exception occured in addTextDecorator: " + ex.Message);
                    // Rethrown to the caller, whose catch decides the result.
                    throw;
                }
            }
            else
            {
                // Logged as a warning for a null displet ID.
                _log.Warn("[BarcoInterface.addTextDecorator] No displetObjectID provided.");
            }
        }

        /// <summary>
        /// Sets a coloured border on the displet matching the grid element. Only the first displet
        /// that matches is changed.
        /// </summary>
        public bool changeDispletBorderDecorator(int perspectiveObjectID, SolneDor.IVS.Globals.GridElement gridElement, Color color, bool blinking, int index)
        {
            // True once a border change was made on a matching displet.
            bool dispSwitched = false;
            // Requires an element and a non-zero perspective ID.
            if (gridElement != null && perspectiveObjectID != 0)
            {
                try
                {
                    //to int
                    string R = color.R.ToString("X2");
                    // Each channel becomes two upper-case hex digits.
                    string G = color.G.ToString("X2");
                    string B = color.B.ToString("X2");
                    // Example: R 255, G 128, B 0 give "FF8000", which parses to 16744448.
                    string rgb = R + G + B;
                    // Gives the 24-bit RGB value without alpha, the same form the zone checks
                    // compare.
                    int hexColor = Convert.ToInt32(rgb, 16);

                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId hiddenPerspective = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
                    // Builds an object ID from the plain integer perspective ID.
                    hiddenPerspective.id = perspectiveObjectID;
                    // Displets of that perspective.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = this.barcoCmsServer.getDisplets(this.sessionId, hiddenPerspective);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] existingDisplets = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetIDs);
                    // An empty perspective returns false.
                    if (existingDisplets.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in existingDisplets)
                        {
                            // Same ±1 geometry test as the other displet lookups.
                            if (this.checkDispletsGridElementDimensions(gridElement, displet))
                            {
                                //displet fits grid element
                                //set new border color
                                _log.Info("[BarcoInterface.changeDispletBorderDecorator] Update the border of displet " + displet.displetId.id);
                                // Exceptions from addBorderDecorator are rethrown there and caught
                                // here as false.
                                addBorderDecorator(displet.displetId, hexColor, blinking, index);
                                dispSwitched = true;
                                // Stops after the first displet that matches.
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.changeDispletBorderDecorator] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.changeDispletBorderDecorator] No GridElement provided.");
            }
            // False when no displet matched.
            return dispSwitched;
        }

        /// <summary>
        /// Removes one border decorator from the first displet matching the element. It returns
        /// true once a removal was started.
        /// </summary>
        public bool removeDispletBorderDecorator(int perspectiveObjectID, SolneDor.IVS.Globals.GridElement gridElement)
        {
            // True once a removal was started.
            bool dispSwitched = false;
            // Requires an element and a non-zero perspective ID.
            if (gridElement != null && perspectiveObjectID != 0)
            {
                try
                {
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId hiddenPerspective = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
                    // Builds an object ID from the plain integer perspective ID.
                    hiddenPerspective.id = perspectiveObjectID;
                    // Displets of that perspective.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = this.barcoCmsServer.getDisplets(this.sessionId, hiddenPerspective);
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] existingDisplets = this.barcoCmsServer.getDispletsInfo(this.sessionId, displetIDs);
                    // An empty perspective returns false.
                    if (existingDisplets.Length > 0)
                    {
                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in existingDisplets)
                        {
                            // Same ±1 geometry test as the other displet lookups.
                            if (this.checkDispletsGridElementDimensions(gridElement, displet))
                            {
                                //displet fits grid element
                                //remove decorators
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] oldDecoratorIDs = this.barcoCmsServer.getDecorators(this.sessionId, displet.displetId);
                                _log.Info("[BarcoInterface.removeDispletBorderDecorator] Trying to remove border decorators from the provided displet " + displet.displetId.id);
                                // Details of all decorators on the matched displet.
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] oldDecorators = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, oldDecoratorIDs);
                                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo oldDecorator in oldDecorators)
                                {
                                    // Only the first border decorator found is removed.
                                    if (oldDecorator.type.Equals("BorderDecorator"))
                                    {
                                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] removeOldDecoratorID = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[1];
                                        removeOldDecoratorID[0] = oldDecorator.decoratorId;
                                        // Decorator removal is started asynchronously, so the
                                        // method returns before the controller has applied it.
                                        this.barcoCmsServer.removeDecoratorsAsync(this.sessionId, displet.displetId, removeOldDecoratorID);
                                        // Reported as done as soon as the asynchronous call was
                                        // started.
                                        dispSwitched = true;
                                        break;
                                    }
                                }
                            }
                            // Also stops the displet loop once a border was removed.
                            if (dispSwitched)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.removeDispletBorderDecorator] Exception occured: " + ex.Message);
                    // Failures are logged and reported as false.
                    return false;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.removeDispletBorderDecorator] No GridElement provided.");
            }
            // False when no displet or border matched.
            return dispSwitched;
        }

        #endregion

        /// <summary>
        /// Returns the objectID of the dummy video source, generating the source if it doesn't exist yet.
        /// The source decoratorText will have the value of the dummy videos name.
        /// </summary>
        private SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId generateDummyVideo(out string decoratorText)
        {
            // This lookup runs outside the try block, so its exceptions reach the caller without
            // being logged.
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sources = this.barcoCmsServer.listSources(this.sessionId);
            // Info for every source, used to look for the placeholder by name.
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourcesInfo = this.barcoCmsServer.getSourcesInfo(this.sessionId, sources);
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo dummySourceInfo = null;
            // Stays null when the controller lists no sources.
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId sourceId = null;
            // The exact name is both the lookup key and the caption text.
            String dummyVideoName = "No video source provided";
            // Empty unless the placeholder is found or created.
            decoratorText = "";
            // When the controller has no sources at all, the placeholder is not created and null
            // is returned.
            if (sourcesInfo.Length > 0)
            {
                try
                {
                    // Decides below whether the placeholder must be created.
                    bool foundDummyVideo = false;
                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sourcesInfo)
                    {
                        // The placeholder is found by its exact name, so renaming it on the
                        // controller causes a new one to be created.
                        if (sourceInfo.name.Equals(dummyVideoName))
                        {
                            // The placeholder's record, kept for the creation branch below.
                            dummySourceInfo = sourceInfo;
                            sourceId = sourceInfo.sourceId;
                            foundDummyVideo = true;
                            // The caption is the placeholder's name.
                            decoratorText = sourceInfo.name;
                            // Stops at the first source with that name.
                            break;
                        }
                    }
                    // No source has the placeholder name.
                    if (!foundDummyVideo)
                    {
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo newSourceInfo = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo();
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.videoSourceDetail videoSourceDetail = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.videoSourceDetail();
                        // No tag or type is set on the placeholder here.
                        newSourceInfo.name = dummyVideoName;
                        newSourceInfo.acknowledged = true;
                        newSourceInfo.online = true;
                        // The URL is empty, so no stream is given.
                        videoSourceDetail.url = "";
                        decoratorText = newSourceInfo.name;
                        dummySourceInfo = newSourceInfo;
                        // Creates the placeholder and returns its new ID.
                        sourceId = this.barcoCmsServer.createVideoSource(this.sessionId, dummySourceInfo, videoSourceDetail);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[BarcoInterface.generateDummyVideo] Exception occured in generateDummyVideo: " + ex.Message);
                    // Rethrown to the caller, whose catch decides the result.
                    throw;
                }
            }
            else
            {
                _log.Warn("[BarcoInterface.generateDummyVideo] No Sources provided.");
            }
            // Null when the controller lists no sources.
            return sourceId;
        }

        #region Others

        /// <summary>
        /// Every 10 seconds, checks each open session with getVersion. A WebException raises
        /// OnScreenModuleNotReachable for every module of that host. An error mentioning "timeout"
        /// starts a new session.
        /// </summary>
        private static void cmsMonitorThreadFunction()
        {
            // The outer try ends the thread on any error outside the per-instance handlers. It is
            // not restarted until DisposeConnections and GetInstance run again.
            try
            {
                // Runs until the exiting flag is seen or the outer catch is reached.
                while (true)
                {
                    // Held for the whole pass. If every call times out after its 5 seconds, three
                    // hosts keep the lock for about 15 seconds.
                    lock (HashTableLock)
                    {
                        foreach (Object o in barcoInterfaces.Values)
                        {
                            // Registry values are stored as object and cast back here.
                            BarcoInterface myInterface = o as BarcoInterface;
                            // Instances that are not yet initialised or whose session was closed
                            // are skipped.
                            if (myInterface.initialized == true && myInterface.sessionClosed == false)
                            {
                                try
                                {
                                    // Only success or failure matters; the build string is
                                    // discarded.
                                    string buildInfo = myInterface.barcoCmsServer.getVersion(myInterface.sessionId).buildInfo;
                                }
                                catch (System.Net.WebException)
                                {

                                    // Every module of the unreachable host is reported.
                                    foreach (SolneDor.IVS.Globals.VideowallScreenModuleEntity module in myInterface.wallNames)
                                    {
                                        // Checked for each module, in case no handler is attached.
                                        if (myInterface.OnScreenModuleNotReachable != null)
                                        {
                                            myInterface.OnScreenModuleNotReachable(module);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // During shutdown the thread returns at once without logging.
                                    if (exiting)
                                    {
                                        return;
                                    }
                                    // The exception is passed to the logger together with the
                                    // message.
                                    _log.Error("[BarcoInterface.cmsMonitorThreadFunction] Error in cmsMonitorThread, trying to reconnect if it was a timeout.", ex);
                                    // Matched in lower case, so "Timeout" and "TIMEOUT" both
                                    // count.
                                    if (ex.Message.ToLower().Contains("timeout"))
                                    {
                                        _log.Info("[BarcoInterface.cmsMonitorThreadFunction] Timeout detected, reconnecting...");
                                        // The new handle replaces sessionId for every later call
                                        // of this instance, including those of the event thread.
                                        myInterface.sessionId = myInterface.barcoCmsServer.startSession("SolneDor5Session" + myInterface.ClientID.ToString(), "");
                                        // The reconnect subscribes only DispletPropertyChanged,
                                        // without the two decorator events that GetInstance
                                        // requests.
                                        myInterface.barcoCmsServer.subscribeAllDisplets(myInterface.sessionId, new string[] { "DispletPropertyChanged" });
                                        // The display subscription is the same as in GetInstance.
                                        myInterface.barcoCmsServer.subscribeAllDisplays(myInterface.sessionId, new string[] { "DisplayWindowShared" });
                                        // Events are queued again only after this call.
                                        myInterface.barcoCmsServer.startPublishingEvent(myInterface.sessionId);

                                        // Already true for registered instances; set again after
                                        // the reconnect.
                                        myInterface.initialized = true;
                                    }
                                }
                            }
                        }
                    }
                    // The exiting check comes after a full pass, so shutdown waits for the current
                    // pass to finish.
                    if (exiting)
                    {
                        // Returns after a complete pass once shutdown has begun.
                        return;
                    }
                    // 10 seconds between passes, counted from the end of a pass, so the real
                    // period is longer when calls are slow.
                    Thread.Sleep(10000);
                }
            }
            catch(Exception ex)
            {
                if (exiting)
                {
                    // During shutdown the thread ends without logging.
                    return;
                }
                // Logged with the exception. The thread then ends and is not restarted by this
                // class until the next GetInstance after DisposeConnections.
                _log.Error("cmsMonitorThread ended unsuspected.", ex);
            }
        }

        /// <summary>
        /// Polls each session's event queue once a second and reports content changes to
        /// subscribers.
        /// </summary>
        private static void cmsEventThreadFunction()
        {
            // The outer try ends the thread on any error outside the per-instance handlers.
            try
            {
                // Runs until the exiting flag is seen or the outer catch is reached.
                while (true)
                {
                    // Held for the whole pass, including event fetching and any layer rebuilds.
                    lock (HashTableLock)
                    {
                        foreach (Object o in barcoInterfaces.Values)
                        {
                            // Registry values are stored as object and cast back here.
                            BarcoInterface myInterface = o as BarcoInterface;
                            // Instances that are not yet initialised or whose session was closed
                            // are skipped.
                            if (myInterface.initialized == true && myInterface.sessionClosed == false)
                            {
                                try
                                {
                                    // The first pass for each instance reports content before any
                                    // event is handled.
                                    if (myInterface.firstStart)
                                    {
                                        // The first pass sleeps for 2 seconds while holding
                                        // HashTableLock. It then reports every module's current
                                        // layer so that subscribers start in sync.
                                        Thread.Sleep(2000);
                                        // Cleared before the report, so an exception during it
                                        // does not repeat the first pass.
                                        myInterface.firstStart = false;
                                        // Each module served by this controller is reported.
                                        foreach (SolneDor.IVS.Globals.VideowallScreenModuleEntity module in myInterface.wallNames)
                                        {
                                            // The selected index from getPerspective is not used
                                            // here.
                                            int selectedIndex = 0;
                                            // Null when the module shows nothing or a call fails.
                                            SolneDor.IVS.Globals.GridLayerEntity layerEntity = myInterface.getPerspective(module, ref selectedIndex);
                                            // Raised only when a handler is attached and a layer
                                            // was found.
                                            if (myInterface.OnVideowallScreenContentChanged != null && layerEntity != null)
                                            {
                                                myInterface.OnVideowallScreenContentChanged(layerEntity);
                                            }
                                        }
                                    }
                                    // Fetches the events queued for this session.
                                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.eventInfo[] eventInfos = myInterface.barcoCmsServer.getEvents(myInterface.sessionId);
                                    // Events are handled in the order they were returned.
                                    foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.eventInfo currEvent in eventInfos)
                                    {
                                        switch (currEvent.eventName)
                                        {
                                            case "DispletPropertyChanged":
                                                // values[0] names the changed property. Only source
                                                // changes update the layer; other property changes
                                                // are skipped.
                                                if (!currEvent.values[0].ToLower().Contains("source"))
                                                {
                                                    // In a switch inside foreach, continue moves to the
                                                    // next event.
                                                    continue;
                                                }
                                                // Rebuilds and reports the layer of the window named
                                                // in the event.
                                                VideowallScreenContentChanged(myInterface, currEvent);
                                                break;
                                            case "DisplayWindowShared":
                                                // values[0] must be non-empty because
                                                // VideowallScreenContentChanged parses it as the
                                                // window ID (the only value of this event).
                                                if (currEvent.values[0].Length > 0)
                                                {
                                                    // Rebuilds and reports the layer of the shared
                                                    // window.
                                                    VideowallScreenContentChanged(myInterface, currEvent);
                                                }
                                                break;
                                            default:
                                                // Decorator events are subscribed but not acted on.
                                                break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (exiting)
                                    {
                                        // During shutdown the thread returns at once without
                                        // logging.
                                        return;
                                    }
                                    // Logged; the pass continues with the next instance.
                                    _log.Error("Error in cmsEventThreadFunction: ", ex);
                                }
                            }
                        }
                    }
                    if (exiting)
                    {
                        // Returns after a complete pass once shutdown has begun.
                        return;
                    }
                    // 1 second between passes, counted from the end of a pass.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                if (exiting)
                {
                    // During shutdown the thread ends without logging.
                    return;
                }
                // Logged with the exception. The thread then ends and is not restarted by this
                // class until the next GetInstance after DisposeConnections.
                _log.Error("cmsEventThreadFunction ended unsuspected.", ex);
            }
        }

        /// <summary>
        /// Rebuilds the layer shown in the window from the event and raises
        /// OnVideowallScreenContentChanged. Unlike getPerspective, it does not set a selected
        /// index.
        /// </summary>
        private static void VideowallScreenContentChanged(BarcoInterface MyBarcoInterface, SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.eventInfo currEvent)
        {
            // Prefix for the log messages of this method.
            string logString = "[BarcoInterface.VideowallScreenContentChanged]";
            // Filled from the event's last value below.
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId window = new SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId();
            // The last event value is read as the window ID: DisplayWindowShared carries only the
            // window, DispletPropertyChanged names the changed properties before it. Text that is
            // not a number throws, and the event thread logs it.
            window.id = Convert.ToInt32(currEvent.values[currEvent.values.Length - 1]);
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.windowInfo changedWindow = MyBarcoInterface.barcoCmsServer.getWindowInfo(MyBarcoInterface.sessionId, window);
            // The detail gives the perspective shown in the window.
            SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveWindowDetail perspectiveWindowDetail = MyBarcoInterface.barcoCmsServer.getPerspectiveWindowDetail(MyBarcoInterface.sessionId, window);
            // When there is no detail, no event is raised.
            if (perspectiveWindowDetail != null)
            {
                _log.Info(logString + " getting perspective from display ");
                SolneDor.IVS.Globals.GridLayerEntity gridLayer = null;
                List<SolneDor.IVS.Globals.GridElement> gridElements = null;
                ArrayList alarmZoneElements = null;
                // Same lists as in getPerspective, rebuilt for each event.
                gridElements = new List<SolneDor.IVS.Globals.GridElement>();
                alarmZoneElements = new ArrayList();
                // The shown perspective's info, whose tag and name are parsed below.
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspectiveInfo = MyBarcoInterface.barcoCmsServer.getPerspectiveInfo(MyBarcoInterface.sessionId, perspectiveWindowDetail.displayPerspectiveId);
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] displetIDs = MyBarcoInterface.barcoCmsServer.getDisplets(MyBarcoInterface.sessionId, perspectiveInfo.perspectiveId);
                // Geometry and source of each displet in one batch call.
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo[] displetsOfPerspektive = MyBarcoInterface.barcoCmsServer.getDispletsInfo(MyBarcoInterface.sessionId, displetIDs);
                _log.Info(logString + " Get all displets from perspective ");
                // One grid element per displet, in the controller's displet order.
                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.displetInfo displet in displetsOfPerspektive)
                {
                    SolneDor.IVS.Globals.GridElement gridElement = new SolneDor.IVS.Globals.GridElement();
                    bool isAlarmZone = false;
                    int alarmZoneNumber = -1;
                    // The displet's source record supplies the entity ID through its tag.
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo displetSourceInfo = MyBarcoInterface.barcoCmsServer.getSourceInfo(MyBarcoInterface.sessionId, displet.sourceId);

                    //get all decorators from displet
                    SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] decoratorIDs = MyBarcoInterface.barcoCmsServer.getDecorators(MyBarcoInterface.sessionId, displet.displetId);
                    // A null decorator list skips zone detection for this displet.
                    if (decoratorIDs != null)
                    {
                        SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] decoratorInfos = MyBarcoInterface.barcoCmsServer.getDecoratorsInfo(MyBarcoInterface.sessionId, decoratorIDs);

                        foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo decoratorInfo in decoratorInfos)
                        {
                            // Only this program's own borders are considered.
                            if (decoratorInfo.name.Contains("SolneDorBorder"))
                            {
                                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.borderDecoratorDetail borderDecoratorDetail = MyBarcoInterface.barcoCmsServer.getBorderDecoratorDetail(MyBarcoInterface.sessionId, decoratorInfo.decoratorId);
                                if (borderDecoratorDetail != null)
                                {
                                    // The same colour test as getPerspective. Current-zone borders
                                    // are not tracked here.
                                    if (borderDecoratorDetail.color != (AlarmZoneColor.ToArgb() & 0xFFFFFF) && borderDecoratorDetail.blinkingColor != (AlarmZoneColor.ToArgb() & 0xFFFFFF) && borderDecoratorDetail.color != (CurrentZoneColor.ToArgb() & 0xFFFFFF))
                                    {
                                        continue;
                                    }
                                    // An untagged border supplies no zone number.
                                    if (decoratorInfo.tags != null)
                                    {
                                        // The same tag parsing as getPerspective. Example: "3@881"
                                        // gives zone 3.
                                        alarmZoneNumber = Convert.ToInt32(decoratorInfo.tags.Substring(0, decoratorInfo.tags.IndexOf("@")));
                                        if (alarmZoneNumber != -1)
                                        {
                                            isAlarmZone = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The returned record must carry the displet's source ID before its tag is
                    // used.
                    if (displetSourceInfo != null && displetSourceInfo.tags != null && displetSourceInfo.sourceId.id == displet.sourceId.id)
                    {
                        // A non-numeric tag throws, and the event thread logs it.
                        gridElement.ID = Convert.ToInt64(displetSourceInfo.tags);
                        gridElement.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                    }
                    // Example: x = 253 becomes 25.3.
                    gridElement.X = displet.x / 10f;
                    gridElement.Y = displet.y / 10f;
                    gridElement.Height = displet.height / 10f;
                    gridElement.Width = displet.width / 10f;
                    // Every displet becomes an element, tagged or not.
                    gridElements.Add(gridElement);
                    if(isAlarmZone == true)
                    {
                        // Pairs the zone number with the element just built.
                        SolneDor.IVS.Globals.AlarmZoneGridElement alarmZoneElement = new SolneDor.IVS.Globals.AlarmZoneGridElement(alarmZoneNumber, gridElement);
                        _log.Info(logString + " GridElement " + gridElement.ID + " is alarm zone #" + alarmZoneNumber);
                        //add alarmzone grid element if needed
                        alarmZoneElements.Add(alarmZoneElement);
                    }
                }
               
                // Built after every displet has been read.
                gridLayer = new SolneDor.IVS.Globals.GridLayerEntity();
                // Splits the copy tag. A tag with fewer than four parts throws at part 3, and the
                // event thread logs it.
                string[] tags = perspectiveInfo.tags.Split(new char[] { '@' });
                if (tags.Length > 0)
                {
                    // Part 3 of the copy tag is the layer ID.
                    gridLayer.ID = Convert.ToInt64(tags[3]);
                    // Part 0 is the stored perspective's OriginalEntityID.
                    gridLayer.OriginalEntityID = Convert.ToInt64(tags[0]);
                }
                gridLayer.GridElements = gridElements;
                // The same name rule as getPerspective: the text before the last '#'.
                gridLayer.Name = perspectiveInfo.name.Substring(0, perspectiveInfo.name.LastIndexOf("#")); ;
                // The shown copy's ID.
                gridLayer.VideowallObjectID = perspectiveWindowDetail.displayPerspectiveId.id;
                // Installation IDs come from this process's first installation, not from a module
                // entity as in getPerspective.
                gridLayer.VideowallScreenModuleInstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                // The screen module ID comes from tag part 1 of the copied perspective,
                // "original@screenModuleID@clientID@layerID".
                gridLayer.VideowallScreenModuleID = Convert.ToInt64(tags[1]);
                // Empty when no displet carries a zone border.
                gridLayer.AlarmZoneGridElements = alarmZoneElements;
                gridLayer.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];

                // Raised on the event thread while HashTableLock is held.
                if (MyBarcoInterface.OnVideowallScreenContentChanged != null)
                {
                    MyBarcoInterface.OnVideowallScreenContentChanged(gridLayer);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. It mirrors each distinct element ID once, so a camera used in
        /// several cells is synced only one time. Errors stop the loop and are only logged.
        /// </summary>
        private void checkSources(Object gridElements)
        {
            // A null argument does nothing.
            if (gridElements != null)
            {
                // Only a List of grid elements is accepted; any other object makes the method do
                // nothing.
                List<SolneDor.IVS.Globals.GridElement> gridItems = gridElements as List<SolneDor.IVS.Globals.GridElement>;
                // Keyed by element ID, so each ID is mirrored once and the first element with that
                // ID is kept.
                Hashtable gridToChangeSource = new Hashtable();
                // An empty list does nothing.
                if (gridItems != null && gridItems.Count > 0)
                {
                    try
                    {
                        foreach (SolneDor.IVS.Globals.GridElement gridElement in gridItems)
                        {
                            {
                                // Example: elements with IDs 7, 7 and 9 give two entries.
                                if (!gridToChangeSource.ContainsKey(gridElement.ID))
                                {
                                    gridToChangeSource.Add(gridElement.ID, gridElement);
                                }
                            }
                        }
                        // Hashtable order is not the list order, so sources are mirrored in no
                        // fixed sequence.
                        foreach (DictionaryEntry entry in gridToChangeSource)
                        {
                            SolneDor.IVS.Globals.GridElement gridElement = (SolneDor.IVS.Globals.GridElement)entry.Value;
                            // addSource logs and absorbs its own failures and returns null, so a
                            // failing element is passed over.
                            this.addSource(gridElement);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged; nothing is rethrown on this worker thread.
                        _log.Error("[BarcoInterface.checkSources] Exception occured:" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every tagged perspective and source, including the copies made by
        /// loadPerspective, plus this program's two decorator templates. The first failure stops
        /// the rest and returns false.
        /// </summary>
        public bool clearBarcoCMS()
        {
            // Perspectives go first, then sources, then the two templates. Displays are left in
            // place.
            try
            {
                //remove Perspectives
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] perspectiveIDs = this.barcoCmsServer.listPerspectives(this.sessionId);
                // Info for every perspective on the controller.
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo[] perspectives = this.barcoCmsServer.getPerspectivesInfo(this.sessionId, perspectiveIDs);
                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.perspectiveInfo perspInfo in perspectives)
                {
                    // Any tag counts, so stored perspectives and their shown copies are all
                    // removed, and untagged ones are kept.
                    if (perspInfo.tags != null)
                    {
                        // Displets are not removed first here, unlike in removePerspective.
                        this.barcoCmsServer.forceRemovePerspective(this.sessionId, perspInfo.perspectiveId);
                    }
                }

                //remove sources
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] sourceIDsArray = this.barcoCmsServer.listSources(this.sessionId);
                // Info for every source on the controller.
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo[] sourceInfoArray = this.barcoCmsServer.getSourcesInfo(this.sessionId, sourceIDsArray);
                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.sourceInfo sourceInfo in sourceInfoArray)
                {
                    // The placeholder source is named "No video source provided" and has no tag,
                    // so neither condition here removes it.
                    if (sourceInfo.tags != null || sourceInfo.name == "dummy")
                    {
                        // Every tagged source is removed, whichever type it has.
                        this.barcoCmsServer.forceRemoveSource(this.sessionId, sourceInfo.sourceId);
                    }
                }

                //remove border decorators
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.objectId[] decoratorIDs = this.barcoCmsServer.listDecoratorTemplates(this.sessionId);
                // Info for every decorator template on the controller.
                SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo[] decoratorInfoArray = this.barcoCmsServer.getDecoratorsInfo(this.sessionId, decoratorIDs);
                foreach (SolneDor.IVS.VideoWallInterface.BarcoCMSManagement.decoratorInfo decoratorInfo in decoratorInfoArray)
                {
                    // Only the two templates this class creates are removed.
                    if (decoratorInfo.name == "SolneDorText" || decoratorInfo.name == "SolneDorBorder")
                    {
                        // Removes the template by its ID.
                        this.barcoCmsServer.removeDecoratorTemplate(this.sessionId, decoratorInfo.decoratorId);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("[BarcoInterface.clearBarcoCMS] Exception occured: " + ex.Message);
                // The first failure stops the cleanup and returns false.
                return false;
            }
            // True when every remove call returned without an exception.
            return true;
        }
        #endregion
    }

}
