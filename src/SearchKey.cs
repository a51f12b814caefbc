using System.Collections.Generic;

namespace UtilityCommon
{
    /// <summary>
    /// Words that a text must hold (includes) and must not hold (excludes). The callers match
    /// against lower-cased text, so the words are kept in lower case.
    /// </summary>
    public class SearchKey
    {
        public List<string> includes = new List<string>();
        public List<string> excludes = new List<string>();
        public bool RequiresInstall = false;

        public SearchKey(string include)
        {
            includes.Add(include.ToLowerInvariant());
        }

        public SearchKey(string include, string exclude)
            : this(include)
        {
            excludes.Add(exclude.ToLowerInvariant());
        }

        public bool Matches(string text)
        {
            return includes.TrueForAll(w => text.Contains(w)) && !excludes.Exists(w => text.Contains(w));
        }

        public static int MatchesHowManyKeyWords(string text, SearchKey[] keys)
        {
            int n = 0;
            if (!string.IsNullOrEmpty(text) && keys != null)
            {
                foreach (SearchKey key in keys)
                {
                    if (key != null && key.Matches(text))
                    {
                        n++;
                    }
                }
            }
            return n;
        }
    }
}
