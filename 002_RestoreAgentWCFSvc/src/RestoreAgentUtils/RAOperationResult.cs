namespace RestoreAgentUtils
{
    using System;
    using System.Threading;
    using vDiskClient;

    /// <summary>
    /// Waits for a long-running operation of the vDisk web service to finish.
    /// </summary>
    public static class RAOperationResult
    {
        /// <summary>
        /// Queries the operation once a second until it is no longer running, for at most
        /// waitSeconds. Returns true if it succeeded; otherwise operationInfo.Error tells why,
        /// including when the operation was still running at the end of the wait.
        /// </summary>
        public static bool GetOperationResult(OperationReference operationRef, VDiskExecutor wcfExecutor, int waitSeconds, out OperationInfo operationInfo)
        {
            OperationInfo info = null;
            DateTime waitEnd = DateTime.Now.AddSeconds(waitSeconds);
            while (true)
            {
                wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
                {
                    info = svcClient.OperationQuery(wcfExecutor.vDiskVersionHeader, wcfExecutor.vDiskClientHeader,
                        wcfExecutor.GuestHeader, wcfExecutor.AuthHeader, operationRef);
                });
                if (info.Status != OperationStatus.Running || DateTime.Now >= waitEnd)
                {
                    break;
                }
                Thread.Sleep(1000);
            }

            if (info.Status == OperationStatus.Running)
            {
                info.Error = new Error();
                info.Error.Message = new Message();
                info.Error.Message.Text = string.Format("The operation did not finish within {0} seconds.", waitSeconds);
            }
            operationInfo = info;
            return info.Status == OperationStatus.Succeeded;
        }
    }
}
