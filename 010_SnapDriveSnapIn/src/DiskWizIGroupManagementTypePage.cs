/*
 * Wizard page that records whether initiator groups are managed manually, then routes the wizard
 * onward. The ValidateStep handler writes the manual flag into the create or connect parameters.
 * OnNext sends manual management to a single-node or cluster igroup selection page, and automatic
 * management through NextAfterIGroups, which the cluster group page also calls. SingleNode decides
 * both the manual forward route and the backward route to the single or two-node initiator page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Igroup step of the create and connect disk wizards: SnapDrive manages the initiator groups
    /// of the selected initiators itself, or the user picks existing igroups on the next page.
    /// </summary>
    public class DiskWizIGroupManagementTypePage : WizardPageBase
    {
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        private LabelControl labelControl1;
        private RadioButton AutomaticRadio;
        private RadioButton ManualRadio;

        public DiskWizIGroupManagementTypePage(WizardFormBase wiz)
            : base(wiz)
        {
            if (wiz is CreateDiskWizard)
            {
                diskCreateInfo = ((CreateDiskWizard)wiz).diskCreateInfo;
                diskWizardType = DiskWizardType.CreateDisk;
            }
            else if (wiz is ConnectDiskWizard)
            {
                diskConnectInfo = ((ConnectDiskWizard)wiz).diskConnectInfo;
                diskWizardType = DiskWizardType.ConnectDisk;
            }
            InitializeComponent();
            LayOut = PageLayOut.Interior;
            Name = CreateDiskWizard.szCreateDiskWiziGroupManagementPage;
        }

        /// <summary>
        /// The step that follows the igroup choice: the cluster group page for a shared disk on a
        /// cluster (unless the cluster group was just chosen), the datastore page on an ESX guest
        /// whose first initiator is a predefined, one-to-many or manual one, else the finish page.
        /// </summary>
        internal static string NextAfterIGroups(WizardFormBase wiz, bool bClusterGroupChosen)
        {
            // The wizard's runtime type, not a page field, picks the info object, so this static
            // helper can be called from any page of either wizard.
            bool bCreate = wiz is CreateDiskWizard;
            VDSysInfoBuffer sysinfo;
            bool bShared;
            // Only the connect parameters carry a reserved flag; for create it stays false, so it
            // never blocks the cluster group route.
            bool bReserved = false;
            List<MSCSNodeInitiators> mscs;
            if (bCreate)
            {
                DiskCreateInfo info = ((CreateDiskWizard)wiz).diskCreateInfo;
                sysinfo = info.vdsysinfobuffer;
                bShared = info.vdcreateParam.bSharedDiskType;
                mscs = info.vdcreateParam.mscs;
            }
            else
            {
                DiskConnectInfo info = ((ConnectDiskWizard)wiz).diskConnectInfo;
                sysinfo = info.vdsysinfobuffer;
                bShared = info.vdconnectParam.bSharedDiskType;
                bReserved = info.vdconnectParam.bReserved;
                mscs = info.vdconnectParam.mscs;
            }
            // Example: a shared, unreserved disk on a cluster system, called with false, goes to
            // the cluster group page; the same call from that page passes true and falls through
            // to the checks below.
            if (!bClusterGroupChosen && bShared && sysinfo.bClusterSystem && !bReserved)
            {
                return bCreate ? CreateDiskWizard.szCreateDiskWizClusterGroupPage : ConnectDiskWizard.szConnectDiskWizClusterGroupPage;
            }
            // Each level is checked before indexing, so an empty node buffer or a null or empty
            // mscs or port list skips the datastore case and ends at the finish page.
            if (sysinfo.Buffer.Count > 0 && sysinfo.Buffer[0].bIsGuestOS && sysinfo.Buffer[0].bIsEsxEnabled
                && mscs != null && mscs.Count > 0 && mscs[0].ports != null && mscs[0].ports.Count > 0)
            {
                VDInitiator first = mscs[0].ports[0];
                // Only the first port of the first mscs entry is examined; a predefined initiator
                // qualifies whatever its iSCSI details, and an iSCSI one qualifies when its
                // subtype is OneToMany or Manual.
                if (first.initiatorType == M_EInitiatorType.Predefined
                    || (first.iscsiInitiator != null && (first.iscsiInitiator.iscsiInitiatorType == M_EInitiatorSubType.OneToMany
                        || first.iscsiInitiator.iscsiInitiatorType == M_EInitiatorSubType.Manual)))
                {
                    return bCreate ? CreateDiskWizard.szCreateDiskWizSelectDatastore : ConnectDiskWizard.szConnectDiskWizSelectDatastore;
                }
            }
            return bCreate ? CreateDiskWizard.szCreateDiskWizFinishPage : ConnectDiskWizard.szConnectDiskWizFinishPage;
        }

        private bool SingleNode
        {
            // True when the system has one node or the disk is not shared; for example, two nodes
            // with a dedicated disk still count as a single node.
            get
            {
                if (diskWizardType == DiskWizardType.CreateDisk)
                    return diskCreateInfo.vdsysinfobuffer.ulNumNodes == 1 || !diskCreateInfo.vdcreateParam.bSharedDiskType;
                return diskConnectInfo.vdsysinfobuffer.ulNumNodes == 1 || !diskConnectInfo.vdconnectParam.bSharedDiskType;
            }
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTI_15");
            Wizard.SubTitle = "Select how the initiator groups that map the LUN to the initiators are managed.";
            AutomaticRadio.Focus();
        }

        /// <summary>
        /// The stored flag reflects the radio state when the step is validated; this handler never
        /// cancels.
        /// </summary>
        private void IGroupManagementTypePage_ValidateStep(object sender, CancelEventArgs e)
        {
            if (diskWizardType == DiskWizardType.CreateDisk)
                diskCreateInfo.vdcreateParam.bManualIGroupMgmt = ManualRadio.Checked;
            else
                diskConnectInfo.vdconnectParam.bManualIGroupMgmt = ManualRadio.Checked;
        }

        protected override void OnNext(string stepName)
        {
            try
            {
                bool bCreate = diskWizardType == DiskWizardType.CreateDisk;
                // Manual management goes to a selection page instead of the shared routing helper.
                if (ManualRadio.Checked)
                {
                    if (SingleNode)
                        stepName = bCreate ? CreateDiskWizard.szCreateDiskiGroupSelectionPage : ConnectDiskWizard.szConnectDiskiGroupSelectionPage;
                    else
                        stepName = bCreate ? CreateDiskWizard.szCreateDiskIGroupClusterSelectionPage : ConnectDiskWizard.szConnectDiskIGroupClusterSelectionPage;
                }
                else
                {
                    stepName = NextAfterIGroups(Wizard, false);
                }
            }
            catch (Exception ex)
            {
                // On failure the finally block still navigates, using the step name that was
                // passed in.
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnNext(stepName);
            }
        }

        protected override void OnPrevious(string szStepName)
        {
            // Back leads to the initiator page that matches the SingleNode test used going
            // forward.
            if (diskWizardType == DiskWizardType.CreateDisk)
                szStepName = SingleNode ? CreateDiskWizard.szCreateDiskInitiatorsPage : CreateDiskWizard.szCreateDiskTwoNodeInitiatorsPage;
            else
                szStepName = SingleNode ? ConnectDiskWizard.szConnectDiskInitiatorsPage : ConnectDiskWizard.szConnectDiskTwoNodeInitiatorsPage;
            base.OnPrevious(szStepName);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new LabelControl();
            this.AutomaticRadio = new RadioButton();
            this.ManualRadio = new RadioButton();
            this.SuspendLayout();
            this.labelControl1.Location = new Point(16, 14);
            this.labelControl1.Size = new Size(500, 16);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Initiator group management:";
            this.AutomaticRadio.Checked = true;
            this.AutomaticRadio.Location = new Point(30, 40);
            this.AutomaticRadio.Size = new Size(500, 20);
            this.AutomaticRadio.Name = "AutomaticRadio";
            this.AutomaticRadio.Text = "&Automatic: SnapDrive creates or reuses the initiator groups";
            this.ManualRadio.Location = new Point(30, 66);
            this.ManualRadio.Size = new Size(500, 20);
            this.ManualRadio.Name = "ManualRadio";
            this.ManualRadio.Text = "&Manual: select existing initiator groups on the storage system";
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.AutomaticRadio);
            this.Controls.Add(this.ManualRadio);
            this.Name = "DiskWizIGroupManagementTypePage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.IGroupManagementTypePage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
