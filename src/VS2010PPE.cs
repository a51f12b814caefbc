/*
 * Locates the eVSVersion.VS2010PPE toolset, whose compiler and library folders sit in an Intel
 * Fortran\Microsoft Files subtree of the Visual Studio 10.0 install. SetFromRegistry reads
 * ProductDir and VS7CommonDir from the 32-bit HKLM setup key and then calls SetDefaultPaths to
 * fill whatever is still empty. SetFromEnv clears everything and relies on SetDefaultPaths alone,
 * which is also the only place PPE_Intel_Folder is assigned a path. Both setters fetch
 * InstalledVersion with four product words. SetExpectedPathsAndLibs builds LIB and PATH entries
 * from PPE_Intel_Folder, SDKDir and VS7CommonDir.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
	public class VS2010PPE : VisualStudioBase
	{
		#region Private Const / Readonly Fields

        // Intel Intl Fortran utilized in Intel Parallel Composer C++ Routine
		private readonly string ENVIRONMENT_LIB_KEY1  = @"Microsoft Visual Studio 10.0\Intel Fortran\Microsoft Files\VC";
		private readonly string ENVIRONMENT_PATH_KEY1 = @"Microsoft Visual Studio 10.0\Intel Fortran\Microsoft Files\VC";
		private readonly string ENVIRONMENT_PATH_KEY2 = @"Microsoft Visual Studio 10.0\Common7";
		
		private readonly string REGISTRY_PATH_VS = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\VS";
		/// <summary>
		/// Four words, passed in this order to GetLatestInstalledVersion.
		/// </summary>
		private readonly string REGISTRY_PRODUCT_VERSION_KEY1 = "Visual Studio";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY2 = "2010";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY3 = "Shell";
		private readonly string REGISTRY_PRODUCT_VERSION_KEY4 = "Integrated";

        // might be needed if there is no registry access
		private readonly string FOLDER_INSTALL_SUBPATH = @"Microsoft Visual Studio 10.0";
		/// <summary>
		/// Combined with ProductDir to form PPE_Intel_Folder and, through the next field, the SDK
		/// library path.
		/// </summary>
		private readonly string FOLDER_INTEL_FORTRAN_SUBPATH = @"Intel Fortran";
		private readonly string FOLDER_INTEL_MS_FILES_SUBPATH = @"Intel Fortran\Microsoft Files";
		private readonly string FOLDER_SDK_LIB_PATH_KEY = @"VC\PlatformSDK\lib";

		#endregion Private Const / Readonly Fields

		#region Constructor(s) / Destructor

		public VS2010PPE ()
			: base (eVSVersion.VS2010PPE)
		{
		}
		#endregion Constructor(s) / Destructor

		#region Protected Methods

		protected override void SetSearchKeys()
		{
			this.IsVersionValid = true;
			this.LibKey1 = this.ENVIRONMENT_LIB_KEY1;
			this.PathKey1 = this.ENVIRONMENT_PATH_KEY1;
			this.PathKey2 = this.ENVIRONMENT_PATH_KEY2;
		}

		/// <summary>
		/// Fills only empty fields, and ProductDir must come first because every other default is
		/// built from it. For example, ProgramFilesX86 C:\PF86 gives ProductDir C:\PF86\Microsoft
		/// Visual Studio 10.0 and SDKDir under it as Intel Fortran\Microsoft
		/// Files\VC\PlatformSDK\lib.
		/// </summary>
		protected override void SetDefaultPaths()
		{
			// If an exception is thrown part-way, the fields not yet reached stay empty.
			try
			{
				if (string.IsNullOrEmpty (this.ProductDir))
				{
					string programFilesX86 = SpecialFolders.ProgramFilesX86;
					this.ProductDir = Path.Combine (programFilesX86, FOLDER_INSTALL_SUBPATH);
				}
				if (string.IsNullOrEmpty (this.VS7CommonDir))
				{
					this.VS7CommonDir = Path.Combine (this.ProductDir, "Common7");
				}

				if (string.IsNullOrEmpty (this.PPE_Intel_Folder))
				{
					this.PPE_Intel_Folder = Path.Combine (this.ProductDir, this.FOLDER_INTEL_FORTRAN_SUBPATH);
				}

				if (string.IsNullOrEmpty (this.SDKDir))
				{
					this.SDKDir = Path.Combine (this.ProductDir, this.FOLDER_INTEL_MS_FILES_SUBPATH, this.FOLDER_SDK_LIB_PATH_KEY);
				}
			}
			catch { /* do nothing */ }
		}

		public override void SetFromRegistry()
		{
			// PPE_Intel_Folder is reset too, so the SetDefaultPaths call below always recomputes
			// it from ProductDir.
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.PPE_Intel_Folder = "";
			this.SDKDir = "";

			RegistryKey localMachineKey = null;
			RegistryKey key = null;
			try
			{
				RegistryView regView = RegistryView.Registry32;
				localMachineKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, regView);

				string registryPath = REGISTRY_PATH_VS;

				if (localMachineKey != null)
				{
					key = localMachineKey.OpenSubKey(registryPath);
				}
				if (key != null)
				{
					string temp;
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
						// Uses the same formula as the SDKDir default in SetDefaultPaths, applied
						// here only when the registry supplied ProductDir.
						if (!string.IsNullOrEmpty (this.ProductDir))
						{
							this.SDKDir = Path.Combine (this.ProductDir, this.FOLDER_INTEL_MS_FILES_SUBPATH, this.FOLDER_SDK_LIB_PATH_KEY);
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

			// fill any paths still empty with defaults...
			this.SetDefaultPaths();
			// Version Info
			this.InstalledVersion = VisualStudioBase.GetLatestInstalledVersion (this.VS_Version,
																						 REGISTRY_PRODUCT_VERSION_KEY1,
																						 REGISTRY_PRODUCT_VERSION_KEY2,
																						 REGISTRY_PRODUCT_VERSION_KEY3,
																						 REGISTRY_PRODUCT_VERSION_KEY4);
		}

		public override void SetFromEnv()
		{
			this.ProductDir = "";
			this.VS7CommonDir = "";
			this.PPE_Intel_Folder = "";
			this.SDKDir = "";

			// With every field cleared, SetDefaultPaths assigns all four from the Program Files
			// (x86) layout.
			this.SetDefaultPaths();

			// Version Info
			this.InstalledVersion = VisualStudioBase.GetLatestInstalledVersion (this.VS_Version,
																						 REGISTRY_PRODUCT_VERSION_KEY1,
																						 REGISTRY_PRODUCT_VERSION_KEY2,
																						 REGISTRY_PRODUCT_VERSION_KEY3,
																						 REGISTRY_PRODUCT_VERSION_KEY4);
		}

		protected override void SetExpectedPathsAndLibs()
		{
			try
			{
				// Example: PPE_Intel_Folder D:\VS10\Intel Fortran gives LIB entry D:\VS10\Intel
				// Fortran\Microsoft Files\VC\lib and PATH entry ending in VC\bin. ProductDir
				// itself is not read here.
				if (!string.IsNullOrEmpty (this.PPE_Intel_Folder))
				{
					this.LIB_Expected.Add (Path.Combine (this.PPE_Intel_Folder, @"Microsoft Files", @"VC", @"lib"));
				}
				if (!string.IsNullOrEmpty (this.SDKDir))
				{
					this.LIB_Expected.Add (this.SDKDir);
				}

				if (!string.IsNullOrEmpty (this.PPE_Intel_Folder))
				{
					this.PATH_Expected.Add (Path.Combine (this.PPE_Intel_Folder, @"Microsoft Files", @"VC", @"bin"));
				}

				// Unlike VS2010, there is no ProductDir fallback here; both setters route through
				// SetDefaultPaths, which fills an empty VS7CommonDir from ProductDir.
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
