/*
 * Builds and runs a grid of video tiles inside a layer and keeps the tiles in step with the
 * layer's entity, the joystick and installation events. Init checks the entity, reloads it in full
 * if needed, and runs base initialisation. It then calls delayedInit right away if the container
 * is valid, or flags it for later. delayedInit rebuilds the videowall title bar and recreates
 * every tile through AddGridObjects and AddGridObject, which wire each tile's events back into the
 * layer. The tile list and its lock are shared by installation removal, joystick selection and
 * disposal, and every tile change runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.Layers;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridObjects;
using SolneDor.IVS.Utils;
using SolneDor.IVS.ISearch;

namespace SolneDor.IVS.GridLayers
{
    [ToolboxItem(false)]
    public partial class GridLayer : UserLayer
    {
        /// <summary>
        /// Used as the log prefix, as the key for instance counting and as the control name set in
        /// InitializeComponent.
        /// </summary>
        private const string _class = "GridLayer";
        #region protected stuff
        /// <summary>
        /// Title bar shown above the grid on a videowall screen; delayedInit disposes and recreates
        /// it on every call.
        /// </summary>
        protected Panel videoWallTitlebarPanel = null;
        /// <summary>
        /// Mirrors the panel's Visible value as set in delayedInit, so it can be read without
        /// touching the control.
        /// </summary>
        protected bool videoWallTitlebarPanelVisible = false;
        /// <summary>
        /// Label that fills the title panel and shows the videowall screen module name, or an empty
        /// string when no title is shown.
        /// </summary>
        protected Label titlebar = null;
        #endregion
        #region private stuff
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Kept in a field so Dispose can unsubscribe the same delegate instance from the static
        /// CoreServiceHelper event and then clear it.
        /// </summary>
        private IVSEventHandler entityChangedHandler = null;

        private bool tryDragDrop;
        private int mouseDownX;
        private int mouseDownY;

        private bool configMode = false;

        /// <summary>
        /// Filled from resources in InitializeComponent and owned by components, so disposing
        /// components also disposes it.
        /// </summary>
        protected ImageList popupImageList;

        /// <summary>
        /// if container is not valid, delayedInit will be performed as soon as possible
        /// </summary>
        protected bool doDelayedInit = false;

        #endregion

        /// <summary>
        /// Builds the log identity from class name, instance ID and control name; for example,
        /// instance 42 named "Main" gives "GridLayer&lt;42,Main&gt;".
        /// </summary>
        protected override string getName()
        {
            return _class + "<" + _instanceID + "," + this.Name + ">";
        }

        #region protected stuff

        /// <summary>
        /// this context menu provides all actions that are not tied to a specific cell. e.g.: create flyout, open camera in empty grid cell
        /// </summary>
        protected ContextMenuStrip _contextMenu;

        /// <summary>
        /// if this is set, the flyout position will not be calculated but set to the position provided by the layout
        /// </summary>
        protected bool useDefaultFlyoutPosition = false;

        /// <summary>
        /// This event is fired by GridLayer, when an relevant change happens
        /// </summary>
        public event GridLayerChangedHandler OnGridLayerChanged;

        private bool bCloseFlyout;

        /// <summary>
        /// This event is fired by GridLayer, when an GridObject disable to be an alarm zone
        /// </summary>
        public event GridObjectDeSelectAsAlarmZoneHandler OnGridObjectDeselectAsAlarmZone;

        /// <summary>
        /// Last mouse pos in context menu
        /// </summary>
        protected Point popupPoint;

        private GridObject lastContextMenuTarget;
        
        #endregion

        private ManualExporter _currentExporter;
        public Thread ISearchThread;
        public IEntity ISearchEntity;
        public long singleISEvent;
        private bool newISearch;
        public long[] ISearchResults;
        public ResultSelectionForm rsf;
        public Image[] ISearchResultImages;

        #region globals
        /// <summary>
        /// Used to generate unique instanceIDs for each grid layer instance
        /// </summary>
        private long _instanceID = -1L;

        /// <summary>
        /// Only TitlebarHeight and ColorTitlebar are read in the code here, as the title panel's
        /// height and the colour of both panel and label.
        /// </summary>
        private int VideowallBorderWidth = 6;
        private int TitlebarHeight = 20;
        private Color ColorTitlebar = Color.FromArgb(51, 102, 204);
        /// <summary>
        /// Read when the field is initialised and applied as BackColor at the start of Init.
        /// </summary>
        protected Color myColorBackground = Conf.GridElementBackgroundColor;
        /// <summary>
        /// gridObjects in der Form einer Matrix.
        /// The list and its lock exist before UserLayer's constructor sets the display options,
        /// which the overrides here hand on to the tiles under the lock.
        /// </summary>
        protected List<GridObject> gridObjects = new List<GridObject>();
        /// <summary>
        /// Guards enumeration of gridObjects in onInstallationRemoved and selectGridObject, which
        /// copy matching tiles under the lock and act on them after it is released.
        /// </summary>
        private object gridObjectsLock = new object();
        private int dragObjectIndex;

        /// <summary>
        /// All subObjects (within this layer) shared StreamFormat
        /// </summary>
        protected string StreamFormat = "";
        /// <summary>
        /// Wraps the list instance current at the time of the call; AddGridObjects replaces the
        /// list, so a wrapper fetched earlier keeps showing the old tiles.
        /// </summary>
        public IEnumerable<GridObject> GridObjects
        {
            get
            {
                return new ReadOnlyCollection<GridObject>(gridObjects); ;
            }
        }

        /// <summary>
        /// Returns the first tile whose ObjSelected is set, or null when no tile is selected; the
        /// search is not done under gridObjectsLock.
        /// </summary>
        public GridObject selectedGridObject
        {
            get
            {
                return gridObjects.Find(delegate(GridObject go) { return go.ObjSelected; });
            }
        }
        /// <summary>
        /// camID, alarm is shown in a flyout layer
        /// </summary>
        protected List<long> alarmArchiveFlyoutCameraIDs = new List<long>();
        /// <summary>
        /// camIDs where an alarm is displayed
        /// </summary>
        protected IEnumerable<long> alarmCameraIDs = new List<long>();
        /// <summary>
        /// Passed together with alarmCameraIDs to each new tile in AddGridObject, so tiles added
        /// later still show the current alarm.
        /// </summary>
        protected Guid alarmInstallationID = Guid.Empty;


        private int AlarmBlinkTime = 20000;

        /// <summary>
        /// All IArchiveRestrictions added to the GridLayer in a Flyout will be copied to all grid objects
        /// </summary>
        private List<IArchiveRestriction> _storedRestrictions = new List<IArchiveRestriction>();
        #endregion

        /// <summary>
        /// Runs after UserLayer's constructor. The body replaces the list and lock from the field
        /// initialisers with fresh empty ones, and dragObjectIndex starts at -1.
        /// </summary>
        public GridLayer()
        {
            gridObjects = new List<GridObject>();
            gridObjectsLock = new object();
            this.dragObjectIndex = -1;

            // With instance logging, the ID comes from a per-class counter and the live count is
            // logged; otherwise a generated ID is used and nothing is logged.
            if (Cameras.Constants.EnableCameraInstanceLogging)
            {
                this._instanceID = Utilities.IncreaseInstanceCounter(_class, null);
                string s = "[" + getName() + ".ctor]";
                log.Fatal(s + " instance count: " + Utilities.GetInstanceCount(_class));
            }
            else
            {
                this._instanceID = Utilities.GenerateID();
                string s = "[" + getName() + ".ctor]";
            }

            // InitializeComponent must run before the context menu is set up, because it creates
            // the components container and the image list the menus can use.
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            _contextMenu = new ContextMenuStrip();
            // The Opening handler lets the menu entries be built when the menu opens instead of
            // once here.
            _contextMenu.Opening += onContextMenuOpening;
            this.ContextMenuStrip = _contextMenu;
            this.entityChangedHandler = this.OnEntityChanged;
            // The layer subscribes to three events that outlive it (entity changes, joystick
            // buttons and installation removal). Dispose removes all three again.
            CoreServiceHelper.OnEntityChanged += this.entityChangedHandler;
            //Joystick manager
            JoystickManagerFactory.GetInstance().ButtonAction += new Globals.Action<long, JoystickButtonAction>(onJoystickButton);
            //Installation handling
            CoreServiceHelper.OnInstallationRemoved += new System.Action<Guid>(onInstallationRemoved);
        }

        /// <summary>
        /// Teardown order matters: the videowall screen module ID is reset to -1 for the first
        /// installation, the event handlers are released, the context menu items and the tiles are
        /// disposed, and only then does base.Dispose run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            string s = "[" + getName() + ".Dispose]";

            // Reset the videowall screen modul id from this layout
            this.SetVideowallScreenModuleID(-1L, CoreServiceHelper.GetInstallationIDs()[0]);

            #region private stuff
            // The null check and reset make sure the handler is removed only once, even if Dispose
            // runs more than once.
            if (this.entityChangedHandler != null)
            {
                CoreServiceHelper.OnEntityChanged -= this.entityChangedHandler;
                this.entityChangedHandler = null;
            }
            #endregion

            #region general stuff
            if (_contextMenu != null)
            {
                // Each item is taken from index 0, removed and then disposed, until the collection
                // is empty, so no item is still owned by the menu when it is disposed.
                while (_contextMenu.Items.Count > 0)
                {
                    ToolStripItem tmp = _contextMenu.Items[0];
                    _contextMenu.Items.RemoveAt(0);
                    tmp.Dispose();
                }
                _contextMenu.Dispose();
                _contextMenu = null;
            }
            // Removes and disposes all tiles whether or not disposing is true.
            myDispose();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Balances the counter raised in the constructor under the same flag, so the
                // logged instance count drops back.
                if (Cameras.Constants.EnableCameraInstanceLogging)
                {
                    Utilities.DecreaseInstanceCounter(this._instanceID, _class, null);
                    log.Fatal(s + " instance count: " + Utilities.GetInstanceCount(_class));
                }

                myDispose();
            }
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in the constructor.
            JoystickManagerFactory.GetInstance().ButtonAction -= new Globals.Action<long, JoystickButtonAction>(onJoystickButton);
            //Remove installation handling
            CoreServiceHelper.OnInstallationRemoved -= new System.Action<Guid>(onInstallationRemoved);

            base.Dispose(disposing);
            #endregion

        }

        /// <summary>
        /// Loads the popup icons from the resource stream and sets each key by index, so menu code
        /// can look up images by key or index. VisibleChanged and EnabledChanged share one handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GridLayer));
            this.popupImageList = new ImageList(this.components);
            this.SuspendLayout();

            this.popupImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("popupImageList.ImageStream")));
            this.popupImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.popupImageList.Images.SetKeyName(0, "");
            this.popupImageList.Images.SetKeyName(1, "");
            this.popupImageList.Images.SetKeyName(2, "Ansicht_schliessen_16.gif");
            this.popupImageList.Images.SetKeyName(3, "");
            this.popupImageList.Images.SetKeyName(4, "");
            this.popupImageList.Images.SetKeyName(5, "");
            this.popupImageList.Images.SetKeyName(6, "");
            this.popupImageList.Images.SetKeyName(7, "archiv_export_16x16.gif");
            this.popupImageList.Images.SetKeyName(8, "Zeitleiste-aktualisieren_transparent.gif");
            this.popupImageList.Images.SetKeyName(9, "");
            this.popupImageList.Images.SetKeyName(10, "start_alarm.gif");
            this.popupImageList.Images.SetKeyName(11, "stop_alarm.gif");
            this.popupImageList.Images.SetKeyName(12, "smartsearch.png");
            this.popupImageList.Images.SetKeyName(13, "TrackingOff.16.png");
            this.popupImageList.Images.SetKeyName(14, "TrackingOn.16.png");
            this.popupImageList.Images.SetKeyName(15, "Flyout_Fenster_oeffnen_16.gif");
            this.popupImageList.Images.SetKeyName(16, "ISearch-Flyout_Fenster_oeffnen_16x16.gif");
            this.popupImageList.Images.SetKeyName(17, "In_Focus_setzen_16x16.gif");
            this.popupImageList.Images.SetKeyName(18, "In_Focus_setzen_loeschen_16x16.gif");
            this.popupImageList.Images.SetKeyName(19, "Ueberschreibschutz_v3_16x16.png");
            // 
            // GridLayer
            // 
            this.Name = _class;
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.GridLayer_VisibleEnableChanged);
            this.EnabledChanged += new System.EventHandler(this.GridLayer_VisibleEnableChanged);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared teardown of the tiles used by Dispose.
        /// </summary>
        private void myDispose()
        {
            RemoveGridObjects();
        }

        
        /// <summary>
        /// Steps: set the background, reject entities that are not a GridLayer subtype, reload
        /// plain entities by ID, run base Init, then build the tiles now or mark that for later.
        /// The return value is the first failing step's error, or delayedInit's result.
        /// </summary>
        public override Error Init(IEntity ent)
        {
            // Set before the type check, so the colour is applied even when Init then returns an
            // error.
            this.BackColor = myColorBackground;

            //check validity of entity
            if (!CoreServiceHelper.IsSubType(EntityType.GridLayer, ent))
            {
                // Only entities that CoreServiceHelper.IsSubType reports as GridLayer subtypes are
                // accepted; anything else is reported as not supported.
                return new Error(ErrorCode.ClientNotSupported);
            }

            Error errOp;
            // Only GridLayerEntity and VideowallScreenLayoutEntity carry the grid elements; any
            // other subtype is fetched again by ID from its installation's entity manager, and
            // base.Init receives the fetched entity.
            if (!(ent is GridLayerEntity) && !(ent is VideowallScreenLayoutEntity)) //V 3.4.1
            {
                errOp = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID).GetEntityByID(ent.ID, out ent);
                // (resolve if necassary - we need to be sure that we or use the extended version)
                if (errOp != Error.OK) return errOp;
            }

            errOp = base.Init(ent);
            if (errOp != Error.OK)
            {
                return errOp;
            }

            // If the container is not yet valid, doDelayedInit stays true and errOp keeps
            // base.Init's OK result.
            if (ContainerValid)
            {
                errOp = delayedInit(ent);
                doDelayedInit = false;
            }
            else
            {
                doDelayedInit = true;
            }

            return errOp;
        }

        /// <summary>
        /// used on Init, when ContainerValid
        /// or, if not ContainerValid, when the container has become valid, delayed until then
        /// </summary>
        /// <returns></returns>
        protected Error delayedInit(IEntity ent)
        {
            // A call off the UI thread is only logged; the method still continues and creates
            // controls.
            string s = "[" + _class + ".delayedInit]";
            if (Utilities.InvokeRequired)
            {
                log.Fatal(s + " Invoke Required");
            }
            Cursor.Current = Cursors.WaitCursor;
            #region Titelpanel initialisieren
            // Each call disposes the old title panel and label, so repeated initialisation does
            // not stack controls.
            if (videoWallTitlebarPanel != null)
            {
                Controls.Remove(this.videoWallTitlebarPanel);
                this.videoWallTitlebarPanel.Dispose();
            }
            videoWallTitlebarPanel = new Panel();
            this.videoWallTitlebarPanel.SuspendLayout();
            this.videoWallTitlebarPanel.TabStop = false;
            this.videoWallTitlebarPanel.BorderStyle = BorderStyle.None;
            // Sized once here to the current client width and TitlebarHeight (20).
            this.videoWallTitlebarPanel.Size = new Size(ClientSize.Width, TitlebarHeight);
            this.videoWallTitlebarPanel.Dock = DockStyle.None;
            this.videoWallTitlebarPanel.BackColor = ColorTitlebar;
            this.videoWallTitlebarPanel.Location = new System.Drawing.Point(0, 0);
            this.Controls.Add(this.videoWallTitlebarPanel);
            this.videoWallTitlebarPanel.ResumeLayout();
            if (titlebar != null)
            {
                videoWallTitlebarPanel.Controls.Remove(this.titlebar);
                titlebar.Dispose();
            }

            #endregion

            Error errOp;
            string sName = "";
            // The title is shown only when the entity has a VideowallScreenModuleID greater than 1
            // and the client is not in videowall display agent mode. The module's name is then
            // read from the module's installation.
            if (((GridLayerEntity)this.Entity).VideowallScreenModuleID > 1L && //call by VideowallScreen
                !(Conf.VideowallDisplayAgentMode))
            {
                this.videoWallTitlebarPanel.Visible = true;
                this.videoWallTitlebarPanelVisible = true;
                sName = CoreServiceHelper.GetIEntityMgrProxy(((GridLayerEntity)this.Entity).VideowallScreenModuleInstallationID).GetLocalEntity(((GridLayerEntity)this.Entity).VideowallScreenModuleID).Name;
            }
            else
            {
                this.videoWallTitlebarPanel.Visible = false;
                this.videoWallTitlebarPanelVisible = false;
            }
            this.titlebar = new Label();
            this.titlebar.Name = "titlebar";
            this.titlebar.Text = sName;
            this.titlebar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.titlebar.BackColor = ColorTitlebar;
            this.titlebar.ForeColor = Color.White;
            this.titlebar.BorderStyle = BorderStyle.None;
            this.titlebar.Location = new System.Drawing.Point(0, 0);
            this.titlebar.Enabled = true;
            this.titlebar.Dock = DockStyle.Fill;
            this.videoWallTitlebarPanel.Controls.Add(this.titlebar);

            // On failure the cursor is reset and the method returns early, so stored restrictions,
            // the resize handler and the drag handlers are not attached.
            errOp = AddGridObjects(ent);
            if (errOp != Error.OK)
            {
                Cursor.Current = Cursors.Default;
                return errOp;
            }

            //Add stored restrictions like player periods
            foreach (IArchiveRestriction entry in _storedRestrictions)
            {
                // Restrictions stored on the layer are applied again because AddGridObjects has
                // just replaced every tile.
                AddIArchiveRestriction(entry);
            }

            this.Resize += new EventHandler(Layer_Resize);

            if (!Conf.IsEmbedded)
            {
                // The handlers are removed before being added again, so calling delayedInit more
                // than once does not attach them twice; embedded clients get no drag and drop at
                // all.
                this.DragOver -= new DragEventHandler(GridLayer_DragOver);
                this.DragEnter -= new DragEventHandler(GridLayer_DragEnter);
                this.DragDrop -= new DragEventHandler(GridLayer_DragDrop);
                this.DragLeave -= new EventHandler(GridLayer_DragLeave);
                this.AllowDrop = true;

                this.DragOver += new DragEventHandler(GridLayer_DragOver);
                this.DragEnter += new DragEventHandler(GridLayer_DragEnter);
                this.DragDrop += new DragEventHandler(GridLayer_DragDrop);
                this.DragLeave += new EventHandler(GridLayer_DragLeave);
            }
            Cursor.Current = Cursors.Default;

            return errOp;
        }

        /// <summary>
        /// Runs UserLayer.Init directly and skips this class's override, so no entity reload, title
        /// bar or tile building takes place.
        /// </summary>
        protected Error BaseInit(IEntity ent)
        {
            Error errOp = base.Init(ent);
            return errOp;
        }

        /// <summary>
        /// Closes the layer or removes the affected grid objects when an installation is removed
        /// </summary>
        private void onInstallationRemoved(Guid installationID)
        {
            // If the layer's own installation is gone, the whole layer closes and no tiles are
            // removed one by one.
            if (installationID.Equals(this.Entity.InstallationID))
            {
                log.InfoFormat("[{0}.onInstallationRemoved] Close this predefined layer", getName());
                this.closeLayer();
                return;
            }

            // A layer with exactly one grid element closes if that element's installation was
            // removed and is left as it is otherwise. Layers with zero or several elements take
            // the else branch.
            if (((GridLayerEntity)this.Entity).GridElements.Count == 1)
            {
                if (installationID.Equals(((GridLayerEntity)this.Entity).GridElements[0].InstallationID))
                {
                    log.InfoFormat("[{0}.onInstallationRemoved] Close this 1x1 layer", getName());
                    this.closeLayer();
                    return;
                }
            }
            else
            {
                List<GridObject> gridObjectsToRemove = new List<GridObject>();
                // Matching tiles are only collected under the lock; they are removed after it is
                // released through removeGridObject.
                lock (gridObjectsLock)
                {
                    foreach (GridObject gridObject in gridObjects)
                    {
                        if (installationID.Equals(gridObject.Entity.InstallationID))
                        {
                            gridObjectsToRemove.Add(gridObject);
                        }
                    }
                }
                if (gridObjectsToRemove.Count > 0)
                {
                    log.InfoFormat("[{0}.onInstallationRemoved] Remove {1} gridobjects", getName(), gridObjectsToRemove.Count);
                }
                gridObjectsToRemove.ForEach(delegate(GridObject go) { removeGridObject(go); });
            }
        }

        /// <summary>
        /// Only button presses count; releases are ignored before any thread hop.
        /// </summary>
        private void onJoystickButton(long joystickID, JoystickButtonAction action)
        {
            if (!action.ButtonDown)
            {
                return;
            }
            if (Utilities.InvokeRequired)
            {
                // Runs the same method again on the UI thread with the same arguments and stops
                // this call.
                Utilities.Invoke(new Globals.Action<long, JoystickButtonAction>(onJoystickButton), new object[] { joystickID, action });
                return;
            }

            if (action.Type == JoystickButtonActionType.GridObjectSelectForm)
            {
                // A form-select press records which form is active. The following check then
                // compares it with this layer's Form, so only the layer on the selected form
                // reacts.
                _lastSelectedFormIndex = ((GridObjectSelectFormAction)action).FormIndex;
            }

            if (this.Enabled && Form == _lastSelectedFormIndex)
            {
                if (action.Type == JoystickButtonActionType.GridObjectSelect)
                {
                    selectGridObject(((GridObjectSelectAction)action).GridObjectIndex);
                    return;
                }
                if (action.Type == JoystickButtonActionType.GridObjectShowInFocusTile && IsFocusTileEnabled)
                {
                    EntityIdentifier identifier = GetSelectedIdentifier();
                    // A negative EntityID means nothing usable is selected, so nothing is sent to
                    // the focus tile.
                    if (identifier.EntityID >= 0L)
                    {
                        SendEntityToFocusTile(identifier.InstallationID, identifier.EntityID);
                    }
                }
            }
        }

        /// <summary>
        /// selects the grid object at the given index, counted row by row from the top left
        /// </summary>
        private void selectGridObject(int index)
        {
            // Runs on the UI thread so the tiles are touched only there.
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new System.Action<int>(selectGridObject), new object[] { index });
                return;
            }
            // An index at or past the tile count is ignored.
            if (gridObjects == null || gridObjects.Count <= index)
            {
                return;
            }

            // A copy is made under the lock so sorting does not reorder gridObjects itself.
            List<GridObject> sortedGridObjects = new List<GridObject>();
            lock (gridObjectsLock)
            {
                foreach (GridObject gridObject in gridObjects)
                {
                    sortedGridObjects.Add(gridObject);
                }
            }
            // Sorting by screen position maps the index to reading order; for tiles at (0,0),
            // (320,0) and (0,240), index 2 selects the tile at (0,240).
            sortedGridObjects.Sort(comapreGridObjects);
            sortedGridObjects[index].ObjSelect();
        }

        /// <summary>
        /// Null tiles sort first. Otherwise tiles are ordered by Y, and ties by X difference; for
        /// example (320,0) against (0,0) returns 320, so it sorts after.
        /// </summary>
        private int comapreGridObjects(GridObject first, GridObject second)
        {
            if (first == null && second == null)
            {
                return 0;
            }
            if (first != null && second == null)
            {
                return 1;
            }
            if (first == null && second != null)
            {
                return -1;
            }
            if (first == second)
            {
                return 0;
            }
            if (first.Location.Y < second.Location.Y)
            {
                return -1;
            }
            if (first.Location.Y > second.Location.Y)
            {
                return 1;
            }
            return first.Location.X - second.Location.X;
        }

        /// <summary>
        /// Initialisierung und hinzufuegen von GridObjects.
        /// Reihenfolge: zeilenweise linksbuendig
        /// </summary>
        /// <returns></returns>
        private Error AddGridObjects(IEntity ent)
        {
            // Runs on the UI thread and returns the Error it produces there.
            if (Utilities.InvokeRequired)
            {
                return (Error)Utilities.Invoke(new Globals.Func<IEntity, Error>(AddGridObjects), ent);
            }

            GridLayerEntity grEnt;
            Error err = Error.OK;
            this.SuspendLayout();
            // A fresh list replaces the old one. Tiles that were already added are removed
            // and disposed first.
            RemoveGridObjects();
            gridObjects = new List<GridObject>();
            // The elements are read from the entity passed in, not from this.Entity.
            grEnt = ent as GridLayerEntity;

            foreach (GridElement ge in grEnt.GridElements)
            {
                // InstallationID might be an empty Guid, then take the Installation id from the Layer
                if (Guid.Empty.Equals(ge.InstallationID))
                {
                    ge.InstallationID = ent.InstallationID;
                }

                // The position is the tile's place in reading order, used for the GridPosition
                // handed to new tiles.
                long position = calculateLayerPosition(ge, grEnt.GridElements);
                Error errOp = AddGridObject(ge, position);
                if (errOp != Error.OK)
                {
                    // Keeps the last failing element's error while still adding the remaining
                    // elements.
                    err = errOp;
                }
            }

            // Lays the tiles out once after all of them are added, while layout is still
            // suspended.
            Layer_SuspendedResize(this, EventArgs.Empty);
            this.ResumeLayout();

            return err;
        }

        /// <summary>
        /// Calculate the position of current grid element in a list of grid elements.
        /// </summary>
        /// <param name="targetElement">Target Element</param>
        /// <param name="gridElements">Sorted list of grid elements</param>
        /// <returns></returns>
        protected long calculateLayerPosition(GridElement targetElement, IEnumerable<GridElement> gridElements)
        {
            // Counts the elements that lie above the target or left of it in the same row. For
            // elements at (0,0), (1,0) and (0,1), the element at (0,1) gets 2. Input order does
            // not matter, the target never counts itself, and two elements at the same X and Y get
            // the same value.
            long position = 0L;

            foreach (GridElement ge in gridElements)
            {
                if (targetElement.Y > ge.Y)
                {
                    ++position;
                } else if (targetElement.Y == ge.Y && targetElement.X > ge.X)
                {
                    ++position;
                }
            }

            return position;
        }

        /// <summary>
        /// Adds a single gridObject to the layer and initializes it from the given gridObjectEntity
        /// </summary>
        /// <param name="gridElement">the gridObjectEntity to add</param>
        /// <returns></returns>
        protected virtual Error AddGridObject(GridElement gridElement, long position)
        {
            GridObject gridObject;
            IEntity entity;
            Error errOp = Error.OK;
            // The proxy may be null for an unknown installation; then, as for ID 0, the tile is
            // created with a null entity.
            IEntityMgrProxy mgrProxy = CoreServiceHelper.TryGetIEntityMgrProxy(gridElement.InstallationID);
            if (gridElement.ID != 0 &&
                mgrProxy != null)
            {
                errOp = mgrProxy.GetEntityByID(gridElement.ID, out entity);
                if (errOp != Error.OK)
                {
                    // A failed lookup also gives an empty tile; this error is replaced by Init's
                    // result unless Init throws.
                    entity = null;
                }
            }
            else
            {
                entity = null;
            }
            if (this.ArchivePanelEx != null)
            {
                // With the extended archive panel the tile gets its form and reading-order
                // position; otherwise the simpler overload is used and the position is not passed.
                gridObject = GridObject.GetInstance(entity, this.ArchivePanelEx, this.ConfigMode, new GridPosition(this.Form, position));
            }
            else
            {
                gridObject = GridObject.GetInstance(entity, this.ArchivePanel, this.ConfigMode, false);
            }
            if (gridObject == null)
            {
                // Nothing has been added to Controls or gridObjects yet, so returning here leaves
                // the layer as it was.
                return (Error.Unknown);
            }
            
            this.Controls.Add(gridObject);
            // Placed off screen until Layer_SuspendedResize gives it its real bounds.
            gridObject.Location = new System.Drawing.Point(-200, -200);
            gridObjects.Add(gridObject);
            try
            {
                long time = -1;
                if (ArchivePanelEx != null)
                {
                    time = ArchivePanelEx.CurrentArchiveTime;
                }
                // Archive tiles start at the panel's current archive time when one is set (greater
                // than 0); all other tiles use plain Init.
                if (gridObject is ArchiveCameraGridObjectEx && time > 0)
                {
                    errOp = (gridObject as ArchiveCameraGridObjectEx).Init(time);
                }
                else
                {
                    errOp = gridObject.Init();
                }
                //handler for border selection (alarm)
                if (this.Entity.Type == EntityType.VideowallLayer || this.Entity.Type == EntityType.GridLayer)
                {
                    gridObject.OnBorderChanged += this.GridLayer_OnBorderChanged;
                }

                foreach (GridElement focusTileGridElement in ((GridLayerEntity) this.Entity).FocusTileGridElements)
                {
                    // A tile becomes the focus tile only if X, Y, Width and Height all match a
                    // focus tile element; the layer is deselected first.
                    if (focusTileGridElement.Height == gridElement.Height &&
                        focusTileGridElement.Width == gridElement.Width &&
                        focusTileGridElement.X == gridElement.X &&
                        focusTileGridElement.Y == gridElement.Y)
                    {
                        LayerDeselect();
                        gridObject.IsFocusTile = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                log.Warn(this.Name + "exception initializing gridObject", e);
            }

            //Events abonnieren
            gridObject.OnObjSelect += new GridObject.ObjSelectHandler(this.Layer_OnObjSelect);
            gridObject.OnGridObjectMouseDown += this.GridLayer_MouseDown;
            gridObject.OnGridObjectMouseUp += this.GridLayer_MouseUp;
            gridObject.OnGridObjectMouseMove += this.GridLayer_MouseMove;
            gridObject.OnGridObjectClick += this.GridLayer_Click;
            gridObject.OnGridObjectDoubleClick += this.GridLayer_DoubleClick;
            gridObject.OnChildFlyOutReq += this.OnChildFlyoutReq;
            gridObject.OnTempLayerReq += this.OnChildTempLayerReq;
            gridObject.OnRemoveFromLayer = this.removeGridObject;
            // Tiles can be removed by the user only in layers that are not predefined and have no
            // parent.
            gridObject.Removable = !this.isPredefinedLayer && this.layerParentType == LayerParentType.Nothing;
            gridObject.MenuItemRemove = this.MenuItemRemoveFromLayer;
            gridObject.PreserveAspectRatio = PreserveAspectRatio;
            gridObject.BorderlessDisplay = BorderlessDisplay;
            gridObject.AutoHideStatusLine = AutoHideStatusLine;
            if (this.alarmCameraIDs != null)
            {
                // New tiles take over the alarm state currently held by the layer.
                gridObject.SetAlarm(this.alarmInstallationID, this.alarmCameraIDs);
            }

            gridObject.CreateDragDropCursor = this.CreateDragDropCursor;
            gridObject.DisposeDragDropCursor = this.DisposeDragDropCursor;

            gridObject.GiveFeedback += this.GiveFeedbackHandler;

            //Select correct alarm zone for this gridObject
            //Based on the unique installationID and gridIndex the alarm zone gets refreshed
            try
            {
                // Contains and LastIndexOf use GridElement equality, so the last matching alarm
                // zone entry decides the zone index.
                if (((GridLayerEntity)this.Entity).AlarmZoneGridElements.Contains(gridElement))
                {
                    AlarmZoneGridElement ge = (AlarmZoneGridElement)((GridLayerEntity)this.Entity).AlarmZoneGridElements[((GridLayerEntity)this.Entity).AlarmZoneGridElements.LastIndexOf(gridElement)];
                    if (ge != null)
                    {
                        gridObject.ObjSelectAlarmZone(ge.AlarmZoneIndex);
                    }
                }
            }
            catch (Exception e)
            {
                log.Warn(this.Name + "exception initializing gridObject", e);
            }

            gridObject.Enabled = true;

            // Returns Init's result, or the lookup error if Init threw before setting it.
            return errOp;
        }

        /// <summary>
        /// removes all GridObjects from the Layer
        /// </summary>
        /// <returns></returns>
        private Error RemoveGridObjects()
        {
            // Runs on the UI thread so tiles are removed and disposed there.
            if (Utilities.InvokeRequired)
            {
                return (Error)Utilities.Invoke(new Globals.Func<Error>(RemoveGridObjects));
            }
            Error returnError = Error.OK;
            this.SuspendLayout();
            // Always removes index 0 until the list is empty, keeping the last non-OK error while
            // still removing the rest.
            while (gridObjects.Count != 0)
            {
                Error errOp = RemoveGridObject(0);
                if (errOp != Error.OK)
                {
                    returnError = errOp;
                }
            }
            this.ResumeLayout();
            return returnError;
        }

        /// <summary>
        /// removes a gridObject from the GridLayer and deletes the reference to it
        /// </summary>
        /// <returns></returns>
        protected virtual Error RemoveGridObject(int actIndex)
        {
            if (Utilities.InvokeRequired)
            {
                return (Error)Utilities.Invoke(new removeGridObjectDelegate(RemoveGridObject), new object[] { actIndex });
            }
            GridObject gridObject = gridObjects[actIndex];
            // The tile is disabled before it leaves the list and Controls, so it no longer takes
            // input while being torn down.
            gridObject.Enabled = false;

            gridObjects.RemoveAt(actIndex);

            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Searched by reference so that only this tile is removed from Controls.
                if (gridObject == this.Controls[i])
                {
                    this.Controls.RemoveAt(i);
                    break;
                }
            }

            if (gridObject.ObjSelected)
            {
                // Listeners hear about the deselection of the removed tile before it is disposed.
                fireGridObjectDeselect(gridObject.Entity);
            }

            // Unsubscribes the border handler added in AddGridObject for grid and videowall
            // layers; removing a handler that was never added has no effect.
            gridObject.OnBorderChanged -= this.GridLayer_OnBorderChanged;

            gridObject.Dispose();

            return Error.OK;
        }

        /// <summary>
        /// exchange the grid elements at the given element indices
        /// </summary>
        protected virtual void xchangeGridElements(int idx1, int idx2)
        {
            // Calls the three-argument overload with false as its last argument.
            xchangeGridElements(idx1, idx2, false);
        }
    }
}
