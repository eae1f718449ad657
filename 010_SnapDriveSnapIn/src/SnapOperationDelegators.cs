/*
 * Runs snapshot jobs for one SnapDrive server: listing, SnapMirror update, creation and restore.
 * Each job is a ThreadDelegator subclass. Its Start runs on the caller's thread, shows any dialog,
 * marks the shared operation object as started and launches a worker thread. Run then calls the
 * snapshot, SnapVault or LUN provisioning service channel for the server, stores the result and
 * any snapshot list on that operation, and fires the resulting status from its finally block. The
 * long calls subscribe a handler to the snapshot client's progress event; the handler records each
 * step in the process-wide progress holder and forwards it as a callback message. Progress kept
 * for a host is cleared only when an operation ends Done, so failure entries stay.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using SDManagedResources;
using SDManagedInterfaces;
using DevExpress.LookAndFeel;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Re-reads the snapshot list of one volume on a worker thread and publishes it on the
    /// operation. It shows no confirmation dialog and subscribes to no progress event.
    /// </summary>
    public class SnapRefreshDelegator : ThreadDelegator
    {
        /// <summary>
        /// Supplied by the caller and shared across threads: Start writes its status on the
        /// caller's thread, and Run writes its status and SnapList on the worker.
        /// </summary>
        private SnapOperation snapOperation;

        public SnapRefreshDelegator(SnapDriveServer svr, SnapOperation snapOperation)
            : base(svr)
        {
            this.snapOperation = snapOperation;
        }

        /// <summary>
        /// Marks the operation started and fires that status before the thread exists, so listeners
        /// see Started before any later status. Returns false only if that setup or the thread
        /// launch throws, after showing a generic error box.
        /// </summary>
        public override bool Start()
        {
            base.Start();

            bool opStatus = true;

            try
            {
                snapOperation.OperationStatus = SDOperationStatus.OperationStarted;
                Fire_SetOperationStatus(snapOperation);

                Thread t = new Thread(this.Run);
                // The worker takes the caller's CurrentCulture for both its culture and its UI
                // culture.
                t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                t.Start();
            }
            catch (System.Exception ex)
            {
                string msg = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, ex.Message);

                snapDriveInstanceNode.ShowMessageBox(msg,
                                                GlobalConstants.SnapshotCaption,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);

                opStatus = false;
            }

            return opStatus;
        }

        /// <summary>
        /// Worker body: lists the snapshots, then records Done or Failed. The finally block fires
        /// whatever status was reached.
        /// </summary>
        public override void Run()
        {
            try
            {
                if (snapOperation.VirtualDiskInfo != null)
                {
                    LogUtility.WriteLog("snap refresh called with volume guid = " +
                    snapOperation.VirtualDiskInfo.szVolumeName);
                }
                UserLookAndFeel.Default.SkinName = "iMaginary";

                // The node type picks the source. e_Top and e_PrimarySnapshots list the volume's
                // own snapshots through the snapshot service, so an e_PrimarySnapshots node calls
                // EnumSnapShot2. Every other type lists SnapVault secondary snapshots. The three
                // counts are filled but not read afterwards.
                eSnapShotNodeType type = snapOperation.snapShotNodeType;
                List<SnapSVCStat3> snapList = null;
                UInt64 ntotalSnapCount = 0;
                UInt64 nvalidSnapshotCount = 0;
                UInt64 ninvalidSnapshotCount = 0;
                if (type == eSnapShotNodeType.e_Top ||
                    type == eSnapShotNodeType.e_PrimarySnapshots)
                {
                    // If the call or CheckSDResult throws, SnapList keeps its old value and the
                    // catch below records Failed instead of Done.
                    SDResult.CheckSDResult(((ISnapShotManagementService)SnapShotClientFactory.CreateInstance(svr).channel).
                    EnumSnapShot2(snapOperation.VirtualDiskInfo.szVolumeName,
                                  out snapList,
                                  out ntotalSnapCount,
                                  out nvalidSnapshotCount,
                                  out ninvalidSnapshotCount));

                    snapOperation.SnapList = snapList;
                }

                else
                {
                    SDResult.CheckSDResult(((ISnapVaultManagementService)SnapVaultClientFactory.CreateInstance(svr).channel).
                    EnumSnapvaultSecondarySnapShot(snapOperation.VirtualDiskInfo.szVolumeName,
                                  out snapList,
                                  out ntotalSnapCount,
                                  out nvalidSnapshotCount,
                                  out ninvalidSnapshotCount));

                    snapOperation.SnapList = snapList;

                }

                snapOperation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException ex)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + ex.Message);
            }
            catch (System.Exception ex)
            {
                // SDExceptionHandler turns the exception into an sdResult. Its value becomes the
                // operation result and its message goes into the error box.
                SDExceptionHandler sh = new SDExceptionHandler(ex);
                snapOperation.OperationResult = sh.sdResult;
                snapOperation.OperationStatus = SDOperationStatus.OperationFailed;
                
                string msg = "Snapshot Enumeration failed:\n";
                msg = MessageConstructor.ConstructErrorString(msg, sh.sdResult._message);

                snapDriveInstanceNode.ShowMessageBox(msg,
                                                GlobalConstants.SnapshotCaption,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after success, failure and abort alike. After an abort, the status fired
                // here is still OperationStarted.
                Fire_SetOperationStatus(snapOperation);
            }
        }
    }

    /// <summary>
    /// Asks the server to update SnapMirror for one volume on a worker thread. Every progress event
    /// the snapshot client raises while the update runs is forwarded.
    /// </summary>
    public class SnapMirrorUpdateDelegator : ThreadDelegator
    {
        /// <summary>
        /// Operation whose status, result and progress entries this delegator maintains. Run reads
        /// the volume name from its vdInfo.
        /// </summary>
        private DiskOperation diskoperation;

        public SnapMirrorUpdateDelegator(SnapDriveServer server, DiskOperation diskoperation)
            : base(server)
        {
            this.diskoperation = diskoperation;
        }

        /// <summary>
        /// Same launch pattern as the refresh delegator, but opStatus is never cleared, so this
        /// returns true in every case. A setup or thread-start exception is reported only through
        /// the error box.
        /// </summary>
        public override bool Start()
        {
            base.Start();

            bool opStatus = true;

            try
            {
                diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                Fire_SetOperationStatus(diskoperation);

                Thread t = new Thread(this.Run);
                t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                t.Start();
            }
            catch (System.Exception e)
            {
                string msg = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, e.Message);
                snapDriveInstanceNode.ShowMessageBox(msg, GlobalConstants.SnapshotCaption,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return opStatus;
        }

        /// <summary>
        /// Progress handler. Unlike the create and restore handlers, it does not compare the
        /// snapshot name, so each event raised while it is subscribed is stored under this
        /// operation and forwarded. eProgress is turned into display text through ResourceString.
        /// </summary>
        private void SnapCreateDelegator_snapProgressEvent(string strSnapName,
                                                           string szMachineName,
                                                           M_EPROGTYPE eProgress)
        {
            string message;
            message = SDManagedResources.ResourceString.GetString(eProgress, false);

            string msg;
            msg = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465");
            msg = msg + szMachineName + " : " + message;

            // save progress
            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                 diskoperation, szMachineName,
                                                 new SDOperationData(message, SDOperationStatus.OperationProgress));

            // The callback carries the machine name reported by the event, not the operation's own
            // MachineName.
            Fire_CallbackMessage(diskoperation,
                                 szMachineName,
                                 message);
        }

        /// <summary>
        /// Subscribes before the update call so that events raised during the call reach the
        /// handler. The finally block unsubscribes whether the call succeeds or fails.
        /// </summary>
        public override void Run()
        {
            try
            {
                UserLookAndFeel.Default.SkinName = "iMaginary";

                // Removal in the finally block uses a new delegate with the same target and
                // method, and C# delegate equality treats that as the same handler.
                SnapShotClientFactory.CreateInstance(svr).snapProgressEvent +=
                   new SnapOpProgress(SnapCreateDelegator_snapProgressEvent);

                // The result is stored on the operation before CheckSDResult inspects it. The
                // catch below replaces it with the handler's sdResult.
                diskoperation.OperationResult =
              ((ISnapShotManagementService)SnapShotClientFactory.CreateInstance(svr).channel).UpdateSnapMirror(diskoperation.vdInfo.szVolumeName);

                SDResult.CheckSDResult(diskoperation.OperationResult);

                diskoperation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException ex)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + ex.Message);
            }
            catch (System.Exception ex)
            {
                // A failure is recorded three ways. The sdResult goes on the operation. A Failed
                // progress entry is stored, keyed by the server's host name as both host and
                // machine. A callback message is sent under the operation's MachineName.
                SDExceptionHandler sh = new SDExceptionHandler(ex);
                diskoperation.OperationResult = sh.sdResult;

                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                                                          diskoperation,
                                                                                          svr.HostName,
                                                                                          new SDOperationData(ex.Message,
                                                                                               SDOperationStatus.OperationFailed));
                Fire_CallbackMessage(diskoperation,
                                     diskoperation.MachineName,
                                     ex.Message);

                // Set after the progress entry and the callback, so Failed is only fired from the
                // finally block.
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
            }
            finally
            {
                // remove op progress if new operation
                if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                {
                    // Only a Done operation has its progress cleared. After a failure, the Failed
                    // entry added above stays in the holder for this host.
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName,
                                                                                           diskoperation);
                }

                SnapShotClientFactory.CreateInstance(svr).snapProgressEvent -=
                   new SnapOpProgress(SnapCreateDelegator_snapProgressEvent);

                // Fires last, after progress cleanup and unsubscribing, so any listener reacting
                // to the final status sees the holder already updated.
                Fire_SetOperationStatus(diskoperation);
            }
        }
    }
    /// <summary>
    /// Creates a snapshot of one volume. Start gathers the name and options through dialogs. Run
    /// first refreshes the list to reject a name already in use, then creates the snapshot and
    /// reads the list again.
    /// </summary>
    public class SnapCreateDelegator : ThreadDelegator
    {
        private SnapOperation snapOperation;
        /// <summary>
        /// Name entered in SnapCreateForm. Run passes it to CreateSnapShot, and the progress
        /// handler compares events against snapOperation.SnapName, which Start sets to the same
        /// value.
        /// </summary>
        private string snapname;
        /// <summary>
        /// True only when the disk is a SnapMirror source and the form's update option was chosen.
        /// </summary>
        private bool bInitiateSnapmirrorUpdate;
        
        public SnapCreateDelegator(SnapDriveServer svr, SnapOperation operation)
            : base(svr)
        {
            // get snapdriveinstance node
            SnapDriveInstanceNode snapnode =
            SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(svr.ServerName);
            snapOperation = operation;
        }

        /// <summary>
        /// Returns false if the user declines the boot-disk warning or if setup throws. A cancelled
        /// name dialog returns true without starting a thread. Unlike the other delegators, no
        /// status is fired here; Run fires the started status only after the name check passes.
        /// </summary>
        public override bool Start()
        {
            base.Start();

            SnapCreateForm frm = null;
            bool opStatus = true;

            try
            {
                // Boot or system disks need an extra Yes/No confirmation. Answering No returns
                // before the name dialog exists, so the finally block has nothing to dispose.
                if (snapOperation.VirtualDiskInfo.bBootOrSystemDisk)
                {
                    string message = SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_SAN_BOOT_LUN_SNAPSHOT);
                    string caption = ResourceString.GetString(SDManagedResources.MessageConstants.IDS_PROG_VLD_SNAPCREATE);
                    DialogResult result = snapDriveInstanceNode.ShowMessageBox(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                    if (result == DialogResult.No)
                        return false;
                }

                frm = new SnapCreateForm(snapOperation.VirtualDiskInfo.bSnapMirSrc);
                DialogResult dresult = frm.ShowDialog();

                if (dresult == DialogResult.OK)
                {
                    // The form's SnapMirror choice counts only for a SnapMirror source; otherwise
                    // it is forced to false.
                    if (snapOperation.VirtualDiskInfo.bSnapMirSrc)
                        bInitiateSnapmirrorUpdate = frm.m_bInitiateSnapMirUpdate;
                    else
                        bInitiateSnapmirrorUpdate = false;
                    snapname = frm.SnapName;
                    snapOperation.OperationStatus = SDOperationStatus.OperationStarted;
                    snapOperation.SnapName = snapname;

                    Thread t = new Thread(this.Run);
                    t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    t.Start();
                }
            }
            catch (System.Exception ex)
            {
                string msg = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, ex.Message);
                snapDriveInstanceNode.ShowMessageBox(msg,
                                                GlobalConstants.SnapshotCaption,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);

                opStatus = false;
            }

            finally
            {
                // Disposes the dialog on every path, including after a throw. The name and option
                // have already been copied out of it.
                if (frm != null)
                {
                    frm.Dispose();
                }
            }

            return opStatus;
        }

        /// <summary>
        /// opStatusFired marks that the create operation's status has been published. The finally
        /// block clears progress, unsubscribes and fires the final status only when it is true.
        /// </summary>
        public override void Run()
        {
             bool opStatusFired = false;

            try
            {
                UserLookAndFeel.Default.SkinName = "iMaginary";

                // A separate SnapRefresh operation for the same volume, node type and machine
                // carries a fresh list. Listeners get the current snapshots, and the list is
                // searched for a clashing name before anything is created.
                SnapOperation newOp = null;
                try
                {
                    newOp = new SnapOperation(SDOperationType.SnapRefresh,
                                                      SDOperationStatus.OperationStarted,
                                                      snapOperation.VirtualDiskInfo,
                                                      "", snapOperation.snapShotNodeType, snapOperation.MachineName);

                    // newOp is fired once as Started here and again below as Done or Failed.
                    Fire_SetOperationStatus(newOp);

                    List<SnapSVCStat3> snapList= null;
                    UInt64 ntotalSnapCountPre = 0;
                    UInt64 nvalidSnapshotCountPre = 0;
                    UInt64 ninvalidSnapshotCountPre = 0;
                    if (snapOperation.snapShotNodeType == eSnapShotNodeType.e_Top ||
                        snapOperation.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots)
                    {
                        SDResult.CheckSDResult(((ISnapShotManagementService)SnapShotClientFactory.CreateInstance(svr).channel).
                        EnumSnapShot2(snapOperation.VirtualDiskInfo.szVolumeName,
                                      out snapList,
                                      out ntotalSnapCountPre,
                                      out nvalidSnapshotCountPre,
                                      out ninvalidSnapshotCountPre));

                        newOp.SnapList = snapList;
                    }

                    else
                    {
                        SDResult.CheckSDResult(((ISnapVaultManagementService)SnapVaultClientFactory.CreateInstance(svr).channel).
                        EnumSnapvaultSecondarySnapShot(snapOperation.VirtualDiskInfo.szVolumeName,
                                      out snapList,
                                      out ntotalSnapCountPre,
                                      out nvalidSnapshotCountPre,
                                      out ninvalidSnapshotCountPre));

                        newOp.SnapList = snapList;
                    }

                    newOp.OperationStatus = SDOperationStatus.OperationDone;
                }
                catch (System.Exception ex)
                {
                    // A failed listing is recorded on newOp only. Its SnapList stays null, so the
                    // name check below is skipped and creation still goes ahead.
                    SDExceptionHandler sh = new SDExceptionHandler(ex);
                    newOp.OperationResult = sh.sdResult;
                    newOp.OperationStatus = SDOperationStatus.OperationFailed;
                }
                Fire_SetOperationStatus(newOp);

                // Exact, case-sensitive name comparison. Example: with existing snapshots "a" and
                // "b" and a requested name "b", the duplicate-name error is shown and Run returns.
                if (newOp.SnapList != null)
                {
                    foreach (SnapSVCStat3 snap in newOp.SnapList)
                    {
                        if (snap.snapName == snapOperation.SnapName)
                        {
                            snapDriveInstanceNode.ShowMessageBox(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_SNAPSHO_366"),
                                                            GlobalConstants.SnapshotCaption,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Error);
                            // Returning here leaves opStatusFired false, so the finally block
                            // neither clears progress, unsubscribes nor fires this operation. The
                            // operation keeps the OperationStarted value set in Start.
                            return;
                        }

                    }

                }
                // First publication of the create operation, still carrying OperationStarted from
                // Start.
                Fire_SetOperationStatus(snapOperation);

                opStatusFired = true;

                // Input for one drive: the single volume entry is passed with bSnapSiblings true
                // and bFailOneAbort false.
                SnapShotDriveInput shotDriveInput = new SnapShotDriveInput();
                shotDriveInput.bFailOneAbort = false;
                shotDriveInput.bSnapSiblings = true;
                shotDriveInput.pDriveInfo = new List<SnapShotDriveInfo>();

                SnapShotDriveInfo dInfo = new SnapShotDriveInfo();
                dInfo.wszVLD = snapOperation.VirtualDiskInfo.szVolumeName;

                shotDriveInput.pDriveInfo.Add(dInfo);

                // Subscribed only after opStatusFired is set, so the unsubscribe in the finally
                // block, which depends on that flag, always matches it.
                SnapShotClientFactory.CreateInstance(svr).snapProgressEvent +=
                    new SnapOpProgress(SnapCreateDelegator_snapProgressEvent);

                snapOperation.OperationResult =
                    ((ISnapShotManagementService)
                     SnapShotClientFactory.CreateInstance(svr).channel).CreateSnapShot(shotDriveInput,
                                                                                      snapname,
                                                                                      bInitiateSnapmirrorUpdate);
                
                SDResult.CheckSDResult(snapOperation.OperationResult);

                // Done is set before the list is read again. If that listing throws, the catch
                // below changes the status to Failed.
                snapOperation.OperationStatus = SDOperationStatus.OperationDone;

                List<SnapSVCStat3> list = null;
                UInt64 ntotalSnapCount = 0;
                UInt64 nvalidSnapshotCount = 0;
                UInt64 ninvalidSnapshotCount = 0;
                // Same node-type branch as the earlier listing. The fresh list replaces
                // snapOperation.SnapList, not newOp's.
                if (snapOperation.snapShotNodeType == eSnapShotNodeType.e_Top ||
                    snapOperation.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots)
                {
                    SDResult.CheckSDResult(((ISnapShotManagementService)SnapShotClientFactory.CreateInstance(svr).channel).
                    EnumSnapShot2(snapOperation.VirtualDiskInfo.szVolumeName, 
                                  out list,
                                  out ntotalSnapCount,
                                  out nvalidSnapshotCount,
                                  out ninvalidSnapshotCount));

                    snapOperation.SnapList = list;
                }

                else
                {
                    SDResult.CheckSDResult(((ISnapVaultManagementService)SnapVaultClientFactory.CreateInstance(svr).channel).
                    EnumSnapvaultSecondarySnapShot(snapOperation.VirtualDiskInfo.szVolumeName,
                                  out list,
                                  out ntotalSnapCount,
                                  out nvalidSnapshotCount,
                                  out ninvalidSnapshotCount));

                    snapOperation.SnapList = list;

                }
            }
            catch (ThreadAbortException ex)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + ex.Message);
            }
            catch (System.Exception ex)
            {
                // Exceptions thrown before opStatusFired is set also land here, for example from
                // firing newOp. The Failed status and progress entry are then recorded, but the
                // finally block does not fire them.
                SDExceptionHandler sh = new SDExceptionHandler(ex);
                snapOperation.OperationResult = sh.sdResult;

                Fire_CallbackMessage(snapOperation,
                                     snapOperation.MachineName,
                                     ex.Message);
                // Set after the callback. The failure progress entry below is stored under the
                // server's host name, not under the operation's MachineName.
                snapOperation.OperationStatus = SDOperationStatus.OperationFailed;

                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                                                          snapOperation,
                                                                                          svr.HostName,
                                                                                          new SDOperationData(ex.Message,
                                                                                               SDOperationStatus.OperationFailed));
            }
            finally
            {
                // Cleanup is tied to opStatusFired, which is set just before the handler is
                // subscribed.
                if (opStatusFired)
                {
                    // remove op progress if new operation
                    if (snapOperation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName,
                                                                                               snapOperation);
                    }

                    SnapShotClientFactory.CreateInstance(svr).snapProgressEvent -=
                    new SnapOpProgress(SnapCreateDelegator_snapProgressEvent);

                    Fire_SetOperationStatus(snapOperation);
                }
            }
        }

        /// <summary>
        /// Acts only on events naming this operation's snapshot. A null name on either side, or any
        /// difference, drops the event. String.Compare with two arguments is case-sensitive and
        /// uses the current culture, so "Snap1" and "snap1" do not match.
        /// </summary>
        private void SnapCreateDelegator_snapProgressEvent(string strSnapName,
                                                           string szMachineName,
                                                           M_EPROGTYPE eProgress)
        {
            if (strSnapName != null &&
                snapOperation.SnapName != null &&
                String.Compare(strSnapName, snapOperation.SnapName) == 0)
            {
                string message;
                message = SDManagedResources.ResourceString.GetString(eProgress, false);             
                string msg;
                msg = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465");
                msg = msg + szMachineName + " : " + message;

                // save progress
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                     snapOperation, szMachineName,
                                                     new SDOperationData(message, SDOperationStatus.OperationProgress));

                // Forwards the progress text under the machine reported by the event, after it has
                // been stored in the holder.
                Fire_CallbackMessage(snapOperation,
                                     szMachineName,
                                     message);
            }
        }
    }
  


    /// <summary>
    /// Restores a volume from a chosen snapshot after a confirmation dialog. When progress
    /// signalled it, it then reloads the volume's disk information from the server's virtual disk
    /// list.
    /// </summary>
    public class SnapRestoreDelegator : ThreadDelegator
    {
        /// <summary>
        /// Operation naming the volume and snapshot to restore. Run may replace its
        /// VirtualDiskInfo, and the progress handler may set its RefreshVDInfo flag.
        /// </summary>
        private SnapOperation snapOperation;
        public SnapRestoreDelegator(SnapDriveServer svr, SnapOperation operation)
            : base(svr)
        {
            snapOperation = operation;
        }

        /// <summary>
        /// Fires Started and starts the worker only after OK in the confirmation form. Any other
        /// dialog result returns true with nothing started and nothing fired.
        /// </summary>
        public override bool Start()
        {
            base.Start();

            RestoreSnapActionConfirmForm frm = null;
            bool opStatus = true;

            try
            {
                frm = new RestoreSnapActionConfirmForm();
                DialogResult dresult = frm.ShowDialog();

                if (dresult == DialogResult.OK)
                {
                    snapOperation.OperationStatus = SDOperationStatus.OperationStarted;
                    Fire_SetOperationStatus(snapOperation);

                    Thread t = new Thread(this.Run);
                    t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    t.Start();
                }
            }
            catch (System.Exception ex)
            {
                string msg = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, ex.Message);
                snapDriveInstanceNode.ShowMessageBox(msg,
                                                GlobalConstants.SnapshotCaption,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);

                opStatus = false;
            }

            finally
            {
                if (frm != null)
                {
                    frm.Dispose();
                }
            }

            return opStatus;
        }

        public override void Run()
        {
             try
            {
                UserLookAndFeel.Default.SkinName = "iMaginary";

                // Subscribed before the restore so that progress events during it can set
                // RefreshVDInfo before the check that follows.
                SnapShotClientFactory.CreateInstance(svr).snapProgressEvent +=
                    new SnapOpProgress(SnapRestoreDelegator_snapProgressEvent);

                // Restores only the virtual disk, using SMO_RESTORE_VD_ONLY, for the operation's
                // volume and snapshot name.
                snapOperation.OperationResult =
                    ((ISnapShotManagementService)
                     SnapShotClientFactory.CreateInstance(svr).channel).RestoreSnapShot(snapOperation.VirtualDiskInfo.szVolumeName,
                                                                                        snapOperation.SnapName,
                                                                                        M_ERESTORETYPE.SMO_RESTORE_VD_ONLY);

                SDResult.CheckSDResult(snapOperation.OperationResult);

                // RefreshVDInfo is set by the progress handler while RestoreSnapShot runs, when
                // EIden6 or EIden7 arrives for this snapshot name.
                if (snapOperation.RefreshVDInfo)
                {
                    VDInfo selectedVd = snapOperation.VirtualDiskInfo;
                    List<VDInfo> list = null;
                    ((ILUNProvisioningService)
                     LUNProvisioningClientFactory.CreateInstance(svr).channel).EnumVirtualDisks(out list);

                    // Matches by disk serial number, not volume name. The first match replaces
                    // VirtualDiskInfo and is marked initialized. Example: if the selected serial
                    // equals the third listed disk's serial, that disk becomes the operation's
                    // info. With no match the old info is kept.
                    foreach (VDInfo vd in list)
                    {
                        if (String.Compare(selectedVd.szDiskSerialNum, vd.szDiskSerialNum) == 0)
                        {
                            selectedVd = vd;
                            selectedVd.bInitialized = true;
                            snapOperation.VirtualDiskInfo = selectedVd;
                            break;
                        }
                    }
                }

                snapOperation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException ex)
            {
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + ex.Message);
            }
            catch (System.Exception ex)
            {
                SDExceptionHandler sh = new SDExceptionHandler(ex);
                // Same three-way failure record as the mirror update, but the progress entry and
                // the callback both use the operation's MachineName.
                snapOperation.OperationResult = sh.sdResult;
                
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                                                          snapOperation,
                                                                                          snapOperation.MachineName,
                                                                                          new SDOperationData(ex.Message,
                                                                                               SDOperationStatus.OperationFailed));
                Fire_CallbackMessage(snapOperation,
                                     snapOperation.MachineName,
                                     ex.Message);
                snapOperation.OperationStatus = SDOperationStatus.OperationFailed;
            }
            finally
            {
                // remove op progress if new operation
                if (snapOperation.OperationStatus == SDOperationStatus.OperationDone)
                {
                    // A Done restore has its progress removed. A failed one keeps the Failed entry
                    // added in the catch.
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName,
                                                                                           snapOperation);
                }

                SnapShotClientFactory.CreateInstance(svr).snapProgressEvent -=
                    new SnapOpProgress(SnapRestoreDelegator_snapProgressEvent);

                // Fired after the handler is removed, carrying any refreshed VirtualDiskInfo
                // together with the final status.
                Fire_SetOperationStatus(snapOperation);
            }
        }

        /// <summary>
        /// Uses the same name filter as the create handler. It also raises RefreshVDInfo for the
        /// two progress types checked at the end. Nothing in this class clears the flag again, so
        /// once set it stays set for this operation.
        /// </summary>
        private void SnapRestoreDelegator_snapProgressEvent(string strSnapName,
                                                            string szMachineName,
                                                            M_EPROGTYPE eProgress)
        {
            if (strSnapName != null &&
                snapOperation.SnapName != null &&
                string.Compare(strSnapName, snapOperation.SnapName) == 0)
            {
                string message;
                message = SDManagedResources.ResourceString.GetString(eProgress, false);

                string msg;
                msg = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465");
                msg = msg + szMachineName + " : " + message;

                // save progress
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName,
                                                     snapOperation, szMachineName,
                                                     new SDOperationData(message, SDOperationStatus.OperationProgress));


                Fire_CallbackMessage(snapOperation,
                                     szMachineName,
                                     message);

                // Either type sets the flag, and Run reads it once after RestoreSnapShot returns.
                // An event of any other type leaves it unchanged.
                if (eProgress == M_EPROGTYPE.EIden6 ||
                    eProgress == M_EPROGTYPE.EIden7)
                {
                    snapOperation.RefreshVDInfo = true;
                }
            }
        }
    }
}
