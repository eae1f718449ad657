/*
 * Builds the warning confirmation for a plain disk disconnect: the base class gets a resource
 * title, a fixed message text, OK and Cancel buttons and the system warning icon, and the
 * constructor adds nothing else.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk is disconnected; OK starts the disconnect.
    /// </summary>
    public class DiskDisconnectConfirmForm : ConfirmFormBase
    {
        public DiskDisconnectConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISCONN_438"),
                   "Disconnecting the disk removes its drive letter and paths from this host. Its data stays on the storage system, and the disk can be connected again. Stop the applications that use the disk first.\n\nDo you want to disconnect the disk?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
