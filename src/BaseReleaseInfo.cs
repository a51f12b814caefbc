using System;

namespace UtilityCommon
{
    /// <summary>
    /// The names shared by the release catalog file (Released_Software.xml) and one catalog
    /// entry's version range and target.
    /// </summary>
    public class BaseReleaseInfo
    {
        public static readonly string FCOMPILERS_LIST_NODE = "fcompilers";
        public static readonly string FCOMPILERS_ITEM_NODE = "fcompiler";
        public static readonly string TYPE_ATTRIBUTE = "type";
        public static readonly string OID_ATTRIBUTE = "OID";
        public static readonly string RANGE_ATTRIBUTE = "range";
        public static readonly string TARGET_ATTRIBUTE = "target";

        /// <summary>
        /// The empty catalog that the writers fill.
        /// </summary>
        public static readonly string DEFAULT_XML = string.Format(
            "<?xml version='1.0' encoding='utf-8'?><released_software><{0}/><{1}/></released_software>",
            MatlabReleaseXml.MATLAB_LIST_NODE, FCOMPILERS_LIST_NODE);

        public string type { get; protected set; }
        public string OID { get; protected set; }
        public string VerRange { get; protected set; }
        public Version MinVer { get; protected set; }
        public Version MaxVer { get; protected set; }
        public eTarget Target { get; protected set; }

        /// <summary>
        /// The XPath, from the document element, of the compiler entries whose type holds the key,
        /// in any case.
        /// </summary>
        public static string GetSearchQuery(string key)
        {
            return string.Format("{0}/{1}[contains(translate(@{2},'ABCDEFGHIJKLMNOPQRSTUVWXYZ','abcdefghijklmnopqrstuvwxyz'),'{3}')]",
                FCOMPILERS_LIST_NODE, FCOMPILERS_ITEM_NODE, TYPE_ATTRIBUTE, key.ToLowerInvariant());
        }

        /// <summary>
        /// A range such as "19.1.*": a "*" part matches any value.
        /// </summary>
        protected void SetVersionRange(string range)
        {
            SetVersionRange(range, range);
        }

        protected void SetVersionRange(string min, string max)
        {
            MinVer = Version.Parse(min.Replace("*", "0"));
            MaxVer = Version.Parse(max.Replace("*", int.MaxValue.ToString()));
        }

        public bool AppliesTo(Version version)
        {
            return version != null && InRange(version, MinVer, MaxVer);
        }

        /// <summary>
        /// The version is compared with each bound to as many parts as the bound has, so "19.1"
        /// holds 19.1.0.166. A null bound is open.
        /// </summary>
        internal static bool InRange(Version version, Version min, Version max)
        {
            return (min == null || Shorten(version, min).CompareTo(min) >= 0)
                && (max == null || Shorten(version, max).CompareTo(max) <= 0);
        }

        /// <summary>
        /// The version cut to the parts of the bound, for comparing the two.
        /// </summary>
        private static Version Shorten(Version version, Version bound)
        {
            int build = Math.Max(version.Build, 0);
            int revision = Math.Max(version.Revision, 0);
            if (bound.Build < 0)
            {
                return new Version(version.Major, version.Minor);
            }
            if (bound.Revision < 0)
            {
                return new Version(version.Major, version.Minor, build);
            }
            return new Version(version.Major, version.Minor, build, revision);
        }
    }
}
