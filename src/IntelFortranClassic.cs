/*
 * Models one installed Intel Fortran Classic compiler version and probes the machine for its
 * environment variables, folders, executables, batch files and registry values. A caller fills an
 * instance through SetFromRegistry, SetFromEnv or SetFromFolder. Each one derives the family and
 * install folders and then the version strings through the virtual GetVersionInfo_ hook. Detect
 * then reads machine-level variables, builds the expected LIB and PATH folders, searches the
 * install tree for ifort.exe and batch files, and reads registry values last. Subclasses override
 * the path and naming hooks for each version family, and most probing steps swallow exceptions, so
 * fields keep their constructor defaults.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class IntelFortranClassicBase : BaseInfo
	{
		/// <summary>
		/// These are the only parent folder names GetLatestFoldersStatus checks for a "latest"
		/// subfolder under oneAPIFolder.
		/// </summary>
		private static string[] KnownLatestParentFolders = new string[]{"compiler"};

		/// <summary>
		/// Splitting on both ';' and '\' breaks a path list into individual folder names, so
		/// GetVersionInfo_ can match a version token anywhere in it.
		/// </summary>
		protected static readonly char[] Separators = new char[]{';','\\'};
		// As of December 2018, Intel engineering does not want to support Windows XP.
		// Intel began supporting Windows XP back with Fortran 8.1 and C++ 8.1 in 2003.
		// Even though it continues to install and run with 12.1 / 2011, it has
		// not been qualified on XP in at least 6 years. A quick test on an XP machine
		// says that you can't install 18.0 and 12.1 on XP anymore, though the 13.0, 12.0,
		// and 11.1 still install. The early 2019 release of Classic V 5.0 will support all
		// supported versions of Windows, which will exclude Windows XP. As such,
		// we're going to exclude versions prior to 12.1 from consideration in V5.
		// Note that the 12.0 and 11.x versions, even when it can install on Window XP will
		// not compile or link code correctly.
		protected static readonly System.Version MIN_SUPPORTED_BY_V5 = new System.Version(12,1);

		/// <summary>
		/// These two-part values are compared against Version2, which keeps only major and minor,
		/// so equality tests match exact two-part versions.
		/// </summary>
		protected static readonly System.Version VERSION_19_0 = new System.Version(19, 0);
		protected static readonly System.Version VERSION_19_1 = new System.Version(19, 1);
		protected static readonly System.Version VERSION_19_2 = new System.Version(19, 2);         // beta
		protected static readonly System.Version VERSION_19_2_49846 = new System.Version(19, 2, 49846);         // First oneAPI w/o batch issues
		protected static readonly System.Version VERSION_150 = new System.Version(15, 0, 0);         // Family name changed to "Intel Parallel Studio"
		protected static readonly System.Version VERSION_190 = new System.Version(19, 0, 0);         // IA32\EM64T_NATIVE changes to intel64_ia32, intel64...
		protected static readonly System.Version ONEAPI_BETA_VERSION = new System.Version(19,2,2469);
		protected static readonly System.Version ONEAPI_FIRST_VERSION = new System.Version(19,2,1);

		protected static readonly string SETVARS_BAT = "setvars.bat";
		/// <summary>
		/// Detect searches for this file name under the root three levels above InstallFolder on
		/// oneAPI installs.
		/// </summary>
		protected static readonly string SETVARS_IFORT_BAT = "setvars-ifort.bat";

		// The replacementh character for Unicode, ie 0xFFFD
		// "\uFFFD", which is what we want to use, doesn't recompile in Classic (probably V 9.0,
		// so we just used the inline character here.
		private const string REPLACEMENT_FFFD = "�";

		private bool ALLOW_MULTIPLE_PATH_SEGMENTS = false;
		/// <summary>
		/// SetFromRegistry sets this from ProductDir_to_oneAPIDir, which returns "" unless a
		/// subclass overrides it. GetLatestFoldersStatus reads it.
		/// </summary>
		public string oneAPIFolder = null;

		private string IFORT_COMPILERxx_Value;
		private string IFORT_COMPILERxx_Name;
		private string INTEL_LICENSE_FILE;
		private string[] INTEL_LICENSE_FILE_array;
		private bool INTEL_LICENSE_FILE_non_Intel;
		private bool INTEL_LICENSE_FILE_exists;
		/// <summary>
		/// Only set when INTEL_LICENSE_FILE has exactly two segments that are equal after
		/// normalization. See GetDuplicatedPath.
		/// </summary>
		private string INTEL_LICENSE_FILE_duplicated_path;
		private string[] LIB_Actual;
		/// <summary>
		/// These hold the machine LIB and PATH values after FilterSegments keeps the segments
		/// matching VersionPath.
		/// </summary>
		private string[] PATH_Actual;
		/// <summary>
		/// These are empty arrays when InstallFolder is empty, otherwise single-element arrays
		/// filled by SetExpected_.
		/// </summary>
		protected string[] LIB_Expected;
		protected string[] PATH_Expected;
		protected string Ifort_Expected;
		/// <summary>
		/// This holds the ifort.exe candidates after bitness filtering. GetIfortExePath hands out
		/// only the first one.
		/// </summary>
		private string[] IfortExe;
		private string[] IfortVarsBat;
		private string[] SetvarsIfortBatFiles;
		private string[] LatestIfortExe;
		private System.Collections.ArrayList LatestFolders;
		/// <summary>
		/// This counts the non-empty registry values found by GetRegistryKeys, from 0 to 4.
		/// IsInstalled requires at least 2.
		/// </summary>
		private int nRegValues;
		private RegKey Reg_ProductKey;
		private RegItem Reg_Version_Major;
		private RegItem Reg_Version_Minor;
		private RegItem Reg_Title;
		private RegItem Reg_ExePath;

		/// <summary>
		/// Parses VersionPath up to its first '-', so "19.2.1-x" yields 19.2.1. It is null when the
		/// path is empty or unparsable, or when '-' is the first character.
		/// </summary>
		public System.Version vVersionPath         // Applies oonly to beta 19.2 transition product
		{
			get
			{
				System.Version v = null;
				if (false == string.IsNullOrEmpty (VersionPath)) {
					string s = VersionPath;
					int iMinus = s.IndexOf ('-');
					if (iMinus > 0) {
						s = s.Substring(0, iMinus);
					}
					Version vp = null;
					if (Version.TryParse (s, out vp) && vp != null ) {
						v = vp;
					}
				}
				return v;
			}
		}
		public string FamilyFolder = null;
		public bool bIs32Bit {get; private set;}
		public string InstallFolder = null;
		public string VersionKey = null;
		public string VersionMajor = null;
		public string VersionMinor = null;
		public string VersionName = null;
		public System.Version VersionNumber = null;
		public string VersionBuild = "";
		public string VersionPath = null;
		public string VersionReg = null;
		public System.Version Version2 = null;
		public eTarget Target {get {return bIs32Bit ? eTarget.x86 : eTarget.x64;}}
		public string[] SetvarsBat {get; private set;}
		public string OfficialDisplayString {get; private set;}
		public bool IsInstallPathValid {get{return string.IsNullOrEmpty(InstallFolder)?false:true;}}
		/// <summary>
		/// At least two of the four counted registry values (major, minor, display string,
		/// ProductDir) must be present.
		/// </summary>
		public bool IsInstalled {get{return nRegValues >= 2;}}
		/// <summary>
		/// For example, VersionName "19.1" on a 64-bit target gives "19.1_x64".
		/// </summary>
		public string OID { get { return string.Format("{0}_{1}", VersionName, Target); } }
		public string FamilyOID {get {return IntelReleases.GetIntelFamilyOID(VersionNumber, Target);}}
		/// <summary>
		/// Zero padding makes string order follow numeric order. For example, 19.1 revision 166 on
		/// 64-bit gives "Intel 019.001.00166 64-bit".
		/// </summary>
		public void SetDllSortKey(IntelVersion iv)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string TargetString = (iv.bIs32Bit) ? "32-bit" : "64-bit";
			sb.AppendFormat ("Intel {0:D3}.{1:D3}.{2:D5} {3}", iv.iMajor, iv.iMinor, iv.iRevision, TargetString);
			DllSortKey = sb.ToString ();
		}
		public string DllSortKey {get; private set;}
		/// <summary>
		/// Normally major.minor.build come from VersionNumber with revision 0. From 19.2 on, when
		/// VersionPath parses, the first three fields come from the path version and
		/// VersionNumber's build moves to the fourth. For example, 19.1.3 on 64-bit gives
		/// "0019.001.0003.000000_64". VersionNumber must be non-null.
		/// </summary>
		public string FmSortKey 
		{ 
			get 
			{ 
				int iMajor = VersionNumber.Major;
				int iMinor = VersionNumber.Minor;
				int iBuild = VersionNumber.Build >= 0 ? VersionNumber.Build : 0;
				int iRevision = 0;
				if (VersionNumber.CompareTo (VERSION_19_2) >= 0 && vVersionPath != null) {
					iMajor = vVersionPath.Major;
					iMinor = vVersionPath.Minor;
					iBuild = vVersionPath.Build >= 0 ? vVersionPath.Build : 0;
					iRevision = VersionNumber.Build >= 0 ? VersionNumber.Build : 0;
				}
				string s = bIs32Bit ? "32" : "64";
				return string.Format ("{0:D4}.{1:D3}.{2:D4}.{3:D6}_{4}", iMajor, iMinor, iBuild, iRevision, s);
			} 
		}
		/// <summary>
		/// Only 64-bit targets get the " (64-bit)" suffix. 32-bit targets show the cleaned display
		/// string alone.
		/// </summary>
		public virtual string SelectionName
		{
			get
			{
				string s = BaseInfo.RemoveRegistrationSymbols(OfficialDisplayString);
				if (bIs32Bit == true) {
					return string.Format("{0}", s);
				}
				return string.Format("{0} (64-bit)", s);
			}
		}
		/// <summary>
		/// The base version reports the missing override and returns a folder wildcard, with an
		/// "_x86" suffix for 32-bit.
		/// </summary>
		public virtual string EmtdcFolderName
		{
			get
			{
				MissingOverride("EmtdcFolderName");
				if (bIs32Bit == false) {
					return "if18_*";
				}
				else {
					return "if18_*_x86";
				}
			}
		}
		/// <summary>
		/// Is192 picks the first setvars-ifort.bat and other versions pick the first
		/// IntelBatchFileName match. There is no fallback between the two lists, and it returns ""
		/// when the chosen list is empty.
		/// </summary>
		public string AbsBatchFile	
		{ 
			get 
			{ 
				if (Is192)
				{
					if (false == Strings.IsNullOrEmpty (SetvarsIfortBatFiles)) {
						return SetvarsIfortBatFiles [0];
					}
				}
				else
				{
					if (false == Strings.IsNullOrEmpty (IfortVarsBat)) {
						return IfortVarsBat [0];
					}
				}
				return "";
			} 
		}
		public string GetBatchFileArgs()
		{
			if (bIs32Bit) {
				return "ia32";
			} else
				return "intel64";
		}

		public readonly string type = "intel_classic";
		public readonly string FortranCompilerName = "ifort.exe";
		public readonly string CCompilerName = "cl.exe";
		public readonly string LinkerName = "link.exe";
		/// <summary>
		/// bIs32Bit starts true. SetFromEnv and SetFromFolder never change it, so only
		/// SetFromRegistry can select a 64-bit target.
		/// </summary>
		public IntelFortranClassicBase()
		{
			VersionBuild = "";

			INTEL_LICENSE_FILE = null;
			INTEL_LICENSE_FILE_array = new string[]{};
			INTEL_LICENSE_FILE_non_Intel = false;
			INTEL_LICENSE_FILE_exists = false;
			INTEL_LICENSE_FILE_duplicated_path = null;

			LIB_Actual = null;
			PATH_Actual = null;

			LIB_Expected = null;
			PATH_Expected = null;
			Ifort_Expected = null;
			IfortExe = null;
			IfortVarsBat = null;
			SetvarsBat = null;
			SetvarsIfortBatFiles = null;
			LatestIfortExe = null;
			LatestFolders = new System.Collections.ArrayList(10);
			Reg_ProductKey = null;
			Reg_Version_Major = null;
			Reg_Version_Minor = null;
			Reg_Title = null;
			Reg_ExePath = null;
			nRegValues = 0;
			bIs32Bit = true;
			VersionMajor = "";
			VersionMinor = "";
			VersionBuild = "";
			OfficialDisplayString = ""; 
			Conflicts = new ConflictList();
		}

		/// <summary>
		/// Copies the version fields from iv, asks the subclass for the ProductDir key path, and
		/// derives the folders from that value. It returns true only when ProductDir is non-empty.
		/// An exception returns false with fields already partly assigned.
		/// </summary>
		public bool SetFromRegistry(IntelVersion iv, string _FullRegPath)
		{
			try
			{
				VersionMajor = iv.Major;
				VersionMinor = iv.Minor;
				VersionKey = iv.Key;
				SetDllSortKey(iv);
				VersionPath = iv.PathSeg;
				VersionReg = iv.RegSeg;
				VersionName = iv.Name;
				bIs32Bit = iv.bIs32Bit;
				string sRegistryPath = GetReg_ProductDir_Path(iv.iMajor, iv.iMinor, _FullRegPath);

				if (false == string.IsNullOrEmpty(sRegistryPath))
				{
					// The 32-bit registry view is used explicitly, so a 64-bit process sees the
					// same keys as a 32-bit one.
					RegistryKey hklm = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry32);
					RegistryKey hkProductDir = hklm.OpenSubKey(sRegistryPath);
					if (null != hkProductDir)
					{
						string sProductDir = "";
						sProductDir = (string)hkProductDir.GetValue ("ProductDir");
						hkProductDir.Close();
						if (false == string.IsNullOrEmpty(sProductDir)) 
						{
							// The folders must be set before GetVersionInfo, because subclasses
							// parse the install folder passed as Full to find the version token.
							FamilyFolder = ProductDir_to_FamilyDir(iv.iMajor, iv.iMinor, sProductDir, iv.Key);
							InstallFolder = ProductDir_to_InstallDir(iv.iMajor, iv.iMinor, sProductDir, iv.Key);

							GetVersionInfo(FamilyFolder, InstallFolder, VersionKey, iv);
							oneAPIFolder = ProductDir_to_oneAPIDir(iv.iMajor, iv.iMinor, sProductDir);
							return true;
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// EnvFolder stands in for ProductDir. VersionPath, VersionReg and VersionName come only
		/// from GetVersionInfo_, and oneAPIFolder is left unset.
		/// </summary>
		public bool SetFromEnv(IntelVersion iv, string EnvFolder)
		{
			try
			{
				VersionMajor = iv.Major;
				VersionMinor = iv.Minor;
				VersionKey = iv.Key;
				SetDllSortKey(iv);
				string sProductDir = EnvFolder;
				if (!string.IsNullOrEmpty(sProductDir)) {
					FamilyFolder = ProductDir_to_FamilyDir (iv.iMajor, iv.iMinor, sProductDir, iv.Key);
					InstallFolder = ProductDir_to_InstallDir (iv.iMajor, iv.iMinor, sProductDir, iv.Key);

					GetVersionInfo (FamilyFolder, InstallFolder, VersionKey, iv);
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// GetVersionInfo receives a null IntelVersion here, so only subclasses whose
		/// GetVersionInfo_ ignores iv work on this path. The method always returns true.
		/// </summary>
		public bool SetFromFolder(string _FamilyFolder, string _InstallFolder, string _VersionMajor, string _VersionKey, IntelVersion iv)
		{
			FamilyFolder = _FamilyFolder;
			InstallFolder = _InstallFolder;
			VersionMajor = _VersionMajor;
			VersionKey = _VersionKey;
			SetDllSortKey (iv);

			GetVersionInfo (FamilyFolder, InstallFolder, VersionKey, null);

			try {
				if (false == string.IsNullOrEmpty (VersionName)) {
					// VersionMinor is recomputed from the parsed name. For example, "11.1.065"
					// gives "1", and an unparsable name leaves the old value.
					System.Version ParsedVersion = new System.Version (VersionName);
					VersionMinor = ParsedVersion.Minor.ToString ();
				}
			}
			catch {
			}
			return true;
		}

		protected virtual string GetReg_ProductDir_Path(int iMajor, int iMinor, string RootRegPath)
		{
			MissingOverride("GetReg_ProductDir_Path");
			return "";
		}

		protected virtual string ProductDir_to_InstallDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
		{
			MissingOverride("ProductDir_to_InstallDir");
			return "";
		}

		protected virtual string ProductDir_to_FamilyDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
		{
			MissingOverride("ProductDir_to_FamilyDir");
			return "";
		}
		protected virtual string ProductDir_to_oneAPIDir(int iMajor, int iMinor, string ProductDir)
		{
			return "";
		}


		/// <summary>
		/// These capability flags default to false, or true for IsSupportedBy421. Version-family
		/// subclasses override them to select layouts and search paths in Detect.
		/// </summary>
		public virtual bool IsSupportedBy421
		{
			get
			{
				return true;
			}
		}
		public virtual bool IsSupportedByV5
		{
			get
			{
				return false;
			}
		}
		public virtual bool Is150orBetter
		{
			get
			{
				return false;
			}
		}
		public virtual bool Is190orBetter
		{
			get
			{
				return false;
			}
		}
		public virtual bool Is192
		{
			get
			{
				return false;
			}
		}
		public virtual bool IsOneAPI
		{
			get
			{
				return false;
			}
		}
		public virtual string IntelBatchFileName
		{
			get
			{
				return "ifortvars.bat";
			}
		}

		/// <summary>
		/// The order matters. License and environment checks come first, SetExpected must precede
		/// the ifort.exe search because that search may use Ifort_Expected, and GetRegistryKeys
		/// runs last to set OfficialDisplayString and nRegValues. Any exception, for example a null
		/// VersionName at the StartsWith checks, silently skips every later step.
		/// </summary>
		public override void Detect()
		{
			try
			{
				// Reading IFORT_COMPILER_Name also caches the variable name in
				// IFORT_COMPILERxx_Name.
				IFORT_COMPILERxx_Value = Get_IFORT_COMPILER_Registry_Value(IFORT_COMPILER_Name);

				INTEL_LICENSE_FILE = GetINTEL_LICENSE_FILE();
				INTEL_LICENSE_FILE_array = Segments.ToSegments(INTEL_LICENSE_FILE);
				INTEL_LICENSE_FILE_exists = false;
				INTEL_LICENSE_FILE_non_Intel = false;
				INTEL_LICENSE_FILE_duplicated_path = GetDuplicatedPath(INTEL_LICENSE_FILE_array);
				for (int i=0 ; i<INTEL_LICENSE_FILE_array.Length ; i++)
				{
					string ILF_Segment = INTEL_LICENSE_FILE_array[i];
					// A "port@host" segment is skipped. Only existing directories set the exists
					// flag, and any such directory without "intel" in its lowercased path sets the
					// non-Intel flag.
					if (IsLicenseServerAddress(ILF_Segment) == false)
					{
						if (Directory.Exists(ILF_Segment))
						{
							INTEL_LICENSE_FILE_exists = true;
							if (ILF_Segment.ToLower().Contains("intel") == false)
							{	// We're just going to hope this helps someone
								INTEL_LICENSE_FILE_non_Intel = true;
							}
						}
					}
				}

				string sActual = null;
				try
				{
					// Only the machine-level value is read, not the user or process value. If the
					// read fails, sActual keeps its previous value.
					sActual = Environment.GetEnvironmentVariable("LIB", EnvironmentVariableTarget.Machine);
				}
				catch
				{}

				LIB_Actual = FilterSegments(sActual, VersionPath, "Compiler");
				try
				{
					sActual = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
				}
				catch
				{}


				// VERY DARK HILITE HERE ABOUT 19.0
				// IA32 changes in 19.0 (Strictly speaking could be as early as 18.0 Update 3 or Beta, but sample size too small to prove that yet)
				// as part of the 32-bit / 64-bit merge, IA32 has changed to intel64_ia32, IA64 to intel64, and EM64T_NATIVE to intel64, with the
				// 32-bit prefix being added to indicate the target. These are all just bin folders, there is no
				// change to the parallel LIB folders.
				bool b_use_19_0_layout = false;
				// Versions 12.x through 19.x filter PATH without the "Compiler" argument. Only
				// 18.x and 19.x also switch the 32-bit ifort.exe filtering to the newer bin
				// layout. Any other name, such as "11.1" or "2021.1", takes the final branch.
				if (VersionName.StartsWith ("19."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
					b_use_19_0_layout = true;
				}
				else if (VersionName.StartsWith ("18."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
					b_use_19_0_layout = true;
				}
				else if (VersionName.StartsWith ("17."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else if (VersionName.StartsWith ("16."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else if (VersionName.StartsWith ("15."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else if (VersionName.StartsWith ("14."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else if (VersionName.StartsWith ("13."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else if (VersionName.StartsWith ("12."))
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, null);
				}
				else
				{
					PATH_Actual = FilterSegments(sActual, VersionPath, "Compiler");
				}

				SetExpected();

				string[] aIfortExe = FastSearch.Find(InstallFolder, "ifort.exe");
				if (bIs32Bit) {
					bool bFound = false;
					// For 32-bit targets, a subclass that opts in through bUseIfortExpected gets
					// the exact expected ifort.exe when that file exists. Otherwise the search
					// results are filtered by bitness.
					if (bUseIfortExpected)
					{
						if (Ifort_Expected != null)
						{
							if (File.Exists(Ifort_Expected))
							{
								IfortExe = new string[]{Ifort_Expected};
								bFound = true;
							}
						}
					}
					if (bFound == false)
					{
						IfortExe = RemoveNon32BitSegments(aIfortExe, b_use_19_0_layout);
					}
				} else {
					IfortExe = RemoveNon64BitSegments(aIfortExe);
				}

				#region Collect LatestIfort.exe
				if (IsOneAPI)
				{
					try {
						// Level of indirection issue: InstallFolder is either a level above "compiler" or below it.
						// Seems to be a level below, at
						//    _____
						//   |compiler
						//   | _____
						//   ||19.1.0.166
						//   || _____
						//   |||compiler
						//   |
						int iCompilerSubstringLocation = InstallFolder.ToLower().IndexOf("\\compiler\\");
						// Adding 9, the length of "\compiler", keeps the path up to and including
						// "compiler" without its trailing slash. For example,
						// "C:\x\compiler\19.1\windows" has the match at 4, Substring(0,13) gives
						// "C:\x\compiler", and the search root becomes
						// "C:\x\compiler\latest\windows". A match at index 0 is ignored.
						if (iCompilerSubstringLocation > 0)
						{
							string path = Path.Combine(InstallFolder.Substring(0,iCompilerSubstringLocation+9), "latest", "windows");
							if (Directory.Exists(path))
							{
								string[] aLatestIfortExe = FastSearch.Find(path, "ifort.exe");
								if (bIs32Bit) {
									LatestIfortExe = RemoveNon32BitSegments(aLatestIfortExe, b_use_19_0_layout);
								} else {
									LatestIfortExe = RemoveNon64BitSegments(aLatestIfortExe);
								}
							}
						}
					}
					catch {
					}
				}
				#endregion

				#region Collect list of SetvarIfortBatFiles, and keep them seperate from IfortVarsBat, because they should be called differently 
				// Non-oneAPI versions search InstallFolder itself. oneAPI versions move three
				// levels up, normalized by GetFullPath, and the IntelBatchFileName search below
				// then uses that same root.
				string sSetvarsIfortFolder = InstallFolder;
				try {
					if (IsOneAPI)
					{
						sSetvarsIfortFolder = Path.Combine(sSetvarsIfortFolder, @"..\..\..");
						sSetvarsIfortFolder = Path.GetFullPath(sSetvarsIfortFolder);
						if (Directory.Exists(sSetvarsIfortFolder))
						{
							SetvarsIfortBatFiles = FastSearch.Find(sSetvarsIfortFolder, SETVARS_IFORT_BAT);
						}
					}
				}
				catch {
				}
				#endregion
				string[] aIfortVarsBat = FastSearch.Find(sSetvarsIfortFolder, IntelBatchFileName);
				if (bIs32Bit) {
					// Batch files are always filtered with the older layout flag, regardless of
					// version.
					IfortVarsBat = RemoveNon32BitSegments(aIfortVarsBat, false);
				} else {
					IfortVarsBat = RemoveNon64BitSegments(aIfortVarsBat);
				}

				// SetvarsBat shares the same array as IfortVarsBat on oneAPI installs and stays
				// null otherwise.
				if (IsOneAPI)
				{
					SetvarsBat = IfortVarsBat;
				}

				GetLatestFoldersStatus();

				GetRegistryKeys();
			}
			catch
			{
			}
		}

		protected virtual string GetRegExePath()
		{ 
			MissingOverride ("GetRegExePath");
			return null;
		}
		
		/// <summary>
		/// Each registry read has its own try, so one missing key does not stop the others.
		/// nRegValues is reset first so repeated calls don't accumulate. The product key itself is
		/// opened but not counted.
		/// </summary>
		protected override void GetRegistryKeys()
		{
			nRegValues = 0;
			RegistryKey hklm = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry32);
			RegistryKey hk = null;

			Reg_ProductKey = new RegKey();
			try
			{
				Reg_ProductKey.Path = @"SOFTWARE\Intel\Compilers\Fortran\" + VersionReg;
				Reg_ProductKey.Key = hklm.OpenSubKey(Reg_ProductKey.Path);
			}
			catch
			{}
			
			
			Reg_Version_Major = new RegItem();
			try
			{
				Reg_Version_Major.Path = @"SOFTWARE\Intel\Compilers\Fortran\" + VersionReg;
				Reg_Version_Major.Name = "Major Version";
				hk = hklm.OpenSubKey(Reg_Version_Major.Path);
				if (hk != null) 
				{
					object value = hk.GetValue (Reg_Version_Major.Name);
					hk.Close();
					if (value != null) 
					{
						Reg_Version_Major.Value = RegItem.RegValueToString(value);
						if (!string.IsNullOrEmpty (Reg_Version_Major.Value)) {
							nRegValues++;
						}
					}
				}
			}
			catch
			{}

			Reg_Version_Minor = new RegItem();
			try
			{
				Reg_Version_Minor.Path = @"SOFTWARE\Intel\Compilers\Fortran\" + VersionReg;
				Reg_Version_Minor.Name = "Minor Version";
				hk = hklm.OpenSubKey(Reg_Version_Minor.Path);
				if (hk != null) 
				{
					object value = hk.GetValue (Reg_Version_Minor.Name);
					hk.Close();
					if (value != null) 
					{
						Reg_Version_Minor.Value = RegItem.RegValueToString(value);
						if (false == string.IsNullOrEmpty(Reg_Version_Minor.Value))
						{
							nRegValues++;
						}
					}
				}
			}
			catch
			{}

			
			Reg_Title = new RegItem();
			try
			{
				// The display string lives under a bitness subkey chosen by
				// GetNameOfDisplayNameParentKey, either \IA32 or \EM64T_NATIVE.
				Reg_Title.Path = @"SOFTWARE\Intel\Compilers\Fortran\" + VersionReg + GetNameOfDisplayNameParentKey();
				Reg_Title.Name = "DisplayString";
				hk = hklm.OpenSubKey(Reg_Title.Path);
				if (hk != null) 
				{
					Reg_Title.Value = (string)hk.GetValue(Reg_Title.Name);
					hk.Close();
					if (false == string.IsNullOrEmpty(Reg_Title.Value))
					{
						nRegValues++;
					}
				}
			}
			catch
			{}

			// Without a display string the name falls back to "INTEL " plus VersionName. Otherwise
			// any text from the first '[' on is cut and the rest trimmed, so "Name 1.0 [x]"
			// becomes "Name 1.0". A '[' at position 0 is left in place.
			if (string.IsNullOrEmpty(Reg_Title.Value))
			{
				OfficialDisplayString = "INTEL " + VersionName;
			}
			else
			{
				OfficialDisplayString = Reg_Title.Value;

				int iBracket = OfficialDisplayString.IndexOf ("[");
				if (iBracket > 0) {
					OfficialDisplayString = OfficialDisplayString.Substring (0, iBracket);
					OfficialDisplayString = OfficialDisplayString.Trim ();
				}

			}

			try
			{
				Reg_ExePath = new RegItem();
				// The base GetRegExePath returns null, and OpenSubKey then throws, which leaves
				// Reg_ExePath without a value and uncounted.
				Reg_ExePath.Path = GetRegExePath();
				Reg_ExePath.Name = "ProductDir";
				hk = hklm.OpenSubKey(Reg_ExePath.Path);
				if (hk != null) 
				{
					Reg_ExePath.Value = (string)hk.GetValue(Reg_ExePath.Name);
					hk.Close();
					if (false == string.IsNullOrEmpty(Reg_ExePath.Value))
					{
						nRegValues++;
					}
				}
			}
			catch
			{}
		}
		/// <summary>
		/// Returns the first ifort.exe candidate, or null when none was found or Detect never
		/// filled the list.
		/// </summary>
		private string GetIfortExePath()
		{
			if (IfortExe == null)
			{
				return null;
			}

			if (IfortExe.Length == 0)
			{
				return null;
			}
			return IfortExe [0];
		}

		protected virtual string Version_IFORT_COMPILER
		{
			get
			{
				MissingOverride("Version_IFORT_COMPILER");
				return null;
			}
		}
		/// <summary>
		/// Builds a prefix for matching versions that share one IFORT_COMPILER variable. For
		/// example, Version2 18.0 gives "18.", 19.1 gives "19.1", and 19.3 falls through to
		/// VersionMajor plus "." ("19."). Exact names 9.0 and 9.1 return themselves.
		/// </summary>
		private string SearchKeyForVersionsUsingSame_IFORT_COMPILER
		{
			get 
			{
				if(VersionName == "9.0")
				{
					return "9.0";
				}else if(VersionName == "9.1")
				{
					return "9.1";
				}else if (Version2 == null)
				{
					return VersionMajor+".";
				}else if (Version2.CompareTo (VERSION_19_0) < 0)
				{
					return VersionMajor+".";
				}
				else if (Version2.CompareTo (VERSION_19_0) == 0)
				{
					return "19.0";
				}
				else if (Version2.CompareTo (VERSION_19_1) == 0)
				{
					return "19.1";
				}
				else if (Version2.CompareTo (VERSION_19_2) == 0)
				{
					return "19.2";
				}
				else
				{
					return VersionMajor+".";
				}
			}
		}

		/// <summary>
		/// For example, a Version_IFORT_COMPILER of "91" gives "IFORT_COMPILER91".
		/// </summary>
		private string IFORT_COMPILER_Name 
		{ 
			get 
			{ 
				IFORT_COMPILERxx_Name = "IFORT_COMPILER" + Version_IFORT_COMPILER; 
				return IFORT_COMPILERxx_Name;
			} 
		}

		/// <summary>
		/// Starts from the registry ProductDir value and cuts it at the first path segment matching
		/// "IA32", unless that is the first segment. The result always ends in a backslash, and it
		/// is null when there is no ProductDir value.
		/// </summary>
		private string Get_IFORT_COMPILER_Expected_Value()
		{
			if (Reg_ExePath == null) {
				return null;
			}
			if (string.IsNullOrEmpty(Reg_ExePath.Value)) {
				return null;
			}

			string sValue = Reg_ExePath.Value;
			string[] asValue = Folders.ToSegments(Reg_ExePath.Value);
			int iIA32 = Folders.IndexOfPartialKey(asValue, "IA32");
			if (iIA32 > 0)
			{
				asValue = Folders.RemoveFrom(asValue, iIA32);
				sValue = Folders.Join(asValue);
			}
			if (!sValue.EndsWith(@"\"))
			{
				sValue = sValue + @"\";
			}

			return sValue;
		}

		/// <summary>
		/// An unset variable stays null, a failed read gives "", and any found value is trimmed.
		/// </summary>
		private string Get_IFORT_COMPILER_Registry_Value(string IFORT_COMPILERxx_Name)
		{
			string sValue = "";
			try
			{
				sValue = Environment.GetEnvironmentVariable(IFORT_COMPILERxx_Name, EnvironmentVariableTarget.Machine);
			}
			catch
			{
				sValue = "";
			}

			if(sValue != null)
			{
				sValue = sValue.Trim();
			}
			return sValue;
		}

		protected virtual bool UsesINTEL_LICENSE_FILE
		{
			get
			{
				return true;
			}
		}
		private string GetINTEL_LICENSE_FILE()
		{
			string sValue = "";
			try
			{
				sValue = Environment.GetEnvironmentVariable(@"INTEL_LICENSE_FILE", EnvironmentVariableTarget.Machine);
			}
			catch
			{
				sValue = "";
			}
			return sValue;
		}

		/// <summary>
		/// This is the fallback for a subclass without its own parser. It takes VersionString as
		/// the name, appends "\xxx" to VersionPath, and flags the manager as outdated. It
		/// dereferences iv, so a null iv throws here.
		/// </summary>
		protected virtual void GetVersionInfo_(string Root, string Full, string VersionString, IntelVersion iv)
		{
			MissingOverride("GetVersionInfo");
			VersionName = VersionString;
			VersionNumber = iv.VersionNumber;
			VersionPath = VersionString + @"\xxx";
			VersionReg = VersionString;
			IntelFortranClassicMgr.IsOutdated = true;
		}
		protected string GetVersionInfo(string Root, string Full, string VersionString, IntelVersion iv)
		{
			VersionName = null;
			GetVersionInfo_(Root, Full, VersionString, iv);
			try
			{
				Version2 = null;
				Version vTempVersion = null;
				if (Version.TryParse (VersionName, out vTempVersion))
				{
					Version2 = new Version(vTempVersion.Major, vTempVersion.Minor);
				}
			}
			catch
			{
			}
			return VersionName;
		}

		/// <summary>
		/// Only 64-bit targets on classes reporting 15.0 or later use "\EM64T_NATIVE". Everything
		/// else uses "\IA32".
		/// </summary>
		private string GetNameOfDisplayNameParentKey()
		{
			string NameOfDisplayNameParentKey = "\\IA32";
			if (Is150orBetter) {
				if (bIs32Bit == false) {
					NameOfDisplayNameParentKey = "\\EM64T_NATIVE";
				}
			}
			return NameOfDisplayNameParentKey;
		}

		/// <summary>
		/// On oneAPI installs, each known parent folder adds one entry for
		/// oneAPIFolder\parent\latest with an exists flag. If oneAPIFolder is null, Path.Combine
		/// throws and the message is kept in the entry's error field instead.
		/// </summary>
		private void GetLatestFoldersStatus()
		{
			if (IsOneAPI)
			{
				foreach (string s in GetAllLatestParentFolders(oneAPIFolder))
				{
					if (!string.IsNullOrEmpty (s)) {
						FolderAndStatus fs = new FolderAndStatus ();
						if (!string.IsNullOrEmpty (s)) {
							try {
								string p = Path.Combine (oneAPIFolder, s, "latest");
								fs.path = p;
								fs.exists = Directory.Exists (p);
							} catch (Exception e) {
								fs.error = e.Message;
							}
						}
						LatestFolders.Add (fs);
					}
				}
			}
		}

		/// <summary>
		/// The folder argument is not consulted. The list is always a fresh copy of
		/// KnownLatestParentFolders.
		/// </summary>
		private static ArrayList GetAllLatestParentFolders(string _oneAPIFolder)
		{
			return new ArrayList(KnownLatestParentFolders);
		}
		/// <summary>
		/// Duplicates are found only when there are exactly two segments, compared
		/// case-insensitively after collapsing double backslashes. "C:\\L" and "c:\l" give "C:\L".
		/// </summary>
		private static string GetDuplicatedPath(string[] ILF_Segments)
		{
			if (false == Strings.IsNullOrEmpty(ILF_Segments))
			{
				if (ILF_Segments.Length == 2)
				{
					string Segment0 = RemoveDoubleSlashes(ILF_Segments[0]);
					string Segment1 = RemoveDoubleSlashes(ILF_Segments[1]);
					if (string.Compare(Segment0, Segment1, true) == 0)
					{
						return Segment0;
					}
				}
			}
			return null;
		}
		private static string RemoveDoubleSlashes(string s)
		{
			if (s != null)
			{
				if (s.Contains(@"\\"))
				{
					s = s.Replace(@"\\", @"\");
				}
			}
			return s;
		}
		/// <summary>
		/// A null or unparsable name yields 0.0.0 rather than null, so callers can compare the
		/// result without null checks.
		/// </summary>
		protected static System.Version GetVersion(string VersionName)
		{
			System.Version v = null;
			if (Version.TryParse(VersionName, out v)) {
				return v;
			}
			return new System.Version (0, 0, 0);
		}
		/// <summary>
		/// Fills missing trailing parts with 0, so major "18" with an empty minor gives 18.0.0. An
		/// empty major or any non-numeric part gives 0.0.0.
		/// </summary>
		public Version GetVersion3()
		{
			try
			{
				if (string.IsNullOrEmpty(VersionMajor))
				{
					return new System.Version (0, 0, 0);
				}

				if (string.IsNullOrEmpty(VersionMinor))
				{
					return Version.Parse(string.Format("{0}.0.0", VersionMajor));
				}

				if (string.IsNullOrEmpty(VersionBuild))
				{
					return Version.Parse(string.Format("{0}.{1}.0", VersionMajor, VersionMinor, 0));
				}
				return Version.Parse (string.Format ("{0}.{1}.{2}", VersionMajor, VersionMinor, VersionBuild));
			}
			catch { }
			return new System.Version (0, 0, 0);
		}

		#region Expected values
		/// <summary>
		/// The expected arrays are reset on every call and get one slot only when InstallFolder is
		/// non-empty. Failures go to DebugMessage, whose body is empty, so they have no visible
		/// effect.
		/// </summary>
		private void SetExpected()
		{
			try
			{
				LIB_Expected = new string[]{};
				PATH_Expected = new string[]{};

				if (IsInstallPathValid)
				{
					// It's an array just for uniformity / convenience. Yes, we need array[0]
					{
						LIB_Expected = new string[1];
						PATH_Expected = new string[1];
						SetExpected_();
					}
				}
			}
			catch (Exception e)
			{
				DebugMessage(e.Message, "SetExpected");
			}
		}
		protected virtual bool bUseIfortExpected
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// The base layout assumes 19.0-style bin folders (intel64_ia32 or intel64) after reporting
		/// the missing override.
		/// </summary>
		protected virtual void SetExpected_()
		{
			MissingOverride("SetExpected_");
			if (bIs32Bit)
			{
				LIB_Expected[0] = Path.Combine(InstallFolder, @"Compiler\Lib\IA32");
				PATH_Expected[0] = Path.Combine(InstallFolder, @"Bin\intel64_ia32");
				Ifort_Expected = Path.Combine(InstallFolder, @"Bin\Ifort.exe");
			}
			else
			{
				LIB_Expected[0] = Path.Combine(InstallFolder, @"Compiler\Lib\intel64");
				PATH_Expected[0] = Path.Combine(InstallFolder, @"Bin\intel64");
				Ifort_Expected = Path.Combine(InstallFolder, @"Bin\intel64\Ifort.exe");
			}
		}
		#endregion

		#region IwdParentFolder
		/// <summary>
		/// A string counts as non-English only if it holds a Katakana character in U+30A0 to
		/// U+30FF. Null or empty counts as English.
		/// </summary>
		private bool IsEnglish(string s)
		{
			if(string.IsNullOrEmpty(s))
			{
				return true;
			}
			char[] caChars = s.ToCharArray();
			for (int i= 0; i < caChars.Length; i++)
			{
				if (IsKatakana(caChars[i]))
				{
					return false;
				}
			}
			return true;
		}
		private bool IsKatakana(char c)
		{
			if (c >= 0x30A0 && c <= 0x30FF)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region INTEL_LICENSE_FILE filtering / checking / normalizing
		private static bool IsLicenseServerAddress(string Address)
		{
			bool IsAddr = false;
			if (!string.IsNullOrEmpty(Address))
			{
				int nAt = Address.IndexOf("@");
				if (nAt > 0)
				{
					if (Address.Length - 1 > nAt)
					{
						return true;
					}
				}
			}
			return IsAddr;
		}

		/// <summary>
		/// True only for a non-empty path whose lowercased text lacks "intel". Empty input is
		/// false.
		/// </summary>
		private static bool IsNonIntelPath(string ActualPath)
		{
			if(!string.IsNullOrEmpty(ActualPath))
			{
				if (ActualPath.ToLower().Contains("intel") == false)
				{	// Must be the ONE path in the INTEL_LICENSE_FILE string which is NOT an Intel-installed path
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when the segment matches any entry before Index after MakeStandardPath
		/// normalization. For example, {"C:\A\", "c:\a"} at Index 1 is a duplicate, and Index 0 or
		/// an out-of-range Index is never one.
		/// </summary>
		private static bool IsDuplicatePath(string ActualSeg, int Index, string[] Paths)
		{
			if (false == string.IsNullOrEmpty(ActualSeg))
			{
				if (false == Strings.IsNullOrEmpty(Paths))
				{
					if (Index > 0)
					{
						if (Index < Paths.Length)
						{
							string CompareThis = MakeStandardPath(ActualSeg);
							for (int i = 0 ; i < Index && i < Paths.Length ; i++)
							{
								string ToAgainstThis = MakeStandardPath(Paths[i]);
								if (string.Compare(CompareThis, ToAgainstThis, true) == 0)
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Normalizes the case, double separators and trailing separators, so "C:\" and "c:"
		/// compare equal.
		/// </summary>
		private static string MakeStandardPath(string SomeSeg)
		{
			if (!string.IsNullOrEmpty(SomeSeg))
			{
				SomeSeg = SomeSeg.ToLower();					// Comparison is always case insensitive
				SomeSeg = SomeSeg.Replace("\\\\", "\\");		// \\ always reduced to \
				SomeSeg = SomeSeg.Replace("//", "/");			// // always reduced to /
				SomeSeg = SomeSeg.TrimEnd(new char[]{'/', '\\'});	// ignore trailing / or \, like "c:\" is the same as "c:"
			}
			return SomeSeg;
		}

		#endregion

		/// <summary>
		/// DebugMessage has an empty body, so these reports currently produce no output.
		/// </summary>
		public static void MissingOverride(string name)
		{
			DebugMessage("Virtual function has no override", name);
		}

		public static void DebugMessage(string msg, string title)
		{
		}
	}

	/// <summary>
	/// Handles 9.x installs, whose layout has only IA32 folders. A 64-bit request only produces a
	/// debug message, leaving the expected values unset.
	/// </summary>
	public class IntelFortranClassic90 : IntelFortranClassicBase
	{
		/// <summary>
		/// Takes the first path token that starts with VersionString. For example, "C:\P\9.1.024"
		/// with "9.1" gives the name "9.1.024" and VersionReg "91" (major and minor concatenated).
		/// With no match, VersionName stays null.
		/// </summary>
		protected override void GetVersionInfo_(string Root, string Full, string VersionString, IntelVersion iv)
		{
			string[] FullSeg = Full.Split(IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0 ; i < FullSeg.Length ; i++)
			{
				string s = FullSeg[i];
				if (s.StartsWith(VersionString))
				{
					VersionName = s;
					VersionNumber = IntelFortranClassicBase.GetVersion(VersionName);
					VersionPath = VersionName;
					try
					{
						var v = new System.Version(VersionName);
						VersionReg = v.Major.ToString()+v.Minor.ToString();
					}
					catch
					{
					}
					break;
				}
			}
		}

		protected override string Version_IFORT_COMPILER
		{
			get
			{
				return "90";
			}
		}
		protected override void SetExpected_()
		{
			if (bIs32Bit)
			{
				LIB_Expected[0] = Path.Combine(InstallFolder, @"IA32\Lib");
				PATH_Expected[0] = Path.Combine(InstallFolder, @"IA32\Bin");
				Ifort_Expected = Path.Combine(InstallFolder, @"IA32\Bin\Ifort.exe");
			}
			else
			{
				DebugMessage("Unexpected 64-bit platform detected", "SetExpected_");
			}
		}
		protected override string GetRegExePath()
		{
			// Registry paths for this family always end at the IA32 subkey.
			return @"SOFTWARE\Intel\Compilers\Fortran\" + VersionReg + @"\IA32";
		}
		protected override string GetReg_ProductDir_Path(int iMajor, int iMinor, string RootRegPath)
		{
			// Path.Combine inserts the backslash between the root registry path and "IA32".
			return Path.Combine(RootRegPath, "IA32");
		}

		/// <summary>
		/// Passing index+1 to Folders.RemoveFrom cuts the segment list just past the first segment
		/// matching PartialKey. Without a match, ProductDir is returned untouched.
		/// </summary>
		protected override string ProductDir_to_InstallDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
		{
			if (string.IsNullOrEmpty(ProductDir))
			{
				return "";
			}
			string[] asValue = Folders.ToSegments(ProductDir);
			int iIndex = Folders.IndexOfPartialKey(asValue, PartialKey);
			if (iIndex == -1)				// Protection against somone else installing and overriding us
			{
				return ProductDir;				// Hail Mary pass, est. 12/13/18
			}
			asValue = Folders.RemoveFrom(asValue, iIndex+1);
			return Folders.Join(asValue);
		}

		/// <summary>
		/// On a match this makes the same cut as ProductDir_to_InstallDir, so both folders are
		/// equal for this family. Without a match, the segments are rejoined instead of returning
		/// the original string.
		/// </summary>
		protected override string ProductDir_to_FamilyDir(int iMajor, int iMinor, string ProductDir, string PartialKey)
		{
			if (string.IsNullOrEmpty(ProductDir))
			{
				return "";
			}

			string[] asValue = Folders.ToSegments(ProductDir);
			int iIndex = Folders.IndexOfPartialKey(asValue, PartialKey);
			if (iIndex != -1)				// Protection against somone else installing and overriding us
			{
				asValue = Folders.RemoveFrom(asValue, iIndex+1);
			}
			return Folders.Join(asValue);
		}
	}
	/// <summary>
	/// 9.1 differs from 9.0 only in the IFORT_COMPILER suffix.
	/// </summary>
	public class IntelFortranClassic91 : IntelFortranClassic90
	{
		protected override string Version_IFORT_COMPILER
		{
			get
			{
				return "91";
			}
		}
	}
	public class IntelFortranClassic10x : IntelFortranClassic91
	{
		protected override string Version_IFORT_COMPILER
		{
			get
			{
				return "10";
			}
		}
		/// <summary>
		/// VersionReg adds the build padded to three digits, so "10.1.025" gives "101.025". A
		/// two-part name like "10.1" has Build -1, which formats as "-001".
		/// </summary>
		protected override void GetVersionInfo_(string Root, string Full, string VersionString, IntelVersion iv)
		{
			string[] FullSeg = Full.Split(IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0 ; i < FullSeg.Length ; i++)
			{
				string s = FullSeg[i];
				if (s.StartsWith(VersionString))
				{
					VersionName = s;
					VersionNumber = IntelFortranClassicBase.GetVersion(VersionName);
					VersionPath = VersionName;
					try
					{
						var v = new System.Version(VersionName);
						VersionReg = v.Major.ToString()+v.Minor.ToString() + "." + v.Build.ToString("D3");
					}
					catch
					{
					}
					break;
				}
			}
		}
	}
}
