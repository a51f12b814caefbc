/*
 * Tests the release catalog that drives the Intel, MATLAB and Clang lookups. The shipped catalog
 * is checked as loaded at start. It is written out through each writer and read back, and the
 * result must describe the same releases. The tests also cover writes that save nothing,
 * version-range matching, and readers that drop bad entries. MatlabReleases and IntelReleases keep
 * their lists in static state shared by every test. So a test that loads another file restores the
 * shipped catalog afterwards, and a test that reads the shipped lists reloads them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// The catalog copied beside the test binaries, under the file name the form uses, so it is
        /// the same file the program loads.
        /// </summary>
        static readonly string Shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CompilerDetectorForm.CatalogFileName);

        /// <summary>
        /// The Visual Studio OID the program builds for a detected edition.
        /// </summary>
        static string VsOID(eVSVersion vs, eTarget target)
        {
            // Builds the Visual Studio OID as the edition's prefix followed by the target's enum
            // name, the form the folder and batch-argument lookups take as their second key.
            return vs.ToOIDPrefix() + target.ToEnumName();
        }

        /// <summary>
        /// Puts both static release lists back to the shipped catalog after a test has initialized
        /// them from a temporary file.
        /// </summary>
        static void RestoreShipped()
        {
            MatlabReleases.Initialize(Shipped);
            IntelReleases.Initialize(Shipped);
        }

        [Fact]
        public void ShippedCatalogLoadsAtStartAndAnswersTheLookups()
        {
            // The report run makes the program load the shipped catalog at start, so the static
            // lists checked below come from that load.
            string[] lines = TestHost.RunReport();

            Assert.StartsWith("Development tools installed on", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("Detected Intel Fortran Classic"));
            // No report line may mention "released" in any letter case.
            Assert.DoesNotContain(lines, l => l.IndexOf("released", StringComparison.OrdinalIgnoreCase) >= 0);
            // The known and released MATLAB lists must be two separate list objects.
            Assert.NotSame(MatlabReleases.KnownVersions, MatlabReleases.ReleasedVersions);
            XmlDocument doc = new XmlDocument();
            doc.Load(Shipped);
            // Every fcompiler element anywhere in the shipped file must be loaded, so the shipped
            // catalog holds no entry the reader drops.
            Assert.Equal(doc.SelectNodes("//fcompiler").Count, IntelReleases.ReleasedVersions.Count);

            Assert.Equal("ifort_18_x64", IntelReleases.GetIntelFamilyOID(new Version(19, 1, 0, 166), eTarget.x64));
            Assert.Equal("ifort_18_x86", IntelReleases.GetIntelFamilyOID(new Version(19, 1, 0, 166), eTarget.x86));
            Assert.Equal("ifx_2024_x64", IntelReleases.GetIntelFamilyOID(new Version(2024, 0, 0, 49), eTarget.x64));
            // ifx 2024 has a family only for x64, so an x86 lookup gives null.
            Assert.Null(IntelReleases.GetIntelFamilyOID(new Version(2024, 0, 0, 49), eTarget.x86));
            // Version 10.1.25 falls in no family range, so the lookup gives null.
            Assert.Null(IntelReleases.GetIntelFamilyOID(new Version(10, 1, 25), eTarget.x86));
            Assert.Equal("if15_vs2015", IntelReleases.GetEmtdcFolder("ifort_15_x64", VsOID(eVSVersion.VS2015Community, eTarget.x64)));
            Assert.Equal("intel64 vs2015", IntelReleases.GetBatchFileArgs("ifort_15_x64", VsOID(eVSVersion.VS2015Community, eTarget.x64)));
            // The range is inclusive at both ends and comes back in release order; R2018a to
            // R2020b gives six x64 releases.
            Assert.Equal(new[] { "R2018a", "R2018b", "R2019a", "R2019b", "R2020a", "R2020b" },
                MatlabReleases.GetRangeByName("R2018a", "R2020b", eTarget.x64).Select(m => m.ReleaseName));
            Assert.Equal("clang_19", ClangReleases.GetClangFamilyOID(new Version(19, 1, 7, 0), eTarget.x64));
            // The Clang family exists for x64 only.
            Assert.Null(ClangReleases.GetClangFamilyOID(new Version(19, 1, 7, 0), eTarget.x86));
        }

        /// <summary>
        /// Runs a writer on a thread of its own, so that a message box (a failed write) fails the
        /// test instead of blocking it.
        /// </summary>
        static bool WithoutBox(Func<bool> write)
        {
            // Set by the writer thread; reading it after a successful Join sees the written value.
            bool result = false;
            // A background thread cannot keep the test process alive if a message box leaves it
            // blocked.
            Thread thread = new Thread(() => result = write()) { IsBackground = true };
            thread.Start();
            // A writer that has not returned within 30 seconds is taken to be held by a message
            // box.
            if (!thread.Join(TimeSpan.FromSeconds(30)))
            {
                thread.Abort();
                Assert.Fail("the writer showed a message box");
            }
            return result;
        }

        /// <summary>
        /// Flattens every field the lookups depend on into one line per release, so two catalogs
        /// compare with a single Assert.Equal. A null emtdc folder prints as "(none)" and so
        /// differs from an empty one.
        /// </summary>
        static string Describe(List<IntelReleaseInfo> intel, List<MatlabReleaseInfo> matlab)
        {
            return string.Join("\n", matlab.Select(m => string.Join("|", m.OID, m.ReleaseName, m.VersionName, m.TargetSize)))
                + "\n" + string.Join("\n", intel.Select(i => string.Join("|", i.type, i.OID, i.MinVer, i.MaxVer, i.Target,
                    string.Join(",", i.MatlabVersions.Select(m => m.OID)),
                    string.Join(",", i.VStudioVersions.Select(v => string.Join("/", v.type, v.OID, v.VSVersion, v.MinVer, v.MaxVer, v.EmtdcFolder ?? "(none)", v.BatchFileArgs))))));
        }

        [Fact]
        public void WrittenCatalogReadsBackToTheSameLookups()
        {
            // Reloads the shipped catalog first, so the expected text does not depend on what an
            // earlier test left loaded.
            RestoreShipped();
            string expected = Describe(IntelReleases.ReleasedVersions, MatlabReleases.ReleasedVersions);
            string folder = TestHost.NewFolder();
            string intelFile = Path.Combine(folder, "intel.xml"), matlabFile = Path.Combine(folder, "matlab.xml"), docFile = Path.Combine(folder, "doc.xml");
            List<IntelReleaseInfo> intel = IntelReleases.ReleasedVersions;
            List<MatlabReleaseInfo> matlab = MatlabReleases.ReleasedVersions;
            XmlDocument doc = new XmlDocument();
            // The document starts from the default skeleton, and both writers below add their
            // sections to that same document.
            doc.LoadXml(BaseReleaseInfo.DEFAULT_XML);
            try
            {
                Assert.True(WithoutBox(() => IntelReleases.WriteToFile(intelFile, intel)));
                Assert.True(WithoutBox(() => MatlabReleases.WriteToFile(matlabFile, matlab)));
                Assert.True(WithoutBox(() => MatlabReleases.WriteToDoc(doc, matlab)));
                // A leading null entry must be skipped, and the write must still report success.
                Assert.True(WithoutBox(() => IntelReleases.WriteToDoc(doc, new[] { (IntelReleaseInfo)null }.Concat(intel).ToList())));
                // The document is saved to disk because Initialize takes a file path.
                doc.Save(docFile);

                // Reading the two separate files back must reproduce the same description, and the
                // lookups must still answer from them.
                MatlabReleases.Initialize(matlabFile);
                IntelReleases.Initialize(intelFile);
                Assert.Equal(expected, Describe(IntelReleases.ReleasedVersions, MatlabReleases.ReleasedVersions));
                Assert.Equal("intel64 vs2015", IntelReleases.GetBatchFileArgs("ifort_15_x64", VsOID(eVSVersion.VS2015Community, eTarget.x64)));
                Assert.Equal("clang_17", ClangReleases.GetClangFamilyOID(new Version(17, 0, 6, 0), eTarget.x64));

                // The combined document must also yield the same description, for both readers.
                MatlabReleases.Initialize(docFile);
                IntelReleases.Initialize(docFile);
                Assert.Equal(expected, Describe(IntelReleases.ReleasedVersions, MatlabReleases.ReleasedVersions));
            }
            finally
            {
                // Restores the shipped lists even when an assertion above fails.
                RestoreShipped();
            }
        }

        [Fact]
        public void AWriteThatSavesNothingKeepsTheExistingFile()
        {
            string folder = TestHost.NewFolder();
            string intelFile = Path.Combine(folder, "intel.xml"), matlabFile = Path.Combine(folder, "matlab.xml");
            File.WriteAllText(intelFile, "old");
            File.WriteAllText(matlabFile, "old");

            // A list holding only a null entry saves nothing, so each writer returns false and
            // leaves the existing file's "old" text in place.
            Assert.False(WithoutBox(() => IntelReleases.WriteToFile(intelFile, new List<IntelReleaseInfo> { null })));
            Assert.False(WithoutBox(() => MatlabReleases.WriteToFile(matlabFile, new List<MatlabReleaseInfo> { null })));
            Assert.Equal("old", File.ReadAllText(intelFile));
            Assert.Equal("old", File.ReadAllText(matlabFile));
        }

        [Theory]
        [InlineData("19.1.*", "", "", "19.1.0.166", true)]
        [InlineData("19.1.*", "", "", "19.2.0", false)]
        [InlineData("19.1", "", "", "19.1.0.166", true)]
        [InlineData("19.1.0.166", "", "", "19.1.0.167", false)]
        [InlineData("", "19.2", "2021.*", "2021.1.1", true)]
        [InlineData("", "19.2", "2021.*", "19.1.0.166", false)]
        public void VersionRangeHoldsTheVersion(string range, string min, string max, string version, bool expected)
        {
            // The Intel entry is built with one Visual Studio entry; only its version range
            // matters to AppliesTo here.
            List<VisualStudioReleaseInfo> vs = new List<VisualStudioReleaseInfo> { new VisualStudioReleaseInfo("visual_studio", "VS2022x64", eVSVersion.VS2022, "if18") };
            IntelReleaseInfo info = new IntelReleaseInfo("intel_ifx", "test", range, min, max, eTarget.x64, "", "", eTarget.x64, vs);
            Assert.Equal(expected, info.AppliesTo(Version.Parse(version)));
        }

        [Theory]
        [InlineData("16.0.0.0", "clang_17")]
        [InlineData("17.0.6.0", "clang_17")]
        [InlineData("18.1.8.0", "clang_19")]
        [InlineData("15.0.7.0", null)]
        [InlineData("19.2.0.0", null)]
        public void ClangRangeHoldsTheFileVersion(string version, string expected)
        {
            // Reloads the shipped catalog so the Clang ranges come from it.
            RestoreShipped();
            Assert.Equal(expected, ClangReleases.GetClangFamilyOID(Version.Parse(version), eTarget.x64));
        }

        /// <summary>
        /// One good entry beside one that the reader must drop.
        /// </summary>
        [Theory]
        [InlineData("type='intel_classic' OID='bad' range='19.1.*' target='Any'", "R2018a", "x64", "emtdc='if18'")]
        [InlineData("type='intel_classic' OID='bad' range='19.1.*' target='x64'", "R2018a", "Any", "emtdc='if18'")]
        [InlineData("type='intel_classic' range='19.1.*' target='x64'", "R2018a", "x64", "emtdc='if18'")]
        [InlineData("type='intel_classic' OID='bad' range='19.1.*' target='x64'", "", "x64", "emtdc='if18'")]
        [InlineData("type='intel_classic' OID='bad' range='19.1.*' target='x64'", "R2018a", "x64", "")]
        public void ReaderDropsABadEntry(string fcompiler, string matlabMin, string matlabTarget, string emtdc)
        {
            string file = Path.Combine(TestHost.NewFolder(), "catalog.xml");
            // A complete ifx entry comes first, then the entry under test. Each data row spoils
            // one part of that entry: target Any on the fcompiler, target Any on its matlab
            // element, no OID, an empty MATLAB min_ver, or no emtdc.
            File.WriteAllText(file, "<released_software><fcompilers>"
                + "<fcompiler type='intel_ifx' OID='good' range='2024.*'><ccompilers><ccompiler name='Visual Studio 2022' emtdc='if18'/></ccompilers></fcompiler>"
                + "<fcompiler " + fcompiler + "><matlab min_ver='" + matlabMin + "' max_ver='R2020b' target='" + matlabTarget + "'/>"
                + "<ccompilers><ccompiler name='Visual Studio 2019' " + emtdc + "/></ccompilers></fcompiler>"
                + "</fcompilers></released_software>");
            // Only the good entry survives, and the bad one is dropped without the read failing.
            Assert.Equal(new[] { "good" }, IntelReleases.ReadFile(file).Select(i => i.OID));
        }

        [Fact]
        public void MatlabReaderDropsAReleaseWithoutOIDOrRName()
        {
            string file = Path.Combine(TestHost.NewFolder(), "catalog.xml");
            // Only the first entry is kept. The others lack an OID, write the release with a
            // lower-case r, or give a one-part version.
            File.WriteAllText(file, "<released_software><matlab_versions>"
                + "<matlab OID='R2018a_x64' release='R2018a' version='9.4'/>"
                + "<matlab release='R2018b' version='9.5' target='x64'/>"
                + "<matlab OID='R2019a_x64' release='r2019a' version='9.6' target='x64'/>"
                + "<matlab OID='R2019b_x64' release='R2019b' version='9' target='x64'/>"
                + "</matlab_versions></released_software>");
            try
            {
                MatlabReleases.Initialize(file);
                Assert.Equal(new[] { "R2018a_x64" }, MatlabReleases.ReleasedVersions.Select(m => m.OID));
                // The kept entry has no target attribute yet reads as x64.
                Assert.Equal(eTarget.x64, MatlabReleases.ReleasedVersions[0].TargetSize);
            }
            finally
            {
                RestoreShipped();
            }
        }
    }
}
