/*
 * Finds the installed PowerShell version from two sources and reports it. Detect reads
 * PowerShellVersion from the engine key in the 32-bit view of HKLM, then runs powershell with
 * $psversiontable and scans the captured output for the PSVersion line. When both sources give
 * text, the greater parsed version wins; otherwise the non-empty one is kept in PSVersion, which
 * Display prints. Output capture relies on two StringBuilder fields shared between RunPowershell
 * and the event handlers, so runs on one instance must not overlap.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Policy;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

namespace UtilityCommon
{
    public class PowerShellInfo : BaseInfo, IMedic
    {
        public static readonly string HEADING_TITLE = "PowerShell";
        public string PSVersion { get; private set; }
        /// <summary>
        /// Turns the progress lines from Detect and RunPowershell on or off.
        /// </summary>
        public bool bShowDetectMessages = true;
        /// <summary>
        /// Replaced at the start of each run and filled by the output handlers, which are raised on
        /// another thread as lines arrive.
        /// </summary>
        StringBuilder sbStandardOutput;
        StringBuilder sbStandardError;
        static readonly string VERB_RUNAS = "runas";
        const string VERB_NONE = null;
        public PowerShellInfo() : base()
        {
            bShowDetectMessages = true;
            PSVersion = "";
        }

        public override void Detect()
        {
            if (bShowDetectMessages)
            {
                ShowInfo(string.Format("Detecting {0}", HEADING_TITLE));
            }
            RegistryKey hkey = null;
            RegistryKey wsckey = null;
            string versionText = "";
            string psTableOutput = "";
            try
            {
                // Reads the 32-bit registry view only.
                hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (hkey != null)
                {
                    wsckey = hkey.OpenSubKey("SOFTWARE\\Microsoft\\PowerShell\\3\\PowerShellEngine", writable: false);
                    if (wsckey != null)
                    {
                        // A missing value leaves null, and a non-string value throws and is
                        // caught; both count as empty below.
                        versionText = (string)wsckey.GetValue("PowerShellVersion");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Both keys are closed even when a read throws.
                if (wsckey != null)
                {
                    wsckey.Close();
                }

                if (hkey != null)
                {
                    hkey.Close();
                }
            }


            // Run 
            //
            //  powershell $psversiontable
            //
            //
            try
            {
                // Receives only the version text extracted from the output, or empty, not the
                // whole table.
                psTableOutput = RunPowershell("powershell", "$psversiontable");
            }
            catch
            {
            }

            string Version = "";
            try
            {
                // For example, registry 5.1.19041.1 and command output 5.1.22621.2506 give
                // 5.1.22621.2506.
                if (string.IsNullOrEmpty(versionText))
                {
                    Version = psTableOutput;
                }
                else
                {
                    if (string.IsNullOrEmpty(psTableOutput))
                    {
                        Version = versionText;
                    }
                    // else - Return the greater version of both 
                    //        psTableOutput seems to be accurate and registry can contain an outdated value
                    else
                    {
                        // Text that does not parse counts as 0.0.0, so the other source wins.
                        System.Version vText = new System.Version(0, 0, 0);
                        System.Version vTable = new System.Version(0, 0, 0);

                        System.Version result;
                        if (System.Version.TryParse(versionText, out result) && result != null)
                        {
                            vText = result;
                        }
                        result = null;
                        if (System.Version.TryParse(psTableOutput, out result) && result != null)
                        {
                            vTable = result;
                        }

                        if (vText == null && vTable == null)
                        {
                            Version = "";
                        }
                        else if (vText == null)
                        {
                            Version = vTable.ToString();
                        }
                        else if (vTable == null)
                        {
                            Version = vText.ToString();
                        }
                        else
                        {
                            // A tie keeps the registry value. Either way the result is the parsed
                            // version's text, so a component written as 01 comes out as 1.
                            if (vText.CompareTo(vTable) >= 0)
                                Version = vText.ToString();
                            else
                                Version = vTable.ToString();
                        }
                    }
                }
            }
            catch
            {
            }
            // Overwritten on each Detect; empty when neither source gave text.
            PSVersion = Version;
        }

        public string RunPowershell(string Command, string Options)
        {
            return RunPowershell(Command, Options, VERB_NONE);
        }


        public string RunPowershellRunAs(string Command, string Options)
        {
            return RunPowershell(Command, Options, VERB_RUNAS);
        }

        /// <summary>
        /// Starts the command without the shell, with both streams redirected and read
        /// asynchronously, and gives it about a second. It then stops reading and kills the process
        /// if it is still running. The captured text and any exception message go to
        /// ExtractPowershellVersion, and the method returns that result, or empty on failure.
        /// </summary>
        private string RunPowershell(string Command, string Options, string Verb)
        {
            string psVersion = "";
            try
            {
                string Cmd = "";
                string StdOut = "";
                string StdErr = "";
                string StdException = "";
                try
                {
                    if (bShowDetectMessages)
                    {
                        ShowInfo(string.Format("{0}{1} {2}", Tab1, Command, Options));
                    }
                    // New buffers for each run, so text from an earlier command is not parsed
                    // again.
                    sbStandardOutput = new StringBuilder();
                    sbStandardError = new StringBuilder();


                    Process p = new Process();
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.FileName = Command;
                    if (!string.IsNullOrEmpty(Options))
                    {
                        p.StartInfo.Arguments = Options;
                    }
                    if (!string.IsNullOrEmpty(Verb))
                    {
                        p.StartInfo.Verb = Verb;
                    }
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    p.StartInfo.CreateNoWindow = true;
                    p.OutputDataReceived += OutputDataReceivedDelegate;
                    p.ErrorDataReceived += ErrorDataReceivedDelegate;
                    p.Start();
                    p.BeginOutputReadLine();
                    p.BeginErrorReadLine();

                    // Polls up to ten times at 100 ms, so the command gets about one second in
                    // total before being cut off.
                    for (int i = 0; i < 10; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        if (p.HasExited)
                        {
                            break;
                        }
                    }
                    // Once the process has exited, wait until its redirected output has been delivered.
                    if (p.HasExited)
                    {
                        p.WaitForExit();
                    }
                    // Stops the asynchronous reads before a possible kill, so a process still
                    // running here is ended and only the lines already received are parsed.
                    p.CancelOutputRead();
                    p.CancelErrorRead();
                    if (!p.HasExited)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch
                        {
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The message is passed on and scanned when either stream is empty.
                    StdException = ex.Message;
                }

                StdErr = sbStandardError.ToString();
                StdOut = sbStandardOutput.ToString();
                psVersion = ExtractPowershellVersion(StdOut, StdErr, StdException);

                Refresh();

            }
            catch
            {
            }
            return psVersion;
        }

        void OutputDataReceivedDelegate(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e != null && !string.IsNullOrEmpty(e.Data))
                {
                    // AppendLine already adds a line break, so each received line gets an extra
                    // break; the extractor skips empty lines.
                    sbStandardOutput.AppendLine(e.Data + "\n");
                }
            }
            catch
            {
            }
        }

        void ErrorDataReceivedDelegate(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e != null && !string.IsNullOrEmpty(e.Data))
                {
                    sbStandardError.AppendLine(e.Data + "\n");
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Merges the stdout and stderr lines, adding the exception lines when either stream is
        /// empty. It returns the text after psversion on the first line where that text contains a
        /// dot. A line PSVersion   5.1.19041.1 gives 5.1.19041.1; a line whose rest has no dot is
        /// skipped, and no match gives empty.
        /// </summary>
        private string ExtractPowershellVersion(string Stdout, string Stderr, string StdException)
        {
            try
            {
                string[] outLines = Strings.ToLines(Stdout);
                string[] errLines = Strings.ToLines(Stderr);
                string[] lines = Strings.Combine(outLines, errLines);
                if (string.IsNullOrEmpty(Stdout) || string.IsNullOrEmpty(Stderr))
                {
                    string[] exceptionLines = Strings.ToLines(StdException);
                    lines = Strings.Combine(lines, exceptionLines);
                }

                string psOp = "psversion";
                    if (!Strings.IsNullOrEmpty(lines))
                    {
                        foreach (string line in lines)
                        {
                            if (!string.IsNullOrEmpty(line))
                            {
                                // Lowercased so the match ignores case; the returned text is
                                // lowercase too.
                                string str = line.ToLower();
                                str = str.Trim();
                                int n = str.IndexOf(psOp);
                                if (n >= 0)
                                {
                                    str = str.Substring(n + psOp.Length);
                                    str = str.Trim();
                                    if (str.Contains("."))
                                    {
                                        return str;
                                    }
                                }
                            }
                        }
                    }
            }
            catch
            {
            }
            return "";
        }



        public override void GetConflicts()
        {
            DetectConflicts();
        }

        protected override void DetectConflicts()
        {
        }



        /// <summary>
        /// Prints a separator and the heading, then the version or &lt;not detected&gt;, indented
        /// by Tab1.
        /// </summary>
        public override void Display()
        {
            try
            {
                ShowLine();
                ShowInfo(HEADING_TITLE, true);
                if (string.IsNullOrEmpty(PSVersion))
                {
                    ShowInfo(Tab1 + "<not detected>");
                }
                else
                {
                    ShowInfo(Tab1 + PSVersion);
                }
            }
            catch
            {
            }
        }

    }
}
