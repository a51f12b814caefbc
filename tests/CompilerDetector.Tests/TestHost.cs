using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using UtilityCommon;
using Xunit;

// The program's classes keep their state in statics (message window, managers), so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CompilerDetector.Tests
{
    /// <summary>
    /// Runs the program's main form as Program.Main does and seeds the registry and folders the
    /// detectors read. The test command points MONO_REGISTRY_PATH at a folder of its own.
    /// </summary>
    public static class TestHost
    {
        public static readonly string StubsFolder = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));

        /// <summary>
        /// Shows the form, lets its detection run finish, and returns it still open.
        /// </summary>
        public static CompilerDetectorForm StartForm()
        {
            CompilerDetectorForm form = new CompilerDetectorForm(new string[0]);
            form.Show();
            int last = -1;
            for (int i = 0; i < 400 && (Tree(form).Nodes.Count == 0 || Tree(form).Nodes.Count != last); i++)
            {
                last = Tree(form).Nodes.Count;
                Application.DoEvents();
                Thread.Sleep(20);
                Application.DoEvents();
            }
            return form;
        }

        public static TreeView Tree(Form form)
        {
            return form.Controls.OfType<TreeView>().First();
        }

        public static string[] Lines(Form form)
        {
            return Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Runs the form, hands it to the test, and closes it even when the test fails.
        /// </summary>
        public static void WithForm(Action<CompilerDetectorForm> test)
        {
            CompilerDetectorForm form = StartForm();
            try
            {
                test(form);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        /// <summary>
        /// Runs the form and closes it; returns the report's lines.
        /// </summary>
        public static string[] RunReport()
        {
            string[] lines = null;
            WithForm(form => lines = Lines(form));
            return lines;
        }

        /// <summary>
        /// Runs the action with stubs/ (the py and powershell stand-ins), or the given folder, first on PATH.
        /// </summary>
        public static void WithStubs(Action action, string folder = null)
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", (folder ?? StubsFolder) + Path.PathSeparator + path);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        public static void SetValue(string keyPath, string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                key.SetValue(name, value);
            }
        }

        public static void DeleteKey(string keyPath)
        {
            Registry.LocalMachine.DeleteSubKeyTree(keyPath, false);
        }

        /// <summary>
        /// A new empty folder under the temp folder.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cdtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Touch(string folder, params string[] parts)
        {
            string file = Path.Combine(folder, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            return file;
        }
    }
}
