/*
 * Describes each release of a Fortran compiler on Windows as a chain of subclasses, each deriving
 * from the one before and overriding only the hooks whose behaviour changes. GetVersionInfo_ fills
 * VersionName, VersionNumber, VersionPath, VersionBuild and VersionReg. SetExpected_ turns
 * InstallFolder and bIs32Bit into the expected library folder, PATH folder and ifort.exe location.
 * Other overrides map registry product directories to install, family or oneAPI folders, name the
 * batch file and folder, and set capability flags. From 12.0 on, GetVersionInfo_ reads
 * InstallFolder, and the 19.2 compiler version reads VersionPath, so those must be filled before
 * these members are used.
 */
using System;
using System.IO;

namespace UtilityCommon
    {
    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, version 11.0.0
    /// </summary>
    public class IntelFortranClassic110 : IntelFortranClassic10x
        {
        /// <summary>
        /// Also inherited unchanged by the 11.1 class; 12.0 is the next class to override it.
        /// </summary>
        protected override string Version_IFORT_COMPILER => "11";

        /// <summary>
        /// Takes the part of Full after the Root prefix and uses its first piece as the build.
        /// Example: VersionString "11.0" and first piece "066" give VersionName "11.0.066",
        /// VersionPath "11.0\066" and VersionBuild "066".
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            // Full must be at least as long as Root, or Substring throws, and at least one
            // non-empty piece must remain, or Pieces[0] throws.
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = VersionString + "." + Pieces[0];
            this.VersionNumber = IntelFortranClassicBase.GetVersion (VersionName);
            this.VersionPath = VersionString + "\\" + Pieces[0];
            this.VersionBuild = Pieces[0];

            try
                {
                // If the build piece is not numeric, the Version constructor throws, the empty
                // catch swallows it, and VersionReg keeps whatever value it had before.
                Version v = new Version (VersionName);
                // Major and minor are joined without a dot and the build is zero-padded to three
                // digits. Example: "11.0.066" gives 11, 0 and 66, so the result is "110.066".
                this.VersionReg = v.Major.ToString () + v.Minor.ToString () + "." + v.Build.ToString ("D3");
                }
            catch { }

            }

        /// <summary>
        /// Writes only slot 0 of LIB_Expected and PATH_Expected plus Ifort_Expected. On a 64-bit
        /// target it only logs, so those values stay as they were.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                // In this layout the compiler sits under a Fortran subfolder of InstallFolder.
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Fortran\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Fortran\\Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Fortran\\Bin\\Ifort.exe");
                }
            else
                {
                // never tested
                IntelFortranClassicBase.DebugMessage ("Unexpected 64-bit platform detected", "SetExpected_");
                }
            }

        /// <summary>
        /// Splits ProductDir into segments and finds the one matching PartialKey.
        /// Folders.RemoveFrom is passed iIndex + 2, the position two past the match, and the
        /// remaining segments are joined back into a path. Null or empty gives "". If no segment
        /// matches, ProductDir is returned unchanged.
        /// </summary>
        protected override string ProductDir_to_InstallDir (int iMajor, int iMinor, string ProductDir, string PartialKey)
            {
            if (String.IsNullOrEmpty (ProductDir)) return "";
            string[] Segments = Folders.ToSegments (ProductDir);
            int iIndex = Folders.IndexOfPartialKey (Segments, PartialKey);
            if (iIndex == -1) return ProductDir;
            Segments = Folders.RemoveFrom (Segments, iIndex + 2);
            return Folders.Join (Segments);
            }

        }
    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, version 11.1.0
    /// </summary>
    public class IntelFortranClassic111 : IntelFortranClassic110
        {
        /// <summary>
        /// Parses the same way as 11.0. Example: "11.1" with build "065" gives VersionReg
        /// "111.065", which GetRegExePath below uses.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = VersionString + "." + Pieces[0];
            this.VersionNumber = IntelFortranClassicBase.GetVersion (VersionName);
            this.VersionPath = VersionString + "\\" + Pieces[0];
            this.VersionBuild = Pieces[0];

            try
                {
                Version v = new Version (VersionName);
                this.VersionReg = v.Major.ToString () + v.Minor.ToString () + "." + v.Build.ToString ("D3");
                }
            catch { }
            }

        /// <summary>
        /// Unlike 11.0, these folders sit directly under InstallFolder, with no Fortran prefix.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                // never tested
                IntelFortranClassicBase.DebugMessage ("Unexpected 64-bit platform detected", "SetExpected_");
                }
            }

        /// <summary>
        /// The same value is returned again by the 12.0 and 12.1 overrides and inherited by the
        /// 13.x and 14.x classes.
        /// </summary>
        public override string EmtdcFolderName => "if12";

        /// <summary>
        /// Builds the registry key from VersionReg, so GetVersionInfo_ must have run first.
        /// Example: "111.065" gives SOFTWARE\Intel\Compilers\Fortran\111.065.
        /// </summary>
        protected override string GetRegExePath ()
            {
            return @"SOFTWARE\Intel\Compilers\Fortran\" + this.VersionReg;
            }

        /// <summary>
        /// The product directory is read straight from the root key, with no version-specific
        /// subkey appended.
        /// </summary>
        protected override string GetReg_ProductDir_Path (int iMajor, int iMinor, string RootRegPath)
            {
            return RootRegPath;
            }
        }

    /// <summary>
    /// Covers 12.0. From here on the name, number, build and registry segment come from the
    /// IntelVersion argument instead of being parsed out of Full.
    /// </summary>
    public class IntelFortranClassic120 : IntelFortranClassic111
        {
        /// <summary>
        /// VersionPath comes from the last segment of InstallFolder, so InstallFolder must already
        /// be set when this runs.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            string v = Segments.LastSegment (this.InstallFolder);
            // Falls back to a fixed folder name when Segments.LastSegment yields null or empty.
            if (!string.IsNullOrEmpty (v))
                {
                this.VersionPath = v;
                }
            else
                {
                // no known install paths end in this segment - so this should never happen.
                this.VersionPath = "ComposerXE-2011";
                }

            this.VersionBuild = iv.Build;
            // RegSeg replaces the "110.066"-style value built in 11.x and still feeds the
            // inherited GetRegExePath.
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "12";

        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                // The library folder moves under Compiler, while Bin stays directly under
                // InstallFolder.
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                // never tested
                IntelFortranClassicBase.DebugMessage ("Unexpected 64-bit platform detected", "SetExpected_");
                }
            }

        /// <summary>
        /// Inherited by every later class, so support is decided only by comparing VersionNumber
        /// with MIN_SUPPORTED_BY_V5.
        /// </summary>
        public override bool IsSupportedByV5 => this.VersionNumber >= MIN_SUPPORTED_BY_V5;

        public override string EmtdcFolderName => "if12";
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, version 12.1.0
    /// </summary>
    public class IntelFortranClassic121 : IntelFortranClassic120
        {
        /// <summary>
        /// Same as 12.0 except for the fallback name, which uses a space where 12.0 uses a hyphen.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            string v = Segments.LastSegment (this.InstallFolder);
            if (!string.IsNullOrEmpty (v))
                {
                this.VersionPath = v;
                }
            else
                {
                // no known install paths end in this segment - so this should never happen.
                this.VersionPath = "ComposerXE 2011";
                }
            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        public override string EmtdcFolderName => "if12";
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 13.1
    /// </summary>
    public class IntelFortranClassic13x : IntelFortranClassic121
        {
        /// <summary>
        /// Same as 12.1 except for the fallback folder name.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            string v = Segments.LastSegment (this.InstallFolder);
            if (!string.IsNullOrEmpty (v))
                {
                this.VersionPath = v;
                }
            else
                {
                // no known install paths end in this segment - so this should never happen.
                this.VersionPath = "Composer XE 2013";
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        /// <summary>
        /// The 14.x class overrides this again. The 13.x expected paths below match the 12.0 ones.
        /// </summary>
        protected override string Version_IFORT_COMPILER => "13";

        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                // never tested
                IntelFortranClassicBase.DebugMessage ("Unexpected 64-bit platform detected", "SetExpected_");
                }
            }
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, version 14.0
    /// or 14.1a which is, effectively, the same thing
    /// </summary>
    public class IntelFortranClassic14x : IntelFortranClassic13x
        {
        /// <summary>
        /// Same as 13.x except for the fallback folder name.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            string v = Segments.LastSegment (this.InstallFolder);
            if (!string.IsNullOrEmpty (v))
                {
                this.VersionPath = v;
                }
            else
                {
                // no known install paths end in this segment - so this should never happen.
                this.VersionPath = "Composer XE 2013 SP1";
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        /// <summary>
        /// The 14.x SetExpected_ below repeats the 13.x paths.
        /// </summary>
        protected override string Version_IFORT_COMPILER => "14";

        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                // never tested
                IntelFortranClassicBase.DebugMessage ("Unexpected 64-bit platform detected", "SetExpected_");
                }
            }
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 15.x
    /// </summary>
    public class IntelFortranClassic15x : IntelFortranClassic14x
        {
        /// <summary>
        /// Same as 14.x except for the fallback folder name.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Substring (Root.Length).Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            string v = Segments.LastSegment (this.InstallFolder);
            if (!string.IsNullOrEmpty (v))
                {
                this.VersionPath = v;
                }
            else
                {
                // no known install paths end in this segment - so this should never happen.
                this.VersionPath = "Composer XE 2015";
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "15";

        /// <summary>
        /// True for 15.x and every class derived from it.
        /// </summary>
        public override bool Is150orBetter => true;

        /// <summary>
        /// First class in the chain with 64-bit expectations: intel64 folders, with ifort.exe
        /// inside Bin\intel64 instead of Bin.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }

        /// <summary>
        /// Chooses the folder name by bitness. The 18.x class is the next one to change it.
        /// </summary>
        public override string EmtdcFolderName
            {
            get
                {
                if (!this.bIs32Bit)
                    {
                    return "if15";
                    }
                return "if15_x86"; // need to take it on faith
                }
            }

        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 16.x
    /// </summary>
    public class IntelFortranClassic16x : IntelFortranClassic15x
        {
        /// <summary>
        /// Splits the whole of Full, not just the part after Root, and takes the second-to-last
        /// piece as VersionPath. Example: pieces ["A","B","C"] give "B". Root and VersionString are
        /// not read.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            if (Strings.Length (Pieces) >= 2)
                {
                // With two or more pieces the index Length - 2 is always in range.
                this.VersionPath = Pieces[Pieces.Length - 2];
                }
            else
                {
                // Set when Full has fewer than two pieces.
                this.VersionPath = "SomePathThatShouldNeverBeFound!";
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "16";

        /// <summary>
        /// Returns the product directory as is; null or empty becomes "".
        /// </summary>
        protected override string ProductDir_to_FamilyDir (int iMajor, int iMinor, string ProductDir, string PartialKey)
            {
            if (String.IsNullOrEmpty (ProductDir)) return "";
            return ProductDir;
            }

        /// <summary>
        /// Replaces the 11.0 segment trimming: the product directory is already the install folder
        /// here, and null or empty becomes "".
        /// </summary>
        protected override string ProductDir_to_InstallDir (int iMajor, int iMinor, string ProductDir, string PartialKey)
            {
            if (String.IsNullOrEmpty (ProductDir)) return "";
            return ProductDir;
            }

        /// <summary>
        /// Same layout as 15.x.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 17.x
    /// </summary>
    public class IntelFortranClassic17x : IntelFortranClassic16x
        {
        /// <summary>
        /// Identical to the 16.x logic, repeated as an override.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            if (Strings.Length (Pieces) >= 2)
                {
                this.VersionPath = Pieces[Pieces.Length - 2];
                }
            else
                {
                this.VersionPath = "SomePathThatShouldNeverBeFound!";
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "17";

        /// <summary>
        /// Same layout as 15.x and 16.x.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\IA32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 18.x
    /// </summary>
    public class IntelFortranClassic18x : IntelFortranClassic17x
        {
        /// <summary>
        /// Same second-to-last-piece rule as 16.x and 17.x.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // ultimate folder
            if (Strings.Length (Pieces) >= 2)
                {
                this.VersionPath = Pieces[Pieces.Length - 2];
                }
            else
                {
                this.VersionPath = "SomePathThatShouldNeverBeFound!";
                }


            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "18";

        /// <summary>
        /// False for 18.x and every class derived from it.
        /// </summary>
        public override bool IsSupportedBy421 => false;

        /// <summary>
        /// The 32-bit PATH entry changes to Bin\intel64_ia32, while the 32-bit ifort.exe is still
        /// expected directly in Bin.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64_ia32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }

        /// <summary>
        /// No later class overrides this, so every class from 18.x on gets if18 or if18_x86.
        /// </summary>
        public override string EmtdcFolderName
            {
            get
                {
                if (!this.bIs32Bit)
                    {
                    return "if18";
                    }
                return "if18_x86"; // need to take it on faith
                }
            }

        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 19.x
    /// </summary>
    public class IntelFortranClassic190 : IntelFortranClassic18x
        {
        /// <summary>
        /// First looks for a piece equal to "compiler" whose next piece parses as a System.Version;
        /// if found, that piece becomes VersionPath. Example: pieces [..., "compiler", "19.1.2",
        /// ...] give "19.1.2". Otherwise the second-to-last piece is used, as in 16.x.
        /// </summary>
        protected override void GetVersionInfo_ (string Root, string Full, string VersionString, IntelVersion iv)
            {
            string[] Pieces = Full.Split (IntelFortranClassicBase.Separators, StringSplitOptions.RemoveEmptyEntries);

            this.VersionName = iv.Name;
            this.VersionNumber = iv.VersionNumber;

            // look for a version segment following "compiler"
            bool bSomeEvidence = false;
            // Set first so the placeholder remains when neither rule below assigns a value.
            this.VersionPath = "SomePathThatShouldNeverBeFound!";
            int index = Strings.IndexOf (Pieces, "compiler", false);
            // Checks that a piece exists after "compiler" before indexing it.
            if (index >= 0 && index + 1 < Strings.Length (Pieces))
                {
                string sMaybeVersion = Pieces[index + 1];
                System.Version maybeVersion;
                // TryParse does not throw and needs at least major.minor, so a piece such as
                // "latest" or "2021" fails and the fallback rule is used.
                bool bTestIsVersion = System.Version.TryParse (sMaybeVersion, out maybeVersion);
                if (bTestIsVersion)
                    {
                    this.VersionPath = sMaybeVersion;
                    bSomeEvidence = true;
                    }
                }

            // my differences - more exotic
            if (!bSomeEvidence)
                {
                
                // Runs only when the "compiler" rule found nothing. With fewer than two pieces the
                // placeholder is kept.
                if (Strings.Length (Pieces) >= 2)
                    {
                    this.VersionPath = Pieces[Pieces.Length - 2];
                    }
                }

            this.VersionBuild = iv.Build;
            this.VersionReg = iv.RegSeg;
            }

        protected override string Version_IFORT_COMPILER => "19";

        /// <summary>
        /// True for 19.x and every class derived from it.
        /// </summary>
        public override bool Is190orBetter => true;

        /// <summary>
        /// Same layout as 18.x.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\IA32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64_ia32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 20.x
    /// </summary>
    public class IntelFortranClassic191 : IntelFortranClassic190
        {
        // Custom patching of ifort19 is required for 19.1.0/20.0.0 
        // to reflect the alternative names for the environments 

        protected override string Version_IFORT_COMPILER => "20";
        }

    ///  <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 21.x, 22.x ...
    /// </summary>
    public class IntelFortranClassic192 : IntelFortranClassic191
        {
        // This one only applies to cv-classic-v21.8 and upwards

        protected override string Version_IFORT_COMPILER
            {
            // Checks VersionPath for "2021." through "2025." in that order, and the first match
            // wins. Example: VersionPath "2023.2.0" gives "23". The trailing dot means a bare
            // "2021" does not match. If VersionPath is null, empty or matches none of these, the
            // result depends on Version2.
            get
                {
                if (!string.IsNullOrEmpty (this.VersionPath))
                    {
                    if (this.VersionPath.Contains ("2021."))
                        {
                        return "21";
                        }
                    if (this.VersionPath.Contains ("2022."))
                        {
                        return "22";
                        }
                    if (this.VersionPath.Contains ("2023."))
                        {
                        return "23";
                        }
                    if (this.VersionPath.Contains ("2024."))
                        {
                        return "24";
                        }
                    if (this.VersionPath.Contains ("2025."))
                        {
                        return "25";
                        }
                    }
                // CompareTo returning 0 means Version2 equals VERSION_19_2 exactly.
                if (this.Version2.CompareTo (IntelFortranClassicBase.VERSION_19_2) == 0)
                    {
                    return "xx";
                    }
                return "??";
                }
            }

        /// <summary>
        /// True for this class and both 2024 classes below.
        /// </summary>
        public override bool Is192 => true;

        /// <summary>
        /// Also inherited by both 2024 classes below.
        /// </summary>
        public override bool IsOneAPI => true;

        /// <summary>
        /// Also inherited by both 2024 classes below.
        /// </summary>
        protected override bool UsesINTEL_LICENSE_FILE
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Also inherited by both 2024 classes below.
        /// </summary>
        public override string IntelBatchFileName => "setvars.bat";

        /// <summary>
        /// Cuts ProductDir at the first "compiler" substring, found anywhere including inside a
        /// longer segment, and strips trailing separators. Example: "D:\oneAPI\compiler\latest"
        /// gives "D:\oneAPI". A match at index 0 is ignored because iIndex must be above 0.
        /// </summary>
        protected override string ProductDir_to_oneAPIDir (int iMajor, int iMinor, string ProductDir)
            {
            if (!String.IsNullOrEmpty (ProductDir))
                {
                string sProdName = "compiler";
                int iIndex = ProductDir.IndexOf (sProdName);
                if (iIndex > 0)
                    {
                    // Keeps only the text before "compiler". TrimEnd removes the separator left in
                    // front of it.
                    return ProductDir.Substring (0, iIndex).TrimEnd (new char[] { '\\', '/' });
                    }
                sProdName = "oneAPI";
                iIndex = ProductDir.IndexOf (sProdName);
                if (iIndex > 0)
                    {
                    // Keeps everything up to and including "oneAPI". Example: "D:\x\oneAPI\y"
                    // gives "D:\x\oneAPI".
                    return ProductDir.Substring (0, iIndex + sProdName.Length).TrimEnd (new char[] { '\\', '/' });
                    }
                }
            // Returned for null or empty input, or when neither marker appears after index 0.
            return "";
            }

        /// <summary>
        /// Library folders get an _win suffix, and the 32-bit ifort.exe moves into
        /// Bin\intel64_ia32.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\ia32_win");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64_ia32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64_ia32\\Ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Compiler\\Lib\\intel64_win");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\intel64");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\intel64\\Ifort.exe");
                }
            }
        }


     

    /// <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 2024.0.0,
    /// The distinguishing feature is "Bin\compiler\intel64_ia32" to identify the 32-bit location, but
    /// "Bin" for the 64-bit path instead of "Bin\compiler\intel64".
    /// </summary>
    public class IntelFortranClassic192_2024 : IntelFortranClassic192
        {
        /// <summary>
        /// Libraries sit in Lib32 and Lib directly under InstallFolder, and the 64-bit ifort.exe
        /// sits directly in Bin.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Lib32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\compiler\\intel64_ia32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\compiler\\intel64_ia32\\ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Lib");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\ifort.exe");
                }
            }
        }

     /// <summary>
    /// The Classic Intel Fortran Compiler for Windows, versions 2024.1.0 (with the classic ifort executables included)
    /// </summary>
    public class IntelFortranClassic192_2024_1 : IntelFortranClassic192
        {
        /// <summary>
        /// Returns true here. This class is the only one in the chain that overrides it.
        /// </summary>
        protected override bool bUseIfortExpected
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Derives from the 19.2 class, not from the first 2024 class, so the same 2024 paths are
        /// repeated here.
        /// </summary>
        protected override void SetExpected_ ()
            {
            if (this.bIs32Bit)
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Lib32");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin\\compiler\\intel64_ia32");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\compiler\\intel64_ia32\\ifort.exe");
                }
            else
                {
                this.LIB_Expected[0] = Path.Combine (this.InstallFolder, "Lib");
                this.PATH_Expected[0] = Path.Combine (this.InstallFolder, "Bin");
                this.Ifort_Expected = Path.Combine (this.InstallFolder, "Bin\\ifort.exe");
                }
            }
        }
    }
