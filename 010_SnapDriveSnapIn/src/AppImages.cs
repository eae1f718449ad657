namespace SnapDriveSnapIn
{
    /// <summary>
    /// Indexes of the iSCSI images in the snap-in's image list.
    /// </summary>
    public static class AppImages
    {
        public const int I_ISCSIINITIATOR = 55;
        public const int I_UNMAPDRIVE = 56;
    }
}
