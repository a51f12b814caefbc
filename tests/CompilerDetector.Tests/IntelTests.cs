/*
 * Seeds Intel Fortran classic (ifort) and ifx installs into the registry and temp folders. It
 * checks the report's listing and the managers' static queries, version parsing from registry
 * names and folder paths, the bitness path filters and V5 support. It also checks catalog family
 * OIDs and clang detection. WriteExe compiles a tiny real program so FileVersionInfo has a file
 * version to read, while Touch's empty files have none. Registry keys are deleted in finally. The
 * catalog test reloads the shipped catalog afterwards, because IntelReleases.Initialize replaces
 * the catalog for every later caller.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.Win32;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class IntelTests
    {
        private const string ClassicKey = @"SOFTWARE\Intel\Compilers\Fortran";
        private const string IfxKey = @"SOFTWARE\Intel\Compilers\1AFortran";

        [Fact]
        public void ClassicReleasesFromTheRegistryAreListedInReleaseOrderAndAnswerTheQueries()
        {
            try
            {
                // One temp folder holds both the 19.1 and the 11.1 install.
                string files = TestHost.NewFolder();
                SeedClassic191(files);
                // 11.x reads its build from the folder after "11.1", split on backslashes as on Windows.
                TestHost.SetValue(ClassicKey + @"\111.067", "Major Version", "11");
                TestHost.SetValue(ClassicKey + @"\111.067", "Minor Version", "1");
                TestHost.SetValue(ClassicKey + @"\111.067", "ProductDir", files + @"/Intel\Compiler\11.1\067");
                // For 11.1 only bin\ia32 holds ifort.exe, and the expected order lists 111.067
                // just for x86.
                TestHost.Touch(files, "Intel", "Compiler", "11.1", "067", "bin", "ia32", "ifort.exe");

                string[] lines = TestHost.RunReport();

                // The three lines after the "Release order" heading list release and target pairs,
                // oldest first. The one 191.166 key yields both an x86 and an x64 line.
                int order = Array.IndexOf(lines, "Release order");
                Assert.Equal(new[] { "   111.067   x86", "   191.166   x86", "   191.166   x64" }, lines.Skip(order + 1).Take(3));
                Assert.True(IntelFortranClassicMgr.IsAnyVersionInstalled());
                // The 191.166 key reads as 19.1, so asking for 19.1 is met and 19.2 is not.
                Assert.True(IntelFortranClassicMgr.IsXxxOrBetterInstalled("19.1"));
                Assert.False(IntelFortranClassicMgr.IsXxxOrBetterInstalled("19.2"));
                // The family check for 11.1 is met by the 111.067 key.
                Assert.True(IntelFortranClassicMgr.IsXXXFamilyInstalled("11.1"));
            }
            finally
            {
                TestHost.DeleteKey(ClassicKey);
            }
        }

        [Fact]
        public void IfxFromTheRegistryIsListedWithItsVersionAfterAKeyWithoutValues()
        {
            try
            {
                string dir = Path.Combine(TestHost.NewFolder(), "oneAPI", "compiler", "2024.0.0", "windows");
                // A version subkey with no values is created first. The report must skip it and
                // still list the 2024.0.0 install.
                Registry.LocalMachine.CreateSubKey(IfxKey + @"\2023.0.0").Dispose();
                SeedIfx("2024.0.0", dir);
                // bin\ifx.exe carries file version 2024.0.0.0, while the copy under lib is an
                // empty file.
                WriteExe(Path.Combine(dir, "bin", "ifx.exe"), "2024.0.0.0");
                TestHost.Touch(dir, "lib", "ifx.exe");
                // IfxInfo keeps its detected versions in static state, so it is cleared before the
                // run.
                IfxInfo.Clear();

                string[] lines = TestHost.RunReport();

                int ifx = Array.IndexOf(lines, "Detected Intel Fortran (ifx) compilers");
                // The last part, 29, is the Revision value that SeedIfx writes, not the 2024.0.0.0
                // file version.
                Assert.Equal(new[] { "   From x64 registry...", "      2024.0.0.29" }, lines.Skip(ifx + 1).Take(2));
                // 2024.0 and the exact 2024.0.0.29 are met, while 2024.1 is above the install.
                Assert.True(IntelFortranIfxMgr.IsInstalledOrBetter(new Version(2024, 0)));
                Assert.True(IntelFortranIfxMgr.IsInstalledOrBetter(new Version(2024, 0, 0, 29)));
                Assert.False(IntelFortranIfxMgr.IsInstalledOrBetter(new Version(2024, 1)));
                // The empty ifx.exe has no readable version and is not counted.
                Assert.Equal(new object[] { "ifx_2024.0.0.0" }, IfxInfo.DetectedVersions.Keys.Cast<object>());
                using (RegistryKey parent = Registry.LocalMachine.OpenSubKey(IfxKey))
                {
                    // The 2023.0.0 key has no values, so Initialize fails on it.
                    Assert.False(new IntelFortranIfxInfo().Initialize(parent, "2023.0.0"));
                }
            }
            finally
            {
                TestHost.DeleteKey(IfxKey);
            }
        }

        /// <summary>
        /// From the data: registry names put major and minor in the digits before the dot (191.166
        /// gives 19.1.166, 90 gives 9.0). FmSortKey ends in 32 or 64 for the target. 111.067 is
        /// invalid as 64-bit, and a leading underscore is invalid. Paths are read from their last
        /// folders: 9.1.028 gives 9.1, while 10.1.021 keeps its build. An 11.1 path without its
        /// build folder is invalid.
        /// </summary>
        [Theory]
        [InlineData("191.166", true, true, "19.1.166", "19.1.166.32")]
        [InlineData("191.166", false, true, "19.1.166", "19.1.166.64")]
        [InlineData("111.067", false, false, null, null)]
        [InlineData("_191.166", true, false, null, null)]
        [InlineData("90", true, true, "9.0", "9.0.0.32")]
        [InlineData(@"C:\Program Files (x86)\Intel\Compiler\Fortran\9.1.028", true, true, "9.1", "9.1.0.32")]
        [InlineData(@"C:\Program Files (x86)\Intel\Compiler\Fortran\10.1.021", true, true, "10.1.021", "10.1.21.32")]
        [InlineData(@"C:\Program Files (x86)\Intel\Compiler\11.1\067", true, true, "11.1.067", "11.1.67.32")]
        [InlineData(@"C:\Program Files (x86)\Intel\Compiler\11.1", true, false, null, null)]
        public void IntelVersionReadsRegistryNamesAndFolderPaths(string source, bool is32, bool valid, string name, string sortKey)
        {
            // A source with a backslash is read as a folder path, anything else as a registry key
            // name.
            IntelVersion iv = source.Contains(@"\") ? IntelVersion.FromPath(source) : IntelVersion.FromReg(source, is32);

            Assert.Equal(valid, iv.IsValid);
            if (valid)
            {
                Assert.Equal(name, iv.Name);
                Assert.Equal(Version.Parse(sortKey), iv.FmSortKey);
            }
        }

        /// <summary>
        /// The 32-bit filter keeps ia32, and with the 19 layout it keeps intel64_ia32 instead. The
        /// 64-bit filter keeps Intel64 (case aside) and a file outside a target folder such as
        /// ifortvars.bat. Order is kept, and null input gives an empty result.
        /// </summary>
        [Theory]
        [InlineData(false, false, @"C:\I\bin\ia32\ifort.exe|C:\I\bin\intel64\ifort.exe|C:\I\bin\ia32_intel64\ifort.exe", @"C:\I\bin\ia32\ifort.exe")]
        [InlineData(false, true, "/I/bin/intel64/ifort.exe|/I/bin/intel64_ia32/ifort.exe", "/I/bin/intel64_ia32/ifort.exe")]
        [InlineData(true, false, @"C:\I\bin\ia32\ifort.exe|C:\I\bin\intel64_ia32\ifort.exe|C:\I\bin\Intel64\ifort.exe|C:\I\bin\ifortvars.bat", @"C:\I\bin\Intel64\ifort.exe|C:\I\bin\ifortvars.bat")]
        [InlineData(true, false, null, "")]
        public void BitnessFiltersKeepThePathsOfTheirTargetInOrder(bool to64, bool use19Layout, string paths, string kept)
        {
            // "|" separates the paths in the data. Null stays null so that input is tested too.
            string[] input = paths == null ? null : paths.Split('|');
            BaseInfo info = new BaseInfo();

            string[] result = to64 ? info.RemoveNon64BitSegments(input) : info.RemoveNon32BitSegments(input, use19Layout);

            Assert.Equal(kept, string.Join("|", result));
        }

        [Theory]
        [InlineData(typeof(IntelFortranClassic120), "12.0.4", false)]
        [InlineData(typeof(IntelFortranClassic121), "12.1.5", true)]
        public void V5SupportStartsAt121(Type type, string version, bool supported)
        {
            // Created through Activator so one theory covers both classes. VersionNumber is set by
            // hand because nothing is read from the registry.
            IntelFortranClassicBase item = (IntelFortranClassicBase)Activator.CreateInstance(type);
            item.VersionNumber = Version.Parse(version);

            // 12.0.4 on the 12.0 class is not supported, while 12.1.5 on the 12.1 class is.
            Assert.Equal(supported, item.IsSupportedByV5);
        }

        [Theory]
        [InlineData("ifort", "191.166", false, "ifort_19.1_x64")]
        [InlineData("ifort", "191.166", true, "ifort_19.1_x86")]
        [InlineData("ifort", "181.100", false, null)]
        [InlineData("ifx", "2024.0.0", false, "ifx_2024_x64")]
        public void FamilyOIDIsTheCatalogEntryHoldingTheVersionAndTarget(string kind, string key, bool is32, string familyOID)
        {
            // A minimal catalog with one ifort 19.1 entry per target and one ifx 2024 entry. An
            // 18.1 ifort falls in no range and gets a null FamilyOID.
            string catalog = Path.Combine(TestHost.NewFolder(), "Released_Software.xml");
            File.WriteAllText(catalog, "<released_software><matlab_versions/><fcompilers>"
                + Entry("intel_classic", "ifort_19.1_x64", "19.1.*", "x64")
                + Entry("intel_classic", "ifort_19.1_x86", "19.1.*", "x86")
                + Entry("intel_ifx", "ifx_2024_x64", "2024.*", "x64")
                + "</fcompilers></released_software>");
            string actual;
            // Replaces whatever catalog IntelReleases had loaded, which is why finally reloads the
            // shipped one.
            IntelReleases.Initialize(catalog);
            try
            {
                if (kind == "ifort")
                {
                    IntelVersion iv = IntelVersion.FromReg(key, is32);
                    IntelFortranClassicBase item = new IntelFortranClassic191();
                    // No key is seeded: SetFromRegistry only takes the version and target from iv.
                    item.SetFromRegistry(iv, ClassicKey + @"\" + key);
                    item.VersionNumber = iv.VersionNumber;
                    actual = item.FamilyOID;
                }
                else
                {
                    // The ifx case needs a seeded key, because Initialize reads its values from a
                    // subkey of the parent key.
                    SeedIfx(key, TestHost.NewFolder());
                    IntelFortranIfxInfo item = new IntelFortranIfxInfo();
                    using (RegistryKey parent = Registry.LocalMachine.OpenSubKey(IfxKey))
                    {
                        item.Initialize(parent, key);
                    }
                    actual = item.FamilyOID;
                }
            }
            finally
            {
                TestHost.DeleteKey(IfxKey);
                // Reloads the catalog found next to the test binaries, if it exists, so later
                // tests don't see the three-entry catalog.
                string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CompilerDetectorForm.CatalogFileName);
                if (File.Exists(shipped))
                {
                    IntelReleases.Initialize(shipped);
                }
            }

            Assert.Equal(familyOID, actual);
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("17.0.6.0", true)]
        public void ClangCountsOnlyWithAReadableFileVersion(string fileVersion, bool valid)
        {
            string file = Path.Combine(TestHost.NewFolder(), "clang.exe");
            // With null the file is empty and has no readable version. Otherwise a compiled
            // program carries the given file version.
            if (fileVersion == null)
            {
                TestHost.Touch(file);
            }
            else
            {
                WriteExe(file, fileVersion);
            }
            ClangInfo info = new ClangInfo(file);

            info.Detect();

            Assert.Equal(valid, info.IsValid);
        }

        private static string Entry(string type, string oid, string range, string target)
        {
            // type gives the compiler kind and OID is the value FamilyOID returns. range and
            // target are matched against the install, and each entry carries one clang C compiler.
            return string.Format("<fcompiler type='{0}' OID='{1}' range='{2}' target='{3}'>"
                + "<ccompilers><ccompiler type='clang' name='clang'/></ccompilers></fcompiler>", type, oid, range, target);
        }

        /// <summary>
        /// An ifort 19.1 (191.166) under the folder: its registry key with the EM64T_NATIVE
        /// display string, ifort.exe in bin\intel64 and ifortvars.bat in bin.
        /// </summary>
        internal static void SeedClassic191(string folder)
        {
            // ProductDir points at the windows folder inside the package folder, and bin lies
            // under it.
            string p191 = Path.Combine(folder, "compilers_and_libraries_2020.0.166", "windows");
            TestHost.SetValue(ClassicKey + @"\191.166", "Major Version", "19");
            TestHost.SetValue(ClassicKey + @"\191.166", "Minor Version", "1");
            TestHost.SetValue(ClassicKey + @"\191.166", "ProductDir", p191);
            TestHost.SetValue(ClassicKey + @"\191.166\EM64T_NATIVE", "DisplayString", "Intel(R) Visual Fortran Compiler 19.1.0.166 [Intel(R) 64]");
            TestHost.Touch(p191, "bin", "intel64", "ifort.exe");
            TestHost.Touch(p191, "bin", "ifortvars.bat");
        }

        internal static void SeedIfx(string version, string productDir)
        {
            // Major and Minor come from the parsed version as integers, e.g. 2024.0.0 gives 2024
            // and 0. Revision is 29 for every seeded install.
            Version v = Version.Parse(version);
            TestHost.SetValue(IfxKey + @"\" + version, "Major Version", v.Major);
            TestHost.SetValue(IfxKey + @"\" + version, "Minor Version", v.Minor);
            TestHost.SetValue(IfxKey + @"\" + version, "Revision", 29);
            TestHost.SetValue(IfxKey + @"\" + version, "ProductDir", productDir);
            TestHost.SetValue(IfxKey + @"\" + version + @"\EM64T_NATIVE", "DisplayString", "Intel(R) Fortran Compiler " + version + " [Intel(R) 64]");
        }

        /// <summary>
        /// A tiny program whose file version FileVersionInfo reads, as it reads a real ifx.exe.
        /// </summary>
        internal static void WriteExe(string file, string fileVersion)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // GenerateExecutable with an OutputAssembly writes the program straight to the given
            // path.
            CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = file };
            // AssemblyFileVersion fills the file version resource that FileVersionInfo reads.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "[assembly: System.Reflection.AssemblyFileVersion(\"" + fileVersion + "\")] class P { static void Main() { } }");
            // A compile error fails the test here, instead of showing up later as a missing
            // version.
            Assert.Empty(results.Errors);
        }
    }
}
