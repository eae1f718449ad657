namespace SnapDriveSnapIn
{
    /// <summary>
    /// Check state of an entry in an initiator or igroup list.
    /// </summary>
    public enum ECheckStatus
    {
        eNotChecked,
        eChecked
    }
}
