/*
 * Configures detection of GFortran 8.1 for 32-bit targets, installed in an x86 subfolder of the
 * version's Home folder.
 */
using Microsoft.Win32;
using System.Data.Common;

namespace UtilityCommon
{
    public class GFortran81x86 : GFortranBase
    {
        public GFortran81x86() : base(eGFortranVersion.eGFortran81_x86)
        {
            GFortranSearch search = new GFortranSearch("8.1", eTarget.x86, RegistryView.Registry32);


            VersionName = search.VersionName;
            VersionNumber = search.VersionNumber;
            RegView = search.RegView;
            TargetSize = search.TargetSize;


            BATCH_FILENAME = "Gf81vars.bat";

            GFNotRequiredInPathEnvironment = BaseInfo.Environment5xNotRequired;

            GFORTRANxx_Name = "GFORTRAN81";

            GFORTRANxx_Required = true;
            // Set before the PATH entry below, which embeds it. SetExpectedPaths later appends it
            // to Home, so C:\GF81 becomes C:\GF81\x86.
            InstallSubDir = @"x86";

            // Gives %GFORTRAN81%\x86\bin.
            PATH_Expected_BatchFile = string.Format("%{0}%\\{1}\\bin", GFORTRANxx_Name, InstallSubDir);

            LIBRARY_PATH_Required = false;

            MustCopyDlls = true;

            // Must follow the version fields it reads.
            SetOID();
        }

        public override string SelectionName
        {
            get
            {
                return "GFortran 8.1";
            }
        }

        public override string EmtdcFolderName
        {
            get
            {
                return "gf81_x86";
            }
        }
    }
}
