/*
 * Declares the enumerations that name a Visual Studio edition, a legacy gfortran build and a
 * target platform.
 */
using Microsoft.Win32;

namespace UtilityCommon
{
    public enum eVSVersion
    {
        /// <summary>
        /// Unknown is 0 and each later member takes the next integer in the order listed, so
        /// ordering comparisons follow this list rather than edition rank.
        /// </summary>
        Unknown,
        VS2002,
        VS2003,
        VS2005PPE,
        VS2005,
        VS2008PPE,
        VS2008,
        VS2010Express,
        VS2010PPE,
        VS2010,
        VS2012Express,
        VS2012PPE,
        VS2012,
        VS2013Express,
        VS2013PPE,
        VS2013,
        VS2015PPE,
        VS2015Express,
        VS2015Community,
        VS2015,
        VS2017PPE,
        VS2017Express,
        VS2017Community,
        VS2017,
        VS2019Express,
        VS2019Community,
        VS2019,
        VS2022Community,
        VS2022,
        VS2026Insiders,
        VS2026,
        VS2026Community
    }

#region old eGFortran
    public enum eGFortranVersion
    {
        None,
        eGFortran421_x86,
        eGFortran462_x86,
        eGFortran81_x86,
        eGFortran81_x64,
        eGFortran132_x86,
        eGFortran132_x64
    }
#endregion old eGFortran

    public enum eTarget
    {
        /// <summary>
        /// x86 is 0, so it is the default target of any unset eTarget.
        /// </summary>
        x86,
        x64,
        Any
    }

}
