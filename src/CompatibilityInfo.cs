/*
 * Fills five DataTables in one DataSet from the managers' installed versions, then joins them
 * through the release catalog. Detected compilers, MATLAB installs and Visual Studio editions,
 * plus any clang found inside an installed ifx, are added first. Then each compiler row is looked
 * up by family OID in IntelReleases. Every detected Visual Studio or MATLAB that its catalog entry
 * lists becomes a compatible row keyed by the compiler OID. The catalog must be loaded and the
 * managers must have run their detection first, since Generate only reads their lists.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace UtilityCommon
{
    /// <summary>
    /// Builds the Compatibility_Info tables from what the detectors found: the detected compilers,
    /// MATLAB releases and Visual Studio editions (and clang), and for each compiler the Visual
    /// Studio and MATLAB rows that the release catalog lists for its family. Saved as XML beside
    /// ProductList.xml.
    /// </summary>
    public static class CompatibilityInfo
    {
        public static readonly string FILENAME = "Compatibility_Info.xml";

        public static DataSet Generate()
        {
            DetectedCompilersDataTable compilers = DetectedCompilersDataTable.Create();
            DetectedMatlabsDataTable matlabs = DetectedMatlabsDataTable.Create();
            DetectedVisualStudiosDataTable visualStudios = DetectedVisualStudiosDataTable.Create();
            CompatibleMatlabsDataTable compatibleMatlabs = CompatibleMatlabsDataTable.Create();
            CompatibleVisualStudiosDataTable compatibleVisualStudios = CompatibleVisualStudiosDataTable.Create();

            DataSet set = new DataSet(BaseDataTable.SET_NAME);
            set.Tables.AddRange(new DataTable[] { compilers.dataTable, matlabs.dataTable, visualStudios.dataTable,
                compatibleMatlabs.dataTable, compatibleVisualStudios.dataTable });
            DataColumn compilerOID = compilers.dataTable.Columns[DetectedCompilersColumnNames.CELL_OID];
            // The last argument, false, creates no constraints, so the compiler OID column needs
            // no unique key and a duplicate compiler OID does not throw.
            set.Relations.Add(Relations.COMPILER_MATLAB, compilerOID,
                compatibleMatlabs.dataTable.Columns[CompatibleMatlabsColumnNames.CELL_CompilerOID], false);
            set.Relations.Add(Relations.COMPILER_VISUALSTUDIO, compilerOID,
                compatibleVisualStudios.dataTable.Columns[CompatibleVisualStudiosColumnNames.CELL_Compiler], false);

            // A manager that is null, or has no InstalledVersions list, adds nothing through
            // Values.
            foreach (GFortranBase info in Values(GFortranMgr.Instance?.InstalledVersions)) { compilers.AddRow(info); }
            foreach (IntelFortranClassicBase info in Values(IntelFortranClassicMgr.Instance?.InstalledVersions)) { compilers.AddRow(info); }
            foreach (IntelFortranIfxInfo info in Values(IntelFortranIfxMgr.Instance?.InstalledVersions))
            {
                compilers.AddRow(info);
                // Only an installed ifx is searched for its C compiler. Each copy found is
                // detected, and a valid one is added once per compiler OID, even when several
                // files report the same one.
                if (info.IsInstalled)
                {
                    foreach (string file in FastSearch.Find(info.InstallFolder, info.CCompilerName))
                    {
                        ClangInfo clang = new ClangInfo(file);
                        clang.Detect();
                        if (clang.IsValid && !visualStudios.Contains(clang.CompilerOID)) { visualStudios.AddRow(clang); }
                    }
                }
            }
            foreach (MatlabInfo info in Values(MatlabMgr.Instance?.InstalledVersions)) { matlabs.AddRow(info); }
            foreach (VisualStudioBase info in Values(VisualStudioMasterMgr.Instance?.InstalledVersions1))
            {
                // Editions from InstalledVersions1 always get an x86 row; those from
                // InstalledVersions2 get one only when they support 32-bit.
                visualStudios.AddRow(info, eTarget.x86);
                if (info.Supports64Bit) { visualStudios.AddRow(info, eTarget.x64); }
            }
            foreach (VisualStudio20xxBase info in Values(VisualStudioMasterMgr.Instance?.InstalledVersions2))
            {
                if (info.Supports32Bit) { visualStudios.AddRow(info, eTarget.x86); }
                if (info.Supports64Bit) { visualStudios.AddRow(info, eTarget.x64); }
            }

            foreach (DataRow row in compilers.dataTable.Rows)
            {
                DetectedCompilerDataRow compiler = new DetectedCompilerDataRow(row);
                // A compiler whose family the catalog does not list gets no compatible rows.
                IntelReleaseInfo release = IntelReleases.FindByFamilyOID(compiler.FamilyOID);
                if (release == null)
                {
                    continue;
                }
                foreach (DataRow vsRow in visualStudios.dataTable.Rows)
                {
                    DetectedVisualStudioDataRow vs = new DetectedVisualStudioDataRow(vsRow);
                    foreach (VisualStudioReleaseInfo listed in release.VStudioVersions)
                    {
                        // The break stops at the first catalog entry that matches. Each detected
                        // Visual Studio row then yields at most one compatible row per compiler,
                        // carrying that entry's emtdc folder and batch arguments.
                        if (vs.IsCompatibleVersion(listed.OID))
                        {
                            compatibleVisualStudios.AddRow(vs, compiler.OID, listed.EmtdcFolder,
                                CompatibleVisualStudioValueDefaults.IntegrationSnippet, compiler.AbsBatchFile, listed.BatchFileArgs);
                            break;
                        }
                    }
                }
                foreach (DataRow matlabRow in matlabs.dataTable.Rows)
                {
                    DetectedMatlabDataRow matlab = new DetectedMatlabDataRow(matlabRow);
                    // Case is ignored when comparing OIDs. Each matching MATLAB adds one row for
                    // this compiler.
                    if (release.MatlabVersions.Exists(listed => string.Compare(listed.OID, matlab.FamilyOID, true) == 0))
                    {
                        compatibleMatlabs.AddRow(matlab, compiler.OID);
                    }
                }
            }
            return set;
        }

        private static ICollection Values(SortedList list)
        {
            // An empty array stands in for a missing list, so the loops above need no null test.
            return list == null ? (ICollection)new object[0] : list.Values;
        }

        /// <summary>
        /// Writes the tables, with their keys and relations, to Compatibility_Info.xml in the
        /// products list folder.
        /// </summary>
        public static void Save(DataSet set)
        {
            // CreateDirectory does nothing if the folder already exists, and WriteXml replaces any
            // earlier file of that name.
            Directory.CreateDirectory(ProductsList.FolderName);
            set.WriteXml(Path.Combine(ProductsList.FolderName, FILENAME), XmlWriteMode.WriteSchema);
        }
    }
}
