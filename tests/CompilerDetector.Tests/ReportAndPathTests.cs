/*
 * Checks smaller UtilityCommon pieces directly, without the form. It covers ExceptionDetails
 * reports and status codes, path keyword substitution, the contact values, DBValue's integer
 * conversions, and FileLogLocal going on writing when rotation can't rename its file. Static
 * settings the tests touch, ShowStackTrace and MaxEntries, are restored in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UtilityCommon;
using UtilityCommon.Advanced;
using Xunit;

namespace CompilerDetector.Tests
{
    public class ReportAndPathTests
    {
        /// <summary>
        /// Throws and catches, so the returned exception has a real stack trace that includes this
        /// method, which the stack assert looks for.
        /// </summary>
        static Exception ThrowWrapped()
        {
            try
            {
                throw new InvalidOperationException("outer failed", new FileNotFoundException("inner file missing"));
            }
            catch (Exception e)
            {
                return e;
            }
        }

        static int Count(string text, string part)
        {
            // Split yields one more piece than there are matches, e.g. "a x b x" split on "x"
            // gives 3 pieces and so 2 matches.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        [Fact]
        public void ExceptionReportHoldsTheInnerExceptionOnceAndTheStackWhenAsked()
        {
            Exception e = ThrowWrapped();
            string thread = ExceptionDetails.Get(new ThreadExceptionEventArgs(e));
            string domain = ExceptionDetails.Get(new UnhandledExceptionEventArgs(e, false));
            // Both the thread form and the domain form of the report hold the inner message
            // exactly once.
            Assert.Equal(1, Count(thread, "inner file missing"));
            Assert.Equal(1, Count(domain, "inner file missing"));
            Assert.DoesNotContain("Stack Trace:", thread);

            ExceptionDetails.ShowStackTrace = true;
            try
            {
                string report = ExceptionDetails.Get(new ThreadExceptionEventArgs(e));
                // Takes everything from the heading on. Skip(1) then drops the heading line, and a
                // frame line must be indented six spaces and name ThrowWrapped.
                string stack = report.Substring(report.IndexOf("   Stack Trace:" + Environment.NewLine));
                Assert.Contains(stack.Split('\n').Skip(1), line => line.StartsWith("      ") && line.Contains(nameof(ThrowWrapped)));
            }
            finally
            {
                ExceptionDetails.ShowStackTrace = false;
            }
        }

        [Fact]
        public void PathKeywordsResolveTheLocalFolderAndNeedATargetDir()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // A leading keyword is replaced by its real folder. TARGETDIR takes the second
            // argument, and an empty one throws.
            Assert.Equal(local + "\\Temp", Substitution.Resolve("LocalApplicationData\\Temp"));
            Assert.Equal("C:\\Tools\\bin", Substitution.Resolve("TARGETDIR\\bin", "C:\\Tools"));
            Exception e = Assert.Throws<Exception>(() => Substitution.Resolve("TARGETDIR\\bin", ""));
            Assert.Contains("TARGETDIR not specified", e.Message);
        }

        [Fact]
        public void RefusedConnectionMapsToItsWinSockCodeAndMessage()
        {
            // 10061 is WinSock's connection-refused code.
            eStatusCodes code = ExceptionDetails.Code(new SocketException(10061));
            Assert.Equal(eStatusCodes.WSAECONNREFUSED, code);
            Assert.Contains("refused", StatusCodes.Error(code));
        }

        [Fact]
        public void ContactAddressesAreSet()
        {
            Assert.Contains("@", PeltetixInfo.SalesUrl);
            Assert.Contains("@", PeltetixInfo.SupportUrl);
        }

        [Fact]
        public void CellValuesOutsideThe32BitRangeThrow()
        {
            DataTable table = new DataTable();
            table.Columns.Add("n", typeof(long));
            DataRow row = table.NewRow();
            // 4294967297 is 2^32 + 1, beyond both int and uint, so each of the four conversions
            // must throw OverflowException.
            row["n"] = 4294967297L;
            Assert.Throws<OverflowException>(() => DBValue.ToInt(row, "n", null, null));
            Assert.Throws<OverflowException>(() => DBValue.ToInt32(row, "n", null));
            Assert.Throws<OverflowException>(() => DBValue.ToUint(row, "n", null));
            Assert.Throws<OverflowException>(() => DBValue.ToUInt32(row, "n", null));
        }

        [Fact]
        public void LogGoesOnAfterRotationWhileAnotherWriterHoldsTheFile()
        {
            // Each log writes under its own new temp folder.
            FileLogLocal log = new FileLogLocal { UserMainFolder = TestHost.NewFolder(), UserSubFolder = "Logs", UserFileName = "log.txt" };
            int max = FileLogLocal.MaxEntries;
            Assert.True(log.Initialize());
            try
            {
                // Backups named for the coming seconds exist, so the rename at rotation fails, as
                // it does on Windows while another writer holds the file.
                for (int s = 0; s < 30; s++)
                {
                    // The names use the same yyyy_MM_dd_HH_mm_ss pattern a backup would get, one
                    // for each of the next 30 seconds.
                    File.WriteAllText(Path.Combine(log.FilePath, DateTime.Now.AddSeconds(s).ToString("yyyy_MM_dd_HH_mm_ss") + ".txt"), "");
                }
                // FileShare.ReadWrite keeps the file open for this second writer while the log
                // still opens and writes it.
                using (new FileStream(log.FullFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    // Writes max + 2 entries, which goes past MaxEntries.
                    for (int i = 0; i <= max + 1; i++)
                    {
                        log.Add(new MsgEventArgs(MsgCategory.Info, "line " + i));
                    }
                }
            }
            finally
            {
                log.Cleanup();
                FileLogLocal.MaxEntries = max;
            }
            // The last entry, written after the failed rotation, must still be in the file.
            Assert.Contains("line " + (max + 1), File.ReadAllText(log.FullFileName));
        }
    }
}
