/*
 * Drives the detector's main form through TestHost and checks what happens to its output. The
 * first tree line must reach a saved file and the timestamped shared log. A red line must be
 * reachable with F3 from the bookmarks, and a linked line must run its action exactly once on
 * right-click. Protected handlers are called by reflection, so no real keyboard or mouse input is
 * needed. RightClick closes any box the action opens from a timer, so the raised click can return.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class FrameTests
    {
        [Fact]
        public void ReportReachesTheTreeTheLogAndASavedFileAndEndsWithExitCodeZero()
        {
            // Set to -1 first, so the final assert proves this run wrote 0 rather than a value
            // left by an earlier test.
            CompilerDetectorForm.ExitCode = -1;
            string saved = Path.Combine(TestHost.NewFolder(), "messages.txt");
            string[] lines = null;
            TestHost.WithForm(form =>
            {
                lines = TestHost.Lines(form);
                // Saved inside the callback, while the form is still open, before WithForm closes
                // it.
                MsgWdw.Save(saved, false);
            });
            Assert.StartsWith("Development tools installed on", lines[0]);
            Assert.Contains(lines[0], File.ReadAllText(saved));
            string log = Path.Combine(SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.CommonApplicationData),
                "CompilerDetector", "CompilerDetector.txt");
            // Log lines start with a yyyy-MM-dd HH:mm:ss stamp and a space. Last picks the newest
            // entry holding the heading, so entries from earlier runs in the shared log don't
            // decide the result.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} ", File.ReadAllLines(log).Last(line => line.Contains(lines[0])));
            Assert.Equal(0, CompilerDetectorForm.ExitCode);
        }

        [Fact]
        public void BoldLineBecomesABookmarkAndF3ReachesTheRedLine()
        {
            TestHost.WithForm(form =>
            {
                BaseMessaging.ShowError("a red line");
                TreeView tree = TestHost.Tree(form);
                Assert.Contains(TestHost.Lines(form)[0], BookmarkMgr.GetNames().Cast<string>());

                // Each F3 moves the selection on. The loop stops at the red line or after one
                // press per node, so a missing line fails the assert instead of looping forever.
                for (int i = 0; i < tree.Nodes.Count && tree.SelectedNode?.Text != "a red line"; i++)
                {
                    Raise(tree, "OnKeyUp", new KeyEventArgs(Keys.F3));
                }
                Assert.Equal("a red line", tree.SelectedNode.Text);
            });
        }

        [Fact]
        public void RightClickOnALinkedLineRunsItsActionOnce()
        {
            TestHost.WithForm(form =>
            {
                int link = ActionMgr.Register(new ActionWarn("the advice"));
                BaseMessaging.ShowMsg(new MsgEventArgs(link, MsgCategory.Error, "a linked line"));
                TreeNode node = TestHost.Tree(form).Nodes.Cast<TreeNode>().Last();

                Assert.Equal(new[] { "Advice" }, RightClick(form, node));
                // Once the action has run the node's Tag is -1, so a second right-click shows no
                // box.
                Assert.Equal(-1, node.Tag);
                Assert.Empty(RightClick(form, node));
            });
        }

        /// <summary>
        /// Right-clicks the node and closes the boxes the action shows; returns their titles.
        /// </summary>
        internal static string[] RightClick(Form main, TreeNode node)
        {
            var shown = new System.Collections.Generic.List<string>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                // Ticks only fire while a message loop runs, here the loop of the box the action
                // shows. Boxes are therefore closed from inside that loop, and the raised click
                // can then return.
                timer.Tick += delegate
                {
                    // ToArray copies the list first, because closing a form changes
                    // Application.OpenForms while it is being read.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != main).ToArray())
                    {
                        shown.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                Raise(node.TreeView, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));
            }
            return shown.ToArray();
        }

        private static void Raise(Control control, string method, EventArgs args)
        {
            // Finds the non-public handler by its exact argument type, e.g. OnKeyUp(KeyEventArgs),
            // and calls it on the control as if the input were real.
            control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        [Fact]
        public void SearchKeyCountsTheKeysWhoseWordsMatch()
        {
            SearchKey[] keys = { new SearchKey("Login", "loginservice"), new SearchKey("redirect") };
            Assert.Equal(2, SearchKey.MatchesHowManyKeyWords("login page redirect", keys));
            Assert.Equal(1, SearchKey.MatchesHowManyKeyWords("loginservice redirect", keys));
        }
    }
}
