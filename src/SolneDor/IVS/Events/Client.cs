using System;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    #region ClientEventArgs

    /// <summary>
    /// ClientEventArgs
    /// </summary>
    public class ClientEventArgs : IVSEventArgs
    {
        /// <summary>
        /// The Name of the Active Directory user that did this.
        /// Can be empty if Active Directory authentication is not configured on the system.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientEventArgs()
        {
            // Client subclasses replace this kind in their own constructors.
            Type = EventType.Client;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }

        /// <summary>
        /// Most client events use this overload, so the AD user is recorded with the event.
        /// </summary>
        public ClientEventArgs(long id, EventType type, long sid, long cid, DateTime time, string adUser)
            : base(id, type, sid, cid, time)
        {
            // This may be empty or null when Active Directory is not used.
            ActiveDirectoryUser = adUser;
        }
    }

    #endregion

    #region UserCommentArgs

    /// <summary>
    /// UserCommentArgs
    /// </summary>
    public class UserCommentArgs : ClientEventArgs
    {
        /// <summary>
        /// The numeric values are stored in XML through ActionAsInt, so they must not be
        /// renumbered.
        /// </summary>
        public enum ActionType
        {
            Unknown = 0,
            ManualRecordingStart = 1,
            ManualRecordingStop = 2,
            AlarmRecordingComment = 3,
            OralMessage = 4
        }

        /// <summary>
        /// The serialized form of Action. It keeps any number, including ones with no ActionType
        /// member.
        /// </summary>
        public int ActionAsInt;

        public string Comment;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public UserCommentArgs() { Type = EventType.UserComment; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public UserCommentArgs(long id, long sid, long cid, DateTime time, string comment, string adUser)
            : base(id, EventType.UserComment, sid, cid, time, adUser)
        {
            // ActionAsInt is not set here, so it stays 0, which reads back as Unknown.
            this.Comment = comment;
        }

        /// <summary>
        /// Gets/Sets the action this comment belongs to.
        /// </summary>
        [XmlIgnore]
        public ActionType Action
        {
            get
            {
                // An undefined stored value, for example 7, reads as Unknown, while ActionAsInt
                // still holds 7.
                if (!Enum.IsDefined(typeof(ActionType), ActionAsInt))
                {
                    return ActionType.Unknown;
                }

                return (ActionType)ActionAsInt;
            }

            set
            {
                // Writes through to the serialized field.
                this.ActionAsInt = (int)value;
            }
        }

        public override string ToString()
        {
            // The action is not part of this text.
            return "[" + this.GetType().Name + "], ID = " + this.ID + ", Type = " + this.Type + ", Entity = " + this.SourceID +
                   ", Time = " + this.Time + ", Comment = [" + this.Comment + "]";
        }
    }

    #endregion

    #region ClientButtonPressedArgs

    /// <summary>
    /// ClientButtonPressedArgs
    /// </summary>
    public class ClientButtonPressedArgs : ClientEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientButtonPressedArgs() { Type = EventType.ClientButtonPressed; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientButtonPressedArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientButtonPressed, sid, cid, time, adUser)
        {
        }
    }

    #endregion

    #region ClientAlarmRecordingArgs

    /// <summary>
    /// ClientAlarmRecordingArgs
    /// </summary>
    public class ClientAlarmRecordingArgs : ClientEventArgs
    {
        /// <summary>
        /// Serialized as element S. When S is missing, the value stays true because of this
        /// initializer.
        /// </summary>
        [XmlElement("S")]
        public bool StartedRecording = true;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientAlarmRecordingArgs() { Type = EventType.ClientAlarmRecording; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientAlarmRecordingArgs(long id, long sid, long cid, DateTime time, string adUser, bool alarmRecordingStarted)
            : base(id, EventType.ClientAlarmRecording, sid, cid, time, adUser)
        {
            // Pass false for the event that stops the recording.
            this.StartedRecording = alarmRecordingStarted;
        }
    }

    #endregion

    #region ClientModeChangedArgs

    /// <summary>
    /// ClientModeChangedArgs
    /// </summary>
    public class ClientModeChangedArgs : ClientEventArgs
    {
        /// <summary>
        /// Both modes are serialized as their enum names.
        /// </summary>
        public DisplayMode ModeFrom;
        public DisplayMode ModeTo;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientModeChangedArgs() { Type = EventType.ClientModeChanged; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientModeChangedArgs(long id, long sid, long cid, DateTime time, DisplayMode from, DisplayMode to, string adUser)
            : base(id, EventType.ClientModeChanged, sid, cid, time, adUser)
        {
            this.ModeFrom = from;
            this.ModeTo = to;
        }
    }

    #endregion

    #region ClientLoggedOnArgs

    /// <summary>
    /// ClientLoggedOnArgs
    /// </summary>
    public class ClientLoggedOnArgs : ClientEventArgs
    {
        /// <summary>
        /// ProfileID, the IP address and the Windows user are stored as passed, with no checks.
        /// </summary>
        public long ProfileID;
        public string IpAddress;
        public string WindowsUser;
        public string Comment;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientLoggedOnArgs() { Type = EventType.ClientLoggedOn; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        /// <param name="pID">UserID of user connected to Logged On Action.</param>
        /// <param name="comment">Custom message for the logon</param>
        public ClientLoggedOnArgs(long id, long sid, long cid, DateTime time, long pID, string ip, string winUser, string adUser, string comment)
            : base(id, EventType.ClientLoggedOn, sid, cid, time, adUser)
        {
            // The parameter documentation calls pID a user id; it is stored in ProfileID.
            this.ProfileID = pID;
            this.IpAddress = ip;
            this.WindowsUser = winUser;
            this.Comment = comment;
        }
    }
    #endregion

    #region ClientLoggedOffArgs

    /// <summary>
    /// ClientLoggedOffArgs
    /// </summary>
    public class ClientLoggedOffArgs : ClientEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientLoggedOffArgs() { Type = EventType.ClientLoggedOff; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientLoggedOffArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientLoggedOff, sid, cid, time, adUser)
        {
        }
    }

    #endregion

    #region ClientPatrolStartedArgs

    /// <summary>
    /// ClientPatrolStartedArgs
    /// </summary>
    public class ClientPatrolStartedArgs : ClientEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientPatrolStartedArgs() { Type = EventType.ClientPatrolStarted; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientPatrolStartedArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientPatrolStarted, sid, cid, time, adUser)
        {
        }
    }

    #endregion

    #region ClientPatrolPausedArgs

    /// <summary>
    /// ClientPatrolPausedArgs
    /// </summary>
    public class ClientPatrolPausedArgs : ClientEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientPatrolPausedArgs() { Type = EventType.ClientPatrolPaused; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientPatrolPausedArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientPatrolPaused, sid, cid, time, adUser)
        {
        }
    }

    #endregion

    #region ClientPatrolStoppedArgs

    /// <summary>
    /// ClientPatrolStoppedArgs
    /// </summary>
    public class ClientPatrolStoppedArgs : ClientEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientPatrolStoppedArgs() { Type = EventType.ClientPatrolStopped; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientPatrolStoppedArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientPatrolStopped, sid, cid, time, adUser)
        {
        }
    }

    #endregion

    #region ClientPatrolControlPointArgs

    /// <summary>
    /// ClientPatrolControlPointArgs
    /// </summary>
    public class ClientPatrolControlPointArgs : ClientEventArgs
    {
        /// <summary>
        /// This is never set by the constructor, so the caller assigns it after construction.
        /// </summary>
        public string Name;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Client automatically.</summary>
        public ClientPatrolControlPointArgs() { Type = EventType.ClientPatrolControlPoint; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public ClientPatrolControlPointArgs(long id, long sid, long cid, DateTime time, string adUser)
            : base(id, EventType.ClientPatrolControlPoint, sid, cid, time, adUser)
        {
        }
    }

    #endregion
}
