#region Using Directives
using System;
using System.Collections;
#endregion

namespace UtilityCommon
{
    /// <summary>
    /// Used by MasterMgr to test the installed state of Visual Studio installations that are designated by a eVersion code
    /// </summary>
    public class VisualStudioMasterMgr : IMedic
    {
        private VisualStudioMgr mgr1;
        private VisualStudio20xxMgr mgr2;

        public SortedList InstalledVersions1
        {
            // Never returns null: when the inner manager is absent a fresh empty list is returned,
            // so callers can enumerate without a null check.
            get { if (this.mgr1 != null) return this.mgr1.InstalledVersions; return new SortedList(); }
        }
        public SortedList InstalledVersions2
        {
            get { if (this.mgr2 != null) return this.mgr2.InstalledVersions; return new SortedList(); }
        }

        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        /// <summary>
        /// Static event: every instance raises through the same subscriber list, and handlers stay
        /// attached until removed explicitly.
        /// </summary>
        public static event MsgEventHandler MsgEvent;
        protected void OnMsg(MsgEventArgs args)
        {
            try
            {
                // Copy the static event to a local so the null test and the call use the same
                // delegate list.
                MsgEventHandler de = MsgEvent;
                // Any exception thrown by a subscriber is swallowed, so a faulty UI handler cannot
                // stop detection or display.
                if (de != null && args != null) de(this, args);
            }
            catch { }
        }

        #region Tabs
        private const String Tab1 = "   ";
        private const String Tab2 = "      ";
        #endregion
        #region Show
        private void ShowMsg(MsgEventArgs args)
        {
            OnMsg(args);
        }
        private void ShowLine()
        {
            // A single space rather than an empty string, so the UI receives a visible blank line.
            ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
        }
        private void ShowInfo(String msg, bool IsBold)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
        }
        private void ShowInfo(String msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
        }
        protected void ShowError(object link, String msg)
        {
            ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
        }
        private void ShowCaution(String msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg));
        }
        private void ShowHint(String msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg));
        }
        #endregion

        public static VisualStudioMasterMgr Instance
        {
            get;
            private set;
        }
        public VisualStudioMasterMgr()
        {
            this.mgr1 = new VisualStudioMgr();
            this.mgr2 = new VisualStudio20xxMgr();

            // Share yourself with whoever has read access
            VisualStudioMasterMgr.Instance = this;
        }

        #region IMedic
        public void Detect()
        {
            this.mgr1.Detect();
            this.mgr2.Detect();
        }
        public void GetConflicts()
        {
            this.mgr1.GetConflicts();
            this.mgr2.GetConflicts();
        }
        public void Display()
        {
            // Messages already collected by each manager are replayed before that manager's own
            // Display, so they appear first and in manager order.
            if (this.mgr1.Msgs != null)
            {
                foreach (MsgEventArgs args in this.mgr1.Msgs) ShowMsg(args);
            }
            this.mgr1.Display();

            if (this.mgr2.Msgs != null)
            {
                foreach (MsgEventArgs args in this.mgr2.Msgs) ShowMsg(args);
            }
            this.mgr2.Display();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns True if ANY version of any VisualStudio is installed
        /// </summary>
        public static bool IsAnyInstalled
        {
            get
            {
                // An exception from either check is treated as "not installed" rather than
                // propagated.
                try
                {
                    // Check 1
                    if (VisualStudioMgr.IsAnyInstalled) return true;

                    // Check 2
                    if (VisualStudio20xxMgr.IsAnyInstalled) return true;
                }
                catch { }
                return false;
            }
        }
        /// <summary>
        /// Returns true if the specified version is installed in Visual Studio
        /// </summary>
        /// <param name="VersionCode">Something from the eVSVersion enumeration</param>
        public static bool IsInstalled(eVSVersion VersionCode)
        {
            try
            {
                // Check 1
                if (VisualStudioMgr.IsInstalled(VersionCode)) return true;

                // Check 2
                if (VisualStudio20xxMgr.IsInstalled(VersionCode)) return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Return True if a specified version of Visual Studio is installed or a better version is installed
        /// </summary>
        /// <param name="MinVersionCode">Something from the eVSVersion version code enumeration.</param>
        public static bool IsXxxxOrBetterInstalled(eVSVersion MinVersionCode)
        {
            try
            {
                // Check 1
                if (VisualStudioMgr.IsXxxxOrBetterInstalled(MinVersionCode)) return true;

                // Check 2
                if (VisualStudio20xxMgr.IsXxxxOrBetterInstalled(MinVersionCode)) return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Receives an array list of VisualStudio version codes. Returns a new arraylist of the versions that are installed
        /// (empty array list if there are no matches)
        /// </summary>
        /// <param name="RequestedVersions">ArrayList of version codes</param>
        public static ArrayList WhichOfTheseAreInstalled(ArrayList RequestedVersions)
        {
            ArrayList list = new ArrayList();
            if (RequestedVersions != null)
            {
                // Every element must be an eVSVersion; any other type throws an
                // InvalidCastException from the cast in foreach.
                foreach (eVSVersion v in RequestedVersions)
                {
                    // Duplicate codes in the request appear only once in the result, in first-seen
                    // order.
                    if ((VisualStudioMasterMgr.IsInstalled(v)) && (!list.Contains(v)))
                    {
                        list.Add(v);
                    }
                }
            }
            return list;
        }
        #endregion
    }
}
