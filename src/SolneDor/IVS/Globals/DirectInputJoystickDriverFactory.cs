/*
 * Builds the list of DirectInput drivers for the attached game controllers. The list stays empty
 * unless the configuration allows DirectX joysticks in an anywhere client or this is not an
 * anywhere client. Devices with the T8311 product id are skipped, Videotek DCZ devices get their
 * own subclass and the rest get the generic driver. Only drivers whose init succeeds are added,
 * and all of them share one DirectInput instance.
 */
using log4net;
using SlimDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SolneDor.IVS.Globals
{
    class DirectInputJoystickDriverFactory
    {
        internal static IEnumerable<IJoystickDriver> GetDrivers()
        {
            List<IJoystickDriver> ret = new List<IJoystickDriver>();
            if (!(Configuration.Conf.UseDirectXJoystickInAnywhereClient ||
                (Configuration.Conf.IsAnywhereClient == false)))
            {
                return ret;
            }
            try
            {
                DirectInput di = new DirectInput();
                IList<DeviceInstance> directDevices = di.GetDevices(DeviceClass.GameController, DeviceEnumerationFlags.AttachedOnly);

                foreach (DeviceInstance device in directDevices)
                {
                    if (string.Equals(device.ProductGuid.ToString(), AxisT8311JoystickDriver.PRODUCT_ID_T8311, StringComparison.Ordinal))
                        continue;
                    if (String.Equals(device.ProductGuid.ToString(), DirectInputVideotekDCZDriver.PRODUCT_ID_VIDEOTEK_DCZ, StringComparison.Ordinal))
                    {
                        DirectInputVideotekDCZDriver driver = new DirectInputVideotekDCZDriver();
                        if (driver.init(device, di))
                        {
                            ret.Add(driver);
                        }
                    }
                    else
                    {
                        DirectInputJoystickDriver driver = new DirectInputJoystickDriver();
                        if (driver.init(device, di))
                        {
                            ret.Add(driver);
                        }
                    }

                }
            }
            catch (System.Exception)
            {
            }
            // An exception during enumeration still returns the drivers that were added before it.
            return ret;
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
