/*
 * Sends the release catalogs' messages, which come from static code, to the static MsgEvent with a
 * null sender. Handler exceptions are dropped, so reporting never fails the caller.
 */
namespace UtilityCommon
{
    /// <summary>
    /// Messages of the static release catalogs.
    /// </summary>
    public class BaseMessaging
    {
        public static event MsgEventHandler MsgEvent;

        public static void ShowMsg(MsgEventArgs args)
        {
            try
            {
                MsgEventHandler handler = MsgEvent;
                if (handler != null && args != null)
                {
                    handler(null, args);
                }
            }
            catch
            {
            }
        }

        public static void ShowError(string msg)
        {
            ShowMsg(new MsgEventArgs(MsgCategory.Error, msg));
        }

        /// <summary>
        /// The format follows string.Format rules, so a literal brace must be doubled.
        /// </summary>
        public static void ShowError(string format, params object[] args)
        {
            ShowError(string.Format(format, args));
        }
    }
}
