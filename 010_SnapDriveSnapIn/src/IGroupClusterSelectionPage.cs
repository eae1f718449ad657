namespace SnapDriveSnapIn
{
    /// <summary>
    /// Manual igroup step for a shared disk on more than one node: the same choice as
    /// IGroupSelectionPage, over the initiators selected on all nodes of the cluster.
    /// </summary>
    public class IGroupClusterSelectionPage : IGroupSelectionPage
    {
        public IGroupClusterSelectionPage(WizardFormBase wiz)
            : base(wiz)
        {
            Name = CreateDiskWizard.szCreateDiskIGroupClusterSelectionPage;
        }

        protected override string PageTitle
        {
            get { return SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_476"); }
        }
    }
}
