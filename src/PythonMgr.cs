/*
 * Finds the default Python 3 version by running the py launcher and reports it through a static
 * message event. Detect runs a one-line script through RunPy, which starts the process with
 * redirected output, collects stdout and stderr into shared StringBuilders through asynchronous
 * handlers, waits about a second, and returns the cleaned stdout lines. Each line that parses as a
 * Version above 0.0.0 becomes a PyVersionInfo in PyVersions, which IsInstalledOrBetter searches
 * and Display lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;


namespace UtilityCommon
{
/// <summary>
/// Holds one detected Python version; IsValid is false for null or for anything not greater than
/// 0.0.0.
/// </summary>
public class PyVersionInfo
{
    #region Properties
    public Version VersionNumber { get; private set; }

    public bool IsValid
    {
        get
        {
            // Version treats unset parts as -1, so "0.0" (build -1) is below 0.0.0 and invalid, as
            // is 0.0.0 itself, while "3.11.4" is valid.
            if (VersionNumber != null && VersionNumber.CompareTo(new Version(0, 0, 0)) > 0)
            {
                return true;
            }
            return false;
        }
    }
    #endregion Properties

    public PyVersionInfo(Version _version)
    {
        VersionNumber = _version;
    }

    /// <summary>
    /// Trims the line and accepts it only if Version.TryParse succeeds, which needs two to four
    /// numeric parts: "3.11.4" works, while "3" or "Python 3.11" return null, as do null or blank
    /// lines.
    /// </summary>
    public static PyVersionInfo Extract(string Line)
    {
        try
        {
            if (!string.IsNullOrEmpty(Line))
            {
                Line = Line.Trim();
                if (!string.IsNullOrEmpty(Line))
                {
                    {
                        Version TestVersion = null;
                        if (Version.TryParse(Line, out TestVersion) == true)
                        {
                            return new PyVersionInfo(TestVersion);
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return null;
    }
}

public class PyManager : IMedic
{
    public delegate void MsgEventHandler(object sender, MsgEventArgs args);
    public static event MsgEventHandler MsgEvent;

    #region Fields

    protected static string Tab1 = "   ";

    /// <summary>
    /// Static switch for the progress messages from Detect and RunPy; Display output is not
    /// affected by it.
    /// </summary>
    public static bool bShowDetectMessages = true;
    #endregion Fields

    #region Properties

    /// <summary>
    /// Detect appends without clearing, so calling it again adds the same version a second time.
    /// </summary>
    private List<PyVersionInfo> PyVersions = new List<PyVersionInfo>();

    #endregion Properties
    /// <summary>
    /// Empty or unparsable text returns false instead of throwing.
    /// </summary>
    public bool IsInstalledOrBetter(string SomeVersion)
    {
        if (!string.IsNullOrEmpty(SomeVersion))
        {
            {
                Version TestVersion = null;
                if (Version.TryParse(SomeVersion, out TestVersion) == true)
                {
                    return IsInstalledOrBetter(TestVersion);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any valid detected version is at least SpecifiedVersion: a request of "3.8" is met
    /// by 3.8.10, since an unset build (-1) sorts below 10, but "3.10" is not met by 3.9.7, because
    /// minor numbers compare numerically.
    /// </summary>
    public bool IsInstalledOrBetter(Version SpecifiedVersion)
    {
        if (SpecifiedVersion != null)
        {
            if (PyVersions != null && PyVersions.Count > 0)
            {
                foreach (PyVersionInfo pyVersionInfo in PyVersions)
                {
                    if(pyVersionInfo != null)
                    {
                        if ((pyVersionInfo.IsValid) == true)
                        {
                            if (pyVersionInfo.VersionNumber.CompareTo(SpecifiedVersion) >= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs Command with Options and returns its stdout as cleaned lines; a process that cannot
    /// start or prints nothing gives no lines.
    /// </summary>
    private string[] RunPy(string Command, string Options, string Verb)
    {
        string[] Results = new string[0];

        try
        {
            string Stdout = "";

            try
            {
                if(bShowDetectMessages == true)
                {
                    ShowInfo(string.Format("{0}{1} {2}", Tab1, Command, Options));
                }

                // Fresh buffers for each call; the handlers append to these fields, so they must
                // be assigned before Start and the Begin*ReadLine calls.
                sbStandardOutput = new StringBuilder();
                sbStandardError = new StringBuilder();

                Process NewProcess = new Process();
                // Redirecting stdout and stderr requires UseShellExecute to be false;
                // CreateNoWindow keeps the console hidden.
                NewProcess.StartInfo.UseShellExecute = false;
                NewProcess.StartInfo.RedirectStandardError = true;
                NewProcess.StartInfo.RedirectStandardOutput = true;

                NewProcess.StartInfo.FileName = Command;
                if (!string.IsNullOrEmpty(Options))
                {
                    NewProcess.StartInfo.Arguments = Options;
                }

                if (!string.IsNullOrEmpty(Verb))
                {
                    NewProcess.StartInfo.Verb = Verb;
                }

                NewProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                NewProcess.StartInfo.CreateNoWindow = true;

                // Handlers are attached before Start, since asynchronous reading raises an event
                // for each line as it arrives, on threads other than this one.
                NewProcess.OutputDataReceived += OutputDataReceivedDelegate;
                NewProcess.ErrorDataReceived += ErrorDataReceivedDelegate;

                NewProcess.Start();

                NewProcess.BeginOutputReadLine();
                NewProcess.BeginErrorReadLine();

                // Account for timer event allowed to catch stdio
                System.Threading.Thread.Sleep(10);

                // Wait for process to exit -- up to 1 second only
                for (int i = 0; i < 10; i++)
                {
                    // After the initial 10 ms, ten polls of 100 ms limit the wait to roughly one
                    // second; a process still running after that is killed below.
                    if (NewProcess.HasExited == true)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                }

                // Once the process has exited, wait until its redirected output has been delivered.
                if (NewProcess.HasExited == true)
                {
                    NewProcess.WaitForExit();
                }

                // Async reading stops here, so output arriving after this point, for example from
                // a process about to be killed, is not appended.
                NewProcess.CancelOutputRead();
                NewProcess.CancelErrorRead();

                if (NewProcess.HasExited == false)
                {
                    try
                    {
                        NewProcess.Kill();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception es)
            {
                string ErrorMsg = es.Message;
            }
            
            // Whatever output was gathered is parsed even when the block above threw.
            Stdout = sbStandardOutput.ToString();
            string Stderr = sbStandardError.ToString();

            Results = ExtractPyVersionLines(Stdout);
        }
        catch
        {
        }

        return Results;
    }
    private StringBuilder sbStandardOutput;
    private StringBuilder sbStandardError;


    /// <summary>
    /// Each non-empty line is appended with an extra "\n" besides AppendLine's own line end, so
    /// blank lines sit between entries; null Data, which marks end of stream, is skipped.
    /// </summary>
    private void OutputDataReceivedDelegate(object sender, DataReceivedEventArgs e)
    {
        try
        {
            if (e != null)
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    sbStandardOutput.AppendLine(e.Data + "\n");
                }
            }
        }
        catch
        {
        }
    }

    private void ErrorDataReceivedDelegate(object sender, DataReceivedEventArgs e)
    {
        try
        {
            if (e != null)
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    sbStandardError.AppendLine(e.Data + "\n");
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Trims each line from Strings.ToLines and replaces tabs with Tab1 before Strings.RemoveNulls;
    /// when ToLines yields nothing, its result is returned unchanged.
    /// </summary>
    string[] ExtractPyVersionLines(string Stdout)
    {
        string[] Lines = Strings.ToLines(Stdout);
        if (!Strings.IsNullOrEmpty(Lines))
        {
            for (int line = 0; line < Lines.Length; line++)
            {
                Lines[line] = Lines[line].Trim();
                Lines[line] = Lines[line].Replace("\t", Tab1);
            }

            Lines = Strings.RemoveNulls(Lines);
        }
        return Lines;
    }

    public void Detect()
    {
        if(bShowDetectMessages)
        {
            ShowInfo("Detecting Py versions");
        }

        // Use py.exe command to get the default Python 3 version
        string[] script = RunPy("py", "-3 -c \"import sys; print(*sys.version_info[:3], sep = '.')\"", "");
        // The script prints the first three sys.version_info fields joined by dots, e.g. 3, 11, 4
        // as "3.11.4"; blank lines, lines that do not parse and versions not above 0.0.0 are
        // ignored.
        if (!Strings.IsNullOrEmpty(script))
        {
            foreach (string s in script)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    PyVersionInfo ver = PyVersionInfo.Extract(s);
                    if (ver != null)
                    {
                        if (ver.IsValid == true)
                        {
                            PyVersions.Add(ver);
                        }
                    }
                }
            }
        }
    }

    public void GetConflicts()
    {
    }

    /// <summary>
    /// Raises at once, without caching, a blank line and a bold "Python" header, then "&lt;not
    /// detected&gt;" if the list is empty, otherwise one indented line per detected version.
    /// </summary>
    public void Display()
    {
        ShowLine();
        ShowInfo("Python", true);
        if (PyVersions.Count == 0)
        {
            ShowInfo(Tab1 + "<not detected>");
        }
        foreach (PyVersionInfo pyVersionInfo in PyVersions)
        {
            ShowInfo(Tab1 + pyVersionInfo.VersionNumber);
        }
    }
    private void ShowLine(ArrayList m)
    {
        if (m != null)
        {
            m.Add(new MsgEventArgs(MsgCategory.Info, " "));
        }
    }

    private void ShowInfo(ArrayList m, string msg, bool IsBold)
    {
        if (m != null)
        {
            m.Add(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
        }
    }

    private void ShowInfo(ArrayList m, string msg)
    {
        if (m != null)
        {
            m.Add(new MsgEventArgs(MsgCategory.Info, msg));
        }
    }

    /// <summary>
    /// Invokes the static MsgEvent with this as sender; exceptions from subscribers are swallowed.
    /// </summary>
    protected void OnMsg(MsgEventArgs args)
    {
        try
        {
            if (MsgEvent != null && args != null)
            {
                MsgEvent(this, args);
            }
        }
        catch
        {
        }
    }

    private void ShowMsg(MsgEventArgs args)
    {
        OnMsg(args);
    }

    private void ShowLine()
    {
        ShowMsg(new MsgEventArgs(MsgCategory.Info, " "));
    }

    private void ShowInfo(string msg, bool IsBold)
    {
        ShowMsg(new MsgEventArgs(MsgCategory.Info, msg, IsBold));
    }

    private void ShowInfo(string msg)
    {
        ShowMsg(new MsgEventArgs(MsgCategory.Info, msg));
    }

    protected void ShowError(object link, string msg)
    {
        ShowMsg(new MsgEventArgs(link, MsgCategory.Error, msg));
    }

    private void ShowCaution(string msg)
    {
        ShowMsg(new MsgEventArgs(MsgCategory.Caution, msg));
    }

    private void ShowHint(string msg)
    {
        ShowMsg(new MsgEventArgs(MsgCategory.Hint, msg));
    }
}
}
