#region Imports

using System;
using System.Xml.Serialization;

#endregion

namespace SolneDor.IVS.Events
{
    /// <summary>
    /// EntityDeletedArgs
    /// </summary>
    public class EntityDeletedArgs : EntityEventArgs
    {
        /// <summary>
        /// The kind is kept as a raw long so the serializer writes a plain number. A value that is
        /// not a defined EntityType still round-trips unchanged.
        /// </summary>
        private long _etype;
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to EntityDeleted automatically.</summary>
        public EntityDeletedArgs()
        {
            // This runs after the base constructor, so the parameterless path also gets the
            // specific EntityDeleted kind. The XML serializer needs this parameterless constructor
            // to create the object.
            Type = EventType.EntityDeleted;
        }

        /// <summary>
        /// Constructs the EntityDeletedArgs.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="etype">EntityType of enitity deleted, not this event.</param>
        public EntityDeletedArgs(long id, long sid, long cid, DateTime time, EntityType etype)
            : base(id, EventType.EntityDeleted, sid, cid, time)
        {
            // The EntityType of the deleted entity is stored as its number. The Type of the event
            // itself is fixed to EntityDeleted by the base call.
            _etype = (long) etype;
        }

        /// <summary>
        /// Get/Set EntityType.
        /// </summary>
        public long entityType
        {
            // This lower-case property is the one written to and read from XML. EntityType below
            // is ignored by the serializer and only reads this same field.
            get { return _etype; }
            set { _etype = value; }
        }

        /// <summary>
        /// Get EntityType.
        /// </summary>
        [XmlIgnore]
        public EntityType EntityType
        {
            // Enum.ToObject does not check the value. An undefined number, for example 999, comes
            // back as an EntityType holding 999, not as an exception.
            get { return (EntityType) Enum.ToObject(typeof (EntityType), _etype); }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // The number and the enum name are both printed, so undefined kinds still show their
            // raw value.
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", EntityType = " + _etype + " ( " + EntityType + " ), Time = " + Time;
        }
    }
}
