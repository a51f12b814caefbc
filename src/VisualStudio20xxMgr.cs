using Microsoft.Win32;
using System;
using System.Collections;
using System.IO;

namespace UtilityCommon
{
////////////////////////////////////////
	public class VisualStudio20xxMgr : IMedic
	{
	////////////////////////////////////////
	//	private vars
		private static SortedList Versions;
	////////////////////////////////////////
	/// <summary>List of detected VS versions (of type VisualStudioMgrData) in sorted order</summary>
		public SortedList InstalledVersions
			{
			get { return Versions; }
			}
		public System.Collections.ArrayList Msgs
			{
			get; private set;
			}
		public VisualStudio20xxMgr()
			{
			Msgs = new System.Collections.ArrayList();
			// Versions is static, so each new manager empties the list that the static queries
			// (IsAnyInstalled, IsInstalled, IsXxxxOrBetterInstalled) read. Those queries always
			// see the most recently constructed manager's results.
			Versions = new SortedList(20);
			Instance = this;
			}
	////////////////////////////////////////
	/// <summary>Called to populate the VS version list</summary>
	/// <returns>The SortedList of installed VS versions is populated, sorted by Rejection flag, and highest to lowest VS version, add the highest pass to lowest pass for each version</returns>
		public void Detect()
			{
			ShowInfo("Detecting Visual Studio 2017 - 2026 versions...");
			// Msgs is replaced on every Detect, so messages from an earlier run are dropped. The
			// heading above goes out through MsgEvent straight away, while everything after it is
			// only buffered in Msgs.
			Msgs = new System.Collections.ArrayList();
			ShowLine(Msgs);
			ShowInfo(Msgs, "Detected Visual Studio 2017 - 2026 versions", true);
			ShowInfo(Msgs, Tab1 + "From registry:");
			DetectFrom_HKLM_VisualStudioKeys();
			DetectFrom_HKCR_VisualStudioFileExtensions();
			}
		private static readonly string HKLM_MICROSOFT_PATH = "SOFTWARE\\Microsoft";
		private static readonly string VISUALSTUDIO_ = "VisualStudio_".ToLower();
		private static readonly string WD_EXPRESS_ = "WDExpress_".ToLower();
		private static readonly string CAPABILITIES = "Capabilities";
		private static readonly string APPLICATION_DESCRIPTION = "ApplicationDescription";
		private static readonly string APPLICATION_NAME = "ApplicationName";
		////////////////////////////////////////
		private void DetectFrom_HKLM_VisualStudioKeys()
			{
			// Any exception ends the whole registry scan silently. Versions already added by then
			// stay in the list.
			try
				{
				////////////////
				// Init locals
				RegistryKey regHive = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
				RegistryKey regMicrosoft = null;
				////////////////
				// Process the HKLM\SOFTWARE\Microsoft\VisualStudio_XX.X_xxxxxx keys
				regMicrosoft = regHive.OpenSubKey(HKLM_MICROSOFT_PATH, false);
				if(regMicrosoft != null)
					{
					string[] aRegKeys = regMicrosoft.GetSubKeyNames();

					if(Strings.IsNullOrEmpty(aRegKeys) == false)
						{
						foreach(string s in aRegKeys)
							{
							if(String.IsNullOrEmpty(s) == false)
								{
								// The prefixes are stored lowercased, so the key name is
								// lowercased before comparing, making the match case-insensitive.
								// The HexID taken from sRegKey is therefore lowercase too.
								string sRegKey = s.ToLower();

								if(sRegKey.StartsWith(VISUALSTUDIO_) || sRegKey.StartsWith(WD_EXPRESS_))
									{
									RegistryKey regProductAndID = regMicrosoft.OpenSubKey(s, false);
									
									if(regProductAndID != null)
										{
										RegistryKey regCapabilities = regProductAndID.OpenSubKey(CAPABILITIES, false);
										regProductAndID.Close();
										
										if(regCapabilities != null)
											{
											string ApplicationDescription = (string)regCapabilities.GetValue(APPLICATION_DESCRIPTION);
											string ApplicationName = (string)regCapabilities.GetValue(APPLICATION_NAME);
											regCapabilities.Close();

											if(String.IsNullOrEmpty(ApplicationDescription) == false)
												{
												// HexID is the "36202E70" in "VisualStudio_15.0_36202E70".   Only needed to identify VS20xx folder versions because all VS20xx folder versions have the same registry entries
												string ProductHexID = GetHexIDFromName(sRegKey);
												
												////////
												// Process the VS20xx default install path in registry "InstallDir" and when that fails...

												VS20xxInfo PathYearEdition = VisualStudio20xxBase.ProcessDefaultFolderInstallation(ApplicationDescription);
												
												// The custom-folder lookup runs only when the
												// default-folder lookup does not report a default
												// installation.
												if(PathYearEdition.IsDefaultFolderInstallation == false)
													{
													////////
													// When the default install path fails, process the VS20xx custom install path in registry "ApplicationIcon" and when that fails...

													PathYearEdition = VisualStudio20xxBase.ProcessCustomFolderInstallation(ApplicationDescription, ApplicationName);
													}
												
												eVSVersion VSVersion = VisualStudio20xxBase.GetVSVersion(PathYearEdition.Year, PathYearEdition.Edition);

												if(PathYearEdition != null)
													{
													string[] VersionFolders = GetVersionFolderNames(PathYearEdition.InstallFolder);

													// With no MSVC version folders the edition is still
													// registered once, with a null VersionFolder. This
													// way an install without C++ tools is not lost.
													if(Strings.IsNullOrEmpty(VersionFolders))
														{
														// Update this edition reg keys VS version
														string VersionFolder = null;
														DetectAndRegister(VSVersion, PathYearEdition, ProductHexID, ApplicationDescription, VersionFolder);
														}
													else
														{
														// Update this edition reg keys VS version
														foreach(string VersionFolder in VersionFolders)
															{
															// Every version folder yields its own candidate
															// under the same edition. Those candidates compete
															// for a single SortedArrayKey slot in
															// DetectAndRegister.
															DetectAndRegister(VSVersion, PathYearEdition, ProductHexID, ApplicationDescription, VersionFolder);
															}
														}
													}
												} //  if(String.IsNullOrEmpty(ApplicationDescription) == false)
											} // if(regCapabilities != null)
										} // if(regProductAndID != null)
									} // if(sRegKey.StartsWith(VISUALSTUDIO_))
								} // if(String.IsNullOrEmpty(s) == false)
							} // foreach
						} // 	if(Strings.IsNullOrEmpty(aRegKeys) == false)
					regMicrosoft.Close();
					} // if(regMicrosoft != null)
				}
			catch
				{
				}
			} // DetectFrom_HKLM_VisualStudioKeys
		////////////////////////////////////////
		private void DetectFrom_HKCR_VisualStudioFileExtensions()
			{

			}
		////////////////////////////////////////
		private void DetectAndRegister(eVSVersion vsversion, VS20xxInfo PathYearEdition, string VSHexID, string ApplicationDescription, string VersionFolder)
			{
			// Create may return null, and SetFromInfo may return false. Either way the candidate
			// is skipped with no message.
			VisualStudio20xxBase VSinfo = VisualStudio20xxBase.Create(vsversion, PathYearEdition.Year);

			if(VSinfo != null && VSinfo.SetFromInfo(VSHexID, PathYearEdition, VersionFolder))
				{
				VSinfo.Detect();

				try
					{
					// Rejected candidates are still logged with their scores. Whether they reach
					// the list depends only on IsDisplayed.
					if(VSinfo.IsRejected)
						ShowInfo(Msgs, string.Format("{0}Rejected:  [scored {1} of {2}]   {3}", Tab2, VSinfo.Score1, VSinfo.Score2, VSinfo.Name));
					else
						ShowInfo(Msgs, string.Format("{0}Detected:  [scored {1} of {2}]   {3}", Tab2, VSinfo.Score1, VSinfo.Score2, VSinfo.Name));
				
					// Only displayed candidates compete for a slot. SortedArrayKey determines the
					// list order.
					if(VSinfo.IsDisplayed == true)
						{
						////////////////////
						// If Name is not already in list

						if(Versions.Contains(VSinfo.SortedArrayKey) == false)
							{
							Versions.Add(VSinfo.SortedArrayKey, VSinfo);
							}
						else
							{
							int Index = Versions.IndexOfKey(VSinfo.SortedArrayKey);
							
							if(Index >= 0)
								{
								// An existing entry is replaced only when the new folder version
								// is strictly newer and Score1 is at least as high. An equal
								// version or a lower score keeps the first one found.
								VisualStudio20xxBase ExistingVS = (VisualStudio20xxBase)Versions.GetByIndex(Index);

								// Is new child version newer than existing version AND pass equal to or higher than existing pass
								if(CompareFolderVersions(VSinfo.FolderVersion, ExistingVS.FolderVersion) > 0 && VSinfo.Score1 >= ExistingVS.Score1)
									{
									// Replace the existing version with the new version
									Versions.RemoveAt(Index);
									Versions.Add(VSinfo.SortedArrayKey, VSinfo);
									}
								}
							}
						}

					if(CanAdd() && Versions.Contains(VSinfo.SortedArrayKey) == false)
						{
						// add key and current value to the hashtable
						Versions.Add(VSinfo.SortedArrayKey, VSinfo);
						}
					}
				catch(Exception ex)
					{
					Msgs.Add(new MsgEventArgs(MsgCategory.Error, string.Format("{0}Error: {1}", Tab2, ex.Message)));
					}
				}
			} // DetectAndRegister
		////////////////////////////////////////
		public void GetConflicts()
			{
			}
		////////////////////////////////////////
		/// <summary>Called to display the gathered VS version data</summary>
		/// <returns>All detected VS versions are displayed</returns>
		public void Display()
			{
			// An empty or null list displays nothing.
			if(Versions == null || Versions.Count == 0)
				{
				}
			else
				{
				for(int i = 0; i < Versions.Count; i++)
					{
					// Each entry has its own try block, so one failing Display does not stop the
					// rest.
					try
						{
						VisualStudio20xxBase VS = (VisualStudio20xxBase)Versions.GetByIndex(i);
						VS.Display();
						}
					catch
						{
						}
					}
				}
			}
		////////////////////////////////////////
		/// <summary>true only when any detected VS version is installed</summary>
		public static bool IsAnyInstalled
			{
			get
				{
				try
					{
					if(Versions != null)
						{
						if(Versions.Count > 0)
							{
							// Returns at the first installed entry, so the result does not depend
							// on the sort order.
							foreach(DictionaryEntry DE in Versions)
								{
								VisualStudio20xxBase VS = (VisualStudio20xxBase)DE.Value;

								if(VS != null)
									{
									if(VS.IsInstalled == true)
										{
										return true;
										}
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
			}
		/// <summary>To be used by any action that must check that a specific version of VS is installed to possibly disable the action if the version of VS is not installed, for example: "if(bool IsVSxxxxInstalled = VisualStudioMgr.IsInstalled(eVSVersion.VS2013)) then action"</summary>
		/// <param name="VersionCode">The version code to verify is installed</param>
		/// <returns>true if the VS version is installed, else false</returns>
		public static bool IsInstalled(eVSVersion VersionCode)
			{
			try
				{
				if(Versions != null)
					{
					if(Versions.Count > 0)
						{
						foreach(DictionaryEntry DE in Versions)
							{
							VisualStudio20xxBase VS = (VisualStudio20xxBase)DE.Value;

							if(VS != null)
								{
								if(VS.VS_Version == VersionCode)
									{
									if(VS.IsInstalled == true)
										{
										return true;
										}
									}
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
		/// <summary>To be used by any action that must check if at least a minimum version of VS is installed to possibly disable the action if a minimum version of VS is not installed, for example: "if(bool IsVSxxxxInstalled = VisualStudio20xxMgr.IsXxxxOrBetterInstalled(eVSVersion.VS2013)) then action"</summary>
		/// <param name="MinVersionCode">The minimum version code to verify is installed</param>
		/// <returns>true if requested VS version or higher VS version is installed, else false</returns>
		public static bool IsXxxxOrBetterInstalled(eVSVersion MinVersionCode)
			{
			try
				{
				// This relies on the numeric values of eVSVersion rising with newer versions.
				int MinVersion = (int)MinVersionCode;

				if(Versions != null)
					{
					if(Versions.Count > 0)
						{
						foreach(DictionaryEntry DE in Versions)
							{
							VisualStudio20xxBase VS = (VisualStudio20xxBase)DE.Value;

							if(VS != null)
								{
								if((int)VS.VS_Version >= MinVersion)
									{
									if(VS.IsInstalled == true)
										{
										return true;
										}
									}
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
		////////////////////////////////////////
		private VisualStudio20xxBase FindByHexID(string HexID)
			{
			try
				{
				// The match ignores case, and the first entry in sort order wins. A null or empty
				// HexID always returns null.
				if(!string.IsNullOrEmpty(HexID) && Versions != null)
					{
					foreach(DictionaryEntry DE in Versions)
						{
						if(DE.Value != null)
							{
							VisualStudio20xxBase VS20xx = (VisualStudio20xxBase)DE.Value;

							if(String.Compare(VS20xx.HexID, HexID, true) == 0)
								return VS20xx;
							}
						}
					}
				}
			catch
				{
				}

			return null;
			}
		////////////////////////////////////////
		// Extracts "xxxxxxxx" from something like "VisualStudio_15.0_xxxxxxxx" or "WDExpress_15.0_xxxxxxxx"
		private static string GetHexIDFromName(string ProductNameAndID)
			{
			string sHex = "";

			if(!String.IsNullOrEmpty(ProductNameAndID))
				{
				ProductNameAndID = ProductNameAndID.Trim();

				// For example, "visualstudio_15.0_36202e70" yields "36202e70". A name with no
				// underscore, or whose only underscore is the first character, yields "". A
				// trailing underscore also yields "".
				int Pos = ProductNameAndID.LastIndexOf(@"_");

				if(Pos > 0)
					{
					string sID = ProductNameAndID.Substring(Pos + 1);

					if(!String.IsNullOrEmpty(sID))
						sHex = sID;
					}
				}

			return sHex;
			}
		////////////////////////////////////////
		private static string[] GetVersionFolderNames(string InstallFolder)
			{
			string[] VersionFolders = new string[0];

			try
				{
				if(!String.IsNullOrEmpty(InstallFolder))
					{
					// For example, InstallFolder "C:\X" gives "C:\X\VC\Tools\MSVC". Only the
					// direct children of that folder are examined.
					string VersionFolderPath = Path.Combine(InstallFolder, "VC", "Tools", "MSVC");
					
					if(Directory.Exists(VersionFolderPath))
						{
						string[] values = System.IO.Directory.GetDirectories(VersionFolderPath, @"*.*", System.IO.SearchOption.TopDirectoryOnly);
						
						if(Strings.IsNullOrEmpty(values) == false)
							{
							for(int i = 0; i < values.Length; i++)
								{
								bool IsVersion = false;

								if(!string.IsNullOrEmpty(values[i]))
									{
									DirectoryInfo dir = new DirectoryInfo(values[i]);

									if(dir != null)
										{
										Version version = null;

										// Only folder names that parse as a Version are kept, such
										// as "14.0.1". Each kept entry is reduced from the full
										// path to the bare name.
										if(Version.TryParse(dir.Name, out version))
											{
											values[i] = dir.Name;
											IsVersion = true;
											}
										}
									}

								if(!IsVersion)
									values[i] = null;
								}

							// Rejected entries were nulled in place and are removed here. The
							// method never returns null: an empty array means no version folders,
							// and any IO error gives the same result.
							values = Strings.RemoveNulls(values);

							if(!Strings.IsNullOrEmpty(values))
								VersionFolders = values;
							}
						}
					}
				}
			catch
				{
				}

			return VersionFolders;
			}
		////////////////////////////////////////
		private static int CompareFolderVersions(string NewVersionValue, string ExistingVersionValue)
			{
			// Empty or unparsable values rank below any parsable one, and two of them compare
			// equal. Parts are compared numerically, so "14.29" is newer than "14.3" because 29 >
			// 3.
			if(string.IsNullOrEmpty(NewVersionValue) && string.IsNullOrEmpty(ExistingVersionValue))
				return 0;
			if(string.IsNullOrEmpty(NewVersionValue))
				return -1;
			if(string.IsNullOrEmpty(ExistingVersionValue))
				return 1;

			Version versionNew = null;
			Version versionExisting = null;

			if(!Version.TryParse(NewVersionValue, out versionNew))
				versionNew = null;
			if(!Version.TryParse(ExistingVersionValue, out versionExisting))
				versionExisting = null;

			if(versionNew == null && versionExisting == null)
				return 0;
			if(versionNew == null)
				return -1;
			if(versionExisting == null)
				return 1;

			if(versionNew > versionExisting)
				return 1;
			if(versionNew == versionExisting)
				return 0;

			return -1;
			}
		////////////////////////////////////////
		private bool CanAdd()
			{
			bool bReturn = false;

			if(Hosts.IsUserNorvivel(Environment.UserName))
				{
				bReturn = true;
				}

			return bReturn;
			}
		/// <summary>
		/// These overloads only buffer into the given list and never raise MsgEvent. A null list is
		/// ignored.
		/// </summary>
		private void ShowLine(System.Collections.ArrayList m)
			{
			if(m != null)
				m.Add(new MsgEventArgs(MsgCategory.Info, " "));
			}
		private void ShowInfo(System.Collections.ArrayList m, string msg, bool IsBold)
			{
			if(m != null)
				m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
			}
		private void ShowInfo(System.Collections.ArrayList m, string msg)
			{
			if(m != null)
				m.Add(new MsgEventArgs(MsgCategory.Info, msg));
			}
	////////////////////////////
	#region Event handling
		public static VisualStudio20xxMgr Instance
			{
			get; private set;
			} = null;
		/// <summary>
		/// Indents for the buffered message lines: Tab1 for section headings, Tab2 for entries
		/// under them.
		/// </summary>
		private const string Tab1 = "   ";
		private const string Tab2 = "      ";
    
		public delegate void MsgEventHandler(object sender, MsgEventArgs args);
		public static event MsgEventHandler MsgEvent;
		protected void OnMsg(MsgEventArgs args)
			{
			try
				{
				// Copying the delegate to a local first means a handler unsubscribing between the
				// null check and the call cannot cause a null call.
				MsgEventHandler EventHandler = MsgEvent;

				// A null args is dropped. Any exception thrown by a handler is swallowed, so
				// reporting never interrupts detection.
				if (EventHandler != null && args != null) // Check for nulls
					EventHandler(this, args);
				}
			catch
				{
				}

			}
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
			ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
			}
		private void ShowCaution(string msg)
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg));
			}
		private void ShowHint(string msg)
			{
			ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg));
			}
	////////////////////////////
	#endregion
	////////////////////////////////////////
	}
////////////////////////////////////////
}
