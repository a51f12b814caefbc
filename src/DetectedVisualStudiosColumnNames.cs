/*
 * Column names shared by the detected Visual Studio table's column definitions and the row
 * wrapper's accessors. Renaming one entry changes both sides together. Its stored XML attribute
 * name changes as well, so existing data would no longer match.
 */
namespace UtilityCommon
{
  public static class DetectedVisualStudiosColumnNames
  {
    public static readonly string CELL_FAMILYOID = "FamilyOID";
    public static readonly string CELL_OID = "OID";
    public static readonly string CELL_CompilerName = "CompilerName";
    public static readonly string CELL_CompilerFamily = "CompilerFamily";
    public static readonly string CELL_CompilerVersion = "CompilerVersion";
    public static readonly string CELL_CompilerTarget = "CompilerTarget";
    public static readonly string CELL_SelectionName = "SelectionName";
    public static readonly string CELL_InstallDir = "InstallDir";
    public static readonly string CELL_Score1 = "Score1";
    public static readonly string CELL_Score2 = "Score2";
    public static readonly string CELL_Supported = "Supported";
  }
}
