using System;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Raised when the LUN path or LUN name given in the storage system browser is not valid;
    /// _exceptionType tells which of the two fields shows the error.
    /// </summary>
    public class LunPathException : Exception
    {
        public LunPathExceptionType _exceptionType;

        public LunPathException(string message, LunPathExceptionType exceptionType)
            : base(message)
        {
            _exceptionType = exceptionType;
        }
    }
}
