/*
 * Describes the 64-bit GFortran 8.1 installation. The constructor builds a GFortranSearch for
 * "8.1" with the x64 target and the 64-bit registry view, and copies its name, number, view and
 * target size into the inherited members. It then sets the batch file "Gf81vars.bat", the
 * GFORTRAN81 variable, the x64 subfolder and the copy flags, and calls SetOID once these are set.
 */
using Microsoft.Win32;

namespace UtilityCommon
{
    public class GFortran81x64 : GFortranBase
    {
        public override string SelectionName => "GFortran 8.1 (64-bit)";

        public GFortran81x64() : base(eGFortranVersion.eGFortran81_x64)
        {
            // The version string, target and registry view must agree with each other, because the
            // copied values describe the installation this object reports.
            GFortranSearch gFortranSearch = new GFortranSearch("8.1", eTarget.x64, RegistryView.Registry64);

            VersionName = gFortranSearch.VersionName;
            VersionNumber = gFortranSearch.VersionNumber;
            RegView = gFortranSearch.RegView;
            TargetSize = gFortranSearch.TargetSize;
            BATCH_FILENAME = "Gf81vars.bat";
            GFNotRequiredInPathEnvironment = BaseInfo.Environment5xNotRequired;
            GFORTRANxx_Name = "GFORTRAN81";
            GFORTRANxx_Required = true;
            InstallSubDir = "x64";
            // Expands to "%GFORTRAN81%\x64\bin"; the variable name is wrapped in percent signs
            // for batch-file expansion.
            PATH_Expected_BatchFile = string.Format("%{0}%\\{1}\\bin",  GFORTRANxx_Name, InstallSubDir);
            LIBRARY_PATH_Required = false;
            MustCopyDlls = true;

            SetOID();
        }

        /// <summary>
        /// Folder name used for EMTDC.
        /// </summary>
        public override string EmtdcFolderName
        {
            // The name has no "_x64" suffix, the same as the 64-bit 13.2 class's "gf132".
            get { return "gf81";  }
        }
    }
}
