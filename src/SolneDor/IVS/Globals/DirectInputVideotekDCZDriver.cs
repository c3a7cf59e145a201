/*
 * Specialises the DirectInput driver for the Videotek DCZ controller: its Z axis is inverted, and
 * its X rotation axis is read as a shuttle and turned into stepped speed values.
 */
using log4net;
using SlimDX.DirectInput;
using System;

namespace SolneDor.IVS.Globals
{
    class DirectInputVideotekDCZDriver:DirectInputJoystickDriver
    {
        internal static String PRODUCT_ID_VIDEOTEK_DCZ = "0102204f-0000-0000-0000-504944564944";
        private int _xRotationState = 0;

      
        protected override float zAxisFactor
        {
            get { return -1.0f; }
        }
        protected override void handleData(SlimDX.DirectInput.JoystickState jss)
        {
            // The rotation is negated first, so a raw RotationX of -4500 becomes 4500, falls in
            // the 4000..4999 band and fires 2000.
            int rxVal = -1 * jss.RotationX;
            // An event fires whenever the raw value changes, even when it stays in the same band
            // and the speed is unchanged; the state starts at 0, so the first non-zero reading
            // fires.
            if (rxVal != _xRotationState)
            {
                int toBeFired = 0;
                // Outside the inner bands each band is 1000 wide, and speeds run 500, 1000, 1500,
                // 2000, 3000, 4000, 6000, 8000 and 10000 on each side.
                if (rxVal < -9000)
                {
                    toBeFired = -10000;
                }
                else if (rxVal < -8000)
                {
                    toBeFired = -8000;
                }
                else if (rxVal < -7000)
                {
                    toBeFired = -6000;
                }
                else if (rxVal < -6000)
                {
                    toBeFired = -4000;
                }
                else if (rxVal < -5000)
                {
                    toBeFired = -3000;
                }
                else if (rxVal < -4000)
                {
                    toBeFired = -2000;
                }
                else if (rxVal < -3000)
                {
                    toBeFired = -1500;
                }
                else if (rxVal < -2000)
                {
                    toBeFired = -1000;
                }
                else if (rxVal < -100)
                {
                    toBeFired = -500;
                }
                else if (rxVal < 100)
                {
                    // Values from -100 to 99 form a dead zone reported as 0, while -101 already
                    // gives -500.
                    toBeFired = 0;
                }
                else if (rxVal < 2000)
                {
                    toBeFired = 500;
                }
                else if (rxVal < 3000)
                {
                    toBeFired = 1000;
                }
                else if (rxVal < 4000)
                {
                    toBeFired = 1500;
                }
                else if (rxVal < 5000)
                {
                    toBeFired = 2000;
                }
                else if (rxVal < 6000)
                {
                    toBeFired = 3000;
                }
                else if (rxVal < 7000)
                {
                    toBeFired = 4000;
                }
                else if (rxVal < 8000)
                {
                    toBeFired = 6000;
                }
                else if(rxVal < 9000)
                {
                    toBeFired = 8000;
                }
                else
                {
                    toBeFired = 10000;
                }
                fireShuttleMove(toBeFired);

                _xRotationState = rxVal;
            }
            // Calls the base hook, which does nothing in DirectInputJoystickDriver.
            base.handleData(jss);
        }
    }
}
