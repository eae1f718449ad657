/*
 * Fits the initiators page into the create and connect disk wizards. ShowClusterNodes lists the
 * nodes of a system info buffer. On leaving the page, OnKillActive rewrites the selected flags in
 * InitiatorInfo from listBoxLatest and stores a single MSCSNodeInitiators entry, for the server's
 * host, in the wizard's create or connect parameters. OnNext stays put while listBoxLatest is
 * empty, and OnPrevious chooses the page to return to from the create info.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The page's part in the create and connect disk wizards: it shows the cluster's nodes, hands
    /// the selected initiators to the disk parameters and steps to the neighbouring pages.
    /// </summary>
    public partial class TwoNodeInitiatorsPage
    {
        private void ShowClusterNodes(VDSysInfoBuffer sysInfo)
        {
            // Cleared first, so showing the nodes again does not duplicate them; one entry per
            // VDSysInfo, in buffer order.
            ClusterNodeListBox.Items.Clear();
            foreach (VDSysInfo node in sysInfo.Buffer)
            {
                ClusterNodeListBox.Items.Add(node.szNodeName);
            }
        }

        /// <summary>
        /// The selected initiators become the host's entry of the disk parameters' node list.
        /// </summary>
        protected override void OnKillActive()
        {
            base.OnKillActive();
            MSCSNodeInitiators nodeInitiators = new MSCSNodeInitiators();
            nodeInitiators.MSCSNodeName = Wizard.SDServer.HostName;
            nodeInitiators.ports = new List<VDInitiator>();
            foreach (KeyValuePair<VDInitiator, InitiatorStateInfo> kvp in InitiatorInfo)
            {
                // An initiator counts as selected when its stringified form is in listBoxLatest,
                // so every flag is rewritten, clearing those no longer listed.
                kvp.Value.bSelected = listBoxLatest.Items.Contains(VDInitiatorStringify.stringify(kvp.Key));
                if (kvp.Value.bSelected)
                {
                    nodeInitiators.ports.Add(kvp.Key);
                }
            }
            // The new list replaces any earlier one rather than adding to it.
            List<MSCSNodeInitiators> mscs = new List<MSCSNodeInitiators>();
            mscs.Add(nodeInitiators);
            // For a wizard of neither type the list is built and dropped.
            if (Wizard is CreateDiskWizard)
            {
                ((CreateDiskWizard)Wizard).diskCreateInfo.vdcreateParam.mscs = mscs;
            }
            else if (Wizard is ConnectDiskWizard)
            {
                ((ConnectDiskWizard)Wizard).diskConnectInfo.vdconnectParam.mscs = mscs;
            }
        }

        protected override void OnNext(string stepName)
        {
            // Returning without calling the base keeps the wizard on this page.
            if (listBoxLatest.Items.Count == 0)
            {
                XtraMessageBox.Show(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_TWONODEI_THISWIZ_550"), GlobalConstants.InitiatorsCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The step name passed in is ignored; Next always leads to the group management step
            // of the wizard's kind.
            stepName = (Wizard is ConnectDiskWizard) ? ConnectDiskWizard.szConnectDiskWiziGroupManagementPage : CreateDiskWizard.szCreateDiskWiziGroupManagementPage;
            base.OnNext(stepName);
        }

        protected override void OnPrevious(string szStepName)
        {
            if (Wizard is CreateDiskWizard)
            {
                VDCreateInfo ci = ((CreateDiskWizard)Wizard).diskCreateInfo.vdcreateInfo;
                // Back goes to the snap schedule page when any of these flags is set, otherwise to
                // the drive size page: with bSnapSched false, dwCreateUnicode 1, dwConvertUnicode
                // 1 and dwNosnapdir 0 it goes to drive size.
                szStepName = (ci.bSnapSched || ci.dwCreateUnicode == 0 || ci.dwConvertUnicode == 0 || ci.dwNosnapdir == 1)
                    ? CreateDiskWizard.szCreateDiskSnapSchedPage : CreateDiskWizard.szCreateDiskDriveSizePage;
            }
            else if (Wizard is ConnectDiskWizard)
            {
                szStepName = ConnectDiskWizard.szConnectDiskDriveSizePage;
            }
            base.OnPrevious(szStepName);
        }
    }
}
