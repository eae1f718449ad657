/*
 * Wizard page that lets the user pick which initiators on the current host will serve a disk being
 * created or connected, shared by the create-disk and connect-disk wizards. The constructor takes
 * the wizard's DiskCreateInfo or DiskConnectInfo, and every later step branches on diskWizardType
 * to read or write that object. OnSetActive fills the checked list once from a HostInitiator built
 * from the system info buffer, putting a disabled header row before the first initiator of each
 * kind and enabling FCP rows only when the fabric service reports them connected to the storage
 * system. Each tick goes through ItemChecking, where AddInitiator applies the MPIO, guest-OS
 * mixed-type and software iSCSI session rules and RemoveInitiator clears the selection, while
 * ItemCheck keeps Next enabled only when a row is checked. When the page is left, KillActive
 * copies the selected initiators of this host into the mscs list of the create or connect
 * parameters.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraNavBar;

using SnapDriveSnapIn.IntegratedReporting;
using SDManagedInterfaces;
using SDUIEventHandler;

using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraNavBar.ViewInfo;

using DevExpress.Utils;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Selection state lives in the InitiatorInfo entries of the HostInitiator dictionary, not in
    /// the list box; list rows are tied to entries by their display text, which is the dictionary
    /// key.
    /// </summary>
    public class DiskInitiatorsOneNodePage : WizardPageBase
    {
        #region Member variable declarations
        #region DataMembers

        /// <summary>
        /// Set once in the constructor; decides whether diskCreateInfo or diskConnectInfo is read
        /// and written by every other method.
        /// </summary>
        DiskWizardType diskWizardType;
        /// <summary>
        /// Built on the first activation; its bIsSelected flags are what KillActive copies into the
        /// disk parameters.
        /// </summary>
        HostInitiator info;
        /// <summary>
        /// Only one of diskCreateInfo and diskConnectInfo is set, matching the wizard that owns the
        /// page; the other stays null.
        /// </summary>
        DiskCreateInfo diskCreateInfo;
        /// <summary>
        /// Taken from ConnectDiskWizard and used only when diskWizardType is ConnectDisk.
        /// </summary>
        DiskConnectInfo diskConnectInfo;
        /// <summary>
        /// Guards the one-time fill of the list in OnSetActive, so coming back to the page keeps
        /// the rows and their check states.
        /// </summary>
        bool bSetActive = false;
        /// <summary>
        /// Cached from the wizard's info object when the list is filled and passed to
        /// HostInitiator; AddInitiator and ConnectMSiSCSIInitiatorToTarget read the buffer again
        /// through locals of the same name.
        /// </summary>
        VDSysInfoBuffer vdsysinfobuffer;

        #endregion

        #region PrivateMemberObjects

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;

        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        /// <summary>
        /// Holds header rows and initiator rows; the text of an initiator row is its key in
        /// info.InitiatorInfoDictionary.
        /// </summary>
        private DevExpress.XtraEditors.CheckedListBoxControl InitiatorsCheckListBox;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;

        #endregion
        #endregion

        #region DiskInitiatorsOneNodePage
        /// <summary>
        /// CreateDiskInitiatorsPage constructor - needed to set the wizard type.
        /// </summary>
        /// <param name="wiz">The Wizard - CreateDiskWizard</param>
        /// 

        #region CreateDiskInitiatorsPageConstructor
        public DiskInitiatorsOneNodePage(WizardFormBase wiz)
            : base(wiz)
        {
            // The wizard's concrete type picks both the info object and the mode; for any other
            // wizard type neither info object is set.
            if (wiz is CreateDiskWizard)
            {
                CreateDiskWizard cdw = (CreateDiskWizard)wiz;
                diskCreateInfo = cdw.diskCreateInfo;
                diskWizardType = DiskWizardType.CreateDisk;
            }
            else if (wiz is ConnectDiskWizard)
            {
                ConnectDiskWizard cdw = (ConnectDiskWizard)wiz;
                diskConnectInfo = cdw.diskConnectInfo;
                diskWizardType = DiskWizardType.ConnectDisk;
            }

            // Controls must exist before OnSetActive and the event handlers touch
            // InitiatorsCheckListBox.
            InitializeComponent();
            /* 
			 * Set the Layout Of the page to interior page
			 */
            LayOut = PageLayOut.Interior;
            // Both wizards register this page under the create wizard's page name constant.
            Name = CreateDiskWizard.szCreateDiskInitiatorsPage;
        }
        #endregion
        #endregion

        #region OnSetActive

        /// <summary>
        /// Runs each time the wizard shows the page. Only the first successful call builds the
        /// list; later calls just refocus it, reset the title and subtitle and recompute whether
        /// Next is enabled from the rows that are checked. Any exception is shown in a message box
        /// captioned with the initiators string instead of reaching the wizard.
        /// </summary>
        protected override void OnSetActive()
        {
            // Stays empty if the wizard type is neither create nor connect.
            string filarName = "";

            try
            {
                // Base activation runs first; the page then overwrites the wizard title and
                // subtitle below.
                base.OnSetActive();

                if (!bSetActive)
                {
                    if (diskWizardType == DiskWizardType.CreateDisk)
                    {
                        // The buffer and the storage system name both come from the active
                        // wizard's parameters.
                        vdsysinfobuffer = diskCreateInfo.vdsysinfobuffer;
                        filarName = diskCreateInfo.vdcreateParam.filername;
                    }
                    else if (diskWizardType == DiskWizardType.ConnectDisk)
                    {
                        vdsysinfobuffer = diskConnectInfo.vdsysinfobuffer;
                        filarName = diskConnectInfo.vdconnectParam.filername;
                    }

                    // HostInitiator gets this host's name and port plus the system info buffer;
                    // ApplyCurrentNodeInfo is called before the dictionary is enumerated.
                    info = new HostInitiator(Wizard.SDServer.HostName, Wizard.SDServer.PortNo, vdsysinfobuffer);
                    info.ApplyCurrentNodeInfo();


                    #region Get FCP Connections
                    // Remains null if the fabric call fails, in which case FCP initiators get a
                    // header row but no rows of their own.
                    List<VDInitiator> vdConnectedFC = null;

                    try
                    {
                        // Asks the fabric service which FCP initiators of this host are connected
                        // to the named storage system; a failure is only logged so the page still
                        // opens.
                        IFCPFabricServiceFactory.CreateInstance(Wizard.SDServer).channel.GetConnectedFCPInitiators(Wizard.SDServer.HostName, filarName, out vdConnectedFC);
                    }
                    catch (Exception)
                    {
                        LogUtility.WriteLog("DiskInitiatorsOneNodePage::OnSetActive: GetConnectedFCPInitiators caught exception");
                    }
                    #endregion

                    #region Populate the List of Initiators
                    // Each header is added the first time an initiator of its kind is met while
                    // enumerating the dictionary, so it lands just before that initiator and
                    // appears at most once.
                    bool bIsFCPDisplayed = false; // to check if FCP header has been added
                    bool bIsISCSIDisplayed = false; // to check if ISCSI header has been added
                    bool bIsRHPISCSIDisplayed = false; // to check if RHP ISCSI header has been added

                    // Rows follow the dictionary's enumeration order; the key becomes the row text
                    // that AddInitiator and RemoveInitiator look up later.
                    foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                    {
                        if (item.Value.initiator.initiatorType == M_EInitiatorType.fcp)
                        {
                            /* check if FCP Item has been added to the list box.
                             */
                            if (!bIsFCPDisplayed)
                            {
                                string strFCP = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_FIBERCH_415");
                                // Header rows are created unchecked and disabled, so the user
                                // cannot tick them and they do not add to GetCheckedItemCount;
                                // DrawItem paints them in bold.
                                InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(strFCP, CheckState.Unchecked, false)));
                                bIsFCPDisplayed = true;
                            }

                            #region Check the initiator status
                            // Without the fabric result no FCP row is added at all.
                            if (vdConnectedFC != null)
                            {
                                string initiatorPortNametoFind = item.Value.initiator.fcpInitiator.initiatorPortName;
                                // Matches by initiator port name against the host's FCP initiators
                                // that the service reported as connected.
                                VDInitiator foundfcpvdInit = vdConnectedFC.Find(vdInit => vdInit.fcpInitiator.initiatorPortName == initiatorPortNametoFind);

                                if (foundfcpvdInit != null)
                                {
                                    LogUtility.WriteLog("DiskInitiatorsOneNodePage::OnSetActive: FCP initiator " + initiatorPortNametoFind
                                            + " connected to filer " + filarName);
                                    // A connected FCP initiator is added enabled so it can be
                                    // ticked.
                                    InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(item.Key)), CheckState.Unchecked, true);
                                }
                                else
                                {
                                    // An FCP initiator not connected to this storage system is
                                    // listed but disabled.
                                    InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(item.Key)), CheckState.Unchecked, false);
                                    LogUtility.WriteLog("DiskInitiatorsOneNodePage::OnSetActive: FCP initiator " + initiatorPortNametoFind
                                        + " NOT connected to filer " + filarName);
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            // Only iSCSI initiators get a header here; bIsEsxIscsi chooses which
                            // of the two iSCSI headers is used.
                            if (item.Value.initiator.initiatorType == M_EInitiatorType.iscsi)
                            {
                                /* check if ISCSI Item has been added to the list box.
                                 */
                                if (item.Value.bIsEsxIscsi == false)
                                {
                                    if (!bIsISCSIDisplayed)
                                    {
                                        string strISCSI = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_MICROSO_416");
                                        InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(strISCSI, CheckState.Unchecked, false)));
                                        bIsISCSIDisplayed = true;
                                    }
                                }
                                else 
                                {
                                    if (!bIsRHPISCSIDisplayed)
                                    {
                                        string strRHPISCSI = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_ESXISCS_417");
                                        InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(strRHPISCSI, CheckState.Unchecked, false)));
                                        bIsRHPISCSIDisplayed = true;
                                    }                            
                                }
                            }

                            // Every non-FCP entry reaches this point and is logged by its iSCSI
                            // node name.
                            LogUtility.WriteLog("DiskInitiatorsOneNodePage::OnSetActive: iSCSI initiator " + item.Value.initiator.iscsiInitiator.nodeName
                                   );
                            // Non-FCP rows are added enabled and unchecked with no connection
                            // check; AddInitiator checks iSCSI connectivity when the row is
                            // ticked.
                            InitiatorsCheckListBox.Items.Add((new DevExpress.XtraEditors.Controls.CheckedListBoxItem(item.Key)));
                        }                        
                    }
                    #endregion
                    // Set only after the whole list is built, so an exception during the fill
                    // leaves it false and the fill is tried again on the next activation.
                    bSetActive = true;
                }
                // Reached on every activation, not only the first.
                InitiatorsCheckListBox.Focus();
                Wizard.Title = SDResourceAccessor.GetString(MessageConstants.IDS_FCPVDISKINFOONENODE_PAGE_TITLE);
                Wizard.SubTitle = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_SELECTI_238");
                /* 
				 * enable or disable the next button depending on whether any initiator has been checked.
				 */
                if (GetCheckedItemCount() == 0)
                {
                    // With nothing checked the user cannot move on; returning with earlier
                    // selections still checked enables Next again.
                    Wizard.btnNext.Enabled = false;
                }
                else
                {
                    Wizard.btnNext.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                LogUtility.WriteLog("DiskInitiatorsOneNodePage::OnSetActive: exception caught!");
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ConnectMSiSCSIInitiatorToTarget
        /// <summary>
        /// Check if a connection can be made to a target.
        /// </summary>
        /// <returns>
        /// true - no initiator connection required or S/w initiator has been connected to target.
        /// false - s/w initiator not connected to the target and not connected later either.
        /// </returns>
        #region ConnectMSiSCSIInitiatorToTarget
        private bool ConnectMSiSCSIInitiatorToTarget()
        {
            // Every failure below, thrown or caught, ends in an error box and a false result,
            // which makes AddInitiator cancel the tick.
            try
            {
                // bTargetFound becomes true once a storage target portal matches the address and
                // port of a host connection; bIsConnected starts true and is cleared whenever a
                // host target, session or connection lacks a flag bit the scan needs.
                bool bTargetFound = false;
                bool bIsConnected = true;

                List<ISCSITarget> targetPortalAddressList;
                List<SDConnectedISCITarget> connectedTargetList;
                // Storage system name comes from the parameters of the active wizard.
                string filername = "";

                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    filername = diskCreateInfo.vdcreateParam.filername;
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    filername = diskConnectInfo.vdconnectParam.filername;
                }

                #region enumerate targets from storage system
                try
                {
                    // Lists the storage system's iSCSI targets and their portals; a service error
                    // is rewrapped into a generic error message.
                    IISCSIFabricServiceFactory.CreateInstance(Wizard.SDServer).channel.EnumerateFilerTargets(filername, out targetPortalAddressList);
                }
                catch (Exception exc)     
                {
                    SDExceptionHandler sdExc = new SDExceptionHandler(exc);
                    throw new Exception(MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, sdExc.sdResult._message));
                }

                // A storage system with no targets ends the check with a no-targets error.
                if (targetPortalAddressList.Count == 0)
                {
                    throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_NO_TARGETS));
                }
                #endregion

                #region enumerate target from the host
                try
                {
                    // Lists the targets this host is already connected to, with their sessions and
                    // connections.
                    IISCSIFabricServiceFactory.CreateInstance(Wizard.SDServer).channel.EnumerateConnectedTargets(Wizard.SDServer.HostName, out connectedTargetList);
                }
                catch (Exception exc)
                {
                    SDExceptionHandler sdExc = new SDExceptionHandler(exc);
                    throw new Exception(MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, sdExc.sdResult._message));
                }
                #endregion

                #region Find a connected target
                // Compares each storage target with each host target until a match is found. A
                // host target without bit 1 in info_specified_flags clears bIsConnected and skips
                // the rest of the host list for that storage target; names are compared
                // case-insensitively and a mismatch moves on. A matching name with no sessions
                // throws a reconnect error at once.
                for (int tindex = 0; tindex < targetPortalAddressList.Count && bTargetFound == false; tindex++)
                {
                    for (int conindex = 0; conindex < connectedTargetList.Count; conindex++)
                    {
                        if ((connectedTargetList[conindex].info_specified_flags & 1) > 0)
                        {
                            if (string.Compare(targetPortalAddressList[tindex].szNodeName,
                                connectedTargetList[conindex].name, true) == 0)
                            {
                                if (connectedTargetList[conindex].sessions.Count == 0)
                                {
                                    throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_RECONNET_MS_ISCSI_TARGET));
                                }

                                // Without bit 4 on the matched host target its sessions are not
                                // examined and bIsConnected is cleared.
                                if ((connectedTargetList[conindex].info_specified_flags & 4) > 0)
                                {
                                    // Tries each portal of the storage target against each
                                    // connection of each session; all three loops stop as soon as
                                    // bTargetFound is set.
                                    for (int pIndex = 0; pIndex < targetPortalAddressList[tindex].portals.Count && bTargetFound == false; pIndex++)
                                    {
                                        for (int sIndex = 0; sIndex < connectedTargetList[conindex].sessions.Count && bTargetFound == false; sIndex++)
                                        {
                                            // A session missing bit 8 clears bIsConnected and ends
                                            // the session loop for this portal; the next portal is
                                            // still tried.
                                            if ((connectedTargetList[conindex].sessions[sIndex].info_specified_flags & 8) > 0)
                                            {
                                                for (int cIndex = 0; cIndex < connectedTargetList[conindex].sessions[sIndex].connections.Count && bTargetFound == false; cIndex++)
                                                {
                                                    // A connection missing bit 8 clears bIsConnected and
                                                    // ends the connection loop for this session.
                                                    if ((connectedTargetList[conindex].sessions[sIndex].connections[cIndex].info_specified_flags & 8) > 0)
                                                    {
                                                        // When both sides carry an address string they are
                                                        // compared with IPAddresses.IsIPSame, otherwise the
                                                        // IPAddress fields are compared directly; the port
                                                        // must match either way.
                                                        if ((targetPortalAddressList[tindex].portals[pIndex].strIPAddress != null) &&
                                                        ((connectedTargetList[conindex].sessions[sIndex].connections[cIndex].target_portal.strIPAddress != null)))
                                                        {
                                                            if (IPAddresses.IsIPSame(targetPortalAddressList[tindex].portals[pIndex].strIPAddress,
                                                                connectedTargetList[conindex].sessions[sIndex].connections[cIndex].target_portal.strIPAddress) &&
                                                                (targetPortalAddressList[tindex].portals[pIndex].IPPort ==
                                                                connectedTargetList[conindex].sessions[sIndex].connections[cIndex].target_portal.IPPort))
                                                            {
                                                                bTargetFound = true;
                                                            }
                                                        }
                                                        else if ((targetPortalAddressList[tindex].portals[pIndex].IPAddress ==
                                                                connectedTargetList[conindex].sessions[sIndex].connections[cIndex].target_portal.IPAddress) &&
                                                                (targetPortalAddressList[tindex].portals[pIndex].IPPort ==
                                                                connectedTargetList[conindex].sessions[sIndex].connections[cIndex].target_portal.IPPort))
                                                        {
                                                            bTargetFound = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bIsConnected = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                bIsConnected = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    bIsConnected = false;
                                    break;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            bIsConnected = false;
                            break;
                        }
                    }
                }
                #endregion

                #region Error scenarios
                // A flagged gap with no match is an error. Example: the host list holds one target
                // lacking bit 1 and nothing matched, so bIsConnected and bTargetFound are both
                // false and the no-target-name error is thrown.
                if (!bIsConnected && !bTargetFound)
                {
                    throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_NO_TARGET_NAME));
                }
                #endregion

                #region Must create a session
                // Reached with bIsConnected still true and no match, so the host has no session to
                // this storage system and the user is offered to create one.
                if (!bTargetFound)
                {
                    VDSysInfoBuffer vdsysinfobuffer = null;
                    List<SDMsftIscsiAdapter> msIscsiAdapters = null;

                    if (diskWizardType == DiskWizardType.CreateDisk)
                    {
                        vdsysinfobuffer = diskCreateInfo.vdsysinfobuffer;
                    }
                    else if (diskWizardType == DiskWizardType.ConnectDisk)
                    {
                        vdsysinfobuffer = diskConnectInfo.vdsysinfobuffer;
                    }

                    // Finds this host's node in the system info buffer by case-insensitive name
                    // and takes the adapter list of a Microsoft iSCSI driver with at least one
                    // adapter; if several drivers qualify, the last one wins.
                    for (int i = 0; i < (int)vdsysinfobuffer.ulNumNodes; i++)
                    {
                        if (string.Compare(Wizard.SDServer.HostName, vdsysinfobuffer.Buffer[i].szNodeName, true) == 0)
                        {
                            for (int j = 0; j < vdsysinfobuffer.Buffer[i].DriverPropBuffer.Count; j++)
                            {
                                if (vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].driverType == M_EDriverType.iscsi
                                    && vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].iscsi.vendorType == M_EISCSIVendor.microsoft
                                    && vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].iscsi.msft.adapters.Count > 0)
                                {
                                    msIscsiAdapters = vdsysinfobuffer.Buffer[i].DriverPropBuffer[j].iscsi.msft.adapters;
                                }
                            }
                        }
                    }

                    // Without a Microsoft iSCSI adapter no session can be created, so the check
                    // fails with an error.
                    if (msIscsiAdapters == null || msIscsiAdapters.Count == 0)
                    {
                        throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_NO_ISCSI_ADAPTERS));
                    }

                    // Yes opens the session wizard; No returns false and the row stays unchecked.
                    DialogResult dialogResult = DevExpress.XtraEditors.XtraMessageBox.Show(SDResourceAccessor.GetString(MessageConstants.IDS_NO_ISCSI_CONNECTIONS),
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.YesNo);

                    if (dialogResult == DialogResult.Yes)
                    {
                        CreateISCSISessionWiz sessionCreationWiz = new CreateISCSISessionWiz(
                                                                            Wizard.SDServer,
                                                                            filername,
                                                                            vdsysinfobuffer,
                                                                            Wizard.SDServer.HostName
                                                                            );

                        // Modal, so the check waits until the session wizard closes.
                        DialogResult result = sessionCreationWiz.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            // EstablishSession decides the result when the wizard finished or
                            // reports no connection; an OK result where neither holds falls
                            // through to return true.
                            if ((sessionCreationWiz.ISCSISessionInfo.bFinished == true)
                                || (sessionCreationWiz.ISCSISessionInfo.bIsConnected == false))
                            {
                                return sessionCreationWiz.ISCSISessionInfo.EstablishSession();
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }
                }
                #endregion

                // Reached when a matching connection already exists, or after an OK from the
                // session wizard that did not call EstablishSession.
                return true;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion
        #endregion

        #region Next and previous click events

        #region CreateDiskInitiatorsPageOnPrevious
        /// <summary>
        /// Event handler for moving to create Disk Drive size step.
        /// </summary>
        /// <param name="szStepName"></param>
        protected override void OnPrevious(string szStepName)
        {
            // Picks the page to go back to; the finally block navigates even if this lookup
            // throws, using whatever step name was set by then.
            try
            {
                // Next may have been disabled here for lack of a checked row; the wizard's button
                // is shared, so it is enabled again before moving back.
                Wizard.btnNext.Enabled = true;

                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    // Create mode goes back to the snapshot schedule page when snapshot scheduling
                    // is on or any of the three unicode and snapdir settings has the listed value;
                    // otherwise to the drive size page. Example: bSnapSched false, dwCreateUnicode
                    // 1, dwConvertUnicode 1, dwNosnapdir 0 gives the drive size page.
                    if (diskCreateInfo.vdcreateInfo.bSnapSched ||
                                     diskCreateInfo.vdcreateInfo.dwCreateUnicode == 0 ||
                                     diskCreateInfo.vdcreateInfo.dwConvertUnicode == 0 ||
                                     diskCreateInfo.vdcreateInfo.dwNosnapdir == 1
                        )
                    {
                        szStepName = CreateDiskWizard.szCreateDiskSnapSchedPage;
                    }
                    else
                    {
                        szStepName = CreateDiskWizard.szCreateDiskDriveSizePage;
                    }
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    // Connect mode always goes back to its drive size page.
                    szStepName = ConnectDiskWizard.szConnectDiskDriveSizePage;
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                base.OnPrevious(szStepName);
            }
        }
        #endregion
        #region CreateDiskInitiatorsPageOnNext
        /// <summary>
        /// Event handler for moving to disk drive share page.
        /// </summary>
        /// <param name="stepName"></param>
        protected override void OnNext(string stepName)
        {
            try
            {
                // The incoming step name is replaced with the wizard's
                // szCreateDiskWiziGroupManagementPage or szConnectDiskWiziGroupManagementPage
                // step.
                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    stepName = CreateDiskWizard.szCreateDiskWiziGroupManagementPage;
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    stepName = ConnectDiskWizard.szConnectDiskWiziGroupManagementPage;
                }
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The base call sits in finally, so navigation proceeds even when an exception was
                // shown.
                base.OnNext(stepName);
            }
        }
        #endregion

        #endregion

        #region Event Handlers

        #region CreateDiskInitiatorsPageValidateStep
        private void CreateDiskInitiatorsPage_ValidateStep(object sender, CancelEventArgs e)
        {

        }
        #endregion
        #region CreateDiskInitiatorsPageKillActive
        /// <summary>
        /// Create an MSCS node iniator object, populate it with the selected initiators
        /// and then add it to the createDiskparams 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateDiskInitiatorsPage_KillActive(object sender, EventArgs e)
        {
            // Number of selected initiators; it bounds the passes of the copy loop below.
            int nCount = 0;
            try
            {
                #region Populate the MSCS initiators list in disk parameters
                // Rebuilt from scratch each time the page is left, so the parameters reflect the
                // current selections only.
                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    // Replaces any list left by an earlier visit to the page.
                    diskCreateInfo.vdcreateParam.mscs = new List<MSCSNodeInitiators>();
                    foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                    {
                        if (item.Value.bIsSelected)
                        {
                            nCount++;
                        }
                    }

                    // A single node entry named after this host receives all ports; no entries are
                    // added for other nodes.
                    MSCSNodeInitiators nodeInitiator = new MSCSNodeInitiators();

                    nodeInitiator.MSCSNodeName = diskCreateInfo.sdServer.HostName;
                    nodeInitiator.ports = new List<VDInitiator>();

                    diskCreateInfo.vdcreateParam.mscs.Add(nodeInitiator);

                    // Each pass copies the first selected, not yet copied initiator whose node
                    // name equals the host name, case-insensitively. Example: selections A, B, C
                    // on this host in dictionary order; pass 1 copies A, pass 2 skips A and copies
                    // B, pass 3 copies C. A selected initiator of another node is counted but
                    // never copied, so its pass adds nothing.
                    for (int i = 0; i < nCount; i++)
                    {
                        foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                        {
                            if (item.Value.bIsSelected && string.Compare(item.Value.sNodeName, diskCreateInfo.vdcreateParam.mscs[0].MSCSNodeName, true) == 0)
                            {
                                if (item.Value.bIsCopied == false)
                                {
                                    diskCreateInfo.vdcreateParam.mscs[0].ports.Add(item.Value.initiator);
                                    item.Value.bIsCopied = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Clears bIsCopied so the copy loop starts clean the next time the page is
                    // left.
                    foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                    {
                        if (item.Value.bIsCopied == true)
                        {
                            item.Value.bIsCopied = false;
                        }
                    }
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    // Same steps as create mode, writing to the connect parameters instead.
                    diskConnectInfo.vdconnectParam.mscs = new List<MSCSNodeInitiators>();
                    foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                    {
                        if (item.Value.bIsSelected)
                        {
                            nCount++;
                        }
                    }

                    MSCSNodeInitiators nodeInitiator = new MSCSNodeInitiators();

                    nodeInitiator.MSCSNodeName = diskConnectInfo.sdServer.HostName;
                    nodeInitiator.ports = new List<VDInitiator>();

                    diskConnectInfo.vdconnectParam.mscs.Add(nodeInitiator);

                    for (int i = 0; i < nCount; i++)
                    {
                        foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                        {
                            if (item.Value.bIsSelected && string.Compare(item.Value.sNodeName, diskConnectInfo.vdconnectParam.mscs[0].MSCSNodeName, true) == 0)
                            {
                                if (item.Value.bIsCopied == false)
                                {
                                    diskConnectInfo.vdconnectParam.mscs[0].ports.Add(item.Value.initiator);
                                    item.Value.bIsCopied = true;
                                    break;
                                }
                            }
                        }
                    }

                    foreach (KeyValuePair<string, InitiatorInfo> item in info.InitiatorInfoDictionary)
                    {
                        if (item.Value.bIsCopied == true)
                        {
                            item.Value.bIsCopied = false;
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                           SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region methods used by ItemChecking and ItemChecked event handlers of the checked list box

        /// <summary>
        /// Counts rows whose check state is Checked; used to gate Next and by the add and remove
        /// rules.
        /// </summary>
        public int GetCheckedItemCount()
        {
            int RetValue = 0;

            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in InitiatorsCheckListBox.Items)
            {
                if (item.CheckState == CheckState.Checked)
                    RetValue++;
            }

            return RetValue;

        }

        /// <summary>
        /// Clears the selection of the row being unchecked. Returns false, which cancels the
        /// uncheck, only when no row is checked; called from ItemChecking the row is still checked,
        /// so the count is at least one.
        /// </summary>
        public bool RemoveInitiator(DevExpress.XtraEditors.Controls.CheckedListBoxItem item)
        {
            if (GetCheckedItemCount() == 0)
            {
                return false;
            }

            // The row text is the dictionary key set in OnSetActive.
            string InitiatorName = item.Value.ToString();
            info.InitiatorInfoDictionary[InitiatorName].bIsSelected = false;

            return true;
        }

        /// <summary>
        /// Checks and records a newly ticked row; returning false cancels the tick in ItemChecking.
        /// The wait cursor covers the possibly slow iSCSI check and is restored in finally.
        /// </summary>
        public bool AddInitiator(DevExpress.XtraEditors.Controls.CheckedListBoxItem item)
        {
            Cursor oldCursor = Cursor.Current;

            try
            {

                Cursor.Current = Cursors.WaitCursor;

                VDSysInfoBuffer vdsysinfobuffer = null;

                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    vdsysinfobuffer = diskCreateInfo.vdsysinfobuffer;
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    vdsysinfobuffer = diskConnectInfo.vdsysinfobuffer;
                }

                // The count here does not include the row being ticked. With MPIO not installed
                // and the first node neither a guest OS nor ESX-enabled, only one initiator may be
                // checked: one row already checked gives a count of 1 and the new tick is refused.
                if ((GetCheckedItemCount() >= 1) && (!vdsysinfobuffer.Buffer[0].bIsMPIOInstalled)
                    && (!vdsysinfobuffer.Buffer[0].bIsGuestOS)
                    && (!vdsysinfobuffer.Buffer[0].bIsEsxEnabled)
                    )
                {
                    string messageString = SDResourceAccessor.GetString(MessageConstants.IDS_NO_MPIO);

                    DevExpress.XtraEditors.XtraMessageBox.Show(messageString, SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                #region get the selected initiator's type
                string InitiatorName = item.Value.ToString();
                M_EInitiatorType initiatorType;
                M_EInitiatorSubType iscsiInitiatorType;
                // The type rules apply only when something is already checked.
                if (GetCheckedItemCount() > 0)
                {
                    // Defaults kept if no dictionary entry is flagged selected.
                    initiatorType = M_EInitiatorType.iscsi;
                    iscsiInitiatorType = M_EInitiatorSubType.nat;

                    // Takes the type and, for iSCSI, the subtype of the first selected entry in
                    // dictionary order as the reference.
                    foreach (KeyValuePair<string, InitiatorInfo> itemf in info.InitiatorInfoDictionary)
                    {
                        if (itemf.Value.bIsSelected)
                        {
                            initiatorType = itemf.Value.initiator.initiatorType;
                            if (initiatorType == M_EInitiatorType.iscsi)
                                iscsiInitiatorType = itemf.Value.initiator.iscsiInitiator.iscsiInitiatorType;
                            break;
                        }
                    }

                    // On a guest OS all selected initiators must share one type and, for iSCSI,
                    // one subtype. Example: an iSCSI initiator is selected and the user ticks an
                    // FCP one; the types differ and the tick is refused with the mixed-type
                    // message.
                    if (vdsysinfobuffer.Buffer[0].bIsGuestOS)
                    {
                        if ((initiatorType != info.InitiatorInfoDictionary[InitiatorName].initiator.initiatorType) ||
                            (initiatorType == M_EInitiatorType.iscsi &&
                            iscsiInitiatorType != info.InitiatorInfoDictionary[InitiatorName].initiator.iscsiInitiator.iscsiInitiatorType)
                            )
                        {
                            string messageString =
                            SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS_NO_MIXED_TYPE);

                            DevExpress.XtraEditors.XtraMessageBox.Show(messageString, SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            return false;
                        }
                    }
                }
                #endregion

                #region connect Windows s/w initiator if required
                // Non-ESX iSCSI initiators need the host's software initiator to have a session
                // with the storage system; ConnectMSiSCSIInitiatorToTarget may create one or
                // refuse.
                if (info.InitiatorInfoDictionary[InitiatorName].initiator.initiatorType == M_EInitiatorType.iscsi
                    && !info.InitiatorInfoDictionary[InitiatorName].bIsEsxIscsi)
                {
                    if (!ConnectMSiSCSIInitiatorToTarget())
                    {
                        return false;
                    }
                }
                #endregion

                // Marked selected only after every check passes, so a refused tick leaves the
                // dictionary unchanged.
                info.InitiatorInfoDictionary[InitiatorName].bIsSelected = true;
                return true;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }

        }
        #endregion
        #region CreateDiskInitiatorsInitiatorsCheckListBoxItemChecking
        /// <summary>
        /// Raised before the row's state changes: a checked row is being unchecked and an unchecked
        /// row is being checked. A false result from either helper sets e.Cancel so the row keeps
        /// its state.
        /// </summary>
        private void InitiatorsCheckListBox_ItemChecking(object sender, DevExpress.XtraEditors.Controls.ItemCheckingEventArgs e)
        {
            bool ret = false;
            try
            {
                DevExpress.XtraEditors.Controls.CheckedListBoxItem item = InitiatorsCheckListBox.Items[e.Index];
                if (item.CheckState == CheckState.Checked)
                {
                    ret = RemoveInitiator(item);
                }
                else if (item.CheckState == CheckState.Unchecked)
                {
                    ret = AddInitiator(item);
                }

                if (!ret)
                {
                    e.Cancel = true;
                }

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                                                          SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS),
                                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region CreateDiskInitiatorsInitiatorsCheckListBoxItemChecked
        /// <summary>
        /// Runs after the state change is applied, so the count already includes it; Next is
        /// enabled only with at least one checked row. Errors are logged, not shown.
        /// </summary>
        private void InitiatorsCheckListBox_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            try
            {
                if (GetCheckedItemCount() == 0)
                    Wizard.btnNext.Enabled = false;
                else
                    Wizard.btnNext.Enabled = true;
            }
            catch (Exception ex)
            {
                LogUtility.WriteLog("InitiatorsCheckListBox_ItemCheck thrown an exception reason = " + ex.Message);
            }
        }
        #endregion
        #region CreateDiskInitiatorsInitiatorsCheckListBoxDrawItem
        /// <summary>
        /// Owner-draws the three header rows, recognised by comparing the row text with the header
        /// resource strings.
        /// </summary>
        private void InitiatorsCheckListBox_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            string itemText = "";
            itemText = e.Item.ToString();

            if (itemText.CompareTo(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_FIBERCH_415")) == 0
                || itemText.CompareTo(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_MICROSO_416")) == 0
                || itemText.CompareTo(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_ESXISCS_417")) == 0
                )
            {
                ControlPaint.DrawCheckBox(e.Graphics, new Rectangle(0, 0, 0, 0), ButtonState.Flat);
                System.Drawing.Brush brush = Brushes.Black;
                // Leading spaces indent the bold header text; setting e.Handled below skips the
                // control's own drawing of the row.
                itemText = "      " + itemText;

                Font fontbe1 = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                e.Graphics.DrawString(itemText, fontbe1, brush, e.Bounds.X, e.Bounds.Y);
                e.Handled = true;
            }
            else
            {
                // Initiator rows keep the control's drawing with a white background and black
                // text.
                e.Appearance.BackColor = Color.White;
                e.Appearance.ForeColor = Color.Black;
            }
        }
        #endregion

        #endregion

        #region DiskInitiatorWizPageDispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; the base class then
            // disposes the page.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiskInitiatorsOneNodePage));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.InitiatorsCheckListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InitiatorsCheckListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.groupControl1);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // groupControl1
            // 
            this.groupControl1.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupControl1.AppearanceCaption.Options.UseFont = true;
            this.groupControl1.Controls.Add(this.InitiatorsCheckListBox);
            this.groupControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // InitiatorsCheckListBox
            // 
            this.InitiatorsCheckListBox.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InitiatorsCheckListBox.Appearance.Options.UseFont = true;
            this.InitiatorsCheckListBox.CheckOnClick = true;
            this.InitiatorsCheckListBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.InitiatorsCheckListBox, "InitiatorsCheckListBox");
            this.InitiatorsCheckListBox.Name = "InitiatorsCheckListBox";
            this.InitiatorsCheckListBox.StyleController = this.layoutControl1;
            this.InitiatorsCheckListBox.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.InitiatorsCheckListBox_DrawItem);
            this.InitiatorsCheckListBox.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.InitiatorsCheckListBox_ItemCheck);
            this.InitiatorsCheckListBox.ItemChecking += new DevExpress.XtraEditors.Controls.ItemCheckingEventHandler(this.InitiatorsCheckListBox_ItemChecking);
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(508, 249);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.AppearanceGroup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.layoutControlGroup2.AppearanceGroup.Options.UseFont = true;
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.DefaultLayoutType = DevExpress.XtraLayout.Utils.LayoutType.Horizontal;
            this.layoutControlGroup2.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutControlGroup2.ExpandButtonVisible = true;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem1});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new System.Drawing.Size(506, 247);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.groupControl1;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 57);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(506, 190);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(506, 57);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // DiskInitiatorsOneNodePage
            // 
            this.Controls.Add(this.layoutControl1);
            this.Name = "DiskInitiatorsOneNodePage";
            resources.ApplyResources(this, "$this");
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CreateDiskInitiatorsPage_ValidateStep);
            this.KillActive += new System.EventHandler(this.CreateDiskInitiatorsPage_KillActive);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InitiatorsCheckListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
