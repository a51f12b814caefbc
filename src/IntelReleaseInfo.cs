/*
 * Builds validated descriptions of Intel compiler releases, each tying an Intel version range and
 * target to a Matlab version span and a list of compatible Visual Studio or clang toolsets.
 * CreateFrom reads a release element, its optional Matlab child and its compiler list, then hands
 * the values to the full constructor. That constructor runs Validate before assigning anything and
 * resolves the Matlab names into release objects. Clone rebuilds an instance through the same
 * constructor, so a copy is revalidated and its Matlab list is looked up again rather than copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace UtilityCommon
{
    /// <summary>
    /// Stores information about known Intel releases and their associated information.
    /// Provides the ability to create new Intel release information objects by either 
    /// direct specification of information or via an Intel release information object element.
    /// </summary>   
    public class IntelReleaseInfo : BaseReleaseInfo
    {
        public eTarget MatlabTarget { get; private set; }
        public string MatlabMinVersionName { get; private set; }
        public string MatlabMaxVersionName { get; private set; }
        /// <summary>
        /// Filled by MatlabReleases.GetRangeByName from the min and max names and the Matlab target
        /// when the full constructor runs; the parameterless constructor leaves it empty.
        /// </summary>
        public List<MatlabReleaseInfo> MatlabVersions { get; private set; }
        public List<VisualStudioReleaseInfo> VStudioVersions { get; private set; }

        /// <summary>
        /// Produces a placeholder with empty type and OID, zero versions and x86 targets. It
        /// bypasses Validate, so passing such an instance to Clone throws because its type is
        /// empty.
        /// </summary>
        public IntelReleaseInfo()
        {
            this.type = "";
            this.OID = "";
            this.VerRange = "0.0.0.0";
            this.MinVer = new Version(0, 0, 0, 0);
            this.MaxVer = new Version(0, 0, 0, 0);
            this.Target = eTarget.x86;
            this.MatlabMinVersionName = "";
            this.MatlabMaxVersionName = "";
            this.MatlabTarget = eTarget.x86;
            // Applies the all-zero range string, so the version fields are set through the same
            // SetVersionRange path a constructed release uses.
            SetVersionRange(VerRange);
            this.MatlabVersions = new List<MatlabReleaseInfo>();
            this.VStudioVersions = new List<VisualStudioReleaseInfo>();
        }

        public IntelReleaseInfo(string _type, string _OID, string _VerRange, string _MinRange, string _MaxRange, eTarget _Target,
            string _MinML, string _MaxML, eTarget _TargetML, List<VisualStudioReleaseInfo> _VStudioVersions)
        {
            // Runs first so that invalid input throws before any property is assigned.
            Validate(_type, _OID, _VerRange, _MinRange, _MaxRange, _Target, _MinML, _MaxML, _TargetML, _VStudioVersions);
            this.type = _type;
            this.OID = _OID;
            this.VerRange = _VerRange;
            // A non-empty range string wins; the separate minimum and maximum strings are only
            // used when it is null or empty, the same order Validate checks them in.
            if (!String.IsNullOrEmpty(VerRange))
            {
                SetVersionRange(VerRange);
            }
            else
            {
                SetVersionRange(_MinRange, _MaxRange);
            }
            this.Target = _Target;
            this.MatlabMinVersionName = _MinML;
            this.MatlabMaxVersionName = _MaxML;
            this.MatlabTarget = _TargetML;
            this.MatlabVersions = MatlabReleases.GetRangeByName(MatlabMinVersionName, MatlabMaxVersionName, MatlabTarget);
            // Validate accepts a null or empty compiler list, but this check still throws for one,
            // after the other properties are set; CreateFrom turns that exception into a null
            // result.
            if ((_VStudioVersions == null) || (_VStudioVersions.Count == 0))
            {
                throw new Exception(String.Format(
                    "Intel {0} - {1}, ({2}) does not have any compatible Visual Studio versions listed. ",
                    _MinRange, _MaxRange, Extensions.ToEnumName(_Target)));
            }
            this.VStudioVersions = (_VStudioVersions == null) ? new List<VisualStudioReleaseInfo>() : _VStudioVersions;
        }

        /// <summary>
        /// Returns null when the node is null or when any step throws, including validation inside
        /// the constructor; the exception goes to Errors.Handle instead of reaching the caller.
        /// </summary>
        public static IntelReleaseInfo CreateFrom(XmlNode node)
        {
            IntelReleaseInfo info = null;
            try
            {
                if (node != null)
                {
                    // type
                    string type = XmlHelper.GetAttributeOrDefault(node, TYPE_ATTRIBUTE, "");

                    // OID
                    string OID = XmlHelper.GetAttributeOrDefault(node, OID_ATTRIBUTE, "");

                    // VerRange
                    string verRange = XmlHelper.GetAttributeOrDefault(node, RANGE_ATTRIBUTE, "");

                    // Minimum version
                    string minVer = XmlHelper.GetAttributeOrDefault(node, IntelReleaseXml.INTEL_MINVER_ATTRIBUTE, "");

                    // Maximum version
                    string maxVer = XmlHelper.GetAttributeOrDefault(node, IntelReleaseXml.INTEL_MAXVER_ATTRIBUTE, "");

                    // target
                    eTarget target = XmlHelper.GetAttributeOrDefault(node, TARGET_ATTRIBUTE, "").ToEnum(eTarget.x64);

                    // matlab min version
                    // matlab max version
                    // matlab target
                    string matMinVer = "";
                    string matMaxVer = "";
                    eTarget matTarget = eTarget.x64;
                    // The Matlab child is optional; without it both names stay empty, which
                    // Validate accepts as no Matlab support, and the Matlab target stays x64.
                    XmlNode matlabNode = node.SelectSingleNode(IntelReleaseXml.MATLAB_ITEM_NODE);
                    if (matlabNode != null)
                    {
                        matMinVer = XmlHelper.GetAttributeOrDefault(matlabNode, IntelReleaseXml.MATLAB_MINVER_ATTRIBUTE, "");
                        matMaxVer = XmlHelper.GetAttributeOrDefault(matlabNode, IntelReleaseXml.MATLAB_MAXVER_ATTRIBUTE, "");
                        matTarget = XmlHelper.GetAttributeOrDefault(matlabNode, IntelReleaseXml.MATLAB_TARGET_ATTRIBUTE, "").ToEnum(eTarget.x64);
                    }

                    // visual studio version
                    // visual studio target
                    List<VisualStudioReleaseInfo> versions = new List<VisualStudioReleaseInfo>(32);
                    XmlNode listNode = node.SelectSingleNode(IntelReleaseXml.CCOMPILER_LIST_NODE);
                    if (listNode != null)
                    {
                        // Each compiler item is converted on its own; items that match neither
                        // acceptance rule below are dropped without an error.
                        XmlNodeList items = listNode.SelectNodes(IntelReleaseXml.CCOMPILER_ITEM_NODE);
                        if ((items != null) && (items.Count > 0))
                        {
                            foreach (XmlNode item in items)
                            {
                                // compiler tool suite type
                                string compTsType = XmlHelper.GetAttributeOrDefault(item, IntelReleaseXml.CCOMPILER_TYPE_ATTRIBUTE, "");

                                // OID
                                string compOID = XmlHelper.GetAttributeOrDefault(item, IntelReleaseXml.CCOMPILER_OID_ATTRIBUTE, "");

                                // VS version
                                eVSVersion vsVersion = eVSVersion.Unknown;
                                // The name can come back null, which the type inference below
                                // tests for; only a non-empty name is parsed into eVSVersion,
                                // otherwise the version stays Unknown.
                                string versionName = XmlHelper.GetAttribute(item, IntelReleaseXml.CCOMPILER_NAME_ATTRIBUTE, false);
                                if (!String.IsNullOrEmpty(versionName))
                                {
                                    vsVersion = versionName.ToEnum(eVSVersion.Unknown);
                                }

                                // minimum VS version
                                string vsMinVer = XmlHelper.GetAttributeOrDefault(item, IntelReleaseXml.CCOMPILER_MINVER_ATTRIBUTE, "");

                                // maximum VS version
                                string vsMaxVer = XmlHelper.GetAttributeOrDefault(item, IntelReleaseXml.CCOMPILER_MAXVER_ATTRIBUTE, "");

                                // em64t architecture
                                string vsTarget = XmlHelper.GetAttribute(item, IntelReleaseXml.CCOMPILER_EMTDC_ATTRIBUTE, false);

                                // compiler supported (false if removed in the later release)
                                bool compSupport = XmlHelper.GetAttributeOrDefault(item, "Supported", true);

                                // argument to pass to compiler batch file
                                string batchArgs = XmlHelper.GetAttributeOrDefault(item, IntelReleaseXml.CCOMPILER_BATCH_FILE_ARGS, "");

                                // When the item gives no type, it is inferred from the name: a
                                // name that parses to a known eVSVersion becomes visual_studio,
                                // otherwise a name containing clang in any letter case, such as
                                // Clang14, becomes clang; any other name leaves the type empty.
                                if (String.IsNullOrEmpty(compTsType) && (versionName != null))
                                {
                                    if (vsVersion != eVSVersion.Unknown)
                                    {
                                        compTsType = "visual_studio";
                                    }
                                    else if (versionName.IndexOf("clang", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                    {
                                        compTsType = "clang";
                                    }
                                }

                                // An entry is kept when it has a known Visual Studio version and a
                                // non-empty em64t target attribute, or when its type, given or
                                // inferred, equals clang ignoring case, so a clang entry survives
                                // even with an Unknown version and no target.
                                if ((vsVersion != eVSVersion.Unknown) && !String.IsNullOrEmpty(vsTarget))
                                {
                                    versions.Add(new VisualStudioReleaseInfo(compTsType, compOID, vsVersion, vsMinVer, vsMaxVer, vsTarget, compSupport, batchArgs));
                                }
                                else if (String.Compare(compTsType, "clang", true) == 0)
                                {
                                    versions.Add(new VisualStudioReleaseInfo(compTsType, compOID, vsVersion, vsMinVer, vsMaxVer, vsTarget, compSupport, batchArgs));
                                }

                            }
                        }
                    }

                    // release object
                    info = new IntelReleaseInfo(type, OID, verRange, minVer, maxVer, target,
                        matMinVer, matMaxVer, matTarget, versions);

                }
            }
            catch (Exception ex)
            {
                Errors.Handle(null, ex);
                info = null;
            }
            return info;
        }

        /// <summary>
        /// Throws on the first broken rule. verInfo only labels the messages: it is the range
        /// string, else "min - max" when both bounds are non-null, else unknown.
        /// </summary>
        private void Validate(string _type, string _OID, string _VerRange, string _MinRange, string _MaxRange, eTarget _Target,
            string _MinML, string _MaxML, eTarget _TargetML, List<VisualStudioReleaseInfo> _VStudioVersions)
        {
            string verInfo = "unknown";
            if (!String.IsNullOrEmpty(_VerRange))
            {
                verInfo = _VerRange;
            }
            else if ((_MinRange != null) && (_MaxRange != null))
            {
                verInfo = String.Format("{0} - {1}", _MinRange, _MaxRange);
            }

            // The type must be present and equal, ignoring case, to either the classic or the ifx
            // type name from IntelReleaseXml.
            if (String.IsNullOrEmpty(_type))
            {
                throw new Exception(String.Format("Intel {0} ({1}): '{2}' not specified. ",
                    verInfo, Extensions.ToEnumName(_Target), TYPE_ATTRIBUTE));
            }
            else if (((String.Compare(_type, IntelReleaseXml.INTEL_CLASSIC_TYPE_NAME, true) != 0) &&
                      (String.Compare(_type, IntelReleaseXml.INTEL_IFX_TYPE_NAME, true) != 0)))
            {
                throw new Exception(String.Format("Intel {0} ({1}): Specified type '{2}' is invalid. ",
                    verInfo,Extensions.ToEnumName(_Target),_type));
            }
            
            if (String.IsNullOrEmpty(_OID))
            {
                throw new Exception(String.Format("Intel {0} ({1}): '{2}' not specified. ",
                    verInfo, Extensions.ToEnumName(_Target), OID_ATTRIBUTE));
            }

            if (!String.IsNullOrEmpty(_VerRange))
            {
                // An asterisk becomes 0 only for this parse check, so 2021.* is tested as 2021.0
                // and passes, while the stored string keeps the asterisk. A single component such
                // as 2021 fails, because Version.TryParse needs at least two components.
                string tempVer = _VerRange.Replace("*", "0");
                Version ver = null;
                if (!Version.TryParse(tempVer, out ver))
                {
                    throw new Exception(String.Format("Specified Intel version range {0} not parseable or useable. ", _VerRange));
                }
            }
            else
            {
                // Each bound must be present and must parse the same way; nothing here checks that
                // the minimum is not above the maximum.
                if (String.IsNullOrEmpty(_MinRange))
                {
                    throw new Exception("Intel minimum version not specified. ");
                }
                string tempMinVer = _MinRange.Replace("*","0");
                Version minver = null;
                if (!Version.TryParse(tempMinVer, out minver))
                {
                    throw new Exception(String.Format("Specified Intel minimum version {0} not parseable or useable. ", _MinRange));
                }
                if (String.IsNullOrEmpty(_MaxRange))
                {
                    throw new Exception("Intel maximum version not specified. ");
                }
                string tempMaxVer = _MaxRange.Replace("*", "0");
                Version maxver = null;
                if (!Version.TryParse(tempMaxVer, out maxver))
                {
                    throw new Exception(String.Format("Specified Intel maximum version {0} not parseable or useable. ", _MaxRange));
                }
            }

            if (_Target == eTarget.Any)
            {
                throw new Exception("Specified Intel target 'Any' is invalid. ");
            }

            // The Matlab names come as a pair: both empty means no Matlab support, and giving only
            // one of them throws.
            if (!String.IsNullOrEmpty(_MinML) || !String.IsNullOrEmpty(_MaxML))
            {
                if (String.IsNullOrEmpty(_MinML) || String.IsNullOrEmpty(_MaxML))
                {
                    throw new Exception("Supported Matlab versions not specified. ");
                }
            }

            // The Matlab target must name a concrete architecture too.
            if (_TargetML == eTarget.Any)
            {
                throw new Exception("Specified Matlab target 'Any' is invalid. ");
            }

            if (_VStudioVersions != null)
            {
                foreach (VisualStudioReleaseInfo vs in _VStudioVersions)
                {
                    // Null entries are skipped. An entry with an Unknown version is allowed only
                    // when its IsClang reports true, which lines up with the clang entries
                    // CreateFrom keeps.
                    if ((vs != null) && (vs.VSVersion == eVSVersion.Unknown) && (!vs.IsClang))
                    {
                        throw new Exception("Specified an unknown Visual Studio version. ");
                    }
                }
            }
        }

        /// <summary>
        /// Passes the stored range string along with MinVer and MaxVer printed by Version.ToString,
        /// so the constructor again prefers the range string when it is non-empty and otherwise
        /// uses the printed bounds. The compiler list goes through VisualStudioReleaseInfo.Clone,
        /// and any validation failure throws to the caller.
        /// </summary>
        public static IntelReleaseInfo Clone(IntelReleaseInfo item)
        {
            if (item == null)
            {
                throw new Exception("Unable to clone a null IntelReleaseInfo object. ");
            }
            return new IntelReleaseInfo(item.type, item.OID, item.VerRange, item.MinVer.ToString(), item.MaxVer.ToString(), item.Target,
                    item.MatlabMinVersionName, item.MatlabMaxVersionName, item.MatlabTarget, VisualStudioReleaseInfo.Clone(item.VStudioVersions));
        }

        /// <summary>
        /// A null list yields an empty list, and null items are skipped. Unlike CreateFrom, nothing
        /// here catches errors, so one item that fails validation throws out of the whole copy. The
        /// initial capacity of 30 is not a limit.
        /// </summary>
        public static List<IntelReleaseInfo> Clone(List<IntelReleaseInfo> UserList)
        {
            List<IntelReleaseInfo> ToList = new List<IntelReleaseInfo>(30);
            if (UserList != null)
            {
                foreach (IntelReleaseInfo item in UserList)
                {
                    if (item != null)
                    {
                        IntelReleaseInfo newItem = IntelReleaseInfo.Clone(item);
                        ToList.Add(newItem);
                    }
                }
            }
            return ToList;
        }

    }
}
