/*
 * Holds one virtual disk as the native engine describes it. VDInfoMarshaler.MarshalNativeToManaged
 * fills it field by field from a _VD_INFO. Each b-prefixed flag is true when the native field is
 * nonzero, and each sz-prefixed string comes through StringMarshaler.NativeToManagedString.
 */
namespace SnapDrive.Nsf.Interfaces
{
    /// <summary>
    /// A virtual disk as the native engine reports it.
    /// </summary>
    public class VDInfo
    {
        public string szUNCDiskPath { get; set; }

        public string szFilerName { get; set; }

        public string szFilerDiskPath { get; set; }

        public string szVolumeName { get; set; }

        public string szDiskSerialNum { get; set; }

        public bool bSnapShot { get; set; }

        public bool bSpaceReservation { get; set; }

        public bool bFlexCloneEnabled { get; set; }

        public string szBackedBySnapPath { get; set; }

        public bool bShared { get; set; }

        public bool bSnapMirSrc { get; set; }

        public bool bBootOrSystemDisk { get; set; }

        public bool bVolumeHasMountPoints { get; set; }

        /// <summary>
        /// SCSIPortNumber, BusNumber, TargetId and Lun are cast to byte when they are read from the
        /// native structure.
        /// </summary>
        public byte SCSIPortNumber { get; set; }

        public byte BusNumber { get; set; }

        public byte TargetId { get; set; }

        public byte Lun { get; set; }

        public bool bReadOnly { get; set; }

        public int DiskID { get; set; }

        public uint dwDiskSignature { get; set; }

        public ulong uiDiskSize { get; set; }

        public bool bSnapVaultPrimary { get; set; }

        public bool bHolePunchSupported { get; set; }

        public string szLunDescription { get; set; }

        public int iLunRestoreStatus { get; set; }

        public string szDataStoreName { get; set; }

        public string szRdmFileName { get; set; }

        public bool bCSVDisk { get; set; }

        public string szCSVReparsePoint { get; set; }

        /// <summary>
        /// The marshaler does not set FlexCloneLevel or bCanDeleteClone, so after marshaling they
        /// keep their defaults of 0 and false.
        /// </summary>
        public int FlexCloneLevel { get; set; }

        public bool bCanDeleteClone { get; set; }
    }
}
