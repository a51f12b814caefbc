/*
 * Holds the per-file detection state used by the clang and ifx records, plus the counter their
 * caches raise through IncrementCount.
 */
using System;

namespace UtilityCommon
{
    public class CompilerInfo : BaseInfo
    {
        public string FileName { get; protected set; }
        public bool? bExists { get; protected set; }
        public long? FileSize { get; protected set; }
        public Version FileVersion { get; protected set; }
        public string OID { get; protected set; }
        public string DisplayName { get; protected set; }
        public bool IsValid { get; protected set; } = false;
        public int nOccurances { get; protected set; } = 0;

        public void IncrementCount()
        {
            nOccurances++;
        }




        /// <summary>
        /// Returns every detection field to its unset state, with null for the nullable existence
        /// and size fields.
        /// </summary>
        protected void Clear()
        {
            bExists = null;
            FileSize = null;
            FileVersion = null;
            OID = "";
            DisplayName = "";
            IsValid = false;
            nOccurances = 0;
        }
        /// <summary>
        /// Only forwards to DetectConflicts, which does nothing at this level.
        /// </summary>
        public override void GetConflicts()
        {
            DetectConflicts();
        }

        protected override void DetectConflicts()
        {
        }
    }
}
