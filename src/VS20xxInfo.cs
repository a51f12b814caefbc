/*
 * Holds an install folder, year and edition string, set once through the constructor and read-only
 * afterwards.
 */
using System.Windows.Forms;

using Microsoft.Win32;


namespace UtilityCommon
{
  public class VS20xxInfo
  {
    #region Properties

    public string InstallFolder { get; private set; }

    public string Year { get; private set; }

    public string Edition { get; private set; }

    #endregion Properties

    public VS20xxInfo(string _path, string _year, string _edition)
    {
      InstallFolder = _path;
      Year = _year;
      Edition = _edition;
    }

    /// <summary>
    /// True only when all three strings are non-null and non-empty; the folder's location and
    /// contents are never checked.
    /// </summary>
    public bool IsDefaultFolderInstallation
    {
      get
      {
        if (!string.IsNullOrEmpty(InstallFolder) && !string.IsNullOrEmpty(Year) && !string.IsNullOrEmpty(Edition))
        {
          return true;
        }
        return false;
      }
    }
  }
}
