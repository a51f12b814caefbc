using System;
using System.Threading;
using System.Windows.Forms;

namespace UtilityCommon
{
    static class Program
    {
        private static string Title = "Application Error";

        [STAThread]
        static int Main(string[] args)
        {
            try
            {
                // Winform init
                CompilerDetectorForm.ExitCode = -1;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // SetUnhandledExceptionMode must run before any window is created, so it stays
                // ahead of Application.Run; CatchException routes UI-thread exceptions to
                // Application_ThreadException instead of ending the process.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // Create and run the form
                Application.Run(new CompilerDetectorForm(args));
            }
            catch (Exception ex)
            {
                Errors.Critical(ex.Message + "\n\nMethod: " + ex.TargetSite?.ToString()
                    + "\n\nStackTrace:\n\n" + ex.StackTrace, Title);
                // Any exception escaping Run reports -1 to the caller, even if the form had set
                // another exit code.
                CompilerDetectorForm.ExitCode = -1;
            }
            return CompilerDetectorForm.ExitCode;
        }

        // Handle the UI exceptions by throwing up a messagebox, with info
        // and appropriate options.  If the user aborts, the application exits.
        // Retry/Ignore just drop back, and the program continues.
        static void Application_ThreadException(Object sender, ThreadExceptionEventArgs te)
        {
            // Default result is Abort
            DialogResult result = DialogResult.Abort;
            try
            {
                // Silent exceptions are not displayed
                bool showError = true;
                if (te != null)
                {
                    Exception ex = te.Exception;
                    // The exact type is compared, so a class derived from SilentException is still
                    // shown.
                    if (ex != null && ex.GetType() == typeof(SilentException))
                    {
                        showError = false;
                    }
                }
                if (showError)
                {
                    string crlf = Environment.NewLine;
                    string ex = ExceptionDetails.Get(te);
                    ex += crlf + crlf + "Select Abort to quit" + crlf + "Select Retry or Ignore to continue";
                    result = MessageBox.Show(ex, Title, MessageBoxButtons.AbortRetryIgnore);
                }
            }
            catch
            {
                // Exceptions will mostly probably fail because of the corrupted state that got us here
            }
            finally
            {
                // Exit the program
                if (result == DialogResult.Abort)
                {
                    // Abort is also the result when showing the dialog itself throws, so a failure
                    // here ends the run rather than looping on a corrupted state.
                    Application.Exit();
                }
            }
        }

        // Handle non-UI exceptions by showing a messagebox with the details.
        static void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs ue)
        {
            try
            {
                string s = ExceptionDetails.Get(ue);
                // When IsTerminating is true the process ends after this handler returns, whatever
                // the user clicks.
                string title = ue.IsTerminating ? "Fatal Application Error" : "Error";

                // DefaultDesktopOnly shows the box with no owner window, since the failing thread
                // may have no usable UI.
                MessageBox.Show(s, title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            catch
            {
                // Nothing else to do...
            }
        }
    }
}
