using System.Collections.Generic;

namespace UtilityCommon
{
    /// <summary>
    /// Keeps the actions that message lines link to. A message's link is the index that Register
    /// returned, so a right-click on the line can run its action.
    /// </summary>
    public static class ActionMgr
    {
        private static readonly List<ActionWarn> Actions = new List<ActionWarn>();

        public static int Register(object action)
        {
            Actions.Add(action as ActionWarn);
            return Actions.Count - 1;
        }

        /// <summary>
        /// Runs the action the link names. A link that names no action (such as -1, which a used
        /// line carries) does nothing and returns false.
        /// </summary>
        public static bool Execute(object link)
        {
            if (link is int index && index >= 0 && index < Actions.Count && Actions[index] != null)
            {
                Actions[index].Execute();
                return true;
            }
            return false;
        }
    }
}
