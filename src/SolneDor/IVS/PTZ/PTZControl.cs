/*
 * A WinForms user control that drives the active PTZ camera. It listens to a PTZ manager's events,
 * and on each camera or auth change it shows the absolute or relative pan/tilt/zoom panel, enables
 * function buttons from the camera's feature flags and the user's rights, and rebuilds the preset
 * list. Mouse and click handlers on the child controls send commands to the camera proxy, which is
 * read from the manager on every access. Manager events may arrive off the UI thread, so handlers
 * re-dispatch through Utilities.Invoke before touching controls. A one-second timer keeps
 * re-running the enable check, and the constructor wires the child events before subscribing to
 * the manager and loading the current camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PTZ
{
	public partial class PTZControl : System.Windows.Forms.UserControl
	{
		private static readonly ILog log =
			    log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set by setupPresets while it rebuilds the list box, so the selection changes caused by
		/// Clear and Add do not send MoveToPreset to the camera.
		/// </summary>
		private bool _ignorePresetSelectionChanges;

		/// <summary>
		/// True from a left press on the pan/tilt pad until mouse up or mouse leave. MouseMove
		/// sends pan/tilt speeds only while this is set.
		/// </summary>
		private bool doContinuousPT;
		/// <summary>
		/// The zoom bar's counterpart to doContinuousPT: it gates whether MouseMove sends zoom
		/// speeds.
		/// </summary>
		private bool doContinuousZ;
		/// <summary>
		/// Last zero-lux value sent through SetZeroLux. Only the two zero-lux buttons write it.
		/// </summary>
		private bool zeroLuxState;
		/// <summary>
		/// Index-aligned with the items in lbPresets, because setupPresets fills both from the same
		/// sequence. SelectedPresetPosition relies on this alignment. It is null after
		/// deregisterPresets.
		/// </summary>
		private List<PresetPositionEntity> presetPositions;
		/// <summary>
		/// The pan/tilt scroll delegate that registerPTZ last attached, kept so the next call can
		/// detach exactly that instance.
		/// </summary>
		private AbsolutePTZControl.PanTiltScrollEventHandler
			panTiltScrollEventHandler;

		/// <summary>
		/// Zoom counterpart of panTiltScrollEventHandler, swapped the same way in registerPTZ.
		/// </summary>
		private AbsolutePTZControl.ZoomScrollEventHandler zoomScrollEventHandler;

		/// <summary>
		/// Raised by activeCameraChanged when the new camera can pan continuously or absolutely.
		/// </summary>
		public event EventHandler PTZBringToFront;

		/// <summary>
		/// Raised by activeCameraChanged when the active camera has features but neither continuous
		/// nor absolute pan.
		/// </summary>
		public event EventHandler PTZSendToBack;

		private System.Windows.Forms.Timer relativePTZTimer;
		/// <summary>
		/// The designer enables this timer at 1000 ms, and each tick re-runs checkPTZEnabled.
		/// </summary>
		private System.Windows.Forms.Timer ptzLockTimer;

		/// <summary>
		/// The manager whose four events this control is subscribed to. It is replaced only through
		/// SetPTZManager, and Dispose detaches from it.
		/// </summary>
		private IPTZManager _ptzManager;

		/// <summary>
		/// Not cached: each read goes through PTZManager, so the handlers always act on whatever
		/// camera the manager currently holds. authDataChanged treats a null proxy as "no camera".
		/// </summary>
		private IPTZCamera _activeCamera
		{
			get { return PTZManager.PTZCameraProxy; }
		}

		private VideoSourceEntity _activeVideoSourceEntity
		{
			get { return PTZManager.ActiveEntity; }
		}

		/// <summary>
		/// activeCameraChanged treats a null value here as "no active camera" and disables every
		/// section.
		/// </summary>
		private VsFeatures _activeVsFeatures
		{
			get { return PTZManager.ActiveVsFeatures; }
		}

		/// <summary>
		/// Order matters: the child controls must exist before registerUICallbacks hooks their
		/// events, and the manager must be set before the manual activeCameraChanged call reads
		/// features and presets from it.
		/// </summary>
		public PTZControl()
		{

			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			registerUICallbacks();

			SetPTZManager(PTZManagerFactory.GetInstance());

			// find current PTZ Camera and register
			activeCameraChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Saves the current panel height into the configuration before disposing, so a later Init
		/// can restore the splitter position.
		/// </summary>
		public void MyDispose()
		{
			Configuration.Conf.PTZPanelHeight = panelPTZ.Height;
			this.Dispose(true);
		}

		/// <summary>
		/// Restores the saved panel height only when it is zero or more, then fills the parent. It
		/// always returns Error.OK.
		/// </summary>
		public Error Init()
		{
			if (Configuration.Conf.PTZPanelHeight >= 0)
			{
				panelPTZ.Height = Configuration.Conf.PTZPanelHeight;
			}

			this.Dock = DockStyle.Fill;
			return (Error.OK);
		}

		/// <summary>
		/// Pan/tilt pad and zoom bar work as press, drag, release. Focus and iris buttons run while
		/// held and stop on mouse up or leave. Home, zero-lux and the auto buttons are single
		/// clicks.
		/// </summary>
		private void registerUICallbacks()
		{
			myRelativePTZControl.pbPT.MouseDown +=
				new MouseEventHandler(continuesPT_MouseDown);
			myRelativePTZControl.pbPT.MouseUp +=
				new MouseEventHandler(continuesPT_MouseUp);
			myRelativePTZControl.pbPT.MouseMove +=
				new MouseEventHandler(continuesPT_MouseMove);
			myRelativePTZControl.pbPT.MouseLeave +=
				new EventHandler(continuesPT_MouseLeave);

			myRelativePTZControl.pbZ.MouseDown +=
				new MouseEventHandler(continuesZ_MouseDown);
			myRelativePTZControl.pbZ.MouseUp +=
				new MouseEventHandler(continuesZ_MouseUp);
			myRelativePTZControl.pbZ.MouseMove +=
				new MouseEventHandler(continuesZ_MouseMove);
			myRelativePTZControl.pbZ.MouseLeave +=
				new EventHandler(continuesZ_MouseLeave);

			myFunctionButtonControl.bHome.Click +=
				new EventHandler(bHome_Click);
			myFunctionButtonControl.b0LuxPlus.Click +=
				new EventHandler(b0LuxPlus_Click);
			myFunctionButtonControl.b0LuxMinus.Click +=
				new EventHandler(b0LuxMinus_Click);

			myFunctionButtonControl.bFocusPlus.MouseDown +=
				new MouseEventHandler(bFocusPlus_MouseDown);
			myFunctionButtonControl.bFocusPlus.MouseUp +=
				new MouseEventHandler(bFocusPlus_MouseUp);
			myFunctionButtonControl.bFocusPlus.MouseLeave +=
				new EventHandler(bFocusPlus_MouseLeave);
			myFunctionButtonControl.bFocusMinus.MouseDown +=
				new MouseEventHandler(bFocusMinus_MouseDown);
			myFunctionButtonControl.bFocusMinus.MouseUp +=
				new MouseEventHandler(bFocusMinus_MouseUp);
			myFunctionButtonControl.bFocusMinus.MouseLeave +=
				new EventHandler(bFocusMinus_MouseLeave);
			myFunctionButtonControl.bAutoFocus.Click +=
				new EventHandler(bAutoFocus_Click);

			myFunctionButtonControl.bIrisPlus.MouseDown +=
				new MouseEventHandler(bIrisPlus_MouseDown);
			myFunctionButtonControl.bIrisPlus.MouseUp +=
				new MouseEventHandler(bIrisPlus_MouseUp);
			myFunctionButtonControl.bIrisPlus.MouseLeave +=
				new EventHandler(bIrisPlus_MouseLeave);
			myFunctionButtonControl.bIrisMinus.MouseDown +=
				new MouseEventHandler(bIrisMinus_MouseDown);
			myFunctionButtonControl.bIrisMinus.MouseUp +=
				new MouseEventHandler(bIrisMinus_MouseUp);
			myFunctionButtonControl.bIrisMinus.MouseLeave +=
				new EventHandler(bIrisMinus_MouseLeave);
			myFunctionButtonControl.bAutoIris.Click +=
				new EventHandler(bAutoIris_Click);

			myPresetControl.lbPresets.SelectedValueChanged +=
				new EventHandler(OnSelectedPresetChanged);
		}

		/// <summary>
		/// Falls back to the factory instance when no manager has been set yet.
		/// </summary>
		private IPTZManager PTZManager
		{
			get {
				return _ptzManager ?? PTZManagerFactory.GetInstance();
			}
		}

		/// <summary>
		/// Detaches from the previous manager before attaching to the new one. Removing a freshly
		/// created EventHandler works because delegate equality compares target and method. Calling
		/// this twice with the same manager still leaves one subscription per event.
		/// </summary>
		public void SetPTZManager(IPTZManager ptzManager)
		{
			if (_ptzManager != null)
			{
				_ptzManager.ActiveCameraChanged -= 
					new EventHandler(activeCameraChanged);
				_ptzManager.AuthDataChanged -= new EventHandler(authDataChanged);
				_ptzManager.ActiveCameraPresetsChanged -= 
					new EventHandler(activeCameraPresetsChanged);
				_ptzManager.ActiveCameraAbsolutePTZChanged -= 
					new EventHandler(activeCameraAbsolutePTZChanged);				
			}

			_ptzManager = ptzManager;

			_ptzManager.ActiveCameraChanged += new EventHandler(activeCameraChanged);
			_ptzManager.AuthDataChanged += new EventHandler(authDataChanged);
			_ptzManager.ActiveCameraPresetsChanged +=
				new EventHandler(activeCameraPresetsChanged);
			_ptzManager.ActiveCameraAbsolutePTZChanged +=
				new EventHandler(activeCameraAbsolutePTZChanged);			
		}

		/// <summary>
		/// The PTZ panel is enabled only when there is an active entity and the manager reports PTZ
		/// enabled. The preset list additionally needs preset positions enabled on the entity and
		/// the CameraPreset right. The else branch leaves the preset control's state unchanged.
		/// </summary>
		private void checkPTZEnabled()
		{
			VideoSourceEntity vse = PTZManager.ActiveEntity;

			if (vse != null && PTZManager.PTZEnabled)
			{
				panelPTZ.Enabled = true;
				bool rigthsForPresetPositions =
					vse.PresetPositionsEnabled
					&& CoreServiceHelper.HasRight(vse, RightType.CameraPreset);
				myPresetControl.Enabled = rigthsForPresetPositions;
			}
			else {
				panelPTZ.Enabled = false;
			}
		}

		/// <summary>
		/// Re-enters itself on the UI thread when needed. With features present, it raises
		/// bring-to-front or send-to-back, rebuilds all three sections, then syncs the absolute
		/// sliders to the camera's current position. Without features, it disables all three
		/// sections.
		/// </summary>
		private void activeCameraChanged(object sender, EventArgs args)
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(
					new EventHandler(activeCameraChanged),
					new object[] { sender, args });
			}
			else
			{
				if (_activeVsFeatures != null)
				{
					if (_activeVsFeatures.CanContinuousPan 
					    || _activeVsFeatures.CanAbsolutePan)
					{
						if (this.PTZBringToFront != null)
						{
							this.PTZBringToFront(this, new EventArgs());
						}
					}
					else
					{
						if (this.PTZSendToBack != null)
						{
							this.PTZSendToBack(this, new EventArgs());
						}
					}

					checkPTZEnabled();
					registerPTZ();
					registerFunctionButtons();
					registerPresets();
					activeCameraAbsolutePTZChanged(sender, args);
				}
				else
				{
					deregisterPTZ();
					deregisterFunctionButtons();
					deregisterPresets();
				}
			}
		}

		/// <summary>
		/// Unlike activeCameraChanged, this branches on the camera proxy rather than on features.
		/// It neither raises the front/back events nor re-reads absolute positions.
		/// </summary>
		private void authDataChanged(object sender, EventArgs args)
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(
					new EventHandler(authDataChanged),
					new object[] { sender, args });
			}
			else
			{
				if (PTZManager.PTZCameraProxy != null)
				{
					checkPTZEnabled();
					registerPTZ();
					registerFunctionButtons();
					registerPresets();
				}
				else
				{
					deregisterPTZ();
					deregisterFunctionButtons();
					deregisterPresets();
				}
			}
		}

		/// <summary>
		/// Reads AllPresets on the calling thread. Marshalling to the UI thread happens inside
		/// setupPresets.
		/// </summary>
		private void activeCameraPresetsChanged(object sender, EventArgs args)
		{
			setupPresets(PTZManager.PTZCameraProxy.AllPresets);
		}

		/// <summary>
		/// Copies the camera's current absolute position into the sliders. With SwitchArrowButtons
		/// set, each value is mirrored within its range: with MinTilt 0 and MaxTilt 90000
		/// (thousandths), a tilt of 10 is shown as 0 + 90 - 10 = 80.
		/// </summary>
		private void activeCameraAbsolutePTZChanged(object sender, EventArgs args)
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(new EventHandler(activeCameraAbsolutePTZChanged),
					new object[] { sender, args });
				return;
			}

			// With no active entity there is nothing to show, so the sliders keep their last
			// values.
			if (_activeVideoSourceEntity == null)
			{
				return;
			}

			double panValue = _activeCamera.CurrentAbsolutePanValue;
			double tiltValue = _activeCamera.CurrentAbsoluteTiltValue;
			if (_activeVideoSourceEntity.SwitchArrowButtons)
			{
				panValue = (_activeVsFeatures.MaxPan / 1000)
						   + (_activeVsFeatures.MinPan / 1000)
						   - panValue;
				tiltValue = (_activeVsFeatures.MaxTilt / 1000)
							+ (_activeVsFeatures.MinTilt / 1000)
							- tiltValue;
			}

			myAbsolutePTZControl.PanValue = panValue;
			myAbsolutePTZControl.TiltValue = tiltValue;
			myAbsolutePTZControl.ZoomValue = _activeCamera.CurrentAbsoluteZoomValue;
		}

		/// <summary>
		/// Returns the entity at the list box's selected index, relying on presetPositions being
		/// aligned with the items. It returns null when nothing is selected, which includes right
		/// after deregisterPresets clears the list.
		/// </summary>
		public PresetPositionEntity SelectedPresetPosition
		{
			get {
				if (this.myPresetControl.lbPresets.SelectedIndex == -1)
					return null;

				return this.presetPositions[myPresetControl.lbPresets.SelectedIndex];
			}
		}

		private void ptzLockTimer_Tick(object sender, EventArgs e)
		{
			checkPTZEnabled();
		}

		private void PTZControl_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only a left press starts a drag. The sunken border gives visual feedback, and no command
		/// is sent until the mouse moves.
		/// </summary>
		private void continuesPT_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				myRelativePTZControl.pbPT.BorderStyle = BorderStyle.Fixed3D;

				doContinuousPT = true;
			}
		}

		/// <summary>
		/// Each move maps X across the pad width and Y across its height onto -100..100 via
		/// calculateContinuousPTZValue. The tilt sign is flipped, so a mapped 40 is sent as -40. A
		/// cursor outside the pad maps to 0 on that axis.
		/// </summary>
		private void continuesPT_MouseMove(object sender, MouseEventArgs e)
		{
			if (doContinuousPT)
			{
				float panValue =
					calculateContinuousPTZValue(e.X, myRelativePTZControl.pbPT.Width);
				float tiltValue =
					calculateContinuousPTZValue(e.Y, myRelativePTZControl.pbPT.Height);
				tiltValue *= -1;
				_activeCamera.ContinuousPanTilt(panValue, tiltValue);
			}
		}

		/// <summary>
		/// Sends a zero speed on both axes to stop the camera, but only when a left-button drag is
		/// in progress.
		/// </summary>
		private void continuesPT_MouseUp(object sender, MouseEventArgs e)
		{
			if (doContinuousPT)
			{
				if (e.Button == MouseButtons.Left)
				{
					myRelativePTZControl.pbPT.BorderStyle = BorderStyle.None;

					doContinuousPT = false;
					_activeCamera.ContinuousPanTilt(0, 0);
				}
			}
		}

		/// <summary>
		/// Ends the drag and stops the camera when the cursor leaves the pad, so movement does not
		/// continue without a mouse up on the pad.
		/// </summary>
		private void continuesPT_MouseLeave(object sender, EventArgs e)
		{
			if (doContinuousPT)
			{
				myRelativePTZControl.pbPT.BorderStyle = BorderStyle.None;

				doContinuousPT = false;
				_activeCamera.ContinuousPanTilt(0, 0);
			}
		}

		private void continuesZ_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				myRelativePTZControl.pbZ.BorderStyle = BorderStyle.Fixed3D;

				doContinuousZ = true;
			}
		}

		/// <summary>
		/// Only the X position across the bar's width sets the zoom speed. Y is ignored.
		/// </summary>
		private void continuesZ_MouseMove(object sender, MouseEventArgs e)
		{
			if (doContinuousZ)
			{
				float zValue =
					calculateContinuousPTZValue(e.X, myRelativePTZControl.pbZ.Width);
				_activeCamera.ContinuousZoom(zValue);
			}
		}

		/// <summary>
		/// Unlike the pan/tilt release, this is not gated on doContinuousZ. Any left release over
		/// the bar sends a zoom stop, even without a prior press.
		/// </summary>
		private void continuesZ_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				myRelativePTZControl.pbZ.BorderStyle = BorderStyle.None;

				doContinuousZ = false;
				_activeCamera.ContinuousZoom(0);
			}
		}

		private void continuesZ_MouseLeave(object sender, EventArgs e)
		{
			if (doContinuousZ)
			{
				myRelativePTZControl.pbZ.BorderStyle = BorderStyle.None;

				doContinuousZ = false;
				_activeCamera.ContinuousZoom(0);
			}
		}

		/// <summary>
		/// Reverses the mirroring applied in activeCameraAbsolutePTZChanged. Because max + min - v
		/// applied twice gives v back, a slider at 80 in the 0..90 tilt example is sent as 10. It
		/// reads _activeVideoSourceEntity without a null check.
		/// </summary>
		private void myAbsolutePTZControl_PanTiltScroll(object sender,
			PanTiltScrollEventArgs e)
		{
			float panValue = (float)e.PanScrollValue;
			float tiltValue = (float)e.TiltScrollValue;
			if (_activeVideoSourceEntity.SwitchArrowButtons)
			{
				panValue = (_activeVsFeatures.MaxPan / 1000)
						   + (_activeVsFeatures.MinPan / 1000)
						   - panValue;
				tiltValue = (_activeVsFeatures.MaxTilt / 1000)
							+ (_activeVsFeatures.MinTilt / 1000)
							- tiltValue;
			}
			_activeCamera.AbsolutePanTilt(panValue, tiltValue);
		}

		/// <summary>
		/// Zoom has no mirroring. The slider value is sent as is, narrowed to float.
		/// </summary>
		private void myAbsolutePTZControl_ZoomScroll(object sender,
			ZoomScrollEventArgs e)
		{
			float zValue = (float)e.ScrollValue;
			_activeCamera.AbsoluteZoom(zValue);
		}

		private void bHome_Click(object sender, EventArgs e)
		{
			_activeCamera.MoveToHomePostion();
		}

		/// <summary>
		/// 0Lux+ and 0Lux- only set the mode to on and off respectively. They do not step a level.
		/// </summary>
		private void b0LuxPlus_Click(object sender, EventArgs e)
		{
			zeroLuxState = true;
			_activeCamera.SetZeroLux(zeroLuxState);
		}

		private void b0LuxMinus_Click(object sender, EventArgs e)
		{
			zeroLuxState = false;
			_activeCamera.SetZeroLux(zeroLuxState);
		}

		/// <summary>
		/// Focus and iris buttons follow one pattern: a left press starts continuous motion, and a
		/// left release stops it.
		/// </summary>
		private void bFocusPlus_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousFocusPlus();
			}
		}

		private void bFocusPlus_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousFocusStop();
			}
		}

		/// <summary>
		/// Sends a stop on every leave, whether or not a press is in progress, so moving the cursor
		/// over and off the button also issues a stop command.
		/// </summary>
		private void bFocusPlus_MouseLeave(object sender, EventArgs e)
		{
			_activeCamera.ContinuousFocusStop();
		}

		private void bFocusMinus_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousFocusMinus();
			}
		}

		private void bFocusMinus_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousFocusStop();
			}
		}

		private void bFocusMinus_MouseLeave(object sender, EventArgs e)
		{
			_activeCamera.ContinuousFocusStop();
		}

		/// <summary>
		/// Only switches autofocus on. No handler in this control sends false; manual focus buttons
		/// use their own continuous calls.
		/// </summary>
		private void bAutoFocus_Click(object sender, EventArgs e)
		{
			_activeCamera.SetAutoFocus(true);
		}

		private void bIrisPlus_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousIrisPlus();
			}
		}

		private void bIrisPlus_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousIrisStop();
			}
		}

		private void bIrisPlus_MouseLeave(object sender, EventArgs e)
		{
			_activeCamera.ContinuousIrisStop();
		}

		private void bIrisMinus_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousIrisMinus();
			}
		}

		private void bIrisMinus_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_activeCamera.ContinuousIrisStop();
			}
		}

		private void bIrisMinus_MouseLeave(object sender, EventArgs e)
		{
			_activeCamera.ContinuousIrisStop();
		}

		private void bAutoIris_Click(object sender, EventArgs e)
		{
			_activeCamera.SetAutoIris(true);
		}

		/// <summary>
		/// The item is cast to string because setupPresets adds only preset names. The camera is
		/// therefore moved by name, and an empty name sends nothing.
		/// </summary>
		private void OnSelectedPresetChanged(object sender, EventArgs e)
		{
			if (!_ignorePresetSelectionChanges 
			    && (myPresetControl.lbPresets.SelectedIndex != -1))
			{
				string presetName =
					(string)myPresetControl.lbPresets.SelectedItem;
				if (!string.IsNullOrEmpty(presetName))
					_activeCamera.MoveToPreset(presetName);
			}
		}

		/// <summary>
		/// Off the UI thread, it re-invokes itself through Utilities.Invoke; an exception from that
		/// call is logged as a warning and not rethrown. On the UI thread, it picks a panel from
		/// PTZMode when any of nine pan, tilt or zoom capabilities is present, then applies the
		/// enable rules.
		/// </summary>
		private void registerPTZ()
		{
			if (Utilities.InvokeRequired)
			{
				try
				{
					Utilities.Invoke((MethodInvoker)registerPTZ);
				}
				catch (Exception ex)
				{
					log.Warn("[PTZControl.registerPTZ]", ex);
				}
			}
			else
			{
				if (_activeVsFeatures.CanAbsolutePan ||
				    _activeVsFeatures.CanContinuousPan ||
				    _activeVsFeatures.CanRelativePan ||
				    _activeVsFeatures.CanAbsoluteTilt ||
				    _activeVsFeatures.CanContinuousTilt ||
				    _activeVsFeatures.CanRelativeTilt ||
				    _activeVsFeatures.CanAbsoluteZoom ||
				    _activeVsFeatures.CanContinuousZoom ||
				    _activeVsFeatures.CanRelativeZoom)
				{
					// Absolute mode shows only the slider panel and hides its pan/tilt or zoom
					// part when the matching absolute capability is missing.
					if (_activeVideoSourceEntity.PTZMode == PTZModeType.Absolute)
					{
						myRelativePTZControl.Visible = false;
						myAbsolutePTZControl.Visible = true;

						if (!_activeVsFeatures.CanAbsolutePan && !_activeVsFeatures.CanAbsoluteTilt)
						{
							myAbsolutePTZControl.PanTiltVisible = false;
						}
						else
						{
							myAbsolutePTZControl.PanTiltVisible = true;
						}

						if (!_activeVsFeatures.CanAbsoluteZoom)
						{
							myAbsolutePTZControl.ZoomVisible = false;
						}
						else
						{
							myAbsolutePTZControl.ZoomVisible = true;
						}

						// Features store ranges in thousandths: a MinPan of -180000 becomes a
						// slider minimum of -180.0. The current position is written after the
						// range so it is checked against the new bounds.
						myAbsolutePTZControl.MinPanValue =
							(double)_activeVsFeatures.MinPan / 1000;
						myAbsolutePTZControl.MaxPanValue =
							(double)_activeVsFeatures.MaxPan / 1000;
						myAbsolutePTZControl.PanValue =
							_activeCamera.CurrentAbsolutePanValue;

						myAbsolutePTZControl.MinTiltValue =
							(double)_activeVsFeatures.MinTilt / 1000;
						myAbsolutePTZControl.MaxTiltValue =
							(double)_activeVsFeatures.MaxTilt / 1000;
						myAbsolutePTZControl.TiltValue =
							_activeCamera.CurrentAbsoluteTiltValue;

						// The earlier delegate is removed before a new one is added, so only one
						// scroll subscription exists after each camera or rights change.
						if (panTiltScrollEventHandler != null)
							myAbsolutePTZControl.PanTiltScroll -= panTiltScrollEventHandler;
						panTiltScrollEventHandler =
							new AbsolutePTZControl.PanTiltScrollEventHandler(myAbsolutePTZControl_PanTiltScroll);
						myAbsolutePTZControl.PanTiltScroll += panTiltScrollEventHandler;

						myAbsolutePTZControl.MinZoomValue =
							(double)_activeVsFeatures.MinZoom / 1000;
						myAbsolutePTZControl.MaxZoomValue =
							(double)_activeVsFeatures.MaxZoom / 1000;
						myAbsolutePTZControl.ZoomValue =
							_activeCamera.CurrentAbsoluteZoomValue;

						if (zoomScrollEventHandler != null)
							myAbsolutePTZControl.ZoomScroll -= zoomScrollEventHandler;
						zoomScrollEventHandler =
							new AbsolutePTZControl.ZoomScrollEventHandler(myAbsolutePTZControl_ZoomScroll);
						myAbsolutePTZControl.ZoomScroll += zoomScrollEventHandler;
					}
					else if (_activeVideoSourceEntity.PTZMode == PTZModeType.Relative
					         || _activeVideoSourceEntity.PTZMode
					         == PTZModeType.RelativeAndAbsolute)
					{
						myAbsolutePTZControl.Visible = false;
						myRelativePTZControl.Visible = true;

						if (!_activeVsFeatures.CanContinuousPan && !_activeVsFeatures.CanContinuousTilt
						    && !_activeVsFeatures.CanRelativePan && !_activeVsFeatures.CanRelativeTilt)
						{
							myRelativePTZControl.PanTiltVisible = false;
						}
						else
						{
							myRelativePTZControl.PanTiltVisible = true;
						}

						if (!_activeVsFeatures.CanContinuousZoom
						    && !_activeVsFeatures.CanRelativeZoom)
						{
							myRelativePTZControl.ZoomVisible = false;
						}
						else
						{
							myRelativePTZControl.ZoomVisible = true;
						}

						// Clears any drag left over from the previous camera, so a MouseMove after
						// a switch sends nothing until a new left press. No stop command is sent
						// here.
						doContinuousPT = false;
						doContinuousZ = false;
					}
					else
					{
						myAbsolutePTZControl.Visible = false;
						myRelativePTZControl.Visible = false;
					}
				}
				else
				{
					myAbsolutePTZControl.Visible = false;
					myRelativePTZControl.Visible = false;
				}

				// checkPTZEnabled runs first, and the CameraPTZ rights check below then overrides
				// panelPTZ for this pass. With PTZ disabled on the entity or no right, both panels
				// are also hidden.
				checkPTZEnabled();

				bool rights = CoreServiceHelper.HasRight(_activeVideoSourceEntity,
					RightType.CameraPTZ);
				if (_activeVideoSourceEntity.PTZEnabled && rights)
				{
					this.panelPTZ.Enabled = true;
				}
				else
				{
					this.panelPTZ.Enabled = false;
					myAbsolutePTZControl.Visible = false;
					myRelativePTZControl.Visible = false;
				}
			}
		}

		/// <summary>
		/// Each button pair is enabled from its own feature flag. The whole function-button control
		/// is then enabled only with PTZ enabled on the entity and the CameraPTZ right, so the
		/// per-button states are kept but unreachable while it is disabled.
		/// </summary>
		private void registerFunctionButtons()
		{
			if (Utilities.InvokeRequired)
			{
				try
				{
					Utilities.Invoke((MethodInvoker)registerFunctionButtons);
				}
				catch (Exception ex)
				{
					log.Warn("[PTZControl.registerFunctionButtons]", ex);
				}
			}
			else
			{
				// Home needs only one of the nine pan, tilt or zoom capabilities, the same test
				// registerPTZ uses to show a panel.
				if (_activeVsFeatures.CanAbsolutePan ||
				    _activeVsFeatures.CanContinuousPan ||
				    _activeVsFeatures.CanRelativePan ||
				    _activeVsFeatures.CanAbsoluteTilt ||
				    _activeVsFeatures.CanContinuousTilt ||
				    _activeVsFeatures.CanRelativeTilt ||
				    _activeVsFeatures.CanAbsoluteZoom ||
				    _activeVsFeatures.CanContinuousZoom ||
				    _activeVsFeatures.CanRelativeZoom)
				{
					myFunctionButtonControl.bHome.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.bHome.Enabled = false;
				}

				if (_activeVsFeatures.CanNullLux)
				{
					myFunctionButtonControl.b0LuxPlus.Enabled = true;
					myFunctionButtonControl.b0LuxMinus.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.b0LuxPlus.Enabled = false;
					myFunctionButtonControl.b0LuxMinus.Enabled = false;
				}

				if (_activeVsFeatures.CanFocus)
				{
					myFunctionButtonControl.bFocusPlus.Enabled = true;
					myFunctionButtonControl.bFocusMinus.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.bFocusPlus.Enabled = false;
					myFunctionButtonControl.bFocusMinus.Enabled = false;
				}

				if (_activeVsFeatures.CanAutoFocus)
				{
					myFunctionButtonControl.bAutoFocus.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.bAutoFocus.Enabled = false;
				}

				if (_activeVsFeatures.CanIris)
				{
					myFunctionButtonControl.bIrisPlus.Enabled = true;
					myFunctionButtonControl.bIrisMinus.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.bIrisPlus.Enabled = false;
					myFunctionButtonControl.bIrisMinus.Enabled = false;
				}

				if (_activeVsFeatures.CanAutoIris)
				{
					myFunctionButtonControl.bAutoIris.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.bAutoIris.Enabled = false;
				}

				bool rights = CoreServiceHelper.HasRight(_activeVideoSourceEntity,
					RightType.CameraPTZ);
				if (_activeVideoSourceEntity.PTZEnabled && rights)
				{
					myFunctionButtonControl.Enabled = true;
				}
				else
				{
					myFunctionButtonControl.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from the camera's current presets, then enables it only when the
		/// entity has preset positions enabled and the user holds CameraPreset.
		/// </summary>
		private void registerPresets()
		{
			if (Utilities.InvokeRequired)
			{
				try
				{
					Utilities.Invoke((MethodInvoker)registerPresets);
				}
				catch (Exception ex)
				{
					log.Warn("[PTZControl.registerPresets]", ex);
				}
			}
			else
			{
				setupPresets(_activeCamera.AllPresets);

				bool rights = CoreServiceHelper.HasRight(_activeVideoSourceEntity,
					RightType.CameraPreset);
				if (_activeVideoSourceEntity.PresetPositionsEnabled && rights)
					this.myPresetControl.Enabled = true;
				else
					this.myPresetControl.Enabled = false;
			}
		}

		private void deregisterPTZ()
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke((MethodInvoker)deregisterPTZ);
			}
			else
			{
				this.panelPTZ.Enabled = false;
				myAbsolutePTZControl.Visible = false;
				myRelativePTZControl.Visible = false;
			}
		}

		private void deregisterFunctionButtons()
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke((MethodInvoker)deregisterFunctionButtons);
			}
			else
			{
				myFunctionButtonControl.Enabled = false;
			}
		}

		/// <summary>
		/// Clears both the list box and presetPositions together, so they stay aligned for
		/// SelectedPresetPosition.
		/// </summary>
		private void deregisterPresets()
		{
			if (Utilities.InvokeRequired)
			{
				try
				{
					Utilities.Invoke((MethodInvoker)deregisterPresets);
				}
				catch (Exception ex)
				{
					log.Warn("[PTZControl.deregisterPresets]", ex);
				}
			}
			else
			{
				myPresetControl.Enabled = false;

				this.myPresetControl.lbPresets.Items.Clear();
				this.presetPositions = null;
			}
		}

		/// <summary>
		/// Copies the presets into a new list, so later index lookups use this snapshot. The
		/// suppression flag is set around the rebuild so OnSelectedPresetChanged moves no camera,
		/// and BeginUpdate/EndUpdate batch the repaint.
		/// </summary>
		private void setupPresets(IEnumerable<PresetPositionEntity> presets)
		{
			if (Utilities.InvokeRequired)
			{
				Utilities.Invoke(
					(Action<IEnumerable<PresetPositionEntity>>)setupPresets,
					new object[] { presets });
			}
			else
			{
				ListBox lbPresets = myPresetControl.lbPresets;

				// Enumerates presets once here. The list box is then filled from this list so
				// names and entities share indices.
				presetPositions = new List<PresetPositionEntity>(presets);

				_ignorePresetSelectionChanges = true;

				lbPresets.BeginUpdate();
				lbPresets.Items.Clear();
				
				presetPositions.ForEach(preset => {
					lbPresets.Items.Add(preset.Name);
				});
				
				lbPresets.SelectedItem = -1;
				lbPresets.EndUpdate();

				_ignorePresetSelectionChanges = false;
				// The flag is cleared only after EndUpdate, so selection events raised while
				// updating are still ignored.
				log.Info("we got new Presets!");
			}
		}

		/// <summary>
		/// Converts an untyped list into the typed overload. An element that is not a
		/// PresetPositionEntity throws InvalidCastException in the foreach.
		/// </summary>
		private void setupPresets(ArrayList presetPositions)
		{
			List<PresetPositionEntity> l = new List<PresetPositionEntity>();
			foreach (PresetPositionEntity p in presetPositions)
			{
				l.Add(p);
			}
			setupPresets(l);
		}

		/// <summary>
		/// Returns 0, meaning stop, for a zero-size control or a position outside 0..size. With
		/// size 200, positions 0 and 200 are mapped, while 210 or -1 give 0. In-range positions are
		/// mapped through JoystickHelper.Transform onto -100..100.
		/// </summary>
		private float calculateContinuousPTZValue(int position, int size)
		{
			float retVal = 0; 
			if (size == 0 || position < 0 || position > size)
			{
				retVal = 0;
			}
			else
			{
				// Value between -100 and 100
				retVal = JoystickHelper
					.Transform((float)position, 0, (float)size, -100, 100);
			}

			return retVal;
		}
	}
}
