using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using log4net;

using SolneDor.IVS.Layers;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Globals;
using SolneDor.IVS.VideoWallInterface;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CyreRixs;
using SolneDor.IVS.Renderer;

namespace SolneDor.IVS.GridLayers
{
    public partial class GridLayer : UserLayer
    {
        /// <summary>
        /// logger
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static object gridObjectDragSource = null;
        private static int _lastSelectedFormIndex = 0;

        /// <summary>
        /// encapsulates a context menu item.
        /// this class is intended to be used in a command pattern because it encapsulates the action to execute.
        /// </summary>
        protected class MyContextMenuItem : ILayerContextMenuItem
        {
            /// <summary>
            /// id of the item
            /// </summary>
            public ILayerContextMenuItemID ID { get; internal set; }

            /// <summary>
            /// text, that's usually displayed for the item
            /// </summary>
            public string Text { get; internal set; }

            /// <summary>
            /// picture, that's usually displayed for the item
            /// </summary>
            public Image Image { get; internal set; }

            /// <summary>
            /// indicates if the item is enabled
            /// </summary>
            public bool Enabled { get; internal set; }

            /// <summary>
            /// indicates if the item is checked
            /// </summary>
            public bool Checked { get; internal set; }

            /// <summary>
            /// the sub entries
            /// </summary>
            public IEnumerable<ILayerContextMenuItem> Entries { get; internal set; }

            /// <summary>
            /// creates a new speparator
            /// </summary>
            /// <returns>the new seperator</returns>
            public static MyContextMenuItem CreateSeparator()
            {
                return new MyContextMenuItem()
                {
                    ID = ILayerContextMenuItemID.Separator
                };
            }

            /// <summary>
            /// default constructor of the class
            /// don't use it directly but use <see cref="CreateSeparator"/>
            /// or the IContextMenuItemFactory implementation instead.
            /// </summary>
            internal MyContextMenuItem()
            {
                ID = ILayerContextMenuItemID.Solnedor_Custom;
                Text = string.Empty;
                Image = null;
                Enabled = true;
                Checked = false;
                Entries = new List<ILayerContextMenuItem>();
            }

            /// <summary>
            /// adds a new entry to the sub entries
            /// </summary>
            /// <param name="entry">the entry to add</param>
            internal void addEntry(ILayerContextMenuItem entry)
            {
                ((List<ILayerContextMenuItem>)Entries).Add(entry);
            }

            /// <summary>
            /// clones the actual instance
            /// </summary>
            /// <returns>the cloned instance</returns>
            public ILayerContextMenuItem Clone()
            {
                var result = new MyContextMenuItem();
                result.ID = ID;
                result.Text = Text;
                result.Image = Image;
                result.Enabled = Enabled;
                result.Checked = Checked;
                var entries = new List<ILayerContextMenuItem>();
                foreach (MyContextMenuItem entry in Entries)
                {
                    entries.Add(entry.Clone());
                }
                result.Entries = entries;
                return result;
            }

            /// <summary>
            /// internal for converting to a possible invokable instance.
            /// Note: this should never be called from outside SolneDor.IVS.GridLayer.
            /// </summary>
            /// <param name="onClick">the on click handler</param>
            /// <returns>the windows forms context menu item</returns>
            internal ToolStripItem CreateToolStripMenuItem(Action<ILayerContextMenuItemID> onClick)
            {
                ToolStripItem result = null;
                if (ID == ILayerContextMenuItemID.Separator)
                {
                    result = new ToolStripSeparator();
                }
                else
                {
                    var ownResult = new ToolStripMenuItem();
                    ownResult.Text = Text;
                    ownResult.Image = Image;
                    ownResult.Enabled = Enabled;
                    ownResult.Checked = Checked;
                    ownResult.Click += new EventHandler((obj, e) => { onClick(ID); });
                    foreach (MyContextMenuItem entry in Entries)
                    {
                        ownResult.DropDownItems.Add(entry.CreateToolStripMenuItem(onClick));
                    }
                    result = ownResult;
                }
                return result;
            }
        }

        /// <summary>
        /// Sets the videowall screen module id.
        /// </summary>
        /// <param name="MyScreenModuleID">My screen module ID.</param>
        /// <param name="InstallationID">Installation ID.</param>
        /// <returns></returns>
        public bool SetVideowallScreenModuleID(long MyScreenModuleID, Guid InstallationID)
        {
            if (((Entity.Type == EntityType.VideowallLayer)) || 
                ((Entity.Type == EntityType.GridLayer)))
            {
                if (MyScreenModuleID != -1)
                {
                    IEntity ent;
                    CoreServiceHelper.GetIEntityMgrProxy(InstallationID).GetEntityByID(MyScreenModuleID, out ent);
                    VideowallScreenModuleEntity vsme = ent as VideowallScreenModuleEntity;
                    VideoWallInterface.VideoWallInterface videowallIf = VideoWallInterface.VideoWallInterface.GetInstance(vsme);
                    // GetInstance answers null for a module that is unknown or whose wall cannot be reached.
                    if (videowallIf != null)
                        videowallIf.RegisterGridLayer(new VideoWallInterface.VideoWallInterface.GetCurrentStateEntityHandler(GetCurrentStateEntity), GridLayer_OnVideowallChanged);
                    ((GridLayerEntity)Entity).VideowallScreenModuleID = MyScreenModuleID;
                    ((GridLayerEntity)Entity).VideowallScreenModuleInstallationID = InstallationID;
                    UpdateScreenInfo();
                }
                else if (((GridLayerEntity)Entity).VideowallScreenModuleID != -1)
                {
                    IEntity ent;
                    var _entMgr = CoreServiceHelper.GetIEntityMgrProxy(InstallationID);
                    if (_entMgr != null)
                    {
                        _entMgr.GetEntityByID(((GridLayerEntity)Entity).VideowallScreenModuleID, out ent);
                        VideowallScreenModuleEntity vsme = ent as VideowallScreenModuleEntity;
                        VideoWallInterface.VideoWallInterface videowallIf = VideoWallInterface.VideoWallInterface.GetInstance(vsme);

                        if (videowallIf != null)
                            videowallIf.DeregisterGridLayer();
                        ((GridLayerEntity)Entity).VideowallScreenModuleID = MyScreenModuleID;
                        UpdateScreenInfo();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fired when videowall objecte is changed
        /// </summary>
        /// <param name="sharedPerspectiveObjectID">The shared perspective object ID.</param>
        /// <param name="changedGridElement">The changed grid element.</param>
        public void GridLayer_OnVideowallChanged(Int32 sharedPerspectiveObjectID, GridElement changedGridElement)
        {
            if (Utilities.InvokeRequired)
            {
                Globals.Action<Int32, GridElement> _myDelegate = GridLayer_OnVideowallChanged;
                Utilities.Invoke(_myDelegate, sharedPerspectiveObjectID, changedGridElement);
            }
            else
            {
                if (((GridLayerEntity)Entity).VideowallObjectID != sharedPerspectiveObjectID)
                {
                    log.Debug("Not the expected VideowallObject on DispetUpdate. Reloading whole GridlayerEntity");
                    if (((GridLayerEntity)Entity).VideowallScreenModuleID != -1)
                    {
                        IEntity ent;
                        CoreServiceHelper.GetIEntityMgrProxy(((GridLayerEntity)Entity).InstallationID)
                            .GetEntityByID(((GridLayerEntity)Entity).VideowallScreenModuleID, out ent);
                        VideowallScreenModuleEntity vsme = ent as VideowallScreenModuleEntity;
                        int rt = -1;
                        if (vsme != null)
                        {
                            VideoWallInterface.VideoWallInterface videowallIf = VideoWallInterface.VideoWallInterface.GetInstance(vsme);
                            GridLayerEntity perspective = videowallIf == null ? null : videowallIf.getPerspective(vsme, ref rt);
                            if (perspective != null)
                            {
                                UpdateVideowallRepresentation(perspective);
                            }
                        }
                    }
                    return;
                }

                //find gid
                int idx = -1;
                foreach (GridElement ge in ((GridLayerEntity)Entity).GridElements)
                {
                    if (ge.X == changedGridElement.X &&
                        ge.Y == changedGridElement.Y &&
                        ge.Width == changedGridElement.Width &&
                        ge.Height == changedGridElement.Height)
                    {
                        idx = ((GridLayerEntity)Entity).GridElements.IndexOf(ge);
                        break;
                    }
                }
                if (idx == -1)
                {
                    log.Error(" No matching Gridelement found");
                    return;
                }
                replaceGridElement(idx, changedGridElement.InstallationID, changedGridElement.ID, true, false);
            }
        }

        /// <summary>
        /// update the screeninfo
        /// </summary>
        private void UpdateScreenInfo()
        {
            string s = "";
            if (((this.Entity as GridLayerEntity).VideowallScreenModuleID > 1) && (!Configuration.Conf.VideowallDisplayAgentMode))
            {
                s = CoreServiceHelper.GetIEntityMgrProxy((this.Entity as GridLayerEntity).VideowallScreenModuleInstallationID)
                    .GetLocalEntity((this.Entity as GridLayerEntity).VideowallScreenModuleID).Name;
                videoWallTitlebarPanel.Visible = true;
                videoWallTitlebarPanelVisible = true;
            }
            else
            {
                videoWallTitlebarPanel.Visible = false;
                videoWallTitlebarPanelVisible = false;
            }
            titlebar.Text = s;
            Layer_Resize(this, new EventArgs());
        }

        /// <summary>
        /// Updates the zone selections.
        /// </summary>
        public void UpdateZoneSelections()
        {
            // DeselectAlarmzone on all objects

            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    go.ObjDeSelectAlarmZone();
                }
            }

            {
                // AddAll GridObject that are Alarmzone selected
                var thisIndex = this.SelectedIndex;
                if (thisIndex >= 0) FireVideowallAnyBorderChanged(false);

                foreach (AlarmZoneGridElement age in ((GridLayerEntity)Entity).AlarmZoneGridElements)
                {
                    int gridObjectIdx = -1;
                    foreach (GridElement ge in ((GridLayerEntity)Entity).GridElements)
                    {
                        if (ge.X == age.GridElement.X &&
                            ge.Y == age.GridElement.Y &&
                            ge.Width == age.GridElement.Width &&
                            ge.Height == age.GridElement.Height)
                        {
                            gridObjectIdx = ((GridLayerEntity)Entity).GridElements.IndexOf(ge);
                            break;
                        }
                    }
                    if (gridObjectIdx != -1) gridObjects[gridObjectIdx].ObjSelectAlarmZone(age.AlarmZoneIndex);
                }
                if (((GridLayerEntity)Entity).AlarmZoneGridElements.Count > 0) FireVideowallAnyBorderChanged(false);
            }
        }

        /// <summary>
        /// Fires when videowall any border changed
        /// </summary>
        /// <param name="SourceIsXchangeGridElements">if set to <c>true</c> [source is xchange grid elements].</param>
        private void FireVideowallAnyBorderChanged( bool SourceIsXchangeGridElements)
        {
            if (Configuration.Conf.IsVideowallClient)
            {
                //Mosaik Context
                if ((Entity.Type == EntityType.VideowallLayer) || (Entity.Type == EntityType.GridLayer))
                {
                    if ((Entity as GridLayerEntity).VideowallObjectID != -1)
                        _OnGridObjectsAnyBorderChanged(SourceIsXchangeGridElements);
                }
            }
        }

        /// <summary>
        /// Layers the deselect as alarm zone.
        /// </summary>
        /// <param name="AlarmZoneIndex">Index of the alarm zone.</param>
        public void LayerDeselectAsAlarmZone(int AlarmZoneIndex)
        {
            string mn="[VideowallGridLayer.LayerDeselectAsAlarmZone]";
            //if we would need to invoke, one thread is already in the lock-statement
            if (Utilities.InvokeRequired)
            {
                log.Fatal(mn + " Invoke Required");
            }

            // remove all AlarmZone visuals
            lock (gridObjectsLock)
            {
                foreach (GridObject go in gridObjects)
                {
                    go.ObjDeSelectAlarmZone(AlarmZoneIndex);
                }

            }
            {
                // remove GridObjects that are Alarmzone selected
                AlarmZoneGridElement ageToRemove = null;
                foreach (AlarmZoneGridElement age in ((GridLayerEntity)Entity).AlarmZoneGridElements)
                {
                    if (age.AlarmZoneIndex == AlarmZoneIndex)
                    {
                        ageToRemove = age;
                        break;
                    }
                }
                if (((GridLayerEntity)Entity).AlarmZoneGridElements.Count > 0)
                    FireVideowallAnyBorderChanged(false);
                if (ageToRemove != null) 
                    ((GridLayerEntity)Entity).AlarmZoneGridElements.Remove(ageToRemove.GridElement);
            }
        }

        /// <summary>
        /// Replaces the source of grid element
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="SuppressVideowallEvent">Suppress videowall event</param>
        public void ReplaceGridElementSource(GridElement g, bool SuppressVideowallEvent)
        {
            if (Utilities.InvokeRequired)
            {
                Globals.Action<GridElement, bool> _myDelegate = ReplaceGridElementSource;
                Utilities.Invoke(_myDelegate, g , SuppressVideowallEvent);
                return;
            }

            int gridObjectIdx = -1;
            foreach (GridElement ge in ((GridLayerEntity)Entity).GridElements)
            {
                if (ge.X == g.X &&
                    ge.Y == g.Y &&
                    ge.Width == g.Width &&
                    ge.Height == g.Height)
                {
                    gridObjectIdx = ((GridLayerEntity)Entity).GridElements.IndexOf(ge);
                    break;
                }
            }
            if (gridObjectIdx != -1)
                replaceGridElement(gridObjectIdx, g.InstallationID, g.ID, SuppressVideowallEvent, true);
            else
                log.Error("VideowallGridLayer: No GridElement found to replace");
        }
        public void ReplaceAlarmGridElementSource(AlarmZoneGridElement destag, Guid SourceInstallationID, long SourceID)
        {
            ReplaceAlarmGridElementSource(destag, SourceInstallationID, SourceID, AlarmBlinkTime);
        }
        /// <summary>
        /// Replaces the alarm grid element source
        /// </summary>
        /// <param name="destag">The destag.</param>
        /// <param name="SourceID">The source ID.</param>
        /// <param name="timeToBlink">The time to blink.</param>
        public void ReplaceAlarmGridElementSource(AlarmZoneGridElement destag, Guid SourceInstallationID, long SourceID, int timeToBlink)
        {
            if (Utilities.InvokeRequired)
            {
                ReplaceAlarmGridElementSourceDelegate _myDelegate = ReplaceAlarmGridElementSource;
                Utilities.Invoke(_myDelegate, destag, SourceInstallationID, SourceID, timeToBlink);
                return;
            }

            int gridObjectIdx = -1;
            foreach (GridElement ge in ((GridLayerEntity)Entity).GridElements)
            {
                if (ge.X == destag.GridElement.X &&
                    ge.Y == destag.GridElement.Y &&
                    ge.Width == destag.GridElement.Width &&
                    ge.Height == destag.GridElement.Height)
                {
                    gridObjectIdx = ((GridLayerEntity)Entity).GridElements.IndexOf(ge);
                    break;
                }
            }

            if (gridObjectIdx != -1)
            {
                lock (gridObjectsLock)
                {
                    bool b=replaceGridElement(gridObjectIdx, SourceInstallationID, SourceID, true, true);
                    /*
                     Alarmblinker----------------------------------------------------------
                     */
                    if (timeToBlink != 0)
                    {
                        int index = gridObjectIdx;
                        // since we add the element to the end of the list it has to be the last one,too
                        if (b)
                        index=gridObjects.Count - 1;
                        destag.SetVideowallAlarmZoneTimer(gridObjects[index].VideowallAlarmTimer_Tick, timeToBlink);

                        gridObjects[index].SetAlarm(gridObjects[index].Entity.InstallationID,
                            new List<Int64>() { gridObjects[index].Entity.ID });
                    }
                }
                _OnGridObjectsAnyBorderChanged(false);
            }
        }

        /// <summary>
        /// Handles the Click event of the miAlarmZone1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miAlarmZone1_Click(object sender, EventArgs e)
        {
            int Index;
            // Original pos. of the surface, relative to contorled objekt!  
            Point p = PointToClient(popupPoint);

            // Get index of the selected grid item under the mouse pointer
            Index = getObjectAtPt(p);
            if (Index < 0) return;

            selectAlarmZone(Index, 1);
        }

        /// <summary>
        /// Handles the Click event of the miAlarmZone2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miAlarmZone2_Click(object sender, EventArgs e)
        {
            int Index;
            // Original pos. of the surface, relative to contorled objekt!  
            Point p = PointToClient(popupPoint);

            // Get index of the selected grid item under the mouse pointer
            Index = getObjectAtPt(p);
            if (Index < 0) return;

            selectAlarmZone(Index, 2);
        }

        /// <summary>
        /// Handles the Click event of the miAlarmZone3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miAlarmZone3_Click(object sender, EventArgs e)
        {
            int Index;
            // Original pos. of the surface, relative to contorled objekt!  
            Point p = PointToClient(popupPoint);

            // Get index of the selected grid item under the mouse pointer
            Index = getObjectAtPt(p);
            if (Index < 0) return;

            selectAlarmZone(Index, 3);
        }

        /// <summary>
        /// Handles the Click event of the miAlarmZone4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miAlarmZone4_Click(object sender, EventArgs e)
        {
            int Index;
            // Original pos. of the surface, relative to contorled objekt!  
            Point p = PointToClient(popupPoint);

            // Get index of the selected grid item under the mouse pointer
            Index = getObjectAtPt(p);
            if (Index < 0) return;

            selectAlarmZone(Index, 4);
        }

        /// <summary>
        /// Selects the alarm zone.
        /// </summary>
        /// <param name="actIndex">Index of the act.</param>
        /// <param name="AlarmZoneIndex">Index of the alarm zone.</param>
        private void selectAlarmZone(int actIndex, int AlarmZoneIndex)
        {
            GridLayerEntity glme = (GridLayerEntity)Entity.Copy;
            GridElement toDelGe = null;
            AlarmZoneGridElement toDelAge = null;

            toDelGe = glme.GridElements[actIndex];

            // deselect all other grid elements
            for (int elem = 0; elem < gridObjects.Count; elem++)
                if (elem != actIndex)
                    gridObjects[elem].ObjDeSelectAlarmZone(AlarmZoneIndex);

            if ((gridObjects[actIndex].MyAlarmZoneIndex != AlarmZoneIndex) &&
                (gridObjects[actIndex].MyAlarmZoneIndex != -1))
                ((GridLayerEntity)Entity).AlarmZoneGridElements.Remove(toDelGe);

            if (toDelGe != null)
            {
                foreach (AlarmZoneGridElement age in ((GridLayerEntity)Entity).AlarmZoneGridElements)
                    if (age.AlarmZoneIndex == AlarmZoneIndex)
                        toDelAge = age;
                if (toDelAge == null)
                {
                    ((GridLayerEntity)Entity).AlarmZoneGridElements.Add(new AlarmZoneGridElement(AlarmZoneIndex, toDelGe));
                    gridObjects[actIndex].ObjSelectAlarmZone(AlarmZoneIndex);
                    if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                }
                else if (toDelGe.Equals(toDelAge.GridElement))
                {
                    if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                    ((GridLayerEntity)Entity).AlarmZoneGridElements.Remove(toDelGe);
                    gridObjects[actIndex].ObjDeSelectAlarmZone(AlarmZoneIndex);
                }
                else
                {
                    if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                    toDelAge.GridElement = toDelGe;
                    gridObjects[actIndex].ObjSelectAlarmZone(AlarmZoneIndex);
                }
            }
            FireVideowallAnyBorderChanged(false);
            
        }

        /// <summary>
        /// Selects the alarm zone.
        /// </summary>
        /// <param name="alarmZoneGridElementIndex">Index of the alarm zone grid element.</param>
        /// <param name="AlarmZoneIndex">Index of the alarm zone.</param>
        public void selectAlarmZone(int alarmZoneGridElementIndex, int AlarmZoneIndex , bool deselectOnly)
        {
            IEntityMgrProxy _entityMgr = CoreServiceHelper.GetIEntityMgrProxy(Entity.InstallationID);
            int actIndex = alarmZoneGridElementIndex;
            if (actIndex < 0) return;

            GridLayerEntity glme = (GridLayerEntity)Entity.Copy;
            GridElement toDelGe = null;
            AlarmZoneGridElement toDelAge = null;

            toDelGe = glme.GridElements[actIndex];

            //deselect all other grid elements
            for (int elem = 0; elem < gridObjects.Count; elem++)
                if (elem != actIndex && !deselectOnly)
                    gridObjects[elem].ObjDeSelectAlarmZone(AlarmZoneIndex);

            if ((gridObjects[actIndex].MyAlarmZoneIndex != AlarmZoneIndex) &&
                (gridObjects[actIndex].MyAlarmZoneIndex != -1) &&
                (!deselectOnly))
                ((GridLayerEntity)Entity).AlarmZoneGridElements.Remove(toDelGe);

            if (toDelGe != null)
            {
                foreach (AlarmZoneGridElement age in ((GridLayerEntity)Entity).AlarmZoneGridElements)
                    if (age.AlarmZoneIndex == AlarmZoneIndex)
                        toDelAge = age;
                if (toDelAge == null)
                {
                    if (!deselectOnly)
                    {
                        ((GridLayerEntity)Entity).AlarmZoneGridElements.Add(new AlarmZoneGridElement(AlarmZoneIndex, toDelGe));
                        gridObjects[actIndex].ObjSelectAlarmZone(AlarmZoneIndex);
                        if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                    }
                }
                else if (toDelGe.Equals(toDelAge.GridElement))
                {
                    if (deselectOnly)
                    {
                        if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                        ((GridLayerEntity)Entity).AlarmZoneGridElements.Remove(toDelGe);
                        gridObjects[actIndex].ObjDeSelectAlarmZone(AlarmZoneIndex);
                    }
                }
                else
                {
                    if(!deselectOnly)
                    {
                        if (OnGridObjectDeselectAsAlarmZone != null) OnGridObjectDeselectAsAlarmZone.Invoke(this, AlarmZoneIndex);
                        toDelAge.GridElement = toDelGe;
                        gridObjects[actIndex].ObjSelectAlarmZone(AlarmZoneIndex);
                    }
                }
            }
            FireVideowallAnyBorderChanged(false);
        }

        /// <summary>
        /// Sets the display agent border.
        /// </summary>
        /// <param name="GridObjectIndex">Index of the grid object.</param>
        /// <param name="Selected">if set to <c>true</c> [selected].</param>
        /// <param name="Alarmblinking">if set to <c>true</c> [alarmblinking].</param>
        /// <param name="AlarmZoneIndex">Index of the alarm zone.</param>
        public void SetDisplayAgentBorder(int GridObjectIndex, bool Selected, bool Alarmblinking, int AlarmZoneIndex, Guid installationID, IEnumerable<Int64> alarmCameraIDs)
        {
            if (Utilities.InvokeRequired)
            {
                Globals.Action<int, bool, bool, int, Guid, IEnumerable<Int64>> _myDelegate = SetDisplayAgentBorder;
                Utilities.Invoke(_myDelegate, GridObjectIndex, Selected, Alarmblinking, AlarmZoneIndex, installationID, alarmCameraIDs);
            }
            else
            {
                if (Alarmblinking == false)
                {
                    gridObjects[GridObjectIndex].EndAlarm();
                }
                if (Selected == true)
                {
                    gridObjects[GridObjectIndex].ObjSelect();
                }
                else
                {
                    gridObjects[GridObjectIndex].ObjDeselect();
                }

                if (AlarmZoneIndex > 0)
                {
                    gridObjects[GridObjectIndex].ObjSelectAlarmZone(AlarmZoneIndex);
                }
                else
                {
                    gridObjects[GridObjectIndex].ObjDeSelectAlarmZone();
                }
                

                if (Alarmblinking == true)
                {
                    gridObjects[GridObjectIndex].SetAlarm(gridObjects[GridObjectIndex].Entity.InstallationID, new List<Int64> { gridObjects[GridObjectIndex].Entity.ID });
                }
                gridObjects[GridObjectIndex].SetAlarm(installationID, alarmCameraIDs);
            }
        }
        
        /// <summary>
        /// Makes the title bar visible.
        /// </summary>
        /// <param name="OnOff">if set to <c>true</c> [on off].</param>
        private void MakeTitleBarVisible(bool OnOff)
        {
            if (videoWallTitlebarPanel != null)
            {
                
                if (videoWallTitlebarPanelVisible == OnOff)
                    return;

                videoWallTitlebarPanel.SuspendLayout();
                videoWallTitlebarPanel.BringToFront();
                videoWallTitlebarPanel.Visible = OnOff;
                videoWallTitlebarPanelVisible = OnOff;
                videoWallTitlebarPanel.ResumeLayout();
                Layer_Resize(this, new EventArgs());
            }
        }

        /// <summary>
        /// delegate is async method
        /// </summary>
        /// <param name="NewGridElement">The new grid element.</param>
        public void _OnGridElementChanged(GridElement NewGridElement)
        {
            BeginOnGridelementChange(NewGridElement);
        }

        /// <summary>
        /// Begins the on gridelement change.
        /// </summary>
        /// <param name="NewGridElement">The new grid element.</param>
        protected void BeginOnGridelementChange(GridElement NewGridElement)
        {
            OnGridelementChangeDelegate _async = new OnGridelementChangeDelegate(_onGridElementChanged);
            _async.BeginInvoke(NewGridElement, this.EndOnGridelementChange, null);
            log.Debug("BeginOnGridelementChange");
        }

        /// <summary>
        /// Incomming for async
        /// </summary>
        /// <param name="NewGridElement">The new grid element.</param>
        private void _onGridElementChanged(GridElement NewGridElement)
        {
            IEntity ent;
            var _entMgr =
                CoreServiceHelper.GetIEntityMgrProxy(((GridLayerEntity)Entity).VideowallScreenModuleInstallationID);
            if (_entMgr != null)
            {
                _entMgr.GetEntityByID(((GridLayerEntity)Entity).VideowallScreenModuleID, out ent);
                VideowallScreenModuleEntity vsme = ent as VideowallScreenModuleEntity;
                if (vsme != null)
                {
                    VideoWallInterface.VideoWallInterface videowallIf = VideoWallInterface.VideoWallInterface.GetInstance(vsme);
                    if (videowallIf != null)
                        videowallIf.changeDispletSource(vsme, (GridLayerEntity)CurrentStateEntity, NewGridElement);
                }
            }
        }

        /// <summary>
        /// Ends the on gridelement change.
        /// </summary>
        /// <param name="iar">The iar.</param>
        private void EndOnGridelementChange(IAsyncResult iar)
        {
            OnGridelementChangeDelegate _async = (OnGridelementChangeDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)iar).AsyncDelegate;
            _async.EndInvoke(iar);
            log.Debug("EndOnGridelementChange");
        }

        /// <summary>
        /// incomimg for async the gridobject event
        /// </summary>
        /// <param name="SourceIsXchangeGridElements">if set to <c>true</c> [source is xchange grid elements].</param>
        public void _OnGridObjectsAnyBorderChanged(bool SourceIsXchangeGridElements )
        {
            if ((Configuration.Conf.VideowallDispatcherMode) ||
                (Configuration.Conf.IsVideowallClient))
            {
                IEntity ent;
                IEntityMgrProxy _entMgr = CoreServiceHelper.GetIEntityMgrProxy(((GridLayerEntity)Entity).VideowallScreenModuleInstallationID);
                if (_entMgr != null)
                {
                    _entMgr.GetEntityByID(((GridLayerEntity)Entity).VideowallScreenModuleID, out ent);
                    VideowallScreenModuleEntity vsme = ent as VideowallScreenModuleEntity;
                    if (vsme != null)
                    {
                        if (SourceIsXchangeGridElements)
                            if (vsme.MyVideowallType == VideowallType.WindowDecorator)
                                return;
                        VideoWallInterface.VideoWallInterface videowallIf = VideoWallInterface.VideoWallInterface.GetInstance(vsme);
                        if (videowallIf != null)
                            videowallIf.changeWindowBorderDecorator(vsme, (GridLayerEntity)CurrentStateEntity);
                    }
                }
            }
        }
        public Error UpdateVideowallRepresentation(IEntity ent)
        {
            GridLayerEntity _local = (GridLayerEntity)CurrentStateEntity;
            GridLayerEntity incomming = (GridLayerEntity)ent;
            if (_local.EqualsExtendedForVideowall(incomming))
                return Error.OK;
           
            Error e = Update(ent);
            if (ent.Type == EntityType.VideowallLayer)
                this.SetVideowallObjectID((ent as GridLayerEntity).VideowallObjectID);

            if (OnCameraChanged != null)
                OnCameraChanged(this, new CameraChangedEventArgs(ent));
            return e;
        }

        /// <summary>
        /// removegridobject delegate
        /// </summary>
        /// <param name="go">the go.</param>
        private void removeGridObjectCallback(GridObject go)
        {
            removeGridObject(go);
        }
    }
}
