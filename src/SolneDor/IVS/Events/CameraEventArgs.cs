using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    #region CameraEventArgs

    /// <summary>
    /// CameraEventArgs
    /// </summary>
    public class CameraEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Camera automatically.</summary>
        public CameraEventArgs()
        {
            // Camera-specific event classes derive from this one and set their own kind after this
            // constructor runs.
            Type = EventType.Camera;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public CameraEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion
}
