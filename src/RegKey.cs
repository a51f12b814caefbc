using Microsoft.Win32;

namespace UtilityCommon
{
    /// <summary>
    /// One opened registry key and its path.
    /// </summary>
    public class RegKey
    {
        public string Path;
        public RegistryKey Key;
    }
}
