using System;
using System.IO;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace UtilityCommon
{
	public static class FileProperties
	{
		static readonly FileSystemRights READ_WRITE_PERMISSIONS =
		  FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData
		 | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
		 | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes
		 | FileSystemRights.ReadPermissions;

		static readonly FileSystemRights FULLCONTROL_PERMISSIONS =
		  FileSystemRights.FullControl;

		/// <summary>
		/// Grants Everyone full control over the file, creating the file first if it does not exist.
		/// Returns True if the rule was applied.
		/// </summary>
		/// <param name="FileName">full path to a file</param>
		public static bool AllowEveryoneFullControl(string FileName)
		{
			string Error;
			return AllowEveryoneFullControl(FileName, out Error);
		}

		public static bool AllowEveryoneFullControl(string FileName, out string Error)
		{
			Error = null;
			bool Success = false;
			try
			{
				// The access rule needs an existing file, so a missing one is created first.
				if (!File.Exists(FileName)) { CreateFile(FileName); }

				FileSystemAccessRule Rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow);
				AccessControlSections Sections = AccessControlSections.Access;

				// Only the access section is read and written back, so owner, group and audit
				// settings are left as they are.
				FileSecurity Security = File.GetAccessControl(FileName, Sections);
				AuthorizationRuleCollection Rules1 = Security.GetAccessRules(true, true, typeof(NTAccount));

				int Count1 = Rules1.Count;
				Security.AddAccessRule(Rule);
				File.SetAccessControl(FileName, Security);

				Security = null;
				// The reread and both rule counts are never checked; success depends only on no
				// exception being thrown.
				Security = File.GetAccessControl(FileName, Sections);
				AuthorizationRuleCollection Rules2 = Security.GetAccessRules(true, true, typeof(NTAccount));
				int Count2 = Rules2.Count;
				Success = true;
			}
			catch (IdentityNotMappedException ex)
			{
				if (ex != null) { Error = ex.Message; }
			}
			catch (Exception ex)
			{
				if (ex != null) { Error = ex.Message; }
			}
			return Success;
		}

		private static void CreateFile(string FileName)
		{
			FileStream Stream = null;
			StreamWriter Writer = null;
			try
			{
				// Append mode creates the file if absent and never truncates content written in
				// the meantime.
				Stream = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				Writer = new StreamWriter(Stream);
				Writer.WriteLine(" ");
			}
			finally
			{
				try { if (Writer != null) { Writer.Flush(); Writer.Close(); } }
				catch { }

				try { if (Stream != null) { Stream.Close(); } }
				catch { }
			}
		}

		/// <summary>
		/// Determines whether an explicit ACE rule has been added to the DACL stating that
		/// Users have READ, WRITE and EXEUTE access to file
		/// </summary>
		/// <returns>
		/// True - only if value was successfully determined and there is an explicit ACE rule present
		/// False - no such explicit ACE rule is present
		/// null - the value could not be determined
		/// </returns>
		public static bool? HasAllowEveryoneReadWriteRule(string FileName)
		{
			return HasAllowEveryoneSpecifiedRule(FileName, READ_WRITE_PERMISSIONS);
		}

		/// <summary>
		/// Determines whether an explicit ACE rule has been added to the DACL stating that
		/// Users have COMPLETE CONTROL access to a file
		/// </summary>
		/// <returns>
		/// True - only if value was successfully determined and there is an explicit ACE rule present
		/// False - no such explicit ACE rule is present
		/// null - the value could not be determined
		/// </returns>
		public static bool? HasAllowEveryoneFullControlRule(string FileName)
		{
			return HasAllowEveryoneSpecifiedRule(FileName, FULLCONTROL_PERMISSIONS);
		}

		/// <summary>
		/// Probes by adding a world-allow rule to an in-memory copy of the DACL and never saving
		/// it: if the rule count grows, no matching rule existed; if it merges into an existing
		/// rule, the explicit match count tells.
		/// </summary>
		private static bool? HasAllowEveryoneSpecifiedRule(string FileName, FileSystemRights SPECIFIED_PERMISSIONS)
		{
			bool? retval = null;
			try
			{
				if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
				{
					AccessControlSections Sections = AccessControlSections.Access;

					FileSecurity Security = File.GetAccessControl(FileName, Sections);
					AuthorizationRuleCollection Before = Security.GetAccessRules(true, true, typeof(NTAccount));
					int CountBefore = Before.Count;

					FileSystemAccessRule Rule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), SPECIFIED_PERMISSIONS, AccessControlType.Allow);
					Security.AddAccessRule(Rule);

					AuthorizationRuleCollection After = Security.GetAccessRules(true, true, typeof(NTAccount));
					int CountAfter = After.Count;

					// A count that grows means the new rule could not merge with any existing
					// Everyone allow entry, so the file has no such rule.
					if (CountAfter > CountBefore)
					{
						retval = false;
					}
					else if (CountAfter == CountBefore)
					{
						// Equal totals mean the rule merged; an unchanged, non-zero count of
						// exact-mask entries means one with these rights was already present.
						int BeforeRuleCount = CountExplicitOccurancesOfPermissions(Before, SPECIFIED_PERMISSIONS);
						int AfterRuleCount = CountExplicitOccurancesOfPermissions(After, SPECIFIED_PERMISSIONS);

						retval = (BeforeRuleCount > 0 && BeforeRuleCount == AfterRuleCount);
					}
					After = null;
					Before = null;
				}
			}
			catch { } // I am eating exceptions here, rather than pass IdentityNotMappedException to caller, etc. This doesn't seem right but this is what the app was doing
			return retval;
		}

		private static int CountExplicitOccurancesOfPermissions(AuthorizationRuleCollection rules, FileSystemRights SPECIFIED_PERMISSIONS)
		{
			int nRuleCount = 0;
			try
			{
				if (rules != null)
				{
					foreach (object objRule in rules)
					{
						FileSystemAccessRule Rule = objRule as FileSystemAccessRule;
						if ((Rule != null) && (Rule.AccessControlType == AccessControlType.Allow))
						{
							// Only an exact rights match (the synchronize right aside) counts; a rule
							// granting a superset such as full control is not counted for the
							// read/write mask.
							if ((Rule.FileSystemRights | FileSystemRights.Synchronize) == (SPECIFIED_PERMISSIONS | FileSystemRights.Synchronize))
							{
								nRuleCount += 1;
							}
						}
					}
				}
			}
			catch { }
			return nRuleCount;
		}

		/// <summary>
		/// Package up the Version from GetVersionInfo (Version = aa.bb)
		/// </summary>
		public static Version Version2(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						return new Version(res.FileMajorPart, res.FileMinorPart);
					}
				}
				catch
				{
				}
			}
			return new Version(0, 0);
		}

		/// <summary>
		/// Like Version() (this != aa.bb.cc.dd)
		/// </summary>
		public static Version Version3(string FileName)
		{
			return Version(FileName);
		}

		/// <summary>
		/// Package up the Version from GetVersionInfo (this = aa.bb.cc)
		/// </summary>
		public static Version Version(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						return new Version(res.FileMajorPart, res.FileMinorPart, res.FileBuildPart);
					}
				}
				catch
				{
				}
			}
			return new Version(0, 0, 0);
		}

		/// <summary>
		/// Package up the Version from GetVersionInfo (Version = aa.bb.cc.dd)
		/// </summary>
		public static Version Version4(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						return new Version(res.FileMajorPart, res.FileMinorPart, res.FileBuildPart, res.FilePrivatePart);
					}
				}
				catch
				{
				}
			}
			// On failure this returns three parts while success gives four, so a missing file
			// compares as less than any real file of version 0.0.0.0.
			return new Version(0, 0, 0);
		}

		/// <summary>
		/// Positive when the left file has the higher four-part version; an unreadable file counts
		/// as 0.0.0.
		/// </summary>
		public static int CompareVersion4(string lhs_file, string rhs_file)
		{
			Version Newer = FileProperties.Version4(lhs_file);
			Version Older = FileProperties.Version4(rhs_file);
			return Newer.CompareTo(Older);
		}

		/// <summary>
		/// Package up the ProductVersion from GetVersionInfo (ProductVersion = aa.bb.cc.dd)
		/// </summary>
		public static string ProductVersion(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						return res.ProductVersion;
					}
				}
				catch
				{
				}
			}
			return "";
		}

		/// <summary>
		/// Package up the FileVersion from GetVersionInfo (FileVersion = aa.bb.cc.dd)
		/// </summary>
		public static string FileVersion(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						return res.FileVersion;
					}
				}
				catch
				{
				}
			}
			return "";
		}

		/// <summary>
		/// Retrieve build info from FileVersionInfo properties
		/// </summary>
		public static string FileVersionFromParts(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
					if (res != null)
					{
						int nMajor = res.FileMajorPart;
						int nMinor = res.FileMinorPart;
						int nBuild = res.FileBuildPart;
						int nPrivate = res.FilePrivatePart;
						string retval = string.Format("{0}.{1}.{2}.{3}", nMajor, nMinor, nBuild, nPrivate);
						// An all-zero version means the file has no numeric version, so it is
						// reported as empty, like a missing file.
						if (string.Compare(retval, "0.0.0.0", true) == 0)
						{ retval = ""; }
						return retval;
					}
				}
				catch
				{
				}
			}
			return "";
		}

		/// <summary>
		/// Package up the Description (FileVersion metadata) from GetVersionInfo
		/// </summary>
		public static string Description(string FileName)
		{
			return Description(FileName, "Unknown");
		}

		/// <summary>
		/// Package up the Description (FileVersion metadata) from GetVersionInfo
		/// </summary>
		/// <param name="Default">returned in any error occurs</param>
		public static string Description(string FileName, string Default)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileInfo Info = new FileInfo(FileName);
					if (Info != null)
					{
						FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
						if (res != null)
						{
							// This can be null when the file has no description, so the default is
							// not guaranteed.
							return res.FileDescription;
						}
					}
				}
				catch
				{
				}
			}
			return Default;
		}

		public static bool IsSpecialBuild(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileInfo Info = new FileInfo(FileName);
					if (Info != null)
					{
						FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
						if (res != null)
						{
							return res.IsSpecialBuild;
						}
					}
				}
				catch
				{
				}
			}
			return false;
		}

		public static string SpecialBuild(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileInfo Info = new FileInfo(FileName);
					if (Info != null)
					{
						FileVersionInfo res = FileVersionInfo.GetVersionInfo(FileName);
						if (res != null)
						{
							return res.SpecialBuild;
						}
					}
				}
				catch
				{
				}
			}
			return "";
		}

		public static DateTime LastModified(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileInfo Info = new FileInfo(FileName);
					if (Info != null)
					{
						return Info.LastWriteTime;
					}
				}
				catch
				{
				}
			}
			return DateTime.MinValue;
		}

		public static long Length(string FileName)
		{
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
			{
				try
				{
					FileInfo Info = new FileInfo(FileName);
					if (Info != null)
					{
						return Info.Length;
					}
				}
				catch
				{
				}
			}
			return 0L;
		}

		/// <summary>
		/// This attempts to generate a Sha fingerprint for the given file
		/// </summary>
		public static string FileSHA(string file)
		{
			// Unlike the other members this throws on a missing or locked file. The result is 64
			// uppercase hex characters with no dashes.
			using (FileStream Stream = File.OpenRead(file))
			{
				var SHA = new SHA256Managed();
				var CheckSumBytes = SHA.ComputeHash(Stream);
				string HashChecksum = BitConverter.ToString(CheckSumBytes).Replace("-", string.Empty);
				return HashChecksum;
			}
		}
	}
}
