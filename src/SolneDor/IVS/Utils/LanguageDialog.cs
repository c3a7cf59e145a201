/*
 * Offers one radio button per culture from LocalizationUtils.AllCultures, plus a default-language
 * button, and exposes the choice through the Culture property. The designer builds the fixed
 * controls, then MyInitializeComponent adds the culture buttons at runtime and sets the form's
 * minimum height. The Culture getter returns the CultureInfo stored in the Tag of the first
 * checked culture button, or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Utils
{
    public class LanguageDialog : DefaultForm
    {
        /// <summary>
        /// Holds only the culture buttons built at runtime; radioButton1, the default language, is
        /// not in it.
        /// </summary>
        private List<RadioButton> _radioButtons;
        private IContainer components;
        private RadioButton radioButton1;
        private Button bOK;
        private Button bCancel;

        public LanguageDialog()
        {
            this.InitializeComponent();
            // MyInitializeComponent needs radioButton1 from InitializeComponent for its starting
            // position. ApplyStyle runs after both, once the runtime buttons are already on the
            // form.
            this.MyInitializeComponent();
            UIUtilities.ApplyStyle(this);
        }

        /// <summary>
        /// Returns null when only the default-language button is checked, as no listed button is
        /// then checked.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                foreach(RadioButton rb in this._radioButtons)
                {
                    if (rb.Checked)
                    {
                        // The Tag holds the culture.Culture value that MyInitializeComponent
                        // stored.
                        return (CultureInfo)rb.Tag;
                    }
                }
                return null;
            }
            set
            {
                // A null value changes nothing. Matching is by two-letter language code, so for
                // example en-US checks the en-GB button too.
                if (value != null)
                {
                    foreach (RadioButton rb in this._radioButtons)
                    {
                        // A value with no matching button unchecks every listed button and leaves
                        // radioButton1 as it was; for example, de with no German button sets all
                        // of them to false.
                        rb.Checked = String.Equals(value.TwoLetterISOLanguageName, ((CultureInfo)rb.Tag).TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase);
                    }                    
                }
            }
        }
       
        /// <summary>
        /// Stacks one button per culture 20 pixels apart below radioButton1. The minimum height
        /// leaves 76 pixels for the buttons underneath; three cultures starting at Y 10 give y 90
        /// and a minimum height of 166.
        /// </summary>
        private void MyInitializeComponent()
        {
            this._radioButtons = new List<RadioButton>();

            this.Text = CommonStrings.LanguageSelection;
            this.radioButton1.Text = LocalizationUtils.DEFAULT_LANGUAGE;
            this.radioButton1.Checked = true;

            this.bOK.Text = CommonStrings.OK;
            this.bCancel.Text = CommonStrings.Cancel;

            Int32 x = this.radioButton1.Location.X;
            Int32 y = this.radioButton1.Location.Y + 20;

            foreach(ISolneDorCultureInfo culture in LocalizationUtils.AllCultures)
            {
                RadioButton rb = new RadioButton();
                this._radioButtons.Add(rb);
                this.Controls.Add(rb);

                rb.AutoSize = true;
                rb.Text = culture.ToString();
                rb.Enabled = culture.IsAvailable;
                rb.Checked = false;
                rb.Tag = culture.Culture;
                rb.Location = new Point(x, y);

                y += 20;
            }

            this.MinimumSize = new Size(this.MinimumSize.Width, y + 76);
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
        /// ResumeLayout(false) followed by PerformLayout applies the resource layout in one pass
        /// after all controls have been added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LanguageDialog));
            this.radioButton1 = new RadioButton();
            this.bOK = new Button();
            this.bCancel = new Button();
            this.SuspendLayout();

            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.bOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.bCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.radioButton1);
            this.Name = "LanguageDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
