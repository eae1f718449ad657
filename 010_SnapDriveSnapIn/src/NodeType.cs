namespace SnapDriveSnapIn
{
    /// <summary>
    /// Kind of a node of the storage system browser: the storage system, a volume, a qtree, a
    /// folder or a LUN; e_None when nothing is selected.
    /// </summary>
    public enum NodeType
    {
        e_None,
        e_FilerNode,
        e_VolumeNode,
        e_QtreeNode,
        e_DirectoryNode,
        e_LunNode
    }
}
