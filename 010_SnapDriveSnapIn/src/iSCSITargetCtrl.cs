/*
 * Fills the result pane of a connected iSCSI target with a two-level tree: one row per session,
 * with a child row per connection showing initiator and target portals. The view calls Initialize,
 * which stores the form view and the target node whose targetinfo PopulateControls reads, so
 * PopulateControls shows nothing until Initialize has run. Top-level rows are created as
 * iSCSISessionNode through CreateCustomNode, which lets a focused session be told apart from a
 * connection row. Focusing a session puts a disconnect action in the actions pane, and running
 * that action executes DisconnectiSCSISessionCommand for the session in the row's Tag.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using SDManagedInterfaces;
using SDManagedResources;
using Action = Microsoft.ManagementConsole.Action;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Result pane of a connected iSCSI target: its sessions (iSCSISessionNode rows) with their
    /// connections below them. A selected session can be disconnected from the actions pane.
    /// </summary>
    public class iSCSITargetCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Set in Initialize; its SelectionData controls what the actions pane shows.
        /// </summary>
        private FormView parentview;
        /// <summary>
        /// Null when the view's scope node is not an iSCSITargetNode, and PopulateControls then
        /// leaves the tree empty.
        /// </summary>
        private iSCSITargetNode targetNode;
        private LabelControl HeaderLabel;
        private TreeList SessionTreeList;
        private TreeListColumn NameColumn;
        private TreeListColumn DetailsColumn;

        public iSCSITargetCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView view)
        {
            parentview = view;
            targetNode = view.ScopeNode as iSCSITargetNode;
        }

        /// <summary>
        /// Lists the sessions of the target and the connections of each session.
        /// </summary>
        public void PopulateControls()
        {
            // The tree is cleared first, so a target without info or without sessions shows an
            // empty tree.
            SessionTreeList.ClearNodes();
            if (targetNode == null || targetNode.targetinfo == null)
                return;
            SDConnectedISCITarget target = targetNode.targetinfo;
            HeaderLabel.Text = target.name + "    LUNs: " + target.number_of_luns.ToString();
            // Sessions are read only when the target's flags mark them as specified. Otherwise
            // only the header with the name and LUN count is shown.
            if ((target.info_specified_flags & (uint)SDConnectedISCITarget.InfoSpecifiedFlags.eSessions) == 0 || target.sessions == null)
                return;

            // The appends are batched between BeginUnboundLoad and EndUnboundLoad.
            SessionTreeList.BeginUnboundLoad();
            foreach (SDISCSISession session in target.sessions)
            {
                // The session id halves are written as 16-digit upper-case hex joined by a dash.
                // For example, unique 0x1A and specific 0x2 give "Session
                // 000000000000001A-0000000000000002". A null id gives just "Session ".
                string sessionName = "Session " + (session.session_id == null ? "" :
                    session.session_id.adapter_unique.ToString("X16") + "-" + session.session_id.adapter_specific.ToString("X16"));
                string adapterName = session.adapter == null ? "" : session.adapter.name;
                // A null parent makes a top-level row, which CreateCustomNode turns into an
                // iSCSISessionNode. The Tag keeps the session for the disconnect command.
                TreeListNode sessionNode = SessionTreeList.AppendNode(new object[] { sessionName, session.initiator_name + "  " + adapterName }, null);
                sessionNode.Tag = session;
                if (session.connections == null)
                    continue;
                foreach (SDISCSIConnection connection in session.connections)
                {
                    TreeListNode connectionNode = SessionTreeList.AppendNode(new object[] { "Connection",
                        PortalText(connection.initiator_portal) + " -> " + PortalText(connection.target_portal) }, sessionNode);
                    connectionNode.Tag = connection;
                }
                // The row is expanded after its connections are appended, so each session opens
                // showing them.
                sessionNode.Expanded = true;
            }
            SessionTreeList.EndUnboundLoad();
        }

        /// <summary>
        /// Formats a portal as address, colon and port; for example, address "a" with port 3260
        /// gives "a:3260". A null portal gives an empty string.
        /// </summary>
        private static string PortalText(IscsiPortal portal)
        {
            return portal == null ? "" : portal.strIPAddress + ":" + portal.IPPort.ToString();
        }

        /// <summary>
        /// e.Owner is the node collection the row is being added to, and its ParentNode is null
        /// only for top-level rows. So sessions become iSCSISessionNode, while connection rows keep
        /// the default node type.
        /// </summary>
        private void SessionTreeList_CreateCustomNode(object sender, CreateCustomNodeEventArgs e)
        {
            if (e.Owner.ParentNode == null)
                e.Node = new iSCSISessionNode(e.NodeID, e.Owner);
        }

        /// <summary>
        /// A focused session offers the disconnect action; anything else clears the selection.
        /// </summary>
        private void SessionTreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (parentview == null)
                return;
            // The selection is cleared on every focus change, so a connection row leaves no
            // disconnect action behind.
            parentview.SelectionData.Clear();
            if (!(e.Node is iSCSISessionNode))
                return;
            parentview.SelectionData.DisplayName = e.Node.GetDisplayText(NameColumn);
            Action actionDisconnectSession = new Action(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_94"),
                SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_94"));
            actionDisconnectSession.ImageIndex = AppImages.I_UNMAPDRIVE;
            // The busy state is read once, when the row gains focus.
            actionDisconnectSession.Enabled = !targetNode.IsBusy();
            actionDisconnectSession.Triggered += new Action.ActionEventHandler(actionDisconnectSession_Triggered);
            parentview.SelectionData.ActionsPaneItems.Add(actionDisconnectSession);
            parentview.SelectionData.Update(parentview.SelectionData.DisplayName, false, null, null);
        }

        private void actionDisconnectSession_Triggered(object sender, ActionEventArgs e)
        {
            // The command acts on the row focused when the action runs, and takes the session from
            // the Tag set in PopulateControls.
            iSCSISessionNode sessionNode = SessionTreeList.FocusedNode as iSCSISessionNode;
            if (sessionNode == null)
                return;
            DisconnectiSCSISessionCommand disconnectCommand = new DisconnectiSCSISessionCommand(targetNode.server, targetNode.targetinfo, (SDISCSISession)sessionNode.Tag);
            // The connections node lists the targets again, with their sessions as they are now.
            if (disconnectCommand.Execute())
                targetNode.Refresh();
        }

        /// <summary>
        /// The tree is added before the header. Docking works from the last-added control back, so
        /// the top-docked header takes its strip first and the fill-docked tree gets the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderLabel = new LabelControl();
            this.SessionTreeList = new TreeList();
            this.NameColumn = new TreeListColumn();
            this.DetailsColumn = new TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.SessionTreeList)).BeginInit();
            this.SuspendLayout();
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = false;
            this.HeaderLabel.Dock = DockStyle.Top;
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Size = new Size(600, 32);
            this.HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // NameColumn
            // 
            this.NameColumn.Caption = "Session";
            this.NameColumn.FieldName = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 300;
            // 
            // DetailsColumn
            // 
            this.DetailsColumn.Caption = "Details";
            this.DetailsColumn.FieldName = "Details";
            this.DetailsColumn.Name = "DetailsColumn";
            this.DetailsColumn.Width = 400;
            // 
            // SessionTreeList
            // 
            this.SessionTreeList.Columns.AddRange(new TreeListColumn[] {
            this.NameColumn,
            this.DetailsColumn});
            this.SessionTreeList.Dock = DockStyle.Fill;
            this.SessionTreeList.Name = "SessionTreeList";
            this.SessionTreeList.OptionsBehavior.Editable = false;
            this.SessionTreeList.CreateCustomNode += new CreateCustomNodeEventHandler(this.SessionTreeList_CreateCustomNode);
            this.SessionTreeList.AfterFocusNode += new NodeEventHandler(this.SessionTreeList_AfterFocusNode);
            // 
            // iSCSITargetCtrl
            // 
            this.Controls.Add(this.SessionTreeList);
            this.Controls.Add(this.HeaderLabel);
            this.Name = "iSCSITargetCtrl";
            this.Size = new Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.SessionTreeList)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
