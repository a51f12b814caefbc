/*
 * Finds which GFortran compilers are installed and answers queries about them. Detect creates one
 * object per entry in VersionCodes, runs its detection, and keeps the installed ones in Versions,
 * sorted by each object's SortedArrayKey, while errors are queued in Msgs. The static Find,
 * IsInstalled and related members read the most recently constructed manager through Instance, so
 * they return null or false until a manager exists and Detect has run. Display then raises a
 * header, the queued messages and each version's own output through the static MsgEvent.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace UtilityCommon
{
    public class GFortranMgr : IMedic
    {
        /// <summary>
        /// Appended to both the text and the value of x64 entries in ProductListItems.
        /// </summary>
        public const string KEY_64BIT = " (64-bit)";

        /// <summary>
        /// Detect tries the versions in this order, but the order of the results comes from
        /// SortedArrayKey and not from this array.
        /// </summary>
        private static eGFortranVersion[] VersionCodes = new eGFortranVersion[] 
        {
            eGFortranVersion.eGFortran421_x86,
            eGFortranVersion.eGFortran462_x86,
            eGFortranVersion.eGFortran81_x86,
            eGFortranVersion.eGFortran81_x64,
            eGFortranVersion.eGFortran132_x86,
            eGFortranVersion.eGFortran132_x64
        };

        /// <summary>
        /// Keyed by SortedArrayKey, with GFortranBase values. It stays null until Detect runs and
        /// then holds only versions that reported IsInstalled.
        /// </summary>
        SortedList Versions;

        /// <summary>
        /// Indents for message text, and Detect uses Tab1 and Tab2 to nest its error lines under
        /// the section title.
        /// </summary>
        const string Tab1 = "   ";
        const string Tab2 = "      ";
        const string Tab3 = "         ";
        const string Tab4 = "            ";

        #region Methods

        /// <summary>
        /// Set by each constructor, so a newer manager replaces the one the static queries read.
        /// </summary>
        static GFortranMgr _Instance = null;

        public static GFortranMgr Instance
        {
            get { return _Instance; }
            private set { _Instance = value; }
        }

        public GFortranMgr()
        {
            // Starts empty so that Display can run before Detect without meeting a null list.
            Msgs = new ArrayList();

            Versions = null;

            Instance = this;


        }
        /// <summary>
        /// Holds messages queued during Detect, and Display raises them later in the order they
        /// were added.
        /// </summary>
        ArrayList Msgs;

        /// <summary>
        /// Adds a blank line and a bold title to the list, and nothing is raised until Display
        /// runs.
        /// </summary>
        void ShowDetectionErrorsSectionTitle(ArrayList msgs)
        {
            ShowLine(msgs);
            ShowInfo(msgs, "GFortran detection errors", true);
        }

        public void Detect()
        {
            bool ErrorsFound = false;

            // Raised at once through MsgEvent, unlike the error messages below, which wait for
            // Display.
            ShowInfo("Detecting GFortran versions...");

            // Each run discards the earlier messages and list, so calling Detect again gives fresh
            // results rather than adding to old ones.
            Msgs = new ArrayList();

            Versions = new SortedList(20);

            BaseInfo.Is64Bit();

            foreach (eGFortranVersion ver in VersionCodes)
            {
                try
                {
                    // Create may return null for a code, and that version is then skipped without
                    // a message.
                    GFortranBase gf = GFortranBase.Create(ver);

                    if (gf != null)
                    {
                        gf.Detect();

                        if (gf.IsInstalled)
                        {
                            // If two versions share a key, the one tried first stays and the later
                            // one is dropped.
                            if (!Versions.ContainsKey(gf.SortedArrayKey))
                            {
                                Versions.Add(gf.SortedArrayKey, gf);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The title is queued only before the first error. For example, two failing
                    // versions produce one title and four error lines.
                    if (!ErrorsFound)
                    {
                        ErrorsFound = true;
                        ShowDetectionErrorsSectionTitle(this.Msgs);
                    }

                    // These errors go into Msgs, so Display shows them under the section title.
                    Msgs.Add(new MsgEventArgs(null, MsgCategory.Error, string.Format("{0}Error adding {1} to list", Tab1, Extensions.ToDisplayName(ver))));
                    Msgs.Add(new MsgEventArgs(null, MsgCategory.Error, Tab2 + ex.Message));
                }
            }
        }

        

        /// <summary>
        /// Returns at once before Detect or when nothing is installed. An exception from one
        /// version is swallowed, so the remaining versions are still checked.
        /// </summary>
        public void GetConflicts()
        {
            
            if (Versions == null || Versions.Count == 0)
            {
                return;
            }

            for (int i = 0; i < Versions.Count; i++)
            {
                try
                {
                    ((GFortranBase)Versions.GetByIndex(i)).GetConflicts();
                }
                catch
                {
                }
            }
        }
        


        public void Display()
        {

            ShowLine();
            ShowInfo("Detected GFortran Versions", true);

            if (Msgs != null)
            {
                foreach (MsgEventArgs x in Msgs)
                {
                    ShowMsg(x);
                }
            }

            try
            {
                if (Versions == null || Versions.Count == 0)
                {
                    ShowInfo("   <none>");
                    return;
                }

                // Going by index visits entries in ascending SortedArrayKey order.
                for (int i = 0; i < Versions.Count; i++)
                {
                    try
                    {
                        ((GFortranBase)Versions.GetByIndex(i)).Display();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        

        public static GFortranBase Find(string VersionName)
        {
            return Find(VersionName, eTarget.Any);
        }

        /// <summary>
        /// Matches the name ignoring case, filters by target, and returns the first installed match
        /// in key order. It returns null for an empty name, when no manager exists, or before
        /// Detect has run.
        /// </summary>
        public static GFortranBase Find(string VersionName, eTarget TargetSize)
        {
            if (string.IsNullOrEmpty(VersionName))
            {
                return null;
            }

            if (Instance == null)
            {
                return null;
            }

            if (Instance.Versions == null)
            {
                return null;
            }

            foreach (DictionaryEntry de in Instance.Versions)
            {
                GFortranBase ver = (GFortranBase)de.Value;

                if (ver != null)
                {
                    if (string.Compare(VersionName, ver.VersionName, true) == 0 && TargetMatches(TargetSize, ver.TargetSize))
                    {
                        // A name match that is not installed is passed over, and the search goes
                        // on to later entries.
                        if (ver.IsInstalled)
                        {
                            return ver;
                        }
                    }
                }
            }

            return null;
        }



        /// <summary>
        /// Looks up by enum code rather than by name, with the same null returns as the name
        /// search.
        /// </summary>
        public static GFortranBase Find(eGFortranVersion SpecifiedVersion)
        {
            if (SpecifiedVersion == eGFortranVersion.None)
            {
                return null;
            }

            if (Instance == null)
            {
                return null;
            }

            if (Instance.Versions == null)
            {
                return null;
            }

            foreach (DictionaryEntry de in Instance.Versions)
            {
                GFortranBase ver = (GFortranBase)de.Value;

                if (ver != null)
                {
                    if (ver.GF_Version == SpecifiedVersion)
                    {
                        if (ver.IsInstalled)
                        {
                            return ver;
                        }
                    }
                }
            }

            return null;
        }


        
        /// <summary>
        /// Any accepts every target, while other values need an exact match, so x64 against x86
        /// gives false.
        /// </summary>
        private static bool TargetMatches(eTarget Specified, eTarget Actual)
        {
            if (Specified == eTarget.Any)
            {
                return true;
            }

            if (Actual == Specified)
            {
                return true;
            }

            return false;
        }



        public static bool IsInstalled(string VersionName)
        {
            return IsInstalled(VersionName, eTarget.Any);
        }

        /// <summary>
        /// Unlike Find, this returns the IsInstalled value of the first name and target match,
        /// rather than skipping matches that are not installed.
        /// </summary>
        public static bool IsInstalled(string VersionName, eTarget TargetSize)
        {
            if (string.IsNullOrEmpty(VersionName))
            {
                return false;
            }

            if (Instance == null)
            {
                return false;
            }

            if (Instance.Versions == null)
            {
                return false;
            }

            foreach (DictionaryEntry de in Instance.Versions)
            {
                GFortranBase ver = (GFortranBase)de.Value;

                if (ver != null)
                {
                    if (string.Compare(VersionName, ver.VersionName, true) == 0 && TargetMatches(TargetSize, ver.TargetSize))
                    {
                        return ver.IsInstalled;
                    }
                }
            }

            return false;
        }




        /// <summary>
        /// Compares only major and minor, so (13, 2) matches an entry named "13.2". If a
        /// VersionName fails to parse, the catch ends the whole search with false.
        /// </summary>
        public static bool IsInstalledSubFamily(int Major, int Minor)
        {
            try
            {
                if (Instance == null)
                {
                    return false;
                }

                if (Instance.Versions == null)
                {
                    return false;
                }

               

                System.Version V = new System.Version(Major, Minor);
                if (V == null)
                {
                    return false;
                }

                foreach (DictionaryEntry de in Instance.Versions)
                {
                    GFortranBase ver = (GFortranBase)de.Value;

                    if (ver != null)
                    {
                        System.Version VOther = new System.Version(ver.VersionName);
                        if (VOther != null)
                        {
                            // being here implies valid version passed
                            System.Version VOtherSub = new System.Version(VOther.Major, VOther.Minor);

                            if (VOtherSub.CompareTo(V) == 0)
                            {
                                return true;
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
        /// Provide indication as to whether additional details should be displayed.
        /// </summary>
        public static bool IsAnyInstalled
        {
            // True as soon as any listed entry reports IsInstalled; any exception gives false.
            get
            {
                try
                {
                    if (Instance == null)
                    {
                        return false;
                    }

                    if (Instance.Versions == null)
                    {
                        return false;
                    }

                    foreach (DictionaryEntry de in Instance.Versions)
                    {
                        GFortranBase ver = (GFortranBase)de.Value;

                        if (ver != null)
                        {
                            if (ver.IsInstalled)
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

        /// <summary>
        /// Compares version numbers, so 13.2 counts as newer than 8.1; a MinVersion that is not a
        /// version answers false.
        /// </summary>
        public static bool IsInstalledOrBetter(string MinVersion)
        {
            try
            {
                if (Instance == null)
                {
                    return false;
                }

                if (Instance.Versions == null)
                {
                    return false;
                }

                foreach (DictionaryEntry de in Instance.Versions)
                {
                    GFortranBase ver = (GFortranBase)de.Value;

                    if (ver != null)
                    {
                        // MinVersion is parsed again for each entry and needs at least two parts,
                        // so "8" throws and answers false while "8.0" works.
                        if (ver.VersionNumber.CompareTo(new System.Version(MinVersion)) >= 0)
                        {
                            if (ver.IsInstalled)
                            {
                                return true;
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



        public InstalledItem[] ProductListItems
        {
            get
            {
                // Before Detect, or when nothing is found, this returns an empty array rather than
                // null.
                InstalledItem[] items = new InstalledItem[0];

                try
                {
                    if (Versions != null && Versions.Count > 0)
                    {
                        // Sized to every entry, but j only advances for installed ones. With three
                        // entries and two installed, the last slot stays null.
                        items = new InstalledItem[Versions.Count];
                        int j = 0;

                        foreach (DictionaryEntry de in Versions)
                        {
                            GFortranBase ver = (GFortranBase)de.Value;

                            if (ver != null)
                            {
                                if (ver.IsInstalled)
                                {
                                    if (ver.IsX64)
                                    {
                                        // The 64-bit suffix goes on both the text and the value,
                                        // so 32-bit and 64-bit builds of one version stay
                                        // distinct.
                                        items[j] = new InstalledItem(ver.FullDisplayName + KEY_64BIT, ver.FullDisplayName + KEY_64BIT, ver.OID);
                                    }
                                    else
                                    {
                                        items[j] = new InstalledItem(ver.FullDisplayName, ver.FullDisplayName, ver.OID);
                                    }
                                    j++;
                                }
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





        public SortedList InstalledVersions
        {
            // Returns the list the manager holds, and Detect replaces it with a new one each time
            // it runs.
            get { return Versions; }
        }





        #endregion





        #region Handle User Messages

        /// <summary>
        /// These list helpers queue messages for later and do nothing when the list is null.
        /// </summary>
        void ShowLine(ArrayList m)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, " "));
            }
        }

        void ShowInfo(ArrayList m, string msg, bool IsBold)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
            }
        }

        void ShowInfo(ArrayList m, string msg)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg));
            }
        }



        public delegate void MsgEventHandler(object sender, MsgEventArgs args);

        /// <summary>
        /// The event is static, so every manager's messages reach the same subscribers.
        /// </summary>
        public static event MsgEventHandler MsgEvent;

        protected void OnMsg(MsgEventArgs args)
        {
            try
            {
                // The handler is copied before the null check so that it is read only once, and
                // null args are dropped. Exceptions thrown by handlers are swallowed.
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

        void ShowMsg(MsgEventArgs args)
        {
            OnMsg(args);
        }

        /// <summary>
        /// These helpers raise a message at once, unlike the list overloads above, which only queue
        /// it.
        /// </summary>
        void ShowLine()
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
        }

        void ShowInfo(string msg, bool IsBold)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
        }

        void ShowInfo(string msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
        }

        protected void ShowError(string msg)
        {
            ShowMsg(new MsgEventArgs(null, MsgCategory.Error, msg));
        }

        protected void ShowError(object link, string msg)
        {
            ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
        }

        void ShowCaution(string msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg));
        }

        void ShowHint(string msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg));
        }

        #endregion //Handle User Messages
    }
}
