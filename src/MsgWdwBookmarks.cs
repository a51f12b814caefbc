/*
 * Keeps a static, insertion-ordered list of named row positions. The message window fills it from
 * bold rows and reads it for its F1 menu. Names are unique without regard to case, and the first
 * entry for a name wins.
 */
using System.Collections;

namespace UtilityCommon
{
    public class BookmarkInfo
    {
        public string Name { get; private set; }
        public int Line { get; private set; }

        public BookmarkInfo()
        {
            Name = null;
            // Line -1 marks no row; Bookmark_Click skips negative lines.
            Line = -1;
        }

        public BookmarkInfo(string _Name, int _Line)
        {
            Name = _Name;
            Line = _Line;
        }
    }

    public static class BookmarkMgr
    {
        private static ArrayList Bookmarks;

        static BookmarkMgr()
        {
            // 50 is only the starting capacity; the list grows as needed.
            Bookmarks = new ArrayList(50);
        }

        public static void Clear()
        {
            if (Bookmarks != null)
            {
                Bookmarks.Clear();
            }
        }

        public static BookmarkInfo Find(string SearchKey)
        {
            // A null or empty key returns null without scanning.
            if (!string.IsNullOrEmpty(SearchKey))
            {
                int i = 0;
                foreach (BookmarkInfo info in Bookmarks)
                {
                    // The comparison ignores case, so "Intro" and "INTRO" name the same bookmark.
                    if (string.Compare(SearchKey, info.Name, true) == 0)
                    {
                        return info;
                    }
                    i++;
                }
            }
            return null;
        }

        public static bool Add(BookmarkInfo bm)
        {
            try
            {
                if (Bookmarks == null)
                {
                    Bookmarks = new ArrayList();
                }
                // A duplicate name is refused and returns false. A null bm throws inside the try
                // and also returns false.
                if (Find(bm.Name) == null)
                {
                    if (Bookmarks.Add(bm) >= 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        public static ArrayList GetNames()
        {
            // Returns a fresh list of the names in insertion order, so callers cannot alter the
            // stored bookmarks through it.
            ArrayList list = new ArrayList();
            if (Bookmarks != null)
            {
                foreach (BookmarkInfo info in Bookmarks)
                {
                    list.Add(info.Name);
                }
            }
            return list;
        }
    }
}
