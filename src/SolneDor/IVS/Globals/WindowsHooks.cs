using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Thread-local keyboard and mouse hooks. They are installed for the calling thread only
    /// (GetCurrentThreadId), so only input to that thread's windows is seen.
    /// </summary>
    internal static class WindowsHooks
    {
        [StructLayout(LayoutKind.Sequential)]
        private class POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private class MouseHookStruct
        {
            public POINT pt;
            public int hwnd;
            public int wHitTestCode;
            public int dwExtraInfo;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        private const int WH_MOUSE = 7;
        private const int WH_KEYBOARD = 2;

        static int hMouseHook = 0;
        static int hKeyboardHook = 0;

        /// <summary>
        /// The delegates are kept in static fields so the garbage collector cannot collect them
        /// while native code still holds the callback pointer.
        /// </summary>
        static HookProc _mouseHookProc;
        static HookProc _keyboardHookProc;

        /// <summary>
        /// The starting position is far off screen, so the first real mouse event always counts as
        /// movement.
        /// </summary>
        static int _mouseX = -32000;
        static int _mouseY = -32000;

        internal static event MethodInvoker HookProcInvoked;

        #region Hookproc

        /// <summary>
        /// handles Keyboard events. Raises the HookProcInvoked event when user activity was detected
        /// </summary>
        private static int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative nCode must be passed on at once without processing, as the hook protocol
            // requires.
            if (nCode < 0)
            {
                return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
            }

            else
            {
                // Every keyboard message with nCode of zero or more counts as activity, including
                // key-up.
                if (HookProcInvoked != null)
                    HookProcInvoked();
                return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
            }


        }

        /// <summary>
        /// handles mouse events. Raises the HookProcInvoked event when user activity was detected
        /// </summary>
        private static int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode < 0)
            {
                return CallNextHookEx(hMouseHook, nCode, wParam, lParam);
            }

            else
            {
                // Fix for wrong mouse events. We have to check if the mouse position has really changed
                Point MyMouseHookStruct = Control.MousePosition;
                int x = Math.Abs(_mouseX - MyMouseHookStruct.X);
                int y = Math.Abs(_mouseY - MyMouseHookStruct.Y);

                if (x > 5 || y > 5)
                {
                    _mouseX = MyMouseHookStruct.X;
                    _mouseY = MyMouseHookStruct.Y;

                    if (HookProcInvoked != null)
                        HookProcInvoked();
                }

                // The message is always passed on, whether it counted or not, so other hooks still
                // see it.
                return CallNextHookEx(hMouseHook, nCode, wParam, lParam);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// this callback adds a mousehook to trigger the HookProcInvoked event on user activity
        /// </summary>
        public static void AddMouseHook()
        {
            // A zero handle means not installed. If SetWindowsHookEx fails it also returns 0, so a
            // later call retries.
            if (hMouseHook == 0)
            {
                // Create an instance of HookProc.
                _mouseHookProc = new HookProc(MouseHookProc);


                hMouseHook = SetWindowsHookEx(WH_MOUSE, _mouseHookProc, (IntPtr)0, GetCurrentThreadId());
            }
        }
        /// <summary>
        /// this callback removes the mousehook which trggers the HookProcInvoked event on user activity
        /// </summary>
        public static void RemoveMouseHook()
        {
            if (hMouseHook != 0)
            {
                bool ret = UnhookWindowsHookEx(hMouseHook);
                // On failure the handle is kept, so a later Remove can try again and Add will not
                // install a second hook.
                if (ret == false)
                {
                    return;
                }
                hMouseHook = 0;
            }
        }		
        /// <summary>
        /// this callback adds a keyboardhook to trigger the HookProcInvoked event on user activity
        /// </summary>
        public static void AddKeyboardHook()
        {
            // install Keyboard hook only if it is not installed and must be installed
            if (hKeyboardHook == 0)
            {
                // Create an instance of HookProc.
                _keyboardHookProc = new HookProc(KeyboardHookProc);

                // hInstance is zero because the hook is thread-local to this process.
                hKeyboardHook = SetWindowsHookEx(WH_KEYBOARD,
                        _keyboardHookProc,
                        (IntPtr)0,
                        GetCurrentThreadId());
            }
        }
         
        /// <summary>
        /// this callback removes the KeyboardHook which triggers the HookProcInvoked event on user activity
        /// </summary>
        public static void RemoveKeyboardHook()
        {
            if (hKeyboardHook != 0)
            {
                bool ret1 = UnhookWindowsHookEx(hKeyboardHook);
                if (ret1 == false)
                {
                    return;
                }
                hKeyboardHook = 0;
            }
        }
        #endregion
    }
}
