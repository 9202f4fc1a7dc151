/*
 * Static handlers for CAD document, command, object and hook events, most of which switch the
 * keyboard input language between Chinese and English through Ext. The lock-mode handler does most
 * of the work. It picks a language from command lists kept in Comm, opens the BiaoZhu or WenZi
 * dialog to edit a preselected dimension or text in place of the starting command, and times
 * repeated triggers of one command against the system double-click interval. The Escape handler
 * and the quit handler share that Comm state: one resets the stored click time and the other
 * removes the mouse and keyboard hooks. Several handlers run only when an EncryptedFlags entry is
 * set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace BELTENIA
{
   [LicenseProvider(typeof(validate))]
   public static class EventHandlerFun
   {
      /// <summary>
      /// Runs when a document's lock mode changes as a command starts. e.GlobalCommandName names
      /// that command, and e.Veto stops it from going ahead.
      /// </summary>
      public static void dm_DocumentLockModeChanged_ChangeInputLanguage(object sender, DocumentLockModeChangedEventArgs e)
      {
         if (EncryptedFlags.Get(24))
         {
            // num and num3 are the current time, formatted with two stored format strings and
            // parsed to integers. num is compared with the registered expiration value, and num3
            // with the range 9 to 18.
            var num = ExtString.ToInt32(DateTime.Now.ToString(EncryptedStrings.Get(192)));
            var num2 = ExtString.ToInt32(Comm.Register_ExpirationDate);
            var num3 = ExtString.ToInt32(DateTime.Now.ToString(EncryptedStrings.Get(196)));
            var register_Name = Comm.Register_Name;
            var register_Tel = Comm.Register_Tel;

            // ShuRuFa_NotUsed is 0 whenever num is below the expiration value. Otherwise it is 1
            // only when num3 is outside 9..18: num3 = 20 gives 1, and num3 = 12 gives 0.
            if (num < num2)
            {
               Comm.ShuRuFa_NotUsed = 0;
            }
            else if ((num3 < 9) || (num3 > 18))
            {
               Comm.ShuRuFa_NotUsed = 1;
            }
            else
            {
               Comm.ShuRuFa_NotUsed = 0;
            }

            var globalCommandName = e.GlobalCommandName.ToUpper();

            if (globalCommandName == EncryptedStrings.Get(200))
            {
               var mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
               var database = mdiActiveDocument.Database;
               var editor = mdiActiveDocument.Editor;
               Ext.SetChineseLanguage();
               // SelectImplied returns the pick-first set, meaning the objects selected before the
               // command started. Only an OK status leads on to editing.
               var selectionResult = editor.SelectImplied();
               var pickFirst = selectionResult.Value;

               if (selectionResult.Status == PromptStatus.OK)
               {
                  if (Comm.ShuRuFa_SystemInputBox == 0)
                  {
                     // Only the first selected object is edited, even when several are picked.
                     var objectId = pickFirst.GetObjectIds()[0];

                     using (var transaction = database.TransactionManager.StartTransaction())
                     {
                        // The object is opened for write so the dimension or text can be changed;
                        // the edits take effect only when the transaction commits.
                        var entity = transaction.GetObject(objectId, OpenMode.ForWrite) as Entity;

                        // The type-name check is a substring test, so any class whose name
                        // contains the stored string qualifies, and only while UseDefineDim is on.
                        if ((entity.GetType().Name.ToUpper().Contains(EncryptedStrings.Get(204))) && (Comm.UseDefineDim))
                        {
                           // Vetoing stops the starting command, so the dialog takes its place.
                           e.Veto();
                           Ext.SetChineseLanguage();
                           var dimension = entity as Dimension;
                           var measurement = dimension.Measurement.ToString(EncryptedStrings.Get(208));
                           var dimensionText = dimension.DimensionText;

                           // A non-empty text override seeds the dialog, which also gets
                           // SetTextRedColor. With no override, the measurement, formatted with a
                           // stored format string, seeds it instead.
                           if (dimensionText != "")
                           {
                              Comm.wzkBiaoZhu_InPutText = dimensionText;
                              var biaoZhu = new BiaoZhu();
                              biaoZhu.SetTextRedColor();
                              biaoZhu.StartPosition = FormStartPosition.CenterScreen;
                              biaoZhu.ShowDialog();
                              biaoZhu.Dispose();
                           }
                           else
                           {
                              Comm.wzkBiaoZhu_InPutText = measurement;
                              var biaoZhu = new BiaoZhu();
                              biaoZhu.StartPosition = FormStartPosition.CenterScreen;
                              biaoZhu.ShowDialog();
                              biaoZhu.Dispose();
                           }
                           // The dialog returns its text through Comm.wzkBiaoZhu_InPutText. An
                           // empty result, or one equal to the measurement, clears the override:
                           // if the measurement formats as "100", input "100" stores "" while
                           // input "100+2" stores "100+2".
                           if ((Comm.wzkBiaoZhu_InPutText != "") && (Comm.wzkBiaoZhu_InPutText != measurement))
                           {
                              dimension.DimensionText = Comm.wzkBiaoZhu_InPutText;
                           }
                           else
                           {
                              dimension.DimensionText = "";
                           }
                           Ext.SetEnglishLanguage();
                        }
                        else if (entity.GetType().Name.ToUpper() == EncryptedStrings.Get(212))
                        {
                           // A text entity whose type name equals a stored string gets the same
                           // treatment. Its text passes to the WenZi dialog and back through
                           // Comm.wzkWenZi_InPutText.
                           e.Veto();
                           Ext.SetChineseLanguage();
                           var dbtext = entity as DBText;
                           Comm.wzkWenZi_InPutText = dbtext.TextString;
                           var wenZi = new WenZi();
                           wenZi.StartPosition = FormStartPosition.CenterScreen;
                           wenZi.ShowDialog();
                           wenZi.Dispose();
                           dbtext.TextString = Comm.wzkWenZi_InPutText;
                           Ext.SetEnglishLanguage();
                        }
                        transaction.Commit();
                     }
                     // Puts the same objects back as the pick-first selection, then disposes the
                     // selection set obtained from SelectImplied.
                     editor.SetImpliedSelection(pickFirst);
                     pickFirst.Dispose();
                  }
               }
            }
            else if ((globalCommandName == EncryptedStrings.Get(216)) && (Comm.ShuRuFa_TianZheng == 1))
            {
               // Two triggers of this command closer together than 0.75 of the system double-click
               // time count as a double click; a 500 ms double-click time gives a 375 ms window.
               // The time is stored on every trigger so that the next trigger compares against it.
               if ((DateTime.Now - Comm.Comm_PARTIALREGEN_PreClickTime).TotalMilliseconds <
                   0.75 * MouseWin32Api.GetDoubleClickTime())
               {
                  Ext.SetChineseLanguage();
               }

               Comm.Comm_PARTIALREGEN_PreClickTime = DateTime.Now;
            }
            else
            {
               var commandName = "";

               // When the name contains the stored marker, it is split at ')' and ':' and the
               // second piece is taken. For example, "A)B:C" gives "B".
               if (e.GlobalCommandName.ToUpper().Trim().Contains(EncryptedStrings.Get(220)))
               {
                  var parts = e.GlobalCommandName.ToUpper().Trim().Split(new[]
                                                                         {
                                                                            ')', ':'
                                                                         });

                  commandName = parts[1].Trim().ToUpper();
               }
               else
               {
                  commandName = e.GlobalCommandName.ToUpper().Trim();
               }

               // The Chinese lists are checked before the English one, so a name found in both
               // switches to Chinese.
               if (Comm.ShuRuFa_AdditionalCommand2CN.Contains(commandName) || Comm.ShuRuFa_DefaultCommand2CN.Contains(commandName))
               {
                  // The first catch swallows any exception from the switch, while the English
                  // branch below swallows only ZwCAD exceptions.
                  try
                  {
                     Ext.SetChineseLanguage();
                  }
                  catch (System.Exception)
                  {
                  }
               }
               else if (Comm.ShuRuFa_DefaultCommand2EN.Contains(commandName))
               {
                  try
                  {
                     Ext.SetEnglishLanguage();
                  }
                  catch (ZwSoft.ZwCAD.Runtime.Exception)
                  {
                  }
               }
               // When CommandShow is nonzero, the command name is echoed between two stored
               // strings for every command except one stored name.
               if (Comm.ShuRuFa_CommandShow != 0)
               {
                  if (e.GlobalCommandName != EncryptedStrings.Get(224))
                  {
                     try
                     {
                        var editor = Application.DocumentManager.MdiActiveDocument.Editor;
                        editor.WriteMessage(EncryptedStrings.Get(228) + e.GlobalCommandName + EncryptedStrings.Get(232));
                     }
                     catch (ZwSoft.ZwCAD.Runtime.Exception)
                     {
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Switches to English on a document-collection event. ZwCAD exceptions are ignored, so the
      /// event always completes.
      /// </summary>
      public static void dm_DocumentCollection_SetEnglishLanguage(object sender, DocumentCollectionEventArgs e)
      {
         try
         {
            Ext.SetEnglishLanguage();
         }
         catch (ZwSoft.ZwCAD.Runtime.Exception)
         {
         }
      }

      /// <summary>
      /// Switches to English on a command event, ignoring ZwCAD exceptions.
      /// </summary>
      public static void doc_CommandEvent_SetEnglishLanguage(object sender, CommandEventArgs e)
      {
         try
         {
            Ext.SetEnglishLanguage();
         }
         catch (ZwSoft.ZwCAD.Runtime.Exception)
         {
         }
      }

      /// <summary>
      /// When flag 28 is set, writes the number of pick-first objects between two stored strings.
      /// </summary>
      public static void doc_ImpliedSelectionChanged_DoSomething(object sender, EventArgs e)
      {
         if (EncryptedFlags.Get(28))
         {
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var selectionResult = editor.SelectImplied();

            if (selectionResult.Status == PromptStatus.OK)
            {
               var objectIds = selectionResult.Value.GetObjectIds();

               editor.WriteMessage(EncryptedStrings.Get(240) + objectIds.Length + EncryptedStrings.Get(244));
            }
         }
      }

      /// <summary>
      /// Only writes a stored message to the active editor.
      /// </summary>
      public static void object_OpenedForModify(object sender, ObjectEventArgs e)
      {
         var editor = Application.DocumentManager.MdiActiveDocument.Editor;
         editor.WriteMessage(EncryptedStrings.Get(248));
      }

      public static void object_WblockNotice(object sender, WblockNoticeEventArgs e)
      {
         var editor = Application.DocumentManager.MdiActiveDocument.Editor;
         editor.WriteMessage(EncryptedStrings.Get(252));
      }

      /// <summary>
      /// Removes the mouse hook and then the keyboard hook as the application begins to quit. A
      /// ZwCAD exception from the first removal skips the second.
      /// </summary>
      public static void ZcadApp_BeginQuit_Clean(object sender, EventArgs e)
      {
         try
         {
            Comm.Mousehook.UnMouseHook();
            Comm.Keyboardhook.UnKeyboardHook();
         }
         catch (ZwSoft.ZwCAD.Runtime.Exception)
         {
         }
      }

      public static void ZcadApp_BeginDoubleClick_DoSomething(object sender, BeginDoubleClickEventArgs e)
      {
         var editor = Application.DocumentManager.MdiActiveDocument.Editor;
         editor.WriteMessage(EncryptedStrings.Get(256));
      }

      public static void ZcadDoc_BeginDoubleClick_DoSomething(object sender)
      {
         var editor = Application.DocumentManager.MdiActiveDocument.Editor;
         editor.WriteMessage(EncryptedStrings.Get(260));
      }

      /// <summary>
      /// Escape switches to English and moves the stored click time 500 seconds back. The next
      /// trigger of the timed command in the lock-mode handler therefore cannot count as a double
      /// click.
      /// </summary>
      public static void KeyboardHook_Esc_SetEnglishLanguage(object sender, KeyEventArgs e)
      {
         if (e.KeyData == Keys.Escape)
         {
            try
            {
               var documentManager = Application.DocumentManager;
               var mdiActiveDocument = documentManager.MdiActiveDocument;
               var database = mdiActiveDocument.Database;
               var editor = mdiActiveDocument.Editor;
               Ext.SetEnglishLanguage();
               Comm.Comm_PARTIALREGEN_PreClickTime = DateTime.Now.AddSeconds(-500.0);
            }
            catch (ZwSoft.ZwCAD.Runtime.Exception)
            {
            }
         }
      }

      /// <summary>
      /// When flag 32 is set and exactly one object is pick-first selected, switches to Chinese if
      /// that object's type name equals either of two stored strings.
      /// </summary>
      public static void MouseHook_DbClick_TZWZ(object sender, MouseEventArgs e)
      {
         if (EncryptedFlags.Get(32))
         {
            try
            {
               var mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
               var database = mdiActiveDocument.Database;
               var editor = mdiActiveDocument.Editor;
               var selectionResult = editor.SelectImplied();

               if (selectionResult.Status == PromptStatus.OK)
               {
                  var count = selectionResult.Value.GetObjectIds().Count();

                  if (count == 1)
                  {
                     var objectId = selectionResult.Value.GetObjectIds()[0];

                     using (var transaction = database.TransactionManager.StartTransaction())
                     {
                        // The object is opened only for reading, so committing changes nothing in
                        // the drawing.
                        var entity = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;

                        if ((entity.GetType().Name.ToUpper() == EncryptedStrings.Get(264)) ||
                            (entity.GetType().Name.ToUpper() == EncryptedStrings.Get(268)))
                        {
                           Ext.SetChineseLanguage();
                        }

                        transaction.Commit();
                     }
                  }
               }
            }
            catch (ZwSoft.ZwCAD.Runtime.Exception)
            {
            }
         }
      }

      /// <summary>
      /// Switches to English when a watched object is modified, ignoring ZwCAD exceptions.
      /// </summary>
      public static void TZ_Modify_Do(object sender, ObjectEventArgs e)
      {
         try
         {
            Ext.SetEnglishLanguage();
         }
         catch (ZwSoft.ZwCAD.Runtime.Exception)
         {
         }
      }

      static EventHandlerFun()
      {
         // Throws a LicenseException through LicenseManager.Validate when no valid license is
         // granted.
         LicenseManager.Validate(typeof(EventHandlerFun));
      }
   }
}
