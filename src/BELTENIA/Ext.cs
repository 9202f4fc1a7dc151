using System;
using System.Collections.Generic;
using System.Reflection;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using System.Windows.Forms;

namespace BELTENIA
{
    public static class Ext
    {
        /// <summary>
        /// 获得当前应用程序所在目录
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentPath()
        {
            // This is the folder of this assembly's module file, not the folder of the host CAD
            // executable.
            Module module = Assembly.GetExecutingAssembly().GetModules()[0];
            return System.IO.Path.GetDirectoryName(module.FullyQualifiedName);
        }
        //输入法设置
        /// <summary>
        /// 设置输入法（按已安装输入法的序号）
        /// </summary>
        /// <param name="index"></param>
        public static void SetLanguage(int index)
        {
            // An index outside the installed list throws; the two callers below catch that and
            // fall back to index 0.
            InputLanguage.CurrentInputLanguage = InputLanguage.InstalledInputLanguages[index];
        }
        /// <summary>
        /// 设置为英文输入法
        /// </summary>
        public static void SetEnglishLanguage()
        {
            // Switching is skipped entirely unless ShuRuFa_NotUsed is 0.
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                try
                {
                    Ext.SetLanguage(Comm.ShuRuFa_EnglishIndex);                                                         //设置成英文输入
                }
                catch (System.Exception)
                {
                    // Index 0 is the first installed language. If this call also throws, the
                    // exception reaches the caller.
                    Ext.SetLanguage(0);                                             //异常时使用默认输入法
                }
            }
        }
        /// <summary>
        /// 设置为中文输入法
        /// </summary>
        public static void SetChineseLanguage()
        {
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                try
                {
                    Ext.SetLanguage(Comm.ShuRuFa_ChineseIndex);                                                         //设置成中文输入

                }
                catch (System.Exception)
                {
                    Ext.SetLanguage(0);
                }
            }
        }
        /// <summary>
        /// 扩展方法，判断是否包含指定字符串（忽略大小写）
        /// </summary>
        /// <param name="list"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsContainAddtionalCommand(this List<string> list, string s)
        {
            // The loop checks every entry without stopping early. An empty list gives false, and a
            // null entry or null s throws.
            bool res = false;
            foreach(string str in list)
            {
                if (str.ToUpper() == s.ToUpper())
                {
                    res = true;
                }
            }
            return res;
        }

    }
}
