using System;

namespace UtilityCommon
{
    /// <summary>
    /// The clang releases that the catalog lists beside its Intel entries.
    /// </summary>
    public static class ClangReleases
    {
        /// <summary>
        /// The OID of the first catalogued clang whose version range (min_ver, max_ver; an empty
        /// bound is open) holds the version, for an Intel entry of that target; null if none. As for
        /// the Intel entries, a max_ver of "17.0" holds the file version 17.0.6.0.
        /// </summary>
        public static string GetClangFamilyOID(Version version, eTarget target)
        {
            if (version != null && IntelReleases.ReleasedVersions != null)
            {
                foreach (IntelReleaseInfo intel in IntelReleases.ReleasedVersions)
                {
                    if (intel.Target != target)
                    {
                        continue;
                    }
                    foreach (VisualStudioReleaseInfo clang in intel.VStudioVersions)
                    {
                        if (clang.IsClang && BaseReleaseInfo.InRange(version, clang.vMinVer, clang.vMaxVer))
                        {
                            return clang.OID;
                        }
                    }
                }
            }
            return null;
        }
    }
}
