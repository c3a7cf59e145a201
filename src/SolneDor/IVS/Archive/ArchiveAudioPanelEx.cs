/*
 * Plays back archived audio for one audio source in the archive grid, through one shared panel
 * instance. myInit tears down the previous stream and settings subscription, looks up the entity
 * and opens an audio-only camera stream whose frames arrive in OnNewImage. OnNewImage strips a
 * length-prefixed header from each frame and loads the payload into the SoundPlayer. The player's
 * tick and end events copy its position into audioActualTime and notify TimeChanged subscribers
 * while the panel is selected. Flags make sure registration and selected-registration with the
 * archive panel happen once each, and a selection made before registration is replayed once the
 * panel registers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;

namespace SolneDor.IVS.Archive
{
    [ToolboxItem(false)]
    public class ArchiveAudioPanelEx : UserLayer, IArchiveGridObjectEx
    {
        protected override string getName()
        {
            // The entity ID, or -1 when no entity is set, makes log prefixes such as the one in
            // onAudioSettingsChanged tell instances apart.
            return "ArchiveAudioPanelEx<" + (audioEntity != null ? audioEntity.ID : -1) + ">";
        }

        #region private members

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private SoundPlayer soundPlayer = null;

        /// <summary>
        /// The single instance built by GetInstance; miDelete_Click resets the panel through this
        /// field.
        /// </summary>
        private static ArchiveAudioPanelEx me = null;

        private SolneDor.IVS.Cameras.Camera camera = null;

        private SolneDor.IVS.Globals.AudioSourceEntity audioEntity = null;

        /// <summary>
        /// Play only starts audio when this is exactly 1.0, so any other playback speed silences
        /// the panel.
        /// </summary>
        private float speed = 1.0f;

        private AudioSettings _settings;
        private EventHandler _audioSettingsChanged;

        /// <summary>
        /// Position reported by the Time property, but only while a camera exists; Goto, the
        /// player's tick and end events write it.
        /// </summary>
        private long audioActualTime = 0;
        private long audioStartTime = 0;
        private long audioEndTime = 0;

        /// <summary>
        /// Local selection state; objSelect and objDeselect change it and report whether it
        /// actually changed.
        /// </summary>
        private bool objSelected = false;

        /// <summary>
        /// These three flags keep Register/RegisterSelected calls balanced: a selection asked for
        /// before registration is parked in archivePanelNeedsToBeRegisterSelected and replayed by
        /// setArchivePanelRegister.
        /// </summary>
        private bool archivePanelRegistered = false;
        private bool archivePanelRegisterSelected = false;
        private bool archivePanelNeedsToBeRegisterSelected = false;

        /// <summary>
        /// Exposed read-only through Restrictions; every change goes through onRestrictionsChanged.
        /// </summary>
        private readonly List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel backgroundPanel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem _miDelete;
        private System.Windows.Forms.ToolStripMenuItem _miWavExport;
        private System.Windows.Forms.ImageList popupImageList;

        #endregion

        #region public methods

        /// <summary>
        /// InitializeComponent must run first because the menu items take images 0 and 1 from
        /// popupImageList, which it fills from resources.
        /// </summary>
        private ArchiveAudioPanelEx()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            _miDelete = new ToolStripMenuItem(Constants.GetString("ArchiveAudio_DeleteAudio"));
            _miDelete.Click += new EventHandler(miDelete_Click);
            _miDelete.Image = popupImageList.Images[0];

            _miWavExport = new ToolStripMenuItem(Constants.GetString("ArchiveAudio_WavExport"));
            _miWavExport.Click += new EventHandler(miWavExport_Click);
            _miWavExport.Image = popupImageList.Images[1];

            // Kept in a field so the same delegate instance can be both added to and removed from
            // AudioChangedEvent in myInit and Dispose.
            _audioSettingsChanged = onAudioSettingsChanged;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                disposeCamera();
                if (_settings != null)
                {
                    // Unsubscribing keeps the settings object from calling into this panel after
                    // it is disposed.
                    _settings.AudioChangedEvent -= _audioSettingsChanged;
                }
                _settings = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Selected-registration is removed before plain registration, the reverse of the order
        /// myInit sets them up in. The entity is swapped for a fresh empty one only when a camera
        /// existed.
        /// </summary>
        private void disposeCamera()
        {
            setArchivePanelRegisterSelected(false);
            setArchivePanelRegister(false);
            if (camera != null)
            {
                camera.MyDispose();
                camera = null;
                audioEntity = new SolneDor.IVS.Globals.AudioSourceEntity();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolneDor.IVS.Archive.ArchiveAudioPanelEx));
            this.backgroundPanel = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.popupImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // backgroundPanel
            // 
            resources.ApplyResources(this.backgroundPanel, "backgroundPanel");
            this.backgroundPanel.BackColor = System.Drawing.SystemColors.Control;
            this.backgroundPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.backgroundPanel.Name = "backgroundPanel";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "wav";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // popupImageList
            // 
            this.popupImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("popupImageList.ImageStream")));
            this.popupImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.popupImageList.Images.SetKeyName(0, "Audio_loeschen_16.gif");
            this.popupImageList.Images.SetKeyName(1, "Wav_export_16x16.bmp");
            this.popupImageList.Images.SetKeyName(2, "abbrechen_16.gif");
            // 
            // ArchiveAudioPanelEx
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.backgroundPanel);
            this.Name = "ArchiveAudioPanelEx";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Pushes the settings' mute flag and 0-100 volume to the player; the Volume and Mute
        /// setters only change settings, so this handler is what reaches the player.
        /// </summary>
        private void onAudioSettingsChanged(object sender, EventArgs args)
        {
            string methodName = "[" + this.getName() + ".onAudioSettingsChanged]";

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} new settings: {1}, {2}, current settings {3}, {4}",
                    methodName, _settings.Mute, _settings.Volume,
                    ((IArchiveGridObjectEx)this).Mute, ((IArchiveGridObjectEx)this).Volume);
            }

            setSoundPlayerMute(_settings.Mute);
            setSoundPlayerVolume(_settings.Volume);
        }

        private delegate Error InitDelegate(Int64 id);

        /// <summary>
        /// Runs on the UI thread, re-invoking itself there when needed. An id of zero or less
        /// yields a placeholder entity with ID 0 and leaves the panel empty and unregistered. A
        /// positive id that is not an audio source returns Error.Unknown after the old stream is
        /// already torn down.
        /// </summary>
        private Error myInit(Guid installationID, Int64 id)
        {
            if (InvokeRequired)
            {
                return (Error)Invoke(new Globals.Func<Guid, long, Error>(myInit), installationID, id);
            }

            // The old stream is released before anything else so its handlers no longer feed the
            // player.
            disposeCamera();

            if (soundPlayer != null)
            {
                soundPlayer.Close();
            }

            if (_settings != null)
            {
                _settings.AudioChangedEvent -= _audioSettingsChanged;
            }
            _settings = null;

            IEntity entity;

            if (id <= 0)
            {
                entity = new SolneDor.IVS.Globals.AudioSourceEntity();
                entity.ID = 0;
                entity.Name = "";
            }
            else
            {
                CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(id, out entity);
                if (!CoreServiceHelper.IsSubType(EntityType.AudioSource, entity))
                {
                    return Error.Unknown;
                }
            }

            audioEntity = entity as SolneDor.IVS.Globals.AudioSourceEntity;

            // ID 0 is the empty state: deselect and drop both registrations, with no camera and no
            // settings subscription.
            if (audioEntity.ID == 0)
            {
                objDeselect();
                setArchivePanelRegisterSelected(false);
                setArchivePanelRegister(false);
                return Error.OK;
            }

            camera = SolneDor.IVS.Cameras.Camera.GetInstance(audioEntity);

            // A missing camera is only logged and still returns OK, leaving a panel whose Time
            // reads 0 and whose Play does nothing.
            if (camera == null)
            {
                log.Warn(this.Name + " error initializing Audio-GetInstance");
                return Error.OK;
            }

            try
            {
                camera.OnNewImage += new SolneDor.IVS.Cameras.CameraEngine.OnNewImageHandler(OnNewImage);
                camera.Init(SolneDor.IVS.Globals.StreamType.Audio);
                camera.OnEntityChanged += new SolneDor.IVS.Cameras.CameraEngine.OnEntityChangedHandler(OnEntityChanged);
                camera.OnError += new SolneDor.IVS.Cameras.CameraEngine.OnErrorHandler(OnError);
                camera.OnRecording += new SolneDor.IVS.Cameras.CameraService.OnRecordingHandler(OnRecording);
                camera.OnService += new SolneDor.IVS.Cameras.CameraService.OnServiceHandler(OnService);
                camera.OnContentStream += new SolneDor.IVS.Cameras.CameraService.OnContentStreamHandler(OnContentStream);
            }
            catch (Exception e)
            {
                log.Warn(this.Name + " exception initializing Audio-Init: " + e.Message);
                return Error.Unknown;
            }

            // Settings are fetched per entity ID; calling the handler right away applies the
            // stored mute and volume to the player before any frame plays.
            _settings = SolneDor.IVS.Globals.AudioSettings.GetSettings(audioEntity.ID);
            _settings.AudioChangedEvent += _audioSettingsChanged;
            _audioSettingsChanged(this, EventArgs.Empty);

            audioStartTime = 0;
            audioEndTime = 0;

            byte[] dummyData = new byte[1];
            // Loads a one-byte PCM buffer at time 0 into the player before any frame arrives for
            // the new source.
            soundPlayer.LoadByteArray(dummyData, AUDIO_FRAME_SUB_TYPE.AVI_PCM_16, audioStartTime);
            // If the panel was not selected, this selects it and fires the layer and grid
            // selection events. While not yet registered, the selected-registration it asks for is
            // only parked in archivePanelNeedsToBeRegisterSelected.
            setSelectedState();

            // Registering replays a parked selection, so the call below is then a no-op; it
            // matters only when objSelected was already true and nothing was parked.
            setArchivePanelRegister(true);
            if (objSelected)
            {
                setArchivePanelRegisterSelected(true);
            }

            return Error.OK;
        }

        /// <summary>
        /// Creation order matters: myInit(…, 0) runs while soundPlayer is still null. It returns at
        /// the ID 0 branch before touching the player, then the player is acquired and its events
        /// wired.
        /// </summary>
        public static ArchiveAudioPanelEx GetInstance()
        {
            if (me == null)
            {
                me = new ArchiveAudioPanelEx();
                me.Init(new Entity());
                me.myInit(Guid.Empty, 0);
                me.soundPlayer = SoundPlayer.GetInstance();
                me.soundPlayer.Init(me);
                me.soundPlayer.OnAudioStart += new AudioEventHandler(me.soundPlayer_OnAudioStart);
                me.soundPlayer.OnAudioEnd += new AudioEventHandler(me.soundPlayer_OnAudioEnd);
                me.soundPlayer.OnAudioTick += new AudioEventHandler(me.soundPlayer_OnAudioTick);
            }

            return me;
        }

        public Error SetAudio(Guid installationID, long id)
        {
            return myInit(installationID, id);
        }

        public void Init()
        {
        }

        /// <summary>
        /// Resets the panel to its empty state rather than disposing the control.
        /// </summary>
        public void MyDispose()
        {
            myInit(new Guid(), 0);
        }
        
        /// <summary>
        /// Frame layout is a 4-byte begin marker, a 4-byte header size, the header, then the
        /// payload. For a 100-byte frame with header size 20, the header is bytes 8 to 27 and the
        /// payload is the 72 bytes from offset 28.
        /// </summary>
        private void OnNewImage(object sender, SolneDor.IVS.Globals.NewImageEventArgs newImageEventArgs)
        {
            log.Debug("Audio " + newImageEventArgs);
      
            if (soundPlayer == null)
            {
               return;
            }

            if (newImageEventArgs.Result != Error.OK)
            {
               log.Debug("Audio OnNewImage: Error: " + newImageEventArgs.Result.ToString());
               return;
            }

            // Both timestamps move to the frame time before the type check, so non-audio frames
            // still update them.
            audioStartTime = newImageEventArgs.TimeStamp;
            audioEndTime = audioStartTime;

            if (newImageEventArgs.FrameType != FRAME_TYPE.AUDIO)
            {
               return;
            }

            byte[] audioData = newImageEventArgs.ImageData as byte[];

            if (audioData == null || audioData.Length < 8)
            {
               log.Error("Audio OnNewImage: Error: audioData too short");
               return;
            }

            int beginHeader = SolneDor.IVS.Globals.Utilities.GetInt4(audioData, 0);

            if (beginHeader != unchecked((int)AudioHeader.AUDIO_HEADER_BEGIN))
            {
               log.Error("Audio OnNewImage: Error: audioData without AUDIO_HEADER_BEGIN");
               return;
            }

            int sizeofAudioHeader = SolneDor.IVS.Globals.Utilities.GetInt4(audioData, 4);

            // The header must fit after the 8 prefix bytes; a negative size would otherwise fail
            // at the array allocation below.
            if (sizeofAudioHeader < 0 || sizeofAudioHeader > audioData.Length - 8)
            {
               log.Error("Audio OnNewImage: Error: audioData with invalid audioHeader size");
               return;
            }

            byte[] head = new byte[sizeofAudioHeader];
            Array.Copy(audioData, 8, head, 0, sizeofAudioHeader);
            AudioHeader audioHeader = AudioHeader.LoadFromByteArray(head);

            if (!audioHeader.Initialized)
            {
               log.Error("Audio OnNewImage: Error: audioData with invalid audioHeader");
               return;
            }

            int offset = 8 + sizeofAudioHeader;
            int length = audioData.Length - offset;

            byte[] dat = new byte[length];
            Array.Copy(audioData, offset, dat, 0, length);

            // Only MP3 passes true as the last argument. A type not listed here loads nothing, yet
            // the end time and RunAt below still run.
            switch (audioHeader.AudioType)
            {
                case AUDIO_FRAME_SUB_TYPE.AVI_PCM_16:
                {
                    soundPlayer.LoadByteArray(dat, audioHeader.AudioType, audioStartTime, false);
                    break;
                }
                case AUDIO_FRAME_SUB_TYPE.SUB_TYPE_MP3:
                {
                    soundPlayer.LoadByteArray(dat, audioHeader.AudioType, audioStartTime, true);
                    break;
                }
                case AUDIO_FRAME_SUB_TYPE.SUB_TYPE_ALAW:
                case AUDIO_FRAME_SUB_TYPE.BYTES_ULAW_16:
                {
                    soundPlayer.LoadByteArray(dat, audioHeader.AudioType, audioStartTime, false);
                    break;
                }
            }

            // The end time comes from the player after loading. RunAt then starts the player at
            // the panel's current position.
            audioEndTime = soundPlayer.EndTime;
            soundPlayer.RunAt(((IArchiveGridObjectEx)this).Time);
        }

        private void OnEntityChanged(object sender, IVSEventArgs ivsEvent)
        {
        }

        private void OnError(object sender, SolneDor.IVS.Cameras.ErrorEventArgs errorEventArgs)
        {
        }

        private void OnService(object sender, SolneDor.IVS.Cameras.ServiceEventArgs serviceArgs)
        {
        }

        private void OnRecording(object sender, SolneDor.IVS.Cameras.RecordingEventArgs recordingArgs)
        {
        }

        private void OnContentStream(object sender, SolneDor.IVS.Globals.ContentInfo contentInfo)
        {
        }

        private void soundPlayer_OnAudioStart(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioStart");
        }

        /// <summary>
        /// At end of playback the player's final position becomes the panel time and goes straight
        /// to TimeChanged subscribers, but only while selected.
        /// </summary>
        private void soundPlayer_OnAudioEnd(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioEnd");
            if (this.ArchivePanel == null)
            {
                return;
            }

            if (soundPlayer == null)
            {
                return;
            }

            audioActualTime = soundPlayer.CurrentTime;

            if (objSelected)
            {
                _timeChangedDelegate(this, audioActualTime);
            }
        }

        /// <summary>
        /// While selected, each tick copies the player's position into audioActualTime.
        /// fireTimeChanged reads it back through Time, which gives 0 when there is no camera.
        /// </summary>
        private void soundPlayer_OnAudioTick(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioTick: " + TimeUtils.LongToDateTime(e.Time).ToString("hh:mm:ss fff") + " now is " + DateTime.Now.ToString("hh:mm:ss fff"));
            if (this.ArchivePanelEx == null)
            {
                return;
            }

            if (soundPlayer == null)
            {
                return;
            }

            if (objSelected)
            {
                audioActualTime = soundPlayer.CurrentTime;
                fireTimeChanged();
            }
        }

        /// <summary>
        /// objSelect itself calls back into this method, but by then objSelected is already true,
        /// so the inner objSelect returns false and the events fire only once.
        /// </summary>
        private void setSelectedState()
        {
            if (objSelect())
            {
                fireLayerSelect();
                fireGridObjectSelect(audioEntity);
            }
        }

        public override void LayerDeselect()
        {
            objDeselect();
            base.LayerDeselect();
        }

        /// <summary>
        /// Returns true only on an actual false-to-true change. Selection is forwarded to the
        /// archive panel only for a real entity with ID above zero.
        /// </summary>
        private bool objSelect()
        {
            if (objSelected)
            {
                return false;
            }

            objSelected = true;
            setSelectedState();
            if (audioEntity.ID > 0)
            {
                setArchivePanelRegisterSelected(true);
            }

            return true;
        }

        /// <summary>
        /// Mirror of objSelect: returns false when already deselected, and withdraws the
        /// archive-panel selection only for a real entity.
        /// </summary>
        private bool objDeselect()
        {
            if (!objSelected)
            {
                return false;
            }

            objSelected = false;
            if (audioEntity.ID > 0)
            {
                setArchivePanelRegisterSelected(false);
            }
            return true;
        }

        /// <summary>
        /// Does nothing while no ArchivePanelEx is attached, so flags stay unchanged and a later
        /// call can still register. After registering, any parked selection is applied.
        /// </summary>
        private void setArchivePanelRegister(bool mode)
        {
            string methodName = "[ArchiveAudioPanelEx.setArchivePanelRegister]";
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} Camera = {1}, mode = {2}",methodName, camera, mode);
            }

            if (this.ArchivePanelEx == null)
            {
                return;
            }

            if (mode)
            {
                if (!archivePanelRegistered)
                {
                    archivePanelRegistered = true;
                    this.ArchivePanelEx.Register(this);
                    if (archivePanelNeedsToBeRegisterSelected)
                    {
                        archivePanelNeedsToBeRegisterSelected = false;
                        setArchivePanelRegisterSelected(true);
                    }
                }
            }
            else
            {
                if (archivePanelRegistered)
                {
                    archivePanelRegistered = false;
                    this.ArchivePanelEx.Deregister(this);
                }
            }
        }

        /// <summary>
        /// A selection asked for before registration is parked rather than sent, because
        /// RegisterSelected is only called once this panel is registered.
        /// </summary>
        private void setArchivePanelRegisterSelected(bool mode)
        {
            string methodName = "[ArchiveCameraGridObjectEx.setArchivePanelRegisterSelected]";
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("{0} Camera = {1}, mode = {2}", methodName, camera, mode);
            }

            if (this.ArchivePanelEx == null)
            {
                return;
            }

            if (mode)
            {
                if (!archivePanelRegisterSelected)
                {
                    if (archivePanelRegistered)
                    {
                        archivePanelRegisterSelected = true;
                        this.ArchivePanelEx.RegisterSelected(this);
                    }
                    else
                    {
                        archivePanelNeedsToBeRegisterSelected = true;
                    }
                }
            }
            else
            {
                if (archivePanelRegisterSelected)
                {
                    archivePanelRegisterSelected = false;
                    this.ArchivePanelEx.DeregisterSelected(this);
                }
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Deleting clears the shared instance back to its empty state through myInit with id 0.
        /// </summary>
        private void miDelete_Click(object sender, EventArgs e)
        {
            ArchiveAudioPanelEx.me.myInit(new Guid(), 0);
        }

        /// <summary>
        /// Writes the player's loaded audio to the chosen file; failures are logged and the dialog
        /// simply closes.
        /// </summary>
        private void miWavExport_Click(object sender, EventArgs e)
        {
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    soundPlayer.SaveAs(this.saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    log.Error("miWavExport_Click Exception: " + ex.Message);
                }
            }
        }

        #endregion

        #region IArchiveGridObject attributes and methods

        bool IArchiveGridObjectEx.IsPlaying
        {
            get { return this.soundPlayer.Playing; }
        }

        /// <summary>
        /// Needs a player, normal speed and a camera. Goto sets the time and notifies subscribers,
        /// then the camera is asked for the frame preceding Time + 1, so a frame stamped exactly at
        /// Time counts. That frame comes back through OnNewImage, which loads it and calls RunAt.
        /// </summary>
        void IArchiveGridObjectEx.Play(Int64 Time)
        {
            log.Debug("Audio Start: Time: " + TimeUtils.LongToDateTime(Time).ToString());

            if (soundPlayer == null)
            {
                log.Debug(" Soundplayer is null. No Audio ");
                return;
            }

            if (speed != 1.0)
            {
                log.Debug("Playback Speed not 1.0. No Audio ");
                return;
            }

            if (camera == null)
            {
                log.Debug("Camera is null. No Audio");
                return;
            }

            ((IArchiveGridObjectEx)this).Goto(GotoMode.Nearest, Time);
            camera.ReadFrame(GotoMode.Previous, Time + 1);
        }

        void IArchiveGridObjectEx.Pause()
        {
            log.Debug("Audio Pause");

            if (soundPlayer == null)
            {
                return;
            }

            soundPlayer.Pause();
        }

        /// <summary>
        /// The value is also forwarded to the camera stream; any value other than 1.0 makes Play
        /// skip audio.
        /// </summary>
        float IArchiveGridObjectEx.Speed
        {
            get { return speed; }

            set
            {
                speed = value;
                if (camera != null)
                {
                    camera.SetStreamParameter(value);
                }
            }
        }
        /// <summary>
        /// Maps the player's volume range onto 0-100 with integer division. With MinVolume 0 and
        /// MaxVolume 200, player volume 50 reads as 25.
        /// </summary>
        int IArchiveGridObjectEx.Volume
        {
            get 
            {
                if (soundPlayer == null)
                {
                    return 0;
                }

                return (100 * (soundPlayer.Volume - SoundPlayer.MinVolume) / (SoundPlayer.MaxVolume - SoundPlayer.MinVolume));
            }
            set
            {
                // Only the settings change here; the player follows through AudioChangedEvent and
                // onAudioSettingsChanged.
                if (_settings != null)
                {
                    _settings.Volume = value;
                }
            }
        }

        private void setSoundPlayerVolume(int volume)
        {
            if (soundPlayer == null)
            {
                return;
            }

            // Inverse of the Volume getter: with MinVolume 0 and MaxVolume 200, 25 maps to 25 *
            // 200 / 100 + 0 = 50.
            soundPlayer.Volume = volume * (SoundPlayer.MaxVolume - SoundPlayer.MinVolume) / 100 + SoundPlayer.MinVolume;
        }

        bool IArchiveGridObjectEx.Mute
        {
            get 
            {
                if (soundPlayer == null)
                {
                    // With no player the panel reports itself muted.
                    return true;
                }

                return soundPlayer.Mute;
            }
            set
            {
                if (_settings != null)
                {
                    _settings.Mute = value;
                }
            }
        }

        private void setSoundPlayerMute(bool mute)
        {
            if (soundPlayer == null)
            {
                return;
            }

            soundPlayer.Mute = mute;
        }

        /// <summary>
        /// Setting true also raises OnLayerSelect every time, even when the panel was already
        /// selected; setting false raises nothing.
        /// </summary>
        bool IArchiveGridObjectEx.Selected
        {
            get 
            {
                string methodName = "[ArchiveAudioPanelEx.Selected.get]";
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("{0} Camera = {1}, Value = {2}", methodName, camera, objSelected);
                }
                return objSelected; 
            }
            set
            {
                string methodName = "[ArchiveAudioPanelEx.Selected.set]";
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("{0} Camera = {1}, Value = {2}", methodName, camera, value);
                }

                if (value)
                {
                    objSelect();
                    Utilities.CallDelegate(methodName, OnLayerSelect, this, EventArgs.Empty);
                }
                else
                {
                    objDeselect();
                }
            }
        }

        /// <summary>
        /// Sends the value of Time rather than audioActualTime, so subscribers get 0 while no
        /// camera exists.
        /// </summary>
        private void fireTimeChanged()
        {
            Utilities.CallDelegate("ArchiveAudioPanelEx.fireTimeChanged", _timeChangedDelegate, this, ((IArchiveGridObjectEx)this).Time);
        }

        /// <summary>
        /// Backing delegate for TimeChanged; the add and remove accessors are synchronized on the
        /// instance.
        /// </summary>
        private TimeChangedDelegate _timeChangedDelegate;
        public event TimeChangedDelegate TimeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _timeChangedDelegate += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _timeChangedDelegate -= value; }
        }

        /// <summary>
        /// Next and Previous step one time unit past the current position; the other modes keep the
        /// current time.
        /// </summary>
        void IArchiveGridObjectEx.Goto(GotoMode mode)
        {
            if (mode == GotoMode.Next)
            {
                ((IArchiveGridObjectEx)this).Goto(mode, ((IArchiveGridObjectEx)this).Time + 1);
            }
            else if (mode == GotoMode.Previous)
            {
                ((IArchiveGridObjectEx)this).Goto(mode, ((IArchiveGridObjectEx)this).Time - 1);
            }
            else
            {
                ((IArchiveGridObjectEx)this).Goto(mode, ((IArchiveGridObjectEx)this).Time);
            }
        }

        /// <summary>
        /// Only records the time and notifies subscribers; the camera and player are not touched
        /// here.
        /// </summary>
        void IArchiveGridObjectEx.Goto(GotoMode Mode, Int64 time)
        {
            log.Debug("Audio Goto: Time: " + TimeUtils.LongToDateTime(time) + " Mode: " + Mode);

            audioActualTime = time;

            fireTimeChanged();
        }

        Int64 IArchiveGridObjectEx.CameraID
        {
            get
            {
                if (audioEntity != null)
                {
                    return audioEntity.ID;
                }
                else
                {
                    return -1;
                }
            }
        }

        Guid IArchiveGridObjectEx.InstallationID
        {
            get
            {
                if (audioEntity != null)
                {
                    return audioEntity.InstallationID;
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Reads 0 whenever there is no camera, whatever audioActualTime holds.
        /// </summary>
        long IArchiveGridObjectEx.Time
        {
           get
           {
              if (camera == null)
              {
                  return 0;
              }
              return audioActualTime;
           }
        }

       ToolStripItem[] IArchiveGridObjectEx.ContextMenuItems
       {
           get { return new ToolStripItem[] { _miDelete, _miWavExport }; }
       }
       /// <summary>
       /// Delete is always offered. Export needs the export right on the entity and a current time
       /// inside the player's loaded start and end times.
       /// </summary>
       void IArchiveGridObjectEx.ContextMenuOpening()
       {
           _miDelete.Enabled = true;

           _miWavExport.Enabled = CoreServiceHelper.HasRight(audioEntity, RightType.CameraExport) 
               && (((IArchiveGridObjectEx)this).Time >= soundPlayer.StartTime)
               && (((IArchiveGridObjectEx)this).Time <= soundPlayer.EndTime);
       }

       long IArchiveGridObjectEx.ID
       {
           get { return ((IArchiveGridObjectEx)this).CameraID; }
       }

       /// <summary>
       /// The same fixed position is returned for every instance.
       /// </summary>
       GridPosition IArchiveGridObjectEx.Position
       {
           get { return new GridPosition(Int64.MaxValue, 0); }
       }

       private event Action<IArchiveGridObjectEx> _restrictionsChanged;
       public event Action<IArchiveGridObjectEx> RestrictionsChanged
       {
           [MethodImpl(MethodImplOptions.Synchronized)]
           add { _restrictionsChanged += value; }

           [MethodImpl(MethodImplOptions.Synchronized)]
           remove { _restrictionsChanged -= value; }
       }

       bool IArchiveGridObjectEx.HasRestrictions
       {
           get { return _restrictions.Count != 0; }
       }
       IEnumerable<IArchiveRestriction> IArchiveGridObjectEx.Restrictions
       {
           get { return _restrictions.AsReadOnly(); }
       }
       /// <summary>
       /// Every add or remove raises RestrictionsChanged, even when removing an item that was not
       /// in the list.
       /// </summary>
       void IArchiveGridObjectEx.AddRestriction(IArchiveRestriction restriction)
       {
           _restrictions.Add(restriction);
           onRestrictionsChanged();
       }
       void IArchiveGridObjectEx.RemoveRestriction(IArchiveRestriction restriction)
       {
           _restrictions.Remove(restriction);
           onRestrictionsChanged();
       }
       void IArchiveGridObjectEx.RemoveAllRestrictions()
       {
           _restrictions.Clear();
           onRestrictionsChanged();
       }
       private void onRestrictionsChanged()
       {
           if (_restrictionsChanged != null)
           {
               _restrictionsChanged(this);
           }
       }

       /// <summary>
       /// Overlays are ignored: the getter returns the default and the setter discards the value.
       /// </summary>
       Overlay IArchiveGridObjectEx.ShowOverlay
       {
           get { return default(Overlay); }
           set { }
       }
        
        #endregion

       #region IArchiveGridObjectEx Members
       /// <summary>
       /// Always reports automatic audio mode.
       /// </summary>
       AudioMode IArchiveGridObjectEx.AudioMode
       {
           get { return AudioMode.Auto; }
       }

       #endregion

       #region IArchiveGridObjectEx Members

       /// <summary>
       /// Always returns null; this panel has no image to offer.
       /// </summary>
       public System.Drawing.Image GetImage()
       {
           Image image = null;
           return image;
       }

       #endregion

    }
}
