namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// A source VM of the restore session: its backups and the disks cloned from them that are
    /// attached to this guest. Subclasses say where the live data comes from; what was last
    /// obtained is kept in the session data.
    /// </summary>
    public abstract class SourceVMInfo
    {
        private HyperVisorVisibleGuestInfo m_VMInfo;

        protected SourceVMInfo(HyperVisorVisibleGuestInfo vmInfo, bool isDestinationVM)
        {
            m_VMInfo = vmInfo;
        }

        public HyperVisorVisibleGuestInfo VMInfo
        {
            get { return m_VMInfo; }
        }

        public abstract IEnumerable<Backup> GetBackups(out Exception exFromHyperVisor);

        public abstract IEnumerable<HyperVisorVisibleVDiskCloneInfo> GetDiscoveredClonedDisks(out Exception exFromHyperVisor);

        public IEnumerable<Backup> GetPersistedBackups()
        {
            return Singleton<SessionDataPersistence>.Instance.GetPersistedBackups(m_VMInfo.ID);
        }

        public IEnumerable<HyperVisorVisibleVDiskCloneInfo> GetPersistedAttachedClonedDisks()
        {
            return Singleton<SessionDataPersistence>.Instance.GetPersistedDisks(m_VMInfo.ID);
        }

        /// <summary>
        /// Keeps a disk cloned from one of this VM's backups, with its mount point, in the session data.
        /// </summary>
        public void AddClonedDiskToPersistence(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            Singleton<SessionDataPersistence>.Instance.PersistDisksForVM(m_VMInfo.ID,
                GetPersistedAttachedClonedDisks().Concat(new HyperVisorVisibleVDiskCloneInfo[] { clonedDisk }).ToArray());
            Singleton<SessionDataPersistence>.Instance.PersistAccessPoint(clonedDisk.ID, clonedDisk.AccessPoint);
        }

        public void RemoveClonedDiskFromPersistence(HyperVisorVisibleVDiskCloneInfo clonedDisk)
        {
            Singleton<SessionDataPersistence>.Instance.RemovePersistedDisk(clonedDisk.ID);
        }

        /// <summary>
        /// Sets the disk's access point: for a disk attached to this guest, the mount point the agent
        /// gave it; for any other disk, none.
        /// </summary>
        public void UpdateAccessPoint(HyperVisorVisibleVDiskInfo vDisk, bool isAttached)
        {
            vDisk.AccessPoint = isAttached ? Singleton<SessionDataPersistence>.Instance.GetAccessPoint(vDisk.ID) : null;
        }
    }
}
