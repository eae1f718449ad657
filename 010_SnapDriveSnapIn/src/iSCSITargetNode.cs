/*
 * Console scope node for one connected iSCSI target. The constructor sets the help topic, the icon
 * and the display name, adds a single disconnect action, and registers a form view that pairs
 * iSCSITargetView with iSCSITargetCtrl. Every refresh route goes to the parent connections node:
 * the standard verb, a successful disconnect and the view's refresh. A busy flag, applied through
 * ManageActionItemState, enables or disables all actions together.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Microsoft.ManagementConsole;

using SDManagedResources;
using SDManagedInterfaces;

using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Action = Microsoft.ManagementConsole.Action;

namespace SnapDriveSnapIn
{
    public class iSCSITargetNode : SnapDriveGenericNode
    {
        /// <summary>
        /// Target details shown by this node. They are passed to the disconnect command.
        /// </summary>
        public SDConnectedISCITarget targetinfo;

        public iSCSITargetNode(SnapDriveServer svr, SDConnectedISCITarget targetinfo)
            : base(svr, true)
        {
            // Default Help Topic
            string mmcTopicPath = String.Format(@"{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_ISCSI_BASE_TOPIC);
            this.HelpTopic = mmcTopicPath;

            this.targetinfo = targetinfo;

            server = svr;

            ImageIndex = AppImages.I_ISCSIINITIATOR;
            SelectedImageIndex = AppImages.I_ISCSIINITIATOR;
            DisplayName = targetinfo.name;

            this.EnabledStandardVerbs = StandardVerbs.Refresh;

            ActionsPaneItem actiondisconninitiator = new Action(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_95"),
                SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_95"));
            ((Action)actiondisconninitiator).ImageIndex = AppImages.I_UNMAPDRIVE;
            ActionsPaneItems.Add(actiondisconninitiator);
            ((Action)this.ActionsPaneItems[0]).Triggered += new Action.ActionEventHandler(actionDisconnectTarget_Triggered);

            FormViewDescription fdesc = new FormViewDescription();
            fdesc.DisplayName = svr.ServerName;
            fdesc.ViewType = typeof(iSCSITargetView);
            fdesc.ControlType = typeof(iSCSITargetCtrl);
            ViewDescriptions.Add(fdesc);
            // The single form view is made the default, so selecting the node opens it.
            ViewDescriptions.DefaultIndex = 0;
        }

        public override void SetBusy(bool b)
        {
            m_busy = b;
        }

        public override void ManageActionItemState()
        {
            foreach (Action action in this.ActionsPaneItems)
            {
                // Every action is enabled exactly when the node is not busy. ManageActionItemState
                // must be called after SetBusy for the change to show.
                action.Enabled = !this.IsBusy();
            }
        }

        public override bool IsBusy()
        {
            return m_busy;
        }

        public override void SetOperationStatus(SDOperation operation)
        {
        }

        public override void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
        }

        public override void Refresh()
        {
            // The parent must be an iSCSIConnectionsNode, otherwise the cast throws. Refreshing
            // the parent rebuilds this node's siblings as well.
            iSCSIConnectionsNode parent = (iSCSIConnectionsNode)this.Parent;
            parent.Refresh();
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                base.OnRefresh(status);
                // Exceptions raised during refresh are only written to the console and are not
                // shown to the user.
                Refresh();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        #region "Delegates"

        // Disconnect target
        private void actionDisconnectTarget_Triggered(object sender, ActionEventArgs e)
        {
            if (this.targetinfo != null)
            {
                DisconnectiSCSITargetCommand disconnectCommand = new DisconnectiSCSITargetCommand(this.server, this.targetinfo);
                // The node refreshes only when the command reports success.
                if (disconnectCommand.Execute())
                {
                    Refresh();
                }
            }
        }
        #endregion

        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                base.OnExpand(status);
            }
            catch (Exception e)
            {
                // Errors raised during expansion are shown in a message box instead of being
                // passed on.
                XtraMessageBox.Show(e.Message);
            }
        }
    }
}
