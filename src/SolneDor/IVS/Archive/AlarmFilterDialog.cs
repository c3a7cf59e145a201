using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// The filter of AlarmControl's alarm list: the time span, the alarm scenarios either picked by
    /// name or by a priority range, and the manual recordings of picked cameras, optionally only
    /// those whose comment holds a text. updateUI fills the lists from the alarm and entity proxies
    /// and selects what the configuration remembers; updateConfiguration remembers the selection.
    /// </summary>
    [ToolboxItem(false)]
    public class AlarmFilterDialog : Form
    {
        /// <summary> AlarmFilterMode of a filter by scenario name; by priority otherwise. </summary>
        public readonly int ALARM_FILTER_BY_NAME = 1;
        public readonly int ALARM_FILTER_BY_PRIORITY = 2;

        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTill;
        private RadioButton rbByName;
        private RadioButton rbByPriority;
        private CheckedListBox clbAlarms;
        private AlarmPriorityRangeControl priorityRange;
        private CheckBox cbManualRecordings;
        private CheckedListBox clbVideoSources;
        private TextBox tbComment;
        private Button bOK;
        private Button bCancel;

        public AlarmFilterDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            dtpFrom = new DateTimePicker();
            dtpTill = new DateTimePicker();
            rbByName = new RadioButton();
            rbByPriority = new RadioButton();
            clbAlarms = new CheckedListBox();
            priorityRange = new AlarmPriorityRangeControl();
            cbManualRecordings = new CheckBox();
            clbVideoSources = new CheckedListBox();
            tbComment = new TextBox();
            bOK = new Button();
            bCancel = new Button();
            SuspendLayout();

            Label lFrom = new Label { Text = "AlarmFilterDialog.From", Location = new Point(8, 12), AutoSize = true };
            Label lTill = new Label { Text = "AlarmFilterDialog.Till", Location = new Point(8, 40), AutoSize = true };
            foreach (DateTimePicker p in new[] { dtpFrom, dtpTill })
            {
                p.Format = DateTimePickerFormat.Custom;
                p.CustomFormat = "dd.MM.yyyy HH:mm:ss";
                p.Width = 180;
            }
            dtpFrom.Location = new Point(120, 8);
            dtpTill.Location = new Point(120, 36);

            rbByName.Text = "AlarmFilterDialog.ByName";
            rbByName.Location = new Point(8, 68);
            rbByName.AutoSize = true;
            rbByName.Checked = true;
            rbByName.CheckedChanged += onModeChanged;
            clbAlarms.Name = "clbAlarms";
            clbAlarms.Location = new Point(24, 92);
            clbAlarms.Size = new Size(300, 100);
            clbAlarms.CheckOnClick = true;
            rbByPriority.Text = "AlarmFilterDialog.ByPriority";
            rbByPriority.Location = new Point(8, 200);
            rbByPriority.AutoSize = true;
            priorityRange.Location = new Point(24, 224);
            priorityRange.Size = new Size(300, 60);

            cbManualRecordings.Text = "AlarmFilterDialog.ManualRecordings";
            cbManualRecordings.Location = new Point(8, 292);
            cbManualRecordings.AutoSize = true;
            cbManualRecordings.CheckedChanged += onModeChanged;
            clbVideoSources.Name = "clbVideoSources";
            clbVideoSources.Location = new Point(24, 316);
            clbVideoSources.Size = new Size(300, 100);
            clbVideoSources.CheckOnClick = true;
            Label lComment = new Label { Text = "AlarmFilterDialog.Comment", Location = new Point(8, 428), AutoSize = true };
            tbComment.Location = new Point(120, 424);
            tbComment.Width = 204;

            bOK.Text = "OK";
            bOK.DialogResult = DialogResult.OK;
            bOK.Location = new Point(168, 456);
            bCancel.Text = "Cancel";
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.Location = new Point(250, 456);

            Controls.AddRange(new Control[] { lFrom, dtpFrom, lTill, dtpTill, rbByName, clbAlarms, rbByPriority, priorityRange,
                cbManualRecordings, clbVideoSources, lComment, tbComment, bOK, bCancel });
            AcceptButton = bOK;
            CancelButton = bCancel;
            ClientSize = new Size(336, 490);
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AlarmFilterDialog";
            ResumeLayout(false);
            onModeChanged(this, EventArgs.Empty);
        }

        private void onModeChanged(object sender, EventArgs e)
        {
            clbAlarms.Enabled = rbByName.Checked;
            priorityRange.Enabled = rbByPriority.Checked;
            clbVideoSources.Enabled = cbManualRecordings.Checked;
        }

        public DateTime FilterFromDate
        {
            get { return dtpFrom.Value; }
            set { dtpFrom.Value = value; }
        }

        public DateTime FilterTillDate
        {
            get { return dtpTill.Value; }
            set { dtpTill.Value = value; }
        }

        public int AlarmFilterMode
        {
            get { return rbByName.Checked ? ALARM_FILTER_BY_NAME : ALARM_FILTER_BY_PRIORITY; }
            set
            {
                rbByName.Checked = value != ALARM_FILTER_BY_PRIORITY;
                rbByPriority.Checked = value == ALARM_FILTER_BY_PRIORITY;
            }
        }

        /// <summary> The scenarios picked by name. </summary>
        public List<EntityIdentifier> FilterListAlarmIDs
        {
            get { return checkedIDs(clbAlarms); }
        }

        public int FilterListCount
        {
            get { return clbAlarms.CheckedItems.Count; }
        }

        /// <summary> The cameras whose manual recordings are listed. </summary>
        public List<EntityIdentifier> FilterListVideoSourceIDs
        {
            get { return checkedIDs(clbVideoSources); }
        }

        public bool FilterManualAlarmRecordings
        {
            get { return cbManualRecordings.Checked; }
            set { cbManualRecordings.Checked = value; }
        }

        /// <summary> The comment text the manual recordings must hold; null for none. </summary>
        public string FilterUserComment
        {
            get { return tbComment.Text.Trim().Length == 0 ? null : tbComment.Text.Trim(); }
            set { tbComment.Text = value ?? ""; }
        }

        /// <summary> The lowest priority level of the range (1 highest to 10 lowest). </summary>
        public int LowestAlarmPriority
        {
            get { return priorityRange.LowPriority; }
            set { priorityRange.LowPriority = value; }
        }

        public int HighestAlarmPriority
        {
            get { return priorityRange.HighPriority; }
            set { priorityRange.HighPriority = value; }
        }

        private static List<EntityIdentifier> checkedIDs(CheckedListBox list)
        {
            List<EntityIdentifier> ids = new List<EntityIdentifier>();
            foreach (Item item in list.CheckedItems)
                ids.Add(item.ID);
            return ids;
        }

        /// <summary>
        /// Lists the alarm scenarios and the video sources of every installation and checks those
        /// the configuration remembers; the mode, the manual-recording choice and the priority
        /// range come back as they were.
        /// </summary>
        public void updateUI()
        {
            Configuration conf = Configuration.Conf;
            ArchiveSelectionState state = conf.ArchiveSelectionState ?? new ArchiveSelectionState();

            clbAlarms.Items.Clear();
            foreach (Alarm alarm in IAlarmMgrProxy.GetInstance().GetAlarms())
            {
                InstallationSettings s = conf.GetInstallationSettings(alarm.InstallationID);
                bool selected = s != null && s.ArchiveSelectedAlarmIDs.Contains(alarm.ID);
                clbAlarms.Items.Add(new Item(new EntityIdentifier(alarm), CoreServiceHelper.FormatName(alarm.InstallationID, alarm.LocalizedName)), selected);
            }

            clbVideoSources.Items.Clear();
            foreach (Guid installationID in CoreServiceHelper.GetInstallationIDs())
            {
                InstallationSettings s = conf.GetInstallationSettings(installationID);
                foreach (IEntity e in CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopiesByType(EntityType.VideoSource))
                {
                    bool selected = s != null && s.ArchiveSelectedVideoSourceIDs.Contains(e.ID);
                    clbVideoSources.Items.Add(new Item(new EntityIdentifier(e), CoreServiceHelper.FormatName(installationID, e.LocalizedName)), selected);
                }
            }

            AlarmFilterMode = state.SelectionMode;
            cbManualRecordings.Checked = state.ManualRecording;
            try
            {
                LowestAlarmPriority = state.LowestPriority;
                HighestAlarmPriority = state.HighestPriortiy;
            }
            catch (ArgumentOutOfRangeException)
            {
                // A remembered level outside the range keeps the slider where it was.
            }
            onModeChanged(this, EventArgs.Empty);
        }

        /// <summary> Remembers the current selection per installation and the dialog's choices. </summary>
        public void updateConfiguration()
        {
            Configuration conf = Configuration.Conf;
            if (conf.ArchiveSelectionState == null)
                conf.ArchiveSelectionState = new ArchiveSelectionState();
            ArchiveSelectionState state = conf.ArchiveSelectionState;

            foreach (Guid installationID in CoreServiceHelper.GetInstallationIDs())
            {
                InstallationSettings s = conf.GetInstallationSettings(installationID);
                if (s == null)
                    continue;
                s.ArchiveSelectedAlarmIDs = idsOf(FilterListAlarmIDs, installationID);
                s.ArchiveSelectedVideoSourceIDs = idsOf(FilterListVideoSourceIDs, installationID);
            }
            state.SelectionMode = AlarmFilterMode;
            state.ManualRecording = FilterManualAlarmRecordings;
            state.LowestPriority = LowestAlarmPriority;
            state.HighestPriortiy = HighestAlarmPriority;
        }

        private static List<long> idsOf(List<EntityIdentifier> ids, Guid installationID)
        {
            return ids.FindAll(delegate(EntityIdentifier id) { return id.InstallationID == installationID; })
                .ConvertAll(delegate(EntityIdentifier id) { return id.EntityID; });
        }

        /// <summary> A list entry: the entity's identifier, shown by its name. </summary>
        private class Item
        {
            public readonly EntityIdentifier ID;
            private readonly string _text;

            public Item(EntityIdentifier id, string text)
            {
                ID = id;
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
