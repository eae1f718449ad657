using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// One portal of a storage system's iSCSI target, with its state in the portal list.
    /// </summary>
    public class TARGET_PORTAL_INFO
    {
        public string TargetName;
        public IscsiPortal Portal;
        public bool bIsShow;
        public bool bIsSelected;
        public bool bIsGreyOut;
        public int iItemNumber = -1;
    }
}
