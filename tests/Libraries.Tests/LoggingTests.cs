/*
 * Checks the logging helpers: info and error lines land in the log file while verbose lines do
 * not, a MethodTracer writes entry and exit lines with a duration in milliseconds, and
 * CheckCondition throws only when its condition is false. The first two tests read the same log
 * file, found by LogFile, and each looks for its own lines through a fresh GUID mark, so older
 * lines already in that file cannot satisfy the asserts.
 */
using System;
using System.IO;
using System.Reflection;
using GaldaLor.SnapManager;
using RestoreAgentUtils;
using Xunit;

namespace Libraries.Tests
{
    public class LoggingTests
    {
        // LogUtility writes beside its own assembly, joining folder and name with a backslash.
        static string LogFile()
        {
            // Called before any write, so that the writes that follow go to the file whose path is
            // built below.
            LogUtility.GetUniqueInstance("LibrariesTests.log", false);
            string dir = Path.GetDirectoryName(typeof(LogUtility).Assembly.Location);
            return dir + "\\" + "LibrariesTests.log";
        }

        [Fact]
        public void WritesGivenLinesToPlainLogAndDropsThoseBelowItsLevel()
        {
            string file = LogFile();
            string mark = Guid.NewGuid().ToString("N");
            // The null argument is expected to appear as the word Null in the formatted line,
            // which the first assert checks.
            LogUtility.WriteInfo("info {0} {1}", mark, null);
            LogUtility.WriteError("error " + mark);
            LogUtility.WriteVerbose("verbose " + mark);

            string text = File.ReadAllText(file);
            Assert.Contains("info " + mark + " Null", text);
            Assert.Contains("error " + mark, text);
            Assert.DoesNotContain("verbose " + mark, text);
        }

        [Fact]
        public void MethodTracerLogsEntryAndExit()
        {
            string file = LogFile();
            string mark = Guid.NewGuid().ToString("N");
            TracedMethod(mark);

            string text = File.ReadAllText(file);
            Assert.Contains("TracedMethod(Line:", text);
            Assert.Contains("entered. " + mark, text);
            Assert.Matches(@"LoggingTests\.TracedMethod exited\. duration \d+\(ms\)", text);
        }

        void TracedMethod(string mark)
        {
            // The tracer's lines come from this using block; the asserts expect the method name
            // with a line number on entry, the mark after entered, and the duration on exit.
            using (new MethodTracer(mark)) { }
        }

        [Fact]
        public void CheckConditionThrowsOnlyOnFalse()
        {
            RARuntimeException.CheckCondition(true, "never {0}", 1);
            var ex = Assert.Throws<RARuntimeException>(() => RARuntimeException.CheckCondition(false, "disk {0} missing", 7));
            Assert.Equal("disk 7 missing", ex.Message);
            // 100 is the HResult the exception is expected to carry.
            Assert.Equal(100, ex.HResult);
        }
    }
}
