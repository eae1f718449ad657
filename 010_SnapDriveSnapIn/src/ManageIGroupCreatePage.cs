/*
 * Fills, on the first activation only, a checked list with the host's initiators from the wizard's
 * shared IGroupInfo, grouped under an FCP header and then an iSCSI header, and remembers each
 * item's initiator key. On Finish the ticked items become info.pInitiatorArr and the input is
 * checked. The igroup service is then asked whether the name is already taken on info.filername
 * before the igroup is created there. Any error is shown and bKeepOpen is set, so the wizard's
 * closing handler keeps the form open.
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
    /// Last step of the igroup wizard: a new igroup from ticked initiators of this host, all of
    /// one type. Finish with no name and nothing ticked just closes the wizard.
    /// </summary>
    public class ManageIGroupCreatePage : WizardPageBase
    {
        private ManageIGroupMainWizard iGroupWizard;
        /// <summary>
        /// Set on the first OnSetActive so that going Back and then Next again does not add the
        /// initiators a second time.
        /// </summary>
        private bool bSetActive = false;
        /// <summary>
        /// Maps each initiator item to its InitiatorInfoDictionary key; header items are never put
        /// in it, so OnFinish can only collect real initiators.
        /// </summary>
        private Dictionary<CheckedListBoxItem, string> itemKeys = new Dictionary<CheckedListBoxItem, string>();
        private LabelControl NameLabel;
        private TextEdit NameTextEdit;
        private LabelControl InitiatorsLabel;
        private CheckedListBoxControl InitiatorsCheckListBox;

        public ManageIGroupCreatePage(WizardFormBase wiz)
            : base(wiz)
        {
            iGroupWizard = (ManageIGroupMainWizard)wiz;
            InitializeComponent();
            Name = ManageIGroupMainWizard.szManageIGroupCreatePage;
            LayOut = PageLayOut.Interior;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = ManageIGroupMainWizard.szManageIGroupCreatePage;
            Wizard.SubTitle = "Enter a name and select the initiators of the new initiator group, or click Finish to close.";

            if (!bSetActive)
            {
                bSetActive = true;
                string szFCP = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_FIBERCH_415");
                string szISCSI = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKINIT_MICROSO_416");
                // FCP initiators are listed before iSCSI ones; a type with no initiators gets no
                // header at all.
                foreach (M_EInitiatorType type in new M_EInitiatorType[] { M_EInitiatorType.fcp, M_EInitiatorType.iscsi })
                {
                    bool bHeaderAdded = false;
                    foreach (KeyValuePair<string, InitiatorInfo> item in iGroupWizard.IGroupInfo.hostinitiatorInfo.InitiatorInfoDictionary)
                    {
                        if (item.Value.initiator.initiatorType != type)
                            continue;
                        if (!bHeaderAdded)
                        {
                            // The header is created unchecked with false as its third argument,
                            // and it is left out of itemKeys so ticking it can never add an
                            // initiator.
                            InitiatorsCheckListBox.Items.Add(new CheckedListBoxItem(type == M_EInitiatorType.fcp ? szFCP : szISCSI, CheckState.Unchecked, false));
                            bHeaderAdded = true;
                        }
                        CheckedListBoxItem listItem = new CheckedListBoxItem(item.Key);
                        InitiatorsCheckListBox.Items.Add(listItem);
                        itemKeys[listItem] = item.Key;
                    }
                }
            }
            NameTextEdit.Focus();
        }

        /// <summary>
        /// Creates the igroup; on a failure the wizard stays open.
        /// </summary>
        protected override void OnFinish()
        {
            base.OnFinish();
            // Cleared first so that a success, or the empty Finish below, lets the wizard close;
            // it is set again only when an error is shown.
            iGroupWizard.bKeepOpen = false;

            IGroupInfoHolder info = iGroupWizard.IGroupInfo;
            string szIGroupName = NameTextEdit.Text.Trim();
            // Rebuilt on every Finish so a failed earlier attempt leaves no stale initiators
            // behind.
            info.pInitiatorArr = new List<VDInitiator>();
            foreach (KeyValuePair<CheckedListBoxItem, string> item in itemKeys)
            {
                if (item.Key.CheckState == CheckState.Checked)
                {
                    info.pInitiatorArr.Add(info.hostinitiatorInfo.InitiatorInfoDictionary[item.Value].initiator);
                }
            }
            // With no name and no ticked initiator nothing is created, and since bKeepOpen is
            // false the wizard closes.
            if (szIGroupName.Length == 0 && info.pInitiatorArr.Count == 0)
            {
                return;
            }

            string szError = null;
            if (szIGroupName.Length == 0)
            {
                szError = "Enter a name for the initiator group.";
            }
            else if (info.pInitiatorArr.Count == 0)
            {
                szError = "Select at least one initiator.";
            }
            else
            {
                // Each initiator is compared with the first, and one mismatch sets the error: one
                // FCP port and one iSCSI node ticked give the no-mixed-type message and no service
                // call.
                foreach (VDInitiator initiator in info.pInitiatorArr)
                {
                    if (initiator.initiatorType != info.pInitiatorArr[0].initiatorType)
                        szError = SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS_NO_MIXED_TYPE);
                }
            }

            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (szError == null)
                {
                    IiGroupManagementService service = iGroupManagementClientFactory.CreateInstance(Wizard.SDServer).channel;
                    bool bIGroupExist;
                    // The existence check comes first so a duplicate name gets its own message
                    // instead of a create call.
                    service.CanCreateFilerIGroup(info.filername, szIGroupName, out bIGroupExist);
                    if (bIGroupExist)
                    {
                        szError = "An initiator group named " + szIGroupName + " already exists on storage system " + info.filername + ".";
                    }
                    else
                    {
                        IGroupInformation iGroup = new IGroupInformation();
                        iGroup.szIGroupName = szIGroupName;
                        // The igroup type follows the first initiator, which the mixed-type check
                        // has made the type of all of them.
                        iGroup.eIGroupType = info.pInitiatorArr[0].initiatorType == M_EInitiatorType.fcp
                            ? M_EInitiatorGroupType.eInitiatorGroupTypeFCP : M_EInitiatorGroupType.eInitiatorGroupTypeISCSI;
                        iGroup.initiatorsArr = new List<IGroupInitiator>();
                        foreach (VDInitiator initiator in info.pInitiatorArr)
                        {
                            IGroupInitiator member = new IGroupInitiator();
                            member.szName = VDInitiatorStringify.stringify(initiator);
                            iGroup.initiatorsArr.Add(member);
                        }
                        service.CreateFilerIGroup(info.filername, iGroup, info.szComputerName);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure of either service call becomes a generic error message, which the code
                // below shows the same way as a validation error.
                SDExceptionHandler excptn = new SDExceptionHandler(ex);
                szError = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, excptn.sdResult._message);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }

            // Every error, whether from validation, the name check or the service, keeps the
            // wizard open so the user can correct the input and press Finish again.
            if (szError != null)
            {
                XtraMessageBox.Show(szError, ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
                iGroupWizard.bKeepOpen = true;
            }
        }

        private void InitializeComponent()
        {
            this.NameLabel = new LabelControl();
            this.NameTextEdit = new TextEdit();
            this.InitiatorsLabel = new LabelControl();
            this.InitiatorsCheckListBox = new CheckedListBoxControl();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new Point(8, 11);
            this.NameLabel.Text = "Initiator group name:";
            // 
            // NameTextEdit
            // 
            this.NameTextEdit.Location = new Point(130, 8);
            this.NameTextEdit.Size = new Size(250, 20);
            // 
            // InitiatorsLabel
            // 
            this.InitiatorsLabel.AutoSize = true;
            this.InitiatorsLabel.Location = new Point(8, 40);
            this.InitiatorsLabel.Text = SDResourceAccessor.GetString(MessageConstants.IDS_INITIATORS) + ":";
            // 
            // InitiatorsCheckListBox
            // 
            this.InitiatorsCheckListBox.Location = new Point(8, 58);
            this.InitiatorsCheckListBox.Size = new Size(480, 170);
            this.InitiatorsCheckListBox.CheckOnClick = true;
            // 
            // ManageIGroupCreatePage
            // 
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.NameTextEdit);
            this.Controls.Add(this.InitiatorsLabel);
            this.Controls.Add(this.InitiatorsCheckListBox);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
