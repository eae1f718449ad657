using System.Collections.Generic;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// One portal of a host iSCSI adapter, with the target portals it is already connected to and
    /// its state in the portal list (selected, greyed out, list position).
    /// </summary>
    public class HBA_PORTAL_INFO
    {
        public ulong HBA_ID;
        public string name;
        public string strDescription;
        public IscsiPortal Portal;
        public List<IscsiPortal> ConnectedPortals = new List<IscsiPortal>();
        public bool bIsSelected;
        public bool bIsGreyOut;
        public int iItemNumber = -1;
    }
}
