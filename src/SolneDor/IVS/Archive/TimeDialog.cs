using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Asks for a date and time between MinDate and MaxDate (the timeline's "jump to time").
    /// A time outside the bounds is moved onto the nearer bound.
    /// </summary>
    [ToolboxItem(false)]
    public class TimeDialog : Form
    {
        private DateTimePicker dtpTime;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

        public TimeDialog()
        {
            dtpTime = new DateTimePicker();
            bOK = new System.Windows.Forms.Button();
            bCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            dtpTime.Format = DateTimePickerFormat.Custom;
            dtpTime.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            dtpTime.Location = new Point(8, 8);
            dtpTime.Width = 200;
            bOK.Text = "OK";
            bOK.DialogResult = DialogResult.OK;
            bOK.Location = new Point(52, 40);
            bCancel.Text = "Cancel";
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.Location = new Point(134, 40);
            Controls.AddRange(new Control[] { dtpTime, bOK, bCancel });
            AcceptButton = bOK;
            CancelButton = bCancel;
            ClientSize = new Size(216, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Constants.GetString("TimeControl.PopupTime");
            Name = "TimeDialog";
            ResumeLayout(false);
        }

        public DateTime Time
        {
            get { return dtpTime.Value; }
            set { dtpTime.Value = clamp(value); }
        }

        public DateTime MinDate
        {
            get { return dtpTime.MinDate; }
            set
            {
                dtpTime.MinDate = value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value;
            }
        }

        public DateTime MaxDate
        {
            get { return dtpTime.MaxDate; }
            set
            {
                dtpTime.MaxDate = value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value;
            }
        }

        private DateTime clamp(DateTime t)
        {
            if (t < dtpTime.MinDate)
                return dtpTime.MinDate;
            if (t > dtpTime.MaxDate)
                return dtpTime.MaxDate;
            return t;
        }
    }
}
