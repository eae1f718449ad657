/*
 * Runs disk disconnect, delete and create operations for one server. Each delegator's Start runs
 * on the caller's thread: it clears the host's failed-operation progress, shows a confirmation
 * form or wizard, and on OK marks the operation started and hands Run to a new thread or a
 * BackgroundWorker. Run subscribes a progress handler to the client factory's progress event,
 * calls the remote service, and ends with OperationDone or OperationFailed. Progress and failure
 * text goes to the SDOperationProgressHolder singleton, keyed by host name, and also out through
 * CallbackMessage. SetOperationStatus fires at start and again from Run's finally block, after the
 * handlers it added are removed.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Base class for the delegators. It holds the server and its instance node, exposes the three
    /// events that carry status and messages, and defines Start and Run, which subclasses override.
    /// The BackgroundWorker hooks are also virtual.
    /// </summary>
    public class ThreadDelegator
    {

        #region Events
        /// <summary>
        /// Raised once with OperationStarted before the background work begins, and again from
        /// Run's finally block with the final status.
        /// </summary>
        public event SetOperationStatus SetOperationStatus;
        public event CallbackMessage CallbackMessage;
        public event CleanupFailedOpDelegate CleanupFailedOp;
        #endregion

        #region Fire Events

        /// <summary>
        /// The null check matters when the two-argument constructor was used, because it leaves
        /// every event without subscribers; without the check, the call would throw
        /// NullReferenceException.
        /// </summary>
        protected virtual void Fire_SetOperationStatus(SDOperation op)
        {
            if (SetOperationStatus != null)
                SetOperationStatus(op);
        }

        /// <summary>
        /// Forwards a progress, error or completion text for the given machine. Subclasses call
        /// this right after storing the same text in the progress holder.
        /// </summary>
        protected virtual void Fire_CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            if (CallbackMessage != null)
                CallbackMessage(operation, sMachineName, sMessage);
        }

        /// <summary>
        /// The argument may be null when raised from the parameterless Start.
        /// </summary>
        protected virtual void Fire_CleanupFailedOperation(SDOperation currentoperation)
        {
            if (CleanupFailedOp != null)
                CleanupFailedOp(currentoperation);
        }

        #endregion

        #region Data members

        /// <summary>
        /// Looked up by server name at construction. Subclasses use it to show message boxes and
        /// dialogs and to reach the disk root node.
        /// </summary>
        protected SnapDriveInstanceNode snapDriveInstanceNode;
        /// <summary>
        /// Set only by subclasses that run their work through a BackgroundWorker instead of a
        /// dedicated thread.
        /// </summary>
        protected BackgroundWorker worker = null;

        private bool disposed = false;
        protected SnapDriveServer svr;
        #endregion
              
        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference 
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {


            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
 

                // Indicate that the instance has been disposed.
                this.disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Resolves the instance node for this server name, then wires all three events to the
        /// handlers on its disk root node. Every Fire_ call from this object therefore reaches that
        /// root node.
        /// </summary>
        public ThreadDelegator(SnapDriveServer svr)
        {
            this.svr = svr;
            snapDriveInstanceNode = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(this.svr.ServerName);
            SetOperationStatus += new SetOperationStatus(snapDriveInstanceNode.SnapDriveDiskRootNode.SetOperationStatus);
            CallbackMessage += new CallbackMessage(snapDriveInstanceNode.SnapDriveDiskRootNode.CallbackMessage);
            CleanupFailedOp += new CleanupFailedOpDelegate(snapDriveInstanceNode.SnapDriveDiskRootNode.CleanupFailedOperation);
        }
        /// <summary>
        /// Resolves the same instance node but subscribes nothing, so all Fire_ calls do nothing
        /// until a caller adds handlers. The boolean argument is not read here.
        /// </summary>
        public ThreadDelegator(SnapDriveServer svr,bool bEventWired)
        {
            this.svr = svr;
            snapDriveInstanceNode = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(this.svr.ServerName);
        }

        /// <summary>
        /// A SpaceReclaimOperation returns true without touching the failed-progress entries or
        /// raising cleanup. Any other operation clears the host's failed progress and raises
        /// cleanup with that operation.
        /// </summary>
        public virtual bool Start(SDOperation currentoperation)
        {
            if (!(currentoperation is SpaceReclaimOperation))
            {
                SDOperationProgressHolder.GetUniqueInstance().RemoveFailedOperationProgress(svr.HostName);
                Fire_CleanupFailedOperation(currentoperation);
            }

            return true;
        }
      
        /// <summary>
        /// Clears the host's failed-operation progress and raises cleanup with a null operation.
        /// Subclasses call this first, so failures left by an earlier run are gone before a new one
        /// starts.
        /// </summary>
        public virtual bool Start()
        {
            SDOperationProgressHolder.GetUniqueInstance().RemoveFailedOperationProgress(svr.HostName);
            Fire_CleanupFailedOperation(null);
            return true;
        }

        //The below virtual methods need to be overridden in derived classes.
        public virtual void Run()
        { 
        }

        /// <summary>
        /// Hook for BackgroundWorker completion. The base version does nothing, and only subclasses
        /// that create a worker subscribe it.
        /// </summary>
        public virtual void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        { 
        }

        /// <summary>
        /// Hook for the BackgroundWorker body. Subclasses that use a worker forward it to Run.
        /// </summary>
        public virtual void worker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
       
    }


    /// <summary>
    /// Disconnects a disk. A snapshot-type disk is unmounted; any other disk has its connection
    /// deleted, either forcibly or normally as chosen at construction.
    /// </summary>
    public class DisconnectDelegator : ThreadDelegator
    {
        private DiskOperation diskoperation;
        /// <summary>
        /// Chooses both the confirmation form in Start and, for non-snapshot disk types, which
        /// delete-connection call Run makes.
        /// </summary>
        private bool bForce;

        public DisconnectDelegator(SnapDriveServer svr, DiskOperation diskoperation , bool bForce):
            base(svr)
        {
            this.diskoperation = diskoperation;
            this.bForce = bForce;
            

        }
        /// <summary>
        /// Picks one of four confirmation forms from bForce and VirtualDiskInfo.bSnapShot. For
        /// example, bForce true with bSnapShot false shows DiskForceDeleteConfirmForm, and bForce
        /// false with bSnapShot true shows DiskDisconnectFlexCloneConfirmForm. Returns true without
        /// waiting for Run, including when the user cancels; it returns false only if an exception
        /// reaches the catch.
        /// </summary>
        public override bool Start()
        {
            //remove from failed
            base.Start();

            bool bret = true;
            try
            {
                if (bForce)
                {
                    if (!diskoperation.VirtualDiskInfo.bSnapShot)
                    {
                        DiskForceDeleteConfirmForm form = new DiskForceDeleteConfirmForm();
                        DialogResult ret = form.ShowDialog();

                        if (ret == DialogResult.OK)
                        {
                            // The status is set and published before the thread starts, so
                            // listeners see OperationStarted before any progress that Run reports.
                            diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                            Fire_SetOperationStatus(diskoperation);
                            // Run executes on a new thread so the remote call does not block the
                            // caller's message loop. Start returns as soon as the thread is
                            // launched.
                            Thread t = new Thread(new ThreadStart(Run));

                            // Copies the caller's culture onto the new thread, so
                            // culture-dependent formatting and resource lookups in Run match the
                            // calling thread.
                            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                            t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                            t.Start();
                        }
                        // The form is disposed whether or not the user confirmed. ShowDialog does
                        // not dispose a modal form when it closes.
                        if (form != null)
                            form.Dispose();
                    }
                    else
                    {
                        DiskForceDisconnectFlexCloneConfirmForm form = new DiskForceDisconnectFlexCloneConfirmForm();
                        DialogResult ret = form.ShowDialog();

                        if (ret == DialogResult.OK)
                        {
                            diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                            Fire_SetOperationStatus(diskoperation);
                            Thread t = new Thread(new ThreadStart(Run));

                            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                            t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                            t.Start();
                        }
                        if (form != null)
                            form.Dispose();
                    }
  
                }
                else
                {
                    if (!diskoperation.VirtualDiskInfo.bSnapShot)
                    {
                        DiskDisconnectConfirmForm form = new DiskDisconnectConfirmForm();
                        DialogResult ret = form.ShowDialog();

                        if (ret == DialogResult.OK)
                        {
                            diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                            Fire_SetOperationStatus(diskoperation);
                            Thread t = new Thread(new ThreadStart(Run));
                            
                            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                            t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                            t.Start();
                        }
                        if (form != null)
                            form.Dispose();
                    }
                    else
                    {
                        DiskDisconnectFlexCloneConfirmForm form = new DiskDisconnectFlexCloneConfirmForm();
                        DialogResult ret = form.ShowDialog();

                        if (ret == DialogResult.OK)
                        {
                            diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                            Fire_SetOperationStatus(diskoperation);
                            Thread t = new Thread(new ThreadStart(Run));

                            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                            t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                            t.Start();
                        }
                        if (form != null)
                            form.Dispose();
                    }
                }
                   
                    
               
             
            }
            catch (Exception e)
            {
                // Failures while showing the form or starting the thread are shown in a message
                // box here; Run is not started in that case.
                string errStr = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, e.Message);
                snapDriveInstanceNode.ShowMessageBox(errStr, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                bret = false;
            }

            return bret;
        }
        /// <summary>
        /// Handles snapshot-service progress while an unmount runs. A null volume path is ignored
        /// entirely, unlike diskProgressEvent_handler, which still reports when the path is null.
        /// </summary>
        void SnapUnMountDelegator_snapProgressEvent(string strVolPathName, string szMachineName, M_EPROGTYPE eProgress)
        {
            GaldaLor.SnapManager.LogUtility.WriteLog("DisconnectDelegator::SnapUnMountDelegator_snapProgressEvent called");
            if (strVolPathName == null)
            {
               return;
            }

            // Maps the progress enum to display text. That same text is stored in the holder and
            // sent through CallbackMessage.
            string sProgress = SDManagedResources.ResourceString.GetString(eProgress, false);
            string sTemp = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465") + szMachineName + " : " + sProgress;
            // Records the progress under the host name so it can be shown again later. Run's
            // finally removes it only on success.
            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(sProgress, SDOperationStatus.OperationProgress));

            GaldaLor.SnapManager.LogUtility.WriteLog("DisconnectDelegator::SnapUnMountDelegator_snapProgressEvent callback:" + sProgress);
            Fire_CallbackMessage(diskoperation, szMachineName, sProgress);
        }
        /// <summary>
        /// Reports only events for this operation's disk: a non-null path must equal
        /// vdInfo.szDiskSerialNum, ignoring case (for example "ab12" matches "AB12"). A null path,
        /// or an operation without vdInfo, lets every event through.
        /// </summary>
        void diskProgressEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress)
        {
            if (szPath != null)
            {
                if (diskoperation != null && diskoperation.vdInfo != null)
                {
                    if (string.Compare(szPath, diskoperation.vdInfo.szDiskSerialNum, true) != 0)
                        return;
                }
            }

            string sProgress = SDManagedResources.ResourceString.GetString(eProgress, false);
            string sTemp = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465") + szMachineName + " : " + sProgress;
            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(sProgress, SDOperationStatus.OperationProgress));
            Fire_CallbackMessage(diskoperation, szMachineName, sProgress);
        }
        /// <summary>
        /// Runs on the thread started in Start. Every outcome ends in the finally block, which
        /// removes the handlers and fires the final status.
        /// </summary>
        public override void Run()
        {
            try
            {

                // Sets the DevExpress default skin from this worker thread before any remote call.
                UserLookAndFeel.Default.SkinName = "iMaginary";

                //register for vld event
                LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent
                    += new VLDOpProgress(diskProgressEvent_handler);

                // Both snapshot disk types are unmounted through the snapshot service. This same
                // type test is repeated in finally to decide which handlers to remove.
                if (diskoperation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VDT_SNAPSHOT_VDISK
                    || diskoperation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VDT_SNAPSHOT_PTDISK)
                {

                    // The snapshot progress subscription is added only on this branch, matching
                    // the branch in finally that removes it.
                    SnapShotClientFactory.CreateInstance(svr).snapProgressEvent +=
                        new SnapOpProgress(SnapUnMountDelegator_snapProgressEvent);

                    string sAppName = "";

                    // When mount information exists, the first entry's mount point is unmounted;
                    // otherwise the volume name is used.
                    if (diskoperation.VirtualDiskInfo.MountInfoBuffer.Count > 0)
                    {
                        GaldaLor.SnapManager.LogUtility.WriteLog("DisconnectDelegator calling UNMount SnapShot:" + diskoperation.VirtualDiskInfo.MountInfoBuffer[0].szMountPoint);
                        SDResult ret = ((ISnapShotManagementService_v11)SnapShotClientFactory.CreateInstance(
                            svr).channel).UnMountSnapShot(
                            diskoperation.VirtualDiskInfo.MountInfoBuffer[0].szMountPoint, sAppName);

                        // The returned SDResult goes to CheckSDResult. Any exception raised there
                        // lands in the generic catch below and marks the operation failed.
                        SDResult.CheckSDResult(ret);
                    }
                    else
                    {
                        GaldaLor.SnapManager.LogUtility.WriteLog("DisconnectDelegator calling UNMount SnapShot:" + diskoperation.VirtualDiskInfo.szVolumeName);
                        SDResult ret = ((ISnapShotManagementService_v11)SnapShotClientFactory.CreateInstance(
                            svr).channel).UnMountSnapShot(
                            diskoperation.VirtualDiskInfo.szVolumeName, sAppName);
         
                        SDResult.CheckSDResult(ret);
                    }

                }
                else
                {
                    // For non-snapshot disks, bForce selects the forced delete-connection call;
                    // otherwise the normal one runs. Both receive filer name and disk path.
                    if (bForce)
                    {
                        ((ILUNProvisioningService)LUNProvisioningClientFactory.CreateInstance(svr).channel).
                        ForceDeleteConnectionToVirtualDiskUsingFilerNameAndPath(diskoperation.VirtualDiskInfo.szFilerName,
                        diskoperation.VirtualDiskInfo.szFilerDiskPath, false);
                    }
                    else
                    {
                        ((ILUNProvisioningService)LUNProvisioningClientFactory.CreateInstance(svr).channel).
                         DeleteConnectionToVirtualDiskUsingFilerNameAndPath(diskoperation.VirtualDiskInfo.szFilerName,
                            diskoperation.VirtualDiskInfo.szFilerDiskPath, false);
                    }
                }
                

                //set status as done successfuly.
                diskoperation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException tae)
            {
                // After a thread abort the status stays OperationStarted, so finally neither
                // removes the progress entry nor reports success; it still unhooks handlers and
                // fires status. The runtime rethrows ThreadAbortException after this catch block.
                GaldaLor.SnapManager.LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception e)
            {
                // Keeps the error result on the operation, stores and forwards the message, then
                // sets OperationFailed. Finally then leaves the failed entry in the holder until a
                // later Start clears it.
                SDExceptionHandler handler = new SDExceptionHandler(e);
                diskoperation.OperationResult = handler.sdResult;
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName, new SDOperationData(e.Message, SDOperationStatus.OperationFailed));
                Fire_CallbackMessage(diskoperation, diskoperation.MachineName, e.Message);
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
            }

            finally
            {
                // Only a completed operation drops its progress entry. Failed ones stay for
                // display until base Start calls RemoveFailedOperationProgress.
                if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                {
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName,diskoperation);
                   
                }
                // Removes the same handlers Run added: snapshot types had both handlers, the rest
                // only the disk progress handler.
                if (diskoperation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VDT_SNAPSHOT_VDISK
                    || diskoperation.VirtualDiskInfo.eVirtualDiskType == M_EVirtualDiskType.M_VDT_SNAPSHOT_PTDISK)
                {
                    SnapShotClientFactory.CreateInstance(svr).snapProgressEvent -= new SnapOpProgress(SnapUnMountDelegator_snapProgressEvent);
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= new VLDOpProgress(diskProgressEvent_handler);
                }
                else
                {
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= new VLDOpProgress(diskProgressEvent_handler);
                }

                // Fired last, so subscribers see the final Done or Failed status, or
                // OperationStarted after an abort.
                Fire_SetOperationStatus(diskoperation);
            }
        }
    }

    /// <summary>
    /// Deletes a virtual disk by filer name and path after one confirmation form. Run runs on a
    /// dedicated thread, following the same status and progress pattern as the disconnect
    /// delegator.
    /// </summary>
    public class DiskDeleteDelegator : ThreadDelegator
    {
        private DiskOperation diskoperation;

        public DiskDeleteDelegator(SnapDriveServer svr, DiskOperation diskoperation)
            : base(svr)
        {
            this.diskoperation = diskoperation;   
        }
        /// <summary>
        /// Unlike the disconnect delegator, the form is disposed in finally, so it is released even
        /// if showing it throws. The method returns true in every path shown.
        /// </summary>
        public override bool Start()
        {
            //remove from failed
            base.Start();
            DiskDeleteConfirmForm form = null;

            bool bret = true;
            try
            {
                form = new DiskDeleteConfirmForm();
                DialogResult ret = form.ShowDialog();

                if (ret == DialogResult.OK)
                {
                    // Status is published before the thread starts, so OperationStarted reaches
                    // listeners ahead of any progress.
                    diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                    Fire_SetOperationStatus(diskoperation);
                    // Run executes on a new thread with the caller's culture copied over; Start
                    // returns without waiting.
                    Thread t = new Thread(new ThreadStart(Run));

                    t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    t.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    t.Start();
                }

            }
            catch (Exception e)
            {
                // Errors from showing the form or starting the thread are shown in a message box;
                // Run is not started.
                string errStr = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, e.Message);
                snapDriveInstanceNode.ShowMessageBox(errStr, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (form != null)
                    form.Dispose();
            }

            return bret;
        }
        /// <summary>
        /// Same filter as the disconnect handler: a non-null path must equal the disk serial
        /// number, ignoring case. A null path, or missing vdInfo, lets the event through.
        /// </summary>
        void diskProgressEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress)
        {
            if (szPath != null)
            {
                if (diskoperation != null && diskoperation.vdInfo != null)
                {
                    if (string.Compare(szPath, diskoperation.vdInfo.szDiskSerialNum, true) != 0)
                        return;
                }
            }

            string sProgress = SDManagedResources.ResourceString.GetString(eProgress, false);
            string sTemp = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465") + szMachineName + " : " + sProgress;

            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(sProgress, SDOperationStatus.OperationProgress));
            Fire_CallbackMessage(diskoperation, szMachineName, sProgress);
        }
        /// <summary>
        /// Subscribes the progress handler, calls the delete, and records the outcome. Finally
        /// always unsubscribes and fires the final status.
        /// </summary>
        public override void Run()
        {
            try
            {

                UserLookAndFeel.Default.SkinName = "iMaginary";

                //register for vld event
                LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent
                    += new VLDOpProgress(diskProgressEvent_handler);
                ((ILUNProvisioningService)LUNProvisioningClientFactory.CreateInstance(svr).channel).
                   DeleteVirtualDiskUsingFilerNameAndPath(diskoperation.VirtualDiskInfo.szFilerName,
                        diskoperation.VirtualDiskInfo.szFilerDiskPath, false);

                //set status as done successfuly.
                diskoperation.OperationStatus = SDOperationStatus.OperationDone;
            }
            catch (ThreadAbortException tae)
            {
                // An aborted thread keeps OperationStarted, so its progress entry is not removed
                // in finally.
                GaldaLor.SnapManager.LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception e)
            {
                // Stores the error result, adds a failed progress entry, forwards the message, and
                // marks the operation failed. The entry stays until the next Start clears failed
                // progress.
                SDExceptionHandler handler = new SDExceptionHandler(e);
                diskoperation.OperationResult = handler.sdResult;
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName, new SDOperationData(e.Message, SDOperationStatus.OperationFailed));
                Fire_CallbackMessage(diskoperation, diskoperation.MachineName, e.Message);
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
            }
            finally
            {
                // Only success removes the progress entry for this operation.
                if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                {
                    SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
                }
                LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= new VLDOpProgress(diskProgressEvent_handler);
              
                Fire_SetOperationStatus(diskoperation);
            }
        }
    }

    /// <summary>
    /// Creates a virtual disk from the values gathered by CreateDiskWizard. The work runs through a
    /// BackgroundWorker, whose completion disposes the wizard.
    /// </summary>
    public class DiskCreateDelegator : ThreadDelegator
    {
        /// <summary>
        /// Created in the constructor with the host name. It receives diskCreateInfo from the
        /// wizard and the resulting disk info from the service call.
        /// </summary>
        private DiskCreateOperation diskoperation = null;
        /// <summary>
        /// Kept as a field because, on OK, it must outlive Start and is disposed in
        /// worker_RunWorkerCompleted.
        /// </summary>
        private CreateDiskWizard wizard = null;

        public DiskCreateDelegator(SnapDriveServer svr)
            : base(svr)
        {
            // The operation object exists before the wizard is shown, so Start can fill it once
            // the user confirms.
            diskoperation = new DiskCreateOperation(svr.HostName);          
        }
        /// <summary>
        /// Shows the wizard through the instance node. On OK the wizard's diskCreateInfo is copied
        /// onto the operation before the worker starts; on cancel the wizard is disposed right
        /// away.
        /// </summary>
        public override bool Start()
        {
            //remove from failed
            base.Start();

            bool bret = true;
            try
            {
                wizard = new CreateDiskWizard(svr);
                DialogResult ret = snapDriveInstanceNode.ShowDialog(wizard);

              
                if (ret == DialogResult.OK)
                {
                    diskoperation.diskCreateInfo = wizard.diskCreateInfo;
                    diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
                    Fire_SetOperationStatus(diskoperation);
                    GaldaLor.SnapManager.LogUtility.WriteLog("CreateDisk::BackgroundWorker created");
                    // DoWork runs Run on a thread-pool thread. RunWorkerCompleted goes through the
                    // synchronization context captured by RunWorkerAsync, so when Start runs on a
                    // UI thread, the wizard is disposed there.
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
                else
                {
                    if (wizard != null)
                      wizard.Dispose();
                }
             }
            catch (Exception e)
            {
                // Uses the message from SDExceptionHandler rather than the raw exception text. The
                // error is shown in a message box and no work is started.
                SDExceptionHandler handler = new SDExceptionHandler(e);
                string errStr = MessageConstructor.ConstructErrorString(SDManagedResources.MessageConstants.IDS_GENERIC_ERROR, handler.sdResult._message);
                snapDriveInstanceNode.ShowMessageBox(errStr, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bret;
        }
        void diskProgressEvent_handler(string szPath, string szMachineName, M_EPROGTYPE eProgress)
        {
            // Reports an event only when the path is null or equals "DUMMY_SN", ignoring case.
            // Events carrying any other path are dropped.
            if (szPath != null)
            {
                //show progress for only for current disk operation.
                if (string.Compare(szPath, "DUMMY_SN", true) != 0)
                    return;
            }
            string sProgress = SDManagedResources.ResourceString.GetString(eProgress, false);
            string sTemp = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_OPERATI_465") + szMachineName + " : " + sProgress;

            // Called before the progress is stored, so the operation's counts are updated before
            // the holder and listeners see the message.
            diskoperation.ReEvaluateOperationCount();

            SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, szMachineName, new SDOperationData(sProgress, SDOperationStatus.OperationProgress));
                                  Fire_CallbackMessage(diskoperation, szMachineName, sProgress);
        }


        /// <summary>
        /// Raised after DoWork returns. By then Run has already fired the final status, so only the
        /// wizard remains to release.
        /// </summary>
        public override void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GaldaLor.SnapManager.LogUtility.WriteLog("CreateDisk::worker_RunWorkerCompleted called");

            if (wizard != null)
            {
                wizard.Dispose();
            }

            
            GaldaLor.SnapManager.LogUtility.WriteLog("CreateDisk::worker_RunWorkerCompleted finished");
        }

        /// <summary>
        /// Calls Run synchronously on the worker thread. Run catches ordinary exceptions itself and
        /// records them on the operation.
        /// </summary>
        public override void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            GaldaLor.SnapManager.LogUtility.WriteLog("CreateDisk::worker_DoWork called");
            Run();
            GaldaLor.SnapManager.LogUtility.WriteLog("CreateDisk::worker_DoWork finished");

        }
        /// <summary>
        /// Subscribes the progress handler, creates the disk and writes its info into
        /// diskoperation.vdInfo. Finally unsubscribes, and on success posts a completion message
        /// chosen from the create settings.
        /// </summary>
        public override void Run()
        {
            try
            {

                // This delegator takes its skin name from GlobalConstants, whereas the other two
                // set a literal name.
                UserLookAndFeel.Default.SkinName = GlobalConstants.SkinNameNSnapIn;
           
                //register for vld event
                string sAppName = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_SNAPDRIVE_4");
                sAppName = sAppName + " " + snapDriveInstanceNode.SnapDriveDiskRootNode.ManagedSnapDriveServer.SdAdapterInstance.SDVersion.ToString();

                // A passthrough disk is created through the Hyper-V management service; otherwise
                // the LUN provisioning client creates it. Both fill diskoperation.vdInfo through
                // the out parameter.
                if (diskoperation.diskCreateInfo.bCreatePassthroughDisk)
                {
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent
                    += new VLDOpProgress(diskProgressEvent_handler);

                    ((IHyperVManagementService2)HyperVManagement2ClientFactory.CreateInstance(svr).channel).CreateVirtualDisk(diskoperation.diskCreateInfo.vdcreateParam,
                       out diskoperation.vdInfo);
                }
                else
                {
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent
                    += new VLDOpProgress(diskProgressEvent_handler);

                    VDInfo vdInfo = diskoperation.VirtualDiskInfo;

                    LUNProvisioningClientFactory.CreateInstance(svr).
                       CreateVirtualDisk(diskoperation.diskCreateInfo.vdcreateParam,
                       out diskoperation.vdInfo);
                }

              
                // Reached only if the create call returned without throwing.
                diskoperation.OperationStatus = SDOperationStatus.OperationDone;
            }

            catch (ThreadAbortException tae)
            {
                // After an abort the status stays OperationStarted, so finally posts no completion
                // message and removes no progress entry.
                GaldaLor.SnapManager.LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception e)
            {
                // Records the error result and a failed progress entry, forwards the message, and
                // marks the operation failed.
                SDExceptionHandler handler = new SDExceptionHandler(e);
                diskoperation.OperationResult = handler.sdResult;
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(svr.HostName, diskoperation, diskoperation.MachineName, new SDOperationData(e.Message, SDOperationStatus.OperationFailed));
                Fire_CallbackMessage(diskoperation, diskoperation.MachineName, e.Message);
                diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
            }
            finally
            {
                // Both branches remove the handler added in Run, and only OperationDone leads to a
                // completion message. The non-passthrough branch picks that message from the
                // sharing and cluster settings.
                if (!diskoperation.diskCreateInfo.bCreatePassthroughDisk)
                {
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= new VLDOpProgress(diskProgressEvent_handler);

                    if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
                        string sFinalCreated = "";
                        // Example: bShared true with bClusterSystem true gives
                        // IDS_FIN_SHARED_MSCS_NORMAL, bShared true without a cluster gives
                        // IDS_FIN_SHARED_NO_MSCS, and bShared false gives
                        // IDS_FIN_DEDICATED_CREATE.
                        if (diskoperation.diskCreateInfo.vdcreateParam.bShared)
                        {
                            if (diskoperation.diskCreateInfo.vdsysinfobuffer.bClusterSystem)
                            {
                                sFinalCreated = SDManagedResources.MessageConstants.IDS_FIN_SHARED_MSCS_NORMAL;
                            }
                            else
                            {
                                sFinalCreated = SDManagedResources.MessageConstants.IDS_FIN_SHARED_NO_MSCS;
                            }
                        }
                        else
                        {
                            sFinalCreated = SDManagedResources.MessageConstants.IDS_FIN_DEDICATED_CREATE;
                        }
                        // The chosen constant is passed to ResourceString.GetString as a key, and
                        // the returned text replaces it before being sent.
                        sFinalCreated = SDManagedResources.ResourceString.GetString(sFinalCreated);

                        Fire_CallbackMessage(diskoperation, diskoperation.MachineName, sFinalCreated);
                    }
                }
                else
                {
                    LUNProvisioningClientFactory.CreateInstance(svr).vldProgressEvent -= new VLDOpProgress(diskProgressEvent_handler);

                    if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
                    {
                        SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
                        // Passthrough disks always get the dedicated-create completion message,
                        // whatever the sharing settings.
                        string sFinalCreated = SDManagedResources.MessageConstants.IDS_FIN_DEDICATED_CREATE;
                        sFinalCreated = SDManagedResources.ResourceString.GetString(sFinalCreated);

                        Fire_CallbackMessage(diskoperation, diskoperation.MachineName, sFinalCreated);
                    }
                }
                // Fired after the completion message, so listeners receive the final text before
                // the final Done, Failed or Started status.
                Fire_SetOperationStatus(diskoperation);
            }
        }
    }
}
