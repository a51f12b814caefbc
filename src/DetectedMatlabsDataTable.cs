/*
 * Defines the column names and schema of the detected-Matlab DataTable, along with the operations
 * that fill and search it. Create builds the table from TABLE_COLUMNS. AddRow(MatlabInfo) copies
 * an installed, v5-capable Matlab description into a new row through DetectedMatlabDataRow, and
 * each add goes to the base AddRow keyed by OID. Failures in Create, the AddRow overloads and
 * DeleteRow are caught and reported through ShowError, so callers get null or an unchanged table
 * instead of an exception.
 */
using System;
using System.Data;
using System.Text;

namespace UtilityCommon
{
    /// <summary>
    /// Column identifiers shared by TABLE_COLUMNS and DetectedMatlabDataRow. Changing a name here
    /// changes both the schema and the cells the properties address.
    /// </summary>
    public static class DetectedMatlabsColumnNames
    {
        public static readonly string CELL_FAMILYOID = "FamilyOID";
        public static readonly string CELL_OID = "OID";
        public static readonly string CELL_CompilerName = "CompilerName";
        public static readonly string CELL_CompilerVersion = "CompilerVersion";
        public static readonly string CELL_CompilerTarget = "CompilerTarget";
        public static readonly string CELL_SelectionName = "SelectionName";
        public static readonly string CELL_InstallDir = "InstallDir";
        public static readonly string CELL_LibFolder = "LibFolder";
        public static readonly string CELL_ExeFolder = "ExeFolder";
        public static readonly string CELL_DllFolder = "DllFolder";
        public static readonly string CELL_MatlabPath = "MatlabPath";
        public static readonly string CELL_MatlabLibs = "MatlabLibs";

    }

    public class DetectedMatlabsDataTable : BaseDataTable
    {
        /// <summary>
        /// Name used by the parameterless Create.
        /// </summary>
        public static readonly string TABLE_NAME = "Detected_Matlabs";
        /// <summary>
        /// Unlike the compiler table, the OID entry here is also marked unique. The column is
        /// named CompilerName, but AddRow(MatlabInfo) stores the release name in it.
        /// </summary>
        private static DBColumnInfo[] TABLE_COLUMNS = new DBColumnInfo[]{
                              new DBColumnInfo( DetectedMatlabsColumnNames.CELL_FAMILYOID, BaseDataTable.TYPE_String, false, false, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_OID, BaseDataTable.TYPE_String, true, false, true, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_CompilerName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_CompilerVersion, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_CompilerTarget, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_SelectionName, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_InstallDir, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_LibFolder, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_ExeFolder, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_DllFolder, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_MatlabPath, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                            , new DBColumnInfo( DetectedMatlabsColumnNames.CELL_MatlabLibs, BaseDataTable.TYPE_String, false, true, false, System.Data.MappingType.Attribute, null)
                        
        };


        /// <summary>
        /// Builds the standard table, or returns null after ShowError when construction fails.
        /// </summary>
        public static DetectedMatlabsDataTable Create()
        {
            return Create( TABLE_NAME, TABLE_COLUMNS );
        }

        /// <summary>
        /// Throws on a missing name or column list so that the catch reports it. Any failure leaves
        /// the caller with null rather than a partly built instance.
        /// </summary>
        public static DetectedMatlabsDataTable Create( string TableName, DBColumnInfo[] TableColumns )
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

                DetectedMatlabsDataTable newInstance = new DetectedMatlabsDataTable();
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
        /// Leaves the instance without a table until Create assigns dataTable; Rows returns null in
        /// that state.
        /// </summary>
        public DetectedMatlabsDataTable()
            : base( null )
        {
        }

        /// <summary>
        /// Wraps an existing DataTable as-is, without adding columns.
        /// </summary>
        public DetectedMatlabsDataTable( DataTable _table ) : base( _table)
        {
            dataTable = _table;
        }

        /// <summary>
        /// Exposes the underlying rows, returning null instead of throwing when no table is
        /// attached, so callers must check before iterating.
        /// </summary>
        public DataRowCollection Rows
        {
            get 
            { 
                if (dataTable != null) { return dataTable.Rows; }
                return null;
            }
        }

        /// <summary>
        /// Returns a wrapper over a row from _NewRow, or null. Pass it to
        /// AddRow(DetectedMatlabDataRow) to register it under its OID.
        /// </summary>
        public DetectedMatlabDataRow NewRow()
        {
            DataRow _row = _NewRow();
            if (_row != null)
            {
                return new DetectedMatlabDataRow( _row );
            }
            return null;
        }

        /// <summary>
        /// Copies a Matlab description into a new row. A null info is reported through ShowError. A
        /// Matlab that is not installed or not flagged bSupportsV5 is skipped without any message,
        /// and so is a null row from _NewRow.
        /// </summary>
        public void AddRow( MatlabInfo info )
        {
            StringBuilder message = new StringBuilder();
            message.AppendFormat( "Unable to add Matlab row. " );

            try
            {
                if (info == null)
                {
                    throw new Exception( "No Matlab information provided. " );
                }

                if (info.IsInstalled == false || info.bSupportsV5 == false)
                {
                    return;
                }

                DataRow _row = _NewRow();
                if (_row == null)
                {
                    return;
                }

                DetectedMatlabDataRow row = new DetectedMatlabDataRow( _row );
                row.FamilyOID = info.FamilyOID;
                row.OID = info.OID;
                row.CompilerName = info.ReleaseName;
                row.CompilerVersion = info.VersionName;
                // TargetSize is assigned straight to the eTarget property, which writes its enum
                // name into the string column.
                row.CompilerTarget = info.TargetSize;
                row.SelectionName = info.GetSelectionName();

                row.InstallDir = info.InstallFolder;
                row.LibFolder = info.LibFolder;
                row.ExeFolder = info.ExeFolder;
                row.DllFolder = info.DllFolder;
                row.MatlabPath = info.LibFolder;
                row.MatlabLibs = info.GetLibNames();

                // The OID is the key passed to the base AddRow, and FindRow looks rows up by key
                // through _FindRow.
                AddRow( row.row, row.OID);
            }
            catch (Exception e)
            {
                // info is checked again because the exception for a null info lands in this same
                // catch. The message lists release, version, target and OID to identify the
                // failing install.
                if (info != null)
                {
                    message.AppendFormat( "{0}, {1}, {2}, (OID='{3}'). ", info.ReleaseName, info.VersionName, info.TargetSize, info.OID );            
                }
                message.AppendFormat( "{0}", e.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Adds a caller-built row; a null wrapper or a missing DataRow becomes a ShowError
        /// message, not an exception.
        /// </summary>
        public void AddRow( DetectedMatlabDataRow Row )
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
                message.AppendFormat( "Unable to add detected Matlab row. " );
                if (Row != null)
                {
                    message.AppendFormat( "{0}, {1}, {2}, (OID='{3}'). ", Row.CompilerName, Row.CompilerVersion, Row.CompilerTarget, Row.OID );
                }
                message.AppendFormat( "{0}", exc.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Ignores a null wrapper; errors from the base DeleteRow are reported together with the
        /// row's OID.
        /// </summary>
        public void DeleteRow( DetectedMatlabDataRow Row )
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
                message.AppendFormat( "Unable to delete compatible Matlab row " );
                if (Row != null)
                {
                    message.AppendFormat( "for (OID='{0}')", Row.OID );
                }
                message.AppendFormat( ". {0}", exc.Message );
                ShowError( message.ToString() );
            }
        }

        /// <summary>
        /// Returns a wrapper for the row that _FindRow finds for Key, or null when there is none.
        /// </summary>
        public DetectedMatlabDataRow FindRow(string Key)
        {
            DataRow _row = _FindRow( Key );
            if (_row != null)
            {
                return new DetectedMatlabDataRow( _row );
            }
            return null;
        }

    }
}
