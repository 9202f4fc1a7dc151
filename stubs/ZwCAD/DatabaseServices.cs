// Stand-in for the CAD host's database API (see Runtime.cs): an in-memory drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.GraphicsInterface;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    /// <summary>
    /// Keeps a drawing in memory: a Database builds its layer, text-style and block tables, each
    /// with one first record, and every id points straight at its object, so a Transaction's
    /// GetObject returns that very object with its write flag set.
    /// </summary>
    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public enum AttachmentPoint { BottomLeft = 1, BottomCenter, BottomRight, BaseLeft, BaseCenter, BaseRight }

    /// <summary>Names one object of a database; the null id names none.</summary>
    public struct ObjectId
    {
        private static long next;
        internal ObjectId(DBObject target) { Target = target; Handle = ++next; }
        internal DBObject Target { get; }
        public long Handle { get; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Target == null;
        public override string ToString() => "(" + Handle + ")";
    }

    public class DBObject : Drawable, IDisposable
    {
        public ObjectId ObjectId { get; internal set; }
        public bool IsWriteEnabled { get; internal set; }
        public void UpgradeOpen() { IsWriteEnabled = true; }
        public void DowngradeOpen() { IsWriteEnabled = false; }
        /// <summary>Nothing to free: the objects live in memory only.</summary>
        public void Dispose() { }
    }

    public class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
    }

    public class DBText : Entity
    {
        public string TextString { get; set; } = "";
        public double Height { get; set; }
        public double Oblique { get; set; }
        public double Rotation { get; set; }
        public AttachmentPoint Justify { get; set; } = AttachmentPoint.BaseLeft;
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public ObjectId TextStyleId { get; set; }
        public double WidthFactor { get; set; } = 1;
    }

    public class Dimension : Entity
    {
        public double Measurement { get; set; }
        /// <summary>The override text; empty shows the measurement.</summary>
        public string DimensionText { get; set; } = "";
    }

    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class LayerTableRecord : SymbolTableRecord { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; }
        public string BigFontFileName { get; set; }
    }

    /// <summary>A block: model space holds the drawing's entities.</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        private readonly List<ObjectId> entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            entity.ObjectId = new ObjectId(entity);
            entities.Add(entity.ObjectId);
            return entity.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator() => entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Records by name, ignoring case as the host does.</summary>
    public class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) => records.ContainsKey(name);

        public ObjectId this[string name] => records.TryGetValue(name, out var id) ? id : throw new Runtime.Exception("eKeyNotFound: " + name);

        public ObjectId Add(SymbolTableRecord record)
        {
            if (string.IsNullOrEmpty(record.Name) || Has(record.Name)) throw new Runtime.Exception("eInvalidInput: " + record.Name);
            record.ObjectId = new ObjectId(record);
            records.Add(record.Name, record.ObjectId);
            return record.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator() => records.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : SymbolTable { }

    public class TextStyleTable : SymbolTable { }

    public class BlockTable : SymbolTable { }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject dbObject) { DBObject = dbObject; }
        public DBObject DBObject { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public class WblockNoticeEventArgs : EventArgs { }

    public delegate void WblockNoticeEventHandler(object sender, WblockNoticeEventArgs e);

    /// <summary>A drawing with the standard tables, layer 0, text style Standard and model space.</summary>
    public class Database
    {
        public Database()
        {
            LayerTableId = Table(new LayerTable(), new LayerTableRecord { Name = "0" });
            TextStyleTableId = Table(new TextStyleTable(), new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            BlockTableId = Table(new BlockTable(), new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        private static ObjectId Table(SymbolTable table, SymbolTableRecord first)
        {
            table.Add(first);
            return table.ObjectId = new ObjectId(table);
        }

        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId BlockTableId { get; }
        public TransactionManager TransactionManager { get; } = new TransactionManager();

        /// <summary>
        /// Nothing here raises these three events, unlike the host's database, which raises them as
        /// objects are opened, changed or written out.
        /// </summary>
        public event ObjectEventHandler ObjectOpenedForModify;
        public event ObjectEventHandler ObjectModified;
        public event WblockNoticeEventHandler WblockNotice;
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    /// <summary>Opens objects by id. Objects change in place, so Commit only ends the transaction.</summary>
    public class Transaction : IDisposable
    {
        public bool IsCommitted { get; private set; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.IsNull) throw new Runtime.Exception("eNullObjectId");
            id.Target.IsWriteEnabled = mode == OpenMode.ForWrite;
            return id.Target;
        }

        /// <summary>
        /// Does nothing here, unlike the host API, where the new object joins the transaction and
        /// is kept or undone with it.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }

        public void Commit() { IsCommitted = true; }

        /// <summary>
        /// Disposing without Commit keeps every change here, unlike the host API, where an
        /// uncommitted transaction is aborted and its changes undone.
        /// </summary>
        public void Dispose() { }
    }
}
