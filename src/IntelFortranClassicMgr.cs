/*
 * Finds installed Intel Fortran Classic compilers and keeps one version object for each sort key
 * in a list that static queries can read. Detect scans the registry first, then the machine PATH
 * and LIB variables, then fixed folders under Program Files (x86). Each scan turns what it finds
 * into an IntelVersion, asks CreateObject for the matching subclass, lets that object run its own
 * Detect, and stores it under FmSortKey unless the key is already there, so an earlier source wins
 * over a later one. Detection messages are buffered in Msgs and only sent through the static
 * MsgEvent when Display runs. The static queries go through Instance, so they return empty, zero
 * or false until a manager has been constructed and Detect has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace UtilityCommon
{
    /// <summary>
    /// Implements IMedic for the ifort family: construct, call Detect, then GetConflicts, Display
    /// or the queries.
    /// </summary>
    public class IntelFortranClassicMgr : IMedic
    {
		#region construction

        /// <summary>
        /// The constructor also publishes itself as Instance, so the static queries read whichever
        /// manager was built last.
        /// </summary>
        public IntelFortranClassicMgr()
        {
            Msgs = new ArrayList();
            // Versions is keyed by IntelVersion.FmSortKey, so iteration and GetByIndex follow that
            // key's order, not the order in which items were found.
            Versions = new SortedList(200);
			
			// set instance
			Instance = this;
        }

        #endregion construction
        #region Data

        /// <summary>
        /// Returns the live list itself, so a caller that changes it changes the manager's state.
        /// </summary>
        public SortedList InstalledVersions { get { return Versions; } }
        /// <summary>
        /// Builds a new list on every read, re-keyed by each object's own FmSortKey; Display and
        /// ProductListItems use it for release order.
        /// </summary>
        public SortedList InstalledReleaseOrderVersions
        {
            get
            {
                SortedList sorted = new SortedList(Versions.Count + 1);
                string key = "";
                foreach (DictionaryEntry item in Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)item.Value;
                    try
                    {
                        // If Add throws, for example on a key that is already present, the
                        // exception is swallowed and that object is left out of the result.
                        key = val.FmSortKey;
                        sorted.Add(key, val);
                    }
                    catch
                    {
                    }
                }
                return sorted;
            }
        }
        /// <summary>
        /// Set by the constructor; every static query and ProductListItems depend on it being
        /// non-null.
        /// </summary>
        public static IntelFortranClassicMgr Instance = null;
        /// <summary>
        /// Entries are IntelFortranClassicBase objects; Detect adds to it but never clears it, so a
        /// second Detect keeps earlier entries and skips their keys.
        /// </summary>
        private SortedList Versions;

        #endregion Data
        #region Detection

        /// <summary>
        /// Maps a parsed version to its subclass, mostly by major and minor. Majors 10 and 13 to 18
        /// ignore the minor. Majors 9, 11, 12 and 19 accept only the minors listed. Any other
        /// combination, such as 9.2 or 20.0, falls through to the debug messages and returns null;
        /// callers must handle that.
        /// </summary>
        public IntelFortranClassicBase CreateObject(IntelVersion iv)
        {
            if (iv != null)
            {
                if (iv.iMajor == 9)
                {
                    if (iv.iMinor == 0) return new IntelFortranClassic90();
                    else if (iv.iMinor == 1) return new IntelFortranClassic91();
                }
				else if (iv.iMajor == 10) return new IntelFortranClassic10x();
                else if (iv.iMajor == 11)
                {
                    if (iv.iMinor == 0) return new IntelFortranClassic110();
                    else if (iv.iMinor == 1) return new IntelFortranClassic111();
                }
                else if (iv.iMajor == 12)
                {
                    if (iv.iMinor == 0) return new IntelFortranClassic120();
                    else if (iv.iMinor == 1) return new IntelFortranClassic121();
                }
				else if (iv.iMajor == 13) return new IntelFortranClassic13x();
				else if (iv.iMajor == 14) return new IntelFortranClassic14x();
				else if (iv.iMajor == 15) return new IntelFortranClassic15x();
				else if (iv.iMajor == 16) return new IntelFortranClassic16x();
				else if (iv.iMajor == 17) return new IntelFortranClassic17x();
				else if (iv.iMajor == 18) return new IntelFortranClassic18x();
				else if (iv.iMajor == 19)
				{
					if (iv.iMinor == 0) return new IntelFortranClassic190();
					else if (iv.iMinor == 1) return new IntelFortranClassic191();
					else if (iv.iMinor == 2)
					{
						// For 19.2 the revision chooses the class. 0 to 616 or 2464 to 49500 gives
						// IntelFortranClassic192, 617 to 2463 gives the 2024_1 class, and anything
						// above 49500 gives the 2024 class. For example, revision 1000 yields
						// IntelFortranClassic192_2024_1. A negative revision matches none of these
						// and ends with null.
						if ((0 <= iv.iRevision && iv.iRevision <= 616) ||
							(2464 <= iv.iRevision && iv.iRevision <= 49500))
							return new IntelFortranClassic192();
						else if (616 < iv.iRevision && iv.iRevision < 2464)
							return new IntelFortranClassic192_2024_1();
						else if (49500 < iv.iRevision)
							return new IntelFortranClassic192_2024();
					}
				}
                // Reached for any supported major whose minor or revision matched no branch, and
                // for any unsupported major.
                IntelFortranClassicBase.DebugMessage("Missing derived class for " + iv.iMajor + "." + iv.Minor + "." + iv.iRevision + " " + (iv.bIs32Bit ? "(x86)" : "(x64)"), "Create");
            }
            IntelFortranClassicBase.DebugMessage("Unable to invoke derived. iv = null", "Create");
            return null;
        }
        /// <summary>
        /// Fills Versions from all sources and queues the "Scan order" messages that Display
        /// replays later.
        /// </summary>
        public void Detect()
        {
			// clean up
            ShowInfo("Detecting Intel Fortran Compiler Classic versions...");
            // A fresh message buffer is made on every call, so Display shows only the most recent
            // run's scan messages.
            Msgs = new ArrayList();
			IntelFortranClassicMgr.IsOutdated = false;

			// show detection order
			ShowLine(Msgs);
			// Queued into Msgs rather than raised at once, unlike the progress line above, which
			// goes to MsgEvent straight away.
			ShowInfo(Msgs, "Detected Intel Fortran Classic (ifort) compilers", true);
            ShowInfo(Msgs, "Scan order");

			// detect installed, sequentially
			DetectFromRegistry(true, RegistryView.Registry32);
			DetectFromRegistry(false, RegistryView.Registry32);
			DetectFromEnvironment();

			// another way to search for versions that might have been de-registered
			DetectFromFolders();
        }
        /// <summary>
        /// Reads the Fortran key under HKLM in the given registry view and handles each
        /// version-named subkey in the order Strings.SortByVersionOrder returns. bIs32Bit picks the
        /// progress label and is passed to IntelVersion.FromReg. Any exception ends the whole scan
        /// quietly, and entries already added stay.
        /// </summary>
        private void DetectFromRegistry(bool bIs32Bit, RegistryView RegView)
        {
            if (bIs32Bit)
                ShowInfo(Msgs, Tab1 + "From x86 registry...");
            else
                ShowInfo(Msgs, Tab1 + "From x64 registry...");
            RegistryKey regkey = null;
            try
            {
				RegistryKey os = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
                string subkey = @"SOFTWARE\Intel\Compilers\Fortran";
                regkey = os.OpenSubKey(subkey);
                if (regkey != null)
                    foreach (string vername in Strings.SortByVersionOrder(regkey.GetSubKeyNames()))
                    {
                        // Subkeys whose names don't parse into a valid version are skipped.
                        IntelVersion iv = IntelVersion.FromReg(vername, bIs32Bit);
                        if (iv.IsValid)
                            if (!Versions.ContainsKey(iv.FmSortKey))
                            {
                                // CreateObject returns null for an unsupported version, which is
                                // skipped.
                                IntelFortranClassicBase item = this.CreateObject(iv);
                                if (item == null)
                                    continue;
                                // The object receives the relative subkey path under HKLM, not an
                                // open key, so it reads the registry itself.
                                string SubKey_ = Path.Combine(subkey, vername);
                                item.SetFromRegistry(iv, SubKey_);
								// The object runs its own detection before it is stored, so what
								// Display and GetConflicts see is already filled in.
								item.Detect();
								try
								{
									ShowInfo(Msgs, Tab2 + vername);
									// The message is queued before Add, so if Add throws, the name
									// has still been listed under the scan order.
									Versions.Add(iv.FmSortKey, item);
								}
								catch
								{
								}
                            }
                    }
            }
            catch
            {
            }
            finally
            {
                // The subkey is closed in finally, so it is also closed when the loop throws.
                if (regkey != null)
                {
                    regkey.Close();
                }
            }
        }
        /// <summary>
        /// Handles every machine-level PATH and LIB segment that Segments.Filter selects with
        /// either pattern; user and process variables are not read. Each surviving segment is
        /// parsed by IntelVersion.FromEnv and added under its sort key if that key is still free.
        /// </summary>
        private void DetectFromEnvironment()
        {
            ShowInfo(Msgs, Tab1 + "From environment...");
            string machine_path = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
            string[] items = Segments.Filter(machine_path, @"Compiler\Fortran");
            string[] items2 = Segments.Filter(machine_path, @"Compiler\1");
            string[] combined = Segments.Combine(items, items2);

            string machine_lib = Environment.GetEnvironmentVariable("LIB", EnvironmentVariableTarget.Machine);
            items = Segments.Filter(machine_lib, @"Compiler\Fortran");
            items2 = Segments.Filter(machine_lib, @"Compiler\1");
            string[] combined2 = Segments.Combine(items, items2);

            // PATH and LIB matches are merged into one list, so a version found through both comes
            // up once per segment, and the sort-key check keeps only its first object.
            string[] both = Segments.Combine(combined, combined2);
            foreach (string s in both)
            {
                IntelVersion iv = IntelVersion.FromEnv(s);
                if (iv.IsValid)
                    if (!Versions.ContainsKey(iv.FmSortKey))
                    {
                        // CreateObject returns null for an unsupported version, which is skipped.
                        IntelFortranClassicBase item = this.CreateObject(iv);
                        if (item == null)
                            continue;
                        item.SetFromEnv(iv, s);
                        item.Detect();
						try
						{
							ShowInfo(Msgs, Tab2 + s);
							Versions.Add(iv.FmSortKey, item);
						}
						catch
						{
						}
                    }

            }
        }
        /// <summary>
        /// Last resort for installs that have no registry entry; each helper looks in one fixed
        /// folder layout under Program Files (x86).
        /// </summary>
        private void DetectFromFolders()
        {
            ShowInfo(Msgs, Tab1 + "From folders...");
            Detect_09();
            Detect_10();
            Detect_11_0();
            Detect_11_1();
        }
        /// <summary>
        /// Looks for top-level folders matching "9.*" under Intel\Compiler\Fortran and stores one
        /// object per new sort key.
        /// </summary>
        private void Detect_09()
        {
            string family_folder = SpecialFolders.ProgramFilesX86;
            string version_str = "9.*";
            family_folder = Path.Combine(family_folder, @"Intel\Compiler\Fortran");
            foreach (string Folder in FindFolders(family_folder, version_str, false, false))
            {
                IntelVersion iv = IntelVersion.FromPath(Folder);
                if (iv.IsValid)
                {
                    IntelFortranClassicBase item = this.CreateObject(iv);
					// The folder path is turned into a version and handed to the object together
					// with the family folder and the parsed parts.
					item.SetFromFolder(family_folder, Folder, iv.Major, iv.Key, iv);
					item.Detect();
					try
					{
						// The duplicate check comes after item.Detect, so an already stored
						// version is still created and probed, but the first object under the key
						// is the one kept.
						if (!Versions.ContainsKey(iv.FmSortKey))
						{
							ShowInfo(Msgs, Tab2 + Folder);
							Versions.Add(iv.FmSortKey, item);
						}
					}
					catch
					{
					}
                }
            }
        }
        /// <summary>
        /// Same flow as Detect_09, with the pattern "10.*".
        /// </summary>
        private void Detect_10()
        {
            string family_folder = SpecialFolders.ProgramFilesX86;
            string version_str = "10.*";
            family_folder = Path.Combine(family_folder, @"Intel\Compiler\Fortran");
            foreach (string Folder in FindFolders(family_folder, version_str, false, false))
            {
                IntelVersion iv = IntelVersion.FromPath(Folder);
                if (iv.IsValid)
                {
                    IntelFortranClassicBase item = this.CreateObject(iv);
					item.SetFromFolder(family_folder, Folder, iv.Major, iv.Key, iv);
					item.Detect();
                    try
                    {    
						if (!Versions.ContainsKey(iv.FmSortKey))
						{
							ShowInfo(Msgs, Tab2 + Folder);
							Versions.Add(iv.FmSortKey, item);
						}
					}
					catch
					{
					}
                }
            }
        }
		/// <summary>
		/// The 11.0 layout keeps builds in numeric subfolders of Intel\Compiler\11.0, so
		/// FindNumericFolders is used instead of a wildcard match.
		/// </summary>
		private void Detect_11_0()
        {
            string family_folder = SpecialFolders.ProgramFilesX86;
            family_folder = Path.Combine(family_folder, @"Intel\Compiler\11.0");
            foreach (string Folder in FindNumericFolders(family_folder))
            {
                IntelVersion iv = IntelVersion.FromPath(Folder);
                if (iv.IsValid)
                {
                    IntelFortranClassicBase item = this.CreateObject(iv);
                    // Only this 11.0 path sets FamilyFolder directly before SetFromFolder, which
                    // also receives the family folder.
                    item.FamilyFolder = family_folder;
                    item.SetFromFolder(family_folder, Folder, iv.Major, iv.Key, iv);
					item.Detect();
                    try
                    {
						if (!Versions.ContainsKey(iv.FmSortKey))
						{
							ShowInfo(Msgs, Tab2 + Folder);
							Versions.Add(iv.FmSortKey, item);
						}
					}
					catch
					{
					}
                }
            }
        }
        /// <summary>
        /// Same flow as Detect_11_0, using the 11.1 family folder.
        /// </summary>
        private void Detect_11_1()
        {
            // ex: c:\program files (x86)\Intel\Compiler\11.1
            // one or more sub-key, ex: 073
            string family_folder = SpecialFolders.ProgramFilesX86;
            family_folder = Path.Combine(family_folder, @"Intel\Compiler\11.1");
            foreach (string Folder in FindNumericFolders(family_folder))
            {
                IntelVersion iv = IntelVersion.FromPath(Folder);
                if (iv.IsValid)
                {
                    IntelFortranClassicBase item = this.CreateObject(iv);
					item.SetFromFolder(family_folder, Folder, iv.Major, iv.Key, iv);
					item.Detect();
                    try
                    {
						if (!Versions.ContainsKey(iv.FmSortKey))
						{
							ShowInfo(Msgs, Tab2 + Folder);
							Versions.Add(iv.FmSortKey, item);
						}
					}
					catch
					{
					}
                }
            }
        }
		
		#endregion Detection
		#region conflicts
		
		/// <summary>
		/// Asks every stored version to check for conflicts. Each call has its own try, so one
		/// failing version does not stop the rest.
		/// </summary>
		public void GetConflicts()
        {
            if (Versions != null && Versions.Count > 0)
            {
                int i = 0;
                for (i = 0; i < Versions.Count; i++)
                {
                    try
                    {
                        ((IntelFortranClassicBase)Versions.GetByIndex(i)).GetConflicts();
                    }
                    catch
                    {
                    }
                }
            }
        }
		
		#endregion conflicts
		#region display data
	
		/// <summary>
		/// Replays the buffered detection messages first, then lists every version in release order
		/// with its bitness, then lets each version show its own details.
		/// </summary>
		public void Display()
        {
            // detection messages
            if (Msgs != null)
                foreach (MsgEventArgs args in Msgs)
                    ShowMsg(args);

            // version level objects and their associated messages
            if (Versions != null && Versions.Count > 0)
                try
                {
                    ShowLine();
                    ShowInfo("Release order");
                    int i = 0;
                    // Each loop pass reads InstalledReleaseOrderVersions, which rebuilds the list
                    // from Versions, so both loops walk the same key order.
                    for (i = 0; i < InstalledReleaseOrderVersions.Count; i++)
                        try
                        {
                            IntelFortranClassicBase c = (IntelFortranClassicBase)InstalledReleaseOrderVersions.GetByIndex(i);
                            ShowInfo(Tab1 + c.VersionReg + "   " + (c.bIs32Bit ? "x86" : "x64"));
                        }
                        catch
                        {
                        }
                    for (i = 0; i < InstalledReleaseOrderVersions.Count; i++)
                        try
                        {
                            ((IntelFortranClassicBase)InstalledReleaseOrderVersions.GetByIndex(i)).Display();
                        }
                        catch
                        {
                        }
                }
                catch (Exception ex)
                {
                    // Only exceptions outside the per-item tries reach this, and they are shown as
                    // an indented error with no link.
                    ShowError(null, Tab1 + ex.Message);
                }
        }
		
		#endregion Display data

        #region Queries

        /// <summary>
        /// Returns the first object, in sort-key order, whose VersionName starts with Key as a
        /// plain string prefix. A null or empty key, a missing Instance or an empty list all give
        /// null.
        /// </summary>
        public static IntelFortranClassicBase FirstVersionThatStartsWith(string Key)
        {
            try
            {
                if (Instance == null) return null;
                if (string.IsNullOrEmpty(Key)) return null;
                if (Instance.Versions == null || Instance.Versions.Count == 0) return null;
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName) && val.VersionName.StartsWith(Key))
                        return val;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Counts distinct VersionName values with the given prefix, so several entries that share
        /// a VersionName count once. The early returns give 0.
        /// </summary>
        public static int CountVersionsThatStartWith(string Key)
        {
            ArrayList al = new ArrayList();
            int i = 0;
            try
            {
                if (Instance == null) return i;
                if (string.IsNullOrEmpty(Key)) return i;
                if (Instance.Versions == null || Instance.Versions.Count == 0) return i;
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName) && val.VersionName.StartsWith(Key))
                        if (!al.Contains(val.VersionName))
                            al.Add(val.VersionName);
                }
            }
            catch
            {
            }
            return al.Count;
        }


        /// <summary>
        /// Counts entries with a non-empty VersionName. Unlike CountVersionsThatStartWith, entries
        /// that share a name are each counted.
        /// </summary>
        public static int HowManyInstalled()
        {
            int i = 0;
            try
            {
                if (Instance == null) return i;
                if (Instance.Versions == null || Instance.Versions.Count == 0) return i;
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName))
                        i++;
                }
            }
            catch
            {
            }
            return i;
        }

        /// <summary>
        /// Counts distinct VersionName values among entries whose IsOneAPI is false. The result is
        /// computed on the first read and then returned from the static cache for the rest of the
        /// process.
        /// </summary>
        public static int nNonOneAPIVersionsInstalled
        {
            get
            {
                if (!_nnNonOneAPIVersionsInstalled.HasValue)
                {
                    if (Instance != null && Instance.Versions != null)
                    {
						ArrayList al = new ArrayList(30);
                        foreach (DictionaryEntry ent in Instance.Versions)
                        {
                            IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                            if (val != null && !val.IsOneAPI)
                                if (!string.IsNullOrEmpty(val.VersionName))
                                    if (!al.Contains(val.VersionName))
                                        al.Add(val.VersionName);
                        }
						_nnNonOneAPIVersionsInstalled = al.Count;
                    }
                    // When there is no Instance or Versions at the first read, the cache is set to
                    // 0 and keeps that value.
                    if (!_nnNonOneAPIVersionsInstalled.HasValue)
                        _nnNonOneAPIVersionsInstalled = 0;
                }
                return _nnNonOneAPIVersionsInstalled.Value;
            }
        }
		private const bool WriteInReleaseOrder = true;
		private static int? _nnNonOneAPIVersionsInstalled = null;

        /// <summary>
        /// True as soon as any entry exists, whatever its content.
        /// </summary>
        public static bool IsAnyVersionInstalled()
        {
            try
            {
                if (Instance != null
                    && Instance.Versions != null && Instance.Versions.Count > 0)
                    return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Compares with System.Version, so ordering is numeric per part; for example, "12.0" meets
        /// a minimum of "11.1". MinimumVersion needs at least major.minor form, or the constructor
        /// throws and the method returns false.
        /// </summary>
        public static bool IsXxxOrBetterInstalled(string MinimumVersion)
        {
            try
            {
                if (Instance == null) return false;
                if (string.IsNullOrEmpty(MinimumVersion)) return false;
                if (Instance.Versions == null || Instance.Versions.Count == 0) return false;
				Version MinVer = new Version(MinimumVersion);
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName))
                    {
                        // An exception from parsing any stored VersionName ends the whole search
                        // with false, even if a later entry would have qualified.
                        Version CurVer = new Version(val.VersionName);
                        if (CurVer.CompareTo(MinVer) >= 0)
                            return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Matches by plain string prefix, so the caller decides how precise it is; for example,
        /// "13." matches "13.1" and "1" matches every name starting with that digit.
        /// </summary>
        public static bool IsXXXFamilyInstalled(string FamilyVersion)
        {
            // example: 13.xx
            try
            {
                if (Instance == null) return false;
                if (string.IsNullOrEmpty(FamilyVersion)) return false;
                if (Instance.Versions == null || Instance.Versions.Count == 0) return false;
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName) && val.VersionName.StartsWith(FamilyVersion))
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// True if any stored object with a non-empty VersionName reports Is192.
        /// </summary>
        public static bool IsAny192Installed
        {
            get
            {
                try
                {
                    if (Instance == null) return false;
                    if (Instance.Versions == null || Instance.Versions.Count == 0) return false;
                    foreach (DictionaryEntry ent in Instance.Versions)
                    {
                        IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                        if (val != null && !string.IsNullOrEmpty(val.VersionName) && val.Is192)
                            return true;
                    }
                }
                catch
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the stored objects whose VersionName, parsed as System.Version, lies between
        /// MinVersion and MaxVersion, both ends included; for example, 11.0 to 12.1 keeps 11.0 and
        /// 12.1. A null bound returns an empty list. It reads Instance.Versions rather than this
        /// object's list.
        /// </summary>
        public ArrayList GetVersionsInRange(Version MinVersion, Version MaxVersion)
        {
            ArrayList al = new ArrayList();
            if (MinVersion != null && MaxVersion != null)
                foreach (DictionaryEntry ent in Instance.Versions)
                {
                    IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                    if (val != null && !string.IsNullOrEmpty(val.VersionName))
                    {
                        Version v = new Version(val.VersionName);
                        if (v.CompareTo(MinVersion) >= 0)
                            if (v.CompareTo(MaxVersion) <= 0)
                                al.Add(val);
                    }
                }
            return al;
        }

        #endregion Queries
		#region Utilities

        /// <summary>
        /// Walks the list in sort-key order and overwrites the result at each usable first setvars
        /// entry, so the folder from the last qualifying version wins. It returns null before
        /// detection or when no version has a setvars path.
        /// </summary>
        public static string GetSetvarsFolderOfBestVersion()
        {
            // depends on detection being completed
            // "setvars.bat" is at end of bat[0] path
            // here we return everything up to the folder "setvars.bat"

            string folder = null;
			
			// best version choice
			if (Instance != null && Instance.Versions != null)
			{
				// most recent
				foreach (DictionaryEntry ent in Instance.Versions)
				{
					IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
					if (val != null && val.SetvarsBat != null && val.SetvarsBat.Length > 0 && !string.IsNullOrEmpty(val.SetvarsBat[0]))
					{
						string file = Path.GetDirectoryName(val.SetvarsBat[0]);
						if (!string.IsNullOrEmpty(file))
							folder = file;
					}
				}
			}
			
            return folder;
        }
		
        /// <summary>
        /// Builds the display list from Instance in release order. Key and value each get "
        /// (64-bit)" appended for x64 builds, and each item carries the object's OID.
        /// </summary>
        public InstalledItem[] ProductListItems
        {
            get
            {
                InstalledItem[] items = new InstalledItem[0];
                try
                {
                    // release order
                    SortedList sorted2 = Instance.InstalledReleaseOrderVersions;
                    if (sorted2 != null && sorted2.Count > 0)
                    {
                        // The array is sized to the list count, so a null value leaves an unfilled
                        // slot at the end of the array.
                        items = new InstalledItem[sorted2.Count];
                        // associative list
                        int i = 0;
                        foreach (DictionaryEntry ent in sorted2)
                        {
                            IntelFortranClassicBase val = (IntelFortranClassicBase)ent.Value;
                            if (val != null)
                            {
                                string key = "Intel " + val.VersionName;
                                if (!val.bIs32Bit) key += KEY_64BIT;
                                string value = val.OfficialDisplayString;
                               if (!val.bIs32Bit) value += KEY_64BIT;
                                items[i] = new InstalledItem(key, value, val.OID);
                                i++;
                            }
                        }
                    }
                }
                catch
                {
                }
                return items;
            }
        }

        /// <summary>
        /// Shared suffix, so keys and display strings for x64 builds match across callers.
        /// </summary>
        public const string KEY_64BIT = " (64-bit)";
		
		#endregion Utilities
        #region File utilities

        /// <summary>
        /// Returns the full paths of the top-level subfolders whose names parse as a positive
        /// integer. An empty path, a missing folder or any IO exception gives an empty array.
        /// </summary>
        private static string[] FindNumericFolders(string Folder)
        {
            #region Finds Folders and returns an array of full names
            // used when subdirectory names might be of different kinds
            // find full path folder names, if any
            // returns full path of all subdirectories of Folder with numeric names
            // ex:  Folder\Common7 is not numeric, it will not be collected
            //      Folder\073 is numeric
            // ex: c:\Program Files (x86)\Intel\Compiler\11.1
            // Folder \073  
            if (String.IsNullOrEmpty(Folder)) return new string[0];
            try
            {
                DirectoryInfo di = new DirectoryInfo(Folder);
                if (!di.Exists) return new string[0];
                DirectoryInfo[] rgFolders = di.GetDirectories("*", SearchOption.TopDirectoryOnly);
                if (rgFolders == null || rgFolders.Length == 0) return new string[0];
                string[] temp = new string[rgFolders.Length];
                int iIndex = 0;
                foreach (DirectoryInfo sdi in rgFolders)
                    try
                    {
                        // Non-numeric names make Parse throw, which the per-folder catch skips.
                        // Leading zeros are allowed: "073" becomes 73 and is kept, while "000"
                        // becomes 0 and is dropped.
                        int iDummy = Int32.Parse(sdi.Name);
                        if (iDummy > 0)
                            temp[iIndex++] = sdi.FullName;
                    }
                    catch
                    {
                    }
                // temp was sized to all subfolders, so the first iIndex entries are copied into an
                // array of the exact length.
                string[] rgFullNameFolders = new string[iIndex];
                int i = 0; int j = 0;
                for (i = 0; i < iIndex; i++)
                    if (!String.IsNullOrEmpty(temp[i]))
                        rgFullNameFolders[j++] = temp[i];
                return rgFullNameFolders;
            }
            catch
            {
                return new string[0];
            }
            #endregion
        }
        /// <summary>
        /// Returns the full paths of the subfolders that match the wildcard Key, either at the top
        /// level only or recursively. An empty path or key, a missing folder or any IO exception
        /// gives an empty array.
        /// </summary>
        private static string[] FindFolders(string Folder, string Key, bool BeginsWith, bool InclSubDirs)
        {
            #region Finds Folders and returns an array of full names
            if (String.IsNullOrEmpty(Folder) || String.IsNullOrEmpty(Key)) return new string[0];
            try
            {
                // BeginsWith turns Key into a prefix pattern; the folder scans pass false because
                // their keys already hold a wildcard.
                if (BeginsWith) Key += "*";
                DirectoryInfo di = new DirectoryInfo(Folder);
                if (!di.Exists) return new string[0];
                SearchOption so = (InclSubDirs) ?
                    SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                DirectoryInfo[] rgFolders = di.GetDirectories(Key, so);
                if (rgFolders == null || rgFolders.Length == 0) return new string[0];
                string[] rgFullNameFolders = new string[rgFolders.Length];
                int i = 0;
                foreach (DirectoryInfo sdi in rgFolders)
                    rgFullNameFolders[i++] = sdi.FullName;
                return rgFullNameFolders;
            }
            catch
            {
                return new string[0];
            }
            #endregion
        }

        #endregion File utilities
        #region Announcements

        /// <summary>
        /// Buffer for detection messages, filled by the list overloads below and drained by
        /// Display; the other overloads raise MsgEvent at once.
        /// </summary>
        private ArrayList Msgs;
        /// <summary>
        /// The overloads that take a list only append to it and do nothing when it is null.
        /// </summary>
        private void ShowLine(ArrayList m)
        {
            if (m != null)
                m.Add(new MsgEventArgs(MsgCategory.Info, " "));
        }
        private void ShowInfo(ArrayList m, string msg, bool IsBold)
        {
            if (m != null)
                m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
        }
        private void ShowInfo(ArrayList m, string msg)
        {
            if (m != null)
                m.Add(new MsgEventArgs(MsgCategory.Info, msg));
        }
        // event trigger
        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        // event to trigger
        public static event MsgEventHandler MsgEvent;
        // cause event
        protected void OnMsg(MsgEventArgs args)
        {
            try
            {
                // MsgEvent is static, so subscribers hear from every manager. With no subscriber
                // the message is dropped, and exceptions thrown by handlers are swallowed.
                if (MsgEvent != null && args != null)
                    MsgEvent(this, args);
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
        /// <summary>
        /// The link object is passed along in the message so a handler can tie the error to its
        /// source.
        /// </summary>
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
        /// <summary>
        /// Indent levels used in the scan-order listing: Tab1 for a source, Tab2 for each entry
        /// found under it.
        /// </summary>
        private const string Tab1 = "   ";
        private const string Tab2 = "      ";
        /// <summary>
        /// Static flag that Detect resets to false at the start of each run.
        /// </summary>
        public static bool IsOutdated = false;
		
		#endregion Announcements
	}
}
