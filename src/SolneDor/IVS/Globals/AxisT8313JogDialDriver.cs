/*
 * Adapts a COM jog dial to the joystick driver events. Buttons are renumbered from zero, shuttle
 * positions are turned into signed speed values through a table built in init, and jog steps pass
 * through unchanged. init must run before any event arrives or the configuration is read, because
 * it fills the table and stores the device.
 */
using System;
using System.Collections.Generic;
using AxisJoystickModuleLib;
using log4net;

namespace SolneDor.IVS.Globals
{
    class AxisT8313JogDialDriver : IJoystickDriver
    {
        private AxisJoystickModuleLib.AxisJogDial _joystick;

        private Dictionary<long, long> _valueMappings;
        internal AxisT8313JogDialDriver()
        {
            JosytickId = JoystickManager.GetJoystickID();
        }

        /// <summary>
        /// Binds the driver to its COM jog dial and listens to its events. The shuttle reports
        /// positions -7..7; they map to the archive speeds (speed x 1000) of the DirectInput
        /// shuttle steps, from 0.5 to 10 in either direction. False when the device refuses the
        /// subscription.
        /// </summary>
        internal bool init(AxisJogDial jogDial)
        {
            // The index is the shuttle position: 3 maps to 2000 and -5 to -4000; position 0 is
            // written twice, both times as 0.
            long[] speeds = { 0, 500, 1000, 2000, 3000, 4000, 6000, 10000 };
            _valueMappings = new Dictionary<long, long>();
            for (int position = 0; position < speeds.Length; position++)
            {
                _valueMappings[position] = speeds[position];
                _valueMappings[-position] = -speeds[position];
            }
            try
            {
                _joystick = jogDial;
                _joystick.Error += onError;
                _joystick.ButtonDown += onButtonDown;
                _joystick.ButtonUp += onButtonUp;
                _joystick.ShuttleMove += onShuttleMove;
                _joystick.JogMove += onJugMove;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
            return true;
        }

        private void onError(int id, int code, string description)
        {
        }

        /// <summary>
        /// Device button numbers are shifted down by one, so device button 1 is reported as 0;
        /// onButtonUp does the same so that down and up ids match.
        /// </summary>
        private void onButtonDown(int id, int buttonId)
        {
            if (ButtonDown != null)
            {
                ButtonDown(this.JosytickId, buttonId - 1);
            }
        }

        private void onButtonUp(int id, int buttonId)
        {
            if (ButtonUp != null)
            {
                ButtonUp(this.JosytickId, buttonId - 1);
            }
        }

        /// <summary>
        /// The device value is used directly as a key into the table built in init, which holds the
        /// keys -7..7.
        /// </summary>
        private void onShuttleMove(int id, int val)
        {
            if (ShuttleMove != null)
            {
                ShuttleMove(JosytickId, _valueMappings[val]);
            }
        }

        /// <summary>
        /// Jog steps are forwarded as the raw device value, without scaling.
        /// </summary>
        private void onJugMove(int id, int val)
        {
            if (JogMove != null)
            {
                JogMove(JosytickId, val);
            }
        }

        public JoystickConfiguration GetDefaultConfiguration()
        {
            JoystickConfiguration ret = new JoystickConfiguration();
            ret.ProductID = "AxisT8313JogDial";
            // The instance id joins the fixed product id and the device id, e.g.
            // AxisT8313JogDial_1 for device id 1; the virtual button fields keep their defaults.
            ret.InstanceID = string.Format("{0}_{1}", ret.ProductID, _joystick.Id.ToString());
            ret.NumberOfAxis = 0;
            ret.NumberOfButtons = 6;
            ret.ShuttleWheelAvailable = true;
            ret.JogdialAvailable = true;
            ret.ButtonConfigurations = new List<JoystickButtonConfiguration>();
            return ret;
        }

        #region IJoystickDriver Member

        public long JosytickId { get; private set; }

        public string Name
        {
            get { return "Axis T8313 Jogdial"; }
        }

        public event Action<long, long> ButtonDown;

        public event Action<long, long> ButtonUp;

        public event Action<long, long> ShuttleMove;

        public event Action<long, long> JogMove;

        public event Action<long, long> VirtualButtonDown;

        public event Action<long, long> VirtualButtonUp;

        public event Action<long, long, long, long> JoystickMove;

        #endregion

        #region experimental


        private static void displayMe(int i, int j)
        {
            System.Console.WriteLine(i + " " + j);
        }
        static AxisJoystickModuleLib._IAxisJogDialEvents_ButtonDownEventHandler eventHandler;
        #endregion
    }
}
