namespace SnapDriveSnapIn
{
    /// <summary>
    /// The operations the snap-in runs on a server's disks and snapshots.
    /// </summary>
    public enum SDOperationType
    {
        NoOperation = 0,
        DiskCreate,
        DiskConnect,
        DiskDelete,
        DiskDisconnect,
        DiskForceDisconnect,
        DiskExpand,
        DiskShrink,
        DiskRefresh,
        ChangeDriveLetterPath,
        PathManagement,
        SpaceReclaimer,
        SnapMirrorUpdate,
        SnapCreate,
        SnapRestore,
        SnapConnect,
        SnapRefresh,
        SnapRename,
        SnapDelete,
        SnapVaultUpdate
    }
}
