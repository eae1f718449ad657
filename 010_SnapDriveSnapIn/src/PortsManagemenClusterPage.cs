namespace SnapDriveSnapIn
{
    using SDManagedInterfaces;

    /// <summary>
    /// Initiator dialog for a disk shared by the cluster nodes: the initiators and existing paths
    /// of every node are listed, grouped by node.
    /// </summary>
    public class PortsManagemenClusterPage : PortsManagementPage
    {
        public PortsManagemenClusterPage(HostInitiator hostInitiator, SnapDriveServer sdServer, VDInfo vdInfo)
            : base(hostInitiator, sdServer, vdInfo, true)
        {
            this.Name = "PortsManagemenClusterPage";
        }
    }
}
