/*
 * Describes one MATLAB install. SetFromRegistry must run first: it stores the version, the
 * registry key path and the target, and maps the version to a catalog release name. Detect then
 * reads MATLABROOT in the registry view for the target. It counts the install only if the
 * platform's bin folder exists. When the catalog does not list the release, the identity
 * properties fall back from the catalog OID to an estimated one built from the version name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace UtilityCommon
{
    /// <summary>
    /// One MATLAB install, read from its registry key (the MATLABROOT value) in the view of its
    /// target. Release names and OIDs come from the release catalog (MatlabReleases).
    /// </summary>
    public class MatlabInfo : BaseInfo
    {
        private const string VALUE_NAME_ROOT = "MATLABROOT";
        private static readonly string[] LibNames = { "libmx.lib", "libmex.lib", "libmat.lib", "libeng.lib" };

        public MatlabVersion Version { get; private set; }
        public string KeyPath { get; private set; }
        public eTarget TargetSize { get; private set; }
        /// <summary>
        /// Hides the inherited static Is64Bit, which reports on the operating system; this one
        /// reports the install's target.
        /// </summary>
        public new bool Is64Bit { get { return TargetSize == eTarget.x64; } }

        public string VersionName { get; private set; } = "";
        public string ReleaseName { get; private set; } = "";
        public string InstallFolder { get; private set; } = "";
        public bool IsInstalled { get; private set; }

        /// <summary>
        /// Only the releases that the catalog lists are supported.
        /// </summary>
        public bool bSupportsV5 { get { return !string.IsNullOrEmpty(FamilyOID); } }

        public string FamilyOID { get { return MatlabReleases.GetOID(ReleaseName, TargetSize); } }
        /// <summary>
        /// An estimated OID joins the name and the target's enum name with an underscore, so an
        /// unlisted release still has an OID.
        /// </summary>
        public string OID { get { return FamilyOID ?? OID_Estimated; } }
        public string OID_Estimated { get { return string.Format("{0}_{1}", Name, TargetSize.ToEnumName()); } }

        /// <summary>
        /// The release name, or the version for a release the catalog does not list.
        /// </summary>
        private string Name { get { return ReleaseName.Length > 0 ? ReleaseName : VersionName; } }

        public string OfficialDisplayName
        {
            // For example, release R2018a with an x64 target gives "MATLAB R2018a (64-bit)".
            get { return string.Format("MATLAB {0} ({1}-bit)", Name, Is64Bit ? 64 : 32); }
        }

        public string DllSortKey
        {
            get { return string.Format("Matlab {0}_{1}", Version.ListName, TargetSize.ToEnumName()); }
        }

        private string Platform { get { return Is64Bit ? "win64" : "win32"; } }
        public string ExeFolder { get { return Path.Combine(InstallFolder, "bin", Platform); } }
        public string DllFolder { get { return ExeFolder; } }
        public string LibFolder { get { return Path.Combine(InstallFolder, "extern", "lib", Platform, "microsoft"); } }

        public void SetFromRegistry(MatlabVersion version, string keyPath)
        {
            Version = version;
            KeyPath = keyPath;
            TargetSize = version.TargetSize;
            VersionName = version.KeyName;
            ReleaseName = GetReleaseNameFromVersion(VersionName);
        }

        public override void Detect()
        {
            IsInstalled = false;
            try
            {
                // The base key opens in the view that MatlabMgr.TargetSizeToRegistryView gives for
                // the target. A missing subkey leaves key null, so no value is read.
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, MatlabMgr.TargetSizeToRegistryView(TargetSize)))
                using (RegistryKey key = hklm.OpenSubKey(KeyPath))
                {
                    InstallFolder = DeQuote(key?.GetValue(VALUE_NAME_ROOT) as string) ?? "";
                }
                // A root that is set but lacks bin\win64 (or bin\win32 for 32-bit) does not count,
                // and any exception leaves IsInstalled false.
                IsInstalled = InstallFolder.Length > 0 && Directory.Exists(ExeFolder);
            }
            catch
            {
            }
        }

        public override void Display()
        {
            // Two Tab1 indents give six leading spaces; base.Display then adds any conflicts.
            ShowInfo(string.Format("{0}{1}{2}: {3}", Tab1, Tab1, OfficialDisplayName,
                IsInstalled ? InstallFolder : "<not installed>"));
            base.Display();
        }

        public string GetSelectionName()
        {
            return OfficialDisplayName;
        }

        /// <summary>
        /// The names of the link libraries found in LibFolder, separated by ";".
        /// </summary>
        public string GetLibNames()
        {
            List<string> names = new List<string>();
            foreach (string name in LibNames)
            {
                // Names are checked in LibNames order and only existing files are kept, so finding
                // none gives an empty string.
                if (File.Exists(Path.Combine(LibFolder, name)))
                {
                    names.Add(name);
                }
            }
            return string.Join(";", names);
        }

        /// <summary>
        /// The catalog's release name ("R2018a") of a version ("9.4"), or empty if it is not listed.
        /// </summary>
        public static string GetReleaseNameFromVersion(string versionName)
        {
            // Qualified because the Version property shadows the type name inside this class.
            System.Version version;
            if (MatlabReleases.ReleasedVersions != null && System.Version.TryParse(versionName, out version))
            {
                foreach (MatlabReleaseInfo release in MatlabReleases.ReleasedVersions)
                {
                    // The first catalog release whose VersionValue equals the parsed version wins.
                    if (release.VersionValue.Equals(version))
                    {
                        return release.ReleaseName;
                    }
                }
            }
            return "";
        }
    }
}
