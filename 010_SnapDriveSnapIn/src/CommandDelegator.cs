/*
 * Base for snap-in commands bound to one SnapDrive server. The constructor looks up that server's
 * instance node and wires both events to its disk root node, so derived commands report status and
 * messages there. Subclasses implement Execute and return whether the operation ran.
 */
namespace SnapDriveSnapIn
{
    public abstract class CommandDelegator
    {
        protected SDManagedInterfaces.SnapDriveServer server;
        public event SetOperationStatus SetOperationStatus;
        public event CallbackMessage CallbackMessage;

        /// <summary>
        /// Raised without a null check; the subscription made in the constructor keeps the event
        /// non-empty.
        /// </summary>
        protected virtual void Fire_SetOperationStatus(SDOperation op)
        {
            SetOperationStatus(op);
        }

        protected virtual void Fire_CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            CallbackMessage(operation, sMachineName, sMessage);
        }

        public CommandDelegator(SDManagedInterfaces.SnapDriveServer svr)
        {
            SnapDriveInstanceNode node = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(svr.ServerName);
            SetOperationStatus += new SetOperationStatus(node.SnapDriveDiskRootNode.SetOperationStatus);
            CallbackMessage += new CallbackMessage(node.SnapDriveDiskRootNode.CallbackMessage);
            server = svr;
        }
        public abstract bool Execute();
    }
}
