/*
 * Serves both disk wizards. The constructor checks the wizard's runtime type and keeps either its
 * DiskCreateInfo or its DiskConnectInfo; the SysInfo property routes reads and writes to whichever
 * was kept. On activation the page loads the system information once and lists the node names. On
 * validation it writes the radio choice into the matching create or connect parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Disk type step of the create and connect disk wizards: a dedicated disk belongs to this host
    /// only, a shared disk to all nodes of its cluster. The page also reads the host's system
    /// information (nodes, cluster, drives, initiators) that the later pages work with.
    /// </summary>
    public class CreateDiskWizDiskTypePage : WizardPageBase
    {
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        private LabelControl labelControl1;
        private RadioButton DedicatedRadio;
        private RadioButton SharedRadio;
        private LabelControl NodesLabel;

        public CreateDiskWizDiskTypePage(WizardFormBase wiz)
            : base(wiz)
        {
            // For any other wizard type both info fields stay null.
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
            Name = CreateDiskWizard.szCreateDiskWizDiskTypePage;
        }

        private VDSysInfoBuffer SysInfo
        {
            get { return diskWizardType == DiskWizardType.CreateDisk ? diskCreateInfo.vdsysinfobuffer : diskConnectInfo.vdsysinfobuffer; }
            set
            {
                if (diskWizardType == DiskWizardType.CreateDisk)
                    diskCreateInfo.vdsysinfobuffer = value;
                else
                    diskConnectInfo.vdsysinfobuffer = value;
            }
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_12");
            Wizard.SubTitle = "Select whether the disk is dedicated to this host or shared by the nodes of a cluster.";
            try
            {
                // The buffer is fetched only while null, so revisiting the page reuses it and the
                // later pages share the same object.
                if (SysInfo == null)
                {
                    VDSysInfoBuffer buffer;
                    LUNProvisioningClientFactory.CreateInstance(Wizard.SDServer).channel.GetVirtualDiskSystemInfo(false, out buffer);
                    SysInfo = buffer;
                }
                string nodes = "";
                // Node names are joined with commas: nodes A and B in a cluster show "Cluster
                // nodes: A, B".
                foreach (VDSysInfo node in SysInfo.Buffer)
                {
                    nodes += (nodes.Length > 0 ? ", " : "") + node.szNodeName;
                }
                NodesLabel.Text = (SysInfo.bClusterSystem ? "Cluster nodes: " : "Host: ") + nodes;
            }
            catch (Exception ex)
            {
                SDExceptionHandler h = new SDExceptionHandler(ex);
                XtraMessageBox.Show(h.sdResult._message, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_12"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After a failed load, Next is disabled and SysInfo stays null, so ValidateStep
                // would cancel as well.
                Wizard.btnNext.Enabled = false;
            }
            DedicatedRadio.Focus();
        }

        private void DiskTypePage_ValidateStep(object sender, CancelEventArgs e)
        {
            if (SysInfo == null)
            {
                e.Cancel = true;
                return;
            }
            // Dedicated starts checked, so bShared is false unless the user picks Shared.
            bool bShared = SharedRadio.Checked;
            if (diskWizardType == DiskWizardType.CreateDisk)
            {
                // bShared and bSharedDiskType always get the same value.
                // ConnectDiskWizPathPage.OnNext reads bSharedDiskType to choose the cluster page.
                diskCreateInfo.vdcreateParam.bShared = bShared;
                diskCreateInfo.vdcreateParam.bSharedDiskType = bShared;
            }
            else
            {
                // The change flag is raised only when the choice differs from the stored one, and
                // it is never cleared here.
                if (diskConnectInfo.vdconnectParam.bShared != bShared)
                {
                    diskConnectInfo.bDrvTypeParamChange = true;
                }
                diskConnectInfo.vdconnectParam.bShared = bShared;
                diskConnectInfo.vdconnectParam.bSharedDiskType = bShared;
            }
        }

        /// <summary>
        /// Both radio buttons sit directly on the page, so checking one unchecks the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new LabelControl();
            this.DedicatedRadio = new RadioButton();
            this.SharedRadio = new RadioButton();
            this.NodesLabel = new LabelControl();
            this.SuspendLayout();
            this.labelControl1.Location = new Point(16, 14);
            this.labelControl1.Size = new Size(500, 16);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Disk type:";
            this.DedicatedRadio.Checked = true;
            this.DedicatedRadio.Location = new Point(30, 40);
            this.DedicatedRadio.Size = new Size(480, 20);
            this.DedicatedRadio.Name = "DedicatedRadio";
            this.DedicatedRadio.Text = "&Dedicated: the disk is used by this host only";
            this.SharedRadio.Location = new Point(30, 66);
            this.SharedRadio.Size = new Size(480, 20);
            this.SharedRadio.Name = "SharedRadio";
            this.SharedRadio.Text = "&Shared: the disk is used by all nodes of the cluster";
            this.NodesLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.NodesLabel.Location = new Point(16, 110);
            this.NodesLabel.Size = new Size(500, 40);
            this.NodesLabel.Name = "NodesLabel";
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.DedicatedRadio);
            this.Controls.Add(this.SharedRadio);
            this.Controls.Add(this.NodesLabel);
            this.Name = "CreateDiskWizDiskTypePage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.DiskTypePage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
