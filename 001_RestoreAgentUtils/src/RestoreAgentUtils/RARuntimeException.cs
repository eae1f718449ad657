/*
 * Exception carrying an HRESULT, with a guard helper that throws on a false condition.
 */
using System;

namespace RestoreAgentUtils
{
    public class RARuntimeException : Exception
    {
        public RARuntimeException(int hresult, string message)
            : base(message)
        {
            base.HResult = hresult;
        }

        public static void CheckCondition(bool condition, string message, params object[] msgArgs)
        {
            if (condition == false)
            {
                // The message is formatted only on failure, and the HResult is always 100.
                throw new RARuntimeException(100, string.Format(message, msgArgs));
            }
        }
    }
}
