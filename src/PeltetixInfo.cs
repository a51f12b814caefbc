/*
 * Holds vendor contact strings and records which edition names were registered, so that Auto can
 * choose which contact to return.
 */
namespace UtilityCommon
{
  public static class PeltetixInfo
  {
    public static readonly string SalesUrl = SALES_URL;
    public static readonly string SupportUrl = SUPPORT_URL;

    public static bool HasFree = false;
    public static bool HasNonFree = false;
    /// <summary>
    /// The comparison ignores case, so "free" sets HasFree; any other non-empty name sets
    /// HasNonFree, and null or empty is ignored.
    /// </summary>
    public static void RegisterVersion(string version)
    {
      if (!string.IsNullOrEmpty(version))
      {
        if (string.Compare(version, "Free", true) == 0)
        {
          HasFree = true;
        }
        else
        {
          HasNonFree = true;
        }
      }
    }

    //Email
    private const string SALES_URL = @"sales@vendor.example";
    private const string SUPPORT_URL = @"support@vendor.example";

    //MyCenter
    private static readonly string MYCENTRE_URL = @"MyCentre";


    /// <summary>
    /// Returns the MyCentre name only when free editions and no others were registered; otherwise
    /// it returns the support contact.
    /// </summary>
    public static string Auto
    {
      get
      {
        if (HasFree && !HasNonFree)
        {
          return MYCENTRE_URL;
        }

        return SUPPORT_URL;
      }
    }
  }
}
