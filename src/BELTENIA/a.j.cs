using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime;
using System.Dynamic;
using System.Windows.Forms;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
namespace BELTENIA
{
    /// <summary>
    /// Registration commands and licence readers; every literal text they use comes through
    /// LicPub.cs lookups.
    /// </summary>
    public static class InteLock
    {
        [CommandMethod("GetHardID_TC")]
        public static void GetHardID()
        {
            //文件
            StreamWriter hardid = new StreamWriter(Path.Combine(Comm.ProgramPath, LicPub.cs("CfgName")));
            // The file gets the HardInfo header, then eight IDs, each with its own prefix and the
            // shared RV2_AUTOID suffix, then the entries from Dog_Sn to Product in this fixed
            // order.
            string s = LicPub.cs("HardInfo");
            // Each ID passes a different flag pattern to GetSerialNumber; the sixth flag is false
            // in all eight.
            string autoid_CPU = LicPub.cs("RV1_AUTOID_CPU") + LicPub.Hardware.GetSerialNumber(true, true, false, true, true, false) + LicPub.cs("RV2_AUTOID");
            string autoid_HD = LicPub.cs("RV1_AUTOID_HD1") + LicPub.Hardware.GetSerialNumber(false, true, false, true, true, false) + LicPub.cs("RV2_AUTOID");
            string autoid_MB = LicPub.cs("RV1_AUTOID_MB") + LicPub.Hardware.GetSerialNumber(true, false, false, true, true, false) + LicPub.cs("RV2_AUTOID");
            string autoid_MAC = LicPub.cs("RV1_AUTOID_MAC") + LicPub.Hardware.GetSerialNumber(true, true, false, false, true, false) + LicPub.cs("RV2_AUTOID");
            string autoid_DISK = LicPub.cs("RV1_AUTOID_DISK") + LicPub.Hardware.GetSerialNumber(true, true, false, true, false, false) + LicPub.cs("RV2_AUTOID");
            string autoid_CPU_x = LicPub.cs("RV1_AUTOID_CPU_x") + LicPub.Hardware.GetSerialNumber(true, false, false, true, false, false) + LicPub.cs("RV2_AUTOID");
            string autoid_MAC_x = LicPub.cs("RV1_AUTOID_MAC_x") + LicPub.Hardware.GetSerialNumber(true, false, false, false, true, false) + LicPub.cs("RV2_AUTOID");
            string autoid_DISK_x = LicPub.cs("RV1_AUTOID_DISK_x") + LicPub.Hardware.GetSerialNumber(true, false, false, false, false, false) + LicPub.cs("RV2_AUTOID");
            s = s + autoid_CPU + autoid_HD + autoid_MB + autoid_MAC + autoid_DISK + autoid_CPU_x + autoid_MAC_x + autoid_DISK_x;

            s += LicPub.cs("Dog_Sn");
            s += LicPub.cs("Email_Address");
            s += LicPub.cs("EmailPassword");
            s += LicPub.cs("File_Name");
            s += LicPub.cs("SmtpServer");
            s += LicPub.cs("SmtpPort");
            s += LicPub.cs("EnableSsl");
            s += LicPub.cs("UseDefaultCredentials");
            s += LicPub.cs("Product");

            // Close flushes the StreamWriter buffer, so the file is complete before the program
            // below is started.
            hardid.Write(s);
            hardid.Close();

            // The argument is ProgramPath and LogFilePath joined directly, with no separator
            // added.
            Process.Start(LicPub.cs("LogExePath"), Comm.ProgramPath + LicPub.cs("LogFilePath"));
        }
        //获取注册信息
        public static void GetLicenseInfo()
        {
            // When not licensed, the Comm.Register_* fields keep their current values, which start
            // as empty strings.
            if (LicPub.License.Status() == LicPub.LicenseState.Licensed)
            {
                for (int i = 0; i < LicPub.License.InfoList_Tag().Count; i++)
                {
                    //提取
                    string listTag = LicPub.License.InfoList_Tag().GetKey(i).ToString();
                    string listData = LicPub.License.InfoList_Tag().GetByIndex(i).ToString();
                    // The tag is upper-cased before comparing, so only upper-case lookup values
                    // can match; unmatched tags are ignored.
                    if (listTag.ToUpper() == LicPub.cs("Name")) Comm.Register_Name = listData;
                    else if (listTag.ToUpper() == LicPub.cs("ExpirationDate")) Comm.Register_ExpirationDate = listData;
                    else if (listTag.ToUpper() == LicPub.cs("Tel")) Comm.Register_Tel = listData;
                }
            }

        }
        public static void CheckExpirationDate()
        {
            bool expired = LicPub.License.IsExpired();
            DateTime unexpdate = LicPub.License.ExpirationDate;
            MessageBox.Show(LicPub.cs("IsExpired") + expired.ToString());
            MessageBox.Show(LicPub.cs("ExpirationDate") + unexpdate.ToString());
        }
    }
}
