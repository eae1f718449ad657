namespace SnapDriveSnapIn
{
    /// <summary>
    /// What the storage system browser is used for: naming a new LUN in a volume or qtree, or
    /// picking an existing LUN.
    /// </summary>
    public enum ViewType
    {
        CreateLUNView,
        SelectLUNView
    }
}
