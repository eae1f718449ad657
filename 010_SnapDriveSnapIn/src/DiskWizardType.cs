namespace SnapDriveSnapIn
{
    /// <summary>
    /// The wizard a shared disk page serves, which decides whether it reads the create or the
    /// connect settings.
    /// </summary>
    public enum DiskWizardType
    {
        None,
        CreateDisk,
        ConnectDisk
    }
}
