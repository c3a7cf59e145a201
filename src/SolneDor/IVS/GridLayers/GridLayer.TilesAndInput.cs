/*
 * Keeps the layer's tiles in step with its entity: entry i of the entity's GridElements list and
 * gridObjects[i] describe the same tile. Each replace edits both lists together under
 * gridObjectsLock, while a swap exchanges only the two tiles' geometry. Tile places and sizes are
 * stored as percentages of the layer and turned into pixels by a relayout after each swap or
 * replace. Mouse handlers arm a drag on left button down and start it on the first move, recording
 * the source layer in a static field and the tile index in dragObjectIndex; DragOver then picks
 * the allowed effect and DragDrop swaps or replaces tiles. Selection, entity change events and
 * flyout requests are passed on to subscribers through the layer's events.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Layers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Utils;
using log4net;

#endregion

namespace SolneDor.IVS.GridLayers
{
    #region Delegates

    public delegate void GridLayerEventHandler(object sender);
    public delegate void GridLayerChangedHandler(object sender, EventArgs e);
    public delegate void GridObjectDeSelectAsAlarmZoneHandler(object sender, int alarmZoneIndex);

    #endregion

    public partial class GridLayer : UserLayer
    {
        /// <summary>
        /// Swaps the places of two tiles by exchanging the percentage geometry of their
        /// GridElements. The list order and the grid objects at idx1 and idx2 stay where they are
        /// while they trade positions on screen. Alarm zones and the focus-tile flag stay with the
        /// screen position, not with the content: each alarm zone entry is pointed at whichever
        /// element now holds its old place, and the grid object there is told to show it.
        /// </summary>
        protected virtual void xchangeGridElements(int idx1, int idx2, bool SuppressVideowallEvent)
        {

            long idTemp;

            GridElement gridEl1 = ((GridLayerEntity)Entity).GridElements[idx1];
            GridElement gridEl2 = ((GridLayerEntity)Entity).GridElements[idx2];

            float gridelX = gridEl1.X;
            float gridelY = gridEl1.Y;
            float gridelW = gridEl1.Width;
            float gridelH = gridEl1.Height;

            // Three cases: both tiles carry an alarm zone, so the zones are crossed over; only one
            // does, so its zone moves to the other element and the old object drops its marker; or
            // neither does and nothing is changed here.
            if (((GridLayerEntity)Entity).AlarmZoneGridElements.Contains(gridEl1))
            {
                if (((GridLayerEntity)Entity).AlarmZoneGridElements.Contains(gridEl2))
                {
                    AlarmZoneGridElement alarmZoneGridElement1 = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl1)];
                    AlarmZoneGridElement alarmZoneGridElement2 = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl2)];

                    alarmZoneGridElement1.GridElement = gridEl2;
                    alarmZoneGridElement2.GridElement = gridEl1;

                    gridObjects[idx2].ObjSelectAlarmZone(alarmZoneGridElement1.AlarmZoneIndex);
                    gridObjects[idx1].ObjSelectAlarmZone(alarmZoneGridElement2.AlarmZoneIndex);
                }
                else
                {
                    AlarmZoneGridElement alarmZoneGridElement = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl1)];
                    alarmZoneGridElement.GridElement = gridEl2;

                    gridObjects[idx1].ObjDeSelectAlarmZone(alarmZoneGridElement.AlarmZoneIndex);
                    gridObjects[idx2].ObjSelectAlarmZone(alarmZoneGridElement.AlarmZoneIndex);
                }
            }
            else if (((GridLayerEntity)Entity).AlarmZoneGridElements.Contains(gridEl2))
            {
                AlarmZoneGridElement alarmZoneGridElement = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl2)];
                alarmZoneGridElement.GridElement = gridEl1;

                gridObjects[idx2].ObjDeSelectAlarmZone(alarmZoneGridElement.AlarmZoneIndex);
                gridObjects[idx1].ObjSelectAlarmZone(alarmZoneGridElement.AlarmZoneIndex);
            }

            // gridEl1's values were saved before the alarm zone step because they are overwritten
            // here.
            gridEl1.X = gridEl2.X;
            gridEl1.Y = gridEl2.Y;
            gridEl1.Width = gridEl2.Width;
            gridEl1.Height = gridEl2.Height;

            gridEl2.X = gridelX;
            gridEl2.Y = gridelY;
            gridEl2.Width = gridelW;
            gridEl2.Height = gridelH;

            // The focus-tile flag is saved before idx1 takes idx2's flag, so the flags trade
            // places too; each object then gets its layer position recomputed from its swapped
            // element.
            bool gridel1FocusTile = gridObjects[idx1].IsFocusTile;

            idTemp = calculateLayerPosition(gridEl1, ((GridLayerEntity)Entity).GridElements);
            gridObjects[idx1].IsFocusTile = gridObjects[idx2].IsFocusTile;
            gridObjects[idx1].PositionChanged(new GridPosition(Form, idTemp));

            idTemp = calculateLayerPosition(gridEl2, ((GridLayerEntity)Entity).GridElements);
            gridObjects[idx2].IsFocusTile = gridel1FocusTile;
            gridObjects[idx2].PositionChanged(new GridPosition(Form, idTemp));

            GridLayer_OnBorderChanged(gridObjects[idx1], true);

            // The relayout turns the swapped percentages into pixel bounds; without it the objects
            // keep their old pixels until the next resize.
            Layer_Resize(this, EventArgs.Empty);

            // Videowall layers (VideowallObjectID not -1) report both changed elements unless the
            // caller suppresses it.
            if ((Entity as GridLayerEntity).VideowallObjectID != -1 && (!SuppressVideowallEvent))
            {
                //fire entitychanged event for both grid elements !
                _OnGridElementChanged(gridEl1);
                _OnGridElementChanged(gridEl2);
            }

            // The null check skips raising the layer-changed event when nobody has subscribed.
            if (OnGridLayerChanged != null)
            {
                OnGridLayerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Short form that replaces with both flags off, so a videowall layer reports the change
        /// through _OnGridElementChanged.
        /// </summary>
        protected virtual bool replaceGridElement(int index, Guid installationID, long id)
        {
            return replaceGridElement(index, installationID, id, false, false);
        }

        /// <summary>
        /// Replaces a GridElement
        /// </summary>
        /// <param name="index">replace position</param>
        /// <param name="installationID">replace Installation ID</param>
        /// <param name="id">replace id</param>
        protected virtual bool replaceGridElement(int index, Guid installationID, long id, bool SuppressVideowallEvent, bool NoAsynchronous_OnGridElementChanged)
        {
            // Puts a new entity into the tile at index and returns whether anything changed. The
            // new element copies the old geometry, but the old entry is removed and the new one
            // appended to both lists. The replaced tile therefore ends up at gridObjects.Count -
            // 1, and every tile after index moves down by one; for example, replacing index 0 of
            // [A, B, C] leaves [B, C, A']. Any alarm zone on the old element is moved to the new
            // one, and the earlier selections are restored at the end.
            GridObject oldSelectedGridObject = selectedGridObject; // to reselect them at end of function
            long idTemp;

            bool bAlarmZoneDefined = false;
            bool bAITEntityAssigned = false;
            AlarmZoneGridElement alarmZoneGridElement = null;

            GridElement gridEl1 = ((GridLayerEntity)Entity).GridElements[index];
            // Same installation and same id means no event is raised and false is returned.
            if (gridEl1.InstallationID.Equals(installationID) && gridEl1.ID == id)
            {
                //Tile already has this camera assigned; nothing to do
                return false;
            }
            GridElement gridElNew = new GridElement(installationID, id, gridEl1.X, gridEl1.Y, gridEl1.Width, gridEl1.Height);

            if (((GridLayerEntity)Entity).AlarmZoneGridElements.Contains(gridEl1))
            {
                alarmZoneGridElement = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl1)];
                alarmZoneGridElement.GridElement = gridElNew;
                bAlarmZoneDefined = true;
            }

            //if this gridObject was selected then reselect again
            if (gridObjects[index].ObjSelected)
            {
                bAITEntityAssigned = true;
            }

            // Removal and append happen under the lock so the resize and selection loops, which
            // index both lists by the same i, never walk them while they differ in length.
            lock (gridObjectsLock)
            {
                ((GridLayerEntity)Entity).GridElements.RemoveAt(index);
                RemoveGridObject(index);

                ((GridLayerEntity)Entity).GridElements.Add(gridElNew);
                idTemp = calculateLayerPosition(gridElNew, ((GridLayerEntity)Entity).GridElements);
                AddGridObject(gridElNew, idTemp);

                if (bAlarmZoneDefined)
                {
                    // The new object is the last one after the append, so the alarm zone marker is
                    // set on Count - 1.
                    gridObjects[gridObjects.Count - 1].ObjSelectAlarmZone(alarmZoneGridElement.AlarmZoneIndex);
                }
            }

            // The appended object only gets its pixel bounds from this relayout.
            Layer_Resize(this, EventArgs.Empty);

            if ((Entity as GridLayerEntity).VideowallObjectID != -1 && (!SuppressVideowallEvent))
            {
                // NoAsynchronous_OnGridElementChanged chooses _onGridElementChanged instead of
                // _OnGridElementChanged for the report.
                if (NoAsynchronous_OnGridElementChanged)
                {
                    _onGridElementChanged(gridElNew);
                }
                else
                {
                    _OnGridElementChanged(gridElNew);
                }
            }

            //if this gridObject was selected then reselect again
            if (oldSelectedGridObject != null)
            {
                oldSelectedGridObject.ObjSelect();
            }

            // The replacement sits at Count - 1 after the append, so that is the object selected
            // when the replaced tile had been selected.
            if (bAITEntityAssigned)
            {
                gridObjects[gridObjects.Count - 1].ObjSelect();
            }

            FireOnGridLayerChanged(this);

            return true;
        }

        /// <summary>
        /// Replaces some GridElements
        /// </summary>
        /// <param name="index">replace positions</param>
        /// <param name="id">replace ids</param>
        protected void replaceGridElements(int[] index, long[] id)
        {
            // Replaces several tiles in one pass, keeping each old element's installation ID and
            // geometry and changing only its id. Each pass removes index[i] and appends the new
            // element, so later indexes apply to the list as already shifted by earlier passes.
            // With [A, B, C] and index {0, 1}, the first pass gives [B, C, A'] and the second then
            // replaces C. Layout is suspended for the loop, and the layer is relaid out and
            // reported once at the end.
            long idTemp;

            bool bAlarmZoneDefined = false;
            AlarmZoneGridElement alarmZoneGridElement = null;

            // Mismatched array lengths are logged and nothing is changed.
            if (index.Length != id.Length)
            {
                log.Error(" [Gridlayer]replaceGridElements: not same number of Parameters! ");
                return;
            }

            this.SuspendLayout();

            for (int i = 0; i < index.Length; i++)
            {
                GridElement gridEl1 = ((GridLayerEntity)Entity).GridElements[index[i]];
                GridElement gridElNew = new GridElement(gridEl1.InstallationID, id[i], gridEl1.X, gridEl1.Y, gridEl1.Width, gridEl1.Height);

                if (((GridLayerEntity)Entity).AlarmZoneGridElements.Contains(gridEl1))
                {
                    alarmZoneGridElement = (AlarmZoneGridElement)((GridLayerEntity)Entity).AlarmZoneGridElements[((GridLayerEntity)Entity).AlarmZoneGridElements.LastIndexOf(gridEl1)];
                    alarmZoneGridElement.GridElement = gridElNew;
                    bAlarmZoneDefined = true;
                }

                lock (gridObjectsLock)
                {
                    ((GridLayerEntity)Entity).GridElements.RemoveAt(index[i]);
                    RemoveGridObject(index[i]);

                    ((GridLayerEntity)Entity).GridElements.Add(gridElNew);

                    idTemp = calculateLayerPosition(gridElNew, ((GridLayerEntity)Entity).GridElements);
                    AddGridObject(gridElNew, idTemp);
                }

                // bAlarmZoneDefined is reset after use, so it applies only to the current
                // iteration.
                if (bAlarmZoneDefined)
                {
                    // The new object is last in gridObjects after the append, so the moved alarm
                    // zone is marked there through ObjSelectAlarmZone2.
                    gridObjects[gridObjects.Count - 1].ObjSelectAlarmZone2(alarmZoneGridElement.AlarmZoneIndex);
                    bAlarmZoneDefined = false;
                }

                // Each replaced element is reported separately on videowall layers; this path has
                // no flag to suppress it.
                if ((Entity as GridLayerEntity).VideowallObjectID != -1)
                {
                    _OnGridElementChanged(gridElNew);
                }
            }

            this.ResumeLayout();

            // One relayout after the loop sets the pixel bounds of all appended objects.
            Layer_Resize(this, EventArgs.Empty);

            FireOnGridLayerChanged(this);
        }

        #region Protected layer methods
        /// <summary>
        /// Raises OnGridLayerChanged with the given sender and empty arguments; nothing happens
        /// when no handler is attached.
        /// </summary>
        protected void FireOnGridLayerChanged(object sender)
        {
            if (OnGridLayerChanged != null)
            {
                OnGridLayerChanged(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lays the tiles out again after a change of their flags or places.
        /// </summary>
        protected void redrawGrid()
        {
            Layer_Resize(this, EventArgs.Empty);
        }

        protected void Layer_Resize(object sender, EventArgs e)
        {
            Layer_SuspendedResize(sender, e);
            return;
        }

        /// <summary>
        /// Gives every tile its pixel bounds from its element's percentages while holding the lock,
        /// then stretches the titlebar panel across the full client width at TitlebarHeight.
        /// </summary>
        private void Layer_SuspendedResize(object sender, EventArgs e)
        {
            lock (gridObjectsLock)
            {
                for (int i = 0; i < gridObjects.Count; i++)
                {
                    GridObjectResize(i);
                }
            }

            videoWallTitlebarPanel.Size = new Size(this.ClientSize.Width, TitlebarHeight);
        }

        /// <summary>
        /// Index i is used for both gridObjects and GridElements, which relies on the two lists
        /// being in the same order. Percentages are scaled to the drawable background. Width and
        /// height come from the truncated right and bottom edges minus the truncated left and top,
        /// so neighbouring tiles share an edge with no gap. Example without titlebar, layer 800
        /// wide, X 25, Width 50: newX = 200, right edge = 75 * 800 / 100 = 600, newW = 400.
        /// </summary>
        private void GridObjectResize(int i)
        {
            GridLayerEntity gridLayerEntity = (GridLayerEntity)Entity;
            GridObject gridObj = gridObjects[i];

            GridElement gridEl = gridLayerEntity.GridElements[i];

            // Calculate the new pixel position and size using proportions
            int newX, newY, newW, newH;

            int backgroundWidth = this.Size.Width;
            int backgroundHeight = this.Size.Height;
            int pixelOffsetX = 0;
            int pixelOffsetY = 0;

            // With the videowall titlebar shown, tiles sit inside a frame: one border is taken off
            // each side, the titlebar and one border come off the height, tiles start below the
            // titlebar, and the layer background is set to the titlebar colour.
            if (videoWallTitlebarPanelVisible)
            {
                this.BackColor = ColorTitlebar;

                backgroundWidth = this.Size.Width - VideowallBorderWidth * 2;
                backgroundHeight = this.Size.Height - (VideowallBorderWidth + TitlebarHeight);
                pixelOffsetX = VideowallBorderWidth;
                pixelOffsetY = TitlebarHeight;
            }

            // Example with titlebar, border 4, titlebar 20, layer 808 by 424: the background is
            // 800 by 400, so X 50 gives newX = 400 + 4 = 404 and Y 50 gives newY = 200 + 20 = 220.
            newX = (int)((float)gridEl.X * backgroundWidth / 100) + pixelOffsetX;
            newY = (int)((float)gridEl.Y * backgroundHeight / 100) + pixelOffsetY;
            // The offset is added back because newX already includes it; for X 50 and Width 50
            // with the numbers above, newW = 800 - 404 + 4 = 400.
            newW = (int)(((gridEl.Width + gridEl.X) * backgroundWidth) / 100) - newX + pixelOffsetX;
            newH = (int)(((gridEl.Height + gridEl.Y) * backgroundHeight) / 100) - newY + pixelOffsetY;

            // Apply new values
            gridObj.Location = new Point(newX, newY);
            gridObj.Size = new System.Drawing.Size(newW, newH);
        }


        /// <summary>
        /// Selects the tile when the layer has exactly one, so a single-tile layer becomes selected
        /// by itself; embedded configurations that turn off automatic layer selection skip this.
        /// </summary>
        private void check1x1LayerSelect()
        {
            if (Configuration.Conf.IsEmbedded && Configuration.Conf.DisableAutomaticLayerSelection)
                return;

            if (gridObjects != null && gridObjects.Count == 1)
            {
                gridObjects[0].ObjSelect();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles events for this gridlayer entity.
        /// </summary>
        /// <param name="ivsEvent"></param>
        private void gridLayerChanged(IVSEventArgs ivsEvent)
        {
            // Called where an invoke is required, the method queues itself again through
            // Utilities.Invoke with the same event and returns, so the switch below runs only on
            // the path that needs no invoke.
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new Action<IVSEventArgs>(this.gridLayerChanged), ivsEvent);
                return;
            }

            switch (ivsEvent.Type)
            {
                // The layer's entity is fetched again by its own installation and ID; on any error
                // the event is dropped without updating.
                case EventType.EntityChanged:
                    IEntity entity;
                    Error entity_error = CoreServiceHelper.GetIEntityMgrProxy(Entity.InstallationID).GetEntityByID(Entity.ID, out entity);
                    if (entity_error != Error.OK)
                        return;

                    Update(entity);

                    if (OnCameraChanged != null)
                    {
                        OnCameraChanged(this, new CameraChangedEventArgs(entity));
                    }
                    
                    break;

                // Deletion of the layer's own entity closes the layer.
                case EventType.EntityDeleted:
                    this.LayerClose();
                    break;
            }
        }


        /// <summary>
        /// Routes change events: events from the layer's own entity go to gridLayerChanged, and all
        /// others are offered to each tile, where tiles that report being affected start an update.
        /// Nothing happens before an entity is assigned.
        /// </summary>
        private void OnEntityChanged(IVSEventArgs ivsEvent)
        {
            if (Entity == null)
            {
                return;
            }

            // Don't update while layer state synchronisation is runnung, else we may get SNs from another process
            // Refreshing the GridObject from the server via GetEntityByID will fix that, 
            // but it's not supposed to be run old serial numbers
            if (ivsEvent.Type == EventType.PropSyncStateUpdated)
                return;

            if (ivsEvent.SourceID == Entity.ID)    //Eventsource = GridLayer ?
            {
                gridLayerChanged(ivsEvent);
            }
            else
            {
                lock (gridObjectsLock)
                {
                    foreach (GridObject gridObject in gridObjects)
                    {
                        // Layout tiles ignore moved and added events.
                        if (gridObject is LayoutGridObject && (ivsEvent.Type == EventType.EntityMoved || ivsEvent.Type == EventType.EntityAdded))
                        {
                            continue;
                        }

                        if (gridObject.IsAffected(ivsEvent))
                        {
                            gridObject.BeginUpdate();
                        }
                    }
                }
            }
        }
        #endregion

        #region DragDrop handling
        protected void GridLayer_DragEnter(object sender, DragEventArgs e)
        {
            log.Debug(Entity.Name + ": Drag enter:  ");
        }

        protected void GridLayer_DragLeave(object sender, EventArgs e)
        {
            log.Debug(Entity.Name + ": Drag leave:  ");
        }

        /// <summary>
        /// Decides the drop effect while dragging: None rejects the drop and Move allows it, so
        /// DragDrop only sees drops that passed these checks. Two kinds of payload are handled: a
        /// dragged entity, accepted only for video source, web page and layout types, and a tile
        /// dragged from this or another layer. Any other payload leaves the effect as it was.
        /// </summary>
        protected void GridLayer_DragOver(object sender, DragEventArgs e)
        {
            //not allowed to change pip-frame-layer

            if (layerParentType == LayerParentType.Pipframe)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                IEntity entity;
                DragDropObject ddObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddObject.DraggedObject is IEntity)
                {
                    entity = ddObject.DraggedObject as IEntity;
                    if (CoreServiceHelper.IsSubType(EntityType.VideoSource, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.WebPage, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.Layout, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.Layout, entity))
                    {
                        if (CoreServiceHelper.IsSubType(EntityType.VideoSource, entity))
                        {
                            log.Debug(entity.Name + ": Drag over:  " + typeof(VideoSourceEntity).FullName);
                        }
                        else if (CoreServiceHelper.IsSubType(EntityType.Layout, entity))
                        {
                            log.Debug(entity.Name + ": Drag over:  " + typeof(LayoutEntity).FullName);
                        }
                        else if (CoreServiceHelper.IsSubType(EntityType.WebPage, entity))
                        {
                            log.Debug(entity.Name + ": Drag over:  " + typeof(WebPage).FullName);
                        }

                        int dragDropGridElementIndex;

                        // e.X and e.Y are screen coordinates, so they are turned into layer
                        // coordinates before the tile lookup.
                        Point mousePointer = this.PointToClient(new Point(e.X, e.Y));
                        dragDropGridElementIndex = getObjectAtPt(mousePointer);

                        log.Debug(Entity.Name + ": Drag over: Index: " + dragDropGridElementIndex.ToString());

                        //not over gridobject
                        if (dragDropGridElementIndex == -1)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        //in config mode only but with non-focus-tiles
                        if (ConfigMode)
                        {
                            if (gridObjects[dragDropGridElementIndex].IsFocusTile)
                            {
                                e.Effect = DragDropEffects.None;
                                return;
                            }
                            e.Effect = DragDropEffects.Move;
                            return;
                        }
                        
                        //not change a gridlayer with its own layout-element
                        if (entity.Parent != null && entity.Parent.Type == EntityType.Layout && gridObjects[dragDropGridElementIndex].Entity.ID == entity.Parent.ID)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        //not allowed to change from normal layer to a videowall layer
                        if (!ConfigMode && gridObjects[dragDropGridElementIndex].Entity.Type == EntityType.VideowallScreen)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        //not allowed to change a predefined-layer but special config mode
                        if (!isPredefinedLayer || this.Entity.Type == EntityType.LayerTemplate)
                        {
                            e.Effect = DragDropEffects.Move;
                            return;
                        }

                        //allowed to change a camera gridobject (not allowed to change layout or weblink gridobjects)
                        if (isPredefinedLayer && gridObjects[dragDropGridElementIndex].IsFocusTile)
                        {
                            e.Effect = DragDropEffects.Move;
                            return;
                        }

                        e.Effect = DragDropEffects.None;                        
                        return;
                    }
                }
                // For a tile payload, gridObjectDragSource was set by the layer whose MouseMove
                // started the drag, so comparing it with this tells a move inside the layer from a
                // drop coming from another layer.
                if (ddObject.DraggedObject is GridObject)
                {
                    log.Debug(Entity.Name + ": Drag over: Sender = " + ((GridLayer)sender).Entity.Name + " : " + typeof(GridElement).FullName);

                    int dragDropGridElementIndex;

                    Point mousePointer = this.PointToClient(new Point(e.X, e.Y));
                    dragDropGridElementIndex = getObjectAtPt(mousePointer);

                    log.Debug(Entity.Name + ": Drag over: Index: " + dragDropGridElementIndex.ToString());

                    //not over gridobject
                    if (dragDropGridElementIndex == -1)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // Inside one layer, dropping onto the source tile is rejected, and so is
                    // moving a focus tile onto a non-focus tile; the other way round is allowed,
                    // and DragDrop then replaces the focus tile.
                    if (SolneDor.IVS.GridLayers.GridLayer.gridObjectDragSource == this)
                    {
                        //drag object equals drag positon
                        if (dragDropGridElementIndex == dragObjectIndex)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        //not swapping elements with different gridobject-flags (one is focus-tile the other one not).
                        if (!gridObjects[dragDropGridElementIndex].IsFocusTile && gridObjects[dragObjectIndex].IsFocusTile)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        e.Effect = DragDropEffects.Move;
                        return;
                    }

                    //from other gridObject
                    if (!isPredefinedLayer)
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }

                    // Predefined layers take tiles from other layers only on focus tiles.
                    if (isPredefinedLayer && gridObjects[dragDropGridElementIndex].IsFocusTile)
                    {
                        e.Effect = DragDropEffects.Move;
                        return;
                    }

                    e.Effect = DragDropEffects.None;
                }
            }
        }


        /// <summary>
        /// Carries out a drop that DragOver allowed. A tile dragged inside the same layer onto a
        /// non-focus tile swaps places with it. Onto a focus tile, or from another layer, the
        /// target is replaced by the dragged tile's entity and the source tile is left as it was. A
        /// dragged entity replaces the target tile. On a single-tile layer, the dropped entity's
        /// name and media ID are copied to the layer entity when a camera change handler is
        /// attached, and the tile is selected.
        /// </summary>
        protected void GridLayer_DragDrop(object sender, DragEventArgs e)
        {
            log.Debug(Entity.Name + ": DragDrop " + e.X.ToString() + "  " + e.Y.ToString());
            IEntity entity;
            DragDropObject ddObject;
            int dragDropGridElementIndex;

            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                ddObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddObject.DraggedObject is GridObject)
                {
                    entity = ((GridObject)ddObject.DraggedObject).Entity;

                    Point mousePointer = this.PointToClient(new Point(e.X, e.Y));
                    dragDropGridElementIndex = getObjectAtPt(mousePointer);

                    //not over gridobject
                    if (dragDropGridElementIndex < 0)
                        return;

                    //swap with other grid-objects from same layer
                    if (SolneDor.IVS.GridLayers.GridLayer.gridObjectDragSource == this && !gridObjects[dragDropGridElementIndex].IsFocusTile)
                    {
                        // The swap is also refused when no tile was recorded at mouse move or when
                        // the dragged tile is a focus tile, matching DragOver.
                        if (dragObjectIndex < 0)
                            return;

                        if (gridObjects[dragObjectIndex].IsFocusTile)
                            return;

                        xchangeGridElements(dragDropGridElementIndex, dragObjectIndex);

                    }
                    else if (SolneDor.IVS.GridLayers.GridLayer.gridObjectDragSource == this && gridObjects[dragDropGridElementIndex].IsFocusTile)
                    {
                        //drop position is focus-tile and source-layer is the same as drop-layer -> replace grid-element !
                        this.replaceGridElement(dragDropGridElementIndex, ddObject.InstallationID, ddObject.EntityID);

                    }
                    else
                    {
                        //drop position is focus-tile and source-layer is different from drop-layer or not focus-tile
                        this.replaceGridElement(dragDropGridElementIndex, ddObject.InstallationID, ddObject.EntityID);
                    }
                }
                else if (ddObject.DraggedObject is IEntity)
                {
                    entity = ddObject.DraggedObject as IEntity;
                    if (
                        CoreServiceHelper.IsSubType(EntityType.VideoSource, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.Layout, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.WebPage, entity) ||
                        CoreServiceHelper.IsSubType(EntityType.Layout, entity)
                        )
                    {

                        //drag-drop entity

                        Point mousePointer = this.PointToClient(new Point(e.X, e.Y));
                        dragDropGridElementIndex = getObjectAtPt(mousePointer);

                        //not over gridobject
                        if (dragDropGridElementIndex < 0)
                            return;

                        e.Effect = DragDropEffects.Move;
                        this.replaceGridElement(dragDropGridElementIndex, entity.InstallationID, entity.ID);

                    }
                }
                else
                {
                    return;
                }
                // Runs after either payload; entity holds the dropped tile's entity or the dragged
                // entity.
                if (gridObjects.Count == 1)
                {
                    if (OnCameraChanged != null)
                    {
                        // if only 1 camera is current the title displayed here is changed as well (so that it is similar to the client3)
                        Entity.Name = entity.Name;
                        Entity.MediaID = entity.MediaID;
                        OnCameraChanged(this, new CameraChangedEventArgs(entity));
                    }

                    gridObjects[0].ObjSelect();
                }
            }
            // Repaints the layer; the early returns above skip this.
            this.Refresh();
        }

        #endregion

        #region MouseHandling
        /// <summary>
        /// Arms a drag for the left button and stores the press point in the sender tile's
        /// coordinates; MouseMove converts it back through the screen. The sender must be a
        /// GridObject, since the log call casts it.
        /// </summary>
        protected void GridLayer_MouseDown(object sender, MouseEventArgs e)
        {
            log.Debug(Entity.Name + ": mouse down from " + ((GridObject)sender).Entity.Name);
            if (e.Button == MouseButtons.Left)
            {

                tryDragDrop = true;
                this.mouseDownX = e.X;
                this.mouseDownY = e.Y;
            }
        }

        /// <summary>
        /// A pending close, set by a double-click while the parent is a Pipframe, is handled on the
        /// next mouse up before anything else; a left release disarms the drag, so a later move
        /// starts nothing.
        /// </summary>
        protected void GridLayer_MouseUp(object sender, MouseEventArgs e)
        {
            log.Debug(Entity.Name + ": mouse up from " + ((GridObject)sender).Entity.Name);
            if (bCloseFlyout)
            {
                this.fireLayerClosed();
                return;
            }

            switch (e.Button)
            {
                case MouseButtons.Left:
                    tryDragDrop = false;
                    break;
                case MouseButtons.Right:
                    break;
            }
        }

        /// <summary>
        /// Starts a drag on the first move away from the press point after an armed left press; the
        /// flag is cleared first so one press starts at most one drag.
        /// </summary>
        protected void GridLayer_MouseMove(object sender, MouseEventArgs e)
        {
            //not drag-drop active by mouseup over gridobject
            if (!tryDragDrop)
                return;

            //no mouse movement
            if (e.X == this.mouseDownX && e.Y == this.mouseDownY)
                return;

            log.Debug(Entity.Name + ": doDragDrop from " + ((GridObject)sender).Entity.Name);

            this.tryDragDrop = false;

             
            // Translate the mouse position to local layer control coordinates
            Point translatedMousePos = ((Control)sender).PointToScreen(new Point(this.mouseDownX, this.mouseDownY));
            translatedMousePos = this.PointToClient(translatedMousePos);

            dragObjectIndex = getObjectAtPt(translatedMousePos);	//never called when only 1 img.
            if (dragObjectIndex >= 0)
            {

                // Kept in the static field so the layer under the drop, which may be another
                // GridLayer, can tell whether the drag began in itself.
                SolneDor.IVS.GridLayers.GridLayer.gridObjectDragSource = this;

                #region create new drag drop object

                GridObject selectedGridObject = gridObjects[dragObjectIndex];

                DragDropObject ddObject = new DragDropObject();
                ddObject.EntityID = selectedGridObject.Entity.ID;
                ddObject.InstallationID = selectedGridObject.Entity.InstallationID;
                ddObject.EntityName = selectedGridObject.Entity.Name;
                ddObject.EntityType = selectedGridObject.Entity.Type;
                ddObject.DraggedObject = selectedGridObject;

                #endregion

                createDragDropCursor(selectedGridObject.Entity, null);
                // DoDragDrop returns only when the drag ends, so the cursor is disposed after the
                // drop or cancel.
                this.DoDragDrop(ddObject, DragDropEffects.All);
                disposeDragDropCursor();
            }
        }

        /// <summary>
        /// Passes a tile's flyout request on with this layer as the sender.
        /// </summary>
        protected void OnChildFlyoutReq(Object sender, FlyoutEventArgs e)
        {
            log.Debug("Child flyout request from: " + e.Entity.Name);
            if (OnFlyOutReq != null)
            {
                OnFlyOutReq(this, e);
            }
        }

        protected void OnChildTempLayerReq(Guid installationID, long id)
        {
            fireTempLayerReq(installationID, id);
        }

        /// <summary>
        /// Clicks on a tile are raised as clicks of the layer itself.
        /// </summary>
        protected void GridLayer_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        /// <summary>
        /// Order of checks: a Pipframe parent only marks the layer for closing on the next mouse
        /// up; with Ctrl held nothing happens; with the focus tile enabled the entity is sent
        /// there; otherwise the clicked tile asks for a flyout unless it is a camera tile with
        /// SuppressFlyoutRequest set.
        /// </summary>
        protected void GridLayer_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
            if (layerParentType == LayerParentType.Pipframe)
            {
                bCloseFlyout = true;
                return;
            }

            //avoid flyout request when pressing control key (compatibility with client3.4 behaviour)
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                return;
            }

            // Send entity to focus tile
            if (IsFocusTileEnabled == true)
            {
                SendEntityToFocusTile();
                return;
            }

            lock (gridObjectsLock)
            {
                foreach (GridObject gridObject in gridObjects)
                {
                    if ((GridObject)sender == gridObject)
                    {
                        if (gridObject as CameraGridObject != null)
                        {
                            CameraGridObject camGridObject = gridObject as CameraGridObject;
                            if (camGridObject.SuppressFlyoutRequest)
                                return;
                        }
                        requestFlyout(gridObject);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Flyout defaults: no alarm archive, no search mode and an archive time frame of -1.
        /// </summary>
        protected void requestFlyout(GridObject gObj)
        {
            requestFlyout(gObj, false, false, -1);
        }

        protected void requestFlyout(GridObject gObj, bool alarmArchive)
        {
            requestFlyout(gObj, alarmArchive, false, -1);
        }

        /// <summary>
        /// The flyout is sized from the tile's preferred size; without a tile or a handler nothing
        /// is raised.
        /// </summary>
        protected void requestFlyout(GridObject gObj, bool alarmArchive, bool isearch, long archiveTimerange)
        {
            if (gObj != null && OnFlyOutReq != null)
            {
                FlyoutEventArgs fea = new FlyoutEventArgs(gObj.Entity, new Size(gObj.PreferredWidth, gObj.PreferredHeight));
                fea.AlarmArchiveMode = alarmArchive;
                fea.ISearchMode = isearch;
                fea.ArchiveTimeFrame = archiveTimerange;
                OnFlyOutReq(this, fea);
            }
        }

        /// <summary>
        /// Same as the tile form, but for a bare entity with no tile to take a size from.
        /// </summary>
        protected void requestFlyout(IEntity entity, bool alarmArchive, bool isearch, long archiveTimerange)
        {
            if (entity != null && OnFlyOutReq != null)
            {
                FlyoutEventArgs fea = new FlyoutEventArgs(entity, new Size(320, 240)); //minimum allowed size is 320, 240
                fea.AlarmArchiveMode = alarmArchive;
                fea.ISearchMode = isearch;
                fea.ArchiveTimeFrame = archiveTimerange;
                OnFlyOutReq(this, fea);
            }
        }

        #endregion

        /// <summary>
        /// Keeps a single selection: every other selected tile is deselected and reported.
        /// bWasAlreadySelected stays true only when no other tile was selected, so the layer select
        /// event fires only when the selection comes from outside this layer. For example, with
        /// tile 1 selected and tile 2 clicked, tile 1 is deselected and reported, then tile 2's
        /// select fires, but no layer select.
        /// </summary>
        protected void Layer_OnObjSelect(object sender, EventArgs e)
        {
            bool bWasAlreadySelected;
            GridObject currentSelectedGridObject = (GridObject)sender;

            bWasAlreadySelected = true;
            lock (gridObjectsLock)
            {
                foreach (GridObject gridObject in gridObjects)
                {
                    if (currentSelectedGridObject == gridObject)
                    {
                        continue;
                    }

                    
                    if (gridObject.ObjSelected)
                    {
                        gridObject.ObjDeselect();
                        fireGridObjectDeselect(gridObject.Entity);
                        bWasAlreadySelected = false;
                    }
                }
            }

            if (!bWasAlreadySelected)
            {
                fireGridObjectSelect(currentSelectedGridObject.Entity);
                return;
            }
            // Only fire layer select event when one gridobject is selected !
            fireLayerSelect();
            fireGridObjectSelect(currentSelectedGridObject.Entity);
        }

        /// <summary>
        /// Showing and enabling the layer gives a single-tile layer its automatic selection.
        /// </summary>
        private void GridLayer_VisibleEnableChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.Enabled)
            {
                check1x1LayerSelect();
            }
        }

        /// <summary>
        /// The getter returns the index of the first selected tile, or -1 when none is. The setter
        /// selects the tile at value and deselects the rest, raising the select event only for that
        /// tile; a value outside the range deselects all and raises nothing.
        /// </summary>
        public override int SelectedIndex
        {
            get
            {
                lock (gridObjectsLock)
                {
                     for (int i = 0; i < gridObjects.Count; i++)
                     {
                         if (gridObjects[i].ObjSelected)
                         {
                             return i;
                         }
                     }
                }

                 return -1;
            }

            set
            {
                lock (gridObjectsLock)
                {
                    for (int i = 0; i < gridObjects.Count; i++)
                    {
                        if (i != value)
                            gridObjects[i].ObjDeselect();
                        else
                        {
                            gridObjects[i].ObjSelect();
                            fireGridObjectSelect(gridObjects[i].Entity);
                        }
                   }
                }
            }
        }
    }
}
