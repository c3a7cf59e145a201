using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// An entity cache based on entity ID's.
    /// The callee has to implement the event handling to clear or update the cache.
    /// </summary>
    public class EntityCacheForIDs : IDisposable
    {
        #region members
        /// <summary>
        /// Linear list, so every lookup is O(n). Removal by ID keeps at most one entry per ID after
        /// a bulk load.
        /// </summary>
        private List<IEntity> _cache;
        private Guid _installationID;
        /// <summary>
        /// Resolved on every access, so a proxy replaced for the installation is picked up without
        /// rebuilding the cache.
        /// </summary>
        private EntityMgrProxy _entityMgrProxy { get { return (EntityMgrProxy)CoreServiceHelper.GetIEntityMgrProxy(_installationID); } }
        #endregion

        #region constructors
        /// <summary>
        /// Use this constructor if you only need an cache on a single installation
        /// </summary>
        /// <param name="installationID">The installation to cache from</param>
        public EntityCacheForIDs(Guid installationID)
        {
            _cache = new List<IEntity>();
            _installationID = installationID;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds a single entity ID to the cache
        /// </summary>
        /// <param name="id">The entity ID</param>
        /// <returns>Has an error occured</returns>
        public Error AddEntityID(long id)
        {
            return AddEntityIDs(id);
        }

        /// <summary>
        /// Addes a list of IDs inthe cache
        /// </summary>
        /// <param name="ids">params array of IDs. No need to clear the list before.</param>
        /// <returns>Has an error occured</returns>
        public Error AddEntityIDs(params long[] ids)
        {
            return loadEntities(ids);
        }

        /// <summary>
        /// Removes a single entity ID to the cache
        /// </summary>
        /// <param name="id">The entity ID</param>
        public void RemoveEntityID(long id)
        {
            RemoveEntityIDs(id);
        }

        /// <summary>
        /// Removes a list of IDs inthe cache
        /// </summary>
        /// <param name="ids">params array of IDs</param>
        public void RemoveEntityIDs(params long[] ids)
        {
            foreach (long id in ids)
            {
                // RemoveAll removes every entry with the ID, so duplicates added by the fallback
                // path go away too; unknown IDs are ignored.
                _cache.RemoveAll(entity => entity.ID == id);
            }
        }
        
        /// <summary>
        /// Resets the cache
        /// </summary>
        public void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Is the specified entity in the cache
        /// </summary>
        /// <param name="id"> The ID of the entity</param>
        /// <returns>has the cache an entry for the ID</returns>
        public bool Contains(long id)
        {
            // Linear scan; returns false for an ID that was requested but failed to load.
            return _cache.Find(entity => entity.ID == id) != null;
        }

        /// <summary>
        /// Gets the entity with the given ID 
        /// </summary>
        /// <typeparam name="T"> dynamic type</typeparam>
        /// <param name="id"> entity ID </param>
        /// <returns>The entity or null</returns>
        public T Get<T>(long id) where T : Entity
        {
            // Returns null both when the ID is absent and when the cached entity is not a T.
            return _cache.Find(entity => entity.ID == id) as T;
        }

        /// <summary>
        /// Gets the entity with the given ID 
        /// </summary>
        /// <typeparam name="T"> dynamic type</typeparam>
        /// <param name="id"> entity ID </param>
        /// <param name="result"> resulting entity or null</param>
        /// <returns>if entity with ID exists </returns>
        public bool TryGet<T>(long id, out T result) where T : Entity
        {
            result = _cache.Find(entity => entity.ID == id) as T;
            return result != null;
        }
        #endregion //public methods
        #region private methods

        /// <summary>
        /// Reloads the given IDs from the server. On success, old copies are replaced. An empty
        /// array does nothing and returns OK.
        /// </summary>
        private Error loadEntities(params long[] ids)
        {
            List<IEntity> entities;
            Error err;
            if (ids.Length == 0)
            {
                return Error.OK;
            }

            List<long> idList = new List<long>(ids);
            err = _entityMgrProxy.getEntitiesByIDs(idList, Conf.Timeout, out entities);

            if (err == Error.OK)
            { //remove old entiteis
                // Remove before adding so a reloaded entity replaces its old copy instead of
                // appearing twice.
                _cache.RemoveAll(entity => idList.Contains(entity.ID));
                _cache.AddRange(entities);
            }
            else if (err.Code == ErrorCode.EntIDNotFound)
            { // one for them wrong
                foreach (long id in ids)
                {
                    IEntity e;
                    // Unlike the bulk path, this path does not remove the old copy, so an ID
                    // already cached can end up twice.
                    err = _entityMgrProxy.getEntityByID(id, true, Conf.Timeout, out e);
                    if (err != Error.OK)
                    {
                        // Stops at the first failing ID: IDs before it stay cached, IDs after it
                        // are not loaded, and that ID's error is returned.
                        break;
                    }
                    _cache.Add(e);
                }
            }
            return err;
        }

        /// <summary>
        /// This method handles events to update the entity cache
        /// </summary>
        /// <param name="args">event arguments</param>
        public void OnIVSEvent(IVSEventArgs args)
        {
            // Only IDs already cached are reloaded or removed; added entities are ignored because
            // this cache holds only IDs it was explicitly asked for.
            if (args.Type == EventType.EntityChanged)
            {
                // update entity
                if (Contains(args.SourceID))
                {
                    // The load error is discarded, so a failed reload keeps the stale entity.
                    loadEntities(new long[] { args.SourceID });
                }
            }
            else if (args.Type == EventType.EntityDeleted)
            {
                //remove entity
                if (Contains(args.SourceID))
                {
                    RemoveEntityID(args.SourceID);
                }
            }
        }
        #endregion //private methods
        #region IDisposable Member

        /// <summary>
        /// .Implement IDisposable member
        /// </summary>
        public void Dispose()
        {
            _cache.Clear();
        }

        #endregion
    }
}
