#region Imports

using System;
using System.Xml.Serialization;

#endregion

namespace SolneDor.IVS.Events
{
    #region AuthEventArgs

    /// <summary>
    /// AuthEventArgs
    /// </summary>
    public class AuthEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public AuthEventArgs()
        {
            // Derived classes set their own Type after this base constructor runs, so
            // Authorization is only the value for a bare AuthEventArgs.
            Type = EventType.Authorization;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AuthEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion

    #region RightRemovedArgs

    /// <summary>
    /// RightRemovedArgs
    /// </summary>
    public class RightRemovedArgs : AuthEventArgs
    {
        private long _entityID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public RightRemovedArgs()
        {
            // The base constructor first sets Authorization; this line then replaces it with the
            // specific kind.
            Type = EventType.RightRemoved;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="eID">EntityID of right that was removed.</param>
        public RightRemovedArgs(long id, long sid, long cid, DateTime time, long eID)
            : base(id, EventType.RightRemoved, sid, cid, time)
        {
            // Holds the entity the right applied to, which is separate from SourceID, the origin
            // of the event.
            _entityID = eID;
        }

        /// <summary>
        /// Get/Set EntityID of the right that was removed.
        /// </summary>
        public long EntityID
        {
            // Read and written by the XML serializer, so the property name is part of the stored
            // format.
            get { return _entityID; }
            set { _entityID = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // This prints the removed right's entity under "Entity", while the sibling classes
            // print SourceID there.
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + _entityID +
                   ", Time = " + Time;
        }
    }

    #endregion

    #region RightAddedArgs

    /// <summary>
    /// RightAddedArgs
    /// </summary>
    public class RightAddedArgs : AuthEventArgs
    {
        private long _groupID = 0;
        private long _entityID = 0;
        /// <summary>
        /// Stored as the enum, but it travels in XML only as the number in RightTypeID.
        /// </summary>
        private RightType _rightType;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public RightAddedArgs()
        {
            // The base constructor first sets Authorization; this line then replaces it with
            // RightAdded.
            Type = EventType.RightAdded;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="gid">GroupID of assigned right.</param>
        /// <param name="eID">EntityID of assigned right.</param>
        /// <param name="rtype">RightType of assigned right.</param>
        public RightAddedArgs(long id, long sid, long cid, DateTime time, long gid, long eID, RightType rtype)
            : base(id, EventType.RightAdded, sid, cid, time)
        {
            _groupID = gid;
            _entityID = eID;
            // The RightType is kept as the enum here and exposed as a number through RightTypeID
            // for serialization.
            _rightType = rtype;
        }

        /// <summary>
        /// Get/Set GroupID of the assigned right.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// Get/Set EntityID of the assigned right.
        /// </summary>
        public long EntityID
        {
            get { return _entityID; }
            set { _entityID = value; }
        }

        /// <summary>
        /// Get/Set RightType of the assigned right.
        /// </summary>
        [XmlIgnore]
        public RightType RightType
        {
            // Ignored by XML; the serialized copy of this value is RightTypeID, which shares the
            // same field.
            get { return _rightType; }
            set { _rightType = value; }
        }

        /// <summary>
        /// Returns right type as integer
        /// </summary>
        public long RightTypeID
        {
            get
            {
                // The number written to XML is the underlying enum value of RightType.
                return (long)_rightType;

            }
            set
            {
                // The cast does not validate, so a number with no RightType member is stored as it
                // is and prints as that number.
                _rightType = (RightType)value;
            }
        }
        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // An undefined right type appears in this text as its raw number.
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + _entityID +
                   ", Group = " + _groupID + ", RightType = " + _rightType + ", Time = " + Time;
        }
    }

    #endregion

    #region UserRemovedArgs

    /// <summary>
    /// UserRemovedArgs
    /// </summary>
    public class UserRemovedArgs : AuthEventArgs
    {
        private long _userID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public UserRemovedArgs() { Type = EventType.UserRemoved; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of removed user.</param>
        public UserRemovedArgs(long id, long sid, long cid, DateTime time, long uid)
            : base(id, EventType.UserRemoved, sid, cid, time)
        {
            // This is the removed user, while SourceID, printed as "Entity", is where the event
            // came from.
            _userID = uid;
        }

        /// <summary>
        /// Get/Set UserID of removed user.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", User = " + _userID + ", Time = " + Time;
        }
    }

    #endregion

    #region UserAddedArgs

    /// <summary>
    /// UserAddedArgs
    /// </summary>
    public class UserAddedArgs : AuthEventArgs
    {
        private long _userID = 0;
        /// <summary>
        /// Can be null; in ToString the concatenation then prints nothing after the slash.
        /// </summary>
        private string _name;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public UserAddedArgs() { Type = EventType.UserAdded; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of new user.</param>
        /// <param name="name">Name of new user.</param>
        public UserAddedArgs(long id, long sid, long cid, DateTime time, long uid, string name)
            : base(id, EventType.UserAdded, sid, cid, time)
        {
            _userID = uid;
            // The name is stored as given, with no trimming or check.
            _name = name;
        }

        /// <summary>
        /// Get/Set UserID of new user.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Get/Set name of new user.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Example output: "User = 12 / Alice" when the user id is 12 and the name is Alice.
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", User = " + _userID + " / " + _name + ", Time = " + Time;
        }
    }

    #endregion

    #region UserUpdatedArgs

    /// <summary>
    /// UserUpdatedArgs
    /// </summary>
    public class UserUpdatedArgs : AuthEventArgs
    {
        private long _userID = 0;
        private string _name;
        private bool _active;
        /// <summary>
        /// A number of days, according to the constructor documentation; the class applies no range
        /// check.
        /// </summary>
        private int _passExpireTime;
        private bool _allowPassChange;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public UserUpdatedArgs() { Type = EventType.UserUpdated; }


        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of user edited.</param>
        /// <param name="name">Name of user edited.</param>
        /// <param name="active">Indicates whether or not user is active.</param>
        /// <param name="passExpireTime">Indicates how long it takes before password expires (in days).</param>
        /// <param name="allowPassChange">Indicates whether or not password can be changed by user.</param>
        public UserUpdatedArgs(long id, long sid, long cid, DateTime time, long uid, string name, bool active, int passExpireTime, bool allowPassChange)
            : base(id, EventType.UserUpdated, sid, cid, time)
        {
            _userID = uid;
            _name = name;
            _active = active;
            _passExpireTime = passExpireTime;
            // All fields are copied as given. Nothing in the class ties the active flag to the
            // password settings.
            _allowPassChange = allowPassChange;
        }

        /// <summary>
        /// Get/Set UserID of user edited.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Get/Set user name of user edited.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Get/Set whether or not user is active.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Number of days before password expires.
        /// </summary>
        public int PassExpireTime
        {
            // PassExpireTime and ExpireDate read and write the same field, and both are
            // serialized. When reading XML, the element that comes later sets the final value.
            get { return _passExpireTime; }
            set { _passExpireTime = value; }
        }

        /// <summary>
        /// Number of days before password expires.
        /// </summary>
        public int ExpireDate
        {
            // This is an alias of PassExpireTime and shares its storage; setting one changes the
            // other.
            get { return _passExpireTime; }
            set { _passExpireTime = value; }
        }

        /// <summary>
        /// Indicates whether or not password can be changed by user.
        /// </summary>
        public bool allowPasswordChange
        {
            // This lower-case name is the one in XML; AllowPassChange is the ignored alias over
            // the same field.
            get { return _allowPassChange; }
            set { _allowPassChange = value; }
        }

        /// <summary>
        /// Indicates whether or not password can be changed by user.
        /// </summary>
        [XmlIgnore]
        public bool AllowPassChange
        {
            // Excluded from XML so the value is written only once, under allowPasswordChange.
            get { return _allowPassChange; }
            set { _allowPassChange = value; }
        }
    }

    #endregion

    #region UserAddedToGroupArgs

    /// <summary>
    /// UserAddedToGroupArgs
    /// </summary>
    public class UserAddedToGroupArgs : AuthEventArgs
    {
        /// <summary>
        /// Like the other authorization events, this class has no ToString of its own below; it
        /// prints SourceID as "Entity" and then the user and group ids.
        /// </summary>
        private long _userID = 0;
        private long _groupID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public UserAddedToGroupArgs() { Type = EventType.UserAddedToGroup; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of user added to group.</param>
        /// <param name="gid">Name of group user was added to.</param>
        public UserAddedToGroupArgs(long id, long sid, long cid, DateTime time, long uid, long gid)
            : base(id, EventType.UserAddedToGroup, sid, cid, time)
        {
            _userID = uid;
            // This stores the group id; the parameter documentation calls it a name, but the field
            // is a long.
            _groupID = gid;
        }

        /// <summary>
        /// Get/Set UserID of user added to group.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Get/Set GroupID of group user was added to.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", User = " + _userID + ", Group = " + _groupID + ", Time = " + Time;
        }
    }

    #endregion

    #region UserRemovedFromGroupArgs

    /// <summary>
    /// UserRemovedFromGroupArgs
    /// </summary>
    public class UserRemovedFromGroupArgs : AuthEventArgs
    {
        private long _userID = 0;
        private long _groupID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public UserRemovedFromGroupArgs() { Type = EventType.UserRemovedFromGroup; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of user removed from group.</param>
        /// <param name="gid">Name of group user was removed from.</param>
        public UserRemovedFromGroupArgs(long id, long sid, long cid, DateTime time, long uid, long gid)
            : base(id, EventType.UserRemovedFromGroup, sid, cid, time)
        {
            _userID = uid;
            // This stores the group id, even though the parameter documentation speaks of a name.
            _groupID = gid;
        }

        /// <summary>
        /// Get/Set UserID of user removed group.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Get/Set GroupID of group user was removed from.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", User = " + _userID + ", Group = " + _groupID + ", Time = " + Time;
        }
    }

    #endregion

    #region GroupRemovedArgs

    /// <summary>
    /// GroupRemovedArgs
    /// </summary>
    public class GroupRemovedArgs : AuthEventArgs
    {
        private long _groupID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public GroupRemovedArgs() { Type = EventType.GroupRemoved; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">GroupID of removed group.</param>
        public GroupRemovedArgs(long id, long sid, long cid, DateTime time, long uid)
            : base(id, EventType.GroupRemoved, sid, cid, time)
        {
            // The parameter is named uid but carries the id of the removed group.
            _groupID = uid;
        }

        /// <summary>
        /// Get/Set GroupID of removed group.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString() { return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID + ", Group = " + _groupID + ", Time = " + Time; }
    }

    #endregion

    #region GroupAddedArgs

    /// <summary>
    /// GroupAddedArgs
    /// </summary>
    public class GroupAddedArgs : AuthEventArgs
    {
        private long _groupID = 0;
        private string _name;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public GroupAddedArgs() { Type = EventType.GroupAdded; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="gid">GroupID of new group.</param>
        /// <param name="name">Name of new group.</param>
        public GroupAddedArgs(long id, long sid, long cid, DateTime time, long gid, string name)
            : base(id, EventType.GroupAdded, sid, cid, time)
        {
            _groupID = gid;
            // The name may be null; it is stored exactly as passed.
            _name = name;
        }

        /// <summary>
        /// Get/Set GroupID of new group.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// Get/Set Name of new group.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "[" + GetType().FullName + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", Group = " + _groupID + " / " + _name + ", Time = " + Time;
        }
    }

    #endregion

    #region GroupUpdatedArgs

    /// <summary>
    /// GroupUpdatedArgs
    /// </summary>
    public class GroupUpdatedArgs : AuthEventArgs
    {
        private long _groupID = 0;
        private string _name;
        private bool _active;
        private long _tpID;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public GroupUpdatedArgs() { Type = EventType.GroupUpdated; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="gid">GroupID of group edited.</param>
        /// <param name="name">Name of group edited.</param>
        /// <param name="active">Holds boolean indicating whether or not group is active.</param>
        public GroupUpdatedArgs(long id, long sid, long cid, DateTime time, long gid, string name, bool active, long timeRangeID)
            : base(id, EventType.GroupUpdated, sid, cid, time)
        {
            _groupID = gid;
            // The constructor also takes timeRangeID, which the parameter documentation does not
            // list; it is stored in the field for TPID.
            _active = active;
            _name = name;
            _tpID = timeRangeID;
        }

        /// <summary>
        /// Get/Set GroupID of group edited.
        /// </summary>
        public long GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

        /// <summary>
        /// Get/Set Name of group edited.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Get/Set whether or this group is active.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Get/Set id of new timepattern.
        /// </summary>
        public long TPID
        {
            // TPID is the serialized name of the time-range id; TimeRangeID below is the ignored
            // alias over the same field.
            get { return _tpID; }
            set { _tpID = value; }
        }

        /// <summary>
        /// Excluded so the shared value appears once in XML, under TPID.
        /// </summary>
        [XmlIgnore]
        public long TimeRangeID
        {
            get { return _tpID; }
            set { _tpID = value; }
        }

    }

    #endregion

    #region PasswordChangedArgs

    /// <summary>
    /// PasswordChangedArgs
    /// </summary>
    public class PasswordChangedArgs : AuthEventArgs
    {
        private long _userID = 0;
        private string _pass1;
        private string _pass2;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Authorization automatically.</summary>
        public PasswordChangedArgs() { Type = EventType.PasswordChanged; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="uid">UserID of user whos password changed.</param>
        /// <param name="pass1">String holding new password.</param>
        /// <param name="pass2">String holding new password.</param>
        public PasswordChangedArgs(long id, long sid, long cid, DateTime time, long uid, string pass1, string pass2)
            : base(id, EventType.PasswordChanged, sid, cid, time)
        {
            // The user whose password changed; the string values below are stored exactly as
            // passed.
            _userID = uid;
            _pass1 = pass1;
            _pass2 = pass2;
        }

        /// <summary>
        /// Get/Set UserID of user whos password changed.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Get/Set string holding new password.
        /// </summary>
        public string Pass1
        {
            get { return _pass1; }
            set { _pass1 = value; }
        }

        /// <summary>
        /// Get/Set string holding new password.
        /// </summary>
        public string Pass2
        {
            get { return _pass2; }
            set { _pass2 = value; }
        }
    }

    #endregion

}
