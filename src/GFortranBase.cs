/*
 * Detects one GFortran installation and the Windows settings that point to it. A subclass
 * constructor supplies the version name, target, registry view and expected names, and Create maps
 * each supported version value to its subclass. Detect reads up to five values under the version's
 * registry key and turns Home into absolute install and bin folders. It then reads the
 * machine-level variables, keeps the path segments that relate to Home, and searches the install
 * folder for the compiler and batch file. nRegValues and nEnvValues drive IsInstalled and
 * IsDetected, and swallowed exceptions leave fields null or from an earlier run.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Policy;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;

namespace UtilityCommon
{
    /// <summary>
    /// This is the base class for detection of GFortran
    /// 
    /// </summary>
    public abstract class GFortranBase : BaseInfo
    {
        /// <summary>
        /// Set once by the constructor. It selects the subclass in Create, decides bSupportsV5 and
        /// feeds both sort keys.
        /// </summary>
        public eGFortranVersion GF_Version { get; protected set; }
        /// <summary>
        /// Pads the version value to two digits so that text order matches numeric order up to 99:
        /// a value of 3 gives 03, which sorts before 12.
        /// </summary>
        public string SortedArrayKey
        {
            get
            {
                return ((int)GF_Version).ToString("D2");
            }
        }

        /// <summary>
        /// Number of PATH and LIBRARY_PATH segments Detect kept for this install; the GFORTRANxx
        /// variable does not add to it.
        /// </summary>
        protected int nEnvValues = 0;

        /// <summary>
        /// Name of this version's machine environment variable, set by the subclass, for example
        /// GFORTRAN46.
        /// </summary>
        protected string GFORTRANxx_Name;

        private const string LIBRARY_PATH_Name = "LIBRARY_PATH";

        // Table of internal operational paths that are maintained in windows environment to tell gfortran where things are.
        protected string LIBRARY_PATH_Value;
        /// <summary>
        /// Parallel arrays of equal length filled by Detect: LIBRARY_PATH_Exists[i] tells whether
        /// the folder LIBRARY_PATH_Segs[i] exists. They keep their earlier values when LIBRARY_PATH
        /// is not required or not set.
        /// </summary>
        protected string[] LIBRARY_PATH_Segs;
        protected bool[] LIBRARY_PATH_Exists;
        protected string LIBRARY_PATH_Expected_Seg2;

        protected string PathFull;
        protected string PATH_Value;
        /// <summary>
        /// PATH segments kept by FilterSegments for the Home folder; empty when there is no Home
        /// value.
        /// </summary>
        protected string[] GFortran_PATH_Segs;

        /// <summary>
        /// The trimmed registry Installer value, or null when it is missing or empty.
        /// </summary>
        protected string Installer;
        protected string GFORTRANxx_Value;
        protected bool GFORTRANxx_Required;

        /// <summary>
        /// Results of FindFiles under AbsInstallDir; they keep their earlier values when that
        /// folder is unknown.
        /// </summary>
        protected string[] CompilerExe;
        protected string MakeExe;
        protected string[] GFortranVarsBat;


        /// <summary>
        /// Number of the five registry values found non-empty, from 0 to nRequiredRegValues.
        /// </summary>
        protected int nRegValues = 0;
        protected RegItem Reg_BinDir;
        protected RegItem Reg_HomePath;
        protected RegItem Reg_ProductDir;
        protected RegItem Reg_Title;
        protected RegItem Reg_VersionString;

        public string BatchFile { get; protected set; }
        public string BATCH_FILENAME { get; protected set; }

        public string AbsInstallDir { get; protected set; }
        public string AbsBinDir { get; protected set; }
        /// <summary>
        /// Retrieves the install value from the registry if exists.
        /// If it does not exist, return value is null.
        /// </summary>
        public string InstallDir
        {
            // Depends on GetRegistryKeys having filled Reg_HomePath, so it is null before Detect
            // and when Home is empty.
            get
            {
                if (Reg_HomePath == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(Reg_HomePath.Value))
                {
                    return null;
                }
                return Reg_HomePath.Value;
            }
        }

        public string InstallSubDir { get; protected set; }
 
        public string FullDisplayName { get { return "GFortran " + VersionName; } }


        public string VersionName { get; protected set; }
        public Version VersionNumber { get; protected set; }
        public RegistryView RegView { get; protected set; }
        public eTarget TargetSize { get; protected set; } 
        public bool IsX64
        {
            get
            {
                if (TargetSize == eTarget.x64)
                {
                    return true;
                }
                return false;
            }
        }

        protected string GFNotRequiredInPathEnvironment { get; set; }
        /// <summary>
        /// Home with all trailing slashes removed and a single backslash added, so C:\GF46\\ and
        /// C:\GF46/ both give C:\GF46\. Null when there is no Home value.
        /// </summary>
        protected string GFORTRANxx_Expected
        {
            get
            {
                string ret = null;
                if (!string.IsNullOrEmpty(InstallDir))
                {
                    ret = InstallDir;
                    ret = ret.TrimEnd(new char[] { '\\', '/' });
                    ret = ret + "\\";
                }
                return ret;
            }
        }

        public string FamilyOID
        {
            get
            {
                return OID;
            }
        }

        /// <summary>
        /// Set by SetOID in each subclass constructor; FamilyOID returns the same value.
        /// </summary>
        public string OID { get; protected set; }

        /// <summary>
        /// False only for the 4.2.1 x86 version.
        /// </summary>
        public bool bSupportsV5 { get; protected set; }

        /// <summary>
        /// Same padding as SortedArrayKey, so a version value of 3 gives GFortran 03.
        /// </summary>
        public string DllSortKey
        {
            get
            {
                return string.Format("GFortran {0:D2}", (int)GF_Version);
            }
        }

        /// <summary>
        /// Matches the number of values GetRegistryKeys reads.
        /// </summary>
        static protected int nRequiredRegValues = 5;

        static public readonly string[] ConflictingSoftwareList = new string[] { "WinAVR", "Octave", "cygwin", "msys", "QNX", "OpenModelica", "gnubby" };
       
        public readonly string FortranCompilerName = "Gfortran.exe";
        public readonly string CCompilerName = "Gcc.exe";
        public readonly string LinkerName = "Gcc.exe";

        /// <summary>
        /// File name that Detect searches for under AbsInstallDir.
        /// </summary>
        protected string COMPILER_FILENAME = "gfortran.exe";

        /// <summary>
        /// Puts every path, registry and result field into a known empty state. The subclass
        /// constructor body runs after this, so its settings such as PATH_Expected_BatchFile,
        /// LIBRARY_PATH_Required and MustCopyDlls replace these defaults.
        /// </summary>
        public GFortranBase(eGFortranVersion _gfversion)
        {
            GF_Version = _gfversion;
            bSupportsV5 = GF_Version != eGFortranVersion.eGFortran421_x86;

            Installer = null;
            GFORTRANxx_Required = false;
            LIBRARY_PATH_Segs = null;
            LIBRARY_PATH_Exists = null;
            AbsInstallDir = null;
            AbsBinDir = null;
            InstallSubDir = "";
            PATH_Value = null;
            PathFull = null;
            GFortran_PATH_Segs = null;
            LIBRARY_PATH_Required = false;
            LIBRARY_PATH_Expected = null;
            PATH_Expected_BatchFile = "";
            PATH_Expected_Resolved = null;


            CompilerExe = null;
            GFortranVarsBat = null;
            nRegValues = 0;
            Reg_BinDir = null;
            Reg_HomePath = null;
            Reg_ProductDir = null;
            Reg_Title = null;
            Reg_VersionString = null;

            MustCopyDlls = false;
            Conflicts = new ConflictList();
        }

        /// <summary>
        /// Builds the subclass for one of six version values; any other value throws an Exception
        /// that names it.
        /// </summary>
        public static GFortranBase Create(eGFortranVersion gfversion)
        {
            switch (gfversion)
            {
                case eGFortranVersion.eGFortran421_x86:
                    return new GFortran421();

                case eGFortranVersion.eGFortran462_x86:
                    return new GFortran462();

// Two compilers for version 8
                case eGFortranVersion.eGFortran81_x86:
                    return new GFortran81x86();

                case eGFortranVersion.eGFortran81_x64:
                    return new GFortran81x64();

// Two compilers for version 13
                case eGFortranVersion.eGFortran132_x86:
                    return new GFortran132x86();

                case eGFortranVersion.eGFortran132_x64:
                    return new GFortran132x64();

                default:
                    throw new Exception(string.Format("Unable to create object for {0}. No such derived class. ", gfversion));
            }
        }


        /// <summary>
        /// True once at least one of the five registry values was found; false before Detect.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                return nRegValues > 0;
            }
        }

        /// <summary>
        /// Also true when only environment path segments matched and no registry value was found.
        /// </summary>
        protected bool IsDetected
        {
            get
            {
                if (nEnvValues > 0 || nRegValues > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Refuses in two cases. It refuses when Is64Bit() is false but the 64-bit registry view is
        /// wanted, and when VersionName is empty, since the registry path is built from it.
        /// </summary>
        protected bool CanDetect(RegistryView Specified)
        {
            if (!Is64Bit() && RegView == RegistryView.Registry64)
            {
                return false;
            }
            if (string.IsNullOrEmpty(VersionName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The order of steps matters. Registry values come first, since InstallDir reads
        /// Reg_HomePath. Next come the expected paths built from InstallDir, then the subclass hook
        /// that reads AbsBinDir. Any exception outside the inner catches ends Detect silently with
        /// the fields filled so far.
        /// </summary>
        public override void Detect()
        {
            try
            {
                if (!CanDetect(RegView))
                {
                    return;
                }

                GetRegistryKeys();
                SetExpectedPaths();
                SetDerivedExpectedPaths();

                // ===================================================
                // Get Environment Properties
                nEnvValues = 0;
                // Each variable is reset to null first and read from the machine scope only, so a
                // failed read leaves null rather than the previous value.
                GFORTRANxx_Value = null;
                try
                {
                    GFORTRANxx_Value = System.Environment.GetEnvironmentVariable(GFORTRANxx_Name, EnvironmentVariableTarget.Machine);
                }
                catch
                {
                }


                LIBRARY_PATH_Value = null;
                try
                {
                    LIBRARY_PATH_Value = System.Environment.GetEnvironmentVariable(LIBRARY_PATH_Name, EnvironmentVariableTarget.Machine);
                }
                catch
                {
                }

                PATH_Value = null;
                PathFull = null;
                try
                {
                    PATH_Value = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
                }
                catch
                {
                }
                PathFull = PATH_Value;
                
                // LIBRARY_PATH is a less-used environment variable, only checked when required.
                if (LIBRARY_PATH_Required && !string.IsNullOrEmpty(LIBRARY_PATH_Value))
                {
                    string[] Segs = ToSegments(LIBRARY_PATH_Value);
                    // Without a Home folder no segment can belong to this install, so the list is
                    // empty and adds nothing to nEnvValues.
                    if (string.IsNullOrEmpty(InstallDir))
                    {
                        Segs = new string[] { };
                    }
                    else
                    {
                        // FilterSegments decides which segments relate to InstallDir; only those
                        // are kept and counted.
                        Segs = FilterSegments(Segs, InstallDir, null);
                    }
                    this.LIBRARY_PATH_Segs = Segs;
                    this.LIBRARY_PATH_Exists = new bool[LIBRARY_PATH_Segs.Length];
                    if (this.LIBRARY_PATH_Segs.Length > 0)
                    {
                        for (int i = 0; i < LIBRARY_PATH_Segs.Length; i++)
                        {
                            // Checked one by one so each flag matches the segment at the same
                            // index.
                            LIBRARY_PATH_Exists[i] = Directory.Exists(this.LIBRARY_PATH_Segs[i]);
                        }
                    }
                    // Two kept LIBRARY_PATH segments and one kept PATH segment, for example, make
                    // nEnvValues 3.
                    nEnvValues += this.LIBRARY_PATH_Segs.Length;
                }

                // PATH is much more commonly used.
                if (!string.IsNullOrEmpty(PATH_Value))
                {
                    // PATH is checked whenever it has text, unlike LIBRARY_PATH, which is checked
                    // only when required.
                    string[] Segs = ToSegments(PATH_Value);
                    if (string.IsNullOrEmpty(InstallDir))
                    {
                        Segs = new string[] { };
                    }
                    else
                    {
                        Segs = FilterSegments(Segs, InstallDir, null);
                    }
                    this.GFortran_PATH_Segs = Segs;
                    nEnvValues += this.GFortran_PATH_Segs.Length;
                }

                if (!string.IsNullOrEmpty(AbsInstallDir))
                {
                    CompilerExe = FindFiles(AbsInstallDir, COMPILER_FILENAME);
                }

                // Locate the Gf##vars.bat file
                if (!string.IsNullOrEmpty(AbsInstallDir))
                {
                    GFortranVarsBat = FindFiles(AbsInstallDir, BATCH_FILENAME);
                }


                // Runs after all registry, path and file values have been gathered.
                DetectConflicts();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Requires VersionName, since Replace on null throws. 4.6.2 gives GF462 followed by
        /// TargetSize.ToEnumName().
        /// </summary>
        protected void SetOID()
        {
            OID = string.Format("GF{0}{1}", VersionName.Replace(".", ""), TargetSize.ToEnumName());
        }

        /// <summary>
        /// Opens HKLM in RegView and, for each value, reopens the version's subkey to read Home,
        /// BinDir, ProductDir, Title and VersionString. Each non-empty value is counted in
        /// nRegValues. A missing key or value leaves that item's Value empty. Each item is created
        /// before its try, so no RegItem is null after a run.
        /// </summary>
        protected override void GetRegistryKeys()
        {
            nRegValues = 0;


            // Registry entry: Home
            RegistryKey skey = null;
            RegistryKey wsckey = null;

            // Created before the try so that InstallDir has an item to read even when the registry
            // cannot be opened.
            Reg_HomePath = new RegItem();
            try
            {
                skey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);


                Reg_HomePath.Path = string.Format(@"SOFTWARE\PRIVIREN\GFortran\{0}", VersionName);
                Reg_HomePath.Name = "Home";
                if (skey != null)
                {
                    wsckey = skey.OpenSubKey(Reg_HomePath.Path);
                    if (wsckey != null)
                    {
                        // The cast throws for a non-string value such as a DWORD. The catch then
                        // skips the rest of this block, including Installer.
                        Reg_HomePath.Value = (string)wsckey.GetValue(Reg_HomePath.Name);
                        if (!string.IsNullOrEmpty(Reg_HomePath.Value))
                        {
                            nRegValues++;
                        }

                        Installer = (string)wsckey.GetValue("Installer");
                        if (string.IsNullOrEmpty(Installer))
                        {
                            Installer = null;
                        }
                        else
                        {
                            Installer = Installer.Trim();
                        }
                        wsckey.Close();
                    }
                }
            }
            catch
            {
            }


            // Registry entry: BinDir
            Reg_BinDir = new RegItem();
            try
            {
                Reg_BinDir.Path = string.Format(@"SOFTWARE\PRIVIREN\GFortran\{0}", VersionName);
                Reg_BinDir.Name = "BinDir";
                if (skey != null)
                {
                    wsckey = skey.OpenSubKey(Reg_BinDir.Path);
                    if (wsckey != null)
                    {
                        Reg_BinDir.Value = (string)wsckey.GetValue(Reg_BinDir.Name);
                        wsckey.Close();
                        if (!string.IsNullOrEmpty(Reg_BinDir.Value))
                        {
                            nRegValues++;
                        }
                    }
                }
            }
            catch
            {
            }


            // Registry entry: ProductDir
            Reg_ProductDir = new RegItem();
            try
            {
                Reg_ProductDir.Path = string.Format(@"SOFTWARE\PRIVIREN\GFortran\{0}", VersionName);
                Reg_ProductDir.Name = "ProductDir";
                if (skey != null)
                {
                    wsckey = skey.OpenSubKey(Reg_ProductDir.Path);
                    if (wsckey != null)
                    {
                        Reg_ProductDir.Value = (string)wsckey.GetValue(Reg_ProductDir.Name);
                        wsckey.Close();
                        if (!string.IsNullOrEmpty(Reg_ProductDir.Value))
                        {
                            nRegValues++;
                        }
                    }
                }
            }
            catch
            {
            }


            // Registry entry: Title
            Reg_Title = new RegItem();
            try
            {
                Reg_Title.Path = string.Format(@"SOFTWARE\PRIVIREN\GFortran\{0}", VersionName);
                Reg_Title.Name = "Title";
                if (skey != null)
                {
                    wsckey = skey.OpenSubKey(Reg_Title.Path);
                    if (wsckey != null)
                    {
                        Reg_Title.Value = (string)wsckey.GetValue(Reg_Title.Name);
                        wsckey.Close();
                        if (!string.IsNullOrEmpty(Reg_Title.Value))
                        {
                            nRegValues++;
                        }
                    }
                }
            }
            catch
            {
            }


            // Registry entry: VersionString
            Reg_VersionString = new RegItem();
            try
            {
                Reg_VersionString.Path = string.Format(@"SOFTWARE\PRIVIREN\GFortran\{0}", VersionName);
                Reg_VersionString.Name = "VersionString";
                if (skey != null)
                {
                    wsckey = skey.OpenSubKey(Reg_VersionString.Path);
                    if (wsckey != null)
                    {
                        Reg_VersionString.Value = (string)wsckey.GetValue(Reg_VersionString.Name);
                        wsckey.Close();
                        if (!string.IsNullOrEmpty(Reg_VersionString.Value))
                        {
                            nRegValues++;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///  Internal operational paths are maintained in windows environment to tell gfortran where things are.
        ///  We will set their values based on the proper installed Home (Root) Path.
        /// </summary>
        protected void SetExpectedPaths()
        {
            try
            {
                // The install dir is the installed Home (Root) Path plus the optional sub dir.
                if (InstallDir != null)
                {
                    // With Home C:\GF81 and subfolder x86 this gives C:\GF81\x86, and without a
                    // registry BinDir the bin folder is C:\GF81\x86\bin. An empty subfolder leaves
                    // Home unchanged.
                    AbsInstallDir = Path.Combine(InstallDir, InstallSubDir);
                }

                // The Bin path from the registry is preferred, otherwise it is derived from the install dir.
                if (Reg_BinDir != null && !string.IsNullOrEmpty(Reg_BinDir.Value))
                {
                    // A registry BinDir is used as written and is not combined with InstallSubDir.
                    AbsBinDir = Reg_BinDir.Value;
                }
                else if (!string.IsNullOrEmpty(AbsInstallDir))
                {
                    AbsBinDir = Path.Combine(AbsInstallDir, "bin");
                }

                // The expected values are set only when both folders are known; otherwise they
                // keep their earlier values.
                if (!string.IsNullOrEmpty(InstallDir) && !string.IsNullOrEmpty(AbsBinDir))
                {
                    if (LIBRARY_PATH_Required)
                    {
                        string libPath = Path.Combine(AbsInstallDir, "lib");
                        string libToolsPath = Path.Combine(AbsInstallDir, LIBRARY_PATH_Expected_Seg2);
                        // With Home C:\GF42 and the 4.2.1 second segment this gives
                        // C:\GF42\lib;C:\GF42\lib\gcc\mingw32\4.2.1-sjlj; ending in a semicolon.
                        LIBRARY_PATH_Expected = libPath + ";" + libToolsPath + ";";
                    }

                    PATH_Expected_Resolved = AbsBinDir;

                    // These are built paths only; unlike GFortranVarsBat, they are not checked on
                    // disk.
                    BatchFile = Path.Combine(AbsBinDir, BATCH_FILENAME);
                    MakeExe = Path.Combine(AbsBinDir, "make.exe");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hook that Detect runs right after SetExpectedPaths, for subclasses whose expected values
        /// need the resolved folders.
        /// </summary>
        protected virtual void SetDerivedExpectedPaths()
        {
        }

        public virtual string SelectionName
        {
            get
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// The report line of this version: its name and Home folder, then its conflicts.
        /// </summary>
        public override void Display()
        {
            // Two Tab1 indents, then text such as GFortran 4.6.2: C:\GF46; the folder part is
            // blank without a Home value.
            ShowInfo(string.Format("{0}{0}{1}: {2}", Tab1, SelectionName, InstallDir));
            base.Display();
        }

        public virtual string EmtdcFolderName
        {
            get
            {
                return "Unknown";
            }
        }

        public string AbsBatchFile
        {
            get
            {
                // Returns the first file FindFiles reported; empty when none was found or Detect
                // has not searched.
                if (!Strings.IsNullOrEmpty(GFortranVarsBat))
                {
                    return GFortranVarsBat[0];
                }
                return "";
            }
        }


        /// <summary>
        /// Returns extra arguments for the batch file.
        /// </summary>
        /// <returns></returns>
        public string GetBatchFileArgs()
        {
            // Returns empty for every version.
            return "";
        }

        public bool MustCopyDlls { get; protected set; }
        public string CopyDllsSnippet
        {
            get
            {
                if (MustCopyDlls)
                {
                    // With AbsBinDir C:\GF46\bin this gives copy "C:\GF46\bin\*.dll" . which
                    // copies the DLLs into the current folder.
                    return string.Format("copy \"{0}\\*.dll\" .", AbsBinDir);
                }
                return "";
            }
        }

        /// <summary>
        /// If true, LIBRARY_PATH must be explicitly set in the environment to work properly.
        /// (4.2 requires this to be set)
        /// </summary>
        public bool LIBRARY_PATH_Required { get; protected set; }

        /// <summary>
        /// What the environment variable LIBRARY_PATH should be set to, if it must be.
        /// </summary>
        public string LIBRARY_PATH_Expected { get; protected set; }


        /// <summary>
        /// What the environment variable PATH should be set to.
        /// </summary>
        public string PATH_Expected_Resolved { get; protected set; }

        /// <summary>
        /// What the PATH entry in the batch file should be set to.
        /// </summary>
        public string PATH_Expected_BatchFile { get; protected set; }


        protected bool AllowGFortranFix
        {
            get
            {
                // True only when Environment.UserDomainName equals either of two set domain names,
                // ignoring case.
                if (string.Compare(Environment.UserDomainName, "CENTRE", true) == 0 ||
                    string.Compare(Environment.UserDomainName, "PELTETIX", true) == 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
