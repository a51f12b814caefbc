using System;
using System.Windows.Forms;

namespace UtilityCommon
{
    public static class Errors
    {
        /// <summary>
        /// The last-chance error box.
        /// </summary>
        public static void Critical(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Reports an error in the messages without rethrowing it.
        /// </summary>
        public static void Handle(object link, Exception ex)
        {
            BaseMessaging.ShowMsg(new MsgEventArgs(link, MsgCategory.Error, ex.Message));
        }
    }
}
