/*
 * Carries one log message or control command to subscribers such as the file logger, with
 * properties fixed at construction. Every constructor stamps the local time and takes the next
 * number from a static counter shared by all instances, so msgID follows creation order. The
 * command constructor makes an Info record with empty text, and the others set cmd to None and the
 * class to Log unless one is given. CreateMessage builds a message from a loose argument list.
 */
using System;
using System.Collections;

namespace UtilityCommon
{
  public class MsgEventArgs
  {
    public MsgCmd cmd { get; private set; }
    public MsgClass mcl { get; private set; }
    public MsgCategory mct { get; private set; }
    public string msg { get; private set; }
    public bool bold { get; private set; }
    public object link { get; private set; }
    public DateTime time { get; private set; }
    public int msgID { get; private set; }

    /// <summary>
    /// Shared by every instance; the first message created gets msgID 0.
    /// </summary>
    static int Count = 0;

    public MsgEventArgs(MsgCmd _cmd)
    {
      cmd = _cmd;
      mcl = MsgClass.None;
      mct = MsgCategory.Info;
      msg = "";
      bold = false;
      link = null;
      time = DateTime.Now;
      msgID = Count++;
    }

    public MsgEventArgs(object _link, MsgCategory _mct, string _msg)
    {
      cmd = MsgCmd.None;
      mcl = MsgClass.Log;
      mct = _mct;
      msg = _msg;
      bold = false;
      link = _link;
      time = DateTime.Now;
      msgID = Count++;
    }
    public MsgEventArgs(MsgCategory _mct, string _msg, bool _bold)
    {
      cmd = MsgCmd.None;
      mcl = MsgClass.Log;
      mct = _mct;
      msg = _msg;
      bold = _bold;
      link = null;
      time = DateTime.Now;
      msgID = Count++;
    }
    public MsgEventArgs(object _link, MsgCategory _mct, string _msg, bool _bold)
    {
      cmd = MsgCmd.None;
      mcl = MsgClass.Log;
      mct = _mct;
      msg = _msg;
      bold = _bold;
      link = _link;
      time = DateTime.Now;
      msgID = Count++;
    }
    public MsgEventArgs(MsgCategory _mct, string _msg)
    {
      cmd = MsgCmd.None;
      mcl = MsgClass.Log;
      mct = _mct;
      msg = _msg;
      bold = false;
      link = null;
      time = DateTime.Now;
      msgID = Count++;
    }

    public MsgEventArgs(MsgClass _mcl, MsgCategory _mct, string _msg)
    {
      cmd = MsgCmd.None;
      mcl = _mcl;
      mct = _mct;
      msg = _msg;
      bold = false;
      link = null;
      time = DateTime.Now;
      msgID = Count++;
    }

    public MsgEventArgs(object _link, MsgClass _mcl, MsgCategory _mct, string _msg)
    {
      cmd = MsgCmd.None;
      mcl = _mcl;
      mct = _mct;
      msg = _msg;
      bold = false;
      link = _link;
      time = DateTime.Now;
      msgID = Count++;
    }

    /// <summary>
    /// Returns null when no non-empty message string is found. If formatting throws, it returns an
    /// Error message that names the category and the exception text.
    /// </summary>
    public static MsgEventArgs CreateMessage(MsgCategory msgCategory, params Object[] args)
    {
      try
      {
        object linkArg = null;
        string msg = null;
        string formattedMsg;
        bool bold = false;

        ArrayList msgArgs = Params.ToArrayList(args);

        if (msgArgs.Count > 0)
        {
          // A leading null or int becomes the link, so (Info, 5, "Copied {0} files", 3) gives link
          // 5 and text "Copied 3 files".
          if (msgArgs[0] == null || msgArgs[0] is Int32)
          {
            linkArg = msgArgs[0];
            msgArgs.RemoveAt(0);
          }
        }

        if (msgArgs.Count > 0 && msgArgs[0] is string)
        {
          msg = (string)msgArgs[0];
          msgArgs.RemoveAt(0);
        }

        if (String.IsNullOrEmpty(msg))
        {
          return null;
        }

        // A single remaining bool sets bold only when the text has no "{0"; ("Done", true) stays
        // "Done" with bold set, while ("Flag {0}", true) formats the bool into the text.
        if (msgArgs.Count == 1 && msgArgs[0] is bool && !msg.Contains("{0"))
        {
          bold = (bool)msgArgs[0];
          msgArgs.RemoveAt(0);
        }

        if (msgArgs.Count == 0)
        {
          formattedMsg = msg;
        }
        else
        {
          formattedMsg = String.Format(msg, Params.FromArrayList(msgArgs));
        }

        return new MsgEventArgs(linkArg, msgCategory, formattedMsg, bold);
      }
      catch (Exception exp)
      {
        string str = string.Format("Unable to create {0} message. {1}", msgCategory, exp.Message);
        return new MsgEventArgs(null, MsgCategory.Error, str);
      }
    }
  }
}
