/*
 * Runs Visual Studio detection over a fixed list of version codes. Accepted results go into a
 * static SortedList keyed by each result's SortedArrayKey. Detect resets the message list, then
 * runs a registry pass followed by an environment pass. Each pass creates a VisualStudioBase for
 * each eligible code, fills its fields, lets it score itself, and stores it if it reports
 * installed. The environment pass can replace a stored result with one that has a higher first
 * score. Static queries read the same list, so they reflect the latest constructor and Detect
 * calls. Progress lines collect in Msgs; errors and the start notice go to the static MsgEvent.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;

using System.Xml.XPath;
using System.Xml.Schema;

using System.Collections;
using System.Xml.Serialization;

using System.Management;
using Microsoft.Win32;

namespace UtilityCommon 
{
#region  Class VisualStudioMgr

public class VisualStudioMgr : IMedic
{
    //--------------- members --------------------------//

    public static   VisualStudioMgr Instance { get; private set; } = null; 

    /// <summary>
    /// Static, so it is shared by every instance and by the static queries. Each constructor call
    /// replaces it with an empty list.
    /// </summary>
    private static SortedList       Versions;


    /// <summary>
    /// Both passes scan in this order. In the registry pass, when two codes yield the same
    /// SortedArrayKey, the one earlier in this array is kept.
    /// </summary>
    private static eVSVersion[] VersionsToScan = new eVSVersion[]
    { 
		eVSVersion.VS2002,
		eVSVersion.VS2003,
		eVSVersion.VS2005PPE,
		eVSVersion.VS2005,
		eVSVersion.VS2008PPE,
		eVSVersion.VS2008,
		eVSVersion.VS2010Express,
		eVSVersion.VS2010PPE,
		eVSVersion.VS2010,
		eVSVersion.VS2012Express,
		eVSVersion.VS2012PPE,
		eVSVersion.VS2012,
		eVSVersion.VS2013Express,
		eVSVersion.VS2013PPE,
		eVSVersion.VS2013,
		eVSVersion.VS2015PPE,
		eVSVersion.VS2015Express,
		eVSVersion.VS2015Community,
		eVSVersion.VS2015,
    };

   
	private const string Tab1    = "   ";
	private const string Tab2    = Tab1 + Tab1;
	
	/// <summary>
	/// Returns the live static list rather than a copy, so callers see later additions and
	/// replacements.
	/// </summary>
	public SortedList   InstalledVersions
    {
        get
        {
	        return Versions;
        }
    }


	public ArrayList Msgs { get; private set; }

	//--------------- constructors --------------------------//

	public VisualStudioMgr()
    {
		Msgs     = new ArrayList();
		// 30 is only the initial capacity; the list grows past it as needed.
		Versions = new SortedList(30);

		Instance = this;
	}

	//--------------- methods --------------------------//
	
	public void Detect() 
	{
		// This notice goes through MsgEvent, not into Msgs.
		ShowInfo("Detecting Visual Studio 2002 - 2015 versions...");
		
		// A fresh list drops the previous run's messages. Versions is not cleared, so entries from
		// an earlier Detect on the same instance remain.
		Msgs = new ArrayList();
		ShowLine(Msgs);
		ShowInfo(Msgs, "Detected Visual Studio 2002 - 2015 versions", true);
		
		// The registry pass must run first, because the environment pass compares its results
		// against entries already stored.
		DetectFromRegistry();
		DetectFromEnvironment();
	}

	
	private void DetectFromRegistry() 
	{
		ShowInfo(Msgs, Tab1 + "From registry...");
		
		foreach (eVSVersion version_code in VersionsToScan)
		{
			try
			{
				if  (version_code.CanDetectFromRegistry())
				{
                    VisualStudioBase detected = VisualStudioBase.Create(version_code);
                    if (detected != null) 
                    {	detected.SetFromRegistry();
					    detected.Detect();
					    if (!detected.IsInstalled)
					    {
						    // The {1,2} and {2,2} specifiers right-align each score in two
						    // characters. For example, scores 7 and 12 print as [scored  7 of 12].
						    ShowInfo(Msgs, 
							    string.Format("{0}Rejected:  [scored {1,2} of {2,2}]   {3}",
							    Tab2,  detected.Score1, detected.Score2, detected.Name));
					    }
					    else
					    {
						    // SortedList.Add throws on a duplicate key, so the first installed
						    // result for a key is kept and later ones are dropped without a
						    // message.
						    if (!Versions.Contains(detected.SortedArrayKey))
						    {
							    ShowInfo(Msgs, 
								    string.Format("{0}Detected:  [scored {1,2} of {2,2}]   {3}",
								    Tab2, detected.Score1, detected.Score2, detected.Name));
							    
							    Versions.Add(detected.SortedArrayKey, detected);
						    }
					    }
                    }
				}
			}
			catch (Exception e)
			{
				// Errors go through MsgEvent with no link rather than into Msgs. The loop goes on
				// to the next version code.
				ShowError(null, string.Format("{0}Error detecting {1}. {2}", 
					Tab1, version_code, e.Message));
			}
		}
	}
	

	private void DetectFromEnvironment() 
	{
		ShowInfo(Msgs, Tab1 + "From environment...");
		
		VisualStudioBase version;

		foreach (eVSVersion version_code in VersionsToScan)
		{
			try
			{
				if (version_code.CanDetectFromEnvironment())
				{
					VisualStudioBase detected = VisualStudioBase.Create(version_code);
					
					if (detected != null) 
					{	detected.SetFromEnv();
						detected.Detect();

						// Read once so the same key is used for the lookup, the replacement and
						// the CanAdd step below.
						string sortedArrayKey = detected.SortedArrayKey;

						if (!detected.IsInstalled)
						{
							ShowInfo(Msgs, 
								string.Format("{0}Rejected:  [scored {1,2} of {2,2}]   {3}",
								Tab2, detected.Score1, detected.Score2, detected.Name));
						}
						else
						{
							if (!Versions.Contains(sortedArrayKey))
							{
								ShowInfo(Msgs, 
									string.Format("{0}Detected:  [scored {1,2} of {2,2}]   {3}",
									Tab2, detected.Score1, detected.Score2, detected.Name));
								
								Versions.Add(sortedArrayKey, detected);
							}
							else
							{
								int index = Versions.IndexOfKey(sortedArrayKey);
								version = (VisualStudioBase)Versions.GetByIndex(index);
								if (version != null)
								{
									// A replacement needs a strictly higher first score. On a tie
									// the entry already stored, usually from the registry pass, is
									// kept.
									if (detected.Score1 > version.Score1)
									{
										// The old entry is removed before adding, because Add
										// would throw on the existing key.
										Versions.Remove(sortedArrayKey);
										
										ShowInfo(Msgs, 
											string.Format("{0}Updated:   [scored {1,2} of {2,2}]   {3}",
											Tab2, detected.Score1, detected.Score2, detected.Name));

										Versions.Add(sortedArrayKey, detected);
									}
								}
							}
						}

						// When CanAdd allows it, a result is stored under its key even if it was
						// rejected as not installed, provided nothing is stored there yet.
						if (CanAdd())
						{
							if (!Versions.Contains(sortedArrayKey))
							{
								Versions.Add(detected.SortedArrayKey, detected);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ShowError(null, string.Format("{0}Error detecting {1}. {2}", 
					Tab1, version_code, e.Message));
			}
		}
	}
	

	public void GetConflicts()
	{
		// Iterates in sorted key order. A failure on one entry is swallowed so the rest are still
		// processed.
		if (Versions == null || Versions.Count == 0) return;

		for (int i = 0; i < Versions.Count; i++)
		{
			try
			{
				VisualStudioBase version = (VisualStudioBase)Versions.GetByIndex(i);
				version.GetConflicts();
			}
			catch
			{
			}
		}
	}

	
	public void Display()
	{
		if (Versions == null || Versions.Count == 0) return;
		for (int i = 0; i < Versions.Count; i++)
		{
			try
			{
				VisualStudioBase version = (VisualStudioBase)Versions.GetByIndex(i);
				version.Display();			
			}
			catch
			{
			}
		}
	}
	
	
	//--------------- properties --------------------------//
	
	public static bool IsAnyInstalled 
	{ 
		get 
		{
			try
			{
				if (Versions != null && Versions.Count > 0)
				{
					foreach (DictionaryEntry version_obj in Versions) 
					{
						VisualStudioBase version = (VisualStudioBase)version_obj.Value;
						if (version != null && version.IsInstalled) 
						{
							return true;
						}
					}
				}
			}
			catch
			{
			}
		
			return false;
		} 
	}

	public static bool IsInstalled(eVSVersion VersionCode) 
	{
		try
		{
			if (Versions != null && Versions.Count > 0)
			{
				foreach (DictionaryEntry version_obj in Versions) 
				{
					VisualStudioBase version = (VisualStudioBase)version_obj.Value;
					if (version != null && version.VS_Version == VersionCode && version.IsInstalled) 
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		
		return false;
	}

	public static bool IsXxxxOrBetterInstalled(eVSVersion MinVersionCode) 
	{
		try
		{
			// Compares the enum's integer values, so a version counts as "better" whenever its
			// code is numerically at least the minimum and it reports installed.
			int test_code = (int)MinVersionCode;
			if (Versions != null && Versions.Count > 0)
			{
				foreach (DictionaryEntry version_obj in Versions) 
				{
					VisualStudioBase version = (VisualStudioBase)version_obj.Value;
					if (version !=  null && (int)version.VS_Version >= test_code && version.IsInstalled) 
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		
		return false;
	}

	
    //----------------- private methods --------------------//

	private bool CanAdd() 
	{
		// The answer depends only on the current Windows user name, passed to the Hosts check.
		if (Hosts.IsUserNorvivel(Environment.UserName)) return true; 
		
		return false;
	}
	
	//----------------- msg routines --------------------------//

	private void ShowLine(ArrayList m) 
	{
		if (m == null) return;
		m.Add(new MsgEventArgs(MsgCategory.Info, " ")); 
	}
	
	private void ShowInfo(ArrayList m, string msg, bool IsBold) 
	{
		// These overloads only append to the list they are given; nothing is raised through
		// MsgEvent.
		if (m == null) return;
		m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold)); 
	}

	private void ShowInfo(ArrayList m, string msg) 
	{
		if (m == null) return;
		m.Add(new MsgEventArgs(MsgCategory.Info, msg)); 
	}

	public delegate void  MsgEventHandler(object sender, MsgEventArgs args);
	public static event   MsgEventHandler MsgEvent;
	
	protected void OnMsg(MsgEventArgs args)
	{
		try
		{
			// Copies the handler to a local first, so an unsubscribe between the null check and
			// the call cannot leave it null. Exceptions thrown by handlers are swallowed.
			MsgEventHandler handler = MsgEvent;
			if (handler != null && args != null)
			{
				handler(this, args);
			}
		}
		catch
		{
		}
	}
		
	//----------------- private msg routines --------------------------//

    private void ShowMsg(MsgEventArgs args)
    {
	    OnMsg(args);
    }

    private void ShowLine() 
    {
	    ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
    }
	
    private void ShowInfo(string msg, bool IsBold) 
    {
	    ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
    }
    private void ShowInfo(string msg) 
    {
	    ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
    }

    protected void ShowError(object link, string msg) 
    {
	    ShowMsg(new  MsgEventArgs(link, MsgCategory.Error, msg));
    }

    private void ShowCaution(string msg) 
    {
	    ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg));
    }

    private void ShowHint(string msg) 
    {
	    ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg));
    }
}

#endregion

 
}
