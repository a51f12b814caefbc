/*
 * Builds an XML list of the installed Fortran compilers, Matlab versions and Visual Studio
 * editions, and saves it as ProductList.xml under the common documents folder. Generate first
 * tries to load the saved file so that existing entries are updated in place. If the file is
 * missing or cannot be read, it starts from an empty Main element. Each product section is then
 * filled from the shared manager instances. Save writes the result back and creates the folder if
 * needed. Progress and errors go out through the static MsgEvent, not through exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Xml;


namespace UtilityCommon
{
	public static class ProductsList
	{
		/// <summary>
		/// Computed on every access from the common documents folder, so Generate and Save always
		/// agree on the location.
		/// </summary>
		public static string FolderName { get { return Path.Combine( System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments), "DalviVia", "ATS"); } }

		private static GFortranMgr ref_GFortranMgr = null;
		private static IntelFortranClassicMgr ref_IntelFortranClassicMgr = null;
		private static IntelFortranIfxMgr ref_IntelFortranIfxMgr = null;
		private static MatlabMgr ref_MatlabMgr = null;

    /// <summary>
    /// Starting document used when no saved list can be loaded.
    /// </summary>
    private const string DEFAULT_XML = "<?xml version='1.0' encoding='utf-8'?><Main></Main>";
    /// <summary>
    /// The separators are dots instead of colons, so the timestamp contains no colons or slashes.
    /// </summary>
    private const string TIMESTAMP_FORMAT = "yyyy.MM.dd HH.mm.ss";
    private const string FILENAME = "ProductList.xml";

    private static readonly string NAME_OID;
		private static readonly string Tab1;
		private static readonly string Tab2;

		#region "MESSAGING"

    public delegate void MsgEventHandler(Object sender, MsgEventArgs args);
    public static event MsgEventHandler MsgEvent;
    /// <summary>
    /// The handler is copied to a local before the null test so that an unsubscribe between test
    /// and call cannot null it. Exceptions from handlers are swallowed so that messaging never
    /// breaks generation.
    /// </summary>
    static private void OnMsg(MsgEventArgs args)
    {
      try
      {
        MsgEventHandler statusMsgEvent = MsgEvent;
        if ((statusMsgEvent != null) && (args !=null))
        {
          statusMsgEvent(null, args);
        }
      }
      catch { }
    }
    static private void ShowMsg(MsgEventArgs args)
    {
      OnMsg(args);
    }

    static private void ShowLine()
    {
      ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
    }

    static private void ShowInfo(string msg)
    {
      ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
    }
    static private void ShowInfo(Object link, string msg)
    {
      ShowMsg(new MsgEventArgs(link, MsgCategory.Info, msg));
    }
    static private void ShowError(Object link, string msg)
    {
      ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
    }
    #endregion "MESSAGING"


    /// <summary>
    /// Sets the OID attribute name and the two indent prefixes used in messages; Tab2 is two Tab1
    /// indents.
    /// </summary>
    static ProductsList()
		{
      NAME_OID = "OID";
      Tab1 = "   ";
      Tab2 = Tab1 + Tab1;
    }

    public static XmlDocument Generate(string CompileTime)
		{
      // Always true, so an existing list is always loaded and updated rather than rebuilt.
      Boolean bLoadExisting = true;

      ShowLine();
      ShowInfo("Generating products list...");

      XmlDocument doc = null;
      try
      {
        if (bLoadExisting)
        {
          string filename = Path.Combine(ProductsList.FolderName, FILENAME);
          // A missing file is not an error; doc stays null and the default document is used below.
          if (File.Exists(filename))
          {
            doc = new XmlDocument();
            doc.Load(filename);
          }
        }
      }
      catch
      {
        // An unreadable or malformed saved file is discarded and replaced by the default document,
        // not reported.
        doc = null;
      }
      try
			{
        if (doc == null)
        {
          doc = new XmlDocument();
          doc.LoadXml(DEFAULT_XML);
        }

				// grab the elements we want to deal with
				XmlNode paramlist_main = doc.DocumentElement.SelectSingleNode("//Main");

        // main tag
        if (paramlist_main != null)
        {
          // An empty CompileTime falls back to the current time in TIMESTAMP_FORMAT.
          String filename = CompileTime;
          if (String.IsNullOrEmpty(filename))
          {
            DateTime dt = DateTime.Now;
            filename = dt.ToString(TIMESTAMP_FORMAT);
          }
          // Colons and slashes become dots, so "a:b/c" is stored as "a.b.c".
          filename = filename.Replace(":", ".");
          filename = filename.Replace("/", ".");
          XmlHelper.UpdateAttribute(paramlist_main, "medic_version"
              , filename
              , false
              );
          DateTime now = DateTime.Now;
          XmlHelper.UpdateAttribute(paramlist_main, "last_modified"
              , now.ToString(TIMESTAMP_FORMAT)
              , false
              );
        }

			// fortran root
				XmlNode paramlist_fortran = XmlHelper.UpdateParamList(doc.DocumentElement, "fortran");
				// The update call is expected to find or create the list, so null means failure;
				// throwing here discards the whole document in the catch below.
				if(paramlist_fortran == null)
				{
					throw new Exception("Unable to locate 'fortran' paramlist");
				}
				{
          // Each installed item becomes a parameter named by Name with its OID attribute; the
          // update flag lets entries loaded from the saved file be refreshed rather than
          // duplicated.
          InstalledItem[] items = GFortranMgr.Instance.ProductListItems;
          if ((items != null) && (items.Length > 0))
          {
            foreach (InstalledItem info in items)
            {
              XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_fortran, info.Name, info.Value, true);
              XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.OID, false);
            }
          }
				}
        {
          InstalledItem[] items = IntelFortranClassicMgr.Instance.ProductListItems;
          if ((items != null) && (items.Length > 0))
          {
            foreach (InstalledItem info in items)
            {
              if (info != null)
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_fortran, info.Name, info.Value, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.OID, false);
              }
            }
          }
        }
        {
          InstalledItem[] items = IntelFortranIfxMgr.Instance.ProductListItems;
          if ((items != null) && (items.Length > 0))
          {
            foreach (InstalledItem info in items)
            {
              if (info != null)
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_fortran, info.Name, info.Value, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.OID, false);
              }
            }
          }
        }

				// matlab root
				XmlNode paramlist_matlab = XmlHelper.UpdateParamList(doc.DocumentElement, "matlab");
				if(paramlist_matlab == null)
				{
					throw new Exception("Unable to locate 'matlab' paramlist");
				}
				{
					// Matlab versions come from a SortedList whose values are cast to MatlabInfo,
					// so a value of any other type throws and aborts generation.
					SortedList versions = MatlabMgr.Instance.InstalledVersions;
          if ((versions != null) && (versions.Count > 0))
          {
            foreach (DictionaryEntry entry in versions)
            {
              MatlabInfo info = (MatlabInfo)entry.Value;

              string key = info.OfficialDisplayName;
              // The value joins release and version with a comma, and the platform attribute
              // records x64 or x86 from the bitness flag.
              string value = info.ReleaseName + ", " + info.VersionName;
              string platform = info.Is64Bit ? "x64" : "x86";

              XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_matlab, key, value, true);
              XmlHelper.UpdateAttribute(xmlParam, "platform", platform, false);
              XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.OID_Estimated, false);
            }
          }
				}

				// visual studios root
				XmlNode paramlist_visual_studios = XmlHelper.UpdateParamList(doc.DocumentElement, "visual_studios");
				if(paramlist_visual_studios == null)
				{
					throw new Exception("Unable to locate 'visual_studios' paramlist");
				}

				// visual studios entries
        {
          // The bitness suffixes make the parameter names distinct, so one edition can have both
          // an x86 and an x64 entry.
          String ostext_x86 = " (32-bit)";
          String ostext_x64 = " (64-bit)";

          // VS2000, VS2002, VS2003, VS6
          foreach (DictionaryEntry xEntry in VisualStudioMasterMgr.Instance.InstalledVersions1)
          {
            VisualStudioBase info = (VisualStudioBase)xEntry.Value;
            // For these older editions the 32-bit entry is written whenever the edition is
            // installed, and the 64-bit entry only when 64-bit is supported.
            if (info.IsInstalled)
            {
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_visual_studios, info.SelectionFullName + ostext_x86, info.SelectionName, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.GetOID(eTarget.x86), false);
              }
              if (info.Supports64Bit)
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_visual_studios, info.SelectionFullName + ostext_x64, info.SelectionName, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.GetOID(eTarget.x64), false);
              }
            }
          }
          // VS2005, ..., VS2022
          foreach (DictionaryEntry xEntry in VisualStudioMasterMgr.Instance.InstalledVersions2)
          {
            VisualStudio20xxBase info = (VisualStudio20xxBase)xEntry.Value;
            if (info.IsInstalled)
            {
              // Newer editions check 32-bit support as well, so an edition can have only an x64
              // entry.
              if (info.Supports32Bit)
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_visual_studios, info.SelectionFullName + ostext_x86, info.SelectionName, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.GetOID(eTarget.x86), false);
              }
              if (info.Supports64Bit)
              {
                XmlNode xmlParam = XmlHelper.UpdateParam(paramlist_visual_studios, info.SelectionFullName + ostext_x64, info.SelectionName, true);
                XmlHelper.UpdateAttribute(xmlParam, NAME_OID, info.GetOID(eTarget.x64), false);
              }
            }
          }
        }


      }
      catch (Exception e)
      {
        // Any failure in any section drops the whole document and returns null, so Save then
        // reports that there is nothing to save.
        ShowError(null, "Unable to generate list.");
        ShowError(null, Tab1 + e.Message);

        doc = null;
      }

      return doc;
		}

		/// <summary>
		/// Returns true only after the file was written; folder creation and write errors are
		/// reported through messages and return false.
		/// </summary>
		public static Boolean Save(XmlDocument doc)
		{
			Boolean bRet = false;

      ShowInfo("Saving list...");

			if(doc == null)
			{
        ShowError(null, Tab1 + "No document to save.");
				return bRet;
			}

			try
			{
				// Creates the folder on first use; a failure here stops the save before any write
				// is attempted.
				if(!Directory.Exists(ProductsList.FolderName))
				{
					Directory.CreateDirectory(ProductsList.FolderName);
				}
			}
			catch (Exception e)
			{
        ShowError(null, Tab1 + "Unable to create folder.");
        ShowError(null, Tab2 + "Folder: " + FolderName);
        ShowError(null, Tab2 + e.Message);
				return bRet;
			}

			try
			{
				string filename = Path.Combine(ProductsList.FolderName, FILENAME);
				doc.Save(filename);
				bRet = true;
			}
			catch(Exception e)
			{
        ShowError(null, Tab1 + "Unable to save list.");
        ShowError(null, Tab2 + e.Message);
        return bRet;
			}

      // Shown only on success, because every failure path has already returned.
      ShowInfo(Tab1 + "Done...");

      return bRet;
		}
  }
}
