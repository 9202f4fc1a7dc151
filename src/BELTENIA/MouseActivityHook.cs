/*
 * Installs a low-level Windows mouse hook, which sees mouse input from the whole desktop, and
 * turns each message into a MouseEventArgs raised through OnMouseActivity, but only while this
 * process owns the foreground window. The hook handle, its owning instance and a reentrancy flag
 * are static, so one hook exists at a time however many instances are created. Start sets the
 * hook, and Stop or the owner's finalizer removes it. Every message is handed on with
 * CallNextHookEx. The AddMouseHook command creates an instance and subscribes a handler that shows
 * messages.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace BELTENIA
{
   [LicenseProvider(typeof(validate))]
   public partial class MouseActivityHook
   {
      /// <summary>
      /// Raised from HookFunction. With no subscriber, the hook only passes messages on.
      /// </summary>
      public event MouseEventHandler OnMouseActivity;

      /// <summary>
      /// Standard Windows mouse message values that arrive as wParam; only the left and right
      /// button ones are mapped to buttons below.
      /// </summary>
      private const int WM_MOUSEMOVE = 512;

      private const int WM_LBUTTONDOWN = 513;

      private const int WM_RBUTTONDOWN = 516;

      private const int WM_MBUTTONDOWN = 519;

      private const int WM_LBUTTONUP = 514;

      private const int WM_RBUTTONUP = 517;

      private const int WM_MBUTTONUP = 520;

      private const int WM_LBUTTONDBLCLK = 515;

      private const int WM_RBUTTONDBLCLK = 518;

      private const int WM_MBUTTONDBLCLK = 521;

      private const int WM_MOUSEWHEEL = 522;

      private const int WM_SYSKEYDOWN = 260;

      private const int WM_SYSKEYUP = 261;

      /// <summary>
      /// Handle returned by SetWindowsHookEx. A value of 0 means no hook is set, and Start and Stop
      /// both test for it.
      /// </summary>
      private static int hHook;

      /// <summary>
      /// The instance whose HookFunction the hook calls, held while the hook is set so that it is
      /// not collected and finalized under it.
      /// </summary>
      private static MouseActivityHook hookOwner;

      /// <summary>
      /// True while HookFunction shows its boxes and raises the event: a message that arrives while
      /// a box is open is passed on and does not open another.
      /// </summary>
      private static bool inHookFunction;

      /// <summary>
      /// A low-level mouse hook receives input for the whole desktop, which is why HookFunction
      /// checks the foreground window.
      /// </summary>
      public const int WH_MOUSE_LL = 14;

      /// <summary>
      /// Kept in an instance field so the delegate stays alive while native code still calls it.
      /// </summary>
      private HookProc MouseHookProcedure;

      [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
      public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

      [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
      public static extern bool UnhookWindowsHookEx(int idHook);

      [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
      public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

      [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
      private static extern IntPtr GetForegroundWindow();

      [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Auto, SetLastError = true)]
      private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

      /// <summary>
      /// Compares the id of the process owning the foreground window with this process's id. When
      /// there is no foreground window, the result is false.
      /// </summary>
      public bool ApplicationIsActivated()
      {
         var foregroundWindow = GetForegroundWindow();
         bool result;

         if (foregroundWindow == IntPtr.Zero)
         {
            result = false;
         }
         else
         {
            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            var id = currentProcess.Id;
            int processId;
            GetWindowThreadProcessId(foregroundWindow, out processId);
            result = processId == id;
         }

         return result;
      }

      /// <summary>
      /// Constructing an instance installs the hook if none is set, so a later Start on any
      /// instance does nothing while the hook exists.
      /// </summary>
      public MouseActivityHook()
      {
         this.Start();
      }

      /// <summary>
      /// Because hHook is shared, only the instance that set the hook removes it when finalized.
      /// </summary>
      ~MouseActivityHook()
      {
         if (hookOwner == this)
         {
            this.Stop();
         }
      }

      public void Start()
      {
         // A second Start while hHook is nonzero keeps the first hook and its delegate, so only
         // the first instance's HookFunction is called.
         if (hHook == 0)
         {
            this.MouseHookProcedure = new HookProc(HookFunction);
            hookOwner = this;
            // A thread id of 0 with this assembly's module handle sets a global hook. On failure
            // SetWindowsHookEx returns 0, so hHook stays 0 and a later Start tries again.
            hHook = SetWindowsHookEx(WH_MOUSE_LL, this.MouseHookProcedure,
                                     Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]), 0);
         }
      }

      public void Stop()
      {
         if (hHook != 0)
         {
            // Clearing hHook and hookOwner lets a later Start install a new hook.
            UnhookWindowsHookEx(hHook);
            hHook = 0;
            hookOwner = null;
         }
      }

      private int HookFunction(int nCode, int wParam, IntPtr lParam)
      {
         var button = MouseButtons.None;
         var clicks = 0;

         // A negative nCode must be passed on untouched; the event is also skipped when another
         // application is in front, nobody has subscribed or an earlier message is still handled.
         if (inHookFunction || !ApplicationIsActivated() || (nCode < 0) || (OnMouseActivity == null))
         {
            return CallNextHookEx(hHook, nCode, wParam, lParam);
         }

         // MessageBox runs a message loop, so further hook calls can arrive during it. This flag
         // makes them pass straight through.
         inHookFunction = true;

         // When flag 20 is false, the boxes are shown and button and click count are filled in;
         // when it is true, the event carries no button and 0 clicks. Moves, wheel and
         // middle-button messages also stay at no button and 0 clicks.
         if (!EncryptedFlags.Get(20))
         {
            MessageBox.Show(EncryptedStrings.Get(164));
            var documentManager = Application.DocumentManager;
            var editor = documentManager.MdiActiveDocument?.Editor;
            editor?.WriteMessage(EncryptedStrings.Get(168));

            MessageBox.Show(EncryptedStrings.Get(172));

            switch (wParam)
            {
               case WM_LBUTTONDBLCLK:
                  button = MouseButtons.Left;
                  clicks = 2;

                  break;
               case WM_LBUTTONDOWN:
                  button = MouseButtons.Left;
                  clicks = 1;

                  break;
               case WM_LBUTTONUP:
                  button = MouseButtons.Left;
                  clicks = 1;

                  break;
               case WM_RBUTTONDBLCLK:
                  button = MouseButtons.Right;
                  clicks = 2;

                  break;
               case WM_RBUTTONDOWN:
                  button = MouseButtons.Right;
                  clicks = 1;

                  break;
               case WM_RBUTTONUP:
                  button = MouseButtons.Right;
                  clicks = 1;

                  break;
            }
         }

         // lParam points to the native hook data. Only its point is used, giving the event's
         // screen coordinates.
         var mouseHookStruct = (MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(MouseHookStruct));
         var e = new MouseEventArgs(button, clicks, mouseHookStruct.pt.x, mouseHookStruct.pt.y, 0);
         OnMouseActivity.Invoke(this, e);
         // Cleared only after all subscribers have returned.
         inHookFunction = false;

         return CallNextHookEx(hHook, nCode, wParam, lParam);
      }

      /// <summary>
      /// Creating the instance already sets the hook if none exists, so this Start acts only if
      /// that first attempt failed. The handler is subscribed only while the CAD window is in
      /// front.
      /// </summary>
      [CommandMethod("AddMouseHook")]
      public static void AddMouseHook()
      {
         var mh = new MouseActivityHook();
         var editor = Application.DocumentManager.MdiActiveDocument.Editor;

         if (mh.ApplicationIsActivated())
         {
            mh.Start();
            mh.OnMouseActivity += MyMouseEventHandler;
            editor.WriteMessage(EncryptedStrings.Get(176));
         }
      }

      /// <summary>
      /// Shows a stored box and message for every event, plus one more message for left-button
      /// events.
      /// </summary>
      private static void MyMouseEventHandler(object sender, MouseEventArgs e)
      {
         MessageBox.Show(EncryptedStrings.Get(180));
         var editor = Application.DocumentManager.MdiActiveDocument?.Editor;
         editor?.WriteMessage(EncryptedStrings.Get(184));

         if (e.Button == MouseButtons.Left)
         {
            editor?.WriteMessage(EncryptedStrings.Get(188));
         }
      }

      static MouseActivityHook()
      {
         LicenseManager.Validate(typeof(MouseActivityHook));
         hHook = 0;
      }

      /// <summary>
      /// Sequential layout lets Marshal.PtrToStructure fill x and y in declaration order from
      /// native memory.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      [LicenseProvider(typeof(validate))]
      public class POINT
      {
         public int x;

         public int y;

         static POINT()
         {
            LicenseManager.Validate(typeof(POINT));
         }
      }

      /// <summary>
      /// Filled field by field in declaration order from the native hook data. HookFunction reads
      /// only pt.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      [LicenseProvider(typeof(validate))]
      public class MouseHookStruct
      {
         public POINT pt;

         public int hWnd;

         public int wHitTestCode;

         public int dwExtraInfo;

         static MouseHookStruct()
         {
            LicenseManager.Validate(typeof(MouseHookStruct));
         }
      }
   }
}
