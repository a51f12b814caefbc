/*
 * Typed view over one DataRow of the detected Visual Studio and clang table. Each getter reads a
 * column through DBValue, naming the matching entry in DetectedVisualStudioValueDefaults as the
 * fallback. Each setter writes the column back through the matching DBValue setter. The column
 * names come from DetectedVisualStudiosColumnNames, so they must match the columns that
 * DetectedVisualStudiosDataTable creates. The remaining members classify or filter a row from the
 * stored values: family match, version range, clang, Visual Studio name and Express edition.
 */
using System;
using System.Linq;
using System.Data;

namespace UtilityCommon
{
  public class DetectedVisualStudioDataRow : BaseDataRow
  {
    /// <summary>
    /// Wraps the given row without copying it, so property setters change the caller's DataRow
    /// directly.
    /// </summary>
    public DetectedVisualStudioDataRow(DataRow _row)
      : base(_row)
    {
      ;
    }

    public string FamilyOID
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_FAMILYOID, DetectedVisualStudioValueDefaults.FamilyOID);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_FAMILYOID, value);
      }
    }

    public string OID
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_OID, DetectedVisualStudioValueDefaults.OID);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_OID, value);
      }
    }

    public string CompilerName
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerName, DetectedVisualStudioValueDefaults.CompilerName);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerName, value);
      }
    }

    public string CompilerFamily
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerFamily, DetectedVisualStudioValueDefaults.CompilerFamily);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerFamily, value);
      }
    }


    /// <summary>
    /// The version is read with a null-allowing reader whose fallback is null, so callers must
    /// expect a null Version when the cell is empty.
    /// </summary>
    public Version CompilerVersion
    {
      get
      {
        return DBValue.ToVersionAllowNull(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerVersion, DetectedVisualStudioValueDefaults.CompilerVersion);
      }
      set
      {
        DBValue.SetVersion(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerVersion, value);
      }
    }

    public eTarget CompilerTarget
    {
      get
      {
        // The target is stored as its enum name text, so it is read back as a string with an empty
        // fallback and then parsed.
        string value = DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerTarget, "");
        // Text that does not parse to an eTarget falls back to the default, x64.
        return value.ToEnum(DetectedVisualStudioValueDefaults.CompilerTarget);
      }
      set
      {
        // Writes the enum name rather than its number, to match what the getter parses.
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_CompilerTarget, value.ToEnumName());
      }
    }


    public string InstallDir
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_InstallDir, DetectedVisualStudioValueDefaults.InstallDir);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_InstallDir, value);
      }
    }

    public string SelectionName
    {
      get
      {
        return DBValue.ToString(this.row, DetectedVisualStudiosColumnNames.CELL_SelectionName, DetectedVisualStudioValueDefaults.SelectionName);
      }
      set
      {
        DBValue.SetString(this.row, DetectedVisualStudiosColumnNames.CELL_SelectionName, value);
      }
    }

    public int Score1
    {
      get
      {
        return DBValue.ToInt32(this.row, DetectedVisualStudiosColumnNames.CELL_Score1, DetectedVisualStudioValueDefaults.Score1);
      }
      set
      {
        DBValue.SetInt32(this.row, DetectedVisualStudiosColumnNames.CELL_Score1, value);
      }
    }

    public int Score2
    {
      get
      {
        return DBValue.ToInt32(this.row, DetectedVisualStudiosColumnNames.CELL_Score2, DetectedVisualStudioValueDefaults.Score2);
      }
      set
      {
        DBValue.SetInt32(this.row, DetectedVisualStudiosColumnNames.CELL_Score2, value);
      }
    }

    public bool Supported
    {
      get
      {
        return DBValue.ToBool(this.row, DetectedVisualStudiosColumnNames.CELL_Supported, DetectedVisualStudioValueDefaults.Supported);
      }
      set
      {
        DBValue.SetBool(this.row, DetectedVisualStudiosColumnNames.CELL_Supported, value);
      }
    }

    /// <summary>
    /// Case-insensitive comparison of the whole family identifier; a null argument matches only
    /// when the stored family is also null.
    /// </summary>
    public bool IsCompatibleVersion(string FamilyOID)
    {
      return ((string.Compare(FamilyOID, this.FamilyOID, true) == 0));
    }

    /// <summary>
    /// Both bounds are inclusive, and a null bound leaves that side open; for example, version
    /// 16.11 with bounds 16.0 and 17.0 passes, and so does 17.0 itself.
    /// </summary>
    public bool IsCompatibleVersion(Version vMinVer, Version vMaxVer)
    {
      // A row with no stored version passes every range, because neither bound is tested.
      if (CompilerVersion != null)
      {
        if (vMinVer != null && CompilerVersion.CompareTo(vMinVer) < 0)
        {
          return false;
        }
        if (vMaxVer != null && CompilerVersion.CompareTo(vMaxVer) > 0)
        {
          return false;
        }
      }
      return true;
    }

    public bool IsClang
    {
      get
      {
        // Matches "clang" anywhere in the family text, ignoring case, so "Clang-cl" also counts.
        if (!string.IsNullOrEmpty(CompilerFamily))
        {
          if (CompilerFamily.IndexOf("clang", StringComparison.InvariantCultureIgnoreCase) >= 0)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// True when the compiler name contains "vs" or "visual" in any case; rows added from Visual
    /// Studio info get names of the form "VS " plus the year, which match the first test.
    /// </summary>
    public bool IsVS20xx
    {
      get
      {
        string name = this.CompilerName;
        if (!string.IsNullOrEmpty(name))
        {
          if (name.IndexOf("vs", StringComparison.InvariantCultureIgnoreCase) >= 0)
          {
            return true;
          }
          if (name.IndexOf("visual", StringComparison.InvariantCultureIgnoreCase) >= 0)
          {
            return true;
          }
        }
        return false;
      }
    }

    public bool IsExpress
    {
      get
      {
        // Case-sensitive substring test on the OID, so "exp" in lower case does not mark a row as
        // Express.
        if (OID != null && OID.Contains("Exp"))
        {
          return true;
        }
        return false;
      }
    }
  }
}
