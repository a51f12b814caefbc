using System.ComponentModel;

namespace UtilityCommon
{
    /// <summary>
    /// An enumeration of artitrary message classes/categories.
    /// </summary>
    public enum MsgCategory
    {
        /// <summary>
        /// The ordinals are implicit, from Info = 0 up to Category = 9. Inserting a member shifts
        /// every later value, so any code that stores these or compares them as numbers changes
        /// meaning.
        /// </summary>
        Info,
        Status,
        User,
        Hint,
        Debug,
        Gray,
        Caution,
        Error,
        Critical,
        /// <summary>
        /// Category is the last member, so its ordinal is the number of real categories above it.
        /// </summary>
        Category
    }

    /// <summary>
    /// An enumeration of messenger categories.
    /// </summary>
    public enum MsgClass
    {
        /// <summary>
        /// Log is ordinal 0, so it is the value of an uninitialised MsgClass field, not None.
        /// </summary>
        Log,
        None,
        Misc
    }

    /// <summary>
    /// An enumeration of messenger commands.
    /// </summary>
    public enum MsgCmd
    {
        /// <summary>
        /// None is ordinal 0, so a default MsgCmd means no command.
        /// </summary>
        None,
        ClearAll,
        /// <summary>
        /// BeginUpdate and EndUpdate are separate commands, so a handler has to keep track of the
        /// pairing itself.
        /// </summary>
        BeginUpdate,
        EndUpdate,
        Update,
        NonVisible,
        Visible
    }

    /// <summary>
    /// A delegate type for hooking up MsgEventArgs notifications.
    /// </summary>
    public delegate void MsgEventHandler(object sender, UtilityCommon.MsgEventArgs args);

}
