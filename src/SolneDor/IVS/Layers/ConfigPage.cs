using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// a ControlElement that provides config functionality. The controls usability
    /// is rather limited, than it is recommended to use just derived classes
    /// of ConfigPage to get more functionality.
    /// </summary>
    [ToolboxItem(false)]
    [Serializable()]
    public class ConfigPage : UserControl
    {
        /// <summary>
        /// Name of the Class for debug output
        /// </summary>
        private const string _class = "ConfigPage";

        #region static

        #region variables

        #endregion variables

        #endregion static

        #region data

        /// <summary>
        /// The constructor never assigns this container, so Dispose only disposes it when a derived
        /// class has set it.
        /// </summary>
        internal System.ComponentModel.Container components;
        public System.Windows.Forms.Panel pConfigPage;
        public System.Windows.Forms.Label PageCaption;
        public System.Windows.Forms.Label CaptionFiller;

        /// <summary>
        /// indicates if modified-event should be fired (false)
        /// or ignored (true)
        /// </summary>
        private Boolean _ignoreModified;
        /// <summary>
        /// The owning layer, assigned from outside; Entity, the message helpers and the modified
        /// tracking all go through it.
        /// </summary>
        private ConfigLayer _cLayer;

        protected Boolean UseCustomPageCaptionAlign;
        protected Boolean UseCustomPageCaptionLocation;

        /// <summary>
        /// returns a name for debugging reasons as a string
        /// </summary>
        /// <returns>representation as string</returns>
        protected virtual String getName()
        {
            // Used only in debug output; it works even when no layer or caption has been set.
            return "ConfigPage<" + ((Entity == null)?"NoEntity/":Entity.Name+"/") + 
                ((PageCaption == null)?"NoCaption": PageCaption.Text) + ">";
        }


        #region protected properties

        /// <summary>
        /// A new proxy is fetched on every access; it uses the entity's installation, or the config
        /// installation when there is no entity.
        /// </summary>
        protected ICEntityMgrProxy entMgrProxy
        {
            get
            {
                ICEntityMgrProxy proxy = null;
                if(Entity != null) 
                {
                    proxy = CoreServiceHelper.GetIConfigEntityMgrProxy (Entity.InstallationID);
                }
                else
                {
                    proxy = CoreServiceHelper.GetIConfigEntityMgrProxy(CoreServiceHelper.ConfigInstallationID);
                }

                return proxy;
            }
        }

        #endregion protected properties

        #region public properties
        /// <summary>
        /// Returns the Config Layer
        /// </summary>
        public ConfigLayer ConfigLayer
        {
            get
            {
                return _cLayer;
            }
            set
            {
                _cLayer = value;
            }
        }
        /// <summary>
        /// Returns the Entity that is to configure
        /// </summary>
        public IEntity Entity
        {
            get
            {
                if (ConfigLayer != null)
                {
                    return ConfigLayer.Entity;
                }
                return null;
            }
        }
        #endregion public properties


        #endregion data

        /// <summary>
        /// Gets the info object for Log4net
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        public ConfigPage()
        {
            // FormFonts are used instead of the control font, because all forms should
            // follow the same global font settings. So SystemFonts are only once evaluated
            // at app launch.
            this.Font = FormFontFixer.GetFont(this);
            // The form font is applied before InitializeComponent so the controls created there
            // take over the shared font.
            InitializeComponent();
            // Reading Handle forces the window handle to be created on the constructing thread,
            // which InvokeRequired then relies on.
            _log.Debug(this.Handle);
            // The caption gets its own font lookup, since its resources may set a font that
            // differs from the page font.
            PageCaption.Font = FormFontFixer.GetFont(PageCaption);
        }

        #region windows forms component

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// creates the controls of the page
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigPage));
            this.pConfigPage = new System.Windows.Forms.Panel();
            this.PageCaption = new System.Windows.Forms.Label();
            this.CaptionFiller = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pConfigPage
            // 
            this.pConfigPage.BackColor = SystemColors.Control;
            resources.ApplyResources(this.pConfigPage, "pConfigPage");
            this.pConfigPage.Name = "pConfigPage";
            // 
            // PageCaption
            // 
            resources.ApplyResources(this.PageCaption, "PageCaption");
            this.PageCaption.BackColor = Color.FromArgb(152, 208, 36);
            this.PageCaption.Name = "PageCaption";
            this.PageCaption.LocationChanged += new EventHandler(this.PageCaption_LocationChanged);
            this.PageCaption.TextAlignChanged += new EventHandler(this.PageCaption_TextAlignChanged);
            // 
            // CaptionFiller
            // 
            this.CaptionFiller.BackColor = Color.FromArgb(152, 208, 36);
            resources.ApplyResources(this.CaptionFiller, "CaptionFiller");
            this.CaptionFiller.Name = "CaptionFiller";
            // 
            // ConfigPage
            // 
            this.BackColor = SystemColors.ControlDark;
            this.Controls.Add(this.CaptionFiller);
            this.Controls.Add(this.pConfigPage);
            this.Controls.Add(this.PageCaption);
            this.Name = "ConfigPage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// inits GUI for the Controls representation
        /// </summary>
        public virtual void InitGUI()
        {
            if (InvokeRequired)
            {
                // The call is re-run on the UI thread and the current call returns, so overrides
                // that call this base method do their own work on that thread.
                Invoke(new MethodInvoker(InitGUI), new object[] { });
                return;
            }
            String debugName = "[" + getName() + ".initGUI]";
            _log.Debug(debugName);
        }
        /// <summary>
        /// updates GUI to display contents of
        /// the Entity-Object
        /// </summary>
        public virtual void UpdateGUI()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGUI), new object[] { });
                return;
            }
            String debugName = "[" + getName() + ".updateGUI]";
            _log.Debug(debugName);
        }
        /// <summary>
        /// updates the data contained in <see cref="Entity"/>
        /// to data represented by GUI
        /// </summary>
        public virtual void UpdateEntity()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateEntity), new object[] { });
                return;
            }
            String debugName = "[" + getName() + ".updateEntity]";
            _log.Debug(debugName);
        }

        #endregion windows forms component
        /// <summary>
        /// initializes the page
        /// </summary>
        /// <returns>Error.OK</returns>
        public virtual Error Init()
        {
            return Error.OK;
        }

        /// <summary>
        /// called when a ConfigPage was selected
        /// on default, nothing happens, update functionality
        /// in derived classes
        /// </summary>
        public virtual void PageSelected()
        {
        }

        /// <summary>
        /// checks if name of a camera, layer etc. is valid
        /// by asking the <see cref="ConfigLayer"/>
        /// </summary>
        /// <param name="name"> the name of
        /// camera, layer etc.</param>
        /// <returns>
        /// the <see cref="DataValidResult"/> of the check
        /// </returns>
        public virtual DataValidResult NameValid(String name)
        {
            // This throws if no ConfigLayer has been assigned; unlike the message helpers there is
            // no null check.
            return _cLayer.NameValid(name);
        }

        /// <summary>
        /// Validates the given value and returns a <see cref="DataValidResult"/>
        /// </summary>
        /// <param name="text">the text to validate</param>
        /// <param name="fieldName">the field where the text was written in</param>
        /// <returns>the <see cref="DataValidResult"/></returns>
        public virtual DataValidResult PortValid(String text, String fieldName)
        {
            return _cLayer.PortValid(text, fieldName);
        }

        /// <summary>
        /// begins a block in which all modified-events are ignored
        /// </summary>
        /// <see cref="endModify()"/>
        protected void beginModify()
        {
            // Without a matching endModify, every later change stays ignored; the flag is a plain
            // bool, so nested blocks end at the first endModify.
            _ignoreModified = true;
        }
        /// <summary>
        /// ensures that a block, that was introduced by <see cref="beginModify"/> is ended
        /// </summary>
        protected void endModify()
        {
            _ignoreModified = false;
        }

        /// <summary>
        /// indicates that something was modified
        /// </summary>
        /// <param name="sender">the object that fired the event</param>
        /// <param name="args">further information that was sent by the event</param>
        protected void modified(object sender, EventArgs args)
        {
            // Programmatic updates inside a beginModify block do not mark the layer as changed.
            if ((ConfigLayer != null) && (!_ignoreModified))
            {
                ConfigLayer.modified(true);
            }
        }
        /// <summary>
        /// determines whether input is obviously valid or not
        /// for example whether all textboxes contain text that is not empty
        /// this should be checked first to give a better usability
        /// </summary>
        /// <returns>an invalid result, iff something that the user gave as input is obviously wrong</returns>
        public virtual DataValidResult dataValid()
        {
            return new DataValidResult(true);
        }

        /// <summary>
        /// checks if a text is a long (64bit) and not negative if the long is negative, then
        /// it will return a message which is returned by <see cref="SolneDor.IVS.Globals.CommonStrings.GetInputNotValidMessage"/>.
        /// The fieldname, defined by the parameter, will be built in.
        /// </summary>
        /// <param name="fieldName">the name of the field that is shown in the message</param>
        /// <param name="input">the string that should be checked for validness</param>
        /// <returns>if invalid, you can get the message by <see cref="DataValidResult.Message"/></returns>
        protected virtual DataValidResult checkForNotNegativeLong(string fieldName, string input)
        {
            // Null or empty input gives the "empty" message; unparsable input and negative values
            // both give the "not valid" message. Zero is accepted.
            if (String.IsNullOrEmpty(input))
            {
                return new DataValidResult(false, CommonStrings.GetInputEmptyMessage(fieldName));
            }
            long v;

            if (!Int64.TryParse(input, out v))
            {
                return new DataValidResult(false, CommonStrings.GetInputNotValidMessage(fieldName));
            }
            if (v < 0)
            {
                return new DataValidResult(false, CommonStrings.GetInputNotValidMessage(fieldName));
            }
            return new DataValidResult(true);
        }

        protected virtual DataValidResult checkForNotNegativeFloat(string fieldName, string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return new DataValidResult(false, CommonStrings.GetInputEmptyMessage(fieldName));
            }
            float v;

            // Parsing uses the current culture, so the decimal separator follows the user's
            // locale; for example "1,5" is accepted where comma is the separator.
            if (!float.TryParse(input, out v))
            {
                return new DataValidResult(false, CommonStrings.GetInputNotValidMessage(fieldName));
            }
            if (v < 0)
            {
                return new DataValidResult(false, CommonStrings.GetInputNotValidMessage(fieldName));
            }
            return new DataValidResult(true);
        }

        /// <summary>
        /// Gets the filename for the HelpFile if any exists
        /// </summary>
        public virtual String HelpFileName
        {
            get
            {
                // This throws if no ConfigLayer has been assigned.
                return ConfigLayer.HelpFileNameFromType(this.GetType());
            }
        }

        /// <summary>
        /// shows an error
        /// </summary>
        /// <param name="err">the error</param>
        protected void showError(Error err)
        {
            if (ConfigLayer != null)
            {
                ConfigLayer.showError(err);
            }
        }

        /// <summary>
        /// shows an error
        /// </summary>
        /// <param name="msg">the text message</param>
        /// <param name="err">the error</param>
        /// <param name="desc">an explanation for the error</param>
        protected void showError(String msg, Error err, String desc)
        {
            if (ConfigLayer != null)
            {
                ConfigLayer.showError(msg, err, desc);
            }
        }
        /// <summary>
        /// shows an information
        /// </summary>
        /// <param name="msg">a short text</param>
        /// <param name="desc">a longer text</param>
        protected void showInfo(String msg, String desc)
        {
            if (ConfigLayer != null)
            {
                ConfigLayer.showInfo(msg, desc);
            }
        }
        /// <summary>
        /// shows a question
        /// </summary>
        /// <param name="msg">a short text</param>
        /// <param name="desc">a longer text</param>
        /// <param name="cancelOption">indicates whether a cancel option should be added</param>
        /// <returns>which part was clicked (No, if there is no config layer)</returns>
        protected DialogResult showQuestion(String msg, String desc, Boolean cancelOption)
        {
            if (ConfigLayer != null)
            {
                return ConfigLayer.showQuestion(msg, desc, cancelOption);
            }
            // Returns No rather than Cancel when no layer is set, so callers treat a missing layer
            // as a refusal.
            return DialogResult.No;
        }
        /// <summary>
        /// shows a QuickInput message
        /// </summary>
        /// <param name="msg1">a short text</param>
        /// <param name="msg2">a longer text</param>
        /// <param name="def">default input</param>
        /// <returns>InputResult</returns>
        protected InputResult getInput(String msg1, String msg2, String def)
        {
            if (ConfigLayer != null)
            {
                return ConfigLayer.getInput(msg1, msg2, def);
            }
            // Callers must check for null; it is returned when no layer has been assigned.
            return null;
        }

        #region windows forms events (listener functions)

        protected virtual void sizeChanged(Object sender, EventArgs args)
        {
            String debugName = String.Format("[{0}.sizeChanged]", getName());
        }
        #endregion windows forms events (listener functions)

        private void PageCaption_TextAlignChanged(object sender, EventArgs e)
        {
            if (!UseCustomPageCaptionAlign)
            {
                if (PageCaption.TextAlign != ContentAlignment.MiddleLeft)
                {
                    // Forces the caption back to MiddleLeft unless the subclass opts out; the
                    // check stops the change from firing this handler again.
                    PageCaption.TextAlign = ContentAlignment.MiddleLeft;
                }
            }
        }

        private void PageCaption_LocationChanged(object sender, EventArgs e)
        {
            if (!UseCustomPageCaptionLocation)
            {
                if (PageCaption.Location != new Point(13, 0))
                {
                    // Keeps the caption pinned at (13, 0) unless the subclass opts out; the
                    // comparison stops endless re-raising of LocationChanged.
                    PageCaption.Location = new Point(13, 0);
                }
            }
        }
    }
}
