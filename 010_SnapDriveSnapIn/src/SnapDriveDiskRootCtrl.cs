/*
 * Shows the server's disks as top-level tree nodes, each tagged with a VDInfo, and keeps those
 * nodes, the tab pages and the action and context menu items in step as disk, snapshot and
 * space-reclaim operations report their progress. Incoming status reaches SetOperationStatus,
 * which chooses a branch by operation status and then by operation type. From there it calls the
 * helpers that find a disk node by serial number and then update, remove or flag it. Most entry
 * points first marshal onto the UI thread with Invoke, then return early once the control is
 * disposed or scopeNode.bViewClosed is set. The shared state is DiskTreeList's node tags,
 * scopeNode.server.Lunlist, the snapOperationNode field and the parent view's SelectionData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.DXErrorProvider;
using SDManagedInterfaces;
using SnapManagerInstaller;
using SnapDriveSnapIn.CustomControls;
using SDManagedResources;
using DevExpress.XtraBars;

namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : System.Windows.Forms.UserControl, IFormViewControl
    {
        #region Helper functions

        /// <summary>
        /// Removes the top-level node whose VDInfo has the same szDiskSerialNum as info, removes
        /// info from the server's Lunlist and refreshes the count. Only DiskTreeList.Nodes is
        /// searched, so child nodes never match. When nothing matches, neither list changes.
        /// </summary>
        public void DeleteDiskTreeDiskNode(VDInfo info)
        {
            // Invoke is synchronous, so the worker thread waits while this same method runs again
            // on the UI thread with the same argument. It then returns without repeating the work.
            if (DiskTreeList.InvokeRequired)
            {
                DiskTreeList.Invoke(new DeleteDiskTreeNodeDelegate(DeleteDiskTreeDiskNode), new Object[] { info });
                return;
            }

            // The disposed and view-closed check runs after marshaling, on the UI thread. This
            // keeps a late callback from touching controls of a view that is already gone.
            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("DeleteDiskTreeDiskNode:: Control already disposed");
                return;
            }

            TreeListNode DeleteDiskNode = null;
            VDInfo diskNodeInfo;
            // Nodes with a null tag are skipped. The first match ends the search, so if two nodes
            // share a serial number, only the earlier one is affected.
            foreach (TreeListNode node in DiskTreeList.Nodes)
            {
                // Top-level nodes are expected to carry VDInfo tags. A tag of any other type makes
                // this cast throw InvalidCastException.
                diskNodeInfo = (VDInfo)node.Tag;
                if (diskNodeInfo != null)
                    if (diskNodeInfo.szDiskSerialNum == info.szDiskSerialNum)
                    {
                        DeleteDiskNode = node;
                        break;
                    }
            }
            if (DeleteDiskNode != null)
            {
                DiskTreeList.Nodes.Remove(DeleteDiskNode);
                // The model list is changed only when a tree node was found and removed, so the
                // tree and Lunlist shrink together.
                scopeNode.server.Lunlist.Remove(info);
                DisplayLunCount();
            }

            // This runs whether or not a node was removed, so a call against an already empty tree
            // also clears the parent view's selection data.
            if (DiskTreeList.Nodes.Count == 0)
            {
                parentview.SelectionData.Clear();
            }
        }

        /// <summary>
        /// Finds the disk node by serial number, then replaces its tag with info, focuses it, and
        /// rewrites its columns and the details pane. If the disk is not in the tree, nothing
        /// changes and no node is added.
        /// </summary>
        public void UpdateDiskInfo(VDInfo info)
        {
            if (DiskTreeList.InvokeRequired)
            {
                DiskTreeList.Invoke(new UpdateDiskInfoDelegate(UpdateDiskInfo), new Object[] { info });
                return;
            }

            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("UpdateDiskInfo:: Control already disposed");
                return;
            }

            TreeListNode UpdateDiskNode = null;
            VDInfo diskNodeInfo;
            foreach (TreeListNode node in DiskTreeList.Nodes)
            {
                diskNodeInfo = (VDInfo)node.Tag;
                if (diskNodeInfo != null)
                    if (diskNodeInfo.szDiskSerialNum == info.szDiskSerialNum)
                    {
                        UpdateDiskNode = node;
                        break;
                    }
            }
            if (UpdateDiskNode != null)
            {
                // Replacing the tag means later lookups read the new object. State kept only on
                // the old tag, such as the bHolePunchProgress flag set by SetSpaceReclaimerState,
                // survives only if the new info carries it too.
                UpdateDiskNode.Tag = info;
                // Focus moves to this disk even when the user had another node selected. Later
                // callers of GetSelectedDiskNode in SetOperationStatus depend on that.
                DiskTreeList.FocusedNode = UpdateDiskNode;
                DiskTreeList.SetFocusedNode(UpdateDiskNode);
                UpdateDiskTreeNode(UpdateDiskNode, info);
                SetDiskDetails(info);
            }

        }

        /// <summary>
        /// Writes each VDInfo field into the node's named columns. It does no Invoke check, so
        /// callers must already be on the UI thread, as UpdateDiskInfo is after marshaling.
        /// </summary>
        public void UpdateDiskTreeNode(TreeListNode node, VDInfo info)
        {
            string szSnapMirror = "No";
            if (info.bSnapMirSrc == true)
            {
                szSnapMirror = "Yes";
            }
            // Restore status mapping: -1 gives "Normal" and 45 gives "Percentage Completed 45".
            // Zero or any other negative value leaves the column set to an empty string.
            string szLunRestoreStatus = "";
            if (info.iLunRestoreStatus == -1)
            {
                szLunRestoreStatus = "Normal";
            }
            else if (info.iLunRestoreStatus > 0)
            {
                szLunRestoreStatus = String.Format("Percentage Completed {0}", info.iLunRestoreStatus);
            }
            // The CSV text stays "No" unless the server has CSV enabled and the disk is flagged as
            // a CSV disk.
            string szIsCSVDisk = "No";
            if (scopeNode.server.CSVEnabled == true)
            {
                if (info.bCSVDisk)
                    szIsCSVDisk = "Yes";
            }
            node.SetValue("Disk Identification", info.VirtualDiskName);
            node.SetValue("Storage System", info.szFilerName);
            node.SetValue("Path", info.szFilerName + ":" + info.szFilerDiskPath);
            node.SetValue("LUN Size", GetDiskSize(info));
            // The mount point column is written only when info has one, so an earlier value
            // already in the node is kept otherwise.
            if (!string.IsNullOrEmpty(info.szMountPoints))
            {
                node.SetValue("Mount Point", info.szMountPoints);
            }
            node.SetValue("Backed By Snapshot Path", info.szBackedBySnapPath);
            node.SetValue("SnapMirror", szSnapMirror);
            node.SetValue("Disk Type", info.VirtualDiskType);
            // The CSV columns are written only on CSV-enabled servers, and the reparse point only
            // for CSV disks. On other servers those cells keep whatever they held before.
            if (scopeNode.server.CSVEnabled == true)
            {
                node.SetValue("CSV Disk", szIsCSVDisk);
                if (info.bCSVDisk)
                {
                    node.SetValue("CSV Reparse Point", info.szCSVReparsePoint);
                }
            }
            node.SetValue("Disk Serial Number", info.szDiskSerialNum);
            node.SetValue("Partition Type", DiskPartitionType.ToString(info.eLUNPartitionStyle));
            node.SetValue("Restore Status", szLunRestoreStatus);
            // The RDM file and datastore columns apply only to guest operating systems. Each is
            // skipped when its value equals string.Empty.
            if (scopeNode.server.IsGuestOs)
            {
                if (info.szRdmFileName != string.Empty)
                    node.SetValue("RDM File Name", info.szRdmFileName);
                if (info.szDataStoreName != string.Empty)
                    node.SetValue("DataStore Name", info.szDataStoreName);
            }
            node.SetValue("Description", info.szLunDescription);
        }

        /// <summary>
        /// Sets the in-progress flag on the VDInfo object stored in the matching node.
        /// SetDiskMenuItems later reads that flag to offer Start or Stop. No visible column changes
        /// here.
        /// </summary>
        public void SetSpaceReclaimerState(VDInfo info, bool bState)
        {
            if (DiskTreeList.InvokeRequired)
            {
                DiskTreeList.Invoke(new SetSpaceReclaimerStateDelegate(SetSpaceReclaimerState), new Object[] { info, bState });
                return;
            }

            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("SetSpaceReclaimerState:: Control already disposed");
                return;
            }

            TreeListNode UpdateDiskNode = null;
            VDInfo diskNodeInfo;
            foreach (TreeListNode node in DiskTreeList.Nodes)
            {
                diskNodeInfo = (VDInfo)node.Tag;
                if (diskNodeInfo != null)
                    if (diskNodeInfo.szDiskSerialNum == info.szDiskSerialNum)
                    {
                        UpdateDiskNode = node;
                        break;
                    }
            }
            if (UpdateDiskNode != null)
            {
                // The flag goes on the node's own tag rather than on the passed info, because
                // later reads of the node see that object. The passed info only supplies the
                // serial number used for the match.
                VDInfo currentInfo = (VDInfo)UpdateDiskNode.Tag;
                currentInfo.bHolePunchProgress = bState;
            }

        }


        /// <summary>
        /// Acts only when the focused node is a SnapTreeNode with a SnapData tag. It rebuilds the
        /// snapshot action items for that snapshot type and hides the Snapshot tab. A null focus or
        /// any other node type does nothing.
        /// </summary>
        private void EnableLocalRefreshSelectionData()
        {
            TreeListNode currentNode = DiskTreeList.FocusedNode;
            if (currentNode is SnapTreeNode)
            {
                SnapData tag = (SnapData)currentNode.Tag;
                if (tag != null)
                {
                    eSnapShotNodeType snapType = tag.snapType;
                    AddSnapShotActionItems(snapType);

                    SnapshotTabPage.PageVisible = false;
                }

            }
        }
        #endregion

        #region OperationCallbacks


        /// <summary>
        /// Resets the view after a failed operation. It has no Invoke check, so it must be called
        /// on the UI thread. It also clears the status control and hides the status page that the
        /// failure branch of SetOperationStatus leaves showing.
        /// </summary>
        public void CleanupFailedOperation(SDOperation currentoperation)
        {
            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("CleanupFailedOperation:: Control already disposed");
                return;
            }

            // The pending delegate runs at most once. Nulling it means a second cleanup call does
            // not run it again.
            if (ao != null)
            {
                ao();
                ao = null;
            }

            // Drops the failed operation's progress record for this server's host name from the
            // shared singleton holder.
            SDOperationProgressHolder.GetUniqueInstance().RemoveFailedOperationProgress(scopeNode.server.HostName);

            if (operationStatusControl != null)
            {
                operationStatusControl.Clear();
            }

            if (OperationStatusPage != null)
            {
                OperationStatusPage.PageVisible = false;
            }
            DeleteDummyNode(true);

        }

        /// <summary>
        /// Enables every Action in the actions pane while the scope node is idle and disables them
        /// while it is busy. Then, if a disk node with a VDInfo tag has focus, it rebuilds that
        /// disk's action items. Pane items that are not Action objects are left alone.
        /// </summary>
        public void ManageActionItemState()
        {
            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("ManageActionItemState:: Control already disposed");
                return;
            }

            // The loop tests each item's type before the cast, so other item kinds in
            // ActionsPaneItems cannot cause an invalid cast.
            for (int i = 0; i < parentview.SelectionData.ActionsPaneItems.Count; i++)
            {
                if (parentview.SelectionData.ActionsPaneItems[i] is Microsoft.ManagementConsole.Action)
                {
                    Microsoft.ManagementConsole.Action currentAction;
                    currentAction = (Microsoft.ManagementConsole.Action)parentview.SelectionData.ActionsPaneItems[i];
                    currentAction.Enabled = (!scopeNode.IsBusy());
                }
            }
            VDInfo info = null;
            TreeListNode currentNode = DiskTreeList.FocusedNode;
            if (currentNode != null)
            {
                if (currentNode is DiskTreeNode)
                {

                    info = (VDInfo)currentNode.Tag;
                    // The column is looked up by its field name, and its display text for the node
                    // becomes the display name passed to AddDiskActionItems.
                    TreeListColumn firstColumn = DiskTreeList.Columns["VirtualDiskName"];
                    if (info != null)
                    {
                        AddDiskActionItems(currentNode.GetDisplayText(firstColumn), info);
                    }
                }
            }
        }

        public void ManageFocusedActionItemState()
        {
        }

        /// <summary>
        /// Finishes a rename for the node held in snapOperationNode: it sets the new display name,
        /// focuses the node, and updates both the tag's snapName and the details pane. It returns
        /// at once when no operation node is held.
        /// </summary>
        private void OnRenameSnapshotDone(SnapOperation operation)
        {
            if (snapOperationNode != null)
            {
                TreeListColumn firstColumn = DiskTreeList.Columns["VirtualDiskName"];
                snapOperationNode.SetValue(firstColumn, operation.SnapNewName);
                DiskTreeList.FocusedNode = snapOperationNode;
                // Focusing the first column, along with the node, keeps the renamed cell as the
                // focused cell.
                DiskTreeList.FocusedColumn = DiskTreeList.Columns[0];
                DiskTreeList.SetFocusedNode(snapOperationNode);
                SnapSVCStat3 info = (SnapSVCStat3)snapOperationNode.Tag;
                if (info != null)
                {
                    info.snapName = operation.SnapNewName;
                    SetSnapShotDetails(info);
                }
                SnapData snapData = null;
                // The expected layout is disk node, then snapshot-list node with a SnapData tag,
                // then snapshot node. The parent supplies the snapshot type and the grandparent
                // supplies the disk info.
                TreeListNode parentNode = snapOperationNode.ParentNode;
                VDInfo vdInfo = null;
                if (parentNode != null)
                {
                    snapData = (SnapData)parentNode.Tag;
                    TreeListNode grandParentNode = parentNode.ParentNode;
                    if (grandParentNode != null)
                    {
                        if (grandParentNode is DiskTreeNode)
                        {
                            vdInfo = (VDInfo)grandParentNode.Tag;
                        }
                    }
                }

                // vdInfo stays null when the grandparent is missing or is not a DiskTreeNode, and
                // it is passed on as null.
                AddSnapShotListActionItems(snapOperationNode.GetDisplayText(firstColumn), (SnapSVCStat3)snapOperationNode.Tag, snapData.snapType, vdInfo);
            }
        }

        /// <summary>
        /// The central status callback. It marshals through this control's own Invoke, then
        /// branches on Started, Completed, Failed and Aborted, and within each on the operation
        /// type. Because "is" also matches derived types, the specific classes are tested before
        /// DiskOperation; moving DiskOperation first would catch any of them that derive from it.
        /// </summary>
        public void SetOperationStatus(SDOperation operation)
        {
            if (InvokeRequired)
            {
                Invoke(new SetOperationStatusDelegate(SetOperationStatus), new Object[] { operation });
                return;
            }

            if (this.IsDisposed || scopeNode.bViewClosed == true)
            {
                GaldaLor.SnapManager.LogUtility.WriteLog("SetOperationStatus:: Control already disposed");
                return;
            }

            // Logs the thread id, disposal state and mode on every call that gets past the early
            // return.
            string szLogMessageVerbose = String.Format("SetOperationStatus called thread id = {0}, this.IsDisposed  = {1}, this.scopeNode.bViewClosed = {2}, DiskRootMode = {3}", Thread.CurrentThread.ManagedThreadId, this.IsDisposed, scopeNode.bViewClosed, DiskRootMode);
            GaldaLor.SnapManager.LogUtility.WriteLog(szLogMessageVerbose);

			//Sets the status bar with visual indicator.
            SetOperationIcon(operation);

            // On start, a create or connect replaces the details, snapshot and reclaim pages with
            // the operation status page. The status tree is built under the "DiskRootNode" label
            // in disk-root mode and "DiskNode" otherwise.
            if (operation.OperationStatus == SDOperationStatus.OperationStarted)
            {
                if (operation is DiskCreateOperation)
                {
                    OperationStatusPage.PageVisible = true;
                    DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                    DiskDetailsTabPage.PageVisible = false;
                    SnapshotTabPage.PageVisible = false;
                    SpaceReclaimStatusPage.PageVisible = false;
                    operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                }

                else if (operation is DiskConnectOperation)
                {
                    OperationStatusPage.PageVisible = true;
                    DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                    DiskDetailsTabPage.PageVisible = false;
                    SnapshotTabPage.PageVisible = false;
                    SpaceReclaimStatusPage.PageVisible = false;
                    operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                }

                else if (operation is SpaceReclaimOperation)
                {
                    // The in-progress flag is set before the selection check, so it is recorded
                    // even when another disk has focus. The progress page, seeded with
                    // op.dwProgress, appears only when the focused disk is the one being
                    // reclaimed.
                    SpaceReclaimOperation op = (SpaceReclaimOperation)operation;
                    SetSpaceReclaimerState(op.VirtualDiskInfo, true);
                    VDInfo currentNodeInfo = GetSelectedDiskNode();
                    if (currentNodeInfo != null)
                    {
                        if (currentNodeInfo.szDiskSerialNum == op.VirtualDiskInfo.szDiskSerialNum)
                        {
                            string msgProgress = SDResourceAccessor.GetString(MessageConstants.IDS_SPACERECLAIMER_PROGRESS);
                            labelProgressMessage.Text = msgProgress;
                            SpaceReclaimStatusPage.PageVisible = true;
                            DiskRootTabControl.SelectedTabPage = SpaceReclaimStatusPage;
                            progressBarControl.EditValue = op.dwProgress;
                            progressBarControl.Refresh();
                            SetSpaceReclaimationActionItem(currentNodeInfo);
                        }
                    }
                }

                else if (operation is DiskOperation)
                {
                    DiskOperation diskOperation = (DiskOperation)operation;
                    // For every disk operation except refresh, UpdateDiskInfo runs first and moves
                    // focus to that disk's node when it exists. The status page is then shown only
                    // when the selected disk matches the operation's disk.
                    if (diskOperation.OperationType != SDOperationType.DiskRefresh)
                    {
                        UpdateDiskInfo(diskOperation.VirtualDiskInfo);
                        VDInfo GetSelectedOperationDisk = GetSelectedDiskNode();
                        if (GetSelectedOperationDisk != null)
                        {
                            if (GetSelectedOperationDisk.szDiskSerialNum == diskOperation.VirtualDiskInfo.szDiskSerialNum)
                            {
                                OperationStatusPage.PageVisible = true;
                                DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                                SpaceReclaimStatusPage.PageVisible = false;
                            }
                        }
                    }
                    // This test stands apart from the else-if chain below, which begins at
                    // DiskDelete, so a disconnect builds its status tree here and matches nothing
                    // in that chain.
                    if (diskOperation.OperationType == SDOperationType.DiskDisconnect)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    if (diskOperation.OperationType == SDOperationType.DiskDelete)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    else if (diskOperation.OperationType == SDOperationType.SnapMirrorUpdate)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    else if (diskOperation.OperationType == SDOperationType.PathManagement)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskExpand)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskShrink)
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskRefresh)
                    {
                        RefreshStart();
                    }
                }
                else if (operation is SnapOperation)
                {
                    // Restore, create and connect always build the status tree. The status page is
                    // brought forward only when the matching snapshot-list node is found and
                    // currently has focus.
                    if ((operation.OperationType == SDOperationType.SnapRestore) || (operation.OperationType == SDOperationType.SnapCreate) || (operation.OperationType == SDOperationType.SnapConnect))
                    {
                        operationStatusControl.InitializeTreeView(operation, null, (bDiskRootMode == true) ? "DiskRootNode" : "DiskNode");

                        TreeListNode snapListNode = FindSnapListNode(operation as SnapOperation);
                        if (snapListNode != null)
                        {
                            SpaceReclaimStatusPage.PageVisible = false;
                            if (snapListNode.Focused)
                            {
                                OperationStatusPage.PageVisible = true;
                                DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                            }
                        }
                    }
                    else if (operation.OperationType == SDOperationType.SnapRefresh)
                    {
                        FindSnapListNode(operation as SnapOperation);
                    }
                }
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationCompleted)
            {
                // Hides both pages and refreshes the disk node from the operation's info. If the
                // new disk is not yet in the tree, UpdateDiskInfo finds no node and the tree is
                // unchanged.
                if (operation is DiskCreateOperation)
                {
                    DiskCreateOperation diskCreateOperation = (DiskCreateOperation)operation;
                    SpaceReclaimStatusPage.PageVisible = false;
                    OperationStatusPage.PageVisible = false;
                    DiskRootTabControl.Refresh();
                    UpdateDiskInfo(diskCreateOperation.VirtualDiskInfo);
                }
                else if (operation is DiskConnectOperation)
                {
                    DiskConnectOperation diskConnectOperation = (DiskConnectOperation)operation;
                    SpaceReclaimStatusPage.PageVisible = false;
                    OperationStatusPage.PageVisible = false;
                    DiskRootTabControl.Refresh();
                    UpdateDiskInfo(diskConnectOperation.VirtualDiskInfo);

                }
                else if (operation is SpaceReclaimOperation)
                {
                    // Clears the in-progress flag. For the focused disk, it also resets the
                    // progress bar to 0, hides the reclaim page and rebuilds the Start/Stop action
                    // item.
                    SpaceReclaimOperation op = (SpaceReclaimOperation)operation;
                    SetSpaceReclaimerState(op.VirtualDiskInfo, false);
                    VDInfo currentNodeInfo = GetSelectedDiskNode();
                    if (currentNodeInfo != null)
                    {
                        if (currentNodeInfo.szDiskSerialNum == op.VirtualDiskInfo.szDiskSerialNum)
                        {
                            progressBarControl.EditValue = 0;
                            progressBarControl.Refresh();
                            SpaceReclaimStatusPage.PageVisible = false;
                            SetSpaceReclaimationActionItem(currentNodeInfo);
                        }
                    }
                }
                else if (operation is DiskOperation)
                {
                    DiskOperation diskOperation = (DiskOperation)operation;
                    // Refresh keeps the current pages. Every other disk operation hides the status
                    // and reclaim pages before its own handling.
                    if (diskOperation.OperationType != SDOperationType.DiskRefresh)
                    {
                        OperationStatusPage.PageVisible = false;
                        SpaceReclaimStatusPage.PageVisible = false;
                        DiskRootTabControl.Refresh();
                    }

                    // Disconnect and delete remove the node and its Lunlist entry, while expand
                    // and shrink rewrite the node in place. SnapMirror update and path management
                    // need no tree change.
                    if (diskOperation.OperationType == SDOperationType.DiskDisconnect)
                    {
                        DeleteDiskTreeDiskNode(diskOperation.vdInfo);
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskDelete)
                    {
                        DeleteDiskTreeDiskNode(diskOperation.vdInfo);
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskExpand)
                    {
                        UpdateDiskInfo(diskOperation.vdInfo);
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskShrink)
                    {
                        UpdateDiskInfo(diskOperation.vdInfo);
                    }
                    else if (diskOperation.OperationType == SDOperationType.SnapMirrorUpdate)
                    {

                    }
                    else if (diskOperation.OperationType == SDOperationType.PathManagement)
                    {
                    }
                    else if (diskOperation.OperationType == SDOperationType.DiskRefresh)
                    {
                        // A completed refresh ends the refresh display, as RefreshStart began it in
                        // either mode, and repopulates the tree only in disk-root mode.
                        RefreshEnd();
                        if (DiskRootMode == true)
                        {
                            PopulateControls(scopeNode.server.Lunlist);
                        }

                    }

                    else if (diskOperation.OperationType == SDOperationType.ChangeDriveLetterPath)
                    {
                        SetVolumeMountPoints(diskOperation);
                    }
                }
                else if (operation is SnapOperation)
                {
                    // The snapshot tab is selected only when the snapshot-list node for the
                    // operation is found. Otherwise the tree and pages stay as they were.
                    if ((operation.OperationType == SDOperationType.SnapRestore) || (operation.OperationType == SDOperationType.SnapCreate) || (operation.OperationType == SDOperationType.SnapConnect))
                    {
                        TreeListNode snapListNode = FindSnapListNode(operation as SnapOperation);
                        if (snapListNode != null)
                        {
                            VDInfo lunInfo = ((SnapOperation)operation).VirtualDiskInfo;
                            UpdateDiskInfo(lunInfo);
                            SpaceReclaimStatusPage.PageVisible = false;
                            OperationStatusPage.PageVisible = false;
                            DiskRootTabControl.Refresh();
                            DiskRootTabControl.SelectedTabPage = SnapshotTabPage;
                        }
                    }
                    else if (operation.OperationType == SDOperationType.SnapRefresh)
                    {
                        FindSnapListNode(operation as SnapOperation);
                    }
                    else if (operation.OperationType == SDOperationType.SnapDelete)
                    {
                        // The held snapshot node is removed from its parent's children. A node
                        // without a parent stays in place.
                        if (snapOperationNode != null)
                        {
                            if (snapOperationNode.ParentNode != null)
                            {
                                snapOperationNode.ParentNode.Nodes.Remove(snapOperationNode);
                            }
                        }

                    }
                    else if (operation.OperationType == SDOperationType.SnapRename)
                    {
                        // The "as" cast gives the rename handler the new name. That handler does
                        // nothing when snapOperationNode is null.
                        SnapOperation snapNode = operation as SnapOperation;
                        OnRenameSnapshotDone(snapNode);
                    }
                }

                // This runs after every completed type, including snapshot types whose own branch
                // changed nothing.
                operationStatusControl.Clear();

            }
            else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
            {
                // On failure the reclaim flag is cleared and, for the focused disk, the progress
                // bar is zeroed and the page hidden. Here the selected disk is read before the
                // flag is cleared.
                if (operation is SpaceReclaimOperation)
                {
                    SpaceReclaimOperation op = (SpaceReclaimOperation)operation;
                    VDInfo currentNodeInfo = GetSelectedDiskNode();
                    SetSpaceReclaimerState(op.VirtualDiskInfo, false);
                    if (currentNodeInfo != null)
                    {
                        if (currentNodeInfo.szDiskSerialNum == op.VirtualDiskInfo.szDiskSerialNum)
                        {
                            SpaceReclaimStatusPage.PageVisible = false;
                            progressBarControl.EditValue = 0;
                            progressBarControl.Refresh();
                            SetSpaceReclaimationActionItem(currentNodeInfo);
                        }
                    }
                }
                else if (operation is DiskCreateOperation)
                {
                    // A failed create or connect shows and selects the status page and leaves the
                    // status tree as it was built at start. CleanupFailedOperation later clears it
                    // and hides the page.
                    OperationStatusPage.PageVisible = true;
                    DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                }
                else if (operation is DiskConnectOperation)
                {
                    OperationStatusPage.PageVisible = true;
                    DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                }
                else if (operation is DiskOperation)
                {
                    DiskOperation diskOperation = (DiskOperation)operation;
                    // As on start, a failed non-refresh disk operation refreshes the node and then
                    // shows the status page only when that disk is selected.
                    if (diskOperation.OperationType != SDOperationType.DiskRefresh)
                    {
                        UpdateDiskInfo(diskOperation.VirtualDiskInfo);
                        VDInfo GetSelectedOperationDisk = GetSelectedDiskNode();
                        if (GetSelectedOperationDisk != null)
                        {
                            if (GetSelectedOperationDisk.szDiskSerialNum == diskOperation.VirtualDiskInfo.szDiskSerialNum)
                            {
                                OperationStatusPage.PageVisible = true;
                                DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                            }
                        }
                    }
                    // A failed refresh ends the refresh display and empties the whole tree.
                    // Lunlist itself is not changed here.
                    if (diskOperation.OperationType == SDOperationType.DiskRefresh)
                    {
                        RefreshEnd();
                        DiskTreeList.Nodes.Clear();
                    }
                }
                else if (operation is SnapOperation)
                {
                    // For a failed restore, create or connect, the status page is made visible
                    // only when the snapshot-list node has focus. It is refreshed but not selected
                    // as the current tab.
                    if ((operation.OperationType == SDOperationType.SnapRestore) || (operation.OperationType == SDOperationType.SnapCreate) || (operation.OperationType == SDOperationType.SnapConnect))
                    {
                        TreeListNode snapListNode = FindSnapListNode(operation as SnapOperation);
                        if (snapListNode != null)
                        {
                            SpaceReclaimStatusPage.PageVisible = false;
                            if (snapListNode.Focused)
                            {
                                OperationStatusPage.PageVisible = true;
                                DiskRootTabControl.Refresh();
                            }
                        }
                    }
                    else if (operation.OperationType == SDOperationType.SnapRefresh)
                    {
                        FindSnapListNode(operation as SnapOperation);
                    }
                }
            }

            else if (operation.OperationStatus == SDOperationStatus.OperationAborted)
            {
                // Only an aborted space reclaim is handled, and only for the focused disk. The
                // reclaim page is shown with the progress message, but the flag and progress value
                // are left unchanged. Other operation types reporting an abort fall through
                // untouched.
                if (operation is SpaceReclaimOperation)
                {
                    SpaceReclaimOperation op = (SpaceReclaimOperation)operation;
                    VDInfo currentNodeInfo = GetSelectedDiskNode();
                    if (currentNodeInfo != null)
                    {
                        if (currentNodeInfo.szDiskSerialNum == op.VirtualDiskInfo.szDiskSerialNum)
                        {
                            string msgProgress = SDResourceAccessor.GetString(MessageConstants.IDS_SPACERECLAIMER_PROGRESS);
                            labelProgressMessage.Text = msgProgress;
                            SpaceReclaimStatusPage.PageVisible = true;
                            SetSpaceReclaimationActionItem(currentNodeInfo);
                        }
                    }
                }
            }
        }
        #endregion

        #region Context menu related

        /// <summary>
        /// Rebuilds the disk context menu from scratch. It clears the bar manager's items and the
        /// popup's links first, so repeated calls do not pile up entries. Each item starts enabled
        /// only while the scope node is idle, and the loop at the end then decides its final state.
        /// </summary>
        private void SetDiskMenuItems(VDInfo info)
        {
            bool actionState = !scopeNode.IsBusy();
            DiskBarManager.Items.Clear();
            DiskPopUpMenu.ClearLinks();

            //create the 'Create Snapshot' Menu item
            BarButtonItem item1 = new BarButtonItem();
            item1.Caption = ActionItemConstants.actionCreateSnapshot;
            item1.ImageIndex = 53; //53: 'Disk Snapshot Create' ICON
            item1.Id = 8;
            item1.Enabled = actionState;
            DiskPopUpMenu.AddItem(item1);

            //create the 'Expand' Menu item
            BarButtonItem item4 = new BarButtonItem();
            item4.Caption = ActionItemConstants.actionExpandDisk;
            item4.ImageIndex = 44; //44: 'Disk Expand' ICON
            item4.Id = 0;
            item4.Enabled = actionState;
            DiskPopUpMenu.AddItem(item4);

            //create the 'Shrink' Menu item
            BarButtonItem item5 = new BarButtonItem();
            item5.Caption = ActionItemConstants.actionShrinkDisk;
            item5.ImageIndex = 44; //44: 'Disk Shrink' ICON
            item5.Id = 0;
            item5.Enabled = actionState;
            DiskPopUpMenu.AddItem(item5);

            //create the 'Delete Disk' Menu item
            BarButtonItem item2 = new BarButtonItem();
            item2.Caption = ActionItemConstants.actionDeleteDisk;
            item2.ImageIndex = 45; //45: 'Disk Delete' ICON
            item2.Id = 1;
            item2.Enabled = actionState;
            DiskPopUpMenu.AddItem(item2);

            //create the 'Disconnect Disk' Menu item
            BarButtonItem item3 = new BarButtonItem();
            item3.Caption = ActionItemConstants.actionDisconnectDisk;
            item3.ImageIndex = 46; //46: 'Disk Disconnect' ICON
            item3.Id = 2;
            item3.Enabled = actionState;
            DiskPopUpMenu.AddItem(item3);

            //create the 'Force Disconnect Disk' Menu item
            BarButtonItem item3A = new BarButtonItem();
            item3A.Caption = ActionItemConstants.actionForceDisconnectDisk;
            item3A.ImageIndex = 47; //47: 'Disk Force Disconnect' ICON
            item3A.Id = 3;
            item3A.Enabled = actionState;
            DiskPopUpMenu.AddItem(item3A);


            //create the 'SnapMirror Update' Menu item
            BarButtonItem item6 = new BarButtonItem();
            item6.Caption = ActionItemConstants.actionUpdateSnapMirror;
            item6.ImageIndex = 48; //48: 'Disk SnapMirror Update' ICON
            item6.Id = 4;
            item6.Enabled = actionState;
            DiskPopUpMenu.AddItem(item6);

            //create the 'Change Drive Letter and Path' Menu item
            BarButtonItem item7 = new BarButtonItem();
            item7.Caption = ActionItemConstants.actionChangeDriveLetterAndPath;
            item7.ImageIndex = 49; //49: 'Change Drive Letter and Path' ICON
            item7.Id = 5;
            item7.Enabled = actionState;
            DiskPopUpMenu.AddItem(item7);

            //create the 'Add/Remove Initiator' Menu item
            BarButtonItem item8 = new BarButtonItem();
            item8.Caption = ActionItemConstants.actionAddRemoveInitiator;
            item8.ImageIndex = 50; //50: 'Add/Remove Initiator' ICON
            item8.Id = 6;
            item8.Enabled = actionState;
            DiskPopUpMenu.AddItem(item8);

            // The flag set by SetSpaceReclaimerState picks Start or Stop, so only one of the two,
            // both with Id 7, is added. Neither sets Enabled here, so their state comes only from
            // the loop below.
            if (!info.bHolePunchProgress)
            {
                //create the 'Start Space Reclaimer' Menu item
                BarButtonItem item9 = new BarButtonItem();
                item9.Caption = ActionItemConstants.actionStartSpaceReclaimer;
                item9.ImageIndex = 51; //51: 'Start Space Reclaimer' ICON
                item9.Id = 7;
                DiskPopUpMenu.AddItem(item9);
            }
            else
            {
                //create the 'Stop Space Reclaimer' Menu item
                BarButtonItem item9 = new BarButtonItem();
                item9.Caption = ActionItemConstants.actionStopSpaceReclaimer;
                item9.ImageIndex = 52; //52 "Stop Space Reclaimer' ICON
                item9.Id = 7;
                DiskPopUpMenu.AddItem(item9);
            }
            // The loop replaces each visited item's earlier Enabled value. Its result is
            // UpdateActionState, further ANDed with ApplyLUNAttributes when SystemType equals
            // SnapDriveServer.strHyperVTypeVirtualMachine. For example, true from
            // UpdateActionState and false from ApplyLUNAttributes on such a system leaves the item
            // disabled.
            foreach (BarButtonItem item in DiskBarManager.Items)
            {
                string itemName = item.Caption;
                // The logged value comes from a separate call to UpdateActionState, and the
                // assignment below calls it again.
                LogUtility.WriteLog("UpdateActionState returned for " + itemName + " is " + UpdateActionState(itemName, info).ToString());
                item.Enabled = UpdateActionState(itemName, info);
                if (item.Enabled == true)
                {
                    // ApplyLUNAttributes is consulted only for items UpdateActionState left
                    // enabled, so it can disable an item but never enable one.
                    if (SnapDriveServer.strHyperVTypeVirtualMachine == scopeNode.server.SystemType)
                    {
                        LogUtility.WriteLog("ApplyLUNAttributes value returned for " + itemName + " is " + ApplyLUNAttributes(itemName, info).ToString());
                        item.Enabled = ApplyLUNAttributes(itemName, info);
                    }
                }
            }
        }

        #endregion
    }

}
