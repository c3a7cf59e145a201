using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Layers;
using SolneDor.IVS.PTZ;
using System.Drawing;
using SolneDor.IVS.Cameras;
using System.Collections;

namespace SolneDor.SDK
{
  using SolneDor.IVS.Utils;

  public static class Constants
  {
    /// <summary>
    /// File name only, with no directory; where it is resolved depends on the caller's working
    /// path.
    /// </summary>
    public const string CONF_FILE_NAME = "SolneDor.Embedded.conf.xml";
    /// <summary>
    /// These values are what the streamingProtocol parameter of Init expects; they are plain ints
    /// rather than an enum, so other numbers are not rejected by the compiler.
    /// </summary>
    public const int STREAMING_PROTOCOL_TCP = 0;
    public const int STREAMING_PROTOCOL_UDP = 1;
    /// <summary>
    /// The default streaming protocol is an alias of the UDP value, so changing
    /// STREAMING_PROTOCOL_UDP also changes the default.
    /// </summary>
    public const int DEFAULT_STREAMING_PROTOCOL = STREAMING_PROTOCOL_UDP;
    /// <summary>
    /// Default for the streamingPort parameter of Init; it is independent of the server port passed
    /// alongside it.
    /// </summary>
    public const int DEFAULT_STREAMING_PORT = 60017;
  }

  /// <summary>
  /// Overlay drawn over a thumbnail returned by GetImage.
  /// </summary>
  public enum ImageOverlay
  {
    None,
    Error,
    Disabled,
  };

  public interface IVideoManagement
  {


    /***** init ******/

    void SetLogLevel(int logLevel);

    Error Init(string host, int port, string user, string pass,
                string pass2, bool useActiveDirectory,
                string profile, int streamingProtocol, int streamingPort,
                bool useNewArchive);

    Error Init(string host, int port, string user, string pass,
                string pass2, bool useActiveDirectory,
                string profile, int streamingProtocol, int streamingPort,
                bool useNewArchive, bool useNatMapping);

    /// <summary>
    /// This overload returns its result through a byte array, and the Init(byte[]) overload takes a
    /// byte array, so callers can pass the array from one to the other.
    /// </summary>
    Error Init(string host, int port, string user, string pass,
                string pass2, bool useActiveDirectory,
                string profile, int streamingProtocol, int streamingPort,
                bool useNewArchive, out Byte[] data);

    Error Init(byte[] data);

    void Dispose();

    /// <summary>
    /// Adds a further installation beside the one set up by Init; the Guid returned here is the key
    /// for every installationID overload and for CloseConnection.
    /// </summary>
    Error AddConnection(string host, int port, string user, string pass,
              string pass2, bool useActiveDirectory, string profile, out Guid installationID);

    void CloseConnection(Guid installationID);

    List<Guid> GetInstallationIDs();

    string GetShortInstallationName(Guid installationID);

    string GetLongInstallationName(Guid installationID);

    bool UseCustomResources { get; set; }

    bool UseColoredBorders { get; set; }

    bool DisableAutomaticLayerSelection { get; set; }

    /***** general functions *******/

    /**
         * @param tree the tree from which the entity is retrieved
         */
    Error GetEntities(TreeType tree, long id, out IEntity result);
    /// <summary>
    /// Most queries come in pairs: one taking only an entity id and one qualified by
    /// installationID. The id-only forms carry no installation, so with several connections the id
    /// alone does not say which installation it belongs to.
    /// </summary>
    Error GetEntities(TreeType tree, Guid installationID, long id, out IEntity result);

    /** get the whole Usertree */
    IEntity GetUserTree();

    /** get the whole Usertree for a given installationID */
    IEntity GetUserTree(Guid installationID);

    /** get the whole Admintree */
    IEntity GetAdminTree();

    /** get the whole Admintree for a given installationID */
    IEntity GetAdminTree(Guid installationID);

    /** retrieves a list of IEntity items 
        * @param entityIDs a list of entity IDs which to search
         */
    IEntity[] GetEntityList(long[] entityIDs);
    IEntity[] GetEntityList(Guid installationID, long[] entityIDs);

    /** check whether one entity type is a subtype of another */
    bool IsSubType(EntityType super, EntityType sub);

    bool HasRight(long entityID, RightType type);
    bool HasRight(Guid installationID, long entityID, RightType type);

    /** get entity of swapped type when not contained in requested tree 
        * e.g for a given button, which is only available in 
        * the admin tree, get the corresponding video source in 
        * user tree.
        */
    Error GetCorrespondingEntity(long inputID, out long outputID);
    Error GetCorrespondingEntity(Guid installationID, long inputID, out long outputID);

    Error CheckPTZ(long inputID, out bool canPTZ);
    Error CheckPTZ(Guid installationID, long inputID, out bool canPTZ);

    /** 
        * @brief Queries the system for a thumbnail for a given media id
        *
        * @param mediaID specifies the id of the image inside the system
        * @param size the desired thumbnail size
        */
    System.Drawing.Image GetImage(long mediaID, int size, ImageOverlay overlay);

    System.Drawing.Image GetImage(Guid installationID, long mediaID, int size, ImageOverlay overlay);

    #region Alarms

    /// <summary>
    /// Start time, duration and recording id are passed by ref, so the values passed in may be
    /// replaced on return.
    /// </summary>
    Error MarkAsAlarm(Guid installationID, long videoSourceID, ref DateTime startTime, ref TimeSpan duration, ref long recordingID);

    /// <summary>
    /// The pre-alarm and post-alarm ranges are spans around the trigger; the recording id comes
    /// back through the ref argument.
    /// </summary>
    Error StartAlarmRecording(Guid installationID, long videoSourceID, TimeSpan preAlarmRange, TimeSpan postAlarmRange, ref long recordingID);

    Error GetAlarmRecordings(Guid installationID, long videoSourceID, out IEnumerable<IRecording> recordings);

    Error GetAlarmRecordings(Guid installationID, long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out IEnumerable<IRecording> recordings);

    /// <summary>
    /// maxResultCount caps how many events are returned for the time window.
    /// </summary>
    Error QueryAlarms(IEnumerable<long> alarmScenarioIDs, string searchString, DateTime minTimestamp, DateTime maxTimestamp, int maxResultCount,
        out IEnumerable<AlarmTriggeredArgs> events);

    Error QueryAlarms(Guid installationID, IEnumerable<long> alarmScenarioIDs, string searchString, DateTime minTimestamp, DateTime maxTimestamp, int maxResultCount,
        out IEnumerable<AlarmTriggeredArgs> events);

    #region Statistics

    Error GetContentFrameStatistic(long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out ContentFrameStatistic statistic);

    Error GetContentFrameStatistic(Guid installationID, long videoSourceID, DateTime minTimestamp, DateTime maxTimestamp, out ContentFrameStatistic statistic);

    #endregion

    #region triggers

    Error TriggerAction(long id);
    Error TriggerAction(Guid installationID, long id);
    Error TriggerAlarm(long id);
    Error TriggerAlarm(Guid installationID, long id);
    Error TriggerEndAlarm(long id);
    Error TriggerEndAlarm(Guid installationID, long id);
    /// <summary>
    /// Both the event id and the alarm id are needed to name the alarm to stop.
    /// </summary>
    Error StopAlarm(long eventID, long alarmID);
    Error StopAlarm(Guid installationID, long eventID, long alarmID);

    void StartAlarmHandling();

    #endregion

    #endregion

    Error GetLiveCamera(long id, out ILayer layer);
    Error GetLiveCamera(Guid installationID, long id, out ILayer layer);

    /// <summary>
    /// These properties hold only an entity id; SetSelectedLiveCamera and GetSelectedLiveCamera
    /// also carry the installation.
    /// </summary>
    long SelectedLiveCameraID { get; set; }
    /** @brief Selects a live camera for subsequent calls to Get_Live_Camera. */
    void SetSelectedLiveCamera(Guid installationID, long entityId);
    void GetSelectedLiveCamera(out Guid installationID, out long entityId);

    Error GetPTZControl(out Control c);
    Error GetPTZApi(out IPTZApi ptzApi);
    /** Remove current PTZApi instance. */
    void DisposePTZApi();

    Error GetButtonControl(out Control c);

    Error GetArchiveCamera(long id, out ILayer layer);
    Error GetArchiveCamera(Guid installationID, long id, out ILayer layer);
    /// <summary>
    /// Opens one recording of a video source rather than the source's archive as a whole.
    /// </summary>
    Error GetArchiveCamera(Guid installationID, long videoSourceID, long recordingID, out ILayer layer);

    /// <summary>
    /// As with live cameras, the property holds only the id, while the Set and Get methods pair it
    /// with an installation.
    /// </summary>
    long SelectedArchiveCameraID { get; set; }
    /** Selects an Archive Camera for subsequent calls to Get_Archive_Camera. */
    void SetSelectedArchiveCamera(Guid installationID, long entityId);
    void GetSelectedArchiveCamera(out Guid installationID, out long entityId);

    Error GetArchiveControl(out Control c);
    Error GetArchiveApi(out IArchiveApi archiveApi);

    /** Remove current ArchiveApi instance. */
    void DisposeArchiveApi();

    event EventHandler Disconnected;

    /// <summary>
    /// This event is raised whenever a new installation was added.
    /// </summary>
    event Action<Guid> InstallationAdded;

    /// <summary>
    /// This event is raised whenever an installation was removed.
    /// </summary>
    event Action<Guid> InstallationRemoved;

    event IVSEventHandler IVSEvent;

    /// <summary>
    /// Takes the control given as the main form for the library.
    /// </summary>
    void SetMainForm(Control ctrl);

    ISingleImageArchiveHandler CreateISingleImageArchiveHandler();
  }
}
