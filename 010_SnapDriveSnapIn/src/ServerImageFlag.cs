namespace SnapDriveSnapIn
{
    /// <summary>
    /// Indexes of the root node's images in the snap-in's image list.
    /// </summary>
    public enum ServerImageFlag
    {
        SDSNAPINICON = 0,
        MANAGE_SERVER = 1
    }
}
