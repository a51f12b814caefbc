/*
 * Detects Visual Studio 2017, 2019, 2022 and 2026 installations and scores how complete each one
 * looks. A caller turns a path description into a VS20xxInfo with ProcessDefaultFolderInstallation
 * or ProcessCustomFolderInstallation, builds the year-specific object through Create, then calls
 * SetFromInfo and after it Detect. Detect builds every folder path from the install folder, folder
 * version, HexID, year and edition that SetFromInfo stores, so the order matters. Both methods add
 * points to Score1, which is compared with Score2 and fixed thresholds to decide whether the
 * installation is rejected, displayed or counted as installed. Missing helper batch files become
 * warnings and conflict entries during Detect, and the name, sort-key and OID properties only
 * format the stored values.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
    //  ==========================================================================
    ///  <summary>
    ///  A group of classes for managing VisualStudio 2017 through 2026
    ///  detection and configuration
    ///  </summary>
    //  ==========================================================================
    public class VisualStudio20xxBase : BaseInfo, IMedic
    {
        //  ======================================================================
        #region Confidence Score Predicates
        //  ======================================================================

        protected const int REJECTION_THRESHOLD = 7;
        /// <summary>
        /// Thresholds compared with Score1. A score of 3 to 7 is both displayed and rejected.
        /// MAX_SCORE plus one point for each expected batch file gives Score2, the highest Score1
        /// that SetFromInfo and Detect can reach together.
        /// </summary>
        protected const int DISPLAY_THRESHOLD = 3;
        protected const int MAX_SCORE = 10;

        #endregion

        //  ======================================================================
        #region Private Member Variables
        //  ======================================================================

        private string PrivateRegFile;

        #endregion

        //  ======================================================================
        #region Member Variables
        //  ======================================================================

        protected readonly static string PRIVATEREGISTRY_FILENAME = "privateregistry.bin";

        protected static readonly string WDEXPRESS_EDITION = "WDExpress";
        protected static readonly string COMMUNITY_EDITION = "Community";
        protected static readonly string PROFESSIONAL_EDITION = "Professional";
        protected static readonly string ENTERPRISE_EDITION = "Enterprise";
        protected static readonly string INSIDERS_EDITION = "Insiders";

        /// <summary>
        /// Array order gives each edition's position in GetEditionIndex: WDExpress 1, Community 2,
        /// Professional 3, Enterprise 4. Insiders is not listed, so it gets index 0 there even
        /// though IsEditionValid accepts it.
        /// </summary>
        protected static readonly string[] EditionNames = new string[] {
            WDEXPRESS_EDITION  ,  COMMUNITY_EDITION    ,
            PROFESSIONAL_EDITION, ENTERPRISE_EDITION
        };

        /// <summary>
        /// The {0} placeholder takes HexID, giving the per-installation uninstall key read by
        /// SetFromInfo.
        /// </summary>
        private static readonly string REGISTRY_UNINSTALL_PATH = @"Software\Microsoft\Windows\Currentversion\Uninstall\{0}";
        private static readonly string DISPLAY_VERSION = "DisplayVersion";

        protected static readonly string FOLDER_DOES_NOT_EXIST = "Folder does not exist";

        //  ======================================================================

        #endregion

        //  ======================================================================
        #region Static Methods
        //  ======================================================================

        protected static int        GetEditionIndex            (string edition)
        {
            // Returns the 1-based position of the edition in EditionNames, compared without regard
            // to case. Null, empty, Insiders and unknown names all return 0, so they sort before
            // the listed editions in SortedArrayKey.
            if (!string.IsNullOrEmpty(edition))
            {
                int n = 1;
                foreach (var e in EditionNames)
                {
                    if (string.Compare(e, edition, true) == 0)
                    {
                        return n;
                    }

                    n++;
                }
            }

            return 0;
        }

        #endregion

        //  ======================================================================
        #region Data Definition Members
        //  ======================================================================

        public eVSVersion           VS_Version                 { get; protected set; }

        /// <summary>
        /// Raw text read from devenv.isolation.ini by Detect, and the same text trimmed by
        /// ExtractVersion.
        /// </summary>
        protected string            DisplayVersionRaw          { get; private set; }
        protected string            DisplayVersion             { get; private set; }

        /// <summary>
        /// Trimmed DisplayVersion value read from the uninstall registry key by SetFromInfo, before
        /// ExtractVersion cuts it.
        /// </summary>
        protected string            InstalledVersionRaw        { get; private set; }
        /// <summary>
        /// Returns the cleaned uninstall version, not InstalledVersionRaw.
        /// </summary>
        protected string            InstalledVersion           { get { return UninstallDisplayVersion; } }
        public    System.Version    vInstalledVersion
        {
            get
            {
                System.Version rv = null;
                // TryParse needs two to four numeric parts, so an empty version or one with
                // trailing text such as "17.8.3 preview" gives null.
                if (System.Version.TryParse(InstalledVersion, out rv))
                {
                    return rv;
                }

                return null;
            }
        }

        public string               UninstallDisplayVersion    { get; protected set; }

        public string               HexID                      { get; protected set; }

        public string               REQUIRED_YEAR              { get; protected set; }
        protected string            Year                       { get; set; }
        protected string            Edition                    { get; set; }
        protected string            EditionDisplayName
        {
            get
            {
                string edition = Edition;
                // Only WDExpress is renamed, compared without regard to case. Every other edition,
                // including an empty one, is shown as stored.
                if (string.Compare(edition, WDEXPRESS_EDITION, true) == 0)
                {
                    edition = "Desktop Express";
                }

                return edition;
            }
        }

        public string               InstallFolder              { get; protected set; }

        protected string            VCppFolder                 { get; set; }
        protected string            VCppToolsMsvcFolder        { get; set; }

        public string               FolderVersion              { get; protected set; }
        protected string            VersionFolder              { get; set; }
        protected string            BinFolder                  { get; set; }
        protected string            LibFolder                  { get; set; }

        protected string            PrivateRegFolder           { get; private set; }
        protected bool              bHasPrivateRegFile         { get; set; }

        protected string            VS20xxINSTALLDIR_Name      { get; set; }
        protected string            VS20xxINSTALLDIR_Path      { get; private set; }
        protected string            VS20xxINSTALLDIR_Status    { get; private set; }

        #endregion

        //  ======================================================================
        #region Interface IMedic Implementation
        //  ======================================================================

        public int                  Score1                     { get; protected set; }
        public int                  Score2                     { get; protected set; }

        public bool                 IsRejected                 { get { return Score1 <=  REJECTION_THRESHOLD; } }
        public bool                 IsDisplayed                { get { return Score1 >=  DISPLAY_THRESHOLD; } }
        /// <summary>
        /// With Score2 at 13, Score1 must be at least 12, so at most one point may be missing for
        /// the installation to count as installed.
        /// </summary>
        public bool                 IsInstalled                { get { return Score1 >= (Score2 - 1); } }

        //  ------------------------------------------------------------------------

        protected void              SetSupportsV5              ()
        {
            // Reads VS_Version, so each subclass constructor must assign VS_Version before calling
            // this.
            bSupportsV5 = VS_Version.bSupportsV5();
        }

        public bool                 bSupportsV5                { get; private set; }

        #endregion

        //  ======================================================================
        #region Selection/Name/Display Properties
        //  ======================================================================

        public string               DllSortKey
        {
            get
            {
                // The three-digit zero padding keeps string order equal to numeric order for
                // values up to 999; a value of 7 gives "VS 007".
                return string.Format("VS {0:D3}", (int)VS_Version);
            }
        }

        public string               SelectionName
        {
            get
            {
                string selection = string.Format("VS {0} {1}", Year, EditionDisplayName);
                return selection;
            }
        }

        public string               SelectionFullName
        {
            get
            {
                string selection = string.Format("Visual Studio {0} {1}", Year, EditionDisplayName);
                return selection;
            }
        }

        public bool                 Supports32Bit
        {
            get
            {
                return VS_Version.Supports32Bit();
            }
        }

        public bool                 Supports64Bit
        {
            get
            {
                return VS_Version.Supports64Bit();
            }
        }


        public string               Name
        {
            get
            {
                string Name = "";
                // When the ini file gave no version, the name carries two versions instead of
                // three. For example, "VS 2022 Community (17.8.3, 14.38.33130)" when the uninstall
                // version is 17.8.3 and the folder version is 14.38.33130.
                if (string.IsNullOrEmpty(DisplayVersion))
                {
                    Name = string.Format(
                            "VS {0} {1} ({2}, {3})",
                            Year,
                            EditionDisplayName,
                            UninstallDisplayVersion,
                            FolderVersion);
                }
                else
                {
                    Name = string.Format(
                            "VS {0} {1} ({2}, {3}, {4})",
                            Year,
                            EditionDisplayName,
                            DisplayVersion,
                            UninstallDisplayVersion,
                            FolderVersion);
                }

                return Name;
            }
        }

        public string               DisplayName
        {
            get
            {
                string DisplayName = "";
                // Same layout as Name, with the full product wording.
                if (string.IsNullOrEmpty(DisplayVersion))
                {
                    DisplayName = string.Format(
                            "Visual Studio {0} {1} ({2}, {3})",
                            Year,
                            EditionDisplayName,
                            UninstallDisplayVersion,
                            FolderVersion);
                }
                else
                {
                    DisplayName = string.Format(
                            "Visual Studio {0} {1} ({2}, {3}, {4})",
                            Year,
                            EditionDisplayName,
                            DisplayVersion,
                            UninstallDisplayVersion,
                            FolderVersion);
                }

                return DisplayName;
            }
        }

        public    string            ReinstallName
        {
            get
            {
                // This text fills the warning messages raised by the batch file checks in Detect.
                string name = string.Format("Visual Studio {0} {1}", Year, EditionDisplayName);
                return name;
            }
        }

        #endregion

        //  ======================================================================
        #region Sort Key
        //  ======================================================================

        public string               SortedArrayKey
        {
            get
            {
                // The key orders by year, then the VS_Version value, then edition index, then
                // uninstall version. For example, year 2022, a VS_Version value of 5, Community
                // (index 2) and version 17.8.3 give "2022.05.02_17.8.3".
                int vsId = (int) VS_Version;
                int edIx = GetEditionIndex(Edition);

                // The zero placeholder keeps entries without an uninstall version before versioned
                // ones that share the same prefix.
                string strVersion = !string.IsNullOrEmpty(UninstallDisplayVersion) ? UninstallDisplayVersion : "00.0.00000";

                return string.Format("{0}.{1:D2}.{2:D2}_{3}", Year, vsId, edIx, strVersion);
            }
        }

        #endregion

        //  ======================================================================
        #region Constructor
        //  ======================================================================


        //  ----------------------------------------------------------------------
        #region Factory
        //  ----------------------------------------------------------------------

        public static VisualStudio20xxBase
                                    Create                     (eVSVersion vsversion, string Year)
        {
            // Year is matched without regard to case and only picks the subclass. The Year
            // property stays empty until SetFromInfo stores it.
            if (string.Compare(Year, "2017", true) == 0)
            {
                return new VisualStudio2017Info(vsversion);
            }

            if (string.Compare(Year, "2019", true) == 0)
            {
                return new VisualStudio2019Info(vsversion);
            }

            if (string.Compare(Year, "2022", true) == 0)
            {
                return new VisualStudio2022Info(vsversion);
            }

            if (string.Compare(Year, "2026", true) == 0)
            {
                return new VisualStudio2026Info(vsversion);
            }

            // Any other year yields null, so callers must check the result before calling
            // SetFromInfo.
            return null;
        }

        #endregion

        //  ----------------------------------------------------------------------
 
        protected                   VisualStudio20xxBase       ()
        {
            // Runs before the subclass constructor body, so VS_Version and the environment
            // variable name are not yet set here.
            bHasPrivateRegFile = false;

            Score1 = 0;
            // 10 plus two vcvars files plus one vsdevcmd file gives 13, matching the most points
            // SetFromInfo (3) and Detect (10) can add together.
            Score2 = MAX_SCORE + nVcvarsBatFilesExpected + nCommon7BatExpected;

            // Every string property starts as "" so the formatting properties and path building
            // never see null from construction.
            Initialize();
        }

        //  ----------------------------------------------------------------------

        private void                Initialize                 ()
        {
            DisplayVersionRaw       = "";
            DisplayVersion          = "";
            InstalledVersionRaw     = "";
            UninstallDisplayVersion = "";
            HexID                   = "";

            Year                    = "";
            Edition                 = "";
            InstallFolder           = "";
            VCppFolder              = "";
            VCppToolsMsvcFolder     = "";

            FolderVersion           = "";
            VersionFolder           = "";
            BinFolder               = "";
            LibFolder               = "";

            PrivateRegFolder        = "";
            PrivateRegFile          = "";
            bHasPrivateRegFile      = false;

            VS20xxINSTALLDIR_Path   = "";
            VS20xxINSTALLDIR_Status = "";
        }

        #endregion

        //  ======================================================================
        #region Info Processing
        //  ======================================================================


        //  ----------------------------------------------------------------------
        #region SetFromInfo
        //  ----------------------------------------------------------------------

        public bool                 SetFromInfo                (string _hexID, VS20xxInfo info,
                                                                string _VersionFolder)
        {
            // Returns true only when the ID is non-empty, info is non-null, and both year and
            // edition pass validation. Score1 gains one point for each of these three steps, so a
            // caller that ignores the result still sees partial credit. Exceptions are swallowed
            // and leave the values assigned so far.
            bool rv = false;

            try
            {
                if (!string.IsNullOrEmpty(_hexID))
                {
                    HexID = _hexID;
                    // HexID is replaced only by a non-empty ID. With an empty ID, the registry
                    // step below still uses any HexID stored by an earlier call.
                    Score1++;

                    if (info != null)
                    {
                        Year            = info.Year;
                        Edition         = info.Edition;
                        InstallFolder   = info.InstallFolder;

                        // The edition point depends on the year point, so an invalid year such as
                        // "18" also blocks the edition point and the true result.
                        if (IsYearValid(info.Year))
                        {
                            Score1++;

                            if (IsEditionValid(info.Edition))
                            {
                                Score1++;
                                rv = true;
                            }
                        }

                        // An empty folder version keeps the previous value, which is "" after
                        // construction. Detect then builds VersionFolder as the MSVC folder
                        // itself.
                        if (!string.IsNullOrEmpty(_VersionFolder))
                        {
                            FolderVersion = _VersionFolder;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (!string.IsNullOrEmpty(HexID))
                {
                    string path = string.Format(REGISTRY_UNINSTALL_PATH, HexID);
                    // The 32-bit registry view is read, so the uninstall key is looked up under
                    // that view even on 64-bit Windows.
                    RegistryKey roMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    if (roMachine != null)
                    {
                        RegistryKey roUninstall = roMachine.OpenSubKey(path);
                        if (roUninstall != null)
                        {
                            // A value that is not a string makes the cast throw, which the empty
                            // catch turns into no version.
                            string value = (string)roUninstall.GetValue(DISPLAY_VERSION);
                            roUninstall.Close();
                            if (!string.IsNullOrEmpty(value))
                            {
                                value = value.Trim();
                            }

                            // The trim step can empty a whitespace-only value, so it is checked
                            // again before both version properties are set.
                            if (!string.IsNullOrEmpty(value))
                            {
                                InstalledVersionRaw     = value;
                                UninstallDisplayVersion = ExtractVersion(value);
                            }
                        }
                    }
                }
            }
            catch { }

            return rv;
        }

        #endregion

        //  ----------------------------------------------------------------------
        #region Detect/GetConflicts
        //  ----------------------------------------------------------------------

        public override void        Detect                     ()
        {
            // A new list is made on each call, so conflicts from an earlier Detect are dropped.
            // Score1 is not reset, though: points add to those from SetFromInfo and from any
            // earlier Detect.
            Conflicts = new ConflictList();

            try
            {
                // An exception in this block, such as Path.Combine rejecting a null install
                // folder, stops the later assignments. Those paths then keep their earlier values
                // for the existence checks below.
                VCppFolder              = Path.Combine(InstallFolder, "VC");
                VCppToolsMsvcFolder     = Path.Combine(InstallFolder, "VC", "Tools", "MSVC");

                VersionFolder           = Path.Combine(VCppToolsMsvcFolder, FolderVersion);
                BinFolder               = Path.Combine(VersionFolder, "bin");
                LibFolder               = Path.Combine(VersionFolder, "lib");

                PrivateRegFolder        = GetPrivateRegFolder(HexID);
                PrivateRegFile          = Path.Combine(PrivateRegFolder, PRIVATEREGISTRY_FILENAME);
            }
            catch { }

            //  ----------------------------------------

            VS20xxINSTALLDIR_Path = "";
            VS20xxINSTALLDIR_Status = "";
            try
            {
                // VS20xxINSTALLDIR_Name comes from the subclass constructor. A failure such as a
                // null name leaves the path empty and stores the exception message as the status.
                VS20xxINSTALLDIR_Path = Environment.GetEnvironmentVariable(VS20xxINSTALLDIR_Name, EnvironmentVariableTarget.Machine);
            }
            catch (Exception e)
            {
                VS20xxINSTALLDIR_Status = e.Message;
            }

            //  ----------------------------------------

            DisplayVersionRaw = GetDisplayVersion(InstallFolder, Year, Edition);
            // For 2026, or when the ini file has no usable entry, DisplayVersion stays empty and
            // Name and DisplayName use their two-version form.
            DisplayVersion    = ExtractVersion(DisplayVersionRaw);

            //  ----------------------------------------

            int score1_vcvars  = ProcessVcvarsBatFiles();
            int score1_vsdev   = ProcessCommon7BatFiles();

            //  ----------------------------------------

            try
            {
                // Each folder earns a point only if every folder above it in the chain exists. For
                // example, an install where everything exists up to bin but lib is missing earns 5
                // of the 6 points.
                if (!string.IsNullOrEmpty(InstallFolder) && Directory.Exists(InstallFolder))
                {
                    Score1++;

                    if (!string.IsNullOrEmpty(VCppFolder) && Directory.Exists(VCppFolder))
                    {
                        Score1++;

                        if (!string.IsNullOrEmpty(VCppToolsMsvcFolder) && Directory.Exists(VCppToolsMsvcFolder))
                        {
                            Score1++;

                            if (!string.IsNullOrEmpty(VersionFolder) && Directory.Exists(VersionFolder))
                            {
                                Score1++;

                                if (!string.IsNullOrEmpty(BinFolder) && Directory.Exists(BinFolder))
                                {
                                    Score1++;

                                    if (!string.IsNullOrEmpty(LibFolder) && Directory.Exists(LibFolder))
                                    {
                                        Score1++;
                                    }
                                }
                            }
                        }
                    }
                }

                // File.Exists returns false for an empty or invalid path instead of throwing, so a
                // missing private registry folder simply earns no point.
                if (File.Exists(PrivateRegFile))
                {
                    bHasPrivateRegFile = true;
                    Score1++;
                }
            }
            catch { }

            Score1 += score1_vcvars + score1_vsdev;
        }

        //  ------------------------------------------------------------------------

        static private int          nVcvarsBatFilesExpected    { get { return VcvarsBatFiles.Length; } }

        //  ------------------------------------------------------------------------

        private static readonly string[] VcvarsBatFiles     = new string[]
                                        {
                                            "vcvars32.bat"      , "vcvars64.bat"
                                        };

        //  ----------------------------------------

        int                         ProcessVcvarsBatFiles      ()
        {
            // Scores one point per vcvars file found under VC\Auxiliary\Build and returns the
            // total without touching Score1. When the folder itself is absent, it returns 0 and
            // raises no warnings. Only files missing from an existing folder register a warning
            // and a conflict entry.
            int score1 = 0;

            try
            {
                string folder = Path.Combine(VCppFolder, "Auxiliary", "Build");

                if (Directory.Exists(folder))
                {
                    foreach (var file in VcvarsBatFiles)
                    {
                        string filename = Path.Combine(folder, file);
                        if (File.Exists(filename))
                        {
                            score1++;
                        }
                        else
                        {
                            // The index returned by ActionMgr.Register links the conflict entry
                            // below to its warning.
                            int Index1 = ActionMgr.Register(new ActionWarn(
                                                            string.Format(
"{0} is missing the following required file:\n\n{1}\n\nThis may cause an Intel oneAPI FORTRAN Compiler to not be able to detect or use {0}\n\nTo resolve this issue:\n\n1. Ensure that the {0} 'Desktop Development with C++' workload is installed",
                                    ReinstallName, filename
                                )));

                            Conflicts.Add(Index1, string.Format("{0}Missing: {1}", Tab1, filename));
                        }
                    }
                }
            }
            catch { }

            return score1;
        }

        //  ------------------------------------------------------------------------

        static private int          nCommon7BatExpected        { get { return Common7BatFiles.Length; } }

        //  ------------------------------------------------------------------------

        private static readonly string[] Common7BatFiles    = new string[]
                                        {
                                            "vsdevcmd.bat"
                                        };

        //  ----------------------------------------

        int                         ProcessCommon7BatFiles     ()
        {
            // Works like ProcessVcvarsBatFiles, checking Common7\Tools under the install folder
            // for vsdevcmd.bat.
            int score1 = 0;

            try
            {
                string folder = Path.Combine(InstallFolder, "Common7", "Tools");

                if (Directory.Exists(folder))
                {
                    foreach (var file in Common7BatFiles)
                    {
                        string filename = Path.Combine(folder, file);
                        if (File.Exists(filename))
                        {
                            score1++;
                        }
                        else
                        {
                            // The warning index links the conflict entry to this action, as in the
                            // vcvars check.
                            int Index1 = ActionMgr.Register(new ActionWarn(
                                                            string.Format(
"{0} is missing the following required file:\n\n{1}\n\nThis may cause an Intel oneAPI FORTRAN Compiler to not be able to detect or use {0}\n\nTo resolve this issue:\n\n1. Ensure that the {0} 'Desktop Development with C++' workload is installed",
                                    ReinstallName, filename
                                )));

                            Conflicts.Add(Index1, string.Format("{0}Missing: {1}", Tab1, filename));
                        }
                    }
                }
            }
            catch { }

            return score1;
        }

        //  ------------------------------------------------------------------------

        public override void        GetConflicts               ()
        {
            DetectConflicts();
        }

        //  ------------------------------------------------------------------------

        protected override void     DetectConflicts             ()
        {
        }

        #endregion

        //  ----------------------------------------------------------------------
        #region Common Utilities
        //  ----------------------------------------------------------------------

        public static eVSVersion    GetVSVersion               (string Year, string Edition)
        {
            // Year and edition are compared without regard to case. Professional and Enterprise
            // map to the same family value for each year. 2022 has no Express mapping, and 2026
            // uses Insiders in place of Express. Any unmatched pair returns Unknown.
            if (string.Compare(Year, "2017", true) == 0)
            {
                if (string.Compare(Edition, WDEXPRESS_EDITION, true) == 0)
                {
                    return eVSVersion.VS2017Express;
                }
                if (string.Compare(Edition, COMMUNITY_EDITION, true) == 0)
                {
                    return eVSVersion.VS2017Community;
                }
                if (string.Compare(Edition, PROFESSIONAL_EDITION, true) == 0)
                {
                    return eVSVersion.VS2017;
                }
                if (string.Compare(Edition, ENTERPRISE_EDITION, true) == 0)
                {
                    return eVSVersion.VS2017;
                }
            }
            if (string.Compare(Year, "2019", true) == 0)
            {
                if (string.Compare(Edition, WDEXPRESS_EDITION, true) == 0)
                {
                    return eVSVersion.VS2019Express;
                }
                if (string.Compare(Edition, COMMUNITY_EDITION, true) == 0)
                {
                    return eVSVersion.VS2019Community;
                }
                if (string.Compare(Edition, PROFESSIONAL_EDITION, true) == 0)
                {
                    return eVSVersion.VS2019;
                }
                if (string.Compare(Edition, ENTERPRISE_EDITION, true) == 0)
                {
                    return eVSVersion.VS2019;
                }
            }
            if (string.Compare(Year, "2022", true) == 0)
            {
                if (string.Compare(Edition, COMMUNITY_EDITION, true) == 0)
                {
                    return eVSVersion.VS2022Community;
                }
                if (string.Compare(Edition, PROFESSIONAL_EDITION, true) == 0)
                {
                    return eVSVersion.VS2022;
                }
                if (string.Compare(Edition, ENTERPRISE_EDITION, true) == 0)
                {
                    return eVSVersion.VS2022;
                }
            }
            if (string.Compare(Year, "2026", true) == 0)
            {
                if (string.Compare(Edition, INSIDERS_EDITION, true) == 0)
                {
                    return eVSVersion.VS2026Insiders;
                }
                if (string.Compare(Edition, COMMUNITY_EDITION, true) == 0)
                {
                    return eVSVersion.VS2026Community;
                }
                if (string.Compare(Edition, PROFESSIONAL_EDITION, true) == 0)
                {
                    return eVSVersion.VS2026;
                }
                if (string.Compare(Edition, ENTERPRISE_EDITION, true) == 0)
                {
                    return eVSVersion.VS2026;
                }
            }

            return eVSVersion.Unknown;
        }

        //  ----------------------------------------

        protected static bool       IsYearValid                (string s)
        {
            // Accepts any integer string from 2015 to 2099 inclusive. The short form "18" fails,
            // so it must be turned into "2026" before SetFromInfo, as
            // ProcessDefaultFolderInstallation does.
            if (!string.IsNullOrEmpty(s))
            {
                int year = 0;
                if (int.TryParse(s, out year))
                {
                    if (2015 <= year && year <= 2099)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //  ----------------------------------------

        protected static bool       IsEditionValid             (string s)
        {
            // Accepts the five edition names without regard to case, including Insiders, which
            // GetEditionIndex does not rank.
            if (!string.IsNullOrEmpty(s))
            {
                if (string.Compare(s, COMMUNITY_EDITION, true) == 0)
                {
                    return true;
                }
                if (string.Compare(s, PROFESSIONAL_EDITION, true) == 0)
                {
                    return true;
                }
                if (string.Compare(s, ENTERPRISE_EDITION, true) == 0)
                {
                    return true;
                }
                if (string.Compare(s, WDEXPRESS_EDITION, true) == 0)
                {
                    return true;
                }
                if (string.Compare(s, INSIDERS_EDITION, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        //  ----------------------------------------

        protected static string     GetPrivateRegFolder        (string HexID)
        {
            // Searches the top-level folders under LocalApplicationData\Microsoft\VisualStudio for
            // a name ending in "_" plus the HexID, matched without regard to case. For example, ID
            // abcd1234 matches a folder named 17.0_abcd1234. The first match in enumeration order
            // wins, and "" is returned when there is no ID, no root or no match.
            try
            {
                if (!string.IsNullOrEmpty(HexID))
                {
                    string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "VisualStudio");
                    if (Directory.Exists(root))
                    {
                        string[] Folders = Directory.GetDirectories(root, "*.*", SearchOption.TopDirectoryOnly);
                        if (!Folders.IsNullOrEmpty())
                        {
                            string suffix = "_" + HexID;

                            foreach (var f in Folders)
                            {
                                if (!string.IsNullOrEmpty(f) && f.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    string privateregfolder = Path.Combine(root, f);
                                    return privateregfolder;
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return "";
        }

        //  ----------------------------------------

        public static VS20xxInfo    ProcessDefaultFolderInstallation(string ApplicationDescription)
        {
            // Each value starts as "", so a failed parse still yields a VS20xxInfo with empty
            // fields rather than null.
            string InstallFolder = "";
            string Year          = "";
            string Edition       = "";

            try
            {
                if (!string.IsNullOrEmpty(ApplicationDescription))
                {
                    // Every leading '@' is removed before splitting into segments.
                    ApplicationDescription = ApplicationDescription.TrimStart(new char[] { '@' });
                    if (!string.IsNullOrEmpty(ApplicationDescription))
                    {
                        string[] Segments = Folders.ToSegments(ApplicationDescription);
                        int length = Segments.Length;
                        int i;
                        for (i = 0; i < length; i++)
                        {
                            // The first segment starting with "20", or exactly "18", is taken as
                            // the year, and the segment after it, if any, as the edition.
                            if (Segments[i].StartsWith("20"))
                            {
                                Year = Segments[i];
                                if (i + 1 < length)
                                {
                                    Edition = Segments[i + 1];
                                }
                                // Adding two moves i past the edition, so the clearing loop below
                                // keeps the segments up to and including the edition. With
                                // segments A, Program Files, 2022, Community, Common7, IDE, the
                                // year is at 2 and i becomes 4, leaving A through Community.
                                i += 2;
                                break;
                            }
                            else if (string.Compare(Segments[i], "18") == 0)
                            {
                                Year = Segments[i];
                                if (i + 1 < length)
                                {
                                    Edition = Segments[i + 1];
                                }
                                i += 2;
                                break;
                            }
                        }

                        // When no year segment is found, i already equals length, nothing is
                        // cleared, and the whole description becomes the install folder.
                        for (; i < length; i++)
                        {
                            Segments[i] = null;
                        }

                        Segments      = Segments.RemoveNulls();
                        InstallFolder = Folders.Join(Segments);
                    }
                }
            }
            catch { }

            //  If Microsoft is going to insist on renaming it from 2026 to 18, so be it ...

            if (Year == "18")
            {
                // The short form is mapped after parsing, so IsYearValid and Create receive
                // "2026".
                Year = "2026";
            }

            return new VS20xxInfo(InstallFolder, Year, Edition);
        }

        //  ----------------------------------------

        public static VS20xxInfo    ProcessCustomFolderInstallation(string ApplicationDescription, string ApplicationName)
        {
            // Takes the install folder from the path before the first Common7 and the year from
            // the application name. It then tries to read the edition from an installed program
            // whose location matches that folder.
            string InstallFolder = "";
            string Year          = "";
            string Edition       = "";

            if (!string.IsNullOrEmpty(ApplicationDescription))
            {
                ApplicationDescription = ApplicationDescription.TrimStart(new char[] { '@' });
                // The match must not be at position 0, and the character just before Common7 is
                // dropped. For example, C:\VS\Common7\IDE\devenv.exe gives C:\VS.
                int n = ApplicationDescription.IndexOf("Common7", 0, StringComparison.InvariantCultureIgnoreCase);
                if (n > 0)
                {
                    InstallFolder = ApplicationDescription.Substring(0, n - 1);
                }
            }

            if (!string.IsNullOrEmpty(ApplicationName))
            {
                // A "20" at position 0 is not used, nor one without four characters from it. The
                // year is the four characters starting at the match and is kept only when it is
                // 2017 or later.
                int n = ApplicationName.IndexOf("20");
                int Year1 = 0;
                if (n > 0 && n + 4 <= ApplicationName.Length)
                {
                    if (int.TryParse(ApplicationName.Substring(n, 4), out Year1))
                    {
                        if (Year1 >= 2017)
                        {
                            Year = Year1.ToString();
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(InstallFolder) && !string.IsNullOrEmpty(Year))
            {
                // Install locations are compared with the folder without regard to case. The
                // edition is the last space-separated word before the year in the program's
                // display name, so "Visual Studio Professional 2019" gives Professional.
                foreach (UninstallInfo Program in InstalledPrograms.ProgramsList)
                {
                    if (Program != null)
                    {
                        if (!string.IsNullOrEmpty(Program.InstallLocation))
                        {
                            if (string.Compare(Program.InstallLocation, InstallFolder, true) == 0)
                            {
                                // A year at the very start of the display name, or one not
                                // present, gives no edition from this entry.
                                int n = Program.DisplayName.IndexOf(Year);
                                if (n > 0)
                                {
                                    string[] Pieces  = Program.DisplayName.Substring(0, n).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (Strings.Length(Pieces) > 0)
                                    {
                                        Edition = Pieces[Pieces.Length - 1];
                                        // Only words longer than five characters end the search. A
                                        // shorter word stays in Edition and is returned at the end
                                        // unless a later entry replaces it.
                                        if (!string.IsNullOrEmpty(Edition) && Edition.Length > 5)
                                        {
                                            return new VS20xxInfo(InstallFolder, Year, Edition);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return new VS20xxInfo(InstallFolder, Year, Edition);
        }

        //  ----------------------------------------

        protected static string     GetDisplayVersion          (string InstallFolder, string Year, string Edition)
        {
            // Only 2017, 2019 and 2022, compared with case, with a non-empty edition and an
            // existing install folder, read Common7\IDE\devenv.isolation.ini. Every other case
            // returns "".
            string DisplayVersion = "";

            try
            {
                if (!string.IsNullOrEmpty(InstallFolder) && Directory.Exists(InstallFolder))
                {
                    if (!string.IsNullOrEmpty(Year))
                    {
                        if (string.Compare(Year,"2017") == 0 || string.Compare(Year, "2019") == 0 || string.Compare(Year,"2022") == 0)
                        {
                            if (!string.IsNullOrEmpty(Edition))
                            {
                                DisplayVersion = GetDisplayVersionFromFile(Path.Combine(InstallFolder, "Common7\\IDE\\devenv.isolation.ini"));
                            }
                        }
                    }
                }
            }
            catch { }

            return DisplayVersion;
        }

        //  ----------------------------------------

        private static string       GetDisplayVersionFromFile  (string FileName)
        {
            // Finds the first line containing [Info], then from that line on takes the first line
            // starting with DisplayVersion, compared without regard to case. It returns the
            // trimmed text after its first '='. For example, "DisplayVersion=17.4.2" gives 17.4.2.
            string DisplayVersion = "";

            try
            {
                if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
                {
                    string[] Lines = File.ReadAllLines(FileName);
                    if (!Lines.IsNullOrEmpty())
                    {
                        //  Find the [Info] line

                        bool bFound = false;
                        int nLines = Strings.Length(Lines);
                        int iLine;
                        for (iLine = 0; iLine < nLines; iLine++)
                        {
                            string line = Lines[iLine];
                            if (!string.IsNullOrEmpty(line))
                            {
                                if (line.Contains("[Info]"))
                                {
                                    bFound = true;
                                    break;
                                }
                            }
                        }

                        //  Find DisplayVersion line to extract version

                        if (bFound)
                        {
                            // The search resumes at the [Info] line itself and does not stop at a
                            // later section header.
                            for (; iLine < nLines; iLine++)
                            {
                                string line = Lines[iLine];
                                if (!string.IsNullOrEmpty(line))
                                {
                                    if (line.StartsWith("DisplayVersion", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        int n = line.IndexOf("=");
                                        // A matching line without '=' ends the search with "",
                                        // because the value is taken only from the first matching
                                        // line.
                                        if (n <= 0)
                                        {
                                            break;
                                        }

                                        string result = line.Substring(n + 1);
                                        if (!string.IsNullOrEmpty(result))
                                        {
                                            result = result.Trim();
                                        }

                                        if (string.IsNullOrEmpty(result))
                                        {
                                            break;
                                        }

                                        DisplayVersion = result;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return DisplayVersion;
        }

        //  ----------------------------------------

        public string       GetOID(eTarget target)
        {
            // Enterprise shares its family with Professional, so its OID names the edition.
            string edition = string.Compare(Edition, ENTERPRISE_EDITION, true) == 0 ? "Ent" : "";
            // The OID is the version prefix, then "Ent" for Enterprise only, then the target's
            // enum name.
            string oid = string.Format("{0}{1}{2}", VS_Version.ToOIDPrefix(), edition, target.ToEnumName());
            return oid;
        }

        //  ----------------------------------------

        public string       GetFamilyOID(eTarget target)
        {
            // The edition part is left out, so Professional and Enterprise of the same family
            // share this OID.
            string oid = string.Format("{0}{1}", VS_Version.ToOIDPrefix(), target.ToEnumName());
            return oid;
        }

        //  ----------------------------------------

        protected static string ExtractVersion(string Value)
        {
            // Null or empty input is returned unchanged. Otherwise the value is unquoted and
            // trimmed, then cut before the first " (" found past position 0. For example, "17.8.3
            // (preview)" gives 17.8.3.
            string InstalledVersion = Value;
            if (!string.IsNullOrEmpty(Value))
            {
                Value = DeQuote(Value);
                Value = Value.Trim();

                int n = Value.IndexOf(" (");
                if (n > 0)
                {
                    Value = Value.Substring(0, n);
                }

                InstalledVersion = Value;
            }

            return InstalledVersion;
        }

        #endregion

        #endregion
    }

    //  ==========================================================================

    public class VisualStudio2017Info : VisualStudio20xxBase
    {
        /// <summary>
        /// The base constructor has already reset every string and set Score2 when this body runs.
        /// </summary>
        public VisualStudio2017Info(eVSVersion vsversion)
        {
            VS_Version              = vsversion;

            REQUIRED_YEAR           = "2017";

            // The environment variable name is derived from VS_Version, so it must follow that
            // assignment.
            VS20xxINSTALLDIR_Name   = VS_Version.VSxxINSTALLDIR_VariableName();

            // Must come after VS_Version is set, because it reads that value.
            SetSupportsV5();
        }
    }

    //  ==========================================================================

    public class VisualStudio2019Info : VisualStudio20xxBase
    {
        public VisualStudio2019Info(eVSVersion vsversion)
        {
            VS_Version              = vsversion;

            REQUIRED_YEAR           = "2019";

            // Derived from VS_Version, which must be assigned first.
            VS20xxINSTALLDIR_Name   = VS_Version.VSxxINSTALLDIR_VariableName();

            // Must follow the VS_Version assignment, because it reads that value.
            SetSupportsV5();
        }
    }

    //  ==========================================================================

    public class VisualStudio2022Info : VisualStudio20xxBase
    {
        public VisualStudio2022Info(eVSVersion vsversion)
        {
            VS_Version              = vsversion;

            REQUIRED_YEAR           = "2022";

            // Derived from VS_Version, which must be assigned first.
            VS20xxINSTALLDIR_Name   = VS_Version.VSxxINSTALLDIR_VariableName();

            // Must follow the VS_Version assignment, because it reads that value.
            SetSupportsV5();
        }
    }

    //  ==========================================================================

    public class VisualStudio2026Info : VisualStudio20xxBase
    {
        public VisualStudio2026Info(eVSVersion vsversion)
        {
            VS_Version              = vsversion;

            REQUIRED_YEAR           = "2026";

            // Derived from VS_Version, which must be assigned first.
            VS20xxINSTALLDIR_Name   = VS_Version.VSxxINSTALLDIR_VariableName();

            // Must follow the VS_Version assignment, because it reads that value.
            SetSupportsV5();
        }
    }
}
