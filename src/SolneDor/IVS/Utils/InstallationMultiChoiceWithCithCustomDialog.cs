/*
 * Extends the multi-choice installation picker with a custom server entry and a delete action. The
 * installation list works by index pairing: a setter fills the checked list box and a private list
 * in matching order, and the check and get methods pair row i with entry i. A checkbox enables or
 * disables the host, port and NAT controls, but their getters read the controls whether or not
 * they are enabled. The delete button removes the ticked settings-mode entries from the list box,
 * the private list and the global Configuration.Conf.Installations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Same two modes as the plain multi-choice dialog, plus a custom host/port with NAT option and
    /// a delete button for stored installations.
    /// </summary>
    public class InstallationMultiChoiceWithCithCustomDialog : DefaultForm
    {
        /// <summary>
        /// In Guid mode, the IDs in the caller's order; in settings mode, an empty list.
        /// </summary>
        private List<Guid> _installationIDs;
        /// <summary>
        /// In settings mode, the sorted settings; bRemove_Click also shrinks this list.
        /// </summary>
        private List<InstallationSettings> _installationSettings;
        private IContainer components;
        private Button bCancel;
        private Button bOK;
        private Label label1;
        private CheckedListBox checkedListBox1;
        private CheckBox cbUseCutomServer;
        private Label label2;
        private Label label3;
        private TextBox tbCustomHost;
        private TextBox tbCustomPort;
        private CheckBox cbNat;
        private Button bRemove;

        public InstallationMultiChoiceWithCithCustomDialog()
        {
            InitializeComponent();
            this.bOK.Text = CommonStrings.OK;
            this.bCancel.Text = CommonStrings.Cancel;
            // The NAT checkbox caption is not set here; it comes from the resources or from
            // SetNatText.
            this.bRemove.Text = CommonStrings.Delete;
            this.label2.Text = CommonStrings.HostLabel;
            this.label3.Text = CommonStrings.PortLabel;
        }

        public void SetNatText(String text)
        {
            this.cbNat.Text = text;
        }

        public void SetMessage(String msg)
        {
            this.label1.Text = msg;
        }

        public void SetInstallationSettings(List<InstallationSettings> installations)
        {
            // The copy is sorted so that row i always stands for _installationSettings[i].
            this._installationSettings = new List<InstallationSettings>(installations);
            this._installationSettings.Sort(new InstallationComparer());
            this._installationIDs = new List<Guid>();
            this.checkedListBox1.Items.Clear();
            foreach (InstallationSettings installation in this._installationSettings)
            {
                if (Guid.Empty.Equals(installation.InstallationID))
                {
                    // Adds the EntityMgr object itself rather than its text; bRemove_Click removes
                    // by that same object, so the two must stay matched.
                    this.checkedListBox1.Items.Add(installation.EntityMgr);
                }
                else
                {
                    // Installations that have an ID are shown by their long name as a string.
                    this.checkedListBox1.Items.Add(CoreServiceHelper.GetLongInstallationName(installation.InstallationID));
                }
            }
        }

        public void SetCheckedInstallationSettings(List<InstallationSettings> checkedInstallations)
        {
            for (Int32 i = 0; i < this._installationSettings.Count; i++)
            {
                // Rows not in checkedInstallations are unticked, so a call replaces the previous
                // ticks instead of adding to them.
                this.checkedListBox1.SetItemChecked(i, checkedInstallations.Contains(this._installationSettings[i]));
            }
        }

        public List<InstallationSettings> GetCheckedInstallationSettings()
        {
            List<InstallationSettings> result = new List<InstallationSettings>();
            for (Int32 i = 0; i < this._installationSettings.Count; i++)
            {
                if (this.checkedListBox1.GetItemChecked(i))
                {
                    result.Add(this._installationSettings[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// This empties the settings list, so in this mode bRemove_Click finds nothing to remove.
        /// </summary>
        public void SetInstallations(List<Guid> installations)
        {
            this._installationIDs = new List<Guid>(installations);
            this._installationSettings = new List<InstallationSettings>();
            this.checkedListBox1.Items.Clear();
            foreach (Guid guid in installations)
            {
                this.checkedListBox1.Items.Add(CoreServiceHelper.GetLongInstallationName(guid));
            }
        }

        public void SetCheckedInstallations(List<Guid> checkedInstallations)
        {
            for (Int32 i = 0; i < this._installationIDs.Count; i++)
            {
                this.checkedListBox1.SetItemChecked(i, checkedInstallations.Contains(this._installationIDs[i]));
            }
        }

        /// <summary>
        /// Returns the ticked IDs in the caller's order, or an empty list in settings mode.
        /// </summary>
        public List<Guid> GetCheckedInstallations()
        {
            List<Guid> result = new List<Guid>();
            for (Int32 i = 0; i < this._installationIDs.Count; i++)
            {
                if (this.checkedListBox1.GetItemChecked(i))
                {
                    result.Add(this._installationIDs[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// The host, port and NAT values below are only meaningful when this returns true.
        /// </summary>
        public Boolean GetUseCustomServer()
        {
            return this.cbUseCutomServer.Checked;
        }

        /// <summary>
        /// A port that is empty or not a whole number falls back to 60000, e.g. "abc" gives 60000;
        /// no range check is made, so "-5" is returned as -5.
        /// </summary>
        public ServerAddress GetCustomServer()
        {
            Int32 port;
            // TryParse also fails on overflow, so "8080" gives 8080, while "99999999999" gives
            // 60000.
            if (!Int32.TryParse(this.tbCustomPort.Text, out port))
            {
                port = 60000;
            }
            // The host text is passed exactly as typed, so it can be empty.
            return new ServerAddress(this.tbCustomHost.Text, port);
        }

        public Boolean GetNat()
        {
            return this.cbNat.Checked;
        }

        /// <summary>
        /// The host, port and NAT controls follow the custom-server checkbox so they are editable
        /// only while it is checked.
        /// </summary>
        private void cbUseCustomServer_CheckedChanged(Object sender, EventArgs e)
        {
            // All three controls take the same value, so toggling the checkbox enables or disables
            // them together.
            this.tbCustomHost.Enabled = this.cbUseCutomServer.Checked;
            this.tbCustomPort.Enabled = this.cbUseCutomServer.Checked;
            this.cbNat.Enabled = this.cbUseCutomServer.Checked;
        }

        /// <summary>
        /// Acts on the settings mode; in the Guid mode the settings list is empty, so nothing is
        /// removed.
        /// </summary>
        private void bRemove_Click(Object sender, EventArgs e)
        {
            // Collects the checked items first, because removing list items inside the index loop
            // would shift the indices.
            List<InstallationSettings> removeCandidates = this.GetCheckedInstallationSettings();
            foreach (InstallationSettings installation in removeCandidates)
            {
                // Each item was added either as EntityMgr or as the long name, so both removals
                // are attempted; the one not present does nothing.
                this.checkedListBox1.Items.Remove(installation.EntityMgr);
                this.checkedListBox1.Items.Remove(CoreServiceHelper.GetLongInstallationName(installation.InstallationID));
                // List.Remove drops only the first entry equal to this one, using the settings'
                // own equality.
                this._installationSettings.Remove(installation);
                // Deletes the installation from the shared configuration as well, not only from
                // this dialog, and this happens even if the dialog is later cancelled.
                Configuration.Conf.Installations.Remove(installation);
            }
        }

        /// <summary>
        /// The designer container is disposed only when disposing is true, and then the base form
        /// releases its controls.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both event handlers are attached here, so they are live as soon as the constructor
        /// returns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InstallationMultiChoiceWithCithCustomDialog));
            this.bCancel = new Button();
            this.bOK = new Button();
            this.label1 = new Label();
            this.checkedListBox1 = new CheckedListBox();
            this.cbUseCutomServer = new CheckBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tbCustomHost = new TextBox();
            this.tbCustomPort = new TextBox();
            this.cbNat = new CheckBox();
            this.bRemove = new Button();
            this.SuspendLayout();

            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Name = "checkedListBox1";

            resources.ApplyResources(this.cbUseCutomServer, "cbUseCutomServer");
            this.cbUseCutomServer.Name = "cbUseCutomServer";
            this.cbUseCutomServer.UseVisualStyleBackColor = true;
            this.cbUseCutomServer.CheckedChanged += new EventHandler(this.cbUseCustomServer_CheckedChanged);

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            resources.ApplyResources(this.tbCustomHost, "tbCustomHost");
            this.tbCustomHost.Name = "tbCustomHost";

            resources.ApplyResources(this.tbCustomPort, "tbCustomPort");
            this.tbCustomPort.Name = "tbCustomPort";

            resources.ApplyResources(this.cbNat, "cbNat");
            this.cbNat.Name = "cbNat";
            this.cbNat.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bRemove, "bRemove");
            this.bRemove.Name = "bRemove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new EventHandler(this.bRemove_Click);

            this.AcceptButton = this.bOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.bCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.bRemove);
            this.Controls.Add(this.cbNat);
            this.Controls.Add(this.tbCustomPort);
            this.Controls.Add(this.tbCustomHost);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbUseCutomServer);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallationMultiChoiceWithCithCustomDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
