/*
 * Plays the archived audio of one audio source in step with the archive playback panel.
 * GetInstance builds the one panel, loads an empty dummy entity and then connects the shared
 * SoundPlayer. Dropping an audio-source entity, or calling SetAudio, runs myInit: it clears the
 * old camera, loads the entity, opens an audio stream through a Camera and registers the panel
 * with ArchivePanel. Frames come in through OnNewImage, which checks each one, strips its header
 * and passes the audio to the SoundPlayer. The player's tick and end events report the playback
 * time back to ArchivePanel, but only while the panel is selected.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using log4net;

using SolneDor.IVS.Cameras;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.CoreServiceProxies;


namespace SolneDor.IVS.Archive
{
	/// <summary>
	/// Archive-Audio
	/// </summary>
    [ToolboxItem(false)]
    public class ArchiveAudioPanel : UserLayer, IArchiveCamera
	{
		// Colors (BackColors)
		Color ColorUnselected = SystemColors.ControlDark;
		Color ColorSelected = Color.LightGreen;
		/// <summary>
		/// Name given to the dummy entity that myInit creates for an id of zero or less; it is made
		/// only of spaces, so the label shows no text.
		/// </summary>
		private static string DefaultCameraName = "          ";
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Holds the only instance, which GetInstance creates; the constructor is private.
		/// </summary>
		private static ArchiveAudioPanel me = null;

		/// <summary>
		/// Speed last passed to SetStreamParameter; Start refuses to play unless it is exactly 1.
		/// </summary>
		private float speed = 1;

		//Soundplayer for Audio
		SoundPlayer soundPlayer;
		// Camera
		private Camera camera;
		/// <summary>
		/// Entity loaded by myInit; an ID of 0 marks the dummy. objSelect, objDeselect and CameraID
		/// read it, so it must be set before they run; GetInstance's first myInit call sets it.
		/// </summary>
		private AudioSourceEntity audioEntity;
		/// <summary>
		/// Value returned by Time; Goto and the end-of-audio handler set it.
		/// </summary>
		private long audioActualTime;
		/// <summary>
		/// Start and end of the audio held by the player; Start compares the requested time against
		/// this range to decide whether the stream must be moved.
		/// </summary>
		private long audioStartTime;
	    private long audioEndTime;

		// Is Panel selected?
		private bool objSelected;
		/// <summary>
		/// True while this panel is registered with ArchivePanel; it stops Register and Deregister
		/// from being called twice.
		/// </summary>
		private bool archivePanelRegistered;
		/// <summary>
		/// True while the panel is also registered as the selected one.
		/// </summary>
		private bool archivePanelRegisterSelected;
		/// <summary>
		/// Records a selected-registration request made before the panel was registered;
		/// setArchivePanelRegister carries it out once registration happens.
		/// </summary>
		private bool archivePanelNeedsToBeRegisterSelected;

		// Controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel backgroundPanel;
		private System.Windows.Forms.Label lbName;
		private System.Windows.Forms.CheckBox cbMute;
		private System.Windows.Forms.ImageList popupImageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.TrackBar tbarVolume;
		/// <summary>
		/// Context menu built in code; onContextMenuOpening decides on each opening whether it may
		/// show.
		/// </summary>
		private ContextMenuStrip _contextMenu;
		private ToolStripMenuItem _miDelete;
		private ToolStripMenuItem _miWavExport;
		private ToolStripMenuItem _miCancel;

		#region Construction and Destruction

		// Singleton
		private ArchiveAudioPanel()
		{			
			// IVS Designer stuff
			InitializeComponent();

			// Set Dock-Style
			Dock = System.Windows.Forms.DockStyle.Fill;

			// Set color
			this.BackColor = ColorUnselected;
			backgroundPanel.BackColor = System.Drawing.SystemColors.Control;

			// The volume range comes from SoundPlayer and replaces the designer's -10000..0. The
			// steps are a tenth and a hundredth of that range; a range of 10000 gives 1000 and
			// 100. Integer division turns a range under 100 into a SmallChange of 0.
			tbarVolume.Minimum = SoundPlayer.MinVolume;
			tbarVolume.Maximum = SoundPlayer.MaxVolume;
			int range = SoundPlayer.MaxVolume - SoundPlayer.MinVolume;
			tbarVolume.LargeChange = range / 10;
			tbarVolume.TickFrequency = range / 10;
			tbarVolume.SmallChange = range / 100;
			// Restores the saved volume. If this changes the value, ValueChanged fires;
			// soundPlayer is still null at this point, so only Conf is written.
			tbarVolume.Value = Conf.ArchiveAudioVolume;

			//Kontextmenüeinträge
			_contextMenu = new ContextMenuStrip();
			_contextMenu.Opening += new System.ComponentModel.CancelEventHandler(onContextMenuOpening);

			_miDelete = new ToolStripMenuItem(Constants.GetString("ArchiveAudio_DeleteAudio"));
			_miDelete.Click += new EventHandler(miDelete_Click);
			// Icons are picked by index, in the order InitializeComponent gives popupImageList:
			// delete, export, cancel.
			_miDelete.Image = popupImageList.Images[0];

			_miWavExport = new ToolStripMenuItem(Constants.GetString("ArchiveAudio_WavExport"));
			_miWavExport.Click += new EventHandler(miWavExport_Click);
			_miWavExport.Image = popupImageList.Images[1];

			// Cancel has no click handler; clicking it only closes the menu.
			_miCancel = new ToolStripMenuItem(Constants.GetString("ArchiveAudio_Cancel"));
			_miCancel.Image = popupImageList.Images[2];
			
			_contextMenu.Items.AddRange(new ToolStripItem[] {
				_miDelete,
				_miWavExport,
				new ToolStripSeparator(),
				_miCancel});
			ContextMenuStrip = _contextMenu;
		}

		/// <summary>
		/// Destructor for this Camera. Free all UnmanagedMemory.
		/// </summary>		
		protected override void Dispose(bool disposing)
		{
			// Managed teardown happens only when disposing. disposeCamera deregisters from
			// ArchivePanel before the base layer is disposed.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
                
				disposeCamera();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Removes the selected registration first, then the plain one, and only then disposes the
		/// camera. audioEntity is replaced with an empty entity only when a camera existed, so
		/// later ID reads still find an object.
		/// </summary>
		private void disposeCamera()
		{
			setArchivePanelRegisterSelected(false);
			setArchivePanelRegister(false);
			if (null != camera)
			{
				camera.MyDispose();
				camera = null;
				audioEntity = new AudioSourceEntity();
			}
			
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Designer layout. The MouseDown handler is attached to the control, the background panel
		/// and the label, so a click on any of them selects the panel. The constructor overrides
		/// the volume limits set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiveAudioPanel));
			this.backgroundPanel = new System.Windows.Forms.Panel();
			this.lbName = new System.Windows.Forms.Label();
			this.tbarVolume = new System.Windows.Forms.TrackBar();
			this.cbMute = new System.Windows.Forms.CheckBox();
			this.popupImageList = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.backgroundPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbarVolume)).BeginInit();
			this.SuspendLayout();
			// 
			// backgroundPanel
			// 
			resources.ApplyResources(this.backgroundPanel, "backgroundPanel");
			this.backgroundPanel.BackColor = System.Drawing.SystemColors.Control;
			this.backgroundPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.backgroundPanel.Controls.Add(this.lbName);
			this.backgroundPanel.Controls.Add(this.tbarVolume);
			this.backgroundPanel.Controls.Add(this.cbMute);
			this.backgroundPanel.Name = "backgroundPanel";
			this.backgroundPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArchiveAudioPanel_MouseDown);
			this.backgroundPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.backgroundPanel_MouseUp);
			// 
			// lbName
			// 
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.BackColor = System.Drawing.SystemColors.Info;
			this.lbName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbName.Name = "lbName";
			this.lbName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArchiveAudioPanel_MouseDown);
			// 
			// tbarVolume
			// 
			resources.ApplyResources(this.tbarVolume, "tbarVolume");
			this.tbarVolume.BackColor = System.Drawing.SystemColors.Control;
			this.tbarVolume.LargeChange = 1000;
			this.tbarVolume.Maximum = 0;
			this.tbarVolume.Minimum = -10000;
			this.tbarVolume.Name = "tbarVolume";
			this.tbarVolume.SmallChange = 100;
			this.tbarVolume.TickFrequency = 1000;
			this.tbarVolume.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbarVolume.ValueChanged += new System.EventHandler(this.tbarVolume_ValueChanged);
			// 
			// cbMute
			// 
			resources.ApplyResources(this.cbMute, "cbMute");
			this.cbMute.Name = "cbMute";
			this.cbMute.CheckedChanged += new System.EventHandler(this.cbMute_CheckedChanged);
			// 
			// popupImageList
			// 
			this.popupImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("popupImageList.ImageStream")));
			this.popupImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.popupImageList.Images.SetKeyName(0, "Audio_loeschen_16.gif");
			this.popupImageList.Images.SetKeyName(1, "Wav_export_16x16.bmp");
			this.popupImageList.Images.SetKeyName(2, "abbrechen_16.gif");
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "wav";
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			// 
			// ArchiveAudioPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.backgroundPanel);
			this.Name = "ArchiveAudioPanel";
			this.VisibleChanged += new System.EventHandler(this.ArchiveAudioPanel_VisibleChanged);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.ArchiveAudioPanel_DragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ArchiveAudioPanel_DragDrop);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArchiveAudioPanel_MouseDown);
			this.backgroundPanel.ResumeLayout(false);
			this.backgroundPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbarVolume)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Get/Set Others

		/// <summary>
		/// Method to set a camera to an ArchivePanelObject.
		///
		/// In this case, null could be used to clear an ArchivePanelObject.
		/// </summary>
		/// <param name="ID">ID of the camera</param>
		/// <returns>Error</returns>
		private Error myInit(Guid installationID, long id)
		{
			// The previous camera and its registrations are always cleared first, so a load that
			// fails leaves the panel without a camera.
			disposeCamera();

			if (soundPlayer != null)
				soundPlayer.Close();

			IEntity entity;
			// An id of zero or less creates a dummy entity with ID 0; this is how the panel is
			// cleared.
			if (id <= 0)
			{
				// Create dummy entity
				entity = new AudioSourceEntity();
				entity.ID = 0;
				entity.Name = DefaultCameraName;
			}
			else
			{
				// A fetched entity that is not an audio source returns Error.Unknown before the
				// label or audioEntity change.
				CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(id, out entity);
				if (!CoreServiceHelper.IsSubType(EntityType.AudioSource, entity))
				{
					// No camera or dvr or none
					return Error.Unknown;
				}
			}
			audioEntity = entity as AudioSourceEntity;


			lbName.Text = audioEntity.Name + " ";

			// The dummy needs no camera: the panel is deselected, fully deregistered and OK is
			// returned.
			if (0 == audioEntity.ID)
			{
				// DummyCamera
				objDeselect();
				setArchivePanelRegisterSelected(false);
				setArchivePanelRegister(false);
				return Error.OK;
			}

			// Create the camera
			camera = Camera.GetInstance(audioEntity);
			// A missing camera is only logged and OK is still returned. Time then reports 0 and
			// Start returns Error.Unknown.
			if (null == camera)
			{
				log.Warn(Name + " error initializing Audio-GetInstance");
				return Error.OK;
			}

			// Handle events
			try
			{
				// OnNewImage is subscribed before Init, so the handler is already in place when
				// Init runs.
				camera.OnNewImage += new SolneDor.IVS.Cameras.CameraEngine.OnNewImageHandler(this.OnNewImage);
				camera.Init(StreamType.Audio);
				camera.OnEntityChanged += new CameraEngine.OnEntityChangedHandler(this.OnEntityChanged);
				camera.OnError += new CameraEngine.OnErrorHandler(this.OnError);
				camera.OnRecording += new CameraService.OnRecordingHandler(this.OnRecording);
				camera.OnService += new CameraService.OnServiceHandler(this.OnService);
				camera.OnContentStream += new CameraService.OnContentStreamHandler(this.OnContentStream);
			}
			catch (Exception ex)
			{
				log.Warn(Name + " exception initializing Audio-Init: " + ex.Message);
				Error error = Error.Unknown;
				return error;
			}
            // Resets the buffered range and loads a one-byte idle buffer at time 0. With start and
            // end both 0, Start treats any later time as outside the range and repositions the
            // stream.
            audioStartTime = 0;
            audioEndTime = 0;
            byte[] dummyAudio = new byte[1];
            byte[] audiodata = dummyAudio;
            soundPlayer.LoadByteArray(audiodata, AUDIO_FRAME_SUB_TYPE.AUDIO_IDLE, audioStartTime);
			
            // If the panel was unselected, objSelect asks for a selected registration. Because the
            // panel is not yet registered, that request is stored in
            // archivePanelNeedsToBeRegisterSelected, and setArchivePanelRegister(true) below
            // carries it out.
            setSelectedState();
			

			setArchivePanelRegister(true);
			if (objSelected == true)
				setArchivePanelRegisterSelected(true);

			return Error.OK;
		}

		public static ArchiveAudioPanel GetInstance() // Singleton
		{
			if (null == me)
			{
				// Order matters. The base Init and the dummy myInit run while soundPlayer is still
				// null, which works because the dummy path never touches the player. After that
				// the shared player is fetched, bound to this panel, given the volume and mute
				// state from the controls, and its events are subscribed.
				me = new ArchiveAudioPanel();
				me.Init(new Entity());
				me.myInit(Guid.Empty, 0);
				me.soundPlayer = SoundPlayer.GetInstance();
				me.soundPlayer.Init(me);
				try
				{
					me.soundPlayer.Volume = me.tbarVolume.Value;
					me.soundPlayer.Mute = me.cbMute.Checked;					
                    me.soundPlayer.OnAudioStart += me.soundPlayer_OnAudioStart;
                    me.soundPlayer.OnAudioEnd += me.soundPlayer_OnAudioEnd;
                    me.soundPlayer.OnAudioTick += me.soundPlayer_OnAudioTick;
				}
				catch (Exception ex)
				{
					// A failure while setting up the player is only logged; the instance is
					// returned anyway.
					log.Error(ex.Message);
				}
			}
			return me;
		}

		/// <summary>
		/// Method to set a camera to an ArchivePanelObject.
		/// In this case, null could be used to clear an ArchivePanelObject.
		/// </summary>
		/// <param name="ID">ID of the camera</param>
		/// <returns>Error</returns>
		public Error SetAudio(Guid installationID, long id)
		{
			// A hidden panel ignores the request and still reports OK.
			if (!Visible)
				return Error.OK;

			return myInit(installationID, id);
		}

		#endregion

		#region IArchiveCamera-Implementierung

		public void Init()
		{
		}

		public void MyDispose()
		{
			// Resets the panel to the dummy entity instead of disposing the control.
			myInit(Guid.Empty, 0);
		}

		private void OnNewImage(object sender, NewImageEventArgs newImageEventArgs)
		{
			// check for disposed soundplayer
			log.Debug("Audio " + newImageEventArgs);
			// A frame is laid out as a 4-byte AUDIO_HEADER_BEGIN marker, a 4-byte header length,
			// the header, then audio. For a 100-byte frame with header length 20, the header is
			// bytes 8..27 and the audio is bytes 28..99, which is 72 bytes.
			if (soundPlayer == null)
				return;

			// check for errors
			if (newImageEventArgs.Result != Error.OK)
			{
				log.Debug("Audio OnNewImage: Error: " + newImageEventArgs.Result.ToString());
				return;
			} 

			// These are set before the frame type is checked, so a non-audio frame still moves the
			// range to its time stamp.
			audioStartTime = newImageEventArgs.TimeStamp;
		    audioEndTime = audioStartTime;

			// Check for audio frame type
			if (newImageEventArgs.FrameType != FRAME_TYPE.AUDIO)
				return;

			// get audio data
			byte[] audiodata = newImageEventArgs.ImageData as byte[];
            // Eight bytes are needed for the marker and the length.
            if (audiodata == null || audiodata.Length < 8)
            {
                log.Error("Audio OnNewImage: Error: audioData too short");
                return;
            }

            // read audio header
            int firstInt = Utilities.GetInt4(audiodata, 0);
            // unchecked lets the marker constant be compared as a 32-bit int even if its value
            // lies outside the int range.
            if (firstInt != unchecked((int)AudioHeader.AUDIO_HEADER_BEGIN))
            {
                log.Error("Audio OnNewImage: Error: audioData without AUDIO_HEADER_BEGIN");
                return;
            }
            int audioHeaderLength = Utilities.GetInt4(audiodata, 4);
            // The header must fit in the bytes after the first eight. A length of exactly Length-8
            // passes and leaves zero audio bytes.
            if (audioHeaderLength < 0 || audioHeaderLength > audiodata.Length - 8)
            {
                log.Error("Audio OnNewImage: Error: audioData with invalid audioHeader length");
                return;
            }
            byte[] headerBytes = new byte[audioHeaderLength];
            Array.Copy(audiodata, 8, headerBytes, 0, audioHeaderLength);

            AudioHeader audioHeader = AudioHeader.LoadFromByteArray(headerBytes);
            if (!audioHeader.Initialized)
            {
                log.Error("Audio OnNewImage: Error: audioData with invalid audioHeader");
                return;
            }
            // read audio data
            int offset = 8 + audioHeaderLength;
            int length = audiodata.Length - offset;
            byte[] buffer = new byte[length];
            Array.Copy(audiodata, offset, buffer, 0, length);

            // determine audio type
            switch(audioHeader.AudioType)
            {
                // Only AUDIO_MORE passes true as the last argument. Any subtype not listed loads
                // nothing, but audioEndTime is still taken from the player.
                case AUDIO_FRAME_SUB_TYPE.AUDIO_IDLE:
                    {
                        soundPlayer.LoadByteArray(buffer, audioHeader.AudioType, audioStartTime, false);
                        break;
                    }
                case AUDIO_FRAME_SUB_TYPE.AUDIO_MORE:
                    {
                        soundPlayer.LoadByteArray(buffer, audioHeader.AudioType, audioStartTime, true);
                        break;
                    }
                case AUDIO_FRAME_SUB_TYPE.AUDIO_DEFAULT_FORMAT:
                case AUDIO_FRAME_SUB_TYPE.AUDIO_RELOAD_RECORDING:
                    {
                        soundPlayer.LoadByteArray(buffer, audioHeader.AudioType, audioStartTime, false);
                        break;
                    }
            }

            audioEndTime = soundPlayer.EndTime;

		}

		/// <summary>
		/// The remaining camera events are subscribed in myInit and ignored here.
		/// </summary>
		private void OnEntityChanged(object sender, IVSEventArgs ivsEvent)
		{
		}

		private void OnError(object sender, ErrorEventArgs errorEventArgs)
		{
		}

		private void OnService(object sender, ServiceEventArgs serviceArgs)
		{
		}

		private void OnRecording(object sender, RecordingEventArgs recordingArgs)
		{
		}

		private void OnContentStream(object sender, ContentInfo contentInfo)
		{
		}

        void soundPlayer_OnAudioStart(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioStart");
        }
        void soundPlayer_OnAudioEnd(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioEnd");
            // When playback runs out, the selected panel reports the player's current time to
            // ArchivePanel and tells it this camera stopped. An unselected panel only records the
            // time.
            if (null == ArchivePanel)
                return;

            if (soundPlayer == null)
                return;

            audioActualTime = soundPlayer.CurrentTime;
            if (objSelected == true)
            {
                ArchivePanel.Time = audioActualTime;
                ArchivePanel.CameraStopped(this);
            }
        }

        void soundPlayer_OnAudioTick(object sender, AudioEventArgs e)
        {
            log.Debug("ArchiveAudio: OnAudioTick: " + TimeUtils.LongToDateTime(e.Time).ToString("hh:mm:ss fff") + " now is " + DateTime.Now.ToString("hh:mm:ss fff"));

            if (null == ArchivePanel)
                return;

            if (soundPlayer == null)
                return;

            // Only the selected panel drives ArchivePanel's time.
            if (objSelected == true)
            {
                ArchivePanel.Time = soundPlayer.CurrentTime;
            }
        }

	    private void bClear_Click(object sender, EventArgs e)
		{
			// Clears the singleton panel to the dummy entity.
			me.myInit(Guid.Empty, 0);
		}

		private void tbarVolume_ValueChanged(object sender, EventArgs e)
		{
			// The volume is saved to the configuration on every change, even when there is no
			// player.
			Conf.ArchiveAudioVolume = tbarVolume.Value;
			if (soundPlayer != null)
				soundPlayer.Volume = tbarVolume.Value;
		}

		private void cbMute_CheckedChanged(object sender, EventArgs e)
		{
			if (soundPlayer != null)
				soundPlayer.Mute = cbMute.Checked;
		}

		private void backgroundPanel_MouseUp(object sender, MouseEventArgs e)
		{
			MouseButtons buttons = e.Button;
		}

		/// <summary>
		/// This is called if the User clicks on a ArchivePanelObject.
		/// </summary>
		private void ArchiveAudioPanel_MouseDown(object sender, MouseEventArgs e)
		{
			log.Debug("ArchiveAudioPanel MouseDown");
			setSelectedState();
			
		}
		/// <summary>
		/// Select events fire only when the panel changes from unselected to selected, so repeated
		/// clicks do not fire them again.
		/// </summary>
		private void setSelectedState()
		{
			if (objSelect() == true)
			{
				fireLayerSelect();
				fireGridObjectSelect(audioEntity);
			}
		}
		/// <summary>
		/// Appears if the Camera isn´t visible and and it´s GridObjectInfo
		/// is active than fire a deselect event.
		/// </summary>
        private void ArchiveAudioPanel_VisibleChanged(object sender, EventArgs e)
		{
			// The grid deselect event fires only when hiding actually deselects the panel.
			if (!Visible)
				if (objDeselect() == true)
					fireGridObjectDeselect(audioEntity);
		}

        private void ArchiveAudioPanel_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
            // A move is offered only for a DragDropObject that wraps an audio-source entity;
            // otherwise the effect stays unchanged and the drop is refused.
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
			{
				DragDropObject draggedObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);

                if (draggedObject.DraggedObject is IEntity)
				{
                    IEntity entity = draggedObject.DraggedObject as IEntity;
					if (CoreServiceHelper.IsSubType(EntityType.AudioSource, entity))
						e.Effect = System.Windows.Forms.DragDropEffects.Move;
				}
			}
		}
        private void ArchiveAudioPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			log.Debug(Entity.Name + ": DragDrop " + e.X.ToString() + "  " + e.Y.ToString());
            if (e.Data.GetDataPresent(typeof(DragDropObject).FullName))
			{
				DragDropObject draggedObject = (DragDropObject)e.Data.GetData(typeof(DragDropObject).FullName);

                if (draggedObject.DraggedObject is IEntity)
				{
					IEntity entity = draggedObject.DraggedObject as IEntity;
					// The drop calls myInit directly, which skips the visibility check in
					// SetAudio.
					if (CoreServiceHelper.IsSubType(EntityType.AudioSource, entity))
                        myInit(entity.InstallationID, entity.ID);
				}
			}
		}

		#endregion

	    #region Layer Implementation

		/// <summary>
		/// Method of the Layer and the GridLayer or the first.
		///
		/// Only for inter DLL use. "Public" for assembly not C#.
		/// </summary>
		public override void LayerDeselect()
		{
			// Local selection state and the ArchivePanel registration are cleared before the base
			// layer deselects.
			objDeselect();
			base.LayerDeselect();
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Returns true only when the state actually changes. The dummy, with ID 0, is never
		/// registered as selected.
		/// </summary>
		private bool objSelect()
		{
			if (objSelected == true)
				return false;

			objSelected = true;

			BackColor = ColorSelected;

			if(audioEntity.ID>0) setArchivePanelRegisterSelected(true);
			return true;
		}
		private bool objDeselect()
		{
			if (objSelected == false)
				return false;

			objSelected = false;

			BackColor = ColorUnselected;
			if (audioEntity.ID > 0) setArchivePanelRegisterSelected(false);

			return true;
		}

		/// <summary>
		/// Does nothing when there is no ArchivePanel. On registration it also carries out any
		/// selected registration that was waiting.
		/// </summary>
		private void setArchivePanelRegister(bool mode)
		{
			if (null == ArchivePanel)
				return;

			if (mode == true)
			{
				if (archivePanelRegistered == false)
				{
					archivePanelRegistered = true;
					ArchivePanel.Register(this);
					if (archivePanelNeedsToBeRegisterSelected == true)
					{
						archivePanelNeedsToBeRegisterSelected = false;
						setArchivePanelRegisterSelected(true);
					}
				}
			}
			else
			{
				if (archivePanelRegistered == true)
				{
					archivePanelRegistered = false;
					ArchivePanel.Deregister(this);
				}
			}
		}
		/// <summary>
		/// A request to register as selected while unregistered only sets the pending flag.
		/// </summary>
		private void setArchivePanelRegisterSelected(bool mode)
		{
			if (null == ArchivePanel)
				return;

			if (mode == true)
			{
				if (archivePanelRegisterSelected == false)
				{
					if (archivePanelRegistered == true)
					{
						archivePanelRegisterSelected = true;
						ArchivePanel.RegisterSelected(this);
					}
					else
						archivePanelNeedsToBeRegisterSelected = true;
				}
			}
			else
			{
				if (archivePanelRegisterSelected == true)
				{
					archivePanelRegisterSelected = false;
					ArchivePanel.DeregisterSelected(this);
				}
			}
		}

		/// <summary>
		/// Method which get me the Context that the options selectable or not.
		/// </summary>		
		private void onContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs args)
		{
			if (null == ArchivePanel)
			{
				// With no archive panel the menu does not open at all.
				args.Cancel = true;
				return;
			}

			// Export is enabled only with the recorded-camera right and an archive time inside the
			// player's StartTime..EndTime, bounds included.
			_miWavExport.Enabled = CoreServiceHelper.HasRight(audioEntity, RightType.CameraRecorded) &&
				ArchivePanel.Time >= soundPlayer.StartTime && ArchivePanel.Time <= soundPlayer.EndTime;
		}

		private void miDelete_Click(object sender, EventArgs e)
		{
			me.myInit(Guid.Empty, 0);
		}
		private void miWavExport_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Errors while saving are only logged.
					soundPlayer.SaveAs(saveFileDialog1.FileName);
				}
				catch (Exception ex)
				{
					log.Error("miWavExport_Click Exception: " + ex.Message);
				}
			}
		}		
		#endregion

		#region Inter DLL Functions

		/// <summary>
		/// Start() startet das Playback ab der übergebenen Zeit.
		/// Liegt die Zeit außerhalb der geladenen Audiodaten, wird der Stream dorthin positioniert.
		/// </summary>
		/// <param name="Time">Startzeit</param>
		public Error Start(long Time)
		{
			log.Debug("Audio Start: Time: " + TimeUtils.LongToDateTime(Time).ToString());

			// Refuses to play without a player, at any speed other than 1, or without a camera.
			if (soundPlayer == null)
				return Error.Unknown;			

			if (speed != 1)
				return Error.Unknown;

			if (null == camera)
				return Error.Unknown;

            // Prüfen, ob wir am Anfang von zusammenhängenden Audiodaten stehen
            // wenn ja, dann nichts tun, weil bereits alle relevanten Audiodaten
            // im Soundpuffer vorhanden sind.
            // wenn nein, dann A/V-Synchronität wiederherstellen, indem der Videostream
            // zum nächsten Start einer Audiosequenz geschoben wird.

            if ((Time < audioStartTime) || (Time > audioEndTime))
            {
                // When the time lies outside the buffered range, ArchivePanel is asked for the
                // recording range around it and the camera reads the nearest frame at that time.
                // The new audio then arrives through OnNewImage. For example, with a buffer of
                // 1000..2000, a time of 2500 triggers this.
                long start = 0;
                long stop = 0;
                bool recording = true;

                this.ArchivePanel.GetRange(this, Time, ref start, ref stop, ref recording);
                log.Debug("Audio Start: Range of time: " + TimeUtils.LongToDateTime(Time).ToString() + " start: " + TimeUtils.LongToDateTime(start).ToString() + " stop: " + TimeUtils.LongToDateTime(stop).ToString() + " recording: " + recording.ToString());

                if (recording == true)
                {
                    if (Time == start)
                    {
                        // Servicecall an Video senden
                        camera.ReadFrame(GotoMode.Nearest, Time);
                    }
                    else
                    {
                        camera.ReadFrame(GotoMode.Nearest, Time);
                    }
                }
                else
                    camera.ReadFrame(GotoMode.Nearest, Time);
            }

            // Playback is started at the requested time whether or not the stream was
            // repositioned.
            soundPlayer.RunAt(Time);			

			return Error.OK;
		}

		public Error Pause()
		{
			log.Debug("Audio Pause");

			if (soundPlayer == null)
				return Error.Unknown;

			return soundPlayer.Pause();
		}

		/// <summary>
		/// Method of the IArchiveCamera interface.
		/// </summary>
		/// <returns>Error</returns>
		public Error Stop()
		{
			log.Debug("Audio Stop");

			if (soundPlayer == null)
				return Error.Unknown;

			// Stop calls the same player Pause that Pause calls.
			return soundPlayer.Pause();
		}

		/// <summary>
		/// Method to set the Speed of the camera.
		///
		/// Only the speed 1 is supported.
		/// </summary>
		/// <param name="Speed">the multiplicator of the stream</param>
		/// <returns>Error code if smt. went wrong while setting</returns>
		public Error SetStreamParameter(float Speed)
		{
			log.Debug("Audio SetStreamParameter: Speed: " + Speed.ToString());

			// The speed is stored even when it is rejected, so Start keeps failing until a later
			// call sets it back to 1.
			speed = Speed;
			if (speed != 1)
				return Error.Unknown;

			return Error.OK;
		}

		public Error Goto(GotoMode Mode, long Time)
		{
			log.Debug("Audio Goto: Time: " + TimeUtils.LongToDateTime(Time).ToString() + " Mode: " + Mode.ToString());
			// Only records the time; the repositioning happens in Start.
			audioActualTime = Time;
			return Error.OK;
		}


		/// <summary>
		/// INTERFACE Function from IArchiveCamera
		/// Returns the ID of the Camera inside this object.
		/// </summary>
		public long CameraID
		{
			// Returns 0 for the dummy entity.
			get { return audioEntity.ID; }
		}

		/// <summary>
		/// Returns the current Guid of the camera that is displayed in this Panel
		/// </summary>
		public Guid InstallationID
		{
			get
			{
				return audioEntity.InstallationID;
			}
		}

		/// <summary>
		/// Return the actual time of the Camera.
		/// </summary>
		public long Time
		{
			get
			{
				// Reports 0 while no camera is loaded.
				if (camera == null)
					return 0;
				return (audioActualTime);
			}
		}

		/// <summary>
		/// returns if the current entity supports avi export or not
		/// </summary>
		public bool CanAutoAviExport
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// starts the showEveryFrame-Mode
		/// </summary>
		public Error StartShowEveryFrame(long Time)
		{
			// The show-every-frame calls all return ClientNotSupported.
			return new Error(ErrorCode.ClientNotSupported);
		}

		/// <summary>
		/// pauses the showEveryFrame-Mode
		/// </summary>
		public Error PauseShowEveryFrame()
		{
			return new Error(ErrorCode.ClientNotSupported);
		}

		/// <summary>
		/// sets the steamparameter in the showEveryFrame-Mode
		/// </summary>
		public Error SetStreamParameterForShowEveryFrame(float Speed)
		{
			return new Error(ErrorCode.ClientNotSupported);
		}

		public Error StopShowEveryFrame()
	    {
            return new Error(ErrorCode.ClientNotSupported);
        }

        public void StartExportAvi(IntPtr hwnd, long start, long stop, string name, int framerate, int width, int height)
        {
            // Reports failure to ArchivePanel at once; no export runs.
            ArchivePanel.FinishedAviExport(new Error(ErrorCode.ClientNotSupported));
        }

        public void AbortExportAvi()
        {
        }

		#endregion
	}
}
