/*
 * Holds shared string constants for compiler records: two relation names, the column names of the
 * detected compilers table, and the text values for compiler types.
 */
namespace UtilityCommon
{
	/// <summary>
	/// One relation name for Matlab and one for Visual Studio, each beginning with Compiler.
	/// </summary>
	public static class Relations
	{
		public static readonly string COMPILER_MATLAB = "Compiler_Matlab";
		public static readonly string COMPILER_VISUALSTUDIO = "Compiler_VisualStudio";
	} // end class

	/// <summary>
	/// The string values are the stored column names; note that MustCopyDLLs and CopyDLLsSnippet
	/// keep DLLs in capitals.
	/// </summary>
	public static class DetectedCompilersColumnNames
	{
		public static readonly string CELL_FAMILYOID = "FamilyOID";
		public static readonly string CELL_OID = "OID";

		public static readonly string CELL_CompilerType = "CompilerType";
		public static readonly string CELL_CompilerVersion = "CompilerVersion";
		public static readonly string CELL_CompilerTarget = "CompilerTarget";
		public static readonly string CELL_SelectionName = "SelectionName";
		public static readonly string CELL_EmtdcFolderName = "EmtdcFolderName";
		public static readonly string CELL_InstallDir = "InstallDir";
		public static readonly string CELL_FolderVersion = "FolderVersion";

		public static readonly string CELL_FortranCompilerName = "FortranCompilerName";
		public static readonly string CELL_CCompilerName = "CCompilerName";
		public static readonly string CELL_LinkerName = "LinkerName";

		public static readonly string CELL_AbsBatchFile = "AbsBatchFile";
		public static readonly string CELL_BatchFileArgs = "BatchFileArgs";

		public static readonly string CELL_MustCopyDlls = "MustCopyDLLs";
		public static readonly string CELL_CopyDllsSnippet = "CopyDLLsSnippet";
	} // end class

	/// <summary>
	/// The values differ in case and form: Intel is capitalised while intel_classic and intel_ifx
	/// are lower case with underscores, so exact text comparisons must match them as written.
	/// </summary>
	public static class DetectedCompilerContants
	{
		public static readonly string COMPILER_TYPE_GFORTRAN = "GFortran";
		public static readonly string COMPILER_TYPE_INTEL = "Intel";
		public static readonly string COMPILER_TYPE_INTEL_CLASSIC = "intel_classic";
		public static readonly string COMPILER_TYPE_INTEL_IFX = "intel_ifx";
	} // end class
} // end namespace
