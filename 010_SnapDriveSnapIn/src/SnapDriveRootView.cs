/*
 * Result-pane view for SnapDriveRootNode that repopulates its SnapDriveRootCtrl whenever the node
 * raises eventRootRefresh or MMC asks for a refresh.
 */
using Microsoft.ManagementConsole;

namespace SnapDriveSnapIn
{
    public class SnapDriveRootView : SnapDriveGenericView
    {
        protected SnapDriveRootNode snapDriveRootNode;
        protected SnapDriveRootCtrl snapDriveRootCtrl;

        public SnapDriveRootView()
        {
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            // The node is captured before base.OnInitialize and the control cast after it. If the
            // scope node is another type, no refresh handler is attached.
            snapDriveRootNode = ScopeNode as SnapDriveRootNode;
            base.OnInitialize(status);
            snapDriveRootCtrl = (SnapDriveRootCtrl)Control;
            if (snapDriveRootNode != null)
            {
                snapDriveRootNode.eventRootRefresh += new SnapDriveRootNode.RootRefreshDelegate(Refresh);
            }
        }

        protected override void OnShutdown(SyncStatus status)
        {
            base.OnShutdown(status);
            if (snapDriveRootNode != null)
            {
                // A new delegate removes the earlier subscription because delegates compare equal
                // by target and method.
                snapDriveRootNode.eventRootRefresh -= new SnapDriveRootNode.RootRefreshDelegate(Refresh);
            }
        }

        public void Refresh()
        {
            if (snapDriveRootCtrl != null)
            {
                snapDriveRootCtrl.PopulateControls();
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            Refresh();
            base.OnRefresh(status);
        }

        protected override void OnShow()
        {
            base.OnShow();
            SnapDriveRootNode.iEasterEggClick = 0;
        }
    }
}
