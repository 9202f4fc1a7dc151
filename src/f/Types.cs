// The licence runtime's own types that q calls: the stored state (t), the licence's settings (u),
// the activation client (v), the runtime's names (r), its big integer (gm) and the server contract.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Security.Cryptography;
using System.ServiceModel;
using a;

namespace f
{
    /// <summary>The licence state kept on this machine: each store holds it encrypted with the key gs and IV gt.</summary>
    internal class t
    {
        /// <summary>The latest time seen, so that a clock set back does not undo an expiry.</summary>
        internal DateTime nr = DateTime.MinValue;
        /// <summary>The day the days of use were last counted.</summary>
        internal DateTime ns = DateTime.Today;
        /// <summary>Days of use.</summary>
        internal int nx;
        /// <summary>Runs.</summary>
        internal int nw;
        /// <summary>Generation: of two stores, the higher wins.</summary>
        internal int ny;
        /// <summary>The machine's fingerprints.</summary>
        internal string oc = "";
        internal string od = "";

        internal void of(string data, byte[] key, byte[] iv)
        {
            var encrypted = Convert.FromBase64String(data);
            var reader = new BinaryReader(new MemoryStream(j.ef().CreateDecryptor(key, iv).TransformFinalBlock(encrypted, 0, encrypted.Length)));
            nr = DateTime.FromBinary(reader.ReadInt64());
            ns = DateTime.FromBinary(reader.ReadInt64());
            nx = reader.ReadInt32();
            nw = reader.ReadInt32();
            ny = reader.ReadInt32();
            oc = reader.ReadString();
            od = reader.ReadString();
        }

        internal string ok(byte[] key, byte[] iv)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(nr.ToBinary());
            writer.Write(ns.ToBinary());
            writer.Write(nx);
            writer.Write(nw);
            writer.Write(ny);
            writer.Write(oc ?? "");
            writer.Write(od ?? "");
            var plain = stream.ToArray();
            return Convert.ToBase64String(j.ef().CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    /// <summary>The settings of a licence. A value switches its check on: po the hardware lock, px the
    /// expiry, pv the days of use, qd the runs, Assemblies the assemblies, ow the activation server, ox the
    /// licence server.</summary>
    internal class u
    {
        /// <summary>The public key the licence is signed with.</summary>
        internal RSAParameters Key;

        internal string ow;
        internal string ox;

        /// <summary>The licensed hardware id and which of its six groups count (pd, pb, pc, pi, pa, pe), with pq mismatches allowed.</summary>
        internal string po;
        internal bool pd, pb, pc, pi, pa, pe;
        internal int pq;

        internal DateTime px = DateTime.MaxValue;
        internal int pv;
        internal int qd;
        internal string[] Assemblies;

        /// <summary>With qi, the licence stops after Limit tripped checks; without, after the first.</summary>
        internal bool qi;
        internal int Limit;
        /// <summary>A tripped check reports SENTINEL_INVALID_PARAM instead of SENTINEL_USER_LIMIT.</summary>
        internal bool pg;
        /// <summary>A tripped check also disables the main window and ends the program.</summary>
        internal bool ql;

        /// <summary>Messages and whether to show them: days of use, expiry, runs, assembly, no answer, lost, refused.</summary>
        internal bool qn, qo, qu, qq, qw, qx, qy;
        internal string qz, ra, re, rf, rh, ri, rj;

        /// <summary>True when data is an Int32 signature length, a PKCS#1 SHA-1 signature made with Key, and the signed body.</summary>
        internal bool rq(byte[] data)
        {
            try
            {
                var reader = new BinaryReader(new MemoryStream(data));
                var signature = reader.ReadBytes(reader.ReadInt32());
                var body = reader.ReadBytes(data.Length);
                var rsa = new q.J2(Key.Modulus.Length * 8);
                rsa.ImportParameters(Key);
                var block = rsa.ApplyPublicKey(signature);
                var digestInfo = new byte[] { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14 };
                var expected = new byte[block.Length];
                expected[1] = 1;
                for (var i = 2; i < block.Length - 36; i++) expected[i] = 0xFF;
                digestInfo.CopyTo(expected, block.Length - 35);
                SHA1.Create().ComputeHash(body).CopyTo(expected, block.Length - 20);
                return block.SequenceEqual(expected);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Verifies a licence server's reply with the key of the licence held.</summary>
        internal static bool rs(byte[] data) => SF.RV.m9K().Settings?.rq(data) == true;
    }

    /// <summary>The activation server's client.</summary>
    internal class v
    {
        private readonly string url;

        internal v(string url) { this.url = url; }

        /// <summary>Posts the bytes and returns the reply.</summary>
        internal byte[] sc(byte[] data)
        {
            using (var client = new WebClient()) return client.UploadData(url, data);
        }
    }

    /// <summary>The runtime's names: where it keeps its state, and the fields its messages fill in.</summary>
    internal static class r
    {
        internal const string md = @"Software\f\";
        internal const string mf = @"Software\Classes\f\";
        internal const string mg = @"\f\";
        internal const string mr = "%UsedDays%";
        internal const string ms = "%DaysLeft%";
        internal const string mt = "%RunsLeft%";
        internal const string mu = "%MaxDays%";
        internal const string mv = "%ExpirationDate%";
        internal const string mw = "%Now%";
        internal const string nb = "%UsedRuns%";
        internal const string nc = "%MaxRuns%";
    }

    /// <summary>An unsigned big integer read and written big-endian.</summary>
    internal class gm
    {
        private readonly BigInteger value;

        private gm(BigInteger value) { this.value = value; }

        internal gm(byte[] bigEndian) : this(new BigInteger(bigEndian.Reverse().Concat(new byte[] { 0 }).ToArray())) { }

        public static bool operator >=(gm left, gm right) => left.value >= right.value;

        public static bool operator <=(gm left, gm right) => left.value <= right.value;

        /// <summary>This to the power exponent, modulo modulus.</summary>
        internal gm F4Q(gm exponent, gm modulus) => new gm(BigInteger.ModPow(value, exponent.value, modulus.value));

        internal byte[] m4s() => value.ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
    }

    internal delegate void s4(object sender, q.ActivateCompletedEventArgs e);

    /// <summary>The licence server's contract.</summary>
    [ServiceContract]
    internal interface hKbV0NIkrxmjDtgaD7cJbeLP
    {
        [OperationContract]
        byte[] EIGwTGOrLkVIf0FnPhJw9iR(byte[] request);
    }
}
