/*
 * Describes one Visual Studio install. SetFromRegistry fills ProductDir, VS7CommonDir and SDKDir
 * from the 32-bit HKLM setup key, and SetFromEnv fills them from a fixed layout under the x86
 * Program Files folder. Both setters then look up InstalledVersion. SetExpectedPathsAndLibs turns
 * whichever directories are non-empty into expected LIB and PATH entries, so one setter has to run
 * before it for any entries to appear.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2005 : VisualStudioBase
	{
		#region Private Const / Readonly Fields

		/// <summary>
		/// Relative folder fragments that SetSearchKeys copies into the search keys; this class
		/// does not set LibKey2.
		/// </summary>
		private readonly string ENVIRONMENT_LIB_KEY1 = @"Microsoft Visual Studio 8\VC";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 8\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 8\Common7";

		/// <summary>
		/// Opened under the 32-bit registry view, so on 64-bit Windows the lookup lands in the
		/// redirected WOW6432Node branch.
		/// </summary>
		private readonly string REGISTRY_PATH_VS                = @"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\VS";
		/// <summary>
		/// Three words passed in this order to GetLatestInstalledVersion by both setters.
		/// </summary>
		private readonly string REGISTRY_PRODUCT_VERSION_KEY1   = "Visual Studio";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY2   = "Professional";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY3   = "2005";

		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 8";
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"VC\PlatformSDK\lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2005 ()
			: base (eVSVersion.VS2005)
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
			// Cleared first so a missing key or value leaves the field empty instead of keeping a
			// value from an earlier call.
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
					// Each value is read in its own try, so a non-string value that makes the cast
					// throw costs only that one field.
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
						// SDKDir is derived only from a registry ProductDir; for example,
						// ProductDir D:\VS8 gives D:\VS8\VC\PlatformSDK\lib.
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

			// No existence check is made: with ProgramFilesX86 C:\PF86 this yields
			// C:\PF86\Microsoft Visual Studio 8, its Common7 folder and VC\PlatformSDK\lib under
			// it.
			string programFilesX86 = SpecialFolders.ProgramFilesX86;
			this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
			this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
			this.SDKDir = Path.Combine (this.ProductDir, FOLDER_SDK_LIB_PATH_KEY);

			// Version Info
			this.InstalledVersion = VisualStudioBase.GetLatestInstalledVersion (this.VS_Version,
																						 REGISTRY_PRODUCT_VERSION_KEY1,
																						 REGISTRY_PRODUCT_VERSION_KEY2,
																						 REGISTRY_PRODUCT_VERSION_KEY3);
		}

		protected override void SetExpectedPathsAndLibs ()
		{
			// Each entry is appended only when its source is non-empty, and an exception silently
			// stops the remaining additions.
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
