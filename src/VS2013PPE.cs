using Microsoft.Win32;
using System;
using System.Data;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceProcess;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Schema;

namespace UtilityCommon
{
    /// <summary>
    /// Describes the 2013 Intel Fortran integrated-shell edition. Its compiler files are under
    /// ProductDir\Intel Fortran\Microsoft Files\VC rather than ProductDir\VC.
    /// </summary>
    public class VS2013PPE : VisualStudioBase
    {
        #region Private Member Variables

        /// <summary>
        /// These are the registry keys the Environment Lookup should be looking for based on this version type
        /// </summary>
        private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 12.0\Intel Fortran\Microsoft Files\VC";

        /// <summary>
        /// These are the registry paths the Environment Lookup should be looking for based on this version type
        /// </summary>
        private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 12.0\Intel Fortran\Microsoft Files\VC";
        /// <summary>
        /// The Common7 key pairs with VS7CommonDir, whose IDE subfolder is added to the expected
        /// PATH.
        /// </summary>
        private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 12.0\Common7";

        /// <summary>
        /// This is the registry path the specified year should be looking for based on this version type
        /// </summary>
        private readonly string REGISTRY_PATH_VS = @"SOFTWARE\Microsoft\VisualStudio\12.0\Setup\VS";

        /// <summary>
        /// This is the product version as a string.
        /// </summary>
        private readonly string REGISTRY_PRODUCT_VERSION_KEY1 = "Visual Studio";
        /// <summary>
        /// These terms are passed together to GetLatestInstalledVersion, in this order.
        /// </summary>
        private readonly string REGISTRY_PRODUCT_VERSION_KEY2 = "2013";
        private readonly string REGISTRY_PRODUCT_VERSION_KEY3 = "Shell";
        private readonly string REGISTRY_PRODUCT_VERSION_KEY4 = "Integrated";

        /// <summary>
        /// Installation default subpath for the Product folder
        /// </summary>
        private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 12.0";

        /// <summary>
        /// Installation default subpath for the Product Intel folder
        /// </summary>
        private readonly string FOLDER_INTEL_FORTRAN_SUBPATH = @"Intel Fortran";

        /// <summary>
        /// This is the SDK Path for Visual Studio 2013 PPE version
        /// </summary>
        private readonly string FOLDER_SDK_LIB_PATH_KEY = @"Windows Kits\8.1\Lib\winv6.3\um\x86";

        #endregion

        #region Constructors

        /// <summary>
        /// The enum value passed here becomes VS_Version, which is handed to the version lookup.
        /// </summary>
        public VS2013PPE() : base(eVSVersion.VS2013PPE)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// This method sets the properties that should be used for searching the registry for information
        /// </summary>
        protected override void SetSearchKeys()
        {
            // No second lib key is set: the SDK library folder is not among the search keys for
            // this edition.
            IsVersionValid = true;

            LibKey1 = ENVIRONMENT_LIB_KEY1;

            PathKey1 = ENVIRONMENT_PATH_KEY1;
            PathKey2 = ENVIRONMENT_PATH_KEY2;

        } // End SetSearchKeys() Method


        /// <summary>
        /// This method sets the default subfolder paths for the various Visual Studio Folders, if not already set
        /// </summary>
        protected override void SetDefaultPaths()
        {
            // Fills only the folders still empty, so values read from the registry are kept.
            try
            {
                // ProductDir is filled first, because VS7CommonDir and PPE_Intel_Folder below are
                // derived from it.
                string programFilesX86 = SpecialFolders.ProgramFilesX86;

                if (string.IsNullOrEmpty(ProductDir))
                {
                    ProductDir = System.IO.Path.Combine(programFilesX86, FOLDER_INSTALL_SUBPATH);
                }

                if (string.IsNullOrEmpty(VS7CommonDir))
                {
                    VS7CommonDir = System.IO.Path.Combine(ProductDir,"Common7");
                }

                // PPE_Intel_Folder is never read from the registry; it always comes from here.
                // Example: ProductDir "C:\Program Files (x86)\Microsoft Visual Studio 12.0" gives
                // "...\Microsoft Visual Studio 12.0\Intel Fortran".
                if (string.IsNullOrEmpty(PPE_Intel_Folder))
                {
                    PPE_Intel_Folder = System.IO.Path.Combine(ProductDir, FOLDER_INTEL_FORTRAN_SUBPATH);
                }

                if (string.IsNullOrEmpty(SDKDir))
                {
                    SDKDir = System.IO.Path.Combine(programFilesX86, FOLDER_SDK_LIB_PATH_KEY);
                }
            }
            catch
            {
            }

        }   // End SetDefaultPaths() Method


        /// <summary>
        /// Sets the environment properties from the registry for this version ot Visual Studio.
        /// </summary>
        public override void SetFromRegistry()
        { 
            // All four folders are cleared first, so SetDefaultPaths treats each one as unset.
            ProductDir = "";
            VS7CommonDir = "";
            PPE_Intel_Folder = "";
            SDKDir = "";

            RegistryKey hklm = null;
            RegistryKey keyVS = null;

            try
            {
                // The 32-bit view is read explicitly; on 64-bit Windows this is the view where
                // this 32-bit product registers its Setup keys.
                RegistryView view = RegistryView.Registry32;
                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                string keyVSstr = REGISTRY_PATH_VS;
                
                if (hklm != null)
                {
                    keyVS = hklm.OpenSubKey(keyVSstr);
                }

                if (keyVS != null)
                {
                    string strValue;

                    try
                    {
                        // A non-string value fails the cast and is swallowed, so the folder stays
                        // empty and is defaulted later.
                        strValue = (string)keyVS.GetValue("ProductDir");
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            ProductDir = strValue;
                        }
                    }
                    catch
                    {
                        // Ignore any exceptions from the registry
                    }

                    try
                    {
                        strValue = (string)keyVS.GetValue("VS7CommonDir");
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            VS7CommonDir = strValue;
                        }
                    }
                    catch
                    {
                        // Ignore any exceptions from the registry
                    }

                    // SDKDir is not read from the registry; it gets the same default path as
                    // SetDefaultPaths would give it.
                    try
                    {
                        string programFilesX86 = SpecialFolders.ProgramFilesX86;
                        SDKDir = System.IO.Path.Combine(programFilesX86, FOLDER_SDK_LIB_PATH_KEY);
                    }
                    catch
                    {
                        // Ignore any exceptions
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Only the subkey is closed here.
                if (keyVS != null)
                {
                    keyVS.Close();
                    keyVS = null;
                }
            }

            // Set default folders if not found
            SetDefaultPaths();

            // Set the version
            InstalledVersion = UtilityCommon.VisualStudioBase.GetLatestInstalledVersion(VS_Version, new string[]{REGISTRY_PRODUCT_VERSION_KEY1, REGISTRY_PRODUCT_VERSION_KEY2, REGISTRY_PRODUCT_VERSION_KEY3, REGISTRY_PRODUCT_VERSION_KEY4});

        } // End SetFromRegistry() Method

        /// <summary>
        /// Sets the environment properties from the environment variables for this version ot Visual Studio.
        /// </summary>
        public override void SetFromEnv()
        {
            // No environment variables are read; clearing the folders makes SetDefaultPaths fill
            // all of them with defaults.
            ProductDir = "";
            VS7CommonDir = "";
            PPE_Intel_Folder = "";
            SDKDir = "";

            // Set default folders if needed
            SetDefaultPaths();

            // Set the version
            InstalledVersion = UtilityCommon.VisualStudioBase.GetLatestInstalledVersion(VS_Version, new string[]{REGISTRY_PRODUCT_VERSION_KEY1, REGISTRY_PRODUCT_VERSION_KEY2, REGISTRY_PRODUCT_VERSION_KEY3, REGISTRY_PRODUCT_VERSION_KEY4});

        } // End SetFromEnv() Method


        /// <summary>
        /// This method creates the Expected Paths and Libs strings to be used based on this version of VS
        /// </summary>
        protected override void SetExpectedPathsAndLibs()
        {
            try
            {
                // Example: PPE_Intel_Folder "...\Microsoft Visual Studio 12.0\Intel Fortran" gives
                // "...\Intel Fortran\Microsoft Files\VC\lib".
                if (!string.IsNullOrEmpty(PPE_Intel_Folder))
                {
                    // Intel Fortran compiler
                    LIB_Expected.Add(System.IO.Path.Combine(PPE_Intel_Folder, "Microsoft Files", "VC", "lib"));
                }

                if (!string.IsNullOrEmpty(SDKDir))
                {
                    LIB_Expected.Add(SDKDir);   // Set the SDK Direcory
                }

                if (!string.IsNullOrEmpty(PPE_Intel_Folder))
                {
                    // Intel Fortran compiler
                    PATH_Expected.Add(System.IO.Path.Combine(PPE_Intel_Folder, "Microsoft Files", "VC", "bin"));
                }

                // No ProductDir\VC paths are added for this edition; only the Intel Fortran copies
                // of VC are expected.
                if (!string.IsNullOrEmpty(VS7CommonDir))
                {
                    PATH_Expected.Add(System.IO.Path.Combine(VS7CommonDir, @"IDE"));
                }
            }
            catch
            {
            }

        } // End SetExpectedPathsAndLibs() Method

        #endregion
    } // End Class VS2013PPE
} // End namespace
