/*
 * Setting types for cameras: recording variants, descriptions of streaming, resolution and capture
 * mode capability, data aging and alarm export options, mobile camera online status, and small
 * copyable option blocks. Each copyable block has a Copy getter that calls createCopy for a blank
 * object and doCopy to move the field values into it. The recording subclasses override both
 * methods and chain to the base doCopy. The capability definitions cannot be changed after
 * construction, and list inputs are wrapped in ReadOnlyCollection. CameraResolution and
 * Transmission define value equality, and STREAMING_MODE maps mode strings to display labels.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using SolneDor.IVS.Utils;
using SolneDor.IVS;

using log4net;

namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VsStandardRecording : VsRecording
  {
    public long TimeRangeID = -1111;
    /// <summary>
    /// Written as repeated long elements, because the ArrayList itself is untyped.
    /// </summary>
    [XmlElement(typeof (long))]
    public System.Collections.ArrayList PreconditionIDs = new System.Collections.ArrayList();

    protected override VsRecording createCopy()
    {
      return new VsStandardRecording();
    }

    /// <summary>
    /// Appends each precondition id to the copy's list. The copy comes from createCopy with an
    /// empty list, so the result matches the source.
    /// </summary>
    protected override void doCopy(ref VsRecording copy)
    {
      if (copy is VsStandardRecording)
      {
        VsStandardRecording sr = (VsStandardRecording) copy;
        sr.TimeRangeID = TimeRangeID;
        foreach (long id in PreconditionIDs)
        {
          sr.PreconditionIDs.Add(id);
        }
      }
      base.doCopy(ref copy);
    }
  }

  [Serializable]
  public class VsAlarmRecording : VsRecording
  {
    public int PreAlarmTime;
    public int PostEventTime = 100000;
    public bool    UseTimeshift;

    protected override VsRecording createCopy()
    {
      return new VsAlarmRecording();
    }

    protected override void doCopy(ref VsRecording copy)
    {
      if (copy is VsAlarmRecording)
      {
        VsAlarmRecording ar = (VsAlarmRecording)copy;
        ar.PreAlarmTime = PreAlarmTime;
        ar.PostEventTime = PostEventTime;
        ar.UseTimeshift = UseTimeshift;
      }
      base.doCopy(ref copy);
    }
  }

  /// <summary>
  /// Capability description for one streaming mode; every field is readonly, and the Hide… flags
  /// stay false unless a longer constructor sets them.
  /// </summary>
  public class StreamingModesDefinition
  {
    public readonly bool HideFPSField = false;
    public readonly bool HideIFrameField = false;
    public readonly bool HideKompressionField = false;
    public readonly bool HideBandwithField = false;
    public readonly IList<TransmissionType> SupportedTransmissionTypes;
    public readonly string StreamingMode;
    public readonly int MaxFpsOnMaxRes;
    public readonly int MaxNumberOfCodecStreams;

    /// <summary>
    /// The transmission type list is stored as given, not copied, so later changes the caller makes
    /// to that list show through this definition.
    /// </summary>
    public StreamingModesDefinition(System.Collections.Generic.List<TransmissionType> SupportedTransmissionTypes, string StreamingMode, int maxFpsOnMaxRes, int maxNumberOfCodecStreams)
    {
      this.StreamingMode = StreamingMode;
      this.SupportedTransmissionTypes = SupportedTransmissionTypes;
      this.MaxFpsOnMaxRes = maxFpsOnMaxRes;
      this.MaxNumberOfCodecStreams = maxNumberOfCodecStreams;
    }

    public StreamingModesDefinition(System.Collections.Generic.List<TransmissionType> SupportedTransmissionTypes, string StreamingMode, int maxFpsOnMaxRes, int maxNumberOfCodecStreams, bool hideFPSField)
    {
      this.StreamingMode = StreamingMode;
      this.SupportedTransmissionTypes = SupportedTransmissionTypes;
      this.MaxFpsOnMaxRes = maxFpsOnMaxRes;
      this.MaxNumberOfCodecStreams = maxNumberOfCodecStreams;
      this.HideFPSField = hideFPSField;
    }

    public StreamingModesDefinition(System.Collections.Generic.List<TransmissionType> SupportedTransmissionTypes, string StreamingMode, int maxFpsOnMaxRes, int maxNumberOfCodecStreams, bool hideFPSField, bool hideIFrameField, bool hideKompressionField, bool hideBandwithField)
    {
      this.StreamingMode = StreamingMode;
      this.SupportedTransmissionTypes = SupportedTransmissionTypes;
      this.MaxFpsOnMaxRes = maxFpsOnMaxRes;
      this.MaxNumberOfCodecStreams = maxNumberOfCodecStreams;
      this.HideFPSField = hideFPSField;
      this.HideIFrameField = hideIFrameField;
      this.HideKompressionField = hideKompressionField;
      this.HideBandwithField = hideBandwithField;
    }
  }

  public class CameraResolutionDefinition
  {
    public readonly IList<string> UnsupportedStreamingModes;
    public readonly IList<string> UnsupportedCaptureModes;
    public readonly CameraResolution CameraResolution;

    /// <summary>
    /// Chains to the core constructor with a resolution built from the four values; capture modes
    /// end up empty.
    /// </summary>
    public CameraResolutionDefinition(System.Collections.Generic.List<string> unsupportedStreamingModes, string resolution, string displayResolution, int width, int height) :
      this(unsupportedStreamingModes, new CameraResolution(resolution, displayResolution, width, height))
    { }

    /// <summary>
    /// The core constructor first sets capture modes to an empty list; this body then replaces it
    /// with the caller's list, or with a fresh empty list for null.
    /// </summary>
    public CameraResolutionDefinition(System.Collections.Generic.List<string> unsupportedStreamingModes, System.Collections.Generic.List<string> unsupportedCaptureModes, string resolution, string displayResolution, int width, int height) :
      this(unsupportedStreamingModes, new CameraResolution(resolution, displayResolution, width, height))
    {
      if(unsupportedCaptureModes != null)
        this.UnsupportedCaptureModes = new ReadOnlyCollection<string>(unsupportedCaptureModes);
      else
        this.UnsupportedCaptureModes = new ReadOnlyCollection<string>(new List<string>());
    }

    /// <summary>
    /// Null lists become empty read-only lists, so readers can enumerate without null checks.
    /// ReadOnlyCollection wraps the list passed in, so later edits to that list are still visible.
    /// </summary>
    public CameraResolutionDefinition(System.Collections.Generic.List<string> unsupportedStreamingModes, CameraResolution cameraResolution)
    {
      this.CameraResolution = cameraResolution;
      if (unsupportedStreamingModes != null)
        this.UnsupportedStreamingModes = new ReadOnlyCollection<string>(unsupportedStreamingModes);
      else
        this.UnsupportedStreamingModes = new ReadOnlyCollection<string>(new List<string>());

      this.UnsupportedCaptureModes = new ReadOnlyCollection<string>(new List<string>());
    }
  }


  /// <summary>
  /// Capture mode variant of a resolution with alternative FPS limits; only RebootRequired can be
  /// changed after construction.
  /// </summary>
  public class CaptureModeResolution
  {
    public bool RebootRequired = false;
    public readonly int AlternativeMaxFPSJPEG;
    public readonly int AlternativeMaxFPSonMaxResJPEG;
    public readonly int AlternativeMaxFPSMPEG4;
    public readonly int AlternativeMaxFPSonMaxResMPEG4;
    public readonly CameraResolution CameraResolution;
    public readonly string ModeSuffix;

    public CaptureModeResolution(CameraResolution cameraResolution, string ModeSuffix, bool rebootRequired, int alternativeMaxFPSJPEG, int alternativeMaxFPSonMaxResJPEG, int alternativeMaxFPSMPEG4, int alternativeMaxFPSonMaxResMPEG4)
    {
      this.ModeSuffix = ModeSuffix;
      this.CameraResolution = cameraResolution;

      this.RebootRequired = rebootRequired;
      this.AlternativeMaxFPSJPEG = alternativeMaxFPSJPEG;
      this.AlternativeMaxFPSonMaxResJPEG = alternativeMaxFPSonMaxResJPEG;
      this.AlternativeMaxFPSMPEG4 = alternativeMaxFPSMPEG4;
      this.AlternativeMaxFPSonMaxResMPEG4 = alternativeMaxFPSonMaxResMPEG4;
    }

    /// <summary>
    /// Appends the suffix to the display text, e.g. "1280x960" and " (wide)" give "1280x960
    /// (wide)".
    /// </summary>
    public override string ToString()
    {
      return CameraResolution.DisplayResolution + ModeSuffix;
    }

  }

  [Serializable]
  public class CameraResolution : Object
  {
    private string resolution;
    private string displayResolution;

    public CameraResolution()
    {

    }

    public CameraResolution(string resolution, string displayResolution, int width, int height)
    {
      this.DisplayResolution = displayResolution;
      this.Resolution = resolution;
      this.Width = width;
      this.Height = height;
    }

    /// <summary>
    /// Builds the display text from the size, e.g. 640 and 480 give "640x480".
    /// </summary>
    public CameraResolution(int width, int height)
    {
      this.Resolution = resolution;
      this.DisplayResolution = width + "x" + height;
      this.Width = width;
      this.Height = height;
    }

    public string Resolution
    {
      get
      {
        return resolution;
      }
      set
      {
        resolution = value;
      }
    }

    /// <summary>
    /// If exactly one side has a null or empty Resolution, the XOR test returns false. If both have
    /// one, the strings must match as well as the size; otherwise only width and height are
    /// compared. For example, ("VGA", 640, 480) against (null, 640, 480) is false.
    /// </summary>
    public override bool Equals(object obj)
    {
      CameraResolution res = obj as CameraResolution;
      if (res == null)
        return false;

      if (string.IsNullOrEmpty(this.Resolution) ^ string.IsNullOrEmpty(res.Resolution))
        return false;

      if (!string.IsNullOrEmpty(this.Resolution))
        return this.Resolution.Equals(res.Resolution) && this.Height == res.Height && this.Width == res.Width;

      return this.Height == res.Height && this.Width == res.Width;
    }

    /// <summary>
    /// Uses width and height only, which agrees with Equals because equal objects always match in
    /// size. For example, 640 and 480 give 640 ^ 31457280 = 31457920.
    /// </summary>
    public override int GetHashCode()
    {
      return Width ^ (Height << 16);
    }

    /// <summary>
    /// Falls back to Resolution while no display text has been set.
    /// </summary>
    public string DisplayResolution
    {
      get
      {
        if (displayResolution == null)
          return resolution;
        else
          return displayResolution;
      }
      set
      {
        displayResolution = value;
      }
    }
    public override string ToString()
    {
      return DisplayResolution;
    }

    public int Width;
    public int Height;
  }

  public class DataAging
  {
    public bool StandardEnabled = false;
    public bool AlarmEnabled = false;
    public long Framerate = 1000;
    public long Threshold = 14;
  }

  public class AlarmExport
  {
    public bool ShowTextOverlay = false;
    public bool UseReducedFramerate = false;
    public long MaximumDuration = -1;
    public int Width = -1;
    public int Height = -1;
    public int Framerate = -1;
  }
  
  public class AlarmExportVideo : AlarmExport
  {
  
  }

  public class AlarmExportImageSequece : AlarmExport
  {
    public bool CreateZipFile = false;
  }

  [Serializable]
  public class MobileCamStatusEntity : Entity
  {
    private const string _class = "MobileCamStatusEntity";
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    protected override string getName()
    {
      return _class + "<" + Name + "/" + ID + ">";
    }
    /// <summary>
    /// IDs of cameras currently reported online; SetStatus keeps each ID at most once.
    /// </summary>
    public List<long> CamsOnline = new List<long>();
    public MobileCamStatusEntity()
    {
      _type = EntityType.MobileCamStatus;
    }
    /// <summary>
    /// Repeated calls are harmless: SetStatus(true, 5) twice leaves [5], and SetStatus(false, 5)
    /// then leaves [].
    /// </summary>
    public void SetStatus(bool online, long EntityID)
    {
      if (online)
      {
        if (!CamsOnline.Contains(EntityID))
          CamsOnline.Add(EntityID);
      }
      else
      {
        if (CamsOnline.Contains(EntityID))
          CamsOnline.Remove(EntityID);
      }
    }
    /// <summary>
    /// Online means present in the list, so an ID that was never reported counts as offline.
    /// </summary>
    public bool IsOnline(long EntityID)
    {
      if (CamsOnline.Contains(EntityID)) return true;
      return false;
    }
    public bool IsOffline(long EntityID)
    {
      return !IsOnline(EntityID);
    }
  }

  [Serializable]
  public class VsCropping
  {
    public bool Enabled;
    public int       CroppingRectangleX;
    public int       CroppingRectangleY;
    public int       CroppingRectangleWidth;
    public int       CroppingRectangleHeight;
    public  bool Use16to9 = false;
    public  bool Use4to3 = true;

    public VsCropping()
    {
    }

    /// <summary>
    /// Unlike the other option blocks, createCopy and doCopy are not virtual here; only the Copy
    /// getter can be overridden.
    /// </summary>
    protected VsCropping createCopy()
    {
      return new VsCropping();
    }

    /// <summary>
    /// A null target is ignored; otherwise the enabled flag, all four rectangle values and both
    /// aspect flags are copied.
    /// </summary>
    protected  void doCopy(ref VsCropping copy)
    {
      if (copy != null)
      {
        VsCropping vc = copy;
        vc.Enabled = Enabled;
        vc.CroppingRectangleY =   CroppingRectangleY;
        vc.CroppingRectangleX =   CroppingRectangleX;
        vc.CroppingRectangleWidth =   CroppingRectangleWidth;
        vc.CroppingRectangleHeight =   CroppingRectangleHeight;
        vc.Use16to9 = Use16to9;
        vc.Use4to3 = Use4to3;
      }
    }

    public virtual VsCropping Copy
    {
      get
      {
        VsCropping copy = createCopy();
        doCopy(ref copy);
        return copy;
      }
    }

  }

  [Serializable]
  public class VsGateway
  {
    public bool Enabled;
    public int Port;

    public VsGateway()
    {
    }
    /// <summary>
    /// createCopy and doCopy are virtual so a subclass can return its own type and copy extra
    /// fields. doCopy has no null check, so createCopy must return an object.
    /// </summary>
    protected virtual VsGateway createCopy()
    {
      return new VsGateway();
    }

    protected virtual void doCopy(ref VsGateway vsGateway)
    {
      vsGateway.Enabled = this.Enabled;
      vsGateway.Port = this.Port;
    }

    public virtual VsGateway Copy
    {
      get
      {
        VsGateway copy = createCopy();
        doCopy(ref copy);
        return copy;
      }
    }

  }
  [Serializable]
  public class VsMulticast
  {
    public bool Enabled;
    public string Address = string.Empty;
    public int Port;
    /// <summary>
    /// A multicast TTL of 1 keeps packets within the local network segment.
    /// </summary>
    public int TTL = 1;

    public VsMulticast()
    {
    }
    protected virtual VsMulticast createCopy()
    {
      return new VsMulticast();
    }

    protected virtual void doCopy(ref VsMulticast vsMulticast)
    {
      vsMulticast.Enabled = this.Enabled;
      vsMulticast.Address= this.Address;
      vsMulticast.Port = this.Port;
      vsMulticast.TTL = this.TTL;
    }

    public virtual VsMulticast Copy
    {
      get
      {
        VsMulticast copy = createCopy();
        doCopy(ref copy);
        return copy;
      }
    }
  }

  [Serializable]
  public class VideoSourceArchive
  {
    public bool IsArchive;
    public long OriginalID = -1;
    public EntityType OriginalType = EntityType.VideoSource;
    public EntityType OriginalVideoServerType = EntityType.VideoServer;

    public VideoSourceArchive()
    {

    }
    protected virtual VideoSourceArchive createCopy()
    {
      return new VideoSourceArchive();
    }

    /// <summary>
    /// Copies the archive flag and the original id and types, so a copy points at the same source
    /// entity.
    /// </summary>
    protected virtual void doCopy(ref VideoSourceArchive videoSourceArchive)
    {
      videoSourceArchive.IsArchive = this.IsArchive;
      videoSourceArchive.OriginalID = this.OriginalID;
      videoSourceArchive.OriginalType = this.OriginalType;
      videoSourceArchive.OriginalVideoServerType = this.OriginalVideoServerType;
    }

    public virtual VideoSourceArchive Copy
    {
      get
      {
        VideoSourceArchive copy = createCopy();
        doCopy(ref copy);
        return copy;
      }
    }

  }

  [Serializable]
  public class CameraTourPosition
  {
    public long PositionID;
    public long Time;
    public int Speed;

    public CameraTourPosition()
    {

    }

    public CameraTourPosition(long positionID, long time, int speed)
    {
      this.PositionID = positionID;
      this.Time = time;
      this.Speed = speed;
    }
  }

  /// <summary>
  /// Stores a transmission type as its int value; the ID is the only state, and Name and
  /// TransmissionType are both derived from it.
  /// </summary>
  [Serializable]
  public class Transmission
  {
    public int ID;

    public Transmission()
      : this(TransmissionType.Unknown)
    {
    }

    public Transmission(TransmissionType type)
    {
      this.ID = (int)type;
    }

    /// <summary>
    /// The empty setter lets XML deserialization accept a Name element while the value is always
    /// rebuilt from ID.
    /// </summary>
    public string Name
    {
      get
      {
        return Enum.GetName(typeof(TransmissionType), TransmissionType);
      }
      set
      { }
    }

    /// <summary>
    /// An int that is not a defined TransmissionType value maps to Unknown, so Name and ToString
    /// still return a valid name.
    /// </summary>
    public TransmissionType TransmissionType
    {
      get
      {
        if (Enum.IsDefined(typeof(TransmissionType), ID))
          return (TransmissionType)ID;
        else
          return TransmissionType.Unknown;
      }
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Hash and equality both use only ID, so two instances made from the same type are equal.
    /// </summary>
    public override int GetHashCode()
    {
      return ID;
    }

    public override bool Equals(object obj)
    {
      Transmission other = obj as Transmission;
      if (other == null)
        return false;
      return other.ID.Equals(this.ID);
    }
  }

  public class STREAMING_MODE
  {
    public const string MJPEG = "image/jpeg";
    public const string MXPEG = "video/mxpeg";
    public const string MPEG1 = "video/mpeg-1";
    public const string MPEG2 = "video/mpeg-2";
    public const string MPEG4 = "video/mpeg-4";
    public const string H264 = "video/H.264";
    public const string RTSP = "video/RTSP";
    
    /// <summary>
    /// Unknown mode strings and null both reach the default branch, which labels them the same as
    /// MJPEG.
    /// </summary>
    public static string GetStringToDisplay(string Streaming_Mode)
    {
      switch (Streaming_Mode)
      {
        case MJPEG:
          return "Motion JPEG";
        case H264:
          return "H.264";
        case MPEG1:
          return "MPEG1";
        case MPEG2:
          return "MPEG2";
        case MPEG4:
          return "MPEG4";       
        case MXPEG:
          return "MXPEG";
        case RTSP:
          return "Generic RTSP";
        default:
          return "Motion JPEG";
      }
    }
  }
}
