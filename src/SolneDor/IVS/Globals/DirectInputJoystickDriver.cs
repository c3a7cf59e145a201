/*
 * Reads a DirectInput game controller on a background thread and turns each state change into
 * joystick events. init opens the device, sets up a notification event and starts the reader
 * thread. The thread wakes on each notification, reports scaled axis values and button transitions
 * against cached states, and then hands the raw state to handleData so subclasses can add shuttle
 * or jog events. The axis factors and handleData are the points that a device-specific subclass
 * overrides.
 */
using log4net;
using SlimDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace SolneDor.IVS.Globals
{
    class DirectInputJoystickDriver : IJoystickDriver
    {
        private Joystick _joystick;
        internal int numberOfAxis
        {
            get { return _joystick.Capabilities.AxesCount; }
        }

        internal int numberOfButtons
        {
            get { return _joystick.Capabilities.ButtonCount; }
        }

        /// <summary>
        /// Signalled by DirectInput when the device has new data; the reader thread waits on it.
        /// </summary>
        private AutoResetEvent dataArrivalEvent;
        private DirectInput DirectInput;
        private Thread dataArrivalThread;
        /// <summary>
        /// Last axis values after scaling by the axis factors, as sent with JoystickMove.
        /// </summary>
        private int _xState;
        private int _yState;
        private int _zState;
        /// <summary>
        /// Last known state of each button, indexed by button number, so that only transitions
        /// raise events.
        /// </summary>
        private bool[] _buttonStates;

        internal DirectInputJoystickDriver()
        {
            JosytickId = JoystickManager.GetJoystickID();
        }
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal bool init(DeviceInstance deviceInstance, DirectInput di)
        {
            // Devices with the T8311 product id are rejected here, so this driver never opens
            // them.
            if (string.Equals(deviceInstance.ProductGuid.ToString(), AxisT8311JoystickDriver.PRODUCT_ID_T8311, StringComparison.Ordinal))
                return false;
            DirectInput = di;
            bool ret = true;
            try
            {
                _joystick = new Joystick(DirectInput, deviceInstance.InstanceGuid);
                // Background and non-exclusive access lets the device be read while the main
                // window is not in front and while other programs use it.
                _joystick.SetCooperativeLevel(Utilities.MainHwnd, CooperativeLevel.Background | CooperativeLevel.NonExclusive);
                foreach (DeviceObjectInstance deviceObject in _joystick.GetObjects(ObjectDeviceType.Axis))
                {
                    // Axis values are reported in -10000..10000 once this range is set.
                    _joystick.Properties.SetRange(-10000, 10000);
                }
                // All buttons start as released, so a button already held at start is reported as
                // ButtonDown on the first notification.
                _buttonStates = new bool[numberOfButtons];
                for (int i = 0; i < _buttonStates.Length; i++)
                {
                    _buttonStates[i] = false;
                }

                dataArrivalEvent = new AutoResetEvent(false);
                // Only a thread left from an earlier init call on this instance is aborted; on a
                // fresh driver the field is null.
                if (dataArrivalThread != null)
                {
                    try
                    {
                        dataArrivalThread.Abort();
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.Message + ex.StackTrace);
                    }
                }
                dataArrivalThread = new Thread(new ThreadStart(dataArrivalHandler));
                dataArrivalThread.IsBackground = true;
                dataArrivalThread.Start();

                // The thread is already waiting when notifications are switched on, and Acquire
                // then starts the delivery of device data.
                _joystick.SetNotification(dataArrivalEvent);

                _joystick.Acquire();
            }
            catch (DirectInputException die)
            {
                ret = false;
            }
            catch (System.Exception ex)
            {
                ret = false;
            }
            return ret;
        }

        private void dataArrivalHandler()
        {
            while (true)
            {
                dataArrivalEvent.WaitOne();
                try
                {
                    JoystickState jss = (_joystick as Joystick).GetCurrentState();
                    if (jss.X != _xState || jss.Y != _yState || jss.Z != _zState)
                    {
                        // Each axis is multiplied by its factor and rounded: with the default
                        // factors, a raw Y of 4000 becomes -4000, so Y is inverted.
                        _xState = (int)Math.Round(xAxisFactor * jss.X);
                        _yState = (int)Math.Round(yAxisFactor * jss.Y);
                        _zState = (int)Math.Round(zAxisFactor * jss.Z);
                        if (JoystickMove != null)
                        {
                            JoystickMove(JosytickId, _xState, _yState, _zState);
                        }
                    }
                    bool[] buttons = jss.GetButtons();
                    // Each button is compared with its cached state; a change from released to
                    // pressed raises ButtonDown and a change from pressed to released raises
                    // ButtonUp, both with the zero-based index.
                    for (int i = 0; i < numberOfButtons; i++)
                    {
                        if (buttons[i] != _buttonStates[i])
                        {
                            _buttonStates[i] = buttons[i];
                            if (buttons[i] && ButtonDown != null)
                            {
                                ButtonDown(JosytickId, i);
                            }
                            else if (!buttons[i] && ButtonUp != null)
                            {
                                ButtonUp(JosytickId, i);
                            }
                        }
                    }
                    handleData(jss);
                }
                catch (DirectInputException die)
                {
                    // After a DirectInput error, Acquire is retried every 5 seconds until it
                    // succeeds, and the loop then waits for the next notification.
                    while (die != null)
                    {
                        try
                        {
                            Thread.Sleep(5000);
                            _joystick.Acquire();
                            break;
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }

                }
                catch (System.Exception ex)
                {
                }
            }

        }

        /// <summary>
        /// The default factors keep X and Z as reported and invert Y; subclasses override them per
        /// device.
        /// </summary>
        protected virtual float xAxisFactor
        {
            get { return 1.0f; }
        }
        protected virtual float yAxisFactor
        {
            get { return -1.0f; }
        }
        protected virtual float zAxisFactor
        {
            get { return 1.0f; }
        }
        /// <summary>
        /// Called after the standard axis and button handling on each notification; it is empty
        /// here and is overridden to derive extra events from the raw state.
        /// </summary>
        protected virtual void handleData(JoystickState jss)
        {
        }
        protected void fireShuttleMove(int value)
        {
            if (ShuttleMove != null)
            {
                ShuttleMove(JosytickId, value);
            }
        }
        protected void fireJogMove(int value)
        {
            if (JogMove != null)
            {
                JogMove(JosytickId, value);
            }
        }
        public JoystickConfiguration GetDefaultConfiguration()
        {
            JoystickConfiguration ret = new JoystickConfiguration()
            {
                ProductID = _joystick.Information.ProductGuid.ToString(), 
                InstanceID = _joystick.Information.InstanceGuid.ToString(), 
                NumberOfAxis = numberOfAxis, 
                NumberOfButtons = numberOfButtons,
                ShuttleWheelAvailable = false, 
                JogdialAvailable = false, 
                ButtonConfigurations = new List<JoystickButtonConfiguration>()
            };
            return ret;
        }

        #region IJoystickDriver Member

        public long JosytickId { get; private set; }

        public string Name
        {
            get { return _joystick.Information.ProductName; }
        }

        public event Action<long, long> ButtonDown;

        public event Action<long, long> ButtonUp;

        public event Action<long, long, long, long> JoystickMove;

        public event Action<long, long> VirtualButtonDown;

        public event Action<long, long> VirtualButtonUp;

        public event Action<long, long> ShuttleMove;

        public event Action<long, long> JogMove;

        #endregion
    }
}
