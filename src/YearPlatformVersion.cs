using System;
using System.Linq;

namespace UtilityCommon
{
    /// <summary>
    /// Holds the year, platform and version parsed from a compiler's version text.
    /// </summary>
    public class YearPlatformVersion
    {
        // platform: x86, x64
        // sample compiler output:
        //   Microsoft (R) C/C++ Optimizing Compiler Version 19.00.24215.1 for x86
        //   Microsoft (R) C/C++ Optimizing Compiler Version 19.29.30137 for x86
        //   Microsoft (R) C/C++ Optimizing Compiler Version 19.30.30705 for x64

        // Set year
        public int iYear
        {
            get;
            private set;
        }
        public string sYear 
        { 
            get=> iYear.ToString();
        }

        // platform as enum value, x86 when it cannot be parsed
        public eTarget Platform
        {
            get;
            private set;
        }

        // set platform(x86, x64)

        public string sPlatform
        {
            get;
            private set;
        }

        // Set Semantic Version values into vVersion
        public Version vVersion
        {
            get;
            private set;
        }


        /// <summary>
        /// Leaves sPlatform and vVersion null and iYear 0, so both comparison methods return false
        /// for this instance.
        /// </summary>
        public YearPlatformVersion()
        {
            this.iYear = 0;
            this.vVersion = null;
        }

        public YearPlatformVersion(int year, string platform, Version version)
        {
            this.iYear = year;
            this.sPlatform = platform;
            // When the text is not a eTarget name, Platform falls back to x86, so Platform can
            // disagree with sPlatform.
            this.Platform = Extensions.ToEnum(sPlatform, eTarget.x86);
            this.vVersion = version;
        }

        /// <summary>
        /// Parses year, platform and version out of the given text; returns null if not found.
        /// </summary>
        public static YearPlatformVersion Create(string Value)
        {
            if (!String.IsNullOrEmpty(Value))
            {
                // Trailing whitespace is removed so the last split token is the version text
                // itself.
                Value = Value.TrimEnd();

                // space will be used to split values.

                string[] arrText = Value.Split( new [] {' '}, StringSplitOptions.RemoveEmptyEntries);
                // At least two tokens are required, since one token cannot hold both a year and a
                // trailing version.
                int iLength = Strings.Length(arrText);

				if(iLength >= 2)
                {
                    // * * *
                    // Test an array for a Year represented as integer
                    // Only years of 2000 or greater are allowed.
                    int iYear = 0;
                    // The first token starting with "20" that parses to 2000 or more wins; a later
                    // token is never looked at, and a failed parse leaves iYear at 0 before the
                    // next token.
                    foreach (string sText in arrText)
                    {
                        if (sText != null && sText.StartsWith("20"))
                        {
                            iYear = 0;
                            if (int.TryParse(sText, out iYear))
                            {
                                if (iYear >= 2000)
                                    // Found year so mark it in structure to return.
                                    break;
                            }
                        }
                    }

                    // * * *
                    // plat form
                    if (iYear >= 2000)
                    {
                        // look at the array to see it contains the x86 or x64 platform.
                        string sPlatform = Segments.Contains(arrText, "(x86)") ? "(x86)" : "(x64)";

                        // the version is the last entry of the text
                        Version v = null;

                        // Version.TryParse needs two to four numeric parts, so a trailing token
                        // such as "x86" or "x64" makes parsing fail and null is returned.
                        if (Version.TryParse(arrText[iLength - 1], out v))
                        {
                            return new YearPlatformVersion(iYear, sPlatform, v);
                        }

                    }
                }

            }
            return null;
        }


        // true if it is the same platform, ignoring case
        public bool IsSamePlatform(string platform) => String.Compare(this.sPlatform, platform, true) == 0;

        // true if the year matches and the version is the same or newer
        public bool IsSameYearAndSameOrBetterVersion(int SpecifiedYear, Version vMinimumVersion)
        {
            // A null on either side gives false rather than throwing.
            if (
                   (this.iYear == SpecifiedYear)
                && (this.vVersion != null && vMinimumVersion != null && this.vVersion.CompareTo(vMinimumVersion) >= 0)
               )
            {
                return true;
            }
            return false;
        }

        public bool IsSameOrBetterVersion(int iSpecifiedYear, Version vMinimumVersion)
        {
            // * * *
            // Check for the year you want.

            if (this.iYear >= 2015)
            {
                // a later year is always better
                if (this.iYear > iSpecifiedYear)
                {
                    return true;
                }
                // An equal year still needs both versions non-null and vVersion at least
                // vMinimumVersion; an earlier year, or any year below 2015, always gives false.
                if (
                       (this.iYear == iSpecifiedYear)
                    && (this.vVersion != null && vMinimumVersion != null && this.vVersion.CompareTo(vMinimumVersion) >= 0)
                   )
                {
                    return true;
                }
            }
            return false;
        }

    }
}
