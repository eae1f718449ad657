/*
 * Converts native _VD_INFO disk records into managed VDInfo objects, either one at a time or from
 * a _VD_INFO_BUFFER that holds a count and an array pointer. It also builds native arrays of mount
 * points and filer IP addresses from managed lists. Reading a single record copies strings through
 * StringMarshaler and passes the embedded mount-point and IP-address buffers to helpers by
 * address. The list reader calls the single-record reader once per array entry. One record or a
 * whole buffer is released through Module1.CleanUpVirtualDiskInfo, with a count of 1 or the
 * buffer's dwCount.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SDManagedInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace SDManagedAdaptor
{
    public partial class VDInfoMarshaler : ICustomMarshaler
    {

        /// <summary>Singleton instance for this marshaler</summary>
        private static VDInfoMarshaler marshaler = null;

        /// Gets the singleton marshaler instance
        public static ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
                marshaler = new VDInfoMarshaler();

            return marshaler;
        }


        unsafe public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            VDInfo managedObj = null;
            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_INFO* pVDInfo = (_VD_INFO*)pNativeData.ToPointer();
            managedObj = new VDInfo();
            if (managedObj == null)
                throw new Exception("Could not allocate memory");

            // Strings, flags and the SCSI address are copied field by field into a new VDInfo. The
            // native record is only read here, never changed or freed.
            managedObj.szUNCDiskPath = StringMarshaler.NativeToManagedString((*pVDInfo).szUNCDiskPath);
            managedObj.szFilerName = StringMarshaler.NativeToManagedString((*pVDInfo).szFilerName);
            managedObj.szFilerDiskPath = StringMarshaler.NativeToManagedString((*pVDInfo).szFilerDiskPath);
            managedObj.szVolumeName = StringMarshaler.NativeToManagedString((*pVDInfo).szVolumeName);
            managedObj.szDiskSerialNum = StringMarshaler.NativeToManagedString((*pVDInfo).szDiskSerialNum);

            managedObj.bSnapShot = ((*pVDInfo).bSnapShot.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.bSpaceReservation = ((*pVDInfo).bSpaceReservation.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.bFlexCloneEnabled = ((*pVDInfo).bFlexCloneEnabled.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.szBackedBySnapPath = StringMarshaler.NativeToManagedString((*pVDInfo).szBackedBySnapPath);

            managedObj.bShared = ((*pVDInfo).bShared.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.bSnapMirSrc = ((*pVDInfo).bSnapMirSrc.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.bBootOrSystemDisk = ((*pVDInfo).bBootOrSystemDisk.Equals(Convert.ToByte(false))) ? false : true;
            managedObj.bVolumeHasMountPoints = ((*pVDInfo).bVolumeHasMountPoints.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.SCSIPortNumber = (byte)(*pVDInfo).SCSIPortNumber;

            managedObj.BusNumber = (byte)(*pVDInfo).BusNumber;
            managedObj.TargetId = (byte)(*pVDInfo).TargetId;
            managedObj.Lun = (byte)(*pVDInfo).Lun;

            managedObj.bReadOnly = ((*pVDInfo).bReadOnly.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.DiskID = (int)(*pVDInfo).DiskID;
            managedObj.dwDiskSignature = (uint)(*pVDInfo).dwDiskSignature;

            // MountInfoBuffer and IpAddressBuffer are structs embedded in _VD_INFO, so their
            // addresses inside the record are passed rather than a stored pointer.
            managedObj.MountInfoBuffer = MarshalMountInfoBufferToManaged((_MOUNTINFO_BUFFER*)(&((*pVDInfo).MountInfoBuffer)));
            managedObj.IpAddressBuffer = MarshalFilerIPBufferToManaged((_FILER_IPADDRESS_BUFFER*)(&((*pVDInfo).IpAddressBuffer)));

            managedObj.uiDiskSize = ((ulong)(*pVDInfo).uiDiskSize);

            managedObj.bSnapVaultPrimary = ((*pVDInfo).bSnapVaultPrimary.Equals(Convert.ToByte(false))) ? false : true;

            managedObj.bHolePunchSupported = (*pVDInfo).bHolePunchSupported.Equals(Convert.ToByte(false)) ? false : true;
            managedObj.szLunDescription = StringMarshaler.NativeToManagedString((*pVDInfo).szLunDescription);
            managedObj.iLunRestoreStatus = (int)(*pVDInfo).iLunRestoreStatus;
            managedObj.szDataStoreName = StringMarshaler.NativeToManagedString((*pVDInfo).szDataStoreName);

            managedObj.szRdmFileName = StringMarshaler.NativeToManagedString((*pVDInfo).szRdmFileName);
            // The RDM file name and the LUN description are logged only when present; a null from
            // StringMarshaler skips the log line.
            if(managedObj.szRdmFileName!=null)
                LogUtility.WriteLog("RDM File name is******* " + managedObj.szRdmFileName);

            if (managedObj.szLunDescription != null)
                LogUtility.WriteLog("lun comment is " + managedObj.szLunDescription);

            managedObj.bCSVDisk = ((*pVDInfo).bCSVDisk.Equals(Convert.ToByte(false))) ? false : true;
            managedObj.szCSVReparsePoint = StringMarshaler.NativeToManagedString((*pVDInfo).szCSVReparsePoint);

            // Only LUN and VMDK are mapped and logged. Any other disk type leaves eVirtualDiskType
            // at the VDInfo default.
            if ((*pVDInfo).eVirtualDiskType.Equals(_EVirtualDiskType._LUN))
            {
                LogUtility.WriteLog("virtual disk type..............LUN ");
                managedObj.eVirtualDiskType = M_EVirtualDiskType.M_LUN;
            }
            else if ((*pVDInfo).eVirtualDiskType.Equals(_EVirtualDiskType._VMDK))
            {
                LogUtility.WriteLog("virtual disk type..............VMDK");
                managedObj.eVirtualDiskType = M_EVirtualDiskType.M_VMDK;
            }
            // Likewise, only the four known partition styles are mapped; other values keep the
            // default.
            if ((*pVDInfo).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._UNKNOWN))
                managedObj.eLUNPartitionStyle = M_ELUNPartitionStyle.M_UNKNOWN;
            else if ((*pVDInfo).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._MBR))
                managedObj.eLUNPartitionStyle = M_ELUNPartitionStyle.M_MBR;
            else if ((*pVDInfo).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._GPT))
                managedObj.eLUNPartitionStyle = M_ELUNPartitionStyle.M_GPT;
            else if ((*pVDInfo).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._RAW))
                managedObj.eLUNPartitionStyle = M_ELUNPartitionStyle.M_RAW;


            return managedObj;
        }



        unsafe public virtual List<VDInfo> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            List<VDInfo> managedObj = null;
            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_INFO* pVDInfoFirst;
            // The buffer gives the array start and dwCount. Entries lie sizeof(_VD_INFO) bytes
            // apart, and the shared instance converts each one through MarshalNativeToManaged.
            _VD_INFO_BUFFER* pVDInfoBuffer = (_VD_INFO_BUFFER*)pNativeData.ToPointer();
            pVDInfoFirst = pVDInfoBuffer->pVDInfo;
            managedObj = new List<VDInfo>();
            if (managedObj == null) 
                throw new Exception("Could not allocate memory");

            VDInfo vdInfo = null;
            uint count = (uint)(*pVDInfoBuffer).dwCount;
            ICustomMarshaler vdInfoMarshaler = VDInfoMarshaler.GetInstance("");
            // (pVDInfoFirst + i) is null only for a null array at i = 0. A buffer with a null
            // array and dwCount 5 therefore yields an empty list rather than five reads.
            for (uint i = 0; (i < count) && (pVDInfoFirst + i) != null; i++)
            {
                IntPtr pData1 = new IntPtr(pVDInfoFirst + i);
                vdInfo = (VDInfo)vdInfoMarshaler.MarshalNativeToManaged(pData1);
                managedObj.Add(vdInfo);
            }
            return managedObj;
        }

        unsafe public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == System.IntPtr.Zero)
                return;
            
            _VD_INFO* pVDInfo = (_VD_INFO*)pNativeData.ToPointer();
            // A single record is released with a count of 1; arrays from a _VD_INFO_BUFFER use
            // CleanUpNativeVDInfoArrayData.
            SDManagedAdaptor.Module1.CleanUpVirtualDiskInfo(pVDInfo, 1);
        }

        unsafe public virtual void CleanUpNativeVDInfoArrayData(IntPtr pNativeData)
        {
            if (pNativeData == System.IntPtr.Zero)
                return;

            _VD_INFO_BUFFER* pVDInfoBuffer = (_VD_INFO_BUFFER*)pNativeData.ToPointer();

            // Releases dwCount records starting at pVDInfo; the _VD_INFO_BUFFER struct itself is
            // not passed to the cleanup call.
            SDManagedAdaptor.Module1.CleanUpVirtualDiskInfo((*pVDInfoBuffer).pVDInfo, (uint)((*pVDInfoBuffer).dwCount));
        }

        /// <summary>
        /// Managed VDInfo objects hold no native resources, so nothing is released.
        /// </summary>
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            // Returning -1 reports no fixed native size to the interop layer.
            int num = -1;
            return num;
        }

        /// <summary>
        /// Returns a new array of mount-point entries, each holding a string from StringMarshaler.
        /// The pointer carries no count, so callers pair it with the list's Count.
        /// </summary>
        unsafe private IntPtr MarshalMountInfoBufferToNative(Object managedObj)
        {
            _MOUNTINFO* NativeData = null;

            if (managedObj == null)
                return System.IntPtr.Zero;

            List <MountInfo> MInfoArr = (List <MountInfo>)managedObj;
            NativeData = null;
            // A null list and an empty list both produce IntPtr.Zero: for an empty list the
            // allocation is skipped and NativeData stays null.
            if (MInfoArr.Count > 0)
            {
                // Each entry is counted as 4 bytes, so 3 mount points get a 12-byte block. The
                // memset clears the same count, so entries start null.
                NativeData = (_MOUNTINFO*)SDManagedAdaptor.Module1.CoTaskMemAlloc((uint)(MInfoArr.Count * 4));
                if (NativeData == null)
                    throw new Exception("Could not allocate memory");

                SDManagedAdaptor.Module1.memset(NativeData, 0, (uint)(MInfoArr.Count * 4));
                int i = 0;

                foreach (MountInfo mInfo in MInfoArr)
                { 
                    NativeData[i].szMountPoint = StringMarshaler.ManagedToNativeComString(((MountInfo)mInfo).szMountPoint);
                    ++i;
                }
            }

            return ((System.IntPtr)NativeData);
        }

        /// <summary>
        /// Builds the filer IP array the same way as the mount-point array: one string per entry
        /// and no count returned. A null or empty list gives IntPtr.Zero.
        /// </summary>
        unsafe private IntPtr MarshalFilerIPBufferToNative(Object managedObj)
        {
            _FILERIPADDRESS* NativeData = null;

            if (managedObj == null)
                return System.IntPtr.Zero;

            List<FilerIPAddress> FilerIPArr = (List<FilerIPAddress>)managedObj;
            NativeData = null;
            if (FilerIPArr.Count > 0)
            {
                // Again 4 bytes per entry: 2 addresses allocate and clear 8 bytes.
                NativeData = (_FILERIPADDRESS*)SDManagedAdaptor.Module1.CoTaskMemAlloc((uint)(FilerIPArr.Count * 4));
                if (NativeData == null)
                    throw new Exception("Could not allocate memory");

                SDManagedAdaptor.Module1.memset(NativeData, 0, (uint)(FilerIPArr.Count * 4));
                int i = 0;

                foreach (FilerIPAddress filerIP in FilerIPArr)
                {
                    NativeData[i].szIPAddress = StringMarshaler.ManagedToNativeComString(((FilerIPAddress)filerIP).szIPAddress);
                    ++i;
                }
            }

            return ((System.IntPtr)NativeData);
        }
    }
}
