/*
 * Holds the server, the igroup list and the selected initiators for an igroup view, and rebuilds a
 * HostInitiator for that server on request. Each populate call replaces hostinitiatorInfo with a
 * new instance built for the local node, which fetches system info from the server, then fills its
 * initiator map from either that host's own node or a given port list.
 */
namespace SnapDriveSnapIn {
    using System.Collections.Generic;

    /// <summary>
    /// Pairs one igroup with its check state.
    /// </summary>
    public class IGroupListItem
    {
        public SDManagedInterfaces.IGroupInformation iGroupInfo;
        public ECheckStatus eIGroupCheckStatus;
    }


    public class IGroupInfoHolder
    {
        public HostInitiator hostinitiatorInfo;
        public SDManagedInterfaces.SnapDriveServer sdServer;
        public string filername = "";
        public string szComputerName = "";        
        //for displaying list of igroups
        public List<SDManagedInterfaces.IGroupInformation> iGroupList;
        //for displaying selected list of initiators
        public List<SDManagedInterfaces.VDInitiator> pInitiatorArr;

        public bool IsFilerNameChanged;

        public IGroupInfoHolder(SDManagedInterfaces.SnapDriveServer sdServer)
        {
            this.sdServer = sdServer;
        }

        public void PopuateInitiatorsMap()
        {
            this.hostinitiatorInfo = new HostInitiator(this.sdServer.HostName, this.sdServer.PortNo, /* local node */ true);
            this.hostinitiatorInfo.ApplyCurrentNodeInfo();
        }
        
        public void PopulateSelectedInitiatorsMap(List<SDManagedInterfaces.VDInitiator> ports, string szComputerName)
        {
            this.hostinitiatorInfo = new HostInitiator(sdServer.HostName, sdServer.PortNo, /* local node */ true);
            this.hostinitiatorInfo.PopulateSelectedInitiatorsMap(ports, szComputerName);
        }
    }
}
