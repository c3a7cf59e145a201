/*
 * Keeps an in-memory list that pairs each archive camera entity ID with the ID of the camera it
 * archives, so callers can find every archive camera for a given original camera. Init subscribes
 * to entity change events and fills the list from all archive video sources; Clear empties it and
 * unsubscribes. While subscribed, onEntityChanged keeps the list current: set events for
 * archive-type entities replace an entry, and delete events remove one by entity ID. Lookups scan
 * the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using log4net;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Pairs an archive camera's entity ID with the original ID it archives.
    /// </summary>
    internal class ArchiveCameraInfo
    {
        internal readonly long EntityID;
        internal readonly long OrginalID;

        internal ArchiveCameraInfo(long eID, long orgID)
        {
            EntityID = eID;
            OrginalID = orgID;
        }

        /// <summary>
        /// Equality uses EntityID alone, so a probe built with -1 as the original ID matches the
        /// cached entry for that entity whatever its original ID is.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if ((obj is ArchiveCameraInfo) == false) return false;
            return (((ArchiveCameraInfo)obj).EntityID == EntityID);
        }

        public override int GetHashCode()
        {
            // The long ID is cast to int; equal IDs still give equal hashes, which is all that
            // Equals needs.
            return (int)EntityID; 
        }
    }

    internal class ArchiveCameraCache
    {
        #region Attribute

        private const String _class = "AlarmDetailsControl.ArchiveCameraCache";
        
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds ArchiveCameraInfo entries; Remove on an ArrayList drops only the first equal entry
        /// and does nothing when none matches.
        /// </summary>
        private ArrayList _archiveCameraInfos;

        #endregion

        #region Methods

        protected virtual String getName()
        {
            return _class;
        }


        public ArchiveCameraCache()
        {
            _archiveCameraInfos = new ArrayList();
        }

        /// <summary>
        /// Init adds entries without clearing the list, so a second Init without Clear first would
        /// add a second subscription and duplicate entries.
        /// </summary>
        internal Error Init()
        {
            _log.Info("[AlarmDetailsControl.ArchiveCameraCache.init]");

            CoreServiceHelper.OnEntityChanged += onEntityChanged;

            List<IEntity> camerasList;
            var ret = CoreServiceHelper.GetEntitiesByType(EntityType.VideoSource_ARCHIVE, out camerasList);
            if (ret != Error.OK)
            {
                _log.Warn("[AlarmDetailsControl.ArchiveCameraCache.init] Cannot get infos about archive cameras : " + 
                    "GetEntitiesByType returned " + ret);
                return ret;
            }

            
            int cnt = 0;
            foreach (VideoSourceEntity cam in camerasList)
            {
                _archiveCameraInfos.Add(new ArchiveCameraInfo(cam.ID, cam.Archive.OriginalID));
                ++cnt;
            }
            _log.Info("[AlarmDetailsControl.ArchiveCameraCache.init] Added "+cnt+" infos about archive cams");
            return Error.OK;
        }

        internal void Clear()
        {
            _archiveCameraInfos.Clear();
            CoreServiceHelper.OnEntityChanged -= onEntityChanged;

        }

        internal void onEntityChanged(IVSEventArgs args)
        {
            _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] " + args);

            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID);
            IEntity e = null;

            if (args.Type == EventType.EntitySet)
            {
                var actargs = args as EntitySetArgs;
                // Events for entities that are neither archive video sources nor a subtype of them
                // are ignored.
                if (proxy.IsSubType(EntityType.VideoSource_ARCHIVE, actargs.EntityType) == false) return; // that's not interesting for us

                Error ret = proxy.GetEntityByID(args.SourceID, out e);
                if (ret != Error.OK)
                {
                    _log.Warn("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] proxy.GetEntity( " + args.SourceID + " ) returned " + ret);
                    return;
                }

                var camEntity = e as VideoSourceEntity;
                if (camEntity == null) {
                    _log.Warn("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] Not a VideoSourceEntity : " + e); 
                    return;
                }

                _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] Having " + _archiveCameraInfos.Count + " cams, adding [ " + 
                    camEntity.ID + " / " + camEntity.Archive.OriginalID+" ]");

                // An EntitySet for a camera already cached replaces the existing entry.
                _archiveCameraInfos.Remove(new ArchiveCameraInfo(camEntity.ID, -1));
                _archiveCameraInfos.Add(new ArchiveCameraInfo(camEntity.ID, camEntity.Archive.OriginalID));

                _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] After adding, now " + _archiveCameraInfos.Count + " cams");
                return;
            }

            if (args.Type == EventType.EntityDeleted)
            {
                _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] Having " + _archiveCameraInfos.Count + " cams, trying to remove [ " + 
                    args.SourceID+" ]");

                // Deletes carry no type check; an ID that is not cached leaves the list unchanged.
                _archiveCameraInfos.Remove(new ArchiveCameraInfo(args.SourceID, -1 ));

                _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.onEntityChanged] After removing, now " + _archiveCameraInfos.Count + " cams");
            }
        }

        internal void AddCameraInfo(ArchiveCameraInfo info)
        {
            _archiveCameraInfos.Add(info);
        }

        internal void RemoveCameraInfo(ArchiveCameraInfo info)
        { 
            _archiveCameraInfos.Remove(info);
        }

        internal void RemoveCameraInfo(long entityID)
        {
            RemoveCameraInfo(new ArchiveCameraInfo(entityID,-1));
        }

        /// <summary>
        /// Returns a new list, empty if nothing matches. Example: with entries (10,5), (11,5) and
        /// (12,7), GetCameraInfo(5) returns the entries for 10 and 11.
        /// </summary>
        internal ArrayList GetCameraInfo(long originalID)
        {
            _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.GetCameraInfo] " + originalID);

            var ret = new ArrayList();

            foreach (ArchiveCameraInfo info in _archiveCameraInfos)
            {
                if (info.OrginalID != originalID) continue;
                ret.Add(info);
            }

            _log.Debug("[AlarmDetailsControl.ArchiveCameraCache.GetCameraInfo] Having " + ret.Count + " ArchiveCameraInfos");
            return ret;
        }

        /// <summary>
        /// Projects the matches to entity IDs, so with the example entries GetCameraIDs(5) gives
        /// [10, 11].
        /// </summary>
        internal ICollection<long> GetCameraIDs(long originalID)
        {
            var ret = new List<long>();

            var infos = GetCameraInfo(originalID);
            foreach (ArchiveCameraInfo info in infos)
            {
                ret.Add(info.EntityID);
            }
            return ret;
        }

        /// <summary>
        /// Results are concatenated in input order; an original ID repeated in the input repeats
        /// its entity IDs in the output.
        /// </summary>
        internal ICollection<long> GetCameraIDs(ICollection<long> collectionOfOrignalIDs)
        {
            var ret = new List<long>();

            foreach (var o in collectionOfOrignalIDs)
            {
                ret.AddRange(GetCameraIDs(o));
            }
            return ret;
        }
        #endregion
    }
}
