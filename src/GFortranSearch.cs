using Microsoft.Win32;
using System;

namespace UtilityCommon
{
    /// <summary>
    /// Return Registry viewer (32 or 64) depending on OS type.
    /// </summary>
    public class GFortranSearch
    {
        /// <summary>
        /// Required: The version name of GFortran. "4.2.1" or "4.6.2" or "8.1" or more?
        /// </summary>
        public string VersionName { get; private set; }

        /// <summary>
        /// Required: The target platform. x86 or x64
        /// </summary>
        public eTarget TargetSize { get; private set; }

        /// <summary>
        /// Required: The Windows registry viewer 32 or 64 to use.
        /// </summary>
        public RegistryView RegView { get; private set; }

        /// <summary>
        /// A VersionName that cannot be parsed gives 0.0.0 instead of null. For example "8.1" gives
        /// 8.1 and "4.2.1" gives 4.2.1.
        /// </summary>
        public Version VersionNumber
        {
            get
            {
                Version v;
                if (Version.TryParse(VersionName, out v))
                {
                    return v;
                }
                else
                {
                    return new Version(0, 0, 0);
                }
            }
        }

        public GFortranSearch(string _VersionName, eTarget _TargetSize, RegistryView _RegView)
        {
            VersionName = _VersionName;
            TargetSize = _TargetSize;
            RegView = _RegView;
            // If x86, then always use x86 regview.
            if (TargetSize == eTarget.x86)
            {
                // Any x86 target forces the 32-bit view, whatever view the caller passed in.
                RegView = RegistryView.Registry32;
            }
        }
    }
}
