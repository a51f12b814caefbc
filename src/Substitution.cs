/*
 * Expands keywords in path strings into real folders, timestamps, and user, machine and installer
 * names. The two-argument Resolve replaces TARGETDIR and then calls the one-argument Resolve. That
 * method works in fixed passes: at most one special-folder keyword, one startup-folder keyword,
 * the SETVARS token, at most one date token, and then the user, host and installer tokens. The
 * Contains methods report whether a string holds any keyword without changing it. All matching is
 * case-sensitive.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace UtilityCommon
{
  public static class Substitution
  {
    #region installer
    /// <summary>
    /// Text substituted for $(INSTALLER); the setter ignores null or empty, so the value is never
    /// empty.
    /// </summary>
    private static string _Installer = "UpdateClient";
    public static string Installer
    {
      get
      {
        return _Installer;
      }

      set
      {
        if (!string.IsNullOrEmpty(value))
        {
          _Installer = value;
        }
      }
    }
    #endregion installer
    /// <summary>
    /// Throws when TARGETDIR appears but no target directory is given. For example,
    /// "TARGETDIR\\bin" with "D:\\App" becomes "D:\\App\\bin" before the remaining keywords are
    /// expanded.
    /// </summary>
    public static string Resolve(string UnresolvedPath, string TargetDir)
    {
      if (string.IsNullOrEmpty(UnresolvedPath))
      {
        return UnresolvedPath;
      }

      if (UnresolvedPath.Contains(TARGETDIR))
      {
        if (string.IsNullOrEmpty(TargetDir))
        {
          throw (new Exception("Unable to resolve " + UnresolvedPath + ". TARGETDIR not specified. "));
        }

        UnresolvedPath = UnresolvedPath.Replace(TARGETDIR, TargetDir);
      }

      return Resolve(UnresolvedPath);
    }

    private static readonly string TARGETDIR = "TARGETDIR";

    /// <summary>
    /// Each Replace swaps every occurrence of its token, but each if/else chain handles only its
    /// first match. "CommonAppData\\x\\LocalDesktop" therefore expands CommonAppData and leaves
    /// LocalDesktop as text; null or empty input is returned unchanged.
    /// </summary>
    public static string Resolve(string UnresolvedPath)
    {
      string ResolvedPath = UnresolvedPath;

      if (string.IsNullOrEmpty(UnresolvedPath))
      {
        return ResolvedPath;
      }

      // Order matters here. Check for more specific ones first...
      if (UnresolvedPath.Contains("LocalApplicationData"))
      {
        // LocalApplicationData is tested before ApplicationData because the second is a substring
        // of the first.
        ResolvedPath = UnresolvedPath.Replace("LocalApplicationData", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
      }
      else if (UnresolvedPath.Contains("LOCALAPPDATA"))
      {
        ResolvedPath = UnresolvedPath.Replace("LOCALAPPDATA", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
      }
      else if (UnresolvedPath.Contains("ApplicationData"))
      {
        ResolvedPath = UnresolvedPath.Replace("ApplicationData", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
      }
      else if (UnresolvedPath.Contains("APPLICATIONDATA"))
      {
        ResolvedPath = UnresolvedPath.Replace("APPLICATIONDATA", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
      }
      else if (UnresolvedPath.Contains("CommonAppData"))
      {
        ResolvedPath = UnresolvedPath.Replace("CommonAppData", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
      }
      else if (UnresolvedPath.Contains("COMMONAPPDATA"))
      {
        ResolvedPath = UnresolvedPath.Replace("COMMONAPPDATA", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
      }
      else if (UnresolvedPath.Contains("CommonProgramFiles"))
      {
        // CommonProgramFiles is tested before ProgramFiles because it contains it as a substring;
        // the upper-case spellings never match the mixed-case ones.
        ResolvedPath = UnresolvedPath.Replace("CommonProgramFiles", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
      }
      else if (UnresolvedPath.Contains("COMMONPROGFILES"))
      {
        ResolvedPath = UnresolvedPath.Replace("COMMONPROGFILES", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
      }
      else if (UnresolvedPath.Contains("PROGRAMFILESx86"))
      {
        // PROGRAMFILESx86 maps to the x86 program folder, while PROGRAMFILESx64 maps to
        // SpecialFolder.ProgramFiles, the same folder as the plain ProgramFiles keyword.
        ResolvedPath = UnresolvedPath.Replace("PROGRAMFILESx86", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
      }
      else if (UnresolvedPath.Contains("PROGRAMFILESx64"))
      {
        ResolvedPath = UnresolvedPath.Replace("PROGRAMFILESx64", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
      }
      else if (UnresolvedPath.Contains("ProgramFiles"))
      {
        ResolvedPath = UnresolvedPath.Replace("ProgramFiles", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
      }
      else if (UnresolvedPath.Contains("CommonDocuments"))
      {
        // Unlike the other folders, a nonzero SpecialFolders.Error or an empty result throws
        // instead of substituting.
        string CommonDocuments = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.CommonDocuments);
        if (SpecialFolders.Error != 0)
        {
          throw (new Exception("Unable to resolve COMMONDOCUMENTS. Error = " + SpecialFolders.Error.ToString() + " "));
        }
        else if (string.IsNullOrEmpty(CommonDocuments))
        {
          throw (new Exception("Unable to resolve COMMONDOCUMENTS. "));
        }

        ResolvedPath = UnresolvedPath.Replace("CommonDocuments", CommonDocuments);
      }
      else if (UnresolvedPath.Contains("COMMONDOCUMENTS"))
      {
        string CommonDocuments = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.CommonDocuments);
        if (SpecialFolders.Error != 0)
        {
          throw (new Exception("Unable to resolve COMMONDOCUMENTS. Error = " + SpecialFolders.Error.ToString() + " "));
        }
        else if (string.IsNullOrEmpty(CommonDocuments))
        {
          throw (new Exception("Unable to resolve COMMONDOCUMENTS. "));
        }

        ResolvedPath = UnresolvedPath.Replace("COMMONDOCUMENTS", CommonDocuments);
      }
      else if (UnresolvedPath.Contains("MyDocuments"))
      {
        ResolvedPath = UnresolvedPath.Replace("MyDocuments", SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.Personal));
      }
      else if (UnresolvedPath.Contains("COMMONDESKTOP"))
      {
        ResolvedPath = UnresolvedPath.Replace("COMMONDESKTOP", Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
      }
      else if (UnresolvedPath.Contains("CommonDesktop"))
      {
        ResolvedPath = UnresolvedPath.Replace("CommonDesktop", Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
      }
      else if (UnresolvedPath.Contains("LOCALDESKTOP"))
      {
        ResolvedPath = UnresolvedPath.Replace("LOCALDESKTOP", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
      }
      else if (UnresolvedPath.Contains("LocalDesktop"))
      {
        ResolvedPath = UnresolvedPath.Replace("LocalDesktop", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
      }
      else if (UnresolvedPath.Contains("WINDIR"))
      {
        // The Windows folder is the parent of the system directory, so C:\\Windows\\System32 gives
        // C:\\Windows.
        string Windir = System.IO.Path.GetDirectoryName(System.Environment.SystemDirectory);
        ResolvedPath = UnresolvedPath.Replace("WINDIR", Windir);
      }
      else if (UnresolvedPath.Contains("WINSYSDIR"))
      {
        ResolvedPath = UnresolvedPath.Replace("WINSYSDIR", System.Environment.SystemDirectory);
      }

      // Both %~dp0 and EXE_FOLDER become the application's startup folder; if both appear, only
      // %~dp0 is replaced.
      if (ResolvedPath.Contains(BATCHFILE_DRIVE_PATH))
      {
        string BatchFileLocation = System.Windows.Forms.Application.StartupPath;
        ResolvedPath = ResolvedPath.Replace(BATCHFILE_DRIVE_PATH, BatchFileLocation);
      }
      else if (ResolvedPath.Contains("EXE_FOLDER"))
      {
        string BatchFileLocation = System.Windows.Forms.Application.StartupPath;
        ResolvedPath = ResolvedPath.Replace("EXE_FOLDER", BatchFileLocation);
      }

      // This check stands apart from the chains, so the token is expanded in addition to any
      // folder keyword.
      if (ResolvedPath.Contains(KEY_SETVARS_IFORT_BAT_FOLDER))
      {
        string SetVarsIfortBatFolder = SpecialFolders.SETVARS_IFORT_BAT_FOLDER;
        ResolvedPath = ResolvedPath.Replace(KEY_SETVARS_IFORT_BAT_FOLDER, SetVarsIfortBatFolder);
      }

      // The $( ) forms come before the bare words, so "$(DATETIME)" is replaced whole instead of
      // leaving "$(" and ")" around the stamp. Only one date token is expanded per call, and
      // DATETIME forms take precedence over DATESTAMP forms.
      if (ResolvedPath.Contains(DATETIME0_))
      {
        DateTime dt = DateTime.Now;
        // Eight date digits, a space and six time digits; the other variants use underscores or
        // dots as separators.
        string Stamp = dt.ToString("yyyyMMdd HHmmss");
        ResolvedPath = ResolvedPath.Replace(DATETIME0_, Stamp);
      }
      else if (ResolvedPath.Contains(DATETIME1_))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy_MM_dd_HH_mm_ss");
        ResolvedPath = ResolvedPath.Replace(DATETIME1_, Stamp);
      }
      else if (ResolvedPath.Contains(DATETIME2_))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy.MM.dd HH.mm.ss");
        ResolvedPath = ResolvedPath.Replace(DATETIME2_, Stamp);
      }
      else if (ResolvedPath.Contains(DATETIME0))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyyMMdd HHmmss");
        ResolvedPath = ResolvedPath.Replace(DATETIME0, Stamp);
      }
      else if (ResolvedPath.Contains(DATETIME1))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy_MM_dd_HH_mm_ss");
        ResolvedPath = ResolvedPath.Replace(DATETIME1, Stamp);
      }
      else if (ResolvedPath.Contains(DATETIME2))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy.MM.dd HH.mm.ss");
        ResolvedPath = ResolvedPath.Replace(DATETIME2, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP0_))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyyMMdd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP0_, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP1_))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy_MM_dd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP1_, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP2_))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy.MM.dd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP2_, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP0))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyyMMdd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP0, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP1))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy_MM_dd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP1, Stamp);
      }
      else if (ResolvedPath.Contains(DATESTAMP2))
      {
        DateTime dt = DateTime.Now;
        string Stamp = dt.ToString("yyyy.MM.dd");
        ResolvedPath = ResolvedPath.Replace(DATESTAMP2, Stamp);
      }

      // The user, host and installer tokens are checked separately, so every one present is
      // expanded; an exception leaves that token in the text.
      if (ResolvedPath.Contains(KEY_USERNAME))
      {
        try
        {
          ResolvedPath = ResolvedPath.Replace(KEY_USERNAME, Environment.UserName);
        }
        catch
        {
        }
      }

      if (ResolvedPath.Contains(KEY_HOSTNAME))
      {
        try
        {
          ResolvedPath = ResolvedPath.Replace(KEY_HOSTNAME, Environment.MachineName);
        }
        catch
        {
        }
      }

      if (ResolvedPath.Contains(KEY_INSTALLER))
      {
        try
        {
          ResolvedPath = ResolvedPath.Replace(KEY_INSTALLER, Installer);
        }
        catch
        {
        }
      }

      return ResolvedPath;
    }

    /// <summary>
    /// True only for a non-empty string that contains TARGETDIR with exact case.
    /// </summary>
    public static bool ContainsTARGETDIR(string Path)
    {
      if (!string.IsNullOrEmpty(Path))
      {
        if (Path.Contains(TARGETDIR))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Checks string for special keywords
    /// </summary>
    /// <param name="Path"></param>
    /// <returns></returns>
    public static bool ContainsKeyword(string Path)
    {
      // Matches TARGETDIR plus every token ContainsFolderKeyword reports, which together cover
      // everything either Resolve overload replaces.
      if (string.IsNullOrEmpty(Path))
      {
        return false;
      }

      if (Path.Contains(TARGETDIR))
      {
        return true;
      }

      return ContainsFolderKeyword(Path);
    }

    /// <summary>
    /// Checks string for special keywords
    /// </summary>
    /// <param name="Path"></param>
    /// <returns></returns>
    public static bool ContainsFolderKeyword(string Path)
    {
      if (string.IsNullOrEmpty(Path))
      {
        return false;
      }

      //Order matters here. Check for more specific ones first
      if (Path.Contains("APPLICATIONDATA") || Path.Contains("ApplicationData"))
      {
        return true;
      }
      else if (Path.Contains("COMMONAPPDATA") || Path.Contains("CommonAppData"))
      {
        return true;
      }
      else if (Path.Contains("LOCALAPPDATA") || Path.Contains("LocalApplicationData"))
      {
        return true;
      }
      else if (Path.Contains("COMMONPROGFILES") || Path.Contains("CommonProgramFiles"))
      {
        return true;
      }
      else if (Path.Contains("PROGRAMFILESx86") || Path.Contains("PROGRAMFILESx64") || Path.Contains("ProgramFiles"))
      {
        return true;
      }
      else if (Path.Contains("COMMONDOCUMENTS") || Path.Contains("CommonDocuments"))
      {
        return true;
      }
      else if (Path.Contains("MyDocuments"))
      {
        return true;
      }
      else if (Path.Contains("COMMONDESKTOP") || Path.Contains("CommonDesktop"))
      {
        return true;
      }
      else if (Path.Contains("LOCALDESKTOP") || Path.Contains("LocalDesktop"))
      {
        return true;
      }
      else if (Path.Contains("WINDIR"))
      {
        return true;
      }
      else if (Path.Contains("WINSYSDIR"))
      {
        return true;
      }
      else if (Path.Contains(BATCHFILE_DRIVE_PATH))
      {
        return true;
      }
      else if (Path.Contains("EXE_FOLDER"))
      {
        return true;
      }
      else if (Path.Contains("DATETIME") || Path.Contains("DATE_TIME") || Path.Contains("DATE.TIME"))
      {
        return true;
      }
      else if (Path.Contains("DATESTAMP") || Path.Contains("DATE_STAMP") || Path.Contains("DATE.STAMP"))
      {
        return true;
      }
      else if (Path.Contains(KEY_USERNAME))
      {
        return true;
      }
      else if (Path.Contains(KEY_HOSTNAME))
      {
        return true;
      }
      else if (Path.Contains(KEY_INSTALLER))
      {
        return true;
      }
      else if (Path.Contains(KEY_SETVARS_IFORT_BAT_FOLDER))
      {
        return true;
      }

      return false;
    }


    /// <summary>
    /// Resolve replaces this with the application startup folder.
    /// </summary>
    private static readonly string BATCHFILE_DRIVE_PATH = "%~dp0"; // drive and path

    /// <summary>
    /// Each date token's stamp uses the separators its spelling suggests: none, underscores or
    /// dots.
    /// </summary>
    private static readonly string DATETIME0_ = "$(DATETIME)";
    private static readonly string DATETIME1_ = "$(DATE_TIME)";
    private static readonly string DATETIME2_ = "$(DATE.TIME)";
    private static readonly string DATETIME0 = "DATETIME";
    private static readonly string DATETIME1 = "DATE_TIME";
    private static readonly string DATETIME2 = "DATE.TIME";

    private static readonly string DATESTAMP0_ = "$(DATESTAMP)";
    private static readonly string DATESTAMP1_ = "$(DATE_STAMP)";
    private static readonly string DATESTAMP2_ = "$(DATE.STAMP)";
    private static readonly string DATESTAMP0 = "DATESTAMP";
    private static readonly string DATESTAMP1 = "DATE_STAMP";
    private static readonly string DATESTAMP2 = "DATE.STAMP";

    private static readonly string KEY_USERNAME = "$(USERNAME)";
    private static readonly string KEY_HOSTNAME = "$(HOSTNAME)";
    private static readonly string KEY_INSTALLER = "$(INSTALLER)";

    private static readonly string KEY_SETVARS_IFORT_BAT_FOLDER = "$(SETVARS_IFORT_BAT_FOLDER)";
  }
}
