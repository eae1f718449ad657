namespace RestoreAgentWCFSvc.RestoreSession
{
    using System.Collections.Generic;
    using vDiskClient;

    /// <summary>
    /// Two cloned disk infos are the same disk when their ids are equal.
    /// </summary>
    public class CloneDiskComparer : IEqualityComparer<HyperVisorVisibleVDiskCloneInfo>
    {
        public bool Equals(HyperVisorVisibleVDiskCloneInfo x, HyperVisorVisibleVDiskCloneInfo y)
        {
            return x.ID.Value == y.ID.Value;
        }

        public int GetHashCode(HyperVisorVisibleVDiskCloneInfo disk)
        {
            return disk.ID.Value.GetHashCode();
        }
    }
}
