/*
 * Describes a single MATLAB release as it appears in the releases XML. MatlabReleaseXml holds the
 * element and attribute names and the node query, and MatlabReleaseInfo holds one validated entry.
 * CreateFrom reads one node's attributes and passes them through the validating constructor. It
 * returns null for any node it cannot turn into an entry, so callers filter with a null check.
 * AppliesTo is the match test that name-based lookups use.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace UtilityCommon
{
    public static class MatlabReleaseXml
    {
        public static readonly string MATLAB_LIST_NODE = "matlab_versions";
        public static readonly string MATLAB_ITEM_NODE = "matlab";
        public static readonly string OID_ATTRIBUTE = "OID";
        public static readonly string RELEASE_ATTRIBUTE = "release";
        public static readonly string VERSION_ATTRIBUTE = "version";
        public static readonly string TARGET_ATTRIBUTE = "target";

        //query used to find all matlab items
        public static readonly string FIND_MATLAB_NODES_QUERY = string.Format("./{0}/{1}", MATLAB_LIST_NODE, MATLAB_ITEM_NODE);
    }

    /// <summary>
    /// One MATLAB release; the constructor throws on invalid data, and
    /// CreateFrom turns that into null.
    /// </summary>
    public class MatlabReleaseInfo
    {
        public string OID { get; private set; }
        public string ReleaseName { get; private set; }
        public string VersionName { get; private set; }
        public eTarget TargetSize { get; private set; }
        public Version VersionValue { get; private set; }

        /// <summary>
        /// For example release R2014a with version 8.3 gives "R2014a, 8.3".
        /// </summary>
        public string ReleaseAndVersionName
        {
            get
            {
                return string.Format("{0}, {1}", ReleaseName, VersionName);
            }
        }

        /// <summary>
        /// Counts the parts present in the parsed text, since Version reports absent parts as -1:
        /// "8.5" gives 2 and "8.5.1" gives 3. Revision is not counted, and a null value gives 0.
        /// </summary>
        private int nVersionParts
        {
            get
            {
                int nParts = 0;
                if (VersionValue != null)
                {
                    if (VersionValue.Major >= 0)
                    {
                        nParts++;
                    }
                    if (VersionValue.Minor >= 0)
                    {
                        nParts++;
                    }
                    if (VersionValue.Build >= 0)
                    {
                        nParts++;
                    }
                }
                return nParts;
            }
        }

        /// <summary>
        /// Validate runs before any property is set, so bad arguments throw before any field is
        /// assigned; Version.Parse cannot then fail, because Validate already ran TryParse on the
        /// same text.
        /// </summary>
        public MatlabReleaseInfo(string _OID, string _ReleaseName, string _VersionName, eTarget _Target)
        {
            Validate(_OID, _ReleaseName, _VersionName, _Target);
            OID = _OID;
            ReleaseName = _ReleaseName;
            VersionName = _VersionName;
            TargetSize = _Target;
            VersionValue = Version.Parse(VersionName);
        }

        public static MatlabReleaseInfo CreateFrom(XmlNode node)
        {
            MatlabReleaseInfo info = null;
            try
            {
                if (node != null)
                {
                    // Missing attributes come back as empty strings, which Validate rejects, so
                    // such a node yields null. eTarget.x64 is the default value handed to ToEnum.
                    string _OID = XmlHelper.GetAttributeOrDefault(node, BaseReleaseInfo.OID_ATTRIBUTE, "");
                    string _ReleaseName = XmlHelper.GetAttributeOrDefault(node, MatlabReleaseXml.RELEASE_ATTRIBUTE, "");
                    string _VersionName = XmlHelper.GetAttributeOrDefault(node, MatlabReleaseXml.VERSION_ATTRIBUTE, "");
                    string target = XmlHelper.GetAttributeOrDefault(node, MatlabReleaseXml.TARGET_ATTRIBUTE, "");
                    eTarget _Target = target.ToEnum(eTarget.x64);
                    info = new MatlabReleaseInfo(_OID, _ReleaseName, _VersionName, _Target);
                }
            }
            catch
            {
                info = null;
            }
            return info;
        }

        private void Validate(string _OID, string _ReleaseName, string _VersionName, eTarget _TargetSize)
        {
            if (string.IsNullOrEmpty(_OID))
            {
                throw new Exception(string.Format("OID not specified. "));
            }
            if (string.IsNullOrEmpty(_ReleaseName))
            {
                throw new Exception(string.Format("ReleaseName not specified. "));
            }
            // Case-sensitive: "r2014a" is rejected.
            if (!_ReleaseName.StartsWith("R"))
            {
                throw new Exception(string.Format("ReleaseName {0} must start with 'R'. ", _ReleaseName));
            }
            if (string.IsNullOrEmpty(_VersionName))
            {
                throw new Exception(string.Format("VersionName not specified. "));
            }
            Version version = null;
            if (!Version.TryParse(_VersionName, out version))
            {
                throw new Exception(string.Format("VersionName {0} is not a version value. ", _VersionName));
            }
        }

        /// <summary>
        /// Release name and target must both match, with a case-sensitive name comparison; "R2014a"
        /// with x86 does not match an x64 entry, and a null or empty name always gives false.
        /// </summary>
        public bool AppliesTo(string name, eTarget target)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if ((string.Compare(ReleaseName, name) == 0) && (TargetSize == target))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
