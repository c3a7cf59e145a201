using SolneDor.IVS.Globals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using System.Reflection;
using log4net;


namespace SolneDor.IVS.GridObjects {
    /// <summary>
    /// Base class for all GridObjects e.g. ArchiveCameraGridObject to represent instances
    /// of the GridObjectement interface. Each GridObject displays its contents (normally a 
    /// picture with embedded status line) in a panel. Additionally a border is painted around 
    /// this panel. This border can be selected (via ObjSelect()). Furthermore, before a GridObject
    /// is given a layout a border can be painted around it when the mouse is moved over it.
    /// Each derived class should implement the abstract methods from the GridObject class. 
    /// To keep sourcecode complexity low the constructor 
    /// does not fully initialize the instance. The initialization is made in the Init() method.
    /// </summary>
    [ToolboxItem(false)]
    public class GridObject : Panel {
        /// <summary>
        /// GridObject() initializes all class variables with a default value to ensure initial defaults are set to
        /// capable default values. The parameter ent is the entity to which the object refers.
        /// The desired type of the entities must correspond to the type of GridObject e.g.
        /// for Camera entities the derived type ArchiveCameraGridObject is used, for Layouts and
        /// Webpages respectively LayoutGridObject and WebpagesGridObject.
        /// </summary>
        private GridObject() {
            log.Debug(Handle);
        }

        protected GridObject(IEntity ent) {
            InitializeComponent();
            log.Debug(Handle);
            this.ent = ent;
            initColors();

            // The blink timer is static and shared by every tile. The first tile constructed
            // creates it, and it then keeps running. On its own it only flips alarmToggle. Tiles
            // in alarm subscribe to its Tick event, so all alarm tiles blink in the same phase.
            if (alarmTimer == null) {
                alarmTimer = new Timer();
                // Each tick flips the colour, so a full alarm on/off cycle lasts two ticks: 2 ×
                // 250 ms = 500 ms.
                alarmTimer.Interval = BlinkFrequency;
                alarmTimer.Enabled = true;
                alarmTimer.Tick += new EventHandler(staticAlarmTimer_Tick);
            }
        }

        /// <summary>
        /// With coloured borders turned off, every state uses SystemColors.Control, so selection
        /// and alarm become indistinguishable from the background.
        /// </summary>
        private void initColors() {
            if (Configuration.Conf.UseColoredBorders) {
                ColorUnselected = SystemColors.ControlLight;
                ColorSelected = Color.YellowGreen;
                ColorAlarm = Color.Red;
                ColorBackground = SystemColors.Control;
            } else {
                ColorUnselected = SystemColors.Control;
                ColorSelected = SystemColors.Control;
                ColorAlarm = SystemColors.Control;
                ColorBackground = SystemColors.Control;
            }

        }

        /// <summary>
        /// Dispose of the internal hosted components.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                // The static timer outlives this tile. The tick handler must be detached, or the
                // timer keeps a reference to the disposed control and keeps recolouring it.
                if (alarmMode) {
                    if (OnAlarmTimer != null) {
                        alarmTimer.Tick -= OnAlarmTimer;
                        OnAlarmTimer = null;
                    }

                    if (Contents != null) {
                        this.Controls.Remove(Contents);
                        Contents = null;
                    }
                }

                // Deregistration must pass the same handler instance that Init registered.
                if (authChangedHandler != null) {
                    if (ent != null) {
                        IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID);
                        if (authMgrProxy != null) {
                            authMgrProxy.DeregisterForAuthDataChanged(ent.ID, authChangedHandler);
                        }
                    }
                    authChangedHandler = null;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.Enabled = false;
            this.Size = new Size(160, 90);
            this.Click += new System.EventHandler(GridObject_Click);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(GridObject_MouseUp);
            this.MouseEnter += new System.EventHandler(GridObject_MouseEnter);
            this.DoubleClick += new System.EventHandler(GridObject_DoubleClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(GridObject_MouseMove);
            this.MouseLeave += new System.EventHandler(GridObject_MouseLeave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(GridObject_MouseDown);
        }

        #region New/Init
        /// <summary>
        /// Class factory used, if no MediaSourcePosition is known yet
        /// </summary>
        /// <param name="ent">entity to require archive picture for</param>
        /// <param name="archivePanel">causes GridObject falsify its type attribute</param>
        /// <returns>depending on the nature of the entity either an ArchiveCameraGridObject,
        /// LayoutGridObject or a WebpageGridObject. Additionally a request is queued to
        /// the method callback with which the request picture can be obtained. The request for
        /// the picture is made but not waited for its completion. This causes the callback method
        /// to be executed before this method.</returns>
        public static GridObject GetInstance(IEntity ent, IArchivePanel archivePanel) {
            return GetInstance(ent, archivePanel, false, false);
        }

        public static GridObject GetInstance(IEntity ent, IArchivePanel archivePanel, bool configMode) {
            return GetInstance(ent, archivePanel, null, configMode, new GridPosition(), false);
        }

        public static GridObject GetInstance(IEntity ent, IArchivePanel archivePanel, bool configMode, bool VideowallLayer) {
            return GetInstance(ent, archivePanel, null, configMode, new GridPosition(), VideowallLayer);
        }

        public static GridObject GetInstance(IEntity ent, IArchivePanelEx archivePanelEx, bool configMode, GridPosition mediaSourcePosition) {
            return GetInstance(ent, null, archivePanelEx, configMode, mediaSourcePosition, false);
        }
        /// <summary>
        /// Class factory used, if no MediaSourcePosition is known yet
        /// </summary>
        /// <param name="ent">entity to require archive picture for</param>
        /// <returns>depending on the nature of the entity either an ArchiveCameraGridObject,
        /// LayoutGridObject or a WebpageGridObject. Additionally a request is queued to
        /// the method callback with which the request picture can be obtained. The request for
        /// the picture is made but not waited for its completion. This causes the callback method
        /// to be executed before this method.</returns>
        /// <param name="archivePanel">archive panel used to pass control commands back
        /// to the archive viewer</param>
        /// <param name="configMode">flag if gridObjects are used for configuration mode</param>
        /// <param name="mediaSourcePosition">MediaSourcePosition from where the base class
        /// grabs the picture to display</param>
        /// <param name="videowallLayer">instance is a videowall layout</param>
        /// <param name="archivePanelEx">new archive panel user to pass control commands back to archive viewer</param>
        private static GridObject GetInstance(IEntity ent, IArchivePanel archivePanel, IArchivePanelEx archivePanelEx, bool configMode, GridPosition mediaSourcePosition, bool videowallLayer) {
            GridObject result = null;
            if (ent == null) {
                // A null entity produces an EmptyGridObject placeholder bound to the first
                // installation ID. If no installation IDs exist, the indexing here fails.
                ent = new Entity(0, " ", EntityType.VideoSource, -1);
                ent.InstallationID = CoreServiceHelper.GetInstallationIDs()[0];
                result = new EmptyGridObject(ent);
                result.mediaSourcePosition = mediaSourcePosition;
                log.Debug("GridObject.GetInstance(" + ent.Name + "): Camera loaded");
                return result;
            }
            IEntityMgrProxy entityMgr = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
            // Cameras are tested by subtype. Config mode takes precedence over archive mode, and
            // archivePanel takes precedence over archivePanelEx. With neither panel the tile is a
            // live camera.
            if (entityMgr.IsSubType(EntityType.VideoSource, ent.Type)) {
                if (configMode) {
                    result = new ConfigCameraGridObject(ent);
                    log.Debug("GridObject.GetInstance(" + ent.Name + "): ConfigCamera loaded");
                } else if (archivePanel != null) {
                    result = new ArchiveCameraGridObject(ent);
                    log.Debug("GridObject.GetInstance(" + ent.Name + "): ArchiveCamera loaded");
                } else if (archivePanelEx != null) {
                    result = new ArchiveCameraGridObjectEx(ent);
                    log.Debug("GridObject.GetInstance(" + ent.Name + "): ArchiveCamera loaded");
                } else {
                    result = new LiveCameraGridObject(ent);
                    log.Debug("GridObject.GetInstance(" + ent.Name + "): LiveCamera loaded");
                }
            } else if (ent.Type == EntityType.Layout) {
                result = new LayoutGridObject(ent);
                log.Debug("GridObject.GetInstance(" + ent.Name + "): Layout loaded");
            } else if ((long)ent.Type == 751) {
                result = new VideowallScreenLayoutGridObject(ent);
                log.Debug("GridObject.GetInstance(" + ent.Name + "): VideowallScreenLayout loaded");
            } else if (ent.Type == EntityType.Device_BARCO_ScreenScraping) {
                result = new VideowallGridObject(ent);
                log.Debug("GridObject.GetInstance(" + ent.Name + "): BarcoScreenScrapingSource loaded");
            } else if (ent.Type == EntityType.WebPage) {
                result = new WebPageGridObject(ent);
                log.Debug("GridObject.GetInstance(" + ent.Name + "): WebPage loaded");
            } else {
                Error error = new Error(ErrorCode.CmNotInitialized);
                log.Error("GridObject.GetInstance(" + ent.Name + "): " + error);
            }
            // Panels and position are assigned after construction. Constructors of derived tiles
            // therefore still see null panels and a default GridPosition.
            if (result != null) {
                result.ArchivePanel = archivePanel;
                result.ArchivePanelEx = archivePanelEx;
                result.mediaSourcePosition = mediaSourcePosition;
            }
            return result;
        }
        #endregion New/Init

        #region UpdateEntity
        protected IEntityMgrProxy getEntityMgrProxy() {
            return CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
        }

        public virtual void BeginUpdate() {
            this.getEntityMgrProxy().BeginGetEntityByID(new Globals.Action<Error, IEntity>(this.updateCallback), this.Entity.ID);
        }

        /// <summary>
        /// Any error other than OK drops the update silently, and the tile keeps its previous
        /// entity.
        /// </summary>
        protected virtual void updateCallback(Error error, IEntity entity) {
            if (error == Error.OK) {
                this.updateContent(entity);
            }
        }

        protected virtual void updateContent(IEntity entity) {
            // The callback may arrive on a worker thread, so the update is marshalled to the UI
            // thread before the controls are touched.
            if (Utilities.InvokeRequired) {
                Utilities.Invoke(new Action<IEntity>(this.updateContent), entity);
            } else {
                if (entity == null) {
                    log.Error("new entity is null");
                    return;
                }
                this.SuspendLayout();
                this.ent = entity;
                // Init clears objSelected, so the flag is saved and restored to keep the selection
                // across a refresh. Only the flag is restored; the background colour stays as Init
                // left it.
                bool objSelected = this.objSelected;
                this.Init();
                this.objSelected = objSelected;
                this.ResumeLayout();
            }
        }
        #endregion UpdateEntity

        #region Init
        public virtual Error Init() {
            // The initial background colour order is focus tile first, then alarm zone (index >
            // 0), then unselected.
            objSelected = false;
            if (IsFocusTile) {
                this.BackColor = ColorFocusTile;
            } else if (MyAlarmZoneIndex > 0) {
                this.BackColor = ColorAlarmZone;
            } else {
                this.BackColor = ColorUnselected;
            }

            BorderStyle = BorderStyle.None;
            // Init can run more than once, for example from updateContent. The previous Contents
            // panel is removed before a new one is created.
            if (Contents != null) {
                this.Controls.Remove(Contents);
                Contents = null;
            }

            Contents = new Panel();
            Contents.Name = ent.Name;
            Contents.BackColor = Configuration.Conf.GridElementBackgroundColor;
            Contents.MouseDown += new MouseEventHandler(Contents_MouseDown);
            Contents.MouseUp += new MouseEventHandler(Contents_MouseUp);
            Contents.MouseMove += new MouseEventHandler(Contents_MouseMove);
            Contents.MouseEnter += new EventHandler(GridObject_MouseEnter);
            Contents.MouseLeave += new EventHandler(GridObject_MouseLeave);
            Contents.Click += new EventHandler(GridObject_Click);
            Contents.DoubleClick += new EventHandler(GridObject_DoubleClick);

            this.Controls.Add(Contents);
            // Contents is inset by BorderWidth on every side. For example, a 160×90 tile with
            // BorderWidth 2 gets Contents at (2,2) sized 156×86. The anchors keep that inset when
            // the tile is resized.
            Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
            Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);

            Contents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            if (AlarmZone != null) {
                this.Controls.Remove(AlarmZone);
                AlarmZone.Dispose();
            }

            AlarmZone = new Label();
            AlarmZone.SuspendLayout();
            AlarmZone.Name = "AlarmZoneLabel";
            AlarmZone.TabStop = false;
            AlarmZone.Enabled = true;
            // The label sits at (1,1) and is brought to the front after it is added, so Contents
            // does not cover it. Its minimum size is 16×16 even when the text is short.
            AlarmZone.MinimumSize = new Size(16, 16);
            AlarmZone.AutoSize = true;
            AlarmZone.Location = new System.Drawing.Point(1, 1);
            AlarmZone.BackColor = ColorAlarmZone;
            AlarmZone.ForeColor = Color.White;
            AlarmZone.Visible = false;
            this.Controls.Add(AlarmZone);
            AlarmZone.ResumeLayout();
            AlarmZone.BringToFront();

            //Check if user has the rights to see this object
            if (authChangedHandler != null) {
                CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).DeregisterForAuthDataChanged(ent.ID, authChangedHandler);
            } else {
                authChangedHandler = new AuthDataChangedHandler(onAuthDataChanged);
            }
            CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID).RegisterForAuthDataChanged(ent.ID, authChangedHandler);

            // Visibility is evaluated at once, not only when the auth data next changes.
            checkAuthData();
            return Error.OK;
        }
        #endregion Init

        #region Timer
        /// <summary>
        /// This handler is subscribed first, when the timer is created. Delegates run in
        /// subscription order, so each tile's alarmTimer_Tick reads the phase that has just been
        /// flipped.
        /// </summary>
        private static void staticAlarmTimer_Tick(object sender, EventArgs e) {
            alarmToggle = !alarmToggle;
        }

        /// <summary>
        /// When alarmToggle is true the tile shows its normal colour, otherwise ColorAlarm.
        /// Selection takes precedence over the focus-tile colour. The alarm-zone colour is not one
        /// of the choices here.
        /// </summary>
        private void alarmTimer_Tick(object sender, EventArgs e) {
            if (alarmToggle) {
                if (objSelected) {
                    this.BackColor = ColorSelected;
                } else if (IsFocusTile) {
                    this.BackColor = ColorFocusTile;
                } else {
                    this.BackColor = ColorUnselected;
                }
            } else {
                this.BackColor = ColorAlarm;
            }
        }
        #endregion Timer

        #region Auth-Handling
        public virtual bool IsAffected(IVSEventArgs args) {
            if (args.SourceID == Entity.ID)
                return true;
            return false;
        }

        private void onAuthDataChanged(object sender, AuthDataChangedEventArgs authEvent) {
            // The registration is per entity, but events for other entities are still filtered out
            // here.
            if (authEvent.EntityID != ent.ID) {
                return;
            }

            checkAuthData();
        }

        /// <summary>
        /// Camera archive tiles need View, or bIgnoreUserRights. They are hidden only when the
        /// entity manager is in archive mode; otherwise they are always shown. Live camera tiles
        /// need LiveView. Other camera tile classes keep their current visibility. Layouts need
        /// LayoutConfiguration. Web pages need View in archive mode and LiveView otherwise. Any
        /// other entity type keeps its current visibility.
        /// </summary>
        private void checkAuthData() {
            IEntityMgrProxy entityMgrProxy = this.getEntityMgrProxy();
            IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(ent.InstallationID);
            if (entityMgrProxy.IsSubType(EntityType.VideoSource, ent.Type)) {
                if (this is ArchiveCameraGridObject) {
                    if (authMgrProxy.HasRight(ent.ID, RightType.CameraLive) || bIgnoreUserRights) {
                        this.Visible = true;
                    } else if (entityMgrProxy.IsArchiveMode) {
                        this.Visible = false;
                    } else {
                        this.Visible = true;
                    }
                } else if (this is LiveCameraGridObject) {
                    if (bIgnoreUserRights) {
                        this.Visible = true;
                    } else if (authMgrProxy.HasRight(ent.ID, RightType.CameraLive)) {
                        this.Visible = true;
                    } else {
                        this.Visible = false;
                    }
                }
            }
            else if (entityMgrProxy.IsSubType(EntityType.Layout, ent.Type)) {
                if (authMgrProxy.HasRight(ent.ID, RightType.LayerUse) || bIgnoreUserRights) {
                    this.Visible = true;
                } else {
                    this.Visible = false;
                }
            }
            else if (entityMgrProxy.IsSubType(EntityType.WebPage, ent.Type)) {
                if (entityMgrProxy.IsArchiveMode) {
                    if (authMgrProxy.HasRight(ent.ID, RightType.CameraLive) || bIgnoreUserRights) {
                        this.Visible = true;
                    } else {
                        this.Visible = false;
                    }
                }
                else {
                    if (authMgrProxy.HasRight(ent.ID, RightType.CameraLive) || bIgnoreUserRights) {
                        this.Visible = true;
                    } else {
                        this.Visible = false;
                    }
                }
            }
        }
        #endregion Auth-Handling

        #region EventHandlers
        private void Contents_MouseDown(object sender, MouseEventArgs e) {
            // The sender is the Contents panel. Its coordinates are converted through screen space
            // into this tile's client space. Subscribers therefore always get tile-relative
            // positions, offset by BorderWidth.
            Point screen = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point point = this.PointToClient(screen);
            GridObject_MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
        }

        private void Contents_MouseUp(object sender, MouseEventArgs e) {
            Point screen = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point point = this.PointToClient(screen);
            GridObject_MouseUp(this, new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
        }

        private void Contents_MouseMove(object sender, MouseEventArgs e) {
            Point screen = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            Point point = this.PointToClient(screen);
            GridObject_MouseMove(this, new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
        }

        /// <summary>
        /// The tile is selected before the event is forwarded, so subscribers already see
        /// ObjSelected as true.
        /// </summary>
        private void GridObject_MouseDown(object sender, MouseEventArgs e) {
            log.Debug(Entity.Name + ": mouse down");
            ObjSelect();
            if (OnGridObjectMouseDown != null) {
                OnGridObjectMouseDown(this, e);
            }
        }

        private void GridObject_MouseUp(object sender, MouseEventArgs e) {
            log.Debug(Entity.Name + ": mouse up");
            if (OnGridObjectMouseUp != null) {
                OnGridObjectMouseUp(this, e);
            }
        }

        private void GridObject_MouseEnter(object sender, EventArgs e) {
            log.Debug(Entity.Name + ": mouse enter");
            if (OnGridObjectMouseEnter != null) {
                OnGridObjectMouseEnter(this, e);
            }
        }

        private void GridObject_MouseLeave(object sender, EventArgs e) {
            log.Debug(Entity.Name + ": mouse leave");
            if (OnGridObjectMouseLeave != null) {
                OnGridObjectMouseLeave(this, e);
            }
        }

        private void GridObject_MouseMove(object sender, MouseEventArgs e) {
            if (OnGridObjectMouseMove != null) {
                OnGridObjectMouseMove(this, e);
            }
        }

        private void GridObject_Click(object sender, EventArgs e) {
            log.Debug(Entity.Name + ": click");
            if (OnGridObjectClick != null) {
                OnGridObjectClick(this, e);
            }
        }

        private void GridObject_DoubleClick(object sender, EventArgs e) {
            log.Debug(Entity.Name + ": doubleClick");
            if (OnGridObjectDoubleClick != null) {
                OnGridObjectDoubleClick(this, e);
            }
        }
        #endregion EventHandlers

        #region public Properties
        public virtual DateTime ActualTime {
            get { return DateTime.Now; }
        }
        public virtual bool CanDeliverSingleImages {
            get {
                if (cyreRix == null) {
                    return false;
                }
                return cyreRix.CanDeliverSingleImages;
            }
        }
        
        /// <summary>
        /// Callback method for the creation of a drag-and-drop mouse cursor.
        /// </summary>
        public Globals.Action<IEntity, Image> CreateDragDropCursor {
            get { return _createDDCursor; }
            set { _createDDCursor = value; }
        }

        /// <summary>
        /// Callback method for the disposal of a drag-and-drop mouse cursor.
        /// </summary>
        public MethodInvoker DisposeDragDropCursor {
            get { return _disposeDDCursor; }
            set { _disposeDDCursor = value; }
        }

        protected GridPosition MediaSourcePosition {
            get { return mediaSourcePosition; }
            set { mediaSourcePosition = value; }
        }

        public new Point Location {
            get { return base.Location; }
            set { base.Location = value; }
        }
        #endregion public Properties

        #region public functions
        public Image GetImage() {
            if (cyreRix == null) {
                return null;
            }
            return cyreRix.GetImage();
        }

        public Rectangle GetZoomedRectangle(int ImageWidth) {
            if (cyreRix == null) {
                return new Rectangle();
            }
            return cyreRix.GetCyreRixZoom(ImageWidth);
        }

        /// <summary>
        /// Returns false and raises no events if the tile is already selected. In alarm mode the
        /// colour is left to the blink timer, but the selection events are still raised.
        /// </summary>
        public virtual bool ObjSelect() {
            if (objSelected) {
                return false;
            }
            objSelected = true;
            if (!alarmMode) {
                this.BackColor = ColorSelected;

                //displayborderless does not displays borders without selections, so bring them on again if selected
                if (borderlessdisplay) {
                    // A borderless tile gets a 2 px border while selected. For example, a 160×90
                    // client area gives Contents 156×86 at (2,2). OnSizeChanged then makes derived
                    // tiles re-layout.
                    BorderWidth = 2;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(2, 2);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 4, ClientSize.Height - 4);
                    this.ResumeLayout();
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
            log.Debug(Entity.Name + ": selected");
            if (OnObjSelect != null) {
                OnObjSelect(this, EventArgs.Empty);
            }
            if (OnBorderChanged != null) {
                OnBorderChanged(this);
            }
            return true;
        }

        /// <summary>
        /// Returns false and raises no events if the tile is not selected. In alarm mode the colour
        /// is left to the blink timer.
        /// </summary>
        public virtual bool ObjDeselect() {
            if (!objSelected) {
                return false;
            }
            log.Debug(Entity.Name + ": deselected");
            objSelected = false;
            if (!alarmMode) {
                if (IsFocusTile) {
                    this.BackColor = ColorFocusTile;
                } else if (MyAlarmZoneIndex > 0) {
                    this.BackColor = ColorAlarmZone;
                } else {
                    this.BackColor = ColorUnselected;
                }

                //displayborderless does not displays borders without selections, so hide borders if not selected and no focus
                if (borderlessdisplay && !IsFocusTile && MyAlarmZoneIndex < 0) {
                    BorderWidth = 0;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                    this.ResumeLayout();
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
            if (OnBorderChanged != null) {
                OnBorderChanged(this);
            }
            return true;
        }

        public bool ObjSelected {
            get { return objSelected; }
        }

        public IEntity Entity {
            get { return ent; }
        }

		//as Entity values may have changed, an entity can update itself by asking the CoreServices for current data
        public void UpdateEntity() {
            IEntityMgrProxy entityMgr = getEntityMgrProxy();
            entityMgr.GetEntityByID(ent.ID, out ent);
        }

        public virtual int ImageWidth {
            get { return 0; }
        }

        public virtual int ImageHeight {
            get { return 0; }
        }

        /// <summary>
        /// The base tile has no image, so its preferred size is just the two borders: 2 × 2 = 4 px,
        /// or 0 when borderless.
        /// </summary>
        public virtual int PreferredWidth {
            get { return 2 * BorderWidth; }
        }

        public virtual int PreferredHeight {
            get { return 2 * BorderWidth; }
        }

		/// <summary>
		///  determines if a specific picture preserves the aspect ratio if
		///  it needs to be resized to fit in the client area it is displayed in.
		///  can be overwritten in the derived classes to disable preservation, 
		///  used by LayoutGridObject.recreateLayout()
		/// </summary>
		public virtual bool PreserveAspectRatio {
            get { return preserveAspectRatio; }
            set {
                // The re-layout through OnSizeChanged happens only when the value actually
                // changes.
                if (preserveAspectRatio != value) {
                    preserveAspectRatio = value;
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// determines if a specific picture shows padded/unpadded status lines and the border 
        /// around the picture. This also determines if the border will be visible in unselected 
        /// state or if it is hidden in the background. Used by Layout.refreshGridObject()
        /// </summary>
        public virtual bool BorderlessDisplay {
            get { return borderlessdisplay; }
            set {
                // Contents is used directly here, so Init must have run before this property is
                // set. The border width is applied regardless of the selection, focus or alarm
                // state.
                if (value == true) {
                    borderlessdisplay = true;
                    BorderWidth = 0;
                } else {
                    borderlessdisplay = false;
                    BorderWidth = 2;
                }
                Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// determines if a specific picture shows a permanent or an auto-positioned status line
        /// This also determines whether to show an 'alarm-hand' or not 
        /// used by Layout.refreshGridObject() and Layout.respondToAlarm()
        /// </summary>
        public virtual bool AutoHideStatusLine
        {
            get { return autoHideStatusLine; }
            set
            {
                if (value == true)
                {
                    autoHideStatusLine = true;
                }
                else
                {
                    autoHideStatusLine = false;
                }
            }
        }
        #endregion public properties

        /// <summary>
        /// For use within a ContextMenuStrip, provide the ToolStripItem, which command
        /// should request that this GridObject is removed from Layout.
        /// </summary>
        public ToolStripItem MenuItemRemove {
            // Every assignment adds another Click subscription. Assigning the same item twice
            // makes one click call onRemoveClick twice.
            get { return _miRemove; }
            set {
                _miRemove = value;
                _miRemove.Click += this.onRemoveClick;
            }
        }
        /// <summary>
        /// If this object wants to be removed from LayoutGridObject (grid viewer) it sends back an action to the LayoutGridObject
        /// with this object.
        /// </summary>
        private void onRemoveClick(object sender, EventArgs args) {
            if (Removable)
                Utilities.CallDelegate("GridObject.RemoveFromLayer", OnRemoveFromLayer, this);
        }
        /// <summary>
        /// Determines if RemoveObject is already set and if the parent LayoutGridObject accepts an Action-Callback.
        /// </summary>
        public virtual bool Removable {
            // Removal requires both the flag and a subscribed OnRemoveFromLayer callback.
            get { return _removable && OnRemoveFromLayer != null; }
            set { _removable = value; }
        }

        public Action<GridObject> OnRemoveFromLayer;

        #region archive mode

        public IArchivePanel ArchivePanel {
            get { return archivePanel; }
            set { archivePanel = value; }
        }
        public IArchivePanelEx ArchivePanelEx {
            get { return archivePanelEx; }
            set { archivePanelEx = value; }
        }

        public bool IsArchiveMode {
            get { if (ArchivePanel != null || ArchivePanelEx != null) { return true; } else { return false; } }
        }
        #endregion archive mode

        #region Alarm-Handling
        /// <summary>
        /// A callback method from SecurityEventStateMachine for Layout-GridObjects to display the camera's
        /// alarm picture. e.g. LiveCameraGridObject displays its cyreRix.
        /// </summary>
        public virtual void SetAlarm(Guid installationID, IEnumerable<long> alarmCameraIDs) {
            // The alarm applies only if the installation matches and the list contains this
            // entity's ID. The scan stops at the first match.
            if (Entity.InstallationID.Equals(installationID)) {
                foreach (long alarmCameraID in alarmCameraIDs) {
                    if (alarmCameraID == ent.ID) {
                        setAlarmMode(true);
                        break;
                    }
                }
            }
        }

        public virtual void EndAlarm() {
            setAlarmMode(false);
        }

        public bool AlarmMode {
            get { return alarmMode; }
        }
        #endregion Alarm-Handling

        #region virtual methodes
        public virtual void RequestPTZLock() { /* empty */ }
        public virtual void ReleasePTZLock() { /* empty */ }

        //Implement these methods to change grid element's position, set motion detection masks, disable selection color and so on.
        public virtual void PositionChanged(GridPosition mediaSourcePosition) { MediaSourcePosition = mediaSourcePosition; }
        #endregion virtual methodes

        /// <summary>
        /// determines if motion detection is supported by this object.
        /// </summary>
        public bool MotionDetectionSupported {
            get { return (cyreRix != null) && (cyreRix.MotionDetectionSupported); }
        }

        public bool MotionDetectionMaskModified {
            get { return (cyreRix != null) && (cyreRix.MotionDetectionMaskModified); }
            set { if (cyreRix != null) { cyreRix.MotionDetectionMaskModified = value; } }
        }

        public bool EnableMotionDetectionMask(int lines, int columns, System.Collections.ArrayList armedAreas) {
            return (cyreRix != null) && (cyreRix.EnableMotionDetectionMask(lines, columns, armedAreas));
        }

        public void DisableMotionDetectionMask() {
            if (cyreRix != null) {
                cyreRix.DisableMotionDetectionMask();
            }
        }

        public bool GetMotionDetectionArmedMask(out System.Collections.ArrayList armedAreas) {
            if (cyreRix != null) {
                return cyreRix.GetMotionDetectionArmedMask(out armedAreas);
            }
            armedAreas = new System.Collections.ArrayList();
            return false;
        }

        public bool SetMotionDetectionFiredMask(System.Collections.ArrayList firedAreas) {
            return (cyreRix != null) && (cyreRix.SetMotionDetectionFiredMask(firedAreas));
        }


        private int _myAlarmZoneIndex = -1;
		
        /// <summary>
        /// An index above 0 shows the label with that number. An index of 0 or below hides it. The
        /// setter uses AlarmZone, so Init must have run first.
        /// </summary>
        public int MyAlarmZoneIndex {
            get { return _myAlarmZoneIndex; }
            set {
                _myAlarmZoneIndex = value;
                if (_myAlarmZoneIndex > 0) {
                    AlarmZone.Visible = true;
                    AlarmZone.Text = _myAlarmZoneIndex.ToString();
                } else {
                    AlarmZone.Visible = false;
                }
            }
        }
		/// <summary>
		/// A callback method from SecurityEventStateMachine for Layout-GridObjects to display in an alarm zone
		/// </summary>
		public virtual bool ObjSelectAlarmZone(int AlarmZoneIndex) {
            // This sets the alarm-zone colour even when the tile is selected or in alarm mode. A
            // later blink tick overwrites it in alarm mode.
            MyAlarmZoneIndex = AlarmZoneIndex;
            this.BackColor = ColorAlarmZone;
            //displayborderless does not displays borders without selections,so bring them on again after alarm zone starts
            if (borderlessdisplay) {
                BorderWidth = 2;
                this.SuspendLayout();
                Contents.Location = new System.Drawing.Point(2, 2);
                Contents.Size = new System.Drawing.Size(ClientSize.Width - 4, ClientSize.Height - 4);
                this.ResumeLayout();
            }
            //repaint
            this.OnSizeChanged(new EventArgs());
            return true;
        }
		/// <summary>
		/// A callback method from SecurityEventStateMachine for Layout-GridObjects to leave an alarm zone
		/// </summary>
		public virtual bool ObjDeSelectAlarmZone(int AlarmZoneIndex) {
            // The zone is left only if the index matches this tile's current zone. The method
            // always returns true.
            if (MyAlarmZoneIndex == AlarmZoneIndex) {
                MyAlarmZoneIndex = -1;
                if (!alarmMode) {
                    //display new background colors after an alarm zone has finished for unselected, unfocused grid elements
                    if (objSelected) {
                        this.BackColor = ColorSelected;
                    } else if (IsFocusTile) {
                        this.BackColor = ColorFocusTile;
                    } else {
                        this.BackColor = ColorUnselected;
                    }
                    //displayborderless: hide borders of deselected, unfocused grid elements when they are no longer in an alarm zone (VideowallLayer)
                    if (borderlessdisplay && !IsFocusTile && !objSelected) {
                        BorderWidth = 0;
                        this.SuspendLayout();
                        Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                        Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                        this.ResumeLayout();
                    }
                }
                //repaint
                this.OnSizeChanged(new EventArgs());
            }
            return true;
        }
		/// <summary>
		/// A callback method from SecurityEventStateMachine for Layout-GridObjects to leave an alarm zone
		/// </summary>
		public virtual bool ObjDeSelectAlarmZone() {
            MyAlarmZoneIndex = -1;
            if (!alarmMode) {
                // In this overload the focus-tile colour takes precedence over selection, while
                // the indexed overload gives selection precedence.
                if (IsFocusTile) {
                    this.BackColor = ColorFocusTile;
                } else if (objSelected) {
                    this.BackColor = ColorSelected;
                } else {
                    this.BackColor = ColorUnselected;
                }

                //displayborderless: hide borders of deselected, unfocused grid elements when they are no longer in an alarm zone (VideowallLayer)
                if (borderlessdisplay && !IsFocusTile && !objSelected) {
                    BorderWidth = 0;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                    this.ResumeLayout();
                }
            }

            //repaint
            this.OnSizeChanged(new EventArgs());
            return true;
        }
        /// <summary>
        /// A callback method from SecurityEventStateMachine for Layout-GridObjects to display in an alarm zone
        /// </summary>
        public virtual bool ObjSelectAlarmZone2(int AlarmZoneIndex) {

            // Unlike ObjSelectAlarmZone, this overload does not restore borders and does not call
            // OnSizeChanged.
            MyAlarmZoneIndex = AlarmZoneIndex;
            this.BackColor = ColorAlarmZone;

            return true;
        }

        /// <summary>
        /// The early return keeps OnAlarmTimer subscribed at most once. Without it, a second
        /// SetAlarm would replace the stored delegate while the first stayed attached to the timer.
        /// </summary>
        private void setAlarmMode(bool newValue) {
            if (newValue == alarmMode) {
                return;
            }

            alarmMode = newValue;
            if (!alarmMode) {
                log.Info(Entity.Name + ": alarm stopped");
                if (OnAlarmTimer != null) {
                    alarmTimer.Tick -= OnAlarmTimer;
                    OnAlarmTimer = null;
                }

                if (objSelected) {
                    this.BackColor = ColorSelected;
                } else if (IsFocusTile) {
                    this.BackColor = ColorFocusTile;
                } else if (MyAlarmZoneIndex > 0) {
                    this.BackColor = ColorAlarmZone;
                } else {
                    this.BackColor = ColorUnselected;
                }

                //displayborderless does not displays borders without selections, so hide borders when ending alarm (unselected only) if not focus tile/alarmzone
                if (borderlessdisplay && !IsFocusTile && MyAlarmZoneIndex < 0 && !objSelected) {
                    BorderWidth = 0;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                    this.ResumeLayout();
                    this.OnSizeChanged(EventArgs.Empty);
                }
            } else {
                log.Info(Entity.Name + ": alarm started");
                // The delegate is kept in a field so the same instance can be detached later, both
                // when the alarm ends and in Dispose.
                OnAlarmTimer = new EventHandler(alarmTimer_Tick);
                alarmTimer.Tick += OnAlarmTimer;
                // The alarm colour is set right away instead of waiting up to 250 ms for the next
                // tick.
                this.BackColor = ColorAlarm;

                //displayborderless needs borders visible (with selection colors) during alarm
                if (borderlessdisplay) {
                    BorderWidth = 2;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(2, 2);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 4, ClientSize.Height - 4);
                    this.ResumeLayout();
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///  GridElement will send an endAlarm request (originating from SE 19202 BEI_Video_Alarm_MediaStream_Completed)
        ///  after mediastream duration has expired.
        /// </summary>
        public void VideowallAlarmTimer_Tick(object sender, EventArgs e) {
            //only handle this event if it comes from this alarmzonegridelement and not from LiveAlarmCameraGridObject (LiveTile/Pip/LiveLayer),
            //else it could be set to FocusTile by mistake
            if (sender is AlarmZoneGridElement) {
                this.EndAlarm();
                if (OnBorderChanged != null) {
                    OnBorderChanged(this);//needs to be emitted so background color gets reset to correct state
                }
            }
        }

        protected void createDragDropCursor(IEntity entity, Image img) {
            string logPrefix = "[" + Entity.Name + ".createDragDropCursor]";
            Utilities.CallDelegate(logPrefix, CreateDragDropCursor, entity, img);
        }

        protected void disposeDragDropCursor() {
            string logPrefix = "[" + Entity.Name + ".disposeDragDropCursor]";
            Utilities.CallDelegate(logPrefix, DisposeDragDropCursor);
        }

        /// <summary>
        /// These colours are static and shared by all tiles. initColors runs in every constructor
        /// and overwrites them. ColorUnselected is per instance.
        /// </summary>
        public static Color ColorSelected = Color.YellowGreen;
        public static Color ColorFocusTile = Color.Yellow;
        public static Color ColorAlarmZone = Color.Red;
        public static Color ColorAlarm = Color.Red;
        public static Color ColorBackground = Configuration.Conf.GridElementBackgroundColor;
        protected Color ColorUnselected = SystemColors.ControlLight;

        /// <summary>
        /// The image is loaded once, when the class is initialised, and shared by all tiles.
        /// </summary>
        private static Image solneDorBackgroundImage = ImageBlobHelper.GetStaticImage(11004, -1);//scaled version could be used

        protected static Image SolneDorBackgroundImage {
            get {
                if (solneDorBackgroundImage == null) {
                    return null;
                }
                // Each caller gets its own clone, so it can dispose its copy without affecting the
                // shared image.
                return (Image)(solneDorBackgroundImage.Clone());
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static bool alarmToggle = false;

        private const int BlinkFrequency = 250; //in ms
        private const int StandardBorderWith = 2;
        protected int BorderWidth = 2;
        protected bool preserveAspectRatio = true;
        protected bool borderlessdisplay = false;
        protected bool autoHideStatusLine = false;
        private bool isFocusTile = false;
        private System.ComponentModel.IContainer components;
        protected IEntity   ent;
        private static Timer alarmTimer;
        private event EventHandler OnAlarmTimer;
        private AuthDataChangedHandler authChangedHandler;
        private bool objSelected = false;
        private bool alarmMode = false;
        public virtual bool IsFocusTile {
            get { return isFocusTile; }
            set {
                isFocusTile = value;

                // Selection takes precedence over focus, and focus over the alarm-zone colour. In
                // alarm mode the blink timer overwrites this colour on the next tick.
                if (objSelected) {
                    this.BackColor = ColorSelected;
                } else if (isFocusTile) {
                    this.BackColor = ColorFocusTile;
                } else if (MyAlarmZoneIndex > 0) {
                    this.BackColor = ColorAlarmZone;
                } else {
                    this.BackColor = ColorUnselected;
                }
                // disable/enable display of borders when in focus
                if (borderlessdisplay == true && IsFocusTile == false && MyAlarmZoneIndex < 0 && objSelected == false && alarmMode == false) {
                    BorderWidth = 0;
                    this.SuspendLayout();
                    Contents.Location = new System.Drawing.Point(BorderWidth, BorderWidth);
                    Contents.Size = new System.Drawing.Size(ClientSize.Width - 2 * BorderWidth, ClientSize.Height - 2 * BorderWidth);
                    this.ResumeLayout();
                    this.OnSizeChanged(EventArgs.Empty);
                }
            }
        }

        //new streamgrid classes: use 'Contents' panel to display background color, solnedor background image and border (defined by better gridelementimage) 
        protected System.Windows.Forms.Panel Contents;
        public CyreRixs.CyreRix cyreRix;
        protected bool bIgnoreUserRights = false;   //ignore rights when searching in archive mode with zoom /innermap markings /studiomap

        protected IArchivePanel archivePanel;
        protected IArchivePanelEx archivePanelEx;

        #region EventHandlers for the object's selection-status
        public delegate void GridObjectSelectionchangedHandler(object sender);
        public event GridObjectSelectionchangedHandler OnBorderChanged;
        #endregion EventHandlers for the object's selection-status

        #region Mouse-EventHandlers
        public delegate void GridObjectMouseDownHandler(object sender, MouseEventArgs e);
        public delegate void GridObjectMouseUpHandler(object sender, MouseEventArgs e);
        public delegate void GridObjectMouseEnterHandler(object sender, EventArgs e);
        public delegate void GridObjectMouseLeaveHandler(object sender, EventArgs e);
        public delegate void GridObjectMouseMoveHandler(object sender, MouseEventArgs e);
        public delegate void GridObjectClickHandler(object sender, EventArgs e);
        public delegate void GridObjectDoubleClickHandler(object sender, EventArgs e);

        public virtual event GridObjectMouseDownHandler OnGridObjectMouseDown;
        public virtual event GridObjectMouseUpHandler OnGridObjectMouseUp;
        public virtual event GridObjectMouseEnterHandler OnGridObjectMouseEnter;
        public virtual event GridObjectMouseLeaveHandler OnGridObjectMouseLeave;
        public virtual event GridObjectMouseMoveHandler OnGridObjectMouseMove;
        public virtual event GridObjectClickHandler OnGridObjectClick;
        public virtual event GridObjectDoubleClickHandler OnGridObjectDoubleClick;
        #endregion Mouse-EventHandlers

        #region Child Layout / fullscreen mode
        public delegate void ChildFlyOutReqHandler(object sender, FlyoutEventArgs e);
        public delegate void GridObjectChangedHandler(object sender, EventArgs e);
        public virtual event ChildFlyOutReqHandler OnChildFlyOutReq;
        public virtual event Globals.Action<Guid, long> OnTempLayerReq;

        public delegate void ObjSelectHandler(object sender, EventArgs e);
        public event ObjSelectHandler OnObjSelect;
        public virtual event GridObjectChangedHandler OnGridObjectChanged;  
        #endregion Child Layout / fullscreen mode


        #region Drag&Drop + remove
        private Globals.Action<IEntity, Image> _createDDCursor;
        private MethodInvoker _disposeDDCursor;

        private Label AlarmZone;
        private ToolStripItem _miRemove;
        private bool _removable;
        #endregion Drag&Drop + remove

        //videowall - used for simulated Pan & Scan moves if (x,y,srcWidth,srcHeight,dstWidth,dstHeight) differ
        private GridPosition mediaSourcePosition = new GridPosition();

        /// <summary>
        /// There are several methods below causing C# to throw WS0067 warnings. However, these methods declare events.
        /// Since no event ever gets called in this class, the compiler throws warnings. To avoid these,
        /// this dummy method just uses the event functions and hence makes the compirer happy.
        /// </summary>
        private void DummyToPreventFromCompilerWarningsCS0067() {
            // These null tests only reference the events. They have no effect at run time.
            if (OnChildFlyOutReq != null) {
            }
            if (OnGridObjectChanged != null) {
            }
        }
    }
}
