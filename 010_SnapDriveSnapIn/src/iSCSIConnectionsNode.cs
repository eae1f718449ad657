/*
 * Shows the iSCSI targets connected to one server as child scope nodes. Expanding the node or
 * using its Refresh verb calls Refresh, which moves to the snap-in's thread when needed. It then
 * asks the iSCSI fabric service for the targets connected to the host and replaces the children
 * with one iSCSITargetNode per target. An error while listing is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Lists the iSCSI targets the server is connected to, one iSCSITargetNode each.
    /// </summary>
    public class iSCSIConnectionsNode : SnapDriveGenericNode
    {
        public static string szDisplayName = GlobalConstants.iSCSICaption;

        public delegate void RefreshDelegate();

        public iSCSIConnectionsNode(SnapDriveInstanceNode parent, SnapDriveServer svr)
            : base(svr)
        {
            this.HelpTopic = String.Format(@"{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_ISCSI_BASE_TOPIC);
            DisplayName = szDisplayName;
            ImageIndex = AppImages.I_ISCSIINITIATOR;
            SelectedImageIndex = AppImages.I_ISCSIINITIATOR;
            // Refresh is the only standard verb offered, and MMC delivers it through OnRefresh.
            EnabledStandardVerbs = StandardVerbs.Refresh;
        }

        /// <summary>
        /// Expanding and refreshing both rebuild the list from the server, so target nodes are not
        /// kept from one expansion to the next.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            base.OnExpand(status);
            Refresh();
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);
            Refresh();
        }

        /// <summary>
        /// Rebuilds the target nodes from the targets the server reports as connected.
        /// </summary>
        public override void Refresh()
        {
            // Invoke runs Refresh again on the snap-in's thread and waits for it, so Children is
            // only changed on that thread.
            if (SnapIn.InvokeRequired)
            {
                SnapIn.Invoke(new RefreshDelegate(Refresh));
                return;
            }
            try
            {
                List<SDConnectedISCITarget> targets;
                IISCSIFabricServiceFactory.CreateInstance(server).channel.EnumerateConnectedTargets(server.HostName, out targets);
                // The old children are cleared only after the service call has returned, so a
                // failed enumeration keeps the previous target nodes; a null list leaves the node
                // with no children.
                Children.Clear();
                if (targets != null)
                {
                    foreach (SDConnectedISCITarget target in targets)
                        Children.Add(new iSCSITargetNode(server, target));
                }
            }
            catch (Exception e)
            {
                // SDExceptionHandler turns the exception into a result, and its message is shown
                // with the node's caption as title.
                SDExceptionHandler handler = new SDExceptionHandler(e);
                XtraMessageBoxEx.Show(handler.sdResult._message, szDisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
