using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// Base of the configuration layers: a caption, the panel that holds the config pages (one
    /// shown at a time) and the control panel. Init hands the entity to the pages; OK checks the
    /// data (dataValid), has every page write it into the entity and saves the entity at the
    /// server. Entity events of the server reach onEntityEvent.
    /// </summary>
    [ToolboxItem(false)]
    public class ConfigLayer : Layer
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Label Caption;
        public Panel pConfig;
        public Panel pControl;
        public System.Windows.Forms.Button bOK;

        private readonly List<ConfigPage> _pages = new List<ConfigPage>();
        private bool _mustLoadEntity = true;
        private bool _dataModified;
        private bool _showConfigPanel = true;
        private bool _showControlPanel = true;
        private IVSEventHandler _entityEventHandler;

        /// <summary> The host opens the configuration layer of an entity (edit in a list). </summary>
        public SolneDor.IVS.Utils.EntityDelegate OpenConfigLayer;

        public ConfigLayer()
        {
            InitializeComponent();
            _entityEventHandler = new IVSEventHandler(onEntityEvent);
        }

        protected override string getName()
        {
            return "ConfigLayer<" + (_entity == null ? "null" : _entity.Name) + ">";
        }

        private void InitializeComponent()
        {
            this.Caption = new Label();
            this.pConfig = new Panel();
            this.pControl = new Panel();
            this.bOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.Caption.Dock = DockStyle.Top;
            this.Caption.Height = 22;
            this.Caption.TextAlign = ContentAlignment.MiddleLeft;
            this.Caption.BackColor = Color.FromArgb(152, 208, 36);
            this.Caption.Name = "Caption";
            this.pConfig.Dock = DockStyle.Fill;
            this.pConfig.Name = "pConfig";
            this.bOK.Dock = DockStyle.Right;
            this.bOK.Width = 80;
            this.bOK.Text = CommonStrings.OK;
            this.bOK.Name = "bOK";
            this.bOK.Enabled = false;
            this.bOK.Click += new EventHandler(this.bOK_Click);
            this.pControl.Dock = DockStyle.Bottom;
            this.pControl.Height = 36;
            this.pControl.Padding = new Padding(6);
            this.pControl.Name = "pControl";
            this.pControl.Controls.Add(this.bOK);
            this.Controls.Add(this.pConfig);
            this.Controls.Add(this.pControl);
            this.Controls.Add(this.Caption);
            this.Name = "ConfigLayer";
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CoreServiceHelper.OnEntityChanged -= _entityEventHandler;
            base.Dispose(disposing);
        }

        #region properties

        public bool ShowConfigPanel
        {
            get { return _showConfigPanel; }
            set { _showConfigPanel = pConfig.Visible = value; }
        }

        public bool ShowControlPanel
        {
            get { return _showControlPanel; }
            set { _showControlPanel = pControl.Visible = value; }
        }

        /// <summary> True: Init loads the entity with its configuration from the server. </summary>
        public bool MustLoadEntity
        {
            get { return _mustLoadEntity; }
            set { _mustLoadEntity = value; }
        }

        public bool DataModified
        {
            get { return _dataModified; }
        }

        /// <summary> The proxy of the entity's installation, or of the config installation. </summary>
        protected ICEntityMgrProxy entMgrProxy
        {
            get
            {
                if (_entity != null)
                    return CoreServiceHelper.GetIConfigEntityMgrProxy(_entity.InstallationID);
                return CoreServiceHelper.GetIConfigEntityMgrProxy(CoreServiceHelper.ConfigInstallationID);
            }
        }

        #endregion

        #region pages

        public void AddConfigPage(ConfigPage page)
        {
            page.ConfigLayer = this;
            page.Dock = DockStyle.Fill;
            page.Visible = _pages.Count == 0;
            pConfig.Controls.Add(page);
            _pages.Add(page);
        }

        /// <summary> Shows the page and hides the others. </summary>
        public void SelectConfigPage(ConfigPage page)
        {
            foreach (ConfigPage p in _pages)
                p.Visible = p == page;
            page.Visible = true;
            page.PageSelected();
        }

        #endregion

        /// <summary>
        /// Takes the entity (loaded from the server when MustLoadEntity is set, as a copy to edit),
        /// follows the server's entity events and fills the pages.
        /// </summary>
        public override Error Init(IEntity entity)
        {
            string method = "[" + getName() + ".Init]";
            Error err = base.Init(entity);
            if (err != Error.OK)
                return err;
            if (MustLoadEntity)
            {
                IEntity loaded;
                err = entMgrProxy.GetEntityByID(entity.ID, out loaded);
                if (err != Error.OK)
                {
                    _log.Warn(method + " Could not load " + entity + ": " + err);
                    return err;
                }
                _entity = loaded.Copy;
            }
            CoreServiceHelper.OnEntityChanged -= _entityEventHandler;
            CoreServiceHelper.OnEntityChanged += _entityEventHandler;
            foreach (ConfigPage page in _pages)
            {
                page.Init();
                page.InitGUI();
                page.UpdateGUI();
            }
            modified(false);
            return Error.OK;
        }

        #region checks

        /// <summary>
        /// A name must not be empty; for the types the server keeps unique it must not be the name
        /// of another entity of the type.
        /// </summary>
        public virtual DataValidResult NameValid(String name)
        {
            if (name == null || name.Trim().Length == 0)
                return new DataValidResult(false, Constants.GetString(Constants.STR_CONFIG_NAME_NOT_EMTPY));
            if (_entity != null && entMgrProxy.EnforceUniqueName(_entity))
            {
                foreach (IEntity other in entMgrProxy.GetLocalEntityCopiesByType(_entity.Type))
                {
                    if (other.ID != _entity.ID && other.Name == name)
                        return new DataValidResult(false, Constants.GetString(Constants.STR_CONFIG_NAME_NOT_UNIQUE));
                }
            }
            return new DataValidResult(true);
        }

        /// <summary> A port is a number from 1 to 65535. </summary>
        public virtual DataValidResult PortValid(String text, String fieldName)
        {
            if (String.IsNullOrEmpty(text))
                return new DataValidResult(false, CommonStrings.GetInputEmptyMessage(fieldName));
            int port;
            if (!Int32.TryParse(text, out port) || port < 1 || port > 65535)
                return new DataValidResult(false, CommonStrings.GetInputNotValidMessage(fieldName));
            return new DataValidResult(true);
        }

        /// <summary> The pages' own checks, the first failing one wins. </summary>
        protected virtual DataValidResult dataValid()
        {
            foreach (ConfigPage page in _pages)
            {
                DataValidResult result = page.dataValid();
                if (!result.IsValid)
                {
                    SelectConfigPage(page);
                    return result;
                }
            }
            return new DataValidResult(true);
        }

        #endregion

        /// <summary> Marks the data as changed (or saved); OK is enabled while it is changed. </summary>
        protected internal void modified(bool modified)
        {
            _dataModified = modified;
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(() => bOK.Enabled = _dataModified));
            else
                bOK.Enabled = modified;
        }

        public virtual String HelpFileNameFromType(Type type)
        {
            return type.Name + ".htm";
        }

        protected void openConfigLayer(IEntity entity)
        {
            string method = "[" + getName() + ".openConfigLayer]";
            Utilities.CallDelegate(method, OpenConfigLayer, entity);
        }

        #region saving

        private void bOK_Click(object sender, EventArgs args)
        {
            DataValidResult result = dataValid();
            if (!result.IsValid)
            {
                showInfo(Constants.GetString(Constants.STR_CONFIG_INVALID_MSG), result.Message);
                return;
            }
            foreach (ConfigPage page in _pages)
                page.UpdateEntity();
            startAsyncOperation();
            entMgrProxy.BeginSetEntity(onSaved, _entity);
        }

        private void onSaved(Error err)
        {
            if (err == Error.OK)
            {
                modified(false);
                entityUpdated();
            }
            else
            {
                showError(Constants.GetString(Constants.STR_OK_ERROR_MSG), err,
                    Constants.GetString(Constants.STR_OK_ERROR_DESC));
            }
            endAsyncOperation();
        }

        #endregion

        #region callbacks

        /// <summary> An entity event of the server; the base does nothing with it. </summary>
        protected virtual void onEntityEvent(IVSEventArgs args)
        {
        }

        /// <summary> Ends a server operation; a failure is shown to the user. </summary>
        protected virtual void onOperationFinished(Error err)
        {
            endAsyncOperation();
            if (err != Error.OK)
                showError(err);
        }

        #endregion
    }
}
