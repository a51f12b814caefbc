/*
 * Seeds GFortran and MATLAB installs into the registry and temp folders, runs the detector's
 * report and checks both the report lines and the managers' static queries. The seeding helpers
 * write the key values and also create the files, since detection reads both. Each seeding test
 * deletes its whole registry key in finally, so entries from one test don't reach the next.
 * Parsing and naming are also checked directly on MatlabVersion, MatlabInfo and GFortranBase. One
 * test swaps the MatlabMgr instance by reflection to check the nothing-detected case, then puts it
 * back.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class GFortranMatlabTests
    {
        private const string GFortranKey = @"SOFTWARE\PRIVIREN\GFortran";
        private const string MatlabKey = @"SOFTWARE\MathWorks\Matlab";

        /// <summary>
        /// A GFortran install as its installer leaves it: the version key with its values and the
        /// Home folder with x64\bin\gfortran.exe and the Gf..vars.bat file. Returns Home.
        /// </summary>
        internal static string SeedGFortran(string version, string batchFile)
        {
            // Each call gets its own temp folder, so two versions seeded in one test have distinct
            // Home paths that tell their report lines apart.
            string home = TestHost.NewFolder();
            TestHost.Touch(home, "x64", "bin", "gfortran.exe");
            TestHost.Touch(home, "x64", "bin", batchFile);
            // One subkey per version, e.g. GFortranKey\13.2, holding all the values below.
            string key = GFortranKey + @"\" + version;
            TestHost.SetValue(key, "Home", home);
            TestHost.SetValue(key, "Installer", "GFortran " + version + " setup");
            TestHost.SetValue(key, "BinDir", Path.Combine(home, "x64", "bin"));
            TestHost.SetValue(key, "ProductDir", home);
            TestHost.SetValue(key, "Title", "GFortran " + version);
            TestHost.SetValue(key, "VersionString", version + ".0");
            return home;
        }

        /// <summary>
        /// A 64-bit MATLAB install: MATLABROOT under its version key, and the root with its bin and
        /// extern lib folders. Returns the root.
        /// </summary>
        internal static string SeedMatlab(string version)
        {
            string root = TestHost.NewFolder();
            // bin\win64 and the win64 lib folder form the 64-bit layout. libmx.lib is the file
            // that GetLibNames returns later.
            Directory.CreateDirectory(Path.Combine(root, "bin", "win64"));
            TestHost.Touch(root, "extern", "lib", "win64", "microsoft", "libmx.lib");
            TestHost.SetValue(MatlabKey + @"\" + version, "MATLABROOT", root);
            return root;
        }

        [Fact]
        public void GFortranInstallsAreReportedAndAnswerTheQueries()
        {
            try
            {
                string home81 = SeedGFortran("8.1", "Gf81vars.bat");
                string home132 = SeedGFortran("13.2", "Gf132vars.bat");

                // Lines are compared trimmed, so indentation in the report does not affect the
                // asserts.
                string[] lines = TestHost.RunReport().Select(l => l.Trim()).ToArray();

                Assert.Contains("GFortran 8.1 (64-bit): " + home81, lines);
                Assert.Contains("GFortran 13.2 (64-bit): " + home132, lines);
                Assert.DoesNotContain("<none>", lines);
                Assert.True(GFortranMgr.IsInstalledOrBetter("13.2"));
                // 13.2 is the highest version seeded, so asking for 14.1 answers false.
                Assert.False(GFortranMgr.IsInstalledOrBetter("14.1"));
                // Find picks the 13.2 install for x64, so the batch file path must end with that
                // version's file, not 8.1's.
                Assert.EndsWith("Gf132vars.bat", GFortranMgr.Find("13.2", eTarget.x64).AbsBatchFile);
            }
            finally
            {
                TestHost.DeleteKey(GFortranKey);
            }
        }

        [Fact]
        public void MatlabReleasesAreReportedAndAnswerTheQueries()
        {
            try
            {
                string root94 = SeedMatlab("9.4");
                string root912 = SeedMatlab("9.12");

                string[] lines = TestHost.RunReport().Select(l => l.Trim()).ToArray();

                // Each version gets a line of the form "version,  release" with two spaces: 9.4
                // gives R2018a and 9.12 gives R2022a.
                Assert.Contains("9.4,  R2018a", lines);
                Assert.Contains("9.12,  R2022a", lines);
                Assert.Contains("MATLAB R2018a (64-bit): " + root94, lines);
                Assert.Contains("MATLAB R2022a (64-bit): " + root912, lines);
                // 9.10 is met by the seeded 9.12. Nothing seeded reaches 9.13, so that query
                // answers false.
                Assert.True(MatlabMgr.IsVersionInstalledOrBetter("9.10", eTarget.x64));
                Assert.False(MatlabMgr.IsVersionInstalledOrBetter("9.13", eTarget.x64));
                Assert.True(MatlabMgr.IsReleaseInstalled("R2022a", eTarget.x64));
                Assert.Equal("libmx.lib", MatlabMgr.Instance.Find("9.4", eTarget.x64).GetLibNames());
            }
            finally
            {
                TestHost.DeleteKey(MatlabKey);
            }
        }

        [Theory]
        [InlineData("9.12", true, "009.012")]
        [InlineData("8.5.1", true, "008.005.001")]
        [InlineData("R2018a", false, "")]
        [InlineData("", false, "")]
        public void MatlabVersionIsReadFromTheKeyName(string keyName, bool valid, string listName)
        {
            // ListName pads each part to three digits, e.g. 9.12 becomes 009.012 and 8.5.1 becomes
            // 008.005.001. A name that is not a dotted number is invalid and gets an empty
            // ListName.
            MatlabVersion version = MatlabVersion.FromReg(keyName, eTarget.x64);
            Assert.Equal(valid, version.IsValid);
            Assert.Equal(listName, version.ListName);
        }

        [Theory]
        [InlineData("9.4", eTarget.x64, "R2018a", "MATLAB R2018a (64-bit)")]
        [InlineData("8.5.1", eTarget.x86, "R2015aSP1", "MATLAB R2015aSP1 (32-bit)")]
        [InlineData("99.1", eTarget.x64, "", "MATLAB 99.1 (64-bit)")]
        public void ReleaseNamesComeFromTheVersion(string keyName, eTarget target, string release, string displayName)
        {
            MatlabInfo info = new MatlabInfo();
            // No key is seeded for this path, so the display name is expected from the version and
            // target alone.
            info.SetFromRegistry(MatlabVersion.FromReg(keyName, target), MatlabKey + @"\" + keyName);
            // An unknown version such as 99.1 gets an empty release name, and the display name
            // falls back to the version number.
            Assert.Equal(release, MatlabInfo.GetReleaseNameFromVersion(keyName));
            Assert.Equal(displayName, info.OfficialDisplayName);
        }

        [Fact]
        public void GFortranEmtdcFolderFollowsTheTarget()
        {
            // For the 13.2 x64 build the folder name is gf132.
            Assert.Equal("gf132", GFortranBase.Create(eGFortranVersion.eGFortran132_x64).EmtdcFolderName);
        }

        /// <summary>
        /// 10.1 is above the seeded 8.1 as a number even though "10.1" sorts before "8.1" as text.
        /// 4.6.2 is below 8.1. "latest" is not a version and answers false.
        /// </summary>
        [Theory]
        [InlineData("10.1", false)]
        [InlineData("8.1", true)]
        [InlineData("4.6.2", true)]
        [InlineData("latest", false)]
        public void GFortranVersionsCompareAsNumbers(string minVersion, bool expected)
        {
            try
            {
                SeedGFortran("8.1", "Gf81vars.bat");
                // Detect is called directly, without running the form, to fill the state that
                // IsInstalledOrBetter reads.
                new GFortranMgr().Detect();
                Assert.Equal(expected, GFortranMgr.IsInstalledOrBetter(minVersion));
            }
            finally
            {
                TestHost.DeleteKey(GFortranKey);
            }
        }

        [Fact]
        public void MatlabQueriesAnswerFalseWhenNothingWasDetected()
        {
            // Reads the private static field so it can be set to null here and restored in
            // finally, leaving later tests with the instance as it was.
            FieldInfo instance = typeof(MatlabMgr).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = instance.GetValue(null);
            try
            {
                // With no instance, each query must answer false rather than throw.
                instance.SetValue(null, null);
                Assert.False(MatlabMgr.IsReleaseInstalled("R2018a", eTarget.x64));
                Assert.False(MatlabMgr.IsVersionInstalled("9.4", eTarget.x64));
                Assert.False(MatlabMgr.IsVersionInstalledOrBetter("9.4", eTarget.x64));
            }
            finally
            {
                instance.SetValue(null, saved);
            }
        }
    }
}
