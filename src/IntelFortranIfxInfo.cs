/*
 * Describes one Intel ifx compiler install found under a registry version subkey. Initialize reads
 * the major, minor and revision values, ProductDir and the EM64T_NATIVE DisplayString, counts how
 * many were found, and derives 2-, 3- and 4-part versions, mainly from the version text in
 * DisplayString. Detect must follow Initialize: it reads machine environment variables, turns
 * ProductDir into the oneAPI and install folders, records the state of the compiler 'latest'
 * folder and searches the disk for setvars.bat and ifx.exe files. The derived versions feed OID,
 * DllSortKey, FmSortKey and the selection names used to list and sort installs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime;
using Microsoft.Win32;

namespace UtilityCommon
{
    public class IntelFortranIfxInfo : BaseInfo
    {
        /// <summary>
        /// Number of the five registry values that Initialize read successfully; IsInstalled needs
        /// at least two of them.
        /// </summary>
        private int nRegValues = 0;
        private RegItem Reg_ProductKey = null;
        private RegItem Reg_Version_Major = null;
        private RegItem Reg_Version_Minor = null;
        private RegItem Reg_DisplayString = null;
        private RegItem Reg_ProductDir = null;

        private const string VALUE_NAME_MAJOR_VERSION = "Major Version";
        private const string VALUE_NAME_MINOR_VERSION = "Minor Version";
        private const string VALUE_NAME_REVISION = "Revision";
        private const string VALUE_NAME_PRODUCT_DIR = "ProductDir";
        private const string SUBPATH_EM64T_NATIVE = "EM64T_NATIVE";
        private const string VALUE_NAME_DISPLAY_STRING = "DisplayString";
        private const string KEYNAME_COMPILER_SUBPATH = @"compiler\";
        private const string KEYNAME_WINDOWS_SUBPATH = @"\windows";
        private const string KEYNAME_COMPILER_WORD = "compiler";
        private const string KEYNAME_INTEL_WORD = "[Intel";
        private const string PLATFORM_IFX = "ifx";
        private const string SELECTION_IFX = "(ifx)";

        public const string IFX_EXE_NAME = "ifx.exe";
        private int iMajorVersion = 0;
        private int iMinorVersion = 0;
        private int iPatch = 0;
        /// <summary>
        /// Registry Revision value, -1 after Initialize when the value is absent; it is clamped to
        /// 0 only when building vVersion4.
        /// </summary>
        public int iRevision { get; private set; } = 0;

        private string ProductDir = "";
        private string DisplayString = "";
        public string OfficialDisplayString { get; private set; } = "";
        private string IFORT_COMPILERxx_Name = "";
        private string IFORT_COMPILERxx_Value = "";
        private const string ONEAPI_ROOT_Name = "ONEAPI_ROOT";
        private string ONEAPI_ROOT_Value = "";
        public string oneAPIFolder = "";
        public string FamilyFolder = "";
        public string InstallFolder = "";
        /// <summary>
        /// Filled by Detect with one FolderAndStatus for each known parent folder of a 'latest'
        /// directory.
        /// </summary>
        private ArrayList LatestFolders = new ArrayList();
        private string[] IfxExe = new string[0];
        /// <summary>
        /// Keyed by each valid IfxInfo's OID; only the first executable found for a given OID is
        /// kept.
        /// </summary>
        private SortedList IfxVersions = new SortedList(10);
        private string[] IfxExeLatest = new string[0];
        /// <summary>
        /// Every setvars.bat that Detect found near the install, after RemoveNon64BitSegments;
        /// AbsBatchFile uses the first entry.
        /// </summary>
        public string[] SetvarsBat { get; private set; } = new string[0];

        private string sVersionReg = "";
        private string sVersionFolder = "";
        /// <summary>
        /// Version text cut from ProductDir between 'compiler\' and '\windows', for example 2024.1.
        /// </summary>
        public string sVersionName { get { return sVersionFolder; } }
        private Version vVersionFolder = null;
        public Version vVersionName { get { return vVersionFolder; } }
        private string sVersionDisplayString = "";
        private Version vVersionDisplayString = null;
        /// <summary>
        /// The two-, three- and four-part versions are built together by Initialize and stay null
        /// until it runs.
        /// </summary>
        public string sVersion2 { get; private set; } = "";
        public Version vVersion2 { get; private set; } = null;
        public string sVersion3 { get; private set; } = "";
        public Version vVersion3 { get; private set; } = null;
        public string sVersion4 { get; private set; } = "";
        public Version vVersion4 { get; private set; } = null;
        /// <summary>
        /// The manager keys its SortedList by this value, so two installs with the same four-part
        /// version cannot both be stored.
        /// </summary>
        public Version FmSortKey { get { return vVersion4; } }

        /// <summary>
        /// Set by Initialize, and true only when all five registry values were found.
        /// </summary>
        private bool IsValid = false;

        /// <summary>
        /// InstallFolder is set by Detect, so this stays false until Detect runs; the folder must
        /// also still exist on disk.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                if (
                    nRegValues >= 2
                    && !string.IsNullOrEmpty(InstallFolder)
                    && Directory.Exists(InstallFolder)
                )
                {
                    return true;
                }
                return false;
            }
        }

        public string OID
        {
            // Initialize sets vVersion2 and vVersion3 together, so a null vVersion2 means
            // Initialize has not run; for example, 2024.1.0 gives 2024.1.0_ifx.
            get
            {
                if (vVersion2 == null)
                {
                    return string.Format("0.0.0_{0}", PLATFORM_IFX);
                }

                return string.Format("{0}_{1}", vVersion3.ToString(), PLATFORM_IFX);
            }
        }

        public string FamilyOID { get { return IntelReleases.GetIntelFamilyOID(vVersion3, eTarget.x64); } }

        /// <summary>
        /// Zero-pads each part so that string order follows numeric order: 2024.1.0.123 gives
        /// 'Intel 2024.001.000.00123 ifx'. It needs vVersion4, which is why Initialize calls it
        /// right after building that value.
        /// </summary>
        public string GetDllSortKey()
        {
            return string.Format("Intel {0:D3}.{1:D3}.{2:D3}.{3:D5} {4}", vVersion4.Major, vVersion4.Minor, vVersion4.Build, vVersion4.Revision, PLATFORM_IFX);
        }
        public string DllSortKey { get; private set; }

        /// <summary>
        /// A three-part version of exactly 2020.0.0 compares equal to this, so it counts as
        /// supported.
        /// </summary>
        static readonly Version MIN_SUPPORTED_BY_V5 = new Version(2020, 0, 0);
        public bool bSupportsV5
        {
            get
            {
                if (vVersion3 != null
                    && vVersion3.CompareTo(MIN_SUPPORTED_BY_V5) >= 0)
                {
                    return true;
                }
                return false;
            }
        }
        public virtual string SelectionName
        {
            get
            {
                // RemoveRegistrationSymbols is inherited; SelectionNameUnSanitized below keeps
                // OfficialDisplayString as it is.
                var shortDisplayString = RemoveRegistrationSymbols(OfficialDisplayString);
                return string.Format("{0} {1}", shortDisplayString, SELECTION_IFX);
            }
        }
        public string SelectionNameUnSanitized { get { return string.Format("{0} {1}", OfficialDisplayString, SELECTION_IFX); } }
        public virtual string EmtdcFolderName { get { return "if18"; } }
        public readonly string INTEL_BATCH_NAME = "setvars.bat";
        private readonly bool IsOneAPI = true;

        public readonly string type = "intel_ifx";
        public readonly string FortranCompilerName = "ifx.exe";
        public readonly string CCompilerName = "clang.exe";
        public readonly string LinkerName = "llvm-link.exe";
        /// <summary>
        /// Returns the first setvars.bat match from Detect, or an empty string before Detect or
        /// when none was found.
        /// </summary>
        public string AbsBatchFile
        {
            get
            {
                if (!Strings.IsNullOrEmpty(SetvarsBat))
                    return SetvarsBat[0];
                return "";
            }
        }
        public string GetBatchFileArgs()
        {
            return "intel64 ";
        }

        /// <summary>
        /// Resets every field to its empty state and creates a new conflict list; Initialize
        /// performs the same reset on the registry fields.
        /// </summary>
        public IntelFortranIfxInfo()
        {
            nRegValues = 0;
            Reg_ProductKey = null;
            Reg_Version_Major = null;
            Reg_Version_Minor = null;
            Reg_DisplayString = null;
            Reg_ProductDir = null;

            iMajorVersion = 0;
            iMinorVersion = 0;
            iPatch = 0;
            iRevision = 0;

            ProductDir = "";
            DisplayString = "";
            OfficialDisplayString = "";
            IFORT_COMPILERxx_Name = "";
            IFORT_COMPILERxx_Value = "";
            ONEAPI_ROOT_Value = "";
            oneAPIFolder = "";
            FamilyFolder = "";
            InstallFolder = "";
            LatestFolders = new ArrayList();
            IfxExe = new string[0];
            IfxExeLatest = new string[0];
            SetvarsBat = new string[0];
            sVersionReg = "";
            sVersionDisplayString = "";
            vVersionDisplayString = null;
            sVersionFolder = "";
            sVersion2 = "";
            sVersion3 = "";
            sVersion4 = "";
            vVersionFolder = null;
            vVersion2 = null;
            vVersion3 = null;
            vVersion4 = null;

            nRegValues = 0;
            Conflicts = new ConflictList();
        }

        /// <summary>
        /// Reads one version subkey under ParentKey, whose name must contain a dot (for example
        /// 2024.1), and counts five values. These are a Major Version above 0, a Minor Version and
        /// Revision at 0 or above, a non-empty ProductDir, and a non-empty DisplayString under
        /// EM64T_NATIVE. The version objects are built even when reading fails, using 0 for missing
        /// parts.
        /// </summary>
        public bool Initialize(Microsoft.Win32.RegistryKey ParentKey, string SubKeyName)
        {
            Conflicts = new ConflictList();
            IsValid = false;

            int nRevReg = 0;
            nRegValues = 0;
            Reg_ProductKey = null;
            Reg_Version_Major = null;
            Reg_Version_Minor = null;
            Reg_DisplayString = null;
            Reg_ProductDir = null;

            if (ParentKey != null
                && !string.IsNullOrEmpty(SubKeyName)
                && SubKeyName.Contains(".")
            )
            {
                sVersionReg = SubKeyName;
                //-------------
                // first key level
                Microsoft.Win32.RegistryKey version = ParentKey.OpenSubKey(SubKeyName);
                if (version != null)
                {
                    Reg_ProductKey = new RegItem();
                    Reg_ProductKey.Path = version.Name;
                    try
                    {
                        Reg_Version_Major = new RegItem();
                        // RegItem paths are filled for reporting even when the value is missing;
                        // Value is set only when the read succeeds.
                        Reg_Version_Major.Path = System.IO.Path.Combine(ParentKey.Name, SubKeyName);
                        Reg_Version_Major.Name = VALUE_NAME_MAJOR_VERSION;
                        // A value stored as anything other than a 32-bit integer makes this cast
                        // throw; the empty catch then leaves the count unchanged.
                        iMajorVersion = (Int32)version.GetValue(VALUE_NAME_MAJOR_VERSION, -1);
                        // The major version must be positive, while the minor version and revision
                        // below may be 0.
                        if (iMajorVersion > 0)
                        {
                            nRevReg++;
                            nRegValues++;
                            Reg_Version_Major.Value = iMajorVersion.ToString();
                        }
                    }
                    catch
                    { }
                    try
                    {
                        Reg_Version_Minor = new RegItem();
                        Reg_Version_Minor.Path = System.IO.Path.Combine(ParentKey.Name, SubKeyName);
                        Reg_Version_Minor.Name = VALUE_NAME_MINOR_VERSION;
                        iMinorVersion = (Int32)version.GetValue(VALUE_NAME_MINOR_VERSION, -1);
                        if (iMinorVersion >= 0)
                        {
                            nRevReg++;
                            nRegValues++;
                            Reg_Version_Minor.Value = iMinorVersion.ToString();
                        }
                    }
                    catch
                    { }
                    try
                    {
                        iRevision = (Int32)version.GetValue(VALUE_NAME_REVISION, -1);
                        if (iRevision >= 0)
                        {
                            nRevReg++;
                            nRegValues++;
                        }
                    }
                    catch
                    { }
                    ///---------
                    try
                    {
                        Reg_ProductDir = new RegItem();
                        Reg_ProductDir.Path = System.IO.Path.Combine(ParentKey.Name, SubKeyName, SUBPATH_EM64T_NATIVE);
                        Reg_ProductDir.Name = VALUE_NAME_PRODUCT_DIR;
                        ProductDir = (string)version.GetValue(VALUE_NAME_PRODUCT_DIR, "");
                        if (!string.IsNullOrEmpty(ProductDir))
                        {
                            nRevReg++;
                            nRegValues++;
                            Reg_ProductDir.Value = ProductDir;
                        }
                    }
                    catch
                    { }
                    ///----------
                    Reg_DisplayString = new RegItem();
                    Reg_DisplayString.Path = System.IO.Path.Combine(ParentKey.Name, SubKeyName, SUBPATH_EM64T_NATIVE);
                    Reg_DisplayString.Name = VALUE_NAME_DISPLAY_STRING;
                    // DisplayString sits one level deeper, under EM64T_NATIVE, unlike the other
                    // four values.
                    Microsoft.Win32.RegistryKey em64t_native = version.OpenSubKey(SUBPATH_EM64T_NATIVE);
                    if (em64t_native != null)
                    {
                        try
                        {
                            DisplayString = (string)em64t_native.GetValue(VALUE_NAME_DISPLAY_STRING, "");
                            if (!string.IsNullOrEmpty(DisplayString))
                            {
                                nRevReg++;
                                nRegValues++;
                                Reg_DisplayString.Value = DisplayString;
                            }
                        }
                        catch
                        { }
                        em64t_native.Close();
                    }
                    version.Close();
                }
            }
            // Both extractions run only on text that was actually read, after the registry keys
            // are closed.
            if (!string.IsNullOrEmpty(ProductDir))
            {
                ExtractProductDirVersion(ProductDir);
            }
            if (!string.IsNullOrEmpty(DisplayString))
            {
                ExtractDisplayStringVersion(DisplayString);
                OfficialDisplayString = GetOfficialDisplayString(DisplayString);
            }
            //=================================
            var major = (vVersionDisplayString != null && vVersionDisplayString.Major >= 0) ? vVersionDisplayString.Major : Math.Max(iMajorVersion, 0);
            var minor = (vVersionDisplayString != null && vVersionDisplayString.Minor >= 0) ? vVersionDisplayString.Minor : Math.Max(iMinorVersion, 0);
            var build = (vVersionDisplayString != null && vVersionDisplayString.Build >= 0) ? vVersionDisplayString.Build : 0;
            // The revision comes only from the registry; a missing value (-1) becomes 0.
            var revision = (iRevision >= 0) ? iRevision : 0;
            //=================================
            vVersion2 = new Version(major, minor);
            sVersion2 = vVersion2.ToString(2);
            vVersion3 = new Version(major, minor, build);
            sVersion3 = vVersion3.ToString(3);
            vVersion4 = new Version(major, minor, build, revision);
            sVersion4 = vVersion4.ToString(4);
            DllSortKey = GetDllSortKey();
            //=================================
            IsValid = (nRevReg >= 5);
            return IsValid;
        }
        /// <summary>
        /// Needs Initialize first, because every folder is derived from ProductDir and the
        /// IFORT_COMPILER variable name comes from the folder version.
        /// </summary>
        public override void Detect()
        {
            ONEAPI_ROOT_Value = Get_ONEAPI_ROOT_Value();
            IFORT_COMPILERxx_Value = Get_IFORT_COMPILER_Value(IFORT_COMPILER_Name);
            // All three folders come from ProductDir; the family and install folders are
            // ProductDir itself, or empty when there is none.
            oneAPIFolder = ProductDir_to_oneAPIDir(iMajorVersion, iMinorVersion, ProductDir);
            FamilyFolder = ProductDir_to_FamilyDir(iMajorVersion, iMinorVersion, ProductDir, null);
            InstallFolder = ProductDir_to_InstallDir(iMajorVersion, iMinorVersion, ProductDir, null);
            GetLatestFoldersStatus();
            // setvars.bat is searched from three levels above the install folder. If path handling
            // throws, the search starts from whatever searchFolder held at that moment.
            string searchFolder = InstallFolder;
            try
            {
                searchFolder = System.IO.Path.Combine(searchFolder, @"..\..\..");
                searchFolder = System.IO.Path.GetFullPath(searchFolder);
            }
            catch
            { }
            SetvarsBat = RemoveNon64BitSegments(
                FastSearch.Find(searchFolder, INTEL_BATCH_NAME)
            );
            // Each ifx.exe found is checked through IfxInfo; only valid ones are cached, and the
            // first one for each OID wins.
            IfxExe = FastSearch.Find(InstallFolder, IFX_EXE_NAME);
            IfxVersions = new SortedList(10);
            foreach (string f in IfxExe)
            {
                IfxInfo info = new IfxInfo(f);
                info.Detect();
                if (info.IsValid)
                {
                    info.Cache();
                    if (!IfxVersions.Contains(info.OID))
                    {
                        IfxVersions.Add(info.OID, info);
                    }
                }
            }
            try
            {
                //===================================
                int nCompilerIndex = InstallFolder.ToLower().IndexOf(@"\" + KEYNAME_COMPILER_WORD + @"\");
                if (nCompilerIndex > 0)
                {
                    string latestFolder = Path.Combine(
                        InstallFolder.Substring(0, nCompilerIndex + KEYNAME_COMPILER_WORD.Length + 2) // to skip backslashes                    
                        , "latest", "windows"
                    );
                    if (Directory.Exists(latestFolder))
                    {
                        IfxExeLatest = FastSearch.Find(latestFolder, IFX_EXE_NAME);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Cleans up the intel text for the gui
        /// </summary>
        private string GetOfficialDisplayString(string displayString)
        {
            // Empty input falls back to 'INTEL ' followed by the folder version.
            if (string.IsNullOrEmpty(displayString))
            {
                return string.Format("INTEL {0}", sVersionName);
            }
            // Drops everything from the first '[' onward, so 'Intel Fortran Compiler 2024.1.0
            // [Intel(R) 64]' becomes 'Intel Fortran Compiler 2024.1.0'; a '[' at index 0 leaves
            // the text untouched.
            int nIndex = displayString.IndexOf("[");
            if (nIndex > 0)
            {
                displayString = displayString.Substring(0, nIndex);
                displayString = displayString.Trim();
            }
            return displayString;
        }
        /// <summary>
        /// Folder names under oneAPIFolder that are expected to hold a 'latest' subfolder;
        /// GetLatestFoldersStatus checks each one.
        /// </summary>
        static readonly string[] KnownLatestParentFolders = new string[]
        {
            KEYNAME_COMPILER_WORD,
        };
        /// <summary>
        /// Rebuilds the name on every read and stores it in IFORT_COMPILERxx_Name; for example,
        /// folder version 2024.1 gives IFORT_COMPILER24.
        /// </summary>
        private string IFORT_COMPILER_Name
        {
            get
            {
                IFORT_COMPILERxx_Name = "IFORT_COMPILER" + IFORT_COMPILER_Version;
                return IFORT_COMPILERxx_Name;
            }
        }

        private string IFORT_COMPILER_Version
        {
            get
            {
                if (!string.IsNullOrEmpty(sVersionFolder))
                {
                    if (sVersionFolder.Contains("2021."))
                    {
                        return "21";
                    }
                    else if (sVersionFolder.Contains("2022."))
                    {
                        return "22";
                    };
                    if (sVersionFolder.Contains("2023."))
                    {
                        return "23";
                    };
                    if (sVersionFolder.Contains("2024."))
                    {
                        return "24";
                    };
                    // General case: a '202' whose fifth character is a dot yields the two digits
                    // after '20', so '2025.0' gives 25; anything else gives '??'.
                    int n = sVersionFolder.IndexOf("202");
                    if (n >= 0 && sVersionFolder.Length >= n + 4 + 1 && sVersionFolder[n + 4] == '.')
                    {
                        return sVersionFolder.Substring(n + 2, 2);
                    }
                }
                return "??";
            }
        }
        /// <summary>
        /// Reads the machine-level variable. A variable that is not defined comes back as null and
        /// is passed through untrimmed, while a read that throws yields an empty string.
        /// </summary>
        private string Get_IFORT_COMPILER_Value(string IFORT_COMPILERxx_Name)
        {
            string value = "";
            try
            {
                value = System.Environment.GetEnvironmentVariable(IFORT_COMPILERxx_Name, EnvironmentVariableTarget.Machine);
            }
            catch
            {
                value = "";
            }
            if (value != null)
            {
                value = value.Trim();
            }
            return value;
        }

        /// <summary>
        /// Returns null when there is no ProductDir value. Otherwise it returns the ProductDir
        /// text, reshaped by Folders when an EM64T_NATIVE segment is found past the first segment,
        /// and always ending in a backslash.
        /// </summary>
        private string Get_IFORT_COMPILER_Expected_Value()
        {
            if (Reg_ProductDir == null || string.IsNullOrEmpty(Reg_ProductDir.Value))
            {
                return null;
            }
            string value = Reg_ProductDir.Value;
            string[] parts = Folders.ToSegments(Reg_ProductDir.Value);
            int nIndex = Folders.IndexOfPartialKey(parts, SUBPATH_EM64T_NATIVE);
            if (nIndex > 0)
            {
                parts = Folders.RemoveFrom(parts, nIndex);
                value = Folders.Join(parts);
            }
            if (!value.EndsWith(@"\"))
            {
                value += @"\";
            }
            return value;
        }


        /// <summary>
        /// Uses the same null passing, trimming and empty-on-exception handling as
        /// Get_IFORT_COMPILER_Value.
        /// </summary>
        private string Get_ONEAPI_ROOT_Value()
        {
            string value = "";
            try
            {
                value = System.Environment.GetEnvironmentVariable(ONEAPI_ROOT_Name, EnvironmentVariableTarget.Machine);
            }
            catch
            {
                value = "";
            }
            if (value != null)
            {
                value = value.Trim();
            }
            return value;
        }

        /// <summary>
        /// Unlike the other readers, this result is not trimmed, and null is returned when the
        /// variable is missing.
        /// </summary>
        private string Get_INTEL_LICENSE_FILE_Value()
        {
            string value = "";
            try
            {
                value = System.Environment.GetEnvironmentVariable("INTEL_LICENSE_FILE", EnvironmentVariableTarget.Machine);
            }
            catch
            {
                value = "";
            }
            return value;
        }
        /// <summary>
        /// Keeps the text between 'compiler\' and '\windows', ignoring case, so
        /// '...\oneAPI\compiler\2024.1\windows\bin' gives 2024.1. Each cut applies only to a match
        /// past index 0, and only dotted text is stored; vVersionFolder stays null when the text
        /// does not parse.
        /// </summary>
        private void ExtractProductDirVersion(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                int nIndex = item.IndexOf(KEYNAME_COMPILER_SUBPATH, 0, StringComparison.InvariantCultureIgnoreCase);
                if (nIndex > 0)
                {
                    item = item.Substring(nIndex + KEYNAME_COMPILER_SUBPATH.Length);
                }
                nIndex = item.IndexOf(KEYNAME_WINDOWS_SUBPATH, 0, StringComparison.InvariantCultureIgnoreCase);
                if (nIndex > 0)
                {
                    item = item.Substring(0, nIndex);
                }

                if (!string.IsNullOrEmpty(item))
                {
                    item = item.Trim();
                    if (item.Contains("."))
                    {
                        sVersionFolder = item;
                        Version v = null;
                        if (Version.TryParse(item, out v))
                        {
                            vVersionFolder = v;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the trimmed text after the first 'compiler' and before '[Intel', ignoring case, so
        /// 'Intel Fortran Compiler 2024.1.0 [Intel(R) 64]' yields 2024.1.0.
        /// </summary>
        private void ExtractDisplayStringVersion(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                int nIndex = item.IndexOf(KEYNAME_COMPILER_WORD, 0, StringComparison.InvariantCultureIgnoreCase);
                if (nIndex > 0)
                {
                    item = item.Substring(nIndex + KEYNAME_COMPILER_WORD.Length);
                }
                nIndex = item.IndexOf(KEYNAME_INTEL_WORD, 0, StringComparison.InvariantCultureIgnoreCase);
                if (nIndex > 0)
                {
                    item = item.Substring(0, nIndex);
                }

                if (!string.IsNullOrEmpty(item))
                {
                    item = item.Trim();
                    if (item.Contains("."))
                    {
                        sVersionDisplayString = item;
                        Version v = null;
                        if (Version.TryParse(item, out v))
                        {
                            if (v != null)
                            {
                                vVersionDisplayString = v;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first case-sensitive 'compiler' in ProductDir, or failing that the first
        /// 'oneAPI', and returns the text up to it with trailing slashes removed. Returns an empty
        /// string when neither is found past index 0.
        /// </summary>
        private string ProductDir_to_oneAPIDir(int iMajor, int iMinor, string ProductDir)
        {
            if (IsOneAPI && !string.IsNullOrEmpty(ProductDir))
            {
                // Most Common example 1:
                // source path or new IFORT_COMPILER21 structured root path 
                // C:\program data\Package Cache\{cc0566ef-9a43-4955-9aac-d7188aa99fab}\compilersandlibraries_2020.0.166\windows\redist\intel64_win\compiler
                // <root path>\compiler\2020.0.166\windows\redist\intel64_win\compiler
                // C:\Program Files (x86)\Intel\oneAPI\compiler\2021.3.0\windows\redist\intel64_win\compiler
                string keyword = KEYNAME_COMPILER_WORD;
                int nIndex = ProductDir.IndexOf(keyword);
                if (nIndex > 0)
                {   // its some kind of "compiler" path...
                    return ProductDir.Substring(0, nIndex)
                        .TrimEnd(@"\/".ToCharArray());
                }
                // Most Common example 2:
                // C:\Program Files(x86)\Intel\oneAPI\compiler\2021.3.0;
                string keyword2 = @"oneAPI";
                nIndex = ProductDir.IndexOf(keyword2);
                if (nIndex > 0)
                {   // its some kind of "oneAPI" path...
                    return ProductDir.Substring(0, nIndex + keyword2.Length)
                        .TrimEnd(@"\/".ToCharArray());
                }
            }
            return "";
        }
        /// <summary>
        /// Returns ProductDir unchanged, or an empty string for null or empty input.
        /// </summary>
        private string ProductDir_to_FamilyDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
        {
            if (string.IsNullOrEmpty(ProductDir))
            {
                return "";
            }
            return ProductDir;
        }

        private string ProductDir_to_InstallDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
        {
            if (string.IsNullOrEmpty(ProductDir))
            {
                return "";
            }
            return ProductDir;
        }


        /// <summary>
        /// Adds one entry to LatestFolders for each name in KnownLatestParentFolders. Each entry
        /// records the oneAPIFolder\&lt;name&gt;\latest path and whether it exists, or the
        /// exception message when the path cannot be built.
        /// </summary>
        private void GetLatestFoldersStatus()
        {
            foreach (string oneApi in GetAllLatestParentFolders(oneAPIFolder))
            {
                if (!string.IsNullOrEmpty(oneApi))
                {
                    FolderAndStatus fs = new FolderAndStatus();
                    if (!string.IsNullOrEmpty(oneApi))
                    {
                        try
                        {
                            string path = Path.Combine(oneAPIFolder, oneApi, "latest");
                            fs.path = path;
                            fs.exists = Directory.Exists(path);
                        }
                        catch (Exception ex)
                        {
                            fs.error = ex.Message;
                        }
                    }
                    LatestFolders.Add(fs);
                }
            }
        }
        /// <summary>
        /// Returns a fresh copy of KnownLatestParentFolders whatever folder is passed, so callers
        /// can change the list freely.
        /// </summary>
        private static ArrayList GetAllLatestParentFolders(string _oneAPIFolder)
        {
            return new ArrayList(KnownLatestParentFolders);
        }
    }
}
