using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// This class is a simple cache for all enities of a specific type
    /// I.e. get all cameras from the system or all media analysis entries
    /// New entites will be automatically added
    /// Updates will be automatically performed
    /// Deleted entities are automatically removed
    /// </summary>
    /// <typeparam name="T">Type of entites to cache</typeparam>
    public class EntityCacheForType<T> : IDisposable, IEnumerable<T> where T : Entity
    {

        #region members
        /// <summary>
        /// Installation stays empty until Init; _initialized tells Dispose whether a handler was
        /// attached and must be detached.
        /// </summary>
        private Guid _installationID;
        private bool _initialized;
        private EntityType _type;
        private List<T> _cache;
        private Action<IVSEventArgs> _cacheChanged;
        #endregion //members
        #region constructors
        /// <summary>
        /// Creates a cache for the given entity type
        /// </summary>
        /// <param name="etype">The type of entities to cache</param>
        public EntityCacheForType(EntityType etype)
        { //installation will be set later
            _type = etype;
            _cache = new List<T>();
        }

        /// <summary>
        /// This method needs to be called before using the cache
        /// </summary>
        /// <param name="installationID">installation from which to cache</param>
        /// <returns>An error is something went wrong during start up</returns>
        public Error Init(Guid installationID)
        {
            _installationID = installationID;
            _initialized = true;
            // The result is added even when err is not OK; entities must not be null in that case,
            // and every entity of the type must be castable to T or the cast throws.
            Error err = CoreServiceHelper.GetIEntityMgrProxy(_installationID).GetEntitiesByType(_type, out IList<IEntity> entities);
            {
                foreach (var entity in entities)
                {
                    _cache.Add((T)entity);
                }
            }
            // The handler is attached after the initial load, so a change arriving between the
            // load and this line is missed. Calling Init twice attaches it twice and loads
            // duplicates.
            CoreServiceHelper.GetIEntityMgrProxy(_installationID).OnEntityChanged += onEntityChanged;

            return err;
        }

        /// <summary>
        /// Find the given entity by ID
        /// </summary>
        /// <param name="id">The ID of the entity</param>
        /// <returns>The entity, null if not existing</returns>
        public T Get(long id)
        {
            return _cache.Find(x => x.ID == id);
        }
        #endregion // constructors
        #region public methods
        /// <summary>
        /// Add/remove event handler for OnCacheChanged event. This event is fired whenever the cache has been updated
        /// The event will hold the source ID and the event type
        /// </summary>
        public event Action<IVSEventArgs> OnCacheChanged
        {
            // Synchronized locks on this instance so concurrent subscribe and unsubscribe do not
            // lose handlers when combining delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _cacheChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _cacheChanged -= value;
            }
        }

        private void fireCacheChanged(IVSEventArgs args)
        {
            if (_cacheChanged != null)
            {
                // The delegate is dispatched through Utilities.CallDelegate with a caller label
                // rather than invoked directly.
                Utilities.CallDelegate("EntityCache", _cacheChanged, new object[] { args });
            }
        }
        #endregion
        #region private methods
        private void onEntityChanged(IVSEventArgs args)
        {
            if (args.Type == EventType.EntityAdded)
            {
                // Only additions in the device tree are considered; added entities of the cached
                // type in other trees are not picked up.
                if (((Events.EntityAddedArgs)args).TreeType == TreeType.Admin)
                {
                    //add new one if it exists
                    IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(_installationID);
                    EntityType type = proxy.GetTypeOfEventSource(args);
                    // Subtypes of the cached type are accepted too, so T must be a base of every
                    // subtype or the cast in updateEntity throws.
                    if (proxy.IsSubType(_type, type) && updateEntity(args.SourceID) == Error.OK)
                    {
                        fireCacheChanged(args);
                    }
                }
            }
            else if (args.Type == EventType.EntityChanged)
            {
                //update changed entites
                if (_cache.Find(e => e.ID == args.SourceID) != null)
                {
                    // The event fires only after a successful reload; on failure the stale copy
                    // stays and listeners are not told.
                    if (updateEntity(args.SourceID) == Error.OK)
                    {
                        fireCacheChanged(args);
                    }
                }
            }
            else if (args.Type == EventType.EntityDeleted)
            {
                // remove old entries
                if (_cache.RemoveAll(e => e.ID == args.SourceID) > 0)
                {
                    fireCacheChanged(args);
                }
            }
        }

        /// <summary>
        /// Replaces any cached copy with the server's copy. On error the cache is left unchanged.
        /// </summary>
        private Error updateEntity(long id)
        {
            //load entity from the server
            Error err = CoreServiceHelper.GetIEntityMgrProxy(_installationID).GetEntityByID(id, out IEntity newEntity);
            {
                if (err == Error.OK)
                {
                    //remove old and add new entity
                    _cache.RemoveAll(e => e.ID == id);
                    _cache.Add((T)newEntity);
                }
            }
            return err;
        }
        #endregion
        #region IDisposable members
        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
            // Listeners are dropped first so no change event fires while the cache is being torn
            // down.
            _cacheChanged = null;
            _cache.Clear();
            if (_initialized)
            {
                IEntityMgrProxy mgrProxy = CoreServiceHelper.GetIEntityMgrProxy(_installationID);
                // The proxy may already be gone on shutdown, so the unsubscribe is skipped rather
                // than failing.
                if (mgrProxy != null)
                {
                    mgrProxy.OnEntityChanged -= onEntityChanged;
                }
            }
        }
        #endregion
        #region IEnumerable<T> Member

        /// <summary>
        /// Enumerates the live list; a change event arriving during enumeration invalidates the
        /// enumerator and it throws.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _cache.GetEnumerator();
        }
        #endregion
        #region IEnumerable Member

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _cache.GetEnumerator();
        }
        #endregion
    }
}
