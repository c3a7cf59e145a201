/*
 * Lets the user tick any number of installations in a checked list box, given either as
 * InstallationSettings objects or as bare Guids. A setter fills the list box and a private list in
 * matching order, SetChecked… ticks rows by that index, and GetChecked… reads the ticks back by
 * the same index. One setter must run before the check or get methods, because both private lists
 * are null until then.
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
    /// Works in one of two modes: by InstallationSettings or by Guid. Each setter clears the other
    /// mode's list, so only the getters of the mode last set return anything.
    /// </summary>
    public class InstallationMultiChoiceDialog : DefaultForm
    {
        /// <summary>
        /// In Guid mode, the IDs in the caller's order; in settings mode, an empty list.
        /// </summary>
        private List<Guid> _installationIDs;
        /// <summary>
        /// In settings mode, the sorted settings; in Guid mode, an empty list.
        /// </summary>
        private List<InstallationSettings> _installationSettings;
        private IContainer components;
        private Button bCancel;
        private Button bOK;
        private Label label1;
        private CheckedListBox checkedListBox1;

        public InstallationMultiChoiceDialog()
        {
            InitializeComponent();
            this.bOK.Text = CommonStrings.OK;
            this.bCancel.Text = CommonStrings.Cancel;
        }

        public void SetMessage(String msg)
        {
            this.label1.Text = msg;
        }

        public void SetInstallationSettings(List<InstallationSettings> installations)
        {
            // Sorted copy; list item i always stands for _installationSettings[i], which the check
            // and get methods rely on.
            this._installationSettings = new List<InstallationSettings>(installations);
            this._installationSettings.Sort(new InstallationComparer());
            this._installationIDs = new List<Guid>();
            // Clearing first lets the new rows start at index 0 and line up with the new private
            // list.
            this.checkedListBox1.Items.Clear();
            foreach (InstallationSettings installation in this._installationSettings)
            {
                // Installations without an ID are listed by their EntityMgr text instead of a
                // name.
                if (Guid.Empty.Equals(installation.InstallationID))
                {
                    this.checkedListBox1.Items.Add(installation.EntityMgr.ToString());
                }
                else
                {
                    this.checkedListBox1.Items.Add(CoreServiceHelper.GetLongInstallationName(installation.InstallationID));
                }
            }
        }

        public void SetCheckedInstallationSettings(List<InstallationSettings> checkedInstallations)
        {
            // Assumes the list box still holds exactly these items; Contains uses the settings'
            // own equality.
            for (Int32 i = 0; i < this._installationSettings.Count; i++)
            {
                // Every row is set explicitly, so rows not in checkedInstallations are unticked
                // rather than left as they were; for example, sorted [A, B, C] with [C] ticks only
                // row 2.
                this.checkedListBox1.SetItemChecked(i, checkedInstallations.Contains(this._installationSettings[i]));
            }
        }

        /// <summary>
        /// Results come back in sorted order. In Guid mode the settings list is empty, so this
        /// returns an empty list.
        /// </summary>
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
        /// Unlike the settings mode, the IDs keep the caller's order and are not sorted.
        /// </summary>
        public void SetInstallations(List<Guid> installations)
        {
            this._installationIDs = new List<Guid>(installations);
            this._installationSettings = new List<InstallationSettings>();
            this.checkedListBox1.Items.Clear();
            // The caller's list and the copy hold the same items in the same order here, so row i
            // matches _installationIDs[i].
            foreach (Guid guid in installations)
            {
                this.checkedListBox1.Items.Add(CoreServiceHelper.GetLongInstallationName(guid));
            }
        }

        public void SetCheckedInstallations(List<Guid> checkedInstallations)
        {
            // Index i of _installationIDs matches item i because both were filled in the same
            // loop.
            for (Int32 i = 0; i < this._installationIDs.Count; i++)
            {
                this.checkedListBox1.SetItemChecked(i, checkedInstallations.Contains(this._installationIDs[i]));
            }
        }

        /// <summary>
        /// Returns the ticked IDs in the caller's order; for example, IDs [X, Y, Z] with rows 0 and
        /// 2 ticked give [X, Z]. In settings mode the result is empty.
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

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With CheckOnClick set, one click toggles a row's tick. AutoScaleMode None keeps the
        /// resource layout unscaled.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InstallationMultiChoiceDialog));
            this.bCancel = new Button();
            this.bOK = new Button();
            this.label1 = new Label();
            this.checkedListBox1 = new CheckedListBox();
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

            this.AcceptButton = this.bOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.bCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallationMultiChoiceDialog";
            this.ResumeLayout(false);
        }
    }
}
