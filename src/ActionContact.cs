namespace UtilityCommon
{
    /// <summary>
    /// An action that shows whom to contact when the cause of a conflict is unclear.
    /// </summary>
    public class ActionContact : ActionWarn
    {
        public ActionContact()
            : base("The cause of this problem could not be determined.\n\nPlease contact " + PeltetixInfo.Auto + " for help.")
        {
        }
    }
}
