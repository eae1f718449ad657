using System.Runtime.Serialization;
using vDiskClient;

namespace RestoreAgentWCFSvc
{
    /// <summary>
    /// A disk mounted in this guest with the backup it was cloned from.
    /// </summary>
    [DataContract(Namespace = "http://GaldaLor.RestoreAgentWCFSvc/RestoreAgent")]
    public class HyperVisorDiskRootedHierarchy
    {
        public HyperVisorDiskRootedHierarchy(HyperVisorVisibleVDiskCloneInfo disk)
        {
            this.VDisk = disk;
            this.Backup = disk.BackupClonedFrom;
        }

        [DataMember]
        public HyperVisorVisibleVDiskCloneInfo VDisk { get; private set; }

        [DataMember]
        public Backup Backup { get; private set; }
    }
}
