/*
 * Supplies the clone creation and deletion that the DiskOperator base refuses. Each override
 * starts the operation through the executor's client with its four headers and gets back an
 * operation reference. It then polls that reference with RAOperationResult for up to 30 seconds. A
 * failure or a timeout becomes an RAException carrying the text of operationInfo.Error.
 */
namespace RestoreAgentWCFSvc.RestoreSession
{
    using RestoreAgentResources;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// Disk operations of a self-service session: clones are created and deleted by the vDisk web
    /// service through the session's executor.
    /// </summary>
    public class DiskOperatorOnline : DiskOperator
    {
        /// <summary>
        /// Supplies both the client channel and the SOAP headers of every request.
        /// </summary>
        private VDiskExecutor m_wcfExecutor;

        public DiskOperatorOnline(VDiskExecutor wcfExecutor)
        {
            m_wcfExecutor = wcfExecutor;
        }

        protected override HyperVisorVisibleVDiskCloneInfo CreateClone(string backupId, VDiskIdentifier vDiskId)
        {
            // Set inside the lambda, because Execute runs the service call as a delegate.
            OperationReference operationRef = null;
            OperationInfo operationInfo = null;
            m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                operationRef = svcClient.VDiskCloneCreate(m_wcfExecutor.vDiskVersionHeader, m_wcfExecutor.vDiskClientHeader,
                    m_wcfExecutor.GuestHeader, m_wcfExecutor.AuthHeader, new VDiskIdentifier[] { vDiskId }, backupId);
            });

            // On a timeout GetOperationResult fills in Error itself, so the message text is there
            // for the exception.
            if (!RAOperationResult.GetOperationResult(operationRef, m_wcfExecutor, 30, out operationInfo))
            {
                throw new RAException(MessageConstants.ERR_CLONE_CREATE_FAILED, operationInfo.Error.Message.Text);
            }
            // Only one disk id was requested, so the first clone is the clone of that disk.
            return ((VDiskCloneCreateResult)operationInfo.Result).Clones[0];
        }

        protected override void DeleteClone(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            OperationReference operationRef = null;
            OperationInfo operationInfo = null;
            // The delete request names the clone by its ID alone.
            GuestVisibleVDiskInfo guestDisk = new GuestVisibleVDiskInfo();
            guestDisk.ID = clonedDisk.ID;
            m_wcfExecutor.Execute((HyperVisorStorageServiceClient svcClient) =>
            {
                operationRef = svcClient.VDiskCloneDelete(m_wcfExecutor.vDiskVersionHeader, m_wcfExecutor.vDiskClientHeader,
                    m_wcfExecutor.GuestHeader, m_wcfExecutor.AuthHeader, new GuestVisibleVDiskInfo[] { guestDisk });
            });

            if (!RAOperationResult.GetOperationResult(operationRef, m_wcfExecutor, 30, out operationInfo))
            {
                throw new RAException(MessageConstants.ERR_CLONE_DELETE_FAILED, operationInfo.Error.Message.Text);
            }
        }
    }
}
