/*
 * Defines the connect wizard's step names, each read once from the resource table into a static
 * field. The constructor registers every page under one of these names. Pages navigate by these
 * strings, so a name used in a page's OnNext must match the key given to AddStep here. Pages reach
 * the shared state through the read-only diskConnectInfo property.
 */
using SDManagedResources;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Step dialog that collects the settings for connecting an existing virtual disk into one
    /// DiskConnectInfo shared by every page it adds. It walks the same pages as CreateDiskWizard,
    /// with the LUN picked instead of named and without the volume settings page.
    /// </summary>
    public class ConnectDiskWizard : SnapDriveSnapIn.WizardFormBase
    {
        /// <summary>
        /// These static initializers run once, when the type is first used. Their values are
        /// localized strings that serve both as step keys and, for the first, as the window
        /// caption.
        /// </summary>
        public static string szConnectDiskWizard = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CONNECT_73");
        public static string szConnectDiskWizWelcomePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_WELCOME_10");
        public static string szConnectDiskWizPathPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_11");
        public static string szConnectDiskWizDiskTypePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_12");
        public static string szConnectDiskWizClusterPropPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CLUSTER_13");
        public static string szConnectDiskDriveSizePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_14");
        public static string szConnectDiskInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTI_466");
        public static string szConnectDiskTwoNodeInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTT_468");
        public static string szConnectDiskWiziGroupManagementPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTI_15");
        public static string szConnectDiskiGroupSelectionPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTI_475");
        public static string szConnectDiskIGroupClusterSelectionPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_476");
        public static string szConnectDiskWizClusterGroupPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_469");
        public static string szConnectDiskWizSelectDatastore = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_17");
        public static string szConnectDiskWizFinishPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_FINISH_473");
        public static string szConnectDiskHyperVParentLocalInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SELECT_INITIATOR_PASSTHROUGH_DISK");

        /// <summary>
        /// Set only in the constructor and exposed read-only through diskConnectInfo.
        /// </summary>
        private DiskConnectInfo diskconnectInfo;

        public DiskConnectInfo diskConnectInfo
        {
            get { return diskconnectInfo; }
        }

        /// <summary>
        /// Adds the steps in the order the user sees them; the pages choose their successor by
        /// step name.
        /// </summary>
        public ConnectDiskWizard(SnapDriveServer svr)
            : base(svr)
        {
            // Must be created before any AddStep: page constructors, such as
            // ConnectDiskWizPathPage's, read diskConnectInfo at once and would otherwise get null.
            diskconnectInfo = new DiskConnectInfo(svr);
            AddStep(new DiskWizWelcomePage(this), szConnectDiskWizWelcomePage);
            // The disk type page is shared with the create wizard; it tells the two apart with an
            // is check on the wizard.
            AddStep(new CreateDiskWizDiskTypePage(this), szConnectDiskWizDiskTypePage);
            AddStep(new ConnectDiskWizPathPage(this), szConnectDiskWizPathPage);
            AddStep(new DiskWizClusterPropPage(this), szConnectDiskWizClusterPropPage);
            AddStep(new CreateDiskWizVDDriveSizePage(this), szConnectDiskDriveSizePage);
            AddStep(new DiskInitiatorsOneNodePage(this), szConnectDiskInitiatorsPage);
            // When this flag is false at construction, no step is registered under the passthrough
            // initiator name.
            if (diskconnectInfo.bPassthrougDiskProvisioningEnabled)
            {
                AddStep(new DiskInitiatorsHyperVParentLocalPage(this), szConnectDiskHyperVParentLocalInitiatorsPage);
            }
            AddStep(new DiskWizIGroupManagementTypePage(this), szConnectDiskWiziGroupManagementPage);
            AddStep(new TwoNodeInitiatorsPage(this), szConnectDiskTwoNodeInitiatorsPage);
            AddStep(new IGroupSelectionPage(this), szConnectDiskiGroupSelectionPage);
            AddStep(new IGroupClusterSelectionPage(this), szConnectDiskIGroupClusterSelectionPage);
            AddStep(new DiskWizClusterGroupPage(this), szConnectDiskWizClusterGroupPage);
            AddStep(new DiskWizSelectDatastore(this), szConnectDiskWizSelectDatastore);
            AddStep(new DiskWizFinishPage(this), szConnectDiskWizFinishPage);

            // Both the form's Name and its title bar take the wizard caption.
            Name = szConnectDiskWizard;
            this.Text = szConnectDiskWizard;
            btnNext.Focus();
        }
    }
}
