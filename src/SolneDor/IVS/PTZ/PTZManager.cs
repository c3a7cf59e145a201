/*
 * Keeps one registered camera and turns joystick input and API requests into commands for it,
 * after checking PTZ mode, feature flags, the installation's PTZ lock and the user's rights. The
 * manager owns _registeredCamera; the nested MyPTZCamera proxy reads it directly to run the checks
 * and send commands. The nested MyPTZApi subscribes to the manager's events and republishes fresh
 * state, features and position to its own listeners. Camera position reports are stored on the
 * proxy and then announced. init must run before joystick input, deregistration or PtzApi is used,
 * because all of them dereference the proxy it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.PTZ
{
    /// <summary>
    /// Implements the methods of an <see cref="IPTZManager"/>.
    /// </summary>
    internal class PTZManager : IPTZManager
    {
        #region Methods

        /// <summary>
        /// Creates the proxy before subscribing, because the joystick handlers and
        /// DeregisterActiveCamera call into _ptzCamera. A second call would add every handler
        /// again, so each event would then be handled twice.
        /// </summary>
        internal void init()
        {
            _ptzCamera = new MyPTZCamera(this);
            
            // register for joystick manager
            IJoystickManager joyMgr = JoystickManagerFactory.GetInstance();
            joyMgr.JoystickMove += onJoystickMove;
            joyMgr.ButtonAction += onJoystickButton;


            // register for events
            CoreServiceHelper.OnInstallationRemoved += onInstallationRemoved;
            CoreServiceHelper.OnAuthDataChanged += onAuthDataChanged;
        }

        /// <summary>
        /// Deregisters only when the active camera belongs to the removed installation; any other
        /// installation, or no active camera, leaves the state unchanged.
        /// </summary>
        private void onInstallationRemoved(Guid installationId)
        {
            if (ActiveEntity != null)
            {
                if (ActiveEntity.InstallationID.Equals(installationId))
                {
                    DeregisterActiveCamera();
                }
            }
        }

        /// <summary>
        /// The three values are stored before the event fires, because MyPTZApi answers that event
        /// by reading them back through GetPTZPosition.
        /// </summary>
        private void onAbsolutePTZ(object sender, AbsolutePTZEventArgs args)
        {
            _ptzCamera.CurrentAbsolutePanValue = args.Pan;
            _ptzCamera.CurrentAbsoluteTiltValue= args.Tilt;
            _ptzCamera.CurrentAbsoluteZoomValue = args.Zoom;
            fireActiveCameraAbsolutePtzChanged();
        }

        /// <summary>
        /// Forwards the camera's own sender rather than this manager, unlike
        /// fireActiveCameraPresetsChanged, so listeners cannot assume the sender is the manager.
        /// </summary>
        private void onPresetsChanged(object sender, NewPresetPositionsEventArgs args)
        {
            if (ActiveCameraPresetsChanged != null)
            {
                ActiveCameraPresetsChanged(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reacts only to changes for the active entity's ID. If this client holds the PTZ lock and
        /// the user has lost the CameraPTZ right, the lock is released. AuthDataChanged is raised
        /// in either case.
        /// </summary>
        private void onAuthDataChanged(AuthDataChangedEventArgs args)
        {
            Entity entity = ActiveEntity;
            if (entity != null)
            {
                if (entity.ID == args.EntityID)
                {
                    long ptzLock = Conf.GetLock(entity.InstallationID, entity.ID);
                    // A lock value of 0 or less means nobody holds the lock. For example, a lock
                    // of 7 with a client ID of 7 means this client holds it and may need to
                    // release it, while a lock of 7 with a client ID of 9 leaves the lock alone.
                    if (ptzLock > 0 && ptzLock == Conf.GetClientID(entity.InstallationID))
                    {
                        if (!PTZHelper.IsAuthorizedForActiveCamera(this))
                        {
                            _registeredCamera.Unlock();
                        }
                    }
                    fireAuthDataChanged();
                }
            }
        }

        /// <summary>
        /// Maps each button type to a proxy call. Zoom, focus and iris act while the button is held
        /// and stop on release; zoom uses a fixed speed of 50 and goes straight to the proxy, so it
        /// gets the proxy's checks but not MyPTZApi's range check. Home, zero-lux, auto focus, auto
        /// iris and presets act only on press, and unknown types are ignored.
        /// </summary>
        private void onJoystickButton(long id, JoystickButtonAction action)
        {
            if (action.Type == JoystickButtonActionType.PTZHome)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.MoveToHomePostion();
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZContinousZoomMinus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousZoom(-50);
                }
                else
                {
                    _ptzCamera.ContinuousZoom(0);
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZContinousZoomPlus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousZoom(50);
                }
                else
                {
                    _ptzCamera.ContinuousZoom(0);
                }
            } 
            else if (action.Type == JoystickButtonActionType.PTZ0LuxOn)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.SetZeroLux(true); 
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZ0LuxOff)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.SetZeroLux(false);
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZFocusPlus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousFocusPlus();
                }
                else
                {
                    _ptzCamera.ContinuousFocusStop();
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZFocusMinus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousFocusMinus();
                }
                else
                {
                    _ptzCamera.ContinuousFocusStop();
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZAutoFocusOn)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.SetAutoFocus(true);
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZIrisPlus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousIrisPlus();
                }
                else
                {
                    _ptzCamera.ContinuousIrisStop();
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZIrisMinus)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.ContinuousIrisMinus();
                }
                else
                {
                    _ptzCamera.ContinuousIrisStop();
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZAutoIrisOn)
            {
                if (action.ButtonDown)
                {
                    _ptzCamera.SetAutoIris(true);
                }
            }
            else if (action.Type == JoystickButtonActionType.PTZPreset)
            {
                if (action.ButtonDown)
                {
                    // The cast throws an InvalidCastException if a PTZPreset action is not a
                    // PresetAction.
                    int index = ((PresetAction)action).PresetIndex;

                    // Indexes a snapshot of the presets in their enumeration order; an index below
                    // 0 or past the end does nothing, so with three presets index 3 is ignored.
                    List<PresetPositionEntity> presets = new List<PresetPositionEntity>(_ptzCamera.AllPresets);

                    if (index >= 0 && index < presets.Count)
                    {
                        _ptzCamera.MoveToPreset(presets[index].Name);
                    }
                }
            } 
        }

        /// <summary>
        /// Ignores movement while no camera is registered. Each axis is passed to
        /// JoystickHelper.Transform with the joystick's axis range and the target range -100 to
        /// 100. Pan/tilt and zoom are sent as separate calls with separate checks, so a camera
        /// without continuous zoom can still pan and tilt.
        /// </summary>
        private void onJoystickMove(Int64 id, Int64 x, Int64 y, Int64 z)
        {
            if (ActiveEntity == null)
            {
                return;
            }
           
             
            IJoystickManager mgr = JoystickManagerFactory.GetInstance();
            float min = mgr.AxisMinValue;
            float max = mgr.AxisMaxValue;

            float panSpeed = JoystickHelper.Transform(x, min, max, -100f, 100f);
            float tiltSpeed = JoystickHelper.Transform(y, min, max, -100f, 100f);
            float zoomSpeed = JoystickHelper.Transform(z, min, max, -100f, 100f);

            _ptzCamera.ContinuousPanTilt( panSpeed, tiltSpeed);
            _ptzCamera.ContinuousZoom(zoomSpeed);
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised twice by RegisterActiveCamera: once from its inner DeregisterActiveCamera and
        /// once after the new camera is set.
        /// </summary>
        private void fireActiveCameraChanged()
        {
            if (ActiveCameraChanged != null)
            {
                ActiveCameraChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ActiveCameraChanged;

        private void fireAuthDataChanged()
        {
            if (AuthDataChanged != null)
            {
                AuthDataChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler AuthDataChanged; 

        private void fireActiveCameraPresetsChanged()
        {
            if (ActiveCameraPresetsChanged != null)
            {
                ActiveCameraPresetsChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler ActiveCameraPresetsChanged;

        private void fireActiveCameraAbsolutePtzChanged()
        {
            if (ActiveCameraAbsolutePTZChanged != null)
            {
                ActiveCameraAbsolutePTZChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ActiveCameraAbsolutePTZChanged;


        #endregion

        #region Properties

        /// <summary>
        /// Proxy class for PTZ api. PTZ state, features and position can be get by
        /// using the methods of <see cref="IPTZApi"/>. 
        /// </summary>
        public IPTZApi PtzApi
        {
            // Created lazily, with no locking, on first access. Its constructor reads
            // PTZCameraProxy, so init must already have run or the API keeps a null camera proxy.
            get
            {
                if (_ptzApi == null)
                {
                    _ptzApi = new MyPTZApi(this);
                }
                return _ptzApi;
            }
        }

        /// <summary>
        /// Camera class for easy control of the currently active camera.
        /// </summary>
        public IPTZCamera PTZCameraProxy
        {
            get { return _ptzCamera; }
        }

        /// <summary>
        /// Returns the <see cref="VideoSourceEntity"/> of the registered camera, 
        /// only if an active camera is registered.
        /// Otherwise, null will be returned.
        /// </summary>
        public VideoSourceEntity ActiveEntity
        {
            get
            {
                // Null both when no camera is registered and when the camera's Ent is not a
                // VideoSourceEntity, because of the as cast.
                return _registeredCamera != null ? _registeredCamera.Ent as VideoSourceEntity : null;
            }
        }

        /// <summary>
        /// Only if an active camera is registered and its 
        /// <see cref="VideoSourceEntity.ExternalPTZBackReference"/> equals 0, the <see cref="VsFeatures "/>
        /// of the currently registered camera are returned.
        /// Otherwise <code>null</code> is returned.
        /// </summary>
        public VsFeatures ActiveVsFeatures
        {
            get
            {
                // A nonzero ExternalPTZBackReference yields null, and
                // MyPTZCamera.ContinuousPanTilt then skips its speed clamp and arrow inversion.
                return ActiveEntity != null && ActiveEntity.ExternalPTZBackReference == 0 ?
                    ActiveEntity.Features : null;
            }
        }

        #endregion

        #region RegisterActiveCamera

        /// <summary>
        /// Registers the PTZ logic implemented by an <see cref="ICamera"/> if it is PTZ enabled.
        /// </summary>
        /// <param name="cam"></param>
        public void RegisterActiveCamera(Camera cam)
        {
            // Deregistering first stops the previous camera's motion and unhooks its events before
            // the new camera replaces it. Passing null therefore just clears the registration.
            DeregisterActiveCamera();

            _registeredCamera = cam;
            if (_registeredCamera != null)
            {
                // These two subscriptions are what feed preset and absolute-position updates into
                // the manager's events; DeregisterActiveCamera removes exactly these two.
                _registeredCamera.OnNewPresetPositions += onPresetsChanged;
                _registeredCamera.OnAbsolutePTZ += onAbsolutePTZ;
            }
            fireActiveCameraChanged();
        }
        #endregion

        #region DeregisterActiveCamera

        /// <summary>
        /// Deregisters the currently registered <see cref="ICamera"/>.
        /// </summary>
        public void DeregisterActiveCamera()
        {
            if (_registeredCamera != null)
            {
                // The stop commands go through the proxy's usual checks, so they are only sent
                // when the camera is in Relative mode, supports the movement, is not locked by
                // another client and the user holds the CameraPTZ right.
                _ptzCamera.ContinuousPanTilt(0, 0);
                _ptzCamera.ContinuousZoom(0);  // perhaps dangerous, other clients may use the camera too

                _registeredCamera.OnNewPresetPositions -= onPresetsChanged;
                _registeredCamera.OnAbsolutePTZ -= onAbsolutePTZ;
            }
            // Cleared and announced even when nothing was registered, so every call raises
            // ActiveCameraChanged.
            _registeredCamera = null;
            
            fireActiveCameraChanged();
        }
        #endregion

        #region PTZEnabled

        /// <summary>
        /// Checks if PTZ functionality is available for the active camera entity. 
        /// </summary>
        public bool PTZEnabled
        {
            // Each check returns false as soon as it fails: no active entity, no license manager
            // for the installation, PTZ not licensed, lock held by another client, and finally the
            // CameraPTZ right. For example, a lock of 5 with a client ID of 9 disables PTZ, while
            // a lock of 0 lets the right check decide.
            get
            {
                Entity entity = ActiveEntity;

               
                if (entity == null)
                {
                    return false;
                }

                ILicenseManager lic = CoreServiceHelper.GetILicenseManager(entity.InstallationID);
                if (lic == null)
                {
                    return false;
                }
                if (!lic.EnablePTZ)
                {
                    return false;
                }


                // is PTZ locked for others ?
                long ptzLock = Conf.GetLock(entity.InstallationID, entity.ID);
                if (ptzLock > 0 && ptzLock != Conf.GetClientID(entity.InstallationID))
                {
                    return false;
                }


                return PTZHelper.IsAuthorizedForActiveCamera(this);
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Offers everything needed for logic and control.
        /// </summary>
         private MyPTZCamera _ptzCamera;

        /// <summary>
        /// Proxy class for PTZ api.
        /// </summary>
        private MyPTZApi _ptzApi;

        /// <summary>
        /// The currenty registered camera.
        /// </summary>
        private Camera _registeredCamera;
        #endregion

        #region Internal Classes

        /// <summary>
        /// Carries out commands on the manager's registered camera. Movement commands return
        /// Error.Unknown when their mode, feature, lock or rights check fails. Presets need the
        /// CameraPreset right. Home, zero-lux, focus and iris only require that a camera is
        /// registered.
        /// </summary>
        private class MyPTZCamera : IPTZCamera
        {
            #region Constructor

            internal MyPTZCamera(PTZManager mgr)
            {
                _ptzMgr = mgr;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Common precondition for the movement and preset checks: an active entity with
            /// non-null Features that is not locked by another client (a lock of 0 or less means
            /// unlocked).
            /// </summary>
            private bool checkEntity()
            {
                if (_ptzMgr.ActiveEntity == null)
                {
                    return false;
                }
               
                if (_ptzMgr.ActiveEntity.Features == null)
                {
                    return false;
                }

                long camLock = Conf.GetLock(_ptzMgr.ActiveEntity.InstallationID, _ptzMgr.ActiveEntity.ID);
                if (camLock > 0 && camLock != Conf.GetClientID(_ptzMgr.ActiveEntity.InstallationID))
                {
                    return false;
                }
               
                return true;
            }

            /// <summary>
            /// Requires the PTZ right, as IsAuthorizedForActiveCamera does.
            /// </summary>
            private bool checkPTZRight()
            {
                if (!checkEntity())
                {
                    return false;
                }
                if (!CoreServiceHelper.HasRight(_ptzMgr.ActiveEntity, RightType.CameraPTZ))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Uses the CameraPreset right, so a user can be allowed to recall presets without
            /// being allowed to steer.
            /// </summary>
            private bool checkPresetRight()
            {
                if (!checkEntity())
                {
                    return false;
                }
                if (!CoreServiceHelper.HasRight(_ptzMgr.ActiveEntity, RightType.CameraPreset))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Only Relative mode passes. Automatic mode is rejected here even though
            /// GetActivePTZFeatures reports continuous capabilities for it. Either continuous pan
            /// or continuous tilt is enough.
            /// </summary>
            private bool checkContinuousPanTilt()
            {
                if (!checkEntity())
                {
                    return false;
                }

                if (_ptzMgr.ActiveEntity.PTZMode != PTZModeType.Relative)
                {
                    return false;
                }

                if (!_ptzMgr.ActiveEntity.Features.CanContinuousPan && !_ptzMgr.ActiveEntity.Features.CanContinuousTilt)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Same mode rule as pan/tilt, but requires CanContinuousZoom specifically.
            /// </summary>
            private bool checkContinuousZoom()
            {
                if (!checkEntity())
                {
                    return false;
                }

                if (_ptzMgr.ActiveEntity.PTZMode != PTZModeType.Relative)
                {
                    return false;
                }

                if (!_ptzMgr.ActiveEntity.Features.CanContinuousZoom)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Requires Absolute mode and at least one of absolute pan or absolute tilt.
            /// </summary>
            private bool checkAbsolutePanTilt()
            {
                if (!checkEntity())
                {
                    return false;
                }

                if (_ptzMgr.ActiveEntity.PTZMode != PTZModeType.Absolute)
                {
                    return false;
                }

                if (!_ptzMgr.ActiveEntity.Features.CanAbsolutePan && !_ptzMgr.ActiveEntity.Features.CanAbsoluteTilt)
                {
                    return false;
                }

                return true;
            }

            private bool checkAbsoluteZoom()
            {
                if (!checkEntity())
                {
                    return false;
                }

                if (_ptzMgr.ActiveEntity.PTZMode != PTZModeType.Absolute)
                {
                    return false;
                }

                if (!_ptzMgr.ActiveEntity.Features.CanAbsoluteZoom)
                {
                    return false;
                }

                return true;
            }
            #endregion

            #region IPTZCamera Stuff

            /// <summary>
            /// Builds a new list on every call, so callers may keep or change it freely; it is
            /// empty when no camera is registered.
            /// </summary>
            public IEnumerable<PresetPositionEntity> AllPresets
            {
                get
                {
                    List<PresetPositionEntity> list = new List<PresetPositionEntity>();

                    if (_ptzMgr._registeredCamera != null)
                    {
                        foreach (PresetPositionEntity entity in _ptzMgr._registeredCamera.PresetPositions)
                        {
                            list.Add(entity);
                        }
                    }
                    return list;
                }
            }


            /// <summary>
            /// Set only by onAbsolutePTZ. They start at 0 and keep their last values after
            /// deregistration, so GetPTZPosition can report a previous camera's position.
            /// </summary>
            public float CurrentAbsolutePanValue { get; internal set; }
            public float CurrentAbsoluteTiltValue { get; internal set; }
            public float CurrentAbsoluteZoomValue { get; internal set; }
            #endregion
             
             #region IPTZCamera Method Wrappers

             /// <summary>
             /// Runs the mode/feature check, then the right check; each returns Error.Unknown on
             /// failure.
             /// </summary>
             public Error ContinuousPanTilt(float panSpeed, float tiltSpeed)
             {
                 if (!checkContinuousPanTilt())
                 {
                     return Error.Unknown;
                 }

                 if (!checkPTZRight())
                 {
                     return Error.Unknown;
                 }

                 VsFeatures features = _ptzMgr.ActiveVsFeatures;

                 // Speeds are scaled by the entity's sensitivity as a percentage: a pan speed of
                 // 80 at sensitivity 50 becomes 40.
                 float newPanSpeed = panSpeed * (_ptzMgr.ActiveEntity.PTZSensitivityValue / 100.0f);
                 float newTiltSpeed = tiltSpeed * (_ptzMgr.ActiveEntity.PTZSensitivityValue / 100.0f);

                 if (features != null)
                 {
                     // clamp the speed to the range -MaxContinuous..MaxContinuous
                     float MaxContinuous = features.PTZMaxContinuousLevel / 1000.0f;

                     if (newPanSpeed < -MaxContinuous)
                         newPanSpeed = -MaxContinuous;
                     else if (newPanSpeed > MaxContinuous)
                         newPanSpeed = MaxContinuous;

                     if (newTiltSpeed < -MaxContinuous)
                         newTiltSpeed = -MaxContinuous;
                     else if (newTiltSpeed > MaxContinuous)
                         newTiltSpeed = MaxContinuous;


                     // Inversion comes after clamping and flips both axes together; like the
                     // clamp, it happens only when ActiveVsFeatures is non-null.
                     if (_ptzMgr.ActiveEntity.SwitchArrowButtons)
                     {
                         newPanSpeed = -1 * newPanSpeed;
                         newTiltSpeed = -1 * newTiltSpeed;
                     }
                 }

                 return _ptzMgr._registeredCamera.SetContinuousPT(newPanSpeed, newTiltSpeed);
             }



             public Error ContinuousZoom(float zoom)
             {
                 if (!checkContinuousZoom())
                 {
                     return Error.Unknown;
                 }

                 if (!checkPTZRight())
                 {
                     return Error.Unknown;
                 }

                 // Unlike pan/tilt, the zoom speed is neither scaled by sensitivity nor clamped
                 // here.
                 return _ptzMgr._registeredCamera.SetContinuousZ(zoom);
             }



             public Error AbsolutePanTilt(float panSpeed, float tiltSpeed)
             {
                 if (!checkAbsolutePanTilt())
                 {
                     return Error.Unknown;
                 }

                 if (!checkPTZRight())
                 {
                     return Error.Unknown;
                 }

                 // The two values are passed to the camera unchanged; MyPTZApi.PanTiltAbsolute
                 // checks them against the feature ranges before they arrive here.
                 return _ptzMgr._registeredCamera.SetAbsolutePT(panSpeed, tiltSpeed);
             }



             public Error AbsoluteZoom(float zoom)
             {
                 if (!checkAbsoluteZoom())
                 {
                     return Error.Unknown;
                 }

                 if (!checkPTZRight())
                 {
                     return Error.Unknown;
                 }

                 return _ptzMgr._registeredCamera.SetAbsoluteZ(zoom);
             }
              
             /// <summary>
             /// Needs only a registered camera; there is no lock or right check. The completion
             /// callback discards the error, so the caller never learns whether the move succeeded.
             /// </summary>
             public void MoveToHomePostion()
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.BeginSetHomePosition(delegate(Error error)
                     {
                         // nothing to do here 
                         // it is very unlikely that an error comes up here,
                         // so no message to the user is appropriate here
                     } );
                 }
             }


             /// <summary>
             /// The preset is addressed by name, and the asynchronous result is discarded in the
             /// same way as for the home position.
             /// </summary>
             public void MoveToPreset(string presetName)
             {
                 if (!checkPresetRight())
                 {
                     return;
                 }

                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.BeginSetPresetPosition(
                         delegate(Error error)
                         {
                             // nothing to do here 
                             // it is very unlikely that an error comes up here,
                             // so no message to the user is appropriate here
                         }, presetName);
                 }
             }

             public void SetZeroLux(bool state)
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.SetZeroLux(state);
                 }
             }

             /// <summary>
             /// Focus uses fixed values: 0 stops, 100 moves plus and -100 moves minus; the iris
             /// methods below follow the same pattern.
             /// </summary>
             public void ContinuousFocusStop()
             {
                 ContinuousFocus(0);
             }

             public void ContinuousFocusPlus()
             {
                 ContinuousFocus(100);
             }

             public void ContinuousFocusMinus()
             {
                 ContinuousFocus(-100);
             }

             /// <summary>
             /// Forwards any value unchanged, with no mode, lock or right check.
             /// </summary>
             public void ContinuousFocus(float focus)
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.SetContinuousFocus(focus);
                 }
             }

             public void SetAutoFocus(bool state)
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.SetAutoFocus(state);
                 }
             }

             public void ContinuousIrisStop()
             {
                 ContinuousIris(0);
             }

             public void ContinuousIrisPlus()
             {
                 ContinuousIris(100);
             }

             public void ContinuousIrisMinus()
             {
                 ContinuousIris(-100);
             }

             public void ContinuousIris(float iris)
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.SetContinuousIris(iris);
                 }
             }

             public void SetAutoIris(bool state)
             {
                 if (_ptzMgr._registeredCamera != null)
                 {
                     _ptzMgr._registeredCamera.SetAutoIris(state);
                 }
             }

             #endregion

            #region Attributes

            private PTZManager _ptzMgr;
            #endregion
        }


        /// <summary>
        /// Republishes manager changes as PTZ state and position events, and puts range and
        /// capability checks in front of the camera proxy's movement commands.
        /// </summary>
        private class MyPTZApi : IPTZApi
        {
            #region Constructor

            /// <summary>
            /// All three manager events go to one handler, so any of them triggers both outgoing
            /// events. The proxy reference is taken once here.
            /// </summary>
            internal MyPTZApi(IPTZManager mgr)
            {
                _ptzMgr = mgr;
                _ptzMgr.ActiveCameraChanged += activeCameraChanged;
                _ptzMgr.AuthDataChanged += activeCameraChanged;
                _ptzMgr.ActiveCameraAbsolutePTZChanged += activeCameraChanged;

                _ptzCam = _ptzMgr.PTZCameraProxy;
            }

            /// <summary>
            /// Recomputes state, features and position from scratch instead of using the event
            /// arguments. For example, an absolute position report also re-sends the state and
            /// features.
            /// </summary>
            private void activeCameraChanged(object sender, EventArgs args)
            {
                PTZState state;
                GetPTZState(out state);
                PTZFeatures features;
                GetPTZFeatures(out features);
                PTZPosition position;
                GetPTZPosition(out position);

                if (PTZStateChanged != null)
                {
                    PTZStateChanged(this, new PTZStateChangedArgs(state, features));
                }

                if (PTZPositionChanged != null)
                {
                    PTZPositionChanged(this, new PTZPositionChangedArgs(position));
                }
            }
            #endregion

            #region Events

            public event PTZStateChangedHandler PTZStateChanged;
            public event PTZPositionChangedHandler PTZPositionChanged;


            #endregion

            #region Public Methods

            /// <summary>
            /// Determines if an active PTZ enabled camera is registered and if PTZ functionality
            /// authorized for the currently logged in user;
            /// </summary>
            /// <param name="ptzState"></param>
            /// <returns></returns>
            public Error GetPTZState(out PTZState ptzState)
            {
                // The default (false, false, -1) describes no registered camera. The method
                // returns Error.OK in every case.
                ptzState = new PTZState(false, false, -1);

                Entity entity = _ptzMgr.ActiveEntity;
                if (entity != null)
                {
                    ptzState = new PTZState(
                        true,                           
                        PTZHelper.IsAuthorizedForActiveCamera(_ptzMgr),
                        entity.ID);
                }

                return Error.OK;
            }


            /// <summary>
            /// Requests the <see cref="PTZFeatures"/> from the currently registered camera.
            /// Only if an active camera is registered the camera's <see cref="PTZFeatures"/> 
            /// are returned. Otherwise default features are returned. 
            /// </summary>
            /// <param name="ptzFeatures"></param>
            /// <returns></returns>
            public Error GetPTZFeatures(out PTZFeatures ptzFeatures)
            {
                ptzFeatures = PTZHelper.GetActivePTZFeatures(_ptzMgr);
                return Error.OK;
            }

            /// <summary>
            /// Determines the last known absolute coordinate system values of the currently registered <see cref="ICamera"/>.
            /// </summary>
            /// <param name="ptzPosition"></param>
            /// <returns></returns>
            public Error GetPTZPosition(out PTZPosition ptzPosition)
            {
                // Reads the values last stored by onAbsolutePTZ, even when no camera is currently
                // registered.
                ptzPosition = new PTZPosition(_ptzCam.CurrentAbsolutePanValue, _ptzCam.CurrentAbsoluteTiltValue, _ptzCam.CurrentAbsoluteZoomValue);
               
                return Error.OK;
            }

            /// <summary>
            /// Moves the currently registered camera to an absolute coordinate position.
            /// Only if the currently registered camera <see cref="VsFeatures"/>
            /// expose <see cref="VsFeatures.CanAbsolutePan"/>
            /// or <see cref="VsFeatures.CanAbsoluteTilt"/> this method works as expected.
            /// </summary>
            /// <param name="newPanValue"></param>
            /// <param name="newTiltValue"></param>
            /// <returns></returns>
            public Error PanTiltAbsolute(float newPanValue, float newTiltValue)
            {
                // Checks run in this order: state, authorization, capability, then both ranges.
                // Authorization is false when no camera is registered, so that case returns the
                // AutWrongPassword code.
                PTZState state;
                Error retVal = GetPTZState(out state);
                if (retVal != Error.OK)
                {
                    return retVal;
                }
                if (!state.Authorized)
                {
                    return new Error(ErrorCode.AutWrongPassword);
                }
                if (_ptzMgr == null)
                {
                    return Error.Unknown;
                }

                PTZFeatures features = PTZHelper.GetActivePTZFeatures(_ptzMgr);
                // Both absolute flags are true only in Absolute mode, so any other mode is
                // rejected here.
                if (!features.CanAbsolutePan && !features.CanAbsoluteTilt)
                {
                    return Error.Unknown;
                }

                // Bounds are the definition's values divided by 1000: a MinPan of -170000 and
                // MaxPan of 170000 allow -170 to 170, so 200 is rejected.
                if (newPanValue < features.MinPanValue || newPanValue > features.MaxPanValue)
                {
                    return Error.Unknown;
                }

                if (newTiltValue < features.MinTiltValue || newTiltValue > features.MaxTiltValue)
                {
                    return Error.Unknown;
                }

                // The proxy repeats the mode, lock and right checks before the command is sent.
                return _ptzCam.AbsolutePanTilt(newPanValue, newTiltValue);
            }

            /// <summary>
            /// Moves the currently registered camera to an absolute zoom position.
            /// Only if the currently registered camera <see cref="VsFeatures"/>
            /// expose <see cref="VsFeatures.CanAbsoluteZoom"/> this method works as expected.
            /// </summary>
            /// <param name="newZoomValue"></param>
            /// <returns></returns>
            public Error ZoomAbsolute(float newZoomValue)
            {
                PTZState state;
                Error retVal = GetPTZState(out state);
                if (retVal != Error.OK)
                {
                    return retVal;
                }
                if (!state.Authorized)
                {
                    return new Error(ErrorCode.AutWrongPassword);
                }
                if (_ptzMgr == null)
                {
                    return Error.Unknown;
                }

                PTZFeatures features = PTZHelper.GetActivePTZFeatures(_ptzMgr);
                if (!features.CanAbsoluteZoom)
                {
                    return Error.Unknown;
                }

                if (newZoomValue < features.MinZoomValue || newZoomValue > features.MaxZoomValue)
                {
                    return Error.Unknown;
                }

                return _ptzCam.AbsoluteZoom(newZoomValue);
            }


            /// <summary>
            /// Sends continuous pan/tilt commands until the speed is set to zero 
            /// or the limits of the currently registered cameras PTZ object is reached.
            /// Only if the currently registered camera <see cref="VsFeatures"/>
            /// expose <see cref="VsFeatures.CanContinuousPan"/>
            /// or <see cref="VsFeatures.CanContinuousTilt"/> this method works as expected.
            /// </summary>
            /// <param name="panSpeed"></param>
            /// <param name="tiltSpeed"></param>
            /// <returns></returns>
            public Error PanTiltContinuous(float panSpeed, float tiltSpeed)
            {
                // Follows the same order of checks as PanTiltAbsolute.
                PTZState state;
                Error retVal = GetPTZState(out state);
                if (retVal != Error.OK)
                {
                    return retVal;
                }
                if (!state.Authorized)
                {
                    return new Error(ErrorCode.AutWrongPassword);
                }
                if (_ptzMgr == null)
                {
                    return Error.Unknown;
                }

                PTZFeatures features = PTZHelper.GetActivePTZFeatures(_ptzMgr);
                if (!features.CanContinuousPan && !features.CanContinuousTilt)
                {
                    return Error.Unknown;
                }

                // Speed bounds are ±MaxSpeed/1000: with a MaxSpeed of 100000, 120 is rejected
                // while 100 passes. The proxy then still applies sensitivity scaling and clamping.
                if (panSpeed < features.MinPanSpeed || panSpeed > features.MaxPanSpeed)
                {
                    return Error.Unknown;
                }

                if (tiltSpeed < features.MinTiltSpeed || tiltSpeed > features.MaxTiltSpeed)
                {
                    return Error.Unknown;
                }

                return _ptzMgr.PTZCameraProxy.ContinuousPanTilt(panSpeed, tiltSpeed);
            }

            /// <summary>
            /// Sends continuous zoom commands until the speed is set to zero 
            /// or the limits of the currently registered cameras PTZ object is reached.
            /// Only if the currently registered camera <see cref="VsFeatures"/>
            /// expose <see cref="VsFeatures.CanContinuousZoom"/> this method works as expected.
            /// </summary>
            /// <param name="zoomSpeed"></param>
            /// <returns></returns>
            public Error ZoomContinuous(float zoomSpeed)
            {
                // Mirrors PanTiltContinuous for zoom, using the zoom speed range.
                PTZState state;
                Error retVal = GetPTZState(out state);
                if (retVal != Error.OK)
                {
                    return retVal;
                }
                if (!state.Authorized)
                {
                    return new Error(ErrorCode.AutWrongPassword);
                }
                if (_ptzMgr == null)
                {
                    return Error.Unknown;
                }

                PTZFeatures features = PTZHelper.GetActivePTZFeatures(_ptzMgr);
                if (!features.CanContinuousZoom)
                {
                    return Error.Unknown;
                }

                if (zoomSpeed < features.MinZoomSpeed || zoomSpeed > features.MaxZoomSpeed)
                {
                    return Error.Unknown;
                }

                // The proxy passes the accepted speed to the camera unchanged.
                return _ptzMgr.PTZCameraProxy.ContinuousZoom(zoomSpeed);
            }
            #endregion

            #region Attributes

            /// <summary>
            /// Both are set once in the constructor and never replaced.
            /// </summary>
            private IPTZManager _ptzMgr;

            private IPTZCamera _ptzCam;

            #endregion
        }
        #endregion
    }
}
