/*
 * Captures Trace output through a listener on a StringWriter and checks that NsfLogger.LogError,
 * given text built by GetFormattedExceptionLog, writes the message with labelled exception
 * details.
 */
using System;
using System.Diagnostics;
using System.IO;
using SnapDrive.Nsf.Common.Logging;
using Xunit;

namespace SmallParts.Tests
{
    public class NsfLoggerTests
    {
        [Fact]
        public void LogErrorWritesMessageAndExceptionDetails()
        {
            Exception thrown;
            // Thrown and caught so that the exception has a stack trace and a source, unlike the
            // one made on the second log line.
            try { throw new InvalidOperationException("disk busy"); }
            catch (Exception ex) { thrown = ex; }

            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            Trace.Listeners.Add(listener);
            try
            {
                NsfLogger.LogError("Connect failed.\r\n" + NsfLoggerUtils.GetFormattedExceptionLog(thrown));
                NsfLogger.LogError("Plain failure.\r\n" + NsfLoggerUtils.GetFormattedExceptionLog(new Exception("no trace")));
                // Flushing before the listener is removed moves any buffered text into the writer.
                listener.Flush();
            }
            finally
            {
                // Removed in finally, so the global Trace listener list does not keep this writer
                // after the test.
                Trace.Listeners.Remove(listener);
            }

            string log = writer.ToString();
            Assert.Contains("Connect failed.", log);
            Assert.Contains("Message    : disk busy\r\n", log);
            Assert.Contains("StackTrace : ", log);
            // An exception never thrown has no source or stack trace: those labels are left out.
            string plain = log.Substring(log.IndexOf("Plain failure."));
            Assert.Contains("Message    : no trace", plain);
            Assert.DoesNotContain("Source", plain);
            Assert.DoesNotContain("StackTrace", plain);
        }
    }
}
