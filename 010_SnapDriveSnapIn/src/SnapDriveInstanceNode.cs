/*
 * Represents one managed server as a console scope node. Construction starts initialization,
 * usually on a worker thread, which connects to the server's service, loads its information and
 * reports two-step progress on a status object. It then builds either the full action pane with
 * child nodes, or a reduced action set if the connect failed. Every step that touches the console
 * tree or action pane re-enters itself through SnapIn.Invoke when called off the UI thread.
 * Refreshing the node clears its actions and children and reruns the same initialization, while
 * Refresh() broadcasts to subscribed views; small helper classes at the end turn initiator and
 * protocol values into display strings.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Security;
using System.Runtime.CompilerServices;
using Microsoft.ManagementConsole;
using Microsoft.Win32;
using System.Threading;
using DevExpress.XtraEditors;
using SDResource = SDManagedResources.SDResourceAccessor;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    [Microsoft.ManagementConsole.NodeTypeAttribute("{D1D4618F-A796-459a-B10D-72D390DE1090}", Description = "SnapDrive InstanceNode")]
    public class SnapDriveInstanceNode : SnapDriveGenericNode
	{
        /// <summary>
        /// Set once the user accepts the grace-period license dialog in CheckLicenseInfo, so that
        /// dialog is offered at most once per node object.
        /// </summary>
        private bool bCheckedForExpiration = false;

        /// <summary>
        /// True only after Initialize has loaded server data without an exception; Initialize's
        /// finally block and AddChildNodes choose the full or the failed setup from it, and PreInit
        /// resets it to false before every initialization or refresh.
        /// </summary>
        bool bInitialized = false;
        SnapDriveDiskRootNode snapDriveDiskRootNode = null;
        iSCSIConnectionsNode nodeISCSIManagement = null;
        SnapDriveRootNode rootNode = null;
        /// <summary>
        /// Guards the one-time registration of the form view description, so repeated
        /// AddActionItems calls after refreshes do not add duplicate views; Initialize also uses it
        /// to refresh an existing view after a failed connect.
        /// </summary>
        private bool viewexists = false;
        public AsyncStatus m_AsyncStatus;
        /// <summary>
        /// Progress status started in PreInit, advanced by Initialize through steps 0, 1 and 2 of
        /// 2, and completed by PopulateServerData.
        /// </summary>
        public CustomStatus status = new CustomStatus();

        /// <summary>
        /// Initialization begins at once, so the node appears with a provisional name and a running
        /// status before server data arrives; bAddAllClusterNode is passed on to decide whether
        /// sibling cluster nodes are added.
        /// </summary>
        public SnapDriveInstanceNode(SnapDriveServer svr, SnapDriveRootNode rootnode, bool bAddAllClusterNode)
            : base(svr)
        {
            rootNode = rootnode;
            
            // Help file Information
            string strHelpTopic = string.Format("{0}::/{1}", HelpConstants.GetHelpPathName(), HelpConstants.IDS_MAIN_TOPIC);
            base.HelpTopic = strHelpTopic;

            PreInit(true, bAddAllClusterNode);
        }

        /// <summary>
        /// Shared by the constructor and OnRefresh. With bnewThread true, Initialize runs on a new
        /// thread and this call returns at once; with false, Initialize runs inline and always
        /// receives false, so no cluster nodes are added on that path whatever bAddAllClusterNode
        /// says.
        /// </summary>
        private void PreInit(bool bnewThread,bool bAddAllClusterNode)
        {
            bInitialized = false;

            this.ImageIndex = 89;
            this.SelectedImageIndex = 89;

            // Provisional name, kept until PopulateServerData replaces it with the plain server
            // name or the name plus " (Local)".
            this.DisplayName = this.server.ServerName + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CONNECT_29");
	        // Started before Initialize runs so that its ReportProgress calls apply to an active
	        // status.
	        this.status.Start(this);
            this.status.Title = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_STATUS_298");
	        

            if (bnewThread)
            {
                Thread thread = new Thread(Initialize);
                // The worker copies the caller's culture and UI culture so resource strings loaded
                // during initialization use the same language as the console thread.
                thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                // Boxes the flag as the object argument that Initialize unboxes.
                thread.Start(bAddAllClusterNode);
            }
            else
	            Initialize(false);
        }
        /// <summary>
        /// Opens the notification settings dialog for this server; any exception while creating or
        /// showing it is shown in a message box, and the dialog is disposed in every case.
        /// </summary>
        private void actionSDNotification_Triggered(
            object sender,
            ActionEventArgs e
            )
        {
            NotificationSettings SDNotificationSettingsDlg = null;
            try
            {
                SDNotificationSettingsDlg = new NotificationSettings(this.server);
                ShowDialog(SDNotificationSettingsDlg);
            }
            catch (System.Exception excpt)
            {
                XtraMessageBoxEx.Show(excpt.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (SDNotificationSettingsDlg != null)
                    SDNotificationSettingsDlg.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as the notification handler, for the license dialog.
        /// </summary>
        private void actionSDLicenses_Triggered(
            object sender,
            ActionEventArgs e
            )
        {
            SnapDriveLicenseForm SDLicenses = null;
            try
            {
                SDLicenses = new SnapDriveLicenseForm(server);
                ShowDialog(SDLicenses);
            }
            catch (System.Exception excpt)
            {
                XtraMessageBoxEx.Show(excpt.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (SDLicenses != null)
                    SDLicenses.Dispose();
            }
        }

        public delegate void AddClusterNodesDelegate();
        /// <summary>
        /// Adds a scope node under the root for each other node listed in the server's cluster
        /// information, running on the UI thread. Example: with nodes A, B and C and a HostName of
        /// b, the loop adds A and C, since the comparison ignores case. A node whose existence
        /// check or addition throws is logged and skipped, and the loop goes on with the next one.
        /// </summary>
        public void AddClusterNodes()
        {
            if (this.SnapIn.InvokeRequired)
            {
                this.SnapIn.Invoke(new AddClusterNodesDelegate(AddClusterNodes), (object[])null);
                return;
            }

            try
            {
                LogUtility.WriteLog("AddClusterNodes called total count = " + server.sysInfo.ulNumNodes);
                for (int j = 0; j < server.sysInfo.ulNumNodes; j++)
                {
                    LogUtility.WriteLog("AddClusterNodes called for server = " + server.sysInfo.Buffer[j].szNodeName);
                    if (String.Compare(this.server.HostName, server.sysInfo.Buffer[j].szNodeName, true) != 0)
                    {	// Don't add the current local computer
                        try
                        {
                            // Called before adding, so a server name it throws for never reaches
                            // AddSnapDriveNode; its return value is not used.
                            SnapDriveServerManager.GetUniqueInstance().DoesServerExist(server.sysInfo.Buffer[j].szNodeName);
                            // The sibling node gets this server's port number.
                            rootNode.AddSnapDriveNode(server.sysInfo.Buffer[j].szNodeName,server.PortNo,false);
                        }
                        catch (System.Exception excpt)
                        {
                            LogUtility.WriteLog("AddClusterNodes nodes returned an error = " + excpt.Message);
                        }
                    }
                }
            }
            catch (System.Exception excpt)
            {
                LogUtility.WriteLog("AddClusterNodes nodes returned an error = " + excpt.Message);
            }
            finally
            {
                LogUtility.WriteLog("AddClusterNodes finished execution");
            }
        }
        public delegate void InitializeDelegate(Object data);

        /// <summary>
        /// Connects to the SnapDrive service and loads the server information.
        /// </summary>
        /// <param name="data">Whether the other cluster nodes are to be added as well.</param>       
        private void Initialize(Object data)
        {
            bool bAddAllClusterNode = false;
            // data must be a boxed bool; the unboxing sits outside the try, so any other value
            // throws before any logging or status update.
            bAddAllClusterNode = (bool)data;
            LogUtility.WriteLog(String.Concat("Initialize called for server = ", this.server.ServerName, " Allclusternode = ", bAddAllClusterNode));
            try
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
                LogUtility.WriteLog("Connecting to SnapDrive Server");

                // Progress is reported as step 0 of 2 here, 1 of 2 before populating, and 2 of 2
                // once connected.
                status.ReportProgress(0, 2, "Connecting to SnapDrive Server");
                LogUtility.WriteLog("GetServerInformation called");
                this.server.proxyServer.Initialize();
                this.server.ValidateConnction();
                SDResult sdResult = this.server.GetServerInformation(!bAddAllClusterNode);
                //Check the return value before continuing.
                SDResult.CheckSDResult(sdResult);
                LogUtility.WriteLog("before PopulateServerData");

                status.ReportProgress(1, 2, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_INITIAL_164"));
                PopulateServerData();
                LogUtility.WriteLog("after PopulateServerData");
                status.ReportProgress(2, 2, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CONNECT_74"));
                bInitialized = true;
                // Broadcasts to subscribed views so they repopulate from the freshly loaded data.
                Refresh();

                //only if cluster machines then go in.
                if (this.server.bClusterNode)
                {
                    if (bAddAllClusterNode)
                    {
                        GaldaLor.SnapManager.LogUtility.WriteLog("Calling the AddClusterNodes to add other cluster nodes..");
                        AddClusterNodes();
                    }
                }
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
                // Runs after a failed connect as well, so the display name and status are still
                // brought up to date.
                PopulateServerData();
            }
            finally
            {
                // Exactly one setup runs: the full action pane and child nodes on success, or the
                // reduced action set on failure, after which an existing view is refreshed to show
                // the failed state.
                if (bInitialized)
                {
                    AddActionItems();
                    AddChildNodes();
                }
                else
                {
                    AddFailedActionItems();
                    if (viewexists == true)
                    {
                        Refresh();
                    }
                }
            }
        }

        public delegate void AddFailedActionItemsDelegate();
        /// <summary>
        /// Builds the action pane for a server that failed to initialize. In a remote console only
        /// the splash screen is closed. Otherwise Refresh is enabled so the user can rerun
        /// initialization; a non-local server, whose name differs from this machine's name ignoring
        /// case, also gets an unmanage action, while a local one closes the splash instead.
        /// </summary>
        public void AddFailedActionItems()
        {        
            if (this.SnapIn.InvokeRequired)
            {
                this.SnapIn.Invoke(new AddFailedActionItemsDelegate(AddFailedActionItems), (object[])null);
                return;
            }

            GaldaLor.SnapManager.LogUtility.WriteLog("AddFailedActionItems called");
            bool islocal = false;
            string strMachinename = System.Environment.MachineName;
            if (String.Compare(this.server.ServerName, strMachinename, true) == 0)
            {
                islocal = true;
            }


            if (SDManagedInterfaces.SnapDriveServerManager.GetUniqueInstance().IsRemoteMMC())
            {
                SplashScreen.CloseSplash();
            }
            else
            {
                this.EnabledStandardVerbs = StandardVerbs.Refresh;
                if (islocal == false)
                {
                    Microsoft.ManagementConsole.Action actionObj = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionUnmanageServer, ActionItemConstants.actionUnmanageServer);
                    actionObj.ImageIndex = 50;
                    actionObj.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionUnManage_Triggered);
                    ActionsPaneItems.Add(actionObj);
                }
                else
                {
                    SplashScreen.CloseSplash();
                }
            }
            GaldaLor.SnapManager.LogUtility.WriteLog("AddFailedActionItems finished");
        }

        public delegate void AddActionItemsDelegate();
        /// <summary>
        /// Rebuilds the full action pane after a successful connect, clearing earlier items first
        /// so that refreshes do not stack duplicates. Unmanage is offered only for a non-local
        /// server outside a remote console. Notification, license, info and transport-protocol
        /// actions are always added, and virtual-server login only for a guest OS. The form view is
        /// registered once, guarded by viewexists.
        /// </summary>
        public void AddActionItems()
        {            
            if (this.SnapIn.InvokeRequired)
            {
                this.SnapIn.Invoke(new AddActionItemsDelegate(AddActionItems), (object[])null);
                return;
            }

            this.ActionsPaneItems.Clear();
            this.ActionsPaneHelpItems.Clear();
            this.SubItemDisplayNames.Clear();
            this.EnabledStandardVerbs = StandardVerbs.Refresh;
            if (SDManagedInterfaces.SnapDriveServerManager.GetUniqueInstance().IsRemoteMMC())
            {
                SplashScreen.CloseSplash();
            }
            else if (this.server.LocalMachine == false)
            {
                Microsoft.ManagementConsole.Action actionObj1 = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionUnmanageServer, ActionItemConstants.actionUnmanageServer);
                actionObj1.ImageIndex = 50;
                actionObj1.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionUnManage_Triggered);
                ActionsPaneItems.Add(actionObj1);
            }
            else
            {

                SplashScreen.CloseSplash();
            }
            GaldaLor.SnapManager.LogUtility.WriteLog("after display name");
			Microsoft.ManagementConsole.Action actionObj6 = new Microsoft.ManagementConsole.Action(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_NOTIFICA_NOTIFIC_316"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_NOTIFICA_NOTIFIC_316"));
            actionObj6.ImageIndex = 47;
            ActionsPaneItems.Add(actionObj6);
            actionObj6.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionSDNotification_Triggered);

            Microsoft.ManagementConsole.Action actionObj5 = new Microsoft.ManagementConsole.Action("SnapDrive Licenses", "SnapDrive Licenses");
            actionObj5.ImageIndex = 48;
            ActionsPaneItems.Add(actionObj5);
            actionObj5.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionSDLicenses_Triggered);

            Microsoft.ManagementConsole.Action actionObj7 = new Microsoft.ManagementConsole.Action("SnapDrive Info", "SnapDrive Info");
            actionObj7.ImageIndex = 51;
            actionObj7.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionSDInfo_Triggered);
            ActionsPaneItems.Add(actionObj7);
            
            Microsoft.ManagementConsole.Action actionObj8 = new Microsoft.ManagementConsole.Action(SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_TRANSPO_371"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_TRANSPO_371"));
            actionObj8.ImageIndex = 93;
            ActionsPaneItems.Add(actionObj8);
            actionObj8.Triggered +=new Microsoft.ManagementConsole.Action.ActionEventHandler(actionConnectionProtocol_Triggered);

            if (this.server.IsGuestOs)
            {
                Microsoft.ManagementConsole.Action actionObj9 = new Microsoft.ManagementConsole.Action("VirtualCenter or ESX Server Login Settings", "VirtualCenter or ESX Server Login Settings");
                actionObj9.ImageIndex = 93;
                ActionsPaneItems.Add(actionObj9);
                actionObj9.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(actionVirtualServerManagement_Triggered);
            }
            if (viewexists == false)
            {
                FormViewDescription formviewDescription = new FormViewDescription();
                formviewDescription.DisplayName = this.server.ServerName;
                formviewDescription.ViewType = typeof(SnapDriveInstanceView);
                formviewDescription.ControlType = typeof(SnapDriveInstanceCtrl);
                ViewDescriptions.Add(formviewDescription);
                ViewDescriptions.DefaultIndex = 0;
                viewexists = true;
            }
            GaldaLor.SnapManager.LogUtility.WriteLog("beore registry settings.");
        }

        public delegate void AddChildNodesDelegate();
        /// <summary>
        /// Registers this node by server name in the shared instance list, then creates the disk
        /// root node and, when iSCSI is installed, the iSCSI connections node. Does nothing unless
        /// bInitialized is set, and failures are logged rather than thrown. OnRefresh clears
        /// Children before reinitializing, so these nodes are created afresh each time.
        /// </summary>
        public void AddChildNodes()
        {
            try
            {
                if (this.SnapIn.InvokeRequired)
                {
                    this.SnapIn.Invoke(new AddChildNodesDelegate(AddChildNodes), (object[])null);
                    return;
                }
                
                if (bInitialized)
                {
                    SnapDriveInstanceList.GetUniqueInstance().AddSnapDriveInstance(this.server.ServerName, this);
                    snapDriveDiskRootNode = new SnapDriveDiskRootNode((SnapDriveInstanceNode)this, this.server);
                    this.Children.Add(snapDriveDiskRootNode);
                    if (this.server.ISCSIInstalled)
                    {
                        nodeISCSIManagement = new iSCSIConnectionsNode(this, this.server);
                        this.Children.Add(nodeISCSIManagement);
                    }
                }
            }
            catch (System.Exception excpt)
            {
                LogUtility.WriteLog("AddChildNodes failed reason = " + excpt.Message);
            }
        }

        public delegate void PopulateServerDataDelegate();
        /// <summary>
        /// Refreshes the parent root node, completes the progress status and sets the final display
        /// name. The parent must be a SnapDriveRootNode; any other type makes the cast throw, and
        /// that is logged. With no parent yet nothing happens, and the status is not completed
        /// either.
        /// </summary>
        public void PopulateServerData()
        {
            try
            {
                if (this.SnapIn.InvokeRequired)
                {
                    this.SnapIn.Invoke(new PopulateServerDataDelegate(PopulateServerData), (object[])null);
                    return;
                }
                SnapDriveRootNode rootnode = (SnapDriveRootNode)this.Parent;

                if (rootnode != null)
                {
                    rootnode.Refresh();
                    status.Complete("", true);
                    
                    if (this.server.LocalMachine == true)
                    {
                        this.DisplayName = this.server.ServerName + " (Local)";
                    }
                    else
                        this.DisplayName = this.server.ServerName;
                }
            }
            catch (System.Exception excpt)
            {
                LogUtility.WriteLog("PopulateServerData failed reason = " + excpt.Message);
            }
        }

        private void actionConnectionProtocol_Triggered(
            object sender,
            ActionEventArgs e
            )
        {
            TransportProtocolSettingsForm TPsettings = null;
            try
            {
                TPsettings = new TransportProtocolSettingsForm(this.server);
                ShowDialog(TPsettings);
            }
            catch (System.Exception excpt)
            {
                XtraMessageBoxEx.Show(excpt.Message,GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (TPsettings != null)
                    TPsettings.Dispose();
            }
        }

        private void actionVirtualServerManagement_Triggered(
            object sender,
            ActionEventArgs e
            )
        {
            ESXRootCredentialDialog CredentialDialog = null;
            try
            {
                CredentialDialog = new ESXRootCredentialDialog(this.server);
                ShowDialog(CredentialDialog);
            }
            catch (System.Exception excpt)
            {
                XtraMessageBoxEx.Show(excpt.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (CredentialDialog != null)
                    CredentialDialog.Dispose();
            }
        }

        /// <summary>
        /// Returns false only when the queried module is the main module and the server reports it
        /// unlicensed; every other module and status returns true. Before that, during the grace
        /// period and until the reminder is confirmed on this node, it may show a notification
        /// dialog and, if asked to remind later, writes a new reminder time back through the
        /// provisioning service.
        /// </summary>
        public bool CheckLicenseInfo(SDManagedInterfaces.M_EModuleName moduleName)
        {
            if ((this.server.Modulestatus.moduleLicenseStatus == SDManagedInterfaces.M_EModuleLicenseStatus.M_EMODULELICENSESTATUS_GRACEPERIOD) 
                && !bCheckedForExpiration)
            {
                bool bshowdialog = false;

                DateTime origdt = new DateTime(1970,1,1,0,0,0,0);
                TimeSpan timeSpan =  new TimeSpan (-3,0,0,0);
		        DateTime dt = DateTime.Now;
		        // Subtracting a negative three-day span moves dt three days ahead, so a is about
		        // minus three days and currenttime comes to about 259200 seconds, the value
		        // compared with lastTimeReminded.
		        dt = dt.Subtract(timeSpan);
                TimeSpan a = DateTime.Now - dt;
                
                UInt32 currenttime = Convert.ToUInt32(Math.Abs(a.TotalSeconds));
                string message = "";
                string modulename = "";
                string line1 = SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_EXPIRED_LICENSE);
                if (this.server.Modulestatus.moduleLicenseStatus == SDManagedInterfaces.M_EModuleLicenseStatus.M_EMODULELICENSESTATUS_GRACEPERIOD)
                {
                    string templine = SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_LPSM_MODULE);
                    modulename += templine;
                    if (currenttime > this.server.Modulestatus.lastTimeReminded)
                    {
                        bshowdialog = true;
                    } 
                }
                if (bshowdialog == true)
                {
                    LicenseNotifyForm dlg = new LicenseNotifyForm();
                    dlg.Message = String.Format(message, modulename);
                    DialogResult dr = dlg.ShowDialog();
                    // Only an OK result marks the check as done; any other result leaves the
                    // dialog to be offered again on a later call.
                    if (dr == DialogResult.OK)
                    {
                        bCheckedForExpiration = true;
                        if (dlg.m_bRemindIn3Days)
                        {
                            SDManagedInterfaces.ModuleStatus moduleStatus = new SDManagedInterfaces.ModuleStatus();
                            if (this.server.Modulestatus.moduleLicenseStatus == SDManagedInterfaces.M_EModuleLicenseStatus.M_EMODULELICENSESTATUS_GRACEPERIOD)
                            {
                            moduleStatus.moduleName = SDManagedInterfaces.M_EModuleName.M_EMODULENAME_SNAPDRIVE_MODULE;
                            moduleStatus.szLicenseKey = this.server.Modulestatus.szLicenseKey;
                            }
                            // DateTime.Now.Second is the seconds field of the current time, from 0
                            // to 59.
                            UInt32 newtime = Convert.ToUInt32(Math.Abs(DateTime.Now.Second));
                            moduleStatus.lastTimeReminded = newtime;
                            ((ILUNProvisioningService)SDManagedInterfaces.LUNProvisioningClientFactory.CreateInstance(server).channel).SetLicenseInformation(moduleStatus);
                        }
                    }
                    dlg.Dispose();
                }  
            }

            switch (moduleName)
            {
                case SDManagedInterfaces.M_EModuleName.M_EMODULENAME_SNAPDRIVE_MODULE:
                    if (server.Modulestatus.moduleLicenseStatus == SDManagedInterfaces.M_EModuleLicenseStatus.M_EMODULELICENSESTATUS_UNLICENSED)
                        return false;  
                    break;
                default:
                    break;
            }
            return true;
        }

        public override void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
        }
        public override bool IsBusy()
        {
            return m_busy;
        }
        public override void SetOperationStatus(SDOperation operation)
        {
        }

        //Manage the enable and disable state of the action items.
        public override void ManageActionItemState()
        {
            foreach (Microsoft.ManagementConsole.Action actionItem in this.ActionsPaneItems)
            {
                actionItem.Enabled = !IsBusy();
            }
        }
        /// <summary>
        /// Sets the flag that IsBusy reads; ManageActionItemState applies it to the actions.
        /// </summary>
        public override void SetBusy(bool b)
        {
            m_busy = b;
        }
        public SnapDriveDiskRootNode SnapDriveDiskRootNode
        {
            get
            {
                return snapDriveDiskRootNode;
            }
        }

        public iSCSIConnectionsNode iSCSIConnectionsNode
        {
            get
            {
                return nodeISCSIManagement;
            }
        }

        private void actionUnManage_Triggered(object sender, ActionEventArgs e)
        {
            SnapDriveRootNode rootnode = (SnapDriveRootNode)this.Parent;

            if (rootnode != null)
            {
                rootnode.RemoveSnapDriveNode (this.server);
            }
        }

        private void actionSDInfo_Triggered(object sender, ActionEventArgs e)
        {
            SnapDriveAboutForm sdAboutForm = null;
            try
            {
                sdAboutForm = new SnapDriveAboutForm(this.server);
                ShowDialog(sdAboutForm);
            }
            catch (System.Exception excpt)
            {
                XtraMessageBoxEx.Show(excpt.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sdAboutForm != null)
                    sdAboutForm.Dispose();
            }
        }


        public delegate void RootRefreshDelegate();

        /// <summary>
        /// This should be subscribed to by instances that need to refresh when
        /// this node refreshes. This is useful in many-to-many delegate invocation.
        /// </summary>
        public event RootRefreshDelegate eventRootRefresh
        {
            // Both accessors lock on this node, so subscriptions added or removed from different
            // threads cannot lose updates to the backing delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.ap += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.ap -= value; }
        }

        /// <summary>
        /// Backing delegate for eventRootRefresh; Refresh invokes it.
        /// </summary>
        private RootRefreshDelegate ap;

        /// <summary>
        /// This method happens when you click refresh on the node
        /// </summary>
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                 LogUtility.WriteLog("OnRefresh " + this.server.ServerName);
                base.OnRefresh(status);

                // Actions and children are cleared before PreInit so the rerun initialization
                // rebuilds them without duplicates; PreInit gets false here, so no cluster
                // siblings are added on refresh.
                this.ActionsPaneItems.Clear();

                this.Children.Clear();
                PreInit(true, false);
            }
            catch (System.Exception excpt)
            {
                
                   LogUtility.WriteLog(excpt.Message);
            }
        }
        public delegate void RefreshDelegate();
        /// <summary>
        /// For MMC 2.0, Refresh(...) is a method that can be called on the main UI
        /// thread, whereas OnRefresh() is not on the UI thread.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                if (SnapIn.InvokeRequired)
                {
                    SnapIn.Invoke(new RefreshDelegate(Refresh));
                    return;
                }
            
                // Invoked only when at least one listener is subscribed, since invoking a null
                // delegate would throw.
                if (ap != null)
                    //Broadcast to the listening instances.
                    ap();
            }
            catch (System.Exception excec)
            {
                XtraMessageBox.Show(excec.Message);
            }
        }
        /// <summary>
        /// Lets the base class expand the node and logs any exception instead of letting it reach
        /// the console.
        /// </summary>
        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                
                base.OnExpand(status);
                
            }
            catch (System.Exception excp)
            {
               
                   LogUtility.WriteLog(excp.Message);
                
            }
        }

	}//class SnapDriveInstanceNode

    /// <summary>
    /// Pairs a node name with whether that node is selected.
    /// </summary>
    public class InitiatorStateInfo
    {
        public bool bSelected = false;
        public string sNodeName;
    }//class InitiatorStateInfo

    public class VDInitiatorStringify
    {
        /// <summary>
        /// Returns the port name for a Fibre Channel initiator, the node name for an iSCSI one, and
        /// null for any other type.
        /// </summary>
        public static string stringify(
            SDManagedInterfaces.VDInitiator initiator)
        {
            switch (initiator.initiatorType)
            {
                case SDManagedInterfaces.M_EInitiatorType.M_EIT_FC:
                    return initiator.fcpInitiator.initiatorPortName;
                case SDManagedInterfaces.M_EInitiatorType.M_EIT_ISCSI:
                    return initiator.iscsiInitiator.nodeName;
            }

            return null;
        }
    }//class VDInitiatorStringify

    public class StringifyWWN
    {
        public static string stringifyWWN()
        {
            String test = "";
            return test;
        }
    } // public class StringifyWWN

    public class StringifyTransportProtocol
    {
        /// <summary>
        /// Maps RPC, HTTP and HTTPS to their display constants; any other protocol type yields
        /// null.
        /// </summary>
        public static string ProtocolType(
            SDManagedInterfaces.TransportProtocol tp)
        {
            switch (tp.eType)
            {
                case SDManagedInterfaces.M_EProtocolType.M_EPT_RPC:
                    return TransportProtocolConstants.ProtocolTypeRPC;
                case SDManagedInterfaces.M_EProtocolType.M_EPT_HTTP:
                    return TransportProtocolConstants.ProtocolTypeHTTP;
                case SDManagedInterfaces.M_EProtocolType.M_EPT_HTTPS:
                    return TransportProtocolConstants.ProtocolTypeHTTPS;
            }

            return null;
        }
    }//class StringifyTransportProtocol
}
