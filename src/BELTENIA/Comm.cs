using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.GraphicsInterface;

namespace BELTENIA
{
    /// <summary>
    /// Static state shared by all commands, hooks and dialogs of the plug-in.
    /// </summary>
    public static class Comm
    {
        //公共变量
        public static string ConfigFile;                        //配置文件
        public static string ProgramPath;                       //程序目录
        public static string ZDSRFCUIFile;                      //CUI文件
        public static string Version;                           //软件版本
        public static bool UseDefineDim = true;                 //查寻系统标注格式
        public static int OSMODE;
        public static double DrawScale = 100;                   //设定绘图比例
        //
        public static string WenZi_Text = "";                   //文字录入文本
        public static string wzkBiaoZhu_InPutText = "";         //文字表引用的文字
        public static string wzkWenZi_InPutText = "";           //文字快
        /// <summary>
        /// WenZi_Tc reads this after its dialog closes and sets it back to false.
        /// </summary>
        public static bool wzkWenZi_State = false;
        //输入法
        public static int ShuRuFa_ChineseIndex = 0;
        public static int ShuRuFa_EnglishIndex = 0;
        public static int ShuRuFa_NotUsed = 0;
        /// <summary>
        /// The mouse hook raises its double-click event only when this is 1.
        /// </summary>
        public static int ShuRuFa_TianZheng = 0;
        public static int ShuRuFa_SystemInputBox = 0;
        public static List<string> ShuRuFa_DefaultCommand2EN = new List<string>();
        public static List<string> ShuRuFa_DefaultCommand2CN = new List<string>();
        public static List<string> ShuRuFa_AdditionalCommand2CN = new List<string>();

        //更新文字层
        public static List<string> ShuRuFa_TZComm_PARTIALREGEN = new List<string>();
        public static DateTime Comm_PARTIALREGEN_PreClickTime = new DateTime();
        //是否进入【弹出输入框】
        public static int ShuRuFa_CommandShow = 0;
        //注册信息
        public static string Register_Name = "";
        public static string Register_ExpirationDate = "";
        public static string Register_Tel = "";
        static Comm()
        {
            // These paths start with a backslash, so they are meant to be appended directly to
            // ProgramPath. ProgramPath starts empty; Path.Combine then returns the file name
            // alone.
            ConfigFile = @"\BELTENIA.ini";                                    //配置文件
            ProgramPath = "";                                              //程序目录
            ZDSRFCUIFile = @"\BELTENIA.cuix";                                 //CUI文件
            Version = "2020版";
        }
        /// <summary>
        /// Holding the hooks here keeps each instance and its hook delegate reachable for as long
        /// as Windows may call it.
        /// </summary>
        public static KeyboardHook Keyboardhook = null;   //键盘钩子类
        public static MouseHook Mousehook = null;   //鼠标钩子类
    }
}
