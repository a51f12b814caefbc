using System.Collections.Generic;

namespace UtilityCommon
{
    /// <summary>
    /// The conflict lines of one detector, each linked to the action registered for it.
    /// </summary>
    public class ConflictList : List<MsgEventArgs>
    {
        public void Add(int link, string text)
        {
            Add(new MsgEventArgs(link, MsgCategory.Error, text));
        }
    }
}
