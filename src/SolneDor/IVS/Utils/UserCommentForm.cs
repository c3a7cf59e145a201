using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Asks the user for a comment (on an alarm recording started or stopped from a tile); OK
    /// hands it back in UserComment. Given an alarm (setAlarmID, as 005's alarm details do) it lists
    /// the comments already made on it (setEvents) and on OK announces the new one on that alarm.
    /// A plain Form: its callers set TopLevel before ShowDialog, which under Mono shows a form
    /// whose window already exists (as DefaultForm's constructor makes it).
    /// </summary>
    public class UserCommentForm : Form
    {
        private readonly TextBox tbComment = new TextBox();
        private readonly ListView lvEvents = new ListView();
        private Guid _installationID = Guid.Empty;
        private long _alarmID = -1;

        public UserCommentForm()
        {
            Text = "UserCommentForm";
            ClientSize = new Size(360, 290);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            tbComment.Name = "tbComment";
            tbComment.Multiline = true;
            tbComment.SetBounds(10, 140, 340, 100);
            Controls.Add(tbComment);
            lvEvents.Name = "lvEvents";
            lvEvents.View = View.Details;
            lvEvents.FullRowSelect = true;
            lvEvents.SetBounds(10, 10, 340, 120);
            lvEvents.Columns.Add(Constants.GetString("List.Date"), 110);
            lvEvents.Columns.Add(Constants.GetString("List.Name"), 90);
            lvEvents.Columns.Add(Constants.GetString("List.Comment"), 136);
            Controls.Add(lvEvents);
            Button ok = addButton(this, "bOK", CommonStrings.OK, DialogResult.OK, 190, 250);
            ok.Click += bOK_Click;
            AcceptButton = ok;
            CancelButton = addButton(this, "bCancel", CommonStrings.Cancel, DialogResult.Cancel, 275, 250);
        }

        /// <summary> Restores the comment list's column widths from the configuration. </summary>
        public void applyConfig()
        {
            int[] widths = Configuration.Conf.UserCommentsColumnWidth;
            if (widths != null && widths.Length == lvEvents.Columns.Count)
                for (int i = 0; i < widths.Length; i++)
                    lvEvents.Columns[i].Width = widths[i];
        }

        public void updateConfig()
        {
            int[] widths = new int[lvEvents.Columns.Count];
            for (int i = 0; i < widths.Length; i++)
                widths[i] = lvEvents.Columns[i].Width;
            Configuration.Conf.UserCommentsColumnWidth = widths;
        }

        /// <summary> The alarm the comment is about; the list and the text start empty. </summary>
        public void setAlarmID(Guid installationID, long alarmID)
        {
            _installationID = installationID;
            _alarmID = alarmID;
            lvEvents.Items.Clear();
            tbComment.Text = "";
        }

        /// <summary> Lists the events' times, users and comments, oldest first. </summary>
        public void setEvents(List<IVSEventArgs> events)
        {
            List<IVSEventArgs> sorted = new List<IVSEventArgs>(events);
            sorted.Sort(delegate(IVSEventArgs a, IVSEventArgs b) { return a.Time.CompareTo(b.Time); });
            lvEvents.Items.Clear();
            foreach (IVSEventArgs e in sorted)
            {
                string user = null, comment = null;
                if (e is AlarmConfirmedArgs) { user = ((AlarmConfirmedArgs)e).ActiveDirectoryUser; comment = ((AlarmConfirmedArgs)e).UserComment; }
                else if (e is AlarmRejectedArgs) { user = ((AlarmRejectedArgs)e).ActiveDirectoryUser; comment = ((AlarmRejectedArgs)e).UserComment; }
                else if (e is AlarmDeferredArgs) { user = ((AlarmDeferredArgs)e).ActiveDirectoryUser; comment = ((AlarmDeferredArgs)e).UserComment; }
                else if (e is UserCommentArgs) { user = ((UserCommentArgs)e).ActiveDirectoryUser; comment = ((UserCommentArgs)e).Comment; }
                ListViewItem item = new ListViewItem(e.Time.ToShortDateString() + " " + e.Time.ToLongTimeString());
                item.SubItems.Add(user ?? "");
                item.SubItems.Add(comment ?? "");
                lvEvents.Items.Add(item);
            }
        }

        /// <summary> For an alarm, announces the comment as the current user's comment on it. </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            string comment = UserComment.Trim();
            if (comment.Length == 0 || _alarmID < 0 || _installationID == Guid.Empty)
                return;
            IAuthMgrProxy auth = CoreServiceHelper.GetIAuthMgrProxy(_installationID);
            UserCommentArgs args = new UserCommentArgs(CoreServiceHelper.NextEventID(_installationID), _alarmID,
                auth.UserInfo.ID, DateTime.Now, comment, auth.ActiveDirectoryUsername);
            args.InstallationID = _installationID;
            CoreServiceHelper.BeginAnnounce(args);
        }

        public string UserComment
        {
            get { return tbComment.Text; }
        }

        internal static Button addButton(Form form, string name, string text, DialogResult result, int x, int y)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.DialogResult = result;
            button.SetBounds(x, y, 75, 28);
            form.Controls.Add(button);
            return button;
        }
    }
}
