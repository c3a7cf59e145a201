/*
 * Wraps a COM keypad as a joystick driver that forwards each raw key press and release unchanged
 * and also turns key presses into virtual buttons. Digit keys 0..9 start a two-key combination
 * that a timer ends. A second digit within the timeout yields a two-digit id, while any other key
 * or the timeout flushes the pending digit. Keys above 9 are renumbered from 100 upward. The
 * pending digit is shared between the COM event handler and the timer callback, and init must run
 * first because it creates the timer and stores the device that the other methods use.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Threading;

namespace SolneDor.IVS.Globals
{
    class AxisT8312KeypadDriver : IJoystickDriver
    {
        private AxisJoystickModuleLib.AxisKeyPad _joystick;
        /// <summary>
        /// Pending first digit of a combination, or -1 when none is pending; it is reset to -1
        /// after every flush.
        /// </summary>
        private int _virtualFirstButton = -1;
        private System.Threading.Timer _virtualButtonTimer;
        /// <summary>
        /// Passed to Timer.Change as both due time and period, so it is in milliseconds; with 0 the
        /// timer fires at once and a pressed digit is flushed alone.
        /// </summary>
        internal long virtualButtonTimeout;

        internal AxisT8312KeypadDriver()
        {
            JosytickId = JoystickManager.GetJoystickID();
        }

        /// <summary>
        /// Binds the driver to its COM keypad and listens to its keys; the combination timer
        /// starts stopped. False when the device refuses the subscription.
        /// </summary>
        internal bool init(AxisJoystickModuleLib.AxisKeyPad keyPad)
        {
            try
            {
                _joystick = keyPad;
                _virtualButtonTimer = new System.Threading.Timer(virtualButtonTimerElapsed, null, -1, -1);
                _joystick.ButtonDown += onButtonDown;
                _joystick.ButtonUp += onButtonUp;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves non-digit keys past the 0..99 range used by combinations: 10 becomes 100, 11
        /// becomes 101 and 21 becomes 111, so ids 0..111 give the 112 virtual buttons in the
        /// default configuration.
        /// </summary>
        private int translateButton(int original)
        {
            if (original > 9)
            {
                return 99 + (original - 9);
            }
            return original;
        }
        /// <summary>
        /// Example: digit 3 then digit 7 within the timeout fires 37; digit 3 then key 12 fires 3
        /// and then 102; key 12 with nothing pending fires 102 at once.
        /// </summary>
        private void handleButtonDown(int buttonId)
        {
            if (_virtualFirstButton < 0)
            {
                if (buttonId < 10)
                {
                    _virtualFirstButton = buttonId;
                    // start timeout
                    _virtualButtonTimer.Change(virtualButtonTimeout, virtualButtonTimeout);
                }
                else
                {
                    // klar event schicken
                    stopVirtualButtonTimer();
                    fireVirtualButton(translateButton(buttonId));
                }
            }
            else
            {
                stopVirtualButtonTimer();
                if (buttonId < 10)
                {
                    fireVirtualButton(10 * _virtualFirstButton + buttonId);
                    _virtualFirstButton = -1;
                    // schicke kombinationsevent
                }
                else
                {
                    fireVirtualButton(_virtualFirstButton);
                    fireVirtualButton(translateButton(buttonId));
                    _virtualFirstButton = -1;
                    // schicke beide events klar
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when no second key came in time, and fires the pending
        /// digit as a single-digit virtual button.
        /// </summary>
        private void virtualButtonTimerElapsed(object state)
        {
            stopVirtualButtonTimer();
            if (_virtualFirstButton < 0)
            {
                return;
            }
            fireVirtualButton(_virtualFirstButton);
            _virtualFirstButton = -1;
        }

        private void stopVirtualButtonTimer()
        {
            _virtualButtonTimer.Change(-1, -1);
        }

        /// <summary>
        /// A virtual button has no hold time: down and up are raised back to back with the same id.
        /// </summary>
        private void fireVirtualButton(int id)
        {
            if (VirtualButtonDown != null)
                VirtualButtonDown(JosytickId, id);
            if (VirtualButtonUp != null)
                VirtualButtonUp(JosytickId, id);
        }

        private void onButtonDown(int id, int buttonId)
        {
            if (ButtonDown != null)
            {
                this.ButtonDown(this.JosytickId, buttonId);
            }

            handleButtonDown(buttonId);
        }

        private void onButtonUp(int id, int buttonId)
        {
            if (ButtonUp != null)
            {
                this.ButtonUp(this.JosytickId, buttonId);
            }
        }

        public JoystickConfiguration GetDefaultConfiguration()
        {
            JoystickConfiguration ret = new JoystickConfiguration();
            ret.ProductID = "AxisT8312Keypad";
            ret.InstanceID = string.Format("{0}_{1}", ret.ProductID, _joystick.Id.ToString());
            ret.NumberOfAxis = 0;
            ret.NumberOfButtons = 22;
            ret.ShuttleWheelAvailable = false;
            ret.JogdialAvailable = false;
            ret.VirtualButtonsAvailable = true;
            ret.NumberOfVirtualButtons = 112;
            ret.ButtonConfigurations = new List<JoystickButtonConfiguration>();
            ret.VirtualButtonConfigurations = new List<JoystickButtonConfiguration>();
            return ret;
        }

        #region IJoystickDriver Member

        public long JosytickId { get; private set; }

        public string Name
        {
            get { return "Axis T8312 Keypad"; }
        }

        public event Action<long, long> ButtonDown;

        public event Action<long, long> ButtonUp;

        public event Action<long, long, long, long> JoystickMove;

        public event Action<long, long> ShuttleMove;

        public event Action<long, long> JogMove;

        public event Action<long, long> VirtualButtonDown;

        public event Action<long, long> VirtualButtonUp;

        #endregion
    }
}
