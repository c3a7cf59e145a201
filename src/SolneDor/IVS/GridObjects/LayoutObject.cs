/*
 * Shows an entity from the entity manager as an icon on a parent control: a PictureBox whose image
 * is picked from the entity's enabled state and status, then rotated and optionally mirrored.
 * GetInstance builds the control. Init then loads the image blob, registers for entity change
 * events and styles a companion label. Change events and resizes re-render through
 * showImageWithStatus, and the rotation and mirror setters go straight to setRotatedImage. Mouse
 * handlers show the label and, for video sources when configured, a temporary preview control in
 * the parent, while SetAlarm and EndAlarm drive a timer that blinks the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.PTZ;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// Instances come only from GetInstance because the constructor is private. GetInstance returns
    /// null rather than throwing when the entity is null, Init fails, or the entity type is not one
    /// it accepts.
    /// </summary>
    [ToolboxItem(false)]
    public class LayoutObject : PictureBox
    {
        #region field

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger
            (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private const int BlinkFrequency = 250;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The two background colours the alarm blink alternates between. The no-alarm colour is
        /// also the idle background set in Init.
        /// </summary>
        private Color ColorAlarm       = Color.Red;
        private Color ColorNoAlarm     = Color.Transparent;
        /// <summary>
        /// True while an alarm is active. setAlarmMode ignores calls that do not change it, so
        /// repeated SetAlarm calls do not restart the blink phase.
        /// </summary>
        private bool alarmMode         = false;
        /// <summary>
        /// Blink phase: true means the alarm colour is currently shown.
        /// </summary>
        private bool alarmToggle       = false;
        private ToolTip myToolTip      = null;
        /// <summary>
        /// Raises Elapsed on this control's thread, because InitializeComponent makes the control
        /// the SynchronizingObject, so the handler may set BackColor.
        /// </summary>
        private System.Timers.Timer alarmTimer;

        /// <summary>A decorative label showing the name of this MapObject below it.</summary>
        public System.Windows.Forms.Label layoutObjectLabel;

        /// <summary>
        /// Stored as given. setRotatedImage treats values outside 0 to under 360 as 0 when drawing.
        /// </summary>
        private float rotationAngle    = 0;
        private bool mirrored          = false;
        /// <summary>
        /// When true, the mouse handlers leave the label's visibility alone.
        /// </summary>
        private bool showLabelAlways   = false;

        /// <summary>
        /// Two helpers for the same button entity, one on the icon and one on the label. They exist
        /// only for Button entities and are recreated when the entity is reloaded.
        /// </summary>
        private ButtonHelper butonHelper = null;
        private ButtonHelper butonLabelHelper = null;

        /// <summary>
        /// Replaced by a fresh copy whenever an EntityChangedArgs event reloads the entity.
        /// </summary>
        private IEntity ent            = null;
        private PreviewCameraGridObject myPreviewCameraGridObject       = null;

        /// <summary>
        /// While this is null, showImageWithStatus does nothing, so the control's Image is never
        /// set.
        /// </summary>
        private IImageBlob blob        = null;
        private Image entityImage      = null;  
        /// <summary>
        /// Media ID of the corresponding entity, used for the image when the status is positive. It
        /// stays 0 when no corresponding entity is found.
        /// </summary>
        private long  correspondingImageID;
        /// <summary>
        /// Last image picked by showImageWithStatus before rotation. The rotation and mirror
        /// setters re-transform from it, so transforms never stack, and SizeChanged compares its
        /// size with the control's size.
        /// </summary>
        private Image unrotatedImage   = null;   
        private string entityName      = "";
        private string correspondingEntityName = "";
        /// <summary>
        /// Sampled from pixel (2,2) of the entity image in Init.
        /// </summary>
        private Color transparentColor = Color.Transparent;
        /// <summary>
        /// Created once in the constructor so that Init registers and Dispose deregisters the same
        /// delegate. Dispose nulls it so deregistration happens only once.
        /// </summary>
        private IVSEventHandler myIVSEventHandler = null;
        #endregion field

        #region property
        /// <summary>
        /// The setter re-renders from the unrotated image. Before an image has been picked,
        /// setRotatedImage returns on null input, so the value is only stored.
        /// </summary>
        public float RotationAngle
        {
            get
            {
                return rotationAngle;
            }
            set
            {
                rotationAngle = value;
                setRotatedImage(unrotatedImage, rotationAngle, mirrored);
            }
        }

        /// <summary>
        /// Like RotationAngle, the setter re-renders at once from the unrotated image.
        /// </summary>
        public bool Mirrored
        {
            get
            {
                return mirrored;
            }
            set
            {
                mirrored = value;
                setRotatedImage(unrotatedImage, rotationAngle, mirrored);
            }
        }

        /// <summary>
        /// The setter sets label visibility directly, whereas Init also requires the entity and all
        /// its parents to be enabled.
        /// </summary>
        public bool ShowLabelAlways
        {
            get
            {
                return showLabelAlways;
            }
            set
            {
                showLabelAlways = value;
                if (showLabelAlways)
                {
                    this.layoutObjectLabel.Visible = true;
                }
                else
                {
                    this.layoutObjectLabel.Visible = false;
                }
            }
        }

        public IEntity Ent
        {
            get { return ent; }
        }

        /// <summary>
        /// True for any non-button entity and for a button without a helper. Otherwise the button
        /// helper decides.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                if (Ent.Type != EntityType.Button)
                    return true;

                if (this.butonHelper == null)
                    return true;

                return this.butonHelper.IsLicensed;
            }
        }
        #endregion property

        #region method

        /// <summary>
        /// The container is created before the tooltip so the tooltip is owned by it and disposed
        /// with it. InitializeComponent must run before the interval is set because it creates the
        /// timer. The label is created here but only styled in Init.
        /// </summary>
        private LayoutObject()
        {
            #region former IVSData.GridObjects.LayoutObject.LayoutObject() constructor

            //
            // Required for Windows Form Designer support
            components = new System.ComponentModel.Container();
            //
            InitializeComponent();
            this.alarmTimer.Interval = 250;
            this.layoutObjectLabel = new Label();
            this.myToolTip = new ToolTip(this.components);
            this.myToolTip.ShowAlways = true;

            this.myIVSEventHandler = new IVSEventHandler(this.OnEntityChanged);
            #endregion
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The handler is deregistered from the entity manager of the entity's installation,
            // using the same ID it was registered with in Init.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (this.butonHelper != null)
                    butonHelper.Dispose();
                if (this.butonLabelHelper != null)
                    butonLabelHelper.Dispose();

                if (this.myIVSEventHandler != null)
                {
                    CoreServiceHelper.GetIEntityMgrProxy(this.ent.InstallationID).DeregisterForEntityChanged(this.ent.ID, this.myIVSEventHandler);
                    this.myIVSEventHandler = null;
                }
            }


            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.alarmTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.alarmTimer)).BeginInit();
            // 
            // alarmTimer
            // 
            this.alarmTimer.SynchronizingObject = this;
            this.alarmTimer.Elapsed += new ElapsedEventHandler(this.alarmTimer_Elapsed);
            ((System.ComponentModel.ISupportInitialize)(this.alarmTimer)).EndInit();

        }
        #endregion

        /// <summary>
        /// The angle, mirror and label flags are written to the fields before Init so that Init's
        /// first render and label visibility already use them, and so the property setters are
        /// bypassed.
        /// </summary>
        public static LayoutObject GetInstance(IEntity ent, float rotationAngle, bool mirrored, bool showLabelAlways)
        {
            #region former IVSData.GridObjects.LayoutObject.GetInstance-fuct
            LayoutObject layoutObject = null;
            if (ent == null)
            {
                log.Error("LayoutObject.GetInstance called with ent = null");
                return null;
            }
            // The proxy is fetched before construction because the subtype check below needs it.
            IEntityMgrProxy calEntityMgrProxy = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
              
            layoutObject = new LayoutObject();
            layoutObject.rotationAngle = rotationAngle;
            layoutObject.mirrored = mirrored;
            layoutObject.showLabelAlways = showLabelAlways;

            Error err = layoutObject.Init(ent);
            if (err != Error.OK)
            {     
                log.Error("LayoutObject.GetInstance(" + ent.Name + "): loaded with error " + err.ToString());
                return null;
            }

            // Accepted types: video source subtypes, the intercom and audio source types, ActionIO
            // subtypes and three specific numeric entity types. These only log. Buttons also get
            // their helpers, and any other type makes the method return null.
            if (calEntityMgrProxy.IsSubType(EntityType.VideoSource, ent.Type) ||
                     EntityType.SchneiderIntercomDevice == ent.Type || EntityType.AudioSource == ent.Type ||
                     CoreServiceHelper.IsSubType(EntityType.ActionIO, ent))
            {
                log.Info("LayoutObject.GetInstance(" + ent.Name + "): loaded");
            }
            else if (ent.Type == (EntityType)(871))
            {
                log.Info("LayoutObject.GetInstance(" + ent.Name + "): loaded");
            }
            else if (ent.Type == (EntityType)(9802) || ent.Type == (EntityType)(9805) || ent.Type == (EntityType)(9816))
            {
                log.Info("LayoutObject.GetInstance(" + ent.Name + "): Input loaded");
            }
            else if (ent.Type == EntityType.Button)
            {
                layoutObject.butonHelper = new ButtonHelper(layoutObject, layoutObject.Ent as SolneDor.IVS.Globals.Button);
                layoutObject.butonLabelHelper = new ButtonHelper(layoutObject.layoutObjectLabel, layoutObject.Ent as SolneDor.IVS.Globals.Button);
                log.Info("LayoutObject.GetInstance(" + ent.Name + "): Button loaded");
            }
            else
            {
                // The error is built here only for the log message; the caller just sees null.
                layoutObject = null;
                err = new Error(ErrorCode.ClientInvalidEntity);
                log.Error("LayoutObject.GetInstance(" + ent.Name + "): " + err.ToString());
            }

            return layoutObject;
            #endregion
        }

        /// <summary>
        /// Returns OK on every path shown. A failed image load only logs a warning and substitutes
        /// a blank 32x32 bitmap.
        /// </summary>
        protected virtual Error Init(IEntity ent)
        {
            #region former IVSData.GridObjects.LayoutObject.Init-funct
            this.ent = ent;
            this.BackColor = this.ColorNoAlarm;
            this.Visible = true;
            this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.entityName = ent.Name;
            this.correspondingEntityName = this.entityName;
            bool bIsEnabled = false;
            IEntityMgrProxy entMgr = CoreServiceHelper.GetIEntityMgrProxy(ent.InstallationID);
            blob = null;

            // Registration uses the delegate created in the constructor, which Dispose later
            // deregisters.
            entMgr.RegisterForEntityChanged(ent.ID, this.myIVSEventHandler);
            //retrieve image
            Error err = entMgr.GetImageBlobByID(ent.MediaID, out blob);
            
            //check if ent enabled
            bIsEnabled = CoreServiceHelper.AreAllParentsEnabled(ent);

            if (err != Error.OK)
            {
                log.Warn("LayoutObject.GetInstance(" + ent.Name + "): Cannot load Background Image: " + err.ToString());
                entityImage = new System.Drawing.Bitmap(32, 32);
            }
            else
            {
                // a cell's image is shown in its own, larger size
                if (entMgr.IsSubType(EntityType.Cell, ent.Type))
                {
                    entityImage = blob.GetImage(0, 0);
                    this.SizeMode = PictureBoxSizeMode.Zoom;
                    // The image width is used for both sides, so a 200x100 cell image gives a
                    // 200x200 control, and Zoom keeps the aspect ratio inside it.
                    this.Size = new Size(this.entityImage.Width, this.entityImage.Width);
                }
                else
                {
                    entityImage = blob.GetImage(32);
                }


                /******************************************
                * if IImageBlob is alarmIcon or unknown IMG. 
                * we show the corresponding IEntity´s IMG.
                *********************************************/
                long correspondingImageID;
                // The out value is an entity ID, looked up in the admin tree. That entity's
                // MediaID is what ends up in the field, because this local hides the field of the
                // same name.
                err = SolneDorIO.GetCorrespondingEntity(ent.InstallationID, ent.ID, out correspondingImageID);
                if (err == Error.OK)
                {
                    IEntity correspondingEntity = entMgr.GetLocalEntity(TreeType.Admin, correspondingImageID);
                    if (correspondingEntity != null)
                    {
                        this.correspondingEntityName = correspondingEntity.Name;
                        this.correspondingImageID = correspondingEntity.MediaID;
                    }
                }

                // The bitmap must be at least 3x3 for this pixel read.
                this.transparentColor = ((Bitmap)entityImage).GetPixel(2, 2);

                // A non-negative result means the entity's own status is rendered. A negative
                // result replaces it. For example, a parent result of -1 reaches
                // showImageWithStatus as status -1 and selects the unavailable image.
                int parent_status = CoreServiceHelper.AreAllParentsWithoutError(ent);
                if (parent_status >= 0)
                {
                    // The enabled argument is true only when the entity itself and all its parents
                    // are enabled.
                    showImageWithStatus(ent.Enabled ? bIsEnabled : false, ent.Status);
                }
                else
                {
                    showImageWithStatus(ent.Enabled ? bIsEnabled : false, parent_status);
                } 
            }
            this.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            layoutObjectLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            layoutObjectLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            layoutObjectLabel.BackColor = System.Drawing.SystemColors.Info;
            layoutObjectLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            layoutObjectLabel.Name = ent.Name;
            layoutObjectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            layoutObjectLabel.AutoSize = true;
            // With status 0 or below the label shows the entity's own name. A positive status
            // shows the corresponding entity's name, which equals the own name when none was
            // found.
            if (ent.Status <= 0)
            {
                layoutObjectLabel.Text = entityName;
            }
            else
            {
                layoutObjectLabel.Text = correspondingEntityName;
            }
            // The label starts visible only when it is set to always show and the entity and all
            // its parents are enabled.
            if ((showLabelAlways == true) && (ent.Enabled) && (bIsEnabled != false))
            {
                layoutObjectLabel.Visible = true;
            }
            else
            {
                layoutObjectLabel.Visible = false;
            }

            // The same three mouse handlers are also attached to the label, so hovering over or
            // clicking the label acts like the icon.
            this.SizeChanged += new System.EventHandler(this.LayoutObject_SizeChanged);
            this.MouseEnter +=new EventHandler(this.LayoutObject_MouseEnter);
            this.MouseLeave += new EventHandler(this.LayoutObject_MouseLeave);
            this.MouseDown += new MouseEventHandler(this.LayoutObject_MouseDown);

            this.layoutObjectLabel.MouseEnter += new EventHandler(this.LayoutObject_MouseEnter);
            this.layoutObjectLabel.MouseLeave += new EventHandler(this.LayoutObject_MouseLeave);
            this.layoutObjectLabel.MouseDown += new MouseEventHandler(this.LayoutObject_MouseDown);

            return Error.OK;
            #endregion
        
        }

        /// <summary>
        /// Parent enabled and error states are read from the current entity before any reload. Only
        /// two event kinds are handled; any other kind is ignored.
        /// </summary>
        private void OnEntityChanged(IVSEventArgs args)
        {
            bool bParentEnabled = CoreServiceHelper.AreAllParentsEnabled(this.ent);
            int res = CoreServiceHelper.AreAllParentsWithoutError(this.ent);
            if (args is EntityChangedArgs)
            {
                IEntity newEnt;
                // The stored entity is replaced by a fresh copy from the manager. If the lookup
                // fails, the current entity is kept.
                Error err = CoreServiceHelper.GetIEntityMgrProxy(this.ent.InstallationID).GetEntityByID(this.ent.ID, out newEnt);
                if (err != Error.OK || newEnt == null)
                {
                    log.Warn("LayoutObject.OnEntityChanged(" + this.ent.Name + "): cannot reload entity: " + (err == null ? "null" : err.ToString()));
                    return;
                }
                this.ent = newEnt;
                // The helpers are disposed and recreated so they are bound to the newly loaded
                // entity object.
                if (this.ent.Type == EntityType.Button)
                {
                    if (this.butonHelper != null)
                        butonHelper.Dispose();
                    if (this.butonLabelHelper != null)
                        this.butonLabelHelper.Dispose();

                    butonHelper = new ButtonHelper(this, this.Ent as SolneDor.IVS.Globals.Button);
                    butonLabelHelper = new ButtonHelper(this.layoutObjectLabel, this.Ent as SolneDor.IVS.Globals.Button);
                    log.Debug("LayoutObject.GetInstance(" + this.ent.Name + "): Button reloaded");
                }
                if (res >= 0)
                {
                    showImageWithStatus(ent.Enabled ? bParentEnabled : false, this.ent.Status);
                }
                else
                {
                    showImageWithStatus(ent.Enabled ? bParentEnabled : false, res);
                }
            }
            else if (args is EntityStatusChangedArgs)
            {
                EntityStatusChangedArgs e = args as EntityStatusChangedArgs;
                // The status is written into the stored entity so later renders, such as on
                // resize, use it.
                ent.Status = e.Status;
                if (res >= 0)
                {
                    showImageWithStatus(ent.Enabled ? bParentEnabled : false, ent.Status);
                }
                else
                {
                    showImageWithStatus(ent.Enabled ? bParentEnabled : false, res);
                }
                // The label text is updated only for status events, using the same rule as Init.
                if (ent.Status > 0)
                {
                    this.layoutObjectLabel.Text = this.correspondingEntityName;
                }
                else
                {
                    this.layoutObjectLabel.Text = this.entityName;
                }

            }
        }

        /// <summary>
        /// Does nothing while the entity or any parent is disabled.
        /// </summary>
        private void LayoutObject_MouseEnter(object sender, EventArgs e)
        {
            if ((ent.Enabled) && (CoreServiceHelper.AreAllParentsEnabled(ent) != false) )
            {
                
                if (showLabelAlways == false)
                {
                    this.layoutObjectLabel.Visible = true;
                }
                this.layoutObjectLabel.BringToFront();


                //在map中移入到预览相机时，打开一个预览相机格出来，显示在相机图标的旁边
                if (SolneDor.IVS.Globals.Configuration.Conf.EnablePreviewCameraGridObjectsInMaps && CoreServiceHelper.IsSubType(EntityType.VideoSource, ent))
                {
                    // Any earlier preview is torn down first, so each LayoutObject has at most
                    // one.
                    if (this.myPreviewCameraGridObject != null)
                    {
                        this.myPreviewCameraGridObject.Visible = false;
                        this.myPreviewCameraGridObject.Enabled = false;
                        Parent.Controls.Remove(this.myPreviewCameraGridObject);
                        this.myPreviewCameraGridObject.Stop();
                        this.myPreviewCameraGridObject.Dispose();
                        this.myPreviewCameraGridObject = null;
                    }

                    this.myPreviewCameraGridObject = new PreviewCameraGridObject(ent);

                    this.myPreviewCameraGridObject.Size = Configuration.Conf.PreviewCameraGridObjectSize;
                    this.myPreviewCameraGridObject.TargetSize = Configuration.Conf.PreviewCameraGridObjectSize;
                    // The preview is centred over the icon, then clamped to the parent. For
                    // example, Left 100, Width 32 and preview width 320 give 100 + 16 - 160 = -44,
                    // clamped to 0. An offset of 600 in an 800-wide parent becomes 480.
                    int horizontalOffset = Left + Width / 2 - this.myPreviewCameraGridObject.Width / 2;
                    if (horizontalOffset < 0) // im linken ueberhang
                    {
                        horizontalOffset = 0;
                    }
                    if (horizontalOffset + this.myPreviewCameraGridObject.Width > Parent.Width) // rechter Ueberhang
                    {
                        horizontalOffset = Parent.Width - this.myPreviewCameraGridObject.Width;
                    }
                    // The preview goes above the icon when it fits entirely above it, and
                    // otherwise below the icon and the label's height.
                    if (Top - this.myPreviewCameraGridObject.Height > 0)
                    {
                        this.myPreviewCameraGridObject.Location = new System.Drawing.Point(horizontalOffset, Top - this.myPreviewCameraGridObject.Height);
                    }
                    else
                    {
                        this.myPreviewCameraGridObject.Location = new System.Drawing.Point(horizontalOffset, Bottom + this.layoutObjectLabel.Height);
                    }
                    Parent.Controls.Add(this.myPreviewCameraGridObject);
                    
                    this.myPreviewCameraGridObject.BringToFront();
                    this.myPreviewCameraGridObject.Visible = true;
                    this.myPreviewCameraGridObject.Enabled = true;

                    // Init runs only after the preview has been added, shown and enabled, and is
                    // passed this icon's location and size.
                    this.myPreviewCameraGridObject.Init(this.Location, this.Size); 
                }
            }
        }
        /// <summary>
        /// Teardown order matches the replacement in MouseEnter: hide, disable, remove from the
        /// parent, stop, dispose.
        /// </summary>
        private void LayoutObject_MouseLeave(object sender, EventArgs e)
        {
            if (showLabelAlways == false)
            {
                this.layoutObjectLabel.Visible = false;
            }
            if (this.myPreviewCameraGridObject != null)
            {
                this.myPreviewCameraGridObject.Visible = false;
                this.myPreviewCameraGridObject.Enabled = false;
                Parent.Controls.Remove(this.myPreviewCameraGridObject);
                this.myPreviewCameraGridObject.Stop();
                this.myPreviewCameraGridObject.Dispose();
                this.myPreviewCameraGridObject = null;
            }
        }
        /// <summary>
        /// A click hides the label unless it is set to always show.
        /// </summary>
        private void LayoutObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (showLabelAlways == false)
            {
                this.layoutObjectLabel.Visible = false;
            }
        }
        /// <summary>
        /// Re-renders only when the control's size differs from the current unrotated image, or
        /// when no image has been picked yet.
        /// </summary>
        private void LayoutObject_SizeChanged(object sender, System.EventArgs args)
        {
            if (unrotatedImage == null || Size != unrotatedImage.Size)
            {
                bool bIsEnabled = CoreServiceHelper.AreAllParentsEnabled(ent);
                int status = CoreServiceHelper.AreAllParentsWithoutError(ent);
                // A non-negative parent result is replaced by the entity's own status, as in Init.
                // A negative result is kept.
                if (status >= 0)
                {
                    status = ent.Status;
                }
                showImageWithStatus(bIsEnabled, status);
            }
        }
        /// <summary>
        /// Status 0 loads the entity's own image at the control's width. A positive status loads
        /// the corresponding entity's image, and a negative status loads the unavailable version of
        /// the own image. When disabled, the previous unrotated image is kept and only
        /// re-transformed.
        /// </summary>
        private void showImageWithStatus(bool enabled, int status)
        {
            if (blob == null)
            {
                return;
            }
            if (enabled == true)
            {
                if (status == 0)
                {
                    entityImage = SolneDor.IVS.CoreServiceProxies.ImageBlobHelper.GetImage(((SolneDor.IVS.CoreServiceProxies.IBlob)blob).InstallationID, ((SolneDor.IVS.CoreServiceProxies.IBlob)blob).ID, this.Width);
                    this.unrotatedImage = this.entityImage;
                }
                else
                    if (status > 0)
                    {
                        this.unrotatedImage = SolneDor.IVS.CoreServiceProxies.ImageBlobHelper.GetImage(((SolneDor.IVS.CoreServiceProxies.IBlob)this.blob).InstallationID, this.correspondingImageID, this.Width);
                    }
                    else
                    {
                        this.unrotatedImage = SolneDor.IVS.CoreServiceProxies.ImageBlobHelper.GetUnavailableImage(((SolneDor.IVS.CoreServiceProxies.IBlob)this.blob).InstallationID, ((SolneDor.IVS.CoreServiceProxies.IBlob)this.blob).ID, this.Width);
                    }
            }
            setRotatedImage(unrotatedImage, rotationAngle, mirrored);
        }

        /// <summary>
        /// setRotatedImage calls for the ImageProcessing library the 
        /// image transfomation methods.
        /// </summary>
        private void setRotatedImage(Image inputImage, float angle, bool mirrored)
        {
            // Out-of-range angles are reset, not normalised: 450 and -90 both draw as 0, not as 90
            // and 270.
            if (angle >= 360 || angle < 0)
            {
                angle = 0;
            }
            if (inputImage == null)
            {
                return;
            }

            // Rotation is about the image centre, and mirroring is applied after rotation. The
            // result replaces the control's Image.
            Image transformedImage = ImageProcessing.Rotate(inputImage, angle, new Point(inputImage.Width / 2, inputImage.Height / 2));
            if (mirrored)
            {
                transformedImage = ImageProcessing.FlipX(transformedImage);
            }
            Image = transformedImage;
        }
        #region interface Ialarm
        
        /// <summary>
        /// Only starts an alarm; EndAlarm stops it. IDs for other installations are ignored, and
        /// repeated matches are harmless because setAlarmMode ignores unchanged values.
        /// </summary>
        public virtual void SetAlarm(Guid installationID, IEnumerable<long> alarmCameraIDs)
        {
            {
                if (ent.InstallationID.Equals(installationID))
                {
                    foreach (long ID in alarmCameraIDs)
                    {
                        if (ID == ent.ID)
                        {
                            setAlarmMode(true);
                        }
                    }
                }
            }
        }

        public virtual void EndAlarm()
        {
            setAlarmMode(false);
        }

        /// <summary>
        /// Starting shows the alarm colour at once and sets the phase to true, so the first tick
        /// switches to transparent.
        /// </summary>
        private void setAlarmMode(bool newValue)
        {
            if (newValue == alarmMode)
            {
                return;
            }
            alarmMode = newValue;
            if (!alarmMode)
            {
                log.Debug(ent.Name + ": alarm stopped");
                alarmTimer.Enabled = false;
                this.BackColor = ColorNoAlarm;
            }
            else
            {
                log.Debug(ent.Name + ": alarm started");
                alarmTimer.Enabled = true;
                alarmToggle = true;
                this.BackColor = ColorAlarm;
            }
        }

        /// <summary>
        /// With the 250 ms interval, one full red-and-transparent cycle takes 500 ms. The guard
        /// drops a tick that arrives after the alarm has ended.
        /// </summary>
        private void alarmTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!alarmMode)
            {
                return;
            }
            if (alarmToggle)
            {
                alarmToggle = false;
                this.BackColor = ColorNoAlarm;
            }
            else
            {
                alarmToggle = true;
                this.BackColor = ColorAlarm;
            }
        }

        #endregion interface Ialarm
        #endregion method
    }
}
