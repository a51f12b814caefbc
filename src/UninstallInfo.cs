/*
 * One entry from the installed-program list. DisplayNameAndVersion appends the version only when
 * the name does not already contain it.
 */
using System;
using System.Linq;

namespace UtilityCommon
{
	public class UninstallInfo
	{
		public string DisplayName;
		public string DisplayVersion;
		public string InstallLocation;
		public string ProgramSize;
		public string SortKey;

		public string DisplayNameAndVersion
		{
			get
			{
				string res = DisplayName;
				if (!string.IsNullOrEmpty(DisplayVersion))
				{
					// For example, "Tool" with version "2.1" gives "Tool 2.1", but "Tool 2.1"
					// stays unchanged. DisplayName must not be null when a version is set.
					if (!res.Contains(DisplayVersion))
					{
						res = res + " " + DisplayVersion;
					}
				}
				return res;
			}
		}

		public UninstallInfo()
		{
			DisplayName = "";
			DisplayVersion = "";
			InstallLocation = "";
			ProgramSize = "_??";
			SortKey = "";
		}
	}
}
