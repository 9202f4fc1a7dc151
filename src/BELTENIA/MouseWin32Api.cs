using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace BELTENIA
{
    /// <summary>
    /// Windows API 函数声明及相关结构体定义
    /// </summary>
    public  class MouseWin32Api
    {



        /** 声明鼠标钩子类型 **/
        public const Int32 WH_MOUSE_LL = 14;

        /// <summary>
        /// Standard Windows message ids: 512 = 0x200 is WM_MOUSEMOVE, 513 = 0x201 and 516 = 0x204
        /// are the left and right button-down messages.
        /// </summary>
        public const int WM_MOUSEMOVE = 512;//定义鼠标的移动
        public const int WM_LBUTTONDOWN = 513;//定义鼠标的左键单击
        public const int WM_RBUTTONDOWN = 516;//定义鼠标的右键单击


        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(Int32 idHook, DelMouseHookProc lpfn, IntPtr hInstance, Int32 threadId);
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(Int32 idHook);
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(Int32 idHook, Int32 nCode, Int32 wParam, IntPtr lParam);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetModuleHandle(String lpModuleName);
        /// <summary>
        /// Returns the system double-click interval in milliseconds. It is the longest gap allowed
        /// between two left presses.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDoubleClickTime();


        //声明鼠标钩子程值类型
        public delegate int DelMouseHookProc(int nCode, Int32 wParam, IntPtr lParam);

        /// <summary>
        /// //鼠标钩子结构
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MouseHookStruct
        {
            /// <summary>
            /// Only pt is read. It is the first field, so Sequential layout places it at the start
            /// of the data passed in lParam.
            /// </summary>
            public PointStruct pt;
            public int hwnd;
            public int wHitTestCode;
            public int dwExtraInfo;
        }
        /// <summary>
        /// 坐标点结构
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class PointStruct
        {
            /// <summary>
            /// Screen coordinates in pixels.
            /// </summary>
            public int x;
            public int y;
        }
    }
}
