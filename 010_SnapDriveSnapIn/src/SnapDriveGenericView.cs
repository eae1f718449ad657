using Microsoft.ManagementConsole;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Base of the snap-in's result views: tells the scope node whether its view is open.
    /// </summary>
    public class SnapDriveGenericView : FormView
    {
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            SnapDriveGenericNode node = ScopeNode as SnapDriveGenericNode;
            if (node != null)
                node.bViewClosed = false;
        }

        protected override void OnShutdown(SyncStatus status)
        {
            SnapDriveGenericNode node = ScopeNode as SnapDriveGenericNode;
            if (node != null)
                node.bViewClosed = true;
            base.OnShutdown(status);
        }
    }
}
