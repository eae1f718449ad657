/*
 * Keeps an MMC snap-in's root scope node in step with the shared SnapDriveServerManager: one
 * SnapDriveInstanceNode per managed server, plus a storage systems node. The constructors set the
 * icon, help topic and form view, and choose the manager instance, either by default or by remote
 * machine name. OnExpand builds the child nodes from the manager's server list, and
 * AddSnapDriveNode and RemoveSnapDriveNode change the manager and the children together. Both
 * changes end in Refresh, which moves onto the snap-in's thread and calls every handler subscribed
 * through eventRootRefresh. The busy flag set by SetBusy decides whether the actions pane items
 * are enabled.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SnapDriveSnapin.Resources;
using SDManagedInterfaces;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Root of the snap-in tree. Each child node stands for one managed server, apart from the
    /// storage systems node, and subscribers to eventRootRefresh are notified whenever the list changes.
    /// </summary>
    public class SnapDriveRootNode : SnapDriveGenericNode
    {
        public AsyncStatus m_AsyncStatus = null;
        public static int iEasterEggClick = 0;
        public static int iMaxEasterEggClickAllowed = 3;
        /// <summary>
        /// Set only in OnExpand, so it stays null until the node is first expanded, and
        /// AddStorageSystemFromLunList does nothing until then.
        /// </summary>
        public StorageSystemRootNode FilerManagementNode;
        public string m_strLocalServer = string.Empty; //keep the name of the local server as server is chosen form nonlocal selection

        public delegate void RootRefreshDelegate(); //root refresh event delegate
        /// <summary>
        /// Combined handler list behind eventRootRefresh, invoked by Refresh.
        /// </summary>
        private RootRefreshDelegate m_rootRefreshHandlers; //reference for event handler

        public event RootRefreshDelegate eventRootRefresh
        {
            add
            {
                // Adding or removing a delegate is a read-modify-write, so both accessors lock on
                // this instance to keep concurrent subscribers from losing each other's changes.
                lock (this)
                {
                    m_rootRefreshHandlers += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_rootRefreshHandlers -= value;
                }
            }
        }


        #region Constructor
        //**************************************************
        //Constructor
        //*****************************************************
        public SnapDriveRootNode()
        {
            // The result is only logged and does not change how the node is built.
            bool res = SDManagedInterfaces.WCFClientChannelBase.IsDomain();
            LogUtility.WriteLog("IsDomain returned value = " + res.ToString());
            // Help topic has the form "<help path>::/<topic>".
            string szHelpTopic = string.Format("{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_MULTI_SNAPDRIVES_TOPIC);
            this.HelpTopic = szHelpTopic;
            SnapDriveServerManager SDManager = SnapDriveServerManager.GetUniqueInstance();
            base.ImageIndex = (int)ServerImageFlag.SDSNAPINICON;
            base.SelectedImageIndex = (int)ServerImageFlag.SDSNAPINICON;
            base.DisplayName = "SnapDrive";
            // The action's text and tag are both actionManageServer, and triggering it opens the
            // server registration dialog through actionAdd_Triggered.
            Microsoft.ManagementConsole.Action manageServerAction = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionManageServer, ActionItemConstants.actionManageServer);
            manageServerAction.ImageIndex = (int)ServerImageFlag.MANAGE_SERVER;
            manageServerAction.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionAdd_Triggered);
            this.ActionsPaneItems.Add(manageServerAction);
            FormViewDescription fvd = new FormViewDescription();
            fvd.DisplayName = "SnapDrive";
            // Selecting this node makes MMC show a SnapDriveRootView hosting a SnapDriveRootCtrl,
            // and DefaultIndex 0 makes this single description the default.
            fvd.ViewType = typeof(SnapDriveRootView);
            fvd.ControlType = typeof(SnapDriveRootCtrl);

            this.ViewDescriptions.Add(fvd);
            this.ViewDescriptions.DefaultIndex = 0;
        }

        //**************************************************
        //Constructor based on remote Computer
        //*****************************************************
        public SnapDriveRootNode(string szRemoteComputerManagementMachineName)
        {
            // This constructor adds no actions pane item, so there is no manage-server action here
            // and ManageActionItemState has nothing to toggle.
            string szHelpTopic = string.Format("{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_MULTI_SNAPDRIVES_TOPIC);
            this.HelpTopic = szHelpTopic;
            // The manager is obtained by machine name here, while the rest of this class uses the
            // parameterless GetUniqueInstance().
            SnapDriveServerManager SDManager = SnapDriveServerManager.GetUniqueInstance(szRemoteComputerManagementMachineName);
            base.ImageIndex = (int)ServerImageFlag.SDSNAPINICON;
            base.SelectedImageIndex = (int)ServerImageFlag.SDSNAPINICON;
            base.DisplayName = "SnapDrive";

            FormViewDescription fvd = new FormViewDescription();
            fvd.DisplayName = "SnapDrive";
            fvd.ViewType = typeof(SnapDriveRootView);
            fvd.ControlType = typeof(SnapDriveRootCtrl);

            this.ViewDescriptions.Add(fvd);
            this.ViewDescriptions.DefaultIndex = 0;
        }
        #endregion constructor
        #region public function
        //**************************************************
        //Add storgae System into StorageSystemNode
        //*****************************************************
        public void AddStorageSystemFromLunList(SnapDriveServer svr)
        {
            if (FilerManagementNode != null)
            {
                FilerManagementNode.AddStorageSystemFromLunList(svr);
            }
        }

        #endregion public function
        #region private function
        //**************************************************
        //Add SnapDrive server Node 
        //*****************************************************
        private void actionAdd_Triggered(object sender, ActionEventArgs e)
        {
            // The form receives this node, and it is disposed explicitly once the modal call
            // returns.
            SDServerRegistrationForm pForm = new SDServerRegistrationForm(this);
            base.SnapIn.Console.ShowDialog(pForm);
            pForm.Dispose();
        }
        public void AddSnapDriveNode(String sNodeName, String sPort, bool bAddAllClusterNode)
        {
            string szMessage = string.Format("AddSnapDriveNode called server = {0} port = {1} bAddalcluster = {2}",
                sNodeName, sPort, bAddAllClusterNode);
            LogUtility.WriteLog(szMessage);
            // A server the manager already holds (each has a child node) is ignored. In that case
            // nothing is registered and no refresh is raised, so adding the same server twice has
            // no effect.
            SnapDriveServerManager SDManager = SnapDriveServerManager.GetUniqueInstance();
            if (SDManager.DoesServerExist(sNodeName) == false)
            {
                SnapDriveServer newServer = new SnapDriveServer(sNodeName, sPort);
                SDManager.AddServer(newServer, true);
                SnapDriveInstanceNode newSDNode = new SnapDriveInstanceNode(newServer, this, bAddAllClusterNode);
                this.Children.Add(newSDNode);
                // The name MMC_SNAPIN_MACHINE_NAME is the MMC shared data format for the machine a
                // node represents, so this item publishes the server's name with the new node.
                string szName = "MMC_SNAPIN_MACHINE_NAME";
                Microsoft.ManagementConsole.WritableSharedDataItem item = new Microsoft.ManagementConsole.WritableSharedDataItem(szName, false);
                // The name is encoded as UTF-16 with a trailing NUL, e.g. "srv1" becomes 10 bytes:
                // four two-byte characters plus a two-byte terminator.
                item.SetData(System.Text.Encoding.Unicode.GetBytes(newServer.ServerName+"\0"));
                
                newSDNode.SharedData.Add(item);
                
                // Subscribers are notified only when a server was actually added.
                Refresh();                
            }
        }

        //**************************************************
        //Remove Server Node 
        //*****************************************************
        public void RemoveSnapDriveNode(SnapDriveServer svr)
        {
            string szCaption = "Remove SnapDrive Server - " + svr.ServerName;
            // Nothing changes until the user answers Yes; No leaves the manager, cached clients
            // and child nodes as they were.
            DialogResult res = XtraMessageBox.Show("Are you sure you want to remove this server from the list of " +
            "SnapDrive servers currently managed?", szCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                SnapDriveServerManager SDManager = SnapDriveServerManager.GetUniqueInstance();
                // Order: the manager drops the server, subscribers are notified while the child
                // node is still in the tree, then cached clients and the instance list entry go,
                // and the scope node is removed last.
                SDManager.RemoveServer(svr, true);
                Refresh();
                RemoveSnapDriveClientFactoryEntry(svr.ServerName);
                SnapDriveInstanceList.GetUniqueInstance().RemoveSnapDriveInstance(svr.ServerName);
                foreach (ScopeNode child in Children)
                {
                    if (child is SnapDriveInstanceNode)
                    {
                        SnapDriveInstanceNode sdnode = (SnapDriveInstanceNode)child;
                        // Names are compared ignoring case, so "SRV1" matches a node for "srv1".
                        if (sdnode != null && String.Compare(sdnode.server.ServerName, svr.ServerName, true) == 0)
                        {
                            Children.Remove(child);
                            // Leaving right after Remove stops the enumeration of Children once
                            // the collection has changed, and only the first matching node is
                            // removed.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the client each factory holds for this server name and deletes its stored
        /// credential, so nothing for the name stays cached once the server leaves the list.
        /// </summary>
        private void RemoveSnapDriveClientFactoryEntry(string serverName)
        {
            LUNProvisioningClientFactory.RemoveClient(serverName);
            iGroupManagementClientFactory.RemoveClient(serverName);
            TransportProtocolClientFactory.RemoveClient(serverName);
            SnapVaultClientFactory.RemoveClient(serverName);
            SnapShotClientFactory.RemoveClient(serverName);
            IISCSIFabricServiceFactory.RemoveClient(serverName);
            PathManagementClientFactory.RemoveClient(serverName);
            VirtualServerManagementClientFactory.RemoveClient(serverName);
            CREDWRAPPER.CredentialDelete(serverName);
        }

        //**************************************************
        //Expand the SnapDrive root Node
        //*****************************************************
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                LogUtility.WriteLog("onexpand");
                SnapDriveServerManager SDManager = SnapDriveServerManager.GetUniqueInstance();
                SplashScreen.ShowSplashScreen();                
                // Each dictionary value is a SnapDriveServer, and every node is built with
                // bAddAllClusterNode false, whatever was passed when the server was first added.
                foreach (DictionaryEntry d in SDManager.snapDriveList)
                {
                    SnapDriveServer currentSXP = (SnapDriveServer)d.Value;;
                    LogUtility.WriteLog("inside loop " + currentSXP.ServerName);
                    SnapDriveInstanceNode newSDNode = new SnapDriveInstanceNode(currentSXP, this, false);
                    this.Children.Add(newSDNode);
                    string szName = "MMC_SNAPIN_MACHINE_NAME";
                    Microsoft.ManagementConsole.WritableSharedDataItem item = new Microsoft.ManagementConsole.WritableSharedDataItem(szName, false);
                    // The machine name is published in the same UTF-16, NUL-terminated form as in
                    // AddSnapDriveNode.
                    item.SetData(System.Text.Encoding.Unicode.GetBytes(currentSXP.ServerName + "\0"));
                    newSDNode.SharedData.Add(item);
                }
                // The storage systems node is added after all server nodes, is created anew on
                // each expand, and is the only child here that is not a SnapDriveInstanceNode.
                FilerManagementNode = new StorageSystemRootNode();
                this.Children.Add(FilerManagementNode);
                LogUtility.WriteLog("expand done");
                // Reached only when nothing above threw; on an exception the message goes to the
                // console and base.OnExpand is not called.
                base.OnExpand(status);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion private function

        #region iManagementNodeInterface_Functions
        //**************************************************
        //Busine State Set required to disable mmc toolbar at busy time
        //*****************************************************        
        public override void SetBusy(bool b)
        {
            // Setting the flag does not update the actions by itself; ManageActionItemState must
            // run afterwards to apply it.
            m_busy = b;
        }

        //*****************************************************
        //Actions enabled based on busy state
        //*****************************************************
        public override void ManageActionItemState()
        {
            foreach (Microsoft.ManagementConsole.Action action in ActionsPaneItems)
            {
                // Every action gets the same state: all enabled when idle, all disabled when busy.
                action.Enabled = !IsBusy();
            }
        }

        public override bool IsBusy()
        {
            return m_busy;
        }

        //*****************************************************
        //Operation Status Message Pop up
        //*****************************************************
        public override void SetOperationStatus(SDOperation operation)
        {
        }

        public override void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
        }
        #endregion iManagementNodeInterface_Functions

        #region RefreshNodeInterface
        //*****************************************************
        //Refresh Snapdrive SnapIn on F5
        //*****************************************************
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                // The base refresh runs first, then the root refresh subscribers are notified.
                base.OnRefresh(status);
                Refresh();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion RefreshNodeInterface

        #region refresh
        //*******************************************************
        //Refresh Root System
        //*******************************************************
        public delegate void RefreshDelegate();
        public override void Refresh()
        {
            try
            {
                // When called from another thread, Invoke re-enters Refresh on the snap-in's
                // thread, where the else branch raises the event, so handlers run on that thread.
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new RefreshDelegate(Refresh));
                }
                else
                {
                    // Null when no handler is subscribed, in which case nothing is raised.
                    if (m_rootRefreshHandlers != null)
                    {
                        // Notify everybody
                        m_rootRefreshHandlers();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from a handler or from Invoke is shown in a message box instead of
                // reaching the caller.
                XtraMessageBox.Show(e.Message);
            }
        }
        #endregion refresh
    }

}
