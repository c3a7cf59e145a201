/*
 * Part of the grid layer control that holds a list of grid objects and passes layer-wide state
 * down to each of them: archive time restrictions, alarm state, PTZ lock, display flags and the
 * owning form. Most loops over gridObjects run under gridObjectsLock. Archive restrictions that
 * arrive while the layer has no grid objects are parked in _storedRestrictions instead of being
 * applied. SetAlarm keeps copies of the alarm camera ID lists. The lazy sequences
 * getAlarmCamActions and getRecordingCamActions read those lists back, and Update feeds them into
 * SetAlarm after rebuilding the layer. The focus-tile methods choose a target tile, by nearest
 * centre when several are defined, and replace that tile's content.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Globals;
using log4net;
using System.Drawing;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.GridLayers
{
    public partial class GridLayer : UserLayer
    {
        #region IArchive

        /// <summary>
        /// With no grid objects, the restriction is only added to _storedRestrictions and is not
        /// applied here. Otherwise it goes to each grid object that implements
        /// IArchiveGridObjectEx, other grid objects are skipped, and nothing is stored.
        /// </summary>
        public void AddIArchiveRestriction(IArchiveRestriction restriction)
        {
            if (gridObjects.Count <= 0)
            {
                _storedRestrictions.Add(restriction);
                return;
            }

            foreach(GridObject go in gridObjects)
            {
                IArchiveGridObjectEx a = go as IArchiveGridObjectEx;

                if (a != null)
                {
                    a.AddRestriction(restriction);
                }
            }
        }

        /// <summary>
        /// Removes restrictions from every archive-capable grid object and also empties the parked
        /// list, so restrictions are dropped whichever path added them.
        /// </summary>
        public void ClearRestrictions()
        {
            foreach (GridObject go in gridObjects)
            {
                IArchiveGridObjectEx a = go as IArchiveGridObjectEx;

                if (a != null)
                {
                    a.RemoveAllRestrictions();
                }
            }

            _storedRestrictions.Clear();
        }

        /// <summary>
        /// Both times are converted with TimeUtils.DateTimeToLong. Clearing before adding means the
        /// layer ends with exactly one absolute window: calling this twice leaves only the second
        /// start/stop pair.
        /// </summary>
        public override void SetArchiveRestriction(DateTime start, DateTime stop)
        {
            ArchiveAbsoluteTimeRestriction r = new ArchiveAbsoluteTimeRestriction(TimeUtils.DateTimeToLong(start), TimeUtils.DateTimeToLong(stop));
            ClearRestrictions();
            AddIArchiveRestriction(r);
        }

        public override void ClearArchiveRestriction()
        {
            ClearRestrictions();
        }

        #endregion

        /// <summary>
        /// Rebuilds the layer for a new entity by disposing the current content and running Init
        /// between SuspendLayout and ResumeLayout. It then restores alarm state and returns the
        /// Error from Init.
        /// </summary>
        public Error Update(IEntity ent)
        {
            string functionName = "[GridLayer.Update]";
            // A call from a non-UI thread is only logged at Fatal level; execution carries on.
            if (Utilities.InvokeRequired)
            {
               log.Fatal(functionName + " Invoke Required");
            }

            this.SuspendLayout();
            
            myDispose();
           
            Error err = Init(ent);
            this.ResumeLayout();
            bool isArchive = IsArchiveMode;
            bool configMode = ConfigMode;
            // The alarm is restored only outside archive and config mode. For example, isArchive
            // false and configMode true gives false, so SetAlarm is skipped even while an alarm is
            // active.
            bool restoreAlarmCams = !isArchive && !configMode;
            
            if (restoreAlarmCams && IAlarmMgrProxy.GetInstance().ActiveAlarm != null)
            {
                // The two sequences are enumerated inside SetAlarm while it builds its new lists,
                // before it assigns the fields. They therefore yield the alarm camera IDs stored
                // before this call, plus the IDs of the freshly initialised grid objects.
                SetAlarm(IAlarmMgrProxy.GetInstance().ActiveAlarm.InstallationID, getAlarmCamActions(), getRecordingCamActions());
            }
            return err;
        }

        /// <summary>
        /// Lazily yields camera IDs in three parts. The first is the single camera's ID if the
        /// layer holds exactly one camera grid object in single-camera mode with an ID of 0 or
        /// more. The second is every stored alarm camera ID. The third is each grid object's entity
        /// ID in order. Example: one camera tile with ID 7 in single mode and alarmCameraIDs {3, 4}
        /// yields 7, 3, 4, 7, so duplicates can appear.
        /// </summary>
        protected IEnumerable<long> getAlarmCamActions()
        {
            // This yield-sequence recalculates the used list item every iteration. So the user can delete or add camera
            // to the "getActionEntes" result list while an alarm is already raised. This chance is necessary because 
            // it is not thread safe and we have threads who need the result of this method...

            for (int i = -2; i < gridObjects.Count; ++i)
            {
                // Index -2 and index -1 are pseudo-steps that come before the real grid object
                // indices. The loop re-reads gridObjects.Count on every pass, so it sees tiles
                // added or removed between yields.
                if (i == -2)
                {
                    CameraGridObject c;
                    if (getCameraGridObject(out c) && c.SingleCameraMode && c.Entity.ID > -1)
                        yield return c.Entity.ID;
                }
                else if (i == -1)
                {
                    // alarmCameraIDs is null after EndAlarm or when SetAlarm received null. In
                    // that case this step yields nothing.
                    if (alarmCameraIDs != null)
                    {
                        IEnumerator<long> en = alarmCameraIDs.GetEnumerator();
                        while (en.MoveNext())
                        {
                            yield return en.Current;
                        }
                    }
                }
                else
                {
                    // Reads gridObjects without taking gridObjectsLock.
                    yield return gridObjects[i].Entity.ID;
                }
            }
        }

        /// <summary>
        /// Yields in the same order as getAlarmCamActions. The only difference is that the middle
        /// part comes from alarmArchiveFlyoutCameraIDs instead of alarmCameraIDs.
        /// </summary>
        protected IEnumerable<long> getRecordingCamActions()
        {
            // This yield-sequence recalculates the used list item every iteration. So the user can delete or add camera
            // to the "getActionEntes" result list while an alarm is already raised. This chance is necessary because 
            // it is not thread safe and we have threads who need the result of this method...
           
            for (int i = -2; i < gridObjects.Count; ++i)
            {
                if (i == -2)
                {
                    CameraGridObject c;
                    if (getCameraGridObject(out c) && c.SingleCameraMode && c.Entity.ID > -1)
                        yield return c.Entity.ID;
                }
                else if (i == -1)
                {
                    // The flyout list is null after EndAlarm, and then only the single camera and
                    // the grid object IDs are yielded.
                    if (alarmArchiveFlyoutCameraIDs != null)
                    {
                        IEnumerator<long> en = alarmArchiveFlyoutCameraIDs.GetEnumerator();
                        while (en.MoveNext())
                        {
                            yield return en.Current;
                        }
                    }
                }
                else
                {
                    yield return gridObjects[i].Entity.ID;
                }
            }
        }

        /////////////////////////////////////////////////////////////////
        #region UserLayer

        public override void LayerDeselect()
        {
            string functionName = "[GridLayer.LayerDeselect]";
            if (Utilities.InvokeRequired)
            {
                log.Fatal(functionName + " Invoke Required");
            }

            // The border-changed event is raised only when some tile was selected, and it is
            // raised before any tile is deselected.
            int selIndex = SelectedIndex;
            if (selIndex >= 0)
            {
                // Update of highlighted border is required
                FireVideowallAnyBorderChanged(false);
            }
            
            // The base layer is deselected first. Then each selected grid object is deselected and
            // gets its own deselect notification.
            base.LayerDeselect();           
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    if (go.ObjSelected)
                    {
                        go.ObjDeselect();
                        fireGridObjectDeselect(go.Entity);
                    }
                }
            }
        }

        /// <summary>
        /// Selects every grid object whose entity ID equals id, so several tiles showing the same
        /// entity are all selected. Tiles that were already selected are not deselected here.
        /// </summary>
        public void LayerSelect(long id)
        {
            string functionName = "[GridLayer.LayerSelect]";
            if (Utilities.InvokeRequired)
            {
                log.Fatal(functionName + " Invoke Required");
            }

            int selIndex = SelectedIndex;
            if (selIndex >= 0)
            {
                // Update of highlighted border is required
                FireVideowallAnyBorderChanged(false);
            }

            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    if (go.Entity.ID == id)
                    {
                        go.ObjSelect();
                        fireGridObjectSelect(go.Entity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the identifier of the first selected grid object. It returns (Guid.Empty, -1)
        /// when no tile is selected or when the selected tile is an EmptyGridObject.
        /// </summary>
        public EntityIdentifier GetSelectedIdentifier()
        {
            EntityIdentifier eid = new EntityIdentifier(Guid.Empty, -1);
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    if (go.ObjSelected)
                    {
                        if (go is EmptyGridObject)
                        {
                            eid = new EntityIdentifier(Guid.Empty, -1);
                        }
                        else
                        {
                            eid = new EntityIdentifier(go.Entity.InstallationID, go.Entity.ID);
                        }
                        break;
                    }
                }
            }
            return eid;
        }

        /// <summary>
        /// Builds a snapshot by copying base.Entity and overwriting element i with the live state
        /// of grid object i. This requires GridElements to have at least as many entries as
        /// gridObjects, matched by index. Focus-tile elements are added as new GridElement
        /// instances built from the base entity's list.
        /// </summary>
        public override IEntity CurrentStateEntity
        {
            get
            {
                GridLayerEntity gle;
                lock (gridObjectsLock)
                {
                    gle = base.Entity.Copy as GridLayerEntity;

                    for (int i = 0; i < gridObjects.Count; i++)
                    {
                        gle.GridElements[i].ID = gridObjects[i].Entity.ID;
                        gle.GridElements[i].InstallationID = gridObjects[i].Entity.InstallationID;
                        if(gridObjects[i].AlarmMode)
                        {
                            gle.GridElements[i].AlarmBorderBlinking = true;
                        }
                        else
                        {
                            gle.GridElements[i].AlarmBorderBlinking = false;
                        }

                        // Clearing before AddRange gives every element the current alarm list
                        // instead of adding to whatever the copy held. Each element receives the
                        // same IDs and the same alarm installation ID.
                        gle.GridElements[i].VideowallAlarmCameraIDs.Clear();
                        if (alarmCameraIDs != null)
                        {
                            gle.GridElements[i].VideowallAlarmCameraIDs.AddRange(alarmCameraIDs);
                        }
                        gle.GridElements[i].VideowallAlarmInstallationID = alarmInstallationID;

                        // Alarm zone and selected-border state are written only on videowall
                        // clients; elsewhere they keep the values from the copy.
                        if (Configuration.Conf.IsVideowallClient)
                        {
                            gle.GridElements[i].AlarmZoneIndex = gridObjects[i].MyAlarmZoneIndex;
                            if (gridObjects[i].ObjSelected)
                            {
                                gle.GridElements[i].SelectedBorder = true;
                            }
                            else
                            {
                                gle.GridElements[i].SelectedBorder = false;
                            }
                        }
                    }
                    // Reads the focus tiles from base.Entity, not from the copy.
                    foreach (GridElement ge in ((GridLayerEntity)base.Entity).FocusTileGridElements)
                    {
                        gle.FocusTileGridElements.Add(new GridElement(ge.InstallationID, ge.ID, ge.X, ge.Y, ge.Width, ge.Height));
                    }
                }
                return gle;
            }
        }

        public IEntity GetCurrentStateEntity()
        {
            return this.CurrentStateEntity;
        }

        public override bool ContainerValid
        {
            get
            {
                return base.ContainerValid;
            }
            set
            {
                base.ContainerValid = value;
                // Only a change to true can trigger the postponed initialisation; setting false
                // leaves doDelayedInit untouched.
                if (base.ContainerValid == true)
                {
                    if (doDelayedInit == true)
                    {
                        // The flag is cleared before delayedInit runs, so the postponed init
                        // happens once even if the setter is reached again during it.
                        doDelayedInit = false;
                        this.delayedInit(base.Entity);

                        // The 1x1 selection check runs only when the control is both visible and
                        // enabled.
                        if (this.Visible == true && this.Enabled == true)
                        {
                            check1x1LayerSelect();
                        }
                    }
                }
            }
        }

        public override void SetAlarm(Guid installationID, IEnumerable<long> alarmCameraIDs, IEnumerable<long> alarmArchiveFlyoutCameraIDs)
        {
            string functionName = "[GridLayer.SetAlarm]";
            if (Utilities.InvokeRequired)
            {
                log.Fatal(functionName + " Invoke Required");
            }

            // The flyout IDs and the alarm camera IDs are materialised into new lists, so later
            // enumerations see the IDs as they were when the alarm was set.
            this.alarmArchiveFlyoutCameraIDs = new List<long>(alarmArchiveFlyoutCameraIDs);
            // The flyout sequence is copied without a null check, so it must not be null. A null
            // alarm camera sequence is kept as null.
            this.alarmCameraIDs = alarmCameraIDs == null ? null : new List<long>(alarmCameraIDs);

            this.alarmInstallationID = installationID;
            // The base receives the original sequences, not the copies stored in the fields.
            base.SetAlarm(installationID, alarmCameraIDs, alarmArchiveFlyoutCameraIDs);
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    // Every grid object gets the same installation ID and the same copied list.
                    // The border event is then raised once, under the lock, after all of them have
                    // been updated.
                    go.SetAlarm(this.alarmInstallationID, this.alarmCameraIDs);
                }

                // Alarm mode was changed => Update of alarm border color is required
                _OnGridObjectsAnyBorderChanged(false);
            }
        }

        public override void EndAlarm()
        {
            string functionName = "[GridLayer.EndAlarm]";
            if (Utilities.InvokeRequired)
            {
                log.Fatal(functionName + " Invoke Required");
            }

            // Nulling both lists makes the camera-action sequences yield only the single camera
            // and the grid object IDs. alarmInstallationID is not reset here.
            this.alarmArchiveFlyoutCameraIDs = null;
            this.alarmCameraIDs = null;
            base.EndAlarm();
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    go.EndAlarm();
                }

                // Alarm mode was changed => Update of alarm border color is required
                _OnGridObjectsAnyBorderChanged(false);
            }
        }

        /// <summary>
        /// The base layer takes the lock first, then each grid object is asked to do the same.
        /// ReleasePTZLock follows the same order.
        /// </summary>
        public override void RequestPTZLock()
        {
            base.RequestPTZLock();

            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    go.RequestPTZLock();
                }
            }
        }

        public override void ReleasePTZLock()
        {
            base.ReleasePTZLock();
            
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    go.ReleasePTZLock();
                }
            }
        }

        public bool IsFocusTileEnabled
        {
            get
            {
                // True when at least one focus-tile element is defined; there is no upper limit.
                if (((GridLayerEntity)base.Entity).FocusTileGridElements.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Chooses the focus tile and then replaces the grid element at the same X/Y as that tile
        /// with the given entity. With exactly one focus tile, that tile is used directly.
        /// </summary>
        public void SendEntityToFocusTile(Guid installationID, long entityID)
        {
            GridElement ft = null;

            if (((GridLayerEntity)base.Entity).FocusTileGridElements.Count == 1)
            {
                ft = ((GridLayerEntity)base.Entity).FocusTileGridElements[0];
            }
            else if (this.SelectedIndex >= 0) // But more than one FocusTileGridElement defined!
            {
                // With zero or several focus tiles, a selected tile is needed to measure distances
                // from. Without a selection, ft stays null and only the error is logged.
                GridElement selectedGE = ((GridLayerEntity)base.Entity).GridElements[this.SelectedIndex];

                // Centre distances are truncated to int and compared against a start value of
                // 1000. A focus tile whose centre is 1000 or more away is never chosen, and on a
                // tie the first tile in the list wins. Example: selected centre (1, 1) and focus
                // centre (5, 6) gives sqrt(16 + 25) ≈ 6.4, truncated to 6.
                int distance = 1000;

                PointF selcam = new PointF(selectedGE.X + (selectedGE.Width / 2f),
                                           selectedGE.Y + (selectedGE.Height / 2f));

                foreach (GridElement e in ((GridLayerEntity)base.Entity).FocusTileGridElements)
                {
                    PointF ftile = new PointF(e.X + (e.Width / 2f), e.Y + (e.Height / 2f));

                    int value = (int)Math.Sqrt(Math.Pow(selcam.X - ftile.X, 2) + Math.Pow(selcam.Y - ftile.Y, 2));

                    if (value < distance)
                    {
                        distance = value;
                        ft = e;
                    }
                }
            }

            if (ft != null)
            {
                // Search focustile GridElement
                int index = ((GridLayerEntity)base.Entity).GridElements.FindIndex(delegate(GridElement ge)
                {
                    // Matches on X and Y only, so the first grid element with the same top-left
                    // corner is treated as the focus tile. If none matches, nothing is replaced
                    // and nothing is logged.
                    return ge.X == ft.X && ge.Y == ft.Y;
                });
                if (index >= 0)
                {
                    replaceGridElement(index, installationID, entityID);
                }
            }
            else
            {
                log.Error("FocusTile with not found!");
            }

        }

        public void SendEntityToFocusTile(IEntity ent)
        {
            this.SendEntityToFocusTile(ent.InstallationID, ent.ID);
        }

        /// <summary>
        /// Sends the selected tile's own entity to the focus tile; does nothing when no tile is
        /// selected.
        /// </summary>
        public void SendEntityToFocusTile()
        {
            if (this.SelectedIndex >= 0)
            {
                IEntity e = this.gridObjects[this.SelectedIndex].Entity;
                this.SendEntityToFocusTile(e.InstallationID, e.ID);
            }
        }

        public List<GridElement> FocusTileGridElements
        {
            get
            {
                return ((GridLayerEntity)base.Entity).FocusTileGridElements;
            }
        }

        /// <summary>
        /// A plain backing field with no side effects. Update reads it to decide whether to restore
        /// the active alarm.
        /// </summary>
        public bool ConfigMode
        {
            get
            {
                return configMode;
            }
            set
            {
                if (this.configMode != value)
                {
                    this.configMode = value;
                }
            }
        }

        public override bool PreserveAspectRatio
        {
            get
            {
                return preserveAspectRatio;
            }
            set
            {
                // The value is pushed to the grid objects only when it changes, so assigning the
                // current value again does not re-apply it to them. BorderlessDisplay and
                // AutoHideStatusLine below follow the same rule.
                if (this.preserveAspectRatio != value)
                {
                    this.preserveAspectRatio = value;
                    lock (gridObjectsLock)
                    {
                        foreach (GridObject o in this.gridObjects)
                        {
                            o.PreserveAspectRatio = value;
                        }
                    }
                }
            }
        }

        public override bool BorderlessDisplay
        {
            get
            {
                return borderlessDisplay;
            }
            set
            {
                if (this.borderlessDisplay != value)
                {
                    this.borderlessDisplay = value;
                    lock (gridObjectsLock)
                    {
                        foreach (GridObject o in this.gridObjects)
                        {
                            o.BorderlessDisplay = value;
                        }
                    }
                }
            }
        }

        public override bool AutoHideStatusLine
        {
            get
            {
                return autoHideStatusLine;
            }
            set
            {
                if (this.autoHideStatusLine != value)
                {
                    this.autoHideStatusLine = value;
                    lock (gridObjectsLock)
                    {
                        foreach (GridObject o in this.gridObjects)
                        {
                            o.AutoHideStatusLine = value;
                        }
                    }
                }
            }
        }

        public int PreferredWidth
        {
            get
            {
                // Returns -1 for an empty layer. Otherwise it returns the first grid object's
                // value; PreferredHeight works the same way.
                if (gridObjects.Count <= 0)
                {
                    return -1;
                }
                return gridObjects[0].PreferredWidth;
            }
        }

        public int PreferredHeight
        {
            get
            {
                if (gridObjects.Count <= 0)
                {
                    return -1;
                }
                return gridObjects[0].PreferredHeight;
            }
        }

        public override long Form
        {
            get
            {
                return form;
            }
            set
            {
                // On a real change, the new form is stored before the loop so that every
                // GridPosition carries it. Each grid object gets a position computed from the
                // element at its own index within the whole element list.
                if(this.form != value)
                {
                    // the first grid object of every grid layer is bound to 
                    // the form, this has to be notified to the form first
                    long newLayerPosition;
                    
                    GridLayerEntity gle = this.Entity as GridLayerEntity;

                    this.form = value;

                    for (int i = 0; i < this.gridObjects.Count; i++)
                    {
                        GridObject gridObject = this.gridObjects[i];

                        GridElement gridElement = gle.GridElements[i];

                        newLayerPosition = this.calculateLayerPosition(gridElement, gle.GridElements);

                        // notify all gridobjects
                        gridObject.PositionChanged(new GridPosition(this.form, newLayerPosition));
                    }
                }
            }
        }

        #endregion

        /////////////////////////////////////////////////////////////////////
        #region camera-grid-object functions
        /// <summary>
        /// check, if there's only one gridobject which is a cameragridobject
        /// </summary>
        /// <param name="cgo">The one and only cameragridobject of this layer</param>
        /// <returns>true, if layer has one and only cameragridobject</returns>
        private bool getCameraGridObject(out CameraGridObject cgo)
        {
            cgo = null;
            // Two or more tiles return false with cgo null, even when all of them are cameras.
            if (this.gridObjects.Count == 1)
            {
                cgo = this.gridObjects[0] as CameraGridObject;
                if (cgo != null)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool CanDeliverSingleImages
        {
            get
            {
                CameraGridObject cgo;
                // True only for a layer holding exactly one camera grid object that itself can
                // deliver single images.
                return this.getCameraGridObject(out cgo) && cgo.CanDeliverSingleImages;
            }
        }

        public override Image GetSingleImage()
        {
            CameraGridObject cgo;
            if (this.getCameraGridObject(out cgo))
            {
                // Returns null for any layer that is not a single camera tile.
                return cgo.GetImage();
            }
            return null;
        }


        #endregion

        /////////////////////////////////////////////////////////////////////
        #region private funcions

        protected int getObjectAtPt(System.Drawing.Point pt)
        {
            // Returns the index of the first grid object whose bounds contain pt, with the right
            // and bottom edges included. For tiles at x 0 (width 100) and x 100, the point x = 100
            // hits the first tile. Returns -1 when no tile contains the point.
            for (int i = 0; i < gridObjects.Count; i++)
            {
                GridObject c = gridObjects[i];
                if (pt.X >= c.Location.X)
                {
                    if (pt.X <= c.Location.X + c.Width)
                    {
                        if (pt.Y >= c.Location.Y)
                        {
                            if (pt.Y <= c.Location.Y + c.Height)
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        #endregion

        /////////////////////////////////////////////////////////////////////
        #region protected functions

        /// <summary>
        /// Menu item.
        /// </summary>
        /// <returns>delete camera menu item</returns>
        protected ToolStripMenuItem MenuItemRemoveFromLayer
        {
            get
            {
                // Each read builds a new menu item, using image 3 of popupImageList and the
                // "GridLayer.DeleteCamera" string.
                return new ToolStripMenuItem(
                    Constants.GetString("GridLayer.DeleteCamera"), 
                    this.popupImageList.Images[3]);
            }
        }

        protected bool isPredefinedLayer
        {
            get
            {
                IEntityMgrProxy em = CoreServiceHelper.TryGetIEntityMgrProxy(base.Entity.InstallationID);
                // Without an entity manager proxy for the layer's installation the layer is
                // treated as not predefined, and the later checks are skipped.
                if(em == null)
                    return false;
                //If Entity is in the IEntityMgr its a predefined Layer
                if (em.GetLocalEntity(base.Entity.ID) != null)
                    return true;
                // or if its is a VW Client its no predefined Layer
                if (!Configuration.Conf.IsVideowallClient)
                {
                    // Outside videowall clients, in dispatcher or display-agent mode, the layer
                    // also counts as predefined when its OriginalEntityID is known locally.
                    if (Configuration.Conf.VideowallDispatcherMode || Configuration.Conf.VideowallDisplayAgentMode)
                    {
                        // Check if OriginalEntityID is predefined Layer
                        GridLayerEntity gle = base.Entity as GridLayerEntity; 
                        if (gle != null)
                        {
                            if (em.GetLocalEntity(gle.OriginalEntityID) != null)
                                return true;
                        }
                    }
                }
                
                return false;
            }
        }

        #endregion
    }

}
