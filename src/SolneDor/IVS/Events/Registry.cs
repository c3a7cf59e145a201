#region Imports

using System;
using System.Xml.Serialization;

#endregion

namespace SolneDor.IVS.Events
{
    #region RegistryEventArgs

    /// <summary>
    /// RegistryEventArgs
    /// </summary>
    public class RegistryEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor 
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Registry automatically.</summary>
        public RegistryEventArgs()
        {
            // Subclasses replace this kind after the base constructor runs; Registry is only used
            // for a bare RegistryEventArgs.
            Type = EventType.Registry;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public RegistryEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion

    #region EntityDeregistered

    /// <summary>
    /// EntityDeregistered
    /// </summary>
    public class EntityDeregistered : RegistryEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID.</summary>
        public EntityDeregistered()
        {
            // Overwrites the Registry value set by the base constructor. The parameterless
            // constructor is the one the XML serializer uses.
            Type = EventType.EntityDeregistered;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public EntityDeregistered(long id, long sid, long cid, DateTime time)
            : base(id, EventType.EntityDeregistered, sid, cid, time)
        {
        }
    }

    #endregion

    #region EntityRegistered

    /// <summary>
    /// EntityRegistered
    /// </summary>
    public class EntityRegistered : RegistryEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Registry automatically.</summary>
        public EntityRegistered()
        {
            // Overwrites the Registry value set by the base constructor, giving the
            // EntityRegistered kind.
            Type = EventType.EntityRegistered;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public EntityRegistered(long id, long sid, long cid, DateTime time)
            : base(id, EventType.EntityRegistered, sid, cid, time)
        {
        }
    }

    #endregion
}
