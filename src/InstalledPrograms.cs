/*
 * Takes a snapshot of the local Windows machine and keeps it in static lists, then answers lookup
 * queries against those lists. The snapshot covers uninstall entries from both registry views,
 * Visual C++ redistributables, PowerShell and Python versions, installed KB updates, Program Files
 * folder names, running processes, services, environment variables, PATH segments and WMI drivers
 * filtered by keyword. Every Detect overload ends in the thirteen-flag Detect, which runs the
 * requested scanners in a fixed order and reports progress through MsgEvent. The lists are shared
 * static state: query methods read whatever the last scan left behind. Only some queries scan on
 * demand when their list is empty or not yet read: processes, services, drivers, and the uninstall
 * list inside IsApplicationInstalledOrRunning. Most scanners swallow exceptions, so a failed read
 * leaves an empty or earlier result instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Text;
using Microsoft.Win32;

namespace UtilityCommon
{

    /// <summary>
    /// Holds every scan result and setting in static members, so all callers in the process share
    /// the same lists, and each scan replaces the lists that other callers read.
    /// </summary>
    public static class InstalledPrograms
    {
        /// <summary>
        /// Split character for PATH values; only ';' is treated as a separator.
        /// </summary>
        private static readonly char[] PathSeparators = { ';' };

        /// <summary>
        /// HKLM subtree that is walked recursively for KB entries; only its leaf keys carry the
        /// ThisVersionInstalled value that decides whether an update counts.
        /// </summary>
        private static readonly string RootRegUpdatesPath = @"SOFTWARE\Microsoft\Updates";
        /// <summary>
        /// HKLM subtree whose subkeys each describe one installed product; it is read once per
        /// registry view.
        /// </summary>
        private static readonly string RootRegUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// HKLM subtree in which the subkey names at every depth are scanned for embedded KB
        /// numbers.
        /// </summary>
        private static readonly string RootRegComponentPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing";

        /// <summary>
        /// Set only by the thirteen-flag Detect after a run with every flag on; AutoDetectAll
        /// checks it to skip repeat scans.
        /// </summary>
        public static bool bProcessedAll { get; private set; } = false;
        /// <summary>
        /// Set by Detect whenever it reads the uninstall entries; AutoDetectPrograms checks it so
        /// the uninstall key is not read a second time.
        /// </summary>
        private static bool bProcessedPrograms = false;

        /// <summary>
        /// Shared empty dictionary returned for targets that have not been read or are not
        /// supported; all four environment caches start out pointing at this same instance.
        /// </summary>
        private static readonly IDictionary NullList = new SortedList();

        /// <summary>
        /// When true, the versions recorded under the VisualStudio 14.0 Runtimes registry keys are
        /// added to the prerequisite list; otherwise they only appear in debug output.
        /// </summary>
        public static bool IncludeRegisteredVisualStudioPrerequisites = false;
        /// <summary>
        /// Gates the Win32_PnPSignedDriver query, both in Detect and in the on-demand scans done by
        /// IsDriverRunning and GetSentinelDrivers.
        /// </summary>
        public static bool IncludeSignedDrivers = true;

        /// <summary>
        /// Default value is true.
        /// </summary>
        public static bool bShowMessages = true;

        /// <summary>
        /// With OnceOnly, Detect turns messages on for a single run and then switches to Never with
        /// messages off; Always and Never leave bShowMessages as it is.
        /// </summary>
        public static eShowMode ShowMode = eShowMode.Always;

        /// <summary>
        /// Default value is false.
        /// </summary>
        public static bool bShowDebugMessages = false;

        /// <summary>
        /// Default value is false.
        /// </summary>
        public static bool bShowMatchingDetails = false;

        public static event MsgEventHandler MsgEvent;
        public delegate void MsgEventHandler(object sender, MsgEventArgs args);
        /// <summary>
        /// Raises MsgEvent with a null sender, since the class is static. The handler is copied to
        /// a local before the null check, so a handler removed on another thread cannot become null
        /// between the check and the call. When bShowMessages is off, nothing is raised. Any
        /// exception thrown by a handler is swallowed, so message output can never abort a scan.
        /// </summary>
        private static void OnMsg(MsgEventArgs args)
        {
            try
            {
                MsgEventHandler handler = MsgEvent;
                if (!bShowMessages) { return; }

                if (handler != null && args != null)
                {
                    handler(null, args);
                }
            }
            catch { }
        }

        private static void ShowMsg(MsgEventArgs args) { OnMsg(args); }
        private static void ShowLine() { ShowMsg(new MsgEventArgs(MsgCategory.Info, " ")); }
        private static void ShowInfo(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Info, msg)); }
        private static void ShowInfo(string msg, bool IsBold) { ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold)); }
        private static void ShowError(string msg) { ShowMsg(new MsgEventArgs(MsgCategory.Error, msg)); }
        /// <summary>
        /// Debug output reaches MsgEvent only when bShowDebugMessages is set; the prerequisite
        /// matcher uses it to trace each decision step by number.
        /// </summary>
        private static void ShowDebugEx(string msg){ if (bShowDebugMessages) { ShowMsg(new MsgEventArgs(MsgCategory.Info, msg)); } }
        private static void ShowDebug(string msg) { }

        /// <summary>
        /// These flags are set after a driver query has been attempted, even one that failed, so
        /// on-demand lookups do not query WMI again on every call.
        /// </summary>
        private static bool bScannedSystemDrivers = false;
        private static bool bScannedSignedDrivers = false;

        /// <summary>
        /// Each cache is replaced by a sorted copy when environment variables are scanned; until
        /// then it is the shared NullList.
        /// </summary>
        private static IDictionary EnvVariables = NullList;
        private static IDictionary EnvVariables_Process = NullList;
        private static IDictionary EnvVariables_User = NullList;
        private static IDictionary EnvVariables_Machine = NullList;
        private static string[] PathSegments_User = new string[] { };
        private static string[] PathSegments_Process = new string[] { };
        private static string[] PathSegments_Machine = new string[] { };

        /// <summary>
        /// Created on first use by GetPyVersions or IsPythonVersionInstalledOrBetter and then
        /// reused for the rest of the process.
        /// </summary>
        private static PyManager pymgr = null;

        /// <summary>
        /// Years searched for in a redistributable's display name. The search does not stop at the
        /// first hit, so the entry that comes later in this array wins: a name containing both 2015
        /// and 2022 resolves to 2022.
        /// </summary>
        private static string[] VSRedistReleaseYears = new string[] { "2005", "2008", "2010", "2012", "2013", "2015", "2017", "2018", "2019", "2022", "2023", "2024", "2025", "2026", "2027", "2028", "2029", "2030" };

        /// <summary>
        /// Both markers are five characters long; the year fallback skips past either one using the
        /// length of the x86 marker.
        /// </summary>
        private static readonly string KEY_x86 = "(x86)";
        private static readonly string KEY_x64 = "(x64)";

        /// <summary>
        /// Lowest version treated as the 2026 redistributable when no year appears in the name; any
        /// parsed version that compares equal or greater yields 2026.
        /// </summary>
        private static readonly Version VC_2026_Min_VERSION = new Version(14, 50, 35503, 0);

        /// <summary>
        /// Uninstall entries from the 32-bit view followed by those from the 64-bit view; a product
        /// registered in both views appears twice.
        /// </summary>
        public static ArrayList ProgramsList { get; private set; } = new ArrayList();
        public static ArrayList UpdatesList { get; private set; } = new ArrayList();
        public static ArrayList FoldersList { get; private set; } = new ArrayList();
        /// <summary>
        /// Kept until ClearLists or GetProcesses replaces it; process lookups scan only when this
        /// list is empty.
        /// </summary>
        public static ArrayList ProcessesList { get; private set; } = new ArrayList();
        /// <summary>
        /// Distinct official names of the detected Visual C++ redistributables, in sort-key order.
        /// </summary>
        public static ArrayList VCPrerequisitesList { get; private set; } = new ArrayList();
        /// <summary>
        /// Parsed counterparts of the prerequisite names; a name for which
        /// YearPlatformVersion.Create returns null is left out.
        /// </summary>
        public static ArrayList VCPrerequisitesVersionsList { get; private set; } = new ArrayList();
        /// <summary>
        /// Null until a PowerShell probe yields a version string that parses.
        /// </summary>
        public static Version PSInstalled { get; private set; } = null;
        public static ArrayList ServicesList { get; private set; } = new ArrayList();


        /// <summary>
        /// Indentation prefixes for progress and debug messages; Tab1 also separates the name from
        /// the version inside official prerequisite names.
        /// </summary>
        private static string Tab1 = "   ";
        private static string Tab2 = "      ";
        private static string Tab3 = "         ";

        /// <summary>
        /// Resets only processes and services, which are the lists that lookups scan on demand when
        /// empty, so the next lookup takes a fresh snapshot.
        /// </summary>
        private static void ClearLists()
        {
            ProcessesList = new ArrayList();
            ServicesList = new ArrayList();
        }

        /// <summary>
        /// Runs only the PowerShell probe, without progress messages and without the other
        /// scanners.
        /// </summary>
        public static void DetectPowerShell()
        {
            GetPSInstalled();
        }

        /// <summary>
        /// Goes through the nine-flag Detect, which derives the prerequisite, PowerShell and Python
        /// flags from the programs flag. This call therefore reads uninstall entries, Visual C++
        /// redistributables, PowerShell and Python, and nothing else.
        /// </summary>
        public static void DetectVCRedistributables(string Tab)
        {
            bool bGetEnvVars = false;
            bool bGetPathSegs = false;
            bool bGetPrograms = true;
            bool bGetUpdates = false;
            bool bGetFolders = false;
            bool bGetProcesses = false;
            bool bGetServices = false;
            bool bGetSystemDrivers = false;

            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetPrograms, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers);
        }

        /// <summary>
        /// Runs the full scan only until one complete scan has set bProcessedAll; after that, calls
        /// do nothing and the lists are not refreshed.
        /// </summary>
        public static void AutoDetectAll()
        {
            if (!bProcessedAll)
            {
                DetectAll(null);
            }
        }

        /// <summary>
        /// Reads only uninstall entries; prerequisites are off, so VCPrerequisitesList keeps
        /// whatever it held before.
        /// </summary>
        public static void DetectPrograms()
        {
            bool bGetEnvVars = false;
            bool bGetPathSegs = false;
            bool bGetPrograms = true;
            bool bGetPrereqs = false;
            bool bGetPwrShell = false;
            bool bGetPyVersions = false;
            bool bGetUpdates = false;
            bool bGetFolders = false;
            bool bGetProcesses = false;
            bool bGetServices = false;
            bool bGetSystemDrivers = false;

            Detect(null, bGetEnvVars, bGetPathSegs, bGetPrograms, bGetPrereqs, bGetPwrShell, bGetPyVersions, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers);
        }

        public static void DetectPrograms(string Tab)
        {
            bool bGetEnvVars = false;
            bool bGetPathSegs = false;
            bool bGetPrograms = true;
            bool bGetPrereqs = false;
            bool bGetPwrShell = false;
            bool bGetPyVersions = false;
            bool bGetUpdates = false;
            bool bGetFolders = false;
            bool bGetProcesses = false;
            bool bGetServices = false;
            bool bGetSystemDrivers = false;

            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetPrograms, bGetPrereqs, bGetPwrShell, bGetPyVersions, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers);
        }

        /// <summary>
        /// Scans programs once; any earlier Detect call that read programs, including DetectAll,
        /// also satisfies this check.
        /// </summary>
        public static void AutoDetectPrograms()
        {
            if (!bProcessedPrograms)
            {
                DetectPrograms(null);
            }
        }

        /// <summary>
        /// Turns on every scanner; signed drivers still also depend on IncludeSignedDrivers.
        /// </summary>
        public static void DetectAll(string Tab)
        {
            bool bGetEnvVars = true;
            bool bGetPathSegs = true;
            bool bGetPrograms = true;
            bool bGetPrereqs = true;
            bool bGetPwrShell = true;
            bool bGetPyVersions = true;
            bool bGetUpdates = true;
            bool bGetFolders = true;
            bool bGetProcesses = true;
            bool bGetServices = true;
            bool bGetSystemDrivers = true;

            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetPrograms, bGetPrereqs, bGetPwrShell, bGetPyVersions, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers);
        }

        /// <summary>
        /// Overload without a tab prefix that always turns folders and system drivers off; the
        /// nine-flag overload then turns prerequisites, PowerShell and Python on together with
        /// bGetInstalled.
        /// </summary>
        public static void Detect(bool bGetEnvVars, bool bGetPathSegs, bool bGetInstalled, bool bGetUpdates, bool bGetProcesses, bool bGetServices)
        {
            Detect(null, bGetEnvVars, bGetPathSegs, bGetInstalled, bGetUpdates, false, bGetProcesses, bGetServices, false);
        }

        public static void Detect(string Tab, bool bGetEnvVars, bool bGetPathSegs, bool bGetInstalled, bool bGetUpdates, bool bGetProcesses, bool bGetServices)
        {
            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetInstalled, bGetUpdates, false, bGetProcesses, bGetServices, false);
        }

        /// <summary>
        /// Ties the Visual C++ prerequisites, PowerShell and Python probes to bGetInstalled, so
        /// callers of the shorter overloads get them along with the program list.
        /// </summary>
        public static void Detect(string Tab, bool bGetEnvVars, bool bGetPathSegs, bool bGetInstalled, bool bGetUpdates, bool bGetFolders, bool bGetProcesses, bool bGetServices, bool bGetSystemDrivers)
        {
            bool bPrereqs = bGetInstalled;
            bool pwrsh = bGetInstalled;
            bool pyvers = bGetInstalled;

            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetInstalled, bPrereqs, pwrsh, pyvers, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers);
        }

        /// <summary>
        /// Signed drivers follow the system-drivers flag here; only the thirteen-flag overload lets
        /// a caller set them separately.
        /// </summary>
        public static void Detect(string Tab, bool bGetEnvVars, bool bGetPathSegs, bool bGetPrograms, bool bGetPrereqs, bool bGetPowerShell, bool bGetPyVersions, bool bGetUpdates, bool bGetFolders, bool bGetProcesses, bool bGetServices, bool bGetSystemDrivers)
        {
            bool bGetSignedDrivers = bGetSystemDrivers;

            Detect(Tab, bGetEnvVars, bGetPathSegs, bGetPrograms, bGetPrereqs, bGetPowerShell, bGetPyVersions, bGetUpdates, bGetFolders, bGetProcesses, bGetServices, bGetSystemDrivers, bGetSignedDrivers);
        }

        /// <summary>
        /// Does the actual scanning. A null Tab is normalised to an empty string and used as the
        /// message prefix. Each requested scanner then runs in the fixed order below, with a
        /// progress message before it.
        /// </summary>
        public static void Detect(string Tab, bool bGetEnvVars, bool bGetPathSegs, bool bGetPrograms, bool bGetPrereqs, bool bGetPowerShell, bool bGetPyVersions, bool bGetUpdates, bool bGetFolders, bool bGetProcesses, bool bGetServices, bool bGetSystemDrivers, bool bGetSignedDrivers)
        {
            if (string.IsNullOrEmpty(Tab))
            {
                Tab = String.Empty;
            }

            if (ShowMode == eShowMode.OnceOnly)
            {
                bShowMessages = true;
            }

            // The prerequisite scan reads ProgramsList, so requesting it forces the program scan,
            // which runs first in the order below.
            if (bGetPrereqs) { bGetPrograms = true; }

            ShowInfo(Tab + "Detecting installed programs");
            if (bGetEnvVars)    { ShowInfo(Tab + Tab1 + "Processing environment variables"); GetEnvironmentVariables(); }
            if (bGetPathSegs)   { ShowInfo(Tab + Tab1 + "Processing PATH segments"); GetPathSegments(); }
            // bProcessedPrograms is set even if the registry reads fail, because GetPrograms
            // swallows its errors.
            if (bGetPrograms)   { ShowInfo(Tab + Tab1 + "Processing uninstall info"); GetPrograms(); bProcessedPrograms = true; }
            if (bGetPrereqs)    { ShowInfo(Tab + Tab1 + "Processing Visual C++ prerequisites info"); GetVCPrerequisites(); }
            if (bGetPowerShell) { ShowInfo(Tab + Tab1 + "Processing PowerShell versions"); GetPSInstalled(); }
            if (bGetPyVersions) { ShowInfo(Tab + Tab1 + "Processing Python versions"); GetPyVersions(); }
            if (bGetUpdates)    { ShowInfo(Tab + Tab1 + "Processing Windows updates"); GetUpdates(); }
            if (bGetFolders)    { ShowInfo(Tab + Tab1 + "Processing folders"); GetFolders(); }
            if (bGetProcesses)  { ShowInfo(Tab + Tab1 + "Processing running processes"); GetProcesses(); }
            if (bGetServices)   { ShowInfo(Tab + Tab1 + "Processing running services"); GetServices(); }
            if (bGetSystemDrivers)  { ShowInfo(Tab + Tab1 + "Processing system drivers"); GetSystemDrivers(); }
            // Signed drivers need both the caller's flag and the global IncludeSignedDrivers
            // switch.
            if (bGetSignedDrivers && InstalledPrograms.IncludeSignedDrivers)    { ShowInfo(Tab + Tab1 + "Processing signed drivers"); GetSignedDrivers(); }

            // This is set only after a scan that read everything, so AutoDetectAll still runs the
            // full scan after a partial one.
            if (bGetEnvVars && bGetPathSegs && bGetPrograms && bGetPrereqs && bGetPowerShell && bGetPyVersions && bGetUpdates && bGetFolders && bGetProcesses && bGetServices && bGetSystemDrivers && bGetSignedDrivers) { bProcessedAll = true; }

            // Second half of OnceOnly: after this run messages stay off, and because the mode is
            // now Never, later Detect calls no longer turn them back on.
            if (ShowMode == eShowMode.OnceOnly)
            {
                bShowMessages = false;
                ShowMode = eShowMode.Never;
            }
        }


        /// <summary>
        /// Copies the combined view and each of the three targets into SortedLists, so enumeration
        /// is ordered by key. Each read has its own try, so a failure for one target leaves that
        /// cache at its earlier value while the others still update. The earlier value is the
        /// shared NullList if no scan has succeeded yet.
        /// </summary>
        private static void GetEnvironmentVariables()
        {
            try
            {
                IDictionary EnvVars1 = Environment.GetEnvironmentVariables();
                if(EnvVars1 != null) { EnvVariables = new SortedList(EnvVars1); }
            }
            catch { }

            try
            {
                IDictionary EnvVars2 = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);
                if (EnvVars2 != null) { EnvVariables_Process = new SortedList(EnvVars2); }
            }
            catch { }

            try
            {
                IDictionary EnvVars3 = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.User);
                if (EnvVars3 != null) { EnvVariables_User = new SortedList(EnvVars3); }
            }
            catch { }

            try
            {
                IDictionary EnvVars4 = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
                if (EnvVars4 != null) { EnvVariables_Machine = new SortedList(EnvVars4); }
            }
            catch { }
        }

        /// <summary>
        /// Reads the stored machine-level and user-level PATH values, not the current process's
        /// copy, so changes the process made to its own PATH are not seen here.
        /// </summary>
        private static void GetPathSegments()
        {
            PathSegments_Machine = GetEnvironmentVariableSegments("PATH", EnvironmentVariableTarget.Machine);
            PathSegments_User = GetEnvironmentVariableSegments("PATH", EnvironmentVariableTarget.User);
        }


        /// <summary>
        /// Rebuilds ProgramsList as the 32-bit view entries followed by the 64-bit view entries.
        /// The list is replaced before the reads, so if anything throws the list ends up partial,
        /// not stale.
        /// </summary>
        private static void GetPrograms()
        {
            try
            {
                ProgramsList = new ArrayList();

                ArrayList List1 = GetProductsList(RegistryView.Registry32);
                ArrayList List2 = GetProductsList(RegistryView.Registry64);

                for (int i = 0; i < List1.Count; i++) { ProgramsList.Add(List1[i]); }
                for (int i = 0; i < List2.Count; i++) { ProgramsList.Add(List2[i]); }
            }
            catch { }
        }


        /// <summary>
        /// Builds the Visual C++ redistributable lists in three stages. First it filters
        /// ProgramsList by display name and version. Next it adds versions recorded under the
        /// VisualStudio registry keys, unless an overlapping entry is already present. Last it
        /// copies the sorted TempList into the two public lists. TempList is keyed by a zero-padded
        /// version plus _32 or _64, so duplicates of the same build and platform collapse and the
        /// output is ordered by version. ProgramsList must already be filled; Detect makes sure of
        /// this when prerequisites are requested.
        /// </summary>
        private static void GetVCPrerequisites()
        {

            // The lists are replaced, not cleared, so callers still holding the previous lists
            // keep the earlier results.
            VCPrerequisitesList = new ArrayList(100);
            VCPrerequisitesVersionsList = new ArrayList(100);

            SortedList TempList = new SortedList(100);

            try
            {
                ShowDebugEx("   ");
                foreach (UninstallInfo info in ProgramsList)
                {
                    // An entry without a name or version cannot yield an official name or sort
                    // key, so it is skipped.
                    if (info == null) { continue; }
                    if (string.IsNullOrEmpty(info.DisplayName)) { continue; }
                    if (string.IsNullOrEmpty(info.DisplayVersion)) { continue; }

                    ShowDebugEx(string.Format(Tab2 + "{0}. {1}", info.DisplayName, info.DisplayVersion));

                    // All matching below works on lowercased copies, and the official name and
                    // sort key are also built from these lowercased strings.
                    string dn = info.DisplayName.ToLowerInvariant();
                    string dv = info.DisplayVersion.ToLowerInvariant();

                    bool bProcess = false;

                    if (dn.Contains("c++"))
                    {
                        // potential prerequisites...
                        // Microsoft Visual C++ 2005 Redistributable
                        // Microsoft Visual C++ 2005 SP1 Redistributable (x64) - 8.0.61187
                        // Microsoft Visual C++ 2005 SP1 Redistributable - 8.0.61186
                        // Microsoft Visual C++ 2008 SP1 Redistributable - x64 9.0.30729.6161
                        // Microsoft Visual C++ 2008 SP1 Redistributable - x86 9.0.30729.6161
                        // Microsoft Visual C++ 2010 x64 Additional Runtime - 10.0.30319
                        // Microsoft Visual C++ 2010 x64 Minimum Runtime - 10.0.30319
                        // Microsoft Visual C++ 2010 x64 Redistributable - 10.0.40219
                        // Microsoft Visual C++ 2012 Additional Runtime - x64 - 11.0.50727
                        // Microsoft Visual C++ 2012 Minimum Runtime - x64 - 11.0.50727
                        // Microsoft Visual C++ 2012 Redistributable (x64) - 11.0.50727
                        // Microsoft Visual C++ 2013 x64 Additional Runtime - 12.0.21005
                        // Microsoft Visual C++ 2013 x64 Minimum Runtime - 12.0.21005
                        // Microsoft Visual C++ 2013 Redistributable (x64) - 12.0.30501
                        // Microsoft Visual C++ 2015 UWP Desktop Runtime Package - x64  - 14.0.23026
                        // Microsoft Visual C++ 2015-2022 Redistributable (x64) - 14.30.30704.0
                        // Microsoft Visual C++ 2015-2022 Redistributable (x86) - 14.30.30704.0
                        // Microsoft Visual C++ 2026 Redistributable (x64) - 14.50.35503.0

                        bool bIsVC2005 = IsVC2005(dn, dv);
                        // First route: the entry is a 2005 redistributable, or the display name
                        // itself contains a version-like fragment such as 9.0 or 10.0. These
                        // fragments are tested against the name, not against the version field.
                        if (bIsVC2005 ||
                            dn.Contains("9.0") || dn.Contains("10.0") || dn.Contains("11.0") ||
                            dn.Contains("12.0") || dn.Contains("14.0") || dn.Contains("14.10") ||
                            dn.Contains("14.20") || dn.Contains("15.0")
                        )
                        {
                            ShowDebugEx(Tab3 + "1. Name contains C++ and Version contains...");
                            bProcess = true;
                        }

                        // Second route, for names without those fragments. The name must contain
                        // x86 or x64 and none of the excluded words. In addition, the version must
                        // start with 14.1, 14.2 or 14.3, or a release year must be found. Example:
                        // 'microsoft visual c++ 2015-2022 redistributable (x64) - 14.30.30704.0'
                        // with version 14.30.30704.0 contains no first-route fragment, has x64 and
                        // no excluded word, and its version starts with 14.3, so it is accepted.
                        if(!bProcess)
                        {                            
                            if (!string.IsNullOrEmpty(dv))  // ex: 14.30.30724.0
                            {
                                dv = dv.TrimEnd();
                                if (dn.Contains("x86") || dn.Contains("x64"))
                                {
                                    // Check for other patterns in lines without "package" and with numbers that indicate years
                                    if (!dn.Contains("minimal") && !dn.Contains("additional") && !dn.Contains("runtime") && !dn.Contains("debug") && !dn.Contains("design") && !dn.Contains("package"))
                                    {
                                        if (dv.StartsWith("14.1"))
                                        {
                                            ShowDebugEx(Tab3 + "2a. Name does not contain package, and Version starts with 14.1");
                                            bProcess = true;
                                        }
                                        else if (dv.StartsWith("14.2"))
                                        {
                                            ShowDebugEx(Tab3 + "2b. Name does not contain package, and Version starts with 14.2");
                                            bProcess = true;
                                        }
                                        else if (dv.StartsWith("14.3"))
                                        {
                                            ShowDebugEx(Tab3 + "2b. Name does not contain package, and Version starts with 14.3");
                                            bProcess = true;
                                        }
                                        // Check for release years in lines without "package"
                                        else if (!string.IsNullOrEmpty(GetVSRedistYearFromUninstallInfo(dn, dv)))
                                        {
                                            ShowDebugEx(Tab3 + "2b. Name does not contain package, but contains a release year");
                                            bProcess = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Final filter for both routes. It drops Minimum and Additional runtimes
                        // and debug, design-time and package entries. It also requires an x86 or
                        // x64 marker, except for a 2005 redistributable, which may lack one.
                        if (bProcess)
                        {
                            ShowDebugEx(Tab3 + "3. bProcess = true");

                            if (bIsVC2005 || dn.Contains("x86") || dn.Contains("x64"))
                            {
                                ShowDebugEx(Tab3 + "4. Name contains 2005, or (x86 or x64)");
                                if (!dn.Contains("minimal") && !dn.Contains("additional") && !dn.Contains("runtime") && !dn.Contains("debug") && !dn.Contains("design") && !dn.Contains("package"))
                                {
                                    ShowDebugEx(Tab3 + "5. Name does not contain (minimal, additional, runtime...)");

                                    // Continuing the example above: the year lookup finds both
                                    // 2015 and 2022 and keeps 2022. That gives the name 'Visual
                                    // C++ 2022 Redistributable (x64)   14.30.30704.0' and the key
                                    // '14.30.30704.0000_64'. A later entry with the same key is
                                    // skipped, so the first name stored for a key stays.
                                    string officialName = GetPrerequisiteOfficialName(dn, dv);
                                    string sortKey = GetPrerequisiteSortKey(dn, dv);
                                    if (!TempList.ContainsKey(sortKey))
                                    {
                                        ShowDebugEx(Tab3 + "6. added to list");
                                        TempList.Add(sortKey, officialName);
                                    }
                                }
                            }
                        }
                    }
                }
                ShowDebugEx("   ");
            }
            catch { }


            // Adds the 2010 x64 runtime recorded under the VisualStudio key of the 32-bit registry
            // view. The stored value may begin with 'v', which is trimmed before parsing. A value
            // that does not parse, or that is not a string, throws, and the catch skips this
            // source.
            try
            {
                RegistryKey keyVC2010x64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Microsoft\VisualStudio\10.0\VC\VCRedist\x64");
                if (keyVC2010x64 != null)
                {
                    string Version = (string)keyVC2010x64.GetValue("Version");
                    keyVC2010x64.Close();
                    if (!string.IsNullOrEmpty(Version))
                    {
                        Version = Version.TrimStart('v');
                        if (!string.IsNullOrEmpty(Version))
                        {
                            Version vers = System.Version.Parse(Version);
                            if (vers != null)
                            {
                                // https://learn.microsoft.com/en-us/cpp/windows/redistributing-visual-cpp-files?view=msvc-170#visual-c-2010-redistribution
                                string OfficialName = "Visual C++ 2010 Redistributable (x64)   " + vers.ToString(4);
                                // This key pads only the revision, while the uninstall-derived key
                                // pads major and minor to two digits and build to five. For
                                // 10.0.40219.325 the two keys therefore differ
                                // ('10.0.40219.0325_64' against '10.00.40219.0325_64'), and the
                                // name comparison in ListContainsPartialKey is what catches the
                                // duplicate.
                                string SortKey = String.Format("{0}.{1}.{2}.{3:D4}_64", vers.Major, vers.Minor, vers.Build, vers.Revision);
                                // Skips the registry version when any existing key or name
                                // overlaps it. For example, an uninstall-derived name 'Visual C++
                                // 2010 Redistributable (x64)   10.0.40219' is a substring of this
                                // name built from 10.0.40219.325, so the registry copy is dropped.
                                if (!ListContainsPartialKey(TempList, SortKey, OfficialName))
                                {
                                    ShowDebugEx(Tab3 + "7. " + OfficialName);
                                    TempList.Add(SortKey, OfficialName);
                                }
                            }
                        }
                    }
                }
            }
            catch { }


            // Same steps as the x64 block, for the x86 runtime, with an _32 key suffix.
            try
            {
                RegistryKey keyVC2010x86 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Microsoft\VisualStudio\10.0\VC\VCRedist\x86");
                if (keyVC2010x86 != null)
                {
                    string Version = (string)keyVC2010x86.GetValue("Version");
                    keyVC2010x86.Close();
                    if (!string.IsNullOrEmpty(Version))
                    {
                        Version = Version.TrimStart('v');
                        if (!string.IsNullOrEmpty(Version))
                        {
                            Version vers = System.Version.Parse(Version);
                            if (vers != null)
                            {
                                // https://learn.microsoft.com/en-us/cpp/windows/redistributing-visual-cpp-files?view=msvc-170#visual-c-2010-redistribution
                                string OfficialName = "Visual C++ 2010 Redistributable (x86)   " + vers.ToString(4);
                                string SortKey = String.Format("{0}.{1}.{2}.{3:D4}_32", vers.Major, vers.Minor, vers.Build, vers.Revision);
                                if (!ListContainsPartialKey(TempList, SortKey, OfficialName))
                                {
                                    ShowDebugEx(Tab3 + "8. " + OfficialName);
                                    TempList.Add(SortKey, OfficialName);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            // Reads the runtime version registered under the 14.0 key, which covers the whole 14.x
            // family. The year comes from the version pattern: for example 14.38.33130.0 matches
            // 14.3x. and gives 2022, and an unmatched pattern gives 20xx.
            try
            {
                RegistryKey keyVCRuntimes64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Microsoft\VisualStudio\14.0\VC\Runtimes\x64");
                if (keyVCRuntimes64 != null)
                {
                    string Version = (string)keyVCRuntimes64.GetValue("Version");
                    keyVCRuntimes64.Close();
                    if (!string.IsNullOrEmpty(Version))
                    {
                        Version = Version.TrimStart('v');
                        if (!string.IsNullOrEmpty(Version))
                        {
                            Version vers = System.Version.Parse(Version);
                            if (vers != null)
                            {
                                // https://learn.microsoft.com/en-us/cpp/windows/redistributing-visual-cpp-files?view=msvc-170#visual-c-2015-2017-2019-and-2022-redistribution
                                string VCYear = GetVSRedistYearFromVersion(Version);
                                string OfficialName = "Visual C++ " + VCYear + " Redistributable (x64)   " + vers.ToString(4);
                                string SortKey = String.Format("{0}.{1}.{2}.{3:D4}_64", vers.Major, vers.Minor, vers.Build, vers.Revision);
                                if (!ListContainsPartialKey(TempList, SortKey, OfficialName))
                                {
                                    ShowDebugEx(Tab3 + "9. " + OfficialName);

                                    // Unless IncludeRegisteredVisualStudioPrerequisites is set,
                                    // these registered versions are only traced. By default the
                                    // list therefore reflects the uninstall entries plus the 2010
                                    // keys.
                                    if (IncludeRegisteredVisualStudioPrerequisites)
                                    {
                                        ShowDebugEx(Tab3 + "10. Added to list");
                                        TempList.Add(SortKey, OfficialName);
                                    }
                                    else
                                    {
                                        ShowDebugEx(Tab3 + "10. Did not add VS registered prerequisite to list");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            // The x86 counterpart of the block above, with an _32 key suffix and the same
            // inclusion switch.
            try
            {
                RegistryKey keyVCRuntimes32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"Software\Microsoft\VisualStudio\14.0\VC\Runtimes\x86");
                if (keyVCRuntimes32 != null)
                {
                    string Version = (string)keyVCRuntimes32.GetValue("Version");
                    keyVCRuntimes32.Close();
                    if (!string.IsNullOrEmpty(Version))
                    {
                        Version = Version.TrimStart('v');
                        if (!string.IsNullOrEmpty(Version))
                        {
                            Version vers = System.Version.Parse(Version);
                            if (vers != null)
                            {
                                // https://learn.microsoft.com/en-us/cpp/windows/redistributing-visual-cpp-files?view=msvc-170#visual-c-2015-2017-2019-and-2022-redistribution
                                string VCYear = GetVSRedistYearFromVersion(Version);
                                string OfficialName = "Visual C++ " + VCYear + " Redistributable (x86)   " + vers.ToString(4);
                                string SortKey = String.Format("{0}.{1}.{2}.{3:D4}_32", vers.Major, vers.Minor, vers.Build, vers.Revision);
                                if (!ListContainsPartialKey(TempList, SortKey, OfficialName))
                                {
                                    ShowDebugEx(Tab3 + "11. " + OfficialName);

                                    if (IncludeRegisteredVisualStudioPrerequisites)
                                    {
                                        ShowDebugEx(Tab3 + "12. Added to list");
                                        TempList.Add(SortKey, OfficialName);
                                    }
                                    else
                                    {
                                        ShowDebugEx(Tab3 + "12. Did not add VS registered prerequisite to list");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }


            // SortedList enumerates in key order, so names come out ordered by version, with _32
            // before _64 for the same version; the Contains check keeps a name that two keys share
            // only once.
            foreach (DictionaryEntry entry in TempList)
            {
                string tempName = (string)entry.Value;
                if (!VCPrerequisitesList.Contains(tempName))
                {
                    VCPrerequisitesList.Add(tempName);
                }
            }

            foreach (DictionaryEntry entry in TempList)
            {
                string tempName = (string)entry.Value;
                if (!string.IsNullOrEmpty(tempName))
                {
                    // Each official name is parsed by YearPlatformVersion.Create in key order;
                    // names it cannot turn into an object are skipped.
                    YearPlatformVersion info = YearPlatformVersion.Create(tempName);
                    if (info != null)
                    {
                        VCPrerequisitesVersionsList.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Recognises a 2005 redistributable by requiring two things: a name-like match (c++, 2005
        /// and redist) and an 8.0. version fragment. Each may appear in either the name or the
        /// version string. For example, the name 'microsoft visual c++ 2005 redistributable' with
        /// version '8.0.61001' passes, while the same name with an empty version fails.
        /// </summary>
        private static bool IsVC2005(string dn, string dv)
        {
            // potential prerequisites...
            //
            // Microsoft Visual C++ 2005 Redistributable;   
            // Microsoft Visual C++ 2005 SP1 Redistributable (x64);   8.0.61186;   0x09;   8;   0;   61186;   4294967295;   61;   0;   23706660
            //
            // Microsoft Visual C++ 2005 SP1 Redistributable (x64);   8.0.61187;   0x09;   8;   0;   61187;   4294967295;   61;   0;   23807173

            bool bIsRedist2005 = false;
            bool bHasVersion80 = false;

            if (dn != null)
            {
                if (dn.Contains("c++") && dn.Contains("2005") && dn.Contains("redist"))
                {
                    bIsRedist2005 = true;
                }

                if (dn.Contains("8.0."))
                {
                    bHasVersion80 = true;
                }
            }

            if (dv != null)
            {
                if (dv.Contains("c++") && dv.Contains("2005") && dv.Contains("redist"))
                {
                    bIsRedist2005 = true;
                }

                if (dv.Contains("8.0."))
                {
                    bHasVersion80 = true;
                }
            }

            if (!(bIsRedist2005 && bHasVersion80))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Clears PSInstalled first, so a failed probe or an unparseable version leaves null rather
        /// than a stale value; the detection messages of PowerShellInfo are turned off.
        /// </summary>
        private static void GetPSInstalled()
        {
            PSInstalled = null;
            try
            {
                var objPSInfo = new PowerShellInfo();
                objPSInfo.bShowDetectMessages = false;
                objPSInfo.Detect();
                Version pwrshver = null;
                // TryParse rejects empty or non-numeric version text without throwing, which
                // leaves PSInstalled null.
                if(Version.TryParse(objPSInfo.PSVersion, out pwrshver)) { PSInstalled = pwrshver; }
            }
            catch { }
        }


        /// <summary>
        /// Runs detection again on every call using the shared manager.
        /// IsPythonVersionInstalledOrBetter, by contrast, detects only when it creates the manager.
        /// There is no try here, so an exception from Detect reaches the caller of Detect.
        /// </summary>
        private static void GetPyVersions()
        {
            PyManager.bShowDetectMessages = false;
            if (pymgr == null) { pymgr = new PyManager(); }
            pymgr.Detect();
        }


        /// <summary>
        /// Treats a candidate as already present when, ignoring case, any existing key contains the
        /// new key or the reverse, or any existing name contains the new name or the reverse. Null
        /// or empty arguments, or an exception, return false, and the caller then adds the
        /// candidate.
        /// </summary>
        private static bool ListContainsPartialKey(SortedList TempList, string SortKey, string OfficialName)
        {
            try
            {
                if (TempList != null && !string.IsNullOrEmpty(SortKey) && !string.IsNullOrEmpty(OfficialName))
                {
                    SortKey = SortKey.ToLower();
                    OfficialName = OfficialName.ToLower();

                    foreach (DictionaryEntry entry in TempList)
                    {
                        string Key = (string)entry.Key;
                        if (Key != null)
                        {
                            Key = Key.ToLower();
                            if (Key.Contains(SortKey) || SortKey.Contains(Key))
                            {
                                return true;
                            }
                        }

                        string Name = (string)entry.Value;
                        if (Name != null)
                        {
                            Name = Name.ToLower();
                            if (Name.Contains(OfficialName) || OfficialName.Contains(Name))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Collects KB numbers from both registry views of the Updates tree and of the Component
        /// Based Servicing tree, merges them without duplicates and sorts them. The stored values
        /// are the uppercase KB strings produced by ProcessItem.
        /// </summary>
        private static void GetUpdates()
        {
            try
            {
                UpdatesList = new ArrayList();

                ArrayList List1 = GetUpdatesList(RegistryView.Registry32);
                ArrayList List2 = GetUpdatesList(RegistryView.Registry64);
                ArrayList List3 = GetComponentsList(RegistryView.Registry32);
                ArrayList List4 = GetComponentsList(RegistryView.Registry64);

                // Each source list is already free of duplicates, but the same KB can appear in
                // several sources, so each value is checked against the merged list.
                for (int i = 0; i < List1.Count; i++) { string temp = (string)List1[i]; if (!UpdatesList.Contains(temp)) { UpdatesList.Add(temp); } }
                for (int i = 0; i < List2.Count; i++) { string temp = (string)List2[i]; if (!UpdatesList.Contains(temp)) { UpdatesList.Add(temp); } }
                for (int i = 0; i < List3.Count; i++) { string temp = (string)List3[i]; if (!UpdatesList.Contains(temp)) { UpdatesList.Add(temp); } }
                for (int i = 0; i < List4.Count; i++) { string temp = (string)List4[i]; if (!UpdatesList.Contains(temp)) { UpdatesList.Add(temp); } }

                UpdatesList.Sort();
            }
            catch { }
        }


        /// <summary>
        /// Lists the top-level folder names under Program Files (x86) and, on a 64-bit OS, under
        /// the folder given by SpecialFolders.ProgramFilesX64. The names are lowercased and merged
        /// without duplicates.
        /// </summary>
        private static void GetFolders()
        {
            string ProgFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            string ProgFilesX64 = null;

            if (Environment.Is64BitOperatingSystem)
            {
                ProgFilesX64 = SpecialFolders.ProgramFilesX64;
            }

            ArrayList List1 = GetFolders(ProgFilesX86);
            // On a 32-bit OS ProgFilesX64 stays null, and GetFolders returns an empty list for it.
            ArrayList List2 = GetFolders(ProgFilesX64);

            foreach (string temp in List2) { if (!List1.Contains(temp)) { List1.Add(temp); } }

            FoldersList = List1;
        }


        /// <summary>
        /// Rebuilds ProcessesList from a fresh snapshot of processes. Each property is read in its
        /// own try, because the name, window title or main module can throw for processes the
        /// caller may not inspect, such as system processes or, from a 32-bit caller, 64-bit
        /// processes. Whatever could be read is kept as long as HasInfo reports it.
        /// </summary>
        private static void GetProcesses()
        {
            try
            {
                ProcessesList = new ArrayList();

                Process[] AllProcesses = Process.GetProcesses();
                foreach (Process proc in AllProcesses)
                {
                    try
                    {
                        var procinfo = new ProcessInfo();

                        try { procinfo.ProcessName = proc.ProcessName; }
                        catch { }

                        try
                        {
                            string Title = proc.MainWindowTitle; if (string.IsNullOrEmpty(Title)) { Title = ""; }
                            procinfo.ProcessTitle = Title;
                        }
                        catch { }

                        try
                        {
                            // MainModule is read twice, once for the null test and once for use; a
                            // throw in either read skips all module fields.
                            if (proc.MainModule != null)
                            {
                                ProcessModule procMod = proc.MainModule;
                                procinfo.HasMainModule = true;
                                try { procinfo.ModuleName = procMod.ModuleName; } catch { }
                                try
                                {
                                    procinfo.ModuleFileName = procMod.FileName;
                                    // The file version is read only when the module path exists on
                                    // disk.
                                    if ((!string.IsNullOrEmpty(procinfo.ModuleFileName)) && System.IO.File.Exists(procinfo.ModuleFileName))
                                    {
                                        string FileVers = procMod.FileVersionInfo.FileVersion;
                                        if ((FileVers == null))
                                        {
                                            FileVers = "";
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(FileVers))
                                            {
                                                // Some files report versions with commas; for
                                                // example '6,1,7601,0' becomes '6.1.7601.0', so it
                                                // reads like a dotted version.
                                                FileVers = FileVers.Replace(',', '.');
                                            }
                                        }

                                        procinfo.ModuleFileVersionInfo = FileVers;
                                    }
                                }
                                catch { }
                            }
                        }
                        catch { }

                        if (procinfo.HasInfo)
                        {
                            ProcessesList.Add(procinfo);
                        }
                    }
                    catch { }
                    // Each Process object is disposed once its fields have been copied into the
                    // ProcessInfo.
                    proc.Dispose();
                }
            }
            catch { }
        }


        /// <summary>
        /// Rebuilds ServicesList with one ServiceInfo per service. The running state is taken at
        /// scan time. scService keeps the live ServiceController, which this class does not
        /// dispose. A service whose properties throw is skipped without ending the loop.
        /// </summary>
        private static void GetServices()
        {
            try
            {
                ServicesList = new ArrayList();

                ServiceController[] AllServices = ServiceController.GetServices();
                foreach (ServiceController srv in AllServices)
                {
                    try
                    {
                        if (srv != null)
                        {
                            var svc = new ServiceInfo();
                            svc.scService = srv;
                            svc.DisplayName = srv.DisplayName;
                            svc.ServiceName = srv.ServiceName;
                            if (srv.Status == ServiceControllerStatus.Running) { svc.IsRunning = true; } else { svc.IsRunning = false; }
                            ServicesList.Add(svc);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }


        /// <summary>
        /// Queries the WMI class Win32_SystemDriver and keeps only drivers whose lowercased
        /// Description passes IsDriverOfInterest. Each other property is read in its own try: a
        /// null property value makes ToString throw, and the catch leaves that field null.
        /// DeviceName is never read here and stays null.
        /// </summary>
        private static void GetSystemDrivers()
        {
            int Total = 0;
            try
            {
                SystemDriversList = new ArrayList();

                var Query = new ManagementObjectSearcher("SELECT * FROM Win32_SystemDriver");
                var ServiceList = Query.Get();

                foreach (ManagementObject service in ServiceList)
                {
                    Total += 1;

                    if (service != null)
                    {
                        object obj = service.GetPropertyValue("Description");
                        if (obj != null)
                        {
                            string desc = obj.ToString();
                            if (!string.IsNullOrEmpty(desc))
                            {
                                string Description = desc;
                                // The keyword test runs on a lowercased copy, while the original
                                // casing of Description is what gets stored.
                                if (IsDriverOfInterest(Description.ToLower()))
                                {
                                    string DisplayName = null;
                                    string Name = null;
                                    string DeviceName = null;

                                    string PathName = null;
                                    string Started = null;
                                    string StartMode = null;
                                    string StartName = null;

                                    string State = null;
                                    string Status = null;

                                    try { DisplayName = service.GetPropertyValue("DisplayName").ToString(); }
                                    catch { }
                                    try { Name = service.GetPropertyValue("Name").ToString(); }
                                    catch { }
                                    try { PathName = service.GetPropertyValue("PathName").ToString(); }
                                    catch { }
                                    try { Started = service.GetPropertyValue("Started").ToString(); }
                                    catch { }
                                    try { StartMode = service.GetPropertyValue("StartMode").ToString(); }
                                    catch { }
                                    try { StartName = service.GetPropertyValue("StartName").ToString(); }
                                    catch { }

                                    try { State = service.GetPropertyValue("State").ToString(); }
                                    catch { }
                                    try { Status = service.GetPropertyValue("Status").ToString(); }
                                    catch { }

                                    DriverInfo drvinfo = new DriverInfo(Description, DisplayName, Name, DeviceName, PathName, Started, StartMode, StartName, State, Status);
                                    SystemDriversList.Add(drvinfo);
                                }
                            }
                        }
                    }
                }
                // Disposed only on success; a throw inside the loop jumps straight to the catch.
                ServiceList.Dispose();
                Query.Dispose();
            }
            catch { }
            // Marked as scanned even after a failed query, so IsDriverRunning and
            // GetSentinelDrivers do not retry WMI on every lookup.
            bScannedSystemDrivers = true;
        }

        /// <summary>
        /// Same pattern over the WMI class Win32_PnPSignedDriver, but only DeviceName and
        /// DriverVersion are read, and the remaining arguments passed to DriverInfo are null.
        /// Unlike the system-driver loop, each object has its own try, so one bad entry does not
        /// end the scan.
        /// </summary>
        private static void GetSignedDrivers()
        {
            int Total = 0;
            try
            {
                SignedDriversList = new ArrayList();

                var Query = new ManagementObjectSearcher("SELECT * FROM Win32_PnPSignedDriver");
                var ServiceList = Query.Get();

                foreach (ManagementObject service in ServiceList)
                {
                    Total += 1;
                    try
                    {
                        if (service != null)
                        {
                            object obj = service.GetPropertyValue("Description");
                            if (obj != null)
                            {
                                string desc = obj.ToString();
                                if (!string.IsNullOrEmpty(desc))
                                {
                                    string Description = desc;
                                    if (IsDriverOfInterest(Description.ToLower()))
                                    {
                                        string Name = null;
                                        string DeviceName = null;
                                        string DriverVersion = null;

                                        string PathName = null;
                                        string Started = null;
                                        string StartMode = null;
                                        string StartName = null;

                                        string State = null;
                                        string Status = null;

                                        try { DeviceName = service.GetPropertyValue("DeviceName").ToString(); }
                                        catch { }

                                        try { DriverVersion = service.GetPropertyValue("DriverVersion").ToString(); }
                                        catch { }

                                        DriverInfo drvinfo = new DriverInfo(Description, DeviceName, Name, DriverVersion, PathName, Started, StartMode, StartName, State, Status);
                                        SignedDriversList.Add(drvinfo);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                ServiceList.Dispose();
                Query.Dispose();
            }
            catch { }
            bScannedSignedDrivers = true;
        }

        /// <summary>
        /// Expects lowercase input, because each keyword test is a case-sensitive Contains against
        /// lowercase keywords; null or empty text is never of interest.
        /// </summary>
        private static bool IsDriverOfInterest(string description)
        {
            if (string.IsNullOrEmpty(description)) { return false; }

            if (description.Contains("thales")) { return true; }
            if (description.Contains("safenet")) { return true; }
            if (description.Contains("sentinel")) { return true; }
            if (description.Contains("superpro")) { return true; }
            if (description.Contains("ultrapro")) { return true; }
            return false;
        }

        /// <summary>
        /// Reads one variable for the given target, lowercases it and splits it on ';' with empty
        /// pieces dropped. For example, 'C:\Tools;;C:\Bin;' gives 'c:\tools' and 'c:\bin'. A
        /// missing variable or any failure yields an empty array, never null.
        /// </summary>
        private static string[] GetEnvironmentVariableSegments(string Name, EnvironmentVariableTarget EnvironmentTarget)
        {
            string[] Result = new string[] { };
            try
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    string text = Environment.GetEnvironmentVariable(Name, EnvironmentTarget);
                    if (!string.IsNullOrEmpty(text))
                    {
                        text = text.ToLower();
                        string[] Values = text.Split(PathSeparators, StringSplitOptions.RemoveEmptyEntries);
                        if (!Segments.IsNullOrEmpty(Values))
                        {
                            Result = Values;
                        }
                    }
                }
            }
            catch { }
            return Result;
        }


        /// <summary>
        /// Returns an empty list for the 64-bit view on a 32-bit OS, where there is no separate
        /// 64-bit view to read.
        /// </summary>
        private static ArrayList GetUpdatesList(RegistryView RegView)
        {
            ArrayList List = new ArrayList();
            if (!Environment.Is64BitOperatingSystem && RegView == RegistryView.Registry64) { return List; }

            RegistryKey UpdatesKey = null;
            try
            {
                RegistryKey MachineRootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
                if (MachineRootKey != null)
                {
                    UpdatesKey = MachineRootKey.OpenSubKey(RootRegUpdatesPath, false);
                    if (UpdatesKey != null) { ProcessUpdatesKey("Updates", UpdatesKey, List); }
                }
            }
            catch { }
            finally { if (UpdatesKey != null) { UpdatesKey.Close(); } }
            return List;
        }

        /// <summary>
        /// Walks the tree depth first. A key with subkeys is treated as a container, and only leaf
        /// keys are passed on as candidate updates. A subkey that fails to open is reported through
        /// ShowError and the walk continues with its siblings. Each opened subkey is closed after
        /// its subtree has been walked.
        /// </summary>
        private static void ProcessUpdatesKey(string KeyName, RegistryKey StartingKey, ArrayList List)
        {
            if (StartingKey == null) { return; }
            if (List == null) { return; }

            try
            {
                string[] array = StartingKey.GetSubKeyNames();
                // Strings.IsNullOrEmpty is true when there are no subkeys, which is what marks
                // this key as a leaf.
                if (Strings.IsNullOrEmpty(array))
                {
                    ProcessUpdateKeyName(KeyName, StartingKey, List);
                }
                else
                {
                    foreach (string skey in array)
                    {
                        RegistryKey SubKey = null;
                        try
                        {
                            SubKey = StartingKey.OpenSubKey(skey, false);
                            if (SubKey != null)
                            {
                                ProcessUpdatesKey(skey, SubKey, List);
                            }
                        }
                        catch (Exception e)
                        {
                            ShowError(skey + ": " + e.Message);
                        }
                        finally
                        {
                            if (SubKey != null) { SubKey.Close(); }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Accepts a leaf whose name starts with KB, in any case, and whose ThisVersionInstalled
        /// value equals Y ignoring case. A missing value compares unequal, so that leaf is skipped.
        /// </summary>
        private static void ProcessUpdateKeyName(string KeyName, RegistryKey SomeKey, ArrayList List)
        {
            try
            {
                if (!string.IsNullOrEmpty(KeyName) && SomeKey != null && List != null)
                {
                    string temp = KeyName;

                    if (!string.IsNullOrEmpty(temp))
                    {
                        if (temp.StartsWith("KB", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (string.Compare((string)SomeKey.GetValue("ThisVersionInstalled"), "Y", true) == 0)
                            {
                                ProcessItem(temp, List);
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Same view handling as GetUpdatesList, but for the Component Based Servicing tree.
        /// </summary>
        private static ArrayList GetComponentsList(RegistryView RegView)
        {
            ArrayList List = new ArrayList();
            if (!Environment.Is64BitOperatingSystem && RegView == RegistryView.Registry64) { return List; }

            RegistryKey ComponentsKey = null;
            try
            {
                RegistryKey MachineRootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
                if (MachineRootKey != null)
                {
                    ComponentsKey = MachineRootKey.OpenSubKey(RootRegComponentPath, false);
                    if (ComponentsKey != null) { ProcessComponentsKey("Component Based Servicing", ComponentsKey, List); }
                }
            }
            catch { }
            finally { if (ComponentsKey != null) { ComponentsKey.Close(); } }
            return List;
        }

        /// <summary>
        /// Unlike the Updates walk, every subkey name at every depth is offered to ProcessItem
        /// before recursing, so a KB number anywhere in a package name is collected.
        /// </summary>
        private static void ProcessComponentsKey(string KeyName, RegistryKey StartingKey, ArrayList List)
        {
            try
            {
                if (StartingKey != null && List != null)
                {
                    string[] array = StartingKey.GetSubKeyNames();
                    if (!Strings.IsNullOrEmpty(array))
                    {
                        foreach (string skey in array)
                        {
                            ProcessComponentItem(skey, List);

                            RegistryKey SubKey = null;
                            try
                            {
                                SubKey = StartingKey.OpenSubKey(skey, false);
                                if (SubKey != null)
                                {
                                    ProcessComponentsKey(skey, SubKey, List);
                                }
                            }
                            catch (Exception e)
                            {
                                ShowError(skey + ": " + e.Message);
                            }
                            finally
                            {
                                if (SubKey != null) { SubKey.Close(); }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private static void ProcessComponentItem(string ItemName, ArrayList List)
        {
            ProcessItem(ItemName, List);
        }

        /// <summary>
        /// Extracts the first KB number from a name. It uppercases the name, finds the first 'KB'
        /// and takes the run of digits that follows. 'KB' plus those digits is kept only when it is
        /// at least five characters long, that is three or more digits. For example,
        /// 'Package_for_KB5005565_RTM' gives 'KB5005565', 'KB12' is too short, and 'KBX' gives
        /// nothing. Any later KB in the same name is ignored.
        /// </summary>
        private static void ProcessItem(string ItemName, ArrayList List)
        {
            try
            {
                if (!string.IsNullOrEmpty(ItemName) && (List != null))
                {
                    string temp = ItemName.ToUpper();

                    int StartLocKB = temp.IndexOf("KB");
                    if (StartLocKB >= 0)
                    {
                        int i = StartLocKB + 2;
                        for (; i < temp.Length; i++) { if (!Char.IsDigit(temp, i)) { break; } }

                        int end = i;
                        int sz = end - StartLocKB;
                        // sz counts the two letters plus the digits, so five means at least three
                        // digits.
                        if (sz >= 5)
                        {
                            string NewItem = temp.Substring(StartLocKB, sz);
                            if (!List.Contains(NewItem))
                            {
                                List.Add(NewItem);
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Reads every product subkey under the Uninstall key in one registry view and returns an
        /// UninstallInfo for each one with a non-empty DisplayName. ProgramSize is set to _32 or
        /// _64 from the view, the same suffix style the prerequisite sort keys use. Each value is
        /// read in its own try, so a value that is not a string leaves that field null without
        /// dropping the entry.
        /// </summary>
        private static ArrayList GetProductsList(RegistryView RegView)
        {
            ArrayList List =new ArrayList();
            if (!System.Environment.Is64BitOperatingSystem && RegView == RegistryView.Registry64) { return List; }

            RegistryKey UninstallKey = null;
            try
            {
                RegistryKey MachineRootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegView);
                if (MachineRootKey != null)
                {
                    UninstallKey = MachineRootKey.OpenSubKey(RootRegUninstallPath, false);
                    if (UninstallKey != null)
                    {
                        string[] names = UninstallKey.GetSubKeyNames();
                        if (names != null && names.Length > 0)
                        {
                            foreach (string str in names)
                            {
                                RegistryKey SomeKey = UninstallKey.OpenSubKey(str);
                                if (SomeKey != null)
                                {
                                    var UInfo = new UninstallInfo();
                                    try { UInfo.DisplayName = (string)SomeKey.GetValue("DisplayName"); }
                                    catch { }

                                    try { UInfo.DisplayVersion = (string)SomeKey.GetValue("DisplayVersion"); }
                                    catch { }

                                    try { UInfo.InstallLocation = (string)SomeKey.GetValue("InstallLocation"); }
                                    catch { }

                                    if (RegView == RegistryView.Registry64)
                                    {
                                        UInfo.ProgramSize = "_64";
                                    }
                                    else
                                    {
                                        UInfo.ProgramSize = "_32";
                                    }

                                    if (!string.IsNullOrEmpty(UInfo.DisplayName))
                                    {
                                        List.Add(UInfo);
                                    }
                                    SomeKey.Close();
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            finally { if (UninstallKey != null) { UninstallKey.Close(); } }
            return List;
        }


        /// <summary>
        /// Returns the lowercased names, not the paths, of the immediate subfolders, without
        /// duplicates; a null, empty or unreadable folder gives an empty list.
        /// </summary>
        private static ArrayList GetFolders(string Folder)
        {
            ArrayList List = new ArrayList();
            try
            {
                if (!string.IsNullOrEmpty(Folder))
                {
                    string[] subfolders = Directory.GetDirectories(Folder);
                    foreach (string name in subfolders)
                    {
                        DirectoryInfo info = new DirectoryInfo(name);
                        if (info != null)
                        {
                            try
                            {
                                string Temp = info.Name.ToLowerInvariant();
                                if (!List.Contains(Temp))
                                {
                                    List.Add(Temp);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return List;
        }

        /// <summary>
        /// Finds the release year for a lowercased display name. It tries three sources in order:
        /// any listed year in the name, where the last match in array order wins; then the version
        /// field; then the text after an (x64) or (x86) marker. The last two sources only ever
        /// yield 2026. Example: 'microsoft visual c++ redistributable (x64) - 14.50.35503.0' with a
        /// version field that does not parse has no year in it; the text after the marker becomes
        /// '14.50.35503.0', which is not below the 2026 minimum, so the result is 2026.
        /// </summary>
        private static string GetVSRedistYearFromUninstallInfo(string DisplayName, string DisplayVersion)
        {
            string Year = "";

            if (!string.IsNullOrEmpty(DisplayName))
            {
                // The display name normally contains the release year
                foreach (string YearAsString in VSRedistReleaseYears)
                {
                    if (!string.IsNullOrEmpty(YearAsString))
                    {
                        if (DisplayName.Contains(YearAsString))
                        {
                            Year = YearAsString;
                        }
                    }
                }

                if (string.IsNullOrEmpty(Year))
                {
                    Year = GetYearFromVersionNumber(DisplayVersion);
                }

                if (string.IsNullOrEmpty(Year))
                {
                    // 2022 packages used version numbers like these:  (x86) - 14.32.31332.0
                    int index = DisplayName.IndexOf(KEY_x64);
                    if (index < 0) { index = DisplayName.IndexOf(KEY_x86); }
                    // A marker at the very start of the name is ignored because the index must be
                    // positive; the substring skips the five-character marker.
                    if (index > 0)
                    {
                        DisplayName = DisplayName.Substring(index + KEY_x86.Length);
                        // (x86) - 14.43.34808.0
                        DisplayName = DisplayName.Replace("-", "");
                        // (x86)  14.43.34808.0
                        DisplayName = DisplayName.Trim();
                        // (x86) 14.43.34808.0
                        Year = GetYearFromVersionNumber(DisplayName);
                    }
                }
            }

            return Year;
        }

        /// <summary>
        /// Returns '2026' only for a version that parses and is at or above VC_2026_Min_VERSION,
        /// and otherwise an empty string. For example, '14.50.35503.0' gives 2026 and
        /// '14.44.35211.0' gives empty.
        /// </summary>
        private static string GetYearFromVersionNumber(string Value)
        {
            string Year = "";

            if (!string.IsNullOrEmpty(Value))
            {
                Version version = null;
                if (Version.TryParse(Value, out version))
                {
                    if ((version != null) && (version.CompareTo(VC_2026_Min_VERSION) >= 0))
                    {
                        Year = "2026";
                    }
                }
            }

            return Year;
        }

        /// <summary>
        /// Maps a dotted version string to its redistributable year by prefix, where an x in a
        /// pattern matches any single character. For example, '14.29.30133' matches '14.2x.' and
        /// gives 2019, and '14.0.24215' matches '14.0.' and gives 2015. Anything else, including a
        /// single-digit minor such as '14.1.0', gives 20xx.
        /// </summary>
        private static string GetVSRedistYearFromVersion(string Value)
        {
            if (MatchesPartialVersion(Value, "14.0."))     { return "2015"; }
            if (MatchesPartialVersion(Value, "14.1x."))    { return "2017"; }
            if (MatchesPartialVersion(Value, "14.2x."))    { return "2019"; }
            if (MatchesPartialVersion(Value, "14.3x."))    { return "2022"; }
            if (MatchesPartialVersion(Value, "14.4x."))    { return "2022"; }
            if (MatchesPartialVersion(Value, "14.5x."))    { return "2026"; }
            return "20xx";
        }

        /// <summary>
        /// Character-by-character prefix test; the value must be at least as long as the pattern,
        /// and characters other than x are compared case-sensitively.
        /// </summary>
        private static bool MatchesPartialVersion(string Value, string PartialVersion)
        {
            if (!string.IsNullOrEmpty(PartialVersion) && !string.IsNullOrEmpty(Value) && (Value.Length >= PartialVersion.Length))
            {
                for (int i = 0; i < PartialVersion.Length; i++)
                {
                    char pver = PartialVersion[i];
                    char value = Value[i];
                    if ((pver != 'x') && (pver != value)) { return false; }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds 'Visual C++ &lt;year&gt; Redistributable (&lt;platform&gt;)' followed by Tab1 and
        /// the version. When no year is found it is left out, which leaves two spaces in the name.
        /// A name with neither x86 nor x64, such as a 2005 entry, is labelled x86. If anything
        /// throws, the display name is returned unchanged.
        /// </summary>
        private static string GetPrerequisiteOfficialName(string DisplayName, string DisplayVersion)
        {
            string OfficialName = DisplayName;

            try
            {
                if (!string.IsNullOrEmpty(DisplayName))
                {
                    string Name = "Visual C++ ";
                    string Year = GetVSRedistYearFromUninstallInfo(DisplayName, DisplayVersion);
                    if (!string.IsNullOrEmpty(Year))
                    {
                        Name += Year;
                    }

                    Name += " Redistributable ";
                    if (DisplayName.Contains("x86")) { Name += "(x86)"; }
                    else if (DisplayName.Contains("x64")) { Name += "(x64)"; }
                    else { Name += "(x86)"; }

                    Name += Tab1;
                    if (!string.IsNullOrEmpty(DisplayVersion)) { Name += DisplayVersion; }

                    OfficialName = Name;
                }
            }
            catch { }

            return OfficialName;
        }

        /// <summary>
        /// Formats the version with major and minor padded to two digits, build to five and
        /// revision to four, and a missing revision becomes 0000. It then appends _64 for an x64
        /// name and _32 otherwise, so that string order follows numeric order. For example,
        /// '9.0.30729.6161' with x86 gives '09.00.30729.6161_32'. An empty version is replaced by
        /// 99.99.99999.9999, and a version that fails to parse returns '99.99.99999.9999_32'; both
        /// sort after real versions.
        /// </summary>
        private static string GetPrerequisiteSortKey(string DisplayName, string DisplayVersion)
        {
            string junk = "99.99.99999.9999";
            string junk32 = "_32";
            string NoKey = junk + junk32;

            if (string.IsNullOrEmpty(DisplayVersion)) { DisplayVersion = junk;  }

            try
            {
                StringBuilder sb = new StringBuilder();
                Version vers = new Version(DisplayVersion);
                if (vers != null)
                {
                    sb.AppendFormat("{0:D2}.", vers.Major);
                    sb.AppendFormat("{0:D2}.", vers.Minor);
                    sb.AppendFormat("{0:D5}.", vers.Build);
                    if (vers.Revision != -1)
                    {
                        sb.AppendFormat("{0:D4}", vers.Revision);
                    }
                    else
                    {
                        sb.AppendFormat("{0:D4}", 0);
                    }
                }

                if (string.IsNullOrEmpty(DisplayName))
                {
                    sb.Append("_32");
                }
                else if (DisplayName.IndexOf("x86", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    sb.Append("_32");
                }
                else if (DisplayName.IndexOf("x64", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    sb.Append("_64");
                }
                else
                {
                    sb.Append("_32");
                }

                NoKey = sb.ToString();
            }
            catch { }

            return NoKey;
        }

        /// <summary>
        /// Matches an uninstall entry against search keys. The lowercased display name must contain
        /// every include word and no exclude word of some key. The entry must also have an
        /// InstallLocation, unless that key's RequiresInstall is false. The words are compared
        /// case-sensitively against the lowercased name, so only lowercase words can match. A key
        /// with no include words matches any name that avoids its exclude words.
        /// </summary>
        public static bool IsOneOfListedItems(UninstallInfo info, SearchKey[] List)
        {
            if (info != null && List != null && List.Length > 0)
            {
                string desc = info.DisplayName;
                if (!string.IsNullOrEmpty(desc))
                {
                    string description = desc.ToLowerInvariant();
                    if (!string.IsNullOrEmpty(description))
                    {
                        foreach (SearchKey srch in List)
                        {
                            bool AllIncludesFound = true;
                            bool NoExcludesFound = true;

                            foreach (string iword in srch.includes)
                            {
                                if (!description.Contains(iword))
                                {
                                    AllIncludesFound = false;
                                    break;
                                }
                            }

                            foreach (string eword in srch.excludes)
                            {
                                if (description.Contains(eword))
                                {
                                    NoExcludesFound = false;
                                    break;
                                }
                            }

                            if (AllIncludesFound)
                            {
                                if (NoExcludesFound)
                                {
                                    // When a key's words match but the entry has no install
                                    // location and that key requires one, the loop goes on to the
                                    // next key.
                                    if (!string.IsNullOrEmpty(info.InstallLocation))
                                    {
                                        return true;
                                    }
                                    else if (!srch.RequiresInstall)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Applies the same include and exclude test to the lowercased process name only, and
        /// returns the first matching key in list order or null.
        /// </summary>
        public static SearchKey IsOneOfListedItems(ProcessInfo info, SearchKey[] List)
        {
            if (info != null && List != null && List.Length > 0)
            {
                List<string> Items = new List<string>();
                Items.Add(info.ProcessName);

                foreach (string item in Items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string Name = item.ToLowerInvariant();
                        if (!string.IsNullOrEmpty(Name))
                        {
                            foreach (SearchKey srch in List)
                            {
                                bool AllIncludesFound = true;
                                bool NoExcludesFound = true;

                                foreach (string iword in srch.includes)
                                {
                                    if (!Name.Contains(iword))
                                    {
                                        AllIncludesFound = false;
                                        break;
                                    }
                                }

                                foreach (string eword in srch.excludes)
                                {
                                    if (Name.Contains(eword))
                                    {
                                        NoExcludesFound = false;
                                        break;
                                    }
                                }

                                if (AllIncludesFound)
                                {
                                    if (NoExcludesFound)
                                    {
                                        return srch;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Tests the display name first and then the service name, trying the keys in order for
        /// each. A display-name match therefore wins over an earlier key that would only have
        /// matched the service name.
        /// </summary>
        public static SearchKey IsOneOfListedItems(ServiceInfo info, SearchKey[] List)
        {
            if (info != null && List !=null && List.Length > 0)
            {
                List<string> Items = new List<string>();
                Items.Add(info.DisplayName);
                Items.Add(info.ServiceName);

                foreach (string item in Items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string Name = item.ToLowerInvariant();
                        if (!string.IsNullOrEmpty(Name))
                        {
                            foreach (SearchKey srch in List)
                            {
                                bool AllIncludesFound = true;
                                bool NoExcludesFound = true;

                                foreach (string iword in srch.includes)
                                {
                                    if (!Name.Contains(iword))
                                    {
                                        AllIncludesFound = false;
                                        break;
                                    }
                                }

                                foreach (string eword in srch.excludes)
                                {
                                    if (Name.Contains(eword))
                                    {
                                        NoExcludesFound = false;
                                        break;
                                    }
                                }

                                if (AllIncludesFound)
                                {
                                    if (NoExcludesFound)
                                    {
                                        return srch;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Candidate texts are tried in the order display name, description, name; null or empty
        /// ones are skipped.
        /// </summary>
        public static SearchKey IsOneOfListedItems(DriverInfo info, SearchKey[] List)
        {
            if (info != null && List != null && List.Length > 0)
            {
                List<string> Items = new List<string>();
                Items.Add(info.DisplayName);
                Items.Add(info.Description);
                Items.Add(info.Name);

                foreach (string item in Items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string Name = item.ToLowerInvariant();
                        if (!string.IsNullOrEmpty(Name))
                        {
                            foreach (SearchKey srch in List)
                            {
                                bool AllIncludesFound = true;
                                bool NoExcludesFound = true;

                                foreach (string iword in srch.includes)
                                {
                                    if (!Name.Contains(iword))
                                    {
                                        AllIncludesFound = false;
                                        break;
                                    }
                                }

                                foreach (string eword in srch.excludes)
                                {
                                    if (Name.Contains(eword))
                                    {
                                        NoExcludesFound = false;
                                        break;
                                    }
                                }

                                if (AllIncludesFound)
                                {
                                    if (NoExcludesFound)
                                    {
                                        return srch;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the cached snapshot from the last environment scan; before any scan, or for an
        /// unknown target, this is the shared empty NullList.
        /// </summary>
        public static IDictionary GetEnvironmentVariables(EnvironmentVariableTarget target)
        {
            if (target == EnvironmentVariableTarget.Process)    { return EnvVariables_Process; }
            else if (target == EnvironmentVariableTarget.User)   { return EnvVariables_User; }
            else if (target == EnvironmentVariableTarget.Machine) { return EnvVariables_Machine; }
            else { return NullList; }
        }

        /// <summary>
        /// Returns the cached PATH segments; before any PATH scan the arrays are empty, and an
        /// unknown target gets a new empty array.
        /// </summary>
        public static string[] GetPathSegments(EnvironmentVariableTarget target)
        {
            if (target == EnvironmentVariableTarget.Machine) { return PathSegments_Machine; }
            else if (target == EnvironmentVariableTarget.User) { return PathSegments_User; }
            else if (target == EnvironmentVariableTarget.Process) { return PathSegments_Process; }
            else { return new string[] { }; }
        }

        /// <summary>
        /// Case-insensitive substring search of the cached PATH segments, machine first and then
        /// user. It triggers no scan, so it returns false until PATH segments have been detected.
        /// </summary>
        public static bool IsInPATH(string SearchTerm, bool CheckMachineSpace, bool CheckUserSpace)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();
                if (CheckMachineSpace)
                {
                    string[] Values = PathSegments_Machine;
                    foreach (string sKey in Values)
                    {
                        if (sKey.Contains(SearchTerm))
                        {
                            return true;
                        }
                    }
                }
                if (CheckUserSpace)
                {
                    string[] Values = PathSegments_User;
                    foreach (string sKey in Values)
                    {
                        if (sKey.Contains(SearchTerm))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive substring match on the display names in ProgramsList. It triggers no
        /// scan, so callers must detect programs first. For example, 'visual c++' matches every
        /// redistributable entry.
        /// </summary>
        public static bool IsInstalled(string SearchTerm)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();
                foreach (UninstallInfo info in ProgramsList)
                {
                    string desc = info.DisplayName;
                    if (desc != null)
                    {
                        desc = desc.ToLower();
                        if (desc.Contains(SearchTerm))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stored KB strings are uppercase, so the exact Contains check covers uppercase queries
        /// and the loop handles any other casing; 'kb5005565' matches 'KB5005565'. A partial number
        /// does not match.
        /// </summary>
        public static bool IsUpdateInstalled(string UpdateToFindName)
        {
            try
            {
                if (UpdatesList != null && UpdatesList.Count > 0 && !string.IsNullOrEmpty(UpdateToFindName))
                {
                    if (UpdatesList.Contains(UpdateToFindName)) { return true; }

                    for (int i = 0; i < UpdatesList.Count; i++)
                    {
                        if (string.Compare((string)UpdatesList[i], UpdateToFindName, true) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        public static bool IsInFolder(string SearchTerm)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();
                // FoldersList stays empty until GetFolders runs, so a folder search needs a full
                // scan first.
                foreach (string folder in FoldersList)
                {
                    if (string.Compare(SearchTerm, folder, true) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsProgramRunning(string SearchTerm)
        {
            bool bFullWordMatch = false;
            return IsProgramRunning(SearchTerm, bFullWordMatch);
        }
        /// <summary>
        /// Scans processes when the list is empty and otherwise reuses it, so a process started
        /// later is not seen unless IsRunning is called with a rescan. Partial matching tests for a
        /// substring of the lowercased process name. Full-word matching is case-insensitive
        /// equality, and ProcessName carries no '.exe' extension.
        /// </summary>
        public static bool IsProgramRunning(string SearchTerm, bool bFullWordMatch)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();
                if (ProcessesList == null || ProcessesList.Count == 0) { GetProcesses(); }
                foreach (ProcessInfo info in ProcessesList)
                {
                    string Name = info.ProcessName;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            ShowProcessMatch(bShowMatchingDetails, info);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static bool IsServiceRunning(string SearchTerm)
        {
            bool bFullWordMatch = false;
            return IsServiceRunning(SearchTerm, bFullWordMatch);
        }
        /// <summary>
        /// A service matches by display name or by service name. The first matching service decides
        /// the result, so a stopped service that matches first returns false even if a later
        /// matching service is running.
        /// </summary>
        private static bool IsServiceRunning(string SearchTerm, bool bFullWordMatch)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();
                if (ServicesList == null || ServicesList.Count == 0) { GetServices(); }
                foreach (ServiceInfo info in ServicesList)
                {
                    string Name = info.DisplayName;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            ShowServiceMatch(bShowMatchingDetails, info);
                            if (info.IsRunning) { return true; } else { return false; }
                        }
                    }
                    Name = info.ServiceName;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            ShowServiceMatch(bShowMatchingDetails, info);
                            if (info.IsRunning) { return true; } else { return false; }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 1 when a matching process or a running matching service is found. Returns 0 when
        /// the checks ran without a match. Returns -1 for an empty name, when neither check is
        /// requested, or on an exception. Names must match exactly, ignoring case. With bMustRescan
        /// the cached process and service lists are dropped, so the lookups take fresh snapshots.
        /// </summary>
        public static int IsRunning(string TargetName, bool bCheckProcesses, bool bCheckServices, bool bMustRescan)
        {
            bool bFullWordMatch = true;

            try
            {
                if (!string.IsNullOrEmpty(TargetName))
                {
                    if (bCheckProcesses || bCheckServices)
                    {
                        if (bMustRescan)
                        {
                            ClearLists();
                        }

                        if (bCheckProcesses)
                        {
                            if (IsProgramRunning(TargetName, bFullWordMatch)) { return 1; }
                        }

                        if (bCheckServices)
                        {
                            if (IsServiceRunning(TargetName, bFullWordMatch)) { return 1; }
                        }

                        return 0;   //not running
                    }
                }
            }
            catch { }

            return -1;  //unknown
        }

        private static void ShowProcessMatch(bool bVerbose, ProcessInfo info)
        {
            if (bVerbose)
            {
                ShowInfo("Process info");
                ShowInfo(string.Format("   Process title:   {0}", info.ProcessTitle));
                ShowInfo(string.Format("   Process name:    {0}", info.ProcessName));
                ShowInfo(string.Format("   Module name:     {0}", info.ModuleName));
                ShowInfo(string.Format("   Module filename: {0}", info.ModuleFileName));
                ShowInfo(string.Format("   Module version:  {0}", info.ModuleFileVersionInfo));
            }
        }

        private static void ShowServiceMatch(bool bVerbose, ServiceInfo info)
        {
            if (bVerbose)
            {
                ShowInfo("Service info");
                ShowInfo(string.Format("   Display name:  {0}", info.DisplayName));
                ShowInfo(string.Format("   Service name:  {0}", info.ServiceName));
                ShowInfo(string.Format("   Is running:    {0}", info.IsRunning));
            }
        }

        /// <summary>
        /// Searches in this order: uninstall entries by _InstallName, then processes, then
        /// services, both by any of _ProcessNames. It returns the first hit, created from the kind
        /// of source it came from. Each list is scanned on demand if empty. When nothing matches,
        /// the default SearchResultInfo is returned.
        /// </summary>
        public static SearchResultInfo IsApplicationInstalledOrRunning(string _InstallName, string[] _ProcessNames)
        {
            SearchResultInfo result = new SearchResultInfo();

            if (!string.IsNullOrEmpty(_InstallName))
            {
                try
                {
                    var items = new SearchKey(_InstallName);
                    SearchKey[] srch1 = new SearchKey[] { items };

                    if (ProgramsList == null || ProgramsList.Count == 0) { GetPrograms(); }
                    foreach (UninstallInfo info in ProgramsList)
                    {
                        if (info == null) { continue; }
                        if (IsOneOfListedItems(info, srch1))
                        {
                            return SearchResultInfo.CreateUninstall(info);
                        }
                    }
                }
                catch { }
            }

            // Each process name becomes its own search key, so matching any one of them is enough.
            if (!Strings.IsNullOrEmpty(_ProcessNames))
            {
                int n = _ProcessNames.Length;
                SearchKey[] srch = new SearchKey[n];
                for (int i = 0; i < n; i++) { srch[i] = new SearchKey(_ProcessNames[i]); }

                try
                {
                    if (ProcessesList == null || ProcessesList.Count == 0) { GetProcesses(); }
                    foreach (ProcessInfo info in ProcessesList)
                    {
                        if (info == null) { continue; }
                        if (InstalledPrograms.IsOneOfListedItems(info, srch) != null)
                        {
                            return SearchResultInfo.CreateProcess(info);
                        }
                    }
                }
                catch { }


                try
                {
                    if (ServicesList == null || ServicesList.Count == 0) { GetServices(); }
                    foreach (ServiceInfo info in ServicesList)
                    {
                        if (info == null) { continue; }
                        if (InstalledPrograms.IsOneOfListedItems(info, srch) != null)
                        {
                            return SearchResultInfo.CreateService(info);
                        }
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// Determines if any version of the specified Visual Studio (year and edition) is installed.
        /// </summary>
        public static bool IsVisualStudioInstalled(string Year, string Edition)
        {
            // Year is matched as given against the lowercased name, the edition is lowercased, and
            // entries containing 'template' are excluded. Only ProgramsList is consulted, so
            // programs must have been detected first.
            if (!string.IsNullOrEmpty(Year) && !string.IsNullOrEmpty(Edition))
            {
                string VS = "visual studio";
                string ed = Edition.ToLowerInvariant();
                foreach (UninstallInfo info in ProgramsList)
                {
                    string dn = info.DisplayName.ToLowerInvariant();
                    if (dn.Contains(VS) && dn.Contains(Year) && dn.Contains(ed) && !dn.Contains("template"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Specifies if the installed version of Python is greater than or equal to the version specified.
        /// </summary>
        public static bool IsPythonVersionInstalledOrBetter(Version SpecifiedVersion)
        {
            // The manager is created and detected only on first use; later calls reuse that
            // detection unless GetPyVersions runs it again.
            PyManager.bShowDetectMessages = false;
            if (pymgr == null)
            {
                pymgr = new PyManager();
                pymgr.Detect();
            }

            return pymgr.IsInstalledOrBetter(SpecifiedVersion);
        }

        /// <summary>
        /// Filled by the two driver scanners with only the drivers that pass IsDriverOfInterest.
        /// </summary>
        public static ArrayList SystemDriversList { get; private set; } = new ArrayList();
        public static ArrayList SignedDriversList { get; private set; } = new ArrayList();

        /// <summary>
        /// Looks up a system driver by Name with case-insensitive equality. It triggers no scan and
        /// returns null when nothing has been scanned or no name matches.
        /// </summary>
        public static DriverInfo GetDriver(string DriverName)
        {
            DriverInfo result = null;
            if (SystemDriversList != null && SystemDriversList.Count > 0)
            {
                foreach (DriverInfo di in SystemDriversList)
                {
                    if (di != null)
                    {
                        if (string.Compare(DriverName, di.Name, true) == 0)
                        {
                            return di;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks system drivers first, scanning once if they have never been scanned, and then
        /// signed drivers. Within each list a driver matches by description or display name, and
        /// the first match decides the result: true when Started is 'True' or State is 'Running',
        /// ignoring case, and false otherwise.
        /// </summary>
        public static bool IsDriverRunning(string SearchTerm, bool bFullWordMatch)
        {
            if (!string.IsNullOrEmpty(SearchTerm))
            {
                SearchTerm = SearchTerm.ToLower();

                if (SystemDriversList == null || !bScannedSystemDrivers) { GetSystemDrivers(); }
                foreach (DriverInfo info in SystemDriversList)
                {
                    string Name = info.Description;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            if ((string.Compare(info.Started, "True", true) == 0) || (string.Compare(info.State, "Running", true) == 0))
                                return true;
                            else
                                return false;
                                
                        }
                    }
                    Name = info.DisplayName;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            if ((string.Compare(info.Started, "True", true) == 0) || (string.Compare(info.State, "Running", true) == 0))
                                return true;
                            else
                                return false;

                        }
                    }
                }

                // Signed drivers are queried here only when IncludeSignedDrivers is set; otherwise
                // the loop uses whatever the list already holds.
                if (SignedDriversList == null || !bScannedSignedDrivers)
                    if (InstalledPrograms.IncludeSignedDrivers) { GetSignedDrivers(); }
                foreach (DriverInfo info in SignedDriversList)
                {
                    string Name = info.Description;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            if ((string.Compare(info.Started, "True", true) == 0) || (string.Compare(info.State, "Running", true) == 0))
                                return true;
                            else
                                return false;

                        }
                    }
                    Name = info.DisplayName;
                    if (Name != null)
                    {
                        Name = Name.ToLower();
                        if (Compare(Name, SearchTerm, bFullWordMatch))
                        {
                            if ((string.Compare(info.Started, "True", true) == 0) || (string.Compare(info.State, "Running", true) == 0))
                                return true;
                            else
                                return false;

                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects two kinds of driver. From system drivers, it takes those whose driver file is
        /// one of four fixed .sys names, matched by Name or else by the file name in PathName. From
        /// signed drivers, it takes those whose description or display name contains one of two
        /// keywords. Results are keyed in a SortedList, so duplicates collapse and the returned
        /// DriverInfo objects come out in key order.
        /// </summary>
        public static ArrayList GetSentinelDrivers()
        {
            SortedList TempList = new SortedList(10);

            if (SystemDriversList == null || !bScannedSystemDrivers) { GetSystemDrivers(); }
            foreach (DriverInfo info in SystemDriversList)
            {
                // used by Win64
                // sentinel64.sys
                // sntusb64.sys
                // also used by Win32
                // sentinel.sys
                // sntnlusb.sys
                string Name = info.Name;
                if (Name != null)
                {
                    Name = Name.ToLower();
                    // The name is compared with .sys appended, so a driver registered without the
                    // extension still equals the listed file names.
                    if (!Name.EndsWith(".sys"))
                    {
                        Name += ".sys";
                    }

                    if (Compare(Name, "sentinel64.sys", true) ||
                        Compare(Name, "sntusb64.sys", true) ||
                        Compare(Name, "sentinel.sys", true) ||
                        Compare(Name, "sntnlusb.sys", true))
                    {
                        if (!TempList.Contains(Name))
                        {
                            TempList.Add(Name, info);
                            // continue skips the PathName check once the driver is recorded; if
                            // the name was already in the list, the PathName check still runs and
                            // is deduplicated the same way.
                            continue;
                        }
                    }
                }

                // used by Win64
                // sentinel64.sys
                // sntusb64.sys
                // also used by Win32
                // sentinel.sys
                // sntnlusb.sys
                Name = info.PathName;
                if (Name != null)
                {
                    Name = Name.ToLower();
                    // PathName may be a full path; only the lowercased file name is compared.
                    Name = Path.GetFileName(Name);

                    if (!string.IsNullOrEmpty(Name))
                    {
                        if (Compare(Name, "sentinel64.sys", true) ||
                            Compare(Name, "sntusb64.sys", true) ||
                            Compare(Name, "sentinel.sys", true) ||
                            Compare(Name, "sntnlusb.sys", true))
                        {
                            if (!TempList.Contains(Name))
                            {
                                TempList.Add(Name, info);
                            }
                        }
                    }
                }
            }

            if (SignedDriversList == null || !bScannedSignedDrivers)
                if (InstalledPrograms.IncludeSignedDrivers) { GetSignedDrivers(); }
            foreach (DriverInfo info in SignedDriversList)
            {
                // drivers with these names are used by Sentinel and others
                // SuperPro
                // UltraPro

                string Name = info.Description;
                // Falls back to the display name when a signed driver has no description.
                if (string.IsNullOrEmpty(Name)) { Name = info.DisplayName; }

                if (!string.IsNullOrEmpty(Name))
                {
                    string temp = Name.ToLower();
                    {
                        if (temp.Contains("superpro") || temp.Contains("ultrapro"))
                        {
                            // The driver version is appended to the key when the name does not
                            // already contain it, so two drivers with the same description but
                            // different versions are both kept.
                            if (!string.IsNullOrEmpty(info.DriverVersion) && !Name.Contains(info.DriverVersion))
                            {
                                Name = string.Format("{0} {1}", Name, info.DriverVersion);
                            }
                            if (!TempList.Contains(Name))
                            {
                                TempList.Add(Name, info);
                            }
                        }
                    }
                }
            }

            ArrayList Result = new ArrayList(10);
            foreach (DictionaryEntry entry in TempList)
            {
                if (entry.Value != null)
                {
                    Result.Add(entry.Value);
                }
            }
            return Result;
        }

        /// <summary>
        /// Full-word mode is case-insensitive equality. Otherwise it is a case-sensitive substring
        /// test, which is why callers lowercase both sides. A null word never matches in substring
        /// mode.
        /// </summary>
        private static bool Compare(string SomeWord, string SearchTerm, bool bFullWordMatch)
        {
            if (bFullWordMatch)
            {
                if (string.Compare(SomeWord, SearchTerm, true) == 0) { return true; }
            }
            else
            {
                if (SomeWord != null && SomeWord.Contains(SearchTerm)) { return true; }
            }

            return false;
        }
    }
}
