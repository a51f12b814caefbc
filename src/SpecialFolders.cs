/*
 * Resolves Windows special-folder paths through two public GetFolderPath overloads, which first
 * honour the redirected CommonDocuments and LocalApplicationData folders, then fall back to
 * Environment.GetFolderPath or the shell's SHGetSpecialFolderPath with numeric folder IDs. When an
 * elevated session runs under an account other than OriginalUser, per-user paths are rewritten by
 * RemapPath to point into that user's profile. Other members derive profile roots, 32-bit and
 * 64-bit program folders and a compiler setup folder, caching some in static fields. Further
 * helpers test paths against every special folder, drive letters and OneDrive segments. All state
 * is static, and the native helper reports its status through Error.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using System.ServiceProcess;
using System.Management;
using System.Windows.Forms;


namespace UtilityCommon
{
	/* http://stackoverflow.com/questions/3767043/get-the-physical-path-to-commonly-used-data-folders
	 */

	public class SpecialFolders
	{
		/// <summary>
		/// Several members share a value (Personal and MyDocuments, ProgramFiles and
		/// ProgramFilesX64, CommonPrograms and CommonStartMenuPrograms), so they are aliases: each
		/// pair resolves to the same path, and a switch case on one also matches the other.
		/// </summary>
		public enum SpecialFolder
		{
			ApplicationData = 0x1A,
			CommonApplicationData = 0x23,
			LocalApplicationData = 0x1C,
			Cookies = 0x21,
			Desktop = 0x00,
			Favorites = 0x06,
			History = 0x22,
			InternetCache = 0x20,
			Programs = 0x02,
			MyComputer = 0x11,
			MyMusic = 0x0D,
			MyPictures = 0x27,
			Recent = 0x08,
			SendTo = 0x09,
			StartMenu = 0x0B,
			Startup = 0x07,
			System = 0x25,
			Templates = 0x15,
			DesktopDirectory = 0x10,
			Personal = 0x05,
			MyDocuments = 0x05,
			ProgramFiles = 0x26,
			ProgramFilesX64 = 0x26,
			CommonProgramFiles = 0x2B,
			CommonStartMenu = CSIDL_COMMON_STARTMENU,
			CommonPrograms = CSIDL_COMMON_PROGRAMS,
			CommonStartMenuPrograms = CSIDL_COMMON_PROGRAMS,
			CommonDesktopDirectory = CSIDL_COMMON_DESKTOPDIRECTORY,
			CommonDocuments = CSIDL_COMMON_DOCUMENTS,
			ProgramFilesX86 = CSIDL_PROGRAM_FILESX86,
			Windows = CSIDL_WINDOWS,
			UserProfile = CSIDL_PROFILE,
		}

		/// <summary>
		/// IDs handed straight to SHGetSpecialFolderPath by GetSpecialFolderPath; members built
		/// from them take the native route rather than Environment.GetFolderPath.
		/// </summary>
		private const int CSIDL_COMMON_STARTMENU = 0x0016;  // All Users\Start Menu
		private const int CSIDL_COMMON_PROGRAMS = 0X0017;   // All Users\Start Menu\Programs
		private const int CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019; // All Users\Desktop
		private const int CSIDL_WINDOWS = 0x0024;           // GetWindowsDirectory()
		private const int CSIDL_PROFILE = 0x0028;           // USERPROFILE
		private const int CSIDL_PROGRAM_FILESX86 = 0x002a;  // x86 Program Files on RISC
		private const int CSIDL_COMMON_DOCUMENTS = 0x2e;    // All Users\Documents

		const string FORWARD_SLASH = "/";
		const string BACK_SLASH = @"\";

		/// <summary>
		/// SetLastError = true is what lets GetFolderPath(int) read a meaningful code from
		/// Marshal.GetLastWin32Error after a failed call.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath", SetLastError = true)]
		static extern bool SHGetSpecialFolderPath(
			  IntPtr hwndOwner,
			  [Out] StringBuilder lpszPath,
			  int nFolder,
			  bool fCreate);
		
		/// <summary>
		/// Setters silently ignore empty values and directories that do not exist, so once a
		/// redirect is set it can be replaced but never cleared.
		/// </summary>
		public static string RedirectedCommonDocumentsFolder { get { if (!string.IsNullOrEmpty(_RedirectedCommonDocumentsFolder)) { return _RedirectedCommonDocumentsFolder; } return null; } set { if (!string.IsNullOrEmpty(value) && Directory.Exists(value)) { _RedirectedCommonDocumentsFolder = value; } } }
		public static string RedirectedLocalAppFolder { get { if (!string.IsNullOrEmpty(_RedirectedLocalAppFolder)) { return _RedirectedLocalAppFolder; } return null; } set { if (!string.IsNullOrEmpty(value) && Directory.Exists(value)) { _RedirectedLocalAppFolder = value; } } }
		private static string _RedirectedCommonDocumentsFolder = null;
		private static string _RedirectedLocalAppFolder = null;

		/// <summary>
		/// The redirect test runs before the Environment lookup, and remapping runs afterwards, so
		/// a redirected folder can still be remapped. The cast to SpecialFolder keeps the numeric
		/// value, so IsRemapable judges by whichever local member shares that number.
		/// </summary>
		public static string GetFolderPath(Environment.SpecialFolder folder)
		{
			Error = 0;
			string folderPath = null;

			if (folder == Environment.SpecialFolder.CommonDocuments && !string.IsNullOrEmpty(RedirectedCommonDocumentsFolder))
			{
				folderPath = RedirectedCommonDocumentsFolder;
			}
			else if (folder == Environment.SpecialFolder.LocalApplicationData && !string.IsNullOrEmpty(RedirectedLocalAppFolder))
			{
				folderPath = RedirectedLocalAppFolder;
			}
			else
			{
				folderPath = Environment.GetFolderPath(folder);
			}

			if (IsRemappingActive && IsRemapable((SpecialFolder)folder))
			{
				folderPath = RemapPath(folderPath);
			}
			return folderPath;
		}


		/// <summary>
		/// Same flow as the Environment overload, except that non-redirected folders go through
		/// GetSpecialFolderPath. Error is reset here and only changed again if the native route is
		/// taken.
		/// </summary>
		public static string GetFolderPath(SpecialFolder folder)
		{
			Error = 0;
			string folderPath = null;

			if (folder == SpecialFolder.CommonDocuments && !string.IsNullOrEmpty(RedirectedCommonDocumentsFolder))
			{
				folderPath = RedirectedCommonDocumentsFolder;
			}
			else if (folder == SpecialFolder.LocalApplicationData && !string.IsNullOrEmpty(RedirectedLocalAppFolder))
			{
				folderPath = RedirectedLocalAppFolder;
			}
			else
			{
				folderPath = GetSpecialFolderPath(folder);
			}

			if (IsRemappingActive && IsRemapable(folder))
			{
				folderPath = RemapPath(folderPath);
			}
			return folderPath;
		}

		/// <summary>
		/// Only the common start menu, common programs, common desktop, x86 program files and
		/// Windows members call the shell. Every other member is cast by number to
		/// Environment.SpecialFolder.
		/// </summary>
		private static string GetSpecialFolderPath(SpecialFolder folder)
		{
			string text = null;
			if (folder == SpecialFolder.CommonStartMenu)
			{
				text = GetFolderPath(CSIDL_COMMON_STARTMENU);
			}
			else if (folder == SpecialFolder.CommonPrograms)
			{
				text = GetFolderPath(CSIDL_COMMON_PROGRAMS);
			}
			else if (folder == SpecialFolder.CommonDesktopDirectory)
			{
				text = GetFolderPath(CSIDL_COMMON_DESKTOPDIRECTORY);
			}
			else if (folder == SpecialFolder.ProgramFilesX86)
			{
				text = GetFolderPath(CSIDL_PROGRAM_FILESX86);
			}
			else if (folder == SpecialFolder.CommonDocuments)
			{
				try
				{
					// Environment.GetFolderPath is tried first; the native ID is only a fallback
					// if it throws.
					text = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
				}
				catch
				{
					text = GetFolderPath(CSIDL_COMMON_DOCUMENTS);
				}
			}
			else if (folder == SpecialFolder.Windows)
			{
				text = GetFolderPath(CSIDL_WINDOWS);
			}
			else
			{
				text = Environment.GetFolderPath((System.Environment.SpecialFolder)folder);
			}
			return text;
		}

		public static string UserAppDataRootFolder
		{
			get
			{
				return GetUserFolder(GetFolderPath(SpecialFolders.SpecialFolder.LocalApplicationData));
			}
		}

		public static string UserDocumentsRootFolder
		{
			get
			{
				return GetUserFolder(GetFolderPath(SpecialFolders.SpecialFolder.Personal));
			}
		}

		public static string UserDesktopRootFolder
		{
			get
			{
				return GetUserFolder(GetFolderPath(SpecialFolders.SpecialFolder.Desktop));
			}
		}

		/// <summary>
		/// Builds a shortened root from a folder path and returns "" for empty input or on any
		/// exception. Split with RemoveEmptyEntries drops a trailing separator, so the
		/// last-character check afterwards restores it: an input ending in '\' gets '\' back only
		/// if the rejoined text doesn't already end with it.
		/// </summary>
		private static string GetUserFolder(string path)
		{
			try
			{
				if (!string.IsNullOrEmpty(path))
				{
					string initial_last_char = path.Substring(path.Length - 1, 1);

					string[] splits = path.Split(SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
					path = Strings.Join(BACK_SLASH, splits, 0, 3);

					string assembled_last_char = path.Substring(path.Length - 1, 1);
					if (string.Compare(initial_last_char, assembled_last_char, true) != 0 && IsSlash(initial_last_char))
					{ path += initial_last_char; }

					return path;
				}
			}
			catch
			{
			}

			return "";
		}

		private static bool IsSlash(string OneChar)
		{
			if (!string.IsNullOrEmpty(OneChar) && OneChar.Length == 1)
			{
				if (string.Compare(OneChar, FORWARD_SLASH) == 0 || string.Compare(OneChar, BACK_SLASH) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The value is cached only when non-empty, so a failed lookup is retried on every read. On
		/// a 32-bit OS the ordinary ProgramFiles folder is returned.
		/// </summary>
		public static string ProgramFilesX86
		{
			get
			{
				if (string.IsNullOrEmpty(_ProgramFilesX86))
				{
					if (Environment.Is64BitOperatingSystem)
					{ _ProgramFilesX86 = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.ProgramFilesX86); }
					else
					{ _ProgramFilesX86 = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.ProgramFiles); }
				}
				return _ProgramFilesX86;
			}
		}

		private static string _ProgramFilesX86 = null;

		public static string ProgramFilesX64
		{
			get
			{
				if (string.IsNullOrEmpty(_ProgramFilesX64))
				{ _ProgramFilesX64 = GetProgramFilesX64(); }
				return _ProgramFilesX64;
			}
		}

		private static string _ProgramFilesX64 = null;

		/// <summary>
		/// Tries ProgramFiles first, then the ProgramW6432Dir value under HKLM, and accepts a
		/// candidate only if the cleaned directory exists. Returns "" if neither works, and on a
		/// 32-bit OS only the registry route is tried.
		/// </summary>
		private static string GetProgramFilesX64()
		{
			try
			{
				string ProgramFilesX64 = null;
				if (Environment.Is64BitOperatingSystem)
				{
					ProgramFilesX64 = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.ProgramFiles);
					if (!string.IsNullOrEmpty(ProgramFilesX64))
					{
						// Stripping " (x86)" turns "C:\Program Files (x86)\" into "C:\Program
						// Files".
						ProgramFilesX64 = CleanupFolderforX64(ProgramFilesX64);
						if (System.IO.Directory.Exists(ProgramFilesX64))
						{
							return ProgramFilesX64;
						}
					}
				}

				RegistryKey RootKey = Registry.LocalMachine;
				RegistryKey SoftWareKey = null;
				try
				{
					string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
					string value = "ProgramW6432Dir";

					SoftWareKey = RootKey.OpenSubKey(key);
					if (SoftWareKey != null)
					{
						string REG_ProgramFilesX64 = (string)SoftWareKey.GetValue(value);
						if (!string.IsNullOrEmpty(REG_ProgramFilesX64))
						{
							ProgramFilesX64 = REG_ProgramFilesX64;
							ProgramFilesX64 = CleanupFolderforX64(ProgramFilesX64);
							if (System.IO.Directory.Exists(ProgramFilesX64))
							{
								return ProgramFilesX64;
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// The key is closed here so that it is released even when reading the value
					// throws.
					if (SoftWareKey != null) { SoftWareKey.Close(); }
				}
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// Trims trailing '/' and '\' first, then removes every occurrence of " (x86)" anywhere in
		/// the path, not only at the end.
		/// </summary>
		private static string CleanupFolderforX64(string Folder)
		{
			if (!string.IsNullOrEmpty(Folder))
			{
				Folder = Folder.TrimEnd(new char[] { '/', '\\' });

				if (Folder.Contains(x86_KEY)) { Folder = Folder.Replace(x86_KEY, ""); }
			}
			return Folder;
		}

		private static string x86_KEY = " (x86)"; // the space before the parenthesis character is intended.

		/// <summary>
		/// Lazily computed; a null result leaves the field empty, so the lookup repeats on the next
		/// read.
		/// </summary>
		public static string SETVARS_IFORT_BAT_FOLDER
		{
			get
			{
				if (string.IsNullOrEmpty(IFORT_SETVARS_BAT_FOLDER_))
				{
					IFORT_SETVARS_BAT_FOLDER_ = GetIFORT_SETVARS_FOLDER();
				}

				return IFORT_SETVARS_BAT_FOLDER_;
			}
		}

		private static string IFORT_SETVARS_BAT_FOLDER_ = null;

		/// <summary>
		/// Checked in array order, so the highest-numbered variable wins when several are set.
		/// </summary>
		private static string[] EnvVarNames = new string[] { "IFORT_COMPILER27", "IFORT_COMPILER26", "IFORT_COMPILER25", "IFORT_COMPILER24", "IFORT_COMPILER23", "IFORT_COMPILER22", "IFORT_COMPILER21", "I_MPI_ONEAPI_ROOT", "ONEAPI_ROOT" };

		/// <summary>
		/// Uses machine-level environment variables only. A hit must contain "oneapi"
		/// (case-insensitive) after the first character; the value is cut just after the keyword
		/// and must exist. Example: "C:\Tools\OneAPI\bin\" gives index 9, so it is cut to
		/// "C:\Tools\OneAPI".
		/// </summary>
		private static string GetIFORT_SETVARS_FOLDER()
		{
			string keyword = "oneapi";

			foreach (string envvar in EnvVarNames)
			{
				try
				{
					string envvar_v = Environment.GetEnvironmentVariable(envvar, EnvironmentVariableTarget.Machine);
					if (!string.IsNullOrEmpty(envvar_v))
					{
						int index = envvar_v.ToLower().IndexOf(keyword);
						if (index > 0)
						{
							envvar_v = envvar_v.Substring(0, index + keyword.Length);
							if (System.IO.Directory.Exists(envvar_v))
							{ return envvar_v; }
						}
					}
				}
				catch { }
			}

			// this is the fall back, the default install location which may no longer exist
			try
			{
				// The fallback's existence is not checked. If ProgramFilesX86 is null,
				// Path.Combine throws, and the catch leads to the null return.
				return Path.Combine(UtilityCommon.SpecialFolders.ProgramFilesX86, "Intel", "oneAPI");
			}
			catch { }

			return null;
		}

		static string original = "";
		/// <summary>
		/// Passed as fCreate to SHGetSpecialFolderPath, so it affects only folders resolved through
		/// the native route.
		/// </summary>
		public static bool CreateIfMissing = false;

		/// <summary>
		/// Status of the last GetFolderPath call: 0 when no failure was recorded, the Win32 error
		/// after a failed native call, 0x2 when the failed call left text with invalid path
		/// characters, and 1 when an exception was caught.
		/// </summary>
		public static int Error { get; private set; }
		private static readonly string ONE_DRIVE = "OneDrive";

		/// <summary>
		/// The 260-character buffer receives the path. On failure the buffer is still returned
		/// unless it holds invalid path characters, in which case it is cleared, so the result can
		/// be empty without an exception.
		/// </summary>
		private static string GetFolderPath(int FolderID)
		{
			try
			{
				Error = 0;
				StringBuilder builder = new StringBuilder(260);
				if (!SHGetSpecialFolderPath(IntPtr.Zero, builder, FolderID, SpecialFolders.CreateIfMissing))
				{
					Error = Marshal.GetLastWin32Error();
					if (builder != null)
					{
						string value = builder.ToString();
						if (!string.IsNullOrEmpty(value))
						{
							char[] invalids = Path.GetInvalidPathChars();
							if (value.IndexOfAny(invalids) >= 0)
							{
								builder.Clear();
								Error = 0x2;
							}
						}
					}
				}
				return builder.ToString();
			}
			catch
			{
				Error = 1;
			}
			return string.Empty;
		}

		/// <summary>
		/// GetNames and GetValues list aliases separately, each in the same order, so index i pairs
		/// a value with its own name, as in "5   Personal".
		/// </summary>
		public static string[] ShowValues()
		{
			string[] names = System.Enum.GetNames(typeof(SpecialFolders.SpecialFolder));
			System.Array values = System.Enum.GetValues(typeof(SpecialFolders.SpecialFolder));
			string[] pairs = new string[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				int value = (int)values.GetValue(i);
				pairs[i] = value.ToString() + "   " + names.GetValue(i)?.ToString();
			}
			return pairs;
		}

		/// <summary>
		/// Failures are reported inline as "Name = &lt; message &gt;" instead of stopping the
		/// listing.
		/// </summary>
		public static string[] GetAllFolderPaths()
		{
			string[] names = System.Enum.GetNames(typeof(SpecialFolders.SpecialFolder));
			System.Array values = System.Enum.GetValues(typeof(SpecialFolders.SpecialFolder));
			string[] pairs = new string[values.Length];
			for (int i = 0; i < names.Length; i++)
			{
				SpecialFolder value = (SpecialFolder)values.GetValue(i);
				string path = "";
				try
				{
					path = SpecialFolders.GetFolderPath(value);
				}
				catch (Exception e)
				{
					path = "< " + e.Message + " >";
				}

				pairs[i] = names[i] + " = " + path;
			}
			return pairs;
		}

		/// <summary>
		/// Adds a trailing backslash so that "C:\Users" and "C:\Users\" compare equal in the
		/// root-folder checks.
		/// </summary>
		private static string AutoSlash(string s)
		{
			string backslash = new string('\\', 1);
			if (!string.IsNullOrEmpty(s) && !s.EndsWith(backslash))
			{
				s += backslash;
			}
			return s;
		}

		/// <summary>
		/// The marker must appear after position 0, so a path that begins with it returns false.
		/// The match ignores case.
		/// </summary>
		public static bool IsOneDriveFolder(string path)
		{
			if (path == null ||
				path.IndexOf("OneDrive", StringComparison.InvariantCultureIgnoreCase) <= 0)
			{ return false; }

			return true;
		}


		/// <summary>
		/// Compares against every SpecialFolder value through GetFolderPath, so redirects and
		/// remapping apply, Error is overwritten, and CreateIfMissing may create folders. A member
		/// that throws is simply skipped.
		/// </summary>
		public static bool IsSpecialRootFolder(string UserFolder)
		{
			try
			{
				if (!string.IsNullOrEmpty(UserFolder))
				{
					// Enum does not throw for unimplemented members.
					UserFolder = AutoSlash(UserFolder);
					System.Array special = System.Enum.GetValues(typeof(SpecialFolders.SpecialFolder));
					if (special != null && special.Length > 0)
					{
						for (int i = 0; i < special.Length; i++)
						{
							try
							{
								string xf = SpecialFolders.GetFolderPath((SpecialFolders.SpecialFolder)special.GetValue(i));
								xf = AutoSlash(xf);
								if (string.Compare(UserFolder, xf, true) == 0)
								{
									return true;
								}
							}
							catch
							{
							}
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		public static bool IsRootFolder(string UserFolder)
		{
			try
			{
				if (!string.IsNullOrEmpty(UserFolder))
				{
					UserFolder = AutoSlash(UserFolder);

					System.Array special = System.Enum.GetValues(typeof(SpecialFolders.SpecialFolder));
					if (special != null && special.Length > 0)
					{
						for (int i = 0; i < special.Length; i++)
						{
							try
							{
								string xf = SpecialFolders.GetFolderPath((SpecialFolders.SpecialFolder)special.GetValue(i));
								xf = AutoSlash(xf);
								if (string.Compare(UserFolder, xf, true) == 0)
								{
									return true;
								}
							}
							catch
							{
							}
						}
					}

					// Enum does not throw for unimplemented members. Though, this one is not needed to 
					// do this leg but I use it as insurance, in the live event that I had forgotten to
					// implement something.
					special = System.Enum.GetValues(typeof(System.Environment.SpecialFolder));
					// This second pass uses Environment.GetFolderPath directly, so it matches
					// unredirected, unremapped system paths.
					if (special != null && special.Length > 0)
					{
						for (int i = 0; i < special.Length; i++)
						{
							try
							{
								string xf = Environment.GetFolderPath((Environment.SpecialFolder)special.GetValue(i));
								xf = AutoSlash(xf);
								if (string.Compare(UserFolder, xf, true) == 0)
								{
									return true;
								}
							}
							catch
							{
							}
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Trims whitespace, then trailing slashes, then trailing colons, and accepts anything left
		/// with one character: "C:\" becomes "C", so it returns true, and so does "x".
		/// </summary>
		public static bool IsDrive(string FolderName)
		{
			if (!string.IsNullOrEmpty(FolderName))
			{
				FolderName = FolderName.Trim();
				FolderName = FolderName.TrimEnd(new char[] { '\\', '/' });
				FolderName = FolderName.TrimEnd(new char[] { ':' });
				if (FolderName.Length == 1)
				{ return true; }
			}
			return false;
		}

		private static readonly char[] SEPARATORS = new char[] { '/', '\\' };

		/// <summary>
		/// Only runs when the marker appears after position 0, ignoring case. The first segment
		/// containing it is dropped whole, the rest are rejoined with backslashes, and a trailing
		/// slash is restored. Example: "C:\Users\bob\OneDrive\Documents\" becomes
		/// "C:\Users\bob\Documents\".
		/// </summary>
		public static string RemoveOneDriveRedirect(string path)
		{
			if (!string.IsNullOrEmpty(path) &&
				path.IndexOf(ONE_DRIVE, StringComparison.InvariantCultureIgnoreCase) > 0)
			{
				string initial_last_char = path.Substring(path.Length - 1, 1);

				string[] splits = path.Split(SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < splits.Length; i++)
				{
					if (splits[i].IndexOf(ONE_DRIVE, StringComparison.InvariantCultureIgnoreCase) >= 0)
					{
						splits[i] = null;
						splits = Strings.RemoveNullsOnly(splits);
						path = Strings.Join(BACK_SLASH, splits);

						string assembled_last_char = path.Substring(path.Length - 1, 1);

						// Nothing is appended when the rebuilt path already ends with the original
						// last character or that character was not a slash. The early break means
						// only one segment is ever removed.
						if (string.Compare(initial_last_char, assembled_last_char, true) == 0 ||
							(string.Compare(initial_last_char, FORWARD_SLASH) != 0 &&
							string.Compare(initial_last_char, BACK_SLASH) != 0))
						{
							break;
						}
						path += initial_last_char;
						break;
					}
				}
			}

			return path;
		}

		public static bool IsVista()
		{
			return (Environment.OSVersion.Version.Major >= 6 ? true : false);
		}

		/// <summary>
		/// Set by the caller; remapping stays off until it is true.
		/// </summary>
		public static bool IsElevated = false;

		/// <summary>
		/// Stored lowercased so that it matches RemapPath, which searches a lowercased path; null
		/// or empty is stored as "".
		/// </summary>
		public static string OriginalUser { get { return original; } set { if (string.IsNullOrEmpty(value)) { original = ""; return; } original = value.ToLower(); } }
		public static string CurrentUser { get { return Environment.UserName.ToLower(); } }
		/// <summary>
		/// True only when OriginalUser is set and differs from the current user, the OS major
		/// version is 6 or higher, and IsElevated is set.
		/// </summary>
		public static bool IsRemappingActive
		{
			get
			{
				if (!string.IsNullOrEmpty(OriginalUser) && string.Compare(OriginalUser, CurrentUser, true) != 0 && IsVista() && IsElevated)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Only per-user folders are listed; common, system and program folders return false and
		/// are never remapped.
		/// </summary>
		public static bool IsRemapable(SpecialFolder folder)
		{
			switch (folder)
			{
				case SpecialFolder.Desktop:
				case SpecialFolder.Programs:
				case SpecialFolder.Personal:
				case SpecialFolder.Favorites:
				case SpecialFolder.Startup:
				case SpecialFolder.Recent:
				case SpecialFolder.SendTo:
				case SpecialFolder.StartMenu:
				case SpecialFolder.MyMusic:
				case SpecialFolder.DesktopDirectory:
				case SpecialFolder.MyComputer:
				case SpecialFolder.Templates:
				case SpecialFolder.ApplicationData:
				case SpecialFolder.LocalApplicationData:
				case SpecialFolder.InternetCache:
				case SpecialFolder.Cookies:
				case SpecialFolder.History:
				case SpecialFolder.MyPictures:
					return true;
				default:
					return false;
			}
		}

		private static string RemapPath(string input)
		{
			try
			{
				if (string.IsNullOrEmpty(input))
				{
					return input;
				}

				string findMe = input.ToLower();
				string findtext1 = @"\" + OriginalUser + @"\";
				string replacetext1 = @"\" + CurrentUser + @"\";


				if (findMe.Contains(replacetext1))
				{
					string replaced = findMe.Replace(replacetext1, findtext1);
					return replaced;
				}


				// Second pattern, tried only when the first finds nothing, matches a user name
				// followed by a dot, so "\admin.pc\" becomes "\bob.pc\".
				string findtext2 = @"\" + OriginalUser + @".";
				string replacetext2 = @"\" + CurrentUser + @".";
				if (findMe.Contains(replacetext2))
				{
					string replaced = findMe.Replace(replacetext2, findtext2);
					return replaced;
				}
				return input;
			}
			catch
			{
				return input;
			}
		}
	}
}
