/*
 * Detects one Visual Studio version, with the version-specific subclass chosen by Create from an
 * eVSVersion. Detect first lets the subclass set its search keys, then reads install folders from
 * the 32-bit HKLM registry view. Next it filters the machine LIB and PATH variables by those keys
 * and checks the VS7CommonDir registry value and the version's environment variables. Last, it has
 * the subclass list the expected LIB and PATH folders, which CountActualPathsAndLibs checks on
 * disk. Each check raises a paired expected/actual counter, which Score2 and Score1 total;
 * IsInstalled derives from Score1, and DetectConflicts turns missing directories and values into
 * ConflictList entries.
 */
namespace UtilityCommon
{
    using System;
	using System.Collections;
    using System.IO;
    using System.Text;
    using System.Windows;
    using Microsoft.Win32;

    public abstract class VisualStudioBase : BaseInfo
    {
		protected static readonly string VISUAL_STUDIO =      "Visual Studio";
		protected static readonly string WDEXPRESS_EDITION =  "WDExpress";
		protected static readonly string COMMUNITY_EDITION =  "Community";
		protected static readonly string PPE_SHELL_EDITION =  "Shell";
		protected static readonly string PROFESSIONAL_EDITION = "Professional";
		protected static readonly string PREMIUM_EDITION =    "Premium";
		protected static readonly string ULTIMATE_EDITION =   "Ultimate";
		protected static readonly string ENTERPRISE_EDITION = "Enterprise";

		/// <summary>
		/// The order fixes the 1-based index returned by GetEditionIndex. PREMIUM_EDITION is not
		/// listed, so "Premium" maps to 0.
		/// </summary>
		protected static readonly string[] EditionNames = { 
			  WDEXPRESS_EDITION
			, COMMUNITY_EDITION
			, PPE_SHELL_EDITION
			, PROFESSIONAL_EDITION
			, ULTIMATE_EDITION
			, ENTERPRISE_EDITION
		};

		/// <summary>
		/// Contains rejects any program whose lowercased name holds one of these substrings, for
		/// every version.
		/// </summary>
		private static string[]
			CommonExcludedKeyWords = {	  "and"
										, "assemblies"
										, "designer"
										, "devenv"
										, "item"
										, "interop"
										, "preparation"
										, "project"
										, "resources"
										, "template"
										, "xaml"
									   };

		/// <summary>
		/// Extra lowercased substrings that Contains rejects, but only when IsProPremiumEnterprise
		/// holds for the version.
		/// </summary>
		private static string[]
			NonProfessionalEditionKeyWords = {	  "express" 
												, "shell"
												, "partner"
												, "community" 
												, "preview"
												, "isolated"
												, "integrated"
         								    };

		/// <summary>
		/// Case-insensitive lookup counting from 1. For example, "professional" gives 4 (WDExpress
		/// 1, Community 2, Shell 3); null, empty or unlisted names give 0.
		/// </summary>
		protected static int GetEditionIndex(string edition)
		{
			if ( !string.IsNullOrEmpty(edition) )
			{
				int index = 1;
				foreach(string item in VisualStudioBase.EditionNames)
				{
					if ( 0 == string.Compare(item,edition,true) )
					{
						return index;
					}
					index++;
				}
			}
			return 0;
		}


		/// <summary>
		/// Filled from the registry by DetectVS7CommonDir and kept apart from VS7CommonDir, which
		/// SetFromEnv builds from the folder layout. DetectConflicts checks only this registry
		/// copy.
		/// </summary>
		protected string VS7CommonDir_registry;
		protected string VS7CommonDir;
		protected string SDKDir;

		// FOLDER_INSTALL    =    c:\Program Files (x86)\Microsoft Visual Studio 9.0
		
		protected string VS_Folder;             	// VS_RegPath2008 = SOFTWARE\Wow6432Node\Microsoft\VisualStudio\9.0
		/// <summary>
		/// Machine scope unless changed; DetectVSxxCOMMNTOOLS reads the variable from this target.
		/// </summary>
		protected EnvironmentVariableTarget VSxxCOMNTOOLS_target;
		protected string VSxxCOMNTOOLS_name;
		protected string VSxxCOMNTOOLS_value;

		protected string VS20xxINSTALLDIR_Name;
		protected string VS20xxINSTALLDIR_Path;
		

		protected string VC_Folder;             	// VC_RegPath2008 = SOFTWARE\Wow6432Node\Microsoft\VisualStudio\9.0\Setup\VC
		protected string VC_Bin_Folder;           // FOLDER_INSTALL + \VC\bin    =    c:\Program Files (x86)\Microsoft Visual Studio 9.0\VC\bin
		protected string VC_Lib_Folder;           // FOLDER_INSTALL + \VC\lib    =    c:\Program Files (x86)\Microsoft Visual Studio 9.0\VC\lib
		protected string[] VC_Exe_Files;
		protected string[] VC_Lib_Files;
		

		protected string PPE_Intel_Folder;			// PPE_RegPath = HKLMSOFTWARE\Wow6432Node\Intel\Compilers\Fortran\10.0.025\IA-32
		protected string[] PPE_F90_Files;
		protected string[] PPE_Dll_Files;

		// Should be SOFTWARE\Wow6432Node\Intel\Compilers\Fortran\<INTEL_VERSION>\<ARCH>\VerInfo 	INSTALLDIR
		//     For example <path to intel x64 fortran folder>\vtune .. as displayed on registry editor
		//     Since we don't look at 32 bit applications, we don't care. 

  protected string PPE_VC_Folder;           
  
  // VC_RegPath2008PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\9.0  \Setup\VC\ProductDir  
  // VC_RegPath2010PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\10.0 \Setup\VC\ProductDir
  // VC_RegPath2012PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\11.0 \Setup\VC\ProductDir
  // VC_RegPath2013PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\12.0 \Setup\VC\ProductDir
  // VC_RegPath2015PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0 \Setup\VC\ProductDir
  // PPE_VC_Folder           c:\Program Files (x86)\Microsoft Visual Studio 11.0\[Intel Fortran\Microsoft Files\]VC

  
		protected string PPE_VC_Bin_Folder;         // PPE_VC_Folder + \bin    =    c:\Program Files(x86)\Microsoft Visual Studio 9.0\Intel Fortran\Microsoft Files\VC\bin
		protected string PPE_VC_Lib_Folder;         // PPE_VC_Folder + \lib    =    c:\Program Files(x86)\Microsoft Visual Studio 9.0\Intel Fortran\Microsoft Files\VC\lib
		protected string[] PPE_Exe_Files;
		protected string[] PPE_Lib_Files;


		protected string[] LibSegs;
		protected string[] PathSegs;
		/// <summary>
		/// Filled by the subclass's SetExpectedPathsAndLibs, then checked on disk by
		/// CountActualPathsAndLibs.
		/// </summary>
		protected ArrayList LIB_Expected;			// Lib folders    (necessary for linking  7 in the list)
		protected ArrayList PATH_Expected;			// Path folders   (necessary for compiling 5 in the list)
		/// <summary>
		/// Set by SetSearchKeys. Detect filters LIB with LibKey1/LibKey2 and PATH with
		/// PathKey1/PathKey2, skipping any key left null or empty.
		/// </summary>
		protected string LibKey1;
		protected string LibKey2;
		protected string PathKey1;
		protected string PathKey2;

		/// <summary>
		/// Expected/actual pairs, reset by Detect and summed by Score2 and Score1.
		/// </summary>
		protected int nInstallationFoldersExpected = 0;
		protected int nInstallationFoldersActual = 0;
		protected int nPathsExpected = 0;			// Number of PATH entries expected in env var 
		protected int nPathsExist = 0;				// Number of expected PATH entries that exist
		protected int nRegAndEnvValuesExpected = 0;
		protected int nRegAndEnvValuesExist = 0;
		/// <summary>
		/// Stays false unless SetSearchKeys sets it. While false, CountActualPathsAndLibs leaves
		/// both path counters at zero.
		/// </summary>
		protected bool IsVersionValid = false;

		// Methods
		// This class is abstract they must implement.
		protected abstract void SetSearchKeys();
		protected abstract void SetExpectedPathsAndLibs();


		public eVSVersion VS_Version { get; protected set; }
		public string Name { get { return ("VS " + VS_Version.ShortName()); } }
		public string DisplayName { get { return Name; } }
		public string InstalledVersion { get; protected set; }
		/// <summary>
		/// Parses InstalledVersion. If that is empty or not a valid Version, PPE versions fall back
		/// to VS_Version.PPE_Version() and all others give null.
		/// </summary>
		public Version vInstalledVersion 
		{ 
			get 
			{ 
				Version vresult; 
				if ( !string.IsNullOrEmpty(InstalledVersion) 
					 && Version.TryParse(InstalledVersion, out vresult) ) 
				{ 
					return vresult; 
				}
				if ( VS_Version.IsPPE() ) { return VS_Version.PPE_Version(); }
				return null;
			} 
		}


		// SortedArrayKey is used to sort the array of CompilerInfoBase.
		// We want 2010, then 2010 Express, then 2010 PPE to appear in that order.
		protected string Year
		{
			get { return VS_Version.Year(); }
		}
		
		/// <summary>
		/// Builds Year.NN.NN.Version. The enum value is zero-padded to two digits (7 becomes "07"),
		/// the PPE part is always "00" here, and a missing InstalledVersion becomes "00.0.00000".
		/// </summary>
		public string SortedArrayKey
		{
			get
			{
				int VS20xx = (int)VS_Version;
				int PPE = 0;
				string Version = !string.IsNullOrEmpty(this.InstalledVersion) 
							     ? this.InstalledVersion 
							     : "00.0.00000";
				return String.Format("{0}.{1:D2}.{2:D2}.{3}", this.Year, VS20xx, PPE, Version);
			}
		}

		public string ProductDir { get; protected set; }

		
		private void SetSupportsV5(eVSVersion vsversion)
		{ bSupportsV5 = vsversion.bSupportsV5(); }


		public bool bSupportsV5 { get; protected set; }


		/// <summary>
		/// The enum value is zero-padded to three digits, e.g. 5 gives "VS 005", so string order
		/// matches numeric order for values below 1000.
		/// </summary>
		public string DllSortKey
		{
			get { return string.Format("VS {0:D3}", (int)this.VS_Version); }
		}

		public string SelectionName
		{
			get { return string.Format("VS {0}", VS_Version.SelectionName() ); }
		}

		public string SelectionFullName
		{
			get { return string.Format("Visual Studio {0}", VS_Version.SelectionName() ); }
		}
		
		public bool Supports64Bit
		{
			get { return VS_Version.Supports64Bit(); }
		}

		public bool IsPPE
		{
			get { return VS_Version.IsPPE(); }
		}

		public bool IsExpress
		{
			get { return VS_Version.IsExpress(); }
		}

		public bool IsCommunity
		{
			get { return VS_Version.IsCommunity(); }
		}


		/// <summary>
		/// Puts every field into a known empty or null state. The INSTALLDIR variable name and
		/// bSupportsV5 are fixed here from the version; everything else waits for SetFromEnv or
		/// Detect.
		/// </summary>
		public VisualStudioBase(eVSVersion _vsversion)
		{
			VS_Version = _vsversion;

			this.ProductDir = "";
			this.VS7CommonDir_registry = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			this.VS_Folder = null;

			this.VC_Folder = null;
			this.VC_Bin_Folder = "";
			this.VC_Lib_Folder = "";
			this.VC_Exe_Files = null;
			this.VC_Lib_Files = null;

			this.VSxxCOMNTOOLS_target = EnvironmentVariableTarget.Machine;
			this.VSxxCOMNTOOLS_name = "";
			this.VSxxCOMNTOOLS_value = "";

			this.VS20xxINSTALLDIR_Name = VS_Version.VSxxINSTALLDIR_VariableName();
			this.VS20xxINSTALLDIR_Path = "";
			
			this.PPE_Intel_Folder = null;
			this.PPE_F90_Files = null;
			this.PPE_Dll_Files = null;

			this.PPE_VC_Folder = null;
			this.PPE_VC_Bin_Folder = null;
			this.PPE_VC_Lib_Folder = null;
			this.PPE_Exe_Files = null;
			this.PPE_Lib_Files = null;

			this.LibSegs = null;
			this.PathSegs = null;
			this.LIB_Expected = new System.Collections.ArrayList();
			this.PATH_Expected = new System.Collections.ArrayList();
			this.LibKey1 = null;
			this.LibKey2 = null;
			this.PathKey1 = null;
			this.PathKey2 = null;

			this.nInstallationFoldersExpected = 0;
			this.nInstallationFoldersActual = 0;
			this.nPathsExpected = 0;
			this.nPathsExist = 0;
			this.nRegAndEnvValuesExpected = 0;
			this.nRegAndEnvValuesExist = 0;
			this.IsVersionValid = false;

			this.Conflicts = new ConflictList();

			this.SetSupportsV5(_vsversion);
		}


		/// <summary>
		/// Maps each supported version to its subclass. The 2017 variants throw with the version's
		/// DisplayName in the message, and any other unlisted value throws too.
		/// </summary>
		public static VisualStudioBase Create(eVSVersion vsversion)
		{
			switch(vsversion)
			{
				case eVSVersion.VS2002:				return new VS2002();
				case eVSVersion.VS2003:				return new VS2003();
				case eVSVersion.VS2005:				return new VS2005();
				case eVSVersion.VS2005PPE:			return new VS2005PPE();
				case eVSVersion.VS2008:				return new VS2008();
				case eVSVersion.VS2008PPE:			return new VS2008PPE();
				case eVSVersion.VS2010:				return new VS2010();
				case eVSVersion.VS2010PPE:			return new VS2010PPE();
				case eVSVersion.VS2010Express:		return new VS2010Express();
				case eVSVersion.VS2012:				return new VS2012();
				case eVSVersion.VS2012PPE:			return new VS2012PPE();
				case eVSVersion.VS2012Express:		return new VS2012Express();
				case eVSVersion.VS2013:				return new VS2013();
				case eVSVersion.VS2013PPE:			return new VS2013PPE();
				case eVSVersion.VS2013Express:		return new VS2013Express();
				case eVSVersion.VS2015:				return new VS2015();
				case eVSVersion.VS2015PPE:			return new VS2015PPE();
				case eVSVersion.VS2015Community:	return new VS2015Community();
				case eVSVersion.VS2015Express:		return new VS2015Express();
				case eVSVersion.VS2017PPE:
				case eVSVersion.VS2017Express:
				case eVSVersion.VS2017Community:
				case eVSVersion.VS2017:	throw new Exception(string.Format("Unable to create object for {0}. No such derived class. ",vsversion.DisplayName()));
				default: throw new Exception(string.Format("Unable to create object for {0}. No such derived class. ",vsversion));
			}
		}

		/// <summary>
		/// Empty hook, called at the end of DetectInstallationRegistryKeys so a subclass can fill
		/// folders the registry did not supply.
		/// </summary>
		protected virtual void SetDefaultPaths()
		{
		}

		/// <summary>
		/// The base versions of this and SetFromEnv only clear the three directories. Subclasses
		/// override them to fill the directories; SetExpectedPathsAndLibs skips any directory left
		/// empty.
		/// </summary>
		public virtual void SetFromRegistry()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";
		}

		public virtual void SetFromEnv()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";
		}

		// Sets:
		//     PPE_F90_Files;
		//     PPE_Dll_Files;
		//     PPE_Exe_Files;
		//     PPE_Lib_Files;
		//     nInstallationFoldersExpected;
		//     nInstallationFoldersActual;
		//     nRegAndEnvValuesExpected;
		//     nRegAndEnvValuesExist;
		//     nPathsExpected;
		//     nPathsExist;
        public override void Detect()
		{
			// Clears the results of any earlier run so the counters reflect only this call. Folder
			// fields such as VS_Folder keep their old values unless a registry read replaces them.
			VC_Exe_Files = null;
			VC_Lib_Files = null;
			PPE_F90_Files = null;
			PPE_Dll_Files = null;
			PPE_Exe_Files = null;
			PPE_Lib_Files = null;
			nInstallationFoldersExpected = 0;
			nInstallationFoldersActual = 0;
			nRegAndEnvValuesExpected = 0;
			nRegAndEnvValuesExist = 0;
			nPathsExpected = 0;
			nPathsExist = 0;

			try
			{
				// Must come first: the keys and IsVersionValid it sets drive the LIB/PATH
				// filtering and CountActualPathsAndLibs below.
				SetSearchKeys();

				// Get from registry
				if ( VS_Version.CanDetectInstallationRegKeys() )
				{
					DetectInstallationRegistryKeys();
					// One expected folder for the product directory, counted as actual only if it
					// exists on disk.
					nInstallationFoldersExpected++;
					if ( !string.IsNullOrEmpty(VS_Folder) && Directory.Exists(VS_Folder))
					{
						nInstallationFoldersActual++;
					}

					if ( !this.IsPPE )
					{
						// For a non-PPE version, the VC folder counts only when both the bin .exe
						// list and the lib .lib list pass the Strings.IsNullOrEmpty check. A VC
						// folder with bin but no lib therefore leaves actual one short.
						nInstallationFoldersExpected++;
						if ( !string.IsNullOrEmpty(VC_Folder) )
						{
							VC_Bin_Folder = Path.Combine(VC_Folder, "bin");
							VC_Lib_Folder = Path.Combine(VC_Folder, "lib");
							if ( Directory.Exists(VC_Bin_Folder) )
							{
								VC_Exe_Files = Directory.GetFiles(VC_Bin_Folder, "*.exe");
							}
							if ( Directory.Exists(VC_Lib_Folder) )
							{
								VC_Lib_Files = Directory.GetFiles(VC_Lib_Folder, "*.lib");
							}
						    if ( !(Strings.IsNullOrEmpty(VC_Exe_Files) || Strings.IsNullOrEmpty(VC_Lib_Files)) )
							{
								nInstallationFoldersActual++;
							}
						}
					}

					if ( this.IsPPE )
					{
						// PPE versions expect two more folders: the Intel folder, searched
						// recursively for .f90 and .dll files, and the VC folder under
						// PPE_VC_Folder.
						nInstallationFoldersExpected += 2;
						if ( !string.IsNullOrEmpty(PPE_Intel_Folder) )
						{
							if ( Directory.Exists(PPE_Intel_Folder) )
							{
								PPE_F90_Files = Directory.GetFiles(PPE_Intel_Folder, "*.f90", SearchOption.AllDirectories);
								PPE_Dll_Files = Directory.GetFiles(PPE_Intel_Folder, "*.dll", SearchOption.AllDirectories);
							}
						    if ( !(Strings.IsNullOrEmpty(PPE_F90_Files) || Strings.IsNullOrEmpty(PPE_Dll_Files)) )
							{
								nInstallationFoldersActual++;
							}
						}
						
						if ( !string.IsNullOrEmpty(PPE_VC_Folder) )
						{
							// Indeed, for VS2010Pro/12/13, it is Bin, not bin
							PPE_VC_Bin_Folder = Path.Combine(PPE_VC_Folder, "Bin"); 
							PPE_VC_Lib_Folder = Path.Combine(PPE_VC_Folder, "Lib");
							if ( Directory.Exists(PPE_VC_Bin_Folder) )
							{
								PPE_Exe_Files = Directory.GetFiles(PPE_VC_Bin_Folder, "*.exe");
							}
							if ( Directory.Exists(PPE_VC_Lib_Folder) )
							{
								PPE_Lib_Files = Directory.GetFiles(PPE_VC_Lib_Folder, "*.lib");
							}
							if ( !(Strings.IsNullOrEmpty(PPE_Exe_Files) || Strings.IsNullOrEmpty(PPE_Lib_Files)) )
							{
								nInstallationFoldersActual++;
							}
						}
					}
				}

				/* DETECT PATH BASED OFF OF KEYS */
				string EnvVar = null;
				// If the read throws, EnvVar stays null. The machine LIB value goes to
				// FilterSegments once per non-empty key, and CombineSegments merges the two
				// results into LibSegs.
				try
				{  
					EnvVar = Environment.GetEnvironmentVariable("LIB", EnvironmentVariableTarget.Machine);
				}
				catch
				{
				}
				
				String[] Segs1 = null;
				String[] Segs2 = null;
				if ( !string.IsNullOrEmpty(LibKey1) ) { Segs1 = FilterSegments(EnvVar,LibKey1,null); }
				if ( !string.IsNullOrEmpty(LibKey2) ) { Segs2 = FilterSegments(EnvVar,LibKey2,null); }
				this.LibSegs = VisualStudioBase.CombineSegments(Segs1,Segs2);

				try
				{  
					EnvVar = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
				}
				catch
				{
				}
				
				Segs1 = null;
				Segs2 = null;
				if ( !string.IsNullOrEmpty(PathKey1) ) { Segs1 = FilterSegments(EnvVar,PathKey1,null); }
				if ( !string.IsNullOrEmpty(PathKey2) ) { Segs2 = FilterSegments(EnvVar,PathKey2,null); }
				this.PathSegs = VisualStudioBase.CombineSegments(Segs1,Segs2);

				// Each registry or environment check adds one expected, and one actual when found.
				// INSTALLDIR is read but never counted.
				if ( VS_Version.CanDetectVS7CommonDir() )
				{
					nRegAndEnvValuesExpected++;
					if ( this.DetectVS7CommonDir() )
					{
						nRegAndEnvValuesExist++;
					}
				}

				if ( VS_Version.CanDetectVSxxCOMMNTOOLS() )
				{
					nRegAndEnvValuesExpected++;
					if ( this.DetectVSxxCOMMNTOOLS() )
					{
						nRegAndEnvValuesExist++;
					}
				}

				if ( VS_Version.CanDetectVSxxINSTALLDIR() )
				{
					this.DetectVSxxINSTALLDIR();
				}

			}
			catch
			{
			}
			// These run outside the try, so the expected lists and path counts are still produced
			// when an earlier step throws.
			this.SetExpectedPathsAndLibs();
			this.CountActualPathsAndLibs();
		}

		/// <summary>
		/// Reads VS7CommonDir from the 32-bit HKLM view at the version's path and returns true only
		/// for a non-empty string. A missing path, key or value, or an exception, returns false
		/// with VS7CommonDir_registry left empty.
		/// </summary>
		protected bool DetectVS7CommonDir()
		{
			bool bFoundIt = false;

			this.VS7CommonDir_registry = "";
			string RegPath = VS_Version.VS7CommonDir_RegPath();
			RegistryKey regkey = null;

			try
			{
				if ( !string.IsNullOrEmpty(RegPath) )
				{
					regkey = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(RegPath);
					if ( regkey != null )
					{
						string value = (string)regkey.GetValue("VS7CommonDir");
						if ( !string.IsNullOrEmpty(value) ) 
						{ 
							this.VS7CommonDir_registry = value;
							bFoundIt = true;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Closes the subkey whether the read succeeded or threw.
				if ( regkey != null )
				{
					regkey.Close();
					regkey = null;
				}
			}
				
			return bFoundIt;
		}

		/// <summary>
		/// Records the variable name, then reads the value from VSxxCOMNTOOLS_target; returns true
		/// only for a non-empty value.
		/// </summary>
		protected bool DetectVSxxCOMMNTOOLS()
		{
			bool bFoundIt = false;
			this.VSxxCOMNTOOLS_value = "";
			string EnvVariableName = VS_Version.VSxxCOMNTOOLS_VariableName();
			try
			{
				if ( !string.IsNullOrEmpty(EnvVariableName) )
				{
					this.VSxxCOMNTOOLS_name = EnvVariableName;
					string value = Environment.GetEnvironmentVariable(EnvVariableName, VSxxCOMNTOOLS_target);
					if ( !string.IsNullOrEmpty(value) ) 
					{ 
						this.VSxxCOMNTOOLS_value = value;
						bFoundIt = true;
					}
				}
			}
			catch
			{
			}
			return bFoundIt;
		}

		/// <summary>
		/// Same pattern for the INSTALLDIR variable at machine scope. Detect ignores the return
		/// value, so only VS20xxINSTALLDIR_Path changes.
		/// </summary>
		protected bool DetectVSxxINSTALLDIR()
		{
			bool bFoundIt = false;
			this.VS20xxINSTALLDIR_Path = "";
			string EnvVariableName = VS_Version.VSxxINSTALLDIR_VariableName();
			try
			{
				if ( !string.IsNullOrEmpty(EnvVariableName) )
				{
					string value = Environment.GetEnvironmentVariable(EnvVariableName, EnvironmentVariableTarget.Machine);
					if ( !string.IsNullOrEmpty(value) ) 
					{ 
						this.VS20xxINSTALLDIR_Path = value;
						bFoundIt = true;
					}
				}
			}
			catch
			{
			}
			return bFoundIt;
		}

		/// <summary>
		/// Uses the 32-bit registry view, so on 64-bit Windows the Wow6432Node keys are read. Each
		/// of the four values is read in its own try, so one failure does not stop the rest; a
		/// value that is not found keeps the field's previous content.
		/// </summary>
		public void DetectInstallationRegistryKeys()
		{
			try
			{
				// Do not need to give security access, since we opened for reading.
				RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				RegistryKey regkey = null;
				string RegPath1 = VS_Version.VS_RegPath();
				string RegPath2 = VS_Version.VC_RegPath();
				string RegPath3 = VS_Version.PPE_RegPath();
				try
				{
					regkey = baseKey.OpenSubKey(RegPath1);
					if ( regkey != null )
					{
						string value = (string)regkey.GetValue("ProductDir");
						if ( !string.IsNullOrEmpty(value)) 
						{ 
							this.VS_Folder = value; 
						}
						regkey.Close();
					}
				}
				catch
				{
				}
				
				// FOLDER_INSTALL + \VC = c:\Program Files (x86)\Microsoft Visual Studio 9.0\VC
				try
				{
					// The VC and PPE paths may be empty for a version, and then their lookups are
					// skipped.
					if ( !string.IsNullOrEmpty(RegPath2) )
					{
					    regkey = baseKey.OpenSubKey(RegPath2);
						if ( regkey != null )
						{
							string value = (string)regkey.GetValue("ProductDir");
							if ( !string.IsNullOrEmpty(value)) 
							{ 
								this.VC_Folder = value; 
							}
							regkey.Close();
						}
					}
				}
				catch
				{
				}

				// c:\Program Files (x86)\Microsoft Visual Studio 9.0\Intel Fortran
				try
				{
					if ( !string.IsNullOrEmpty(RegPath3) )
					{
					    regkey = baseKey.OpenSubKey(RegPath3);
						if ( regkey != null )
						{
							string value = (string)regkey.GetValue("ProductDir");
							if ( !string.IsNullOrEmpty(value)) 
							{ 
								this.PPE_Intel_Folder = value; 
							}
							regkey.Close();
						}
					}
				}
				catch
				{
				}

				// Names are inconsistent for these.
		        // VC_RegPath2010PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\10.0 \Setup\VC\ProductDir
		        // VC_RegPath2012PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\11.0 \Setup\VC\ProductDir
				// VC_RegPath2013PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\12.0 \Setup\VC\ProductDir
		        // VC_RegPath2015PPE     == SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0 \Setup\VC\ProductDir
	            // PPE_VC_Folder           c:\Program Files (x86)\Microsoft Visual Studio 12.0\Vc

				// c:\Program Files (x86)\Microsoft Visual Studio 12.0\Intel Fortran\Microsoft Files\VC
				try
				{
					if ( !string.IsNullOrEmpty(RegPath3) )
					{
					    regkey = baseKey.OpenSubKey(RegPath3);
						if ( regkey != null )
						{
							string value = (string)regkey.GetValue("VirtualVCDir");
							if ( !string.IsNullOrEmpty(value)) 
							{ 
								this.PPE_VC_Folder = value;
									
								// For the four PPE versions, every case-sensitive "VC" in
								// VirtualVCDir is replaced. For example, "...\Microsoft Visual
								// Studio 12.0\VC" becomes "...\Microsoft Visual Studio 12.0\Intel
								// Fortran\Microsoft Files\VC". Other versions keep the value as
								// read.
								if ( VS_Version == eVSVersion.VS2010PPE )  
								{  
									PPE_VC_Folder = PPE_VC_Folder.Replace("VC", "Intel Fortran\\Microsoft Files\\VC");  
								}
								else if ( VS_Version == eVSVersion.VS2012PPE  ) 
								{ 
									PPE_VC_Folder = PPE_VC_Folder.Replace("VC", "Intel Fortran\\Microsoft Files\\VC");  
								}
								else if ( VS_Version == eVSVersion.VS2013PPE  ) 
								{ 
									PPE_VC_Folder = PPE_VC_Folder.Replace("VC", "Intel Fortran\\Microsoft Files\\VC");   
								}
								else if ( VS_Version == eVSVersion.VS2015PPE  )
								{ 
									PPE_VC_Folder = PPE_VC_Folder.Replace("VC", "Intel Fortran\\Microsoft Files\\VC");   
								}
							}
							regkey.Close();
						}
					}
				}
				catch
				{
				}
			}
			catch
			{
			}
			// Reached even after an exception, so subclasses can still supply defaults.
			this.SetDefaultPaths();
		}

		/// <summary>
		/// Scans the installed-programs list for DisplayNames that pass Contains and returns the
		/// highest DisplayVersion that parses. For example, "12.0.21005" and "12.0.40629" give
		/// "12.0.40629". Returns null if nothing matches, no keywords are given, or the scan
		/// throws.
		/// </summary>
		protected static string GetLatestInstalledVersion(eVSVersion vsversion, params string[] KeyWords)
		{
			Version max = null;
			try
			{
				if ( !Strings.IsNullOrEmpty(KeyWords) )
				{
					foreach(UninstallInfo uinfo in InstalledPrograms.ProgramsList)
					{
						if ( uinfo != null )
						{
							string DisplayName = uinfo.DisplayName;
							if ( !string.IsNullOrEmpty(DisplayName) )
							{
								if ( VisualStudioBase.Contains(vsversion, DisplayName, KeyWords) ) 
								{
									if ( !string.IsNullOrEmpty(uinfo.DisplayVersion) )
									{
										Version vTemp = null;
										if ( Version.TryParse(uinfo.DisplayVersion, out vTemp) )
										{
											if ( vTemp != null )
											{
												// Version.CompareTo compares field by field, so
												// 12.0.10 beats 12.0.9 even though it sorts lower as
												// text.
												if ( max == null || vTemp.CompareTo(max) > 0 ) 
												{ 
													max = vTemp; 
												}
											}
										}
									}
								}	
							}
						}
					}
				}
			}
			catch
			{
			}
			if ( max != null )
			{
				return max.ToString();
			}
			return null;
		}

		/// <summary>
		/// A null or empty Value never matches, and no keywords always match. KeyWords are
		/// case-sensitive substring tests, while the exclusions are tested on the lowercased name.
		/// For example, "Visual Studio Professional 2013 Shell" fails for a Pro version because of
		/// "shell".
		/// </summary>
		public static bool Contains(eVSVersion vsversion, string Value, string[] KeyWords)
		{
			if ( string.IsNullOrEmpty(Value) ) { return false; }
			if ( KeyWords == null || KeyWords.Length == 0 ) { return true; }

			// Check for all of the KeyWords
			foreach(string key in KeyWords)
			{
				if ( !string.IsNullOrEmpty(key) )
				{
					if ( !Value.Contains(key) ) { return false; }
				}
			}

			string lower = Value.ToLowerInvariant();
			// Check for all of the CommonExcludedKeyWords
			foreach(string exclude in VisualStudioBase.CommonExcludedKeyWords)
			{
				if ( !string.IsNullOrEmpty(exclude) )
				{
					// This is a substring test, so an exclusion also hits inside longer words,
					// e.g. "and" inside "Standard".
					if ( lower.Contains(exclude) ) { return false; }
				}
			}

			// Check for all of the NonProfesssionalEditionKeyWords
			if ( vsversion.IsProPremiumEnterprise() )
			{
				foreach(string exclude in VisualStudioBase.NonProfessionalEditionKeyWords)
				{
					if ( !string.IsNullOrEmpty(exclude) )
					{
						if ( lower.Contains(exclude) ) { return false; }
					}
				}
			}
			return true;
		}

		// Pro, Premium, Ultimate
		protected static string GetProfessionalPremiumOrUltimateVersion(eVSVersion vsversion, string SPECIFIED_YEAR)
		{
			// Tries Professional, then Premium, then Ultimate, and returns the first edition
			// found, not the highest version across them.
			string VersionValue = null;
			VersionValue = GetLatestInstalledVersion(vsversion, VISUAL_STUDIO, PROFESSIONAL_EDITION, SPECIFIED_YEAR);
			if ( string.IsNullOrEmpty(VersionValue) )
			{ 
				VersionValue = GetLatestInstalledVersion(vsversion, VISUAL_STUDIO, PREMIUM_EDITION, SPECIFIED_YEAR); 
			}
			if ( string.IsNullOrEmpty(VersionValue) )
			{ 
				VersionValue = GetLatestInstalledVersion(vsversion, VISUAL_STUDIO, ULTIMATE_EDITION, SPECIFIED_YEAR); 
			}
			return VersionValue;
		}

		// Pro or Enterprise
		protected static string GetProfessionalOrEnterpriseVersion(eVSVersion vsversion, string SPECIFIED_YEAR)
		{
			// Professional wins whenever found; Enterprise is searched only if Professional yields
			// nothing.
			string VersionValue = null;
			VersionValue = GetLatestInstalledVersion(vsversion, VISUAL_STUDIO, PROFESSIONAL_EDITION, SPECIFIED_YEAR);
			if ( string.IsNullOrEmpty(VersionValue) ) 
			{ 
				VersionValue = GetLatestInstalledVersion(vsversion, VISUAL_STUDIO, ENTERPRISE_EDITION, SPECIFIED_YEAR); 
			}
			return VersionValue;
		}

		/// <summary>
		/// Starts from Score1 and subtracts one when SDKDir exists, so an existing SDK folder alone
		/// is not enough. Score1 of 1 with the SDK folder present gives false, while 2 gives true.
		/// </summary>
		public bool IsInstalled
		{ get { int Score = this.Score1;
				if ( Score > 0 
					 && !string.IsNullOrEmpty(this.SDKDir)
					 && Directory.Exists(this.SDKDir) ) {  Score--; }
				return Score > 0; } }

        /// <summary>
        /// Actual hits from Detect, plus one when the version can report an installed version and
        /// InstalledVersion is set. Score2 is the matching maximum and adds one for that check
        /// whether or not it was found.
        /// </summary>
        public int Score1 { get { int Score = nPathsExist + nInstallationFoldersActual + nRegAndEnvValuesExist; 
		                         if ( VS_Version.CanDetectInstalledVersion() && !string.IsNullOrEmpty(InstalledVersion) ) { Score++; }
								 return Score; } }
        public int Score2 { get { int Total = nPathsExpected + nInstallationFoldersExpected + nRegAndEnvValuesExpected; 
		                         if ( VS_Version.CanDetectInstalledVersion() ) { Total++; }
								 return Total; } }

		protected override void GetRegistryKeys()
		{
		}

		/// <summary>
		/// Expected counts come from the list sizes, with floors for versions up to VS2015;
		/// existing counts come from Directory.Exists. For example, VS2002 with both LIB folders
		/// and one PATH folder present gives 4 expected and 3 existing.
		/// </summary>
		protected void CountActualPathsAndLibs()
		{
			nPathsExpected = 0;
			nPathsExist = 0;

			// Hmm; do I even need to do this if version is not valid? Yes. We can detect whether
			// its installed or not on some systems.
			// Either the Install Location or the Web Address does not return proper results.
			if ( IsVersionValid ) 
			{
				int nLibCount = (LIB_Expected != null) ? LIB_Expected.Count : 0;
				// Versions up to VS2015 expect at least 2 LIB and 2 PATH entries even when
				// fewer were listed. The score then cannot be full when the list is short.
				if ( 0 == nLibCount && VS_Version <= eVSVersion.VS2015 ) { nLibCount = 2; }

				int nPathCount = (PATH_Expected != null) ? PATH_Expected.Count : 0;
				// PATH is raised to 2 when it has one or no entries, LIB only when it has none.
				// One PATH entry thus counts as 2 expected, of which at most 1 can exist.
				if ( nPathCount <= 1 && VS_Version <= eVSVersion.VS2015 ) { nPathCount = 2; }

				nPathsExpected += nLibCount;
				nPathsExpected += nPathCount;

				foreach(string Value in LIB_Expected)
				{
					if ( !string.IsNullOrEmpty(Value) && Directory.Exists(Value) ) { nPathsExist++; }
				}
				foreach(string Value in PATH_Expected)
				{ 
					if ( !string.IsNullOrEmpty(Value) && Directory.Exists(Value) ) { nPathsExist++; }
				}
			}
		}

		// Hmm. This probably should go into the object, but the verbosity is not worth the expense.
		public string GetOID(eTarget target)
		{
			// Joins the version's OID prefix and the target's enum name; GetFamilyOID below builds
			// the same string.
			return String.Format("{0}{1}", (this.VS_Version.ToOIDPrefix()), (target.ToEnumName()));
		}
		public string GetFamilyOID(eTarget target)
		{
			return String.Format("{0}{1}", (this.VS_Version.ToOIDPrefix()), (target.ToEnumName()));
		}


		public override void GetConflicts()
		{
			this.DetectConflicts();
		}

		/// <summary>
		/// Rebuilds Conflicts on each call and registers a separate action for each problem. An
		/// empty ProductDir or SDKDir each adds a contact entry.
		/// </summary>
		protected override void DetectConflicts()
		{
			int Action = 0;
			Conflicts = new ConflictList();
			if (string.IsNullOrEmpty(this.ProductDir))
			{
				Action = ActionMgr.Register(new ActionContact());
				Conflicts.Add(Action, "Unable to determine ProductDir");
			}
			if (string.IsNullOrEmpty(this.SDKDir))
			{
				Action = ActionMgr.Register(new ActionContact());
				Conflicts.Add(Action, "Unable to determine SDKDir");
			}
			if ( VS_Version.CanDetectVS7CommonDir() && string.IsNullOrEmpty(this.VS7CommonDir_registry) )
			{
				// If the registry value is missing but the version still scores as installed, a
				// warning with reinstall steps is raised. Otherwise one contact action carries two
				// messages.
				if ( this.IsInstalled )
				{
					StringBuilder TempSb = new StringBuilder();
					TempSb.AppendLine("The VS7CommonDir registry value for Visual Studio is missing. When compiling with Intel FORTRAN, this can cause the following error:");
					TempSb.AppendLine();
					TempSb.AppendLine(VisualStudioBase.Tab1 + "'cl.exe' was not recognized as an internal or external command.");
					TempSb.AppendLine();
					TempSb.AppendLine("To resolve this issue, you need to:");
					TempSb.AppendLine("- re-install the complete " + VS_Version.DisplayName() );
					TempSb.AppendLine("   Do NOT perform a custom install.");

					Action = ActionMgr.Register(new ActionWarn(TempSb.ToString()));
					Conflicts.Add(Action, "The required VS7CommonDir registry value is not set. ");
				}
				else
				{	
					Action = ActionMgr.Register(new ActionContact());
					Conflicts.Add(Action, "Unable to determine VS7CommonDir. Visual C++ Express might be installed. ");
					Conflicts.Add(Action, VisualStudioBase.Tab1 + "The last expected PATH displayed may be incorrect. ");
				}
			}
		}
	}
}
