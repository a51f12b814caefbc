/*
 * Holds compile-time defaults for a detected compiler's settings: every string starts empty, the
 * version is null, the target is x86 and DLL copying is off. Because these are const, any assembly
 * that reads them has the values built in when it is compiled.
 */
using System;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.Management;

namespace UtilityCommon
{
    public static class DetectedCompilerValueDefaults
    {
        public const string FamilyOID = "";
        public const string OID = "";
        public const string CompilerType = "";
        public const Version CompilerVersion = null;
        public const eTarget CompilerTarget = eTarget.x86;
        public const string SelectionName = "";
        public const string EmtdcFolderName = "";
        public const string InstallDir = "";
        public const string FolderVersion = "";
        public const string FortranCompilerName = "";
        public const string CCompilerName = "";
        public const string LinkerName = "";
        public const string AbsBatchFile = "";
        public const string BatchFileArgs = "";
        public const bool MustCopyDLLs = false;
        public const string CopyDllsSnippet = "";
    }

}
