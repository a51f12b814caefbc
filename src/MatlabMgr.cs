/*
 * Detects installed MATLAB versions through the 32-bit and 64-bit views of the local machine
 * registry, then answers lookups and version queries against what it found. Detect fills two
 * SortedLists, one per registry view, each mapping a MatlabVersion ListName to a MatlabInfo, and
 * queues summary lines in a message cache. Display later replays that cache through the static
 * MsgEvent and then asks each MatlabInfo to display itself. The constructor publishes the object
 * as Instance, and the static query helpers read that instance's lists, so they return false until
 * a manager exists and Detect has filled them. Most failures are swallowed and surface as null,
 * false or an empty result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;


namespace UtilityCommon
{
    public class MatlabMgr : IMedic
    {
        #region Events

        /// <summary>
        /// Handler signature for MsgEvent; the sender passed is the MatlabMgr that raised the
        /// message.
        /// </summary>
        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        /// <summary>
        /// Static, so subscribers receive messages from every MatlabMgr object; with no subscriber
        /// attached, raised messages are simply dropped.
        /// </summary>
        public static event MsgEventHandler MsgEvent;

        /// <summary>
        /// The overloads taking an ArrayList append to a message cache instead of raising MsgEvent,
        /// and Display replays that cache later; a null list makes them do nothing.
        /// </summary>
        private void ShowLine(ArrayList m)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, " "));
            }
        }

        private void ShowInfo(ArrayList m, string msg, bool IsBold)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
            }
        }

        private void ShowInfo(ArrayList m, string msg)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg));
            }
        }

        /// <summary>
        /// Raises MsgEvent only when someone is subscribed and args is non-null; any exception
        /// thrown by a subscriber is swallowed, so reporting can never interrupt detection or
        /// display.
        /// </summary>
        protected void OnMsg(MsgEventArgs args)
        {
            try
            {
                if (MsgEvent != null && args != null)
                {
                    MsgEvent(this, args);
                }
            }
            catch
            {
            }
        }

        private void ShowMsg(MsgEventArgs args)
        {
            OnMsg(args);
        }

        /// <summary>
        /// The parameterless and string-only overloads raise MsgEvent at once rather than queuing,
        /// so their output appears before anything cached in Msgs is replayed by Display.
        /// </summary>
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

        #endregion Events

        #region Fields

        /// <summary>
        /// Indents prefixed to message text: Tab1 for per-registry lines, Tab2 for per-version
        /// lines.
        /// </summary>
        private const string Tab1 = "   ";
        private const string Tab2 = "      ";

        // Installed Versions within Registry
        private SortedList Versions32;
        /// <summary>
        /// Both lists use MatlabVersion.ListName as key and MatlabInfo as value; SortedList keeps
        /// them ordered by that key, which is the order Display and the query helpers walk.
        /// </summary>
        private SortedList Versions64;

        // Current Message Cache
        private ArrayList Msgs;

        #endregion Fields

        #region Properties + Constructor

        /// <summary>
        /// Holds the most recently constructed manager; the static query helpers and the IMedic
        /// properties read the version lists through it rather than through this.
        /// </summary>
        private static MatlabMgr instance;
        public static MatlabMgr Instance { get { return instance; } private set { instance = value; } }

        public MatlabMgr()
        {
            Msgs = new ArrayList();

            // The capacity of 20 only presizes storage; SortedList grows past it as versions are
            // added.
            Versions32 = new SortedList(20);
            Versions64 = new SortedList(20);

            // Constructing a second manager replaces Instance, after which static queries see only
            // the newer object's lists.
            Instance = this;
        }

        #endregion Properties + Constructor

        #region Find

        /// <summary>
        /// x86 searches the 32-bit list; every other target, including Any, searches only the
        /// 64-bit list. Returns null when the version is absent or any step throws.
        /// </summary>
        public MatlabInfo Find(string v, eTarget TargetSize)
        {
            // Try to find the specified Matlab version
            try
            {
                if (TargetSize == eTarget.x86)
                {
                    return Find(v, TargetSize, Versions32);
                }
                else
                {
                    return Find(v, TargetSize, Versions64);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the ListName key from v and TargetSize with MatlabVersion.FromReg, the same
        /// call DetectFromRegistry uses for subkey names, so a lookup only matches an entry
        /// detected under that target; an exception from FromReg yields null.
        /// </summary>
        private MatlabInfo Find(string v, eTarget TargetSize, SortedList Versions)
        {
            // Try to find the specified Matlab version
            try
            {
                MatlabVersion mVersion = MatlabVersion.FromReg(v, TargetSize);

                int iVersion = Versions.IndexOfKey(mVersion.ListName);

                if (iVersion == -1)
                {
                    return null;
                }

                // The cast assumes every value is a MatlabInfo, which holds because
                // DetectFromRegistry is the only code shown adding to these lists.
                return (MatlabInfo)Versions.GetByIndex(iVersion);
            }
            catch
            {
            }
            return null;
        }

        #endregion Find

        #region Detection Functions

        /// <summary>
        /// A fresh cache is started on each run, so Display replays only the latest detection's
        /// lines; the version lists are not cleared, so entries from earlier runs remain and keys
        /// seen again are skipped as duplicates.
        /// </summary>
        public void Detect()
        {
            Msgs = new ArrayList();
            ShowLine(Msgs);
            // The header is only queued and appears at Display, whereas the two progress lines
            // below are raised immediately.
            ShowInfo(Msgs, "Detecting Matlab Versions", true);

            ShowInfo("Detecting Matlab (x86) versions...");
            DetectFromRegistry(eTarget.x86, Versions32);

            // The 64-bit view is read only when BaseInfo.Is64Bit() returns true; otherwise
            // Versions64 keeps whatever it already held.
            if (BaseInfo.Is64Bit())
            {
                ShowInfo("Detecting Matlab (x64) versions...");
                DetectFromRegistry(eTarget.x64, Versions64);
            }
        }


        /// <summary>
        /// Maps x64 to the 64-bit registry view; x86, Any and any other value fall through to the
        /// 32-bit view.
        /// </summary>
        public static RegistryView TargetSizeToRegistryView(eTarget TargetSize)
        {
            switch (TargetSize)
            {
                case eTarget.x64:
                    return RegistryView.Registry64;
                default:
                    return RegistryView.Registry32;
            }
        }

        /// <summary>
        /// Adds one MatlabInfo per valid, not-yet-listed version subkey under
        /// HKLM\SOFTWARE\MathWorks\Matlab, read through the view that matches TargetSize. If the
        /// base or hive key cannot be opened, nothing is added; an exception mid-scan ends it and
        /// keeps the entries already added.
        /// </summary>
        private void DetectFromRegistry(eTarget TargetSize, SortedList Versions)
        {
            /*
             * The trials below determined that the Matlab info for 64-bit versions were written to the 64-bit registry,
             * and the 86-bit versions were written to the 32-bit registry, despite the hive path being the same.
             */

            ShowInfo(Msgs, Tab1 + "From " + TargetSize.ToEnumName() + " registry...");
            RegistryView view = TargetSizeToRegistryView(TargetSize);
            RegistryKey BaseKey = null;
            RegistryKey HiveKey = null;

            try
            {
                BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                if (BaseKey != null)
                {
                    string Hive = @"SOFTWARE\MathWorks\Matlab";
                    // OpenSubKey returns null when the key does not exist, which skips the scan
                    // silently.
                    HiveKey = BaseKey.OpenSubKey(Hive);
                    if (HiveKey != null)
                    {
                        // Subkey names are processed in the order Strings.SortByVersionOrder
                        // returns, which is also the order the per-version message lines are
                        // queued.
                        foreach (string vKey in Strings.SortByVersionOrder(HiveKey.GetSubKeyNames()))
                        {
                            MatlabVersion mVersion = MatlabVersion.FromReg(vKey, TargetSize);
                            // Subkeys that FromReg marks as invalid are skipped without any
                            // message.
                            if (mVersion.IsValid)
                            {
                                // When a ListName is already present, from an earlier Detect or
                                // another subkey mapping to the same key, the first MatlabInfo is
                                // kept and the later one is neither built nor reported.
                                if (!Versions.ContainsKey(mVersion.ListName))
                                {
                                    MatlabInfo m = new MatlabInfo();

                                    // Gives the hive-relative path Hive\vKey that SetFromRegistry
                                    // receives; Detect is then run on the populated object before
                                    // it is listed.
                                    string Sub = Path.Combine(Hive, vKey);
                                    m.SetFromRegistry(mVersion, Sub);
                                    m.Detect();
                                    try
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        // Traced: subkey "X" whose release name is "Y" produces
                                        // Tab2 + "X,  Y"; when GetReleaseNameFromVersion returns
                                        // null or empty, the line is just Tab2 + "X".
                                        sb.AppendFormat("{0}{1}", Tab2, vKey);

                                        string s = MatlabInfo.GetReleaseNameFromVersion(vKey);
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            sb.AppendFormat(",  {0}", s);
                                        }

                                        ShowInfo(Msgs, sb.ToString());

                                        // Added after the line is queued, so if Add throws, the
                                        // inner catch drops the entry even though its message line
                                        // was already cached.
                                        Versions.Add(mVersion.ListName, m);
                                    }
                                    catch
                                    {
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
            finally
            {
                // Closed in finally so the hive key is released even when the scan throws.
                if (HiveKey != null)
                {
                    HiveKey.Close();
                }
            }
        }

        /// <summary>
        /// Asks every detected MatlabInfo to GetConflicts, 32-bit entries first and then 64-bit
        /// ones; a failure in one entry is swallowed and the loop continues with the next.
        /// </summary>
        public void GetConflicts()
        {
            for (int i = 0; this.Versions32 != null && i < this.Versions32.Count; i++)
            {
                try
                {
                    ((MatlabInfo)this.Versions32.GetByIndex(i)).GetConflicts();
                }
                catch
                {
                }
            }

            for (int i = 0; this.Versions64 != null && i < this.Versions64.Count; i++)
            {
                try
                {
                    ((MatlabInfo)this.Versions64.GetByIndex(i)).GetConflicts();
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Output order is the cached detection messages first, then each 32-bit MatlabInfo's
        /// Display in key order, then each 64-bit one; every entry runs in its own try, so one
        /// failing entry does not stop the rest.
        /// </summary>
        public void Display()
        {
            // First any Msgs Cached
            if (Msgs != null)
            {
                // Cached entries go through ShowMsg, so MsgEvent subscribers receive them only
                // now.
                foreach (MsgEventArgs m in Msgs)
                {
                    ShowMsg(m);
                }
            }


            // Then Generated Information
            if (Versions32 != null)
            {
                for (int i = 0; i < Versions32.Count; i++)
                {
                    try
                    {
                        ((MatlabInfo)(Versions32.GetByIndex(i))).Display();
                    }
                    catch
                    {
                    }
                }
            }

            if (Versions64 != null)
            {
                for (int i = 0; i < Versions64.Count; i++)
                {
                    try
                    {
                        ((MatlabInfo)(Versions64.GetByIndex(i))).Display();
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion Detection Functions

        #region Version Functions
        /***
         * Finding MATLAB:
         * https://www.mathworks.com/help/matlab/matlab_external/find-windows-specific-information-matlab-needs-to-run-on-windows-platforms.html?searchHighlight=MatlabWindowLocation&s_tid=srchtitle_MatlabWindowLocation_1
         ***/

        /***
         * Determine if a specified release or version is installed.
         ***/
        #region IsRelease/VersionInstalled

        /// <summary>
        /// IsReleaseInstalled
        /// </summary>
        /// <param name="ReleaseName"></param>
        /// <param name="TargetSize"></param>
        /// <returns>bool</returns>
        public static bool IsReleaseInstalled(string ReleaseName, eTarget TargetSize)
        {
            // Any adds the 64-bit list as a second chance when no 32-bit entry matches. Without a
            // MatlabMgr nothing was detected, so the answer is false.
            if (!string.IsNullOrEmpty(ReleaseName) && Instance != null)
            {
                if (TargetSize == eTarget.x86 || TargetSize == eTarget.Any)
                {
                    if (IsReleaseInstalled(ReleaseName, Instance.Versions32) == true)
                    {
                        return true;
                    }
                }

                if (TargetSize == eTarget.x64 || TargetSize == eTarget.Any)
                {
                    if (IsReleaseInstalled(ReleaseName, Instance.Versions64) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// IsReleaseInstalled
        /// </summary>
        /// <param name="ReleaseName"></param>
        /// <param name="Versions"></param>
        /// <returns>bool</returns>
        private static bool IsReleaseInstalled(string ReleaseName, SortedList Versions)
        {
            try
            {
                if (!string.IsNullOrEmpty(ReleaseName))
                {
                    // Only names beginning with an uppercase "R" are searched, because this
                    // StartsWith is case-sensitive; a lowercase "r" prefix returns false even
                    // though the match below ignores case.
                    if (ReleaseName.StartsWith("R"))
                    {
                        if (Instance != null)
                        {
                            if (Versions != null && Versions.Count > 0)
                            {
                                foreach (DictionaryEntry de in Versions)
                                {
                                    try
                                    {
                                        MatlabInfo m = (MatlabInfo)de.Value;
                                        // Case-insensitive comparison against each entry's
                                        // ReleaseName; the first match returns true, and a cast
                                        // failure skips only that entry.
                                        if (string.Compare(ReleaseName, m.ReleaseName, true) == 0)
                                        {
                                            return true;
                                        }
                                    }
                                    catch
                                    {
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

        /// <summary>
        /// IsVersionInstalled
        /// </summary>
        /// <param name="VersionName"></param>
        /// <param name="TargetSize"></param>
        /// <returns>bool</returns>
        public static bool IsVersionInstalled(string VersionName, eTarget TargetSize)
        {
            // Uses the same routing as IsReleaseInstalled: x86 and Any check the 32-bit list, x64
            // and Any check the 64-bit list.
            if (!string.IsNullOrEmpty(VersionName) && Instance != null)
            {
                if (TargetSize == eTarget.x86 || TargetSize == eTarget.Any)
                {
                    if (IsVersionInstalled(VersionName, Instance.Versions32) == true)
                    {
                        return true;
                    }
                }

                if (TargetSize == eTarget.x64 || TargetSize == eTarget.Any)
                {
                    if (IsVersionInstalled(VersionName, Instance.Versions64) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// IsVersionInstalled
        /// </summary>
        /// <param name="VersionName"></param>
        /// <param name="Versions"></param>
        /// <returns>bool</returns>
        private static bool IsVersionInstalled(string VersionName, SortedList Versions)
        {
            try
            {
                if (!string.IsNullOrEmpty(VersionName))
                {
                    Version CompareVersionNumber = null;
                    // Text that does not parse returns false; TryParse needs two to four numeric
                    // parts, so "9" alone fails.
                    if (Version.TryParse(VersionName, out CompareVersionNumber))
                    {
                        if (Instance != null)
                        {
                            if (Versions != null && Versions.Count > 0)
                            {
                                foreach (DictionaryEntry de in Versions)
                                {
                                    try
                                    {
                                        MatlabInfo m = (MatlabInfo)de.Value;
                                        Version mVersionNumber = new Version(m.VersionName);
                                        // Exact match through Version.CompareTo, where missing
                                        // parts differ from zero: "9.5" matches a detected "9.5"
                                        // but not "9.5.0", because an unset build number (-1)
                                        // sorts below 0. Entries whose VersionName does not parse
                                        // are skipped by the inner catch.
                                        if (CompareVersionNumber.CompareTo(mVersionNumber) == 0)
                                        {
                                            return true;
                                        }
                                    }
                                    catch
                                    {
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
        #endregion IsVersionInstalled

        /***
         * Determine if a specified version is installed or better.
         ***/
        #region IsVersionInstalled(OrBetter)

        public static bool IsVersionInstalledOrBetter(string VersionName)
        {
            // With no target given, only the 32-bit list is checked.
            return IsVersionInstalledOrBetter(VersionName, eTarget.x86);
        }

        public static bool IsVersionInstalledOrBetter(string VersionName, eTarget TargetSize)
        {
            if (Instance == null)
            {
                return false;
            }

            // Only x86 selects the 32-bit list; both x64 and Any check the 64-bit list only.
            if (TargetSize == eTarget.x86)
            {
                return _IsVersionInstalledOrBetter(VersionName, TargetSize, Instance.Versions32);
            }

            return _IsVersionInstalledOrBetter(VersionName, TargetSize, Instance.Versions64);
        }

        private static bool _IsVersionInstalledOrBetter(string VersionName, eTarget TargetSize, SortedList Versions)
        {
            try
            {
                if (Instance == null)
                {
                    return false;
                }

                if (Versions == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(VersionName))
                {
                    return false;
                }

                // The Version constructor throws on unparsable input; the outer catch turns that
                // into false.
                Version CompareVersion = new Version(VersionName);
                foreach (DictionaryEntry de in Versions)
                {
                    try
                    {
                        Version iVersion = new Version(((MatlabInfo)de.Value).VersionName);
                        // True as soon as any detected version is at least the requested one;
                        // parts compare numerically, so "9.10" >= "9.9", and "9.5.0" >= "9.5".
                        if (iVersion >= CompareVersion)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return false;
        }
        #endregion IsVersionInstalled(OrBetter)

        /***
         * Determine if a specified version is installed or earlier.
         ***/
        #region IsVersionInstalled(OrEarlier)

        public static bool IsVersionInstalledOrEarlier(string VersionName)
        {
            // With no target given, only the 32-bit list is checked.
            return IsVersionInstalledOrEarlier(VersionName, eTarget.x86);
        }

        public static bool IsVersionInstalledOrEarlier(string VersionName, eTarget TargetSize)
        {
            if (Instance == null)
            {
                return false;
            }

            // Only x86 selects the 32-bit list; x64 and Any both go to the 64-bit list.
            if (TargetSize == eTarget.x86)
            {
                return _IsVersionInstalledOrEarlier(VersionName, TargetSize, Instance.Versions32);
            }

            return _IsVersionInstalledOrEarlier(VersionName, TargetSize, Instance.Versions64);
        }

        /// <summary>
        /// Mirrors _IsVersionInstalledOrBetter with &lt;=: a request of "9.5" is met by a detected
        /// "9.4.1" but not by "9.5.1", nor by "9.5.0", which sorts above "9.5".
        /// </summary>
        public static bool _IsVersionInstalledOrEarlier(string VersionName, eTarget TargetSize, SortedList Versions)
        {
            try
            {
                if (Instance == null)
                {
                    return false;
                }

                if (Versions == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(VersionName))
                {
                    return false;
                }

                Version CompareVersion = new Version(VersionName);
                foreach (DictionaryEntry de in Versions)
                {
                    try
                    {
                        Version iVersion = new Version(((MatlabInfo)de.Value).VersionName);
                        if (iVersion <= CompareVersion)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        #endregion IsVersionInstalled(OrEarlier)

        /***
         * Determine if any 64-bit versions are installed.
         ***/
        #region IsInstalled(64)
        public static bool IsInstalledx64
        {
            // Returns true at the first 64-bit entry whose IsInstalled is true, and never consults
            // the 32-bit list; a cast failure ends the scan and returns false.
            get
            {
                try
                {
                    if (Instance != null && Instance.Versions64 != null)
                    {
                        foreach (DictionaryEntry de in Instance.Versions64)
                        {
                            MatlabInfo m = (MatlabInfo)de.Value;
                            if (m != null && m.IsInstalled)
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

        #endregion IsInstalled(64)

        #endregion Version Functions

        #region IMedic Members


        /// <summary>
        /// Lists the 32-bit detections as InstalledItem pairs, with OfficialDisplayName as key and
        /// "ReleaseName, VersionName" as value. Reads through Instance, so with no Instance the
        /// NullReferenceException is caught and an empty array is returned.
        /// </summary>
        public InstalledItem[] InstalledList32
        {
            get
            {
                InstalledItem[] arr = new InstalledItem[0];

                try
                {
                    if (Instance.Versions32 != null && Instance.Versions32.Count > 0)
                    {
                        arr = new InstalledItem[Instance.Versions32.Count];
                        int i = 0;
                        foreach (DictionaryEntry de in Instance.Versions32)
                        {
                            MatlabInfo m = (MatlabInfo)de.Value;
                            if (m != null)
                            {
                                string k = m.OfficialDisplayName;
                                string v = m.ReleaseName + ", " + m.VersionName;
                                arr[i] = new InstalledItem(k, v);
                                i++;
                            }
                        }
                    }
                }
                catch
                {
                }
                return arr;
            }
        }

        /// <summary>
        /// InstalledVersions
        /// </summary>
        public SortedList InstalledVersions
        {
            get
            {
                // Merges both lists, 32-bit first, keyed by DllSortKey; a duplicate DllSortKey
                // makes Add throw, and the catch returns the list as built so far, without the
                // later entries.
                SortedList sl = new SortedList();
                try
                {
                    if (Instance.Versions32 != null && Instance.Versions32.Count > 0)
                    {
                        foreach (DictionaryEntry de in Instance.Versions32)
                        {
                            MatlabInfo m = (MatlabInfo)de.Value;
                            if (m != null)
                            {
                                sl.Add(m.DllSortKey, m);
                            }
                        }
                    }

                    if (Instance.Versions64 != null && Instance.Versions64.Count > 0)
                    {
                        foreach (DictionaryEntry de in Instance.Versions64)
                        {
                            MatlabInfo m = (MatlabInfo)de.Value;
                            if (m != null)
                            {
                                sl.Add(m.DllSortKey, m);
                            }
                        }
                    }
                }
                catch
                {
                }
                return sl;
            }
        }
        #endregion
    }
}
