/*
 * Keeps a DataTable of Visual Studio installations paired with a Fortran compiler, with one row
 * for each compiler and Visual Studio pair. CompatibleVisualStudiosColumnNames supplies the column
 * names. CompatibleVisualStudiosDataTable creates the table and adds, finds and deletes rows keyed
 * by compiler, then OID. CompatibleVisualStudioDataRow reads and writes one row's cells, with
 * fallbacks from CompatibleVisualStudioValueDefaults. The detected-row AddRow copies identity,
 * version, target and support fields from a DetectedVisualStudioDataRow, and the caller supplies
 * the Emtdc folder, integration snippet and batch-file details.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace UtilityCommon
{
	/// <summary>
	/// TABLE_COLUMNS uses the string values, not the field names, as column names, and every row
	/// property reads by them; CELL_Compiler is stored as CompilerOID and CELL_CompilerVersion as
	/// CompilerVersionNumber.
	/// </summary>
	public static class CompatibleVisualStudiosColumnNames
	{
		public static readonly string CELL_Compiler = "CompilerOID";
		public static readonly string CELL_OID = "OID";

		public static readonly string CELL_CompilerVersion = "CompilerVersionNumber";
		public static readonly string CELL_CompilerTarget = "CompilerTarget";
		public static readonly string CELL_InstallDir = "InstallDir";
		public static readonly string CELL_SelectionName = "SelectionName";
		public static readonly string CELL_EmtdcFolderName = "EmtdcFolderName";
		public static readonly string CELL_IntegrationSnippet = "IntegrationSnippet";

		public static readonly string CELL_AbsBatchFile = "AbsBatchFile";
		public static readonly string CELL_BatchFileArgs = "BatchFileArgs";

		public static readonly string CELL_Supported = "Supported";
	} // end class

	public class CompatibleVisualStudiosDataTable : BaseDataTable
	{
		public static readonly string TABLE_NAME = "Compatible_VisualStudios";

		/// <summary>
		/// Compiler and OID are the only columns with true as the third argument and are the pair
		/// used as keys. Supported is the one bool column, and CompilerVersion is kept as a string
		/// that the row's Version property converts.
		/// </summary>
		public static readonly DBColumnInfo[] TABLE_COLUMNS = new DBColumnInfo[]
		{
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_Compiler, TYPE_String, true, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_OID, TYPE_String, true, false, false, MappingType.Attribute, null),

			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_CompilerVersion, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_CompilerTarget, TYPE_String, false, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_InstallDir, TYPE_String, false, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_SelectionName, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_EmtdcFolderName, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_IntegrationSnippet, TYPE_String, false, true, false, MappingType.Attribute, null),

			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_AbsBatchFile, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_BatchFileArgs, TYPE_String, false, true, false, MappingType.Attribute, null),

			new DBColumnInfo(CompatibleVisualStudiosColumnNames.CELL_Supported, TYPE_bool, false, true, false, MappingType.Attribute, null),
		};

		public static CompatibleVisualStudiosDataTable Create()
		{
			return Create(CompatibleVisualStudiosDataTable.TABLE_NAME, CompatibleVisualStudiosDataTable.TABLE_COLUMNS);
		}

		/// <summary>
		/// An empty name, an empty column list or a creation failure is shown through ShowError,
		/// and the method then returns null.
		/// </summary>
		public static CompatibleVisualStudiosDataTable Create(string TableName, DBColumnInfo[] TableColumns)
		{
			try
			{
				if (string.IsNullOrEmpty(TableName)) { throw new Exception("No table name specified. "); }
				if (DBColumnInfo.IsNullOrEmpty(TableColumns)) { throw new Exception("No columns defined. "); }
				// The object initializer attaches the DataTable before CreateColumns runs, because
				// the parameterless constructor leaves it unset.
				CompatibleVisualStudiosDataTable newTable = new CompatibleVisualStudiosDataTable()
				{
					dataTable = BaseDataTable.CreateTable(TableName)
				};
				newTable.CreateColumns(TableColumns);
				return newTable;
			}
			catch (Exception ex)
			{
				BaseDataTable.ShowError("Unable to create " + TableName + ". " + ex.Message);
			}
			return null;
		} // end method Create

		public CompatibleVisualStudiosDataTable() : base(null)
		{
		}

		/// <summary>
		/// Wraps an existing DataTable without adding columns; only the Compiler property tolerates
		/// a missing column, and the others read their columns by name.
		/// </summary>
		public CompatibleVisualStudiosDataTable(DataTable _table) : base(_table)
		{
			this.dataTable = _table;
		}

		/// <summary>
		/// Returns a wrapper on a fresh row from _NewRow, or null; fill it and pass it to AddRow.
		/// </summary>
		public CompatibleVisualStudioDataRow NewRow()
		{
			DataRow newRow = _NewRow();
			if (newRow != null)
			{
				return new CompatibleVisualStudioDataRow(newRow);
			}
			return null;
		} // end method NewRow

		/// <summary>
		/// Builds a stored row from a detected Visual Studio plus values from the caller. Only
		/// other and Compiler are checked, so EmtdcFolder, IntegrationSnippet and AbsBatchFile may
		/// arrive null or empty. OID, version, target, install dir, selection name and Supported
		/// come from the detected row.
		/// </summary>
		public void AddRow(DetectedVisualStudioDataRow other,
							string Compiler,
							string EmtdcFolder,
							string IntegrationSnippet,
							string AbsBatchFile,
							string BatchFileArgs)
		{
			try
			{
				if (null == other) { throw new Exception("No detected Visual Studio information provided. "); }
				if (string.IsNullOrEmpty(Compiler)) { throw new Exception("No Fortran compiler associated with specified Visual Studio. "); }

				DataRow newRow = _NewRow();
				if (null == newRow) { return; }
				// A null BatchFileArgs becomes the empty default before it is written; the other
				// caller strings are written exactly as given.
				if (null == BatchFileArgs) { BatchFileArgs = CompatibleVisualStudioValueDefaults.BatchFileArgs; }
				CompatibleVisualStudioDataRow newVSRow = new CompatibleVisualStudioDataRow(newRow)
				{
					Compiler = Compiler,
					OID = other.OID,

					CompilerVersion = other.CompilerVersion,
					CompilerTarget = other.CompilerTarget,
					InstallDir = other.InstallDir,
					SelectionName = other.SelectionName,
					EmtdcFolderName = EmtdcFolder,
					IntegrationSnippet = IntegrationSnippet,

					AbsBatchFile = AbsBatchFile,
					BatchFileArgs = BatchFileArgs,

					Supported = other.Supported,
				};
				// Compiler first, then OID, matching the other AddRow overload and the order
				// FindRow callers should use.
				object[] keys = new object[] { newVSRow.Compiler, newVSRow.OID };
				AddRow(newVSRow.row, keys);
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Unable to add compatible Visual Studio row. ");
				if (other != null)
				{
					// Only reached with other non-null, so the compiler name and target come
					// before the exception message.
					sb.AppendFormat("{0} ({1}). ", other.CompilerName, other.CompilerTarget.ToEnumName());
				}
				sb.AppendFormat("{0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end AddRow

		/// <summary>
		/// Checks that a prepared row carries both key values before storing it. If the table lacks
		/// the compiler column, Compiler returns the empty default and this overload reports
		/// "Compiler not specified."
		/// </summary>
		public void AddRow(CompatibleVisualStudioDataRow Row)
		{
			try
			{
				if (null == Row || null == Row.row) { throw new Exception("Row = null. "); }
				if (string.IsNullOrEmpty(Row.Compiler)) { throw new Exception("Compiler not specified. "); }
				if (string.IsNullOrEmpty(Row.OID)) { throw new Exception("OID not specified. "); }
				// Keyed by compiler then OID, as the table's two-column primary key.
				object[] keys = new object[] { Row.Compiler, Row.OID };
				AddRow(Row.row, keys);
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Unable to add compatible Visual Studio row. ");
				if (Row != null)
				{
					// Here the failed row is named by SelectionName and target rather than by OID.
					sb.AppendFormat("{0} ({1}). ", Row.SelectionName, Row.CompilerTarget.ToEnumName());
				}
				sb.AppendFormat("{0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end method AddRow

		/// <summary>
		/// A null Row does nothing; errors from the base DeleteRow are shown with the row's OID.
		/// </summary>
		public void DeleteRow(CompatibleVisualStudioDataRow Row)
		{
			try
			{
				if (Row != null)
				{
					DeleteRow(Row.row);
				}
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Unable to delete compatible Visual Studio row ");
				if (Row != null)
				{
					sb.AppendFormat("for (OID='{0}')", Row.OID);
				}
				sb.AppendFormat(". {0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end method DeleteRow

		/// <summary>
		/// Wraps the DataRow matched by Keys, given as compiler then OID, or returns null when
		/// there is no match.
		/// </summary>
		public CompatibleVisualStudioDataRow FindRow(object[] Keys)
		{
			DataRow foundRow = _FindRow(Keys);
			if (foundRow != null)
			{
				return new CompatibleVisualStudioDataRow(foundRow);
			}
			return null;
		} // end Find
	} // end class

	public class CompatibleVisualStudioDataRow : BaseDataRow
	{
		public CompatibleVisualStudioDataRow(DataRow _row) : base(_row)
		{
		}

		public string OID
		{
			get { return (DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_OID, CompatibleVisualStudioValueDefaults.OID)); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_OID, value); }
		}

		/// <summary>
		/// Checks for the compiler column first: without it, the getter gives the empty default and
		/// the setter writes nothing.
		/// </summary>
		public string Compiler
		{
			get
			{
				if (row.Table.Columns.Contains(CompatibleVisualStudiosColumnNames.CELL_Compiler))
				{
					return (DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_Compiler, CompatibleVisualStudioValueDefaults.Compiler));
				}
				return CompatibleVisualStudioValueDefaults.Compiler;
			}
			set
			{
				if (row.Table.Columns.Contains(CompatibleVisualStudiosColumnNames.CELL_Compiler))
				{
					DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_Compiler, value);
				}
			}
		}

		/// <summary>
		/// Kept in a string column; DBValue converts to and from Version, with null as the default.
		/// </summary>
		public Version CompilerVersion
		{
			get { return (DBValue.ToVersion(row, CompatibleVisualStudiosColumnNames.CELL_CompilerVersion, CompatibleVisualStudioValueDefaults.CompilerVersion)); }
			set { DBValue.SetVersion(row, CompatibleVisualStudiosColumnNames.CELL_CompilerVersion, value); }
		}

		/// <summary>
		/// Saved as the enum name text; reading passes the stored text, or an empty string, to
		/// ToEnum together with the x64 default.
		/// </summary>
		public eTarget CompilerTarget
		{
			get { return (DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_CompilerTarget, "").ToEnum(CompatibleVisualStudioValueDefaults.CompilerTarget)); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_CompilerTarget, value.ToEnumName()); }
		}

		public string InstallDir
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_InstallDir, CompatibleVisualStudioValueDefaults.InstallDir); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_InstallDir, value); }
		}

		public string SelectionName
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_SelectionName, CompatibleVisualStudioValueDefaults.SelectionName); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_SelectionName, value); }
		}

		public string EmtdcFolderName
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_EmtdcFolderName, CompatibleVisualStudioValueDefaults.EmtdcFolderName); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_EmtdcFolderName, value); }
		}

		public string IntegrationSnippet
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_IntegrationSnippet, CompatibleVisualStudioValueDefaults.IntegrationSnippet); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_IntegrationSnippet, value); }
		}

		public string AbsBatchFile
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_AbsBatchFile, CompatibleVisualStudioValueDefaults.AbsBatchFile); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_AbsBatchFile, value); }
		}

		public string BatchFileArgs
		{
			get { return DBValue.ToString(row, CompatibleVisualStudiosColumnNames.CELL_BatchFileArgs, CompatibleVisualStudioValueDefaults.BatchFileArgs); }
			set { DBValue.SetString(row, CompatibleVisualStudiosColumnNames.CELL_BatchFileArgs, value); }
		}

		/// <summary>
		/// Kept in the table's one bool column, with true as the default.
		/// </summary>
		public bool Supported
		{
			get { return DBValue.ToBool(row, CompatibleVisualStudiosColumnNames.CELL_Supported, CompatibleVisualStudioValueDefaults.Supported); }
			set { DBValue.SetBool(row, CompatibleVisualStudiosColumnNames.CELL_Supported, value); }
		}
	} // end class CompatibleVisualStudioDataRow

	/// <summary>
	/// Defaults handed to the DBValue getters: empty strings, a null Version, x64 for the target
	/// and true for Supported.
	/// </summary>
	public static class CompatibleVisualStudioValueDefaults
	{
		public static readonly string OID = "";
		public static readonly string Compiler = "";
		public static readonly Version CompilerVersion = null;
		public static readonly eTarget CompilerTarget = eTarget.x64;
		public static readonly string InstallDir = "";
		public static readonly string SelectionName = "";
		public static readonly string EmtdcFolderName = "";
		public static readonly string IntegrationSnippet = "";

		public static readonly string AbsBatchFile = "";
		public static readonly string BatchFileArgs = "";

		public static readonly bool Supported = true;
	} // end class
} // end namespace
