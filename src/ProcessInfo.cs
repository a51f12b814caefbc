/*
 * Collected details of one running process and its main module. HasInfo decides whether the
 * process yields anything usable; the constructor starts every text field as an empty string.
 */
using System;

namespace UtilityCommon
{
	public class ProcessInfo
	{
		public string ProcessName;
		public string ProcessTitle;
		public Boolean HasMainModule;
		public string ModuleName;
		public string ModuleFileName;
		public string ModuleFileVersionInfo;

		public ProcessInfo()
		{
			ProcessName = "";
			ProcessTitle = "";
			HasMainModule = false;
			ModuleName = "";
			ModuleFileName = "";
			ModuleFileVersionInfo = "";
		}

		public Boolean HasInfo
		{
			get
			{
				// A module name or module file name alone is enough to count as having
				// information.
				if ( !string.IsNullOrEmpty(ModuleName)     
						 ){ return true; }
				if ( !string.IsNullOrEmpty(ModuleFileName) 
						 ){ return true; }
        if (!string.IsNullOrEmpty(ProcessName))
        {
          // A process known only by name counts unless that name is exactly "rundll32", in any
          // case.
          if (string.Compare(ProcessName, "rundll32", ignoreCase: true) == 0)
          {
            return false;
          }
          return true;
        }
        return false;
			}
		}
	}
}
