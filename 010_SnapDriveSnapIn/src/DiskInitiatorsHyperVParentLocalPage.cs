/*
 * Wizard page, shared by the create and connect disk wizards, that lists the parent host's
 * initiators, lets the user check some, and on leaving writes a pass-through flag into the
 * wizard's create or connect parameters. When any initiator is checked, it also writes a single
 * MSCSNodeInitiators entry for the parent. OnSetActive builds the list until parentInitiators
 * exists, OnKillActive records the checked ports, and OnNext goes to the finish page when any box
 * is checked, else to the ordinary initiators page. The wizard type set in the constructor decides
 * which info object each step reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Initiator step for a dedicated disk on a Hyper-V guest that can take pass-through disks: the
    /// initiators of the Hyper-V parent are listed. Checking any of them makes the disk a pass-through
    /// disk mapped to those initiators; with none checked the guest's own initiators are used.
    /// </summary>
    public class DiskInitiatorsHyperVParentLocalPage : WizardPageBase
    {
        /// <summary>
        /// Set in the constructor together with the matching info field; the other info field stays
        /// null.
        /// </summary>
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        /// <summary>
        /// Null until OnSetActive builds it; once set, later activations skip loading so the check
        /// list is not filled twice.
        /// </summary>
        private HostInitiator parentInitiators;
        private string parentName;
        private LabelControl labelControl1;
        private CheckedListBox InitiatorsCheckListBox;

        public DiskInitiatorsHyperVParentLocalPage(WizardFormBase wiz)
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
            Name = CreateDiskWizard.szCreateDiskHyperVParentLocalInitiatorsPage;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SELECT_INITIATOR_PASSTHROUGH_DISK");
            Wizard.SubTitle = "Select the initiators of the Hyper-V parent to connect the disk as a pass-through disk.";
            // Returning here keeps a revisit from adding the same initiator names to the list
            // again.
            if (parentInitiators != null)
            {
                return;
            }
            try
            {
                VDSysInfoBuffer parentInfo;
                HyperVSystemDetails2 details;
                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    parentInfo = diskCreateInfo.hypervparent_vdsysinfobuffer;
                    details = diskCreateInfo.hyperv_details2;
                }
                else
                {
                    parentInfo = diskConnectInfo.hypervparent_vdsysinfobuffer;
                    details = diskConnectInfo.hyperv_details2;
                }
                // The host name from the details wins; with no details or an empty name, the first
                // node name of the parent's system info is used, and with an empty buffer the name
                // is empty.
                parentName = (details != null && !String.IsNullOrEmpty(details.szHostName)) ? details.szHostName
                    : (parentInfo.Buffer.Count > 0 ? parentInfo.Buffer[0].szNodeName : "");
                parentInitiators = new HostInitiator(parentName, Wizard.SDServer.PortNo, parentInfo);
                parentInitiators.ApplyCurrentNodeInfo();
                // The list shows the dictionary keys, so OnKillActive can look each checked name
                // up again in the same dictionary.
                foreach (string name in parentInitiators.InitiatorInfoDictionary.Keys)
                {
                    InitiatorsCheckListBox.Items.Add(name, false);
                }
            }
            catch (Exception ex)
            {
                // After a failure the list may stay empty; with nothing checked the page still
                // leads to the ordinary initiators step.
                XtraMessageBox.Show(ex.Message, SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnKillActive()
        {
            base.OnKillActive();
            List<VDInitiator> ports = new List<VDInitiator>();
            // Without a loaded parent list no ports are collected, so the disk is not made
            // pass-through.
            if (parentInitiators != null)
            {
                foreach (object name in InitiatorsCheckListBox.CheckedItems)
                {
                    ports.Add(parentInitiators.InitiatorInfoDictionary[(string)name].initiator);
                }
            }
            // Example: two checked initiators give a ports list of two and bPassthrough true; none
            // checked gives false, and the mscs list is not touched.
            bool bPassthrough = ports.Count > 0;
            MSCSNodeInitiators node = new MSCSNodeInitiators();
            node.MSCSNodeName = parentName;
            node.ports = ports;
            if (diskWizardType == DiskWizardType.CreateDisk)
            {
                diskCreateInfo.bCreatePassthroughDisk = bPassthrough;
                // The mscs list is replaced rather than appended to, so it holds just the one
                // parent entry built from the current checks.
                if (bPassthrough)
                {
                    diskCreateInfo.vdcreateParam.mscs = new List<MSCSNodeInitiators>();
                    diskCreateInfo.vdcreateParam.mscs.Add(node);
                }
            }
            else
            {
                diskConnectInfo.bConnectPassthroughDisk = bPassthrough;
                if (bPassthrough)
                {
                    diskConnectInfo.vdconnectParam.mscs = new List<MSCSNodeInitiators>();
                    diskConnectInfo.vdconnectParam.mscs.Add(node);
                }
            }
        }

        protected override void OnNext(string stepName)
        {
            // Counts the checked boxes directly; any check skips the guest initiator step and goes
            // straight to the finish page.
            bool bPassthrough = InitiatorsCheckListBox.CheckedItems.Count > 0;
            if (diskWizardType == DiskWizardType.CreateDisk)
                stepName = bPassthrough ? CreateDiskWizard.szCreateDiskWizFinishPage : CreateDiskWizard.szCreateDiskInitiatorsPage;
            else
                stepName = bPassthrough ? ConnectDiskWizard.szConnectDiskWizFinishPage : ConnectDiskWizard.szConnectDiskInitiatorsPage;
            base.OnNext(stepName);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new LabelControl();
            this.InitiatorsCheckListBox = new CheckedListBox();
            this.SuspendLayout();
            this.labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new Point(12, 8);
            this.labelControl1.Size = new Size(527, 32);
            this.labelControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Initiators of the Hyper-V parent. Leave all unchecked to connect the disk through the initiators of this virtual machine instead.";
            this.InitiatorsCheckListBox.CheckOnClick = true;
            this.InitiatorsCheckListBox.Location = new Point(12, 44);
            this.InitiatorsCheckListBox.Size = new Size(527, 220);
            this.InitiatorsCheckListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.InitiatorsCheckListBox.Name = "InitiatorsCheckListBox";
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.InitiatorsCheckListBox);
            this.Name = "DiskInitiatorsHyperVParentLocalPage";
            this.Size = new Size(551, 276);
            this.ResumeLayout(false);
        }
    }
}
