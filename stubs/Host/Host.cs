// The host example: a stand-in for the CAD host program, which cannot be had here. It does the
// host's part and no more: it loads the built plug-in, calls its start class's Initialize, then
// reads typed lines as the host's command line would, and at the end of input quits.
//   a command name  raises DocumentLockModeChanged, runs the plug-in's [CommandMethod] of that name
//                   if there is one, then raises CommandEnded (CommandCancelled when the lock was
//                   vetoed, CommandFailed when the command threw)
//   NEW             opens a new drawing and activates it
//   ESC             presses Escape through the keyboard hook (and cancels a prompt or a dialog)
//   DBLCLK          double-clicks the left button through the mouse hook
//   x,y             answers a point prompt
// While a dialog is open, a typed line goes into its focused text field and presses OK; ESC cancels.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;
using Exception = System.Exception;

public static class Host
{
    private const int WH_KEYBOARD_LL = 13, WH_MOUSE_LL = 14;
    private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    /// <summary>The stand-in system delivers a message to the newest hook of that type (stubs/win32).</summary>
    [DllImport("libwin32.so")]
    private static extern int win32_send(int idHook, int wParam, IntPtr lParam);

    [STAThread]
    public static void Main(string[] args)
    {
        Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
        Run(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BELTENIA.dll"), Console.In);
    }

    public static void Run(string pluginPath, TextReader input)
    {
        var plugin = Assembly.LoadFrom(pluginPath);
        Func<string> read = () =>
        {
            var line = input.ReadLine();
            if (line != null && line.Trim().ToUpperInvariant() == "ESC") Send(WH_KEYBOARD_LL, WM_KEYDOWN, WM_KEYUP, new[] { (int)Keys.Escape, 0, 0, 0, 0, 0 });
            return line;
        };
        Application.DocumentManager.Add().Editor.ReadLine = read;
        var dialogs = new Timer { Interval = 50, Enabled = true };
        dialogs.Tick += (sender, e) => Answer(read);
        var start = (IExtensionApplication)Activator.CreateInstance(plugin.GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t)));
        Report(start.Initialize);
        var commands = plugin.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            .Where(m => m.IsDefined(typeof(CommandMethodAttribute)))
            .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName.ToUpperInvariant());
        for (var line = read(); line != null; line = read())
        {
            var command = line.Trim();
            var name = command.ToUpperInvariant();
            if (name == "" || name == "ESC") continue;
            if (name == "DBLCLK")
            {
                for (var i = 0; i < 2; i++) Send(WH_MOUSE_LL, WM_LBUTTONDOWN, WM_LBUTTONUP, new int[6]);
                continue;
            }
            if (name == "NEW")
            {
                Application.DocumentManager.Add().Editor.ReadLine = read;
                continue;
            }
            var document = Application.DocumentManager.MdiActiveDocument;
            if (!Application.DocumentManager.LockForCommand(command))
            {
                document.EndCommand(command, false);
                continue;
            }
            var failed = commands.TryGetValue(name, out var method) && !Report(() => method.Invoke(null, null));
            document.EndCommand(command, failed ? true : (bool?)null);
        }
        dialogs.Dispose();
        Report(Application.Quit);
        Report(start.Terminate);
    }

    /// <summary>Runs the plug-in's code; what it throws is printed, as the host's command line would.</summary>
    private static bool Report(Action action)
    {
        try
        {
            action();
            return true;
        }
        catch (Exception e)
        {
            for (; e != null; e = e.InnerException)
                if (!(e is TargetInvocationException)) Console.WriteLine("\n" + e.GetType().FullName + ": " + e.Message);
            return false;
        }
    }

    /// <summary>A key press or a click: the down and up messages, with the hook's structure.</summary>
    private static void Send(int hook, int down, int up, int[] data)
    {
        var structure = Marshal.AllocHGlobal(data.Length * 4);
        Marshal.Copy(data, 0, structure, data.Length);
        win32_send(hook, down, structure);
        win32_send(hook, up, structure);
        Marshal.FreeHGlobal(structure);
    }

    /// <summary>Types the next line into the open dialog's focused text field and presses OK, or cancels it on ESC.</summary>
    private static void Answer(Func<string> read)
    {
        var dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        if (dialog == null) return;
        var line = read();
        if (line == null || line.Trim().ToUpperInvariant() == "ESC")
        {
            dialog.DialogResult = DialogResult.Cancel;
            return;
        }
        if (dialog.ActiveControl is TextBoxBase field) field.Text = line;
        if (dialog.AcceptButton is Button ok) ok.PerformClick();
        else dialog.DialogResult = DialogResult.OK;
    }
}
