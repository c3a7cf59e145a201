using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Static holder of the local user's last activity time. The static constructor subscribes to
    /// joystick and hook events once, when the class is first used.
    /// </summary>
    public static class ActivityTracker
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint cbSize;
            [MarshalAs(UnmanagedType.U4)] 
            public uint dwTime;

            public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }


        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        private static DateTime _lastJoystickActivity;
        private static DateTime _lastInputActivity;
        private static bool _running;
        private static bool _fakeActivity = false;

        /// <summary>
        /// Ctor. Registriert event handler fuer Joystickevents
        /// </summary>
        static ActivityTracker()
        {
            var joystickmanager = JoystickManagerFactory.GetInstance();
            // Any joystick event only stamps the time. The handler arguments are ignored.
            joystickmanager.JoystickMove += (arg1, arg2, arg3, arg4) => { _lastJoystickActivity = DateTime.Now; };
            joystickmanager.ButtonAction += (arg1, arg2) => { _lastJoystickActivity = DateTime.Now; };
            joystickmanager.JogMove += (arg1, arg2) => { _lastJoystickActivity = DateTime.Now; };
            joystickmanager.ShuttleMove += (arg1, arg2) => { _lastJoystickActivity = DateTime.Now; };
            // Keyboard and mouse activity reach _onActivity only while Running is true, because
            // the hooks exist only then.
            WindowsHooks.HookProcInvoked += _onActivity;

            // Both times start at the moment the class is first used, so LastActivity never
            // returns DateTime.MinValue before any input.
            _lastJoystickActivity = DateTime.Now;
            _lastInputActivity = DateTime.Now;

        }

        /// <summary>
        /// event handler for global tracking of activites
        /// </summary>
        private static void _onActivity()
        {
            _lastInputActivity = DateTime.Now;
        }


        /// <summary>
        /// Gets or sets if the activy tracking is running.
        /// </summary>
        public static bool Running
        {
            get
            {

                return _running;
            }
            set
            {
                // Add and Remove in WindowsHooks do nothing when the hook is already in the
                // requested state, so setting the same value twice is harmless.
                if(value)
                {
                    WindowsHooks.AddKeyboardHook();
                    WindowsHooks.AddMouseHook();
                }
                else
                {
                    WindowsHooks.RemoveKeyboardHook();
                    WindowsHooks.RemoveMouseHook();
                }
                _running = value;

            }
        }

        /// <summary>
        /// Gets the DataTime of the last activy of the local user
        /// </summary>
        public static DateTime LastActivity
        {
            get
            {
                // When faking, the stored times are ignored and every read returns the current
                // time.
                if(_fakeActivity)
                {
                    return DateTime.Now;
                }
                // Returns the later of the two stamps. Keyboard/mouse and joystick are tracked
                // separately and merged only here.
                if (_lastInputActivity < _lastJoystickActivity)
                    return _lastJoystickActivity;
                return _lastInputActivity;
            }
        }

        /// <summary>
        /// Gets or sets if the last activity will be reported as current time to the outside world (for the current implementation of the mobile application)
        /// </summary>
        public static bool FakeLastActivity
        {
            get
            {
                return _fakeActivity;
            }
            set
            {
                _fakeActivity = value;
            }
        }


    }
}
