namespace RestoreAgentWCFSvc.RestoreSession
{
    using vDiskClient;

    /// <summary>
    /// Disk operation mediator of a self-service session; all behaviour comes from
    /// DiskOperationMediator with the session's online disk operator.
    /// </summary>
    public class DiskOperationMediatorOnline : DiskOperationMediator
    {
        public DiskOperationMediatorOnline(VDiskIdentifier diskId, DiskOperator diskOperator, SourceVMRepository vmRepository, ClonedDiskExpirationController diskExpirer)
            : base(diskId, diskOperator, vmRepository, diskExpirer)
        {
        }
    }
}
