/*
 * Runs end-to-end detection against seeded installs of ifort, ifx with Clang, GFortran, Visual
 * Studio 2019 and MATLAB. It then checks the product list and the compatibility data set the
 * report writes. Further tests check that the compatibility tables report a repeated key and keep
 * the first row, and add one row per compiler for a shared OID. Each test that seeds registry keys
 * or a local-app-data folder removes or restores them in finally, so later tests see a clean
 * state.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class CompatibilityTests
    {
        /// <summary>
        /// An ifort 19.1 x64, an ifx 2024 with clang 17 beside it, GFortran 8.1 x64, VS 2019
        /// Professional and MATLAB R2018a x64.
        /// </summary>
        private static void SeedAll(string localAppData)
        {
            IntelTests.SeedClassic191(TestHost.NewFolder());
            // Mirrors the oneAPI folder layout, with the version folder above "windows".
            string ifx = Path.Combine(TestHost.NewFolder(), "oneAPI", "compiler", "2024.0.0", "windows");
            IntelTests.SeedIfx("2024.0.0", ifx);
            IntelTests.WriteExe(Path.Combine(ifx, "bin", "ifx.exe"), "2024.0.0.0");
            IntelTests.WriteExe(Path.Combine(ifx, "bin", "clang.exe"), "17.0.6.0");
            GFortranMatlabTests.SeedGFortran("8.1", "Gf81vars.bat");
            VisualStudioTests.SeedVs2019(localAppData);
            GFortranMatlabTests.SeedMatlab("9.4");
        }

        [Fact]
        public void SeededRunWritesTheProductListAndTheCompatibilityTables()
        {
            // UseLocalAppData returns the previous setting so the finally block can put it back.
            string old = VisualStudioTests.UseLocalAppData(TestHost.NewFolder());
            try
            {
                // The Visual Studio seed goes under the folder that XDG_DATA_HOME names at this
                // point.
                SeedAll(Environment.GetEnvironmentVariable("XDG_DATA_HOME"));
                // Detection runs again so the freshly seeded registry entries are seen by the
                // report.
                InstalledPrograms.DetectPrograms();
                TestHost.RunReport();
                string[] products = ProductNames();
                // A second run must leave the product names unchanged, with no name added twice.
                TestHost.RunReport();

                Assert.Equal(products, ProductNames());
                Assert.Contains(products, p => p.Contains("19.1"));
                Assert.Contains(products, p => p.Contains("ifx") || p.Contains("2024"));
                Assert.Contains(products, p => p.Contains("GFortran 8.1"));
                Assert.Contains("MATLAB R2018a (64-bit)", products);
                Assert.Contains(products, p => p.Contains("2019"));

                DataSet set = new DataSet();
                set.ReadXml(Path.Combine(ProductsList.FolderName, CompatibilityInfo.FILENAME));
                DetectedCompilersDataTable compilers = new DetectedCompilersDataTable(set.Tables[DetectedCompilersDataTable.TABLE_NAME]);
                // The distinct compiler types are GFortran and the two Intel kinds; the Clang
                // found beside ifx appears among the Visual Studio rows instead.
                Assert.Equal(new[] { "GFortran", "intel_classic", "intel_ifx" }, compilers.dataTable.Rows.Cast<DataRow>()
                    .Select(row => new DetectedCompilerDataRow(row).CompilerType).Distinct().OrderBy(t => t));
                Assert.Single(set.Tables[DetectedMatlabsDataTable.TABLE_NAME].Rows);
                Assert.Contains(set.Tables[DetectedVisualStudiosDataTable.TABLE_NAME].Rows.Cast<DataRow>(),
                    row => new DetectedVisualStudioDataRow(row).IsClang);

                // The ifort 19.1 row is found through its selection name and picked by family OID.
                DetectedCompilerDataRow ifort = compilers.GetCompilerSelectionNames()
                    .Select(compilers.FindRowBySelectionName).Single(row => row.FamilyOID == "ifort_18_x64");
                // ifort 19.1 x64 pairs only with VS 2019 x64, using the if18 folder, and only with
                // MATLAB R2018a x64.
                CompatibleVisualStudioDataRow vs = Assert.Single(ifort.GetCompatibleVisualStudiosDataRows());
                Assert.Equal("VS2019x64", vs.OID);
                Assert.Equal("if18", vs.EmtdcFolderName);
                Assert.Equal("R2018a_x64", Assert.Single(ifort.GetCompatibleMatlabsDataRows()).OID);
            }
            finally
            {
                VisualStudioTests.UseLocalAppData(old);
                VisualStudioTests.DeleteVs2019();
                // Removes every registry tree the seeds wrote, even when an assertion failed.
                foreach (string key in new[] { @"SOFTWARE\Intel", @"SOFTWARE\PRIVIREN", @"SOFTWARE\MathWorks" })
                {
                    TestHost.DeleteKey(key);
                }
            }
        }

        [Fact]
        public void ProfessionalAndEnterpriseOfOneYearAreBothListed()
        {
            string old = VisualStudioTests.UseLocalAppData(TestHost.NewFolder());
            try
            {
                VisualStudioTests.SeedVs2019(Environment.GetEnvironmentVariable("XDG_DATA_HOME"));
                VisualStudioTests.SeedVs2019(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Enterprise", "0e0e0e0e");
                TestHost.RunReport();

                DataSet set = new DataSet();
                set.ReadXml(Path.Combine(ProductsList.FolderName, CompatibilityInfo.FILENAME));
                // Each edition gives an x64 and an x86 OID, and Enterprise adds "Ent". Ordinal
                // sorting puts "VS2019Ent…" first because 'E' sorts before 'x'.
                Assert.Equal(new[] { "VS2019Entx64", "VS2019Entx86", "VS2019x64", "VS2019x86" },
                    set.Tables[DetectedVisualStudiosDataTable.TABLE_NAME].Rows.Cast<DataRow>()
                        .Select(row => new DetectedVisualStudioDataRow(row).OID).OrderBy(oid => oid, StringComparer.Ordinal));
            }
            finally
            {
                VisualStudioTests.UseLocalAppData(old);
                VisualStudioTests.DeleteVs2019();
                // The Enterprise instance was seeded under its own key suffix, so its keys are
                // removed separately.
                TestHost.DeleteKey(VisualStudioTests.VsKey + "0e0e0e0e");
                TestHost.DeleteKey(VisualStudioTests.UninstallKey + "0e0e0e0e");
            }
        }

        /// <summary>
        /// Returns the name attribute of every Param in ProductList.xml, in document order.
        /// </summary>
        private static string[] ProductNames()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(ProductsList.FolderName, "ProductList.xml"));
            return doc.SelectNodes("//Param/@name").Cast<XmlNode>().Select(a => a.Value).ToArray();
        }

        [Fact]
        public void ADuplicateKeyIsReportedAndNotAdded()
        {
            CompatibleVisualStudiosDataTable table = CompatibleVisualStudiosDataTable.Create();
            DetectedVisualStudioDataRow vs = DetectedVisualStudiosDataTable.Create().NewRow();
            vs.OID = "VS2019x64";
            string error = null;
            // Keeps the last message raised while the handler is attached.
            BaseDataTable.MsgEventHandler handler = (sender, args) => error = args.msg;
            BaseDataTable.MsgEvent += handler;
            try
            {
                table.AddRow(vs, "ifort", "if18", "", "", "");
                // The same Visual Studio row with another compiler is a different key and raises
                // no message.
                table.AddRow(vs, "ifx", "if18", "", "", "");
                Assert.Null(error);
                // Repeating the VS OID and compiler pair raises an "already contains" message, and
                // the row is not added.
                table.AddRow(vs, "ifort", "if18", "", "", "");
            }
            finally
            {
                // MsgEvent is static, so the handler is detached before other tests run.
                BaseDataTable.MsgEvent -= handler;
            }
            Assert.Equal(2, table.nRows);
            Assert.Contains("already contains", error);
        }

        [Fact]
        public void PreparedRowsOfOneOidAreAddedForEachCompiler()
        {
            CompatibleVisualStudiosDataTable visualStudios = CompatibleVisualStudiosDataTable.Create();
            CompatibleMatlabsDataTable matlabs = CompatibleMatlabsDataTable.Create();
            // Rows prepared with NewRow share one OID but differ by compiler, so each table must
            // accept both rows.
            foreach (string compiler in new[] { "ifort", "ifx" })
            {
                CompatibleVisualStudioDataRow vs = visualStudios.NewRow();
                vs.Compiler = compiler;
                vs.OID = "VS2019x64";
                vs.CompilerTarget = eTarget.x64;
                vs.InstallDir = "C:\\VS";
                visualStudios.AddRow(vs);
                CompatibleMatlabDataRow matlab = matlabs.NewRow();
                matlab.CompilerOID = compiler;
                matlab.OID = "R2018a_x64";
                matlab.InstallDir = "C:\\MATLAB";
                matlabs.AddRow(matlab);
            }
            Assert.Equal(2, visualStudios.nRows);
            Assert.Equal(2, matlabs.nRows);
        }
    }
}
