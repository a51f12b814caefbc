/*
 * One search hit in a common shape, built from an installed program, a process or a service. The
 * factories set Kind to a fixed label and copy only the fields that source has; a null source
 * leaves the defaults in place.
 */
namespace UtilityCommon
{
	public class SearchResultInfo
	{
		public string Kind			{ get; private set; }
		public string Name			{ get; private set; }
		public string DisplayName	 { get; private set; }
		public string DisplayVersion	 { get; private set; }
		public string Location	 { get; private set; }
		public bool IsRunning		{ get; private set; }

		/// <summary>
		/// Name is assigned twice and ends up null, together with Kind and Location. DisplayName
		/// and DisplayVersion start as empty strings, and IsRunning starts false.
		/// </summary>
		public SearchResultInfo()
		{
			Name = "";
      DisplayName = "";
      DisplayVersion = "";
      Kind = null;
			Name = null;
			Location = null;
			IsRunning = false;
    }

    public static SearchResultInfo CreateUninstall(UninstallInfo info)
    {
      SearchResultInfo res = new SearchResultInfo();
      res.Kind = "installed program";
      if (info != null)
      {
        res.Name = info.DisplayName;
        // Uses the combined name-and-version text, which avoids repeating a version already
        // present in the name.
        res.DisplayName = info.DisplayNameAndVersion;
        res.DisplayVersion = info.DisplayVersion;
        res.Location = info.InstallLocation;
      }
      return res;
    }
    public static SearchResultInfo CreateProcess(ProcessInfo info)
    {
      SearchResultInfo res = new SearchResultInfo();
      res.Kind = "process";
      if (info != null)
      {
        res.Name = info.ProcessName;
        res.DisplayName = info.ProcessTitle;
        res.Location = info.ModuleFileName;
        // A process result counts as running only when process info was given.
        res.IsRunning = true;
      }
      return res;
    }
    public static SearchResultInfo CreateService(ServiceInfo info)
    {
      SearchResultInfo res = new SearchResultInfo();
      res.Kind = "service";
      if (info != null)
      {
        // Services carry no location or version, so those keep their defaults.
        res.Name = info.ServiceName;
        res.DisplayName = info.DisplayName;
        res.IsRunning = info.IsRunning;
      }
      return res;
    }
	}
}
