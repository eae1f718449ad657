namespace SnapDrive.Nsf.Interfaces
{
    /// <summary>
    /// Base of the host disk management service providers.
    /// </summary>
    public class HostDiskManagement
    {
    }
}
