/*
 * Tests the detection helpers: uninstall entries, the Detect overloads, and the PowerShell and
 * Python versions. It also covers path-segment filtering, removing registration symbols from text,
 * and file search. Registry values are seeded under fixed keys and deleted in finally, so a failed
 * assertion leaves nothing behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class DetectorBaseTests
    {
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SomeTool";
        private const string PowerShellEngine = @"SOFTWARE\Microsoft\PowerShell\3\PowerShellEngine";

        [Fact]
        public void SeededUninstallEntryIsFound()
        {
            // The seeded display name is found by a lower-case part of it and not by other text.
            TestHost.SetValue(Uninstall, "DisplayName", "Some Tool 2.0");
            try
            {
                InstalledPrograms.DetectPrograms();
                Assert.True(InstalledPrograms.IsInstalled("some tool"));
                Assert.False(InstalledPrograms.IsInstalled("other tool"));
            }
            finally
            {
                TestHost.DeleteKey(Uninstall);
            }
        }

        /// <summary>
        /// The six-flag Detect overloads scan only what they are asked for, a folder search before
        /// any folder scan finds nothing, and AutoDetectAll still runs the full scan after them.
        /// </summary>
        [Fact]
        public void DetectScansWhatItIsAskedForAndAutoDetectAllTheRest()
        {
            const string Updates = @"SOFTWARE\Microsoft\Updates\Some Product";
            try
            {
                // A full detection runs first, then entries are seeded that it has not seen.
                InstalledPrograms.DetectPrograms();
                TestHost.SetValue(Uninstall, "DisplayName", "Some Tool 2.0");
                TestHost.SetValue(Updates + @"\KB5034441", "ThisVersionInstalled", "Y");

                // With every flag false nothing is rescanned, so the new uninstall entry stays
                // unfound and a folder search has nothing to look in.
                InstalledPrograms.Detect(false, false, false, false, false, false);
                InstalledPrograms.Detect("", false, false, false, false, false, false);
                Assert.False(InstalledPrograms.IsInstalled("some tool"));
                Assert.False(InstalledPrograms.IsInFolder("some tool"));

                // AutoDetectAll still runs the full scan and picks up the seeded update key.
                TestHost.WithStubs(InstalledPrograms.AutoDetectAll);
                Assert.True(InstalledPrograms.IsUpdateInstalled("KB5034441"));
            }
            finally
            {
                TestHost.DeleteKey(Uninstall);
                TestHost.DeleteKey(Updates);
            }
        }

        [Fact]
        public void PowerShellVersionComesFromTheSeededRegistry()
        {
            TestHost.SetValue(PowerShellEngine, "PowerShellVersion", "5.1.19041.1");
            try
            {
                // The version line follows the heading; once the key is deleted the report shows
                // "<not detected>".
                Assert.Equal("5.1.19041.1", PowerShellLine(TestHost.RunReport()));
                TestHost.DeleteKey(PowerShellEngine);
                Assert.Equal("<not detected>", PowerShellLine(TestHost.RunReport()));
            }
            finally
            {
                TestHost.DeleteKey(PowerShellEngine);
            }
        }

        private static string PowerShellLine(string[] lines)
        {
            // The value is the line after the heading, with its padding trimmed.
            return lines[Array.IndexOf(lines, PowerShellInfo.HEADING_TITLE) + 1].Trim();
        }

        [Fact]
        public void PythonVersionComesFromPy()
        {
            TestHost.WithStubs(() =>
            {
                string[] lines = TestHost.RunReport();
                // The version read through py must have three numeric parts.
                Assert.Matches(@"^3\.\d+\.\d+$", lines[Array.IndexOf(lines, "Python") + 1].Trim());
                Assert.True(InstalledPrograms.IsPythonVersionInstalledOrBetter(new Version(3, 0)));
                Assert.False(InstalledPrograms.IsPythonVersionInstalledOrBetter(new Version(99, 0)));
            });
        }

        [Fact]
        public void PythonVersionWrittenAfterPyHasExitedIsRead()
        {
            string folder = TestHost.NewFolder();
            string py = Path.Combine(folder, "py");
            // A launcher that returns at once and leaves its child to write the version.
            File.WriteAllText(py, "#!/bin/sh\n(sleep 0.5; echo 3.12.1) &\n");
            // The script must be executable before the stub host can start it.
            Process.Start("chmod", "+x " + py).WaitForExit();
            PyManager manager = new PyManager();

            TestHost.WithStubs(manager.Detect, folder);

            Assert.True(manager.IsInstalledOrBetter(new Version(3, 12, 1)));
        }

        [Theory]
        [InlineData(@"C:\a\Compiler\bin;C:\b\bin;C:\a\other", @"C:\a", "compiler", new[] { @"C:\a\Compiler\bin" })]
        [InlineData(@"C:\a\Compiler\bin;C:\b\bin;C:\a\other", @"c:\A", null, new[] { @"C:\a\Compiler\bin", @"C:\a\other" })]
        [InlineData(null, @"C:\a", null, new string[0])]
        public void FilterSegmentsKeepsTheSegmentsHoldingBothKeys(string list, string key1, string key2, string[] expected)
        {
            Assert.Equal(expected, new BaseInfo().FilterSegments(list, key1, key2));
        }

        [Theory]
        [InlineData("Intel(R) Fortran Compiler(TM) 19.1", "Intel Fortran Compiler 19.1")]
        [InlineData("Intel\u00AE oneAPI\u2122", "Intel oneAPI")]
        public void RegistrationSymbolsAreRemoved(string text, string expected)
        {
            Assert.Equal(expected, BaseInfo.RemoveRegistrationSymbols(text));
        }

        [Fact]
        public void FastSearchFindsFilesInSubfoldersAndNothingInAMissingFolder()
        {
            string folder = TestHost.NewFolder();
            string file = TestHost.Touch(folder, "bin", "intel64", "ifort.exe");
            // The file is found two folders down and returned by full path, while a missing folder
            // gives an empty result instead of an error.
            Assert.Equal(new[] { file }, FastSearch.Find(folder, "ifort.exe"));
            Assert.Empty(FastSearch.Find(Path.Combine(folder, "missing"), "ifort.exe"));
        }
    }
}
