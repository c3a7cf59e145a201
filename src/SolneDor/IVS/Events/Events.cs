using SolneDor.IVS;
using System.Xml.Serialization;

namespace SolneDor.IVS.Events
{
    /// <summary>
    /// Data class for VideoSourceArchiveStart events.
    /// </summary>
    public class VideoSourceArchiveStartArgs : CameraEventArgs
    {
        /// <summary>
        /// This field contains the name of the camera (not case-sensitive) for which an archive is replayed.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// This field contains the name of the SolneDor user who started the video source archive.
        /// If this user name doesn't exist in the configuration, the field name is 'internal', but there was no camera configured for the user like 'repeat yesterday'.
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// This field contains the name of the Active Directory / Windows user who started the video source archive.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>
        /// This field contains the time when the archive replay was started as seen by the recorder. This time is in milliseconds since 1970-01-01T00:00:00.000
        /// You may use the function TimeUtils.LongToDateTime(long) to convert those millisecond values to a System.DateTime object.
        /// </summary>
        public long MediaTime;

        /// <summary>
        /// Creates an object from type VideoSourceArchiveStartArgs.
        /// </summary>
        public VideoSourceArchiveStartArgs() { 
            // The parameterless constructor is the one XmlSerializer uses, so the event type is
            // set here rather than by the base; deserialized fields overwrite other members
            // afterwards.
            Type = EventType.ArchivePlay;
        }

        /// <summary>
        /// Creates a VideoSourceArchiveStartArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public VideoSourceArchiveStartArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ArchivePlay, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for VideoSourceArchiveStop events.
    /// </summary>
    public class VideoSourceArchiveStopArgs : CameraEventArgs
    {
        /// <summary>
        /// This field contains the name of the camera (not case-sensitive) for which an archive is replayed.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// This field contains the name of the SolneDor user who started the video source archive.
        /// If this user name doesn't exist in the configuration, the field name is 'internal', but there was no camera configured for the user like 'repeat yesterday'.
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// This field contains the name of the Active Directory / Windows user who started the video source archive.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>
        /// This field contains the name of the client's computer.
        /// In most cases this will be "localhost" as the only SolneDor way to transfer archives is handled in the same computer.
        /// If a client wants to copy the archive, the system logs this user.
        /// </summary>
        public string ComputerName;

        /// <summary>
        /// This field contains the time when the archive replay was started as seen by the recorder. This time is in milliseconds since 1970-01-01T00:00:00.000
        /// You may use the function TimeUtils.LongToDateTime(long) to convert those millisecond values to a System.DateTime object.
        /// </summary>
        public long MediaTime;

        /// <summary>
        /// Creates an object from type VideoSourceArchiveStopArgs.
        /// </summary>
        public VideoSourceArchiveStopArgs()
        {
            // Both constructors of this class agree on ArchiveStop.
            Type = EventType.ArchiveStop;
        }

        /// <summary>
        /// Creates a VideoSourceArchiveStopArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public VideoSourceArchiveStopArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ArchiveStop, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for VideoSourceUserExportSingle events.
    /// </summary>
    public class VideoSourceUserExportSingleArgs : CameraEventArgs
    {
        /// <summary>
        /// This field contains the name of the camera (not case-sensitive) for which a single shot is delivered.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// This field contains the name of the SolneDor user who started the video source  single shot.
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// This field contains the name of the Active Directory / Windows user who started the video source  single shot.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>
        /// This field contains the the time when the video source  single shot was started as seen by the recorder. This time is in milliseconds since 1970-01-01T00:00:00.000
        /// You may use the function TimeUtils.LongToDateTime(long) to convert those millisecond values to a System.DateTime object.
        /// </summary>
        public long MediaTime;

        /// <summary>
        /// This field contain the path and file name of the target file.
        /// </summary>
        public string ExportTarget;

        /// <summary>
        /// Creates an object from type VideoSourceUserExportSingleArgs.
        /// </summary>
        public VideoSourceUserExportSingleArgs() {
            // Both constructors of this class agree on ImageExportUserSingle.
            Type = EventType.ImageExportUserSingle;
        }

        /// <summary>
        /// Creates a VideoSourceUserExportSingleArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public VideoSourceUserExportSingleArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ImageExportUserSingle, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for VideoSourceUserExportSequence events.
    /// </summary>
    public class VideoSourceUserExportSequenceArgs : CameraEventArgs
    {
        /// <summary>
        /// This field contains the name of the camera (not case-sensitive) for which a single shot is delivered.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// This field contains the name of the SolneDor user who started the video source  single shot.
        /// </summary>
        public string SolneDorUser;

        /// <summary>
        /// This field contains the name of the Active Directory / Windows user who started the video source  single shot.
        /// </summary>
        [XmlElement("AD")]
        public string ActiveDirectoryUser;

        /// <summary>
        /// This field contains the media time stamp of the first frame in the sequence.
        /// </summary>
        public long MediaTimeStart;

        /// <summary>
        /// This field contains the media time stamp of the last frame in the sequence.
        /// </summary>
        public long MediaTimeStop;

        /// <summary>
        /// This field contain the path and file name of the target file.
        /// </summary>
        public string ExportTarget;

        /// <summary>
        /// Creates an object from type VideoSourceUserExportSequenceArgs.
        /// </summary>
        public VideoSourceUserExportSequenceArgs() {
            // Both constructors of this class agree on ImageExportUserSequence.
            Type = EventType.ImageExportUserSequence;
         }

        /// <summary>
        /// Creates a VideoSourceUserExportSequenceArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public VideoSourceUserExportSequenceArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ImageExportUserSequence, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for VideoSourceAutomatedExport events.
    /// </summary>
    public class VideoSourceAutomatedExportArgs : CameraEventArgs
    {
        /// <summary>
        /// This field contains the name of the camera (not case-sensitive) of the exported video sequence.
        /// </summary>
        public string VideoSourceName;

        /// <summary>
        /// This field contains the media time stamp of the first exported frame. 
        /// </summary>
        public long MediaTimeStart;

        /// <summary>
        /// This field contains the media time stamp of the last exported frame. 
        /// </summary>
        public long MediaTimeStop;

        /// <summary>
        /// This field contain the path and file name of the target file.
        /// </summary>
        public string ExportTarget;

        /// <summary>
        /// Creates an object from type VideoSourceAutomatedExportArgs.
        /// </summary>
        public VideoSourceAutomatedExportArgs() {
            // Both constructors of this class agree on MDBAutomatedExport.
            Type = EventType.MDBAutomatedExport;
        }

        /// <summary>
        /// Creates a VideoSourceAutomatedExportArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public VideoSourceAutomatedExportArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBAutomatedExport, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for LPRDataChanged event.
    /// </summary>
    public class LPRDataChangedArgs : ClientEventArgs
    {
        /// <summary>
        /// Indicates a change of the header infomation within the LPR data
        /// Should lead to reload of <see cref="SolneDor.IVS.IProxyCore.LPRGetVisitHeaders(long, System.Collections.Generic.List{SolneDor.IVS.KeyValues.KeyValue}, System.Threading.CancellationToken) "/> result
        /// </summary>
        public const int CHANGE_GENERIC_HEADERS = 10;

        /// <summary>
        /// Indicates a change of the order the generic columns should be sorted
        /// Should lead to reload of <see cref="SolneDor.IVS.IProxyCore.LPRGetOrderedHeaders(System.Threading.CancellationToken) "/> result
        /// </summary>
        public const int CHANGE_GENERIC_CONFIGURATION = 20;

        /// <summary>
        /// Indicates a change of the master data table
        /// Should lead to reload of <see cref="SolneDor.IVS.IProxyCore.LPRLoadMasterDataField(long, System.Collections.Generic.List{SolneDor.IVS.KeyValues.KeyValue}, System.Threading.CancellationToken) "/> result
        /// </summary>
        public const int CHANGE_MASTER_DATA = 30;

        /// <summary>
        /// Identifies kind of changes within the LPR data
        /// </summary>
        public int ChangeDefinition = -1;

        /// <summary>
        /// Creates an object from type LPRDataChangedArgs.
        /// </summary>
        public LPRDataChangedArgs()
        {
            // ChangeDefinition stays -1 here until deserialization or the caller sets it, so
            // ToString reports "Unknown" for a fresh instance.
            Type = EventType.LPRDataChanged;
        }

        /// <summary>
        /// Creates a LPRDataChangedArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public LPRDataChangedArgs(long id) :
            base(id, EventType.LPRDataChanged, CHANGE_GENERIC_HEADERS, -1, System.DateTime.Now)
        {
        }

        /// <summary>
        /// Creates a human readable text representation of the instance
        /// </summary>
        /// <returns>text representation of the instance</returns>
        public override string ToString()
        {
            // Any ChangeDefinition outside the three constants, including the default -1, falls
            // through the switch and keeps this text.
            var changes = "Unknown";

            switch (ChangeDefinition)
            {
                case CHANGE_GENERIC_HEADERS:
                    changes = "Generic Headers";
                    break;

                case CHANGE_GENERIC_CONFIGURATION:
                    changes = "Generic Configuration";
                    break;

                case CHANGE_MASTER_DATA:
                    changes = "Master data";
                    break;
            }

            // Example: a LPRDataChangedArgs with ChangeDefinition 20 prints "LPRDataChangedArgs
            // for Generic Configuration".
            return string.Format("{0} for {1}", GetType().Name, changes);
        }
    }

    /// <summary>
    /// Data class for recording start events
    /// </summary>
    public class RecordingStartArgs : CameraEventArgs
    {
        /// <summary>
        /// Creates an object from type RecordingStartArgs.
        /// </summary>
        public RecordingStartArgs()
        {
            // Recording start and stop carry no extra fields; the event type alone tells them
            // apart.
            Type = EventType.RecordingStart;
        }

        /// <summary>
        /// Creates a RecordingStartArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public RecordingStartArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.RecordingStart, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for recording stop events
    /// </summary>
    public class RecordingStopArgs : CameraEventArgs
    {
        /// <summary>
        /// Creates an object from type RecordingStopArgs.
        /// </summary>
        public RecordingStopArgs()
        {
            Type = EventType.RecordingStop;
        }

        /// <summary>
        /// Creates a RecordingStopArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public RecordingStopArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.RecordingStop, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for alarm recording start events
    /// </summary>
    public class AlarmRecordingStartArgs : CameraEventArgs
    {
        /// <summary>
        /// Creates an object from type AlarmRecordingStartArgs.
        /// </summary>
        public AlarmRecordingStartArgs()
        {
            Type = EventType.AlarmRecordingStart;
        }

        /// <summary>
        /// Creates a AlarmRecordingStartArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AlarmRecordingStartArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.AlarmRecordingStart, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for alarm recording stop events
    /// </summary>
    public class AlarmRecordingStopArgs : CameraEventArgs
    {
        /// <summary>
        /// Creates an object from type AlarmRecordingStopArgs.
        /// </summary>
        public AlarmRecordingStopArgs()
        {
            Type = EventType.AlarmRecordingStop;
        }

        /// <summary>
        /// Creates a AlarmRecordingStopArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AlarmRecordingStopArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.AlarmRecordingStop, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for event start events from third-party systems.
    /// </summary>
    public class ThirdPartyEventArgs : IVSEventArgs
    {
        // Hint: Some fields are inherited by base classes and not explicitly described here.

        /// <summary>
        /// This field is no longer in use and may be NULL.
        /// </summary>
        public long AlarmScenarioID = -1;

        /// <summary>
        /// Creates an object from type ThirdPartyEventArgs.
        /// </summary>
        public ThirdPartyEventArgs()
        {
            // Without the full-argument constructor, AlarmScenarioID stays -1 after construction.
            Type = EventType.ThirdParty;
        }

        /// <summary>
        /// Creates a ThirdPartyEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public ThirdPartyEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ThirdParty, (long)EntityID.ThirdParty, cid, time)
        {
            // The sid argument does not reach the base as source ID; the base always gets
            // EntityID.ThirdParty (51) and sid is kept here instead.
            AlarmScenarioID = sid;
        }
    }

    /// <summary>
    /// Data class for event stop events from third-party systems.
    /// </summary>
    public class ThirdPartyStopEventArgs : IVSEventArgs
    {
        // Hint: Some fields are inherited by base classes and not explicitly described here.

        /// <summary>
        /// This field is no longer in use and may be NULL.
        /// </summary>
        public long AlarmScenarioID = -1;

        /// <summary>
        /// Creates an object from type ThirdPartyStopEventArgs.
        /// </summary>
        public ThirdPartyStopEventArgs()
        {
            // Same layout as ThirdPartyEventArgs; only the event type differs.
            Type = EventType.ThirdPartyStop;
        }

        /// <summary>
        /// Creates a ThirdPartyStopEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public ThirdPartyStopEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ThirdPartyStop, (long)EntityID.ThirdParty, cid, time)
        {
            // As with the start event, sid lands in AlarmScenarioID and the base source is fixed
            // to EntityID.ThirdParty.
            AlarmScenarioID = sid;
        }
    }

    /// <summary>
    /// Data class for SystemLicenceChangedSucceeded events.
    /// </summary>
    public class LicenseChangedSucceededEventArgs : SystemEventArgs
    {
        // Hint: Some fields are inherited by base classes and not explicitly described here.

        /// <summary>
        /// Creates an object from type LicenseChangedSucceededEventArgs.
        /// </summary>
        public LicenseChangedSucceededEventArgs()
        {
            // System events of this kind carry only the inherited fields; the type set here is
            // their only distinguishing data.
            Type = EventType.LicenceChangedSucceeded;
        }

        /// <summary>
        /// Creates a LicenseChangedSucceededEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public LicenseChangedSucceededEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.LicenceChangedSucceeded, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for SystemLicenceChangedFailed events.
    /// </summary>
    public class LicenseChangedFailedEventArgs : SystemEventArgs
    {
        // Hint: Some fields are inherited by base classes and not explicitly described here.
        
        /// <summary>
        /// Creates an object from type LicenseChangedFailedEventArgs.
        /// </summary>
        public LicenseChangedFailedEventArgs()
        {
            Type = EventType.LicenceChangedFailed;
        }

        /// <summary>
        /// Creates a LicenseChangedFailedEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public LicenseChangedFailedEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.LicenceChangedFailed, sid, cid, time)
        {
        }
    }

    /// <summary>
    /// Data class for SystemDBLoadWarning events.
    /// </summary>
    public class DBLoadWarningEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type DBLoadWarningEventArgs.
        /// </summary>
        public DBLoadWarningEventArgs()
        {
            Type = EventType.DBLoadWarning;
        }

        /// <summary>
        /// Creates a DBLoadWarningEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public DBLoadWarningEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.DBLoadWarning, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemDBLoadEmergencyShutdown events.
    /// </summary>
    public class DBLoadEmergencyShutdownEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type DBLoadEmergencyShutdownEventArgs.
        /// </summary>
        public DBLoadEmergencyShutdownEventArgs()
        {
            Type = EventType.DBLoadEmergencyShutdown;
        }

        /// <summary>
        /// Creates a DBLoadEmergencyShutdownEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public DBLoadEmergencyShutdownEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.DBLoadEmergencyShutdown, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemDBCyclicBackupFailed events.
    /// </summary>
    public class DBCyclicBackupFailedEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type DBCyclicBackupFailedEventArgs.
        /// </summary>
        public DBCyclicBackupFailedEventArgs()
        {
            Type = EventType.DBCyclicBackupFailed;
        }

        /// <summary>
        /// Creates a DBCyclicBackupFailedEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public DBCyclicBackupFailedEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.DBCyclicBackupFailed, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemREInvalidStatus events.
    /// </summary>
    public class REInvalidStatusEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type REInvalidStatusEventArgs.
        /// </summary>
        public REInvalidStatusEventArgs()
        {
            Type = EventType.REInvalidStatus;
        }

        /// <summary>
        /// Creates a REInvalidStatusEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public REInvalidStatusEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.REInvalidStatus, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemMDBStorageOverflow events.
    /// </summary>
    public class MDBStorageOverflowEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type MDBStorageOverflowEventArgs.
        /// </summary>
        public MDBStorageOverflowEventArgs()
        {
            Type = EventType.MDBStorageOverflow;
        }

        /// <summary>
        /// Creates a MDBStorageOverflowEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public MDBStorageOverflowEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBStorageOverflow, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemMDBCannotMountZone events.
    /// </summary>
    public class MDBCannotMountZoneEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type MDBCannotMountZoneEventArgs.
        /// </summary>
        public MDBCannotMountZoneEventArgs()
        {
            Type = EventType.MDBCannotMountZone;
        }

        /// <summary>
        /// Creates a MDBCannotMountZoneEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public MDBCannotMountZoneEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBCannotMountZone, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemMDBNoMoreZoneSpace events.
    /// </summary>
    public class MDBNoMoreZoneSpaceEventArgs : SystemEventArgs
    {
        #region Members

        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type MDBNoMoreZoneSpaceEventArgs.
        /// </summary>
        public MDBNoMoreZoneSpaceEventArgs()
        {
            Type = EventType.MDBNoMoreZoneSpace;
        }

        /// <summary>
        /// Creates a MDBNoMoreZoneSpaceEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public MDBNoMoreZoneSpaceEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBNoMoreZoneSpace, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemMDBCannotStartMDS events.
    /// </summary>
    public class MDBCannotStartMDSEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type MDBCannotStartMDSEventArgs.
        /// </summary>
        public MDBCannotStartMDSEventArgs()
        {
            Type = EventType.MDBCannotStartMDS;
        }

        /// <summary>
        /// Creates a MDBCannotStartMDSEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public MDBCannotStartMDSEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBCannotStartMDS, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemMDBWriteAccessDelayed events.
    /// </summary>
    public class MDBWriteAccessDelayedArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type MDBWriteAccessDelayedArgs.
        /// </summary>
        public MDBWriteAccessDelayedArgs()
        {
            Type = EventType.MDBWriteAccessDelayed;
        }

        /// <summary>
        /// Creates a MDBWriteAccessDelayedArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public MDBWriteAccessDelayedArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.MDBWriteAccessDelayed, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemRegistrationFailed events.
    /// </summary>
    public class RegistrationFailedEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type RegistrationFailedEventArgs.
        /// </summary>
        public RegistrationFailedEventArgs()
        {
            Type = EventType.RegistrationFailed;
        }

        /// <summary>
        /// Creates a RegistrationFailedEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public RegistrationFailedEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.RegistrationFailed, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemTooManyThreads events.
    /// </summary>
    public class TooManyThreadsEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type TooManyThreadsEventArgs.
        /// </summary>
        public TooManyThreadsEventArgs()
        {
            Type = EventType.TooManyThreads;
        }

        /// <summary>
        /// Creates a TooManyThreadsEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public TooManyThreadsEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.TooManyThreads, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemServerTimeChanged events.
    /// </summary>
    public class ServerTimeChangedEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type ServerTimeChangedEventArgs.
        /// </summary>
        public ServerTimeChangedEventArgs()
        {
            Type = EventType.ServerTimeChanged;
        }

        /// <summary>
        /// Creates a ServerTimeChangedEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public ServerTimeChangedEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.ServerTimeChanged, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemCMCannotStart events.
    /// </summary>
    public class CMCannotStartEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type CMCannotStartEventArgs.
        /// </summary>
        public CMCannotStartEventArgs()
        {
            Type = EventType.CMCannotStart;
        }

        /// <summary>
        /// Creates a CMCannotStartEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public CMCannotStartEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.CMCannotStart, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemCMCannotCreateDevice events.
    /// </summary>
    public class CMCannotCreateDeviceEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type CMCannotCreateDeviceEventArgs.
        /// </summary>
        public CMCannotCreateDeviceEventArgs()
        {
            Type = EventType.CMCannotCreateDevice;
        }

        /// <summary>
        /// Creates a CMCannotCreateDeviceEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public CMCannotCreateDeviceEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.CMCannotCreateDevice, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemCMVideoSourceNotAvailable events.
    /// </summary>
    public class CMVideoSourceNotAvailableEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type CMVideoSourceNotAvailableEventArgs.
        /// </summary>
        public CMVideoSourceNotAvailableEventArgs()
        {
            Type = EventType.CMVideoSourceNotAvailable;
        }

        /// <summary>
        /// Creates a CMVideoSourceNotAvailableEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public CMVideoSourceNotAvailableEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.CMVideoSourceNotAvailable, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for SystemWatchdogDied events.
    /// </summary>
    /// <remarks>
    /// This event is meant to indicate a server system error or failure.
    /// Upon occurence of this event the IVS Suite is in an undefined state. 
    /// </remarks>
    public class WatchdogDiedEventArgs : SystemEventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates an object from type WatchdogDiedEventArgs.
        /// </summary>
        public WatchdogDiedEventArgs()
        {
            Type = EventType.WatchdogDied;
        }

        /// <summary>
        /// Creates a WatchdogDiedEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public WatchdogDiedEventArgs(long id, long sid, long cid, System.DateTime time) :
            base(id, EventType.WatchdogDied, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for Logging events.
    /// </summary>
    public class LoggingEventArgs : SystemEventArgs
    {
        #region Members

        /// <summary>
        /// This field contains a numeric code identifying the actual reason for opening the event. 
        /// </summary>
        /* Hint: * Some fields are inherited by base classes and not explicitly described here.*/
        [XmlIgnore]
        public long CauseEventType
        {
            get
            {
                // Read-only view onto the inherited CauseID, excluded from XML so the value is
                // serialized only once through the base.
                return CauseID;
            }
        }

        /// <summary>
        /// This field contains the mail subject as a Base-64 encoded UTF-8 string.
        /// </summary>
        [XmlElement("S")]
        public string EmailSubjectBase64;

        /// <summary>
        /// This field contains the mail subject as a readable Unicode string.
        /// </summary>
        [XmlIgnore]
        public string EmailSubject
        {
            get
            {
                string subject = string.Empty;

                try
                {
                    // A null EmailSubjectBase64 makes FromBase64String throw, which lands in the
                    // catch and returns null.
                    subject = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(EmailSubjectBase64));
                }
                catch (System.Exception ex)
                {
                    _log.Warn("[HighLevelMailEventArgs.get_EmailSubject] EmailSubjectBase64 = " + EmailSubjectBase64, ex);
                    // On any decoding failure the raw stored text is returned unchanged, so a
                    // subject that was never Base-64 encoded still shows.
                    subject = EmailSubjectBase64;
                }

                return subject;
            }
            set
            {
                // Setting null throws from GetBytes before the field changes; an empty string
                // stores an empty Base-64 value.
                EmailSubjectBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
            }
        }

        /// <summary>
        /// This field contains the mail body as a Base-64 encoded UTF-8 string.
        /// </summary>
        [XmlElement("B")]
        public string EmailBodyBase64;

        /// <summary>
        /// This field contains the mail body as a readable Unicode string.
        /// </summary>
        [XmlIgnore]
        public string EmailBody
        {
            get
            {
                string decodedString = string.Empty;

                try
                {
                    // Same fallback rule as EmailSubject: undecodable or null input yields the raw
                    // field.
                    decodedString = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(EmailBodyBase64));
                }
                catch (System.Exception ex)
                {
                    // The log text here names the subject getter even though the body is being
                    // decoded.
                    _log.Warn("[HighLevelMailEventArgs.get_EmailSubject] EmailSubjectBase64 = " + EmailBodyBase64, ex);
                    decodedString = EmailBodyBase64;
                }

                return decodedString;
            }
            set
            {
                // Example: setting "Hi" stores "SGk=".
                EmailBodyBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
            }
        }

        /// <summary>
        /// This field contains a number which identifies the source of the alarm, which caused the logging. It is used for flood protection.
        /// </summary>
        [XmlElement("I")]
        public long SourceIDForFloodProtection;

        /// <summary>
        /// Short element names keep the serialized XML compact; renaming any of them changes the
        /// wire format.
        /// </summary>
        [XmlElement("EC")]
        public int ErrorNumber;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type LoggingEventArgs.
        /// </summary>
        public LoggingEventArgs()
        {
            Type = EventType.Logging;
        }

        /// <summary>
        /// Creates a LoggingEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public LoggingEventArgs(long id, long sourceID, long causeID, System.DateTime time) :
            base(id, EventType.Logging, sourceID, causeID, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// Data class for HighLevelMail events.
    /// </summary>
    public class HighLevelMailEventArgs : SystemEventArgs
    {
        #region Members

        /// <summary>
        /// This field contains the mail subject as a Base-64 encoded UTF-8 string.
        /// </summary>
        [XmlElement("S")]
        public string EmailSubjectBase64;

        /// <summary>
        /// This field contains the mail subject as a readable Unicode string.
        /// </summary>
        [XmlIgnore]
        public string EmailSubject
        {
            get
            {
                string subject = string.Empty;

                try
                {
                    // Decoding mirrors LoggingEventArgs: UTF-8 over Base-64, with the raw field
                    // returned on any exception.
                    subject = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(EmailSubjectBase64));
                }
                catch (System.Exception ex)
                {
                    _log.Warn("[HighLevelMailEventArgs.get_EmailSubject] EmailSubjectBase64 = " + EmailSubjectBase64, ex);
                    // Falls back to the stored text, so callers never see an exception from this
                    // getter.
                    subject = EmailSubjectBase64;
                }

                return subject;
            }
            set
            {
                EmailSubjectBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
            }
        }

        /// <summary>
        /// This field contains the mail body as a Base-64 encoded UTF-8 string.
        /// </summary>
        [XmlElement("B")]
        public string EmailBodyBase64;

        /// <summary>
        /// This field contains the mail body as a readable Unicode string.
        /// </summary>
        [XmlIgnore]
        public string EmailBody
        {
            get
            {
                string decodedString = string.Empty;

                try
                {
                    // A null or malformed body falls back to the raw stored value instead of
                    // throwing.
                    decodedString = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(EmailBodyBase64));
                }
                catch (System.Exception ex)
                {
                    _log.Warn("[HighLevelMailEventArgs.get_EmailSubject] EmailSubjectBase64 = " + EmailBodyBase64, ex);
                    decodedString = EmailBodyBase64;
                }

                return decodedString;
            }
            set
            {
                // The setter is the only path that encodes; assigning EmailBodyBase64 directly
                // bypasses encoding.
                EmailBodyBase64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
            }
        }

        /// <summary>
        /// This field contains a list of email receivers.
        /// </summary>
        [XmlElement("RS")]
        public ReciverList Receivers;

        /// <summary>
        /// This field contains a list of email attachments.
        /// </summary>
        [XmlElement("AS")]
        public AttachmentList Attachments;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an object from type HighLevelMailEventArgs.
        /// </summary>
        public HighLevelMailEventArgs()
        {
            Type = EventType.HighLevelMail;
        }

        /// <summary>
        /// Creates a HighLevelMailEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public HighLevelMailEventArgs(long id, long sourceID, long causeID, System.DateTime time) :
            base(id, EventType.HighLevelMail, sourceID, causeID, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains a list of email receivers.
    /// </summary>
    public class ReciverList
    {
        /// <summary>
        /// This field contains a list of email receivers.
        /// </summary>
        [XmlElement("R")]
        public System.Collections.Generic.List<string> Receivers;

        #region Constructors

        /// <summary>
        /// Creates an object from type ReciverList.
        /// </summary>
        public ReciverList()
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains a list of email attachments.
    /// </summary>
    public class AttachmentList
    {
        /// <summary>
        /// This field contains a list of email attachments.
        /// </summary>
        [XmlElement("A")]
        public System.Collections.Generic.List<string> Attachment;

        #region Constructors

        /// <summary>
        /// Creates an object from type AttachmentList.
        /// </summary>
        public AttachmentList()
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains a string to allow better serialisation.
    /// </summary>
    public class ReceiverString
    {
        /// <summary>
        /// This class contains a string input.
        /// </summary>
        [XmlElement("R")]
        public string receiver;

        /// <summary>
        /// Creates an object from type ReceiverString.
        /// </summary>
        public ReceiverString()
        {
        }

        /// <summary>
        /// Creates an object from type ReceiverString.
        /// </summary>
        public ReceiverString(string s)
        {
            // Wraps one string so it serializes as its own "R" element.
            receiver = s;
        }
    }

    /// <summary>
    /// This class contains a string to allow better serialisation.
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// This class contains a string input.
        /// </summary>
        [XmlElement("A")]
        public string attachment;

        /// <summary>
        /// Creates an object from type Attachment.
        /// </summary>
        public Attachment()
        {
        }

        /// <summary>
        /// Creates an object from type Attachment.
        /// </summary>
        public Attachment(string s)
        {
            // Wraps one string so it serializes as its own "A" element.
            attachment = s;
        }
    }

    /// <summary>
    /// This class contains all informarion about audio tags
    /// </summary>
    public class AudioEventArgs : IVSEventArgs
    {
        #region Members

        /// <summary>
        /// This field contains the caller.
        /// </summary>
        public string Caller;

        /// <summary>
        /// This field contains the callee.
        /// </summary>
        public string Callee;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioEventArgs()
        {
            // Subclasses overwrite this type in their own parameterless constructors, since the
            // base constructor runs first.
            Type = EventType.Audio;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains all informarion about audio tags
    /// </summary>
    public class AudioSessionStartEventArgs : AudioEventArgs
    {
        #region Members



        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioSessionStartEventArgs()
        {
            // The full-argument constructors of the audio subclasses take the event type from the
            // caller and do not force their own.
            Type = EventType.AudioSessionStart;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioSessionStartEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains all informarion about audio tags
    /// </summary>
    public class AudioSessionEndEventArgs : AudioEventArgs
    {
        #region Members



        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioSessionEndEventArgs()
        {
            Type = EventType.AudioSessionEnd;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioSessionEndEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains all informarion about audio tags
    /// </summary>
    public class AudioTalkStartEventArgs : AudioEventArgs
    {
        #region Members



        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioTalkStartEventArgs()
        {
            Type = EventType.AudioTalkStart;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioTalkStartEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains all informarion about audio tags
    /// </summary>
    public class AudioTalkEndEventArgs : AudioEventArgs
    {
        #region Members

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioTalkEndEventArgs()
        {
            Type = EventType.AudioTalkEnd;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioTalkEndEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }

    /// <summary>
    /// This class contains all informarion about audio notifications
    /// </summary>
    public class AudioNotifyEventArgs : AudioEventArgs
    {
        #region Members

        /// <summary>
        /// This field contains the starting point of the tag in sound source time.
        /// </summary>
        public long StartTime;

        /// <summary>
        /// This field contains the end point of the tag in sound source time.
        /// </summary>
        public long StopTime;

        /// <summary>
        /// This field contains the call name which is belonging to
        /// this tag.
        /// If there is no such call name (for example a call is finished and the
        /// call mark did not set a new call name) this field will be -1.
        /// </summary>
        public string Call;



        #endregion

        #region Constructors

        /// <summary>
        /// Constructor, which is used for XML deserialization.
        /// </summary>
        public AudioNotifyEventArgs()
        {
            // Call is a string; the -1 named in its description would be the text "-1", not a
            // number.
            Type = EventType.AudioNotify;
        }

        /// <summary>
        /// Creates a AudioEventArgs object adapted for SolneDor's use and excluded from SolneDor's convention of interface descriptions.
        /// </summary>
        public AudioNotifyEventArgs(long id, EventType type, long sid, long cid, System.DateTime time) :
            base(id, type, sid, cid, time)
        {
        }

        #endregion
    }
}
