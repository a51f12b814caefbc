/*
 * Builds and fills the detected-compilers DataTable. Create defines its columns from
 * TABLE_COLUMNS. The AddRow overloads copy GFortran, Intel Classic and Intel Ifx information
 * objects into new rows through DetectedCompilerDataRow, then hand each DataRow to the base AddRow
 * keyed by its OID. Each info overload silently skips compilers that are not installed or not
 * flagged for v5. Failures in Create, AddRow and DeleteRow are caught and passed to ShowError
 * instead of being thrown, so callers see null or an unchanged table rather than an exception.
 * Lookups go either by key through the base _FindRow or by selection name with a case-insensitive
 * linear scan.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace UtilityCommon
{
    public class DetectedCompilersDataTable : BaseDataTable
    {
        /// <summary>
        /// Name used by the parameterless Create; other names go through Create(string,
        /// DBColumnInfo[]).
        /// </summary>
        public static readonly string TABLE_NAME = "Detected_Compilers";
        /// <summary>
        /// Every column, including version, target and the MustCopyDlls flag, is declared
        /// TYPE_String, so the typed properties of DetectedCompilerDataRow convert values on each
        /// access. Entries must use the same DetectedCompilersColumnNames constants that the row
        /// wrapper reads, or its properties will name columns the table lacks.
        /// </summary>
        private static DBColumnInfo[] TABLE_COLUMNS = new DBColumnInfo[] {
                                new DBColumnInfo( DetectedCompilersColumnNames.CELL_FAMILYOID, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_OID, BaseDataTable.TYPE_String, true, false, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_CompilerType, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_CompilerVersion, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_CompilerTarget, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_SelectionName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_EmtdcFolderName, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_InstallDir, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_FolderVersion, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_FortranCompilerName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_CCompilerName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_LinkerName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null )
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_AbsBatchFile, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_BatchFileArgs, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_MustCopyDlls, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                                , new DBColumnInfo( DetectedCompilersColumnNames.CELL_CopyDllsSnippet, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)

        };


        /// <summary>
        /// Builds the standard table, or returns null after ShowError if construction fails.
        /// </summary>
        public static DetectedCompilersDataTable Create()
        {
            return Create( TABLE_NAME, TABLE_COLUMNS );
        }

        /// <summary>
        /// Rejects a missing name or column list by throwing. The single catch below then turns any
        /// failure, whether from validation, CreateTable or CreateColumns, into a ShowError message
        /// and a null result. dataTable is assigned before CreateColumns runs because the columns
        /// are added through the new instance.
        /// </summary>
        public static DetectedCompilersDataTable Create( string TableName, DBColumnInfo[] TableColumns )
        {
            try
            {
                if (String.IsNullOrEmpty( TableName ))
                {
                    throw new Exception( "No table name specified. " );
                }
                if (DBColumnInfo.IsNullOrEmpty( TableColumns ))
                {
                    throw new Exception( "No columns defined. " );
                }

                DetectedCompilersDataTable newInstance = new DetectedCompilersDataTable();
                newInstance.dataTable = CreateTable( TableName );
                newInstance.CreateColumns( TableColumns );

                return newInstance;
            }
            catch (Exception e)
            {
                ShowError( "Unable to create " + TABLE_NAME + ". " + e.Message );
            }
            return null;
        }

        /// <summary>
        /// Leaves the instance with no table until Create assigns dataTable. Methods such as
        /// FindRowBySelectionName iterate dataTable.Rows, so they rely on it being set.
        /// </summary>
        public DetectedCompilersDataTable()  : base(null)
        {
        }

        /// <summary>
        /// Wraps an existing table as-is, without adding columns. dataTable is set here as well as
        /// being passed to the base.
        /// </summary>
        public DetectedCompilersDataTable( DataTable _table ) : base( _table)
        {
            dataTable = _table;
        }

        /// <summary>
        /// Returns a wrapper over a new DataRow from _NewRow, or null if none was produced. Fill
        /// its properties, then pass it to AddRow(DetectedCompilerDataRow), which registers it
        /// under its OID.
        /// </summary>
        public DetectedCompilerDataRow NewRow()
        {
            DataRow _row = _NewRow();
            if (_row != null)
            {
                return new DetectedCompilerDataRow( _row );
            }
            return null;
        }

        /// <summary>
        /// Copies a GFortran description into a new row. A null info is thrown into the catch and
        /// reported. An info that is not installed or lacks v5 support returns quietly, with no row
        /// and no message.
        /// </summary>
        public void AddRow( GFortranBase info )
        {
            StringBuilder message = new StringBuilder();
            message.Append( "Unable to add detected GFORTRAN compiler row. " );

            try
            {
                if (info == null)
                {
                    throw new Exception( "No compiler information provided. " );
                }

                // Check if installed and if supports v5
                if (info.IsInstalled == false || info.bSupportsV5 == false)
                {
                    return;
                }

                // A null DataRow from _NewRow also ends the call without a message, unlike a null
                // info.
                DataRow _row = _NewRow();
                if (_row == null)
                {
                    return;
                }

                DetectedCompilerDataRow row = new DetectedCompilerDataRow(_row);
                row.FamilyOID = info.FamilyOID;
                row.OID = info.OID;

                // These apply across all or subsets of compilers
                row.CompilerType = DetectedCompilerContants.COMPILER_TYPE_GFORTRAN;
                // VersionNumber feeds the Version-typed property, which the table stores as text.
                row.CompilerVersion = info.VersionNumber;
                // The target comes from the GF_Version object, whereas the Intel overloads take it
                // from a flag or a fixed value.
                row.CompilerTarget = info.GF_Version.GetTarget();

                row.SelectionName = info.SelectionName;
                row.EmtdcFolderName = info.EmtdcFolderName;
                row.InstallDir = info.InstallDir;
                // GFortran rows never carry a folder version; only the Intel Classic overload
                // fills it, and only when IsOneAPI is true.
                row.FolderVersion = String.Empty;
                row.FortranCompilerName = info.FortranCompilerName;
                row.CCompilerName = info.CCompilerName;
                row.LinkerName = info.LinkerName;
                row.AbsBatchFile = info.AbsBatchFile;
                row.BatchFileArgs = info.GetBatchFileArgs();
                // Only this overload takes MustCopyDlls and CopyDllsSnippet from info; both Intel
                // overloads store false and an empty snippet.
                row.MustCopyDlls = info.MustCopyDlls;
                row.CopyDllsSnippet = info.CopyDllsSnippet;

                // The OID doubles as the key under which the base table registers the row.
                AddRow( row.row, row.OID );
            }
            catch(Exception e)
            {
                // info is checked again because this same catch also handles the exception thrown
                // for a null info.
                if (info != null)
                {
                    message.AppendFormat( "{0}, (OID='{1}'). ", info.FullDisplayName, info.OID );
                }
                message.AppendFormat( "{0}", e.Message );
                ShowError( message.ToString());
            }
        }

        public void AddRow( IntelFortranClassicBase info )
        {
            StringBuilder message = new StringBuilder();
            message.Append( "Unable to add detected Intel FORTRAN Classic compiler row. " );

            try
            {
                if (info == null)
                {
                    throw new Exception( "No compiler information provided. " );
                }

                // Check if installed and if supports v5
                if (info.IsInstalled == false || info.IsSupportedByV5 == false)
                {
                    return;
                }

                DataRow _row = _NewRow();
                if (_row == null)
                {
                    return;
                }

                DetectedCompilerDataRow row = new DetectedCompilerDataRow(_row);
                row.FamilyOID = info.FamilyOID;
                row.OID = info.OID;

                // These apply across all or subsets of compilers
                row.CompilerType = DetectedCompilerContants.COMPILER_TYPE_INTEL_CLASSIC;
                row.CompilerVersion = info.VersionNumber;
                // A single boolean picks the target: true gives x86 and false gives x64.
                row.CompilerTarget = info.bIs32Bit == true ? eTarget.x86 : eTarget.x64;

                // When Is192 is set, the version is appended to the selection name; for example,
                // name S with version 1.2.3 gives "S, v1.2.3". FindRowBySelectionName returns only
                // the first case-insensitive match, so the distinct name keeps such a row
                // reachable there.
                if (info.Is192 == true)
                {
                    row.SelectionName = String.Format( "{0}, v{1}", info.SelectionName, info.VersionNumber );
                }
                else
                {
                    row.SelectionName = info.SelectionName;
                }
                // Intel rows have no Emtdc folder, and their install directory comes from
                // InstallFolder rather than InstallDir.
                row.EmtdcFolderName = "";
                row.InstallDir = info.InstallFolder;

                // FolderVersion is filled from VersionPath only for IsOneAPI installs; all other
                // Intel Classic rows store an empty string.
                if (info.IsOneAPI == true)
                {
                    row.FolderVersion = info.VersionPath;
                }
                else
                {
                    row.FolderVersion = String.Empty;
                }

                row.FortranCompilerName = info.FortranCompilerName;
                row.CCompilerName = info.CCompilerName;
                row.LinkerName = info.LinkerName;
                row.AbsBatchFile = info.AbsBatchFile;     // Intel batch file
                row.BatchFileArgs = info.GetBatchFileArgs();
                // DLL copying is never requested for Intel Classic rows, and the snippet is left
                // empty.
                row.MustCopyDlls = false;
                row.CopyDllsSnippet = "";

                AddRow( row.row, row.OID );
            }
            catch (Exception e)
            {
                if (info != null)
                {
                    message.AppendFormat( "{0}, (OID='{1}'). ", info.OfficialDisplayString, info.OID );
                }
                message.AppendFormat( "{0}", e.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Same flow as the Intel Classic overload, except that the target is fixed, the version
        /// comes from vVersion3, and the selection name is used unchanged.
        /// </summary>
        public void AddRow( IntelFortranIfxInfo info )
        {
            StringBuilder message = new StringBuilder();
            message.Append( "Unable to add detected Intel FORTRAN Ifx compiler row. " );

            try
            {
                if (info == null)
                {
                    throw new Exception( "No compiler information provided. " );
                }

                // Check if installed and if supports v5
                if (info.IsInstalled == false || info.bSupportsV5 == false)
                {
                    return;
                }

                DataRow _row = _NewRow();
                if (_row == null)
                {
                    return;
                }

                DetectedCompilerDataRow row = new DetectedCompilerDataRow(_row);
                row.FamilyOID = info.FamilyOID;
                row.OID = info.OID;

                // These apply across all or subsets of compilers
                row.CompilerType = DetectedCompilerContants.COMPILER_TYPE_INTEL_IFX;
                row.CompilerVersion = info.vVersion3;
                // Ifx rows are always x64; no field of info is consulted for the target.
                row.CompilerTarget = eTarget.x64;

                row.SelectionName = info.SelectionName;
                row.EmtdcFolderName = "";
                row.InstallDir = info.InstallFolder;
                row.FolderVersion = String.Empty;
                row.FortranCompilerName = info.FortranCompilerName;
                row.CCompilerName = info.CCompilerName;
                row.LinkerName = info.LinkerName;
                row.AbsBatchFile = info.AbsBatchFile;     // Intel batch file
                row.BatchFileArgs = info.GetBatchFileArgs();
                row.MustCopyDlls = false;
                row.CopyDllsSnippet = "";

                AddRow( row.row, row.OID );
            }
            catch (Exception e)
            {
                if (info != null)
                {
                    message.AppendFormat( "{0}, (OID='{1}'). ", info.OfficialDisplayString, info.OID );
                }
                message.AppendFormat( "{0}", e.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Adds a row the caller built through NewRow or an existing wrapper. A null wrapper, or a
        /// wrapper without a DataRow, is reported through ShowError rather than thrown.
        /// </summary>
        public void AddRow( DetectedCompilerDataRow Row )
        {
            try
            {
                if (Row == null || Row.row == null)
                {
                    throw new Exception( "Row = null. " );
                }

                AddRow( Row.row, Row.OID );
            }
            catch (Exception exc)
            {
                StringBuilder message = new StringBuilder();
                message.Append( "Unable to add detected FORTRAN compiler row. " );
                if (Row != null)
                {
                    message.AppendFormat( "{0}, (OID='{1}'). ", Row.SelectionName, Row.OID );
                }
                message.AppendFormat( "{0}", exc.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// A null wrapper is ignored. Exceptions from the base DeleteRow are reported through
        /// ShowError, with the OID included when the wrapper exists.
        /// </summary>
        public void DeleteRow( DetectedCompilerDataRow Row )
        {
            try
            {
                if (Row != null)
                {
                    DeleteRow( Row.row );
                }
            }
            catch (Exception exc)
            {
                StringBuilder message = new StringBuilder();
                message.AppendFormat( "Unable to delete compatible Matlab row ");
                if (Row != null)
                {
                    message.AppendFormat( "for (OID='{0}')", Row.OID );
                }
                message.AppendFormat( ". {0}", exc.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Looks a row up through the base _FindRow and wraps it, or returns null when nothing
        /// matches. Rows added by the AddRow overloads are registered under their OID.
        /// </summary>
        public DetectedCompilerDataRow FindRow(string Key)
        {
            DataRow _row = _FindRow( Key );
            if (_row != null)
            {
                return new DetectedCompilerDataRow( _row );
            }
            return null;
        }

        /// <summary>
        /// Scans rows in table order, comparing SelectionName while ignoring case, and returns the
        /// first match or null. For example, Key "gfortran x64" matches a stored "GFortran x64".
        /// When names are duplicated, only the earliest row is reachable through this method.
        /// </summary>
        public DetectedCompilerDataRow FindRowBySelectionName( string Key )
        {
            foreach (DataRow row in dataTable.Rows)
            {
                // A short-lived wrapper per row lets the scan reuse the SelectionName property and
                // its empty-string fallback.
                DetectedCompilerDataRow compilerRow = new DetectedCompilerDataRow( row );
                if (String.Compare( compilerRow.SelectionName, Key, true ) == 0) 
                { 
                    return compilerRow; 
                }
            }            
            return null;
        }

        /// <summary>
        /// Returns one entry per row in table order, keeping duplicates and empty names; an empty
        /// table gives an empty list.
        /// </summary>
        public List<string> GetCompilerSelectionNames()
        {
            List<string> names = new List<string>(30);
            foreach (DataRow row in dataTable.Rows)
            {
                DetectedCompilerDataRow compilerRow = new DetectedCompilerDataRow( row );
                names.Add( compilerRow.SelectionName);
            }
            return names;
        }


    }
}
