/*
 * Provides the base control that camera views derive from. It keeps display options seeded from
 * the configuration at construction, the archive panel references that decide archive mode, the
 * host type and an archive position. It also exposes plain delegate fields that hosts assign.
 * Subclasses raise selection, flyout and temporary-layer requests through the protected fire
 * routines, which skip unset delegates, and the grid-object routines also forward to the ILayer
 * selection notifications. The PTZ, alarm and deselect hooks here only log and are virtual, so
 * subclasses can replace them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

using log4net;


using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Layers {
    public delegate void LayerSelectHandler(object sender, EventArgs e);

    public delegate void LayerDeleteReqHandler(object sender, EventArgs e);

    /// <summary>
    /// Records what kind of host a layer sits in; the value is kept in ParentType, which starts as
    /// Display.
    /// </summary>
    public enum LayerParentType {
        Display,
        Flyout,
        Nothing,
        Pipframe,
        STANDALONE,
        SwitchedLayerTab,
        // Layers shown in 005's export, loop and protection dialogs.
        Dialog,
        Other,
        User,
        ArchivePanelEx
    }

    public delegate void LayerDragEnterHandler(object sender, DragEventArgs e);
    public delegate void LayerDragOverHandler(object sender, DragEventArgs e);
    public delegate void LayerDragDropHandler(object sender, DragEventArgs e);

    /// <summary>
    /// Base for live and archive camera views. Hosts raise selection, flyout and temporary-layer
    /// requests through the public delegate fields.
    /// </summary>
    [ToolboxItem(false)]
    public class UserLayer : Layer {
        
        private const string _class = "UserLayer";
        /// <summary>
        /// The callbacks are public fields, not events, so any holder can invoke or replace them;
        /// assigning with = drops an earlier handler, while += chains several handlers.
        /// </summary>
        public LayerSelectHandler OnLayerSelect;
        public FlyOutReqHandler OnFlyOutReq;
        /// <summary>
        /// Called by fireTempLayerReq with an installation ID and an entity ID.
        /// </summary>
        public SolneDor.IVS.Globals.Action<Guid, long> OnTempLayerReq;
        public CameraChangedHandler OnCameraChanged;

        public GridObjectSelectionHandler OnGridObjectSelect;
        public GridObjectSelectionHandler OnGridObjectDeselect;

        /// <summary>
        /// Host-supplied hooks for the default flyout template and position; they are null until
        /// assigned, so any caller must check before invoking.
        /// </summary>
        public MethodInvoker UseAsDefaultFlyoutTemplate;
        public SolneDor.IVS.Globals.Func<bool> IsDefaultFlyoutTemplateDefined;
        public System.Action<bool> SetUseDefaultFlyoutPosition;
        public SolneDor.IVS.Globals.Func<bool> GetUseDefaultFlyoutPosition;
        
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private System.ComponentModel.Container components;

        /// <summary>
        /// Initial values are replaced in the constructor by the configured grid-element defaults.
        /// </summary>
        protected bool preserveAspectRatio = true; //default
        /// <summary>
        /// These two are public fields as well as backing fields, so writing them directly skips
        /// the virtual property setters and any override of them.
        /// </summary>
        public bool borderlessDisplay = false;
        public bool autoHideStatusLine = false;
        protected LayerParentType layerParentType = LayerParentType.Display;
        /// <summary>
        /// Archive position set by SetArchivePosition; the int argument widens to long without
        /// loss.
        /// </summary>
        protected long form;
        private bool temporary = false;
        private bool archive = false;
        private IArchivePanel archivePanel;
        private IArchivePanelEx archivePanelEx;

        protected override string getName() {
            return (_entity != null) ? "UserLayer<" + _entity.Name + ">" : _class;
        }

        /// <summary>
        /// The virtual setters run here, in the base constructor, so a subclass override executes
        /// before the subclass constructor body and must not rely on fields that body sets.
        /// </summary>
        public UserLayer() {
            InitializeComponent();
            BorderlessDisplay = Configuration.Conf.GridElementBorderlessDisplay;
            AutoHideStatusLine = Configuration.Conf.GridElementAutoHideStatusLine;
            PreserveAspectRatio = Configuration.Conf.GridElementPreserveAspectRatio;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layer starts disabled and takes no input until something sets Enabled; no designer
        /// components are added, so components stays null and Dispose skips it.
        /// </summary>
        private void InitializeComponent() {
            this.Enabled = false;            
            this.Name = _class;
        }

        #region modifiable properties	
        public virtual bool Temporary {
            get { return temporary; }
            set { temporary = value; }
        }

        public virtual bool Archive {
            get { return archive; }
            set {
                archive = value;                
            }
        }

        public virtual IArchivePanel ArchivePanel {
            get { return archivePanel; }
            set { archivePanel = value; }
        }

        public virtual IArchivePanelEx ArchivePanelEx {
            get { return archivePanelEx; }
            set { archivePanelEx = value; }
        }

        /// <summary>
        /// Archive mode depends only on an archive panel being assigned, not on the Archive flag.
        /// </summary>
        public bool IsArchiveMode {
            get { return (ArchivePanel != null) || (ArchivePanelEx != null); }
        }

        public virtual bool PreserveAspectRatio {
            get { return preserveAspectRatio; }
            set {
                if (preserveAspectRatio != value) {
                    preserveAspectRatio = value;
                }
            }
        }
        public virtual bool BorderlessDisplay {
            get { return borderlessDisplay; }
            set {
                if (borderlessDisplay != value) {
                    borderlessDisplay = value;                    
                }
            }
        }
        public virtual bool AutoHideStatusLine {
            get { return autoHideStatusLine; }
            set {
                if (autoHideStatusLine != value) {
                    autoHideStatusLine = value;
                }
            }
        }

        public LayerParentType ParentType {
            get { return layerParentType; }
            set { layerParentType = value; }
        }

        /// <summary>
        /// The archive position is stored in Form.
        /// </summary>
        public override void SetArchivePosition(int position) {
            Form = position;
        }

        /// <summary>
        /// Assigning the value already held returns early, so calling SetArchivePosition(5) twice
        /// stores 5 once.
        /// </summary>
        public virtual long Form {
            get { return form; }
            set {
                if (form == value) {
                    return;
                }
                form = value;
            }
        }

        /// <summary>
        /// The base layer has no selectable items, so it reports -1 and ignores assignments.
        /// </summary>
        public virtual int SelectedIndex {
            get { return -1; }
            set { }
        }

        public virtual IEntity CurrentStateEntity {
            // Returns a copy so callers can change it without touching the layer's entity.
            get { return Entity.Copy; }
        }

        #endregion /*modifiable properties*/

        #region other public functions

        /// <summary>
        /// Only logs the call; no lock is taken here, so a request has no effect unless a subclass
        /// overrides it.
        /// </summary>
        public virtual void RequestPTZLock( ) {
            string method = "[" + getName() + ".RequestPTZLock]";
            _log.Debug(method);
        }

        public virtual void ReleasePTZLock( ) {
            string method = "[" + getName() + ".ReleasePTZLock]";
            _log.Debug(method);
        }

        public virtual void SetAlarm(Guid installationID, IEnumerable<long> alarmCameraIDs, IEnumerable<long> alarmArchiveFlyoutCameraIDs) {
            string method = "[" + getName() + ".SetAlarm]";
            // These base implementations only log. They require a non-null entity.
            _log.Debug(method + " Entity = " + _entity.ID);                        
        }

        public virtual void EndAlarm( ) {
            string method = "[" + getName() + ".EndAlarm]";
            _log.Debug(method + " Entity = " + _entity.ID);
        }

        public virtual void LayerDeselect() {
            string method = "[" + getName() + ".LayerDeselect]";
            _log.Debug(method + " Entity = " + _entity.ID);            
        }
        #endregion /*other public functions*/

        #region event firing routines	//internal

        /// <summary>
        /// Each fire routine does nothing when no handler is attached.
        /// </summary>
        protected virtual void fireLayerSelect() {
            // Each call sends a new empty EventArgs with the layer itself as sender.
            _log.Debug("Layer '" + Name + "' selected");
            if (OnLayerSelect != null) {
                OnLayerSelect(this, new EventArgs());
            }
        }

        protected virtual void fireGridObjectSelect(IEntity entity) {
            // A null entity raises neither the grid event nor the ILayer notification.
            if (entity == null) return;
            if (OnGridObjectSelect != null) {
                OnGridObjectSelect(this, new GridObjectSelectionEventArgs(entity));
            }
            // The ILayer notification is raised even when no OnGridObjectSelect handler is set,
            // and only after that handler returns.
            fireILayerSelected( );
        }

        protected virtual void fireGridObjectDeselect(IEntity entity) {
            if (entity == null) return;            
            if (OnGridObjectDeselect != null) {
                OnGridObjectDeselect(this, new GridObjectSelectionEventArgs(entity));
            }
            fireILayerDeselected( );
        }

        /// <summary>
        /// A null entity returns before the log line, so no flyout request is logged or raised;
        /// preferredSize is forwarded as given.
        /// </summary>
        protected virtual void fireFlyOutReq(IEntity entity, Size preferredSize) {
            if (entity == null) return;
            _log.Debug("Flyout '" + entity.Name + "' requested");            
            if (OnFlyOutReq != null) {
                OnFlyOutReq(this, new FlyoutEventArgs(entity, preferredSize));
            }
        }

        /// <summary>
        /// Unlike the grid-object and flyout routines, no argument is checked here, so the IDs
        /// reach the handler as given.
        /// </summary>
        protected virtual void fireTempLayerReq(Guid installationID, long id) {
            if (OnTempLayerReq != null) {
                OnTempLayerReq(installationID, id);
            }
        }
        #endregion /*event firing routines*/
    }

}
