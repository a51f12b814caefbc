/*
 * Runs the same discovery as VS2010, for eVSVersion.VS2010Express. It reads the same 10.0 setup
 * key, so Express and full installs share their ProductDir and VS7CommonDir sources. It identifies
 * the version with GetLatestInstalledVersion and the C++ Express product words instead of the
 * year-only lookup. The path fields come from the 32-bit HKLM key or a fixed Program Files (x86)
 * layout, with SDKDir as the v7.0A library folder. SetExpectedPathsAndLibs builds LIB and PATH
 * entries with a Common7\IDE fallback.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2010Express : VisualStudioBase
	{
		#region Private Const / Readonly Fields

		private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 10.0\VC";
		private readonly string ENVIRONMENT_LIB_KEY2 = @"Microsoft SDKs\Windows\v7.0A";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 10.0\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 10.0\Common7";

		/// <summary>
		/// Identical to the VS2010 key; only the version words below tell the editions apart.
		/// </summary>
		private readonly string REGISTRY_PATH_VS   = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\VS";
		/// <summary>
		/// Passed in this order to GetLatestInstalledVersion by both setters.
		/// </summary>
		private readonly string REGISTRY_PRODUCT_VERSION_KEY1 = "Microsoft Visual C++";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY2 = "Express";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY3 = "2010";

		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 10.0";
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"Microsoft SDKs\Windows\v7.0A\Lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2010Express ()
			: base (eVSVersion.VS2010Express)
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
			// Reset before the lookup so missing values end up as empty strings.
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.SDKDir = "";

			RegistryKey localMachineKey = null;
			RegistryKey key = null;
			try
			{
				RegistryView regView = RegistryView.Registry32;
				localMachineKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, regView);

				string registryPath = REGISTRY_PATH_VS;

				// Without a base key, key stays null and only the version lookup below runs.
				if (localMachineKey != null)
				{
					key = localMachineKey.OpenSubKey (registryPath);
				}
				if (key != null)
				{
					string temp;
					// Each read has its own catch, so a wrong-typed value does not stop the later
					// reads.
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

					// Set whenever the setup key exists; for example, ProgramFilesX86 C:\PF86
					// gives C:\PF86\Microsoft SDKs\Windows\v7.0A\Lib.
					try
					{
						string folder = SpecialFolders.ProgramFilesX86;
						this.SDKDir = Path.Combine (folder, FOLDER_SDK_LIB_PATH_KEY);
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

			// The layout is assumed, not verified: ProductDir and Common7 go under Program Files
			// (x86), and SDKDir goes directly under it.
			string programFilesX86 = SpecialFolders.ProgramFilesX86;
			this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
			this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
			this.SDKDir = Path.Combine (programFilesX86, FOLDER_SDK_LIB_PATH_KEY);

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

				// When VS7CommonDir is empty but ProductDir is set, ProductDir\Common7\IDE goes on
				// PATH instead.
				if (!string.IsNullOrEmpty (this.VS7CommonDir))
				{
					this.PATH_Expected.Add (Path.Combine (this.VS7CommonDir, @"IDE"));
				}
				else if (!string.IsNullOrEmpty (this.ProductDir))
				{
					// if VS7CommonDir is not found from Registry, set it from the PRODUCT info
					string vs7Folder = Path.Combine (this.ProductDir, "Common7");
					this.PATH_Expected.Add (Path.Combine (vs7Folder, @"IDE"));
				}
			}
			catch { /* do nothing */ }
		}

		#endregion

	}
}
