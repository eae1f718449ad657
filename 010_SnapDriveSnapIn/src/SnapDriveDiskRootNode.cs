/*
 * Keeps an MMC snap-in node that lists the virtual disks of one server as child nodes and drives
 * the disk-level actions, refresh and progress display for them. The constructor creates four
 * actions that start disabled, a form view, and a handler for progress events from the LUN
 * provisioning client. Refresh starts an asynchronous enumeration, and the results come back
 * through SetOperationStatus. That method branches on the operation's status and type to add
 * placeholder or real child nodes, rebuild the list, forward the status to the matching child and
 * fire events. Public entry points that may run off the snap-in thread re-post themselves through
 * SnapIn.Invoke. Busy state is shared with the parent instance node, so both nodes see the same
 * busy flag.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SDResource = SDManagedResources.SDResourceAccessor;
using SDResourceString = SDManagedResources.ResourceString;
using System.Text;
using SDManagedInterfaces;
using AdaptorGateway;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Parent node for the per-disk SnapDriveDiskNode children of a single SnapDriveServer; the
    /// instance node passed to the constructor shares its busy state.
    /// </summary>
    public class SnapDriveDiskRootNode : SnapDriveGenericNode
	{
        /// <summary>
        /// Each delegate matches one public method below, so that method can pass itself to
        /// SnapIn.Invoke when called from a worker thread.
        /// </summary>
        public delegate void SetOperationStatusDelegate(SDOperation operation);
        public delegate void CleanupFailedOpDelegate(SDOperation currentoperation);
        public delegate void AddDiskNodeDelegate(SDManagedInterfaces.VDInfo info);
        public delegate void CreateDiskNodeDelegate();
        public delegate void AddFilerNodesDelegate(SDManagedInterfaces.SnapDriveServer server);
        public delegate void RemoveDiskNodeDelegate(SnapDriveDiskNode node);
        public delegate void RemoveAllDiskNodeDelegate();
        public delegate void ManageActionItemStateDelegate();
        public delegate void RefreshDelegate();
        public delegate void CallbackMessageDelegate(SDOperation operation, string sMachineName, string sMessage);
        public SnapDriveDiskNode dummynode = null;

        /// <summary>
        /// Instance node that SetBusy and IsBusy forward to, so a busy disk list also makes the
        /// instance busy and the reverse.
        /// </summary>
        SnapDriveInstanceNode parent;
        /// <summary>
        /// Status display for disk enumeration: Refresh starts it at progress 0, and
        /// SetOperationStatus completes it when a DiskRefresh finishes or fails.
        /// </summary>
        public CustomStatus DiskStatus = new CustomStatus();
        /// <summary>
        /// Builds the node's image, name, help topic, actions and view, then subscribes to
        /// percentage-progress events from the provisioning client created for svr.
        /// </summary>
        public SnapDriveDiskRootNode(SnapDriveInstanceNode parent, SnapDriveServer svr)
            : base(svr)
        {
            // Produces "<help file path>::/<topic>", which addresses a single topic inside the
            // help file.
            string helpTopic = String.Format("{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_CREATE_VLD_TOPIC);
            HelpTopic = helpTopic;
            
            this.parent = parent;
            ImageIndex = 83;
            SelectedImageIndex = 83;
            DisplayName = SDResource.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105");
            
            // Refresh is the only standard verb, and it reaches OnRefresh below.
            EnabledStandardVerbs = StandardVerbs.Refresh;
            Microsoft.ManagementConsole.Action createdisk = new Microsoft.ManagementConsole.Action(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CREATED_78"), 
                                                                                SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CREATED_78"));
            createdisk.ImageIndex = 78;
            // Every action starts disabled; ManageActionItemState enables them only while neither
            // this node nor its parent is busy.
            createdisk.Enabled = false;
            createdisk.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionCreatedisk_Triggered);
            ActionsPaneItems.Add(createdisk);

            Microsoft.ManagementConsole.Action connectdisk = new Microsoft.ManagementConsole.Action(SDResource.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CONNECT_73"),
                                                                                SDResource.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CONNECT_73"));
            connectdisk.ImageIndex = 63;
            connectdisk.Enabled = false;
            connectdisk.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionConnectdisk_Triggered);
            ActionsPaneItems.Add(connectdisk);
            
            Microsoft.ManagementConsole.Action manageiGroup = new Microsoft.ManagementConsole.Action(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MANAGEI_377"),
                                                                                SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MANAGEI_377"));
            manageiGroup.ImageIndex = 87;
            manageiGroup.Enabled = false;
            manageiGroup.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionManagediGroup_Triggered);
            ActionsPaneItems.Add(manageiGroup);

            Microsoft.ManagementConsole.Action properties = new Microsoft.ManagementConsole.Action(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PROPERT_379"),
                                                                                SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PROPERT_379"));
            properties.ImageIndex = 92;
            properties.Enabled = false;
            properties.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionProperties_Triggered);
            ActionsPaneItems.Add(properties);

			// The single form view for this node, made default through DefaultIndex 0, hosts
			// SnapDriveDiskRootCtrl.
			FormViewDescription result = new FormViewDescription();
            result.DisplayName = SDResource.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105");
			result.ViewType = typeof(SnapDriveDiskRootView);
            result.ControlType = typeof(SnapDriveDiskRootCtrl);
			ViewDescriptions.Add(result);
			ViewDescriptions.DefaultIndex = 0;
            
            // The handler is attached to the instance returned for this server, so progress for
            // any disk on it reaches this node.
            LUNProvisioningClientFactory.CreateInstance( svr).vldPercentageProgressEvent += 
                new VLDOpPercentageProgress(SnapDriveDiskRootNode_vldPercentageProgressEvent);
        }
        /// <summary>
        /// Turns provisioning progress events into SpaceReclaimOperation updates for the disk whose
        /// serial number is szPath. Hole-punch progress goes through CallbackMessage as an
        /// in-progress update carrying dwProgress. End-of-operation goes through SetOperationStatus
        /// as OperationDone. Any other progress type is only logged.
        /// </summary>
        private void SnapDriveDiskRootNode_vldPercentageProgressEvent(string szPath, 
                                                    string szMachineName, 
                                                    M_EPROGTYPE eProgress, 
                                                    uint dwProgress)
        {
            // The text comes from the progress type alone; dwProgress travels separately inside
            // the operation object.
            string sMessage = SDResourceString.GetString(eProgress, false);
            LogUtility.WriteLog("SnapDriveDiskRootNode_vldPercentageProgressEvent" + szMachineName + "SERIAL = " + szPath + " progress = " + dwProgress.ToString());

            SpaceReclaimOperation sro = null;

            if (eProgress == M_EPROGTYPE.M_EVENT_LUN_HOLE_PUNCH_PROGRESS)
                {
                    VDInfo diskinfo = new VDInfo();
                    // Only the serial number is filled in, which is enough because
                    // FindVirtualDiskNode matches space-reclaim operations by szDiskSerialNum.
                    diskinfo.szDiskSerialNum = szPath;
                    // The operation is tagged with server.HostName, while the machine name
                    // reported by the event is passed only as the callback's message source.
                    sro = new SpaceReclaimOperation(SDOperationStatus.OperationProgress, diskinfo, server.HostName, dwProgress, false);
                    CallbackMessage(sro, szMachineName, sMessage);
                }
                else if (eProgress == M_EPROGTYPE.M_EVENT_ENDVLD)
                {
                    VDInfo diskinfo = new VDInfo();
                    diskinfo.szDiskSerialNum = szPath;
                    // Posting OperationDone lets SetOperationStatus update the child node; for
                    // SpaceReclaimOperation that branch does not touch the busy flag.
                    sro = new SpaceReclaimOperation(SDOperationStatus.OperationDone, diskinfo, server.HostName, dwProgress, false);
                    SetOperationStatus(sro);
                }
        }
		/// <summary>
		/// Handles the MMC Refresh verb. It completes the status right away because the real work
		/// runs asynchronously through Refresh and finishes later in SetOperationStatus.
		/// </summary>
		protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                base.OnRefresh(status);
                status.EnableManualCompletion();
                // When a previous operation still holds the busy flag, the status is closed with
                // an empty message and no new enumeration starts, so two refreshes never overlap.
                if (IsBusy() == true)
                {
                    status.Complete("", true);
                    return;
                }
                status.Complete(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LOADING_464"), true);
                Refresh();
            }
            catch (Exception ex)
            {
                
                // Exceptions here are written only to the console, with no message box.
                Console.WriteLine(ex.Message);
                return;
            }
		}
        protected override void OnExpand(AsyncStatus status)
        {
            base.OnExpand(status);
        }

        
        /// <summary>
        /// Adds one child node for each non-null entry in server.Lunlist. A null list leaves the
        /// children untouched. Called after RemoveAllDiskNode when a refresh finishes, so the list
        /// is rebuilt from scratch.
        /// </summary>
        public void CreateDiskNodes()
        {
            try
            {
                // MMC node collections are changed on the snap-in thread, so a call from a worker
                // thread is re-posted there and this call returns.
                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new CreateDiskNodeDelegate(this.CreateDiskNodes), null);
                    return;
                }

				if (server.Lunlist == null)
					return;

                foreach (SDManagedInterfaces.VDInfo info in server.Lunlist)
                {
                    if (info != null)
                        AddDiskNode(info);
                }

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Adds one child for info. A null info produces a placeholder child used while a create or
        /// connect runs, and FindVirtualDiskNode later locates it through its null virtualDisk.
        /// </summary>
        public void AddDiskNode(SDManagedInterfaces.VDInfo info)
        {
            try
            {
                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new AddDiskNodeDelegate(this.AddDiskNode), new object[] { info });
                    return;
                }

                // A disk is marked invalid when info is null, when its icon type is
                // DISK_INVALID_LUN, or when it is a Hyper-V passthrough disk on a physical
                // machine. Example: a passthrough disk reported by a server whose SystemType is
                // strTypePhysicalMachine gets invalid = true.
                bool invaliddisk = false;
                if (info == null)
                    invaliddisk = true;
                if (info != null && info.GetIconType() == (int)DiskIcon.DISK_INVALID_LUN)
                    invaliddisk = true;

                if (info != null && info.bHyperVPassthrough &&  server.SystemType == SnapDriveServer.strTypePhysicalMachine)
                    invaliddisk = true;
				
                SnapDriveDiskNode firstdisk = new SnapDriveDiskNode(this, server, info, invaliddisk);
                Children.Add(firstdisk);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Asks the root node, two levels up, to add storage-system nodes taken from the server's
        /// LUN list. Called last in the refresh-done sequence, after the disk children are rebuilt.
        /// </summary>
        public void AddFilerNodes(SnapDriveServer server)
        {
            try
            {
                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new AddFilerNodesDelegate(this.AddFilerNodes), new object[] { server });
                    return;
                }

                // The explicit cast throws if the grandparent is some other node type; the catch
                // below then shows the message.
                SnapDriveRootNode rootnode = (SnapDriveRootNode)this.Parent.Parent;
                if (rootnode == null)
                    return;
                rootnode.AddStorageSystemFromLunList(server);

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Removes a single child; used to drop the placeholder when a create or connect finishes
        /// or fails.
        /// </summary>
        public void RemoveDiskNode(SnapDriveDiskNode node)
        {
            try
            {

                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new RemoveDiskNodeDelegate(this.RemoveDiskNode), new object[] { node });
                    return;
                }

                Children.Remove(node);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Clears every child disk node; used when a refresh starts, finishes or fails.
        /// </summary>
        public void RemoveAllDiskNode()
        {
            try
            {

                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new RemoveAllDiskNodeDelegate(this.RemoveAllDiskNode), null);
                    return;
                }

                Children.Clear();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Starts an asynchronous disk enumeration for the server. The node is marked busy before
        /// Start, and the flag is cleared at once only when Start reports false. Otherwise the flag
        /// stays set until SetOperationStatus receives the DiskRefresh outcome.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                if (SnapIn.InvokeRequired == true)
                {
                    SnapIn.Invoke(new RefreshDelegate(this.Refresh), null);
                    return;
                }
                DiskStatus.Title = SDResource.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_STATUS_298");
                DiskStatus.Start(this);
                DiskStatus.ReportProgress(0, 0, SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ENUMERA_134"));
                // A DiskRefresh operation carries no disk info because it covers the whole server
                // rather than one disk.
                DiskOperation operation = new DiskOperation(SDOperationType.DiskRefresh, null, server.HostName);
                DiskRefreshDelegator diskrefreshdel = new DiskRefreshDelegator(server, operation);
                this.SetBusy(true);
                if (diskrefreshdel.Start() == false)
                    this.SetBusy(false);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Launches the create-disk flow; its status updates arrive later through
        /// SetOperationStatus as DiskCreateOperation.
        /// </summary>
        private void actionCreatedisk_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                DiskCreateDelegator diskcreate = new DiskCreateDelegator(server);
                diskcreate.Start();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Enables every action-pane item when neither this node nor its parent is busy, disables
        /// all of them otherwise, then notifies listeners so dependent views can update.
        /// </summary>
        public override void ManageActionItemState()
        {
            if (SnapIn.InvokeRequired == true)
            {
                SnapIn.Invoke(new ManageActionItemStateDelegate(this.ManageActionItemState), new object[] { });
                return;
            }

            foreach (Microsoft.ManagementConsole.Action actionpanel in this.ActionsPaneItems)
            {
                actionpanel.Enabled = !(IsBusy());
            }

            this.Fire_ManageActionItemState();
        }
        /// <summary>
        /// Busy state is pushed to the parent too, so the instance node reflects disk work in
        /// progress.
        /// </summary>
        public override void SetBusy(bool b)
        {
            base.SetBusy(b);
            parent.SetBusy(b);
        }
        /// <summary>
        /// Reports busy when either this node's own flag or the parent's is set.
        /// </summary>
        public override bool IsBusy()
        {
            return m_busy || parent.IsBusy();
        }
        /// <summary>
        /// Finds the child that an operation refers to. Create and connect match the first child
        /// whose virtualDisk is null, which is the placeholder added at start. Other disk
        /// operations, including space reclaim, and snap operations match by disk serial number.
        /// Returns null when nothing matches or the operation is of another kind.
        /// </summary>
        private SnapDriveDiskNode FindVirtualDiskNode(SDOperation operation)
        {
            string szserialNo = "";
            SnapDriveDiskNode node = null;

            if (operation is DiskCreateOperation || operation is DiskConnectOperation)
            {
                DiskOperation diskoperation = (DiskOperation)operation;
                foreach (SnapDriveDiskNode tempnode in Children)
                {
                    if (tempnode.virtualDisk == null)
                    {
                        node = tempnode;
                        break;
                    }
                }
            }
            else if (operation is DiskOperation)
            {
                DiskOperation diskoperation = (DiskOperation)operation;
                szserialNo = diskoperation.VirtualDiskInfo.szDiskSerialNum;

                foreach (SnapDriveDiskNode tempnode in Children)
                {
                    if (tempnode.virtualDisk.szDiskSerialNum == diskoperation.VirtualDiskInfo.szDiskSerialNum)
                    {
                        node = tempnode;
                        break;
                    }
                }
            }
            else if (operation is SnapOperation)
            {
                SnapOperation snapoperation = (SnapOperation)operation;
                szserialNo = snapoperation.VirtualDiskInfo.szDiskSerialNum;

                foreach (SnapDriveDiskNode tempnode in Children)
                {
                    if (tempnode.virtualDisk.szDiskSerialNum == szserialNo)
                    {
                        node = tempnode;
                        break;
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// Acts only when an earlier OperationFailed set the error flag: it fires the cleanup event
        /// with this operation and clears the flag. SetOperationStatus calls it first, so the
        /// status that follows a failure triggers the cleanup.
        /// </summary>
        public override void CleanupFailedOperation(SDOperation currentoperation)
        {
            if (SnapIn.InvokeRequired == true)
            {
                SnapIn.Invoke(new CleanupFailedOpDelegate(this.CleanupFailedOperation), new object[] { currentoperation });
                return;
            }

            if (this.IsErrorOccured == true)
            {
                Fire_CleanupFailedOperation(currentoperation);
                this.SetError(false);
            }
        }
        /// <summary>
        /// Central dispatcher for operation status. Started sets busy and adds placeholders or
        /// forwards to the child. Done and Failed clear busy, replace or remove children, or
        /// rebuild the list. Aborted clears busy and forwards disk operations. Each branch ends in
        /// ManageActionItemState so the actions follow the new busy state.
        /// </summary>
        public override void SetOperationStatus(SDOperation operation)
        {
            if (this.SnapIn.InvokeRequired == true)
            {
                this.SnapIn.Invoke(new SetOperationStatusDelegate(this.SetOperationStatus), new object[] { operation });
                return;
            }

            CleanupFailedOperation(operation);

            if (operation.OperationStatus == SDOperationStatus.OperationStarted)
            {
                // A space reclaim does not mark the node busy, so the other disk actions stay
                // available while it runs; the Done, Failed and Aborted branches likewise skip
                // clearing busy for it.
                if(operation.OperationType != SDOperationType.SpaceReclaimer)
                    this.SetBusy(true);
                if (operation is DiskCreateOperation || operation is DiskConnectOperation)
                {
                    // Placeholder child that stands for the disk until the operation finishes; the
                    // Done or Failed branch removes it through FindVirtualDiskNode.
                    AddDiskNode(null);

                    if (operation is DiskCreateOperation)
                    {
                        DiskCreateOperation createope = (DiskCreateOperation)operation;
                        // The disk does not exist yet, so listeners receive a VDInfo filled only
                        // with the filer path and filer name from the request.
                        VDInfo di = new VDInfo();
                        di.szFilerDiskPath = createope.diskCreateInfo.szFilerBasedPath;
                        di.szFilerName = createope.diskCreateInfo.vdcreateParam.filername;

                        Fire_InsertVirtualDisk(di, operation, true);
                        Fire_SetOperationStatus(operation);
                    }
                    else if (operation is DiskConnectOperation)
                    {
                        DiskConnectOperation connope = (DiskConnectOperation)operation;

                        VDInfo di = new VDInfo();
                        di.szFilerDiskPath = connope.diskConnectInfo.szFilerBasedPath;
                        di.szFilerName = connope.diskConnectInfo.vdconnectParam.filername;

                        Fire_InsertVirtualDisk(di, operation, true);
                        Fire_SetOperationStatus(operation);
                    }
                }
                else if (operation is SpaceReclaimOperation)
                {
                    SnapDriveDiskNode diskNode = null;
                    diskNode = this.FindVirtualDiskNode(operation);
                    if (diskNode != null)
                        diskNode.SetOperationStatus(operation);
                    Fire_SetOperationStatus(operation);
                }
                else if (operation is DiskOperation)
                {
                    SnapDriveDiskNode diskNode = null;
                    DiskOperation diskope = (DiskOperation)operation;
                    // A refresh has no single target disk, so the child lookup is skipped for it.
                    if (diskope.OperationType != SDOperationType.DiskRefresh)
                    {
                        diskNode = this.FindVirtualDiskNode(operation);
                        if (diskNode != null)
                            diskNode.SetOperationStatus(operation);
                    }
                    if (diskope.OperationType == SDOperationType.DiskDisconnect)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskDelete)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.SnapMirrorUpdate)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.PathManagement)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskExpand)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskShrink)
                    {
                        Fire_SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskRefresh)
                    {
                        // At refresh start the old children are dropped; the Done branch rebuilds
                        // them.
                        this.RemoveAllDiskNode();
                        Fire_SetOperationStatus(operation);
                    }
                }
                else if (operation is SnapOperation)
                {
                    SnapDriveDiskNode node = FindVirtualDiskNode(operation);
                    if (node != null)
                        node.SetOperationStatus(operation);
                    Fire_SetOperationStatus(operation);
                }
                this.ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationDone)
            {
                if (!(operation is SpaceReclaimOperation))
                    this.SetBusy(false);
                if (operation is DiskCreateOperation || operation is DiskConnectOperation)
                {
                    // The placeholder is removed first and then replaced by a node for the real
                    // disk info returned by the operation.
                    SnapDriveDiskNode node = FindVirtualDiskNode(operation);
                    if (node != null)
                        RemoveDiskNode(node);

                    if (operation is DiskCreateOperation)
                    {
                        DiskCreateOperation createope = (DiskCreateOperation)operation;
                        // Marked initialized before it is broadcast and turned into a child node.
                        createope.VirtualDiskInfo.bInitialized = true;
                        Fire_InsertVirtualDisk(createope.VirtualDiskInfo, operation, false);
                        AddDiskNode(createope.VirtualDiskInfo);
                        Fire_SetOperationStatus(operation);

                    }
                    else if (operation is DiskConnectOperation)
                    {
                        DiskConnectOperation connectope = (DiskConnectOperation)operation;
                        connectope.VirtualDiskInfo.bInitialized = true;
                        Fire_InsertVirtualDisk(connectope.VirtualDiskInfo, operation, false);
                        AddDiskNode(connectope.VirtualDiskInfo);
                        Fire_SetOperationStatus(operation);
                    }
                }
                else if (operation is SnapOperation)
                {
                    SnapDriveDiskNode node = FindVirtualDiskNode(operation);
                    if (node != null)
                        node.SetOperationStatus(operation);
                    Fire_SetOperationStatus(operation);

                    SnapOperation snapope = (SnapOperation)operation;

                    // After a snapshot connect the whole disk list is re-enumerated instead of
                    // adding one node here.
                    if (snapope.OperationType == SDOperationType.SnapConnect)
                    {
                        this.Refresh();
                    }
                }
                else if (operation is SpaceReclaimOperation)
                {
                    SnapDriveDiskNode diskNode = null;
                    diskNode = this.FindVirtualDiskNode(operation);
                    if (diskNode != null)
                        diskNode.SetOperationStatus(operation);
                    Fire_SetOperationStatus(operation);
                }
                else if (operation is DiskOperation)
                {
                    DiskOperation diskope = (DiskOperation)operation;
                    SnapDriveDiskNode node=null;

                    if (diskope.OperationType == SDOperationType.DiskDisconnect)
                    {
                        // The node is looked up before the event fires and removed from the
                        // children afterwards.
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            this.Children.Remove(node);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskDelete)
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            this.Children.Remove(node);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskExpand)
                    {
                        // Expand, shrink, mirror update, path management and drive-letter change
                        // keep the node and forward the final status to it.
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskShrink)
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.SnapMirrorUpdate)
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                    else if(diskope.OperationType == SDOperationType.PathManagement)
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.ChangeDriveLetterPath)
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);
                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                    else if (diskope.OperationType == SDOperationType.DiskRefresh)
                    {
                        // The refresh finishes in this order: close the progress status, clear the
                        // children, rebuild them from server.Lunlist, then add storage-system
                        // nodes on the root.
                        Fire_SetOperationStatus(operation);
                        this.DiskStatus.Complete(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKENU_419"), true);
                        this.RemoveAllDiskNode();
                        CreateDiskNodes();
                        AddFilerNodes(server);
                    }
                }

                this.ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
            {
                if (!(operation is SpaceReclaimOperation))
                    this.SetBusy(false);
                // Sets the error flag so the next SetOperationStatus call runs
                // CleanupFailedOperation.
                this.SetError(true);

                if (operation is DiskCreateOperation || operation is DiskConnectOperation)
                {
                    // A failed create or connect removes its placeholder child.
                    SnapDriveDiskNode node = FindVirtualDiskNode(operation);
                    if (node != null)
                        RemoveDiskNode(node);
                    Fire_SetOperationStatus(operation);
                }
                else if (operation is SnapOperation)
                {
                    SnapDriveDiskNode node = FindVirtualDiskNode(operation);
                    if (node != null)
                        node.SetOperationStatus(operation);
                    Fire_SetOperationStatus(operation);
                }
                else if (operation is DiskOperation)
                {
                    SnapDriveDiskNode node = null;
                    if (operation.OperationType == SDOperationType.DiskRefresh)
                    {
                        Fire_SetOperationStatus(operation);
                        this.DiskStatus.Complete(SDResource.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKENU_420"), true);
                        // A failed refresh leaves the disk list empty, because the children were
                        // already cleared at start.
                        this.RemoveAllDiskNode();
                    }
                    else
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);

                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                }

                this.ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationAborted)
            {
                // For aborted operations only disk operations are forwarded to a child node; for
                // other types busy is just cleared and the actions updated.
                if (!(operation is SpaceReclaimOperation))
                    this.SetBusy(false);
                if (operation is DiskOperation)
                {
                    SnapDriveDiskNode node = null;
                    {
                        node = FindVirtualDiskNode(operation);
                        Fire_SetOperationStatus(operation);

                        if (node != null)
                            node.SetOperationStatus(operation);
                    }
                }
                this.ManageActionItemState();
            }
        }
        /// <summary>
        /// Fires the callback event first, then hands the message to the child that matches the
        /// operation, if any; space-reclaim progress from the provisioning handler arrives here.
        /// </summary>
        public override void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            if (this.SnapIn.InvokeRequired == true)
            {
                this.SnapIn.Invoke(new CallbackMessageDelegate(this.CallbackMessage), new object[] { operation, sMachineName, sMessage });
                return;
            }
            Fire_CallbackMessage(operation, sMachineName, sMessage);

            SnapDriveDiskNode node = FindVirtualDiskNode(operation);
            if (node != null)
                node.CallbackMessage(operation, sMachineName, sMessage);
        }

        /// <summary>
        /// Opens the disk properties dialog for the server and disposes it in finally, whether it
        /// closed normally or threw.
        /// </summary>
        void actionProperties_Triggered(object sender, ActionEventArgs e)
        {
            DiskPropertiesForm dlg = null;
            try
            {
                dlg = new DiskPropertiesForm(server);
                ShowDialog(dlg);
            }
            catch (Exception ex)
            {
                XtraMessageBoxEx.Show(ex.Message, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (dlg != null)
                    dlg.Dispose();
            }
        }

        /// <summary>
        /// Runs the igroup management wizard modally for the server and disposes it afterwards.
        /// </summary>
        void actionManagediGroup_Triggered(object sender, ActionEventArgs e)
        {   
            ManageIGroupMainWizard iGroup = null;
            try {
           
                iGroup = new ManageIGroupMainWizard(server, false, false);

                DialogResult huh = iGroup.ShowDialog();
            }
            catch (Exception ex) {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                if (iGroup != null)
                    iGroup.Dispose();
            }
            
        }
        /// <summary>
        /// Launches the connect-disk flow; its status updates arrive through SetOperationStatus as
        /// DiskConnectOperation.
        /// </summary>
        void actionConnectdisk_Triggered(object sender, ActionEventArgs e)
        {
            try
            {
                DiskConnectDelegator diskcon = new DiskConnectDelegator(server);
                diskcon.Start();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Reports whether a space reclaim is recorded for the disk vd on host szHostName in the
        /// shared operation-progress holder. A null vd, no recorded operation, or a recorded
        /// operation of any other kind all return false.
        /// </summary>
        public static bool IsHolePunchInProgress(VDInfo vd, string szHostName)
        {
            bool bInProgress = false;
            if (vd != null)
            {
                SDOperationProgress progress = null;
                DiskOperation operation = SDOperationProgressHolder.GetUniqueInstance().
                    FindDiskOperation(szHostName, vd, out progress);

                if(operation != null)
                    if (operation is SpaceReclaimOperation)
                        bInProgress = true;
            }
            return bInProgress;
        }
	}
    
    

}
