/*
 * Provides the result view for a snapshot scope node. On initialization it takes the scope node
 * and its SnapShotCtrl, subscribes the control to the node's operation-status, callback-message
 * and cleanup events, and starts a refresh of the node. The view unsubscribes on shutdown, so the
 * node stops calling into the control. Showing or refreshing the view also refreshes the node, and
 * choosing the create-snapshot action from a selection starts the same create operation that the
 * node's own action starts.
 */
using System;

using Microsoft.ManagementConsole;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SnapDriveSnapIn.Dialog;
using Snap;
using Action = Microsoft.ManagementConsole.Action;

namespace SnapDriveSnapIn
{
    // Snapdrive Snapshot result view
    public class SnapShotView : SnapDriveGenericView
    {
        /// <summary>
        /// Matches SubscribeControl so that it can be marshalled through SnapIn.Invoke.
        /// </summary>
        public delegate void SubscribeControlDelegate(bool bSubscribe);
        public delegate void UnSubscribeControlDelegate();

        /// <summary>
        /// Set in OnInitialize; it stays null until then.
        /// </summary>
        protected SnapDriveGenericNode scopeNode;
        protected SnapShotCtrl snapShotCtrl;
        protected override void OnShutdown(SyncStatus status)
        {
            // The control's handlers are detached from the node before the base shutdown runs.
            SubscribeControl(false);
            base.OnShutdown(status);
        }
        

        protected override void OnSelectionAction(Action action, AsyncStatus status)
        {
            // Actions without a tag are ignored; the tag is compared as a string with the
            // create-snapshot constant.
            if (action == null || action.Tag == null)
                return;
           
            base.OnSelectionAction(action, status);

            //Manage create button since we need to send data to the event delegator
            if (((string)action.Tag).CompareTo(ActionItemConstants.actionCreateSnapshot) == 0)
            {
                // The cast requires the scope node to be a SnapShotNode, because its parent disk
                // and node type go into the operation.
                SnapShotNode node = (SnapShotNode)scopeNode;

                SnapCreateDelegator createSnapDel =
                    new SnapCreateDelegator(scopeNode.server, new SnapOperation(SDOperationType.SnapCreate,
                        SDOperationStatus.OperationStarted, node.parent.virtualDisk,
                        node.SnapShotNodeType,
                        scopeNode.server.HostName));

                createSnapDel.Start();


            }
        }

        #region Subscribe-UnSubscribe Gracefully
        /// <summary>
        /// True adds the control's three handlers to the node's events and false removes them;
        /// removal works with new delegate instances because delegates with the same target and
        /// method compare equal.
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

                if (bSubscribe == true)
                {
                    scopeNode.SetOpStatus += new SetOperationStatus(snapShotCtrl.SetOperationStatus);
                    scopeNode.CallMessage += new CallbackMessage(snapShotCtrl.CallbackMessage);
                    scopeNode.CleanupFailedOp += new CleanupFailedOpDelegate(snapShotCtrl.CleanupFailedOperation);
                }
                else
                {
                    scopeNode.SetOpStatus -= new SetOperationStatus(snapShotCtrl.SetOperationStatus);
                    scopeNode.CallMessage -= new CallbackMessage(snapShotCtrl.CallbackMessage);
                    scopeNode.CleanupFailedOp -= new CleanupFailedOpDelegate(snapShotCtrl.CleanupFailedOperation);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public void UnSubscribeControl()
        {
            try
            {
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new UnSubscribeControlDelegate(UnSubscribeControl), (object[])null);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }

        #endregion

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            
            try
            {
                // The node and the control must both be in place before subscribing, since
                // SubscribeControl uses both.
                scopeNode = this.ScopeNode as SnapDriveGenericNode;
                snapShotCtrl = (SnapShotCtrl) this.Control;
                SubscribeControl(true);

                // The initial refresh fills the control through the status events that were just
                // subscribed.
                scopeNode.Refresh();
                              
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(e.Message);
            }
        }

        #region Handle Event
       
        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);
            // The view's refresh is passed to the node, which ignores it while busy.
            scopeNode.Refresh();
           
        }

        protected override void OnShow()
        {
            base.OnShow();

            try
            {
                // Selection actions follow the node's busy state; then the node updates its own
                // actions and refreshes on every show.
                foreach(Action ai in SelectionData.ActionsPaneItems)
                {
                    ai.Enabled = (scopeNode.IsBusy()) ? false : true;
                }

                if (scopeNode != null)
                {
                    scopeNode.ManageActionItemState();
                    scopeNode.Refresh(); 
                }
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(e.Message);
            }
            
        }
        

        #endregion
    }
}
