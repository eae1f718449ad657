/*
 * Renames a snapshot after asking the user for the new name, with all the work on a separate
 * thread. Start launches Run on a new thread and returns at once. Run shows SnapRenameForm through
 * the instance node. On Yes with a changed name it shows progress and renames through the
 * SnapVault channel for secondary snapshots or the snapshot channel otherwise, then marks the
 * operation Done. Errors mark it failed, close the progress form, show a message and fire the
 * status; the form is always disposed in finally.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SDManagedInterfaces;
using SDManagedResources;
using DevExpress.LookAndFeel;

namespace SnapDriveSnapIn
{
    public class SnapRenameDelegator : ThreadDelegator
    {
        private SnapOperation operation;
        private UserControl control;

        public SnapRenameDelegator(SnapDriveServer svr, SnapOperation operation, UserControl c)
            : base(svr, true)
        {
            this.operation = operation;
            control = c;
        }

        #region EventHandler methods

        public override bool Start()
        {
            base.Start();

            // A plain thread is used instead of a BackgroundWorker, so Run also handles its own
            // cleanup in finally.
            Thread t = new Thread(new ThreadStart(this.Run));
            // Both culture settings of the new thread are taken from the calling thread's
            // CurrentCulture, so resource strings and formatting follow the caller.
            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            t.Start();
            return true;
        }

        #endregion

        #region Thread methods

        public override void Run()
        {
            // Looked up by server name and used for the dialog, progress form and message box
            // throughout Run.
            SnapDriveInstanceNode snapDriveInstanceNode = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(svr.ServerName);
            SnapRenameForm snapRenameForm = null;
            try
            {
                // Sets the default look-and-feel skin, which applies to every skinned control,
                // before the rename form is created.
                UserLookAndFeel.Default.SkinName = "iMaginary";
                snapRenameForm = new SnapRenameForm(operation.SnapName);

                DialogResult resultSnapRename = snapDriveInstanceNode.ShowDialog(snapRenameForm);
                // The rename dialog confirms with Yes rather than OK; any other result falls
                // through to finally without firing a status.
                if (resultSnapRename == DialogResult.Yes)
                {
                    operation.SnapNewName = snapRenameForm.NewSnapName;
                    snapRenameForm.Hide();

                    // An unchanged name, compared case-sensitively, leaves without calling the
                    // server or firing a status; finally still disposes the form.
                    if (String.Compare(operation.SnapNewName, operation.SnapName) == 0)
                        return;

                    snapDriveInstanceNode.ShowProgressForm(String.Format(
                        SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_RENAMIN_364"),
                        operation.SnapName), SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"),
                        new System.Drawing.Size(350, 50));
                    // Fired before the rename with the operation's current status, so listeners
                    // see it as in progress.
                    Fire_SetOperationStatus(operation);
                    // Secondary snapshots are renamed through SnapVault; all other node types go
                    // through the snapshot channel.
                    if (operation.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots)
                    {
                        SDResult result = SnapVaultClientFactory.CreateInstance(svr).channel.RenameSecondarySnapshot(
                            operation.VirtualDiskInfo.szVolumeName, operation.SnapName, operation.SnapNewName);
                        SDResult.CheckSDResult(result);
                    }
                    else
                    {
                        SDResult result = SnapShotClientFactory.CreateInstance(svr).channel.RenameSnapShot(
                            operation.VirtualDiskInfo.szVolumeName, operation.SnapName, operation.SnapNewName);
                        SDResult.CheckSDResult(result);
                    }
                    snapDriveInstanceNode.CloseProgressForm();
                    operation.OperationStatus = SDOperationStatus.OperationDone;
                    Fire_SetOperationStatus(operation);
                }
            }
            catch (ThreadAbortException tae)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception ex)
            {
                SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(ex);
                operation.OperationResult = sdExceptionHandler.sdResult;
                operation.OperationStatus = SDOperationStatus.OperationFailed;
                string szMessage = sdExceptionHandler.sdResult._message;
                // Called even if the failure happened before the progress form was shown.
                snapDriveInstanceNode.CloseProgressForm();
                snapDriveInstanceNode.ShowMessageBox(szMessage, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Fire_SetOperationStatus(operation);
            }
            finally
            {
                if (snapRenameForm != null)
                {
                    snapRenameForm.Dispose();
                }
            }
        }
        #endregion
    }
}
