// The rest of the licence runtime q: GetLicense, the fingerprint, the stores' file access and the
// fields that q.cs and q.Checks.cs use.
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using a;
using IW;

namespace f
{
    internal partial class q
    {
        private uint gl = 123456789, gn = 362436069, go = 521288629, gp = 88675123, gq, gr = 1;

        private static DateTime gx = DateTime.Now;
        /// <summary>A tripped check with ql ends the program hl ms after its message.</summary>
        private static bool hj = true;
        private static int hl = 5000;
        private static readonly object ge = new object(), hg = new object();
        private static bool gz, he, hf, hh;
        /// <summary>The three fingerprints (ki, km, kp) and the user, as jo loaded or computed them.</summary>
        private static string ha, hb, hc, hd;
        private static readonly string hs = Environment.UserName, id = Environment.MachineName, hq = Environment.UserDomainName;
        /// <summary>The names of the main and the alternate store.</summary>
        private static readonly string ho = j.ej(696), hp = j.ej(700);
        private static readonly byte[] gs = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(j.ej(688)));
        private static readonly byte[] gt = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(j.ej(692)));

        /// <summary>WMI class, property and the Linux file that stands for it, of each group pd, pb, pc, pi, pa, pe.</summary>
        private static readonly string[,] gw =
        {
            { "Win32_Processor", "ProcessorId", "/proc/cpuinfo" },
            { "Win32_BaseBoard", "SerialNumber", "/sys/class/dmi/id/board_serial" },
            { "Win32_DiskDrive", "SerialNumber", "/sys/block/sda/device/serial" },
            { "Win32_NetworkAdapterConfiguration", "MACAddress", "/sys/class/net/eth0/address" },
            { "Win32_LogicalDisk", "VolumeSerialNumber", "/etc/machine-id" },
            { "Win32_BIOS", "SerialNumber", "/sys/class/dmi/id/product_uuid" },
        };
        private static readonly string[] gv = new string[6];

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        private static extern bool kc(IntPtr hWnd, bool enable);

        [DllImport("kernel32.dll", EntryPoint = "TerminateProcess")]
        private static extern bool kf(IntPtr process, int exitCode);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        private static extern IntPtr kg();

        private static void ShowMessage(string message) => MessageBox.Show(message);

        /// <summary>Granted only while the licence state holds a verified licence and the checks its settings switch on let it run.</summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            jo(false);
            var state = SF.RV.m9K();
            if (state.Licensed && kb(state.Settings, type, state.Licence) && state.Licensed) return new SimpleLicense(type, type.FullName);
            if (allowExceptions) throw new LicenseException(type);
            return null;
        }

        /// <summary>Starts the checks; false when the hardware or a server refuses. The timed checks run once now.</summary>
        private static bool kb(u settings, Type type, byte[] licence)
        {
            bool part1 = false, part2 = false, part3 = false, part4 = false, part5 = false, part6 = false;
            if (settings.po != null && !jq(settings.pq, settings, ref part2, ref part3, ref part4, ref part5, ref part1, ref part6)) return false;
            t stored = null;
            // The stores are read only when a check that keeps its count there starts.
            t Stored()
            {
                if (stored != null) return stored;
                jr(ref stored, null, true);
                jv(ref stored, null, true);
                return stored ?? (stored = new t());
            }
            var counter = new LimitCounter { Limit = settings.Limit };
            var none = new byte[0];
            if (settings.px != DateTime.MaxValue && ExpirationCheck.Current == null)
            {
                var check = ExpirationCheck.Current = new ExpirationCheck(settings, Stored(), typeof(q), none, none) { counter = counter };
                ka(ref check.timer, check.OnTimer, 60000);
            }
            if (settings.pv > 0 && UsageDaysCheck.Current == null)
            {
                var check = UsageDaysCheck.Current = new UsageDaysCheck(settings, Stored(), typeof(q), none, none) { counter = counter };
                ka(ref check.timer, check.OnTimer, 60000);
            }
            if (settings.qd > 0 && RunCountCheck.Current == null)
            {
                var check = RunCountCheck.Current = new RunCountCheck(settings, Stored(), typeof(q), none, none) { counter = counter };
                ka(ref check.timer, check.OnTimer, Timeout.Infinite);
            }
            if (settings.Assemblies != null && Array.IndexOf(settings.Assemblies, type.Assembly.GetName().Name) < 0)
            {
                var check = AssemblyCheck.Current = new AssemblyCheck(settings, type.Assembly) { counter = counter };
                ka(ref check.timer, check.OnTimer, Timeout.Infinite);
            }
            var status = S6.SENTINEL_STATUS_OK;
            if (settings.ow != null && ActivationHeartbeat.Current == null && !jk(gs, gt, licence, settings, settings, ref status, false)) return false;
            return settings.ox == null || ServerSession.Count() > 0 ||
                   jm(gs, gt, settings, settings, ref status, false, true, out _, SecurityMode.None, null);
        }

        /// <summary>Runs a check now, then every period ms until it stops its own timer.</summary>
        private static void ka(ref System.Threading.Timer timer, TimerCallback check, int period)
        {
            timer = new System.Threading.Timer(check, null, Timeout.Infinite, Timeout.Infinite);
            check(null);
            try
            {
                timer?.Change(period, period);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>The first, second and current way of making the 29-character hardware id.</summary>
        internal static string ki(bool pb, bool pc, bool pi, bool pa, bool pd, bool pe, bool cached) => kh(1, new[] { pd, pb, pc, pi, pa, pe }, cached);

        internal static string km(bool pb, bool pc, bool pi, bool pa, bool pd, bool pe, bool cached) => kh(2, new[] { pd, pb, pc, pi, pa, pe }, cached);

        internal static string kp(bool pb, bool pc, bool pi, bool pa, bool pd, bool pe, bool cached) => kh(3, new[] { pd, pb, pc, pi, pa, pe }, cached);

        /// <summary>Six groups of four hex digits, one a hardware part ("0000" where its flag is off), joined by '-'.</summary>
        private static string kh(int version, bool[] parts, bool cached)
        {
            var groups = new string[6];
            for (var i = 0; i < 6; i++) groups[i] = parts[i] ? kn(version, i, kl(i, cached)) : "0000";
            return string.Join("-", groups);
        }

        internal static string kn(int version, int part, string value) =>
            BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(version + "/" + part + "/" + value))).Replace("-", "").Substring(0, 4);

        /// <summary>A hardware part as WMI gives it, or as its Linux file holds it where WMI is not there; "" when neither is.</summary>
        private static string kl(int part, bool cached)
        {
            if (cached && gv[part] != null) return gv[part];
            var value = "";
            try
            {
                foreach (ManagementObject item in new ManagementClass(gw[part, 0]).GetInstances()) value += item[gw[part, 1]];
            }
            catch
            {
                try
                {
                    value = File.ReadAllText(gw[part, 2]).Trim();
                }
                catch
                {
                }
            }
            return gv[part] = value;
        }

        /// <summary>Disk and volume groups that were unreadable when the licence was made do not count.</summary>
        private static bool lk(string group) => group == kn(3, 2, "");

        private static bool ls(string group) => group == kn(3, 4, "");

        /// <summary>The id stored for this machine when it was first fingerprinted.</summary>
        private static string kj() => string.IsNullOrEmpty(hc) ? j.ej(668) : hc;

        private static string kr(bool alternate) => alternate ? hp : ho;

        /// <summary>The version of the fingerprint that this runtime makes.</summary>
        private static int il() => 3;

        private static void kt(string folder, string fileName, string content) => File.WriteAllText(Path.Combine(folder, fileName), content);

        private static string ku(string folder, string fileName) =>
            File.Exists(Path.Combine(folder, fileName)) ? File.ReadAllText(Path.Combine(folder, fileName)) : null;

        private static byte[] kx(string path) => File.ReadAllBytes(path);

        internal partial class EL
        {
            private s4 tZ;

            private SendOrPostCallback Un;
        }

        internal partial class J2
        {
            /// <summary>Reads the element's base64 value into value when the element is the one named.</summary>
            private static bool O4S(System.Xml.XmlTextReader reader, string name, string element, ref gm value)
            {
                if (name != element) return false;
                value = new gm(Convert.FromBase64String(reader.ReadString()));
                return true;
            }

            /// <summary>The bytes left-padded with zeros to length.</summary>
            private static byte[] O4j(byte[] bytes, int length)
            {
                var padded = new byte[length];
                Array.Copy(bytes, 0, padded, length - bytes.Length, bytes.Length);
                return padded;
            }
        }
    }
}
