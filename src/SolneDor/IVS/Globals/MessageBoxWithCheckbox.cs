/*
 * Shows a standard WinForms message box with an extra checkbox added to the dialog, and returns
 * both the pressed button and the checkbox state. Show installs a CBT hook on the calling thread
 * around MessageBox.Show. The hook procedure sees the dialog's activation, where addCheckBox
 * enlarges the window and creates a native checkbox control, and window destruction, where the
 * checkbox state is read back. The hook handle, the dialog and checkbox handles, the label and the
 * checked flag all live in static fields shared between Show and the hook callbacks.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using log4net;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    // Override for MessageBox which adds a 'remind me later' checkbox
    public class MessageBoxWithCheckbox
    {
        #region Windows32 API stuff

        #region Win32 Stuff
        /// <summary>
        /// Declared as classes with sequential layout so they are passed to the native calls as
        /// pointers, letting GetWindowRect, GetClientRect and ScreenToClient fill in the instance
        /// the caller holds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        protected static extern IntPtr SetWindowsHookEx(HookType code, HookProc func, IntPtr hInstance, int threadID);

        [DllImport("user32.dll")]
        protected static extern int UnhookWindowsHookEx(IntPtr hhook);

        [DllImport("user32.dll")]
        protected static extern int CallNextHookEx(IntPtr hhook, int code, IntPtr wParam, IntPtr lParam) ;

        [DllImport("kernel32.dll")]
        static extern int GetCurrentThreadId();

        [DllImport("user32.dll")]
        protected static extern void DestroyWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        protected static extern IntPtr GetDlgItem(IntPtr hwnd, int id);

        [DllImport("user32.dll")]
        protected static extern int GetWindowRect(IntPtr hwnd, RECT rc);

        [DllImport("user32.dll")]
        protected static extern int GetClientRect(IntPtr hwnd, RECT rc);

        [DllImport("user32.dll")]
        protected static extern void MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll")]
        protected static extern int ScreenToClient(IntPtr hwnd, POINT pt);

       
        [DllImport("user32.dll", EntryPoint = "MessageBox")]
        protected static extern int _MessageBox(IntPtr hwnd, string text, string caption, int options);
        [DllImport("user32.dll")]
        protected static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        protected static extern IntPtr CreateWindowEx(Int32 dwExStyle,
                                                      string lpClassName,
                                                      string lpWindowName,
                                                      Int32 dwStyle,
                                                      Int32 x, Int32 y,
                                                      Int32 nWidth, Int32 nHeight,
                                                      IntPtr hWndParent,
                                                      IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);
        #endregion

        /// <summary>
        /// Style bits for the created checkbox make it visible, a child of the dialog and reachable
        /// with Tab; BS_AUTOCHECKBOX makes the button toggle its own check mark when clicked.
        /// </summary>
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_CHILD = 0x40000000;
        private const int WS_TABSTOP = 0x00010000;
        private const int WM_SETFONT = 0x0030;
        private const int WM_GETFONT = 0x0031;
        private const int BS_AUTOCHECKBOX = 3;
        /// <summary>
        /// BM_GETCHECK returns BST_CHECKED (1) for a ticked box; HandleDestroyWndEvent compares the
        /// result against 1 directly.
        /// </summary>
        private const int BM_GETCHECK = 0x00F0;
        private const int BM_SETCHECK = 0x00F1;
        private const int BST_CHECKED = 1;

        /// <summary>
        /// Kept in a static field so the delegate stays reachable while the native hook holds a
        /// pointer to it; if the delegate were collected, Windows would be left calling into freed
        /// code.
        /// </summary>
        private static HookProc m_hookproc;
        private static IntPtr m_hhook = IntPtr.Zero;
        private static IntPtr m_hwnd = IntPtr.Zero;
        /// <summary>
        /// Handle of the checkbox created by addCheckBox, queried again when a destroy notification
        /// arrives.
        /// </summary>
        private static IntPtr m_hwndBtn = IntPtr.Zero;
        private static string m_strCheck = "";
        /// <summary>
        /// Carries the checkbox value both ways: it is seeded from the caller's ref argument,
        /// applied when the checkbox is created, overwritten on destroy and copied back after the
        /// dialog closes.
        /// </summary>
        private static bool m_bChecked = false;
        #endregion

        static MessageBoxWithCheckbox()
        {
            m_hookproc = new HookProc(HookProc);
        }
        /// <summary>
        /// Private, so no instances exist and only the static Show is used.
        /// </summary>
        private MessageBoxWithCheckbox()
        {
        }


        /// <summary>
        /// checkboxValue supplies the initial tick and receives the final one; the return value is
        /// the result of MessageBox.Show.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string checkboxText, ref bool checkboxValue)
        {
            DialogResult res = System.Windows.Forms.DialogResult.OK;
            m_strCheck = checkboxText;

            int height = -1;
            int size = -1;
            // attempt to adjust the right side so that it's big enough after the hook
            foreach (string search in text.Split(new string[] { Environment.NewLine }, 1000, StringSplitOptions.None))
            {
                size = search.Length;
                height = Math.Max(size, height);
            }
            string suffix = "";
            // When the checkbox label is longer, spaces are appended to the message so the dialog
            // is laid out wider. Example: text "Hello" (5 characters) and label "Remind me later"
            // (15) give 5 < 15 and dif = 15 - 5 = 10, so ten "  " pairs add 20 spaces. The
            // StringBuilder argument only sets its capacity.
            if (height < checkboxText.Length)
            {
                int dif = checkboxText.Length - size;

                StringBuilder sb = new StringBuilder(dif);

                for (int i = 0; i < dif; i++)
                {
                    sb.Append("  ");
                }

                suffix = sb.ToString();
            }

            m_bChecked = checkboxValue;
            // The hook watches only the calling thread, where MessageBox.Show creates its dialog,
            // and is removed as soon as Show returns; _activated is cleared so the first
            // activation of this dialog adds the checkbox.
            m_hhook = SetWindowsHookEx(HookType.WH_CBT, m_hookproc, IntPtr.Zero, GetCurrentThreadId());
            _activated = false;
            res = MessageBox.Show(owner, text + suffix, caption, buttons, icon);
            UnhookWindowsHookEx(m_hhook);
            // m_bChecked now holds the state last read in HandleDestroyWndEvent.
            checkboxValue = m_bChecked;

            return res;
        }

        // HOOK PROC
        private static int HookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            // Negative codes are passed on without processing, as the CBT hook contract requires;
            // every code still reaches CallNextHookEx so other hooks on the thread keep running.
            if (code >= 0)
            {
                switch (code)
                {
                    case (int)CbtHookAction.HCBT_CREATEWND:
                        HandleCreateWndEvent(wParam, lParam);
                        break;
                    case (int)CbtHookAction.HCBT_DESTROYWND:
                        HandleDestroyWndEvent(wParam, lParam);
                        break;                    
                    case (int)CbtHookAction.HCBT_ACTIVATE:
                        HandleActivateEvent(wParam, lParam);
                        break;
                }
            }

            return CallNextHookEx(m_hhook, code, wParam, lParam);
        }

        private static void HandleCreateWndEvent(IntPtr wParam, IntPtr lParam)
        {
        }

        private static void HandleDestroyWndEvent(IntPtr wParam, IntPtr lParam)
        {
            m_hwnd = IntPtr.Zero;
            // Reads the checkbox's check state on each destroy notification the hook sees; a
            // result of 1 means ticked.
            m_bChecked = (1 == (int)SendMessage(m_hwndBtn, BM_GETCHECK, IntPtr.Zero, IntPtr.Zero));
        }

        private static void HandleActivateEvent(IntPtr wParam, IntPtr lParam)
        {
            // For HCBT_ACTIVATE, wParam is the window being activated, here the message box
            // dialog; the _activated flag keeps later activations, such as regaining focus, from
            // adding a second checkbox.
            m_hwnd = wParam;
            if (!_activated)
            {
                addCheckBox();
                _activated = true;
            }
        }

        private static void addCheckBox()
        {
            IntPtr idFont;
            IntPtr idStatic;

            // Takes the font from dialog item 0xffff when it exists, otherwise from the dialog
            // itself, so the checkbox is drawn in that font.
            idStatic = GetDlgItem(m_hwnd, 0xffff);
            if (idStatic != IntPtr.Zero)
                idFont = SendMessage(idStatic, WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
            else
                idFont = SendMessage(m_hwnd, WM_GETFONT, IntPtr.Zero, IntPtr.Zero);

            Font fnt = Font.FromHfont(idFont);
            bool bXP = false;
            Version ver = Environment.OSVersion.Version;
            // bXP is set for a major version below 5 or exactly 5.0, which the branch below treats
            // as Windows 2000 or older.
            if (ver.Major < 5 || (ver.Major == 5 && ver.Minor == 0))
                bXP = true;

            int xBase = 0;
            RECT rc = new RECT();
            GetClientRect(m_hwnd, rc);
            // The client height becomes the checkbox's top, placing it where the original dialog
            // content ended, inside the area the window is enlarged into.
            int yBase = rc.bottom - rc.top;

            GetWindowRect(m_hwnd, rc);
            Graphics g = Graphics.FromHwnd(m_hwnd);
            SizeF size = g.MeasureString(m_strCheck, fnt);
            int width = rc.right - rc.left;
            // The window is widened when the label, measured in the dialog font, plus 20 pixels is
            // wider than the current window.
            if (width < size.Width + 20)
                width = (int)(size.Width + 20);
            if (bXP) // Windows 2000 or older
            {
                // Aligns the checkbox's left edge with dialog item 0x14 by converting that item's
                // screen position to client coordinates; without that item, the font height is
                // used as the left margin.
                IntPtr hwndOK = GetDlgItem(m_hwnd, 0x00000014);
                if (hwndOK != IntPtr.Zero)
                {
                    RECT rcBtn = new RECT();
                    GetWindowRect(hwndOK, rcBtn);
                    POINT pt = new POINT();
                    pt.x = rcBtn.left;
                    pt.y = rcBtn.top;
                    ScreenToClient(m_hwnd, pt);
                    xBase = pt.x;
                }
                else
                {
                    xBase = (int)fnt.GetHeight();
                }
                MoveWindow(m_hwnd, rc.left, rc.top, width, rc.bottom - rc.top + (int)fnt.GetHeight() * 2, true);
                m_hwndBtn = CreateWindowEx(0, "button", m_strCheck,
                    WS_TABSTOP | WS_VISIBLE | WS_CHILD | BS_AUTOCHECKBOX,
                    xBase, yBase, rc.right - rc.left - xBase, (int)fnt.GetHeight(),
                    m_hwnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
            else // newer Windows versions
            {
                // Example with a font height of 13 and a client height of 100: yBase is 100 +
                // (int)19.5 = 119, xBase is 10, and the window grows by 13 * 3 = 39 pixels. The
                // checkbox width uses rc, read before MoveWindow, minus xBase.
                yBase += (int)(1.5 * fnt.GetHeight());
                xBase = 10;
                GetWindowRect(m_hwnd, rc);
                MoveWindow(m_hwnd, rc.left, rc.top, width, rc.bottom - rc.top + (int)fnt.GetHeight() * 3, true);
                m_hwndBtn = CreateWindowEx(0, "button", m_strCheck,
                    WS_TABSTOP | WS_VISIBLE | WS_CHILD | BS_AUTOCHECKBOX,
                    xBase, yBase, rc.right - rc.left - xBase, (int)fnt.GetHeight(),
                    m_hwnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
            // The initial tick is sent only when set, since a new BS_AUTOCHECKBOX starts
            // unchecked; WM_SETFONT with lParam 1 applies the dialog font and redraws the control.
            if (m_bChecked)
                SendMessage(m_hwndBtn, BM_SETCHECK, new IntPtr(BST_CHECKED), IntPtr.Zero);
            SendMessage(m_hwndBtn, WM_SETFONT, idFont, new IntPtr(1));
        }
        /// <summary>
        /// Reset by Show before each dialog and set by the first activation.
        /// </summary>
        private static bool _activated;
    }
}
