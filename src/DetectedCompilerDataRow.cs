/*
 * Wraps one ADO.NET DataRow of the detected-compilers table as typed properties. Each property
 * reads or writes a single column through DBValue, using a column name from
 * DetectedCompilersColumnNames. String properties pass "" as the read fallback, CompilerVersion
 * passes null, MustCopyDlls passes false, and CompilerTarget round-trips an eTarget through its
 * name string. IsGFortran, IsIntel and SupportsIntegration are derived from CompilerType and
 * CompilerVersion rather than from columns of their own. The two Get...DataRows methods follow
 * named relations from this row to its child rows and wrap each child in its own row type, so they
 * only yield data when the row's table has those relations.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace UtilityCommon
{
    public class DetectedCompilerDataRow : BaseDataRow
    {
        /// <summary>
        /// The wrapped DataRow is kept in the inherited row field, and every property below reads
        /// and writes that row directly rather than caching values.
        /// </summary>
        public DetectedCompilerDataRow( DataRow _row )
            : base( _row )
        {
        }

        public string FamilyOID
        {
            get 
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_FAMILYOID, "" ); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_FAMILYOID, value); 
            }
        }

        public string OID
        {
            get 
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_OID, "" );
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_OID, value);
            }
        }
        
        public string CompilerType
        {
            get 
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_CompilerType, "" ); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_CompilerType, value ); 
            }
        }

        /// <summary>
        /// Read with a null fallback, so callers such as SupportsIntegration must allow for a
        /// missing version. The table declares this column as a string, so DBValue converts between
        /// text and Version in both directions.
        /// </summary>
        public Version CompilerVersion
        {
            get
            {
                return DBValue.ToVersion( row, DetectedCompilersColumnNames.CELL_CompilerVersion, null );
            }
            set
            {
                DBValue.SetVersion( row, DetectedCompilersColumnNames.CELL_CompilerVersion, value );
            }
        }
        
        /// <summary>
        /// Stored as the enum's name string via ToEnumName and parsed back with ToEnum, with
        /// eTarget.x86 handed to ToEnum as the fallback value.
        /// </summary>
        public eTarget CompilerTarget
        {
            get 
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_CompilerTarget, "" ).ToEnum( eTarget.x86 );
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_CompilerTarget, value.ToEnumName() ); 
            }
        }

        public string SelectionName
        {
            get 
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_SelectionName, "");
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_SelectionName, value); 
            }
        }

        public string EmtdcFolderName
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_EmtdcFolderName, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_EmtdcFolderName, value); 
            }
        }

        public string InstallDir
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_InstallDir, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_InstallDir, value); 
            }
        }

        public string FolderVersion
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_FolderVersion, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_FolderVersion, value); 
            }
        }

        public string FortranCompilerName
        {
            get
            {
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_FortranCompilerName, "" );
            }
            set
            {
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_FortranCompilerName, value );
            }
        }

        public string CCompilerName
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_CCompilerName, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_CCompilerName, value); 
            }
        }

        public string LinkerName
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_LinkerName, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_LinkerName, value); 
            }
        }

        public string AbsBatchFile
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_AbsBatchFile, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_AbsBatchFile, value); 
            }
        }

        public string BatchFileArgs
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_BatchFileArgs, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_BatchFileArgs, value); 
            }
        }

        /// <summary>
        /// The table declares this column as a string, so SetBoolean and ToBoolean handle the text
        /// conversion; false is the read fallback.
        /// </summary>
        public bool MustCopyDlls
        {
            get 
            { 
                return DBValue.ToBoolean( row, DetectedCompilersColumnNames.CELL_MustCopyDlls, false ); 
            }
            set 
            { 
                DBValue.SetBoolean( row, DetectedCompilersColumnNames.CELL_MustCopyDlls, value); 
            }
        }
                
        public string CopyDllsSnippet
        {
            get 
            { 
                return DBValue.ToString( row, DetectedCompilersColumnNames.CELL_CopyDllsSnippet, ""); 
            }
            set 
            { 
                DBValue.SetString( row, DetectedCompilersColumnNames.CELL_CopyDllsSnippet, value); 
            }
        }



        /// <summary>
        /// Case-insensitive match of CompilerType against the GFORTRAN constant, which is the value
        /// AddRow(GFortranBase) writes. A stored type that differs only in letter case still
        /// counts.
        /// </summary>
        public bool IsGFortran
        {
            get
            {
                return String.Compare( CompilerType, DetectedCompilerContants.COMPILER_TYPE_GFORTRAN, true ) == 0;
            }
        }

        /// <summary>
        /// True when CompilerType matches any of three Intel constants, ignoring case. The generic
        /// Intel constant is accepted alongside the Classic and Ifx constants that the two Intel
        /// AddRow overloads write.
        /// </summary>
        public bool IsIntel
        {
            get
            {
                if (String.Compare( CompilerType, DetectedCompilerContants.COMPILER_TYPE_INTEL, true ) == 0)
                {
                    return true;
                }
                if (String.Compare( CompilerType, DetectedCompilerContants.COMPILER_TYPE_INTEL_CLASSIC, true ) == 0)
                {
                    return true;
                }
                if (String.Compare( CompilerType, DetectedCompilerContants.COMPILER_TYPE_INTEL_IFX, true ) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Inclusive lower bound of the version range that SupportsIntegration accepts.
        /// </summary>
        private static readonly Version INTEL_SUPPORTS_INTEGRATION_MIN_VERSION = new Version( 12, 0 );
        /// <summary>
        /// Exclusive upper bound. Version compares component by component and counts an unset build
        /// as below zero, so 19.0.5 is inside the range while 19.1 and 19.1.0 are not.
        /// </summary>
        private static readonly Version INTEL_SUPPORTS_INTEGRATION_MAX_VERSION = new Version( 19, 1 );

        /// <summary>
        /// Requires an Intel type and a non-null version in the range 12.0 up to but not including
        /// 19.1. The null test comes before the comparisons, so the &amp;&amp; chain never calls
        /// CompareTo without a version. For example, Intel 12.0 gives true, while Intel 11.1 and
        /// GFortran at any version give false.
        /// </summary>
        public bool SupportsIntegration
        {
            get
            {
                // Intel compiler Visual Studio Integration
                if (IsIntel==true 
                    && CompilerVersion != null
                    && CompilerVersion.CompareTo( INTEL_SUPPORTS_INTEGRATION_MIN_VERSION )>=0
                    && CompilerVersion.CompareTo( INTEL_SUPPORTS_INTEGRATION_MAX_VERSION ) < 0
                    )
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list rather than null when there is no wrapped row or no child rows, so
        /// callers can iterate the result directly. The 30 is only an initial capacity, not a
        /// limit.
        /// </summary>
        public List<CompatibleMatlabDataRow> GetCompatibleMatlabsDataRows()
        {
            var compatibles = new List<CompatibleMatlabDataRow>(30);
            if (row != null)
            {
                // Follows the child relation named by Relations.COMPILER_MATLAB; the row's table
                // must have a relation by that name, otherwise the ADO.NET call fails.
                DataRow[] childRows = row.GetChildRows( Relations.COMPILER_MATLAB );
                if (childRows != null && childRows.Length >0)
                {
                    foreach (DataRow childRow in childRows)
                    {
                        // Null entries are skipped, so each wrapper added to the result holds a
                        // real row.
                        if (childRow != null)
                        {
                            compatibles.Add( new CompatibleMatlabDataRow( childRow ) );
                        }
                    }
                }
            }
            return compatibles;
        }

        /// <summary>
        /// Same walk as GetCompatibleMatlabsDataRows, over the Visual Studio relation instead. It
        /// also returns an empty list when there is nothing to follow.
        /// </summary>
        public List<CompatibleVisualStudioDataRow> GetCompatibleVisualStudiosDataRows()
        {
            var compatibles = new List<CompatibleVisualStudioDataRow>(30);
            if (row != null)
            {
                DataRow[] childRows = row.GetChildRows( Relations.COMPILER_VISUALSTUDIO );
                if (childRows != null && childRows.Length > 0)
                {
                    foreach (DataRow childRow in childRows)
                    {
                        if (childRow != null)
                        {
                            compatibles.Add( new CompatibleVisualStudioDataRow( childRow ) );
                        }
                    }
                }
            }
            return compatibles;
        }
    }
}
