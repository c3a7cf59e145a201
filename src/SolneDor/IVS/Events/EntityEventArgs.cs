using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    #region Entity base event class

    /// <summary>
    /// Base class for events concerning changes
    /// of any configuration entity.
    /// </summary>
    public class EntityEventArgs : IVSEventArgs
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityEventArgs()
        {
            // Subclass constructors overwrite this with their own event type right after.
            Type = EventType.Entity;
        }

        /// <summary>
        /// Constructs event basic arguments with given
        /// ID, type, source and cause IDs, and time.
        /// </summary>
        /// <param name="id">Event ID.</param>
        /// <param name="type">Event type.</param>
        /// <param name="sid">Source entity ID.</param>
        /// <param name="cid">Cause ID.</param>
        /// <param name="time">Event time.</param>
        public EntityEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    #endregion
    #region Entity set
    /// <summary>
    /// Describes an event informing that a 
    /// configuration entity was set.
    /// </summary>
    public class EntitySetArgs : EntityEventArgs
    {
        #region Fields

        private long _etype;
        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntitySetArgs()
        {
            Type = EventType.EntitySet;
        }

        /// <summary>
        /// Constructs event arguments as a EntitySet event from a server with
        /// the given event ID, source entity ID, cause ID and time. 
        /// </summary>
        /// <param name="id">Event ID.</param>
        /// <param name="sid">Source entity ID.</param>
        /// <param name="cid">Cause ID.</param>
        /// <param name="time">Event time.</param>
        /// <param name="etype">Entity type of event source.</param>
        public EntitySetArgs(long id, long sid, long cid, DateTime time, EntityType etype)
            : base(id, EventType.EntitySet, sid, cid, time)
        {
            _etype = (long)etype;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Type of sent entity.  Internal use only.  This is a long because of
        /// serialization should be done in a CLS-compliant way.
        /// </summary>
        public long entityType
        {
            get { return _etype; }
            set { _etype = value; }
        }

        [XmlIgnore]
        public EntityType EntityType
        {
            // Enum.ToObject accepts values with no matching EntityType member, so an unknown
            // number from the wire still converts without throwing.
            get { return (EntityType)Enum.ToObject(typeof(EntityType), _etype); }
        }
        #endregion
        /// <summary>
        /// Event info
        /// </summary>
        override public String ToString()
        {
            return "[" + this.GetType().FullName +
                   "], ID = " + ID +
                   ", Type = " + Type +
                   ", Entity = " + SourceID +
                   ", EntityType = " + _etype + 
                   " ( " + EntityType + " )" +
                   ", Time = " + Time;
        }
    }
    #endregion
    #region Entity Added, Removed, Changed

    public class EntityAddedArgs : EntityEventArgs
    {
        #region Fields

        private TreeType _tree;
        private Int64 _pID;
        private Int32 _index;
        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityAddedArgs()
        {
            Type = EventType.EntityAdded;
        }

        /// <summary>
        /// parentID is the parent of the added entity in the given tree, and index is the position
        /// under that parent.
        /// </summary>
        public EntityAddedArgs(long id, long sid, long cid, DateTime time,
                               TreeType tree, long parentID, Int32 index)
            : base(id, EventType.EntityAdded, sid, cid, time)
        {
            _tree = tree;
            _pID = parentID;
            _index = index;
        }
        #endregion
        #region Properties

        /// <summary>
        /// The enum form is hidden from XML; Tree carries the same value as an int on the wire.
        /// </summary>
        [XmlIgnore]
        public TreeType TreeType
        {
            get { return _tree; }
            set { _tree = value; }
        }

        /// <summary>
        /// This int mirror of TreeType is what gets serialized. Setting it casts without range
        /// checks, so undefined values are kept as they are.
        /// </summary>
        public int Tree
        {
            get { return (Int32)_tree; }
            set { _tree = (TreeType)value; }
        }

        public Int64 ParentID
        {
            get { return _pID; }
            set { _pID = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        #endregion
        /// <summary>
        /// Event info
        /// </summary>
        override public String ToString()
        {
          return "[" + this.GetType().FullName +
                 "], ID = " + ID +
                 ", Type = " + Type +
                 ", Entity = " + SourceID +
                 ", Parent = " + _pID +
                 ", Index = " + _index +
                 ", Tree = " + _tree +
                 ", Time = " + Time;
        }
    }

    public class EntityChangedArgs : EntityEventArgs
    {
        /// <summary>
        /// Kinds of change, sent as the source ID of an entity-manager change.
        /// </summary>
        public enum EChangeType : long
        {
            ModificationChange = 0
        }

        #region Fields

        /// <summary>
        /// Stored as long so it serializes as a plain number; see entityType.
        /// </summary>
        private long _etype;
        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityChangedArgs()
        {
            Type = EventType.EntityChanged;
        }

        /// <summary>
        /// Constructs event arguments for "entity changed" event with
        /// given ID, source ID, cause ID, time, and entity type.
        /// </summary>
        /// <param name="id">Event ID.</param>
        /// <param name="sid">Source entity ID.</param>
        /// <param name="cid">Cause ID.</param>
        /// <param name="time">Event time.</param>
        /// <param name="etype">Type of entity.</param>
        public EntityChangedArgs(long id, long sid, long cid, DateTime time, EntityType etype)
            : base(id, EventType.EntityChanged, sid, cid, time)
        {
            _etype = (long)etype;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Type of sent entity.  Internal use only.  This is a long because of
        /// serialization should be done in a CLS-compliant way.
        /// </summary>
        public long entityType
        {
            get { return _etype; }
            set { _etype = value; }
        }

        [XmlIgnore]
        public EntityType EntityType
        {
            get { return (EntityType)Enum.ToObject(typeof(EntityType), _etype); }
        }
        #endregion
        /// <summary>
        /// Event info
        /// </summary>
        override public String ToString()
        {
            return "[" + this.GetType().FullName +
                   "], ID = " + ID +
                   ", Type = " + Type +
                   ", Entity = " + SourceID +
                   ", EntityType = " + _etype + 
                   " ( " + EntityType + " )" +
                   ", Time = " + Time;
        }
    }

    #endregion
    #region Entity status change

    public class EntityStatusChangedArgs : EntityEventArgs
    {
        #region Fields

        /// <summary>
        /// Status is a raw integer whose meaning is not defined in this class.
        /// </summary>
        private Int32 _status;
        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityStatusChangedArgs()
        {
            Type = EventType.EntityStatusChanged;
        }

        public EntityStatusChangedArgs(long id, long sid, long cid, DateTime time, Int32 status)
            : base(id, EventType.EntityStatusChanged, sid, cid, time)
        {
            _status = status;
        }
        #endregion
        #region Properties

        public Int32 Status
        {
            get { return _status; }
            set { _status = value; }
        }
        #endregion
        /// <summary>
        /// Event info
        /// </summary>
        override public String ToString()
        {
          return "[" + this.GetType().FullName +
                 "], ID = " + ID +
                 ", Type = " + Type +
                 ", Entity = " + SourceID +
                 ", Status = " + _status +
                 ", Time = " + Time;
        }
    }
    #endregion
    #region Entity moved

    public class EntityMovedArgs : EntityEventArgs
    {
        #region Fields

        private TreeType _tree;
        private Int64 _pID;
        private Int32 _index;
        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityMovedArgs()
        {
            Type = EventType.EntityMoved;
        }

        /// <summary>
        /// newParentID is kept in the same field that ParentID reads, so both report the same
        /// value.
        /// </summary>
        public EntityMovedArgs(long id, long sid, long cid, DateTime time,
                               TreeType tree, long newParentID, Int32 index)
            : base(id, EventType.EntityMoved, sid, cid, time)
        {
            _tree = tree;
            _pID = newParentID;
            _index = index;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Hidden from XML; the Tree property serializes the same value as an int.
        /// </summary>
        [XmlIgnore]
        public TreeType TreeType
        {
            get { return _tree; }
            set { _tree = value; }
        }

        public int Tree
        {
            get { return (Int32)_tree; }
            set { _tree = (TreeType)value; }
        }
        
        /// <summary>
        /// The new parent ID.   Included for compatibility purposes.
        /// </summary>
        public Int64 NewParentID
        {
            get { return _pID; }
            set { _pID = value; }
        }

        /// <summary>
        /// Included for consistency in SOAP services.
        /// </summary>
        [XmlIgnore]
        public Int64 ParentID { get { return NewParentID; } }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        #endregion
        /// <summary>
        /// Event info
        /// </summary>
        override public String ToString()
        {
          return "[" + this.GetType().FullName +
                 "], ID = " + ID +
                 ", Type = " + Type +
                 ", Entity = " + SourceID +
                 ", New Parent = " + _pID +
                 ", Index = " + _index +
                 ", Tree = " + _tree +
                 ", Time = " + Time;
        }
    }

    #endregion
}
