/*
 * Locates a Visual Studio 9.0 install. ProductDir and VS7CommonDir come from the 32-bit HKLM setup
 * key or from a fixed Program Files (x86) layout. SDKDir is built under a Program Files folder
 * chosen by BaseInfo.IsWindows64 rather than under ProductDir. Both setters then fetch
 * InstalledVersion with the three product words. SetExpectedPathsAndLibs turns the non-empty
 * directories into expected LIB and PATH entries, so a setter must run before it.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2008 : VisualStudioBase
	{
		#region Private Const / Readonly Fields

		private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 9.0\VC";
		/// <summary>
		/// Second library fragment, published as LibKey2 alongside the VC fragment.
		/// </summary>
		private readonly string ENVIRONMENT_LIB_KEY2 = @"Microsoft SDKs\Windows";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 9.0\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 9.0\Common7";

		private readonly string REGISTRY_PATH_VS = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY1 ="Visual Studio";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY2 = "Professional";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY3 = "2008";

		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 9.0";
		/// <summary>
		/// Relative to a Program Files root, not to ProductDir.
		/// </summary>
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"Microsoft SDKs\Windows\v6.0A\lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2008 ()
			: base (eVSVersion.VS2008)
		{
		}
		#endregion Constructor(s) / Destructor

		#region Protected Methods

		protected override void SetSearchKeys ()
		{
			this.IsVersionValid = true;
			this.LibKey1 = this.ENVIRONMENT_LIB_KEY1;
			this.LibKey2 = this.ENVIRONMENT_LIB_KEY2;
			this.PathKey1 = this.ENVIRONMENT_PATH_KEY1;
			this.PathKey2 = this.ENVIRONMENT_PATH_KEY2;
		}

		public override void SetFromRegistry ()
		{
			// Cleared up front so a lookup that fails part-way leaves empty strings rather than
			// stale values.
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
					// Separate try blocks mean a value of the wrong type costs only its own field.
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
						// Reached only when the setup key exists, so without it SDKDir stays
						// empty. For example, on 64-bit Windows with ProgramFilesX64 C:\PF it
						// becomes C:\PF\Microsoft SDKs\Windows\v6.0A\lib.
						string sdkProgramFolder = null;
						if (BaseInfo.IsWindows64)
						{
							sdkProgramFolder = SpecialFolders.ProgramFilesX64;
						}
						else
						{
							sdkProgramFolder = SpecialFolders.ProgramFilesX86;
						}
						this.SDKDir = Path.Combine (sdkProgramFolder, FOLDER_SDK_LIB_PATH_KEY);
					}
					catch { /* do nothing */ }

				}
			}
			catch { /* do nothing */ }
			finally
			{
				if (key != null) { key.Close (); key = null; }
			}

			// Version Info
			this.InstalledVersion = VisualStudioBase.GetLatestInstalledVersion (this.VS_Version,
																						 REGISTRY_PRODUCT_VERSION_KEY1,
																						 REGISTRY_PRODUCT_VERSION_KEY2,
																						 REGISTRY_PRODUCT_VERSION_KEY3);
		}

		public override void SetFromEnv ()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			// Chooses the SDK folder the same way as SetFromRegistry but unconditionally, while
			// ProductDir and Common7 are always placed under Program Files (x86).
			string programFilesX86 = SpecialFolders.ProgramFilesX86;
			this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
			this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
			string sdkProgramFolder = null;
			if (BaseInfo.IsWindows64)
			{
				sdkProgramFolder = SpecialFolders.ProgramFilesX64;
			}
			else
			{
				sdkProgramFolder = SpecialFolders.ProgramFilesX86;
			}
			this.SDKDir = Path.Combine (sdkProgramFolder, FOLDER_SDK_LIB_PATH_KEY);

			// Version Info
			this.InstalledVersion = VisualStudioBase.GetLatestInstalledVersion (this.VS_Version,
																						 REGISTRY_PRODUCT_VERSION_KEY1,
																						 REGISTRY_PRODUCT_VERSION_KEY2,
																						 REGISTRY_PRODUCT_VERSION_KEY3);
		}

		protected override void SetExpectedPathsAndLibs ()
		{
			try
			{
				// Up to four entries, each skipped when its source is empty; the SDKDir entry
				// points outside the Visual Studio tree.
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
