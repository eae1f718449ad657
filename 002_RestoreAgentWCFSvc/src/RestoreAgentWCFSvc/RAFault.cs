using System;
using System.Runtime.Serialization;
using RestoreAgentUtils;

namespace RestoreAgentWCFSvc
{
    /// <summary>
    /// Fault detail the restore agent sends its clients: the message, and for an RAException its
    /// resource key and error code.
    /// </summary>
    [DataContract(Namespace = "http://GaldaLor.RestoreAgentWCFSvc/RestoreAgent")]
    public class RAFault
    {
        public RAFault(RAException ex, string message, int errorCode)
        {
            this.ErrorId = ex.ErrorId;
            this.Message = message;
            this.ErrorCode = errorCode;
        }

        public RAFault(Exception ex)
        {
            this.Message = ex.Message;
            this.ErrorCode = -1;
        }

        [DataMember]
        public string ErrorId { get; private set; }

        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public int ErrorCode { get; private set; }
    }
}
