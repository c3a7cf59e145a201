/*
 * Runs the layer's context menu and carries out the actions it offers. When the menu opens,
 * subscribers may cancel it; otherwise the menu is rebuilt from the entry list and every item is
 * wired back to one dispatcher. The dispatcher maps each item ID to an action on the grid object
 * stored in lastContextMenuTarget, and other views reach that same dispatcher through
 * PerformContextMenuAction. The actions include resizing, removal, flyouts over fixed time spans,
 * printing and JPEG export, archive export through whichever archive panel is set, overlay
 * toggles, alarm recording with an optional comment, PTZ locks and alarm zones. Client export
 * starts a silent ManualExporter for the first grid object's camera and keeps it so it can be
 * cancelled.
 */
namespace SolneDor.IVS.GridLayers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using log4net;
    using SolneDor.IVS;
    using SolneDor.IVS.CoreServiceProxies;
    using SolneDor.IVS.Events;
    using SolneDor.IVS.GridObjects;
    using SolneDor.IVS.Globals;
    using SolneDor.IVS.Layers;
    using SolneDor.IVS.Renderer;
    using SolneDor.IVS.CyreRixs;
    using SolneDor.IVS.Utils;
    using SolneDor.IVS.VideoWallInterface;

	/// <summary>
    /// Base class for a layer visualizing Entities (grid objects) in video cells
    /// </summary>
    public partial class GridLayer : UserLayer
    {
        #region Events

        /// <summary>
        /// Dispatches a menu item ID against lastContextMenuTarget. With no target recorded it
        /// returns at once, so an ID arriving through PerformContextMenuAction without a prior menu
        /// target does nothing, even for Close and the default-flyout entries that do not use the
        /// target. Camera actions receive the target through 'as CameraGridObject', so a non-camera
        /// target reaches them as null, and the handlers in this file then skip their work. Cancel,
        /// and any ID without a branch, is ignored.
        /// </summary>
        protected virtual void onContextMenuClicked(ILayerContextMenuItemID entryID)
        {
			if(lastContextMenuTarget == null)
			{
				return;
			}

			//NOTE: lastContextMenuTarget can't be null at this point
			if(entryID == ILayerContextMenuItemID.Cancel)
			{
				//Nothing to do
			}
			else if(entryID == ILayerContextMenuItemID.OriginalSize)
			{
				resizeToOriginalSize(lastContextMenuTarget);
			}
			else if(entryID == ILayerContextMenuItemID.Close)
			{
				fireLayerClosed();
			}
			else if(entryID == ILayerContextMenuItemID.Remove)
			{
				removeGridObject(lastContextMenuTarget);
			}
			else if(entryID == ILayerContextMenuItemID.FocusTile)
			{
				this.miFocusTile_Click(this, EventArgs.Empty);
			}
			else if(entryID == ILayerContextMenuItemID.ShowFlyout)
			{
				// With no further arguments this uses the default flyout behaviour;
				// the alarm archive flyout passes true instead.
				requestFlyout(lastContextMenuTarget);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_Alarm)
			{
				requestFlyout(lastContextMenuTarget, true);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_01min)
			{
				// Spans are in milliseconds: 60 * 1000 is one minute, and the following branches
				// scale it, e.g. 5 * 60 * 1000 = 300000 for five minutes.
				requestFlyout(lastContextMenuTarget, false, false, 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_02min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 2 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_05min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 5 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_10min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 10 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_15min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 15 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_30min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 30 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ArchiveFlyout_60min)
			{
				requestFlyout(lastContextMenuTarget, false, false, 60 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_01min)
			{
				// The iSearch flyout entries use the same spans as the archive flyout entries above
				// and differ only in passing true as the third argument.
				requestFlyout(lastContextMenuTarget, false, true, 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_02min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 2 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_05min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 5 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_10min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 10 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_15min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 15 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_30min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 30 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.ISearchFlyout_60min)
			{
				requestFlyout(lastContextMenuTarget, false, true, 60 * 60 * 1000);
			}
			else if(entryID == ILayerContextMenuItemID.Print)
			{
				printSingleImage(lastContextMenuTarget);
			}
			else if(entryID == ILayerContextMenuItemID.ExportJpeg)
			{
				exportSingleImage(lastContextMenuTarget);
			}
			else if(entryID == ILayerContextMenuItemID.ExportAvi)
			{
				exportSequenceAvi(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.ExportSolneDorSequenceClient)
			{
				exportSequenceSolneDorClient(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.ExportSolneDorSequenceServer)
			{
				exportSequenceSolneDorServer(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.UpdateTimeranges)
			{
				updateTimerange(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.RecordingOverrideProtection)
			{
				setRecordingOverride(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.ISearch)
			{
				// iSearch needs a camera target; for any other grid object this branch does
				// nothing.
				CameraGridObject cameraGridObject = lastContextMenuTarget as CameraGridObject;
				if(cameraGridObject != null)
				{
					this.ISearchEntity = cameraGridObject.Entity;
					this.StartISearch();
				}
			}
			else if(entryID == ILayerContextMenuItemID.TrackingDataObjects)
			{
				toggleShowTrackingDataObjects(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.TrackingDataRules)
			{
				toggleShowTrackingDataRules(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.TrackingDataSymbolic)
			{
				toggleShowTrackingDataSymbolic(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.TrackingDataClassifications)
			{
				toggleShowTrackingDataClassifications(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.TrackingDataCounts)
			{
				toggleShowTrackingDataCounts(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.AlarmRecordingStart)
			{
				startAlarmRecording(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.AlarmRecordingStartWithComment)
			{
				startAlarmRecordingWithComment(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.AlarmRecordingStop)
			{
				stopAlarmRecording(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.AlarmRecordingStopWithComment)
			{
				stopAlarmRecordingWithComment(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.PrivacyMasking)
			{
				togglePrivacyMasking(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.UseAsDefaultFlyout)
			{
				UseAsDefaultFlyoutTemplate();
			}
			else if(entryID == ILayerContextMenuItemID.UseDefaultFlyout)
			{
				// The stored flag is flipped first and the new value then passed on, so a second
				// click restores the previous setting.
				useDefaultFlyoutPosition = !useDefaultFlyoutPosition;
				SetUseDefaultFlyoutPosition(useDefaultFlyoutPosition);
			}
			else if(entryID == ILayerContextMenuItemID.PTZLockRequest)
			{
				requestPTZLock(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.PTZLockRelease)
			{
				releasePTZLock(lastContextMenuTarget as CameraGridObject);
			}
			else if(entryID == ILayerContextMenuItemID.SelectAlarmZone1)
			{
				// Zones are passed as the numbers one to four, matching the four SelectAlarmZone
				// entries.
				selectAlarmZone(lastContextMenuTarget, 1);
			}
			else if(entryID == ILayerContextMenuItemID.SelectAlarmZone2)
			{
				selectAlarmZone(lastContextMenuTarget, 2);
			}
			else if(entryID == ILayerContextMenuItemID.SelectAlarmZone3)
			{
				selectAlarmZone(lastContextMenuTarget, 3);
			}
			else if(entryID == ILayerContextMenuItemID.SelectAlarmZone4)
			{
				selectAlarmZone(lastContextMenuTarget, 4);
			}
			else if(entryID == ILayerContextMenuItemID.Deselect)
			{
				deselectTile(lastContextMenuTarget);
			}
        }

        /// <summary>
        /// Runs before the menu is shown. A subscriber to OnContextMenuOpening may set Cancel to
        /// suppress the menu; with no subscriber Cancel is forced to false, so the menu opens. If
        /// the menu is not cancelled, its items are cleared and rebuilt from
        /// getILayerContextMenuEntries on every opening rather than kept from the last one.
        /// </summary>
        protected virtual void onContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
        {
			if(OnContextMenuOpening != null)
			{
				OnContextMenuOpening(this, args);
			}
			else
			{
				args.Cancel = false;
			}

			if(!args.Cancel)
			{
				_contextMenu.Items.Clear();

				List<MyContextMenuItem> entries = getILayerContextMenuEntries();

				foreach(MyContextMenuItem entry in entries)
				{
					// The dispatcher is passed as the click callback, so menu clicks and
					// PerformContextMenuAction end in the same method.
					_contextMenu.Items.Add(entry.CreateToolStripMenuItem(onContextMenuClicked));
				}
			}
        }
        #endregion Events

        #region public methods

        /// <summary>
        /// Returns all context menu entries to display them inside a view specific context menu.
        /// </summary>
        public override IEnumerable<ILayerContextMenuItem> GetContextMenuEntries()
        {
			// Uses the same entry list as the built-in menu, so a view's own menu offers identical
			// entries. ConvertAll copies them into a new list typed as the interface.
			return getILayerContextMenuEntries().ConvertAll<ILayerContextMenuItem>( delegate(MyContextMenuItem entry) { return entry;} );
        }

		/// <summary>
		/// Performs the action for the given Context Menu Item ID.
		/// </summary>
		/// <param name="id">The ID of the action to be performed.</param>
		public override void PerformContextMenuAction(ILayerContextMenuItemID id)
		{
			// Takes the same path as a menu click, so it also depends on lastContextMenuTarget
			// having been set.
			onContextMenuClicked(id);
		}
        #endregion

		#region Export Support

		/// <summary>
		/// Starts a silent client-side export of one camera over the given time span, and requires
		/// gridObjects to hold at least one entry. The exporter is stored in _currentExporter so
		/// CancelExportToClient can stop it; a later call replaces that reference with a new
		/// exporter. Completion and progress reach the caller only through the two callbacks.
		/// </summary>
		public override void BeginExportToClient(string exportDirectory, string password,
												  DateTime start, DateTime stop,
												  bool exportStandardRecordings, bool exportAlarmRecordings,
												  int bandwidthLimit,
												  Action<Error> onExportEnded, Action<float> onProgressUpdate)
		{
			ManualExportInfo exportInfo = new ManualExportInfo();

			exportInfo.TransferDataToClient = true;
			exportInfo.CreateSubdirectories = false;
			exportInfo.LocalExportPath = exportDirectory;
			exportInfo.UseStandardPassword = false;
			// The password is passed on as the MD5 hash from Utilities.CreateMD5, and
			// UseStandardPassword is off so that this password applies.
			exportInfo.Password = Utilities.CreateMD5(password);
			// Start and stop are converted to the long timestamp format of TimeUtils.
			exportInfo.StartTimestamp = TimeUtils.DateTimeToLong(start);
			exportInfo.StopTimestamp = TimeUtils.DateTimeToLong(stop);

			// overwrite the values of the GUI
			exportInfo.ExportAlarmRecording = exportAlarmRecordings;
			exportInfo.ExportStandardRecordung = exportStandardRecordings;
			exportInfo.BandwidthLimit = bandwidthLimit;
			exportInfo.GetAdditionalData = null;
			exportInfo.SilentExport = true;

			exportInfo.OnFinished = onExportEnded;
			exportInfo.OnProgressFeedback = onProgressUpdate;

			// Only the entity of gridObjects[0] is added; any other grid objects in the layer are
			// not exported.
			exportInfo.Cameras.Add(new EntityIdentifier(gridObjects[0].Entity));

			_currentExporter = new ManualExporter(exportInfo);
			_currentExporter.StartExport();
		}

		public override void CancelExportToClient()
		{
			// Stops the most recently started exporter, if there is one. The reference is kept
			// afterwards, so calling this again calls StopExport on the same exporter.
			if(_currentExporter != null)
			{
				_currentExporter.StopExport(true);
			}
		}

		#endregion

		/// <summary>
		/// Prints the grid object's current image, cropped to its zoomed area, after the user adds
		/// a comment in a dialog. The recording time defaults to ActualTime and is replaced by the
		/// archive time for either archive grid object type. A null object or a null image prints
		/// nothing, and cancelling the comment dialog skips printing.
		/// </summary>
		private void printSingleImage(GridObject gridObject)
		{
			if(gridObject != null)
			{
				Image printImage = gridObject.GetImage();
				DateTime recordingTime = gridObject.ActualTime;
				if(gridObject is ArchiveCameraGridObjectEx)
				{
					recordingTime = TimeUtils.LongToDateTime((gridObject as ArchiveCameraGridObjectEx).Time);
				}
				if(gridObject is ArchiveCameraGridObject)
				{
					recordingTime = TimeUtils.LongToDateTime((gridObject as ArchiveCameraGridObject).Time);
				}
				// Without an image the rectangle is Empty, and its height of 0 skips the cropping
				// below. Example: a zoom onto a 320x240 area yields a new 320x240 bitmap that
				// holds just that region.
				Rectangle zoomedRectangle = printImage != null ? gridObject.GetZoomedRectangle(printImage.Width) : Rectangle.Empty;

				// A height of 1 or less counts as no zoom, and the full image is printed.
				if(zoomedRectangle.Height > 1)
				{
					Image newPrintImage = new Bitmap(zoomedRectangle.Width, zoomedRectangle.Height);
					Graphics g = Graphics.FromImage(newPrintImage);
					g.DrawImage(printImage, new System.Drawing.Rectangle(0, 0, newPrintImage.Width, newPrintImage.Height), zoomedRectangle, GraphicsUnit.Pixel);
					g.Dispose();
					// From here on the clone of the cropped bitmap is what gets printed.
					printImage = (Image)newPrintImage.Clone();
				}

				if(printImage != null)
				{
					PrintingInformation currentPrintInformation = new PrintingInformation(printImage,
																						  recordingTime,
																						  gridObject.Entity.InstallationID,
																						  gridObject.Entity.ID,
																						  gridObject.Entity.Name, "");


					PrintCommentForm dlg = new PrintCommentForm();
					dlg.TopLevel = true;
					dlg.Image = printImage;
					dlg.CamName = currentPrintInformation.CameraName;
					// Both timestamps are formatted as short date, a dash, then long time.
					dlg.RecordingTimestamp = currentPrintInformation.ImageTimeStamp.ToShortDateString() + " - " + currentPrintInformation.ImageTimeStamp.ToLongTimeString();
					dlg.PrintTimestamp = currentPrintInformation.PrintTimeStamp.ToShortDateString() + " - " + currentPrintInformation.PrintTimeStamp.ToLongTimeString();
					dlg.UserName = currentPrintInformation.UserName;

					Utilities.PrepareShowDialog();
					DialogResult result = dlg.ShowDialog(this.ParentForm);
					Utilities.ShowDialogEnded();

					if(result == DialogResult.OK)
					{
						currentPrintInformation.Comment = dlg.UserComment;

						// The extra lines come from an optional callback. Only the first two
						// entries are used; a longer array is logged as a warning and the rest is
						// dropped.
						if(this.GetAdditionalInfosForPrinting != null)
						{
							IEnumerable<string>[] additionalInfos = GetAdditionalInfosForPrinting();
							if(additionalInfos != null && additionalInfos.Length > 0)
							{
								currentPrintInformation.AdditonalInfo1 = additionalInfos[0];
								if(additionalInfos.Length > 1)
								{
									currentPrintInformation.AdditonalInfo2 = additionalInfos[1];
								}

								if(additionalInfos.Length > 2)
								{
									log.WarnFormat("[{0}.{1}] More additional printing infos than supported. Maximum is 2, values is {2}", getName(), "miPrint_Click", additionalInfos.Length);
								}
							}
						}

						// Printing is wrapped in the same PrepareShowDialog/ShowDialogEnded pair
						// as the comment dialog and gets ParentForm as its owner.
						Utilities.PrepareShowDialog();
						ImageProcessing.Print(currentPrintInformation, this.ParentForm);
						Utilities.ShowDialogEnded();
					}
				}
			}
		}

		/// <summary>
		/// Saves the current image as a JPEG with the camera name and recording time written below
		/// it. Before saving, it announces an export event through CoreServiceHelper carrying the
		/// user, the camera, the media time and the target path. A null object, a null image or a
		/// cancelled file dialog changes nothing.
		/// </summary>
		private void exportSingleImage(GridObject gridObject)
		{
			if(gridObject != null)
			{
				Image image = gridObject.GetImage();
				if(image == null)
				{
					return;
				}

				//Open SaveFileDialog
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.InitialDirectory = "";
				dlg.Filter = Constants.GetString("GridLayer.JpgFilter");
				dlg.FilterIndex = 1;
				dlg.RestoreDirectory = true;

				Utilities.PrepareShowDialog();
				DialogResult result = dlg.ShowDialog(this.ParentForm);
				Utilities.ShowDialogEnded();

				if(result == DialogResult.OK && dlg.FileName != null)
				{
					Guid installationId = gridObject.Entity.InstallationID;
					IAuthMgrProxy authProxy = CoreServiceHelper.GetIAuthMgrProxy(installationId);

					VideoSourceUserExportSingleArgs evt = new VideoSourceUserExportSingleArgs();
					evt.ID = CoreServiceHelper.NextEventID(installationId);
					evt.InstallationID = installationId;
					evt.CauseID = authProxy.UserInfo.ID;
					evt.SolneDorUser = authProxy.UserInfo.Name;
					evt.SourceID = gridObject.Entity.ID;
					evt.VideoSourceName = gridObject.Entity.Name;
					// The announced media time always uses ActualTime, while the caption below
					// uses the archive time for archive grid objects.
					evt.MediaTime = TimeUtils.DateTimeToLong(gridObject.ActualTime);
					evt.ExportTarget = dlg.FileName;
					evt.ActiveDirectoryUser = authProxy.ActiveDirectoryUsername;
					CoreServiceHelper.BeginAnnounce(evt);

					DateTime recordingTime = gridObject.ActualTime;
					if(gridObject is ArchiveCameraGridObjectEx)
					{
						recordingTime = TimeUtils.LongToDateTime((gridObject as ArchiveCameraGridObjectEx).Time);
					}
					if(gridObject is ArchiveCameraGridObject)
					{
						recordingTime = TimeUtils.LongToDateTime((gridObject as ArchiveCameraGridObject).Time);
					}
					string text = gridObject.Entity.Name + " " + recordingTime.ToShortDateString() + " " + recordingTime.ToLongTimeString();
					// The image returned by PutTextBelowImage, which carries the caption, is the
					// one saved.
					Image newImage = ImageProcessing.PutTextBelowImage(image, text);
					newImage.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
				}
			}
		}

		/// <summary>
		/// Runs only in archive mode. When ArchivePanel is set it gets the installation, the camera
		/// ID and the image size; otherwise ArchivePanelEx gets the grid object together with its
		/// overlay flags and dewarping options.
		/// </summary>
		private void exportSequenceAvi(CameraGridObject gridObject)
		{
			if(!IsArchiveMode)
			{
				return;
			}

			if(gridObject != null)
			{
				Image image = gridObject.GetImage();
				if(image != null)
				{
					if(this.ArchivePanel != null)
					{
						ArchivePanel.ShowAviDialog(gridObject.Entity.InstallationID, gridObject.Entity.ID, image.Width, image.Height);
					}
					else
					{
						// The grid object must implement IArchiveGridObjectEx here, or the cast
						// throws InvalidCastException.
						ArchivePanelEx.ShowAviDialog((IArchiveGridObjectEx)gridObject, image.Width, image.Height,
													 gridObject.ShowTrackingData, gridObject.ShowRules, gridObject.ShowClassification, gridObject.cyreRix.GetDewarpingOptions());
					}
				}
			}
		}

		/// <summary>
		/// Chooses the panel the same way as the AVI export: ArchivePanel when it is set, otherwise
		/// ArchivePanelEx with true as the first argument; the server variant below passes false.
		/// </summary>
		private void exportSequenceSolneDorClient(CameraGridObject gridObject)
		{
			if(!IsArchiveMode)
			{
				return;
			}

			if(gridObject != null)
			{
				VideoSourceEntity videoSourceEntity = gridObject.Entity as VideoSourceEntity;
				if(this.ArchivePanel != null)
				{
					ArchivePanel.ShowImageExportDialog(videoSourceEntity.InstallationID, videoSourceEntity.ID, videoSourceEntity.MultiMediaDBID);
				}
				else
				{
					ArchivePanelEx.ShowImageExportDialog(true, (IArchiveGridObjectEx)gridObject, videoSourceEntity.MultiMediaDBID);
				}
			}
		}

		/// <summary>
		/// Only ArchivePanelEx offers this export, so with only ArchivePanel set the click does
		/// nothing.
		/// </summary>
		private void exportSequenceSolneDorServer(CameraGridObject gridObject)
		{
			if(!IsArchiveMode)
			{
				return;
			}
			if(gridObject != null)
			{
				VideoSourceEntity videoSourceEntity = gridObject.Entity as VideoSourceEntity;
				if(this.ArchivePanelEx != null)
				{
					ArchivePanelEx.ShowImageExportDialog(false, (IArchiveGridObjectEx)gridObject, videoSourceEntity.MultiMediaDBID);
				}
			}
		}

		/// <summary>
		/// Adapts the size of the parent form so that the grid object is shown in its preferred size.
		/// </summary>
		/// <param name="gridObject"></param>
		private void resizeToOriginalSize(GridObject gridObject)
		{
			if(gridObject != null)
			{
				// Resizes only when the layer sits in a form and both preferred dimensions are
				// above 1.
				Form parentForm = this.FindForm();
				if(parentForm != null)
				{
					if(gridObject.PreferredWidth > 1 && gridObject.PreferredHeight > 1)
					{
						if(this.Parent == parentForm)
						{
							// Client size is the preferred size plus the layer's border (Size
							// minus ClientSize). Example: 640x480 with a 2-pixel border on each
							// side gives 644x484.
							parentForm.ClientSize = new Size(gridObject.PreferredWidth + (this.Size.Width - this.ClientSize.Width),
															 gridObject.PreferredHeight + (this.Size.Height - this.ClientSize.Height));
						}
						else
						{
							// When the layer is nested, the extra client space the form has beyond
							// the parent control is added as well. Example: a parent 800 wide
							// inside a client area 820 wide adds another 20 to the width.
							parentForm.ClientSize = new Size(gridObject.PreferredWidth + (this.Size.Width - this.ClientSize.Width) + (parentForm.ClientSize.Width - this.Parent.Width),
															 gridObject.PreferredHeight + (this.Size.Height - this.ClientSize.Height) + (parentForm.ClientSize.Height - this.Parent.Height));
						}
					}
				}
			}
		}

		/// <summary>
		/// ArchivePanel takes priority and needs the installation and camera IDs. ArchivePanelEx
		/// refreshes without arguments. With neither panel set, only a warning is logged.
		/// </summary>
		private void updateTimerange(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				if(this.ArchivePanel != null)
				{
					ArchivePanel.UpdateTimeRange(gridObject.Entity.InstallationID, gridObject.Entity.ID);
				}
				else if(this.ArchivePanelEx != null)
				{
					ArchivePanelEx.UpdateTimeRange();
				}
				else
				{
					log.Warn("[GridLayer.miUpdateTimeRange_Click] No Archive Panel");
				}
			}
		}

		/// <summary>
		/// Needs both archive mode and ArchivePanelEx; otherwise the click does nothing.
		/// </summary>
		private void setRecordingOverride(CameraGridObject gridObject)
		{
			if(!IsArchiveMode)
			{
				return;
			}
			if(gridObject != null)
			{
				VideoSourceEntity videoSourceEntity = gridObject.Entity as VideoSourceEntity;
				if(this.ArchivePanelEx != null)
				{
					ArchivePanelEx.ShowRecordingOverrideProtectionDialog((IArchiveGridObjectEx)gridObject, videoSourceEntity.MultiMediaDBID);
				}
			}
		}

		/// <summary>
		/// Each tracking toggle flips one overlay flag on the camera's picture and works only when
		/// that picture is a DShowPicture. Clicking the same toggle twice restores the original
		/// value.
		/// </summary>
		private void toggleShowTrackingDataObjects(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;
				if(picture != null)
				{
					picture.ShowTrackingData = !picture.ShowTrackingData;
				}
			}
		}

		private void toggleShowTrackingDataRules(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;
				if(picture != null)
				{
					picture.ShowRules = !picture.ShowRules;
				}
			}
		}

		private void toggleShowTrackingDataSymbolic(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;
				if(picture != null)
				{
					picture.ShowSymbolic = !picture.ShowSymbolic;
				}
			}
		}

		private void toggleShowTrackingDataCounts(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;
				if(picture != null)
				{
					picture.ShowCounts = !picture.ShowCounts;
				}
			}
		}

		private void toggleShowTrackingDataClassifications(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;
				if(picture != null)
				{
					picture.ShowClassification = !picture.ShowClassification;
				}
			}
		}

		private void togglePrivacyMasking(CameraGridObject gridObject)
		{
			if(gridObject != null)
			{
				// This flag is flipped on the grid object itself, not on its picture.
				gridObject.BSuppressPrivacyMask = !gridObject.BSuppressPrivacyMask;
			}
		}

		private void setSpecialEffect(CameraGridObject gridObject, string specialEffectName)
		{
			if(gridObject != null)
			{
				// The name is stored as given, with no check.
				gridObject.privacySpecialFeature = specialEffectName;
			}
		}

		private void setTimeShift(CameraGridObject gridObject, int numberOfFrames)
		{
			if(gridObject != null)
			{
				DShowPicture picture = gridObject.cyreRix as DShowPicture;

				if(picture != null)
				{
					// Zero frames builds a disabled Timeshift and any other count an enabled one.
					// The third argument is twelve times the frame count, e.g. 5 frames gives 60.
					if(numberOfFrames == 0)
					{
						picture.Timeshift = new Timeshift(false, numberOfFrames, numberOfFrames * 12);
					}
					else
					{
						picture.Timeshift = new Timeshift(true, numberOfFrames, numberOfFrames * 12);
					}
				}
			}
		}

		/// <summary>
		/// Starts the alarm recording first and asks for a comment only if that succeeded, so no
		/// comment is sent without a started recording. An empty comment or a cancelled dialog
		/// sends nothing, and the recording stays started.
		/// </summary>
		private void startAlarmRecordingWithComment(CameraGridObject gridObject)
		{
			ClientAlarmRecordingArgs args = this.startAlarmRecording(gridObject);

			if(args != null)
			{
				UserCommentForm commentForm;
				commentForm = new UserCommentForm();
				commentForm.TopLevel = true;

				Utilities.PrepareShowDialog();
				DialogResult result = commentForm.ShowDialog(this.ParentForm);
				Utilities.ShowDialogEnded();

				if(result == DialogResult.OK)
				{
					string userComment = commentForm.UserComment;

					if(!string.IsNullOrEmpty(userComment))
					{
						// Looks up the entity named by args.SourceID and puts the ID of its parent
						// into the comment event.
						long mediaServerID = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).GetLocalEntity(args.SourceID).Parent.ID;
						// Reuses the recording event's ID, cause and time, so the comment is tied
						// to that event.
						UserCommentArgs evt = new UserCommentArgs(args.ID, mediaServerID, args.CauseID, args.Time, userComment, args.ActiveDirectoryUser);

						evt.InstallationID = args.InstallationID;
						evt.Action = UserCommentArgs.ActionType.AlarmRecordingComment;
						CoreServiceHelper.BeginAnnounce(evt);
					}
				}
			}
		}

		/// <summary>
		/// Starts an alarm recording by triggering the first child of the camera whose type is a
		/// TriggerIO subtype, then announces a ClientAlarmRecordingArgs event for it. It returns
		/// that event, or null when the object is null, no such child exists or TriggerAction does
		/// not return OK, so callers can tell whether the recording started.
		/// </summary>
		private ClientAlarmRecordingArgs startAlarmRecording(CameraGridObject gridObject)
		{
			ClientAlarmRecordingArgs args = null;

			if(gridObject != null)
			{
				Guid installationId = gridObject.Entity.InstallationID;
				IEntityMgrProxy entMgr = CoreServiceHelper.GetIEntityMgrProxy(installationId);
				// The camera is read from the User tree by the grid entity's ID.
				IEntity cam = entMgr.GetLocalEntity(TreeType.User, gridObject.Entity.ID);
				IEntity inputConnectorPin = cam.Children.Find(child => entMgr.IsSubType(EntityType.TriggerIO, child.Type));

				if(inputConnectorPin != null)
				{
					Error err = entMgr.TriggerAction(inputConnectorPin.ID);
					if(err == Error.OK)
					{
						IAuthMgrProxy authManager = CoreServiceHelper.GetIAuthMgrProxy(installationId);
						long userId = authManager.UserEntity.UserID;
						// The event carries the next event ID, the local DateTime.Now and the
						// current user's ID.
						args = new ClientAlarmRecordingArgs(entMgr.NextEventID, inputConnectorPin.ID, userId, DateTime.Now, authManager.ActiveDirectoryUsername, true);

						args.InstallationID = installationId;
						CoreServiceHelper.BeginAnnounce(args);

					}
				}
			}
			return args;
        }
	}
}
