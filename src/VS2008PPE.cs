/*
 * Describes the eVSVersion.VS2008PPE install from the fixed Program Files (x86) layout only. The
 * class overrides SetFromEnv but not SetFromRegistry, and it never touches InstalledVersion.
 * SetExpectedPathsAndLibs maps the three derived directories to expected LIB and PATH entries.
 */
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2008PPE : VisualStudioBase
	{
		#region Private Const / Readonly Fields

		private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 9.0\VC";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 9.0\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 9.0\Common7";

		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 9.0";
		/// <summary>
		/// Unlike in VS2008, the SDK library folder sits inside the Visual Studio install tree.
		/// </summary>
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"VC\PlatformSDK\lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2008PPE ()
			: base (eVSVersion.VS2008PPE)
		{
		}
		#endregion Constructor(s) / Destructor

		#region Protected Methods

		protected override void SetSearchKeys ()
		{
			this.IsVersionValid = true;
			this.LibKey1 = this.ENVIRONMENT_LIB_KEY1;
			this.PathKey1 = this.ENVIRONMENT_PATH_KEY1;
			this.PathKey2 = this.ENVIRONMENT_PATH_KEY2;
		}

		public override void SetFromEnv ()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			// Example: ProgramFilesX86 C:\PF86 gives ProductDir C:\PF86\Microsoft Visual Studio
			// 9.0 and SDKDir C:\PF86\Microsoft Visual Studio 9.0\VC\PlatformSDK\lib. Nothing is
			// checked on disk.
			string programFilesX86 = SpecialFolders.ProgramFilesX86;
			this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
			this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
			this.SDKDir = Path.Combine (this.ProductDir, FOLDER_SDK_LIB_PATH_KEY);
		}

		protected override void SetExpectedPathsAndLibs ()
		{
			try
			{
				// After SetFromEnv completes, all three sources are non-empty, so all four entries
				// get added.
				if (!string.IsNullOrEmpty (this.ProductDir))
				{
					this.LIB_Expected.Add (Path.Combine (this.ProductDir, @"VC\lib"));
				}
				if (!string.IsNullOrEmpty (this.SDKDir))
				{
					this.LIB_Expected.Add (this.SDKDir);
				}

				if (!string.IsNullOrEmpty (this.ProductDir))
				{
					this.PATH_Expected.Add (Path.Combine (this.ProductDir, @"VC\bin"));
				}

				if (!string.IsNullOrEmpty (this.VS7CommonDir))
				{
					this.PATH_Expected.Add (Path.Combine (this.VS7CommonDir, @"IDE"));
				}
			}
			catch { /* do nothing */ }
		}

		#endregion
	}
}
