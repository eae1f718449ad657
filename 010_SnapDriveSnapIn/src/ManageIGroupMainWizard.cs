using System.Collections.Generic;
using System.Windows.Forms;
using SDManagedResources;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Step dialog that manages the initiator groups of this host on one storage system: choose
    /// the storage system, then delete or rename its igroups, then create a new igroup from the
    /// host's initiators. The state the pages share is kept in IGroupInfo.
    /// </summary>
    public class ManageIGroupMainWizard : SnapDriveSnapIn.WizardFormBase
    {
        public static string szManageIGroupWizard = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MANAGEI_377");
        public static string szManageIGroupFilerPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231");
        public static string szManageIGroupListPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTI_475");
        public static string szManageIGroupCreatePage = "Create Initiator Group";

        private IGroupInfoHolder iGroupInfo;

        /// <summary>
        /// Passed to IGroupsHelpers when the storage system's igroups are filtered by the host's
        /// initiators.
        /// </summary>
        public bool bGuestOS;
        public bool bIsSharedDisk;

        /// <summary>
        /// Set by a page whose Finish failed, so the wizard stays open until the next Finish or a
        /// Cancel.
        /// </summary>
        public bool bKeepOpen;

        public IGroupInfoHolder IGroupInfo
        {
            get { return iGroupInfo; }
        }

        /// <summary>
        /// The igroups of the storage system that consist of this host's initiators.
        /// </summary>
        public List<IGroupListItem> HostIGroups = new List<IGroupListItem>();

        public ManageIGroupMainWizard(SnapDriveServer svr, bool bGuestOS, bool bIsSharedDisk)
            : base(svr)
        {
            this.bGuestOS = bGuestOS;
            this.bIsSharedDisk = bIsSharedDisk;
            iGroupInfo = new IGroupInfoHolder(svr);

            AddStep(new ManageIGroupFilerPage(this), szManageIGroupFilerPage);
            AddStep(new ManageIGroupListPage(this), szManageIGroupListPage);
            AddStep(new ManageIGroupCreatePage(this), szManageIGroupCreatePage);

            Name = "ManageIGroupMainWizard";
            this.Text = szManageIGroupWizard;
            btnNext.Focus();
        }

        /// <summary>
        /// Reads the storage system's igroups again and keeps those of this host.
        /// </summary>
        public void RefreshIGroups()
        {
            List<IGroupInformation> iGroups;
            iGroupManagementClientFactory.CreateInstance(sdServer).channel.GetFilerIGroups(iGroupInfo.filername, out iGroups);
            iGroupInfo.iGroupList = iGroups != null ? iGroups : new List<IGroupInformation>();

            bool bIsEsxEnabled = false;
            VDSysInfoBuffer vdsysinfobuffer = iGroupInfo.hostinitiatorInfo.vdsysinfobuffer;
            if (vdsysinfobuffer != null && vdsysinfobuffer.Buffer.Count > 0)
            {
                bIsEsxEnabled = vdsysinfobuffer.Buffer[0].bIsEsxEnabled;
            }
            // The host initiators are keyed by their names: FC port names and iSCSI node names.
            IGroupsHelpers.FilterIGroupsBySelectedInitiators(new List<string>(iGroupInfo.hostinitiatorInfo.InitiatorInfoDictionary.Keys), iGroupInfo.iGroupList, bGuestOS, bIsSharedDisk, bIsEsxEnabled, ref HostIGroups);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (bKeepOpen && DialogResult != DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
