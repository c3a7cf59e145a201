using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Asks the operator for a comment, offering the comments typed before (the configuration's
    /// AlarmCommentHistory). Given an alarm (setAlarmID) it also lists the comments already made
    /// on it (setEvents: its confirmations, rejections and deferrals) and, on OK, announces the
    /// new comment as a user comment on that alarm. Without an alarm the caller reads UserComment.
    /// </summary>
    [ToolboxItem(false)]
    public class UserCommentForm : Form
    {
        private ListView lvEvents;
        private ComboBox cbComment;
        private Button bOK;
        private Button bCancel;
        private Guid _installationID = Guid.Empty;
        private long _alarmID = -1;

        public UserCommentForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            lvEvents = new ListView();
            cbComment = new ComboBox();
            bOK = new Button();
            bCancel = new Button();
            SuspendLayout();

            lvEvents.View = View.Details;
            lvEvents.FullRowSelect = true;
            lvEvents.GridLines = true;
            lvEvents.Location = new Point(8, 8);
            lvEvents.Size = new Size(400, 150);
            lvEvents.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            lvEvents.Columns.Add(Constants.GetString("List.Date"), 120);
            lvEvents.Columns.Add(Constants.GetString("List.Name"), 100);
            lvEvents.Columns.Add(Constants.GetString("List.Comment"), 176);

            cbComment.DropDownStyle = ComboBoxStyle.DropDown;
            cbComment.Location = new Point(8, 166);
            cbComment.Width = 400;
            cbComment.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

            bOK.Text = "OK";
            bOK.DialogResult = DialogResult.OK;
            bOK.Location = new Point(252, 196);
            bOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            bOK.Click += bOK_Click;
            bCancel.Text = "Cancel";
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.Location = new Point(334, 196);
            bCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            Controls.AddRange(new Control[] { lvEvents, cbComment, bOK, bCancel });
            AcceptButton = bOK;
            CancelButton = bCancel;
            ClientSize = new Size(416, 228);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "UserCommentForm.Text";
            Name = "UserCommentForm";
            ResumeLayout(false);
            applyConfig();
        }

        /// <summary> The comment typed, trimmed. </summary>
        public string UserComment
        {
            get { return cbComment.Text.Trim(); }
            set { cbComment.Text = value ?? ""; }
        }

        /// <summary> Restores the list's column widths and offers the remembered comments. </summary>
        public void applyConfig()
        {
            Configuration conf = Configuration.Conf;
            if (conf.UserCommentsColumnWidth != null && conf.UserCommentsColumnWidth.Length == lvEvents.Columns.Count)
            {
                for (int i = 0; i < conf.UserCommentsColumnWidth.Length; i++)
                    lvEvents.Columns[i].Width = conf.UserCommentsColumnWidth[i];
            }
            cbComment.Items.Clear();
            foreach (string s in conf.AlarmCommentHistory)
                cbComment.Items.Add(s);
        }

        public void updateConfig()
        {
            Configuration conf = Configuration.Conf;
            conf.UserCommentsColumnWidth = new int[lvEvents.Columns.Count];
            for (int i = 0; i < conf.UserCommentsColumnWidth.Length; i++)
                conf.UserCommentsColumnWidth[i] = lvEvents.Columns[i].Width;
        }

        /// <summary> The alarm (scenario) the comment is about; the list and the text start empty. </summary>
        public void setAlarmID(Guid installationID, long alarmID)
        {
            _installationID = installationID;
            _alarmID = alarmID;
            lvEvents.Items.Clear();
            cbComment.Text = "";
        }

        /// <summary> Lists the events' times, users and comments, oldest first. </summary>
        public void setEvents(List<IVSEventArgs> events)
        {
            lvEvents.BeginUpdate();
            lvEvents.Items.Clear();
            List<IVSEventArgs> sorted = new List<IVSEventArgs>(events);
            sorted.Sort(delegate(IVSEventArgs a, IVSEventArgs b) { return a.Time.CompareTo(b.Time); });
            foreach (IVSEventArgs e in sorted)
            {
                string user, comment;
                describe(e, out user, out comment);
                ListViewItem item = new ListViewItem(e.Time.ToShortDateString() + " " + e.Time.ToLongTimeString());
                item.SubItems.Add(user);
                item.SubItems.Add(comment);
                item.Tag = e;
                lvEvents.Items.Add(item);
            }
            lvEvents.EndUpdate();
        }

        private void describe(IVSEventArgs e, out string user, out string comment)
        {
            user = null;
            comment = null;
            if (e is AlarmConfirmedArgs)
            {
                user = ((AlarmConfirmedArgs)e).ActiveDirectoryUser;
                comment = ((AlarmConfirmedArgs)e).UserComment;
            }
            else if (e is AlarmRejectedArgs)
            {
                user = ((AlarmRejectedArgs)e).ActiveDirectoryUser;
                comment = ((AlarmRejectedArgs)e).UserComment;
            }
            else if (e is AlarmDeferredArgs)
            {
                user = ((AlarmDeferredArgs)e).ActiveDirectoryUser;
                comment = ((AlarmDeferredArgs)e).UserComment;
            }
            else if (e is UserCommentArgs)
            {
                user = ((UserCommentArgs)e).ActiveDirectoryUser;
                comment = ((UserCommentArgs)e).Comment;
            }
            if (string.IsNullOrEmpty(user) && e.CauseID > 0 && e.InstallationID != Guid.Empty)
                user = CoreServiceHelper.GetIAuthMgrProxy(e.InstallationID).GetUserName(e.CauseID);
            user = user ?? "";
            comment = comment ?? "";
        }

        /// <summary>
        /// Remembers the comment (newest first, at most AlarmCommentHistoryMaxSize) and, for an
        /// alarm, announces it as the current user's comment on that alarm.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            string comment = UserComment;
            if (comment.Length == 0)
                return;

            Configuration conf = Configuration.Conf;
            conf.AlarmCommentHistory.Remove(comment);
            conf.AlarmCommentHistory.Insert(0, comment);
            while (conf.AlarmCommentHistory.Count > conf.AlarmCommentHistoryMaxSize)
                conf.AlarmCommentHistory.RemoveAt(conf.AlarmCommentHistory.Count - 1);
            applyConfig();
            cbComment.Text = comment;

            if (_alarmID < 0 || _installationID == Guid.Empty)
                return;
            IAuthMgrProxy auth = CoreServiceHelper.GetIAuthMgrProxy(_installationID);
            UserCommentArgs args = new UserCommentArgs(CoreServiceHelper.NextEventID(_installationID), _alarmID,
                auth.UserInfo.ID, DateTime.Now, comment, auth.ActiveDirectoryUsername);
            args.InstallationID = _installationID;
            CoreServiceHelper.BeginAnnounce(args);
        }
    }
}
