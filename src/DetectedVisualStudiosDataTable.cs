/*
 * Holds the detected Visual Studio and clang compilers in a DataTable, one row per OID. Create
 * builds the table from the column list. The AddRow overloads turn Visual Studio or clang
 * detection info into a DetectedVisualStudioDataRow and hand it to the base AddRow, keyed by OID.
 * Every public operation catches its own exceptions and reports them through ShowError instead of
 * throwing. FindRow and NewRow wrap base rows in the typed row class, or return null.
 */
using System;
using System.Text;
using System.Data;

namespace UtilityCommon
{
  public class DetectedVisualStudiosDataTable : BaseDataTable
  {
    public static readonly string TABLE_NAME = "Detected_VisualStudios";

    /// <summary>
    /// Column list in creation order. OID is the only primary-key column, and every
    /// column maps to an XML attribute.
    /// </summary>
    private static DBColumnInfo[] TABLE_COLUMNS = new DBColumnInfo[]
    {
      new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_FAMILYOID,      TYPE_String,    false,  false,  false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_OID,            TYPE_String,    true,   false,  false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_CompilerName,   TYPE_String,    false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_CompilerFamily, TYPE_String,    false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_CompilerVersion,TYPE_String,    false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_InstallDir,     TYPE_String,    false,  false,  false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_CompilerTarget, TYPE_String,    false,  false,  false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_SelectionName,  TYPE_String,    false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_Score1,         TYPE_Int32,     false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_Score2,         TYPE_Int32,     false,  true,   false,  MappingType.Attribute          )
    , new DBColumnInfo( DetectedVisualStudiosColumnNames.CELL_Supported,      TYPE_bool,      false,  true,   false,  MappingType.Attribute          )
    };

    /// <summary>
    /// Builds the table with its fixed name and column list; returns null if creation failed.
    /// </summary>
    public static new DetectedVisualStudiosDataTable Create()
    {
      return Create(TABLE_NAME, TABLE_COLUMNS);
    }

    /// <summary>
    /// Rejects a missing name or an empty column list by throwing into the local catch, so invalid
    /// input returns null after ShowError rather than escaping to the caller.
    /// </summary>
    public static new DetectedVisualStudiosDataTable Create(string TableName, DBColumnInfo[] TableColumns)
    {
      try
      {
        // ensure we have something
        if (string.IsNullOrEmpty(TableName)) { throw new Exception("No table name specified. "); }
        if (DBColumnInfo.IsNullOrEmpty(TableColumns)) { throw new Exception("No columns defined. "); }

        // ok => create it
        //
        DetectedVisualStudiosDataTable dataTable = new DetectedVisualStudiosDataTable();
        {
          // The underlying table must exist before CreateColumns runs, because the columns are
          // added to it.
          dataTable.dataTable = CreateTable(TableName);
        }
        dataTable.CreateColumns(TableColumns);

        // done
        return dataTable;
      }
      catch (Exception ex)
      {
        // The message always uses TABLE_NAME, even when a different TableName was passed.
        ShowError("Unable to create " + TABLE_NAME + ". " + ex.Message);
      }
      return null;
    }

    /// <summary>
    /// Leaves the underlying table unset; Create fills it in afterwards.
    /// </summary>
    public DetectedVisualStudiosDataTable()
      : base(null)
    {
      ;
    }

    /// <summary>
    /// Wraps an existing DataTable; its columns are assumed to already match TABLE_COLUMNS.
    /// </summary>
    public DetectedVisualStudiosDataTable(DataTable _table)
      : base(_table)
    {
      this.dataTable = _table;
    }

    // ########################################################
    // ####
    // ####   Access
    // ####
    public DataRowCollection Rows
    {
      get
      {
        // Returns null rather than an empty collection when no table is attached, so callers must
        // check for it.
        if (this.dataTable != null)
        {
          return this.dataTable.Rows;
        }
        return null;
      }
    }

    /// <summary>
    /// Returns null when the base class could not create a row, for example when no table is
    /// attached.
    /// </summary>
    public DetectedVisualStudioDataRow NewRow()
    {
      DataRow row = this._NewRow();
      if (row != null)
      {
        return new DetectedVisualStudioDataRow(row);
      }
      return null;
    }

    /// <summary>
    /// Adds one row for an older Visual Studio installation and a given target. Installations that
    /// are not installed or do not support V5 are skipped without any message.
    /// </summary>
    public void AddRow(VisualStudioBase info, eTarget target)
    {
      try
      {
        // A null info is thrown into the catch below, where the null check on info keeps the
        // message from failing.
        if (info == null) { throw new Exception("No Visual Studio information provided. "); }
        if (!info.IsInstalled)
        {
          return;
        }
        if (!info.bSupportsV5)
        {
          // not yet under consideration
          return;
        }

        // get a new row object
        //
        DataRow row = _NewRow();
        // No row could be created, so nothing is added and nothing is reported.
        if (row == null) { return; }

        DetectedVisualStudioDataRow dr = new DetectedVisualStudioDataRow(row);
        // The family and OID depend on the target, so the same installation can produce separate
        // x86 and x64 rows.
        dr.FamilyOID = info.GetFamilyOID(target);
        dr.OID = info.GetOID(target);
        // The name becomes "VS " followed by the year text, which IsVS20xx on the row recognises.
        dr.CompilerName = string.Format("VS {0}", info.VS_Version.Year());
        dr.CompilerFamily = info.VS_Version.Year();
        dr.CompilerVersion = info.vInstalledVersion;
        dr.CompilerTarget = target;
        dr.InstallDir = info.ProductDir;
        dr.SelectionName = info.SelectionName;
        dr.Score1 = info.Score1;
        dr.Score2 = info.Score2;
        // Supported comes from the version enum, not from the install info.
        dr.Supported = info.VS_Version.Supported();

        // add our new row
        AddRow(dr.row, dr.OID);
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Unable to add detected Visual Studio row. ");
        if (info!=null) { sb.AppendFormat("{0}. ", info.VS_Version.DisplayName()); }
        sb.AppendFormat("{0}", ex.Message);

        ShowError(sb.ToString());
      }
    }

    /// <summary>
    /// Same steps as the older-version overload, except that the install directory comes from
    /// InstallFolder instead of ProductDir.
    /// </summary>
    public void AddRow(VisualStudio20xxBase info, eTarget target)
    {
      try
      {
        if (info == null) { throw new Exception("No Visual Studio information provided. "); }
        if (!info.IsInstalled)
        {
          return;
        }
        if (!info.bSupportsV5)
        {
          // not yet under consideration
          return;
        }

        // get a new row object
        //
        DataRow row = _NewRow();
        if (row == null) { return; }

        DetectedVisualStudioDataRow dr = new DetectedVisualStudioDataRow(row);
        dr.FamilyOID = info.GetFamilyOID(target);
        dr.OID = info.GetOID(target);
        dr.CompilerName = string.Format("VS {0}", info.VS_Version.Year());
        dr.CompilerFamily = info.VS_Version.Year();
        dr.CompilerVersion = info.vInstalledVersion;
        dr.CompilerTarget = target;
        dr.InstallDir = info.InstallFolder;
        dr.SelectionName = info.SelectionName;
        dr.Score1 = info.Score1;
        dr.Score2 = info.Score2;
        dr.Supported = info.VS_Version.Supported();

        // add our new row
        AddRow(dr.row, dr.OID);
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Unable to add detected Visual Studio row. ");
        if (info != null) { sb.AppendFormat("{0}. ", info.VS_Version.DisplayName()); }
        sb.AppendFormat("{0}", ex.Message);

        ShowError(sb.ToString());
      }
    }

    /// <summary>
    /// Clang rows are not filtered on install state or V5 support; every field is copied straight
    /// from the info object, including its own target.
    /// </summary>
    public void AddRow(ClangInfo info)
    {
      try
      {
        if (info == null) { throw new Exception("No clang information provided. "); }

        // get a new row object
        //
        DataRow row = _NewRow();
        if (row == null) { return; }

        DetectedVisualStudioDataRow dr = new DetectedVisualStudioDataRow(row);
        dr.FamilyOID = info.FamilyOID;
        dr.OID = info.CompilerOID;
        dr.CompilerName = info.CompilerName;
        dr.CompilerFamily = info.CompilerFamily;
        dr.CompilerVersion = info.CompilerVersion;
        dr.CompilerTarget = info.CompilerTarget;
        dr.InstallDir = info.InstallDir;
        dr.SelectionName = info.SelectionName;
        dr.Score1 = info.Score1;
        dr.Score2 = info.Score2;
        dr.Supported = info.Supported;

        // add our new row
        AddRow(dr.row, dr.OID);
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        if (info == null)
        {
          sb.AppendFormat("Unable to add detected clang row. ");
        }
        else
        {
          // The clang display name goes into the message when info is available.
          sb.AppendFormat("Unable to add detected {0} row. ", info.DisplayName);
        }
        sb.AppendFormat("{0}", ex.Message);

        ShowError(sb.ToString());
      }
    }


    /// <summary>
    /// Adds an already filled typed row, keyed by its OID; a null wrapper or a wrapper with no row
    /// is reported rather than thrown.
    /// </summary>
    public void AddRow(DetectedVisualStudioDataRow Row)
    {
      try
      {
        if (Row == null || Row.row == null)
        {
          throw new Exception("Row = null. ");
        }
        else
        {
          this.AddRow(Row.row, Row.OID);
        }
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Unable to add detected Visual Studio row. ");
        if (Row != null) { sb.AppendFormat("{0} ({1}). ", Row.CompilerName, Row.CompilerTarget.ToEnumName()); }
        sb.AppendFormat("{0}", ex.Message);

        ShowError(sb.ToString());
      }
    }

    /// <summary>
    /// A null row is ignored silently; otherwise the underlying DataRow is removed through the base
    /// class.
    /// </summary>
    public void DeleteRow(DetectedVisualStudioDataRow Row)
    {
      try
      {
        if (Row != null)
        {
          base.DeleteRow(Row.row);
        }
      }
      catch (Exception ex)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Unable to delete compatible Matlab row ");
        if (Row != null) { sb.AppendFormat("for (OID='{0}')", Row.OID); }
        sb.AppendFormat(". {0}", ex.Message);

        ShowError(sb.ToString());
      }
    }

    /// <summary>
    /// Looks up by key through the base class and wraps the hit, or returns null when nothing
    /// matches.
    /// </summary>
    public DetectedVisualStudioDataRow FindRow(string Key)
    {
      DataRow row = this._FindRow(Key);
      if (row != null)
      {
        return new DetectedVisualStudioDataRow(row);
      }
      return null;
    }


  }
}
