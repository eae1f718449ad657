/*
 * Lets the user choose which host initiators give a disk its paths. The constructor has
 * hostInitiator enumerate the nodes and existing paths for the disk's serial number. It then fills
 * one checked list with disabled header rows per node (for shared disks) and per initiator kind,
 * and one entry per initiator, ticked from its bIsSelected. itemKeys ties each entry to its
 * InitiatorInfoDictionary key, which is how every handler tells initiators from headers.
 * ItemChecking can veto a tick, ItemCheck keeps OK enabled only while something is ticked, and OK
 * writes every tick back to bIsSelected; Cancel writes nothing.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using SDManagedInterfaces;
    using SDManagedResources;

    /// <summary>
    /// Dialog that lists the initiators of the host and ticks those that already have a path to
    /// the disk. On OK each initiator's bIsSelected holds the user's choice, so the caller can
    /// compare it with bWasSelected to add and remove paths.
    /// </summary>
    public class PortsManagementPage : XtraForm
    {
        /// <summary>
        /// Owned by the caller and changed in place: OK overwrites bIsSelected of every initiator
        /// shown in the list.
        /// </summary>
        protected HostInitiator hostInitiator;

        /// <summary>
        /// Initiator key of each list entry; a group header has no key.
        /// </summary>
        private Dictionary<CheckedListBoxItem, string> itemKeys = new Dictionary<CheckedListBoxItem, string>();

        private LabelControl DiskLabel;
        private LabelControl InfoLabel;
        protected CheckedListBoxControl InitiatorsCheckListBox;
        private PanelControl ButtonPanel;
        private SimpleButton OKButton;
        private SimpleButton CancelBtn;

        /// <summary>
        /// Paths are read for the host's own node only.
        /// </summary>
        public PortsManagementPage(HostInitiator hostInitiator, SnapDriveServer sdServer, VDInfo vdInfo)
            : this(hostInitiator, sdServer, vdInfo, false)
        {
        }

        /// <summary>
        /// With bShared the initiators and paths of every cluster node are listed, grouped by node.
        /// </summary>
        protected PortsManagementPage(HostInitiator hostInitiator, SnapDriveServer sdServer, VDInfo vdInfo, bool bShared)
        {
            this.hostInitiator = hostInitiator;

            // Creates the list box and labels that the following lines fill.
            InitializeComponent();

            // Must run before the list is built, because both branches below read vdsysinfobuffer
            // and each InitiatorInfo's bIsSelected as they stand after this call.
            this.hostInitiator.ApplyAllNodeInfoAndEnumerateExistingPaths(vdInfo.szDiskSerialNum, bShared);
            DiskLabel.Text = vdInfo.szFilerName + ":" + vdInfo.szFilerDiskPath;

            if (bShared)
            {
                // For a shared disk, node N1 with one fcp and one iSCSI initiator gives the row
                // N1, an indented kind header, that initiator, a second indented kind header and
                // the other initiator.
                foreach (VDSysInfo node in hostInitiator.vdsysinfobuffer.Buffer)
                {
                    AddHeader(node.szNodeName);
                    PopulateInitiators(node.szNodeName, "    ");
                }
            }
            else
            {
                // A dedicated disk on a cluster gets paths from this node only.
                PopulateInitiators(hostInitiator.vdsysinfobuffer.bClusterSystem ? hostInitiator.sdServerName : null, "");
            }
            // Sets OK's starting state from the ticks just loaded; with no existing path, OK
            // starts disabled.
            UpdateOKButton();
        }

        /// <summary>
        /// Adds the initiators of one node (null: all nodes) under a header per initiator kind,
        /// each ticked when its path exists.
        /// </summary>
        private void PopulateInitiators(string szNodeName, string szIndent)
        {
            // The index in this array is the kind number GetKind returns, and it fixes the order
            // of the groups.
            string[] headers = new string[] {
                SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_FIBERCH_415"),
                SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_MICROSO_416"),
                SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_ESXISCS_417") };

            // One pass over the dictionary per kind groups the entries by kind, keeping the
            // dictionary's enumeration order inside each group.
            for (int kind = 0; kind < headers.Length; kind++)
            {
                bool bHeaderAdded = false;
                foreach (KeyValuePair<string, InitiatorInfo> item in hostInitiator.InitiatorInfoDictionary)
                {
                    // A null node name lists the initiators of all nodes; node names compare
                    // case-insensitively.
                    if (szNodeName != null && string.Compare(item.Value.sNodeName, szNodeName, true) != 0)
                        continue;
                    if (GetKind(item.Value) != kind)
                        continue;

                    // A header is added only when a matching initiator turns up, so a kind without
                    // initiators leaves no empty group.
                    if (!bHeaderAdded)
                    {
                        AddHeader(szIndent + headers[kind]);
                        bHeaderAdded = true;
                    }

                    CheckedListBoxItem listItem = new CheckedListBoxItem(item.Key);
                    // The last argument leaves the entry enabled; headers are added disabled.
                    InitiatorsCheckListBox.Items.Add(listItem, item.Value.bIsSelected ? CheckState.Checked : CheckState.Unchecked, true);
                    itemKeys[listItem] = item.Key;
                }
            }
        }

        /// <summary>
        /// The fcp type gives 0; any other type gives 2 with bIsEsxIscsi and 1 without it.
        /// </summary>
        private static int GetKind(InitiatorInfo info)
        {
            if (info.initiator.initiatorType == M_EInitiatorType.fcp)
                return 0;
            return info.bIsEsxIscsi ? 2 : 1;
        }

        private void AddHeader(string text)
        {
            InitiatorsCheckListBox.Items.Add(new CheckedListBoxItem(text, CheckState.Unchecked, false));
        }

        private InitiatorInfo GetInitiator(CheckedListBoxItem item)
        {
            string key;
            // Headers and a null item give null, which every caller uses to skip them.
            if (item == null || !itemKeys.TryGetValue(item, out key))
                return null;
            // The dictionary indexer throws KeyNotFoundException if the key has left the
            // dictionary since the list was built.
            return hostInitiator.InitiatorInfoDictionary[key];
        }

        /// <summary>
        /// Number of ticked initiators of one node.
        /// </summary>
        private int GetCheckedCount(string szNodeName)
        {
            int count = 0;
            foreach (CheckedListBoxItem item in InitiatorsCheckListBox.Items)
            {
                InitiatorInfo info = GetInitiator(item);
                if (info != null && item.CheckState == CheckState.Checked && string.Compare(info.sNodeName, szNodeName, true) == 0)
                    count++;
            }
            return count;
        }

        private bool IsMPIOInstalled(string szNodeName)
        {
            // A node not found in the buffer counts as lacking MPIO, so the one-path limit holds
            // for it.
            foreach (VDSysInfo node in hostInitiator.vdsysinfobuffer.Buffer)
            {
                if (string.Compare(node.szNodeName, szNodeName, true) == 0)
                    return node.bIsMPIOInstalled || node.bIsGuestOS || node.bIsEsxEnabled;
            }
            return false;
        }

        /// <summary>
        /// Without MPIO a node can have only one path to the disk, so a second initiator of that
        /// node cannot be ticked.
        /// </summary>
        private void InitiatorsCheckListBox_ItemChecking(object sender, ItemCheckingEventArgs e)
        {
            CheckedListBoxItem item = InitiatorsCheckListBox.Items[e.Index];
            InitiatorInfo info = GetInitiator(item);
            // Header rows can never be ticked.
            if (info == null)
            {
                e.Cancel = true;
                return;
            }

            // Only a move to Checked is limited, and only once the node already has a tick, so
            // ticking a node's first initiator or clearing any tick always passes. With one tick
            // on a node lacking MPIO, guest OS and ESX, a second tick shows IDS_NO_MPIO and is
            // cancelled.
            if (item.CheckState != CheckState.Checked && GetCheckedCount(info.sNodeName) >= 1 && !IsMPIOInstalled(info.sNodeName))
            {
                XtraMessageBox.Show(SDResourceAccessor.GetString(MessageConstants.IDS_NO_MPIO), GlobalConstants.InitiatorsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        private void InitiatorsCheckListBox_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // Re-evaluates OK after each accepted change of a tick.
            UpdateOKButton();
        }

        /// <summary>
        /// The disk must keep at least one path.
        /// </summary>
        private void UpdateOKButton()
        {
            bool bAnyChecked = false;
            foreach (CheckedListBoxItem item in InitiatorsCheckListBox.Items)
            {
                if (GetInitiator(item) != null && item.CheckState == CheckState.Checked)
                    bAnyChecked = true;
            }
            OKButton.Enabled = bAnyChecked;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Headers are skipped, and every listed initiator gets its current tick state,
            // including those the user never touched.
            foreach (CheckedListBoxItem item in InitiatorsCheckListBox.Items)
            {
                InitiatorInfo info = GetInitiator(item);
                if (info != null)
                    info.bIsSelected = item.CheckState == CheckState.Checked;
            }
            // OKButton has no DialogResult of its own, so it is set here; CancelBtn closes through
            // its own DialogResult and never reaches the write-back above.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Docked controls are laid out in reverse of the order they are added. InfoLabel therefore
        /// takes the top edge, DiskLabel sits below it, ButtonPanel takes the bottom, and the list
        /// fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.InfoLabel = new LabelControl();
            this.DiskLabel = new LabelControl();
            this.InitiatorsCheckListBox = new CheckedListBoxControl();
            this.ButtonPanel = new PanelControl();
            this.OKButton = new SimpleButton();
            this.CancelBtn = new SimpleButton();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // InfoLabel
            // 
            this.InfoLabel.AutoSize = false;
            this.InfoLabel.Dock = DockStyle.Top;
            this.InfoLabel.Height = 24;
            this.InfoLabel.Padding = new Padding(8, 6, 8, 0);
            this.InfoLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_SELECTI_238");
            // 
            // DiskLabel
            // 
            this.DiskLabel.AutoSize = false;
            this.DiskLabel.Dock = DockStyle.Top;
            this.DiskLabel.Height = 22;
            this.DiskLabel.Padding = new Padding(8, 2, 8, 4);
            this.DiskLabel.Font = new Font(this.Font, FontStyle.Bold);
            // 
            // InitiatorsCheckListBox
            // 
            this.InitiatorsCheckListBox.Dock = DockStyle.Fill;
            this.InitiatorsCheckListBox.CheckOnClick = true;
            this.InitiatorsCheckListBox.ItemChecking += new ItemCheckingEventHandler(this.InitiatorsCheckListBox_ItemChecking);
            this.InitiatorsCheckListBox.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.InitiatorsCheckListBox_ItemCheck);
            // 
            // OKButton
            // 
            this.OKButton.Text = "OK";
            this.OKButton.Size = new Size(80, 25);
            this.OKButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.OKButton.Location = new Point(214, 8);
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Size = new Size(80, 25);
            this.CancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CancelBtn.Location = new Point(302, 8);
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Dock = DockStyle.Bottom;
            this.ButtonPanel.Height = 41;
            this.ButtonPanel.Width = 390;
            this.ButtonPanel.Controls.Add(this.OKButton);
            this.ButtonPanel.Controls.Add(this.CancelBtn);
            // 
            // PortsManagementPage
            // 
            this.ClientSize = new Size(390, 320);
            this.Controls.Add(this.InitiatorsCheckListBox);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.DiskLabel);
            this.Controls.Add(this.InfoLabel);
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelBtn;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "PortsManagementPage";
            this.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_PORTSMAN_INITIAT_183");
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
