namespace SnapDriveSnapIn
{
    /// <summary>
    /// Icon codes of VDInfo.GetIconType beyond the EVLDICONDISKTYPE values.
    /// </summary>
    public enum DiskIcon
    {
        DISK_INVALID_LUN = 14
    }
}
