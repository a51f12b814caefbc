/*
 * Checks Visual Studio detection end to end. Each test writes registry values and folders through
 * TestHost, then runs either the whole report or one version object, and asserts on report lines,
 * scores, installed or rejected flags, or the folder, year and edition parsed from a description.
 * SeedSetup builds the 2002-2015 layout and SeedVs2019 the 2017-and-later layout. Every test that
 * writes keys deletes them in finally, and tests that move XDG_DATA_HOME or the working folder put
 * them back there, because both are process-wide and would leak into later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class VisualStudioTests
    {
        private const string SetupKey = @"SOFTWARE\Microsoft\VisualStudio\";
        internal const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        /// <summary>
        /// The subkey name is used as given; only the 2013 test writes DisplayName and
        /// DisplayVersion under it, and it deletes the key afterwards.
        /// </summary>
        private const string Vs2013Uninstall = UninstallKey + "{9c593464-7f2f-37c2-89f1-8ae5fb1f4e8d}";
        /// <summary>
        /// One id ties three things together: the Capabilities key, the uninstall key and the
        /// "16.0_" private registry folder. The scoring theory passes this same id to SetFromInfo
        /// and loses a point when the folder with this suffix is absent.
        /// </summary>
        private const string HexID = "5f3e9a21";
        internal const string VsKey = @"SOFTWARE\Microsoft\VisualStudio_";
        /// <summary>
        /// Matches SeedVs2019's default hexID, so DeleteVs2019 only cleans up seeds made with that
        /// default.
        /// </summary>
        private const string Vs2019Key = VsKey + HexID;

        /// <summary>
        /// A VS 2002-2015 install as its setup leaves it: Setup\VS ProductDir and VS7CommonDir,
        /// Setup\VC ProductDir, and the folders they name. Returns the product folder.
        /// </summary>
        private static string SeedSetup(string version, bool vcFiles, bool vs7CommonDir)
        {
            string root = TestHost.NewFolder();
            // The VC and Common7 folders are created even when vcFiles is false, so only the file
            // checks fail. In the 2012 theory that costs one point, 6 down to 5.
            Directory.CreateDirectory(Path.Combine(root, "VC", "bin"));
            Directory.CreateDirectory(Path.Combine(root, "VC", "lib"));
            Directory.CreateDirectory(Path.Combine(root, "Common7", "IDE"));
            if (vcFiles)
            {
                TestHost.Touch(root, "VC", "bin", "cl.exe");
                TestHost.Touch(root, "VC", "lib", "libcmt.lib");
            }
            // For version "11.0" this writes ProductDir under
            // SOFTWARE\Microsoft\VisualStudio\11.0\Setup\VS, pointing at the product folder.
            TestHost.SetValue(SetupKey + version + @"\Setup\VS", "ProductDir", root);
            // Leaving VS7CommonDir out makes the report print "The required VS7CommonDir registry
            // value is not set." and costs one point in the 2012 theory.
            if (vs7CommonDir)
            {
                TestHost.SetValue(SetupKey + version + @"\Setup\VS", "VS7CommonDir", Path.Combine(root, "Common7"));
            }
            TestHost.SetValue(SetupKey + version + @"\Setup\VC", "ProductDir", Path.Combine(root, "VC"));
            return root;
        }

        /// <summary>
        /// A VS 2019 Professional install in the default layout (...\2019\Professional, the part
        /// the detector splits on backslashes), with MSVC 14.29.30133, vcvars64.bat and
        /// vsdevcmd.bat but no vcvars32.bat, its uninstall version and its private registry file
        /// under localAppData.
        /// </summary>
        internal static void SeedVs2019(string localAppData, string edition = "Professional", string hexID = HexID)
        {
            string root = TestHost.NewFolder();
            // The install path is built with literal backslashes because it is written into
            // ApplicationDescription, whose segments are split on backslashes.
            string install = root + @"\2019\" + edition;
            Directory.CreateDirectory(Path.Combine(root, "2019", edition));
            // The MSVC folder name 14.29.30133 is the version the report shows after the display
            // version, as in "(16.11.5, 14.29.30133)".
            string msvc = Path.Combine(install, "VC", "Tools", "MSVC", "14.29.30133");
            TestHost.Touch(msvc, "bin", "Hostx64", "x64", "cl.exe");
            TestHost.Touch(msvc, "lib", "x64", "libcmt.lib");
            // Only vcvars64.bat is created. The missing vcvars32.bat is what drops the score to 12
            // of 13 and produces the "Missing:" line.
            TestHost.Touch(install, "VC", "Auxiliary", "Build", "vcvars64.bat");
            TestHost.Touch(install, "Common7", "Tools", "vsdevcmd.bat");
            // Same shape as the first default-layout case: a leading "@", then devenv.exe, then
            // ",-1004". That case parses to the install folder, year 2019 and the edition.
            TestHost.SetValue(VsKey + hexID + @"\Capabilities", "ApplicationDescription", "@" + install + @"\Common7\IDE\devenv.exe,-1004");
            TestHost.SetValue(VsKey + hexID + @"\Capabilities", "ApplicationName", "Microsoft Visual Studio " + edition + " 2019");
            // DisplayVersion 16.11.5 is the first value in the parentheses of the expected report
            // line.
            TestHost.SetValue(UninstallKey + hexID, "DisplayVersion", "16.11.5");
            // The file sits under localAppData\Microsoft\VisualStudio\16.0_<hexID>; its presence
            // is worth one point.
            TestHost.Touch(localAppData, "Microsoft", "VisualStudio", "16.0_" + hexID, "privateregistry.bin");
        }

        /// <summary>
        /// Removes only the registry keys for the default id; the seeded folders stay where they
        /// are.
        /// </summary>
        internal static void DeleteVs2019()
        {
            TestHost.DeleteKey(Vs2019Key);
            TestHost.DeleteKey(UninstallKey + HexID);
        }

        /// <summary>
        /// Mono takes LocalApplicationData from XDG_DATA_HOME at each call.
        /// </summary>
        internal static string UseLocalAppData(string folder)
        {
            // The previous value, possibly null, is returned so the caller can restore it in
            // finally. Setting null removes the variable again.
            string old = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return old;
        }

        /// <summary>
        /// The program reads the uninstall list once per process, as one run needs; a run here
        /// starts with it fresh.
        /// </summary>
        private static string[] RunReport()
        {
            InstalledPrograms.DetectPrograms();
            // Lines are trimmed so each assertion compares whole lines without their indentation.
            return TestHost.RunReport().Select(l => l.Trim()).ToArray();
        }

        [Fact]
        public void Vs2013IsReportedWithItsScoreAndAnswersTheQueries()
        {
            try
            {
                // Version "12.0" with VC files and VS7CommonDir present; the expected result is 7
                // of 9.
                SeedSetup("12.0", true, true);
                TestHost.SetValue(Vs2013Uninstall, "DisplayName", "Microsoft Visual Studio Professional 2013");
                TestHost.SetValue(Vs2013Uninstall, "DisplayVersion", "12.0.40629");

                string[] lines = RunReport();

                // Contains matches the whole trimmed line, so the padding inside the score
                // brackets must be exact.
                Assert.Contains("Detected:  [scored  7 of  9]   VS 2013", lines);
                // Nothing was seeded for 2012, so it scores 0 and appears on a Rejected line.
                Assert.Contains("Rejected:  [scored  0 of  9]   VS 2012", lines);
                Assert.True(VisualStudioMasterMgr.IsInstalled(eVSVersion.VS2013));
                Assert.False(VisualStudioMasterMgr.IsInstalled(eVSVersion.VS2012));
                // True because VS 2013, which is newer than 2012, is installed. The next assert is
                // false because nothing at or above 2015 exists.
                Assert.True(VisualStudioMasterMgr.IsXxxxOrBetterInstalled(eVSVersion.VS2012));
                Assert.False(VisualStudioMasterMgr.IsXxxxOrBetterInstalled(eVSVersion.VS2015));
            }
            finally
            {
                TestHost.DeleteKey(SetupKey + "12.0");
                TestHost.DeleteKey(Vs2013Uninstall);
            }
        }

        [Fact]
        public void Vs2019IsReportedWithItsScoreAndAnswersTheQueries()
        {
            // XDG_DATA_HOME is pointed at a fresh folder before seeding, so the private registry
            // file lands where local application data is read.
            string old = UseLocalAppData(TestHost.NewFolder());
            try
            {
                // Reads the variable back to get the folder that was just set.
                SeedVs2019(Environment.GetEnvironmentVariable("XDG_DATA_HOME"));

                string[] lines = RunReport();

                Assert.Contains("Detected:  [scored 12 of 13]   VS 2019 Professional (16.11.5, 14.29.30133)", lines);
                // Only the prefix and the file name are checked, because the path in between
                // contains a generated folder.
                Assert.Contains(lines, l => l.StartsWith("Missing: ") && l.EndsWith("vcvars32.bat"));
                Assert.True(VisualStudioMasterMgr.IsInstalled(eVSVersion.VS2019));
                Assert.False(VisualStudioMasterMgr.IsInstalled(eVSVersion.VS2022));
                // VS 2019 counts as 2017-or-better; no 2022 edition, Community included, is
                // present.
                Assert.True(VisualStudioMasterMgr.IsXxxxOrBetterInstalled(eVSVersion.VS2017));
                Assert.False(VisualStudioMasterMgr.IsXxxxOrBetterInstalled(eVSVersion.VS2022Community));
            }
            finally
            {
                UseLocalAppData(old);
                DeleteVs2019();
            }
        }

        [Fact]
        public void RightClickOnTheMissingVcvars32LineShowsItsAdviceOnce()
        {
            string old = UseLocalAppData(TestHost.NewFolder());
            try
            {
                SeedVs2019(Environment.GetEnvironmentVariable("XDG_DATA_HOME"));
                // The uninstall list is refreshed directly here, because WithForm builds the
                // window whose tree shows the report.
                InstalledPrograms.DetectPrograms();
                TestHost.WithForm(form =>
                {
                    // Takes the first top-level node mentioning vcvars32.bat; First throws if
                    // there is none, which fails the test.
                    TreeNode line = TestHost.Tree(form).Nodes.Cast<TreeNode>().First(n => n.Text.Contains("vcvars32.bat"));
                    // RightClick returns the menu entries offered, and only "Advice" is expected.
                    // After the click the node's Tag is expected to be -1.
                    Assert.Equal(new[] { "Advice" }, FrameTests.RightClick(form, line));
                    Assert.Equal(-1, line.Tag);
                });
            }
            finally
            {
                UseLocalAppData(old);
                DeleteVs2019();
            }
        }

        [Fact]
        public void Vs2002To2015ConflictsStayInTheirOwnSection()
        {
            try
            {
                // VS7CommonDir is omitted on purpose, to produce the conflict message.
                SeedSetup("12.0", true, false);

                List<string> lines = RunReport().ToList();

                int conflict = lines.IndexOf("The required VS7CommonDir registry value is not set.");
                // If the message is absent, IndexOf gives -1, which falls outside the range
                // between the two section headers and fails the test.
                Assert.InRange(conflict, lines.IndexOf("Detected Visual Studio 2002 - 2015 versions"), lines.IndexOf("Detected Visual Studio 2017 - 2026 versions"));
            }
            finally
            {
                TestHost.DeleteKey(SetupKey + "12.0");
            }
        }

        /// <summary>
        /// VS 2002-2015 (here 2012, 9 points expected): the install folder, the VC folder with
        /// .exe and .lib files, VS7CommonDir and the expected LIB/PATH folders each score, and any
        /// point makes the edition installed. A Common7\IDE under the working folder scores nothing.
        /// </summary>
        [Theory]
        [InlineData(true, true, true, 6)]
        [InlineData(true, false, true, 5)]
        [InlineData(true, true, false, 5)]
        [InlineData(false, false, false, 0)]
        public void Vs2002To2015ScoresWhatItFinds(bool seeded, bool vcFiles, bool vs7CommonDir, int score)
        {
            string old = Environment.CurrentDirectory;
            try
            {
                // CurrentDirectory is process-wide, so it is restored in finally. A relative
                // Common7\IDE is created here to show it earns no points: the unseeded case scores
                // 0.
                Environment.CurrentDirectory = TestHost.NewFolder();
                Directory.CreateDirectory(Path.Combine("Common7", "IDE"));
                if (seeded)
                {
                    // "11.0" is the registry version read for VS2012.
                    SeedSetup("11.0", vcFiles, vs7CommonDir);
                }
                VisualStudioBase vs = VisualStudioBase.Create(eVSVersion.VS2012);
                // SetFromRegistry must run before Detect, because Detect scores the folders the
                // registry read supplied.
                vs.SetFromRegistry();
                vs.Detect();

                // The possible total stays 9 whatever is found. With everything present the score
                // is 6; without VC files or without VS7CommonDir it is 5.
                Assert.Equal(score, vs.Score1);
                Assert.Equal(9, vs.Score2);
                Assert.Equal(score > 0, vs.IsInstalled);
            }
            finally
            {
                Environment.CurrentDirectory = old;
                TestHost.DeleteKey(SetupKey + "11.0");
            }
        }

        /// <summary>
        /// The 2012 Shell reads its Intel Fortran setup key: ProductDir, and VirtualVCDir whose VC
        /// becomes Intel Fortran\Microsoft Files\VC with Bin and Lib; with the product folder these
        /// are its 3 installation folders (the expected PATH/LIB names are lower-case bin and lib,
        /// which this case-sensitive file system keeps apart).
        /// </summary>
        [Fact]
        public void Vs2012ShellReadsItsIntelFortranKey()
        {
            try
            {
                string root = TestHost.NewFolder();
                TestHost.Touch(root, "Intel Fortran", "ifort.f90");
                TestHost.Touch(root, "Intel Fortran", "ifort.dll");
                TestHost.Touch(root, "Intel Fortran", "Microsoft Files", "VC", "Bin", "cl.exe");
                TestHost.Touch(root, "Intel Fortran", "Microsoft Files", "VC", "Lib", "libcmt.lib");
                TestHost.SetValue(SetupKey + @"11.0\Setup\VS", "ProductDir", root);
                TestHost.SetValue(SetupKey + @"11.0\Setup\Intel Fortran", "ProductDir", Path.Combine(root, "Intel Fortran"));
                // VirtualVCDir names root\VC, which is never created. The files sit under Intel
                // Fortran\Microsoft Files\VC, and the expected score of 3 of 10 counts those
                // folders.
                TestHost.SetValue(SetupKey + @"11.0\Setup\Intel Fortran", "VirtualVCDir", Path.Combine(root, "VC"));
                VisualStudioBase vs = VisualStudioBase.Create(eVSVersion.VS2012PPE);
                vs.SetFromRegistry();
                vs.Detect();

                Assert.Equal(3, vs.Score1);
                Assert.Equal(10, vs.Score2);
            }
            finally
            {
                TestHost.DeleteKey(SetupKey + "11.0");
            }
        }

        /// <summary>
        /// VS 2017-2026: 3 points from the key, 6 for the folder chain, 1 for the private registry
        /// file, 1 for each batch file, of 13; installed from 12, rejected up to 7. An unknown
        /// edition costs its point and is not taken.
        /// </summary>
        [Theory]
        [InlineData("Professional", true, true, true, 13)]
        [InlineData("Professional", false, true, true, 12)]
        [InlineData("Professional", false, false, true, 11)]
        [InlineData("Professional", false, true, false, 6)]
        [InlineData("Premium", true, true, true, 12)]
        public void Vs2017To2026ScoresWhatItFinds(string edition, bool vcvars32, bool privateRegistry, bool vc, int score)
        {
            // This folder becomes XDG_DATA_HOME, so the private registry file touched below is
            // found or not, depending on the case.
            string local = TestHost.NewFolder();
            string old = UseLocalAppData(local);
            try
            {
                string install = TestHost.NewFolder();
                // With vc false, neither the MSVC folders nor either vcvars file exist, and the
                // score falls to 6, which is at or below 7, so the edition is rejected.
                if (vc)
                {
                    Directory.CreateDirectory(Path.Combine(install, "VC", "Tools", "MSVC", "14.29.30133", "bin"));
                    Directory.CreateDirectory(Path.Combine(install, "VC", "Tools", "MSVC", "14.29.30133", "lib"));
                    TestHost.Touch(install, "VC", "Auxiliary", "Build", "vcvars64.bat");
                    if (vcvars32)
                    {
                        TestHost.Touch(install, "VC", "Auxiliary", "Build", "vcvars32.bat");
                    }
                }
                // vsdevcmd.bat is created in every case, so its point is always earned.
                TestHost.Touch(install, "Common7", "Tools", "vsdevcmd.bat");
                if (privateRegistry)
                {
                    TestHost.Touch(local, "Microsoft", "VisualStudio", "16.0_" + HexID, "privateregistry.bin");
                }

                VisualStudio20xxBase vs = VisualStudio20xxBase.Create(eVSVersion.VS2019, "2019");
                // SetFromInfo reports whether the edition was accepted; "Premium" returns false
                // and scores 12 rather than 13.
                bool taken = vs.SetFromInfo(HexID, new VS20xxInfo(install, "2019", edition), "14.29.30133");
                vs.Detect();

                Assert.Equal(edition == "Professional", taken);
                Assert.Equal(score, vs.Score1);
                Assert.Equal(13, vs.Score2);
                // Worked cases: 13 and 12 are installed; 11, with no vcvars32 and no private
                // registry file, is neither installed nor rejected; 6 is rejected.
                Assert.Equal(score >= 12, vs.IsInstalled);
                Assert.Equal(score <= 7, vs.IsRejected);
            }
            finally
            {
                // Only the environment variable needs restoring, because this test writes no
                // registry keys.
                UseLocalAppData(old);
            }
        }

        /// <summary>
        /// Expected parses: the "@" and ",-1004" are stripped and the folder ends before Common7; a
        /// segment "18" gives year 2026; a path without Common7 keeps the whole folder with an
        /// empty edition; a path with no year segment keeps the input whole, with empty year and
        /// edition.
        /// </summary>
        [Theory]
        [InlineData(@"@C:\Program Files (x86)\Microsoft Visual Studio\2019\Professional\Common7\IDE\devenv.exe,-1004",
                    @"C:\Program Files (x86)\Microsoft Visual Studio\2019\Professional", "2019", "Professional")]
        [InlineData(@"C:\Program Files\Microsoft Visual Studio\18\Insiders\Common7\IDE\devenv.exe",
                    @"C:\Program Files\Microsoft Visual Studio\18\Insiders", "2026", "Insiders")]
        [InlineData(@"D:\VS\2022", @"D:\VS\2022", "2022", "")]
        [InlineData(@"D:\Tools\Common7\IDE\devenv.exe", @"D:\Tools\Common7\IDE\devenv.exe", "", "")]
        public void DefaultLayoutGivesFolderYearAndEditionFromTheSegments(string description, string folder, string year, string edition)
        {
            VS20xxInfo info = VisualStudio20xxBase.ProcessDefaultFolderInstallation(description);
            Assert.Equal(folder, info.InstallFolder);
            Assert.Equal(year, info.Year);
            Assert.Equal(edition, info.Edition);
        }

        /// <summary>
        /// Custom layout: the folder is what precedes Common7, the year comes from the
        /// application name, the edition from the installed program at that folder.
        /// </summary>
        [Theory]
        [InlineData("Microsoft Visual Studio Enterprise 2022", "Visual Studio Enterprise 2022", "2022", "Enterprise")]
        [InlineData("Microsoft Visual Studio 2015", "Visual Studio Professional 2015", "", "")]
        [InlineData("VS 20", null, "", "")]
        public void CustomLayoutGivesYearFromTheNameAndEditionFromTheInstalledProgram(string name, string program, string year, string edition)
        {
            // The subkey name is specific to this test, so deleting it in finally touches no other
            // entry.
            const string key = UninstallKey + "VisualStudioTests";
            try
            {
                // With a null program nothing is written, so no installed program matches the
                // folder.
                if (program != null)
                {
                    TestHost.SetValue(key, "DisplayName", program);
                    TestHost.SetValue(key, "InstallLocation", @"D:\Tools\VS");
                }
                // The uninstall list is reread after the key is written, so the new entry is
                // visible to the parser.
                InstalledPrograms.DetectPrograms();

                VS20xxInfo info = VisualStudio20xxBase.ProcessCustomFolderInstallation(@"@D:\Tools\VS\Common7\IDE\devenv.exe,-1004", name);

                // The folder is always the part before Common7, whatever the application name
                // says.
                Assert.Equal(@"D:\Tools\VS", info.InstallFolder);
                // Enterprise 2022 gives year 2022 and edition Enterprise; the 2015 name gives
                // empty year and edition even though a program is installed there; "VS 20" has no
                // year.
                Assert.Equal(year, info.Year);
                Assert.Equal(edition, info.Edition);
            }
            finally
            {
                TestHost.DeleteKey(key);
            }
        }

        [Theory]
        [InlineData("2017", "Community", eVSVersion.VS2017Community)]
        [InlineData("2019", "Enterprise", eVSVersion.VS2019)]
        [InlineData("2022", "WDExpress", eVSVersion.Unknown)]
        [InlineData("2026", "insiders", eVSVersion.VS2026Insiders)]
        [InlineData("18", "Professional", eVSVersion.Unknown)]
        public void EditionAndYearGiveTheVersion(string year, string edition, eVSVersion version)
        {
            // Enterprise 2019 maps to plain VS2019, and WDExpress is unknown. Lower-case
            // "insiders" still maps, so the edition match ignores case. Year "18" is unknown here,
            // although the default-layout parse turns the folder 18 into 2026.
            Assert.Equal(version, VisualStudio20xxBase.GetVSVersion(year, edition));
        }
    }
}
