/*
 * Reclaims free space on a disk's volume, or stops a reclaim already running, with the server work
 * done on worker threads. Start picks the mount path once, keeps it in szMount, and then starts
 * Run, or StopSpaceReclaimThread when the operation is flagged as aborted. Run asks the
 * provisioning service whether reclaiming is needed and shows the returned statistics so the user
 * can confirm and choose a timeout. It then starts the reclaim and subscribes
 * SpaceReclaimationEvent_handler to progress events, which the handler turns into callback
 * messages and a final done status.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class SpaceReclaimerDelegator : ThreadDelegator
    {
        SpaceReclaimOperation diskoperation;
        /// <summary>
        /// Set by Start and read by Run and StopSpaceReclaimThread, so either thread sees the path
        /// chosen before it was started.
        /// </summary>
        string szMount = "";
        /// <summary>
        /// Copied from the notification form on OK and passed to StartNTFSHolePunch.
        /// </summary>
        uint m_TimeOut;
        /// <summary>
        /// Kept as a field so the finally in Run can close and dispose it.
        /// </summary>
        private NTFSHolePunchNotificationForm form;

        public SpaceReclaimerDelegator(SnapDriveServer svr, SpaceReclaimOperation diskoperation)
            : base(svr)
        {
            this.diskoperation = diskoperation;
        }

        public override bool Start()
        {
            base.Start();

            // bOK is never set to false, so Start returns true even after the error below is
            // shown.
            bool bOK = true;

            try
            {
                szMount = "";
                // Example: "E:\;F:\" yields "E:\". Without a semicolon the whole string is used,
                // and a string that begins with a semicolon also falls back to the whole string,
                // because the part before it is empty.
                if (!string.IsNullOrEmpty(diskoperation.vdInfo.szMountPoints))
                {
                    string szTemp = ";";
                    int iSeperationPos = diskoperation.vdInfo.szMountPoints.IndexOf(szTemp, 0);
                    if (iSeperationPos != -1)
                    {
                        szMount = diskoperation.vdInfo.szMountPoints.Substring(0, iSeperationPos);
                    }

                    if (szMount.Length == 0)
                    {
                        szMount = diskoperation.vdInfo.szMountPoints;
                    }
                }
                else if (svr.CSVEnabled && diskoperation.vdInfo.bCSVDisk && diskoperation.vdInfo.szCSVReparsePoint.Length != 0)
                {
                    szMount = diskoperation.vdInfo.szCSVReparsePoint;
                }
                else if (diskoperation.vdInfo.szVolumeName.Length > 0)
                {
                    szMount = diskoperation.vdInfo.szVolumeName;
                }
                else
                {
                    throw new System.Exception(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_MOUNTPO_343"));
                }

                // An aborted operation is marked, updated in the progress holder and announced
                // here on the calling thread before the stop call runs on its own thread.
                if (diskoperation.bAborted == true)
                {
                    diskoperation.OperationStatus = SDOperationStatus.OperationAborted;
                    SDOperationProgressHolder.GetUniqueInstance().UpdateOperation(svr.HostName, diskoperation);
                    Fire_SetOperationStatus(diskoperation);

                    Thread stopSpaceReclaimThread = new Thread(StopSpaceReclaimThread);

                    stopSpaceReclaimThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    stopSpaceReclaimThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    stopSpaceReclaimThread.Start();
                }
                else
                {
                    Thread SpaceReclaimThread = new Thread(Run);

                    SpaceReclaimThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    SpaceReclaimThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    SpaceReclaimThread.Start();
                } // else of if(diskoperation.bAborted == true)
            }
            catch (System.Exception e)
            {
                string strError = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, e.Message);
                snapDriveInstanceNode.ShowMessageBox(strError, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bOK;
        }

        /// <summary>
        /// Progress events carry the disk serial in szPath. A status event builds a new
        /// SpaceReclaimOperation for that serial and machine with the progress value rather than
        /// reusing diskoperation, and a done event fires a done status for such an object; every
        /// other progress type is only logged.
        /// </summary>
        private void SpaceReclaimationEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress, uint dwProgress)
        {
            string szProgressString = SDManagedResources.ResourceString.GetString(eProgress, false);
            string buffer = szMachineName + " : " + szProgressString;
            SpaceReclaimOperation op = null;

            LogUtility.WriteLog("SnapDriveDiskRootNode_vldPercentageProgressEvent" +
                                szMachineName+"SERIAL = " + szPath + " progress = " + dwProgress.ToString());

           if (eProgress == M_EPROGTYPE.E_STOP_NTFS_HOLE_PUNCH_STATUS)
            {
                VDInfo vdInfo = new SDManagedInterfaces.VDInfo();
                vdInfo.szDiskSerialNum = szPath; 
                op = new SpaceReclaimOperation(SDOperationStatus.OperationProgress, vdInfo, szMachineName, dwProgress, false);
                Fire_CallbackMessage(op, szMachineName, szProgressString);
            }
            else if (eProgress == M_EPROGTYPE.E_STOP_NTFS_HOLE_PUNCH_DONE)
            {
                VDInfo vdInfo = new SDManagedInterfaces.VDInfo();
                vdInfo.szDiskSerialNum = szPath;
                
                op = new SpaceReclaimOperation(SDOperationStatus.OperationDone, vdInfo, szMachineName, dwProgress, false);
                Fire_SetOperationStatus(op);
            }
        }


        /// <summary>
        /// Runs on the worker thread. An error from the requirement check shows a message and
        /// returns without marking the operation failed, so the finally neither fires nor removes
        /// it; a cancelled notification form also ends Run with no status fired.
        /// </summary>
        public override void Run()
        {
            try
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
                snapDriveInstanceNode.ShowProgressForm(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_CHECKIN_65"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_3"), new Size(350, 50));

                M_VDStatistics objM_VDStatistics = null;
                ILUNProvisioningService Service = LUNProvisioningClientFactory.CreateInstance(svr).channel as ILUNProvisioningService;
                try
                {
                    Service.IsHolePunchingRequired(szMount, out objM_VDStatistics);
                }
                catch (System.Exception err)
                {
                    SDExceptionHandler SDExceptionObj = new SDExceptionHandler(err);
                    string strErrorMsg = SDExceptionObj.sdResult._message;
                    snapDriveInstanceNode.CloseProgressForm();
                    snapDriveInstanceNode.ShowMessageBox(strErrorMsg, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    return;
                }
                snapDriveInstanceNode.CloseProgressForm();

                // The form shows the statistics returned by the check and supplies the timeout on
                // OK.
                form = new NTFSHolePunchNotificationForm(objM_VDStatistics);
                DialogResult dr = snapDriveInstanceNode.ShowDialog(form);
                if (dr == DialogResult.OK)
                {
                    m_TimeOut = form.m_TimeOut;

                    // The operation is registered in the progress holder with an empty message and
                    // announced as started before the start call, so it is already tracked if that
                    // call throws and the finally removes it.
                    diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                    SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, svr.HostName, new SDOperationData("", SDOperationStatus.OperationProgress));
                    Fire_SetOperationStatus(diskoperation);

                    snapDriveInstanceNode.ShowProgressForm(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_STARTIN_363"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"), new Size(350, 50));

                    (LUNProvisioningClientFactory.CreateInstance(svr).channel as ILUNProvisioningService).StartNTFSHolePunch(szMount, m_TimeOut);
                    
                    snapDriveInstanceNode.CloseProgressForm();
                    // The handler is attached through the client instance for this server only
                    // after StartNTFSHolePunch has returned; Run does not wait for the reclaim to
                    // finish.
                    LUNProvisioningClientFactory.CreateInstance(svr).vldPercentageProgressEvent += new VLDOpPercentageProgress(SpaceReclaimationEvent_handler);
                }
            }
            catch (ThreadAbortException eXcp)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + eXcp.Message);
            }
            catch (System.Exception err)
            {
                SDExceptionHandler SDExceptionObj = new SDExceptionHandler(err);
                diskoperation.OperationResult = SDExceptionObj.sdResult;
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;

                string strErrorMsg = SDExceptionObj.sdResult._message;
                snapDriveInstanceNode.CloseProgressForm();
                snapDriveInstanceNode.ShowMessageBox(strErrorMsg, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105"), MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            }
            finally
            {
                // Only a failure fires a status and removes the operation here; on success the
                // progress events report its end.
                if (diskoperation.OperationStatus == SDOperationStatus.OperationFailed)
                {
                    Fire_SetOperationStatus(diskoperation);
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation); //NOTE: Remove the operation from handles
                }

                if (form != null)
                {
                    if (form.Visible)
                    {
                        form.Close();
                    }

                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// Started by Start for an aborted operation. bAborted is checked again before
        /// StopNTFSHolePunch is called with the mount path Start chose. A failure marks the
        /// operation failed and shows the error, and the finally then fires its status and removes
        /// it from the progress holder.
        /// </summary>
        public void StopSpaceReclaimThread()
        {
            try
            {
                LogUtility.WriteLog("StopSpaceReclaimThread called");

                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
                snapDriveInstanceNode.ShowProgressForm(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_STOPPIN_362"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"), new Size(300, 50));

                if (diskoperation.bAborted == true)
                {

                    LogUtility.WriteLog("before StopNTFSHolePunch");
                    (LUNProvisioningClientFactory.CreateInstance(svr).channel as ILUNProvisioningService).StopNTFSHolePunch(szMount);
                    LogUtility.WriteLog("after StopNTFSHolePunch");
                    snapDriveInstanceNode.CloseProgressForm();
                }
            }
            catch (ThreadAbortException eXcp)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + eXcp.Message);
            }
            catch (System.Exception err)
            {
                SDExceptionHandler SDExceptionObj = new SDExceptionHandler(err);
                diskoperation.OperationResult = SDExceptionObj.sdResult;
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;

                string strErrorMsg = SDExceptionObj.sdResult._message;
                snapDriveInstanceNode.CloseProgressForm();
                snapDriveInstanceNode.ShowMessageBox(strErrorMsg, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (diskoperation.OperationStatus == SDOperationStatus.OperationFailed)
                {
                    Fire_SetOperationStatus(diskoperation);
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation); //NOTE: Remove the operation from handles
                }
                LogUtility.WriteLog("StopSpaceReclaimThread finished");
            }
        }
    }
}
