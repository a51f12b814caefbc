using System;

namespace UtilityCommon
{
    /// <summary>
    /// This class adds extensions to the eTarget enumeration
    /// </summary>
    public static class cTarget
    {
        /// <summary>
        /// Converts TO a string
        /// </summary>
        /// <param name="Value">eTarget Value</param>
        /// <returns>String representation</returns>
        public static string ToString(eTarget Value)
        {
            if (Value == eTarget.x64) return "x64";
            if (Value == eTarget.x86) return "x86";
            if (Value == eTarget.Any) return "Any";
            // Any value other than x64, x86 or Any, including an undefined cast integer, maps to
            // "Unknown".
            return "Unknown";
        }
    }
}
