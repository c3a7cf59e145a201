/*
 * Holds descriptive data for a video source: a display name, a numeric ID, its own and its
 * server's entity types, and a hash string.
 */
using System;
using System.Windows.Forms;

namespace SolneDor.IVS.Utils
{
    public class ArchiveVideoSourceInfo
    {
        public String Name;
        public Int64 OriginalID;
        public EntityType OriginalType;
        public EntityType OriginalServerType;
        public String Hash;

        /// <summary>
        /// Defaults leave both strings empty rather than null, the ID at zero and the types at
        /// VideoSource and VideoServer.
        /// </summary>
        public ArchiveVideoSourceInfo()
        {
            this.Name = "";
            this.OriginalID = 0;
            this.OriginalType = EntityType.VideoSource;
            this.OriginalServerType = EntityType.VideoServer;
            this.Hash = "";
        }

        public ArchiveVideoSourceInfo(String name, Int64 originalID, EntityType originalType, EntityType originalServerType, String hash)
        {
            this.Name = name;
            this.OriginalID = originalID;
            this.OriginalType = originalType;
            this.OriginalServerType = originalServerType;
            this.Hash = hash;
        }

        /// <summary>
        /// Text rendering shows only the name, so a null name from the second constructor yields
        /// null.
        /// </summary>
        public override String ToString()
        {
            return this.Name;
        }
    }
}
