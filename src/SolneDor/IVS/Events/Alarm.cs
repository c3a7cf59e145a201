using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    #region AlarmEventArgs

    /// <summary>
    /// AlarmEventArgs
    /// </summary>
    public class AlarmEventArgs : IVSEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmEventArgs()
        {
            // Each alarm subclass overwrites this kind in its own constructor after this one runs.
            Type = EventType.Alarm;
        }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmEventArgs(long id, EventType type, long sid, long cid, DateTime time)
            : base(id, type, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmTriggeredArgs

    /// <summary>
    /// AlarmTriggeredArgs
    /// </summary>
    public class AlarmTriggeredArgs : AlarmEventArgs
    {
        /// <summary>
        /// Excluded from XML, so a deserialized event always has a null Trigger; only the trigger
        /// text travels, as AlarmTriggerText.
        /// </summary>
        [XmlIgnore]
        public TriggerArgs Trigger = null;

        /// <summary>
        /// The element name is AC, the same name TriggerArgs uses for its TriggerText.
        /// </summary>
        [XmlElement(ElementName = "AC")]
        public string AlarmTriggerText;

        /// <summary>
        /// Each id is written as its own repeated C element with no wrapper. Items must be boxed
        /// longs, or serialization fails on them.
        /// </summary>
        [XmlElement(typeof(long))]
        public ArrayList C = new ArrayList();

        /// <summary>
        /// Profile ids, written as repeated P elements. This list is the same object that
        /// ProfileIDs returns.
        /// </summary>
        [XmlElement(typeof(long))]
        public ArrayList P = new ArrayList();

        /// <summary>
        /// When the V element is missing, the value stays 1 because the field initializer runs
        /// before the serializer fills in fields.
        /// </summary>
        public Int32 V = 1; // Version, default: 1 (Old), Current VA: 2

        /// <summary>Standard Constructor - Passes in defaults for ID,
        /// SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmTriggeredArgs() { Type = EventType.AlarmTriggered; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmTriggeredArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmTriggered, sid, cid, time)
        {
        }

        /// <summary>
        /// Returns a list of all camera-ids that may be relevant for the alarm
        /// </summary>
        [XmlIgnore]
        public ICollection<long> CameraIDs
        {
            // Builds a fresh copy on every call, so later changes to C are not seen through a list
            // that was already returned.
            get
            {
                List<long> list = new List<long>();
                // The foreach casts each item to long. A boxed int or any other type throws
                // InvalidCastException here.
                foreach (long id in C)
                {
                    list.Add(id);
                }
                // The read-only wrapper stops callers from adding ids through this property; to
                // change the list, edit C.
                return new ReadOnlyCollection<long>(list);
            }
        }

        /// <summary>
        /// Gets/Sets profile ids
        /// </summary>
        [XmlIgnore]
        public ArrayList ProfileIDs
        {
            // This returns the P list itself, not a copy, so changes made through it change what
            // gets serialized.
            get { return P; }
            set { P = value; }
        }

        /// <summary>
        /// Gets/Sets version
        /// </summary>
        [XmlIgnore]
        public Int32 Version
        {
            // An alias of V that is excluded from XML, so the version is serialized only once.
            get { return V; }
            set { V = value; }

        }
    }

    #endregion

    #region AlarmRetriggeredArgs

    /// <summary>
    /// AlarmRetriggeredArgs
    /// </summary>
    public class AlarmRetriggeredArgs : AlarmEventArgs
    {
        /// <summary>
        /// Profile ids written as repeated P elements; the items must be boxed longs.
        /// </summary>
        [XmlElement(typeof(long))]
        public ArrayList P = new ArrayList();

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmRetriggeredArgs() { Type = EventType.AlarmRetriggered; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmRetriggeredArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmRetriggered, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmConfirmedArgs

    /// <summary>
    /// AlarmConfirmedArgs
    /// </summary>
    public class AlarmConfirmedArgs : AlarmEventArgs
    {
        /// <summary>
        /// Optional operator text, printed in brackets by ToString; a null value prints as empty
        /// brackets.
        /// </summary>
        public string UserComment;

        /// <summary>
        /// Stored in XML under the short element name AD, the same as the other event classes use.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmConfirmedArgs() { Type = EventType.AlarmConfirmed; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmConfirmedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmConfirmed, sid, cid, time)
        {
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Uses the short type name, while the authorization events print the full name with
            // the namespace.
            return "[" + GetType().Name + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", Time = " + Time + ", Comment = [" + UserComment + "]";
        }
    }

    #endregion

    #region AlarmLocalConfirmedArgs

    /// <summary>
    /// AlarmLocalConfirmedArgs
    /// </summary>
    public class AlarmLocalConfirmedArgs : AlarmEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmLocalConfirmedArgs() { Type = EventType.AlarmLocalConfirmed; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmLocalConfirmedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmLocalConfirmed, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmRejectedArgs

    /// <summary>
    /// AlarmRejectedArgs
    /// </summary>
    public class AlarmRejectedArgs : AlarmEventArgs
    {
        /// <summary>
        /// Optional operator text; a null value prints as "Comment = []".
        /// </summary>
        public string UserComment;

        /// <summary>
        /// Serialized as element AD.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmRejectedArgs() { Type = EventType.AlarmRejected; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmRejectedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmRejected, sid, cid, time)
        {
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // The short type name keeps the alarm lines compact.
            return "[" + GetType().Name + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", Time = " + Time + ", Comment = [" + UserComment + "]";
        }
    }

    #endregion

    #region AlarmLocalRejectedArgs

    /// <summary>
    /// AlarmLocalRejectedArgs
    /// </summary>
    public class AlarmLocalRejectedArgs : AlarmEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmLocalRejectedArgs() { Type = EventType.AlarmLocalRejected; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmLocalRejectedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmLocalRejected, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmDeferredArgs

    /// <summary>
    /// AlarmDeferredArgs
    /// </summary>
    public class AlarmDeferredArgs : AlarmEventArgs
    {
        /// <summary>
        /// Optional operator text shown in ToString.
        /// </summary>
        public string UserComment;

        /// <summary>
        /// Serialized as element AD.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmDeferredArgs() { Type = EventType.AlarmDeferred; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmDeferredArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmDeferred, sid, cid, time)
        {
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // The format matches the confirmed and rejected events, so log lines can be compared.
            return "[" + GetType().Name + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", Time = " + Time + ", Comment = [" + UserComment + "]";
        }
    }

    #endregion

    #region AlarmLocalDeferredArgs

    /// <summary>
    /// AlarmLocalDeferredArgs
    /// </summary>
    public class AlarmLocalDeferredArgs : AlarmEventArgs
    {
        /// <summary>
        /// Unlike the non-local variant, this class carries no AD user field.
        /// </summary>
        public string UserComment;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmLocalDeferredArgs() { Type = EventType.AlarmLocalDeferred; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmLocalDeferredArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmLocalDeferred, sid, cid, time)
        {
        }

        /// <summary>
        /// String representation of this event.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // A null comment prints as empty brackets.
            return "[" + GetType().Name + "], ID = " + ID + ", Type = " + Type + ", Entity = " + SourceID +
                   ", Time = " + Time + ", Comment = [" + UserComment + "]";
        }
    }

    #endregion

    #region AlarmActivatedArgs

    /// <summary>
    /// AlarmActivatedArgs
    /// </summary>
    public class AlarmActivatedArgs : AlarmEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmActivatedArgs() { Type = EventType.AlarmActivated; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmActivatedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmActivated, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmDeactivatedArgs

    /// <summary>
    /// AlarmDeactivatedArgs
    /// </summary>
    public class AlarmDeactivatedArgs : AlarmEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmDeactivatedArgs() { Type = EventType.AlarmDeactivated; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmDeactivatedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmDeactivated, sid, cid, time)
        {
        }
    }

    #endregion

    #region AlarmEndedArgs

    /// <summary>
    /// AlarmEndedArgs
    /// </summary>
    public class AlarmEndedArgs : AlarmEventArgs
    {
        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public AlarmEndedArgs() { Type = EventType.AlarmEnded; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public AlarmEndedArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.AlarmEnded, sid, cid, time)
        {
        }
    }

    #endregion

    #region TriggerArgs

    /// <summary>
    /// TriggerArgs
    /// </summary>
    public class TriggerArgs : AlarmEventArgs
    {
        /// <summary>
        /// Uses the same AC element name as AlarmTriggeredArgs.AlarmTriggerText, so the trigger
        /// text has one name in both XML forms.
        /// </summary>
        [XmlElement(ElementName = "AC")]
        public string TriggerText;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public TriggerArgs() { Type = EventType.Trigger; }

        /// <summary>
        /// Constructs the Event and passes in all needed variables.
        /// </summary>
        /// <param name="id">ID of this event.</param>
        /// <param name="sid">Source ID of this event.</param>
        /// <param name="cid">Customer ID of this event.</param>
        /// <param name="time">Time of this event.</param>
        public TriggerArgs(long id, long sid, long cid, DateTime time)
            : base(id, EventType.Trigger, sid, cid, time)
        {
        }
    }

    #endregion

    #region TriggerLPRArgs

    /// <summary>
    /// A trigger that carries a license plate. It inherits TriggerText and its AC element.
    /// </summary>
    public class TriggerLPRArgs : TriggerArgs
    {
        public string LicensePlate;

        /// <summary>
        /// Defaults to 0 when the caller does not set it or the XML has no GroupID element.
        /// </summary>
        public long GroupID = 0;

        /// <summary>Standard Constructor -
        /// Passes in defaults for ID, SourceID and CustomerID, the ScopeID is set to Alarm automatically.</summary>
        public TriggerLPRArgs() { Type = EventType.TriggerLPR; }

        /// <summary>
        /// The base constructor sets Trigger, so the kind has to be overwritten afterwards.
        /// </summary>
        public TriggerLPRArgs(long id, long sid, long cid, DateTime time)
            : base(id, sid, cid, time)
        {
            // Without this line the event would report the generic Trigger kind.
            Type = EventType.TriggerLPR;
        }
    }

    #endregion
}
