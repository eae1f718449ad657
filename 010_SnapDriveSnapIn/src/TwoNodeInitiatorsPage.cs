/*
 * A wizard page that lets the user choose initiators for the current host by moving them from
 * listBoxMain to listBoxLatest. Each time it becomes active, it asks the server for its virtual
 * disk system info and rebuilds InitiatorInfo from the node whose name matches the host. It then
 * adds each initiator's text to listBoxMain unless it is already in either list. The Add and
 * Remove buttons, and double-clicks on either list, move the selected string between the two lists
 * and enable or disable the buttons to match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SDManagedAdaptor;
using SDManagedResources;
using SDManagedInterfaces;

using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    public partial class TwoNodeInitiatorsPage : WizardPageBase
    {
        public TwoNodeInitiatorsPage(WizardFormBase wiz)
            : base(wiz)
        {
            InitializeComponent();
            // The page takes the create-disk wizard's initiators page name, so the wizard finds it
            // under that name.
            Name = CreateDiskWizard.szCreateDiskInitiatorsPage;
            LayOut = PageLayOut.Exterior;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();

            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZW_WELCOME_270");
            Wizard.SubTitle = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_TWONODEI_THISWIZ_550");
            Wizard.SideBarImage = WizardFormBase.DefaultSideBarImage;

            VDSysInfoBuffer sysInfoBuffer;

            // If fetching the system info fails, the error is shown and the method returns, so
            // InitiatorInfo and both lists keep what they held before.
            try
            {
                LUNProvisioningClient lpsClient = LUNProvisioningClientFactory.CreateInstance(Wizard.SDServer);
                lpsClient.channel.GetVirtualDiskSystemInfo(false, out sysInfoBuffer);
            }
            catch (Exception e)
            {
                SDExceptionHandler sdeh = new SDExceptionHandler(e);
                XtraMessageBox.Show(e.Message, GlobalConstants.InitiatorsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ApplyCurrentNodeInfo(sysInfoBuffer);
            ShowClusterNodes(sysInfoBuffer);

            // The Contains checks on both lists keep an initiator from appearing twice across
            // reactivations, and from returning to listBoxMain once it has been moved to
            // listBoxLatest.
            foreach (KeyValuePair<VDInitiator, InitiatorStateInfo> kvp in this.InitiatorInfo)
            {
                if (!listBoxMain.Items.Contains(VDInitiatorStringify.stringify(kvp.Key)) && !listBoxLatest.Items.Contains(VDInitiatorStringify.stringify(kvp.Key)))
                    listBoxMain.Items.Add(VDInitiatorStringify.stringify(kvp.Key));
            }

        }

        /// <summary>
        /// Keyed by initiator; ApplyCurrentNodeInfo clears and refills it, and every entry is
        /// created with bSelected false.
        /// </summary>
        public Dictionary<VDInitiator, InitiatorStateInfo> InitiatorInfo = new Dictionary<VDInitiator, InitiatorStateInfo>();

        //Event handler for Add button, meaning the selected initiator will be selected to  become a managed initator
        private void AddBtn_Click(object sender, EventArgs e)
        {
            // Doing nothing when there is no selection also covers the double-click handler, which
            // calls this with no item chosen.
            if (listBoxMain.Items.Count == 0 || listBoxMain.SelectedItem == null)
                return;

            // The index is saved before the removal so a neighbouring item can be selected
            // afterwards.
            int i = listBoxMain.SelectedIndex;
           
            string selectedItem = (string)listBoxMain.SelectedItem;
            listBoxMain.Items.Remove(selectedItem);
            listBoxLatest.Items.Add(selectedItem);

            // Example with three items: removing index 2 leaves a count of 2, so index 1 is
            // selected; removing index 0 selects the new item 0, the one that moved up. When the
            // last item goes, i is 0 and so is the count, so -1 is assigned and the selection is
            // cleared.
            if (i == listBoxMain.Items.Count)
            {
                listBoxMain.SelectedIndex = i - 1;
            }
            else
            {
                // The post-increment assigns the old value of i, which is the item that slid into
                // the removed slot.
                listBoxMain.SelectedIndex = i++;
            }
            // Each button is enabled only while its source list has items.
            if (listBoxMain.Items.Count == 0)
            {
                AddBtn.Enabled = false;
            }
            else
            {
                AddBtn.Enabled = true;
            }

            if (listBoxLatest.Items.Count == 0)
            {
                RemoveBtn.Enabled = false;
            }
            else
            {
                RemoveBtn.Enabled = true;
            }
           
        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            // This mirrors AddBtn_Click with the two lists swapped, including how the next
            // selection is chosen.
            if (listBoxLatest.Items.Count == 0 || listBoxLatest.SelectedItem == null)
                return;

            int i = listBoxLatest.SelectedIndex;

            string selectedItem = (string)listBoxLatest.SelectedItem;
            listBoxLatest.Items.Remove(selectedItem);
            listBoxMain.Items.Add(selectedItem);
            
            if (i == listBoxLatest.Items.Count)
            {
                listBoxLatest.SelectedIndex = i - 1;
            }
            else
            {
                listBoxLatest.SelectedIndex = i++;
            }

            if (listBoxLatest.Items.Count == 0)
            {
                RemoveBtn.Enabled = false;
            }
            else
            {
                RemoveBtn.Enabled = true;
            }
            if (listBoxMain.Items.Count == 0)
            {
                AddBtn.Enabled = false;
            }
            else
            {
                AddBtn.Enabled = true;
            }
            
        }

        /// <summary>
        /// Both double-click handlers pass null event arguments, which the click handlers never
        /// read.
        /// </summary>
        private void listBoxLatest_DoubleClick(object sender, EventArgs e)
        {
            RemoveBtn_Click(this, null);
        }

        private void listBoxMain_DoubleClick(object sender, EventArgs e)
        {
            AddBtn_Click(this, null);
        }

        /// <summary>
        /// Only the node whose name matches the wizard server's host name, ignoring case, adds
        /// entries. Each entry records the server's ServerName as its node name.
        /// </summary>
        private void ApplyCurrentNodeInfo(VDSysInfoBuffer sysInfo)
        {
            this.InitiatorInfo.Clear();

            for (int i = 0; i < (int)sysInfo.ulNumNodes; i++)
            {
                if (String.Compare(Wizard.SDServer.HostName, sysInfo.Buffer[i].szNodeName, true) == 0)
                {
                    List<VDDriverProp> driverPropBuffer = sysInfo.Buffer[i].DriverPropBuffer;
                    for (int j = 0; j < driverPropBuffer.Count; j++)
                    {
                        switch (driverPropBuffer[j].driverType)
                        {
                            // One FC initiator is made per port WWN across all adapters, so two
                            // adapters with two ports each give four entries.
                            case M_EDriverType.EDRIVER_TYPE_FCP:
                                List<VDFcpAdapterProp> adapterPropBuffer = driverPropBuffer[j].FCPAdapterPropBuffer;
                                for (int k = 0; k < adapterPropBuffer.Count; k++)
                                {
                                    List<VDFcpPortProp> fcpPortPropList = adapterPropBuffer[k].PortPropBuffer;
                                    for (int l = 0; l < fcpPortPropList.Count; l++)
                                    {
                                        VDInitiator initiator = new VDInitiator();
                                        initiator.fcpInitiator = new VDFcpInitiator();
                                        initiator.fcpInitiator.initiatorPortName = fcpPortPropList[l].portWWN;
                                        initiator.initiatorType = M_EInitiatorType.EINITIATOR_FCPORT;

                                        InitiatorStateInfo stateInfo = new InitiatorStateInfo();
                                        stateInfo.bSelected = false;
                                        stateInfo.sNodeName = Wizard.SDServer.ServerName;

                                        // Assigning through the indexer replaces an entry with an
                                        // equal key, where Add would throw.
                                        InitiatorInfo[initiator] = stateInfo;
                                    }
                                }
                                break;
                            case M_EDriverType.EDRIVER_TYPE_ISCSI:
                                // A Microsoft iSCSI driver gives one initiator taken straight from
                                // its own initiator field.
                                if (driverPropBuffer[j].iscsi.vendorType == M_EISCSIVendor.EISCSI_VENDOR_MSFT)
                                {
                                    VDInitiator initiator = new VDInitiator();
                                    InitiatorStateInfo stateInfo = new InitiatorStateInfo();
                                    initiator.initiatorType = M_EInitiatorType.EINITIATOR_ISCSI;
                                    initiator.iscsiInitiator = driverPropBuffer[j].iscsi.msft.initiator;

                                    stateInfo.bSelected = false;
                                    stateInfo.sNodeName = Wizard.SDServer.ServerName;

                                    InitiatorInfo[initiator] = stateInfo;
                                }
                                else
                                {
                                    //Support multiple iSCSI initiators
                                    List<SDVMwareIscsiAdapter> adapters = driverPropBuffer[j].iscsi.vmware.adapters;

                                    // Any other vendor gives one initiator per adapter, copying
                                    // only its node name and iSCSI initiator type into a new
                                    // VDIscsiInitiator.
                                    for (int x = 0; x < adapters.Count; x++)
                                    {
                                        VDInitiator initiator = new VDInitiator();
                                        InitiatorStateInfo stateInfo = new InitiatorStateInfo();
                                        initiator.initiatorType = M_EInitiatorType.EINITIATOR_ISCSI;
                                        initiator.iscsiInitiator = new VDIscsiInitiator();
                                        initiator.iscsiInitiator.nodeName = driverPropBuffer[j].iscsi.vmware.adapters[x].initiator.nodeName;
                                        initiator.iscsiInitiator.iscsiInitiatorType = driverPropBuffer[j].iscsi.vmware.adapters[x].initiator.iscsiInitiatorType;

                                        stateInfo.bSelected = false;
                                        stateInfo.sNodeName = Wizard.SDServer.ServerName;

                                        InitiatorInfo[initiator] = stateInfo;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
