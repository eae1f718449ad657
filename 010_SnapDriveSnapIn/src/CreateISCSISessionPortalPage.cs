/*
 * Lets the user pick one host adapter portal, one storage system portal and optional CHAP
 * credentials, then writes them into the shared session info. OnSetActive fills both lists from
 * the session info. Choosing a host portal reruns GreyOutConnectedTargetPortals, which greys the
 * storage system portals that host portal already connects to and preselects the first free one.
 * Both selection handlers undo a selection of a greyed item. The ValidateStep handler requires one
 * item in each list, marks the chosen entries bIsSelected, and rebuilds the session's adapter, its
 * single connection and the authorization.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SDManagedInterfaces;
    using SDManagedResources;

    /// <summary>
    /// Second step of the iSCSI session wizard: the host adapter portal and the storage system
    /// portal the session connects, and the CHAP credentials. Host portals that already reach every
    /// portal of the storage system are greyed out and cannot be chosen.
    /// </summary>
    public class CreateISCSISessionPortalPage : WizardPageBase
    {
        private CreateISCSISessionWiz sessionWizard;
        private LabelControl HostPortalLabel;
        private ListView HostPortalListView;
        private LabelControl TargetPortalLabel;
        private ListView TargetPortalListView;
        private CheckEdit ChapCheckEdit;
        private LabelControl UserLabel;
        private TextEdit UserTextEdit;
        private LabelControl PasswordLabel;
        private TextEdit PasswordTextEdit;

        public CreateISCSISessionPortalPage(WizardFormBase wiz)
            : base(wiz)
        {
            sessionWizard = (CreateISCSISessionWiz)wiz;
            InitializeComponent();
            Name = CreateISCSISessionWiz.szISCSISessionPortalPage;
            LayOut = PageLayOut.Interior;
            ValidateStep += new CancelEventHandler(CreateISCSISessionPortalPage_ValidateStep);
        }

        /// <summary>
        /// Formats a portal as address:port. It uses the stored address text when present and
        /// otherwise turns the numeric IPAddress into text through IPAddresses; the finish page
        /// uses it too.
        /// </summary>
        internal static string PortalText(IscsiPortal portal)
        {
            string szAddress = portal.strIPAddress != null ? portal.strIPAddress : IPAddresses.GetIPAddress(portal.IPAddress);
            return szAddress + ":" + portal.IPPort;
        }

        /// <summary>
        /// Fills both lists from the session info each time the page is shown, because the storage
        /// system may have changed on the first page.
        /// </summary>
        protected override void OnSetActive()
        {
            base.OnSetActive();
            iSCSISessionInfo info = sessionWizard.ISCSISessionInfo;
            Wizard.Title = "iSCSI Portals";
            Wizard.SubTitle = "Select the host adapter portal and the portal of storage system " + info.FilerName + " that the session connects.";

            string szUnknown = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_UNKNOWN_485");
            HostPortalListView.Items.Clear();
            // Host portals are grouped by adapter key. Each portal becomes one row holding its
            // info in Tag, with the unknown text standing in for a missing name or description.
            foreach (KeyValuePair<ulong, List<HBA_PORTAL_INFO>> adapter in info.HostPortalInfo)
            {
                foreach (HBA_PORTAL_INFO hbaPortal in adapter.Value)
                {
                    ListViewItem item = new ListViewItem(new string[] {
                        hbaPortal.name != null ? hbaPortal.name : szUnknown,
                        PortalText(hbaPortal.Portal),
                        hbaPortal.strDescription != null ? hbaPortal.strDescription : szUnknown });
                    item.Tag = hbaPortal;
                    if (hbaPortal.bIsGreyOut)
                        item.ForeColor = SystemColors.GrayText;
                    HostPortalListView.Items.Add(item);
                    // Selection is restored only after the row is added, which fires the selection
                    // handler, and that handler deselects a greyed row again.
                    item.Selected = hbaPortal.bIsSelected;
                }
            }

            // Only storage system portals flagged bIsShow are listed.
            TargetPortalListView.Items.Clear();
            foreach (TARGET_PORTAL_INFO targetPortal in info.TargetPortalInfoList)
            {
                if (!targetPortal.bIsShow)
                    continue;
                ListViewItem item = new ListViewItem(new string[] { PortalText(targetPortal.Portal), targetPortal.TargetName });
                item.Tag = targetPortal;
                TargetPortalListView.Items.Add(item);
            }
            // Needed after the refill, because the selection events from the host list ran before
            // the new target rows existed.
            GreyOutConnectedTargetPortals();
        }

        /// <summary>
        /// Greys out the storage system portals the chosen host portal is already connected to and
        /// selects the first one left.
        /// </summary>
        private void GreyOutConnectedTargetPortals()
        {
            // With no host portal chosen, nothing is greyed.
            HBA_PORTAL_INFO hbaPortal = HostPortalListView.SelectedItems.Count > 0 ? (HBA_PORTAL_INFO)HostPortalListView.SelectedItems[0].Tag : null;
            ListViewItem firstFree = null;
            foreach (ListViewItem item in TargetPortalListView.Items)
            {
                TARGET_PORTAL_INFO targetPortal = (TARGET_PORTAL_INFO)item.Tag;
                // Reset for each portal so that a change of host portal clears the marks left by
                // the previous one.
                targetPortal.bIsGreyOut = false;
                if (hbaPortal != null)
                {
                    foreach (IscsiPortal connected in hbaPortal.ConnectedPortals)
                    {
                        // Addresses are compared as text through IPAddresses.IsIPSame when both
                        // sides have text, and as numbers otherwise; the port must match as well.
                        bool bSameIP = (targetPortal.Portal.strIPAddress != null && connected.strIPAddress != null)
                            ? IPAddresses.IsIPSame(targetPortal.Portal.strIPAddress, connected.strIPAddress)
                            : targetPortal.Portal.IPAddress == connected.IPAddress;
                        if (bSameIP && targetPortal.Portal.IPPort == connected.IPPort)
                            targetPortal.bIsGreyOut = true;
                    }
                }
                item.ForeColor = targetPortal.bIsGreyOut ? SystemColors.GrayText : TargetPortalListView.ForeColor;
                // Any earlier target choice is dropped and the first free portal is chosen. If all
                // portals are greyed, none is selected and validation refuses the step.
                item.Selected = false;
                if (firstFree == null && !targetPortal.bIsGreyOut)
                    firstFree = item;
            }
            if (firstFree != null)
                firstFree.Selected = true;
        }

        private void HostPortalListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Greyed out portals cannot be chosen.
            foreach (ListViewItem item in HostPortalListView.SelectedItems)
            {
                if (((HBA_PORTAL_INFO)item.Tag).bIsGreyOut)
                    item.Selected = false;
            }
            // Runs even when the selection was undone; with no host portal chosen, the target list
            // then shows no greying.
            GreyOutConnectedTargetPortals();
        }

        private void TargetPortalListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in TargetPortalListView.SelectedItems)
            {
                if (((TARGET_PORTAL_INFO)item.Tag).bIsGreyOut)
                    item.Selected = false;
            }
        }

        private void ChapCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // The text boxes follow the check box. Their text is kept while disabled, but
            // validation stores it only while CHAP is checked.
            UserTextEdit.Enabled = ChapCheckEdit.Checked;
            PasswordTextEdit.Enabled = ChapCheckEdit.Checked;
        }

        /// <summary>
        /// Puts the chosen portals into the session's one connection and the credentials into the
        /// authorization parameters.
        /// </summary>
        private void CreateISCSISessionPortalPage_ValidateStep(object sender, CancelEventArgs e)
        {
            iSCSISessionInfo info = sessionWizard.ISCSISessionInfo;
            if (HostPortalListView.SelectedItems.Count == 0 || TargetPortalListView.SelectedItems.Count == 0)
            {
                XtraMessageBox.Show("Select a host adapter portal and a storage system portal.", GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            // Only the user name is required; the password is taken as typed, empty or not,
            // without trimming.
            if (ChapCheckEdit.Checked && UserTextEdit.Text.Trim().Length == 0)
            {
                XtraMessageBox.Show("Enter the CHAP user name.", GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            HBA_PORTAL_INFO hbaPortal = (HBA_PORTAL_INFO)HostPortalListView.SelectedItems[0].Tag;
            TARGET_PORTAL_INFO targetPortal = (TARGET_PORTAL_INFO)TargetPortalListView.SelectedItems[0].Tag;
            // Exactly one host portal and one target portal end up with bIsSelected set.
            // OnSetActive uses the host flag to restore the choice, and the finish page uses the
            // target flag to find the target name.
            foreach (KeyValuePair<ulong, List<HBA_PORTAL_INFO>> adapter in info.HostPortalInfo)
            {
                foreach (HBA_PORTAL_INFO portal in adapter.Value)
                    portal.bIsSelected = portal == hbaPortal;
            }
            foreach (TARGET_PORTAL_INFO portal in info.TargetPortalInfoList)
                portal.bIsSelected = portal == targetPortal;

            // The flags tell which session fields are filled: the connections and the initiator
            // portal.
            info.session.info_specified_flags = (uint)(M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTIONS | M_EIscsiSessionInfoSpecifiedFlags.M_ISCSI_SESSION_INITIATOR_PORTAL);
            info.session.initiator_name = info.szComputerName;
            // A new adapter object is built on each validation and holds only the chosen portal.
            info.session.adapter = new SDMsftIscsiAdapter();
            info.session.adapter.id = (uint)hbaPortal.HBA_ID;
            info.session.adapter.name = hbaPortal.name;
            info.session.adapter.description = hbaPortal.strDescription;
            info.session.adapter.info_specified_flags = (uint)(IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_ID | IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_NAME | IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_DESCRIPTION);
            info.session.adapter.portals = new List<IscsiPortal>();
            info.session.adapter.portals.Add(hbaPortal.Portal);

            SDISCSIConnection connection = new SDISCSIConnection();
            connection.info_specified_flags = (uint)M_EIscsiSessionConnectionInfoSpecifiedFlags.M_ISCSI_SESSION_CONNECTION_INITIATOR_PORTAL;
            connection.initiator_portal = hbaPortal.Portal;
            connection.target_portal = targetPortal.Portal;
            // Cleared first so that repeated visits leave a single connection, the one the finish
            // page reads at index 0.
            info.session.connections.Clear();
            info.session.connections.Add(connection);

            if (ChapCheckEdit.Checked)
            {
                info.Authorization.authType = M_EAuthType.eAuthType_CHAP;
                info.Authorization.chap.userName = UserTextEdit.Text.Trim();
                info.Authorization.chap.password = PasswordTextEdit.Text;
            }
            else
            {
                // Without CHAP, the earlier credentials are removed.
                info.Authorization.authType = M_EAuthType.eAuthType_None;
                info.Authorization.chap.userName = null;
                info.Authorization.chap.password = null;
            }
        }

        /// <summary>
        /// MultiSelect off limits each list to one choice, and HideSelection off keeps the choice
        /// visible when focus moves. The CHAP text boxes start disabled to match the unchecked box.
        /// </summary>
        private void InitializeComponent()
        {
            this.HostPortalLabel = new LabelControl();
            this.HostPortalListView = new ListView();
            this.TargetPortalLabel = new LabelControl();
            this.TargetPortalListView = new ListView();
            this.ChapCheckEdit = new CheckEdit();
            this.UserLabel = new LabelControl();
            this.UserTextEdit = new TextEdit();
            this.PasswordLabel = new LabelControl();
            this.PasswordTextEdit = new TextEdit();
            this.SuspendLayout();
            // 
            // HostPortalLabel
            // 
            this.HostPortalLabel.AutoSize = true;
            this.HostPortalLabel.Location = new Point(8, 6);
            this.HostPortalLabel.Text = "Host adapter portals:";
            // 
            // HostPortalListView
            // 
            this.HostPortalListView.Location = new Point(8, 24);
            this.HostPortalListView.Size = new Size(480, 80);
            this.HostPortalListView.View = View.Details;
            this.HostPortalListView.FullRowSelect = true;
            this.HostPortalListView.HideSelection = false;
            this.HostPortalListView.MultiSelect = false;
            this.HostPortalListView.Columns.Add("Adapter", 150);
            this.HostPortalListView.Columns.Add("Portal", 140);
            this.HostPortalListView.Columns.Add("Description", 180);
            this.HostPortalListView.SelectedIndexChanged += new EventHandler(this.HostPortalListView_SelectedIndexChanged);
            // 
            // TargetPortalLabel
            // 
            this.TargetPortalLabel.AutoSize = true;
            this.TargetPortalLabel.Location = new Point(8, 110);
            this.TargetPortalLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231") + " portals:";
            // 
            // TargetPortalListView
            // 
            this.TargetPortalListView.Location = new Point(8, 128);
            this.TargetPortalListView.Size = new Size(480, 80);
            this.TargetPortalListView.View = View.Details;
            this.TargetPortalListView.FullRowSelect = true;
            this.TargetPortalListView.HideSelection = false;
            this.TargetPortalListView.MultiSelect = false;
            this.TargetPortalListView.Columns.Add("Portal", 140);
            this.TargetPortalListView.Columns.Add("Target", 330);
            this.TargetPortalListView.SelectedIndexChanged += new EventHandler(this.TargetPortalListView_SelectedIndexChanged);
            // 
            // ChapCheckEdit
            // 
            this.ChapCheckEdit.Location = new Point(8, 216);
            this.ChapCheckEdit.Size = new Size(200, 20);
            this.ChapCheckEdit.Text = "Use CHAP authentication";
            this.ChapCheckEdit.CheckedChanged += new EventHandler(this.ChapCheckEdit_CheckedChanged);
            // 
            // UserLabel
            // 
            this.UserLabel.AutoSize = true;
            this.UserLabel.Location = new Point(8, 244);
            this.UserLabel.Text = "User name:";
            // 
            // UserTextEdit
            // 
            this.UserTextEdit.Location = new Point(80, 241);
            this.UserTextEdit.Size = new Size(150, 20);
            this.UserTextEdit.Enabled = false;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new Point(250, 244);
            this.PasswordLabel.Text = "Password:";
            // 
            // PasswordTextEdit
            // 
            this.PasswordTextEdit.Location = new Point(320, 241);
            this.PasswordTextEdit.Size = new Size(150, 20);
            this.PasswordTextEdit.UseSystemPasswordChar = true;
            this.PasswordTextEdit.Enabled = false;
            // 
            // CreateISCSISessionPortalPage
            // 
            this.Controls.Add(this.HostPortalLabel);
            this.Controls.Add(this.HostPortalListView);
            this.Controls.Add(this.TargetPortalLabel);
            this.Controls.Add(this.TargetPortalListView);
            this.Controls.Add(this.ChapCheckEdit);
            this.Controls.Add(this.UserLabel);
            this.Controls.Add(this.UserTextEdit);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.PasswordTextEdit);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
