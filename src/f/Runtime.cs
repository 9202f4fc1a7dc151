// The licence runtime's helper namespaces: the hidden-string lookup (a.j), the licence state
// (SF.RV), its status codes (IW.S6), where a licence is kept (Q0.ps) and the type lookup (c.o).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using f;
using IW;
using Q0;

namespace a
{
    internal static class j
    {
        /// <summary>The runtime's hidden string of that entry. None is held here: the placeholder names the entry.</summary>
        internal static string ej(int entry) => "#" + entry;

        /// <summary>The symmetric algorithm that the stored state and the server's replies are encrypted with.</summary>
        internal static SymmetricAlgorithm ef() => Aes.Create();

        /// <summary>The file the assembly was loaded from.</summary>
        internal static string en(Assembly assembly) => assembly.Location;
    }
}

namespace c
{
    internal static class o
    {
        /// <summary>The type of the given metadata token in this module.</summary>
        internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token) => typeof(o).Module.ResolveType(token).TypeHandle;
    }
}

namespace IW
{
    internal enum S6
    {
        SENTINEL_STATUS_OK,
        SENTINEL_INVALID_PARAM,
        SENTINEL_USER_LIMIT,
        SENTINEL_LOCAL_STATE_STOPPED,
        /// <summary>The licence server refused.</summary>
        la,
        /// <summary>The licence server gave no valid answer.</summary>
        lb,
    }
}

namespace Q0
{
    /// <summary>Where the licence is kept.</summary>
    internal enum ps { HDD, ExternalAssembly }
}

namespace SF
{
    /// <summary>The runtime's licence state: the licence, its settings and its status. It starts with none.</summary>
    internal class RV
    {
        internal delegate void w3();

        private static readonly RV current = new RV();

        /// <summary>Raised when the licence is dropped.</summary>
        internal static event w3 C9A;

        /// <summary>The signed licence: Int32 signature length, the signature, then the body.</summary>
        internal byte[] Licence;

        internal u Settings;

        /// <summary>True for a licence that a licence server lends.</summary>
        internal bool v9y;

        internal ps Store = ps.HDD;

        private S6 status;

        internal S6 D95 { get; set; }

        internal int UsedDays;

        internal int Runs;

        internal static RV m9K() => current;

        /// <summary>Drops the licence.</summary>
        internal static void m9v()
        {
            current.Licence = null;
            C9A?.Invoke();
        }

        /// <summary>Forgets the server session of that id.</summary>
        internal static void y93(string id) => q.ServerSession.Remove(id);

        internal ps axl() => Store;

        internal void oxy(S6 state) => D95 = state;

        internal void LxW(S6 state) => D95 = state;

        internal void Dxa(S6 value) => status = value;

        internal S6 Ixw() => status;

        internal void dxC(int days) => UsedDays = days;

        internal void Bdj(int runs) => Runs = runs;

        /// <summary>A licence is held when its signature verifies with its settings and no check has stopped it.</summary>
        internal bool Licensed => Settings != null && Settings.rq(Licence) && status == S6.SENTINEL_STATUS_OK && D95 == S6.SENTINEL_STATUS_OK;

        /// <summary>The body of the held licence as "tag=value" lines, sorted by tag.</summary>
        internal SortedList Tags()
        {
            var tags = new SortedList();
            if (!Licensed) return tags;
            var reader = new BinaryReader(new MemoryStream(Licence));
            reader.ReadBytes(reader.ReadInt32());
            var body = Encoding.UTF8.GetString(reader.ReadBytes(Licence.Length));
            foreach (var line in body.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = line.IndexOf('=');
                if (at > 0) tags[line.Substring(0, at)] = line.Substring(at + 1);
            }
            return tags;
        }
    }
}
