namespace UtilityCommon
{
    /// <summary>
    /// This is a generic class for passing around folder info. 
    /// It's helpful when we need the folder's path name and a few properties about it: exists, error, Last Error 
    /// </summary>
    public class FolderAndStatus
    {
        /// <summary>
        /// Carries a path with its existence and last error; exists starts false, not null, in both
        /// constructors.
        /// </summary>
        public string path;
        public bool? exists;
        public string error;

        public FolderAndStatus()
        {
            path = null;
            exists = false;
            error = null;
        }

        public FolderAndStatus(string _path)
        {
            path = _path;
            exists = false;
            error = null;
        }
       
    }
}
