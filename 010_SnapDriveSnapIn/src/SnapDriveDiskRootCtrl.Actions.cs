/*
 * Keeps the disk-and-snapshot tree, its tab pages and the console actions pane in step with what
 * the user focuses and triggers. When focus moves, treeList1_BeforeFocusNode chooses the visible
 * tab pages from the node kind and from any running operation found in the shared
 * SDOperationProgressHolder singleton, then rebuilds the actions pane. AddDiskActionItems adds the
 * disk actions and enables each one through UpdateActionState, which checks disk flags, server
 * capabilities, busy state and the OS major version. The snapshot command handlers climb from the
 * focused node to its group parent and disk grandparent, build a SnapOperation from the SnapData
 * and VDInfo tags, and start a delegator. RefreshSnapShotList either rebuilds a snapshot group's
 * children from a list or, when given null, starts a refresh operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.ManagementConsole;
using SnapDrive;
using SDResourceMgr = SDManagedResources.SDResourceAccessor; 
using SDMsgs = SDManagedResources.MessageConstants;
using SDManagedInterfaces;
 
namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : System.Windows.Forms.UserControl, IFormViewControl
    {
        /// <summary>
        /// Runs before focus moves and decides which of the four tab pages show for the new node.
        /// It handles three node kinds: disk nodes tagged with VDInfo, snapshot group nodes tagged
        /// with SnapData whose parent is a disk, and snapshot leaves tagged with SnapSVCStat3 whose
        /// grandparent is a disk. Any other node hides all four pages. Several branches return
        /// early, so the page settings further down do not run for them.
        /// </summary>
        private void treeList1_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (e.Node is DiskTreeNode)
            {
                TreeListColumn vdnameCol = DiskTreeList.Columns["VirtualDiskName"];
                // Disk details and disk actions are set before the operation lookup. A disk with a
                // create or connect in progress therefore still gets its actions pane filled, even
                // though its details page is then hidden.
                this.SetDiskDetails((SDManagedInterfaces.VDInfo)e.Node.Tag);
                this.AddDiskActionItems(e.Node.GetDisplayText(vdnameCol), (SDManagedInterfaces.VDInfo)e.Node.Tag);
                SDOperationProgress progress = null;
                // Looks up a running operation for this host and disk in the process-wide holder.
                // The out parameter progress is filled here and later handed to the status tree.
                DiskOperation opDisk = SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(this.scopeNode.server.HostName, (SDManagedInterfaces.VDInfo)e.Node.Tag, out progress);
                if (opDisk != null)
                {
                    // While a create or connect is running, only the operation status page is
                    // shown. Returning here also skips the space reclaim branch below.
                    if (opDisk is DiskCreateOperation || opDisk is DiskConnectOperation)
                    {
                        this.DiskDetailsTabPage.PageVisible = false;
                        this.SnapshotTabPage.PageVisible = false;
                        this.SpaceReclaimStatusPage.PageVisible = false;
                        this.OperationStatusPage.PageVisible = true;
                        return;
                    }
                }

                //space reclaimer operation
                if (opDisk != null && opDisk is SpaceReclaimOperation)
                {
                    // For a running space reclaim, the details page and the reclaim status page
                    // are shown, with the reclaim page selected. The message text follows
                    // bAborted, and the bar runs from 0 to 100, so a dwProgress of 40 draws the
                    // bar at 40 of 100.
                    SpaceReclaimOperation opSpaceReclaim = (SpaceReclaimOperation)opDisk;
                    this.OperationStatusPage.PageVisible = false;
                    if (opSpaceReclaim.bAborted == true)
                    {
                        string mesg = SDResourceMgr.GetString(SDMsgs.IDS_SPACERECLAIMER_ABORT);
                        this.labelProgressMessage.Text = mesg;
                    }
                    else
                    {
                        string mesg = SDResourceMgr.GetString(SDMsgs.IDS_SPACERECLAIMER_PROGRESS);
                        this.labelProgressMessage.Text = mesg;
                    }
                    this.DiskDetailsTabPage.PageVisible = true;
                    this.SpaceReclaimStatusPage.PageVisible = true;
                    this.DiskRootTabControl.SelectedTabPage = this.SpaceReclaimStatusPage;
                    progressBarControl.Properties.Minimum = 0;
                    progressBarControl.Properties.Maximum = 100;
                    progressBarControl.EditValue = opSpaceReclaim.dwProgress;

                    LogUtility.WriteLog("edit value is " + opSpaceReclaim.dwProgress.ToString());

                    // Refresh repaints the bar at once, so the new EditValue is visible without
                    // waiting for the next paint cycle.
                    this.progressBarControl.Refresh();
                    return;
                }
                else if (opDisk != null && opDisk is DiskOperation)
                {

                    // Any other disk operation shows the details page together with the operation
                    // status page.
                    this.DiskDetailsTabPage.PageVisible = true;
                    this.SnapshotTabPage.PageVisible = false;
                    this.SpaceReclaimStatusPage.PageVisible = false;
                    this.OperationStatusPage.PageVisible = true;
                    // The status tree is built only while the control reports it is not yet
                    // initialized, so later focus changes keep the existing tree. The root label
                    // is "DiskRootNode" in disk root mode and "DiskNode" otherwise.
                    if (this.operationStatusControl.Initialized == false)
                    {
                        if (bDiskRootMode == true)
                            this.operationStatusControl.InitializeTreeView(opDisk, progress, "DiskRootNode");
                        else
                            this.operationStatusControl.InitializeTreeView(opDisk, progress, "DiskNode");
                    }


                }
                else
                {
                    // With no running operation, only the disk details page stays visible.
                    this.DiskDetailsTabPage.PageVisible = true;
                    this.SnapshotTabPage.PageVisible = false;
                    this.SpaceReclaimStatusPage.PageVisible = false;
                    this.OperationStatusPage.PageVisible = false;
                }
            }
            else if (e.Node is SnapTreeNode)
            {
                // A group node with a null tag skips the action rebuild and page changes, but it
                // still shows its parent disk's details below.
                SnapData parentData = (SnapData)e.Node.Tag;
                if (parentData != null)
                {
                    eSnapShotNodeType type = parentData.snapType;
                    this.AddSnapShotActionItems(type);
                    this.SnapshotTabPage.PageVisible = false;
                    this.SpaceReclaimStatusPage.PageVisible = false;
                    this.OperationStatusPage.PageVisible = false;
                }

                if (e.Node.ParentNode != null)
                {
                    // The explicit cast requires the group's parent to be a DiskTreeNode; a parent
                    // of any other type throws InvalidCastException here.
                    DiskTreeNode diskparentNode = (DiskTreeNode)e.Node.ParentNode;
                    if (diskparentNode != null)
                    {
                        SDManagedInterfaces.VDInfo diskInfo1 = (SDManagedInterfaces.VDInfo)diskparentNode.Tag;
                        SetDiskDetails(diskInfo1);
                    }
                }
            }
            else if (e.Node is SnapTreeListNode)
            {
                // bClearNodes is true only while RefreshSnapShotList clears a group's children.
                // Focus changes raised during that clear therefore stop here, before the removed
                // leaves' tags are read.
                if (bClearNodes == true)
                    return;
                TreeListColumn vdnameCol = DiskTreeList.Columns["VirtualDiskName"];
                SetSnapShotDetails((SDManagedInterfaces.SnapSVCStat3)e.Node.Tag);

                // The leaf's parent must carry SnapData. Its snapType is used only when no
                // blocking operation is found, in the final branch.
                SnapData parentData = (SnapData)e.Node.ParentNode.Tag;
                eSnapShotNodeType type = parentData.snapType;

                    SnapSVCStat3 snapInfo = (SnapSVCStat3)e.Node.Tag;
                    SDManagedInterfaces.VDInfo diskInfo = null;
                    // diskInfo stays null when the grandparent is missing or is not a disk node,
                    // and it is passed on as null.
                    TreeListNode grandParent = e.Node.ParentNode.ParentNode;
                    if (grandParent != null && grandParent is DiskTreeNode)
                    {
                        diskInfo = (SDManagedInterfaces.VDInfo)grandParent.Tag;
                    }

                    SDOperationProgress progress = null;
                    // The lookup matches by host name and snapshot info. progress is kept for the
                    // status tree in the restore and connect case.
                    SnapOperation opSnap = SDOperationProgressHolder.GetUniqueInstance().FindSnapOperation(this.scopeNode.server.HostName, snapInfo, out progress); 
                    //while a snapshot operation is in progress no snapshot actions are offered;
                    //the snapshot list only reflects the result after the operation completes
                    if (snapInfo == null)
                    {
                        // A leaf without snapshot info gets list actions with no selected snapshot
                        // and the regular snapshot type. The operation status page is shown and
                        // selected.
                        this.AddSnapShotListActionItems(e.Node.GetDisplayText(vdnameCol), null, eSnapShotNodeType.e_RegularSnapShots, diskInfo);
                        this.SnapshotTabPage.PageVisible = false;
                        this.OperationStatusPage.PageVisible = true;
                        this.DiskRootTabControl.SelectedTabPage = this.OperationStatusPage;
                        this.SpaceReclaimStatusPage.PageVisible = false;
                    }
                    else if (opSnap != null && opSnap.OperationType == SDOperationType.SnapCreate)
                    {
                        // A running snapshot create is treated like the missing-info case: no
                        // snapshot is passed to the actions, and the status page is selected.
                        this.AddSnapShotListActionItems(e.Node.GetDisplayText(vdnameCol), null, eSnapShotNodeType.e_RegularSnapShots, diskInfo);
                        this.SnapshotTabPage.PageVisible = false;
                        this.OperationStatusPage.PageVisible = true;
                        this.DiskRootTabControl.SelectedTabPage = this.OperationStatusPage;
                        this.SpaceReclaimStatusPage.PageVisible = false;
                    }
                    else if (opSnap != null && (opSnap.OperationType == SDOperationType.SnapRestore || opSnap.OperationType == SDOperationType.SnapConnect))
                    {
                        // During a restore or connect, the snapshot page stays visible beside the
                        // selected status page. The status tree is initialized at most once, with
                        // the same root label rule as for disks.
                        this.AddSnapShotListActionItems(e.Node.GetDisplayText(vdnameCol), null, eSnapShotNodeType.e_RegularSnapShots, diskInfo);
                        this.SnapshotTabPage.PageVisible = true;
                        this.OperationStatusPage.PageVisible = true;
                        this.DiskRootTabControl.SelectedTabPage = this.OperationStatusPage;
                        this.SpaceReclaimStatusPage.PageVisible = false;
                        if (!operationStatusControl.Initialized)
                        {
                            if (bDiskRootMode == true)
                                this.operationStatusControl.InitializeTreeView(opSnap, progress, "DiskRootNode");
                            else
                                this.operationStatusControl.InitializeTreeView(opSnap, progress, "DiskNode");
                        }
                    }
                    else
                    {
                        // With no blocking operation, the real snapshot info and the group's
                        // snapshot type drive the actions pane, and only the snapshot page is
                        // shown.
                        this.AddSnapShotListActionItems(e.Node.GetDisplayText(vdnameCol), snapInfo, type, diskInfo);
                        this.SnapshotTabPage.PageVisible = true;
                        this.OperationStatusPage.PageVisible = false;
                        this.SpaceReclaimStatusPage.PageVisible = false;
                    }
            }
            else
            {
                // An unrecognised node kind leaves all four pages hidden.
                this.DiskDetailsTabPage.PageVisible = false;
                this.SnapshotTabPage.PageVisible = false;
                this.OperationStatusPage.PageVisible = false;
                this.SpaceReclaimStatusPage.PageVisible = false;
            }
        }
        /// <summary>
        /// Returns false only for the four inconsistent snapshot types listed below; every other
        /// eTypeOfSnapShot value counts as consistent. For example, M_SIS_INCONSNAP_WITHDEVICE
        /// gives false, and any other value gives true.
        /// </summary>
        bool ConsistentSnap(SDManagedInterfaces.SnapSVCStat3 snapinfo)
        {
            bool consis = true;
            //Get the extention to see if it is consistent snap or crash
            //consistent
            if ((snapinfo.eTypeOfSnapShot == SDManagedInterfaces.M_ESnapShotType.M_INCONSNAP_WITHNODEVICE) ||
                 (snapinfo.eTypeOfSnapShot == SDManagedInterfaces.M_ESnapShotType.M_INCONSNAP_WITHDEVICE) ||
                 (snapinfo.eTypeOfSnapShot == SDManagedInterfaces.M_ESnapShotType.M_SIS_INCONSNAP_WITHNODEVICE) ||
                 (snapinfo.eTypeOfSnapShot == SDManagedInterfaces.M_ESnapShotType.M_SIS_INCONSNAP_WITHDEVICE))
                    consis = false;
            return consis;

        }
        /// <summary>
        /// Empties the snapshot group first in both modes. A non-null list is then appended as leaf
        /// nodes; a null list instead starts an asynchronous refresh operation for the group's disk
        /// and snapshot type. An empty list leaves the group with no children and starts no
        /// refresh.
        /// </summary>
        protected void RefreshSnapShotList(SnapTreeNode snapParentNode, List<SDManagedInterfaces.SnapSVCStat3> snapList)
        {
            // The cursor in effect on entry is put back in the finally block, whether or not an
            // exception occurs.
            System.Windows.Forms.Cursor cursor = Cursor.Current;
            try
            {
                // BeginUnboundLoad and EndUnboundLoad group the clear and the appends into one
                // batch of tree changes.
                DiskTreeList.BeginUnboundLoad();
                TreeListNode child = null;
                // The flag is held only around Clear, so treeList1_BeforeFocusNode ignores focus
                // moves onto leaves that are being removed.
                this.bClearNodes = true;
                snapParentNode.Nodes.Clear();
                this.bClearNodes = false;
                if (snapList != null)
                {
                    foreach (SDManagedInterfaces.SnapSVCStat3 info in snapList)
                    {
                        // Consistent snapshots get image index 41 and inconsistent ones 34. The
                        // same index is used for both the selected and normal image, so the icon
                        // does not change when the node is focused.
                        Int32 bitmapIndex = 41;
                        //If snap is inconsistent, change the icon color
                        //Check for Crash Consistent
                        if (!ConsistentSnap(info))
                        {
                            bitmapIndex = 34;
                        }
                        // The snapshot name fills the first column and the other two stay empty.
                        // The Tag holds the SnapSVCStat3 that the focus handler and the snapshot
                        // commands read back.
                        child = DiskTreeList.AppendNode(new object[] { info.snapName, null, null }, snapParentNode);
                        child.Tag = info;
                        child.SelectImageIndex = bitmapIndex;
                        child.ImageIndex = bitmapIndex;
                    }
                }
                else//refresh the treelist node(creates a refresh snap operation)
                {
                    // Null-list mode requires the group's parent to be a DiskTreeNode tagged with
                    // VDInfo, and the group to be tagged with SnapData. The refresh operation
                    // carries an empty snapshot name.
                    DiskTreeNode diskNode = (DiskTreeNode)snapParentNode.ParentNode;
                    VDInfo diskInfo = (VDInfo)diskNode.Tag;
                    SnapData nodeInfo = (SnapData)snapParentNode.Tag;
                    eSnapShotNodeType type = nodeInfo.snapType;
                    SnapOperation opSnap = new SnapOperation(SDOperationType.SnapRefresh, SDOperationStatus.OperationStarted, diskInfo, "", type, this.scopeNode.server.HostName);
                    SnapRefreshDelegator refreshSnapOp = new SnapRefreshDelegator(this.scopeNode.server, opSnap);
                    refreshSnapOp.Start();
                }
                DiskTreeList.EndUnboundLoad();
            }
            catch(System.Exception ex)
            {
                // Any exception is shown to the user in a message box and is not rethrown.
                XtraMessageBox.Show(ex.Message);
           }
            finally
            {
                System.Windows.Forms.Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Builds the disk actions pane for the focused disk. Calls from a non-UI thread are
        /// re-sent to the snap-in thread. The method stops early if the control is disposed, the
        /// view is closed, or disk root mode is off. A disk whose VDInfo is not initialized gets
        /// only the display name, the Refresh verb and the help topic. Otherwise eight disk actions
        /// and the space reclaim actions are added, and each one is then enabled or disabled.
        /// </summary>
        private void AddDiskActionItems(string selectionName, SDManagedInterfaces.VDInfo vdInfo)
        {
            if (scopeNode.SnapIn.InvokeRequired)
            {
                // Invoke re-enters this method with the same arguments on the snap-in thread. The
                // return stops the current thread from also touching the pane.
                scopeNode.SnapIn.Invoke(new AddDiskActionItemsDelegate(AddDiskActionItems), selectionName, vdInfo);
                return;
            }

            if (this.IsDisposed == true || this.scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("AddDiskActionItems:: Control already disposed");
                return;
            }

            //If disk root code is not set no need to proceed
            if (DiskRootMode == false)
            {
                return;
            }
           
            scopeNode.IsBusy();
            // Clearing first keeps repeated focus changes from piling up items in the pane.
            parentview.SelectionData.ActionsPaneItems.Clear();
            parentview.SelectionData.DisplayName = selectionName;
            parentview.SelectionData.Update(
                parentview.SelectionData.DisplayName,
                false,
                null,
                null);

            // Refresh is the only standard verb offered for a disk selection.
            parentview.SelectionData.EnabledStandardVerbs = StandardVerbs.Refresh;
            // The help topic is the help path, then "::/", then the base topic id.
            string topic = HelpConstants.GetHelpPathName() + "::/" + HelpConstants.IDS_VLD_BASE_TOPIC;
            parentview.SelectionData.HelpTopic = topic;
            //To avoid vdi handle == NULL condition return from here
            if (vdInfo != null && vdInfo.bInitialized == false)
            {
                return;
            }

            // Each action uses its ActionItemConstants value as both display name and tag.
            // UpdateActionState matches actions by DisplayName, so the display names must stay
            // equal to those constants.
            Microsoft.ManagementConsole.Action actionRefresh = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionCreateSnapshot,
               ActionItemConstants.actionCreateSnapshot,
               64,
               ActionItemConstants.actionCreateSnapshot);
            actionRefresh.ImageIndex = 64;
            parentview.SelectionData.ActionsPaneItems.Add(actionRefresh);

            Microsoft.ManagementConsole.Action actionExpandDisk = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionExpandDisk,
               ActionItemConstants.actionExpandDisk,
               68,
               ActionItemConstants.actionExpandDisk);
            actionExpandDisk.ImageIndex = 68;
            parentview.SelectionData.ActionsPaneItems.Add(actionExpandDisk);

            Microsoft.ManagementConsole.Action actionShrinkDisk = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionShrinkDisk,
               ActionItemConstants.actionShrinkDisk,
               68,
               ActionItemConstants.actionShrinkDisk);
            actionShrinkDisk.ImageIndex = 68;
            parentview.SelectionData.ActionsPaneItems.Add(actionShrinkDisk);

            Microsoft.ManagementConsole.Action actionDeleteDisk = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionDeleteDisk,
               ActionItemConstants.actionDeleteDisk,
               66,
               ActionItemConstants.actionDeleteDisk);
            actionDeleteDisk.ImageIndex = 80;
            parentview.SelectionData.ActionsPaneItems.Add(actionDeleteDisk);

            Microsoft.ManagementConsole.Action actionDisconnectDisk = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionDisconnectDisk,
               ActionItemConstants.actionDisconnectDisk,
               86,
               ActionItemConstants.actionDisconnectDisk);
            actionDisconnectDisk.ImageIndex = 86;
            parentview.SelectionData.ActionsPaneItems.Add(actionDisconnectDisk);

            Microsoft.ManagementConsole.Action actionForceDisconnectDisk = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionForceDisconnectDisk,
               ActionItemConstants.actionForceDisconnectDisk,
               85,
               ActionItemConstants.actionForceDisconnectDisk);
            actionForceDisconnectDisk.ImageIndex = 85;
            parentview.SelectionData.ActionsPaneItems.Add(actionForceDisconnectDisk);

            Microsoft.ManagementConsole.Action actionActionUpdateSnapMirror = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionUpdateSnapMirror,
               ActionItemConstants.actionUpdateSnapMirror,
               43,
               ActionItemConstants.actionUpdateSnapMirror);
            actionActionUpdateSnapMirror.ImageIndex = 43;
            parentview.SelectionData.ActionsPaneItems.Add(actionActionUpdateSnapMirror);

            Microsoft.ManagementConsole.Action actionChangeDriveLetterAndPath = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionChangeDriveLetterAndPath,
               ActionItemConstants.actionChangeDriveLetterAndPath,
               55,
               ActionItemConstants.actionChangeDriveLetterAndPath);
            actionChangeDriveLetterAndPath.ImageIndex = 55;
            parentview.SelectionData.ActionsPaneItems.Add(actionChangeDriveLetterAndPath);

            Microsoft.ManagementConsole.Action actionAddRemoveInitiator = new Microsoft.ManagementConsole.Action(
               ActionItemConstants.actionAddRemoveInitiator,
               ActionItemConstants.actionAddRemoveInitiator,
               71,
               ActionItemConstants.actionAddRemoveInitiator);
            actionAddRemoveInitiator.ImageIndex = 71;
            parentview.SelectionData.ActionsPaneItems.Add(actionAddRemoveInitiator);

            // Runs before the enabling loop, so the space reclaim actions it adds are checked by
            // UpdateActionState like the others.
            CreateSpaceReclaimationActionItems(vdInfo);

            // Each item's Enabled flag comes from UpdateActionState. When the server's SystemType
            // equals strHyperVTypeVirtualMachine, an item that is enabled is checked again with
            // ApplyLUNAttributes, so it stays enabled only if both checks return true.
            foreach (Microsoft.ManagementConsole.Action actionitem in parentview.SelectionData.ActionsPaneItems)
            {
                string actionName = actionitem.DisplayName;
               // Only if the action is applicable continue with other checks
                LogUtility.WriteLog("UpdateActionState returned for " + actionName +
                    " is " + this.UpdateActionState(actionName, vdInfo).ToString());
                actionitem.Enabled = this.UpdateActionState(actionitem.DisplayName, vdInfo);
                if(actionitem.Enabled && SDManagedInterfaces.SnapDriveServer.strHyperVTypeVirtualMachine == this.scopeNode.server.SystemType)
                {
                    LogUtility.WriteLog("ApplyLUNAttributes value returned for " + actionName +
                    " is " + this.ApplyLUNAttributes(actionName, vdInfo).ToString());
                    actionitem.Enabled = this.ApplyLUNAttributes(actionName, vdInfo);
                }
            }
        }

        /// <summary>
        /// Rules are tested in order and the first match decides the result. The final true is
        /// reached only when no earlier rule returns.
        /// </summary>
        private bool UpdateActionState(string DisplayName, SDManagedInterfaces.VDInfo info)
        {
            System.Boolean ret = false;
            SnapDriveInstanceNode instance = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(scopeNode.server.ServerName);
            // ret ends up true when the disk has no volume name (null or empty). A disk without a
            // volume, or any disk while the scope node is busy, gets every action disabled.
            if (info.szVolumeName != null && info.szVolumeName.Length > 0)
                ret = false;
            else
                ret = true;

            if (scopeNode.IsBusy() || ret)
                return false;

            // Add/remove initiator needs a server that is not a guest OS and has MPIO present.
            if (DisplayName == ActionItemConstants.actionAddRemoveInitiator)
            {
                if ((scopeNode.server.IsGuestOs == true) || (Boolean)(scopeNode.server.MPIOPresent == false))
                    return false;
            }
            // Update SnapMirror is disabled unless the disk is a mirror source. For a mirror
            // source that is not a snapshot it returns true at once, skipping every later rule,
            // including the boot disk rule.
            if (!info.bSnapMirSrc)
            {
                if (DisplayName == ActionItemConstants.actionUpdateSnapMirror)
                    return false;
            }
            else
            {
                if ((DisplayName == ActionItemConstants.actionUpdateSnapMirror) && (!info.bSnapShot))
                    return true;
            }

            // On a CSV-enabled server, a CSV disk cannot change its drive letter or path.
            if ((DisplayName == ActionItemConstants.actionChangeDriveLetterAndPath) && (scopeNode.server.CSVEnabled == true) && (info.bCSVDisk == true))
                return false;

            //Change drive letter is not allowed on mount point
            if ((DisplayName == ActionItemConstants.actionChangeDriveLetterAndPath) &&
                (info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN))
                return false;

            //if it is not SD 4.0 agent dont add the space reclaimer actions
            if (ActionItemConstants.actionStartSpaceReclaimer == DisplayName || ActionItemConstants.actionStopSpaceReclaimer == DisplayName)
            {
                // Both reclaim actions need hole punch support. Only one of them is enabled at a
                // time: Start when no hole punch is in progress, Stop when one is.
                if (info.bHolePunchSupported == false)
                    return false;
                
                if (info.bHolePunchProgress == true)
                {
                    if (ActionItemConstants.actionStartSpaceReclaimer == DisplayName)
                        return false;
                }
                else
                {
                    if (ActionItemConstants.actionStopSpaceReclaimer == DisplayName)
                        return false;
                }
              }

            //if its a boot/system disk, disable all the actions
            if ((info.bBootOrSystemDisk == true) &&
                    (
                    DisplayName != ActionItemConstants.actionCreateSnapshot &&
                    DisplayName != ActionItemConstants.actionAddRemoveInitiator &&
                    DisplayName != ActionItemConstants.actionStartSpaceReclaimer &&
                    DisplayName != ActionItemConstants.actionStopSpaceReclaimer)
                    )
                return false;

            // A snapshot disk keeps only disconnect, force disconnect, change drive letter and
            // create snapshot; every other action is disabled by this rule.
            if ((info.bSnapShot) &&
                (
                DisplayName != ActionItemConstants.actionDisconnectDisk &&
                DisplayName != ActionItemConstants.actionForceDisconnectDisk &&
                DisplayName != ActionItemConstants.actionChangeDriveLetterAndPath &&
                DisplayName != ActionItemConstants.actionCreateSnapshot)
                )
                return false;

            //dont allow for mount points, snapshots and inline I/O operations
            if (DisplayName == ActionItemConstants.actionDeleteDisk && info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN)
                return false;

            // Force disconnect on a non-snapshot disk needs the disk type to be
            // M_DEV_TYPE_UNKNOWN; a snapshot disk skips this check.
            if (!info.bSnapShot && DisplayName == ActionItemConstants.actionForceDisconnectDisk &&
                info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN)
                return false;


            // Expand needs the disk type to be M_DEV_TYPE_UNKNOWN. Together with the delete and
            // shrink rules, a disk of any other type loses all three actions.
            if (DisplayName == ActionItemConstants.actionExpandDisk &&
                info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN)
                return false;

            // The OS version is read and logged on every call; only its major number is used
            // below.
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            LogUtility.WriteLog
                (" prints the osversion " + os.VersionString.ToString() +
                vs.ToString() + " " + vs.Major.ToString());

            //The below block of code is to disable shrink Disk option on XP and for mount points
            if (DisplayName == ActionItemConstants.actionShrinkDisk)
            {
                // Shrink is disabled when the disk type is not M_DEV_TYPE_UNKNOWN, or when the OS
                // major version is 5.
                if ((info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN) ||
                    ((vs.Major == 5)))
                    return false;
            }
            /* All other disconnect operations are disallowed because at this point 
            *we do not have access to the actual info.*/
            if (!info.bSnapShot && DisplayName == ActionItemConstants.actionDisconnectDisk
                    && info.eVirtualDiskType != M_EVirtualDiskType.M_DEV_TYPE_UNKNOWN)
            {
                //could be mount point, Junction point atleast disallow
                return false;
            }

            // Example: a non-snapshot data disk of type M_DEV_TYPE_UNKNOWN that has a volume name,
            // is not a boot disk, and is not a mirror source reaches this line for every disk
            // action except Update SnapMirror.
            return true;
        }
        /// <summary>
        /// Starts a snapshot create from either a focused snapshot group or a focused disk. With a
        /// disk, its first child is taken as the group. Nothing starts when the focused node is of
        /// neither kind, has no VDInfo tag, or (for a disk) has no children.
        /// </summary>
        public void SnapshotCreateTriggered()
        {
            TreeListNode parentNode = DiskTreeList.FocusedNode;
            if ((parentNode != null) && (parentNode is SnapTreeNode))
            {
                // bCreateSnap is true only across the expand call, so code that runs during that
                // expansion can see that a create was requested. It is cleared right after.
                bCreateSnap = true;
                if (!parentNode.Expanded)
                    parentNode.Expanded = true;
                bCreateSnap = false;
                TreeListNode grandParent = parentNode.ParentNode;
                if (grandParent != null)
                {
                    SDManagedInterfaces.VDInfo info = (SDManagedInterfaces.VDInfo)grandParent.Tag;
                    if (info != null)
                    {
                        SnapData parentData = (SnapData)parentNode.Tag;
                        // The group's SnapData is marked with SnapCreate before the operation
                        // starts. The operation itself carries an empty snapshot name, because the
                        // new snapshot does not exist yet.
                        parentData.operationType = SDOperationType.SnapCreate;
                        SnapCreateDelegator creationdelegator = new SnapCreateDelegator(this.scopeNode.server, new SnapOperation(SDOperationType.SnapCreate, SDOperationStatus.OperationStarted, info, "", parentData.snapType, this.scopeNode.server.HostName));
                        creationdelegator.Start();
                    }
                }
            }
            else if ((parentNode != null) && (parentNode is DiskTreeNode))
            {
                // The disk is expanded first, so its snapshot group child can be found in Nodes.
                if (!parentNode.Expanded)
                    parentNode.Expanded = true;

                TreeListNode snapNode = null;
                if(parentNode.Nodes.Count>0)
                    snapNode = parentNode.Nodes[0];
                if (snapNode != null)
                {
                    bCreateSnap = true;
                    if (!snapNode.Expanded)
                        snapNode.Expanded = true;
                    bCreateSnap = false;
                }
                
                if (parentNode != null)
                {
                    SDManagedInterfaces.VDInfo info = (SDManagedInterfaces.VDInfo)parentNode.Tag;
                    if (info != null && snapNode != null)
                    {
                        SnapData parentData = (SnapData)snapNode.Tag;
                        parentData.operationType = SDOperationType.SnapCreate;
                        SnapCreateDelegator creationdelegator = new SnapCreateDelegator(this.scopeNode.server, new SnapOperation(SDOperationType.SnapCreate, SDOperationStatus.OperationStarted, info, "", parentData.snapType, this.scopeNode.server.HostName));
                        creationdelegator.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Forwards the actions pane event to SnapshotCreateTriggered.
        /// </summary>
        private void actionCreateSnapShot_Triggered(
            object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
 
            SnapshotCreateTriggered();
 
        }

        /// <summary>
        /// Forwards the actions pane event to DeleteSnapshotTriggered.
        /// </summary>
        private void actionDeleteSnapShot_Triggered(
            object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            DeleteSnapshotTriggered();
        }

        /// <summary>
        /// Deletes the focused snapshot leaf. It requires the focused node to have a parent group
        /// tagged with SnapData and a DiskTreeNode grandparent tagged with VDInfo; otherwise it
        /// returns without starting anything. The focused node is kept in the snapOperationNode
        /// field.
        /// </summary>
        private void DeleteSnapshotTriggered()
        {
            snapOperationNode = DiskTreeList.FocusedNode;
            if (snapOperationNode != null)
            {
                SDManagedInterfaces.VDInfo info = null;
                TreeListNode parentData = snapOperationNode.ParentNode;
                TreeListNode parentInfo = parentData.ParentNode;
                if (parentInfo is DiskTreeNode)
                    info = (SDManagedInterfaces.VDInfo)parentInfo.Tag;
                else
                    return;

                if (info == null)
                    return;
                
                SnapSVCStat3 snapInfo = (SnapSVCStat3)snapOperationNode.Tag;
                if (snapInfo != null)
                {
                    SnapData snapData = (SnapData)parentData.Tag;
                    // The status and cleanup handlers are attached before Start, so callbacks
                    // raised while the operation runs reach this control.
                    SnapDeleteDelegator deleteDelegator = new SnapDeleteDelegator(this.scopeNode.server, new SnapOperation(SDOperationType.SnapDelete, SDOperationStatus.OperationStarted, info, snapInfo.snapName, snapData.snapType, this.scopeNode.server.HostName));
                    deleteDelegator.SetOperationStatus += new SnapDriveSnapIn.SetOperationStatus(this.SetOperationStatus);
                    deleteDelegator.CleanupFailedOp += new CleanupFailedOpDelegate(CleanupFailedOperation);
                    deleteDelegator.Start();
                }
            }
        }

        /// <summary>
        /// Renames the focused snapshot leaf, with the same lookup and checks as delete. It also
        /// passes this control to the delegator and subscribes the same status and cleanup handlers
        /// before starting.
        /// </summary>
        private void RenameSnapshotTriggered()
        {
            snapOperationNode = DiskTreeList.FocusedNode;
            if (snapOperationNode != null)
            {
                SDManagedInterfaces.VDInfo info = null;
                TreeListNode parentData = snapOperationNode.ParentNode;
                TreeListNode parentInfo = parentData.ParentNode;
                if (parentInfo is DiskTreeNode)
                    info = (SDManagedInterfaces.VDInfo)parentInfo.Tag;
                else
                    return;

                if (info == null)
                    return;

                SnapSVCStat3 snapInfo = (SnapSVCStat3)snapOperationNode.Tag;
                if (snapInfo != null)
                {
                    SnapData snapData = (SnapData)parentData.Tag;
                    SnapOperation operation = new SnapOperation(SDOperationType.SnapRename, SDOperationStatus.OperationStarted, info, snapInfo.snapName, snapData.snapType, this.scopeNode.server.HostName);
                    SnapRenameDelegator renameDelegator = new SnapRenameDelegator(this.scopeNode.server, operation, this);
                    renameDelegator.SetOperationStatus += new SnapDriveSnapIn.SetOperationStatus(this.SetOperationStatus);
                    renameDelegator.CleanupFailedOp += new CleanupFailedOpDelegate(this.CleanupFailedOperation);
                    renameDelegator.Start();
                }
            }

        }

        /// <summary>
        /// Forwards the actions pane event to RenameSnapshotTriggered.
        /// </summary>
        private void actionRenameSnapShot_Triggered(
            object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            RenameSnapshotTriggered();
        }

        /// <summary>
        /// Connects the focused snapshot leaf, with the same lookup and null checks as delete. The
        /// operation carries the snapshot name and the group's snapshot type.
        /// </summary>
        private void ConnectSnapshotTriggered()
        {
            snapOperationNode = DiskTreeList.FocusedNode;
            if (snapOperationNode != null)
            {
                SDManagedInterfaces.VDInfo info = null;
                TreeListNode parentData = snapOperationNode.ParentNode; //ASM/Persistent
                TreeListNode parentInfo = parentData.ParentNode;//Disk
                if (parentInfo is DiskTreeNode)
                    info = (SDManagedInterfaces.VDInfo)parentInfo.Tag;
                else
                    return;

                if (info == null)
                    return;

                SnapSVCStat3 snapInfo = (SnapSVCStat3)snapOperationNode.Tag;
                if (snapInfo != null)
                {
                    SnapData snapData = (SnapData)parentData.Tag;
                    SnapOperation operation = new SnapOperation(
                        SDOperationType.SnapConnect,
                        SDOperationStatus.OperationStarted,
                        info,
                        snapInfo.snapName,
                        snapData.snapType,
                        this.scopeNode.server.HostName);
                    SnapConnectDelegator connectSnap = new SnapConnectDelegator(
                        this.scopeNode.server,
                        operation);
                    connectSnap.SetOperationStatus += new SnapDriveSnapIn.SetOperationStatus(this.SetOperationStatus);
                    connectSnap.CleanupFailedOp += new CleanupFailedOpDelegate(CleanupFailedOperation);
                    connectSnap.Start();

                }
            }
        }

        /// <summary>
        /// Forwards the actions pane event to ConnectSnapshotTriggered.
        /// </summary>
        private void actionConnectSnapShot_Triggered(
            object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            ConnectSnapshotTriggered();
        }

        /// <summary>
        /// Restores the focused snapshot leaf. The local snapOperationNode shadows the field, so
        /// the field keeps whatever node the last delete, rename or connect set. No status or
        /// cleanup handlers are attached here.
        /// </summary>
        private void RestoreSnapshotTriggered()
        {
            TreeListNode snapOperationNode = DiskTreeList.FocusedNode;
            if (snapOperationNode != null)
            {
                SDManagedInterfaces.VDInfo info = null;
                TreeListNode parentData = snapOperationNode.ParentNode; //ASM/Persistent
                TreeListNode parentInfo = snapOperationNode.ParentNode.ParentNode;//Disk
                if (parentInfo is DiskTreeNode)
                    info = (SDManagedInterfaces.VDInfo)parentInfo.Tag;
                else
                    return;

                if (info == null)
                    return;

                SnapSVCStat3 snapInfo = (SnapSVCStat3)snapOperationNode.Tag;
                if (snapInfo != null)
                {
                    SnapData snapData = (SnapData)parentData.Tag;
                    SnapRestoreDelegator restoreSnap = new SnapRestoreDelegator(
                        this.scopeNode.server,
                        new SnapOperation(SDOperationType.SnapRestore,
                        SDOperationStatus.OperationStarted,
                        info,
                        snapInfo.snapName,
                        snapData.snapType,
                        this.scopeNode.server.HostName));
                    restoreSnap.Start();

                }
            }

        }

        /// <summary>
        /// Forwards the actions pane event to RestoreSnapshotTriggered.
        /// </summary>
        private void actionRestoreSnapShot_Triggered(
            object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            RestoreSnapshotTriggered();
        }
    }
}
