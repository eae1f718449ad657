namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Linq;
    using System.Runtime.Remoting.Metadata.W3cXsd2001;
    using GaldaLor.SnapManager;
    using RestoreAgentResources;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// Carries out a mount or dismount of one disk for the session: the disk operator does the
    /// disk work, the source VM keeps the disk in the session data, and the expiration controller
    /// expires the clone when its time is up.
    /// </summary>
    public abstract class DiskOperationMediator
    {
        private VDiskIdentifier m_DiskId;
        private DiskOperator m_DiskOperator;
        private SourceVMRepository m_VMRepository;
        private ClonedDiskExpirationController m_DiskExpirer;

        protected DiskOperationMediator(VDiskIdentifier diskId, DiskOperator diskOperator, SourceVMRepository vmRepository, ClonedDiskExpirationController diskExpirer)
        {
            m_DiskId = diskId;
            m_DiskOperator = diskOperator;
            m_VMRepository = vmRepository;
            m_DiskExpirer = diskExpirer;
        }

        /// <summary>
        /// Mounts the disk, as kept in the given backup of one of the session's source VMs, at the
        /// mount point, and schedules the clone for expiration.
        /// </summary>
        public HyperVisorVisibleVDiskCloneInfo Mount(string backupId, string mountPoint)
        {
            SourceVMInfo sourceVM = m_VMRepository.GetSourceVMsFromPersistence()
                .FirstOrDefault(vm => vm.GetPersistedBackups().Any(backup => backup.ID == backupId));
            if (sourceVM == null)
            {
                throw new RAException(MessageConstants.ERR_BACKUP_NOT_FOUND);
            }

            HyperVisorVisibleVDiskCloneInfo clonedDisk = m_DiskOperator.Mount(backupId, m_DiskId, mountPoint);
            clonedDisk.TimeOfExpiration = DateTime.Now + SoapDuration.Parse(clonedDisk.TimeUntilExpiration);
            sourceVM.AddClonedDiskToPersistence(clonedDisk);
            m_DiskExpirer.ScheduleDiskForExpiration(clonedDisk);
            return clonedDisk;
        }

        /// <summary>
        /// Dismounts the cloned disk, stops its expiration and drops it from the session data.
        /// </summary>
        public void UnMount()
        {
            SourceVMInfo sourceVM = null;
            HyperVisorVisibleVDiskCloneInfo clonedDisk = null;
            foreach (SourceVMInfo vm in m_VMRepository.GetSourceVMsFromPersistence())
            {
                clonedDisk = vm.GetPersistedAttachedClonedDisks().FirstOrDefault(disk => disk.ID.Value == m_DiskId.Value);
                if (clonedDisk != null)
                {
                    sourceVM = vm;
                    break;
                }
            }
            if (clonedDisk == null)
            {
                throw new RAException(MessageConstants.ERR_ATTACHED_DISK_NOT_FOUND);
            }

            sourceVM.UpdateAccessPoint(clonedDisk, true);
            m_DiskOperator.UnMount(clonedDisk);
            m_DiskExpirer.UnScheduleDiskForExpiration(clonedDisk);
            sourceVM.RemoveClonedDiskFromPersistence(clonedDisk);
            LogUtility.WriteInfo("Disk <{0}> removed from the session.", m_DiskId.Value);
        }
    }
}
