using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using System.Windows.Forms;
namespace BELTENIA
{
    /// <summary>
    /// Binds CAD events and system hooks to input-language switching, and holds the plug-in's
    /// commands.
    /// </summary>
    public static class CADCommand
    {
        /// <summary>
        /// 绑定输入法事件
        /// </summary>
        public static void BindShuRuFa()
        {
            DocumentCollection dm = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager;
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor; 

            // Collection events are bound once. The command events below are bound only on the
            // document active at call time.
            dm.DocumentLockModeChanged += new DocumentLockModeChangedEventHandler(EventHandlerFun.dm_DocumentLockModeChanged_ChangeInputLanguage);         //解决多个文档不同锁定模式下输入法问题 

            dm.DocumentActivated += new DocumentCollectionEventHandler(EventHandlerFun.dm_DocumentCollection_SetEnglishLanguage);                           //新的文档事件 输入法设置为英文

            doc.CommandEnded += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);                                              //一个命令结束后，输入法设置为英文
            doc.CommandCancelled += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);                                          //命令取消时，输入法设置为英文
            doc.CommandFailed += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);                                             //命令执行失败时，输入法设置为英文
            ZwSoft.ZwCAD.ApplicationServices.Application.BeginQuit += new EventHandler(EventHandlerFun.ZcadApp_BeginQuit_Clean);                                                  //关闭文档事件 清理临时文件夹
        }
        /// <summary>
        /// 绑定全局键盘钩子 退出命令时，调用输入法设置为英文功能
        /// </summary>
        public static void BindKeyboardHook_Esc_SetEnglishLanguage_Event()
        {
            // The instance is kept in Comm so its hook delegate stays reachable.
            Comm.Keyboardhook = new KeyboardHook();                                                                     //实例化键盘钩子
            Comm.Keyboardhook.SetKeyboardHook();                                                                        //绑定全局键盘钩子
            Comm.Keyboardhook.OnKeyDownEvent += new KeyEventHandler(EventHandlerFun.KeyboardHook_Esc_SetEnglishLanguage);                //退出命令时，调用输入法设置为英文功能
        }
        
        public static void BindMouseHook_DbClick_TZWZ()
        {
            Comm.Mousehook = new MouseHook();                                                                     //实例化鼠标钩子
            Comm.Mousehook.SetMouseHook();                                                                        //绑定全局鼠标钩子
            Comm.Mousehook.OnMouseDbClick_TZWZ += new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_TZWZ);                             //绑定左键双击事件
        }
        public static void UnBindMouseHook_DbClick_TZWZ()
        {
            if (Comm.Mousehook == null)
                Comm.Mousehook = new MouseHook();                                                                 //实例化鼠标钩子
            Comm.Mousehook.UnMouseHook();                                                                        //卸载全局鼠标钩子
            // Removing through a new delegate works because delegates with the same target and
            // method compare equal.
            Comm.Mousehook.OnMouseDbClick_TZWZ -= new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_TZWZ);                             //解除左键双击事件
        }

        public static void BindBeginDoubleClick_DoSomething()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            
            ZwSoft.ZwCAD.ApplicationServices.Application.BeginDoubleClick += new BeginDoubleClickEventHandler(EventHandlerFun.ZcadApp_BeginDoubleClick_DoSomething);
            ed.WriteMessage(" ** 命令已ON（BeginDoubleClick）**");
        }
        public static void BindOpenedForModify_DoSomething()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;

            // Both the opened-for-modify and the modified notifications go to the same handler.
            db.ObjectOpenedForModify += new ObjectEventHandler(EventHandlerFun.object_OpenedForModify);
            db.ObjectModified += new ObjectEventHandler(EventHandlerFun.object_OpenedForModify);
            db.WblockNotice += new WblockNoticeEventHandler(EventHandlerFun.object_WblockNotice);
            ed.WriteMessage(" ** 命令已ON（ObjectOpenedForModify）**");
        }
        /// <summary>
        /// 输入法检测器
        /// </summary>
        [CommandMethod("MH_Tc")]
        public static void MH_Tc()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            ed.WriteMessage("\n按【Esc】键该文档将自动恢复到英文输入！");                                    //操作提示
        }
        [CommandMethod("SheZhi_Tc")]
        public static void SheZhiShuRuFa()
        {
            // ShowDialog is modal, so the command waits until the settings window closes.
            ShuRuFaSheZhi dialog = new ShuRuFaSheZhi();
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.ShowDialog();
            dialog.Dispose();
        }
        [CommandMethod("WenZi_Tc")]
        public static void WenZi_Tc()
        {
            // Chinese input is switched on before the dialog opens so typing starts in Chinese.
            // English is restored at the end.
            Ext.SetChineseLanguage();
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            Point3d Jz;
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {

            WenZi dialog = new WenZi();
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.Text = "文字录入";
            Comm.wzkWenZi_State = false;
            dialog.ShowDialog();
            dialog.Dispose();
            // A point is asked for and text is placed only when the dialog left wzkWenZi_State
            // true.
            if (Comm.wzkWenZi_State)
            {
                PromptPointOptions promptOpt = new PromptPointOptions("请输入文字左下角坐标点：");
                PromptPointResult OptResult = doc.Editor.GetPoint(promptOpt);
                if (OptResult.Status == PromptStatus.Cancel) { Comm.wzkWenZi_State = false; Ext.SetEnglishLanguage(); return; }
                            Jz = OptResult.Value;
                // Fixed values: layer "文字", height 300, width factor 0.7, no oblique or rotation,
                // and the style named by eTextStyleName.Standard.
                db.AddDBText(Comm.wzkWenZi_InPutText, "文字", 300, AttachmentPoint.BottomLeft, 0, 0,
                                                                   Jz, eTextStyleName.Standard.ToString(), 0.7);
            }
            tran.Commit();
                }
            // Reset here so a later run starts from false.
            Comm.wzkWenZi_State = false;
            ed.WriteMessage("OK");
            Ext.SetEnglishLanguage();
        }
    }
}
