using System;
using System.Runtime.InteropServices;
using BELTENIA;
using System.Windows.Forms;
using System.Diagnostics;
namespace BELTENIA
{
    /// <summary>
    /// A global low-level mouse hook that turns two quick left presses, with no movement between
    /// them, into one event.
    /// </summary>
    public class MouseHook
    {


        
        /// <summary>
        /// 声明鼠标钩子事件类型
        /// </summary>
        public event MouseEventHandler OnMouseDbClick_TZWZ;
        /// <summary>
        /// Static, so all MouseHook instances share the same click timing.
        /// </summary>
        public static DateTime PreClickTime;
        public static int ClickCount=0;
        public Int32 hMouseHook;  //鼠标钩子句柄 
        public MouseWin32Api.DelMouseHookProc MouseHookDelegate;

        public MouseHook()
        {
        }

        /// <summary>
        /// 安装鼠标钩子
        /// </summary>
        public void SetMouseHook()
        {
            // The delegate is kept in a field. If it were only a local, the GC could collect it
            // while Windows still calls it.
            MouseHookDelegate = new MouseWin32Api.DelMouseHookProc(MouseHookProc); //generate a delegate  for MouseHookProc
            //安装鼠标钩子
            Process process = Process.GetCurrentProcess();
            ProcessModule pModule = process.MainModule;
            IntPtr instance = MouseWin32Api.GetModuleHandle(pModule.ModuleName);
            // Thread id 0 with WH_MOUSE_LL makes the hook global. It returns 0 if installation
            // fails.
            hMouseHook = MouseWin32Api.SetWindowsHookEx(MouseWin32Api.WH_MOUSE_LL, MouseHookDelegate, instance, 0);
        }
        /// <summary>
        /// 卸载鼠标钩子
        /// </summary>
        public void UnMouseHook()
        {
            MouseWin32Api.UnhookWindowsHookEx(hMouseHook);
        }

        /// <summary>
        /// 鼠标钩子处理程序，用来处理触发事件
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            //如果程序设置了鼠标钩子事件的话,则触发该事件
            if (nCode >= 0 && OnMouseDbClick_TZWZ != null)
            {
                //检测【左键双击时间】
                MouseWin32Api.MouseHookStruct MyMouseHookStruct = (MouseWin32Api.MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(MouseWin32Api.MouseHookStruct));
                MouseButtons msb = MouseButtons.None;
                // For a low-level hook, wParam carries the mouse message id.
                switch (wParam)
                {
                    case MouseWin32Api.WM_LBUTTONDOWN:
                        msb = MouseButtons.Left;
                        break;
                    case MouseWin32Api.WM_RBUTTONDOWN:
                        msb = MouseButtons.Right;
                        break;
                    case MouseWin32Api.WM_MOUSEMOVE:
                        // Any movement resets the count, so moving between the two presses cancels
                        // the double click.
                        ClickCount = 0;
                        break;
                }
                #region --检测左键双击--
                if (msb == MouseButtons.Left)
                {
                    // With a 500 ms interval, presses at 0 and 300 ms reach count 2 and raise the
                    // event. Presses at 0 and 600 ms restart the count at 1.
                    TimeSpan TimeOffset = DateTime.Now - PreClickTime;
                    PreClickTime = DateTime.Now;
                    if (TimeOffset.TotalMilliseconds <= MouseWin32Api.GetDoubleClickTime())
                    {
                        ClickCount++;
                    }
                    else {ClickCount = 1;}
                    if (ClickCount == 2)
                    {
                        MouseEventArgs me = new MouseEventArgs(msb, ClickCount, MyMouseHookStruct.pt.x, MyMouseHookStruct.pt.y, 0);
                        // Reset after the second press so a third press starts a new pair.
                        ClickCount = 0;
                        // The pair is consumed even when ShuRuFa_TianZheng is not 1 and no event
                        // is raised.
                        if (Comm.ShuRuFa_TianZheng == 1)
                        {
                            OnMouseDbClick_TZWZ(this, me);
                        }
                    }               
                }
                #endregion
            }
            //最后调用CallNextHookEx来调用Windows消息处理机制中的下一个钩子过程
            return MouseWin32Api.CallNextHookEx(hMouseHook, nCode, wParam, lParam);
        }
    }
}
