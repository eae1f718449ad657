namespace SnapDriveSnapIn
{
    /// <summary>
    /// The kind of snapshot list a node shows. A SnapVault primary disk has a primary and a
    /// secondary list; any other disk has one list of its own snapshots, which the code names
    /// e_Top, e_RegularSnapShots, e_MyDiskSnapshots or e_CopySnapshots and treats as the primary
    /// list (listed through the snapshot service, with create, restore and connect).
    /// </summary>
    public enum eSnapShotNodeType
    {
        e_PrimarySnapshots = 1,
        e_Top = e_PrimarySnapshots,
        e_RegularSnapShots = e_PrimarySnapshots,
        e_MyDiskSnapshots = e_PrimarySnapshots,
        e_CopySnapshots = e_PrimarySnapshots,
        e_SecondarySnapshots = 2
    }
}
