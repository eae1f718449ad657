/*
 * Hosts the instance node's form view. On initialization it finds its node and control and
 * subscribes Refresh to the node's eventRootRefresh, so node-side refreshes repopulate the control
 * from the node's server; shutdown unsubscribes it.
 */
using System;
using System.Windows.Forms;
using System.Security;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    public class SnapDriveInstanceView : SnapDriveGenericView
    {
        protected SnapDriveInstanceNode snapDriveInstanceNode;
        protected SnapDriveInstanceCtrl snapDriveInstanceCtrl;

        protected override void OnShutdown(SyncStatus status)
        {
            base.OnShutdown(status);

            if (snapDriveInstanceNode != null)
                snapDriveInstanceNode.eventRootRefresh -= new SnapDriveInstanceNode.RootRefreshDelegate(Refresh);
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            // Taken before base.OnInitialize; it is null when the scope node is another type, and
            // then no subscription is made.
            snapDriveInstanceNode = this.ScopeNode as SnapDriveInstanceNode;

            base.OnInitialize(status);

            try
            {
                snapDriveInstanceCtrl = (SnapDriveInstanceCtrl)this.Control;

                if (snapDriveInstanceNode != null)
                    snapDriveInstanceNode.eventRootRefresh += new SnapDriveInstanceNode.RootRefreshDelegate(Refresh);

                Refresh();
            }
            catch (System.Exception excep)
            {
                XtraMessageBox.Show(excep.Message);
            }
        }

        protected override void OnRefresh(AsyncStatus status)
        {
            base.OnRefresh(status);

            Refresh();
        }

        public void Refresh()
        {

            // Does nothing until OnInitialize has cast the control, so a refresh arriving before
            // that has no effect.
            if (snapDriveInstanceCtrl != null)
                snapDriveInstanceCtrl.PopulateControls(snapDriveInstanceNode.server); 

        }
    }//class SnapDriveInstanceView
}
