/*
 * Holds the table of Intel Fortran releases that the program looks up at run time, and reads and
 * writes that table as XML. Initialize loads a file through ReadFile into ReleasedVersions. The
 * lookup methods then scan that list in order and return the first match or null. Lookups go
 * either by compiler version and target through Find, or by family OID through FindByFamilyOID,
 * and the Visual Studio helpers then search the matched entry's VStudioVersions. WriteToFile
 * builds a fresh document from the default XML template, while WriteToDoc appends the same item
 * layout to a document the caller owns; both report failure through a message box and return
 * false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace UtilityCommon
{
    /// <summary>
    /// Every member shown is static, so ReleasedVersions is one list shared by all callers of the
    /// class.
    /// </summary>
    public class IntelReleases : BaseMessaging
    {
        public static readonly string TYPE_CLASSIC;
        public static readonly string TYPE_IFX;
        public static readonly string TYPE_VS;
        public static readonly Version INTEL_MIN_VERSION;

        const string IF12 = "if12";
        const string IF15_VS2010_x64 = "if15_vs2010";
        const string IF15_VS2010_x86 = "if15_vs2010_x86";
        const string IF15_VS2015_x64 = "if15_vs2015";
        const string IF15_VS2015_x86 = "if15_vs2015_x86";
        const string IF18_x64 = "if18";
        const string IF18_x86 = "if18_x86";

        /// <summary>
        /// Replaced as a whole by Initialize; if ReadFile throws there, the assignment never
        /// happens and the previous list stays. Find and FindByFamilyOID treat a null list as
        /// having no entries.
        /// </summary>
        public static List<IntelReleaseInfo> ReleasedVersions { get; private set; }

        public static readonly List<IntelReleaseInfo> KnownVersions;

        /// <summary>
        /// Loads in strict mode, so a missing file, an unreadable document or a file with no valid
        /// entries reaches the caller as an exception instead of an empty list.
        /// </summary>
        public static void Initialize(string AbsFileName)
        {
            ReleasedVersions = ReadFile(AbsFileName, bThrowError: true);
        }

        public static List<IntelReleaseInfo> ReadFile(string FileName)
        {
            // Quiet variant: every failure is swallowed, and since this class shows no message on
            // that path the caller sees only an empty list.
            bool bThrowError = false;
            return ReadFile(FileName, bThrowError);
        }

        /// <summary>
        /// Selects the Intel item nodes under the document element with the query built from
        /// INTEL_SEARCH_KEY. Each node that IntelReleaseInfo.CreateFrom turns into a non-null entry
        /// is kept, in document order, which is the order Find later scans.
        /// </summary>
        public static List<IntelReleaseInfo> ReadFile(string FileName, bool bThrowError)
        {
            List<IntelReleaseInfo> list = new List<IntelReleaseInfo>();
            try
            {
                // The guards throw inside the try so they take the same path as load errors:
                // wrapped and rethrown when bThrowError is set, dropped otherwise.
                if (string.IsNullOrEmpty(FileName))
                {
                    throw new Exception(string.Format("File not specified. "));
                }
                if (!File.Exists(FileName))
                {
                    throw new Exception(string.Format("File not found. {0}. ", FileName));
                }
                //Load File
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);
                XmlNodeList nodes = doc.DocumentElement.SelectNodes(BaseReleaseInfo.GetSearchQuery(IntelReleaseXml.INTEL_SEARCH_KEY));
                if (nodes != null && nodes.Count > 0)
                {
                    foreach (XmlNode node in nodes)
                    {
                        IntelReleaseInfo info = IntelReleaseInfo.CreateFrom(node);
                        if (info != null)
                        {
                            list.Add(info);
                        }
                    }
                }
                // A file that loads but yields no usable entry counts as a failure; for example
                // three item nodes that all give null from CreateFrom end up here.
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No listed FORTRAN compiler versions found. ");
                }
            }
            catch (Exception ex)
            {
                // With bThrowError false the exception is dropped and the list built so far is
                // returned; for a missing file, a load error or zero entries that list is empty.
                if (bThrowError)
                {
                    throw new Exception(string.Format("Unable to load released Intel FORTRAN versions information from file. {0}", ex.Message));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns true only when at least one entry was written and the file saved. Each non-null
        /// entry becomes one item node carrying type, OID, either a range or a min/max pair,
        /// target, one MATLAB child and one child per Visual Studio entry.
        /// </summary>
        public static bool WriteToFile(string FileName, List<IntelReleaseInfo> list)
        {
            int nAdded = 0;
            try
            {
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Intel release information to save. ");
                }
                if (string.IsNullOrEmpty(FileName))
                {
                    throw new Exception("Filename not specified. ");
                }

                //Load default file
                XmlDocument doc = new XmlDocument();
                // Starts from the default template, not from the existing file, so the saved file
                // holds exactly the entries in list and nothing already on disk is merged in.
                doc.LoadXml(BaseReleaseInfo.DEFAULT_XML);
                XmlNode root = doc.DocumentElement.SelectSingleNode(BaseReleaseInfo.FCOMPILERS_LIST_NODE);
                // If the template has no compilers list node, no exception is raised: nAdded stays
                // zero and the method returns false without a message.
                if (root != null)
                {
                    XmlNodeList list_nodes = root.SelectNodes(BaseReleaseInfo.GetSearchQuery(IntelReleaseXml.INTEL_SEARCH_KEY));

                    foreach (IntelReleaseInfo info in list)
                    {
                        if (info != null)
                        {
                            XmlNode item = XmlHelper.CreateSubNode(root, BaseReleaseInfo.FCOMPILERS_ITEM_NODE);
                            if (item != null)
                            {
                                XmlHelper.UpdateAttribute(item, BaseReleaseInfo.TYPE_ATTRIBUTE, info.type);
                                XmlHelper.UpdateAttribute(item, BaseReleaseInfo.OID_ATTRIBUTE, info.OID);
                                //Range
                                if (!string.IsNullOrEmpty(info.VerRange))
                                {
                                    XmlHelper.UpdateAttribute(item, BaseReleaseInfo.RANGE_ATTRIBUTE, info.VerRange);
                                }
                                else
                                {
                                    XmlHelper.UpdateAttribute(item, IntelReleaseXml.INTEL_MINVER_ATTRIBUTE, info.MinVer.ToString());
                                    XmlHelper.UpdateAttribute(item, IntelReleaseXml.INTEL_MAXVER_ATTRIBUTE, info.MaxVer.ToString());
                                }
                                XmlHelper.UpdateAttribute(item, BaseReleaseInfo.TARGET_ATTRIBUTE, info.Target.ToEnumName());

                                //Matlab
                                XmlNode matlab_item = XmlHelper.CreateSubNode(item, IntelReleaseXml.MATLAB_ITEM_NODE);
                                if (matlab_item != null)
                                {
                                    XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_MINVER_ATTRIBUTE, info.MatlabMinVersionName);
                                    XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_MAXVER_ATTRIBUTE, info.MatlabMaxVersionName);
                                    XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_TARGET_ATTRIBUTE, info.MatlabTarget.ToEnumName());
                                }
                                //Visual Studio
                                XmlNode comp_list_node = XmlHelper.CreateSubNode(item, IntelReleaseXml.CCOMPILER_LIST_NODE);
                                if (comp_list_node != null)
                                {
                                    // One child per VStudioVersions entry, in list order; the name
                                    // attribute holds the DisplayName of its VSVersion.
                                    foreach (VisualStudioReleaseInfo VSInfo in info.VStudioVersions)
                                    {
                                        XmlNode comp_item = XmlHelper.CreateSubNode(comp_list_node, IntelReleaseXml.CCOMPILER_ITEM_NODE);
                                        if (comp_item != null)
                                        {
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_TYPE_ATTRIBUTE, VSInfo.type);
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_OID_ATTRIBUTE, VSInfo.OID);
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_NAME_ATTRIBUTE, VSInfo.VSVersion.DisplayName());
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_MINVER_ATTRIBUTE, VSInfo.MinVer);
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_MAXVER_ATTRIBUTE, VSInfo.MaxVer);
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_EMTDC_ATTRIBUTE, VSInfo.EmtdcFolder);
                                            XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_BATCH_FILE_ARGS, VSInfo.BatchFileArgs);
                                        }
                                    }
                                }
                                // Counted once per item node, however many child nodes were
                                // created under it.
                                nAdded++;
                            }
                        }
                    }

                    // An all-null input list produces no save and leaves the existing file as it is.
                    if (nAdded > 0)
                    {
                        //Delete Existing File, once the new document is built
                        try
                        {
                            // A delete failure is rethrown with the file name so the outer catch
                            // reports it; Save then creates the file anew.
                            if (File.Exists(FileName))
                            {
                                System.IO.File.Delete(FileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Unable to delete existing Intel releases file: {0}. {1}", FileName, ex.Message));
                        }
                        doc.Save(FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reset so that any failure, even one after items were built, returns false.
                nAdded = 0;
                MessageBox.Show(string.Format("Unable to save Intel release information to file\nFile: {0}\nError: {1}", FileName, ex.Message));
            }

            return (nAdded > 0);
        }

        /// <summary>
        /// Writes the same item layout as WriteToFile, but into the caller's document, which must
        /// already contain the compilers list node under its document element. Items are appended
        /// after any already there and nothing is removed, so calling it twice with the same list
        /// writes every entry twice. Nothing is saved to disk.
        /// </summary>
        public static bool WriteToDoc(XmlDocument doc, List<IntelReleaseInfo> list)
        {
            int nAdded = 0;
            try
            {
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Intel release information to save. ");
                }
                if (doc == null)
                {
                    throw new Exception("XmlDocument not provided. ");
                }

                // A document with no DocumentElement throws here; the exception lands in the catch
                // below and is reported like any other failure.
                XmlNode root = doc.DocumentElement.SelectSingleNode(BaseReleaseInfo.FCOMPILERS_LIST_NODE);
                if (root == null)
                {
                    throw new Exception(string.Format("{0} node not found. ", BaseReleaseInfo.FCOMPILERS_LIST_NODE));
                }

                foreach (IntelReleaseInfo info in list)
                {
                    if (info != null)
                    {
                        XmlNode item = XmlHelper.CreateSubNode(root, BaseReleaseInfo.FCOMPILERS_ITEM_NODE);
                        if (item != null)
                        {
                            XmlHelper.UpdateAttribute(item, BaseReleaseInfo.TYPE_ATTRIBUTE, info.type);
                            XmlHelper.UpdateAttribute(item, BaseReleaseInfo.OID_ATTRIBUTE, info.OID);
                            //Range
                            if (!string.IsNullOrEmpty(info.VerRange))
                            {
                                XmlHelper.UpdateAttribute(item, BaseReleaseInfo.RANGE_ATTRIBUTE, info.VerRange);
                            }
                            else
                            {
                                XmlHelper.UpdateAttribute(item, IntelReleaseXml.INTEL_MINVER_ATTRIBUTE, info.MinVer.ToString());
                                XmlHelper.UpdateAttribute(item, IntelReleaseXml.INTEL_MAXVER_ATTRIBUTE, info.MaxVer.ToString());
                            }
                            XmlHelper.UpdateAttribute(item, BaseReleaseInfo.TARGET_ATTRIBUTE, info.Target.ToEnumName());

                            //Matlab
                            XmlNode matlab_item = XmlHelper.CreateSubNode(item, IntelReleaseXml.MATLAB_ITEM_NODE);
                            if (matlab_item != null)
                            {
                                XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_MINVER_ATTRIBUTE, info.MatlabMinVersionName);
                                XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_MAXVER_ATTRIBUTE, info.MatlabMaxVersionName);
                                XmlHelper.UpdateAttribute(matlab_item, IntelReleaseXml.MATLAB_TARGET_ATTRIBUTE, info.MatlabTarget.ToEnumName());
                            }
                            //Visual Studio
                            XmlNode comp_list_node = XmlHelper.CreateSubNode(item, IntelReleaseXml.CCOMPILER_LIST_NODE);
                            if (comp_list_node != null)
                            {
                                foreach (VisualStudioReleaseInfo VSInfo in info.VStudioVersions)
                                {
                                    XmlNode comp_item = XmlHelper.CreateSubNode(comp_list_node, IntelReleaseXml.CCOMPILER_ITEM_NODE);
                                    if (comp_item != null)
                                    {
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_TYPE_ATTRIBUTE, VSInfo.type);
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_OID_ATTRIBUTE, VSInfo.OID);
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_NAME_ATTRIBUTE, VSInfo.VSVersion.DisplayName());
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_MINVER_ATTRIBUTE, VSInfo.MinVer);
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_MAXVER_ATTRIBUTE, VSInfo.MaxVer);
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_EMTDC_ATTRIBUTE, VSInfo.EmtdcFolder);
                                        XmlHelper.UpdateAttribute(comp_item, IntelReleaseXml.CCOMPILER_BATCH_FILE_ARGS, VSInfo.BatchFileArgs);
                                    }
                                }
                            }
                            nAdded++;
                        }
                    }
                }
                // Checked after the loop, so null entries are skipped and only a list with no
                // written entry fails.
                if (nAdded == 0)
                {
                    throw new Exception("No Intel release items saved. ");
                }
            }
            catch (Exception ex)
            {
                // Any failure returns false, even though nodes already appended before it stay in
                // doc.
                nAdded = 0;
                MessageBox.Show(string.Format("Unable to save Intel release information to XmlDocument.\n\nError: {0}", ex.Message));
            }

            return (nAdded > 0);
        }

        /// <summary>
        /// Linear scan in list order: the first entry whose AppliesTo accepts the version and whose
        /// Target equals the one asked for wins, so overlapping entries resolve to the earlier one.
        /// A null version gives null.
        /// </summary>
        public static IntelReleaseInfo Find(Version version, eTarget Target)
        {
            if (version != null && ReleasedVersions != null)
            {
                foreach (IntelReleaseInfo ver in ReleasedVersions)
                {
                    if (ver.AppliesTo(version) && ver.Target == Target)
                    {
                        return ver;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares OIDs ignoring case, so "abc" and "ABC" find the same entry; the first match in
        /// list order is returned, and a null or empty OID gives null.
        /// </summary>
        public static IntelReleaseInfo FindByFamilyOID(string FamilyOID)
        {
            if (!string.IsNullOrEmpty(FamilyOID) && ReleasedVersions != null)
            {
                foreach (IntelReleaseInfo ver in ReleasedVersions)
                {
                    if (string.Compare(ver.OID, FamilyOID, true) == 0)
                    {
                        return ver;
                    }
                }
            }
            return null;
        }

        public static string GetIntelFamilyOID(Version version, eTarget target)
        {
            // Null when no release covers the version for that target.
            IntelReleaseInfo info = Find(version, target);
            if (info != null)
            {
                return info.OID;
            }
            return null;
        }

        /// <summary>
        /// Two steps: Find picks the Intel entry, then the first VStudioVersions entry with an
        /// equal VSVersion supplies the folder. Null if either step finds nothing.
        /// </summary>
        public static string GetEmtdcFolder(Version version, eTarget target, eVSVersion vsversion)
        {
            IntelReleaseInfo intel_info = Find(version, target);
            if (intel_info != null)
            {
                foreach (VisualStudioReleaseInfo vs_info in intel_info.VStudioVersions)
                {
                    if (vs_info.VSVersion == vsversion)
                    {
                        return vs_info.EmtdcFolder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same shape as the version-based overload, but both steps compare OIDs ignoring case.
        /// </summary>
        public static string GetEmtdcFolder(string Intel_FamilyOID, string VS_FamilyOID)
        {
            IntelReleaseInfo intel_info = FindByFamilyOID(Intel_FamilyOID);
            if (intel_info != null)
            {
                foreach (VisualStudioReleaseInfo vs_info in intel_info.VStudioVersions)
                {
                    if (string.Compare(vs_info.OID, VS_FamilyOID, true) == 0)
                    {
                        return vs_info.EmtdcFolder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the OID lookup of GetEmtdcFolder but returns the matched Visual Studio entry's
        /// BatchFileArgs instead of its folder.
        /// </summary>
        public static string GetBatchFileArgs(string Intel_FamilyOID, string VS_FamilyOID)
        {
            IntelReleaseInfo intel_info = FindByFamilyOID(Intel_FamilyOID);
            if (intel_info != null)
            {
                foreach (VisualStudioReleaseInfo vs_info in intel_info.VStudioVersions)
                {
                    if (string.Compare(vs_info.OID, VS_FamilyOID, true) == 0)
                    {
                        return vs_info.BatchFileArgs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list of the non-null entries that pass the filters and leaves the input
        /// list unchanged. With both flags false it only drops nulls; bMustHaveVS skips entries
        /// with an empty VStudioVersions, and bMustHaveMatlab does the same for MatlabVersions.
        /// Null or empty input gives an empty list.
        /// </summary>
        private static List<IntelReleaseInfo> Prune(List<IntelReleaseInfo> list, bool bMustHaveVS, bool bMustHaveMatlab)
        {
            List<IntelReleaseInfo> final_list = new List<IntelReleaseInfo>(30);
            if (list != null && list.Count > 0)
            {
                foreach (IntelReleaseInfo iInfo in list)
                {
                    if (iInfo != null)
                    {
                        if (bMustHaveVS && iInfo.VStudioVersions.Count == 0)
                        {
                            continue;
                        }
                        if (bMustHaveMatlab && iInfo.MatlabVersions.Count == 0)
                        {
                            continue;
                        }
                        final_list.Add(iInfo);
                    }
                }
            }
            return final_list;
        }
    }
}
