/*
 * Read-only wizard page that, on every activation, refills a non-selectable list with the node
 * names from the wizard's system info and tags the nodes that report MPIO. It stores nothing in
 * the wizard; Next always leads to the drive size page and Previous to the path page of the wizard
 * that owns it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Cluster step of the create and connect disk wizards, shown for a shared disk on a cluster:
    /// lists the nodes that will share the disk.
    /// </summary>
    public class DiskWizClusterPropPage : WizardPageBase
    {
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        private LabelControl labelControl1;
        private ListBox NodeListBox;

        public DiskWizClusterPropPage(WizardFormBase wiz)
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
            Name = CreateDiskWizard.szCreateDiskWizClusterPropPage;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CLUSTER_13");
            Wizard.SubTitle = "The shared disk is made available to every node of the cluster.";
            VDSysInfoBuffer sysinfo = diskWizardType == DiskWizardType.CreateDisk ? diskCreateInfo.vdsysinfobuffer : diskConnectInfo.vdsysinfobuffer;
            // Clearing first keeps repeat visits from listing each node twice.
            NodeListBox.Items.Clear();
            foreach (VDSysInfo node in sysinfo.Buffer)
            {
                // For example, node A with MPIO shows as "A    (MPIO installed)" and node B
                // without it shows as "B".
                NodeListBox.Items.Add(node.szNodeName + (node.bIsMPIOInstalled ? "    (MPIO installed)" : ""));
            }
        }

        protected override void OnNext(string stepName)
        {
            // The create wizard's page name is used whenever the type is not ConnectDisk.
            stepName = diskWizardType == DiskWizardType.ConnectDisk ? ConnectDiskWizard.szConnectDiskDriveSizePage : CreateDiskWizard.szCreateDiskDriveSizePage;
            base.OnNext(stepName);
        }

        protected override void OnPrevious(string szStepName)
        {
            // Same rule as OnNext: the connect wizard gets its own path page, every other case the
            // create wizard's.
            szStepName = diskWizardType == DiskWizardType.ConnectDisk ? ConnectDiskWizard.szConnectDiskWizPathPage : CreateDiskWizard.szCreateDiskWizPathPage;
            base.OnPrevious(szStepName);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new LabelControl();
            this.NodeListBox = new ListBox();
            this.SuspendLayout();
            this.labelControl1.Location = new Point(16, 14);
            this.labelControl1.Size = new Size(500, 16);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Cluster nodes that will share the disk:";
            this.NodeListBox.Location = new Point(16, 36);
            this.NodeListBox.Size = new Size(500, 120);
            this.NodeListBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.NodeListBox.Name = "NodeListBox";
            this.NodeListBox.SelectionMode = SelectionMode.None;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.NodeListBox);
            this.Name = "DiskWizClusterPropPage";
            this.Size = new Size(551, 276);
            this.ResumeLayout(false);
        }
    }
}
