using System.Windows.Forms;
using UtilityCommon.Advanced;
using System.Security;
using System.Management;

namespace UtilityCommon
{
    /// <summary>
    /// Interface for a class that can help detect and resolve conflicts.
    /// </summary>
    public interface IMedic
    {
        /// <summary>
        /// The three members have no parameters or return values, so implementations keep their
        /// results in their own state between calls.
        /// </summary>
        void Detect();
        /// <summary>
        /// Relies on state left by Detect, so it should be called after Detect.
        /// </summary>
        void GetConflicts();
        /// <summary>
        /// Shows whatever GetConflicts left behind, so it comes last of the three.
        /// </summary>
        void Display();
    }


}
