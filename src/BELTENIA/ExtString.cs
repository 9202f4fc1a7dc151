using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using System.Runtime;
namespace BELTENIA
{
   public static class ExtString
    {
        /// <summary>
        /// 扩展方法，判断是不是包含（忽略大小写）
        /// </summary>
        /// <param name="s"></param>
        /// <param name="lays"></param>
        /// <returns></returns>
        public static bool IsTianZhengTextLayer(this string s, List<string> lays)
        {
            bool res = false;
            foreach (string str in lays)
            {
                // This is a substring test: a list entry "WZ" matches the layer "A-WZ-1". An empty
                // entry matches every layer.
                if (s.ToUpper().Contains(str.ToUpper()))                                                                //扩展层名
                    res = true;
            }
            return res;
        }
       /// <summary>
       /// 判断字符串是否为数字
       /// </summary>
       /// <param name="str"></param>
       /// <returns></returns>
       public static bool IsDouble(this string str)
       {
           // Accepts "12", "-1.5", ".5" and "+3". Rejects "5.", exponents and group separators.
           string pattern = "^((\\-)?(\\+)?[0-9]*\\.?[0-9]+)$";
           Regex reg = new Regex(pattern, RegexOptions.None);
           return reg.IsMatch(str.Trim());
       }
       /// <summary>
       /// 将字符串转换为Double型
       /// </summary>
       /// <param name="str"></param>
       /// <returns></returns>
       public static double ToDouble(this string str)
       {
           try
           {
               // NumberStyles.Any with the current culture accepts more than IsDouble, such as
               // exponents and currency symbols. Any failure returns 0, the same result as "0".
               return double.Parse(str,System.Globalization.NumberStyles.Any);
           }
           catch (System.Exception ex)
           {
               return 0;
           }
       }
       /// <summary>
       /// 判断是不是整数
       /// </summary>
       /// <param name="str"></param>
       /// <returns></returns>
       public static bool IsInt32(this string str)
       {
           try
           {
                // Null input throws in Trim and gives false. Values outside Int32, such as
                // "2147483648", also give false.
                int x = Convert.ToInt32(str.Trim());
                return true;
           }
           catch
           {
                return false;
           }
       }
        /// <summary>
        /// 转换为整数，失败返回零
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
       public static int ToInt32(this string str)
       {
           // The text is parsed twice, once to test it and once to convert it.
           if (IsInt32(str))
               return Convert.ToInt32(str.Trim());
           else
               return 0;
       }
    }
}
