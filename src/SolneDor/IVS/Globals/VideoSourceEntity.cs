/*
 * Holds the full configuration of one video source entity: streaming and display settings, PTZ
 * options, actions for inactivity, network failure and stream start and stop, recording and export
 * settings, privacy masks, camera tour and multistreaming profiles. The base streaming profile is
 * not stored as an object. BaseProfileStandard and BaseProfileAlarm assemble a VideoProfile from
 * the standard or alarm recording plus shared base-profile fields, and write it back the same way.
 * Privacy masks form a list ordered by time; checkList validates it before each of the three
 * lookups on a non-empty list. Copying goes through the Entity createCopy/doCopy pair, which
 * copies most nested setting objects through their own Copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using log4net;


namespace SolneDor.IVS.Globals
{
  [Serializable]
  public class VideoSourceEntity : Entity
  {
    #region Members

    private const string _class = "VideoSourceEntity";

    /// <summary>
    /// the number of the connected camera, starts at 1
    /// a value of 0 means not connected
    /// </summary>
    public int ServerEntryNr = 1;
    /// <summary>
    /// The number of the camera on the videoserver;
    /// usuallay a value between 0 and channelcount -1
    /// </summary>
    public int VideoSourceID;
    public long ExternalPTZID;
    public long ExternalPTZBackReference;
    /// <summary>
    /// Replaced by a Copy in doCopy, so a copied source gets its own feature set.
    /// </summary>
    public VsFeatures Features = new VsFeatures();
    public string StreamingMode = "";

    /// <summary>
    /// use different mode on demand and recording (sent to client)
    /// </summary>
    public string DisplayMode = "";
    public RenderModeType RenderMode;
    public bool UseTitle = false;
    public string Title = "";
    public bool TimeDateEnabled = false;
    //Values: 0.0, 90.0, 180.0, 270.0 (-90.0)
    public bool RotateImage = false;
    public int Color = 50000;
    /// <summary>
    /// Backing value for ImageRotation, which reads it together with the RotateImage flag.
    /// </summary>
    private int _imageRotation = 0;
    public bool SwitchArrowButtons = false;

    public PTZModeType PTZMode;
    public bool AutoFocus = false;
    public bool AutoIris = false;
    public bool EnableVideoloss = true;
    public bool EnableTampering = true;
    public VsInactivityAction InactivityAction = new VsInactivityAction();
    public VsNetworkFailureAction NetworkFailureAction = new VsNetworkFailureAction();
    public VsStartAction VideoStreamingStartAction = new VsStartAction();
    public VsStopAction VideoStreamingStopAction = new VsStopAction();
    /// <summary>
    /// Serialized under the element name FtpExport rather than under the field name.
    /// </summary>
    [XmlElement("FtpExport")]
    public AlarmExportVideo AlarmExportVideo = new AlarmExportVideo();
    public AlarmExportImageSequece AlarmExportImageSequece = new AlarmExportImageSequece();
    public bool PTZEnabled = true;
    public bool PresetPositionsEnabled = true;


    public long MultiMediaDBID;
    public VsMulticast Multicast = new VsMulticast();
    public VsStandardRecording StandardRecording = new VsStandardRecording();
    public VsAlarmRecording AlarmRecording = new VsAlarmRecording();
    public DataAging DataAging = new DataAging();

    public bool UseTimeShiftBuffer = false;
    public int TimeshiftVideoBufferSize = 0; // seconds, 0: use as big as possible
    public bool AudioEnabled = false;
    /// <summary>
    /// Read only through MultiStreamingEnabled.
    /// </summary>
    private bool _multistreamingEnabled = false;

    #region multistreaming
    public List<VideoProfile> VideoProfiles = new List<VideoProfile>();
    public bool MultiStreamingEnabled
    {
      // Reports true as soon as VideoProfiles has an entry, so setting false has no visible effect
      // while profiles exist.
      get { return (VideoProfiles != null && VideoProfiles.Count > 0) || _multistreamingEnabled; }
      set { _multistreamingEnabled = value; }
    }
    private bool _baseProfileAudioEnabled = false;
    private bool _baseProfileAudioSet = false;
    public bool BaseProfileAudioEnabled
    {
      // Until the setter has run, base-profile audio follows AudioEnabled. After the first set it
      // is kept separately and no longer follows it.
      get { return _baseProfileAudioSet ? _baseProfileAudioEnabled : AudioEnabled; }
      set { _baseProfileAudioSet = true; _baseProfileAudioEnabled = value; }
    }

    /// <summary>
    /// These base-profile fields are read and written by BaseProfileStandard and BaseProfileAlarm.
    /// </summary>
    public List<int> BaseProfileClassifications = new List<int>();

    public bool BaseProfileIsStandardProfile = true;

    public bool BaseProfileFetchPermanently = false;
    public Transmission BaseProfileTransmission = new Transmission(TransmissionType.Unknown);
    #endregion multistreaming

    // restores previous field values OR creates standard configuration
    // this is called whenever the Multistreaming checkbox changes
    // (or on camera configuration finished)
    // -> does not affect this class itself before calling setter
    [XmlIgnore]
    public VideoProfile BaseProfileStandard
    {
      get
      {
        // Builds a new profile on each call. Classifications is copied into a new list, so editing
        // the returned list doesn't change the entity.
        return new VideoProfile
        {
          AudioEnabled = this.BaseProfileAudioEnabled,
          BandWidth = this.StandardRecording.BandWidth,
          Classifications = new List<int>(this.BaseProfileClassifications),
          Compression = this.StandardRecording.Compression,
          DisplayMode = this.DisplayMode,
          FetchPermanently = this.BaseProfileFetchPermanently,
          Framerate = this.StandardRecording.Framerate,
          IFrameDistance = this.StandardRecording.IFrameDistance,
          ImageSize = this.StandardRecording.ImageSize,
          IsStandardProfile = this.BaseProfileIsStandardProfile,
          Name = Constants.GetString("VideoProfile.BaseProfileName"),
          StreamingMode = this.StreamingMode,
          Transmission = this.BaseProfileTransmission,
          BandwidthControl = this.StandardRecording.BandwidthControl,
          GenericRTSPUrl = this.GenericRTSPUrl
        };
      }
      set
      {
        // Writes every field back, so value and its Classifications must not be null. Audio,
        // classifications, display and streaming mode, fetch, the standard flag and transmission
        // are shared with BaseProfileAlarm, so setting one base profile changes those values in
        // the other.
        this.BaseProfileAudioEnabled = value.AudioEnabled;
        this.StandardRecording.BandWidth = value.BandWidth;
        this.BaseProfileClassifications = new List<int>(value.Classifications);
        this.StandardRecording.Compression = value.Compression;
        this.DisplayMode = value.DisplayMode;
        this.BaseProfileFetchPermanently = value.FetchPermanently;
        this.StandardRecording.Framerate = value.Framerate;
        this.StandardRecording.IFrameDistance = value.IFrameDistance;
        this.StandardRecording.ImageSize = value.ImageSize;
        this.BaseProfileIsStandardProfile = value.IsStandardProfile;
        this.StreamingMode = value.StreamingMode;
        this.BaseProfileTransmission = value.Transmission;
        this.StandardRecording.BandwidthControl = value.BandwidthControl;
        // GenericRTSPUrl travels only with the standard base profile; BaseProfileAlarm neither
        // returns nor sets it.
        this.GenericRTSPUrl = value.GenericRTSPUrl;
      }
    }

    [XmlIgnore]
    public VideoProfile BaseProfileAlarm
    {
      get
      {
        // Same as BaseProfileStandard, except that frame rate, compression, bandwidth, bandwidth
        // control, I-frame distance and image size come from AlarmRecording.
        return new VideoProfile
        {
          AudioEnabled = this.BaseProfileAudioEnabled,
          BandWidth = this.AlarmRecording.BandWidth,
          BandwidthControl = this.AlarmRecording.BandwidthControl,
          Classifications = new List<int>(this.BaseProfileClassifications),
          Compression = this.AlarmRecording.Compression,
          DisplayMode = this.DisplayMode,
          FetchPermanently = this.BaseProfileFetchPermanently,
          Framerate = this.AlarmRecording.Framerate,
          IFrameDistance = this.AlarmRecording.IFrameDistance,
          ImageSize = this.AlarmRecording.ImageSize,
          IsStandardProfile = this.BaseProfileIsStandardProfile,
          Name = Constants.GetString("VideoProfile.BaseProfileName"),
          StreamingMode = this.StreamingMode,
          Transmission = this.BaseProfileTransmission
        };
      }
      set
      {
        this.BaseProfileAudioEnabled = value.AudioEnabled;
        this.AlarmRecording.BandWidth = value.BandWidth;
        this.AlarmRecording.BandwidthControl = value.BandwidthControl;
        this.BaseProfileClassifications = new List<int>(value.Classifications);
        this.AlarmRecording.Compression = value.Compression;
        this.DisplayMode = value.DisplayMode;
        this.BaseProfileFetchPermanently = value.FetchPermanently;
        this.AlarmRecording.Framerate = value.Framerate;
        this.AlarmRecording.IFrameDistance = value.IFrameDistance;
        this.AlarmRecording.ImageSize = value.ImageSize;
        this.BaseProfileIsStandardProfile = value.IsStandardProfile;
        this.StreamingMode = value.StreamingMode;
        this.BaseProfileTransmission = value.Transmission;
      }
    }


    private List<VsCPA_ReferenceImage> _referenceImages = new List<VsCPA_ReferenceImage>();
    /// <summary>
    /// unused 
    /// </summary>
    [Obsolete]
    public List<VsCPA_ReferenceImage> ReferenceImages
    {
      get { return _referenceImages; }
      set { _referenceImages = value; }
    }

    public long PrivacyTimeToRecover = 0;

    private List<VsPrivacyMask> _privacyMasks = new List<VsPrivacyMask>();
    public List<VsPrivacyMask> PrivacyMasks
    {
      get { return _privacyMasks; }
      set
      {
        // Keeps the list object it receives and sorts it in place by ValidFrom, so the caller's
        // list is reordered too.
        _privacyMasks = value;
				_privacyMasks.Sort(new Comparison<VsPrivacyMask>(comnpareVsPrivacyMasks));
      }
    }

    /// <summary>
    /// Check whether the current list of masks is valid. Must not have holes or overlaps
    /// and lead from time 0 to max
    /// </summary>
    /// <returns></returns>
    private bool checkList()
    {
      string loMethodName = "[" + getName() + ".checkList]";

      if (_log.IsDebugEnabled)
        _log.DebugFormat("{0} {1} PrivacyMasks", loMethodName, _privacyMasks.Count);

      if (_privacyMasks.Count == 0)
        return true;

			// Sorting first lets the checks below rely on ValidFrom order.
			_privacyMasks.Sort(new Comparison<VsPrivacyMask>(comnpareVsPrivacyMasks));

      if (_privacyMasks[0].ValidFrom != 0)
      {
        _log.WarnFormat("{0} First Mask is not valid from 0 : {1}", loMethodName, _privacyMasks[0]);
        return false;
      }

      if (!TimeUtils.IsMaxTime(_privacyMasks[_privacyMasks.Count - 1].ValidTill))
      {
        _log.WarnFormat("{0} Last Mask is not valid till max time : {1}, index {2}", loMethodName, _privacyMasks[_privacyMasks.Count - 1], _privacyMasks.Count - 1);
        return false;
      }

      for (int i = 1; i < _privacyMasks.Count; i++)
      {
        // Neighbours must meet exactly. With masks 0..99 and 100..max the check passes. With 0..99
        // and 101..max there is a gap, and with 0..99 and 99..max they overlap; both of these
        // fail.
        if (_privacyMasks[i - 1].ValidTill + 1 != _privacyMasks[i].ValidFrom)
        {
          _log.WarnFormat("{0} Mask {1} : {2}", loMethodName, i - 1, _privacyMasks[i - 1]);
          _log.WarnFormat("{0} Mask {1} : {2}", loMethodName, i, _privacyMasks[i]);
          return false;
        }
      }

      if (_log.IsDebugEnabled)
        _log.DebugFormat("{0} PrivacyMask list is valid", loMethodName);

      return true;
    }

    /// <summary>
    /// Retrtieve the newest privacy mask ; creates a new one if none exist
    /// </summary>
    /// <returns></returns>
    public VsPrivacyMask GetNewestPrivacyMask()
    {
      // On an empty list a fresh mask is returned but not added to the list; the caller stores it
      // through PrivacyMasks if it should be kept.
      if (_privacyMasks.Count == 0)
        return new VsPrivacyMask();

      // Null signals an invalid list, as opposed to an empty one.
      if (!checkList())
        return null;

      int loIndexRes = -1;
      VsPrivacyMask loMaskRes = null;
      // find index the mask with the highest validtill value : the newest mask
			for (int i = _privacyMasks.Count - 1; i >= 0; i--)
      {
        // Scans from the end for the first mask whose ValidTill is the max time.
        if (TimeUtils.IsMaxTime(_privacyMasks[i].ValidTill))
        {
					loIndexRes = i;
					loMaskRes = _privacyMasks[i];
          break;
        }
      }

      // If the found mask isn't the last entry, it is moved to the end of the list.
      if (loIndexRes < _privacyMasks.Count - 1)
      {
				_privacyMasks.Remove(loMaskRes);
				_privacyMasks.Add(loMaskRes);
      }

      return loMaskRes;
    }

    /// <summary>
    /// Retrtieve the mask valid a given time ; creates a new one if none exist
    /// </summary>
    /// <returns></returns>
    public VsPrivacyMask GetPrivacyMask(long time)
    {
      // An empty list yields a fresh mask that is not stored in the list.
      if (_privacyMasks.Count == 0)
        return new VsPrivacyMask();

      if (!checkList())
        return null;

      VsPrivacyMask loMaskRes = null;
      // find the mask valid at the given time
			for (int i = _privacyMasks.Count - 1; i >= 0; i--)
      {
        // Both bounds are inclusive: with masks 0..99 and 100..max, time 99 gives the first mask
        // and time 100 gives the second.
        if (_privacyMasks[i].ValidFrom <= time && _privacyMasks[i].ValidTill >= time)
        {
					loMaskRes = _privacyMasks[i];
          break;
        }
      }

      // Null when no mask covers the time, e.g. a negative time, or when the list failed
      // checkList.
      return loMaskRes;
    }

    /// <summary>
    /// return true if at least one mask is enabled
    /// </summary>
    /// <returns></returns>
    public bool HasEnabledPrivacyMask()
    {
      if (_privacyMasks.Count == 0)
        return false;

      // An invalid list counts as having no enabled mask, even if some of its masks are enabled.
      if (!checkList())
        return false;

      foreach (VsPrivacyMask privacyMask in PrivacyMasks)
      {
        if (privacyMask.Enabled)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Orders by ValidFrom ascending, with null masks first. Equal ValidFrom values compare as 0,
    /// and List.Sort is not stable, so such masks may change order.
    /// </summary>
    private int comnpareVsPrivacyMasks(VsPrivacyMask mask1, VsPrivacyMask mask2)
    {
      if (mask1 == null && mask2 == null)
      {
        return 0;
      }
      else if (mask1 == null)
      {
        return -1;
      }
      else if (mask2 == null)
      {
        return 1;
      }
      else
      {
        if (mask1.ValidFrom > mask2.ValidFrom)
        {
          return 1;
        }
        else if (mask1.ValidFrom < mask2.ValidFrom)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }
    }

    /// <summary>
    /// Items are serialized as CameraTourPosition elements. doCopy recreates each position for the
    /// copy.
    /// </summary>
    [XmlElement(typeof(CameraTourPosition))]
    public ArrayList CameraTour = new ArrayList();

    public bool CameraTourEnabled = false;
    public long ExportTimeRangeID = -1111;
    public VsGateway Gateway = new VsGateway();
    public VideoSourceArchive Archive = new VideoSourceArchive();
    public VsCropping Cropping = new VsCropping();

    public long VCamOriginalEntityID = -1;
    public VsDewarping Dewarping = new VsDewarping(false, DewarpingType.None, DewarpingOrientation.None);

    public int UsedPictureArea = 100000;
    public long PTZSensitivityValue = 100;  //(0..100)  

    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    #endregion Members

    public string GenericRTSPUrl = "";

    public string MobileCamUID = "";

    public bool DirtyFlagOverride = false;

    protected override string getName()
    {
      // Used as the prefix of log messages, e.g. "VideoSourceEntity<Cam1/5>".
      return "VideoSourceEntity<" + Name + "/" + ID + ">";
    }

    /// <summary>
    /// Starts with ID -1, name "VideoSource", type VideoSource and media ID 54.
    /// </summary>
    public VideoSourceEntity()
      : base(-1, "VideoSource", EntityType.VideoSource, 54)
    {
    }


    public int ImageRotation
    {
      // Data with RotateImage set and no stored rotation reads as 180000; otherwise the stored
      // value is returned. Setting 180000 turns RotateImage on and any other value turns it off,
      // so setting 90000 gives RotateImage false and a reading of 90000.
      get { return this.RotateImage && this._imageRotation == 0 ? 180000 : this._imageRotation; }
      set 
      { 
        this._imageRotation = value;
        this.RotateImage = value == 180000;
      }
    }

    #region Copy methods
    
    protected override IEntity createCopy()
    {
      string loMethodName = "[" + getName() + ".createCopy]";
      // Only creates the empty instance; doCopy fills it in.
      return new VideoSourceEntity();
    }
    
    protected override void doCopy(ref IEntity copy)
    {
      string loMethodName = "[" + getName() + ".doCopy]";

      if (copy is VideoSourceEntity)
      {
        VideoSourceEntity lvCopy = (VideoSourceEntity)copy;
        lvCopy.Enabled = this.Enabled;
        lvCopy.ServerEntryNr = this.ServerEntryNr;
        lvCopy.VideoSourceID = this.VideoSourceID;
        lvCopy.Version = this.Version;
        lvCopy.Features = this.Features.Copy;
        lvCopy.StreamingMode = this.StreamingMode;
        lvCopy.DisplayMode = this.DisplayMode;
        lvCopy.RenderMode = this.RenderMode;
        lvCopy.UseTitle = this.UseTitle;
        lvCopy.Title = this.Title;
        lvCopy.TimeDateEnabled = this.TimeDateEnabled;
        lvCopy.Color = this.Color;
        // Goes through the property, so the copy's RotateImage is derived from the returned value.
        // A source with RotateImage true and no stored rotation yields a copy that stores 180000
        // and has RotateImage true.
        lvCopy.ImageRotation = this.ImageRotation;
        lvCopy.SwitchArrowButtons = this.SwitchArrowButtons;
        lvCopy.PTZMode = this.PTZMode;
        // Cropping is copied so the copy owns a separate object.
        lvCopy.Cropping = this.Cropping.Copy;
        lvCopy.VCamOriginalEntityID = this.VCamOriginalEntityID;
        // These casts rely on each Copy returning the source object's own type.
        lvCopy.InactivityAction = (VsInactivityAction)this.InactivityAction.Copy;
				lvCopy.NetworkFailureAction = (VsNetworkFailureAction)this.NetworkFailureAction.Copy;
        lvCopy.VideoStreamingStartAction = (VsStartAction)this.VideoStreamingStartAction.Copy;
        lvCopy.VideoStreamingStopAction = (VsStopAction)this.VideoStreamingStopAction.Copy;
        // Export settings are copied field by field into the copy's own AlarmExportVideo and
        // AlarmExportImageSequece objects rather than replaced.
        lvCopy.AlarmExportVideo.UseReducedFramerate = this.AlarmExportVideo.UseReducedFramerate;
        lvCopy.AlarmExportVideo.Framerate = this.AlarmExportVideo.Framerate;
        lvCopy.AlarmExportVideo.Height = this.AlarmExportVideo.Height;
        lvCopy.AlarmExportVideo.Width = this.AlarmExportVideo.Width;
        lvCopy.AlarmExportVideo.MaximumDuration = this.AlarmExportVideo.MaximumDuration;
        lvCopy.AlarmExportVideo.ShowTextOverlay = this.AlarmExportVideo.ShowTextOverlay;
        lvCopy.AlarmExportImageSequece.CreateZipFile = this.AlarmExportImageSequece.CreateZipFile;
        lvCopy.AlarmExportImageSequece.UseReducedFramerate = this.AlarmExportImageSequece.UseReducedFramerate;
        lvCopy.AlarmExportImageSequece.Framerate = this.AlarmExportImageSequece.Framerate;
        lvCopy.AlarmExportImageSequece.Height = this.AlarmExportImageSequece.Height;
        lvCopy.AlarmExportImageSequece.Width = this.AlarmExportImageSequece.Width;
        lvCopy.AlarmExportImageSequece.MaximumDuration = this.AlarmExportImageSequece.MaximumDuration;
        lvCopy.AlarmExportImageSequece.ShowTextOverlay = this.AlarmExportImageSequece.ShowTextOverlay;
        lvCopy.PTZEnabled = this.PTZEnabled;
        lvCopy.PresetPositionsEnabled = this.PresetPositionsEnabled;
        lvCopy.AutoFocus = this.AutoFocus;
        lvCopy.AutoIris = this.AutoIris;
        lvCopy.MultiMediaDBID = this.MultiMediaDBID;
				lvCopy.Multicast = this.Multicast.Copy;
				// These casts require the recording subclasses to return their own type from Copy.
				lvCopy.StandardRecording = (VsStandardRecording)this.StandardRecording.Copy;
				lvCopy.AlarmRecording = (VsAlarmRecording)this.AlarmRecording.Copy;
        lvCopy.AudioEnabled = this.AudioEnabled;
        lvCopy.ExportTimeRangeID = this.ExportTimeRangeID;
        lvCopy.Gateway = this.Gateway.Copy;
        lvCopy.Archive = this.Archive.Copy;
        // A new list that holds the same mask objects; the PrivacyMasks setter also sorts it.
        lvCopy.PrivacyMasks = new List<VsPrivacyMask>(this.PrivacyMasks);
        lvCopy.CameraTourEnabled = this.CameraTourEnabled;
        lvCopy.PTZSensitivityValue = this.PTZSensitivityValue;

        // Tour positions are rebuilt one by one and appended to the copy's list, which starts
        // empty from its field initializer.
        foreach (CameraTourPosition camTourPos in this.CameraTour)
        {
          lvCopy.CameraTour.Add(new CameraTourPosition(camTourPos.PositionID, camTourPos.Time, camTourPos.Speed));
        }
      }

      // Base fields are copied last, and are copied even when the target isn't a
      // VideoSourceEntity.
      base.doCopy(ref copy);
    }
    #endregion Copy methods 


    #region Is...

    /// <summary>
    /// Determines wether this entity is affected by an update of the entity with given ID
    /// </summary>
    /// <param name="entityID">the ID of the updated entity</param>
    /// <returns>true if affected</returns>
    public override bool IsAffectedBy(long entityID)
    {
      string loMethodName = "[" + getName() + ".IsAffectedBy]";
      
		  if (_log.IsDebugEnabled)
		    _log.Debug(loMethodName + " " + entityID);

		  // No field of this class is compared with the ID; only the base check applies.
		  if (base.IsAffectedBy(entityID))
		    return true;

		  if (_log.IsDebugEnabled)
		    _log.Debug(loMethodName + " return false");

		  return false;
    }

    #endregion Is...
  }
}
