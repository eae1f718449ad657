using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// One host initiator (FC port or iSCSI node) of a cluster node, with its selection state in
    /// an initiator list: bWasSelected tells a path that already exists, bIsSelected the user's
    /// choice, bRemovedAndAdded a path to be removed and added back.
    /// </summary>
    public class InitiatorInfo
    {
        public VDInitiator initiator;
        public string sNodeName;
        public bool bIsSelected;
        public bool bWasSelected;
        public bool bRemovedAndAdded;
        public bool bIsCopied;
        public bool bIsEsxIscsi;
        public ECheckStatus eCheckStatus = ECheckStatus.eNotChecked;
    }
}
