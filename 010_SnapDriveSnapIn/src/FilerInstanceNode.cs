/*
 * Represents one managed storage system as a node in the management console tree. The constructor
 * names the node after the system, adds a form view for it and adds an action that asks the parent
 * storage systems node to remove this system.
 */
using Microsoft.ManagementConsole;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// A storage system under the storage systems node, with the action that removes it; its view
    /// is the storage systems list narrowed to it.
    /// </summary>
    public class FilerInstanceNode : SnapDriveGenericNode
    {
        /// <summary>
        /// The storage system this node stands for; handed back to the parent when the remove
        /// action runs.
        /// </summary>
        public StorageSystem storageSystem;

        public FilerInstanceNode(StorageSystem storageSystem, bool hideExpandIcon)
            : base(null, hideExpandIcon)
        {
            this.storageSystem = storageSystem;
            DisplayName = storageSystem.StorageSystemName;
            ImageIndex = 54;
            // The same image is used whether or not the node is selected.
            SelectedImageIndex = 54;

            FormViewDescription view = new FormViewDescription();
            view.DisplayName = storageSystem.StorageSystemName;
            view.ViewType = typeof(StorageSystemRootView);
            view.ControlType = typeof(StorageSystemRootCtrl);
            ViewDescriptions.Add(view);

            Microsoft.ManagementConsole.Action actionRemove = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionUnmanageStorageSystem, ActionItemConstants.actionUnmanageStorageSystem);
            actionRemove.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionRemove_Triggered);
            ActionsPaneItems.Add(actionRemove);
        }

        private void actionRemove_Triggered(object sender, ActionEventArgs e)
        {
            // If the parent is not a StorageSystemRootNode, the action does nothing.
            StorageSystemRootNode root = Parent as StorageSystemRootNode;
            if (root != null)
                root.RemoveStorageSystem(storageSystem);
        }
    }
}
