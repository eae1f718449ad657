/*
 * Builds the disk-delete warning by passing a resource title, a fixed message, OK and Cancel
 * buttons and the system warning icon to ConfirmFormBase.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks before a disk is deleted; OK starts the delete.
    /// </summary>
    public class DiskDeleteConfirmForm : ConfirmFormBase
    {
        /// <summary>
        /// Only the title is looked up in resources; the message text is fixed English.
        /// </summary>
        public DiskDeleteConfirmForm()
            : base(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DELETED_439"),
                   "Deleting the disk disconnects it from this host and deletes the LUN and all of its data from the storage system. This cannot be undone.\n\nDo you want to delete the disk?",
                   MessageBoxButtons.OKCancel, SystemIcons.Warning)
        {
        }
    }
}
