using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using vDiskClient;

namespace RestoreAgentWCFSvc
{
    /// <summary>
    /// A backup with the virtual disks it holds, the ones a client may mount from it.
    /// </summary>
    [DataContract(Namespace = "http://GaldaLor.RestoreAgentWCFSvc/RestoreAgent")]
    public class HyperVisorBackupRootedHierarchy
    {
        public HyperVisorBackupRootedHierarchy(Backup backup)
        {
            this.Backup = backup;
            this.VDisks = (backup.VDisks ?? new HyperVisorVisibleVDiskInfo[0]).ToList();
        }

        [DataMember]
        public Backup Backup { get; private set; }

        [DataMember]
        public List<HyperVisorVisibleVDiskInfo> VDisks { get; private set; }
    }
}
