/*
 * Declares shared enums and delegates for the SolneDor.IVS.Globals namespace; apart from a few
 * existing doc comments, the content is numbers and signatures only. Several enums give explicit
 * values that are neither contiguous nor unique, so code that stores, compares or switches on them
 * depends on those exact numbers. Enums without explicit values take their numbers from
 * declaration order. The generic Action and Func delegates declared here take precedence over the
 * System ones for code inside this namespace.
 */
using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
  /// <summary>
  /// Video is 0, so a default-initialised field or a zeroed value selects video export.
  /// </summary>
  public enum AlarmSequenceExportFormat
  {
    /// <summary>
    /// Export as video (e.g. WMV file)
    /// </summary>
    Video = 0,

    /// <summary>
    /// Export as a ZIP-file containing single JPEG images
    /// </summary>
      SingleImageSequence = 1,
  }

  /// <summary>
  /// Backed by byte, so each value converts to a single byte; values run 0 to 9 without gaps.
  /// </summary>
  public enum AUDIO_FRAME_SUB_TYPE : byte
  {
    BYTES_ULAW_16 = 0,
    BYTES_ULAW_16_ZIP = 1,
    AVI_PCM_16 = 2,
    AVI_GSM_610 = 3,
    SUB_TYPE_MP3 = 4,
    SUB_TYPE_ALAW = 5,
    AUDIO_IDLE = 6,
    AUDIO_MORE = 7,
    AUDIO_DEFAULT_FORMAT = 8,
    AUDIO_RELOAD_RECORDING = 9
  }

  /// <summary>
  /// These generic delegates share the names of System.Action, and a simple name such as
  /// Action&lt;int, string&gt; written inside SolneDor.IVS.Globals resolves to this type before any
  /// using-imported one. They are distinct types, so an instance of one can't be assigned to a
  /// variable of the System delegate of the same arity, or back, without wrapping.
  /// </summary>
  public delegate void Action<T1, T2>(T1 obj1, T2 obj2);
  public delegate void Action<T1, T2, T3>(T1 obj1, T2 obj2, T3 obj3);
  public delegate void Action<T1, T2, T3, T4>(T1 obj1, T2 obj2, T3 obj3, T4 obj4);
  public delegate void Action<T1, T2, T3, T4, T5>(T1 obj1, T2 obj2, T3 obj3, T4 obj4, T5 obj5);
  public delegate void Action<T1, T2, T3, T4, T5, T6>(T1 obj1, T2 obj2, T3 obj3, T4 obj4, T5 obj5, T6 obj6);

  public enum AudioMode
  {
    None = 0,
    Mixed = 1,
    Pure = 2,
    Auto = 3,
    Intercom = 4
  }

  // Delegates alle in der einen File
  public delegate void AutoIncrementRequestEventHandler(object sender, int nr);

  /// <summary>
  /// Only Variable has an explicit value; Constant follows it and gets 1.
  /// </summary>
  public enum BandwidthControlMode : int
  {

    /// <summary>
    /// Constant quality in kbps during streaming
    /// </summary>
    Variable = 0,

    /// <summary>
    /// Variabale quality in kbit/s during streaming.
    /// </summary>
    Constant
  }

  /// <summary>
  /// Members start at 1, so default(BarcoScreenScrapingType), and any field never assigned, holds
  /// 0, which matches no named member.
  /// </summary>
  [Serializable]
  public enum BarcoScreenScrapingType : int
  {
    PRO = 1,
    VNC = 2,
    SCN = 3
  }

  /// <summary>
  /// Eindeutige Blob-IDs
  /// </summary>
  public enum BlobEntityRelationType : int
  {
    /// <summary>
    /// Es wird kein Bild weiter übergeben.
    /// </summary>
    GENERIC = 0,

    /// <summary>
    /// Es wird ein interface Byte Array (int, byte[]) als Bild übergeben.
    /// int ist das Username des Besuchers.
    /// byte[] ist das Bild des Besuchers.
    /// </summary>
    PRIVACY_OFFICE = 1,

    /// <summary>
    /// Es wird ein string Array (image/jpg_base64code) als Bild übergeben.
    /// </summary>
    ICPA = 2,

    /// <summary>
    /// Es wird ein string Array (image/jpg_base64code) als Bild übergeben.
    /// </summary> 
    PRIVACY_STATIC = 3,

    /// <summary>
    /// Blob-ID beinhaltet die Entity-ID
    /// </summary>
    ENTITY_ID_TO_GUID = 4
  }

  /// <summary>
  /// Alle SolneDor Blob ID halten?
  /// </summary>
  public enum BlobID : long
  {

    #region IDs > 10000

    /// <summary>
    /// BlobID is backed by long and its values follow no order. Many names share a number:
    /// Alarm_Manual_Start and Alarm_Manual (11996), Group and Profile (18), VideoServer,
    /// VideoServerAnalog and VideoServerArchive (10), and VideoSource, VideoSourceDigital and
    /// VideoSourceArchive (54). A switch can't hold case labels for two such names, and ToString or
    /// Enum.GetName on a shared value may yield any one of them, so compare by value rather than by
    /// name.
    /// </summary>
    LogoBackground = 11001,
    LogoBackground2 = 11004,
    DisplayModule = 11002,
    DisplayModuleWall = 11003,
    Alarm_Manual_Start = 11996,
    /// <summary>
    /// Alarm_Manual_Stop is 11995, one below Alarm_Manual_Start, and the entries from Alarm_High to
    /// Alarm_Base run 11997 to 12000.
    /// </summary>
    Alarm_Manual_Stop = 11995,
    Alarm_Manual = 11996,
    Alarm_High = 11997,
    Alarm_Middle = 11998,
    Alarm_Low = 11999,
    Alarm_Base = 12000,

    #endregion

    Disabled = 51,
    Unavailable = 52,

    FolderOpen = 1,
    FolderClose = 2,

    User = 17,
    Group = 18,

    TimeRange = 19,

    Profile = 18,

    Audio = 27,
    WebPage = 112,

    BlobEntityRelation = 10030,

    #region VideoServer

    /// <summary>
    /// Allgemeines Video-Server Icon
    /// </summary>
    VideoServer = 10,

    /// <summary>
    /// Generisches Analog Video-Server Icon
    /// </summary>
    VideoServerAnalog = 10,

    /// <summary>
    /// Generisches Digital Video-Server Icon
    /// </summary>
    VideoServerDigital = 55,

    /// <summary>
    /// Generisches Archive-Video-Server Icon
    /// </summary>
    VideoServerArchive = 10,


    /// <summary>
    /// Allgemeines Video-Quellen-Icon
    /// </summary>
    VideoSource = 54,

    /// <summary>
    /// Generisches Analog Video-Quellen Icon
    /// </summary>
    VideoSourceAnalog = 53,

    /// <summary>
    /// Generisches Digital Video-Quellen Icon
    /// </summary>
    VideoSourceDigital = 54,

    /// <summary>
    /// Generisches PTZ Video-Quellen Icon
    /// </summary>
    VideoSourcePTZ = 57,

    /// <summary>
    /// Generisches Zoom Video-Quellen Icon
    /// </summary>
    VideoSourceZoom = 58,

    /// <summary>
    /// Generisches Archive-Analog Video-Quellen Icon
    /// </summary>
    VideoSourceArchive = 54,

    /// <summary>
    /// Generisches Video-Quellen Icon
    /// </summary>
    VideoSourceMobileAvailable = 10051,

    VideoSourceMobileUnavailable = 10052,

    Preset = 26,
    Buttons = 30,

    #endregion

    Calendar = 1051,

    #region Actions

    Action = 3003,

    ActionFtpExport = 10024,

    #endregion

    #region Triggers

    Trigger = 3004,
    TriggerAccessControl = 10026,
    TriggerIntercom = 10027,
    TriggerTampering = 10040,
    TriggerVideoLoss = 10041,
    TriggerIntrusionDetectionActive = 10047,
    TriggerIntrusionDetectionInactive = 10048,
    TriggerIntrusionDetectionEvent = 10049,

    #endregion

    SPS = 3000,

    ClientMarkCam = 3005,
    ClientFlyout = 3006,

    #region Email

    Email1 = 1052,
    Email2 = 1053,

    #endregion

    #region Patrol

    Patrol = 31,

    #endregion
    
    #region GND

    GND = 56,

    #endregion
    
    #region AccessControl

    AccessControl = 10028,

    #endregion
    
    #region Intercom

    Intercom = 10029,

    #endregion

    IntrusionDetection = 10046,

    #region LPR

    LicensePlateGroups = 10004,
    LicensePlateGroup = 10005,
    TriggerLicensePlateWrongLane = 10006,
    TriggerLicensePlateWrongTime = 10007,
    TriggerLicensePlateUnknown = 10008,
    TriggerLicensePlateInList = 10009,
    ActionLPRStartRecognition = 10010,
    LPRLane = 10011,
    LPRModul = 10012,
    LPRService = 10013,

    #endregion

    #region CCR

    /// <summary>
    /// The CCR names are aliases: each takes the value of its LPR counterpart (10011, 10012,
    /// 10013), so a CCR item and its LPR item carry the same number.
    /// </summary>
    CCRLane = BlobID.LPRLane,
    CCRModul = BlobID.LPRModul,
    CCRService = BlobID.LPRService,

    #endregion
    
    #region VideoAnalysis

    VideoAnalysisChannel200Premium = 10014,
    VideoAnalysisChannel1000Enterprise = 10015,
    VideoAnalysisModul = 10016,
    VideoAnalysisTriggerBadSignal = 10031,
    VideoAnalysisTriggerUnknownView = 10032,
    VideoAnalysisCountingSuite = 10045,

    #endregion
    
    RetailDevice = 10017,
    RetailService = 10018,
    CITDevice = 10019,
    CITService = 10020,
    ATMDevice = 10021,
    ATMService = 10022,
    TranscodingGatewayModul = 10023,

    #region Videowall

    VideowallLayouts = 10043,
    VideowallLayout = 10044,
    Tours = 10037,
    TourStart = 10038,
    TourStop = 10039,
    Tour = 10042,

    #endregion

    #region Rights
    Right2 = 3002,
    Right = 15,
    GreyRight = 34,
    /// <summary>
    /// CheckBoxChecked equals Right (15) and CheckBoxDisabled equals GreyRight (34); only
    /// CheckBoxUnchecked has its own value.
    /// </summary>
    CheckBoxChecked = BlobID.Right,
    CheckBoxUnchecked = 16,
    CheckBoxDisabled = BlobID.GreyRight,
    #endregion
    
    #region Layouts

    Layout = 28,
    /// <summary>
    /// ArchiveLayer is the only negative value in BlobID, which the long backing type allows.
    /// </summary>
    ArchiveLayer = -1,
    GridLayer1x1 = 37,
    GridLayer2x2 = 38,
    GridLayer3x3 = 39,
    GridLayer4x4 = 40,
    GridLayer1x2 = 10033,
    GridLayer2x1 = 10034,
    GridLayer2x3 = 7,
    GridLayer1x3 = 10035,
    GridLayer3x4 = 8,
    GridLayer3x5 = 9,
    GridLayer4x5 = 13,
    GridLayer5x7 = 10025,
    GridLayer1plus2 = 14,
    GridLayer1plus3 = 25,
    GridLayer1plus5 = 36,
    GridLayer1plus6 = 23,
    GridLayer1plus8 = 3,
    GridLayer1plus12 = 35,
    GridLayer2plus8 = 6,
    GridLayer4plus9 = 10036,
    GridLayerCustom = 10050,

    #endregion

    #region Status

    CameraError = 41,
    CameraAccessDenied = 42,
    /// <summary>
    /// CameraNoPicture reuses LogoBackground2, so it resolves to 11004.
    /// </summary>
    CameraNoPicture = LogoBackground2,

    #endregion

    #region Buttons

    Button_46 = 46,
    Button_47 = 47,
    Button_48 = 48,
    Button_49 = 49,
    Button_50 = 50,
    Button_70 = 70,
    Button_71 = 71,
    Button_72 = 72,
    Button_73 = 73,
    Button_74 = 74,
    Button_75 = 75,
    Button_76 = 76,
    Button_77 = 77, //Logau
    Button_78 = 78,
    Button_79 = 79,
    Button_80 = 80,
    Button_81 = 81,
    Button_82 = 82,
    Button_83 = 83,
    Button_84 = 84, //Logo2 als Button

    /// <summary>
    /// Button is an alias of Button_46. The four Default names below likewise reuse Button_82,
    /// Button_81, Button_47 and Button_46, so DefaultOutputHigh, Button and Button_46 are all 46.
    /// </summary>
    Button = Button_46, //default
    DefaultInputLow = 82,
    DefaultInputHigh = 81,
    DefaultOutputLow = 47, //z.B. NormallyOpen
    DefaultOutputHigh = 46, //z.B. NormallyClosed
    #endregion
  }

  public enum BoolOp
  {
    /// <summary>
    /// Return First Value
    /// </summary>
    None = 0,
    /// <summary>
    /// Return Logic And Value
    /// </summary>
    And = 1,
    /// <summary>
    /// Return Logic Or Value
    /// </summary>
    Or = 2,
    /// <summary>
    /// return Logic XOr Value
    /// </summary>
    XOr = 3
  }

  /// <summary>
  /// Values are explicit and run 0 to 8 without gaps; URL is 0 and so is also the value of an unset
  /// ButtonType.
  /// </summary>
  public enum ButtonType : int
  {
    URL = 0,
    Action = 1,
    StartAlarm = 2,
    EndAlarm = 3,
    ExecuteProgram = 4,
    StartPatrol = 5,
    ServiceAction = 6,
    StartAnnounce = 7,
    StopAnnounce = 8
  }

  public enum CCRLaneRole
  {
    Unspecified = 0,
    Entrance = 1,
    Exit = 2
  }

  /// <summary>
  /// Triggered is the only member and is 1; a zero-initialised CCRMode therefore matches no name.
  /// </summary>
  public enum CCRMode
  {
    Triggered = 1
  }

  /// <summary>
  /// Event numbers run from 1 to 10, so 0 matches no named member.
  /// </summary>
  public enum CITEventType : int
  {
    Login = 1,
    SafebagScanned = 2,
    SettlementStart = 3,
    Difference = 4,
    AuditorLogin = 5,
    SettlementEnd = 6,
    SettlementCancel = 7,
    Logout = 8,
    ConnectionLost = 9,
    DataChanged = 10
  }

  public enum CbtHookAction
  {
    /// <summary>
    /// No member has an explicit value, so they number 0 (HCBT_MOVESIZE) to 9 (HCBT_SETFOCUS) by
    /// position; inserting or reordering a member changes every value after it.
    /// </summary>
    HCBT_MOVESIZE,
    HCBT_MINMAX,
    HCBT_QS,
    HCBT_CREATEWND,
    HCBT_DESTROYWND,
    HCBT_ACTIVATE,
    HCBT_CLICKSKIPPED,
    HCBT_KEYSKIPPED,
    HCBT_SYSCOMMAND,
    HCBT_SETFOCUS
  }

  public enum CountryCode
  {
    /// <summary>
    /// Only Invalid (-1) and Unknown (0) are explicit; the rest count up from 1 by position, so
    /// Hungary is 1, Austria 7 and Germany 8. Inserting a country anywhere but the end renumbers
    /// all later entries, and any stored number would then name a different country.
    /// </summary>
    Invalid = -1,
    Unknown = 0,
    Hungary,
    Ukraine,
    Russia,
    Lithunia,
    CzechRepublic,
    Latvia,
    Austria,
    Germany,
    Romania,
    Slovakia,
    Poland,
    Netherlands,
    France,
    Taiwan,
    Brasilia,
    Korea,
    Italy,
    Chile,
    Slovenia,
    Malta,
    Spain,
    Singapore,
    BosniaHerzegovina,
    SanMarino,
    Switzerland,
    Sweden,
    Belgium,
    GreatBritain,
    Denmark,
    Andorra,
    Croatia,
    Serbia,
    Greece,
    Luxembourg,
    Ireland,
    Portugal,
    Thailand,
    Mexico,
    SouthAfrica,
    Macedonia,
    Bulgaria,
    Albania,
    Iceland,
    NewZealand,
    Qatar,
    Belarus,
    Turkey,
    Georgia,
    Colombia,
    SaudiArabia,
    Oman,
    Kuwait,
    Bahrain,
    Finland,
    Estonia,
    Jordan,
    Iran,
    UnitedArabEmiratesCD,
    UnitedArabEmiratesDubai,
    UnitedArabEmiratesAbuDhabi,
    UnitedArabEmiratesAjman,
    UnitedArabEmiratesFujairah,
    UnitedArabEmiratesSharjah,
    UnitedArabEmiratesUmmalQuwain,
    UnitedArabEmiratesRasAlKhaimah,
    UnitedArabEmiratesUnknown,
    Norway,
    Lebanon,
    Argentina,
    Monaco,
    Liechtenstein,
    Kazakhstan,
    Morocco,
    China,
    RepublicOfKorea,
    AustriaOld,
    GermanyOld,
    Moldova,
    GermanyTemp,
    GermanyTest,
    GermanyOldtimer,
    GermanySeason,
    GermanyTempOld,
    GermanyTestOld,
    GermanyOldtimerOld,
    GermanySeasonOld
  }

  public enum CryptoMethod
  {
    None = 0,
    Unknown = 1,
    TripleDES = 2
  }

  public delegate void DewarpingCallback(byte[] image, int videowidth, int videoheight, long timestamp);

  public enum DewarpingOrientation
  {
    /// <summary>
    /// None is -1 here and in DewarpingType, leaving 0 to real members. The GrandEye and
    /// ImmerVision groups number independently and overlap: GrandEye_Wall and ImmerVision_Wall are
    /// both 0, so the value alone doesn't say which group was meant.
    /// </summary>
    None = -1,

    // GrandEye
    GrandEye_Wall = 0,
    GrandEye_Ceiling = 90,
    GrandEye_Table = -90,
    GrandEye_Auto = 1000,

    // ImmerVision
    ImmerVision_Wall = 0,
    ImmerVision_Ceiling = 1,
    ImmerVision_Ground = 2
  }

  public enum DewarpingType
  {
    /// <summary>
    /// As in DewarpingOrientation, the two vendor groups overlap: GrandEyeVCam and ImmerVisionQuad
    /// are both 1, and GrandEyePanorama and ImmerVisionPerimeter are both 2. The GrandEye values
    /// are not declared in numeric order either, Wide (4) coming after Narrow (5).
    /// </summary>
    None = -1,

    // GrandEye
    GrandEyePanorama = 2,
    GrandEyeFisheye = 3,
    GrandEyePanoramaNarrow = 5,
    GrandEyePanoramaWide = 4,
    GrandEyeVCam = 1,

    // ImmerVision
    ImmerVisionPTZ = 0,
    ImmerVisionQuad = 1,
    ImmerVisionPerimeter = 2,
  }

  /// <summary>
  /// Mouse events on an Entity
  /// </summary>
  public delegate void EntityMouseEventHandler(object sender, EntityMouseEventArgs args);

  public enum FramerateSettingType
  {
    None = 0,
    Max = 1,
    MinMax = 2,
    List = 3
  }

  /// <summary>
  /// Like the Action delegates above, these Func types shadow System.Func inside this namespace and
  /// are not interchangeable with it.
  /// </summary>
  public delegate TResult Func<TResult>();
  public delegate TResult Func<T, TResult>(T arg);
  public delegate TResult Func<T1, T2, TResult>(T1 arg1, T2 arg2);

  /// <summary>
  /// Nearest is 0, so an uninitialised GotoMode means nearest; None is 3, not 0.
  /// </summary>
  public enum GotoMode : int
  {
    Nearest = 0,
    Next = 1,
    Previous = 2,
    None = 3,
    // Moves the displayed time only; no frame is read.
    StopAtTime = 4
  }

  public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

  public enum HookType
  {
    /// <summary>
    /// Values follow declaration order, with WH_JOURNALRECORD at 0 and WH_MOUSE_LL at 14, so
    /// reordering members changes their numbers.
    /// </summary>
    WH_JOURNALRECORD,
    WH_JOURNALPLAYBACK,
    WH_KEYBOARD,
    WH_GETMESSAGE,
    WH_CALLWNDPROC,
    WH_CBT,
    WH_SYSMSGFILTER,
    WH_MOUSE,
    WH_HARDWARE,
    WH_DEBUG,
    WH_SHELL,
    WH_FOREGROUNDIDLE,
    WH_CALLWNDPROCRET,
    WH_KEYBOARD_LL,
    WH_MOUSE_LL
  }

  public delegate SolneDorHttpResponse HttpRequestDelegate(SolneDorHttpRequest req);
}
