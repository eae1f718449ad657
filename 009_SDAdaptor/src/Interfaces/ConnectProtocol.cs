namespace SnapDrive.Nsf.Interfaces
{
    /// <summary>
    /// Protocol used to reach a storage system.
    /// </summary>
    public enum ConnectProtocol
    {
        HTTPS,
        HTTP,
        localhost
    }
}
