using System;
using System.Collections;

namespace BELTENIA
{
    /// <summary>
    /// The licence runtime's public face for the plug-in: its hidden names, the machine's hardware id
    /// and the licence that the runtime's state (SF.RV) holds.
    /// </summary>
    public static class LicPub
    {
        public enum LicenseState { Licensed, Unlicensed }

        /// <summary>The hidden string of that name. None is held here: the placeholder names the entry.</summary>
        public static string cs(string name) => "#" + name;

        public static class Hardware
        {
            /// <summary>The 29-character hardware id made from the parts whose flags are set.</summary>
            public static string GetSerialNumber(bool pb, bool pc, bool pi, bool pa, bool pd, bool pe) => f.q.kp(pb, pc, pi, pa, pd, pe, true);
        }

        public static class License
        {
            public static LicenseState Status() => SF.RV.m9K().Licensed ? LicenseState.Licensed : LicenseState.Unlicensed;

            /// <summary>The licence's tags and their values, sorted by tag.</summary>
            public static SortedList InfoList_Tag() => SF.RV.m9K().Tags();

            public static bool IsExpired() => DateTime.Now >= ExpirationDate;

            /// <summary>DateTime.MaxValue for a licence that does not expire, MinValue with no licence.</summary>
            public static DateTime ExpirationDate => SF.RV.m9K().Settings?.px ?? DateTime.MinValue;
        }
    }
}
