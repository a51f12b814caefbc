namespace UtilityCommon
{

    /// <summary>
    /// An enumeration of display modes.
    /// </summary>
    public enum eShowMode
    {
        /// <summary>
        /// Always is ordinal 0, so an uninitialised eShowMode field shows every time.
        /// </summary>
        Always,
        /// <summary>
        /// Showing only once needs a record of the earlier showing kept outside this enum.
        /// </summary>
        OnceOnly,
        Never
    }

}
