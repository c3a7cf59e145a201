using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// PTZCameraChannel is used to control PTZ camera feature.
    /// It extends IDisposable interface, because <c>TakeOwnership</c> function needs Dispose to be called at some point,
    /// it is called internally in <c>Close</c> function.
    /// </summary>
    public class PtzCameraChannel : DeviceChannel, IDisposable
    {
        #region Private properties

        /// <summary>
        /// Timer interval in milliseconds. The countdown moves one step per tick, so a node Timeout
        /// of 30 means about 30 idle seconds.
        /// </summary>
        private const int TimeoutDelay = 1000;
        private Timer _timeoutTimer;
        private int _countDown;
        private PtzStatus _ptzStatus;

        #endregion

        #region Event handlers

        /// <summary>
        /// Emitted when PTZ Properties are received.
        /// </summary>
        public event EventHandler PtzPropertiesReceived;

        /// <summary>
        /// Emitted when PTZ Event is received.
        /// </summary>
        public event EventHandler<PtzCameraEventArgs> PtzEventReceived;

        /// <summary>
        /// Emitted when countdown is updated (every second after PTZ control is taken)
        /// </summary>
        public event EventHandler PtzTimeoutCountdown;

        #endregion

        #region Static, supported motion directions

        //Motion directions
        private static Dictionary<MotionDirection, string> _motionDirections = new Dictionary<MotionDirection, string>
                                                                                {
                                                                                    {MotionDirection.Left, "left"},
                                                                                    {MotionDirection.Right, "right"},
                                                                                    {MotionDirection.Up, "up"},
                                                                                    {MotionDirection.Down, "down"},
                                                                                    {MotionDirection.Upleft, "upleft"},
                                                                                    {MotionDirection.Upright, "upright"},
                                                                                    {MotionDirection.Downleft, "downleft"},
                                                                                    {MotionDirection.Downright, "downright"}
                                                                                };

        #endregion

        #region Constructor

        /// <summary>
        /// Internal constructor for PtzCameraChannel.
        /// No public constructor.
        /// To be created from GatewayConnection:ChannelFactory.
        /// </summary>
        /// <param name="aChannelContext"></param>
        /// <param name="aCameraId"></param>
        internal PtzCameraChannel(ChannelContext aChannelContext, string aCameraId) : base(aChannelContext, aCameraId)
        {
            // A new channel starts released. Only the internal setter changes this afterwards.
            _ptzStatus = PtzStatus.DomeReleased;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so OnPtzTimeout, the
            // Close it calls and the countdown event all run off the caller's thread.
            _timeoutTimer = new Timer();
            _timeoutTimer.Elapsed += OnPtzTimeout;
            // With AutoReset the timer keeps ticking every second until Close or OnProfileUpdated
            // stops it.
            _timeoutTimer.AutoReset = true;
            _timeoutTimer.Interval = TimeoutDelay;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// PTZ Countdown - only used when Camera have delayed PTZ releation set in Recorder or has no delay.
        /// Counts the timeout - starts counting from ptz properties received event then resets with every ptz command.
        /// If timeout is 0, PTZ control will be released immediately after a command (no following up commands possible).
        /// </summary>
        public int Countdown
        {
            get
            {
                // This counts down once per second from the node's Timeout, and every command that
                // calls ResetCountDown restarts it.
                return _countDown;
            }
        }

        /// <summary>
        /// PTZ status
        /// </summary>
        public PtzStatus PtzStatus
        {
            get
            {
                return _ptzStatus;
            }
            internal set
            {
                // Only SDK internals change the status. Client code can only read it.
                _ptzStatus = value;
            }
        }

        /// <summary>
        /// Camera support area zoom (from Recorder)
        /// </summary>
        public bool CanAreaZoom
        {
            get
            {
                // All capability flags read false while no device is resolved, so the commands
                // gated on them send nothing.
                return Device != null ? ((PtzCameraNode)Device).CanAreaZoom : false;
            }
        }

        /// <summary>
        /// Camera support center (from Recorder)
        /// </summary>
        public bool CanCenter
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanCenter : false;
            }
        }

        /// <summary>
        /// Camera supports zoom out (unzoom) (from recorder)
        /// </summary>
        public bool CanUnzoom
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanUnzoom : false;
            }
        }

        /// <summary>
        /// Camera supports zoom (from recorder)
        /// </summary>
        public bool CanZoom
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanZoom : false;
            }
        }

        /// <summary>
        /// Camera supports focus (from recorder)
        /// </summary>
        public bool CanFocus
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanFocus : false;
            }
        }

        /// <summary>
        /// Camera supports iris (from Recorder)
        /// </summary>
        public bool CanIris
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanIris : false;
            }
        }

        /// <summary>
        /// Camera supports PTZ (from recorder)
        /// </summary>
        public bool CanControlDome
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanControlDome : false;
            }
        }

        /// <summary>
        /// Camera supports PTZ ownership (from recorder)
        /// </summary>
        public bool CanTakeDomeOwnership
        {
            get
            {
                return Device != null ? ((PtzCameraNode)Device).CanTakeDomeOwnership : false;
            }
        }

        /// <summary>
        /// Camera supported programs.
        /// </summary>
        public IList<string> Programs
        {
            get
            {
                if (Device == null)
                {
                    // An empty read-only list is returned when no device is resolved, so callers
                    // never receive null here.
                    return new ReadOnlyCollection<string>(new List<string>(0));
                }

                return ((PtzCameraNode)Device).Programs;
            }
        }

        /// <summary>
        /// Camera supported presets.
        /// </summary>
        public IList<string> Presets
        {
            get
            {
                if (Device == null)
                {
                    return new ReadOnlyCollection<string>(new List<string>(0));
                }

                return ((PtzCameraNode)Device).Presets;
            }
        }

        /// <summary>
        /// Returns the program currently used, or null if no previous program commands have been executed.
        /// </summary>
        public string CurrentProgram
        {
            get
            {
                if (Device == null)
                {
                    // Null both when no device is resolved and when no program command has run
                    // yet.
                    return null;
                }

                return ((PtzCameraNode)Device).CurrentProgram;
            }
        }

        /// <summary>
        /// Returns the preset currently used, or null if no previous preset commands have been executed.
        /// </summary>
        public string CurrentPreset
        {
            get
            {
                if (Device == null)
                {
                    return null;
                }

                return ((PtzCameraNode)Device).CurrentPreset;
            }
        }


        #endregion

        #region Public ptz control

        /// <summary>
        /// "Opens" ptz control in camera, can only be called after "Take ownership" command is sent to the recorder.
        /// </summary>
        public void Open()
        {
            // Without dome control, Open sends nothing and reports nothing.
            if (CanControlDome)
            {
                SendMessage("camera/ptz/open");
            }
        }

        /// <summary>
        /// Closes the PTZ control from Camera, cannot be called until ownership has been given by calling "Take Ownership";
        /// </summary>
        public void Close()
        {
            // The timer stops first so that no further tick can call Close again. The stop happens
            // even when the camera cannot be controlled.
            _timeoutTimer.Stop();
            if (CanControlDome)
            {
                SendMessage("camera/ptz/close");
            }
        }

        /// <summary>
        /// Camera dome ownership has to be taken before being able to control presets etc.
        /// Call <c>Close</c> or <c>Dispose</c> when the Ptz functionality is no longer needed
        /// </summary>
        public void TakeOwnership()
        {
            // Both flags must be true, otherwise the takeover request is never sent.
            if (CanControlDome && CanTakeDomeOwnership)
            {
                SendMessage("camera/ptz/takeover");
            }
        }

        /// <summary>
        /// Stops Camera, if camera is moving. (Moving motion and "Zoom into area" is stopped with this command)
        /// </summary>
        public void Stop()
        {
            // Stop, Move, Preset and the program commands are sent without any capability check,
            // and each restarts the idle countdown.
            ResetCountDown();
            SendMessage("camera/ptz/stop");
        }

        /// <summary>
        /// Move the camera towards defined direction with a speed. Works similarly to joystick control.
        /// </summary>
        /// <param name="aDirection"></param>
        /// <param name="aSpeed"></param>
        public void Move(MotionDirection aDirection, MotionSpeed aSpeed)
        {
            ResetCountDown();

            // The indexer throws KeyNotFoundException for a direction that is not in the table
            // above.
            SendMessage("camera/ptz/" + _motionDirections[aDirection], aSpeed);
        }

        /// <summary>
        /// Focus near with a defined speed.
        /// </summary>
        /// <param name="aSpeed"></param>
        public void FocusNear(MotionSpeed aSpeed)
        {
            if (CanFocus)
            {
                // The countdown is reset only when the command is actually sent, so an unsupported
                // focus call does not extend control.
                ResetCountDown();
                SendMessage("camera/ptz/focusnear", aSpeed);
            }
        }

        /// <summary>
        /// Focus far with a defined speed.
        /// </summary>
        /// <param name="aSpeed"></param>
        public void FocusFar(MotionSpeed aSpeed)
        {
            if (CanFocus)
            {
                ResetCountDown();
                SendMessage("camera/ptz/focusfar", aSpeed);
            }
        }

        /// <summary>
        /// Opens iris with a defined speed
        /// </summary>
        /// <param name="aSpeed"></param>
        public void IrisOpen(MotionSpeed aSpeed)
        {
            if (CanIris)
            {
                ResetCountDown();
                SendMessage("camera/ptz/irisopen", aSpeed);
            }
        }

        /// <summary>
        /// Closes iris with a defined speed
        /// </summary>
        /// <param name="aSpeed"></param>
        public void IrisClose(MotionSpeed aSpeed)
        {
            if (CanIris)
            {
                ResetCountDown();
                SendMessage("camera/ptz/irisclose", aSpeed);
            }
        }

        /// <summary>
        /// Zooms in with a defined speed.
        /// </summary>
        /// <param name="aSpeed"></param>
        public void ZoomIn(MotionSpeed aSpeed)
        {
            if (CanZoom)
            {
                ResetCountDown();
                SendMessage("camera/ptz/zoomin", aSpeed);
            }
        }

        /// <summary>
        /// Zooms out with a defined speed.
        /// </summary>
        /// <param name="aSpeed"></param>
        public void ZoomOut(MotionSpeed aSpeed)
        {
            if (CanZoom)
            {
                ResetCountDown();
                SendMessage("camera/ptz/zoomout", aSpeed);
            }
        }

        /// <summary>
        /// Unzooms all the way out. No speed attribute is supported.
        /// </summary>
        public void UnZoom()
        {
            if (CanUnzoom)
            {
                ResetCountDown();
                SendMessage("camera/ptz/unzoom");
            }
        }

        /// <summary>
        /// Centers the defined coordinates. Only works if camera supports <c>CanCenter</c>
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Center(int x, int y)
        {
            if (CanCenter)
            {
                // The coordinates are forwarded without any range check.
                ResetCountDown();

                //Center Command
                Message centerCommand = CreateMessage("camera/ptz/center");
                centerCommand.AddParameter("x", x);
                centerCommand.AddParameter("y", y);

                SendMessage(centerCommand);
            }
        }

        /// <summary>
        /// Zoom into a defined area. Only works if camera supports it <c>CanAreaZoom</c>
        /// </summary>
        public void AreaZoom(int x, int y, int z)
        {
            if (CanAreaZoom)
            {
                ResetCountDown();
                //Area Zoom Command
                Message areaZoomCommand = CreateMessage("camera/ptz/areazoom");
                areaZoomCommand.AddParameter("x", x);
                areaZoomCommand.AddParameter("y", y);
                areaZoomCommand.AddParameter("z", z);

                SendMessage(areaZoomCommand);
            }
        }

        /// <summary>
        /// Go to defined preset.
        /// </summary>
        /// <param name="aPresetName">Preset name for the preset. Have to be found from Camera properties (<c>Presets</c>)</param>
        public void Preset(string aPresetName)
        {
            ResetCountDown();

            //Preset Command
            Message presetCommand = CreateMessage("camera/ptz/preset");
            // The name is not checked against Presets before sending.
            presetCommand.AddParameter("name", aPresetName);

            SendMessage(presetCommand);
        }

        /// <summary>
        /// Starts going through the defined patrol program.
        /// </summary>
        /// <param name="aProgramName">Program to be started. Have to be found from Camera properties (<c>Programs</c>)</param>
        public void StartProgram(string aProgramName)
        {
            ResetCountDown();

            //Start program command
            Message programCommand = CreateMessage("camera/ptz/program/start");
            programCommand.AddParameter("name", aProgramName);

            SendMessage(programCommand);
        }

        /// <summary>
        /// Stops the defined patrol program.
        /// </summary>
        /// <param name="aProgramName">Program to be stopped. Have to be found from Camera properties (<c>Programs</c>)</param>
        public void StopProgram(string aProgramName)
        {
            ResetCountDown();

            //Stop program command
            Message programCommand = CreateMessage("camera/ptz/program/stop");
            programCommand.AddParameter("name", aProgramName);

            SendMessage(programCommand);
        }

        /// <summary>
        /// Go to the next step in defined patrol program, the program is stopped and the next step shown until StartProgram is called to continue the program.
        /// </summary>
        /// <param name="aProgramName">Program to go to the next step. Have to be found from Camera properties (<c>Programs</c>)</param>
        public void NextProgramStep(string aProgramName)
        {
            ResetCountDown();

            //Next program step command
            Message programCommand = CreateMessage("camera/ptz/program/nextstep");
            programCommand.AddParameter("name", aProgramName);

            SendMessage(programCommand);
        }

        /// <summary>
        /// Go to the previous step in defined patrol program, the program is stopped and the previous step shown until StartProgram is called to continue the program.
        /// </summary>
        /// <param name="aProgramName">Program to go to the previous step. Have to be found from Camera properties (<c>Programs</c>)</param>
        public void PreviousProgramStep(string aProgramName)
        {
            ResetCountDown();

            //Previous program step command
            Message programCommand = CreateMessage("camera/ptz/program/prevstep");
            programCommand.AddParameter("name", aProgramName);

            SendMessage(programCommand);
        }

        #endregion

        #region Internal handlers

        /// <summary>
        /// Called when profile is updated (from PTZChannel)
        /// </summary>
        internal void OnProfileUpdated()
        {
            // A profile update drops local control: the countdown stops, status returns to
            // released, and listeners get StatusChanged.
            _timeoutTimer.Stop();
            PtzStatus = PtzStatus.DomeReleased;
            NotifyPtzEventReceived(new PtzCameraEventArgs(PtzEventType.StatusChanged));
        }

        /// <summary>
        /// Call to notify <c>PtzPropertiesReceived</c>
        /// </summary>
        internal void NotifyPtzPropertiesReceived()
        {
            // Handlers run before the countdown is reset, so the Countdown they read still holds
            // the previous value.
            if (PtzPropertiesReceived != null)
            {
                PtzPropertiesReceived(this, null);
            }

            ResetCountDown();
            // With a Timeout of 0 or less the timer never starts, so the countdown never calls
            // Close.
            if (_countDown > 0)
            {
                _timeoutTimer.Start();
            }
        }

        /// <summary>
        /// Call to notify <c>PtzTimeoutCountdown</c>
        /// </summary>
        internal void NotifyPtzTimeOutCountDown()
        {
            if (PtzTimeoutCountdown != null)
            {
                // This is raised from OnPtzTimeout on a thread-pool thread, so UI subscribers must
                // marshal to their own thread.
                PtzTimeoutCountdown(this, null);
            }
        }

        /// <summary>
        /// Notify <c>PtzEventReceived</c>
        /// </summary>
        /// <param name="aArgs"></param>
        internal void NotifyPtzEventReceived(PtzCameraEventArgs aArgs)
        {
            if (PtzEventReceived != null)
            {
                PtzEventReceived(this, aArgs);
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Creates the command and adds speed.
        /// </summary>
        /// <param name="aCommand"></param>
        /// <param name="aSpeed"></param>
        private void SendMessage(string aCommand, MotionSpeed aSpeed)
        {
            Message command = CreateMessage(aCommand);
            // Speed is sent as the enum's numeric value, so renumbering MotionSpeed members
            // changes what the camera receives.
            command.AddParameter("speed", (int)aSpeed);

            SendMessage(command);
        }

        /// <summary>
        ///  Resets countdown when commands are sent.
        /// </summary>
        private void ResetCountDown()
        {
            // Without a device the countdown falls back to 1, which is one tick before Close. For
            // example, a Timeout of 30 gives 30 ticks, about 30 s after the last command.
            _countDown = Device != null ? ((PtzCameraNode)Device).Timeout : 1;
        }

        /// <summary>
        /// Called when timer elapses (every second)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPtzTimeout(object sender, ElapsedEventArgs e)
        {
            // For example, a Timeout of 3 counts 2, 1, 0 over three ticks. On reaching 0, Close
            // stops the timer and sends the close command.
            _countDown--;

            // Only the exact value 0 triggers Close.
            if (_countDown == 0)
            {
                Close();
            }

            // Listeners are notified after Close, so on the final tick they see 0 with the timer
            // already stopped.
            NotifyPtzTimeOutCountDown();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the PTZ channel.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the camera (if needed) and disposes the PTZ channel in RecorderService
        /// </summary>
        /// <param name="aDisposing"></param>
        protected virtual void Dispose(bool aDisposing)
        {
            // Dispose(false) does nothing.
            if (aDisposing)
            {
                // Close runs before the timer is disposed, so the timer is stopped and the close
                // command sent first. Only then does RecorderService drop this channel.
                Close();
                _timeoutTimer.Dispose();
                ChannelContext.RecorderService.DisposePtzCameraChannel(this);
            }
        }


        #endregion
    }
}
