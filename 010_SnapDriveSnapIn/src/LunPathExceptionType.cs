namespace SnapDriveSnapIn
{
    /// <summary>
    /// Which field of the storage system browser a LunPathException is about: the LUN path or the
    /// LUN name.
    /// </summary>
    public enum LunPathExceptionType
    {
        LunPathException,
        LunNameException
    }
}
