/*
 * Maps the program's enum values to display text, compact names, registry paths, environment
 * variable names and capability flags, and parses text back into those enums. Almost every member
 * is a static extension method wrapping a fixed lookup, so its result depends only on its
 * argument. The exceptions are COMNTOOLS_FolderPath and CanRepairCOMNTOOLSMissingValue, which also
 * read the local Program Files (x86) folder and the disk. Several eVSVersion methods build on each
 * other: KeyName joins Year with EditionIndex, EditionIndex tests the four edition predicates, and
 * the COMNTOOLS helpers rely on the IsVS20xxFamily checks. The DN_ and EN_ constants are shared by
 * the formatting methods and by the two parsers, ToEnum and EnumNameToEnum, so the text produced
 * and the text accepted stay in step. The registry path and version fields at the end are static
 * readonly and are set once, when the type initialises.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace UtilityCommon
{
	/// <summary>
	/// Static and non-generic, as C# requires for extension methods. It holds no mutable state,
	/// because every field is either const or static readonly.
	/// </summary>
	public static class Extensions
	{
		// Enum names
		private const string DN_VS2002 = "Visual Studio 2002";
		private const string DN_VS2003 = "Visual Studio 2003";
		private const string DN_VS2005 = "Visual Studio 2005";
		private const string DN_VS2005PPE = "Visual Studio 2005 Premier Partner Edition";
		private const string DN_VS2008 = "Visual Studio 2008";
		private const string DN_VS2008PPE = "Visual Studio 2008 Premier Partner Edition";
		private const string DN_VS2010 = "Visual Studio 2010";
		private const string DN_VS2010PPE = "Visual Studio 2010 Premier Partner Edition";
		private const string DN_VS2010Exp = "Visual Studio 2010 Express";
		private const string DN_VS2012 = "Visual Studio 2012";
		/// <summary>
		/// From 2012 onward the PPE values display as Shell rather than Premier Partner Edition.
		/// ToEnum matches only these exact texts (ignoring case), so editing a constant changes
		/// which stored strings still parse.
		/// </summary>
		private const string DN_VS2012PPE = "Visual Studio 2012 Shell";
		private const string DN_VS2012Exp = "Visual Studio 2012 Express";
		/// <summary>
		/// DisplayName never returns DN_VS2012DEx or DN_VS2013DEx, nor the Pro and Ent constants
		/// below. ToEnum accepts them as aliases and folds them into the Express value or the base
		/// value of their year.
		/// </summary>
		private const string DN_VS2012DEx = "Visual Studio 2012 Desktop Express";
		private const string DN_VS2013 = "Visual Studio 2013";
		private const string DN_VS2013PPE = "Visual Studio 2013 Shell";
		private const string DN_VS2013Exp = "Visual Studio 2013 Express";
		private const string DN_VS2013DEx = "Visual Studio 2013 Desktop Express";
		private const string DN_VS2015 = "Visual Studio 2015";
		private const string DN_VS2015Pro = "Visual Studio 2015 Professional";
		private const string DN_VS2015PPE = "Visual Studio 2015 Shell";
		private const string DN_VS2015Com = "Visual Studio 2015 Community";
		private const string DN_VS2015Exp = "Visual Studio 2015 Express";
		private const string DN_VS2017 = "Visual Studio 2017";
		private const string DN_VS2017Pro = "Visual Studio 2017 Professional";
		private const string DN_VS2017Ent = "Visual Studio 2017 Enterprise";
		private const string DN_VS2017PPE = "Visual Studio 2017 Shell";
		private const string DN_VS2017Com = "Visual Studio 2017 Community";
		private const string DN_VS2017Exp = "Visual Studio 2017 Desktop Express";
		private const string DN_VS2019 = "Visual Studio 2019";
		private const string DN_VS2019Pro = "Visual Studio 2019 Professional";
		private const string DN_VS2019Ent = "Visual Studio 2019 Enterprise";
		private const string DN_VS2019Com = "Visual Studio 2019 Community";
		private const string DN_VS2019Exp = "Visual Studio 2019 Express";
		private const string DN_VS2022 = "Visual Studio 2022";
		private const string DN_VS2022Pro = "Visual Studio 2022 Professional";
		private const string DN_VS2022Ent = "Visual Studio 2022 Enterprise";
		private const string DN_VS2022Com = "Visual Studio 2022 Community";
		private const string DN_VS2026Ins = "Visual Studio 2026 Insiders";
		private const string DN_VS2026 = "Visual Studio 2026";
		private const string DN_VS2026Pro = "Visual Studio 2026 Professional";
		private const string DN_VS2026Ent = "Visual Studio 2026 Enterprise";
		private const string DN_VS2026Com = "Visual Studio 2026 Community";
		/// <summary>
		/// DisplayName and ToEnumName return this for values they do not map. ToEnum has no case
		/// for it, so this text parses to the caller's default.
		/// </summary>
		private const string DN_UNKNOWN = "Unknown";

		/// <summary>
		/// Compact names matched by EnumNameToEnum. ToOIDPrefix returns most of them, but for five
		/// values it returns its own literals instead.
		/// </summary>
		private const string EN_VS2002 = "VS2002";
		private const string EN_VS2003 = "VS2003";
		private const string EN_VS2005 = "VS2005";
		private const string EN_VS2005PPE = "VS2005PPE";
		private const string EN_VS2008 = "VS2008";
		private const string EN_VS2008PPE = "VS2008PPE";
		private const string EN_VS2010 = "VS2010";
		private const string EN_VS2010PPE = "VS2010PPE";
		private const string EN_VS2010Exp = "VS2010Exp";
		private const string EN_VS2012 = "VS2012";
		/// <summary>
		/// PPE values from 2012 onward use a Shell suffix here. For example,
		/// EnumNameToEnum("VS2013Shell", d) gives VS2013PPE.
		/// </summary>
		private const string EN_VS2012PPE = "VS2012Shell";
		private const string EN_VS2012Exp = "VS2012Exp";
		private const string EN_VS2013 = "VS2013";
		private const string EN_VS2013PPE = "VS2013Shell";
		private const string EN_VS2013Exp = "VS2013Exp";
		private const string EN_VS2015 = "VS2015";
		private const string EN_VS2015PPE = "VS2015Shell";
		private const string EN_VS2015Com = "VS2015Com";
		private const string EN_VS2015Exp = "VS2015Exp";
		private const string EN_VS2017 = "VS2017";
		private const string EN_VS2017PPE = "VS2017Shell";
		private const string EN_VS2017Com = "VS2017Com";
		/// <summary>
		/// VS2017Express is spelled with a DE suffix here, unlike the Exp suffix used by the other
		/// Express values.
		/// </summary>
		private const string EN_VS2017Exp = "VS2017DE";
		private const string EN_VS2019 = "VS2019";
		private const string EN_VS2019Com = "VS2019Com";
		private const string EN_VS2019Exp = "VS2019Exp";
		private const string EN_VS2022 = "VS2022";
		private const string EN_VS2022Com = "VS2022Com";
		private const string EN_VS2026Ins = "VS2026Ins";
		private const string EN_VS2026 = "VS2026";
		private const string EN_VS2026Com = "VS2026Com";
		private const string EN_UNKNOWN = "Unknown";

		/// <summary>
		/// Counts the components a Version was built with: 2 for major.minor, 3 with a build, 4
		/// with a revision, and 0 for null. It relies on Version setting an unspecified Build or
		/// Revision to -1. So new Version("8.0.50728") gives 3 and new Version("11.0.50727.26")
		/// gives 4.
		/// </summary>
		public static int nParts(this System.Version version)
		{
			// Zero survives only for a null version. A non-null Version always has a major and a
			// minor part, hence the jump straight to 2.
			int nReturn = 0;

			if (version != null)
			{
				nReturn = 2;

				// Revision is tested only once Build is set, because a Version cannot carry a
				// revision without a build.
				if (version.Build >= 0)
				{
					nReturn = 3;
					if (version.Revision >= 0)
					{
						nReturn = 4;
					}
				}
			}
			return (nReturn);
		}

		/// <summary>
		/// Returns the member name as text. The default branch maps any unlisted value to "None",
		/// so the DN_UNKNOWN starting value is never returned.
		/// </summary>
		public static string ToEnumName(this eGFortranVersion Value)
		{
			string strReturn = DN_UNKNOWN;

			switch (Value)
			{
				case eGFortranVersion.None:
					{
						strReturn = "None";
					}
					break;

				case eGFortranVersion.eGFortran421_x86:
					{
						strReturn = "eGFortran421_x86";
					}
					break;

				case eGFortranVersion.eGFortran462_x86:
					{
						strReturn = "eGFortran462_x86";
					}
					break;

				case eGFortranVersion.eGFortran81_x86:
					{
						strReturn = "eGFortran81_x86";
					}
					break;

				case eGFortranVersion.eGFortran81_x64:
					{
						strReturn = "eGFortran81_x64";
					}
					break;

				case eGFortranVersion.eGFortran132_x86:
					{
						strReturn = "eGFortran132_x86";
					}
					break;

				case eGFortranVersion.eGFortran132_x64:
					{
						strReturn = "eGFortran132_x64";
					}
					break;

				default:
					{
						// Out-of-range values share the text of None, so callers of ToEnumName
						// cannot tell them apart.
						strReturn = "None";
					}
					break;
			}
			return (strReturn);
		}

		/// <summary>
		/// Unlike ToEnumName, this switch has no default branch, so a value outside the listed
		/// members keeps the starting "Unknown". The architecture is appended only for the 8.1 and
		/// 13.2 members, because the two older members handled here exist only as x86.
		/// </summary>
		public static string ToDisplayName(this eGFortranVersion Value)
		{
			string strReturn = DN_UNKNOWN;

			switch (Value)
			{
				case eGFortranVersion.None:
					{
						strReturn = "None";
					}
					break;

				case eGFortranVersion.eGFortran421_x86:
					{
						strReturn = "GFortran 4.2.1";
					}
					break;

				case eGFortranVersion.eGFortran462_x86:
					{
						strReturn = "GFortran 4.6.2";
					}
					break;

				case eGFortranVersion.eGFortran81_x86:
					{
						strReturn = "GFortran 8.1 (x86)";
					}
					break;

				case eGFortranVersion.eGFortran81_x64:
					{
						strReturn = "GFortran 8.1 (x64)";
					}
					break;

				case eGFortranVersion.eGFortran132_x86:
					{
						strReturn = "GFortran 13.2 (x86)";
					}
					break;

				case eGFortranVersion.eGFortran132_x64:
					{
						strReturn = "GFortran 13.2 (x64)";
					}
					break;
			}
			return (strReturn);
		}

		/// <summary>
		/// Drops the architecture: both 8.1 members give "8.1" and both 13.2 members give "13.2".
		/// None gives "None" and any unlisted value gives "Unknown".
		/// </summary>
		public static string ToVersionName(this eGFortranVersion Value)
		{
			string strReturn = DN_UNKNOWN;

			switch (Value)
			{
				case eGFortranVersion.None:
					{
						strReturn = "None";
					}
					break;

				case eGFortranVersion.eGFortran421_x86:
					{
						strReturn = "4.2.1";
					}
					break;

				case eGFortranVersion.eGFortran462_x86:
					{
						strReturn = "4.6.2";
					}
					break;

				case eGFortranVersion.eGFortran81_x86:
				// Case labels stacked without a body fall through to one shared body. C# allows
				// this only because the upper labels are empty.
				case eGFortranVersion.eGFortran81_x64:
					{
						strReturn = "8.1";
					}
					break;

				case eGFortranVersion.eGFortran132_x86:
				case eGFortranVersion.eGFortran132_x64:
					{
						strReturn = "13.2";
					}
					break;
			}
			return (strReturn);
		}

		/// <summary>
		/// Only the two x64 members select the 64-bit registry view. None and every x86 member fall
		/// through to Registry32. When a member is added, keep this in step with GetTarget, which
		/// splits the members the same way.
		/// </summary>
		public static RegistryView RegView(this eGFortranVersion Value)
		{
			if (Value == eGFortranVersion.eGFortran81_x64)
				return (RegistryView.Registry64);

			if (Value == eGFortranVersion.eGFortran132_x64)
				return (RegistryView.Registry64);

			return (RegistryView.Registry32);
		}

		/// <summary>
		/// Starts from x86, so None and any unlisted value yield x86 and never Any. Only the two
		/// x64 members yield x64.
		/// </summary>
		public static eTarget GetTarget(this eGFortranVersion Value)
		{
			eTarget nReturn = eTarget.x86;

			switch (Value)
			{
				case eGFortranVersion.eGFortran421_x86:
				case eGFortranVersion.eGFortran462_x86:
				case eGFortranVersion.eGFortran81_x86:
				case eGFortranVersion.eGFortran132_x86:
					{
						nReturn = eTarget.x86;
					}
					break;

				case eGFortranVersion.eGFortran81_x64:
				case eGFortranVersion.eGFortran132_x64:
					{
						nReturn = eTarget.x64;
					}
					break;
			}
			return (nReturn);
		}

		#region KDS
		/// <summary>
		/// Any value other than AllDirectories reads as TopDirectoryOnly, including an integer cast
		/// into SearchOption outside its defined members.
		/// </summary>
		public static string DisplayName(this SearchOption option)
		{
			string strReturn = "";

			if (option == SearchOption.AllDirectories)
				strReturn = "AllDirectories";
			else
				strReturn = "TopDirectoryOnly";

			return (strReturn);
		}

		/// <summary>
		/// Inverse of the string ToEnum(eTarget) overload below: each text returned here is
		/// accepted there. The exception is "Unknown", which parses to the caller's default.
		/// </summary>
		public static string ToEnumName(this eTarget Value)
		{
			if (Value == eTarget.x64)
				return ("x64");
			else if (Value == eTarget.x86)
				return ("x86");
			else if (Value == eTarget.Any)
				return ("Any");

			// Reached for any eTarget other than the three listed, for example an integer cast
			// into the enum.
			return ("Unknown");
		}

		/// <summary>
		/// Matches ignoring case, with or without surrounding parentheses, so "X64" and "(x64)"
		/// both give x64. Null, empty or any other text, such as "amd64", returns DefaultValue
		/// unchanged.
		/// </summary>
		public static eTarget ToEnum(this string Value, eTarget DefaultValue)
		{
			eTarget nReturn = DefaultValue;

			if (!string.IsNullOrEmpty(Value))
			{
				if (string.Compare(Value, "x64", true) == 0 || string.Compare(Value, "(x64)", true) == 0)
					nReturn = eTarget.x64;
				else if (string.Compare(Value, "x86", true) == 0 || string.Compare(Value, "(x86)", true) == 0)
					nReturn = eTarget.x86;
				else if (string.Compare(Value, "Any", true) == 0 || string.Compare(Value, "(Any)", true) == 0)
					nReturn = eTarget.Any;
			}
			return (nReturn);
		}
		#endregion

		#region VS Details
		#region KeyName
		/// <summary>
		/// Builds a key from Year and EditionIndex. VS2015Community gives VS_2015_Com and VS2013PPE
		/// gives VS_2013_PPE. VS2026Insiders belongs to none of the edition sets, so it gives
		/// VS_2026_Unk. An unmapped value gives VS_1999_Unk.
		/// </summary>
		public static string KeyName(this eVSVersion version)
		{
			// Year and EditionIndex are called in plain static form here, which gives the same
			// result as the extension form.
			return (String.Format("VS_{0}_{1}", Year(version), EditionIndex(version)));
		}
		#endregion

		#region DisplayName
		/// <summary>
		/// Every result except "Unknown" is accepted by ToEnum, so DisplayName followed by ToEnum
		/// returns the original value. ToEnumName returns identical text for every case.
		/// </summary>
		public static string DisplayName(this eVSVersion vsversion)
		{
			switch (vsversion)
			{
				case eVSVersion.VS2002:
					return (DN_VS2002);

				case eVSVersion.VS2003:
					return (DN_VS2003);

				case eVSVersion.VS2005:
					return (DN_VS2005);

				case eVSVersion.VS2005PPE:
					return (DN_VS2005PPE);

				case eVSVersion.VS2008:
					return (DN_VS2008);

				case eVSVersion.VS2008PPE:
					return (DN_VS2008PPE);

				case eVSVersion.VS2010:
					return (DN_VS2010);

				case eVSVersion.VS2010PPE:
					return (DN_VS2010PPE);

				case eVSVersion.VS2010Express:
					return (DN_VS2010Exp);

				case eVSVersion.VS2012:
					return (DN_VS2012);

				case eVSVersion.VS2012PPE:
					return (DN_VS2012PPE);

				case eVSVersion.VS2012Express:
					return (DN_VS2012Exp);

				case eVSVersion.VS2013:
					return (DN_VS2013);

				case eVSVersion.VS2013PPE:
					return (DN_VS2013PPE);

				case eVSVersion.VS2013Express:
					return (DN_VS2013Exp);

				case eVSVersion.VS2015:
					return (DN_VS2015);

				case eVSVersion.VS2015PPE:
					return (DN_VS2015PPE);

				case eVSVersion.VS2015Community:
					return (DN_VS2015Com);

				case eVSVersion.VS2015Express:
					return (DN_VS2015Exp);

				case eVSVersion.VS2017:
					return (DN_VS2017);

				case eVSVersion.VS2017PPE:
					return (DN_VS2017PPE);

				case eVSVersion.VS2017Community:
					return (DN_VS2017Com);

				case eVSVersion.VS2017Express:
					return (DN_VS2017Exp);

				case eVSVersion.VS2019:
					return (DN_VS2019);

				case eVSVersion.VS2019Community:
					return (DN_VS2019Com);

				case eVSVersion.VS2019Express:
					return (DN_VS2019Exp);

				case eVSVersion.VS2022:
					return (DN_VS2022);

				case eVSVersion.VS2022Community:
					return (DN_VS2022Com);

				case eVSVersion.VS2026Insiders:
					return (DN_VS2026Ins);

				case eVSVersion.VS2026:
					return (DN_VS2026);

				case eVSVersion.VS2026Community:
					return (DN_VS2026Com);

				default:
					return (DN_UNKNOWN);
			}
		}
		#endregion

		#region ShortName
		/// <summary>
		/// Returns the year plus an edition label, without the product prefix; base values carry no
		/// edition word. VS2012Express and VS2013Express read Desktop Express here, although
		/// DisplayName omits Desktop for them.
		/// </summary>
		public static string ShortName(this eVSVersion vsversion)
		{
			switch (vsversion)
			{
				case eVSVersion.VS2002:
					return ("2002");

				case eVSVersion.VS2003:
					return ("2003");

				case eVSVersion.VS2005:
					return ("2005");

				case eVSVersion.VS2005PPE:
					return ("2005 Premier Partner Edition");

				case eVSVersion.VS2008:
					return ("2008");

				case eVSVersion.VS2008PPE:
					return ("2008 Premier Partner Edition");

				case eVSVersion.VS2010:
					return ("2010");

				case eVSVersion.VS2010PPE:
					return ("2010 Premier Partner Edition");

				case eVSVersion.VS2010Express:
					return ("2010 Express");

				case eVSVersion.VS2012:
					return ("2012");

				case eVSVersion.VS2012PPE:
					return ("2012 Shell");

				case eVSVersion.VS2012Express:
					return ("2012 Desktop Express");

				case eVSVersion.VS2013:
					return ("2013");

				case eVSVersion.VS2013PPE:
					return ("2013 Shell");

				case eVSVersion.VS2013Express:
					return ("2013 Desktop Express");

				case eVSVersion.VS2015:
					return ("2015");

				case eVSVersion.VS2015PPE:
					return ("2015 Shell");

				case eVSVersion.VS2015Community:
					return ("2015 Community");

				case eVSVersion.VS2015Express:
					return ("2015 Express");

				case eVSVersion.VS2017:
					return ("2017");

				case eVSVersion.VS2017PPE:
					return ("2017 Shell");

				case eVSVersion.VS2017Community:
					return ("2017 Community");

				case eVSVersion.VS2017Express:
					return ("2017 Desktop Express");

				case eVSVersion.VS2019:
					return ("2019");

				case eVSVersion.VS2019Community:
					return ("2019 Community");

				case eVSVersion.VS2019Express:
					return ("2019 Express");

				case eVSVersion.VS2022:
					return ("2022");

				case eVSVersion.VS2022Community:
					return ("2022 Community");

				case eVSVersion.VS2026Insiders:
					return ("2026 Insiders");

				case eVSVersion.VS2026:
					return ("2026");

				case eVSVersion.VS2026Community:
					return ("2026 Community");

				default:
					return ("Unknown");
			}
		}
		#endregion

		#region SelectionName
		/// <summary>
		/// Same as ShortName, except that the base values from 2010 onward add Professional. For
		/// example, VS2015 gives "2015 Professional" where ShortName gives "2015". The base values
		/// 2002 to 2008 stay bare.
		/// </summary>
		public static string SelectionName(this eVSVersion vsversion)
		{
			switch (vsversion)
			{
				case eVSVersion.VS2002:
					return ("2002");

				case eVSVersion.VS2003:
					return ("2003");

				case eVSVersion.VS2005:
					return ("2005");

				case eVSVersion.VS2005PPE:
					return ("2005 Premier Partner Edition");

				case eVSVersion.VS2008:
					return ("2008");

				case eVSVersion.VS2008PPE:
					return ("2008 Premier Partner Edition");

				case eVSVersion.VS2010:
					return ("2010 Professional");

				case eVSVersion.VS2010PPE:
					return ("2010 Premier Partner Edition");

				case eVSVersion.VS2010Express:
					return ("2010 Express");

				case eVSVersion.VS2012:
					return ("2012 Professional");

				case eVSVersion.VS2012PPE:
					return ("2012 Shell");

				case eVSVersion.VS2012Express:
					return ("2012 Desktop Express");

				case eVSVersion.VS2013:
					return ("2013 Professional");

				case eVSVersion.VS2013PPE:
					return ("2013 Shell");

				case eVSVersion.VS2013Express:
					return ("2013 Desktop Express");

				case eVSVersion.VS2015:
					return ("2015 Professional");

				case eVSVersion.VS2015PPE:
					return ("2015 Shell");

				case eVSVersion.VS2015Community:
					return ("2015 Community");

				case eVSVersion.VS2015Express:
					return ("2015 Express");

				case eVSVersion.VS2017:
					return ("2017 Professional");

				case eVSVersion.VS2017PPE:
					return ("2017 Shell");

				case eVSVersion.VS2017Community:
					return ("2017 Community");

				case eVSVersion.VS2017Express:
					return ("2017 Desktop Express");

				case eVSVersion.VS2019:
					return ("2019 Professional");

				case eVSVersion.VS2019Community:
					return ("2019 Community");

				case eVSVersion.VS2019Express:
					return ("2019 Express");

				case eVSVersion.VS2022:
					return ("2022 Professional");

				case eVSVersion.VS2022Community:
					return ("2022 Community");

				case eVSVersion.VS2026Insiders:
					return ("2026 Insiders");

				case eVSVersion.VS2026:
					return ("2026 Professional");

				case eVSVersion.VS2026Community:
					return ("2026 Community");

				default:
					return ("Unknown");
			}
		}
		#endregion

		#region Year
		/// <summary>
		/// Groups every edition under its year, so VS2013PPE and VS2013Express both give "2013".
		/// Unmapped values give "1999", and that text then flows into KeyName and VS20xx.
		/// </summary>
		public static string Year(this eVSVersion vsversion)
		{
			switch (vsversion)
			{
				case eVSVersion.VS2002:
					return ("2002");

				case eVSVersion.VS2003:
					return ("2003");

				case eVSVersion.VS2005PPE:
				case eVSVersion.VS2005:
					return ("2005");

				case eVSVersion.VS2008PPE:
				case eVSVersion.VS2008:
					return ("2008");

				case eVSVersion.VS2010Express:
				case eVSVersion.VS2010PPE:
				case eVSVersion.VS2010:
					return ("2010");

				case eVSVersion.VS2012Express:
				case eVSVersion.VS2012PPE:
				case eVSVersion.VS2012:
					return ("2012");

				case eVSVersion.VS2013Express:
				case eVSVersion.VS2013PPE:
				case eVSVersion.VS2013:
					return ("2013");

				case eVSVersion.VS2015PPE:
				case eVSVersion.VS2015Express:
				case eVSVersion.VS2015Community:
				case eVSVersion.VS2015:
					return ("2015");

				case eVSVersion.VS2017PPE:
				case eVSVersion.VS2017Express:
				case eVSVersion.VS2017Community:
				case eVSVersion.VS2017:
					return ("2017");

				case eVSVersion.VS2019Express:
				case eVSVersion.VS2019Community:
				case eVSVersion.VS2019:
					return ("2019");

				case eVSVersion.VS2022Community:
				case eVSVersion.VS2022:
					return ("2022");

				case eVSVersion.VS2026Insiders:
				case eVSVersion.VS2026:
				case eVSVersion.VS2026Community:
					return ("2026");

				default:
					return ("1999");
			}
		}
		#endregion
		#region VS20xx
		/// <summary>
		/// Prefixes the year with VS. VS2010Express gives VS2010 and an unmapped value gives
		/// VS1999.
		/// </summary>
		public static string VS20xx(this eVSVersion vsversion)
		{
			return (String.Format("VS{0}", vsversion.Year()));
		}
		#endregion
		#region CanDetectFromRegistry
		/// <summary>
		/// True only for the 2005 through 2015 families. VS2008PPE is the one value in that range
		/// that is left out. 2002, 2003 and 2017 onward are false.
		/// </summary>
		public static bool CanDetectFromRegistry(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2005 ||
				vsversion == eVSVersion.VS2005PPE ||
				vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2010Express ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012Express ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013Express ||
				vsversion == eVSVersion.VS2015 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015Express)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region CanDetectInstallationRegKeys
		public static bool CanDetectInstallationRegKeys(this eVSVersion vsversion)
		{
			// Registry Installation Keys only started with VS2005 (so not 2002 and 2003)
			if (vsversion == eVSVersion.VS2002 ||
				vsversion == eVSVersion.VS2003)
			{
				return (false);
			}
			// Every other value returns true, including 2017 onward and values with no case in any
			// method here.
			return (true);
		}
		#endregion
		#region CanDetectVS7CommonDir
		/// <summary>
		/// Accepts the 2008 through 2015 base and PPE values plus VS2015Express and
		/// VS2015Community. Express values before 2015 and both 2005 values are false.
		/// VS7CommonDir_RegPath returns a path for exactly this set.
		/// </summary>
		public static bool CanDetectVS7CommonDir(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Express ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region CanRepairVS7CommonDirMissingValue
		/// <summary>
		/// A subset of CanDetectVS7CommonDir: it drops VS2008PPE and VS2010PPE but keeps the 2012
		/// to 2015 PPE values.
		/// </summary>
		public static bool CanRepairVS7CommonDirMissingValue(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Express ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region VS7CommonDir_RegPath
		/// <summary>
		/// Returns null outside the CanDetectVS7CommonDir set, so that check belongs first. The
		/// strings equal the VS2008_VS_Path to VS2015_VS_Path fields. For example, VS2013PPE gives
		/// the 12.0 Setup\VS key.
		/// </summary>
		public static string VS7CommonDir_RegPath(this eVSVersion vsversion)
		{
			// Starts as null. No branch covers the Express values before 2015 or any value outside
			// 2008 to 2015, so those return null.
			string strReturn = null;

			if (vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2008)
			{
				strReturn = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS";
			}
			else if (vsversion == eVSVersion.VS2010PPE ||
					 vsversion == eVSVersion.VS2010)
			{
				strReturn = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\VS";
			}
			else if (vsversion == eVSVersion.VS2012PPE ||
					 vsversion == eVSVersion.VS2012)
			{
				strReturn = @"SOFTWARE\Microsoft\VisualStudio\11.0\Setup\VS";
			}
			else if (vsversion == eVSVersion.VS2013PPE ||
					 vsversion == eVSVersion.VS2013)
			{
				strReturn = @"SOFTWARE\Microsoft\VisualStudio\12.0\Setup\VS";
			}
			else if (vsversion == eVSVersion.VS2015PPE ||
					 vsversion == eVSVersion.VS2015Express ||
					 vsversion == eVSVersion.VS2015Community ||
					 vsversion == eVSVersion.VS2015)
			{
				strReturn = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS";
			}

			return (strReturn);
		}
		#endregion
		#region VS_RegPath
		/// <summary>
		/// Covers every edition from 2005 through 2015, PPE and Express included. It returns null
		/// for 2002, 2003 and 2017 onward. The 2005 to 2010 values are tested one at a time and
		/// later years are grouped, with the same effect.
		/// </summary>
		public static string VS_RegPath(this eVSVersion vsversion)
		{
			string strReturn = null;

			if (vsversion == eVSVersion.VS2005)
			{
				strReturn = VS2005_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2005PPE)
			{
				strReturn = VS2005_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2008)
			{
				strReturn = VS2008_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2008PPE)
			{
				strReturn = VS2008_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2010)
			{
				strReturn = VS2010_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2010PPE)
			{
				strReturn = VS2010_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2010Express)
			{
				strReturn = VS2010_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2012 ||
					 vsversion == eVSVersion.VS2012PPE ||
					 vsversion == eVSVersion.VS2012Express)
			{
				strReturn = VS2012_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2013 ||
					 vsversion == eVSVersion.VS2013PPE ||
					 vsversion == eVSVersion.VS2013Express)
			{
				strReturn = VS2013_VS_Path;
			}
			else if (vsversion == eVSVersion.VS2015 ||
					 vsversion == eVSVersion.VS2015PPE ||
					 vsversion == eVSVersion.VS2015Express ||
					 vsversion == eVSVersion.VS2015Community)
			{
				strReturn = VS2015_VS_Path;
			}
			return (strReturn);
		}
		#endregion
		#region VC_RegPath
		/// <summary>
		/// Leaves out every PPE value, so those get null. Express and Community editions share
		/// their year's VC path; for example, VS2012Express gives VS2012_VC_Path. Only 2005 through
		/// 2015 are covered.
		/// </summary>
		public static string VC_RegPath(this eVSVersion vsversion)
		{
			string strReturn = null;

			if (vsversion == eVSVersion.VS2005)
			{
				strReturn = VS2005_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2008)
			{
				strReturn = VS2008_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2010)
			{
				strReturn = VS2010_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2010Express)
			{
				strReturn = VS2010_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2012Express ||
					 vsversion == eVSVersion.VS2012)
			{
				strReturn = VS2012_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2013Express ||
					 vsversion == eVSVersion.VS2013)
			{
				strReturn = VS2013_VC_Path;
			}
			else if (vsversion == eVSVersion.VS2015Express ||
					 vsversion == eVSVersion.VS2015Community ||
					 vsversion == eVSVersion.VS2015)
			{
				strReturn = VS2015_VC_Path;
			}
			return (strReturn);
		}
		#endregion
		#region PPE_RegPath
		/// <summary>
		/// Returns the Intel Fortran setup key for a PPE edition. VS2017PPE, like every non-PPE
		/// value, returns null, because no Intel path is defined for it.
		/// </summary>
		public static string PPE_RegPath(this eVSVersion vsversion)
		{
			string strReturn = null;

			if (vsversion == eVSVersion.VS2005PPE)
			{
				strReturn = VS2005PPE_Intel_Path;
			}
			else if (vsversion == eVSVersion.VS2008PPE)
			{
				strReturn = VS2008PPE_Intel_Path;
			}
			else if (vsversion == eVSVersion.VS2010PPE)
			{
				strReturn = VS2010PPE_Intel_Path;
			}
			else if (vsversion == eVSVersion.VS2012PPE)
			{
				strReturn = VS2012PPE_Intel_Path;
			}
			else if (vsversion == eVSVersion.VS2013PPE)
			{
				strReturn = VS2013PPE_Intel_Path;
			}
			else if (vsversion == eVSVersion.VS2015PPE)
			{
				strReturn = VS2015PPE_Intel_Path;
			}
			return (strReturn);
		}
		#endregion
		#region CanDetectInstalledVersion
		/// <summary>
		/// Same set as CanDetectFromRegistry minus VS2005PPE. VS2005 and VS2008 count but their PPE
		/// values do not, and every value from 2017 onward is false.
		/// </summary>
		public static bool CanDetectInstalledVersion(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2005 ||
				vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2010Express ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012Express ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013Express ||
				vsversion == eVSVersion.VS2015 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015Express)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region CanDetectFromEnvironment
		/// <summary>
		/// Starts true, so every value passes except VS2015Community and VS2015Express. That
		/// includes 2002, 2003, 2017 onward and values with no case anywhere.
		/// </summary>
		public static bool CanDetectFromEnvironment(this eVSVersion vsversion)
		{
			bool bReturn = true;

			if (vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015Express)
			{
				bReturn = false;
			}
			return (bReturn);
		}
		#endregion
		#region CanDetectVSxxCOMMNTOOLS
		/// <summary>
		/// Accepts the same values as CanDetectVS7CommonDir except VS2015Express.
		/// VSxxCOMNTOOLS_VariableName still maps VS2015Express to VS140COMNTOOLS.
		/// </summary>
		public static bool CanDetectVSxxCOMMNTOOLS(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region VSxxCOMNTOOLS_VariableName
		/// <summary>
		/// Variable names follow the internal version number, not the year: 2008 uses the 9.0 name
		/// VS90COMNTOOLS and 2015 uses VS140COMNTOOLS. Express values before 2015 and every value
		/// outside 2008 to 2015 give null.
		/// </summary>
		public static string VSxxCOMNTOOLS_VariableName(this eVSVersion vsversion)
		{
			string strReturn = null;

			if (vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2008)
			{
				strReturn = @"VS90COMNTOOLS";
			}
			else if (vsversion == eVSVersion.VS2010PPE ||
					 vsversion == eVSVersion.VS2010)
			{
				strReturn = @"VS100COMNTOOLS";
			}
			else if (vsversion == eVSVersion.VS2012PPE ||
					 vsversion == eVSVersion.VS2012)
			{
				strReturn = @"VS110COMNTOOLS";
			}
			else if (vsversion == eVSVersion.VS2013PPE ||
					 vsversion == eVSVersion.VS2013)
			{
				strReturn = @"VS120COMNTOOLS";
			}
			else if (vsversion == eVSVersion.VS2015PPE ||
					 vsversion == eVSVersion.VS2015Express ||
					 vsversion == eVSVersion.VS2015Community ||
					 vsversion == eVSVersion.VS2015)
			{
				strReturn = @"VS140COMNTOOLS";
			}

			return (strReturn);
		}
		#endregion
		#region COMNTOOLS_FolderPath
		// Return X86 Program Files folder with sub-path
		public static string COMNTOOLS_FolderPath(this eVSVersion vsversion)
		{
			// Null for VS2008PPE, VS2010Express and every value outside 2008 to 2015, matching the
			// values for which COMNTOOLS_SubFolderPath is null. Every branch makes the same call,
			// so the branches differ only in which values they accept.
			string strReturn = null;

			if (vsversion == eVSVersion.VS2008)
			{
				// Path.Combine keeps the sub-path's trailing backslash, so the result ends in a
				// separator. For example, any 2013 value gives the x86 Program Files folder, then
				// the 12.0 folder, then Common7\Tools\.
				strReturn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), COMNTOOLS_SubFolderPath(vsversion));
			}
			else if (vsversion == eVSVersion.VS2010 ||
					 vsversion == eVSVersion.VS2010PPE)
			{
				strReturn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), COMNTOOLS_SubFolderPath(vsversion));
			}
			else if (vsversion.IsVS2012Family())
			{
				strReturn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), COMNTOOLS_SubFolderPath(vsversion));
			}
			else if (vsversion.IsVS2013Family())
			{
				strReturn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), COMNTOOLS_SubFolderPath(vsversion));
			}
			else if (vsversion.IsVS2015Family())
			{
				strReturn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), COMNTOOLS_SubFolderPath(vsversion));
			}
			return (strReturn);
		}
		#endregion
		#region COMNTOOLS_SubFolderPath
		// Return sub-folder path
		public static string COMNTOOLS_SubFolderPath(this eVSVersion vsversion)
		{
			// Must cover the same values as COMNTOOLS_FolderPath, which passes this result
			// straight to Path.Combine; Path.Combine throws on a null argument.
			string strReturn = null;

			if (vsversion == eVSVersion.VS2008)
			{
				// Each sub-path ends in a backslash. CanRepairCOMNTOOLSMissingValue trims it
				// before testing whether the folder exists.
				strReturn = @"Microsoft Visual Studio 9.0\Common7\Tools\";
			}
			else if (vsversion == eVSVersion.VS2010 ||
					 vsversion == eVSVersion.VS2010PPE)
			{
				strReturn = @"Microsoft Visual Studio 10.0\Common7\Tools\";
			}
			else if (vsversion.IsVS2012Family())
			{
				strReturn = @"Microsoft Visual Studio 11.0\Common7\Tools\";
			}
			else if (vsversion.IsVS2013Family())
			{
				strReturn = @"Microsoft Visual Studio 12.0\Common7\Tools\";
			}
			else if (vsversion.IsVS2015Family())
			{
				strReturn = @"Microsoft Visual Studio 14.0\Common7\Tools\";
			}
			return (strReturn);
		}
		#endregion
		#region CanRepairCOMNTOOLSMissingValue
		/// <summary>
		/// True only when the version is in the COMNTOOLS family set and its Common7\Tools folder
		/// exists on this machine. The answer therefore depends on the disk as well as the enum,
		/// and can change between calls.
		/// </summary>
		public static bool CanRepairCOMNTOOLSMissingValue(this eVSVersion vsversion)
		{
			// The family test matches the non-null cases of COMNTOOLS_FolderPath, so TrimEnd is
			// never reached with null. Any exception, for instance from reading the special
			// folder, is swallowed and reads as false.
			try
			{
				// PPE and Express already included in the IsVSXXXXFamily

				if (vsversion == eVSVersion.VS2008 ||
					vsversion == eVSVersion.VS2010 ||
					vsversion == eVSVersion.VS2010PPE ||
					vsversion.IsVS2012Family() ||
					vsversion.IsVS2013Family() ||
					vsversion.IsVS2015Family())
				{
					// Yes these should exist in Program Files(x86)
					if (Directory.Exists(COMNTOOLS_FolderPath(vsversion).TrimEnd(new char[] { '\\', '/' })))
						return (true);
				}
			}
			catch
			{ }
			// Reached for versions outside the family set, for a missing folder and after any
			// caught exception.
			return (false);
		}
		#endregion
		#region CanDetectVSxxINSTALLDIR
		/// <summary>
		/// True for the 2015 base, PPE and Community values and for every value from 2017 onward
		/// except Express. CanRepairVSxxxxINSTALLDIRMissingValue uses the identical set.
		/// </summary>
		public static bool CanDetectVSxxINSTALLDIR(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2017PPE ||
					 vsversion == eVSVersion.VS2017Community ||
					 vsversion == eVSVersion.VS2017)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2019Community ||
					 vsversion == eVSVersion.VS2019)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2022Community ||
					 vsversion == eVSVersion.VS2022)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2026Insiders ||
					 vsversion == eVSVersion.VS2026 ||
					 vsversion == eVSVersion.VS2026Community)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region VSxxINSTALLDIR_VariableName
		/// <summary>
		/// Names exist for more values than CanDetectVSxxINSTALLDIR accepts: the 2008, 2010 and
		/// 2013 base and PPE values get VSSHELL names. Every 2012 value, all Express values and
		/// 2002 to 2005 get null. From 2017 onward the prefix changes from VSSHELL to VS.
		/// </summary>
		public static string VSxxINSTALLDIR_VariableName(this eVSVersion vsversion)
		{
			string strReturn = null;

			if (vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2008)
			{
				strReturn = @"VSSHELL2008INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2010PPE ||
					 vsversion == eVSVersion.VS2010)
			{
				strReturn = @"VSSHELL2010INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2013PPE ||
					 vsversion == eVSVersion.VS2013)
			{
				strReturn = @"VSSHELL2013INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2015PPE ||
					 vsversion == eVSVersion.VS2015Community ||
					 vsversion == eVSVersion.VS2015)
			{
				strReturn = @"VSSHELL2015INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2017PPE ||
					 vsversion == eVSVersion.VS2017Community ||
					 vsversion == eVSVersion.VS2017)
			{
				strReturn = @"VS2017INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2019Community ||
					 vsversion == eVSVersion.VS2019)
			{
				strReturn = @"VS2019INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2022Community ||
					 vsversion == eVSVersion.VS2022)
			{
				strReturn = @"VS2022INSTALLDIR";
			}
			else if (vsversion == eVSVersion.VS2026Insiders ||
					 vsversion == eVSVersion.VS2026 ||
					 vsversion == eVSVersion.VS2026Community)
			{
				strReturn = @"VS2026INSTALLDIR";
			}
			return (strReturn);
		}
		#endregion
		#region CanRepairVSxxxxINSTALLDIRMissingValue
		/// <summary>
		/// Same values as CanDetectVSxxINSTALLDIR, branch for branch, so a change to one needs the
		/// same change to the other.
		/// </summary>
		public static bool CanRepairVSxxxxINSTALLDIRMissingValue(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2017PPE ||
					 vsversion == eVSVersion.VS2017Community ||
					 vsversion == eVSVersion.VS2017)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2019Community ||
					 vsversion == eVSVersion.VS2019)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2022Community ||
					 vsversion == eVSVersion.VS2022)
			{
				bReturn = true;
			}
			else if (vsversion == eVSVersion.VS2026Insiders ||
					 vsversion == eVSVersion.VS2026 ||
					 vsversion == eVSVersion.VS2026Community)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region EditionIndex
		/// <summary>
		/// Returns the label of the first edition set that matches. The four sets share no value,
		/// so the order matters only if one of them is widened. VS2026Insiders and unmapped values
		/// match none and give "Unk". KeyName uses this result.
		/// </summary>
		public static string EditionIndex(this eVSVersion vsversion)
		{
			string strReturn = "";

			if (vsversion.IsProPremiumEnterprise())
			{
				strReturn = "Pro";
			}
			else if (vsversion.IsPPE())
			{
				strReturn = "PPE";
			}
			else if (vsversion.IsExpress())
			{
				strReturn = "Exp";
			}
			else if (vsversion.IsCommunity())
			{
				strReturn = "Com";
			}
			else
			{
				strReturn = "Unk";
			}
			return (strReturn);
		}
		#endregion

		#region IsVS2012Family
		/// <summary>
		/// Covers every 2012 edition, PPE and Express included. The COMNTOOLS helpers use it to
		/// accept the whole year at once.
		/// </summary>
		public static bool IsVS2012Family(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012Express)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region IsVS2013Family
		public static bool IsVS2013Family(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013Express)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region IsVS2015Family
		/// <summary>
		/// Unlike the 2012 and 2013 family tests, this one also includes a Community value.
		/// </summary>
		public static bool IsVS2015Family(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2015 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Express ||
				vsversion == eVSVersion.VS2015Community)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion

		#region IsProPremiumEnterprise
		/// <summary>
		/// The base value of each year, from 2002 to 2026. EditionIndex labels these Pro whichever
		/// alias ToEnum folded into them, such as the 2019 Enterprise display text.
		/// </summary>
		public static bool IsProPremiumEnterprise(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2002 ||
				vsversion == eVSVersion.VS2003 ||
				vsversion == eVSVersion.VS2005 ||
				vsversion == eVSVersion.VS2008 ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2015 ||
				vsversion == eVSVersion.VS2017 ||
				vsversion == eVSVersion.VS2019 ||
				vsversion == eVSVersion.VS2022 ||
				vsversion == eVSVersion.VS2026)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region IsPPE
		/// <summary>
		/// Includes VS2017PPE, so EditionIndex gives PPE and PPE_Version returns a version for it,
		/// even though PPE_RegPath returns null.
		/// </summary>
		public static bool IsPPE(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2005PPE ||
				vsversion == eVSVersion.VS2008PPE ||
				vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2017PPE)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region PPE_Version
		/// <summary>
		/// Returns the shared static Version for a PPE value, or null for any other value.
		/// System.Version is immutable, so callers cannot alter the shared instances. VS2012PPE and
		/// VS2015PPE have four parts, while the others have three.
		/// </summary>
		public static System.Version PPE_Version(this eVSVersion vsversion)
		{
			System.Version sVersion = null;

			if (vsversion == eVSVersion.VS2005PPE)
			{
				sVersion = VERSION_2005_PPE;
			}
			else if (vsversion == eVSVersion.VS2008PPE)
			{
				sVersion = VERSION_2008_PPE;
			}
			else if (vsversion == eVSVersion.VS2010PPE)
			{
				sVersion = VERSION_2010_PPE;
			}
			else if (vsversion == eVSVersion.VS2012PPE)
			{
				sVersion = VERSION_2012_PPE;
			}
			else if (vsversion == eVSVersion.VS2013PPE)
			{
				sVersion = VERSION_2013_PPE;
			}
			else if (vsversion == eVSVersion.VS2015PPE)
			{
				sVersion = VERSION_2015_PPE;
			}
			else if (vsversion == eVSVersion.VS2017PPE)
			{
				sVersion = VERSION_2017_PPE;
			}
			return (sVersion);
		}
		#endregion
		#region IsExpress
		/// <summary>
		/// The six Express values; Supported returns the opposite for exactly this set.
		/// </summary>
		public static bool IsExpress(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2010Express ||
				vsversion == eVSVersion.VS2012Express ||
				vsversion == eVSVersion.VS2013Express ||
				vsversion == eVSVersion.VS2015Express ||
				vsversion == eVSVersion.VS2017Express ||
				vsversion == eVSVersion.VS2019Express)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region IsCommunity
		/// <summary>
		/// Community values from 2015 onward; no earlier year is tested here.
		/// </summary>
		public static bool IsCommunity(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2017Community ||
				vsversion == eVSVersion.VS2019Community ||
				vsversion == eVSVersion.VS2022Community ||
				vsversion == eVSVersion.VS2026Community)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion

		#region Supports32Bit
		/// <summary>
		/// Ignores its argument and returns true for every value.
		/// </summary>
		public static bool Supports32Bit(this eVSVersion vsversion)
		{
			return (true);
		}
		#endregion
		#region Supports64Bit
		/// <summary>
		/// Every value from 2010 onward except the Express editions, with the PPE values included.
		/// 2002 to 2008 and all Express values give false.
		/// </summary>
		public static bool Supports64Bit(this eVSVersion vsversion)
		{
			bool bReturn = false;

			if (vsversion == eVSVersion.VS2010PPE ||
				vsversion == eVSVersion.VS2010 ||
				vsversion == eVSVersion.VS2012PPE ||
				vsversion == eVSVersion.VS2012 ||
				vsversion == eVSVersion.VS2013PPE ||
				vsversion == eVSVersion.VS2013 ||
				vsversion == eVSVersion.VS2015PPE ||
				vsversion == eVSVersion.VS2015Community ||
				vsversion == eVSVersion.VS2015 ||
				vsversion == eVSVersion.VS2017PPE ||
				vsversion == eVSVersion.VS2017Community ||
				vsversion == eVSVersion.VS2017 ||
				vsversion == eVSVersion.VS2019Community ||
				vsversion == eVSVersion.VS2019 ||
				vsversion == eVSVersion.VS2022Community ||
				vsversion == eVSVersion.VS2022 ||
				vsversion == eVSVersion.VS2026Insiders ||
				vsversion == eVSVersion.VS2026 ||
				vsversion == eVSVersion.VS2026Community)
			{
				bReturn = true;
			}
			return (bReturn);
		}
		#endregion
		#region Support v5
		/// <summary>
		/// Starts true, so only VS2002 and VS2003 are excluded. Values with no case anywhere also
		/// give true.
		/// </summary>
		public static bool bSupportsV5(this eVSVersion vsversion)
		{
			bool bReturn = true;

			if (vsversion == eVSVersion.VS2002 ||
				vsversion == eVSVersion.VS2003)
			{
				bReturn = false;
			}
			return (bReturn);
		}
		#endregion

		#region ToEnum
		/// <summary>
		/// Parses display text ignoring case, testing each constant in turn and returning on the
		/// first match. A null Value matches nothing, because string.Compare orders null before any
		/// string. Several aliases fold into one value: the Pro and Enterprise texts map to the
		/// base value, and both Express spellings for 2012 and 2013 map to Express.
		/// </summary>
		public static eVSVersion ToEnum(this string Value, eVSVersion DefaultVersion)
		{
			// No two constants tested here are equal ignoring case, so each text has exactly one
			// target and the order of the tests does not change the result.
			if (string.Compare(Value, DN_VS2002, true) == 0)
				return (eVSVersion.VS2002);
			else if (string.Compare(Value, DN_VS2003, true) == 0)
				return (eVSVersion.VS2003);
			else if (string.Compare(Value, DN_VS2005, true) == 0)
				return (eVSVersion.VS2005);
			else if (string.Compare(Value, DN_VS2005PPE, true) == 0)
				return (eVSVersion.VS2005PPE);
			else if (string.Compare(Value, DN_VS2008, true) == 0)
				return (eVSVersion.VS2008);
			else if (string.Compare(Value, DN_VS2008PPE, true) == 0)
				return (eVSVersion.VS2008PPE);
			else if (string.Compare(Value, DN_VS2010, true) == 0)
				return (eVSVersion.VS2010);
			else if (string.Compare(Value, DN_VS2010PPE, true) == 0)
				return (eVSVersion.VS2010PPE);
			else if (string.Compare(Value, DN_VS2010Exp, true) == 0)
				return (eVSVersion.VS2010Express);
			else if (string.Compare(Value, DN_VS2012, true) == 0)
				return (eVSVersion.VS2012);
			else if (string.Compare(Value, DN_VS2012PPE, true) == 0)
				return (eVSVersion.VS2012PPE);
			else if (string.Compare(Value, DN_VS2012Exp, true) == 0 ||
					 string.Compare(Value, DN_VS2012DEx, true) == 0)
				return (eVSVersion.VS2012Express);
			else if (string.Compare(Value, DN_VS2013, true) == 0)
				return (eVSVersion.VS2013);
			else if (string.Compare(Value, DN_VS2013PPE, true) == 0)
				return (eVSVersion.VS2013PPE);
			else if (string.Compare(Value, DN_VS2013Exp, true) == 0 ||
					 string.Compare(Value, DN_VS2013DEx, true) == 0)
				return (eVSVersion.VS2013Express);
			else if (string.Compare(Value, DN_VS2015, true) == 0 ||
					 string.Compare(Value, DN_VS2015Pro, true) == 0)
				return (eVSVersion.VS2015);
			else if (string.Compare(Value, DN_VS2015PPE, true) == 0)
				return (eVSVersion.VS2015PPE);
			else if (string.Compare(Value, DN_VS2015Com, true) == 0)
				return (eVSVersion.VS2015Community);
			else if (string.Compare(Value, DN_VS2015Exp, true) == 0)
				return (eVSVersion.VS2015Express);
			else if (string.Compare(Value, DN_VS2017, true) == 0 ||
					 string.Compare(Value, DN_VS2017Pro, true) == 0 ||
					 string.Compare(Value, DN_VS2017Ent, true) == 0)
				return (eVSVersion.VS2017);
			else if (string.Compare(Value, DN_VS2017PPE, true) == 0)
				return (eVSVersion.VS2017PPE);
			else if (string.Compare(Value, DN_VS2017Com, true) == 0)
				return (eVSVersion.VS2017Community);
			else if (string.Compare(Value, DN_VS2017Exp, true) == 0)
				return (eVSVersion.VS2017Express);
			else if (string.Compare(Value, DN_VS2019, true) == 0 ||
					 string.Compare(Value, DN_VS2019Pro, true) == 0 ||
					 string.Compare(Value, DN_VS2019Ent, true) == 0)
				return (eVSVersion.VS2019);
			else if (string.Compare(Value, DN_VS2019Com, true) == 0)
				return (eVSVersion.VS2019Community);
			else if (string.Compare(Value, DN_VS2019Exp, true) == 0)
				return (eVSVersion.VS2019Express);
			else if (string.Compare(Value, DN_VS2022, true) == 0 ||
					 string.Compare(Value, DN_VS2022Pro, true) == 0 ||
					 string.Compare(Value, DN_VS2022Ent, true) == 0)
				return (eVSVersion.VS2022);
			else if (string.Compare(Value, DN_VS2022Com, true) == 0)
				return (eVSVersion.VS2022Community);
			else if (string.Compare(Value, DN_VS2026Ins, true) == 0)
				return (eVSVersion.VS2026Insiders);
			else if (string.Compare(Value, DN_VS2026, true) == 0 ||
					string.Compare(Value, DN_VS2026Pro, true) == 0 ||
					 string.Compare(Value, DN_VS2026Ent, true) == 0)
				return (eVSVersion.VS2026);
			else if (string.Compare(Value, DN_VS2026Com, true) == 0)
				return (eVSVersion.VS2026Community);

			// No constant matched, for example for "Unknown", null or empty text. The caller's
			// fallback is returned and no exception is raised.
			return (DefaultVersion);
		}
		#endregion
		#region EnumNameToEnum
		/// <summary>
		/// Plain static rather than an extension, so it is called as Extensions.EnumNameToEnum. It
		/// matches the EN_ constants ignoring case; for example, "vs2015com" gives VS2015Community.
		/// Null or unmatched text returns DefaultVersion.
		/// </summary>
		public static eVSVersion EnumNameToEnum(string Value, eVSVersion DefaultVersion)
		{
			if (string.Compare(Value, EN_VS2002, true) == 0)
				return (eVSVersion.VS2002);
			else if (string.Compare(Value, EN_VS2003, true) == 0)
				return (eVSVersion.VS2003);
			else if (string.Compare(Value, EN_VS2005, true) == 0)
				return (eVSVersion.VS2005);
			else if (string.Compare(Value, EN_VS2005PPE, true) == 0)
				return (eVSVersion.VS2005PPE);
			else if (string.Compare(Value, EN_VS2008, true) == 0)
				return (eVSVersion.VS2008);
			else if (string.Compare(Value, EN_VS2008PPE, true) == 0)
				return (eVSVersion.VS2008PPE);
			else if (string.Compare(Value, EN_VS2010, true) == 0)
				return (eVSVersion.VS2010);
			else if (string.Compare(Value, EN_VS2010PPE, true) == 0)
				return (eVSVersion.VS2010PPE);
			else if (string.Compare(Value, EN_VS2010Exp, true) == 0)
				return (eVSVersion.VS2010Express);
			else if (string.Compare(Value, EN_VS2012, true) == 0)
				return (eVSVersion.VS2012);
			else if (string.Compare(Value, EN_VS2012PPE, true) == 0)
				return (eVSVersion.VS2012PPE);
			else if (string.Compare(Value, EN_VS2012Exp, true) == 0)
				return (eVSVersion.VS2012Express);
			else if (string.Compare(Value, EN_VS2013, true) == 0)
				return (eVSVersion.VS2013);
			else if (string.Compare(Value, EN_VS2013PPE, true) == 0)
				return (eVSVersion.VS2013PPE);
			else if (string.Compare(Value, EN_VS2013Exp, true) == 0)
				return (eVSVersion.VS2013Express);
			else if (string.Compare(Value, EN_VS2015, true) == 0)
				return (eVSVersion.VS2015);
			else if (string.Compare(Value, EN_VS2015PPE, true) == 0)
				return (eVSVersion.VS2015PPE);
			else if (string.Compare(Value, EN_VS2015Com, true) == 0)
				return (eVSVersion.VS2015Community);
			else if (string.Compare(Value, EN_VS2015Exp, true) == 0)
				return (eVSVersion.VS2015Express);
			else if (string.Compare(Value, EN_VS2017, true) == 0)
				return (eVSVersion.VS2017);
			else if (string.Compare(Value, EN_VS2017PPE, true) == 0)
				return (eVSVersion.VS2017PPE);
			else if (string.Compare(Value, EN_VS2017Com, true) == 0)
				return (eVSVersion.VS2017Community);
			else if (string.Compare(Value, EN_VS2017Exp, true) == 0)
				return (eVSVersion.VS2017Express);
			else if (string.Compare(Value, EN_VS2019, true) == 0)
				return (eVSVersion.VS2019);
			else if (string.Compare(Value, EN_VS2019Com, true) == 0)
				return (eVSVersion.VS2019Community);
			else if (string.Compare(Value, EN_VS2019Exp, true) == 0)
				return (eVSVersion.VS2019Express);
			else if (string.Compare(Value, EN_VS2022, true) == 0)
				return (eVSVersion.VS2022);
			else if (string.Compare(Value, EN_VS2022Com, true) == 0)
				return (eVSVersion.VS2022Community);
			else if (string.Compare(Value, EN_VS2026Ins, true) == 0)
				return (eVSVersion.VS2026Insiders);
			else if (string.Compare(Value, EN_VS2026, true) == 0)
				return (eVSVersion.VS2026);
			else if (string.Compare(Value, EN_VS2026Com, true) == 0)
				return (eVSVersion.VS2026Community);

			return (DefaultVersion);
		}
		#endregion

		#region ToEnumName
		/// <summary>
		/// Returns the DN_ display text, identical to DisplayName for every case. Its output
		/// therefore goes back through ToEnum, not EnumNameToEnum.
		/// </summary>
		public static string ToEnumName(this eVSVersion vsversion)
		{
			// The empty starting value is always replaced, because the default branch sets
			// DN_UNKNOWN.
			string strReturn = "";

			switch (vsversion)
			{
				case eVSVersion.VS2002:
					strReturn = DN_VS2002;
					break;

				case eVSVersion.VS2003:
					strReturn = DN_VS2003;
					break;

				case eVSVersion.VS2005:
					strReturn = DN_VS2005;
					break;

				case eVSVersion.VS2005PPE:
					strReturn = DN_VS2005PPE;
					break;

				case eVSVersion.VS2008:
					strReturn = DN_VS2008;
					break;

				case eVSVersion.VS2008PPE:
					strReturn = DN_VS2008PPE;
					break;

				case eVSVersion.VS2010:
					strReturn = DN_VS2010;
					break;

				case eVSVersion.VS2010PPE:
					strReturn = DN_VS2010PPE;
					break;

				case eVSVersion.VS2010Express:
					strReturn = DN_VS2010Exp;
					break;

				case eVSVersion.VS2012:
					strReturn = DN_VS2012;
					break;

				case eVSVersion.VS2012PPE:
					strReturn = DN_VS2012PPE;
					break;

				case eVSVersion.VS2012Express:
					strReturn = DN_VS2012Exp;
					break;

				case eVSVersion.VS2013:
					strReturn = DN_VS2013;
					break;

				case eVSVersion.VS2013PPE:
					strReturn = DN_VS2013PPE;
					break;

				case eVSVersion.VS2013Express:
					strReturn = DN_VS2013Exp;
					break;

				case eVSVersion.VS2015:
					strReturn = DN_VS2015;
					break;

				case eVSVersion.VS2015PPE:
					strReturn = DN_VS2015PPE;
					break;

				case eVSVersion.VS2015Community:
					strReturn = DN_VS2015Com;
					break;

				case eVSVersion.VS2015Express:
					strReturn = DN_VS2015Exp;
					break;

				case eVSVersion.VS2017:
					strReturn = DN_VS2017;
					break;

				case eVSVersion.VS2017PPE:
					strReturn = DN_VS2017PPE;
					break;

				case eVSVersion.VS2017Community:
					strReturn = DN_VS2017Com;
					break;

				case eVSVersion.VS2017Express:
					strReturn = DN_VS2017Exp;
					break;

				case eVSVersion.VS2019:
					strReturn = DN_VS2019;
					break;

				case eVSVersion.VS2019Community:
					strReturn = DN_VS2019Com;
					break;

				case eVSVersion.VS2019Express:
					strReturn = DN_VS2019Exp;
					break;

				case eVSVersion.VS2022:
					strReturn = DN_VS2022;
					break;

				case eVSVersion.VS2022Community:
					strReturn = DN_VS2022Com;
					break;

				case eVSVersion.VS2026Insiders:
					strReturn = DN_VS2026Ins;
					break;

				case eVSVersion.VS2026:
					strReturn = DN_VS2026;
					break;

				case eVSVersion.VS2026Community:
					strReturn = DN_VS2026Com;
					break;

				default:
					strReturn = DN_UNKNOWN;
					break;
			}
			return (strReturn);
		}
		#endregion

		#region Supported
		/// <summary>
		/// False for exactly the values IsExpress accepts. Everything else, including unmapped
		/// values, counts as supported.
		/// </summary>
		public static bool Supported(this eVSVersion vsversion)
		{
			bool bReturn = true;

			if (vsversion == eVSVersion.VS2010Express ||
				vsversion == eVSVersion.VS2012Express ||
				vsversion == eVSVersion.VS2013Express ||
				vsversion == eVSVersion.VS2015Express ||
				vsversion == eVSVersion.VS2017Express ||
				vsversion == eVSVersion.VS2019Express)
			{
				bReturn = false;
			}
			return (bReturn);
		}
		#endregion
		#region ToOIDPrefix
		/// <summary>
		/// Returns the compact EN_ names for most values. The exceptions are the 2012, 2013, 2015
		/// and 2017 PPE values and VS2017Express, which get literals that EnumNameToEnum does not
		/// match, so that parser returns its default for them.
		/// </summary>
		public static string ToOIDPrefix(this eVSVersion vsversion)
		{
			string strReturn = "";

			switch (vsversion)
			{
				case eVSVersion.VS2002:
					strReturn = EN_VS2002;
					break;

				case eVSVersion.VS2003:
					strReturn = EN_VS2003;
					break;

				case eVSVersion.VS2005:
					strReturn = EN_VS2005;
					break;

				case eVSVersion.VS2005PPE:
					strReturn = EN_VS2005PPE;
					break;

				case eVSVersion.VS2008:
					strReturn = EN_VS2008;
					break;

				case eVSVersion.VS2008PPE:
					strReturn = EN_VS2008PPE;
					break;

				case eVSVersion.VS2010:
					strReturn = EN_VS2010;
					break;

				case eVSVersion.VS2010PPE:
					strReturn = EN_VS2010PPE;
					break;

				case eVSVersion.VS2010Express:
					strReturn = EN_VS2010Exp;
					break;

				case eVSVersion.VS2012:
					strReturn = EN_VS2012;
					break;

				case eVSVersion.VS2012PPE:
					// Literal "VS2012PPE" rather than EN_VS2012PPE, whose text ends in Shell. The
					// 2013, 2015 and 2017 PPE cases below follow the same pattern.
					strReturn = "VS2012PPE";
					break;

				case eVSVersion.VS2012Express:
					strReturn = EN_VS2012Exp;
					break;

				case eVSVersion.VS2013:
					strReturn = EN_VS2013;
					break;

				case eVSVersion.VS2013PPE:
					strReturn = "VS2013PPE";
					break;

				case eVSVersion.VS2013Express:
					strReturn = EN_VS2013Exp;
					break;

				case eVSVersion.VS2015:
					strReturn = EN_VS2015;
					break;

				case eVSVersion.VS2015PPE:
					strReturn = "VS2015PPE";
					break;

				case eVSVersion.VS2015Community:
					strReturn = EN_VS2015Com;
					break;

				case eVSVersion.VS2015Express:
					strReturn = EN_VS2015Exp;
					break;

				case eVSVersion.VS2017:
					strReturn = EN_VS2017;
					break;

				case eVSVersion.VS2017PPE:
					strReturn = "VS2017PPE";
					break;

				case eVSVersion.VS2017Community:
					strReturn = EN_VS2017Com;
					break;

				case eVSVersion.VS2017Express:
					// "VS2017Exp" here, while EN_VS2017Express is spelled with DE, so
					// EnumNameToEnum does not map this text back.
					strReturn = "VS2017Exp";
					break;

				case eVSVersion.VS2019:
					strReturn = EN_VS2019;
					break;

				case eVSVersion.VS2019Community:
					strReturn = EN_VS2019Com;
					break;

				case eVSVersion.VS2019Express:
					// Same text as EN_VS2019Exp, so this value is matched again by EnumNameToEnum.
					strReturn = "VS2019Exp";
					break;

				case eVSVersion.VS2022:
					strReturn = EN_VS2022;
					break;

				case eVSVersion.VS2022Community:
					strReturn = EN_VS2022Com;
					break;

				case eVSVersion.VS2026Insiders:
					strReturn = EN_VS2026Ins;
					break;

				case eVSVersion.VS2026:
					strReturn = EN_VS2026;
					break;

				case eVSVersion.VS2026Community:
					strReturn = EN_VS2026Com;
					break;

				default:
					// Same text as EN_UNKNOWN, which EnumNameToEnum has no case for.
					strReturn = "Unknown";
					break;
			}
			return (strReturn);
		}
		#endregion
		#endregion

		#region Registry paths
		/// <summary>
		/// Relative key paths with no hive named here. Static readonly fields are initialised
		/// before any method of the class can read them, so placing them after the methods changes
		/// nothing.
		/// </summary>
		private static readonly string VS2005_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\VS";
		private static readonly string VS2005_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\VC";
		/// <summary>
		/// The PPE_Intel paths are read only by PPE_RegPath, one for each PPE year from 2005 to
		/// 2015.
		/// </summary>
		private static readonly string VS2005PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\8.0\Setup\Intel Fortran";

		private static readonly string VS2008_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS";
		private static readonly string VS2008_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VC";
		private static readonly string VS2008PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\Intel Fortran";

		private static readonly string VS2010_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\VS";
		private static readonly string VS2010_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\VC";
		private static readonly string VS2010PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\10.0\Setup\Intel Fortran";

		private static readonly string VS2012_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\11.0\Setup\VS";
		private static readonly string VS2012_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\11.0\Setup\VC";
		private static readonly string VS2012PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\11.0\Setup\Intel Fortran";

		private static readonly string VS2013_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\12.0\Setup\VS";
		private static readonly string VS2013_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\12.0\Setup\VC";
		private static readonly string VS2013PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\12.0\Setup\Intel Fortran";

		private static readonly string VS2015_VS_Path = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS";
		private static readonly string VS2015_VC_Path = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VC";
		private static readonly string VS2015PPE_Intel_Path = @"SOFTWARE\Microsoft\VisualStudio\14.0\Setup\Intel Fortran";

		#endregion

		#region VS Versions

		/// <summary>
		/// Parsed once when the type initialises and returned by PPE_Version. A malformed string
		/// here would make the type initializer throw, which would then fail every member of the
		/// class.
		/// </summary>
		private static readonly System.Version VERSION_2005_PPE = new System.Version("8.0.50728");
		private static readonly System.Version VERSION_2008_PPE = new System.Version("9.0.21022");
		private static readonly System.Version VERSION_2010_PPE = new System.Version("10.0.40219");
		/// <summary>
		/// Four parts, so nParts gives 4 for this field and for VERSION_2015_PPE, and 3 for the
		/// other five.
		/// </summary>
		private static readonly System.Version VERSION_2012_PPE = new System.Version("11.0.50727.26");
		private static readonly System.Version VERSION_2013_PPE = new System.Version("12.0.40629");
		private static readonly System.Version VERSION_2015_PPE = new System.Version("14.0.23107.178");
		private static readonly System.Version VERSION_2017_PPE = new System.Version("15.9.54");
		#endregion
	}
}
