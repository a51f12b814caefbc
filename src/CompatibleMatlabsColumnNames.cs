using static UtilityCommon.BaseReleaseInfo;

namespace UtilityCommon
{
    /// <summary>
    /// Cell names for the compatible-MATLAB table; renaming one changes the attribute name in any
    /// XML that is saved or read.
    /// </summary>
    public static class CompatibleMatlabsColumnNames
    {
        public static readonly string CELL_CompilerOID = "CompilerOID";
        public static readonly string CELL_OID = "OID";
        public static readonly string CELL_SelectionName = "SelectionName";
        public static readonly string CELL_InstallDir = "InstallDir";
        public static readonly string CELL_LibFolder = "LibFolder";     // The .lib fileset folder: typically libmx.lib, libmex.lib and libmat.lib
        public static readonly string CELL_ExeFolder = "ExeFolder";     // Use to look at ENGMAT > SharedLibraryExtension: ".mexa64" = linux, .dll = windows, TBD = MAC (see ENGMAT.bat file)
        public static readonly string CELL_DllFolder = "DllFolder";     // The folder containing runtime dll's
        public static readonly string CELL_MatlabPath = "MatlabPath";
        public static readonly string CELL_MatlabLibs = "MatlabLibs";	// Matlab libs are subs of CELL_DllFolder (engine.dll, mat.dll, mex.dll, mx.dll)
        public static readonly string CELL_SetPathSnippet = "SetPathSnippet";
    }
}
