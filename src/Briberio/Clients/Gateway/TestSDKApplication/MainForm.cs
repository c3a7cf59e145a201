using System;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
    /// <summary>
    /// The test program's window: log on to a gateway, pick a profile, browse its tree (right
    /// click for the device's commands, double click a camera for live video), watch live and
    /// playback video, change the password and test the latency.
    /// </summary>
    public class MainForm : Form
    {
        private static readonly Size VideoSize = new Size(320, 240);

        private GatewayConnection _connection;
        private VideoPlaybackGroup _playbackGroup;
        private string _newPassword;

        private TextBox _textHost;
        private NumericUpDown _numericPort;
        private TextBox _textUser;
        private TextBox _textPassword;
        private Button _buttonLogOn;
        private ComboBox _comboProfile;
        private Button _buttonReload;
        private Button _buttonPassword;
        private Button _buttonLatency;
        private TreeView _profileTree;
        private ContextMenuStrip _contextMenuNode;
        private ToolStrip _playbackToolStrip;
        private FlowLayoutPanel _videoPanel;
        private TextBox _textLog;

        /// <summary>
        /// Arguments: [host [port [user [password]]]]; with a user and password it logs on at once.
        /// </summary>
        public MainForm(string[] aArgs)
        {
            InitializeComponent();
            if (aArgs.Length > 0) _textHost.Text = aArgs[0];
            if (aArgs.Length > 1) _numericPort.Value = int.Parse(aArgs[1]);
            if (aArgs.Length > 2) _textUser.Text = aArgs[2];
            if (aArgs.Length > 3)
            {
                _textPassword.Text = aArgs[3];
                Shown += delegate { LogOn(); };
            }
            UpdateButtons();
        }

        #region Log on and session

        private bool LoggedIn
        {
            get { return _connection != null && _connection.ProfileService.UserStatus == UserStatus.LoggedIn; }
        }

        private void OnButtonLogOn_Click(object sender, EventArgs e)
        {
            if (LoggedIn)
            {
                _connection.ProfileService.LogOff();
            }
            else
            {
                LogOn();
            }
        }

        private void LogOn()
        {
            if (_connection != null)
            {
                _connection.Disconnect();
            }
            _connection = new GatewayConnection();
            _connection.ProfileService.ApplicationName = "Gateway SDK test application";
            _connection.ProfileService.UserStatusChanged += OnUserStatusChanged;
            _connection.ProfileService.ProfileEventReceived += OnProfileEventReceived;
            _connection.ProfileService.UserSettingsResponse += OnUserSettingsResponse;
            _connection.RecorderService.RecorderEventReceived += OnRecorderEventReceived;
            _connection.ConnectionStatusChanged += OnConnectionStatusChanged;
            _connection.TestResponse += OnTestResponse;
            _connection.SessionError += OnSessionError;
            try
            {
                _connection.Connect(_textHost.Text, (int)_numericPort.Value);
            }
            catch (SocketException lException)
            {
                Log("Cannot connect to " + _textHost.Text + ":" + _numericPort.Value + ": " + lException.Message);
                return;
            }
            _connection.LogOn(_textUser.Text, _textPassword.Text);
        }

        private void OnUserStatusChanged(object sender, AuthenticationEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<AuthenticationEventArgs>(OnUserStatusChanged), new object[] { sender, e });
                return;
            }
            if (sender != _connection.ProfileService)
            {
                return;
            }
            Log("User " + _connection.ProfileService.UserStatus + ": " + e.Status);
            if (_connection.ProfileService.UserStatus == UserStatus.LoggedIn)
            {
                _playbackGroup = _connection.RecorderService.VideoStreamingService.CreatePlaybackGroup();
            }
            else if (_connection.ProfileService.UserStatus != UserStatus.LogOnError)
            {
                ClearSession();
                if (e.Status == AuthenticationStatus.ForceClose)
                {
                    Close();
                    return;
                }
            }
            UpdateButtons();
        }

        private void ClearSession()
        {
            foreach (Control lControl in _videoPanel.Controls.Find("video", false))
            {
                lControl.Dispose();
            }
            _profileTree.Nodes.Clear();
            _comboProfile.Items.Clear();
            _playbackGroup = null;
        }

        private void OnProfileEventReceived(object sender, ProfileEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ProfileEventArgs>(OnProfileEventReceived), new object[] { sender, e });
                return;
            }
            ProfileService lProfiles = (ProfileService)sender;
            Log("Profile event: " + e.EventType);
            switch (e.EventType)
            {
                case ProfileEventType.ProfileNamesReceived:
                    string lSelected = _comboProfile.SelectedItem as string;
                    _comboProfile.Items.Clear();
                    foreach (string lName in lProfiles.ProfileNames)
                    {
                        _comboProfile.Items.Add(lName);
                    }
                    int lIndex = lSelected != null ? _comboProfile.Items.IndexOf(lSelected) : -1;
                    _comboProfile.SelectedIndex = lIndex >= 0 ? lIndex : (_comboProfile.Items.Count > 0 ? 0 : -1);
                    break;
                case ProfileEventType.ProfileReceived:
                    ShowProfile(lProfiles.CurrentProfile);
                    break;
                case ProfileEventType.LanguageHasChanged:
                    Log("Language: " + lProfiles.Language);
                    break;
            }
        }

        private void OnComboProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoggedIn && _comboProfile.SelectedItem != null)
            {
                _connection.ProfileService.GetProfile((string)_comboProfile.SelectedItem);
            }
        }

        private void OnButtonReload_Click(object sender, EventArgs e)
        {
            _connection.ProfileService.ReloadProfile();
        }

        private void OnConnectionStatusChanged(object sender, EventArgs e)
        {
            Log("Connection: " + ((GatewayConnection)sender).ConnectionStatus);
        }

        private void OnRecorderEventReceived(object sender, RecorderEventArgs e)
        {
            Log(string.Format("Recorder event: {0} {1} {2}", e.DeviceNode.Name, e.EventType, e.Status));
        }

        private void OnSessionError(object sender, System.IO.ErrorEventArgs e)
        {
            Log("Session error: " + e.GetException().Message);
        }

        #endregion

        #region Profile tree

        private void ShowProfile(SiteNode aProfile)
        {
            _profileTree.BeginUpdate();
            _profileTree.Nodes.Clear();
            if (aProfile != null)
            {
                TreeNode lRoot = new ProfileTreeNode(aProfile, _profileTree);
                AddChildren(lRoot, aProfile);
                _profileTree.Nodes.Add(lRoot);
                _profileTree.ExpandAll();
            }
            _profileTree.EndUpdate();
        }

        private void AddChildren(TreeNode aTreeNode, SiteNode aSite)
        {
            foreach (ProfileNode lNode in aSite.Children)
            {
                TreeNode lTreeNode;
                if (lNode is CameraNode)
                {
                    lTreeNode = new CameraProfileTreeNode((CameraNode)lNode, _connection.RecorderService, _profileTree);
                }
                else if (lNode is DigitalOutputNode)
                {
                    lTreeNode = new OutputProfileTreeNode((DigitalOutputNode)lNode, _connection.RecorderService, _profileTree);
                }
                else
                {
                    lTreeNode = new ProfileTreeNode(lNode, _profileTree);
                }
                if (lNode is SiteNode)
                {
                    AddChildren(lTreeNode, (SiteNode)lNode);
                }
                aTreeNode.Nodes.Add(lTreeNode);
            }
        }

        private void OnProfileTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            _profileTree.SelectedNode = e.Node;
            _contextMenuNode.Items.Clear();
            CameraProfileTreeNode lCamera = e.Node as CameraProfileTreeNode;
            OutputProfileTreeNode lOutput = e.Node as OutputProfileTreeNode;
            if (lCamera != null)
            {
                _contextMenuNode.Items.Add("Live video", null, delegate { OpenVideo(lCamera, false); });
                _contextMenuNode.Items.Add("Playback video", null, delegate { OpenVideo(lCamera, true); });
                ToolStripMenuItem lSearch = new ToolStripMenuItem("Activity search");
                foreach (SearchType lType in Enum.GetValues(typeof(SearchType)))
                {
                    SearchType lSearchType = lType;
                    lSearch.DropDownItems.Add(lType.ToString() + "...", null, delegate { SearchActivity(lCamera, lSearchType); });
                }
                _contextMenuNode.Items.Add(lSearch);
            }
            else if (lOutput != null)
            {
                _contextMenuNode.Items.Add("Pulse", null, delegate { if (lOutput.Channel != null) lOutput.Channel.Pulse(); });
                _contextMenuNode.Items.Add("Toggle", null, delegate { if (lOutput.Channel != null) lOutput.Channel.Toggle(); });
            }
            if (_contextMenuNode.Items.Count > 0)
            {
                _contextMenuNode.Show(_profileTree, e.Location);
            }
        }

        private void OnProfileTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            CameraProfileTreeNode lCamera = e.Node as CameraProfileTreeNode;
            if (lCamera != null)
            {
                OpenVideo(lCamera, false);
            }
        }

        private void SearchActivity(CameraProfileTreeNode aCamera, SearchType aType)
        {
            using (SearchDialog lDialog = new SearchDialog())
            {
                lDialog.SearchTime = DateTime.Now;
                lDialog.ShowDialog(this);
                if (lDialog.DoSearch)
                {
                    IActivityProvider lProvider = aCamera.ActivityProvider;
                    if (lProvider == null)
                    {
                        Log(aCamera.ProfileNode.Name + " is offline");
                        return;
                    }
                    lProvider.SearchActivity(lDialog.SearchTime, aType);
                }
            }
        }

        #endregion

        #region Video

        private void OpenVideo(CameraProfileTreeNode aCamera, bool aPlayback)
        {
            CameraNode lCamera = (CameraNode)aCamera.DeviceNode;
            VideoStreamingGroup lGroup = aPlayback ? (VideoStreamingGroup)_playbackGroup
                                                   : _connection.RecorderService.VideoStreamingService.RealtimeGroup;
            VideoStreamingChannel lChannel = lGroup == null ? null : lGroup.CreateVideoStreamingChannel(lCamera, VideoSize);
            if (lChannel == null)
            {
                Log("Cannot open " + (aPlayback ? "playback" : "live") + " video of " + lCamera.Name);
                return;
            }
            PtzCameraChannel lPtz = null;
            if (!aPlayback && lCamera is PtzCameraNode)
            {
                lPtz = _connection.RecorderService.CreatePtzCameraChannel((PtzCameraNode)lCamera);
            }

            VideoStreamControl lControl = new VideoStreamControl(lChannel, lPtz);
            lControl.Name = "video";
            lControl.SetFrameSize(VideoSize);
            lControl.CloseVideoStream += OnVideoStreamControl_CloseVideoStream;
            _videoPanel.Controls.Add(lControl);
            lChannel.Subscribe();
            if (lPtz != null)
            {
                lPtz.TakeOwnership();
            }
        }

        /// <summary>
        /// A closed video control leaves its panel by itself; its stream is unsubscribed here.
        /// </summary>
        private void OnVideoStreamControl_CloseVideoStream(object sender, EventArgs e)
        {
            ((VideoStreamingChannel)sender).Unsubscribe();
        }

        private void OnPlayFrom_Click(object sender, EventArgs e)
        {
            if (_playbackGroup == null)
            {
                return;
            }
            using (SearchDialog lDialog = new SearchDialog())
            {
                lDialog.SearchTime = DateTime.Now.AddMinutes(-10);
                lDialog.ShowDialog(this);
                if (lDialog.DoSearch)
                {
                    _playbackGroup.Play(Helper.ToEpochTimeMillis(lDialog.SearchTime));
                }
            }
        }

        private void OnPlaybackCommand_Click(object sender, EventArgs e)
        {
            if (_playbackGroup == null)
            {
                return;
            }
            switch ((string)((ToolStripItem)sender).Tag)
            {
                case "play": _playbackGroup.Play(); break;
                case "stop": _playbackGroup.Stop(); break;
                case "rewind": _playbackGroup.Rewind(1); break;
                case "forward": _playbackGroup.Forward(1); break;
                case "previous": _playbackGroup.PreviousFrame(); break;
                case "next": _playbackGroup.NextFrame(); break;
            }
        }

        #endregion

        #region Password and latency

        private void OnButtonPassword_Click(object sender, EventArgs e)
        {
            using (Form lDialog = new Form())
            {
                TextBox lOld = new TextBox();
                TextBox lNew = new TextBox();
                lOld.PasswordChar = lNew.PasswordChar = '*';
                lOld.SetBounds(120, 12, 150, 20);
                lNew.SetBounds(120, 40, 150, 20);
                Label lOldLabel = new Label();
                lOldLabel.Text = "Old password";
                lOldLabel.SetBounds(12, 15, 100, 20);
                Label lNewLabel = new Label();
                lNewLabel.Text = "New password";
                lNewLabel.SetBounds(12, 43, 100, 20);
                Button lOk = new Button();
                lOk.Text = "Change";
                lOk.DialogResult = DialogResult.OK;
                lOk.SetBounds(120, 72, 74, 26);
                Button lCancel = new Button();
                lCancel.Text = "Cancel";
                lCancel.DialogResult = DialogResult.Cancel;
                lCancel.SetBounds(198, 72, 74, 26);
                lDialog.Controls.AddRange(new Control[] { lOldLabel, lOld, lNewLabel, lNew, lOk, lCancel });
                lDialog.AcceptButton = lOk;
                lDialog.CancelButton = lCancel;
                lDialog.Text = "Change password";
                lDialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                lDialog.StartPosition = FormStartPosition.CenterParent;
                lDialog.ClientSize = new Size(284, 108);
                if (lDialog.ShowDialog(this) == DialogResult.OK && LoggedIn)
                {
                    _newPassword = lNew.Text;
                    _connection.ProfileService.UpdateSettings(lOld.Text, lNew.Text);
                }
            }
        }

        private void OnUserSettingsResponse(object sender, UserSettingsEventArgs e)
        {
            Log("Password change: " + e.Status);
            if (e.Status == UserSettingsStatus.UserSettingsUpdateOk)
            {
                ((ProfileService)sender).SaveNewPassword(_newPassword);
            }
        }

        private void OnButtonLatency_Click(object sender, EventArgs e)
        {
            _connection.SendTest();
        }

        private void OnTestResponse(object sender, TestResponseEventArgs e)
        {
            Log(string.Format("Latency: {0:0.0} ms", e.Delay));
        }

        #endregion

        #region Form

        private void UpdateButtons()
        {
            bool lLoggedIn = LoggedIn;
            _buttonLogOn.Text = lLoggedIn ? "Log off" : "Log on";
            _comboProfile.Enabled = _buttonReload.Enabled = _buttonPassword.Enabled = _buttonLatency.Enabled = lLoggedIn;
            _playbackToolStrip.Enabled = lLoggedIn;
        }

        private void Log(string aText)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(Log), aText);
                return;
            }
            _textLog.AppendText(DateTime.Now.ToString("HH:mm:ss ") + aText + Environment.NewLine);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (LoggedIn)
            {
                _connection.ProfileService.LogOff();
            }
            else if (_connection != null)
            {
                _connection.Disconnect();
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            FlowLayoutPanel lLogOnPanel = new FlowLayoutPanel();
            lLogOnPanel.Dock = DockStyle.Top;
            lLogOnPanel.Height = 32;
            lLogOnPanel.Padding = new Padding(4);
            _textHost = new TextBox();
            _textHost.Text = "127.0.0.1";
            _textHost.Width = 100;
            _numericPort = new NumericUpDown();
            _numericPort.Maximum = 65535;
            _numericPort.Value = 18000;
            _numericPort.Width = 65;
            _textUser = new TextBox();
            _textUser.Width = 90;
            _textPassword = new TextBox();
            _textPassword.PasswordChar = '*';
            _textPassword.Width = 90;
            _buttonLogOn = new Button();
            _buttonLogOn.Click += OnButtonLogOn_Click;
            _comboProfile = new ComboBox();
            _comboProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboProfile.SelectedIndexChanged += OnComboProfile_SelectedIndexChanged;
            _buttonReload = new Button();
            _buttonReload.Text = "Reload";
            _buttonReload.Click += OnButtonReload_Click;
            _buttonPassword = new Button();
            _buttonPassword.Text = "Password...";
            _buttonPassword.Click += OnButtonPassword_Click;
            _buttonLatency = new Button();
            _buttonLatency.Text = "Latency";
            _buttonLatency.Click += OnButtonLatency_Click;
            lLogOnPanel.Controls.AddRange(new Control[] {
                NewLabel("Host"), _textHost, NewLabel("Port"), _numericPort, NewLabel("User"), _textUser,
                NewLabel("Password"), _textPassword, _buttonLogOn, NewLabel("Profile"), _comboProfile,
                _buttonReload, _buttonPassword, _buttonLatency });

            _profileTree = new TreeView();
            _profileTree.Dock = DockStyle.Left;
            _profileTree.Width = 240;
            _profileTree.NodeMouseClick += OnProfileTree_NodeMouseClick;
            _profileTree.NodeMouseDoubleClick += OnProfileTree_NodeMouseDoubleClick;
            _contextMenuNode = new ContextMenuStrip();

            _playbackToolStrip = new ToolStrip();
            _playbackToolStrip.Dock = DockStyle.Top;
            _playbackToolStrip.Items.Add(new ToolStripLabel("Playback:"));
            _playbackToolStrip.Items.Add("Play from...", null, OnPlayFrom_Click);
            AddPlaybackButton("Play", "play");
            AddPlaybackButton("Stop", "stop");
            AddPlaybackButton("Rewind x2", "rewind");
            AddPlaybackButton("Forward x2", "forward");
            AddPlaybackButton("Previous frame", "previous");
            AddPlaybackButton("Next frame", "next");

            _videoPanel = new FlowLayoutPanel();
            _videoPanel.Dock = DockStyle.Fill;
            _videoPanel.AutoScroll = true;
            _videoPanel.BackColor = Color.DimGray;

            _textLog = new TextBox();
            _textLog.Dock = DockStyle.Bottom;
            _textLog.Multiline = true;
            _textLog.ReadOnly = true;
            _textLog.ScrollBars = ScrollBars.Vertical;
            _textLog.Height = 110;

            Controls.Add(_videoPanel);
            Controls.Add(_playbackToolStrip);
            Controls.Add(_profileTree);
            Controls.Add(_textLog);
            Controls.Add(lLogOnPanel);
            ClientSize = new Size(1100, 640);
            Text = "Gateway SDK test application";
        }

        private void AddPlaybackButton(string aText, string aCommand)
        {
            ToolStripItem lItem = _playbackToolStrip.Items.Add(aText, null, OnPlaybackCommand_Click);
            lItem.Tag = aCommand;
        }

        private static Label NewLabel(string aText)
        {
            Label lLabel = new Label();
            lLabel.Text = aText;
            lLabel.AutoSize = true;
            lLabel.Margin = new Padding(3, 6, 0, 0);
            return lLabel;
        }

        #endregion
    }
}
