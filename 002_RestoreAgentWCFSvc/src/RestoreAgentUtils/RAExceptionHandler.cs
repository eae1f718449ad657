namespace RestoreAgentUtils
{
    using System;
    using System.Text;
    using System.ServiceModel;
    using System.Management;
    using RestoreAgentWCFSvc;
    using GaldaLor.SnapManager;
    using RestoreAgentResources;

    /// <summary>
    /// Message Resource Loading and Exception handling
    /// </summary>
    public static class RAExceptionHandler
    {        
        /// <summary>
        /// Construct a message from the resource get from Resource file
        /// </summary>
        /// <param name="key">resource key</param>
        /// <param name="Params">parameter to construct the complete message</param>
        /// <returns>complete message</returns>
        public static string BuildMessageFromResource(string key, object[] Params)
        {
            ResourceAccessor res = ResourceAccessor.Instance;
            // ErrorId is used as the resource key, and ParamList fills the placeholders of the
            // format string.
            return string.Format(res.resourceManager.GetString(key), Params);
        }

        /// <summary>
        /// Logs the given exception and rethrows it as a fault exception for the service client.
        /// </summary>
        /// <param name="ex">caught exception</param>
        public static void GenerateFaultException(Exception ex)
        {
            // The full exception, including its stack, is logged before the client gets the
            // reduced fault.
            LogUtility.WriteError("GenerateFaultException():" + ex);

            if (ex is RAException)
            {
                RAException raException = (RAException)ex;

                // set exception detail message from the resource file
                string message = BuildMessageFromResource(raException.ErrorId, raException.ParamList);                
                LogUtility.WriteError(message);
                // RAException faults carry the localized message and the error code; any other
                // exception passes only its raw Message.
                throw new FaultException<RestoreAgentWCFSvc.RAFault>(new RestoreAgentWCFSvc.RAFault(raException, message, raException.ErrorCode), message);
            }
            else
            {
                LogUtility.WriteError(ex.Message);
                // This method always throws, so callers can treat it as never returning.
                throw new FaultException<RestoreAgentWCFSvc.RAFault>(new RestoreAgentWCFSvc.RAFault(ex), ex.Message);
            }         
        }
    }
}
