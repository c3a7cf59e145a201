/*
 * Shows a videowall screen as a layout grid on which screen-module entities sit as positioned
 * child objects, each with a label. Mouse and drag events from a child or its label reach the
 * Um_Child_ overrides, which find the matching entry in layoutObjects and raise this class's
 * events or change the selection. A screen module dropped on the grid itself goes through
 * Cm_LayoutGridObject_DragDrop. That method stores the drop point as a percentage LayoutElement in
 * the LayoutEntity, builds the control with AddLayoutObject, and then positions and selects it.
 * resizeLayoutObject turns the stored percentages back into pixels, so a layout keeps its
 * arrangement when cyreRix changes size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using SolneDor.IVS;
using SolneDor.IVS.Globals;

using log4net;
using System.Runtime.CompilerServices;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Keeps the control out of the Visual Studio designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class VideowallScreenLayoutGridObject : LayoutGridObject
    {
        /// <summary>
        /// Bounds, in points, for the label font size that resizeLayoutLabelObject derives from the
        /// control width.
        /// </summary>
        private float MinLabelSize = 6;
        private float MaxLabelSize = 10;
        /// <summary>
        /// The control width is divided by this value to get the label font size before clamping.
        /// </summary>
        private float LabelScaleFactor = 50;

        public VideowallScreenLayoutGridObject(IEntity ent)
            : base(ent)
        {
        }

        public override Error Init()
        {
            // preserveAspectRatio is set only when the base initialisation succeeds; a failing
            // Error is passed back unchanged.
            Error err = base.Init();
            if (err == Error.OK)
            {
                preserveAspectRatio = true;
            }
            return err;
        }

        #region child callbacks override

        /// <summary>
        /// A drop onto an existing child raises OnVideowallLayerObjectDropped with the screen
        /// module it landed on, then selects that module's object.
        /// </summary>
        protected override void Um_Child_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            IEntity ent = null;
            LayoutObject modVideoLayoutObject = null;

            log.Debug(Entity.Name + ": DragDrop " + 
                e.X.ToString() + "  " + 
                e.Y.ToString());
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                DragDropObject ddo = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddo.DraggedObject != null)
                {
                    if (ddo.DraggedObject is IEntity || ddo.EntityType == EntityType.Layout || ddo.EntityType == EntityType.Layout)
                    {
                        // For a GridLayer payload the search is skipped, so ent stays null and
                        // neither the event nor the selection below happens.
                        if (ddo.EntityType != EntityType.GridLayer)
                        {
                            foreach (LayoutObject layoutObject in layoutObjects)
                            {
                                // The sender may be the object or its label, because
                                // AddLayoutObject attaches the same handlers to both.
                                if (sender == layoutObject ||
                                    sender == layoutObject.layoutObjectLabel)
                                {
                                    log.Debug(layoutObject.Ent.Name + ": dropped");
                                    if (layoutObject.Ent.Type == EntityType.VideowallScreenModule)
                                    {
                                        ent = layoutObject.Ent;
                                        modVideoLayoutObject = layoutObject;
                                    }
                                }
                            }
                        }

                        // Nothing is raised when no listener is attached or when the drop did not
                        // land on a screen module.
                        if (OnVideowallLayerObjectDropped != null && ent != null)
                        {
                            OnVideowallLayerObjectDropped(this, e, ent);
                        }

                        if (modVideoLayoutObject != null)
                        {
                            selectLayoutObject(modVideoLayoutObject);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Decides the cursor effect over a child. An entity that is not a GridLayer gets Move. A
        /// non-entity payload gets Copy only when it carries the Layout type and an EntityID other
        /// than -1. Anything else gets None.
        /// </summary>
        protected override void Um_Child_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                IEntity ent;
                DragDropObject ddo = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddo.DraggedObject != null && ddo.DraggedObject is IEntity)
                {

                    ent = (IEntity)ddo.DraggedObject as IEntity;
                    if (ent.Type != EntityType.GridLayer)
                    {
                        log.Debug(Entity.Name + ": Drag over:  " + typeof(GridLayerEntity).FullName);
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    // An EntityID of -1 is treated as carrying no entity.
                    if (ddo.DraggedObject != null && ddo.EntityID != -1 && ddo.EntityType == EntityType.Layout)
                    {
                        log.Debug(Entity.Name + ": Drag over:  " + typeof(GridLayerEntity).FullName);
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// A double click on a screen-module child asks listeners for that module's perspective; a
        /// double click that hits no child goes to the grid's own double-click handling.
        /// </summary>
        protected override void Um_Child_DoubleClick(object sender, System.EventArgs e)
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgr = getEntityMgrProxy();
            foreach (LayoutObject layoutObject in layoutObjects)
            {
                if (sender == layoutObject ||
                    sender == layoutObject.layoutObjectLabel)
                {
                    log.Debug(layoutObject.Ent.Name + ": doubleClick");
                    if (layoutObject.Ent.Type == EntityType.VideowallScreenModule &&
                        OnVideowallScreenModuleGetPerspective != null)
                    {
                        OnVideowallScreenModuleGetPerspective(layoutObject.Ent);
                    }
                    // Returning for any matched child, screen module or not, keeps a child double
                    // click from also reaching the grid handler.
                    return;
                }
            }
            this.Um_LayoutGridObject_DoubleClick(sender, e);
        }
        /// <summary>
        /// The grid's own click handling runs first for every click; a screen-module child then
        /// also raises OnVideowallScreenModuleSelected.
        /// </summary>
        protected override void Um_Child_Click(object sender, System.EventArgs e)
        {
            Um_LayoutGridObject_Click(sender, e);

            foreach (LayoutObject layoutObject in layoutObjects)
            {
                if (sender == layoutObject ||
                    sender == layoutObject.layoutObjectLabel)
                {
                    if (layoutObject.Ent.Type == EntityType.VideowallScreenModule)
                    {
                        if (OnVideowallScreenModuleSelected != null)
                        {
                            OnVideowallScreenModuleSelected(layoutObject.Ent);
                        }
                        return;
                    }
                }
            }
        }
        protected override void Um_Child_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button changes the selection, so other buttons leave it as it is.
            if (e.Button != MouseButtons.Left) return;
            foreach (LayoutObject layoutObject in layoutObjects)
            {
                if (sender == layoutObject ||
                    sender == layoutObject.layoutObjectLabel)
                {
                    if (layoutObject.Ent.Type == EntityType.VideowallScreenModule)
                    {
                        selectLayoutObject(layoutObject);
                        return;
                    }
                }
            }
        }
        
        #endregion

        #region LayoutObject callbacks override

        /// <summary>
        /// Over the grid itself, a screen-module entity is accepted as Move only in ConfigMode;
        /// non-entity payloads and foreign formats get None.
        /// </summary>
        protected override void Cm_LayoutGridObject_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                IEntity ent;
                DragDropObject ddo = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddo.DraggedObject != null && ddo.DraggedObject is IEntity)
                {

                    ent = (IEntity)ddo.DraggedObject as IEntity;
                    if (EntityType.VideowallScreenModule == ent.Type)
                    {
                        log.Debug(Entity.Name + ": Drag over:  " + typeof(VideowallScreenModuleEntity).FullName);
                        if (ConfigMode)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// A screen module dropped on empty grid space becomes a new layout element at the drop
        /// point.
        /// </summary>
        protected override void Cm_LayoutGridObject_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(Entity.Name + ": DragDrop " + 
                e.X.ToString() + "  " + 
                e.Y.ToString());
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                DragDropObject ddo = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (ddo.DraggedObject != null && ddo.DraggedObject is IEntity)
                {
                    IEntity ent = (IEntity)ddo.DraggedObject as IEntity;
                    if (EntityType.VideowallScreenModule == ent.Type)
                    {
                        // DragEventArgs gives screen coordinates, so the point is converted into
                        // cyreRix client coordinates before the percentages are computed.
                        Point pclient = cyreRix.PointToClient(new Point(e.X, e.Y));

                        // calc relative position of layout object in % of maximum dimostration

                        float centerPointXPercent;
                        float centerPointYPercent;
                        // With a zero client dimension, float division would give Infinity or NaN,
                        // so the position falls back to 0%.
                        if (cyreRix.ClientSize.Width != 0 &&
                            cyreRix.ClientSize.Height != 0)
                        {
                            // Example: a client point of (150, 60) in a 600x300 client area gives
                            // 25% and 20%.
                            centerPointXPercent = ((float)pclient.X / (float)cyreRix.ClientSize.Width) * 100;
                            centerPointYPercent = ((float)pclient.Y / (float)cyreRix.ClientSize.Height) * 100;
                        }
                        else
                        {
                            centerPointXPercent = 0;
                            centerPointYPercent = 0;
                        }

                        // create layout element

                        LayoutElement layoutElement = new LayoutElement(ent.ID, centerPointXPercent, centerPointYPercent, 5, 0);

                        // insert entitiy in layout

                        LayoutEntity layoutEntity = (LayoutEntity)Entity;
                        // The element goes into the layout entity's data first, so the model holds
                        // it before the visual object exists.
                        layoutEntity.LayoutElements.Add(layoutElement);

                        // add layout object and resize layout image  

                        AddLayoutObject(layoutElement);

                        // Layout is recomputed once the new control is in place.
                        ResizeLayoutImage();

                        // update projection selection

                        FireOnGridObjectChanged(this);

                        // select new layout object

                        LayoutObject layoutObject = (LayoutObject)layoutObjects[layoutObjects.Count - 1];
                        selectLayoutObject(layoutObject);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns -1 when nothing is selected; callers must treat that as "no selection".
        /// </summary>
        public long SelectedLayoutObjectEntityID()
        {
            if (selectedLayoutObject != null)
                return selectedLayoutObject.Ent.ID;
            return -1;
        }
        /// <summary>
        /// Returns Guid.Empty when nothing is selected, matching the -1 returned above.
        /// </summary>
        public Guid SelectedLayoutObjectInstallationID()
        {
            if (selectedLayoutObject != null)
                return selectedLayoutObject.Ent.InstallationID;
            return Guid.Empty;
        }
        /// <summary>
        /// Linear scan; an object matches only when both the entity ID and the installation ID are
        /// equal.
        /// </summary>
        public bool ContainsLayoutObject(Guid InstallationID, long EntityID)
        {
            foreach (LayoutObject layoutObject in layoutObjects)
            {
                if (layoutObject.Ent.ID == EntityID &&
                    layoutObject.Ent.InstallationID == InstallationID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Objects visited before the match are deselected. The match gets mouse capture and the
        /// selection, and the method returns true. It returns false when no object matches.
        /// </summary>
        public bool SelectLayoutObject(Guid InstallationID, long EntityID)
        {
            foreach (LayoutObject layoutObject in layoutObjects)
            {
                if (layoutObject.Ent.ID == EntityID &&
                    layoutObject.Ent.InstallationID == InstallationID)
                {
                    capturedLayoutObject = layoutObject;
                    // Setting Capture routes further mouse input to this control until capture is
                    // released.
                    capturedLayoutObject.Capture = true;
                    selectLayoutObject(capturedLayoutObject);
                    return true;
                }
                else
                {
                    deselectLayoutObject(layoutObject);
                }
            }
            return false;
        }
        /// <summary>
        /// Clears the selection field even when the given object was not the selected one.
        /// </summary>
        protected void deselectLayoutObject(LayoutObject layoutObject)
        {
            layoutObject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            selectedLayoutObject = null;
        }

        #region Overriden functions

        /// <summary>
        /// Changes the stored size of the selected element and lays its control out again; it
        /// returns false and changes nothing when no object is selected.
        /// </summary>
        public override bool SelectedElementNewSize(float newSize)
        {
            if (selectedLayoutObject == null)
            {
                return false;
            }

            LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
            layoutElement.Size = newSize;

            resizeLayoutObject(selectedLayoutObject);
            return true;
        }
        /// <summary>
        /// Pixel geometry is rebuilt from percentages of cyreRix. Example: X=25, Y=20, Size=5 on a
        /// 600x300 cyreRix gives x=150, y=60, and w = h = (int)(30) * 2 = 60. Both width and height
        /// come from cyreRix.Width, so the object is square. Size counts as half its side.
        /// </summary>
        protected override void resizeLayoutObject(LayoutObject layoutObject)
        {
            LayoutElement layoutElement = getLayoutElement(layoutObject);

            int x = (int)(layoutElement.X * cyreRix.Width / 100);
            int y = (int)(layoutElement.Y * cyreRix.Height / 100);
            int w = (int)(layoutElement.Size * cyreRix.Width / 100) * 2;
            int h = (int)(layoutElement.Size * cyreRix.Width / 100) * 2;

            // Suspending layout applies the location and size change in one layout pass.
            layoutObject.SuspendLayout();
            layoutObject.Location = new System.Drawing.Point(x, y);
            layoutObject.Size = new System.Drawing.Size(w, h);
            layoutObject.ResumeLayout();

            // The label is sized after the object because it copies the object's new size.
            resizeLayoutLabelObject(layoutObject);
        }
        protected override void resizeLayoutLabelObject(LayoutObject layoutObject)
        {
            // Example: a width of 400 gives 8pt, a width of 200 gives 4pt clamped up to 6, and a
            // width of 800 gives 16pt clamped down to 10.
            float scale = this.Width / LabelScaleFactor;
            if (scale < MinLabelSize) scale = MinLabelSize;
            if (scale > MaxLabelSize) scale = MaxLabelSize;

            layoutObject.layoutObjectLabel.BorderStyle = BorderStyle.None;
            layoutObject.layoutObjectLabel.Font = new Font(layoutObject.layoutObjectLabel.Font.FontFamily,
                scale);
            layoutObject.layoutObjectLabel.BackColor = Color.Transparent;
            layoutObject.layoutObjectLabel.ForeColor = Color.White;
            // Adding the label to the object's controls moves it out of its previous parent, so it
            // is drawn over the object.
            layoutObject.Controls.Add(layoutObject.layoutObjectLabel);

            layoutObject.layoutObjectLabel.AutoSize = false;
            layoutObject.layoutObjectLabel.TextAlign = ContentAlignment.MiddleCenter;
            // With AutoSize off and the label filling the object, MiddleCenter places the text in
            // the middle of the object.
            layoutObject.layoutObjectLabel.Size = layoutObject.Size;
        }

        /// <summary>
        /// Resolves the element's entity through the entity manager, where an ID of 0 means no
        /// entity. A failed lookup returns its error before anything is added. Otherwise it creates
        /// the control and registers it with cyreRix and layoutObjects, then decides whether it is
        /// interactive.
        /// </summary>
        protected override Error AddLayoutObject(LayoutElement layoutElement)
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgr = getEntityMgrProxy();
            IEntity ent;
            if (layoutElement.ID != 0)
            {
                Error err = entMgr.GetEntityByID(layoutElement.ID, out ent);
                if (err != Error.OK)
                {
                    log.Info(Entity.Name + ": LayoutElement with ID: " + layoutElement.ID + " not found!");
                    ent = null;
                    return err;
                }
            }
            else
            {
                ent = null;
            }

            LayoutObject layoutObject = LayoutObject.GetInstance(ent,layoutElement.RotationAngle, layoutElement.Mirrored, layoutElement.ShowLabelAlways);
            if (layoutObject == null)
                return new Error(ErrorCode.ClientInternal);

            // The object and its label are both added here; resizeLayoutLabelObject later
            // re-parents the label onto the object.
            cyreRix.AddControl(layoutObject);
            cyreRix.AddControl(layoutObject.layoutObjectLabel);

            layoutObjects.Add(layoutObject);

            // Permission starts from the object's licence state. Archive mode then denies video
            // and VAC types, and outside both config and archive mode VideoOutputDigital is
            // denied.
            bool permission = layoutObject.IsLicensed;
            if (IsArchiveMode)
            {
                switch (ent.Type)
                {
                    case EntityType.VideoPhysical:
                    case EntityType.VideoDigital:
                    case EntityType.VACPhysical:
                    case EntityType.VACLogical:
                    case EntityType.VACLicensed:
                        permission = false;
                        break;
                }
            }
            if (!ConfigMode && !IsArchiveMode && ent.Type == EntityType.VideoOutputDigital)
            {
                permission = false;
            }

            // Permitted objects get identical handlers on the object and on its label, which is
            // why every child callback compares the sender with both.
            if (permission)
            {
                layoutObject.Enabled = true;
                layoutObject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
                layoutObject.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
                layoutObject.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
                layoutObject.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
                layoutObject.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
                layoutObject.Click += new System.EventHandler(this.Child_Click);
                layoutObject.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
                layoutObject.DragEnter += new System.Windows.Forms.DragEventHandler(Child_DragEnter);
                layoutObject.DragDrop += new System.Windows.Forms.DragEventHandler(Child_DragDrop);
                layoutObject.DragLeave += new System.EventHandler(Child_DragLeave);
                layoutObject.DragOver += new System.Windows.Forms.DragEventHandler(Child_DragOver);
                layoutObject.AllowDrop = true;

                layoutObject.layoutObjectLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
                layoutObject.layoutObjectLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
                layoutObject.layoutObjectLabel.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
                layoutObject.layoutObjectLabel.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
                layoutObject.layoutObjectLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
                layoutObject.layoutObjectLabel.Click += new System.EventHandler(this.Child_Click);
                layoutObject.layoutObjectLabel.DoubleClick += new System.EventHandler(this.Child_DoubleClick);
                layoutObject.layoutObjectLabel.DragEnter += new System.Windows.Forms.DragEventHandler(Child_DragEnter);
                layoutObject.layoutObjectLabel.DragDrop += new System.Windows.Forms.DragEventHandler(Child_DragDrop);
                layoutObject.layoutObjectLabel.DragLeave += new System.EventHandler(Child_DragLeave);
                layoutObject.layoutObjectLabel.DragOver += new System.Windows.Forms.DragEventHandler(Child_DragOver);
                layoutObject.layoutObjectLabel.AllowDrop = true;

                // The context menu is attached only in ConfigMode, so other modes offer no editing
                // menu on children.
                if (ConfigMode)
                {
                    layoutObject.ContextMenuStrip = contextMenu;
                }

            }
            else
            {
                // Denied objects stay in layoutObjects but are hidden and disabled, and they
                // receive no handlers.
                layoutObject.Enabled = false;
                layoutObject.Visible = false;
            }

            return Error.OK;
        }

        /// <summary>
        /// Decides whether an entity event needs this grid refreshed. It returns true for an event
        /// on the layout itself. For an event on one of its elements, it returns true when the
        /// local entity is unknown, when no object matches the ID and installation, or when the
        /// name, MediaID or Enabled state differs. It returns false in all other cases.
        /// </summary>
        public override bool IsAffected(IVSEventArgs args)
        {
            if (args.SourceID == Entity.ID)
            {
                return true;
            }

            LayoutEntity layoutEntity = (LayoutEntity)Entity;
            foreach (LayoutElement element in layoutEntity.LayoutElements)
            {
                if (args.SourceID == element.ID)
                {
                    // check name

                    IEntity entLocal;
                    IEntity entRemote;
                    // get local
                    entRemote = null;
                    // The locally known state of the source entity is compared with the entity
                    // held by the displayed object.
                    entLocal = getEntityMgrProxy().GetLocalEntity(args.SourceID);
                    if (entLocal == null)
                    {
                        return true;
                    }
                    foreach (LayoutObject layoutObject in layoutObjects)
                    {
                        if (layoutObject.Ent.ID == args.SourceID &&
                            layoutObject.Ent.InstallationID == args.InstallationID)
                        {
                            entRemote = layoutObject.Ent;
                            break;
                        }
                    }
                    if (entRemote != null && entLocal != null)
                    {
                        if (entRemote.Name != entLocal.Name)
                        {
                            return true;
                        }
                        if (entRemote.MediaID != entLocal.MediaID)
                        {
                            return true;
                        }
                        if (entRemote.Enabled != entLocal.Enabled)
                        {
                            return true;
                        }
                        return false;
                    }
                    // With no displayed object for this element, a refresh is reported so the grid
                    // can pick it up.
                    return true;
                }
            }
            return false;
        }
        #endregion Overriden functions
        
        /// <summary>
        /// Raised from a child drop with the screen-module entity that received it.
        /// </summary>
        public event VideowallLayerObjectDroppedHandler OnVideowallLayerObjectDropped;
        public delegate void VideowallLayerObjectDroppedHandler(object sender, DragEventArgs e, IEntity ScreenModule);

        /// <summary>
        /// Raised on a double click on a screen-module child.
        /// </summary>
        public event VideowallScreenModuleGetPrespectiveHandler OnVideowallScreenModuleGetPerspective;
        public delegate void VideowallScreenModuleGetPrespectiveHandler(IEntity ScreenModule);

        /// <summary>
        /// Raised on a click on a screen-module child, after the grid's own click handling.
        /// </summary>
        public event VideowallScreenModuleSelectedHandler OnVideowallScreenModuleSelected;
        public delegate void VideowallScreenModuleSelectedHandler(IEntity ScreenModule);
    }
}
