/*
 * Maps symbolic grid-layer UI text keys to localized strings. Callers pass one of the string
 * constants to GetString. GetString first asks an optional custom resource finder delegate on
 * Globals.Utilities. It falls back to the assembly's embedded resource set only when that delegate
 * is absent or yields null or empty. Errors thrown by the resource manager are logged rather than
 * passed on to the caller.
 */
using System;
using System.Resources;
using log4net;


namespace SolneDor.IVS.GridLayers
{
  /// <summary>
  /// Contains constant resources.
  /// </summary>
  public abstract class Constants
  {
    private const string _class = ("Constants");

    /// <summary>
    /// The logger is named after the declaring type found by reflection, so it reports as
    /// Constants, and being protected static it is one instance shared with any subclass.
    /// </summary>
    protected static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    // -----------------------------------------------
    // STR KEYS
    // -----------------------------------------------
    public const string STR_GRIDLAYER_RESOLUTION_INFO = "GridLayer.ResolutionInfo";
    public const string STR_GRIDLAYER_ORIGINAL_SIZE = "GridLayer.OriginalSize";
    public const string STR_GRIDLAYER_JPG_EXPORT = "GridLayer.JpgExport";
    public const string STR_GRIDLAYER_PRINT = "GridLayer.Print";

    /// <summary>
    /// Keys must match resource names exactly, so this key and the two archive-export keys below
    /// keep their underscore separator where the others use a dot; changing it makes the lookup
    /// miss.
    /// </summary>
    public const string STR_GRIDLAYER_EXPORT = "GridLayer_Export";
    public const string STR_GRIDLAYER_AVI_EXPORT = "GridLayer.AviExport";
    public const string STR_GRIDLAYER_ARCHIVE_EXPORT_SERVER = "GridLayer_ArchiveExportServer";
    public const string STR_GRIDLAYER_ARCHIVE_EXPORT_CLIENT = "GridLayer_ArchiveExportClient";

    public const string STR_GRIDLAYER_UPDATE_TIME_RANGE = "GridLayer.UpdateTimeRange";
    public const string STR_GRIDLAYER_RECORDING_OVERRIDE_PROTECTION = "GridLayer.RecordingOverrideProtection";
    public const string STR_GRIDLAYER_I_SEARCH = "GridLayer.ISearch";

    public const string STR_GRIDLAYER_CLOSE_LAYER = "GridLayer.CloseLayer";
    public const string STR_GRIDLAYER_DELETE_CAMERA = "GridLayer.DeleteCamera";
    public const string STR_GRIDLAYER_CANCEL = "GridLayer.Cancel";

    public const string STR_GRIDLAYER_ARCHIVE_FLYOUT = "GridLayer.ArchiveFlyout";
    public const string STR_GRIDLAYER_ARCHIVE_FLYOUT_ALARM = "GridLayer.ArchiveFlyoutAlarm";
    public const string STR_GRIDLAYER_ARCHIVE_FLYOUT_TIME = "GridLayer.ArchiveFlyoutTime";

    public const string STR_GRIDLAYER_JPG_FILTER = "GridLayer.JpgFilter";

    public const string STR_GRIDLAYER_START_ALARM_RECORDING = "GridLayer.StartAlarmRecording";
    public const string STR_GRIDLAYER_START_ALARM_RECORDING_COMMENT = "GridLayer.StartAlarmRecordingComment";
    public const string STR_GRIDLAYER_STOP_ALARM_RECORDING = "GridLayer.StopAlarmRecording";
    public const string STR_GRIDLAYER_STOP_ALARM_RECORDING_COMMENT = "GridLayer.StopAlarmRecordingComment";
    public const string STR_GRIDLAYER_ACTIVATE_PRIVACY_MASK = "GridLayer.ActivatePrivacyMask";

    public const string STR_GRIDLAYER_FOCUSTILE = "GridLayer.FocusTile";
    public const string STR_GRIDLAYER_FOCUSTILE_DELETE = "GridLayer.FocusTileDelete";
    public const string STR_GRIDLAYER_SHOW_IN_FLYOUT = "GridLayer.ShowInFlyout";
    public const string STR_GRIDLAYER_ISEARCH_FLYOUT = "GridLayer.ISearchFlyout";
    public const string STR_GRIDLAYER_USE_AS_DEFAULT_FLYOUT_TEMPLATE = "GridLayer.UseAsDefaultFlyoutTemplate";
    public const string STR_GRIDLAYER_USE_DEFAULT_FLYOUT_POSITION = "GridLayer.UseDefaultFlyoutPosition";

    /// <summary>
    /// This key and the two BARCOGridLayer keys use their own prefixes rather than GridLayer, and
    /// are looked up under exactly those names.
    /// </summary>
    public const string STR_NEWGRIDLAYERDIALOG_SELECT_TYP = "NewGridLayerDialog.SelectTyp";

    public const string STR_GRIDLAYER_DESELECT_GRIDOBJECT = "GridLayer.DeselectGridobject";
    public const string STR_GRIDLAYER_PTZLOCK_GRIDOBJECT = "GridLayer.RequestPTZLockGridobject";
    public const string STR_GRIDLAYER_PTZUNLOCK_GRIDOBJECT = "GridLayer.RequestPTZUnlockGridobject";

    public const string STR_BARCOGRIDLAYER_ALARMZONES = "BARCOGridLayer.Alarmzones";
    public const string STR_BARCOGRIDLAYER_ALARMZONE = "BARCOGridLayer.Alarmzone";

    public const string STR_TRACKINGDATA = "GridLayer.TrackingData";
    public const string STR_TRACKINGDATA_SHOW_OBJECTS = "GridLayer.TrackingDataShowObjects";
    public const string STR_TRACKINGDATA_SHOW_RULES = "GridLayer.TrackingDataShowRules";
    public const string STR_TRACKINGDATA_SHOW_COUNTS = "GridLayer.TrackingDataShowCounts";
    public const string STR_TRACKINGDATA_SHOW_CLASSIFICATION = "GridLayer.TrackingDataShowClassification";
    public const string STR_TRACKINGDATA_SHOW_SYMBOLIC = "GridLayer.TrackingDataShowSymbolic";

    /// <summary>
    /// Resources.
    /// </summary>
    public static String RES_NAME = typeof(Constants).Namespace + ".Resource1";
    /// <summary>
    /// The resource base name comes from the namespace, for example
    /// "SolneDor.IVS.GridLayers.Resource1". Renaming the namespace or the resource file breaks
    /// every lookup without a compile error.
    /// </summary>
    public static ResourceManager Resources = new ResourceManager(RES_NAME, typeof(Constants).Assembly);

    /// <summary>
    /// Reads a string ressource.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(string key)
    {
      // Starting empty means that, with no custom finder installed, the check below falls through
      // to the embedded resources.
      string ret = "";

      // When the delegate is set it is asked first, so it can override any embedded string for the
      // same key.
      if (Globals.Utilities.CustomSDKResourceFinder != null)
      {
        ret = Globals.Utilities.CustomSDKResourceFinder(key);
      }

      // A null or empty answer from the custom finder counts as not found, so an override cannot
      // map a key to an empty string.
      if (string.IsNullOrEmpty(ret))
      {
        try
        {
          // ResourceManager returns null for a key absent from the resource set, so this method
          // can return null as well as empty.
          ret = Resources.GetString(key);
        }
        catch (Exception ex)
        {
          // The failure is logged with the key and swallowed, and ret keeps whatever the custom
          // finder gave, which may be empty or null.
          log.Error("[SolneDor.IVS.GridLayers.Constants.GetString] Could not get String for key [ " + key + " ]", ex);
        }
      }
      // Callers must handle an empty or null result, since resource manager errors are not passed
      // on to them.
      return ret;
    }
  }
}
