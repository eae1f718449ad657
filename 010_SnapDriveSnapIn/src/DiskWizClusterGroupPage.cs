/*
 * Wizard page for the create and connect disk wizards that takes a cluster group name and stores
 * it, along with the new-or-existing choice and, for a new group, the description, into the
 * wizard's create or connect parameters. Storing happens in the ValidateStep handler, which
 * cancels the step when the trimmed name is empty. Next asks the igroup page's shared routing
 * helper for the following step with the group already chosen; Previous goes back to whichever
 * igroup page leads here.
 */
using System;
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
    /// Cluster group step for a shared disk on a cluster: the disk resource goes into a new
    /// cluster group (name and description) or into an existing one, by name.
    /// </summary>
    public class DiskWizClusterGroupPage : WizardPageBase
    {
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        private RadioButton NewGroupRadio;
        private RadioButton ExistingGroupRadio;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private TextEdit GroupNameTextBox;
        private TextEdit GroupDescriptionTextBox;
        private DXErrorProvider ErrorProvider;
        private IContainer components;

        public DiskWizClusterGroupPage(WizardFormBase wiz)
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
            Name = CreateDiskWizard.szCreateDiskWizClusterGroupPage;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_469");
            Wizard.SubTitle = "Select the cluster group that will own the shared disk.";
            GroupNameTextBox.Focus();
        }

        /// <summary>
        /// Only a new group takes a description, so the box is disabled while the existing-group
        /// option is selected; switching the radio pair fires this handler either way.
        /// </summary>
        private void GroupRadio_CheckedChanged(object sender, EventArgs e)
        {
            GroupDescriptionTextBox.Enabled = NewGroupRadio.Checked;
        }

        private void ClusterGroupPage_ValidateStep(object sender, CancelEventArgs e)
        {
            // Clears any earlier error first so that a corrected name removes the mark.
            ErrorProvider.SetError(GroupNameTextBox, "");
            // Trimming makes a name of only spaces count as empty: "  " cancels the step, while "
            // Grp1 " is stored as "Grp1".
            string name = GroupNameTextBox.Text.Trim();
            if (name.Length == 0)
            {
                ErrorProvider.SetError(GroupNameTextBox, "Enter the name of the cluster group.", ErrorType.Critical);
                e.Cancel = true;
                return;
            }
            // An existing group gets an empty description even if text was typed before switching
            // options.
            string description = NewGroupRadio.Checked ? GroupDescriptionTextBox.Text.Trim() : "";
            if (diskWizardType == DiskWizardType.CreateDisk)
            {
                diskCreateInfo.vdcreateParam.bNewClusGrp = NewGroupRadio.Checked;
                diskCreateInfo.vdcreateParam.szGroupName = name;
                diskCreateInfo.vdcreateParam.szGroupDesc = description;
            }
            else
            {
                diskConnectInfo.vdconnectParam.bNewClusGrp = NewGroupRadio.Checked;
                diskConnectInfo.vdconnectParam.szGroupName = name;
                diskConnectInfo.vdconnectParam.szGroupDesc = description;
            }
        }

        protected override void OnNext(string stepName)
        {
            try
            {
                // Passing true keeps the helper from routing back to this page, so the result is
                // the datastore page for a qualifying guest initiator or the finish page.
                stepName = DiskWizIGroupManagementTypePage.NextAfterIGroups(Wizard, true);
            }
            catch (Exception ex)
            {
                // After an error the message is shown and the finally block still navigates, using
                // the step name passed in.
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnNext(stepName);
            }
        }

        protected override void OnPrevious(string szStepName)
        {
            // Mirrors the forward route: automatic igroups come from the management type page,
            // manual ones from the single-node selection page when the system has one node,
            // otherwise from the cluster selection page.
            bool bCreate = diskWizardType == DiskWizardType.CreateDisk;
            VDSysInfoBuffer sysinfo = bCreate ? diskCreateInfo.vdsysinfobuffer : diskConnectInfo.vdsysinfobuffer;
            bool bManual = bCreate ? diskCreateInfo.vdcreateParam.bManualIGroupMgmt : diskConnectInfo.vdconnectParam.bManualIGroupMgmt;
            if (!bManual)
                szStepName = bCreate ? CreateDiskWizard.szCreateDiskWiziGroupManagementPage : ConnectDiskWizard.szConnectDiskWiziGroupManagementPage;
            else if (sysinfo.ulNumNodes == 1)
                szStepName = bCreate ? CreateDiskWizard.szCreateDiskiGroupSelectionPage : ConnectDiskWizard.szConnectDiskiGroupSelectionPage;
            else
                szStepName = bCreate ? CreateDiskWizard.szCreateDiskIGroupClusterSelectionPage : ConnectDiskWizard.szConnectDiskIGroupClusterSelectionPage;
            base.OnPrevious(szStepName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.NewGroupRadio = new RadioButton();
            this.ExistingGroupRadio = new RadioButton();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.GroupNameTextBox = new TextEdit();
            this.GroupDescriptionTextBox = new TextEdit();
            this.ErrorProvider = new DXErrorProvider(this.components);
            this.SuspendLayout();
            this.NewGroupRadio.Checked = true;
            this.NewGroupRadio.Location = new Point(16, 14);
            this.NewGroupRadio.Size = new Size(500, 20);
            this.NewGroupRadio.Name = "NewGroupRadio";
            this.NewGroupRadio.Text = "Create a &new cluster group";
            this.NewGroupRadio.CheckedChanged += new EventHandler(this.GroupRadio_CheckedChanged);
            this.ExistingGroupRadio.Location = new Point(16, 40);
            this.ExistingGroupRadio.Size = new Size(500, 20);
            this.ExistingGroupRadio.Name = "ExistingGroupRadio";
            this.ExistingGroupRadio.Text = "Use an &existing cluster group";
            this.labelControl1.Location = new Point(16, 80);
            this.labelControl1.Size = new Size(140, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Group name:";
            this.GroupNameTextBox.Location = new Point(160, 78);
            this.GroupNameTextBox.Size = new Size(300, 20);
            this.GroupNameTextBox.Name = "GroupNameTextBox";
            this.labelControl2.Location = new Point(16, 108);
            this.labelControl2.Size = new Size(140, 18);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "Description:";
            this.GroupDescriptionTextBox.Location = new Point(160, 106);
            this.GroupDescriptionTextBox.Size = new Size(300, 20);
            this.GroupDescriptionTextBox.Name = "GroupDescriptionTextBox";
            this.ErrorProvider.ContainerControl = this;
            this.Controls.Add(this.NewGroupRadio);
            this.Controls.Add(this.ExistingGroupRadio);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.GroupNameTextBox);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.GroupDescriptionTextBox);
            this.Name = "DiskWizClusterGroupPage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.ClusterGroupPage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
