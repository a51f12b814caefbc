/*
 * Fallback values that DetectedVisualStudioDataRow passes to its getters. A null CompilerVersion
 * lets rows skip version-range checks. A missing Supported cell reads as true, and both scores
 * read as zero.
 */
using System;

using static UtilityCommon.Extensions;

namespace UtilityCommon
{
  public static class DetectedVisualStudioValueDefaults
  {
    public static readonly string FamilyOID = "";
    public static readonly string OID = "";
    public static readonly string CompilerName = "";
    public static readonly string CompilerFamily = "";
    public static readonly Version CompilerVersion = null;
    public static readonly eTarget CompilerTarget = eTarget.x64;
    public static readonly string InstallDir = "";
    public static readonly string SelectionName = "";

    public const int Score1 = 0;
    public const int Score2 = 0;

    public const Boolean Supported = true;
  }
}
