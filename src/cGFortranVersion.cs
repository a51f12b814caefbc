/*
 * Turns a text value into an eGFortranVersion member by matching it, ignoring case, against the
 * member names, and falls back to a default the caller supplies when nothing matches.
 */
using System;

namespace UtilityCommon
{
    /// <summary>
    /// This class adds extensions to the eGFortranVersion enumeration
    /// </summary>
    public static class cGFortranVersion
    {
        public static eGFortranVersion Parse(String Value, eGFortranVersion DefaultVersion)
        {
            if (!String.IsNullOrEmpty(Value))
            {
                // With ignoreCase true, "EGFORTRAN421_X86" also returns eGFortran421_x86, but only
                // a whole-name match counts, so "eGFortran421" alone falls through.
                if (String.Compare(Value, "eGFortran421_x86", true) == 0) return eGFortranVersion.eGFortran421_x86;
                if (String.Compare(Value, "eGFortran462_x86", true) == 0) return eGFortranVersion.eGFortran462_x86;
                if (String.Compare(Value, "eGFortran81_x86", true) == 0) return eGFortranVersion.eGFortran81_x86;
                if (String.Compare(Value, "eGFortran81_x64", true) == 0) return eGFortranVersion.eGFortran81_x64;
                if (String.Compare(Value, "eGFortran132_x86", true) == 0) return eGFortranVersion.eGFortran132_x86;
                if (String.Compare(Value, "eGFortran132_x64", true) == 0) return eGFortranVersion.eGFortran132_x64;
            }
            // Reached for null, empty or unmatched input, e.g. Parse("",
            // eGFortranVersion.eGFortran81_x64) returns eGFortran81_x64.
            return DefaultVersion;
        }
    }
}
