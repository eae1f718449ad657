/*
 * Turns one native _VD_INFO record into a managed VDInfo. It reads each native field once through
 * a typed pointer and assigns it to the property of the same name. Strings go through
 * StringMarshaler, flags are turned into bools, and the SCSI address parts are narrowed to bytes.
 * The native record still belongs to the caller, so it must stay valid until this method returns.
 */
using System;
using SnapDrive.Nsf.Interfaces;

namespace SDAdaptor
{
    public partial class VDInfoMarshaler
    {
        /// <summary>
        /// Reads one _VD_INFO into a new VDInfo; a zero pointer gives null. The native memory stays
        /// with the caller, who frees it through CleanUpNativeData.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // A zero pointer is the only input rejected here, and it gives null rather than an
            // exception.
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            // The address is reinterpreted as a _VD_INFO, so the caller must pass memory laid out
            // as that structure.
            _VD_INFO* ptr = (_VD_INFO*)pNativeData;
            VDInfo vDInfo = new VDInfo();
            vDInfo.szUNCDiskPath = StringMarshaler.NativeToManagedString(ptr->szUNCDiskPath);
            vDInfo.szFilerName = StringMarshaler.NativeToManagedString(ptr->szFilerName);
            vDInfo.szFilerDiskPath = StringMarshaler.NativeToManagedString(ptr->szFilerDiskPath);
            vDInfo.szVolumeName = StringMarshaler.NativeToManagedString(ptr->szVolumeName);
            vDInfo.szDiskSerialNum = StringMarshaler.NativeToManagedString(ptr->szDiskSerialNum);
            // A native flag counts as true for any nonzero value, so 1 and 0xFFFFFFFF both give
            // true.
            vDInfo.bSnapShot = ptr->bSnapShot != 0;
            vDInfo.bSpaceReservation = ptr->bSpaceReservation != 0;
            vDInfo.bFlexCloneEnabled = ptr->bFlexCloneEnabled != 0;
            vDInfo.szBackedBySnapPath = StringMarshaler.NativeToManagedString(ptr->szBackedBySnapPath);
            vDInfo.bShared = ptr->bShared != 0;
            vDInfo.bSnapMirSrc = ptr->bSnapMirSrc != 0;
            vDInfo.bBootOrSystemDisk = ptr->bBootOrSystemDisk != 0;
            vDInfo.bVolumeHasMountPoints = ptr->bVolumeHasMountPoints != 0;
            // These casts keep the low eight bits in an unchecked context, so a native value of
            // 0x105 would become 5.
            vDInfo.SCSIPortNumber = (byte)ptr->SCSIPortNumber;
            vDInfo.BusNumber = (byte)ptr->BusNumber;
            vDInfo.TargetId = (byte)ptr->TargetId;
            vDInfo.Lun = (byte)ptr->Lun;
            vDInfo.bReadOnly = ptr->bReadOnly != 0;
            vDInfo.DiskID = (int)ptr->DiskID;
            // The disk signature and the disk size are copied without conversion.
            vDInfo.dwDiskSignature = ptr->dwDiskSignature;
            vDInfo.uiDiskSize = ptr->uiDiskSize;
            vDInfo.bSnapVaultPrimary = ptr->bSnapVaultPrimary != 0;
            vDInfo.bHolePunchSupported = ptr->bHolePunchSupported != 0;
            vDInfo.szLunDescription = StringMarshaler.NativeToManagedString(ptr->szLunDescription);
            vDInfo.iLunRestoreStatus = ptr->iLunRestoreStatus;
            vDInfo.szDataStoreName = StringMarshaler.NativeToManagedString(ptr->szDataStoreName);
            vDInfo.szRdmFileName = StringMarshaler.NativeToManagedString(ptr->szRdmFileName);
            vDInfo.bCSVDisk = ptr->bCSVDisk != 0;
            vDInfo.szCSVReparsePoint = StringMarshaler.NativeToManagedString(ptr->szCSVReparsePoint);
            // FlexCloneLevel and bCanDeleteClone are never read from the native record, so the
            // result carries 0 and false for them.
            return vDInfo;
        }
    }
}
