// Joins the first commit's names: validate is the licence runtime f.q, the project's only
// LicenseProvider; HookProc is the hook delegate that MouseWin32Api declares.
global using validate = f.q;
global using HookProc = BELTENIA.MouseWin32Api.DelMouseHookProc;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;

namespace BELTENIA
{
    /// <summary>
    /// The plug-in's start: the host calls Initialize when it loads the plug-in and Terminate when
    /// it closes.
    /// </summary>
    public class Initialization : IExtensionApplication
    {
        /// <summary>The drawing whose command events BindShuRuFa bound.</summary>
        private Document document;

        public void Initialize()
        {
            Comm.ProgramPath = Ext.GetCurrentPath();
            ShuRuFaSheZhi.ReadSettings();
            InteLock.GetLicenseInfo();
            document = Application.DocumentManager.MdiActiveDocument;
            CADCommand.BindShuRuFa();
            CADCommand.BindKeyboardHook_Esc_SetEnglishLanguage_Event();
            CADCommand.BindMouseHook_DbClick_TZWZ();
        }

        public void Terminate()
        {
            if (document == null) return;
            var dm = Application.DocumentManager;
            dm.DocumentLockModeChanged -= EventHandlerFun.dm_DocumentLockModeChanged_ChangeInputLanguage;
            dm.DocumentActivated -= EventHandlerFun.dm_DocumentCollection_SetEnglishLanguage;
            document.CommandEnded -= EventHandlerFun.doc_CommandEvent_SetEnglishLanguage;
            document.CommandCancelled -= EventHandlerFun.doc_CommandEvent_SetEnglishLanguage;
            document.CommandFailed -= EventHandlerFun.doc_CommandEvent_SetEnglishLanguage;
            Application.BeginQuit -= EventHandlerFun.ZcadApp_BeginQuit_Clean;
            Comm.Keyboardhook.UnKeyboardHook();
            CADCommand.UnBindMouseHook_DbClick_TZWZ();
            document = null;
        }
    }
}
