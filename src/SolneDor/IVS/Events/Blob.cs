#region Imports

using System;
using System.Xml.Serialization;

#endregion

namespace SolneDor.IVS.Events
{
    #region BlobEventArgs

    /// <summary>
    /// BlobEventArgs
    /// </summary>
    public class BlobEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Blob automatically.</summary>
        public BlobEventArgs()
        {
            // Derived Blob events overwrite this kind in their own constructors; Blob is only used
            // for a bare BlobEventArgs.
            Type = EventType.Blob;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public BlobEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion

    #region BlobAddedArgs

    /// <summary>
    /// BlobAddedArgs
    /// </summary>
    public class BlobAddedArgs : BlobEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID.</summary>
        public BlobAddedArgs()
        {
            // The base sets Blob first, so this assignment has to stay in order to produce the
            // BlobAdded kind.
            Type = EventType.BlobAdded;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public BlobAddedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.BlobAdded, sid, cid, time)
        {
        }
    }

    #endregion

    #region BlobRemovedArgs

    /// <summary>
    /// BlobRemovedArgs
    /// </summary>
    public class BlobRemovedArgs : BlobEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Blob automatically.</summary>
        public BlobRemovedArgs()
        {
            // The base sets Blob first; this line replaces it with BlobRemoved.
            Type = EventType.BlobRemoved;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public BlobRemovedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.BlobRemoved, sid, cid, time)
        {
        }
    }

    #endregion
}
