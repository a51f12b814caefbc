using System.IO;

namespace UtilityCommon
{
    public static class FastSearch
    {
        /// <summary>
        /// The files of that name in the folder and all its subfolders; an empty array when the
        /// folder is missing or cannot be read.
        /// </summary>
        public static string[] Find(string folder, string fileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    folder = folder.Replace('\\', Path.DirectorySeparatorChar);
                    if (Directory.Exists(folder))
                    {
                        return Directory.GetFiles(folder, fileName, SearchOption.AllDirectories);
                    }
                }
            }
            catch
            {
            }
            return new string[0];
        }
    }
}
