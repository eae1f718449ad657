/*
 * Manages a snapshot-list scope node that sits under a disk node in the management console,
 * choosing its label, whether it offers a create-snapshot action and its result view from the node
 * type it is given. Refresh and create requests are wrapped in SnapOperation objects and handed to
 * delegators, and the progress those operations report comes back through SetOperationStatus.
 * There the busy flag, icon and action enablement are updated, and the status is passed on through
 * Fire_SetOperationStatus to whatever is subscribed, such as the view's control. Busy state is
 * this node's own flag combined with the parent disk node's. Error state is tied to the parent's
 * CleanupFailedOp event so that a cleanup on the parent also clears this node.
 */
using System;
using System.Text;

using Microsoft.ManagementConsole;
using System.ComponentModel;
using SDBranding = Galdalor.Resource.SnapBranding.StringConstants;
using SDManagedResources;
using SDManagedInterfaces;
using DevExpress.XtraEditors;
using SnapDriveSnapIn.Dialog;
using Snap;
using Action = Microsoft.ManagementConsole.Action;


namespace SnapDriveSnapIn
{     
    /// <summary>
    /// Base class for the snap node
    /// </summary>
    public class SnapShotNode : SnapDriveGenericNode
    {
        /// <summary>
        /// Matches the signature of Refresh so that Refresh can pass itself to SnapIn.Invoke when
        /// it is called off the snap-in thread.
        /// </summary>
        public delegate void RefreshDelegate();
        /// <summary>
        /// Shows refresh progress: Refresh starts it, and SetOperationStatus completes it when a
        /// SnapRefresh operation completes or fails.
        /// </summary>
        public CustomStatus snapStatus = new CustomStatus();
        public AsyncStatus m_AsyncStatus;
        public SnapDriveDiskNode parent;
        /// <summary>
        /// Sets the display name, decides whether the create action exists, and goes into every
        /// SnapOperation this node builds.
        /// </summary>
        eSnapShotNodeType snapShotNodeType;

        public eSnapShotNodeType SnapShotNodeType
        {
            get { return snapShotNodeType; }
            set { snapShotNodeType = value; }
        }

        #region Constructor/Destructor

        public SnapShotNode(SnapDriveDiskNode parent, SnapDriveServer svr, eSnapShotNodeType snapShotNodeType) : base(svr, true)
        {                                    
            // The help topic is the help file path and the snapshot base topic joined by "::/".
            String szHelpAddress = HelpConstants.GetHelpPathName() +
               "::" + "/" + HelpConstants.IDS_SNAPSHOT_BASE_TOPIC;

            this.HelpTopic = szHelpAddress;
            
            this.parent = parent;
            this.server = svr;                                   
            ImageIndex = 58;
            SelectedImageIndex = 58;
            this.snapShotNodeType = snapShotNodeType;
            DisplayName = SnapData2String.ToString(snapShotNodeType);

            
            EnabledStandardVerbs = StandardVerbs.Refresh;
                        
            
            // Only MyDiskSnapshots and PrimarySnapshots nodes get the create action; for other
            // types ActionsPaneItems stays empty, so the enable and disable loops below have
            // nothing to change.
            if (snapShotNodeType == eSnapShotNodeType.e_MyDiskSnapshots || snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots)
            {
                //*** Action Pane
                // Create Snapshot Action item
                Action actionCreateSnapShot = new Action(
                ActionItemConstants.actionCreateSnapshot,
                ActionItemConstants.actionCreateSnapshot,
                64,
                ActionItemConstants.actionCreateSnapshot);

                actionCreateSnapShot.ImageIndex = 64;
                // Triggering the action starts snapshot creation for the parent disk.
                actionCreateSnapShot.Triggered +=
                   new Microsoft.ManagementConsole.Action.ActionEventHandler(actionCreateSnapShot_Triggered);
                this.ActionsPaneItems.Add(actionCreateSnapShot);
            }
 
            
            //result view                       
            FormViewDescription fd = new FormViewDescription();
            // The form view hosts SnapShotCtrl inside SnapShotView and is captioned with the
            // server name; DefaultIndex 0 makes it the view that is shown.
            fd.DisplayName = svr.ServerName;
            fd.ViewType = typeof(SnapShotView);
            fd.ControlType = typeof(SnapShotCtrl);
           
            this.ViewDescriptions.Add(fd);
            this.ViewDescriptions.DefaultIndex = 0;

            //Handle Event
            ActionsActivated+= new EventHandler(SnapShotNode_ActionsActivated);
        }

        public SnapDriveDiskRootNode GetDiskRootNode()
        {
            return parent.GetDiskRootNode();
        }

        #endregion

        #region IOperation Members

        /// <summary>
        /// Set the busy status to true/false
        /// </summary>
        /// <param name="b"></param>
        public override void SetBusy( bool b )
        {
            // Records only this node's flag; IsBusy also checks the parent.
            m_busy = b;
        }

        /// <summary>
        /// Set the Error Status
        /// </summary>
        /// <param name="bError"></param>
        public override void SetError(bool bError)
        {
            // Setting an error subscribes to the parent's CleanupFailedOp, so a cleanup on the
            // parent disk node also clears this node; clearing the error removes that
            // subscription.
            base.SetError(bError);

            if (bError == true)                
                parent.CleanupFailedOp += new CleanupFailedOpDelegate(ParentScopeNode_CleanupFailedOperation);                
            else
                parent.CleanupFailedOp -= new CleanupFailedOpDelegate(ParentScopeNode_CleanupFailedOperation);            
        }

        /// <summary>
        /// Manage the state of the action items
        /// </summary>
        public override void ManageActionItemState()
        {
            //Handle Action Pane Items
            foreach (Action ai in this.ActionsPaneItems)
            {
                // Actions are disabled while this node or its parent disk node is busy.
                ai.Enabled = (IsBusy()) ? false : true;
            }      
        }

        /// <summary>
        /// Determines whether the current operation is completed or in progress
        /// </summary>
        /// <returns></returns>
        public override bool IsBusy()
        {            
            // An operation running on the parent disk node therefore also blocks refresh and
            // actions here.
            return (m_busy || parent.IsBusy());
        }

        /// <summary>
        /// Runs when the parent fires CleanupFailedOp: it clears this node's error, which also
        /// unsubscribes this handler, and then forwards the cleanup to this node's own subscribers.
        /// </summary>
        private void ParentScopeNode_CleanupFailedOperation(SDOperation currentoperation)
        {
            this.SetError(false);
            Fire_CleanupFailedOperation(currentoperation);
        }

        /// <summary>
        /// Cleanup Failed Operation
        /// </summary>
        /// <param name="currentoperation"></param>
        public override void CleanupFailedOperation(SDOperation currentoperation)
        {            
            //SD323: This will cleanup failed creation, because failed
            //creation were not entering in the operaation status.

            if (SnapIn.InvokeRequired)
            {
                // Calls are marshalled onto the snap-in thread before any node state is touched.
                SnapIn.Invoke(new CleanupFailedOpDelegate(CleanupFailedOperation),
                    new object[] { currentoperation });
                return;
            }
            
            // Runs only when an error is recorded: it clears the error, notifies this node's
            // subscribers, then passes the cleanup up to the parent disk node.
            if (this.IsErrorOccured == true)
            {                
                this.SetError(false);
                this.ParentScopeNode_CleanupFailedOperation(currentoperation);
                this.parent.CleanupFailedOperation(currentoperation);
            }
        }

        /// <summary>
        /// Sets the current progress of the operation this node is invoking
        /// </summary>
        /// <param name="operation"></param>
        public override void SetOperationStatus(SDOperation operation)
        {
            // Every status report first clears any error left by an earlier failed operation.
            CleanupFailedOperation(operation);
            if (operation.OperationStatus == SDOperationStatus.OperationStarted)
            {
                // SpaceReclaimer operations do not mark the node busy, so IsBusy-guarded refreshes
                // still run while one is active, though the loop below still disables the actions.
                if (operation.OperationType != SDOperationType.SpaceReclaimer)
                    SetBusy(true);

                // Only SnapOperation reports change the icon and reach subscribers; other
                // operation types only change the busy flag and the actions.
                if (operation is SnapOperation)
                {
                    ImageIndex = 74;
                    SelectedImageIndex = 74;

                    SnapOperation valop = operation as SnapOperation;

                    Fire_SetOperationStatus(operation);
                }

                foreach (Action ai in ActionsPaneItems)
                {
                    ai.Enabled = false;
                }

            }
            else if (operation.OperationStatus == SDOperationStatus.OperationCompleted)
            {
                SetBusy(false);
                if (operation is SnapOperation)
                {
                    ImageIndex = 58;
                    SelectedImageIndex = 58;
                    // A finished refresh closes the custom status that Refresh opened, with a
                    // completion message.
                    if (operation.OperationType == SDOperationType.SnapRefresh)
                        snapStatus.Complete(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPSHOT_SNAPSHO_462"), true);

                    Fire_SetOperationStatus(operation);
                }

                // On completion the actions are enabled again without checking IsBusy.
                foreach (Action ai in ActionsPaneItems)
                {
                    ai.Enabled = true;
                }
                
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
            {
                SetBusy(false);
                if (operation is SnapOperation)
                {
                    ImageIndex = 58;
                    SelectedImageIndex = 58;
                    if (operation.OperationType == SDOperationType.SnapRefresh)
                        snapStatus.Complete(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPSHOT_SNAPSHO_463"), true);

                    // A failed SnapOperation leaves the node in error until the next status report
                    // or a cleanup on the parent clears it.
                    this.SetError(true);

                    Fire_SetOperationStatus(operation);
                }
                
                foreach (Action ai in ActionsPaneItems)
                {
                    ai.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Callback message from the snapdrive
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="sMachineName"></param>
        /// <param name="sMessage"></param>
        public override void CallbackMessage(SDOperation operation, string sMachineName, String sMessage)
        {
            Fire_CallbackMessage(operation, sMachineName, sMessage);
        }      
        #endregion

        #region Event Handlers

        void SnapShotNode_ActionsActivated(object sender, EventArgs e)
        {
            ManageActionItemState();           
        }        

        /// <summary>
        /// Builds a started SnapCreate operation for the parent's virtual disk and this node type,
        /// identified by the server's host name, and hands it to a create delegator.
        /// </summary>
        void actionCreateSnapShot_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            SnapCreateDelegator createSnapDel = 
                new SnapCreateDelegator(server, new SnapOperation(SDOperationType.SnapCreate,
                    SDOperationStatus.OperationStarted, parent.virtualDisk, 
                    this.SnapShotNodeType,server.HostName));
            
            createSnapDel.Start();
        }

        #endregion

       
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                // Any exception from expansion is shown in a message box instead of being thrown
                // back to the console.
                base.OnExpand(status);
            
            }
            catch (Exception ee)
            {
                XtraMessageBox.Show(ee.Message);
            }
        }


        public override void Refresh()
        {
            try
            {

                // Marshals itself onto the snap-in thread through RefreshDelegate.
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new RefreshDelegate(Refresh));
                    return;
                }

                // A refresh is skipped while this node or the parent is busy, so a running refresh
                // is not restarted and snapStatus is not reopened.
                if (IsBusy()) 
                    return;

                //Create a new custom status
                snapStatus.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_STATUS_298");
                // The custom status opens at zero progress with an enumerating message; the
                // operation's completion or failure closes it.
                snapStatus.Start(this);
                snapStatus.ReportProgress(0, 0, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ENUMERA_135"));

                // set opeartion status   
                SnapOperation NewOp = new SnapOperation(SDOperationType.SnapRefresh,
                    SDOperationStatus.OperationStarted, parent.virtualDisk, "",
                    this.SnapShotNodeType,server.ServerName);

                // Invoke the snap drive operation object
                SnapRefreshDelegator srd = new SnapRefreshDelegator(server, NewOp);

                // The node is marked busy before Start so that it already counts as busy while the
                // refresh runs.
                SetBusy(true);
             
                // Check for the status of fact
                if (srd.Start() == false)
                {
                    // When Start returns false, the busy flag is cleared so that later refreshes
                    // and actions are not blocked.
                    SetBusy(false);
                }
            }
            catch( Exception e )
            {
               XtraMessageBox.Show( e.Message );
            }
        }
        
        /// <summary>
        /// Overriden method to get calls whenever the user clicks on the refresh button
        /// </summary>
        /// <param name="status"></param>
        protected override void OnRefresh(AsyncStatus status)
        {
            // Exceptions are written to the console and not shown to the user.
            try
            {
                base.OnRefresh(status);
            
                //Refresh the child nodes
                status.EnableManualCompletion();

                // When busy, the console status is closed at once with an empty message and no new
                // refresh is started.
                if (IsBusy())
                {
                    status.Complete("", true);
                    return;
                } 

                // The console's own status is closed here, and the actual refresh is then tracked
                // through snapStatus by Refresh.
                status.Complete(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPSHOT_LOADING_461"), true);
                Refresh();
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
    }
}
