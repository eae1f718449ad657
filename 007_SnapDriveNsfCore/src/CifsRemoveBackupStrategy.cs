/*
 * Answers both of the remove-backup strategy's questions with a constant false: no processing is
 * needed before or after removal.
 */
using SnapDrive.Nsf.Core.Storage;

namespace SnapDrive.Nsf.Core
{
    public class CifsRemoveBackupStrategy : IRemoveBackupStrategy
    {
        public bool PreRemoveBackupProcessingNeeded
        {
            get { return (false); }
        }




        public bool PostRemoveBackupProcessingNeeded
        {
            get { return (false); }
        }
    }
}
