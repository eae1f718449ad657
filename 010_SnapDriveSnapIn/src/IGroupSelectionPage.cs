/*
 * Lets the user check existing igroups on the storage system that map the LUN, for either the
 * create or the connect disk wizard. On each activation OnSetActive gathers the initiators of all
 * cluster nodes from the wizard's settings, reads the storage system's igroups and lists those
 * IGroupsHelpers keeps. Rows and iGroupListItems share indexes. Validation copies the check marks
 * back into iGroupListItems and refuses to continue unless the checked groups cover every selected
 * initiator; only then are they stored in pIGroupsArr. Next asks DiskWizIGroupManagementTypePage
 * for the following page; Previous returns to the igroup management type page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Manual igroup step of the create and connect disk wizards: lists the storage system's
    /// igroups that fit the selected initiators; the checked ones, which together must hold every
    /// selected initiator, go to pIGroupsArr.
    /// </summary>
    public class IGroupSelectionPage : WizardPageBase
    {
        /// <summary>
        /// Protected so the cluster variant uses the same wizard settings.
        /// </summary>
        protected DiskWizardType diskWizardType;
        protected DiskCreateInfo diskCreateInfo;
        protected DiskConnectInfo diskConnectInfo;
        /// <summary>
        /// One entry per list row, in row order; also carries each row's check state for the
        /// coverage check.
        /// </summary>
        private List<IGroupListItem> iGroupListItems = new List<IGroupListItem>();
        /// <summary>
        /// Initiators of every node in mscs, as strings made by VDInitiatorStringify.
        /// </summary>
        private List<string> selectedInitiators = new List<string>();
        private LabelControl labelControl1;
        private CheckedListBox IGroupsCheckListBox;
        private DXErrorProvider ErrorProvider;
        private IContainer components;

        public IGroupSelectionPage(WizardFormBase wiz)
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
            Name = CreateDiskWizard.szCreateDiskiGroupSelectionPage;
        }

        /// <summary>
        /// Virtual so the cluster variant shows its own title; also captions the error box.
        /// </summary>
        protected virtual string PageTitle
        {
            get { return SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTI_475"); }
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = PageTitle;
            Wizard.SubTitle = "Select the initiator groups that map the LUN; together they must hold every selected initiator.";
            ErrorProvider.SetError(IGroupsCheckListBox, "");
            // Rows, items and initiators are cleared together so they stay aligned; check marks
            // from an earlier visit are lost.
            IGroupsCheckListBox.Items.Clear();
            iGroupListItems.Clear();
            selectedInitiators.Clear();
            try
            {
                string filer;
                bool bShared;
                List<MSCSNodeInitiators> mscs;
                VDSysInfoBuffer sysinfo;
                // Both wizards keep the same fields in different parameter objects; this picks the
                // set to read.
                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    filer = diskCreateInfo.vdcreateParam.filername;
                    bShared = diskCreateInfo.vdcreateParam.bSharedDiskType;
                    mscs = diskCreateInfo.vdcreateParam.mscs;
                    sysinfo = diskCreateInfo.vdsysinfobuffer;
                }
                else
                {
                    filer = diskConnectInfo.vdconnectParam.filername;
                    bShared = diskConnectInfo.vdconnectParam.bSharedDiskType;
                    mscs = diskConnectInfo.vdconnectParam.mscs;
                    sysinfo = diskConnectInfo.vdsysinfobuffer;
                }
                // With no mscs list no initiators are gathered and selectedInitiators stays empty.
                if (mscs != null)
                {
                    foreach (MSCSNodeInitiators node in mscs)
                    {
                        foreach (VDInitiator port in node.ports)
                        {
                            selectedInitiators.Add(VDInitiatorStringify.stringify(port));
                        }
                    }
                }
                List<IGroupInformation> iGroups;
                iGroupManagementClientFactory.CreateInstance(Wizard.SDServer).channel.GetFilerIGroups(filer, out iGroups);
                // Guest OS and ESX flags come from the first sysinfo entry only; an empty buffer
                // gives false for both.
                bool bGuestOS = sysinfo.Buffer.Count > 0 && sysinfo.Buffer[0].bIsGuestOS;
                bool bEsx = sysinfo.Buffer.Count > 0 && sysinfo.Buffer[0].bIsEsxEnabled;
                // A null igroup list is treated as empty; the helper fills iGroupListItems through
                // the ref argument.
                IGroupsHelpers.FilterIGroupsBySelectedInitiators(selectedInitiators, iGroups ?? new List<IGroupInformation>(), bGuestOS, bShared, bEsx, ref iGroupListItems);
                foreach (IGroupListItem item in iGroupListItems)
                {
                    // Every row starts unchecked, whatever pIGroupsArr already holds.
                    IGroupsCheckListBox.Items.Add(item.iGroupInfo.szIGroupName + "  (" + ManageIGroupListPage.TypeText(item.iGroupInfo.eIGroupType) + ")", false);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the page stays open with the rows added so
                // far.
                SDExceptionHandler h = new SDExceptionHandler(ex);
                XtraMessageBox.Show(h.sdResult._message, PageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            IGroupsCheckListBox.Focus();
        }

        private void IGroupSelectionPage_ValidateStep(object sender, CancelEventArgs e)
        {
            ErrorProvider.SetError(IGroupsCheckListBox, "");
            List<IGroupInformation> chosen = new List<IGroupInformation>();
            // Walks iGroupListItems by index, relying on one row per item in the same order.
            for (int i = 0; i < iGroupListItems.Count; i++)
            {
                bool bChecked = IGroupsCheckListBox.GetItemChecked(i);
                // The check state is written back first because the coverage check reads it from
                // the items.
                iGroupListItems[i].eIGroupCheckStatus = bChecked ? ECheckStatus.eChecked : ECheckStatus.eNotChecked;
                if (bChecked)
                    chosen.Add(iGroupListItems[i].iGroupInfo);
            }
            // As the error message says, with initiators A and B selected, group 1 holding A and
            // group 2 holding B, both groups must be checked or the step is cancelled.
            if (!IGroupsHelpers.IGroupsHaveAllSelectedInitiators(selectedInitiators, iGroupListItems))
            {
                ErrorProvider.SetError(IGroupsCheckListBox, "The checked initiator groups must together hold every selected initiator.", ErrorType.Critical);
                e.Cancel = true;
                return;
            }
            // Written only after the check passes, so a refused step leaves the earlier
            // pIGroupsArr untouched.
            if (diskWizardType == DiskWizardType.CreateDisk)
                diskCreateInfo.vdcreateParam.pIGroupsArr = chosen;
            else
                diskConnectInfo.vdconnectParam.pIGroupsArr = chosen;
        }

        protected override void OnNext(string stepName)
        {
            try
            {
                // If working out the next page throws, the message is shown and the finally block
                // passes the original step name on.
                stepName = DiskWizIGroupManagementTypePage.NextAfterIGroups(Wizard, false);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnNext(stepName);
            }
        }

        protected override void OnPrevious(string szStepName)
        {
            // Previous always goes back to the igroup management type page of the wizard in use.
            szStepName = diskWizardType == DiskWizardType.ConnectDisk ? ConnectDiskWizard.szConnectDiskWiziGroupManagementPage : CreateDiskWizard.szCreateDiskWiziGroupManagementPage;
            base.OnPrevious(szStepName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Disposing components also releases the error provider created with it.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelControl1 = new LabelControl();
            this.IGroupsCheckListBox = new CheckedListBox();
            this.ErrorProvider = new DXErrorProvider(this.components);
            this.SuspendLayout();
            this.labelControl1.Location = new Point(12, 8);
            this.labelControl1.Size = new Size(527, 18);
            this.labelControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Initiator groups on the storage system that fit the selected initiators:";
            this.IGroupsCheckListBox.CheckOnClick = true;
            this.IGroupsCheckListBox.Location = new Point(12, 30);
            this.IGroupsCheckListBox.Size = new Size(500, 230);
            this.IGroupsCheckListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.IGroupsCheckListBox.Name = "IGroupsCheckListBox";
            this.ErrorProvider.ContainerControl = this;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.IGroupsCheckListBox);
            this.Name = "IGroupSelectionPage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.IGroupSelectionPage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
