/*
 * Configures detection of the 32-bit GFortran 4.2.1 install. It takes its name, version and
 * registry view from a GFortranSearch, names its batch file and environment variable, and requires
 * LIBRARY_PATH.
 */
using Microsoft.Win32;
using System.Data.Common;

namespace UtilityCommon
{
    public class GFortran421 : GFortranBase
    {
        public GFortran421() : base(eGFortranVersion.eGFortran421_x86)
        {

            GFortranSearch search = new GFortranSearch("4.2.1", eTarget.x86, RegistryView.Registry32);

            VersionName = search.VersionName;
            VersionNumber = search.VersionNumber;
            RegView = search.RegView;
            TargetSize = search.TargetSize;


            BATCH_FILENAME = "Gf42vars.bat";

            GFNotRequiredInPathEnvironment = BaseInfo.Environment4xNotRequired;

            GFORTRANxx_Name = "GFORTRAN42";
            
            PATH_Expected_BatchFile = "";

            LIBRARY_PATH_Required = true;
            LIBRARY_PATH_Expected_Seg2 = @"lib\gcc\mingw32\4.2.1-sjlj";
            // Runs last because the OID is built from the VersionName and TargetSize set above.
            SetOID();
        }

        /// <summary>
        /// Detect calls this after SetExpectedPaths, so AbsBinDir is already resolved. The batch
        /// file's PATH entry becomes that absolute folder, or null when no folder was found.
        /// </summary>
        protected override void SetDerivedExpectedPaths()
        {
            PATH_Expected_BatchFile = AbsBinDir;
        }


        public override string SelectionName
        {
            get 
            {
                return "GFortran 4.2.1";
            }
        }


        public override string EmtdcFolderName
        {
            get
            {
                return "gf42";
            }
        }


    }
}
