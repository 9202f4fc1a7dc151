using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BELTENIA
{
    /// <summary>
    /// A global low-level keyboard hook that raises OnKeyDownEvent with the key of each key-down.
    /// </summary>
    public class KeyboardHook
    {
        public const Int32 WH_KEYBOARD_LL = 13;
        public const int WM_KEYDOWN = 256;
        public const int WM_SYSKEYDOWN = 260;

        public event KeyEventHandler OnKeyDownEvent;
        public Int32 hKeyboardHook;
        /// <summary>Kept in a field so that the GC does not collect it while Windows calls it.</summary>
        public MouseWin32Api.DelMouseHookProc KeyboardHookDelegate;

        public void SetKeyboardHook()
        {
            KeyboardHookDelegate = new MouseWin32Api.DelMouseHookProc(KeyboardHookProc);
            IntPtr instance = MouseWin32Api.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
            hKeyboardHook = MouseWin32Api.SetWindowsHookEx(WH_KEYBOARD_LL, KeyboardHookDelegate, instance, 0);
        }

        public void UnKeyboardHook()
        {
            MouseWin32Api.UnhookWindowsHookEx(hKeyboardHook);
        }

        /// <summary>lParam points at a KBDLLHOOKSTRUCT, whose first field is the virtual-key code.</summary>
        public int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            if (nCode >= 0 && OnKeyDownEvent != null && (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN))
            {
                OnKeyDownEvent(this, new KeyEventArgs((Keys)Marshal.ReadInt32(lParam)));
            }
            return MouseWin32Api.CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
        }
    }
}
