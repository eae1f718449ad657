using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.ManagementConsole;
using System.Windows.Forms;
using System.ComponentModel;
using SDManagedInterfaces;
using SDManagedAdaptor;
using SDManagedResources;
using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// This class defines the root node that holds the storage system nodes
    /// </summary>
    public class StorageSystemRootNode : SnapDriveGenericNode
    {
        // Delegate that is used for the views refresh
        public delegate void RootRefreshDelegate();

        /// <summary>
        /// Raised by Refresh on the snap-in thread; each StorageSystemRootView subscribes in
        /// OnInitialize and unsubscribes in OnShutdown.
        /// </summary>
        public event RootRefreshDelegate eventRootRefresh;

        public StorageSystemRootNode()
        {
            string szHelpFilePath = string.Format("{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_STORAGE_SYSTEM_MGMT);
            HelpTopic = szHelpFilePath;
            
            DisplayName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_STORAGES_STORAGE_356");
            this.ImageIndex = 54;
            this.SelectedImageIndex = 54;
            
            // Adding views
            FormViewDescription mainView = new FormViewDescription();
            mainView.DisplayName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_STORAGES_STORAGE_356");
            mainView.ViewType = typeof(StorageSystemRootView);
            mainView.ControlType = typeof(StorageSystemRootCtrl);
            ViewDescriptions.Add(mainView);
            ViewDescriptions.DefaultIndex = 0;


            ((SnapDriveGenericNode)this).ActionsPaneHelpItems.Clear();

            ((SnapDriveGenericNode)this).ActionsPaneItems.Clear();

            // The manage action exists only on a local console; remotely the actions pane stays
            // empty, so ManageActionItemState has nothing to toggle.
            if (!SnapDriveServerManager.GetUniqueInstance().IsRemoteMMC())
            {
                Microsoft.ManagementConsole.Action actionAddStorageSystem = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionManageStorageSystem, ActionItemConstants.actionManageStorageSystem);
                actionAddStorageSystem.ImageIndex = 54;
                actionAddStorageSystem.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionAddStorageSystem_Triggered);
                ActionsPaneItems.Add(actionAddStorageSystem);
            }
        }

        // Called when edit is clicked on actions pane
        private void actionAddStorageSystem_Triggered(object sender, ActionEventArgs e)
        {
            // The form receives this node and is disposed as soon as the modal dialog closes,
            // whatever the operator chose.
            StorageSystemRegistrationForm srt = new StorageSystemRegistrationForm(this);
            SnapIn.Console.ShowDialog(srt);
            srt.Dispose();

        }

        /// <summary>
        /// This function returns true if the storage system already exists
        /// </summary>
        /// <param name="szServerName">server name</param>
        /// <returns></returns>
        public bool DoesStorageSystemExist(string szServerName)
        {
            StorageSystemManager storageManager = StorageSystemManager.GetUniqueInstance();
            return storageManager.DoesStorageSystemExist(szServerName);
        }

        /// <summary>
        /// This function removes a Storage System from the list
        /// </summary>
        /// <param name="storageSystem"></param>
        public void RemoveStorageSystem(StorageSystem storageSystem)
        {
            string title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_STORAGES_REMOVES_359") + storageSystem.StorageSystemName;
            System.Windows.Forms.DialogResult ret = XtraMessageBox.Show(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_STORAGES_AREYOUS_55"), title,
                                                           MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret == DialogResult.Yes)
            {
                StorageSystemManager storageManager = StorageSystemManager.GetUniqueInstance();
                // The manager entry goes first, then the views refresh, then the scope child is
                // dropped; answering No leaves all three untouched.
                storageManager.RemoveStorageSystem(storageSystem, true);
                Refresh();

                FilerInstanceNode storagesysytemNode;
                // Only the first child whose name matches, ignoring case, is removed; the break
                // ends enumeration right after Children changes.
                foreach (ScopeNode scopenode in Children)
                {             
                    if (scopenode is FilerInstanceNode)
                    {
                        storagesysytemNode = (FilerInstanceNode)scopenode;
                        if (storagesysytemNode != null)
                        {
                            if (String.Compare(storagesysytemNode.storageSystem.StorageSystemName, storageSystem.StorageSystemName, true) == 0)
                            {
                                Children.Remove(scopenode);
                                break;
                            }
                        }


                    }
                }
               
            }
            return;
        }

        /// <summary>
        /// This function adds a storage system.
        /// </summary>
        /// <param name="szServerName">Name of the server.</param>
        /// <returns></returns>
        public bool AddStorageSystem(string szServerName)
        {
            // Returns false without touching the manager or the tree when the name is already
            // registered; returns true only after the manager entry, the child node and a view
            // refresh.
            bool ret = DoesStorageSystemExist(szServerName);
            if (ret)
            {
                // Storage system already exists in the database, cannot add it again
                return false;
            }
            // Created an instance of the storage system
            StorageSystem storageSystem = new StorageSystem(szServerName);
            //Add the Storage system in the MMC database
            StorageSystemManager storageManager = StorageSystemManager.GetUniqueInstance();
            storageManager.AddStorageSystem(storageSystem, true);
            // Create an instance of FilerInstanceNode and Add it to the children list
            FilerInstanceNode filerInstanceNode = new FilerInstanceNode(storageSystem, true);
            Children.Add(filerInstanceNode);

           Refresh();
            return true;
        }
        /// <summary>
        /// This function adds a storage system from list of LUNs
        /// </summary>
        /// <param name="svr"></param>
        public void AddStorageSystemFromLunList(SnapDriveServer svr)
        {
            if (svr == null)
                return;
            List<VDInfo> luns = svr.Lunlist;
            // Each filer name is collected once, with case-sensitive matching; for example, LUNs
            // on A, A and B give two names.
            List<string> svrlist = new List<string>();
            if (luns != null)
            {
                foreach (VDInfo v in luns)
                {

                    if (!svrlist.Contains(v.szFilerName))
                    {
                        svrlist.Add(v.szFilerName);
                    }

                }
            }
            bool bret;
            foreach (string str in svrlist)
            {
                // Names the manager already knows are skipped, so calling this again for the same
                // server adds no second entry.
                bret = DoesStorageSystemExist(str);
                if (bret == false)
                {

                    // Create an instance of the storage system
                    StorageSystem storageSystem = new StorageSystem(str);
                    //Add the Storage system in the MMC database
                    StorageSystemManager storageManager = StorageSystemManager.GetUniqueInstance();
                    storageManager.AddStorageSystem(storageSystem, true);
                    // Create an instance of FilerInstanceNode and Add it to the children list
                    FilerInstanceNode filerInstanceNode = new FilerInstanceNode(storageSystem, true);
                    Children.Add(filerInstanceNode);
                }
            }

            // One refresh after all additions; it runs even when the LUN list is null or empty,
            // but not when svr is null.
            Refresh();
        }
        
        /// <summary>
        /// This function defines the OnExpand handler
        /// </summary>
        /// <param name="status">AsyncStatus parameter</param>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                LogUtility.WriteLog("StorageSystemRootNode onexpand");

                StorageSystemManager storageSystemManager = StorageSystemManager.GetUniqueInstance();

                StorageSystem storageSystem;
                FilerInstanceNode storageSystemNode;

                // A child node is created for every entry in the manager's list that has none yet
                // (those seen in a LUN list before the first expand have one), and each entry
                // value must be a StorageSystem for the cast to succeed.
                foreach (System.Collections.DictionaryEntry de in storageSystemManager.storageSystemList)
                {
                    storageSystem = (StorageSystem)de.Value;
                    if (Children.Contains(storageSystem.StorageSystemName))
                        continue;
                    LogUtility.WriteLog("inside Storage System loop " + storageSystem.StorageSystemName);
                    // Create an instance of FilerInstanceNode and Add it to the children list
                    storageSystemNode = new FilerInstanceNode(storageSystem, true);
                    Children.Add(storageSystemNode);
                }

                LogUtility.WriteLog("StorageSystemRootNode expand done");

                base.OnExpand(status);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

        }

        public override void SetBusy(bool b)
        {
            m_busy = b;
        }
        /// <summary>
        /// Every action is enabled only while the node is not busy; SetBusy alone does not update
        /// them.
        /// </summary>
        public override void ManageActionItemState()
        {
            foreach (Microsoft.ManagementConsole.Action action in this.ActionsPaneItems)
            {
                action.Enabled = !IsBusy();
            }
        }
        public override bool IsBusy()
        {
            return m_busy;
        }
        /// <summary>
        /// Operation status and callback messages are ignored by this node.
        /// </summary>
        public override void SetOperationStatus(SDOperation operation)
        {

            // do nothing

        }
        public override void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            // do nothing

        }

        /// <summary>
        /// This function calls Refresh
        /// </summary>
        /// <param name="status">AsyncStatus parameter from OnRefresh</param>
        protected override void OnRefresh(AsyncStatus status)
        {
            // Exceptions here go to console output and are not rethrown; Refresh shows its own
            // errors in a message box.
            try
            {
                base.OnRefresh(status);
                Refresh();

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }



        }

        public delegate void RefreshDelegate();
        public override void Refresh()
        {
            // Errors raised by the view handlers are shown to the operator in a message box
            // instead of propagating.
            try
            {
                //This function should execute on main thread
                if (SnapIn.InvokeRequired)
                {
                    // Invoke blocks until Refresh has run on the snap-in thread, where that call
                    // raises the event; the return stops the event being raised a second time from
                    // the calling thread.
                    SnapIn.Invoke(new RefreshDelegate(Refresh));
                    return;
                }

                //fire an event to refresh the views
                if (eventRootRefresh != null)
                    eventRootRefresh();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
        }



    }

    /// <summary>
    /// This class defines the main view for the result pane
    /// </summary>
    public class StorageSystemRootView : SnapDriveGenericView
    {
        /// <summary>
        /// Data members
        /// </summary>
        protected StorageSystemRootNode storageSystemRootNode = null;
        protected StorageSystemRootCtrl storageSystemRootCtrl = null;

        /// <summary>
        /// This function is called when the view is closed or destroyed
        /// </summary>
        /// <param name="status"></param>
        protected override void OnShutdown(SyncStatus status)
        {
            base.OnShutdown(status);

            //un-registers for event
            if (storageSystemRootNode != null)
            {
                // Delegate removal matches by target and method, so a new delegate over this
                // view's Refresh detaches the one added in OnInitialize.
                storageSystemRootNode.eventRootRefresh -= new StorageSystemRootNode.RootRefreshDelegate(Refresh);
            }
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            // The node is captured first; Control is read only after the base call has allocated
            // it.
            storageSystemRootNode = ScopeNode as StorageSystemRootNode;
            // This call allocates the control for viewing
            base.OnInitialize(status);
            storageSystemRootCtrl = (StorageSystemRootCtrl)this.Control;

            //this line registers for event on the selected node
            if (storageSystemRootNode != null)
            {
                storageSystemRootNode.eventRootRefresh += new StorageSystemRootNode.RootRefreshDelegate(Refresh);
            }
        }

        /// <summary>
        /// This function refreshes the GUI controls
        /// </summary>

        public void Refresh()
        {
            if (storageSystemRootCtrl != null)
            {
                storageSystemRootCtrl.PopulateControls();
            }
        }

        /// <summary>
        /// This function is called when the view is refreshed
        /// </summary>
        /// <param name="status"></param>
        protected override void OnRefresh(AsyncStatus status)
        {

            Refresh();
            base.OnRefresh(status);

        }

    } // End of class
} // End of namespace
