/*
 * Reads and writes keyed values in an INI-style profile file through the Windows profile functions
 * in kernel32, and every call targets the path held in FileName. Reads fall back to a default that
 * the caller passes in. Deleting a section and clearing the file both go through the same write
 * call. The static constructor runs license validation before the type is first used.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace BELTENIA
{
   [LicenseProvider(typeof(validate))]
   public class ConfigFile
   {
      /// <summary>
      /// Set by the constructor or assigned directly; every read and write passes it as the file
      /// path, so it must be set before the first call.
      /// </summary>
      public string FileName;

      [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileInt")]
      private static extern int GetPrivateProfileInt(string section, string key, int Defaultvalue, string filename);

      [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
      private static extern int GetPrivateProfileString(string section, string key, string Defvalue,
                                                        StringBuilder retVal, int Size, string filename);

      [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
      private static extern int WritePrivateProfileString(string section, string key, string value, string filename);

      public ConfigFile(string fileName)
      {
         this.FileName = fileName;
      }

      public ConfigFile()
      {
      }

      public void DeleteAllSection()
      {
         // All three null only flushes the cache; emptying the file then removes every section.
         WritePrivateProfileString(null, null, null, FileName);
         System.IO.File.WriteAllText(FileName, "");
      }

      public void DeleteSection(string section)
      {
         // A null key and a null value make WritePrivateProfileString remove the whole section
         // together with all of its keys.
         WritePrivateProfileString(section, null, null, FileName);
      }

      public int ReadIntValue(string section, string key, int Defaultvalue)
      {
         return GetPrivateProfileInt(section, key, Defaultvalue, FileName);
      }

      public string ReadStrValue(string section, string key, string Defaultvalue)
      {
         // GetPrivateProfileString truncates any value longer than this 2048-character buffer to
         // fit it.
         var stringBuilder = new StringBuilder(2048);
         GetPrivateProfileString(section, key, Defaultvalue, stringBuilder, 2048, FileName);

         return stringBuilder.ToString();
      }

      public void WriteIntValue(string section, string key, int intValueToBeWrite)
      {
         // Integers are stored as decimal text, which ReadIntValue reads back through
         // GetPrivateProfileInt.
         WritePrivateProfileString(section, key, intValueToBeWrite.ToString(), FileName);
      }

      public void WriteStrValue(string section, string key, string strValueToBeWrite)
      {
         WritePrivateProfileString(section, key, strValueToBeWrite, FileName);
      }

      static ConfigFile()
      {
         // LicenseManager.Validate throws a LicenseException when no valid license is granted, so
         // the type cannot be used without one.
         LicenseManager.Validate(typeof(ConfigFile));
      }
   }
}
