namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using vDiskClient;

    /// <summary>
    /// A source VM of an Offline session: its backups and disks are those kept in the session data.
    /// </summary>
    public class SourceVMInfoOffline : SourceVMInfo
    {
        public SourceVMInfoOffline(HyperVisorVisibleGuestInfo vmInfo, bool isDestinationVM)
            : base(vmInfo, isDestinationVM)
        {
        }

        public override IEnumerable<Backup> GetBackups(out Exception exFromHyperVisor)
        {
            exFromHyperVisor = null;
            return GetPersistedBackups();
        }

        public override IEnumerable<HyperVisorVisibleVDiskCloneInfo> GetDiscoveredClonedDisks(out Exception exFromHyperVisor)
        {
            exFromHyperVisor = null;
            return GetPersistedAttachedClonedDisks();
        }
    }
}
