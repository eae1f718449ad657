/*
 * Asks the igroup service, on every activation, whether the storage system in IGroupInfo supports
 * renaming, and enables the rename controls only if it says so. It then lists the wizard's
 * HostIGroups with name, type and initiators, each row tagged with its IGroupListItem. Delete and
 * Rename act on the selected row through RunAndRefresh, which makes the service call, reloads the
 * wizard's igroups and refills the list.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SDManagedInterfaces;
    using SDManagedResources;

    /// <summary>
    /// Second step of the igroup wizard: the storage system's igroups that consist of this host's
    /// initiators. The selected igroup can be deleted or renamed; Next goes on to create a new one.
    /// </summary>
    public class ManageIGroupListPage : WizardPageBase
    {
        private ManageIGroupMainWizard iGroupWizard;
        private ListView IGroupListView;
        private SimpleButton DeleteButton;
        private LabelControl NewNameLabel;
        private TextEdit NewNameTextEdit;
        private SimpleButton RenameButton;

        public ManageIGroupListPage(WizardFormBase wiz)
            : base(wiz)
        {
            iGroupWizard = (ManageIGroupMainWizard)wiz;
            InitializeComponent();
            Name = ManageIGroupMainWizard.szManageIGroupListPage;
            LayOut = PageLayOut.Interior;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            IGroupInfoHolder info = iGroupWizard.IGroupInfo;
            Wizard.Title = ManageIGroupMainWizard.szManageIGroupWizard;
            Wizard.SubTitle = "Initiator groups of this host on storage system " + info.filername + ". Click Next to create a new initiator group.";

            // Stays false when the query fails, so renaming is disabled on any error and the
            // failure is only logged.
            bool bRenameSupported = false;
            try
            {
                iGroupManagementClientFactory.CreateInstance(Wizard.SDServer).channel.CanRenameIGroup(info.filername, out bRenameSupported);
            }
            catch (Exception ex)
            {
                LogUtility.WriteLog("ManageIGroupListPage::OnSetActive: " + new SDExceptionHandler(ex).sdResult._message);
            }
            NewNameTextEdit.Enabled = bRenameSupported;
            RenameButton.Enabled = bRenameSupported;
            // Refilled on each activation because HostIGroups is reloaded whenever the first page
            // is passed.
            PopulateIGroups();
        }

        private void PopulateIGroups()
        {
            IGroupListView.Items.Clear();
            foreach (IGroupListItem iGroup in iGroupWizard.HostIGroups)
            {
                List<string> initiators = new List<string>();
                foreach (IGroupInitiator initiator in iGroup.iGroupInfo.initiatorsArr)
                {
                    initiators.Add(initiator.szName);
                }
                // An iSCSI igroup with two members, for example, shows its name, "iSCSI" and the
                // two member names joined by a comma and a space.
                ListViewItem item = new ListViewItem(new string[] { iGroup.iGroupInfo.szIGroupName, TypeText(iGroup.iGroupInfo.eIGroupType), String.Join(", ", initiators.ToArray()) });
                // The row keeps its IGroupListItem so the buttons can reach the igroup's name.
                item.Tag = iGroup;
                IGroupListView.Items.Add(item);
            }
        }

        /// <summary>
        /// Any type other than FCP and iSCSI shows the resource text for unknown.
        /// </summary>
        internal static string TypeText(M_EInitiatorGroupType eType)
        {
            return eType == M_EInitiatorGroupType.eInitiatorGroupTypeFCP ? "FCP"
                : eType == M_EInitiatorGroupType.eInitiatorGroupTypeISCSI ? "iSCSI"
                : SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_UNKNOWN_485");
        }

        /// <summary>
        /// Returns null, after telling the user, when no row is selected; MultiSelect is off, so at
        /// most one row can be selected.
        /// </summary>
        private IGroupListItem GetSelectedIGroup()
        {
            if (IGroupListView.SelectedItems.Count == 0)
            {
                XtraMessageBox.Show("Select an initiator group.", ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            return (IGroupListItem)IGroupListView.SelectedItems[0].Tag;
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            IGroupListItem iGroup = GetSelectedIGroup();
            if (iGroup == null)
                return;

            // The anonymous method captures the selected igroup, and RunAndRefresh supplies the
            // service channel.
            RunAndRefresh(delegate(IiGroupManagementService service)
            {
                service.DeleteIGroup(iGroupWizard.IGroupInfo.filername, iGroup.iGroupInfo.szIGroupName);
            });
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            IGroupListItem iGroup = GetSelectedIGroup();
            if (iGroup == null)
                return;
            string szNewName = NewNameTextEdit.Text.Trim();
            if (szNewName.Length == 0)
            {
                XtraMessageBox.Show("Enter the new name of the initiator group.", ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            RunAndRefresh(delegate(IiGroupManagementService service)
            {
                // The igroup is renamed from its listed name to the trimmed new name on the
                // wizard's storage system.
                service.RenameIGroup(iGroupWizard.IGroupInfo.filername, iGroup.iGroupInfo.szIGroupName, szNewName);
            });
            // Cleared even when the rename failed, because RunAndRefresh shows its own errors and
            // returns normally.
            NewNameTextEdit.Text = "";
        }

        /// <summary>
        /// Lets the delete and rename calls share RunAndRefresh's cursor, error and refresh
        /// handling.
        /// </summary>
        private delegate void IGroupServiceCall(IiGroupManagementService service);

        /// <summary>
        /// Runs one igroup service call, shows a failure, and lists the igroups again.
        /// </summary>
        private void RunAndRefresh(IGroupServiceCall call)
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                call(iGroupManagementClientFactory.CreateInstance(Wizard.SDServer).channel);
                // Reached only when the call succeeds; a failure skips the reload.
                iGroupWizard.RefreshIGroups();
            }
            catch (Exception ex)
            {
                SDExceptionHandler excptn = new SDExceptionHandler(ex);
                XtraMessageBox.Show(MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, excptn.sdResult._message), ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
            // Runs after a failure too, refilling the list from HostIGroups as last loaded.
            PopulateIGroups();
        }

        private void InitializeComponent()
        {
            this.IGroupListView = new ListView();
            this.DeleteButton = new SimpleButton();
            this.NewNameLabel = new LabelControl();
            this.NewNameTextEdit = new TextEdit();
            this.RenameButton = new SimpleButton();
            this.SuspendLayout();
            // 
            // IGroupListView
            // 
            this.IGroupListView.Location = new Point(8, 8);
            this.IGroupListView.Size = new Size(480, 190);
            this.IGroupListView.View = View.Details;
            this.IGroupListView.FullRowSelect = true;
            this.IGroupListView.HideSelection = false;
            this.IGroupListView.MultiSelect = false;
            this.IGroupListView.Columns.Add("Initiator group", 140);
            this.IGroupListView.Columns.Add("Type", 60);
            this.IGroupListView.Columns.Add("Initiators", 270);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new Point(8, 208);
            this.DeleteButton.Size = new Size(80, 23);
            this.DeleteButton.Text = "&Delete";
            this.DeleteButton.Click += new EventHandler(this.DeleteButton_Click);
            // 
            // NewNameLabel
            // 
            this.NewNameLabel.AutoSize = true;
            this.NewNameLabel.Location = new Point(140, 212);
            this.NewNameLabel.Text = "New name:";
            // 
            // NewNameTextEdit
            // 
            this.NewNameTextEdit.Location = new Point(210, 209);
            this.NewNameTextEdit.Size = new Size(190, 20);
            // 
            // RenameButton
            // 
            this.RenameButton.Location = new Point(408, 208);
            this.RenameButton.Size = new Size(80, 23);
            this.RenameButton.Text = "&Rename";
            this.RenameButton.Click += new EventHandler(this.RenameButton_Click);
            // 
            // ManageIGroupListPage
            // 
            this.Controls.Add(this.IGroupListView);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.NewNameLabel);
            this.Controls.Add(this.NewNameTextEdit);
            this.Controls.Add(this.RenameButton);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
