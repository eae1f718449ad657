using System.Diagnostics;

namespace SnapDrive.Nsf.Common.Logging
{
    /// <summary>
    ///     Writes NSF log entries to the trace listeners configured for the process.
    /// </summary>
    public static class NsfLogger
    {
        /// <summary>
        ///     Logs an error message.
        /// </summary>
        /// <param name="message">Text of the entry.</param>
        public static void LogError(string message)
        {
            Trace.TraceError(message);
        }
    }
}
