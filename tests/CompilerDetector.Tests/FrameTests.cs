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
            CompilerDetectorForm.ExitCode = -1;
            string saved = Path.Combine(TestHost.NewFolder(), "messages.txt");
            string[] lines;
            using (CompilerDetectorForm form = TestHost.StartForm())
            {
                lines = TestHost.Lines(form);
                MsgWdw.Save(saved, false);
                form.Close();
            }
            Assert.StartsWith("Development tools installed on", lines[0]);
            Assert.Contains(lines[0], File.ReadAllText(saved));
            string log = Path.Combine(SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.CommonApplicationData),
                "CompilerDetector", "CompilerDetector.txt");
            Assert.Contains(lines[0], File.ReadAllText(log));
            Assert.Equal(0, CompilerDetectorForm.ExitCode);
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
