/*
 * Keeps the list of MATLAB releases the program knows about and answers lookups and version-range
 * queries against it. ReleasedVersions starts as the built-in KnownVersions table, and Initialize
 * replaces it with the entries parsed from an XML file through ReadFile and ProcessDoc. Find,
 * GetOID and GetVersion resolve one release by name and target. The two range methods walk
 * ReleasedVersions in order and rely on it being sorted by ascending version. WriteToFile and
 * WriteToDoc serialize entries back to XML in the layout ProcessDoc reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using static UtilityCommon.BaseReleaseInfo;
using static UtilityCommon.BaseReleases;


namespace UtilityCommon
{
    public class MatlabReleases : BaseMessaging
    {
        /// <summary>
        /// Strict load: on failure the exception reaches the caller and the assignment is skipped,
        /// so ReleasedVersions keeps its previous list, at first KnownVersions.
        /// </summary>
        public static void Initialize(string AbsFileName)
        {
            ReleasedVersions = ReadFile(AbsFileName, true);
        }

        /// <summary>
        /// With bThrowError false the error goes to ShowError and the empty list created at the
        /// start is returned, because the assignment from ProcessDoc never completed.
        /// </summary>
        private static List<MatlabReleaseInfo> ReadFile(string FileName, bool bThrowError)
        {
            List<MatlabReleaseInfo> list = new List<MatlabReleaseInfo>();
            try
            {
                if (string.IsNullOrEmpty(FileName))
                {
                    throw new Exception(string.Format("File not specified. "));
                }
                if (!File.Exists(FileName))
                {
                    throw new Exception(string.Format("File not found. {0}. ", FileName));
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as a referenced
                // DTD.
                doc.XmlResolver = null;
                doc.Load(FileName);
                list = ProcessDoc(doc, bThrowError);
            }
            catch (Exception ex)
            {
                string err = string.Format("Unable to load released Matlab versions information from file. {0}", ex.Message);
                if (bThrowError) { throw new Exception(err); }
                ShowError(err);
            }
            return list;
        }
        /// <summary>
        /// Throws when no node yields a valid entry, whatever bThrowError says; ReadFile's catch
        /// decides whether that is rethrown or shown. Nodes that CreateFrom rejects are skipped, so
        /// ten nodes with one bad version string load nine entries.
        /// </summary>
        private static List<MatlabReleaseInfo> ProcessDoc(XmlDocument doc, bool bThrowError)
        {
            List<MatlabReleaseInfo> list = new List<MatlabReleaseInfo>();
            XmlNodeList nodelist = doc.DocumentElement.SelectNodes(MatlabReleaseXml.FIND_MATLAB_NODES_QUERY);
            if (nodelist != null && nodelist.Count > 0)
            {
                foreach (XmlNode node in nodelist)
                {
                    MatlabReleaseInfo item = MatlabReleaseInfo.CreateFrom(node);
                    if (item != null) { list.Add(item);  }
                }
            }
            if(list == null || list.Count == 0) { throw new Exception("No listed versions found. "); }
            return list;
        }

        /// <summary>
        /// Builds a fresh document from DEFAULT_XML, which resolves through the using static
        /// imports, adds one matlab node per non-null entry and replaces the file. Returns true
        /// only if at least one node was written and saved; if the template lacks the list node,
        /// nothing is written and false returns without a message.
        /// </summary>
        public static bool WriteToFile(string FileName, List<MatlabReleaseInfo> list)
        {
            int items = 0;
            try
            {
                if (list == null || list.Count == 0) { throw new Exception("No Matlab release information to save. "); }

                if (string.IsNullOrEmpty(FileName))
                {
                    throw new Exception("Filename not specified. ");
                }

                string MATLAB_LIST_NODE = MatlabReleaseXml.MATLAB_LIST_NODE;
                string MATLAB_ITEM_NODE = MatlabReleaseXml.MATLAB_ITEM_NODE;
                string RELEASE_ATTRIBUTE = MatlabReleaseXml.RELEASE_ATTRIBUTE;
                string VERSION_ATTRIBUTE = MatlabReleaseXml.VERSION_ATTRIBUTE;
                string TARGET_ATTRIBUTE = MatlabReleaseXml.TARGET_ATTRIBUTE;
                string OID_ATTRIBUTE = BaseReleaseInfo.OID_ATTRIBUTE;

                // create new xml file
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(DEFAULT_XML);

                // Find Matlab compiler nodes
                XmlNode matlabnode = doc.DocumentElement.SelectSingleNode(MATLAB_LIST_NODE);
                if (matlabnode != null)
                {
                    foreach (MatlabReleaseInfo item in list)
                    {
                        if (item != null)
                        {
                            XmlNode node = XmlHelper.CreateSubNode(matlabnode, MATLAB_ITEM_NODE);
                            if (node != null)
                            {
                                XmlHelper.UpdateAttribute(node, RELEASE_ATTRIBUTE, item.ReleaseName, false);
                                XmlHelper.UpdateAttribute(node, VERSION_ATTRIBUTE, item.VersionName, false);
                                XmlHelper.UpdateAttribute(node, TARGET_ATTRIBUTE, item.TargetSize.ToEnumName(), false);
                                XmlHelper.UpdateAttribute(node, OID_ATTRIBUTE, item.OID, false);
                                items++;
                            }
                        }
                    }
                    // Save runs only when an item node was created, so an all-null list never
                    // produces an empty file and leaves the existing file as it is.
                    if (items > 0)
                    {
                        // Delete the setup XmlFileName if it already exists, once the new document is built.
                        try
                        {
                            if (File.Exists(FileName)) { File.Delete(FileName); }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Unable to delete existing Matlab releases file: {0}. {1}", FileName, ex.Message));
                        }
                        doc.Save(FileName);
                    }
                }
            }
            catch(Exception ex)
            {
                items = 0;
                MessageBox.Show(string.Format("Unable to write Matlab release information to file\nFile: {0}\nError: {1}", FileName, ex.Message));
            }
            return (items > 0);
        }
        /// <summary>
        /// Appends to the list node of the caller's document without removing existing nodes, so
        /// repeated calls duplicate entries, and the document is not saved. Any failure returns
        /// false, though nodes already appended stay in doc.
        /// </summary>
        public static bool WriteToDoc(XmlDocument doc, List<MatlabReleaseInfo> list)
        {
            int items = 0;
            try
            {
                if (list == null || list.Count == 0) { throw new Exception("No Matlab release information to save. "); }
                if (doc == null) { throw new Exception("XmlDocument not provided. "); }

                string MATLAB_LIST_NODE = MatlabReleaseXml.MATLAB_LIST_NODE;
                string MATLAB_ITEM_NODE = MatlabReleaseXml.MATLAB_ITEM_NODE;
                string RELEASE_ATTRIBUTE = MatlabReleaseXml.RELEASE_ATTRIBUTE;
                string VERSION_ATTRIBUTE = MatlabReleaseXml.VERSION_ATTRIBUTE;
                string TARGET_ATTRIBUTE = MatlabReleaseXml.TARGET_ATTRIBUTE;
                string OID_ATTRIBUTE = BaseReleaseInfo.OID_ATTRIBUTE;

                // Find Matlab compiler nodes
                XmlNode matlabnode = doc.DocumentElement.SelectSingleNode(MATLAB_LIST_NODE);
                if (matlabnode == null) { throw new Exception(string.Format("{0} node not found. ", MATLAB_LIST_NODE)); }

                foreach (MatlabReleaseInfo item in list)
                {
                    if (item != null)
                    {
                        XmlNode node = XmlHelper.CreateSubNode(matlabnode, MATLAB_ITEM_NODE);
                        if (node != null)
                        {
                            XmlHelper.UpdateAttribute(node, RELEASE_ATTRIBUTE, item.ReleaseName, false);
                            XmlHelper.UpdateAttribute(node, VERSION_ATTRIBUTE, item.VersionName, false);
                            XmlHelper.UpdateAttribute(node, TARGET_ATTRIBUTE, item.TargetSize.ToEnumName(), false);
                            XmlHelper.UpdateAttribute(node, OID_ATTRIBUTE, item.OID, false);
                            items++;
                        }
                    }
                }
                if(items == 0) { throw new Exception("No Matlab release items saved. "); }
            }
            catch(Exception ex)
            {
                items = 0;
                MessageBox.Show(string.Format("Unable to save Matlab release information to XmlDocument.\n\nError: {0}", ex.Message));
            }
            return (items > 0);
        }

        /// <summary>
        /// Each field runs the validating constructor during type initialization, so a malformed
        /// entry here would make the first use of MatlabReleases throw.
        /// </summary>
        private static readonly MatlabReleaseInfo R2011b_x86 = new MatlabReleaseInfo("R2011b_x86", "R2011b", "7.13", eTarget.x86);
        private static readonly MatlabReleaseInfo R2012a_x86 = new MatlabReleaseInfo("R2012a_x86", "R2012a", "7.14", eTarget.x86);

        private static readonly MatlabReleaseInfo R2012b_x86 = new MatlabReleaseInfo("R2012b_x86", "R2012b", "8.0", eTarget.x86);
        private static readonly MatlabReleaseInfo R2013a_x86 = new MatlabReleaseInfo("R2013a_x86", "R2013a", "8.1", eTarget.x86);
        private static readonly MatlabReleaseInfo R2013b_x86 = new MatlabReleaseInfo("R2013b_x86", "R2013b", "8.2", eTarget.x86);

        private static readonly MatlabReleaseInfo R2014a_x86 = new MatlabReleaseInfo("R2014a_x86", "R2014a", "8.3", eTarget.x86);
        private static readonly MatlabReleaseInfo R2014a_x64 = new MatlabReleaseInfo("R2014a_x64", "R2014a", "8.3", eTarget.x64);
        private static readonly MatlabReleaseInfo R2014b_x86 = new MatlabReleaseInfo("R2014b_x86", "R2014b", "8.4", eTarget.x86);
        private static readonly MatlabReleaseInfo R2014b_x64 = new MatlabReleaseInfo("R2014b_x64", "R2014b", "8.4", eTarget.x64);

        private static readonly MatlabReleaseInfo R2015a_x86 = new MatlabReleaseInfo("R2015a_x86", "R2015a", "8.5", eTarget.x86);
        private static readonly MatlabReleaseInfo R2015a_x64 = new MatlabReleaseInfo("R2015a_x64", "R2015a", "8.5", eTarget.x64);
        private static readonly MatlabReleaseInfo R2015aSP1_x86 = new MatlabReleaseInfo("R2015aSP1_x86", "R2015aSP1", "8.5.1", eTarget.x86);
        private static readonly MatlabReleaseInfo R2015aSP1_x64 = new MatlabReleaseInfo("R2015aSP1_x64", "R2015aSP1", "8.5.1", eTarget.x64);
        private static readonly MatlabReleaseInfo R2015b_x86 = new MatlabReleaseInfo("R2015b_x86", "R2015b", "8.6", eTarget.x86);
        private static readonly MatlabReleaseInfo R2015b_x64 = new MatlabReleaseInfo("R2015b_x64", "R2015b", "8.6", eTarget.x64);

        private static readonly MatlabReleaseInfo R2016a_x64 = new MatlabReleaseInfo("R2016a_x64", "R2016a", "9.0", eTarget.x64);
        private static readonly MatlabReleaseInfo R2016b_x64 = new MatlabReleaseInfo("R2016b_x64", "R2016b", "9.1", eTarget.x64);

        private static readonly MatlabReleaseInfo R2017a_x64 = new MatlabReleaseInfo("R2017a_x64", "R2017a", "9.2", eTarget.x64);
        private static readonly MatlabReleaseInfo R2017b_x64 = new MatlabReleaseInfo("R2017b_x64", "R2017b", "9.3", eTarget.x64);

        private static readonly MatlabReleaseInfo R2018a_x64 = new MatlabReleaseInfo("R2018a_x64", "R2018a", "9.4", eTarget.x64);
        private static readonly MatlabReleaseInfo R2018b_x64 = new MatlabReleaseInfo("R2018b_x64", "R2018b", "9.5", eTarget.x64);

        private static readonly MatlabReleaseInfo R2019a_x64 = new MatlabReleaseInfo("R2019a_x64", "R2019a", "9.6", eTarget.x64);
        private static readonly MatlabReleaseInfo R2019b_x64 = new MatlabReleaseInfo("R2019b_x64", "R2019b", "9.7", eTarget.x64);

        private static readonly MatlabReleaseInfo R2020a_x64 = new MatlabReleaseInfo("R2020a_x64", "R2020a", "9.8", eTarget.x64);
        private static readonly MatlabReleaseInfo R2020b_x64 = new MatlabReleaseInfo("R2020b_x64", "R2020b", "9.9", eTarget.x64);

        private static readonly MatlabReleaseInfo R2021a_x64 = new MatlabReleaseInfo("R2021a_x64", "R2021a", "9.10", eTarget.x64);
        private static readonly MatlabReleaseInfo R2021b_x64 = new MatlabReleaseInfo("R2021b_x64", "R2021b", "9.11", eTarget.x64);

        private static readonly MatlabReleaseInfo R2022a_x64 = new MatlabReleaseInfo("R2022a_x64", "R2022a", "9.12", eTarget.x64);


        /// <summary>
        /// Must stay below the fields it lists, since static initializers run in textual order and
        /// an earlier place would fill it with nulls. Entries are in ascending version order, which
        /// the range methods rely on; Version compares numerically, so "9.10" sorts after "9.9".
        /// </summary>
        public static readonly List<MatlabReleaseInfo> KnownVersions = new List<MatlabReleaseInfo>()
        {
            R2011b_x86,
            R2012a_x86,
            R2012b_x86, R2013a_x86, R2013b_x86,
            R2014a_x86, R2014a_x64, R2014b_x86, R2014b_x64,
            R2015a_x86, R2015a_x64, R2015aSP1_x86, R2015aSP1_x64, R2015b_x86, R2015b_x64,
            R2016a_x64,
            R2016b_x64,
            R2017a_x64,
            R2017b_x64,
            R2018a_x64,
            R2018b_x64,
            R2019a_x64,
            R2019b_x64,
            R2020a_x64,
            R2020b_x64,
            R2021a_x64,
            R2021b_x64,
            R2022a_x64,
        };

        /// <summary>
        /// Starts as the same list object as KnownVersions, not a copy; Initialize swaps the
        /// reference and leaves KnownVersions as it was.
        /// </summary>
        public static List<MatlabReleaseInfo> ReleasedVersions { get; private set; } = KnownVersions;


        /// <summary>
        /// Returns the first entry, in list order, whose release name and target both match.
        /// </summary>
        public static MatlabReleaseInfo Find(string R20xxy, eTarget Target)
        {
            if (!string.IsNullOrEmpty(R20xxy))
            {
                if (ReleasedVersions != null)
                {
                    foreach (MatlabReleaseInfo item in ReleasedVersions)
                    {
                        if (item.AppliesTo(R20xxy, Target)) { return item; }
                    }
                }
            }
            return null;
        }

        public static string GetOID(string R20xxy, eTarget Target)
        {
            MatlabReleaseInfo item = MatlabReleases.Find(R20xxy, Target);
            if (item != null) { return item.OID; }
            return null;
        }

        /// <summary>
        /// The range methods treat a null result here as an open bound.
        /// </summary>
        public static Version GetVersion(string R20xxy, eTarget Target)
        {
            MatlabReleaseInfo item = MatlabReleases.Find(R20xxy, Target);
            if (item != null) { return item.VersionValue; }
            return null;
        }

        /// <summary>
        /// Resolves both bounds by release name for the given target; an empty name leaves that
        /// side open, and so does a name not found, after a message. R2016a asked for with x86 is
        /// such a case, since only an x64 entry exists. The scan ends at the first entry of any
        /// target above vMax. Example: "R2014b" to "R2016a" for x64 resolves to 8.4 and 9.0 and
        /// returns the x64 entries R2014b, R2015a, R2015aSP1, R2015b and R2016a, stopping at R2016b
        /// (9.1).
        /// </summary>
        public static List<MatlabReleaseInfo> GetRangeByName(string sMinVerName, string sMaxVerName, eTarget Target)
        {
            List<MatlabReleaseInfo> list = new List<MatlabReleaseInfo>(40);

            // Resolve versions
            Version vMin = GetVersion(sMinVerName, Target);
            Version vMax = GetVersion(sMaxVerName, Target);
            if (!string.IsNullOrEmpty(sMinVerName) && vMin == null) { ShowError("Unable to parse min_ver='{0}' as {0} is not listed in Released_Software.xml. Defaulting to no lower version limit. ", sMinVerName); }
            if (!string.IsNullOrEmpty(sMaxVerName) && vMax == null) { ShowError("Unable to parse max_ver='{0}' as {0} is not listed in Released_Software.xml, Defaulting to no upper version limit. ", sMaxVerName); }

            foreach (MatlabReleaseInfo item in ReleasedVersions)
            {
                if (item != null)
                {
                    if (vMax != null && (item.VersionValue.CompareTo(vMax) > 0)) { break; }       // done - no more below
                    else if ((vMin == null || item.VersionValue.CompareTo(vMin) >= 0) && item.TargetSize == Target) { list.Add(item); } // ? in range
                }
            }
            return list;
        }
        /// <summary>
        /// Same scan as GetRangeByName, but the bounds are parsed as version text, so they need not
        /// match a listed release; an unparseable bound is reported and left open. Example: "8.5"
        /// to "8.6" for x86 returns R2015a, R2015aSP1 and R2015b and stops at R2016a (9.0). "8.5"
        /// takes in 8.5.1, because a missing build part compares lower.
        /// </summary>
        public static List<MatlabReleaseInfo> GetRangeByVersion(string _sMinVer, string _sMaxVer, eTarget Target)
        {
            List<MatlabReleaseInfo> list = new List<MatlabReleaseInfo>(30);

            // Resolve versions
            Version vMin = null, vMax = null;
            if (!string.IsNullOrEmpty(_sMinVer) && !Version.TryParse(_sMinVer, out vMin)) { ShowError("Unable to parse min_ver='{0}' as {0} is not listed in Released_Software.xml. Defaulting to no lower version limit. ", _sMinVer); vMin = null; }
            if (!string.IsNullOrEmpty(_sMaxVer) && !Version.TryParse(_sMaxVer, out vMax)) { ShowError("Unable to parse max_ver='{0}' as {0} is not listed in Released_Software.xml, Defaulting to no upper version limit. ", _sMaxVer); vMax = null; }


            foreach (MatlabReleaseInfo item in ReleasedVersions)
            {
                if (item != null)
                {
                    if(vMax != null && (item.VersionValue.CompareTo(vMax) > 0)) { break; }       // done - no more below
                    else if ((vMin == null || item.VersionValue.CompareTo(vMin) >= 0) && item.TargetSize == Target) { list.Add(item); } // ? in range
                }
            }
            return list;
        }
    }
}
