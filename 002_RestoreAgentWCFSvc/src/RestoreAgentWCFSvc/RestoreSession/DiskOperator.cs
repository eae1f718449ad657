namespace RestoreAgentWCFSvc.RestoreSession
{
    using GaldaLor.SnapManager;
    using RestoreAgentResources;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// Mounts a disk from a backup in this guest and dismounts it: prepares the mount point (a free
    /// drive letter, or an empty folder that is created if missing), has a clone of the disk
    /// created and attached, and gives the clone the mount point; dismount takes the mount point
    /// away and deletes the clone. Creating and deleting clones needs the vDisk web service, so
    /// this base class, used by Offline sessions, refuses them.
    /// </summary>
    public class DiskOperator
    {
        public HyperVisorVisibleVDiskCloneInfo Mount(string backupId, VDiskIdentifier vDiskId, string mountPoint)
        {
            LogUtility.WriteInfo("Mounting disk <{0}> of backup <{1}> at <{2}>", vDiskId.Value, backupId, mountPoint);
            PrepareMountPoint(mountPoint);
            HyperVisorVisibleVDiskCloneInfo clonedDisk = CreateClone(backupId, vDiskId);
            clonedDisk.AccessPoint = mountPoint;
            LogUtility.WriteInfo("Disk <{0}> mounted at <{1}>", clonedDisk.ID.Value, mountPoint);
            return clonedDisk;
        }

        public void UnMount(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            LogUtility.WriteInfo("Dismounting disk <{0}> from <{1}>", clonedDisk.ID.Value, clonedDisk.AccessPoint);
            if (clonedDisk.AccessPoint != null && !DriveLetter.IsDriveLetter(clonedDisk.AccessPoint))
            {
                VolumeMountPoint.DeleateDirectoryForMountPt(clonedDisk.AccessPoint);
            }
            DeleteClone(clonedDisk);
            LogUtility.WriteInfo("Disk <{0}> dismounted", clonedDisk.ID.Value);
        }

        protected virtual HyperVisorVisibleVDiskCloneInfo CreateClone(string backupId, VDiskIdentifier vDiskId)
        {
            throw new RAException(MessageConstants.ERR_CLONE_CREATE_FAILED);
        }

        protected virtual void DeleteClone(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            throw new RAException(MessageConstants.ERR_CLONE_DELETE_FAILED);
        }

        /// <summary>
        /// Checks the mount point and creates its folder if missing.
        /// </summary>
        private static void PrepareMountPoint(string mountPoint)
        {
            if (string.IsNullOrEmpty(mountPoint))
            {
                throw new RAException(MessageConstants.ERR_INVALID_MOUNT_POINT);
            }
            if (DriveLetter.IsDriveLetter(mountPoint))
            {
                if (DriveLetter.IsDriveLetterUsed(mountPoint))
                {
                    throw new RAException(MessageConstants.ERR_INVALID_MOUNT_POINT);
                }
                return;
            }
            if (VolumeMountPoint.DoesPathExixt(mountPoint))
            {
                if (!VolumeMountPoint.IsDirectoryEmpty(mountPoint))
                {
                    throw new RAException(MessageConstants.ERR_INVALID_MOUNT_POINT);
                }
                return;
            }
            if (!VolumeMountPoint.CreateDirectoryForMountPt(mountPoint))
            {
                throw new RAException(MessageConstants.ERR_ON_ASSIGN_MOUNT_POINT);
            }
        }
    }
}
