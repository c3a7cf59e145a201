/*
 * Generates mouse input through the Win32 mouse_event call. move sends a relative movement, button
 * sends a left or right press or release, and continiousMove repeats the last given movement every
 * 20 ms until it is given (0, 0). The timer callback reads the shared _cmoveX and _cmoveY, so a
 * new vector takes effect on the next tick without restarting the timer.
 */
namespace SolneDor.IVS.Globals
{
    using System.Runtime.InteropServices;
    using System.Threading;

    internal class MouseEmulator
    {
        #region DLLImports

        [DllImport("user32.dll")]
        private static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        #endregion
        
        #region Mouse events
        private const int MOUSEEVENTF_MOVE = 0x0001;
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const int MOUSEEVENTF_LEFTUP = 0x0004;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
        private const int MOUSEEVENTF_RIGHTUP = 0x0010;
        private const int MOUSEEVENTF_MIDDLEDOWN = 0x0020;
        private const int MOUSEEVENTF_MIDDLEUP = 0x0040;
        private const int MOUSEEVENTF_ABSOLUTE = 0x8000;
        #endregion

        private Timer _timer;
        private bool _continous;
        private int _cmoveX;
        private int _cmoveY;

        public MouseEmulator()
        {
            _continous = false;
            _timer = new Timer(timerCallback);
            // The timer starts disabled; only continiousMove arms it.
            _timer.Change(-1, -1);
        }

        private void timerCallback(object state)
        {
            move(_cmoveX, _cmoveY);
        }

        internal void continiousMove(int x, int y)
        {
            _cmoveX = x;
            _cmoveY = y;

            // Example: (5, -3) starts 20 ms ticks, each moving 5 right and 3 up; a later (0, 0)
            // stops them. _continous keeps repeated calls from re-arming the timer and delaying
            // the next tick.
            if (x != 0 || y != 0)
            {
                if (!_continous)
                {
                    _continous = true;
                    _timer.Change(20, 20);
                }
            }
            else
            {
                _continous = false;
                _timer.Change(-1, -1);
            }
        }

        internal void move(int deltaX, int deltaY)
        {
            // Without MOUSEEVENTF_ABSOLUTE, the deltas are relative to the current cursor
            // position.
            int flags = MOUSEEVENTF_MOVE;

            mouse_event(flags, deltaX, deltaY, 0, 0);
        }

        /// <summary>
        /// Emulate mouse events
        /// </summary>
        /// <param name="number">Mousebutton Number 0 = Left 1 = Right</param>
        /// <param name="down">Pressed = true</param>
        internal void button(int number, bool down)
        {
            int flags = down ? MOUSEEVENTF_LEFTDOWN : MOUSEEVENTF_LEFTUP;

            // Any number other than 1 gives the left button.
            if (number == 1)
                flags = down ? MOUSEEVENTF_RIGHTDOWN : MOUSEEVENTF_RIGHTUP;

            mouse_event(flags, 0, 0, 0, 0);
        }
    }
}
