/*
 * Hosts SnapDriveDiskRootCtrl as an MMC form view, either for the disk root scope node (all disks)
 * or for one disk node. OnInitialize connects the scope node's events to the control and then
 * fills it. The root is filled from the server's cached LUN list if its view was closed before, or
 * by refreshing the node otherwise; a disk node gives just its own disk. A chosen action-pane item
 * is matched by tag to a delegator object, built with the selected disk and the server's host
 * name, and then started. OnShow and OnHide save and restore the column layout around view
 * switches and enable the actions according to whether the node is busy; OnShutdown also removes
 * the event handlers.
 */
using System;
using System.Collections.Generic;
using Microsoft.ManagementConsole;
using SDManagedInterfaces;
using DevExpress.XtraEditors;
using SDManagedResources;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    public class SnapDriveDiskRootView : SnapDriveGenericView
    {
        // Mmc IFormViewControl specific
        protected SnapDriveGenericNode scopeNode;
        protected SnapDriveDiskRootCtrl rootctrl;
        /// <summary>
        /// Set at the end of every OnShow and cleared in OnShutdown, so the saved layout is
        /// restored only from the second show onward after each initialization.
        /// </summary>
        private bool bViewShownOnce = false;

        #region Delegates

        public delegate void SubscribeControlDelegate(bool bSubscribe);
        public delegate void UnSubscribeControlDelegate();

        #endregion

        #region Mmc IFormViewControl specific
        /// <summary>
        /// Handlers are removed before the layout is saved and the base shutdown runs, so node
        /// events no longer reach the control while it is being torn down.
        /// </summary>
        protected override void OnShutdown(SyncStatus status)
        {
            SubscribeControl(false);
            if (rootctrl != null)
            {
                rootctrl.SaveControlLayOut();
            }
            base.OnShutdown(status);
            // Cleared so that the first show after a later re-initialization does not restore the
            // layout.
            bViewShownOnce = false;
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            // Stays false if the scope node is not a SnapDriveGenericNode; otherwise it takes the
            // node's flag for a previously closed view.
            bool bViewClosed = false;
            scopeNode = this.ScopeNode as SnapDriveGenericNode;

            if (scopeNode != null)
                bViewClosed = scopeNode.bViewClosed;

            base.OnInitialize(status);
            try
            {
                // A control of another type throws InvalidCastException here. The catch below
                // shows it in a message box, and no events get subscribed.
                rootctrl = (SnapDriveDiskRootCtrl)Control;

                // Events are subscribed before the node is refreshed or the control is filled, so
                // events raised during that work reach the control.
                SubscribeControl(true);

                if (scopeNode is SnapDriveDiskRootNode)
                {
                    rootctrl.DiskRootMode = true;

                    // A view that was closed before reuses the server's existing Lunlist instead
                    // of starting a new refresh. RefreshEnd runs first, before the controls are
                    // filled.
                    if (bViewClosed)
                    {
                        rootctrl.RefreshEnd();
                        rootctrl.PopulateControls(scopeNode.server.Lunlist);
                    }
                    else
                    {
                        scopeNode.Refresh();
                    }
                }
                else if (scopeNode is SnapDriveDiskNode)
                {
                    rootctrl.DiskRootMode = false;
                    SnapDriveDiskNode node = (SnapDriveDiskNode)scopeNode;
                    // A disk node shows only its own disk, wrapped in a one-item list so that the
                    // same PopulateControls path is used.
                    List<VDInfo> vdBuffer = new List<VDInfo>();
                    vdBuffer.Add(node.virtualDisk);
                    rootctrl.PopulateControls(vdBuffer);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Events subscription/unsubscription

        /// <summary>
        /// When called off the SnapIn thread, the method sends itself to that thread through Invoke
        /// with the same argument and returns. true adds six handlers that route node events to the
        /// control; false removes the same six. Removal works with new delegate instances because
        /// delegates compare equal by target and method. Calling with true twice adds each handler
        /// twice. Any exception is shown in a message box and not rethrown.
        /// </summary>
        public void SubscribeControl(bool bSubscribe)
        {
            try
            {
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new SubscribeControlDelegate(SubscribeControl), new object[] { bSubscribe });
                    return;
                }

                if (bSubscribe)
                {
                    scopeNode.SetOpStatus
                        += new SetOperationStatus(rootctrl.SetOperationStatus);
                    scopeNode.CallMessage
                        += new CallbackMessage(rootctrl.CallbackMessage);
                    scopeNode.DeleteDummyNode
                        += new DeleteDummyNodeDelegate(rootctrl.DeleteDummyNode);
                    scopeNode.InsertVirtualDisk
                        += new InsertVirtualDiskDelegate(rootctrl.InsertVirtualDisk);
                    scopeNode.ManageActionItem
                        += new ManageActionItemStateDelegate(rootctrl.ManageActionItemState);
                    scopeNode.CleanupFailedOp
                        += new CleanupFailedOpDelegate(rootctrl.CleanupFailedOperation);
                }
                else
                {
                    scopeNode.SetOpStatus
                        -= new SetOperationStatus(rootctrl.SetOperationStatus);
                    scopeNode.CallMessage
                        -= new CallbackMessage(rootctrl.CallbackMessage);
                    scopeNode.DeleteDummyNode
                        -= new DeleteDummyNodeDelegate(rootctrl.DeleteDummyNode);
                    scopeNode.InsertVirtualDisk
                        -= new InsertVirtualDiskDelegate(rootctrl.InsertVirtualDisk);
                    scopeNode.ManageActionItem
                        -= new ManageActionItemStateDelegate(rootctrl.ManageActionItemState);
                    scopeNode.CleanupFailedOp
                       -= new CleanupFailedOpDelegate(rootctrl.CleanupFailedOperation);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void UnSubscribeControl()
        {
            try
            {
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new UnSubscribeControlDelegate(this.UnSubscribeControl), null);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Method handlers

        /// <summary>
        /// The action's Tag string picks the operation. A null tag or a tag that matches no
        /// constant does nothing. Each branch builds an operation from the currently selected disk
        /// node and the server's host name, wraps it in its delegator, and calls Start.
        /// </summary>
        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            base.OnSelectionAction(action, status);
            string tag = (string)(action.Tag);

            if ( tag == null)
                return;
            else if (tag.CompareTo(ActionItemConstants.actionCreateSnapshot) == 0)
            {
                // Create snapshot optimized
                rootctrl.SnapshotCreateTriggered();
            }
            else if (tag.CompareTo(ActionItemConstants.actionUpdateSnapMirror) == 0)
            {
                SnapMirrorUpdateDelegator opSnapMirror = new SnapMirrorUpdateDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.SnapMirrorUpdate, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName));
                opSnapMirror.Start();
            }
            else if (tag.CompareTo((ActionItemConstants.actionDisconnectDisk)) == 0)
            {
                // A normal disconnect and a forced disconnect use the same operation type. The
                // final bool (false here, true below) is what tells them apart.
                DisconnectDelegator opDisconnect = new DisconnectDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.DiskDisconnect, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName),
                    false);
                opDisconnect.Start();
            }
            else if (tag.CompareTo((ActionItemConstants.actionForceDisconnectDisk)) == 0)
            {
                DisconnectDelegator opDisconnectForce = new DisconnectDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.DiskDisconnect, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName),
                    true);
                opDisconnectForce.Start();
            }
            else if (tag.CompareTo((ActionItemConstants.actionDeleteDisk)) == 0)
            {
                // Delete disk
                DiskDeleteDelegator opDiskDelete = new DiskDeleteDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.DiskDelete, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName));
                opDiskDelete.Start();
            }
            else if (tag.CompareTo(ActionItemConstants.actionExpandDisk) == 0)
            {
                // Expand and shrink share DiskExpandDelegator: expand passes DiskExpand with true,
                // and shrink passes DiskShrink with false.
                DiskExpandDelegator opDiskExpand = new DiskExpandDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.DiskExpand, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName),
                    true);
                opDiskExpand.Start();
            }
            else if (tag.CompareTo(ActionItemConstants.actionShrinkDisk) == 0)
            {
                DiskExpandDelegator opDiskExpand = new DiskExpandDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.DiskShrink, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName),
                    false);
                opDiskExpand.Start();
            }
            else if (tag.CompareTo(ActionItemConstants.actionChangeDriveLetterAndPath) == 0)
            {
                ChangeDriveLetterDelegator ChangeOp = new ChangeDriveLetterDelegator(
                    scopeNode.server,
                    new DiskOperation(SDOperationType.ChangeDriveLetterPath, rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName));
                ChangeOp.Start();
            }
            else if (tag.CompareTo(ActionItemConstants.actionAddRemoveInitiator) == 0)
            {
                AddRemoveInitiatorDelegate opPathMgmt =
                    new AddRemoveInitiatorDelegate(scopeNode.server, new PathManagementOperation(rootctrl.GetSelectedDiskNode(), scopeNode.server.HostName));
                opPathMgmt.Start();
            }
            else if (tag.CompareTo(ActionItemConstants.actionStartSpaceReclaimer) == 0)
            {
                // The operation starts only if the action's display name also matches the start
                // constant (ignoring case), so a start-tagged action whose caption has been
                // changed does nothing. Start passes a final flag of false, and stop below passes
                // true.
                if (String.Compare(action.DisplayName,
                                          ActionItemConstants.actionStartSpaceReclaimer, true) == 0)
                {
                    SpaceReclaimerDelegator opSpaceReclaimer =
                        new SpaceReclaimerDelegator(scopeNode.server,
                            new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, rootctrl.GetSelectedDiskNode(),
                                scopeNode.server.HostName, 0, false));
                    opSpaceReclaimer.Start();
                }
            }
            else if (tag.CompareTo(ActionItemConstants.actionStopSpaceReclaimer) == 0)
            {
                if (String.Compare(action.DisplayName,
                            ActionItemConstants.actionStopSpaceReclaimer, true) == 0)
                {
                    SpaceReclaimerDelegator opSpaceReclaimer =
                        new SpaceReclaimerDelegator(scopeNode.server,
                            new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, rootctrl.GetSelectedDiskNode(),
                                scopeNode.server.HostName, 0, true));
                    opSpaceReclaimer.Start();
                }
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);
            // The control refreshes only its selected node.
            rootctrl.RefreshSelectedNode();
        }

        protected override void OnShow()
        {
            base.OnShow();
            try
            {
                // Enable the action items unless the node is busy
                foreach (Microsoft.ManagementConsole.Action action in SelectionData.ActionsPaneItems)
                {
                    // While the scope node is busy, every action in the pane is disabled;
                    // otherwise all of them are enabled.
                    action.Enabled = !scopeNode.IsBusy();
                }

                // Both steps need a control that has been initialized. The layout restore also
                // waits for the second or later show, which pairs with the save in OnHide.
                if (rootctrl != null && rootctrl.bInitialized)
                {
                    if (rootctrl.OPStatusControl != null)
                        rootctrl.OPStatusControl.Refresh();

                    if (bViewShownOnce)
                        rootctrl.RestoreControlLayOut();
                }

                if (scopeNode != null)
                    scopeNode.ManageActionItemState();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }

            // Set even if an exception was shown above, so the next show will restore the layout.
            bViewShownOnce = true;
        }

        protected override void OnHide()
        {
            base.OnHide();
            try
            {
                // Saves the layout whenever the view is hidden, so that OnShow can restore it the
                // next time the view appears.
                if (rootctrl != null && rootctrl.bInitialized)
                {
                    rootctrl.SaveControlLayOut();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
