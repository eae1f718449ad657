/*
 * Renames one snapshot after the user enters a new name in a SnapRenameForm. The new name is
 * stored on the shared SnapOperation, and the rename is skipped when it equals the old name.
 * Otherwise a wait dialog is shown while the rename goes to the SnapVault client for secondary
 * snapshots, or to the snapshot client for others. The result is checked by
 * SDResult.CheckSDResult. Errors are shown with the rename-snapshot message and yield false, and
 * finally disposes whichever dialogs exist and restores the cursor.
 */
using SDManagedInterfaces;
using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class SnapRenameCommand : CommandDelegator
    {
        SnapOperation operation;
        UserControl control;

        public SnapRenameCommand(SnapDriveServer svr, SnapOperation operation, UserControl control) :
            base(svr)
        {
            this.operation = operation;
            this.control = control;
        }

        public override bool Execute()
        {
            SnapDriveInstanceList snapDriveInstanceList = SnapDriveInstanceList.GetUniqueInstance();
            SnapDriveInstanceNode snapDriveInstanceNode = snapDriveInstanceList.GetSnapDriveInstance(server.ServerName);
            DevExpress.Utils.WaitDialogForm waitDlg = null;
            bool bStatus = false;
            Cursor Cursor = Cursor.Current;
            SnapRenameForm renameDlg = null;
            
            try
            {
                renameDlg = new SnapRenameForm(operation.SnapName);
                DialogResult rnResult = renameDlg.ShowDialog();
                if (rnResult == DialogResult.Yes)
                {
                    // SnapNewName is written before the comparison, so the caller's SnapOperation
                    // holds the entered name even when nothing is renamed or the call fails.
                    operation.SnapNewName = renameDlg.NewSnapName;
                    renameDlg.Hide();
                    control.Refresh();

                    // String.Compare here is case-sensitive. For example, "snap1" against "snap1"
                    // returns false before any server call, while "Snap1" against "snap1" goes on
                    // to rename.
                    if (String.Compare(operation.SnapNewName, operation.SnapName) == 0)
                    {
                        // The early return still runs finally, which disposes the rename form;
                        // waitDlg is still null at that point.
                        return false;
                    }
                    waitDlg = new DevExpress.Utils.WaitDialogForm(
                        SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PREPARI_2") + operation.SnapName + "...",
                        SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"),
                        new System.Drawing.Size(500, 50));
                    waitDlg.LookAndFeel.SkinName = "Money Twins";

                    waitDlg.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_RENAMIN_7") + operation.SnapName + "... ";
                    // Both paths pass the volume, the old name and the new name; only the client
                    // differs by node type.
                    if (operation.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots)
                    {
                        SDResult.CheckSDResult(
                        SnapVaultClientFactory.CreateInstance(server).channel.RenameSecondarySnapshot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName, operation.SnapNewName));
                    }
                    else
                    {
                        SDResult.CheckSDResult(
                            SnapShotClientFactory.CreateInstance(server).channel.RenameSnapShot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName, operation.SnapNewName));
                    }
                    waitDlg.Caption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_SNAPSHO_8");
                    bStatus = true;
                    
                }
                return bStatus;

            }
            catch (Exception ex)
            {
                // The exception text is wrapped in the IDS_RENAME_SNAP message, and bStatus stays
                // false because the failure came before it was set.
                String sMessage = MessageConstructor.ConstructErrorString(MessageConstants.IDS_RENAME_SNAP, ex.Message);
                XtraMessageBox.Show(sMessage, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return bStatus;
            }
            finally
            {
                //Close the WaitingDialog
                if (waitDlg != null)
                {
                    waitDlg.Close();
                    waitDlg.Dispose();
                }

                if (renameDlg != null)
                {                   
                    renameDlg.Dispose();
                }

                Cursor.Current = Cursor;

            }
        }
    }
}
