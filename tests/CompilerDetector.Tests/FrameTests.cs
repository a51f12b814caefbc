using System;
using System.IO;
using System.Windows.Forms;
using UtilityCommon;
using Xunit;

namespace CompilerDetector.Tests
{
    public class FrameTests
    {
        [Fact]
        public void SearchKeyCountsTheKeysWhoseWordsMatch()
        {
            SearchKey[] keys = { new SearchKey("Login", "loginservice"), new SearchKey("redirect") };
            Assert.Equal(2, SearchKey.MatchesHowManyKeyWords("login page redirect", keys));
            Assert.Equal(1, SearchKey.MatchesHowManyKeyWords("loginservice redirect", keys));
        }
    }
}
