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
    /// Describes a 2012 install under version 11.0. Folders come from the 32-bit registry view, or
    /// from default locations under Program Files (x86) when SetFromEnv is used.
    /// </summary>
    public class VS2012 : VisualStudioBase
    {
        #region Private Member Variables

        /// <summary>
        /// These are the registry keys the Environment Lookup should be looking for based on this version type
        /// </summary>
        private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 11.0\VC";
        /// <summary>
        /// This SDK subpath must match FOLDER_SDK_LIB_PATH_KEY, so the key searched for and the
        /// folder expected name the same 8.0 kit.
        /// </summary>
        private readonly string ENVIRONMENT_LIB_KEY2 = @"Windows Kits\8.0\Lib\win8\um\x86";

        /// <summary>
        /// These are the registry paths the Environment Lookup should be looking for based on this version type
        /// </summary>
        private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 11.0\VC";
        /// <summary>
        /// The Common7 key pairs with VS7CommonDir, whose IDE subfolder is added to the expected
        /// PATH.
        /// </summary>
        private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 11.0\Common7";

        /// <summary>
        /// This is the registry path the specified year should be looking for based on this version type
        /// </summary>
        private readonly string REGISTRY_PATH_VS = @"SOFTWARE\Microsoft\VisualStudio\11.0\Setup\VS";

        /// <summary>
        /// This is the specified year of the version as a string.
        /// </summary>
        private readonly string REGISTRY_SPECIFIED_YEAR = @"2012";

        /// <summary>
        /// Installation default subpath for the Product folder
        /// </summary>
        private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 11.0";

        /// <summary>
        /// This is the SDK Path for Visual Studio 2012 version
        /// </summary>
        private readonly string FOLDER_SDK_LIB_PATH_KEY = @"Windows Kits\8.0\Lib\win8\um\x86";

        #endregion

        #region Constructors

        /// <summary>
        /// The enum value passed here becomes VS_Version, which is handed to the version lookup.
        /// </summary>
        public VS2012() : base(eVSVersion.VS2012)
        { 
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method sets the properties that should be used for searching the registry for information
        /// </summary>
        protected override void SetSearchKeys()
        {
            // This class always reports itself valid, whether or not anything is installed.
            IsVersionValid = true;

            // The search keys are relative fragments, not full paths, so they match wherever the
            // product was installed.
            LibKey1 = ENVIRONMENT_LIB_KEY1;
            LibKey2 = ENVIRONMENT_LIB_KEY2;

            PathKey1 = ENVIRONMENT_PATH_KEY1;
            PathKey2 = ENVIRONMENT_PATH_KEY2;

        } // End SetSearchKeys() Method

        /// <summary>
        /// Sets the environment properties from the registry for this version ot Visual Studio.
        /// </summary>
        public override void SetFromRegistry()
        {
            // Clear all three folders first, so a missing key or value leaves them empty rather
            // than holding a previous run's results.
            ProductDir = "";
            VS7CommonDir = "";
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
                    // OpenSubKey returns null when the key is absent, which skips every read below
                    // and leaves the folders empty.
                    keyVS = hklm.OpenSubKey(keyVSstr);
                }

                if (keyVS != null)
                {
                    string strValue;

                    try
                    {
                        // A non-string value fails the cast and is swallowed, so ProductDir stays
                        // empty, just as for a missing or empty value.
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

            // Set the version
            InstalledVersion = UtilityCommon.VisualStudioBase.GetProfessionalPremiumOrUltimateVersion(VS_Version, REGISTRY_SPECIFIED_YEAR);

        } // End SetFromRegistry() Method

        /// <summary>
        /// Sets the environment properties from the environment variables for this version ot Visual Studio.
        /// </summary>
        public override void SetFromEnv()
        {
            // Grab the paths I know to expect
            ProductDir = "";
            VS7CommonDir = "";
            SDKDir = "";

            // No environment variables are read; every folder is the default under Program Files
            // (x86), whether or not it exists.
            string programFilesX86 = SpecialFolders.ProgramFilesX86;

            ProductDir = System.IO.Path.Combine(programFilesX86, FOLDER_INSTALL_SUBPATH);
            // Common7 is derived from the ProductDir just built, so this line must stay after it.
            VS7CommonDir = System.IO.Path.Combine(ProductDir,"Common7");
            SDKDir = System.IO.Path.Combine(programFilesX86, FOLDER_SDK_LIB_PATH_KEY);

            // Set the version
            InstalledVersion = UtilityCommon.VisualStudioBase.GetProfessionalPremiumOrUltimateVersion(VS_Version, REGISTRY_SPECIFIED_YEAR);

        } // End SetFromEnv() Method

        #endregion

        #region Protected Methods

        /// <summary>
        /// This method creates the Expected Paths and Libs strings to be used based on this version of VS
        /// </summary>
        protected override void SetExpectedPathsAndLibs()
        {
            // Each entry is added only when its source folder is non-empty, so a failed lookup
            // adds nothing rather than a bare relative subpath.
            try
            {
                if (!string.IsNullOrEmpty(ProductDir))
                {
                    // Example: ProductDir "C:\Program Files (x86)\Microsoft Visual Studio 11.0"
                    // gives "...\Microsoft Visual Studio 11.0\VC\lib".
                    LIB_Expected.Add(System.IO.Path.Combine(ProductDir, @"VC\lib"));
                }

                if (!string.IsNullOrEmpty(SDKDir))
                {
                    LIB_Expected.Add(SDKDir);
                }

                if (!string.IsNullOrEmpty(ProductDir))
                {
                    PATH_Expected.Add(System.IO.Path.Combine(ProductDir, @"VC\bin"));
                }

                // When the registry supplied no VS7CommonDir, the IDE folder is derived from
                // ProductDir instead.
                if (!string.IsNullOrEmpty(VS7CommonDir))
                {
                    PATH_Expected.Add(System.IO.Path.Combine(VS7CommonDir, @"IDE"));
                }
                else if (!string.IsNullOrEmpty(ProductDir))
                {
                    string common7FromProduct = System.IO.Path.Combine(ProductDir, "Common7");
                    PATH_Expected.Add(System.IO.Path.Combine(common7FromProduct, @"IDE"));
                }
            }
            catch
            {
            }

        } // End SetExpectedPathsAndLibs() Method

        #endregion
    } // End Class VS2012
} // End Namespace
