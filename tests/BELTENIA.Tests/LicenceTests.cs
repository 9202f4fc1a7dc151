using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using BELTENIA;
using Xunit;
using static BELTENIA.Tests.Session;

namespace BELTENIA.Tests
{
    /// <summary>The licence check, the refusal without a licence and what no licence gates.</summary>
    public class LicenceTests
    {
        [Fact]
        public void The_start_without_a_licence_is_refused_and_GetHardID_TC_writes_the_eight_ids()
        {
            var file = Path.Combine(Folder, LicPub.cs("CfgName"));
            File.Delete(file);
            var host = Process.Start(new ProcessStartInfo("mono", "Host.exe")
            {
                WorkingDirectory = Folder, UseShellExecute = false,
                RedirectStandardInput = true, RedirectStandardOutput = true,
            });
            host.StandardInput.WriteLine("GetHardID_TC");
            host.StandardInput.Close();
            var output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.Contains("System.ComponentModel.LicenseException", output);
            var ids = File.ReadAllText(file);
            Assert.Equal(8, ids.Split(new[] { LicPub.cs("RV2_AUTOID") }, StringSplitOptions.None).Length - 1);
            Assert.Contains(LicPub.Hardware.GetSerialNumber(true, true, false, true, true, false), ids);
        }

        [Fact]
        public void Only_a_licence_whose_signature_verifies_is_granted()
        {
            try
            {
                Grant();
                Assert.NotNull(new f.q().GetLicense(null, typeof(ConfigFile), null, false));
                Assert.Equal(LicPub.LicenseState.Licensed, LicPub.License.Status());
                Assert.Equal("Test", LicPub.License.InfoList_Tag()["Name"]);
                SF.RV.m9K().Licence[SF.RV.m9K().Licence.Length - 1] ^= 1;
                Assert.Null(new f.q().GetLicense(null, typeof(ConfigFile), null, false));
                Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(ConfigFile)));
                Assert.Equal(LicPub.LicenseState.Unlicensed, LicPub.License.Status());
            }
            finally
            {
                Grant();
            }
        }

        [Fact]
        public void An_expired_licence_is_stopped_by_its_check()
        {
            try
            {
                Grant(settings => settings.px = DateTime.Now.AddDays(-1));
                Assert.True(LicPub.License.IsExpired());
                Assert.Null(new f.q().GetLicense(null, typeof(ConfigFile), null, false));
                Assert.Equal(IW.S6.SENTINEL_USER_LIMIT, SF.RV.m9K().Ixw());
            }
            finally
            {
                Grant();
            }
        }

        [Fact]
        public void The_hardware_lock_allows_pq_mismatched_groups_and_passes_an_unreadable_disk()
        {
            var id = f.q.kp(true, true, true, true, true, true, true);
            var settings = new f.u { pb = true, pc = true, pi = true, pa = true, pd = true, pe = true };
            bool m1 = false, m2 = false, m3 = false, m4 = false, m5 = false, m6 = false;
            Func<string, int, bool> lockTo = (po, tolerance) =>
            {
                settings.po = po;
                settings.pq = tolerance;
                return f.q.jq(tolerance, settings, ref m2, ref m3, ref m4, ref m5, ref m1, ref m6);
            };
            var oneOff = "FFFF" + id.Substring(4);
            Assert.True(lockTo(id, 0));
            Assert.False(lockTo(oneOff, 0));
            Assert.False(m1);
            Assert.True(m2 && m3 && m4 && m5 && m6);
            Assert.True(lockTo(oneOff, 1));
            settings.pd = false;
            Assert.True(lockTo(oneOff, 0));
            var blankDisk = id.Substring(0, 10) + f.q.kn(3, 2, "") + id.Substring(14);
            Assert.True(lockTo(blankDisk, 0));
        }
    }
}
