/*
 * Wraps one DataRow of the detected-Matlab table as typed properties, each reading or writing one
 * column named in DetectedMatlabsColumnNames through DBValue. Read fallbacks come from
 * DetectedMatlabValueDefaults instead of the empty strings the compiler row uses. CompilerVersion
 * is kept as plain text rather than parsed into a Version. CompilerTarget is the only non-string
 * property and is converted between eTarget and its name.
 */
using System.Data;

namespace UtilityCommon
{
    public class DetectedMatlabDataRow : BaseDataRow
    {
        /// <summary>
        /// The inherited row field holds the wrapped DataRow, and every property acts on it
        /// directly.
        /// </summary>
        public DetectedMatlabDataRow( DataRow _row ) : base( _row )
        {}

        public string FamilyOID
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_FAMILYOID, DetectedMatlabValueDefaults.FamilyOID );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_FAMILYOID, value );
            }
        }

        public string OID
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_OID, DetectedMatlabValueDefaults.OID );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_OID, value );
            }
        }

        public string CompilerName
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_CompilerName, DetectedMatlabValueDefaults.CompilerName );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_CompilerName, value );
            }
        }

        /// <summary>
        /// Unlike DetectedCompilerDataRow.CompilerVersion, this stays a string, so no parsing
        /// happens on read or write.
        /// </summary>
        public string CompilerVersion
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_CompilerVersion, DetectedMatlabValueDefaults.CompilerVersion );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_CompilerVersion, value );
            }
        }

        /// <summary>
        /// Reads with "" as DBValue's fallback and lets ToEnum apply
        /// DetectedMatlabValueDefaults.CompilerTarget. Writes store the name from ToEnumName, so
        /// the value parses back on the next read.
        /// </summary>
        public eTarget CompilerTarget
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_CompilerTarget, "" ).ToEnum( DetectedMatlabValueDefaults.CompilerTarget );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_CompilerTarget, value.ToEnumName() );
            }
        }

        /// <summary>
        /// AddRow(MatlabInfo) fills this from info.GetSelectionName(); the getter falls back to
        /// DetectedMatlabValueDefaults.SelectionName.
        /// </summary>
        public string SelectionName
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_SelectionName, DetectedMatlabValueDefaults.SelectionName );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_SelectionName, value );
            }
        }

        public string InstallDir
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_InstallDir, DetectedMatlabValueDefaults.InstallDir );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_InstallDir, value );
            }
        }

        public string LibFolder
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_LibFolder, DetectedMatlabValueDefaults.LibFolder );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_LibFolder, value );
            }
        }

        public string MatlabPath
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_MatlabPath, DetectedMatlabValueDefaults.MatlabPath );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_MatlabPath, value );
            }
        }

        /// <summary>
        /// AddRow(MatlabInfo) fills this from info.GetLibNames(); the wrapper stores whatever text
        /// it is given without splitting it.
        /// </summary>
        public string MatlabLibs
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_MatlabLibs, DetectedMatlabValueDefaults.MatlabLibs );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_MatlabLibs, value );
            }
        }

        public string ExeFolder
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_ExeFolder, DetectedMatlabValueDefaults.ExeFolder );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_ExeFolder, value );
            }
        }

        public string DllFolder
        {
            get
            {
                return DBValue.ToString( row, DetectedMatlabsColumnNames.CELL_DllFolder, DetectedMatlabValueDefaults.DllFolder );
            }
            set
            {
                DBValue.SetString( row, DetectedMatlabsColumnNames.CELL_DllFolder, value );
            }
        }
    }
}
