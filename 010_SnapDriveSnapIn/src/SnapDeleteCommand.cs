/*
 * Deletes one snapshot after the user confirms in a SnapDeleteConfirmForm. A wait dialog shows
 * progress while the delete goes to the SnapVault client for secondary snapshots, or to the
 * snapshot client for all others. Each result is passed through SDResult.CheckSDResult. Execute
 * returns true only when the call completes; any exception is reported with the delete-snapshot
 * error text and yields false. The finally block restores the cursor, then closes and disposes
 * whichever of the two dialogs were created.
 */
using SDManagedInterfaces;
using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class SnapDeleteCommand : CommandDelegator
    {
        SnapOperation operation;
        UserControl control;

        public SnapDeleteCommand(SnapDriveServer svr, SnapOperation operation, UserControl c) :
            base(svr)
        {
            this.operation = operation;
            this.control = c;
        }

        public override bool Execute()
        {
            SnapDriveInstanceList snapDriveInstanceList = SnapDriveInstanceList.GetUniqueInstance();
            SnapDriveInstanceNode snapDriveInstanceNode = snapDriveInstanceList.GetSnapDriveInstance(server.ServerName);
            bool bStatus = false;
            Cursor Cursor = Cursor.Current;

            DevExpress.Utils.WaitDialogForm waitDlg = null;
            SnapDeleteConfirmForm deleteConfirm = null;

            try
            {
                deleteConfirm = new SnapDeleteConfirmForm();

                DialogResult confirmResult = deleteConfirm.ShowDialog();
                if (confirmResult == DialogResult.Yes)
                {
                    // Hiding the form and refreshing the caller's control redraws the area under
                    // the form before the blocking server call starts.
                    deleteConfirm.Hide();

                    control.Refresh();

                    waitDlg = new DevExpress.Utils.WaitDialogForm(
                        SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PREPARI_2") + operation.SnapName + "...",
                        SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_3"),
                        new System.Drawing.Size(500, 50));
                    waitDlg.LookAndFeel.SkinName = "Money Twins";

                    bool snapBusy = false;
                    waitDlg.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_DELETIN_5") + operation.SnapName + "... ";
                    // Secondary snapshots are deleted through SnapVault by volume and snapshot
                    // name; every other node type uses the snapshot client.
                    if (operation.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots)
                    {
                        SDResult.CheckSDResult(
                        SnapVaultClientFactory.CreateInstance(server).channel.DeleteSecondarySnapshot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName));
                    }
                    else
                    {
                        SDResult.CheckSDResult(
                            SnapShotClientFactory.CreateInstance(server).channel.DeleteSnapShot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName, out snapBusy));
                        
                    }
                    waitDlg.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_SNAPSHO_6");
                    bStatus = true;
                }
                return bStatus;
            }
            catch (Exception ex)
            {
                // The exception text from the channel call or the result check is wrapped in the
                // IDS_DELETE_SNAP message.
                String sMessage = MessageConstructor.ConstructErrorString(MessageConstants.IDS_DELETE_SNAP, ex.Message);
                XtraMessageBox.Show(sMessage, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return bStatus;
            }
            finally
            {
                Cursor.Current = Cursor;

                // Both null checks are needed: a declined prompt creates only the confirm form,
                // and an early exception can leave either dialog uncreated.
                if (waitDlg != null)
                {
                    waitDlg.Close();
                    waitDlg.Dispose();
                }

                if (deleteConfirm != null)
                {
                    deleteConfirm.Close();
                    deleteConfirm.Dispose();
                }
            }
        }
    }

}
