/*
 * Runs the same registry and fixed-layout path discovery as VS2005, for the eVSVersion.VS2005PPE
 * entry, except that neither setter touches InstalledVersion. ProductDir, VS7CommonDir and SDKDir
 * come either from the 32-bit HKLM setup key or from Program Files (x86). SetExpectedPathsAndLibs
 * maps the non-empty ones to expected LIB and PATH entries.
 */
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2005PPE : VisualStudioBase
	{
		#region Private Const / Readonly Fields

		private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 8\VC";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 8\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 8\Common7";

		/// <summary>
		/// Same setup key as VS2005, so both classes read identical ProductDir and VS7CommonDir
		/// values.
		/// </summary>
		private readonly string REGISTRY_PATH_VS = @"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\VS";

		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 8";
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"VC\PlatformSDK\lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2005PPE ()
			: base (eVSVersion.VS2005PPE)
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

		public override void SetFromRegistry ()
		{
			// Reset so that failed reads leave empty strings, which SetExpectedPathsAndLibs skips.
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			RegistryKey localMachineKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry32);
			RegistryKey key = null;

			try
			{
				string registryPath = REGISTRY_PATH_VS;

				key = localMachineKey.OpenSubKey (registryPath);
				if (key != null)
				{
					string temp;
					// A non-string value makes the cast throw, and the empty catch keeps the
					// remaining reads going.
					try
					{
						temp = (string) key.GetValue ("ProductDir");
						if (!string.IsNullOrEmpty (temp))
						{
							this.ProductDir = temp;
						}
					}
					catch { /* do nothing */ }

					try
					{
						temp = (string) key.GetValue ("VS7CommonDir");
						if (!string.IsNullOrEmpty (temp))
						{
							this.VS7CommonDir = temp;
						}
					}
					catch { /* do nothing */ }

					try
					{
						// SDKDir follows ProductDir; if ProductDir was not found, SDKDir stays
						// empty and adds no LIB entry.
						if (!string.IsNullOrEmpty (this.ProductDir))
						{
							this.SDKDir = Path.Combine (this.ProductDir, FOLDER_SDK_LIB_PATH_KEY);
						}
					}
					catch { /* do nothing */ }

				}
			}
			catch { /* do nothing */ }
			finally
			{
				if (key != null) { key.Close (); key = null; }
			}
		}

		public override void SetFromEnv ()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			// The paths are assumed from the default install folder under Program Files (x86) and
			// are not checked on disk.
			string programFilesX86 = SpecialFolders.ProgramFilesX86;
			this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
			this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
			this.SDKDir = Path.Combine (this.ProductDir, FOLDER_SDK_LIB_PATH_KEY);
		}

		protected override void SetExpectedPathsAndLibs ()
		{
			try
			{
				// Maps VC\lib and SDKDir to LIB, and VC\bin and Common7\IDE to PATH, each only
				// when its source is non-empty.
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
