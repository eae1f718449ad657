using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    /// <summary>
    /// The outcome of a service operation: an error code (0 for success) and its message. It is
    /// both the return value of some operations and the detail of the faults the others raise.
    /// </summary>
    [DataContract]
    public class SDResult
    {
        [DataMember]
        public uint _errorCode;

        [DataMember]
        public string _message;

        /// <summary>
        /// A successful result.
        /// </summary>
        public SDResult()
        {
            _message = "";
        }

        public SDResult(uint errorCode, string message)
        {
            _errorCode = errorCode;
            _message = message;
        }

        public bool Failed()
        {
            return _errorCode != 0;
        }

        /// <summary>
        /// Turns a failed result into a FaultException carrying it, so that the first failure stops
        /// the caller. Successful results pass.
        /// </summary>
        public static void CheckSDResult(SDResult result)
        {
            if (result != null && result.Failed())
            {
                throw new FaultException<SDResult>(result, new FaultReason(result._message ?? ""));
            }
        }

        public override string ToString()
        {
            return string.Format("0x{0:X8}: {1}", _errorCode, _message);
        }
    }

    /// <summary>
    /// Turns any exception from a service call into an SDResult: the result a fault carries, or
    /// a failed result holding the exception's message.
    /// </summary>
    public class SDExceptionHandler
    {
        /// <summary>
        /// The code of results made from exceptions that carry none (E_FAIL).
        /// </summary>
        private const uint GenericError = 0x80004005;

        public SDResult sdResult;

        public SDExceptionHandler(Exception ex)
        {
            FaultException<SDResult> fault = ex as FaultException<SDResult>;
            if (fault != null && fault.Detail != null)
            {
                sdResult = fault.Detail;
            }
            else
            {
                sdResult = new SDResult(GenericError, ex.Message);
            }
            LogUtility.WriteLog(string.Format("SDExceptionHandler: {0} {1}", ex.GetType().Name, sdResult));
        }
    }
}
