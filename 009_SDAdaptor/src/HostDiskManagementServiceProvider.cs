/*
 * Gives HostDiskManagement a second public name here, adding no members.
 */
using SnapDrive.Nsf.Interfaces;

namespace SDAdaptor
{
    public class HostDiskManagementServiceProvider : HostDiskManagement
    {
    }
}
