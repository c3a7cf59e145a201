/*
 * Shows a small bar with a digital-zoom icon, a PTZ icon, an audio icon with a volume slider, and
 * an optional label naming whoever holds the PTZ lock. Each icon's state is kept as an int that
 * matches one of the nested enums. Its setter redraws the icon in a normal or alarm variant, and a
 * click moves it to the next state and raises an event. Init must run first: it loads the shared
 * AudioSettings behind Volume, Mute and PermanentOn and sets the width for the groups that are
 * shown. ShowTab starts a timer whose ticks keep the bar open while the cursor is over it and hide
 * it otherwise.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Audios;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.GridObjects
{
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the Visual Studio designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class TabOpenController : Utils.RoundCornerControl
    {
        /// <summary>
        /// Stored as int in _audioState. UpdateAudioStateIcons switches on the literals 0, 1 and 3,
        /// so notAvailable (2) and any other value fall to its default branch.
        /// </summary>
        public enum AudioStates
        {
            audioActivated = 0,
            audioMuted,
            notAvailable,
            audioActivatedPermanent
        }

        /// <summary>
        /// Clicking the PTZ icon only toggles between the active and inactive state of the same
        /// lock owner. notActiveLockedByForeigner and notAvailable are left unchanged by a click.
        /// </summary>
        public enum PTZStates
        {
            notActiveNotLocked = 0,
            notActiveLockedByMe,
            notActiveLockedByForeigner,
            activeNotLocked,
            activeLockedByMe,
            notAvailable
        }

        /// <summary>
        /// The initial value of _digitalZoomState is 1, i.e. digitalZoomDeactivated.
        /// </summary>
        public enum DigitalZoomStates
        {
            digitalZoomActive = 0,
            digitalZoomDeactivated
        }

        #region public data

        /// <summary>
        /// Returns 0 while settings is null. The setter is ignored until Init has loaded settings.
        /// </summary>
        public int Volume
        {
            get { return settings!= null? settings.Volume : 0; }
            set { if (settings != null) settings.Volume = value; }
        }

        public bool Mute
        {
            // Reports muted while settings is null, so updateAudioValues before Init shows the
            // muted icon.
            get { return settings != null ? settings.Mute : true; }
            set { if (settings != null) settings.Mute = value; }
        }

        public bool PermanentOn
        {
            // Like Mute, this reads true and ignores writes while settings is null.
            get { return settings != null ? settings.PermanentOn : true; }
            set { if (settings != null) settings.PermanentOn = value; }
        }

        /// <summary>
        /// Assigned by Init from AudioSettings.GetSettings(id). Volume, Mute and PermanentOn read
        /// and write through it.
        /// </summary>
        public AudioSettings settings;

        #endregion
        #region private data

        /// <summary>
        /// Milliseconds. Any click, slider move, or tick with the cursor inside switches the timer
        /// to this interval, so the bar closes about half a second after the cursor leaves.
        /// </summary>
        private int shortTimerInterval = 500;
        /// <summary>
        /// Set by ShowTab so a freshly shown bar stays open for 2.5 seconds before the first cursor
        /// check.
        /// </summary>
        private int longTimerInterval = 2500;

        /// <summary>
        /// The setters redraw only on change, so this start value must match the audio image set in
        /// InitializeComponent.
        /// </summary>
        private int _audioState = 0; // corresponds to AudioStates ; states: audioactivated, audiomuted, no permission
        private int _ptzState = 0;   // corresponds to PTZStates ; states: not activated, active, not active and by me locked, active and by me locked, not locked by me but from another, no permission

        /// <summary>
        /// Starts at digitalZoomDeactivated, matching the zoom image set in InitializeComponent.
        /// Otherwise the first assignment of 1 would not redraw.
        /// </summary>
        private int _digitalZoomState = 1; //digital Zoom Active? ; states : aktiviert, deaktiviert

        /// <summary>
        /// Chooses the alarm image set and the alarm colours for every icon, separator and
        /// background.
        /// </summary>
        private bool useAlarmColor = false;

        /// <summary>
        /// Recorded by Init. SetLockerName reads them to decide which elements to move and how wide
        /// the bar becomes.
        /// </summary>
        private bool ShowAudio, ShowPTZ;

        #endregion
        #region events

        /// <summary>
        /// Raised after each audio click that changes state and after each slider move, carrying
        /// the current Volume and Mute.
        /// </summary>
        public event AudioChangedEventHandler AudioChangedEvent;
        public event EventHandler PTZChangedEvent;
        public event EventHandler ZoomChangedEvent;

        #endregion

        /// <summary>
        /// The bar starts hidden and becomes visible only through ShowTab. LockerName is built
        /// after InitializeComponent because its position uses the designer panel widths.
        /// </summary>
        public TabOpenController()
            : base(1)
        {
            this.InitializeComponent();
            Visible = false;

            LockerName = new System.Windows.Forms.Label();
            LockerName.SuspendLayout();
            LockerName.Text = "";
            LockerName.TextAlign = ContentAlignment.TopLeft;
            LockerName.BackColor = Color.Transparent;
            LockerName.BorderStyle = BorderStyle.None;
            LockerName.AutoSize = true;
            LockerName.Height = 20;
            LockerName.Visible = false;

            // Puts the label right after the zoom icon, first separator and PTZ icon, 8 px from
            // the top. SetLockerName later moves the audio group past it.
            LockerName.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width, 8);

            Controls.Add(LockerName);

            LockerName.ResumeLayout();
        }

        /// <summary>
        /// Call once before use. It loads settings for id and syncs the slider and audio icon, then
        /// hides and repacks the groups. When both groups are shown, the width stays as the
        /// resources define it.
        /// </summary>
        public Error Init(long id, bool showAudio, bool showPTZ)
        {
            settings = AudioSettings.GetSettings(id);
            this.updateAudioValues();

            ShowAudio = showAudio;
            ShowPTZ = showPTZ;

            this.panelAudioIcon.Visible = showAudio;
            this.trackSpeaker.Visible = showAudio;

            this.panelPTZIcon.Visible = showPTZ;

            this.separator1.Visible = showPTZ;
            this.separator2.Visible = showAudio;

            // Example for PTZ only: zoom 30, separator 2 and PTZ 30 give a width of 62, cutting
            // off the hidden audio group on the right.
            if (showPTZ && !showAudio)
                this.Width = panelPTZIcon.Width + panelZoomIcon.Width + separator1.Width;
            if (!showPTZ && !showAudio)
                this.Width = panelZoomIcon.Width;

            // With audio but no PTZ, the audio group shifts left into the PTZ slot. Example: zoom
            // 30, separator 2, audio icon 30 and the fixed 100 px slider give 30+2+30+100-5 = 157.
            if (!showPTZ && showAudio)
            {
                this.Width = panelZoomIcon.Width + separator1.Width + panelAudioIcon.Width + trackSpeaker.Width-5;
                // The slider starts 5 px before the audio icon ends, so they overlap. This is why
                // the width above also subtracts 5.
                this.trackSpeaker.Location = new Point(panelZoomIcon.Width + separator1.Width + panelAudioIcon.Width - 5, 6);
                this.trackSpeaker.BringToFront();
                this.panelAudioIcon.Location = new Point(panelZoomIcon.Width + separator1.Width, 0);
                this.panelAudioIcon.BringToFront();
                // separator1 is hidden in this case, so separator2 takes its place right after the
                // zoom icon.
                this.separator2.Location = new Point(panelZoomIcon.Width, this.separator1.Location.Y);
            }



            // The result is Error.OK on every path.
            return Error.OK;
        }

        /// <summary>
        /// BringToFront raises the bar above its sibling controls. The long interval gives the
        /// first grace period before CheckAndHide may hide it.
        /// </summary>
        public void ShowTab()
        {
            this.BringToFront();
            this.Visible = true;
            timer1.Interval = longTimerInterval;
            timer1.Start();
        }

        /// <summary>
        /// Stopping the timer here also ends the cursor checks until the next ShowTab.
        /// </summary>
        public void HideTab()
        {
            this.Visible = false;
            timer1.Stop();
        }

        /// <summary>
        /// The tooltip is reassigned only when the text differs by ordinal comparison, so repeated
        /// calls with the same text leave it alone.
        /// </summary>
        public void SetAudioToolTip(string text)
        {
            if (!String.Equals(myAudioToolTip.GetToolTip(panelAudioIcon), text, StringComparison.Ordinal))
                myAudioToolTip.SetToolTip(panelAudioIcon, text);
        }

        #region Audio

        /// <summary>
        /// Only a different value stores and redraws. Setting the current value again does nothing.
        /// </summary>
        public int AudioState
        {
            get { return _audioState; }
            set 
            {
                if (_audioState != value)
                {
                    _audioState = value;
                    UpdateAudioStateIcons();
                }
            }
        }

        /// <summary>
        /// Values are compared as literals. Case 2 and unknown values use the notAvailable images.
        /// </summary>
        private void UpdateAudioStateIcons()
        {
            switch (_audioState)
            {
                case 0://audioActivated
                    if (useAlarmColor)
                        panelAudioIcon.BackgroundImage = Resource1.rot_audio_aktiviert;
                    else	
                        panelAudioIcon.BackgroundImage = Resource1.gruen_audio_aktiviert;
                    break;
                case 1://audioMuted
                    if (useAlarmColor)
                        panelAudioIcon.BackgroundImage = Resource1.rot_audio_deaktiviert;
                    else
                        panelAudioIcon.BackgroundImage = Resource1.gruen_audio_deaktiviert;
                    break;
                case 3://audioActivatedPermanent
                    if (useAlarmColor)
                        panelAudioIcon.BackgroundImage = Resource1.audio_immer_aktiviert_roterRand_30x30;
                    else
                        panelAudioIcon.BackgroundImage = Resource1.audio_immer_aktiviert_30x30;
                    break;
                default://notAvailable
                    if (useAlarmColor)
                        panelAudioIcon.BackgroundImage = Resource1.rot_audio_keine_Berechtigung;
                    else
                        panelAudioIcon.BackgroundImage = Resource1.gruen_audio_keine_Berechtigung;
                    break;
            }
        }

        /// <summary>
        /// The slider value (0 to 100) is written straight into settings, and the event is raised
        /// on every scroll step. The short interval keeps the bar open while the user drags.
        /// </summary>
        private void trackSpeaker_Scroll(object sender, EventArgs e)
        {
            settings.Volume = trackSpeaker.Value;
            if (AudioChangedEvent != null)
                AudioChangedEvent(this, new AudioChangedEventArgs(Volume, Mute));

            timer1.Interval = shortTimerInterval;
        }

        /// <summary>
        /// With Ctrl held, activated or muted goes to permanent. Otherwise activated goes to muted,
        /// muted to activated, and permanent always to muted. Mute and PermanentOn are written to
        /// settings after the icon changes.
        /// </summary>
        private void panelAudioIcon_Click(object sender, EventArgs e)
        {
            if (_audioState == (int)AudioStates.audioActivated)
            {
                if (((Control.ModifierKeys & Keys.Control) == Keys.Control))
                {
                    //Ctrl is Down
                    AudioState = (int)AudioStates.audioActivatedPermanent;
                    Mute = false;
                    PermanentOn = true;
                }
                else
                {
                    AudioState = (int)AudioStates.audioMuted;
                    Mute = true;
                    PermanentOn = false;
                }
            }
            else if (_audioState == (int)AudioStates.audioActivatedPermanent)
            {
                AudioState = (int)AudioStates.audioMuted;
                Mute = true;
                PermanentOn = false;
            }
            else if (_audioState == (int)AudioStates.audioMuted)
            {
                if (((Control.ModifierKeys & Keys.Control) == Keys.Control))
                {
                    //Ctrl is Down
                    AudioState = (int)AudioStates.audioActivatedPermanent;
                    Mute = false;
                    PermanentOn = true;
                }
                else
                {
                    AudioState = (int)AudioStates.audioActivated;
                    Mute = false;
                    PermanentOn = false;
                }
            }
            else
            {
                // notAvailable ignores the click: no event is raised and the timer interval stays
                // unchanged.
                return;
            }

            if (AudioChangedEvent != null)
                AudioChangedEvent(this, new AudioChangedEventArgs(Volume, Mute));

            timer1.Interval = shortTimerInterval;
        }

        #endregion

        #region PTZ

        /// <summary>
        /// Same change-only redraw rule as AudioState.
        /// </summary>
        public int PTZState { get { return _ptzState; }
            set
            {
                if (_ptzState != value)
                {
                    _ptzState = value;
                    UpdatePTZStateIcons();
                }
            }       
        }

        /// <summary>
        /// Only acts when Init enabled PTZ. lockerName must not be null, and a name of 0 or 1
        /// characters hides the label and restores the normal layout.
        /// </summary>
        public void SetLockerName(string lockerName)
        {
            if (ShowPTZ)
            {
                if (lockerName.Length > 1)
                {
                    LockerName.Text = lockerName;
                    LockerName.Width = LockerName.PreferredWidth;
                    LockerName.Visible = true;

                    //change positions of other elements
                    if (ShowAudio)
                    {
                        // Everything after the PTZ icon moves right by the label's PreferredWidth.
                        // Example: a 40 px name with audio shown makes the bar 40 px wider than
                        // the layout without a name.
                        panelAudioIcon.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width + LockerName.PreferredWidth, 0);
                        trackSpeaker.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width + panelAudioIcon.Width - 5 + LockerName.PreferredWidth, 6);
                        separator2.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + LockerName.PreferredWidth, this.separator1.Location.Y);
                        this.Width = panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width + panelAudioIcon.Width - 5 + trackSpeaker.Width + LockerName.PreferredWidth;
                        // Refresh repaints at once, so the moved children and the new width appear
                        // together.
                        this.Refresh();
                    }
                    else
                    {
                        this.Width = (panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + LockerName.PreferredWidth);
                        this.Refresh();
                    }
                }
                else
                {
                    // The label stays in Controls but is hidden, and the positions are recomputed
                    // without its width.
                    LockerName.Visible = false;

                    //reset other elements to origin position
                    if (ShowAudio)
                    {
                        panelAudioIcon.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width, 0);
                        trackSpeaker.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width + panelAudioIcon.Width - 5, 6);
                        separator2.Location = new Point(panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width, this.separator1.Location.Y);
                        this.Width = panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width + separator2.Width + panelAudioIcon.Width - 5 + trackSpeaker.Width;
                        this.Refresh();
                    }
                    else
                    {
                        this.Width = (panelZoomIcon.Width + separator1.Width + panelPTZIcon.Width);
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Each PTZStates value has its own image. notAvailable and any value outside the enum use
        /// the notAvailable images.
        /// </summary>
        private void UpdatePTZStateIcons()
        {
            switch (_ptzState)
            {
                case (int)PTZStates.notActiveNotLocked:
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_deaktiviert;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_deaktiviert;
                    break;
                case (int)PTZStates.notActiveLockedByMe:
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_deaktiviert_von_mir_gesperrt;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_deaktiviert_von_mir_gesperrt;
                    break;
                case (int)PTZStates.notActiveLockedByForeigner:
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_deaktiviert_gesperrt;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_deaktiviert_gesperrt;
                    break;
                case (int)PTZStates.activeNotLocked:
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_aktiviert;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_aktiviert;
                    break;
                case (int)PTZStates.activeLockedByMe:
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_aktiviert_von_mir_gesperrt;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_aktiviert_von_mir_gesperrt;
                    break;
                default://notAvailable
                    if (useAlarmColor)
                        panelPTZIcon.BackgroundImage = Resource1.rot_ptz_keine_Berechtigung;
                    else
                        panelPTZIcon.BackgroundImage = Resource1.gruen_ptz_keine_Berechtigung;
                    break;
            }
        }

        /// <summary>
        /// Toggles active/inactive while keeping the lock owner. For example, activeLockedByMe
        /// becomes notActiveLockedByMe.
        /// </summary>
        private void panelPTZIcon_Click(object sender, EventArgs e)
        {
            if (_ptzState == (int)PTZStates.activeLockedByMe)
            {
                PTZState = (int)PTZStates.notActiveLockedByMe;
            }
            else if (_ptzState == (int)PTZStates.notActiveLockedByMe)
            {
                PTZState = (int)PTZStates.activeLockedByMe;
            }
            else if (_ptzState == (int)PTZStates.activeNotLocked)
            {
                PTZState = (int)PTZStates.notActiveNotLocked;
            }
            else if (_ptzState == (int)PTZStates.notActiveNotLocked)
            {
                PTZState = (int)PTZStates.activeNotLocked;
            }         

            // Raised after every click, even when the state stayed the same (foreign lock or
            // notAvailable).
            if (PTZChangedEvent != null)
                PTZChangedEvent(this, new EventArgs());

            timer1.Interval = shortTimerInterval;
        }

        #endregion

        #region Digital Zoom

        /// <summary>
        /// Redraws the zoom icon only when the value changes.
        /// </summary>
        public int DigitalZoomState
        {
            get { return _digitalZoomState; }
            set
            {
                if (_digitalZoomState != value)
                {
                    _digitalZoomState = value;
                    UpdateDigitalZoomStateIcons();
                }
            }       
        }

        /// <summary>
        /// Any value other than digitalZoomActive shows the deactivated image.
        /// </summary>
        private void UpdateDigitalZoomStateIcons()
        {
            switch (_digitalZoomState)
            {
                case (int)DigitalZoomStates.digitalZoomActive:
                    if (useAlarmColor)
                        panelZoomIcon.BackgroundImage = Resource1.rot_zoom_aktiviert;
                    else
                        panelZoomIcon.BackgroundImage = Resource1.gruen_zoom_aktiviert;
                    break;
                default: //DigitalZoomStates.digitalZoomDeactivated
                    if (useAlarmColor)
                        panelZoomIcon.BackgroundImage = Resource1.rot_zoom_deaktiviert;
                    else
                        panelZoomIcon.BackgroundImage = Resource1.gruen_zoom_deaktiviert;
                    break;
            }
        }

        /// <summary>
        /// Flips between the two zoom states. Any other value is kept, but ZoomChangedEvent is
        /// still raised.
        /// </summary>
        private void panelZoomIcon_Click(object sender, EventArgs e)
        {
            if (_digitalZoomState == (int)DigitalZoomStates.digitalZoomActive)
            {
                DigitalZoomState = (int)DigitalZoomStates.digitalZoomDeactivated;
            }
            else if (_digitalZoomState == (int)DigitalZoomStates.digitalZoomDeactivated)
            {
                DigitalZoomState = (int)DigitalZoomStates.digitalZoomActive;
            }

            if (ZoomChangedEvent != null)
                ZoomChangedEvent(this, new EventArgs());

            timer1.Interval = shortTimerInterval;
        }

        #endregion

        #region alarm

        private Label LockerName = new Label();
        /// <summary>
        /// Tooltip for the audio icon, set through SetAudioToolTip. The designer's toolTipAudio
        /// holds the slider's tooltip.
        /// </summary>
        private ToolTip myAudioToolTip = new ToolTip();

        /// <summary>
        /// On a change, all three icons and the colours are redrawn so the whole bar switches
        /// variant together.
        /// </summary>
        public bool UseAlarmColor
        {
            get { return useAlarmColor; }
            set
            {
                if (useAlarmColor != value)
                {
                    useAlarmColor = value;
                    UpdateAudioStateIcons();
                    UpdateDigitalZoomStateIcons();
                    UpdatePTZStateIcons();
                    UpdateControlColors();
                }
            }
        }

        /// <summary>
        /// Alarm mode uses white separators and GridObject.ColorAlarm behind the bar and slider.
        /// Otherwise it uses dim grey separators and GridObject.ColorSelected.
        /// </summary>
        private void UpdateControlColors()
        {
            if (useAlarmColor)
            {
                separator1.BackColor = Color.White;
                separator2.BackColor = Color.White;
                this.BackColor = GridObjects.GridObject.ColorAlarm;
                trackSpeaker.BackColor = GridObjects.GridObject.ColorAlarm;
            }
            else
            {
                separator1.BackColor = Color.DimGray;
                separator2.BackColor = Color.DimGray;
                this.BackColor = GridObjects.GridObject.ColorSelected;
                trackSpeaker.BackColor = GridObjects.GridObject.ColorSelected;
            }
        }

        #endregion
        #region private methods


        /// <summary>
        /// Mute takes precedence: muted settings show audioMuted even when PermanentOn is true.
        /// TrackBar.Value throws ArgumentOutOfRangeException outside 0 to 100, so a stored Volume
        /// must stay in that range.
        /// </summary>
        private void updateAudioValues()
        {
            this.trackSpeaker.Value = this.Volume;

            if (this.Mute)
                AudioState = (int)AudioStates.audioMuted;
            else if (this.PermanentOn)
                AudioState = (int)AudioStates.audioActivatedPermanent;
            else
                AudioState = (int)AudioStates.audioActivated;
        }

        /// <summary>
        /// Each time the bar becomes visible, it reloads the shared settings so changes made
        /// elsewhere show up. Hiding it does nothing here.
        /// </summary>
        private void TabOpenController_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                updateAudioValues();
            }
        }

        #endregion

        /// <summary>
        /// Each tick re-checks the cursor, and the interval in force decides when the next check
        /// happens.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            CheckAndHide();
        }

        /// <summary>
        /// TabOpen-Icon Timer: checks the current cursor position, to always 
        /// keep the TabOpen-Icons visible if the mouse is inside of the button
        /// bar and to automatically hide the control elements if it isn't.
        /// </summary>
        public void CheckAndHide()
        {
            // Cursor.Position is in screen coordinates, so Location is converted through Parent,
            // which must be set. A cursor inside keeps the bar open for another 500 ms, while a
            // cursor outside hides it and stops the timer.
            Point currentCursorPosition = Cursor.Position;
            Point topButtonBarPosition = this.Parent.PointToScreen(this.Location);
            Rectangle topButtonBarRectangle = new Rectangle(topButtonBarPosition, this.Size);

            if (topButtonBarRectangle.Contains(currentCursorPosition))
            {
                timer1.Interval = shortTimerInterval;
            }
            else
            {
                this.HideTab();
            }
        }

        /// <summary>
        /// The components container owns timer1 and toolTipAudio, so disposing it stops and
        /// releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls. Sizes and locations come from the resource file, the slider
        /// is limited to 0 to 100 and 100 px wide, and ShowTab overrides the timer's 3000 ms
        /// interval before it ever starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabOpenController));
            this.trackSpeaker = new System.Windows.Forms.TrackBar();
            this.toolTipAudio = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelAudioIcon = new System.Windows.Forms.Panel();
            this.panelPTZIcon = new System.Windows.Forms.Panel();
            this.panelZoomIcon = new System.Windows.Forms.Panel();
            this.separator1 = new System.Windows.Forms.Panel();
            this.separator2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.trackSpeaker)).BeginInit();
            this.SuspendLayout();
            // 
            // trackSpeaker
            // 
            resources.ApplyResources(this.trackSpeaker, "trackSpeaker");
            this.trackSpeaker.CausesValidation = false;
            this.trackSpeaker.LargeChange = 10;
            this.trackSpeaker.Maximum = 100;
            this.trackSpeaker.MaximumSize = new System.Drawing.Size(100, 0);
            this.trackSpeaker.MinimumSize = new System.Drawing.Size(100, 0);
            this.trackSpeaker.Name = "trackSpeaker";
            this.trackSpeaker.TickFrequency = 0;
            this.trackSpeaker.TickStyle = System.Windows.Forms.TickStyle.None;
            this.toolTipAudio.SetToolTip(this.trackSpeaker, resources.GetString("trackSpeaker.ToolTip"));
            this.trackSpeaker.Value = 50;
            this.trackSpeaker.Scroll += new System.EventHandler(this.trackSpeaker_Scroll);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panelAudioIcon
            // 
            this.panelAudioIcon.BackgroundImage = SolneDor.IVS.GridObjects.Resource1.gruen_audio_aktiviert;
            resources.ApplyResources(this.panelAudioIcon, "panelAudioIcon");
            this.panelAudioIcon.Name = "panelAudioIcon";            
            this.panelAudioIcon.Click += new System.EventHandler(this.panelAudioIcon_Click);
            // 
            // panelPTZIcon
            // 
            this.panelPTZIcon.BackgroundImage = SolneDor.IVS.GridObjects.Resource1.gruen_ptz_deaktiviert;
            resources.ApplyResources(this.panelPTZIcon, "panelPTZIcon");
            this.panelPTZIcon.Name = "panelPTZIcon";            
            this.panelPTZIcon.Click += new System.EventHandler(this.panelPTZIcon_Click);
            // 
            // panelZoomIcon
            // 
            this.panelZoomIcon.BackgroundImage = SolneDor.IVS.GridObjects.Resource1.gruen_zoom_deaktiviert;
            resources.ApplyResources(this.panelZoomIcon, "panelZoomIcon");
            this.panelZoomIcon.Name = "panelZoomIcon";            
            this.panelZoomIcon.Click += new System.EventHandler(this.panelZoomIcon_Click);
            // 
            // separator1
            // 
            this.separator1.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.separator1, "separator1");
            this.separator1.Name = "separator1";
            // 
            // separator2
            // 
            this.separator2.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.separator2, "separator2");
            this.separator2.Name = "separator2";

            // 
            // TabOpenController
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.YellowGreen;
            this.Controls.Add(this.separator2);
            this.Controls.Add(this.separator1);
            this.Controls.Add(this.panelZoomIcon);
            this.Controls.Add(this.panelPTZIcon);
            this.Controls.Add(this.panelAudioIcon);
            this.Controls.Add(this.trackSpeaker);
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(36, 36);
            this.Name = "TabOpenController";
            this.VisibleChanged += new System.EventHandler(this.TabOpenController_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.trackSpeaker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container holding toolTipAudio and timer1, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TrackBar trackSpeaker;
        private ToolTip toolTipAudio;
        private Timer timer1;
        private Panel panelAudioIcon;
        private Panel panelPTZIcon;
        private Panel panelZoomIcon;
        private Panel separator1;
        private Panel separator2;






        #region Logging

        /// <summary>
        /// Class-wide log4net logger, named after TabOpenController.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion Logging
    }
}
