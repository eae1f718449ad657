using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a snapshot is deleted; Yes starts the delete.
    /// </summary>
    public class SnapDeleteConfirmForm : ConfirmFormBase
    {
        public SnapDeleteConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DELETE_445"),
                   "The selected snapshot is deleted from the storage system and cannot be recovered.\n\nDo you want to delete the snapshot?",
                   MessageBoxButtons.YesNo, SystemIcons.Question)
        {
        }
    }
}
