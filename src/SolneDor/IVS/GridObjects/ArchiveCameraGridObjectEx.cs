using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using System.Reflection;
using log4net;
using SolneDor.IVS.Events;
using SolneDor.IVS.CyreRixs;

namespace SolneDor.IVS.GridObjects
{
	[ToolboxItem(false)]
	public class ArchiveCameraGridObjectEx :
		CameraGridObject,
		IArchiveGridObjectEx
	{
		private float showNmSpeed = 1.0f;
		private const string _class = "ArchiveCameraGridObjectEx";
		private System.ComponentModel.IContainer components;
		private enum ArchiveCameraUserState { Started, Paused, AviExporting };
		private long virtualStreamingTime = 0;
		private long nmTimeLastImage = 0;
		private System.Windows.Forms.Timer nmStreamingTimer;
		private ArchiveCameraUserState archiveCameraUserState;


		//NM Änderung Performance: if object is not invisible, retrieving IAuthMgrProxy blocks thread
		private bool archivePanelRegistered = false;
		private bool archivePanelRegisterSelected = false;
		private bool archivePanelNeedsToBeRegisterSelected = false;

		//nm : Regler auf Kachelzeit setzen wenn Differenz zu groß
		private bool initWithTime = false;
		private long initWithTimeTime = 0;
		private long initWithTimeDelta = 1000; //1 sek

		private ShowErrorDelegate _err;

		private long _instanceID = -1;

		private List<IArchiveRestriction> _restrictions = new List<IArchiveRestriction>();

		protected override string getName()
		{
			string instance = _instanceID.ToString();
			string entid = (Entity != null) ? Entity.ID.ToString() : "no entity";
			return _class + "<" + instance + "," + entid + ">";
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ArchiveCameraGridObjectEx">SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx</see>
		/// class to use with the archive 
		/// </summary>
		/// <param name="ent">the entity, needed for the  
		/// <see cref="ArchiveCameraGridObjectEx">SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx</see>
		/// to create as child of a 
		/// <see cref="SolneDor.IVS.GridObject.GridObjectContainer">SolneDor.IVS.GridObject.GridObjectContainer</see>
		/// </param>
		public ArchiveCameraGridObjectEx(IEntity ent)
			: base(ent)
		{
            
			// The ID is assigned before getName() is first called, so log prefixes from the
			// constructor onward carry the real instance ID rather than -1.
			_instanceID = Utilities.GenerateID();

			string method = "[" + getName() + ".ctor]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " IEntity = {0}",
					ent);
			}

			components = new System.ComponentModel.Container();
			// The timer is owned by components, so disposing components also disposes it. The Tick
			// handler drives the virtual playback clock once per second while playing.
			nmStreamingTimer = new System.Windows.Forms.Timer(components);
			nmStreamingTimer.Interval = 1000;
			nmStreamingTimer.Enabled = false;
			nmStreamingTimer.Tick += new EventHandler(OnNmStreamingTimerTick);

			// A new tile starts Paused. IsPlaying stays false and Pause() returns at once until
			// Play() has run.
			archiveCameraUserState = ArchiveCameraUserState.Paused;

			loadBitmapFromAssembly("NoImageAvailable3_neu.jpg", out MyOverlayImage);
		}

		/// <summary>
		/// Disposes the 
		/// <see cref="ArchiveCameraGridObjectEx">SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx</see>. 
		/// If disposed this way, it will detach itself from the 
		/// <see cref="SolneDor.IVS.Camera.CameraEngine">SolneDor.IVS.Camera.CameraEngine</see>.
		/// </summary> 
		/// <param name="disposing">If this function is called from the 
		/// <see cref="System.Object.Finalize">Object.Finalize</see> method or from 
		/// <see cref="System.IDisposable.Dispose">IDisposable.Dispose</see> method.
		/// If the latter is true, please be aware, that a call to 
		/// <see cref="System.IDisposable.Dispose">IDisposable.Dispose</see> 
		/// simulates a call to 
		/// <see cref="System.Object.Finalize">Object.Finalize</see>.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			string method = "[ArchiveCameraGridObjectEx.Dispose]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, disposing = {1}",
					camera, disposing);
			}

			// Only the managed path touches the timer and components. On the finalizer path these
			// objects may already have been collected.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				this.Enabled = false;

				if (nmStreamingTimer != null)
				{
					// The timer is disabled before it is disposed and set to null, so no further
					// Tick can advance the clock.
					nmStreamingTimer.Enabled = false;
					nmStreamingTimer.Dispose();
					nmStreamingTimer = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Should be called after construction, specifically after setting
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.Camera">
		///		Camera
		/// </see> or calling 
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObject.SetCamera(SolneDor.IVS.Cameras.CameraEngine)">
		///		SetCamera(SolneDor.IVS.Cameras.CameraEngine)
		/// </see> .
		/// Puts the 
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx">
		///		SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx
		///	</see>
		/// in automatic gridmode and creates a video window with given parameters.
		/// </summary>
		/// <returns><see cref="SolneDor.IVS.Error.OK">OK</see>, 
		/// <see cref="SolneDor.IVS.Error.Failed">Failed</see>
		///  or  a problem, indicated by an <see cref="SolneDor.IVS.Error">Error</see>.
		/// </returns>
		public override Error Init()
		{
			string method = "[ArchiveCameraGridObjectEx.Init]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}", camera);
			}

			// The stream speed is reset to normal on every Init. showNmSpeed itself is left as it
			// was.
			Error result = base.Init(StreamType.Archive);
			camera.SetStreamParameter(1.0f);
			return result;
		}

		public Error Init(long time)
		{

			string method = "[ArchiveCameraGridObjectEx.Init]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}", camera);
			}

			// The clock is set before base.Init, so Time already reports the requested position
			// while the stream is still opening.
			virtualStreamingTime = time;

			Error result = base.Init(StreamType.Archive);
			camera.SetStreamParameter(1.0f);
			// The first image that arrives is checked against this time in DefaultOnNewImage. The
			// flag is cleared there after a single use.
			initWithTime = true;
			initWithTimeTime = time;
			Goto(GotoMode.Nearest, time);
			return result;
		}

		public Error Init(long time, long alloweddelta)
		{
			// The tolerance is stored before delegating, because Init(time) arms the check that
			// reads it.
			this.initWithTimeDelta = alloweddelta;
			return Init(time);
		}

		/// <summary>
		/// Returns true, if the 
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx">
		/// ArchiveCameraGridObjectEx
		/// </see>
		/// is in state <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.ArchiveCameraUserState.Started">Started</see>, otherwise 
		/// false.
		/// </summary>
		public bool IsPlaying
		{
			get { return (archiveCameraUserState == ArchiveCameraUserState.Started); }
		}

		/// <summary>
		/// Starts playback of archive video. 
		/// The 
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx">
		/// ArchiveCameraGridObjectEx
		/// </see>
		/// will be set to state <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.ArchiveCameraUserState.Started">Started</see>
		/// </summary>
		/// <param name="time">Timestamp of the videoframe where the playback should start.</param>
		public void Play(long time)
		{
			if (camera == null)
				return;

			try
			{
				// The acting user is read from the auth proxy so the start event names who started
				// playback. If this lookup throws, playback is not started at all; only the error
				// is logged.
				IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
				long userId = authMgrProxy.UserInfo.ID;
				string userLoginName = authMgrProxy.UserInfo.Name;
				string activeDirectoryUser = authMgrProxy.ActiveDirectoryUsername;

				Play(time, userLoginName, userId, activeDirectoryUser);
			}
			catch (Exception e)
			{
				log.Error("Event logging for Play failed: ", e);
			}
		}

		public void Play(long time, string UserName, long UserID, string activeDirectoryUser)
		{
			string method = "[ArchiveCameraGridObjectEx.Play]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, time = {1}",
					camera, time);
			}

			if (camera == null)
				return;

			// Calls from a worker thread are re-posted to the UI thread with the same arguments,
			// and this call returns without waiting.
			if (Utilities.InvokeRequired)
			{
				log.Info(method + " 'Start' called where InvokeRequired");
				Utilities.BeginInvoke(new SolneDor.IVS.Globals.Action<long, string, long, string>(Play), new object[] { time, UserName, UserID, activeDirectoryUser });
				return;
			}

			// Both the last-image mark and the virtual clock start at the requested time, so the
			// first tick measures its advance from here.
			nmTimeLastImage = time;
			virtualStreamingTime = time;
			nmStreamingTimer.Enabled = true;

			try
			{

				// The start event is sent before the camera starts. A failure to announce is only
				// logged and does not block playback.
				VideoSourceArchiveStartArgs eventArgs = new VideoSourceArchiveStartArgs();
				eventArgs.InstallationID = ent.InstallationID;
				eventArgs.ID = CoreServiceHelper.NextEventID(ent.InstallationID);
				eventArgs.Time = DateTime.Now;
				eventArgs.CauseID = UserID;
				eventArgs.SolneDorUser = UserName;
				eventArgs.SourceID = Entity.ID;

				eventArgs.VideoSourceName = Entity.Name;

				// MediaTime is taken from Time, which was set to the requested start time a few
				// lines above.
				eventArgs.MediaTime = this.Time;
				eventArgs.ActiveDirectoryUser = activeDirectoryUser;

				CoreServiceHelper.BeginAnnounce(eventArgs);
			}
			catch (Exception e)
			{
				log.Error("Event logging for Play failed: ", e);
			}

			camera.Start(time);
			archiveCameraUserState = ArchiveCameraUserState.Started;
			// Stop then Start restarts the interval. The first tick therefore comes a full second
			// after playback begins, even if the timer was already running.
			nmStreamingTimer.Stop();
			nmStreamingTimer.Start();

		}

		/// <summary>
		///	Pause playback 
		/// <example>
		/// Stops playback and sets 
		/// <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx">
		/// ArchiveCameraGridObjectEx
		/// </see> to state <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.ArchiveCameraUserState.Paused">
		/// Paused
		/// </see>
		/// </example>
		/// </summary>
		public void Pause()
		{

			string method = "[ArchiveCameraGridObjectEx.Pause]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			if (camera == null)
				return;

			// Flag der es ermöglicht den Status abzufragen, da NM beim von der Kachel ziehen
			// der Kamera kurz den Status ändern kann
			if (archiveCameraUserState == ArchiveCameraUserState.Paused)
				return;

			try
			{
				IAuthMgrProxy authMgrProxy = CoreServiceHelper.GetIAuthMgrProxy(Entity.InstallationID);
				long userId = authMgrProxy.UserInfo.ID;
				string userLoginName = authMgrProxy.UserInfo.Name;
				string activeDirectoryUser = authMgrProxy.ActiveDirectoryUsername;

				Pause(userLoginName, userId, activeDirectoryUser);
			}
			catch (Exception e)
			{
				log.Error("Event logging for Stop failed: ", e);
			}
		}

		public void Pause(string UserName, long UserID, string activeDirectoryUser)
		{

			string method = "[ArchiveCameraGridObjectEx.Pause]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			if (camera == null)
				return;

			if (archiveCameraUserState == ArchiveCameraUserState.Paused)
				return;

			if (Utilities.InvokeRequired)
			{
				log.Info(method + "'Pause' called where InvokeRequired");
				Utilities.BeginInvoke(new PauseDelegate(Pause), new object[] { UserName, UserID, activeDirectoryUser });
				return;
			}
			// The clock is frozen before the camera stops, so no tick can advance Time while the
			// stop is in progress.
			nmStreamingTimer.Enabled = false;
			// A tick puts the clock a second past the last frame before that time is shown (see
			// OnNmStreamingTimerTick); paused before then, it stands at the frame shown.
			if (Math.Abs(virtualStreamingTime - nmTimeLastImage) < Math.Abs(showNmSpeed * 2 * 1000))
				virtualStreamingTime = nmTimeLastImage;
			try
			{
				VideoSourceArchiveStopArgs eventArgs = new VideoSourceArchiveStopArgs();
				eventArgs.InstallationID = ent.InstallationID;
				eventArgs.ID = CoreServiceHelper.NextEventID(ent.InstallationID);
				eventArgs.Time = DateTime.Now;
				eventArgs.CauseID = UserID;
				eventArgs.SolneDorUser = UserName;
				eventArgs.SourceID = Entity.ID;
				eventArgs.VideoSourceName = Entity.Name;
				eventArgs.MediaTime = this.Time;
				eventArgs.ActiveDirectoryUser = activeDirectoryUser;
				CoreServiceHelper.BeginAnnounce(eventArgs);
			}
			catch (Exception e)
			{
				log.Error("Event logging for Stop failed: ", e);
			}


			// The buffers are cleared after the stop so frames already queued are not shown once
			// paused. The state becomes Paused only after both steps.
			camera.Stop();
			cyreRix.ClearBuffers();
			archiveCameraUserState = ArchiveCameraUserState.Paused;
		}

		/// <summary>
		/// forces <see cref="SolneDor.IVS.Camera.Camera.ReadFrame">Camera.ReadFrame</see> with the passed GotoMode and the
		/// timestamp of the current frame. 
		/// In SolneDor NAS, use the PreviousKeyframe method for your gotomode to avoid skipping by one frame.
		/// </summary>
		/// <param name="GotoMode">the mode to pass to 
		/// <see cref="SolneDor.IVS.Camera.Camera.ReadFrame">Camera.ReadFrame</see>
		/// </param>
		public void Goto(GotoMode mode)
		{
			// Keyframe searches start one unit past the current frame, forward or backward.
			// Otherwise the search could return the frame already shown. For example, at Time
			// 5000, NEXTKEYFRAME searches from 5001 and PREVKEYFRAME from 4999.
			if (mode == GotoMode.Next)
				Goto(mode, this.Time + 1);
			else if (mode == GotoMode.Previous)
				Goto(mode, this.Time - 1);
			else
				Goto(mode, this.Time);
		}
		/// <summary>
		/// If time is not passed,  forces <see cref="SolneDor.IVS.Camera.Camera.ReadFrame">Camera.ReadFrame</see> 
		/// with the passed GotoMode and the
		/// timestamp of the current frame. 
		/// In SolneDor NAS, use the PreviousKeyframe method for your gotomode to avoid skipping by one frame.
		/// Otherwise requests a frame from a certain point in-time 
		/// to be passed into the display window.
		/// </summary>
		/// <param name="mode">the <see cref="SolneDor.IVS.Globals.GotoMode">GotoMode</see> 
		///	specifies how to find an image previous or after a certain point in time</param>
		/// <param name="time">the point in time, indicated by the unix timestamp</param>
		public void Goto(GotoMode mode, long time)
		{
			string method = "[ArchiveCameraGridObjectEx.Goto]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(
					method + " Camera = {0}, Mode = {1}, Time = {2}",
					camera, mode, time);
			}

			// A disposed control can throw while posting to the UI thread. This is expected during
			// teardown and is logged at Info level only.
			if (Utilities.InvokeRequired)
			{
				log.Info(method + "'Goto' called where InvokeRequired");
				try
				{
					GotoDelegate gotoDelegate = new GotoDelegate(Goto);
					Object[] parameters = new Object[] { mode, time };
					Utilities.BeginInvoke(gotoDelegate, parameters);
				}
				catch (ObjectDisposedException e)
				{
					log.Info(method + " ObjectDisposedException while Invoking Goto", e);
				}

				return;
			}

			// Negative times are rejected here. The PREVKEYFRAME path can reach this with Time 0,
			// which gives -1.
			if (0 > time)
			{
				log.Error(method + " invalid 'Time' parameter( < 0)");
				return;
			}

			// normalizing archive time scale always pauses time line
			try
			{
				// Any jump stops the running clock and marks the tile Paused. The caller must call
				// Play again to resume.
				if (archiveCameraUserState == ArchiveCameraUserState.Started)
				{
					nmStreamingTimer.Enabled = false;
					archiveCameraUserState = ArchiveCameraUserState.Paused;
				}
				// Only NEXTKEYFRAME keeps continueFrame, so repeated forward steps can chain.
				if (mode != GotoMode.Next)
				{
					continueFrame = false;
				}
				// The clock jumps to the target at once, before any frame arrives. Time therefore
				// reflects the request even if the read fails.
				virtualStreamingTime = time;
				if (this.cyreRix is DShowPicture)
					(this.cyreRix as DShowPicture).SignalSingleStep();

				// STOPATTIME does not read a frame. It only moves the displayed time and raises
				// TimeChanged.
				if (mode == GotoMode.StopAtTime)
				{
					this.setTitlebarTime(time);
					this.fireTimeChanged();
				}
				else if (camera != null)
				{
					camera.ReadFrame(mode, time);
				}
			}
			catch (Exception e)
			{
				log.Warn(method + ": " + e.Message + " @ " + e.Source);
			}

		}

		private void OnNmStreamingTimerTick(object sender, EventArgs e)
		{
			string method = "[ArchiveCameraGridObjectEx.OnNmStreamingTimerTick]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			// The threshold spans two intervals of media time. For example, at speed 2.0 it is
			// 4000 ms, so TimeChanged fires only once the virtual clock is 4 s past the last
			// received image.
			float speed = this.showNmSpeed * 2 * 1000;	// "double timer interval" since we do not change the value each timer tick and hence any AddTime(...) should be done only every 2th timer tick since the the timer tick stuff is actually processed twice and hence the time delta might trigger the new(...) values twice);
			// This is the media time added per one-second tick, equal to 1000 × speed. Speed 2.0
			// adds 2000, speed -1.0 subtracts 1000. Speed 0 gives 1/0 = infinity, so 0 is added.
			float tickspeed = ((1000.0f / (1 / this.showNmSpeed)));

			this.virtualStreamingTime += (long)tickspeed;
			long nextTime;
			// For reverse playback the clock falls. For example, at speed -1 the threshold is last
			// image minus 2000, and the event fires once the clock drops to or below it.
			if (this.showNmSpeed >= 0)
			{
				nextTime = this.nmTimeLastImage + (long)speed;
				if (this.virtualStreamingTime >= nextTime)
				{
					this.fireTimeChanged();
					if (this.OverlayActive)
					{
						this.setTitlebarTime(this.virtualStreamingTime);
					}
				}
			}
			else
			{
				nextTime = this.nmTimeLastImage + (long)speed;
				if (this.virtualStreamingTime <= nextTime)
				{
					this.fireTimeChanged();
					if (this.OverlayActive)
					{
						this.setTitlebarTime(this.virtualStreamingTime);
					}
				}
			}
		}

		protected override void CameraGridObject_EnabledVisibleChanged(object sender, EventArgs e)
		{
			string method = "[ArchiveCameraGridObjectEx.CameraGridObject_EnabledVisibleChanged]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			if (this.Enabled && this.Visible)
			{
				// The picture is restarted only on the hidden-to-visible transition, not on every
				// enabled or visible change.
				if (!LastVisible)
				{
					if (cyreRix != null)
						cyreRix.Restart();
					LastVisible = true;
				}
				// Registration must come first, because a selected registration is deferred until
				// the tile is registered with the panel.
				setArchivePanelRegister(true);
				if (ObjSelected)
				{
					setArchivePanelRegisterSelected(true);
					// A selected tile takes its clock from the last frame the camera delivered. A
					// timestamp of 0 means no frame yet, so the clock is left alone.
					if (this.ArchivePanelEx != null && camera.LastImageTimeStamp > 0)
					{
						this.virtualStreamingTime = camera.LastImageTimeStamp;
						this.fireTimeChanged();
					}
				}
				else
				{
					// An unselected tile that has a time but no frame yet re-seeks to that time,
					// so it shows a picture.
					if (this.ArchivePanelEx != null && camera.LastImageTimeStamp == 0 && this.Time > 0)
						this.Goto(GotoMode.Nearest, this.Time);
				}
			}
			else
			{
				// Registrations are undone in reverse order: selected first, then registered.
				if (ObjSelected)
				{
					setArchivePanelRegisterSelected(false);
				}
				setArchivePanelRegister(false);
				if (LastVisible)
				{
					// Hiding pauses playback, which also sends the stop event, before display
					// resources are released.
					Pause();
					if (cyreRix != null)
						cyreRix.StopDisplayingEx(); //no handles if app crashes
					ResetCameragridObjectOnStop();
					LastVisible = false;
				}
			}
		}

		protected override void OnNewImage(object sender, NewImageEventArgs newImageEventArgs)
		{
			string method = "[ArchiveCameraGridObjectEx.OnNewImage]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, NewImageEventArgs = {1}",
					camera, newImageEventArgs);
			}

			RequestedOverlay = Overlay.None;

			// While paused, a step must land on a video frame. Audio or other frames are skipped
			// by reading again from one unit past their timestamp. Nothing is displayed for the
			// skipped frame.
			if (ArchiveCameraUserState.Started != archiveCameraUserState // if paused previous/next keyframe shall be displayed!!
				&& !FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType))
			{
				// Only one image should be displayed even if an audio frame arrives.
				// RequestFrame is used to skip the current audio frame and request a video frame
				camera.ReadFrame(GotoMode.Next, newImageEventArgs.TimeStamp + 1);
				return;
			}

			//in nm-speed avoid displaying audio streams
			if (this.Speed != 1.0f &&
				(newImageEventArgs.FrameType == FRAME_TYPE.AUDIO))
			{
				return;
			}

			// During forward playback, frames older than the last shown image are dropped, so the
			// picture never steps backward.
			if (ArchiveCameraUserState.Started == archiveCameraUserState && Speed > 0 && newImageEventArgs.TimeStamp < nmTimeLastImage)
			{
				// do not show this image as it's to far away from current
				return;
			}

			DefaultOnNewImage(sender, newImageEventArgs);
		}

		private void DefaultOnNewImage(object sender, NewImageEventArgs newImageEventArgs)
		{
			string method = "[ArchiveCameraGridObjectEx.DefaultOnNewImage]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, NewImageEventArgs = {1}",
					camera, newImageEventArgs);
			}

			// The check runs only for the first image after Init(time). If that image is further
			// from the requested time than the tolerance, the overlay is shown instead of the
			// image. For example, with a request of 10000, a frame at 11500 and a tolerance of
			// 1000, the difference is 1500 and the frame is rejected.
			if (initWithTime)
			{
				initWithTime = false;
				//abweichung nicht mehr als 1 Sekunde zur vorhanden Zeit, dann keine Warnung
				if (Math.Abs(initWithTimeTime - newImageEventArgs.TimeStamp) > initWithTimeDelta)
				{
					ShowOverlay = Overlay.NoImageAvailable;
					return;
				}
			}

			// VCSData frames go straight to the base class. Title time and clock are not updated
			// from them.
			if (newImageEventArgs.ImageData != null && newImageEventArgs.ImageData is VCSData)
			{
				base.OnNewImage(sender, newImageEventArgs);
				return;
			}
			else
			{
				// Sound frames are passed on only while playing.
				if ((newImageEventArgs.FrameType != FRAME_TYPE.AUDIO)
					|| (archiveCameraUserState == ArchiveCameraUserState.Started))
				{
					base.OnNewImage(sender, newImageEventArgs);
				}
			}

			if (FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType))
				setTitlebarTime(newImageEventArgs.TimeStamp);

			// Only successful video frames from a tile with a panel resync the clock and the
			// last-image mark. Audio and error frames never move Time.
			if (this.ArchivePanelEx != null && newImageEventArgs.Result == Error.OK)
			{
				if (FRAME_TYPE.IsVideoFrame(newImageEventArgs.FrameType))
				{
					virtualStreamingTime = newImageEventArgs.TimeStamp;
					nmTimeLastImage = newImageEventArgs.TimeStamp;
					fireTimeChanged();

				}
			}
		}

		protected override void OnNewErrorImage(object sender, NewImageEventArgs newImageEventArgs)
		{
			string method = "[ArchiveCameraGridObjectEx.OnNewErrorImage]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, NewImageEventArgs = {1}",
					camera, newImageEventArgs);
			}

			// Error images go through the same path, so a pending init-time check also applies to
			// them.
			DefaultOnNewImage(sender, newImageEventArgs);
		}

		/// <summary>
		/// determines whether the specified <see cref="object">object</see> is equal to the 
		/// <see cref="IArchiveGridObjectEx">IArchiveGridObjectEx</see>, 
		/// specifically if the interface <see cref="IArchiveGridObjectEx">IArchiveGridObjectEx</see>  is
		/// not <see langword="null">null</see> and both objects have the same ID
		/// </summary>
		/// <param name="obj">the object to test if it is the same as the ArchiveGridObject</param>
		/// <returns>true, if both the ID's are the same, otherwise false</returns>
		public override bool Equals(object obj)
		{
			// Check for null and compare run-time types.
			if (obj == null) return false;
			IArchiveGridObjectEx p = obj as IArchiveGridObjectEx;

			if (p == null) return false;

			// Equality is by instance ID alone, so two tiles showing the same camera are still
			// unequal.
			return ID == p.ID;
		}
		/// <summary>
		/// returns a hash code for the <see cref="IArchiveGridObjectEx">IArchiveGridObjectEx</see> 
		/// </summary>
		/// <returns><see langword="int">int</see></returns>
		public override int GetHashCode()
		{
			// The long ID is truncated to int. Equal IDs still give equal hashes.
			return (int)ID;
		}
		/// <summary>
		/// returns a string that represents the current <see cref="IArchiveGridObjectEx">IArchiveGridObjectEx</see> 
		/// </summary>
		/// <returns>a string that describes the CameraGridObject</returns>
		public override string ToString()
		{
			return string.Format(
				"CameraGridObject with ID {0} at {1} for camera {2}",
				ID, Position, camera);
		}
		/// <summary>
		/// Selects this UserControl
		/// </summary>
		/// <returns>true if selection is successful, otherwise false</returns>
		public override bool ObjSelect()
		{
			string method = "[ArchiveCameraGridObjectEx.ObjSelect]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			// The panel is told only if the base selection succeeded.
			if (!base.ObjSelect())
				return false;

			setArchivePanelRegisterSelected(true);
			return true;
		}

		/// <summary>
		/// Deselects this UserControl
		/// </summary>
		/// <returns>true if deselection is successful, otherwise false</returns>
		public override bool ObjDeselect()
		{
			string method = "[ArchiveCameraGridObjectEx.ObjDeselect]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}",
					camera);
			}

			if (!base.ObjDeselect())
				return false;

			setArchivePanelRegisterSelected(false);
			return true;
		}

		/// <summary>
		/// Informs this UserControl of a position change.
		/// </summary>
		/// <param name="mediaSourcePosition">the new cell the UserControl is placed at.</param>
		public override void PositionChanged(GridPosition mediaSourcePosition)
		{
			string method = "[ArchiveCameraGridObjectEx.PositionChanged]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, Old = {1}, New = {2}",
					camera, this.MediaSourcePosition, mediaSourcePosition);
			}

			base.PositionChanged(mediaSourcePosition);
			if (ArchivePanelEx != null)
			{
				ArchivePanelEx.PositionChanged(this);
			}
		}

		/// <summary>
		/// Saves the <see cref="ShowErrorDelegate">ShowErrorDelegate</see> passed as parameter and 
		/// passes on the function to the 
		/// <see cref="OnNewImage(object, NewImageEventArgs)">
		///		SolneDor.IVS.Camera.CameraEngine.OnNewImage
		/// </see>
		/// </summary>
		/// <param name="setErr">the 
		/// <see cref="ShowErrorDelegate">ShowErrorDelegate</see> to handle error pictures</param>
		public ShowErrorDelegate ShowError
		{
			get
			{
				return this._err;
			}
			set
			{
				this._err = value;
			}
		}

		//NM Änderung Performance: Register blocks thread for each archive panel which is currently NOT visible
		private void setArchivePanelRegister(bool mode)
		{
			string method = "[ArchiveCameraGridObjectEx.setArchivePanelRegister]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, mode = {1}",
					camera, mode);
			}

			if (this.ArchivePanelEx == null)
			{
				return;
			}
			if (mode)
			{
				// The flags make Register and Deregister run once per state change, however often
				// visibility events repeat.
				if (!archivePanelRegistered)
				{
					archivePanelRegistered = true;
					this.ArchivePanelEx.Register(this);
					// A selection requested while the tile was unregistered is applied now that
					// registration has happened.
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

		private void setArchivePanelRegisterSelected(bool mode)
		{
			string method = "[ArchiveCameraGridObjectEx.setArchivePanelRegisterSelected]";
			if (log.IsDebugEnabled)
			{
				log.DebugFormat(method + " Camera = {0}, mode = {1}",
					camera, mode);
			}

			if (this.ArchivePanelEx == null)
			{
				return;
			}
			if (mode)
			{
				if (!archivePanelRegisterSelected)
				{
					// Selected registration is only allowed while the tile is registered.
					// Otherwise it is remembered and replayed by setArchivePanelRegister(true).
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
		#region IArchiveGridObjectEx Members

		/// <summary>
		/// only getter for the unique id of the 
		/// <see cref="ArchiveCameraGridObjectEx">ArchiveCameraGridObjectEx</see> 
		/// </summary>
		public long ID
		{
			get
			{
				return _instanceID;
			}
		}

		/// <summary>
		/// getter and setter for property <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.ObjSelected">
		/// ObjSelected
		/// </see>. 
		/// Calls getter or setter function for <see cref="SolneDor.IVS.GridObject.ArchiveCameraGridObjectEx.ObjSelected">
		/// ObjSelected
		/// </see> 
		/// </summary>
		public bool Selected
		{
			get
			{
				string method = "[ArchiveCameraGridObjectEx.Selected.get]";
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("[ArchiveCameraGridObjectEx.Selected.get] Camera = {0}, Value = ",
						camera, ObjSelected);
				}

				return this.ObjSelected;
			}
			set
			{
				string method = "[ArchiveCameraGridObjectEx.Selected.set]";
				if (log.IsDebugEnabled)
				{
					log.DebugFormat(method + " Camera = {0}, Value = ",
						camera, value);
				}

				if (value)
				{
					this.ObjSelect();
				}
				else
				{
					this.ObjDeselect();
				}
			}
		}

		/// <summary>
		/// returns the ID of the camera as long
		/// </summary>
		public long CameraID
		{
			get
			{
				if (camera != null && camera.Ent != null)
					return camera.Ent.ID;
				// -1 means no camera or no entity.
				return -1;
			}
		}

		/// <summary>
		/// returns the InstallationID of the camera as Guid
		/// </summary>
		public Guid InstallationID
		{
			get
			{
				if (camera != null && camera.Ent != null)
					return camera.Ent.InstallationID;
				return Guid.Empty;
			}
		}
		/// <summary>
		/// getter for the <see cref="SolneDor.IVS.Audio.IAudioProvider">
		/// IAudioProvider
		/// </see> of the <see cref="SolneDor.IVS.Cameras.CameraEngine">
		/// SolneDor.IVS.Camera.CameraEngine
		/// </see>
		/// </summary>
		public AudioMode AudioMode
		{
			get
			{
				if (camera == null)
				{
					return AudioMode.None;
				}
				// The AudioSource subtype is checked before the audio flag, so such sources report
				// Intercom even when bWithAudio is false.
				if (CoreServiceHelper.IsSubType(EntityType.AudioSource, camera.Ent))
				{
					return AudioMode.Intercom;
				}
				if (!bWithAudio)
				{
					return AudioMode.None;
				}
				return AudioMode.Mixed;
			}
		}
		/// <summary>
		/// returns the 
		/// <see cref="SolneDor.IVS.Globals.GridPosition">
		/// SolneDor.IVS.Globals.GridPosition
		/// </see> this gridobject holds
		/// </summary>
		public GridPosition Position
		{
			get
			{
				return MediaSourcePosition;
			}
		}

		/// <summary>
		/// get or set for playback speed
		/// </summary>
		public float Speed
		{
			set
			{
				if (this.cyreRix != null)
				{
					// Audio is enabled only at exactly normal speed.
					if (value != 1.0)
					{
						this.cyreRix.ToggleAudio(false);
					}
					else
					{
						this.cyreRix.ToggleAudio(true);
					}
				}
				this.showNmSpeed = value;
				this.camera.SetStreamParameter(value);
				this.cyreRix.ClearBuffers();
			}
			get
			{
				return showNmSpeed;
			}
		}

		/// <summary>
		/// property: will be passed through to the attached 
		///  <see cref="SolneDor.IVS.Globals.IAudioProvider">IAudioProvider</see> 
		/// The remote client defines what the scale from 0 to 100 applies to
		/// </summary>
		public int Volume
		{
			set
			{
				if (tabOpenController == null)
					return;
				tabOpenController.Volume = value;
			}
			get
			{
				if (tabOpenController == null)
					return 0;
				return tabOpenController.Volume;
			}
		}

		/// <summary>
		/// property: will be passed through to the attached 
		///  <see cref="SolneDor.IVS.Globals.IAudioProvider">IAudioProvider</see> 
		/// </summary>
		public bool Mute
		{
			set
			{
				if (tabOpenController == null)
					return;
				tabOpenController.Mute = value;
			}
			get
			{
				// Without a controller the tile reports itself as muted.
				if (tabOpenController == null)
					return true;
				return tabOpenController.Mute;
			}
		}

		public override long Time
		{
			get
			{
				// Time is the virtual clock, not the timestamp of the last frame. It advances on
				// timer ticks between frames.
				return this.virtualStreamingTime;
			}
		}

		public event System.Action<IArchiveGridObjectEx> RestrictionsChanged;

		void onRestrictionsChanged()
		{
			if (RestrictionsChanged != null)
				RestrictionsChanged(this);
		}
		#endregion

		/// <summary>
		/// DEPRECATED: do not use, newest overlay use direct property in 
		/// <see cref="SolneDor.IVS.GridObject.CameraGridObject">CameraGridObject</see> 
		/// </summary>
		public event TimeChangedDelegate TimeChanged;

		private void fireTimeChanged()
		{
			 string method= "ArchiveCameraGridObjectEx.fireTimeChanged";
			 Utilities.CallDelegate(method,TimeChanged,this, this.virtualStreamingTime);
		}

		public ToolStripItem[] ContextMenuItems 
		{
			get
			{
				if (base.MenuItemRemove == null)
					return new ToolStripItem[0];
				return new ToolStripItem[] { base.MenuItemRemove };
			}
		}

		public void ContextMenuOpening()
		{
			if (this.MenuItemRemove != null)
				MenuItemRemove.Enabled = this.Removable;
		}

		#region IArchiveGridObjectEx Members


		bool IArchiveGridObjectEx.HasRestrictions
		{
			get
			{
				return _restrictions.Count != 0;
			}
		}

		IEnumerable<IArchiveRestriction> IArchiveGridObjectEx.Restrictions
		{
			get
			{
				// Callers get a read-only view of the live list, not a copy.
				return new ReadOnlyCollection<IArchiveRestriction>(_restrictions);
			}
		}

		void IArchiveGridObjectEx.AddRestriction(IArchiveRestriction restriction)
		{
			// Duplicates are allowed. Remove takes out one match, and the change event fires even
			// when nothing was removed.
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

		#endregion


		private static readonly ILog log
			= LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private delegate void GotoDelegate(GotoMode mode, long time);

		private delegate void PauseDelegate(string UserName, long UserID, string activeDirectoryUser);

	}
}
