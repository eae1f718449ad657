namespace SDManagedInterfaces
{
    /// <summary>
    /// Hyper-V resource sub types that are not disks.
    /// </summary>
    internal static class OtherResourceType
    {
        /// <summary>
        /// Virtual diskette controller.
        /// </summary>
        public const string DisketteController = "Microsoft Virtual Diskette Controller";
    }
}
