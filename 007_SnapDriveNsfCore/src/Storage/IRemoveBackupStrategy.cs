namespace SnapDrive.Nsf.Core.Storage
{
    /// <summary>
    /// Tells whether a backup needs extra processing before and after it is removed.
    /// </summary>
    public interface IRemoveBackupStrategy
    {
        bool PreRemoveBackupProcessingNeeded { get; }

        bool PostRemoveBackupProcessingNeeded { get; }
    }
}
