using System;
using System.Windows.Forms;
using System.Drawing;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Grid object displaying a layout image together with its layout elements.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class LayoutGridObject : GridObject
    {
        #region Private Constants
        /// <summary>
        /// Hight of the title bar
        /// </summary>
        private const int TitlebarHeight = 17;
        /// <summary>
        /// Color of the title bar
        /// </summary>
        private const KnownColor ColorTitlebar = KnownColor.Black;
        #endregion

        #region internal Members
        /// <summary>
        /// Logger
        /// </summary>
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Private Members
        /// <summary>
        /// A collection of designer variables.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Collection of all <code>LayoutObject</code>s.
        /// </summary>
        protected System.Collections.ArrayList layoutObjects;

        /// <summary>
        /// The title bar.
        /// </summary>
        private Label titlebar;

        /// <summary>
        /// The context menu.
        /// </summary>
        protected ContextMenuStrip contextMenu;

        /// <summary>
        /// Last captured layout object.
        /// </summary>
        protected LayoutObject capturedLayoutObject;

        /// <summary>
        /// Currently selected layout object.
        /// </summary>
        protected LayoutObject selectedLayoutObject;

        /// <summary>
        /// Old mouse cursor.
        /// </summary>
        protected Cursor oldCursor;

        /// <summary>
        /// Old x coordinate.
        /// </summary>
        protected int oldX;

        /// <summary>
        /// Old y coordinate.
        /// </summary>
        protected int oldY;

        /// <summary>
        /// Handler for auth data changed.
        /// </summary>
        private SolneDor.IVS.CoreServiceProxies.AuthDataChangedHandler authChangedHandler;

        /// <summary>
        /// true: config mode; false: url mode.
        /// </summary>
        private bool configMode;
        #endregion

        #region public events
        /// <summary>
        /// Notification about a needed Flyout which needs to be opened.
        /// </summary>
        public override event ChildFlyOutReqHandler OnChildFlyOutReq;

        /// <summary>
        /// Notification about a needed TempLayer which needs to be opened.
        /// </summary>
        public override event SolneDor.IVS.Globals.Action<Guid, long> OnTempLayerReq;

        /// <summary>
        /// Notification about a changed grid object.
        /// </summary>
        public override event GridObjectChangedHandler OnGridObjectChanged;

        /// <summary>
        /// Notification about a changed labeling.
        /// </summary>
        public event LayoutObjectChangedHandler OnLayoutObjectChanged;

        /// <summary>
        /// Handle to fire the event.
        /// </summary>
        public delegate void LayoutObjectChangedHandler(object sender, LayoutObjectChangedEventArgs e);
        #endregion

        #region Public Constants
        /// <summary>
        /// Color of the title bar text.
        /// </summary>
        private Color ColorTitlebarText = Color.White;

        /// <summary>
        /// Minimum size of a text label.
        /// </summary>
        private float MinLabelSize = (float)6;

        /// <summary>
        /// Maximum size of a text label.
        /// </summary>
        private float MaxLabelSize = (float)10;

        /// <summary>
        /// Text label One font size for each level of stretch for scale factor.
        /// </summary>

        private float LabelScaleFactor = (float)50.0;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ent">Referring entity.</param>
        public LayoutGridObject(IEntity ent)
            : base(ent)
        {
            // Required Visual Designer support
            InitializeComponent();

            contextMenu = new ContextMenuStrip();
            contextMenu.Opening += new System.ComponentModel.CancelEventHandler(onContextMenuOpening);

            cyreRix = new SolneDor.IVS.CyreRixs.DShowPicture();
        }
        #endregion Constructor

        #region Other public/protected methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                SolneDor.IVS.Globals.LayoutEntity entity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;

                if (authChangedHandler != null && entity != null && entity.LayoutElements != null)
                {
                    foreach (SolneDor.IVS.Globals.LayoutElement element in entity.LayoutElements)
                    {
                        // This mirrors the per-element registration done in Init, using the same
                        // handler instance so that each deregistration matches a registration.
                        SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.GetIAuthMgrProxy(entity.InstallationID).DeregisterForAuthDataChanged(element.ID, authChangedHandler);
                    }
                    // Clearing the handler makes a second Dispose skip the deregistration loop.
                    authChangedHandler = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the designer variables (components).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Initialize the layout object.
        /// </summary>
        /// <returns>Status of the initialization.</returns>
        public override Error Init()
        {
            Error err = base.Init();
            if (err != Error.OK)
            {
                return err;
            }

            if (this.cyreRix != null)
            {
                if (this.Contents.Controls.Contains(this.cyreRix))
                {
                    this.Contents.Controls.Remove(this.cyreRix);
                }
                this.cyreRix.Dispose();
                this.cyreRix = new SolneDor.IVS.CyreRixs.DShowPicture();
            }
            // The picture is recreated on every Init so that repeated initialisation does not
            // stack a second set of mouse and drag handlers on the old instance.
            this.cyreRix.Init(null, StreamType.Live);
            this.cyreRix.SuspendLayout();
            this.cyreRix.Name = "pictureBox1";
            this.cyreRix.TabStop = false;
            this.cyreRix.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.cyreRix.Location = new System.Drawing.Point(0, 0);
            // The title bar height is subtracted so the title bar fits below the picture.
            this.cyreRix.Size = new System.Drawing.Size(this.Contents.ClientSize.Width, this.Contents.ClientSize.Height - TitlebarHeight);
            this.cyreRix.Enabled = true;
            this.cyreRix.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LayoutGridObject_MouseDown);
            this.cyreRix.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LayoutGridObject_MouseUp);
            this.cyreRix.MouseEnter += new System.EventHandler(this.LayoutGridObject_MouseEnter);
            this.cyreRix.MouseLeave += new System.EventHandler(this.LayoutGridObject_MouseLeave);
            this.cyreRix.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LayoutGridObject_MouseMove);
            this.cyreRix.Click += new System.EventHandler(this.LayoutGridObject_Click);
            this.cyreRix.DoubleClick += new System.EventHandler(this.LayoutGridObject_DoubleClick);
            this.Contents.Controls.Add(this.cyreRix);
            if (this.ConfigMode)
            {
                this.cyreRix.AllowDrop = true;
            }
            else
            {
                this.cyreRix.AllowDrop = false;
            }
            this.cyreRix.DragOver += new System.Windows.Forms.DragEventHandler(this.LayoutGridObject_DragOver);
            this.cyreRix.DragEnter += new System.Windows.Forms.DragEventHandler(this.LayoutGridObject_DragEnter);
            this.cyreRix.DragDrop += new System.Windows.Forms.DragEventHandler(this.LayoutGridObject_DragDrop);
            this.cyreRix.DragLeave += new System.EventHandler(this.LayoutGridObject_DragLeave);

            SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;
            // A missing or corrupt image is only logged. The control still comes up, with its
            // icons, on an empty picture.
            try
            {
                this.cyreRix.SetImageData(new NewImageEventArgs(new System.Drawing.Bitmap(new System.IO.MemoryStream(layoutEntity.ImageData)), 0, FRAME_TYPE.BITMAP, Error.OK));
            }
            catch (Exception e)
            {
                log.Warn(this.Name + "exception loading layout image: " + e.Message);
                // ignore exception
            }
            this.layoutObjects = new System.Collections.ArrayList();

            // create delegate for auth data changed events
            authChangedHandler = new SolneDor.IVS.CoreServiceProxies.AuthDataChangedHandler(this.onAuthDataChanged);

            System.Collections.ArrayList badLayoutElements = new System.Collections.ArrayList();
            Error dbgError;
            foreach (SolneDor.IVS.Globals.LayoutElement layoutElement in layoutEntity.LayoutElements)
            {
                dbgError = AddLayoutObject(layoutElement);
                if (dbgError != Error.OK)
                {
                    if (dbgError.Code == ErrorCode.EntIDNotFound)
                    {
                        log.Info(this.Name + ": " + "Remove LayoutElement LayoutElement: " + layoutElement.ID);
                    }
                    else
                    {
                        log.Warn(this.Name + ": " + "Remove LayoutElement " + layoutElement.ID.ToString() + ": " + dbgError);
                    }
                    // Elements that could not be turned into layout objects are collected here.
                    // None is registered for auth-change notifications.
                    badLayoutElements.Add(layoutElement);
                }
                else
                {
                    // Registration is per element ID. Dispose deregisters the same IDs with the
                    // same handler instance.
                    SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.GetIAuthMgrProxy(layoutEntity.InstallationID).RegisterForAuthDataChanged(layoutElement.ID, authChangedHandler);
                }
            }

            // Failed elements are removed only after the loop, because removing them while
            // enumerating LayoutElements would invalidate the enumerator. Each failed element also
            // has no layout object, so removing it keeps LayoutElements parallel to layoutObjects.
            foreach (SolneDor.IVS.Globals.LayoutElement badLayoutElement in badLayoutElements)
            {
                layoutEntity.LayoutElements.Remove(badLayoutElement);
            }

            // Runs after every element is added, so that the initial visibility reflects the
            // current rights.
            checkAuthData();
            this.cyreRix.ResumeLayout();

            titlebar = new Label();
            titlebar.SuspendLayout();
            titlebar.Text = Entity.Name;
            titlebar.TextAlign = ContentAlignment.MiddleLeft;
            titlebar.BorderStyle = BorderStyle.None;
            titlebar.BackColor = Color.FromKnownColor(KnownColor.Black);
            titlebar.ForeColor = this.ColorTitlebarText;
            titlebar.Location = new Point(this.cyreRix.Location.X, this.cyreRix.Location.Y + this.cyreRix.Height);
            titlebar.Size = new Size(this.cyreRix.Width, TitlebarHeight);
            titlebar.Enabled = true;
            this.Contents.Controls.Add(titlebar);
            titlebar.ResumeLayout();

            ResizeLayoutImage();
            // The handler is attached after the first ResizeLayoutImage, once the title bar
            // exists, because ResizeLayoutImage dereferences titlebar.
            this.SizeChanged += new System.EventHandler(this.LayoutGridObject_SizeChanged);
            this.Enabled = true;

            return Error.OK;
        }

        /// <summary>
        /// Test if layout grid object is affected by an <code>IVSEvent</code>.
        /// </summary>
        /// <param name="args"><code>IVSEventArgs</code> with layout IVSEvent informations.</param>
        /// <returns>Result of test.<pre>
        /// true  .. affected
        /// false .. not affected
        /// <pre /></returns>
        public override bool IsAffected(IVSEventArgs args)
        {
            if (base.IsAffected(args) == true)
            {
                return true;
            }

            SolneDor.IVS.Globals.LayoutEntity entity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;

            foreach (SolneDor.IVS.Globals.LayoutElement element in entity.LayoutElements)
            {
                if (args.SourceID == element.ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds entity at mouse position.
        /// </summary>
        /// <returns>Entity at mouse position.</returns>
        public IEntity GetIEntityForMousePosition()
        {
            Point mousePos = MousePosition;
            Point localMousePos;
            IEntity layoutObjectEntity;
            // if mouse position over layout object return the layout objects
            // entity
            foreach (LayoutObject layoutObject in layoutObjects)
            {
                // Mouse positions are compared in this control's client coordinates. Icons that
                // are hidden for rights or licence reasons are skipped.
                localMousePos = this.PointToClient(mousePos);
                if (layoutObject.Visible)
                {
                    if (layoutObject.Bounds.Contains(localMousePos))
                    {
                        layoutObjectEntity = layoutObject.Ent;
                        return layoutObjectEntity;
                    }
                }
            }
            // else return the entity assigned to the layout
            return ent;
        }
        #endregion Other public/private methods

        #region eventhandler
        /// <summary>
        /// User mode: Mouse down on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseDown.
        /// Configuration mode: Mouse down on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse down");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_MouseDown(sender, e);
            }
            else
            {
                Um_LayoutGridObject_MouseDown(sender, e);
            }
        }


        /// <summary>
        /// User mode: Mouse up on LayoutGridObject (e.g. transparent window for displaying all elements).
        /// Configuration mode: Mouse up on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse up");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_MouseUp(sender, e);
            }
            else
            {
                Um_LayoutGridObject_MouseUp(sender, e);
            }
        }


        /// <summary>
        /// User mode: Mouse enter on LayoutGridObject (e.g. transparent window for displaying all elements).
        /// Configuration mode: Mouse enter on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_MouseEnter(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse enter");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_MouseEnter(sender, e);
            }
            else
            {
                Um_LayoutGridObject_MouseEnter(sender, e);
            }
        }


        /// <summary>
        /// User mode: Mouse leave on LayoutGridObject (e.g. transparent window for displaying all elements).
        /// Configuration mode: Mouse leave on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_MouseLeave(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse leave");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_MouseLeave(sender, e);
            }
            else
            {
                Um_LayoutGridObject_MouseLeave(sender, e);
            }
        }


        /// <summary>
        /// User mode: Mouse move on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// Configuration mode: Mouse move on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_MouseMove(sender, e);
            }
            else
            {
                Um_LayoutGridObject_MouseMove(sender, e);
            }
        }

        /// <summary>
        /// User mode: Click on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// Configuration mode: Click on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_Click(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": click");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_Click(sender, e);
            }
            else
            {
                Um_LayoutGridObject_Click(sender, e);
            }
        }


        /// <summary>
        /// User mode: Double click on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// Configuration mode: Mouse double click on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_DoubleClick(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": doubleClick");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_DoubleClick(sender, e);
            }
            else
            {
                Um_LayoutGridObject_DoubleClick(sender, e);
            }
        }


        /// <summary>
        /// User mode: Do nothing.
        /// Configuration mode: Drag enter on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": Drag enter:  ");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_DragEnter(sender, e);
            }
            else
            {
                Um_LayoutGridObject_DragEnter(sender, e);
            }
        }

        /// <summary>
        /// User mode: Do nothing.
        /// Configuration mode: Drag leave on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_DragLeave(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": Drag leave:  ");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_DragLeave(sender, e);
            }
            else
            {
                Um_LayoutGridObject_DragLeave(sender, e);
            }
        }

        /// <summary>
        /// User mode: Do nothing.
        /// Configuration mode: Drag over on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": Drag over:  ");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_DragOver(sender, e);
            }
            else
            {
                Um_LayoutGridObject_DragOver(sender, e);
            }
        }

        /// <summary>
        /// User mode: Do nothing.
        /// Configuration mode: Drag drop on LayoutGridObject.
        /// </summary>
        protected void LayoutGridObject_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": Drag drop:  ");
            if (this.ConfigMode)
            {
                Cm_LayoutGridObject_DragDrop(sender, e);
            }
            else
            {
                Um_LayoutGridObject_DragDrop(sender, e);
            }
        }
        #endregion

        #region event handler all mode
        /// <summary>
        /// User mode:
        ///     left and right mouse button: reroute the event to Um_Child_MouseDown.
        /// Config mode: 
        ///    left mouse button: reroute the event to Cm_Child_MouseDown.
        /// </summary>
        protected void Child_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse down:  ");
            // Events can still arrive from child controls while this control is being disposed.
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_MouseDown(sender, e);
            }
            else
            {
                Um_Child_MouseDown(sender, e);
            }
        }


        /// <summary>
        /// User mode:
        ///     left and right mouse button: reroute the event to Um_Child_MouseUp
        /// Config mode:
        ///     left mouse button: reroute the event to Cm_Child_MouseUp
        /// </summary>
        protected void Child_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse up:  ");
            // Bei Mouse-Up wird auf das letzte bearbeitete Layout verwiesen     
            this.LayoutGridObject_MouseUp(sender, e);
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_MouseUp(sender, e);
            }
            else
            {
                Um_Child_MouseUp(sender, e);
            }
        }

        /// <summary>
        /// User mode: 
        /// </summary>
        protected void Child_MouseEnter(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse enter:  ");
            // bei mouse-enter wird auf das letzte bearbeitete Layout verwiesen     
            this.LayoutGridObject_MouseEnter(sender, e);
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_MouseEnter(sender, e);
            }
            else
            {
                Um_Child_MouseEnter(sender, e);
            }
        }

        /// <summary>
        /// User mode: do nothing
        /// Config Mode: do nothing
        /// </summary>
        protected void Child_MouseLeave(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse leave:  ");
            // Bei mouse-down wird auf das letzte bearbeitete Layout verwiesen     
            this.LayoutGridObject_MouseLeave(sender, e);
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_MouseLeave(sender, e);
            }
            else
            {
                Um_Child_MouseLeave(sender, e);
            }
        }

        /// <summary>
        /// User mode:
        /// Config mode: reroute the event to Cm_Child_MouseMove.
        /// </summary>
        protected void Child_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_MouseMove(sender, e);
            }
            else
            {
                Um_Child_MouseMove(sender, e);
            }
        }

        /// <summary>
        /// User mode: Reroute the event to Um_Child_Click
        /// Config mode: Reroute the event to Cm_Child_Click
        /// </summary>
        protected void Child_Click(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse click:  ");
            // Bei click wird auf das letzte bearbeitete Layout verwiesen     
            this.LayoutGridObject_Click(sender, e);
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_Click(sender, e);
            }
            else
            {
                Um_Child_Click(sender, e);
            }
        }

        /// <summary>
        /// User mode: Reroute the event to Um_Child_DoubleClick.
        /// Config mode: Reroute the event to Cm_Child_DoubleClick.
        /// </summary>
        protected void Child_DoubleClick(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse doubleclick:  ");
            if (this.ConfigMode)
            {
                Cm_Child_DoubleClick(sender, e);
            }
            else
            {
                Um_Child_DoubleClick(sender, e);
            }
        }



        /// <summary>
        /// User mode: do nothing.
        /// Config mode: Reroute the event to Cm_Child_DragEnter.  
        /// </summary>
        protected void Child_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse click:  ");
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_DragEnter(sender, e);
            }
            else
            {
                Um_Child_DragEnter(sender, e);
            }
        }

        /// <summary>
        /// User mode: do nothing.
        /// Config mode: Reroute the event to Cm_Child_DragLeave.  
        /// </summary>
        protected void Child_DragLeave(object sender, System.EventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse click:  ");
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_DragLeave(sender, e);
            }
            else
            {
                Um_Child_DragLeave(sender, e);
            }
        }


        /// <summary>
        /// User mode: do nothing.
        /// Config mode: Reroute the event to Cm_Child_DragOver.  
        /// </summary>
        protected void Child_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse click:  ");
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_DragOver(sender, e);
            }
            else
            {
                Um_Child_DragOver(sender, e);
            }
        }

        /// <summary>
        /// User mode: do nothing.
        /// Config mode: Reroute the event to Cm_Child_DragDrop.  
        /// </summary>
        protected void Child_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": mouse click:  ");
            // the closed event is received, so stop it
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (this.ConfigMode)
            {
                Cm_Child_DragDrop(sender, e);
            }
            else
            {
                Um_Child_DragDrop(sender, e);
            }
        }

        #endregion

        #region essential methods user mode
        /// <summary>
        /// User mode: Mouse down on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseDown.
        /// </summary>
        protected void Um_LayoutGridObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mouse coordinates are relative to the sender. They are mapped through screen space
            // into this control's client space before being raised on the base control.
            Point pt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            pt = this.PointToClient(pt);
            base.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
        }


        /// <summary>
        /// User mode: Mouse up on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseUp.
        /// </summary>
        private void Um_LayoutGridObject_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point pt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            pt = this.PointToClient(pt);
            base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
        }


        /// <summary>
        /// User mode: Mouse enter on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseEnter.
        /// </summary>
        private void Um_LayoutGridObject_MouseEnter(object sender, System.EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// User mode: Mouse leave on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseEnter.
        /// </summary>
        private void Um_LayoutGridObject_MouseLeave(object sender, System.EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// User mode: Mouse down on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// </summary>
        private void Um_LayoutGridObject_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point pt = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
            pt = this.PointToClient(pt);
            base.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
        }

        /// <summary>
        /// User mode: Click on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// </summary>
        protected void Um_LayoutGridObject_Click(object sender, System.EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// User mode: Double click on LayoutGridObject (e.g. transparent window for displaying all elements)
        /// for rerouting the event to Child_MouseMove.
        /// </summary>
        protected void Um_LayoutGridObject_DoubleClick(object sender, System.EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        protected virtual void Um_LayoutGridObject_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            base.OnDragEnter(e);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        protected virtual void Um_LayoutGridObject_DragLeave(object sender, System.EventArgs e)
        {
            base.OnDragLeave(e);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        protected virtual void Um_LayoutGridObject_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            base.OnDragOver(e);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        protected virtual void Um_LayoutGridObject_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            base.OnDragDrop(e);
        }
        #endregion

        #region essential methods user mode
        /// <summary>
        /// Layout objekt wird in den Vordergrund geholt.
        /// </summary>
        protected virtual void Um_Child_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // ignore right mouse button clicks
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Sender can be either an icon or its label. Only a direct press on a layout icon
            // marks it pressed and stops; presses on layers, grids, cameras and video sources arm
            // a possible drag.
            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject)
                {
                    layoutObject.Capture = true;
                    if (layoutObject.Ent.Type == SolneDor.IVS.EntityType.Layout)
                    {
                        log.Debug(layoutObject.Ent.Name + ": mouse down");
                        layoutObject.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                        // bei mouseDown wird das Layout in den den Vordergrund holt   
                        layoutObject.Capture = true;
                        return;
                    }
                }
                if (sender == layoutObject || sender == layoutObject.layoutObjectLabel)
                {
                    if (layoutObject.Ent.Type == SolneDor.IVS.EntityType.GridLayer ||
                     CoreServiceProxies.CoreServiceHelper.IsSubType(SolneDor.IVS.EntityType.GridLayer, layoutObject.Ent) ||
                     layoutObject.Ent.Type == SolneDor.IVS.EntityType.CMR ||
                     CoreServiceProxies.CoreServiceHelper.IsSubType(SolneDor.IVS.EntityType.VideoSource, layoutObject.Ent))
                    {
                        // Arms Um_Child_MouseMove. The press point is kept in the sender's own
                        // coordinates, which are the same coordinates that the later move events
                        // use.
                        tryDragDrop = true;
                        possibleDragDropEntity = layoutObject.Ent;
                        mouseDownX = e.X;
                        mouseDownY = e.Y;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Calls Um_LayoutGridObject_MouseUp().
        /// </summary>
        private void Um_Child_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // freigabe des controls für die Layout Parent control um bei Layoutwechsel auf das selbe Layout auf das zuletzt bearbeitete Objekt zu kommen.
            this.Um_LayoutGridObject_MouseUp(sender, e);
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            // Releasing the left button cancels any drag that was armed but has not started.
            tryDragDrop = false; // Linke Mouse Taste wieder los gelassen
            possibleDragDropEntity = null;

            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject)
                {
                    layoutObject.Capture = false;
                    if (layoutObject.Ent.Type == SolneDor.IVS.EntityType.Layout)
                    {
                        log.Debug(layoutObject.Ent.Name + ": mouse up");
                        layoutObject.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        private void Um_Child_MouseEnter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Layout objekt wird in den Hintergrund gelegt.
        /// </summary>
        private void Um_Child_MouseLeave(object sender, System.EventArgs e)
        {
            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject || sender == layoutObject.layoutObjectLabel)
                {
                    if (layoutObject.Ent.Type == SolneDor.IVS.EntityType.Layout)
                    {
                        log.Debug(layoutObject.Ent.Name + ": mouse leave");
                        layoutObject.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// User mode: starts dragging the entity pressed before, once the mouse has moved.
        /// </summary>
        private void Um_Child_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!tryDragDrop)
                return; // Es wird nur dann gedraggt wenn Linkeübertäste gedrückt

            // Any movement at all away from the press point starts the drag; there is no pixel
            // threshold.
            if (e.X == mouseDownX && e.Y == mouseDownY)
                return; // Es ist sich im gegebenen Umkreis bewegt worden       

            // Only one drag attempt is made per press. A move after a failed or finished drag does
            // nothing until the next left mouse down.
            tryDragDrop = false;
            if (possibleDragDropEntity != null)
            {//Entity for Entry exits              
                log.Debug(this.Entity.Name + ": doDragDrop with " + possibleDragDropEntity.Name);
                SolneDor.IVS.Globals.DragDropObject dragDropObject = new SolneDor.IVS.Globals.DragDropObject();
                dragDropObject.EntityID = possibleDragDropEntity.ID;
                dragDropObject.EntityName = possibleDragDropEntity.Name;
                dragDropObject.EntityType = possibleDragDropEntity.Type;
                dragDropObject.DraggedObject = possibleDragDropEntity;

                // For Automated Dragdrop in Flyout on Layout Entities. This sets the Parent for other Entities.
                possibleDragDropEntity.Parent = Entity;
                createDragDropCursor(possibleDragDropEntity, null);

                // DoDragDrop blocks until the drop completes or is cancelled, so the cursor is
                // disposed only after the drag ends.
                this.DoDragDrop(dragDropObject, System.Windows.Forms.DragDropEffects.All);
                disposeDragDropCursor();
                possibleDragDropEntity = null;
            }

        }

        /// <summary>
        /// User mode: Reroute the event to Um_LayoutGridObject_Click.
        /// </summary>
        protected virtual void Um_Child_Click(object sender, System.EventArgs e)
        {
            this.Um_LayoutGridObject_Click(sender, e);
            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject || sender == layoutObject.layoutObjectLabel)
                {
                    // A click on a pressed layout icon does nothing beyond the forwarded click.
                    if (layoutObject.Ent.Type == EntityType.Layout && layoutObject.BorderStyle == BorderStyle.Fixed3D)
                    {
                        // bei click auf Layouts passiert nicht.
                        // es wird nur angezeigt welches Layout welches Layout auffruft.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// User mode: Reroute the event to Um_Child_DoubleClick.
        /// </summary>
        protected virtual void Um_Child_DoubleClick(object sender, System.EventArgs e)
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy mgr = this.getEntityMgrProxy();
            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject || sender == layoutObject.layoutObjectLabel)
                {
                    log.Debug(layoutObject.Ent.Name + ": doubleClick");
                    // Video sources and cameras request a flyout, with size -1,-1. Layers and
                    // grids request a temporary layer. Everything else, including layouts, falls
                    // through to the control's own double-click.
                    if (mgr.IsSubType(EntityType.VideoSource, layoutObject.Ent.Type) || layoutObject.Ent.Type == EntityType.CMR)
                    {
                        //"Videoquelle"
                        if (OnChildFlyOutReq != null)
                        {
                            OnChildFlyOutReq(this, new FlyoutEventArgs(layoutObject.Ent, new Size(-1, -1)));
                        }
                    }
                    else if (layoutObject.Ent.Type == EntityType.GridLayer || mgr.IsSubType(EntityType.GridLayer, layoutObject.Ent.Type))
                    {
                        if (OnTempLayerReq != null)
                        {
                            OnTempLayerReq(layoutObject.Ent.InstallationID, layoutObject.Ent.ID);
                        }
                    }
                    else if (layoutObject.Ent.Type == SolneDor.IVS.EntityType.Layout)
                    {
                        //"Layouts"
                        //Zeige angehängtes Layout nicht
                        Um_LayoutGridObject_DoubleClick(sender, e);
                    }
                    else
                    {
                        Um_LayoutGridObject_DoubleClick(sender, e);
                    }
                    return;
                }
            }
            // A double-click whose sender is not an icon or a label is forwarded to the control.
            Um_LayoutGridObject_DoubleClick(sender, e);
        }


        /// <summary>
        /// User mode: Do nothing.
        /// </summary>
        protected virtual void Um_Child_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// User mode: Do nothing.
        /// </summary>
        protected virtual void Um_Child_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// User mode: Do nothing.
        /// </summary>
        protected virtual void Um_Child_DragLeave(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// User mode: Do nothing.
        /// </summary>
        protected virtual void Um_Child_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }
        #endregion

        #region essential methiods config mode
        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_MouseEnter(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_MouseLeave(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_Click(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_DoubleClick(object sender, System.EventArgs e)
        {
        }



        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_LayoutGridObject_DragLeave(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_LayoutGridObject_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                DragDropObject dragDropObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (dragDropObject.DraggedObject != null && dragDropObject.DraggedObject is IEntity)
                {
                    IEntity ent = dragDropObject.DraggedObject as IEntity;
                    // The drag-over test also accepts subtypes of GRID, while the drop test lists
                    // GRID, GRIDLAYER and SUBLAYER explicitly.
                    if (CoreServiceProxies.CoreServiceHelper.IsSubType(EntityType.VideoSource, ent) ||
                        EntityType.Layout == ent.Type ||
                        CoreServiceProxies.CoreServiceHelper.IsSubType(EntityType.GridLayer, ent) ||
                        EntityType.GridLayer == ent.Type ||
                        (long)EntityType.Button == (long)ent.Type ||
                        (long)EntityType.ZoomButton == (long)ent.Type ||
                        EntityType.CMR == ent.Type ||
                        (long)EntityType.VideoOutputIconLabel == (long)ent.Type)
                    {

                        if (ent is VideoSourceEntity)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(VideoSourceEntity).FullName);
                        }
                        else if (ent is SolneDor.IVS.Globals.Button)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(SolneDor.IVS.Globals.Button).FullName);
                        }
                        else if (ent is LayoutEntity)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(LayoutEntity).FullName);
                        }
                        else if (ent is GridLayerEntity)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(GridLayerEntity).FullName);
                        }
                        else if (ent is SPSInputOff)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(SPSInputOff).FullName);
                        }
                        else if (ent is DigitalInputLow)
                        {
                            log.Debug(this.Entity.Name + ": Drag over:  " + typeof(DigitalInputLow).FullName);
                        }

                        // Drops show the move effect only in config mode; otherwise the effect is
                        // None.
                        if (this.ConfigMode)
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
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_LayoutGridObject_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            log.Debug(this.Entity.Name + ": DragDrop " + e.X + "  " + e.Y);
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
            {
                DragDropObject dragDropObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);
                if (dragDropObject.DraggedObject != null && dragDropObject.DraggedObject is IEntity)
                {
                    IEntity ent = dragDropObject.DraggedObject as IEntity;
                    if (CoreServiceProxies.CoreServiceHelper.IsSubType(EntityType.VideoSource, ent) ||
                        (EntityType.Layout == ent.Type) ||
                        (EntityType.GridLayer == ent.Type) ||
                        ((long)EntityType.GridLayer == (long)ent.Type) ||
                        ((long)EntityType.SubLayer == (long)ent.Type) ||
                        (EntityType.GridLayer == ent.Type) ||
                        ((long)EntityType.Button == (long)ent.Type) ||
                        ((long)EntityType.ZoomButton == (long)ent.Type) ||
                        (EntityType.CMR == ent.Type) ||
                        ((long)EntityType.VideoOutputIconLabel == (long)ent.Type))
                    {

                        // Drag event coordinates are in screen space and are converted to
                        // picture-relative coordinates here.
                        Point pos = this.cyreRix.PointToClient(new Point(e.X, e.Y));
                        // With a zero width or height the division would give infinity or NaN, so
                        // the position falls back to 0.
                        bool hasClientArea = this.cyreRix.ClientSize.Width != 0 && this.cyreRix.ClientSize.Height != 0;
                        float actXPos = hasClientArea ? ((((float)pos.X) / ((float)(this.cyreRix.ClientSize.Width))) * 100) : 0;
                        float actYPos = hasClientArea ? ((((float)pos.Y) / ((float)(this.cyreRix.ClientSize.Height))) * 100) : 0;

                        // Position is stored as a percentage of the picture's client area, so
                        // icons keep their relative place when the control is resized. For
                        // example, a drop at x = 200 in an 800 px wide picture gives 25. The
                        // initial size is 5 and the rotation is 0.
                        SolneDor.IVS.Globals.LayoutElement layoutElement = new SolneDor.IVS.Globals.LayoutElement(ent.ID, actXPos, actYPos, 5, 0f);
                        SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;
                        // The element is appended to the entity before AddLayoutObject appends the
                        // object, so both lists grow at the same index.
                        layoutEntity.LayoutElements.Add(layoutElement);
                        AddLayoutObject(layoutElement);
                        ResizeLayoutImage();

                        if (OnGridObjectChanged != null)
                        {
                            OnGridObjectChanged(this, System.EventArgs.Empty);
                        }

                        // Assumes the new object is now the last entry in layoutObjects, which
                        // holds only if AddLayoutObject succeeded.
                        LayoutObject lastLayoutObject = (LayoutObject)layoutObjects[layoutObjects.Count - 1];
                        selectLayoutObject(lastLayoutObject);
                    }
                }
            }
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.MouseButtons btn = e.Button;
            if (btn != MouseButtons.Left)
            {
                return;
            }
            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                if (sender == layoutObject || sender == layoutObject.layoutObjectLabel)
                {
                    log.Debug(layoutObject.Ent.Name + ": mouse down");
                    oldCursor = System.Windows.Forms.Cursor.Current;
                    oldX = e.X;
                    oldY = e.Y;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;
                    capturedLayoutObject = layoutObject;
                    capturedLayoutObject.Capture = true;
                    selectLayoutObject(capturedLayoutObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Select a Layout Object
        /// </summary>
        /// <param name="layoutObject">Layout Object to be selected.</param>
        protected void selectLayoutObject(LayoutObject layoutObject)
        {
            // Reselecting the selected object does nothing and raises no event. Otherwise the
            // previous border is cleared, and the new icon and its label are brought to the front
            // with a single border.
            if (selectedLayoutObject != null)
            {
                if (selectedLayoutObject != layoutObject)
                {
                    selectedLayoutObject.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    selectedLayoutObject = layoutObject;
                    selectedLayoutObject.layoutObjectLabel.BringToFront();
                    selectedLayoutObject.BringToFront();
                    selectedLayoutObject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    if (OnLayoutObjectChanged != null)
                    {
                        SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
                        OnLayoutObjectChanged(this, new LayoutObjectChangedEventArgs(selectedLayoutObject.layoutObjectLabel.Text, layoutElement.Size, layoutElement.RotationAngle, layoutElement.Mirrored, layoutElement.ShowLabelAlways));
                    }
                }
            }
            else
            {
                selectedLayoutObject = layoutObject;
                selectedLayoutObject.layoutObjectLabel.BringToFront();
                selectedLayoutObject.BringToFront();
                selectedLayoutObject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                if (OnLayoutObjectChanged != null)
                {
                    SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
                    OnLayoutObjectChanged(this, new LayoutObjectChangedEventArgs(selectedLayoutObject.layoutObjectLabel.Text, layoutElement.Size, layoutElement.RotationAngle, layoutElement.Mirrored, layoutElement.ShowLabelAlways));
                }
            }
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (capturedLayoutObject == null)
                    {
                        break;
                    }
                    log.Debug(capturedLayoutObject.Ent.Name + ": mouse up");
                    SolneDor.IVS.Globals.LayoutElement element = getLayoutElement(capturedLayoutObject);
                    if (element != null)
                    {
                        // The icon's top-left corner, not the mouse point, is converted back to
                        // percentages. This is the inverse of the mapping in resizeLayoutObject.
                        Point point = capturedLayoutObject.Location;
                        bool hasClientArea = this.cyreRix.ClientSize.Width != 0 && this.cyreRix.ClientSize.Height != 0;
                        float actXPos = hasClientArea ? ((((float)point.X) / ((float)(this.cyreRix.ClientSize.Width))) * 100) : 0;
                        float actYPos = hasClientArea ? ((((float)point.Y) / ((float)(this.cyreRix.ClientSize.Height))) * 100) : 0;

                        // The change event is raised here only if the stored position actually
                        // moved. The unconditional notification below raises it again in any case.
                        if (actXPos != element.X || actYPos != element.Y)
                        {
                            element.X = actXPos;
                            element.Y = actYPos;
                            if (OnGridObjectChanged != null)
                            {
                                OnGridObjectChanged(this, System.EventArgs.Empty);
                            }
                        }
                    }
                    if (OnGridObjectChanged != null)
                    {
                        OnGridObjectChanged(this, System.EventArgs.Empty);
                    }

                    // Restores the cursor saved in Cm_Child_MouseDown and releases the mouse
                    // capture taken there.
                    System.Windows.Forms.Cursor.Current = oldCursor;
                    capturedLayoutObject.Capture = false;
                    capturedLayoutObject = null;
                    break;
                case MouseButtons.Right:
                    break;
            }
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (capturedLayoutObject == null)
            {
                return;
            }

            // Moves are applied only for the captured icon, so a move event from its label or from
            // another icon cannot shift it.
            if (sender != capturedLayoutObject)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // Each axis is clamped to the parent's client area, so an icon can never be
                // dragged past the left/top edge (0) or the right/bottom edge. oldX and oldY stay
                // fixed at the press point; because the icon moves with the mouse, e.X - oldX is
                // the offset from the grab point.
                if (capturedLayoutObject.Left + e.X - oldX < 0)
                {
                    capturedLayoutObject.Left = 0;
                }
                else if (capturedLayoutObject.Left + capturedLayoutObject.Width + e.X - oldX > capturedLayoutObject.Parent.ClientSize.Width)
                {
                    capturedLayoutObject.Left = capturedLayoutObject.Parent.ClientSize.Width - capturedLayoutObject.Width;
                }
                else
                {
                    capturedLayoutObject.Left += e.X - oldX;
                }

                if (capturedLayoutObject.Top + e.Y - oldY < 0)
                {
                    capturedLayoutObject.Top = 0;
                }
                else if (capturedLayoutObject.Top + capturedLayoutObject.Height + e.Y - oldY > capturedLayoutObject.Parent.ClientSize.Height)
                {
                    capturedLayoutObject.Top = capturedLayoutObject.Parent.ClientSize.Height - capturedLayoutObject.Height;
                }
                else
                {
                    capturedLayoutObject.Top += e.Y - oldY;
                }
                // The label follows the icon on every move step.
                this.resizeLayoutLabelObject(capturedLayoutObject);

                // if moved out of picture box, mouse up the layout object
                if (capturedLayoutObject.Left + e.X > capturedLayoutObject.Parent.ClientSize.Width ||
                    capturedLayoutObject.Top + e.Y > capturedLayoutObject.Parent.ClientSize.Height ||
                    e.X < 0 && capturedLayoutObject.Left == 0 ||
                    e.Y < 0 && capturedLayoutObject.Top == 0)
                {
                    // Dragging past the picture's bounds ends the move as if the button had been
                    // released, storing the clamped position.
                    this.Cm_Child_MouseUp(sender, e);
                }
            }
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_MouseEnter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_MouseLeave(object sender, System.EventArgs e)
        {
        }



        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_Click(object sender, System.EventArgs e)
        {
            this.Cm_LayoutGridObject_Click(sender, e);
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        private void Cm_Child_DoubleClick(object sender, System.EventArgs e)
        {
            this.Cm_LayoutGridObject_DoubleClick(sender, e);
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_Child_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_Child_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_Child_DragLeave(object sender, System.EventArgs e)
        {
        }


        /// <summary>
        /// LayoutView is Master of his LayoutObjects
        /// </summary>
        protected virtual void Cm_Child_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }
        #endregion
        #region private methods
        /// <summary>
        /// Add layoutObject on layout image.
        /// </summary>
        /// <param name="layoutElement">The layout element containing the layout object.</param>
        /// <returns>Status of the added layout object.</returns>
        /// <remarks>verwendung in [Init(), public virtual Error AddLayoutObject(LayoutElement layoutElement)]</remarks>
        protected virtual Error AddLayoutObject(SolneDor.IVS.Globals.LayoutElement layoutElement)
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy mgr = this.getEntityMgrProxy();
            IEntity layoutObjectEnt = null;
            // An element with ID 0 gets no entity lookup, and LayoutObject.GetInstance receives
            // null.
            if (layoutElement.ID != 0)
            {
                Error err = mgr.GetEntityByID(layoutElement.ID, out layoutObjectEnt);
                if (err != Error.OK)
                {
                    layoutObjectEnt = null;
                    log.Info(Entity.Name + ": LayoutElement with ID: " + layoutElement.ID + " not found!");
                    return err;
                }
            }
            else
            {
                layoutObjectEnt = null;
            }

            // A null result means the entity's type has no icon, and the element is reported as
            // bad to Init.
            LayoutObject layoutObject = LayoutObject.GetInstance(layoutObjectEnt, layoutElement.RotationAngle, layoutElement.Mirrored, layoutElement.ShowLabelAlways);
            if (layoutObject == null)
            {
                // unknown layout object type
                return new Error(ErrorCode.ClientIllegalArgument);
            }
            // The label is a separate sibling control in the picture, not a child of the icon, so
            // it is added and removed on its own.
            this.cyreRix.AddControl(layoutObject);
            this.cyreRix.AddControl(layoutObject.layoutObjectLabel);

            this.layoutObjects.Add(layoutObject);

            bool isLicensed = ((LayoutObject)layoutObject).IsLicensed;
            // In archive mode, layouts, SPS, outputs and buttons are treated as unlicensed, so
            // they are hidden and receive no mouse handlers.
            if (this.IsArchiveMode)
            {
                switch (layoutObjectEnt.Type)
                {
                    case SolneDor.IVS.EntityType.Layout:
                    case SolneDor.IVS.EntityType.SPS:
                    case SolneDor.IVS.EntityType.VideoOutputIconLabel:
                    case SolneDor.IVS.EntityType.ActionSPS:
                    case SolneDor.IVS.EntityType.Button:
                        {
                            isLicensed = false;
                        }
                        break;
                }
            }

            if (!this.ConfigMode && !this.IsArchiveMode)
            {
                // In user mode, ICONLABELVIDEOSOURCE icons get no handlers and start hidden.
                // checkAuthData hides them again on every rights change.
                if (layoutObjectEnt.Type == SolneDor.IVS.EntityType.IconLabelVideoSource)
                {
                    isLicensed = false;
                }
            }

            // Only licensed icons are wired to the Child_* handlers. Unlicensed ones stay hidden,
            // disabled and inert, but they still occupy an index in layoutObjects.
            if (isLicensed)
            {
                ((LayoutObject)layoutObject).Enabled = true;
                ((LayoutObject)layoutObject).MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
                ((LayoutObject)layoutObject).MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
                ((LayoutObject)layoutObject).MouseEnter += new System.EventHandler(this.Child_MouseEnter);
                ((LayoutObject)layoutObject).MouseLeave += new System.EventHandler(this.Child_MouseLeave);
                ((LayoutObject)layoutObject).MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
                ((LayoutObject)layoutObject).Click += new System.EventHandler(this.Child_Click);
                ((LayoutObject)layoutObject).DoubleClick += new System.EventHandler(this.Child_DoubleClick);
                ((LayoutObject)layoutObject).layoutObjectLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Child_MouseDown);
                ((LayoutObject)layoutObject).layoutObjectLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Child_MouseUp);
                ((LayoutObject)layoutObject).layoutObjectLabel.MouseEnter += new System.EventHandler(this.Child_MouseEnter);
                ((LayoutObject)layoutObject).layoutObjectLabel.MouseLeave += new System.EventHandler(this.Child_MouseLeave);
                ((LayoutObject)layoutObject).layoutObjectLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Child_MouseMove);
                ((LayoutObject)layoutObject).layoutObjectLabel.Click += new System.EventHandler(this.Child_Click);
                ((LayoutObject)layoutObject).layoutObjectLabel.DoubleClick += new System.EventHandler(this.Child_DoubleClick);

                // The delete menu is attached only in config mode, so user mode has no way to
                // remove icons.
                if (this.ConfigMode)
                {
                    ((LayoutObject)layoutObject).ContextMenuStrip = contextMenu;
                }
            }
            else
            {
                ((LayoutObject)layoutObject).Enabled = false;
                ((LayoutObject)layoutObject).Visible = false;
            }
            return Error.OK;
        }

        /// <summary>
        /// Call resizeLayoutImage if size changed.
        /// </summary>
        private void LayoutGridObject_SizeChanged(object sender, System.EventArgs e)
        {
            ResizeLayoutImage();
        }

        /// <summary>
        /// Called to renew the auth matrix.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="authEvent">not used.</param>
        private void onAuthDataChanged(object sender, SolneDor.IVS.CoreServiceProxies.AuthDataChangedEventArgs authEvent)
        {
            checkAuthData();
        }

        /// <summary>
        /// Check actual auth matrix and switch visible state of layout elements (child controls)
        /// according to user rights.
        /// </summary>
        private void checkAuthData()
        {
            SolneDor.IVS.CoreServiceProxies.IEntityMgrProxy entMgr = this.getEntityMgrProxy();
            SolneDor.IVS.CoreServiceProxies.IAuthMgrProxy SrvAuth = SolneDor.IVS.CoreServiceProxies.CoreServiceHelper.GetIAuthMgrProxy(this.ent.InstallationID);

            if (layoutObjects != null)
            {
                // Visibility is recomputed from scratch on every auth change. Each type needs its
                // own right: live or record for video and cameras (record in archive mode),
                // navigate for layouts, layer change for layers, and grid change for grids. Types
                // not listed keep their current visibility.
                foreach (LayoutObject layoutObject in layoutObjects)
                {
                    // 1. Videoquelle?
                    if (entMgr.IsSubType(SolneDor.IVS.EntityType.VideoSource, layoutObject.Ent.Type))
                    {
                        // Check if it is a ICONLABELVIDEOSOURCE label => must not be visible in prodution mode
                        if (layoutObject.Ent.Type == EntityType.IconLabelVideoSource && !ConfigMode && !IsArchiveMode)
                        {
                            // ICONLABELVIDEOSOURCE label => must not be visible in prodution mode
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                            continue;
                        }

                        RightType neededRight;
                        if (!this.IsArchiveMode)
                        {
                            neededRight = SolneDor.IVS.RightType.CameraLive;
                        }
                        else
                        {
                            neededRight = SolneDor.IVS.RightType.CameraRecorded;
                        }

                        // test the ID if it is present in the Auth matrix
                        if (SrvAuth.HasRight(layoutObject.Ent.ID, neededRight))
                        {
                            layoutObject.Visible = true;

                            // With ShowLabelAlways off, the label starts hidden here.
                            if (layoutObject.ShowLabelAlways)
                            {
                                layoutObject.layoutObjectLabel.Visible = true;
                            }
                            else
                            {
                                layoutObject.layoutObjectLabel.Visible = false;
                            }
                        }
                        else
                        {
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                        }
                    }
                    // 2. Layout
                    else if (layoutObject.Ent.Type == EntityType.Layout)
                    {
                        if (SrvAuth.HasRight(layoutObject.Ent.ID, RightType.LayerUse))
                        {
                            // A layout icon needs both the navigate right and a license.
                            if (layoutObject.IsLicensed)
                            {
                                layoutObject.Visible = true;

                                if (layoutObject.ShowLabelAlways)
                                {
                                    layoutObject.layoutObjectLabel.Visible = true;
                                }
                                else
                                {
                                    layoutObject.layoutObjectLabel.Visible = false;
                                }
                            }
                            else
                            {
                                layoutObject.Visible = false;
                                layoutObject.layoutObjectLabel.Visible = false;
                            }
                        }
                        else
                        {
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                        }
                    }

                    // 3. Layer
                    else if (layoutObject.Ent.Type == EntityType.GridLayer)
                    {
                        if (SrvAuth.HasRight(layoutObject.Ent.ID, RightType.LayerUse))
                        {
                            layoutObject.Visible = true;

                            if (layoutObject.ShowLabelAlways)
                            {
                                layoutObject.layoutObjectLabel.Visible = true;
                            }
                            else
                            {
                                layoutObject.layoutObjectLabel.Visible = false;
                            }
                        }
                        else
                        {
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                        }
                    }
                    // 4. Grid
                    else if (CoreServiceProxies.CoreServiceHelper.IsSubType(SolneDor.IVS.EntityType.GridLayer, layoutObject.Ent))
                    {
                        // test the ID if it is present in the Auth matrix
                        if (SrvAuth.HasRight(layoutObject.Ent.ID, RightType.LayerUse))
                        {
                            layoutObject.Visible = true;

                            if (layoutObject.ShowLabelAlways)
                            {
                                layoutObject.layoutObjectLabel.Visible = true;
                            }
                            else
                            {
                                layoutObject.layoutObjectLabel.Visible = false;
                            }
                        }
                        else
                        {
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                        }
                    }
                    // 5. Camera
                    else if (layoutObject.Ent.Type == EntityType.CMR)
                    {
                        RightType neededRight;
                        if (!this.IsArchiveMode)
                        {
                            neededRight = SolneDor.IVS.RightType.CameraLive;
                        }
                        else
                        {
                            neededRight = SolneDor.IVS.RightType.CameraRecorded;
                        }

                        // test the ID if it is present in the Auth matrix
                        if (SrvAuth.HasRight(layoutObject.Ent.ID, neededRight))
                        {
                            layoutObject.Visible = true;

                            if (layoutObject.ShowLabelAlways)
                            {
                                layoutObject.layoutObjectLabel.Visible = true;
                            }
                            else
                            {
                                layoutObject.layoutObjectLabel.Visible = false;
                            }
                        }
                        else
                        {
                            layoutObject.Visible = false;
                            layoutObject.layoutObjectLabel.Visible = false;
                        }
                    }
                }
            }

            // Without the maps licence the whole control is hidden, whatever rights the user
            // holds.
            if (!entMgr.LicenseManager.EnableMaps)
            {
                this.Visible = false;
            }
        }
        #endregion Private Methods

        #region  Layout functions

        protected void ResizeLayoutImage()
        {
            if (!preserveAspectRatio)
            {
                ResizeLayoutImageStretch();
            }
            else
            {
                ResizeLayoutImagePreserveRatio();
            }

            // The title bar is placed directly under the picture, so it must be repositioned after
            // the picture's size and location change.
            titlebar.SuspendLayout();
            titlebar.Location = new Point(this.cyreRix.Location.X, this.cyreRix.Location.Y + this.cyreRix.Height);
            titlebar.Size = new Size(this.cyreRix.Width, TitlebarHeight);
            titlebar.ResumeLayout();

            SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;
            for (int i = 0; i < this.layoutObjects.Count; i++)
            {
                resizeLayoutObject((LayoutObject)this.layoutObjects[i]);
            }
        }

        /// <summary>
        /// Get a layout element for LayoutObject.
        /// </summary>
        /// <param name="layoutObject">The layout object.</param>
        /// <returns>The layout element.</returns>
        protected SolneDor.IVS.Globals.LayoutElement getLayoutElement(LayoutObject layoutObject)
        {
            SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;
            // The layout object is located by reference. Its position in layoutObjects is then
            // reused as the index into the entity's element list.
            for (int i = 0; i < this.layoutObjects.Count; i++)
            {
                if (layoutObject == (LayoutObject)this.layoutObjects[i])
                {
                    // This index lookup holds only while layoutObjects and LayoutElements stay
                    // parallel, with the object at position i built from the element at position
                    // i. Init, the drop handler and miDelete_Click all add and remove in step to
                    // keep that rule.
                    return (SolneDor.IVS.Globals.LayoutElement)layoutEntity.LayoutElements[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Get index for LayoutObject at point pt.
        /// </summary>
        private int getObjectAtPt(Point pt)
        {
            // Returns the first match in list order. Where icons overlap, the earliest added wins,
            // whatever order they are drawn in on screen. Returns -1 when nothing is hit.
            for (int i = 0; i < this.layoutObjects.Count; i++)
            {
                LayoutObject layoutObject = (LayoutObject)this.layoutObjects[i];
                if (pt.X >= layoutObject.Location.X)
                {
                    if (pt.X <= layoutObject.Location.X + layoutObject.Width)
                    {
                        if (pt.Y >= layoutObject.Location.Y)
                        {
                            if (pt.Y <= layoutObject.Location.Y + layoutObject.Height)
                            {
                                return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Resize a layout object.
        /// </summary>
        /// <param name="layoutObject">to be resized</param>
        protected virtual void resizeLayoutObject(LayoutObject layoutObject)
        {
            int newXPos;
            int newYPos;
            int newWidth;
            int newHeight;

            SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(layoutObject);

            // Converts the stored percentages back to pixels. For example, X = 25 on a 800 px
            // picture gives 200.
            newXPos = (int)(layoutElement.X * this.cyreRix.Width / 100);
            newYPos = (int)(layoutElement.Y * this.cyreRix.Height / 100);

            // Both width and height are derived from the picture width, so icons stay square
            // whatever the image's aspect ratio. For example, Size 5 on a 400 px picture gives 20
            // x 20.
            newWidth = (int)(layoutElement.Size * this.cyreRix.Width / 100);
            newHeight = (int)(layoutElement.Size * this.cyreRix.Width / 100);

            // -> minimum: size of LayoutObject = 18x18 pixel
            newWidth = Math.Max(newWidth, 18);
            // Because of the 18 px floor, a small picture never shrinks an icon below a clickable
            // size. Size 5 on a 300 px picture gives 15, which is raised to 18.
            newHeight = Math.Max(newHeight, 18);

            layoutObject.SuspendLayout();
            layoutObject.Location = new Point(newXPos, newYPos);
            layoutObject.Size = new Size(newWidth, newHeight);
            layoutObject.ResumeLayout();
            resizeLayoutLabelObject(layoutObject);
        }

        /// <summary>
        /// Resize the Text Label for a layout object.
        /// </summary>
        /// <param name="layoutObject">to be resized</param>
        protected virtual void resizeLayoutLabelObject(LayoutObject layoutObject)
        {
            int newXPos;
            int newYPos;

            // Resize label font size
            float newLabelFontSize = (this.Width / LabelScaleFactor);
            if (newLabelFontSize < this.MinLabelSize)
            {
                newLabelFontSize = this.MinLabelSize;
            }

            if (newLabelFontSize > this.MaxLabelSize)
            {
                newLabelFontSize = this.MaxLabelSize;
            }
            // A new Font object is assigned on every resize and every move step.
            layoutObject.layoutObjectLabel.Font = new Font(layoutObject.layoutObjectLabel.Font.FontFamily, newLabelFontSize);

            // Label center X on LayoutObject
            newXPos = layoutObject.Left + ((layoutObject.Width - layoutObject.layoutObjectLabel.Width) / 2);
            // If label right edge out of picture box, set new X position
            if (newXPos + layoutObject.layoutObjectLabel.Width > this.cyreRix.ClientSize.Width)
            {
                newXPos = this.cyreRix.ClientSize.Width - layoutObject.layoutObjectLabel.Width;
            }
            // If newX position out of picture box, set new X position
            if (newXPos < 0)
            {
                newXPos = 0;
            }

            // Center label Y below LayoutObject
            newYPos = layoutObject.Top + layoutObject.Height;
            // If newY position out of picture box, set new Y position
            if (newYPos + layoutObject.layoutObjectLabel.Height > this.cyreRix.ClientSize.Height)
            {
                // The label is placed above the icon if there is no room below.
                newYPos = layoutObject.Top - layoutObject.layoutObjectLabel.Height;
            }
            // If newY position out of picture box, set new Y position
            if (newYPos < 0)
            {
                // If there is no room above either, the label goes back below the icon, so a label
                // never gets a negative Y.
                newYPos = layoutObject.Top + layoutObject.Height;
            }

            layoutObject.layoutObjectLabel.Location = new Point(newXPos, newYPos);
        }

        /// <summary>
        /// Resize the picture so that it fills the complete control area.
        /// </summary>
        private void ResizeLayoutImageStretch()
        {
            this.cyreRix.Location = new Point(0, 0);
            this.cyreRix.Size = new Size(this.Contents.ClientSize.Width, this.Contents.ClientSize.Height - TitlebarHeight);
        }
        /// <summary>
        /// Resize the picture preserving the ratio, so that picture and control have the same size.
        /// </summary>
        private void ResizeLayoutImagePreserveRatio()
        {
            // Returns without resizing when the area under the title bar or the image has no
            // extent, which avoids dividing by zero or a negative height.
            if (this.Contents.ClientSize.Height - TitlebarHeight <= 0)
            {
                return;
            }
            if (this.Contents.ClientSize.Width <= 0)
            {
                return;
            }

            if (this.cyreRix.ImageHeight <= 0.0f)
            {
                return;
            }

            if (this.cyreRix.ImageWidth <= 0.0f)
            {
                return;
            }

            // Example: a 400x300 image (ratio 1.33) in a 600x417 content area, which is 600x400
            // under the title bar (ratio 1.5). The image ratio is not greater, so the else branch
            // fits the height: width = 400 * 1.33 = 533, x = (600 - 533 - 1) / 2 = 33.
            double aspectRatioImage = (double)this.cyreRix.ImageWidth / (double)this.cyreRix.ImageHeight;
            double aspectRatioControl = (double)this.Contents.Width / (double)(this.Contents.Height - TitlebarHeight);

            if (aspectRatioImage > aspectRatioControl)
            {
                // In this branch the image is wider than the area, so the width is filled and the
                // picture is centred vertically above the title bar.
                this.cyreRix.Size = new Size(this.Contents.ClientSize.Width, (int)(this.Contents.ClientSize.Width / aspectRatioImage));
                this.cyreRix.Location = new Point(0, ((this.Contents.ClientSize.Height - (TitlebarHeight + this.cyreRix.Height)) - 1) / 2);
            }
            else
            {
                this.cyreRix.Size = new Size((int)((this.Contents.ClientSize.Height - TitlebarHeight) * aspectRatioImage), this.Contents.ClientSize.Height - TitlebarHeight);
                this.cyreRix.Location = new Point(((this.Contents.ClientSize.Width - this.cyreRix.Width) - 1) / 2, 0);
            }
        }
        #endregion Layout functions

        #region public and protected properties
        /// <summary>
        /// Mark cameras for alarm (displayed with shortcut name), if the corresponding cameras are hit.
        /// </summary>
        /// <param name="installationID">installationID of the cameras.</param>
        /// <param name="alarmCameraIDs">enumeration of camera IDs.</param>
        public override void SetAlarm(Guid installationID, System.Collections.Generic.IEnumerable<long> alarmCameraIDs)
        {
            base.SetAlarm(installationID, alarmCameraIDs);

            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                layoutObject.SetAlarm(installationID, alarmCameraIDs);
            }
        }

        /// <summary>
        /// Reset alarm state for cameras.
        /// </summary>
        public override void EndAlarm()
        {
            base.EndAlarm();

            foreach (LayoutObject layoutObject in this.layoutObjects)
            {
                layoutObject.EndAlarm();
            }
        }
        #endregion

        #region Context Menu
        /// <summary>
        /// Mouse position when context menu was last popped up.
        /// </summary>
        private System.Drawing.Point popupPoint;

        /// <summary>
        /// Handler for context menu open events.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="args">not used.</param>
        private void onContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
        {
            // Stored in screen coordinates and converted to picture coordinates only when Delete
            // is chosen.
            popupPoint = MousePosition;
            ToolStripMenuItem miDelete = new ToolStripMenuItem(Constants.GetString("LayoutGridObject.Delete"));
            miDelete.Click += new EventHandler(miDelete_Click);
            ToolStripMenuItem miCancel = new ToolStripMenuItem(Constants.GetString("LayoutGridObject.Cancel"));

            // The menu items are rebuilt on every opening, so a Delete handler is never attached
            // twice to the same item.
            this.contextMenu.Items.Clear();
            this.contextMenu.Items.AddRange(new ToolStripItem[] { miDelete, miCancel });
        }

        /// <summary>
        /// Handler for delete layout element context menu event.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">not used.</param>
        private void miDelete_Click(object sender, EventArgs e)
        {
            SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)Entity;
            int index;
            Point point = this.cyreRix.PointToClient(popupPoint);

            // The hit test uses the point where the menu opened rather than the current mouse
            // position. The cursor has moved to the menu item by the time Delete is clicked.
            index = getObjectAtPt(point);

            if (index < 0)
            {
                return;
            }

            // get object to delete
            LayoutObject layoutObject = (LayoutObject)this.layoutObjects[index];

            // remove element from picture box
            this.cyreRix.RemoveControl(layoutObject.layoutObjectLabel);
            this.cyreRix.RemoveControl(layoutObject);

            // remove element from lists
            this.layoutObjects.RemoveAt(index);
            layoutEntity.LayoutElements.RemoveAt(index);

            // notify listeners
            if (OnGridObjectChanged != null)
            {
                OnGridObjectChanged(this, System.EventArgs.Empty);
            }
            if (layoutObject == selectedLayoutObject)
            {
                selectedLayoutObject = null;
                if (OnLayoutObjectChanged != null)
                {
                    // Selection is cleared, and listeners are sent default values: empty text,
                    // size 5 (matching a freshly dropped element), angle 0 and no flags.
                    OnLayoutObjectChanged(this, new LayoutObjectChangedEventArgs("", 5, 0, false, false));
                }
            }
        }

        /// <summary>
        /// Handler for cancel layout element context menu event.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">not used.</param>
        private void miCancel_Click(object sender, System.EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// true: 
        ///      config mode
        /// false: 
        ///      url mode
        /// Drag and drop is not allowed in url mode.
        /// </summary>
        public bool ConfigMode
        {
            get
            {
                return configMode;
            }
            set
            {
                // Set Drag and Drop property
                configMode = value;
                // Drops are accepted only in config mode. Drag handlers stay attached, but with
                // AllowDrop off, Windows raises no drag events for the picture.
                if (configMode)
                {
                    this.cyreRix.AllowDrop = true;
                }
                else
                {
                    this.cyreRix.AllowDrop = false;
                }
            }
        }

        /// <summary>
        /// Preferred width of the layout object.
        /// </summary>
        public override int PreferredWidth
        {
            get
            {
                // Width to grid size
                int w = base.PreferredWidth;
                // Returns -1 when there is no picture to measure.
                if (cyreRix == null)
                {
                    return -1;
                }
                // Add border
                w += this.cyreRix.Width - this.cyreRix.ClientSize.Width;
                // Add width of picture
                return (int)this.cyreRix.ImageWidth + w;
            }
        }

        /// <summary>
        /// Preferred height of the layout object.
        /// </summary>
        public override int PreferredHeight
        {
            get
            {
                // Height to grid size
                int h = base.PreferredHeight;
                // Add title bar
                h += this.titlebar.Height;

                if (cyreRix == null)
                {
                    return -1;
                }

                // Add border
                h += this.cyreRix.Height - this.cyreRix.ClientSize.Height;
                // Add height of picture
                return (int)this.cyreRix.ImageHeight + h;
            }
        }

        /// <summary>
        /// Get/Set background image of the layout.
        /// </summary>
        public Image BackgroundBitmap
        {
            get
            {
                return this.cyreRix.GetImage();
            }
            set
            {
                SolneDor.IVS.Globals.LayoutEntity layoutEntity = (SolneDor.IVS.Globals.LayoutEntity)this.Entity;
                this.cyreRix.SetImageData(new NewImageEventArgs(value, 0, FRAME_TYPE.BITMAP, Error.OK));
                this.ResizeLayoutImage();

                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                this.cyreRix.Save(memoryStream);
                layoutEntity.ImageData = new byte[memoryStream.Length];
                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so only the first Length bytes are copied into ImageData.
                Array.Copy(memoryStream.GetBuffer(), 0, layoutEntity.ImageData, 0, memoryStream.Length);
                memoryStream.Close();
            }
        }

        /// <summary>
        /// Set size for the selected layout element.
        /// </summary>
        public virtual bool SelectedElementNewSize(float newSize)
        {
            if (selectedLayoutObject == null)
            {
                return false;
            }
            SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
            // Size is in percent of picture width, as used by resizeLayoutObject.
            layoutElement.Size = newSize;
            this.resizeLayoutObject(selectedLayoutObject);
            return true;
        }

        /// <summary>
        /// Set rotation angle for the selected layout element.
        /// </summary>
        public bool SelectedElementNewRotationAngle(float newRotationAngle)
        {
            if (selectedLayoutObject == null)
            {
                return false;
            }
            SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
            layoutElement.RotationAngle = newRotationAngle;
            selectedLayoutObject.RotationAngle = newRotationAngle;
            return true;
        }

        /// <summary>
        /// Set mirroring for the selected layout element.
        /// </summary>
        public bool SelectedElementNewMirrored(bool mirrored)
        {
            if (selectedLayoutObject == null)
            {
                return false;
            }
            SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
            layoutElement.Mirrored = mirrored;
            selectedLayoutObject.Mirrored = mirrored;
            return true;
        }

        /// <summary>
        /// Set label visibility for the selected layout element.
        /// </summary>
        public bool SelectedElementNewShowLabelAlways(bool showLabelAlways)
        {
            if (selectedLayoutObject == null)
            {
                return false;
            }
            SolneDor.IVS.Globals.LayoutElement layoutElement = getLayoutElement(selectedLayoutObject);
            layoutElement.ShowLabelAlways = showLabelAlways;
            selectedLayoutObject.ShowLabelAlways = showLabelAlways;
            return true;
        }
        #region events

        /// <summary>
        /// Fire the change event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        protected void FireOnGridObjectChanged(object sender)
        {
            if (OnGridObjectChanged != null)
            {
                OnGridObjectChanged(sender, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fire the flyout event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="layoutObject">Fire for this layout object.</param>
        protected void FireOnChildFlyOutReq(object sender, LayoutObject layoutObject)
        {
            if (OnChildFlyOutReq != null)
            {
                OnChildFlyOutReq(sender, new FlyoutEventArgs(layoutObject.Ent, new Size(-1, -1)));
            }
        }

        /// <summary>
        /// Fire the temp layer event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="layoutObject">Fire for this layout object.</param>
        protected void FireOnTempLayerReq(object sender, LayoutObject layoutObject)
        {
            if (OnTempLayerReq != null)
            {
                OnTempLayerReq(layoutObject.Ent.InstallationID, layoutObject.Ent.ID);
            }
        }

        #endregion

        #region Drag and Drop Icons creation.
        /// <summary>
        /// Holds the entitiy for the drag drop, while we wait for a the drag drop movement
        /// </summary>
        private IEntity possibleDragDropEntity;
        /// <summary>
        /// Trigger for Drag Drop waiting stade
        /// </summary>
        private bool tryDragDrop = false;
        /// <summary>
        /// Old X Value for Waiting Drag drop
        /// </summary>
        int mouseDownX;
        /// <summary>
        /// Old Y Value for Waiting Drag drop
        /// </summary>
        int mouseDownY;
        #endregion
    }
}
