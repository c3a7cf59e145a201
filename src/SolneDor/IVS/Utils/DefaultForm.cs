using System;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Default form for usage on devices and desktop,
    /// contains all common functionalities
    /// </summary>
    public class DefaultForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Form is instantiated on devices and desktop
        /// </summary>
        public DefaultForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Reading Handle forces the window handle to be created here in the constructor, so
            // the form's handle belongs to the thread that constructs it.
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Debug(Handle);

            // fixes the fonts and makes the size of the controls bigger if necessary
            FormFontFixer.FixForm(this);
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose may be called from a thread that does not own the handle, so the call is
            // passed to the owning thread. The finalizer's Dispose(false) frees no window and
            // stays on its own thread.
            if (disposing && InvokeRequired)
            {
                Invoke(new Action<bool>(Dispose), disposing);

                // Returning here keeps the cleanup below from running a second time on the calling
                // thread.
                return;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultForm));
            this.SuspendLayout();
            // 
            // DefaultForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DefaultForm";
            this.Text = "SolneDorForm";
            this.Load += new System.EventHandler(this.DefaultForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Window)
            {
                Font = SystemInformation.MenuFont;
                PerformAutoScale();
            }
        }

        #region Eventhandling

        private void DefaultForm_Load(object sender, EventArgs e)
        {
            // An OEM-supplied icon takes precedence. Null falls back to the icon in this form's
            // own resources, which is the same "$this.Icon" the designer loads.
            System.Drawing.Icon icon = OEMMangerFactory.GetInstance().ProgramIcon;
            if (icon == null)
            {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DefaultForm));
                icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            }
            Icon = icon;
        }

        #endregion
    }
}
