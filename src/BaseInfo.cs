/*
 * Gives every detector the same three steps: Detect gathers facts, GetConflicts runs
 * DetectConflicts to fill Conflicts, and Display sends those conflicts as messages. All output
 * passes through ShowMsg to the static MsgEvent, so one set of subscribers, shared by every
 * instance, receives each detector's messages with the detector as sender. The 32/64-bit helpers
 * filter path lists by whole folder names. The segment helpers forward to Segments and FastSearch,
 * so derived classes can call them as members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace UtilityCommon
{
    /// <summary>
    /// Base of the detectors: the Detect, GetConflicts, Display steps, the messages they send, and
    /// the path helpers they share.
    /// </summary>
    public class BaseInfo
    {
        /// <summary>
        /// Indent unit for report lines; MatlabInfo.Display puts two of these before each install
        /// line.
        /// </summary>
        public static readonly string Tab1 = "   ";

        /// <summary>
        /// Fixed texts for settings that a GFortran version does not need in its environment.
        /// </summary>
        public static readonly string Environment4xNotRequired = "Not required in the environment for GFortran 4.x";
        public static readonly string Environment46NotRequired = "Not required in the environment for GFortran 4.6";
        public static readonly string Environment5xNotRequired = "Not required in the environment for GFortran 5.x and later";

        /// <summary>
        /// The conflicts found by DetectConflicts; each line links to its registered action.
        /// </summary>
        protected ConflictList Conflicts;

        public BaseInfo()
        {
        }

        public virtual void Detect()
        {
        }

        public virtual void GetConflicts()
        {
            // An override that keeps this call fills Conflicts. While Conflicts is still null,
            // Display shows nothing.
            DetectConflicts();
        }

        protected virtual void DetectConflicts()
        {
        }

        protected virtual void GetRegistryKeys()
        {
        }

        /// <summary>
        /// Shows each conflict with its action link.
        /// </summary>
        public virtual void Display()
        {
            if (Conflicts != null)
            {
                foreach (MsgEventArgs conflict in Conflicts)
                {
                    ShowMsg(conflict);
                }
            }
        }

        #region 32/64 bit
        /// <summary>
        /// Reports on the operating system, not the running process, so a 32-bit build on 64-bit
        /// Windows still gets true.
        /// </summary>
        public static bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public static bool IsWindows64 { get { return Is64Bit(); } }

        private static readonly string[] Folders64Bit = { "intel64", "em64t", "ia32_intel64" };
        private static readonly string[] Folders32Bit = { "ia32", "intel64_ia32" };

        /// <summary>
        /// Matches whole folder names only. The path is lower-cased and split on both slash kinds,
        /// so "ia32" does not match the folder "ia32_intel64".
        /// </summary>
        private static bool InFolder(string path, string[] names)
        {
            foreach (string folder in path.ToLowerInvariant().Split('\\', '/'))
            {
                if (Array.IndexOf(names, folder) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops the paths in 64-bit folders. From 19.0 the 32-bit bin folder is intel64_ia32, so
        /// that layout also drops the old ia32 folder.
        /// </summary>
        public string[] RemoveNon32BitSegments(string[] paths, bool use19Layout)
        {
            List<string> kept = new List<string>();
            // A null array counts as empty and empty entries are dropped, so the result is never
            // null.
            foreach (string path in paths ?? new string[0])
            {
                if (string.IsNullOrEmpty(path) || InFolder(path, Folders64Bit))
                {
                    continue;
                }
                // Only one of the two 32-bit folder names is dropped, chosen by layout. With
                // use19Layout, ...\bin\ia32 goes and ...\bin\intel64_ia32 stays; without it, the
                // reverse.
                if (InFolder(path, new[] { use19Layout ? "ia32" : "intel64_ia32" }))
                {
                    continue;
                }
                kept.Add(path);
            }
            return kept.ToArray();
        }

        /// <summary>
        /// Drops the paths in 32-bit folders.
        /// </summary>
        public string[] RemoveNon64BitSegments(string[] paths)
        {
            List<string> kept = new List<string>();
            foreach (string path in paths ?? new string[0])
            {
                // Keeps a path unless one of its folders is ia32 or intel64_ia32. A path in no
                // bit-specific folder passes both filters.
                if (!string.IsNullOrEmpty(path) && !InFolder(path, Folders32Bit))
                {
                    kept.Add(path);
                }
            }
            return kept.ToArray();
        }
        #endregion

        #region segments
        public string[] ToSegments(string value)
        {
            return Segments.ToSegments(value);
        }

        public string[] FilterSegments(string value, string key1, string key2)
        {
            return Segments.Filter(value, key1, key2);
        }

        public string[] FilterSegments(string[] values, string key1, string key2)
        {
            return Segments.Filter(values, key1, key2);
        }

        public static string[] CombineSegments(string[] a, string[] b)
        {
            return Segments.Combine(a, b);
        }

        public static string DeQuote(string value)
        {
            return Segments.DeQuote(value);
        }

        public string[] FindFiles(string folder, string fileName)
        {
            return FastSearch.Find(folder, fileName);
        }

        /// <summary>
        /// Removes the registered and trademark marks from a product name.
        /// </summary>
        public static string RemoveRegistrationSymbols(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Matching is case-sensitive, so only these six exact forms are removed; the last two
            // are the registered and trademark characters.
            foreach (string mark in new[] { "(R)", "(r)", "(TM)", "(tm)", "\u00AE", "\u2122" })
            {
                text = text.Replace(mark, "");
            }
            return text;
        }
        #endregion

        #region messages
        /// <summary>
        /// Static, so one subscription receives the messages of every detector instance and
        /// subclass.
        /// </summary>
        public static event MsgEventHandler MsgEvent;

        protected void ShowMsg(MsgEventArgs args)
        {
            try
            {
                // Copied to a local so a handler removed between the test and the call cannot
                // cause a null call. Null args are never sent.
                MsgEventHandler handler = MsgEvent;
                if (handler != null && args != null)
                {
                    // An exception from a handler is caught and dropped, so a failing subscriber
                    // does not stop the detector. Handlers later in the chain are skipped for that
                    // message.
                    handler(this, args);
                }
            }
            catch
            {
            }
        }

        protected void ShowLine()
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
        }

        protected void ShowInfo(string msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
        }

        protected void ShowInfo(string msg, bool IsBold)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
        }

        /// <summary>
        /// Pass an index from ActionMgr.Register as link to tie the error line to an action;
        /// ActionMgr.Execute ignores a link that names none.
        /// </summary>
        protected void ShowError(object link, string msg)
        {
            ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
        }

        /// <summary>
        /// Lets the window paint while a detector waits on a program it runs.
        /// </summary>
        protected void Refresh()
        {
            // Processes the pending window messages on this thread, so the tree repaints; other UI
            // events, such as menu clicks, can also run in the middle of a detection.
            Application.DoEvents();
        }
        #endregion
    }
}
