/*
 * Form view for a target node. On initialization it finds its node, runs the base setup, then
 * casts the hosted control to iSCSITargetCtrl and fills it. A refresh of the view is forwarded to
 * the node, which in turn refreshes its parent connections node.
 */
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Microsoft.ManagementConsole;

using SDManagedResources;
using SDManagedInterfaces;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;


namespace SnapDriveSnapIn
{
    public class iSCSITargetView : SnapDriveGenericView
    {
        protected iSCSITargetNode iscsiTargetNode = null;
        protected iSCSITargetCtrl iscsiTargetCtrl = null;

        protected override void OnInitialize(AsyncStatus status)
        {
            // Get the target node
            iscsiTargetNode = this.ScopeNode as iSCSITargetNode;

            base.OnInitialize(status);

            // The cast throws if the hosted control is not an iSCSITargetCtrl.
            iscsiTargetCtrl = (iSCSITargetCtrl)Control;
            iscsiTargetCtrl.PopulateControls();
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);
            iscsiTargetNode.Refresh();
        }
    }
}
