/*
 * Context-menu and helper actions for the tiles of a grid layer. Most click handlers convert the
 * stored screen point `popupPoint` to client coordinates, resolve it to a tile index with
 * `getObjectAtPt`, and return when the index is negative. Otherwise they act on
 * `gridObjects[ctrl]`: they toggle overlays or locks, clear tiles, export or print, or raise
 * flyout requests. The flyout requests carry a time span computed from the menu item's `Tag`.
 * Stopping an alarm recording triggers the camera's action-recording child entity and announces
 * the event, and the comment variant then announces a user comment tied to that event. The
 * SmartSearch region runs a search dialog, shows the results, and seeks the archive panel on the
 * UI thread. The videowall helpers apply only when the layer holds exactly one
 * `VideowallScreenLayoutGridObject`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Utils;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.VideoWallInterface;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.GridLayers
{
    public partial class GridLayer : UserLayer
    {
        /// <summary>
        /// Stops the recording through `stopAlarmRecording` and asks for a comment only when that
        /// call returned event args, that is, when the trigger succeeded. A cancelled dialog or an
        /// empty comment leaves the stop announced but adds no comment.
        /// </summary>
        void stopAlarmRecordingWithComment(CameraGridObject gridObject)
        {
            ClientAlarmRecordingArgs args = this.stopAlarmRecording(gridObject);
            if (args != null)
            {
                UserCommentForm commentForm = new UserCommentForm();
                commentForm.TopLevel = true;
                // `PrepareShowDialog` and `ShowDialogEnded` are kept as a pair around the modal
                // `ShowDialog`, owned by the parent form, so whatever the first sets up is ended
                // once the dialog closes.
                SolneDor.IVS.Globals.Utilities.PrepareShowDialog();
                DialogResult result = commentForm.ShowDialog(this.ParentForm);
                SolneDor.IVS.Globals.Utilities.ShowDialogEnded();
                if (result == DialogResult.OK)
                {
                    string comment = commentForm.UserComment;
                    if (!string.IsNullOrEmpty(comment))
                    {
                        // The section ID is the parent ID of the entity looked up by the stop
                        // event's `SourceID`.
                        long sectionID = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).GetLocalEntity(args.SourceID).Parent.ID;
                        // The comment reuses the stop event's ID, cause, time and directory user,
                        // so it is linked to that specific recording event.
                        UserCommentArgs commentArgs = new UserCommentArgs(args.ID, sectionID, args.CauseID, args.Time, comment, args.ActiveDirectoryUser);
                        
                        commentArgs.InstallationID = args.InstallationID;
                        
                        // The action type marks the announcement as a comment on an alarm
                        // recording and not some other kind of comment.
                        commentArgs.Action = UserCommentArgs.ActionType.AlarmRecordingComment;
                        CoreServiceHelper.BeginAnnounce(commentArgs);
                    }
                }
            }

        }

        /// <summary>
        /// Returns null in three cases: the tile is null, the camera has no action-recording child,
        /// or `TriggerAction` reports an error. Only on `Error.OK` are the args built, announced
        /// and returned to the caller.
        /// </summary>
        ClientAlarmRecordingArgs stopAlarmRecording(CameraGridObject gridObject)
        {
            ClientAlarmRecordingArgs stopArgs = null;
            if (gridObject != null)
            {
                Guid installationID = gridObject.Entity.InstallationID;
                IEntityMgrProxy entMgr = CoreServiceHelper.GetIEntityMgrProxy(installationID);

                // The camera entity is resolved in the Admin tree from the tile's entity ID, using
                // the installation's entity manager.
                IEntity cameraEnt = entMgr.GetLocalEntity(TreeType.Admin, gridObject.Entity.ID);
                
                // `Find` takes the first child whose type is a subtype of `ActionRecording` and
                // yields null when none matches; the next check handles that case.
                IEntity alarmRecordingEnt = cameraEnt.Children.Find(child => entMgr.IsSubType(EntityType.ActionRecording, child.Type));

                if (alarmRecordingEnt != null)
                {
                    // Triggering the action-recording entity is the operation this method
                    // performs. Any result other than `Error.OK` leaves `stopArgs` null.
                    Error error = entMgr.TriggerAction(alarmRecordingEnt.ID);
                    if (error == Error.OK)
                    {
                        IAuthMgrProxy authMgr = CoreServiceHelper.GetIAuthMgrProxy(installationID);
                        long userID = authMgr.UserEntity.UserID;
                        
                        // The event gets a fresh ID from `NextEventID`, the recording entity's ID,
                        // the logged-in user's ID, the local time and the directory user name. The
                        // final flag is passed as false.
                        stopArgs = new ClientAlarmRecordingArgs(entMgr.NextEventID, alarmRecordingEnt.ID, userID, DateTime.Now, authMgr.ActiveDirectoryUsername, false);
                        stopArgs.InstallationID = installationID;

                        // The args are announced here and also returned, so
                        // `stopAlarmRecordingWithComment` can reuse their IDs for the comment.
                        CoreServiceHelper.BeginAnnounce(stopArgs);
                    }
                }
            }

            return stopArgs;
        }

        /// <summary>
        /// Null-tolerant wrapper: a null tile is ignored.
        /// </summary>
        void requestPTZLock(CameraGridObject gridObject)
        {
            if (gridObject != null)
            {
                gridObject.RequestPTZLock();
            }
        }

        void releasePTZLock(CameraGridObject gridObject)
        {
            if (gridObject != null)
            {
                gridObject.ReleasePTZLock();
            }
        }

        /// <summary>
        /// Null-tolerant wrapper around `ObjDeselect`.
        /// </summary>
        void deselectTile(GridObject gridObject)
        {
            if (gridObject != null)
            {
                gridObject.ObjDeselect();
            }
        }

        /// <summary>
        /// Finds the tile by reference and clears its slot by replacing it with an empty entity ID.
        /// Only the first match is cleared, and a tile not in the list changes nothing.
        /// </summary>
        protected void removeGridObject(GridObject go)
        {
            for (int i = 0; i < gridObjects.Count; i++)
            {
                if (gridObjects[i] == go)
                {
                    replaceGridElement(i, Guid.Empty, 0);
                    break;
                }
            }
        }

        /// <summary>
        /// Converts the tile reference to its index and delegates to the index-based overload. An
        /// unknown tile selects nothing.
        /// </summary>
        protected void selectAlarmZone(GridObject go, int AlarmZoneIndex)
        {
            for (int i = 0; i < gridObjects.Count; i++)
            {
                if (gridObjects[i] == go)
                {
                    selectAlarmZone(i, AlarmZoneIndex);
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles whether the element under the popup point is a focus tile. Membership is kept in
        /// the entity's `FocusTileGridElements`, and the tile's `IsFocusTile` flag mirrors it.
        /// </summary>
        private void miFocusTile_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miFocusTile_Click]";
            log.Debug(logLocator);

            int ctrl;

            // `popupPoint` is in screen coordinates, so it is converted to client coordinates
            // before hit-testing the tiles.
            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            //Remove Any focus tile at target position
            replaceGridElement(ctrl, Guid.Empty, 0);

            // The index is resolved again after `replaceGridElement`, so `ctrl` refers to whatever
            // sits under the point once the slot has been cleared.
            pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            // The element and the tile object are read with the same index, which relies on
            // `GridElements` and `gridObjects` staying aligned.
            GridElement element = ((GridLayerEntity)this.Entity).GridElements[ctrl];
            GridObject gObj = gridObjects[ctrl];
            // When the element is already in the list it is removed and the flag cleared;
            // otherwise it is added and the flag set. Two clicks restore the original state.
            if (((GridLayerEntity)this.Entity).FocusTileGridElements.Contains(element))
            {
                ((GridLayerEntity)this.Entity).FocusTileGridElements.Remove(element);
                gObj.IsFocusTile = false;
            }
            else
            {
                ((GridLayerEntity)this.Entity).FocusTileGridElements.Add(element);
                gObj.IsFocusTile = true;
            }
            // The grid is redrawn first, then listeners are told the layer changed, so they see
            // the updated focus-tile list.
            this.redrawGrid();
            if (this.OnGridLayerChanged != null)
            {
                this.OnGridLayerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows or hides tracking data on the tile's picture. The new value is the inverse of the
        /// menu item's `Checked` state at the moment of the click.
        /// </summary>
        private void miTrackingData_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTrackingData_Click]";
            log.Debug(logLocator);

            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj != null)
            {
                ((DShowPicture)((CameraGridObject)gObj).cyreRix).ShowTrackingData = !menu.Checked;
            }
        }

        /// <summary>
        /// Same pattern as the tracking-data toggle, applied to the rules overlay.
        /// </summary>
        private void miTrackingDataRules_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTrackingDataRules_Click]";
            log.Debug(logLocator);

            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj != null)
            {
                ((DShowPicture)((CameraGridObject)gObj).cyreRix).ShowRules = !menu.Checked;
            }
        }

        /// <summary>
        /// Same pattern, applied to the symbolic overlay.
        /// </summary>
        private void miTrackingDataSymbolic_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTrackingDataSymbolic_Click]";
            log.Debug(logLocator);

            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj != null)
            {
                ((DShowPicture)((CameraGridObject)gObj).cyreRix).ShowSymbolic = !menu.Checked;
            }
        }

        /// <summary>
        /// Same pattern, applied to the counts overlay.
        /// </summary>
        private void miTrackingDataCounts_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTrackingDataCounts_Click]";
            log.Debug(logLocator);

            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj != null)
            {
                ((DShowPicture)((CameraGridObject)gObj).cyreRix).ShowCounts = !menu.Checked;
            }
        }

        /// <summary>
        /// Same pattern, applied to the classification overlay.
        /// </summary>
        private void miTrackingDataClassification_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTrackingDataClassification_Click]";
            log.Debug(logLocator);

            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj != null)
            {
                ((DShowPicture)((CameraGridObject)gObj).cyreRix).ShowClassification = !menu.Checked;
            }
        }

        /// <summary>
        /// Applies a time shift, taken from the item's `Tag`, to the camera tile under the popup
        /// point.
        /// </summary>
        private void miTS1_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miTS1_Click]";
            log.Debug(logLocator);

            int timeshift = 0;
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
            {
                log.Warn(logLocator + " Unkown sender : " + sender);
                return;
            }

            object tag = item.Tag;
            // Only a boxed `long` tag is accepted. Any other sender or tag type is logged as a
            // warning and the click is ignored.
            if (tag == null || !(tag is long))
            {
                log.Warn(logLocator + " Unkown tag : " + tag);
                return;
            }
            // The long tag becomes an int through its string form; for example, a tag of 30L gives
            // a `timeshift` of 30.
            timeshift = Int32.Parse(tag.ToString());

            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            // The `as` cast yields null for a non-camera tile, and that value is passed on to
            // `setTimeShift` unchanged.
            CameraGridObject gObj = gridObjects[ctrl] as CameraGridObject;

            setTimeShift(gObj, timeshift);
        }

        /// <summary>
        /// Requests the PTZ lock, but only when the tile under the point is a camera tile.
        /// </summary>
        private void miPTZLockOn_Click(object sender, System.EventArgs e)
        {
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj is CameraGridObject)
            {
                ((CameraGridObject)gObj).RequestPTZLock();
            }

        }

        /// <summary>
        /// Releases the PTZ lock, but only for a camera tile.
        /// </summary>
        private void miPTZLockOff_Click(object sender, System.EventArgs e)
        {
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (gObj is CameraGridObject)
            {
                ((CameraGridObject)gObj).ReleasePTZLock();
            }
        }

        /// <summary>
        /// Deselects the tile under the popup point.
        /// </summary>
        private void miDeselect_Click(object sender, System.EventArgs e)
        {
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            deselectTile(gObj);
        }

        /// <summary>
        /// Menu entry for starting an alarm recording with a comment on the camera tile under the
        /// point; a non-camera tile is passed on as null.
        /// </summary>
        protected void miStartAlarmRecordingComment_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            CameraGridObject cameraGO = gridObjects[ctrl] as CameraGridObject;
            startAlarmRecordingWithComment(cameraGO);
        }

        protected void miStartAlarmRecording_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            CameraGridObject cameraGO = gridObjects[ctrl] as CameraGridObject;
            startAlarmRecording(cameraGO);
        }

        /// <summary>
        /// Menu entry for stopping with a comment; the dialog appears only if the stop trigger
        /// succeeded.
        /// </summary>
        protected void miStopAlarmRecordingComment_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            CameraGridObject cameraGO = gridObjects[ctrl] as CameraGridObject;
            stopAlarmRecordingWithComment(cameraGO);
        }

        /// <summary>
        /// Stops without a comment; the args returned by `stopAlarmRecording` are not used here.
        /// </summary>
        protected void miStopAlarmRecording_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            CameraGridObject cameraGO = gridObjects[ctrl] as CameraGridObject;
            stopAlarmRecording(cameraGO);
        }

        /// <summary>
        /// Resizes the tile under the point to its original size.
        /// </summary>
        protected void miOriginalSize_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            resizeToOriginalSize(gObj);
        }

        protected void miJpgExport_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            exportSingleImage(gObj);
        }

        /// <summary>
        /// Only camera tiles receive an effect. The effect name is the clicked item's `Tag`, cast
        /// to a string.
        /// </summary>
        protected void miSpecialEffects_Click(object sender, System.EventArgs e)
        {

            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            if (!(gObj is CameraGridObject))
                return;

            CameraGridObject g = (CameraGridObject)gObj;

            string SpecialEffectName = (string)((ToolStripMenuItem)sender).Tag;

            setSpecialEffect(g, SpecialEffectName);
        }

        /// <summary>
        /// Toggles privacy masking; a non-camera tile is passed on as null.
        /// </summary>
        protected void miActivatePrivacyMask_Click(object sender, EventArgs e)
        {
            int ctrl;
            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            CameraGridObject gObj = gridObjects[ctrl] as CameraGridObject;
            togglePrivacyMasking(gObj);
        }

        protected void miPrint_Click(object sender, System.EventArgs e)
        {
            int ctrl;
            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            printSingleImage(gObj);
        }

        /// <summary>
        /// Exports a sequence from the tile; a non-camera tile is passed on as null.
        /// </summary>
        protected void miAviExport_Click(object sender, System.EventArgs e)
        {
            int ctrl;
            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            exportSequenceAvi(gObj as CameraGridObject);
        }

        /// <summary>
        /// Closes the whole layer, independent of where the menu was opened.
        /// </summary>
        protected void miClose_Click(object sender, System.EventArgs e)
        {
            this.fireLayerClosed();
        }

        /// <summary>
        /// Clears the tile under the point, as `removeGridObject` does for a known tile reference.
        /// </summary>
        protected void miDelete_Click(object sender, System.EventArgs e)
        {
            Point pt = this.PointToClient(popupPoint);
            int ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            replaceGridElement(ctrl, Guid.Empty, 0);
        }

        /// <summary>
        /// Requests an archive flyout for the tile. The look-back span is taken from the item's
        /// `Tag` as minutes.
        /// </summary>
        protected void miArchiveTimeFlyout_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miArchiveTimeFlyout_Click]";
            log.Debug(logLocator);

            long timespan = -1;
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
            {
                log.Warn(logLocator + " Unkowen sender : " + sender);
                return;
            }

            object tag = item.Tag;
            // A tag that is not a boxed `long` is logged and ignored, so no flyout is requested.
            if (tag == null || !(tag is long))
            {
                log.Warn(logLocator + " Unkowen tag : " + tag);
                return;
            }


            // Minutes are converted to milliseconds; for example, a tag of 15 gives 15 * 60 * 1000
            // = 900000.
            timespan = ((long)tag) * 60 * 1000;

            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            log.Debug(logLocator + " archiveFlyoutClick ( " + gObj.Entity.Name + " ) -> flyout request");

            // The flyout gets the tile's entity and preferred size. This handler passes false with
            // the computed span, where `miArchiveAlarmFlyout_Click` passes true and -1.
            if (this.OnFlyOutReq != null)
                this.OnFlyOutReq(this, new FlyoutEventArgs(gObj.Entity, new Size(gObj.PreferredWidth, gObj.PreferredHeight), false, timespan));
            else
                log.Warn("Archive flyout request: no delegate defined");
        }

        /// <summary>
        /// Same tag handling as the archive flyout, but the request sets its properties explicitly
        /// and switches on `ISearchMode`.
        /// </summary>
        protected void miISearchFlyout_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miISearchFlyout_Click]";
            log.Debug(logLocator);

            long timespan = -1;
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
            {
                log.Warn(logLocator + " Unkowen sender : " + sender);
                return;
            }

            object tag = item.Tag;
            if (tag == null || !(tag is long))
            {
                log.Warn(logLocator + " Unkowen tag : " + tag);
                return;
            }


            // The tag is again in minutes; a tag of 60 gives 3600000 ms.
            timespan = ((long)tag) * 60 * 1000;

            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            log.Debug(logLocator + " archiveFlyoutClick ( " + gObj.Entity.Name + " ) -> flyout request");

            if (this.OnFlyOutReq != null)
            {
                // `AlarmArchiveMode` is cleared and `ISearchMode` set, with the time frame in
                // milliseconds.
                FlyoutEventArgs args = new FlyoutEventArgs(gObj.Entity, new Size(gObj.PreferredWidth, gObj.PreferredHeight));
                args.AlarmArchiveMode = false;
                args.ISearchMode = true;
                args.ArchiveTimeFrame = timespan;
                this.OnFlyOutReq(this, args);
            }
            else {
                log.Warn(logLocator + " Archive flyout request: no delegate defined");
            }
        }

        /// <summary>
        /// Requests the alarm-archive variant of the flyout, with true and a time frame of -1
        /// instead of a span from the tag.
        /// </summary>
        protected void miArchiveAlarmFlyout_Click(object sender, System.EventArgs e)
        {
            String logLocator = "[" + this.getName() + ".miArchiveAlarmFlyout_Click]";
            log.Debug(logLocator);

            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            log.Debug(logLocator + " archiveFlyoutClick ( " + gObj.Entity.Name + " ) -> flyout request");

            if (this.OnFlyOutReq != null)
                this.OnFlyOutReq(this, new FlyoutEventArgs(gObj.Entity, new Size(gObj.PreferredWidth, gObj.PreferredHeight), true, -1));
            else
                log.Warn(logLocator + " Archive flyout request: no delegate defined");
        }

        /// <summary>
        /// Does nothing outside archive mode. Otherwise it updates the time range of the camera
        /// tile under the point, passing null for non-camera tiles.
        /// </summary>
        protected void miUpdateTimeRange_Click(object sender, EventArgs e)
        {
            if (!IsArchiveMode)
                return;
            
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];

            updateTimerange(gObj as CameraGridObject);
        }

        /// <summary>
        /// Only acts when a `UseAsDefaultFlyoutTemplate` delegate is attached; otherwise the click
        /// is ignored.
        /// </summary>
        protected void miUseAsDefaultFlyoutTemplate_Click(object sender, EventArgs e)
        {
            if (this.UseAsDefaultFlyoutTemplate == null)
                return;

            this.UseAsDefaultFlyoutTemplate();
        }

        /// <summary>
        /// The field is toggled only when a listener is attached, so it never changes unless that
        /// listener is told the new value.
        /// </summary>
        protected void miUseDefaultFlyoutPosition_Click(object sender, EventArgs e)
        {
            if (this.SetUseDefaultFlyoutPosition == null)
                return;

            useDefaultFlyoutPosition = !useDefaultFlyoutPosition;
            this.SetUseDefaultFlyoutPosition(useDefaultFlyoutPosition);
        }

        /// <summary>
        /// Starts a search only for a camera tile. The tile's entity is stored in `ISearchEntity`
        /// first, because `StartISearch` reads it from there.
        /// </summary>
        protected void miISearch_Click(object sender, System.EventArgs e)
        {
            int ctrl;

            Point pt = this.PointToClient(popupPoint);
            ctrl = getObjectAtPt(pt);
            if (ctrl < 0)
            {
                return;
            }

            GridObject gObj = gridObjects[ctrl];
            if (!(gObj is CameraGridObject))
                return;

            this.ISearchEntity = gObj.Entity;
            this.StartISearch();
        }

        #region SmartSearch

        /// <summary>
        /// When `newISearch` is set, only the non-modal config form is shown. Otherwise the modal
        /// search dialog runs with a start time, and a non-negative result moves the selected
        /// archive camera to that time.
        /// </summary>
        public void StartISearch()
        {
            if (newISearch)
            {
                SolneDor.IVS.ISearch.ISearchConfigForm configForm = new SolneDor.IVS.ISearch.ISearchConfigForm();
                configForm.Show();
                return;
            }
            SolneDor.IVS.ISearch.ISearch isearchform;
            isearchform = new SolneDor.IVS.ISearch.ISearch(false, ISearchEntity);
            isearchform.StartPosition = FormStartPosition.CenterScreen;
            // The start time defaults to now. If `ArchivePanel` exists, its selected camera's time
            // is used when one is selected. `ArchivePanelEx` is consulted only when `ArchivePanel`
            // is null.
            long time = TimeUtils.NowAsLong;
            if (ArchivePanel != null)
            {
                if (ArchivePanel.SelectedCamera != null)
                    time = ArchivePanel.SelectedCamera.Time;
            }
            else if (ArchivePanelEx != null && ArchivePanelEx.Selected != null)
                time = ArchivePanelEx.Selected.Time;

            // The dialog returns a single event time and may also report result lists through
            // `ISearchResultCallback`.
            singleISEvent = isearchform.ShowDialogWithResults(time, new SolneDor.IVS.ISearch.ISearch.ISearchResultCallback(ISearchResultCallback));
            isearchform.Dispose();
            // Only `ArchivePanel` is seeked here, and only for a result of 0 or more with a
            // selected camera.
            if (ArchivePanel != null && singleISEvent >= 0 && ArchivePanel.SelectedCamera != null)
                ArchivePanel.SelectedCamera.Goto(GotoMode.Nearest, singleISEvent);
        }

        /// <summary>
        /// Stores the result arrays and, for a non-empty result list, opens a selection form that
        /// calls `JumpToISResult` when an entry is chosen.
        /// </summary>
        public void ISearchResultCallback(long[] results, Image[] resultImages, string titel)
        {
            ISearchResults = results;
            ISearchResultImages = resultImages;
            if(results != null)
                if (results.Length > 0)
                    rsf = new SolneDor.IVS.ISearch.ResultSelectionForm(this.JumpToISResult, this.ISearchResults, this.ISearchResultImages, titel); 
            // For null results, reading `Length` throws and the empty catch swallows it, so no
            // form is shown. An empty array also shows nothing.
            try
            {
                if (results.Length > 0)
                {
                    rsf.Show();
                }
            }
            catch { }
        }

        /// <summary>
        /// Marshals to the UI thread: when `Acam` needs an invoke, the same method is queued
        /// through `this.Invoke` with the same arguments.
        /// </summary>
        public void JumpToISResultInvoke(GridLayer Acam, long time)
        {
            if (Acam.InvokeRequired == true)
            {
                JumpToISResultInvokeCallback d = new JumpToISResultInvokeCallback(JumpToISResultInvoke);
                this.Invoke(d, new object[] { Acam, time });
            }
            else
            {
                // The empty `else` binds to the inner `if`, so the `else if` below runs only when
                // `ArchivePanel` is null. A negative time seeks nothing on either panel.
                if (ArchivePanel != null)
                    if (time >= 0 && Acam.ArchivePanel.SelectedCamera != null)
                        Acam.ArchivePanel.SelectedCamera.Goto(GotoMode.Nearest, time);
                    else { }
                else if (ArchivePanelEx != null)
                    if (time >= 0 && Acam.ArchivePanelEx.Selected != null)
                        Acam.ArchivePanelEx.Selected.Goto(GotoMode.Nearest, time);
            }
        }

        /// <summary>
        /// Entry point handed to the result selection form; it always targets this layer.
        /// </summary>
        public void JumpToISResult(long time)
        {
            JumpToISResultInvoke(this, time);
        }

        #endregion

        /// <summary>
        /// Subscribes the three handlers to the layer's sole videowall layout object and returns
        /// true. It returns false when the layer does not hold exactly one such object, or when
        /// subscribing throws. Repeated calls add the handlers again.
        /// </summary>
        public virtual bool SetVideowallScreenLayoutGridObjectCallback(VideowallScreenLayoutGridObject.VideowallLayerObjectDroppedHandler MyVideowallLayerObjectDroppedCallBack, VideowallScreenLayoutGridObject.VideowallScreenModuleGetPrespectiveHandler MyVideowallScreenModuleGetPrespectiveCallBack, VideowallScreenLayoutGridObject.VideowallScreenModuleSelectedHandler MyVideowallScreenModuleSelectedCallBack)
        {
            try
            {
                if (gridObjects.Count == 1 && gridObjects[0] is VideowallScreenLayoutGridObject)
                {
                    VideowallScreenLayoutGridObject gridObjectCasted = gridObjects[0] as VideowallScreenLayoutGridObject;

                    gridObjectCasted.OnVideowallLayerObjectDropped += MyVideowallLayerObjectDroppedCallBack;
                    gridObjectCasted.OnVideowallScreenModuleGetPerspective += MyVideowallScreenModuleGetPrespectiveCallBack;
                    gridObjectCasted.OnVideowallScreenModuleSelected += MyVideowallScreenModuleSelectedCallBack;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Applies only to a `VideowallScreen` layer holding exactly one layout object; in every
        /// other case it returns false.
        /// </summary>
        public virtual bool SelectVideowallScreenModule(Guid InstallationID, long MyScreenModuleID)
        {
            if (Entity.Type == EntityType.VideowallScreen && gridObjects.Count == 1 && (gridObjects[0] is VideowallScreenLayoutGridObject))
            {
                return (gridObjects[0] as VideowallScreenLayoutGridObject).SelectLayoutObject(InstallationID, MyScreenModuleID);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same guard as the selection method, returning false when it fails.
        /// </summary>
        public virtual bool ContainsVideowallScreenModule(Guid InstallationID, long MyScreenModuleID)
        {
            if (Entity.Type == EntityType.VideowallScreen && gridObjects.Count == 1 && (gridObjects[0] is VideowallScreenLayoutGridObject))
            {
                return (gridObjects[0] as VideowallScreenLayoutGridObject).ContainsLayoutObject(InstallationID, MyScreenModuleID);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns -1 when the guard fails, so callers can tell that no module is selected.
        /// </summary>
        public virtual long GetSelectedVideowallScreenModuleID()
        {
            if (Entity.Type == EntityType.VideowallScreen && gridObjects.Count == 1 && (gridObjects[0] is VideowallScreenLayoutGridObject))
            {
                return (gridObjects[0] as VideowallScreenLayoutGridObject).SelectedLayoutObjectEntityID();
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns `Guid.Empty` when the guard fails.
        /// </summary>
        public virtual Guid GetSelectedVideowallScreenModuleInstallationID()
        {
            if (Entity.Type == EntityType.VideowallScreen && gridObjects.Count == 1 && (gridObjects[0] is VideowallScreenLayoutGridObject))
            {
                return (gridObjects[0] as VideowallScreenLayoutGridObject).SelectedLayoutObjectInstallationID();
            }
            else
            {
                return Guid.Empty;
            }
        }

        //called for 1 (and only this one) GridObject
        private void GridLayer_OnBorderChanged(System.Object sender)
        {
            // Forwards the change with `SourceIsXchangeGridElements` set to false.
            GridLayer_OnBorderChanged(sender, false);
        }

        /// <summary>
        /// The videowall border event fires only when the sender is a grid object in this layer;
        /// `IndexOf` gives -1 for anything else.
        /// </summary>
        private void GridLayer_OnBorderChanged(System.Object sender, bool SourceIsXchangeGridElements)
        {
            int iRow = -1;

            if (sender is GridObject)
            {
                iRow = this.gridObjects.IndexOf(sender as GridObject);
            }

            if (iRow >= 0)
            {
                FireVideowallAnyBorderChanged(SourceIsXchangeGridElements);
            }
        }

        /// <summary>
        /// Stores the ID only on `VideowallCompound` or `VideowallScreen` layers and returns false
        /// for other types. The first comparison casts both enum values to `long`.
        /// </summary>
        public bool SetVideowallObjectID(int ObjectID)
        {
            if ((long)Entity.Type == (long)EntityType.VideowallCompound || Entity.Type == EntityType.VideowallScreen)
            {
                (Entity as GridLayerEntity).VideowallObjectID = ObjectID;
                return true;
            }
            return false;
        }

    }
}
