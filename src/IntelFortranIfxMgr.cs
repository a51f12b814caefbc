/*
 * Finds every Intel ifx compiler registered under HKLM SOFTWARE\Intel\Compilers\1AFortran in the
 * 32-bit registry view and keeps one IntelFortranIfxInfo for each usable version subkey. Detect
 * filters the subkey names and sorts them by version, runs Initialize and then Detect on each, and
 * stores the survivors in a SortedList keyed by their four-part version. Progress text is buffered
 * in Msgs and raised through the static MsgEvent only when Display runs. The static helpers read
 * the most recently constructed manager through Instance, so they see results only after that
 * manager's Detect.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Runtime;

namespace UtilityCommon
{
    public class IntelFortranIfxMgr : IMedic
    {
        public const string KEY_64BIT = " (64-bit)";
        public const string KEY_IFX = " ifx";
        /// <summary>
        /// ProductListItems lists only versions at or above 2024.0.
        /// </summary>
        private readonly static Version VERSION_2024 = new Version(2024, 0);

        private const string Tab1 = "   ";
        private const string Tab2 = "      ";
        /// <summary>
        /// Messages buffered by Detect, which Display replays.
        /// </summary>
        private System.Collections.ArrayList Msgs;

        /// <summary>
        /// Keyed by FmSortKey, so iteration runs from the oldest four-part version to the newest.
        /// </summary>
        private SortedList Versions;
        public SortedList InstalledVersions { get { return Versions; } }
        public const string REG_ROOT_PATH = @"SOFTWARE\Intel\Compilers\1AFortran";
        public const RegistryView REG_ROOT_VIEW = RegistryView.Registry32;
        public static bool IsOutdated = false;
        /// <summary>
        /// Every constructor call sets this, so the static helpers always use the last manager
        /// created.
        /// </summary>
        public static IntelFortranIfxMgr Instance = null;
        public IntelFortranIfxMgr()
        {
            Msgs = new System.Collections.ArrayList();
            Versions = new SortedList(200);
            Instance = this;
        }
        /// <summary>
        /// The first message is raised at once. After that, Msgs is replaced, so earlier buffered
        /// text is dropped, and Versions is emptied before the registry scan.
        /// </summary>
        public void Detect()
        {
            ShowInfo("Detecting Intel Fortran Compiler Ifx versions...");
            Msgs = new System.Collections.ArrayList();
            Versions.Clear();
            IntelFortranIfxMgr.IsOutdated = false;
            ShowLine(Msgs);
            ShowInfo(Msgs, "Detected Intel Fortran (ifx) compilers", true);
            DetectFromRegistry();
        }
        private void DetectFromRegistry()
        {
            ShowInfo(Msgs, "   From x64 registry...");

            Microsoft.Win32.RegistryKey RegKey = null;
            try
            {
                RegistryKey BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                string sSubPath = REG_ROOT_PATH;
                RegKey = BaseKey.OpenSubKey(sSubPath);
                if (RegKey != null)
                {
                    // Subkeys are filtered and then put in version order, so Versions.Add below
                    // meets lower versions first.
                    string[] subKeys = GetSupportedVersions(RegKey.GetSubKeyNames());
                    string[] sortedSubKeys = Strings.SortByVersionOrder(subKeys);
                    foreach (string key in sortedSubKeys)
                    {
                        try
                        {
                            IntelFortranIfxInfo vItem = new IntelFortranIfxInfo();
                            // Subkeys whose Initialize fails, because not all five registry values
                            // are present, are skipped without a message.
                            if (vItem.Initialize(RegKey, key))
                            {
                                vItem.Detect();
                                //====================================================
                                try
                                {
                                    // The version line is buffered before Add, so a subkey that
                                    // repeats an earlier four-part version still prints a line.
                                    // SortedList.Add then throws, the catch drops the new item,
                                    // and the earlier one stays.
                                    ShowInfo(Msgs, Tab2 + vItem.sVersion4);
                                    Versions.Add(vItem.FmSortKey, vItem);
                                }
                                catch { }

                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            finally
            {
                // The outer catch swallows registry access errors, and the key is closed either
                // way.
                if (RegKey != null)
                {
                    RegKey.Close();
                }
            }
        }
        /// <summary>
        /// Runs each install's conflict check; a failure in one is swallowed so the rest still run.
        /// </summary>
        public void GetConflicts()
        {
            if (Versions == null || Versions.Count == 0)
            {
                return;
            }
            //=================================
            for (int n = 0; n < Versions.Count; n++)
            {
                try
                {
                    ((IntelFortranIfxInfo)Versions.GetByIndex(n)).GetConflicts();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Replays the buffered messages through MsgEvent, then lets each install display itself in
        /// ascending version order.
        /// </summary>
        public void Display()
        {
            if (Msgs != null)
            {
                foreach (MsgEventArgs m in Msgs)
                {
                    ShowMsg(m);
                }
            }
            //=================================
            if (Versions == null || Versions.Count == 0)
            {
                return;
            }
            //=================================
            for (int n = 0; n < Versions.Count; n++)
            {
                try
                {
                    ((IntelFortranIfxInfo)Versions.GetByIndex(n)).Display();
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Trims each name, drops empty names, names starting with '192.' and 'Latest' in any case,
        /// and keeps the original order; for example, {' 2024.1', 'latest', '192.0'} gives
        /// {'2024.1'}.
        /// </summary>
        private static string[] GetSupportedVersions(string[] SubKeys)
        {
            ArrayList v = new ArrayList();
            string[] result;
            if (Strings.Length(SubKeys) > 0)
            {
                foreach (string s1 in SubKeys)
                {
                    string key = s1;
                    if (key != null) { key = key.Trim(); };
                    if (!string.IsNullOrEmpty(key)
                        && !key.StartsWith("192.")
                        && 0 != string.Compare(key, "Latest", true)
                    )
                    {
                        v.Add(key);
                    }
                }
            }
            //======================
            result = new string[v.Count];
            int i = 0;
            foreach (string n in v)
            {
                result[i++] = n;
            }
            return result;
        }
        /// <summary>
        /// Returns true when any installed item has a version of at least vMinVersion. The version
        /// with the same part count as vMinVersion is tried first, because System.Version treats a
        /// missing part as smaller. For example, 2024.1 is less than 2024.1.0, so a two-part
        /// vVersion2 alone would fail a three-part minimum. A part count from nParts other than 2,
        /// 3 or 4 never matches.
        /// </summary>
        public static bool IsInstalledOrBetter(System.Version vMinVersion)
        {
            if (IntelFortranIfxMgr.Instance != null
                && IntelFortranIfxMgr.Instance.Versions != null
                && vMinVersion != null)
            {
                foreach (DictionaryEntry item in IntelFortranIfxMgr.Instance.Versions)
                {
                    IntelFortranIfxInfo ifx = (IntelFortranIfxInfo)(item.Value);
                    // IsInstalled is true only if the item's Detect found an install folder that
                    // exists.
                    if (ifx.IsInstalled)
                    {
                        int n = vMinVersion.nParts();
                        if (n == 4)
                        {
                            if (ifx.vVersion4 != null && ifx.vVersion4.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion3 != null && ifx.vVersion3.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion2 != null && ifx.vVersion2.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }

                        }
                        if (n == 3)
                        {
                            if (ifx.vVersion3 != null && ifx.vVersion3.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion2 != null && ifx.vVersion2.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion4 != null && ifx.vVersion4.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                        }
                        if (n == 2)
                        {
                            if (ifx.vVersion2 != null && ifx.vVersion2.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion3 != null && ifx.vVersion3.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                            if (ifx.vVersion4 != null && ifx.vVersion4.CompareTo(vMinVersion) >= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Falls back in order: the best ifx setvars folder, then the classic manager's, then
        /// Program Files (x86)\Intel\oneAPI.
        /// </summary>
        public static string GetSetvarsFolderOfBestVersionOrDefault()
        {
            string setvars = GetSetvarsFolderOfBestVersion();
            if (setvars == null)
            {
                setvars = IntelFortranClassicMgr.GetSetvarsFolderOfBestVersion();
            }
            if (setvars == null)
            {
                setvars = GetSetvarsFolderDefault;
            }
            return setvars;
        }
        /// <summary>
        /// Iterates in ascending version order and keeps overwriting, so the newest install with a
        /// setvars.bat wins; returns null when none has one.
        /// </summary>
        public static string GetSetvarsFolderOfBestVersion()
        {
            string setvars = null;
            if (IntelFortranIfxMgr.Instance != null
                && IntelFortranIfxMgr.Instance.Versions != null)
            {
                foreach (DictionaryEntry item in IntelFortranIfxMgr.Instance.Versions)
                {
                    IntelFortranIfxInfo ifx = (IntelFortranIfxInfo)(item.Value);
                    if (ifx != null && Strings.Length(ifx.SetvarsBat) != 0 && !string.IsNullOrEmpty(ifx.SetvarsBat[0]))
                    {
                        string folder = Path.GetDirectoryName(ifx.SetvarsBat[0]);
                        if (!string.IsNullOrEmpty(folder))
                        {
                            setvars = folder;
                        }
                    }
                }
            }
            return setvars;
        }
        public static string GetSetvarsFolderDefault
        {
            get
            {
                return Path.Combine(SpecialFolders.ProgramFilesX86, "Intel", "oneAPI");
            }
        }

        /// <summary>
        /// Adds only versions at or above 2024.0, for example 'Intel 2024.1 (64-bit)' named by
        /// SelectionNameUnSanitized. The array is sized for all versions, so slots after the last
        /// one added stay null. Any exception, such as a null Instance, returns the array as built
        /// so far.
        /// </summary>
        public InstalledItem[] ProductListItems
        {
            get
            {
                InstalledItem[] ifxs = new InstalledItem[0];
                try
                {
                    if (Instance.Versions != null && Instance.Versions.Count > 0)
                    {
                        ifxs = new InstalledItem[Instance.Versions.Count];
                        int n = 0;
                        foreach (DictionaryEntry item in Instance.Versions)
                        {
                            IntelFortranIfxInfo ifx = (IntelFortranIfxInfo)(item.Value);
                            if (ifx != null)
                            {
                                if (ifx.vVersion2 != null && ifx.vVersion2.CompareTo(VERSION_2024) >= 0)
                                {
                                    string value = "Intel " + ifx.sVersionName;
                                    value += KEY_64BIT;
                                    string name = ifx.SelectionNameUnSanitized;
                                    ifxs[n] = new InstalledItem(value, name, ifx.OID);
                                    n++;
                                }
                            }
                        }
                    }
                }
                catch
                { }
                return ifxs;
            }
        }
        /// <summary>
        /// These list overloads only buffer into the given list; the overloads without a list raise
        /// MsgEvent at once.
        /// </summary>
        private void ShowLine(System.Collections.ArrayList m)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, " "));
            }
        }

        private void ShowInfo(System.Collections.ArrayList m, string msg, bool IsBold)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
            }
        }
        private void ShowInfo(System.Collections.ArrayList m, string msg)
        {
            if (m != null)
            {
                m.Add(new MsgEventArgs(MsgCategory.Info, msg));
            }
        }

        #region display messages
        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        /// <summary>
        /// The event is static, so every manager instance reports to the same subscribers.
        /// </summary>
        public static event MsgEventHandler MsgEvent;
        /// <summary>
        /// The handler is copied to a local so that a subscriber detaching between the null check
        /// and the call cannot cause a call on null; exceptions thrown by handlers are swallowed.
        /// </summary>
        protected void OnMsg(MsgEventArgs args)
        {
            try
            {
                MsgEventHandler handler = MsgEvent;
                if (handler != null && args != null)
                {
                    handler(this, args);
                }
            }
            catch { }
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
        #endregion

    }
}
