using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk backed by a snapshot (a clone) is force-disconnected; OK starts the forced disconnect.
    /// </summary>
    public class DiskForceDisconnectFlexCloneConfirmForm : ConfirmFormBase
    {
        public DiskForceDisconnectFlexCloneConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_FORCEDI_442"),
                   "This disk is backed by a snapshot. A forced disconnect removes it even while files on it are open, and deletes the clone that backs it, so the data written to the disk since it was connected is lost.\n\nDo you want to force the disconnect?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
