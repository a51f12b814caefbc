/*
 * Supplies the VS2002 details that VisualStudioBase needs: the substrings for picking matching LIB
 * and PATH entries, an install folder under the 32-bit Program Files folder, and the compiler
 * folders expected there. SetFromEnv must run before Detect. Detect calls SetExpectedPathsAndLibs,
 * which adds nothing while the directories are still the empty strings the base constructor sets.
 */
namespace UtilityCommon
{
    using System.IO;
    using System.Resources;
    using Microsoft.Win32;

    public class VS2002 : VisualStudioBase
    {
		private readonly string ENVIRONMENT_LIB_KEY1  = "Microsoft Visual Studio .NET\\VC7";
		private readonly string ENVIRONMENT_PATH_KEY1 = "Microsoft Visual Studio .NET\\VC7";
		private readonly string ENVIRONMENT_PATH_KEY2 = "Microsoft Visual Studio .NET\\Common7";
		private readonly string FOLDER_INSTALL_SUBPATH = "Microsoft Visual Studio .NET";
		private readonly string FOLDER_SDK_LIB_PATH_KEY = "VC7\\PlatformSDK\\lib";

		public VS2002() : base(eVSVersion.VS2002)
		{
		}

		protected override void SetSearchKeys()
		{
			// Without this, CountActualPathsAndLibs leaves both path counters at zero. LibKey2
			// stays null, so LIB is filtered by one key only.
			IsVersionValid = true;
			LibKey1 = ENVIRONMENT_LIB_KEY1;
			PathKey1 = ENVIRONMENT_PATH_KEY1;
			PathKey2 = ENVIRONMENT_PATH_KEY2;
		}

		public override void SetFromEnv()
		{
			ProductDir = "";
			VS7CommonDir = "";
			SDKDir = "";
			string ProgramFilesX86 = UtilityCommon.SpecialFolders.ProgramFilesX86; 
			// For example, a Program Files (x86) of C:\Program Files (x86) gives SDKDir C:\Program
			// Files (x86)\Microsoft Visual Studio .NET\VC7\PlatformSDK\lib.
			ProductDir = Path.Combine(ProgramFilesX86, FOLDER_INSTALL_SUBPATH);
		    VS7CommonDir = Path.Combine(ProductDir, "Common7");
			SDKDir  = Path.Combine(ProductDir, FOLDER_SDK_LIB_PATH_KEY);
		}

		// Init: LIB_Expected, PATH_Expected
		// Uses: VS_Folder, VS7CommonDir
		// Called from Detect() which gets called AFTER init
		protected override void SetExpectedPathsAndLibs()
		{
			try
			{				
				if ( !string.IsNullOrEmpty(ProductDir) )
				{
				    LIB_Expected.Add(Path.Combine(ProductDir, "VC7\\lib"));
				}
				if ( !string.IsNullOrEmpty(SDKDir) )	
				{	
					LIB_Expected.Add(SDKDir);
				}
				if ( !string.IsNullOrEmpty(ProductDir) )
				{
				    PATH_Expected.Add(Path.Combine(ProductDir, "VC7\\bin"));
				}
				if ( !string.IsNullOrEmpty(VS7CommonDir) )
				{
				    PATH_Expected.Add(Path.Combine(VS7CommonDir, "IDE"));
				}
			}
			catch
			{
			}
		}
    }
}
