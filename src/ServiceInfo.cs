/*
 * State of one Windows service: its names, an optional controller object and a running flag.
 */
using System;
using System.ServiceProcess;

namespace UtilityCommon
{
	public class ServiceInfo
	{
		public string DisplayName;
		public string ServiceName;
		public ServiceController scService;
		public Boolean IsRunning;

		public ServiceInfo()
		{
			DisplayName = "";
			ServiceName = "";
			scService = null;
			IsRunning = false;
		}
	}
}
