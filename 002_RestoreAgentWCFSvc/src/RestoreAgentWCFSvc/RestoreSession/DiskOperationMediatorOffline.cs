namespace RestoreAgentWCFSvc.RestoreSession
{
    using vDiskClient;

    /// <summary>
    /// Disk operation mediator of an Offline session; all behaviour comes from
    /// DiskOperationMediator with the session's offline disk operator.
    /// </summary>
    public class DiskOperationMediatorOffline : DiskOperationMediator
    {
        public DiskOperationMediatorOffline(VDiskIdentifier diskId, DiskOperator diskOperator, SourceVMRepository vmRepository, ClonedDiskExpirationController diskExpirer)
            : base(diskId, diskOperator, vmRepository, diskExpirer)
        {
        }
    }
}
