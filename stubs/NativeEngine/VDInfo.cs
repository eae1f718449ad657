// Stands in for the native engine's virtual disk structs _VD_INFO, _VD_INFO_1 and their buffers.
// They hold the fields SDAdaptor reads: strings are task-memory wide strings, flags are single bytes.
namespace SDAdaptor
{
    public unsafe struct _VD_INFO
    {
        public char* szUNCDiskPath;
        public char* szFilerName;
        public char* szFilerDiskPath;
        public char* szVolumeName;
        public char* szDiskSerialNum;
        public byte bSnapShot;
        public byte bSpaceReservation;
        public byte bFlexCloneEnabled;
        public char* szBackedBySnapPath;
        public byte bShared;
        public byte bSnapMirSrc;
        public byte bBootOrSystemDisk;
        public byte bVolumeHasMountPoints;
        public uint SCSIPortNumber;
        public uint BusNumber;
        public uint TargetId;
        public uint Lun;
        public byte bReadOnly;
        public uint DiskID;
        public uint dwDiskSignature;
        public ulong uiDiskSize;
        public byte bSnapVaultPrimary;
        public byte bHolePunchSupported;
        public char* szLunDescription;
        public int iLunRestoreStatus;
        public char* szDataStoreName;
        public char* szRdmFileName;
        public byte bCSVDisk;
        public char* szCSVReparsePoint;
    }

    public unsafe struct _VD_INFO_1
    {
        public _VD_INFO* pVDInfo;
        public int FlexCloneLevel;
        public int bCanDeleteClone;
    }

    public unsafe struct _VD_INFO_BUFFER
    {
        public _VD_INFO* info;
        public uint count;
    }

    public unsafe struct _VD_INFO_BUFFER_1
    {
        public _VD_INFO_1* info;
        public uint count;
    }
}
