/*
 * Collects joystick drivers into a lazily created singleton, gives each a configuration and
 * subscribes to their events. Axis moves are reversed or zeroed as the configuration says, shaped
 * by a piecewise dead-zone curve, optionally turned into mouse movement, and forwarded only when
 * they change by more than the dead zone. A button press is looked up in the physical or the
 * virtual button list, chosen by VirtualButtonsEnabled. Mouse-emulation actions are handled
 * locally and all other actions are raised as ButtonAction. In configuration mode all input is
 * suppressed except button-down events, which go to the caller's delegates.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS;

namespace SolneDor.IVS.Globals
{

    /// <summary>
    /// heler class to transform numers from one interval to an other
    /// </summary>
    public static class JoystickHelper
    {
        /// <summary>
        /// transform integer x from [xminold, xmaxold] to [xminnew, xmaxnew]
        /// </summary>
        /// <param name="x"></param>
        /// <param name="xminold"></param>
        /// <param name="xmaxold"></param>
        /// <param name="xminnew"></param>
        /// <param name="xmaxnew"></param>
        /// <returns></returns>
        public static int Transform(int x, int xminold, int xmaxold, int xminnew, int xmaxnew){
            // An empty or inverted source or target interval returns 0 instead of dividing by
            // zero. Example: x = 2250 from [500, 4000] to [0, 3500] gives 1750/3500 = 0.5, then 0
            // + 0.5·3500 = 1750.
            if (xmaxold <= xminold)
            {
                return 0;
            }
            if (xmaxnew <= xminnew){
                return 0;
            }

            // A value outside [xminold, xmaxold] is extrapolated, not clamped. Math.Round rounds
            // exact halves to the nearest even integer.
            float dfOld = (float)(x - xminold) / (float)(xmaxold - xminold);
            int i = (int) Math.Round((double) (xminnew + (dfOld * (xmaxnew - xminnew))));
            return i;
        }

        /// <summary>
        /// transform float number x from [xminold, xmaxold] to [xminnew, xmaxnew]
        /// </summary>
        /// <param name="x"></param>
        /// <param name="xminold"></param>
        /// <param name="xmaxold"></param>
        /// <param name="xminnew"></param>
        /// <param name="xmaxnew"></param>
        /// <returns></returns>
        public static float Transform(float x, float xminold, float xmaxold, float xminnew, float xmaxnew){
            // This has the same interval guards as the integer overload; the result is left
            // unrounded.
            if (xmaxold <= xminold){
                return 0;
            }
            if (xmaxnew <= xminnew){
                return 0;
            }

            float dfOld = (x - xminold) / (float)(xmaxold - xminold);
            float f = xminnew + (dfOld * (xmaxnew - xminnew));
            return f;
        }
    }

    /// <summary>
    /// static factory to get singleton joystickmanager instance
    /// </summary>
    public static class JoystickManagerFactory
    {
        /// <summary>
        /// delegate to inform joystickmanager that we are logged in MultiInstallation
        /// this will disable all joystick button interactions
        /// </summary>
        public static Func<bool> IsMultiInstallationLogin;

        /// <summary>
        /// Created on the first GetInstance call and never replaced afterwards.
        /// </summary>
        private static IJoystickManager _instance = null;
        private static Object _instanceLock = new Object();

        /// <summary>
        /// return singleton joystickmanager instance
        /// </summary>
        /// <returns></returns>
        public static IJoystickManager GetInstance()
        {
            // Construction and init both run inside the lock, so concurrent first callers wait
            // until the drivers are enumerated and configured, and init runs once.
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new JoystickManager();
                    (_instance as JoystickManager).init();
                }
                return _instance;
            }
        }

        internal static bool isMultiInstallationLogin()
        {
            bool b = false;
            // With no delegate registered the check returns false, so buttons stay active.
            if (IsMultiInstallationLogin != null)
            {
                b = IsMultiInstallationLogin();
            }
            return b;
        }
    }

    
    /// <summary>
    /// Singleton implementation of the Joystick Manager
    /// </summary>
    class JoystickManager: IJoystickManager 
    {       
        /// <summary>
        /// Every axis value passed on by the manager lies in this common range; normalizeValue
        /// clamps magnitudes at AxisMax.
        /// </summary>
        internal const int AxisMin = -10000;
        internal const int AxisMax = 10000;

        /// <summary>
        /// Used twice: normalizeValue turns magnitudes below 500 into 0, and fireJoystickMove
        /// forwards a move only if some axis changed by more than 500.
        /// </summary>
        internal const int AxisDeadZone = 500;
        internal const int AxisDeadZoneStart = -500;
        internal const int AxisDeadZoneStop = 500;

        private Dictionary<long, IJoystickDriver> _drivers;
        private Dictionary<long, JoystickConfiguration> _configurations;

        /// <summary>
        /// Static counter behind GetJoystickID. The interlocked increment makes ids start at 1 and
        /// keeps them distinct across threads.
        /// </summary>
        private static int _joystickIDState;
        private MouseEmulator _mouseEmulator;
        private bool _mouseEmulationEnabled;

        /// <summary>
        /// These delegates receive raw button-down events while _configMode is set.
        /// </summary>
        private Action<long, long> _configButtonDelegate;
        private Action<long, long> _configVirtualButtonDelegate;
        private bool _configMode;

        internal JoystickManager()
        {
            _drivers = new Dictionary<long, IJoystickDriver>();
            _configurations = new Dictionary<long, JoystickConfiguration>();
            _mouseEmulator = new MouseEmulator();
            _mouseEmulationEnabled = false;
        }
      
        internal void init()
        {
            foreach (IJoystickDriver driver in AxisJoystickDriverFactory.GetDrivers())
            {
                // Dictionary.Add throws on a repeated id. The COM drivers are registered before
                // the DirectInput ones.
                _drivers.Add(driver.JosytickId, driver);
            }
            // Load DirectInput joystick
            if (Configuration.Conf.UseDirectXJoystickInAnywhereClient || !Configuration.Conf.IsAnywhereClient)
            {
                // DirectInput devices are loaded on any client that is not an Anywhere client; an
                // Anywhere client loads them only when its DirectX joystick option is on.
                foreach (IJoystickDriver driver in DirectInputJoystickDriverFactory.GetDrivers())
                {
                    _drivers.Add(driver.JosytickId, driver);
                }
            }

            // Handlers are attached after both factories have run, so each driver in the
            // dictionary gets a single set of subscriptions.
            foreach (IJoystickDriver driver in _drivers.Values)
            {
                driver.ButtonDown += onJoystickButtonDown;
                driver.ButtonUp += onJoystickButtonUp;
                driver.VirtualButtonDown += onVirtualJoystickButtonDown;
                driver.VirtualButtonUp += onJoystickVirtualButtonUp;
                driver.JoystickMove += fireJoystickMove;
                driver.JogMove += fireJogMove;
                driver.ShuttleMove += fireShuttleMove;
            }
            // Configurations are built last, once all drivers are known; each driver in _drivers
            // gets one entry in _configurations.
            applyConfigurations();
        }

        private void applyConfigurations()
        {
            foreach (IJoystickDriver driver in _drivers.Values)
            {
                //get default config
                JoystickConfiguration newConfig = driver.GetDefaultConfiguration();

                //apply old backwardcompatible settings
                applyBackCompatConfiguration(ref newConfig);

                //check if there is a stored configuration
                JoystickConfiguration config = Configuration.Conf.JoystickConfigurations.Find( c => c.InstanceID == newConfig.InstanceID );
                // When a stored configuration matches by InstanceID it is used as a whole. The
                // compatibility mappings applied to newConfig are then discarded, except for the
                // virtual button fields copied below.
                if (config == null)
                {
                    config = newConfig;
                }

                //set runtime information
                config.ID = driver.JosytickId;
                // Like ID above, the name and virtual-button capabilities come from the live
                // driver and override the stored values, because driver ids are assigned at
                // runtime.
                config.Name = driver.Name;
                config.VirtualButtonsAvailable = newConfig.VirtualButtonsAvailable;
                config.NumberOfVirtualButtons = newConfig.NumberOfVirtualButtons;

                //set virtual button timeout
                if (driver is AxisT8312KeypadDriver)
                {
                    ((AxisT8312KeypadDriver)driver).virtualButtonTimeout = config.VirtualButtonsTimeout;
                }
                // Add throws if the id already has an entry, so this must run only once per
                // manager; init is the only caller.
                _configurations.Add(driver.JosytickId, config);
            }
        }

        /// <summary>
        /// apply old backwardcompatible settings
        /// </summary>
        /// <param name="conf"></param>
        private void applyBackCompatConfiguration(ref JoystickConfiguration conf)
        {
            // Takes the old global DirectX switches, which enable the device and its Z axis. With
            // mouse emulation on, button 0 toggles emulation and button 3 left-clicks. With Z off,
            // buttons 1 and 2 become continuous zoom minus and zoom plus. Entries are appended and
            // the handlers use List.Find, so an earlier entry for the same button number wins.
            conf.Enabled = Configuration.Conf.UseDirectXJoystickControl;
            conf.ZAxisEnabled = Configuration.Conf.UseDirectXJoystick3Axis;
            if (Configuration.Conf.UseDirectXJoystickMouseEmulation)
            {
                //create a new joystickbuttonaction for mouse emulation
                JoystickButtonAction action = new JoystickButtonAction();
                action.Category = JoystickButtonActionCategory.MouseEmulation;
                action.Type = JoystickButtonActionType.MouseEmulation;
                JoystickButtonConfiguration buttonConf = new JoystickButtonConfiguration();
                buttonConf.ButtonNumber = 0;
                buttonConf.ButtonAction = action;
                conf.ButtonConfigurations.Add(buttonConf);

                //create a new joystickbuttonaction for left mouse emulation
                action = new JoystickButtonAction();
                action.Category = JoystickButtonActionCategory.MouseEmulation;
                action.Type = JoystickButtonActionType.MouseEmulationClickLeft;
                buttonConf = new JoystickButtonConfiguration();
                buttonConf.ButtonNumber = 3;
                buttonConf.ButtonAction = action;
                conf.ButtonConfigurations.Add(buttonConf);
            }
            if (!conf.ZAxisEnabled)
            {
                //create a new joystickbuttonaction for minus-zoom
                JoystickButtonAction action = new JoystickButtonAction();
                action.Category = JoystickButtonActionCategory.PTZAction;
                action.Type = JoystickButtonActionType.PTZContinousZoomMinus;
                JoystickButtonConfiguration buttonConf = new JoystickButtonConfiguration();
                buttonConf.ButtonNumber = 1;
                buttonConf.ButtonAction = action;
                conf.ButtonConfigurations.Add(buttonConf);

                //create a new joystickbuttonaction for plus-zoom
                action = new JoystickButtonAction();
                action.Category = JoystickButtonActionCategory.PTZAction;
                action.Type = JoystickButtonActionType.PTZContinousZoomPlus;
                buttonConf = new JoystickButtonConfiguration();
                buttonConf.ButtonNumber = 2;
                buttonConf.ButtonAction = action;
                conf.ButtonConfigurations.Add(buttonConf);
            }
        }

        private bool isEnabled(long joystickID)
        {
            // Through getConfiguration, this throws ArgumentException for an id that no driver
            // has.
            return getConfiguration(joystickID).Enabled;
        }

        internal JoystickConfiguration getConfiguration(long joystickID)
        {
            JoystickConfiguration conf;
            // With no stored configuration, this returns a fresh driver default without storing
            // it. It throws only when the id is missing from both dictionaries.
            if(!_configurations.TryGetValue(joystickID, out conf))
            {
                IJoystickDriver driver ;
                if(!_drivers.TryGetValue(joystickID, out driver))
                {
                    throw new ArgumentException("Unknown joystick id: " + joystickID);
                }
                conf = driver.GetDefaultConfiguration();
            }
           return conf;
        }

        internal static int GetJoystickID()
        {
            return System.Threading.Interlocked.Increment(ref _joystickIDState);
        }

        /// <summary>
        /// Applies a symmetric piecewise-linear curve to the magnitude: below 500 gives 0,
        /// 500..4000 maps to 0..3500, 4000..8000 to 3500..7000, and 8000..10000 to 7000..10000,
        /// with anything at or above 10000 clamped to 10000. Example: -2250 has magnitude 2250,
        /// which maps to 1750, giving -1750; 9000 gives 7000 + 0.5·3000 = 8500.
        /// </summary>
        private int normalizeValue(int l) 
        {
            int i = l;
            int direction = 1;
            if (l < 0) 
            {
                direction = -1;
                i = -1 * l;                
            }
            if (i < AxisDeadZone) {
                i = 0;
            } else if (i < 4000) {
                i = JoystickHelper.Transform(i, AxisDeadZone, 4000, 0, 3500);
            } else if (i < 8000) {
                i =  JoystickHelper.Transform(i, 4000, 8000, 3500, 7000);
            } else if (i < AxisMax) {
                i =  JoystickHelper.Transform(i, 8000, AxisMax, 7000, AxisMax);
            } else {
                i = AxisMax;
            }
            return direction * i;
        }

        void fireJoystickMove(long joystickId, long x, long y, long z)
        {
            // Configuration mode, a disabled device or having no subscribers ends the call before
            // the cache or the mouse emulator is touched.
            if(_configMode) return;

            if(!isEnabled(joystickId)) return;

            if (JoystickMove == null) return;

            long newX = x;
            long newY = y;
            long newZ = z;

            JoystickConfiguration conf = getConfiguration(joystickId);
            // Y reversal and Z suppression happen before the curve, so a reversed y of 9000 comes
            // out as -8500.
            if (conf.YAxisReverted)
            {
                newY = -1 * newY;
            }
            if (!conf.ZAxisEnabled)
            {
                newZ = 0;
            }

            newX = normalizeValue((int)newX);
            newY = normalizeValue((int)newY);
            newZ = normalizeValue((int)newZ);

            // While emulation is on, X/Y move the pointer instead. Each delta is the curved value
            // divided by 200 and truncated (8500 gives 42, 150 gives 0), and Y is negated. X and Y
            // are then zeroed, so listeners see only Z.
            if (_mouseEmulationEnabled)
            {
                //calc delta X and delta Y
                int deltaX = (int)(newX / 200);
                int deltaY = (int)(newY / 200);
                _mouseEmulator.continiousMove(deltaX, -1 * deltaY);

                newX = 0;
                newY = 0;
            }

            long[] oldVal;
            // With no entry yet, the last sent position counts as (0,0,0).
            if (!(_joystickMoveCache.TryGetValue(joystickId, out oldVal)))
            {
                oldVal = new long[3];
            }

            bool updateCache = true;
            // A return to all-zero is sent once, only if the last sent value was non-zero.
            // Otherwise a move is sent only if some axis differs by more than 500 from the last
            // sent value: after (1000,0,0), a reading of (1400,0,0) is dropped but (1600,0,0) is
            // sent. The cache holds sent values, not readings, so slow drift is sent once it
            // passes 500.
            if (newX == 0 && newY == 0 && newZ == 0)
            {
                updateCache = oldVal[0] != 0 || oldVal[1] != 0 || oldVal[2] != 0;
            }
            else
            {
                updateCache = Math.Abs(newX - oldVal[0]) > AxisDeadZone || Math.Abs(newY - oldVal[1]) > AxisDeadZone || Math.Abs(newZ - oldVal[2]) > AxisDeadZone;
            }

            if (updateCache)
            {
                JoystickMove(joystickId, newX, newY, newZ);
                _joystickMoveCache[joystickId] = new long[] { newX, newY, newZ };
            }
            
        }

        /// <summary>
        /// Holds the last forwarded (x, y, z) for each joystick id.
        /// </summary>
        private Dictionary<long, long[]> _joystickMoveCache = new Dictionary<long, long[]>();

        void onJoystickButtonDown(long joystickId, long buttonId)
        {
            // In configuration mode a button-down goes only to the configuration delegate, and no
            // action runs.
            if (_configMode)
            {
                if (_configButtonDelegate != null)
                {
                    _configButtonDelegate(joystickId, buttonId);
                }
                return;
            }

            if(!isEnabled(joystickId)) return;

            // Buttons are ignored while the multi-installation check returns true; axis moves are
            // not affected by it.
            if(JoystickManagerFactory.isMultiInstallationLogin()) return;

            JoystickConfiguration conf = getConfiguration(joystickId);

            // Physical buttons are ignored when virtual buttons are enabled. The virtual handlers
            // use the opposite test, so only one path is active per device.
            if (conf.VirtualButtonsEnabled) return;

            // Find returns the first entry with this button number, so later duplicates are never
            // used.
            JoystickButtonConfiguration buttonConf = conf.ButtonConfigurations.Find(buttonConf1 => buttonConf1.ButtonNumber == buttonId);
            if (buttonConf != null)
            {
                if (buttonConf.ButtonAction != null)
                {
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.NoAction) return;

                    // The flag is set on the configured action object itself, which is then passed
                    // to ButtonAction; listeners tell press from release by it.
                    buttonConf.ButtonAction.ButtonDown = true;

                    bool sendButtonAction = true;
                    // Mouse-emulation actions stop here. Emulation stays on while the button is
                    // held, and the click types press the left (0) or right (1) emulated button;
                    // none of them reach ButtonAction.
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulation)
                    {
                        _mouseEmulationEnabled = true;
                        sendButtonAction = false;
                    }
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickLeft)
                    {
                        _mouseEmulator.button(0, true);
                        sendButtonAction = false;
                    }

                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickRight)
                    {
                        _mouseEmulator.button(1, true);
                        sendButtonAction = false;
                    }

                    if (sendButtonAction)
                    {
                        if (ButtonAction != null)
                        {
                            ButtonAction(joystickId, buttonConf.ButtonAction);
                        }
                    }
                }
            }
        }

        void onJoystickButtonUp(long joystickId, long buttonId)
        {
            // Button-up events are dropped in configuration mode; only presses go to the delegate.
            if (_configMode)
            {
                return;
            }

            if(!isEnabled(joystickId)) return;

            if(JoystickManagerFactory.isMultiInstallationLogin()) return;

            JoystickConfiguration conf = getConfiguration(joystickId);

            if (conf.VirtualButtonsEnabled) return;

            JoystickButtonConfiguration buttonConf = conf.ButtonConfigurations.Find(buttonConf1 => buttonConf1.ButtonNumber == buttonId);
            if (buttonConf != null)
            {
                if (buttonConf.ButtonAction != null)
                {
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.NoAction) return;

                    buttonConf.ButtonAction.ButtonDown = false;

                    bool sendButtonAction = true;
                    // Releasing the emulation button also stops continuous movement, so the
                    // pointer doesn't keep moving with the last delta.
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulation)
                    {
                        _mouseEmulationEnabled = false;
                        _mouseEmulator.continiousMove(0,0);
                        sendButtonAction = false;
                    }
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickLeft)
                    {
                        _mouseEmulator.button(0, false);
                        sendButtonAction = false;
                    }

                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickRight)
                    {
                        _mouseEmulator.button(1, false);
                        sendButtonAction = false;
                    }

                    if (sendButtonAction)
                    {
                        if (ButtonAction != null)
                        {                        
                            ButtonAction(joystickId, buttonConf.ButtonAction);
                        }
                    }
                }
            }
        }

        void onVirtualJoystickButtonDown(long joystickId, long buttonId)
        {
            // Works like onJoystickButtonDown but for virtual buttons, using
            // VirtualButtonConfigurations and the virtual configuration delegate.
            if (_configMode)
            {
                if (_configVirtualButtonDelegate != null)
                {
                    _configVirtualButtonDelegate(joystickId, buttonId);
                }
                return;
            }

            if(!isEnabled(joystickId)) return;

            if(JoystickManagerFactory.isMultiInstallationLogin()) return;

            JoystickConfiguration conf = getConfiguration(joystickId);

            // Runs only when virtual buttons are enabled for this device.
            if (!conf.VirtualButtonsEnabled) return;

            JoystickButtonConfiguration buttonConf = conf.VirtualButtonConfigurations.Find(buttonConf1 => buttonConf1.ButtonNumber == buttonId);
            if (buttonConf != null)
            {
                if (buttonConf.ButtonAction != null)
                {
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.NoAction) return;

                    buttonConf.ButtonAction.ButtonDown = true;

                    bool sendButtonAction = true;
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulation)
                    {
                        _mouseEmulationEnabled = true;
                        sendButtonAction = false;
                    }
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickLeft)
                    {
                        _mouseEmulator.button(0, true);
                        sendButtonAction = false;
                    }

                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickRight)
                    {
                        _mouseEmulator.button(1, true);
                        sendButtonAction = false;
                    }

                    if (sendButtonAction)
                    {
                        if (ButtonAction != null)
                        {
                            ButtonAction(joystickId, buttonConf.ButtonAction);
                        }
                    }
                }
            }
        }

        void onJoystickVirtualButtonUp(long joystickId, long buttonId)
        {
            if (_configMode)
            {
                return;
            }

            if(!isEnabled(joystickId)) return;

            if(JoystickManagerFactory.isMultiInstallationLogin()) return;

            JoystickConfiguration conf = getConfiguration(joystickId);

            // Virtual releases follow the same rule and clear ButtonDown on the virtual action.
            if (!conf.VirtualButtonsEnabled) return;

            JoystickButtonConfiguration buttonConf = conf.VirtualButtonConfigurations.Find(buttonConf1 => buttonConf1.ButtonNumber == buttonId);
            if (buttonConf != null)
            {
                if (buttonConf.ButtonAction != null)
                {
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.NoAction) return;

                    buttonConf.ButtonAction.ButtonDown = false;

                    bool sendButtonAction = true;
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulation)
                    {
                        _mouseEmulationEnabled = false;
                        _mouseEmulator.continiousMove(0,0);
                        sendButtonAction = false;
                    }
                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickLeft)
                    {
                        _mouseEmulator.button(0, false);
                        sendButtonAction = false;
                    }

                    if (buttonConf.ButtonAction.Type == JoystickButtonActionType.MouseEmulationClickRight)
                    {
                        _mouseEmulator.button(1, false);
                        sendButtonAction = false;
                    }

                    if (sendButtonAction)
                    {
                        if (ButtonAction != null)
                        {                        
                            ButtonAction(joystickId, buttonConf.ButtonAction);
                        }
                    }
                }
            }
        }

        void fireShuttleMove(long joystickId, long val)
        {
            // Shuttle and jog values are forwarded unchanged, with no curve and no change filter.
            if(_configMode) return;

            if(!isEnabled(joystickId)) return;

            if (ShuttleMove != null)
                ShuttleMove(joystickId, val);
        }

        void fireJogMove(long joystickDriver, long val)
        {
            if (_configMode) return;

            if (!isEnabled(joystickDriver)) return;

            if (JogMove != null)
                JogMove(joystickDriver, val);
        }

        /// <summary>
        /// Yields the driver ids in dictionary order each time it is enumerated.
        /// </summary>
        public IEnumerable<long> JoystickIds
        {
            get
            {
                foreach (IJoystickDriver driver in _drivers.Values)
                {
                    yield return driver.JosytickId;
                }
            }
        }

        public string GetJoystickName(long joystickId)
        {
            IJoystickDriver driver;
            if (_drivers.TryGetValue(joystickId, out driver))
            {
                return driver.Name;
            }
            // An unknown id gives an empty name rather than an exception.
            return String.Empty;
        }

        public JoystickConfiguration GetJoystickConfiguration(long joystickId)
        {
            JoystickConfiguration conf;
            // Unlike getConfiguration, this has no fallback to a driver default and throws for any
            // id without a stored configuration.
            if (!_configurations.TryGetValue(joystickId, out conf)) 
            {
                throw new InvalidOperationException("There is no joystick with id " + joystickId);
            }
            return conf;
        }

        public void SetJoystickConfiguration(long joystickId, JoystickConfiguration conf)
        {
            // The configuration is stored for any id, even one with no driver. The keypad timeout
            // is pushed only when the device is enabled with virtual buttons; indexing _drivers
            // then throws KeyNotFoundException for an unknown id.
            _configurations[joystickId] = conf;

            if (conf.Enabled && conf.VirtualButtonsEnabled)
            {
                IJoystickDriver driver = _drivers[joystickId];
                if (driver is AxisT8312KeypadDriver)
                {
                    ((AxisT8312KeypadDriver)driver).virtualButtonTimeout = conf.VirtualButtonsTimeout;
                }
            }
        }

        public void StartConfigurationMode(Action<long, long> buttonPressedDelegate, Action<long, long> virtualbuttonPressedDelegate)
        {
            //reset joysticks
            foreach (long joystickId in JoystickIds)
            {
                // The zero move is sent before _configMode is set, because fireJoystickMove
                // returns early in configuration mode. Listeners therefore get a stop for each
                // joystick whose last sent position was non-zero.
                fireJoystickMove(joystickId, 0, 0, 0);
            }

            _configButtonDelegate = buttonPressedDelegate;
            _configVirtualButtonDelegate = virtualbuttonPressedDelegate;

            _configMode = true;
        }

        public void EndConfigurationMode()
        {
            // Only the physical-button delegate is cleared. The virtual one is invoked only in
            // configuration mode, and StartConfigurationMode replaces both.
            _configMode = false;
            _configButtonDelegate = null;
        }

        /// <summary>
        /// JoystickMove values stay within these bounds, because normalizeValue clamps each axis
        /// magnitude to AxisMax.
        /// </summary>
        public int AxisMinValue
        {
            get
            {
                return AxisMin;
            }
        }

        public int AxisMaxValue
        {
            get
            {
                return AxisMax;
            }
        }

        /// <summary>
        /// ButtonAction carries the joystick id and the configured action; the action's ButtonDown
        /// flag tells press from release.
        /// </summary>
        public event Action<long,JoystickButtonAction> ButtonAction;
        public event Action<long,long,long,long> JoystickMove;
        public event Action<long,long> ShuttleMove;
        public event Action<long, long> JogMove;
    }
}
