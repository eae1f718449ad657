/*
 * Builds the warning confirmation for a forced disconnect: the base class gets a resource title, a
 * fixed message about open files and data loss, OK and Cancel buttons and the warning icon.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk is force-disconnected; OK starts the forced disconnect.
    /// </summary>
    public class DiskForceDeleteConfirmForm : ConfirmFormBase
    {
        public DiskForceDeleteConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_FORCEDI_442"),
                   "A forced disconnect removes the disk from this host even while files on it are open or applications use it. Unsaved data is lost and the applications may fail.\n\nDo you want to force the disconnect?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
