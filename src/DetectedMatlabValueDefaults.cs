/*
 * Fallback values for a detected Matlab record: every text field defaults to an empty string and
 * the compiler target defaults to x64, in the same style as the Visual Studio defaults.
 */
using static UtilityCommon.Extensions;

namespace UtilityCommon
{
  public static class DetectedMatlabValueDefaults
  {
    public static readonly string FamilyOID = "";
    public static readonly string OID = "";
    public static readonly string CompilerName = "";
    public static readonly string CompilerVersion = "";
    public static readonly eTarget CompilerTarget = eTarget.x64;
    public static readonly string SelectionName = "";
    public static readonly string InstallDir = "";
    public static readonly string LibFolder = "";
    public static readonly string ExeFolder = "";
    public static readonly string DllFolder = "";
    public static readonly string MatlabPath = "";
    public static readonly string MatlabLibs = "";
  }
}
