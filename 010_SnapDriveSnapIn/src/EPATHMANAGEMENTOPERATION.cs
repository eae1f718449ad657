namespace SnapDriveSnapIn
{
    /// <summary>
    /// What a path management operation does with the path of one initiator to a disk.
    /// </summary>
    public enum EPATHMANAGEMENTOPERATION
    {
        PATH_MANAGEMENT_ADD,
        PATH_MANAGEMENT_REMOVE
    }
}
