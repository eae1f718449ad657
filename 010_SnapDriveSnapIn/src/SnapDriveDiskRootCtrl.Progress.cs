/*
 * Hosts the disk tree of the disk root view and keeps it in step with running disk and snapshot
 * operations. CallbackMessage is the entry point for progress reports. It moves onto the UI
 * thread, passes the report to operationStatusControl, and shows or selects the operation or
 * space-reclaim tab when the report matches the focused disk or snapshot. FindSnapListNode changes
 * snapshot rows as snapshot operations start, complete or fail. ApplyLUNAttributes and the
 * space-reclaim helpers set which action-pane items are enabled, from the server type, busy state
 * and operation holder. Most entry points return early once the control is disposed or
 * scopeNode.bViewClosed is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraNavBar;

using SnapDriveSnapIn.Properties;
using SDManagedInterfaces;
using SDManagedResources;
using DevExpress.XtraTreeList.Columns;
using Microsoft.ManagementConsole;

namespace SnapDriveSnapIn
{
    public partial class SnapDriveDiskRootCtrl : UserControl, IFormViewControl
    {

        /// <summary>
        /// Chooses the root name passed to operationStatusControl.InitializeTreeView:
        /// "DiskRootNode" when true, "DiskNode" when false.
        /// </summary>
        public bool bDiskRootMode = true;

        /// <summary>
        /// Fills SmallImageList in a fixed order, so each image index used elsewhere in this class
        /// (41, 42, 57, 58, 90, 91) is a position in this list; inserting, removing or reordering
        /// an Add call shifts all later indices.
        /// </summary>
        public SnapDriveDiskRootCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            SDResourceAccessor sdResource;
            sdResource = SDResourceAccessor.GetUniqueInstance("SDManagedResources.SnapDriveResource");
            Color color1 = Color.FromArgb(0, 128, 128);
            // AddStrip splits this bitmap into as many images as its width holds at the list's
            // image size, so its width decides the index of every image added after it.
            Bitmap semsBitMap = SDResourceAccessor.GetBitmap("vda_16");
            // Setting the list-wide transparent color before adding images makes the strip use it;
            // each later Add passes the same color as its mask.
            SmallImageList.TransparentColor = color1;
            SmallImageList.Images.AddStrip(semsBitMap);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ConnectToExistingVirtualDisk"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("diskcreate"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("InconsistentSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("space_reclaimer"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DedicatedLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ClusteredLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("MirrorDedicatedLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("MirrorClusteredLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ReadWriteDiskInSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DiskInSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("SnapShotWait"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("CreateVirtualDisk"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ExpandVirtualDisk"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DeleteVirtualDisk"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DisconnectVirtualDisk"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ForceDiscconect"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("updatesnapmirror"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("AddRemoveVolumeMountPoints"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("MapOrRemoveInitiator"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("StartSpaceReclaiming"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("StopSpaceReclaiming"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("CreateTheSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("RestoreSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("RenameTheSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DeleteSnapShot"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("VirtualDiskWait"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("VirtualDiskFail"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("updatesnapvault"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("BootLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("DiskInSnapShot_Fail"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("PassThroughLUN"), color1);
            SmallImageList.Images.Add(SDResourceAccessor.GetBitmap("ShrinkVirtualDisk"), color1);
            // The tab page image does not come from the image list, so it gets its own copy of the
            // bitmap with the same color made transparent by hand.
            Bitmap bitmap3 = SDResourceAccessor.GetBitmap("DiskInSnapShot");

            bitmap3.MakeTransparent(color1);
            SnapshotTabPage.Image = bitmap3;
            // The tree shows selection images from the same list, so node ImageIndex and
            // SelectImageIndex values below index into SmallImageList.
            DiskTreeList.SelectImageList = SmallImageList;
            layoutControl1.UseLocalBindingContext = true;
        }
        /// <summary>
        /// Returns whether a LUN action may be enabled; any action name not tested below returns
        /// true. Because &amp;&amp; binds tighter than ||, the disk-action rule reads "not busy and
        /// (Hyper-V VM or (physical machine and not pass-through))". Example: a Hyper-V VM disk
        /// with bHyperVPassthrough set still gets true for expand, while a physical host
        /// pass-through disk gets false.
        /// </summary>
        private bool ApplyLUNAttributes(string sActionName, VDInfo info)
        {
            bool m_bApplyEnable = true;

            // The scope node being busy disables every action in the tested groups, whatever the
            // server type.
            bool bIsGenericReady = !scopeNode.IsBusy();
            bool bPhysicalParent = false;
            bool bPassThrough = false;
            bool bHyperVVirtualMachine = false;

            if (info.bHyperVPassthrough)
                bPassThrough = true;

            // Only these two system types set a flag; any other type leaves both false, so the
            // first two action groups come out false for it.
            if (scopeNode.server.SystemType == SnapDriveServer.strTypePhysicalMachine)
                bPhysicalParent = true;
            else if (scopeNode.server.SystemType == SnapDriveServer.strHyperVTypeVirtualMachine)
                bHyperVVirtualMachine = true;

            // The three flags are logged before they are used, so the log shows the inputs behind
            // each enable decision.
            string strLog = string.Format("bPassThrough = {0}, bPhysicalParent = {1}, bHyperVVirtualMachine = {2}", bPassThrough, bPhysicalParent, bHyperVVirtualMachine);

            LogUtility.WriteLog(strLog);

            if ((ActionItemConstants.actionCreateSnapshot == sActionName)  ||
                (ActionItemConstants.actionExpandDisk == sActionName)      ||
                (ActionItemConstants.actionShrinkDisk == sActionName)      ||
                (ActionItemConstants.actionUpdateSnapMirror == sActionName) ||
                (ActionItemConstants.actionChangeDriveLetterAndPath == sActionName))
            {
                m_bApplyEnable = (bIsGenericReady && (bHyperVVirtualMachine || bPhysicalParent && !bPassThrough));
            }
            else if ((ActionItemConstants.actionDeleteDisk == sActionName) ||
                    (ActionItemConstants.actionDisconnectDisk == sActionName) ||
                    (ActionItemConstants.actionForceDisconnectDisk == sActionName))
            {
                m_bApplyEnable = (bIsGenericReady && (bHyperVVirtualMachine || bPhysicalParent && !bPassThrough));
            }
            else if (ActionItemConstants.actionAddRemoveInitiator == sActionName)
            {
                m_bApplyEnable = (bIsGenericReady && !bPassThrough);
            }
            return m_bApplyEnable;
        }
        /// <summary>
        /// Adds one space-reclaim item to the action pane for the selected disk: Start (image 90)
        /// when no hole-punch progress is flagged, otherwise Stop (image 91).
        /// </summary>
        private void CreateSpaceReclaimationActionItems(VDInfo info)
        {
            Microsoft.ManagementConsole.Action action;

            if (!info.bHolePunchProgress)
            {
                action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionStartSpaceReclaimer,
                ActionItemConstants.actionStartSpaceReclaimer, 90, ActionItemConstants.actionStartSpaceReclaimer);
                action.ImageIndex = 90;
                parentview.SelectionData.ActionsPaneItems.Add(action);
            }
            else
            {
                SDOperationProgress item = null;

                // Looks up the running operation for this host and disk; if none is found or it is
                // not a SpaceReclaimOperation, isEnable stays false and Stop stays enabled.
                DiskOperation sdOperation = SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(scopeNode.server.HostName, info, out item);

                SpaceReclaimOperation oper = null;
                bool isEnable = false;
                if (sdOperation is SpaceReclaimOperation)
                {
                    oper = (SpaceReclaimOperation)sdOperation;
                    // This path reads the bAborted flag; SetSpaceReclaimationActionItem reads
                    // OperationStatus for the same decision.
                    if (oper.bAborted)
                        isEnable = true;
                }

                action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionStopSpaceReclaimer,
                ActionItemConstants.actionStopSpaceReclaimer, 91, ActionItemConstants.actionStopSpaceReclaimer);
                action.ImageIndex = 91;
                // isEnable true means the operation was aborted, so the Stop item is disabled in
                // that case and enabled otherwise.
                action.Enabled = (isEnable == true) ? false : true;

                parentview.SelectionData.ActionsPaneItems.Add(action);
            }
        }
        /// <summary>
        /// Rewrites the existing space-reclaim pane item in place instead of adding one, switching
        /// it between Start (index 90) and Stop (index 91) as bHolePunchProgress changes.
        /// </summary>
        private void SetSpaceReclaimationActionItem(VDInfo info)
        {
            int index = 90;
            string itemName = ActionItemConstants.actionStartSpaceReclaimer;

            bool isEnable = false;

            if (info.bHolePunchProgress)
            {
                SDOperationProgress item = null;

                DiskOperation sdOperation = SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(scopeNode.server.HostName, info, out item);

                SpaceReclaimOperation oper = null;

                if (sdOperation is SpaceReclaimOperation)
                {
                    oper = (SpaceReclaimOperation)sdOperation;
                    // Stop is disabled when the found reclaim operation has status
                    // OperationAborted; a missing or other-typed operation leaves it enabled.
                    if (oper.OperationStatus == SDOperationStatus.OperationAborted)
                        isEnable = true;
                }

                itemName = ActionItemConstants.actionStopSpaceReclaimer;
                index = 91;
            }

            // Finds the item by the text "Space Reclaimer" in its display name and changes only
            // the first match; if no item's name contains that text, nothing is changed.
            foreach (Microsoft.ManagementConsole.Action action in parentview.SelectionData.ActionsPaneItems)
            {
                if (action.DisplayName.Contains("Space Reclaimer"))
                {
                    // DisplayName, Tag and Description are all set to the same constant, so a
                    // later call still finds the item only if that constant contains "Space
                    // Reclaimer".
                    action.DisplayName = itemName;
                    action.Tag = itemName;
                    action.Description = itemName;
                    action.ImageIndex = index;
                    action.Enabled = (isEnable == true) ? false : true;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the progress entry for whatever row has focus. Snapshot rows are looked up by
        /// their SnapSVCStat3 tag, disk rows by the selected VDInfo. It returns null when nothing
        /// has focus, when the focused row is of another node type, or when the holder finds no
        /// entry.
        /// </summary>
        private SDOperationProgress FindFocusedOperationProgress()
        {
            SDOperationProgress oper = null;

            TreeListNode focusedNode = DiskTreeList.FocusedNode;

            if ((focusedNode != null) && (focusedNode is SnapTreeListNode))
            {
                // The tag is passed on as is; a placeholder row made by a starting snapshot create
                // has a null Tag.
                SnapSVCStat3 svcstat = (SnapSVCStat3)focusedNode.Tag;

                SDOperationProgressHolder.GetUniqueInstance().FindSnapOperation(scopeNode.server.HostName, svcstat, out oper);
            }
            else if ((focusedNode != null) && (focusedNode is DiskTreeNode))
            {
                VDInfo info = GetSelectedDiskNode();

                SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(scopeNode.server.HostName, info, out oper);
            }

            return oper;
        }
        /// <summary>
        /// Receives operation progress, possibly from a worker thread. Invoke re-runs it
        /// synchronously on the UI thread and the worker call then returns, so everything below
        /// runs only on the UI thread. The branches form an else-if chain, so an operation matching
        /// an earlier type test is handled only there, even if it also matches a later, more
        /// general type such as DiskOperation.
        /// </summary>
        public void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            if (InvokeRequired)
            {
                Invoke(new CallbackMessageDelegate(CallbackMessage),
                    new object[] { operation, sMachineName, sMessage });
                return;
            }

            // Reports can still arrive after the view is closed or the control disposed; touching
            // controls then would fail, so they are logged and dropped.
            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("CallbackMessage:: Control already disposed");
                return;
            }

            if (operation is DiskCreateOperation)
            {
                DiskCreateOperation diskOperation = (DiskCreateOperation)operation;
                VDInfo info = GetSelectedDiskNode();

                // The status page is shown while the selected disk is not yet initialized and
                // hidden once it is; with no selected disk the page keeps its current visibility.
                if (info != null && !info.bInitialized)
                    OperationStatusPage.PageVisible = true;
                else if (info != null)
                    OperationStatusPage.PageVisible = false;

                // When the status control's CallbackMessage returns false, its tree view is built
                // for this operation, with no progress entry, under the root name picked by
                // bDiskRootMode.
                if (operationStatusControl.CallbackMessage(operation, sMachineName, sMessage) == false)
                    operationStatusControl.InitializeTreeView(operation, null, bDiskRootMode ? "DiskRootNode" : "DiskNode");
            }
            else if (operation is DiskConnectOperation)
            {
                VDInfo info = GetSelectedDiskNode();

                if (info != null && !info.bInitialized)
                    OperationStatusPage.PageVisible = true;
                else if (info != null)
                    OperationStatusPage.PageVisible = false;

                if (operationStatusControl.CallbackMessage(operation, sMachineName, sMessage) == false)
                    operationStatusControl.InitializeTreeView(operation, null, bDiskRootMode ? "DiskRootNode" : "DiskNode");
            }
            else if (operation is SpaceReclaimOperation)
            {
                // Only SpaceReclaimer reports for the focused disk, matched by serial number,
                // change the UI; reports for other disks fall through with no effect.
                if (operation.OperationType == SDOperationType.SpaceReclaimer)
                {
                    SpaceReclaimOperation sr = (SpaceReclaimOperation)operation;
                    VDInfo focusedInfo = GetSelectedDiskNode();

                    if ((focusedInfo != null) && (focusedInfo.szDiskSerialNum == sr.VirtualDiskInfo.szDiskSerialNum))
                    {
                        // On progress the reclaim tab is shown and selected, the pane item is
                        // switched to Stop, and the bar shows dwProgress on a 0 to 100 scale, e.g.
                        // dwProgress 35 fills 35 percent.
                        if (sr.OperationStatus == SDOperationStatus.OperationProgress)
                        {
                            string strLabelText = SDResourceAccessor.GetString(MessageConstants.IDS_SPACERECLAIMER_PROGRESS);

                            labelProgressMessage.Text = strLabelText;
                            SpaceReclaimStatusPage.PageVisible = true;
                            DiskRootTabControl.SelectedTabPage = SpaceReclaimStatusPage;

                            SetSpaceReclaimationActionItem(focusedInfo);
                            progressBarControl.Properties.Maximum = 100;
                            progressBarControl.EditValue = sr.dwProgress;
                            progressBarControl.Refresh();
                        }
                        // Leaves after any matching reclaim report, including non-progress
                        // statuses, which change nothing here.
                        return;
                    }
                }
            }
            else if (operation is DiskOperation)
            {
                DiskOperation diskOperation = (DiskOperation)operation;
                VDInfo focusedInfo = GetSelectedDiskNode();

                // General disk operations pass the focused row's progress entry when the tree view
                // has to be built, unlike create and connect, which pass null.
                if (operationStatusControl.CallbackMessage(operation, sMachineName, sMessage) == false)
                    operationStatusControl.InitializeTreeView(operation, FindFocusedOperationProgress(), bDiskRootMode ? "DiskRootNode" : "DiskNode");

                // The operation tab is brought forward only when the report concerns the disk that
                // has focus, matched by serial number.
                if (focusedInfo != null && focusedInfo.szDiskSerialNum == diskOperation.VirtualDiskInfo.szDiskSerialNum)
                {
                    OperationStatusPage.PageVisible = true;
                    DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                }
            }
            else if (operation is SnapOperation)
            {
                SnapOperation so = (SnapOperation)operation;
                SnapSVCStat3 focusedSnapChildStatInfo = null;
                TreeListNode focusedNode = DiskTreeList.FocusedNode;

                if (operationStatusControl.CallbackMessage(operation, sMachineName, sMessage) == false)
                    operationStatusControl.InitializeTreeView(operation, FindFocusedOperationProgress(), bDiskRootMode ? "DiskRootNode" : "DiskNode");

                // For snapshot reports the tab switches only when a snapshot row has focus and
                // either it is a placeholder with a null Tag or its snap name equals the
                // operation's.
                if ((focusedNode != null) && (focusedNode is SnapTreeListNode))
                {
                    focusedSnapChildStatInfo = (SnapSVCStat3)focusedNode.Tag;

                    if (focusedSnapChildStatInfo == null)
                    {
                        SpaceReclaimStatusPage.PageVisible = false;
                        OperationStatusPage.PageVisible = true;
                        DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                    }
                    else if (so.SnapName == focusedSnapChildStatInfo.snapName)
                    {
                        SpaceReclaimStatusPage.PageVisible = false;
                        OperationStatusPage.PageVisible = true;
                        DiskRootTabControl.SelectedTabPage = OperationStatusPage;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the child of a snapshot folder node that an operation refers to. For SnapCreate it
        /// returns the first child whose Tag is null, which is how the placeholder row appended on
        /// create start is recognised. For other types it compares the VirtualDiskName column text
        /// with oper.SnapName. It returns null when no child matches.
        /// </summary>
        private TreeListNode FindSnapListNode(TreeListNode nodeSnapParent, SnapOperation oper)
        {
            TreeListNode listNode = null;

            foreach (TreeListNode node in nodeSnapParent.Nodes)
            {
                TreeListColumn colSnapName = DiskTreeList.Columns["VirtualDiskName"];
                string snapName = node.GetDisplayText(colSnapName);

                if (oper.OperationType == SDOperationType.SnapCreate)
                {
                    SnapSVCStat3 svcstat = (SnapSVCStat3)node.Tag;

                    // Children that already carry a SnapSVCStat3 are real snapshots and are
                    // skipped when looking for the placeholder.
                    if (svcstat != null)
                        continue;

                    listNode = node;

                    break;
                }
                else if (snapName == oper.SnapName)
                {
                    listNode = node;

                    break;
                }
            }

            return listNode;
        }
        /// <summary>
        /// Updates the snapshot folder of the operation's disk as an operation moves through
        /// Started, Completed and Failed. It changes row icons, focus and selection, appends a
        /// placeholder on create start, and reloads the list on refresh or create completion. Off
        /// the UI thread it marshals itself through Invoke and returns null, so only UI-thread
        /// callers get the node back. Any exception is traced and the method then returns whatever
        /// addNode held.
        /// </summary>
        public TreeListNode FindSnapListNode(SnapOperation oper)
        {
            TreeListNode addNode = null;

            try
            {
                if (DiskTreeList.InvokeRequired)
                {
                    DiskTreeList.Invoke(new FindSnapListNodeDelegate(FindSnapListNode),
                        new object[] { oper });
                    return null;
                }

                if (IsDisposed || scopeNode.bViewClosed)
                {
                    LogUtility.WriteLog("FindSnapListNode:: Control already disposed");
                    return null;
                }

                // The disk row is found by the VirtualDiskName field; if the result is not a
                // DiskTreeNode, for example null, nothing below runs and null is returned.
                TreeListNode pNode = DiskTreeList.FindNodeByFieldValue("VirtualDiskName", oper.VirtualDiskInfo.VirtualDiskName);
                TreeListNode snapNodeParent = null;

                if (pNode is DiskTreeNode)
                {
                    // With two or more child folders, child 0 is the primary and child 1 the
                    // secondary snapshot folder. With a single child only primary operations find
                    // a folder. A disk row with no children makes Nodes[0] throw, which the catch
                    // below traces.
                    if (pNode.Nodes.Count > 1)
                    {
                        if (oper.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots)
                        {
                            snapNodeParent = pNode.Nodes[0];
                        }
                        else if (oper.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots)
                        {
                            snapNodeParent = pNode.Nodes[1];
                        }
                    }
                    else
                    {
                        if (oper.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots)
                            snapNodeParent = pNode.Nodes[0];
                    }

                    // A refresh that starts focuses the folder and gives it image 42; one that
                    // completes or fails gives it image 41, and only a completed refresh reloads
                    // the list from oper.SnapList.
                    if ((snapNodeParent != null) && (oper.OperationType == SDOperationType.SnapRefresh) &&
                        (oper.OperationStatus == SDOperationStatus.OperationStarted))
                    {
                        DiskTreeList.FocusedNode = snapNodeParent;

                        snapNodeParent.ImageIndex = 42;
                        snapNodeParent.SelectImageIndex = 42;
                    }
                    else if ((snapNodeParent != null) && (oper.OperationType == SDOperationType.SnapRefresh))
                    {
                        if (oper.OperationStatus == SDOperationStatus.OperationCompleted ||
                            oper.OperationStatus == SDOperationStatus.OperationFailed)
                        {
                            snapNodeParent.ImageIndex = 41;
                            snapNodeParent.SelectImageIndex = 41;

                            if (oper.OperationStatus == SDOperationStatus.OperationCompleted)
                            {
                                // The cast holds because treeList1_CreateCustomNode makes every
                                // child of a DiskTreeNode a SnapTreeNode.
                                RefreshSnapShotList((SnapTreeNode)snapNodeParent, oper.SnapList);
                            }
                        }
                    }

                    // Restore and connect take image 42 and focus on start, image 41 on
                    // completion, and image 58 plus focus on failure; each stage looks the row up
                    // again by snap name.
                    if (snapNodeParent != null)
                    {
                        if (oper.OperationType == SDOperationType.SnapRestore || oper.OperationType == SDOperationType.SnapConnect)
                        {
                            if (oper.OperationStatus == SDOperationStatus.OperationStarted)
                            {
                                addNode = FindSnapListNode(snapNodeParent, oper);

                                if (addNode != null)
                                {
                                    addNode.ImageIndex = 42;
                                    addNode.SelectImageIndex = 42;

                                    addNode.Selected = true;
                                    DiskTreeList.FocusedNode = addNode;
                                }
                            }
                        }
                    }

                    if (snapNodeParent != null)
                    {
                        if (oper.OperationType == SDOperationType.SnapRestore || oper.OperationType == SDOperationType.SnapConnect)
                        {
                            if (oper.OperationStatus == SDOperationStatus.OperationCompleted)
                            {
                                addNode = FindSnapListNode(snapNodeParent, oper);

                                if (addNode != null)
                                {
                                    addNode.ImageIndex = 41;
                                    addNode.SelectImageIndex = 41;
                                }
                            }
                        }
                    }

                    if (snapNodeParent != null)
                    {
                        if (oper.OperationType == SDOperationType.SnapRestore || oper.OperationType == SDOperationType.SnapConnect)
                        {
                            if (oper.OperationStatus == SDOperationStatus.OperationFailed)
                            {
                                addNode = FindSnapListNode(snapNodeParent, oper);

                                if (addNode != null)
                                {
                                    addNode.ImageIndex = 58;
                                    addNode.SelectImageIndex = 58;

                                    SnapTreeListNode tempNode = addNode as SnapTreeListNode;

                                    // On failure the row's ResetIconEvent handler is added to ao.
                                    if (tempNode != null)
                                        ao += new ResetIconDelegate(tempNode.SnapTreeListNode_ResetIconEvent);

                                    addNode.Selected = true;
                                    DiskTreeList.FocusedNode = addNode;
                                }
                            }
                        }
                    }

                    // A starting create appends a placeholder row showing the snap name, with a
                    // null Tag, so the null-Tag rule of the private FindSnapListNode can find it
                    // later; this row goes into addNode1 and is not returned.
                    if ((snapNodeParent != null) && (oper.OperationType == SDOperationType.SnapCreate) &&
                        (oper.OperationStatus == SDOperationStatus.OperationStarted))
                    {
                        TreeListNode addNode1 = null;

                        addNode1 = DiskTreeList.AppendNode(new object[] { oper.SnapName, "", "" }, snapNodeParent);

                        addNode1.Tag = null;

                        addNode1.SelectImageIndex = 42;
                        addNode1.ImageIndex = 42;
                        addNode1.HasChildren = false;

                        addNode1.Selected = true;

                        DiskTreeList.FocusedNode = addNode1;
                    }
                    else if ((snapNodeParent != null) && (oper.OperationType == SDOperationType.SnapCreate))
                    {
                        if (oper.OperationStatus == SDOperationStatus.OperationCompleted ||
                            oper.OperationStatus == SDOperationStatus.OperationFailed)
                        {
                            if (oper.OperationStatus == SDOperationStatus.OperationCompleted)
                            {
                                // The list is reloaded before the lookup, so the row found is the
                                // first child left with a null Tag after the reload, if there is
                                // one.
                                RefreshSnapShotList((SnapTreeNode)snapNodeParent, oper.SnapList);

                                addNode = FindSnapListNode(snapNodeParent, oper);

                                if (addNode != null)
                                {
                                    DiskTreeList.FocusedNode = addNode;

                                    // Shows details of the found row's tag; for a row still
                                    // without a SnapSVCStat3 this passes null.
                                    SetSnapShotDetails((SnapSVCStat3)addNode.Tag);
                                }
                            }
                            else if (oper.OperationStatus == SDOperationStatus.OperationFailed)
                            {
                                addNode = FindSnapListNode(snapNodeParent, oper);

                                if (addNode != null)
                                {
                                    DiskTreeList.FocusedNode = addNode;

                                    SetSnapShotDetails((SnapSVCStat3)addNode.Tag);

                                    SnapTreeListNode tempNode = addNode as SnapTreeListNode;

                                    if (tempNode != null)
                                    {
                                        // The failure icon and reset handler are applied only when
                                        // the row is a SnapTreeListNode, while focus and details
                                        // are set for any row found.
                                        addNode.ImageIndex = 58;
                                        addNode.SelectImageIndex = 58;

                                        ao += new ResetIconDelegate(tempNode.SnapTreeListNode_ResetIconEvent);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return addNode;
        }
        /// <summary>
        /// Appends a top-level row showing "LUN[]()", the filer name and the filer disk path,
        /// tagged with a new VDInfo built from that path, gives it image 57 and focuses it.
        /// </summary>
        private void InsertDummyNode(VDInfo info, SDOperation op)
        {
            TreeListNode addNode = null;

            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("InsertDummyNode:: Control already disposed");
                return;
            }

            int index = 57;

            if (op.OperationType == SDOperationType.DiskConnect)
                index = 57;

            addNode = DiskTreeList.AppendNode(new object[] { "LUN[]()", info.szFilerName, info.szFilerDiskPath }, null);
            addNode.Tag = new VDInfo(info.szFilerDiskPath);

            addNode.SelectImageIndex = index;
            addNode.ImageIndex = index;
            addNode.HasChildren = false;

            addNode.Selected = true;
            DiskTreeList.FocusedNode = addNode;
        }
        private void gridView2_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != "Key")
            {
                switch (e.RowHandle)
                {
                case 1:
                    break;
                case 2:
                    break;
                }
            }
        }
        /// <summary>
        /// Picks the node class by depth: a top-level row (owner without a parent node) becomes a
        /// DiskTreeNode, its children SnapTreeNode folders, and their children SnapTreeListNode
        /// snapshot rows. The type tests and casts elsewhere in this class rely on this mapping.
        /// </summary>
        private void treeList1_CreateCustomNode(object sender, CreateCustomNodeEventArgs e)
        {
            if (e.Owner.ParentNode is DiskTreeNode)
            {
                e.Node = new SnapTreeNode(e.NodeID, e.Owner, (DiskTreeNode)e.Owner.ParentNode);
            }
            else if (e.Owner.ParentNode is SnapTreeNode)
            {
                e.Node = new SnapTreeListNode(e.NodeID, e.Owner, (SnapTreeNode)e.Owner.ParentNode);
            }
            else
            {
                e.Node = new DiskTreeNode(e.NodeID, e.Owner);
            }
        }
        /// <summary>
        /// Writes the tree's column layout to the registry path only when LayoutModified is set,
        /// then clears the flag so an unchanged layout is not written again.
        /// </summary>
        public void SaveControlLayOut()
        {
            // The thread check is made on DiskTreeList but the call is marshalled through this
            // control; both belong to the same UI thread.
            if (DiskTreeList.InvokeRequired)
            {
                Invoke(new SaveControlLayOutDelegate(SaveControlLayOut), (object[])null);
                return;
            }

            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("SaveControlLayOut:: Control already disposed");
                return;
            }

            // The cursor saved here is put back in finally, so a failed registry write, which is
            // only traced, does not leave the wait cursor on.
            Cursor saveCrusor = Cursor.Current;

            try
            {
                if (LayoutModified)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    DiskTreeList.SaveLayoutToRegistry(registryColumnLayoutPath);
                    LayoutModified = false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            finally
            {
                Cursor.Current = saveCrusor;
            }
        }
        /// <summary>
        /// Loads the tree's column layout from the same registry path that SaveControlLayOut
        /// writes. It does this every time, without a modified check, and a failed load is traced
        /// and leaves the current layout in place.
        /// </summary>
        public void RestoreControlLayOut()
        {
            if (DiskTreeList.InvokeRequired)
            {
                Invoke(new RestoreControlLayOutDelegate(RestoreControlLayOut), (object[])null);
                return;
            }

            if (IsDisposed || scopeNode.bViewClosed)
            {
                LogUtility.WriteLog("RestoreControlLayOut:: Control already disposed");
                return;
            }

            Cursor saveCrusor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                DiskTreeList.RestoreLayoutFromRegistry(registryColumnLayoutPath);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            finally
            {
                Cursor.Current = saveCrusor;
            }
        }
    }
}
