/*
 * Describes compiler releases and names the XML nodes and attributes they are stored under.
 * VisualStudioReleaseInfo keeps values that only its two constructors set, parses the min and max
 * version strings on demand, and classifies the entry from its type string and VSVersion. Clone
 * deep-copies a list through the full constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityCommon
{
    /// <summary>
    /// Holds names only; nothing in this class reads or writes XML.
    /// </summary>
    public static class VisualStudioReleaseXml
    {
        public static readonly string CCOMPILER_LIST_NODE = "ccompilers";
        public static readonly string CCOMPILER_ITEM_NODE = "ccompiler";
        public static readonly string TYPE_ATTRIBUTE = "type";
        public static readonly string OID_ATTRIBUTE = "OID";
        public static readonly string NAME_ATTRIBUTE = "name";
        public static readonly string KEY_ATTRIBUTE = "key";
        public static readonly string MINVER_ATTRIBUTE = "min_ver";
        public static readonly string MAXVER_ATTRIBUTE = "max_ver";
        public static readonly string TARGET_ATTRIBUTE = "target";
    }

    public class VisualStudioReleaseInfo
    {
        public string type { get; private set; }
        public string OID { get; private set; }
        public eVSVersion VSVersion { get; private set; }
        public string MinVer { get; private set; }
        public string MaxVer { get; private set; }
        public string EmtdcFolder { get; private set; }
        public bool Supported { get; private set; }
        public string BatchFileArgs { get; private set; }

        public Version vMinVer
        {
            get
            {
                // Parsed on each access. Empty or unparsable text gives null, e.g. "16.4" gives
                // 16.4 but "16" gives null, since Version needs at least major and minor parts.
                if (!string.IsNullOrEmpty(MinVer))
                {
                    Version version = null;
                    if (Version.TryParse(MinVer, out version)) { return version; }
                }
                return null;
            }
        }
        public Version vMaxVer
        {
            get
            {
                if (!string.IsNullOrEmpty(MaxVer))
                {
                    Version version = null;
                    if (Version.TryParse(MaxVer, out version)) { return version; }
                }
                return null;
            }
        }

        /// <summary>
        /// create known VS info
        /// </summary>
        public VisualStudioReleaseInfo(string _type, string _OID, eVSVersion _VSVersion, string _EmtdcFolder)
        {
            // Empty min and max make vMinVer and vMaxVer null; the entry counts as supported and
            // has no batch file arguments.
            this.type = _type;
            this.OID = _OID;
            this.VSVersion = _VSVersion;
            this.MinVer = "";
            this.MaxVer = "";
            this.EmtdcFolder = _EmtdcFolder;
            this.Supported = true;
            this.BatchFileArgs = "";
        }

        /// <summary>
        /// create info for read/write
        /// </summary>
        public VisualStudioReleaseInfo(string _type, string _OID, eVSVersion _VSVersion, string _MinVer, string _MaxVer, string _EmtdcFolder, bool _Supported, string _BatchFileArgs)
        {
            // Every value is stored as given, with no validation.
            this.type = _type;
            this.OID = _OID;
            this.VSVersion = _VSVersion;
            this.MinVer = _MinVer;
            this.MaxVer = _MaxVer;
            this.EmtdcFolder = _EmtdcFolder;
            this.Supported = _Supported;
            this.BatchFileArgs = _BatchFileArgs;
        }

        public bool IsTypeKnown
        {
            get { return !string.IsNullOrEmpty(this.type); }
        }
        public bool IsClang
        {
            get
            {
                if (this.IsTypeKnown)
                {
                    // Case-insensitive substring test, so "Clang-cl" or "clang" both match.
                    if (type.IndexOf("clang", StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
                }
                return false;
            }
        }
        public bool IsVS20xx
        {
            get
            {
                if (this.IsTypeKnown)
                {
                    // Both tests require a known VSVersion. The first is an exact,
                    // case-insensitive name match.
                    if (VSVersion != eVSVersion.Unknown && (string.Compare(type, "visual_studio", true) == 0)) { return true; }
                    // This IndexOf is case-sensitive, so "vs2022" matches while "VS2022" does not
                    // pass this line.
                    if (VSVersion != eVSVersion.Unknown && (type.IndexOf("vs") >= 0)) { return true; }
                }
                return false;
            }
        }
        public bool IsTypeValid
        {
            get
            {
                // An entry is valid when it is either clang or a recognised release type; an empty
                // type is neither.
                return (this.IsClang || this.IsVS20xx);
            }
        }

        public static List<VisualStudioReleaseInfo> Clone(List<VisualStudioReleaseInfo> infos)
        {
            List<VisualStudioReleaseInfo> list = new List<VisualStudioReleaseInfo>();
            // A null input yields an empty list, not null.
            if (infos != null)
            {
                list = new List<VisualStudioReleaseInfo>(infos.Count);
                foreach (VisualStudioReleaseInfo info in infos)
                {
                    // Each entry is rebuilt with all its values, so the result shares no objects
                    // with the input; a null element throws when its properties are read.
                    list.Add(new VisualStudioReleaseInfo(info.type, info.OID, info.VSVersion, info.MinVer, info.MaxVer, info.EmtdcFolder, info.Supported, info.BatchFileArgs));
                }
            }
            return list;
        }
    }
}
