/*
 * Keeps a DataTable of Matlab installations matched to a compiler, with one row for each compiler
 * and Matlab pair. CompatibleMatlabsDataTable builds the table from TABLE_COLUMNS, turns a
 * detected Matlab row plus a compiler OID into a stored row, and finds or deletes rows.
 * CompatibleMatlabDataRow wraps a single DataRow and reads or writes each cell by column name,
 * with CompatibleMatlabValueDefaults as fallbacks. Rows enter the table only through AddRow, which
 * uses the compiler OID and the OID as keys. Create, AddRow and DeleteRow report failures through
 * BaseDataTable.ShowError rather than throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace UtilityCommon
{
	/// <summary>
	/// Table wrapper whose methods hand out CompatibleMatlabDataRow views instead of raw DataRows.
	/// </summary>
	public class CompatibleMatlabsDataTable : BaseDataTable
	{
		public static readonly string TABLE_NAME = "Compatible_Matlabs";

		/// <summary>
		/// CompilerOID and OID are the only columns with true as the third argument, and they are
		/// the pair that both AddRow overloads pass as keys; every column here is a string.
		/// </summary>
		public static readonly DBColumnInfo[] TABLE_COLUMNS = new DBColumnInfo[]
		{
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_CompilerOID, TYPE_String, true, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_OID, TYPE_String, true, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_SelectionName, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_InstallDir, TYPE_String, false, false, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_LibFolder, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_ExeFolder, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_DllFolder, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_MatlabPath, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_MatlabLibs, TYPE_String, false, true, false, MappingType.Attribute, null),
			new DBColumnInfo(CompatibleMatlabsColumnNames.CELL_SetPathSnippet, TYPE_String, false, true, false, MappingType.Attribute, null)
		};

		public static CompatibleMatlabsDataTable Create()
		{
			return Create(CompatibleMatlabsDataTable.TABLE_NAME, CompatibleMatlabsDataTable.TABLE_COLUMNS);
		}

		/// <summary>
		/// Returns null instead of throwing when the name is empty, the column list is empty or
		/// table creation fails, so callers must check the result.
		/// </summary>
		public static CompatibleMatlabsDataTable Create(string TableName, DBColumnInfo[] TableColumns)
		{
			try
			{
				if (string.IsNullOrEmpty(TableName)) { throw new Exception("No table name specified. "); }
				if (DBColumnInfo.IsNullOrEmpty(TableColumns)) { throw new Exception("No columns defined. "); }
				// The parameterless constructor passes null to the base, so this object
				// initializer is what attaches the new DataTable; CreateColumns must run after
				// that assignment.
				CompatibleMatlabsDataTable newTable = new CompatibleMatlabsDataTable()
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

		/// <summary>
		/// Leaves the table unset; Create assigns dataTable straight after calling it.
		/// </summary>
		public CompatibleMatlabsDataTable() : base(null)
		{
		}

		/// <summary>
		/// Wraps an existing DataTable as it is and creates no columns, so the properties read
		/// whatever columns that table already has.
		/// </summary>
		public CompatibleMatlabsDataTable(DataTable _table) : base(_table)
		{
			this.dataTable = _table;
		}

		/// <summary>
		/// Wraps the row from _NewRow, or returns null when there is none; the caller fills it and
		/// then passes it to AddRow.
		/// </summary>
		public CompatibleMatlabDataRow NewRow()
		{
			DataRow newRow = _NewRow();
			if (newRow != null)
			{
				return new CompatibleMatlabDataRow(newRow);
			}
			return null;
		} // end method NewRow

		/// <summary>
		/// Copies every path field of a detected Matlab, tags it with the compiler OID, derives
		/// SetPathSnippet and stores the row keyed by that compiler and other.OID. A null detected
		/// row or an empty compiler is reported through ShowError, while a null from _NewRow
		/// returns silently with nothing reported.
		/// </summary>
		public void AddRow(DetectedMatlabDataRow other, string Compiler)
		{
			try
			{
				if (null == other) { throw new Exception("No detected Matlab information provided. "); }
				if (string.IsNullOrEmpty(Compiler)) { throw new Exception("No compiler associated with specified Matlab. "); }

				DataRow newRow = _NewRow();
				if (null == newRow) { return; }
				// The initializer must finish before the snippet is built, because
				// GetSetPathSnippet reads ExeFolder and DllFolder back from this same row.
				CompatibleMatlabDataRow newMatlabRow = new CompatibleMatlabDataRow(newRow)
				{
					OID = other.OID,
					CompilerOID = Compiler,

					SelectionName = other.SelectionName,
					InstallDir = other.InstallDir,
					LibFolder = other.LibFolder,
					ExeFolder = other.ExeFolder,
					DllFolder = other.DllFolder,
					MatlabPath = other.MatlabPath,
					MatlabLibs = other.MatlabLibs,
				};
				// generate the set path snipit that needs to be used if using this Matlab
				newMatlabRow.SetPathSnippet = GetSetPathSnippet(newMatlabRow);
				// Compiler OID first, then OID, the same order the other AddRow overload builds
				// and the order Find callers should use.
				object[] keys = new object[] { newMatlabRow.CompilerOID, newMatlabRow.OID };
				AddRow(newMatlabRow.row, keys);
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Unable to add compatible Matlab row");
				if (other != null)
				{
					// Only reached when other is non-null, so its compiler name, target and OID
					// can be named; otherwise the message holds just the exception text.
					sb.AppendFormat(" for {0}, {1}, (OID='{2}')", other.CompilerName, other.CompilerTarget.ToEnumName(), other.OID);
				}
				sb.AppendFormat(". {0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end AddRow

		/// <summary>
		/// Checks that a prepared row carries both key values before storing it. On a table without
		/// the CompilerOID column the CompilerOID getter returns the empty default, so this
		/// overload then always reports "Compiler not specified."
		/// </summary>
		public void AddRow(CompatibleMatlabDataRow Row)
		{
			try
			{
				if (null == Row || null == Row.row) { throw new Exception("Row = null. "); }
				if (string.IsNullOrEmpty(Row.CompilerOID)) { throw new Exception("Compiler not specified. "); }
				if (string.IsNullOrEmpty(Row.OID)) { throw new Exception("OID not specified. "); }
				// Keyed by compiler then OID, as the table's two-column primary key.
				object[] keys = new object[] { Row.CompilerOID, Row.OID };
				AddRow(Row.row, keys);
			}
			catch (Exception ex)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Unable to add compatible Matlab row ");
				if (Row != null)
				{
					sb.AppendFormat("for (OID='{0}')", Row.OID);
				}
				sb.AppendFormat(". {0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end method AddRow

		/// <summary>
		/// A null Row is ignored; errors from the base DeleteRow are shown with the row's OID.
		/// </summary>
		public void DeleteRow(CompatibleMatlabDataRow Row)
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
				sb.AppendFormat("Unable to delete compatible Matlab row ");
				if (Row != null)
				{
					sb.AppendFormat("for (OID='{0}')", Row.OID);
				}
				sb.AppendFormat(". {0}", ex.Message);
				BaseDataTable.ShowError(sb.ToString());
			}
		} // end method DeleteRow

		/// <summary>
		/// Returns a new wrapper around the matched DataRow, or null when nothing matches; Keys
		/// should follow the compiler OID, OID order used by AddRow.
		/// </summary>
		public CompatibleMatlabDataRow Find(object[] Keys)
		{
			DataRow foundRow = _FindRow(Keys);
			if (foundRow != null)
			{
				return new CompatibleMatlabDataRow(foundRow);
			}
			return null;
		} // end Find

		private string GetSetPathSnippet(CompatibleMatlabDataRow row)
		{
			return string.Format("@SET PATH={0};{1};%PATH%", row.ExeFolder, row.DllFolder);
		} // end method GetSetPathSnippet
	} // end class

	/// <summary>
	/// Typed view over one DataRow that holds no values itself, so every getter and setter goes
	/// straight to the underlying cell.
	/// </summary>
	public class CompatibleMatlabDataRow : BaseDataRow
	{
		public CompatibleMatlabDataRow(DataRow _row) : base(_row)
		{
		}

		public string OID
		{
			get { return (DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_OID, CompatibleMatlabValueDefaults.OID)); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_OID, value); }
		}

		/// <summary>
		/// Unlike the other properties, this one checks for its column first: the getter returns
		/// the empty default and the setter writes nothing when the table lacks CompilerOID.
		/// </summary>
		public string CompilerOID
		{
			get
			{
				if (row.Table.Columns.Contains(CompatibleMatlabsColumnNames.CELL_CompilerOID))
				{
					return (DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_CompilerOID, CompatibleMatlabValueDefaults.Compiler));
				}
				return CompatibleMatlabValueDefaults.Compiler;
			}
			set
			{
				if (row.Table.Columns.Contains(CompatibleMatlabsColumnNames.CELL_CompilerOID))
				{
					DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_CompilerOID, value);
				}
			}
		}

		public string SelectionName
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_SelectionName, CompatibleMatlabValueDefaults.SelectionName); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_SelectionName, value); }
		}

		public string InstallDir
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_InstallDir, CompatibleMatlabValueDefaults.InstallDir); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_InstallDir, value); }
		}

		public string LibFolder
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_LibFolder, CompatibleMatlabValueDefaults.LibFolder); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_LibFolder, value); }
		}

		public string MatlabPath
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_MatlabPath, CompatibleMatlabValueDefaults.MatlabPath); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_MatlabPath, value); }
		}

		public string MatlabLibs
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_MatlabLibs, CompatibleMatlabValueDefaults.MatlabLibs); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_MatlabLibs, value); }
		}

		public string ExeFolder
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_ExeFolder, CompatibleMatlabValueDefaults.ExeFolder); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_ExeFolder, value); }
		}

		public string DllFolder
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_DllFolder, CompatibleMatlabValueDefaults.DllFolder); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_DllFolder, value); }
		}

		public string SetPathSnippet
		{
			get { return DBValue.ToString(row, CompatibleMatlabsColumnNames.CELL_SetPathSnippet, CompatibleMatlabValueDefaults.SetPathSnippet); }
			set { DBValue.SetString(row, CompatibleMatlabsColumnNames.CELL_SetPathSnippet, value); }
		}
	} // end class CompatibleMatlabDataRow

	/// <summary>
	/// Fallback values passed to DBValue.ToString by the row getters; every one is an empty string.
	/// </summary>
	public static class CompatibleMatlabValueDefaults
	{
		public static readonly string OID = "";
		public static readonly string Compiler = "";
		public static readonly string SelectionName = "";
		public static readonly string InstallDir = "";
		public static readonly string LibFolder = "";
		public static readonly string ExeFolder = "";
		public static readonly string DllFolder = "";
		public static readonly string MatlabPath = "";
		public static readonly string MatlabLibs = "";
		public static readonly string SetPathSnippet = "";
	} // end class
} // end namespace
