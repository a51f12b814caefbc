/*
 * Configures detection of the 32-bit GFortran 4.6.2 install, which needs the GFORTRAN46 variable,
 * does not require LIBRARY_PATH and copies its DLLs.
 */
using Microsoft.Win32;
using System.Data.Common;

namespace UtilityCommon
{
    public class GFortran462 : GFortranBase
    {
        public GFortran462() : base(eGFortranVersion.eGFortran462_x86)
        {
            GFortranSearch search = new GFortranSearch("4.6.2", eTarget.x86, RegistryView.Registry32);

            VersionName = search.VersionName;
            VersionNumber = search.VersionNumber;
            RegView = search.RegView;
            TargetSize = search.TargetSize;


            BATCH_FILENAME = "Gf46vars.bat";

            GFNotRequiredInPathEnvironment = BaseInfo.Environment46NotRequired;

            GFORTRANxx_Name = "GFORTRAN46";

            GFORTRANxx_Required = true;
            
            // Stays a variable reference for the batch file to expand, giving %GFORTRAN46%\bin.
            PATH_Expected_BatchFile = string.Format("%{0}%\\bin", GFORTRANxx_Name);

            LIBRARY_PATH_Required = false;
            LIBRARY_PATH_Expected_Seg2 = @"lib\gcc\mingw32\4.6.2";

            // Makes CopyDllsSnippet emit a copy of the bin folder's DLLs into the current folder.
            MustCopyDlls = true;

            // Comes last, since the OID depends on VersionName and TargetSize.
            SetOID();
        }


        public override string SelectionName
        {
            get
            {
                return "GFortran 4.6.2";
            }
        }


        public override string EmtdcFolderName
        {
            get
            {
                return "gf46";
            }
        }


    }
}
