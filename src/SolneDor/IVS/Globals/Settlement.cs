using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Data container for enabled settlements
    /// </summary>
    public class Settlement : TimeInfo
    {
        /// <summary>
        /// Settlement type of this entry; see the SettlementType definition.
        /// </summary>
        public SettlementType SettlementType;

        /// <summary>
        /// Entity ID of connected checkpoint entity
        /// </summary>
        public long EntityID;

        /// <summary>
        /// A safebag number if present
        /// </summary>
        public string SafebagNumber;

        /// <summary>
        /// Mor Data
        /// </summary>
        public string CustomData;
    }
}
