/*
 * Tracks one update by its KB name and whether it is installed.
 */
using System;

namespace UtilityCommon
{
	public class UpdatesInfo
	{
		public string KBName;
		public Boolean IsInstalled;

		public UpdatesInfo()
		{
			KBName = "";
			IsInstalled = false;
		}
	}
}
