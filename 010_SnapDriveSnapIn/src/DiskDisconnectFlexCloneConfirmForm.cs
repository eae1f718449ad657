using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk backed by a snapshot (a clone) is disconnected; OK starts the disconnect.
    /// </summary>
    public class DiskDisconnectFlexCloneConfirmForm : ConfirmFormBase
    {
        public DiskDisconnectFlexCloneConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISCONN_438"),
                   "This disk is backed by a snapshot. Disconnecting it deletes the clone that backs it, so the data written to the disk since it was connected is lost.\n\nDo you want to disconnect the disk?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
