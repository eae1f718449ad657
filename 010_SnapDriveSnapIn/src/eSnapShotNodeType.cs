namespace SnapDriveSnapIn
{
    /// <summary>
    /// The kind of snapshot list a node shows. A disk without SnapVault has one list of its own
    /// snapshots ("Snapshot Copies"), named e_Top, e_RegularSnapShots, e_MyDiskSnapshots or
    /// e_CopySnapshots; a SnapVault disk has a primary and a secondary list.
    /// </summary>
    public enum eSnapShotNodeType
    {
        e_Top = 0,
        e_RegularSnapShots = e_Top,
        e_MyDiskSnapshots = e_Top,
        e_CopySnapshots = e_Top,
        e_PrimarySnapshots = 1,
        e_SecondarySnapshots = 2
    }
}
