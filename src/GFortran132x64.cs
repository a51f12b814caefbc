/*
 * Describes the 64-bit GFortran 13.2 installation. The constructor builds a GFortranSearch for
 * "13.2" with the x64 target and the 64-bit registry view, and copies its version name, number,
 * view and target size into the inherited members. It then sets the fixed names, paths and flags,
 * and calls SetOID once all of them are set.
 */
using Microsoft.Win32;

namespace UtilityCommon
{
    public class GFortran132x64 : GFortranBase
    {
        public override string SelectionName => "GFortran 13.2 (64-bit)";

        public GFortran132x64() : base(eGFortranVersion.eGFortran132_x64)
        {
            // The 32-bit class passes the same "13.2" but uses eTarget.x86 and
            // RegistryView.Registry32.
            GFortranSearch gFortranSearch = new GFortranSearch("13.2", eTarget.x64, RegistryView.Registry64);

            VersionName = gFortranSearch.VersionName;
            VersionNumber = gFortranSearch.VersionNumber;
            RegView = gFortranSearch.RegView;
            TargetSize = gFortranSearch.TargetSize;
            BATCH_FILENAME = "Gf132vars.bat";
            GFNotRequiredInPathEnvironment = BaseInfo.Environment5xNotRequired;
            GFORTRANxx_Name = "GFORTRAN132";
            GFORTRANxx_Required = true;
            InstallSubDir = "x64";
            // Expands to "%GFORTRAN132%\x64\bin", with the variable name inside percent signs so a
            // batch file expands it.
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
            // The 32-bit class returns "gf132_x86", so the two builds get separate folders.
            get { return "gf132"; }
        }
    }
}
