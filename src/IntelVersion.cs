using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UtilityCommon
{
    /// <summary>
    /// Provides a single point of conversion between the valid
    /// Registry value for the Intel version and the corresponding folder
    /// in the OS filesystem.
    /// </summary>
    public class IntelVersion
    {
        /// <summary>
        /// Parses Intel version strings from the registry or from install folder paths and formats
        /// them into keys, path segments and sort keys.
        /// </summary>
        private string major;
        private string minor;
        private string revision;

        /// <summary>
        /// Provides a single point of conversion between the valid
        /// Registry value for the Intel version and the corresponding folder
        /// in the OS filesystem.
        /// The format for the Reg value is Major.Minor.Revision for newer versions
        /// The format for the Reg value is MajorMinor for older versions
        /// </summary>
        
        public IntelVersion()
        {
            IsValid = false;
        }
        public bool bIs32Bit { get; private set; }

        public int iMajor { get; private set; }

        public int iMinor { get; private set; }

        public int iRevision
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(revision))
                    {
                        int value = 0;
                        // A missing, non-numeric or negative revision reads as 0.
                        if (int.TryParse(revision, out value) && value >= 0)
                        {
                            return value;
                        }
                    }
                }
                catch
                {
                }
                return 0;
            }
        }

        public bool IsValid { get; private set; }

        public string Major
        {
            get { return major; }
        }

        public string Minor
        {
            get { return minor; }
        }

        public string Revision
        {
            get { return revision; }
        }
        
        public static IntelVersion FromReg(string Value, bool bIs32Bit)
        {
        
           return new IntelVersion(Value,bIs32Bit);
        }
            
        /// <summary>
        /// Provide a function to convert the Environment Root Folder Name into an IntelVersion object.
        /// </summary>
        public static IntelVersion FromEnv(string FolderName)
        {
            
                return IntelVersion.FromPath(FolderName);
        }
            /// <summary>
            /// Provide a function to convert the Environment Root Folder Name into an IntelVersion object.
            /// </summary>
            public static IntelVersion FromPath(string FolderName)
            {
                if (string.IsNullOrEmpty(FolderName))
                {
                    return new IntelVersion();
                }

                // The 9.x checks come first; a path containing "\9.0" wins even if a later version
                // also appears in it.
                if (FolderName.Contains(@"\9.0"))
                {
                    return new IntelVersion("90");
                }
                else if (FolderName.Contains(@"\9.1"))
                {
                    return new IntelVersion("91");
                }

                string[] segs = Folders.ToSegments(FolderName);

                // allow for 10.0 or 10.1 in path. 
                if (FolderName.Contains(@"\10.0.") || FolderName.Contains(@"\10.1."))
                {
                    // Removes the first dot, so "10.1.021" becomes "101.021", which Initialize
                    // parses as major 10, minor 1, revision "021".
                    int i = Folders.IndexOfPartialKey(segs, "10.");
                    if (i > -1)
                    {
                        string s = segs[i];
                        int x = s.IndexOf('.');
                        return new IntelVersion(s.Remove(x,1));
                    }
                }

                if (FolderName.Contains(@"\11."))
                {
                    int i = Folders.IndexOfPartialKey(segs, "11.");
                    if (i > -1 && i + 1 < segs.Length)
                    {
                        // Joins "11.1" and the next segment, so "11.1\067" becomes "111.067". Without
                        // a segment after the matched one the version stays invalid.
                        return new IntelVersion(segs[i].Replace(".", "") + "." + segs[i + 1]);  
                    }
                }


                return new IntelVersion();
            }

            private IntelVersion(string RegValue)
            {
                // Path-derived versions are always treated as 32-bit, so 64-bit cannot be inferred
                // from a folder.
                Initialize(RegValue, true);
            }
            private IntelVersion(string RegValue, bool _bIs32Bit)
            {
                Initialize(RegValue, _bIs32Bit);
            }

            private void Initialize(string RegValue, bool _bIs32Bit)
            {

            bIs32Bit = _bIs32Bit;
            // Initialize sets bitness before any validation so it is kept even for invalid values.
            if (string.IsNullOrEmpty(RegValue))
                {
                    IsValid = false;
                    return;
                }

                if (RegValue.StartsWith("_"))
                {
                    // Ignore any entry that starts with "_". For X64 support, an entry is duplicated with "_" + the prior bitness entry.
                    IsValid = false;
                    return;

                }

                // "90" gives major 9 and minor 1 less; the range check always holds for these two
                // values.
                if (RegValue == "90" || RegValue == "91")
                {
                    int x = int.Parse(RegValue);
                    if (x >= 90 && x < 93)
                    {
                        iMajor = x / 10;
                        iMinor = x % 10;
                        major = iMajor.ToString();
                        minor = iMinor.ToString();
                        revision = null;
                        IsValid = true;
                    }
                }
                else if (RegValue.StartsWith("1") && RegValue.Contains("."))
                {
                    // Parses parts 10.x.YYYY to create an IntelVersion object

                    string[] ss = RegValue.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                    // Values with other than one dot stay invalid; int.Parse throws on a
                    // non-numeric first part.
                    if (ss.Length == 2)
                    {
                        int x = int.Parse(ss[0]);
                        iMajor = x / 10;
                        iMinor = x % 10;
                        major = iMajor.ToString();
                        minor = iMinor.ToString();
                        revision = ss[1];
                        IsValid = true;
                    }
                }
                else
                {
                    IsValid = false;
                }

            // 64-bit versions are only valid from major version 15 on.
            if ((bIs32Bit == false) && (this.iMajor < 15))
            {
                IsValid = false;
            }
        }

        /// <summary>
        /// Creates a string key from the Major and Minor segments.
        /// </summary> 
        public string Key
        {
            // For 9 and 10 the key is just the major with a dot, for example "10.", so all 10.x
            // share one key.
            get
            {
                string result;
                switch (iMajor)
                {
                    case 9:
                        result = Major + ".";
                        break;
                    case 10:
                        result = Major + ".";
                        break;
                    case 11:
                        result = Major + "." + Minor;
                        break;
                    default:
                        result = Major + "." + Minor;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// The Full Form of the Intel Version is used to Match with folder names. All split with dots.
        /// </summary>
        /// <value></value>
        public string Full
        {
            get
            {
                string result;
                switch (iMajor)
                {
                    case 9:
                        // intel 9.0, 9.1 had a funny format - no revision
                        result = Major + "." + Minor;
                        break;
                    case 10:
                        result = Major + "." + Minor + "." + Revision;
                        break;
                    case 11:
                        result = Major + "." + Minor + "." + Revision;
                        break;
                    default:
                        result = Major + "." + Minor + "." + Revision;
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// Even though now the Name and Full are the same, they mean different things.
        /// </summary>
        public string Name
        {
            get { return Full; }
        }

        public Version VersionNumber
        {
            get
            {
                Version v = null;
                // A Name that does not parse, such as one with an empty revision, yields 0.0.0.
                if (Version.TryParse(Name, out v))
                {
                    return v;
                }

                return new Version(0, 0, 0);
            }
        }

        public string Build
        {
            get { return Revision; }
        }

        public string PathSeg
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                switch (iMajor)
                {
                    case 9:
                        sb.AppendFormat("{0}.{1}", Major, Minor);
                        break;
                    case 10:
                        sb.AppendFormat("{0}.{1}.{2}", Major, Minor, Revision);
                        break;
                    case 11:
                        // From major 11 on the revision is a subfolder, for example "11.1\067";
                        // for 10 it stays in the dotted name.
                        sb.AppendFormat("{0}.{1}\\{2}", Major, Minor, Revision);
                        break;
                    default:
                        sb.AppendFormat("{0}.{1}\\{2}", Major, Minor, Revision);
                        break;
                }
                return sb.ToString();
            }
        }

        

        /// <summary>
        /// The OED program names folders containing settings
        /// for the different compiler versions.
        /// Intel have used 2 different styles for their folders,
        /// 1)   "version number with . delimiters, plus any extra
        /// without delimiters..
        /// 2)  "version number"    with rev to "version number"
        /// </summary>
        public string RegSeg
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                switch (iMajor)
                {
                    case 9:
                        sb.AppendFormat("{0}{1}", Major, Minor);
                        break;
                    case 10:
                        sb.AppendFormat("{0}{1}.{2}", Major, Minor, Revision);
                        break;
                    case 11:
                        sb.AppendFormat("{0}{1}.{2}", Major, Minor, Revision);
                        break;
                    default:
                        sb.AppendFormat("{0}{1}.{2}", Major, Minor, Revision);
                        break;
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Lets the caller get a string that will provide the proper
        /// sort order
        /// "xx.y.zzz 32-bit"    and    "xx.y.zzz 64-bit"
        /// </summary>
        public string sFmSortKey
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                switch (iMajor)
                {
                    case 9:
                        // The leading zero keeps 9.x before two-digit majors in string order, for
                        // example "091. 000 32-bit".
                        sb.AppendFormat("0{0}{1}. 000", Major, Minor);
                        break;
                    case 10:
                        // The revision is padded on the left to width 4 with spaces, so "67"
                        // becomes "  67" and sorts as a string.
                        sb.AppendFormat("{0}{1}.{2,4}",
                            Major, Minor, Revision);
                        break;
                    case 11:
                        sb.AppendFormat("{0}{1}.{2,4}",
                           Major, Minor, Revision);
                        break;
                    default:
                        sb.AppendFormat("{0}{1}.{2,4}",
                        Major, Minor, Revision);
                        break;
                }
                if (bIs32Bit)
                {
                    sb.Append(" 32-bit");
                }
                else
                {
                    sb.Append(" 64-bit");
                }

                return sb.ToString();
            }
        }

        // Since essentially the same as sFmSortKey,but using Version,
        // we should consider deprecating the sFmSortKey in favor
        // of the Version / FmSortKey version below
        public Version FmSortKey
        {
            get
            {
                // the bitness is stored in the last segment of the version
                int bitByte = bIs32Bit ? 32 : 64;
                 // Build is -1 when Name has no revision, such as 9.x; it then counts as 0.
                 return new Version(this.VersionNumber.Major, this.VersionNumber.Minor, Math.Max(this.VersionNumber.Build, 0), bitByte);

            }
        }
        
    } // end of class IntelVersion
}
