/*
 * Describes the 32-bit GFortran 13.2 installation. The constructor copies the version values found
 * by a GFortranSearch that uses the x86 target and the 32-bit registry view, then sets fixed
 * settings and calls SetOID last. The batch file and variable name match the 64-bit class, while
 * the install subdirectory and EMTDC folder differ.
 */
using Microsoft.Win32;

namespace UtilityCommon
{
    public class GFortran132x86 : GFortranBase
    {
        public override string SelectionName => "GFortran 13.2";

        public GFortran132x86() : base(eGFortranVersion.eGFortran132_x86)
        {
            GFortranSearch gFortranSearch = new GFortranSearch("13.2", eTarget.x86, RegistryView.Registry32);

            VersionName = gFortranSearch.VersionName;
            VersionNumber = gFortranSearch.VersionNumber;
            RegView = gFortranSearch.RegView;
            TargetSize = gFortranSearch.TargetSize;
            BATCH_FILENAME = "Gf132vars.bat";
            GFNotRequiredInPathEnvironment = BaseInfo.Environment5xNotRequired;
            GFORTRANxx_Name = "GFORTRAN132";
            GFORTRANxx_Required = true;
            InstallSubDir = "x86";
            // Expands to "%GFORTRAN132%\x86\bin", so it shares the root variable with the 64-bit
            // build but points at the x86 subfolder.
            PATH_Expected_BatchFile = string.Format("%{0}%\\{1}\\bin", GFORTRANxx_Name, InstallSubDir);
            LIBRARY_PATH_Required = false;
            MustCopyDlls = true;

            SetOID();
        }

        /// <summary>
        /// Folder name used for EMTDC.
        /// </summary>
        public override string EmtdcFolderName
        {
            // The "_x86" suffix keeps this folder apart from the 64-bit build's "gf132".
            get { return "gf132_x86"; }
        }
    }
}
