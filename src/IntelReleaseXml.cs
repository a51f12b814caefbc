/*
 * Holds the element and attribute names for the Intel compiler entries. The MATLAB and Visual
 * Studio names are reused, so the lists nested in an Intel entry are spelled like the top-level
 * ones.
 */
namespace UtilityCommon
{
    /// <summary>
    /// Element and attribute names of the Intel entries in Released_Software.xml.
    /// </summary>
    public static class IntelReleaseXml
    {
        /// <summary>
        /// Given to BaseReleaseInfo.GetSearchQuery, this selects every fcompiler entry whose type
        /// attribute contains "intel" in any case.
        /// </summary>
        public static readonly string INTEL_SEARCH_KEY = "intel";
        public static readonly string INTEL_CLASSIC_TYPE_NAME = DetectedCompilerContants.COMPILER_TYPE_INTEL_CLASSIC;
        public static readonly string INTEL_IFX_TYPE_NAME = DetectedCompilerContants.COMPILER_TYPE_INTEL_IFX;
        public static readonly string INTEL_MINVER_ATTRIBUTE = "min_ver";
        public static readonly string INTEL_MAXVER_ATTRIBUTE = "max_ver";

        public static readonly string MATLAB_ITEM_NODE = MatlabReleaseXml.MATLAB_ITEM_NODE;
        public static readonly string MATLAB_MINVER_ATTRIBUTE = "min_ver";
        public static readonly string MATLAB_MAXVER_ATTRIBUTE = "max_ver";
        public static readonly string MATLAB_TARGET_ATTRIBUTE = "target";

        public static readonly string CCOMPILER_LIST_NODE = VisualStudioReleaseXml.CCOMPILER_LIST_NODE;
        public static readonly string CCOMPILER_ITEM_NODE = VisualStudioReleaseXml.CCOMPILER_ITEM_NODE;
        public static readonly string CCOMPILER_TYPE_ATTRIBUTE = VisualStudioReleaseXml.TYPE_ATTRIBUTE;
        public static readonly string CCOMPILER_OID_ATTRIBUTE = VisualStudioReleaseXml.OID_ATTRIBUTE;
        public static readonly string CCOMPILER_NAME_ATTRIBUTE = VisualStudioReleaseXml.NAME_ATTRIBUTE;
        public static readonly string CCOMPILER_MINVER_ATTRIBUTE = VisualStudioReleaseXml.MINVER_ATTRIBUTE;
        public static readonly string CCOMPILER_MAXVER_ATTRIBUTE = VisualStudioReleaseXml.MAXVER_ATTRIBUTE;
        /// <summary>
        /// These two attributes belong only to C compiler entries nested in an Intel entry; the
        /// other C compiler names come from VisualStudioReleaseXml.
        /// </summary>
        public static readonly string CCOMPILER_EMTDC_ATTRIBUTE = "emtdc";
        public static readonly string CCOMPILER_BATCH_FILE_ARGS = "batch_args";
    }
}
