/*
 * Finds joystick, keypad and jog dial devices through the COM joystick module and wraps each one
 * in an IJoystickDriver. GetDrivers runs the three enumerations in turn. Each one creates a
 * handler, asks it for a device count and keeps a driver for every device whose init succeeds. The
 * joystick driver subscribes to its device's move and button events. It rescales axis values from
 * its own ±1000 range to the manager's range and re-raises them under an id that JoystickManager
 * hands out when the driver is constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using AxisJoystickModuleLib;

namespace SolneDor.IVS.Globals
{
    class AxisJoystickDriverFactory
    {
        /// <summary>
        /// The handlers live in static fields so they stay reachable after the enumeration methods
        /// return, while the drivers built from their devices keep listening.
        /// </summary>
        private static AxisJoystickHandler _joystickHandler;
        private static AxisKeyPadHandler _keypadHandler;
        private static AxisJogDialHandler _jogdialHandler;

        private static IEnumerable<IJoystickDriver> getJoystickDrivers()
        {
            List<IJoystickDriver> result = new List<IJoystickDriver>();

            int count = 0;
            // A COMException or FileNotFoundException while creating or enumerating the handler
            // counts as zero devices, so the loop is skipped and an empty list is returned.
            try
            {
                _joystickHandler = new AxisJoystickHandler();
                count = _joystickHandler.EnumerateJoysticks();
            }
            catch (COMException)
            {
                count = 0;
            }
            catch (FileNotFoundException)
            {
                count = 0;
            }

            for (int i = 0; i < count; i++)
            {
                AxisJoystick joystick = _joystickHandler.GetJoystick(i);

                // A device gets a driver only when its ProductGuid matches PRODUCT_ID_T8311
                // exactly (ordinal, case-sensitive); other joysticks are skipped.
                if (String.Equals(joystick.ProductGuid, AxisT8311JoystickDriver.PRODUCT_ID_T8311, StringComparison.Ordinal))
                {
                    AxisT8311JoystickDriver driver = new AxisT8311JoystickDriver();
                    // A driver whose event subscription fails is dropped, although its constructor
                    // has already taken an id.
                    if (driver.init(joystick))
                    {
                        result.Add(driver);
                    }
                }
            }

            return result;
        }

        private static IEnumerable<IJoystickDriver> getKeypadDrivers()
        {
            List<IJoystickDriver> result = new List<IJoystickDriver>();

            int count = 0;
            try
            {
                _keypadHandler = new AxisKeyPadHandler();
                count = _keypadHandler.EnumerateKeyPads();
            }
            catch (COMException)
            {
                count = 0;
            }
            catch (FileNotFoundException)
            {
                count = 0;
            }

            for (int i = 0; i < count; i++)
            {
                AxisKeyPad keyPad = _keypadHandler.GetKeyPad(i);

                // Unlike joysticks, every enumerated keypad gets a driver, with no product check.
                AxisT8312KeypadDriver driver = new AxisT8312KeypadDriver();
                if (driver.init(keyPad))
                {
                    result.Add(driver);
                }
            }

            return result;
        }

        private static IEnumerable<IJoystickDriver> getJogdialDrivers()
        {
            List<IJoystickDriver> result = new List<IJoystickDriver>();

            int count = 0;
            try
            {
                _jogdialHandler = new AxisJogDialHandler();
                count = _jogdialHandler.EnumerateJogDials();
            }
            catch (COMException)
            {
                count = 0;
            }
            catch (FileNotFoundException)
            {
                count = 0;
            }

            for (int i = 0; i < count; i++)
            {
                AxisJogDial jogDial = _jogdialHandler.GetJogDial(i);

                // Jog dials follow the keypad pattern: each enumerated device is wrapped without a
                // product check.
                AxisT8313JogDialDriver driver = new AxisT8313JogDialDriver();
                if (driver.init(jogDial))
                {
                    result.Add(driver);
                }
            }

            return result;
        }

        internal static IEnumerable<IJoystickDriver> GetDrivers()
        {
            List<IJoystickDriver> drivers = new List<IJoystickDriver>();

            // Any exception ends the sequence. Drivers from earlier steps are kept and later steps
            // don't run: if keypad enumeration throws, the joystick drivers are still returned and
            // jog dials are never enumerated.
            try
            {
                drivers.AddRange(getJoystickDrivers());
                drivers.AddRange(getKeypadDrivers());
                drivers.AddRange(getJogdialDrivers());            
            }
            catch (Exception)
            {
            }

            return drivers;
        }
    }

    partial class AxisT8311JoystickDriver: IJoystickDriver
    {
        /// <summary>
        /// This is the device's native axis range, which onJoystickMove maps onto
        /// JoystickManager.AxisMin..AxisMax.
        /// </summary>
        private const int MyAxisMin = -1000;
        private const int MyAxisMax = 1000;

        internal static string PRODUCT_ID_T8311 = "113107c0-0000-0000-0000-504944564944";

        private AxisJoystick _joystick;

        internal AxisT8311JoystickDriver()
        {
            // The id is taken here, before init, so drivers that later fail init still use up an
            // id.
            JosytickId = JoystickManager.GetJoystickID();
        }

        /// <summary>
        /// Binds the driver to its COM device and listens to its events; false when the device
        /// refuses the subscription.
        /// </summary>
        internal bool init(AxisJoystick joystick)
        {
            try
            {
                _joystick = joystick;
                _joystick.JoystickMove += onJoystickMove;
                _joystick.ButtonDown += onButtonDown;
                _joystick.ButtonUp += onButtonUp;
            }
            catch (COMException)
            {
                return false;
            }
            return true;
        }

        private void onJoystickMove(int id, int x, int y, int z)
        {
            if (JoystickMove != null)
            {
                // Example: x = 500 maps to -10000 + (1500/2000)·20000 = 5000. The y axis is
                // negated, so y = 500 is reported as -5000. The device's own id argument is
                // ignored and JosytickId is used instead.
                int xNormalized = JoystickHelper.Transform(x, MyAxisMin, MyAxisMax, JoystickManager.AxisMin, JoystickManager.AxisMax);
                int yNormalized = -1 * JoystickHelper.Transform(y, MyAxisMin, MyAxisMax, JoystickManager.AxisMin, JoystickManager.AxisMax);
                int zNormalized = JoystickHelper.Transform(z, MyAxisMin, MyAxisMax, JoystickManager.AxisMin, JoystickManager.AxisMax);

                JoystickMove(JosytickId, xNormalized, yNormalized, zNormalized);
            }
        }

        private void onButtonDown(int id, int buttonId)
        {
            if (ButtonDown != null)
            {
                ButtonDown(JosytickId, buttonId);
            }
        }

        private void onButtonUp(int id, int buttonId)
        {
            if (ButtonUp != null)
            {
                ButtonUp(JosytickId, buttonId);
            }
        }

        public JoystickConfiguration GetDefaultConfiguration()
        {
            JoystickConfiguration conf = new JoystickConfiguration();
            // This reads _joystick, so init must have run first. InstanceID joins the product guid
            // and the device id as "{guid}_{id}", and JoystickManager uses it as the key to find a
            // stored configuration.
            conf.ProductID = _joystick.ProductGuid;
            conf.InstanceID = String.Format("{0}_{1}",conf.ProductID, _joystick.Id.ToString());

            conf.NumberOfAxis = 3;
            conf.NumberOfButtons = 6;
            conf.ShuttleWheelAvailable = false;
            conf.JogdialAvailable = false;
            // The list starts empty but non-null, because JoystickManager appends compatibility
            // button mappings to it.
            conf.ButtonConfigurations = new List<JoystickButtonConfiguration>();
            
            return conf;
        }

        public long JosytickId { get; private set; }

        public string Name
        {
            get
            {
                return "Axis T8311 Joystick";
            }
        }

        public event Action<long, long> ButtonDown;

        public event Action<long, long> ButtonUp;

        public event Action<long, long, long, long> JoystickMove;

        public event Action<long, long> VirtualButtonDown;

        public event Action<long, long> VirtualButtonUp;

        public event Action<long, long> ShuttleMove;

        public event Action<long, long> JogMove;
    }
}
