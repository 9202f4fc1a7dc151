using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;

namespace BELTENIA
{
    /// <summary>
    /// Database helpers. Each one opens and commits its own transaction.
    /// </summary>
    public static class ExtDatabase
    {
      
        /// <summary>
        /// 添加图层（如果已经存在，则返回其ID）
        /// </summary>
        /// <param name="db"></param>
        /// <param name="layerName">图层名</param>
        /// <returns></returns>
        public static ObjectId AddLayer(this Database db, string layerName)
        {
            ObjectId res = ObjectId.Null;
            // The layer table is opened for write even when the layer already exists.
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable layerTable = trans.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                // An existing layer is returned as it is; none of its properties are touched.
                if (!layerTable.Has(layerName))
                {
                    LayerTableRecord layer = new LayerTableRecord();
                    layer.Name = layerName;
                    res = layerTable.Add(layer);
                    trans.AddNewlyCreatedDBObject(layer, true);
                }
                else
                {
                    res = layerTable[layerName];
                }
                trans.Commit();
            }
            return res;
        }
        /// <summary>
        /// 添加单行文字
        /// </summary>
        /// <param name="db"></param>
        /// <param name="textString">文字内容</param>
        /// <param name="layerName">层名</param>
        /// <param name="height">文字高度</param>
        /// <param name="justify">对齐方式</param>
        /// <param name="oblique">倾斜角度（弧度）</param>
        /// <param name="rotation">旋转角度（弧度）</param>
        /// <param name="position">位置</param>
        /// <param name="textStyleName">文字样式名</param>
        /// <returns></returns>
        public static ObjectId AddDBText(this Database db, string textString, string layerName, double height, AttachmentPoint justify,
                                         double oblique, double rotation, Point3d position, string textStyleName, double widthFactor = 0.7)
        {
            ObjectId res = ObjectId.Null;
            ObjectId textId = ObjectId.Null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // The style is created or fetched first so its id can be assigned below.
                // AddTextStyle runs its own transaction.
                textId = AddTextStyle(db, textStyleName);                                             //设定普通文字样式
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // The text always goes into model space, whatever space is current.
                BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                DBText text = new DBText();
                text.TextString = textString;
                text.Height = height;
                text.Oblique = oblique;            //弧度
                text.Rotation = rotation;
                text.Justify = justify;
                text.Position = position;
                // Both points get the same value, so the given point stays the anchor for any
                // justification.
                text.AlignmentPoint = position;                                 //当对齐位置发生变化，也会影响到位置
                text.TextStyleId = textId;
                text.WidthFactor = widthFactor;
                //图层要先建立
                text.SetLayer(layerName);
                btr.AppendEntity(text);
                trans.AddNewlyCreatedDBObject(text, true);
                trans.Commit();
                // The ObjectId is read after Commit; it was assigned when the entity was appended.
                res = text.ObjectId;
            }
            return res;
        }
        /// <summary>
        /// 添加文字样式
        /// </summary>
        /// <param name="db"></param>
        /// <param name="textStyleName"></param>
        /// <returns></returns>
        public static ObjectId AddTextStyle(this Database db, string textStyleName)
        {
            ObjectId res = ObjectId.Null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                TextStyleTable textStyleTable = trans.GetObject(db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                TextStyleTableRecord textStyle = new TextStyleTableRecord();
                // The name and fonts are set only on a new style; an existing style keeps its
                // fonts.
                if (!textStyleTable.Has(textStyleName))
                {
                    textStyle.Name = textStyleName;
                    // Font file names are the enum member names as text.
                    textStyle.BigFontFileName = eFontName.Hztxt.ToString();
                    textStyle.FileName = eFontName.Tssdeng.ToString();
                    // The table is opened for read and upgraded only around the Add.
                    textStyleTable.UpgradeOpen();                                                                   //提升为写入
                    res = textStyleTable.Add(textStyle);
                    trans.AddNewlyCreatedDBObject(textStyle, true);
                    textStyleTable.DowngradeOpen();                                                                 //恢复为读取
                }
                else
                {
                    res = textStyleTable[textStyleName];
                    textStyle.Dispose();
                }
                trans.Commit();
            }
            return res;
        }
        /// <summary>
        /// 设置图元图层
        /// </summary>
        /// <param name="ent"></param>
        /// <param name="layerName">图层名</param>
        public static void SetLayer(this Entity ent, string layerName)
        {
            // This uses the active document, whichever database the entity belongs to.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                AddLayer(db, layerName);                                                                            //先新建层
                ent.Layer = layerName;
                trans.Commit();
            }
        }
    }
}
