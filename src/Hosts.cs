/*
 * Decides whether a login name belongs to one of several fixed identities by comparing it with
 * constant strings held in private readonly fields. Each method is independent, reads only those
 * fields and keeps no state. Some methods accept any of two or three names. They differ in how
 * they treat letter case and null input, as noted on each.
 */
using System;

using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.Security.Principal;

namespace UtilityCommon
{
    public static class Hosts
    {
        /// <summary>
        /// These constants are compared against the caller's name. One method may check several of
        /// them, so changing a value here changes every method that reads that field.
        /// </summary>
        private static readonly string USER_JOHN              = "user01";
        private static readonly string USER_LHA               = "user02";
        private static readonly string USER_LAWRENCE          = "user03";
        private static readonly string USER_GEORGE            = "user04";
        private static readonly string USER_MARK              = "user05";
        private static readonly string USER_MARK_LAD          = "user05_lad";
        private static readonly string USER_EVE               = "user06";
        private static readonly string USER_EVE_ALT1          = "user07";
        private static readonly string USER_EVE_ALT2          = "user08";
        private static readonly string USER_JAYAS             = "user09";
        private static readonly string USER_GLENN             = "user10";
        private static readonly string USER_ERIC              = "user11";
        private static readonly string USER_NORVIVEL          = "user12";

        /// <summary>
        /// CompareTo is a culture-aware, case-sensitive comparison, so a variant with different
        /// letter case does not match. The call is made on UserName itself, so a null name throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsUserJohn(string UserName)
        {
            return (UserName.CompareTo(USER_JOHN) == 0);
        }

        /// <summary>
        /// Null or empty input returns false without comparing. Otherwise a match against either of
        /// the two fields returns true, case-sensitively.
        /// </summary>
        public static bool IsUserLha(string UserName)
        {
            if (!string.IsNullOrEmpty(UserName))
            {
                if (UserName.CompareTo(USER_LHA) == 0)
                {
                    return true;
                }
                if (UserName.CompareTo(USER_LAWRENCE) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsUserGeorge(string UserName)
        {
            return (UserName.CompareTo(USER_GEORGE) == 0);
        }

        /// <summary>
        /// Same shape as the two-name check above, but with three accepted fields. The comparisons
        /// stay case-sensitive, and null or empty input returns false.
        /// </summary>
        public static bool IsUserEve(string UserName)
        {
            if (!string.IsNullOrEmpty(UserName))
            {
                if (UserName.CompareTo(USER_EVE) == 0)
                {
                    return true;
                }
                if (UserName.CompareTo(USER_EVE_ALT1) == 0)
                {
                    return true;
                }
                if (UserName.CompareTo(USER_EVE_ALT2) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// string.Compare with ignoreCase true lets any casing of either field match. A null name
        /// compares unequal to both fields, so it yields false instead of throwing.
        /// </summary>
        public static bool IsUserMark(string UserName)
        {
            if (string.Compare(UserName, USER_MARK, true) == 0)
            {
                return true;
            }
            if (string.Compare(UserName, USER_MARK_LAD, true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the other single-name checks, this one is case-sensitive and requires a non-null
        /// UserName.
        /// </summary>
        public static bool IsUserJayas(string UserName)
        {
            return (UserName.CompareTo(USER_JAYAS) == 0);
        }

        public static bool IsUserGlenn(string UserName)
        {
            return (UserName.CompareTo(USER_GLENN) == 0);
        }

        public static bool IsUserEric(string UserName)
        {
            return (UserName.CompareTo(USER_ERIC) == 0);
        }

        public static bool IsUserNorvivel(string UserName)
        {
            return (UserName.CompareTo(USER_NORVIVEL) == 0);
        }
    }
}
