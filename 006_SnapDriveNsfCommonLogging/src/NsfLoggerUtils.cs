using System;
using System.Text;

namespace SnapDrive.Nsf.Common.Logging
{
    /// <summary>
    ///     This class helps in logging operations in NSF.
    /// </summary>
    internal sealed class NsfLoggerUtils
    {
        /// <summary>
        ///     This method takes an exception and get all its properties in to a
        ///     structured format and returns it.
        /// </summary>
        /// <param name="ex">An instance of exception that need to be logged.</param>
        /// <returns>Formatted exception string.</returns>
        public static string GetFormattedExceptionLog(Exception ex)
        {
            if (ex != null)
            {
                var exceptionMessage = new StringBuilder();

                // Each field is written only when it is neither null nor empty, so absent details
                // leave no blank label lines.
                if ((ex.Message != string.Empty) && (ex.Message != null))
                {
                    // Labels are padded to equal width so the values line up in the log.
                    exceptionMessage.AppendFormat("Message    : {0}\r\n", ex.Message);
                }

                if ((ex.Source != string.Empty) && (ex.Source != null))
                {
                    exceptionMessage.AppendFormat("Source     : {0}\r\n", ex.Source);
                }

                if ((ex.HelpLink != string.Empty) && (ex.HelpLink != null))
                {
                    exceptionMessage.AppendFormat("HelpLink   : {0}\r\n", ex.HelpLink);
                }

                // StackTrace is last and gets no trailing line break, so the block ends without a
                // newline; any field added after it must start with one.
                if ((ex.StackTrace != string.Empty) && (ex.StackTrace != null))
                {
                    exceptionMessage.AppendFormat("StackTrace : {0}", ex.StackTrace);
                }
                return exceptionMessage.ToString();
            }
            // A null exception yields empty text rather than throwing.
            return string.Empty;
        }
    }
}
