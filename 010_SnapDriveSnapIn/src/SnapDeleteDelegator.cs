/*
 * Deletes one snapshot after the user confirms it, with both the confirmation and the delete done
 * on a worker thread. Start always returns true and only launches Run. On Yes, Run shows a
 * progress form and calls the snap vault service for a secondary snapshot, or the snapshot service
 * for any other node type, passing the disk's volume name and the snapshot name. Success or
 * failure is reported through the operation status, while any answer other than Yes ends Run
 * without firing a status.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class SnapDeleteDelegator : ThreadDelegator
    {
        private SnapOperation operation;

        public SnapDeleteDelegator(SnapDriveServer svr, SnapOperation operation)
            : base(svr, true)
        {
            this.operation = operation;
        }

        public override bool Start()
        {
            base.Start();

            Thread workerThread = new Thread(Run);
            workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            workerThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            workerThread.Start();

            return true;
        }

        public override void Run()
        {
            // The instance node is looked up by server name on the worker thread and is used for
            // every dialog, progress form and message box in Run.
            SnapDriveInstanceNode snapDriveInstanceNode = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(svr.ServerName);
            SnapDeleteConfirmForm sDCForm = null;
            try
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";

                sDCForm = new SnapDeleteConfirmForm();
                DialogResult dr = snapDriveInstanceNode.ShowDialog(sDCForm);

                if (dr == DialogResult.Yes)
                {
                    sDCForm.Hide();

                    snapDriveInstanceNode.ShowProgressForm(String.Format(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_PREPARI_368"), operation.SnapName), SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"), new Size(350, 50));

                    bool bForceSnapShotDelete = false;
                    
                    // Fired before the delete with whatever status the operation already carries.
                    Fire_SetOperationStatus(operation);

                    if (operation.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots)
                    {
                        SDResult.CheckSDResult(  
                            ((ISnapVaultManagementService)SnapVaultClientFactory.CreateInstance(svr).channel).DeleteSecondarySnapshot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName));
                    }
                    else
                    {
                        SDResult.CheckSDResult( 
                            ((ISnapShotManagementService)SnapShotClientFactory.CreateInstance(svr).channel).DeleteSnapShot(operation.VirtualDiskInfo.szVolumeName, operation.SnapName, out bForceSnapShotDelete));
                    }

                    snapDriveInstanceNode.CloseProgressForm();
                    operation.OperationStatus = SDOperationStatus.OperationDone;

                    Fire_SetOperationStatus(operation);
                } // if (dr == DialogResult.Yes)
                
            }
            catch (ThreadAbortException eXcp)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + eXcp.Message);
            }
            catch (Exception err)
            {
                SDExceptionHandler SDExceptionObj = new SDExceptionHandler(err);
                operation.OperationResult = SDExceptionObj.sdResult;
                operation.OperationStatus = SDOperationStatus.OperationFailed;

                string strErrorMsg = SDExceptionObj.sdResult._message;
                snapDriveInstanceNode.CloseProgressForm();

                snapDriveInstanceNode.ShowMessageBox(strErrorMsg, GlobalConstants.SnapshotCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Fire_SetOperationStatus(operation);
            }
           finally
            {
                if (sDCForm != null)
                {
                    sDCForm.Dispose();
                }

            }
        }//public override void Run()
    }
}
