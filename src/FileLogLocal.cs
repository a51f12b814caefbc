/*
 * Writes timestamped log lines to a text file through a TextWriterTraceListener on an append-mode
 * FileStream, and rotates the file once a line count passes a shared limit. Initialize must
 * succeed first. It builds the path from the user fields or the defaults, creates the folder,
 * opens the stream and adds the listener to the process-wide Trace.Listeners; until then Add does
 * nothing. Add filters and sorts MsgEventArgs, and AddLines splits the text into stamped lines.
 * Before each message, PruneEventLog may move the full file aside and reopen a fresh one. Cleanup
 * detaches and closes everything, and a later Initialize can open the file again.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Diagnostics;

namespace UtilityCommon
{
  public class FileLogLocal
  {
    #region private static fields
    /// <summary>
    /// Base folder used when UserMainFolder is empty; it is computed once per process.
    /// </summary>
    private static readonly string DefaultMainFolder = SpecialFolders.GetFolderPath(SpecialFolders.SpecialFolder.CommonApplicationData);
    /// <summary>
    /// Placed under the main folder only when UserSubFolder is empty and MustSpecifySubFolder is
    /// true.
    /// </summary>
    private static readonly string DefaultSubFolder = "Contoso Labs\\CertificateLicenseManager\\LogFiles";
    private static readonly string DefaultFileName = "CentralLicenseManager.txt";

    /// <summary>
    /// Static, so all instances share it and each Initialize replaces it; AddLines reads it once
    /// per message, so every line of a message gets the same stamp.
    /// </summary>
    private static CTimeStamp TimeStamp = null;
    #endregion private static fields

    #region public static properties
    /// <summary>
    /// Shared by all instances as the rotation threshold. The setter clamps, so setting 100 stores
    /// 4096; PruneEventLog also raises it by 4096 after each failed rename.
    /// </summary>
    public static int MaxEntries
    {
      get
      {
        return _MaxEntries;
      }

      set
      {
        if (value < MinEntries)
        {
          value = MinEntries; // cannot go too small
        }
        _MaxEntries = value;
      }
    }
    private static int _MaxEntries = MinEntries;
    #endregion public static properties

    #region public needs to be known fields
    /// <summary>
    /// Folder of the log and its rotated copies, set by Initialize and reused by PruneEventLog for
    /// backup names.
    /// </summary>
    public string FilePath { get; private set; }
    public string FullFileName { get; private set; }
    public bool Enabled;
    #endregion public needs to be known fields

    #region public user fields
    /// <summary>
    /// Read when Initialize opens the file, and UserFileName also by PruneEventLog; null or empty
    /// selects the default, and later changes reach the open file only after Cleanup and
    /// Initialize.
    /// </summary>
    public string UserMainFolder;
    public string UserSubFolder;
    public string UserFileName;
    #endregion public fields

    #region consts
    /// <summary>
    /// Keys are matched case-insensitively at the start of a line, so text that is already labelled
    /// is not labelled twice; both prefixes are nine characters wide.
    /// </summary>
    private const string WarningKey = "WARNING:";
    private const string WarningPrefix = "WARNING: ";
    private const string ErrorKey = "ERROR:";
    private const string ErrorPrefix = "ERROR:   ";
    #endregion consts

    #region private fields
    /// <summary>
    /// Gates Add and AddLines; it is set only after the file was opened and the listener
    /// registered, and it is cleared by Cleanup.
    /// </summary>
    private bool IsInitialized;
    private bool bIsDisposed;

    private FileStream FileLogStream;
    private System.Diagnostics.TextWriterTraceListener FileLogListener;

    public bool BackupStartsWithFileName;
    public bool AllowBlankLines;

    /// <summary>
    /// Lines written since the file was opened or rotated, blank ones included; it is compared with
    /// MaxEntries before each message.
    /// </summary>
    private int NumEntries;

    // too small results in constant overwriting of the files. This can cause
    // problems for the automated installer to generate the correct files
    private const int MinEntries = 4096;
    public bool MustSpecifySubFolder = true;

    private bool bAppliedAllowEveryoneFullControlRule;
    #endregion private fields

    #region ctr
    /// <summary>
    /// Constructor
    /// </summary>
    public FileLogLocal()
    {
      UserMainFolder = null;
      UserSubFolder = null;
      UserFileName = null;

      Enabled = true;
    }
    #endregion ctr

    #region public methods

    /// <summary>
    /// Returns true when already initialised or on success. Any exception while building the path,
    /// creating the folder or opening the file leaves the object uninitialised and returns false,
    /// so the call can be retried.
    /// </summary>
    public bool Initialize()
    {
      bool bRetval = true;

      if (!IsInitialized)
      {
        // Cleared so that an instance reopened after Cleanup can be cleaned up again.
        bIsDisposed = false;

        FileLogStream = null;
        FileLogListener = null;
        NumEntries = 0;
        TimeStamp = new CTimeStamp(CTimeStamp.TSLEGACYLOGFORMAT);

        try
        {
          // Figure out where to put the file...
          if (!string.IsNullOrEmpty(UserMainFolder))
          {
            FilePath = UserMainFolder;
          }
          else
          {
            FilePath = DefaultMainFolder;
          }

          if (!string.IsNullOrEmpty(UserSubFolder))
          {
            FilePath = System.IO.Path.Combine(FilePath, UserSubFolder);
          }
          else if (MustSpecifySubFolder)
          {
            FilePath = System.IO.Path.Combine(FilePath, DefaultSubFolder);
          }

          // Assure that the folder exists...
          if (!System.IO.Directory.Exists(FilePath))
          {
            System.IO.Directory.CreateDirectory(FilePath);
          }

          if (!string.IsNullOrEmpty(UserFileName))
          {
            FullFileName = System.IO.Path.Combine(FilePath, UserFileName);
          }
          else
          {
            FullFileName = System.IO.Path.Combine(FilePath, DefaultFileName);
          }

          // Called before the stream is opened and, through the flag in AllowEveryoneFullControl,
          // once per instance; it sits inside the try, so if it throws, Initialize returns false.
          AllowEveryoneFullControl(FullFileName);


          // Append mode creates a missing file and writes at its end; FileShare.ReadWrite lets
          // other handles read and write the file meanwhile.
          FileLogStream = new FileStream(FullFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
          FileLogListener = new System.Diagnostics.TextWriterTraceListener(FileLogStream);
          FileLogListener.Name = "FileLogListener";

          // AutoFlush makes every line reach the file as soon as it is written.
          if (FileLogListener.Writer is StreamWriter)
          {
            StreamWriter SWriter = (StreamWriter)FileLogListener.Writer;
            SWriter.AutoFlush = true;

            if (SWriter.BaseStream.CanSeek)
            {
              SWriter.BaseStream.Seek(0, SeekOrigin.End);
            }
          }

          // Because the listener is global, Trace output from anywhere in the process also lands
          // in this file, but only AddLines counts toward NumEntries.
          System.Diagnostics.Trace.Listeners.Add(FileLogListener);

          IsInitialized = true;
        }
        catch
        {
          FileLogStream = null;
          FileLogListener = null;
          bRetval = false;
          IsInitialized = false;
        }

        // Set even when opening failed; it is process-wide and makes every Trace write flush all
        // listeners.
        System.Diagnostics.Trace.AutoFlush = true;
      }

      return bRetval;
    }

    /// <summary>
    /// Does nothing unless the log is open. Calling it after a rotation restores per-line flushing
    /// on the writer that PruneEventLog created.
    /// </summary>
    public void AutoSeekEnd()
    {
      if (FileLogStream != null && FileLogListener != null && FileLogListener.Writer != null && FileLogListener.Writer is StreamWriter)
      {
        System.IO.StreamWriter SWriter = (StreamWriter)FileLogListener.Writer;
        SWriter.AutoFlush = true;

        if (SWriter.BaseStream.CanSeek)
        {
          SWriter.BaseStream.Seek(0, SeekOrigin.End);
        }
      }
    }

    /// <summary>
    /// The result and message from FileProperties are ignored; the flag is set whether or not the
    /// change took effect.
    /// </summary>
    private void AllowEveryoneFullControl(string FileName)
    {
      if (!bAppliedAllowEveryoneFullControlRule)
      {
        string ExMsg;

        FileProperties.AllowEveryoneFullControl(FileName, out ExMsg);

        bAppliedAllowEveryoneFullControlRule = true;
      }
    }

    /// <summary>
    /// Opens or creates the file in append mode and writes one "// " line. Errors while closing are
    /// swallowed, but an error while opening reaches the caller.
    /// </summary>
    private static void CreateFile(string FileName)
    {
      FileStream FS = null;
      StreamWriter SWriter = null;
      try
      {
        FS = new System.IO.FileStream(FileName, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
        SWriter = new System.IO.StreamWriter(FS);
        SWriter.WriteLine("// ");
      }
      finally
      {
        try
        {
          if (SWriter != null)
          {
            SWriter.Flush();
            SWriter.Close();
          }
        }
        catch
        {
        }

        try
        {
          if (FS != null)
          {
            FS.Close();
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Event-handler form; the sender is ignored.
    /// </summary>
    public void Add(object sender, MsgEventArgs args)
    {
      if (this.Enabled)
      {
        this.Add(args);
      }
    }

    /// <summary>
    /// Silently drops the message when logging is disabled or not initialised, when the argument is
    /// null, for the ClearAll, BeginUpdate and EndUpdate commands, and when the text is empty.
    /// </summary>
    public void Add(MsgEventArgs o)
    {
      if (!Enabled)
      {
        return;
      }

      if (!this.IsInitialized)
      {
        return;
      }

      if (o == null)
      {
        return;
      }
      else if (o.cmd == MsgCmd.ClearAll)
      {
        return;
      }
      else if (o.cmd == MsgCmd.BeginUpdate)
      {
        return;
      }
      else if (o.cmd == MsgCmd.EndUpdate)
      {
        return;
      }
      else if (String.IsNullOrEmpty(o.msg))
      {
        return;
      }

      // Exceptions from rotation or writing are swallowed here, so logging never throws to the
      // caller.
      try
      {
        // Error gets the ERROR label, Caution gets WARNING, and every other category is written
        // without a label.
        switch (o.mct)
        {
          case MsgCategory.Error:
            AddLines(o.msg, System.Diagnostics.EventLogEntryType.Error);
            break;

          case MsgCategory.Caution:
            AddLines(o.msg, System.Diagnostics.EventLogEntryType.Warning);
            break;

          default:
            AddLines(o.msg, System.Diagnostics.EventLogEntryType.Information);
            break;
        }
      }
      catch
      {
      }
    }

    private void AddLines(string Message, EventLogEntryType EventType)
    {
      if (FileLogListener == null)
      {
        return;
      }

      if (!IsInitialized)
      {
        return;
      }

      if (string.IsNullOrEmpty(Message))
      {
        return;
      }

      // Runs once per message, outside the try below. With MaxEntries 4096 and 4095 lines written,
      // a 10-line message is written whole (4105), and the next message rotates.
      PruneEventLog();

      TimeStamp.Update();

      string[] lines = null;

      // "a\r\n\r\nb" becomes ["a","b"] here, while with AllowBlankLines it becomes "a\n\nb" and
      // splits to ["a","","b"].
      if (!AllowBlankLines)
      {
        lines = Message.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
      }
      else
      {
        // Each CR/LF pair is folded to one \n so that it yields one break, not an extra empty
        // line; a lone \r still breaks the line.
        Message = Message.Replace("\r\n", "\n");
        Message = Message.Replace("\n\r", "\n");
        lines = Message.Split(new char[] { '\n', '\r' }, StringSplitOptions.None);
      }


      try
      {
        string Stamp = TimeStamp.Get();

        foreach (string item in lines)
        {
          string Prefix = "";

          // Blank lines get no label, so each is written as the stamp and a space.
          if (!string.IsNullOrEmpty(item))
          {
            if (EventType == System.Diagnostics.EventLogEntryType.Error)
            {
              // For an Error, "disk full" is written as "ERROR:   disk full", while "error: disk
              // full" is kept as is.
              if (!item.StartsWith(ErrorKey, System.StringComparison.InvariantCultureIgnoreCase))
              {
                Prefix = ErrorPrefix;
              }
            }
            else if (EventType == System.Diagnostics.EventLogEntryType.Warning)
            {
              if (!item.StartsWith(WarningKey, System.StringComparison.InvariantCultureIgnoreCase))
              {
                Prefix = WarningPrefix;
              }
            }
          }

          StringBuilder sb = new StringBuilder();

          //Stamp,severity,entry
          sb.AppendFormat("{0} {1}{2}", Stamp, Prefix, item);

          FileLogListener.WriteLine(sb.ToString());

          NumEntries++;
        }

        FileLogListener.Flush();
      }
      catch (SystemException)
      {
        //This will cause subsequent calls to FileLogListener to operate like no-ops
        System.Diagnostics.Trace.Listeners.Remove(FileLogListener);
        FileLogListener = null;
      }
    }

    /// <summary>
    /// Flushes, unregisters and closes the log; a second call does nothing until Initialize resets
    /// bIsDisposed.
    /// </summary>
    public void Cleanup()
    {
      if (!bIsDisposed)
      {
        if (FileLogListener != null)
        {
          FileLogListener.Flush();
          System.Diagnostics.Trace.Listeners.Remove(FileLogListener);
          FileLogListener.Close();
          FileLogListener = null;
        }

        // CanWrite is false for a closed stream, so the stream is flushed and closed only if
        // closing the listener left it open.
        if (FileLogStream != null && FileLogStream.CanWrite)
        {
          FileLogStream.Flush();
          FileLogStream.Close();
        }

        FileLogStream = null;

        IsInitialized = false;

        bIsDisposed = true;
      }

      return;
    }
    #endregion public methods

    #region private
    /// <summary>
    /// When the entry count passes MaxEntries, the current file is renamed to
    /// "[name_]yyyy_MM_dd_HH_mm_ss.txt" in the same folder and the log starts again on a fresh
    /// file. A listener left closed by a failed reopen is reopened at the next message.
    /// </summary>
    private bool PruneEventLog()
    {
      // Strictly greater, so apart from the closed-writer case a file holds at least MaxEntries +
      // 1 lines before it rotates.
      if (NumEntries > MaxEntries || FileLogListener.Writer == null)
      {
        FileLogListener.Flush();
        System.Diagnostics.Trace.Listeners.Remove(FileLogListener);
        FileLogListener.Close();

        // The invariant culture keeps the backup name independent of locale; two rotations in the
        // same second produce the same name.
        string FileStamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss", CultureInfo.InvariantCulture);
        string Prefix = "";
        try
        {
          // The prefix comes only from UserFileName, so with the default file name backups carry
          // the timestamp alone even when BackupStartsWithFileName is set.
          if (BackupStartsWithFileName && !string.IsNullOrEmpty(UserFileName))
          {
            Prefix = Path.GetFileNameWithoutExtension(UserFileName);
            if (!string.IsNullOrEmpty(Prefix))
            {
              Prefix += "_";
            }
          }
        }
        catch
        {
        }


        string NewFileName = Path.Combine(FilePath, (Prefix + FileStamp + ".txt"));

        try
        {
          File.Move(FullFileName, NewFileName);
        }
        catch
        {
          // When the rename fails, the stream below appends to the same file, and the next rename
          // waits for the raised limit, for example 8192 lines instead of 4096.
          MaxEntries += MinEntries;
        }

        // Unlike Initialize, this stream is opened without AutoFlush on the writer.
        FileLogStream = new FileStream(FullFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        FileLogListener = new System.Diagnostics.TextWriterTraceListener(FileLogStream);
        FileLogListener.Name = "FileLogListener";

        System.Diagnostics.Trace.Listeners.Add(FileLogListener);

        // Counting restarts even when the rename failed and the old lines are still in the file.
        NumEntries = 0;
      }

      return true;
    }
    #endregion private
  }
}
