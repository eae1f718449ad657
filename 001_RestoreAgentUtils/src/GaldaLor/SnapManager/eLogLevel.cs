/*
 * Severities numbered like TraceLevel; lower numbers mean more severe messages.
 */
namespace GaldaLor.SnapManager
{
    public enum eLogLevel
    {
        Error = 1,
        Warning = 2,
        Info = 3,
        Verbose = 4,
        DEBUG = Verbose, INFO = Info, WARNING = Warning, WARN = Warning,
    }
}
