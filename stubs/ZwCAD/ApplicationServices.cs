// Stand-in for the CAD host's application and editor API (see Runtime.cs). Members marked "host
// side" are not the plug-in's: the host example calls them to do what the host program would.
using System;
using System.Globalization;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static event EventHandler BeginQuit;
        public static event BeginDoubleClickEventHandler BeginDoubleClick;

        /// <summary>Host side: the program is closing.</summary>
        public static void Quit() => BeginQuit?.Invoke(null, EventArgs.Empty);
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; private set; }

        public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;
        public event DocumentCollectionEventHandler DocumentActivated;

        /// <summary>Host side: opens a new drawing and activates it.</summary>
        public Document Add()
        {
            MdiActiveDocument = new Document();
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(MdiActiveDocument));
            return MdiActiveDocument;
        }

        /// <summary>Host side: a command locks the active drawing; false when a handler vetoed it.</summary>
        public bool LockForCommand(string globalCommandName)
        {
            var e = new DocumentLockModeChangedEventArgs(MdiActiveDocument, globalCommandName);
            DocumentLockModeChanged?.Invoke(this, e);
            return !e.Vetoed;
        }
    }

    public class Document
    {
        public Editor Editor { get; } = new Editor();
        public Database Database { get; } = new Database();

        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;

        /// <summary>Host side: a command ended (null), was cancelled (false) or failed (true).</summary>
        public void EndCommand(string globalCommandName, bool? failed)
        {
            var handler = failed == null ? CommandEnded : failed.Value ? CommandFailed : CommandCancelled;
            handler?.Invoke(this, new CommandEventArgs(globalCommandName));
        }
    }

    public class DocumentLockModeChangedEventArgs : EventArgs
    {
        public DocumentLockModeChangedEventArgs(Document document, string globalCommandName)
        {
            Document = document;
            GlobalCommandName = globalCommandName;
        }

        public Document Document { get; }
        public string GlobalCommandName { get; }
        public bool Vetoed { get; private set; }

        /// <summary>Refuses the lock, which cancels the command.</summary>
        public void Veto() { Vetoed = true; }
    }

    public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string globalCommandName) { GlobalCommandName = globalCommandName; }
        public string GlobalCommandName { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class BeginDoubleClickEventArgs : EventArgs
    {
        public BeginDoubleClickEventArgs(Point3d location) { Location = location; }
        public Point3d Location { get; }
    }

    public delegate void BeginDoubleClickEventHandler(object sender, BeginDoubleClickEventArgs e);
}

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { None = 5000, OK = 5100, Error = -5001, Cancel = -5002 }

    public class SelectionSet : IDisposable
    {
        private readonly ObjectId[] ids;

        private SelectionSet(ObjectId[] ids) { this.ids = ids; }

        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet((ObjectId[])ids.Clone());

        public int Count => ids.Length;

        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();

        public void Dispose() { }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptPointResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public Point3d Value { get; }
    }

    /// <summary>The command line: messages go to standard output, answers come from ReadLine.</summary>
    public class Editor
    {
        private SelectionSet implied;

        /// <summary>Host side: the next typed line, null at the end of input; "ESC" cancels a prompt.</summary>
        public Func<string> ReadLine = () => null;

        public void WriteMessage(string message) => Console.Write(message);

        /// <summary>The objects picked before the command, if any.</summary>
        public PromptSelectionResult SelectImplied() =>
            implied != null && implied.Count > 0
                ? new PromptSelectionResult(PromptStatus.OK, implied)
                : new PromptSelectionResult(PromptStatus.Error, null);

        public void SetImpliedSelection(SelectionSet selectionSet) { implied = selectionSet; }

        /// <summary>Reads "x,y" or "x,y,z"; asks again after anything else but "ESC" or the end of input.</summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            while (true)
            {
                WriteMessage("\n" + options.Message);
                var line = ReadLine();
                if (line == null || line.Trim().ToUpperInvariant() == "ESC") return new PromptPointResult(PromptStatus.Cancel, default(Point3d));
                var parts = line.Split(',');
                var xyz = new double[3];
                var ok = parts.Length == 2 || parts.Length == 3;
                for (var i = 0; ok && i < parts.Length; i++)
                    ok = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]);
                if (ok) return new PromptPointResult(PromptStatus.OK, new Point3d(xyz[0], xyz[1], xyz[2]));
                WriteMessage("\n点无效。");
            }
        }
    }
}
