/*
 * Builds a fixed set of playback buttons as a Windows Forms user control and lays out only the
 * ones a caller passes to CreateButtons, in one horizontal row. Every transport button's click
 * handler first sets PlayState and then raises its own click event. Setting PlayState is
 * marshalled to the UI thread, raises PlayStateChanged when the value changes, and redraws the
 * pushed state so that at most one placed transport button looks pressed. The sync button stays
 * outside the play state: it swaps between two stored tooltip texts and raises
 * SynchronizedChanged. Pushed states are redrawn only after CreateButtons has run; before that the
 * state is only stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using log4net;
using Crownwood.DotNetMagic.Controls;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using System.Drawing;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// button control
    /// </summary>
    [ToolboxItem(false)]
    public class ButtonControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Used as the control's Name and, through getName, as the prefix of log messages.
        /// </summary>
        private const string _class = "ButtonControl";
        private const VisualStyle _bStyle = VisualStyle.IDE;
        private const bool _bAlwaysDrawBorder = true;
        /// <summary>
        /// Horizontal step between buttons, the 24 px width plus one pixel on each side. Three
        /// buttons land at x = 0, 26 and 52.
        /// </summary>
        private const int _bDeltaX = 26;  // 1 + labelsize + 1
        /// <summary>
        /// Extra gap a Separator entry adds. No control is created for it.
        /// </summary>
        private const int _bDeltaXSeparator = 4;

        /// <summary>
        /// Shared by all instances and named after the declaring type.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ToolTip toolTip1;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList2;

        /// <summary>
        /// Subclasses can override this to change the name shown in log prefixes.
        /// </summary>
        protected virtual string getName()
        {
            return _class;
        }

        #region Buttons
        /// <summary>
        /// Stays null until CreateButtons runs. It then holds only the placed buttons, in layout
        /// order, and setPlayState walks it to clear pushed states.
        /// </summary>
        private List<ButtonWithStyle> _cmds;
        /// <summary>
        /// The only placed button that setPlayState leaves untouched. Its pushed state is read by
        /// the Synchronized property.
        /// </summary>
        private ButtonWithStyle bSync;  //  synchronized
        private ButtonWithStyle bStop;  //  stop
        private ButtonWithStyle bPause;  //  pause
        private ButtonWithStyle bPlayForward;  //  play forwards
        private ButtonWithStyle bStepForward;  //  play forwards, 1 image
        private ButtonWithStyle bFastForward;  //  fast forwards
        private ButtonWithStyle bPlayBackward;  //  play backwards
        private ButtonWithStyle bStepBackward;  //  play backwards, 1 image
        private ButtonWithStyle bFastBackward;  //  fast backwards
        private ButtonWithStyle bSlowForward;  //  slow forwards
        private ButtonWithStyle bSlowBackward;  //  slow backwards
        #endregion
        /// <summary>
        /// Shared by every button. A change here should be matched in _bDeltaX, or buttons will
        /// overlap or leave gaps.
        /// </summary>
        private Size _bSize = new System.Drawing.Size(24,24);

        /// <summary>
        /// constructor; init
        /// </summary>
        public ButtonControl()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            // Must run after InitializeComponent, because it reads images from imageList1 and
            // registers tooltips on toolTip1, and both are created there.
            MyInitializeComponent();
        }

        /// <summary>
        /// dispose
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The image lists and the tooltip were created with the components container, so
            // disposing it releases them.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        public void MyDispose()
        {
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "Archiv_Button_Zeitlupe_Rueckwaerts_16x16.gif");
            this.imageList1.Images.SetKeyName(7, "Archiv_Button_Zeitlupe_Vorwaerts_16x16.gif");
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "");
            this.imageList2.Images.SetKeyName(5, "");
            // 
            // ButtonControl
            // 
            this.Name = _class;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// add buttons
        /// </summary>
        private void MyInitializeComponent()
        {
            ImageList il = this.imageList1;
            #region Button Objects

            // button Synchronized
            this.bSync = new ButtonWithStyle();
            this.bSync.ButtonStyle = ButtonStyle.CheckButton;
            this.bSync.Style = _bStyle;
            this.bSync.AlwaysDrawBorder = _bAlwaysDrawBorder; 
            this.bSync.Size = _bSize;
            this.bSync.Text = "";
            this.bSync.Image = il.Images[0];
            this.bSync.Click += new EventHandler(this.onSyncClick);
            this.bSync.Pushed = false; 
            this.bSync.Tag = String.Format(Constants.GetString("Tooltip.ButtonSync"), Constants.GetString("Tooltip.ButtonSyncOn"));
            this.toolTip1.SetToolTip(this.bSync, string.Format(Constants.GetString("Tooltip.ButtonSync"), Constants.GetString("Tooltip.ButtonSyncOff")));

            // button Stop
            this.bStop = new ButtonWithStyle();
            this.bStop.ButtonStyle = ButtonStyle.CheckButton;
            this.bStop.Style = _bStyle;
            this.bStop.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bStop.Size = _bSize;
            this.bStop.Text = "";
            this.bStop.Image = il.Images[1];
            this.bStop.Click += new EventHandler(this.onStopClick);
            this.bStop.Pushed = true;
            this.toolTip1.SetToolTip(this.bStop, Constants.GetString("Tooltip.ButtonStop"));

            // button Pause
            this.bPause = new ButtonWithStyle();
            this.bPause.ButtonStyle = ButtonStyle.CheckButton;
            this.bPause.Style = _bStyle;
            this.bPause.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bPause.Size = _bSize;
            this.bPause.Text = "";
            this.bPause.Image = il.Images[2];
            this.bPause.Click += new EventHandler(this.onPauseClick);
            this.bPause.Pushed = false;
            this.toolTip1.SetToolTip(this.bPause, Constants.GetString("Tooltip.ButtonPause"));

            // button PlayForward
            this.bPlayForward = new ButtonWithStyle();
            this.bPlayForward.ButtonStyle = ButtonStyle.CheckButton;
            this.bPlayForward.Style = _bStyle;
            this.bPlayForward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bPlayForward.Size = _bSize;
            this.bPlayForward.Text = "";
            this.bPlayForward.Image = il.Images[4];
            this.bPlayForward.Click += new EventHandler(this.onPlayForwardClick);
            this.bPlayForward.Pushed = false;
            this.toolTip1.SetToolTip(this.bPlayForward, Constants.GetString("Tooltip.ButtonPlayForward"));

            // button StepForward
            this.bStepForward = new ButtonWithStyle();
            this.bStepForward.ButtonStyle = ButtonStyle.PushButton;
            this.bStepForward.Style = _bStyle;
            this.bStepForward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bStepForward.Size = _bSize;
            this.bStepForward.Text = "";
            this.bStepForward.Image = il.Images[3];
            this.bStepForward.Click += new EventHandler(this.onStepForwardClick);
            this.bStepForward.Pushed = false;
            this.toolTip1.SetToolTip(this.bStepForward, Constants.GetString("Tooltip.ButtonStepForward"));

            // button FastForward
            this.bFastForward = new ButtonWithStyle();
            this.bFastForward.ButtonStyle = ButtonStyle.CheckButton;
            this.bFastForward.Style = _bStyle;
            this.bFastForward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bFastForward.Size = _bSize;
            this.bFastForward.Text = "";
            this.bFastForward.Image = il.Images[5];
            this.bFastForward.Click += new EventHandler(this.onFastForwardClick);
            this.bFastForward.Pushed = false;
            this.toolTip1.SetToolTip(this.bFastForward, Constants.GetString("Tooltip.ButtonFastForward"));

            // button PlayBackward
            this.bPlayBackward = new ButtonWithStyle();
            this.bPlayBackward.ButtonStyle = ButtonStyle.CheckButton;
            this.bPlayBackward.Style = _bStyle;
            this.bPlayBackward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bPlayBackward.Size = _bSize;
            this.bPlayBackward.Text = "";
            this.bPlayBackward.Image = ImageProcessing.FlipX((Image)il.Images[4].Clone());
            this.bPlayBackward.Click += new EventHandler(this.onPlayBackwardClick);
            this.bPlayBackward.Pushed = false;
            this.toolTip1.SetToolTip(this.bPlayBackward, Constants.GetString("Tooltip.ButtonPlayBackward"));

            // button StepBackward
            this.bStepBackward = new ButtonWithStyle();
            this.bStepBackward.ButtonStyle = ButtonStyle.PushButton;
            this.bStepBackward.Style = _bStyle;
            this.bStepBackward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bStepBackward.Size = _bSize;
            this.bStepBackward.Text = "";
            this.bStepBackward.Image = ImageProcessing.FlipX((Image)il.Images[3].Clone());
            this.bStepBackward.Click += new EventHandler(this.onStepBackwardClick);
            this.bStepBackward.Pushed = false;
            this.toolTip1.SetToolTip(this.bStepBackward, Constants.GetString("Tooltip.ButtonStepBackward"));

            // button FastBackward
            this.bFastBackward = new ButtonWithStyle();
            this.bFastBackward.ButtonStyle = ButtonStyle.CheckButton;
            this.bFastBackward.Style = _bStyle;
            this.bFastBackward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bFastBackward.Size = _bSize;
            this.bFastBackward.Text = "";
            this.bFastBackward.Image = ImageProcessing.FlipX((Image)il.Images[5].Clone());
            this.bFastBackward.Click += new EventHandler(this.onFastBackwardClick);
            this.bFastBackward.Pushed = false;
            this.toolTip1.SetToolTip(this.bFastBackward, Constants.GetString("Tooltip.ButtonFastBackward"));

            // button SlowBackward
            this.bSlowBackward = new ButtonWithStyle();
            this.bSlowBackward.ButtonStyle = ButtonStyle.CheckButton;
            this.bSlowBackward.Style = _bStyle;
            this.bSlowBackward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bSlowBackward.Size = _bSize;
            this.bSlowBackward.Text = "";
            this.bSlowBackward.Image = il.Images[6];
            this.bSlowBackward.Click += new EventHandler(this.onSlowBackwardClick);
            this.bSlowBackward.Pushed = false;
            this.toolTip1.SetToolTip(this.bSlowBackward, Constants.GetString("Tooltip.ButtonSlowBackward"));

            // button SlowForward
            this.bSlowForward = new ButtonWithStyle();
            this.bSlowForward.ButtonStyle = ButtonStyle.CheckButton;
            this.bSlowForward.Style = _bStyle;
            this.bSlowForward.AlwaysDrawBorder = _bAlwaysDrawBorder;
            this.bSlowForward.Size = _bSize;
            this.bSlowForward.Text = "";
            this.bSlowForward.Image = il.Images[7];
            this.bSlowForward.Click += new EventHandler(this.onSlowForwardClick);
            this.bSlowForward.Pushed = false;
            this.toolTip1.SetToolTip(this.bSlowForward, Constants.GetString("Tooltip.ButtonSlowForward"));
            #endregion
        }

        //--- Buttons

        /// <summary>
        /// create controls for buttons
        /// </summary>
        /// <param name="bDef">Button definition</param>
        public void CreateButtons(params Buttons[] bDef)
        {
            // Prefix for the warning logged on unknown entries.
            string _func = "[" + getName() + ".CreateButtons]";
            // Replaced on every call, so setPlayState only sees the buttons from the latest
            // layout.
            _cmds = new List<ButtonWithStyle>();
            // Trace for (Sync, Separator, Stop): Sync goes at 0 and left becomes 26. The separator
            // makes left 30. Stop goes at 30 and left becomes 56.
            int left = 0;  // next button left
            for (int i = 0; i < bDef.Length; i++)
            {
                ButtonWithStyle btn = null;
                // A separator only widens the gap; it adds nothing to Controls or _cmds.
                if (bDef[i] == Buttons.Separator)
                {
                    left += _bDeltaXSeparator;
                    continue;
                }
                // Each value maps to one prebuilt instance. Listing a value twice moves that same
                // button to the later position.
                switch (bDef[i])
                {
                    case Buttons.Sync:        btn = this.bSync;  break;
                    case Buttons.PlayBackward:            btn = this.bPlayBackward;  break;
                    case Buttons.StepBackward:            btn = this.bStepBackward;  break;
                    case Buttons.FastBackward:            btn = this.bFastBackward;  break;
                    case Buttons.StepForward:            btn = this.bStepForward;  break;
                    case Buttons.PlayForward:            btn = this.bPlayForward;  break;
                    case Buttons.FastForward:            btn = this.bFastForward;  break;
                    case Buttons.SlowForward:            btn = this.bSlowForward;  break;
                    case Buttons.SlowBackward:            btn = this.bSlowBackward;  break;
                    case Buttons.Pause:            btn = this.bPause;  break;
                    case Buttons.Stop:            btn = this.bStop;  break;
                }
                // Values with no case here are logged and skipped, and left does not advance, so
                // no hole is left in the row.
                if (btn == null)
                {
                    _log.Warn(_func + " Unknown Command : " + bDef[i]);
                    continue;
                }
                // A y of 1 leaves a one-pixel margin above each button.
                btn.Location = new System.Drawing.Point(left,1);
                Controls.Add(btn);
                _cmds.Add(btn); // keep reference for setPlayState
                // Advanced only for real buttons, after placement.
                left += _bDeltaX;
            }
        }
        #region Buttons

        /// <summary>
        /// event Synchronized changed
        /// </summary>
        public event System.Windows.Forms.MethodInvoker SynchronizedChanged;

        /// <summary>
        /// Raised without arguments, so listeners read the Synchronized property for the new value.
        /// </summary>
        protected void fireSynchronizedChanged()
        {
            if (this.SynchronizedChanged != null)
                this.SynchronizedChanged();
        }

        /// <summary>
        /// event play state changed
        /// </summary>
        public event System.Windows.Forms.MethodInvoker PlayStateChanged;

        /// <summary>
        /// Listeners read PlayState to learn the new state.
        /// </summary>
        protected void firePlayStateChanged()
        {
            if (this.PlayStateChanged != null)
                this.PlayStateChanged();
        }

        /// <summary>
        /// event pause clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker PauseClicked;

        /// <summary>
        /// Click-event of ButtonPause
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onPauseClick(Object sender, System.EventArgs e)
        {
            // The state is set before PauseClicked, so PlayStateChanged (if the state changed)
            // fires first and handlers already see Pause.
            PlayState = PlayState.Pause;
            if (PauseClicked != null)
                PauseClicked();
        }

        /// <summary>
        /// event stop clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker StopClicked;

        /// <summary>
        /// Click-event of ButtonStop
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onStopClick(Object sender, System.EventArgs e)
        {
            // Same order as pause: the state and its change event come first, then StopClicked.
            PlayState = PlayState.Stop;
            if (StopClicked != null)
                StopClicked();
        }

        /// <summary>
        /// event play forward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker PlayForwardClicked;

        /// <summary>
        /// Click-event of ButtonPlayForward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onPlayForwardClick(Object sender, System.EventArgs e)
        {
            // PlayForwardClicked handlers see PlayForward already applied and its button pressed.
            PlayState = PlayState.PlayForward;
            if (PlayForwardClicked != null)
                PlayForwardClicked();
        }

        /// <summary>
        /// event step forward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker StepForwardClicked;

        /// <summary>
        /// Click-event of ButtonStepForward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onStepForwardClick(Object sender, System.EventArgs e)
        {
            // setPlayState reports StepForward through PlayStateChanged and then stores Pause, so
            // PlayState already reads Pause when StepForwardClicked fires.
            PlayState = PlayState.StepForward;
            if (StepForwardClicked != null)
                StepForwardClicked();
        }

        /// <summary>
        /// event fast forward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker FastForwardClicked;

        /// <summary>
        /// Click-event of ButtonFastForward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onFastForwardClick(Object sender, System.EventArgs e)
        {
            // FastForwardClicked handlers see FastForward already applied.
            PlayState = PlayState.FastForward;
            if (FastForwardClicked != null)
                FastForwardClicked();
        }

        /// <summary>
        /// event play backward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker PlayBackwardClicked;

        /// <summary>
        /// Click-event of ButtonPlayBackward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onPlayBackwardClick(Object sender, System.EventArgs e)
        {
            // PlayBackwardClicked handlers see PlayBackward already applied.
            PlayState = PlayState.PlayBackward;
            if (PlayBackwardClicked != null)
                PlayBackwardClicked();
        }

        /// <summary>
        /// event step backward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker StepBackwardClicked;

        /// <summary>
        /// Click-event of ButtonStepBackward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onStepBackwardClick(Object sender, System.EventArgs e)
        {
            // Same as step forward: PlayStateChanged sees StepBackward, and StepBackwardClicked
            // then sees Pause.
            PlayState = PlayState.StepBackward;
            if (StepBackwardClicked != null)
                StepBackwardClicked();
        }

        /// <summary>
        /// event fast Backward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker FastBackwardClicked;

        /// <summary>
        /// Click-event of ButtonFastBackward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onFastBackwardClick(Object sender, System.EventArgs e)
        {
            // FastBackwardClicked handlers see FastBackward already applied.
            PlayState = PlayState.FastBackward;
            if (FastBackwardClicked != null)
                FastBackwardClicked();
        }

        /// <summary>
        /// event slow backward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker SlowBackwardClicked;

        /// <summary>
        /// Click-event of ButtonSlowBackward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onSlowBackwardClick(Object sender, System.EventArgs e)
        {
            // SlowBackwardClicked handlers see SlowBackward already applied.
            PlayState = PlayState.SlowBackward;
            if (SlowBackwardClicked != null)
                SlowBackwardClicked();
        }

        /// <summary>
        /// event slow forward clicked
        /// </summary>
        public event System.Windows.Forms.MethodInvoker SlowForwardClicked;

        /// <summary>
        /// Click-event of ButtonSlowForward
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onSlowForwardClick(Object sender, System.EventArgs e)
        {
            // SlowForwardClicked handlers see SlowForward already applied.
            PlayState = PlayState.SlowForward;
            if (SlowForwardClicked != null)
                SlowForwardClicked();
        }

        /// <summary>
        /// Click-event of ButtonSynchronized
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event arguments</param>
        protected void onSyncClick(Object sender, System.EventArgs e)
        {
            // Set tooltip text of SyncButton: get tooltip text (stored in tag) and swap tooltip text
            string tag = this.toolTip1.GetToolTip(this.bSync);
            // Tag holds the other of the two texts. At start the tooltip shows the Off text and
            // Tag holds On; each call exchanges them.
            this.toolTip1.SetToolTip(this.bSync, (string)this.bSync.Tag);
            this.bSync.Tag = tag;

            // Fired after the tooltip swap, so listeners see the updated text.
            this.fireSynchronizedChanged();
        }

        /// <summary>
        /// property Synchronized
        /// </summary>
        /// <value>synchronized</value>
        public bool Synchronized
        {
            // The button's pushed flag is the only storage for this value.
            get { return this.bSync.Pushed; }
            set 
            {
                // Without this guard, setting an unchanged value would still swap the tooltips and
                // fire SynchronizedChanged, leaving the tooltip out of step with the button.
                if (this.Synchronized == value)
                    return;
                this.bSync.Pushed = value;
                // Reuses the click handler so that a change from code swaps tooltips and raises
                // SynchronizedChanged just like a user click.
                this.onSyncClick(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// property PlayState
        /// </summary>
        /// <value>play state</value>
        public PlayState PlayState
        {
            // Returns the stored state. Step states never remain here, because setPlayState
            // replaces them with Pause.
            get { return _state; }
            set
            {
                setPlayState(value);
            }
        }
        /// <summary>
        /// Written only inside setPlayState, on the UI thread.
        /// </summary>
        private PlayState _state;

        /// <summary>
        /// Lets setPlayState re-enter itself through Control.Invoke.
        /// </summary>
        private delegate void SetPlayStateDelegate(PlayState state);

        private void setPlayState(PlayState state)
        {
            // Invoke runs the same method on the control's thread and blocks the caller until it
            // finishes. The return keeps the body from running a second time on the calling
            // thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetPlayStateDelegate(this.setPlayState),new Object[]{state});
                return;
            }
            // PlayStateChanged fires only on a real change, so setting the same state twice raises
            // it once.
            if (_state != state)
            {
                _state = state;
                firePlayStateChanged();
            }
            // Step states are transient. From Pause, each step click differs from the stored
            // Pause, so every click fires PlayStateChanged again.
            if (_state == PlayState.StepForward || _state == PlayState.StepBackward)
                _state = PlayState.Pause;
            // Before CreateButtons there are no placed buttons to redraw, so only the state is
            // kept.
            if (_cmds == null)
                return;
            // Clears all placed transport buttons first, so the switch below leaves at most one
            // pressed.
            for (int i = 0; i < _cmds.Count; i++)
                if (_cmds[i] != this.bSync)
                    _cmds[i].Pushed = false;
            // After a step the state is Pause, so the pause button shows pressed. A state not
            // listed here leaves every transport button released.
            switch (_state)
            {
                case PlayState.Stop:
                    this.bStop.Pushed = true;  break;
                case PlayState.Pause:
                    this.bPause.Pushed = true;  break;
                case PlayState.PlayForward:
                    this.bPlayForward.Pushed = true;  break;
                case PlayState.PlayBackward:
                    this.bPlayBackward.Pushed = true;  break;
                case PlayState.FastForward:
                    this.bFastForward.Pushed = true;  break;
                case PlayState.FastBackward:
                    this.bFastBackward.Pushed = true;  break;
                case PlayState.SlowForward:
                    this.bSlowForward.Pushed = true;  break;
                case PlayState.SlowBackward:
                    this.bSlowBackward.Pushed = true;  break;
            }
        }
        #endregion
    }
}
