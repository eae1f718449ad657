/*
 * Connects a snapshot in one of two ways, chosen by the disk type. For dedicated in-use or used
 * disks, Start asks for a mount path through AddDriveLetterPathForm and Run calls MountSnapShot on
 * the snapshot channel. For other types, Start builds the snapshot LUN path, pre-fills a
 * ConnectDiskWizard, and Run calls ConnectVirtualDisk: through the Hyper-V channel for
 * pass-through disks and the LUN provisioning channel otherwise. Both Start paths run Run on a
 * BackgroundWorker. Run subscribes to progress events, and its finally block unsubscribes them,
 * posts the finish message and fires the final status. All of this acts on operation or
 * diskoperation, picked by the same type test that Start used.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class SnapConnectDelegator : ThreadDelegator
    {
        /// <summary>
        /// Snapshot operation: its disk type selects the branch in Start, Run, catch and finally,
        /// and it carries status and results for the dedicated branch.
        /// </summary>
        private SnapOperation operation;

        /// <summary>
        /// Created for the server's host in the constructor; carries the wizard's connect info, the
        /// connected disk info and the status for the non-dedicated branch.
        /// </summary>
        private DiskConnectOperation diskoperation;
        /// <summary>
        /// Created only in the non-dedicated branch; disposed on cancel or when the worker
        /// completes.
        /// </summary>
        ConnectDiskWizard wizard;
        /// <summary>
        /// Created only in the dedicated branch to collect the snapshot mount path.
        /// </summary>
        private AddDriveLetterPathForm form = null;

        #region Constructor
        public SnapConnectDelegator(SnapDriveServer svr, SnapOperation operation)
            : base(svr)
        {
            diskoperation = new DiskConnectOperation(svr.HostName);
            this.operation = operation;
        }
        #endregion

        #region EventHandler methods

        public override bool Start()
        {
            base.Start();
            // Never changed, so Start returns true on every path, including cancel and exception.
            bool bStart = true;
            try
            {
                // dedicated
                if (operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_IN_USE ||
                    operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_USED)
                {
                    /* Add Drive path */
                    VDSysInfoBuffer vdSysInfoBuffer = null;
                    LUNProvisioningClientFactory.CreateInstance(svr).channel.GetVirtualDiskSystemInfo(false, out vdSysInfoBuffer);

                    // The volume name is taken from the disk's filer path so the form can show
                    // which volume the snapshot belongs to.
                    form = new AddDriveLetterPathForm(svr, vdSysInfoBuffer, false, true, false, FilerBrowserTreeView.GetVolumeName(operation.VirtualDiskInfo.szFilerDiskPath, false), SDOperationType.SnapConnect);
                    DialogResult dResult = form.ShowDialog();
                    // Cancel returns before any status is fired or worker started.
                    if (DialogResult.OK != dResult)
                    {
                        return bStart;
                    }
                    // The chosen mount point is later passed to MountSnapShot as the snapshot's
                    // volume path.
                    operation.SnapVolPathName = form.strNewMount;

                    LogUtility.WriteLog("SnapConnectDelegator new SnapMount:" + operation.SnapVolPathName);

                    // Status Started is fired before the worker is launched, so listeners see the
                    // operation before Run's progress messages arrive.
                    operation.OperationStatus = SDOperationStatus.OperationStarted;
                    Fire_SetOperationStatus(operation);

                    LogUtility.WriteLog("ConnectDisk::BackgroundWorker created");
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
                else
                {
                    //create our connect wizard and start the work.
                    wizard = new ConnectDiskWizard(svr);
                    // Marks the wizard's connect info as a snapshot connect; the fields below then
                    // pre-fill it from the disk's filer path.
                    wizard.diskConnectInfo.bConnectToSnapshot = true;
                    string szFilerName = operation.VirtualDiskInfo.szFilerName;
                    string szDiskPath = operation.VirtualDiskInfo.szFilerDiskPath;
                    string strVolumePath = FilerBrowserTreeView.GetVolumePath(szDiskPath, false);
                    string strVolumeName = FilerBrowserTreeView.GetVolumeName(strVolumePath, false);
                    // Volume path, volume name and LUN path are all derived from the disk's filer
                    // path and then joined with the global delimiters, the snapshot directory and
                    // the snapshot name into the snapshot path below.
                    string strLunPath = ConnectDiskWizPathPage.GetLunPath(strVolumePath);
                    //form snapshot path
                    string szSnapShotPath = GlobalConstants.VOL_DELIMITER + GlobalConstants.VOL_IDENTIFIER +
                        strVolumeName + GlobalConstants.VOL_DELIMITER + GlobalConstants.SNAPSHOTPATHUNIX +
                        operation.SnapName + GlobalConstants.VOL_DELIMITER + strLunPath;
                    // The snapshot path is used both as the connect parameter path and as the
                    // filer-based path.
                    wizard.diskConnectInfo.vdconnectParam.filername = szFilerName;
                    wizard.diskConnectInfo.vdconnectParam.filerpath = szSnapShotPath;
                    wizard.diskConnectInfo.szFilerBasedPath = szSnapShotPath;
                    /*this prohects us from building of LUNName in case of Dedicated*/
                    wizard.diskConnectInfo.bDrvTypeParamChange = true;
                    /*this protects us from building of Lun Size in case of Dedicated*/
                    wizard.diskConnectInfo.DrvSizeParamChange = true;
                    /* in us LUN path is always formed using snapshot name */
                    wizard.diskConnectInfo.bRWSnapPathParamChange = true;
                    // Set along with the flags above so the wizard treats these pre-filled values
                    // as already chosen.
                    wizard.diskConnectInfo.bFilerNameChanged = true;

                    // The last argument is true when the connect parameters are not marked shared.
                    wizard.diskConnectInfo.CanConnectVirtualDisk(szFilerName, szSnapShotPath, (false == wizard.diskConnectInfo.vdconnectParam.bShared));

                    DialogResult dr = wizard.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        // From here on, Run reads the user's wizard choices through
                        // diskoperation.diskConnectInfo.
                        diskoperation.diskConnectInfo = wizard.diskConnectInfo;
                        diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                        // The Started status is fired on diskoperation, not operation, because
                        // this branch reports through the disk operation.
                        Fire_SetOperationStatus(diskoperation);

                        LogUtility.WriteLog("ConnectDisk::BackgroundWorker created");
                        worker = new BackgroundWorker();
                        worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                        worker.RunWorkerAsync();
                    }
                    else
                    {
                        if (wizard != null)
                        {
                            wizard.Dispose();
                        }
                    }
                }
            } //there are a number of things that may go on wrong
            catch (Exception ex)
            {
                // Any exception in Start is shown as a generic error under the disk caption; no
                // worker is started, and Start still returns true.
                SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(ex);
                string szMessage = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, sdExceptionHandler.sdResult._message);
                snapDriveInstanceNode.ShowMessageBox(szMessage, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } // of catch.

            return bStart;
        }

        /* this event handler is here to display connect progress*/
        private void diskProgressEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress)
        {
            //ignore if szPath has any valid value
            if (szPath != null && String.Compare(szPath, "DUMMY_SN", true) != 0)
            {
                // Only events with a null path or the path "DUMMY_SN" (case ignored) go through;
                // every other path returns here.
                return;
            }
            string szMessage = ResourceString.GetString(eProgress, false);
            // The operation count is re-evaluated before each progress message is stored.
            diskoperation.ReEvaluateOperationCount();
            // Progress text is stored in the singleton holder under the host name and then sent to
            // listeners with the callback.
            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName,
                new SDOperationData(szMessage, SDOperationStatus.OperationProgress));

            Fire_CallbackMessage(diskoperation, szMachineName, szMessage);
        }


        private void SnapMountDelegator_snapProgressEvent(string strSnapName, string szMachineName, M_EPROGTYPE eProgress)
        {
            LogUtility.WriteLog("SnapConnectDelegator::SnapMountDelegator_snapProgressEvent called");

            // Only events for this operation's snapshot name go through, compared
            // case-sensitively; a null name on either side drops the event.
            if (strSnapName != null && operation.SnapName != null && String.Compare(strSnapName, operation.SnapName) == 0)
            {
                string szMessage = ResourceString.GetString(eProgress, false);

                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, szMachineName,
                    new SDOperationData(szMessage, SDOperationStatus.OperationProgress));

                LogUtility.WriteLog("SnapConnectDelegator::SnapMountDelegator_snapProgressEvent callback:" + szMessage);

                Fire_CallbackMessage(operation, szMachineName, szMessage);
            }
        }
        #endregion

        #region Thread methods

        public override void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LogUtility.WriteLog("ConnectDisk::worker_RunWorkerCompleted called");
            // Only the wizard is disposed here; in the dedicated branch it is null and nothing is
            // disposed.
            if (wizard != null)
            {
                wizard.Dispose();
            }
            LogUtility.WriteLog("ConnectDisk::worker_RunWorkerCompleted finished");
        }

        public override void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            LogUtility.WriteLog("ConnectDisk::worker_DoWork called");
            Run();
            LogUtility.WriteLog("ConnectDisk::worker_DoWork finished");
        }


        /// <summary>
        /// Does the connect or mount on the worker thread. Status Done is set only if the channel
        /// call returns without throwing. catch records the failure on the branch's operation
        /// object, and finally always unsubscribes, posts the finish message on success and fires
        /// the status.
        /// </summary>
        public override void Run()
        {
            try
            {
                /* calling Mount for those disks which connect already and 
                 * their current type is BareSnapshot (dedicated disks connected to snapshot version) */
                if (operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_IN_USE ||
                    operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_USED)
                {
                    // The handler is added to the factory's snapshot client; finally removes it
                    // with a new delegate of the same target and method, which C# delegate
                    // equality matches.
                    SnapShotClientFactory.CreateInstance(svr).snapProgressEvent += new SnapOpProgress(SnapMountDelegator_snapProgressEvent);

                    SDResult.CheckSDResult(
                        SnapShotClientFactory.CreateInstance(svr).channel.MountSnapShot(
                            operation.MachineName,
                            operation.VirtualDiskInfo.szVolumeName,
                            operation.SnapName,
                            operation.SnapVolPathName));

                    // Reached only if MountSnapShot and the result check did not throw.
                    operation.OperationStatus = SDOperationStatus.OperationDone;

                }
                // if it is hyper and spawned has to use a different routine.
                else if (diskoperation.diskConnectInfo.bConnectPassthroughDisk)
                {
                    //Register connect progress event
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent +=
                        new VLDOpProgress((this.diskProgressEvent_handler));
                    //connect the disk
                    HyperVManagement2ClientFactory.CreateInstance(svr).channel.
                        ConnectVirtualDisk(
                        diskoperation.diskConnectInfo.vdconnectParam,
                        out diskoperation.vdInfo);
                    // The progress handler is registered on the LUN provisioning client even
                    // though the connect itself goes through the Hyper-V channel.
                    diskoperation.OperationStatus = SDOperationStatus.OperationDone;
                }
                else
                {
                    //Register connect progress event
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent +=
                        new VLDOpProgress((this.diskProgressEvent_handler));

                    /* preparation for connecting*/
                    VDInfo info = diskoperation.VirtualDiskInfo;
                    //connect the disk
                    LUNProvisioningClientFactory.CreateInstance(svr).channel.
                        ConnectVirtualDisk(
                        diskoperation.diskConnectInfo.vdconnectParam,
                        out diskoperation.vdInfo);

                    // The out parameter fills diskoperation.vdInfo with the connected disk's
                    // information.
                    diskoperation.OperationStatus = SDOperationStatus.OperationDone;
                }
            }
            catch (ThreadAbortException tae)
            {
                // A thread abort is only logged; finally still runs and fires whatever status the
                // operation holds.
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception ex)
            {
                SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(ex);

                // The failure is recorded on the same object the branch was working with, chosen
                // by the same disk-type test as the try block.
                if (operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_IN_USE ||
                    operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_USED)
                {
                    operation.OperationResult = sdExceptionHandler.sdResult;

                    //show message in program;s snap operation log
                    SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, operation, operation.MachineName,
                        new SDOperationData(ex.Message, SDOperationStatus.OperationFailed));

                    // The failure text goes both into the progress holder and out through the
                    // callback, using the operation's own machine name.
                    Fire_CallbackMessage(operation, operation.MachineName, ex.Message);

                    LogUtility.WriteLog("SnapConnectDelegator calling Mount" +
                        " ---- SnapShot: catch exception:" + ex.Message);
                    operation.OperationStatus = SDOperationStatus.OperationFailed;
                }
                else
                {
                    diskoperation.OperationResult = sdExceptionHandler.sdResult;

                    //show message in program;s snap operation log
                    SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName,
                        new SDOperationData(ex.Message, SDOperationStatus.OperationFailed));

                    Fire_CallbackMessage(diskoperation, diskoperation.MachineName, ex.Message);

                    LogUtility.WriteLog("SnapConnectDelegator calling Mount SnapShot: catch exception:" + ex.Message);
                    // Failed is set last, after the result, progress entry and callback for the
                    // failure are in place.
                    diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
                }
            } // of catch
            finally
            {
                // The same three-way split as the try block decides which event to unsubscribe and
                // which operation to report.
                if (operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_IN_USE
                        || operation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VT_DEDICATED_USED)
                {
                    SnapShotClientFactory.CreateInstance(svr).snapProgressEvent -= new SnapOpProgress(SnapMountDelegator_snapProgressEvent);
                    // Progress entries are cleared only on success; after a failure, the failed
                    // entry added in catch stays in the holder.
                    if (operation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        //remove this from message queue
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(
                            svr.HostName, operation);

                        String szOpFinished = MessageConstants.IDS_FIN_DEDICATED_CONNECT;
                        szOpFinished = SDResourceAccessor.GetString(szOpFinished);
                        Fire_CallbackMessage(operation, operation.MachineName, szOpFinished);

                        LogUtility.WriteLog("SnapConnectDelegator::Finally callback called:" + szOpFinished);
                    }
                    // Fired on both success and failure so listeners always receive the final
                    // status.
                    Fire_SetOperationStatus(operation);
                }
                else if (diskoperation.diskConnectInfo.bConnectPassthroughDisk == false)
                {
                    /* UnRegister connect progress event */
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -=
                        new VLDOpProgress((this.diskProgressEvent_handler));
                    if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        //remove this from message queue
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(
                            svr.HostName, diskoperation);
                        string szOpFinished = "";
                        // Picks the finish message from the shared, cluster and reserved flags,
                        // e.g. shared on a cluster and not reserved gives
                        // IDS_FIN_SHARED_MSCS_NORMAL, and any non-shared connect gives
                        // IDS_FIN_DEDICATED_CONNECT.
                        if (diskoperation.diskConnectInfo.vdconnectParam.bShared)
                        {
                            if (diskoperation.diskConnectInfo.vdsysinfobuffer.bClusterSystem)
                            {
                                if (diskoperation.diskConnectInfo.vdconnectParam.bReserved)
                                {
                                    szOpFinished = MessageConstants.IDS_FIN_SHARED_MSCS_SOLITARY_NON_OWNER_NODE;
                                }
                                else
                                {
                                    szOpFinished = MessageConstants.IDS_FIN_SHARED_MSCS_NORMAL;
                                }
                            }
                            else
                            {
                                if (diskoperation.diskConnectInfo.vdconnectParam.bReserved)
                                {
                                    szOpFinished = MessageConstants.IDS_FIN_SHARED_NO_MSCS_SOLITARY_NON_OWNER_NODE;
                                }
                                else
                                {
                                    szOpFinished = MessageConstants.IDS_FIN_SHARED_NO_MSCS;
                                }
                            }
                        }
                        else
                        {
                            szOpFinished = MessageConstants.IDS_FIN_DEDICATED_CONNECT;
                        }
                        // The chosen constant is a resource key, turned into display text here.
                        szOpFinished = SDResourceAccessor.GetString(szOpFinished);
                        Fire_CallbackMessage(diskoperation, diskoperation.MachineName, szOpFinished);
                    }
                    Fire_SetOperationStatus(diskoperation);
                }
                else
                {
                    // Pass-through connects also unsubscribe from the LUN provisioning client,
                    // where Run registered the handler.
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -=
                        new VLDOpProgress((this.diskProgressEvent_handler));

                    if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        //remove this from message queue
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(
                            svr.HostName, diskoperation);
                        // Pass-through connects always report the dedicated-connect finish
                        // message.
                        String szOpFinished = MessageConstants.IDS_FIN_DEDICATED_CONNECT;
                        szOpFinished = SDResourceAccessor.GetString(szOpFinished);

                        Fire_CallbackMessage(diskoperation, diskoperation.MachineName, szOpFinished);
                    }
                    Fire_SetOperationStatus(diskoperation);
                }
                LogUtility.WriteLog("SnapConnectDelegator::Finally finish");
            } // of Finally
        }
        #endregion
    }
}
