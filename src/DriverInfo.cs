/*
 * Read-only record describing one driver, with every value held as a string. The fields are set
 * only through the constructors: the parameterless form leaves them all null, and the second form
 * assigns them in a fixed positional order.
 */
namespace UtilityCommon
{
	public class DriverInfo
	{
		public string   Description			{ get; private set; }
		public string	DisplayName			{ get; private set; }
		public string   Name				{ get; private set; }
		public string	DriverVersion		{ get; private set; }
		public string	PathName			{ get; private set; }
		public string	Started				{ get; private set; }
		public string   StartMode			{ get; private set; }
		public string   StartName			{ get; private set; }
		public string   State				{ get; private set; }
		public string   Status				{ get; private set; }
		
		public DriverInfo()
		{
			Description		= null;
			DisplayName		= null;
			Name			= null;
			DriverVersion	= null;
			PathName		= null;
			Started			= null;
			StartMode		= null;
			StartName		= null;
			State			= null;
			Status			= null;
		}
		/// <summary>
		/// Arguments are positional and all strings, so swapping two of them compiles silently; the
		/// order is description, display name, name, version, path, started, mode, start name,
		/// state, status.
		/// </summary>
		public DriverInfo(string desc
				, string disp
				, string name
				, string driver_version
				, string path
				, string started
				, string mode
				, string startName
				, string state
				, string status
				)
		{
			Description		= desc;
			DisplayName	    = disp;
			Name			= name;
			DriverVersion	= driver_version;
			PathName		= path;
			Started			= started;
			StartMode		= mode;
			StartName		= startName;
			State			= state;
			Status			= status;
		}

	}
}
