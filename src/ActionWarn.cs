using System.Windows.Forms;

namespace UtilityCommon
{
    /// <summary>
    /// An action that shows its advice text to the user.
    /// </summary>
    public class ActionWarn
    {
        public string Text { get; private set; }

        public ActionWarn(string text)
        {
            Text = text;
        }

        public virtual void Execute()
        {
            MessageBox.Show(Text, "Advice", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
