using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SDManagedInterfaces;
using SDManagedResources;
using System.Text;
using System.Runtime.InteropServices;
using SnapDrive;
using System.Globalization;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraBars;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Class to represent a Disk node in the tree. Any disk nodes
    /// will be derived from this class
    /// </summary>
    public class SnapDriveDiskNode : SnapDriveGenericNode
    {
        #region Class Variables
        /// <summary>
        /// Disk Status for CustomStatus bar display - Icons displayed at bottom of MMC next to message
        /// </summary>
        public CustomStatus DiskStatus = new CustomStatus();

        /// <summary>
        /// Virtual Disk Structure instance associated with this node
        /// </summary>
        SDManagedInterfaces.VDInfo vd;

        /// <summary>
        /// A string that determines the size of the disk.
        /// </summary>
        string szDiskSize;

        /// <summary>
        /// the parent of the node. This node is added to a Disk Collection Node
        /// at all points in time
        /// </summary>
        SnapDriveDiskRootNode parent;
        SnapShotNode snapnode = null;
        SnapShotNode nodesnapvault = null;

        /// <summary>
        /// dummy disk node
        /// </summary>
        bool bDummy = false;

        #endregion Class Variables

        #region Constructor and initializers

        /// <summary>
        /// Returns the same disk collection node as ParentScopeNode; the constructor stores it and
        /// it is never reassigned here.
        /// </summary>
        public SnapDriveDiskRootNode GetDiskRootNode()
        {
            return parent;
        }

        public SnapDriveDiskRootNode ParentScopeNode
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Expand, shrink and change-drive-letter results replace this value, so later action-state
        /// checks and icon lookups read the newest disk information.
        /// </summary>
        public SDManagedInterfaces.VDInfo virtualDisk
        {
            get
            {
                return vd;
            }
            set
            {
                vd = value;
            }
        }

        /// <summary>
        /// Updates the up Actions pain item states. Any customization thta has to be done 
        /// to enable/disable items based on the type of selected disk is done here
        /// </summary>
        /// <param name="id"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        bool UpdateActionState(Microsoft.ManagementConsole.Action id, SDManagedInterfaces.VDInfo info)
        {
            // A disk with no volume name gets every action disabled below, whatever else its state
            // is.
            bool bState = false;
            SnapDriveInstanceNode sdi = SnapDriveInstanceList.GetUniqueInstance().GetSnapDriveInstance(server.ServerName);

            if (info.szVolumeName != null && info.szVolumeName.Length > 0)
            {
                bState = false;
            }
            else
            {
                bState = true;
            }

            //if the disk node is busy disable all action items
            if (IsBusy() || bState)
            {
                id.Enabled = false;
                return true;
            }

            
            //Disable Add Remove Initiator in case of guest virtual machinesand also
            //1) If the host does not support MPIO
            if (id.DisplayName == ActionItemConstants.actionAddRemoveInitiator)
            {
                if (server.IsGuestOs == true || server.MPIOPresent == false)
                {
                    id.Enabled = false;
                    return true;
                }
            }

            //if disk is not a snap mirror source , do not enable Snap mirror Actions
            if (info.bSnapMirSrc == false)
            {
                if (id.DisplayName == ActionItemConstants.actionUpdateSnapMirror)
                {
                    id.Enabled = false;
                    return true;
                }
            }
            else
            {
                //disks which are destination disks and their unconnected snap shots should not
                //allow the users to update the snap mirror
                if (id.DisplayName == ActionItemConstants.actionUpdateSnapMirror && !info.bSnapShot)
                {
                    return true;
                }
            }

            //if CSV is enabled AND the disk is a CSV disk then disable change drive path
            if (id.DisplayName == ActionItemConstants.actionChangeDriveLetterAndPath && server.CSVEnabled && info.bCSVDisk)
            {
                id.Enabled = false;
                return true;
            }

            //Do not allow user to Change Drive letter for the virtual disks whose media type is CD or DVD
            if (id.DisplayName == ActionItemConstants.actionChangeDriveLetterAndPath && info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown)
            {
                id.Enabled = false;
                return true;
            }

            if (ActionItemConstants.actionStartSpaceReclaimer == id.DisplayName || ActionItemConstants.actionStartSpaceReclaimer == id.DisplayName)
            {
                //Do not allow space reclaimer for the unsupported virtual disks
                if (info.bHolePunchSupported == false)
                {
                    id.Enabled = false;
                    return false;
                }

                //if the hole punch operation is going on and option is "start" then option should be disable
                //similarly if the hole punch operation is not going on and option is "stop" then 
                //option should be disable
                if (info.bHolePunchProgress)
                {
                    if (ActionItemConstants.actionStartSpaceReclaimer == id.DisplayName)
                    {
                        id.Enabled = false;
                        return false;
                    }

                }
                else
                {
                    if (ActionItemConstants.actionStopSpaceReclaimer == id.DisplayName)
                     {
                         id.Enabled = false;
                         return false;
                     }

                }

            }

            //if the Disk is a boot disk or a system disk, disable all the action items except snapcreate
            if (info.bBootOrSystemDisk == true && 
                id.DisplayName != ActionItemConstants.actionCreateSnapshot &&
               id.DisplayName != ActionItemConstants.actionAddRemoveInitiator &&
               id.DisplayName != ActionItemConstants.actionStartSpaceReclaimer && id.DisplayName != ActionItemConstants.actionStopSpaceReclaimer)
            {
                id.Enabled = false;
                return false;
            }

            //if its a LUN snapshot then disable all the Action items 
            //except disconnect disk and change drive letter/path
            if (info.bSnapShot == true &&
               id.DisplayName != ActionItemConstants.actionDisconnectDisk &&
               id.DisplayName != ActionItemConstants.actionForceDisconnectDisk &&
               id.DisplayName != ActionItemConstants.actionChangeDriveLetterAndPath)
            {
                id.Enabled = false;
                return true;
            }

            //virtual disks suffer a diff fate
            if (id.DisplayName == ActionItemConstants.actionDeleteDisk && info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown)
            {
                id.Enabled = false;
                return true;
            }
            if (info.bSnapShot == false &&
                id.DisplayName == ActionItemConstants.actionForceDisconnectDisk &&
                info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown)
            {
                id.Enabled = false;
                return true;
            }
            if (id.DisplayName == ActionItemConstants.actionExpandDisk && info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown)
            {
                id.Enabled = false;
                return true;
            }

            // Shrink is also disabled when the OS major version is 5.
            OperatingSystem osVersion = Environment.OSVersion;
            Version verSystem = osVersion.Version;

            LogUtility.WriteLog(" prints the osversion " + osVersion.VersionString.ToString() +
                        verSystem.ToString() + " " + verSystem.Major.ToString());
            if (id.DisplayName == ActionItemConstants.actionShrinkDisk)
            {
                if (info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown || verSystem.Major == 5)
                {
                    id.Enabled = false;
                    return true;
                }
            }

            if (info.bSnapShot == false && id.DisplayName == ActionItemConstants.actionDisconnectDisk &&
                info.eVirtualDiskType != M_EVirtualDiskType.M_VDT_UnKnown)
            {
                id.Enabled = false;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Sets the Disk Node details. This is called upon construction of the disk node
        /// </summary>
        /// <param name="vd"></param>
        void SetDiskNodeDetails(SDManagedInterfaces.VDInfo vd)
        {
            this.vd = vd;
            // szMountPoints and iCount start here; the size formatting below reuses iCount as a
            // shared cursor over the digit string.
            string szMountPoints = vd.szMountPoints;
            string szVolumeName = vd.VirtualDiskName;
            int iCount = 0;
            string strDiskSize;
            // Sizes of 1024 or more are scaled by 1000/1024 and printed with a dot three digits
            // from the right, giving " GB". For example, 1536 gives 1500, shown as "1.500 GB", and
            // 1024 gives "1.000 GB". The scaled value is always at least 1000, so at least one
            // digit comes before the dot.
            if (vd.uiDiskSize >= 1024)
            {
                ulong temp = vd.uiDiskSize * 1000 / 1024;
                string strDiskSizeValue = temp.ToString();
                string strTest = "";
                iCount = 0;
                // The first loop copies every digit except the last three. The second loop carries
                // on from the same iCount and copies those last three.
                for (; iCount < strDiskSizeValue.Length - 3; ++iCount)
                {
                    strTest += strDiskSizeValue[iCount];

                }
                strDiskSize = strTest;
                strDiskSize += ".";

                strTest = "";

                for (; iCount < strDiskSizeValue.Length; ++iCount)
                {
                    strTest += strDiskSizeValue[iCount];

                }

                strDiskSize += strTest;
                strDiskSize += " GB";
            }
            else
            {
                // Below 1024 the raw value is shown unscaled with " MB".
                strDiskSize = vd.uiDiskSize.ToString();
                strDiskSize += " MB";
            }

            szDiskSize = strDiskSize;
            int iImage = 0;
            int selectedImageIndex = 0;
            // The icon is derived from vd, so this.vd must be assigned before this call.
            GetImageIndex(ref iImage, ref selectedImageIndex);
            base.ImageIndex = iImage;

            base.SelectedImageIndex = selectedImageIndex;
            base.DisplayName = szVolumeName;

            // Action items are built after the icon and name are set. They read vd through
            // virtualDisk.
            SetDiskActionItems();
        }

        /// <summary>
        /// Reuses the single space-reclaim action and flips it between Start (image 90) and Stop
        /// (image 91). It does not add a new item.
        /// </summary>
        private void SetSpaceReclaimationActionItems()
        {
            int imageIndex = 90;

            String actionname = ActionItemConstants.actionStartSpaceReclaimer;
            Boolean enabled = false;
            SDOperationProgress Prog = null;

            DiskOperation op = null;

            if (this.virtualDisk.bHolePunchProgress == true)
            {
                SpaceReclaimOperation sop = null;

                op = SnapDriveSnapIn.SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(base.server.HostName, this.virtualDisk, out Prog);

                //if the spce reclaimer operation is aborted Stop spce reclaimer should be enabled
                if (op is SpaceReclaimOperation)
                {
                    sop = (SpaceReclaimOperation)op;
                    if (sop.OperationStatus == SDOperationStatus.OperationAborted)
                        enabled = true;

                }


                actionname = ActionItemConstants.actionStopSpaceReclaimer;
                imageIndex = 91;
            }


            foreach (Microsoft.ManagementConsole.Action activeAction in base.ActionsPaneItems)
            {
                // The item is found by a localized substring shared by the Start and Stop names.
                // Only the first match is changed.
                if (activeAction.DisplayName.Contains(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SPACERE_414")))
                {
                    activeAction.DisplayName = actionname;
                    // Tag must match the display name. actionSpaceReclaimer_Triggered decides
                    // between start and stop from Tag.
                    activeAction.Tag = actionname;
                    activeAction.Description = actionname;
                    activeAction.ImageIndex = imageIndex;
                    activeAction.Enabled = !enabled;
                    break;
                }
            }

        }

        /// <summary>
        /// Adds exactly one space-reclaim action, Start or Stop, according to bHolePunchProgress
        /// when the node is built. Later toggling happens in SetSpaceReclaimationActionItems.
        /// </summary>
        private void CreateSpaceReclaimationActionItems()
        {

            Microsoft.ManagementConsole.Action action;

            if (this.virtualDisk.bHolePunchProgress == false)
            {
                action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionStartSpaceReclaimer, ActionItemConstants.actionStartSpaceReclaimer, 90, ActionItemConstants.actionStartSpaceReclaimer);
                action.ImageIndex = 90;
                base.ActionsPaneItems.Add(action);
                action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionSpaceReclaimer_Triggered);
            }
            else
            {
                SDOperationProgress Prog = null;

                DiskOperation op = SnapDriveSnapIn.SDOperationProgressHolder.GetUniqueInstance().FindDiskOperation(base.server.HostName, this.virtualDisk, out Prog);


                SpaceReclaimOperation sop = null;
                bool enabled = false;

                if (op is SpaceReclaimOperation)
                {
                    sop = (SpaceReclaimOperation)op;
                    // This path checks bAborted, while SetSpaceReclaimationActionItems checks
                    // OperationStatus for the same decision.
                    if (sop.bAborted == true)
                    {
                        enabled = true;
                    }
                }

                action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionStopSpaceReclaimer, ActionItemConstants.actionStopSpaceReclaimer, 91, ActionItemConstants.actionStopSpaceReclaimer);
                action.ImageIndex = 91;
                action.Enabled = !enabled;
                base.ActionsPaneItems.Add(action);
                action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionSpaceReclaimer_Triggered);

            }


        }

        void actionSpaceReclaimer_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            Microsoft.ManagementConsole.Action action;
            action = e.Action;

            // Tag chooses the operation. The case-insensitive display name must also agree,
            // otherwise nothing starts. The last constructor argument is false for start and true
            // for stop.
            string SyncOperation = (string)action.Tag;
            if (SyncOperation.CompareTo(ActionItemConstants.actionStartSpaceReclaimer) == 0)
            {
                if (String.Compare(((Microsoft.ManagementConsole.ActionsPaneExtendedItem)action).DisplayName, ActionItemConstants.actionStartSpaceReclaimer, true) == 0)
                {
                    SpaceReclaimerDelegator strDelegator = new SpaceReclaimerDelegator(this.server, new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, this.virtualDisk, base.server.HostName, 0, false));
                    strDelegator.Start();
                }
            }
            else
            {
                if (SyncOperation.CompareTo(ActionItemConstants.actionStopSpaceReclaimer) == 0)
                {
                    if (String.Compare(((Microsoft.ManagementConsole.ActionsPaneExtendedItem)action).DisplayName, ActionItemConstants.actionStopSpaceReclaimer, true) == 0)
                    {

                        SpaceReclaimerDelegator strDelegator = new SpaceReclaimerDelegator(this.server, new SpaceReclaimOperation(SDOperationStatus.OperationNotStarted, this.virtualDisk, base.server.HostName, 0, true));
                        strDelegator.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Sets the disk Action Items available based on the Disk State. This is context
        /// sensitive information and is not populated for all disks
        /// </summary>
        void SetDiskActionItems()
        {
            // The order of the items added here is the order they appear in the Actions pane.
            Microsoft.ManagementConsole.Action action;
            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionCreateSnapshot, ActionItemConstants.actionCreateSnapshot);
            action.ImageIndex = 64;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionCreateSnapShot_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionExpandDisk, ActionItemConstants.actionExpandDisk);
            action.ImageIndex = 68;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionExpand_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionShrinkDisk, ActionItemConstants.actionShrinkDisk);
            action.ImageIndex = 68;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionShrink_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionDeleteDisk, ActionItemConstants.actionDeleteDisk);
            action.ImageIndex = 80;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionDelete_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionDisconnectDisk, ActionItemConstants.actionDisconnectDisk);
            action.ImageIndex = 86;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionDisconnect_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionForceDisconnectDisk, ActionItemConstants.actionForceDisconnectDisk, 85, ActionItemConstants.actionForceDisconnectDisk);
            action.ImageIndex = 85;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionForceDisconnect_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionUpdateSnapMirror, ActionItemConstants.actionUpdateSnapMirror);
            action.ImageIndex = 43;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionUpdateSnapMirror_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionChangeDriveLetterAndPath, ActionItemConstants.actionChangeDriveLetterAndPath);
            action.ImageIndex = 55;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionChangeDriveLetterAndPath_Triggered);
            base.ActionsPaneItems.Add(action);

            action = new Microsoft.ManagementConsole.Action(ActionItemConstants.actionAddRemoveInitiator, ActionItemConstants.actionAddRemoveInitiator);
            action.ImageIndex = 71;
            action.Triggered += new Microsoft.ManagementConsole.Action.ActionEventHandler(this.actionAddRemoveInitiator_Triggered);
            base.ActionsPaneItems.Add(action);

            //Create Space Reclaim Action Items
            CreateSpaceReclaimationActionItems();

            FormViewDescription viewDescription = new FormViewDescription();
            viewDescription.DisplayName = vd.VirtualDiskName;
            viewDescription.ViewType = typeof(SnapDriveSnapIn.SnapDriveDiskRootView);
            viewDescription.ControlType = typeof(SnapDriveSnapIn.SnapDriveDiskRootCtrl);
           
            base.ViewDescriptions.Add(viewDescription);
            base.ViewDescriptions.DefaultIndex = 0;
             
            // Applies the disk-state rules once at construction. After this, ManageActionItemState
            // runs them each time the actions are activated.
            foreach (Microsoft.ManagementConsole.Action action1 in base.ActionsPaneItems)
            {
                UpdateActionState(action1, virtualDisk);
            }
        }

        /// <summary>
        /// Raised we select the Force Disconnect Disk Action Item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionForceDisconnect_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            // The final true marks a forced disconnect. actionDisconnect_Triggered passes false
            // for the same delegator.
            DisconnectDelegator actionDelegator = new DisconnectDelegator(server, new DiskOperation(SDOperationType.DiskDisconnect, vd,
                this.server.HostName), true);
            actionDelegator.Start();
        }

        /// <summary>
        /// Raised we select the Add Remove Initiator Disk Action Item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionAddRemoveInitiator_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            AddRemoveInitiatorDelegate actionDelegator = new AddRemoveInitiatorDelegate(server, new PathManagementOperation(vd,
                this.server.HostName));
            actionDelegator.Start();
        }

        void actionChangeDriveLetterAndPath_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            ChangeDriveLetterDelegator actionDelegator = new ChangeDriveLetterDelegator(server, new DiskOperation(SDOperationType.ChangeDriveLetterPath, vd,
                                            this.server.HostName));
            actionDelegator.Start();
        }

        /// <summary>
        /// raised when we select the Action Item to update the Snap Mirror 
        /// relationship
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionUpdateSnapMirror_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            SnapMirrorUpdateDelegator actionDelegator = new SnapMirrorUpdateDelegator(server, new DiskOperation(SDOperationType.SnapMirrorUpdate, vd,
                this.server.HostName));
            actionDelegator.Start();
        }

        /// <summary>
        /// are we a dummy disk node , created when the host is added to the console
        /// and the devices are not yet detected
        /// </summary>
        public bool IsDummy
        {
            get
            {
                return bDummy;
            }
        }

        /// <summary>
        /// Public constructor for the SnapDriveDiskNode class
        /// </summary>
        /// <param name="parent">parent</param>
        /// <param name="vd">Virtual Disk Structure instance</param>
        public SnapDriveDiskNode(SnapDriveDiskRootNode parent, SDManagedInterfaces.SnapDriveServer svr,
            SDManagedInterfaces.VDInfo vd, bool bHideExpandIcon) : base(svr,bHideExpandIcon)
        {
            // The help topic is set before the dummy check, so dummy nodes also carry it.
            string pageLink = string.Format(CultureInfo.InvariantCulture,
                                            "{0}::/{1}",
                                            HelpConstants.GetHelpPathName(),
                                            HelpConstants.IDS_CREATE_VLD_TOPIC);
            HelpTopic = pageLink;
            this.parent = parent;
            server = svr;
            // A null vd makes a placeholder node with the busy icon 76 and a fixed name. It gets
            // no action items and no ActionsActivated handler, and vd stays null.
            if (vd == null)
            {
                bDummy = true;
                base.ImageIndex = 76;
                base.SelectedImageIndex = 76;
                base.DisplayName = "LUN[]()";
                return;
            }

            SetDiskNodeDetails(vd);
            ActionsActivated += new EventHandler(SnapDriveDiskNode_ActionsActivated);
        }

        void SnapDriveDiskNode_ActionsActivated(object sender, EventArgs e)
        {
            ManageActionItemState();
        }

        /// <summary>
        /// Context Handler for the Disk Disconnected Action Item Selction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionDisconnect_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            DisconnectDelegator actionDelegator = new DisconnectDelegator(server, new DiskOperation(SDOperationType.DiskDisconnect, vd,
                this.server.HostName), false);
            actionDelegator.Start();

        }

        /// <summary>
        /// Context Handler for the Disk Delete Action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionDelete_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            DiskDeleteDelegator actionDelegator = new DiskDeleteDelegator(server, new DiskOperation(SDOperationType.DiskDelete, vd,
                this.server.HostName));
            actionDelegator.Start();

        }

        /// <summary>
        /// Context Handler for the Disk Expand Action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionExpand_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            // Expand and shrink share DiskExpandDelegator. The last argument is true for expand
            // and false for shrink.
            DiskExpandDelegator actionDelegator = new DiskExpandDelegator(server, new DiskOperation(SDOperationType.DiskExpand, vd,
                this.server.HostName),true);
            actionDelegator.Start();

        }

        /// <summary>
        /// Context Handler for the Disk Shrink Action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionShrink_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {
            DiskExpandDelegator actionDelegator = new DiskExpandDelegator(server, new DiskOperation(SDOperationType.DiskShrink, vd,
                 this.server.HostName), false);
            actionDelegator.Start();

        }

        /// <summary>
        /// Context Handler for the SnapShot Action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void actionCreateSnapShot_Triggered(object sender, Microsoft.ManagementConsole.ActionEventArgs e)
        {

            SnapOperation snapOperation = new SnapOperation(SDOperationType.SnapCreate,
            SDOperationStatus.OperationStarted, vd, eSnapShotNodeType.e_RegularSnapShots, this.server.HostName);

            SnapCreateDelegator delegateSnapCreate = new SnapCreateDelegator(server, snapOperation);
            delegateSnapCreate.Start();

        }

        public bool Initialize()
        {
            return true;
        }

        protected override void OnExpand(AsyncStatus status)
        {
            try
            {
                base.OnExpand(status);
                // The cast requires the grandparent to be a SnapDriveInstanceNode. If it is not,
                // the exception is caught below and no children are added.
                SnapDriveInstanceNode svrinst = (SnapDriveInstanceNode)base.Parent.Parent;
                // Hyper-V passthrough disks seen from a physical host get no snapshot children.
                if (this.server.SystemType == SDManagedInterfaces.SnapDriveServer.strTypePhysicalMachine &&
                    this.vd.bHyperVPassthrough == true)
                {
                    return;
                }

                // SnapVault primaries get both primary and secondary snapshot nodes; other disks
                // get one regular node. These fields are what status and callback messages are
                // forwarded to.
                if (vd.bSnapVaultPrimary == true)
                {
                    /*not sure why we are having to check whether the disk is a snap shot or not
                        * if its a snap shot then we wouldnt be having childrens
                        */
                    if (vd.bSnapShot == false)
                    {
                        snapnode = new SnapShotNode(this, server, eSnapShotNodeType.e_PrimarySnapshots);
                        base.Children.Add(snapnode);
                    }
                    if (vd.bSnapShot == false)
                    {
                        nodesnapvault = new SnapShotNode(this, server, eSnapShotNodeType.e_SecondarySnapshots);
                        base.Children.Add(nodesnapvault);
                    }
                }
                else
                {
                    /*not sure why we are having to check whether the disk is a snap shot or not
                     * if its a snap shot then we wouldnt be having childrens
                     */
                    if (vd.bSnapShot == false)
                    {
                        snapnode = new SnapShotNode(this, server, eSnapShotNodeType.e_RegularSnapShots);
                        base.Children.Add(snapnode);
                    }
                }

            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.Message);
            }
        }

        #endregion Constructor and initializers

        #region Support Routines
        /// <summary>
        /// Ensures that the process or thread icons are reset when the
        /// last ongoing operation on this disk completes. If there are operations
        /// still ongoing obviously do not reset...
        /// </summary>
        void DiskResetIconEvent()
        {
            // Dummy nodes have no vd, and GetImageIndex would dereference it.
            if (vd != null)
            {
                int iImage = 0;
                int selectedImageIndex = 0;
                GetImageIndex(ref iImage, ref selectedImageIndex);
                base.ImageIndex = iImage;
                base.SelectedImageIndex = selectedImageIndex;
            }
        }

        /// <summary>
        /// Sets the node image to display an error image in the event of failed operations
        /// otherwise sets the disk node icons as proper
        /// </summary>
        /// <param name="operation"></param>
        public void SetOperationIcon(SDOperation operation)
        {
            // Only disk operations change the icon. The failed icon 75 stays until a later success
            // or reset recomputes it from the disk type.
            if (operation is DiskOperation)
            {
                if (operation.OperationStatus == SDOperationStatus.OperationFailed)
                {
                    base.ImageIndex = 75;
                    base.SelectedImageIndex = 75;
                    return;
                }
                else if (operation.OperationStatus == SDOperationStatus.OperationSuccessful)
                {
                    int iImage = 0;
                    int selectedImageIndex = 0;
                    GetImageIndex(ref iImage, ref selectedImageIndex);
                    base.ImageIndex = iImage;
                    base.SelectedImageIndex = selectedImageIndex;
                    return;
                }
                else if (operation.OperationStatus == SDOperationStatus.OperationStarted ||
                    operation.OperationStatus == SDOperationStatus.OperationProgress)
                {
                    base.ImageIndex = 76;
                    base.SelectedImageIndex = 76;
                }
            }
        }
        private void ParentScopeNode_CleanupFailedOperation(SDOperation currentoperation)
        {
            // Clearing the error also unsubscribes this handler from the parent's CleanupFailedOp
            // event.
            SetError(false);
            DiskResetIconEvent();
            Fire_CleanupFailedOperation(currentoperation);
        }
        #endregion Support Routines

        #region SyncOperation Members

        /// <summary>
        /// Manages the action items state based on the enble user query
        /// </summary>
        public override void ManageActionItemState()
        {
            // First every item is enabled or disabled by the busy state. The later passes only
            // refine that result, because UpdateActionState never re-enables anything.
            foreach (Microsoft.ManagementConsole.Action action in this.ActionsPaneItems)
            {
                action.Enabled = !IsBusy();
            }

            //Set Space Reclaimation Action Item to Stop Space Reclaimer or Start Space Reclaimer
            //based on hole punch operation is in progress or not
            SetSpaceReclaimationActionItems();

            foreach (Microsoft.ManagementConsole.Action action in this.ActionsPaneItems)
            {
                UpdateActionState(action, virtualDisk);
            }
        }


        #endregion

        /// <summary>
        /// Sets a processing/busy state on a work item - thus ensuring
        /// that no other operation can be fired of when this operation is
        /// already in progress
        /// </summary>
        /// <param name="b"></param>
        public override void SetBusy(bool b)
        {
            // Busy state is pushed to the parent as well. IsBusy also checks the parent, so a busy
            // sibling disables this node's actions too.
            base.SetBusy(b);
            //also set the parent busy...becos the parent needs to track state
            parent.SetBusy(b);
        }

        /// <summary>
        /// Called to set the View to be in error. This results in default
        /// exception messages in for failed operations. In addition to this - this
        /// also ensures that failed operations performed on the root node are also communicated to the
        /// child nodes to ensure that an error info is displayed by the child nodes
        /// </summary>
        /// <param name="bError"></param>
        public override void SetError(bool bError)
        {
            base.SetError(bError);
            // While in error, the node listens for the parent's cleanup event. Clearing the error
            // detaches it using an equal delegate, so repeated true calls can add duplicate
            // subscriptions.
            if (bError == true)
                parent.CleanupFailedOp += new CleanupFailedOpDelegate(ParentScopeNode_CleanupFailedOperation);
            else
                parent.CleanupFailedOp -= new CleanupFailedOpDelegate(ParentScopeNode_CleanupFailedOperation);
        }
        /// <summary>
        /// Returns true if this node is busy with any sort of operation
        /// </summary>
        /// <returns></returns>
        public override bool IsBusy()
        {
            // The node counts as busy if it or its disk collection node is busy.
            return m_busy ||  parent.IsBusy();
        }
        public override void CleanupFailedOperation(SDOperation currentoperation)
        {
            // Status updates may come from worker threads, so the call is re-run on the snap-in
            // thread before any node state is touched.
            if (this.SnapIn.InvokeRequired)
            {
                this.SnapIn.Invoke(new CleanupFailedOpDelegate(CleanupFailedOperation), new object[] {currentoperation });
                return;
            }
            
            if (IsErrorOccured)
            {
                SetError(false);
                ParentScopeNode_CleanupFailedOperation(currentoperation);
                parent.CleanupFailedOperation(currentoperation);
            }
        }
        public override void SetOperationStatus(SDOperation operation)
        {
            // Any earlier error is cleared before the new status and icon are applied.
            CleanupFailedOperation(operation);
            SetOperationIcon(operation);
            if (operation.OperationStatus == SDOperationStatus.OperationStarted)
            {
                //SpaceReclaimer is performed in separate worker thread, treating this as a normal
                // operation will make user unable to perform any operation during space reclamation
                // process
                if (operation.OperationType != SDOperationType.SpaceReclaimer)
                    this.SetBusy(true);

                // Create and connect operations still update the icon and busy state here, but
                // they are not forwarded to listeners or child nodes.
                if (!(operation is DiskCreateOperation) && !(operation is DiskConnectOperation))
                {
                    if (operation is SpaceReclaimOperation)
                    {
                        this.virtualDisk.bHolePunchProgress = true;
                        Fire_SetOperationStatus(operation);
                    }
                    else if (operation is DiskOperation)
                    {
                        DiskOperation diskOp = (DiskOperation)operation;


                        if (diskOp.OperationType == SDOperationType.DiskDisconnect)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskDelete)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.SnapMirrorUpdate)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.PathManagement)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskExpand)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskShrink)
                        {
                            Fire_SetOperationStatus(operation);
                        } 
                        else if (diskOp.OperationType == SDOperationType.DiskRefresh)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                    }
                    else if (operation is SnapOperation)
                    {
                        SnapOperation snapOp = (SnapOperation)operation;

                        Fire_SetOperationStatus(operation);

                        // Snapshot operations go to the child node for their snapshot type. The
                        // child nodes exist only after the node has been expanded.
                        if ((nodesnapvault != null) && (snapOp.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots))
                            nodesnapvault.SetOperationStatus(operation);

                        if (snapnode != null)
                        {
                            if ((snapOp.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots) || (snapOp.snapShotNodeType == eSnapShotNodeType.e_RegularSnapShots))
                                snapnode.SetOperationStatus(operation);
                        }
                    }
                }

                // Every status branch ends by recomputing action states, because busy flags and
                // bHolePunchProgress may have changed.
                ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationSuccessful)
            {
                // Success and failure clear busy for every operation type, including space
                // reclaim, which never set busy when it started.
                this.SetBusy(false);
                if (!(operation is DiskCreateOperation) && !(operation is DiskConnectOperation))
                {
                    if (operation is SnapOperation)
                    {
                        SnapOperation snapOp = (SnapOperation)operation;

                        Fire_SetOperationStatus(operation);

                        if ((nodesnapvault != null) && (snapOp.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots))
                            nodesnapvault.SetOperationStatus(operation);

                        if (snapnode != null)
                        {
                            if ((snapOp.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots) || (snapOp.snapShotNodeType == eSnapShotNodeType.e_RegularSnapShots))
                                snapnode.SetOperationStatus(operation);
                        }
                    }
                    else if (operation is SpaceReclaimOperation)
                    {
                        this.virtualDisk.bHolePunchProgress = false;
                        Fire_SetOperationStatus(operation);
                    }
                    else if (operation is DiskOperation)
                    {
                        DiskOperation diskOp = (DiskOperation)operation;

                        if (diskOp.OperationType == SDOperationType.DiskDisconnect)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskDelete)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskExpand)
                        {
                            // Expand and shrink replace the disk info with the returned one so
                            // later state checks see the new volume.
                            virtualDisk = diskOp.VirtualDiskInfo;
                            LogUtility.WriteLog("new volumeguid after expand = " + virtualDisk.szVolumeName);
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.DiskShrink)
                        {
                            virtualDisk = diskOp.VirtualDiskInfo;
                            LogUtility.WriteLog("new volumeguid after shrink = " + virtualDisk.szVolumeName);
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.SnapMirrorUpdate)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.PathManagement)
                        {
                            Fire_SetOperationStatus(operation);
                        }
                        else if (diskOp.OperationType == SDOperationType.ChangeDriveLetterPath)
                        {
                            // The mount points are copied onto the old vd and the display name is
                            // set from it, and then vd is replaced by the returned info.
                            if (diskOp.VirtualDiskInfo != null)
                            {
                                vd.MountPoints = diskOp.VirtualDiskInfo.MountPoints;
                                vd.bMountPointModified = true;
                                base.DisplayName = vd.VirtualDiskName;
                                vd = diskOp.VirtualDiskInfo;
                            }
                            Fire_SetOperationStatus(operation);
                        }
                    } //if (operation is DiskOperation )
                }


                ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
            {
                this.SetBusy(false);
                if (!(operation is DiskCreateOperation) && !(operation is DiskConnectOperation))
                {
                    if (operation is SnapOperation)
                    {
                        // Failed snapshot and disk operations put the node in error, which
                        // subscribes it to the parent's cleanup event. Failed space reclaim only
                        // clears the progress flag.
                        this.SetError(true);
                        SnapOperation snapOp = (SnapOperation)operation;

                        Fire_SetOperationStatus(operation);

                        if ((nodesnapvault != null) && (snapOp.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots))
                            nodesnapvault.SetOperationStatus(operation);

                        if (snapnode != null)
                        {
                            if ((snapOp.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots) || (snapOp.snapShotNodeType == eSnapShotNodeType.e_RegularSnapShots))
                                snapnode.SetOperationStatus(operation);
                        }
                    }
                    else if (operation is SpaceReclaimOperation)
                    {
                        this.virtualDisk.bHolePunchProgress = false;
                        Fire_SetOperationStatus(operation);
                    }

                    else if (operation is DiskOperation)
                    {
                        this.SetError(true);
                        Fire_SetOperationStatus(operation);
                    } //if (operation is DiskOperation )
                }

                ManageActionItemState();
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationAborted)
            {
                // Aborted operations forward status only for disk operations, and they never set
                // the error state.
                SetBusy(false);

                if (operation is DiskOperation)
                {
                    Fire_SetOperationStatus(operation);
                }
                ManageActionItemState();
            }
        }
        protected override void OnRefresh(AsyncStatus status)
        {
            try
            {
                base.OnRefresh(status);
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.Message);
            }
        }

        /// <summary>
        /// This function is called when CallbackMessage arrive from the server side 
        /// to indicate that the job is completed or not started by an aborted job  in the server
        /// </summary>
        /// 
        public override void CallbackMessage(SDOperation operation, string sMachineName,
            string sMessage)
        {
            // Listeners always get the message. Snapshot child nodes get it only for their
            // matching snapshot type.
            Fire_CallbackMessage(operation, sMachineName, sMessage);
            if (operation is SnapOperation)
            {
                SnapOperation snapOp = (SnapOperation)operation;
                if ((nodesnapvault != null) && (snapOp.snapShotNodeType == eSnapShotNodeType.e_SecondarySnapshots))
                    nodesnapvault.CallbackMessage(operation, sMachineName, sMessage);

                if (snapnode != null)
                {
                    if ((snapOp.snapShotNodeType == eSnapShotNodeType.e_PrimarySnapshots) || (snapOp.snapShotNodeType == eSnapShotNodeType.e_RegularSnapShots))
                        snapnode.CallbackMessage(operation, sMachineName, sMessage);
                }
            }
        }
        /// <summary>
        /// Getimageindex
        /// </summary>
        /// <param name="iImage"></param>
        /// <param name="iSelectedImageIndex"></param>
        public void GetImageIndex(ref int iImage, ref int iSelectedImageIndex)
        {
            // Maps the disk's icon type to an image-list index. Types not listed, and type 11, use
            // image 58.
            int iType = vd.GetIconType();
            switch (iType)
            {
                case 12:
                    iImage = 95;
                    break;
                case 0:
                    iImage = 57;
                    break;
                case 1:
                    iImage = 2;
                    break;
                case 2:
                    iImage = 56;
                    break;
                case 3:
                    iImage = 9;
                    break;
                case 4:
                    iImage = 60;
                    break;
                case 5:
                    iImage = 12;
                    break;
                case 6:
                    iImage = 59;
                    break;
                case 7:
                    iImage = 14;
                    break;
                case 8:
                    iImage = 61;
                    break;
                case 9:
                    iImage = 16;
                    break;
                case 10:
                    iImage = 18;
                    break;
                case 11:
                    iImage = 58;
                    break;
                case 13:
                    iImage = 96;
                    break;
                default:
                    iImage = 58;
                    break;
            }
            // image and selectedimage index same for all disks
            iSelectedImageIndex = iImage;
        }

    }

}
