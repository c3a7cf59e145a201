/*
 * Defines the common envelope for system events and turns event payloads into a compact XML form
 * for network transfer, and back again. Every event carries an ID, type, source ID, cause ID and
 * time, all marked XmlIgnore, so the Cnf getter serializes only the public read-write members that
 * subclasses add, then strips the XML declaration and root element through getSerializationData.
 * On the receiving side, Deserialize maps the EventType to a concrete class with GetType. It
 * rewraps the bytes with getDeserializationData, using that class name as the root element,
 * deserializes them, and finally applies the envelope fields from its own parameters. Static byte
 * arrays, built on first use, hold the fixed header and footer pieces used for that rewrap.
 */
using log4net;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace SolneDor.IVS
{
    /// <summary>
    /// Base class for event arguments.
    /// </summary>
    public class IVSEventArgs : EventArgs
    {
        /// <summary>
        /// One logger shared by the whole hierarchy. Because it is static and set in the static
        /// initializer, GetCurrentMethod's declaring type is IVSEventArgs, so subclasses log under
        /// this class's name when they use it.
        /// </summary>
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string _class = "IVSEvent";

        /// <summary>
        /// Shared UTF-8 codec. It decodes serializer output for trimming and encodes the fixed
        /// header and footer literals, so both directions use the same byte encoding.
        /// </summary>
        private static UTF8Encoding _textCodec = new UTF8Encoding();

        /// <summary>
        /// Event identity; Equals and GetHashCode depend on this field alone.
        /// </summary>
        private long _id;

        /// <summary>
        /// Protected, so subclasses can read it directly; the entity subclass default constructors
        /// assign it through the Type property instead.
        /// </summary>
        protected EventType _type;

        private long _sid;

        private long _cid;

        /// <summary>
        /// Stored as DateTime; TimeAsLong converts to and from the numeric form that Deserialize
        /// receives.
        /// </summary>
        private DateTime _time;

        #region Constructors

        /// <summary>
        /// Default event arguments constructor.
        /// </summary>
        public IVSEventArgs()
        {
            // Unknown until a subclass constructor or Deserialize overwrites it; the entity
            // subclass default constructors chain here implicitly before setting their own type.
            _type = EventType.Unknown;
            // Local current time as a placeholder; Deserialize replaces it with the transmitted
            // time.
            _time = DateTime.Now;
        }

        /// <summary>
        /// Constructs arguments for an event of given type with 
        /// the event ID, source and cause object ID, and time set as given.
        /// </summary>
        /// <param name="type">Event type.</param>
        /// <param name="id">The event ID (identity).</param>
        /// <param name="sid">The event source object ID.</param>
        /// <param name="cid">The event cause object ID.</param>
        /// <param name="time">Event time.</param>
        public IVSEventArgs(long id, EventType type, long sid, long cid, DateTime time)
        {
            // No checks are made: zero or negative IDs and any time value are stored as given.
            _id = id;
            _type = type;
            _sid = sid;
            _cid = cid;
            _time = time;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Neither serialized nor set by Deserialize, so a rebuilt event keeps the default value
        /// until a caller assigns it.
        /// </summary>
        [XmlIgnore]
        public Guid InstallationID { get; set; }

        /// <summary>
        /// Event ID (identifier)
        /// </summary>
        [XmlIgnore]
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Type of event.
        /// </summary>
        [XmlIgnore]
        public EventType Type
        {
            get { return _type; }
            // Deserialize calls this after construction, so the type it was given wins over
            // whatever a subclass constructor chose.
            set { _type = value; }
        }

        /// <summary>
        /// ID of event source object (entity).
        /// </summary>
        [XmlIgnore]
        public long SourceID
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// ID of object involved judt before the event (entity).
        /// </summary>
        [XmlIgnore]
        public long CauseID {
            get { return _cid; }
            set { _cid = value;  }
        }

        /// <summary>
        /// Date and time of event occurence.
        /// </summary>
        [XmlIgnore]
        public DateTime Time
        {
            get { return _time; }
            set{ _time = value; }
        }

        /// <summary>
        /// Event occurrence time given as number of nano seconds since 1/1/1970.
        /// </summary>
        [XmlIgnore]
        public long TimeAsLong
        {
            // Conversion is delegated to TimeUtils in both directions. No separate numeric value
            // is stored, so reading this always reflects the current Time, and setting it replaces
            // Time.
            get { return TimeUtils.DateTimeToLong(_time); }
            set { _time = TimeUtils.LongToDateTime(value); }
        }

        /// <summary>
        /// This event arguments as a byte array
        /// serialized in XML format for network 
        /// transmission.
        /// </summary>
        /// <remarks>
        /// A return value of null signales that
        /// serialization was not possible for this
        /// event type, and that the class/type field
        /// have to be used to find out about the type
        /// of event.
        /// </remarks>
        [XmlIgnore]
        public virtual byte[] Cnf
        {
            get
            {
                // Stays null if any step in the try throws, which the check at the end turns into
                // a null result.
                Byte[] cfg = null;
                // Declared outside the try so the finally block can close it even when
                // serialization throws.
                MemoryStream stream = null;
                try
                {
                    // Uses the runtime type so subclass members are written. Since the base
                    // properties are XmlIgnore, only subclass read-write members appear, for
                    // example entityType for EntitySetArgs, or Tree, ParentID and Index for
                    // EntityAddedArgs.
                    XmlSerializer ser = new XmlSerializer(GetType());
                    stream = new MemoryStream();
                    ser.Serialize(stream, this);
                    // The complete document is cut down to the inner elements before being
                    // returned.
                    cfg = getSerializationData(stream.ToArray());
                }
                catch (Exception e)
                {
                    // Any exception, including one from building a serializer for an unsupported
                    // type, is logged and swallowed, so the getter does not throw for
                    // serialization problems.
                    _log.Error("Cannot serialize", e);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }
                }

                // An empty trim result is reported the same way as a failure: null, after which
                // callers must rely on the type field.
                if (cfg == null || cfg.Length == 0)
                {
                    return null;
                }
                return cfg;
            }
        }

        /// <summary>
        /// Strips the XML declaration and the enclosing root element
        /// from the serialized text output.
        /// </summary>
        /// <param name="data">The original XML text, including the enclosing root element.</param>
        private static byte[] getSerializationData(byte[] data)
        {
            // We have to remove the XML name declaration body wrapper.
            String text = _textCodec.GetString(data);
            // The search for '<' starts at index 25, and the first '<' found from there marks the
            // start of the kept body.
            int start = text.IndexOf('<', 25);
            // The last '<' opens the closing root tag, so the body ends just before it.
            int end = text.LastIndexOf('<');
            // If both searches hit the same '<', or either finds none, there is no inner content
            // to cut out. An empty array is returned, and Cnf turns it into null.
            if (start == end || start < 0 || end < 0)
            {
                data = new byte[0];
            }
            else
            {
                // Substring takes a length, not an end index. For example, start 40 and end 66
                // give Substring(40, 26), which keeps the 26 characters between the two positions.
                String xmlBody = text.Substring(start, end - start);
                // Re-encoded with the same UTF-8 codec, so the byte body matches what
                // getDeserializationData expects to wrap.
                data = _textCodec.GetBytes(xmlBody);
            }
            return data;
        }

        /// <summary>
        /// XML header in byte format. When the event argument is 
        /// serialized, this header is removed. In order to deserialize,
        /// the header has to be added again.
        /// </summary>
        private static byte[] xml_header_1 { 
            get{
                // An empty array marks the piece as not built yet. The first read encodes the
                // literal, and later reads return the same cached array; the three properties
                // below follow the same pattern.
                if (_xml_header_1.Length == 0)
                {
                    // Ends with '<', so the type name written right after it completes the opening
                    // root tag.
                    _xml_header_1 = _textCodec.GetBytes("<?xml version=\"1.0\"?><");
                }
                return _xml_header_1;
            }
        }

        /// <summary>
        /// XML header in byte format. When the event argument is 
        /// serialized, this header is removed. In order to deserialize,
        /// the header has to be added again.
        /// </summary>
        private static byte[] xml_header_2 { 
            get{
                if (_xml_header_2.Length == 0)
                {
                    // Declares the xsd and xsi namespaces on the root and closes the opening tag,
                    // so the rebuilt root again matches what XmlSerializer writes.
                    _xml_header_2 = _textCodec.GetBytes(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                }
                return _xml_header_2;
            }
        }

        /// <summary>
        /// XML footer in byte format. When the event argument is 
        /// serialized, this footer is removed. In order to deserialize,
        /// the footer has to be added again.
        /// </summary>
        private static byte[] xml_footer_1
        {
            get{
                if (_xml_footer_1.Length == 0)
                {
                    // Together with the type name and xml_footer_2, this forms the closing root
                    // tag.
                    _xml_footer_1 = _textCodec.GetBytes("</");
                }
                return _xml_footer_1;
            }
        }

        /// <summary>
        /// XML footer in byte format. When the event argument is 
        /// serialized, this footer is removed. In order to deserialize,
        /// the footer has to be added again.
        /// </summary>
        private static byte[] xml_footer_2
        {
            get{
                if (_xml_footer_2.Length == 0)
                {
                    _xml_footer_2 = _textCodec.GetBytes(">");
                }
                return _xml_footer_2;
            }
        }

        /// <summary>
        /// These start as empty arrays, not null, because the properties above check Length to
        /// decide whether to build them.
        /// </summary>
        private static byte[] _xml_header_1 = new byte[0];

        private static byte[] _xml_header_2 = new byte[0];

        private static byte[] _xml_footer_1 = new byte[0];

        private static byte[] _xml_footer_2 = new byte[0];

        #endregion
        #region Methods

        /// <summary>
        /// Name of this event, made up of the event type.
        /// </summary>
        protected virtual string getName()
        {
            // Type is formatted as its enum member name, for example IVSEvent<EntitySet>; being
            // virtual, subclasses can supply their own name.
            return "IVSEvent<" + Type + ">";
        }

        /// <summary>
        /// Restores the XML declaration and the enclosing root element,
        /// named after the given type, around serialized event data.
        /// </summary>
        /// <param name="data">Event Data</param>
        /// <param name="t">Type of the class to deserialize the data as.</param>
        /// <returns>Packaged Event Data</returns>
        private static byte[] getDeserializationData(byte[] data, Type t)
        {
            byte[] header = xml_header_1;

            // Compares the first two bytes with '<?' from the XML declaration. Data that already
            // starts with a declaration passes through unchanged, so both trimmed and full
            // documents are accepted.
            if ((data[0] == header[0]) && (data[1] == header[1]))
            {
                // don't make a new set of these events as the event is still in its native Xml form.
                return data;
            }

            int xmlHeader01 = header.Length;

            // The root element is named after the short class name, without its namespace, which
            // is the root name XmlSerializer uses by default for the type.
            byte[] typeBytes = _textCodec.GetBytes(t.Name);
            int type = typeBytes.Length;

            byte[] xmlHeader02 = xml_header_2;
            int xmlHeader02Length = xmlHeader02.Length;

            int dataLength = data.Length;

            byte[] xmlFooter01 = xml_footer_1;
            int xmlFooter01Length = xmlFooter01.Length;
            byte[] xmlFooter02 = xml_footer_2;
            int xmlFooter02Length = xmlFooter02.Length;

            // The name appears twice, once in each root tag. For EntitySetArgs (a 13-byte name)
            // with a 26-byte body, the total is 22 + 13 + 100 + 26 + 2 + 13 + 1 = 177 bytes.
            int finalLength = xmlHeader01 + type + xmlHeader02Length + dataLength + xmlFooter01Length + type + xmlFooter02Length;

            byte[] finalData = new byte[finalLength];

            // Running write offset. Each copy below advances it by exactly the length just
            // written, so the seven pieces lie back to back and fill finalData exactly.
            long current = 0;

            Array.Copy(header, 0, finalData, current, xmlHeader01);

            current += xmlHeader01;
            Array.Copy(typeBytes, 0, finalData, current, type);
            current += type;
            Array.Copy(xmlHeader02, 0, finalData, current, xmlHeader02Length);
            current += xmlHeader02Length;
            // The trimmed body sits between the rebuilt opening and closing root tags.
            Array.Copy(data, 0, finalData, current, dataLength);

            current += dataLength;
            Array.Copy(xmlFooter01, 0, finalData, current, xmlFooter01Length);
            current += xmlFooter01Length;
            Array.Copy(typeBytes, 0, finalData, current, type);
            current += type;
            Array.Copy(xmlFooter02, 0, finalData, current, xmlFooter02Length);
            current += xmlFooter02Length;

            return finalData;
        }

        /// <summary>
        /// Deserializes event arguments data from given byte array.
        /// </summary>
        /// <param name="id">Event ID (identifier).</param>
        /// <param name="type">Event type</param>
        /// <param name="data">Event argument data</param>
        /// <param name="sid">Event source object (entity) ID.</param>
        /// <param name="cid">Event cause object (entity) ID.</param>
        /// <param name="time">Event occurrence time as long value (number of nano seconds since 1/1/1970).</param>
        /// <returns>Event arguments instance.</returns>
        public static IVSEventArgs Deserialize(long id, EventType type, long sid, long cid, long time, Byte[] data)
        {

            String _classAndMethod = "[IVSEvent.Deserialize]";

            _log.Debug(_classAndMethod+" Type = " + type);

            MemoryStream stream = null;
            IVSEventArgs arguments = null;

            // AudioNotify events skip the payload entirely: any data sent for them is ignored, and
            // the new instance gets only the envelope fields.
            if (type == EventType.AudioNotify)
            {
                // No serialization (yet)...
                arguments = new Events.AudioNotifyEventArgs();
            }
            else
            {
                // Null and empty payloads take the reflection branch below instead of going
                // through XML.
                if (data != null && data.Length > 0)
                {
                    try
                    {
                        // The raw payload is decoded to text only when debug logging is on.
                        if (_log.IsDebugEnabled)
                        {
                            _log.Debug(_classAndMethod + " " + new UTF8Encoding().GetString(data));
                        }
                        // GetType never returns null, because it falls back to IVSEventArgs, so an
                        // unmapped type is still deserialized, as a base event.
                        Type t = GetType(type);
                        stream = new MemoryStream(getDeserializationData(data, t));
                        XmlSerializer ser = new XmlSerializer(t);
                        // The cast expects the mapped class to derive from IVSEventArgs; a failure
                        // here lands in the catch, like any XML error.
                        arguments = (IVSEventArgs)ser.Deserialize(stream);
                        _log.Debug(_classAndMethod + " " + arguments);
                    }
                    catch (Exception e)
                    {
                        // The raw bytes and the mapped class name are logged, and arguments is
                        // left null, so the envelope values are skipped and the caller receives
                        // null.
                        _log.Error(_classAndMethod + " xml bytes for [ " + id + " / " + type + " / " + sid + " ] : " + new UTF8Encoding().GetString(data));
                        _log.Error(_classAndMethod + " Cannot deserialize [ " + GetType(type).FullName + " ]", e);
                        arguments = null;
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Close();
                            stream = null;
                        }
                    }
                }
                else
                {
                    _log.Debug(_classAndMethod + " Use reflection to create instance of " + type);
                    // Requires a public parameterless constructor on the mapped class. This branch
                    // has no catch, so an exception from Activator propagates to the caller.
                    Object o = Activator.CreateInstance(GetType(type));
                    // A created object that is not an IVSEventArgs is logged and replaced with a
                    // plain base instance, so this branch always yields an object.
                    if (o is IVSEventArgs)
                    {
                        arguments = (IVSEventArgs)o;
                    }
                    else
                    {
                        _log.Warn(_classAndMethod + " Something went wrong [ " + o.GetType().FullName + " ]");
                        arguments = new IVSEventArgs();
                    }
                }
            }
            // Envelope fields are applied last because the XML never carries them. This also
            // overrides the Type and time set by the constructors.
            if (arguments != null)
            {
                arguments.ID = id;
                arguments.Type = type;
                arguments.SourceID = sid;
                arguments.CauseID = cid;
                // Time arrives as a long and is converted through TimeAsLong into the stored
                // DateTime.
                arguments.TimeAsLong = time;
            }
            return arguments;

        }

        #endregion

        /// <summary>
        /// Returns Event Class Name, Type, ID, Source-ID, and Time.
        /// </summary>
        override public String ToString()
        {
          // Uses the short class name; CauseID and InstallationID are not included.
          return "[" + this.GetType().Name +
                 "], ID = " + _id +
                 ", Type = " + _type +
                 ", Entity = " + _sid +
                 ", Time = " + _time;
        }

        /// <summary>
        /// Two events are equal when their IDs match, whatever their concrete classes or other
        /// fields. retVal, still false, is returned only when the IDs differ.
        /// </summary>
        override public bool Equals(Object obj)
        {
            Boolean retVal = false;
            if (obj == null)
            {
                return false;
            }
            IVSEventArgs args = obj as IVSEventArgs;
            if (args == null)
            {
                return false;
            }
            else
            {
                if (_id == args.ID)
                {
                    return true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Derived only from the ID, so events that Equals treats as equal also hash the same; the
        /// long is narrowed to int here.
        /// </summary>
        override public int GetHashCode()
        {
            return (int)_id;
        }

        /// <summary>
        /// Gets the type of IVSEventArgs for a given EventType.
        /// </summary>
        /// <param name="type">Event type for which an arguments type is sought.</param>
        /// <returns>IVSEventArgs type.</returns>
        public static Type GetType(EventType type)
        {
            String _classAndMethod = "[IVSEvent.GetType]";
            _log.Debug(_classAndMethod + " Type = " + type);
            Type retValue = null;
            // Maps each event type to its argument class. A class may serve several types, as the
            // base class does for Unknown and the four CM failure types.
            switch (type)
            {
                case EventType.Unknown:
                    retValue = typeof(IVSEventArgs);
                    break;
                case EventType.ThirdParty:
                    retValue = typeof(Events.ThirdPartyEventArgs);
                    break;
                case EventType.ThirdPartyStop:
                    retValue = typeof(Events.ThirdPartyStopEventArgs);
                    break;
                case EventType.EntitySet:
                    retValue = typeof(Events.EntitySetArgs);
                    break;
                case EventType.EntityAdded:
                    retValue = typeof(Events.EntityAddedArgs);
                    break;
                case EventType.EntityChanged:
                    retValue = typeof(Events.EntityChangedArgs);
                    break;
                case EventType.EntityMoved:
                    retValue = typeof(Events.EntityMovedArgs);
                    break;
                case EventType.EntityDeleted:
                    retValue = typeof(Events.EntityDeletedArgs);
                    break;
                case EventType.EntityDeregistered:
                    retValue = typeof(Events.EntityDeregistered);
                    break;
                case EventType.EntityRegistered:
                    retValue = typeof(Events.EntityRegistered);
                    break;
                case EventType.EntityStatusChanged:
                    retValue = typeof(Events.EntityStatusChangedArgs);
                    break;
                case EventType.UserUpdated:
                    retValue = typeof(Events.UserUpdatedArgs);
                    break;
                case EventType.GroupUpdated:
                    retValue = typeof(Events.GroupUpdatedArgs);
                    break;
                case EventType.UserRemoved:
                    retValue = typeof(Events.UserRemovedArgs);
                    break;
                case EventType.GroupRemoved:
                    retValue = typeof(Events.GroupRemovedArgs);
                    break;
                case EventType.UserAdded:
                    retValue = typeof(Events.UserAddedArgs);
                    break;
                case EventType.GroupAdded:
                    retValue = typeof(Events.GroupAddedArgs);
                    break;
                case EventType.UserAddedToGroup:
                    retValue = typeof(Events.UserAddedToGroupArgs);
                    break;
                case EventType.UserRemovedFromGroup:
                    retValue = typeof(Events.UserRemovedFromGroupArgs);
                    break;
                case EventType.PasswordChanged:
                    retValue = typeof(Events.PasswordChangedArgs);
                    break;
                case EventType.RightAdded:
                    retValue = typeof(Events.RightAddedArgs);
                    break;
                case EventType.RightRemoved:
                    retValue = typeof(Events.RightRemovedArgs);
                    break;
                case EventType.BlobAdded:
                    retValue = typeof(Events.BlobAddedArgs);
                    break;
                case EventType.BlobRemoved:
                    retValue = typeof(Events.BlobRemovedArgs);
                    break;
                case EventType.AlarmActivated:
                    retValue = typeof(Events.AlarmActivatedArgs);
                    break;
                case EventType.AlarmDeactivated:
                    retValue = typeof(Events.AlarmDeactivatedArgs);
                    break;
                case EventType.AlarmEnded:
                    retValue = typeof(Events.AlarmEndedArgs);
                    break;
                case EventType.AlarmTriggered:
                    retValue = typeof(Events.AlarmTriggeredArgs);
                    break;
                case EventType.AlarmRetriggered:
                    retValue = typeof(Events.AlarmRetriggeredArgs);
                    break;
                case EventType.AlarmConfirmed:
                    retValue = typeof(Events.AlarmConfirmedArgs);
                    break;
                case EventType.AlarmLocalConfirmed:
                    retValue = typeof(Events.AlarmLocalConfirmedArgs);
                    break;
                case EventType.AlarmDeferred:
                    retValue = typeof(Events.AlarmDeferredArgs);
                    break;
                case EventType.AlarmLocalDeferred:
                    retValue = typeof(Events.AlarmLocalDeferredArgs);
                    break;
                case EventType.AlarmRejected:
                    retValue = typeof(Events.AlarmRejectedArgs);
                    break;
                case EventType.AlarmLocalRejected:
                    retValue = typeof(Events.AlarmLocalRejectedArgs);
                    break;
                case EventType.Trigger:
                    retValue = typeof(Events.TriggerArgs);
                    break;
                case EventType.TriggerLPR:
                    retValue = typeof(Events.TriggerLPRArgs);
                    break;
                case EventType.RecordingStart:
                    retValue = typeof(Events.RecordingStartArgs);
                    break;
                case EventType.RecordingStop:
                    retValue = typeof(Events.RecordingStopArgs);
                    break;
                case EventType.AlarmRecordingStart:
                    retValue = typeof(Events.AlarmRecordingStartArgs);
                    break;
                case EventType.AlarmRecordingStop:
                    retValue = typeof(Events.AlarmRecordingStopArgs);
                    break;
                case EventType.ClientButtonPressed:
                    retValue = typeof(Events.ClientButtonPressedArgs);
                    break;
                case EventType.ClientAlarmRecording:
                    retValue = typeof(Events.ClientAlarmRecordingArgs);
                    break;
                case EventType.ClientModeChanged:
                    retValue = typeof(Events.ClientModeChangedArgs);
                    break;
                case EventType.ClientLoggedOn:
                    retValue = typeof(Events.ClientLoggedOnArgs);
                    break;
                case EventType.ClientLoggedOff:
                    retValue = typeof(Events.ClientLoggedOffArgs);
                    break;
                case EventType.ClientPatrolStarted:
                    retValue = typeof(Events.ClientPatrolStartedArgs);
                    break;
                case EventType.ClientPatrolPaused:
                    retValue = typeof(Events.ClientPatrolPausedArgs);
                    break;
                case EventType.ClientPatrolStopped:
                    retValue = typeof(Events.ClientPatrolStoppedArgs);
                    break;
                case EventType.ClientPatrolControlPoint:
                    retValue = typeof(Events.ClientPatrolControlPointArgs);
                    break;
                case EventType.UserComment:
                    retValue = typeof(Events.UserCommentArgs);
                    break;
                case EventType.LPRDataChanged:
                    retValue = typeof(Events.LPRDataChangedArgs);
                    break;
                case EventType.DBLoadWarning:
                    retValue = typeof(Events.DBLoadWarningEventArgs);
                    break;
                case EventType.DBLoadEmergencyShutdown:
                    retValue = typeof(Events.DBLoadEmergencyShutdownEventArgs);
                    break;
                case EventType.DBCyclicBackupFailed:
                    retValue = typeof(Events.DBCyclicBackupFailedEventArgs);
                    break;
                case EventType.REInvalidStatus:
                    retValue = typeof(Events.REInvalidStatusEventArgs);
                    break;
                case EventType.MDBStorageOverflow:
                    retValue = typeof(Events.MDBStorageOverflowEventArgs);
                    break;
                case EventType.MDBCannotMountZone:
                    retValue = typeof(Events.MDBCannotMountZoneEventArgs);
                    break;
                case EventType.MDBNoMoreZoneSpace:
                    retValue = typeof(Events.MDBNoMoreZoneSpaceEventArgs);
                    break;
                case EventType.MDBCannotStartMDS:
                    retValue = typeof(Events.MDBCannotStartMDSEventArgs);
                    break;
                case EventType.MDBWriteAccessDelayed:
                    retValue = typeof(Events.MDBWriteAccessDelayedArgs);
                    break;
                case EventType.RegistrationFailed:
                    retValue = typeof(Events.RegistrationFailedEventArgs);
                    break;
                case EventType.TooManyThreads:
                    retValue = typeof(Events.TooManyThreadsEventArgs);
                    break;
                case EventType.ServerTimeChanged:
                    retValue = typeof(Events.ServerTimeChangedEventArgs);
                    break;
                case EventType.WatchdogDied:
                    retValue = typeof(Events.WatchdogDiedEventArgs);
                    break;
                case EventType.LicenceChangedSucceeded:
                    retValue = typeof(Events.LicenseChangedSucceededEventArgs);
                    break;
                case EventType.LicenceChangedFailed:
                    retValue = typeof(Events.LicenseChangedFailedEventArgs);
                    break;
                // Mapped here, although Deserialize builds this class directly without calling
                // GetType for AudioNotify.
                case EventType.AudioNotify:
                    retValue = typeof(Events.AudioNotifyEventArgs);
                    break;
                case EventType.AudioSessionStart:
                    retValue = typeof(Events.AudioSessionStartEventArgs);
                    break;
                case EventType.AudioSessionEnd:
                    retValue = typeof(Events.AudioSessionEndEventArgs);
                    break;
                case EventType.AudioTalkStart:
                    retValue = typeof(Events.AudioTalkStartEventArgs);
                    break;
                case EventType.AudioTalkEnd:
                    retValue = typeof(Events.AudioTalkEndEventArgs);
                    break;
                case EventType.VideoSourceDeleted:
                    retValue = typeof(Events.VideoSourceDeletedArgs);
                    break;
                case EventType.VideoSourceConfigured:
                    retValue = typeof(Events.VideoSourceConfiguredArgs);
                    break;
                case EventType.ArchivePlay:
                    retValue = typeof(Events.VideoSourceArchiveStartArgs);
                    break;
                case EventType.ArchiveStop:
                    retValue = typeof(Events.VideoSourceArchiveStopArgs);
                    break;
                case EventType.ImageExportUserSingle:
                    retValue = typeof(Events.VideoSourceUserExportSingleArgs);
                    break;
                case EventType.ImageExportUserSequence:
                    retValue = typeof(Events.VideoSourceUserExportSequenceArgs);
                    break;
                case EventType.MDBAutomatedExport:
                    retValue = typeof(Events.VideoSourceAutomatedExportArgs);
                    break;
                case EventType.Logging:
                    retValue = typeof(Events.LoggingEventArgs);
                    break;
                case EventType.HighLevelMail:
                    retValue = typeof(Events.HighLevelMailEventArgs);
                    break;
                case EventType.CMCannotStart:
                    retValue = typeof(Events.CMCannotStartEventArgs);
                    break;
                case EventType.CMCannotCreateDevice:
                    retValue = typeof(Events.CMCannotCreateDeviceEventArgs);
                    break;
                case EventType.CMVideoSourceNotAvailable:
                    retValue = typeof(Events.CMVideoSourceNotAvailableEventArgs);
                    break;
                // These four share the base class, so only the envelope fields survive for them.
                case EventType.CMMallocFailed:
                case EventType.CMResizeFailed:
                case EventType.CMNullPointerReference:
                case EventType.CMAssertionFailed:
                    retValue = typeof(IVSEventArgs);
                    break;
            }

            // A value with no matching case is logged as a warning and treated as a base event
            // rather than making the caller fail.
            if (retValue == null)
            {
                _log.Warn(_classAndMethod + " No type mapping found for [ " + type + " ], using IVSEventArgs");
                retValue = typeof(IVSEventArgs);
            }

            return retValue;
        }
    }
}
