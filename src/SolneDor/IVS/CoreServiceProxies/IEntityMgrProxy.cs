/*
 * Defines the abstract client-side base for an entity manager proxy. Subclasses supply the remote
 * calls, and this base adds overloads that fill in default timeouts, queue size and tree roots,
 * and dispatches entity-change notifications. Listeners subscribe either globally through
 * OnEntityChanged or per entity ID through RegisterForEntityChanged. The protected fire methods
 * deliver each change first to the global listeners and then to the per-ID handler. Blob-ID lists
 * are built by appending the subclass's user-generated IDs to a fixed array for each category, and
 * events can be passed on to the auth and alarm proxies through informAuth and informAlarm.
 */
namespace SolneDor.IVS.CoreServiceProxies
{
    using SolneDor.IVS;
    using SolneDor.IVS.CoreServiceProxies.RPC;
    using SolneDor.IVS.Events;
    using SolneDor.IVS.Globals;
    using static SolneDor.IVS.Globals.Configuration;
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Most overloads without a timeout argument read Timeout, which calls the abstract getTimeout
    /// on every use, so the value the subclass reports at call time is what gets passed to the
    /// abstract overload.
    /// </summary>
    public abstract class IEntityMgrProxy
    {
        /// <summary>
        /// Default log prefix returned by getName; a subclass that overrides getName changes the
        /// bracketed sender tag in every log line built below.
        /// </summary>
        private const string _class = "IEntityMgrProxy";
        /// <summary>
        /// Shared logger for all subclasses; the IsDebugEnabled checks skip building debug strings,
        /// and in the dispatch methods they also decide whether delegates are called one by one or
        /// as a single multicast delegate.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger("SolneDor.IVS.EntityProxy.IEntityMgrProxy");
        /// <summary>
        /// Maps a boxed long entity ID to the combined IVSEventHandler for that entity. It starts
        /// null and is created on the first RegisterForEntityChanged call; removing the last
        /// callback leaves the key in place with a null value instead of deleting it.
        /// </summary>
        [NonSerialized]
        private IDictionary _idToEventHandler;
        /// <summary>
        /// Starts empty so GetGridLayerBlobIDs fills it lazily from the grid layer definitions of
        /// this installation on first use.
        /// </summary>
        protected long[] _constantGridLayerBlobIDs = new long[0];
        /// <summary>
        /// Fixed blob IDs per category; each Get...BlobIDs method passes one of these arrays to
        /// GetSpezificBlobIDs, which appends the user-generated IDs after them. Being protected and
        /// not readonly, subclasses can replace them.
        /// </summary>
        [NonSerialized]
        protected long[] _constantLayoutBlobIDs = new long[] { 0x1cL };
        [NonSerialized]
        protected long[] _constantUIBlobIDs = new long[] { 
            0x54L, 0x53L, 0x4bL, 0x4aL, 0x49L, 0x48L, 0x47L, 0x46L, 0x2fL, 0x2eL, 0x51L, 0x52L, 50L, 80L, 0x4cL, 0x4dL, 
            0x4eL, 0x4fL, 0x30L, 0x31L
         };
        [NonSerialized]
        protected long[] _constantVideoSourceBlobIDs = new long[] { 0x35L, 0x36L, 0x39L, 0x3aL };
        [NonSerialized]
        protected long[] _constantVideowallLayoutBlobIDs = new long[] { 0x273cL };
        [NonSerialized]
        protected long[] _constantWebPageBlobIDs = new long[] { 0x70L };
        /// <summary>
        /// Lifecycle state set by subclasses; checkState and checkStates compare against it, and
        /// DeregisterForEntityChanged leaves the handler table untouched once it is Disposed.
        /// </summary>
        protected ProxyState _state;
        /// <summary>
        /// Backing delegate for OnDisconnected, invoked by fireDisconnected with InstallationID as
        /// its argument.
        /// </summary>
        private Action<Guid> OnDisconnectedEventHandler;
        /// <summary>
        /// Backing delegate for OnEntityChanged; fireEntityChangedMulti hands every change event to
        /// it regardless of entity ID.
        /// </summary>
        private IVSEventHandler OnEntityChangedEventHandler;

        public event Action<Guid> OnDisconnected
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a subscriber while the multicast delegate is rebuilt and reassigned.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnDisconnectedEventHandler = (Action<Guid>) Delegate.Combine(this.OnDisconnectedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnDisconnectedEventHandler = (Action<Guid>) Delegate.Remove(this.OnDisconnectedEventHandler, value);
            }
        }

        /// <summary>
        /// Global subscription: unlike RegisterForEntityChanged, subscribers here receive changes
        /// for every entity ID.
        /// </summary>
        public event IVSEventHandler OnEntityChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OnEntityChangedEventHandler = (IVSEventHandler) Delegate.Combine(this.OnEntityChangedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OnEntityChangedEventHandler = (IVSEventHandler) Delegate.Remove(this.OnEntityChangedEventHandler, value);
            }
        }

        protected IEntityMgrProxy()
        {
        }

        /// <summary>
        /// Returns true only if the proxy is exactly in the given state; otherwise it logs an error
        /// naming the caller, the current state and the expected one, and returns false so the
        /// caller can stop.
        /// </summary>
        protected bool checkState(ProxyState state, string sender)
        {
            if (this._state != state)
            {
                _log.Error(sender + " Bad State [ " + this._state + " ], should be " + state);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts the current state if it matches any entry; on failure the log message lists all
        /// allowed states.
        /// </summary>
        protected bool checkStates(ProxyState[] states, string sender)
        {
            for (int i = 0; i < states.Length; i++)
            {
                if (this._state == states[i])
                {
                    return true;
                }
            }
            // With an empty array the listing loop adds nothing, so the log line ends with "should
            // be one of no states given".
            string str = (states.Length == 0) ? " no states given" : "";
            for (int j = 0; j < states.Length; j++)
            {
                str = str + " " + states[j];
            }
            _log.Error(sender + " Bad State [ " + this._state + " ], should be one of" + str);
            return false;
        }

        /// <summary>
        /// Overridable name used as the prefix in log messages built by the registration and
        /// dispatch methods.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        public abstract Error CheckCameraStati();
        /// <summary>
        /// Defaults checkGivenEntity to false before delegating to the abstract overload.
        /// </summary>
        public int AreAllParentsWithoutError(long id)
        {
            return this.AreAllParentsWithoutError(id, false);
        }

        public abstract int AreAllParentsWithoutError(long id, bool checkGivenEntity);
        public bool AreAllParentsEnabled(long id)
        {
            return this.AreAllParentsEnabled(id, false);
        }

        public abstract bool AreAllParentsEnabled(long id, bool checkGivenEntity);
        public abstract System.IAsyncResult BeginEndArchive(Action<Error> cb);
        public abstract System.IAsyncResult BeginGetBlobByID(GetBlobByIDCallback cb, long id, int timeout);
        /// <summary>
        /// The timeout-less Begin overloads forward to the abstract overload with Timeout; the
        /// IAsyncResult and the later callback both come from the subclass.
        /// </summary>
        public System.IAsyncResult BeginGetBlobByID(GetBlobByIDCallback cb, long id)
        {
            return this.BeginGetBlobByID(cb, id, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetBlobsByType(SolneDor.IVS.Globals.Action<Error, ArrayList> cb, long type, int timeout);
        public System.IAsyncResult BeginGetBlobsByType(SolneDor.IVS.Globals.Action<Error, ArrayList> cb, long type)
        {
            return this.BeginGetBlobsByType(cb, type, this.Timeout);
        }

        public System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id, TreeType tree, bool withConf)
        {
            return this.BeginGetEntitiesAsTree(cb, id, tree, withConf, this.Timeout);
        }

        /// <summary>
        /// Passes null types and withSubTypes false, so no type filter is requested.
        /// </summary>
        public System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id, TreeType tree, bool withConf, int timeout)
        {
            return this.BeginGetEntitiesAsTree(cb, id, tree, null, false, withConf, timeout);
        }

        public System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf)
        {
            return this.BeginGetEntitiesAsTree(cb, id, tree, types, withSubTypes, withConf, this.Timeout);
        }

        public System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, TreeType tree)
        {
            return this.BeginGetEntitiesAsTree(cb, tree, this.Timeout);
        }

        /// <summary>
        /// Only Admin maps to root ID 1 in the admin tree; every other TreeType, not just User, is
        /// sent as root ID 0 with TreeType.User. The parameter named Timeout shadows the property,
        /// so the caller's value is the one used.
        /// </summary>
        public System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, TreeType tree, int Timeout)
        {
            if (tree == TreeType.Admin)
            {
                return this.BeginGetEntitiesAsTree(cb, 1L, TreeType.Admin, null, false, false, Timeout);
            }
            return this.BeginGetEntitiesAsTree(cb, 0L, TreeType.User, null, false, false, Timeout);
        }

        public abstract System.IAsyncResult BeginGetEntitiesAsTree(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout);
        public abstract System.IAsyncResult BeginGetEntitiesByType(SolneDor.IVS.Globals.Action<Error, List<IEntity>> cb, EntityType type, int timeout);
        public System.IAsyncResult BeginGetEntitiesByType(SolneDor.IVS.Globals.Action<Error, List<IEntity>> cb, EntityType type)
        {
            return this.BeginGetEntitiesByType(cb, type, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetEntityByID(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id, int timeout);
        public System.IAsyncResult BeginGetEntityByID(SolneDor.IVS.Globals.Action<Error, IEntity> cb, long id)
        {
            return this.BeginGetEntityByID(cb, id, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetImageBlobByID(GetImageBlobByIDCallback cb, long id, int timeout);
        public System.IAsyncResult BeginGetImageBlobByID(GetImageBlobByIDCallback cb, long id)
        {
            return this.BeginGetImageBlobByID(cb, id, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetImageBlobsByType(SolneDor.IVS.Globals.Action<Error, ArrayList> cb, long type, int timeout);
        public System.IAsyncResult BeginGetImageBlobsByType(SolneDor.IVS.Globals.Action<Error, ArrayList> cb, long type)
        {
            return this.BeginGetImageBlobsByType(cb, type, this.Timeout);
        }

        public System.IAsyncResult BeginGetInstallationInfo(SolneDor.IVS.Globals.Action<Error, string> cb)
        {
            return this.BeginGetInstallationInfo(cb, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetInstallationInfo(SolneDor.IVS.Globals.Action<Error, string> cb, int timeout);
        public System.IAsyncResult BeginGetMachineID(SolneDor.IVS.Globals.Action<Error, string> callback)
        {
            return this.BeginGetMachineID(callback, this.Timeout);
        }

        public abstract System.IAsyncResult BeginGetMachineID(SolneDor.IVS.Globals.Action<Error, string> callback, int timeout);
        /// <summary>
        /// Connects the proxy. The overloads below default the timeout to Conf.Timeout from the
        /// configuration and the queue to 30, instead of the proxy's own Timeout.
        /// </summary>
        public abstract Error Init(SrpcConnectionInfo info, int timeout, int queue);
        public Error Init(SrpcConnectionInfo info)
        {
            return this.Init(info, Conf.Timeout, 30);
        }

        public Error Init(SrpcConnectionInfo info, int timeout)
        {
            return this.Init(info, timeout, 30);
        }

        public abstract Error Init2();
        public System.IAsyncResult BeginInit(SolneDor.IVS.Globals.Action<Error, Guid> cb, SrpcConnectionInfo info)
        {
            return this.BeginInit(cb, info, Conf.Timeout, 30);
        }

        public System.IAsyncResult BeginInit(SolneDor.IVS.Globals.Action<Error, Guid> cb, SrpcConnectionInfo info, int timeout)
        {
            return this.BeginInit(cb, info, timeout, 30);
        }

        public abstract System.IAsyncResult BeginInit(SolneDor.IVS.Globals.Action<Error, Guid> cb, SrpcConnectionInfo info, int timeout, int queue);
        public abstract System.IAsyncResult BeginInit2(Action<Error> cb);
        public abstract Error LocateService(long serviceID, out string serviceHost, out int servicePort, int timeout);
        public Error LocateService(long serviceID, out string serviceHost, out int servicePort)
        {
            return this.LocateService(serviceID, out serviceHost, out servicePort, this.Timeout);
        }

        /// <summary>
        /// Unlike the synchronous LocateService, which uses this.Timeout, this overload defaults to
        /// Conf.Timeout.
        /// </summary>
        public System.IAsyncResult BeginLocateService(LocateServiceCallback callback, long serviceID)
        {
            return this.BeginLocateService(callback, serviceID, Conf.Timeout);
        }

        public abstract System.IAsyncResult BeginLocateService(LocateServiceCallback callback, long serviceID, int timeout);
        public abstract System.IAsyncResult BeginStartArchive(Action<Error> cb);
        /// <summary>
        /// Backups get twice the normal timeout; for example, a Timeout of 5000 gives 10000.
        /// </summary>
        public System.IAsyncResult BeginStartBackup(Action<Error> cb, string path, string file, bool zip)
        {
            return this.BeginStartBackup(cb, path, file, zip, 2 * this.Timeout);
        }

        public abstract System.IAsyncResult BeginStartBackup(Action<Error> cb, string path, string file, bool zip, int timeout);
        /// <summary>
        /// Removes one callback from the per-ID handler. Once the proxy is Disposed, only a warning
        /// is logged. A missing table, an unknown ID or a null stored handler each log and return
        /// without changing anything.
        /// </summary>
        public void DeregisterForEntityChanged(long entityID, IVSEventHandler callback)
        {
            string str = "[" + this.getName() + ".DeregisterForEntityChanged]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " entityID = " + entityID);
            }
            if (this._state == ProxyState.Disposed)
            {
                _log.Warn(str + " Calling methods on disposed proxy");
            }
            else
            {
                if (this._idToEventHandler == null)
                {
                    _log.Info(str + " No hashtable, perhaps timing issues during reconnect");
                    return;
                }
                if (!this._idToEventHandler.Contains(entityID))
                {
                    _log.Info(str + " Try to deregister from unregistered entity [ " + entityID + " ]");
                    return;
                }
                // The as cast yields null both for a value of another type and for a key whose
                // last callback was removed earlier.
                IVSEventHandler handler = this._idToEventHandler[entityID] as IVSEventHandler;
                if (handler == null)
                {
                    _log.Warn(str + " Try to Deregister from non-existing Handler [ " + entityID + " ]");
                    return;
                }
                // Delegate.Remove drops the last matching occurrence of callback and returns the
                // handler unchanged if callback is not in it. If callback was the only entry, the
                // result is null, which is stored back so the ID stays registered with no handler;
                // a later RegisterForEntityChanged then combines null with the new callback and
                // stores just that callback.
                handler = (IVSEventHandler) Delegate.Remove(handler, callback);
                this._idToEventHandler[entityID] = handler;
            }
        }

        public abstract Error Deregister(long id, int timeout);
        public Error Deregister(long id)
        {
            return this.Deregister(id, this.Timeout);
        }

        public abstract Error EndArchive();
        public abstract void Dispose();
        /// <summary>
        /// Synchronous wrappers supply Timeout and let the abstract overload set the out value.
        /// </summary>
        public Error GetBlobByID(long id, out IBlob blob)
        {
            return this.GetBlobByID(id, this.Timeout, out blob);
        }

        public abstract Error GetBlobByID(long id, int timeout, out IBlob blob);
        public Error GetBlobsByType(long type, out ArrayList list)
        {
            return this.GetBlobsByType(type, this.Timeout, out list);
        }

        public abstract Error GetBlobsByType(long type, int timeout, out ArrayList list);
        public Error GetDBEstimation(out int estimation)
        {
            return this.GetDBEstimation(this.Timeout, out estimation);
        }

        public abstract Error GetDBEstimation(int timeout, out int estimation);
        public Error GetEntitiesAsTree(TreeType tree, out IEntity node)
        {
            return this.GetEntitiesAsTree(tree, this.Timeout, out node);
        }

        /// <summary>
        /// Same root choice as the asynchronous version: Admin reads from ID 1, and any other tree
        /// reads the User tree from ID 0.
        /// </summary>
        public Error GetEntitiesAsTree(TreeType tree, int Timeout, out IEntity node)
        {
            if (tree == TreeType.Admin)
            {
                return this.GetEntitiesAsTree(1L, TreeType.Admin, null, false, false, Timeout, out node);
            }
            return this.GetEntitiesAsTree(0L, TreeType.User, null, false, false, Timeout, out node);
        }

        public abstract Error GetEntitiesAsTree(long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, int timeout, out IEntity node);
        public Error GetEntitiesAsTree(long id, TreeType tree, bool withConf, out IEntity node)
        {
            return this.GetEntitiesAsTree(id, tree, withConf, this.Timeout, out node);
        }

        public Error GetEntitiesAsTree(long id, TreeType tree, bool withConf, int timeout, out IEntity node)
        {
            return this.GetEntitiesAsTree(id, tree, null, false, withConf, timeout, out node);
        }

        public Error GetEntitiesAsTree(long id, TreeType tree, EntityType[] types, bool withSubTypes, bool withConf, out IEntity node)
        {
            return this.GetEntitiesAsTree(id, tree, types, withSubTypes, withConf, this.Timeout, out node);
        }

        public abstract Error GetEntitiesByIDs(IEnumerable<long> entityIDs, int timeout, out List<IEntity> entities);
        public Error GetEntitiesByIDs(IEnumerable<long> entityIDs, out List<IEntity> entities)
        {
            return this.GetEntitiesByIDs(entityIDs, this.Timeout, out entities);
        }

        public abstract Error GetEntitiesByType(EntityType type, int timeout, out IList<IEntity> entities);
        public Error GetEntitiesByType(EntityType type, out IList<IEntity> entities)
        {
            return this.GetEntitiesByType(type, this.Timeout, out entities);
        }

        public abstract Error GetEntityByID(long id, int timeout, out IEntity result);
        public Error GetEntityByID(long id, out IEntity result)
        {
            return this.GetEntityByID(id, this.Timeout, out result);
        }

        /// <summary>
        /// Builds a new array with the given constant IDs first and the subclass's user-generated
        /// IDs after them, calling GetUserGeneratedUIBlobIDs on every call. For example, four
        /// constants and two user IDs yield six entries, with the user IDs at indexes 4 and 5.
        /// Duplicates are kept, and neither array may be null since both Length values are read.
        /// </summary>
        public long[] GetSpezificBlobIDs(long[] constantSpezificBlobIDs)
        {
            long[] userGeneratedUIBlobIDs = this.GetUserGeneratedUIBlobIDs();
            long[] destinationArray = new long[constantSpezificBlobIDs.Length + userGeneratedUIBlobIDs.Length];
            Array.Copy(constantSpezificBlobIDs, 0, destinationArray, 0, constantSpezificBlobIDs.Length);
            Array.Copy(userGeneratedUIBlobIDs, 0, destinationArray, constantSpezificBlobIDs.Length, userGeneratedUIBlobIDs.Length);
            return destinationArray;
        }

        /// <summary>
        /// Loads grid layer IDs only while the cached array is null or empty, taking one MediaID
        /// per definition for this installation. If there are no definitions, the array stays empty
        /// and the load repeats on the next call.
        /// </summary>
        public long[] GetGridLayerBlobIDs()
        {
            if ((this._constantGridLayerBlobIDs == null) || (this._constantGridLayerBlobIDs.Length == 0))
            {
                List<GridLayerEntity> gridLayers = new List<GridLayerEntity>(GridLayerEntity.GetGridLayerDefinitions(this.InstallationID));
                // ConvertAll keeps the order of the definitions and does not remove duplicate
                // MediaIDs.
                this._constantGridLayerBlobIDs = gridLayers.ConvertAll<long>(new Converter<GridLayerEntity, long>(e => e.MediaID)).ToArray();
            }
            return this.GetSpezificBlobIDs(this._constantGridLayerBlobIDs);
        }

        public Error GetImageBlobByID(long id, out IImageBlob imgBlob)
        {
            return this.GetImageBlobByID(id, this.Timeout, out imgBlob);
        }

        /// <summary>
        /// On an OK code the blob is wrapped in ImageBlob; otherwise imgBlob stays null and the
        /// error from GetBlobByID is returned. An exception from the ImageBlob constructor is not
        /// caught here, unlike in GetImageBlobsByType.
        /// </summary>
        public Error GetImageBlobByID(long id, int timeout, out IImageBlob imgBlob)
        {
            imgBlob = null;
            IBlob blob = null;
            Error blobByID = this.GetBlobByID(id, timeout, out blob);
            if (blobByID.Code == ErrorCode.OK)
            {
                imgBlob = new ImageBlob(blob);
            }
            return blobByID;
        }

        public Error GetImageBlobsByType(long type, out ArrayList list)
        {
            return this.GetImageBlobsByType(type, this.Timeout, out list);
        }

        /// <summary>
        /// On success, wraps each blob in ImageBlob and logs and skips any that throw, so the list
        /// can be shorter than the server's while the returned error still reports success. On
        /// failure, list stays null.
        /// </summary>
        public Error GetImageBlobsByType(long type, int timeout, out ArrayList list)
        {
            list = null;
            ArrayList list3 = null;
            Error blobsByType = this.GetBlobsByType(type, timeout, out list3);
            if (blobsByType == Error.OK)
            {
                // Sized to the source count, which is an upper bound because failed conversions
                // are dropped.
                list = new ArrayList(list3.Count);
                foreach (IBlob blob in list3)
                {
                    IImageBlob item = null;
                    try
                    {
                        item = null;
                        item = new ImageBlob(blob);
                    }
                    catch (Exception exception)
                    {
                        _log.Warn("Cannot create ImageBlob from Blob", exception);
                    }
                    if (item != null)
                    {
                        list.Add(item);
                    }
                }
            }
            return blobsByType;
        }

        public abstract Error GetImageVersion(int timeout, out string imageVersion);
        public Error GetImageVersion(out string imageVersion)
        {
            return this.GetImageVersion(this.Timeout, out imageVersion);
        }

        public abstract Error GetInstallationInfo(int timeout, out string info);
        public Error GetInstallationInfo(out string info)
        {
            return this.GetInstallationInfo(this.Timeout, out info);
        }

        /// <summary>
        /// Shorthand that looks the entity up in the Admin tree.
        /// </summary>
        public IEntity GetLocalEntity(long id)
        {
            return this.GetLocalEntity(TreeType.Admin, id);
        }

        public abstract IEntity GetLocalEntity(TreeType tree, long id);
        /// <summary>
        /// Returns the entity's DeepCopy instead of the local instance, or null when GetLocalEntity
        /// finds nothing.
        /// </summary>
        public IEntity GetLocalEntityCopy(TreeType tree, long id)
        {
            IEntity localEntity = this.GetLocalEntity(tree, id);
            if (localEntity != null)
            {
                return localEntity.DeepCopy;
            }
            return null;
        }

        public abstract IList<IEntity> GetLocalEntityCopiesByType(EntityType type);
        public abstract Error GetMachineID(int timeout, out string machineID);
        public Error GetMachineID(out string machineID)
        {
            return this.GetMachineID(this.Timeout, out machineID);
        }

        public abstract Error GetServerVersion(int timeout, out byte[] version);
        public Error GetServerVersion(out byte[] version)
        {
            return this.GetServerVersion(this.Timeout, out version);
        }

        public abstract EntityType GetType(long entityID);
        /// <summary>
        /// The UI, layout, videowall, video source and web page lists all append the same
        /// user-generated IDs to their own fixed array.
        /// </summary>
        public long[] GetUIBlobIDs()
        {
            return this.GetSpezificBlobIDs(this._constantUIBlobIDs);
        }

        public long[] GetLayoutBlobIDs()
        {
            return this.GetSpezificBlobIDs(this._constantLayoutBlobIDs);
        }

        protected abstract IEntity getTreeRoot(TreeType tree);
        public IEntity UserTreeRoot
        {
            get
            {
                return this.getTreeRoot(TreeType.User);
            }
        }

        /// <summary>
        /// Reads UserTreeRoot through getTreeRoot on every access and returns its DeepCopy; no null
        /// check is made, so getTreeRoot must return a root for the User tree.
        /// </summary>
        public IEntity UserTreeRootCopy
        {
            get
            {
                return this.UserTreeRoot.DeepCopy;
            }
        }

        /// <summary>
        /// Appended after every fixed category array by GetSpezificBlobIDs and fetched again each
        /// time a list is built.
        /// </summary>
        public abstract long[] GetUserGeneratedUIBlobIDs();
        public abstract EntityType GetTypeOfEventSource(IVSEventArgs args);
        public abstract bool IsSubType(EntityType super, EntityType sub);
        public abstract EntityType? GetSuperType(EntityType? type);
        public abstract ICollection<EntityType> GetSubTypes(EntityType id);
        public long[] GetVideowallLayoutBlobIDs()
        {
            return this.GetSpezificBlobIDs(this._constantVideowallLayoutBlobIDs);
        }

        public long[] GetVideoSourceBlobIDs()
        {
            return this.GetSpezificBlobIDs(this._constantVideoSourceBlobIDs);
        }

        public abstract string GetVideoClassificationName(int id);
        public long[] GetWebPageBlobIDs()
        {
            return this.GetSpezificBlobIDs(this._constantWebPageBlobIDs);
        }

        public abstract int GetTriggeredState(EntityType type);
        public abstract bool IsTwoStateInputTriggered(long entityID, bool checkParents, bool resultOnError);
        public abstract bool IsRecordingAction(long id);
        public abstract ILicenseManager LicenseManager { get; }
        public abstract bool IsChild(TreeType tree, long parentID, long childID, bool resultOnIdentity);
        public abstract bool EnableMultiStreaming { get; }

        /// <summary>
        /// Discards the measured delta from the abstract Ping and returns only its error.
        /// </summary>
        public Error Ping(int timeout)
        {
            long num;
            return this.Ping(timeout, out num);
        }

        public Error Ping()
        {
            long num;
            return this.Ping(this.Timeout, out num);
        }

        public abstract Error Ping(int timeout, out long delta);

        /// <summary>
        /// Adds callback to the handler for entityID and creates the table on first use. Later
        /// registrations combine into a multicast delegate, so a callback registered twice is
        /// invoked twice per event. Unlike deregistration, this runs whatever the proxy state.
        /// </summary>
        public void RegisterForEntityChanged(long entityID, IVSEventHandler callback)
        {
            string str = "[" + this.getName() + ".RegisterForEntityChanged]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " entityID = " + entityID + ", callback = " + callback.Target);
            }
            if (this._idToEventHandler == null)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " Create new Hashtable");
                }
                this._idToEventHandler = new Hashtable();
            }
            if (this._idToEventHandler.Contains(entityID))
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " Add Callback to existing Handler");
                }
                IVSEventHandler handler = this._idToEventHandler[entityID] as IVSEventHandler;
                // Combining with a stored null returns callback alone, which covers IDs whose last
                // callback was removed earlier.
                handler = (IVSEventHandler) Delegate.Combine(handler, callback);
                if (handler == null)
                {
                    _log.Warn(str + " Nullpointer");
                }
                this._idToEventHandler[entityID] = handler;
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " Having a InvokationList of size " + handler.GetInvocationList().Length.ToString());
                }
            }
            else
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " first registration for this id");
                }
                // Indexer assignment adds the key; Hashtable compares boxed longs by value, so
                // later lookups with the same long find this entry.
                this._idToEventHandler[entityID] = callback;
            }
        }

        public abstract Error RegisterService(long id, EntityType type, string host, int port, int timeout);
        public Error RegisterService(long id, EntityType type, string host, int port)
        {
            return this.RegisterService(id, type, host, port, this.Timeout);
        }

        /// <summary>
        /// Forwards an event to the auth proxy found for this InstallationID; nothing happens when
        /// CoreServiceHelper returns null.
        /// </summary>
        protected void informAuth(IVSEventArgs args)
        {
            string str = "[" + this.getName() + ".informAuth]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " args = " + args);
            }
            IAuthMgrProxy iAuthMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(this.InstallationID);
            if (iAuthMgrProxy != null)
            {
                iAuthMgrProxy.Notify(args);
            }
        }

        /// <summary>
        /// Alarm forwarding uses IAlarmMgrProxy.GetInstance without an installation ID, unlike
        /// informAuth.
        /// </summary>
        protected void informAlarm(IVSEventArgs args)
        {
            string str = "[" + this.getName() + ".informAlarm]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " args = " + args);
            }
            IAlarmMgrProxy iAlarmMgrProxy = IAlarmMgrProxy.GetInstance();
            if (iAlarmMgrProxy != null)
            {
                iAlarmMgrProxy.Notify(args);
            }
        }

        /// <summary>
        /// Walks the entity subtree depth first. The fire flag only governs the entity passed in,
        /// because children are always visited with true. For example, a call with fire false on a
        /// node with two leaf children fires two EntityChangedArgs, one per child, and none for the
        /// node. Each event takes a new NextEventID, passes -1 as its second ID and is stamped with
        /// local time and this installation.
        /// </summary>
        protected void fireEnabledChanged(IEntity entity, bool fire)
        {
            if (fire)
            {
                EntityChangedArgs args = new EntityChangedArgs(this.NextEventID, entity.ID, -1L, DateTime.Now, entity.Type) {
                    InstallationID = this.InstallationID
                };
                this.fireEntityChanged(entity.ID, args);
            }
            using (IEnumerator<IEntity> enumerator = entity.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IEntity current = enumerator.Current;
                    this.fireEnabledChanged(current, true);
                }
            }
        }

        /// <summary>
        /// Same walk and fire rule as fireEnabledChanged, but each event is an
        /// EntityStatusChangedArgs carrying the entity's Status.
        /// </summary>
        protected void fireStatusChanged(IEntity entity, bool fire)
        {
            if (fire)
            {
                EntityStatusChangedArgs args = new EntityStatusChangedArgs(this.NextEventID, entity.ID, -1L, DateTime.Now, entity.Status) {
                    InstallationID = this.InstallationID
                };
                this.fireEntityChanged(entity.ID, args);
            }
            using (IEnumerator<IEntity> enumerator = entity.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IEntity current = enumerator.Current;
                    this.fireStatusChanged(current, true);
                }
            }
        }

        /// <summary>
        /// Delivers to global listeners first, then to the per-ID handler, then calls
        /// Application.DoEvents so pending Windows Forms messages, including ones that call back
        /// into this proxy, may run before this method returns.
        /// </summary>
        protected void fireEntityChanged(long id, IVSEventArgs args)
        {
            string str = "[" + this.getName() + ".fireEntityChanged]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str);
            }
            this.fireEntityChangedMulti(args);
            this.fireEntityChangedSingle(id, args);
            Application.DoEvents();
        }

        /// <summary>
        /// Looks the ID up in the handler table; a Hashtable indexer returns null for a missing
        /// key, so unregistered IDs fall through to the debug message. With debug logging on, each
        /// delegate is logged and passed to Utilities.CallDelegate on its own; otherwise the whole
        /// multicast delegate goes in one call.
        /// </summary>
        protected void fireEntityChangedSingle(long id, IVSEventArgs args)
        {
            string str = "[" + this.getName() + ".fireEntityChangedSingle]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " id = " + id + ", args = " + args);
            }
            if (this._idToEventHandler == null)
            {
                _log.Debug(str + " Hashtable is null");
            }
            else
            {
                IVSEventHandler handler = this._idToEventHandler[id] as IVSEventHandler;
                if (handler != null)
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.Debug(str + " Having " + handler.GetInvocationList().Length + " delegates");
                        foreach (Delegate delegate2 in handler.GetInvocationList())
                        {
                            IVSEventHandler method = (IVSEventHandler) delegate2;
                            _log.Debug(str + " Calling " + method.Target + " " + method.Method);
                            Utilities.CallDelegate(str, method, args);
                        }
                    }
                    else
                    {
                        Utilities.CallDelegate(str, handler, args);
                    }
                }
                else if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " No AuthDataChangedHandler registered");
                }
            }
        }

        /// <summary>
        /// Tells OnDisconnected subscribers which installation was lost by passing InstallationID;
        /// with no subscribers, only a warning is logged.
        /// </summary>
        protected void fireDisconnected()
        {
            string str = "[" + this.getName() + ".fireDisconnected]";
            _log.Debug(str);
            if (this.OnDisconnectedEventHandler != null)
            {
                Utilities.CallDelegate(str, this.OnDisconnectedEventHandler, this.InstallationID);
            }
            else
            {
                _log.Warn("No NodeMovedHandler registered");
            }
        }

        /// <summary>
        /// Same delivery pattern as fireEntityChangedSingle but for the global OnEntityChanged
        /// subscribers, which receive every event whatever its entity.
        /// </summary>
        protected void fireEntityChangedMulti(IVSEventArgs args)
        {
            string str = "[" + this.getName() + ".fireEntityChangedMulti]";
            if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " args = " + args);
            }
            if (this.OnEntityChangedEventHandler == null)
            {
                if (_log.IsDebugEnabled)
                {
                    _log.Debug(str + " No global listeners");
                }
            }
            else if (_log.IsDebugEnabled)
            {
                _log.Debug(str + " Having " + this.OnEntityChangedEventHandler.GetInvocationList().Length + " delegates");
                foreach (Delegate delegate2 in this.OnEntityChangedEventHandler.GetInvocationList())
                {
                    IVSEventHandler method = (IVSEventHandler) delegate2;
                    _log.Debug(str + " Calling " + method.Target + " " + method.Method);
                    Utilities.CallDelegate(str, method, args);
                }
            }
            else
            {
                Utilities.CallDelegate(str, this.OnEntityChangedEventHandler, args);
            }
        }

        public abstract Error SetLicense(int timeout, byte[] license);
        public Error SetLicense(byte[] license)
        {
            return this.SetLicense(this.Timeout, license);
        }

        public abstract void Notify(IVSEventArgs args);
        public abstract Error StartArchive();
        public abstract Error StartBackup(string path, string file, bool zip, int timeout);
        /// <summary>
        /// Doubles the timeout, matching BeginStartBackup.
        /// </summary>
        public Error StartBackup(string path, string file, bool zip)
        {
            return this.StartBackup(path, file, zip, 2 * this.Timeout);
        }

        public abstract Error TriggerAction(long actionID, long alarmScriptID, long alarmID, long duration, byte[] genericData);
        /// <summary>
        /// Triggers an action without context: alarm script ID, alarm ID and duration are sent as
        /// -1 and generic data as null.
        /// </summary>
        public Error TriggerAction(long actionID)
        {
            return this.TriggerAction(actionID, -1L, -1L, -1L, null);
        }

        /// <summary>
        /// Protected hooks implemented by subclasses; the public properties below call them on
        /// every access instead of caching the result.
        /// </summary>
        protected abstract int getTimeout();
        protected abstract bool isConfigMode();
        protected abstract bool isArchiveMode();
        protected abstract long getServerTimeDelta();
        protected abstract bool isLocal();
        protected abstract string hostInfo();
        protected abstract int queueSize();
        protected abstract int queueFill();
        protected abstract long getNextID();
        protected abstract long getNextEventID();

        public bool IsArchiveMode
        {
            get
            {
                return this.isArchiveMode();
            }
        }

        public bool IsConfigMode
        {
            get
            {
                return this.isConfigMode();
            }
        }

        /// <summary>
        /// Set by subclasses; used to tag fired events, find the auth proxy and load grid layer
        /// definitions.
        /// </summary>
        public Guid InstallationID { get; protected set; }
        public bool IsLocal
        {
            get
            {
                return this.isLocal();
            }
        }

        public string HostInfo
        {
            get
            {
                return this.hostInfo();
            }
        }

        /// <summary>
        /// Read once per fired event in fireEnabledChanged and fireStatusChanged; every read calls
        /// getNextEventID again.
        /// </summary>
        public long NextEventID
        {
            get
            {
                return this.getNextEventID();
            }
        }

        public long NextID
        {
            get
            {
                return this.getNextID();
            }
        }

        public int QueueFill
        {
            get
            {
                return this.queueFill();
            }
        }

        public int QueueSize
        {
            get
            {
                return this.queueSize();
            }
        }

        public long ServerTimeDelta
        {
            get
            {
                return this.getServerTimeDelta();
            }
        }

        /// <summary>
        /// Returns the _state field directly, unlike the neighbouring properties, which go through
        /// abstract hooks.
        /// </summary>
        public ProxyState State
        {
            get
            {
                return this._state;
            }
        }

        /// <summary>
        /// Default for the timeout-less overloads except Init, BeginInit and BeginLocateService,
        /// which use Conf.Timeout, and the backup calls, which double it.
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.getTimeout();
            }
        }

        /// <summary>
        /// Set only through the protected setters; nothing in this class reads these two values.
        /// </summary>
        public string VersionAsString { get; protected set; }
        public byte[] VersionAsBytes { get; protected set; }
    }
}
