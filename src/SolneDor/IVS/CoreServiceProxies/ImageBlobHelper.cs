using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.IO;
using log4net;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// The ImageBlobHelper provides functions to get images from the config view.
    /// There are predefined images to get by passing the ID to the corresponding function.
    /// If the installation is not reachable it tries to get the image from the first configured installation.
    /// </summary>
    public static class ImageBlobHelper
    {
        /// <summary>
        /// Ids of stored blobs on the installation; the 16 px disabled and unavailable symbols are
        /// whole pre-merged icons, not overlays, when requested at 16.
        /// </summary>
        private const long BLOB_DISABLED_16 = 51;
        private const long BLOB_UNAVAILABLE_16 = 52;
        private const long BLOB_VIDEOWALLTAB = 10043;
        /// <summary>
        /// Id of the single relation entity that links source ids to blobs; every relation helper
        /// below reads and rewrites this one entity.
        /// </summary>
        private const long RELATIONS_ID = 1059;
        /// <summary>
        /// Type stamped on every blob created here, including GUID text blobs, not only pictures.
        /// </summary>
        private const long DEFAULTIMAGEBLOB_TYPE = 120;

        /// <summary>
        /// Gets the specified image from the first configured installation
        /// </summary>
        /// <param name="mediaID">ImageID of the requested image</param>
        /// <param name="size">Size of the requested image</param>
        /// <returns>The requested image if it exists. Null if no installation is configured or the image could not be loaded.</returns>
        public static Image GetStaticImage(long mediaID, int size)
        {
            // Falls back to the first configured installation; an empty list yields null rather
            // than throwing.
            List<Guid> installationIDs = CoreServiceHelper.GetInstallationIDs();

            //No configured installation
            if (installationIDs.Count == 0)
            {
                return null;
            }

            IImageBlob imageBlob = null;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationIDs[0]).GetImageBlobByID(mediaID, out imageBlob);
            if (err != Error.OK)
            {
                return null;
            }

            // Size is used for both width and height, so the result is always square.
            return imageBlob.GetImage(size);
        }

        /// <summary>
        /// Gets the requested image (with the given size) for the predefined ImageIDs such as the Videowall- or Group-symbol.
        /// This version of GetImage just gets the requested ImageID directly.
        /// </summary>
        /// <param name="installationID">ID of the corresponding installation</param>
        /// <param name="mediaID">ID of the requested image</param>
        /// <param name="size">Size of the requested image</param>
        /// <returns>The requested image if it could be loaded.</returns>
        public static Image GetImage(Guid installationID, long mediaID, int size)
        {
            IImageBlob imageBlob = null;
            try
            {
                IEntityMgrProxy entityProxy = CoreServiceHelper.TryGetIEntityMgrProxy(installationID);
                if (entityProxy == null)
                {
                    // When the installation's proxy is not reachable, the first configured
                    // installation is asked for the same id instead.
                    return GetStaticImage(mediaID, size);
                }
                Error err = entityProxy.GetImageBlobByID(mediaID, out imageBlob);
                if (err != Error.OK)
                {
                    return null;
                }

                return imageBlob.GetImage(size);
            }
            catch (Exception)
            {
                // Any failure, including a null blob after an OK result, ends in null, so callers
                // must handle a missing image.
                return null;
            }
        }

        /// <summary>
        /// Gets the requested image (with the given size) for the predefined ImageIDs such as the Videowall- or Group-symbol.
        /// The predefined image will be merged with the disabled-symbol, to be used in a tree, if the entity is disabled.
        /// </summary>
        /// <param name="installationID">ID of the corresponding installation of the entity</param>
        /// <param name="mediaID">ID of the image of the entity</param>
        /// <param name="size">Size of the requested image</param>
        /// <returns>The requested image if it could be loaded.</returns>
        public static Image GetDisabledImage(Guid installationID, long mediaID, int size)
        {
            // At 16 px the predefined disabled icon replaces the entity image entirely; mediaID is
            // ignored in that case.
            if (size == 16)
            {
                return GetImage(installationID, BLOB_DISABLED_16, 16);
            }

            //Bigger images are not predefined, so merge the items corresponding to the requested size.
            IImageBlob imageBlob = null;
            // Unlike GetImage this path has no try and no fallback installation, so an unreachable
            // proxy may throw to the caller.
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetImageBlobByID(mediaID, out imageBlob);
            if (err != Error.OK)
            {
                return null;
            }

            // The overlay is drawn at the full requested size from the top-left, covering the
            // whole entity image area.
            return imageBlob.GetImageWithOverlay(size, BLOB_DISABLED_16, size);
        }

        /// <summary>
        /// Gets the requested image (with the given size) for the predefined ImageIDs such as the Videowall- or Group-symbol.
        /// The predefined image will be merged with the unavailable overlay-symbol, to be used in a tree, if the entity is marked as dead.
        /// </summary>
        /// <param name="installationID">ID of the corresponding installation of the entity</param>
        /// <param name="mediaID">ID of the image of the entity</param>
        /// <param name="size">Size of the requested image</param>
        /// <returns>The requested image if it could be loaded.</returns>
        public static Image GetUnavailableImage(Guid installationID, long mediaID, int size)
        {
            // At 16 px the predefined unavailable icon replaces the entity image entirely; mediaID
            // is ignored in that case.
            if (size == 16)
            {
                return GetImage(installationID, BLOB_UNAVAILABLE_16, 16);
            }

            //Bigger images are not predefined, so merge the items corresponding to the requested size.
            IImageBlob imageBlob = null;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetImageBlobByID(mediaID, out imageBlob);
            if (err != Error.OK)
            {
                return null;
            }
            return imageBlob.GetImageWithOverlay(size, BLOB_UNAVAILABLE_16, size);
        }

        /// <summary>
        /// The method generates an videowall image by merging the background image of the tab item with the tabicon image.
        /// </summary>
        /// <param name="installationID">ID of the corresponding installation of the entity</param>
        /// <param name="mediaID">ID of the tabicon media</param>
        /// <param name="size">Size of the requested image</param>
        /// <returns>The requested image if it could be loaded</returns>
        public static Image GetVideowallTabImage(Guid installationID, long mediaID, int size)
        {
            // Only reachability is checked here; when unreachable, the tab icon alone is returned
            // without the tab background.
            IEntityMgrProxy entityProxy = CoreServiceHelper.TryGetIEntityMgrProxy(installationID);
            if (entityProxy == null)
            {
                return GetStaticImage(mediaID, size);
            }
            IImageBlob backgroundBlob = null;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetImageBlobByID(BLOB_VIDEOWALLTAB, out backgroundBlob);
            if (err != Error.OK)
            {
                return null;
            }

            // The tab background is the base and the tab icon is drawn centred at a fixed 12 px;
            // for size 16 the offset is (16 - 12) / 2 = 2.
            return backgroundBlob.GetImageWithOverlayCentered(size, mediaID, 12);
        }

        /// <summary>
        /// Deletes every ICPA picture blob of the source and its relation entries, then stores the
        /// relation entity once at the end.
        /// </summary>
        public static void ICPAReferencesClear(Guid installationID, long sourceID)
        {
            IEntity entity;
            ICEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIConfigEntityMgrProxy(installationID);
            Error err = entityMgrProxy.GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                BlobEntityRelation relation = (BlobEntityRelation)entity;
                List<BlobEntityRelationEntry> relations = relation.getItemsForSourceID(sourceID, BlobEntityRelationType.ICPA);

                // Blobs are deleted synchronously here, before the updated relation entity is
                // saved.
                foreach (BlobEntityRelationEntry temp in relations)
                {
                    entityMgrProxy.DeleteBlob(temp.BlobID);
                    relation.deleteItemFromList( temp);
                }

                entityMgrProxy.SetEntity(relation);
            }
        }

        /// <summary>
        /// Pictures are always re-encoded as JPEG, so transparency is lost; the blob is written
        /// asynchronously after the relation is saved.
        /// </summary>
        public static void ICPAReferenceAdd(Guid installationID, long sourceID, Image img)
        {
            MemoryStream ms = new MemoryStream();
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            setRelatedImage(BlobEntityRelationType.ICPA, installationID, sourceID, ms.ToArray());
        }

        public static bool ICPAHasReferences(Guid installationID, long sourceID)
        {
            IEntity entity;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                try
                {
                    BlobEntityRelation relation = (BlobEntityRelation)entity;

                    return relation.hasBlobRelation(sourceID, BlobEntityRelationType.ICPA);
                }
                catch (InvalidCastException e)
                {
                    string message = e.Message ?? "";
                }
            }
            return false;
         }

        /// <summary>
        /// Returns only the first linked picture, or null when there is none or the relation entity
        /// or the picture cannot be read.
        /// </summary>
        public static Image ICPAReferenceGetFirst(Guid installationID, long sourceID)
        {
            Image ret = null;
            IEntity entity;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                BlobEntityRelation relation = entity as BlobEntityRelation;

                List<BlobEntityRelationEntry> relations = relation.getItemsForSourceID(sourceID, BlobEntityRelationType.ICPA);
                if (relations.Count > 0)
                {
                    IBlob retBlob;
                    // The stream is left open because a Bitmap built from a stream needs it for
                    // the image's lifetime.
                    if (CoreServiceHelper.GetIEntityMgrProxy(installationID).GetBlobByID(relations[0].BlobID, out retBlob) == Error.OK)
                        ret = new Bitmap(new MemoryStream(((DefaultBlob)retBlob).GetData( 0)));
                }
            }

            return ret;
        }

        /// <summary>
        /// The out list is always assigned, and stays empty on any read or cast failure.
        /// </summary>
        public static void getRelationsByRelationType(Guid installationID, BlobEntityRelationType type, out List<BlobEntityRelationEntry> relationList)
        {
            relationList = new List<BlobEntityRelationEntry>();

            IEntity entity;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                try
                {
                    BlobEntityRelation relation = (BlobEntityRelation)entity;

                    relationList.AddRange(relation.getItemsByRelationType(type));
                }
                catch (InvalidCastException e)
                {
                    string message = e.Message ?? "";
                }
            }
        }

        /// <summary>
        /// The out list is always assigned; it is filled only when a relation exists.
        /// </summary>
        public static bool EntityHasRelation(Guid installationID, long sourceID, BlobEntityRelationType type, out List<BlobEntityRelationEntry> relationList)
        {
            relationList = new List<BlobEntityRelationEntry>();

            bool hasRelation = false;
            IEntity entity;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                try
                {
                    BlobEntityRelation relation = (BlobEntityRelation)entity;

                    hasRelation = relation.hasBlobRelation(sourceID, type);

                    if (hasRelation)
                    {
                        relationList.AddRange(relation.getItemsForSourceID(sourceID, type));
                    }
                }
                catch (InvalidCastException e)
                {
                    string message = e.Message ?? "";
                }
            }

            return hasRelation;
        }

        public static bool EntityHasRelation(Guid installationID, long sourceID, BlobEntityRelationType type)
        {
            IEntity entity;
            Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                try
                {
                    BlobEntityRelation relation = (BlobEntityRelation)entity;

                    return relation.hasBlobRelation(sourceID, type);
                }
                catch (InvalidCastException e)
                {
                    string message = e.Message ?? "";
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when no mapping exists.
        /// </summary>
        public static string getBlobGuid(Guid installationID, long sourceID)
        {
            string guid = "";
            List<BlobEntityRelationEntry> blobRelations = new List<BlobEntityRelationEntry>();
            if (EntityHasRelation(installationID, sourceID, BlobEntityRelationType.ENTITY_ID_TO_GUID, out blobRelations))
            {
                if (blobRelations.Count > 0)
                {
                    IBlob retIBlob;
                    Error err = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetBlobByID(blobRelations[0].BlobID, out retIBlob);
                    if (err == Error.OK && retIBlob != null)
                    {
                        // The first blob slot holds the GUID as UTF-8 text, as written by
                        // addGuidBlob.
                        guid = Encoding.UTF8.GetString(retIBlob.GetData( 0));
                    }
                }
            }

            return guid;
        }

        public static string getGuid(long BlobID)
        {
            string guid = "";

            IBlob retIBlob;
            Error err = CoreServiceHelper.GetIEntityMgrProxy().GetBlobByID(BlobID, out retIBlob);
            if (err == Error.OK)
            {
                guid = Encoding.UTF8.GetString(retIBlob.GetData( 0));
            }
            else
            {
                log.Error("Get GUID for Relation: " + err.ToDescriptionString());
            }

            return guid;
        }

        /// <summary>
        /// With SingleEntryOnly set, any existing GUID mappings of the source are replaced instead
        /// of added to.
        /// </summary>
        public static void addGuidBlob(Guid installationID, long sourceID, string guid, bool SingleEntryOnly)
        {
            byte[] data = Encoding.UTF8.GetBytes(guid);
            setRelatedBlob(BlobEntityRelationType.ENTITY_ID_TO_GUID, installationID, sourceID, data, SingleEntryOnly);
        }

        public static void setRelatedBlob(BlobEntityRelationType type, Guid installationID, long sourceID, byte[] data)
        {
            setRelatedBlob(type, installationID, sourceID, data, false);
        }

        public static void setRelatedBlob(BlobEntityRelationType type, Guid installationID, long sourceID, byte[] data, bool SingleEntryOnly)
        {
            IEntity entity;
            ICEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIConfigEntityMgrProxy(installationID);
            Error err = entityMgrProxy.GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                BlobEntityRelation relation = (BlobEntityRelation)entity;

                // The existence check always looks at GUID mappings, whatever type is passed, so
                // single-entry replacement applies only to that mapping.
                if (!relation.hasBlobRelation(sourceID, BlobEntityRelationType.ENTITY_ID_TO_GUID) || !SingleEntryOnly)
                {
                    DefaultBlob newBlob = new DefaultBlob(installationID, 1);
                    // The new id comes from the proxy first, so the relation entry can reference
                    // the blob before the blob itself is stored.
                    newBlob.ID = entityMgrProxy.NextID;
                    newBlob.Type = DEFAULTIMAGEBLOB_TYPE;
                    newBlob.SetData(0, data);

                    relation.Add(new BlobEntityRelationEntry(type, sourceID, newBlob.ID));

                    // The relation is saved before the blob write starts; if the asynchronous
                    // write fails, the entry points to a missing blob and only a log line records
                    // it.
                    entityMgrProxy.SetEntity(relation);

                    // Marks a pending asynchronous operation; setBlob_Callback ends it, so the two
                    // calls must stay paired.
                    Utilities.StartAsyncOperation();
                    entityMgrProxy.BeginSetBlob(setBlob_Callback, newBlob);
                }
                else
                {
                    if (relation.hasBlobRelation(sourceID, BlobEntityRelationType.ENTITY_ID_TO_GUID) && SingleEntryOnly)
                    {
                        List<BlobEntityRelationEntry> relations = relation.getItemsForSourceID(sourceID, BlobEntityRelationType.ENTITY_ID_TO_GUID);
                        foreach (BlobEntityRelationEntry temp in relations)
                        {
                            // Deletion is asynchronous while the relation entity is saved after
                            // each removed entry.
                            Utilities.StartAsyncOperation();
                            entityMgrProxy.BeginDeleteBlob(deleteBlob_Callback, temp.BlobID);
                            relation.deleteItemFromList(temp);
                            entityMgrProxy.SetEntity(relation);
                        }
                        
                        DefaultBlob newBlob = new DefaultBlob(installationID, 1);
                        newBlob.ID = entityMgrProxy.NextID;
                        newBlob.Type = DEFAULTIMAGEBLOB_TYPE;
                        newBlob.SetData(0, data);

                        relation.Add(new BlobEntityRelationEntry(type, sourceID, newBlob.ID));

                        entityMgrProxy.SetEntity(relation);

                        Utilities.StartAsyncOperation();
                        entityMgrProxy.BeginSetBlob(setBlob_Callback, newBlob);
                    }
                }
            }
        }

        public static void deleteRelationAndBlob(Guid installationID, long sourceID)
        {
            List<BlobEntityRelationEntry> blobRelations = new List<BlobEntityRelationEntry>();
            if (EntityHasRelation(installationID, sourceID, BlobEntityRelationType.ENTITY_ID_TO_GUID, out blobRelations))
            {
                IEntity entity;
                ICEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIConfigEntityMgrProxy(installationID);
                Error err = entityMgrProxy.GetEntityByID(RELATIONS_ID, out entity);
                if (err == Error.OK)
                {
                    BlobEntityRelation relation = (BlobEntityRelation)entity;

                    foreach (BlobEntityRelationEntry temp in blobRelations)
                    {
                        Utilities.StartAsyncOperation();
                        entityMgrProxy.BeginDeleteBlob(deleteBlob_Callback, temp.BlobID);
                        relation.deleteItemFromList(temp);
                        entityMgrProxy.SetEntity(relation);
                    }
                }
            }

        }

        public static void setRelatedImage(BlobEntityRelationType type, Guid installationID, long sourceID, byte[] data)
        {
            IEntity entity;
            ICEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIConfigEntityMgrProxy(installationID);
            Error err = entityMgrProxy.GetEntityByID(RELATIONS_ID, out entity);
            if (err == Error.OK)
            {
                BlobEntityRelation relation = (BlobEntityRelation)entity;

                DefaultBlob newBlob = new DefaultBlob(installationID, 1);
                newBlob.ID = entityMgrProxy.NextID;
                newBlob.Type = DEFAULTIMAGEBLOB_TYPE;
                newBlob.SetData(0, data);

                relation.Add(new BlobEntityRelationEntry(type, sourceID, newBlob.ID));

                entityMgrProxy.SetEntity(relation);

                Utilities.StartAsyncOperation();
                entityMgrProxy.BeginSetBlob(setBlob_Callback, newBlob);
            }
        }
        internal static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Ends the pending operation started before BeginSetBlob, even on error, and logs
        /// failures.
        /// </summary>
        private static void setBlob_Callback(Error error)
        {
            Utilities.EndAsyncOperation();
            if (error != Error.OK)
            {
                log.Error("SetImageBlob: " + error.ToDescriptionString());
            }
        }
        /// <summary>
        /// Delete errors are ignored; only the pending operation count is closed.
        /// </summary>
        private static void deleteBlob_Callback(Error error)
        {
            Utilities.EndAsyncOperation();
        }


    }
}
