/*
 * Lets the user pick one installation from a drop-down list that shows each installation's long
 * name. SetInstallations has to run first: it sorts a copy of the IDs and fills the combo box in
 * that same order, so a combo index and a list index name the same installation. SetInstallation
 * and GetInstallation then convert between an ID and that shared index, while the OK and Cancel
 * buttons set the dialog result.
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
    public class InstallationChoiceDialog : DefaultForm
    {
        /// <summary>
        /// Sorted installation IDs, null until SetInstallations runs, so SetInstallation or
        /// GetInstallation called earlier throw a NullReferenceException.
        /// </summary>
        private List<Guid> _guids;
        private IContainer components;
        private ComboBox comboBox1;
        private Label label1;
        private Button bOK;
        private Button bCancel;

        public InstallationChoiceDialog()
        {
            InitializeComponent();
            // The captions are set after InitializeComponent because the buttons only exist once
            // it has run, and they replace the texts from the resources.
            this.bOK.Text = CommonStrings.OK;
            this.bCancel.Text = CommonStrings.Cancel;
        }

        public void SetMessage(String msg)
        {
            this.label1.Text = msg;
        }

        public void SetInstallations(IEnumerable<Guid> installations)
        {
            // Copies the input so sorting never reorders the caller's sequence; _guids and the
            // combo items share one order, so an index in one is the same installation in the
            // other.
            this._guids = new List<Guid>(installations);
            this._guids.Sort(new InstallationComparer());
            List<String> names = this._guids.ConvertAll<String>
                (delegate(Guid guid)
                {
                    return CoreServiceHelper.GetLongInstallationName(guid);
                });
            this.comboBox1.Items.AddRange(names.ToArray());
            // Throws if installations is empty, since index 0 then does not exist.
            this.comboBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// An ID not in the list leaves the current selection unchanged.
        /// </summary>
        public void SetInstallation(Guid installationID)
        {
            int index = _guids.IndexOf(installationID);
            // The count check also covers a combo box that holds fewer items than _guids.
            if (index >= 0 && index < comboBox1.Items.Count)
            {
                comboBox1.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Relies on the index kept in step with _guids by SetInstallations; with no selection the
        /// index is -1 and this throws.
        /// </summary>
        public Guid GetInstallation()
        {
            return this._guids[this.comboBox1.SelectedIndex];
        }

        /// <summary>
        /// The designer container is disposed only when disposing is true, that is from Dispose()
        /// and not from a finalizer, and then the base form releases its controls.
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
        /// DropDownList style stops free text, so the selected index always points at a listed item
        /// or is -1.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InstallationChoiceDialog));
            this.comboBox1 = new ComboBox();
            this.label1 = new Label();
            this.bOK = new Button();
            this.bCancel = new Button();
            this.SuspendLayout();

            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallationChoiceDialog";
            this.ResumeLayout(false);
        }
    }
}
