using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk is restored from a snapshot; OK starts the restore.
    /// </summary>
    public class RestoreSnapActionConfirmForm : ConfirmFormBase
    {
        public RestoreSnapActionConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RESTORE_443"),
                   "Restoring replaces the whole contents of the disk with the contents of the snapshot. Everything written to the disk after the snapshot was made is lost.\n\nDo you want to restore the disk from the snapshot?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
