/*
 * Builds the context menu for the grid object under the mouse, or for the only object when the
 * layer holds just one, and returns it as a list of MyContextMenuItem. It hit-tests the cursor,
 * stores the screen point and target object in instance fields, and sets the StreamFormat member
 * as a side effect. It then creates every candidate item, with enabled and checked states taken
 * from user rights, licensing, layer mode and the camera's current state. Finally it adds a subset
 * of these items in a fixed order, based on embedded mode, whether the parent is a switched layer
 * tab, archive mode and config mode.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.VideoWallInterface;
using SolneDor.IVS.CoreServiceProxies;
using log4net;
using SolneDor.IVS.Utils;
#endregion

namespace SolneDor.IVS.GridLayers
{
  public partial class GridLayer : UserLayer
  {
    #region context menu


    //Layer context menu options
    protected List<MyContextMenuItem> getILayerContextMenuEntries()
    {
      // An empty list is returned when no object is targeted, so the caller gets no entries at all
      // in that case.
      List<MyContextMenuItem> returnValue = new List<MyContextMenuItem>();

      // Control.MousePosition is in screen coordinates, so it is converted to this control's
      // client coordinates before the hit test.
      Point pt = this.PointToClient(Control.MousePosition);
      int nIndex = getObjectAtPt(pt);

      ///< if only 1 cam, open it since its the only possible camera
      if (gridObjects.Count == 1)
        nIndex = 0;

      // A single-object layer skips the hit test result. Otherwise a miss (for example -1) or an
      // out-of-range index ends the method here, and every later step can index gridObjects and
      // GridElements with nIndex.
      if ((nIndex < 0) || (nIndex >= this.gridObjects.Count))
      {
        ///< cancel even before we display the menu since it wont have any camera evtl anyway
        return returnValue;
      }

      var glentity = Entity as GridLayerEntity;
      GridObject gridObject = gridObjects[nIndex];
      // The proxies and the license manager are looked up for the installation the clicked
      // object's entity belongs to, so rights and licensing are judged per installation.
      IEntityMgrProxy iep = CoreServiceHelper.GetIEntityMgrProxy(gridObject.Entity.InstallationID);
      IAuthMgrProxy iap = CoreServiceHelper.GetIAuthMgrProxy(gridObject.Entity.InstallationID);
      ILicenseManager iLicenseManager = CoreServiceHelper.GetILicenseManager(gridObject.Entity.InstallationID);

      // The menu's screen position and its target object are stored in instance fields before any
      // item is built.
      popupPoint = Control.MousePosition;
      lastContextMenuTarget = gridObject;

      // For non-camera objects both cameraGridObject and videoSourceEntity stay null, and several
      // items below are hidden or disabled because of that.
      CameraGridObject cameraGridObject = gridObject as CameraGridObject;

      VideoSourceEntity videoSourceEntity = null;
      if (cameraGridObject != null)
      {
        videoSourceEntity = cameraGridObject.Entity as VideoSourceEntity;
      }

      #region Strings
      string resolutionInfo;
      // The frame type is read through ?. so a non-camera object gives null. Null, or a frame type
      // not listed, matches no case and leaves StreamFormat at whatever value it already held.
      switch (cameraGridObject?.LastFrameType)
      {
          case (int)CameraGridObject.FrameType.JPEG:
              StreamFormat = "MJPEG(DirectShow)";
              break;
          case (int)CameraGridObject.FrameType.Mjpeg:
          case (int)CameraGridObject.FrameType.IaImgEngine:
              StreamFormat = "MJPEG ";
              break;
          case (int)CameraGridObject.FrameType.Mpeg:
              StreamFormat = "MXPEG ";
              break;
          case (int)CameraGridObject.FrameType.H264:
          case (int)CameraGridObject.FrameType.Mxpeg:
          case (int)CameraGridObject.FrameType.IaDecoder:
          case (int)CameraGridObject.FrameType.H264IFramesOnly:
              // These frame types use the format string the camera object reports itself, not a
              // fixed label.
              StreamFormat = cameraGridObject.StreamFormat;
              break;
          case (int)CameraGridObject.FrameType.Fisheye:
              StreamFormat = "FishEye ";
              break;
      }
      // The label is the stream format followed by the localized resolution text.
      resolutionInfo = StreamFormat + Constants.GetString("GridLayer.ResolutionInfo");
      // The guard above keeps nIndex in range here, so the dimensions are always appended, giving
      // for example " (1920x1080)".
      if (nIndex >= 0)
      {
          resolutionInfo = resolutionInfo + " (" + gridObject.ImageWidth + "x" + gridObject.ImageHeight + ")";
      }
      MyContextMenuItem resolutionInfoItem = new MyContextMenuItem();
      resolutionInfoItem.ID = ILayerContextMenuItemID.ResolutionInfo;
      resolutionInfoItem.Text = resolutionInfo;
      // Informational entry only, so it is never clickable.
      resolutionInfoItem.Enabled = false;
      // Images are chosen by their position in popupImageList, so reordering that list changes the
      // icons of every item below.
      resolutionInfoItem.Image = this.popupImageList.Images[0];

      MyContextMenuItem originalSizeItem = new MyContextMenuItem();
      originalSizeItem.ID = ILayerContextMenuItemID.OriginalSize;
      originalSizeItem.Text = Constants.GetString("GridLayer.OriginalSize");
      originalSizeItem.Image = this.popupImageList.Images[1];
      // A width or height of 0 or 1 is treated as an unknown image size. Both checks can only
      // disable the item, so it is enabled only for a real size inside a switched layer tab.
      if (gridObject.ImageWidth <= 1 || gridObject.ImageHeight <= 1)
      {
          originalSizeItem.Enabled = false;
      }
      if (this.layerParentType != LayerParentType.SwitchedLayerTab)
      {
          originalSizeItem.Enabled = false;
      }

      MyContextMenuItem closeItem = new MyContextMenuItem();
      closeItem.ID = ILayerContextMenuItemID.Close;
      closeItem.Text = Constants.GetString("GridLayer.CloseLayer");
      closeItem.Image = this.popupImageList.Images[2];
      // Only temporary layers can be closed.
      closeItem.Enabled = this.Temporary;

      MyContextMenuItem deleteItem = new MyContextMenuItem();
      deleteItem.ID = ILayerContextMenuItemID.Remove;
      deleteItem.Text = Constants.GetString("GridLayer.DeleteCamera");
      deleteItem.Image = this.popupImageList.Images[3];
      // If the layer is not predefined, or config mode is on, removal is allowed everywhere except
      // in a switched layer tab. A predefined layer outside config mode can never be removed.
      if (!isPredefinedLayer || ConfigMode)
          deleteItem.Enabled = layerParentType != LayerParentType.SwitchedLayerTab;
      else deleteItem.Enabled = false;

      MyContextMenuItem focusTileInViewerItem = new MyContextMenuItem();
      focusTileInViewerItem.ID = ILayerContextMenuItemID.FocusTile;
      // The item works as a toggle: its text and icon show the action that reverses the tile's
      // current focus state.
      if (gridObject.IsFocusTile)
      {
          focusTileInViewerItem.Text = Constants.GetString("GridLayer.FocusTileDelete");
          focusTileInViewerItem.Image = this.popupImageList.Images[18];
      }
      else
      {
          focusTileInViewerItem.Text = Constants.GetString("GridLayer.FocusTile");
          focusTileInViewerItem.Image = this.popupImageList.Images[17];
      }

      MyContextMenuItem flyoutItem = new MyContextMenuItem();
      flyoutItem.ID = ILayerContextMenuItemID.ShowFlyout;
      flyoutItem.Text = Constants.GetString("GridLayer.ShowInFlyout");
      flyoutItem.Image = this.popupImageList.Images[15];

      bool alarmArchiveGridObject = false;

      // The alarm archive entry is possible only when the clicked grid element's ID is in
      // alarmArchiveFlyoutCameraIDs. If that collection is null, the flag stays false.
      if (alarmArchiveFlyoutCameraIDs != null)
          alarmArchiveGridObject = alarmArchiveFlyoutCameraIDs.Contains(glentity.GridElements[nIndex].ID);

      bool hasExportRight = CoreServiceHelper.HasRight(gridObject.Entity, RightType.CameraExport);

      // RestrictArchiveTime is compared below with minutes × 60 × 1000, so it is in milliseconds.
      // A negative value skips the age check entirely.
      long maxAge = CoreServiceHelper.GetIAuthMgrProxy(gridObject.Entity.InstallationID).UserInfo.RestrictArchiveTime;
      // Duration options in minutes. The two ID arrays below line up with it by index, so all
      // three must keep the same length and order.
      long[] allPossibleTimes = new long[] { 5, 10, 15, 30, 60};
      ILayerContextMenuItemID[] archiveFlyoutIDs = new ILayerContextMenuItemID[] { ILayerContextMenuItemID.ArchiveFlyout_05min, ILayerContextMenuItemID.ArchiveFlyout_10min, ILayerContextMenuItemID.ArchiveFlyout_15min, ILayerContextMenuItemID.ArchiveFlyout_30min, ILayerContextMenuItemID.ArchiveFlyout_60min };
      ILayerContextMenuItemID[] iSearchFlyoutIDs = new ILayerContextMenuItemID[] { ILayerContextMenuItemID.ISearchFlyout_05min, ILayerContextMenuItemID.ISearchFlyout_10min, ILayerContextMenuItemID.ISearchFlyout_15min, ILayerContextMenuItemID.ISearchFlyout_30min, ILayerContextMenuItemID.ISearchFlyout_60min };

      bool[] possibleExportTimes = new bool[allPossibleTimes.Length];
      // The shortest option (5 min) depends only on the export right and is never limited by
      // maxAge.
      possibleExportTimes[0] = hasExportRight;

      // Each longer option is enabled if it fits within maxAge, or if the previous option is
      // strictly shorter than maxAge. For maxAge = 720000 ms (12 min): 10 min is enabled, 15 min
      // is enabled because 10 < 12, and 30 and 60 min are disabled. For maxAge = 600000 ms, 15 min
      // is disabled because 600000 < 600000 is false.
      for (int rg = 1; rg < possibleExportTimes.Length; rg++)
      {
          possibleExportTimes[rg] = hasExportRight;

          if (possibleExportTimes[rg] && maxAge >= 0)
          {
              if ((allPossibleTimes[rg] * 60 * 1000) <= maxAge)
              {
                  possibleExportTimes[rg] = true;
              }
              else
              {
                  possibleExportTimes[rg] = (allPossibleTimes[rg - 1] * 60 * 1000) < maxAge;
              }
          }
      }

      MyContextMenuItem alarmArchiveFlyoutItem = new MyContextMenuItem();
      alarmArchiveFlyoutItem.ID = ILayerContextMenuItemID.ArchiveFlyouts;
      alarmArchiveFlyoutItem.Text = Constants.GetString("GridLayer.ArchiveFlyout");
      alarmArchiveFlyoutItem.Image = this.popupImageList.Images[4];
      // This camera-only enable state is overwritten later for the iSearch flyout, but it stays in
      // force for the archive flyout.
      alarmArchiveFlyoutItem.Enabled = (cameraGridObject != null);

      for (int index = 0; index < allPossibleTimes.Length; index++)
      {
          MyContextMenuItem item = new MyContextMenuItem();
          item.ID = archiveFlyoutIDs[index];
          // The same localized format string receives the minute count for both the archive and
          // the iSearch submenus.
          item.Text = string.Format(Constants.GetString("GridLayer.ArchiveFlyoutTime"), allPossibleTimes[index]);
          item.Enabled = possibleExportTimes[index];
          alarmArchiveFlyoutItem.addEntry(item);
      }

      // The alarm entry follows a separator and depends only on the alarm-camera check, not on
      // export rights or maxAge.
      alarmArchiveFlyoutItem.addEntry(MyContextMenuItem.CreateSeparator());

      MyContextMenuItem alarmArchiveFlyoutItemAlarm = new MyContextMenuItem();
      alarmArchiveFlyoutItemAlarm.ID = ILayerContextMenuItemID.ArchiveFlyout_Alarm;
      alarmArchiveFlyoutItemAlarm.Text = Constants.GetString("GridLayer.ArchiveFlyoutAlarm");
      alarmArchiveFlyoutItemAlarm.Enabled = alarmArchiveGridObject;
      alarmArchiveFlyoutItem.addEntry(alarmArchiveFlyoutItemAlarm);

      MyContextMenuItem mulitSearchFlyoutItem = new MyContextMenuItem();
      mulitSearchFlyoutItem.ID = ILayerContextMenuItemID.ISearchFlyouts;
      mulitSearchFlyoutItem.Text = Constants.GetString("GridLayer.ISearchFlyout");
      mulitSearchFlyoutItem.Image = this.popupImageList.Images[16];
      mulitSearchFlyoutItem.Enabled = (cameraGridObject != null);

      // iSearch durations reuse the same rights- and age-based flags as the archive durations.
      for (int index = 0; index < allPossibleTimes.Length; index++)
      {
          MyContextMenuItem item = new MyContextMenuItem();
          item.ID = iSearchFlyoutIDs[index];
          item.Text = string.Format(Constants.GetString("GridLayer.ArchiveFlyoutTime"), allPossibleTimes[index]);
          item.Enabled = possibleExportTimes[index];
          mulitSearchFlyoutItem.addEntry(item);
      }

      MyContextMenuItem exportItem = new MyContextMenuItem();
      exportItem.ID = ILayerContextMenuItemID.Exports;
      exportItem.Text = Constants.GetString("GridLayer_Export");
      exportItem.Image = this.popupImageList.Images[7];

      MyContextMenuItem exportPrintItem = new MyContextMenuItem();
      exportPrintItem.ID = ILayerContextMenuItemID.Print;
      exportPrintItem.Text = Constants.GetString("GridLayer.Print");
      exportPrintItem.Image = this.popupImageList.Images[5];
      // Print and JPEG export need a source that can deliver single still images.
      exportPrintItem.Enabled = gridObject.CanDeliverSingleImages;

      MyContextMenuItem exportPictureItem = new MyContextMenuItem();
      exportPictureItem.ID = ILayerContextMenuItemID.ExportJpeg;
      exportPictureItem.Text = Constants.GetString("GridLayer.JpgExport");
      exportPictureItem.Image = this.popupImageList.Images[6];
      exportPictureItem.Enabled = gridObject.CanDeliverSingleImages;

      MyContextMenuItem exportAVIItem = new MyContextMenuItem();
      exportAVIItem.ID = ILayerContextMenuItemID.ExportAvi;
      exportAVIItem.Text = Constants.GetString("GridLayer.AviExport");
      exportAVIItem.Image = this.popupImageList.Images[7];

      MyContextMenuItem exportClientItem = new MyContextMenuItem();
      exportClientItem.ID = ILayerContextMenuItemID.ExportSolneDorSequenceClient;
      exportClientItem.Text = Constants.GetString("GridLayer_ArchiveExportClient");
      exportClientItem.Image = this.popupImageList.Images[7];
      // Sequence export, to client or server, is gated by the installation's license.
      exportClientItem.Enabled = iLicenseManager.EnableExport;

      MyContextMenuItem exportServerItem = new MyContextMenuItem();
      exportServerItem.ID = ILayerContextMenuItemID.ExportSolneDorSequenceServer;
      exportServerItem.Text = Constants.GetString("GridLayer_ArchiveExportServer");
      exportServerItem.Image = this.popupImageList.Images[7];
      exportServerItem.Enabled = iLicenseManager.EnableExport;

      // Without the camera export right, all five export actions are disabled, whatever was set
      // above.
      if (!CoreServiceHelper.HasRight(gridObject.Entity, RightType.CameraExport))
      {
          exportPrintItem.Enabled = false;
          exportPictureItem.Enabled = false;
          exportAVIItem.Enabled = false;
          exportClientItem.Enabled = false;
          exportServerItem.Enabled = false;
      }

      //checks for export permission
      var aviExportPermission = CoreServiceHelper.GetIAuthMgrProxy(gridObject.Entity.InstallationID).IsAdmin
      || CoreServiceHelper.GetIAuthMgrProxy(gridObject.Entity.InstallationID).UserInfo.AllowAviExport;
      // AVI export also needs either administrator status or the user's AllowAviExport flag.
      if (!aviExportPermission)
      {
          exportAVIItem.Enabled = false;
      }
      if (!iLicenseManager.EnableExport)
      {
          exportClientItem.Enabled = false;
          exportServerItem.Enabled = false;
      }


      MyContextMenuItem new_iSearchItem = new MyContextMenuItem();
      new_iSearchItem.ID = ILayerContextMenuItemID.ISearch;
      new_iSearchItem.Text = Constants.GetString("GridLayer.ISearch");
      new_iSearchItem.Image = this.popupImageList.Images[12];

      bool has_iSearchItem = false;

      // iSearch requires a video source. It is refused when an enabled privacy mask exists and the
      // user lacks the PrivacyZones right, and also when the camera's parent device definition is
      // marked dirty and the camera has no DirtyFlagOverride.
      if (videoSourceEntity != null)
      {
          if (videoSourceEntity.HasEnabledPrivacyMask() == true && CoreServiceHelper.HasRight(videoSourceEntity, RightType.PrivacyZones) == false)
          {
              has_iSearchItem = false;
          }
          else
          {
              has_iSearchItem = true;
          }

          // The camera is looked up by ID in the local admin tree to reach its parent device type.
          // If the camera or its parent is missing, the dirty check is skipped.
          IEntity localCamera = CoreServiceHelper.GetIEntityMgrProxy(videoSourceEntity.InstallationID).GetLocalEntity(TreeType.Admin, videoSourceEntity.ID);
          if (localCamera != null && localCamera.Parent != null)
          {
              DEVICE_DEFINITION device = DEFINITIONS.GetDeviceDefinition(localCamera.Parent.Type);
              if (device != null && device.IsDirty == true && videoSourceEntity.DirtyFlagOverride == false)
              {
                  has_iSearchItem = false;
              }
          }
      }

      // This replaces the camera-only enable set earlier, so non-video-source objects always get a
      // disabled iSearch flyout.
      mulitSearchFlyoutItem.Enabled = has_iSearchItem;
      new_iSearchItem.Enabled = has_iSearchItem;

      MyContextMenuItem updateTimeRangeItem = new MyContextMenuItem();
      updateTimeRangeItem.ID = ILayerContextMenuItemID.UpdateTimeranges;
      updateTimeRangeItem.Text = Constants.GetString("GridLayer.UpdateTimeRange");
      updateTimeRangeItem.Image = this.popupImageList.Images[8];

      MyContextMenuItem overrideProtectionItem = new MyContextMenuItem();
      overrideProtectionItem.ID = ILayerContextMenuItemID.RecordingOverrideProtection;
      overrideProtectionItem.Text = Constants.GetString("GridLayer.RecordingOverrideProtection");
      overrideProtectionItem.Image = this.popupImageList.Images[19];

      MyContextMenuItem cancelItem = new MyContextMenuItem();
      cancelItem.ID = ILayerContextMenuItemID.Cancel;
      cancelItem.Text = Constants.GetString("GridLayer.Cancel");
      cancelItem.Image = this.popupImageList.Images[9];

      MyContextMenuItem deselectItem = new MyContextMenuItem();
      deselectItem.ID = ILayerContextMenuItemID.Deselect;
      deselectItem.Text = Constants.GetString("GridLayer.DeselectGridobject");

      MyContextMenuItem trackingDataEntryItem = null;
      // The tracking submenu exists only when the camera's renderer is exactly DShowPicture;
      // GetType() == typeof excludes subclasses. Every entry stays disabled until tracking data
      // has been received, and each checkmark mirrors the matching Show flag on the camera object.
      if (cameraGridObject != null && cameraGridObject.cyreRix.GetType() == typeof(DShowPicture))
      {
          // Show tracking data menu

          trackingDataEntryItem = new MyContextMenuItem();
          trackingDataEntryItem.ID = ILayerContextMenuItemID.TrackingData;
          trackingDataEntryItem.Text = Constants.GetString("GridLayer.TrackingData");
          trackingDataEntryItem.Enabled = cameraGridObject.AnyTrackingDataReceived;
          // The parent icon shows whether tracking objects are currently displayed.
          trackingDataEntryItem.Image = cameraGridObject.ShowTrackingData ? this.popupImageList.Images[14] : this.popupImageList.Images[13];

          MyContextMenuItem trackingDataShowObjectItem = new MyContextMenuItem();
          trackingDataShowObjectItem.ID = ILayerContextMenuItemID.TrackingDataObjects;
          trackingDataShowObjectItem.Text = Constants.GetString("GridLayer.TrackingDataShowObjects");
          trackingDataShowObjectItem.Enabled = cameraGridObject.AnyTrackingDataReceived;
          trackingDataShowObjectItem.Checked = cameraGridObject.ShowTrackingData;
          trackingDataEntryItem.addEntry(trackingDataShowObjectItem);

          MyContextMenuItem trackingDataShowRulesItem = new MyContextMenuItem();
          trackingDataShowRulesItem.ID = ILayerContextMenuItemID.TrackingDataRules;
          trackingDataShowRulesItem.Text = Constants.GetString("GridLayer.TrackingDataShowRules");
          trackingDataShowRulesItem.Enabled = cameraGridObject.AnyTrackingDataReceived;
          trackingDataShowRulesItem.Checked = cameraGridObject.ShowRules;
          trackingDataEntryItem.addEntry(trackingDataShowRulesItem);

          MyContextMenuItem trackingDataShowCountsItem = new MyContextMenuItem();
          trackingDataShowCountsItem.ID = ILayerContextMenuItemID.TrackingDataCounts;
          trackingDataShowCountsItem.Text = Constants.GetString("GridLayer.TrackingDataShowCounts");
          trackingDataShowCountsItem.Enabled = cameraGridObject.AnyTrackingDataReceived;
          trackingDataShowCountsItem.Checked = cameraGridObject.ShowCounts;
          trackingDataEntryItem.addEntry(trackingDataShowCountsItem);

          MyContextMenuItem trackingDataShowClassification = new MyContextMenuItem();
          trackingDataShowClassification.ID = ILayerContextMenuItemID.TrackingDataClassifications;
          trackingDataShowClassification.Text = Constants.GetString("GridLayer.TrackingDataShowClassification");
          trackingDataShowClassification.Enabled = cameraGridObject.AnyTrackingDataReceived;
          trackingDataShowClassification.Checked = cameraGridObject.ShowClassification;
          trackingDataEntryItem.addEntry(trackingDataShowClassification);

          MyContextMenuItem trackingDataShowSymbolic = new MyContextMenuItem();
          trackingDataShowSymbolic.ID = ILayerContextMenuItemID.TrackingDataSymbolic;
          trackingDataShowSymbolic.Text = Constants.GetString("GridLayer.TrackingDataShowSymbolic");
          trackingDataShowSymbolic.Enabled = cameraGridObject.AnyTrackingDataReceived;
          trackingDataShowSymbolic.Checked = cameraGridObject.ShowSymbolic;
          trackingDataEntryItem.addEntry(trackingDataShowSymbolic);
      }

      MyContextMenuItem instantReplayItem = null;

      // The start and stop variants with a comment share icons with the plain variants. Whether
      // they appear is decided when the list is assembled.
      MyContextMenuItem alarmRecordingStartItem = new MyContextMenuItem();
      alarmRecordingStartItem.ID = ILayerContextMenuItemID.AlarmRecordingStart;
      alarmRecordingStartItem.Text = Constants.GetString("GridLayer.StartAlarmRecording");
      alarmRecordingStartItem.Image = this.popupImageList.Images[10];

      MyContextMenuItem alarmRecordingStartCommentItem = new MyContextMenuItem();
      alarmRecordingStartCommentItem.ID = ILayerContextMenuItemID.AlarmRecordingStartWithComment;
      alarmRecordingStartCommentItem.Text = Constants.GetString("GridLayer.StartAlarmRecordingComment");
      alarmRecordingStartCommentItem.Image = this.popupImageList.Images[10];

      MyContextMenuItem alarmRecordingStopItem = new MyContextMenuItem();
      alarmRecordingStopItem.ID = ILayerContextMenuItemID.AlarmRecordingStop;
      alarmRecordingStopItem.Text = Constants.GetString("GridLayer.StopAlarmRecording");
      alarmRecordingStopItem.Image = this.popupImageList.Images[11];

      MyContextMenuItem alarmRecordingStopCommentItem = new MyContextMenuItem();
      alarmRecordingStopCommentItem.ID = ILayerContextMenuItemID.AlarmRecordingStopWithComment;
      alarmRecordingStopCommentItem.Text = Constants.GetString("GridLayer.StopAlarmRecordingComment");
      alarmRecordingStopCommentItem.Image = this.popupImageList.Images[11];

      MyContextMenuItem activatePrivacyMaskItem = null;

      // Archive mode checks for any enabled privacy mask, while live mode looks only at the newest
      // mask. The toggle is created only when a mask applies and the user holds the PrivacyZones
      // right, and it is checked while masking is not suppressed.
      if (videoSourceEntity != null)
      {
          bool hasPrivacyMask = false;

          if (this.IsArchiveMode)
          {
              hasPrivacyMask = videoSourceEntity.HasEnabledPrivacyMask();
          }
          else
          {
              VsPrivacyMask privacyMask = videoSourceEntity.GetNewestPrivacyMask();
              hasPrivacyMask = privacyMask != null && privacyMask.Enabled;
          }

          if (hasPrivacyMask)
          {
              if (CoreServiceHelper.HasRight(videoSourceEntity, RightType.PrivacyZones))
              {
                  activatePrivacyMaskItem = new MyContextMenuItem();
                  activatePrivacyMaskItem.ID = ILayerContextMenuItemID.PrivacyMasking;
                  activatePrivacyMaskItem.Text = Constants.GetString("GridLayer.ActivatePrivacyMask");
                  activatePrivacyMaskItem.Checked = !cameraGridObject.BSuppressPrivacyMask;
              }
          }
      }

      MyContextMenuItem hidePrivacyMaskItem = null;

      #region Barco
      #region Alarmzones
      MyContextMenuItem grpAlarmzoneItem = null;
      MyContextMenuItem alarmzoneItem = null;
      // The alarm zone submenu is built only on a video wall client, and only outside config and
      // archive mode.
      if (Configuration.Conf.IsVideowallClient && !ConfigMode && !IsArchiveMode)
      {
          if (gridObject != null)
          {
              grpAlarmzoneItem = new MyContextMenuItem();
              grpAlarmzoneItem.ID = ILayerContextMenuItemID.SelectAlarmZone;
              grpAlarmzoneItem.Text = Constants.GetString("BARCOGridLayer.Alarmzones");
              // -1 means the element has no alarm zone. Every AlarmZoneGridElement whose
              // GridElement equals the clicked element is visited, and the last match sets the
              // zone index.
              int alarmzoneindex = -1;
              foreach (AlarmZoneGridElement item in ((GridLayerEntity)Entity).AlarmZoneGridElements)
              {
                  if (item.GridElement.Equals(((GridLayerEntity)Entity).GridElements[nIndex]))
                  {
                      alarmzoneindex = item.AlarmZoneIndex;
                  }
              }

              // Four fixed zone entries reuse one variable, and each is added to the group before
              // the variable is replaced. An index of 3 checks only zone 3, while -1 or any value
              // above 4 leaves all four unchecked.
              alarmzoneItem = new MyContextMenuItem();
              alarmzoneItem.ID = ILayerContextMenuItemID.SelectAlarmZone1;
              alarmzoneItem.Text = Constants.GetString("BARCOGridLayer.Alarmzone") + " 1";
              grpAlarmzoneItem.addEntry(alarmzoneItem);
              if (alarmzoneindex == 1)
              {
                  alarmzoneItem.Checked = true;
              }
              else
              {
                  alarmzoneItem.Checked = false;
              }

              alarmzoneItem = new MyContextMenuItem();
              alarmzoneItem.ID = ILayerContextMenuItemID.SelectAlarmZone2;
              alarmzoneItem.Text = Constants.GetString("BARCOGridLayer.Alarmzone") + " 2";
              grpAlarmzoneItem.addEntry(alarmzoneItem);
              if (alarmzoneindex == 2)
              {
                  alarmzoneItem.Checked = true;
              }
              else
              {
                  alarmzoneItem.Checked = false;
              }

              alarmzoneItem = new MyContextMenuItem();
              alarmzoneItem.ID = ILayerContextMenuItemID.SelectAlarmZone3;
              alarmzoneItem.Text = Constants.GetString("BARCOGridLayer.Alarmzone") + " 3";
              grpAlarmzoneItem.addEntry(alarmzoneItem);
              if (alarmzoneindex == 3)
              {
                  alarmzoneItem.Checked = true;
              }
              else
              {
                  alarmzoneItem.Checked = false;
              }

              alarmzoneItem = new MyContextMenuItem();
              alarmzoneItem.ID = ILayerContextMenuItemID.SelectAlarmZone4;
              alarmzoneItem.Text = Constants.GetString("BARCOGridLayer.Alarmzone") + " 4";
              grpAlarmzoneItem.addEntry(alarmzoneItem);
              if (alarmzoneindex == 4)
              {
                  alarmzoneItem.Checked = true;
              }
              else
              {
                  alarmzoneItem.Checked = false;
              }
          }
      }
      #endregion
      #endregion

      MyContextMenuItem useAsDefaultFlyoutTemplateItem = new MyContextMenuItem();
      useAsDefaultFlyoutTemplateItem.ID = ILayerContextMenuItemID.UseAsDefaultFlyout;
      useAsDefaultFlyoutTemplateItem.Text = Constants.GetString("GridLayer.UseAsDefaultFlyoutTemplate");
      // The template entry is usable only when UseAsDefaultFlyoutTemplate has been assigned.
      useAsDefaultFlyoutTemplateItem.Enabled = this.UseAsDefaultFlyoutTemplate != null;
      useAsDefaultFlyoutTemplateItem.Image = this.popupImageList.Images[0];

      MyContextMenuItem useDefaultFlyoutPositionItem = new MyContextMenuItem();
      useDefaultFlyoutPositionItem.ID = ILayerContextMenuItemID.UseDefaultFlyout;
      useDefaultFlyoutPositionItem.Text = Constants.GetString("GridLayer.UseDefaultFlyoutPosition");
      // IsDefaultFlyoutTemplateDefined is invoked as a delegate and is checked for null first. The
      // checkmark also requires both the getter and setter delegates to be present and the getter
      // to return true.
      useDefaultFlyoutPositionItem.Enabled = (this.IsDefaultFlyoutTemplateDefined != null && this.IsDefaultFlyoutTemplateDefined());
      useDefaultFlyoutPositionItem.Checked = useDefaultFlyoutPositionItem.Enabled && this.GetUseDefaultFlyoutPosition != null && this.SetUseDefaultFlyoutPosition != null && this.GetUseDefaultFlyoutPosition();


      //Flyout request PTZ mastership
      MyContextMenuItem requestPtzLockGridobjectItem = null;
      MyContextMenuItem requestPtzUnlockGridobjectItem = null;
      // PTZ lock entries exist only for camera objects whose checkPTZ() returns true, and only
      // outside config and archive mode.
      if (gridObject is CameraGridObject && (gridObject as CameraGridObject).checkPTZ()
          && !ConfigMode && !IsArchiveMode)
      {
          requestPtzLockGridobjectItem = new MyContextMenuItem();
          requestPtzLockGridobjectItem.ID = ILayerContextMenuItemID.PTZLockRequest;
          requestPtzLockGridobjectItem.Text = Constants.GetString("GridLayer.RequestPTZLockGridobject");
          requestPtzLockGridobjectItem.Enabled = true;
          requestPtzUnlockGridobjectItem = new MyContextMenuItem();
          requestPtzUnlockGridobjectItem.ID = ILayerContextMenuItemID.PTZLockRelease;
          requestPtzUnlockGridobjectItem.Text = Constants.GetString("GridLayer.RequestPTZUnlockGridobject");
          requestPtzUnlockGridobjectItem.Enabled = false;
          // A positive lock ID equal to this client's ID means this client already holds the lock,
          // so only release is offered. Otherwise only the lock request is offered.
          long lockID = Configuration.Conf.GetLock(gridObject.Entity.InstallationID, gridObject.Entity.ID);
          if (lockID > 0 && lockID == Configuration.Conf.GetClientID(gridObject.Entity.InstallationID))
          {
              requestPtzLockGridobjectItem.Enabled = false;
              requestPtzUnlockGridobjectItem.Enabled = true;
          }
      }
      #endregion

      bool isEmbedded = Configuration.Conf.IsEmbedded;
      bool isGridLayerParentInSwitch = this.layerParentType == LayerParentType.SwitchedLayerTab;
      bool isArchiveMode = this.IsArchiveMode;
      bool configMode = ConfigMode;
      // Alarm recording entries are shown only in live viewing, not in archive or config mode.
      bool showRightFlyoutMenuEntries = !isArchiveMode && !configMode;

      // The assembly order below decides the menu's visual order. The resolution line always comes
      // first.
      returnValue.Add(resolutionInfoItem);
      returnValue.Add(MyContextMenuItem.CreateSeparator());


      // Outside embedded mode, close and delete are omitted in switched layer tabs, the focus tile
      // toggle appears only in config mode, and the flyout entries always follow.
      if (isEmbedded == false)
      {
          if (isGridLayerParentInSwitch == false)
          {
              returnValue.Add(closeItem);
              returnValue.Add(deleteItem);
          }
          if (configMode)
              returnValue.Add(focusTileInViewerItem);
          returnValue.Add(flyoutItem);
          returnValue.Add(alarmArchiveFlyoutItem);
          returnValue.Add(mulitSearchFlyoutItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }
      // iSearch as a direct entry appears only in archive mode outside a switched layer tab.
      if (isArchiveMode && isGridLayerParentInSwitch == false)
      {
          returnValue.Add(new_iSearchItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }
      // The export submenu always contains print and JPEG. AVI and client sequence export are
      // added only in archive mode outside a switched tab, and server export additionally only
      // when ArchivePanel is null.
      exportItem.addEntry(exportPrintItem);
      exportItem.addEntry(exportPictureItem);
      if (isArchiveMode && isGridLayerParentInSwitch == false)
      {
          exportItem.addEntry(exportAVIItem);
          exportItem.addEntry(exportClientItem);
          if (ArchivePanel == null)
          {
            exportItem.addEntry(exportServerItem);
          }
      }
      returnValue.Add(exportItem);
      // Time range update and override protection are offered only in archive mode and only when
      // the license is not a French license. Override protection also requires a video source.
      if (!iLicenseManager.License.IsFrenchLicense)
      {
          if (isArchiveMode)
          {
              returnValue.Add(updateTimeRangeItem);
              if (videoSourceEntity != null)
              {
                  returnValue.Add(overrideProtectionItem);
              }
          }
      }
      returnValue.Add(MyContextMenuItem.CreateSeparator());
      // Original size and the default flyout template entries belong to layers hosted in a
      // switched layer tab.
      if (isGridLayerParentInSwitch)
      {
          returnValue.Add(originalSizeItem);
          returnValue.Add(useAsDefaultFlyoutTemplateItem);
          returnValue.Add(useDefaultFlyoutPositionItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      if (trackingDataEntryItem != null)
      {
          returnValue.Add(trackingDataEntryItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      if (instantReplayItem != null)
      {
          returnValue.Add(instantReplayItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      // The variants with a comment are left out in embedded mode, so an embedded client gets only
      // the plain start and stop entries.
      if (videoSourceEntity != null)
      {
          if (showRightFlyoutMenuEntries)
          {
              returnValue.Add(alarmRecordingStartItem);
              if (!isEmbedded)
              {
                  returnValue.Add(alarmRecordingStartCommentItem);
              }
              returnValue.Add(alarmRecordingStopItem);
              if (!isEmbedded)
              {
                  returnValue.Add(alarmRecordingStopCommentItem);
              }
              returnValue.Add(MyContextMenuItem.CreateSeparator());
          }
      }

      if (activatePrivacyMaskItem != null)
      {
          returnValue.Add(activatePrivacyMaskItem);
          if (hidePrivacyMaskItem != null)
              returnValue.Add(hidePrivacyMaskItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      if (grpAlarmzoneItem != null)
      {
          returnValue.Add(grpAlarmzoneItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      // Both PTZ items are created together, so either both are added or neither is.
      if ((requestPtzLockGridobjectItem != null) || (requestPtzUnlockGridobjectItem != null))
      {
          returnValue.Add(requestPtzLockGridobjectItem);
          returnValue.Add(requestPtzUnlockGridobjectItem);
          returnValue.Add(MyContextMenuItem.CreateSeparator());
      }

      // Every menu with a target ends with Deselect, a separator and Cancel.
      returnValue.Add(deselectItem);
      returnValue.Add(MyContextMenuItem.CreateSeparator());
      returnValue.Add(cancelItem);
      return returnValue;
    }



    #endregion
  }
}
