/*
 * Describes four Visual Studio 2015 variants for the VisualStudioBase framework: the
 * Professional/Enterprise edition, Community, Express, and a layout under an Intel Fortran folder.
 * Each class has two ways to fill the shared fields ProductDir, VS7CommonDir and SDKDir.
 * SetFromRegistry reads a 32-bit HKLM setup key. SetFromEnv builds the same fields from the x86
 * Program Files folder. Both end by asking a base helper for InstalledVersion.
 * SetExpectedPathsAndLibs then turns the filled fields into LIB_Expected and PATH_Expected
 * entries, so one of the two fill methods has to run first. SetSearchKeys hands the base class its
 * lib and path key strings.
 */
using System.Windows.Forms;

using System.Xml.XPath;
using System.Xml.Schema;

using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;


using System.Management;

using System.ServiceProcess;
using System.ServiceModel;

using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

using System.Xml.Serialization;
using Microsoft.Win32;
 
namespace UtilityCommon 
{
#region Class: VS2015

/// <summary>
/// Reports its InstalledVersion through GetProfessionalOrEnterpriseVersion with the year only. The
/// other classes here call GetLatestInstalledVersion with product name parts instead.
/// </summary>
public class VS2015 : VisualStudioBase
{
	/// <summary>
	/// LIB key 1 is the VC folder under the install directory; LIB key 2 is the Windows Kits 8.1
	/// x86 user-mode library folder.
	/// </summary>
	private readonly string ENVIRONMENT_LIB_KEY1         = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_LIB_KEY2         = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	/// <summary>
	/// PATH keys point at the two folders whose subfolders SetExpectedPathsAndLibs adds to
	/// PATH_Expected: VC (for bin) and Common7 (for IDE).
	/// </summary>
	private readonly string ENVIRONMENT_PATH_KEY1        = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_PATH_KEY2        = "Microsoft Visual Studio 14.0\\Common7";

	/// <summary>
	/// Read through the 32-bit registry view. The values ProductDir and VS7CommonDir are taken from
	/// this key.
	/// </summary>
	private readonly string REGISTRY_PATH_VS             = "SOFTWARE\\Microsoft\\VisualStudio\\14.0\\Setup\\VS";
	private readonly string REGISTRY_SPECIFIED_YEAR      = "2015";

	private readonly string FOLDER_INSTALL_SUBPATH       = "Microsoft Visual Studio 14.0";
	/// <summary>
	/// Holds the same text as ENVIRONMENT_LIB_KEY2, so SetFromRegistry (which uses the lib key) and
	/// SetFromEnv (which uses this one) produce the same SDKDir.
	/// </summary>
	private readonly string FOLDER_SDK_LIB_PATH_KEY      = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	//--------------- constructors ------------------------//

	public VS2015() : base(eVSVersion.VS2015)
	{
	}	
 
	//--------------- overrides --------------//

	protected override void SetSearchKeys() 
	{
		// Sets all four key strings, unlike VS2015PPE, which has no second lib key.
		IsVersionValid = true;
		LibKey1  = ENVIRONMENT_LIB_KEY1;
		LibKey2  = ENVIRONMENT_LIB_KEY2;
		PathKey1 = ENVIRONMENT_PATH_KEY1;
		PathKey2 = ENVIRONMENT_PATH_KEY2;
	}

 
	//--------------- implementation of abstract methods --------------//

    public override void SetFromRegistry()
	{
        // Clears the fields first, so a repeated call keeps nothing from an earlier call. Any
        // value the registry lacks stays "".
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        RegistryKey regvs    = null;
		RegistryKey vs       = null;
        try
        {
            // On 64-bit Windows the Registry32 view reads the redirected node where 32-bit setups
            // record their keys; on 32-bit Windows it is the normal view.
            RegistryView  view  = RegistryView.Registry32;
            regvs               = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            string vsKeyPath    = REGISTRY_PATH_VS;

            if (regvs != null)
            {
                // OpenSubKey returns null when the key is absent. In that case every field stays
                // "" and only InstalledVersion is computed.
                vs              = regvs.OpenSubKey(vsKeyPath);      
            }

            if (vs != null)
            {
                object data;
                
                try  
                { 
                    // GetValue returns null for a missing value, and casting null to string is
                    // allowed. A non-string value throws InvalidCastException, the empty catch
                    // swallows it, and ProductDir stays "".
                    data = vs.GetValue("ProductDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        ProductDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                // Has its own try, so a bad ProductDir value does not stop VS7CommonDir from being
                // read.
                try  
                { 
                    data = vs.GetValue("VS7CommonDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        VS7CommonDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try
                {
                    // SDKDir is not read from the registry. It is built from Program Files (x86)
                    // plus the Windows Kits lib subpath, but only when the VS key exists.
                    string xfolder = SpecialFolders.ProgramFilesX86;
                    SDKDir          = Path.Combine(xfolder, ENVIRONMENT_LIB_KEY2); 
                }
                catch
                {
                }
            }
        }
		catch
		{
		}
        finally
        {
            // The finally closes the subkey even when a read throws. The outer catch swallows all
            // failures, so the method always goes on to set InstalledVersion.
            if (vs != null)           
            {
                vs.Close(); 
                vs = null;
            }
        }

        // Runs whether or not the registry key was found, so a version can be reported even when
        // all three paths are empty.
        InstalledVersion = GetProfessionalOrEnterpriseVersion(VS_Version, REGISTRY_SPECIFIED_YEAR);
	}


	public override void SetFromEnv()
	{
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        string xfolder  = SpecialFolders.ProgramFilesX86;
        ProductDir      = Path.Combine(xfolder, FOLDER_INSTALL_SUBPATH); 
        VS7CommonDir    = Path.Combine(ProductDir, @"Common7");
        SDKDir          = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY);

        InstalledVersion = GetProfessionalOrEnterpriseVersion(VS_Version, REGISTRY_SPECIFIED_YEAR);
	}


	protected override void SetExpectedPathsAndLibs() 
	{
		// Any exception from Path.Combine (for example, invalid path characters in a registry
		// value) is swallowed, and entries added before it are kept.
		try
		{
            if (!string.IsNullOrEmpty(ProductDir))
            {
                // Example: ProductDir D:\VS14 adds D:\VS14\VC\lib to LIB_Expected and, below,
                // D:\VS14\VC\bin to PATH_Expected. The SDK folder is added as it stands.
                LIB_Expected.Add(Path.Combine(ProductDir, @"VC\lib")); 
            }
            if (!string.IsNullOrEmpty(SDKDir))
            {
                LIB_Expected.Add(SDKDir);
            }

            if (!string.IsNullOrEmpty(ProductDir))
            {
                PATH_Expected.Add(Path.Combine(ProductDir, @"VC\bin")); 
            }

            // When VS7CommonDir is empty this falls back to ProductDir\Common7. If ProductDir is
            // also empty, nothing is added.
            if (!string.IsNullOrEmpty(VS7CommonDir))
            {
                PATH_Expected.Add(Path.Combine(VS7CommonDir, @"IDE"));
            }
            else if (!string.IsNullOrEmpty(ProductDir))
            {
                string xfolder = Path.Combine(ProductDir, @"Common7");
                PATH_Expected.Add(Path.Combine(xfolder, @"IDE"));
            }
		}
		catch
		{
		}
	}

};
#endregion


#region Class VS2015Community

/// <summary>
/// Same discovery as VS2015. InstalledVersion comes from GetLatestInstalledVersion with the three
/// name parts below instead of the year-only helper.
/// </summary>
public class VS2015Community : VisualStudioBase
{
	private readonly string ENVIRONMENT_LIB_KEY1            = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_LIB_KEY2            = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	private readonly string ENVIRONMENT_PATH_KEY1           = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_PATH_KEY2           = "Microsoft Visual Studio 14.0\\Common7";

	private readonly string REGISTRY_PATH_VS                = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS";
	/// <summary>
	/// These three parts are passed in this order, together with VS_Version, to
	/// GetLatestInstalledVersion.
	/// </summary>
	private readonly string REGISTRY_PRODUCT_VERSION_KEY1   = "Visual Studio";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY2   = "Community";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY3   = "2015";

	private readonly string FOLDER_INSTALL_SUBPATH          = @"Microsoft Visual Studio 14.0";
	private readonly string FOLDER_SDK_LIB_PATH_KEY         = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	//--------------- constructors ------------------------//

	public VS2015Community() : base(eVSVersion.VS2015Community)
	{
	}	
 

	//--------------- overrides --------------//

	protected override void SetSearchKeys() 
	{
		IsVersionValid = true;
		LibKey1  = ENVIRONMENT_LIB_KEY1;
		LibKey2  = ENVIRONMENT_LIB_KEY2;
		PathKey1 = ENVIRONMENT_PATH_KEY1;
		PathKey2 = ENVIRONMENT_PATH_KEY2;
	}


	//--------------- implementation of abstract methods --------------//

    public override void SetFromRegistry()
	{
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        RegistryKey regvs    = null;
		RegistryKey vs       = null;
        try
        {
            // Uses the 32-bit view for the same reason as VS2015. The key path is shared by all
            // four 2015 classes, so the registry pass gives them the same directories.
            RegistryView  view  = RegistryView.Registry32;
            regvs               = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            string vsKeyPath    = REGISTRY_PATH_VS;

            if (regvs != null)
            {
                vs              = regvs.OpenSubKey(vsKeyPath);      
            }

            if (vs != null)
            {
                object data;

                try  
                { 
                    // A missing value leaves ProductDir empty. A non-string value throws on the
                    // cast and is swallowed, with the same effect.
                    data = vs.GetValue("ProductDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        ProductDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try  
                { 
                    data = vs.GetValue("VS7CommonDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        VS7CommonDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try
                {
                    // Uses FOLDER_SDK_LIB_PATH_KEY here; the text matches the lib key used in the
                    // VS2015 class.
                    string xfolder      = SpecialFolders.ProgramFilesX86;
                    SDKDir              = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY); 
                }
                catch
                {
                }
            }
        }
		catch
		{
		}
        finally
        {
            if (vs != null)           
            {
                vs.Close(); 
                vs = null;
            }
        }


        // Computed even when the setup key was missing, so a version can be reported with empty
        // directories.
        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3
                                    );
	}

  
	public override void SetFromEnv()
	{
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        string xfolder  = SpecialFolders.ProgramFilesX86;
        // Builds the default layout without checking that the folders exist. VS7CommonDir is
        // derived from ProductDir, so the order of these lines matters.
        ProductDir      = Path.Combine(xfolder, FOLDER_INSTALL_SUBPATH); 
        VS7CommonDir    = Path.Combine(ProductDir, @"Common7");
        SDKDir          = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY);

        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3
                                    );

	}


	protected override void SetExpectedPathsAndLibs() 
	{
		try
		{
            // A field left empty by the registry pass adds nothing here, so LIB_Expected and
            // PATH_Expected can come out partly or wholly empty.
            if (!string.IsNullOrEmpty(ProductDir))
            {
                LIB_Expected.Add(Path.Combine(ProductDir, @"VC\lib")); 
            }
            if (!string.IsNullOrEmpty(SDKDir))
            {
                LIB_Expected.Add(SDKDir);
            }

            if (!string.IsNullOrEmpty(ProductDir))
            {
                PATH_Expected.Add(Path.Combine(ProductDir, @"VC\bin")); 
            }

            // With no VS7CommonDir this falls back to ProductDir\Common7\IDE, when there is a
            // ProductDir.
            if (!string.IsNullOrEmpty(VS7CommonDir))
            {
                PATH_Expected.Add(Path.Combine(VS7CommonDir, @"IDE"));
            }
            else if (!string.IsNullOrEmpty(ProductDir))
            {
                string xfolder = Path.Combine(ProductDir, @"Common7");
                PATH_Expected.Add(Path.Combine(xfolder, @"IDE"));
            }
		}
		catch
		{
		}
	}

};
#endregion


#region  Class VS2015Express

/// <summary>
/// Same discovery as VS2015Community, except that the second name part sent to
/// GetLatestInstalledVersion is Express.
/// </summary>
public class VS2015Express : VisualStudioBase
{
	private readonly string ENVIRONMENT_LIB_KEY1              = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_LIB_KEY2              = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	private readonly string ENVIRONMENT_PATH_KEY1             = "Microsoft Visual Studio 14.0\\VC";
	private readonly string ENVIRONMENT_PATH_KEY2             = "Microsoft Visual Studio 14.0\\Common7";

	private readonly string REGISTRY_PATH_VS                  = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY1     = "Visual Studio";
	/// <summary>
	/// The only name part that differs from the Community class.
	/// </summary>
	private readonly string REGISTRY_PRODUCT_VERSION_KEY2     = "Express";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY3     = "2015";

	private readonly string FOLDER_INSTALL_SUBPATH          = @"Microsoft Visual Studio 14.0";
	private readonly string FOLDER_SDK_LIB_PATH_KEY         = @"Windows Kits\8.1\Lib\winv6.3\um\x86";


	//--------------- constructors ------------------------//

	public VS2015Express() : base(eVSVersion.VS2015Express)
	{
	}	


	//--------------- overrides --------------//

	protected override void SetSearchKeys() 
	{
		IsVersionValid = true;
		LibKey1  = ENVIRONMENT_LIB_KEY1;
		LibKey2  = ENVIRONMENT_LIB_KEY2;
		PathKey1 = ENVIRONMENT_PATH_KEY1;
		PathKey2 = ENVIRONMENT_PATH_KEY2;
	}


	//--------------- implementation of abstract methods --------------//
	
	public override void SetFromRegistry()
	{
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        RegistryKey regvs    = null;
		RegistryKey vs       = null;
        try
        {
            // HKLM is opened in the 32-bit view, as in the other 2015 classes.
            RegistryView  view  = RegistryView.Registry32;
            regvs               = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            string vsKeyPath    = REGISTRY_PATH_VS;

            if (regvs != null)
            {
                vs              = regvs.OpenSubKey(vsKeyPath);      
            }

            if (vs != null)
            {
                object data;

                try  
                { 
                    data = vs.GetValue("ProductDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        ProductDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try  
                { 
                    // Read in its own try, so a failure here still leaves ProductDir set.
                    data = vs.GetValue("VS7CommonDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        VS7CommonDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try
                {
                    string xfolder = SpecialFolders.ProgramFilesX86;
                    // SDKDir is built from the lib key, whose text matches
                    // FOLDER_SDK_LIB_PATH_KEY. It is set only when the VS setup key exists.
                    SDKDir = Path.Combine(xfolder, ENVIRONMENT_LIB_KEY2); 
                }
                catch
                {
                }
            }
        }
		catch
		{
		}
        finally
        {
            if (vs != null)           
            {
                vs.Close(); 
                vs = null;
            }
        }

        // Runs even if the registry block failed, because every failure above is swallowed.
        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3
                                    );
	}


	public override void SetFromEnv()
	{
        ProductDir      = "";
        VS7CommonDir    = "";
        SDKDir          = "";

        string xfolder = SpecialFolders.ProgramFilesX86;
        // ProductDir must be set before VS7CommonDir, which is derived from it.
        ProductDir = Path.Combine(xfolder, FOLDER_INSTALL_SUBPATH); 
        VS7CommonDir = Path.Combine(ProductDir, @"Common7");
        SDKDir = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY);

        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3
                                    );
	}


	protected override void SetExpectedPathsAndLibs() 
	{
		try
		{
            // Each entry depends only on its own source field, so a missing SDKDir still leaves
            // the VC entries in place.
            if (!string.IsNullOrEmpty(ProductDir))
            {
                LIB_Expected.Add(Path.Combine(ProductDir, @"VC\lib"));  
            }
            if (!string.IsNullOrEmpty(SDKDir))
            {
                LIB_Expected.Add(SDKDir);
            }

            if (!string.IsNullOrEmpty(ProductDir))
            {
                PATH_Expected.Add(Path.Combine(ProductDir, @"VC\bin"));  
            }

            // The fallback to ProductDir\Common7\IDE is skipped when ProductDir is empty.
            if (!string.IsNullOrEmpty(VS7CommonDir))
            {
                PATH_Expected.Add(Path.Combine(VS7CommonDir, @"IDE"));
            }
            else if (!string.IsNullOrEmpty(ProductDir))
            {
                string xfolder = Path.Combine(ProductDir, @"Common7");
                PATH_Expected.Add(Path.Combine(xfolder, @"IDE"));
            }
		}
		catch
		{
		}
	}

};
#endregion


#region Class VS2015PPE

/// <summary>
/// Unlike the other 2015 classes, takes its VC lib and bin folders from ProductDir\Intel
/// Fortran\Microsoft Files\VC. It adds SetDefaultPaths, which fills empty fields after either
/// discovery method.
/// </summary>
public class VS2015PPE : VisualStudioBase
{
	/// <summary>
	/// The lib and first path keys both point under Intel Fortran\Microsoft Files\VC instead of the
	/// plain VC folder.
	/// </summary>
	private readonly string ENVIRONMENT_LIB_KEY1            = "Microsoft Visual Studio 14.0\\Intel Fortran\\Microsoft Files\\VC";
	private readonly string ENVIRONMENT_PATH_KEY1           = "Microsoft Visual Studio 14.0\\Intel Fortran\\Microsoft Files\\VC";
	private readonly string ENVIRONMENT_PATH_KEY2           = "Microsoft Visual Studio 14.0\\Common7";

	private readonly string REGISTRY_PATH_VS                = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS";
	/// <summary>
	/// Four name parts, passed in this order to GetLatestInstalledVersion.
	/// </summary>
	private readonly string REGISTRY_PRODUCT_VERSION_KEY1   = "Visual Studio";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY2   = "2015";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY3   = "Shell";
	private readonly string REGISTRY_PRODUCT_VERSION_KEY4   = "Integrated";

	private readonly string FOLDER_INSTALL_SUBPATH          = @"Microsoft Visual Studio 14.0"; 
	/// <summary>
	/// Joined to ProductDir to form PPE_Intel_Folder; it is not read from the registry.
	/// </summary>
	private readonly string FOLDER_INTEL_FORTRAN_SUBPATH    = "Intel Fortran"; 

	private readonly string FOLDER_SDK_LIB_PATH_KEY         = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

	//--------------- constructors ------------------------//

	public VS2015PPE() : base(eVSVersion.VS2015PPE)
	{
	}	


	//--------------- overrides --------------//

	protected override void SetSearchKeys() 
	{
		IsVersionValid  = true;
				
		// No LibKey2 is assigned, so the base class keeps whatever value it already holds for it.
		LibKey1 = ENVIRONMENT_LIB_KEY1;
		
		PathKey1 = ENVIRONMENT_PATH_KEY1;
		PathKey2 = ENVIRONMENT_PATH_KEY2;
	}


	/// <summary>
	/// Fills only fields that are still empty, so values read from the registry win. ProductDir is
	/// filled first because VS7CommonDir and PPE_Intel_Folder are derived from it.
	/// </summary>
	protected override void SetDefaultPaths() 
	{
        try
        {
            // If this lookup throws, the catch leaves every empty field empty.
            string xfolder = SpecialFolders.ProgramFilesX86;

            if (string.IsNullOrEmpty(ProductDir))
            {
                ProductDir = Path.Combine(xfolder, FOLDER_INSTALL_SUBPATH); 
            }

            if (string.IsNullOrEmpty(VS7CommonDir))
            {
                VS7CommonDir = Path.Combine(ProductDir, @"Common7");
            }

            if (string.IsNullOrEmpty(PPE_Intel_Folder))
            {
                // Example: ProductDir D:\VS14 gives PPE_Intel_Folder D:\VS14\Intel Fortran.
                PPE_Intel_Folder = Path.Combine(ProductDir, FOLDER_INTEL_FORTRAN_SUBPATH); 
            }

            if (string.IsNullOrEmpty(SDKDir))
            {
                // Set only when SDKDir is empty. After SetFromRegistry it is already set whenever
                // the setup key existed.
                SDKDir = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY); 
            }
        }
        catch
        {
        }
	}


    public override void SetFromRegistry()
	{
        ProductDir          = "";
        VS7CommonDir        = "";
        // PPE_Intel_Folder is cleared too, because it is derived from ProductDir and would
        // otherwise keep a stale path.
        PPE_Intel_Folder    = "";
        SDKDir              = "";

        RegistryKey regvs    = null;
		RegistryKey vs       = null;
        try
        {
            RegistryView  view  = RegistryView.Registry32;
            regvs               = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            string vsKeyPath    = REGISTRY_PATH_VS;

            if (regvs != null)
            {
                vs              = regvs.OpenSubKey(vsKeyPath);      
            }

            if (vs != null)
            {
                object data;

                try  
                { 
                    // Same cast rule as the other classes: a null or empty value leaves ProductDir
                    // empty for SetDefaultPaths to fill.
                    data = vs.GetValue("ProductDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        ProductDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try  
                { 
                    data = vs.GetValue("VS7CommonDir");
                    if (!string.IsNullOrEmpty((string)data))
                    {
                        VS7CommonDir = (string)data; 
                    }
                }  
                catch  
                {
                }

                try
                {
                    string xfolder = SpecialFolders.ProgramFilesX86;
                    SDKDir          = Path.Combine(xfolder, FOLDER_SDK_LIB_PATH_KEY); 
                }
                catch
                {
                }
            }
        }
		catch
		{
		}
        finally
        {
            if (vs != null)           
            {
                vs.Close(); 
                vs = null;
            }
        }

        // Called after the registry key is closed. Any value the registry lacked gets its default,
        // and PPE_Intel_Folder is always derived here.
        SetDefaultPaths();

        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3,
                                    REGISTRY_PRODUCT_VERSION_KEY4
                                    );
	}


	public override void SetFromEnv()
	{
        ProductDir          = ""; 
        VS7CommonDir        = ""; 
        PPE_Intel_Folder    = "";
        SDKDir              = "";
        // Because every field was just cleared, SetDefaultPaths fills all four from the default
        // layout.
        SetDefaultPaths();
        
        InstalledVersion = GetLatestInstalledVersion(
                                    VS_Version, 
                                    REGISTRY_PRODUCT_VERSION_KEY1,
                                    REGISTRY_PRODUCT_VERSION_KEY2, 
                                    REGISTRY_PRODUCT_VERSION_KEY3,
                                    REGISTRY_PRODUCT_VERSION_KEY4
                                    );
	}


	protected override void SetExpectedPathsAndLibs() 
	{
		try
		{
                if (!string.IsNullOrEmpty(PPE_Intel_Folder))
                {
                    // Example: PPE_Intel_Folder D:\VS14\Intel Fortran adds D:\VS14\Intel
                    // Fortran\Microsoft Files\VC\lib. The bin entry below follows the same
                    // pattern.
                    LIB_Expected.Add(Path.Combine(PPE_Intel_Folder, "Microsoft Files", "VC", "lib")); 
                }
                if (!string.IsNullOrEmpty(SDKDir))
                {
                    LIB_Expected.Add(SDKDir);
                }

                if (!string.IsNullOrEmpty(PPE_Intel_Folder))
                {
                    PATH_Expected.Add(Path.Combine(PPE_Intel_Folder, "Microsoft Files", "VC", "bin"));
                }
                // There is no ProductDir fallback here. SetDefaultPaths already filled
                // VS7CommonDir from ProductDir unless the Program Files lookup threw.
                if (!string.IsNullOrEmpty(VS7CommonDir))
                {
                    PATH_Expected.Add(Path.Combine(VS7CommonDir, @"IDE"));
                }
		}
		catch
		{
		}

    }
}
#endregion

}
